/*
 * Checks MAPI33 helper lookups against the default message store. Name opens an entry ID, requires
 * it to be a folder and returns its Unicode display name, which the first test uses to confirm the
 * Tasks and Deleted Items IDs. The second test checks that adjusting a weekday recurrence moves a
 * weekend start to the next Monday.
 */
using System;
using MAPI33;
using MAPI33.Helpers.Outlook;
using MAPI33.MapiTypes;
using Xunit;
using EntryIds = MAPI33.Helpers.EntryIds;

namespace Tests.MAPI33
{
	public class MapiHelpersTests
	{
		static string Name(IMsgStore store, ENTRYID eid)
		{
			Assert.Equal(Error.Success, store.OpenEntry(eid, Guid.Empty, IMsgStore.FLAGS.BestAccess, out MAPI.TYPE type, out IUnknown unk));
			Assert.Equal(MAPI.TYPE.Folder, type);
			using (unk)
			{
				// The display name is read as PR_DISPLAY_NAME_W and cast to MapiUnicode, and the
				// opened object is disposed once it is read.
				global::MAPI33.Helpers.Property.Get((IMAPIProp)unk, Tags.PR_DISPLAY_NAME_W, out Value name);
				return ((MapiUnicode)name).Value;
			}
		}

		[Fact]
		public void HelpersFindTheTasksAndDeletedItemsFoldersOfTheDefaultStore()
		{
			// Logs on with no profile name or password and the Extended flag.
			Assert.Equal(Error.Success, MAPI.LogonEx(IntPtr.Zero, null, null, MAPI.FLAGS.Extended, out IMAPISession session));
			ENTRYID storeId = EntryIds.Stores.Default(session);
			Assert.Equal(Error.Success, session.OpenMsgStore(IntPtr.Zero, storeId, IMsgStore.IID, IMAPISession.FLAGS.BestAccess, out IMsgStore store));

			Assert.Equal("Tasks", Name(store, EntryIds.Folders.Tasks(store)));
			Assert.Equal("Deleted Items", Name(store, EntryIds.Folders.DeletedItems(store)));
			// A store without a junk mail folder gives null rather than failing.
			Assert.Null(EntryIds.Folders.JunkMail(store));
		}

		[Fact]
		public void WeekdayPatternMovesAWeekendStartToMonday()
		{
			// The start falls on a weekend at 15:00, and AdjustDates moves it two days on to
			// Monday and drops the time.
			var recurrence = new OutlookRecurrence { Pattern = new OutlookRecurrence.DailyWeekday(), Range = new OutlookRecurrence.NoEnd(new DateTime(2024, 6, 8, 15, 0, 0)) };
			recurrence.AdjustDates();
			Assert.Equal(new DateTime(2024, 6, 10), recurrence.Range.Start);
		}
	}
}
