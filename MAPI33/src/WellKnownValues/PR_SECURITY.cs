/*
 * Two bits; Signed | Encrypted gives 3, meaning both are set.
 */
using System;

namespace MAPI33.WellKnownValues
{
    [Flags] public enum PR_SECURITY : uint
    {
        Encrypted = (2),
        Signed = (1)
    }
}
