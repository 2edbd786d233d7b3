// Names of MAPI33's nested namespaces as the MAPI files of this library write them.
global using MapiTypes = MAPI33.MapiTypes;
global using WellKnownValues = MAPI33.WellKnownValues;
global using EntryIds = MAPI33.Helpers.EntryIds;
global using Helpers = MAPI33.Helpers;

using System;
using System.Collections;
using System.Data;
using System.Diagnostics;
using System.Windows.Forms;
using Microsoft.Win32;
using MAPI33;
using MAPI33.MapiTypes;

namespace Solnotec
{
	/// <summary>
	/// The extended MAPI session (Outlook and other extended MAPI clients), through MAPI33.
	/// </summary>
	internal class MapiSession : Session
	{
		// Outlook's named property sets.
		internal static readonly Guid PropSet_OlTasks = new Guid("00062003-0000-0000-C000-000000000046");
		internal static readonly Guid PropSet_OlAppointments = new Guid("00062002-0000-0000-C000-000000000046");
		internal static readonly Guid PropSet_OLCommon = new Guid("00062008-0000-0000-C000-000000000046");
		internal static readonly Guid PropSet_OLPublicStrings = new Guid("00020329-0000-0000-C000-000000000046");
		// The program's own property set (the activity id of items it creates).
		internal static readonly Guid PropSet_Accomplice = new Guid("1e481273-5233-4c78-baad-cc9eebfbb7b8");

		const string profilesKey = @"Software\Microsoft\Windows NT\CurrentVersion\Windows Messaging Subsystem\Profiles";
		const Tags OwnerEntryId = (Tags)0x661B0102, OwnerName = (Tags)0x661C001F, AddrType = (Tags)0x3002001E,
			EmailAddress = (Tags)0x3003001F, SmtpAddress = (Tags)0x39FE001F;

		private readonly string mapiDllPath;
		private IMAPISession session;
		private Value[] userProperties;

		internal MapiSession(string mapiDllPath)
		{
			this.mapiDllPath = mapiDllPath;
		}

		internal IMAPISession IMapiSession { get { return this.session; } }

		/// <summary>The user: [0] entry id, [1] display name, [2] address type, [3] e-mail address.</summary>
		internal Value[] UserProperties { get { return this.userProperties; } }
		internal byte[] UserEntryId { get { return ((MapiBinary)userProperties[0]).Value; } }
		internal string UserDisplayName { get { return ((MapiUnicode)userProperties[1]).Value; } }
		internal string UserEmailAddressType { get { return ((MapiString)userProperties[2]).Value; } }
		internal string UserEmailAddress { get { return ((MapiUnicode)userProperties[3]).Value; } }

		internal override SupportedFeatures SupportedFeatures { get { return MapiEmails.supportedFeatures; } }

		/// <summary>Logs on to the chosen profile (or the default one) and reads who the user is.</summary>
		protected override void DoInitialize()
		{
			string profile = App.Preferences.EmailProfile;
			MAPI.FLAGS flags = MAPI.FLAGS.Extended | MAPI.FLAGS.Unicode | (string.IsNullOrEmpty(profile) ? MAPI.FLAGS.UseDefaultProfile : MAPI.FLAGS.ExplicitProfile);
			Trace.WriteLineIf(App.MapiTrace.TraceInfo, "calling: MAPI.LogonEx( IntPtr.Zero, profile, null, flags, out session )", "MAPI TRACE");
			MapiException.Call(MAPI.Initialize(null));
			MapiException.Call(MAPI.LogonEx(IntPtr.Zero, profile, null, flags, out this.session));
			this.userProperties = ReadIdentity();
			Trace.WriteLineIf(App.TraceSwitch.TraceError, "Logged on to extended MAPI" + (mapiDllPath != null ? " (" + mapiDllPath + ")" : ""), "INFORMATION");
		}

		/// <summary>The owner of the default store; name and address come from the owner's entry when it opens.</summary>
		private Value[] ReadIdentity()
		{
			byte[] eid = new byte[0];
			string name = Environment.UserName, type = "SMTP", email = string.Empty;
			ENTRYID storeId = EntryIds.Stores.Default(this.session);
			if (storeId != null && MapiException.Succeeded(this.session.OpenMsgStore(IntPtr.Zero, storeId, IMsgStore.IID, IMAPISession.FLAGS.BestAccess, out IMsgStore store)))
				using (store)
				{
					store.GetProps(new Tags[] { OwnerEntryId, OwnerName }, IMAPIProp.FLAGS.Unicode, out Value[] props);
					if (props[1] is MapiUnicode owner) name = owner.Value;
					if (props[0] is MapiBinary id)
					{
						eid = id.Value;
						if (MapiException.Succeeded(this.session.OpenEntry(ENTRYID.Create(eid), Guid.Empty, IMAPISession.FLAGS.BestAccess, out MAPI.TYPE t, out IUnknown unk)) && unk is IMAPIProp entry)
							using (unk)
							{
								entry.GetProps(new Tags[] { AddrType, EmailAddress, SmtpAddress }, IMAPIProp.FLAGS.Unicode, out props);
								if (props[0] is MapiString a) type = a.Value;
								if (props[2] is MapiUnicode smtp) { email = smtp.Value; type = "SMTP"; }
								else if (props[1] is MapiUnicode e) email = e.Value;
							}
					}
				}
			return new Value[] { new MapiBinary(Tags.PR_ENTRYID, eid), new MapiUnicode(Tags.PR_DISPLAY_NAME_W, name),
				new MapiString(AddrType, type), new MapiUnicode(SmtpAddress, email) };
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.session != null)
			{
				this.session.Dispose();
				this.session = null;
			}
			base.Dispose(disposing);
		}

		internal override Emails CreateEmailsDataTable() { return new MapiEmails(); }
		internal override Emails CreateEmailsDataTable(DataTable table) { return new MapiEmails(table); }

		/// <summary>A new e-mail is not among the features of this session (see SupportedFeatures).</summary>
		internal override void NewEmail(IWin32Window wnd) { }

		/// <summary>The MAPI profiles of the user.</summary>
		internal static IList GetProfiles()
		{
			using (RegistryKey key = Registry.CurrentUser.OpenSubKey(profilesKey))
				return key == null ? new string[0] : key.GetSubKeyNames();
		}

		internal static string GetDefaultProfile()
		{
			using (RegistryKey key = Registry.CurrentUser.OpenSubKey(profilesKey))
				return key == null ? string.Empty : (string)key.GetValue("DefaultProfile", string.Empty);
		}
	}
}
