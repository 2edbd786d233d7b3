/*
 * Declares integer-backed enumerations that the mail client interfaces in this namespace use as
 * property, parameter and result types. Each member's value is fixed explicitly. That lets a value
 * be passed or received as a plain int and cast back without depending on declaration order.
 * Several of these enumerations leave gaps or do not start at zero, so default(T) or an arbitrary
 * integer can be a value with no name.
 */
namespace Solnotec.IOutlook
{
	public enum OlActionCopyLike : int
	{
		olReply = 0,
		olReplyAll = 1,
		olForward = 2,
		olReplyFolder = 3,
		olRespond = 4,
	}

	public enum OlActionReplyStyle : int
	{
		olOmitOriginalText = 0,
		olEmbedOriginalItem = 1,
		olIncludeOriginalText = 2,
		olIndentOriginalText = 3,
		olLinkOriginalItem = 4,
		olUserPreference = 5,
		/// <summary>
		/// Values 0 to 5 run without a gap, then this member jumps to 1000. A range check such as
		/// style &lt;= olUserPreference therefore excludes it.
		/// </summary>
		olReplyTickOriginalText = 1000,
	}

	public enum OlActionResponseStyle : int
	{
		olOpen = 0,
		olSend = 1,
		olPrompt = 2,
	}

	public enum OlActionShowOn : int
	{
		olDontShow = 0,
		olMenu = 1,
		olMenuAndToolbar = 2,
	}

	/// <summary>
	/// Values start at 1 and skip 2 and 3, so default(OlAttachmentType), which is 0, matches no
	/// named member.
	/// </summary>
	public enum OlAttachmentType : int
	{
		olByValue = 1,
		olByReference = 4,
		olEmbeddeditem = 5,
		olOLE = 6,
	}

	/// <summary>
	/// olFormatUnspecified is zero, so an unset BodyFormat value means unspecified rather than
	/// plain text.
	/// </summary>
	public enum OlBodyFormat : int
	{
		olFormatUnspecified = 0,
		olFormatPlain = 1,
		olFormatHTML = 2,
		olFormatRichText = 3,
	}

	public enum OlDisplayType : int
	{
		olUser = 0,
		olDistList = 1,
		olForum = 2,
		olAgent = 3,
		olOrganization = 4,
		olPrivateDistList = 5,
		olRemoteUser = 6,
	}

	public enum OlDownloadState : int
	{
		olHeaderOnly = 0,
		olFullItem = 1,
	}

	/// <summary>
	/// Starts at 1, so a default value of 0 has no name.
	/// </summary>
	public enum OlEditorType : int
	{
		olEditorText = 1,
		olEditorHTML = 2,
		olEditorRTF = 3,
		olEditorWord = 4,
	}

	public enum OlFolderDisplayMode : int
	{
		olFolderDisplayNormal = 0,
		olFolderDisplayFolderOnly = 1,
		olFolderDisplayNoNavigation = 2,
	}

	/// <summary>
	/// Used by MailItem.Importance and TaskItem.Importance; SyncImportance uses the same numbers, 0
	/// to 2.
	/// </summary>
	public enum OlImportance : int
	{
		olImportanceLow = 0,
		olImportanceNormal = 1,
		olImportanceHigh = 2,
	}

	public enum OlInspectorClose : int
	{
		olSave = 0,
		olDiscard = 1,
		olPromptForSave = 2,
	}

	/// <summary>
	/// Members are listed by name, not by value, and the values leave gaps (for example 81 to 97
	/// are unused). A Class integer outside the listed set therefore casts to an unnamed value;
	/// Enum.IsDefined tells the two apart. Common.Class returns this type.
	/// </summary>
	public enum OlObjectClass : int
	{
		olAction = 32,
		olActions = 33,
		olAddressEntries = 21,
		olAddressEntry = 8,
		olAddressList = 7,
		olAddressLists = 20,
		olApplication = 0,
		olAppointment = 26,
		olAttachment = 5,
		olAttachments = 18,
		olConflict = 102,
		olConflicts = 103,
		olContact = 40,
		olDistributionList = 69,
		olDocument = 41,
		olException = 30,
		olExceptions = 29,
		olExplorer = 34,
		olExplorers = 60,
		olFolder = 2,
		olFolders = 15,
		olFormDescription = 37,
		olInspector = 35,
		olInspectors = 61,
		olItemProperties = 98,
		olItemProperty = 99,
		olItems = 16,
		olJournal = 42,
		olLink = 75,
		olLinks = 76,
		olMail = 43,
		olMeetingCancellation = 54,
		olMeetingRequest = 53,
		olMeetingResponseNegative = 55,
		olMeetingResponsePositive = 56,
		olMeetingResponseTentative = 57,
		olNamespace = 1,
		olNote = 44,
		olOutlookBarGroup = 66,
		olOutlookBarGroups = 65,
		olOutlookBarPane = 63,
		olOutlookBarShortcut = 68,
		olOutlookBarShortcuts = 67,
		olOutlookBarStorage = 64,
		olPages = 36,
		olPanes = 62,
		olPost = 45,
		olPropertyPages = 71,
		olPropertyPageSite = 70,
		olRecipient = 4,
		olRecipients = 17,
		olRecurrencePattern = 28,
		olReminder = 101,
		olReminders = 100,
		olRemote = 47,
		olReport = 46,
		olResults = 78,
		olSearch = 77,
		olSelection = 74,
		olSyncObject = 72,
		olSyncObjects = 73,
		olTask = 48,
		olTaskRequest = 49,
		olTaskRequestAccept = 51,
		olTaskRequestDecline = 52,
		olTaskRequestUpdate = 50,
		olUserProperties = 38,
		olUserProperty = 39,
		olView = 80,
		olViews = 79,
	}

