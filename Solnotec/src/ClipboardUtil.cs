/*
 * Reads drag-and-drop and clipboard payloads: the Has* probes test which formats an IDataObject
 * carries, GetDataType picks one kind by a fixed priority, and the Get* methods pull the payload
 * out. Email drags take the longest path. GetEmails returns typed Email rows directly. Otherwise
 * GetOomEmails matches the tab-separated text against the current Outlook explorer selection by
 * subject. When the sync controller uses MAPI, each matched item is then reopened by entry id and
 * rebuilt as a MapiEmail. The GetRecipientList overloads turn an email's recipients into known
 * contacts.
 */
namespace Solnotec {
	using System;
	using System.Windows.Forms;
	using System.Collections;
	using System.Text.RegularExpressions;
	using System.Diagnostics;
	using Solnotec.IOutlook;
	using MAPI33;
	using static Solnotec.Controller;

	public class ClipboardUtil {

		internal static bool HasURL(IDataObject data) {
			return data.GetDataPresent("UniformResourceLocator") || data.GetDataPresent("UniformResourceLocatorW");
		}

		/// <summary>
		/// Reads the plain text format, not the URL formats HasURL checks, and returns an empty
		/// string when no text is present.
		/// </summary>
		internal static string GetURL(IDataObject data) {
			string url = "";
			if (data.GetDataPresent(DataFormats.Text)) {
				url = data.GetData(DataFormats.Text).ToString();
			}
			return url;
		}

		internal static bool HasActivity(IDataObject data) {
			return data.GetDataPresent(typeof(InheritedActivity));
		}

		internal static InheritedActivity GetActivity(IDataObject data) {
			return data.GetData(typeof(InheritedActivity)) as InheritedActivity;
		}

		internal static bool HasNote(IDataObject data) {
			return data.GetDataPresent(typeof(InheritedNote));
		}

		internal static InheritedNote GetNote(IDataObject data) {
			return data.GetData(typeof(InheritedNote)) as InheritedNote;
		}

		internal static bool HasContact(IDataObject data) {
			return data.GetDataPresent(typeof(InheritedContact));
		}

		internal static InheritedContact GetContact(IDataObject data) {
			return data.GetData(typeof(InheritedContact)) as InheritedContact;
		}

		internal static bool HasFiles(IDataObject data) {
			return data.GetDataPresent(DataFormats.FileDrop);
		}

		internal static string[] GetFiles(IDataObject data) {
			return (string[])data.GetData(DataFormats.FileDrop);
		}

		internal static bool HasEmailData(IDataObject data) {
			return HasEmailRows(data)||HasEmails(data);
		}

		internal static bool HasEmails(IDataObject data) {
			// A message drag is recognised only when both private formats and the string text are
			// present, because GetOomEmails parses that string text.
			return data.GetDataPresent("RenPrivateSourceFolder") && data.GetDataPresent("RenPrivateMessages") && data.GetDataPresent(DataFormats.StringFormat);
		}

		internal static bool HasEmailRows(IDataObject data) {
			return data.GetDataPresent(typeof(Email[]));
		}

		internal static Email[] GetEmailRows(IDataObject data) {
			return data.GetData(typeof(Email[])) as Email[];
		}

		private static IEmail[] GetOomEmails(IDataObject data) {
			// Normalising CRLF to LF before splitting keeps a trailing \r out of the last field,
			// where it would fail the exact subject comparison.
			string clipboard = ((string)data.GetData(DataFormats.StringFormat)).Replace("\r\n","\n");
			string[] clipboardLines = clipboard.Split('\n');
			int snLength;
			int linesLength;
			ArrayList emails;

			// The first line is the header, and its column count is the width every data row must
			// have; for example "a\tb\tc\td" gives snLength 4.
			snLength = clipboardLines[0].Split('\t').Length;
			linesLength = clipboardLines.Length - 1;

			emails = new ArrayList();
			// Gives up only when there is no line after the first and the header has fewer than
			// four columns; otherwise the Outlook selection is searched.
			if (linesLength <= 0 && snLength < 4) {
				MessageBox.Show(App.DialogParent, "Drag and Drop of that type of information is not yet supported");
				return new IEmail[0];
			}

			// The using blocks release every wrapper opened here on exit, but the matched MailItem
			// wrappers collected in emails stay alive for the caller.
			using (OutlookApp outlook = OutlookApplication.Create()) using(NameSpace nameSpace = outlook.GetNamespace("MAPI")) using(Explorer exp = outlook.ActiveExplorer()) using(MAPIFolder outlookCurrentFolder = exp.CurrentFolder) using(Items location = exp.Selection) {
				foreach (object liobj in location) {
					if (liobj!=null) {
						MailItem li = (MailItem) COMWrapper.Wrap(liobj, typeof(MailItem));
						// Selected items whose class isn't olMail are released and skipped.
						if (li.Class != OlObjectClass.olMail) {
							li.Dispose();
							continue;
						}

						string subject = li.Subject;
						int i;

						// Rows start at 1 to skip the header. A row is consumed (set to null) when
						// its width differs from the header or when one of its fields equals the
						// subject exactly. So each row can vouch for at most one selected item,
						// and two items with the same subject need two rows.
						for (i = 1; i < clipboardLines.Length; i++) {
							if (clipboardLines[i] != null) {
								string[] csValues = clipboardLines[i].Split('\t');
								if (csValues.Length != snLength) {
									clipboardLines[i] = null;
									continue;
								}
								int j;
								for (j = 0; j < csValues.Length; j++) {
									if (csValues[j] == subject) break;
								}
								if (j < csValues.Length && csValues[j] == subject) {
									clipboardLines[i] = null;
									emails.Add(li);
									break;
								}
							}
						}
						// The loop ran to the end without a break, so no row matched and the item
						// isn't kept.
						if (i == clipboardLines.Length) {
							li.Dispose();
						}
					}
				}
			}
			
			{
				IEmail[] foundEmails = new IEmail[emails.Count];
				{for (int i = 0; i < emails.Count; i++) foundEmails[i] = emails[i] as IEmail;}
				return foundEmails;
			}
		}

