/*
 * Declares interop types for message stores and COM structured storage: a folder enumeration, Stat
 * flags, the StatStg structure with its StorageType field, a seek-origin enumeration, and a
 * dispatch interface for explorer events. StatStg uses sequential layout with Unicode strings, so
 * its fields are marshaled to and from native code in declaration order.
 */
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace Solnotec
{
	/// <summary>
	/// Well-known message store folders.
	/// </summary>
	internal enum SpecialFolder : int
	{
		/// <summary>
		/// Negative values name stores, None is -1, and folders count up from 0. A value of 0 or
		/// more therefore selects a folder, for example Inbox = 33.
		/// </summary>
		DefaultStore = -5,
		PersonalStore = -4,
		PrivateStore = -3,
		PublicStore = -2,
		None = -1,
		Calendar = 0,
		Contacts = 1,
		Journal = 2,
		Notes = 3,
		Tasks = 4,
		Drafts = 5,
		Favorites = 6,
		Outbox = 7,
		PublicFolders = 8,
		NewsGroup = 9,
		SentMail = 10,
		IpmSubtree = 11,
		DeletedItems = 12,
		ReminderOnline = 13,
		ReminderOffline = 14,
		CommonViews = 15,
		Views = 16,
		Finder = 17,
		FreeBusyForLocalSite = 18,
		SchedulePlusFreeBusy = 19,
		NonIpmSubtree = 20,
		Schedule = 21,
		OfflineAddrBook = 22,
		AddrBookForLocalSite = 23,
		AddrBook = 24,
		DeferredAction = 25,
		MtsOut = 26,
		MtsIn = 27,
		Conflicts = 28,
		SyncIssues = 29,
		LocalFailures = 30,
		ServerFailures = 31,
		JunkMail = 32,
		Inbox = 33,
	}

	/// <summary>
	/// Flags controlling what a Stat call returns.
	/// </summary>
	[System.Flags]
	public enum StatFlags : int
	{
		Default = 0,
		/// <summary>
		/// Flag bits may be combined, so NoName | NoOpen is 3; Default (0) sets neither.
		/// </summary>
		NoName = 1,
		NoOpen = 2,
	}

	/// <summary>
	/// Statistics of a storage, stream or lock bytes object.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	public struct StatStg
	{
		/// <summary>
		/// Marshaled as a pointer to a null-terminated wide string.
		/// </summary>
		[MarshalAs(UnmanagedType.LPWStr)]
		public string name;
		public StorageType type;
		/// <summary>
		/// A 64-bit count, so sizes above 4 GB fit.
		/// </summary>
		public long size;
		public System.Runtime.InteropServices.ComTypes.FILETIME modTime;
		public System.Runtime.InteropServices.ComTypes.FILETIME creTime;
		public System.Runtime.InteropServices.ComTypes.FILETIME acsTime;
		public int acsMode;
		public LockType lockType;
		public System.Guid clsid;
		public int stateBits;
		public int reserved;
	}

	/// <summary>
	/// Kinds of structured storage elements.
	/// </summary>
	public enum StorageType : int
	{
		None = 0,
		Storage = 1,
		Stream = 2,
		LockBytes = 3,
		Property = 4,
	}

	/// <summary>
	/// Origin of a stream seek.
	/// </summary>
	public enum StreamSeek : int
	{
		/// <summary>
		/// Values 0 to 2 follow the COM STREAM_SEEK constants, so a value can be passed to native
		/// seek calls as an int.
		/// </summary>
		Set = 0,
		Current = 1,
		End = 2,
	}

	/// <summary>
	/// Explorer event sink of the mail client.
	/// </summary>
	[ComImport]
	[Guid("0006304F-0000-0000-C000-000000000046")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[TypeLibType(TypeLibTypeFlags.FDispatchable)]
	public interface UCOMIExplorerEvents
	{
		/// <summary>
		/// The caller invokes these methods by dispatch ID through IDispatch, so the IDs, not the
		/// declaration order, decide which method is called. Changing an ID breaks that binding.
		/// </summary>
		[DispId(61441)]
		void Activated();
		[DispId(61448)]
		void Closed();
		[DispId(61446)]
		void Deactivated();
		[DispId(61442)]
		void FolderSwitch();
		[DispId(61447)]
		void SelectionChange();
		[DispId(61444)]
		void ViewSwitch();
		/// <summary>
		/// cancel is passed by reference, so a value the sink assigns goes back to the event
		/// source.
		/// </summary>
		[DispId(61443)]
		void BeforeFolderSwitch([MarshalAs(UnmanagedType.IDispatch)] object newFolder, ref bool cancel);
		/// <summary>
		/// newView is marshaled as a VARIANT (UnmanagedType.Struct) holding the string.
		/// </summary>
		[DispId(61445)]
		void BeforeViewSwitch([MarshalAs(UnmanagedType.Struct)] string newView, ref bool cancel);
	}
}
