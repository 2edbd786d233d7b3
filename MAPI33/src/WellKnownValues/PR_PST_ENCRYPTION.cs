/*
 * Bits 29 to 31, with the same values as the matching names in PR_OST_ENCRYPTION.
 */
using System;

namespace MAPI33.WellKnownValues
{
    [Flags] public enum PR_PST_ENCRYPTION : uint
    {
        BestEncryption = ((uint)536870912),
        CompressableEncryption = ((uint)1073741824),
        NoEncryption = ((uint)2147483648)
    }
}
