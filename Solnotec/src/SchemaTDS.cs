/*
 * Defines the typed tables, row classes and relations of the app's data set. InitClass builds
 * every table through a virtual Create factory and adds it to the DataSet, and only then links
 * tables with DataRelations that create no constraints. Each typed table builds its columns and
 * primary key in its own InitClass and makes every row through NewRowFromBuilder, so rows read
 * from it can always be cast to its row class. Row getters go through the shared Value helper,
 * which turns a null string into an empty one and throws StrongTypingException for any other null;
 * nullable columns are tested with the Is...Null methods first. Some tables raise typed events
 * after a change or delete, carrying the row and its DataRowAction.
 */
using System;
using System.Data;

namespace Solnotec {

	/// <summary>
	///Tables, rows and relations of the typed DataSet whose shell is SchemaTDS.Designer.cs. Columns follow
	///Persistor's column arrays; Controller replaces the tables through the Create factories. The relations
	///carry no constraints, like those Controller.Init adds, so rows may point to rows not loaded.
	///</summary>
	public partial class SchemaTDS {

		/// <summary>
		/// Runs once while the DataSet is constructed. Every table is created and added before any
		/// relation, because each DataRelation joins columns of two tables that must already be in
		/// this DataSet's Tables; Relations.Add throws for a table that belongs elsewhere. The add
		/// order is also the order the tables have in Tables.
		/// </summary>
		private void InitClass() {
			// DataSetName is the root element name used when the DataSet is written as XML.
			this.DataSetName = "SchemaTDS";
			// The field and the Tables entry come from the same call, so they always refer to one
			// object; a derived DataSet can return its own table subclass from the factory and
			// that subclass is used everywhere.
			this.tableActivityBases = this.CreateActivityBasesDataTable();
			base.Tables.Add(this.tableActivityBases);
			this.tableActivities = this.CreateActivitiesDataTable();
			base.Tables.Add(this.tableActivities);
			this.tableNotes = this.CreateNotesDataTable();
			base.Tables.Add(this.tableNotes);
			this.tableContacts = this.CreateContactsDataTable();
			base.Tables.Add(this.tableContacts);
			// ActivitiesNotes, ActivitiesShares and NotesShares each pair rows of two other
			// tables, as the relations below show, while ActivitiesRelations, added next, takes
			// part in no relation at all.
			this.tableActivitiesNotes = this.CreateActivitiesNotesDataTable();
			base.Tables.Add(this.tableActivitiesNotes);
			this.tableActivitiesShares = this.CreateActivitiesSharesDataTable();
			base.Tables.Add(this.tableActivitiesShares);
			this.tableNotesShares = this.CreateNotesSharesDataTable();
			base.Tables.Add(this.tableNotesShares);
			this.tableActivitiesRelations = this.CreateActivitiesRelationsDataTable();
			base.Tables.Add(this.tableActivitiesRelations);
			// NoteAttachments is the last table with a parent through a relation, apart from
			// Emails further down.
			this.tableNoteAttachments = this.CreateNoteAttachmentsDataTable();
			base.Tables.Add(this.tableNoteAttachments);
			this.tableSettings = this.CreateSettingsDataTable();
			base.Tables.Add(this.tableSettings);
			// From OutlookSyncs to MissingRows only Emails is joined to another table; the id
			// columns of the rest are plain ints or strings that the schema never checks.
			this.tableOutlookSyncs = this.CreateOutlookSyncsDataTable();
			base.Tables.Add(this.tableOutlookSyncs);
			this.tableAppLogEntries = this.CreateAppLogEntriesDataTable();
			base.Tables.Add(this.tableAppLogEntries);
			this.tableAppLogFieldEntries = this.CreateAppLogFieldEntriesDataTable();
			base.Tables.Add(this.tableAppLogFieldEntries);
			this.tableRolesEnum = this.CreateRolesEnumDataTable();
			base.Tables.Add(this.tableRolesEnum);
			this.tableShareChanges = this.CreateShareChangesDataTable();
			base.Tables.Add(this.tableShareChanges);
			this.tableSyncs = this.CreateSyncsDataTable();
			base.Tables.Add(this.tableSyncs);
			this.tableFilterLists = this.CreateFilterListsDataTable();
			base.Tables.Add(this.tableFilterLists);
			this.tableAds = this.CreateAdsDataTable();
			base.Tables.Add(this.tableAds);
			this.tableComms = this.CreateCommsDataTable();
			base.Tables.Add(this.tableComms);
			this.tableEmails = this.CreateEmailsDataTable();
			base.Tables.Add(this.tableEmails);
			this.tablePublicIdMappings = this.CreatePublicIdMappingsDataTable();
			base.Tables.Add(this.tablePublicIdMappings);
			this.tableMissingRows = this.CreateMissingRowsDataTable();
			base.Tables.Add(this.tableMissingRows);
			// createConstraints is false, so no UniqueConstraint is added on the parent key and no
			// ForeignKeyConstraint on the child; the relation only serves GetChildRows and
			// GetParentRow. The row classes look up each relation by this exact name in
			// ChildRelations or ParentRelations, so renaming it here makes those lookups return
			// null and the navigation calls throw.
			this.relationActivitiesNotes_ActivityBaseIdFK = new DataRelation("ActivitiesNotes_ActivityBaseIdFK", this.tableActivityBases.IdColumn, this.tableActivitiesNotes.ActivityBaseIdColumn, false);
			this.Relations.Add(this.relationActivitiesNotes_ActivityBaseIdFK);
			// With the relation above, each ActivitiesNotes row joins one activity base to one
			// note, so the links are many to many. Example: link rows (ActivityBaseId 4, NoteId 9)
			// and (6, 9) put note 9 in GetActivitiesNotes of bases 4 and 6, and note 9's own
			// GetActivitiesNotes returns both rows.
			this.relationActivitiesNotes_NoteIdFK = new DataRelation("ActivitiesNotes_NoteIdFK", this.tableNotes.IdColumn, this.tableActivitiesNotes.NoteIdColumn, false);
			this.Relations.Add(this.relationActivitiesNotes_NoteIdFK);
			// Shares hang off ActivityBases, not Activities, so every activity with the same
			// ActivityBaseId sees the same shares.
			this.relationActivitiesShares_ActBaseIdFK = new DataRelation("ActivitiesShares_ActBaseIdFK", this.tableActivityBases.IdColumn, this.tableActivitiesShares.ActivityBaseIdColumn, false);
			this.Relations.Add(this.relationActivitiesShares_ActBaseIdFK);
			// Together with the previous relation, each ActivitiesShares row pairs one base with
			// one contact, and it can be read from either side through
			// ActivityBase.GetActivitiesShares or Contact.GetActivitiesShares.
			this.relationActivitiesShares_ContactIdFK = new DataRelation("ActivitiesShares_ContactIdFK", this.tableContacts.IdColumn, this.tableActivitiesShares.ContactIdColumn, false);
			this.Relations.Add(this.relationActivitiesShares_ContactIdFK);
			// NotesShares pairs notes with contacts in the same way ActivitiesShares pairs bases
			// with contacts; this half serves Note.GetNotesShares and NotesShare.Note.
			this.relationNotesShares_NoteIdFK = new DataRelation("NotesShares_NoteIdFK", this.tableNotes.IdColumn, this.tableNotesShares.NoteIdColumn, false);
			this.Relations.Add(this.relationNotesShares_NoteIdFK);
			// The contact half, read by Contact.GetNotesShares and NotesShare.Contact.
			this.relationNotesShares_ContactIdFK = new DataRelation("NotesShares_ContactIdFK", this.tableContacts.IdColumn, this.tableNotesShares.ContactIdColumn, false);
			this.Relations.Add(this.relationNotesShares_ContactIdFK);
			// The only relation into Activities. Activities.Id is the parent of no relation, so
			// note links and shares reach an activity only through its ActivityBaseId, and two
			// activities with one base see the same ones.
			this.relationActivityBasesActivities = new DataRelation("ActivityBasesActivities", this.tableActivityBases.IdColumn, this.tableActivities.ActivityBaseIdColumn, false);
			this.Relations.Add(this.relationActivityBasesActivities);
			// Attachments have a parent only on the note side; Note.GetNoteAttachments and
			// NoteAttachment.Note look up this name.
			this.relationNoteAttachments_NoteIdFK = new DataRelation("NoteAttachments_NoteIdFK", this.tableNotes.IdColumn, this.tableNoteAttachments.NoteIdColumn, false);
			this.Relations.Add(this.relationNoteAttachments_NoteIdFK);
			// Contacts to Emails, used by Contact.GetEmailsRows and EmailsRow.Contact.
			this.relationContacts_Emails_FK = new DataRelation("Contacts_Emails_FK", this.tableContacts.IdColumn, this.tableEmails.ContactIdColumn, false);
			this.Relations.Add(this.relationContacts_Emails_FK);
		}

		/// <summary>
		/// Handles a change in one of the schema's collections; only a Remove action re-runs the
		/// DataSet's InitVars, and additions or refreshes are ignored here.
		/// </summary>
		private void SchemaChanged(object sender, System.ComponentModel.CollectionChangeEventArgs e) {
			if (e.Action == System.ComponentModel.CollectionChangeAction.Remove) {
				this.InitVars();
			}
		}

		/// <summary>
		///Reads a column for a typed row property: a null text reads as empty (callers test names
		///and texts against null and empty alike); any other null cannot be returned as the
		///column's type.
		///</summary>
		internal static object Value(DataRow row, DataColumn column) {
			// Reads the current version. On a row in Deleted state the indexer throws
			// DeletedRowInaccessibleException, so the typed getters cannot be used on the rows
			// handed to the ...Deleted events.
			object value = row[column];
			// Only string columns get a substitute. Example: a FilterList whose Description is
			// DBNull reads "", the same as a stored empty text, and IsDescriptionNull is how the
			// two are told apart.
			if (value is DBNull && column.DataType == typeof(string)) {
				return string.Empty;
			}
			// Every other type fails instead of returning a default. Example: Activity.DueDate on
			// a row whose DueDate is DBNull throws with "The value for column 'DueDate' in table
			// 'Activities' is DBNull.", so callers test IsDueDateNull first.
			if (value is DBNull) {
				throw new StrongTypingException("The value for column '" + column.ColumnName + "' in table '" + column.Table.TableName + "' is DBNull.", null);
			}
			// A set value comes back boxed, and each getter unboxes it to the type its column was
			// created with, so the casts match.
			return value;
		}

		/// <summary>
		/// InitClass uses these parameterless factories for the first build; a derived DataSet can
		/// override one to supply its own table subclass, which then takes part in all the
		/// relations.
		/// </summary>
		protected virtual ActivityBasesDataTable CreateActivityBasesDataTable() {
			return new ActivityBasesDataTable();
		}

		/// <summary>
		/// Only the given table's name is used; the argument's columns and rows are not carried
		/// over.
		/// </summary>
		protected virtual ActivityBasesDataTable CreateActivityBasesDataTable(DataTable table) {
			return new ActivityBasesDataTable(table);
		}

		protected virtual ActivitiesDataTable CreateActivitiesDataTable() {
			return new ActivitiesDataTable();
		}

		protected virtual ActivitiesDataTable CreateActivitiesDataTable(DataTable table) {
			return new ActivitiesDataTable(table);
		}

		protected virtual NotesDataTable CreateNotesDataTable() {
			return new NotesDataTable();
		}

		protected virtual NotesDataTable CreateNotesDataTable(DataTable table) {
			return new NotesDataTable(table);
		}

		protected virtual ContactsDataTable CreateContactsDataTable() {
			return new ContactsDataTable();
		}

		protected virtual ContactsDataTable CreateContactsDataTable(DataTable table) {
			return new ContactsDataTable(table);
		}

		protected virtual ActivitiesNotesDataTable CreateActivitiesNotesDataTable() {
			return new ActivitiesNotesDataTable();
		}

		protected virtual ActivitiesNotesDataTable CreateActivitiesNotesDataTable(DataTable table) {
			return new ActivitiesNotesDataTable(table);
		}

		protected virtual ActivitiesSharesDataTable CreateActivitiesSharesDataTable() {
			return new ActivitiesSharesDataTable();
		}

		protected virtual ActivitiesSharesDataTable CreateActivitiesSharesDataTable(DataTable table) {
			return new ActivitiesSharesDataTable(table);
		}

		protected virtual NotesSharesDataTable CreateNotesSharesDataTable() {
			return new NotesSharesDataTable();
		}

		protected virtual NotesSharesDataTable CreateNotesSharesDataTable(DataTable table) {
			return new NotesSharesDataTable(table);
		}

		protected virtual ActivitiesRelationsDataTable CreateActivitiesRelationsDataTable() {
			return new ActivitiesRelationsDataTable();
		}

		protected virtual ActivitiesRelationsDataTable CreateActivitiesRelationsDataTable(DataTable table) {
			return new ActivitiesRelationsDataTable(table);
		}

		protected virtual NoteAttachmentsDataTable CreateNoteAttachmentsDataTable() {
			return new NoteAttachmentsDataTable();
		}

		protected virtual NoteAttachmentsDataTable CreateNoteAttachmentsDataTable(DataTable table) {
			return new NoteAttachmentsDataTable(table);
		}

		protected virtual SettingsDataTable CreateSettingsDataTable() {
			return new SettingsDataTable();
		}

		protected virtual SettingsDataTable CreateSettingsDataTable(DataTable table) {
			return new SettingsDataTable(table);
		}

		protected virtual OutlookSyncsDataTable CreateOutlookSyncsDataTable() {
			return new OutlookSyncsDataTable();
		}

		protected virtual OutlookSyncsDataTable CreateOutlookSyncsDataTable(DataTable table) {
			return new OutlookSyncsDataTable(table);
		}

		protected virtual AppLogEntriesDataTable CreateAppLogEntriesDataTable() {
			return new AppLogEntriesDataTable();
		}

		protected virtual AppLogEntriesDataTable CreateAppLogEntriesDataTable(DataTable table) {
			return new AppLogEntriesDataTable(table);
		}

		protected virtual AppLogFieldEntriesDataTable CreateAppLogFieldEntriesDataTable() {
			return new AppLogFieldEntriesDataTable();
		}

		protected virtual AppLogFieldEntriesDataTable CreateAppLogFieldEntriesDataTable(DataTable table) {
			return new AppLogFieldEntriesDataTable(table);
		}

		protected virtual RolesEnumDataTable CreateRolesEnumDataTable() {
			return new RolesEnumDataTable();
		}

		protected virtual RolesEnumDataTable CreateRolesEnumDataTable(DataTable table) {
			return new RolesEnumDataTable(table);
		}

		protected virtual ShareChangesDataTable CreateShareChangesDataTable() {
			return new ShareChangesDataTable();
		}

		protected virtual ShareChangesDataTable CreateShareChangesDataTable(DataTable table) {
			return new ShareChangesDataTable(table);
		}

		protected virtual SyncsDataTable CreateSyncsDataTable() {
			return new SyncsDataTable();
		}

		protected virtual SyncsDataTable CreateSyncsDataTable(DataTable table) {
			return new SyncsDataTable(table);
		}

		protected virtual FilterListsDataTable CreateFilterListsDataTable() {
			return new FilterListsDataTable();
		}

		protected virtual FilterListsDataTable CreateFilterListsDataTable(DataTable table) {
			return new FilterListsDataTable(table);
		}

		protected virtual AdsDataTable CreateAdsDataTable() {
			return new AdsDataTable();
		}

		protected virtual AdsDataTable CreateAdsDataTable(DataTable table) {
			return new AdsDataTable(table);
		}

		protected virtual CommsDataTable CreateCommsDataTable() {
			return new CommsDataTable();
		}

		protected virtual CommsDataTable CreateCommsDataTable(DataTable table) {
			return new CommsDataTable(table);
		}

		protected virtual EmailsDataTable CreateEmailsDataTable() {
			return new EmailsDataTable();
		}

		protected virtual EmailsDataTable CreateEmailsDataTable(DataTable table) {
			return new EmailsDataTable(table);
		}

		protected virtual PublicIdMappingsDataTable CreatePublicIdMappingsDataTable() {
			return new PublicIdMappingsDataTable();
		}

		protected virtual PublicIdMappingsDataTable CreatePublicIdMappingsDataTable(DataTable table) {
			return new PublicIdMappingsDataTable(table);
		}

		protected virtual MissingRowsDataTable CreateMissingRowsDataTable() {
			return new MissingRowsDataTable();
		}

		protected virtual MissingRowsDataTable CreateMissingRowsDataTable(DataTable table) {
			return new MissingRowsDataTable(table);
		}

		[Serializable]
		public partial class ActivityBasesDataTable : DataTable, System.Collections.IEnumerable {

			/// <summary>
			/// ActivityBases is the parent side of three relations: note links, shares and
			/// activities. Each field caches one DataColumn so that the column properties and row
			/// getters skip name lookups; InitClass fills the fields and InitVars rebinds them.
			/// </summary>
			private DataColumn columnId;
			private DataColumn columnCreated;
			private DataColumn columnModified;
			private DataColumn columnSharing;
			private DataColumn columnDueDate;
			private DataColumn columnRequestor;
			private DataColumn columnNotificationLevel;

			/// <summary>
			/// The table name "ActivityBases" is fixed here and is how Tables and the XML identify
			/// the table.
			/// </summary>
			public ActivityBasesDataTable() : base("ActivityBases") {
				this.InitClass();
			}

			/// <summary>
			/// InitClass runs here just as in the parameterless constructor, so the result has
			/// exactly the standard columns and key, whatever the source table held.
			/// </summary>
			protected internal ActivityBasesDataTable(DataTable table) : base(table.TableName) {
				this.InitClass();
			}

			/// <summary>
			/// These return the cached fields, so they follow InitVars after a rebind and are what
			/// the row getters and relations use.
			/// </summary>
			public DataColumn IdColumn { get { return columnId; } }
			public DataColumn CreatedColumn { get { return columnCreated; } }
			public DataColumn ModifiedColumn { get { return columnModified; } }
			public DataColumn SharingColumn { get { return columnSharing; } }
			public DataColumn DueDateColumn { get { return columnDueDate; } }
			public DataColumn RequestorColumn { get { return columnRequestor; } }
			public DataColumn NotificationLevelColumn { get { return columnNotificationLevel; } }

			/// <summary>
			/// Browsable(false) keeps Count out of property grids. It is Rows.Count, which still
			/// counts rows that are deleted but not yet accepted: three rows with one deleted
			/// before AcceptChanges give 3.
			/// </summary>
			[System.ComponentModel.Browsable(false)]
			public int Count {
				get { return this.Rows.Count; }
			}

			/// <summary>
			/// Attaches a row made by NewActivityBase. Id starts at 0, so a second row added
			/// without its own Id duplicates the primary key and Rows.Add throws
			/// ConstraintException.
			/// </summary>
			public virtual void AddActivityBase(ActivityBase row) {
				this.Rows.Add(row);
			}

			/// <summary>
			/// NewRow yields an ActivityBase because of the NewRowFromBuilder override; the row
			/// stays detached, with Id 0 and every other column DBNull, until it is added.
			/// </summary>
			public ActivityBase NewActivityBase() {
				return (ActivityBase)this.NewRow();
			}

