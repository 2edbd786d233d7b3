// Stand-in for the missing part of the MAPI33 library: the native MAPI structures that the MAPI33 part's
// code takes pointers to. Layouts follow the MAPI headers; nothing native is called on Linux.
using System;
using System.Runtime.InteropServices;

namespace MAPI33.INTERNALS
{
	public struct ENTRYID { public byte abFlags0, abFlags1, abFlags2, abFlags3; public byte ab; }
}

namespace __MAPI33__INTERNALS__
{
	/// <summary>
	/// The Windows GUID declares Data4 as eight separate bytes. One ulong fills the same eight
	/// bytes, but read as a number it depends on the machine's byte order.
	/// </summary>
	public struct _GUID { public uint Data1; public ushort Data2, Data3; public ulong Data4; }
	public unsafe struct _SBinary { public uint cb; public byte* lpb; }
	public unsafe struct _SGuidArray { public uint cValues; public _GUID* lpguid; }
	public unsafe struct _SMVArray { public uint cValues; public void* lp; }
	public unsafe struct _SBinaryArray { public uint cValues; public _SBinary* lpbin; }
	/// <summary>
	/// MAPI's union has more members, among them currency, time and one typed array for each
	/// multi-valued type. Here every multi-valued array shares the untyped _SMVArray, whose count
	/// and pointer sit where each typed array keeps them.
	/// </summary>
	[StructLayout(LayoutKind.Explicit)]
	public unsafe struct _PV
	{
		[FieldOffset(0)] public short i;
		[FieldOffset(0)] public int l;
		[FieldOffset(0)] public int x;
		[FieldOffset(0)] public ushort b;
		[FieldOffset(0)] public float flt;
		[FieldOffset(0)] public double dbl;
		[FieldOffset(0)] public long li;
		[FieldOffset(0)] public int err;
		[FieldOffset(0)] public sbyte* lpszA;
		[FieldOffset(0)] public char* lpszW;
		[FieldOffset(0)] public _GUID* lpguid;
		[FieldOffset(0)] public _SBinary bin;
		[FieldOffset(0)] public _SGuidArray MVguid;
		[FieldOffset(0)] public _SMVArray MV;
	}
	public struct _SPropValue { public uint ulPropTag; public uint dwAlignPad; public _PV Value; }
	public unsafe struct _SRow { public uint ulAdrEntryPad; public uint cValues; public _SPropValue* lpProps; }
	public unsafe struct _NEWMAIL_NOTIFICATION { public uint cbEntryID; public MAPI33.INTERNALS.ENTRYID* lpEntryID; public uint cbParentID; public MAPI33.INTERNALS.ENTRYID* lpParentID; public uint ulFlags; public sbyte* lpszMessageClass; public uint ulMessageFlags; }
	public unsafe struct _TABLE_NOTIFICATION { public uint ulTableEvent; public int hResult; public _SPropValue propIndex; public _SPropValue propPrior; public _SRow row; }
	public unsafe struct _STATUS_OBJECT_NOTIFICATION { public uint cbEntryID; public MAPI33.INTERNALS.ENTRYID* lpEntryID; public uint cValues; public _SPropValue* lpPropVals; }
	/// <summary>
	/// MAPI's notification union also holds error, object and extended notifications. Only three
	/// kinds are declared here.
	/// </summary>
	[StructLayout(LayoutKind.Explicit)]
	public struct _NOTIFICATION_INFO
	{
		[FieldOffset(0)] public _NEWMAIL_NOTIFICATION newMail;
		[FieldOffset(0)] public _TABLE_NOTIFICATION tab;
		[FieldOffset(0)] public _STATUS_OBJECT_NOTIFICATION statObj;
	}
	public struct _NOTIFICATION { public uint ulEventType; public uint ulAlignPad; public _NOTIFICATION_INFO info; }
	public unsafe struct _ReadState { public uint cbSourceKey; public byte* pbSourceKey; public uint ulFlags; }

	// Opaque native objects and structures, used only through pointers.
	public struct _MAPIERROR { } public struct _SRowSet { } public struct _ADRLIST { } public struct _SSortOrderSet { }
	public struct _SRestriction { } public struct _SAndRestriction { } public struct _SOrRestriction { } public struct _SNotRestriction { }
	public struct _SContentRestriction { } public struct _SPropertyRestriction { } public struct _SComparePropsRestriction { }
	public struct _SBitMaskRestriction { } public struct _SSizeRestriction { } public struct _SExistRestriction { }
	public struct _SSubRestriction { } public struct _SCommentRestriction { } public struct _action { } public struct _actions { }
	public struct _SID_IDENTIFIER_AUTHORITY { } public struct _HANDLEless { } public struct HINSTANCE__ { }
	public struct IUnknown { } public struct IMessage { } public struct IStream { } public struct IStorage { } public struct IMsgStore { }
	public struct IMAPISession { } public struct IAddrBook { } public struct IProfAdmin { } public struct ITnef { } public struct IMalloc { }
	public struct CallbackUnmanagedStub { } public struct ExchangeImportContentsChangesUnmanagedStub { }

	public abstract class MAPIContainer { [Flags] public enum FLAGS : uint { Default = 0, BestAccess = 0x10, Modify = 1, DeferredErrors = 8, ShowSoftDeletes = 2, SearchForeground = 0x1000, Unicode = 0x80000000 } }
	public abstract class MAPISession { [Flags] public enum FLAGS : uint { Default = 0, DefaultStore = 1, BestAccess = 0x10, DeferredErrors = 8, MdbOpenMsgNoBlock = 0x20, NoMail = 0x8000, MdbNoMail = 0x80, Modify = 1 } }

	/// <summary>Managed side of a callback object handed to native code.</summary>
	internal abstract class CallbackManagedStub
	{
		internal object original;
		internal Delegate[] vmt = new Delegate[16];
		internal CallbackManagedStub(object orig) { original = orig; }
		internal unsafe CallbackUnmanagedStub* Stub() => null;
	}
}
