/*
 * Folder type codes 0 to 2, compared by equality; Root is zero.
 */
using System;

namespace MAPI33.WellKnownValues
{
    [Flags] public enum PR_FOLDER_TYPE : uint
    {
        Search = (2),
        Root = (0),
        Generic = (1)
    }
}
