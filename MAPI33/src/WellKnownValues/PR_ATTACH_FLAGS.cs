/*
 * Attachment bits 0 to 2, where Default means no bit is set.
 */
using System;

namespace MAPI33.WellKnownValues
{
    [Flags] public enum PR_ATTACH_FLAGS : uint
    {
        Default = (0),
        MhtmlRef = (4),
        InvisibleInRtf = (2),
        InvisibleInHtml = (1)
    }
}
