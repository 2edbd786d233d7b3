/*
 * Member identifiers where Anonymous is 0xFFFFFFFF and NewAce is 0xFFFFFFFE; compare them by
 * equality.
 */
using System;

namespace MAPI33.WellKnownValues
{
    [Flags] public enum PR_MEMBER_ID : uint
    {
        Default = (0),
        NewAce = unchecked((uint)-2),
        Anonymous = unchecked((uint)-1)
    }
}
