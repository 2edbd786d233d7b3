/*
 * Lists the status codes returned by the library's interface methods, as a uint enum so values
 * with the high bit set fit without casts. Most entries follow the COM HRESULT layout: the top bit
 * marks failure and bits 16 to 26 hold the facility. So 0x8004060C reads as a failure in facility
 * 4 with code 0x060C, while 0x00040380 is nonzero but still reports success. Several names share
 * one value, so comparing by value cannot tell them apart.
 */
using System;

namespace MAPI33 
{
    /// <summary>
    /// Because some members share a value, a switch over this type cannot list two such names as
    /// separate case labels, and turning a value back into text may give either name. For example,
    /// Fail, SyncError and CallFailed are all 0x80004005.
    /// </summary>
    public enum Error : uint
    {
        StoreFull = 0x8004060C,
        /// <summary>
        /// False has the value 1, the same as UserAbort below; it is nonzero yet has the high bit
        /// clear, so a test against Success and a test of the top bit give different answers for
        /// it.
        /// </summary>
        False = 1,
        StgWriteFault = 0x8003001D,
        StgCantSave = 0x80030103,
        StgLockViolation = 0x80030021,
        StgFileNotFound = 0x80030002,
        /// <summary>
        /// Codes of the form 0x0003xxxx, such as this one and StgConsolidationFailed, have the high
        /// bit clear, so a severity-bit test treats them as success.
        /// </summary>
        StgConverted = 0x00030200,
        StgInvalidName = 0x800300FC,
        StgInvalidFunction = 0x80030001,
        StgFileAlreadyExists = 0x80030050,
        StgInvalidPointer = 0x80030009,
        StgInsufficientMemory = 0x80030008,
        StgAccessDenied = 0x80030005,
        StgReverted = 0x80030102,
        StgTooManyOpenFiles = 0x80030004,
        StgMediumFull = 0x80030070,
        StgNotCurrent = 0x80030101,
        StgInvalidParameter = 0x80030057,
        StgInvalidFlag = 0x800300FF,
        StgConsolidationFailed = 0x00030205,
        StgCannotConsolidate = 0x00030206,
        StgMultipleOpens = 0x00030204,
        StgPending = 0x8000000A,
        SyncUnsynchronized = 0x80040805,
        SyncIncest = 0x80040804,
        SyncNoParent = 0x80040803,
        SyncConflict = 0x80040802,
        SyncIgnore = 0x80040801,
        SyncObjectDeleted = 0x80040800,
        SyncError = 0x80004005,
        SyncInvalidParameter = 0x80070057,
        SyncUnknownFlags = 0x80040106,
        SyncClientChangeNewer = 0x00040821,
        SyncProgress = 0x00040820,
        OutOfMemory = 0x8007000E,
        NoInterface = 0x80004002,
        Fail = 0x80004005,
        /// <summary>
        /// The values 1 through 26 carry no facility bits and have the high bit clear, so a top-bit
        /// test alone does not separate them from success codes.
        /// </summary>
        NotSupported = 26,
        InvalidRecips = 25,
        InvalidEditFields = 24,
        NetworkFailure = 23,
        MessageInUse = 22,
        AmbiguousRecipient = 21,
        TypeNotSupported = 20,
        InvalidSession = 19,
        InvalidMessage = 17,
        NoMessages = 16,
        BadRecipType = 15,
        UnknownRecipient = 14,
        AttachmentWriteFailure = 13,
        AttachmentOpenFailure = 12,
        AttachmentNotFound = 11,
        TooManyRecipients = 10,
        TooManyFiles = 9,
        TooManySessions = 8,
        AccessDenied = 6,
        InsufficientMemory = 5,
        DiskFull = 4,
        LogonFailure = 3,
        Failure = 2,
        UserAbort = 1,
        TextTooLarge = 18,
        AmbiguousRecip = 0x80040700,
        PartialCompletion = 0x00040680,
        FolderCycle = 0x8004060B,
        HasMessages = 0x8004060A,
        HasFolders = 0x80040609,
        NoRecipients = 0x80040607,
        NonStandard = 0x80040606,
        NotInitialized = 0x80040605,
        Collision = 0x80040604,
        NoSuppress = 0x80040602,
        NotInQueue = 0x80040601,
        CorruptStore = 0x80040600,
        CancelMessage = 0x00040580,
        NotMe = 0x80040502,
        Wait = 0x80040500,
        ApproxCount = 0x00040482,
        PositionChanged = 0x00040481,
        InvalidBookmark = 0x80040405,
        TableTooBig = 0x80040403,
        TableEmpty = 0x80040402,
        UnableToComplete = 0x80040400,
        ErrorsReturned = 0x00040380,
        UnexpectedId = 0x80040307,
        DeclineCopy = 0x80040306,
        TooBig = 0x80040305,
        UnexpectedType = 0x80040304,
        TypeNoSupport = 0x80040303,
        InvalidType = 0x80040302,
        BadValue = 0x80040301,
        NoService = 0x00040203,
        MissingRequiredColumn = 0x80040202,
        UnknownEntryId = 0x80040201,
        EndOfSession = 0x80040200,
        AccountDisabled = 0x80040124,
        InvalidAccessTime = 0x80040123,
        InvalidWorkstationAccount = 0x80040122,
        PasswordExpired = 0x80040121,
        PasswordChangeRequired = 0x80040120,
        UnknownLcid = 0x8004011F,
        UnknownCpid = 0x8004011E,
        FailOneProvider = 0x8004011D,
        Unconfigured = 0x8004011C,
        CorruptData = 0x8004011B,
        Computed = 0x8004011A,
        ExtendedError = 0x80040119,
        BadColumn = 0x80040118,
        TooComplex = 0x80040117,
        DiskError = 0x80040116,
        NetworkError = 0x80040115,
        UnableToAbort = 0x80040114,
        UserCancel = 0x80040113,
        SessionLimit = 0x80040112,
        LogonFailed = 0x80040111,
        NotFound = 0x8004010F,
        NotEnoughResources = 0x8004010E,
        NotEnoughDisk = 0x8004010D,
        Busy = 0x8004010B,
        ObjectDeleted = 0x8004010A,
        ObjectChanged = 0x80040109,
        InvalidObject = 0x80040108,
        InvalidEntryId = 0x80040107,
        UnknownFlags = 0x80040106,
        StringTooLong = 0x80040105,
        BadCharWidth = 0x80040103,
        NoSupport = 0x80040102,
        NoAccess = 0x80070005,
        InterfaceNotSupported = 0x80004002,
        InvalidParameter = 0x80070057,
        NotEnoughMemory = 0x8007000E,
        CallFailed = 0x80004005,
        Success = 0,
        /// <summary>
        /// These aliases reuse existing values: OK, SUCCESS, NO_ERROR and Success are the same
        /// number, and NO_SUPPORT and ERRORS_RETURNED equal NoSupport and ErrorsReturned.
        /// </summary>
        OK = 0, SUCCESS = 0, NO_ERROR = 0, NO_SUPPORT = NoSupport, ERRORS_RETURNED = ErrorsReturned,
        Submitted = 0x80040608,
        Cancel = 0x80040501,
        Timeout = 0x80040401,
        Version = 0x80040110
    }
}