			/// <summary>
			/// Rows.Find searches the primary key. Example: with rows of Id 3 and 12, FindById(12)
			/// returns the second row and FindById(5) returns null instead of throwing.
			/// </summary>
			public ActivityBase FindById(int id) {
				return (ActivityBase)this.Rows.Find(id);
			}

			/// <summary>
			/// Enumerates Rows, which also holds Deleted rows; a typed getter on one of those
			/// throws, so callers that read values skip rows whose RowState is Deleted.
			/// </summary>
			public System.Collections.IEnumerator GetEnumerator() {
				return this.Rows.GetEnumerator();
			}

			/// <summary>
			/// Rebinds each field by column name; a name absent from Columns leaves its field null,
			/// and getters that use that field then fail.
			/// </summary>
			internal void InitVars() {
				columnId = Columns["Id"];
				columnCreated = Columns["Created"];
				columnModified = Columns["Modified"];
				columnSharing = Columns["Sharing"];
				columnDueDate = Columns["DueDate"];
				columnRequestor = Columns["Requestor"];
				columnNotificationLevel = Columns["NotificationLevel"];
			}

			/// <summary>
			/// Columns are added in this order, which is also the ItemArray order. Only Id gets a
			/// DefaultValue, 0, and making it the PrimaryKey adds a unique constraint and forbids
			/// DBNull in it.
			/// </summary>
			private void InitClass() {
				columnId = Columns.Add("Id", typeof(int));
				columnCreated = Columns.Add("Created", typeof(DateTime));
				columnModified = Columns.Add("Modified", typeof(DateTime));
				columnSharing = Columns.Add("Sharing", typeof(int));
				columnDueDate = Columns.Add("DueDate", typeof(DateTime));
				columnRequestor = Columns.Add("Requestor", typeof(int));
				columnNotificationLevel = Columns.Add("NotificationLevel", typeof(int));
				columnId.DefaultValue = 0;
				PrimaryKey = new DataColumn[] {columnId};
			}

			/// <summary>
			/// Called by NewRow and whenever the table creates a row, so every row here is an
			/// ActivityBase and the casts in this file hold.
			/// </summary>
			protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
				return new ActivityBase(builder);
			}

			/// <summary>
			/// DataTable uses the row type to build typed row arrays, which is what lets
			/// GetChildRows results be cast to arrays of the row classes.
			/// </summary>
			protected override Type GetRowType() {
				return typeof(ActivityBase);
			}
		}

		[Serializable]
		public partial class ActivitiesDataTable : DataTable, System.Collections.IEnumerable {

			/// <summary>
			/// Activities has 29 columns and only Id has a DefaultValue. OwnerName, RequestorName
			/// and FYISourceName are strings beside the ints Owner, Requestor and FYISource: when
			/// unset, the strings read as empty while the ints throw unless IsOwnerNull,
			/// IsRequestorNull or IsFYISourceNull is checked first.
			/// </summary>
			private DataColumn columnId;
			private DataColumn columnActivityBaseId;
			private DataColumn columnLocalId;
			private DataColumn columnName;
			private DataColumn columnImportance;
			private DataColumn columnOnMyPlate;
			private DataColumn columnOnMyPlateDate;
			private DataColumn columnDatePlateStarted;
			private DataColumn columnDueDate;
			private DataColumn columnCompletionDate;
			private DataColumn columnStatus;
			private DataColumn columnComment;
			private DataColumn columnWhereWith;
			private DataColumn columnCreated;
			private DataColumn columnModified;
			private DataColumn columnOwner;
			private DataColumn columnOriginalId;
			private DataColumn columnFYISource;
			private DataColumn columnTentative;
			private DataColumn columnReview;
			private DataColumn columnOwnerRole;
			private DataColumn columnLinkedNotes;
			private DataColumn columnRequestor;
			private DataColumn columnNumContributors;
			private DataColumn columnNumOutstandingContributors;
			private DataColumn columnOwnerName;
			private DataColumn columnRequestorName;
			private DataColumn columnFYISourceName;
			private DataColumn columnTBDFilteredIn;

			public ActivitiesDataTable() : base("Activities") {
				this.InitClass();
			}

			protected internal ActivitiesDataTable(DataTable table) : base(table.TableName) {
				this.InitClass();
			}

			public DataColumn IdColumn { get { return columnId; } }
			public DataColumn ActivityBaseIdColumn { get { return columnActivityBaseId; } }
			public DataColumn LocalIdColumn { get { return columnLocalId; } }
			public DataColumn NameColumn { get { return columnName; } }
			public DataColumn ImportanceColumn { get { return columnImportance; } }
			public DataColumn OnMyPlateColumn { get { return columnOnMyPlate; } }
			public DataColumn OnMyPlateDateColumn { get { return columnOnMyPlateDate; } }
			public DataColumn DatePlateStartedColumn { get { return columnDatePlateStarted; } }
			public DataColumn DueDateColumn { get { return columnDueDate; } }
			public DataColumn CompletionDateColumn { get { return columnCompletionDate; } }
			public DataColumn StatusColumn { get { return columnStatus; } }
			public DataColumn CommentColumn { get { return columnComment; } }
			public DataColumn WhereWithColumn { get { return columnWhereWith; } }
			public DataColumn CreatedColumn { get { return columnCreated; } }
			public DataColumn ModifiedColumn { get { return columnModified; } }
			public DataColumn OwnerColumn { get { return columnOwner; } }
			public DataColumn OriginalIdColumn { get { return columnOriginalId; } }
			public DataColumn FYISourceColumn { get { return columnFYISource; } }
			public DataColumn TentativeColumn { get { return columnTentative; } }
			public DataColumn ReviewColumn { get { return columnReview; } }
			public DataColumn OwnerRoleColumn { get { return columnOwnerRole; } }
			/// <summary>
			/// LinkedNotes is a stored int column of this table, not a value computed from the
			/// ActivitiesNotes rows.
			/// </summary>
			public DataColumn LinkedNotesColumn { get { return columnLinkedNotes; } }
			public DataColumn RequestorColumn { get { return columnRequestor; } }
			public DataColumn NumContributorsColumn { get { return columnNumContributors; } }
			public DataColumn NumOutstandingContributorsColumn { get { return columnNumOutstandingContributors; } }
			public DataColumn OwnerNameColumn { get { return columnOwnerName; } }
			public DataColumn RequestorNameColumn { get { return columnRequestorName; } }
			public DataColumn FYISourceNameColumn { get { return columnFYISourceName; } }
			public DataColumn TBDFilteredInColumn { get { return columnTBDFilteredIn; } }

			[System.ComponentModel.Browsable(false)]
			public int Count {
				get { return this.Rows.Count; }
			}

			/// <summary>
			/// Raised from OnRowChanged after the base RowChanged event, with the row as an
			/// Activity and its DataRowAction; handlers tell an addition from an edit by Action.
			/// Nothing is raised while no handler is attached.
			/// </summary>
			public event ActivityChangeEventHandler ActivityChanged;

			/// <summary>
			/// Raised after the row is marked Deleted, so its typed getters throw; handlers read
			/// the old values through the row's DataRowVersion.Original.
			/// </summary>
			public event ActivityChangeEventHandler ActivityDeleted;

			/// <summary>
			/// Raised before the row is marked Deleted, while its getters still work; Activities is
			/// the only table here with a Deleting event.
			/// </summary>
			public event ActivityChangeEventHandler ActivityDeleting;

			/// <summary>
			/// Adding raises ActivityChanged with Action Add once the row is in Rows; a duplicate
			/// Id throws before any event is raised.
			/// </summary>
			public virtual void AddActivity(Activity row) {
				this.Rows.Add(row);
			}

			/// <summary>
			/// The new row has Id 0 and every other column DBNull, so Name and Comment read as
			/// empty while Importance or Status throw until they are set.
			/// </summary>
			public Activity NewActivity() {
				return (Activity)this.NewRow();
			}

			/// <summary>
			/// Looks up Activities.Id, not ActivityBaseId; an activity's base is reached through
			/// its ActivityBase property.
			/// </summary>
			public Activity FindById(int id) {
				return (Activity)this.Rows.Find(id);
			}

			public System.Collections.IEnumerator GetEnumerator() {
				return this.Rows.GetEnumerator();
			}

			/// <summary>
			/// Binds by name, so the order of these lines does not matter, unlike InitClass, which
			/// fixes the column positions.
			/// </summary>
			internal void InitVars() {
				columnId = Columns["Id"];
				columnActivityBaseId = Columns["ActivityBaseId"];
				columnLocalId = Columns["LocalId"];
				columnName = Columns["Name"];
				columnImportance = Columns["Importance"];
				columnOnMyPlate = Columns["OnMyPlate"];
				columnOnMyPlateDate = Columns["OnMyPlateDate"];
				columnDatePlateStarted = Columns["DatePlateStarted"];
				columnDueDate = Columns["DueDate"];
				columnCompletionDate = Columns["CompletionDate"];
				columnStatus = Columns["Status"];
				columnComment = Columns["Comment"];
				columnWhereWith = Columns["WhereWith"];
				columnCreated = Columns["Created"];
				columnModified = Columns["Modified"];
				columnOwner = Columns["Owner"];
				columnOriginalId = Columns["OriginalId"];
				columnFYISource = Columns["FYISource"];
				columnTentative = Columns["Tentative"];
				columnReview = Columns["Review"];
				columnOwnerRole = Columns["OwnerRole"];
				columnLinkedNotes = Columns["LinkedNotes"];
				columnRequestor = Columns["Requestor"];
				columnNumContributors = Columns["NumContributors"];
				columnNumOutstandingContributors = Columns["NumOutstandingContributors"];
				columnOwnerName = Columns["OwnerName"];
				columnRequestorName = Columns["RequestorName"];
				columnFYISourceName = Columns["FYISourceName"];
				columnTBDFilteredIn = Columns["TBDFilteredIn"];
			}

			/// <summary>
			/// A column added here also needs a field, a line in InitVars and a property on the
			/// Activity row; without them InitVars has nothing to rebind and rows have no typed
			/// accessor.
			/// </summary>
			private void InitClass() {
				columnId = Columns.Add("Id", typeof(int));
				columnActivityBaseId = Columns.Add("ActivityBaseId", typeof(int));
				columnLocalId = Columns.Add("LocalId", typeof(int));
				columnName = Columns.Add("Name", typeof(string));
				columnImportance = Columns.Add("Importance", typeof(int));
				columnOnMyPlate = Columns.Add("OnMyPlate", typeof(int));
				columnOnMyPlateDate = Columns.Add("OnMyPlateDate", typeof(DateTime));
				columnDatePlateStarted = Columns.Add("DatePlateStarted", typeof(DateTime));
				columnDueDate = Columns.Add("DueDate", typeof(DateTime));
				columnCompletionDate = Columns.Add("CompletionDate", typeof(DateTime));
				columnStatus = Columns.Add("Status", typeof(int));
				columnComment = Columns.Add("Comment", typeof(string));
				columnWhereWith = Columns.Add("WhereWith", typeof(string));
				columnCreated = Columns.Add("Created", typeof(DateTime));
				columnModified = Columns.Add("Modified", typeof(DateTime));
				columnOwner = Columns.Add("Owner", typeof(int));
				columnOriginalId = Columns.Add("OriginalId", typeof(int));
				columnFYISource = Columns.Add("FYISource", typeof(int));
				columnTentative = Columns.Add("Tentative", typeof(bool));
				columnReview = Columns.Add("Review", typeof(int));
				columnOwnerRole = Columns.Add("OwnerRole", typeof(int));
				columnLinkedNotes = Columns.Add("LinkedNotes", typeof(int));
				columnRequestor = Columns.Add("Requestor", typeof(int));
				columnNumContributors = Columns.Add("NumContributors", typeof(int));
				columnNumOutstandingContributors = Columns.Add("NumOutstandingContributors", typeof(int));
				columnOwnerName = Columns.Add("OwnerName", typeof(string));
				columnRequestorName = Columns.Add("RequestorName", typeof(string));
				columnFYISourceName = Columns.Add("FYISourceName", typeof(string));
				columnTBDFilteredIn = Columns.Add("TBDFilteredIn", typeof(int));
				// Id defaults to 0, so rows from NewActivity start with Id 0 until the caller
				// assigns one, and the PrimaryKey keeps the Ids unique.
				columnId.DefaultValue = 0;
				PrimaryKey = new DataColumn[] {columnId};
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
				return new Activity(builder);
			}

			protected override Type GetRowType() {
				return typeof(Activity);
			}

			/// <summary>
			/// base.OnRowChanged runs first, so ordinary RowChanged subscribers run before
			/// ActivityChanged handlers.
			/// </summary>
			protected override void OnRowChanged(DataRowChangeEventArgs e) {
				base.OnRowChanged(e);
				if (this.ActivityChanged != null) {
					this.ActivityChanged(this, new ActivityChangeEvent((Activity)e.Row, e.Action));
				}
			}

			/// <summary>
			/// The cast to Activity holds because this table only creates Activity rows.
			/// </summary>
			protected override void OnRowDeleted(DataRowChangeEventArgs e) {
				base.OnRowDeleted(e);
				if (this.ActivityDeleted != null) {
					this.ActivityDeleted(this, new ActivityChangeEvent((Activity)e.Row, e.Action));
				}
			}

			/// <summary>
			/// Runs before the row leaves its current state, so ActivityDeleting handlers can still
			/// read values and follow the ActivityBase relation.
			/// </summary>
			protected override void OnRowDeleting(DataRowChangeEventArgs e) {
				base.OnRowDeleting(e);
				if (this.ActivityDeleting != null) {
					this.ActivityDeleting(this, new ActivityChangeEvent((Activity)e.Row, e.Action));
				}
			}
		}

		[Serializable]
		public partial class NotesDataTable : DataTable, System.Collections.IEnumerable {

			/// <summary>
			/// Notes is the parent of link, share and attachment rows. Only Id has a DefaultValue,
			/// and the Note row offers only IsOwnerNull, so UIHeight, Privacy and AttachmentCount
			/// must be set before their getters are used; OwnerName reads as empty when unset.
			/// </summary>
			private DataColumn columnId;
			private DataColumn columnContents;
			private DataColumn columnOwner;
			private DataColumn columnCreated;
			private DataColumn columnModified;
			private DataColumn columnUIHeight;
			private DataColumn columnPrivacy;
			private DataColumn columnOwnerName;
			private DataColumn columnAttachmentCount;

			public NotesDataTable() : base("Notes") {
				this.InitClass();
			}

			protected internal NotesDataTable(DataTable table) : base(table.TableName) {
				this.InitClass();
			}

			public DataColumn IdColumn { get { return columnId; } }
			/// <summary>
			/// NotesGrid finds its Contents grid column by this column's ColumnName, so the name
			/// "Contents" is shared with the grid setup.
			/// </summary>
			public DataColumn ContentsColumn { get { return columnContents; } }
			public DataColumn OwnerColumn { get { return columnOwner; } }
			public DataColumn CreatedColumn { get { return columnCreated; } }
			public DataColumn ModifiedColumn { get { return columnModified; } }
			public DataColumn UIHeightColumn { get { return columnUIHeight; } }
			public DataColumn PrivacyColumn { get { return columnPrivacy; } }
			public DataColumn OwnerNameColumn { get { return columnOwnerName; } }
			public DataColumn AttachmentCountColumn { get { return columnAttachmentCount; } }

			[System.ComponentModel.Browsable(false)]
			public int Count {
				get { return this.Rows.Count; }
			}

			/// <summary>
			/// Raised after the base RowChanged for additions and edits alike; handlers use Action
			/// to tell them apart.
			/// </summary>
			public event NoteChangeEventHandler NoteChanged;

			/// <summary>
			/// There is no NoteDeleting, so by the time handlers run, a note's values can only be
			/// reached through DataRowVersion.Original.
			/// </summary>
			public event NoteChangeEventHandler NoteDeleted;

			/// <summary>
			/// Raises NoteChanged with Action Add once the row is in; the note then also appears in
			/// a DataView over this table with CurrentRows, such as the one NotesGrid binds.
			/// </summary>
			public virtual void AddNote(Note row) {
				this.Rows.Add(row);
			}

			/// <summary>
			/// The note stays detached until AddNote; its Contents reads as empty and its UIHeight
			/// throws until set.
			/// </summary>
			public Note NewNote() {
				return (Note)this.NewRow();
			}

			public Note FindById(int id) {
				return (Note)this.Rows.Find(id);
			}

			public System.Collections.IEnumerator GetEnumerator() {
				return this.Rows.GetEnumerator();
			}

			internal void InitVars() {
				columnId = Columns["Id"];
				columnContents = Columns["Contents"];
				columnOwner = Columns["Owner"];
				columnCreated = Columns["Created"];
				columnModified = Columns["Modified"];
				columnUIHeight = Columns["UIHeight"];
				columnPrivacy = Columns["Privacy"];
				columnOwnerName = Columns["OwnerName"];
				columnAttachmentCount = Columns["AttachmentCount"];
			}

			/// <summary>
			/// Privacy is stored as an int; NotesGrid's ValueList only labels the values equal to
			/// Controller.NotePrivacy members cast to int.
			/// </summary>
			private void InitClass() {
				columnId = Columns.Add("Id", typeof(int));
				columnContents = Columns.Add("Contents", typeof(string));
				columnOwner = Columns.Add("Owner", typeof(int));
				columnCreated = Columns.Add("Created", typeof(DateTime));
				columnModified = Columns.Add("Modified", typeof(DateTime));
				columnUIHeight = Columns.Add("UIHeight", typeof(int));
				columnPrivacy = Columns.Add("Privacy", typeof(int));
				columnOwnerName = Columns.Add("OwnerName", typeof(string));
				columnAttachmentCount = Columns.Add("AttachmentCount", typeof(int));
				columnId.DefaultValue = 0;
				PrimaryKey = new DataColumn[] {columnId};
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
				return new Note(builder);
			}

			protected override Type GetRowType() {
				return typeof(Note);
			}

			/// <summary>
			/// As in Activities, the base event runs first and NoteChanged follows with the row
			/// cast to Note.
			/// </summary>
			protected override void OnRowChanged(DataRowChangeEventArgs e) {
				base.OnRowChanged(e);
				if (this.NoteChanged != null) {
					this.NoteChanged(this, new NoteChangeEvent((Note)e.Row, e.Action));
				}
			}

			/// <summary>
			/// The Deleted row itself is passed on, so the Note in NoteChangeEvent can be compared
			/// by reference but not read through its getters.
			/// </summary>
			protected override void OnRowDeleted(DataRowChangeEventArgs e) {
				base.OnRowDeleted(e);
				if (this.NoteDeleted != null) {
					this.NoteDeleted(this, new NoteChangeEvent((Note)e.Row, e.Action));
				}
			}
		}

		[Serializable]
		public partial class ContactsDataTable : DataTable, System.Collections.IEnumerable {

