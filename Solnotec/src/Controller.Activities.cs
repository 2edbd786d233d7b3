/*
 * Extends the generated activities table and row classes with application behavior. New activities
 * get ids and preference-driven defaults, and can be built from a name, an Outlook mail item, a
 * sync email or a parent activity. Adding one goes through a single AddActivity path: it attaches
 * or creates an activity base, assigns a local id, persists, logs, links the row into the outline,
 * optionally shares it, and finally raises ActivityAdded. Column and row change overrides
 * normalize names, raise per-column events and pass rows to the controller for marking and
 * persistence; both can be muted by controller flags. Controller_DataLoaded must seed nextLocalId
 * before any add. Deletion follows two paths, one for activities the current identity owns and one
 * for activities owned by others.
 */
namespace Solnotec
{
using System;
using System.Runtime.Serialization.Formatters.Soap;
using System.Data;
using System.Collections;
using System.Diagnostics;
using System.Security.Cryptography;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinSchedule;
using Infragistics.Win.UltraWinTree;

		public partial class Controller : SchemaTDS
		{
			public partial class InheritedActivitiesDataTable : SchemaTDS.ActivitiesDataTable {

				/// <summary>
				/// These events use explicit backing delegates, so OnColumnChanged can test each
				/// one for null and invoke it directly.
				/// </summary>
				public event ActivitiesStatusChangedEventHandler ActivitiesStatusChanged {
					add { this.activitiesStatusChanged += value; }
					remove { this.activitiesStatusChanged -= value; }
				}
				public event ActivitiesImportanceChangedEventHandler ActivitiesImportanceChanged {
					add { this.activitiesImportanceChanged += value; }
					remove { this.activitiesImportanceChanged -= value; }
				}
				public event ActivitiesOwnerRoleChangedEventHandler ActivitiesOwnerRoleChanged {
					add { this.activitiesOwnerRoleChanged += value; }
					remove { this.activitiesOwnerRoleChanged -= value; }
				}
				public delegate void ActivitiesNameChangedEventHandler(object sender, DataColumnChangeEventArgs e);
				public delegate void ActivitiesTextFieldChangedEventHandler(object sender,
																			DataColumnChangeEventArgs e);
				public delegate void ActivitiesStatusChangedEventHandler(object sender,
																			DataColumnChangeEventArgs e);
				public delegate void ActivitiesImportanceChangedEventHandler(object sender, DataColumnChangeEventArgs e);
				public delegate void ActivitiesOwnerRoleChangedEventHandler(object sender, DataColumnChangeEventArgs e);
				/// <summary>
				/// Each backing delegate stays null until a handler subscribes, which is why every
				/// raise site checks it for null first.
				/// </summary>
				ActivitiesStatusChangedEventHandler activitiesStatusChanged; ActivitiesImportanceChangedEventHandler activitiesImportanceChanged; ActivitiesOwnerRoleChangedEventHandler activitiesOwnerRoleChanged; DataRowChangeEventHandler activityAdded;

				bool hasChanges = false;

				/// <summary>
				/// Both constructors run the same initializer, so the lookup view and the
				/// display-name map exist however the table is built.
				/// </summary>
				internal InheritedActivitiesDataTable() : base()
				{
					this.InitActivitiesDataTable();
				}

				internal InheritedActivitiesDataTable(DataTable table) : base (table)
				{
					this.InitActivitiesDataTable();
				}

				private void InitActivitiesDataTable() {
					// The view sorts on ActivityBaseId, then Owner, so FindByActivityBaseIdOwner
					// can call DataView.Find with a two-part key in that order; only current and
					// unchanged rows are included.
					this.viewByActivityBaseOwner = new DataView(this, "", "ActivityBaseId, Owner",
																DataViewRowState.CurrentRows | DataViewRowState.Unchanged);

					// Maps each column name to the label users see, e.g. the "Comment" column is
					// presented as "Progress" and "WhereWith" as "Category".
					this.userFieldNames = new Hashtable();
					this.userFieldNames.Add(this.NameColumn.ColumnName,			   // "Name"
											"Description");
					this.userFieldNames.Add(this.ImportanceColumn.ColumnName,		// "Importance"
											"Importance");
					this.userFieldNames.Add(this.OnMyPlateColumn.ColumnName,		// "OnMyPlate"
											"On My Plate");
					this.userFieldNames.Add(this.StatusColumn.ColumnName,			// "Status"
											"Status");
					this.userFieldNames.Add(this.CommentColumn.ColumnName,		// "Comment"
											"Progress");
					this.userFieldNames.Add(this.WhereWithColumn.ColumnName,		// "WhereWith"
											"Category");
					this.userFieldNames.Add(this.OnMyPlateDateColumn.ColumnName, // "OnMyPlateDate"
											"Snooze Date");
					this.userFieldNames.Add(this.DueDateColumn.ColumnName,		// "DueDate"
											"Due Date");
					this.userFieldNames.Add(this.CompletionDateColumn.ColumnName,// "CompletionDate"
											"Completion Date");
				} // InitActivitiesDataTable

