using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MAPI33;
using MAPI33.MapiTypes;
using Solnotec;
using Xunit;
using static Tests.App.AppFixture;

namespace Tests.App
{
	/// <summary>Recurring appointments in the dashboard calendar, over the MAPI33 stand-in's store.</summary>
	[Collection("App")]
	public class CalendarRecurrenceJobsTests
	{
		readonly AppFixture app;
		public CalendarRecurrenceJobsTests(AppFixture app) { this.app = app; }

		static readonly Guid Appointment = new Guid("00062002-0000-0000-C000-000000000046");

		static Tags Named(IMAPIProp prop, int id, TagTypes type)
		{
			prop.GetIDsFromNames(new MAPINAMEID[] { new MAPINAMEIDInt(Appointment, id, type) }, IMAPIProp.FLAGS.Create, out Tags[] tags);
			return (Tags)((uint)tags[0] | (uint)type);
		}

		static IMAPIFolder Calendar()
		{
			MAPI.LogonEx(IntPtr.Zero, null, null, MAPI.FLAGS.Extended, out IMAPISession session);
			session.OpenMsgStore(IntPtr.Zero, global::MAPI33.Helpers.EntryIds.Stores.Default(session), IMsgStore.IID, IMAPISession.FLAGS.BestAccess, out IMsgStore store);
			store.GetReceiveFolder("IPM", 0, out ENTRYID inbox, out string cls);
			store.OpenEntry(inbox, Guid.Empty, IMsgStore.FLAGS.Modify, out MAPI.TYPE type, out IUnknown unk);
			((IMAPIProp)unk).GetProps(new[] { Tags.PR_IPM_APPOINTMENT_ENTRYID }, 0, out Value[] v);
			store.OpenEntry(ENTRYID.Create(((MapiBinary)v[0]).Value), Guid.Empty, IMsgStore.FLAGS.Modify, out type, out unk);
			return (IMAPIFolder)unk;
		}

		/// <summary>Shows the calendar pane (its group shown from the welcome screen) for the week, as a user does, and gives the subject's rows once it lists them (the pane is left as it was found).</summary>
		System.Collections.Generic.List<string> Rows(string subject, Action<System.Data.DataRow> check = null)
		{
			app.ShowOutlook();
			CalendarCtl pane = OnUI(() =>
			{
				var c = (CalendarCtl)Get(Get(Solnotec.App.MainForm, "dashboard"), "CalendarControl");
				((CheckBox)Get(c, "chkView")).Checked = true;
				c.ViewSize = CalendarCtl.ViewSizes.Large;
				return c;
			});
			try
			{
				ListView list = (ListView)Get(pane, "lstEvents");
				var events = (System.Data.DataTable)Get(Get(typeof(Solnotec.App), "SyncController"), "Calendar");
				System.Data.DataRow evt = null;
				for (int i = 0; i < 100 && evt == null; i++)
				{
					evt = OnUI(() =>
					{
						foreach (ListViewItem item in list.Items) if (item.SubItems[1].Text == subject)
							return events.Select("Subject = '" + subject + "'")[0];
						return null;
					});
					if (evt == null) System.Threading.Thread.Sleep(100);
				}
				Assert.NotNull(evt);
				check?.Invoke(evt);
				return OnUI(() => list.Items.Cast<ListViewItem>().Where(item => item.SubItems[1].Text == subject).Select(item => item.Text).ToList());
			}
			finally { OnUI(() => { pane.ViewSize = CalendarCtl.ViewSizes.Small; ((CheckBox)Get(pane, "chkView")).Checked = false; return 0; }); }
		}

		/// <summary>The recurrence blob of a daily series at 09:00-09:30 for 5 days from day0 (minutes since 1601 of its first date),
		/// with the occurrences that start at these minutes as its changed entries.</summary>
		static byte[] FiveDaysAtNine(int day0, params int[] moved)
		{
			var blob = new MemoryStream(); var w = new BinaryWriter(blob);
			w.Write(0x30043004); w.Write((short)0x200A); w.Write(0); w.Write(0); w.Write(1440); w.Write(0);
			w.Write(0x2022); w.Write(5); w.Write(0); w.Write(0); w.Write(moved.Length); foreach (int at in moved) w.Write(at);
			w.Write(day0); w.Write(day0 + 4 * 1440); w.Write(0x3006); w.Write(0x3009); w.Write(9 * 60); w.Write(9 * 60 + 30);
			w.Write((short)moved.Length); foreach (int at in moved) { w.Write(at); w.Write(at + 30); w.Write(at); w.Write((short)0); }
			w.Write(0); w.Write(0);
			return blob.ToArray();
		}

