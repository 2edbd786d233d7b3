using System;
using System.Collections;

namespace Solnotec
{
	/// <summary>
	/// The user of this copy: a contact of App.Controller, named by the IdentityId setting, with
	/// the token the server knows this copy by (IdentityToken) and the pending-names flag
	/// (IdentityHasToChangeNames), all kept in the Settings table. Names, e-mail and status are
	/// those of the contact.
	/// </summary>
	public class Identity
	{
		private const string IdSetting = "IdentityId";
		private const string TokenSetting = "IdentityToken";
		private const string HasToChangeNamesSetting = "IdentityHasToChangeNames";

		/// <summary>True when the database names a user of this copy.</summary>
		public static bool Exists
		{
			get { return App.Controller.Settings.GetSetting(IdSetting) != ""; }
		}

		/// <summary>
		/// Makes the user's contact and records it as the identity. Each e-mail maps to the
		/// verification code typed for it (a string), or to its EmailStatus; the first is the
		/// contact's e-mail.
		/// </summary>
		internal static Identity Create(string firstName, string lastName, string alias, IDictionary emails)
		{
			if (emails == null) emails = new Hashtable();
			Controller.InheritedContact contact = App.Controller.Contacts.NewContact();
			contact.FirstName = firstName;
			contact.LastName = lastName;
			contact.Alias = alias;
			foreach (DictionaryEntry entry in emails)
			{
				contact.Email = (string)entry.Key;
				break;
			}
			App.Controller.Contacts.AddContact(contact);
			foreach (DictionaryEntry entry in emails)
			{
				Controller.InheritedEmail email = App.Controller.Emails.NewEmailsRow(contact, (string)entry.Key);
				string code = entry.Value as string;
				email.Status = code != null ? Controller.EmailStatus.Registered : Controller.EmailStatus.New;
				if (code != null) email.Code = code;
				App.Controller.Emails.AddEmailsRow(email);
			}
			App.Controller.Settings.StoreSetting(IdSetting, contact.Id.ToString());
			App.Controller.Settings.StoreSetting(TokenSetting, Guid.NewGuid().ToString("N"));
			Identity identity = new Identity();
			// Gives the contact its public id (a Comms row), which marks it as known.
			string publicId = identity.PublicId;
			return identity;
		}

		private int id = Controller.NULLID;

		public int Id
		{
			get
			{
				if (id == Controller.NULLID)
				{
					string setting = App.Controller.Settings.GetSetting(IdSetting);
					if (setting != "") id = int.Parse(setting);
				}
				return id;
			}
		}

		public Controller.InheritedContact Contact
		{
			get { return App.Controller.Contacts.FindById(Id) as Controller.InheritedContact; }
		}

		public string PublicId { get { return Contact.PublicId; } }

		/// <summary>The secret this copy identifies itself with to the server.</summary>
		public string Token { get { return App.Controller.Settings.GetSetting(TokenSetting); } }

		public string Alias { get { return Contact.Alias; } }
		public string FirstName { get { return Contact.FirstName; } }
		public string LastName { get { return Contact.LastName; } }
		public string Email { get { return Contact.Email; } }

		/// <summary>Each e-mail address of the user with its Controller.EmailStatus.</summary>
		public IDictionary Emails
		{
			get
			{
				Hashtable emails = new Hashtable();
				foreach (Controller.InheritedEmail email in Contact.GetEmailsRows())
					emails[email.Email] = email.Status;
				return emails;
			}
		}

		/// <summary>Known to the server (any status it gave, rather than New).</summary>
		public bool Registered
		{
			get { return Contact != null && Contact.Validated != Controller.ContactStatus.New; }
		}

		/// <summary>At least one e-mail verified, so the server lets the user share.</summary>
		public bool Validated
		{
			get { return Contact != null && Contact.Validated == Controller.ContactStatus.Validated; }
		}

		/// <summary>Name changes still to be sent to the server.</summary>
		public bool HasToChangeNames
		{
			get { return App.Controller.Settings.GetSetting(HasToChangeNamesSetting) == bool.TrueString; }
			set { App.Controller.Settings.StoreSetting(HasToChangeNamesSetting, value ? bool.TrueString : null); }
		}
	}
}
