using System;
using MAPI33.WellKnownValues;

namespace MAPI33.Helpers.Processors
{
    /// <summary>
    /// Event data for one public folder visited during a store scan. Like the mailbox variant,
    /// these are public fields with no validation; a missing property keeps its type default, so a
    /// zero count can mean either "none" or "not returned". The 32-bit size fields can wrap on
    /// large folders, so the *Extended 64-bit counterparts should be preferred for totals.
    /// </summary>
    [Serializable]
    public partial class ProcessPublicFolderEventArgs : ProcessObjectEventArgs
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
        /// Gets the folder display name.
        /// </summary>
        public string DisplayName;
        /// <summary>
        /// Gets the folder distinguished name.
        /// </summary>
        public string PublicFolderDn;

        /// <summary>
        /// Gets the admin display name.
        /// </summary>
        public string AdminDisplayName;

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
        /// Gets the PR_FOLDER_FLAGS.
        /// </summary>
        public PR_FOLDER_FLAGS FolderFlags;

        /// <summary>
        /// Gets the PR_RESTRICTION_COUNT.
        /// </summary>
        public uint RestrictionCount;

        /// <summary>
        /// Gets the PR_CATEG_COUNT.
        /// </summary>
        public uint CategCount;

        /// <summary>
        /// Gets the PR_CACHED_COLUMN_COUNT.
        /// </summary>
        public uint CachedColumnCount;

        /// <summary>
        /// Gets the PR_NORMAL_MSG_W_ATTACH_COUNT.
        /// </summary>
        public uint NormalMsgWithAttachCount;
        /// <summary>
        /// Gets the PR_ASSOC_MSG_W_ATTACH_COUNT.
        /// </summary>
        public uint AssocMsgWithAttachCount;

        /// <summary>
        /// Gets the PR_RECIPIENT_ON_NORMAL_MSG_COUNT
        /// </summary>
        public uint RecipientOnNormalMsgCount;
        /// <summary>
        /// Gets the PR_RECIPIENT_ON_ASSOC_MSG_COUNT
        /// </summary>
        public uint RecipientOnAssocMsgCount;

        /// <summary>
        /// Gets the PR_ATTACH_ON_NORMAL_MSG_COUNT.
        /// </summary>
        public uint AttachOnNormalMsgCount;
        /// <summary>
        /// Gets the PR_ATTACH_ON_ASSOC_MSG_COUNT.
        /// </summary>
        public uint AttachOnAssocMsgCount;

        /// <summary>
        /// Gets the PR_NORMAL_MESSAGE_SIZE.
        /// </summary>
        public uint NormalMessageSize;
        /// <summary>
        /// Gets the PR_NORMAL_MESSAGE_SIZE_EXTENDED.
        /// </summary>
        public ulong NormalMessageSizeExtended;
        /// <summary>
        /// Gets the PR_ASSOC_MESSAGE_SIZE.
        /// </summary>
        public uint AssocMessageSize;
        /// <summary>
        /// Gets the PR_ASSOC_MESSAGE_SIZE_EXTENDED.
        /// </summary>
        public ulong AssocMessageSizeExtended;

        /// <summary>
        /// Gets the PR_FOLDER_PATHNAME.
        /// </summary>
        public string FolderPathName;

        /// <summary>
        /// Gets the PR_CREATION_TIME.
        /// </summary>
        public DateTime CreationTime;
        /// <summary>
        /// Gets the PR_LAST_MODIFICATION_TIME.
        /// </summary>
        public DateTime LastModificationTime;
        /// <summary>
        /// Gets the PR_LAST_ACCESS_TIME.
        /// </summary>
        public DateTime LastAccessTime;

        /// <summary>
        /// Gets the PR_OWNER_COUNT.
        /// </summary>
        public uint OwnerCount;
        /// <summary>
        /// Gets the PR_CONTACT_COUNT.
        /// </summary>
        public uint ContactCount;

        /// <summary>
        /// Gets the PR_DELETED_MESSAGE_SIZE_EXTENDED.
        /// </summary>
        public ulong DeletedMessageSizeExtended;
        /// <summary>
        /// Gets the PR_DELETED_NORMAL_MESSAGE_SIZE_EXTENDED.
        /// </summary>
        public ulong DeletedNormalMessageSizeExtended;
        /// <summary>
        /// Gets the PR_DELETED_ASSOC_MESSAGE_SIZE_EXTENDED.
        /// </summary>
        public ulong DeletedAssocMessageSizeExtended;

        /// <summary>
        /// Gets the PR_DELETED_MSG_COUNT.
        /// </summary>
        public uint DeletedMsgCount;
        /// <summary>
        /// Gets the PR_DELETED_ASSOC_MSG_COUNT.
        /// </summary>
        public uint DeletedAssocMsgCount;
        /// <summary>
        /// Gets the PR_DELETED_FOLDER_COUNT.
        /// </summary>
        public uint DeletedFolderCount;

        /// <summary>
        /// Gets the PR_URL_NAME.
        /// </summary>
        public string UrlName;

        /// <summary>
        /// Gets the PR_ATTR_HIDDEN.
        /// </summary>
        public bool AttrHidden;
        /// <summary>
        /// Gets the PR_ATTR_SYSTEM.
        /// </summary>
        public bool AttrSystem;
        /// <summary>
        /// Gets the PR_ATTR_READONLY.
        /// </summary>
        public bool AttrReadOnly;

        /// <summary>
        /// Gets the Folder Comment.
        /// </summary>
        public string Comment;

        /// <summary>
        /// Gets the PR_NT_SECURITY_DESCRIPTOR.
        /// </summary>
        public byte[] NtSecurityDescriptor;

        /// <summary>
        /// Gets the PR_IS_NEWSGROUP.
        /// </summary>
        public bool IsNewsGroup;
        /// <summary>
        /// Gets the PR_HAS_MODERATOR_RULES.
        /// </summary>
        public bool HasModeratorRules;

        /// <summary>
        /// Gets the PR_FOLDER_CHILD_COUNT.
        /// </summary>
        public uint FolderChildCount;

        /// <summary>
        /// Gets the PR_INTERNET_NEWSGROUP_NAME.
        /// </summary>
        public string InternetNewsGroupName;
        /// <summary>
        /// Gets the number of unread items in the table. 
        /// PR_CONTENT_UNREAD
        /// </summary>
        public uint ContentUnread;
    }
}