			/// <summary>
			/// Contacts is the parent of ActivitiesShares, NotesShares and Emails rows. Alias,
			/// FirstName, LastName, Email and Invitation are strings that read as empty when unset,
			/// while Validated and NotificationLevel are ints that throw; only Invitation has a
			/// null test.
			/// </summary>
			private DataColumn columnId;
			private DataColumn columnAlias;
			private DataColumn columnFirstName;
			private DataColumn columnLastName;
			private DataColumn columnEmail;
			private DataColumn columnValidated;
			private DataColumn columnCreated;
			private DataColumn columnModified;
			private DataColumn columnNotificationLevel;
			private DataColumn columnInvitation;

			public ContactsDataTable() : base("Contacts") {
				this.InitClass();
			}

			protected internal ContactsDataTable(DataTable table) : base(table.TableName) {
				this.InitClass();
			}

			public DataColumn IdColumn { get { return columnId; } }
			public DataColumn AliasColumn { get { return columnAlias; } }
			public DataColumn FirstNameColumn { get { return columnFirstName; } }
			public DataColumn LastNameColumn { get { return columnLastName; } }
			public DataColumn EmailColumn { get { return columnEmail; } }
			public DataColumn ValidatedColumn { get { return columnValidated; } }
			public DataColumn CreatedColumn { get { return columnCreated; } }
			public DataColumn ModifiedColumn { get { return columnModified; } }
			public DataColumn NotificationLevelColumn { get { return columnNotificationLevel; } }
			public DataColumn InvitationColumn { get { return columnInvitation; } }

			[System.ComponentModel.Browsable(false)]
			public int Count {
				get { return this.Rows.Count; }
			}

			/// <summary>
			/// The only typed event of this table: additions and edits raise nothing here.
			/// </summary>
			public event ContactChangeEventHandler ContactDeleted;

			/// <summary>
			/// No typed event follows an addition to Contacts.
			/// </summary>
			public virtual void AddContact(Contact row) {
				this.Rows.Add(row);
			}

			public Contact NewContact() {
				return (Contact)this.NewRow();
			}

			public Contact FindById(int id) {
				return (Contact)this.Rows.Find(id);
			}

			public System.Collections.IEnumerator GetEnumerator() {
				return this.Rows.GetEnumerator();
			}

			internal void InitVars() {
				columnId = Columns["Id"];
				columnAlias = Columns["Alias"];
				columnFirstName = Columns["FirstName"];
				columnLastName = Columns["LastName"];
				columnEmail = Columns["Email"];
				columnValidated = Columns["Validated"];
				columnCreated = Columns["Created"];
				columnModified = Columns["Modified"];
				columnNotificationLevel = Columns["NotificationLevel"];
				columnInvitation = Columns["Invitation"];
			}

			/// <summary>
			/// Email is a single string on the contact; the Emails table holds further rows for a
			/// contact, each with its own Email string, joined by Contacts_Emails_FK.
			/// </summary>
			private void InitClass() {
				columnId = Columns.Add("Id", typeof(int));
				columnAlias = Columns.Add("Alias", typeof(string));
				columnFirstName = Columns.Add("FirstName", typeof(string));
				columnLastName = Columns.Add("LastName", typeof(string));
				columnEmail = Columns.Add("Email", typeof(string));
				columnValidated = Columns.Add("Validated", typeof(int));
				columnCreated = Columns.Add("Created", typeof(DateTime));
				columnModified = Columns.Add("Modified", typeof(DateTime));
				columnNotificationLevel = Columns.Add("NotificationLevel", typeof(int));
				columnInvitation = Columns.Add("Invitation", typeof(string));
				columnId.DefaultValue = 0;
				PrimaryKey = new DataColumn[] {columnId};
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
				return new Contact(builder);
			}

			protected override Type GetRowType() {
				return typeof(Contact);
			}

			protected override void OnRowDeleted(DataRowChangeEventArgs e) {
				base.OnRowDeleted(e);
				if (this.ContactDeleted != null) {
					this.ContactDeleted(this, new ContactChangeEvent((Contact)e.Row, e.Action));
				}
			}
		}

		[Serializable]
		public partial class ActivitiesNotesDataTable : DataTable, System.Collections.IEnumerable {

			/// <summary>
			/// One row per link between an activity base and a note. Both ids are joined through
			/// relations that create no constraints, so adding a link row never fails because its
			/// base or note is absent.
			/// </summary>
			private DataColumn columnId;
			private DataColumn columnActivityBaseId;
			private DataColumn columnNoteId;
			private DataColumn columnCreated;
			private DataColumn columnModified;

			public ActivitiesNotesDataTable() : base("ActivitiesNotes") {
				this.InitClass();
			}

			protected internal ActivitiesNotesDataTable(DataTable table) : base(table.TableName) {
				this.InitClass();
			}

			public DataColumn IdColumn { get { return columnId; } }
			public DataColumn ActivityBaseIdColumn { get { return columnActivityBaseId; } }
			public DataColumn NoteIdColumn { get { return columnNoteId; } }
			public DataColumn CreatedColumn { get { return columnCreated; } }
			public DataColumn ModifiedColumn { get { return columnModified; } }

			[System.ComponentModel.Browsable(false)]
			public int Count {
				get { return this.Rows.Count; }
			}

			/// <summary>
			/// Links raise Changed and Deleted events of their own, so linking and unlinking can be
			/// observed without watching Notes or Activities.
			/// </summary>
			public event ActivitiesNotesLinkChangeEventHandler ActivitiesNotesLinkChanged;

			public event ActivitiesNotesLinkChangeEventHandler ActivitiesNotesLinkDeleted;

			/// <summary>
			/// Adding a link raises ActivitiesNotesLinkChanged with Action Add; the link then
			/// appears in the base's and the note's GetActivitiesNotes.
			/// </summary>
			public virtual void AddActivitiesNotesLink(ActivitiesNotesLink row) {
				this.Rows.Add(row);
			}

			public ActivitiesNotesLink NewActivitiesNotesLink() {
				return (ActivitiesNotesLink)this.NewRow();
			}

			/// <summary>
			/// Finds a link by its own Id; there is no lookup by base and note pair, which
			/// GetActivitiesNotes on either parent provides.
			/// </summary>
			public ActivitiesNotesLink FindById(int id) {
				return (ActivitiesNotesLink)this.Rows.Find(id);
			}

			public System.Collections.IEnumerator GetEnumerator() {
				return this.Rows.GetEnumerator();
			}

			internal void InitVars() {
				columnId = Columns["Id"];
				columnActivityBaseId = Columns["ActivityBaseId"];
				columnNoteId = Columns["NoteId"];
				columnCreated = Columns["Created"];
				columnModified = Columns["Modified"];
			}

			/// <summary>
			/// Only Id is unique, so nothing here stops two link rows with the same ActivityBaseId
			/// and NoteId; ActivityBase.GetActivitiesNotes would then return both.
			/// </summary>
			private void InitClass() {
				columnId = Columns.Add("Id", typeof(int));
				columnActivityBaseId = Columns.Add("ActivityBaseId", typeof(int));
				columnNoteId = Columns.Add("NoteId", typeof(int));
				columnCreated = Columns.Add("Created", typeof(DateTime));
				columnModified = Columns.Add("Modified", typeof(DateTime));
				columnId.DefaultValue = 0;
				PrimaryKey = new DataColumn[] {columnId};
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
				return new ActivitiesNotesLink(builder);
			}

			protected override Type GetRowType() {
				return typeof(ActivitiesNotesLink);
			}

			protected override void OnRowChanged(DataRowChangeEventArgs e) {
				base.OnRowChanged(e);
				if (this.ActivitiesNotesLinkChanged != null) {
					this.ActivitiesNotesLinkChanged(this, new ActivitiesNotesLinkChangeEvent((ActivitiesNotesLink)e.Row, e.Action));
				}
			}

			protected override void OnRowDeleted(DataRowChangeEventArgs e) {
				base.OnRowDeleted(e);
				if (this.ActivitiesNotesLinkDeleted != null) {
					this.ActivitiesNotesLinkDeleted(this, new ActivitiesNotesLinkChangeEvent((ActivitiesNotesLink)e.Row, e.Action));
				}
			}
		}

		[Serializable]
		public partial class ActivitiesSharesDataTable : DataTable, System.Collections.IEnumerable {

			/// <summary>
			/// One row per share of an activity base with a contact. RoleType, Acceptance and
			/// Sharer are ints, and the row class tests only ActivityBaseId and RoleType for null.
			/// </summary>
			private DataColumn columnId;
			private DataColumn columnActivityBaseId;
			private DataColumn columnContactId;
			private DataColumn columnRoleType;
			private DataColumn columnCreated;
			private DataColumn columnModified;
			private DataColumn columnAcceptance;
			private DataColumn columnSharer;

			public ActivitiesSharesDataTable() : base("ActivitiesShares") {
				this.InitClass();
			}

			protected internal ActivitiesSharesDataTable(DataTable table) : base(table.TableName) {
				this.InitClass();
			}

			public DataColumn IdColumn { get { return columnId; } }
			public DataColumn ActivityBaseIdColumn { get { return columnActivityBaseId; } }
			public DataColumn ContactIdColumn { get { return columnContactId; } }
			public DataColumn RoleTypeColumn { get { return columnRoleType; } }
			public DataColumn CreatedColumn { get { return columnCreated; } }
			public DataColumn ModifiedColumn { get { return columnModified; } }
			public DataColumn AcceptanceColumn { get { return columnAcceptance; } }
			public DataColumn SharerColumn { get { return columnSharer; } }

			[System.ComponentModel.Browsable(false)]
			public int Count {
				get { return this.Rows.Count; }
			}

			/// <summary>
			/// No typed events: changes to shares show only through the plain DataTable events.
			/// </summary>
			public virtual void AddActivitiesShare(ActivitiesShare row) {
				this.Rows.Add(row);
			}

			public ActivitiesShare NewActivitiesShare() {
				return (ActivitiesShare)this.NewRow();
			}

			public ActivitiesShare FindById(int id) {
				return (ActivitiesShare)this.Rows.Find(id);
			}

			public System.Collections.IEnumerator GetEnumerator() {
				return this.Rows.GetEnumerator();
			}

			internal void InitVars() {
				columnId = Columns["Id"];
				columnActivityBaseId = Columns["ActivityBaseId"];
				columnContactId = Columns["ContactId"];
				columnRoleType = Columns["RoleType"];
				columnCreated = Columns["Created"];
				columnModified = Columns["Modified"];
				columnAcceptance = Columns["Acceptance"];
				columnSharer = Columns["Sharer"];
			}

			/// <summary>
			/// As with links, only Id is unique, so one base and contact can appear together in
			/// several share rows.
			/// </summary>
			private void InitClass() {
				columnId = Columns.Add("Id", typeof(int));
				columnActivityBaseId = Columns.Add("ActivityBaseId", typeof(int));
				columnContactId = Columns.Add("ContactId", typeof(int));
				columnRoleType = Columns.Add("RoleType", typeof(int));
				columnCreated = Columns.Add("Created", typeof(DateTime));
				columnModified = Columns.Add("Modified", typeof(DateTime));
				columnAcceptance = Columns.Add("Acceptance", typeof(int));
				columnSharer = Columns.Add("Sharer", typeof(int));
				columnId.DefaultValue = 0;
				PrimaryKey = new DataColumn[] {columnId};
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
				return new ActivitiesShare(builder);
			}

			protected override Type GetRowType() {
				return typeof(ActivitiesShare);
			}
		}

		[Serializable]
		public partial class NotesSharesDataTable : DataTable, System.Collections.IEnumerable {

			/// <summary>
			/// Pairs a note with a contact; the NotesShare row has no null tests, so NoteId and
			/// ContactId must be set before they are read.
			/// </summary>
			private DataColumn columnId;
			private DataColumn columnNoteId;
			private DataColumn columnContactId;
			private DataColumn columnCreated;
			private DataColumn columnModified;

			public NotesSharesDataTable() : base("NotesShares") {
				this.InitClass();
			}

			protected internal NotesSharesDataTable(DataTable table) : base(table.TableName) {
				this.InitClass();
			}

			public DataColumn IdColumn { get { return columnId; } }
			public DataColumn NoteIdColumn { get { return columnNoteId; } }
			public DataColumn ContactIdColumn { get { return columnContactId; } }
			public DataColumn CreatedColumn { get { return columnCreated; } }
			public DataColumn ModifiedColumn { get { return columnModified; } }

			[System.ComponentModel.Browsable(false)]
			public int Count {
				get { return this.Rows.Count; }
			}

			public virtual void AddNotesShare(NotesShare row) {
				this.Rows.Add(row);
			}

			public NotesShare NewNotesShare() {
				return (NotesShare)this.NewRow();
			}

			public NotesShare FindById(int id) {
				return (NotesShare)this.Rows.Find(id);
			}

			public System.Collections.IEnumerator GetEnumerator() {
				return this.Rows.GetEnumerator();
			}

			internal void InitVars() {
				columnId = Columns["Id"];
				columnNoteId = Columns["NoteId"];
				columnContactId = Columns["ContactId"];
				columnCreated = Columns["Created"];
				columnModified = Columns["Modified"];
			}

			private void InitClass() {
				columnId = Columns.Add("Id", typeof(int));
				columnNoteId = Columns.Add("NoteId", typeof(int));
				columnContactId = Columns.Add("ContactId", typeof(int));
				columnCreated = Columns.Add("Created", typeof(DateTime));
				columnModified = Columns.Add("Modified", typeof(DateTime));
				columnId.DefaultValue = 0;
				PrimaryKey = new DataColumn[] {columnId};
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
				return new NotesShare(builder);
			}

			protected override Type GetRowType() {
				return typeof(NotesShare);
			}
		}

		[Serializable]
		public partial class ActivitiesRelationsDataTable : DataTable, System.Collections.IEnumerable {

			/// <summary>
			/// ParentId, NextPeerId and FirstChildId are plain ints with no DataRelation, so the
			/// schema neither checks nor navigates them; the row class can test and clear each of
			/// them, and SharedTo, to DBNull.
			/// </summary>
			private DataColumn columnId;
			private DataColumn columnActivityId;
			private DataColumn columnParentId;
			private DataColumn columnNextPeerId;
			private DataColumn columnFirstChildId;
			private DataColumn columnOwner;
			private DataColumn columnSharedTo;
			private DataColumn columnCreated;
			private DataColumn columnModified;

			public ActivitiesRelationsDataTable() : base("ActivitiesRelations") {
				this.InitClass();
			}

			protected internal ActivitiesRelationsDataTable(DataTable table) : base(table.TableName) {
				this.InitClass();
			}

			public DataColumn IdColumn { get { return columnId; } }
			public DataColumn ActivityIdColumn { get { return columnActivityId; } }
			public DataColumn ParentIdColumn { get { return columnParentId; } }
			public DataColumn NextPeerIdColumn { get { return columnNextPeerId; } }
			public DataColumn FirstChildIdColumn { get { return columnFirstChildId; } }
			public DataColumn OwnerColumn { get { return columnOwner; } }
			public DataColumn SharedToColumn { get { return columnSharedTo; } }
			public DataColumn CreatedColumn { get { return columnCreated; } }
			public DataColumn ModifiedColumn { get { return columnModified; } }

			[System.ComponentModel.Browsable(false)]
			public int Count {
				get { return this.Rows.Count; }
			}

			/// <summary>
			/// Only deletions raise a typed event; edits to the id columns raise none.
			/// </summary>
			public event ActivitiesRelationChangeEventHandler ActivitiesRelationDeleted;

			/// <summary>
			/// Adds without any typed event; only removal is announced.
			/// </summary>
			public virtual void AddActivitiesRelation(ActivitiesRelation row) {
				this.Rows.Add(row);
			}

			public ActivitiesRelation NewActivitiesRelation() {
				return (ActivitiesRelation)this.NewRow();
			}

			/// <summary>
			/// Looks up the row's own Id; ParentId and the other id columns are not searched.
			/// </summary>
			public ActivitiesRelation FindById(int id) {
				return (ActivitiesRelation)this.Rows.Find(id);
			}

			public System.Collections.IEnumerator GetEnumerator() {
				return this.Rows.GetEnumerator();
			}

			internal void InitVars() {
				columnId = Columns["Id"];
				columnActivityId = Columns["ActivityId"];
				columnParentId = Columns["ParentId"];
				columnNextPeerId = Columns["NextPeerId"];
				columnFirstChildId = Columns["FirstChildId"];
				columnOwner = Columns["Owner"];
				columnSharedTo = Columns["SharedTo"];
				columnCreated = Columns["Created"];
				columnModified = Columns["Modified"];
			}

			/// <summary>
			/// Unlike most tables, Id defaults to -1, so new rows start at -1 and a second one
			/// added without its own Id collides on the key.
			/// </summary>
			private void InitClass() {
				columnId = Columns.Add("Id", typeof(int));
				columnActivityId = Columns.Add("ActivityId", typeof(int));
				columnParentId = Columns.Add("ParentId", typeof(int));
				columnNextPeerId = Columns.Add("NextPeerId", typeof(int));
				columnFirstChildId = Columns.Add("FirstChildId", typeof(int));
				columnOwner = Columns.Add("Owner", typeof(int));
				columnSharedTo = Columns.Add("SharedTo", typeof(int));
				columnCreated = Columns.Add("Created", typeof(DateTime));
				columnModified = Columns.Add("Modified", typeof(DateTime));
				columnId.DefaultValue = -1;
				PrimaryKey = new DataColumn[] {columnId};
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
				return new ActivitiesRelation(builder);
			}

			protected override Type GetRowType() {
				return typeof(ActivitiesRelation);
			}

			/// <summary>
			/// As elsewhere, the row arrives Deleted, so handlers read it through
			/// DataRowVersion.Original.
			/// </summary>
			protected override void OnRowDeleted(DataRowChangeEventArgs e) {
				base.OnRowDeleted(e);
				if (this.ActivitiesRelationDeleted != null) {
					this.ActivitiesRelationDeleted(this, new ActivitiesRelationChangeEvent((ActivitiesRelation)e.Row, e.Action));
				}
			}
		}

		[Serializable]
		public partial class NoteAttachmentsDataTable : DataTable, System.Collections.IEnumerable {

			/// <summary>
			/// Attachments belong to a note through NoteId. Name, Description and Address are
			/// strings, and only Description has a null test to tell DBNull from an empty text.
			/// </summary>
			private DataColumn columnId;
			private DataColumn columnNoteId;
			private DataColumn columnCreated;
			private DataColumn columnModified;
			private DataColumn columnAttachmentType;
			private DataColumn columnName;
			private DataColumn columnDescription;
			private DataColumn columnAddress;

			public NoteAttachmentsDataTable() : base("NoteAttachments") {
				this.InitClass();
			}

			protected internal NoteAttachmentsDataTable(DataTable table) : base(table.TableName) {
				this.InitClass();
			}

			public DataColumn IdColumn { get { return columnId; } }
			public DataColumn NoteIdColumn { get { return columnNoteId; } }
			public DataColumn CreatedColumn { get { return columnCreated; } }
			public DataColumn ModifiedColumn { get { return columnModified; } }
			public DataColumn AttachmentTypeColumn { get { return columnAttachmentType; } }
			public DataColumn NameColumn { get { return columnName; } }
			public DataColumn DescriptionColumn { get { return columnDescription; } }
			public DataColumn AddressColumn { get { return columnAddress; } }

