using System;
using Microsoft.VisualC;

namespace MAPI33.MapiNotifications
{
    /// <summary>
    /// structure contains information about a MAPI notification.
    /// </summary>
    [Serializable]
    [MiscellaneousBits(1)]
    public partial class Extended : NOTIFICATION
    {
        /// <summary>
        /// event code
        /// </summary>
        public uint Event;

        /// <summary>
        /// event-specific data
        /// </summary>
        public byte[] EventParameters;
    }
}
