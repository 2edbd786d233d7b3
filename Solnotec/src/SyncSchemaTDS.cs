/*
 * Builds an in-memory DataSet with four typed tables (Folders, CalendarEvents, Tasks and Emails)
 * and a typed row class for each; row getters read through SchemaTDS.Value and setters write
 * straight into the row's column. The constructor runs InitClass, which creates each table through
 * its virtual factory in a fixed order, adds it, and then links Folders to itself from Id to
 * ParentId. Each table's own InitClass adds its columns and makes Id the single-column primary
 * key, so Rows.Add rejects a duplicate Id and Rows.Find works. The Emails table also turns every
 * RowChanged into an EmailChanged event that carries the typed row and the action.
 */
using System;
using System.Data;

namespace Solnotec {

	/// <summary>
	///Strongly typed cache of the e-mail client's folders, calendar events, tasks and e-mails; nothing
	///of it is persisted. SyncController derives from it and fills the tables through the factories.
	///</summary>
	[System.ComponentModel.DesignerCategory("code")]
	public class SyncSchemaTDS : DataSet {

		/// <summary>
		/// The table fields are assigned only in InitClass and exposed through the read-only
		/// properties below; derived classes can reach them directly.
		/// </summary>
		protected FoldersDataTable tableFolders;
		protected CalendarEventsDataTable tableCalendarEvents;
		protected TasksDataTable tableTasks;
		protected EmailsDataTable tableEmails;
		/// <summary>
		/// Self-relation on Folders, kept so the set holds a link from each folder's Id to the rows
		/// whose ParentId matches it.
		/// </summary>
		protected DataRelation relationFolders;

		public SyncSchemaTDS() {
			// InitClass is virtual and runs from this constructor, so an override in a derived
			// class runs before that class's constructor body; it must not rely on anything that
			// body sets.
			this.InitClass();
		}

		public FoldersDataTable Folders {
			get { return this.tableFolders; }
		}

		public CalendarEventsDataTable CalendarEvents {
			get { return this.tableCalendarEvents; }
		}

		public TasksDataTable Tasks {
			get { return this.tableTasks; }
		}

		public EmailsDataTable Emails {
			get { return this.tableEmails; }
		}

		protected virtual void InitClass() {
			// DataSetName is the set's own name, for example the root element when the set is
			// written as XML.
			this.DataSetName = "SyncSchemaTDS";
			// Each table comes from its factory before it is added, so an overriding factory can
			// return a derived table type and that instance ends up both in Tables and in the
			// typed field.
			this.tableFolders = this.CreateFoldersDataTable();
			base.Tables.Add(this.tableFolders);
			this.tableCalendarEvents = this.CreateCalendarEventsDataTable();
			base.Tables.Add(this.tableCalendarEvents);
			this.tableTasks = this.CreateTasksDataTable();
			base.Tables.Add(this.tableTasks);
			this.tableEmails = this.CreateEmailsDataTable();
			base.Tables.Add(this.tableEmails);
			// The relation needs both Folders columns, so it comes after the tables are built.
			// Passing false creates no unique or foreign-key constraint: a ParentId that matches
			// no Id, or a null ParentId, is accepted, and deleting a parent folder does not
			// cascade to its children.
			this.relationFolders = new DataRelation("Folders", this.tableFolders.IdColumn, this.tableFolders.ParentIdColumn, false);
			this.Relations.Add(this.relationFolders);
		}

		/// <summary>
		///Reads a column for a typed row property, as SchemaTDS does.
		///</summary>
		internal static object Value(DataRow row, DataColumn column) {
			// Every typed getter in the row classes goes through this one method, so the handling
			// of a null column value is decided in SchemaTDS.Value for all four tables.
			return SchemaTDS.Value(row, column);
		}

		/// <summary>
		/// InitClass calls only the parameterless factories; overriding one changes the table type
		/// the whole set is built with.
		/// </summary>
		protected virtual FoldersDataTable CreateFoldersDataTable() {
			return new FoldersDataTable();
		}

		/// <summary>
		/// Builds a fresh typed table that takes only the given table's name; its columns always
		/// come from the typed InitClass, and no rows or columns of the given table are copied.
		/// </summary>
		protected virtual FoldersDataTable CreateFoldersDataTable(DataTable table) {
			return new FoldersDataTable(table);
		}

		protected virtual CalendarEventsDataTable CreateCalendarEventsDataTable() {
			return new CalendarEventsDataTable();
		}

		protected virtual CalendarEventsDataTable CreateCalendarEventsDataTable(DataTable table) {
			return new CalendarEventsDataTable(table);
		}

