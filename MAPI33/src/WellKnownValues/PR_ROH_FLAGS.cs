/*
 * Bits 0 to 3 and 5 combine with OR; UseRpcOnHttp | UseSslOnly gives 3, and Default sets none.
 */
using System;

namespace MAPI33.WellKnownValues
{
    [Flags] public enum PR_ROH_FLAGS : uint
    {
        Default = (0),
        HttpFirstOnSlow = (32),
        HttpFirstOnFast = (8),
        MutuallyAuthenticate = (4),
        UseSslOnly = (2),
        UseRpcOnHttp = (1)
    }
}
