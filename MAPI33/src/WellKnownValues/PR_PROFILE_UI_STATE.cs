/*
 * Three single bits, 256, 512 and 16384, that combine with OR.
 */
using System;

namespace MAPI33.WellKnownValues
{
    [Flags] public enum PR_PROFILE_UI_STATE : uint
    {
        EncryptData = (16384),
        WorkOffline = (512),
        WorkOnline = (256)
    }
}
