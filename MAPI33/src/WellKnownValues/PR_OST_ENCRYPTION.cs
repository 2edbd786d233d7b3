/*
 * The top four bits, 28 to 31; NoEncryption is 0x80000000, which fits only because the underlying
 * type is uint.
 */
using System;

namespace MAPI33.WellKnownValues
{
    [Flags] public enum PR_OST_ENCRYPTION : uint
    {
        BestEncryption = ((uint)536870912),
        CompressableEncryption = ((uint)1073741824),
        NoEncryption = ((uint)2147483648),
        Unicode = ((uint)268435456)
    }
}
