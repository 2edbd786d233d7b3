// Stand-in for the missing halves of the MAPI33 part's Outlook helper classes: their properties, kept in the
// shared props table under the object's prefix (OutlookTask.AdjustValues reads them there), and
// the FromIMessage readers that mirror the ToIMessage writers of the MAPI33 part.
using System;
using System.Collections;
using MAPI33.MapiTypes;
using MAPI33.NamedProps.Outlook;
using MAPI33.WellKnownValues;

namespace MAPI33.Helpers.Outlook
{
	public partial class OutlookCommon
	{
		T Get<T>(string n) => props[prefix + n] == null ? default(T) : (T)props[prefix + n];
		void Set(string n, object v) { props[prefix + n] = v; AdjustValues(n, v); }
		public string Notes { get => Get<string>("Notes"); set => Set("Notes", value); }
		public string[] Categories { get => Get<string[]>("Categories"); set => Set("Categories", value); }
		public string[] Companies { get => Get<string[]>("Companies"); set => Set("Companies", value); }
		public OutlookCommon() { prefix = ""; props = new Hashtable(); miscellaneous = new CommonMiscellaneous(prefix, props); reminder = new CommonReminder(prefix, props); contacts = new CommonContacts(prefix, props); }
	}
	public partial class OutlookCommon
	{
		public partial class CommonMiscellaneous
		{
			T Get<T>(string n) => props[prefix + n] == null ? default(T) : (T)props[prefix + n];
			void Set(string n, object v) { props[prefix + n] = v; AdjustValues(n, v); }
			public PR_IMPORTANCE? Importance { get => Get<PR_IMPORTANCE?>("Importance"); set => Set("Importance", value); }
			public bool Private { get => Get<bool>("Private"); set => Set("Private", value); }
			internal void FromIMessage(IMessage message)
			{
				if (Property.Get(message, Tags.ptagImportance, out Value v) == Error.Success && v is MapiInt32 i) Importance = (PR_IMPORTANCE)i.Value;
				if (Property.Get(message, Tags.ptagSensitivity, out v) == Error.Success && v is MapiInt32 s) Private = s.Value == (int)PR_SENSITIVITY.Private;
			}
		}
	}
	public partial class OutlookCommon
	{
		public partial class CommonReminder
		{
			T Get<T>(string n) => props[prefix + n] == null ? default(T) : (T)props[prefix + n];
			void Set(string n, object v) { props[prefix + n] = v; AdjustValues(n, v); }
			static object Read(IMessage message, MAPINAMEID name) => Property.Get(message, name, out Value v) == Error.Success && !(v is MapiError) ? v.GetType().GetField("Value").GetValue(v) : null;
			public bool? ReminderSet { get => Get<bool?>("ReminderSet"); set => Set("ReminderSet", value); }
			public DateTime? ReminderTime { get => Get<DateTime?>("ReminderTime"); set => Set("ReminderTime", value); }
			public DateTime? ReminderNextTime { get => Get<DateTime?>("ReminderNextTime"); set => Set("ReminderNextTime", value); }
			public int? ReminderMinutesBeforeStart { get => Get<int?>("ReminderMinutesBeforeStart"); set => Set("ReminderMinutesBeforeStart", value); }
			public bool? ReminderOverrideDefault { get => Get<bool?>("ReminderOverrideDefault"); set => Set("ReminderOverrideDefault", value); }
			public bool? ReminderPlaySound { get => Get<bool?>("ReminderPlaySound"); set => Set("ReminderPlaySound", value); }
			public string ReminderSoundFile { get => Get<string>("ReminderSoundFile"); set => Set("ReminderSoundFile", value); }
			internal void FromIMessage(IMessage message)
			{
				ReminderSet = (bool?)Read(message, Common.ReminderSet); ReminderTime = (DateTime?)Read(message, Common.ReminderTime);
				ReminderNextTime = (DateTime?)Read(message, Common.ReminderNextTime); ReminderMinutesBeforeStart = (int?)Read(message, Common.ReminderMinutesBeforeStart);
				ReminderOverrideDefault = (bool?)Read(message, Common.ReminderOverrideDefault); ReminderPlaySound = (bool?)Read(message, Common.ReminderPlaySound);
				ReminderSoundFile = (string)Read(message, Common.ReminderSoundFile);
			}
		}
	}
	public partial class OutlookCommon
	{
		public partial class CommonContacts
		{
			// CommonContacts.ToIMessage writes nothing, so there is nothing to read back.
			internal void FromIMessage(IMessage message) { }
		}
	}
	public sealed partial class OutlookTask
	{
		T Get<T>(string n) => props[prefix + n] == null ? default(T) : (T)props[prefix + n];
		void Set(string n, object v) { props[prefix + n] = v; AdjustValues(n, v); }
		public TaskStatus Status { get => Get<TaskStatus>("Status"); set => Set("Status", value); }
	}
	public sealed partial class OutlookJournal
	{
		T Get<T>(string n) => props[prefix + n] == null ? default(T) : (T)props[prefix + n];
		void Set(string n, object v) { props[prefix + n] = v; AdjustValues(n, v); }
		public JournalTypes JournalType { get => Get<JournalTypes>("JournalType"); set => Set("JournalType", value); }
		public string Subject { get => Get<string>("Subject"); set => Set("Subject", value); }
		public DateTime? Start { get => Get<DateTime?>("Start"); set => Set("Start", value); }
		public DateTime? End { get => Get<DateTime?>("End"); set => Set("End", value); }
		public int Duration { get => Get<int>("Duration"); set => Set("Duration", value); }
		public bool DocPrinted { get => Get<bool>("DocPrinted"); set => Set("DocPrinted", value); }
		public bool DocSaved { get => Get<bool>("DocSaved"); set => Set("DocSaved", value); }
		public bool DocRouted { get => Get<bool>("DocRouted"); set => Set("DocRouted", value); }
		public bool DocPosted { get => Get<bool>("DocPosted"); set => Set("DocPosted", value); }
	}
	public sealed partial class OutlookStickyNote
	{
		T Get<T>(string n) => props[prefix + n] == null ? default(T) : (T)props[prefix + n];
		void Set(string n, object v) { props[prefix + n] = v; AdjustValues(n, v); }
		public string Subject { get => Get<string>("Subject"); set => Set("Subject", value); }
		public StickyNoteColors Color { get => Get<StickyNoteColors>("Color"); set => Set("Color", value); }
		public int Top { get => Get<int>("Top"); set => Set("Top", value); }
		public int Left { get => Get<int>("Left"); set => Set("Left", value); }
		public int Height { get => Get<int>("Height"); set => Set("Height", value); }
		public int Width { get => Get<int>("Width"); set => Set("Width", value); }
	}
	public sealed partial class OutlookContact
	{
		T Get<T>(string n) => props[prefix + n] == null ? default(T) : (T)props[prefix + n];
		void Set(string n, object v) { props[prefix + n] = v; AdjustValues(n, v); }
		public string FileAs { get => Get<string>("FileAs"); set => Set("FileAs", value); }
	}
	public sealed partial class OutlookContact
	{
		public partial class ContactAddresses
		{
			T Get<T>(string n) => props[prefix + n] == null ? default(T) : (T)props[prefix + n];
			void Set(string n, object v) { props[prefix + n] = v; AdjustValues(n, v); }
			public MailingAddressTypes MailingAddressType { get => Get<MailingAddressTypes>("MailingAddressType"); set => Set("MailingAddressType", value); }
		}
	}
	public sealed partial class OutlookContact
	{
		public partial class ContactAddresses
		{
			public partial class ContactAddress
			{
				T Get<T>(string n) => props[prefix + n] == null ? default(T) : (T)props[prefix + n];
				void Set(string n, object v) { props[prefix + n] = v; AdjustValues(n, v); }
				public System.Globalization.RegionInfo Country { get => Get<System.Globalization.RegionInfo>("Country"); set => Set("Country", value); }
				public string City { get => Get<string>("City"); set => Set("City", value); }
				public string PostalCode { get => Get<string>("PostalCode"); set => Set("PostalCode", value); }
				public string State { get => Get<string>("State"); set => Set("State", value); }
				public string Street { get => Get<string>("Street"); set => Set("Street", value); }
				public string PostOfficeBox { get => Get<string>("PostOfficeBox"); set => Set("PostOfficeBox", value); }
			}
		}
	}
	public sealed partial class OutlookContact
	{
		public partial class ContactElectronicAddresses
		{
			T Get<T>(string n) => props[prefix + n] == null ? default(T) : (T)props[prefix + n];
			void Set(string n, object v) { props[prefix + n] = v; AdjustValues(n, v); }
			static object Read(IMessage message, MAPINAMEID name) => Property.Get(message, name, out Value v) == Error.Success && !(v is MapiError) ? v.GetType().GetField("Value").GetValue(v) : null;
			public string BusinessHomePage { get => Get<string>("BusinessHomePage"); set => Set("BusinessHomePage", value); }
			public string IMAddress { get => Get<string>("IMAddress"); set => Set("IMAddress", value); }
			public string InternetFreeBusyAddress { get => Get<string>("InternetFreeBusyAddress"); set => Set("InternetFreeBusyAddress", value); }
			public string ComputerNetworkName { get => Get<string>("ComputerNetworkName"); set => Set("ComputerNetworkName", value); }
			public string FtpAddress { get => Get<string>("FtpAddress"); set => Set("FtpAddress", value); }
			internal void FromIMessage(IMessage message)
			{
				ContactEmail[] emails = { email1, email2, email3 };
				MAPINAMEIDInt[,] ids = { { Contact.Email1DisplayAs, Contact.Email1AddressType, Contact.Email1Address, Contact.Email1DisplayName, Contact.Email1EntryID },
					{ Contact.Email2DisplayAs, Contact.Email2AddressType, Contact.Email2Address, Contact.Email2DisplayName, Contact.Email2EntryID },
					{ Contact.Email3DisplayAs, Contact.Email3AddressType, Contact.Email3Address, Contact.Email3DisplayName, Contact.Email3EntryID } };
				for (int i = 0; i < 3; i++)
				{
					emails[i].DisplayAs = (string)Read(message, ids[i, 0]); emails[i].AddressType = (string)Read(message, ids[i, 1]);
					emails[i].Address = (string)Read(message, ids[i, 2]); emails[i].DisplayName = (string)Read(message, ids[i, 3]); emails[i].EntryId = (byte[])Read(message, ids[i, 4]);
				}
				BusinessHomePage = (string)Read(message, Contact.WebPage); IMAddress = (string)Read(message, Contact.IMAddress);
				InternetFreeBusyAddress = (string)Read(message, Contact.InternetFreeBusyAddress);
				if (Property.Get(message, Tags.PR_COMPUTER_NETWORK_NAME_A, out Value v) == Error.Success) ComputerNetworkName = v.ToString();
			}
		}
	}
	public sealed partial class OutlookContact
	{
		public partial class ContactElectronicAddresses
		{
			public partial class ContactEmail
			{
				T Get<T>(string n) => props[prefix + n] == null ? default(T) : (T)props[prefix + n];
				void Set(string n, object v) { props[prefix + n] = v; AdjustValues(n, v); }
				public string Address { get => Get<string>("Address"); set => Set("Address", value); }
				public string DisplayAs { get => Get<string>("DisplayAs"); set => Set("DisplayAs", value); }
				public string AddressType { get => Get<string>("AddressType"); set => Set("AddressType", value); }
				public string DisplayName { get => Get<string>("DisplayName"); set => Set("DisplayName", value); }
				public byte[] EntryId { get => Get<byte[]>("EntryId"); set => Set("EntryId", value); }
				public bool? ShowInAddressBook { get => Get<bool?>("ShowInAddressBook"); set => Set("ShowInAddressBook", value); }
			}
		}
	}
	public sealed partial class OutlookContact
	{
		public partial class ContactElectronicAddresses
		{
			public partial class ContactNetMeeting
			{
				T Get<T>(string n) => props[prefix + n] == null ? default(T) : (T)props[prefix + n];
				void Set(string n, object v) { props[prefix + n] = v; AdjustValues(n, v); }
				public string DirectoryServer { get => Get<string>("DirectoryServer"); set => Set("DirectoryServer", value); }
				public string EmailAlias { get => Get<string>("EmailAlias"); set => Set("EmailAlias", value); }
			}
		}
	}
	public sealed partial class OutlookContact
	{
		public partial class ContactPhoneNumbers
		{
			public partial class ContactPhoneNumber
			{
				T Get<T>(string n) => props[prefix + n] == null ? default(T) : (T)props[prefix + n];
				void Set(string n, object v) { props[prefix + n] = v; AdjustValues(n, v); }
				public string Number { get => Get<string>("Number"); set => Set("Number", value); }
				internal void FromString(string number) { Number = number; }
				public override string ToString() => Number;
			}
		}
	}
	public sealed partial class OutlookContact
	{
		public partial class ContactGeneral
		{
			// No member of ContactGeneral is used by the code present, so it carries no properties.
			internal void FromIMessage(IMessage message) { }
			internal void ToIMessage(IMessage message) { }
		}
	}
	public sealed partial class OutlookContact
	{
		public partial class ContactJob
		{
			T Get<T>(string n) => props[prefix + n] == null ? default(T) : (T)props[prefix + n];
			void Set(string n, object v) { props[prefix + n] = v; AdjustValues(n, v); }
			public string ManagerName { get => Get<string>("ManagerName"); set => Set("ManagerName", value); }
			public string AssistantName { get => Get<string>("AssistantName"); set => Set("AssistantName", value); }
			public string Department { get => Get<string>("Department"); set => Set("Department", value); }
			public string OfficeLocation { get => Get<string>("OfficeLocation"); set => Set("OfficeLocation", value); }
			public string Profession { get => Get<string>("Profession"); set => Set("Profession", value); }
			public string Company { get => Get<string>("Company"); set => Set("Company", value); }
			public string JobTitle { get => Get<string>("JobTitle"); set => Set("JobTitle", value); }
			public string ReferredBy { get => Get<string>("ReferredBy"); set => Set("ReferredBy", value); }
			public string CustomerId { get => Get<string>("CustomerId"); set => Set("CustomerId", value); }
			public string OrganizationalId { get => Get<string>("OrganizationalId"); set => Set("OrganizationalId", value); }
		}
	}
}
