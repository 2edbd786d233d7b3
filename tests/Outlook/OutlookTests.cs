/*
 * Puts a message into a folder of the default MAPI33 store, then reads it back through the Outlook
 * object model created with COMWrapper. Put creates and saves the message and returns its entry ID
 * as a string, which the first test hands to GetItemFromID. The second test instead finds its
 * contact by walking the default Contacts folder. Every wrapper is disposed through using.
 */
using System;
using MAPI33;
using MAPI33.MapiTypes;
using Helpers = global::MAPI33.Helpers;
using Solnotec;
using Solnotec.IOutlook;
using Xunit;

namespace Tests.Outlook
{
	// Opening a linked e-mail and syncing contacts: the Outlook stand-in reached through
	// COMWrapper, reading what was put in the MAPI33 stand-in's store.
	public class OutlookTests
	{
		static string Put(IMAPISession session, uint folderTag, params Value[] props)
		{
			Assert.Equal(Error.Success, session.OpenMsgStore(IntPtr.Zero, global::MAPI33.Helpers.EntryIds.Stores.Default(session), IMsgStore.IID, IMAPISession.FLAGS.BestAccess, out IMsgStore store));
			ENTRYID eid;
			// A folder tag of 0 selects the receive folder for the IPM class; any other tag names
			// a property of the root folder that holds a folder's entry ID.
			if (folderTag == 0)
				store.GetReceiveFolder("IPM", 0, out eid, out string cls);
			else
			{
				// Opening a null entry ID gives the store's root folder.
				store.OpenEntry(null, Guid.Empty, 0, out MAPI.TYPE rt, out IUnknown root);
				Helpers.Property.Get((IMAPIProp)root, (Tags)folderTag, out Value v);
				// The property's binary value is turned back into an ENTRYID.
				eid = ENTRYID.Create(((MapiBinary)v).Value);
			}
			store.OpenEntry(eid, Guid.Empty, 0, out MAPI.TYPE t, out IUnknown folder);
			((IMAPIFolder)folder).CreateMessage(Guid.Empty, 0, out IMessage message);
			foreach (Value v in props)
				Helpers.Property.Set(message, v);
			message.SaveChanges(0);
			// The entry ID is read only after SaveChanges.
			message.GetProps(new[] { Tags.PR_ENTRYID }, 0, out Value[] id);
			// The string form of this value is what GetItemFromID is given and what EntryID must
			// return.
			return id[0].ToString();
		}

		[Fact]
		public void GetItemFromIdGivesTheStoredMail()
		{
			MAPI.LogonEx(IntPtr.Zero, null, null, 0, out IMAPISession session);
			// The first value sets the message class "IPM.Note", which shows up below as Class
			// olMail.
			string eid = Put(session, 0 /* the inbox */, new MapiUnicode((Tags)0x001A001F, "IPM.Note"),
				new MapiUnicode(Tags.PR_SUBJECT_W, "Budget review"), new MapiInt32(Tags.PR_IMPORTANCE, 2));
			using (OutlookApp outlook = (OutlookApp)COMWrapper.CreateInstance(typeof(OutlookApp)))
			using (NameSpace ns = outlook.GetNamespace("MAPI"))
			{
				// The namespace is logged on before any item is looked up.
				ns.Logon(null, null, null, null);
				using (MailItem mail = (MailItem)COMWrapper.Wrap(ns.GetItemFromID(eid, null), typeof(MailItem)))
				{
					Assert.Equal("Budget review", mail.Subject);
					Assert.Equal(eid, mail.EntryID);
					Assert.Equal(OlObjectClass.olMail, mail.Class);
					// A PR_IMPORTANCE of 2 comes back as olImportanceHigh.
					Assert.Equal(OlImportance.olImportanceHigh, mail.Importance);
				}
			}
		}

		[Fact]
		public void ContactsFolderItemsGiveTheirAddresses()
		{
			MAPI.LogonEx(IntPtr.Zero, null, null, 0, out IMAPISession session);
			// email1 names a named property by GUID and numeric ID with Unicode type, and the
			// value set under it must come back as Email1Address.
			var email1 = new MAPINAMEIDInt(new Guid("00062004-0000-0000-C000-000000000046"), 0x8083, TagTypes.TypeUnicode);
			Put(session, 0x36D10102 /* PR_IPM_CONTACT_ENTRYID */, new MapiUnicode((Tags)0x001A001F, "IPM.Contact"),
				Value.Create(email1, "ann@example.com"));
			using (OutlookApp outlook = (OutlookApp)COMWrapper.CreateInstance(typeof(OutlookApp)))
			using (NameSpace ns = outlook.GetNamespace("MAPI"))
			using (MAPIFolder contacts = ns.GetDefaultFolder(OlDefaultFolders.olFolderContacts))
			using (Items items = contacts.Items)
			{
				bool found = false;
				// Each item is wrapped as a ContactItem and disposed before the next, and found
				// stays true once any item matches.
				foreach (object o in items)
					using (ContactItem c = (ContactItem)COMWrapper.Wrap(o, typeof(ContactItem)))
						found |= c.Email1Address == "ann@example.com";
				Assert.True(found);
			}
		}
	}
}
