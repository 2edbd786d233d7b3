/*
 * Describes the mail client's object model as .NET interfaces. An application object opens a
 * namespace, the namespace reaches folders, folders hold items, and items hold attachments,
 * recipients, properties and links. Every interface derives from Common, so any object can reach
 * its Application, Session and Parent, report its OlObjectClass, and be disposed. Collection
 * interfaces share Count, Remove by integer position and enumeration, while each declares its own
 * indexer and, in most cases, Add. Many parameters and results are typed object, which leaves the
 * caller to supply or cast the concrete type.
 */
namespace Solnotec.IOutlook
{
	/// <summary>
	/// A custom action on an item; Execute runs it and Delete removes it. CopyLike, ReplyStyle,
	/// ResponseStyle and ShowOn take the Ol enumerations declared in this namespace.
	/// </summary>
	public interface Action : Common, System.IDisposable
	{
		OlActionCopyLike CopyLike { get; set; }
		bool Enabled { get; set; }
		string MessageClass { get; set; }
		string Name { get; set; }
		string Prefix { get; set; }
		OlActionReplyStyle ReplyStyle { get; set; }
		OlActionResponseStyle ResponseStyle { get; set; }
		OlActionShowOn ShowOn { get; set; }
		void Delete();
		void Execute();
	}

	public interface Actions : Collection, Common, System.IDisposable, System.Collections.IEnumerable
	{
		Action this[object Index] { get; }
		Action Add();
	}

	public interface AddressEntries : Collection, Common, System.IDisposable, System.Collections.IEnumerable
	{
		AddressEntry this[int index] { get; }
		AddressEntry Add(string type, object name, object address);
	}

	public interface AddressEntry : Common, System.IDisposable
	{
		string Address { get; set; }
		OlDisplayType DisplayType { get; }
		string ID { get; }
		/// <summary>
		/// Manager returns another AddressEntry, and Members returns an AddressEntries collection,
		/// so entries can be walked as a hierarchy.
		/// </summary>
		AddressEntry Manager { get; }
		object MAPIOBJECT { get; set; }
		AddressEntries Members { get; }
		string Name { get; set; }
		string Type { get; set; }
		void Delete();
		void Details(object HWnd);
		string GetFreeBusy(System.DateTime Start, int MinPerChar, object CompleteFormat);
		void Update(object MakePermanent, object Refresh);
		void UpdateFreeBusy();
	}

	public interface Attachments : Collection, Common, System.IDisposable, System.Collections.IEnumerable
	{
		Attachment this[object Index] { get; }
		Attachment Add(object source, object type, object position, object displayName);
		UserProperty Find(string Name, object Custom);
	}

	/// <summary>
	/// Shared base of every collection here. Remove takes an integer position, while Links adds a
	/// Remove(object) overload. Indexers live on each derived interface because their key types
	/// differ: some take int, others object.
	/// </summary>
	public interface Collection : Common, System.IDisposable, System.Collections.IEnumerable
	{
		int Count { get; }
		void Remove(int index);
	}

	/// <summary>
	/// Root of every interface in this namespace. Parent is object because a parent can be of any
	/// kind; Class identifies an object's kind without a cast.
	/// </summary>
	public interface Common : System.IDisposable
	{
		OutlookApp Application { get; }
		NameSpace Session { get; }
		object Parent { get; }
		OlObjectClass Class { get; }
	}

	public interface ContactItem : Item, Common, System.IDisposable
	{
		string Account { get; set; }
		string Email1Address { get; set; }
		string Email2Address { get; set; }
		string Email3Address { get; set; }
		string FirstName { get; set; }
		string LastName { get; set; }
	}

	/// <summary>
	/// Selection is typed Items, so the selected entries come back as raw objects, just as folder
	/// contents do.
	/// </summary>
	public interface Explorer : Common, System.IDisposable, ExplorerEvents
	{
		string Caption { get; }
		MAPIFolder CurrentFolder { get; }
		Items Selection { get; }
		void Close();
		void Display();
		void Activate();
	}

