// Stand-in for the Outlook application, the COM server "Outlook.Application" that the program
// reaches by late binding (COMWrapper). Only the members the program calls: the MAPI namespace
// (Logon, GetItemFromID, GetDefaultFolder), the active explorer's selection, folder items, and
// the properties of mail, contact and recipient items. Items come from the same store as the
// MAPI33 stand-in and carry the same hex entry ids; Display shows the item in a window.
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using MAPI33;
using MAPI33.MapiTypes;

namespace Outlook
{
	[ProgId("Outlook.Application")]
	public class Application
	{
		private readonly Explorer explorer = new Explorer();
		public string Name => "Outlook";
		public string Version => "11.0";
		public NameSpace GetNamespace(string type)
		{
			if (type != "MAPI") throw new ArgumentException("Only the MAPI namespace exists.", nameof(type));
			return new NameSpace();
		}
		public Explorer ActiveExplorer() => explorer;
		/// <summary>
		/// An empty body here, whereas Outlook's Quit closes the application.
		/// </summary>
		public void Quit() { }
	}

	/// <summary>The explorer window; this stand-in has no window, so nothing is selected in it.</summary>
	public class Explorer
	{
		public Items Selection { get; } = new Items(new ArrayList());
		public MAPIFolder CurrentFolder => null;
	}

	public class NameSpace : IDisposable
	{
		private IMAPISession session;

		/// <summary>
		/// The profile and password are used only when they are strings, and showDialog and
		/// newSession are ignored, so no logon dialog ever appears as it can in Outlook.
		/// </summary>
		public void Logon(object profile, object password, object showDialog, object newSession)
		{
			if (session != null) return;
			Check(MAPI.LogonEx(IntPtr.Zero, profile as string, password as string, MAPI.FLAGS.Extended | MAPI.FLAGS.Unicode, out session));
		}
		public void Logoff() { Dispose(); }
		public void Dispose() { session?.Dispose(); session = null; }

		/// <summary>The item with this hex entry id: a MailItem, a ContactItem or another Item by its message class.</summary>
		public object GetItemFromID(string entryIdItem, object entryIdStore)
		{
			Logon(null, null, null, null);
			Check(session.OpenEntry(ENTRYID.Create(entryIdItem), IMessage.IID, IMAPISession.FLAGS.BestAccess, out MAPI.TYPE type, out IUnknown unk));
			if (!(unk is IMessage message)) throw new COMException("The entry id is not an item's.", unchecked((int)Error.InvalidEntryId));
			string cls = Item.Text(message, (Tags)0x001A001F) ?? "";
			return cls.StartsWith("IPM.Contact") ? new ContactItem(message) : cls.StartsWith("IPM.Note") ? new MailItem(message, session) : new Item(message);
		}

		/// <summary>A default folder (OlDefaultFolders value), found by the store's and root folder's entry-id properties.</summary>
		public MAPIFolder GetDefaultFolder(int type)
		{
			Logon(null, null, null, null);
			Check(session.OpenMsgStore(IntPtr.Zero, MAPI33.Helpers.EntryIds.Stores.Default(session), IMsgStore.IID, IMAPISession.FLAGS.BestAccess, out IMsgStore store));
			ENTRYID eid;
			if (type == 6)
				Check(store.GetReceiveFolder("IPM", 0, out eid, out string cls));
			else
			{
				// Only these OlDefaultFolders values are mapped here; any other gives tag 0 and a
				// COMException, while Outlook also serves further default folders.
				uint tag = type == 3 ? 0x35E30102u : type == 4 ? 0x35E20102u : type == 5 ? 0x35E40102u : type == 9 ? 0x36D00102u : type == 10 ? 0x36D10102u
					: type == 11 ? 0x36D20102u : type == 12 ? 0x36D30102u : type == 13 ? 0x36D40102u : type == 16 ? 0x36D70102u : 0;
				IMAPIProp holder = store;
				if (tag >= 0x36D00102u) { Check(store.OpenEntry(null, Guid.Empty, IMsgStore.FLAGS.BestAccess, out MAPI.TYPE t, out IUnknown root)); holder = (IMAPIProp)root; }
				if (tag == 0 || !(Item.Get(holder, (Tags)tag) is MapiBinary id)) throw new COMException("No such default folder.", unchecked((int)Error.NotFound));
				eid = ENTRYID.Create(id.Value);
			}
			Check(store.OpenEntry(eid, IMAPIFolder.IID, IMsgStore.FLAGS.BestAccess, out MAPI.TYPE ft, out IUnknown folder));
			return new MAPIFolder((IMAPIFolder)folder, session);
		}

