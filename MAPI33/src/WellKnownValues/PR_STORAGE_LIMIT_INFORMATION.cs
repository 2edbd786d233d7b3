/*
 * Limit bits 0 to 4, one per name; IssueWarning | ProhibitSend gives 6.
 */
using System;

namespace MAPI33.WellKnownValues
{
    [Flags] public enum PR_STORAGE_LIMIT_INFORMATION : uint
    {
        Disabled = (1 << 4),
        NoCheck = (1 << 3),
        ProhibitSend = (1 << 2),
        IssueWarning = (1 << 1),
        Below = (1 << 0)
    }
}