		protected virtual TasksDataTable CreateTasksDataTable() {
			return new TasksDataTable();
		}

		protected virtual TasksDataTable CreateTasksDataTable(DataTable table) {
			return new TasksDataTable(table);
		}

		protected virtual EmailsDataTable CreateEmailsDataTable() {
			return new EmailsDataTable();
		}

		protected virtual EmailsDataTable CreateEmailsDataTable(DataTable table) {
			return new EmailsDataTable(table);
		}

		[Serializable]
		public partial class FoldersDataTable : DataTable {

			/// <summary>
			/// The column fields are assigned in InitClass and read by the Folder row properties,
			/// by FindById through the key, and by the set's Folders relation.
			/// </summary>
			private DataColumn columnId;
			private DataColumn columnParentId;
			private DataColumn columnEntryId;
			private DataColumn columnStoreEntryId;
			private DataColumn columnName;
			private DataColumn columnCountUnread;
			private DataColumn columnClass;
			private DataColumn columnSpecialFolder;

			public FoldersDataTable() : base("Folders") {
				this.InitClass();
			}

			protected internal FoldersDataTable(DataTable table) : base(table.TableName) {
				this.InitClass();
			}

			public DataColumn IdColumn { get { return columnId; } }
			public DataColumn ParentIdColumn { get { return columnParentId; } }
			public DataColumn EntryIdColumn { get { return columnEntryId; } }
			public DataColumn StoreEntryIdColumn { get { return columnStoreEntryId; } }
			public DataColumn NameColumn { get { return columnName; } }
			public DataColumn CountUnreadColumn { get { return columnCountUnread; } }
			public DataColumn ClassColumn { get { return columnClass; } }
			public DataColumn SpecialFolderColumn { get { return columnSpecialFolder; } }

			/// <summary>
			/// The row must come from this table's NewRow. Because Id is the primary key, adding a
			/// second row with the same Id throws ConstraintException and leaves the table
			/// unchanged.
			/// </summary>
			public virtual void AddFolder(Folder row) {
				this.Rows.Add(row);
			}

			public Folder FindById(int id) {
				// Rows.Find searches the primary key, so it depends on InitClass having set Id as
				// the key. It returns null when no folder has that Id, and the cast passes null
				// through.
				return (Folder)this.Rows.Find(id);
			}

			private void InitClass() {
				// The order of these Add calls fixes the column indexes and the ItemArray order.
				// Each column allows null by default, except Id, which becomes non-null and unique
				// once it is set as the primary key.
				columnId = Columns.Add("Id", typeof(int));
				columnParentId = Columns.Add("ParentId", typeof(int));
				columnEntryId = Columns.Add("EntryId", typeof(string));
				columnStoreEntryId = Columns.Add("StoreEntryId", typeof(int));
				columnName = Columns.Add("Name", typeof(string));
				columnCountUnread = Columns.Add("CountUnread", typeof(int));
				columnClass = Columns.Add("Class", typeof(string));
				columnSpecialFolder = Columns.Add("SpecialFolder", typeof(int));
				PrimaryKey = new DataColumn[] {columnId};
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
				// NewRow reaches this override, so every row this table creates is a Folder; the
				// casts in FindById and in Folder's constructor depend on it.
				return new Folder(builder);
			}

			protected override Type GetRowType() {
				// Tells DataTable that Folder is the row class to use when it builds typed row
				// arrays.
				return typeof(Folder);
			}
		}

		[Serializable]
		public partial class CalendarEventsDataTable : DataTable {

			/// <summary>
			/// As in the other item tables, Id is the key, and the byte-array identifiers each sit
			/// beside an int column of the same base name.
			/// </summary>
			private DataColumn columnId;
			private DataColumn columnEntryId;
			private DataColumn columnHashEntryId;
			private DataColumn columnInstanceKey;
			private DataColumn columnHashInstanceKey;
			private DataColumn columnSubject;
			private DataColumn columnLocation;
			private DataColumn columnStartTime;
			private DataColumn columnEndTime;
			private DataColumn columnAllDayEvent;
			private DataColumn columnCategories;
			private DataColumn columnPrivate;
			private DataColumn columnImportance;
			private DataColumn columnLabel;
			private DataColumn columnShowTimeAs;
			private DataColumn columnReminderSet;
			private DataColumn columnReminderMinBeforeStart;
			private DataColumn columnReminderNextTime;
			private DataColumn columnReminderUnits;
			private DataColumn columnIsRecurring;
			private DataColumn columnRecurrencePatternBlob;
			private DataColumn columnHasAttachments;
			private DataColumn columnRead;