				/// <summary>
				/// Every row this table creates, including rows from NewRow, is an
				/// InheritedActivity; the casts in the indexer and in NewActivity rely on this.
				/// </summary>
				protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
				{
					return new InheritedActivity(builder);
				}

				protected override Type GetRowType()
				{
					return typeof(InheritedActivity);
				}

				public InheritedActivity this[int index]
				{
					get { return (InheritedActivity)this.Rows[index]; }
				}

				/// <summary>
				/// Resolves the public id through the comms table to a local id and then looks up
				/// the activity by that id; returns null when no comm matches.
				/// </summary>
				public InheritedActivity FindByPublicId(string publicId) {
					InheritedComm commFound = App.Controller.Comms.FindByPublicId(publicId) as InheritedComm;

					if (commFound == null)
						return null;
					else
						return this.FindById(commFound.LocalId) as InheritedActivity;
				}

				public InheritedActivity FindByActivityBaseIdOwner(int activityBaseId, int owner) {
					// The key values must be given in the view's sort order: activity base id
					// first, owner second.
					int index = this.viewByActivityBaseOwner.Find(new Object[] { activityBaseId, owner });

					// DataView.Find returns -1 when no row matches the key.
					return index < 0 ? null
													  : (InheritedActivity)this.viewByActivityBaseOwner[index].Row;
				}

				/// <summary>
				/// Hides the generated NewActivity so callers get the derived row type; the row is
				/// created but not yet in the table.
				/// </summary>
				public new InheritedActivity NewActivity() {
					return (InheritedActivity)this.NewRow();
				}

				public InheritedActivity NewActivity(String name) {
					InheritedActivity newActivity = this.NewActivity();
					newActivity.Name = name;
					return newActivity;
				}

				/// <summary>
				/// Dispatches on the runtime type; any object that is not a MailItem is cast to
				/// Email, so other types fail with an InvalidCastException.
				/// </summary>
				public InheritedActivity NewActivity(Object email) {
					if (email is IOutlook.MailItem)
						return this.NewActivity((IOutlook.MailItem)email);
					else
						return this.NewActivity((Email)email);
				}

				public InheritedActivity NewActivity(IOutlook.MailItem email) {
					// A missing or empty subject becomes a placeholder name; otherwise the subject
					// is truncated to the Name column's maximum length.
					string name = (email.Subject == null || email.Subject.Length == 0)
								? "(New Activity from Email)"
								: Util.TruncateString(email.Subject, this.NameColumn.MaxLength);

					InheritedActivity newActivity = this.NewActivity(name);

					// Maps Low to Want, Normal to Should, High to Must and anything else to None;
					// without this preference the importance set by the row constructor stays.
					if (App.Preferences.UseEmailImportance) {
						switch (email.Importance) {
							case IOutlook.OlImportance.olImportanceLow:
								newActivity.Importance = (int)Importances.Want;
								break;
							case IOutlook.OlImportance.olImportanceNormal:
								newActivity.Importance = (int)Importances.Should;
								break;
							case IOutlook.OlImportance.olImportanceHigh:
								newActivity.Importance = (int)Importances.Must;
								break;
							default:
								newActivity.Importance = (int)Importances.None;
								break;
						}
					}

					// IMPLEMENTATION NOTE: email.FlagDueBy evaluates as Date.NullDate (i.e., 0001-01-01) if it's not set;
					// so wee need to ignore such naughty dates. We ignore dates that are more than five years away.
					if (Math.Abs(email.FlagDueBy.Year - DateTime.Now.Year) < 5)
						newActivity.DueDate = email.FlagDueBy;

					return newActivity;
				}

