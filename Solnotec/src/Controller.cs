/*
 * Sets up the in-memory data model on top of SchemaTDS: it wires contacts, activities, notes and
 * the activity relation rows together, adds uniqueness rules and copies column lengths from the
 * Persistor's column definitions. LoadAll fills the tables through App.Persistor, rebuilds outline
 * data, repairs missing activity relations and then raises DataLoaded. Row and column change
 * handlers call MarkRowAsNeeded and PersistRowAsNeeded, which stamp modify dates, flag rows for
 * sync and save through Persist. Save, outline renumbering, modification recording and
 * shared-relation updating can each be paused and resumed through shared flags. Pending relation
 * and activity repair requests are kept as dated rows in the Settings table.
 */
namespace Solnotec {
	using System;
	using System.Runtime.Serialization;
	using System.Data;
	
	using System.Collections;
	using System.Windows.Forms;

	public partial class Controller : SchemaTDS 
	{ 


		public static int TREE_ORDER_SUBSTRING_LENGTH = 8;
		
		/// <summary>
		/// Each relation is built with createConstraints set to false in Init, so none of them
		/// enforces a foreign key; they exist for navigation and for the Parent(...) name
		/// expressions.
		/// </summary>
		protected DataRelation relationActivities_OwnerFK; 
		protected DataRelation relationActivities_RequestorFK; 
		protected DataRelation relationActivities_FYISourceFK; 
		protected DataRelation relationNotes_OwnerFK; 
		protected DataRelation relationActivitiesRelationsActivityId_ActivitiesIdFK; 
		protected DataRelation relationActivitiesRelationsParentId_ActivitiesIdFK; 
		protected DataRelation relationActivitiesRelationsNextPeerId_ActivitiesIdFK; 
		protected DataRelation relationActivitiesRelationsFirstChildId_ActivitiesIdFK; 
		protected DataRelation relationActivitiesRelationsOwner_ContactsIdFK; 
		protected DataRelation relationActivitiesRelationsSharedTo_ContactsIdFK; 

		/// <summary>
		/// Backing delegate for DataLoaded; Init subscribes Activities.Controller_DataLoaded, and
		/// LoadAll raises it once loading and repair are done.
		/// </summary>
		private event DataLoadedEventHandler dataLoaded;

		public event DataLoadedEventHandler DataLoaded {
			add {
				dataLoaded += value;
			}
			remove {
				dataLoaded -= value;
			}
		}
    
		/// <summary> /// Delegate for the DataLoadedEventHandler /// </summary>
		public delegate void DataLoadedEventHandler(object sender, EventArgs e); // denotes the event 
		  


		public event PersistEventHandler BeforePersistEvent;
    
		/// <summary> /// Delegate for the PersistEventHandler /// </summary>
		public delegate void PersistEventHandler(object sender, EventArgs e); // denotes the event 

		public event HierarchyChangeEventHandler HierarchyChanged;

		/// <summary>
		/// Replaced with a new instance and initialised on every LoadAll, after the tables are
		/// filled.
		/// </summary>
		internal Ids ids;

		public string NewActivityName {
			get {
				return "New Activity";
			}
		}

		/// <summary>
		/// Nothing is raised while outline renumbering is suspended. When the activity row no
		/// longer exists, the owner is taken from the old parent, the activity is null and its id
		/// is NULLID, so oldParentId must then resolve to an existing activity.
		/// </summary>
		internal void NotifyHierarchyChanged(InheritedActivity activity, int oldParentId, int newParentId) {
			if (HierarchyChanged != null && !OutlineRenumberingSuspended) {
				HierarchyChangeEventArgs args;
				if (Util.IsRowThere(activity)) {
					args = new HierarchyChangeEventArgs(activity.Owner, activity, activity.Id, newParentId, oldParentId);
				}
				else {
					InheritedActivity oldParent = App.Controller.Activities.FindById(oldParentId) as InheritedActivity;
					args = new HierarchyChangeEventArgs(oldParent.Owner, null, NULLID, newParentId, oldParentId);
				}
				HierarchyChanged(this, args);
			}
		}
		  
		public Controller() { 
	 
			Init();
			
		}
		/// <summary>
		/// Runs the same setup as the public constructor; nothing is read from info or context.
		/// </summary>
		protected Controller(SerializationInfo info, StreamingContext context) { 
			Init();

		}
		  
		/// <summary>
		/// Must run before any data is loaded, because it defines the relations that the name
		/// expression columns and unique constraints depend on.
		/// </summary>
		private void Init() { 
			System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceVerbose, "Enter: Controller.Init");

			relationActivities_OwnerFK = new DataRelation("Activities_OwnerFK", 
				Contacts.IdColumn, Activities.OwnerColumn, false); 
			this.Relations.Add(relationActivities_OwnerFK); 
			// Computed column: each activity shows the Alias of the contact whose Id matches its
			// Owner, and it is empty when no contact matches.
			Activities.OwnerNameColumn.Expression = "Parent(Activities_OwnerFK).Alias"; 
	