			public CalendarEventsDataTable() : base("CalendarEvents") {
				this.InitClass();
			}

			protected internal CalendarEventsDataTable(DataTable table) : base(table.TableName) {
				this.InitClass();
			}

			public DataColumn IdColumn { get { return columnId; } }
			public DataColumn EntryIdColumn { get { return columnEntryId; } }
			public DataColumn HashEntryIdColumn { get { return columnHashEntryId; } }
			public DataColumn InstanceKeyColumn { get { return columnInstanceKey; } }
			public DataColumn HashInstanceKeyColumn { get { return columnHashInstanceKey; } }
			public DataColumn SubjectColumn { get { return columnSubject; } }
			public DataColumn LocationColumn { get { return columnLocation; } }
			public DataColumn StartTimeColumn { get { return columnStartTime; } }
			public DataColumn EndTimeColumn { get { return columnEndTime; } }
			public DataColumn AllDayEventColumn { get { return columnAllDayEvent; } }
			public DataColumn CategoriesColumn { get { return columnCategories; } }
			public DataColumn PrivateColumn { get { return columnPrivate; } }
			public DataColumn ImportanceColumn { get { return columnImportance; } }
			public DataColumn LabelColumn { get { return columnLabel; } }
			public DataColumn ShowTimeAsColumn { get { return columnShowTimeAs; } }
			public DataColumn ReminderSetColumn { get { return columnReminderSet; } }
			public DataColumn ReminderMinBeforeStartColumn { get { return columnReminderMinBeforeStart; } }
			public DataColumn ReminderNextTimeColumn { get { return columnReminderNextTime; } }
			public DataColumn ReminderUnitsColumn { get { return columnReminderUnits; } }
			public DataColumn IsRecurringColumn { get { return columnIsRecurring; } }
			public DataColumn RecurrencePatternBlobColumn { get { return columnRecurrencePatternBlob; } }
			public DataColumn HasAttachmentsColumn { get { return columnHasAttachments; } }
			public DataColumn ReadColumn { get { return columnRead; } }

			/// <summary>
			/// A duplicate Id throws here as in AddFolder. This table has no typed Find, so a
			/// lookup by Id goes through Rows.Find.
			/// </summary>
			public virtual void AddCalendarEvent(CalendarEvent row) {
				this.Rows.Add(row);
			}

			private void InitClass() {
				columnId = Columns.Add("Id", typeof(int));
				// Unlike Folders, whose EntryId is a string, event identifiers are byte arrays. No
				// column here gets a default, so anything the caller leaves unset stays null.
				columnEntryId = Columns.Add("EntryId", typeof(byte[]));
				columnHashEntryId = Columns.Add("HashEntryId", typeof(int));
				columnInstanceKey = Columns.Add("InstanceKey", typeof(byte[]));
				columnHashInstanceKey = Columns.Add("HashInstanceKey", typeof(int));
				columnSubject = Columns.Add("Subject", typeof(string));
				columnLocation = Columns.Add("Location", typeof(string));
				columnStartTime = Columns.Add("StartTime", typeof(DateTime));
				columnEndTime = Columns.Add("EndTime", typeof(DateTime));
				columnAllDayEvent = Columns.Add("AllDayEvent", typeof(bool));
				columnCategories = Columns.Add("Categories", typeof(string));
				columnPrivate = Columns.Add("Private", typeof(bool));
				columnImportance = Columns.Add("Importance", typeof(int));
				columnLabel = Columns.Add("Label", typeof(int));
				columnShowTimeAs = Columns.Add("ShowTimeAs", typeof(int));
				columnReminderSet = Columns.Add("ReminderSet", typeof(bool));
				columnReminderMinBeforeStart = Columns.Add("ReminderMinBeforeStart", typeof(int));
				columnReminderNextTime = Columns.Add("ReminderNextTime", typeof(DateTime));
				columnReminderUnits = Columns.Add("ReminderUnits", typeof(int));
				columnIsRecurring = Columns.Add("IsRecurring", typeof(bool));
				columnRecurrencePatternBlob = Columns.Add("RecurrencePatternBlob", typeof(byte[]));
				columnHasAttachments = Columns.Add("HasAttachments", typeof(bool));
				columnRead = Columns.Add("Read", typeof(bool));
				// The key is set last, after all columns exist; it makes Id required and unique.
				PrimaryKey = new DataColumn[] {columnId};
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
				// Every CalendarEvent row is created here, so the cast in the CalendarEvent
				// constructor holds.
				return new CalendarEvent(builder);
			}

