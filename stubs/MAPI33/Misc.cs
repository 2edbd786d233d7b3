// Stand-in for the missing part of the MAPI33 library: restrictions, rule actions, sort orders,
// the EDK helper functions, and the missing halves of the MAPI33 part's Helpers classes.
using System;
using System.Collections;
using System.DirectoryServices;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using MAPI33.MapiTypes;
using __MAPI33__INTERNALS__;

namespace MAPI33.MapiRestrictions
{
	/// <summary>A row filter; Match gets a row's value for a tag.</summary>
	[Serializable]
	public abstract class Restriction
	{
		internal abstract bool Match(Func<Tags, Value> get);
		/// <summary>
		/// This always throws, so no restriction is ever turned into the native restriction that
		/// MAPI calls take, as the library does.
		/// </summary>
		internal unsafe void ToNative(uint buffer, void* lastAllocatedBuffer) => throw new NotSupportedException("no native MAPI");
	}
	public abstract class MapiRestriction
	{
		/// <summary>
		/// This returns null for every native restriction, whereas the library builds the matching
		/// managed restriction.
		/// </summary>
		internal static Restriction ToRestriction(int native) => null;
	}
	[Serializable]
	public class Compare : Restriction
	{
		public enum TYPES : uint { Less = 0, LessOrEqual = 1, Greater = 2, GreaterOrEqual = 3, Equal = 4, NotEqual = 5, Like = 6 }
		public Tags Tag; public TYPES Type; public Value Value;
		public Compare(Tags tag, TYPES type, Value value) { Tag = tag; Type = type; Value = value; }
		/// <summary>
		/// The native constructors ignore their pointer and leave Tag, Type and Value at their
		/// defaults, whereas the library copies them from the native restriction.
		/// </summary>
		internal unsafe Compare(_SPropertyRestriction* r) { }
		internal unsafe Compare(_SComparePropsRestriction* r) { }
		internal unsafe Compare(_SSizeRestriction* r) { }
		internal override bool Match(Func<Tags, Value> get)
		{
			Value v = get(Tag);
			if (v is MapiError) return false;
			int c = v.Raw is IComparable a && !(v.Raw is byte[]) && v.Raw.GetType() == Value.Raw?.GetType() ? a.CompareTo(Value.Raw) : string.CompareOrdinal(v.ToString(), Value.ToString());
			switch (Type)
			{
				case TYPES.Less: return c < 0;
				case TYPES.LessOrEqual: return c <= 0;
				case TYPES.Greater: return c > 0;
				case TYPES.GreaterOrEqual: return c >= 0;
				case TYPES.NotEqual: return c != 0;
				// Like falls into this branch and is tested as plain equality, whereas MAPI's
				// RELOP_RE compares against a regular expression.
				default: return c == 0;
			}
		}
	}
	[Serializable]
	public class Content : Restriction
	{
		public enum TYPES : uint { FullString = 0, Substring = 1, Prefix = 2, IgnoreCase = 0x10000 }
		public TYPES Type; public Tags Tag; public Value Value;
		public Content(TYPES type, Tags tag, Value value) { Type = type; Tag = tag; Value = value; }
		internal unsafe Content(_SContentRestriction* r) { }
		internal override bool Match(Func<Tags, Value> get)
		{
			Value v = get(Tag);
			if (v is MapiError) return false;
			var cmp = (Type & TYPES.IgnoreCase) != 0 ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
			string have = v.ToString(), want = Value.ToString();
			switch (Type & (TYPES)3)
			{
				case TYPES.Substring: return have.IndexOf(want, cmp) >= 0;
				case TYPES.Prefix: return have.StartsWith(want, cmp);
				default: return string.Equals(have, want, cmp);
			}
		}
	}
	[Serializable]
	public class And : Restriction
	{
		public Restriction[] Restrictions;
		public And(Restriction[] restrictions) { Restrictions = restrictions; }
		internal unsafe And(_SAndRestriction* r) { }
		internal override bool Match(Func<Tags, Value> get) { foreach (Restriction r in Restrictions) if (!r.Match(get)) return false; return true; }
	}
	[Serializable]
	public class Or : Restriction
	{
		public Restriction[] Restrictions;
		public Or(Restriction[] restrictions) { Restrictions = restrictions; }
		internal unsafe Or(_SOrRestriction* r) { }
		internal override bool Match(Func<Tags, Value> get) { foreach (Restriction r in Restrictions) if (r.Match(get)) return true; return false; }
	}
	[Serializable]
	public class Not : Restriction
	{
		public Restriction Restriction;
		public Not(Restriction restriction) { Restriction = restriction; }
		internal unsafe Not(_SNotRestriction* r) { }
		internal override bool Match(Func<Tags, Value> get) => !Restriction.Match(get);
	}
	[Serializable]
	public class Exist : Restriction
	{
		public Tags Tag;
		public Exist(Tags tag) { Tag = tag; }
		internal unsafe Exist(_SExistRestriction* r) { }
		internal override bool Match(Func<Tags, Value> get) => !(get(Tag) is MapiError);
	}
	/// <summary>
	/// BitMask, Sub and Comment match every row here, whereas MAPI tests the masked bits of a
	/// property, the rows of a subobject such as recipients or attachments, and the restriction
	/// that a comment restriction carries.
	/// </summary>
	[Serializable] public class BitMask : Restriction { internal unsafe BitMask(_SBitMaskRestriction* r) { } internal override bool Match(Func<Tags, Value> get) => true; }
	[Serializable] public class Sub : Restriction { internal unsafe Sub(_SSubRestriction* r) { } internal override bool Match(Func<Tags, Value> get) => true; }
	[Serializable] public class Comment : Restriction { internal unsafe Comment(_SCommentRestriction* r) { } internal override bool Match(Func<Tags, Value> get) => true; }
}