		internal static void Check(Error e)
		{
			if (e != Error.Success) throw new COMException(e.ToString(), unchecked((int)e));
		}
	}

	public class MAPIFolder
	{
		private readonly IMAPIFolder folder;
		private readonly IMAPISession session;
		internal MAPIFolder(IMAPIFolder folder, IMAPISession session) { this.folder = folder; this.session = session; }
		public string Name => Item.Text(folder, Tags.PR_DISPLAY_NAME_W);

		/// <summary>The folder's messages, as items.</summary>
		public Items Items
		{
			// Every read opens the contents table and loads all items at once, so the result is a
			// snapshot; Outlook's Items is a live collection of the folder.
			get
			{
				NameSpace.Check(folder.GetContentsTable(0, out IMAPITable table));
				NameSpace.Check(table.SetColumns(new[] { Tags.PR_ENTRYID }, 0));
				table.GetRowCount(out int count);
				NameSpace.Check(table.QueryRows(count, 0, out Value[,] rows));
				var items = new ArrayList();
				var ns = new NameSpace();
				for (int i = 0; i < rows.GetLength(0); i++)
					if (rows[i, 0] is MapiBinary eid) items.Add(ns.GetItemFromID(eid.ToString(), null));
				return new Items(items);
			}
		}
	}

	public class Items : IEnumerable
	{
		private readonly ArrayList items;
		internal Items(ArrayList items) { this.items = items; }
		public int Count => items.Count;
		public object this[object index] => items[Convert.ToInt32(index) - 1];
		public IEnumerator GetEnumerator() => items.GetEnumerator();
	}

	/// <summary>An item of the store: its properties are read when it is opened.</summary>
	public class Item
	{
		protected readonly IMessage message;
		internal Item(IMessage message) { this.message = message; }
		/// <summary>
		/// Zero for any item that is neither mail nor contact, whereas Outlook gives each kind of
		/// item its own OlObjectClass value.
		/// </summary>
		public virtual int Class => 0;
		public string EntryID => Get(message, Tags.PR_ENTRYID).ToString();
		public string Subject => Text(message, Tags.PR_SUBJECT_W) ?? "";
		public string Body => Text(message, Tags.PR_BODY_W) ?? "";
		public string MessageClass => Text(message, (Tags)0x001A001F) ?? "";

		/// <summary>Shows the item in a window, as an inspector does.</summary>
		public void Display(object modal)
		{
			var form = new Form { Text = Subject, Width = 600, Height = 400 };
			form.Controls.Add(new TextBox { Multiline = true, ReadOnly = true, Dock = DockStyle.Fill, ScrollBars = ScrollBars.Vertical,
				Text = Details().Replace("\n", Environment.NewLine) });
			if (modal is bool m && m) form.ShowDialog(); else form.Show();
		}
		protected virtual string Details() => MessageClass + "\nSubject: " + Subject + "\n\n" + Body;

		internal static Value Get(IMAPIProp prop, Tags tag)
		{
			prop.GetProps(new[] { tag }, IMAPIProp.FLAGS.Unicode, out Value[] values);
			return values[0];
		}
		internal static string Text(IMAPIProp prop, Tags tag) => Get(prop, tag) is MapiUnicode u ? u.Value : null;
	}

