using System;
using Microsoft.VisualC;

namespace MAPI33.MapiNotifications
{
    /// <summary>
    /// structure contains information about a MAPI notification.
    /// </summary>
    [Serializable]
    [MiscellaneousBits(1)]
    public partial class Object : NOTIFICATION
    {
        /// <summary>
        /// entryID for new or modified object
        /// </summary>
        public ENTRYID EntryID;

        /// <summary>
        /// type of new or modified object
        /// </summary>
        public MAPI.TYPE ObjType;

        /// <summary>
        /// entryID of parent folder
        /// </summary>
        public ENTRYID ParentID;

        /// <summary>
        /// entryID for old object
        /// </summary>
        public ENTRYID OldID;

        /// <summary>
        /// entryID for old parent
        /// </summary>
        public ENTRYID OldParentID;

        /// <summary>
        /// the properties of a modified `object'
        /// </summary>
        public global::MAPI33.Tags[] Tags;
    }
}
