/*
 * Folder bits 0 to 3 that combine with OR; for example, Ipm | Normal gives 5.
 */
using System;

namespace MAPI33.WellKnownValues
{
    [Flags] public enum PR_FOLDER_FLAGS : uint
    {
        Rules = ((uint)(1 << 3)),
        Normal = ((uint)(1 << 2)),
        Search = ((uint)(1 << 1)),
        Ipm = ((uint)(1 << 0))
    }
}
