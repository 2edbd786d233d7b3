/*
 * Method codes 0 to 6; ByReference | ByValue yields 3, which is ByRefResolve, so compare by
 * equality.
 */
using System;

namespace MAPI33.WellKnownValues
{
    [Flags] public enum PR_ATTACH_METHOD : uint
    {
        Ole = (6),
        EmbeddedMsg = (5),
        ByRefOnly = (4),
        ByRefResolve = (3),
        ByReference = (2),
        ByValue = (1),
        NoAttachment = (0)
    }
}