		/// <summary>
		/// Typed Email rows take priority and are returned as they are. Any exception while reading
		/// the Outlook selection is logged and yields an empty array.
		/// </summary>
		internal static IEmail[] GetEmails(IDataObject data) {
			if (HasEmailRows(data)) {
				return GetEmailRows(data);
			}
		
			if (App.SyncController == null) return new IEmail[0];

			IEmail[] emails;
			ArrayList mailItems = new ArrayList();
			
			try {
				emails = GetOomEmails(data);
			} catch(Exception e) {
				Trace.WriteLineIf(App.TraceSwitch.TraceError, 
					string.Format("{0}\n{1}", e.Message, e.StackTrace), "EXCEPTION");
				return new IEmail[0];
			}

			// When the sync set isn't MAPI, the Outlook items from GetOomEmails are returned
			// unconverted.
			MAPI33.IMAPISession mapiSession = (App.SyncController.SyncSet==SyncSet.MAPI) ? ((MapiSession)App.SyncController.Session).IMapiSession : null;
			if (mapiSession == null) {
				return emails;
			}
	
			mailItems.Clear();
			// Each MailItem is disposed in finally whether conversion succeeded or threw. A
			// failing item is logged and left out, so the result can be shorter than emails.
			for (int i=0; i<emails.Length; i++) 
			{
		    
				try {
					ENTRYID eid = ENTRYID.Create(((IOutlook.MailItem)emails[i]).EntryID);
					MAPI.TYPE type;
					IUnknown iunknown;
					// Tries the raw message interface first and falls back to IMessage only on
					// NotFound; MapiException.Call turns a failure of that second open into an
					// exception.
					if (Error.NotFound == mapiSession.OpenEntry( eid, MAPI33.IMessageRaw.IID, IMAPISession.FLAGS.BestAccess, out type, out iunknown)) {
						MapiException.Call(mapiSession.OpenEntry( eid, MAPI33.IMessage.IID, IMAPISession.FLAGS.BestAccess, out type, out iunknown), mapiSession);
					}
					using(iunknown) using (IMessage message = (IMessage) iunknown) {
						MapiTypes.Value[] p;
						MapiException.Call(message.GetProps(MapiEmail.getContTableTags,
							IMAPIProp.FLAGS.Default, out p));

						MapiEmail email = (MapiEmail)((MapiEmails)App.SyncController.Emails).NewEmail();
						// Items whose properties PopulateFromProps rejects are dropped.
						if (email.PopulateFromProps(p))
							mailItems.Add(email);
					}
				} catch(Exception e) {
					Trace.WriteLineIf(App.TraceSwitch.TraceError, 
						string.Format("{0}\n{1}", e.Message, e.StackTrace), "EXCEPTION");
				} finally {
					((IOutlook.MailItem)emails[i]).Dispose();
				}
			}
			return (IEmail[])mailItems.ToArray(typeof(IEmail));
		}

		internal static InheritedContact[] GetRecipientList(IEmail email, RecipientType recipientType, bool includeMyself) {
			return GetRecipientList(email, recipientType, includeMyself, false);
		}
		
		/// <summary>
		/// Dispatches on the runtime type: Outlook MailItem objects go to the overload that filters
		/// by name, and everything else is cast to Email.
		/// </summary>
		internal static InheritedContact[] GetRecipientList(IEmail email, RecipientType recipientType, bool includeMyself, bool includeSender) {
			if (email is MailItem) {
				return GetRecipientList((MailItem)email, recipientType, includeMyself, includeSender);
			}
			return GetRecipientList((Email)email, recipientType, includeMyself, includeSender);
		}

