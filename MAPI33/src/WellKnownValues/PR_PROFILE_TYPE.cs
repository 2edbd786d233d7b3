/*
 * Profile type codes 1 to 4 with no zero member, compared by equality.
 */
using System;

namespace MAPI33.WellKnownValues
{
    [Flags] public enum PR_PROFILE_TYPE : uint
    {
        Subscription = (4),
        PublicStore = (3),
        PrimaryUser = (1),
        Delegate = (2)
    }
}