				/// <summary>
				/// Same naming and importance mapping as the mail-item overload, but no due date is
				/// copied from a sync email.
				/// </summary>
				internal InheritedActivity NewActivity(Email email) {
					string name = (email.Subject == null || email.Subject.Length == 0)
								? "(New Activity from Email)"
								: Util.TruncateString(email.Subject, this.NameColumn.MaxLength);

					InheritedActivity newActivity = this.NewActivity(name);

					if (App.Preferences.UseEmailImportance) {
						switch (email.Importance) {
							case SyncImportance.Low:
								newActivity.Importance = (int)Importances.Want;
								break;
							case SyncImportance.Normal:
								newActivity.Importance = (int)Importances.Should;
								break;
							case SyncImportance.High:
								newActivity.Importance = (int)Importances.Must;
								break;
							default:
								newActivity.Importance = (int)Importances.None;
								break;
						}
					}

					return newActivity;
				}

				/// <summary>
				/// The child is named after its parent. With the inherit preference it copies
				/// importance, plate flag, due date, status and category; the due date is copied
				/// through NullableDueDate, so an unset parent date stays unset.
				/// </summary>
				public InheritedActivity NewSubActivity(InheritedActivity parentActivity) {
					Trace.WriteLineIf(App.TraceSwitch.TraceVerbose, "Enter: Controller.NewSubActivity");

					InheritedActivity subActivity = this.NewActivity(
						String.Format("(Sub-activity of {0})", parentActivity.Name));

					if (App.Preferences.SubsInheritSuperActivities) {
						subActivity.Importance = (int)parentActivity.Importance;
						subActivity.OnMyPlate = (int)parentActivity.OnMyPlate;
						subActivity.NullableDueDate = parentActivity.NullableDueDate;
						subActivity.Status = parentActivity.Status;
						subActivity.WhereWith = parentActivity.WhereWith;
					}

					return subActivity;
				}

				/// <summary>
				/// Starts from the email's name, importance and due date; when the inherit
				/// preference is on, the parent's values overwrite the importance and due date
				/// taken from the email.
				/// </summary>
				public InheritedActivity NewSubActivity(InheritedActivity activity, IOutlook.MailItem email) {
					Trace.WriteLineIf(App.TraceSwitch.TraceVerbose, "Enter: Controller.NewSubActivity");

					InheritedActivity subActivity = this.NewActivity(email);

					if (App.Preferences.SubsInheritSuperActivities) {
						subActivity.Importance = (int)activity.Importance;
						subActivity.OnMyPlate = (int)activity.OnMyPlate;
						subActivity.NullableDueDate = activity.NullableDueDate;
						subActivity.Status = activity.Status;
						subActivity.WhereWith = activity.WhereWith;
					}

					return subActivity;
				}

				/// <summary>
				/// Runs before the row enters the table. A row with no activity base gets a new
				/// base, which is added and logged; otherwise its existing base is looked up. Then
				/// the cached fields are refreshed from the base and the next local id is assigned.
				/// </summary>
				private void PrepareToAddNewActivity(InheritedActivity newActivity) { Trace.WriteLineIf(App.TraceSwitch.TraceVerbose, "Enter: Controller.PrepareToAddNewActivity");
					// Rows whose okToAdd flag is false are refused here; the builder constructor
					// clears that flag on freshly created rows.
					if (!newActivity.okToAdd)
						throw new Exception("This activity not okToAdd! Probably the wrong method was used to add it to the table");

					// set up their parent activity base
					InheritedActivityBase newActivityBase;
					if (newActivity.IsActivityBaseIdNull()) {
						newActivityBase = App.Controller.ActivityBases.NewActivityBase();
						App.Controller.ActivityBases.AddActivityBase(newActivityBase);
						newActivity.ActivityBaseId = newActivityBase.Id;

						// add the audit log entry for the new activityBase
						AppLog.Add(AppLog.ObjectTypes.ActivityBase, newActivityBase.Id,
								   AppLog.ActionTypes.Add, Controller.NULLID, null, "", null);
					} else {
						newActivityBase = App.Controller.ActivityBases.FindById(newActivity.ActivityBaseId)
										  as InheritedActivityBase;
					}

					// RefreshCache reads shares and notes from the base, so the base must be
					// resolved before this call.
					newActivity.RefreshCache(newActivityBase);
					// The post-increment hands out consecutive ids. Controller_DataLoaded seeds
					// the counter: if the highest existing local id is 41, the next added activity
					// gets 42 and the one after that 43.
					newActivity.LocalId = nextLocalId++;
				} // PrepareToAddNewActivity

				public event DataRowChangeEventHandler ActivityAdded {
					add { this.activityAdded += value; }
					remove { this.activityAdded -= value; }
				}