			[System.ComponentModel.Browsable(false)]
			public int Count {
				get { return this.Rows.Count; }
			}

			/// <summary>
			/// Raised after the base RowChanged with the row as a NoteAttachment, for additions and
			/// edits.
			/// </summary>
			public event NoteAttachmentChangeEventHandler NoteAttachmentChanged;

			public event NoteAttachmentChangeEventHandler NoteAttachmentDeleted;

			/// <summary>
			/// Adding raises NoteAttachmentChanged with Action Add.
			/// </summary>
			public virtual void AddNoteAttachment(NoteAttachment row) {
				this.Rows.Add(row);
			}

			public NoteAttachment NewNoteAttachment() {
				return (NoteAttachment)this.NewRow();
			}

			public NoteAttachment FindById(int id) {
				return (NoteAttachment)this.Rows.Find(id);
			}

			public System.Collections.IEnumerator GetEnumerator() {
				return this.Rows.GetEnumerator();
			}

			internal void InitVars() {
				columnId = Columns["Id"];
				columnNoteId = Columns["NoteId"];
				columnCreated = Columns["Created"];
				columnModified = Columns["Modified"];
				columnAttachmentType = Columns["AttachmentType"];
				columnName = Columns["Name"];
				columnDescription = Columns["Description"];
				columnAddress = Columns["Address"];
			}

			/// <summary>
			/// AttachmentType is an int with no default and no null test, so its getter throws on a
			/// row where it was never set.
			/// </summary>
			private void InitClass() {
				columnId = Columns.Add("Id", typeof(int));
				columnNoteId = Columns.Add("NoteId", typeof(int));
				columnCreated = Columns.Add("Created", typeof(DateTime));
				columnModified = Columns.Add("Modified", typeof(DateTime));
				columnAttachmentType = Columns.Add("AttachmentType", typeof(int));
				columnName = Columns.Add("Name", typeof(string));
				columnDescription = Columns.Add("Description", typeof(string));
				columnAddress = Columns.Add("Address", typeof(string));
				columnId.DefaultValue = 0;
				PrimaryKey = new DataColumn[] {columnId};
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
				return new NoteAttachment(builder);
			}

			protected override Type GetRowType() {
				return typeof(NoteAttachment);
			}

			protected override void OnRowChanged(DataRowChangeEventArgs e) {
				base.OnRowChanged(e);
				if (this.NoteAttachmentChanged != null) {
					this.NoteAttachmentChanged(this, new NoteAttachmentChangeEvent((NoteAttachment)e.Row, e.Action));
				}
			}

			protected override void OnRowDeleted(DataRowChangeEventArgs e) {
				base.OnRowDeleted(e);
				if (this.NoteAttachmentDeleted != null) {
					this.NoteAttachmentDeleted(this, new NoteAttachmentChangeEvent((NoteAttachment)e.Row, e.Action));
				}
			}
		}

		[Serializable]
		public partial class SettingsDataTable : DataTable, System.Collections.IEnumerable {

			/// <summary>
			/// Settings has no Id: its key is the SettingsName string, so FindBySettingsName takes
			/// the place of FindById.
			/// </summary>
			private DataColumn columnSettingsName;
			private DataColumn columnStringValue;
			private DataColumn columnIntValue;

			public SettingsDataTable() : base("Settings") {
				this.InitClass();
			}

			protected internal SettingsDataTable(DataTable table) : base(table.TableName) {
				this.InitClass();
			}

			public DataColumn SettingsNameColumn { get { return columnSettingsName; } }
			public DataColumn StringValueColumn { get { return columnStringValue; } }
			public DataColumn IntValueColumn { get { return columnIntValue; } }

			[System.ComponentModel.Browsable(false)]
			public int Count {
				get { return this.Rows.Count; }
			}

			/// <summary>
			/// A second Setting with a SettingsName already present makes Rows.Add throw
			/// ConstraintException, so the table holds one row per name, which FindBySettingsName
			/// returns.
			/// </summary>
			public virtual void AddSetting(Setting row) {
				this.Rows.Add(row);
			}

			public Setting NewSetting() {
				return (Setting)this.NewRow();
			}

			/// <summary>
			/// Rows.Find compares names under the table's CaseSensitive setting and returns null
			/// for a name that is not present.
			/// </summary>
			public Setting FindBySettingsName(string settingsName) {
				return (Setting)this.Rows.Find(settingsName);
			}

			public System.Collections.IEnumerator GetEnumerator() {
				return this.Rows.GetEnumerator();
			}

			internal void InitVars() {
				columnSettingsName = Columns["SettingsName"];
				columnStringValue = Columns["StringValue"];
				columnIntValue = Columns["IntValue"];
			}

			/// <summary>
			/// No DefaultValue is set. The PrimaryKey makes SettingsName non-nullable, so Rows.Add
			/// throws NoNullAllowedException for a row without a name, while StringValue and
			/// IntValue may stay DBNull, as IsStringValueNull and IsIntValueNull report.
			/// </summary>
			private void InitClass() {
				columnSettingsName = Columns.Add("SettingsName", typeof(string));
				columnStringValue = Columns.Add("StringValue", typeof(string));
				columnIntValue = Columns.Add("IntValue", typeof(int));
				PrimaryKey = new DataColumn[] {columnSettingsName};
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
				return new Setting(builder);
			}

			protected override Type GetRowType() {
				return typeof(Setting);
			}
		}

		[Serializable]
		public partial class OutlookSyncsDataTable : DataTable, System.Collections.IEnumerable {

			/// <summary>
			/// EntryId holds a byte array; the OutlookSync row has no null tests, so every column
			/// must be set before its getter is read.
			/// </summary>
			private DataColumn columnId;
			private DataColumn columnActivityId;
			private DataColumn columnEntryId;
			private DataColumn columnHashEntryId;
			private DataColumn columnSyncHash;
			private DataColumn columnLastSyncTime;

			public OutlookSyncsDataTable() : base("OutlookSyncs") {
				this.InitClass();
			}

			protected internal OutlookSyncsDataTable(DataTable table) : base(table.TableName) {
				this.InitClass();
			}

			public DataColumn IdColumn { get { return columnId; } }
			public DataColumn ActivityIdColumn { get { return columnActivityId; } }
			public DataColumn EntryIdColumn { get { return columnEntryId; } }
			public DataColumn HashEntryIdColumn { get { return columnHashEntryId; } }
			public DataColumn SyncHashColumn { get { return columnSyncHash; } }
			public DataColumn LastSyncTimeColumn { get { return columnLastSyncTime; } }

			[System.ComponentModel.Browsable(false)]
			public int Count {
				get { return this.Rows.Count; }
			}

			public virtual void AddOutlookSync(OutlookSync row) {
				this.Rows.Add(row);
			}

			public OutlookSync NewOutlookSync() {
				return (OutlookSync)this.NewRow();
			}

			/// <summary>
			/// Looks up this table's own Id; there is no lookup by ActivityId, so finding an
			/// activity's rows means scanning Rows.
			/// </summary>
			public OutlookSync FindById(int id) {
				return (OutlookSync)this.Rows.Find(id);
			}

			public System.Collections.IEnumerator GetEnumerator() {
				return this.Rows.GetEnumerator();
			}

			internal void InitVars() {
				columnId = Columns["Id"];
				columnActivityId = Columns["ActivityId"];
				columnEntryId = Columns["EntryId"];
				columnHashEntryId = Columns["HashEntryId"];
				columnSyncHash = Columns["SyncHash"];
				columnLastSyncTime = Columns["LastSyncTime"];
			}

			private void InitClass() {
				columnId = Columns.Add("Id", typeof(int));
				columnActivityId = Columns.Add("ActivityId", typeof(int));
				columnEntryId = Columns.Add("EntryId", typeof(byte[]));
				columnHashEntryId = Columns.Add("HashEntryId", typeof(int));
				columnSyncHash = Columns.Add("SyncHash", typeof(string));
				columnLastSyncTime = Columns.Add("LastSyncTime", typeof(DateTime));
				// Id defaults to -1 here, as in ActivitiesRelations and MissingRows.
				columnId.DefaultValue = -1;
				PrimaryKey = new DataColumn[] {columnId};
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
				return new OutlookSync(builder);
			}

			protected override Type GetRowType() {
				return typeof(OutlookSync);
			}
		}

		[Serializable]
		public partial class AppLogEntriesDataTable : DataTable, System.Collections.IEnumerable {

			/// <summary>
			/// Each entry names an object by ObjectType and ObjectId, an action and a contact, with
			/// notification fields beside them. SharedOutTime and Description have null tests;
			/// NotificationSnoozed and the other non-string columns do not, so they must hold a
			/// value before they are read.
			/// </summary>
			private DataColumn columnId;
			private DataColumn columnCreated;
			private DataColumn columnObjectType;
			private DataColumn columnObjectId;
			private DataColumn columnActionType;
			private DataColumn columnContactId;
			private DataColumn columnSharedOutTime;
			private DataColumn columnDescription;
			private DataColumn columnContainerId;
			private DataColumn columnNotificationType;
			private DataColumn columnNotificationStatus;
			private DataColumn columnNotificationMessage;
			private DataColumn columnNotificationSnoozed;
			private DataColumn columnNotificationCategory;

			public AppLogEntriesDataTable() : base("AppLogEntries") {
				this.InitClass();
			}

			protected internal AppLogEntriesDataTable(DataTable table) : base(table.TableName) {
				this.InitClass();
			}

			public DataColumn IdColumn { get { return columnId; } }
			public DataColumn CreatedColumn { get { return columnCreated; } }
			public DataColumn ObjectTypeColumn { get { return columnObjectType; } }
			public DataColumn ObjectIdColumn { get { return columnObjectId; } }
			public DataColumn ActionTypeColumn { get { return columnActionType; } }
			public DataColumn ContactIdColumn { get { return columnContactId; } }
			public DataColumn SharedOutTimeColumn { get { return columnSharedOutTime; } }
			public DataColumn DescriptionColumn { get { return columnDescription; } }
			public DataColumn ContainerIdColumn { get { return columnContainerId; } }
			public DataColumn NotificationTypeColumn { get { return columnNotificationType; } }
			public DataColumn NotificationStatusColumn { get { return columnNotificationStatus; } }
			public DataColumn NotificationMessageColumn { get { return columnNotificationMessage; } }
			public DataColumn NotificationSnoozedColumn { get { return columnNotificationSnoozed; } }
			public DataColumn NotificationCategoryColumn { get { return columnNotificationCategory; } }

			[System.ComponentModel.Browsable(false)]
			public int Count {
				get { return this.Rows.Count; }
			}

			public virtual void AddAppLogEntry(AppLogEntry row) {
				this.Rows.Add(row);
			}

			public AppLogEntry NewAppLogEntry() {
				return (AppLogEntry)this.NewRow();
			}

			public AppLogEntry FindById(int id) {
				return (AppLogEntry)this.Rows.Find(id);
			}

			public System.Collections.IEnumerator GetEnumerator() {
				return this.Rows.GetEnumerator();
			}

			internal void InitVars() {
				columnId = Columns["Id"];
				columnCreated = Columns["Created"];
				columnObjectType = Columns["ObjectType"];
				columnObjectId = Columns["ObjectId"];
				columnActionType = Columns["ActionType"];
				columnContactId = Columns["ContactId"];
				columnSharedOutTime = Columns["SharedOutTime"];
				columnDescription = Columns["Description"];
				columnContainerId = Columns["ContainerId"];
				columnNotificationType = Columns["NotificationType"];
				columnNotificationStatus = Columns["NotificationStatus"];
				columnNotificationMessage = Columns["NotificationMessage"];
				columnNotificationSnoozed = Columns["NotificationSnoozed"];
				columnNotificationCategory = Columns["NotificationCategory"];
			}

			private void InitClass() {
				columnId = Columns.Add("Id", typeof(int));
				columnCreated = Columns.Add("Created", typeof(DateTime));
				columnObjectType = Columns.Add("ObjectType", typeof(int));
				columnObjectId = Columns.Add("ObjectId", typeof(int));
				columnActionType = Columns.Add("ActionType", typeof(int));
				columnContactId = Columns.Add("ContactId", typeof(int));
				columnSharedOutTime = Columns.Add("SharedOutTime", typeof(DateTime));
				columnDescription = Columns.Add("Description", typeof(string));
				columnContainerId = Columns.Add("ContainerId", typeof(int));
				columnNotificationType = Columns.Add("NotificationType", typeof(int));
				columnNotificationStatus = Columns.Add("NotificationStatus", typeof(int));
				columnNotificationMessage = Columns.Add("NotificationMessage", typeof(string));
				columnNotificationSnoozed = Columns.Add("NotificationSnoozed", typeof(DateTime));
				columnNotificationCategory = Columns.Add("NotificationCategory", typeof(int));
				columnId.DefaultValue = 0;
				PrimaryKey = new DataColumn[] {columnId};
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
				return new AppLogEntry(builder);
			}

			protected override Type GetRowType() {
				return typeof(AppLogEntry);
			}
		}

		[Serializable]
		public partial class AppLogFieldEntriesDataTable : DataTable, System.Collections.IEnumerable {

			/// <summary>
			/// Every column carries the FE_ prefix, and the column properties keep it (FE_IdColumn,
			/// not IdColumn). Nothing in the schema ties FE_EntryId or FE_ObjectId to another
			/// table.
			/// </summary>
			private DataColumn columnFE_Id;
			private DataColumn columnFE_Created;
			private DataColumn columnFE_EntryId;
			private DataColumn columnFE_ObjectId;
			private DataColumn columnFE_FieldName;
			private DataColumn columnFE_ValueBefore;
			private DataColumn columnFE_ValueAfter;

			public AppLogFieldEntriesDataTable() : base("AppLogFieldEntries") {
				this.InitClass();
			}

			protected internal AppLogFieldEntriesDataTable(DataTable table) : base(table.TableName) {
				this.InitClass();
			}

			public DataColumn FE_IdColumn { get { return columnFE_Id; } }
			public DataColumn FE_CreatedColumn { get { return columnFE_Created; } }
			public DataColumn FE_EntryIdColumn { get { return columnFE_EntryId; } }
			public DataColumn FE_ObjectIdColumn { get { return columnFE_ObjectId; } }
			public DataColumn FE_FieldNameColumn { get { return columnFE_FieldName; } }
			public DataColumn FE_ValueBeforeColumn { get { return columnFE_ValueBefore; } }
			public DataColumn FE_ValueAfterColumn { get { return columnFE_ValueAfter; } }

			[System.ComponentModel.Browsable(false)]
			public int Count {
				get { return this.Rows.Count; }
			}

			public virtual void AddAppLogFieldEntry(AppLogFieldEntry row) {
				this.Rows.Add(row);
			}

			public AppLogFieldEntry NewAppLogFieldEntry() {
				return (AppLogFieldEntry)this.NewRow();
			}

			/// <summary>
			/// The table has no FindById; Rows.Find with an FE_Id still works because FE_Id is the
			/// primary key.
			/// </summary>
			public System.Collections.IEnumerator GetEnumerator() {
				return this.Rows.GetEnumerator();
			}

			internal void InitVars() {
				columnFE_Id = Columns["FE_Id"];
				columnFE_Created = Columns["FE_Created"];
				columnFE_EntryId = Columns["FE_EntryId"];
				columnFE_ObjectId = Columns["FE_ObjectId"];
				columnFE_FieldName = Columns["FE_FieldName"];
				columnFE_ValueBefore = Columns["FE_ValueBefore"];
				columnFE_ValueAfter = Columns["FE_ValueAfter"];
			}

			private void InitClass() {
				columnFE_Id = Columns.Add("FE_Id", typeof(int));
				columnFE_Created = Columns.Add("FE_Created", typeof(DateTime));
				columnFE_EntryId = Columns.Add("FE_EntryId", typeof(int));
				columnFE_ObjectId = Columns.Add("FE_ObjectId", typeof(int));
				columnFE_FieldName = Columns.Add("FE_FieldName", typeof(string));
				columnFE_ValueBefore = Columns.Add("FE_ValueBefore", typeof(string));
				columnFE_ValueAfter = Columns.Add("FE_ValueAfter", typeof(string));
				// FE_Id defaults to 0, so the key rejects a second new row whose FE_Id was not
				// set.
				columnFE_Id.DefaultValue = 0;
				PrimaryKey = new DataColumn[] {columnFE_Id};
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
				return new AppLogFieldEntry(builder);
			}

			protected override Type GetRowType() {
				return typeof(AppLogFieldEntry);
			}
		}

		[Serializable]
		public partial class RolesEnumDataTable : DataTable, System.Collections.IEnumerable {

			/// <summary>
			/// Two columns, Id and RoleName. The table has no NewRolesEnumRow, so a row comes from
			/// NewRow() cast to RolesEnumRow, which the NewRowFromBuilder override makes valid.
			/// </summary>
			private DataColumn columnId;
			private DataColumn columnRoleName;

			public RolesEnumDataTable() : base("RolesEnum") {
				this.InitClass();
			}

			protected internal RolesEnumDataTable(DataTable table) : base(table.TableName) {
				this.InitClass();
			}

			public DataColumn IdColumn { get { return columnId; } }
			public DataColumn RoleNameColumn { get { return columnRoleName; } }

			[System.ComponentModel.Browsable(false)]
			public int Count {
				get { return this.Rows.Count; }
			}

			public virtual void AddRolesEnumRow(RolesEnumRow row) {
				this.Rows.Add(row);
			}

			public RolesEnumRow FindById(int id) {
				return (RolesEnumRow)this.Rows.Find(id);
			}

			public System.Collections.IEnumerator GetEnumerator() {
				return this.Rows.GetEnumerator();
			}

			internal void InitVars() {
				columnId = Columns["Id"];
				columnRoleName = Columns["RoleName"];
			}

			/// <summary>
			/// Id has no DefaultValue: a new row's Id is DBNull, and the primary key makes Rows.Add
			/// throw until it is set.
			/// </summary>
			private void InitClass() {
				columnId = Columns.Add("Id", typeof(int));
				columnRoleName = Columns.Add("RoleName", typeof(string));
				PrimaryKey = new DataColumn[] {columnId};
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
				return new RolesEnumRow(builder);
			}

			protected override Type GetRowType() {
				return typeof(RolesEnumRow);
			}
		}

		[Serializable]
		public partial class ShareChangesDataTable : DataTable, System.Collections.IEnumerable {

			/// <summary>
			/// Records an action between a sender and a destination contact on an activity base,
			/// with role types and an acceptance. None of these ints is in a relation;
			/// ActivityBaseId, DestinationContact, RoleType and ShareId have null tests, while
			/// SenderContact, ActionType, PreviousRole and Acceptance do not.
			/// </summary>
			private DataColumn columnId;
			private DataColumn columnActivityBaseId;
			private DataColumn columnSenderContact;
			private DataColumn columnDestinationContact;
			private DataColumn columnActionType;
			private DataColumn columnRoleType;
			private DataColumn columnPreviousRole;
			private DataColumn columnCreated;
			private DataColumn columnModified;
			private DataColumn columnAcceptance;
			private DataColumn columnShareId;

