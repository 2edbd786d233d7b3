using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MAPI33;
using MAPI33.MapiTypes;
using Solnotec;
using Xunit;
using static Tests.App.AppFixture;

namespace Tests.App
{
	/// <summary>Jobs on Outlook tasks, e-mails and the calendar, over the MAPI33 stand-in's store.</summary>
	[Collection("App")]
	public class OutlookJobsTests
	{
		readonly AppFixture app;
		public OutlookJobsTests(AppFixture app) { this.app = app; }

		static readonly Guid TaskSet = new Guid("00062003-0000-0000-C000-000000000046");
		const Tags Subject = (Tags)0x0037001F;

		/// <summary>A folder of the default store, by the tag that the inbox or the store holds its entry id under (0: the inbox).</summary>
		static IMAPIFolder Folder(Tags tag)
		{
			MAPI.LogonEx(IntPtr.Zero, null, null, MAPI.FLAGS.Extended, out IMAPISession session);
			session.OpenMsgStore(IntPtr.Zero, global::MAPI33.Helpers.EntryIds.Stores.Default(session), IMsgStore.IID, IMAPISession.FLAGS.BestAccess, out IMsgStore store);
			store.GetReceiveFolder("IPM", 0, out ENTRYID inbox, out string cls);
			store.OpenEntry(inbox, Guid.Empty, IMsgStore.FLAGS.Modify, out MAPI.TYPE type, out IUnknown unk);
			if (tag != 0)
			{
				((IMAPIProp)unk).GetProps(new[] { tag }, 0, out Value[] v);
				if (!(v[0] is MapiBinary)) store.GetProps(new[] { tag }, 0, out v);
				store.OpenEntry(ENTRYID.Create(((MapiBinary)v[0]).Value), Guid.Empty, IMsgStore.FLAGS.Modify, out type, out unk);
			}
			return (IMAPIFolder)unk;
		}

		static Tags Named(IMAPIProp prop, Guid set, int id, TagTypes type)
		{
			prop.GetIDsFromNames(new MAPINAMEID[] { new MAPINAMEIDInt(set, id, type) }, IMAPIProp.FLAGS.Create, out Tags[] tags);
			return (Tags)((uint)tags[0] | (uint)type);
		}

		static IMessage Put(IMAPIFolder folder, string cls, params Value[] values)
		{
			folder.CreateMessage(Guid.Empty, IMAPIFolder.FLAGS.Default, out IMessage m);
			m.SetProps(new Value[] { new MapiString((Tags)0x001A001E, cls) }, out SPropProblem[] p);
			m.SetProps(values, out p);
			m.SaveChanges(0);
			return m;
		}

		/// <summary>The number of messages in a folder's contents table.</summary>
		static int Count(IMAPIFolder folder)
		{
			folder.GetContentsTable(0, out IMAPITable table);
			table.GetRowCount(out int n);
			return n;
		}

		bool posted;
		string offered;
		/// <summary>Clicks Apply, then Close, in the sync's confirmation dialog as they become enabled; offered keeps the first.</summary>
		bool ApplyThenClose(Form form)
		{
			// A conflict (both sides changed) is resolved in the task's favour.
			if (form.GetType().Name == "SyncTasksResolutionDialog") { ((Button)Get(form, "btnUseTask")).PerformClick(); return true; }
			if (form.GetType().Name != "SyncTasksConfirmationDialog") return false;
			Button go = (Button)Get(form, "btnContinue");
			// Clicked after this answer returns, so that a dialog the click opens is answered too.
			if (go.Enabled && !posted) { offered = offered ?? go.Text; posted = true; form.BeginInvoke((Action)(() => { posted = false; go.PerformClick(); })); }
			return true;
		}

		int SyncTasks()
		{
			offered = null;
			app.Answer = ApplyThenClose;
			try { OnUI(() => app.Click("Activities with Outlook Tasks")); }
			finally { app.Answer = null; }
			return app.UI(() => Solnotec.App.Controller.OutlookSyncs.Count);
		}

