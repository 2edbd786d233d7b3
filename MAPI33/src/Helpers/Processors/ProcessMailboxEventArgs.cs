using System;
using MAPI33.WellKnownValues;

namespace MAPI33.Helpers.Processors
{
    /// <summary>
    /// Event data for one mailbox visited during a store scan. Every member is a public field, so
    /// nothing is validated or defaulted, and a property the server did not return is left at its
    /// type's default: zero, null, Guid.Empty or DateTime.MinValue. MessageSize is 32-bit and
    /// MessageSizeExtended is 64-bit, so code comparing against quota thresholds should prefer the
    /// extended value for large mailboxes.
    /// </summary>
    [Serializable]
    public partial class ProcessMailboxEventArgs : ProcessObjectEventArgs
    {
        /// <summary>
        /// Gets the parent session.
        /// </summary>
        public IMAPISession Session;
        /// <summary>
        /// Gets the parent <see cref="IExchangeManageStore"/>.
        /// </summary>
        public IExchangeManageStore Store;

        /// <summary>
        /// Gets the Server distinguished name.
        /// </summary>
        public string ServerDn;
        /// <summary>
        /// Gets the Store distinguished name.
        /// </summary>
        public string StoreDn;
        
        /// <summary>
        /// Gets the mailbox display name.
        /// </summary>
        public string DisplayName;
        /// <summary>
        /// Gets the mailbox distinguished name.
        /// </summary>
        public string MailboxDn;

        /// <summary>
        /// Gets the PR_LOCALE_ID
        /// </summary>
        public uint LocaleId;

        /// <summary>
        /// Gets the PR_MESSAGE_SIZE 
        /// </summary>
        public uint MessageSize;
        /// <summary>
        /// Gets the PR_MESSAGE_SIZE_EXTENDED 
        /// </summary>
        public ulong MessageSizeExtended;
        /// <summary>
        /// Gets the number of normal items in the folder.
        /// PR_CONTENT_COUNT
        /// </summary>
        public uint ContentCount;
        /// <summary>
        /// Gets the number of associated items in the folder.
        /// PR_ASSOC_CONTENT_COUNT
        /// </summary>
        public uint AssocContentCount;


        /// <summary>
        /// Gets the corresponding NT user account name (using Pre-Windows 2000 format).
        /// </summary>
        public string NtUserName;

        /// <summary>
        /// The last logon time.
        /// </summary>
        public DateTime LastLogonTime;
        /// <summary>
        /// The last logoff time.
        /// </summary>
        public DateTime LastLogoffTime;

        /// <summary>
        /// Gets the storage limit information. 
        /// </summary>
        public PR_STORAGE_LIMIT_INFORMATION StorageLimitInformation;

        /// <summary>
        /// The deleted message size in an Extended format.
        /// </summary>
        public ulong DeletedMessageSizeExtended;
        /// <summary>
        /// The deleted normal message size in an Extended format.
        /// </summary>
        public ulong DeletedNormalMessageSizeExtended;
        /// <summary>
        /// The deleted associated message size in an Extended format.
        /// </summary>
        public ulong DeletedAssocMessageSizeExtended;

        /// <summary>
        /// The deleted message count.
        /// </summary>
        public uint DeletedMsgCount;
        /// <summary>
        /// The deleted associated message count.
        /// </summary>
        public uint DeletedAssocMsgCount;

        /// <summary>
        /// The corresponding user’s GUID-valued ObjectGUID attribute, as specified in [MS-ADA1],
        /// or Guid.Empty if the mailbox is not discovered in the AD DS.
        /// </summary>
        public Guid UserGuid;

        /// <summary>
        /// The date/time at which the system determined that the corresponding 
        /// user, represented in the AD DS, was absent.
        /// </summary>
        public DateTime DateDiscoveredAbsentInDs;

        /// <summary>
        /// The human-readable display name from the AD DS of the corresponding user's state group.
        /// The group does not have to be the user's primary state group.
        /// If a group could not be found, this TAG property value MUST be empty.
        /// </summary>
        public string AdminNickName;

        /// <summary>
        /// Gets the Quota warning threshold is set.
        /// </summary>
        public uint QuotaWarningThreshold;
        /// <summary>
        /// Gets the Quota send threshold is set.
        /// </summary>
        public uint QuotaSendThreshold;
        /// <summary>
        /// Gets the Quota receive threshold is set.
        /// </summary>
        public uint QuotaReceiveThreshold;
    }
}