namespace MAPI33.MapiRuleActions
{
	[Serializable]
	public abstract class Action { internal unsafe Action(_action* a) { } }
	[Serializable]
	public class Actions
	{
		public Action[] Action;
		public Actions(uint count) { Action = new Action[count]; }
		/// <summary>
		/// This always throws, and ToActions below returns null, so rule actions never cross to or
		/// from native MAPI here.
		/// </summary>
		internal unsafe void ToNative(uint buffer, void* lastAllocatedBuffer) => throw new NotSupportedException("no native MAPI");
	}
	public abstract class MapiActions { internal static Actions ToActions(int native) => null; }
	[Serializable] public class Move : Action { internal unsafe Move(_action* a) : base(a) { } }
	[Serializable] public class Copy : Action { internal unsafe Copy(_action* a) : base(a) { } }
	[Serializable] public class Reply : Action { internal unsafe Reply(_action* a) : base(a) { } }
	[Serializable] public class OofReply : Action { internal unsafe OofReply(_action* a) : base(a) { } }
	[Serializable] public class DeferAction : Action { internal unsafe DeferAction(_action* a) : base(a) { } }
	[Serializable] public class Bounce : Action { internal unsafe Bounce(_action* a) : base(a) { } }
	[Serializable] public class Forward : Action { internal unsafe Forward(_action* a) : base(a) { } }
	[Serializable] public class Delegate : Action { internal unsafe Delegate(_action* a) : base(a) { } }
	[Serializable] public class Tag : Action { internal unsafe Tag(_action* a) : base(a) { } }
	[Serializable] public class Delete : Action { internal unsafe Delete(_action* a) : base(a) { } }
	[Serializable] public class MarkAsRead : Action { internal unsafe MarkAsRead(_action* a) : base(a) { } }
}

namespace MAPI33
{
	public abstract class SortOrder { public enum TYPE : uint { Ascend = 0, Descend = 1, Combine = 2, CategMax = 4, CategMin = 8 } public Tags Tag; public TYPE Order; }
	[Serializable]
	public class SortOrderSet
	{
		public struct Segment { public Tags Tag; public SortOrder.TYPE Order; }
		public uint Categories, Expanded;
		public Segment[] Segments;
		public SortOrderSet(int count) { Segments = new Segment[count]; }
	}

	public interface IIExchangeImportChanges
	{
		Error GetLastError(Error Result, out MAPIERROR MAPIError);
	}

}

namespace MAPI33.WellKnownValues
{
	internal static unsafe class MAPI32
	{
		/// <summary>
		/// Each block is a separate HGlobal block, and MAPIAllocateMore ignores parent, whereas in
		/// MAPI a block allocated with MAPIAllocateMore is linked to its parent and freed along
		/// with it.
		/// </summary>
		internal static int MAPIAllocateBuffer(uint size, void** buffer) { *buffer = (void*)Marshal.AllocHGlobal((int)size); return 0; }
		internal static int MAPIAllocateMore(uint size, void* parent, void** buffer) => MAPIAllocateBuffer(size, buffer);
	}
}

