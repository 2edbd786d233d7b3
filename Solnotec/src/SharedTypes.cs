using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace Solnotec
{
	#region Enums
	internal enum ActionQueueState
	{
		Closed,
		Suspended,
		Running
	}	
	
	public enum ActivitiesListMode 
	{
		/// <summary>Outlined.</summary>
		Outlined 
		= 0,
		/// <summary>List.</summary>
		List 
		= 1,
		/// <summary>Last. Last state on exit.</summary>
		Last 
		= 2,
	}
	
	public struct BIND_OPTS
	{
		private int cbStruct;	//sizeof(BIND_OPTS)
		private int grfFlags;	//See BIND_FLAGS
		private int grfMode;	//See CreateFile when STGM_CREATE is not included.  Most implementations of IMoniker::BindToObject() simply ignore this value altogether.
		private int dwTickCountDeadline; //Will work with 0
	}	

	public enum AppFormState
	{
		Last = -1,
		Normal = 0,
		Minimized = 1,
		Maximized = 2,
		DashboardOnly = 3
	}
	
	[FlagsAttribute()]
	public enum ChangedProp : short
	{ 
		None = 0x0000,
		/// <summary>Dates.</summary>
		Dates = 0x0000,                        // 指出startDate 和 endDate是否已改变
		/// <summary>Subject.</summary>
		Subject = 0x0001,                      // 指出subject是否已改变
		/// <summary>HasAttendees.</summary>
		HasAttendees = 0x0002,                 // 指出是否有attendees
		/// <summary>RemindBefore: The interval at which the reminder should occur.</summary>
		RemindBefore = 0x0004,                 // The interval at which the reminder should occur.
		/// <summary>ReminderIsSet</summary>
		ReminderIsSet = 0x0008,                // The reminder has been set where TRUE= set/enabled, and FALSE= not set/not enabled.
		/// <summary>Location</summary>
		Location = 0x0010,                     // The place where the event is scheduled.
		/// <summary>ShowTimeAs.</summary>
		ShowTimeAs = 0x0020,                   // The show-time-as for this appointment object.
		/// <summary>Reserved</summary>
		Reserved = 0x0040,                     // 保留标识
		/// <summary>AllDay</summary>
		AllDay = 0x0080,                       // Do not use; reserved for future functionality.
		/// <summary>Label</summary>
		Label = 0x0100,                        // The label setting for this appointment object-values are the same as olLabel values. (将来)
		/// <summary>Notes</summary>
		Notes = 0x0200                         // The note content
	};

	#region CommitFlags
	[Flags()]
	public enum CommitFlags
	{
		/// <summary>Default.</summary>
		Default=0,
		Overwrite=1,
		OnlyIfCurrent=2,
		DangerouslyCommitMerelyToDiskCache=4,
		Consolidate=8
	}

	#endregion
	
	public delegate bool		DateRangeHandler(params object[] plist);
	
	[FlagsAttribute()]
	public enum DayOfWeekMask : int 
	{
		/// <summary>None.</summary>
		None 
			= 0,
		/// <summary>Sunday.</summary>
		Sunday 
			= 0x01,
		/// <summary>Monday.</summary>
		Monday 
			= 0x02,
		/// <summary>Tuesday.</summary>
		Tuesday 
			= 0x04,
		/// <summary>Wednesday.</summary>
		Wednesday 
			= 0x08,
		/// <summary>Thursday.</summary>
		Thursday 
			= 0x10,
		/// <summary>Friday.</summary>
		Friday 
			= 0x20,
		/// <summary>Saturday.</summary>
		Saturday 
			= 0x40,
		/// <summary>Weekdays.</summary>
		Weekdays 
			= 0x3E,	// (Mon | Tue | Wed | Thu | Fri),
		/// <summary>Weekend.</summary>
		Weekend 
			= 0x41, // (Sun | Sat),
		/// <summary>All.</summary>
		All 
			= 0x7F, // (Sun | Mon | Tue | Wed | Thu | Fri | Sat),
		/// <summary>Invalid.</summary>
		Invalid 
			= -0x80 // reserved
	};	
	/// <summary>
	/// Netscape JavaScript Functions (Netscape proxy-autoconfig standard)
	/// </summary>
	public delegate string		DnsResolveHandler(string host); 
	
	public delegate int			DnsDomainLevelsHandler(string host);
	
	public delegate bool		DnsDomainIsHandler(string host, string domain);
	
	#region EmcCtlState
	public enum EmcCtlState
	{
		/// <summary>EmailControl not initialized.</summary>
		NotInitialized,
		/// <summary>EmailControl begin to initialize.</summary>
		Initializing,
		/// <summary>EmailControl finish initialized.</summary>
		Initialized
	}

	#endregion	
	[ComEvents(typeof(ExplorerEventSink), "0006304F-0000-0000-C000-000000000046")]
	public interface ExplorerEvents
	{
		/// <summary>
		/// This event is fired just after the Explorer becomes active.
		/// </summary>
		event System.EventHandler	Activated;
		/// <summary>
		/// This event is fired just before the Explorer is closed, after it receives Close method calls and user interface events.
		/// </summary>
		event System.EventHandler	Closed;
		/// <summary>
		/// This event is fired just after the Explorer becomes inactive.
		/// </summary>
		event System.EventHandler	Deactivated;
		/// <summary>
		/// This event is fired immediately after changing the current folder in the Explorer.
		/// </summary>
		event System.EventHandler	FolderSwitch;
		/// <summary>
		/// This event is fired when the selection in the Explorer changes.
		/// </summary>
		event System.EventHandler	SelectionChange;
		
		event System.EventHandler	ViewSwitch;
		event BeforeFolderSwitchEventHandler BeforeFolderSwitch;
		event BeforeViewSwitchEventHandler BeforeViewSwitch;
	}

	public enum FollowupFlag
	{
		/// <summary>None.</summary>
		None = 0,
		/// <summary>Completed.</summary>
		Completed = 1,
		/// <summary>Followup.</summary>
		Followup = 2
	}
	
	public enum FollowupFlagColor
	{
		/// <summary>None.</summary>
		None = 0,
		/// <summary>Purple.</summary>
		Purple = 1,
		/// <summary>Orange.</summary>
		Orange = 2,
		/// <summary>Green.</summary>
		Green = 3,
		/// <summary>Yellow.</summary>
		Yellow = 4,
		/// <summary>Blue.</summary>
		Blue = 5,
		/// <summary>Red.</summary>
		Red = 6		
	}

#region IActivitiesFilterable
	internal interface IActivitiesFilterable
	{
		ActivitiesFilterManager FilterManager {get; set;}
		ActivitiesFilterManager DefaultFilterManager {get;}
	}

#endregion	
	/// <summary>
	/// IBindCtx
	/// </summary>
	[ComImport,
	GuidAttribute("0000000e-0000-0000-C000-000000000046"),
	InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IBindCtx
	{
		/// <summary>
		/// RegisterObjectsBound方法用于向绑定上下文中注册一个已经绑定的对象。
		/// Implementations of IMoniker::BindToObject( ) call this method after creating the object in a bind context so that
		/// 1.at the end of the bind operation the object can be disconnected with an IBindCtx::ReleaseBoundObjects call.
		/// 2.in a bind operation that involves the creation of a composite moniker, registering the object in the bind context allows
		///      for differentiation between new bind operations and nested bind operations.You can remove the mapping between the object
		///      and the context by using IBindCtx::RevokeObjectBound.
		/// </summary>
		/// <param name="unk">Pointer to the newly bound object's IUnknown interface.</param>
		void RegisterObjectBound(
			[In, MarshalAs(UnmanagedType.IUnknown)]
		object unk);
		/// <summary>
		/// RevokeObjectBound方法清除绑定上下文对指定对象的记录.方法IBindCtx::RegisterObjectBound就是用来进行这种注册。
		/// </summary>
		/// <param name="unk">The IUnknown pointer of the object whose record is to be cancelled.If this parameter contains
		/// NULL, then all connections are removed between the bind context and bound objects in the table.</param>
		void RevokeObjectBound(
			[In, MarshalAs(UnmanagedType.IUnknown)]
		object unk);
		/// <summary>
		/// ReleaseBoundObjects方法用于断开通过注册来删除了绑定上下文对对象的引用的对象。使用这种方法特别适合于执行过程以未知数目的Bind方法来维护本地状态
		/// 而自己又不实现一套机制来取消在过程的连接点上注册的对象。我调用这种方法来断开绑定对象并释放在Bind操作过程中所有中间组合监视器对象
		/// </summary>
		void ReleaseBoundObjects();
		/// <summary>
		/// SetBindOptions方法可以让你重写当前绑定上下文的当前绑定选项。这些选项适用于包含指针的实例方法的BIND_OPTS结构已经认可。
		///	IMoniker::ParseDisplayName and other methods that receive bind-context pointers see the options you set.  If
		///	you don't want to override all the current option values, set the grfFlags or grfMode fields you wish to
		///	ignore to 0 and OLE will leave the values unchanged in the bind-context options.
		/// </summary>
		/// <param name="bindOpts">Points to the BIND_OPTS structure to use.  The cbStruct field must be correctly set
		///	to the size of the BIND_OPTS structure or this method returns BIND_E_BADBINDOPTS.</param>
		void SetBindOptions(
			[In]
		ref BIND_OPTS bindOpts);
		/// <summary>
		/// 这个方法获取当前位绑定到绑定上下文的内容。
		/// </summary>
		/// <param name="bindOpts">Pointer to the BIND_OPTS structure that receives the most recent contents of the
		///	bind context.  The cbStruct field must be initialized to indicate the size of the öBIND_OPTSö
		///	structure or else this method returns the E_INVALIDARG error.</param>
		void GetBindOptions(
			[In, Out]
			ref BIND_OPTS bindOpts);
		/// <summary>
		/// 方法获得指向当前注册到绑定上下文的运行对象表(RUNTIME OBJECT TABLE简称ROT)的接口的指针。
		/// </summary>
		/// <returns>IRunningObjectTable.</returns>
		IRunningObjectTable GetRunningObjectTable();
		/// <summary>
		/// RegisterObjectParam方法将传入的参数注册到绑定上下文(BIND CONTEXT)。当优化OLE所提供的监视器或创建自己的监视器的时候，
		/// 可以使用这种方法注册开始操作的时候没有传入的参数，但是其它参数必须由监视器在处理绑定上下文的过程中动态确定。
		/// </summary>
		/// <param name="key">The string key to pass to your moniker.</param>
		/// <param name="unk">Pointer to the IUnknown interface of your object to pass to the moniker.</param>
		void RegisterObjectParam(
			[In, MarshalAs(UnmanagedType.LPWStr)]
		string key, 
			[In, MarshalAs(UnmanagedType.IUnknown)]
		object unk);
		/// <summary>
		/// The GetObjectParam method retrieves a parameter associated with a string key from a bind context.
		/// If you find the usage of IBindCtx::GetObjectParam and IBindCtx::RegisterObjectParam unfamiliar, see Special Knowledge
		/// Required for OLE Monikers.
		/// </summary>
		/// <param name="key">Points to a buffer containing the string key of the parameter to retrieve.</param>
		/// <returns>If the method succeeds, it returns S_OK.
		///	If the method is unsuccessful, it returns MK_E_NOOBJECT.</returns>
		[return: MarshalAs(UnmanagedType.IUnknown)]
		object GetObjectParam(
			[In, MarshalAs(UnmanagedType.LPWStr)]
		string key);
		/// <summary>
		/// EnumObjectParam returns an enumerator that will iterate over the string keys of the parameters in the bind context.
		/// The IEnumString::Next method will return E_OBJECTNOTCONNECTED if the enumerator queries for a parameter that is no longer in the bind context.
		/// </summary>
		/// <returns>If the method succeeds, it returns S_OK.  If the method is unsuccessful, it returns MK_E_NOOBJECT.</returns>
		IEnumString	EnumObjectParam();
		void RevokeObjectParam(
			[In, MarshalAs(UnmanagedType.LPWStr)]
		string key);
	}
	
	internal interface IBindingSuspendable
	{
		void SuspendBinding(DataTable table);
		void ResumeBinding(DataTable table);
	}
	
	public interface IContact
	{
		/// <summary>
		/// Maybe null if !IsValid
		/// </summary>
		object ContactObject {get;}
		
		/// <summary>
		/// IEnumerable of ContactIdentifier
		/// </summary>
		IEnumerable Identifiers {get;}
		
		string DisplayAs {get;}
		string UniqueId {get;}
		string Description {get;}
		bool IsValid {get;}
		bool IsInvited {get;}
	}

	internal interface IDropTarget
	{
		ClipboardUtil.DataType CanDrop(IDataObject data);

		DragDropEffects GetDropEffect(IDataObject data);

		object DoDrop(IDataObject data);
	}

	internal interface IEmailDataRow
	{
		SupportedFeatures SupportedFeatures {get;}

		bool Read {get;set;}

		FollowupFlag FollowupFlag {get;set;}

		FollowupFlagColor FlagColor {get;set;}

		SyncImportance Importance {get;set;}

		void Open(IWin32Window wnd);
		IAsyncResult BeginOpen(IWin32Window wnd, AsyncCallback callback, object obj);
		void EndOpen(IAsyncResult ar);

		void Reply(IWin32Window wnd, bool all);
		IAsyncResult BeginReply(IWin32Window wnd, bool all, AsyncCallback callback, object obj);
		void EndReply(IAsyncResult ar);

		void Forward(IWin32Window wnd);
		IAsyncResult BeginForward(IWin32Window wnd, AsyncCallback callback, object obj);
		void EndForward(IAsyncResult ar);

		void Delete(IWin32Window wnd, bool moveToDeleted);
		IAsyncResult BeginDelete(IWin32Window wnd, bool moveToDeletedFolder, AsyncCallback callback, object state);
		void EndDelete(IAsyncResult ar);

		void MoveToFolder(IWin32Window wnd, string EntryId);
		IAsyncResult BeginMoveToFolder(IWin32Window wnd, string EntryId, AsyncCallback callback, object state);
		void EndMoveToFolder(IAsyncResult ar);

		string[] GetRecipientList(RecipientType recipientType, bool includeMyself);
		IAsyncResult BeginGetRecipientList(RecipientType recipientType, bool includeMyself, AsyncCallback callback, object obj);
		string[] EndGetRecipientList(IAsyncResult ar);

		string GetPlainTextBody(int maxLength);
		IAsyncResult BeginGetPlainTextBody(int maxLength, AsyncCallback callback, object obj);
		string EndGetPlainTextBodyDlgt(IAsyncResult ar);
	}

	internal interface IEmailsDataTable
	{
		SupportedFeatures SupportedFeatures {get;}

		string FolderName {get;}

		bool Ready {get;}

		void Disconnect();

		void Fill();
		IAsyncResult BeginFill(AsyncCallback callBack, object state);
		void EndFill(IAsyncResult ar);

		void Refresh();
		IAsyncResult BeginRefresh(AsyncCallback callBack, object state);
		void EndRefresh(IAsyncResult ar);

		event TableFilledEventHandler TableFilled;

		event DataRowChangeEventHandler EmailAdded;
	}

	public interface IEmbeddableRichTextBox
	{
		bool Focused {get;}

		bool CanFocus {get;}

		BorderStyle BorderStyle {get;set;}
		
		bool IsInEditMode {get;}
		
		Font SelectionFont {get;set;}

		Color SelectionColor {get;set;}

		bool DetectUrls {get;set;}

		HorizontalAlignment SelectionAlignment {get;set;}

		bool SelectionBullet {get;set;}
		
		bool Visible {get;set;}
		
		string Text {get;set;}
		
		string Rtf {get;set;}

		System.Drawing.Size Size {get;set;}	
		
		Font Font {get;set;}
		
		Color BackColor {get;set;}
		
		Color ForeColor {get;set;}

		RichTextEditorOverflowParams RichTextEditorOverflowParams {get;set;}

		event LinkClickedEventHandler LinkClicked;

		event EventHandler SelectionChanged;

		void SelectAll();

		void Cut();

		void Copy();

		void Paste();

		void Undo();

		void Show();

		bool Focus();

		bool IsValidRTF(string rtf);

		void SetBounds(int left, int top, int width, int height);

		bool EnterEditMode(RichTextEditorEmbeddableUIElement elt);

		void ExitEditMode();
	
		void LoadFile(string path);

		void SaveFile(string path);

		void InternalInvokePaintBackground(Graphics g, Rectangle rect);
	}

	internal interface IFilterPicker
	{
		string Description {get;}
	}	

	[ComImport, 
	Guid("00000102-0000-0000-C000-000000000046"),
	InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IEnumMoniker
	{
		/// <summary>
		/// Calling IEnumMoniker::Next after calling IBindCtx::RegisterObjectParam might allow 
		/// you to retrieve the monikers you registered. 
		/// If the end of the enumeration is reached before the specified number of elements is fetched, 
		/// pceltFetched indicates the actual number of elements fetched.
		/// </summary>
		int Next(
			int cElt,
			//元素类型为intptr是错误的
			[MarshalAs(UnmanagedType.IUnknown)]
			ref IMoniker[] elts, 
			out int pceltFetched);
		/// <summary>
		/// The Skip method skips over the next specified number of elements in the enumeration sequence.
		/// If after completing this method the end of the sequence has been reached, S_FALSE is returned.
		/// </summary>
		void Skip(
			int celt);
		void Reset();
		/// <summary>
		/// The Clone method creates another enumerator that contains the same enumeration state as the current one. 
		/// Using this function, a client can record a particular point in the enumeration sequence and then return to that point at a later time. 
		/// Also, using Clone along with Skip and Reset, a client can return to a particular point in the enumeration sequence.
		/// </summary>
		IEnumMoniker Clone();
	}

	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
	Guid("00000101-0000-0000-C000-000000000046")]
	public interface IEnumString
	{
		//the elements actually returned
		[PreserveSig]
		int Next(
			int celt,  // #of elts requested
			[MarshalAs(UnmanagedType.LPWStr)]
			ref string[]  elt,  //out buffer for next elt
			out int eltsFetched);
		void Skip(
			int elts); //# to skip elts over
		void Reset();
		IEnumString Clone();
	}

	#region IMoniker
	[ComImport, 
	Guid("0000000F-0000-0000-C000-000000000046"),
	InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IMoniker : IPersistStream
	{
		[return: MarshalAs(UnmanagedType.Interface)] 	
		object BindToObject(
			IBindCtx bindCtx,
			IMoniker monikerToLeft,
			Guid iidResult);
		
		/// <summary>
		/// 成功以后返回IStorage或它派生出来的接口实例
		/// </summary>
		[return: MarshalAs(UnmanagedType.Interface)] 	
		object BindToStorage(
			IBindCtx bindCtx, 
			IMoniker monikerToLeft,
			Guid iidResult);
		IMoniker Reduce(
			IBindCtx bindCtx,
			int dwReduceHowFar,
			IMoniker monikerToLeft);
		IMoniker ComposeWith(
			IMoniker monikerRight, 
			[MarshalAs(UnmanagedType.Bool)]
			bool onlyIfNotGeneric);
		IEnumMoniker Enum(
			[MarshalAs(UnmanagedType.Bool)]
			bool forward);
		/// <returns>S_OK indicates that the monikers are equal.S_FALSE indicates that the monikers are not equal.</returns>
		[PreserveSig]
		int IsEqual(
			IMoniker otherMoniker);
		int Hash();
		void IsRunning(
			IBindCtx bindCtx, 
			IMoniker monikerToLeft, 
			IMoniker monikerNewlyRunning);
		void GetTimeOfLastChange(
			IBindCtx bindCtx, 
			IMoniker monikerToLeft, 
			FILETIME fileTime);
		/// <summary>
		/// For instance, if a moniker A represents the path "\project\book", the moniker returned by A::Inverse 
		/// represents the path "\..". A inverse moniker could be useful when composed with another moniker using IMoniker::ComposeWith,
		/// in order to move a certain distance from that other moniker.
		/// </summary>
		/// <returns>Moniker.</returns>
		IMoniker Inverse();
		IMoniker CommonPrefixWith(
			IMoniker monikerOther);
		IMoniker RelativePathTo(
			IMoniker monikerOther);
		[return: MarshalAs(UnmanagedType.LPWStr)]
		string GetDisplayName(
			IBindCtx pbc,
			IMoniker pmkToLeft);
		IMoniker ParseDisplayName(
			IBindCtx bindCtx,
			IMoniker pmkToLeft,
			[MarshalAs(UnmanagedType.LPWStr)]
			string displayName,
			out int eaten);
		int IsSystemMoniker();
	}

	#endregion

	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown),Guid("0000010C-0000-0000-C000-000000000046")]
	public interface IPersist
	{
		Guid GetClassID();
	}
	
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
	Guid("00000109-0000-0000-C000-000000000046")]
	public interface IPersistStream : IPersist
	{
		[PreserveSig]
		int IsDirty();
		void Load(IStream stream);
		void Save(
			IStream stream,
			[MarshalAs(UnmanagedType.Bool)]
			bool clearDirty);
		long GetSizeMax();
	}
	
	public interface IProgressMessage
	{
		string Message {get;set;}
	}

	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
	Guid("00000010-0000-0000-C000-000000000046")]
	public interface IRunningObjectTable
	{
		int Register(
			ROTFlags flags, 
			[In, MarshalAs(UnmanagedType.IUnknown)]
			object obj, 
			[In]
			IMoniker moniker);
		void Revoke(
			int registration);
		[PreserveSig]
		int IsRunning(
			[In]
			IMoniker moniker);
		[return: MarshalAs(UnmanagedType.IUnknown)]
		object GetObject( 
			[In]
			IMoniker moniker);
		void NoteChangeTime( 
			[In]
			int registration, 
			[In]
			ref FILETIME dateTime);
		FILETIME GetTimeOfLastChange( 
			[In]
			IMoniker moniker);
		IEnumMoniker EnumRunning();
	}

	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
