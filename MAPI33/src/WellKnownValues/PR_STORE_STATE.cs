/*
 * HasSearches is bit 24, 0x1000000, and Default zero means no bit is set.
 */
using System;

namespace MAPI33.WellKnownValues
{
    [Flags] public enum PR_STORE_STATE : uint
    {
        HasSearches = ((uint)16777216),
        Default = (0)
    }
}
