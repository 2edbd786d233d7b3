/*
 * Holds storage statistics as public mutable fields, including a name, a size, three timestamps
 * and a class ID, and is marked serializable.
 */
namespace MAPI33 {
    using System;

    [Serializable]
    public class STATSTG
    {
        public string Name;
        public uint Type;
        public ulong Size;
        public DateTime LastModificationTime;
        public DateTime CreationTime;
        public DateTime LastAccessTime;
        public uint Mode;
        public uint LocksSupported;
        public Guid ClsId;
        public uint StateBits;
    }
}
