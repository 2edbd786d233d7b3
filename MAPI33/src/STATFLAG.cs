/*
 * Flags for a stat call; NONAME is an alias of NoName, and both equal 1.
 */
namespace MAPI33 {
    using System;

    [Flags]
    public enum STATFLAG : uint
    {
        Default = 0,
        NoName = 1,
        NoOpen = 2,
        NONAME = NoName
    }
}
