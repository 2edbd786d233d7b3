// Stand-in for the missing part of the MAPI33 library: the managed MAPI object classes (session,
// store, folder, message, attachment, table, stream). Instead of Windows MAPI they work on the
// stand-in store in Store.cs.
using System;
using System.Collections.Generic;
using System.Text;
using MAPI33.MapiTypes;
using MAPI33.MapiNotifications;

namespace __MAPI33__INTERNALS__
{
	public abstract partial class Unknown
	{
		protected virtual void Dispose(bool disposing) { }
	}
}

namespace MAPI33
{
	public abstract class Unknown : __MAPI33__INTERNALS__.Unknown
	{
		public IntPtr NATIVEOBJECT => IntPtr.Zero;
	}

	public abstract class IUnknown : Unknown
	{
		internal Node node;
	}

	[Serializable]
	public class MAPIERROR { public uint Version; public string Error; public string Component; public uint LowLevelError; public uint Context; }
	[Serializable]
	public class SPropProblem { public int Index; public Tags PropTag; public Error SCode; }
	[Serializable]
	public class READSTATE { [Flags] public enum SYNC : uint { Default = 0, Read = 1 } public SYNC Flags; public byte[] SourceKey; }

	public abstract class ErrorCodes { public const Error S_OK = Error.Success, OK = Error.Success; }
	public abstract class MAPI_ERROR { public const Error OK = Error.Success; }
	public abstract class MAPIConstants { public const int MAPI_W_ERRORS_RETURNED = 0x00040380; }
	public abstract class NativeConstants { public const uint STGM_READ = 0; public const STATFLAG STATFLAG_NONAME = STATFLAG.NoName; }

	public abstract partial class MAPI
	{
		public static Error Initialize(object init) => Error.Success;
		/// <summary>Logs on to the stand-in store (see MapiStore).</summary>
		public static Error LogonEx(IntPtr uiParam, string profile, string password, FLAGS flags, out IMAPISession session)
		{
			session = new IMAPISession();
			return Error.Success;
		}
	}

	public class IMAPIProp : IUnknown
	{
		[Flags] public enum FLAGS : uint { Default = 0, Create = 2, KeepOpenReadOnly = 1, KeepOpenReadWrite = 2, ForceSave = 4, Unicode = 0x80000000, Modify = 1, BestAccess = 0x10, DeferredErrors = 8 }
		public Error GetProps(Tags[] tags, FLAGS flags, out Value[] values)
		{
			values = new Value[tags.Length];
			Error res = Error.Success;
			for (int i = 0; i < tags.Length; i++)
				if ((values[i] = MapiStore.Get(node, tags[i], (flags & FLAGS.Unicode) != 0)) is MapiError) res = Error.ErrorsReturned;
			return res;
		}
		public Error SetProps(Value[] values, out SPropProblem[] problems)
		{
			// Every non-null value is stored and problems is always null, whereas
			// IMAPIProp::SetProps can return an array of per-property problems.
			problems = null;
			foreach (Value v in values)
				if (v != null) MapiStore.Put(node, v);
			node.Dirty = true;
			return Error.Success;
		}
		public Error DeleteProps(Tags[] tags, out SPropProblem[] problems)
		{
			problems = null;
			foreach (Tags t in tags) { node.Props.Remove((uint)t); if (((uint)t & 0xFFFE) == 0x1E) node.Props.Remove((uint)t ^ 1); }
			node.Dirty = true;
			return Error.Success;
		}
		public Error SaveChanges(FLAGS flags) { MapiStore.Save(node); return Error.Success; }
		public Error GetIDsFromNames(MAPINAMEID[] names, FLAGS flags, out Tags[] tags)
		{
			tags = new Tags[names.Length];
			Error res = Error.Success;
			for (int i = 0; i < names.Length; i++)
				if ((tags[i] = MapiStore.NameToTag(names[i], (flags & FLAGS.Create) != 0)) == 0) { tags[i] = (Tags)TagTypes.TypeError; res = Error.ErrorsReturned; }
			return res;
		}
		public Error OpenProperty(Tags tag, Guid iid, uint interfaceOptions, FLAGS flags, out IUnknown unk)
		{
			// The interface id and options are ignored: PR_ATTACH_DATA_OBJ always yields the first
			// embedded message and any other tag a stream, while IMAPIProp::OpenProperty returns
			// the interface that iid asks for.
			unk = null;
			if (tag == Tags.PR_ATTACH_DATA_OBJ)
			{
				if (node.Messages.Count == 0)
				{
					if ((flags & FLAGS.Create) == 0) return Error.NotFound;
					node.Messages.Add(MapiStore.NewNode(MAPI.TYPE.Message, node));
				}
				unk = new IMessage { node = node.Messages[0] };
				return Error.Success;
			}
			if ((flags & FLAGS.Create) == 0 && MapiStore.Get(node, tag, false) is MapiError) return Error.NotFound;
			unk = new IStream(node, tag);
			return Error.Success;
		}
	}