namespace MAPI33.Helpers
{
	public abstract partial class Property
	{
		public static Error Get(IMAPIProp prop, Tags tag, out Value value)
		{
			Error e = prop.GetProps(new[] { tag }, 0, out Value[] values);
			value = values?[0];
			return value is MapiError m ? m.Value : e;
		}
		public static Error Get(IMsgStore store, Tags tag, ref Value value) => Get((IMAPIProp)store, tag, out value);
		public static Error Get(IMAPIProp prop, MAPINAMEID name, out Value value)
		{
			value = null;
			Error e = Resolve(prop, name, false, out Tags tag);
			return e == Error.Success ? Get(prop, tag, out value) : e;
		}
		public static Error Set(IMAPIProp prop, Value value)
		{
			if (value == null) return Error.Success;
			if (value.Name != null)
			{
				Error e = Resolve(prop, value.Name, true, out value.PropTag);
				if (e != Error.Success) return e;
			}
			return prop.SetProps(new[] { value }, out SPropProblem[] problems);
		}
		public static Error Set(IMAPIProp prop, MAPINAMEID name, Value value) { value.Name = name; return Set(prop, value); }
		public static Error Delete(IMAPIProp prop, Tags tag) => prop.DeleteProps(new[] { tag }, out SPropProblem[] problems);
		public static Error Delete(IMAPIProp prop, MAPINAMEID name)
		{
			Error e = Resolve(prop, name, false, out Tags tag);
			return e == Error.Success ? Delete(prop, tag) : e;
		}
		static Error Resolve(IMAPIProp prop, MAPINAMEID name, bool create, out Tags tag)
		{
			Error e = prop.GetIDsFromNames(new[] { name }, create ? IMAPIProp.FLAGS.Create : 0, out Tags[] tags);
			tag = (Tags)((uint)tags[0] | (uint)name.type);
			return e == Error.ErrorsReturned ? Error.NotFound : e;
		}
	}

	public sealed partial class MAPI33Exception
	{
		public readonly Error Error;
		public MAPI33Exception(Error hr, MAPIERROR error, string message, string target, Exception inner) : base(message ?? hr.ToString(), inner)
		{
			Error = hr; MapiError = error; Target = target;
		}
		MAPI33Exception(SerializationInfo info, StreamingContext context) : base(info, context) { }
	}

	public abstract partial class ActiveDirectory
	{
		// There is no Windows domain behind the stand-in, so no controller or server is found.
		public static string PDC(string domain, string site) => null;
		public static string AnyDC(string domain, string site) => null;
		public static DirectoryEntry[] ExchangeServers(string server, string user, string password, AuthenticationTypes auth) => new DirectoryEntry[0];
	}

	public abstract partial class Profile
	{
		private partial class MAPISVCINF
		{
			// MAPISVC.INF lives in the Windows system folder, which this machine lacks.
			internal static void GetMapiSvcInfPaths(out string[] paths) { paths = new string[0]; }
		}
	}
}

namespace MAPI33.Helpers.Acl
{
	public sealed partial class MapiAcl
	{
		public IEnumerator GetEnumerator() => aces.Values.GetEnumerator();
	}
}

namespace MAPI33.Helpers.EntryIds
{
	public abstract partial class Stores
	{
		/// <summary>The entry id of the first store in the session's store table that matches.</summary>
		public static ENTRYID Get(IMAPISession session, MapiRestrictions.Restriction restriction)
		{
			if (session.GetMsgStoresTable(0, out IMAPITable table) != Error.Success) return null;
			using (table)
			{
				table.SetColumns(new[] { Tags.PR_ENTRYID }, 0);
				foreach (Node n in table.rows)
					if (restriction.Match(t => MapiStore.Get(n, t, false)))
						return MapiStore.EntryId(n);
			}
			return null;
		}
	}