	public class MailItem : Item
	{
		private readonly IMAPISession session;
		internal MailItem(IMessage message, IMAPISession session) : base(message) { this.session = session; }
		public override int Class => 43; // olMail
		public int Importance => Get(message, Tags.PR_IMPORTANCE) is MapiInt32 i ? i.Value : 1;
		/// <summary>The follow-up flag's due date (PR_REPLY_TIME); Outlook's "none" date when there is none.</summary>
		public DateTime FlagDueBy => Get(message, (Tags)0x00300040) is MapiSysTime t ? t.Value.ToLocalTime() : new DateTime(4501, 1, 1);
		public string To => Text(message, (Tags)0x0E04001F) ?? "";
		public string CC => Text(message, (Tags)0x0E03001F) ?? "";
		public string BCC => Text(message, (Tags)0x0E02001F) ?? "";
		public string SenderName => Text(message, Tags.PR_SENDER_NAME_W) ?? "";
		public string SenderEmailAddress => Text(message, (Tags)0x0C1F001F) ?? "";
		public string SenderEmailType => Text(message, (Tags)0x0C1E001F) ?? "";

		public Recipients Recipients
		{
			get
			{
				Tags[] cols = { Tags.PR_DISPLAY_NAME_W, Tags.PR_EMAIL_ADDRESS_W, Tags.PR_ADDRTYPE_W, Tags.PR_RECIPIENT_TYPE };
				NameSpace.Check(message.GetRecipientTable(IMessage.FLAGS.Unicode, out IMAPITable table));
				NameSpace.Check(table.SetColumns(cols, 0));
				table.GetRowCount(out int count);
				NameSpace.Check(table.QueryRows(count, 0, out Value[,] rows));
				var list = new ArrayList();
				for (int i = 0; i < rows.GetLength(0); i++)
					list.Add(new Recipient((rows[i, 0] as MapiUnicode)?.Value, (rows[i, 1] as MapiUnicode)?.Value,
						(rows[i, 2] as MapiUnicode)?.Value, rows[i, 3] is MapiInt32 t ? t.Value : 1));
				return new Recipients(list);
			}
		}
		protected override string Details() => "From: " + SenderName + " <" + SenderEmailAddress + ">\nTo: " + To + "\nCc: " + CC + "\nSubject: " + Subject + "\n\n" + Body;
	}

	public class ContactItem : Item
	{
		static readonly Guid PSETID_Address = new Guid("00062004-0000-0000-C000-000000000046");
		internal ContactItem(IMessage message) : base(message) { }
		public override int Class => 40; // olContact
		public string Email1Address => Address(0x8083);
		public string Email2Address => Address(0x8093);
		public string Email3Address => Address(0x80A3);
		private string Address(int id) =>
			MAPI33.Helpers.Property.Get(message, new MAPINAMEIDInt(PSETID_Address, id, TagTypes.TypeUnicode), out Value v) == Error.Success && v is MapiUnicode u ? u.Value : "";
		protected override string Details() => Subject + "\n" + Email1Address + "\n" + Email2Address + "\n" + Email3Address;
	}

	public class Recipients : IEnumerable
	{
		private readonly ArrayList list;
		internal Recipients(ArrayList list) { this.list = list; }
		public int Count => list.Count;
		/// <summary>
		/// Takes only a 1-based number here; Outlook's Recipients.Item also accepts a recipient's
		/// name.
		/// </summary>
		public object this[int index] => list[index - 1];
		public IEnumerator GetEnumerator() => list.GetEnumerator();
	}

	public class Recipient
	{
		internal Recipient(string name, string address, string type, int recipientType)
		{
			Name = name ?? address ?? ""; Address = address ?? ""; Type = recipientType;
			AddressEntry = new AddressEntry { Name = Name, Address = Address, Type = type ?? "SMTP" };
		}
		public string Name { get; }
		public string Address { get; }
		public int Type { get; }
		public AddressEntry AddressEntry { get; }
	}

	public class AddressEntry
	{
		public string Name { get; set; }
		public string Address { get; set; }
		public string Type { get; set; }
	}
}