GuidAttribute("0C733A30-2A1C-11CE-ADE5-00AA0044773D")]
	public interface ISequentialStream
	{
		int	Read( 
			[Out, MarshalAs(UnmanagedType.LPArray, SizeParamIndex=1)]
			byte[] buffer,
			int numBytes);
		int	Write( 
			[MarshalAs(UnmanagedType.LPArray, SizeParamIndex=1)]  
			byte[] buffer,
			int numBytes);
	}

	internal interface ISimpleMAPI
	{
		/// <summary>SMAPIEmc supports all attribute methodss.</summary>
		SupportedFeatures SupportedFeatures 
		{
			get;
		}

		string ClientApp
		{
			get;
		}

		int MapiLogon(
			IntPtr hwnd,
			string profileName,
			string password,
			SMAPILogonFlags flags,
			ref IntPtr session);

		int MapiLogoff(
			IntPtr session, 
			IntPtr hwnd);
		int MapiFindNext(
			IntPtr session,
			IntPtr wnd, 
			string MessageDescType, 
			string seedMessageDescID,
			SMAPIFindNextFlags flags,
			StringBuilder MessageDescID);

		int MapiReadMail(
			IntPtr session,
			IntPtr wnd, 
			string MessageDescID, 
			SMAPIReadMailFlags flags, 
			ref IntPtr ptrMessageDesc);
		int MapiDeleteMail(
			IntPtr session,
			IntPtr wnd,  
			string lpszMessageDescID);
		int MapiSaveMail(
			IntPtr session,
			IntPtr wnd,  
			IntPtr ptrMessageDesc, 
			SMAPISaveMailFlags flags, 
			StringBuilder MessageDescID);
		
		/// <param name="wnd"></param>
		/// <param name="delimChar">Pass null to denote ';'.</param>
		/// <param name="enclFullPaths">Attachment full pathnames enclosed by double quotations, comma separated, single string. 
		/// Example:"c:\temp\joy.doc", "c:\temp\joy.txt" or null.In file paths, comma characters
		/// and spaces must be escaped with a backslash; otherwise, they will be considered delimiters.</param>
		/// <param name="enclFileNames">Attachment file names enclosed by double quotations and comma separated, if any.
		/// Example: "joy.doc", "joy.txt" or null. File names may contain any characters, including commas and spaces, 
		/// which do not need to be escaped with a backslash. You should use file names only if
		/// the files do not exist (as would be the case if you are transmitting attachments that 
		/// the user or mail client wrote on-the-fly to temporary files), but they make no harm even for
		/// existing files. The default mail client will write 
		/// the names as subject if present else as 'Attachment'. This applies to Outlook 2000, Outlook 2002*, Outlook 2003, Outlook (Express).
		/// Example: "joy.doc", "joy.txt" or null.</param>
		/// <returns>A Windows error code.</returns>
		int MapiSendDocuments(
			IntPtr wnd,
			//分隔字串，SimpleMapi用;分隔多个地址。
			string delimChar,
			string enclFullPaths, 
			string enclFileNames);
		int MapiSendMail(
			IntPtr session,IntPtr wnd, 
			IntPtr ptrMessageDesc, 
			SMAPISendMailFlags flags);
		int MapiResolveName(
			IntPtr session,
			IntPtr wnd, 
			string name,
			SMAPIResolveNameFlags flags,
			out IntPtr ptrRecipDesc);
		int	MapiAddress(
			IntPtr session,
			IntPtr wnd,
			string caption,
			int nEditFields,
			string labels,
			int cntRecipients, 
			IntPtr recipients,
			SMAPIAddressFlags flags,
			out int cntNewRecipients,
			out IntPtr newRecipients);
		/// <summary>
		/// Displays a dialog box containing administrative and configuration information 
		/// about the recipient entry specified by ptrRecipDesc.If the recipient entry 
		/// includes multiple recipients, information regarding each recipient is displayed.
		/// </summary>
		/// <param name="session">An open MAPI session handle. If the session understood by
		///		the recipient described by ptrRecipDesc parameter does not match the session
		///		specified by this parameter, typically because they are on different mail systems,
		///		output accuracy can be reduced. A NULL parameter can be passed for this
		///		parameter when the originator of the message has been unambiguously resolved.</param>
		/// <param name="wnd">The parent window that will own the Details dialog box. The application
		///		should pass its top-level window handle in this argument unless it is not
		///		being used</param>
		/// <param name="ptrRecipDesc">A pointer to a RecipDesc structure. This structure 
		///		must have been previously allocated by the MAPIAllocateBuffer function, and 
		///		the attribute method may subsequently move the structure.</param>
		/// <param name="flags">One (and only to be safe) of the following flags: [NewSession | LogonUI]. 
		///		Specify SMAPILogoFlags(0x00000001) to force the display of the logon dialog box.</param>
		/// <returns>Returns zero on success. The following table lists other possible return values.
		/// SimpleMapiErrors</returns>
		int	MapiDetails(
			IntPtr session,
			IntPtr wnd,
			IntPtr ptrRecipDesc, 
			SMAPIDetailsFlags flags);
		/// <summary>
		/// Frees memory from the buffer pointer that is allocated by a function in SMAPI.  
		/// The EMAILCONTROLLib.dll will not follow any linked lists in the buffer, so the 
		/// client must deallocate any memory allocated by attribute methods returning buffers.
		/// </summary>
		int	MapiFreeBuffer(
			IntPtr buf);
	}

	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
