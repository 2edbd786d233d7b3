/*
 * One bit, 65536, with Default zero meaning the bit is clear.
 */
using System;

namespace MAPI33.WellKnownValues
{
    [Flags] public enum PR_SEND_RICH_INFO : uint
    {
        SendNoRichInfo = (65536),
        Default = (0)
    }
}
