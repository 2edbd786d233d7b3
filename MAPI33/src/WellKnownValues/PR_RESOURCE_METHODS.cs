/*
 * Method bits 0 to 3; all four together give 15.
 */
using System;

namespace MAPI33.WellKnownValues
{
    [Flags] public enum PR_RESOURCE_METHODS : uint
    {
        FlushQueues = (8),
        ChangePassword = (4),
        SettingsDialog = (2),
        ValidateState = (1)
    }
}