	public interface Explorers : Collection, Common, System.IDisposable, System.Collections.IEnumerable
	{
		Explorer this[int index] { get; }
		Explorer Add(MAPIFolder folder, OlFolderDisplayMode mode);
	}

	public interface Folders : Collection, Common, System.IDisposable, System.Collections.IEnumerable
	{
		MAPIFolder this[object index] { get; }
		MAPIFolder GetFirst();
	}

	public interface Inspectors : Collection, Common, System.IDisposable, System.Collections.IEnumerable
	{
		Inspector this[int index] { get; }
		Inspector Add(object Item);
	}

	/// <summary>
	/// Members shared by MailItem, ContactItem and TaskItem. Copy and Move return object, so a
	/// caller casts the result back to the item interface it needs.
	/// </summary>
	public interface Item : Common, System.IDisposable
	{
		Attachments Attachments { get; }
		string BillingInformation { get; set; }
		string Body { get; set; }
		string Categories { get; set; }
		string Companies { get; set; }
		string ConversationIndex { get; }
		string ConversationTopic { get; }
		System.DateTime CreationTime { get; }
		string EntryID { get; }
		System.DateTime LastModificationTime { get; }
		/// <summary>
		/// Read-only here, while AddressEntry declares a settable MAPIOBJECT.
		/// </summary>
		object MAPIOBJECT { get; }
		string MessageClass { get; set; }
		string Mileage { get; set; }
		bool NoAging { get; set; }
		int OutlookInternalVersion { get; }
		string OutlookVersion { get; }
		bool Saved { get; }
		OlSensitivity Sensitivity { get; set; }
		int Size { get; }
		string Subject { get; set; }
		bool UnRead { get; set; }
		UserProperties UserProperties { get; }
		System.DateTime ExpiryTime { get; set; }
		string HTMLBody { get; set; }
		System.DateTime ReceivedTime { get; }
		string SenderName { get; }
		System.DateTime SentOn { get; }
		Links Links { get; }
		ItemProperties ItemProperties { get; }
		OlBodyFormat BodyFormat { get; set; }
		OlDownloadState DownloadState { get; }
		int InternetCodepage { get; set; }
		OlRemoteStatus MarkForDownload { get; set; }
		bool IsConflict { get; }
		bool AutoResolvedWinner { get; }
		string SenderEmailAddress { get; }
		string SenderEmailType { get; }
		string ReceivedByName { get; }
		string ReceivedByEntryID { get; }
		/// <summary>
		/// SaveMode chooses between saving, discarding, or prompting, using OlInspectorClose.
		/// </summary>
		void Close(OlInspectorClose SaveMode);
		object Copy();
		void Delete();
		void Display(object Modal);
		object Move(MAPIFolder DestFldr);
		void PrintOut();
		void Save();
		void SaveAs(string Path, object Type);
		void ClearConversationIndex();
		void Post();
		void ShowCategoriesDialog();
		bool SetACLs();
	}

	public interface ItemProperties : Collection, Common, System.IDisposable, System.Collections.IEnumerable
	{
		ItemProperty this[object Index] { get; }
		/// <summary>
		/// Same signature as UserProperties.Add.
		/// </summary>
		ItemProperty Add(string Name, OlUserPropertyType Type, object AddToFolderFields, object DisplayFormat);
	}

	public interface ItemProperty : Common, System.IDisposable
	{
		string Formula { get; set; }
		string Name { get; }
		OlUserPropertyType Type { get; }
		string ValidationFormula { get; }
		string ValidationText { get; }
		object Value { get; set; }
		void Delete();
		bool IsUserProperty { get; }
	}

	public interface Link : Common, System.IDisposable
	{
		string Name { get; }
		OlObjectClass Type { get; }
		object Item { get; }
	}

	public interface Links : Collection, Common, System.IDisposable, System.Collections.IEnumerable
	{
		Link this[object Index] { get; }
		Link Add(object Item);
		void Remove(object Index);
	}

