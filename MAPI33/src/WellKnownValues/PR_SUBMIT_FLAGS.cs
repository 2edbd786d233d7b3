/*
 * Two bits, LOCKED 1 and PREPROCESS 2, which together give 3.
 */
using System;

namespace MAPI33.WellKnownValues
{
    [Flags] public enum PR_SUBMIT_FLAGS : uint
    {
        PREPROCESS = (0x2),
        LOCKED = (0x1)
    }
}
