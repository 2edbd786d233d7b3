/*
 * Resource bits 0 through 13, one per name and listed out of order, that combine with OR; for
 * example, DefaultStore | PrimaryIdentity gives 6, and OwnStore is 256.
 */
using System;

namespace MAPI33.WellKnownValues
{
    [Flags] public enum PR_RESOURCE_FLAGS : uint
    {
        SimpleStore = (8),
        PrimaryIdentity = (4),
        DefaultStore = (2),
        DefaultOutbound = (1),
        HookOutBound = (1024),
        HookInBound = (512),
        SecondaryStore = (8192),
        PrimaryStore = (4096),
        NeedIPMTree = (2048),
        OwnStore = (256),
        TempSection = (128),
        NoDefaultStore = (64),
        NoPrimaryIdentity = (32),
        XPPreferLast = (16)
    }
}
