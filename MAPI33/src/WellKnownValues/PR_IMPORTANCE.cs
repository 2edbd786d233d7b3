/*
 * Importance codes Low 0, Normal 1 and High 2, which sort in numeric order.
 */
using System;

namespace MAPI33.WellKnownValues
{
    [Flags] public enum PR_IMPORTANCE : uint
    {
        High = (2),
        Low = (0),
        Normal = (1)
    }
}
