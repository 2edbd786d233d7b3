/*
 * Two bits, Download 1 and Upload 2, which together give 3.
 */
using System;

namespace MAPI33.WellKnownValues
{
    [Flags] public enum PR_PROFILE_TRANSPORT_FLAGS : uint
    {
        Upload = (2),
        Download = (1)
    }
}
