/*
 * FullExt, 7, contains the bits of ValidRecip, so HasFlag(ValidRecip) is true for it.
 */
using System;

namespace MAPI33.WellKnownValues
{
    [Flags] public enum PR_X400_ENVELOPE_TYPE : uint
    {
        FullExt = (7),
        ValidRecip = (3),
        Plain = (0)
    }
}
