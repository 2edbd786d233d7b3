/*
 * Access levels where ReadOnly is zero, so test for it by equality.
 */
using System;

namespace MAPI33.WellKnownValues
{
    [Flags] public enum PR_ACCESS_LEVEL : uint
    {
        Modify = (1),
        ReadOnly = (0)
    }
}
