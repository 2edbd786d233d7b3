/*
 * Declares the enumerations and delegate types shared by the synchronization code. It covers
 * provider feature flags; importance, sensitivity and task status codes; object change and table
 * fill states; and recurrence end kinds. It also defines the signatures of event handlers and
 * range callbacks.
 */
namespace Solnotec
{
	/// <summary>
	/// Features a mail provider supports.
	/// </summary>
	[System.Flags]
	public enum SupportedFeatures : int
	{
		/// <summary>
		/// Operation flags use bits 0 to 10, property get and set pairs use bits 16 to 25, and
		/// capability flags use bits 28 to 30. All is -1, with every bit set, so a test such as (f
		/// &amp; SupportedFeatures.Reply) != 0 is true for All, including bits that have no name.
		/// </summary>
		None = 0,
		Open = 1,
		NewMail = 2,
		Reply = 4,
		Forward = 8,
		Delete = 16,
		MoveToFolder = 32,
		GetRecipientList = 64,
		GetPlainTextBody = 128,
		GetMimeTextBody = 256,
		DropItem = 512,
		LinkItem = 1024,
		GetImportance = 65536,
		SetImportance = 131072,
		GetFollowupFlag = 262144,
		SetFollowupFlag = 524288,
		GetFollowupFlagColor = 1048576,
		SetFollowupFlagColor = 2097152,
		GetRead = 4194304,
		SetRead = 8388608,
		GetUnRead = 16777216,
		SetUnRead = 33554432,
		HasProfiles = 268435456,
		HasFolders = 536870912,
		HasNotifications = 1073741824,
		All = -1,
	}

	/// <summary>
	/// Same numbers, 0 to 2, as OlImportance, so a value converts between the two by an integer
	/// cast.
	/// </summary>
	public enum SyncImportance : int
	{
		Low = 0,
		Normal = 1,
		High = 2,
	}

	internal enum SyncObjectChangeType : int
	{
		Added = 0,
		Changed = 1,
		Deleted = 2,
	}

	internal delegate void SyncObjectsChangedEventHandler(object sender, SyncObjectChangeEventArgs eventArgs);

	/// <summary>
	/// Same numbers, 0 to 3, as OlSensitivity.
	/// </summary>
	public enum SyncSensitivity : int
	{
		Normal = 0,
		Personal = 1,
		Private = 2,
		CompanyConfidential = 3,
	}

	public enum SyncSet : int
	{
		None = 0,
		MAPI = 1,
		SMAPI = 2,
	}

	public enum SyncShowTimeAs : int
	{
		Free = 0,
		Tentative = 1,
		Busy = 2,
		OutOfOffice = 3,
	}

	internal enum SyncTableState : int
	{
		None = 0,
		Empty = 1,
		Filling = 2,
		Filled = 3,
		PartiallyFilled = 4,
		Failed = 5,
	}

	/// <summary>
	/// Same numbers, 0 to 4, as OlTaskStatus.
	/// </summary>
	public enum SyncTaskStatus : int
	{
		NotStarted = 0,
		InProgress = 1,
		Complete = 2,
		Waiting = 3,
		Deferred = 4,
	}

	internal delegate void TableFilledEventHandler(object sender, TableFilledEventArgs eventArgs);

	public delegate void TasksSynchronizedEventHandler(object source, TasksSynchronizedEventArgs evtArgs);

	/// <summary>
	/// How a recurrence ends.
	/// </summary>
	public enum TerminatesOn : int
	{
		/// <summary>
		/// None is -1, while Date, Number and Never are consecutive values starting at 8225.
		/// </summary>
		None = -1,
		Date = 8225,
		Number = 8226,
		Never = 8227,
	}

	/// <summary>
	/// params object[] accepts any number of arguments, or none; the bool result is the handler's
	/// answer.
	/// </summary>
	public delegate bool TimeRangeHandler(params object[] plist);

	public delegate void TitleChangedHandler(object sender, TitleChangedEventArgs args);

	internal delegate void TrivialDelegate();

	public enum UseEmail : int
	{
		Default = 0,
		Specific = 1,
		Ask = 2,
		No = 3,
	}

	/// <summary>
	/// Indexes of the user tag properties.
	/// </summary>
	public enum UserTagNdx : int
	{
		/// <summary>
		/// Zero-based and consecutive, so the values can index an array of seven entries, 0 to 6.
		/// </summary>
		EntryId = 0,
		DisplayName = 1,
		AddressType = 2,
		EmailAddress = 3,
		SearchKey = 4,
		DisplayNameA = 5,
		EmailAddressA = 6,
	}

	public delegate bool WeekdayRangeHandler(params string[] plist);
}