			protected override Type GetRowType() {
				return typeof(CalendarEvent);
			}
		}

		[Serializable]
		public partial class TasksDataTable : DataTable {

			private DataColumn columnId;
			private DataColumn columnEntryId;
			private DataColumn columnHashEntryId;
			private DataColumn columnInstanceKey;
			private DataColumn columnHashInstanceKey;
			private DataColumn columnSubject;
			private DataColumn columnDueDate;
			private DataColumn columnStatus;
			private DataColumn columnComplete;
			private DataColumn columnPercentComplete;
			private DataColumn columnImportance;
			private DataColumn columnCategories;
			private DataColumn columnActivityId;

			public TasksDataTable() : base("Tasks") {
				this.InitClass();
			}

			protected internal TasksDataTable(DataTable table) : base(table.TableName) {
				this.InitClass();
			}

			public DataColumn IdColumn { get { return columnId; } }
			public DataColumn EntryIdColumn { get { return columnEntryId; } }
			public DataColumn HashEntryIdColumn { get { return columnHashEntryId; } }
			public DataColumn InstanceKeyColumn { get { return columnInstanceKey; } }
			public DataColumn HashInstanceKeyColumn { get { return columnHashInstanceKey; } }
			public DataColumn SubjectColumn { get { return columnSubject; } }
			public DataColumn DueDateColumn { get { return columnDueDate; } }
			public DataColumn StatusColumn { get { return columnStatus; } }
			public DataColumn CompleteColumn { get { return columnComplete; } }
			public DataColumn PercentCompleteColumn { get { return columnPercentComplete; } }
			public DataColumn ImportanceColumn { get { return columnImportance; } }
			public DataColumn CategoriesColumn { get { return columnCategories; } }
			public DataColumn ActivityIdColumn { get { return columnActivityId; } }

			/// <summary>
			/// Same rules as the other Add methods: the row must come from this table's NewRow, and
			/// a duplicate Id throws.
			/// </summary>
			public virtual void AddTask(Task row) {
				this.Rows.Add(row);
			}

			private void InitClass() {
				// The identifier layout matches CalendarEvents and Emails; ActivityId is the only
				// column unique to tasks.
				columnId = Columns.Add("Id", typeof(int));
				columnEntryId = Columns.Add("EntryId", typeof(byte[]));
				columnHashEntryId = Columns.Add("HashEntryId", typeof(int));
				columnInstanceKey = Columns.Add("InstanceKey", typeof(byte[]));
				columnHashInstanceKey = Columns.Add("HashInstanceKey", typeof(int));
				columnSubject = Columns.Add("Subject", typeof(string));
				columnDueDate = Columns.Add("DueDate", typeof(DateTime));
				columnStatus = Columns.Add("Status", typeof(int));
				columnComplete = Columns.Add("Complete", typeof(bool));
				columnPercentComplete = Columns.Add("PercentComplete", typeof(double));
				columnImportance = Columns.Add("Importance", typeof(int));
				columnCategories = Columns.Add("Categories", typeof(string));
				columnActivityId = Columns.Add("ActivityId", typeof(int));
				// A new task (one made from an activity) starts not started, incomplete, at 0 %.
				columnStatus.DefaultValue = 0; columnComplete.DefaultValue = false; columnPercentComplete.DefaultValue = 0d;
				// The defaults fill only these three columns in each row that NewRow makes. A task
				// whose caller sets only Id and Subject therefore reads Status 0, Complete false
				// and PercentComplete 0, while DueDate, ActivityId and the identifiers stay null.
				PrimaryKey = new DataColumn[] {columnId};
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
				// Every Task row is created here, which keeps the cast in the Task constructor
				// valid.
				return new Task(builder);
			}

			protected override Type GetRowType() {
				return typeof(Task);
			}
		}

		[Serializable]
		public partial class EmailsDataTable : DataTable {

			private DataColumn columnId;
			private DataColumn columnEntryId;
			private DataColumn columnHashEntryId;
			private DataColumn columnInstanceKey;
			private DataColumn columnHashInstanceKey;
			private DataColumn columnSenderName;
			private DataColumn columnSenderEmailAddress;
			private DataColumn columnSenderEmailType;
			private DataColumn columnReceivedTime;
			private DataColumn columnSubject;
			private DataColumn columnRead;
			private DataColumn columnHasAttachments;
			private DataColumn columnImportance;
			private DataColumn columnFollowupFlag;
			private DataColumn columnFlagColor;
			private DataColumn columnRecipientsNames;
			private DataColumn columnSentTime;

