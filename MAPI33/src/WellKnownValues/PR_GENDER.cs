/*
 * Gender codes 0 to 2; Unspecified is zero, and no name covers 3.
 */
using System;

namespace MAPI33.WellKnownValues
{
    [Flags] public enum PR_GENDER : uint
    {
        Male = ((uint)(1 << 1)),
        Female = ((uint)(1 << 0)),
        Unspecified = (0)
    }
}
