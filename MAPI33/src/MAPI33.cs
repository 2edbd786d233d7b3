using System;
using System.Collections;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Reflection;
using System.DirectoryServices;

[assembly: System.Reflection.AssemblyVersionAttribute("5.2.2602.24087")]

namespace MAPI33
{
	namespace MapiTypes
	{
		/// <summary>
		/// Binary property value kept as a managed byte array and copied to and from native memory,
		/// with no shared buffer in either direction.
		/// </summary>
		[Serializable]
		public partial class MapiBinary: Value
		{
			public System.Byte[] Value;
			public MapiBinary( System.Byte[] Value) : base(Tags.PT_BINARY)
			{
				this.Value = Value;
			}
			internal unsafe MapiBinary( __MAPI33__INTERNALS__._SPropValue* value) : base(value)
			{
				// The array is sized from the native count, so a zero count yields an empty array
				// rather than null; the copy is skipped in that case so a null native pointer is
				// never read.
				this.Value = new System.Byte[value->Value.bin.cb];
				if (this.Value == null)
				{
					throw new System.OutOfMemoryException();
				}
				if (value->Value.bin.cb > 0)
				{
					IntPtr TempPtr0 = new System.IntPtr((void*)value->Value.bin.lpb);
					System.Runtime.InteropServices.Marshal.Copy( TempPtr0,  this.Value ,0, (int)value->Value.bin.cb);
				}
			}
			internal unsafe override void ToNative( __MAPI33__INTERNALS__._SPropValue* value, void* LastAllocatedBuffer)
			{
				base.ToNative(value, LastAllocatedBuffer);
				int* NativeBuffer;
				// The 32-bit pointer slot is reached through an int*, so this layout assumes a
				// 32-bit process; the slot is zeroed first so a failed allocation leaves zero
				// behind for the check below.
				NativeBuffer = (int*)&value->Value.bin.lpb;
				(*NativeBuffer) = 0;
				// The block is chained to LastAllocatedBuffer, so it is released together with the
				// parent buffer and must never be freed on its own.
				Module.MAPIAllocateMore((uint)this.Value.Length, LastAllocatedBuffer, (void**)NativeBuffer);
				uint Buffer;
				Buffer = (uint)(*NativeBuffer);
				if (Buffer == 0)
				{
					throw new System.OutOfMemoryException();
				}
				// The count is written only after the allocation succeeds, so a failed allocation
				// never leaves a nonzero count paired with a zero pointer.
				value->Value.bin.cb = (uint)this.Value.Length;
				// An empty array still allocates a zero-length block and copies nothing, so a zero
				// count with a nonzero pointer is valid output.
				IntPtr TempPtr0 = new System.IntPtr((void*)Buffer);
				System.Runtime.InteropServices.Marshal.Copy( this.Value ,0, TempPtr0, this.Value.Length);
			}
			/// <summary>
			/// Compares by content, not by reference: two nulls are equal, null and non-null are
			/// not, and otherwise lengths and every byte must match. A non-null instance whose
			/// Value is null throws here.
			/// </summary>
			public static bool operator == ( MapiBinary left,  MapiBinary right)
			{
				if ((object)left == null)
				{
					if ((object)right == null)
					{
						return true;
					}
					return false;
				}
				if ((object)right == null)
				{
					return false;
				}
				if (left.Value.Length != right.Value.Length)
				{
					return false;
				}
				for (System.Int32 Index = 0; Index < right.Value.Length; Index++)
				{
					if (left.Value[Index] != right.Value[Index])
					{
						return false;
					}
				}
				return true;
			}
			/// <summary>
			/// Same content comparison against a bare byte array, so a MapiBinary holding {1,2}
			/// equals new byte[] {1,2}.
			/// </summary>
			public static bool operator == ( MapiBinary left,  System.Byte[] right)
			{
				if ((object)left == null)
				{
					if ((object)right == null)
					{
						return true;
					}
					return false;
				}
				if ((object)right == null)
				{
					return false;
				}
				if (left.Value.Length != right.Length)
				{
					return false;
				}
				for (System.Int32 Index = 0; Index < right.Length; Index++)
				{
					if (left.Value[Index] != right[Index])
					{
						return false;
					}
				}
				return true;
			}
			public static bool operator != ( MapiBinary left,  MapiBinary right)
			{
				return ! (left == right);
			}
			public static bool operator != ( MapiBinary left,  System.Byte[] right)
			{
				return ! (left == right);
			}
		} // End Of Class MapiBinary
		/// <summary>
		/// File handle property value carried as a 32-bit integer by its base class.
		/// </summary>
		[Serializable]
		public class MapiFileHandle: MapiInt32
		{
			internal unsafe MapiFileHandle( __MAPI33__INTERNALS__._SPropValue* value) : base(value)
			{
			}
		} // End Of Class MapiFileHandle
		/// <summary>
		/// File extended-attribute property value; it stores and marshals its bytes exactly as
		/// MapiBinary does, under a different property type.
		/// </summary>
		[Serializable]
		public class MapiFileEa: Value
		{
			public System.Byte[] Value;
			public MapiFileEa( System.Byte[] Value) : base(Tags.PT_FILE_EA)
			{
				this.Value = Value;
			}
			internal unsafe MapiFileEa( __MAPI33__INTERNALS__._SPropValue* value) : base(value)
			{
				this.Value = new System.Byte[value->Value.bin.cb];
				if (this.Value == null)
				{
					throw new System.OutOfMemoryException();
				}
				if (value->Value.bin.cb > 0)
				{
					IntPtr TempPtr0 = new System.IntPtr((void*)value->Value.bin.lpb);
					System.Runtime.InteropServices.Marshal.Copy( TempPtr0,  this.Value ,0, (int)value->Value.bin.cb);
				}
			}
			/// <summary>
			/// Same allocation and copy sequence as MapiBinary, writing into the shared bin member
			/// of the native value.
			/// </summary>
			internal unsafe override void ToNative( __MAPI33__INTERNALS__._SPropValue* value, void* LastAllocatedBuffer)
			{
				base.ToNative(value, LastAllocatedBuffer);
				int* NativeBuffer;
				NativeBuffer = (int*)&value->Value.bin.lpb;
				(*NativeBuffer) = 0;
				Module.MAPIAllocateMore((uint)this.Value.Length, LastAllocatedBuffer, (void**)NativeBuffer);
				uint Buffer;
				Buffer = (uint)(*NativeBuffer);
				if (Buffer == 0)
				{
					throw new System.OutOfMemoryException();
				}
				value->Value.bin.cb = (uint)this.Value.Length;
				IntPtr TempPtr0 = new System.IntPtr((void*)Buffer);
				System.Runtime.InteropServices.Marshal.Copy( this.Value ,0, TempPtr0, this.Value.Length);
			}
			/// <summary>
			/// Content equality with the same null rules as MapiBinary.
			/// </summary>
			public static bool operator == ( MapiFileEa left,  MapiFileEa right)
			{
				if ((object)left == null)
				{
					if ((object)right == null)
					{
						return true;
					}
					return false;
				}
				if ((object)right == null)
				{
					return false;
				}
				if (left.Value.Length != right.Value.Length)
				{
					return false;
				}
				for (System.Int32 Index = 0; Index < right.Value.Length; Index++)
				{
					if (left.Value[Index] != right.Value[Index])
					{
						return false;
					}
				}
				return true;
			}
			public static bool operator == ( MapiFileEa left,  System.Byte[] right)
			{
				if ((object)left == null)
				{
					if ((object)right == null)
					{
						return true;
					}
					return false;
				}
				if ((object)right == null)
				{
					return false;
				}
				if (left.Value.Length != right.Length)
				{
					return false;
				}
				for (System.Int32 Index = 0; Index < right.Length; Index++)
				{
					if (left.Value[Index] != right[Index])
					{
						return false;
					}
				}
				return true;
			}
			public static bool operator != ( MapiFileEa left,  MapiFileEa right)
			{
				return ! (left == right);
			}
			public static bool operator != ( MapiFileEa left,  System.Byte[] right)
			{
				return ! (left == right);
			}
		} // End Of Class MapiFileEa
		/// <summary>
		/// Restriction property value; the native form points to a separately allocated restriction
		/// structure.
		/// </summary>
		[Serializable]
		public class MapiRestriction: Value
		{
			public MAPI33.MapiRestrictions.Restriction Value;
			public MapiRestriction( MAPI33.MapiRestrictions.Restriction Value) : base(Tags.PT_SRESTRICTION)
			{
				this.Value = Value;
			}
			internal unsafe MapiRestriction( __MAPI33__INTERNALS__._SPropValue* value) : base(value)
			{
				this.Value = MapiRestrictions.MapiRestriction.ToRestriction(value->Value.x);
			}
			internal unsafe override void ToNative( __MAPI33__INTERNALS__._SPropValue* value, void* LastAllocatedBuffer)
			{
				base.ToNative(value, LastAllocatedBuffer);
				int* NativeBuffer;
				// The union member is used as a 32-bit pointer slot and zeroed so a failed
				// allocation can be detected.
				NativeBuffer = &value->Value.x;
				(*NativeBuffer) = 0;
				// Sixteen bytes are reserved for the top-level native restriction, chained to the
				// parent buffer; its contents are filled by the restriction's own ToNative, which
				// may chain more blocks to the same parent.
				Module.MAPIAllocateMore((uint)16, LastAllocatedBuffer, (void**)NativeBuffer);
				uint Buffer;
				Buffer = (uint)(*NativeBuffer);
				if (Buffer == 0)
				{
					throw new System.OutOfMemoryException();
				}
				this.Value.ToNative(Buffer, LastAllocatedBuffer);
			}
		} // End Of Class MapiRestriction
		/// <summary>
		/// Rule actions property value; the native form points to a separately allocated actions
		/// header.
		/// </summary>
		[Serializable]
		public class MapiActions: Value
		{
			public MAPI33.MapiRuleActions.Actions Value;
			public MapiActions( MAPI33.MapiRuleActions.Actions Value) : base(Tags.PT_ACTIONS)
			{
				this.Value = Value;
			}
			internal unsafe MapiActions( __MAPI33__INTERNALS__._SPropValue* value) : base(value)
			{
				this.Value = MapiRuleActions.MapiActions.ToActions(value->Value.x);
			}
			internal unsafe override void ToNative( __MAPI33__INTERNALS__._SPropValue* value, void* LastAllocatedBuffer)
			{
				base.ToNative(value, LastAllocatedBuffer);
				int* NativeBuffer;
				NativeBuffer = &value->Value.x;
				(*NativeBuffer) = 0;
				// Twelve bytes are reserved for the top-level native actions header, chained to
				// the parent buffer and filled by the actions object itself.
				Module.MAPIAllocateMore((uint)12, LastAllocatedBuffer, (void**)NativeBuffer);
				uint Buffer;
				Buffer = (uint)(*NativeBuffer);
				if (Buffer == 0)
				{
					throw new System.OutOfMemoryException();
				}
				this.Value.ToNative(Buffer, LastAllocatedBuffer);
			}
		} // End Of Class MapiActions
		/// <summary>
		/// The multi-valued array classes below only carry managed arrays and enumerate them;
		/// enumeration throws if Value is null.
		/// </summary>
		[Serializable]
		public partial class MapiInt16Array: Value, System.Collections.IEnumerable
		{
			public System.Int16[] Value;
			public MapiInt16Array( System.Int16[] Value) : base(Tags.PT_MV_I2)
			{
				this.Value = Value;
			}
			public virtual System.Collections.IEnumerator GetEnumerator()
			{
				return this.Value.GetEnumerator();
			}
		} // End Of Class MapiInt16Array
		[Serializable]
		public partial class MapiInt32Array: Value, System.Collections.IEnumerable
		{
			public System.Int32[] Value;
			public MapiInt32Array( System.Int32[] Value) : base(Tags.PT_MV_LONG)
			{
				this.Value = Value;
			}
			public virtual System.Collections.IEnumerator GetEnumerator()
			{
				return this.Value.GetEnumerator();
			}
		} // End Of Class MapiInt32Array
		[Serializable]
		public partial class MapiSingleArray: Value, System.Collections.IEnumerable
		{
			public System.Single[] Value;
			public MapiSingleArray( System.Single[] Value) : base(Tags.PT_MV_R4)
			{
				this.Value = Value;
			}
			public virtual System.Collections.IEnumerator GetEnumerator()
			{
				return this.Value.GetEnumerator();
			}
		} // End Of Class MapiSingleArray
		[Serializable]
		public partial class MapiDoubleArray: Value, System.Collections.IEnumerable
		{
			public System.Double[] Value;
			public MapiDoubleArray( System.Double[] Value) : base(Tags.PT_MV_DOUBLE)
			{
				this.Value = Value;
			}
			public virtual System.Collections.IEnumerator GetEnumerator()
			{
				return this.Value.GetEnumerator();
			}
		} // End Of Class MapiDoubleArray
		[Serializable]
		public partial class MapiBinaryArray: Value, System.Collections.IEnumerable
		{
			public System.Array[] Value;
			public MapiBinaryArray( System.Array[] Value) : base(Tags.PT_MV_BINARY)
			{
				this.Value = Value;
			}
			public virtual System.Collections.IEnumerator GetEnumerator()
			{
				return this.Value.GetEnumerator();
			}
		} // End Of Class MapiBinaryArray
		[Serializable]
		public partial class MapiStringArray: Value, System.Collections.IEnumerable
		{
			public System.String[] Value;
			public MapiStringArray( System.String[] Value) : base(Tags.PT_MV_STRING8)
			{
				this.Value = Value;
			}
			public virtual System.Collections.IEnumerator GetEnumerator()
			{
				return this.Value.GetEnumerator();
			}
		} // End Of Class MapiStringArray
		[Serializable]
		public partial class MapiUnicodeArray: Value, System.Collections.IEnumerable
		{
			public System.String[] Value;
			public MapiUnicodeArray( System.String[] Value) : base(Tags.PT_MV_UNICODE)
			{
				this.Value = Value;
			}
			public virtual System.Collections.IEnumerator GetEnumerator()
			{
				return this.Value.GetEnumerator();
			}
		} // End Of Class MapiUnicodeArray
		/// <summary>
		/// Multi-valued GUID property; each element takes exactly 16 bytes in native memory, packed
		/// with no gaps.
		/// </summary>
		[Serializable]
		public class MapiGuidArray: Value, System.Collections.IEnumerable
		{
			public System.Guid[] Value;
			public MapiGuidArray( System.Guid[] Value) : base(Tags.PT_MV_CLSID)
			{
				this.Value = Value;
			}
			internal unsafe MapiGuidArray( __MAPI33__INTERNALS__._SPropValue* value) : base(value)
			{
				// Element n is read from lpguid plus n*16, so three GUIDs span bytes 0 to 47 of
				// the native block.
				this.Value = new System.Guid[value->Value.MVguid.cValues];
				int* NativeBuffer;
				NativeBuffer = (int*)&value->Value.MVguid.lpguid;
				uint memcount = 0;
				while (memcount < value->Value.MVguid.cValues)
				{
					this.Value[memcount] = MapiType.ToGuid((*NativeBuffer) + (int)(memcount*16));
					memcount++;
				}
			}
			internal unsafe override void ToNative( __MAPI33__INTERNALS__._SPropValue* value, void* LastAllocatedBuffer)
			{
				base.ToNative(value, LastAllocatedBuffer);
				// The count is written before the allocation, so after an out-of-memory throw the
				// native value already reports the new count.
				value->Value.MVguid.cValues = (uint)this.Value.Length;
				int* NativeBuffer;
				NativeBuffer = (int*)&value->Value.MVguid.lpguid;
				(*NativeBuffer) = 0;
				// Size is Length*16, for example 3 GUIDs need 48 bytes; an empty array requests
				// zero bytes.
				Module.MAPIAllocateMore((uint)(this.Value.Length*16), LastAllocatedBuffer, (void**)NativeBuffer);
				if ((*NativeBuffer) == 0)
				{
					throw new System.OutOfMemoryException();
				}
				uint Index;
				Index = 0;
				while (Index < value->Value.MVguid.cValues)
				{
					IntPtr TempPtr0 = new System.IntPtr((int)(Index*16) + (*NativeBuffer));
					// ToByteArray gives the 16-byte form in the same layout that the read side
					// takes apart.
					System.Runtime.InteropServices.Marshal.Copy( this.Value[(int)Index].ToByteArray() ,0, TempPtr0, 16);
					Index++;
				}
			}
			public virtual System.Collections.IEnumerator GetEnumerator()
			{
				return this.Value.GetEnumerator();
			}
		} // End Of Class MapiGuidArray
		[Serializable]
		public partial class MapiInt64Array: Value, System.Collections.IEnumerable
		{
			public System.Int64[] Value;
			public MapiInt64Array( System.Int64[] Value) : base(Tags.PT_MV_I8)
			{
				this.Value = Value;
			}
			public virtual System.Collections.IEnumerator GetEnumerator()
			{
				return this.Value.GetEnumerator();
			}
		} // End Of Class MapiInt64Array
	} // End Of Namespace MapiTypes
///<summary>
/// Abstract class that forms the base of the Extended MAPI functions.
/// </summary>
	public abstract partial class MAPI
	{
		/// <summary>
		/// Abstract class; the empty constructor only lets derived classes be created.
		/// </summary>
		public MAPI()
		{
		}
		/// <summary>
		/// Ends the process-wide MAPI subsystem; wrapped objects should not be used after this.
		/// </summary>
		public static void Uninitialize()
		{
			Module.MAPIUninitialize();
		}
		///<summary>
		/// MAPI Initialize flags
		///</summary>
		[System.FlagsAttribute()] public enum FLAGS: uint
		{
			/// <summary>
			/// The high bit asks for Unicode strings and may be combined with any other flag.
			/// </summary>
			Unicode = 0x80000000,
			///<summary>
			/// Combination of NewSession, ExplicitProfile and ForceDownload.
			///</summary>
			SimpleExplicit = 0x1012,
			///<summary>
			/// Combination of LogonUI, AllowOthers and ForceDownload.
			///</summary>
			SimpleDefault = 0x1009,
			///<summary>
			/// Do not present a logon prompt to the user if there is no session in progress.
			/// Instead, log the user on with the default profile.
			/// Do not combine MAPI_NO_MAIL and MAPI_USE_DEFAULT.
			///</summary>
			UseDefaultProfile = 0x40,
			///<summary>
			/// Always use a five-second time-out when waiting for network response.
			///</summary>
			TimeoutShort = 0x100000,
			///<summary>
			/// Display a prompt for the password only.
			///</summary>
			PasswordUI = 0x20000,
			///<summary>
			/// Allow the use of a Windows NT service
			///</summary>
			NTService = 0x10000,
			///<summary>
			/// Suppress any notification of new Mail. Do not combine MAPI_NO_MAIL and MAPI_USE_DEFAULT.
			///</summary>
			NoMail = 0x8000,
			///<summary>
			/// Notify provider of Service Provider UI availability.
			/// If this flag is set, providers MAY unconditionally consider Service Provider UI available.
			/// If this flag is not set, providers MUST NOT request Service Provider UI.
			///</summary>
			ServiceUIAlways = 0x2000,
			///<summary>
			/// Attempt to download all of the user's messages before returning.
			///</summary>
			ForceDownload = 0x1000,
			///<summary>
			/// Log on with extended capabilities.
			///</summary>
			Extended = 0x00000020,
			///<summary>
			/// Use a specific profile for the session being started.
			/// In a MAPILogonEx call, the lpszProfileName parameter specifies the profile name.
			/// In an MAPIInitialize call, the ulMapiUID member of the MAPIINIT_0 structure specifies the profile name.
			///</summary>
			ExplicitProfile = 0x10,
			///<summary>
			/// If the session being started is already in progress with a different MAPI application,
			/// allow the function to complete successfully.
			/// A multiuser application that allows for concurrent access on different threads
			/// (for example, one thread checking mail and another sending it), must use this flag for each thread it starts.
			/// Otherwise, the second and subsequent calls for a session from a multiuser application
			/// would return an error of MAPI_E_MULTIPLE_USE.
			///</summary>
			AllowOthers = 0x8,
			///<summary>
			/// Start a new session. If this flag is not set and another MAPI application is using a session,
			/// the function returns the handle to that session.
			///</summary>
			NewSession = 0x2,
			///<summary>
			/// Display a dialog box that requests the user's name, password (if the typed name requires one),
			/// and the path to the mail file where the user's incoming messages are delivered.
			///</summary>
			LogonUI = 0x1,
			///<summary>
			/// No flags set.
			///</summary>
			Default = 0x0,
		}

