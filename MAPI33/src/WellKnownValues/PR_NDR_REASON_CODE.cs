/*
 * Reason codes 0 to 6, compared by equality; TransferFailed is zero, so an unset field reads as
 * TransferFailed rather than as empty.
 */
using System;

namespace MAPI33.WellKnownValues
{
    [Flags] public enum PR_NDR_REASON_CODE : uint
    {
        DirectoryOperatnFailed = ((uint)6),
        RestrictedDelivery = ((uint)5),
        PhysicalDeliveryNotDone = ((uint)4),
        PhysicalRenditionNotDone = ((uint)3),
        ConversionNotPerformed = ((uint)2),
        TransferImpossible = ((uint)1),
        TransferFailed = ((uint)0)
    }
}
