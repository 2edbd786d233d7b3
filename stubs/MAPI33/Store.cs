// Stand-in for Windows MAPI behind the MAPI33 library: one default message store held in memory,
// read from and written back to the file named by the MAPI33_STORE environment variable (no
// file is used when it is unset).
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using MAPI33.MapiTypes;
using MAPI33.MapiNotifications;

namespace MAPI33
{
	[Serializable]
	internal class Node
	{
		public int Id;
		public MAPI.TYPE Kind;
		public Node Parent;
		public Dictionary<uint, Value> Props = new Dictionary<uint, Value>();
		public List<Node> Folders = new List<Node>(), Messages = new List<Node>(), Recipients = new List<Node>(), Attachments = new List<Node>();
		[NonSerialized] public bool Dirty;
	}

	[Serializable]
	internal class StoreData
	{
		public Guid Uid = Guid.NewGuid();
		public int Next;
		public Node Store, Root, Inbox;
		public List<Node> Stores = new List<Node>();
		public Dictionary<string, int> Names = new Dictionary<string, int>();
	}

	internal static class MapiStore
	{
		static StoreData data;
		static Dictionary<int, Node> index;
		internal static readonly List<IMAPITable> Tables = new List<IMAPITable>();
		static string Path => Environment.GetEnvironmentVariable("MAPI33_STORE");

		internal static StoreData Data
		{
			get
			{
				if (data != null) return data;
				string path = Path;
				if (!string.IsNullOrEmpty(path) && File.Exists(path))
					using (var f = File.OpenRead(path)) data = (StoreData)new BinaryFormatter().Deserialize(f);
				else
					Create();
				index = new Dictionary<int, Node>();
				Index(data.Store);
				if (!File.Exists(path ?? "")) Write();
				return data;
			}
		}

		static void Index(Node n)
		{
			index[n.Id] = n;
			foreach (Node c in n.Folders) Index(c);
			foreach (Node c in n.Messages) Index(c);
		}

		static void Create()
		{
			data = new StoreData();
			Node store = data.Store = NewNode(MAPI.TYPE.MessageStore, null);
			data.Stores.Add(store);
			Put(store, new MapiUnicode(Tags.PR_DISPLAY_NAME_W, "Personal Folders"));
			Put(store, new MapiBoolean(Tags.PR_DEFAULT_STORE, true));
			Put(store, new MapiBinary(Tags.PR_MDB_PROVIDER, WellKnownValues.PR_MDB_PROVIDER.PersonalGuid));
			Put(store, new MapiInt32(Tags.PR_STORE_SUPPORT_MASK, (int)(WellKnownValues.PR_STORE_SUPPORT_MASK.RtfOk | WellKnownValues.PR_STORE_SUPPORT_MASK.UnicodeOk)));
			Node root = data.Root = Folder(store, "Root", null);
			Node ipm = Folder(root, "Top of Personal Folders", null);
			store.Folders.Add(root);
			Node inbox = data.Inbox = Folder(ipm, "Inbox", "IPF.Note");
			Node outbox = Folder(ipm, "Outbox", "IPF.Note"), sent = Folder(ipm, "Sent Items", "IPF.Note"), deleted = Folder(ipm, "Deleted Items", "IPF.Note");
			Node tasks = Folder(ipm, "Tasks", "IPF.Task"), calendar = Folder(ipm, "Calendar", "IPF.Appointment"), contacts = Folder(ipm, "Contacts", "IPF.Contact");
			Link(store, Tags.PR_IPM_SUBTREE_ENTRYID, ipm); Link(store, Tags.PR_IPM_OUTBOX_ENTRYID, outbox);
			Link(store, Tags.PR_IPM_SENTMAIL_ENTRYID, sent); Link(store, Tags.PR_IPM_WASTEBASKET_ENTRYID, deleted);
			foreach (Node n in new[] { root, inbox })
			{
				Link(n, Tags.PR_IPM_TASK_ENTRYID, tasks); Link(n, Tags.PR_IPM_APPOINTMENT_ENTRYID, calendar); Link(n, Tags.PR_IPM_CONTACT_ENTRYID, contacts);
			}
		}

