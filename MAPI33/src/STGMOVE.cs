/*
 * Move is zero, so it is the value when neither Copy nor ShallowCopy is set, and a bit test for it
 * is always true.
 */
namespace MAPI33 {
    using System;

    [Flags]
    public enum STGMOVE : uint
    {
        Move = 0,
        Copy = 1,
        ShallowCopy = 2
    }
}
