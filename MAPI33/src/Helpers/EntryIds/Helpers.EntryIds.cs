/*
 * Resolves the entry ID of a well-known folder in a message store. Each public method makes a
 * single call to GetFromInbox, GetFromMdb or GetFromRoot, passing the store, the property tag that
 * names the folder and a small index, and returns whatever that call returns. The methods keep no
 * state and need no order of calls, so any one may be called alone on an IMsgStore. Each method
 * fixes which of the three lookups it uses, so moving a folder to another lookup means changing
 * only its one call.
 */
using System;
using MAPI33.WellKnownValues;

using ENTRYID = MAPI33.StructsClasses.ENTRYID;

namespace MAPI33.Helpers.EntryIds
{
    public abstract partial class Folders
	{
		/// <summary>
		/// Calendar, Contacts, Journal, Notes, Tasks and Drafts all read their tag through
		/// GetFromInbox with index 0, so they differ only in the tag passed.
		/// </summary>
		public static ENTRYID Calendar(IMsgStore mdb)
		{
			ENTRYID Calendar;
			Calendar = GetFromInbox(mdb, Tags.PR_IPM_APPOINTMENT_ENTRYID, 0);
			return Calendar;
		}
		public static ENTRYID Contacts(IMsgStore mdb)
		{
			ENTRYID Contacts;
			Contacts = GetFromInbox(mdb, Tags.PR_IPM_CONTACT_ENTRYID, 0);
			return Contacts;
		}
		public static ENTRYID Journal(IMsgStore mdb)
		{
			ENTRYID Journal;
			Journal = GetFromInbox(mdb, Tags.PR_IPM_JOURNAL_ENTRYID, 0);
			return Journal;
		}
		public static ENTRYID Notes(IMsgStore mdb)
		{
			ENTRYID Notes;
			Notes = GetFromInbox(mdb, Tags.PR_IPM_NOTE_ENTRYID, 0);
			return Notes;
		}
		public static ENTRYID Tasks(IMsgStore mdb)
		{
			ENTRYID Tasks;
			Tasks = GetFromInbox(mdb, Tags.PR_IPM_TASK_ENTRYID, 0);
			return Tasks;
		}
		public static ENTRYID Drafts(IMsgStore mdb)
		{
			ENTRYID Drafts;
			Drafts = GetFromInbox(mdb, Tags.PR_IPM_DRAFTS_ENTRYID, 0);
			return Drafts;
		}
		/// <summary>
		/// JunkMail shares PR_IPM_JUNK_ENTRYID with the four folders near the end of the class, and
		/// the index alone tells them apart: 4 here, 0 to 3 there. Changing one index can make two
		/// methods return the same entry.
		/// </summary>
		public static ENTRYID JunkMail(IMsgStore mdb)
		{
			ENTRYID JunkMail;
			JunkMail = GetFromInbox(mdb, Tags.PR_IPM_JUNK_ENTRYID, 4);
			return JunkMail;
		}
		/// <summary>
		/// From Favorites onward most methods call GetFromMdb with index 0. The exceptions are
		/// ReminderOnline and the junk-tag folders, which use GetFromInbox, and ReminderOffline and
		/// AddrBook, which use GetFromRoot.
		/// </summary>
		public static ENTRYID Favorites(IMsgStore mdb)
		{
			ENTRYID Favorites;
			Favorites = GetFromMdb(mdb, Tags.PR_IPM_FAVORITES_ENTRYID, 0);
			return Favorites;
		}
		public static ENTRYID Outbox(IMsgStore mdb)
		{
			ENTRYID Outbox;
			Outbox = GetFromMdb(mdb, Tags.PR_IPM_OUTBOX_ENTRYID, 0);
			return Outbox;
		}
		public static ENTRYID PublicFolders(IMsgStore mdb)
		{
			ENTRYID PublicFolders;
			PublicFolders = GetFromMdb(mdb, Tags.PR_IPM_PUBLIC_FOLDERS_ENTRYID, 0);
			return PublicFolders;
		}
		public static ENTRYID NewsGroup(IMsgStore mdb)
		{
			ENTRYID NewsGroup;
			NewsGroup = GetFromMdb(mdb, Tags.PR_NEWSGROUP_ROOT_FOLDER_ENTRYID, 0);
			return NewsGroup;
		}
		public static ENTRYID SentMail(IMsgStore mdb)
		{
			ENTRYID SentMail;
			SentMail = GetFromMdb(mdb, Tags.PR_IPM_SENTMAIL_ENTRYID, 0);
			return SentMail;
		}
		public static ENTRYID IpmSubtree(IMsgStore mdb)
		{
			ENTRYID IpmSubtree;
			IpmSubtree = GetFromMdb(mdb, Tags.PR_IPM_SUBTREE_ENTRYID, 0);
			return IpmSubtree;
		}
		public static ENTRYID DeletedItems(IMsgStore mdb)
		{
			ENTRYID DeletedItems;
			DeletedItems = GetFromMdb(mdb, Tags.PR_IPM_WASTEBASKET_ENTRYID, 0);
			return DeletedItems;
		}
		/// <summary>
		/// The two reminder folders use different lookups: the online one goes through GetFromInbox
		/// and the offline one through GetFromRoot, so they cannot be merged by swapping only the
		/// tag.
		/// </summary>
		public static ENTRYID ReminderOnline(IMsgStore mdb)
		{
			ENTRYID ReminderOnline;
			ReminderOnline = GetFromInbox(mdb, Tags.PR_REMINDERS_ONLINE_ENTRYID, 0);
			return ReminderOnline;
		}
		public static ENTRYID ReminderOffline(IMsgStore mdb)
		{
			ENTRYID ReminderOffline;
			ReminderOffline = GetFromRoot(mdb, Tags.PR_REMINDERS_OFFLINE_ENTRYID, 0);
			return ReminderOffline;
		}
		public static ENTRYID CommonViews(IMsgStore mdb)
		{
			ENTRYID CommonViews;
			CommonViews = GetFromMdb(mdb, Tags.PR_COMMON_VIEWS_ENTRYID, 0);
			return CommonViews;
		}
		public static ENTRYID Views(IMsgStore mdb)
		{
			ENTRYID Views;
			Views = GetFromMdb(mdb, Tags.PR_VIEWS_ENTRYID, 0);
			return Views;
		}
		public static ENTRYID Finder(IMsgStore mdb)
		{
			ENTRYID Finder;
			Finder = GetFromMdb(mdb, Tags.PR_FINDER_ENTRYID, 0);
			return Finder;
		}
		public static ENTRYID FreeBusyForLocalSite(IMsgStore mdb)
		{
			ENTRYID FreeBusyForLocalSite;
			FreeBusyForLocalSite = GetFromMdb(mdb, Tags.PR_FREE_BUSY_FOR_LOCAL_SITE_ENTRYID, 0);
			return FreeBusyForLocalSite;
		}
		public static ENTRYID SchedulePlusFreeBusy(IMsgStore mdb)
		{
			ENTRYID SchedulePlusFreeBusy;
			SchedulePlusFreeBusy = GetFromMdb(mdb, Tags.PR_SPLUS_FREE_BUSY_ENTRYID, 0);
			return SchedulePlusFreeBusy;
		}
		public static ENTRYID NonIpmSubtree(IMsgStore mdb)
		{
			ENTRYID NonIpmSubtree;
			NonIpmSubtree = GetFromMdb(mdb, Tags.PR_INTERNET_BODY_STRUCTURE, 0);
			return NonIpmSubtree;
		}
		public static ENTRYID Schedule(IMsgStore mdb)
		{
			ENTRYID Schedule;
			Schedule = GetFromMdb(mdb, Tags.PR_SCHEDULE_FOLDER_ENTRYID, 0);
			return Schedule;
		}
		public static ENTRYID OfflineAddrBook(IMsgStore mdb)
		{
			ENTRYID OfflineAddrBook;
			OfflineAddrBook = GetFromMdb(mdb, Tags.PR_OFFLINE_ADDRBOOK_ENTRYID, 0);
			return OfflineAddrBook;
		}
		public static ENTRYID AddrBookForLocalSite(IMsgStore mdb)
		{
			ENTRYID AddrBookForLocalSite;
			AddrBookForLocalSite = GetFromMdb(mdb, Tags.PR_ADDRBOOK_FOR_LOCAL_SITE_ENTRYID, 0);
			return AddrBookForLocalSite;
		}
		/// <summary>
		/// AddrBook passes a ptag-named tag rather than a PR_ one, and goes through GetFromRoot.
		/// </summary>
		public static ENTRYID AddrBook(IMsgStore mdb)
		{
			ENTRYID AddrBook;
			AddrBook = GetFromRoot(mdb, Tags.ptagAddressBookEntryId, 0);
			return AddrBook;
		}
		public static ENTRYID DeferredAction(IMsgStore mdb)
		{
			ENTRYID DeferredAction;
			DeferredAction = GetFromMdb(mdb, Tags.PR_IPM_DAF_ENTRYID, 0);
			return DeferredAction;
		}
		public static ENTRYID MtsOut(IMsgStore mdb)
		{
			ENTRYID MtsOut;
			MtsOut = GetFromMdb(mdb, Tags.PR_GW_MTSOUT_ENTRYID, 0);
			return MtsOut;
		}
		public static ENTRYID MtsIn(IMsgStore mdb)
		{
			ENTRYID MtsIn;
			MtsIn = GetFromMdb(mdb, Tags.PR_GW_MTSIN_ENTRYID, 0);
			return MtsIn;
		}
		/// <summary>
		/// Conflicts is index 0 of the junk tag; SyncIssues, LocalFailures and ServerFailures below
		/// take 1, 2 and 3.
		/// </summary>
		public static ENTRYID Conflicts(IMsgStore mdb)
		{
			ENTRYID Conflicts;
			Conflicts = GetFromInbox(mdb, Tags.PR_IPM_JUNK_ENTRYID, 0);
			return Conflicts;
		}
		public static ENTRYID SyncIssues(IMsgStore mdb)
		{
			ENTRYID SyncIssues;
			SyncIssues = GetFromInbox(mdb, Tags.PR_IPM_JUNK_ENTRYID, 1);
			return SyncIssues;
		}
		public static ENTRYID LocalFailures(IMsgStore mdb)
		{
			ENTRYID LocalFailures;
			LocalFailures = GetFromInbox(mdb, Tags.PR_IPM_JUNK_ENTRYID, 2);
			return LocalFailures;
		}
		public static ENTRYID ServerFailures(IMsgStore mdb)
		{
			ENTRYID ServerFailures;
			ServerFailures = GetFromInbox(mdb, Tags.PR_IPM_JUNK_ENTRYID, 3);
			return ServerFailures;
		}

		/// <summary>
		/// These are bit flags, so members combine with OR: ForceCreate | FullIpmTree gives 3.
		/// Default is 0, so it stands for no bits set and cannot be tested with a bitwise AND.
		/// </summary>
		[Flags()]
		public enum FLAGS: uint
		{
			FullIpmTree = 2,
			ForceCreate = 1,
			Default = 0
		}
	}
}
