/*
 * Bits 12 and 13, equal to the same names in PR_MSG_STATUS.
 */
using System;

namespace MAPI33.WellKnownValues
{
    [Flags] public enum PR_REMOTE_PROGRESS : uint
    {
        RemoteDownload = 0x00001000,
        RemoteDelete = 0x00002000
    }
}