	/// <summary>
	/// Folders gives the subfolders and Items gives the contents, so a folder tree is walked by
	/// recursing through Folders.
	/// </summary>
	public interface MAPIFolder : Common, System.IDisposable
	{
		Folders Folders { get; }
		string FullFolderPath { get; }
		Items Items { get; }
		string Name { get; set; }
		Views Views { get; set; }
		void Display();
	}

	/// <summary>
	/// Besides the Item members, it also implements IEmail. Forward and Reply each return a new
	/// MailItem rather than changing this one.
	/// </summary>
	public interface MailItem : Item, Common, System.IDisposable, IEmail
	{
		bool AlternateRecipientAllowed { get; set; }
		bool AutoForwarded { get; set; }
		string BCC { get; set; }
		string CC { get; set; }
		string To { get; set; }
		Recipients Recipients { get; }
		OlImportance Importance { get; set; }
		System.DateTime FlagDueBy { get; set; }
		string ReplyRecipientNames { get; }
		Recipients ReplyRecipient { get; }
		MailItem Forward();
		MailItem Reply();
	}

	/// <summary>
	/// Entry point below the application object. Folders and items are reached by default folder
	/// kind, by entry ID, or through the Folders tree.
	/// </summary>
	public interface NameSpace : Common, System.IDisposable
	{
		Folders Folders { get; }
		SyncObjects SyncObjects { get; }
		bool Offline { get; }
		object MAPIOBJECT { get; }
		MAPIFolder GetDefaultFolder(OlDefaultFolders type);
		MAPIFolder GetFolderFromID(string EntryIDFolder, object EntryIDStore);
		/// <summary>
		/// EntryIDItem takes an ID such as Item.EntryID. The result is object and must be cast to
		/// the matching item interface.
		/// </summary>
		object GetItemFromID(string EntryIDItem, object EntryIDStore);
		MAPIFolder GetSharedDefaultFolder(Recipient Recipient, OlDefaultFolders FolderType);
		void Logoff();
		void Logon(object Profile, object Password, object ShowDialog, object NewSession);
		MAPIFolder PickFolder();
		void RefreshRemoteHeaders();
		void AddStore(object Store);
		void RemoveStore(MAPIFolder Folder);
		void Dial(object ContactItem);
		void AddStoreEx(object Store, OlStoreType Type);
	}

	/// <summary>
	/// Root of the object graph. GetNamespace yields the NameSpace, CreateItem builds a new item
	/// from an OlItemType, and Explorers and Inspectors list the open windows.
	/// </summary>
	[ComProgId("Outlook.Application")]
	public interface OutlookApp : Common, System.IDisposable
	{
		string Name { get; }
		string Version { get; }
		Explorers Explorers { get; }
		Inspectors Inspectors { get; }
		Explorer ActiveExplorer();
		Inspector ActiveInspector();
		object CreateItem(OlItemType ItemType);
		object CreateItemFromTemplate(string TemplatePath, object InFolder);
		object CreateObject(string ObjectName);
		NameSpace GetNamespace(string Type);
		void Quit();
	}

	public interface Recipient : Common, System.IDisposable
	{
		string Address { get; }
		AddressEntry AddressEntry { get; set; }
		string AutoResponse { get; set; }
		OlDisplayType DisplayType { get; }
		string EntryID { get; }
		int Index { get; }
		OlResponseStatus MeetingResponseStatus { get; }
		string Name { get; }
		bool Resolved { get; }
		OlTrackingStatus TrackingStatus { get; set; }
		System.DateTime TrackingStatusTime { get; set; }
		/// <summary>
		/// Type is a plain int here, not one of the enumerations in this namespace.
		/// </summary>
		int Type { get; set; }
		void Delete();
		string FreeBusy(System.DateTime Start, int MinPerChar, object CompleteFormat);
		/// <summary>
		/// Returns a bool; Resolved then reports the recipient's state.
		/// </summary>
		bool Resolve();
	}