				/// <summary>
				/// Setting the Obsolete error flag to true makes any call to this overload a
				/// compile error; the throw is only reached through reflection.
				/// </summary>
				[Obsolete("Use one of the explicit overrides to consciously make a choice about " +
						  "autosharing (and pay attention to setting the parent when doing that).", true)]
				public void AddActivity(Activity newActivity) {
					throw new NotImplementedException("Improper AddActivity() called: You must at least specify the autoShare mode");
				}

				/// <summary>
				/// Every overload funnels into the five-argument AddActivity, defaulting to placing
				/// the row as last child, with relation creation left on.
				/// </summary>
				internal void AddActivity(InheritedActivity newActivity, bool autoShare) {
					this.AddActivity(newActivity, null, RelativeActivityRelations.AsLastChild, false, autoShare);
				}

				internal void AddActivity(InheritedActivity newActivity,
			 						 	  InheritedActivity activityBefore, RelativeActivityRelations relativeType,
			 						 	  bool autoShare) {
					this.AddActivity(newActivity, activityBefore, relativeType, false, autoShare);
				}

				internal void AddActivity(InheritedActivity newActivity, bool suppressRelationCreation,
										  bool autoShare) {
					this.AddActivity(newActivity, null, RelativeActivityRelations.AsLastChild, suppressRelationCreation,
									 autoShare);
				}

				internal void AddActivity(InheritedActivity newActivity, string publicId,
			 						 	  bool suppressRelationCreation, bool autoShare) {
					// The public id is registered against the activity's id before the row is
					// added.
					App.Controller.Comms.EnsurePublicId(publicId, newActivity.Id);
					this.AddActivity(newActivity, null, RelativeActivityRelations.AsLastChild, suppressRelationCreation,
									 autoShare);
				}

				/// <summary>
				/// Order of steps: prepare the row (base and local id), insert it, flag changes,
				/// persist, audit-log, create the outline relation, autoshare, and raise
				/// ActivityAdded. The relation is created before the autoshare step, which looks up
				/// the new row's parent.
				/// </summary>
				internal void AddActivity(InheritedActivity newActivity,
										  InheritedActivity activityBefore, RelativeActivityRelations relativeType,
										  bool suppressRelationCreation, bool autoShare) {
					Trace.WriteLineIf(App.TraceSwitch.TraceVerbose, "Enter: Controller.AddActivity");
					this.PrepareToAddNewActivity(newActivity);
					base.AddActivity(newActivity);
					this.HasChanges = true;
					App.Controller.PersistRowAsNeeded(DataRowAction.Add, newActivity);

					// add the audit log entry for the new activity
					AppLog.Add(AppLog.ObjectTypes.Activity, newActivity.Id,
							   AppLog.ActionTypes.Add, newActivity.Owner, null, "", null);

					// establish the relation for this new row
					if (!suppressRelationCreation)
						newActivity.SetRelation(activityBefore, relativeType);

					// If we are shared and this is one of our activities:
					// and our parent is shared: share this with everyone as a tentative.
					if (autoShare && newActivity.Mine) {
						InheritedActivity newActivityParent = newActivity.GetParentActivity();
						// Sharing happens only when a parent row is present and already shared;
						// the child is then shared with the parent's contacts in their roles.
						if (Util.IsRowThere(newActivityParent) && newActivityParent.IsShared())
							newActivity.Share(newActivityParent.ContactsInRoles);
					}

					// ActivityAdded is raised last, so handlers see a row that is fully added,
					// related and possibly shared.
					if (this.activityAdded != null)
						this.activityAdded(this,
								new DataRowChangeEventArgs(newActivity, DataRowAction.Add));
				} // AddActivity

				/// <summary>
				/// Scans every activity in the controller's table and returns the first one with
				/// outline order zero for the given owner, or null if there is none.
				/// </summary>
				internal InheritedActivity GetFirstActivity(int owner) {
					foreach (InheritedActivity activity in App.Controller.Activities)
						if (activity.OutlineOrder == 0 && activity.Owner == owner)
							return activity;

					return null; // didn't find any with an OutlineOrder of zero
				} // GetFirstActivity

				/// <summary>
				/// Gets the prior (Outline-wise) peer to the given activity.
				/// </summary>
				/// <param name="activity"></param>
				/// <returns></returns>
				internal InheritedActivity GetPreviousPeer(InheritedActivity activity) {
					// The previous peer is the activity whose unshared relation (SharedTo equal to
					// NULLID) names this activity as its next peer; null when there is none, e.g.
					// for a first child.
					InheritedActivitiesRelation relationBefore =
						App.Controller.ActivitiesRelations.FindByNextPeerIdSharedTo(activity.Id, Controller.NULLID);

					return relationBefore == null ? null : this.FindById(relationBefore.ActivityId) as
																  InheritedActivity;
				}

