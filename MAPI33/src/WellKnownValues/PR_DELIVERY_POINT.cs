/*
 * Delivery point codes 0 to 6 are ordinal, so OR-ing two gives another code: MhDpPrivateUA |
 * MhDpMS is 3, MhDpML.
 */
using System;

namespace MAPI33.WellKnownValues
{
    [Flags] public enum PR_DELIVERY_POINT : uint
    {
        MhDpOtherAU = ((uint)6),
        MhDpPDSPatron = ((uint)5),
        MhDpPDAU = ((uint)4),
        MhDpML = ((uint)3),
        MhDpMS = ((uint)2),
        MhDpPrivateUA = ((uint)1),
        MhDpPublicUA = ((uint)0)
    }
}
