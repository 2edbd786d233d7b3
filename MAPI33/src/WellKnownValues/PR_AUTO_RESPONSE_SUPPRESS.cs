/*
 * Suppression bits 0 to 6 combine with OR; Oof | AutoReply gives 48, and Default sets none.
 */
using System;

namespace MAPI33.WellKnownValues
{
    [Flags] public enum PR_AUTO_RESPONSE_SUPPRESS : uint
    {
        Default = (0),
        NoRfc821From = (64),
        AutoReply = (32),
        Oof = (16),
        Nrn = (8),
        Rn = (4),
        Ndr = (2),
        Dr = (1)
    }
}
