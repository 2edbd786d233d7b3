using System;
using System.Runtime.InteropServices;
using Microsoft.VisualC;

namespace MAPI33
{
    /// <summary>
    /// An entry identifier (entry ID) uniquely identifies a provider.
    /// Entry IDs distinguish between types of objects within the provider
    /// and version information about the entry ID.
    /// </summary>
    /// <remarks>
    /// An entry identifier is used to uniquely identify an object.
    /// An application can store an entry identifier for later use. 
    /// Although entry IDs are nonorderable, nonunique and cannot be
    /// changed by the client (in a binary format only),
    /// the binary portions of entry identifiers are byte comparable.
    /// </remarks>
    /// <see href="https://docs.microsoft.com/en-us/previous-versions/office/developer/exchange-server-2003/cc842271(v=exchg.65)#entry-identifier-format" />
    [Serializable()]
    [MiscellaneousBits(1)]
    public partial class ENTRYID
    {
        /// <summary>
        /// Flags specified in the entry-identifier flags field (Flags) define characteristics of
        /// permanent storage for the entry ID or specify scope for ephemeral storage of the entry ID. 
        /// </summary>
        [Flags()]
        public enum FLAGS : uint
        {
            /// <summary>
            /// The default.
            /// </summary>
            Default = 0,

            /// <summary>
            /// The ID is for ephemeral storage, and scope defaults to the current mail transport.
            /// </summary>
            Now = 16,

            /// <summary>
            /// The ID is for ephemeral storage, and scope defaults to the current session.
            /// </summary>
            Ephemeral = 135,

            /// <summary>
            /// The ID is for permanent storage capable of being used between sessions and
            /// is network transportable between time zones.
            /// Setting the FilepathFlagNoReserved bit has no effect when created by this function.
            /// </summary>
            NotReserved = 8,

            /// <summary>
            /// The ID is for ephemeral storage, and scope is the current session.  
            /// Use this value only in routing tables with ROUTE_ADDRESS or ROUTE_SEARCH set.
            /// </summary>
            ThisSession = 32,

            /// <summary>
            /// Recipient is a free/busy recipient, transient entry ID.
            /// </summary>
            NotRecip = 64,

            /// <summary>
            /// Short term entry ID; used for Free/Busy entry IDs that will be accessed soon.
            /// </summary>
            Shortterm = 128,
        }

        /// <summary>
        /// Values for the Flags1 member of the entry identifier structure (FLAGS1).
        /// </summary>
        [Flags()]
        public enum FLAGS1 : uint
        {
            /// <summary>
            /// Default value for Flags1.
            /// </summary>
            Default = 0,

            /// <summary>
            /// Object is a compond entry ID.
            /// </summary>
            Compound = 128,
        }

        /// <summary>
        /// The value for the entry-identifier flags field (Flags).
        /// </summary>
        public FLAGS Flag;

        /// <summary>
        /// An additional flag value for the entry-identifier flags field (Flags1).
        /// Typically this value is default.
        /// </summary>
        public FLAGS1 Flag1;

        /// <summary>
        /// Additional data. In most cases, this value should be 0.
        /// </summary>
        public byte Reserved2;

        /// <summary>
        /// Additional data. In most cases, this value should be 0.
        /// </summary>
        public byte Reserved3;

        /// <summary>
        /// Array of providerUID[16], providerData[cbEntryData - 48] and displayName[32].
        /// </summary>
        public byte[] ab;

        /// <summary>
        /// Reads the four flag bytes into fields and copies the remaining size minus 4 bytes into
        /// ab. For size 24, ab gets 20 bytes. A size below 4 makes the array length negative and
        /// the allocation throws. The caller must make sure size bytes are readable at value.
        /// </summary>
        internal unsafe ENTRYID(MAPI33.INTERNALS.ENTRYID* value, UInt32 size)
        {
            this.Flag = (FLAGS)value->abFlags0;
            this.Flag1 = (FLAGS1)value->abFlags1;
            this.Reserved2 = value->abFlags2;
            this.Reserved3 = value->abFlags3;
            this.ab = new byte[(int)size - 4];
            this.ab.Initialize();

            if (this.ab == null)
                throw new OutOfMemoryException();

            // The data copy starts at the native ab member, right after the four flag bytes.
            IntPtr ptr = new IntPtr(&(value->ab));
            Marshal.Copy(ptr, this.ab, 0, (int)size - 4);
        }

        /// <summary>
        /// Writes the inverse of the constructor's layout. buf must have room for Length bytes,
        /// that is ab.Length plus 4. Only the low 8 bits of Flag and Flag1 are stored, which is why
        /// every defined flag value is below 256.
        /// </summary>
        internal unsafe void ToNative(byte* buf)
        {
            *(sbyte*)buf = (sbyte)this.Flag;
            *(sbyte*)(buf + 1) = (sbyte)this.Flag1;
            *(byte*)(buf + 2) = this.Reserved2;
            *(byte*)(buf + 3) = this.Reserved3;

            IntPtr ptr = new IntPtr(buf + 4);
            Marshal.Copy(this.ab, 0, ptr, this.ab.Length);
        }