	public interface Recipients : Collection, Common, System.IDisposable, System.Collections.IEnumerable
	{
		Recipient this[int index] { get; }
		Recipient Add(string Name);
	}

	public interface SyncObject : Common, System.IDisposable
	{
		string Name { get; }
		void Start();
		void Stop();
	}

	public interface SyncObjects : Collection, Common, System.IDisposable, System.Collections.IEnumerable
	{
		SyncObject AppFolders { get; }
		SyncObject this[object Index] { get; }
	}

	/// <summary>
	/// Task fields use OlTaskStatus, OlImportance and the delegation and ownership enumerations;
	/// Assign returns a TaskItem.
	/// </summary>
	public interface TaskItem : Item, Common, System.IDisposable
	{
		Actions Actions { get; }
		int ActualWork { get; set; }
		string CardData { get; set; }
		bool Complete { get; set; }
		string ContactNames { get; set; }
		System.DateTime DateCompleted { get; set; }
		OlTaskDelegationState DelegationState { get; }
		string Delegator { get; }
		System.DateTime DueDate { get; set; }
		OlImportance Importance { get; set; }
		bool IsRecurring { get; }
		string Owner { get; set; }
		OlTaskOwnership Ownership { get; }
		int PercentComplete { get; set; }
		Recipients Recipients { get; }
		bool ReminderOverrideDefault { get; set; }
		bool ReminderPlaySound { get; set; }
		bool ReminderSet { get; set; }
		string ReminderSoundFile { get; set; }
		System.DateTime ReminderTime { get; set; }
		OlTaskResponse ResponseState { get; set; }
		string Role { get; set; }
		System.DateTime StartDate { get; set; }
		OlTaskStatus Status { get; set; }
		string StatusOnCompletionRecipients { get; set; }
		string StatusUpdateRecipients { get; }
		bool TeamTask { get; set; }
		int TotalWork { get; set; }
		TaskItem Assign();
		void CancelResponseState();
		void ClearRecurrencePattern();
		bool MarkComplete();
		void SkipRecurrence();
	}

	public interface UserProperties : Collection, Common, System.IDisposable, System.Collections.IEnumerable
	{
		UserProperty this[object index] { get; }
		UserProperty Add(string Name, OlUserPropertyType Type, object AddToFolderFields, object DisplayFormat);
	}

	public interface View : Common, System.IDisposable
	{
		string Language { get; set; }
		bool LockUserChanges { get; set; }
		string Name { get; set; }
		OlViewSaveOption SaveOption { get; }
		bool Standard { get; }
		OlViewType ViewType { get; }
	}

	public interface Views : Collection, Common, System.IDisposable, System.Collections.IEnumerable
	{
		/// <summary>
		/// The indexer returns object, while Add returns a typed View.
		/// </summary>
		object this[object index] { get; }
		View Add(string name, OlViewType viewType, OlViewSaveOption saveOption);
	}

	public interface Attachment : Common, System.IDisposable
	{
		string DisplayName { get; set; }
		string FileName { get; }
		void SaveAsFile(string Path);
	}

	public interface Inspector : Common, System.IDisposable
	{
		/// <summary>
		/// Typed object, so the open item must be cast to its interface.
		/// </summary>
		object CurrentItem { get; }
		void Display(object Modal);
	}

	/// <summary>
	/// The items of a folder or a selection; enumeration gives the raw items, which callers wrap
	/// as the item interface they expect.
	/// </summary>
	public interface Items : Collection, Common, System.IDisposable, System.Collections.IEnumerable
	{
		/// <summary>
		/// The indexer also returns object, so indexed access needs the same wrapping as
		/// enumeration.
		/// </summary>
		object this[object index] { get; }
	}

	/// <summary>
	/// Carries only Name, Type and Value, a subset of ItemProperty.
	/// </summary>
	public interface UserProperty : Common, System.IDisposable
	{
		string Name { get; }
		OlUserPropertyType Type { get; }
		object Value { get; set; }
	}
}