				/// <summary>
				/// Deletes all unshared tentative activities we own, regardless of outline context.
				/// </summary>
				/// <returns>the number of activities deleted.</returns>
				public int DeleteAllUnsharedTentatives() {
					// Selects tentative rows owned by the current identity, but only deletes those
					// whose tentative reason is ShareDeleted, relinking their subactivities to the
					// parent; the count covers deleted rows only.
					string condition =
						String.Format(
							"Tentative = 1 AND Owner = {0}",
							App.Identity.Id);

					InheritedActivity[] tentativeActivities = this.Select(condition) as InheritedActivity[];
					int count = 0;

					foreach (InheritedActivity tentativeActivity in tentativeActivities) {
						if (tentativeActivity.GetTentativeReason() == TentativeReason.ShareDeleted) {
							tentativeActivity.Delete(DeleteActivitySubactivitiesModes.LinkSubactivitiesToParent);
							count++;
						}
					}

					return count;
				} // DeleteAllUnsharedTentatives

				/// <summary>
				/// Assembles an array of activities and all their subactivities.
				/// </summary>
				/// <param name="activities">top-level activities whose descendants will be compiled</param>
				/// <param name="includeSelf">whether the 1st level should be included</param>
				/// <returns>array of InheritedActivity's</returns>
				public InheritedActivity[] GetDescendants(InheritedActivity[] activities, bool includeSelf) {
					// Each top-level activity appends itself (when includeSelf is true) and its
					// descendants into one shared list, which is then copied to a typed array.
					ArrayList result = new ArrayList();

					foreach (InheritedActivity activity in activities)
						activity.GetDescendantsAsArrayList(result, includeSelf);

					return result.ToArray(typeof(InheritedActivity)) as InheritedActivity[];
				} // GetDescendants

				/// <summary>
				/// Gets activity owner the number of activities each owns in the local version of the database.
				/// </summary>
				/// <returns>list of owners with their activity counts</returns>
				public Hashtable GetForeignActivityOwners() { Trace.WriteLineIf(App.TraceSwitch.TraceVerbose, "Enter: Controller.GetForeignActivityOwners");
					// Rows not owned by the current identity are grouped by their owner contact
					// row, which serves as the hashtable key.
					InheritedActivity[] nonMyActivities =
						this.Select(String.Format("Owner <> {0}", App.Identity.Id)) as InheritedActivity[];

					Hashtable result = new Hashtable();

					foreach (InheritedActivity activity in nonMyActivities) {
						InheritedContact owner = activity.GetOwner();

						// Example: three foreign rows whose owner resolves to the same contact
						// give that contact a value of 3: first added as 1, then incremented
						// twice.
						if (result.ContainsKey(owner))
							result[owner] = (int)result[owner] + 1;
						else
							result.Add(owner, 1);
					}

					return result;
				} // GetForeignActivityOwners

				/// <summary>
				/// Name edits are trimmed and truncated. A non-string or blank proposal is replaced
				/// with the row's current value, so a column edit never empties Name; e.g. "   "
				/// trims to "" and the old name is kept.
				/// </summary>
				protected override void OnColumnChanging(DataColumnChangeEventArgs e) {
					if (e.Column == this.NameColumn) {
						// Make sure newName is non-null and non-empty after trimming, both now and in the future
						string newName = "";

						if (e.ProposedValue is string)
							newName = Util.TruncateString(e.ProposedValue.ToString().Trim(), this.NameColumn.MaxLength);

						if (newName == "")
							e.ProposedValue = e.Row[e.Column];	// not gonna take it!
						else
							e.ProposedValue = newName;
					}

					base.OnColumnChanging(e);
				} // OnColumnChanging