			relationActivities_RequestorFK = new DataRelation("Activities_RequestorFK", 
				Contacts.IdColumn, Activities.RequestorColumn, false); 
			this.Relations.Add(relationActivities_RequestorFK); 
			Activities.RequestorNameColumn.Expression = "Parent(Activities_RequestorFK).Alias"; 
	
			relationActivities_FYISourceFK = new DataRelation("Activities_FYISourceFK", 
				Contacts.IdColumn, Activities.FYISourceColumn, false); 
			this.Relations.Add(relationActivities_FYISourceFK); 
			Activities.FYISourceNameColumn.Expression = "Parent(Activities_FYISourceFK).Alias"; 
	
			relationNotes_OwnerFK = new DataRelation("Notes_OwnerFK", 
				Contacts.IdColumn, Notes.OwnerColumn, false); 
			this.Relations.Add(relationNotes_OwnerFK); 
			Notes.OwnerNameColumn.Expression = "Parent(Notes_OwnerFK).Alias"; 
	
			relationActivitiesRelationsActivityId_ActivitiesIdFK = new DataRelation("ActivitiesRelationsActivityId_ActivitiesIdFK", 
				Activities.IdColumn, ActivitiesRelations.ActivityIdColumn, false); 
			this.Relations.Add(relationActivitiesRelationsActivityId_ActivitiesIdFK); 
	
			relationActivitiesRelationsParentId_ActivitiesIdFK = new DataRelation("ActivitiesRelationsParentId_ActivitiesIdFK", 
				Activities.IdColumn, ActivitiesRelations.ParentIdColumn, false); 
			this.Relations.Add(relationActivitiesRelationsParentId_ActivitiesIdFK); 
	
			relationActivitiesRelationsNextPeerId_ActivitiesIdFK = new DataRelation("ActivitiesRelationsNextPeerId_ActivitiesIdFK", 
				Activities.IdColumn, ActivitiesRelations.NextPeerIdColumn, false); 
			this.Relations.Add(relationActivitiesRelationsNextPeerId_ActivitiesIdFK); 
	
			relationActivitiesRelationsFirstChildId_ActivitiesIdFK = new DataRelation("ActivitiesRelationsFirstChildId_ActivitiesIdFK", 
				Activities.IdColumn, ActivitiesRelations.FirstChildIdColumn, false); 
			this.Relations.Add(relationActivitiesRelationsFirstChildId_ActivitiesIdFK); 
	
			relationActivitiesRelationsOwner_ContactsIdFK = new DataRelation("ActivitiesRelationsOwner_ContactsIdFK", 
				Contacts.IdColumn, ActivitiesRelations.OwnerColumn, false); 
			this.Relations.Add(relationActivitiesRelationsOwner_ContactsIdFK); 
	
			relationActivitiesRelationsSharedTo_ContactsIdFK = new DataRelation("ActivitiesRelationsSharedTo_ContactsIdFK", 
				Contacts.IdColumn, ActivitiesRelations.SharedToColumn, false); 
			this.Relations.Add(relationActivitiesRelationsSharedTo_ContactsIdFK); 
	
			// With the last argument false this adds a unique constraint, not a primary key, so an
			// activity can have at most one relation row per SharedTo value, including the
			// unshared one.
			this.ActivitiesRelations.Constraints.Add("ActivitiesRelations_ActivityIdSharedToUnique", new
				DataColumn[]{this.ActivitiesRelations.ActivityIdColumn,
								this.ActivitiesRelations.SharedToColumn}, false);
			// Set before the unique constraints, so aliases or emails that differ only in letter
			// case count as duplicates.
			this.Contacts.CaseSensitive = false;
			this.Contacts.Constraints.Add("Contacts_AliasUnique", this.Contacts.AliasColumn, false);
			this.Contacts.Constraints.Add("Contacts_EmailUnique", this.Contacts.EmailColumn, false);
			PublicIdMappings.IdColumn.AutoIncrement = true;
			// Activities is told when loading finishes through the same event that other listeners
			// use.
			DataLoaded += new DataLoadedEventHandler(this.Activities.Controller_DataLoaded);
			// Each call caps string lengths in one table to the sizes stored in the matching
			// Persistor column list.
			EnforceDbConstraints(Persistor.activitiesColumns,Activities);
			EnforceDbConstraints(Persistor.notesColumns,Notes);
			EnforceDbConstraints(Persistor.contactsColumns,Contacts);
			EnforceDbConstraints(Persistor.settingsColumns,Settings);
			EnforceDbConstraints(Persistor.noteAttachmentsColumns,NoteAttachments);
			EnforceDbConstraints(Persistor.appLogEntriesColumns,AppLogEntries);
			EnforceDbConstraints(Persistor.appLogFieldEntriesColumns,AppLogFieldEntries);
			EnforceDbConstraints(Persistor.filterListsColumns,FilterLists);
			EnforceDbConstraints(Persistor.adsColumns,Ads);
			EnforceDbConstraints(Persistor.emailsColumns,Emails);
		}

