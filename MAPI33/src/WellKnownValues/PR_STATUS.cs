/*
 * Bits 0 to 3, equal to the lowest four PR_MSG_STATUS bits.
 */
using System;

namespace MAPI33.WellKnownValues
{
    [Flags] public enum PR_STATUS : uint
    {
        Delmarked = (8),
        Hidden = (4),
        Tagged = (2),
        Highlighted = (1)
    }
}