	public class IMAPIContainer : IMAPIProp
	{
		public new enum FLAGS : uint { Default = 0, Modify = 1, Associated = 0x40, DeferredErrors = 8, BestAccess = 0x10, Unicode = 0x80000000, ShowSoftDeletes = 2 }
		public Error GetContentsTable(FLAGS flags, out IMAPITable table) { table = new IMAPITable(node.Messages, node); return Error.Success; }
		public Error GetHierarchyTable(FLAGS flags, out IMAPITable table) { table = new IMAPITable(node.Folders, node); return Error.Success; }
		public Error OpenEntry(ENTRYID eid, Guid iid, FLAGS flags, out MAPI.TYPE type, out IUnknown unk) => MapiStore.Open(eid, out type, out unk);
	}

	public class IMAPIFolder : IMAPIContainer
	{
		public new enum FLAGS : uint { Default = 0, MessageMove = 1, MessageDialog = 2, Modify = 1, Associated = 0x40, DeferredErrors = 8, BestAccess = 0x10, Unicode = 0x80000000, DeleteHardDelete = 0x10 }
		public static readonly Guid IID = new Guid("0002030C-0000-0000-C000-000000000046");
		public Error CreateMessage(Guid iid, FLAGS flags, out IMessage message)
		{
			message = new IMessage { node = MapiStore.NewNode(MAPI.TYPE.Message, node) };
			message.node.Props[(uint)Tags.PR_MESSAGE_FLAGS] = new MapiInt32(Tags.PR_MESSAGE_FLAGS, 8);
			return Error.Success;
		}
		public Error DeleteMessages(ENTRYID[] eids, IntPtr uiParam, IMAPIProgress progress, FLAGS flags)
		{
			foreach (ENTRYID e in eids) { Node n = MapiStore.Find(e); if (n == null || n.Parent != node) return Error.NotFound; MapiStore.Remove(n); }
			MapiStore.Write();
			return Error.Success;
		}
		public Error CopyMessages(ENTRYID[] eids, Guid iid, IUnknown destFolder, IntPtr uiParam, IMAPIProgress progress, FLAGS flags)
		{
			foreach (ENTRYID e in eids)
			{
				Node n = MapiStore.Find(e);
				if (n == null || n.Parent != node) return Error.NotFound;
				Node copy = (flags & FLAGS.MessageMove) != 0 ? n : MapiStore.Clone(n);
				if (copy == n) MapiStore.Remove(n); else copy.Id = MapiStore.NextId();
				copy.Parent = destFolder.node; copy.Dirty = true;
				MapiStore.Save(copy);
			}
			return Error.Success;
		}
	}

	public class IMsgStore : IMAPIProp
	{
		public new enum FLAGS : uint { Default = 0, Modify = 1, BestAccess = 0x10, DeferredErrors = 8, Unicode = 0x80000000 }
		public static readonly Guid IID = new Guid("00020306-0000-0000-C000-000000000046");
		public Error OpenEntry(ENTRYID eid, Guid iid, FLAGS flags, out MAPI.TYPE type, out IUnknown unk)
		{
			if (eid == null) { type = MAPI.TYPE.Folder; unk = new IMAPIFolder { node = MapiStore.Data.Root }; return Error.Success; }
			return MapiStore.Open(eid, out type, out unk);
		}
		public Error GetReceiveFolder(string messageClass, FLAGS flags, out ENTRYID eid, out string explicitClass)
		{
			// Every message class gets the inbox and the class "IPM" here, whereas
			// IMsgStore::GetReceiveFolder looks up the folder set for the given class.
			explicitClass = "IPM";
			eid = MapiStore.EntryId(MapiStore.Data.Inbox);
			return Error.Success;
		}
	}