		int ActivitiesNamed(string name) => app.UI(() => Solnotec.App.Controller.Activities.Select("Name = '" + name + "'").Length);

		[Fact]
		public void SyncWithOutlookTasksCreatesActivitiesAndTasksThenOnlyWhatChanged()
		{
			IMAPIFolder tasks = Folder(Tags.PR_IPM_TASK_ENTRYID);
			Tags complete = Named(tasks, TaskSet, 0x811C, TagTypes.PT_BOOLEAN);
			IMessage open = Put(tasks, "IPM.Task", new MapiUnicode(Subject, "h18 book flights"), new MapiBoolean(complete, false));
			// A completed task gets no activity.
			Put(tasks, "IPM.Task", new MapiUnicode(Subject, "h18 finished task"), new MapiBoolean(complete, true));
			int activities = app.UI(() => Solnotec.App.Controller.Activities.Count);

			int syncs = SyncTasks();
			Assert.True(OnUI(() => Solnotec.App.MainForm.Enabled)); // the closed dialog gives the main window back
			Assert.Equal(1, ActivitiesNamed("h18 book flights"));
			Assert.Equal(0, ActivitiesNamed("h18 finished task"));
			// Each synced activity is paired with a task (all but the finished one), and the new tasks carry their activity's id.
			int storeTasks = Count(tasks);
			Assert.Equal(syncs, storeTasks - 1);

			// Only the renamed task changes its activity the second time.
			open.SetProps(new Value[] { new MapiUnicode(Subject, "h18 book flights and hotel") }, out SPropProblem[] p);
			open.SaveChanges(0);
			Assert.Equal(syncs, SyncTasks());
			Assert.Equal(storeTasks, Count(tasks));
			Assert.Equal(1, ActivitiesNamed("h18 book flights and hotel"));
			Assert.Equal(activities + 1, app.UI(() => Solnotec.App.Controller.Activities.Count));

			// Both sides renamed: the conflict dialog decides.
			OnUI(() => ((Controller.InheritedActivity)Solnotec.App.Controller.Activities.Select("Name = 'h18 book flights and hotel'")[0]).Name = "h18 flights (activity)");
			open.SetProps(new Value[] { new MapiUnicode(Subject, "h18 flights (task)") }, out p);
			open.SaveChanges(0);
			SyncTasks();
			Assert.Equal(1, ActivitiesNamed("h18 flights (task)"));
		}

		[Fact]
		public void ASecondTaskSyncRightAfterTheFirstHasNothingToApply()
		{
			Put(Folder(Tags.PR_IPM_TASK_ENTRYID), "IPM.Task", new MapiUnicode(Subject, "h32 call the bank"));
			SyncTasks();
			SyncTasks();
			// The dialog finds both sides synchronized and offers only Close; the not-started task's activity is Active.
			Assert.Equal("Close", offered);
			Assert.Equal((int)Controller.Statuses.Active, OnUI(() => ((Controller.InheritedActivity)Solnotec.App.Controller.Activities.Select("Name = 'h32 call the bank'")[0]).Status));
		}

		[Fact]
		public void OverridingOutlookTasksGivesAChangedTaskItsActivitysName()
		{
			IMessage task = Put(Folder(Tags.PR_IPM_TASK_ENTRYID), "IPM.Task", new MapiUnicode(Subject, "h43 pay the rent"));
			SyncTasks();
			task.SetProps(new Value[] { new MapiUnicode(Subject, "h43 pay the rent (task)") }, out SPropProblem[] p);
			task.SaveChanges(0);
			// Preferences: activities override Outlook tasks.
			app.UI(() => Solnotec.App.Preferences.ActivitiesOverrideOutlookTasks = true);
			try { SyncTasks(); }
			finally { app.UI(() => Solnotec.App.Preferences.ActivitiesOverrideOutlookTasks = false); }
			Assert.Equal(1, ActivitiesNamed("h43 pay the rent"));
			Assert.Equal(0, ActivitiesNamed("h43 pay the rent (task)"));
		}