			public ShareChangesDataTable() : base("ShareChanges") {
				this.InitClass();
			}

			protected internal ShareChangesDataTable(DataTable table) : base(table.TableName) {
				this.InitClass();
			}

			public DataColumn IdColumn { get { return columnId; } }
			public DataColumn ActivityBaseIdColumn { get { return columnActivityBaseId; } }
			public DataColumn SenderContactColumn { get { return columnSenderContact; } }
			public DataColumn DestinationContactColumn { get { return columnDestinationContact; } }
			public DataColumn ActionTypeColumn { get { return columnActionType; } }
			public DataColumn RoleTypeColumn { get { return columnRoleType; } }
			public DataColumn PreviousRoleColumn { get { return columnPreviousRole; } }
			public DataColumn CreatedColumn { get { return columnCreated; } }
			public DataColumn ModifiedColumn { get { return columnModified; } }
			public DataColumn AcceptanceColumn { get { return columnAcceptance; } }
			public DataColumn ShareIdColumn { get { return columnShareId; } }

			[System.ComponentModel.Browsable(false)]
			public int Count {
				get { return this.Rows.Count; }
			}

			public virtual void AddShareChange(ShareChange row) {
				this.Rows.Add(row);
			}

			public ShareChange NewShareChange() {
				return (ShareChange)this.NewRow();
			}

			public ShareChange FindById(int id) {
				return (ShareChange)this.Rows.Find(id);
			}

			public System.Collections.IEnumerator GetEnumerator() {
				return this.Rows.GetEnumerator();
			}

			internal void InitVars() {
				columnId = Columns["Id"];
				columnActivityBaseId = Columns["ActivityBaseId"];
				columnSenderContact = Columns["SenderContact"];
				columnDestinationContact = Columns["DestinationContact"];
				columnActionType = Columns["ActionType"];
				columnRoleType = Columns["RoleType"];
				columnPreviousRole = Columns["PreviousRole"];
				columnCreated = Columns["Created"];
				columnModified = Columns["Modified"];
				columnAcceptance = Columns["Acceptance"];
				columnShareId = Columns["ShareId"];
			}

			private void InitClass() {
				columnId = Columns.Add("Id", typeof(int));
				columnActivityBaseId = Columns.Add("ActivityBaseId", typeof(int));
				columnSenderContact = Columns.Add("SenderContact", typeof(int));
				columnDestinationContact = Columns.Add("DestinationContact", typeof(int));
				columnActionType = Columns.Add("ActionType", typeof(int));
				columnRoleType = Columns.Add("RoleType", typeof(int));
				columnPreviousRole = Columns.Add("PreviousRole", typeof(int));
				columnCreated = Columns.Add("Created", typeof(DateTime));
				columnModified = Columns.Add("Modified", typeof(DateTime));
				columnAcceptance = Columns.Add("Acceptance", typeof(int));
				columnShareId = Columns.Add("ShareId", typeof(int));
				columnId.DefaultValue = 0;
				PrimaryKey = new DataColumn[] {columnId};
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
				return new ShareChange(builder);
			}

			protected override Type GetRowType() {
				return typeof(ShareChange);
			}
		}

		[Serializable]
		public partial class SyncsDataTable : DataTable, System.Collections.IEnumerable {

			/// <summary>
			/// Every column is an int or a date, and the Sync row has no null tests, so each getter
			/// throws on a column that was never set.
			/// </summary>
			private DataColumn columnId;
			private DataColumn columnObjectId;
			private DataColumn columnContactId;
			private DataColumn columnActionType;
			private DataColumn columnAcceptance;
			private DataColumn columnCreated;
			private DataColumn columnModified;

			public SyncsDataTable() : base("Syncs") {
				this.InitClass();
			}

			protected internal SyncsDataTable(DataTable table) : base(table.TableName) {
				this.InitClass();
			}

			public DataColumn IdColumn { get { return columnId; } }
			public DataColumn ObjectIdColumn { get { return columnObjectId; } }
			public DataColumn ContactIdColumn { get { return columnContactId; } }
			public DataColumn ActionTypeColumn { get { return columnActionType; } }
			public DataColumn AcceptanceColumn { get { return columnAcceptance; } }
			public DataColumn CreatedColumn { get { return columnCreated; } }
			public DataColumn ModifiedColumn { get { return columnModified; } }

			[System.ComponentModel.Browsable(false)]
			public int Count {
				get { return this.Rows.Count; }
			}

			public virtual void AddSync(Sync row) {
				this.Rows.Add(row);
			}

			public Sync NewSync() {
				return (Sync)this.NewRow();
			}

			public Sync FindById(int id) {
				return (Sync)this.Rows.Find(id);
			}

			public System.Collections.IEnumerator GetEnumerator() {
				return this.Rows.GetEnumerator();
			}

			internal void InitVars() {
				columnId = Columns["Id"];
				columnObjectId = Columns["ObjectId"];
				columnContactId = Columns["ContactId"];
				columnActionType = Columns["ActionType"];
				columnAcceptance = Columns["Acceptance"];
				columnCreated = Columns["Created"];
				columnModified = Columns["Modified"];
			}

			private void InitClass() {
				columnId = Columns.Add("Id", typeof(int));
				columnObjectId = Columns.Add("ObjectId", typeof(int));
				columnContactId = Columns.Add("ContactId", typeof(int));
				columnActionType = Columns.Add("ActionType", typeof(int));
				columnAcceptance = Columns.Add("Acceptance", typeof(int));
				columnCreated = Columns.Add("Created", typeof(DateTime));
				columnModified = Columns.Add("Modified", typeof(DateTime));
				columnId.DefaultValue = 0;
				PrimaryKey = new DataColumn[] {columnId};
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
				return new Sync(builder);
			}

			protected override Type GetRowType() {
				return typeof(Sync);
			}
		}

		[Serializable]
		public partial class FilterListsDataTable : DataTable, System.Collections.IEnumerable {

			/// <summary>
			/// Visible is a bool with no default, so a FilterList read before Visible is set
			/// throws; Description and Code can be tested with IsDescriptionNull and IsCodeNull,
			/// and Name and Contents read as empty when unset.
			/// </summary>
			private DataColumn columnId;
			private DataColumn columnName;
			private DataColumn columnCreated;
			private DataColumn columnModified;
			private DataColumn columnDisplayOrder;
			private DataColumn columnContents;
			private DataColumn columnVisible;
			private DataColumn columnDescription;
			private DataColumn columnCode;

			public FilterListsDataTable() : base("FilterLists") {
				this.InitClass();
			}

			protected internal FilterListsDataTable(DataTable table) : base(table.TableName) {
				this.InitClass();
			}

			public DataColumn IdColumn { get { return columnId; } }
			public DataColumn NameColumn { get { return columnName; } }
			public DataColumn CreatedColumn { get { return columnCreated; } }
			public DataColumn ModifiedColumn { get { return columnModified; } }
			public DataColumn DisplayOrderColumn { get { return columnDisplayOrder; } }
			public DataColumn ContentsColumn { get { return columnContents; } }
			public DataColumn VisibleColumn { get { return columnVisible; } }
			public DataColumn DescriptionColumn { get { return columnDescription; } }
			public DataColumn CodeColumn { get { return columnCode; } }

			[System.ComponentModel.Browsable(false)]
			public int Count {
				get { return this.Rows.Count; }
			}

			public virtual void AddFilterList(FilterList row) {
				this.Rows.Add(row);
			}

			public FilterList NewFilterList() {
				return (FilterList)this.NewRow();
			}

			public FilterList FindById(int id) {
				return (FilterList)this.Rows.Find(id);
			}

			public System.Collections.IEnumerator GetEnumerator() {
				return this.Rows.GetEnumerator();
			}

			internal void InitVars() {
				columnId = Columns["Id"];
				columnName = Columns["Name"];
				columnCreated = Columns["Created"];
				columnModified = Columns["Modified"];
				columnDisplayOrder = Columns["DisplayOrder"];
				columnContents = Columns["Contents"];
				columnVisible = Columns["Visible"];
				columnDescription = Columns["Description"];
				columnCode = Columns["Code"];
			}

			private void InitClass() {
				columnId = Columns.Add("Id", typeof(int));
				columnName = Columns.Add("Name", typeof(string));
				columnCreated = Columns.Add("Created", typeof(DateTime));
				columnModified = Columns.Add("Modified", typeof(DateTime));
				columnDisplayOrder = Columns.Add("DisplayOrder", typeof(int));
				columnContents = Columns.Add("Contents", typeof(string));
				columnVisible = Columns.Add("Visible", typeof(bool));
				columnDescription = Columns.Add("Description", typeof(string));
				columnCode = Columns.Add("Code", typeof(int));
				columnId.DefaultValue = 0;
				PrimaryKey = new DataColumn[] {columnId};
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
				return new FilterList(builder);
			}

			protected override Type GetRowType() {
				return typeof(FilterList);
			}
		}

		[Serializable]
		public partial class AdsDataTable : DataTable, System.Collections.IEnumerable {

			/// <summary>
			/// Twenty-two columns and no null tests in the Ad row class: strings read as empty when
			/// unset, while every int, every date and the Expired bool must be set before its
			/// getter is used. ClickTimes and BookmarkTimes are strings beside the int Clicks and
			/// Bookmarks.
			/// </summary>
			private DataColumn columnId;
			private DataColumn columnObjectId;
			private DataColumn columnObjectType;
			private DataColumn columnProvider;
			private DataColumn columnContentsHash;
			private DataColumn columnTitle;
			private DataColumn columnBody;
			private DataColumn columnServerLink;
			private DataColumn columnRedirectTo;
			private DataColumn columnCreated;
			private DataColumn columnExpirationDate;
			private DataColumn columnImpr_1_9;
			private DataColumn columnSOS_1_9;
			private DataColumn columnImpr_10_29;
			private DataColumn columnSOS_10_29;
			private DataColumn columnImpr_30_300;
			private DataColumn columnSOS_30_300;
			private DataColumn columnClicks;
			private DataColumn columnClickTimes;
			private DataColumn columnBookmarks;
			private DataColumn columnBookmarkTimes;
			private DataColumn columnExpired;

			public AdsDataTable() : base("Ads") {
				this.InitClass();
			}

			protected internal AdsDataTable(DataTable table) : base(table.TableName) {
				this.InitClass();
			}

			public DataColumn IdColumn { get { return columnId; } }
			public DataColumn ObjectIdColumn { get { return columnObjectId; } }
			public DataColumn ObjectTypeColumn { get { return columnObjectType; } }
			public DataColumn ProviderColumn { get { return columnProvider; } }
			public DataColumn ContentsHashColumn { get { return columnContentsHash; } }
			public DataColumn TitleColumn { get { return columnTitle; } }
			public DataColumn BodyColumn { get { return columnBody; } }
			public DataColumn ServerLinkColumn { get { return columnServerLink; } }
			public DataColumn RedirectToColumn { get { return columnRedirectTo; } }
			public DataColumn CreatedColumn { get { return columnCreated; } }
			public DataColumn ExpirationDateColumn { get { return columnExpirationDate; } }
			public DataColumn Impr_1_9Column { get { return columnImpr_1_9; } }
			public DataColumn SOS_1_9Column { get { return columnSOS_1_9; } }
			public DataColumn Impr_10_29Column { get { return columnImpr_10_29; } }
			public DataColumn SOS_10_29Column { get { return columnSOS_10_29; } }
			public DataColumn Impr_30_300Column { get { return columnImpr_30_300; } }
			public DataColumn SOS_30_300Column { get { return columnSOS_30_300; } }
			public DataColumn ClicksColumn { get { return columnClicks; } }
			public DataColumn ClickTimesColumn { get { return columnClickTimes; } }
			public DataColumn BookmarksColumn { get { return columnBookmarks; } }
			public DataColumn BookmarkTimesColumn { get { return columnBookmarkTimes; } }
			public DataColumn ExpiredColumn { get { return columnExpired; } }

			[System.ComponentModel.Browsable(false)]
			public int Count {
				get { return this.Rows.Count; }
			}

			public virtual void AddAd(Ad row) {
				this.Rows.Add(row);
			}

			public Ad NewAd() {
				return (Ad)this.NewRow();
			}

			public Ad FindById(int id) {
				return (Ad)this.Rows.Find(id);
			}

			public System.Collections.IEnumerator GetEnumerator() {
				return this.Rows.GetEnumerator();
			}

			internal void InitVars() {
				columnId = Columns["Id"];
				columnObjectId = Columns["ObjectId"];
				columnObjectType = Columns["ObjectType"];
				columnProvider = Columns["Provider"];
				columnContentsHash = Columns["ContentsHash"];
				columnTitle = Columns["Title"];
				columnBody = Columns["Body"];
				columnServerLink = Columns["ServerLink"];
				columnRedirectTo = Columns["RedirectTo"];
				columnCreated = Columns["Created"];
				columnExpirationDate = Columns["ExpirationDate"];
				columnImpr_1_9 = Columns["Impr_1_9"];
				columnSOS_1_9 = Columns["SOS_1_9"];
				columnImpr_10_29 = Columns["Impr_10_29"];
				columnSOS_10_29 = Columns["SOS_10_29"];
				columnImpr_30_300 = Columns["Impr_30_300"];
				columnSOS_30_300 = Columns["SOS_30_300"];
				columnClicks = Columns["Clicks"];
				columnClickTimes = Columns["ClickTimes"];
				columnBookmarks = Columns["Bookmarks"];
				columnBookmarkTimes = Columns["BookmarkTimes"];
				columnExpired = Columns["Expired"];
			}

			private void InitClass() {
				columnId = Columns.Add("Id", typeof(int));
				columnObjectId = Columns.Add("ObjectId", typeof(int));
				columnObjectType = Columns.Add("ObjectType", typeof(int));
				columnProvider = Columns.Add("Provider", typeof(string));
				columnContentsHash = Columns.Add("ContentsHash", typeof(string));
				columnTitle = Columns.Add("Title", typeof(string));
				columnBody = Columns.Add("Body", typeof(string));
				columnServerLink = Columns.Add("ServerLink", typeof(string));
				columnRedirectTo = Columns.Add("RedirectTo", typeof(string));
				columnCreated = Columns.Add("Created", typeof(DateTime));
				columnExpirationDate = Columns.Add("ExpirationDate", typeof(DateTime));
				columnImpr_1_9 = Columns.Add("Impr_1_9", typeof(int));
				columnSOS_1_9 = Columns.Add("SOS_1_9", typeof(int));
				columnImpr_10_29 = Columns.Add("Impr_10_29", typeof(int));
				columnSOS_10_29 = Columns.Add("SOS_10_29", typeof(int));
				columnImpr_30_300 = Columns.Add("Impr_30_300", typeof(int));
				columnSOS_30_300 = Columns.Add("SOS_30_300", typeof(int));
				columnClicks = Columns.Add("Clicks", typeof(int));
				columnClickTimes = Columns.Add("ClickTimes", typeof(string));
				columnBookmarks = Columns.Add("Bookmarks", typeof(int));
				columnBookmarkTimes = Columns.Add("BookmarkTimes", typeof(string));
				columnExpired = Columns.Add("Expired", typeof(bool));
				columnId.DefaultValue = 0;
				PrimaryKey = new DataColumn[] {columnId};
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
				return new Ad(builder);
			}

			protected override Type GetRowType() {
				return typeof(Ad);
			}
		}

		[Serializable]
		public partial class CommsDataTable : DataTable, System.Collections.IEnumerable {

			/// <summary>
			/// Keyed by the PublicId string, with LocalId an int; the key makes PublicId required
			/// and unique under the table's CaseSensitive setting.
			/// </summary>
			private DataColumn columnPublicId;
			private DataColumn columnLocalId;
			private DataColumn columnSyncState;
			private DataColumn columnSyncReason;
			private DataColumn columnSyncTime;

			public CommsDataTable() : base("Comms") {
				this.InitClass();
			}

			protected internal CommsDataTable(DataTable table) : base(table.TableName) {
				this.InitClass();
			}

			public DataColumn PublicIdColumn { get { return columnPublicId; } }
			public DataColumn LocalIdColumn { get { return columnLocalId; } }
			public DataColumn SyncStateColumn { get { return columnSyncState; } }
			public DataColumn SyncReasonColumn { get { return columnSyncReason; } }
			public DataColumn SyncTimeColumn { get { return columnSyncTime; } }

			[System.ComponentModel.Browsable(false)]
			public int Count {
				get { return this.Rows.Count; }
			}

			/// <summary>
			/// Adds under the PublicId key; a row whose public id is already present makes Rows.Add
			/// throw ConstraintException.
			/// </summary>
			public virtual void AddComm(Comm row) {
				this.Rows.Add(row);
			}

			public Comm NewComm() {
				return (Comm)this.NewRow();
			}

			/// <summary>
			/// Virtual, so a derived table can change how a public id is looked up; this version
			/// returns null when the id is absent.
			/// </summary>
			public virtual Comm FindByPublicId(string publicId) {
				return (Comm)this.Rows.Find(publicId);
			}

			public System.Collections.IEnumerator GetEnumerator() {
				return this.Rows.GetEnumerator();
			}

			internal void InitVars() {
				columnPublicId = Columns["PublicId"];
				columnLocalId = Columns["LocalId"];
				columnSyncState = Columns["SyncState"];
				columnSyncReason = Columns["SyncReason"];
				columnSyncTime = Columns["SyncTime"];
			}

			/// <summary>
			/// No DefaultValue: PublicId must be set before Rows.Add, and of the other columns only
			/// SyncState has a null test.
			/// </summary>
			private void InitClass() {
				columnPublicId = Columns.Add("PublicId", typeof(string));
				columnLocalId = Columns.Add("LocalId", typeof(int));
				columnSyncState = Columns.Add("SyncState", typeof(int));
				columnSyncReason = Columns.Add("SyncReason", typeof(int));
				columnSyncTime = Columns.Add("SyncTime", typeof(DateTime));
				PrimaryKey = new DataColumn[] {columnPublicId};
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
				return new Comm(builder);
			}

			protected override Type GetRowType() {
				return typeof(Comm);
			}
		}

		[Serializable]
		public partial class EmailsDataTable : DataTable, System.Collections.IEnumerable {

			/// <summary>
			/// The email rows of a contact, joined through ContactId. Code is a string with
			/// IsCodeNull to tell DBNull from empty, and Status is an int with no null test.
			/// </summary>
			private DataColumn columnId;
			private DataColumn columnContactId;
			private DataColumn columnEmail;
			private DataColumn columnCode;
			private DataColumn columnStatus;
			private DataColumn columnCreated;
			private DataColumn columnModified;

			public EmailsDataTable() : base("Emails") {
				this.InitClass();
			}

			protected internal EmailsDataTable(DataTable table) : base(table.TableName) {
				this.InitClass();
			}

			public DataColumn IdColumn { get { return columnId; } }
			public DataColumn ContactIdColumn { get { return columnContactId; } }
			public DataColumn EmailColumn { get { return columnEmail; } }
			public DataColumn CodeColumn { get { return columnCode; } }
			public DataColumn StatusColumn { get { return columnStatus; } }
			public DataColumn CreatedColumn { get { return columnCreated; } }
			public DataColumn ModifiedColumn { get { return columnModified; } }