	public class IMessage : IMAPIProp
	{
		public new enum FLAGS : uint { Default = 0, Modify = 1, BestAccess = 0x10, DeferredErrors = 8, Unicode = 0x80000000, ClearReadFlag = 4, SuppressReceipt = 1, GenerateReceiptOnly = 0x10, Create = 2 }
		public static readonly Guid IID = new Guid("00020307-0000-0000-C000-000000000046");
		public Error SetReadFlag(FLAGS flags)
		{
			int f = MapiStore.Get(node, Tags.PR_MESSAGE_FLAGS, false) is MapiInt32 i ? i.Value : 0;
			f = (flags & FLAGS.ClearReadFlag) != 0 ? f & ~1 : f | 1;
			node.Props[(uint)Tags.PR_MESSAGE_FLAGS] = new MapiInt32(Tags.PR_MESSAGE_FLAGS, f);
			node.Dirty = true;
			MapiStore.Save(node);
			return Error.Success;
		}
		public Error GetRecipientTable(FLAGS flags, out IMAPITable table) { table = new IMAPITable(node.Recipients, node); return Error.Success; }
		public Error GetAttachmentTable(FLAGS flags, out IMAPITable table) { table = new IMAPITable(node.Attachments, node); return Error.Success; }
		public Error OpenAttach(uint num, Guid iid, FLAGS flags, out IAttachment attach)
		{
			attach = null;
			foreach (Node a in node.Attachments)
				if (MapiStore.Get(a, Tags.PR_ATTACH_NUM, false) is MapiInt32 n && (uint)n.Value == num) { attach = new IAttachment { node = a }; return Error.Success; }
			return Error.NotFound;
		}
		public Error CreateAttach(Guid iid, FLAGS flags, out uint num, out IAttachment attach)
		{
			Node a = MapiStore.NewNode(MAPI.TYPE.Attachment, node);
			num = (uint)node.Attachments.Count;
			a.Props[(uint)Tags.PR_ATTACH_NUM] = new MapiInt32(Tags.PR_ATTACH_NUM, (int)num);
			node.Attachments.Add(a);
			attach = new IAttachment { node = a };
			return Error.Success;
		}
		public Error DeleteAttach(uint num, IntPtr uiParam, IMAPIProgress progress, FLAGS flags)
		{
			Error e = OpenAttach(num, Guid.Empty, 0, out IAttachment a);
			if (e == Error.Success) { node.Attachments.Remove(a.node); node.Dirty = true; }
			return e;
		}
		public Error ModifyRecipients(uint flags, ADRENTRY[] entries)
		{
			// The flags are ignored and the whole recipient list is replaced by the given entries,
			// whereas IMessage::ModifyRecipients adds, modifies or removes rows according to its
			// flags.
			node.Recipients.Clear();
			foreach (ADRENTRY e in entries)
			{
				Node r = MapiStore.NewNode(MAPI.TYPE.IndividualRecipient, node);
				foreach (Value v in e.PropVals) if (v != null) MapiStore.Put(r, v);
				node.Recipients.Add(r);
			}
			node.Dirty = true;
			return Error.Success;
		}
	}

	public class IMessageRaw : IMessage
	{
		public static new readonly Guid IID = new Guid("0002038A-0000-0000-C000-000000000046");
	}

	public class IAttachment : IMAPIProp
	{
		public static readonly Guid IID = new Guid("00020308-0000-0000-C000-000000000046");
	}

	public class IAddrBook : IMAPIProp { }
	public class IExchangeManageStore : IUnknown { }

	public class IMAPISession : IUnknown
	{
		public enum FLAGS : uint { Default = 0, Modify = 1, BestAccess = 0x10, DeferredErrors = 8, Unicode = 0x80000000, DefaultStore = 1, MdbNoMail = 0x80 }
		public IMAPISession() { node = MapiStore.Data.Store; }
		public Error GetMsgStoresTable(uint flags, out IMAPITable table) { table = new IMAPITable(MapiStore.Data.Stores, null); return Error.Success; }
		public Error OpenMsgStore(IntPtr uiParam, ENTRYID eid, Guid iid, FLAGS flags, out IMsgStore store)
		{
			store = null;
			Node n = MapiStore.Find(eid);
			if (n == null || n.Kind != MAPI.TYPE.MessageStore) return Error.NotFound;
			store = new IMsgStore { node = n };
			return Error.Success;
		}
		public Error OpenEntry(ENTRYID eid, Guid iid, FLAGS flags, out MAPI.TYPE type, out IUnknown unk) => MapiStore.Open(eid, out type, out unk);
	}