	public abstract partial class Folders
	{
		static StructsClasses.ENTRYID From(IMAPIProp prop, Tags tag, int index)
		{
			if (Property.Get(prop, tag, out Value v) != Error.Success) return null;
			byte[] b = v is MapiBinary bin ? bin.Value : v is MapiBinaryArray arr && index < arr.Value.Length ? (byte[])arr.Value[index] : null;
			if (b == null || index > 0 && !(v is MapiBinaryArray)) return null;
			return StructsClasses.ENTRYID.From(ENTRYID.Create(b));
		}
		static StructsClasses.ENTRYID GetFromMdb(IMsgStore mdb, Tags tag, int index) => From(mdb, tag, index);
		static StructsClasses.ENTRYID GetFromRoot(IMsgStore mdb, Tags tag, int index) => Open(mdb, null, tag, index);
		static StructsClasses.ENTRYID GetFromInbox(IMsgStore mdb, Tags tag, int index)
		{
			if (mdb.GetReceiveFolder("IPM", 0, out ENTRYID inbox, out string cls) != Error.Success) return null;
			return Open(mdb, inbox, tag, index);
		}
		static StructsClasses.ENTRYID Open(IMsgStore mdb, ENTRYID folder, Tags tag, int index)
		{
			if (mdb.OpenEntry(folder, Guid.Empty, IMsgStore.FLAGS.BestAccess, out MAPI.TYPE type, out IUnknown unk) != Error.Success) return null;
			using (unk) return From((IMAPIProp)unk, tag, index);
		}
	}
}

namespace MAPI33.StructsClasses
{
	public partial class ENTRYID
	{
		internal static ENTRYID From(MAPI33.ENTRYID e) => e == null ? null : new ENTRYID { Flag = e.Flag, Flag1 = e.Flag1, Reserved2 = e.Reserved2, Reserved3 = e.Reserved3, ab = e.ab };
	}
}

namespace __MAPI33__INTERNALS__
{
	/// <summary>The EDK helper functions that the MAPI33 part's wrappers call.</summary>
	internal static unsafe class EDKAPI
	{
		internal static MAPI33.MapiTypes.Value ToValue(_SPropValue* value) => Module.epw(value);
		internal static MAPI33.ENTRYID ToEntryId(MAPI33.INTERNALS.ENTRYID* eid, uint size) => new MAPI33.ENTRYID(eid, size);
		internal static void DispatchCallbackStub(CallbackUnmanagedStub* stub, int slot, System.Delegate callback) { }
		/// <summary>
		/// These return NoSupport with no attributes or problems, whereas the MAPI functions read
		/// or set the attributes of properties on a message on storage.
		/// </summary>
		internal static int GetAttribIMsgOnIStg(IntPtr message, uint count, uint[] tags, out uint[] attributes) { attributes = null; return unchecked((int)MAPI33.Error.NoSupport); }
		internal static int SetAttribIMsgOnIStg(IntPtr message, uint count, uint[] tags, uint[] attributes, out MAPI33.SPropProblem[] problems) { problems = null; return unchecked((int)MAPI33.Error.NoSupport); }
		/// <summary>
		/// The body is empty, so no session is closed here, whereas MAPI's CloseIMsgSession closes
		/// the session and the messages opened through it.
		/// </summary>
		internal static void CloseIMsgSession(void* session) { }
		// Windows code pages and RTF character sets (the Win32 charset table).
		static readonly uint[,] charsets = { { 1252, 0 }, { 1252, 1 }, { 10000, 77 }, { 932, 128 }, { 949, 129 }, { 1361, 130 }, { 936, 134 }, { 950, 136 }, { 1253, 161 }, { 1254, 162 }, { 1258, 163 }, { 1255, 177 }, { 1256, 178 }, { 1257, 186 }, { 1251, 204 }, { 874, 222 }, { 1250, 238 }, { 437, 255 } };
		internal static uint WinCpidFromCpid(uint cpid) => cpid == 20127 || cpid == 28591 ? 1252u : cpid == 65001 || cpid == 1200 ? 1252u : cpid;
		internal static uint CharsetFromCpid(uint cpid) { cpid = WinCpidFromCpid(cpid); for (int i = 0; i < charsets.GetLength(0); i++) if (charsets[i, 0] == cpid) return charsets[i, 1]; return 1; }
		internal static uint CpidFromCharset(uint charset) { for (int i = 0; i < charsets.GetLength(0); i++) if (charsets[i, 1] == charset) return charsets[i, 0]; return 1252; }
		internal static uint FontIDFromCharset(uint charset) => charset;
	}
}

