using System;
using Microsoft.VisualC;

namespace MAPI33.EntryIds
{
    /// <summary>
    /// An entry identifier (entry ID) uniquely identifies a provider.
    /// Entry IDs distinguish between types of objects within the provider
    /// and version information about the entry ID.
    /// </summary>
    [Serializable()]
    [MiscellaneousBits(1)]
    public class ONEOFFENTRYID : ENTRYID
    {
        /// <summary>
        /// Entry identifiers include additional flags to help construct custom entry types.
        /// </summary>
        [Flags()]
        public enum ONEOFFFLAGS : uint
        {
            /// <summary>
            /// No flags.
            /// </summary>
            Default = 0,

            /// <summary>
            /// Indicates only ANSI or Unicode (per the MAPI_UNICODE flag) string properties are present in the entry identifier and MAPI should not generate corresponding properties for the missing set of strings (either Unicode or ANSI, whichever is not set)
            /// </summary>
            NoRichInfo = 0x00000001,

            /// <summary>
            /// Indicates the entry identifier has all strings in Unicode format.
            /// </summary>
            Unicode = 0x00008000,
        }

        /// <summary>
        /// value points to a native entry ID: four flag bytes followed by data. size is the total
        /// byte count, including those four bytes. The base class copies size minus 4 bytes into
        /// ab.
        /// </summary>
        internal unsafe ONEOFFENTRYID(MAPI33.INTERNALS.ENTRYID* value, UInt32 size)
            : base(value, size)
        {
        }
    }

    /// <summary>
    /// The entry ID format for all custom and nonlocal types of address book entries.
    /// </summary>
    [Serializable()]
    [MiscellaneousBits(1)]
    public class ABENTRYID : ENTRYID
    {
        /// <summary>
        /// Same layout rule as the base class: size must be at least 4 and must cover the bytes
        /// behind value.
        /// </summary>
        internal unsafe ABENTRYID(MAPI33.INTERNALS.ENTRYID* value, UInt32 size) : base(value, size) { }

        /// <summary>
        /// Specifies which version of the entry identifier is contained or has been requested.
        /// </summary>
        public enum VERSIONS : uint
        {
            /// <summary>
            /// Specifies the entry identifier is an EMS RecipStore entry identifier. 
            /// EMS RecipStore entry identifiers are not the same size as or identical
            /// to current entry identifiers. MAPI 1.0 message user interface functions
            /// default to creating version 2 entry identifiers; these functions return version 1 entry
            /// identifiers only if the calling application specifies the MAPI_EMS_ABENTRYIDS flag.
            /// </summary>
            EmsVersion = 1,

            /// <summary>
            /// Specifies the entry identifier is in the new format, for all custom and non-local types of objects.
            /// </summary>
            NewObjEidVersion = 2,
        }
    }

    /// <summary>
    /// The entry ID format for custom and non-local types of address book entries for a user.
    /// </summary>
    [Serializable()]
    [MiscellaneousBits(1)]
    public class ABUSERENTRYID : ABENTRYID
    {
        /// <summary>
        /// All parsing and copying happens in the ENTRYID base class.
        /// </summary>
        internal unsafe ABUSERENTRYID(MAPI33.INTERNALS.ENTRYID* value, UInt32 size) : base(value, size) { }
    }

    /// <summary>
    /// The entry ID format for custom and non-local types of address book
    /// entries for a user that must continue to resolve the same entry
    /// after a directory synchronization.
    /// </summary>
    [Serializable()]
    [MiscellaneousBits(1)]
    public class ABUSERPERMANENTENTRYID : ABENTRYID
    {
        /// <summary>
        /// All parsing and copying happens in the ENTRYID base class.
        /// </summary>
        internal unsafe ABUSERPERMANENTENTRYID(MAPI33.INTERNALS.ENTRYID* value, UInt32 size) : base(value, size) { }
    }

    /// <summary>
    /// The entry ID format for objects that reside in the local message store.
    /// </summary>
    [Serializable()]
    [MiscellaneousBits(1)]
    public class LTNONPRIVATEENTRYID : ENTRYID
    {
        /// <summary>
        /// All parsing and copying happens in the ENTRYID base class.
        /// </summary>
        internal unsafe LTNONPRIVATEENTRYID(MAPI33.INTERNALS.ENTRYID* value, UInt32 size) : base(value, size) { }

        /// <summary>
        /// Comuter long ID, is an 18-byte data structure serving the same purpose for
        /// non-private records as the LTID does for private records.
        /// </summary>
        public byte[] Ltid
        {
            // Returns a new 24-byte array on each call. Bytes 0 to 17 are ab[18..35] and bytes 18
            // to 23 stay zero. ab must hold at least 36 bytes, or Array.Copy throws
            // ArgumentException.
            get
            {
                byte[] ret = new byte[24];
                ret.Initialize();
                Array.Copy(this.ab, 18, ret, 0, 18);
                return ret;
            }
        }
    }

    /// <summary>
    /// The entry ID format for objects from non-OST information stores.
    /// </summary>
    [Serializable()]
    [MiscellaneousBits(1)]
    public class MDBENTRYID : ENTRYID
    {
        /// <summary>
        /// All parsing and copying happens in the ENTRYID base class.
        /// </summary>
        internal unsafe MDBENTRYID(MAPI33.INTERNALS.ENTRYID* value, UInt32 size) : base(value, size) { }
    }

    /// <summary>
    /// The entry ID format for objects that reside in a non-OST message store ( <see cref="MDBENTRYID" />)
    /// and are of the class IPM.PrivateFolderAssociated.
    /// </summary>
    [Serializable()]
    [MiscellaneousBits(1)]
    public class PRIVATESTOREENTRYID : MDBENTRYID
    {
        /// <summary>
        /// All parsing and copying happens in the ENTRYID base class.
        /// </summary>
        internal unsafe PRIVATESTOREENTRYID(MAPI33.INTERNALS.ENTRYID* value, UInt32 size) : base(value, size) { }
    }
}
