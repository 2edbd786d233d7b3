/*
 * Storage mode flags combined by bitwise OR, stored as a uint so that SOFUniqueFilename,
 * 0x80000000, fits.
 */
namespace MAPI33 {
    using System;

    [Flags]
    public enum STGM : uint
    {
        /// <summary>
        /// Read, FailIfThere and Direct are all zero, so a bitwise test for any of them is always
        /// true.
        /// </summary>
        Read = 0x0,
        FailIfThere = 0x0,
        ShareDenyNone = 0x40,
        Direct = 0x0,
        Transacted = 0x10000,
        Convert = 0x20000,
        Priority = 0x40000,
        Create = 0x1000,
        NoScratch = 0x100000,
        ShareExclusive = 0x10,
        NoSnapshot = 0x200000,
        Simple = 0x8000000,
        ShareDenyWrite = 0x20,
        Write = 0x1,
        ReadWrite = 0x2,
        /// <summary>
        /// 0x30 holds the bits of ShareExclusive, 0x10, and ShareDenyWrite, 0x20, so a mask test
        /// for either of those also matches this value.
        /// </summary>
        ShareDenyRead = 0x30,
        DirectSWMR = 0x400000,
        DeleteOnRelease = 0x4000000,
        SOFUniqueFilename = 0x80000000
    }
}
