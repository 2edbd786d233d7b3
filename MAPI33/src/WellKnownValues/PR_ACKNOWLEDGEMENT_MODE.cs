/*
 * Two modes; ManualAcknowledgment is zero, which is the default of an unset field.
 */
using System;

namespace MAPI33.WellKnownValues
{
    [Flags] public enum PR_ACKNOWLEDGEMENT_MODE : uint
    {
        AutomaticAcknowledgment = (1),
        ManualAcknowledgment = (0)
    }
}