			public EmailsDataTable() : base("Emails") {
				this.InitClass();
			}

			protected internal EmailsDataTable(DataTable table) : base(table.TableName) {
				this.InitClass();
			}

			public DataColumn IdColumn { get { return columnId; } }
			public DataColumn EntryIdColumn { get { return columnEntryId; } }
			public DataColumn HashEntryIdColumn { get { return columnHashEntryId; } }
			public DataColumn InstanceKeyColumn { get { return columnInstanceKey; } }
			public DataColumn HashInstanceKeyColumn { get { return columnHashInstanceKey; } }
			public DataColumn SenderNameColumn { get { return columnSenderName; } }
			public DataColumn SenderEmailAddressColumn { get { return columnSenderEmailAddress; } }
			public DataColumn SenderEmailTypeColumn { get { return columnSenderEmailType; } }
			public DataColumn ReceivedTimeColumn { get { return columnReceivedTime; } }
			public DataColumn SubjectColumn { get { return columnSubject; } }
			public DataColumn ReadColumn { get { return columnRead; } }
			public DataColumn HasAttachmentsColumn { get { return columnHasAttachments; } }
			public DataColumn ImportanceColumn { get { return columnImportance; } }
			public DataColumn FollowupFlagColumn { get { return columnFollowupFlag; } }
			public DataColumn FlagColorColumn { get { return columnFlagColor; } }
			public DataColumn RecipientsNamesColumn { get { return columnRecipientsNames; } }
			public DataColumn SentTimeColumn { get { return columnSentTime; } }

			public event EmailChangeEventHandler EmailChanged;

			/// <summary>
			/// Creates, fills and adds a row in one call. The array is positional, so its seventeen
			/// values must stay in the column order InitClass uses. Reordering either side puts
			/// values into the wrong columns, or throws when a value no longer converts to its
			/// column's type. The bool and DateTime parameters are value types, so these columns
			/// always receive a value through this overload.
			/// </summary>
			public virtual Email AddEmail(int Id, byte[] EntryId, int HashEntryId, byte[] InstanceKey, int HashInstanceKey,
					string SenderName, string SenderEmailAddress, string SenderEmailType, DateTime ReceivedTime, string Subject,
					bool Read, bool HasAttachments, int Importance, int FollowupFlag, int FlagColor, string RecipientsNames, DateTime SentTime) {
				// NewRow returns a detached row built by NewRowFromBuilder, so the cast to Email
				// holds.
				Email row = (Email)this.NewRow();
				row.ItemArray = new object[] {Id, EntryId, HashEntryId, InstanceKey, HashInstanceKey, SenderName, SenderEmailAddress,
					SenderEmailType, ReceivedTime, Subject, Read, HasAttachments, Importance, FollowupFlag, FlagColor, RecipientsNames, SentTime};
				// Adding raises RowChanged with the Add action, so EmailChanged subscribers see
				// the row only once it is in the table. A duplicate Id throws here, and the method
				// returns nothing.
				this.Rows.Add(row);
				return row;
			}

			/// <summary>
			/// For a row the caller built from this table's NewRow and filled itself; it is added
			/// unchanged.
			/// </summary>
			public virtual void AddEmail(Email row) {
				this.Rows.Add(row);
			}

			private void InitClass() {
				columnId = Columns.Add("Id", typeof(int));
				// AddEmail's ItemArray order follows this column order exactly, from Id to
				// SentTime.
				columnEntryId = Columns.Add("EntryId", typeof(byte[]));
				columnHashEntryId = Columns.Add("HashEntryId", typeof(int));
				columnInstanceKey = Columns.Add("InstanceKey", typeof(byte[]));
				columnHashInstanceKey = Columns.Add("HashInstanceKey", typeof(int));
				columnSenderName = Columns.Add("SenderName", typeof(string));
				columnSenderEmailAddress = Columns.Add("SenderEmailAddress", typeof(string));
				columnSenderEmailType = Columns.Add("SenderEmailType", typeof(string));
				columnReceivedTime = Columns.Add("ReceivedTime", typeof(DateTime));
				columnSubject = Columns.Add("Subject", typeof(string));
				columnRead = Columns.Add("Read", typeof(bool));
				columnHasAttachments = Columns.Add("HasAttachments", typeof(bool));
				columnImportance = Columns.Add("Importance", typeof(int));
				columnFollowupFlag = Columns.Add("FollowupFlag", typeof(int));
				columnFlagColor = Columns.Add("FlagColor", typeof(int));
				columnRecipientsNames = Columns.Add("RecipientsNames", typeof(string));
				columnSentTime = Columns.Add("SentTime", typeof(DateTime));
				PrimaryKey = new DataColumn[] {columnId};
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
				return new Email(builder);
			}