	public abstract class MAPITable : IUnknown
	{
		[Flags] public enum FLAGS : uint { Default = 0, Batch = 2, Async = 1, NoAdvance = 1, Unicode = 0x80000000 }
	}

	/// <summary>A table over a live list of objects: columns, a cursor and change notifications.</summary>
	public class IMAPITable : MAPITable
	{
		internal readonly List<Node> rows;
		internal Tags[] columns = { Tags.PR_ENTRYID, Tags.PR_INSTANCE_KEY };
		int cursor;
		readonly Dictionary<uint, KeyValuePair<IMAPIAdviseSink.EventTypes, IMAPIAdviseSink>> sinks = new Dictionary<uint, KeyValuePair<IMAPIAdviseSink.EventTypes, IMAPIAdviseSink>>();
		static uint nextConnection;
		internal IMAPITable(List<Node> rows, Node owner) { this.rows = rows; node = owner; }
		public Error SetColumns(Tags[] tags, FLAGS flags) { columns = tags; return Error.Success; }
		public Error GetRowCount(ref int count) { count = rows.Count; return Error.Success; }
		public Error GetRowCount(out int count, int flags = 0) { count = rows.Count; return Error.Success; }
		public Error QueryRows(int count, FLAGS flags, out Value[,] result)
		{
			int n = Math.Max(0, Math.Min(count, rows.Count - cursor));
			result = new Value[n, columns.Length];
			for (int r = 0; r < n; r++)
				for (int c = 0; c < columns.Length; c++) result[r, c] = MapiStore.Get(rows[cursor + r], columns[c], false);
			if ((flags & FLAGS.NoAdvance) == 0) cursor += n;
			return Error.Success;
		}
		public Error QueryRows(int count, int flags, ref Value[,] result) => QueryRows(count, (FLAGS)flags, out result);
		public Error Advise(IMAPIAdviseSink.EventTypes mask, IMAPIAdviseSink sink, out uint connection)
		{
			connection = ++nextConnection;
			sinks[connection] = new KeyValuePair<IMAPIAdviseSink.EventTypes, IMAPIAdviseSink>(mask, sink);
			MapiStore.Tables.Add(this);
			return Error.Success;
		}
		public Error Unadvise(uint connection) { sinks.Remove(connection); if (sinks.Count == 0) MapiStore.Tables.Remove(this); return Error.Success; }
		protected override void Dispose(bool disposing) { MapiStore.Tables.Remove(this); }

		internal void Notify(TableModified.EventType ev, Node row, Node prior)
		{
			Value[] values = new Value[columns.Length];
			for (int c = 0; c < columns.Length; c++) values[c] = MapiStore.Get(row, columns[c], false);
			var n = new TableModified(ev, MapiStore.Get(row, Tags.PR_INSTANCE_KEY, false),
				prior == null ? (Value)new MapiBinary(Tags.PR_INSTANCE_KEY, new byte[0]) : MapiStore.Get(prior, Tags.PR_INSTANCE_KEY, false), values);
			foreach (var s in new List<KeyValuePair<IMAPIAdviseSink.EventTypes, IMAPIAdviseSink>>(sinks.Values))
				if ((s.Key & IMAPIAdviseSink.EventTypes.TableModified) != 0) s.Value.OnNotify(new NOTIFICATION[] { n });
		}
	}

