/*
 * Row type codes 1 to 4, compared by equality rather than as bits.
 */
using System;

namespace MAPI33.WellKnownValues
{
    [Flags] public enum PR_ROW_TYPE : uint
    {
        CollapsedCategory = (4),
        ExpandedCategory = (3),
        EmptyCategory = (2),
        LeafRow = (1)
    }
}