			protected override Type GetRowType() {
				return typeof(Email);
			}

			/// <summary>
			/// Runs on every RowChanged, not only on edits: adding a row, changing it, and
			/// accepting or rejecting its changes all arrive here, so a handler that cares about
			/// one kind must check Action. The base call runs first, so plain RowChanged listeners
			/// run before EmailChanged listeners. With no subscriber nothing else happens.
			/// </summary>
			protected override void OnRowChanged(DataRowChangeEventArgs e) {
				base.OnRowChanged(e);
				if (this.EmailChanged != null) {
					// The cast holds because every row of this table is created as an Email by
					// NewRowFromBuilder.
					this.EmailChanged(this, new EmailChangeEvent((Email)e.Row, e.Action));
				}
			}
		}

		public partial class Folder : DataRow {

			/// <summary>
			/// Typed table kept from construction, so each property can reach its DataColumn
			/// without casting Table again.
			/// </summary>
			private FoldersDataTable table;

			protected internal Folder(DataRowBuilder rb) : base(rb) {
				// The builder has already tied the row to its table by the time the base
				// constructor returns. The cast holds because this constructor is reached through
				// FoldersDataTable.NewRowFromBuilder.
				this.table = (FoldersDataTable)this.Table;
			}

			/// <summary>
			/// Getters cast whatever SchemaTDS.Value returns to the column's type. Setters go
			/// through the row indexer, which raises the table's change events and, for Id on an
			/// attached row, enforces the unique key.
			/// </summary>
			public int Id { get { return (int)Value(this, table.IdColumn); } set { this[table.IdColumn] = value; } }
			public int ParentId { get { return (int)Value(this, table.ParentIdColumn); } set { this[table.ParentIdColumn] = value; } }
			public string EntryId { get { return (string)Value(this, table.EntryIdColumn); } set { this[table.EntryIdColumn] = value; } }
			public int StoreEntryId { get { return (int)Value(this, table.StoreEntryIdColumn); } set { this[table.StoreEntryIdColumn] = value; } }
			public string Name { get { return (string)Value(this, table.NameColumn); } set { this[table.NameColumn] = value; } }
			public int CountUnread { get { return (int)Value(this, table.CountUnreadColumn); } set { this[table.CountUnreadColumn] = value; } }
			public string Class { get { return (string)Value(this, table.ClassColumn); } set { this[table.ClassColumn] = value; } }
			public int SpecialFolder { get { return (int)Value(this, table.SpecialFolderColumn); } set { this[table.SpecialFolderColumn] = value; } }

			/// <summary>
			/// ParentId is the one Folder column with null helpers. SetParentIdNull marks a folder
			/// that has no parent, which the relation accepts because it was built without
			/// constraints.
			/// </summary>
			public bool IsParentIdNull() { return IsNull(table.ParentIdColumn); }
			public void SetParentIdNull() { this[table.ParentIdColumn] = DBNull.Value; }
		}

		public partial class CalendarEvent : DataRow {

			private CalendarEventsDataTable table;

			/// <summary>
			/// Same pattern as Folder: the cached typed table serves every property below.
			/// </summary>
			protected internal CalendarEvent(DataRowBuilder rb) : base(rb) {
				this.table = (CalendarEventsDataTable)this.Table;
			}

