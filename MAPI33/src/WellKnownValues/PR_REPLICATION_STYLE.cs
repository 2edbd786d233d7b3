/*
 * Style codes 0 to 2, plus Default with every bit set, 0xFFFFFFFF.
 */
using System;

namespace MAPI33.WellKnownValues
{
    [Flags] public enum PR_REPLICATION_STYLE : uint
    {
        Default = 0xFFFFFFFF,
        Always = 0x00000002,
        Normal = 0x00000001,
        Never = 0x00000000
    }
}
