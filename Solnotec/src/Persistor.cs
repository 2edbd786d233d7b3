/*
 * Maps the application's in-memory tables to a Firebird database and keeps that database backed
 * up. Static DbColumn arrays describe every table; the constructor registers them by table name
 * and derives SELECT, INSERT, UPDATE and DELETE text from them, which GetPersistAdapter and
 * GetLoadAdapter wrap in FbDataAdapter objects. LoadAll fills the Controller's tables, and Persist
 * writes their pending rows back in one transaction: first deletions, then inserts and updates,
 * each in its own table order. Backups run through the main form's action queue: a dated folder
 * receives the config files and a gbak backup, which a delegate restores asynchronously before
 * older folders of the same kind are pruned. Helpers run embedded SQL scripts, single statements
 * and small queries over the one shared connection.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace Solnotec
{

	/// <summary>
	/// One instance owns one FbConnection; most operations open it on entry and close it in a
	/// finally block, so it is normally closed between calls. The column arrays and the two lookup
	/// Hashtables are static and shared by every instance.
	/// </summary>
	public class Persistor
	{

		/// <summary>
		/// Describes one database column: its SQL name, type and size, how it is tagged for
		/// exchange (CommunicateAs, CommunicateWhen, and TableType naming the table a reference
		/// points at), whether it is a key, and whether changes mark a modification date. Being a
		/// struct, every copy taken from an array, a foreach or a Hashtable is independent; setting
		/// a property on a copy leaves the arrays unchanged.
		/// </summary>
		public struct DbColumn
		{
			/// <summary>
			/// Full constructor that every other overload chains to. DatasetName starts equal to
			/// name, so parameter names and dataset column names match the SQL column name unless
			/// DatasetName is changed later.
			/// </summary>
			public DbColumn(string name, FirebirdSql.Data.FirebirdClient.FbDbType type, int length, MarkOnModification markOnModification, CommunicateTypes communicateAs, bool isPrimaryKey, Type enumType, CommunicateWhen communicateWhen, Controller.Ids.TableType tableType) {
				this.name = name;
				this.datasetName = name;
				this.type = type;
				this.length = length;
				this.markOnModification = markOnModification;
				this.communicateAs = communicateAs;
				this.isPrimaryKey = isPrimaryKey;
				this.enumType = enumType;
				this.communicateWhen = communicateWhen;
				this.tableType = tableType;
			}

			/// <summary>
			/// Same as the full form with TableType left as None, for columns that do not point at
			/// another table.
			/// </summary>
			public DbColumn(string name, FirebirdSql.Data.FirebirdClient.FbDbType type, int length, MarkOnModification markOnModification, CommunicateTypes communicateAs, bool isPrimaryKey, Type enumType, CommunicateWhen communicateWhen)
				: this(name, type, length, markOnModification, communicateAs, isPrimaryKey, enumType, communicateWhen, Controller.Ids.TableType.None) {
			}

			/// <summary>
			/// Defaults to no enum type, CommunicateWhen.Always and TableType.None; this is the
			/// form most key and bookkeeping columns in the arrays use.
			/// </summary>
			public DbColumn(string name, FirebirdSql.Data.FirebirdClient.FbDbType type, int length, MarkOnModification markOnModification, CommunicateTypes communicateAs, bool isPrimaryKey)
				: this(name, type, length, markOnModification, communicateAs, isPrimaryKey, null, CommunicateWhen.Always, Controller.Ids.TableType.None) {
			}

			/// <summary>
			/// Non-key column whose modification marking is given explicitly, such as the Created
			/// and Modified columns declared with MarkOnModification.None.
			/// </summary>
			public DbColumn(string name, FirebirdSql.Data.FirebirdClient.FbDbType type, int length, MarkOnModification markOnModification, CommunicateTypes communicateAs) : this(name, type, length, markOnModification, communicateAs, false)
			{}

			/// <summary>
			/// Shortest form: a non-key column whose changes are marked with
			/// MarkOnModification.ChangeDate, as for Sharing, Name or Comment.
			/// </summary>
			public DbColumn(string name, FirebirdSql.Data.FirebirdClient.FbDbType type, int length, CommunicateTypes communicateAs) : this(name, type, length, MarkOnModification.ChangeDate, communicateAs, false)
			{}

			/// <summary>
			/// Like the shortest form but records the enum that the column's integers belong to,
			/// e.g. typeof(Controller.Statuses) for the Activities Status column.
			/// </summary>
			public DbColumn(string name, FirebirdSql.Data.FirebirdClient.FbDbType type, int length, CommunicateTypes communicateAs, Type enumType) : this(name, type, length, MarkOnModification.ChangeDate, communicateAs, false, enumType, CommunicateWhen.Always, Controller.Ids.TableType.None)
			{}

			/// <summary>
			/// Key column with ChangeDate marking, the form settingsName and the OutlookSyncs Id
			/// use.
			/// </summary>
			public DbColumn(string name, FirebirdSql.Data.FirebirdClient.FbDbType type, int length, CommunicateTypes communicateAs, bool isPrimaryKey) : this(name, type, length, MarkOnModification.ChangeDate, communicateAs, isPrimaryKey)
			{}

			public string Name
			{
				get
				{
					return name;
				}
				set
				{
					name = value;
				}
			}
			public string DatasetName
			{
				get {
					return datasetName; }
				set {
					datasetName = value;
				}
			}

			public FirebirdSql.Data.FirebirdClient.FbDbType Type
			{
				get
				{
					return type;
				}
				set
				{
					type = value;
				}
			}

			public int Length
			{
				get
				{
					return length;
				}
				set
				{
					length = value;
				}
			}

			public CommunicateTypes CommunicateAs
			{
				get
				{
					return communicateAs;
				}
				set
				{
					communicateAs = value;
				}
			}

			public MarkOnModification MarkOnModification
			{
				get {
					return markOnModification;
				}
				set {
					markOnModification = value;
				}
			}

			public bool IsPrimaryKey
			{
				get
				{
					return isPrimaryKey;
				}
				set
				{
					isPrimaryKey = value;
				}
			}

			public Type EnumType
			{
				get
				{
					return enumType;
				}
				set
				{
					enumType = value;
				}
			}

			public CommunicateWhen CommunicateWhen
			{
				get
				{
					return communicateWhen;
				}
				set
				{
					communicateWhen = value;
				}
			}

			/// <summary>
			/// Read-only, unlike every other property here: the referenced table can only be set
			/// through the constructor.
			/// </summary>
			public Controller.Ids.TableType TableType {
				get
				{
					return tableType;
				}
			}

			private string name;
			private string datasetName;
			private FirebirdSql.Data.FirebirdClient.FbDbType type;
			private int length;
			private MarkOnModification markOnModification;
			private CommunicateTypes communicateAs;
			private CommunicateWhen communicateWhen;
			private bool isPrimaryKey;
			private Type enumType;
			private Controller.Ids.TableType tableType;
		}

		/// <summary>
		/// Thrown by Persist when the database file path does not exist, before any connection is
		/// opened.
		/// </summary>
		public class DatabaseUnavailableException : Exception {
			public DatabaseUnavailableException(string message) : base(message) {}
		}

		/// <summary>
		/// Each value selects a folder prefix and name format; the automatic kinds also have a
		/// maximum age below which an existing backup counts as current, while Explicit always runs
		/// and keeps more generations.
		/// </summary>
		public enum BackupTypes
		{
			Explicit = 0,
			Hourly = 1,
			Daily = 2,
			Weekly = 3
		}

		/// <summary>
		/// Value read through DbColumn.CommunicateAs; in these arrays ids and references mostly use
		/// PublicId, timestamps and enum integers Attribute, text Element, and local-only columns
		/// None.
		/// </summary>
		public enum CommunicateTypes
		{
			None = 0,
			Element = 1,
			Attribute = 2,
			PublicId = 3
		}

		/// <summary>
		/// FirstShareOnly is set only on the Notes UIHeight column; every other descriptor uses
		/// Always.
		/// </summary>
		public enum CommunicateWhen
		{
			Always = 0,
			FirstShareOnly = 1
		}

		/// <summary>
		/// ChangeDate is what the short constructors pick; ids, Created and Modified, and
		/// bookkeeping columns are declared with None.
		/// </summary>
		public enum MarkOnModification
		{
			ChangeDate = 0,
			None = 1
		}

		public const string embeddedServerType = "1";
		private const string ACTIVITYBASES_TABLE = "ActivityBases";
		private const string ACTIVITIES_TABLE = "Activities";
		private const string NOTES_TABLE = "Notes";
		private const string CONTACTS_TABLE = "Contacts";
		private const string ACTIVITIES_NOTES_TABLE = "ActivitiesNotes";
		private const string ACTIVITIES_SHARES_TABLE = "ActivitiesShares";
		private const string NOTES_SHARES_TABLE = "NotesShares";
		private const string NOTEATTACHMENTS_TABLE = "NoteAttachments";
		private const string ACTIVITIES_RELATIONS_TABLE = "ActivitiesRelations";
		private const string SETTINGS_TABLE = "Settings";
		private const string OUTLOOKSYNCS_TABLE = "OutlookSyncs";
		private const string APPLOGENTRIES_TABLE = "AppLogEntries";
		private const string APPLOGFIELDENTRIES_TABLE = "AppLogFieldEntries";
		private const string ROLESENUM_TABLE = "RolesEnum";
		private const string SHARECHANGES_TABLE = "ShareChanges";
		private const string SYNCS_TABLE = "Syncs";
		private const string FILTER_LISTS_TABLE = "FilterLists";
		private const string ADS_TABLE = "Ads";
		private const string COMMS_TABLE = "Comms";
		private const string EMAILS_TABLE = "Emails";
		private const string PUBLICIDMAPPINGS_TABLE = "PublicIdMappings";
		private const string MISSINGROWS_TABLE = "MissingRows";
		/// <summary>
		/// Generations kept per prefix by FinishBackupData: one for each automatic kind and five
		/// for user-requested backups.
		/// </summary>
		private const int maxAutoBackupGenerations = 1;
		private const int maxUserBackupGenerations = 5;

		public static string databaseServerType; // This is set at the beginning of NewConnection.
		public string databasePath = ""; // This is set in the ctor(s).

		private static readonly int aliasMaxLen; // Initialized from the table column descriptors.
		private static readonly int emailMaxLen; // Initialized from the table column descriptors.

		/// <summary>
		/// Builds, but does not open, a connection from the configured connection-string template,
		/// whose {0} receives the server-type setting and {1} the database path. It also overwrites
		/// the static databaseServerType, so the last call wins for every instance.
		/// </summary>
		public static FirebirdSql.Data.FirebirdClient.FbConnection NewConnection(string databasePath) {
			databaseServerType = Settings.Get("defaultServerType");
			return new FirebirdSql.Data.FirebirdClient.FbConnection(String.Format(Settings.Get("localDatabaseConnectionString"), databaseServerType, databasePath));
		}

		/// <summary>
		/// Uses the database file named by Settings.DBFile.
		/// </summary>
		public static FirebirdSql.Data.FirebirdClient.FbConnection NewConnection() {
			return NewConnection(Settings.DBFile);
		}

		/// <summary>
		/// Shared by every method of this instance; because methods open it on entry and close it
		/// in finally blocks, one method calling another that opens it again needs the connection
		/// closed at that point.
		/// </summary>
		private FirebirdSql.Data.FirebirdClient.FbConnection connection = null;

		public FirebirdSql.Data.FirebirdClient.FbConnection Connection {
			get {
				return connection;
			}
		}

		// SQL

		private string sqlActivityBasesSelect;
		/// <summary>
		/// Statement texts built once in the constructor from the column arrays. AppLogEntries has
		/// no delete text, AppLogFieldEntries only select and insert, and RolesEnum only select,
		/// matching how Persist and LoadAll use those tables.
		/// </summary>
		private string sqlActivityBasesInsert;
		private string sqlActivityBasesUpdate;
		private string sqlActivityBasesDelete;
		private string sqlActivitiesSelect;
		private string sqlActivitiesInsert;
		private string sqlActivitiesUpdate;
		private string sqlActivitiesDelete;
		private string sqlNotesSelect;
		private string sqlNotesInsert;
		private string sqlNotesUpdate;
		private string sqlNotesDelete;
		private string sqlContactsSelect;
		private string sqlContactsInsert;
		private string sqlContactsUpdate;
		private string sqlContactsDelete;
		private string sqlActivitiesNotesSelect;
		private string sqlActivitiesNotesInsert;
		private string sqlActivitiesNotesUpdate;
		private string sqlActivitiesNotesDelete;
		private string sqlActivitiesSharesSelect;
		private string sqlActivitiesSharesInsert;
		private string sqlActivitiesSharesUpdate;
		private string sqlActivitiesSharesDelete;
		private string sqlNotesSharesSelect;
		private string sqlNotesSharesInsert;
		private string sqlNotesSharesUpdate;
		private string sqlNotesSharesDelete;
		private string sqlNoteAttachmentsSelect;
		private string sqlNoteAttachmentsInsert;
		private string sqlNoteAttachmentsUpdate;
		private string sqlNoteAttachmentsDelete;
		private string sqlActivitiesRelationsSelect;
		private string sqlActivitiesRelationsInsert;
		private string sqlActivitiesRelationsUpdate;
		private string sqlActivitiesRelationsDelete;
		private string sqlSettingsSelect;
		private string sqlSettingsInsert;
		private string sqlSettingsUpdate;
		private string sqlSettingsDelete;
		private string sqlOutlookSyncsSelect;
		private string sqlOutlookSyncsInsert;
		private string sqlOutlookSyncsUpdate;
		private string sqlOutlookSyncsDelete;
		private string sqlAppLogEntriesSelect;
		private string sqlAppLogEntriesInsert;
		private string sqlAppLogEntriesUpdate;
		private string sqlAppLogFieldEntriesSelect;
		private string sqlAppLogFieldEntriesInsert;
		private string sqlShareChangesSelect;
		private string sqlShareChangesInsert;
		private string sqlShareChangesUpdate;
		private string sqlShareChangesDelete;
		private string sqlSyncsSelect;
		private string sqlSyncsInsert;
		private string sqlSyncsUpdate;
		private string sqlSyncsDelete;
		private string sqlFilterListsSelect;
		private string sqlFilterListsInsert;
		private string sqlFilterListsUpdate;
		private string sqlFilterListsDelete;
		private string sqlAdsSelect;
		private string sqlAdsInsert;
		private string sqlAdsUpdate;
		private string sqlAdsDelete;
		private string sqlCommsSelect;
		private string sqlCommsInsert;
		private string sqlCommsUpdate;
		private string sqlCommsDelete;
		private string sqlEmailsSelect;
		private string sqlEmailsInsert;
		private string sqlEmailsUpdate;
		private string sqlEmailsDelete;
		private string sqlPublicIdMappingsSelect;
		private string sqlPublicIdMappingsInsert;
		private string sqlPublicIdMappingsUpdate;
		private string sqlPublicIdMappingsDelete;
		private string sqlMissingRowsSelect;
		private string sqlMissingRowsInsert;
		private string sqlMissingRowsUpdate;
		private string sqlMissingRowsDelete;
		private string sqlRolesEnumSelect;

		// Table Columns
		public static FirebirdSql.Data.FirebirdClient.FbDbType guidDbType = FirebirdSql.Data.FirebirdClient.FbDbType.Char;
		/// <summary>
		/// Public ids are stored as fixed CHAR strings of 32 characters, the length of a GUID's hex
		/// digits without separators; the Comms, PublicIdMappings and MissingRows arrays use this
		/// type and length.
		/// </summary>
		public static int guidDbTypeLength = 32;

		/// <summary>
		/// Column order matters: MakeSelectSql, MakeInsertSql and MakeUpdateSql list columns in
		/// array order, and AddSqlParameters adds parameters in the same order. Requestor's
		/// TableType.Contact marks it as a reference to a contact row.
		/// </summary>
		public static DbColumn[] activityBasesColumns = {
			new DbColumn( "Id", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, MarkOnModification.None, CommunicateTypes.PublicId, true),
			new DbColumn( "Created", FirebirdSql.Data.FirebirdClient.FbDbType.TimeStamp, 0, MarkOnModification.None, CommunicateTypes.Attribute),
			new DbColumn( "Modified", FirebirdSql.Data.FirebirdClient.FbDbType.TimeStamp, 0, MarkOnModification.None, CommunicateTypes.Attribute),
			new DbColumn( "Sharing", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, CommunicateTypes.Attribute),
			new DbColumn( "DueDate", FirebirdSql.Data.FirebirdClient.FbDbType.TimeStamp, 0, CommunicateTypes.Attribute),
			new DbColumn( "Requestor", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, MarkOnModification.None, CommunicateTypes.PublicId, false, null, CommunicateWhen.Always, Controller.Ids.TableType.Contact),
			new DbColumn( "NotificationLevel", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, CommunicateTypes.None)
		};
		/// <summary>
		/// ActivityBaseId, OriginalId and FYISource record the table they point at; Owner,
		/// Requestor and the contributor counts are local-only (CommunicateTypes.None). Importance,
		/// OnMyPlate and Status record the enum their integers come from.
		/// </summary>
		public static DbColumn[] activitiesColumns = {
			new DbColumn( "Id", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, MarkOnModification.None, CommunicateTypes.PublicId, true),
			new DbColumn( "ActivityBaseId", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, MarkOnModification.None, CommunicateTypes.PublicId, false, null, CommunicateWhen.Always, Controller.Ids.TableType.ActivityBase),
			new DbColumn( "LocalId", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, MarkOnModification.None, CommunicateTypes.None),
			new DbColumn( "Name", FirebirdSql.Data.FirebirdClient.FbDbType.VarChar, 256, CommunicateTypes.Element),
			new DbColumn( "Importance", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, CommunicateTypes.Attribute, typeof(Controller.Importances)),
			new DbColumn( "OnMyPlate", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, CommunicateTypes.Attribute, typeof(Controller.OnMyPlates)),
			new DbColumn( "OnMyPlateDate", FirebirdSql.Data.FirebirdClient.FbDbType.TimeStamp, 0, CommunicateTypes.Attribute),
			new DbColumn( "DatePlateStarted", FirebirdSql.Data.FirebirdClient.FbDbType.TimeStamp, 0, CommunicateTypes.Attribute),
			new DbColumn( "DueDate", FirebirdSql.Data.FirebirdClient.FbDbType.TimeStamp, 0, CommunicateTypes.Attribute),
			new DbColumn( "CompletionDate", FirebirdSql.Data.FirebirdClient.FbDbType.TimeStamp, 0, CommunicateTypes.Attribute),
			new DbColumn( "Status", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, CommunicateTypes.Attribute, typeof(Controller.Statuses)),
			new DbColumn( "Comment", FirebirdSql.Data.FirebirdClient.FbDbType.VarChar, 256, CommunicateTypes.Element),
			new DbColumn( "WhereWith", FirebirdSql.Data.FirebirdClient.FbDbType.VarChar, 256, CommunicateTypes.Element),
			new DbColumn( "Created", FirebirdSql.Data.FirebirdClient.FbDbType.TimeStamp, 0, MarkOnModification.None, CommunicateTypes.Attribute),
			new DbColumn( "Modified", FirebirdSql.Data.FirebirdClient.FbDbType.TimeStamp, 0, MarkOnModification.None, CommunicateTypes.Attribute),
			new DbColumn( "Owner", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, MarkOnModification.None, CommunicateTypes.None),
			new DbColumn( "OriginalId", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, MarkOnModification.None, CommunicateTypes.PublicId, false, null, CommunicateWhen.Always, Controller.Ids.TableType.Activity),
			new DbColumn( "FYISource", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, MarkOnModification.None, CommunicateTypes.PublicId, false, null, CommunicateWhen.Always, Controller.Ids.TableType.Activity),
			new DbColumn( "Tentative", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, MarkOnModification.None, CommunicateTypes.None),
			new DbColumn( "Review", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, MarkOnModification.None, CommunicateTypes.None),
			new DbColumn( "OwnerRole", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, MarkOnModification.None, CommunicateTypes.None),
			new DbColumn( "LinkedNotes", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, MarkOnModification.None, CommunicateTypes.None),
			new DbColumn( "Requestor", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, MarkOnModification.None, CommunicateTypes.None),
			new DbColumn( "NumContributors", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, MarkOnModification.None, CommunicateTypes.None),
			new DbColumn( "NumOutstandingContributors", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, MarkOnModification.None, CommunicateTypes.None)
		};
		/// <summary>
		/// Contents has length 0, which AddSqlParameters passes unchanged as the parameter size.
		/// UIHeight is the only column in any array flagged FirstShareOnly.
		/// </summary>
		public static DbColumn[] notesColumns = {
			new DbColumn( "Id", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, MarkOnModification.None, CommunicateTypes.PublicId, true),
			new DbColumn( "Contents", FirebirdSql.Data.FirebirdClient.FbDbType.VarChar, 0, CommunicateTypes.Element),
			new DbColumn( "Owner", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, MarkOnModification.None, CommunicateTypes.PublicId, false, null, CommunicateWhen.Always, Controller.Ids.TableType.Contact),
			new DbColumn( "Created", FirebirdSql.Data.FirebirdClient.FbDbType.TimeStamp, 0, MarkOnModification.None, CommunicateTypes.Attribute),
			new DbColumn( "Modified", FirebirdSql.Data.FirebirdClient.FbDbType.TimeStamp, 0, MarkOnModification.None, CommunicateTypes.Attribute),
			new DbColumn( "UIHeight", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, MarkOnModification.None, CommunicateTypes.Attribute, false, null, CommunicateWhen.FirstShareOnly),
			new DbColumn( "Privacy", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, CommunicateTypes.Attribute)
		};
		/// <summary>
		/// The static constructor reads the Alias (32) and Email (255) lengths from this array, so
		/// changing them here also changes AliasMaxLen and EmailMaxLen.
		/// </summary>
		public static DbColumn[] contactsColumns = {
			new DbColumn( "Id", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, MarkOnModification.None, CommunicateTypes.None, true),
			new DbColumn( "Alias", FirebirdSql.Data.FirebirdClient.FbDbType.VarChar, 32, CommunicateTypes.None),
			new DbColumn( "FirstName", FirebirdSql.Data.FirebirdClient.FbDbType.VarChar, 100, CommunicateTypes.None),
			new DbColumn( "LastName", FirebirdSql.Data.FirebirdClient.FbDbType.VarChar, 100, CommunicateTypes.None),
			new DbColumn( "Email", FirebirdSql.Data.FirebirdClient.FbDbType.VarChar, 255, CommunicateTypes.None),
			new DbColumn( "Validated", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, MarkOnModification.None, CommunicateTypes.None),
			new DbColumn( "Created", FirebirdSql.Data.FirebirdClient.FbDbType.TimeStamp, 0, MarkOnModification.None, CommunicateTypes.None),
			new DbColumn( "Modified", FirebirdSql.Data.FirebirdClient.FbDbType.TimeStamp, 0, MarkOnModification.None, CommunicateTypes.None),
			new DbColumn( "NotificationLevel", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, CommunicateTypes.None),
			new DbColumn( "Invitation", FirebirdSql.Data.FirebirdClient.FbDbType.VarChar, 1024, CommunicateTypes.None)
		};
		/// <summary>
		/// Link rows between an activity base and a note; both foreign columns record the table
		/// they refer to.
		/// </summary>
		public static DbColumn[] activitiesNotesColumns = {
			new DbColumn( "Id", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, MarkOnModification.None, CommunicateTypes.PublicId, true),
			new DbColumn( "ActivityBaseId", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, MarkOnModification.None, CommunicateTypes.PublicId, false, null, CommunicateWhen.Always, Controller.Ids.TableType.ActivityBase),
			new DbColumn( "NoteId", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, MarkOnModification.None, CommunicateTypes.PublicId, false, null, CommunicateWhen.Always, Controller.Ids.TableType.Note),
			new DbColumn( "Created", FirebirdSql.Data.FirebirdClient.FbDbType.TimeStamp, 0, MarkOnModification.None, CommunicateTypes.Attribute),
			new DbColumn( "Modified", FirebirdSql.Data.FirebirdClient.FbDbType.TimeStamp, 0, MarkOnModification.None, CommunicateTypes.Attribute)
		};
		/// <summary>
		/// Each row ties an activity base to a contact with a role; Sharer also points at a
		/// contact.
		/// </summary>
		public static DbColumn[] activitiesSharesColumns = {
			new DbColumn( "Id", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, MarkOnModification.None, CommunicateTypes.PublicId, true),
			new DbColumn( "ActivityBaseId", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, MarkOnModification.None, CommunicateTypes.PublicId, false, null, CommunicateWhen.Always, Controller.Ids.TableType.ActivityBase),
			new DbColumn( "ContactId", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, MarkOnModification.None, CommunicateTypes.PublicId, false, null, CommunicateWhen.Always, Controller.Ids.TableType.Contact),
			new DbColumn( "RoleType", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, CommunicateTypes.Attribute),
			new DbColumn( "Created", FirebirdSql.Data.FirebirdClient.FbDbType.TimeStamp, 0, MarkOnModification.None, CommunicateTypes.Attribute),
			new DbColumn( "Modified", FirebirdSql.Data.FirebirdClient.FbDbType.TimeStamp, 0, MarkOnModification.None, CommunicateTypes.Attribute),
			new DbColumn( "Acceptance", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, MarkOnModification.None, CommunicateTypes.Attribute),
			new DbColumn( "Sharer", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, MarkOnModification.None, CommunicateTypes.PublicId, false, null, CommunicateWhen.Always, Controller.Ids.TableType.Contact)
		};
		/// <summary>
		/// Only Id is flagged as key, yet this table's update and delete statements match on NoteId
		/// and ContactId; AddSqlParameters recognises this array by reference so those original
		/// values get parameters too.
		/// </summary>
		public static DbColumn[] notesSharesColumns = {
			new DbColumn( "Id", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, MarkOnModification.None, CommunicateTypes.PublicId, true),
			new DbColumn( "NoteId", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, MarkOnModification.None, CommunicateTypes.PublicId, false, null, CommunicateWhen.Always, Controller.Ids.TableType.Note),
			new DbColumn( "ContactId", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, MarkOnModification.None, CommunicateTypes.PublicId, false, null, CommunicateWhen.Always, Controller.Ids.TableType.Contact),
			new DbColumn( "Created", FirebirdSql.Data.FirebirdClient.FbDbType.TimeStamp, 0, MarkOnModification.None, CommunicateTypes.Attribute),
			new DbColumn( "Modified", FirebirdSql.Data.FirebirdClient.FbDbType.TimeStamp, 0, MarkOnModification.None, CommunicateTypes.Attribute)
		};
		/// <summary>
		/// Attachment rows hang off a note through NoteId; Name, Description and Address are
		/// exchanged as elements.
		/// </summary>
		public static DbColumn[] noteAttachmentsColumns = {
			new DbColumn( "Id", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, MarkOnModification.None, CommunicateTypes.PublicId, true),
			new DbColumn( "NoteId", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, MarkOnModification.None, CommunicateTypes.PublicId, false, null, CommunicateWhen.Always, Controller.Ids.TableType.Note),
			new DbColumn( "Created", FirebirdSql.Data.FirebirdClient.FbDbType.TimeStamp, 0, MarkOnModification.None, CommunicateTypes.Attribute),
			new DbColumn( "Modified", FirebirdSql.Data.FirebirdClient.FbDbType.TimeStamp, 0, MarkOnModification.None, CommunicateTypes.Attribute),
			new DbColumn( "AttachmentType", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, CommunicateTypes.Attribute),
			new DbColumn( "Name", FirebirdSql.Data.FirebirdClient.FbDbType.VarChar, 100, CommunicateTypes.Element),
			new DbColumn( "Description", FirebirdSql.Data.FirebirdClient.FbDbType.VarChar, 1000, CommunicateTypes.Element),
			new DbColumn( "Address", FirebirdSql.Data.FirebirdClient.FbDbType.VarChar, 1000, CommunicateTypes.Element)
		};
		/// <summary>
		/// Tree links between activities: ParentId, NextPeerId and FirstChildId all refer to
		/// Activities rows, while Owner and SharedTo refer to contacts.
		/// </summary>
		public static DbColumn[] activitiesRelationsColumns = {
			new DbColumn( "Id", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, MarkOnModification.None, CommunicateTypes.PublicId, true),
			new DbColumn( "ActivityId", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, MarkOnModification.None, CommunicateTypes.PublicId, false, null, CommunicateWhen.Always, Controller.Ids.TableType.Activity),
			new DbColumn( "ParentId", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, MarkOnModification.None, CommunicateTypes.PublicId, false, null, CommunicateWhen.Always, Controller.Ids.TableType.Activity),
			new DbColumn( "NextPeerId", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, MarkOnModification.None, CommunicateTypes.PublicId, false, null, CommunicateWhen.Always, Controller.Ids.TableType.Activity),
			new DbColumn( "FirstChildId", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, MarkOnModification.None, CommunicateTypes.PublicId, false, null, CommunicateWhen.Always, Controller.Ids.TableType.Activity),
			new DbColumn( "Owner", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, MarkOnModification.None, CommunicateTypes.PublicId, false, null, CommunicateWhen.Always, Controller.Ids.TableType.Contact),
			new DbColumn( "SharedTo", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, MarkOnModification.None, CommunicateTypes.PublicId, false, null, CommunicateWhen.Always, Controller.Ids.TableType.Contact),
			new DbColumn( "Created", FirebirdSql.Data.FirebirdClient.FbDbType.TimeStamp, 0, MarkOnModification.None, CommunicateTypes.Attribute),
			new DbColumn( "Modified", FirebirdSql.Data.FirebirdClient.FbDbType.TimeStamp, 0, MarkOnModification.None, CommunicateTypes.Attribute)
		};
		/// <summary>
		/// Keyed by settingsName rather than an integer Id, which is why its update and delete
		/// where clauses name settingsName.
		/// </summary>
		public static DbColumn[] settingsColumns = {
			new DbColumn( "settingsName", FirebirdSql.Data.FirebirdClient.FbDbType.VarChar, 0, CommunicateTypes.Element, true),
			new DbColumn( "stringValue", FirebirdSql.Data.FirebirdClient.FbDbType.VarChar, 0, CommunicateTypes.Element),
			new DbColumn( "intValue", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, CommunicateTypes.Element)
		};
		/// <summary>
		/// EntryId is stored as binary; LastSyncTime and SyncHash are kept as text.
		/// </summary>
		public static DbColumn[] outlookSyncsColumns = {
			new DbColumn( "Id", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, CommunicateTypes.PublicId, true),
			new DbColumn( "ActivityId", FirebirdSql.Data.FirebirdClient.FbDbType.VarChar, 0, CommunicateTypes.Element),
			new DbColumn( "EntryId", FirebirdSql.Data.FirebirdClient.FbDbType.Binary, 0, CommunicateTypes.Element),
			new DbColumn( "HashEntryId", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, CommunicateTypes.Element),
			new DbColumn( "SyncHash", FirebirdSql.Data.FirebirdClient.FbDbType.VarChar, 0, CommunicateTypes.Element),
			new DbColumn( "LastSyncTime", FirebirdSql.Data.FirebirdClient.FbDbType.VarChar, 0, CommunicateTypes.Element)
		};
		/// <summary>
		/// Log rows; Persist gives this table insert and update commands but never a delete
		/// command.
		/// </summary>
		public static DbColumn[] appLogEntriesColumns = {
			new DbColumn( "Id", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, CommunicateTypes.None, true),
			new DbColumn( "Created", FirebirdSql.Data.FirebirdClient.FbDbType.TimeStamp, 0, MarkOnModification.None, CommunicateTypes.None),
			new DbColumn( "ObjectType", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, MarkOnModification.None, CommunicateTypes.None),
			new DbColumn( "ObjectId", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, MarkOnModification.None, CommunicateTypes.None),
			new DbColumn( "ActionType", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, MarkOnModification.None, CommunicateTypes.None),
			new DbColumn( "ContactId", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, MarkOnModification.None, CommunicateTypes.None),
			new DbColumn( "SharedOutTime", FirebirdSql.Data.FirebirdClient.FbDbType.TimeStamp, 0, MarkOnModification.None, CommunicateTypes.None),
			new DbColumn( "Description", FirebirdSql.Data.FirebirdClient.FbDbType.VarChar, 500, MarkOnModification.None, CommunicateTypes.None),
			new DbColumn( "ContainerId", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, MarkOnModification.None, CommunicateTypes.None),
			new DbColumn( "NotificationType", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, MarkOnModification.None, CommunicateTypes.None),
			new DbColumn( "NotificationStatus", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, MarkOnModification.None, CommunicateTypes.None),
			new DbColumn( "NotificationMessage", FirebirdSql.Data.FirebirdClient.FbDbType.VarChar, 500, MarkOnModification.None, CommunicateTypes.None),
			new DbColumn( "NotificationSnoozed", FirebirdSql.Data.FirebirdClient.FbDbType.TimeStamp, 0, MarkOnModification.None, CommunicateTypes.None),
			new DbColumn( "NotificationCategory", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, MarkOnModification.None, CommunicateTypes.None)
		};
		/// <summary>
		/// Every column carries an FE_ prefix, so in LoadAppLog's joined query the unprefixed names
		/// in the shared where clause, such as created, can only match AppLogEntries columns.
		/// </summary>
		public static DbColumn[] appLogFieldEntriesColumns = {
			new DbColumn( "FE_Id", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, CommunicateTypes.None, true),
			new DbColumn( "FE_Created", FirebirdSql.Data.FirebirdClient.FbDbType.TimeStamp, 0, CommunicateTypes.None),
			new DbColumn( "FE_EntryId", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, CommunicateTypes.None),
			new DbColumn( "FE_ObjectId", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, CommunicateTypes.None),
			new DbColumn( "FE_FieldName", FirebirdSql.Data.FirebirdClient.FbDbType.VarChar, 100, CommunicateTypes.None),
			new DbColumn( "FE_ValueBefore", FirebirdSql.Data.FirebirdClient.FbDbType.VarChar, 1000, CommunicateTypes.None),
			new DbColumn( "FE_ValueAfter", FirebirdSql.Data.FirebirdClient.FbDbType.VarChar, 1000, CommunicateTypes.None)
		};

		/// <summary>
		/// Loaded by LoadAll but never written by Persist.
		/// </summary>
		public static DbColumn[] rolesenumColumns = {
			new DbColumn( "Id", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, CommunicateTypes.None, true),
			new DbColumn( "RoleName", FirebirdSql.Data.FirebirdClient.FbDbType.Char, 50, CommunicateTypes.None )
		};
		/// <summary>
		/// Records a share action between two contacts on an activity base; ShareId points at a
		/// share row through TableType.Share.
		/// </summary>
		public static DbColumn[] shareChangesColumns = {
			new DbColumn( "Id", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, MarkOnModification.None, CommunicateTypes.PublicId, true),
			new DbColumn( "ActivityBaseId", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, MarkOnModification.None, CommunicateTypes.PublicId, false, null, CommunicateWhen.Always, Controller.Ids.TableType.ActivityBase),
			new DbColumn( "SenderContact", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, MarkOnModification.None, CommunicateTypes.PublicId, false, null, CommunicateWhen.Always, Controller.Ids.TableType.Contact),
			new DbColumn( "DestinationContact", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, MarkOnModification.None, CommunicateTypes.PublicId, false, null, CommunicateWhen.Always, Controller.Ids.TableType.Contact),
			new DbColumn( "ActionType", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, CommunicateTypes.Attribute),
			new DbColumn( "RoleType", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, CommunicateTypes.Attribute),
			new DbColumn( "PreviousRole", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, CommunicateTypes.Attribute),
			new DbColumn( "Created", FirebirdSql.Data.FirebirdClient.FbDbType.TimeStamp, 0, MarkOnModification.None, CommunicateTypes.Attribute),
			new DbColumn( "Modified", FirebirdSql.Data.FirebirdClient.FbDbType.TimeStamp, 0, MarkOnModification.None, CommunicateTypes.Attribute),
			new DbColumn( "Acceptance", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, MarkOnModification.None, CommunicateTypes.Attribute),
			new DbColumn( "ShareId", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, MarkOnModification.None, CommunicateTypes.PublicId, false, null, CommunicateWhen.Always, Controller.Ids.TableType.Share)
		};
		/// <summary>
		/// ObjectId is a PublicId column whose TableType is None, so the table it refers to is not
		/// fixed by this descriptor.
		/// </summary>
		public static DbColumn[] syncsColumns = {
			new DbColumn( "Id", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, MarkOnModification.None, CommunicateTypes.PublicId, true),
			new DbColumn( "ObjectId", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, MarkOnModification.None, CommunicateTypes.PublicId, false, null, CommunicateWhen.Always, Controller.Ids.TableType.None),
			new DbColumn( "ContactId", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, MarkOnModification.None, CommunicateTypes.PublicId, false, null, CommunicateWhen.Always, Controller.Ids.TableType.Contact),
			new DbColumn( "ActionType", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, CommunicateTypes.Attribute),
			new DbColumn( "Acceptance", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, MarkOnModification.None, CommunicateTypes.Attribute),
			new DbColumn( "Created", FirebirdSql.Data.FirebirdClient.FbDbType.TimeStamp, 0, MarkOnModification.None, CommunicateTypes.Attribute),
			new DbColumn( "Modified", FirebirdSql.Data.FirebirdClient.FbDbType.TimeStamp, 0, MarkOnModification.None, CommunicateTypes.Attribute)
		};
		/// <summary>
		/// Local-only: every column is CommunicateTypes.None.
		/// </summary>
		public static DbColumn[] filterListsColumns = {
			new DbColumn( "Id", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, MarkOnModification.None, CommunicateTypes.None, true),
			new DbColumn( "Name", FirebirdSql.Data.FirebirdClient.FbDbType.VarChar, 256, CommunicateTypes.None),
			new DbColumn( "Created", FirebirdSql.Data.FirebirdClient.FbDbType.TimeStamp, 0, MarkOnModification.None, CommunicateTypes.None),
			new DbColumn( "Modified", FirebirdSql.Data.FirebirdClient.FbDbType.TimeStamp, 0, MarkOnModification.None, CommunicateTypes.None),
			new DbColumn( "DisplayOrder", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, MarkOnModification.None, CommunicateTypes.None),
			new DbColumn( "Contents", FirebirdSql.Data.FirebirdClient.FbDbType.VarChar, 0, CommunicateTypes.None),
			new DbColumn( "Visible", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, MarkOnModification.None, CommunicateTypes.None),
			new DbColumn( "Description", FirebirdSql.Data.FirebirdClient.FbDbType.VarChar, 1000, CommunicateTypes.None),
			new DbColumn( "Code", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, MarkOnModification.None, CommunicateTypes.None)
		};
		/// <summary>
		/// Both Id and ObjectId are flagged as keys, so update commands carry original values for
		/// both although the where clause names only Id. Every column is local-only.
		/// </summary>
		public static DbColumn[] adsColumns = {
			new DbColumn( "Id", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, MarkOnModification.None, CommunicateTypes.None, true),
			new DbColumn( "ObjectId", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, MarkOnModification.None, CommunicateTypes.None, true),
			new DbColumn( "ObjectType", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, MarkOnModification.None, CommunicateTypes.None),
			new DbColumn( "Provider", FirebirdSql.Data.FirebirdClient.FbDbType.VarChar, 100, MarkOnModification.None, CommunicateTypes.None),
			new DbColumn( "ContentsHash", FirebirdSql.Data.FirebirdClient.FbDbType.VarChar, 256, MarkOnModification.None, CommunicateTypes.None),
			new DbColumn( "Title", FirebirdSql.Data.FirebirdClient.FbDbType.VarChar, 256, MarkOnModification.None, CommunicateTypes.None),
			new DbColumn( "Body", FirebirdSql.Data.FirebirdClient.FbDbType.VarChar, 1000, MarkOnModification.None, CommunicateTypes.None),
			new DbColumn( "ServerLink", FirebirdSql.Data.FirebirdClient.FbDbType.VarChar, 1000, MarkOnModification.None, CommunicateTypes.None),
			new DbColumn( "RedirectTo", FirebirdSql.Data.FirebirdClient.FbDbType.VarChar, 1000, MarkOnModification.None, CommunicateTypes.None),
			new DbColumn( "Created", FirebirdSql.Data.FirebirdClient.FbDbType.TimeStamp, 0, MarkOnModification.None, CommunicateTypes.None),
			new DbColumn( "ExpirationDate", FirebirdSql.Data.FirebirdClient.FbDbType.TimeStamp, 0, MarkOnModification.None, CommunicateTypes.None),
			new DbColumn( "Impr_1_9", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, MarkOnModification.None, CommunicateTypes.None),
			new DbColumn( "SOS_1_9", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, MarkOnModification.None, CommunicateTypes.None),
			new DbColumn( "Impr_10_29", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, MarkOnModification.None, CommunicateTypes.None),
			new DbColumn( "SOS_10_29", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, MarkOnModification.None, CommunicateTypes.None),
			new DbColumn( "Impr_30_300", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, MarkOnModification.None, CommunicateTypes.None),
			new DbColumn( "SOS_30_300", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, MarkOnModification.None, CommunicateTypes.None),
			new DbColumn( "Clicks", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, MarkOnModification.None, CommunicateTypes.None),
			new DbColumn( "ClickTimes", FirebirdSql.Data.FirebirdClient.FbDbType.VarChar, 1000, MarkOnModification.None, CommunicateTypes.None),
			new DbColumn( "Bookmarks", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, MarkOnModification.None, CommunicateTypes.None),
			new DbColumn( "BookmarkTimes", FirebirdSql.Data.FirebirdClient.FbDbType.VarChar, 1000, MarkOnModification.None, CommunicateTypes.None),
			new DbColumn( "Expired", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, MarkOnModification.None, CommunicateTypes.None)
		};
		/// <summary>
		/// All five columns are flagged as keys, so updates and deletes carry an original-value
		/// parameter for each; the where clause uses only PublicId.
		/// </summary>
		public static DbColumn[] commsColumns = {
			new DbColumn( "PublicId", guidDbType, guidDbTypeLength, MarkOnModification.None, CommunicateTypes.None, true),
			new DbColumn( "LocalId", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, MarkOnModification.None, CommunicateTypes.None, true),
			new DbColumn( "SyncState", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, MarkOnModification.None, CommunicateTypes.None, true),
			new DbColumn( "SyncReason", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, MarkOnModification.None, CommunicateTypes.None, true),
			new DbColumn( "SyncTime", FirebirdSql.Data.FirebirdClient.FbDbType.TimeStamp, 0, MarkOnModification.None, CommunicateTypes.None, true)
		};
		/// <summary>
		/// Addresses attached to a contact through ContactId, with a short Code and a Status per
		/// address.
		/// </summary>
		public static DbColumn[] emailsColumns = {
			new DbColumn( "Id", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, MarkOnModification.None, CommunicateTypes.None, true),
			new DbColumn( "ContactId", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, MarkOnModification.None, CommunicateTypes.None),
			new DbColumn( "Email", FirebirdSql.Data.FirebirdClient.FbDbType.VarChar, 255, MarkOnModification.None, CommunicateTypes.None),
			new DbColumn( "Code", FirebirdSql.Data.FirebirdClient.FbDbType.VarChar, 16, MarkOnModification.None, CommunicateTypes.None),
			new DbColumn( "Status", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, MarkOnModification.None, CommunicateTypes.None),
			new DbColumn( "Created", FirebirdSql.Data.FirebirdClient.FbDbType.TimeStamp, 0, MarkOnModification.None, CommunicateTypes.None),
			new DbColumn( "Modified", FirebirdSql.Data.FirebirdClient.FbDbType.TimeStamp, 0, MarkOnModification.None, CommunicateTypes.None)
		};
		/// <summary>
		/// OldPublicId and NewPublicId use the public-id type; the where clauses match on Id alone.
		/// </summary>
		public static DbColumn[] publicIdMappingsColumns = {
			new DbColumn( "Id", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, MarkOnModification.None, CommunicateTypes.None, true),
			new DbColumn( "OldPublicId", guidDbType, guidDbTypeLength, MarkOnModification.None, CommunicateTypes.None, true),
			new DbColumn( "NewPublicId", guidDbType, guidDbTypeLength, MarkOnModification.None, CommunicateTypes.None, true),
			new DbColumn( "Created", FirebirdSql.Data.FirebirdClient.FbDbType.TimeStamp, 0, MarkOnModification.None, CommunicateTypes.None)
		};
		/// <summary>
		/// needs and has are lowercase here; GetLoadAdapter maps their uppercase result names back
		/// to these spellings.
		/// </summary>
		public static DbColumn[] missingRowsColumns = {
			new DbColumn( "Id", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, MarkOnModification.None, CommunicateTypes.PublicId, true),
			new DbColumn( "PublicId", guidDbType, guidDbTypeLength, MarkOnModification.None, CommunicateTypes.None, true),
			new DbColumn( "needs", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, MarkOnModification.None, CommunicateTypes.None, true),
			new DbColumn( "has", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, MarkOnModification.None, CommunicateTypes.None, true),
			new DbColumn( "objectType", FirebirdSql.Data.FirebirdClient.FbDbType.Integer, 0, MarkOnModification.None, CommunicateTypes.None, true)
		};

		// Hashtables
		public static System.Collections.Hashtable tableColumnArrays;
		/// <summary>
		/// Keyed "Table:Column", e.g. "Contacts:Email", holding boxed copies of the descriptors.
		/// Both Hashtables are static but replaced by every Persistor constructor, so the newest
		/// instance's build is the one all code sees.
		/// </summary>
		public static System.Collections.Hashtable tableColumnDescriptors;
		
		/// <summary>
		/// Static field initializers run before this body, so contactsColumns is already populated.
		/// The == 0 tests keep the first match; with the array as declared, AliasMaxLen becomes 32
		/// and EmailMaxLen 255.
		/// </summary>
		static Persistor() {
			for (int i=0; i < contactsColumns.Length; i++) {
				if ((Persistor.aliasMaxLen == 0) && (contactsColumns[i].Name == "Alias")) {
					Persistor.aliasMaxLen = contactsColumns[i].Length;
				}
				if ((Persistor.emailMaxLen == 0) && (contactsColumns[i].Name == "Email")) {
					Persistor.emailMaxLen = contactsColumns[i].Length;
				}
			}
		}

		/// <summary>
		/// Only constructs the connection for dbPath; nothing is opened here.
		/// </summary>
		public Persistor(string dbPath) : this(NewConnection(dbPath)) {
		}

		public Persistor() : this(NewConnection())
			{}

		/// <summary>
		/// Set when the user answers No in FixBackupFolder; from then on, for this instance,
		/// backup-folder errors are rethrown without a prompt.
		/// </summary>
		private bool ignoreBackupErrors = false;

		/// <summary>
		/// databasePath is taken from the connection's Database, which IsDatabaseAvailable later
		/// checks with File.Exists; the trace line writes the full connection string.
		/// </summary>
		public Persistor(FirebirdSql.Data.FirebirdClient.FbConnection connection)
		{
			this.connection = connection;
			this.databasePath = connection.Database;

			System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceInfo, "Connecting to: " + connection.ConnectionString);
		
			// Table Columns
			tableColumnArrays = new System.Collections.Hashtable();
			// Keys are the table-name constants, so GetPersistAdapter and GetLoadAdapter find a
			// table's columns by name; Add throws if a name is registered twice.
			tableColumnArrays.Add(ACTIVITYBASES_TABLE, activityBasesColumns);
			tableColumnArrays.Add(ACTIVITIES_TABLE, activitiesColumns);
			tableColumnArrays.Add(NOTES_TABLE, notesColumns);
			tableColumnArrays.Add(CONTACTS_TABLE, contactsColumns);
			tableColumnArrays.Add(ACTIVITIES_NOTES_TABLE, activitiesNotesColumns);
			tableColumnArrays.Add(ACTIVITIES_SHARES_TABLE, activitiesSharesColumns);
			tableColumnArrays.Add(NOTES_SHARES_TABLE, notesSharesColumns);
			tableColumnArrays.Add(NOTEATTACHMENTS_TABLE, noteAttachmentsColumns);
			tableColumnArrays.Add(ACTIVITIES_RELATIONS_TABLE, activitiesRelationsColumns);
			tableColumnArrays.Add(SETTINGS_TABLE, settingsColumns);
			tableColumnArrays.Add(OUTLOOKSYNCS_TABLE, outlookSyncsColumns);
			tableColumnArrays.Add(APPLOGENTRIES_TABLE, appLogEntriesColumns);
			tableColumnArrays.Add(APPLOGFIELDENTRIES_TABLE, appLogFieldEntriesColumns);
			tableColumnArrays.Add(ROLESENUM_TABLE, rolesenumColumns);
			tableColumnArrays.Add(SHARECHANGES_TABLE, shareChangesColumns);
			tableColumnArrays.Add(SYNCS_TABLE, syncsColumns);
			tableColumnArrays.Add(FILTER_LISTS_TABLE, filterListsColumns);
			tableColumnArrays.Add(ADS_TABLE, adsColumns);
			tableColumnArrays.Add(COMMS_TABLE, commsColumns);
			tableColumnArrays.Add(EMAILS_TABLE, emailsColumns);
			tableColumnArrays.Add(PUBLICIDMAPPINGS_TABLE, publicIdMappingsColumns);
			tableColumnArrays.Add(MISSINGROWS_TABLE, missingRowsColumns);

			tableColumnDescriptors = new System.Collections.Hashtable();
			// Flattens the arrays into one lookup; a column name repeated within one table would
			// make Add throw ArgumentException.
			foreach (System.Collections.DictionaryEntry de in tableColumnArrays) {
				string tableName = de.Key.ToString();
				foreach (DbColumn column in (DbColumn[])de.Value) {
					string columnName = column.Name;
					tableColumnDescriptors.Add(tableName + ":" + columnName, column);
				}
			}

			// SQL
			this.sqlActivityBasesSelect = MakeSelectSql(ACTIVITYBASES_TABLE, activityBasesColumns, null);
			// Updates and deletes match on the original key bound as @__Original__<name>;
			// AddSqlParameters creates those parameters for columns flagged as key, and for every
			// NotesShares column.
			this.sqlActivityBasesInsert = MakeInsertSql(ACTIVITYBASES_TABLE, activityBasesColumns);
			this.sqlActivityBasesUpdate = MakeUpdateSql(ACTIVITYBASES_TABLE, activityBasesColumns, "Id=@__Original__Id");
			this.sqlActivityBasesDelete = MakeDeleteSql(ACTIVITYBASES_TABLE, activityBasesColumns, "Id=@__Original__Id");

			this.sqlActivitiesSelect = MakeSelectSql(ACTIVITIES_TABLE, activitiesColumns, null);
			this.sqlActivitiesInsert = MakeInsertSql(ACTIVITIES_TABLE, activitiesColumns);
			this.sqlActivitiesUpdate = MakeUpdateSql(ACTIVITIES_TABLE, activitiesColumns, "Id=@__Original__Id");
			this.sqlActivitiesDelete = MakeDeleteSql(ACTIVITIES_TABLE, activitiesColumns, "Id=@__Original__Id");

			this.sqlNotesSelect = MakeSelectSql(NOTES_TABLE, notesColumns, null);
			this.sqlNotesInsert = MakeInsertSql(NOTES_TABLE, notesColumns);
			this.sqlNotesUpdate = MakeUpdateSql(NOTES_TABLE, notesColumns, "Id=@__Original__Id");
			this.sqlNotesDelete = MakeDeleteSql(NOTES_TABLE, notesColumns, "Id=@__Original__Id");

			this.sqlContactsSelect = MakeSelectSql(CONTACTS_TABLE, contactsColumns, null);
			this.sqlContactsInsert = MakeInsertSql(CONTACTS_TABLE, contactsColumns);
			this.sqlContactsUpdate = MakeUpdateSql(CONTACTS_TABLE, contactsColumns, "Id=@__Original__Id");
			this.sqlContactsDelete = MakeDeleteSql(CONTACTS_TABLE, contactsColumns, "Id=@__Original__Id");

			this.sqlActivitiesNotesSelect = MakeSelectSql(ACTIVITIES_NOTES_TABLE, activitiesNotesColumns, null);
			this.sqlActivitiesNotesInsert = MakeInsertSql(ACTIVITIES_NOTES_TABLE, activitiesNotesColumns);
			this.sqlActivitiesNotesUpdate = MakeUpdateSql(ACTIVITIES_NOTES_TABLE, activitiesNotesColumns, "Id=@__Original__Id");
			this.sqlActivitiesNotesDelete = MakeDeleteSql(ACTIVITIES_NOTES_TABLE, activitiesNotesColumns, "Id=@__Original__Id");

			this.sqlActivitiesSharesSelect = MakeSelectSql(ACTIVITIES_SHARES_TABLE, activitiesSharesColumns, null);
			this.sqlActivitiesSharesInsert = MakeInsertSql(ACTIVITIES_SHARES_TABLE, activitiesSharesColumns);
			this.sqlActivitiesSharesUpdate = MakeUpdateSql(ACTIVITIES_SHARES_TABLE, activitiesSharesColumns, "Id=@__Original__Id");
			this.sqlActivitiesSharesDelete = MakeDeleteSql(ACTIVITIES_SHARES_TABLE, activitiesSharesColumns, "Id=@__Original__Id");

			this.sqlNotesSharesSelect = MakeSelectSql(NOTES_SHARES_TABLE, notesSharesColumns, null);
			this.sqlNotesSharesInsert = MakeInsertSql(NOTES_SHARES_TABLE, notesSharesColumns);
			// NotesShares rows are matched on the note/contact pair instead of Id.
			this.sqlNotesSharesUpdate = MakeUpdateSql(NOTES_SHARES_TABLE, notesSharesColumns, "NoteId=@__Original__NoteId AND ContactId=@__Original__ContactId");
			this.sqlNotesSharesDelete = MakeDeleteSql(NOTES_SHARES_TABLE, notesSharesColumns, "NoteId=@__Original__NoteId AND ContactId=@__Original__ContactId");

			this.sqlNoteAttachmentsSelect = MakeSelectSql(NOTEATTACHMENTS_TABLE, noteAttachmentsColumns, null);
			this.sqlNoteAttachmentsInsert = MakeInsertSql(NOTEATTACHMENTS_TABLE, noteAttachmentsColumns);
			this.sqlNoteAttachmentsUpdate = MakeUpdateSql(NOTEATTACHMENTS_TABLE, noteAttachmentsColumns, "Id=@__Original__Id");
			this.sqlNoteAttachmentsDelete = MakeDeleteSql(NOTEATTACHMENTS_TABLE, noteAttachmentsColumns, "Id=@__Original__Id");

			this.sqlActivitiesRelationsSelect = MakeSelectSql(ACTIVITIES_RELATIONS_TABLE, activitiesRelationsColumns, null);
			this.sqlActivitiesRelationsInsert = MakeInsertSql(ACTIVITIES_RELATIONS_TABLE, activitiesRelationsColumns);
			this.sqlActivitiesRelationsUpdate = MakeUpdateSql(ACTIVITIES_RELATIONS_TABLE, activitiesRelationsColumns, "Id=@__Original__Id");
			this.sqlActivitiesRelationsDelete = MakeDeleteSql(ACTIVITIES_RELATIONS_TABLE, activitiesRelationsColumns, "Id=@__Original__Id");

			this.sqlSettingsSelect = MakeSelectSql(SETTINGS_TABLE, settingsColumns, null);
			this.sqlSettingsInsert = MakeInsertSql(SETTINGS_TABLE, settingsColumns);
			// Settings rows are matched on their original name.
			this.sqlSettingsUpdate = MakeUpdateSql(SETTINGS_TABLE, settingsColumns, "settingsName=@__Original__settingsName");
			this.sqlSettingsDelete = MakeDeleteSql(SETTINGS_TABLE, settingsColumns, "settingsName=@__Original__settingsName");

			this.sqlOutlookSyncsSelect = MakeSelectSql(OUTLOOKSYNCS_TABLE, outlookSyncsColumns, null);
			this.sqlOutlookSyncsInsert = MakeInsertSql(OUTLOOKSYNCS_TABLE, outlookSyncsColumns);
			this.sqlOutlookSyncsUpdate = MakeUpdateSql(OUTLOOKSYNCS_TABLE, outlookSyncsColumns, "Id=@__Original__Id");
			this.sqlOutlookSyncsDelete = MakeDeleteSql(OUTLOOKSYNCS_TABLE, outlookSyncsColumns, "Id=@__Original__Id");

			this.sqlAppLogEntriesSelect = MakeSelectSql(APPLOGENTRIES_TABLE, appLogEntriesColumns, null);
			this.sqlAppLogEntriesInsert = MakeInsertSql(APPLOGENTRIES_TABLE, appLogEntriesColumns);
			this.sqlAppLogEntriesUpdate = MakeUpdateSql(APPLOGENTRIES_TABLE, appLogEntriesColumns, "Id=@__Original__Id");

			this.sqlAppLogFieldEntriesSelect = MakeSelectSql(APPLOGFIELDENTRIES_TABLE, appLogFieldEntriesColumns, null);
			this.sqlAppLogFieldEntriesInsert = MakeInsertSql(APPLOGFIELDENTRIES_TABLE, appLogFieldEntriesColumns);

			this.sqlRolesEnumSelect = MakeSelectSql(ROLESENUM_TABLE, rolesenumColumns, null);

			this.sqlShareChangesSelect = MakeSelectSql(SHARECHANGES_TABLE, shareChangesColumns, null);
			this.sqlShareChangesInsert = MakeInsertSql(SHARECHANGES_TABLE, shareChangesColumns);
			this.sqlShareChangesUpdate = MakeUpdateSql(SHARECHANGES_TABLE, shareChangesColumns, "Id=@__Original__Id");
			this.sqlShareChangesDelete = MakeDeleteSql(SHARECHANGES_TABLE, shareChangesColumns, "Id=@__Original__Id");

			this.sqlSyncsSelect = MakeSelectSql(SYNCS_TABLE, syncsColumns, null);
			this.sqlSyncsInsert = MakeInsertSql(SYNCS_TABLE, syncsColumns);
			this.sqlSyncsUpdate = MakeUpdateSql(SYNCS_TABLE, syncsColumns, "Id=@__Original__Id");
			this.sqlSyncsDelete = MakeDeleteSql(SYNCS_TABLE, syncsColumns, "Id=@__Original__Id");

			this.sqlFilterListsSelect = MakeSelectSql(FILTER_LISTS_TABLE, filterListsColumns, null);
			this.sqlFilterListsInsert = MakeInsertSql(FILTER_LISTS_TABLE, filterListsColumns);
			this.sqlFilterListsUpdate = MakeUpdateSql(FILTER_LISTS_TABLE, filterListsColumns, "Id=@__Original__Id");
			this.sqlFilterListsDelete = MakeDeleteSql(FILTER_LISTS_TABLE, filterListsColumns, "Id=@__Original__Id");

			this.sqlAdsSelect = MakeSelectSql(ADS_TABLE, adsColumns, null);
			this.sqlAdsInsert = MakeInsertSql(ADS_TABLE, adsColumns);
			this.sqlAdsUpdate = MakeUpdateSql(ADS_TABLE, adsColumns, "Id=@__Original__Id");
			this.sqlAdsDelete = MakeDeleteSql(ADS_TABLE, adsColumns, "Id=@__Original__Id");

			this.sqlCommsSelect = MakeSelectSql(COMMS_TABLE, commsColumns, null);
			this.sqlCommsInsert = MakeInsertSql(COMMS_TABLE, commsColumns);
			// Comms rows are matched on PublicId, the first of its key columns.
			this.sqlCommsUpdate = MakeUpdateSql(COMMS_TABLE, commsColumns, "PublicId=@__Original__PublicId");
			this.sqlCommsDelete = MakeDeleteSql(COMMS_TABLE, commsColumns, "PublicId=@__Original__PublicId");

			this.sqlEmailsSelect = MakeSelectSql(EMAILS_TABLE, emailsColumns, null);
			this.sqlEmailsInsert = MakeInsertSql(EMAILS_TABLE, emailsColumns);
			this.sqlEmailsUpdate = MakeUpdateSql(EMAILS_TABLE, emailsColumns, "Id=@__Original__Id");
			this.sqlEmailsDelete = MakeDeleteSql(EMAILS_TABLE, emailsColumns, "Id=@__Original__Id");

			this.sqlPublicIdMappingsSelect = MakeSelectSql(PUBLICIDMAPPINGS_TABLE, publicIdMappingsColumns, null);
			this.sqlPublicIdMappingsInsert = MakeInsertSql(PUBLICIDMAPPINGS_TABLE, publicIdMappingsColumns);
			this.sqlPublicIdMappingsUpdate = MakeUpdateSql(PUBLICIDMAPPINGS_TABLE, publicIdMappingsColumns, "Id=@__Original__Id");
			this.sqlPublicIdMappingsDelete = MakeDeleteSql(PUBLICIDMAPPINGS_TABLE, publicIdMappingsColumns, "Id=@__Original__Id");

			this.sqlMissingRowsSelect = MakeSelectSql(MISSINGROWS_TABLE, missingRowsColumns, null);
			this.sqlMissingRowsInsert = MakeInsertSql(MISSINGROWS_TABLE, missingRowsColumns);
			this.sqlMissingRowsUpdate = MakeUpdateSql(MISSINGROWS_TABLE, missingRowsColumns, "Id=@__Original__Id");
			this.sqlMissingRowsDelete = MakeDeleteSql(MISSINGROWS_TABLE, missingRowsColumns, "Id=@__Original__Id");
		}

		/// <summary>
		/// Linear, case-sensitive search over activitiesColumns; returns a copy of the descriptor
		/// and throws a plain Exception naming the column when none matches.
		/// </summary>
		public static DbColumn GetActivityColumn(string colName)
		{
			foreach(DbColumn c in activitiesColumns)
				if (c.Name == colName)
					return c;
			throw new Exception("Persistor.GetActivityColumn ColName " + colName + " not found");
		}

		/// <summary>
		/// Looks up the column array registered for tableName; an unregistered name yields null,
		/// and the foreach in AddSqlParameters then throws NullReferenceException.
		/// </summary>
		private FirebirdSql.Data.FirebirdClient.FbDataAdapter GetPersistAdapter(string tableName, string sqlSelect, string sqlInsert, string sqlUpdate, string sqlDelete, FirebirdSql.Data.FirebirdClient.FbConnection connection, FirebirdSql.Data.FirebirdClient.FbTransaction transaction)
		{
			return GetPersistAdapter(tableName, sqlSelect, sqlInsert, sqlUpdate, sqlDelete, (DbColumn[])tableColumnArrays[tableName], connection, transaction);
		}

		/// <summary>
		/// Builds the adapter Persist writes with. An empty string for insert, update or delete
		/// leaves that command unset, which is how AppLogEntries gets no delete command and
		/// AppLogFieldEntries insert only. Every command is bound to the caller's connection and
		/// transaction so all writes share one commit. Update parameters hold current values plus
		/// original keys; delete parameters hold only the original keys.
		/// </summary>
		private FirebirdSql.Data.FirebirdClient.FbDataAdapter GetPersistAdapter(string tableName, string sqlSelect, string sqlInsert, string sqlUpdate, string sqlDelete, DbColumn[] columnArray, FirebirdSql.Data.FirebirdClient.FbConnection connection, FirebirdSql.Data.FirebirdClient.FbTransaction transaction)
		{
			FirebirdSql.Data.FirebirdClient.FbCommand command = new FirebirdSql.Data.FirebirdClient.FbCommand(sqlSelect, connection, transaction);
			AddSqlParameters(command.Parameters, columnArray);
			
			FirebirdSql.Data.FirebirdClient.FbDataAdapter result = new FirebirdSql.Data.FirebirdClient.FbDataAdapter(command.CommandText, connection);

			// Now add the other commands.			
			if (sqlInsert != "") {
				FirebirdSql.Data.FirebirdClient.FbCommand insertCommand = new FirebirdSql.Data.FirebirdClient.FbCommand(sqlInsert, connection, transaction);
				AddSqlParameters(insertCommand.Parameters, columnArray);
				result.InsertCommand = insertCommand;
			}

			if (sqlUpdate != "") {
				FirebirdSql.Data.FirebirdClient.FbCommand updateCommand = new FirebirdSql.Data.FirebirdClient.FbCommand(sqlUpdate, connection, transaction);
				AddSqlParameters(updateCommand.Parameters, columnArray, true);
				result.UpdateCommand = updateCommand;
			}

			if (sqlDelete != "") {
				FirebirdSql.Data.FirebirdClient.FbCommand deleteCommand = new FirebirdSql.Data.FirebirdClient.FbCommand(sqlDelete, connection, transaction);
				AddSqlParameters(deleteCommand.Parameters, columnArray, true, true);
				result.DeleteCommand = deleteCommand;
			}
			return result;
		}

		/// <summary>
		/// Adapter used only for reading. The mapping renames each result column from its uppercase
		/// form, which is how Firebird reports unquoted identifiers, to DatasetName; e.g. the
		/// result column NEEDS fills the dataset column needs.
		/// </summary>
		private FirebirdSql.Data.FirebirdClient.FbDataAdapter GetLoadAdapter(string tableName, string selectCommandText, FirebirdSql.Data.FirebirdClient.FbConnection selectConnection)
		{
			FirebirdSql.Data.FirebirdClient.FbDataAdapter result = new FirebirdSql.Data.FirebirdClient.FbDataAdapter(selectCommandText, selectConnection);
			DbColumn[] columnArray = (DbColumn[])tableColumnArrays[tableName];

			System.Data.Common.DataTableMapping tm = result.TableMappings.Add(tableName, tableName);
			foreach(DbColumn tc in columnArray) {
				tm.ColumnMappings.Add(tc.Name.ToUpper(), tc.DatasetName);
			}

			return result;
		}

		internal static int AliasMaxLen {
			get {
				return Persistor.aliasMaxLen;
			}
		}

		internal static int EmailMaxLen {
			get {
				return Persistor.emailMaxLen;
			}
		}

		/// <summary>
		/// Checks only that the file path exists; no connection is opened.
		/// </summary>
		internal bool IsDatabaseAvailable() {
			return File.Exists(databasePath);
		}

		/// <summary>
		/// Writes all pending changes of the Controller's tables in one transaction, in two passes.
		/// The first deletes rows, starting with relation, attachment, share and link tables and
		/// ending with activities, notes, activity bases, emails and contacts; the second inserts
		/// and updates, contacts and activity bases first. Each table's adapter is built in the
		/// first pass and reused in the second, which runs for the same tables since the first pass
		/// never clears HasChanges.
		/// </summary>
		internal void Persist(Controller controller)
		{
			if (!IsDatabaseAvailable()) {
				throw new DatabaseUnavailableException(String.Format("Cannot persist: database {0} unavailable", databasePath));
			}

			// Adapters stay null for tables without changes; the finally block disposes only those
			// that were created.
			FirebirdSql.Data.FirebirdClient.FbDataAdapter activitiesDA = null;
			FirebirdSql.Data.FirebirdClient.FbDataAdapter activityBasesDA = null;
			FirebirdSql.Data.FirebirdClient.FbDataAdapter notesDA = null;
			FirebirdSql.Data.FirebirdClient.FbDataAdapter contactsDA = null;
			FirebirdSql.Data.FirebirdClient.FbDataAdapter activitiesNotesDA = null;
			FirebirdSql.Data.FirebirdClient.FbDataAdapter activitiesSharesDA = null;
			FirebirdSql.Data.FirebirdClient.FbDataAdapter notesSharesDA = null;
			FirebirdSql.Data.FirebirdClient.FbDataAdapter noteAttachmentsDA = null;
			FirebirdSql.Data.FirebirdClient.FbDataAdapter activitiesRelationsDA = null;
			FirebirdSql.Data.FirebirdClient.FbDataAdapter settingsDA = null;
			FirebirdSql.Data.FirebirdClient.FbDataAdapter outlookSyncsDA = null;
			FirebirdSql.Data.FirebirdClient.FbDataAdapter auditdA = null;
			FirebirdSql.Data.FirebirdClient.FbDataAdapter appLogFieldEntriesDA = null;
			FirebirdSql.Data.FirebirdClient.FbDataAdapter shareChangesDA = null;
			FirebirdSql.Data.FirebirdClient.FbDataAdapter syncsDA = null;
			FirebirdSql.Data.FirebirdClient.FbDataAdapter filterListsDA = null;
			FirebirdSql.Data.FirebirdClient.FbDataAdapter adsDA = null;
			FirebirdSql.Data.FirebirdClient.FbDataAdapter commsDA = null;
			FirebirdSql.Data.FirebirdClient.FbDataAdapter emailsDA = null;
			FirebirdSql.Data.FirebirdClient.FbDataAdapter publicIdMappingsDA = null;
			FirebirdSql.Data.FirebirdClient.FbDataAdapter missingRowsDA = null;

			// Collects each statement text and row count so the error trace shows how far the save
			// got.
			System.Text.StringBuilder traceMsg = new System.Text.StringBuilder();
			int rowsUpdated;

			FirebirdSql.Data.FirebirdClient.FbConnection transConnection = null;
			FirebirdSql.Data.FirebirdClient.FbTransaction transaction	= null;

			try {
				// Opening here, before any adapter runs, keeps the connection open across all
				// Update calls so they run inside the single transaction.
				connection.Open();
				transConnection = connection;
				transaction = transConnection.BeginTransaction();

				///////// Delete first

				if (controller.ActivitiesRelations.HasChanges) {
					// Select with DataViewRowState.Deleted returns only rows marked for deletion,
					// so Update runs just the delete command. By default DataAdapter.Update
					// accepts each row it writes, so deleted rows leave the table and are not seen
					// by the second pass.
					activitiesRelationsDA = this.GetPersistAdapter(ACTIVITIES_RELATIONS_TABLE, sqlActivitiesRelationsSelect, sqlActivitiesRelationsInsert, sqlActivitiesRelationsUpdate, sqlActivitiesRelationsDelete, transConnection, transaction);
					System.Data.DataRow[] activitiesRelationsRows = controller.ActivitiesRelations.Select(null, null, System.Data.DataViewRowState.Deleted);
					if (activitiesRelationsRows.Length > 0) {
						traceMsg.AppendFormat("{0}\r\n", activitiesRelationsDA.DeleteCommand.CommandText);
						rowsUpdated = activitiesRelationsDA.Update(activitiesRelationsRows);
						traceMsg.AppendFormat("--> {0} rows affected\r\n", rowsUpdated);
					}
				}

				if (controller.NoteAttachments.HasChanges) {
					noteAttachmentsDA = this.GetPersistAdapter(NOTEATTACHMENTS_TABLE, sqlNoteAttachmentsSelect, sqlNoteAttachmentsInsert, sqlNoteAttachmentsUpdate, sqlNoteAttachmentsDelete, transConnection, transaction);
					System.Data.DataRow[] noteAttachmentsRows = controller.NoteAttachments.Select(null, null, System.Data.DataViewRowState.Deleted);
					if (noteAttachmentsRows.Length > 0) {
						traceMsg.AppendFormat("{0}\r\n", noteAttachmentsDA.DeleteCommand.CommandText);
						rowsUpdated = noteAttachmentsDA.Update(noteAttachmentsRows);
						traceMsg.AppendFormat("--> {0} rows affected\r\n", rowsUpdated);
					}
				}

				if (controller.NotesShares.HasChanges) {
					notesSharesDA = this.GetPersistAdapter(NOTES_SHARES_TABLE, sqlNotesSharesSelect, sqlNotesSharesInsert, sqlNotesSharesUpdate, sqlNotesSharesDelete, transConnection, transaction);
					System.Data.DataRow[] notesSharesRows = controller.NotesShares.Select(null, null, System.Data.DataViewRowState.Deleted);
					if (notesSharesRows.Length > 0) {
						traceMsg.AppendFormat("{0}\r\n", notesSharesDA.DeleteCommand.CommandText);
						rowsUpdated = notesSharesDA.Update(notesSharesRows);
						traceMsg.AppendFormat("--> {0} rows affected\r\n", rowsUpdated);
					}
				}

				if (controller.ActivitiesShares.HasChanges) {
					activitiesSharesDA = this.GetPersistAdapter(ACTIVITIES_SHARES_TABLE, sqlActivitiesSharesSelect, sqlActivitiesSharesInsert, sqlActivitiesSharesUpdate, sqlActivitiesSharesDelete, transConnection, transaction);
					System.Data.DataRow[] activitiesSharesRows = controller.ActivitiesShares.Select(null, null, System.Data.DataViewRowState.Deleted);
					if (activitiesSharesRows.Length > 0) {
						traceMsg.AppendFormat("{0}\r\n", activitiesSharesDA.DeleteCommand.CommandText);
						rowsUpdated = activitiesSharesDA.Update(activitiesSharesRows);
						traceMsg.AppendFormat("--> {0} rows affected\r\n", rowsUpdated);
					}
				}

				if (controller.ActivitiesNotes.HasChanges) {
					activitiesNotesDA = this.GetPersistAdapter(ACTIVITIES_NOTES_TABLE, sqlActivitiesNotesSelect, sqlActivitiesNotesInsert, sqlActivitiesNotesUpdate, sqlActivitiesNotesDelete, transConnection, transaction);
					System.Data.DataRow[] activitiesNotesRows = controller.ActivitiesNotes.Select(null, null, System.Data.DataViewRowState.Deleted);
					if (activitiesNotesRows.Length > 0) {
						traceMsg.AppendFormat("{0}\r\n", activitiesNotesDA.DeleteCommand.CommandText);
						rowsUpdated = activitiesNotesDA.Update(activitiesNotesRows);
						traceMsg.AppendFormat("--> {0} rows affected\r\n", rowsUpdated);
					}
				}

				// Activities are deleted after the link and share tables above and before Notes
				// and ActivityBases.
				if (controller.Activities.HasChanges) {
					activitiesDA = this.GetPersistAdapter(ACTIVITIES_TABLE, sqlActivitiesSelect, sqlActivitiesInsert, sqlActivitiesUpdate, sqlActivitiesDelete, transConnection, transaction);
					System.Data.DataRow[] activitiesRows = controller.Activities.Select(null, null, System.Data.DataViewRowState.Deleted);
					if (activitiesRows.Length > 0) {
						traceMsg.AppendFormat("{0}\r\n", activitiesDA.DeleteCommand.CommandText);
						rowsUpdated = activitiesDA.Update(activitiesRows);
						traceMsg.AppendFormat("--> {0} rows affected\r\n", rowsUpdated);
					}
				}

				if (controller.Notes.HasChanges) {
					notesDA = this.GetPersistAdapter(NOTES_TABLE, sqlNotesSelect, sqlNotesInsert, sqlNotesUpdate, sqlNotesDelete, transConnection, transaction);
					System.Data.DataRow[] notesRows = controller.Notes.Select(null, null, System.Data.DataViewRowState.Deleted);
					if (notesRows.Length > 0) {
						traceMsg.AppendFormat("{0}\r\n", notesDA.DeleteCommand.CommandText);
						rowsUpdated = notesDA.Update(notesRows);
						traceMsg.AppendFormat("--> {0} rows affected\r\n", rowsUpdated);
					}
				}

				if (controller.ActivityBases.HasChanges) {
					activityBasesDA = this.GetPersistAdapter(ACTIVITYBASES_TABLE, sqlActivityBasesSelect, sqlActivityBasesInsert, sqlActivityBasesUpdate, sqlActivityBasesDelete, transConnection, transaction);
					System.Data.DataRow[] activityBasesRows = controller.ActivityBases.Select(null, null, System.Data.DataViewRowState.Deleted);
					if (activityBasesRows.Length > 0) {
						traceMsg.AppendFormat("{0}\r\n", activityBasesDA.DeleteCommand.CommandText);
						rowsUpdated = activityBasesDA.Update(activityBasesRows);
						traceMsg.AppendFormat("--> {0} rows affected\r\n", rowsUpdated);
					}
				}

				if (controller.Emails.HasChanges) {
					emailsDA = this.GetPersistAdapter(EMAILS_TABLE, sqlEmailsSelect, sqlEmailsInsert, sqlEmailsUpdate, sqlEmailsDelete, transConnection, transaction);
					System.Data.DataRow[] emailsRows = controller.Emails.Select(null, null, System.Data.DataViewRowState.Deleted);
					if (emailsRows.Length > 0) {
						traceMsg.AppendFormat("{0}\r\n", emailsDA.DeleteCommand.CommandText);
						rowsUpdated = emailsDA.Update(emailsRows);
						traceMsg.AppendFormat("--> {0} rows affected\r\n", rowsUpdated);
					}
				}

				// Contacts are deleted after the shares, notes, emails and activity bases whose
				// columns refer to contacts.
				if (controller.Contacts.HasChanges) {
					contactsDA = this.GetPersistAdapter(CONTACTS_TABLE, sqlContactsSelect, sqlContactsInsert, sqlContactsUpdate, sqlContactsDelete, transConnection, transaction);
					System.Data.DataRow[] contactsRows = controller.Contacts.Select(null, null, System.Data.DataViewRowState.Deleted);
					if (contactsRows.Length > 0) {
						traceMsg.AppendFormat("{0}\r\n", contactsDA.DeleteCommand.CommandText);
						rowsUpdated = contactsDA.Update(contactsRows);
						traceMsg.AppendFormat("--> {0} rows affected\r\n", rowsUpdated);
					}
				}

				if (controller.Ads.HasChanges) {
					adsDA = this.GetPersistAdapter(ADS_TABLE, sqlAdsSelect, sqlAdsInsert, sqlAdsUpdate, sqlAdsDelete, transConnection, transaction);
					System.Data.DataRow[] adsRows = controller.Ads.Select(null, null, System.Data.DataViewRowState.Deleted);
					if (adsRows.Length > 0) {
						traceMsg.AppendFormat("{0}\r\n", adsDA.DeleteCommand.CommandText);
						rowsUpdated = adsDA.Update(adsRows);
						traceMsg.AppendFormat("--> {0} rows affected\r\n", rowsUpdated);
					}
				}

				if (controller.OutlookSyncs.HasChanges) {
					outlookSyncsDA = this.GetPersistAdapter(OUTLOOKSYNCS_TABLE, sqlOutlookSyncsSelect, sqlOutlookSyncsInsert, sqlOutlookSyncsUpdate, sqlOutlookSyncsDelete, transConnection, transaction);
					System.Data.DataRow[] outlookSyncsRows = controller.OutlookSyncs.Select(null, null, System.Data.DataViewRowState.Deleted);
					if (outlookSyncsRows.Length > 0) {
						// Deleted rows expose only their Original version, hence
						// DataRowVersion.Original when tracing each Id.
						foreach(System.Data.DataRow dr in outlookSyncsRows) {
							System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceInfo, dr["Id", System.Data.DataRowVersion.Original].ToString(), "TRACE");
						}
						traceMsg.AppendFormat("{0}\r\n", outlookSyncsDA.DeleteCommand.CommandText);
						rowsUpdated = outlookSyncsDA.Update(outlookSyncsRows);
						traceMsg.AppendFormat("--> {0} rows affected\r\n", rowsUpdated);
					}
				}

				if (controller.Settings.HasChanges) {
					settingsDA = this.GetPersistAdapter(SETTINGS_TABLE, sqlSettingsSelect, sqlSettingsInsert, sqlSettingsUpdate, sqlSettingsDelete, transConnection, transaction);
					System.Data.DataRow[] settingsRows = controller.Settings.Select(null, null, System.Data.DataViewRowState.Deleted);
					if (settingsRows.Length > 0) {
						traceMsg.AppendFormat("{0}\r\n", settingsDA.DeleteCommand.CommandText);
						rowsUpdated = settingsDA.Update(settingsRows);
						traceMsg.AppendFormat("--> {0} rows affected\r\n", rowsUpdated);
					}
				}

				if (controller.ShareChanges.HasChanges) {
					shareChangesDA = this.GetPersistAdapter(SHARECHANGES_TABLE, sqlShareChangesSelect, sqlShareChangesInsert, sqlShareChangesUpdate, sqlShareChangesDelete, transConnection, transaction);
					System.Data.DataRow[] shareChangesRows = controller.ShareChanges.Select(null, null, System.Data.DataViewRowState.Deleted);
					if (shareChangesRows.Length > 0) {
						traceMsg.AppendFormat("{0}\r\n", shareChangesDA.DeleteCommand.CommandText);
						rowsUpdated = shareChangesDA.Update(shareChangesRows);
						traceMsg.AppendFormat("--> {0} rows affected\r\n", rowsUpdated);
					}
				}

				if (controller.Syncs.HasChanges) {
					syncsDA = this.GetPersistAdapter(SYNCS_TABLE, sqlSyncsSelect, sqlSyncsInsert, sqlSyncsUpdate, sqlSyncsDelete, transConnection, transaction);
					System.Data.DataRow[] syncsRows = controller.Syncs.Select(null, null, System.Data.DataViewRowState.Deleted);
					if (syncsRows.Length > 0) {
						traceMsg.AppendFormat("{0}\r\n", syncsDA.DeleteCommand.CommandText);
						rowsUpdated = syncsDA.Update(syncsRows);
						traceMsg.AppendFormat("--> {0} rows affected\r\n", rowsUpdated);
					}
				}

				if (controller.FilterLists.HasChanges) {
					filterListsDA = this.GetPersistAdapter(FILTER_LISTS_TABLE, sqlFilterListsSelect, sqlFilterListsInsert, sqlFilterListsUpdate, sqlFilterListsDelete, transConnection, transaction);
					System.Data.DataRow[] filterListsRows = controller.FilterLists.Select(null, null, System.Data.DataViewRowState.Deleted);
					if (filterListsRows.Length > 0) {
						traceMsg.AppendFormat("{0}\r\n", filterListsDA.DeleteCommand.CommandText);
						rowsUpdated = filterListsDA.Update(filterListsRows);
						traceMsg.AppendFormat("--> {0} rows affected\r\n", rowsUpdated);
					}
				}

				// AppLogEntries has no delete command and AppLogFieldEntries neither update nor
				// delete, so no delete pass runs for them; the adapters are only built here for
				// the second pass.
				if (controller.AppLogEntries.HasChanges) {
					auditdA = this.GetPersistAdapter(APPLOGENTRIES_TABLE, sqlAppLogEntriesSelect, sqlAppLogEntriesInsert, sqlAppLogEntriesUpdate, "", transConnection, transaction);
				}
				if (controller.AppLogFieldEntries.HasChanges) {
					appLogFieldEntriesDA = this.GetPersistAdapter(APPLOGFIELDENTRIES_TABLE, sqlAppLogFieldEntriesSelect, sqlAppLogFieldEntriesInsert, "", "", transConnection, transaction);
				}

				// These three (PublicIdMappings and MissingRows and Comms) must be the last three persisted.
				if (controller.MissingRows.HasChanges) {
					missingRowsDA = this.GetPersistAdapter(MISSINGROWS_TABLE, sqlMissingRowsSelect, sqlMissingRowsInsert, sqlMissingRowsUpdate, sqlMissingRowsDelete, transConnection, transaction);
					System.Data.DataRow[] missingRowsRows = controller.MissingRows.Select(null, null, System.Data.DataViewRowState.Deleted);
					if (missingRowsRows.Length > 0) {
						traceMsg.AppendFormat("{0}\r\n", missingRowsDA.DeleteCommand.CommandText);
						rowsUpdated = missingRowsDA.Update(missingRowsRows);
						traceMsg.AppendFormat("--> {0} rows affected\r\n", rowsUpdated);
					}
				}
				if (controller.Comms.HasChanges) {
					commsDA = this.GetPersistAdapter(COMMS_TABLE, sqlCommsSelect, sqlCommsInsert, sqlCommsUpdate, sqlCommsDelete, transConnection, transaction);
					System.Data.DataRow[] commsRows = controller.Comms.Select(null, null, System.Data.DataViewRowState.Deleted);
					if (commsRows.Length > 0) {
						traceMsg.AppendFormat("{0}\r\n", commsDA.DeleteCommand.CommandText);
						rowsUpdated = commsDA.Update(commsRows);
						traceMsg.AppendFormat("--> {0} rows affected\r\n", rowsUpdated);
					}
				}
				if (controller.PublicIdMappings.HasChanges) {
					publicIdMappingsDA = this.GetPersistAdapter(PUBLICIDMAPPINGS_TABLE, sqlPublicIdMappingsSelect, sqlPublicIdMappingsInsert, sqlPublicIdMappingsUpdate, sqlPublicIdMappingsDelete, transConnection, transaction);
					System.Data.DataRow[] publicIdMappingsRows = controller.PublicIdMappings.Select(null, null, System.Data.DataViewRowState.Deleted);
					if (publicIdMappingsRows.Length > 0) {
						traceMsg.AppendFormat("{0}\r\n", publicIdMappingsDA.DeleteCommand.CommandText);
						rowsUpdated = publicIdMappingsDA.Update(publicIdMappingsRows);
						traceMsg.AppendFormat("--> {0} rows affected\r\n", rowsUpdated);
					}
				}
	
				///////// Now insert/update
	
				if (controller.Contacts.HasChanges) {
					// Reuses contactsDA from the first pass, which the same HasChanges test
					// created. Added | ModifiedCurrent picks new and edited rows, and the adapter
					// runs the insert or update command according to each row's state.
					traceMsg.AppendFormat("{0}\r\n  and {1}\r\n", contactsDA.InsertCommand.CommandText, contactsDA.UpdateCommand.CommandText);
					System.Data.DataRow[] contactsRows = controller.Contacts.Select(null, null, System.Data.DataViewRowState.Added | System.Data.DataViewRowState.ModifiedCurrent);
					if (contactsRows.Length > 0) {
						rowsUpdated = contactsDA.Update(contactsRows);
						traceMsg.AppendFormat("--> {0} rows affected\r\n", rowsUpdated);
						// HasChanges is cleared only when this pass found rows; a table whose only
						// changes were deletions keeps the flag set.
						controller.Contacts.HasChanges = false;
					}
				}
	
				// ActivityBases are written right after Contacts and before Activities, whose
				// ActivityBaseId refers to them.
				if (controller.ActivityBases.HasChanges) {
					traceMsg.AppendFormat("{0}\r\n  and {1}\r\n", activityBasesDA.InsertCommand.CommandText, activityBasesDA.UpdateCommand.CommandText);
					System.Data.DataRow[] activityBasesRows = controller.ActivityBases.Select(null, null, System.Data.DataViewRowState.Added | System.Data.DataViewRowState.ModifiedCurrent);
					if (activityBasesRows.Length > 0) {
						rowsUpdated = activityBasesDA.Update(activityBasesRows);
						traceMsg.AppendFormat("--> {0} rows affected\r\n", rowsUpdated);
						controller.ActivityBases.HasChanges = false;
					}
				}
	
				if (controller.Notes.HasChanges) {
					traceMsg.AppendFormat("{0}\r\n  and {1}\r\n", notesDA.InsertCommand.CommandText, notesDA.UpdateCommand.CommandText);
					System.Data.DataRow[] notesRows = controller.Notes.Select(null, null, System.Data.DataViewRowState.Added | System.Data.DataViewRowState.ModifiedCurrent);
					if (notesRows.Length > 0) {
						rowsUpdated = notesDA.Update(notesRows);
						traceMsg.AppendFormat("--> {0} rows affected\r\n", rowsUpdated);
						controller.Notes.HasChanges = false;
					}
				}
	
				if (controller.Activities.HasChanges) {
					traceMsg.AppendFormat("{0}\r\n  and {1}\r\n", activitiesDA.InsertCommand.CommandText, activitiesDA.UpdateCommand.CommandText);
					System.Data.DataRow[] activitiesRows = controller.Activities.Select(null, null, System.Data.DataViewRowState.Added | System.Data.DataViewRowState.ModifiedCurrent);
					if (activitiesRows.Length > 0) {
						rowsUpdated = activitiesDA.Update(activitiesRows);
						traceMsg.AppendFormat("--> {0} rows affected\r\n", rowsUpdated);
						controller.Activities.HasChanges = false;
					}
				}
	
				if (controller.ActivitiesNotes.HasChanges) {
					traceMsg.AppendFormat("{0}\r\n  and {1}\r\n", activitiesNotesDA.InsertCommand.CommandText, activitiesNotesDA.UpdateCommand.CommandText);
					System.Data.DataRow[] activitiesNotesRows = controller.ActivitiesNotes.Select(null, null, System.Data.DataViewRowState.Added | System.Data.DataViewRowState.ModifiedCurrent);
					if (activitiesNotesRows.Length > 0) {
						rowsUpdated = activitiesNotesDA.Update(activitiesNotesRows);
						traceMsg.AppendFormat("--> {0} rows affected\r\n", rowsUpdated);
						controller.ActivitiesNotes.HasChanges = false;
					}
				}
	
				if (controller.ActivitiesShares.HasChanges) {
					traceMsg.AppendFormat("{0}\r\n  and {1}\r\n", activitiesSharesDA.InsertCommand.CommandText, activitiesSharesDA.UpdateCommand.CommandText);
					System.Data.DataRow[] activitiesSharesRows = controller.ActivitiesShares.Select(null, null, System.Data.DataViewRowState.Added | System.Data.DataViewRowState.ModifiedCurrent);
					if (activitiesSharesRows.Length > 0) {
						rowsUpdated = activitiesSharesDA.Update(activitiesSharesRows);
						traceMsg.AppendFormat("--> {0} rows affected\r\n", rowsUpdated);
						controller.ActivitiesShares.HasChanges = false;
					}
				}
				
				if (controller.NotesShares.HasChanges) {
					traceMsg.AppendFormat("{0}\r\n  and {1}\r\n", notesSharesDA.InsertCommand.CommandText, notesSharesDA.UpdateCommand.CommandText);
					System.Data.DataRow[] notesSharesRows = controller.NotesShares.Select(null, null, System.Data.DataViewRowState.Added | System.Data.DataViewRowState.ModifiedCurrent);
					if (notesSharesRows.Length > 0) {
						rowsUpdated = notesSharesDA.Update(notesSharesRows);
						traceMsg.AppendFormat("--> {0} rows affected\r\n", rowsUpdated);
						controller.NotesShares.HasChanges = false;
					}
				}

				if (controller.NoteAttachments.HasChanges) {
					traceMsg.AppendFormat("{0}\r\n  and {1}\r\n", noteAttachmentsDA.InsertCommand.CommandText, noteAttachmentsDA.UpdateCommand.CommandText);
					System.Data.DataRow[] noteAttachmentsRows = controller.NoteAttachments.Select(null, null, System.Data.DataViewRowState.Added | System.Data.DataViewRowState.ModifiedCurrent);
					if (noteAttachmentsRows.Length > 0) {
						rowsUpdated = noteAttachmentsDA.Update(noteAttachmentsRows);
						traceMsg.AppendFormat("--> {0} rows affected\r\n", rowsUpdated);
						controller.NoteAttachments.HasChanges = false;
					}
				}
				
				if (controller.ActivitiesRelations.HasChanges) {
					traceMsg.AppendFormat("{0}\r\n  and {1}\r\n", activitiesRelationsDA.InsertCommand.CommandText, activitiesRelationsDA.UpdateCommand.CommandText);
					System.Data.DataRow[] activitiesRelationsRows = controller.ActivitiesRelations.Select(null, null, System.Data.DataViewRowState.Added | System.Data.DataViewRowState.ModifiedCurrent);
					if (activitiesRelationsRows.Length > 0) {
						rowsUpdated = activitiesRelationsDA.Update(activitiesRelationsRows);
						traceMsg.AppendFormat("--> {0} rows affected\r\n", rowsUpdated);
						controller.ActivitiesRelations.HasChanges = false;
					}
				}
				
				if (controller.Settings.HasChanges) {
					traceMsg.AppendFormat("{0}\r\n  and {1}\r\n", settingsDA.InsertCommand.CommandText, settingsDA.UpdateCommand.CommandText);
					System.Data.DataRow[] settingsRows = controller.Settings.Select(null, null, System.Data.DataViewRowState.Added | System.Data.DataViewRowState.ModifiedCurrent);
					if (settingsRows.Length > 0) {
						rowsUpdated = settingsDA.Update(settingsRows);
						traceMsg.AppendFormat("--> {0} rows affected\r\n", rowsUpdated);
						controller.Settings.HasChanges = false;
					}
				}
				
				if (controller.OutlookSyncs.HasChanges) {
					traceMsg.AppendFormat("{0}\r\n  and {1}\r\n", outlookSyncsDA.InsertCommand.CommandText, outlookSyncsDA.UpdateCommand.CommandText);
					System.Data.DataRow[] outlookSyncsRows = controller.OutlookSyncs.Select(null, null, System.Data.DataViewRowState.Added | System.Data.DataViewRowState.ModifiedCurrent);
					if (outlookSyncsRows.Length > 0) {
						rowsUpdated = outlookSyncsDA.Update(outlookSyncsRows);
						traceMsg.AppendFormat("--> {0} rows affected\r\n", rowsUpdated);
						controller.OutlookSyncs.HasChanges = false;
					}
				}
				
				// auditdA is the AppLogEntries adapter built in the first pass.
				if (controller.AppLogEntries.HasChanges) {
					traceMsg.AppendFormat("{0}\r\n  and {1}\r\n", auditdA.InsertCommand.CommandText, auditdA.UpdateCommand.CommandText);
					System.Data.DataRow[] appLogEntriesRows = controller.AppLogEntries.Select(null, null, System.Data.DataViewRowState.Added | System.Data.DataViewRowState.ModifiedCurrent);
					if (appLogEntriesRows.Length > 0) {
						rowsUpdated = auditdA.Update(appLogEntriesRows);
						traceMsg.AppendFormat("--> {0} rows affected\r\n", rowsUpdated);
						controller.AppLogEntries.HasChanges = false;
					}
				}
				
				if (controller.AppLogFieldEntries.HasChanges) {
					traceMsg.AppendFormat("{0}\r\n", appLogFieldEntriesDA.InsertCommand.CommandText);
					// Only Added rows: field entries have no update command.
					System.Data.DataRow[] appLogFieldEntriesRows = controller.AppLogFieldEntries.Select(null, null, System.Data.DataViewRowState.Added);
					if (appLogFieldEntriesRows.Length > 0) {
						rowsUpdated = appLogFieldEntriesDA.Update(appLogFieldEntriesRows);
						traceMsg.AppendFormat("--> {0} rows affected\r\n", rowsUpdated);
						controller.AppLogFieldEntries.HasChanges = false;
					}
				}
				
				if (controller.ShareChanges.HasChanges) {
					traceMsg.AppendFormat("{0}\r\n  and {1}\r\n", shareChangesDA.InsertCommand.CommandText, shareChangesDA.UpdateCommand.CommandText);
					System.Data.DataRow[] shareChangesRows = controller.ShareChanges.Select(null, null, System.Data.DataViewRowState.Added | System.Data.DataViewRowState.ModifiedCurrent);
					if (shareChangesRows.Length > 0) {
						rowsUpdated = shareChangesDA.Update(shareChangesRows);
						traceMsg.AppendFormat("--> {0} rows affected\r\n", rowsUpdated);
						controller.ShareChanges.HasChanges = false;
					}
				}
			
				if (controller.Syncs.HasChanges) {
					traceMsg.AppendFormat("{0}\r\n  and {1}\r\n", syncsDA.InsertCommand.CommandText, syncsDA.UpdateCommand.CommandText);
					System.Data.DataRow[] syncsRows = controller.Syncs.Select(null, null, System.Data.DataViewRowState.Added | System.Data.DataViewRowState.ModifiedCurrent);
					if (syncsRows.Length > 0) {
						rowsUpdated = syncsDA.Update(syncsRows);
						traceMsg.AppendFormat("--> {0} rows affected\r\n", rowsUpdated);
						controller.Syncs.HasChanges = false;
					}
				}
			
				if (controller.FilterLists.HasChanges) {
					traceMsg.AppendFormat("{0}\r\n  and {1}\r\n", filterListsDA.InsertCommand.CommandText, filterListsDA.UpdateCommand.CommandText);
					System.Data.DataRow[] filterListsRows = controller.FilterLists.Select(null, null, System.Data.DataViewRowState.Added | System.Data.DataViewRowState.ModifiedCurrent);
					if (filterListsRows.Length > 0) {
						rowsUpdated = filterListsDA.Update(filterListsRows);
						traceMsg.AppendFormat("--> {0} rows affected\r\n", rowsUpdated);
						controller.FilterLists.HasChanges = false;
					}
				}
			
				if (controller.Ads.HasChanges) {
					traceMsg.AppendFormat("{0}\r\n  and {1}\r\n", adsDA.InsertCommand.CommandText, adsDA.UpdateCommand.CommandText);
					System.Data.DataRow[] adsRows = controller.Ads.Select(null, null, System.Data.DataViewRowState.Added | System.Data.DataViewRowState.ModifiedCurrent);
					if (adsRows.Length > 0) {
						rowsUpdated = adsDA.Update(adsRows);
						traceMsg.AppendFormat("--> {0} rows affected\r\n", rowsUpdated);
						controller.Ads.HasChanges = false;
					}
				}
			
				if (controller.Comms.HasChanges) {
					traceMsg.AppendFormat("{0}\r\n  and {1}\r\n", commsDA.InsertCommand.CommandText, commsDA.UpdateCommand.CommandText);
					System.Data.DataRow[] commsRows = controller.Comms.Select(null, null, System.Data.DataViewRowState.Added | System.Data.DataViewRowState.ModifiedCurrent);
					if (commsRows.Length > 0) {
						rowsUpdated = commsDA.Update(commsRows);
						traceMsg.AppendFormat("--> {0} rows affected\r\n", rowsUpdated);
						controller.Comms.HasChanges = false;
					}
				}
			
				if (controller.MissingRows.HasChanges) {
					traceMsg.AppendFormat("{0}\r\n  and {1}\r\n", missingRowsDA.InsertCommand.CommandText, missingRowsDA.UpdateCommand.CommandText);
					System.Data.DataRow[] missingRowsRows = controller.MissingRows.Select(null, null, System.Data.DataViewRowState.Added | System.Data.DataViewRowState.ModifiedCurrent);
					if (missingRowsRows.Length > 0) {
						rowsUpdated = missingRowsDA.Update(missingRowsRows);
						traceMsg.AppendFormat("--> {0} rows affected\r\n", rowsUpdated);
						controller.MissingRows.HasChanges = false;
					}
				}
			
				if (controller.Emails.HasChanges) {
					traceMsg.AppendFormat("{0}\r\n  and {1}\r\n", emailsDA.InsertCommand.CommandText, emailsDA.UpdateCommand.CommandText);
					System.Data.DataRow[] emailsRows = controller.Emails.Select(null, null, System.Data.DataViewRowState.Added | System.Data.DataViewRowState.ModifiedCurrent);
					if (emailsRows.Length > 0) {
						rowsUpdated = emailsDA.Update(emailsRows);
						traceMsg.AppendFormat("--> {0} rows affected\r\n", rowsUpdated);
						controller.Emails.HasChanges = false;
					}
				}
			
				if (controller.PublicIdMappings.HasChanges) {
					traceMsg.AppendFormat("{0}\r\n  and {1}\r\n", publicIdMappingsDA.InsertCommand.CommandText, publicIdMappingsDA.UpdateCommand.CommandText);
					System.Data.DataRow[] publicIdMappingsRows = controller.PublicIdMappings.Select(null, null, System.Data.DataViewRowState.Added | System.Data.DataViewRowState.ModifiedCurrent);
					if (publicIdMappingsRows.Length > 0) {
						rowsUpdated = publicIdMappingsDA.Update(publicIdMappingsRows);
						traceMsg.AppendFormat("--> {0} rows affected\r\n", rowsUpdated);
						controller.PublicIdMappings.HasChanges = false;
					}
				}
			
				// Commit happens only after every table succeeded; any exception skips it and
				// reaches the rollback below.
				transaction.Commit();
				System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceVerbose, "Persisted");
			} catch (Exception e) {
				// On failure the full exception and the collected statement trace are written, the
				// app switches to prompt-then-close mode, the transaction is rolled back and the
				// error is rethrown wrapped. HasChanges flags already cleared for earlier tables
				// stay cleared.
				System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceError, "Unexpected exception: " + Util.GetAllExceptionMessages(e, true), "EXCEPTION");
				System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceError, "Persistor.Persist(ds) error:\r\n" + traceMsg.ToString() );
				App.ExceptionCatchMode = App.ExceptionCatchModes.PromptThenClose;
				if (transaction != null)
					transaction.Rollback();
				throw new Exception("See the inner exception.", e);
			} finally {
				// Clean up.
				if (activitiesDA != null)
					activitiesDA.Dispose();
				// Runs on success and failure; disposing the transaction after Commit or Rollback
				// and closing the shared connection leaves the instance ready for the next call.
				if (activityBasesDA != null)
					activityBasesDA.Dispose();
				if (notesDA != null)
					notesDA.Dispose();
				if (contactsDA != null)
					contactsDA.Dispose();
				if (activitiesNotesDA != null)
					activitiesNotesDA.Dispose();
				if (activitiesSharesDA != null)
					activitiesSharesDA.Dispose();
				if (notesSharesDA != null)
					notesSharesDA.Dispose();
				if (noteAttachmentsDA != null)
					noteAttachmentsDA.Dispose();
				if (activitiesRelationsDA != null)
					activitiesRelationsDA.Dispose();
				if (settingsDA != null)
					settingsDA.Dispose();
				if (outlookSyncsDA != null)
					outlookSyncsDA.Dispose();
				if (auditdA != null)
					auditdA.Dispose();
				if (appLogFieldEntriesDA != null)
					appLogFieldEntriesDA.Dispose();
				if (shareChangesDA != null)
					shareChangesDA.Dispose();
				if (syncsDA != null)
					syncsDA.Dispose();
				if (filterListsDA != null)
					filterListsDA.Dispose();
				if (adsDA != null)
					adsDA.Dispose();
				if (commsDA != null)
					commsDA.Dispose();
				if (emailsDA != null)
					emailsDA.Dispose();
				if (publicIdMappingsDA != null)
					publicIdMappingsDA.Dispose();
				if (missingRowsDA != null)
					missingRowsDA.Dispose();	
				if (transaction != null) 
					transaction.Dispose();
				if (connection != null)
					connection.Close();
			}
		}

		/// <summary>
		/// Writes the DataSet with its schema to a temp file first and then copies it over the
		/// target, so the target is replaced only once the whole XML has been written; an existing
		/// target is overwritten.
		/// </summary>
		public void WriteXml(System.Data.DataSet ds, string fullyQualifiedFileName)
		{
			string tempFilename = Path.GetTempFileName();
			ds.WriteXml(tempFilename, System.Data.XmlWriteMode.WriteSchema);
			File.Copy(tempFilename, fullyQualifiedFileName, true);
			File.Delete(tempFilename);
		}

		/// <summary>
		/// Fills each Controller table from its full SELECT over one open connection, disposing
		/// each adapter straight after its Fill. RolesEnum is filled first, and the app log is
		/// loaded last with a filtered query instead of the full table.
		/// </summary>
		internal void LoadAll(Controller controller) {
			try {
				connection.Open();

				// Because the connection is already open, Fill leaves it open after each table, so
				// the next adapter reuses it.
				using (FirebirdSql.Data.FirebirdClient.FbDataAdapter rolesEnumDA = GetLoadAdapter(ROLESENUM_TABLE, sqlRolesEnumSelect, connection)) {
					rolesEnumDA.Fill(controller.RolesEnum);
				}
				using (FirebirdSql.Data.FirebirdClient.FbDataAdapter activityBasesDA = GetLoadAdapter(ACTIVITYBASES_TABLE, sqlActivityBasesSelect, connection)) {
					activityBasesDA.Fill(controller.ActivityBases);
				}
				using (FirebirdSql.Data.FirebirdClient.FbDataAdapter contactsDA = GetLoadAdapter(CONTACTS_TABLE, sqlContactsSelect, connection)) {
					contactsDA.Fill(controller.Contacts);
				}
				using (FirebirdSql.Data.FirebirdClient.FbDataAdapter activitiesDA = GetLoadAdapter(ACTIVITIES_TABLE, sqlActivitiesSelect, connection)) {
					activitiesDA.Fill(controller.Activities);
				}
				using (FirebirdSql.Data.FirebirdClient.FbDataAdapter notesDA = GetLoadAdapter(NOTES_TABLE, sqlNotesSelect, connection)) {
					notesDA.Fill(controller.Notes);
				}
				using (FirebirdSql.Data.FirebirdClient.FbDataAdapter activitiesNotesDA = GetLoadAdapter(ACTIVITIES_NOTES_TABLE, sqlActivitiesNotesSelect, connection)) {
					activitiesNotesDA.Fill(controller.ActivitiesNotes);
				}			
				using (FirebirdSql.Data.FirebirdClient.FbDataAdapter activitiesSharesDA = GetLoadAdapter(ACTIVITIES_SHARES_TABLE, sqlActivitiesSharesSelect, connection)) {
					activitiesSharesDA.Fill(controller.ActivitiesShares);
				}			
				using (FirebirdSql.Data.FirebirdClient.FbDataAdapter notesSharesDA = GetLoadAdapter(NOTES_SHARES_TABLE, sqlNotesSharesSelect, connection)) {
					notesSharesDA.Fill(controller.NotesShares);
				}			
				using (FirebirdSql.Data.FirebirdClient.FbDataAdapter noteAttachmentsDA = GetLoadAdapter(NOTEATTACHMENTS_TABLE, sqlNoteAttachmentsSelect, connection)) {
					noteAttachmentsDA.Fill(controller.NoteAttachments);
				}	
				using (FirebirdSql.Data.FirebirdClient.FbDataAdapter activitiesRelationsDA = GetLoadAdapter(ACTIVITIES_RELATIONS_TABLE, sqlActivitiesRelationsSelect, connection)) {
					activitiesRelationsDA.Fill(controller.ActivitiesRelations);
				}	
				using (FirebirdSql.Data.FirebirdClient.FbDataAdapter settingsDA = GetLoadAdapter(SETTINGS_TABLE, sqlSettingsSelect, connection)) {
					settingsDA.Fill(controller.Settings);
				}			
				using (FirebirdSql.Data.FirebirdClient.FbDataAdapter outlookSyncsDA = GetLoadAdapter(OUTLOOKSYNCS_TABLE, sqlOutlookSyncsSelect, connection)) {
					outlookSyncsDA.Fill(controller.OutlookSyncs);
				}	
				using (FirebirdSql.Data.FirebirdClient.FbDataAdapter shareChangesDA = GetLoadAdapter(SHARECHANGES_TABLE, sqlShareChangesSelect, connection)) {
					shareChangesDA.Fill(controller.ShareChanges);
				}		
				using (FirebirdSql.Data.FirebirdClient.FbDataAdapter syncsDA = GetLoadAdapter(SYNCS_TABLE, sqlSyncsSelect, connection)) {
					syncsDA.Fill(controller.Syncs);
				}		
				using (FirebirdSql.Data.FirebirdClient.FbDataAdapter filterListsDA = GetLoadAdapter(FILTER_LISTS_TABLE, sqlFilterListsSelect, connection)) {
					filterListsDA.Fill(controller.FilterLists);
				}		
				using (FirebirdSql.Data.FirebirdClient.FbDataAdapter adsDA = GetLoadAdapter(ADS_TABLE, sqlAdsSelect, connection)) {
					adsDA.Fill(controller.Ads);
				}		
				using (FirebirdSql.Data.FirebirdClient.FbDataAdapter commsDA = GetLoadAdapter(COMMS_TABLE, sqlCommsSelect, connection)) {
					commsDA.Fill(controller.Comms);
				}		
				using (FirebirdSql.Data.FirebirdClient.FbDataAdapter emailsDA = GetLoadAdapter(EMAILS_TABLE, sqlEmailsSelect, connection)) {
					emailsDA.Fill(controller.Emails);
				}		
				using (FirebirdSql.Data.FirebirdClient.FbDataAdapter publicIdMappingsDA = GetLoadAdapter(PUBLICIDMAPPINGS_TABLE, sqlPublicIdMappingsSelect, connection)) {
					publicIdMappingsDA.Fill(controller.PublicIdMappings);
				}		
				using (FirebirdSql.Data.FirebirdClient.FbDataAdapter missingRowsDA = GetLoadAdapter(MISSINGROWS_TABLE, sqlMissingRowsSelect, connection)) {
					missingRowsDA.Fill(controller.MissingRows);
				}	
				// Keeps log entries that are unread, read or snoozed, plus any created after the
				// start of yesterday; 'YESTERDAY' is a Firebird date literal evaluated by the
				// server. The clause becomes part of both log queries in LoadAppLog.
				string whereClause = "(notificationstatus = " + ((int)Controller.NotificationStatus.Unread).ToString() + " OR notificationstatus = " + ((int)Controller.NotificationStatus.Read).ToString() + " OR notificationstatus = " + ((int)Controller.NotificationStatus.Snoozed).ToString() + " OR created > 'YESTERDAY')";
				LoadAppLog(App.Controller, whereClause);
			}
			finally { // runs even when exception thrown; won't catch it
				if (connection != null)
					connection.Close();
			}
		}

		/// <summary>
		/// Reloads AppLogEntries and their AppLogFieldEntries for the rows matching
		/// appLogEntriesWhereClause, filling through the Controller DataSet by source table name so
		/// that the mappings set up in GetLoadAdapter apply.
		/// </summary>
		internal void LoadAppLog(Controller controller, string appLogEntriesWhereClause) {
			// LoadAppLog hammers the DataSet rows starting at Id 1, and it's an error if it adds a row that is there already.
			// So, to eliminate errors, we just flush anything pending in the DataSet out to the database.
			if ((controller.AppLogEntries.Select("", "", System.Data.DataViewRowState.Added).Length > 0) ||
				(controller.AppLogFieldEntries.Select("", "", System.Data.DataViewRowState.Added).Length > 0))
				this.Persist(controller);

			// Entries use the caller's clause as given; field entries join to their entry through
			// FE_EntryId and reuse the same clause, so both tables receive matching rows.
			string sqlSelectAppLogEntries = MakeSelectSql(APPLOGENTRIES_TABLE, appLogEntriesColumns, appLogEntriesWhereClause);

			string[] fromTables = {APPLOGFIELDENTRIES_TABLE, APPLOGENTRIES_TABLE};
			string where = String.Format("{0} AND {1}.FE_EntryId = {2}.Id", appLogEntriesWhereClause, APPLOGFIELDENTRIES_TABLE, APPLOGENTRIES_TABLE);
			string sqlSelectAppLogFieldEntries = MakeSelectSql(fromTables, appLogFieldEntriesColumns, where);

			try {
				// May run with the connection already open, so it opens only when closed; the
				// finally below closes it either way.
				if (connection.State == System.Data.ConnectionState.Closed)
					connection.Open();

				FirebirdSql.Data.FirebirdClient.FbDataAdapter appLogEntriesDA = this.GetLoadAdapter(APPLOGENTRIES_TABLE, sqlSelectAppLogEntries, connection);
				appLogEntriesDA.Fill(controller, APPLOGENTRIES_TABLE);
				FirebirdSql.Data.FirebirdClient.FbDataAdapter appLogFieldEntriesDA = this.GetLoadAdapter(APPLOGFIELDENTRIES_TABLE, sqlSelectAppLogFieldEntries, connection);
				appLogFieldEntriesDA.Fill(controller, APPLOGFIELDENTRIES_TABLE);
			} finally {// runs even when exception thrown; won't catch it
				if (connection != null)
					connection.Close();
			}
		}

		/// <summary>
		/// Every column is prefixed with the first table's name, so columnArray must belong to
		/// tableNames[0]; other tables take part only through the where clause. A null clause adds
		/// no WHERE. Example for Settings: "SELECT Settings.settingsName, Settings.stringValue,
		/// Settings.intValue  FROM Settings".
		/// </summary>
		private string MakeSelectSql(string[] tableNames, DbColumn[] columnArray, string whereClause) {
			string ret = "SELECT ";
			string tablePrefix = tableNames[0];

			for (int i=0; i < columnArray.Length; i++) {
				ret = ret + String.Format("{0}.{1}", tablePrefix, columnArray[i].Name);
				if (i != columnArray.Length - 1)
					ret = ret + ",";
				ret = ret + " ";
			}
			ret = ret + " FROM " + String.Join(", ", tableNames);
			if (whereClause != null)
				ret = ret + " WHERE " + whereClause;
			return ret;
		}

		/// <summary>
		/// Single-table form of the builder above.
		/// </summary>
		private string MakeSelectSql(string tableName, DbColumn[] columnArray, string whereClause)
		{
			string[] tableNames = {tableName};
			return MakeSelectSql(tableNames, columnArray, whereClause);
		}

		/// <summary>
		/// Only the where clause decides which rows go; columnArray is not used.
		/// </summary>
		private string MakeDeleteSql(string tableName, DbColumn[] columnArray, string whereClause)
		{
			return "DELETE FROM " + tableName + " WHERE " + whereClause;
		}

		private string MakeCreateSql(string tableName, DbColumn[] columnArray)
		{
			string ret = "CREATE TABLE TEST (";
			for (int i=0; i < columnArray.Length; i++) {
				ret = ret + columnArray[i].Name;
				ret = ret + " ";
				ret = ret + columnArray[i].Type;
				if (i != columnArray.Length - 1)
					ret = ret + ",";
			}
			ret = ret + ")";
			return ret;
		}

		private string MakeInsertSql(string tableName, DbColumn[] columnArray)
		{
			string ret = "INSERT INTO " + tableName + "(";
			for (int i=0; i < columnArray.Length; i++) {
				ret = ret + columnArray[i].Name;

				if (i != columnArray.Length - 1) {
					ret = ret + ",";
				}
				ret = ret + " ";
			}
			ret = ret + ") VALUES (";
			for (int i=0; i < columnArray.Length; i++) {
				ret = ret + "@" + columnArray[i].DatasetName;
				if (i != columnArray.Length - 1) {
					ret = ret + ",";
				}
				ret = ret + " ";
			}
			ret = ret + ")";
			return ret;
		}

		private string MakeUpdateSql(string tableName, DbColumn[] columnArray, string whereClause)
		{
			string ret = "UPDATE " + tableName + " SET ";
			for (int i=0; i < columnArray.Length; i++) {
				ret = ret + columnArray[i].Name + "=@" + columnArray[i].DatasetName;
				if (i != columnArray.Length - 1) {
					ret = ret + ",";
				}
				ret = ret + " ";
			}

			ret = ret + " WHERE " + whereClause;
			return ret;
		}

		/// <summary>
		/// Insert form: current values of every column, no original keys.
		/// </summary>
		private void AddSqlParameters(FirebirdSql.Data.FirebirdClient.FbParameterCollection cparams, DbColumn[] columnArray) {
			AddSqlParameters(cparams, columnArray, false, false);
		}

		/// <summary>
		/// Update form: current values plus original key values.
		/// </summary>
		private void AddSqlParameters(FirebirdSql.Data.FirebirdClient.FbParameterCollection cparams, DbColumn[] columnArray, bool primaryKeysOriginalValue) {
			AddSqlParameters(cparams, columnArray, primaryKeysOriginalValue, false);
		}

		private void AddSqlParameters(FirebirdSql.Data.FirebirdClient.FbParameterCollection cparams, DbColumn[] columnArray, bool primaryKeysOriginalValue, bool isDeleteCmd)
		{
			// Only insert and update need the column values; delete simply references the primary key.
			if (!isDeleteCmd) {
				foreach(DbColumn c in columnArray) {
					cparams.Add("@" + c.DatasetName, c.Type, c.Length, c.Name);
				}
			}

			// Update and delete also need the primary keys' original values.
			string paramName;
			// Delete commands get only these key parameters. NotesShares' where clause uses
			// NoteId and ContactId, which are not flagged as primary key, so all its columns get
			// one; parameters the SQL does not name are ignored.
			if (primaryKeysOriginalValue) {
				foreach(DbColumn c in columnArray) {
					if (c.IsPrimaryKey || columnArray == notesSharesColumns) {
						paramName = "@__Original__" + c.DatasetName;
						cparams.Add(paramName, c.Type, c.Length, c.Name);
						// The Original version makes the where clause match the key as it was
						// loaded, even if the row's current key was edited.
						cparams[paramName].SourceVersion = System.Data.DataRowVersion.Original;
					}
				}
			}			
		}

		/// <summary>
		/// Defers the check to the main form's action queue instead of running it on the caller's
		/// thread.
		/// </summary>
		public void EnqueueBackupFilesIfNeeded(BackupTypes backupType) {
			MainForm mf = App.MainForm;
			mf.EnqueueAction(new QueueableAction(this.QueueableBackupFilesIfNeeded), new UICallbackState(), new object[] {backupType}, true);
		}

		/// <summary>
		/// Turns the backup type into its maximum age: 1 hour, 1 day or 7 days; Explicit keeps the
		/// zero TimeSpan but never reaches the age check. Returns true so the queue treats this
		/// action as done; the backup itself is queued as a separate action.
		/// </summary>
		private bool QueueableBackupFilesIfNeeded(UICallbackState callbackState, params object[] prms) {
			if (prms == null || prms.Length != 1 || !(prms[0] is BackupTypes)) {
				throw new ArgumentException("Invalid number and/or type of arguments to QueueableLogon.", "prms");
			}

			TimeSpan ts = new TimeSpan();
			BackupTypes backupType = (BackupTypes)prms[0];
			switch(backupType) {
			case BackupTypes.Hourly:
				ts = new TimeSpan(1, 0, 0);
				break;
			case BackupTypes.Daily:
				ts = new TimeSpan(1, 0, 0, 0);
				break;
			case BackupTypes.Weekly:
				ts = new TimeSpan(7, 0, 0, 0);
				break;
			}

			// If not an explicit backup, check time stamps.
			if ((backupType == BackupTypes.Explicit) ||
				(!HaveCurrentBackup(backupType, ts))) {
				this.EnqueueBackupFiles(backupType);
			}
			return true;
		}

		/// <summary>
		/// True when any folder under the backup path whose name starts with the type's prefix was
		/// written to within timespan. Example: Daily with a daily- folder last written 20 hours
		/// ago gives 20h &lt; 24h, so no new backup is queued. Failing to list the path, or to read
		/// any folder, returns false, which makes the caller back up again.
		/// </summary>
		private bool HaveCurrentBackup(BackupTypes type, TimeSpan timespan)
		{
			// Same prefixes StartBackupFiles uses for folder names, so only folders of this backup
			// kind are considered.
			string prefix = string.Empty;
			switch(type) {
			case BackupTypes.Hourly:
				prefix = "hourly-";
				break;
			case BackupTypes.Daily:
				prefix = "daily-";
				break;
			case BackupTypes.Weekly:
				prefix = "weekly-";
				break;
			case BackupTypes.Explicit:
				prefix = "user-";
				break;
			default:
				break;
			}

			string[] backupDirs;
			try {
				DirectoryInfo backupDI = new DirectoryInfo(App.Preferences.BackupPath);
				// The prefix* pattern matches folder names beginning with the prefix; a missing or
				// unreadable backup path lands in the catch.
				backupDirs = System.IO.Directory.GetDirectories(App.Preferences.BackupPath, prefix + "*");
			} catch (Exception ex) {
				System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceWarning, String.Format("Error getting the directories for backup (App.Preferences.BackupPath='{0}', prefix='{1}'); Message: {2}", App.Preferences.BackupPath, prefix, ex.Message), "ERROR");
				return false;
			}

			// Returns on the first recent folder; the listing order does not matter because any
			// match suffices.
			foreach (string dir in backupDirs) {
				try {
					DirectoryInfo thisBDI = new DirectoryInfo(dir);
					DateTime modTime = thisBDI.LastWriteTime;
					TimeSpan diffTime = DateTime.Now - modTime;
					if (diffTime < timespan) {
						return true;
					}
				} catch (Exception ex) {
					System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceWarning, "Error parsing directory name for backup: " + dir + ", " + ex.Message);
					return false;
				}
			}
			return false;
		}

		/// <summary>
		/// Unlike the check above, this action carries BackupFilesCallback in its UICallbackState,
		/// and it is reached once the asynchronous restore finishes.
		/// </summary>
		public void EnqueueBackupFiles(BackupTypes backupType) {
			MainForm mf = App.MainForm;
			mf.EnqueueAction(new QueueableAction(this.QueueableBackupFiles), new UICallbackState(new AsyncCallback(this.BackupFilesCallback)), new object[] { backupType }, true);
		}

		// Possibly do a backup/clean.  Only clean if all backup files are successfully written.
		private bool QueueableBackupFiles(UICallbackState callbackState, params object[] prms) {
			// StartBackupFiles runs here synchronously; only the restore into the backup folder
			// runs through the cleanDB delegate. inputFile is passed as null because
			// state.tempBackup is already set, so CleanDB skips its own backup step. If anything
			// throws before BeginInvoke the error is traced and true is returned, letting the
			// queue move on without a callback.
			if (prms == null || prms.Length != 1 || !(prms[0] is BackupTypes)) {
				throw new ArgumentException("Invalid number and/or type of arguments to QueueableBackupFiles.", "prms");
			}

			try {
				// Created once and kept in a field, because EndInvoke in BackupFilesCallback must
				// be called on the same delegate instance as BeginInvoke.
				if (cleanDB == null)
					cleanDB = new CleanDBHandler(this.CleanDB);

				BackupFilesData state = StartBackupFiles((BackupTypes)prms[0]);
				callbackState.UserData = state;
				cleanDB.BeginInvoke(null, System.IO.Path.Combine(state.newDataDir.FullName, System.IO.Path.GetFileName(databasePath)), state, new AsyncCallback(App.MainForm.MarshalToUIThread), callbackState);
				return false; // Because we're handling the dequeue in the async callback.
			} catch (Exception ex) {
				System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceError, "Backup error: " + Util.GetAllExceptionMessages(ex), "EXCEPTION");
			}
			return true;
		}

		/// <summary>
		/// Prepares one backup: picks the folder prefix and a time-stamped name, creates that
		/// folder under the backup path, copies the config folder into it, and writes a gbak backup
		/// of the live database to a temp file recorded in the result. The restore into the data
		/// subfolder happens later in CleanDB.
		/// </summary>
		private BackupFilesData StartBackupFiles(BackupTypes backupType) {
			BackupFilesData result = new BackupFilesData();

			result.type		= backupType;
			result.dateString = "";

			result.prefix	= "";
			switch(backupType) {
			case BackupTypes.Hourly:
				result.prefix = "hourly-";
				// Name patterns: hourly-yyyy-MM-dd-HH, daily- and weekly-yyyy-MM-dd,
				// user-yyyy-MM-dd-HH-mm-ss, in local time. Daily and weekly runs on the same day
				// therefore reuse one folder name per prefix.
				result.dateString = result.prefix + DateTime.Now.ToString("yyyy-MM-dd-HH");
				break;
			case BackupTypes.Daily:
				result.prefix = "daily-";
				result.dateString = result.prefix + DateTime.Now.ToString("yyyy-MM-dd");
				break;
			case BackupTypes.Weekly:
				result.prefix = "weekly-";
				result.dateString = result.prefix + DateTime.Now.ToString("yyyy-MM-dd");
				break;
			case BackupTypes.Explicit:
				result.prefix = "user-";
				result.dateString = result.prefix + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss");
				break;
			}

			string backupPath;

			// Create today's directory to copy files into:
			// This retries until the directory is successfully created.
			// FireBird requires that we specify an fully qualified path, so I use Environment.ExpandEnvironmentVariables
			// to fully expand the path name specified in System Preferences.  Otherwise, if the user specifies an
			// incomplete (relative) path we could be backing up to the wrong place.
			Exception ex;
			// Loops until CreateDirectory succeeds; FixBackupFolder either returns after the user
			// edits the preferences, so the rebuilt path is tried again, or rethrows, ending the
			// loop with that exception. An already existing folder is not an error for
			// CreateDirectory.
			do {
				backupPath = System.Environment.ExpandEnvironmentVariables(System.IO.Path.Combine(Util.GetLongPathName(App.Preferences.BackupPath), result.dateString));

				try {
					ex = null;
					System.IO.Directory.CreateDirectory(backupPath);
				} catch (IOException x) {
					ex = x;
					FixBackupFolder(ex);
				} catch (UnauthorizedAccessException x) {
					ex = x;
					FixBackupFolder(ex);
				}
			} while(ex != null);

			// Source config and data folders come from Settings; the destination gets one
			// subfolder for each, named by the directoryName settings.
			DirectoryInfo newConfigDir = new DirectoryInfo(Settings.ConfigPath);
			DirectoryInfo oldDataDir = new DirectoryInfo(Settings.DataPath);
			string cfgDirName = System.IO.Path.Combine(backupPath, Settings.Get("configDirectoryName"));
			string dataDirName = System.IO.Path.Combine(backupPath, Settings.Get("dataDirectoryName"));
			DirectoryInfo newConfigDirInfo;
			// Both subfolders are created only when missing, so a reused folder keeps its earlier
			// contents until they are overwritten.
			if (!System.IO.Directory.Exists(cfgDirName))
				newConfigDirInfo = System.IO.Directory.CreateDirectory(cfgDirName);
			else
				newConfigDirInfo = new DirectoryInfo(cfgDirName);
			if (!System.IO.Directory.Exists(dataDirName))
				result.newDataDir = System.IO.Directory.CreateDirectory(dataDirName);
			else result.newDataDir = new DirectoryInfo(dataDirName);

			// Copy all config files:
			App.StatusBarData.StatusBarMessage = String.Format("Backing up your data to \"{0}\"...", backupPath);
			// Copies every config file and subfolder, overwriting copies left by an earlier run
			// into the same folder.
			Copy(newConfigDir, newConfigDirInfo, "*.*", "*.*", true);

			// These two steps must be synchronous so the backup to temp file happens first, and so result.tempBackup
			// is initialized before the backup to the real file, so we don't try to work on the real database
			// instead of the temp database.
			result.tempBackup = System.IO.Path.GetTempFileName();
			// If gbak fails here the exception leaves StartBackupFiles, and QueueableBackupFiles
			// traces it without starting the restore.
			BackupDB(databasePath, result.tempBackup);

			return result;
		}

		/// <summary>
		/// Handles a backup folder that cannot be created. Yes opens the preferences page and
		/// returns normally unless that dialog is cancelled, so the caller retries with the new
		/// path. No sets ignoreBackupErrors for the rest of this instance's life and rethrows;
		/// Cancel or any other result rethrows.
		/// </summary>
		private void FixBackupFolder(Exception x) {
			if (ignoreBackupErrors)
				throw x;
			switch(MessageBox.Show(App.MainForm, x.Message + "\nWould you like to correct the problem?\n(No will prevent this message from appearing until the next time when you run the program.)", "Backup Error", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Error)) {
			case DialogResult.Yes:
				using (UserPreferencesFrm upf = new UserPreferencesFrm(UserPreferencesFrm.Page.AutomaticActions)) {
					if(upf.ShowDialog(App.MainForm) == DialogResult.Cancel)
						throw x;
				}
				break;
			case DialogResult.No:
				ignoreBackupErrors = true;
				throw x;
			case DialogResult.Cancel:
			default:
				throw x;
			}
		}

		/// <summary>
		/// Signature of CleanDB, used to run it asynchronously through BeginInvoke and EndInvoke.
		/// </summary>
		internal delegate void CleanDBHandler(string inputFile, string outputFile, BackupFilesData state);

		/// <summary>
		/// State carried from StartBackupFiles through the asynchronous restore to
		/// FinishBackupData: type and prefix select which folders to prune, tempBackup is the gbak
		/// file still to be restored, newDataDir receives the restored database, and x records any
		/// error from CleanDB.
		/// </summary>
		internal class BackupFilesData {
			internal BackupTypes type;
			internal string prefix;
			internal string dateString;
			internal string tempBackup;
			internal DirectoryInfo newDataDir;
			internal Exception x;
		}

		/// <summary>
		/// Produces a compacted copy of a database by backing it up with gbak and restoring the
		/// result to outputFile. When state already holds a temp backup, inputFile is ignored.
		/// Errors are traced and stored in state.x rather than thrown, and the temp backup is
		/// deleted in every case, so one BackupFilesData serves a single restore.
		/// </summary>
		private void CleanDB(string inputFile, string outputFile, BackupFilesData state) {
			try {
				if ((state.tempBackup == null) || (state.tempBackup.Length == 0)) { // a "temp version" (file)
					// Create a temporary database file containing the backup content.
					state.tempBackup = System.IO.Path.GetTempFileName();
					BackupDB(inputFile, state.tempBackup);
				}
				RestoreDB(state.tempBackup, outputFile);
			} catch (Exception ex) {
				System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceError, "Backup error: " + Util.GetAllExceptionMessages(ex), "EXCEPTION");
				state.x = ex;
			} finally {
				if ((state.tempBackup != null) && (state.tempBackup.Length > 0))
					System.IO.File.Delete(state.tempBackup);
			}
		}

		/// <summary>
		/// Synchronous form: a fresh state always has an empty tempBackup, so this backs up
		/// inputFile itself, and any stored error is rethrown to the caller.
		/// </summary>
		private void CleanDB(string inputFile, string outputFile) {
			BackupFilesData bkpData = new BackupFilesData();
			CleanDB(inputFile, outputFile, bkpData);
			if (bkpData.x != null) {
				throw(bkpData.x);
			}
		}

		/// <summary>
		/// Runs gbak in backup mode from inputFile to outputFile and blocks until it exits. A
		/// gbak.exe beside the running program is preferred; otherwise the bare name is resolved
		/// through the system path. A missing input file or a non-zero exit code becomes an
		/// ApplicationException.
		/// </summary>
		private void BackupDB(string inputFile, string outputFile) {
			if (!System.IO.File.Exists(inputFile)) {
				throw new ApplicationException(inputFile + " does not exist!");
			}
			using (System.Diagnostics.Process gbakProcess = new System.Diagnostics.Process())
			{
				string gbak = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Environment.GetCommandLineArgs()[0]), "gbak.exe");
				gbakProcess.StartInfo.FileName = System.IO.File.Exists(gbak) ? gbak : "gbak";
				// -b makes a backup and -L ignores limbo transactions; the file paths are quoted
				// so paths with spaces work.
				// gbak runs as the connection's user: the engine lets only SYSDBA or the owner back up.
				FirebirdSql.Data.FirebirdClient.FbConnectionStringBuilder csb = new FirebirdSql.Data.FirebirdClient.FbConnectionStringBuilder(connection.ConnectionString);
				// Placeholder order in the string is input, output, user, password despite the
				// numbering {2}, {3}, {0}, {1}.
				gbakProcess.StartInfo.Arguments = String.Format(" -user {2} -password \"{3}\" \"{0}\" -b \"{1}\" -L", inputFile, outputFile, csb.UserID, csb.Password);
				gbakProcess.StartInfo.CreateNoWindow = true;
				gbakProcess.StartInfo.ErrorDialog = false;
				gbakProcess.StartInfo.UseShellExecute = false;
				gbakProcess.StartInfo.RedirectStandardOutput = true;

				// Need to make sure there isn't any pooled connections on the database to make sure
				// we aren't trying to back up a database that is being used.
				FirebirdSql.Data.FirebirdClient.FbConnection.ClearAllPools();
				// WaitForExit blocks this thread until gbak ends, so ExitCode is valid on the next
				// line.
				gbakProcess.Start();
				gbakProcess.WaitForExit();
				if (gbakProcess.ExitCode != 0) {
					throw new ApplicationException("Clean/Backup ExitCode not zero: " + gbakProcess.ExitCode);
				}
			}
		}

		/// <summary>
		/// Restores the backup inputFile to a temp file with gbak, then copies it over outputFile.
		/// Errors are traced and rethrown, so a failed restore sets the caller's state.x.
		/// </summary>
		private void RestoreDB(string inputFile, string outputFile) {
			string tempOut = System.IO.Path.GetTempFileName(); // Create in the temporary directory .

			// This routine actually restores the database from the backup named inputFile to the "database" named tempout
			// in a temporary directory, rather than over outputFile directly, because we want to keep the existing
			// outputFile around to only "overwrite" it when all else is successful (since the gbak utility also completely
			// wipes out the output "database" prior to writing the results; if there were an error, we don't want to lose our
			// original outputFile [in case, for example, we ran out of space while writing it out]).
			using (System.Diagnostics.Process gbakProcess = new System.Diagnostics.Process())
			{
				// Same gbak lookup and connection credentials as BackupDB.
				string gbak = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Environment.GetCommandLineArgs()[0]), "gbak.exe");
				gbakProcess.StartInfo.FileName = System.IO.File.Exists(gbak) ? gbak : "gbak";
				// -c creates a new database from the backup; -REP replaces any existing file at
				// tempOut, which matters because GetTempFileName has already created an empty file
				// there.
				FirebirdSql.Data.FirebirdClient.FbConnectionStringBuilder csb = new FirebirdSql.Data.FirebirdClient.FbConnectionStringBuilder(connection.ConnectionString);
				// Here {1} is tempOut, not outputFile; outputFile is touched only by the copy
				// after a zero exit code.
				gbakProcess.StartInfo.Arguments = String.Format(" -user {2} -password \"{3}\" \"{0}\" -c \"{1}\" -REP -K", inputFile, tempOut, csb.UserID, csb.Password);
				gbakProcess.StartInfo.CreateNoWindow = true;
				gbakProcess.StartInfo.ErrorDialog = false;
				gbakProcess.StartInfo.UseShellExecute = false;
				gbakProcess.StartInfo.RedirectStandardOutput = true;

				try {
					gbakProcess.Start();
					gbakProcess.WaitForExit();
					if (gbakProcess.ExitCode != 0) {
						throw new ApplicationException("Clean/Restore ExitCode not zero: " + gbakProcess.ExitCode);
					}

					// If we didn't throw an exception above, we succeeded in restoring, so use what we just restored
					// to overwrite the actual outputFile.
					System.IO.File.Copy(tempOut, outputFile, true);
				} catch (Exception ex) {
					System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceError, "Backup error: " + Util.GetAllExceptionMessages(ex), "EXCEPTION");
					throw;
				} finally {
					// Removes the temporary restored database whether the copy succeeded or not.
					System.IO.File.Delete(tempOut);
				}
			}
		}

		/// <summary>
		/// Completes the asynchronous CleanDB call started in QueueableBackupFiles, then prunes old
		/// backups. The state is the UserData set on the UICallbackState before BeginInvoke; since
		/// CleanDB stores its errors in state.x, FinishBackupData decides success from that field.
		/// </summary>
		private void BackupFilesCallback(IAsyncResult ar) {
			BackupFilesData state = (BackupFilesData)((UICallbackState)ar.AsyncState).UserData;

			cleanDB.EndInvoke(ar);

			FinishBackupData(state);
		}

		/// <summary>
		/// On error only the status message changes and no folders are deleted. Otherwise folders
		/// with this backup's prefix are sorted oldest first by creation time and all but the
		/// newest allowed number are deleted. Example: four daily- folders with a limit of 1 delete
		/// indices 0 to 2; seven user- folders with a limit of 5 delete the two oldest.
		/// </summary>
		private void FinishBackupData(BackupFilesData state) {
			if(state.x != null) {
				App.StatusBarData.StatusBarMessage = "There were errors while backing up your data.";
				return;
			}

			// Remove an old backup.
			DirectoryInfo bdi = new DirectoryInfo(App.Preferences.BackupPath);
			DirectoryInfo[] backups = bdi.GetDirectories(state.prefix + "*");
			SortedList sl = new SortedList();
			foreach(DirectoryInfo d in backups) {
				// SortedList keys must be unique; two folders with the same creation time make Add
				// throw ArgumentException.
				sl.Add(d.CreationTime, d);
			}

			int individualMaxGenerations = (state.type == BackupTypes.Explicit) ? Persistor.maxUserBackupGenerations : Persistor.maxAutoBackupGenerations;
			// sl.Count minus the limit is the number of folders to delete; when it is zero or
			// negative the loop does nothing.
			for(int i = 0; i < (sl.Count - individualMaxGenerations); i++)
			{
				((DirectoryInfo)sl.GetByIndex(i)).Delete(true);
			}

			App.StatusBarData.StatusBarMessage = String.Empty;
		}

		/// <summary>
		/// Recursively copies a directory tree. The directory filter chooses which subfolders are
		/// followed at every level and the file filter which files are copied; null means all.
		/// Subfolders are handled before the current folder's files, and overwrite goes to every
		/// CopyTo, so false makes an existing target file raise IOException.
		/// </summary>
		public static void Copy( DirectoryInfo sourceDirectory,
			DirectoryInfo destinationDirectory,
			string sourceDirectoryFilter, string sourceFileFilter,
			bool overwrite )
		{
			// process all files in the directory
			FileInfo[] sourceFiles;
			if (sourceFileFilter != null)
				sourceFiles = sourceDirectory.GetFiles(sourceFileFilter.Trim());
			else
				sourceFiles = sourceDirectory.GetFiles();

			DirectoryInfo[] sourceSubDirectories;
			if (sourceDirectoryFilter != null)
				sourceSubDirectories = sourceDirectory.GetDirectories(sourceDirectoryFilter.Trim());
			else
				sourceSubDirectories = sourceDirectory.GetDirectories();

			// Created before recursing, so every nested target has its parent.
			if(!destinationDirectory.Exists)
			{
				destinationDirectory.Create();
			}

			// process all source sub-directories
			foreach( DirectoryInfo sourceSubDirectory in sourceSubDirectories )
				Copy(sourceSubDirectory, new DirectoryInfo(System.IO.Path.Combine(destinationDirectory.FullName, sourceSubDirectory.Name)),
					sourceDirectoryFilter, sourceFileFilter, overwrite );
			foreach( FileInfo sourceFile in sourceFiles )
				sourceFile.CopyTo(System.IO.Path.Combine(destinationDirectory.FullName, sourceFile.Name), overwrite);
		}

		/// <summary>
		/// Compacts the live database: backs it up and restores it into a temp file, then copies
		/// the result over the live file only if it came out smaller. Returns {old size, new size}
		/// in bytes, e.g. {10485760, 6291456} when a 10 MB file restores to 6 MB, in which case the
		/// live file is replaced. The temp file is removed in every case.
		/// </summary>
		internal long[] CleanCurrentDB()
		{
			string tempOut = System.IO.Path.GetTempFileName();
			try {
				FileInfo oldSizeI = new FileInfo(databasePath);
				// CleanDB with two arguments rethrows any backup or restore error, so the live file
				// is replaced only by a restored database.
				CleanDB(databasePath, tempOut);
				FileInfo newSizeI = new FileInfo(tempOut);
				// oldSizeI.Length is first read here, before any copy, and FileInfo keeps that
				// value, so the returned pair reports the size from before replacement.
				if (oldSizeI.Length > newSizeI.Length) {
					// Need to make sure there isn't any pooled connections on the database to make sure
					// we aren't trying to back up a database that is being used (if there are, gbak hangs).
					FirebirdSql.Data.FirebirdClient.FbConnection.ClearAllPools();
					System.IO.File.Copy(tempOut, databasePath, true);
				}
				return new long[] {oldSizeI.Length, newSizeI.Length};
			} finally {
				if (System.IO.File.Exists(tempOut))
					System.IO.File.Delete(tempOut);
			}
		}


		/// <summary>
		/// With createDBFile the existing file is deleted and an empty database created from the
		/// connection string; in both cases the schema script runs, then the constraints script,
		/// against whatever database the connection points at.
		/// </summary>
		public void CreateDB(bool createDBFile)
		{
			if (createDBFile) {
				System.IO.File.Delete(databasePath);
				FirebirdSql.Data.FirebirdClient.FbConnection.CreateDatabase(this.connection.ConnectionString, overwrite: true);
			}
			ExecuteSqlFile("Solnotec.CreateSchema.sql");
			ExecuteSqlFile("Solnotec.CreateConstraints.sql");
		}

		/// <summary>
		/// Runs only the drop script; CreateConstraints below runs the same constraints script
		/// CreateDB uses, so the two can remove and restore constraints apart from the schema.
		/// </summary>
		public void DropConstraints()
		{
			ExecuteSqlFile("Solnotec.DropConstraints.sql");
		}
		public void CreateConstraints()
		{
			ExecuteSqlFile("Solnotec.CreateConstraints.sql");
		}

		/// <summary>
		/// Runs an embedded SQL script statement by statement on one open connection. The resource
		/// bytes are decoded with UTF7Encoding and split by ParseSql; each statement runs through
		/// ExecuteSqlNonQuery without reopening the connection. A failing statement does not stop
		/// the rest: errors are collected with their index, and if any occurred one exception lists
		/// them with the count of statements that succeeded.
		/// </summary>
		private void ExecuteSqlFile(string resourceStreamName)
		{
			System.IO.Stream sqlFile = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceStreamName);

			System.Text.Encoding fileEncoding = new System.Text.UTF7Encoding();
			byte[] buffer = new byte[sqlFile.Length];
			sqlFile.Read(buffer, 0, (int)sqlFile.Length);
			string sqlText = fileEncoding.GetString(buffer);

			string[] sqlStrings = ParseSql(sqlText);
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			int executeCount = 0;
			try {
				connection.Open();

				for(int i = 0; i < sqlStrings.Length; i++) {
					string ret = this.ExecuteSqlNonQuery(sqlStrings[i], false);
					if (ret == "")
						executeCount++;
					else {
						System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceError, string.Format("Error in statement {0}:\n\t{1}", sqlStrings[i], ret));
						// Indexes are zero-based positions in the ParseSql result, not lines of
						// the script.
						sb.AppendFormat("Error on Statement {0}: {1}\n", i, ret);
					}
				}
				if (sb.Length != 0) {
					string t = String.Format("Persistor.CreateDB Error: Executed a total of {0} SQL statements\n\n{1}", executeCount, sb);
					System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceError, t);
					App.ExceptionCatchMode = App.ExceptionCatchModes.PromptThenClose;
					throw new Exception(String.Format("Executed a total of {0} SQL statements\n\n{1}", executeCount, sb));
				}
			}
			finally {
				if (connection != null)
					connection.Close();
			}
		}

		/// <summary>
		/// Returns what ExecuteScalar gives, the first column of the first row. With openConnection
		/// true the connection is opened if closed and always closed afterwards; with false the
		/// caller must already have it open and it is left as is.
		/// </summary>
		internal object ExecuteSqlScalarQuery(string sqlQuery, bool openConnection)
		{
			try {
				if (openConnection && connection.State == System.Data.ConnectionState.Closed)
					connection.Open(); // throws fbexception that I catch at main

				using (FirebirdSql.Data.FirebirdClient.FbCommand myCommand = new FirebirdSql.Data.FirebirdClient.FbCommand(sqlQuery, connection)) {
					return myCommand.ExecuteScalar();
				}
			} finally {
				if(openConnection && connection != null)
					connection.Close();
			}

		}

		/// <summary>
		/// Reads only the first column of every row into a list, e.g. one boxed id per row for an
		/// id query; an empty result gives an empty list.
		/// </summary>
		internal System.Collections.ArrayList ExecuteSqlVectorQuery(string sqlQuery, bool openConnection)
		{
			try {
				if (openConnection && connection.State == System.Data.ConnectionState.Closed)
					connection.Open(); // throws fbexception that I catch at main

				using (FirebirdSql.Data.FirebirdClient.FbCommand myCommand = new FirebirdSql.Data.FirebirdClient.FbCommand(sqlQuery, connection)) {
					using (FirebirdSql.Data.FirebirdClient.FbDataReader myReader = myCommand.ExecuteReader(System.Data.CommandBehavior.SingleResult)) {
						// We have to loop thru and add them to an arraylist because the reader is closed before the caller
						// can call Read.
						System.Collections.ArrayList ret = new System.Collections.ArrayList();
						while (myReader.Read()) {
							ret.Add(myReader.GetValue(0));
						}
						return ret;
					}
				}
			} finally {
				if(openConnection && connection != null)
					connection.Close();
			}
		}

		/// <summary>
		/// Each list item is an object[] holding one row's values in column order, sized from
		/// FieldCount.
		/// </summary>
		internal System.Collections.ArrayList ExecuteSqlMatrixQuery(string sqlQuery, bool openConnection)
		{
			try {
				if (openConnection && connection.State == System.Data.ConnectionState.Closed)
					connection.Open(); // throws fbexception that I catch at main

				using (FirebirdSql.Data.FirebirdClient.FbCommand myCommand = new FirebirdSql.Data.FirebirdClient.FbCommand(sqlQuery, connection)) {
					using (FirebirdSql.Data.FirebirdClient.FbDataReader myFbDataReader = myCommand.ExecuteReader(System.Data.CommandBehavior.SingleResult)) {
						System.Collections.ArrayList rows = new System.Collections.ArrayList();
						
						while (myFbDataReader.Read()) {
							object[] values = new object[myFbDataReader.FieldCount];
							myFbDataReader.GetValues(values);
							rows.Add(values);
						}
						return rows;
					}
				}
			} finally {
				if(openConnection && connection != null)
					connection.Close();
			}
		}

		/// <summary>
		/// Reports errors through the returned message instead of throwing.
		/// </summary>
		internal string ExecuteSqlNonQuery(string sqlCommand, bool openConnection) {
			return ExecuteSqlNonQuery(sqlCommand, openConnection, false);
		}

		/// <summary>
		/// Returns an empty string on success and the exception message on failure, unless
		/// throwException is set, in which case the exception propagates. With openConnection true
		/// this opens without checking the state, so the connection must be closed beforehand;
		/// ExecuteSqlFile passes false because it has already opened it.
		/// </summary>
		internal string ExecuteSqlNonQuery(string sqlCommand, bool openConnection, bool throwException) {
			string ret = "";
			try
			{
				if (openConnection)
					connection.Open(); // throws fbexception that I catch at main

				using (FirebirdSql.Data.FirebirdClient.FbCommand myCommand = new FirebirdSql.Data.FirebirdClient.FbCommand(sqlCommand, connection)) {
					myCommand.ExecuteNonQuery();
				}
			}
			catch(Exception e)
			{
				if (throwException)
					throw e;
				ret = e.Message;
			}
			finally
			{
				if(openConnection && connection != null)
					connection.Close();
			}
			return ret;
		}
		
		// Splits input into substrings *apart* from '--' (comment) and ';' (statement-end) demarking text.
		// If input had no such demarking text, one String will be returned that is the trimmed equivalent of input.
		internal static string[] ParseSql(string inputSql) {
			// Delete comments.
			System.Text.RegularExpressions.Regex structuredComments = new System.Text.RegularExpressions.Regex(@"/\*.*?\*/", System.Text.RegularExpressions.RegexOptions.Singleline);
			// Block comments are removed across lines first, since Singleline lets . match
			// newlines and .*? stops at the first closing marker; then lines beginning with
			// optional whitespace and -- are blanked, while -- after code on the same line stays.
			string noStructuredComments = structuredComments.Replace(inputSql, "");
			System.Text.RegularExpressions.Regex lineComments = new System.Text.RegularExpressions.Regex(@"^\s*--.*$", System.Text.RegularExpressions.RegexOptions.Multiline);
			noStructuredComments = lineComments.Replace(noStructuredComments, "");

			// Case: ';;' to ';'.  Splitting on remaining ';' characters is the full statement terminator spec.
			string doubleSemicolonReplacement = "__SEMICOLON__";
			// Each ;; is hidden behind a placeholder before the split and turned back into a
			// single ; afterwards. Example: "A;; B; C;" becomes "A__SEMICOLON__ B; C;", splits
			// into "A__SEMICOLON__ B", " C" and "", and returns "A; B" and "C".
			System.Text.RegularExpressions.Regex semicolons = new System.Text.RegularExpressions.Regex(@"\;\;");
			noStructuredComments = semicolons.Replace(noStructuredComments, doubleSemicolonReplacement);

			string[] splittedOnSemicolon = noStructuredComments.Split(new char[] {';'});
			ArrayList outputSqlArray = new ArrayList();
			for(int i = 0; i < splittedOnSemicolon.Length; i++) {
				string thisStatement = splittedOnSemicolon[i].Trim();
				// Empty or whitespace-only pieces, such as the one after a final ;, are dropped.
				if (thisStatement != "")
					outputSqlArray.Add(thisStatement.Replace(doubleSemicolonReplacement, ";"));
			}
			return (string[])outputSqlArray.ToArray(typeof(string));
		}

		/// <summary>
		/// Created on first use by QueueableBackupFiles and used again by BackupFilesCallback for
		/// EndInvoke.
		/// </summary>
		private CleanDBHandler cleanDB = null;
	}
}