			[System.ComponentModel.Browsable(false)]
			public int Count {
				get { return this.Rows.Count; }
			}

			/// <summary>
			/// Raised after the base RowChanged with the row as an EmailsRow.
			/// </summary>
			public event EmailsRowChangeEventHandler EmailsRowChanged;

			public event EmailsRowChangeEventHandler EmailsRowDeleted;

			/// <summary>
			/// Adding raises EmailsRowChanged with Action Add.
			/// </summary>
			public virtual void AddEmailsRow(EmailsRow row) {
				this.Rows.Add(row);
			}

			public EmailsRow NewEmailsRow() {
				return (EmailsRow)this.NewRow();
			}

			public EmailsRow FindById(int id) {
				return (EmailsRow)this.Rows.Find(id);
			}

			public System.Collections.IEnumerator GetEnumerator() {
				return this.Rows.GetEnumerator();
			}

			internal void InitVars() {
				columnId = Columns["Id"];
				columnContactId = Columns["ContactId"];
				columnEmail = Columns["Email"];
				columnCode = Columns["Code"];
				columnStatus = Columns["Status"];
				columnCreated = Columns["Created"];
				columnModified = Columns["Modified"];
			}

			private void InitClass() {
				columnId = Columns.Add("Id", typeof(int));
				columnContactId = Columns.Add("ContactId", typeof(int));
				columnEmail = Columns.Add("Email", typeof(string));
				columnCode = Columns.Add("Code", typeof(string));
				columnStatus = Columns.Add("Status", typeof(int));
				columnCreated = Columns.Add("Created", typeof(DateTime));
				columnModified = Columns.Add("Modified", typeof(DateTime));
				columnId.DefaultValue = 0;
				PrimaryKey = new DataColumn[] {columnId};
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
				return new EmailsRow(builder);
			}

			protected override Type GetRowType() {
				return typeof(EmailsRow);
			}

			protected override void OnRowChanged(DataRowChangeEventArgs e) {
				base.OnRowChanged(e);
				if (this.EmailsRowChanged != null) {
					this.EmailsRowChanged(this, new EmailsRowChangeEvent((EmailsRow)e.Row, e.Action));
				}
			}

			protected override void OnRowDeleted(DataRowChangeEventArgs e) {
				base.OnRowDeleted(e);
				if (this.EmailsRowDeleted != null) {
					this.EmailsRowDeleted(this, new EmailsRowChangeEvent((EmailsRow)e.Row, e.Action));
				}
			}
		}

		[Serializable]
		public partial class PublicIdMappingsDataTable : DataTable, System.Collections.IEnumerable {

			/// <summary>
			/// Maps an OldPublicId to a NewPublicId. Id has no DefaultValue, so it must be set
			/// before the row is added.
			/// </summary>
			private DataColumn columnId;
			private DataColumn columnOldPublicId;
			private DataColumn columnNewPublicId;
			private DataColumn columnCreated;

			public PublicIdMappingsDataTable() : base("PublicIdMappings") {
				this.InitClass();
			}

			protected internal PublicIdMappingsDataTable(DataTable table) : base(table.TableName) {
				this.InitClass();
			}

			public DataColumn IdColumn { get { return columnId; } }
			public DataColumn OldPublicIdColumn { get { return columnOldPublicId; } }
			public DataColumn NewPublicIdColumn { get { return columnNewPublicId; } }
			public DataColumn CreatedColumn { get { return columnCreated; } }

			[System.ComponentModel.Browsable(false)]
			public int Count {
				get { return this.Rows.Count; }
			}

			public virtual void AddPublicIdMappingsRow(PublicIdMappingsRow row) {
				this.Rows.Add(row);
			}

			public PublicIdMappingsRow NewPublicIdMappingsRow() {
				return (PublicIdMappingsRow)this.NewRow();
			}

			public PublicIdMappingsRow FindById(int id) {
				return (PublicIdMappingsRow)this.Rows.Find(id);
			}

			public System.Collections.IEnumerator GetEnumerator() {
				return this.Rows.GetEnumerator();
			}

			internal void InitVars() {
				columnId = Columns["Id"];
				columnOldPublicId = Columns["OldPublicId"];
				columnNewPublicId = Columns["NewPublicId"];
				columnCreated = Columns["Created"];
			}

			private void InitClass() {
				columnId = Columns.Add("Id", typeof(int));
				columnOldPublicId = Columns.Add("OldPublicId", typeof(string));
				columnNewPublicId = Columns.Add("NewPublicId", typeof(string));
				columnCreated = Columns.Add("Created", typeof(DateTime));
				PrimaryKey = new DataColumn[] {columnId};
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
				return new PublicIdMappingsRow(builder);
			}

			protected override Type GetRowType() {
				return typeof(PublicIdMappingsRow);
			}
		}

		[Serializable]
		public partial class MissingRowsDataTable : DataTable, System.Collections.IEnumerable {

			/// <summary>
			/// Id defaults to -1; Needs, Has and ObjectType are ints with no null tests.
			/// </summary>
			private DataColumn columnId;
			private DataColumn columnPublicId;
			private DataColumn columnNeeds;
			private DataColumn columnHas;
			private DataColumn columnObjectType;

			public MissingRowsDataTable() : base("MissingRows") {
				this.InitClass();
			}

			protected internal MissingRowsDataTable(DataTable table) : base(table.TableName) {
				this.InitClass();
			}

			public DataColumn IdColumn { get { return columnId; } }
			public DataColumn PublicIdColumn { get { return columnPublicId; } }
			public DataColumn NeedsColumn { get { return columnNeeds; } }
			public DataColumn HasColumn { get { return columnHas; } }
			public DataColumn ObjectTypeColumn { get { return columnObjectType; } }

			[System.ComponentModel.Browsable(false)]
			public int Count {
				get { return this.Rows.Count; }
			}

			/// <summary>
			/// Adds a prepared row; the overload below builds one from values.
			/// </summary>
			public virtual void AddMissingRow(MissingRow row) {
				this.Rows.Add(row);
			}

			public MissingRow NewMissingRow() {
				return (MissingRow)this.NewRow();
			}

			/// <summary>
			/// ItemArray assigns by position in the column order Id, PublicId, Needs, Has,
			/// ObjectType, so the parameters must keep that order. Example: AddMissingRow(5, p, 2,
			/// 1, 3) gives Id 5, PublicId p, Needs 2, Has 1 and ObjectType 3. An Id already in the
			/// table makes Rows.Add throw ConstraintException, and the new row stays detached.
			/// </summary>
			public MissingRow AddMissingRow(int id, string publicId, int needs, int has, int objectType) {
				MissingRow row = NewMissingRow();
				row.ItemArray = new object[] { id, publicId, needs, has, objectType };
				this.Rows.Add(row);
				return row;
			}

			public MissingRow FindById(int id) {
				return (MissingRow)this.Rows.Find(id);
			}

			public System.Collections.IEnumerator GetEnumerator() {
				return this.Rows.GetEnumerator();
			}

			internal void InitVars() {
				columnId = Columns["Id"];
				columnPublicId = Columns["PublicId"];
				columnNeeds = Columns["Needs"];
				columnHas = Columns["Has"];
				columnObjectType = Columns["ObjectType"];
			}

			private void InitClass() {
				columnId = Columns.Add("Id", typeof(int));
				columnPublicId = Columns.Add("PublicId", typeof(string));
				columnNeeds = Columns.Add("Needs", typeof(int));
				columnHas = Columns.Add("Has", typeof(int));
				columnObjectType = Columns.Add("ObjectType", typeof(int));
				columnId.DefaultValue = -1;
				PrimaryKey = new DataColumn[] {columnId};
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
				return new MissingRow(builder);
			}

			protected override Type GetRowType() {
				return typeof(MissingRow);
			}
		}

		public partial class ActivityBase : DataRow {

			/// <summary>
			/// The row's own table, cast once; the cast holds because only
			/// ActivityBasesDataTable.NewRowFromBuilder creates ActivityBase rows.
			/// </summary>
			private ActivityBasesDataTable table;

			protected internal ActivityBase(DataRowBuilder rb) : base(rb) {
				this.table = (ActivityBasesDataTable)this.Table;
			}

			/// <summary>
			/// Getters go through Value, so an unset DateTime or int throws; setters write the
			/// column directly, which on an attached row raises the table's change callbacks.
			/// </summary>
			public int Id { get { return (int)Value(this, table.IdColumn); } set { this[table.IdColumn] = value; } }
			public DateTime Created { get { return (DateTime)Value(this, table.CreatedColumn); } set { this[table.CreatedColumn] = value; } }
			public DateTime Modified { get { return (DateTime)Value(this, table.ModifiedColumn); } set { this[table.ModifiedColumn] = value; } }
			public int Sharing { get { return (int)Value(this, table.SharingColumn); } set { this[table.SharingColumn] = value; } }
			public DateTime DueDate { get { return (DateTime)Value(this, table.DueDateColumn); } set { this[table.DueDateColumn] = value; } }
			/// <summary>
			/// Requestor is virtual; IsRequestorNull reads the column itself, so overriding the
			/// property does not change what the null test reports.
			/// </summary>
			public virtual int Requestor { get { return (int)Value(this, table.RequestorColumn); } set { this[table.RequestorColumn] = value; } }
			public int NotificationLevel { get { return (int)Value(this, table.NotificationLevelColumn); } set { this[table.NotificationLevelColumn] = value; } }

			/// <summary>
			/// IsNull reads the stored value without going through Value, so these tests are how to
			/// check a column before a getter that would throw.
			/// </summary>
			public bool IsDueDateNull() { return IsNull(table.DueDateColumn); }
			public void SetDueDateNull() { this[table.DueDateColumn] = DBNull.Value; }
			public bool IsRequestorNull() { return IsNull(table.RequestorColumn); }

			/// <summary>
			/// Child link rows by relation name, or an empty array when there are none; the array
			/// cast holds because ActivitiesNotesDataTable's GetRowType is ActivitiesNotesLink.
			/// </summary>
			public ActivitiesNotesLink[] GetActivitiesNotes() {
				return (ActivitiesNotesLink[])this.GetChildRows(this.Table.ChildRelations["ActivitiesNotes_ActivityBaseIdFK"]);
			}

			public ActivitiesShare[] GetActivitiesShares() {
				return (ActivitiesShare[])this.GetChildRows(this.Table.ChildRelations["ActivitiesShares_ActBaseIdFK"]);
			}

			/// <summary>
			/// Every Activity whose ActivityBaseId equals this row's Id.
			/// </summary>
			public Activity[] GetActivities() {
				return (Activity[])this.GetChildRows(this.Table.ChildRelations["ActivityBasesActivities"]);
			}
		}

		public partial class Activity : DataRow {

			private ActivitiesDataTable table;

			protected internal Activity(DataRowBuilder rb) : base(rb) {
				this.table = (ActivitiesDataTable)this.Table;
			}

			public int Id { get { return (int)Value(this, table.IdColumn); } set { this[table.IdColumn] = value; } }
			/// <summary>
			/// ActivityBaseId is virtual, but the ActivityBase property below goes through the
			/// relation, which reads the column and not this getter.
			/// </summary>
			public virtual int ActivityBaseId { get { return (int)Value(this, table.ActivityBaseIdColumn); } set { this[table.ActivityBaseIdColumn] = value; } }
			public int LocalId { get { return (int)Value(this, table.LocalIdColumn); } set { this[table.LocalIdColumn] = value; } }
			public string Name { get { return (string)Value(this, table.NameColumn); } set { this[table.NameColumn] = value; } }
			public int Importance { get { return (int)Value(this, table.ImportanceColumn); } set { this[table.ImportanceColumn] = value; } }
			public int OnMyPlate { get { return (int)Value(this, table.OnMyPlateColumn); } set { this[table.OnMyPlateColumn] = value; } }
			public DateTime OnMyPlateDate { get { return (DateTime)Value(this, table.OnMyPlateDateColumn); } set { this[table.OnMyPlateDateColumn] = value; } }
			public DateTime DatePlateStarted { get { return (DateTime)Value(this, table.DatePlateStartedColumn); } set { this[table.DatePlateStartedColumn] = value; } }
			public DateTime DueDate { get { return (DateTime)Value(this, table.DueDateColumn); } set { this[table.DueDateColumn] = value; } }
			public DateTime CompletionDate { get { return (DateTime)Value(this, table.CompletionDateColumn); } set { this[table.CompletionDateColumn] = value; } }
			public int Status { get { return (int)Value(this, table.StatusColumn); } set { this[table.StatusColumn] = value; } }
			public string Comment { get { return (string)Value(this, table.CommentColumn); } set { this[table.CommentColumn] = value; } }
			public string WhereWith { get { return (string)Value(this, table.WhereWithColumn); } set { this[table.WhereWithColumn] = value; } }
			public DateTime Created { get { return (DateTime)Value(this, table.CreatedColumn); } set { this[table.CreatedColumn] = value; } }
			public DateTime Modified { get { return (DateTime)Value(this, table.ModifiedColumn); } set { this[table.ModifiedColumn] = value; } }
			public virtual int Owner { get { return (int)Value(this, table.OwnerColumn); } set { this[table.OwnerColumn] = value; } }
			public virtual int OriginalId { get { return (int)Value(this, table.OriginalIdColumn); } set { this[table.OriginalIdColumn] = value; } }
			public virtual int FYISource { get { return (int)Value(this, table.FYISourceColumn); } set { this[table.FYISourceColumn] = value; } }
			public bool Tentative { get { return (bool)Value(this, table.TentativeColumn); } set { this[table.TentativeColumn] = value; } }
			public int Review { get { return (int)Value(this, table.ReviewColumn); } set { this[table.ReviewColumn] = value; } }
			public int OwnerRole { get { return (int)Value(this, table.OwnerRoleColumn); } set { this[table.OwnerRoleColumn] = value; } }
			public int LinkedNotes { get { return (int)Value(this, table.LinkedNotesColumn); } set { this[table.LinkedNotesColumn] = value; } }
			public virtual int Requestor { get { return (int)Value(this, table.RequestorColumn); } set { this[table.RequestorColumn] = value; } }
			public int NumContributors { get { return (int)Value(this, table.NumContributorsColumn); } set { this[table.NumContributorsColumn] = value; } }
			public int NumOutstandingContributors { get { return (int)Value(this, table.NumOutstandingContributorsColumn); } set { this[table.NumOutstandingContributorsColumn] = value; } }
			public string OwnerName { get { return (string)Value(this, table.OwnerNameColumn); } set { this[table.OwnerNameColumn] = value; } }
			public string RequestorName { get { return (string)Value(this, table.RequestorNameColumn); } set { this[table.RequestorNameColumn] = value; } }
			public string FYISourceName { get { return (string)Value(this, table.FYISourceNameColumn); } set { this[table.FYISourceNameColumn] = value; } }
			public int TBDFilteredIn { get { return (int)Value(this, table.TBDFilteredInColumn); } set { this[table.TBDFilteredInColumn] = value; } }

			/// <summary>
			/// Null tests exist only for these columns; Importance, Status, Tentative and
			/// LinkedNotes, among others, have none and throw when unset.
			/// </summary>
			public bool IsActivityBaseIdNull() { return IsNull(table.ActivityBaseIdColumn); }
			public bool IsOnMyPlateDateNull() { return IsNull(table.OnMyPlateDateColumn); }
			public void SetOnMyPlateDateNull() { this[table.OnMyPlateDateColumn] = DBNull.Value; }
			/// <summary>
			/// DatePlateStarted can be cleared here; its null state is read with IsNull on
			/// DatePlateStartedColumn, as the class has no test of its own for it.
			/// </summary>
			public void SetDatePlateStartedNull() { this[table.DatePlateStartedColumn] = DBNull.Value; }
			public bool IsDueDateNull() { return IsNull(table.DueDateColumn); }
			public void SetDueDateNull() { this[table.DueDateColumn] = DBNull.Value; }
			public bool IsCompletionDateNull() { return IsNull(table.CompletionDateColumn); }
			public void SetCompletionDateNull() { this[table.CompletionDateColumn] = DBNull.Value; }
			public bool IsOwnerNull() { return IsNull(table.OwnerColumn); }
			public bool IsOriginalIdNull() { return IsNull(table.OriginalIdColumn); }
			public void SetOriginalIdNull() { this[table.OriginalIdColumn] = DBNull.Value; }
			public bool IsFYISourceNull() { return IsNull(table.FYISourceColumn); }
			public void SetFYISourceNull() { this[table.FYISourceColumn] = DBNull.Value; }
			public bool IsRequestorNull() { return IsNull(table.RequestorColumn); }

			/// <summary>
			/// Reads the parent through ActivityBasesActivities. Because the relation creates no
			/// constraints, this is null when no loaded ActivityBase has the ActivityBaseId.
			/// Setting it copies the parent's Id into ActivityBaseId, and setting null clears that
			/// column to DBNull.
			/// </summary>
			public ActivityBase ActivityBase {
				get { return (ActivityBase)this.GetParentRow(this.Table.ParentRelations["ActivityBasesActivities"]); }
				set { this.SetParentRow(value, this.Table.ParentRelations["ActivityBasesActivities"]); }
			}
		}

		public partial class Note : DataRow {

			private NotesDataTable table;

			protected internal Note(DataRowBuilder rb) : base(rb) {
				this.table = (NotesDataTable)this.Table;
			}

			/// <summary>
			/// Id is the key; setting it on an attached row to an Id already in use throws
			/// ConstraintException.
			/// </summary>
			public int Id { get { return (int)Value(this, table.IdColumn); } set { this[table.IdColumn] = value; } }
			/// <summary>
			/// Contents is virtual; NotesGrid shows and edits it in place through its Contents grid
			/// column.
			/// </summary>
			public virtual string Contents { get { return (string)Value(this, table.ContentsColumn); } set { this[table.ContentsColumn] = value; } }
			public int Owner { get { return (int)Value(this, table.OwnerColumn); } set { this[table.OwnerColumn] = value; } }
			public DateTime Created { get { return (DateTime)Value(this, table.CreatedColumn); } set { this[table.CreatedColumn] = value; } }
			public DateTime Modified { get { return (DateTime)Value(this, table.ModifiedColumn); } set { this[table.ModifiedColumn] = value; } }
			public int UIHeight { get { return (int)Value(this, table.UIHeightColumn); } set { this[table.UIHeightColumn] = value; } }
			public int Privacy { get { return (int)Value(this, table.PrivacyColumn); } set { this[table.PrivacyColumn] = value; } }
			public string OwnerName { get { return (string)Value(this, table.OwnerNameColumn); } set { this[table.OwnerNameColumn] = value; } }
			public int AttachmentCount { get { return (int)Value(this, table.AttachmentCountColumn); } set { this[table.AttachmentCountColumn] = value; } }

			/// <summary>
			/// Owner is the only Note column with a null test.
			/// </summary>
			public bool IsOwnerNull() { return IsNull(table.OwnerColumn); }

