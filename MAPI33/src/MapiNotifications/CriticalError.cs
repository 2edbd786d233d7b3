using System;
using Microsoft.VisualC;

namespace MAPI33.MapiNotifications
{
    /// <summary>
    /// structure contains information about a MAPI notification.
    /// </summary>
    [Serializable]
    [MiscellaneousBits(1)]
    public partial class CriticalError : NOTIFICATION
    {
        /// <summary>
        /// Entry identifier
        /// </summary>
        public ENTRYID EntryID;

        /// <summary>
        /// error code
        /// </summary>
        public int SCode;

        /// <summary>
        /// MAPI error
        /// </summary>
        public MAPIERROR MAPIError;
    }
}