	public enum OlRemoteStatus : int
	{
		olRemoteStatusNone = 0,
		olUnMarked = 1,
		olMarkedForDownload = 2,
		olMarkedForCopy = 3,
		olMarkedForDelete = 4,
	}

	public enum OlResponseStatus : int
	{
		olResponseNone = 0,
		olResponseOrganized = 1,
		olResponseTentative = 2,
		olResponseAccepted = 3,
		olResponseDeclined = 4,
		olResponseNotResponded = 5,
	}

	/// <summary>
	/// Same numbers, 0 to 3, as SyncSensitivity.
	/// </summary>
	public enum OlSensitivity : int
	{
		olNormal = 0,
		olPersonal = 1,
		olPrivate = 2,
		olConfidential = 3,
	}

	/// <summary>
	/// Starts at 1, so 0 is not a named store type.
	/// </summary>
	public enum OlStoreType : int
	{
		olStoreDefault = 1,
		olStoreUnicode = 2,
		olStoreANSI = 3,
	}

	public enum OlTaskDelegationState : int
	{
		olTaskNotDelegated = 0,
		olTaskDelegationUnknown = 1,
		olTaskDelegationAccepted = 2,
		olTaskDelegationDeclined = 3,
	}

	public enum OlTaskOwnership : int
	{
		olNewTask = 0,
		olDelegatedTask = 1,
		olOwnTask = 2,
	}

	public enum OlTaskResponse : int
	{
		olTaskSimple = 0,
		olTaskAssign = 1,
		olTaskAccept = 2,
		olTaskDecline = 3,
	}

	/// <summary>
	/// Same numbers, 0 to 4, as SyncTaskStatus.
	/// </summary>
	public enum OlTaskStatus : int
	{
		olTaskNotStarted = 0,
		olTaskInProgress = 1,
		olTaskComplete = 2,
		olTaskWaiting = 3,
		olTaskDeferred = 4,
	}

	public enum OlTrackingStatus : int
	{
		olTrackingNone = 0,
		olTrackingDelivered = 1,
		olTrackingNotDelivered = 2,
		olTrackingNotRead = 3,
		olTrackingRecallFailure = 4,
		olTrackingRecallSuccess = 5,
		olTrackingRead = 6,
		olTrackingReplied = 7,
	}

	/// <summary>
	/// The values have gaps (olNumber is 3, olDateTime is 5), so they cannot serve as dense array
	/// indexes.
	/// </summary>
	public enum OlUserPropertyType : int
	{
		olOutlookInternal = 0,
		olText = 1,
		olNumber = 3,
		olDateTime = 5,
		olYesNo = 6,
		olDuration = 7,
		olKeywords = 11,
		olPercent = 12,
		olCurrency = 14,
		olFormula = 18,
		olCombination = 19,
	}

	public enum OlViewSaveOption : int
	{
		olViewSaveOptionThisFolderEveryone = 0,
		olViewSaveOptionThisFolderOnlyMe = 1,
		olViewSaveOptionAllFoldersOfType = 2,
	}

	public enum OlViewType : int
	{
		olTableView = 0,
		olCardView = 1,
		olCalendarView = 2,
		olIconView = 3,
		olTimelineView = 4,
	}

	public enum OlWindowState : int
	{
		olMaximized = 0,
		olMinimized = 1,
		olNormalWindow = 2,
	}

	/// <summary>
	/// Argument type of NameSpace.GetDefaultFolder and GetSharedDefaultFolder. The values skip 0 to
	/// 2, 7, 8, 14 and 15, so default(OlDefaultFolders) names no folder.
	/// </summary>
	public enum OlDefaultFolders : int
	{
		olFolderDeletedItems = 3,
		olFolderOutbox = 4,
		olFolderSentMail = 5,
		olFolderInbox = 6,
		olFolderCalendar = 9,
		olFolderContacts = 10,
		olFolderJournal = 11,
		olFolderNotes = 12,
		olFolderTasks = 13,
		olFolderDrafts = 16,
	}

	/// <summary>
	/// Argument of OutlookApp.CreateItem, which returns object rather than a typed item interface.
	/// </summary>
	public enum OlItemType : int
	{
		olMailItem = 0,
		olAppointmentItem = 1,
		olContactItem = 2,
		olTaskItem = 3,
		olJournalItem = 4,
		olNoteItem = 5,
		olPostItem = 6,
		olDistributionListItem = 7,
	}
}