		/// <summary>
		/// Only To, CC and BCC pick a string; any other type leaves recipientString empty, which
		/// turns off the name filter in FindContact. Every entry of Recipients is tried, and the
		/// sender too is filtered by that same string.
		/// </summary>
		internal static InheritedContact[] GetRecipientList(MailItem email, RecipientType recipientType, bool includeMyself, bool includeSender) {
			string recipientString = "";
			InheritedContact contact;
			ArrayList recipients;
			switch(recipientType) {
				case RecipientType.CC:
					recipientString = email.CC;
					break;
				case RecipientType.BCC:
					recipientString = email.BCC;
					break;
				case RecipientType.To:
					recipientString = email.To;
					break;
			}
			recipients = new ArrayList();
			if (includeSender) {
				contact = FindContact(recipientString, email.SenderEmailType, email.SenderEmailAddress,
					email.SenderName, false);
				if (contact != null) { recipients.Add(contact); }
			}
			foreach (object r in email.Recipients) {
				IOutlook.Recipient recipient = (IOutlook.Recipient)COMWrapper.Wrap(r, typeof(IOutlook.Recipient));
				using(recipient) {
					contact = FindContact(recipientString, recipient.AddressEntry.Type, recipient.Address,
						recipient.Name, false);
					if (contact != null) { recipients.Add(contact); }
				}
			}
			return (InheritedContact[])recipients.ToArray(typeof(InheritedContact));
		}

		private static InheritedContact FindContact(
			string recipientString, string emailType, string emailAddress, 
			string name, 
			bool includeMyself) {
			
			var contact = App.Controller.Contacts.GetContactByOutlookData(
				emailType, emailAddress, 
				name, false);
			// Returns null for an address with no known contact, and for the user's own identity
			// unless includeMyself is set.
			if (contact == null || (!includeMyself && contact.Id == App.Identity.Id)) return null;
			// When recipientString has text, the contact survives only if its name is followed by
			// a separator or the end; for example, name "Y Z" in "X; Y Z" matches through "; Y Z"
			// at the end. Regex.Escape keeps characters such as '.' or '(' in names literal.
			if (recipientString!=null && recipientString.Length>0 && !Regex.IsMatch(recipientString, 
				string.Format(@"(;|,|^)?\s*{0}\s*(;|,|$)", Regex.Escape(name)),
				RegexOptions.IgnoreCase)) contact = null;
			return contact;
		}

		/// <summary>
		/// Recipients come from Email.GetRecipientList as addresses and are looked up by email. The
		/// sender is not name-filtered, because FindContact gets null.
		/// </summary>
		internal static InheritedContact[] GetRecipientList(Email email, RecipientType recipientType, bool includeMyself, bool includeSender) {
			ArrayList recipients = new ArrayList();

			if (includeSender) {
				var contact = FindContact(null, email.SenderEmailType, email.SenderEmailAddress,
					email.SenderName, 
					false);
				if (contact != null) { recipients.Add(contact); }
			}

			string[] recipientEmails = email.GetRecipientList(recipientType, includeMyself);
			if (recipientEmails != null) {
				foreach(string recipientEmail in recipientEmails) {
					var contact = App.Controller.Contacts.GetContactByEmail(recipientEmail);
					if (contact != null) recipients.Add(contact);
				}
			}
			return (InheritedContact[])recipients.ToArray(typeof(InheritedContact));
		}

		/// <summary>
		/// The first match wins, so a payload carrying several formats reports the earliest; for
		/// example, files plus a URL give Files.
		/// </summary>
		internal static DataType GetDataType(IDataObject data) {
			if (HasActivity(data)) return DataType.Activity;
			if (HasNote(data)) return DataType.Note;
			if (HasContact(data)) return DataType.Contact;
			if (HasFiles(data)) return DataType.Files;
			if (HasEmails(data)) return DataType.Emails;
			if (HasEmailRows(data)) return DataType.EmailRows;
			if (HasURL(data)) return DataType.URL;
			return DataType.None;
		}

		/// <summary>
		/// Both Ctrl+V and Shift+Insert count as paste.
		/// </summary>
		public static bool IsPasteChar(KeyEventArgs e) {
			return (e.Control && e.KeyCode==Keys.V) ||
				(e.Shift && e.KeyCode==Keys.Insert);
		}

		public static string GetText(IDataObject data) {
			if(data.GetDataPresent(DataFormats.Text)) {
				return data.GetData(DataFormats.Text).ToString();
			}
			return "";
		}

		public enum DataType { None, Activity, Note, Contact, Emails, EmailRows, Files, URL }
	}
}