		/// <summary>Shows a dashboard pane (its group shown and its "View …" box ticked from the welcome screen, as a user does) and returns it.</summary>
		Control Pane(string name)
		{
			app.ShowOutlook();
			return OnUI(() => (Control)Get(Get(Solnotec.App.MainForm, "dashboard"), name));
		}

		/// <summary>Waits, letting the window's events run, until the condition holds.</summary>
		static bool Until(Func<bool> condition)
		{
			for (int i = 0; i < 100 && !OnUI(condition); i++) System.Threading.Thread.Sleep(100);
			return OnUI(condition);
		}

		/// <summary>Closes the window that Outlook shows an item in; true when there was one.</summary>
		static bool CloseShown(string subject) => OnUI(() =>
		{
			foreach (Form f in Application.OpenForms) if (f.Text == subject) { f.Close(); return true; }
			return false;
		});

		static int Flags(IMessage m) { m.GetProps(new[] { Tags.PR_MESSAGE_FLAGS }, 0, out Value[] v); return ((MapiInt32)v[0]).Value; }

		[Fact]
		public void InboxInTheDashboardOpensMarksTurnsIntoAnActivityAndDeletes()
		{
			IMAPIFolder inbox = Folder(0);
			IMessage mail = Put(inbox, "IPM.Note", new MapiUnicode(Subject, "h18 budget question"), new MapiUnicode((Tags)0x0C1A001F, "Bob Stone"),
				new MapiUnicode((Tags)0x0C1F001F, "bob@example.org"), new MapiSysTime((Tags)0x0E060040, DateTime.UtcNow), new MapiUnicode((Tags)0x1000001F, "Can we talk about the budget?"));
			int inboxCount = Count(inbox), deleted = Count(Folder(Tags.PR_IPM_WASTEBASKET_ENTRYID));
			object ctl = Get(Pane("EmailControl"), "emailCtl");
			object grid = Get(ctl, "grid");
			global::Infragistics.Win.UltraWinGrid.UltraGridRow row = null;
			Assert.True(Until(() =>
			{
				foreach (global::Infragistics.Win.UltraWinGrid.UltraGridRow r in ((global::Infragistics.Win.UltraWinGrid.UltraGrid)grid).Rows)
					if ((ctl.GetType().GetMethod("RowToEmail", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { r }) as SyncSchemaTDS.Email)?.Subject == "h18 budget question") row = r;
				return row != null;
			}));
			// Right-clicked on the row: the pointer enters the row, then its menu opens.
			Action<string> click = caption => OnUI(() =>
			{
				System.Drawing.Rectangle r = row.GetUIElement().Rect;
				Call(grid, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, r.X + 5, r.Y + r.Height / 2, 0));
				AppFixture.ContextMenuClick((Control)grid, caption);
			});

			click("Mark as Read");
			Assert.Equal(1, Flags(mail) & 1);
			click("Mark As Unread");
			Assert.Equal(0, Flags(mail) & 1);

			// Open shows the message through Outlook.
			click("Open");
			Assert.True(CloseShown("h18 budget question"));

