/*
 * Message bits 0 to 9, 12, 13 and 15 combine with OR; for example, Read | HasAttach gives 17.
 */
using System;

namespace MAPI33.WellKnownValues
{
    [Flags] public enum PR_MESSAGE_FLAGS : uint
    {
        /// <summary>
        /// OriginMiscExt is bit 15, 32768, the highest bit named here.
        /// </summary>
        OriginMiscExt = ((uint)(1 << 15)),
        OriginInternet = ((uint)(1 << 13)),
        OriginX400 = ((uint)(1 << 12)),
        NRNPending = ((uint)(1 << 9)),
        RNPending = ((uint)(1 << 8)),
        ReSend = ((uint)(1 << 7)),
        Associated = ((uint)(1 << 6)),
        FromMe = ((uint)(1 << 5)),
        HasAttach = ((uint)(1 << 4)),
        Unsent = ((uint)(1 << 3)),
        Submit = ((uint)(1 << 2)),
        Unmodified = ((uint)(1 << 1)),
        Read = ((uint)(1 << 0))
    }
}