		/// <summary>A recurring appointment in the calendar, from nine (UTC) for 30 minutes, not yet saved.</summary>
		static IMessage Series(IMAPIFolder calendar, string subject, DateTime nine, byte[] blob, params Value[] more)
		{
			calendar.CreateMessage(Guid.Empty, IMAPIFolder.FLAGS.Default, out IMessage m);
			m.SetProps(new Value[] { new MapiString((Tags)0x001A001E, "IPM.Appointment"), new MapiUnicode((Tags)0x0037001F, subject),
				new MapiSysTime(Named(calendar, 33293, TagTypes.PT_SYSTIME), nine), new MapiSysTime(Named(calendar, 33294, TagTypes.PT_SYSTIME), nine.AddMinutes(30)),
				new MapiBoolean(Named(calendar, 33315, TagTypes.PT_BOOLEAN), true), new MapiBinary(Named(calendar, 33302, TagTypes.PT_BINARY), blob),
				new MapiInt32(Named(calendar, 33329, TagTypes.PT_LONG), 1) }.Concat(more).ToArray(), out SPropProblem[] p);
			return m;
		}

		[Fact]
		public void RecurringAppointmentInAnotherZoneShowsInTheDashboardCalendarWithItsOccurrences()
		{
			IMAPIFolder calendar = Calendar();

			// Daily at 09:00-09:30 for 5 days from yesterday, set in a zone 2 hours east of UTC with no daylight time
			// (its series dates are that zone's midnights, in minutes since 1601).
			const int bias = -120;
			DateTime zoneFirst = DateTime.UtcNow.AddMinutes(-bias).Date.AddDays(-1), nine = DateTime.SpecifyKind(zoneFirst.AddHours(9).AddMinutes(bias), DateTimeKind.Utc);
			int day0 = (int)(DateTime.SpecifyKind(zoneFirst, DateTimeKind.Utc).ToFileTimeUtc() / 600000000);
			var zone = new MemoryStream(); var z = new BinaryWriter(zone);
			z.Write(bias); z.Write(0); z.Write(0); for (int i = 0; i < 18; i++) z.Write((short)0);
			Series(calendar, "h18b stand-up", nine, FiveDaysAtNine(day0), new MapiBinary(Named(calendar, 33331, TagTypes.PT_BINARY), zone.ToArray())).SaveChanges(0);

			// The week's list has a row at each occurrence not over before today, in time order.
			var due = Enumerable.Range(0, 5).Select(i => nine.AddDays(i).ToLocalTime()).Where(t => t.AddMinutes(30) >= DateTime.Today).Select(t => string.Format("{0:ddd} {0:t}", t));
			Assert.Equal(due, Rows("h18b stand-up", evt =>
			{
				Assert.True((bool)Get(evt, "IsRecurring"));
				object pattern = Get(evt, "RecurrencePattern");
				// 09:00 in that zone is 07:00 UTC, whatever the zone here.
				Assert.Equal(nine.ToLocalTime(), (DateTime)Get(pattern, "StartTime"));
				Assert.Equal(5, (int)Get(pattern, "Occurrences"));
				Assert.Equal(4, ((DateTime)Get(pattern, "EndDate") - (DateTime)Get(pattern, "StartDate")).TotalDays);
			}));
		}

		[Fact]
		public void ASeriesWhoseLastOccurrenceWasMovedIsListedWithItsOtherOccurrences()
		{
			IMAPIFolder calendar = Calendar();
			// Daily at 09:00-09:30 for 5 days from yesterday, in this machine's zone; the last one moved to 14:00
			// (one changed entry, and the hidden attachment that holds its original date).
			DateTime first = DateTime.Today.AddDays(-1), nine = first.AddHours(9).ToUniversalTime(), moved = first.AddDays(4).AddHours(14);
			int day0 = (int)(DateTime.SpecifyKind(first, DateTimeKind.Utc).ToFileTimeUtc() / 600000000);
			IMessage m = Series(calendar, "h33 moved", nine, FiveDaysAtNine(day0, day0 + 4 * 1440 + 14 * 60));
			m.CreateAttach(Guid.Empty, 0, out uint n, out IAttachment a);
			a.SetProps(new Value[] { new MapiBoolean((Tags)0x7FFE000B, true) }, out SPropProblem[] p);
			a.OpenProperty(Tags.PR_ATTACH_DATA_OBJ, IMessage.IID, 0, IMAPIProp.FLAGS.Create, out IUnknown e);
			((IMessage)e).SetProps(new Value[] { new MapiSysTime(Tags.PR_StartDate, moved.Date.ToUniversalTime()),
				new MapiSysTime(Named(calendar, 33293, TagTypes.PT_SYSTIME), moved.ToUniversalTime()) }, out p);
			m.SaveChanges(0);

			// Today's and the next two days' occurrences, then the moved one at its own time.
			Assert.Equal(new[] { 1, 2, 3 }.Select(i => first.AddDays(i).AddHours(9)).Concat(new[] { moved }).Select(t => string.Format("{0:ddd} {0:t}", t)), Rows("h33 moved"));
		}
	}
}
