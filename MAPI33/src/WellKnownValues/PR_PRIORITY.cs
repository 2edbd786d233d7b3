/*
 * NonUrgent is 0xFFFFFFFF, so as a uint it sorts above Urgent and Normal.
 */
using System;

namespace MAPI33.WellKnownValues
{
    [Flags] public enum PR_PRIORITY : uint
    {
        NonUrgent = unchecked((uint)-1),
        Urgent = ((uint)1),
        Normal = ((uint)0)
    }
}