			// The new activity carries the e-mail in an attached note. In the note editor the expanded
			// Attachments box shows its link, and a click on the link opens the message again.
			click("Turn into an Accomplice Activity");
			Assert.Equal(1, ActivitiesNamed("h18 budget question"));
			Controller.InheritedNote note = OnUI(() =>
			{
				var activity = (Controller.InheritedActivity)Solnotec.App.Controller.Activities.Select("Name = 'h18 budget question'")[0];
				return (Controller.InheritedNote)((Controller.InheritedActivityBase)activity.ActivityBase).GetNotes()[0];
			});
			Assert.Equal(0, OnUI(() => note.GetNoteAttachments()[0].AttachmentType));
			NoteEditorForm editor = OnUI(() => { Solnotec.App.MainForm.ShowNotebook().ShowNoteEditor(note, false); return Application.OpenForms.OfType<NoteEditorForm>().Last(); });
			try
			{
				var box = (global::Infragistics.Win.Misc.UltraExpandableGroupBox)Get(editor, "grpAttachments");
				app.LeftClick(box, OnUI(() => box.UIElement.GetDescendant(typeof(global::Infragistics.Win.Misc.GroupBoxExpansionIndicatorUIElement)).Rect));
				var tree = (global::Infragistics.Win.UltraWinTree.UltraTree)Get(Get(editor, "miniModeAttachments"), "TreeAttachments");
				Rectangle link = OnUI(() => tree.UIElement.GetDescendant(typeof(global::Infragistics.Win.UltraWinTree.NodeTextUIElement)).Rect);
				Assert.True(OnUI(() => editor.RectangleToScreen(editor.ClientRectangle).Contains(tree.RectangleToScreen(link))));
				app.LeftClick(tree, link);
				Assert.True(CloseShown("h18 budget question"));
			}
			finally { OnUI(() => editor.Close()); }

			click("Delete");
			Assert.Equal(inboxCount - 1, Count(inbox));
			Assert.Equal(deleted + 1, Count(Folder(Tags.PR_IPM_WASTEBASKET_ENTRYID)));
			// The store's notice takes the row out of the pane.
			Assert.True(Until(() => !((global::Infragistics.Win.UltraWinGrid.UltraGrid)grid).Rows.Contains(row)));
		}

