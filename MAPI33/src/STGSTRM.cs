/*
 * Stream flags; Reset is zero and the other three each use a separate bit.
 */
namespace MAPI33 {
    using System;

    [Flags]
    public enum STGSTRM : uint
    {
        Reset = 0,
        Create = 0x1000,
        Modify = 2,
        Current = 0x10000000
    }
}