		///<summary>
		/// MAPI Object Type Flags
		///</summary>
		public enum TYPE : uint
		{
			/// <summary>
			/// Numeric object type codes as reported by MAPI; the values are fixed by the native
			/// API, so they must not be renumbered.
			/// </summary>
			AddressBook = 0x00000002,
			MessageStore = 0x00000001,
			AddressBookContainer = 0x00000004,
			Message = 0x00000005,
			Folder = 0x00000003,
			Attachment = 0x00000007,
			Session = 0x0000000B,
			DistributionListRecipient = 0x00000008,
			ProfileSection = 0x00000009,
			IndividualRecipient = 0x00000006,
			StatusObject = 0x0000000A,
			FormInformation = 0x0000000C
		}
	} // End Of Class MAPI
} // End Of Namespace MAPI33

namespace __MAPI33__INTERNALS__
{
	///<summary>
	/// Base class for the wrappers of native MAPI objects.
	/// </summary>
	public abstract partial class Unknown : System.IDisposable
	{
		/// <summary>
		/// Fields shared with the rest of this partial class; inside holds the native object
		/// pointer.
		/// </summary>
		internal string trace;
		internal unsafe void* inside;

		/// <summary>
		/// The GC.SuppressFinalize call sits in finally so that even if Dispose(true) throws, the
		/// finalizer does not run release a second time.
		/// </summary>
		public virtual void Dispose()
		{
			try
			{
				this.Dispose(true);
			}
			finally
			{
				GC.SuppressFinalize(this);
			}
		}