			/// <summary>
			/// The identifier properties are virtual, so a derived row class can change how they
			/// are read or stored; the other properties are plain column accessors.
			/// </summary>
			public virtual int Id { get { return (int)Value(this, table.IdColumn); } set { this[table.IdColumn] = value; } }
			public virtual byte[] EntryId { get { return (byte[])Value(this, table.EntryIdColumn); } set { this[table.EntryIdColumn] = value; } }
			public virtual int HashEntryId { get { return (int)Value(this, table.HashEntryIdColumn); } set { this[table.HashEntryIdColumn] = value; } }
			public virtual byte[] InstanceKey { get { return (byte[])Value(this, table.InstanceKeyColumn); } set { this[table.InstanceKeyColumn] = value; } }
			public virtual int HashInstanceKey { get { return (int)Value(this, table.HashInstanceKeyColumn); } set { this[table.HashInstanceKeyColumn] = value; } }
			public string Subject { get { return (string)Value(this, table.SubjectColumn); } set { this[table.SubjectColumn] = value; } }
			public string Location { get { return (string)Value(this, table.LocationColumn); } set { this[table.LocationColumn] = value; } }
			public DateTime StartTime { get { return (DateTime)Value(this, table.StartTimeColumn); } set { this[table.StartTimeColumn] = value; } }
			public DateTime EndTime { get { return (DateTime)Value(this, table.EndTimeColumn); } set { this[table.EndTimeColumn] = value; } }
			public bool AllDayEvent { get { return (bool)Value(this, table.AllDayEventColumn); } set { this[table.AllDayEventColumn] = value; } }
			public string Categories { get { return (string)Value(this, table.CategoriesColumn); } set { this[table.CategoriesColumn] = value; } }
			public bool Private { get { return (bool)Value(this, table.PrivateColumn); } set { this[table.PrivateColumn] = value; } }
			public int Importance { get { return (int)Value(this, table.ImportanceColumn); } set { this[table.ImportanceColumn] = value; } }
			public int Label { get { return (int)Value(this, table.LabelColumn); } set { this[table.LabelColumn] = value; } }
			public int ShowTimeAs { get { return (int)Value(this, table.ShowTimeAsColumn); } set { this[table.ShowTimeAsColumn] = value; } }
			public bool ReminderSet { get { return (bool)Value(this, table.ReminderSetColumn); } set { this[table.ReminderSetColumn] = value; } }
			public int ReminderMinBeforeStart { get { return (int)Value(this, table.ReminderMinBeforeStartColumn); } set { this[table.ReminderMinBeforeStartColumn] = value; } }
			public DateTime ReminderNextTime { get { return (DateTime)Value(this, table.ReminderNextTimeColumn); } set { this[table.ReminderNextTimeColumn] = value; } }
			public int ReminderUnits { get { return (int)Value(this, table.ReminderUnitsColumn); } set { this[table.ReminderUnitsColumn] = value; } }
			public bool IsRecurring { get { return (bool)Value(this, table.IsRecurringColumn); } set { this[table.IsRecurringColumn] = value; } }
			public byte[] RecurrencePatternBlob { get { return (byte[])Value(this, table.RecurrencePatternBlobColumn); } set { this[table.RecurrencePatternBlobColumn] = value; } }
			public bool HasAttachments { get { return (bool)Value(this, table.HasAttachmentsColumn); } set { this[table.HasAttachmentsColumn] = value; } }
			public bool Read { get { return (bool)Value(this, table.ReadColumn); } set { this[table.ReadColumn] = value; } }

			/// <summary>
			/// RecurrencePatternBlob is the only event column with a null test; check it before
			/// reading the blob on a row where it was never set.
			/// </summary>
			public bool IsRecurrencePatternBlobNull() { return IsNull(table.RecurrencePatternBlobColumn); }
		}

		public partial class Task : DataRow {

			private TasksDataTable table;

			protected internal Task(DataRowBuilder rb) : base(rb) {
				this.table = (TasksDataTable)this.Table;
			}

			public virtual int Id { get { return (int)Value(this, table.IdColumn); } set { this[table.IdColumn] = value; } }
			public virtual byte[] EntryId { get { return (byte[])Value(this, table.EntryIdColumn); } set { this[table.EntryIdColumn] = value; } }
			public virtual int HashEntryId { get { return (int)Value(this, table.HashEntryIdColumn); } set { this[table.HashEntryIdColumn] = value; } }
			public virtual byte[] InstanceKey { get { return (byte[])Value(this, table.InstanceKeyColumn); } set { this[table.InstanceKeyColumn] = value; } }
			public virtual int HashInstanceKey { get { return (int)Value(this, table.HashInstanceKeyColumn); } set { this[table.HashInstanceKeyColumn] = value; } }
			public string Subject { get { return (string)Value(this, table.SubjectColumn); } set { this[table.SubjectColumn] = value; } }
			public DateTime DueDate { get { return (DateTime)Value(this, table.DueDateColumn); } set { this[table.DueDateColumn] = value; } }
			public int Status { get { return (int)Value(this, table.StatusColumn); } set { this[table.StatusColumn] = value; } }
			public bool Complete { get { return (bool)Value(this, table.CompleteColumn); } set { this[table.CompleteColumn] = value; } }
			public double PercentComplete { get { return (double)Value(this, table.PercentCompleteColumn); } set { this[table.PercentCompleteColumn] = value; } }
			public int Importance { get { return (int)Value(this, table.ImportanceColumn); } set { this[table.ImportanceColumn] = value; } }
			public string Categories { get { return (string)Value(this, table.CategoriesColumn); } set { this[table.CategoriesColumn] = value; } }
			public int ActivityId { get { return (int)Value(this, table.ActivityIdColumn); } set { this[table.ActivityIdColumn] = value; } }