GuidAttribute("0000000c-0000-0000-C000-000000000046")]
	public interface IStream : ISequentialStream
	{
		long Seek(	
			long move,  
			StreamSeek seekOrigin);
		void		SetSize(
			long newSize);
		long CopyTo(
			IStream stm, 
			long numBytes, 
			out int	numBytesRead );
		void		Commit( 
			CommitFlags commitFlags);
		void		Revert();
		void		LockRegion(
			long offset,
			long numBytes,
			LockType lockType); 
		void		UnlockRegion(
			long offset,
			long numBytes,
			LockType lockType );
		void		Stat(
			out StatStg stat,
			StatFlags statFlag);
		[return : MarshalAs(UnmanagedType.Interface)] IStream Clone();
	}

	public interface ISubscriber
	{
		void Subscribe();
		void Unsubscribe();
	}

	internal interface ISyncable
	{
		int SyncState {get;set;}
		int SyncReason {get;set;}
	}
	
	public interface ITitleChanged
	{
		event TitleChangedHandler TitleChanged;
	}	

	/// <summary>
	/// Netscape JavaScript Functions (Netscape proxy-autoconfig standard)
	/// </summary>
	public delegate bool		IsInNetHandler(string host, string pattern, string mask);

	public delegate bool		IsPlainHostNameHandler(string hostName);		

	public delegate bool		IsResolvableHandler(string host);

	public enum LineStatus
	{
		Unknown 			= 0,
		Online				= 1,			
		OnlineUpgrade		= 2,
		MustUpgrade			= 3,
		ServerError			= 4,
		LineError			= 5,
		UserNotVerified		= 6,
		UserNotVerifiedUpgrade 
							= 7
	}
	
	public delegate bool		LocalHostOrDomainIsHandler(string host, string hostdom);

	[FlagsAttribute()]
	public enum LockType
	{
		Write = 1,
		Exclusive = 2,
		OnlyOnce = 4
	}

	public enum LookupVisible
	{
		Hidden = 0,
		Collapsed = 1,
		Expanded = 2,
		ExpandedFixed = 3
	}

	public delegate string		MyIpAddressHandler();

	internal enum NamesBookChange
	{
		None    = 0,  // unchanged
		Added   = 1,  // nodes were added
		Deleted = 2,  // nodes were deleted
		Changed = 3  // nodes modified in some way (not added or deleted)
	}

	internal delegate void		NamesBookChangedHandler(object sender, NamesBookChangedEventArgs args);
	
	public enum NotificationMethod
	{
		Highlight 	= 0,
		MessageBox 	= 1
	}

	#region OLBarState
	internal enum OLGroupBoxState 
	{
		DownRight,
		MinusRight,
		DownMinus,
		None
	}
	#endregion	
	public enum OutlookVersion
	{
		/// <summary>DontKnow.</summary>
		DontKnow = -1,
		/// <summary>Outlook is not installed.</summary>
		NotInstalled = 0,
		/// <summary>Outlook09.</summary>
		Outlook09 = 1,
		/// <summary>Outlook 2000.</summary>
		Outlook2000 = 1,
		/// <summary>Outlook10.</summary>
		Outlook10 = 2,
		/// <summary>OutlookXP.</summary>
		OutlookXP = 2,
		/// <summary>Outlook11.</summary>
		Outlook11 = 3,
		/// <summary>Outlook2003.</summary>
		Outlook2003 = 3,
		/// <summary>Outlook2007.</summary>
		Outlook2007  =4,
		/// <summary>Outlook12.</summary>
		Outlook12 = 4
	}
	
	internal delegate bool		QueueableAction(UICallbackState callbackState, params object[] prms);

	#region ROTFlags
	[Flags()]
	public enum ROTFlags
	{
		/// <summary>RegistrationKeepsAlive.</summary>
		RegistrationKeepsAlive = 0x1,
		/// <summary>AllowAnyClient.</summary>
		AllowAnyClient = 0x2
	}
	#endregion

	#region RecipientClass
	
	public enum RecipientClass
	{
		/// <summary>From.</summary>
		From=0,
		/// <summary>To.</summary>
		To=1,
		/// <summary>Cc.</summary>
		Cc=2,
		/// <summary>Bcc.</summary>
		Bcc=3
	}
	#endregion	

	#region RecipientType
	
	/// <summary>
	/// To, Cc, Both.
	/// </summary>
	public enum RecipientType
	{
		/// <summary>To.</summary>
		To=0,
		/// <summary>Cc.</summary>
		CC=1,
		/// <summary>Bcc.</summary>
		BCC = 2,
		/// <summary>All/Both.</summary>
		All=3
	}
	
	#endregion
	
	public enum RecurrenceType 
	{
		Daily	 = 0,
		Weekly	 = 1,
		Monthly	 = 2,
		MonthNth = 3,
		Yearly	 = 5,
		YearNth  = 6
	}	
	
	public enum RichTextEditorType
	{
		RichTextBox = 0,
		ContactsEditBox = 1,
		TeamEditBox = 2
	}
	
	public delegate void		RowSequenceChangedEventHandler(object sender, RowSequenceChangedEventArgs e);
	
	public delegate void		RowSequenceChangingEventHandler(object sender, RowSequenceChangingEventArgs e);		
	
	#region SMAPIAddressFlags
	/// <summary>
	/// [NewSession | LogonUI]
	/// </summary>
	[FlagsAttribute()]
	public enum SMAPIAddressFlags
	{
		/// <summary>LogonUI May display the logon dialog.</summary>
		LogonUI =  0x00000001,
		/// <summary>NewSession Use an existing session.</summary>
		NewSession = 0x00000002
	}
	#endregion
	#region SMAPIDetailsFlags
	/// <summary>
	/// [NewSession | LogonUI]
	/// </summary>
	[FlagsAttribute()]
	public enum SMAPIDetailsFlags
	{
		/// <summary>LogonUI May display the logon dialog.</summary>
		LogonUI =  0x00000001,
		/// <summary>NewSession Use an existing session.</summary>
		NewSession = 0x00000002,
		/// <summary>ABNoModify Prevents the dialog box from appearing.</summary>
		ABNoModify = 0x00000400
	}
	
	#endregion
	#region SMAPIFindNextFlags
	[FlagsAttribute()]
	public enum SMAPIFindNextFlags
	{
		/// <summary>None Start from the first message in Inbox.</summary>
		None = 0,
		/// <summary>UnreadOnly Only find unread messages.</summary>
		UnreadOnly = 0x00000020,
		/// <summary>GuaranteeFifo</summary>
		GuaranteeFifo = 0x00000100,
		/// <summary>LongMsgID The returned Message IDs are not constrained to 512 
		/// bytes and may contain up to 16K characters.</summary>
		LongMsgID = 0x00004000
	}
	#endregion		
	#region SMAPILogoFlags
	/// <summary>
	/// LogonUI | NewSession
	/// </summary>
	[FlagsAttribute()]
	public enum SMAPILogonFlags
	{
		/// <summary>None Start from the first session.</summary>
		None = 0,
		/// <summary>LogonUI May display the logon dialog.</summary>
		LogonUI =  0x00000001,
		/// <summary>NewSession Use an existing session.</summary>
		NewSession = 0x00000002,
		ForceDownload = 0x00010000,
		PasswordUI = 0x00020000
	}

	#endregion	
	#region SMAPIMessageDescFlags
	[FlagsAttribute()]
	public enum SMAPIMessageDescFlags
	{
		/// <summary>None Don't care, used as input.</summary>
		None = 0,
		/// <summary>Unread Read properly, only valid when read message.</summary>
		Unread = 0x00000001,
		/// <summary>ReceiptRequested Receipt requested for read message.</summary>
		ReceiptRequested =  0x00000002,
		/// <summary>Sent Sent message looked up.</summary>
		Sent = 0x00000004
	}
	
	#endregion
	#region SMAPIReadMailFlags
	[FlagsAttribute()]
	public enum SMAPIReadMailFlags
	{
		/// <summary>None Don't care, default.</summary>
		None = 0,
		/// <summary>EnvelopeOnly Read the sender name only.</summary>
		EnvelopeOnly = 0x00000040,
		/// <summary>Peek Marks a message unread after the client examines it.</summary>
		Peek = 0x00000080,
		/// <summary>BodyAsFile The body is submitted to a secure temp file. </summary>
		BodyAsFile = 0x00000200 ,
		/// <summary>SuppressAttach The client does not wish to view attached files.</summary>
		SuppressAttach = 0x00000800
	}

	#endregion	
	#region SMAPIResolveNameFlags
	[FlagsAttribute()]
	public enum SMAPIResolveNameFlags
	{
		/// <summary>LogonUI May display the logon dialog.</summary>
		LogonUI =  0x00000001,
		/// <summary>NewSession Use an existing session.</summary>
		NewSession =  0x00000002,
		/// <summary>Dialog Causes Simple MAPI to display a dialog box to resolve an ambiguous name.</summary>
		Dialog = 0x00000008 ,
		/// <summary>ABNoModify Prevents the dialog box from appearing.</summary>
		ABNoModify = 0x00000400
	}

	#endregion	
	#region SMAPISaveMailFlags
	[FlagsAttribute()]
	public enum SMAPISaveMailFlags
	{
		/// <summary>None Don't care, default.</summary>
		None = 0,
		/// <summary>LogonUI May display the logon dialog.</summary>
		LogonUI =  0x00000001,
		/// <summary>NewSession Use an existing session.</summary>
		NewSession = 0x00000002,
		/// <summary>LongMsgID The returned Message IDs are not constrained to 512 
		/// bytes and may contain up to 16K characters.</summary>
		LongMsgID = 0x00004000
	}

	#endregion	
	#region SMAPISendMailFlags
	/// <summary>
	/// [NewSession | LogonUI]
	/// </summary>
	[FlagsAttribute()]
	public enum SMAPISendMailFlags
	{
		/// <summary>LogonUI May display the logon dialog.</summary>
		LogonUI =  0x00000001,
		/// <summary>NewSession Use an existing session.</summary>
		NewSession = 0x00000002,
		Dialog = 0x00000008
	}
	#endregion
	#region SearchOn
	public enum SearchOn 
	{
		/// <summary>All words.</summary>
		AllWords       = 0,
		/// <summary>Any word.</summary>
		AnyWord        = 1,
		/// <summary>Entire phrase.</summary>
		EntirePhrase    = 2 
	}
	#endregion
	public delegate bool		ShExpMatchHandler(string str, string shellExpression);	

	#region Setting Enumerations

	[FlagsAttribute()]
	public enum SettingType 
	{
		appSetting		= 1,
		userPreference	= 2,
		all				= appSetting | userPreference
	}

