/*
 * Holds one named constant, so any other value prints as a number.
 */
using System;

namespace MAPI33.WellKnownValues
{
    [Flags] public enum PR_PROFILE_VERSION : uint
    {
        Version = (1281)
    }
}
