/*
 * Declares Outlook named-property identifiers as public static MAPINAMEIDInt fields. They are
 * grouped into a Common base class and the Task, StickyNote, Journal and Contact classes derived
 * from it. Each class also has a protected static Guid field, which derived classes can read.
 * Because the fields are static there is one value per field, and a name reached through a derived
 * class, such as Task.ReminderSet, is the same field as Common.ReminderSet.
 */
namespace MAPI33.NamedProps.Outlook
{
	using System;
	using Microsoft.VisualC;
		/// <summary>
		/// Serializable has no effect on static fields, and these classes declare no instance
		/// fields, so serializing an instance carries none of these values.
		/// </summary>
		[Serializable()]
	[MiscellaneousBits(1)]
    public class Common
	{
		/// <summary>
		/// Protected static Guid for the Common group; Task, StickyNote, Journal and Contact each
		/// declare their own such field rather than reuse this one.
		/// </summary>
		protected static System.Guid idCommon;
		public static MAPINAMEIDInt ReminderMinutesBeforeStart;
		public static MAPINAMEIDInt ReminderTime;
		public static MAPINAMEIDInt ReminderSet;
		public static MAPINAMEIDInt Private;
		public static MAPINAMEIDInt NoAging;
		public static MAPINAMEIDInt MenuFlags;
		public static MAPINAMEIDInt HideAttachments;
		public static MAPINAMEIDInt CommonStart;
		public static MAPINAMEIDInt CommonEnd;
		public static MAPINAMEIDInt ReminderOverrideDefault;
		public static MAPINAMEIDInt ReminderPlaySound;
		public static MAPINAMEIDInt ReminderSoundFile;
		public static MAPINAMEIDInt FlagRequest;
		public static MAPINAMEIDInt Mileage;
		public static MAPINAMEIDInt BillingInformation;
		public static MAPINAMEIDInt Companies;
		public static MAPINAMEIDInt Contacts;
		public static MAPINAMEIDInt OutlookInternalVersion;
		public static MAPINAMEIDInt OutlookVersion;
		public static MAPINAMEIDInt ReminderNextTime;
		public static MAPINAMEIDInt UseTNEF;
		/// <summary>
		/// Three parallel Contacts* fields follow the single Contacts field, and callers must use
		/// the names exactly as written, including ContactsEntyIds.
		/// </summary>
		public static MAPINAMEIDInt ContactsSearchKeys;
		public static MAPINAMEIDInt ContactsEntyIds;
		public static MAPINAMEIDInt ContactsDisplayNames;
	}
		[Serializable()]
	[MiscellaneousBits(1)]
    public class Task : Common
	{
		/// <summary>
		/// Task adds its own status, work and delegation fields on top of Common. Writing to
		/// Task.Status changes the one shared static, not a per-task value.
		/// </summary>
		protected static System.Guid idTask;
		public static MAPINAMEIDInt Status;
		public static MAPINAMEIDInt PercentComplete;
		public static MAPINAMEIDInt TeamTask;
		public static MAPINAMEIDInt StartDate;
		public static MAPINAMEIDInt DueDate;
		public static MAPINAMEIDInt DateCompleted;
		public static MAPINAMEIDInt ActualWork;
		public static MAPINAMEIDInt TotalWork;
		public static MAPINAMEIDInt ChangesCount;
		public static MAPINAMEIDInt RecurrenceSchedule;
		public static MAPINAMEIDInt Complete;
		public static MAPINAMEIDInt Owner;
		public static MAPINAMEIDInt Delegator;
		public static MAPINAMEIDInt Ordinal;
		public static MAPINAMEIDInt IsRecurring;
		public static MAPINAMEIDInt Role;
		public static MAPINAMEIDInt Ownership;
		public static MAPINAMEIDInt DelegationState;
		public static MAPINAMEIDInt CardData;
	}
		[Serializable()]
	[MiscellaneousBits(1)]
    public class StickyNote : Common
	{
		/// <summary>
		/// StickyNote adds five fields; Left, Top, Width and Height are kept as separate fields
		/// rather than one rectangle.
		/// </summary>
		protected static System.Guid idStickyNote;
		public static MAPINAMEIDInt Color;
		public static MAPINAMEIDInt Width;
		public static MAPINAMEIDInt Height;
		public static MAPINAMEIDInt Left;
		public static MAPINAMEIDInt Top;
	}
		[Serializable()]
	[MiscellaneousBits(1)]
    public class Journal : Common
	{
		/// <summary>
		/// Journal is also the name of a field in Contact. Inside Contact the bare name Journal
		/// refers to that field, so this class must be written qualified there.
		/// </summary>
		protected static System.Guid idJournal;
		public static MAPINAMEIDInt Type;
		public static MAPINAMEIDInt Start;
		public static MAPINAMEIDInt Duration;
		public static MAPINAMEIDInt End;
		public static MAPINAMEIDInt LogFlags;
		public static MAPINAMEIDInt DocPrinted;
		public static MAPINAMEIDInt DocSaved;
		public static MAPINAMEIDInt DocRouted;
		public static MAPINAMEIDInt DocPosted;
		public static MAPINAMEIDInt TypeDescription;
	}
		[Serializable()]
	[MiscellaneousBits(1)]
    public class Contact : Common
	{
		protected static System.Guid idContact;
		public static MAPINAMEIDInt FileAs;
		public static MAPINAMEIDInt FileAsSelector;
		public static MAPINAMEIDInt PhoneTypeSelector;
		public static MAPINAMEIDInt HasPicture;
		/// <summary>
		/// HomeAddress, BusinessAddress and OtherAddress are single fields, while only the business
		/// address also has per-part fields, from Street to PostOfficeBox, below.
		/// </summary>
		public static MAPINAMEIDInt HomeAddress;
		public static MAPINAMEIDInt BusinessAddress;
		public static MAPINAMEIDInt OtherAddress;
		public static MAPINAMEIDInt MailingAddressSelector;
		public static MAPINAMEIDInt Journal;
		public static MAPINAMEIDInt PredefinedFileAsId;
		public static MAPINAMEIDInt EmailIndex;
		public static MAPINAMEIDInt EmailListType;
		public static MAPINAMEIDInt WebPage;
		public static MAPINAMEIDInt BusinessAddressStreet;
		public static MAPINAMEIDInt BusinessAddressCity;
		public static MAPINAMEIDInt BusinessAddressState;
		public static MAPINAMEIDInt BusinessAddressPostalCode;
		public static MAPINAMEIDInt BusinessAddressCountry;
		public static MAPINAMEIDInt BusinessAddressPostOfficeBox;
		public static MAPINAMEIDInt MemberCount;
		public static MAPINAMEIDInt CheckSum;
		public static MAPINAMEIDInt User1;
		public static MAPINAMEIDInt User2;
		public static MAPINAMEIDInt User3;
		public static MAPINAMEIDInt User4;
		public static MAPINAMEIDInt DLName;
		public static MAPINAMEIDInt OneOffMembers;
		public static MAPINAMEIDInt Members;
		public static MAPINAMEIDInt OnlineNetMeetingSettingsHistory;
		public static MAPINAMEIDInt OnlineNetMeetingSettingsCurrentId;
		public static MAPINAMEIDInt IMAddress;
		/// <summary>
		/// Email1, Email2 and Email3 each have the same five fields in the same order: DisplayAs,
		/// AddressType, Address, DisplayName and EntryID.
		/// </summary>
		public static MAPINAMEIDInt Email1DisplayAs;
		public static MAPINAMEIDInt Email1AddressType;
		public static MAPINAMEIDInt Email1Address;
		public static MAPINAMEIDInt Email1DisplayName;
		public static MAPINAMEIDInt Email1EntryID;
		public static MAPINAMEIDInt Email2DisplayAs;
		public static MAPINAMEIDInt Email2AddressType;
		public static MAPINAMEIDInt Email2Address;
		public static MAPINAMEIDInt Email2DisplayName;
		public static MAPINAMEIDInt Email2EntryID;
		public static MAPINAMEIDInt Email3DisplayAs;
		public static MAPINAMEIDInt Email3AddressType;
		public static MAPINAMEIDInt Email3Address;
		public static MAPINAMEIDInt Email3DisplayName;
		public static MAPINAMEIDInt Email3EntryID;
		/// <summary>
		/// Fax1 to Fax3 follow a parallel four-field pattern: AddrType, EmailAddress,
		/// OriginalDisplayName and OriginalEntryID.
		/// </summary>
		public static MAPINAMEIDInt Fax1AddrType;
		public static MAPINAMEIDInt Fax1EmailAddress;
		public static MAPINAMEIDInt Fax1OriginalDisplayName;
		public static MAPINAMEIDInt Fax1OriginalEntryID;
		public static MAPINAMEIDInt Fax2AddrType;
		public static MAPINAMEIDInt Fax2EmailAddress;
		public static MAPINAMEIDInt Fax2OriginalDisplayName;
		public static MAPINAMEIDInt Fax2OriginalEntryID;
		public static MAPINAMEIDInt Fax3AddrType;
		public static MAPINAMEIDInt Fax3EmailAddress;
		public static MAPINAMEIDInt Fax3OriginalDisplayName;
		public static MAPINAMEIDInt Fax3OriginalEntryID;
		public static MAPINAMEIDInt InternetFreeBusyAddress;
		/// <summary>
		/// There is one country-code field per address kind: home, business, other and mailing.
		/// </summary>
		public static MAPINAMEIDInt HomeAddressCountryCode;
		public static MAPINAMEIDInt BusinessAddressCountryCode;
		public static MAPINAMEIDInt OtherAddressCountryCode;
		public static MAPINAMEIDInt MailingAddressCountryCode;
	}
}