#endregion	
	#region ShareType
	[FlagsAttribute()]
	public enum ShareType 
	{
		/// <summary>Disk drive.</summary>
		Disk = 0, 
		/// <summary>Printer queue.</summary>
		Printer = 1, 
		/// <summary>Device - not currently used.</summary>
		Device = 2,
		/// <summary>IPC.</summary>
		IPC = 3,
		/// <summary>Special file (one or more bits may be set to indicate that this is a special
		/// share.</summary>
		Special = unchecked((int)0x80000000) 
	}	
	#endregion
	internal enum ShowInOutGroupBox
	{
		Hide,
		ShowInside,
		ShowOutside
	}
	
	#endregion

	
	internal delegate void		ShowInOutGroupBoxEventHandler(object groupBox, ShowInOutGroupBoxEventArgs args);	

	#region Event Handlers	
	public delegate void		AddLinkEventEventHandler(object sender, AddLinkEventArgs e);
	
	internal delegate void		AddingTaskEventHandler(object obj, AddingTaskEventArgs evtArgs);

	public delegate void		BeforeFolderSwitchEventHandler(object sender, BeforeFolderSwitchEventArgs e);	

	public delegate Form		BeforeInitializeEventHandler(object sender, EventArgs args);
	
	public delegate void		BeforeViewSwitchEventHandler(object sender, BeforeViewSwitchEventArgs e);

	public delegate void		ExpansionClickEventHandler(object sender, ExpansionClickEventArgs e);	
	#endregion
}