namespace __MAPI33__INTERNALS__
{
	internal partial class ExchangeImportContentsChangesManagedStub
	{
		protected unsafe int GetLastErrorStub(int hResult, uint ulFlags, _MAPIERROR** lppMAPIError) { *lppMAPIError = null; return 0; }
		protected unsafe int ImportMessageDeletionStub(uint ulFlags, _SBinaryArray* lpSourceEntryList) => unchecked((int)MAPI33.Error.NoSupport);
	}
	internal partial class ExchangeImportHierarchyChangesManagedStub
	{
		protected unsafe int GetLastErrorStub(int hResult, uint ulFlags, _MAPIERROR** lppMAPIError) { *lppMAPIError = null; return 0; }
		protected unsafe int ImportFolderDeletionStub(uint ulFlags, _SBinaryArray* lpSourceEntryList) => unchecked((int)MAPI33.Error.NoSupport);
	}
}

namespace MAPI33.Helpers.Processors
{
	public partial class ProcessMailboxEventArgs { internal ProcessMailboxEventArgs(MapiTypes.Value id, MapiTypes.Value[,] rows) : base(id, rows) { } }
	public partial class ProcessPublicFolderEventArgs { internal ProcessPublicFolderEventArgs(MapiTypes.Value id, MapiTypes.Value[,] rows) : base(id, rows) { } }
}

namespace MAPI33.MapiNotifications
{
	public partial class CriticalError { internal unsafe CriticalError(_NOTIFICATION* n) : base(n) { } }
	public partial class Extended { internal unsafe Extended(_NOTIFICATION* n) : base(n) { } }
}

namespace MAPI33.EDK
{
	public abstract partial class RTF
	{
		const uint Uncompressed = 0x414C454D; // "MELA": the stored, uncompressed form of PR_RTF_COMPRESSED

		/// <summary>Rebuilds the RTF body from the plain-text body when the body changed.</summary>
		public static Error RTFSync(IMessage message, FLAGS flags, out bool updated)
		{
			updated = false;
			// Only the body-changed direction is handled here: when only the RTF has changed, the
			// plain-text body is left as it is, whereas MAPI's RTFSync rebuilds the body from the
			// RTF.
			if ((flags & FLAGS.SyncBodyChanged) == 0) return Error.Success;
			if (!(MapiStore.Get(message.node, Tags.PR_BODY_W, true) is MapiUnicode body)) return Error.Success;
			var rtf = new System.Text.StringBuilder(@"{\rtf1\ansi\ansicpg1252\deff0{\fonttbl{\f0 Arial;}}\f0 ");
			foreach (char c in body.Value)
				rtf.Append(c == '\\' || c == '{' || c == '}' ? "\\" + c : c == '\n' ? "\\par " : c == '\r' ? "" : c > 127 ? "\\u" + (short)c + "?" : c.ToString());
			byte[] raw = System.Text.Encoding.Default.GetBytes(rtf.Append('}').ToString());
			byte[] data = new byte[raw.Length + 16];
			BitConverter.GetBytes(raw.Length + 12).CopyTo(data, 0);
			BitConverter.GetBytes(raw.Length).CopyTo(data, 4);
			BitConverter.GetBytes(Uncompressed).CopyTo(data, 8);
			raw.CopyTo(data, 16);
			MapiStore.Put(message.node, new MapiBinary(Tags.PR_RTF_COMPRESSED, data));
			MapiStore.Put(message.node, new MapiBoolean(Tags.PR_RTF_IN_SYNC, true));
			message.node.Dirty = updated = true;
			return Error.Success;
		}

		/// <summary>A stream of the RTF text held in a PR_RTF_COMPRESSED stream.</summary>
		public static Error WrapCompressedRTFStream(IStream compressed, FLAGS flags, out IStream rtf)
		{
			// flags is ignored here, whereas with MAPI_MODIFY the library's stream writes
			// compressed RTF back.
			rtf = null;
			byte[] d = compressed.data;
			if (d.Length < 16) return Error.InvalidParameter;
			// Only the uncompressed form is read here, and compressed content gets NoSupport,
			// whereas the library's function decompresses it.
			if (BitConverter.ToUInt32(d, 8) != Uncompressed) return Error.NoSupport;
			int size = Math.Min(BitConverter.ToInt32(d, 4), d.Length - 16);
			byte[] raw = new byte[size];
			Array.Copy(d, 16, raw, 0, size);
			rtf = new IStream(raw);
			return Error.Success;
		}
	}
}