		[Fact]
		public void RestingOnAnEmailFillsTheTipWithItsSubjectAndBody()
		{
			Put(Folder(0), "IPM.Note", new MapiUnicode(Subject, "h41 lunch on friday"), new MapiSysTime((Tags)0x0E060040, DateTime.UtcNow), new MapiUnicode((Tags)0x1000001F, "Shall we try the new place?"));
			object ctl = Get(Pane("EmailControl"), "emailCtl");
			var grid = (global::Infragistics.Win.UltraWinGrid.UltraGrid)Get(ctl, "grid");
			global::Infragistics.Win.UltraWinGrid.UltraGridRow row = null;
			Assert.True(Until(() => (row = grid.Rows.Cast<global::Infragistics.Win.UltraWinGrid.UltraGridRow>().FirstOrDefault(r => "h41 lunch on friday".Equals(r.Cells["Subject"].Value))) != null));
			// The pointer rests on the middle of the row, over an element inside one of its cells.
			var tip = OnUI(() =>
			{
				Rectangle r = row.GetUIElement().Rect;
				Call(grid, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, r.X + r.Width / 2, r.Y + r.Height / 2, 0));
				return ((global::Infragistics.Win.UltraWinToolTip.UltraToolTipManager)Get(ctl, "ultraToolTipManager1")).GetUltraToolTip(grid);
			});
			Assert.Equal("h41 lunch on friday", tip.ToolTipTitle);
			Assert.StartsWith("Shall we try the new place?", tip.ToolTipText);
		}

		[Fact]
		public void CalendarInTheDashboardShowsTodaysAppointmentsThenTheWeeks()
		{
			IMAPIFolder calendar = Folder(Tags.PR_IPM_APPOINTMENT_ENTRYID);
			Guid set = new Guid("00062002-0000-0000-C000-000000000046");
			Tags start = Named(calendar, set, 33293, TagTypes.PT_SYSTIME), end = Named(calendar, set, 33294, TagTypes.PT_SYSTIME);
			DateTime today = DateTime.Today;
			Put(calendar, "IPM.Appointment", new MapiUnicode(Subject, "h18 dentist"), new MapiSysTime(start, today.AddHours(15).ToUniversalTime()), new MapiSysTime(end, today.AddHours(16).ToUniversalTime()));
			Put(calendar, "IPM.Appointment", new MapiUnicode(Subject, "h18 review"), new MapiSysTime(start, today.AddDays(2).AddHours(10).ToUniversalTime()), new MapiSysTime(end, today.AddDays(2).AddHours(11).ToUniversalTime()));

			CalendarCtl pane = (CalendarCtl)Pane("CalendarControl");
			ListView list = (ListView)Get(pane, "lstEvents");
			Func<string, string> when = subject => OnUI(() => { foreach (ListViewItem item in list.Items) if (item.SubItems[1].Text == subject) return item.Text; return null; });
			Assert.True(Until(() => when("h18 dentist") != null));
			Assert.Null(when("h18 review"));
			OnUI(() => pane.ViewSize = CalendarCtl.ViewSizes.Large);
			Assert.EndsWith(" " + today.AddDays(2).AddHours(10).ToShortTimeString(), when("h18 review"));
		}

		[Fact]
		public void TheWelcomeScreenShowsTheEmailAndCalendarPanesListingAndPreferencesTakeOneAway()
		{
			object dashboard = Get(Solnotec.App.MainForm, "dashboard");
			Func<string, bool> shown = name => OnUI(() => ((global::Infragistics.Win.Misc.UltraExpandableGroupBox)Get(dashboard, name)) is var g && g.Visible && g.Expanded);
			app.ShowOutlook();
			// Both groups are shown and open, their panes ticked so that they list with no click.
			Assert.True(shown("grpEmail") && shown("grpCalendar"));
			Assert.True(OnUI(() => ((CheckBox)Get(Get(dashboard, "emailMapiCtl"), "chkView")).Checked && ((CheckBox)Get(Get(dashboard, "calendarMapiCtl"), "chkView")).Checked));
			// Clearing "Show my e-mails in the dashboard." in Tools › Preferences takes the Email group away.
			app.With<UserPreferencesFrm>(f => { f.ShowEMail = false; ((Button)Get(f, "btnOK")).PerformClick(); }, () => app.Click("Preferences"));
			Assert.False(shown("grpEmail"));
			Assert.True(shown("grpCalendar"));
		}

		[Fact]
		public void PreferencesListTheMailClientsAndProfilesAndClearTheSyncHistory()
		{
			using (var profiles = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Windows NT\CurrentVersion\Windows Messaging Subsystem\Profiles"))
			{
				profiles.CreateSubKey("h18 Work").Close();
				profiles.SetValue("DefaultProfile", "h18 Work");
			}
			OnUI(() =>
			{
				var sync = Solnotec.App.Controller.OutlookSyncs.NewOutlookSync();
				sync.ActivityId = ((Controller.InheritedActivity)Solnotec.App.Controller.Activities.Select("")[0]).Id;
				sync.EntryId = new byte[] { 1, 8 };
				sync.SyncHash = "";
				sync.LastSyncTime = DateTime.Now;
				Solnotec.App.Controller.OutlookSyncs.AddOutlookSync(sync);
			});
			string clients = null, profileNames = null;
			bool clicked = false;
			app.Answer = form =>
			{
				if (form.GetType().Name == "UserPreferencesFrm")
				{
					if (clicked) { form.Close(); return true; }
					clicked = true;
					clients = string.Join("|", Texts(Get(form, "cmbEmailClients")));
					profileNames = string.Join("|", Texts(Get(form, "cmbEmailProfiles")));
					form.BeginInvoke((Action)(() => form.GetType().GetMethod("btnClearSyncHistory_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty })));
					return true;
				}
				// The confirmation is answered OK; the notice that follows is closed.
				if (form.Text == "Confirm Clearing Sync History") { form.DialogResult = DialogResult.OK; return true; }
				return false;
			};
			try { OnUI(() => app.Click("Preferences")); }
			finally
			{
				app.Answer = null;
				// The profile is taken away again, so that it is not offered to the program started later under this user.
				using (var profiles = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows NT\CurrentVersion\Windows Messaging Subsystem\Profiles", true))
				{
					profiles.DeleteSubKeyTree("h18 Work");
					profiles.DeleteValue("DefaultProfile");
				}
			}
			Assert.Contains("Microsoft Outlook", clients);
			Assert.Contains("h18 Work", profileNames);
			Assert.Equal(0, OnUI(() => Solnotec.App.Controller.OutlookSyncs.Count));
		}

		static string[] Texts(object combo)
		{
			var items = new System.Collections.Generic.List<string>();
			foreach (global::Infragistics.Win.ValueListItem item in ((global::Infragistics.Win.UltraWinEditors.UltraComboEditor)combo).Items) items.Add(item.DisplayText);
			return items.ToArray();
		}

		[Fact]
		public void SyncContactsWithOutlookSaysItWillComeBack()
		{
			string shown = null;
			app.Answer = form => { if (form.Text != "Contacts Synchronization") return false; shown = form.Text; form.Close(); return true; };
			try { OnUI(() => app.Click("Contacts with Outlook Contacts")); }
			finally { app.Answer = null; }
			Assert.Equal("Contacts Synchronization", shown);
		}

		[Fact]
		public void DroppingAnEmailOnAnActivityOrTheMinibarAttachesANoteWithItsLink()
		{
			IMessage mail = Put(Folder(0), "IPM.Note", new MapiUnicode(Subject, "h18 contract signed"), new MapiSysTime((Tags)0x0E060040, DateTime.UtcNow));
			mail.GetProps(new[] { Tags.PR_ENTRYID }, 0, out Value[] eid);
			Pane("EmailControl");
			DataTable emails = (DataTable)Get(Get(typeof(Solnotec.App), "SyncController"), "Emails");
			Assert.True(Until(() => emails.Select("Subject = 'h18 contract signed'").Length == 1));
			var activity = OnUI(() => (Controller.InheritedActivity)Solnotec.App.Controller.Activities.Select("Name = 'Get started with Accomplice'")[0]);
			int notes = OnUI(() => ((Controller.InheritedActivityBase)activity.ActivityBase).GetNotes().Length);

			// As the e-mail list drags its rows; asked for a new sub-activity, the user says no.
			app.Answer = form => { if (form.Text != "Attach Emails: Create new Sub-Activity?") return false; form.DialogResult = DialogResult.No; return true; };
			try { OnUI(() => activity.DoDrop(new DataObject(new Email[] { (Email)emails.Select("Subject = 'h18 contract signed'")[0] }))); }
			finally { app.Answer = null; }
			Controller.InheritedNote[] after = OnUI(() => ((Controller.InheritedActivityBase)activity.ActivityBase).GetNotes());
			Assert.Equal(notes + 1, after.Length);
			string link = ENTRYID.Create(((MapiBinary)eid[0]).Value).ToString();
			Assert.Contains(after, n => OnUI(() => Array.Exists(n.GetNoteAttachments(), a => a.AttachmentType == 0 && a.Address == link)));

			// Dropped on the minibar, the e-mail goes with the activity typed there.
			OnUI(() =>
			{
				object bar = Get(Solnotec.App.MainForm, "quickForm");
				bar.GetType().GetMethod("AttachIfAny", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(bar, new object[] { new DataObject(new Email[] { (Email)emails.Select("Subject = 'h18 contract signed'")[0] }) });
				((Control)Get(bar, "txtDescription")).Text = "h18 file the contract";
				bar.GetType().GetMethod("AddActivity", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(bar, null);
			});
			Assert.True(OnUI(() => Array.Exists(((Controller.InheritedActivityBase)((Controller.InheritedActivity)Solnotec.App.Controller.Activities.Select("Name = 'h18 file the contract'")[0]).ActivityBase).GetNotes(),
				n => n.GetNoteAttachments()[0].Address == link)));
		}
	}
}
