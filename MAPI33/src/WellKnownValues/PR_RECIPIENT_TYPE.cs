/*
 * Base codes 0 to 4 sit in the low bits, with high bits added on top, so Cc | Submitted is
 * 0x80000002; Discrete and P1 share 0x10000000.
 */
using System;

namespace MAPI33.WellKnownValues
{
    [Flags] public enum PR_RECIPIENT_TYPE : uint
    {
        Discrete = ((uint)268435456),
        Authorize = (4),
        Submitted = ((uint)2147483648),
        P1 = ((uint)268435456),
        Bcc = (3),
        Cc = (2),
        To = (1),
        Orig = (0)
    }
}
