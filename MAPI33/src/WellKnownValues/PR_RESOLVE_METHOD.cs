/*
 * Bits 0 and 1 with Default zero; combined with OR they reach at most 3.
 */
using System;

namespace MAPI33.WellKnownValues
{
    [Flags] public enum PR_RESOLVE_METHOD : uint
    {
        Default = 0x00000000,
        NoConflictNotification = 0x00000002,
        LastWriterWins = 0x00000001
    }
}