		internal static System.Diagnostics.TraceSwitch ts;
	} // End Of Class Unknown
} // End Of Internal Namespace __MAPI33__INTERNALS__

namespace MAPI33
{
	/// <summary>
	/// Address entry holding a fixed number of property values, all null until assigned.
	/// </summary>
	[Serializable]
	public class ADRENTRY
	{
		public MapiTypes.Value[] PropVals;
		public ADRENTRY( int Count)
		{
			// Count sets the slot count; a negative count throws OverflowException.
			PropVals = new MapiTypes.Value[Count];
			if (PropVals == null)
			{
				throw new System.OutOfMemoryException();
			}
		}
	} // End Of Class ADRENTRY
	namespace WellKnownValues
	{
		///<summary>
		/// Class for Well Known GUIDs specified in MS-OXPROPS.
		/// </summary>
		public class MAPINAMEIDGUIDS
		{
			public static System.Byte[] PS_MAPI;
			public static System.Byte[] PS_PUBLIC_STRINGS;
			public static System.Byte[] PS_ROUTING_EMAIL_ADDRESSES;
			public static System.Byte[] PS_ROUTING_ADDRTYPE;
			public static System.Byte[] PS_ROUTING_DISPLAY_NAME;
			public static System.Byte[] PS_ROUTING_ENTRYID;
			public static System.Byte[] PS_ROUTING_SEARCH_KEY;
			/// <summary>
			/// Each identifier is a 16-byte array in native GUID byte order, so it can be copied
			/// straight into native memory.
			/// </summary>
			static MAPINAMEIDGUIDS()
			{
				System.Byte[] PS_MAPI = new System.Byte[(int)16];
				// The array is published to the static field before its bytes are filled; the type
				// initializer finishes before other code can read it.
				PS_MAPI.Initialize();
				MAPINAMEIDGUIDS.PS_MAPI = PS_MAPI;
				PS_MAPI[0] = 0x28;
				PS_MAPI[1] = 0x03;
				PS_MAPI[2] = 0x02;
				PS_MAPI[3] = 0x00;
				PS_MAPI[4] = 0x00;
				PS_MAPI[5] = 0x00;
				PS_MAPI[6] = 0x00;
				PS_MAPI[7] = 0x00;
				PS_MAPI[8] = 0xc0;
				PS_MAPI[9] = 0x00;
				PS_MAPI[10] = 0x00;
				PS_MAPI[11] = 0x00;
				PS_MAPI[12] = 0x00;
				PS_MAPI[13] = 0x00;
				PS_MAPI[14] = 0x00;
				PS_MAPI[15] = 0x46;
				System.Byte[] PS_PUBLIC_STRINGS = new System.Byte[(int)16];
				PS_PUBLIC_STRINGS.Initialize();
				MAPINAMEIDGUIDS.PS_PUBLIC_STRINGS = PS_PUBLIC_STRINGS;
				PS_PUBLIC_STRINGS[0] = 0x29;
				PS_PUBLIC_STRINGS[1] = 0x03;
				PS_PUBLIC_STRINGS[2] = 0x02;
				PS_PUBLIC_STRINGS[3] = 0x00;
				PS_PUBLIC_STRINGS[4] = 0x00;
				PS_PUBLIC_STRINGS[5] = 0x00;
				PS_PUBLIC_STRINGS[6] = 0x00;
				PS_PUBLIC_STRINGS[7] = 0x00;
				PS_PUBLIC_STRINGS[8] = 0xc0;
				PS_PUBLIC_STRINGS[9] = 0x00;
				PS_PUBLIC_STRINGS[10] = 0x00;
				PS_PUBLIC_STRINGS[11] = 0x00;
				PS_PUBLIC_STRINGS[12] = 0x00;
				PS_PUBLIC_STRINGS[13] = 0x00;
				PS_PUBLIC_STRINGS[14] = 0x00;
				PS_PUBLIC_STRINGS[15] = 0x46;
				System.Byte[] PS_ROUTING_EMAIL_ADDRESSES = new System.Byte[(int)16];
				PS_ROUTING_EMAIL_ADDRESSES.Initialize();
				MAPINAMEIDGUIDS.PS_ROUTING_EMAIL_ADDRESSES = PS_ROUTING_EMAIL_ADDRESSES;
				PS_ROUTING_EMAIL_ADDRESSES[0] = 0x80;
				PS_ROUTING_EMAIL_ADDRESSES[1] = 0x03;
				PS_ROUTING_EMAIL_ADDRESSES[2] = 0x02;
				PS_ROUTING_EMAIL_ADDRESSES[3] = 0x00;
				PS_ROUTING_EMAIL_ADDRESSES[4] = 0x00;
				PS_ROUTING_EMAIL_ADDRESSES[5] = 0x00;
				PS_ROUTING_EMAIL_ADDRESSES[6] = 0x00;
				PS_ROUTING_EMAIL_ADDRESSES[7] = 0x00;
				PS_ROUTING_EMAIL_ADDRESSES[8] = 0xc0;
				PS_ROUTING_EMAIL_ADDRESSES[9] = 0x00;
				PS_ROUTING_EMAIL_ADDRESSES[10] = 0x00;
				PS_ROUTING_EMAIL_ADDRESSES[11] = 0x00;
				PS_ROUTING_EMAIL_ADDRESSES[12] = 0x00;
				PS_ROUTING_EMAIL_ADDRESSES[13] = 0x00;
				PS_ROUTING_EMAIL_ADDRESSES[14] = 0x00;
				PS_ROUTING_EMAIL_ADDRESSES[15] = 0x46;
				System.Byte[] PS_ROUTING_ADDRTYPE = new System.Byte[(int)16];
				PS_ROUTING_ADDRTYPE.Initialize();
				MAPINAMEIDGUIDS.PS_ROUTING_ADDRTYPE = PS_ROUTING_ADDRTYPE;
				PS_ROUTING_ADDRTYPE[0] = 0x81;
				PS_ROUTING_ADDRTYPE[1] = 0x03;
				PS_ROUTING_ADDRTYPE[2] = 0x02;
				PS_ROUTING_ADDRTYPE[3] = 0x00;
				PS_ROUTING_ADDRTYPE[4] = 0x00;
				PS_ROUTING_ADDRTYPE[5] = 0x00;
				PS_ROUTING_ADDRTYPE[6] = 0x00;
				PS_ROUTING_ADDRTYPE[7] = 0x00;
				PS_ROUTING_ADDRTYPE[8] = 0xc0;
				PS_ROUTING_ADDRTYPE[9] = 0x00;
				PS_ROUTING_ADDRTYPE[10] = 0x00;
				PS_ROUTING_ADDRTYPE[11] = 0x00;
				PS_ROUTING_ADDRTYPE[12] = 0x00;
				PS_ROUTING_ADDRTYPE[13] = 0x00;
				PS_ROUTING_ADDRTYPE[14] = 0x00;
				PS_ROUTING_ADDRTYPE[15] = 0x46;
				System.Byte[] PS_ROUTING_DISPLAY_NAME = new System.Byte[(int)16];
				PS_ROUTING_DISPLAY_NAME.Initialize();
				MAPINAMEIDGUIDS.PS_ROUTING_DISPLAY_NAME = PS_ROUTING_DISPLAY_NAME;
				PS_ROUTING_DISPLAY_NAME[0] = 0x82;
				PS_ROUTING_DISPLAY_NAME[1] = 0x03;
				PS_ROUTING_DISPLAY_NAME[2] = 0x02;
				PS_ROUTING_DISPLAY_NAME[3] = 0x00;
				PS_ROUTING_DISPLAY_NAME[4] = 0x00;
				PS_ROUTING_DISPLAY_NAME[5] = 0x00;
				PS_ROUTING_DISPLAY_NAME[6] = 0x00;
				PS_ROUTING_DISPLAY_NAME[7] = 0x00;
				PS_ROUTING_DISPLAY_NAME[8] = 0xc0;
				PS_ROUTING_DISPLAY_NAME[9] = 0x00;
				PS_ROUTING_DISPLAY_NAME[10] = 0x00;
				PS_ROUTING_DISPLAY_NAME[11] = 0x00;
				PS_ROUTING_DISPLAY_NAME[12] = 0x00;
				PS_ROUTING_DISPLAY_NAME[13] = 0x00;
				PS_ROUTING_DISPLAY_NAME[14] = 0x00;
				PS_ROUTING_DISPLAY_NAME[15] = 0x46;
				System.Byte[] PS_ROUTING_ENTRYID = new System.Byte[(int)16];
				PS_ROUTING_ENTRYID.Initialize();
				MAPINAMEIDGUIDS.PS_ROUTING_ENTRYID = PS_ROUTING_ENTRYID;
				PS_ROUTING_ENTRYID[0] = 0x83;
				PS_ROUTING_ENTRYID[1] = 0x03;
				PS_ROUTING_ENTRYID[2] = 0x02;
				PS_ROUTING_ENTRYID[3] = 0x00;
				PS_ROUTING_ENTRYID[4] = 0x00;
				PS_ROUTING_ENTRYID[5] = 0x00;
				PS_ROUTING_ENTRYID[6] = 0x00;
				PS_ROUTING_ENTRYID[7] = 0x00;
				PS_ROUTING_ENTRYID[8] = 0xc0;
				PS_ROUTING_ENTRYID[9] = 0x00;
				PS_ROUTING_ENTRYID[10] = 0x00;
				PS_ROUTING_ENTRYID[11] = 0x00;
				PS_ROUTING_ENTRYID[12] = 0x00;
				PS_ROUTING_ENTRYID[13] = 0x00;
				PS_ROUTING_ENTRYID[14] = 0x00;
				PS_ROUTING_ENTRYID[15] = 0x46;
				System.Byte[] PS_ROUTING_SEARCH_KEY = new System.Byte[(int)16];
				PS_ROUTING_SEARCH_KEY.Initialize();
				MAPINAMEIDGUIDS.PS_ROUTING_SEARCH_KEY = PS_ROUTING_SEARCH_KEY;
				PS_ROUTING_SEARCH_KEY[0] = 0x84;
				PS_ROUTING_SEARCH_KEY[1] = 0x03;
				PS_ROUTING_SEARCH_KEY[2] = 0x02;
				PS_ROUTING_SEARCH_KEY[3] = 0x00;
				PS_ROUTING_SEARCH_KEY[4] = 0x00;
				PS_ROUTING_SEARCH_KEY[5] = 0x00;
				PS_ROUTING_SEARCH_KEY[6] = 0x00;
				PS_ROUTING_SEARCH_KEY[7] = 0x00;
				PS_ROUTING_SEARCH_KEY[8] = 0xc0;
				PS_ROUTING_SEARCH_KEY[9] = 0x00;
				PS_ROUTING_SEARCH_KEY[10] = 0x00;
				PS_ROUTING_SEARCH_KEY[11] = 0x00;
				PS_ROUTING_SEARCH_KEY[12] = 0x00;
				PS_ROUTING_SEARCH_KEY[13] = 0x00;
				PS_ROUTING_SEARCH_KEY[14] = 0x00;
				PS_ROUTING_SEARCH_KEY[15] = 0x46;
			}
		} // End Of Class MAPINAMEIDGUIDS
	} // End Of Namespace WellKnownValues
} // End Of Namespace MAPI33
