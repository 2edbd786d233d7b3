/*
 * Container bits 0 to 6; Modifiable and Unmodifiable are separate bits, so a value can hold both
 * at once.
 */
using System;

namespace MAPI33.WellKnownValues
{
    [Flags] public enum PR_CONTAINER_FLAGS : uint
    {
        UnicodeOk = (64),
        NotDefault = (32),
        FindOnOpen = (16),
        Unmodifiable = (8),
        Modifiable = (4),
        SubContainers = (2),
        Recipients = (1)
    }
}