				protected override void OnColumnChanged(DataColumnChangeEventArgs e) {
					// While the controller's columnChangeHandled flag is set, all handling is
					// skipped, including the base event.
					if (App.Controller.columnChangeHandled)
						return;

					base.OnColumnChanged(e);

					// demultiplex changes to exposed fields
					if (e.Column == this.NameColumn && this.ActivitiesNameChanged != null)
					    this.ActivitiesNameChanged(this, e);
					else if (e.Column == this.StatusColumn && this.activitiesStatusChanged != null)
					    this.activitiesStatusChanged(this, e);
					else if (e.Column == this.ImportanceColumn && this.activitiesImportanceChanged != null)
					    this.activitiesImportanceChanged(this, e);
					else if (e.Column == this.OwnerRoleColumn && this.activitiesOwnerRoleChanged != null)
					    this.activitiesOwnerRoleChanged(this, e);

					// Changes to Name, WhereWith or Comment also raise the shared text-field
					// event.
					if (e.Column == this.NameColumn || e.Column == this.WhereWithColumn ||
						e.Column == this.CommentColumn)
					    if (this.ActivitiesTextFieldChanged != null)
					        this.ActivitiesTextFieldChanged(this, e);

					// notify is true when the row belongs to someone other than the current
					// identity; the owner is compared as text.
					bool notify = e.Row["Owner"].ToString() != App.Identity.Id.ToString();

					// mark the row and changed column as needed, others may depend on this 'chained' change
					App.Controller.MarkRowAsNeeded(e.Column, e.Row, Persistor.activitiesColumns, notify);
				} // OnColumnChanged

				protected override void OnRowChanged(DataRowChangeEventArgs e) {
					// While the controller's rowChangeHandled flag is set, all handling is
					// skipped.
					if (App.Controller.rowChangeHandled)
						return;

					base.OnRowChanged(e);

					// Only Change actions are persisted here; adds are persisted in AddActivity
					// and deletes in OnRowDeleted.
					if (e.Action == DataRowAction.Change) {
						this.HasChanges = true;
						App.Controller.PersistRowAsNeeded(e.Action, e.Row);
					}
				} // OnRowChanged

				protected override void OnRowDeleting(DataRowChangeEventArgs e) {
					// prevent sync and autoshare operations while we destroy the activity relations
					int id = (int)e.Row[App.Controller.Activities.IdColumn];
					// The id is read before the base deletion runs, while the row's values are
					// still readable.
					App.Controller.Comms.SetSync(id, SyncStates.NotShared, SyncReasons.Deleted, false);

					base.OnRowDeleting(e);
				} // OnRowDeleting

				/// <summary>
				/// Flags changes and persists the deletion after the base handler has run.
				/// </summary>
				protected override void OnRowDeleted(DataRowChangeEventArgs e) {
					base.OnRowDeleted(e);

					this.HasChanges = true;
					App.Controller.PersistRowAsNeeded(e.Action, e.Row);
				} // OnRowDeleted

				private int CalculateHighestLocalId() {
					// The rows are sorted by LocalId descending, so the first row holds the
					// highest local id. An empty table gives 0, so the first local id handed out
					// is 1.
					InheritedActivity[] activities = this.Select("", "LocalId DESC") as InheritedActivity[];

					if (activities.Length == 0)
						return 0; // LocalIds are positive
					else
						return activities[0].LocalId;
				} // CalculateHighestLocalId

				/// <summary>
				/// Must run after data is loaded and before any AddActivity, because
				/// PrepareToAddNewActivity draws ids from nextLocalId.
				/// </summary>
				internal void Controller_DataLoaded(object sender, EventArgs e) {
					nextLocalId = CalculateHighestLocalId() + 1;
				} // Controller_DataLoaded

			} // InheritedActivitiesDataTable






			/// <summary>
			/// Pairs a contact with a role. Sorting places Contributors after all other roles, and
			/// entries with the same role are ordered by comparing their contacts.
			/// </summary>
			public class ContactInRole : IComparable {
				private InheritedContact contact;
				private Roles role;

				public ContactInRole(InheritedContact contact, Roles role) {
					this.contact = contact;
					this.role = role;
				}

				public InheritedContact Contact {
					get { return this.contact; }
				}

				public Roles Role {
					get { return this.role; }
				}

				public int CompareTo(Object obj) {
					if (obj == null)
						return 1;

					ContactInRole otherContactInRole = (ContactInRole)obj;

					if (this.role == otherContactInRole.role) {
						return this.contact.CompareTo(otherContactInRole.contact);
					} else {
						// Example: a Contributor compared with any other role returns 1, so it
						// sorts later. Two different roles that are both non-contributor compare
						// as equal (0).
						if (this.role == Roles.Contributor)
							return 1;

						if (otherContactInRole.role == Roles.Contributor)
							return -1;

						return 0;
					}
				}
			} // ContactInRole






			public partial class InheritedActivity : Activity, IDropTarget, IComparable {
				/// <summary>
				/// Outline position and depth live on the row object rather than in table columns;
				/// new rows start at order -1 and depth 0.
				/// </summary>
				private int outlineOrder;
				private int outlineDepth;
				internal InheritedActivity relatedActivity = null;

				internal int OutlineOrder {
					get { return this.outlineOrder; }
					set { this.outlineOrder = value; }
				}