			/// <summary>
			/// Each returned link names one activity base this note is linked to; the array is
			/// empty when the note has no links.
			/// </summary>
			public ActivitiesNotesLink[] GetActivitiesNotes() {
				return (ActivitiesNotesLink[])this.GetChildRows(this.Table.ChildRelations["ActivitiesNotes_NoteIdFK"]);
			}

			public NotesShare[] GetNotesShares() {
				return (NotesShare[])this.GetChildRows(this.Table.ChildRelations["NotesShares_NoteIdFK"]);
			}

			/// <summary>
			/// Attachments whose NoteId equals this note's Id.
			/// </summary>
			public NoteAttachment[] GetNoteAttachments() {
				return (NoteAttachment[])this.GetChildRows(this.Table.ChildRelations["NoteAttachments_NoteIdFK"]);
			}
		}

		public partial class Contact : DataRow {

			private ContactsDataTable table;

			protected internal Contact(DataRowBuilder rb) : base(rb) {
				this.table = (ContactsDataTable)this.Table;
			}

			public int Id { get { return (int)Value(this, table.IdColumn); } set { this[table.IdColumn] = value; } }
			public string Alias { get { return (string)Value(this, table.AliasColumn); } set { this[table.AliasColumn] = value; } }
			public string FirstName { get { return (string)Value(this, table.FirstNameColumn); } set { this[table.FirstNameColumn] = value; } }
			public string LastName { get { return (string)Value(this, table.LastNameColumn); } set { this[table.LastNameColumn] = value; } }
			public string Email { get { return (string)Value(this, table.EmailColumn); } set { this[table.EmailColumn] = value; } }
			public int Validated { get { return (int)Value(this, table.ValidatedColumn); } set { this[table.ValidatedColumn] = value; } }
			public DateTime Created { get { return (DateTime)Value(this, table.CreatedColumn); } set { this[table.CreatedColumn] = value; } }
			public DateTime Modified { get { return (DateTime)Value(this, table.ModifiedColumn); } set { this[table.ModifiedColumn] = value; } }
			public int NotificationLevel { get { return (int)Value(this, table.NotificationLevelColumn); } set { this[table.NotificationLevelColumn] = value; } }
			public string Invitation { get { return (string)Value(this, table.InvitationColumn); } set { this[table.InvitationColumn] = value; } }

			/// <summary>
			/// Invitation is the only Contact column with a null test; as a string it reads as
			/// empty when unset, so IsInvitationNull is the way to see DBNull.
			/// </summary>
			public bool IsInvitationNull() { return IsNull(table.InvitationColumn); }
			public void SetInvitationNull() { this[table.InvitationColumn] = DBNull.Value; }

			public ActivitiesShare[] GetActivitiesShares() {
				return (ActivitiesShare[])this.GetChildRows(this.Table.ChildRelations["ActivitiesShares_ContactIdFK"]);
			}

			public NotesShare[] GetNotesShares() {
				return (NotesShare[])this.GetChildRows(this.Table.ChildRelations["NotesShares_ContactIdFK"]);
			}

			/// <summary>
			/// This contact's email rows through Contacts_Emails_FK.
			/// </summary>
			public EmailsRow[] GetEmailsRows() {
				return (EmailsRow[])this.GetChildRows(this.Table.ChildRelations["Contacts_Emails_FK"]);
			}
		}

		public partial class ActivitiesNotesLink : DataRow {

			private ActivitiesNotesDataTable table;

			protected internal ActivitiesNotesLink(DataRowBuilder rb) : base(rb) {
				this.table = (ActivitiesNotesDataTable)this.Table;
			}

			public int Id { get { return (int)Value(this, table.IdColumn); } set { this[table.IdColumn] = value; } }
			public int ActivityBaseId { get { return (int)Value(this, table.ActivityBaseIdColumn); } set { this[table.ActivityBaseIdColumn] = value; } }
			public int NoteId { get { return (int)Value(this, table.NoteIdColumn); } set { this[table.NoteIdColumn] = value; } }
			public DateTime Created { get { return (DateTime)Value(this, table.CreatedColumn); } set { this[table.CreatedColumn] = value; } }
			public DateTime Modified { get { return (DateTime)Value(this, table.ModifiedColumn); } set { this[table.ModifiedColumn] = value; } }

			/// <summary>
			/// ActivityBaseId is the only link column with a null test; a link without it has no
			/// parent base.
			/// </summary>
			public bool IsActivityBaseIdNull() { return IsNull(table.ActivityBaseIdColumn); }

			/// <summary>
			/// Null when the base is not loaded or ActivityBaseId is DBNull; setting a base copies
			/// its Id into ActivityBaseId.
			/// </summary>
			public ActivityBase ActivityBase {
				get { return (ActivityBase)this.GetParentRow(this.Table.ParentRelations["ActivitiesNotes_ActivityBaseIdFK"]); }
				set { this.SetParentRow(value, this.Table.ParentRelations["ActivitiesNotes_ActivityBaseIdFK"]); }
			}

			/// <summary>
			/// Setting Note copies the note's Id into NoteId; getting it returns null for a note
			/// that is not in Notes.
			/// </summary>
			public Note Note {
				get { return (Note)this.GetParentRow(this.Table.ParentRelations["ActivitiesNotes_NoteIdFK"]); }
				set { this.SetParentRow(value, this.Table.ParentRelations["ActivitiesNotes_NoteIdFK"]); }
			}
		}

		public partial class ActivitiesShare : DataRow {

			private ActivitiesSharesDataTable table;

			protected internal ActivitiesShare(DataRowBuilder rb) : base(rb) {
				this.table = (ActivitiesSharesDataTable)this.Table;
			}

			public int Id { get { return (int)Value(this, table.IdColumn); } set { this[table.IdColumn] = value; } }
			public int ActivityBaseId { get { return (int)Value(this, table.ActivityBaseIdColumn); } set { this[table.ActivityBaseIdColumn] = value; } }
			public int ContactId { get { return (int)Value(this, table.ContactIdColumn); } set { this[table.ContactIdColumn] = value; } }
			public int RoleType { get { return (int)Value(this, table.RoleTypeColumn); } set { this[table.RoleTypeColumn] = value; } }
			public DateTime Created { get { return (DateTime)Value(this, table.CreatedColumn); } set { this[table.CreatedColumn] = value; } }
			public DateTime Modified { get { return (DateTime)Value(this, table.ModifiedColumn); } set { this[table.ModifiedColumn] = value; } }
			public int Acceptance { get { return (int)Value(this, table.AcceptanceColumn); } set { this[table.AcceptanceColumn] = value; } }
			public int Sharer { get { return (int)Value(this, table.SharerColumn); } set { this[table.SharerColumn] = value; } }

			/// <summary>
			/// Only ActivityBaseId and RoleType have null tests; ContactId, Acceptance and Sharer
			/// throw when unset.
			/// </summary>
			public bool IsActivityBaseIdNull() { return IsNull(table.ActivityBaseIdColumn); }
			public bool IsRoleTypeNull() { return IsNull(table.RoleTypeColumn); }

			public ActivityBase ActivityBase {
				get { return (ActivityBase)this.GetParentRow(this.Table.ParentRelations["ActivitiesShares_ActBaseIdFK"]); }
				set { this.SetParentRow(value, this.Table.ParentRelations["ActivitiesShares_ActBaseIdFK"]); }
			}

			/// <summary>
			/// The contact this share is with, or null when ContactId matches no loaded contact.
			/// </summary>
			public Contact Contact {
				get { return (Contact)this.GetParentRow(this.Table.ParentRelations["ActivitiesShares_ContactIdFK"]); }
				set { this.SetParentRow(value, this.Table.ParentRelations["ActivitiesShares_ContactIdFK"]); }
			}
		}

		public partial class NotesShare : DataRow {

			private NotesSharesDataTable table;

			protected internal NotesShare(DataRowBuilder rb) : base(rb) {
				this.table = (NotesSharesDataTable)this.Table;
			}

			public int Id { get { return (int)Value(this, table.IdColumn); } set { this[table.IdColumn] = value; } }
			public int NoteId { get { return (int)Value(this, table.NoteIdColumn); } set { this[table.NoteIdColumn] = value; } }
			public int ContactId { get { return (int)Value(this, table.ContactIdColumn); } set { this[table.ContactIdColumn] = value; } }
			public DateTime Created { get { return (DateTime)Value(this, table.CreatedColumn); } set { this[table.CreatedColumn] = value; } }
			public DateTime Modified { get { return (DateTime)Value(this, table.ModifiedColumn); } set { this[table.ModifiedColumn] = value; } }


			/// <summary>
			/// The note and contact this share joins, both through unconstrained relations, so
			/// either can come back null.
			/// </summary>
			public Note Note {
				get { return (Note)this.GetParentRow(this.Table.ParentRelations["NotesShares_NoteIdFK"]); }
				set { this.SetParentRow(value, this.Table.ParentRelations["NotesShares_NoteIdFK"]); }
			}

			public Contact Contact {
				get { return (Contact)this.GetParentRow(this.Table.ParentRelations["NotesShares_ContactIdFK"]); }
				set { this.SetParentRow(value, this.Table.ParentRelations["NotesShares_ContactIdFK"]); }
			}
		}

		public partial class ActivitiesRelation : DataRow {

			private ActivitiesRelationsDataTable table;

			protected internal ActivitiesRelation(DataRowBuilder rb) : base(rb) {
				this.table = (ActivitiesRelationsDataTable)this.Table;
			}

			public int Id { get { return (int)Value(this, table.IdColumn); } set { this[table.IdColumn] = value; } }
			public int ActivityId { get { return (int)Value(this, table.ActivityIdColumn); } set { this[table.ActivityIdColumn] = value; } }
			/// <summary>
			/// These id columns are virtual so a derived row can override them; the null tests and
			/// setters below read and write the columns directly.
			/// </summary>
			public virtual int ParentId { get { return (int)Value(this, table.ParentIdColumn); } set { this[table.ParentIdColumn] = value; } }
			public virtual int NextPeerId { get { return (int)Value(this, table.NextPeerIdColumn); } set { this[table.NextPeerIdColumn] = value; } }
			public virtual int FirstChildId { get { return (int)Value(this, table.FirstChildIdColumn); } set { this[table.FirstChildIdColumn] = value; } }
			public virtual int Owner { get { return (int)Value(this, table.OwnerColumn); } set { this[table.OwnerColumn] = value; } }
			public virtual int SharedTo { get { return (int)Value(this, table.SharedToColumn); } set { this[table.SharedToColumn] = value; } }
			public DateTime Created { get { return (DateTime)Value(this, table.CreatedColumn); } set { this[table.CreatedColumn] = value; } }
			public DateTime Modified { get { return (DateTime)Value(this, table.ModifiedColumn); } set { this[table.ModifiedColumn] = value; } }

			/// <summary>
			/// Each id column except Owner can be tested and cleared; Owner can only be tested.
			/// </summary>
			public bool IsParentIdNull() { return IsNull(table.ParentIdColumn); }
			public void SetParentIdNull() { this[table.ParentIdColumn] = DBNull.Value; }
			public bool IsNextPeerIdNull() { return IsNull(table.NextPeerIdColumn); }
			public void SetNextPeerIdNull() { this[table.NextPeerIdColumn] = DBNull.Value; }
			public bool IsFirstChildIdNull() { return IsNull(table.FirstChildIdColumn); }
			public void SetFirstChildIdNull() { this[table.FirstChildIdColumn] = DBNull.Value; }
			public bool IsOwnerNull() { return IsNull(table.OwnerColumn); }
			public bool IsSharedToNull() { return IsNull(table.SharedToColumn); }
			public void SetSharedToNull() { this[table.SharedToColumn] = DBNull.Value; }
		}

		public partial class NoteAttachment : DataRow {

			private NoteAttachmentsDataTable table;

			protected internal NoteAttachment(DataRowBuilder rb) : base(rb) {
				this.table = (NoteAttachmentsDataTable)this.Table;
			}

			public int Id { get { return (int)Value(this, table.IdColumn); } set { this[table.IdColumn] = value; } }
			public int NoteId { get { return (int)Value(this, table.NoteIdColumn); } set { this[table.NoteIdColumn] = value; } }
			public DateTime Created { get { return (DateTime)Value(this, table.CreatedColumn); } set { this[table.CreatedColumn] = value; } }
			public DateTime Modified { get { return (DateTime)Value(this, table.ModifiedColumn); } set { this[table.ModifiedColumn] = value; } }
			public int AttachmentType { get { return (int)Value(this, table.AttachmentTypeColumn); } set { this[table.AttachmentTypeColumn] = value; } }
			public string Name { get { return (string)Value(this, table.NameColumn); } set { this[table.NameColumn] = value; } }
			public string Description { get { return (string)Value(this, table.DescriptionColumn); } set { this[table.DescriptionColumn] = value; } }
			public string Address { get { return (string)Value(this, table.AddressColumn); } set { this[table.AddressColumn] = value; } }

			/// <summary>
			/// Description is the one attachment column with a null test; its getter reads as empty
			/// either way.
			/// </summary>
			public bool IsDescriptionNull() { return IsNull(table.DescriptionColumn); }

			/// <summary>
			/// The parent note through NoteAttachments_NoteIdFK; setting it copies the note's Id
			/// into NoteId.
			/// </summary>
			public Note Note {
				get { return (Note)this.GetParentRow(this.Table.ParentRelations["NoteAttachments_NoteIdFK"]); }
				set { this.SetParentRow(value, this.Table.ParentRelations["NoteAttachments_NoteIdFK"]); }
			}
		}

		public partial class Setting : DataRow {

			private SettingsDataTable table;

			protected internal Setting(DataRowBuilder rb) : base(rb) {
				this.table = (SettingsDataTable)this.Table;
			}

			/// <summary>
			/// SettingsName is the key; changing it on an attached row to a name already in use
			/// throws ConstraintException.
			/// </summary>
			public string SettingsName { get { return (string)Value(this, table.SettingsNameColumn); } set { this[table.SettingsNameColumn] = value; } }
			public string StringValue { get { return (string)Value(this, table.StringValueColumn); } set { this[table.StringValueColumn] = value; } }
			public int IntValue { get { return (int)Value(this, table.IntValueColumn); } set { this[table.IntValueColumn] = value; } }

			/// <summary>
			/// StringValue reads as empty when DBNull, so IsStringValueNull tells an unset setting
			/// from an empty one; IntValue throws when DBNull, so IsIntValueNull must come first.
			/// </summary>
			public bool IsStringValueNull() { return IsNull(table.StringValueColumn); }
			public bool IsIntValueNull() { return IsNull(table.IntValueColumn); }
		}

		public partial class OutlookSync : DataRow {

			private OutlookSyncsDataTable table;

			protected internal OutlookSync(DataRowBuilder rb) : base(rb) {
				this.table = (OutlookSyncsDataTable)this.Table;
			}

			/// <summary>
			/// Id, EntryId and HashEntryId are virtual and the others are not; none has a null
			/// test, so all must be set before they are read.
			/// </summary>
			public virtual int Id { get { return (int)Value(this, table.IdColumn); } set { this[table.IdColumn] = value; } }
			public int ActivityId { get { return (int)Value(this, table.ActivityIdColumn); } set { this[table.ActivityIdColumn] = value; } }
			public virtual byte[] EntryId { get { return (byte[])Value(this, table.EntryIdColumn); } set { this[table.EntryIdColumn] = value; } }
			public virtual int HashEntryId { get { return (int)Value(this, table.HashEntryIdColumn); } set { this[table.HashEntryIdColumn] = value; } }
			public string SyncHash { get { return (string)Value(this, table.SyncHashColumn); } set { this[table.SyncHashColumn] = value; } }
			public DateTime LastSyncTime { get { return (DateTime)Value(this, table.LastSyncTimeColumn); } set { this[table.LastSyncTimeColumn] = value; } }

		}

		public partial class AppLogEntry : DataRow {

			private AppLogEntriesDataTable table;

			protected internal AppLogEntry(DataRowBuilder rb) : base(rb) {
				this.table = (AppLogEntriesDataTable)this.Table;
			}

			public int Id { get { return (int)Value(this, table.IdColumn); } set { this[table.IdColumn] = value; } }
			public DateTime Created { get { return (DateTime)Value(this, table.CreatedColumn); } set { this[table.CreatedColumn] = value; } }
			public int ObjectType { get { return (int)Value(this, table.ObjectTypeColumn); } set { this[table.ObjectTypeColumn] = value; } }
			public int ObjectId { get { return (int)Value(this, table.ObjectIdColumn); } set { this[table.ObjectIdColumn] = value; } }
			public int ActionType { get { return (int)Value(this, table.ActionTypeColumn); } set { this[table.ActionTypeColumn] = value; } }
			public int ContactId { get { return (int)Value(this, table.ContactIdColumn); } set { this[table.ContactIdColumn] = value; } }
			public DateTime SharedOutTime { get { return (DateTime)Value(this, table.SharedOutTimeColumn); } set { this[table.SharedOutTimeColumn] = value; } }
			public string Description { get { return (string)Value(this, table.DescriptionColumn); } set { this[table.DescriptionColumn] = value; } }
			public int ContainerId { get { return (int)Value(this, table.ContainerIdColumn); } set { this[table.ContainerIdColumn] = value; } }
			public int NotificationType { get { return (int)Value(this, table.NotificationTypeColumn); } set { this[table.NotificationTypeColumn] = value; } }
			public int NotificationStatus { get { return (int)Value(this, table.NotificationStatusColumn); } set { this[table.NotificationStatusColumn] = value; } }
			public string NotificationMessage { get { return (string)Value(this, table.NotificationMessageColumn); } set { this[table.NotificationMessageColumn] = value; } }
			public DateTime NotificationSnoozed { get { return (DateTime)Value(this, table.NotificationSnoozedColumn); } set { this[table.NotificationSnoozedColumn] = value; } }
			public int NotificationCategory { get { return (int)Value(this, table.NotificationCategoryColumn); } set { this[table.NotificationCategoryColumn] = value; } }

			/// <summary>
			/// Only SharedOutTime and Description have null tests, and only SharedOutTime can be
			/// cleared.
			/// </summary>
			public bool IsSharedOutTimeNull() { return IsNull(table.SharedOutTimeColumn); }
			public void SetSharedOutTimeNull() { this[table.SharedOutTimeColumn] = DBNull.Value; }
			public bool IsDescriptionNull() { return IsNull(table.DescriptionColumn); }
		}

		public partial class AppLogFieldEntry : DataRow {

			private AppLogFieldEntriesDataTable table;

			protected internal AppLogFieldEntry(DataRowBuilder rb) : base(rb) {
				this.table = (AppLogFieldEntriesDataTable)this.Table;
			}

