/*
 * Single-bit access values that combine with OR; for example, Read | Delete gives 6.
 */
using System;

namespace MAPI33.WellKnownValues
{
    [Flags] public enum PR_ACCESS : uint
    {
        Modify = (1),
        CreateAssociated = (32),
        CreateContents = (16),
        CreateHierarchy = (8),
        Delete = (4),
        Read = (2)
    }
}