		static Node Folder(Node parent, string name, string cls)
		{
			Node f = NewNode(MAPI.TYPE.Folder, parent);
			parent.Folders.Add(f);
			Put(f, new MapiUnicode(Tags.PR_DISPLAY_NAME_W, name));
			if (cls != null) Put(f, new MapiUnicode(Tags.PR_CONTAINER_CLASS_W, cls));
			return f;
		}

		static void Link(Node n, Tags tag, Node target) => Put(n, new MapiBinary(tag, EntryId(target).ToByteArray()));

		internal static int NextId() => ++Data.Next;

		internal static Node NewNode(MAPI.TYPE kind, Node parent)
		{
			var n = new Node { Kind = kind, Parent = parent };
			n.Id = data == null ? 0 : ++data.Next;
			if (index != null) index[n.Id] = n;
			return n;
		}

		/// <summary>Stores a value, dropping the other string form of the same property.</summary>
		internal static void Put(Node n, Value v)
		{
			uint t = (uint)v.PropTag;
			if ((t & 0xFFFE) == 0x1E) n.Props.Remove(t ^ 1);
			// As in MAPI, the tag's type decides the string's form.
			if ((t & 0xFFFF) == 0x1F && v is MapiString a) v = new MapiUnicode(v.PropTag, a.Value);
			else if ((t & 0xFFFF) == 0x1E && v is MapiUnicode w) v = new MapiString(v.PropTag, w.Value);
			n.Props[t] = v;
		}

		internal static ENTRYID EntryId(Node n)
		{
			byte[] b = new byte[24];
			Array.Copy(Data.Uid.ToByteArray(), 0, b, 4, 16);
			BitConverter.GetBytes(n.Id).CopyTo(b, 20);
			return ENTRYID.Create(b);
		}

		internal static Node Find(ENTRYID eid)
		{
			if (eid == null || eid.ab == null || eid.ab.Length != 20 || new Guid(Sub(eid.ab, 0, 16)) != Data.Uid) return null;
			index.TryGetValue(BitConverter.ToInt32(eid.ab, 16), out Node n);
			return n;
		}

		static byte[] Sub(byte[] b, int at, int len) { byte[] r = new byte[len]; Array.Copy(b, at, r, 0, len); return r; }

		internal static Error Open(ENTRYID eid, out MAPI.TYPE type, out IUnknown unk)
		{
			Node n = Find(eid);
			type = n == null ? 0 : n.Kind;
			unk = n == null ? null : n.Kind == MAPI.TYPE.Folder ? new IMAPIFolder() : n.Kind == MAPI.TYPE.Message ? new IMessage() : n.Kind == MAPI.TYPE.MessageStore ? new IMsgStore() : (IUnknown)new IMAPIProp();
			if (unk == null) return Error.NotFound;
			unk.node = n;
			return Error.Success;
		}

