/*
 * Resource type codes 33 to 40 are ordinal rather than bits; StoreProvider | Ab gives 35,
 * AbProvider, so compare by equality.
 */
using System;

namespace MAPI33.WellKnownValues
{
    [Flags] public enum PR_RESOURCE_TYPE : uint
    {
        HookProvider = (40),
        SubSystem = (39),
        ProfileProvider = (38),
        Spooler = (37),
        TransportProvider = (36),
        AbProvider = (35),
        Ab = (34),
        StoreProvider = (33)
    }
}