			/// <summary>
			/// The properties keep the FE_ prefix of their columns.
			/// </summary>
			public int FE_Id { get { return (int)Value(this, table.FE_IdColumn); } set { this[table.FE_IdColumn] = value; } }
			public DateTime FE_Created { get { return (DateTime)Value(this, table.FE_CreatedColumn); } set { this[table.FE_CreatedColumn] = value; } }
			public int FE_EntryId { get { return (int)Value(this, table.FE_EntryIdColumn); } set { this[table.FE_EntryIdColumn] = value; } }
			public int FE_ObjectId { get { return (int)Value(this, table.FE_ObjectIdColumn); } set { this[table.FE_ObjectIdColumn] = value; } }
			public string FE_FieldName { get { return (string)Value(this, table.FE_FieldNameColumn); } set { this[table.FE_FieldNameColumn] = value; } }
			public string FE_ValueBefore { get { return (string)Value(this, table.FE_ValueBeforeColumn); } set { this[table.FE_ValueBeforeColumn] = value; } }
			public string FE_ValueAfter { get { return (string)Value(this, table.FE_ValueAfterColumn); } set { this[table.FE_ValueAfterColumn] = value; } }

		}

		public partial class RolesEnumRow : DataRow {

			private RolesEnumDataTable table;

			protected internal RolesEnumRow(DataRowBuilder rb) : base(rb) {
				this.table = (RolesEnumDataTable)this.Table;
			}

			/// <summary>
			/// RoleName reads as empty when unset; Id always has a value once the row is in the
			/// table, since the key forbids DBNull.
			/// </summary>
			public int Id { get { return (int)Value(this, table.IdColumn); } set { this[table.IdColumn] = value; } }
			public string RoleName { get { return (string)Value(this, table.RoleNameColumn); } set { this[table.RoleNameColumn] = value; } }

		}

		public partial class ShareChange : DataRow {

			private ShareChangesDataTable table;

			protected internal ShareChange(DataRowBuilder rb) : base(rb) {
				this.table = (ShareChangesDataTable)this.Table;
			}

			public int Id { get { return (int)Value(this, table.IdColumn); } set { this[table.IdColumn] = value; } }
			public int ActivityBaseId { get { return (int)Value(this, table.ActivityBaseIdColumn); } set { this[table.ActivityBaseIdColumn] = value; } }
			public int SenderContact { get { return (int)Value(this, table.SenderContactColumn); } set { this[table.SenderContactColumn] = value; } }
			public int DestinationContact { get { return (int)Value(this, table.DestinationContactColumn); } set { this[table.DestinationContactColumn] = value; } }
			public int ActionType { get { return (int)Value(this, table.ActionTypeColumn); } set { this[table.ActionTypeColumn] = value; } }
			public int RoleType { get { return (int)Value(this, table.RoleTypeColumn); } set { this[table.RoleTypeColumn] = value; } }
			public int PreviousRole { get { return (int)Value(this, table.PreviousRoleColumn); } set { this[table.PreviousRoleColumn] = value; } }
			public DateTime Created { get { return (DateTime)Value(this, table.CreatedColumn); } set { this[table.CreatedColumn] = value; } }
			public DateTime Modified { get { return (DateTime)Value(this, table.ModifiedColumn); } set { this[table.ModifiedColumn] = value; } }
			public int Acceptance { get { return (int)Value(this, table.AcceptanceColumn); } set { this[table.AcceptanceColumn] = value; } }
			public int ShareId { get { return (int)Value(this, table.ShareIdColumn); } set { this[table.ShareIdColumn] = value; } }

			/// <summary>
			/// These four columns have null tests; the remaining int and date columns throw when
			/// unset.
			/// </summary>
			public bool IsActivityBaseIdNull() { return IsNull(table.ActivityBaseIdColumn); }
			public bool IsDestinationContactNull() { return IsNull(table.DestinationContactColumn); }
			public bool IsRoleTypeNull() { return IsNull(table.RoleTypeColumn); }
			public bool IsShareIdNull() { return IsNull(table.ShareIdColumn); }
		}

		public partial class Sync : DataRow {

			private SyncsDataTable table;

			protected internal Sync(DataRowBuilder rb) : base(rb) {
				this.table = (SyncsDataTable)this.Table;
			}

			/// <summary>
			/// Every Sync property throws when its column is unset.
			/// </summary>
			public int Id { get { return (int)Value(this, table.IdColumn); } set { this[table.IdColumn] = value; } }
			public int ObjectId { get { return (int)Value(this, table.ObjectIdColumn); } set { this[table.ObjectIdColumn] = value; } }
			public int ContactId { get { return (int)Value(this, table.ContactIdColumn); } set { this[table.ContactIdColumn] = value; } }
			public int ActionType { get { return (int)Value(this, table.ActionTypeColumn); } set { this[table.ActionTypeColumn] = value; } }
			public int Acceptance { get { return (int)Value(this, table.AcceptanceColumn); } set { this[table.AcceptanceColumn] = value; } }
			public DateTime Created { get { return (DateTime)Value(this, table.CreatedColumn); } set { this[table.CreatedColumn] = value; } }
			public DateTime Modified { get { return (DateTime)Value(this, table.ModifiedColumn); } set { this[table.ModifiedColumn] = value; } }

		}

		public partial class FilterList : DataRow {

			private FilterListsDataTable table;

			protected internal FilterList(DataRowBuilder rb) : base(rb) {
				this.table = (FilterListsDataTable)this.Table;
			}

			public int Id { get { return (int)Value(this, table.IdColumn); } set { this[table.IdColumn] = value; } }
			public string Name { get { return (string)Value(this, table.NameColumn); } set { this[table.NameColumn] = value; } }
			public DateTime Created { get { return (DateTime)Value(this, table.CreatedColumn); } set { this[table.CreatedColumn] = value; } }
			public DateTime Modified { get { return (DateTime)Value(this, table.ModifiedColumn); } set { this[table.ModifiedColumn] = value; } }
			public int DisplayOrder { get { return (int)Value(this, table.DisplayOrderColumn); } set { this[table.DisplayOrderColumn] = value; } }
			public string Contents { get { return (string)Value(this, table.ContentsColumn); } set { this[table.ContentsColumn] = value; } }
			/// <summary>
			/// Visible is a bool read through Value, so an unset value throws instead of reading as
			/// false.
			/// </summary>
			public bool Visible { get { return (bool)Value(this, table.VisibleColumn); } set { this[table.VisibleColumn] = value; } }
			public string Description { get { return (string)Value(this, table.DescriptionColumn); } set { this[table.DescriptionColumn] = value; } }
			public int Code { get { return (int)Value(this, table.CodeColumn); } set { this[table.CodeColumn] = value; } }

			/// <summary>
			/// Only Description and Code have null tests.
			/// </summary>
			public bool IsDescriptionNull() { return IsNull(table.DescriptionColumn); }
			public bool IsCodeNull() { return IsNull(table.CodeColumn); }
		}

		public partial class Ad : DataRow {

			private AdsDataTable table;

			protected internal Ad(DataRowBuilder rb) : base(rb) {
				this.table = (AdsDataTable)this.Table;
			}

			public int Id { get { return (int)Value(this, table.IdColumn); } set { this[table.IdColumn] = value; } }
			public int ObjectId { get { return (int)Value(this, table.ObjectIdColumn); } set { this[table.ObjectIdColumn] = value; } }
			public int ObjectType { get { return (int)Value(this, table.ObjectTypeColumn); } set { this[table.ObjectTypeColumn] = value; } }
			public string Provider { get { return (string)Value(this, table.ProviderColumn); } set { this[table.ProviderColumn] = value; } }
			public string ContentsHash { get { return (string)Value(this, table.ContentsHashColumn); } set { this[table.ContentsHashColumn] = value; } }
			public string Title { get { return (string)Value(this, table.TitleColumn); } set { this[table.TitleColumn] = value; } }
			public string Body { get { return (string)Value(this, table.BodyColumn); } set { this[table.BodyColumn] = value; } }
			public string ServerLink { get { return (string)Value(this, table.ServerLinkColumn); } set { this[table.ServerLinkColumn] = value; } }
			public string RedirectTo { get { return (string)Value(this, table.RedirectToColumn); } set { this[table.RedirectToColumn] = value; } }
			public DateTime Created { get { return (DateTime)Value(this, table.CreatedColumn); } set { this[table.CreatedColumn] = value; } }
			public DateTime ExpirationDate { get { return (DateTime)Value(this, table.ExpirationDateColumn); } set { this[table.ExpirationDateColumn] = value; } }
			/// <summary>
			/// The Impr_ and SOS_ properties are plain ints named after their columns; like every
			/// Ad getter, they throw when unset.
			/// </summary>
			public int Impr_1_9 { get { return (int)Value(this, table.Impr_1_9Column); } set { this[table.Impr_1_9Column] = value; } }
			public int SOS_1_9 { get { return (int)Value(this, table.SOS_1_9Column); } set { this[table.SOS_1_9Column] = value; } }
			public int Impr_10_29 { get { return (int)Value(this, table.Impr_10_29Column); } set { this[table.Impr_10_29Column] = value; } }
			public int SOS_10_29 { get { return (int)Value(this, table.SOS_10_29Column); } set { this[table.SOS_10_29Column] = value; } }
			public int Impr_30_300 { get { return (int)Value(this, table.Impr_30_300Column); } set { this[table.Impr_30_300Column] = value; } }
			public int SOS_30_300 { get { return (int)Value(this, table.SOS_30_300Column); } set { this[table.SOS_30_300Column] = value; } }
			public int Clicks { get { return (int)Value(this, table.ClicksColumn); } set { this[table.ClicksColumn] = value; } }
			public string ClickTimes { get { return (string)Value(this, table.ClickTimesColumn); } set { this[table.ClickTimesColumn] = value; } }
			public int Bookmarks { get { return (int)Value(this, table.BookmarksColumn); } set { this[table.BookmarksColumn] = value; } }
			public string BookmarkTimes { get { return (string)Value(this, table.BookmarkTimesColumn); } set { this[table.BookmarkTimesColumn] = value; } }
			public bool Expired { get { return (bool)Value(this, table.ExpiredColumn); } set { this[table.ExpiredColumn] = value; } }

		}

		public partial class Comm : DataRow {

			private CommsDataTable table;

			protected internal Comm(DataRowBuilder rb) : base(rb) {
				this.table = (CommsDataTable)this.Table;
			}

			/// <summary>
			/// PublicId is the key and is never DBNull on a row in the table.
			/// </summary>
			public string PublicId { get { return (string)Value(this, table.PublicIdColumn); } set { this[table.PublicIdColumn] = value; } }
			public int LocalId { get { return (int)Value(this, table.LocalIdColumn); } set { this[table.LocalIdColumn] = value; } }
			public int SyncState { get { return (int)Value(this, table.SyncStateColumn); } set { this[table.SyncStateColumn] = value; } }
			public int SyncReason { get { return (int)Value(this, table.SyncReasonColumn); } set { this[table.SyncReasonColumn] = value; } }
			public DateTime SyncTime { get { return (DateTime)Value(this, table.SyncTimeColumn); } set { this[table.SyncTimeColumn] = value; } }

			/// <summary>
			/// Only SyncState has a null test; LocalId, SyncReason and SyncTime throw when unset.
			/// </summary>
			public bool IsSyncStateNull() { return IsNull(table.SyncStateColumn); }
		}

		public partial class EmailsRow : DataRow {

			private EmailsDataTable table;

			protected internal EmailsRow(DataRowBuilder rb) : base(rb) {
				this.table = (EmailsDataTable)this.Table;
			}

			public int Id { get { return (int)Value(this, table.IdColumn); } set { this[table.IdColumn] = value; } }
			public int ContactId { get { return (int)Value(this, table.ContactIdColumn); } set { this[table.ContactIdColumn] = value; } }
			public string Email { get { return (string)Value(this, table.EmailColumn); } set { this[table.EmailColumn] = value; } }
			/// <summary>
			/// Code is virtual; IsCodeNull reads the column directly, so it tells DBNull from an
			/// empty Code whatever an override returns.
			/// </summary>
			public virtual string Code { get { return (string)Value(this, table.CodeColumn); } set { this[table.CodeColumn] = value; } }
			public int Status { get { return (int)Value(this, table.StatusColumn); } set { this[table.StatusColumn] = value; } }
			public DateTime Created { get { return (DateTime)Value(this, table.CreatedColumn); } set { this[table.CreatedColumn] = value; } }
			public DateTime Modified { get { return (DateTime)Value(this, table.ModifiedColumn); } set { this[table.ModifiedColumn] = value; } }

			public bool IsCodeNull() { return IsNull(table.CodeColumn); }

			/// <summary>
			/// The parent contact through Contacts_Emails_FK, or null when ContactId matches no
			/// loaded contact; setting it copies the contact's Id into ContactId.
			/// </summary>
			public Contact Contact {
				get { return (Contact)this.GetParentRow(this.Table.ParentRelations["Contacts_Emails_FK"]); }
				set { this.SetParentRow(value, this.Table.ParentRelations["Contacts_Emails_FK"]); }
			}
		}

		public partial class PublicIdMappingsRow : DataRow {

			private PublicIdMappingsDataTable table;

			protected internal PublicIdMappingsRow(DataRowBuilder rb) : base(rb) {
				this.table = (PublicIdMappingsDataTable)this.Table;
			}

			/// <summary>
			/// No null tests: the strings read as empty when unset, while Id and Created throw.
			/// </summary>
			public int Id { get { return (int)Value(this, table.IdColumn); } set { this[table.IdColumn] = value; } }
			public string OldPublicId { get { return (string)Value(this, table.OldPublicIdColumn); } set { this[table.OldPublicIdColumn] = value; } }
			public string NewPublicId { get { return (string)Value(this, table.NewPublicIdColumn); } set { this[table.NewPublicIdColumn] = value; } }
			public DateTime Created { get { return (DateTime)Value(this, table.CreatedColumn); } set { this[table.CreatedColumn] = value; } }

		}

		public partial class MissingRow : DataRow {

			private MissingRowsDataTable table;

			protected internal MissingRow(DataRowBuilder rb) : base(rb) {
				this.table = (MissingRowsDataTable)this.Table;
			}

			/// <summary>
			/// Id starts at -1 from the column default; Needs, Has and ObjectType throw when unset.
			/// </summary>
			public int Id { get { return (int)Value(this, table.IdColumn); } set { this[table.IdColumn] = value; } }
			public string PublicId { get { return (string)Value(this, table.PublicIdColumn); } set { this[table.PublicIdColumn] = value; } }
			public int Needs { get { return (int)Value(this, table.NeedsColumn); } set { this[table.NeedsColumn] = value; } }
			public int Has { get { return (int)Value(this, table.HasColumn); } set { this[table.HasColumn] = value; } }
			public int ObjectType { get { return (int)Value(this, table.ObjectTypeColumn); } set { this[table.ObjectTypeColumn] = value; } }

		}

		/// <summary>
		/// Handlers get the ActivitiesDataTable as sender; the same pattern repeats for the other
		/// tables' events below.
		/// </summary>
		public delegate void ActivityChangeEventHandler(object sender, ActivityChangeEvent e);

		/// <summary>
		/// Holds the row and action given at construction; both are read-only afterwards.
		/// </summary>
		public class ActivityChangeEvent : EventArgs {

			private Activity eventRow;
			private DataRowAction eventAction;

			public ActivityChangeEvent(Activity row, DataRowAction action) {
				this.eventRow = row;
				this.eventAction = action;
			}

			/// <summary>
			/// For ActivityDeleted this row is already Deleted, so only its original version can be
			/// read.
			/// </summary>
			public Activity Row {
				get { return this.eventRow; }
			}

			/// <summary>
			/// The DataRowAction from the DataTable callback, such as Add or Change, or Delete for
			/// the deletion events.
			/// </summary>
			public DataRowAction Action {
				get { return this.eventAction; }
			}
		}

		/// <summary>
		/// Shared by NoteChanged and NoteDeleted.
		/// </summary>
		public delegate void NoteChangeEventHandler(object sender, NoteChangeEvent e);

		public class NoteChangeEvent : EventArgs {

			private Note eventRow;
			private DataRowAction eventAction;

			public NoteChangeEvent(Note row, DataRowAction action) {
				this.eventRow = row;
				this.eventAction = action;
			}

			public Note Row {
				get { return this.eventRow; }
			}

			public DataRowAction Action {
				get { return this.eventAction; }
			}
		}

		/// <summary>
		/// Used only by ContactDeleted.
		/// </summary>
		public delegate void ContactChangeEventHandler(object sender, ContactChangeEvent e);

		public class ContactChangeEvent : EventArgs {

			private Contact eventRow;
			private DataRowAction eventAction;

			public ContactChangeEvent(Contact row, DataRowAction action) {
				this.eventRow = row;
				this.eventAction = action;
			}

			public Contact Row {
				get { return this.eventRow; }
			}

			public DataRowAction Action {
				get { return this.eventAction; }
			}
		}

		/// <summary>
		/// Shared by the link table's Changed and Deleted events.
		/// </summary>
		public delegate void ActivitiesNotesLinkChangeEventHandler(object sender, ActivitiesNotesLinkChangeEvent e);

		public class ActivitiesNotesLinkChangeEvent : EventArgs {

			private ActivitiesNotesLink eventRow;
			private DataRowAction eventAction;

			public ActivitiesNotesLinkChangeEvent(ActivitiesNotesLink row, DataRowAction action) {
				this.eventRow = row;
				this.eventAction = action;
			}

			public ActivitiesNotesLink Row {
				get { return this.eventRow; }
			}

			public DataRowAction Action {
				get { return this.eventAction; }
			}
		}

		/// <summary>
		/// Used only by ActivitiesRelationDeleted.
		/// </summary>
		public delegate void ActivitiesRelationChangeEventHandler(object sender, ActivitiesRelationChangeEvent e);

		public class ActivitiesRelationChangeEvent : EventArgs {

			private ActivitiesRelation eventRow;
			private DataRowAction eventAction;

			public ActivitiesRelationChangeEvent(ActivitiesRelation row, DataRowAction action) {
				this.eventRow = row;
				this.eventAction = action;
			}

			public ActivitiesRelation Row {
				get { return this.eventRow; }
			}

			public DataRowAction Action {
				get { return this.eventAction; }
			}
		}

		/// <summary>
		/// Shared by NoteAttachmentChanged and NoteAttachmentDeleted.
		/// </summary>
		public delegate void NoteAttachmentChangeEventHandler(object sender, NoteAttachmentChangeEvent e);

		public class NoteAttachmentChangeEvent : EventArgs {

			private NoteAttachment eventRow;
			private DataRowAction eventAction;

			public NoteAttachmentChangeEvent(NoteAttachment row, DataRowAction action) {
				this.eventRow = row;
				this.eventAction = action;
			}

			public NoteAttachment Row {
				get { return this.eventRow; }
			}

			public DataRowAction Action {
				get { return this.eventAction; }
			}
		}

		/// <summary>
		/// Shared by EmailsRowChanged and EmailsRowDeleted.
		/// </summary>
		public delegate void EmailsRowChangeEventHandler(object sender, EmailsRowChangeEvent e);

		public class EmailsRowChangeEvent : EventArgs {

			private EmailsRow eventRow;
			private DataRowAction eventAction;

			public EmailsRowChangeEvent(EmailsRow row, DataRowAction action) {
				this.eventRow = row;
				this.eventAction = action;
			}

			public EmailsRow Row {
				get { return this.eventRow; }
			}

			public DataRowAction Action {
				get { return this.eventAction; }
			}
		}
	}
}