		/// <summary>
		/// Copies each defined column length into DataColumn.MaxLength, which makes longer values
		/// fail at edit time. A length of 0 is skipped, as is a column whose type is the GUID
		/// database type with exactly the GUID length. Columns are looked up by Name, so every
		/// named column must exist in the table.
		/// </summary>
		private void EnforceDbConstraints(Persistor.DbColumn[] dbColumns,DataTable dt) {
			foreach(Persistor.DbColumn dbCol in dbColumns) {
				if (dbCol.Length != 0) {
					if (dbCol.Type != Persistor.guidDbType ||
						dbCol.Length != Persistor.guidDbTypeLength) {

						dt.Columns[dbCol.Name].MaxLength = dbCol.Length;

					}
				}
			}
		}

		/// <summary>
		/// Loading is the whole startup step; see LoadAll for the order it follows.
		/// </summary>
		internal void Start() { 
			System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceVerbose, "Enter: Controller.Start");
			LoadAll();
		} 

		#region Are we currently working on something for someone.
		/// <summary>
		/// True when at least one relationFix.Response setting exists; GetListOfNeedRelationFix
		/// never returns null.
		/// </summary>
		internal bool NeedToSendFixResponses() {
			Hashtable needFix = GetListOfNeedRelationFix();
			if(needFix != null && needFix.Count > 0) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// Deletes every relationFix.Response setting. The rows are only marked deleted and are
		/// written out by the next Persist.
		/// </summary>
		internal void ClearRelationFixResponses() {
			Controller.InheritedSetting[] responses = 
				App.Controller.Settings.Select("SettingsName like 'relationFix.Response.%'") as Controller.InheritedSetting[];
			foreach(Controller.InheritedSetting response in responses) {
				response.Delete();
			}
		}

		internal void ClearRelationFixRequest(int contact) {
			string name = "relationFix.Request."+contact.ToString();
			Controller.InheritedSetting fixReq = App.Controller.Settings.FindBySettingsName(name) as Controller.InheritedSetting;
			if(fixReq != null) {
				fixReq.Delete();
			}
		}

		/// <summary>
		/// Replaces any existing request for the contact with one due days from today at midnight.
		/// Persist runs between the delete and the new StoreSetting, so the removal is saved before
		/// a setting with the same name is stored again.
		/// </summary>
		internal void PostponeAddRelationFixRequest(string contact, int days) {
			string name = "relationFix.Request."+contact;
			Controller.InheritedSetting fixReq = App.Controller.Settings.FindBySettingsName(name) as Controller.InheritedSetting;
			if(fixReq != null) {
				fixReq.Delete();
			}
			App.Controller.Persist();
			App.Controller.Settings.StoreSetting(name, DateTime.Now.AddDays(days).Date.
				ToString(System.Globalization.CultureInfo.InvariantCulture));
		}
		internal void PostponeAddRelationFixRequest(int contact, int days) {
			PostponeAddRelationFixRequest(contact.ToString(), days);
		}

		internal bool HasRelationFixRequest(int contact) {
			string name = "relationFix.Request."+contact.ToString();
			if(App.Controller.Settings.FindBySettingsName(name) == null) {
				return false;
			}
			return true;
		}

		/// <summary>
		/// Stores today's date at midnight only if no request exists, so an earlier postponed date
		/// is kept and not reset.
		/// </summary>
		internal void AddRelationFixRequest(int contact) {
			string name = "relationFix.Request."+contact.ToString();
			if(App.Controller.Settings.FindBySettingsName(name) == null) {
				App.Controller.Settings.StoreSetting(name, 
					DateTime.Now.Date.
					ToString(System.Globalization.CultureInfo.InvariantCulture));
			}
		}

		/// <summary>
		/// Returns the contact part of each relationFix.Request name whose stored date is already
		/// earlier than now. A request added today is due at once, since midnight today is earlier
		/// than now; one postponed by 3 days stays out until midnight three days on.
		/// </summary>
		internal string[] GetRelationBrokenContactList() {
			ArrayList brokenRelContacts = new ArrayList();
			Controller.InheritedSetting[] fixRequests = 
				App.Controller.Settings.Select("SettingsName like 'relationFix.Request.%'") as Controller.InheritedSetting[];
			foreach(Controller.InheritedSetting fixReq in fixRequests) {
				// Dates are written and read with the invariant culture, so the stored text does
				// not depend on the user's regional settings.
				if(DateTime.Parse(fixReq.StringValue, System.Globalization.CultureInfo.InvariantCulture) < DateTime.Now) {
					string contact = fixReq.SettingsName.Substring("relationFix.Request.".Length);
					brokenRelContacts.Add(contact);
				}
			}
			string[] retVal = new string[brokenRelContacts.Count];
			for(int i=0;i<brokenRelContacts.Count;i++) {
				retVal[i] = brokenRelContacts[i].ToString();
			}
			return retVal;
		}

		/// <summary>
		/// Maps each contact part of a relationFix.Response name to itself; the table is used as a
		/// set.
		/// </summary>
		internal Hashtable GetListOfNeedRelationFix() {

			Hashtable needContacts = new Hashtable();
			Controller.InheritedSetting[] responses = 
				App.Controller.Settings.Select("SettingsName like 'relationFix.Response.%'") as Controller.InheritedSetting[];
			foreach(Controller.InheritedSetting response in responses) {
				string contact = response.SettingsName.Substring("relationFix.Response.".Length);
				needContacts.Add(contact, contact);
			}
			return needContacts;
		}

		/// <summary>
		/// Distinct Has ids of missing rows that this user (App.Identity.Id) needs, in the order
		/// they are first met.
		/// </summary>
		internal ArrayList GetListofHaveFixForMe() {
			ArrayList contacts = new ArrayList();
			Controller.InheritedMissingRow[] missingRows = 
				App.Controller.MissingRows.Select() as 
				Controller.InheritedMissingRow[];
			foreach(Controller.InheritedMissingRow missing in missingRows) {
				if(missing.Needs == App.Identity.Id) {
					if(!contacts.Contains(missing.Has)) {
						contacts.Add(missing.Has);
					}
				}
			}
			return contacts;
		}

		/// <summary>
		/// Distinct Needs ids of missing rows that this user has, kept as a set with each key
		/// mapped to itself.
		/// </summary>
		internal Hashtable GetListofHaveFixForThem() {
			Hashtable contacts = new Hashtable();
			Controller.InheritedMissingRow[] missingRows = 
				App.Controller.MissingRows.Select() as 
				Controller.InheritedMissingRow[];
			foreach(Controller.InheritedMissingRow missing in missingRows) {
				if(missing.Has == App.Identity.Id) {
					if(!contacts.ContainsKey(missing.Needs)) {
						contacts.Add(missing.Needs, missing.Needs);
					}
				}
			}
			return contacts;
		}
		#endregion
		#region Are we repairing someone.
		/// <summary>
		/// Same scheme as the relation fix settings, but under the activityFix prefix.
		/// </summary>
		internal void ClearActivityFixResponses() {
			Controller.InheritedSetting[] responses = 
				App.Controller.Settings.Select("SettingsName like 'activityFix.Response.%'") as Controller.InheritedSetting[];
			foreach(Controller.InheritedSetting response in responses) {
				response.Delete();
			}
		}

		internal void ClearActivityFixRequest(int contact) {
			string name = "activityFix.Request."+contact.ToString();
			Controller.InheritedSetting fixReq = App.Controller.Settings.FindBySettingsName(name) as Controller.InheritedSetting;
			if(fixReq != null) {
				fixReq.Delete();
			}
		}

		internal void PostponeAddActivityFixRequest(int contactId, int days) {
			string name = "activityFix.Request."+contactId.ToString();
			Controller.InheritedSetting fixReq = App.Controller.Settings.FindBySettingsName(name) as Controller.InheritedSetting;
			if(fixReq != null) {
				fixReq.Delete();
			}
			App.Controller.Persist();
			App.Controller.Settings.StoreSetting(name, DateTime.Now.AddDays(days).Date.
				ToString(System.Globalization.CultureInfo.InvariantCulture));
		}
		/// <summary>
		/// The contact text must parse as an integer, or int.Parse throws a FormatException.
		/// </summary>
		internal void PostponeAddActivityFixRequest(string contact, int days) {
			int contactId = int.Parse(contact);
			PostponeAddActivityFixRequest(contactId, days);
		}

		/// <summary>
		/// True only while a request exists and its stored date is later than now; a missing or
		/// already due request gives false.
		/// </summary>
		internal bool IsActivityFixRequestPostponed(int contact) {
			string name = "activityFix.Request."+contact.ToString();
			Controller.InheritedSetting fixReq = App.Controller.Settings.FindBySettingsName(name) as Controller.InheritedSetting;
			if(fixReq == null) {
				return false;
			}
			System.DateTime dueTime = DateTime.Parse(fixReq.StringValue, System.Globalization.CultureInfo.InvariantCulture);
			if(dueTime > DateTime.Now) {
				return true;
			}
			return false;
		}

		internal void AddActivityFixRequest(int contact) {
			string name = "activityFix.Request."+contact.ToString();
			if(App.Controller.Settings.FindBySettingsName(name) == null) {
				App.Controller.Settings.StoreSetting(name, DateTime.Now.Date.
					ToString(System.Globalization.CultureInfo.InvariantCulture));
			}
		}
		#endregion
		
		#region Dealing with the suspension/resuming of handling the events of changing rows
		// this code is here to allow me to suspend event handler processing
			
		private Hashtable tableBindings = new Hashtable();
		/// <summary>
		/// Maps each DataTable to an ArrayList of controls. The same control can be registered
		/// twice, and then it is suspended and resumed twice.
		/// </summary>
		internal void RegisterBinding(IBindingSuspendable control, DataTable table) {
			System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceVerbose, "Enter: Controller.RegisterBinding");
			
			if (!this.tableBindings.ContainsKey(table)) {
				this.tableBindings.Add(table, new ArrayList());
			}
				
			((ArrayList)this.tableBindings[table]).Add(control);

		}

		internal void SuspendControlBindings(DataTable table) {
			System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceVerbose, "Enter: Controller.SuspendControlBindings");
			
			if (!this.tableBindings.ContainsKey(table)) {
				return;
			}
				
			// The list is copied to an array first, so controls that register while being
			// suspended do not disturb the loop.
			IBindingSuspendable[] suspendableControls = (IBindingSuspendable[])((ArrayList)this.tableBindings[table]).ToArray(typeof(IBindingSuspendable));
			foreach (IBindingSuspendable suspendableControl in suspendableControls) {
				suspendableControl.SuspendBinding(table);
			}

		}
		internal void ResumeControlBindings(DataTable table) {
			System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceVerbose, "Enter: Controller.ResumeControlBindings");
			
			if (!this.tableBindings.ContainsKey(table)) {
				return;
			}
				
			IBindingSuspendable[] suspendableControls = (IBindingSuspendable[])((ArrayList)this.tableBindings[table]).ToArray(typeof(IBindingSuspendable));
			foreach (IBindingSuspendable suspendableControl in suspendableControls) {
				suspendableControl.ResumeBinding(table);
			}
	
		}

		#endregion

		#region For dealing with data changes that we have no way of knowing otherwise.
		// this implements a callback api, so that you can call the store setting method,
		// etc, and we know that we need to persist the setting, because there's no other way
		// that we can know this.
		private bool hasChanges = false;

		/// <summary>
		/// The setter can only raise the flag: assigning false is ignored, and only a completed
		/// Persist clears it.
		/// </summary>
		internal bool HasChanges {
			get {
				return this.hasChanges;
			}
			set {
				if(value) {
					hasChanges = true;
				}
			}
		}
		#endregion

		#region Suspension and resumption of Autopersist
		/// <summary>
		/// Counts nested SuspendAutoPersist calls. The bool holds the pause until the count falls
		/// back to zero.
		/// </summary>
		private int suspendAutoPersistRefCount = 0;
		private bool suspendAutoPersist = false;
		internal void SuspendAutoPersist() {
			System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceVerbose, "Enter: Controller.SuspendAutoPersist with suspendAutoPersistRefCount=" + suspendAutoPersistRefCount);
			this.suspendAutoPersist = true;
			this.suspendAutoPersistRefCount++;
		}

		internal void ResumeAutoPersist() {
			ResumeAutoPersist(false);
		}
		
		/// <summary>
		/// With resetRefCount true, a single call ends all nesting. Example: two suspends give a
		/// count of 2, the first plain resume leaves 1 and saves nothing, and the second reaches 0,
		/// lifts the pause and calls Persist.
		/// </summary>
		internal void ResumeAutoPersist( bool resetRefCount ) {
			System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceVerbose, "Enter: Controller.ResumeAutoPersist with suspendAutoPersistRefCount=" + suspendAutoPersistRefCount);
			// A resume without a matching suspend does nothing, so the count never goes below
			// zero.
			if (this.suspendAutoPersistRefCount == 0) {
				return;
			}
				
			if (resetRefCount) {
				this.suspendAutoPersistRefCount = 0;
			}
			else {
				this.suspendAutoPersistRefCount--;
			}
				
			if (suspendAutoPersistRefCount == 0) {
				suspendAutoPersist = false;
				this.Persist();
			}
		}
			
		#endregion

		#region Suspension and resumption methods for modification recording
		private bool suspendModificationRecording = false;
		
		/// <summary>
		/// A plain flag, not a count: one Resume call undoes any number of Suspend calls. While it
		/// is set, MarkRowAsNeeded neither stamps dates nor flags rows for sync.
		/// </summary>
		internal void SuspendModificationRecording() {
			System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceVerbose, "Enter: Controller.SuspendModificationRecording");
			this.suspendModificationRecording = true;
		}
			
		internal void ResumeModificationRecording() {
			this.suspendModificationRecording = false;
		}
		#endregion

		#region Suspension and resumption methods for outline renumbering
		private bool suspendOutlineRenumbering = false;
		
		private bool suspendRelationConstraintCheck = false;

		/// <summary>
		/// Also a plain flag; while it is set, NotifyHierarchyChanged raises nothing.
		/// </summary>
		internal void SuspendOutlineRenumbering() {
			System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceVerbose, "Enter: Controller.SuspendOutlineRenumbering");
			suspendOutlineRenumbering = true;
		}
			
		internal void ResumeOutlineRenumbering() {
			suspendOutlineRenumbering = false;
		}

		internal void SuspendRelationConstraintCheck() {
			suspendRelationConstraintCheck = true;
		}
			
		internal void ResumeRelationConstraintCheck() {
			suspendRelationConstraintCheck = false;
		}

		internal bool RelationConstraintCheckSuspended {
			get {
				return suspendRelationConstraintCheck;
			}
		}

		internal bool OutlineRenumberingSuspended {
			get {
				return suspendOutlineRenumbering;
			}
		}
		#endregion

		#region Shared relation updating

		private bool suspendSharedRelationUpdating = false;
		
		internal void SuspendSharedRelationUpdating() {
			System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceVerbose, "Enter: Controller.SuspendSharedRelationUpdating");
			suspendSharedRelationUpdating = true;
		}
		
		/// <summary>
		/// Clears the flag before processing, so the activities queued during the pause are handled
		/// with updating already enabled.
		/// </summary>
		internal void ResumeSharedRelationUpdating() {
			suspendSharedRelationUpdating = false;
			ActivitiesRelations.ProcessActivitiesNeedingSharedRelationUpdating();
		}

		internal bool SharedRelationUpdatingSuspended {
			get {
				return suspendSharedRelationUpdating;
			}
		}
		#endregion
		#region LoadAll method
		/// <summary>
		/// Order matters: load the rows, build ids, fix outline data and relations, mark contacts
		/// still to invite, then raise DataLoaded.
		/// </summary>
		public void LoadAll() {
			System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceVerbose, "Enter: Controller.LoadAll");

			// Makes PersistRowAsNeeded return at once, so the rows added by the load do not
			// trigger saves.
			this.rowChangeHandled = true;

			App.Persistor.LoadAll(this);

			this.rowChangeHandled = false;
			this.ids = new Solnotec.Controller.Ids();

			this.ids.Init();
			// For each contact, an owner with more activities than unshared relation rows
			// (SharedTo null) has at least one activity with no tree position, which is then
			// rebuilt. Example: 5 owned activities and 4 such relations start the repair.
			foreach (Solnotec.Controller.InheritedContact contact in this.Contacts.Rows) {
				this.ActivitiesRelations.SetOutlineParameters(contact.Id);
				this.ActivitiesRelations.SetOutlineDepths(null, App.Identity.Id, Controller.NULLID, contact.Id);
				Solnotec.Controller.InheritedActivity[] activities = 
					this.Activities.Select(String.Format("{0} = {1}", this.Activities.OwnerColumn.ColumnName, contact.Id)) as Solnotec.Controller.InheritedActivity[];
				Controller.InheritedActivitiesRelation[] relations = 
					this.ActivitiesRelations.Select(String.Format("{0} = {1} AND {2} IS NULL",
						this.ActivitiesRelations.OwnerColumn.ColumnName, contact.Id,
						this.ActivitiesRelations.SharedToColumn.ColumnName)) as Controller.InheritedActivitiesRelation[];
				if(activities.Length > relations.Length) {
					CreateMissingRelations(activities);
				}
			}
			Solnotec.Controller.InheritedContact[] contacts = 
				App.Controller.Contacts.Select() as Solnotec.Controller.InheritedContact[];
			// A contact without a Comms entry has no connection yet, so its status becomes
			// ToBeInvited.
			foreach(Solnotec.Controller.InheritedContact con in contacts) {
				if(App.Controller.Comms.FindByLocalId(con.Id) == null) {
					con.Validated = Controller.ContactStatus.ToBeInvited;
				}
			}

			if (this.dataLoaded != null) {
				dataLoaded(this, new EventArgs());
			}
		}

		/// <summary>
		/// Gives every activity that lacks an unshared relation a new relation row placed as the
		/// last root of its owner's tree, and marks ActivitiesRelations as changed if any row was
		/// added.
		/// </summary>
		private void CreateMissingRelations(Solnotec.Controller.InheritedActivity[] activities) {
			bool needSave = false;
			foreach(Solnotec.Controller.InheritedActivity activity in activities) {
				if (this.ActivitiesRelations.FindByActivityIdSharedTo(activity.Id, 
					Controller.NULLID) == null) {
					System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceError, "Reconstructing as best as possible the missing relation for activity "+activity.Id, "TRACE");
					Controller.InheritedActivitiesRelation newRelation = 
						this.ActivitiesRelations.NewActivitiesRelation();
					newRelation.ActivityId = activity.Id;
					newRelation.Owner = activity.Owner;
					Controller.InheritedContact requestor = 
						activity.GetRequestor();
					Controller.InheritedActivitiesRelation shareRelation = null;
					Controller.InheritedActivity[] sharedActivities = activity.GetSharedActivities();
					// The shared copy owned by the requestor is preferred as the source of tree
					// data; if there is none, the first shared copy that has an unshared relation
					// is used.
					foreach(Controller.InheritedActivity shareActivity in sharedActivities) {
						if (shareActivity.Owner == requestor.Id) {
							shareRelation = shareActivity.GetActivitiesRelation(Controller.NULLID);
							break;
						}
					}
					if (shareRelation == null) {
						foreach(Controller.InheritedActivity shareActivity in sharedActivities) {
							shareRelation = shareActivity.GetActivitiesRelation(Controller.NULLID);
							if (shareRelation != null) {
								break;
							}
						}
					}

					

					// The new activity joins the end of the root chain: the current last root's
					// NextPeerId points to it, so the peer chain stays linked.
					Controller.InheritedActivitiesRelation lastParent = 
						this.ActivitiesRelations.GetLastRootRelation(activity.Owner, 
						Controller.NULLID);
					if (lastParent != null) {
						lastParent.NextPeerId = activity.Id;
						// The order comes after the last descendant of that root, so the new item
						// sorts after the whole subtree. Example: if that root's last sub relation
						// has OutlineOrder 7, the new activity gets 8; with no root it gets 0.
						activity.OutlineOrder = this.ActivitiesRelations.GetLastSubRelation(
							lastParent, Controller.NULLID).Activity.OutlineOrder + 1;
					}
					else {
						activity.OutlineOrder = 0;
					}
					activity.OutlineDepth = 0;

					this.ActivitiesRelations.AddActivitiesRelation(newRelation);
					needSave = true;
					// The tree is rebuilt from the other contact's changes only when the source
					// relation belongs to someone else.
					if(shareRelation != null && 
						shareRelation.Owner != App.Identity.Id) {

						shareRelation.ChangeOurTreeFromTheirChanges(Controller.NULLID);
					}
					// For the user's own activities, a shared relation is added for every share
					// contact that lacks one, so each contact's tree can be repaired too.
					if(activity.Mine) {
						Controller.InheritedContact[] contactList = activity.GetUniqueShareContacts(false,false);
						foreach(Controller.InheritedContact contact in contactList) {
							if(newRelation.GetSharedRelation(contact.Id) == null) {
								newRelation.AddShareSoFixTreeForContact(contact.Id);
							}
						}
					}
				}
			}
			if (needSave) {
				this.ActivitiesRelations.HasChanges = true;
			}
		}

		#endregion
		#region Persist method
		public void Persist() {
			Persist(false);
		}

		/// <summary>
		/// forcePersist skips the auto-persist pause but not the check for changes, so nothing is
		/// written when hasChanges is false.
		/// </summary>
		public void Persist(bool forcePersist) {
			System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceVerbose, "Enter: Controller.Persist");
			if (this.suspendAutoPersist == false || forcePersist) {
				if(!this.hasChanges) {
					return;
				}
				System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceVerbose, "Enter: Controller.Persist");
				System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceVerbose, "Debug message only, need to remove eventually: about to start Controller.Persist", "TRACE");
				// Listeners get a chance to push pending edits into the tables before they are
				// written.
				if (this.BeforePersistEvent != null) {
					BeforePersistEvent(this, new EventArgs());
				}
				App.Persistor.Persist(this);
				// Cleared only after the write returns, so if it throws, the flag stays set and
				// the data is written again next time.
				this.hasChanges = false;
			}
		}
		#endregion


		#region Common modification handling code for Columns

		/// <summary>
		/// Guards against re-entry: a nested call made while one of these is set returns at once.
		/// </summary>
		private bool columnChangingHandled = false;
		private bool columnChangeHandled = false;
		private bool rowChangeHandled = false;

		/// <summary>
		/// The column settings come from the first definition whose DatasetName matches the column;
		/// an unmatched column gets neither a date stamp nor a sync flag. The row must have an
		/// integer "id" column.
		/// </summary>
		internal void MarkRowAsNeeded(System.Data.DataColumn col, System.Data.DataRow row, Persistor.DbColumn[] columnDefs, bool dontSync) {
			System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceVerbose, "Enter: Controller.MarkRowAsNeeded for column " + col.ColumnName);
			if (this.suspendModificationRecording) {
				System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceVerbose, "MarkRowAsNeeded returning, suspend is true");
				return;
			}
			// Writing the Modified column below can raise column events again; this flag makes any
			// nested call return at once.
			if (this.columnChangeHandled) {
				return;
			}
			this.columnChangeHandled = true;
			System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceVerbose, "Continue: Controller.MarkRowAsNeeded for column " + col.ColumnName);
			try {
				bool changeModifyDate = false;
				bool needSync = false;
					
				string columnName = col.ColumnName;
				foreach (Solnotec.Persistor.DbColumn dbCol in columnDefs) {
					if (dbCol.DatasetName == columnName) {
						changeModifyDate = (dbCol.MarkOnModification == Solnotec.Persistor.MarkOnModification.ChangeDate);
						needSync = dbCol.CommunicateAs != Persistor.CommunicateTypes.None && dbCol.CommunicateWhen == Persistor.CommunicateWhen.Always;
						break;
					}
				}

				if (changeModifyDate) {
					row["Modified"] = System.DateTime.Now;
				}
				int id = (int)row["id"];
				// Only columns that are sent to others and sent always are flagged, and only for
				// rows whose sync state is not NotShared. A row already pending because it changed
				// keeps the Changed reason; any other row is flagged with Added.
				if(needSync && !(dontSync) && App.Controller.Comms.GetSyncState(id) != Controller.SyncStates.NotShared) {
					if(App.Controller.Comms.SyncReason(id) ==
						Controller.SyncReasons.Changed) {
						App.Controller.Comms.SetSync(id, Controller.SyncStates.NeedsSync, Controller.SyncReasons.Changed);
					}
					else {
						App.Controller.Comms.SetSync(id, Controller.SyncStates.NeedsSync, Controller.SyncReasons.Added);
					}
				}
			}
			finally {
				// Reset in finally, so an exception does not leave later column changes ignored.
				this.columnChangeHandled = false;
				
			}
		}
			
		#endregion

		
		/// <summary>
		/// Adds and changes use the normal Persist, which respects the auto-persist pause. Deletes
		/// force a write even when it is paused. Other actions such as commit or rollback save
		/// nothing.
		/// </summary>
		internal void PersistRowAsNeeded(System.Data.DataRowAction action, System.Data.DataRow row) {
			System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceVerbose, "Enter: Controller.PersistRowAsNeeded for action " + action.ToString() + " on table " + row.Table.GetType(), "TRACE");
			if (this.rowChangeHandled) {
				return;
			}
			this.rowChangeHandled = true;
			System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceVerbose, "Continue: Controller.PersistRowAsNeeded for action " + action.ToString());
			try {
				if ((System.Data.DataRowAction.Add == action) || (System.Data.DataRowAction.Change == action)) {
					Persist();
				}
				else if (System.Data.DataRowAction.Delete == action) {
					Persist(true);
				}

			}
			finally {
				this.rowChangeHandled = false;
				
			}
		}
			


		/// <summary>
		/// Walks user1 to user10 and adds a contact only for ids not yet in Contacts, using the
		/// title-cased user name as alias and last name.
		/// </summary>
		private void SetTestContacts() {
			System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceVerbose, "Enter: Controller.SetTestContacts" , "TRACE");
			for (int i = 1; i <= 10; i++) {
				string userName = "user" + i;
				int id = int.Parse(userName.PadRight(32));
				InheritedContact contact = (InheritedContact)Contacts.FindById(id);
				if(contact == null) {
					contact = this.Contacts.NewContact();
					contact.Id = id;
					contact.Alias = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ToTitleCase(userName);
					contact.FirstName = "Test";
					contact.LastName = contact.Alias;
					contact.Email = String.Format("{0}@contacts.example", userName);
					this.Contacts.AddContact(contact);
				}					
			}
		}

		// Indexed by the Roles, Acceptances, Importances and Statuses values.
		public static readonly string[] RoleDescriptions = new string[] {"Not Shared", "Observer", "Contributor", null, null, "Requestor", "Lead"};

		public static readonly string[] AcceptanceDescriptions = new string[] {"Not Sent", "Sent", "Received", "Accepted", "Rejected", "Tentative", "Deleted", "Modified", "Unshared"};

		public static readonly string[] ImportanceDescriptions = new string[] {"None", "Want", "Should", "Must"};

		public static readonly string[] StatusDescriptions = new string[] {"Active", 
														   "Completed", 
														   "Pending", 
														   "Canceled", 
														   "Filed"}; 		
		public static readonly string[] OnMyPlateDescriptions = new string[] {"Hidden", "None", "Just Mine"};

        /// <summary>
        /// The values for Importances
        /// These are also the indices of corresponding arrays that hold
        /// various bits of data for certain combo boxes, etc.
        /// </summary>
        public static int[] ImportanceValues {
            // Builds a new array on each call, so a caller can change it without affecting other
            // callers.
            get {
                return (int[])Enum.GetValues(typeof(Importances));
            }
        }

        /// <summary>
        /// The values for Statuses
        /// These are also the indices of corresponding arrays that hold
        /// various bits of data for certain combo boxes, etc.
        /// </summary>
        public static int[] StatusValues {
            get {
                return (int[])Enum.GetValues(typeof(Statuses));
            }
        }

        /// <summary>
        /// The values for OnMyPlates
        /// These are also the indices of corresponding arrays that hold
        /// various bits of data for certain combo boxes, etc.
        /// </summary>
        public static int[] OnMyPlateValues {
            get {
                return (int[])Enum.GetValues(typeof(OnMyPlates));
            }
        }

		/// <summary>
		/// Parses a string of 32 zeros, which gives 0; this value stands for "no id", for example
		/// as the SharedTo value of a relation that is not shared.
		/// </summary>
		public static int NULLID = int.Parse("".PadLeft(32,'0'));
	}
}
