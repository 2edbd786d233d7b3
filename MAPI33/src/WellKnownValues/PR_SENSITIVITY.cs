/*
 * Sensitivity codes 0 to 3, where Normal is an alias of None.
 */
using System;

namespace MAPI33.WellKnownValues
{
    [Flags] public enum PR_SENSITIVITY : uint
    {
        CompanyConfidential = 3,
        Private = 2,
        Personal = 1,
        None = 0,
        Normal = None
    }
}