        /// <summary>
        /// cb receives Length. When Length is 0, that is when ab is null, *lpEntryID stays null and
        /// nothing is allocated.
        /// </summary>
        internal unsafe void ToNative(UInt32* cb, MAPI33.INTERNALS.ENTRYID** lpEntryID, void* LastAllocatedBuffer)
        {
            *(Int32*)cb = this.Length;
            *lpEntryID = null;

            if (*(Int32*)cb > 0)
            {
                // With no parent buffer, the memory comes from MAPIAllocateBuffer and needs its
                // own free. With a parent, MAPIAllocateMore links the block to
                // LastAllocatedBuffer, so it is released when the parent is freed.
                if (LastAllocatedBuffer == null)
                    WellKnownValues.MAPI32.MAPIAllocateBuffer((uint)this.Length, (void**)lpEntryID);
                else
                    WellKnownValues.MAPI32.MAPIAllocateMore((uint)this.Length, LastAllocatedBuffer, (void**)lpEntryID);

                byte* lbEntryID = (byte*)*lpEntryID;

                // Allocation failure is detected by a null result, not an exception, and is turned
                // into OutOfMemoryException before anything is written.
                if (lbEntryID == null)
                    throw new OutOfMemoryException();

                this.ToNative(lbEntryID);
            }
        }
        /// <summary>
        /// Find length address buffer.
        /// </summary>
        /// <param name="bufOffset"></param>
        /// <returns></returns>
        protected Int32 asciizBufSize(Int32 bufOffset)
        {
            // Counts bytes from bufOffset up to the first zero or the end of ab, then rounds to a
            // padded size. Counts of 0 or 1 give 2; 5 gives (3/4)*4+6 = 6; 7 gives (5/4)*4+6 = 10.
            // If bufOffset is at or past the end of ab, the count is 0 and the result is 2.
            Int32 i;
            Int32 length = 0;

            if (bufOffset < this.ab.Length)
            {
                i = bufOffset;

                while (this.ab[i] != 0)
                {
                    length += 1;
                    i += 1;

                    // A string with no terminator stops at the end of ab rather than reading past
                    // it.
                    if (i >= this.ab.Length)
                        break;
                }
            }

            if (length < 2)
                return 2;

            return ((Int32)(length - 2) / 4) * 4 + 6;
        }

        /// <summary>
        /// Find length ANSI string.
        /// </summary>
        /// <param name="bufOffset"></param>
        /// <returns></returns>
        protected Int32 asciizStringSize(Int32 bufOffset)
        {
            // Returns the byte length including one terminator byte. "abc" followed by a zero
            // gives 4. An offset at or past the end of ab gives 1.
            Int32 i;
            Int32 length = 0;

            if (bufOffset < this.ab.Length)
            {
                i = bufOffset;

                while (this.ab[i] != 0)
                {
                    length += 1;
                    i += 1;

                    // With no terminator, the count ends at the end of ab and the terminator byte
                    // is still added.
                    if (i >= this.ab.Length)
                        break;
                }
            }

            return length + 1;
        }

        /// <summary>
        /// Find the length Unicode string.
        /// </summary>
        /// <param name="bufOffset"></param>
        /// <returns></returns>
        protected Int32 unicodeStringSize(Int32 bufOffset)
        {
            // Scans two bytes at a time, ab[i-1] and ab[i], until both are zero. It returns the
            // byte length plus the 2-byte terminator. Two UTF-16 characters give 4 + 2 = 6, and an
            // empty string gives 2.
            Int32 i;
            Int32 length = 0;

            // The scan index points at the second byte of each pair, so bufOffset + 1 must be
            // inside ab before the first read.
            Int32 num2 = bufOffset + 1;

            if (num2 < this.ab.Length)
            {
                i = num2;

                while ((this.ab[i - 1] != 0) || (this.ab[i] != 0))
                {
                    length += 2;
                    i += 2;

                    // A final odd byte with no pair is not examined.
                    if (i >= this.ab.Length)
                        break;
                }
            }

            return length + 2;
        }

        /// <summary>
        /// Length entry ID.
        /// </summary>
        public Int32 Length
        {
            // Adds the four flag bytes back onto the data length, so Length equals the size passed
            // to the constructor. A null ab counts as length 0, not 4.
            get
            {
                if (this.ab == null)
                    return 0;
                return this.ab.Length + 4;
            }
        }

        /// <summary>
        /// Enqual entry ID segment comparison.
        /// </summary>
        /// <param name="left">ENTRYID</param>
        /// <param name="right">ENTRYID</param>
        /// <returns>if entry IDs are equal return true</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool operator ==(ENTRYID left, ENTRYID right)
        {
            // The casts to object avoid calling this operator again and recursing.
            if ((object)left == null && (object)right == null) return true;
            if ((object)left == null || (object)right == null) return false;
            if (left.ab == null && right.ab != null || left.ab != null && right.ab == null)
                return false;
            // Lengths are checked before the flag fields, so IDs of different length are unequal
            // without comparing anything else.
            if (left.ab != null && left.ab.Length != right.ab.Length)
                return false;
            if (left.Flag != right.Flag)
                return false;
            if (left.Flag1 != right.Flag1)
                return false;
            if (left.Reserved2 != right.Reserved2)
                return false;
            if (left.Reserved3 != right.Reserved3)
                return false;

            int i = 0;

            // The lengths are known to be equal here, so using right's length as the bound is
            // valid for both arrays.
            if (right.ab != null && 0 < right.ab.Length)
            {
                do
                {
                    if (left.ab[i] != right.ab[i])
                        return false;

                    i = i + 1;

                } while (i < right.ab.Length);
            }

            return true;
        }

        /// <summary>
        /// Not wqual entry ID segment comparison.
        /// </summary>
        /// <param name="left">ENTRYID</param>
        /// <param name="right">ENTRYID</param>
        /// <returns>if entry IDs are not equal return true</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool operator !=(ENTRYID left, ENTRYID right)
        {
            // This is defined as the exact negation of ==, so the two operators always agree,
            // including for null arguments.
            return !(left == right);
        }
    }
}
