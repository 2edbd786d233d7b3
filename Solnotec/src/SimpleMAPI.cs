/*
 * Lets the program read and change mail through a mail client's Simple MAPI DLL. SimpleMAPIDll
 * binds the DLL's exports by name into the mapi* fields. It then offers only the features that
 * both the client subclass declares and the bound exports can serve. The Mapi*Desc structs copy
 * native MapiMessage and MapiRecipDesc data into managed MessageDesc and Recipient objects.
 * MessageDesc.MarshalToNative builds the reverse copy, which must later be released through
 * Cleanup. SMapiEmail fills a data row from a MessageDesc and routes marking, deleting and body
 * reads through the current SMapiSession, keyed by its ASCII message id.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace Solnotec
{
	/// <summary>The Windows loader calls that bind a mail client's Simple MAPI DLL.</summary>
	internal static class Win32Dll
	{
		[Flags]
		internal enum LoadLibraryExFlags : uint
		{
			DontResolveDllReferences = 0x1,
			AsDataFile = 0x2,
			WithAlteredSearchPath = 0x8,
		}

		/// <summary>
		/// Returns zero on failure; SetLastError lets Marshal.GetLastWin32Error report the reason.
		/// </summary>
		[DllImport("kernel32", CharSet = CharSet.Unicode, SetLastError = true)]
		internal static extern IntPtr LoadLibraryEx(string fileName, IntPtr file, LoadLibraryExFlags flags);

		[DllImport("kernel32", SetLastError = true)]
		internal static extern bool FreeLibrary(IntPtr module);

		/// <summary>
		/// Export names are ANSI, hence CharSet.Ansi; the result is zero when the module does not
		/// export the name, which Bind turns into a null delegate.
		/// </summary>
		[DllImport("kernel32", CharSet = CharSet.Ansi, SetLastError = true)]
		internal static extern IntPtr GetProcAddress(IntPtr module, string procName);

		/// <summary>
		/// Finds a module only if it is already loaded in this process; it neither loads the module
		/// nor adds a reference to it.
		/// </summary>
		[DllImport("kernel32", CharSet = CharSet.Unicode, SetLastError = true)]
		internal static extern IntPtr GetModuleHandle(string moduleName);
	}

	/// <summary>
	/// A Simple MAPI client DLL: binds the MAPI functions the DLL exports. A function the client
	/// lacks stays unbound, and the features that need it are not offered.
	/// </summary>
	internal abstract class SimpleMAPIDll : SimpleMAPIBase
	{
		/// <summary>
		/// Fixed in the constructor as the intersection of the client's declared features and those
		/// its exports can serve.
		/// </summary>
		private readonly SupportedFeatures features;

		protected SimpleMAPIDll(string clientApp, string mapiDllPath, SupportedFeatures clientFeatures) : base(clientApp, mapiDllPath)
		{
			// Environment variables in the path are expanded first. If that module is not already
			// loaded, module is zero, every Bind yields null and the check below throws.
			IntPtr module = Win32Dll.GetModuleHandle(Environment.ExpandEnvironmentVariables(mapiDllPath));
			mapiLogon = Bind<MAPILogonDlgt>(module, "MAPILogon");
			mapiLogoff = Bind<MAPILogoffDlgt>(module, "MAPILogoff");
			mapiFindNext = Bind<MAPIFindNextDlgt>(module, "MAPIFindNext");
			mapiReadMail = Bind<MAPIReadMailDlgt>(module, "MAPIReadMail");
			mapiDeleteMail = Bind<MAPIDeleteMailDlgt>(module, "MAPIDeleteMail");
			mapiSaveMail = Bind<MAPISaveMailDlgt>(module, "MAPISaveMail");
			mapiSendDocuments = Bind<MAPISendDocumentsDlgt>(module, "MAPISendDocuments");
			mapiSendMail = Bind<MAPISendMailDlgt>(module, "MAPISendMail");
			mapiResolveName = Bind<MAPIResolveNameDlgt>(module, "MAPIResolveName");
			mapiAddress = Bind<MAPIAddressDlgt>(module, "MAPIAddress");
			mapiDetails = Bind<MapiDetailsDlgt>(module, "MAPIDetails");
			mapiFreeBuffer = Bind<MAPIFreeBufferDlgt>(module, "MAPIFreeBuffer");
			// Logon, logoff, find-next, read and free-buffer are required; any other export may be
			// missing, which only removes features.
			if (mapiLogon == null || mapiLogoff == null || mapiFindNext == null || mapiReadMail == null || mapiFreeBuffer == null)
				throw new ArgumentException(string.Format("\"{0}\" is not a Simple MAPI implementation.", mapiDllPath), "mapiDllPath");

			// Reading is always possible once the required exports are bound. Example:
			// SimpleMAPIeu declares NewMail, GetPlainTextBody, GetRead and GetUnRead. If its DLL
			// also exports MAPIDeleteMail and MAPISaveMail, bound gains Delete, SetRead and
			// SetUnRead, but the & below drops them. A missing MAPISendDocuments would drop
			// NewMail.
			SupportedFeatures bound = SupportedFeatures.GetPlainTextBody | SupportedFeatures.GetRead | SupportedFeatures.GetUnRead;
			if (mapiSendDocuments != null) bound |= SupportedFeatures.NewMail;
			if (mapiDeleteMail != null) bound |= SupportedFeatures.Delete;
			if (mapiSaveMail != null) bound |= SupportedFeatures.SetRead | SupportedFeatures.SetUnRead;
			features = clientFeatures & bound;
		}

		/// <summary>
		/// Returns null when the module is zero or the export is absent, so callers can test each
		/// field; the cast through object lets the returned Delegate become T.
		/// </summary>
		private static T Bind<T>(IntPtr module, string name) where T : class
		{
			IntPtr proc = module == IntPtr.Zero ? IntPtr.Zero : Win32Dll.GetProcAddress(module, name);
			return proc == IntPtr.Zero ? null : (T)(object)Marshal.GetDelegateForFunctionPointer(proc, typeof(T));
		}

		protected override SupportedFeatures GetSupportedFeatures()
		{
			return features;
		}
	}

	/// <summary>Outlook Express (MSOE.DLL).</summary>
	internal class SimpleMAPIoe : SimpleMAPIDll
	{
		/// <summary>
		/// Declares every feature; the base constructor still removes those whose exports the DLL
		/// lacks.
		/// </summary>
		internal SimpleMAPIoe(string clientApp, string mapiDllPath) : base(clientApp, mapiDllPath,
			SupportedFeatures.NewMail | SupportedFeatures.Delete | SupportedFeatures.GetPlainTextBody |
			SupportedFeatures.GetRead | SupportedFeatures.SetRead | SupportedFeatures.GetUnRead | SupportedFeatures.SetUnRead) { }
	}

	/// <summary>Eudora (EUMAPI32.DLL): reads the mail, keeps its read state to itself.</summary>
	internal class SimpleMAPIeu : SimpleMAPIDll
	{
		/// <summary>
		/// Declares no Delete, SetRead or SetUnRead, so these stay off even when the DLL exports
		/// them.
		/// </summary>
		internal SimpleMAPIeu(string clientApp, string mapiDllPath) : base(clientApp, mapiDllPath,
			SupportedFeatures.NewMail | SupportedFeatures.GetPlainTextBody | SupportedFeatures.GetRead | SupportedFeatures.GetUnRead) { }
	}

	/// <summary>Mozilla Thunderbird (MOZMAPI32.DLL): reads the mail, keeps its read state to itself.</summary>
	internal class SimpleMAPImo : SimpleMAPIDll
	{
		/// <summary>
		/// Same declared features as SimpleMAPIeu.
		/// </summary>
		internal SimpleMAPImo(string clientApp, string mapiDllPath) : base(clientApp, mapiDllPath,
			SupportedFeatures.NewMail | SupportedFeatures.GetPlainTextBody | SupportedFeatures.GetRead | SupportedFeatures.GetUnRead) { }
	}

	/// <summary>A recipient (Simple MAPI MapiRecipDesc) in managed form; it marshals to the native layout.</summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	internal class Recipient
	{
		/// <summary>
		/// Field order and types must match MapiRecipDesc, because StructureToPtr writes this class
		/// straight into native memory, with the strings as ANSI pointers.
		/// </summary>
		public int reserved;
		public RecipientClass recipClass;
		public string name;
		public string address;
		public int eIDSize;
		public IntPtr entryID;

		/// <summary>Frees the strings of a recipient marshalled to ptr, and the block itself when free is set.</summary>
		internal static void Cleanup(IntPtr ptr, bool free)
		{
			if (ptr == IntPtr.Zero)
				return;
			// Frees the ANSI strings StructureToPtr allocated for name and address. The block
			// itself is freed only when free is set, because array elements share one block.
			Marshal.DestroyStructure(ptr, typeof(Recipient));
			if (free)
				Marshal.FreeCoTaskMem(ptr);
		}
	}

	/// <summary>Simple MAPI's MapiRecipDesc as the client DLL returns it.</summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct MapiRecipDesc
	{
		public int reserved;
		public int recipClass;
		public IntPtr name;
		public IntPtr address;
		public int eIDSize;
		public IntPtr entryID;

		/// <summary>
		/// Copies the class and the two strings; the entry id fields are left at their defaults in
		/// the result.
		/// </summary>
		internal Recipient MarshalToManaged()
		{
			Recipient r = new Recipient();
			r.recipClass = (RecipientClass)recipClass;
			r.name = Marshal.PtrToStringAnsi(name);
			r.address = Marshal.PtrToStringAnsi(address);
			return r;
		}
	}

	/// <summary>Simple MAPI's MapiMessage as the client DLL returns it.</summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct MapiMessageDesc
	{
		public int reserved;
		public IntPtr subject;
		public IntPtr noteText;
		public IntPtr messageType;
		public IntPtr dateReceived;
		public IntPtr conversationID;
		public SMAPIMessageDescFlags flags;
		public IntPtr originator;
		public int recipCount;
		public IntPtr recips;
		public int fileCount;
		public IntPtr files;

		internal MessageDesc MarshalToManaged()
		{
			MessageDesc m = new MessageDesc();
			m.subject = Marshal.PtrToStringAnsi(subject);
			m.noteText = Marshal.PtrToStringAnsi(noteText);
			m.messageType = Marshal.PtrToStringAnsi(messageType);
			m.dateReceived = Marshal.PtrToStringAnsi(dateReceived);
			m.conversationID = Marshal.PtrToStringAnsi(conversationID);
			m.flags = flags;
			// A null originator pointer leaves m.originator null.
			if (originator != IntPtr.Zero)
				m.originator = ((MapiRecipDesc)Marshal.PtrToStructure(originator, typeof(MapiRecipDesc))).MarshalToManaged();
			// Recipients lie back to back in one array, so element i starts i * size bytes after
			// recips; for example, the third is at recips + 2 * size. A recipCount of zero gives
			// an empty array and never reads recips.
			m.recipients = new Recipient[recipCount];
			int size = Marshal.SizeOf(typeof(MapiRecipDesc));
			for (int i = 0; i < recipCount; i++)
				m.recipients[i] = ((MapiRecipDesc)Marshal.PtrToStructure(new IntPtr(recips.ToInt64() + i * size), typeof(MapiRecipDesc))).MarshalToManaged();
			return m;
		}
	}

	/// <summary>A message in managed form (attachments are not carried).</summary>
	internal class MessageDesc
	{
		public string subject, noteText, messageType, dateReceived, conversationID;
		public SMAPIMessageDescFlags flags;
		public Recipient originator;
		/// <summary>
		/// Starts empty rather than null, so MarshalToNative and Populate can iterate it without a
		/// check.
		/// </summary>
		public Recipient[] recipients = new Recipient[0];

		/// <summary>A native MapiMessage copy, to be released with Cleanup.</summary>
		internal IntPtr MarshalToNative()
		{
			MapiMessageDesc m = new MapiMessageDesc();
			// Each string gets its own CoTaskMem block; a null field becomes a null pointer.
			m.subject = Marshal.StringToCoTaskMemAnsi(subject);
			m.noteText = Marshal.StringToCoTaskMemAnsi(noteText);
			m.messageType = Marshal.StringToCoTaskMemAnsi(messageType);
			m.dateReceived = Marshal.StringToCoTaskMemAnsi(dateReceived);
			m.conversationID = Marshal.StringToCoTaskMemAnsi(conversationID);
			m.flags = flags;
			if (originator != null)
			{
				// The originator is written as a Recipient, whose layout matches MapiRecipDesc,
				// into a separate block that Cleanup frees.
				m.originator = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(Recipient)));
				Marshal.StructureToPtr(originator, m.originator, false);
			}
			int size = Marshal.SizeOf(typeof(Recipient));
			m.recipCount = recipients.Length;
			// At least one byte is allocated, so recips is a real block even for zero recipients
			// and Cleanup always has one block to free.
			m.recips = Marshal.AllocCoTaskMem(Math.Max(1, size * recipients.Length));
			for (int i = 0; i < recipients.Length; i++)
				Marshal.StructureToPtr(recipients[i], new IntPtr(m.recips.ToInt64() + i * size), false);
			// The caller owns the returned block and every block it points to, and must pass it to
			// Cleanup with free set.
			IntPtr ptr = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(MapiMessageDesc)));
			Marshal.StructureToPtr(m, ptr, false);
			return ptr;
		}

		/// <summary>Frees what MarshalToNative allocated, and the message block itself when free is set.</summary>
		internal static void Cleanup(IntPtr ptr, bool free)
		{
			if (ptr == IntPtr.Zero)
				return;
			// Reads back the pointers MarshalToNative stored, so it must only be given blocks
			// built there.
			MapiMessageDesc m = (MapiMessageDesc)Marshal.PtrToStructure(ptr, typeof(MapiMessageDesc));
			foreach (IntPtr s in new IntPtr[] { m.subject, m.noteText, m.messageType, m.dateReceived, m.conversationID })
				Marshal.FreeCoTaskMem(s);
			Recipient.Cleanup(m.originator, true);
			int size = Marshal.SizeOf(typeof(Recipient));
			for (int i = 0; i < m.recipCount; i++)
				Recipient.Cleanup(new IntPtr(m.recips.ToInt64() + i * size), false);
			Marshal.FreeCoTaskMem(m.recips);
			if (free)
				Marshal.FreeCoTaskMem(ptr);
		}
	}

	/// <summary>An e-mail read through Simple MAPI; its message id is the entry id.</summary>
	internal class SMapiEmail : Email
	{
		internal SMapiEmail(System.Data.DataRowBuilder rb) : base(rb) { }

		/// <summary>
		/// Cast from the app-wide sync controller's session; it throws InvalidCastException when
		/// that session is not an SMapiSession.
		/// </summary>
		internal SMapiSession Session { get { return (SMapiSession)App.SyncController.Session; } }

		/// <summary>
		/// The entry id bytes are read as ASCII. Populate(string) converts back the same way, so
		/// ids round-trip only while they are ASCII.
		/// </summary>
		internal string MessageId { get { return Encoding.ASCII.GetString(EntryId); } }

		public override SupportedFeatures SupportedFeatures { get { return Session.SupportedFeatures; } }

		public override bool Read
		{
			get { return base.Read; }
			// Setting goes through SetRead rather than storing the value, so the change reaches
			// the mail client. Populate writes base.Read to bypass this path.
			set { SetRead(value); }
		}

		internal void Populate(string messageId, MessageDesc message)
		{
			Populate(Encoding.ASCII.GetBytes(messageId), message);
		}

		/// <summary>Fills the row from a message header; Simple MAPI dates read "YYYY/MM/DD HH:MM".</summary>
		internal void Populate(byte[] messageId, MessageDesc message)
		{
			// Held true while the row is filled, and reset in finally even if a setter throws.
			mapiNotification = true;
			try
			{
				EntryId = messageId;
				// The same bytes serve as both entry id and instance key.
				InstanceKey = messageId;
				Recipient from = message.originator;
				// The name falls back to the address, then to empty. For example, a null name with
				// address "SMTP:x@y" gives SenderName "SMTP:x@y" and SenderEmailAddress "x@y"; the
				// prefix is matched case-insensitively.
				SenderName = from != null && !string.IsNullOrEmpty(from.name) ? from.name : from != null ? from.address ?? string.Empty : string.Empty;
				SenderEmailAddress = from != null && from.address != null ? (from.address.StartsWith("SMTP:", StringComparison.OrdinalIgnoreCase) ? from.address.Substring(5) : from.address) : string.Empty;
				SenderEmailType = "SMTP";
				Subject = message.subject ?? string.Empty;
				DateTime received;
				// A missing date, or one in any other format, becomes DateTime.MinValue; sent and
				// received times both take this one value.
				if (!DateTime.TryParseExact(message.dateReceived, "yyyy/MM/dd HH:mm", CultureInfo.InvariantCulture, DateTimeStyles.None, out received))
					received = DateTime.MinValue;
				ReceivedTime = SentTime = received;
				ArrayList to = new ArrayList();
				foreach (Recipient r in message.recipients)
					if (r.recipClass == RecipientClass.To) to.Add(r.name ?? r.address);
				RecipientsNames = string.Join("; ", (string[])to.ToArray(typeof(string)));
				// Read is true exactly when the Unread flag is clear.
				base.Read = (message.flags & SMAPIMessageDescFlags.Unread) == 0;
				HasAttachments = false;
				Importance = SyncImportance.Normal;
				FollowupFlag = FollowupFlag.None;
				FlagColor = FollowupFlagColor.None;
			}
			finally
			{
				mapiNotification = false;
			}
		}

		protected override void SetReadImpl(bool readValue)
		{
			// MarkAsRead takes the current header and returns an id. The row is refilled from the
			// header read under that id, so EntryId and Read follow what the session reports.
			string id = Session.MarkAsRead(Session.ReadMailHeader(MessageId), readValue, MessageId);
			Populate(id, Session.ReadMailHeader(id));
		}

		protected override void DeleteImpl(IWin32Window wnd, bool moveToDeletedFolder)
		{
			Session.DeleteMail(wnd, MessageId);
		}

		protected override string GetPlainTextBodyImpl(int maxLength)
		{
			MessageDesc message = Session.ReadMailText(MessageId);
			// Null when the session returns no message or no text; otherwise cut to maxLength by
			// Util.TruncateString.
			return message == null || message.noteText == null ? null : Util.TruncateString(message.noteText, maxLength);
		}
	}
}