			/// <summary>
			/// DueDate is the only Task column with null helpers. Check IsDueDateNull before
			/// reading DueDate, and use SetDueDateNull to clear a date.
			/// </summary>
			public bool IsDueDateNull() { return IsNull(table.DueDateColumn); }
			public void SetDueDateNull() { this[table.DueDateColumn] = DBNull.Value; }
		}

		public partial class Email : DataRow {

			private EmailsDataTable table;

			/// <summary>
			/// Same pattern as Folder: the cached typed table serves every property below.
			/// </summary>
			protected internal Email(DataRowBuilder rb) : base(rb) {
				this.table = (EmailsDataTable)this.Table;
			}

			public virtual int Id { get { return (int)Value(this, table.IdColumn); } set { this[table.IdColumn] = value; } }
			public virtual byte[] EntryId { get { return (byte[])Value(this, table.EntryIdColumn); } set { this[table.EntryIdColumn] = value; } }
			public virtual int HashEntryId { get { return (int)Value(this, table.HashEntryIdColumn); } set { this[table.HashEntryIdColumn] = value; } }
			public virtual byte[] InstanceKey { get { return (byte[])Value(this, table.InstanceKeyColumn); } set { this[table.InstanceKeyColumn] = value; } }
			public virtual int HashInstanceKey { get { return (int)Value(this, table.HashInstanceKeyColumn); } set { this[table.HashInstanceKeyColumn] = value; } }
			public string SenderName { get { return (string)Value(this, table.SenderNameColumn); } set { this[table.SenderNameColumn] = value; } }
			public string SenderEmailAddress { get { return (string)Value(this, table.SenderEmailAddressColumn); } set { this[table.SenderEmailAddressColumn] = value; } }
			public string SenderEmailType { get { return (string)Value(this, table.SenderEmailTypeColumn); } set { this[table.SenderEmailTypeColumn] = value; } }
			public DateTime ReceivedTime { get { return (DateTime)Value(this, table.ReceivedTimeColumn); } set { this[table.ReceivedTimeColumn] = value; } }
			public string Subject { get { return (string)Value(this, table.SubjectColumn); } set { this[table.SubjectColumn] = value; } }
			/// <summary>
			/// On Email, Read is virtual as well as the identifiers, so a derived row can override
			/// it.
			/// </summary>
			public virtual bool Read { get { return (bool)Value(this, table.ReadColumn); } set { this[table.ReadColumn] = value; } }
			public bool HasAttachments { get { return (bool)Value(this, table.HasAttachmentsColumn); } set { this[table.HasAttachmentsColumn] = value; } }
			public int Importance { get { return (int)Value(this, table.ImportanceColumn); } set { this[table.ImportanceColumn] = value; } }
			public int FollowupFlag { get { return (int)Value(this, table.FollowupFlagColumn); } set { this[table.FollowupFlagColumn] = value; } }
			public int FlagColor { get { return (int)Value(this, table.FlagColorColumn); } set { this[table.FlagColorColumn] = value; } }
			public string RecipientsNames { get { return (string)Value(this, table.RecipientsNamesColumn); } set { this[table.RecipientsNamesColumn] = value; } }
			public DateTime SentTime { get { return (DateTime)Value(this, table.SentTimeColumn); } set { this[table.SentTimeColumn] = value; } }

		}

		/// <summary>
		/// Follows the standard sender and event-args pattern, so handlers have the same shape as
		/// EventHandler.
		/// </summary>
		public delegate void EmailChangeEventHandler(object sender, EmailChangeEvent e);

		/// <summary>
		/// Carries one EmailChanged raise: the typed row and the DataRowAction, both fixed at
		/// construction. Row is a reference to the live table row, so reading it later in a handler
		/// shows its current values, not those at the moment of the change.
		/// </summary>
		public class EmailChangeEvent : EventArgs {

			private Email eventRow;
			private DataRowAction eventAction;

			public EmailChangeEvent(Email row, DataRowAction action) {
				this.eventRow = row;
				this.eventAction = action;
			}

			public Email Row {
				get { return this.eventRow; }
			}

			public DataRowAction Action {
				get { return this.eventAction; }
			}
		}
	}
}