		/// <summary>The value of one property, computed ones included; a MapiError when it is not set.</summary>
		internal static Value Get(Node n, Tags tag, bool unicode)
		{
			uint t = (uint)tag;
			switch (t & 0xFFFF0000)
			{
				case 0x0FFF0000: case 0x66700000: case 0x0FF90000: return new MapiBinary(tag, EntryId(n).ToByteArray());
				case 0x0FF60000: return new MapiBinary(tag, BitConverter.GetBytes(n.Id));
				case 0x0FFE0000: return new MapiInt32(tag, (int)n.Kind);
				case 0x0FFB0000: return new MapiBinary(tag, EntryId(Data.Store).ToByteArray());
				case 0x0FF80000: return new MapiBinary(tag, Data.Uid.ToByteArray());
				case 0x0E090000: if (n.Parent != null) return new MapiBinary(tag, EntryId(n.Parent).ToByteArray()); break;
				case 0x36020000: if (n.Kind == MAPI.TYPE.Folder) return new MapiInt32(tag, n.Messages.Count); break;
				case 0x36030000:
					if (n.Kind != MAPI.TYPE.Folder) break;
					int unread = 0;
					foreach (Node m in n.Messages) if (!(Get(m, Tags.PR_MESSAGE_FLAGS, false) is MapiInt32 f && (f.Value & 1) != 0)) unread++;
					return new MapiInt32(tag, unread);
				case 0x360A0000: if (n.Kind == MAPI.TYPE.Folder) return new MapiBoolean(tag, n.Folders.Count > 0); break;
				case 0x0E1B0000: if (n.Kind == MAPI.TYPE.Message) return new MapiBoolean(tag, n.Attachments.Count > 0); break;
				case 0x0FF40000: return new MapiInt32(tag, 0x3F);
			}
			if (n.Props.TryGetValue(t, out Value v)) return v;
			foreach (KeyValuePair<uint, Value> p in n.Props)
			{
				if ((p.Key & 0xFFFF0000) != (t & 0xFFFF0000)) continue;
				uint type = t & 0xFFFF, have = p.Key & 0xFFFF;
				if (type == 0) return p.Value;
				if (type == 0x1F && have == 0x1E) return new MapiUnicode(tag, ((MapiString)p.Value).Value);
				if (type == 0x1E && have == 0x1F) return new MapiString(tag, ((MapiUnicode)p.Value).Value);
			}
			return new MapiError(tag, Error.NotFound);
		}

		internal static Tags NameToTag(MAPINAMEID name, bool create)
		{
			if (!Data.Names.TryGetValue(name.Key, out int id))
			{
				if (!create) return 0;
				Data.Names[name.Key] = id = 0x8000 + Data.Names.Count;
				Write();
			}
			return (Tags)((uint)id << 16);
		}

		/// <summary>Files a new or changed message in its folder, tells the folder's tables, and writes the store.</summary>
		internal static void Save(Node n)
		{
			Node top = n;
			while (top.Kind != MAPI.TYPE.Message && top.Kind != MAPI.TYPE.Folder && top.Parent != null) top = top.Parent;
			if (top.Kind == MAPI.TYPE.Message && top.Parent != null && top.Parent.Kind == MAPI.TYPE.Folder)
			{
				List<Node> list = top.Parent.Messages;
				int i = list.IndexOf(top);
				if (i < 0) { list.Add(top); index[top.Id] = top; Notify(list, TableModified.EventType.RowAdded, top, list.Count > 1 ? list[list.Count - 2] : null); }
				else if (top.Dirty) Notify(list, TableModified.EventType.RowModified, top, i > 0 ? list[i - 1] : null);
			}
			top.Dirty = false;
			Write();
		}

		internal static void Remove(Node n)
		{
			List<Node> list = n.Kind == MAPI.TYPE.Folder ? n.Parent.Folders : n.Parent.Messages;
			list.Remove(n);
			index.Remove(n.Id);
			Notify(list, TableModified.EventType.RowDeleted, n, null);
		}

		internal static Node Clone(Node n)
		{
			var s = new MemoryStream();
			var f = new BinaryFormatter();
			Node parent = n.Parent; n.Parent = null;
			try { f.Serialize(s, n); } finally { n.Parent = parent; }
			s.Position = 0;
			return (Node)f.Deserialize(s);
		}

		static void Notify(List<Node> list, TableModified.EventType ev, Node row, Node prior)
		{
			// Every open table built on this list hears of the change at once, on the calling
			// thread, before Save or Remove returns; Windows MAPI instead delivers table
			// notifications to advise sinks asynchronously.
			foreach (IMAPITable t in Tables.ToArray())
				if (t.rows == list) t.Notify(ev, row, prior);
		}

		internal static void Write()
		{
			string path = Path;
			if (string.IsNullOrEmpty(path) || data == null) return;
			using (var f = File.Create(path)) new BinaryFormatter().Serialize(f, data);
		}
	}
}