				internal int OutlineDepth {
					get { return this.outlineDepth; }
					set { this.outlineDepth = value; }
				}

				/// <summary>
				/// These getters return NULLID instead of reading a DBNull column, so callers can
				/// compare with NULLID without calling the IsXNull check first.
				/// </summary>
				public override int ActivityBaseId {
					get { return this.IsActivityBaseIdNull() ? Controller.NULLID : base.ActivityBaseId; }
					set { base.ActivityBaseId = value; }
				}

				public override int FYISource {
					get { return this.IsFYISourceNull() ? Controller.NULLID : base.FYISource; }
					set { base.FYISource = value; }
				}

				public override int OriginalId {
					get { return this.IsOriginalIdNull() ? Controller.NULLID : base.OriginalId; }
					set { base.OriginalId = value; }
				}

				public override int Owner {
					get { return this.IsOwnerNull() ? Controller.NULLID : base.Owner; }
					set { base.Owner = value; }
				}

				public override int Requestor {
					get { return this.IsRequestorNull() ? Controller.NULLID : base.Requestor; }
					set { base.Requestor = value; }
				}

				internal bool hasFilteredInDescendant = false;
				internal bool okToAdd = true;

				/// <summary>
				/// A fresh row gets a new activity id and defaults taken from preferences, with the
				/// current identity as both owner and requestor. DatePlateStarted is set to today
				/// only when the row starts on the plate.
				/// </summary>
				internal InheritedActivity(DataRowBuilder builder) : base(builder) {
					// when called from the builder, our Id is really NULLID. We need the Guid before the add.
					if (this.Id == Controller.NULLID) {
						this.okToAdd = false;

						this.Id = App.Controller.ids.GetNewActivityId();
						this.LocalId = 0;
						this.Name = App.Controller.NewActivityName;
						this.Importance = (int)App.Preferences.ActivityInitialImportance;
						this.OnMyPlate = (int)App.Preferences.ActivityInitialOnMyPlate;
						if (this.OnMyPlate == 1)
							this.DatePlateStarted = Date.Today;
						else
							this.SetDatePlateStartedNull();
						this.Status = 0;
						this.Comment = "";
						this.WhereWith = "";
						this.Created = this.Modified = DateTime.Now;
						this.Owner = App.Identity.Id;
						// Setting OriginalId equal to Id marks the row as an original;
						// DeleteTheirActivity uses this same comparison.
						this.OriginalId = this.Id;
						this.SetFYISourceNull();
						this.OutlineOrder = -1;	// new activities come in as first children
						this.OutlineDepth = 0;
						this.Tentative = false;
						this.Review = 0;
						this.OwnerRole = 0;
						this.LinkedNotes = 0;
						this.Requestor = App.Identity.Id;
						this.NumContributors = 0;
						this.NumOutstandingContributors = 0;
					}
				}





				/// <summary>
				/// Sync state is kept in the comms table, keyed by the activity's id, rather than
				/// on the row itself.
				/// </summary>
				internal void SetSync(SyncStates syncState, SyncReasons syncReason) {
					App.Controller.Comms.SetSync(this.Id, syncState, syncReason);
				} // SetSync

				internal SyncStates SyncState {
					get { return App.Controller.Comms.GetSyncState(this.Id); }
					set { App.Controller.Comms.SetSync(this.Id, value); }
				} // SyncState






				/// <summary>
				/// OwnerRole comes from the first share whose contact is the owner and is left
				/// unchanged if no share matches. Example: three contributor shares, one Sent, one
				/// Received and one in another state, give NumContributors 3 and
				/// NumOutstandingContributors 2.
				/// </summary>
				public void RefreshCache(InheritedActivityBase activityBase) {
					// find the share record that pertains to this user, and use it for this user's local role.
					InheritedActivitiesShare[] shares = activityBase.GetActivitiesShares() as InheritedActivitiesShare[];
					foreach (InheritedActivitiesShare share in shares) {
						if (share.ContactId == this.Owner) {
							this.OwnerRole = share.RoleType;
							break;
						}
					}

					// LinkedNotes caches the number of notes attached to the activity base.
					this.LinkedNotes = activityBase.GetActivitiesNotes().Length;
					this.Requestor = activityBase.Requestor;

					// set NumContributors and NumOutstandingContributors
					InheritedActivitiesShare[] contributorShares = this.GetSharesByRole(Roles.Contributor);
					this.NumContributors = contributorShares.Length;
					int outstandingContributors = 0;
					foreach (InheritedActivitiesShare contributorShare in contributorShares)
						if (contributorShare.Acceptance == (int)Acceptances.Sent || contributorShare.Acceptance == (int)Acceptances.Received)
							outstandingContributors++;
					this.NumOutstandingContributors = outstandingContributors;
				} // RefreshCache

