/*
 * Status bits 0 to 2, 16 to 18 and 20 to 23; for example, Available | InboundEnabled gives 65537.
 */
using System;

namespace MAPI33.WellKnownValues
{
    [Flags] public enum PR_STATUS_CODE : uint
    {
        RemoteAccess = (8388608),
        OutboundFlush = (4194304),
        OutboundActive = (2097152),
        OutboundEnabled = (1048576),
        InboundFlush = (262144),
        InboundActive = (131072),
        InboundEnabled = (65536),
        Failure = (4),
        Offline = (2),
        Available = (1)
    }
}
