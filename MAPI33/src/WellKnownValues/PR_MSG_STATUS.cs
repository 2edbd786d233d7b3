/*
 * Status bits are listed out of order; the lowest four equal PR_STATUS, and RemoteDownload and
 * RemoteDelete equal PR_REMOTE_PROGRESS.
 */
using System;

namespace MAPI33.WellKnownValues
{
    [Flags] public enum PR_MSG_STATUS : uint
    {
        MessageDeliveryNotificationSent = ((uint)(1 << 14)),
        InConflict = ((uint)(1 << 11)),
        Tagged = ((uint)(1 << 1)),
        RemoteDownload = ((uint)(1 << 12)),
        RemoteDelete = ((uint)(1 << 13)),
        Highlighted = ((uint)(1 << 0)),
        Hidden = ((uint)(1 << 2)),
        Draft = ((uint)(1 << 8)),
        Delmarked = ((uint)(1 << 3)),
        Answered = ((uint)(1 << 9))
    }
}