				/// <summary>
				/// Watching is stored on the activity base, so it applies to every activity that
				/// shares that base.
				/// </summary>
				public bool IsWatched {
					get { return ((InheritedActivityBase)this.ActivityBase).IsWatched; }
					set { ((InheritedActivityBase)this.ActivityBase).IsWatched = value; }
				} // IsWatched


				/// <summary>
				/// Gets a collection of ContactInRole objects for this activity's activity base.
				/// </summary>
				public ArrayList ContactsInRoles {
					get { return ((InheritedActivityBase)this.ActivityBase).ContactsInRoles; }
				} // InheritedActivity.ContactsInRoles

		#region Destroy Methods

				/// <summary>
				/// Setting the Obsolete error flag to true turns any call to the parameterless
				/// Delete into a compile error, forcing callers to choose a subactivity mode.
				/// </summary>
				[Obsolete("Use Delete(DeleteActivitySubactivitiesModes mode) to consciously make a choice about " +
						  "what to do with any subactivities. Do not use the DataRow.Delete() either.", true)]
				public new void Delete() {
					throw new NotImplementedException("Improper Delete() called: You must pass in the deletion mode");
				}

				public void Delete(DeleteActivitySubactivitiesModes subactivitiesMode) {
					this.Delete(subactivitiesMode, true);
				}

				/// <summary>
				/// Rows that are already deleted or detached are ignored, so a cascade that reaches
				/// the same row twice does nothing the second time. Activities owned by someone
				/// else are refused with an exception; DeleteTheirActivity handles those.
				/// </summary>
				public void Delete(DeleteActivitySubactivitiesModes subactivitiesMode, bool isTopOfDeletionCascade) {
					if (this.RowState == DataRowState.Deleted || this.RowState == DataRowState.Detached)
						return;

					if (this.Owner == App.Identity.Id) {
						this.DeleteMyActivity(subactivitiesMode, isTopOfDeletionCascade);
					} else {
						throw new NotImplementedException("Improper Delete() called: Can only be used for activities we own");
					}
				} // Delete

				/// <summary>
				/// Deletes an activity owned by someone else. It first clears every reference to
				/// the row, then deletes the row, then deletes the activity base if nothing
				/// references it any more.
				/// </summary>
				public void DeleteTheirActivity() {
					if (this.RowState == DataRowState.Deleted || this.RowState == DataRowState.Detached)
						return;

					InheritedActivityBase activityBase = (InheritedActivityBase)this.ActivityBase;

					// remove influence I have on anyone else's activities and link records
					if (this.OriginalId == this.Id) {
						InheritedActivity[] otherActivities =
							App.Controller.Activities.Select("OriginalId = " + this.Id) as InheritedActivity[];
						foreach (InheritedActivity otherActivity in otherActivities)
							otherActivity.SetOriginalIdNull();
					}

					// Relations owned by this activity are deleted. Relations that point at it as
					// parent, first child or next peer have that field nulled, so no relation is
					// left referring to the deleted row.
					InheritedActivitiesRelation[] relations =
						App.Controller.ActivitiesRelations.FindByActivityId(this.Id);
					foreach (InheritedActivitiesRelation relation in relations)
						if (Util.IsRowThere(relation))
							relation.Delete();

					InheritedActivitiesRelation[] relations2 =
						App.Controller.ActivitiesRelations.FindByParentId(this.Id);
					foreach (InheritedActivitiesRelation relation in relations2)
						relation.SetParentIdNull();

					InheritedActivitiesRelation[] relations3 =
						App.Controller.ActivitiesRelations.FindByFirstChildId(this.Id);
					foreach (InheritedActivitiesRelation relation in relations3)
						relation.SetFirstChildIdNull();

					InheritedActivitiesRelation[] relations4 =
						App.Controller.ActivitiesRelations.FindByNextPeerId(this.Id);
					foreach (InheritedActivitiesRelation relation in relations4)
						relation.SetNextPeerIdNull();

					// The controller persists before the row is deleted.
					App.Controller.Persist(true);

					base.Delete();

					// DeleteIfUnreferenced runs after base.Delete, so this row is already deleted
					// when the base checks its references.
					activityBase.DeleteIfUnreferenced();
				} // DeleteTheirActivity

		#endregion

			} // InheritedActivity

		} // Controller

}