	/// <summary>A stream over one property of a stand-in object.</summary>
	public class IStream : IUnknown
	{
		public static readonly Guid IID = new Guid("0000000C-0000-0000-C000-000000000046");
		readonly Tags tag;
		internal byte[] data;
		internal int pos;
		internal IStream(Node owner, Tags tag)
		{
			node = owner; this.tag = tag;
			Value v = owner == null ? null : MapiStore.Get(owner, tag, (uint)tag % 0x10000 == 0x1F);
			data = v is MapiBinary b ? b.Value : v is MapiUnicode u ? Encoding.Unicode.GetBytes(u.Value) : v is MapiString s ? Encoding.Default.GetBytes(s.Value) : new byte[0];
		}
		internal IStream(byte[] data) { this.data = data; }
		internal unsafe IStream(__MAPI33__INTERNALS__.IStream* native) { data = new byte[0]; }
		public Error Read(byte[] buffer, uint count, out uint read)
		{
			read = (uint)Math.Max(0, Math.Min((int)count, Math.Min(buffer.Length, data.Length - pos)));
			Array.Copy(data, pos, buffer, 0, (int)read);
			pos += (int)read;
			return Error.Success;
		}
		public Error Write(byte[] buffer, uint count, out uint written)
		{
			if (pos + (int)count > data.Length) Array.Resize(ref data, pos + (int)count);
			Array.Copy(buffer, 0, data, pos, (int)count);
			pos += (int)count;
			written = count;
			return Error.Success;
		}
		public Error Stat(out STATSTG stat, STATFLAG flag) { stat = new STATSTG { Size = (ulong)data.Length, Type = 2 }; return Error.Success; }
		public Error Commit(uint flags)
		{
			if (node == null) return Error.Success;
			TagTypes t = (TagTypes)((uint)tag & 0xFFFF);
			MapiStore.Put(node, t == TagTypes.TypeUnicode ? new MapiUnicode(tag, Encoding.Unicode.GetString(data))
				: t == TagTypes.TypeString8 ? new MapiString(tag, Encoding.Default.GetString(data)) : (Value)new MapiBinary(tag, data));
			node.Dirty = true;
			return Error.Success;
		}
	}

	[Serializable]
	public class MAPINAMEID
	{
		public Guid guid;
		public TagTypes type;
		public MAPINAMEID(Guid guid, TagTypes type) { this.guid = guid; this.type = type; }
		internal virtual string Key => guid.ToString();
	}
	[Serializable]
	public class MAPINAMEIDInt : MAPINAMEID
	{
		public int id;
		public MAPINAMEIDInt(Guid guid, int id, TagTypes type) : base(guid, type) { this.id = id; }
		internal override string Key => guid + ":" + id;
	}
	[Serializable]
	public class MAPINAMEIDString : MAPINAMEID
	{
		public string name;
		public MAPINAMEIDString(Guid guid, string name, TagTypes type) : base(guid, type) { this.name = name; }
		internal override string Key => guid + "/" + name;
	}

	public partial class ENTRYID
	{
		protected internal ENTRYID() { }
		public static ENTRYID Create(byte[] bytes)
		{
			if (bytes == null || bytes.Length < 4) return null;
			var e = new ENTRYID { Flag = (FLAGS)bytes[0], Flag1 = (FLAGS1)bytes[1], Reserved2 = bytes[2], Reserved3 = bytes[3], ab = new byte[bytes.Length - 4] };
			Array.Copy(bytes, 4, e.ab, 0, e.ab.Length);
			return e;
		}
		/// <summary>From the hex form that ToString gives.</summary>
		public static ENTRYID Create(string hex)
		{
			if (string.IsNullOrEmpty(hex)) return null;
			byte[] b = new byte[hex.Length / 2];
			for (int i = 0; i < b.Length; i++) b[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
			return Create(b);
		}
		public byte[] ToByteArray()
		{
			byte[] b = new byte[Length];
			b[0] = (byte)Flag; b[1] = (byte)Flag1; b[2] = Reserved2; b[3] = Reserved3;
			if (ab != null) Array.Copy(ab, 0, b, 4, ab.Length);
			return b;
		}
		/// <summary>Upper-case hex of all bytes, flags included, with no separators.</summary>
		public override string ToString() => Value.Hex(ToByteArray());
		public override bool Equals(object o) => o is ENTRYID e && this == e;
		public override int GetHashCode() => ToString().GetHashCode();
	}
}

namespace MAPI33.StructsClasses
{
	public partial class ENTRYID : MAPI33.ENTRYID { }
	public class SBinary { public byte[] lpb; }
	public class MTOGUID { }
}
namespace MAPI33.Utilities { }
namespace MAPI33.SmartEnums { }
namespace MAPI33.MsiTypes { }
namespace MAPI33.Internals { }
namespace MAPI33.W2K.WindowsAuthorization { }

namespace MAPI33.MapiNotifications
{
	public partial class NOTIFICATION
	{
		internal NOTIFICATION() { }
	}
	public partial class Object
	{
		internal unsafe Object(__MAPI33__INTERNALS__._NOTIFICATION* n) : base(n) { }
	}
	public partial class TableModified
	{
		internal TableModified(EventType ev, Value index, Value prior, Value[] row)
		{
			base.EventType = IMAPIAdviseSink.EventTypes.TableModified;
			TableEvent = ev; Index = index; Prior = prior; Row = row;
		}
	}
}
namespace MAPI33.IID { }
