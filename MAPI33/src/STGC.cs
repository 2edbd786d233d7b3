/*
 * Commit flags whose nonzero members each use a separate bit, so they combine by bitwise OR.
 */
namespace MAPI33 {
    using System;

    [Flags]
    public enum STGC : uint
    {
        Default = 0,
        Overwrite = 1,
        OnlyIfCurrent = 2,
        DangerouslyCommitMerelyToDiskCache = 4,
        Consolidate = 8
    }
}
