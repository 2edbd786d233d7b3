/*
 * Control bits 0 to 6 combine with OR, so Required | Editable gives 6; Default is zero, with no
 * bits set.
 */
using System;

namespace MAPI33.WellKnownValues
{
    [Flags] public enum PR_CONTROL_FLAGS : uint
    {
        Default = (0),
        SetSelection = (64),
        AcceptDBCS = (32),
        PasswordEdit = (16),
        SetImmediate = (8),
        Required = (4),
        Editable = (2),
        MultiLine = (1)
    }
}
