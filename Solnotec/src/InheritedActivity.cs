/*
 * Deletion, field editing and sharing for one activity row in the in-memory dataset. All copies of
 * an activity, one per owner, are tied together by ActivityBaseId, and the share queries filter
 * the ActivitiesShares and Activities tables by it. DeleteMyActivity handles sub-activities
 * according to a mode, unshares or drops a shared copy, and splices the activity out of the peer
 * and child links in ActivitiesRelations. It then renumbers the outline and removes dependent rows
 * before deleting the row itself. The Set* editors do nothing when the value is unchanged;
 * otherwise they assign it and write a field entry to AppLog. DoShare reconciles a requested list
 * of contacts and roles against the existing shares, and DoRecursiveShare applies it down the
 * outline subtree.
 */
using System;
using System.Collections;
using FirebirdSql.Data.FirebirdClient;
using System.Data;
using System.Diagnostics;
using Infragistics.Win;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinDataSource;


namespace Solnotec {
	public partial class Controller {
		public partial class InheritedActivity : SchemaTDS.Activity, IDropTarget, IComparable {

			/// <summary>
			/// The state check lets a second call on a row that is already deleted or detached
			/// return without doing anything. The cascade mode relies on this because it deletes
			/// sub-activities through Delete.
			/// </summary>
			private void DeleteMyActivity(Controller.DeleteActivitySubactivitiesModes subactivitiesMode, bool isTopOfDeletionCascade) {
				if (RowState == DataRowState.Deleted || RowState == DataRowState.Detached)
					return;
	
				// Id is copied now because the ads cleanup at the end runs after base.Delete(),
				// when the deleted row's current values can no longer be read.
				int thisId = this.Id;
				InheritedActivityBase actBase = (InheritedActivityBase) this.ActivityBase;
	
				// The sub-activities and the parent are read before any relation is relinked, so
				// the switch below works on the outline as it was before deletion.
				Controller.InheritedActivity[] thisSubactivities = this.GetSubActivities();
				InheritedActivity thisParentActivity = this.GetParentActivity();
				InheritedActivity successor = null;
	
				switch(subactivitiesMode) {
				// Each sub-activity is chained as the next peer of the previous successor, which
				// keeps their order. With subs A and B and start S, A follows S and B follows A.
				// The chain starts at RootAncestor when a parent exists, otherwise at this
				// activity.
				case(DeleteActivitySubactivitiesModes.DetachSubactivities):
					// we need to relnk all our subactivities so that they'll become daughter
					// to our parent (or if we don't have any subacts, make them become peers)
					if (Util.IsRowThere(thisParentActivity))
						successor = RootAncestor;
					else
						successor = this;
	
					if (thisSubactivities.Length > 0) {
						// Renumbering is suspended so the SetRelation calls in the loop don't each
						// renumber the outline. A single SetOutlineOrders pass from this
						// activity's relation and OutlineOrder then fixes the order after
						// renumbering resumes.
						App.Controller.SuspendOutlineRenumbering();
						foreach(Controller.InheritedActivity subactivity in thisSubactivities) {
							subactivity.SetRelation(successor, Controller.RelativeActivityRelations.AsNextPeer);
							successor = subactivity;
						}
						App.Controller.ResumeOutlineRenumbering();
						// fix the orderin and depth on all the sub-activity's relations
						App.Controller.ActivitiesRelations.SetOutlineOrders(this.GetActivitiesRelation(), this.OutlineOrder);
					}

					// Each detached sub-activity's relation has its depth reset with a starting
					// depth of 0.
					int subactivityDepth = 0;
					foreach(Controller.InheritedActivity subactivity in thisSubactivities) {
						App.Controller.ActivitiesRelations.SetOutlineDepths(subactivity.GetActivitiesRelation(), subactivity.Owner, subactivityDepth, NULLID);
					}
					break;
				// The chain starts right after this activity, so the sub-activities become peers
				// that follow it. Their depth is set to the level this activity held.
				case(DeleteActivitySubactivitiesModes.LinkSubactivitiesToParent):
					// we need to relnk all our subactivities so that they'll become daughter
					// to our parent (or if we don't have any subacts, make them become peers)
					successor = this;

					if (thisSubactivities.Length > 0) {
						App.Controller.SuspendOutlineRenumbering();
						foreach(Controller.InheritedActivity subactivity in thisSubactivities) {
							subactivity.SetRelation(successor, Controller.RelativeActivityRelations.AsNextPeer);
							successor = subactivity;
						}
						App.Controller.ResumeOutlineRenumbering();
						// fix the orderin and depth on all the sub-activity's relations
						App.Controller.ActivitiesRelations.SetOutlineOrders(this.GetActivitiesRelation(), this.OutlineOrder);
					}

					subactivityDepth = this.OutlineDepth;
					foreach(Controller.InheritedActivity subactivity in thisSubactivities) {
						App.Controller.ActivitiesRelations.SetOutlineDepths(subactivity.GetActivitiesRelation(), subactivity.Owner, subactivityDepth, NULLID);
					}
					break;
				// Sub-activities are deleted recursively with isTopOfDeletionCascade false. Only
				// the outermost call resumes renumbering and recomputes order and depth, so nested
				// calls don't renumber partway through the cascade.
				case(DeleteActivitySubactivitiesModes.CascadingDeleteSubactivities):
					successor = this;

					if (thisSubactivities.Length > 0) {
						App.Controller.SuspendOutlineRenumbering();
	
						foreach(Controller.InheritedActivity subactivity in thisSubactivities) {
							subactivity.Delete(Controller.DeleteActivitySubactivitiesModes.CascadingDeleteSubactivities, false);
						}

						if (isTopOfDeletionCascade) {
							App.Controller.ResumeOutlineRenumbering();
							// fix the orderin and depth on all the sub-activity's relations
							App.Controller.ActivitiesRelations.SetOutlineOrders(this.GetActivitiesRelation(), this.OutlineOrder);

							subactivityDepth = this.OutlineDepth;
							foreach(Controller.InheritedActivity subactivity in thisSubactivities) {
								// The sub-activities were just deleted by the cascade, so only
								// rows still present get their depth set.
								if (Util.IsRowThere(subactivity))
									App.Controller.ActivitiesRelations.SetOutlineDepths(subactivity.GetActivitiesRelation(), subactivity.Owner, subactivityDepth, NULLID);
							}
						}
					}
					break;
				// This mode throws before anything has been modified, so the outline stays as it
				// was when sub-activities exist.
				case(DeleteActivitySubactivitiesModes.NotAllowDeleteActivityWithSubactivities):
					if (thisSubactivities.Length > 0)
						throw new Exception("Deleting an activity that has sub-activities is not allowed in this case");
					break;
				}

				// For a shared activity, a requestor first unshares it and then continues with the
				// full local deletion. Anyone else only drops their own copy through DropMyself
				// and returns, which skips the relinking and cleanup below.
				if (this.IsShared()) {
					if (IsRequestor(App.Identity.Id)) {
						this.Unshare();
					}
					else {
						this.DropMyself();
						return;
					}
				}
	
				// Links to this owner's notes are removed before the activity row goes away.
				Controller.InheritedNote[] thisNotes = (Controller.InheritedNote[])actBase.GetNotes(this.Owner);
				foreach(Controller.InheritedNote note in thisNotes)
					this.UnlinkFromNote(note);
	
				Controller.InheritedActivitiesRelation thisActivityRelation = this.GetActivitiesRelation();
				// This looks up the peer whose NextPeerId points at this activity among unshared
				// relations (SharedTo NULLID), which is the predecessor in the owner's outline.
				Controller.InheritedActivitiesRelation sharedPredecessorActivityRelation = App.Controller.ActivitiesRelations.FindByNextPeerIdSharedTo(Id, NULLID);

				// need to grab anything that we'll need to reset the order with

				//// now we reconstruct the prev-next links...
				int succ = thisActivityRelation.NextPeerId;
				int par = thisActivityRelation.ParentId;

				// now delete the relation
				thisActivityRelation.SetNextPeerIdNull();
				thisActivityRelation.SetFirstChildIdNull();
				Controller.InheritedActivitiesRelation successorRelation = null;
				// The splice goes in one of two ways. With a predecessor peer, that peer's next
				// becomes this activity's successor. Otherwise the parent's first child becomes
				// the successor. For parent P with children X, Y, Z, deleting Y sets X.NextPeer to
				// Z, and deleting X sets P.FirstChild to Y. The relation that now points at the
				// successor is the one renumbering starts from.
				if (Util.IsRowThere(sharedPredecessorActivityRelation)) {
					successorRelation = sharedPredecessorActivityRelation;
					sharedPredecessorActivityRelation.SetNextPeerId(succ);
				}
				else
					if (par != NULLID) {
					Controller.InheritedActivitiesRelation predRelation = App.Controller.ActivitiesRelations.FindByActivityIdSharedTo(par, NULLID);
					successorRelation = predRelation;
					predRelation.SetFirstChildId(succ);
				}
				thisActivityRelation.Delete();

				//// now set the outline positions for all succesors...
				if (successorRelation == null) { // the guy was all alone
					Controller.InheritedActivitiesRelation firstRelation = App.Controller.ActivitiesRelations.CalculateOverallFirstRelation(this.Owner, NULLID);
					App.Controller.ActivitiesRelations.SetOutlineOrders(firstRelation, 0);
				}
				else
					App.Controller.ActivitiesRelations.SetOutlineOrders(successorRelation, successorRelation.Activity.OutlineOrder);

				// finally delete the target-private stuff...
				SchemaTDS.ActivitiesRelation[] ProceedingsSharedTo = (Controller.InheritedActivitiesRelation[])App.Controller.ActivitiesRelations.Select("ActivityId = " + Id);
				if (ProceedingsSharedTo.Length > 0)
					foreach(SchemaTDS.ActivitiesRelation relation in ProceedingsSharedTo)
						((Controller.InheritedActivitiesRelation)relation).DeleteSharedRelation();

				// When this row is its own original, every copy whose OriginalId points at it is
				// cleared, so none refers to a removed row.
				if (OriginalId == Id) {
					SchemaTDS.Activity[] Successors = (Controller.InheritedActivity[])App.Controller.Activities.Select("OriginalId = " + Id);
					foreach(SchemaTDS.Activity copy in Successors)
						((Controller.InheritedActivity)copy).SetOriginalIdNull();
				}

				// Copies of the same base that belong to other owners are deleted here when Comms
				// reports no public id for them (an empty string).
				Controller.InheritedActivity[] sharings = actBase.GetActivities();
				foreach(Controller.InheritedActivity activity in sharings) {
					if (!activity.Mine
					  && App.Controller.Comms.GetPublicId(activity.Id, false) == "")
						activity.DeleteTheirActivity();
				}

				// Pending changes are persisted before the row is deleted and the base is checked
				// for remaining references.
				App.Controller.Persist(true);

				base.Delete();
				// This runs after base.Delete() so that this row no longer counts as a reference
				// when the base decides whether to remove itself.
				actBase.DeleteIfUnreferenced();
	
				// Listeners are told about the parent's hierarchy change only when the activity
				// had a parent.
				if (par != NULLID) {
					InheritedActivity parentActivity = (InheritedActivity) App.Controller.Activities.FindById(par);
					App.Controller.NotifyHierarchyChanged(null, par, NULLID);
				}
	
				// Ads are matched on the saved thisId because the row's own Id is no longer
				// readable. IsRowThere skips any ad already gone.
				Controller.InheritedAd[] inheritedAds = App.Controller.Ads.Select(String.Format("objectid = {0}", thisId)) as Controller.InheritedAd[];
				foreach(Controller.InheritedAd ad in inheritedAds)
					if (Util.IsRowThere(ad))
						ad.Delete();
			}
	
			/// <summary>
			/// Assigning and logging happen only on a real change, so setting the same name twice
			/// writes no AppLog entry. The same pattern holds for the setters that follow.
			/// </summary>
			internal void SetName(string newName) {
				string oldName = this.Name;
				if (oldName == newName)
					return;
				this.Name = newName;
				AppLog.AddFieldEntry(this.Id, App.Controller.Activities.NameColumn.ColumnName, oldName, this.Name);
			}
	
			internal void SetComment(string newComment) {
				string oldComment = this.Comment;
				if (oldComment == newComment)
					return;
				this.Comment = newComment;
				AppLog.AddFieldEntry(this.Id, App.Controller.Activities.CommentColumn.ColumnName, oldComment, this.Comment);
			}
	
			internal void SetWhereWith(string newWhereWith) {
				string oldWhereWith = this.WhereWith;
				if (oldWhereWith == newWhereWith)
					return;
				this.WhereWith = newWhereWith;
				AppLog.AddFieldEntry(this.Id, App.Controller.Activities.WhereWithColumn.ColumnName, oldWhereWith, this.WhereWith);
			}
	
			/// <summary>
			/// Both the old and new values must be defined members of Importances. Enum.GetName
			/// returns null otherwise, and the ToString call would then throw.
			/// </summary>
			internal void SetImportance(int newImportance) {
				int oldImportance = this.Importance;
				if (oldImportance == newImportance)
					return;
				this.Importance = newImportance;
				AppLog.AddFieldEntry(this.Id, App.Controller.Activities.ImportanceColumn.ColumnName, 
					 Enum.GetName(typeof(Controller.Importances), oldImportance).ToString(), 
					 Enum.GetName(typeof(Controller.Importances), this.Importance).ToString());
			}
	
			/// <summary>
			/// Completion date and plate changes are each logged as their own field entries before
			/// the status itself is assigned and logged. For example, going from Active to
			/// Completed stamps CompletionDate with the current time, turns OnMyPlate off if it was
			/// on, and then logs the status change.
			/// </summary>
			internal void SetStatus(int newStatus) {
				int oldStatus = this.Status;
				if (oldStatus == newStatus)
					return;
	
				// finish dates: indirect logging...
				if(oldStatus != (int)Controller.Statuses.Completed && newStatus == (int)Controller.Statuses.Completed) {
					string oldFinishDate = this.IsCompletionDateNull()? "": Date.ToDateTimeString(this.CompletionDate);
					this.CompletionDate = System.DateTime.Now;
					AppLog.AddFieldEntry(this.Id, App.Controller.Activities.CompletionDateColumn.ColumnName, oldFinishDate, Date.ToDateTimeString(this.CompletionDate));
				}
				if(oldStatus == (int)Controller.Statuses.Completed && newStatus != (int)Controller.Statuses.Completed) {
					string oldFinishDate = this.IsCompletionDateNull()? "": Date.ToDateTimeString(this.CompletionDate);
					this.SetCompletionDateNull();
					AppLog.AddFieldEntry(this.Id, App.Controller.Activities.CompletionDateColumn.ColumnName, oldFinishDate, "");
				}
	
				// plate-on logic: indirect logging...
				switch (newStatus) { // the list of statuses that demand `off' my-plating
					// Active is the only status that keeps an activity on the plate. Every other
					// status takes it off and clears the snooze date.
					case((int)Statuses.Active): {
						break;
					}
					default: {
						if (this.OnMyPlate == (int)OnMyPlates.On) {
							this.OnMyPlate = (int)OnMyPlates.Off;
							this.SetOnMyPlateDateNull();
							AppLog.AddFieldEntry(this.Id, App.Controller.Activities.OnMyPlateColumn.ColumnName, OnMyPlates.On.ToString(), OnMyPlates.Off.ToString());
						}
						break;
					}
				}
	
				this.Status = newStatus;
				AppLog.AddFieldEntry(this.Id, App.Controller.Activities.StatusColumn.ColumnName, 
					Enum.GetName(typeof(Controller.Statuses), oldStatus).ToString(), 
						 Enum.GetName(typeof(Controller.Statuses), this.Status).ToString());
			}

			/// <summary>
			/// Turning the plate On clears any snooze date and records today as the plate start.
			/// Any other value clears the start date instead.
			/// </summary>
			internal void SetOnMyPlate(int newOnMyPlate) {
				int oldOnMyPlate = this.OnMyPlate;
				if (oldOnMyPlate == newOnMyPlate)
					return;

				this.OnMyPlate = newOnMyPlate;

				if (this.OnMyPlate == (int)OnMyPlates.On) {
					SetOnMyPlateDateNull();
					DatePlateStarted = Date.Today;
				}
				else
					SetDatePlateStartedNull();

				AppLog.AddFieldEntry(this.Id,App.Controller.Activities.OnMyPlateColumn.ColumnName, 
					 Enum.GetName(typeof(Controller.OnMyPlates), oldOnMyPlate).ToString(), 
					 Enum.GetName(typeof(Controller.OnMyPlates), this.OnMyPlate).ToString());
			}
			
			/// <summary>
			/// The argument is null, DBNull or a boxed DateTime. It is a no-op when both the stored
			/// and new dates are null or the dates are equal.
			/// </summary>
			internal void SetSnooze(object newNullableOnMyPlateDate) {
				bool isNewValueNull = (newNullableOnMyPlateDate == null || newNullableOnMyPlateDate == System.DBNull.Value);
				if ((this.IsOnMyPlateDateNull() && isNewValueNull)
					||(!this.IsOnMyPlateDateNull() && !isNewValueNull && this.OnMyPlateDate == (DateTime)newNullableOnMyPlateDate))
					return;

				// Snoozing an activity that is currently On also logs an On-to-Off plate entry
				// alongside the date entry.
				if (!isNewValueNull && this.OnMyPlate == (int)OnMyPlates.On)
					AppLog.AddFieldEntry(this.Id, App.Controller.Activities.OnMyPlateColumn.ColumnName,
							OnMyPlates.On.ToString(), OnMyPlates.Off.ToString());
				if (!isNewValueNull)
					this.Snooze((DateTime)newNullableOnMyPlateDate);

				string oldOnMyPlateDate = this.IsOnMyPlateDateNull()? "": this.OnMyPlateDate.ToString();
				string newOnMyPlateDate = isNewValueNull? "": newNullableOnMyPlateDate.ToString();
				AppLog.AddFieldEntry(this.Id, App.Controller.Activities.OnMyPlateDateColumn.ColumnName, oldOnMyPlateDate, newOnMyPlateDate);
			}
	
			/// <summary>
			/// The old text is captured before assigning through NullableOnMyPlateDate, and the new
			/// text is read back from the row, so the log shows what the row actually stored.
			/// </summary>
			internal void SetNullableOnMyPlateDate(object newNullableOnMyPlateDate) {
				if ((this.IsOnMyPlateDateNull() && (newNullableOnMyPlateDate == null || newNullableOnMyPlateDate == System.DBNull.Value))
					||(!this.IsOnMyPlateDateNull() && newNullableOnMyPlateDate is DateTime && this.OnMyPlateDate == (DateTime)newNullableOnMyPlateDate))
					return;
	
				string oldOnMyPlateDate = this.IsOnMyPlateDateNull()? "": this.OnMyPlateDate.ToString();
				this.NullableOnMyPlateDate = newNullableOnMyPlateDate;
				string newOnMyPlateDate = this.IsOnMyPlateDateNull()? "": this.OnMyPlateDate.ToString();
				AppLog.AddFieldEntry(this.Id, App.Controller.Activities.OnMyPlateDateColumn.ColumnName, oldOnMyPlateDate, newOnMyPlateDate);
			}
	
			/// <summary>
			/// This acts as a three-way toggle, each branch inside its own AppLog container. Off
			/// and not snoozed turns the plate On. On snoozes until today plus DefaultSnoozeDays,
			/// for example today + 3 when that preference is 3. A snoozed activity has its date
			/// cleared. Only the snoozed branch returns a value, the previous date or Tomorrow when
			/// none was stored. The other branches return null.
			/// </summary>
			internal object ChangeOnMyPlate() { // returns old date, if any
				object oldOnMyPlateDate = null;
				if (this.OnMyPlate == (int)Controller.OnMyPlates.Off && !this.Snoozed) {
					AppLog.OpenContainerEntry(AppLog.ObjectTypes.Activity, this.Id, AppLog.UserActions.ChangeActivity, this.Owner, null, String.Format("Changed On My Plate on activity #{0} ('{1}')", LocalId.ToString(), Name));
					this.SetOnMyPlate((int)Controller.OnMyPlates.On);
					AppLog.CloseContainerEntry();
				}
				else if(this.OnMyPlate == (int)Controller.OnMyPlates.On) { // the action works as snooze button...
									// simple snooze
					AppLog.OpenContainerEntry(AppLog.ObjectTypes.Activity, this.Id, AppLog.UserActions.ChangeActivity, this.Owner, null, String.Format("Snoozed activity #{0} ('{1}')", LocalId.ToString(), Name));
					this.SetSnooze(Date.Today.AddDays(App.Preferences.DefaultSnoozeDays));
					AppLog.CloseContainerEntry();
				}
				else { // it's snoozed...turn it back on
					oldOnMyPlateDate = this.IsOnMyPlateDateNull()? Date.Tomorrow: this.OnMyPlateDate;
					AppLog.OpenContainerEntry(AppLog.ObjectTypes.Activity, this.Id, AppLog.UserActions.ChangeActivity, this.Owner, null, String.Format("Changed On My Plate on activity #{0} ('{1}')", LocalId.ToString(), Name));
					this.SetNullableOnMyPlateDate(System.DBNull.Value);
					AppLog.CloseContainerEntry();
				}
				return oldOnMyPlateDate;
			}
	
			/// <summary>
			/// Same no-op and logging rules as SetNullableOnMyPlateDate, applied to DueDate.
			/// </summary>
			internal void SetNullableDueDate(object newNullableDueDate) {
				if ((this.IsDueDateNull() && (newNullableDueDate == null || newNullableDueDate == System.DBNull.Value))
					||(!this.IsDueDateNull() && newNullableDueDate is DateTime && this.DueDate == (DateTime)newNullableDueDate))
					return;
	
				string oldDueDate = this.IsDueDateNull()? "": this.DueDate.ToString();
				this.NullableDueDate = newNullableDueDate;
				string newDueDate = this.IsDueDateNull()? "": this.DueDate.ToString();
				AppLog.AddFieldEntry(this.Id, App.Controller.Activities.DueDateColumn.ColumnName, oldDueDate, newDueDate);
			}

			/// <summary>
			/// The query returns the distinct field names logged for this activity after sinceDate.
			/// GROUP BY on the name column gives one row per field, and the date is written as
			/// yyyy-MM-dd HH:mm:ss.ffff inside quotes.
			/// </summary>
			internal System.Collections.ArrayList ColumnsChangedSince(DateTime sinceDate) {
				string select = "SELECT {0} FROM {1} WHERE {2} = {3} AND {4} > '{5}' GROUP BY {0}";
				string sql = 
					String.Format(
						select, 
						App.Controller.AppLogFieldEntries.FE_FieldNameColumn.ColumnName, 
						App.Controller.AppLogFieldEntries.TableName, 
						App.Controller.AppLogFieldEntries.FE_ObjectIdColumn.ColumnName, 
						this.Id, 
						App.Controller.AppLogFieldEntries.FE_CreatedColumn.ColumnName, 
						sinceDate.ToString("yyyy-MM-dd HH:mm:ss.ffff"));
				return App.Persistor.ExecuteSqlVectorQuery(sql, true);
			}
			
			
			public Controller.InheritedContact GetOwner() {
				return (Controller.InheritedContact)this.GetParentRow("Activities_OwnerFK");
			}
	
			public bool Mine {
				get {
					return (this.Owner == App.Identity.Id);
				}
			}
	
			/// <summary>
			/// Returns this row when the current identity owns it. Otherwise it looks up the
			/// current identity's copy that shares the same ActivityBaseId.
			/// </summary>
			public Controller.InheritedActivity MyCopy {
				get {
					if (this.Mine)
						return this;
					else
						return App.Controller.Activities.FindByActivityBaseIdOwner(this.ActivityBaseId, App.Identity.Id);
				}
			}

			/// <summary>
			/// Returns true when the activity is shared but the current identity has no share row.
			/// If the current identity owns this copy, it is also marked Tentative.
			/// </summary>
			public bool CheckForMissingMyShare() {
				Controller.InheritedActivitiesShare myShare = this.GetShareByContact(App.Identity.Contact);
				if (!Util.IsRowThere(myShare) && this.IsShared()) {
					if (!this.Tentative && this.Mine)
						this.Tentative = true;
					return true;
				}
				return false;
			}
	
			/// <summary>
			/// Counts the copies of the same base owned by anyone other than the current identity.
			/// </summary>
			public int GetActivitySharesCount() {
				string selectExpr = string.Format("ActivityBaseId = {0} AND Owner <> {1}", this.ActivityBaseId, App.Identity.Id);
				return App.Controller.Activities.Select(selectExpr).Length;
			}
	
			public Controller.InheritedActivity[] GetSharedActivities() {
				return this.GetSharedActivities(false);
			}
	
			/// <summary>
			/// With includeThis, the base's activities are returned as the base provides them.
			/// Otherwise the other copies are returned, current rows only, sorted by OwnerName.
			/// </summary>
			public Controller.InheritedActivity[] GetSharedActivities(bool includeThis){	// retun the copies of this activity
																														// sorted with OwnerName ascending
				if (includeThis)
					return this.ActivityBase.GetActivities() as Controller.InheritedActivity[];
				string selectExpr = string.Format("ActivityBaseId = {0} AND Id <> {1}", ActivityBaseId, Id);
				return (Controller.InheritedActivity[])App.Controller.Activities.Select(selectExpr, "OwnerName", DataViewRowState.CurrentRows);
			}
	
			public Controller.InheritedActivity[] GetSharedContributorActivities() {	// return the copies of this activity
														// of Contributors sorted with OwnerName ascending
				string selectExpr = string.Format("ActivityBaseId = {0} AND OwnerRole = {1}", ActivityBaseId, (int)Controller.Roles.Contributor);
				return (Controller.InheritedActivity[])App.Controller.Activities.Select(selectExpr, "OwnerName", DataViewRowState.CurrentRows);
			}
	
			/// <summary>
			/// The contacts come back in the same order as the share rows for that role.
			/// </summary>
			public Controller.InheritedContact[] GetContactsByRole(Controller.Roles role) {
				Controller.InheritedActivitiesShare[] shares = this.GetSharesByRole(role);
				Controller.InheritedContact[] contacts = new Controller.InheritedContact[shares.Length];
				for (int i = 0;i < shares.Length;i++)
					contacts[i] = (Controller.InheritedContact)shares[i].Contact;
				return contacts;
			}
			
			public Controller.InheritedActivitiesShare[] GetShares() {
				return ((Controller.InheritedActivityBase)this.ActivityBase).GetActivitiesShares() as Controller.InheritedActivitiesShare[];
			}
	
			public Controller.InheritedActivitiesShare[] GetSharesByRole(Controller.Roles role) {
				string selectExpr = string.Format("ActivityBaseId = {0} AND RoleType = {1}", ActivityBaseId, (int)role);
				Controller.InheritedActivitiesShare[] actshares = (Controller.InheritedActivitiesShare[])App.Controller.ActivitiesShares.Select(selectExpr);
				return actshares;
			}
	
			/// <summary>
			/// Returns the first matching share, or null when the contact has none.
			/// </summary>
			public Controller.InheritedActivitiesShare GetShareByContact(Controller.InheritedContact contact) {
				string selectExpr = string.Format("ActivityBaseId = {0} AND ContactId = {1}", ActivityBaseId, contact.Id);
				Controller.InheritedActivitiesShare[] actshares = (Controller.InheritedActivitiesShare[])App.Controller.ActivitiesShares.Select(selectExpr);
				return (actshares.Length == 0? null: actshares[0]);
			}

			/// <summary>
			/// Returns the first copy owned by that owner, or null when there is none.
			/// </summary>
			public Controller.InheritedActivity GetSharedActivity(int owner) {
				string selectExpr = string.Format("ActivityBaseId = {0} AND Owner = {1}", this.ActivityBaseId, owner);
				Controller.InheritedActivity[] acts = (Controller.InheritedActivity[])App.Controller.Activities.Select(selectExpr);
				if (acts == null || acts.Length == 0)
					return null;
				else
					return acts[0];
			}
	
			public Controller.InheritedContact[] GetActivityContacts() { // find out all the Contacts, who have shares of this activity, including the requestor
				string selectExpr = string.Format("ActivityBaseId = {0}", ActivityBaseId);
				Controller.InheritedActivitiesShare[] actshares = (Controller.InheritedActivitiesShare[])App.Controller.ActivitiesShares.Select(selectExpr);
				Controller.InheritedContact[] contacts = new Controller.InheritedContact[actshares.Length];
				for (int i = 0;i < actshares.Length;i++)
					contacts[i] = (Controller.InheritedContact)actshares[i].Contact;
				return contacts;
			}

			public Controller.InheritedContact[] GetUniqueShareContacts(bool includeMyself, bool sort) {
				// all the elements of the returned array are of different Contact=Alias, AccountName, Email
				Controller.InheritedActivityBase actbase = this.ActivityBase as Controller.InheritedActivityBase;
				return actbase.GetUniqueShareContacts(includeMyself, sort);
			}
	
			public Controller.InheritedContact[] GetUniqueEverSharedWithContacts(bool includeMyself, bool sort) {
				// all the elements of the returned array are of different Contact=Alias, AccountName, Email
				Controller.InheritedActivityBase actbase = this.ActivityBase as Controller.InheritedActivityBase;
				return actbase.GetUniqueEverSharedWithContacts(includeMyself, sort);
			}
	
			public Controller.InheritedContact[] GetLeads() {
				return this.GetContactsByRole(Controller.Roles.Lead);
			}
	
			public Controller.InheritedContact GetRequestor() {
				return App.Controller.Contacts.FindById(this.ActivityBase.Requestor) as Controller.InheritedContact;
			}
	
			public Controller.InheritedContact[] GetContributors() {
				return this.GetContactsByRole(Controller.Roles.Contributor);
			}
	
			/// <summary>
			/// Leads come first, then contributors. With one lead and two contributors the result
			/// has 3 entries and the lead at index 0. With no leads, the contributors array itself
			/// is returned.
			/// </summary>
			public Controller.InheritedContact[] GetWorkers() {
				Controller.InheritedContact[] leads = this.GetLeads();
				Controller.InheritedContact[] contributors = this.GetContributors();
				if (leads.Length == 0)
					return contributors;
				Controller.InheritedContact[] workers = new Controller.InheritedContact[leads.Length + contributors.Length];
				leads.CopyTo(workers, 0);
				contributors.CopyTo(workers, leads.Length);
				return workers;
			}
	
			public Controller.InheritedContact[] GetObservers() {
				return this.GetContactsByRole(Controller.Roles.Observer);
			}
	
			/// <summary>
			/// This uses the cached OwnerRole, which DoShare keeps in step for the owner, not a
			/// lookup in the share rows.
			/// </summary>
			public bool IsShared() {
				return (this.OwnerRole != (int)Controller.Roles.NotShared);
			}
	
			internal bool IsSharedWith(int contactId) {
				string selectExpr = string.Format("ActivityBaseId = {0} AND ContactId = {1}", ActivityBaseId, contactId);
				Controller.InheritedActivitiesShare[] actshares = (Controller.InheritedActivitiesShare[])App.Controller.ActivitiesShares.Select(selectExpr);
				if (actshares.Length == 0)
					return false;
				return true;
			}
	
			/// <summary>
			/// Returns NotShared when the current identity has no share row, otherwise the role
			/// from the first matching row.
			/// </summary>
			public Controller.Roles MyRole() {
				string selectExpr = string.Format("ActivityBaseId = {0} AND ContactId = {1}", ActivityBaseId, App.Identity.Id);
				Controller.InheritedActivitiesShare[] actshares = (Controller.InheritedActivitiesShare[])App.Controller.ActivitiesShares.Select(selectExpr);
				if (actshares.Length == 0)
					return Controller.Roles.NotShared;
				return (Controller.Roles)actshares[0].RoleType;
			}
	
			public bool HasRole(int contactId, Controller.Roles role) {
				string selectExpr = string.Format("ActivityBaseId = {0} AND ContactId = {1} AND RoleType = {2}", ActivityBaseId, contactId, (int)role);
				DataRow[] actshares = App.Controller.ActivitiesShares.Select(selectExpr);
				return (actshares.Length > 0);
			}
	
			public bool IsLead(int contactId) {
				return HasRole(contactId, Controller.Roles.Lead);
			}
	
			public bool IsRequestor(int contactId) {
				return (this.ActivityBase.Requestor == contactId);
			}
	
			public bool IsContributor(int contactId) {
				return HasRole(contactId, Controller.Roles.Contributor);
			}
	
			/// <summary>
			/// A worker is anyone holding either a Contributor or a Lead share.
			/// </summary>
			public bool IsWorker(int contactId) {
				return HasRole(contactId, Controller.Roles.Contributor) || HasRole(contactId, Controller.Roles.Lead);
			}
	
			public bool IsObserver(int contactId) {
				return HasRole(contactId, Controller.Roles.Observer);
			}
	
			/// <summary>
			/// The display text depends on whether pointOfViewOwner is the requestor and whether
			/// this copy's role is Lead. An unshared activity gets empty strings and a null owner.
			/// Under Lead with workers, a recipient sees "FYI", while the requestor sees "Owned by"
			/// plus the first worker's alias, ending in ", ...:" when there are several workers.
			/// With no workers it shows "No owner". Under any other role, a recipient sees the
			/// requestor, and the requestor's own view stays empty.
			/// </summary>
			public Assignment GetAssignment(int pointOfViewOwner) {
				// this method returns the information appropriate for this caboose and level of access
				InheritedContact firstOwner = null;
				string ownership = "";
				string ownersList = "";
				if (this.IsShared()) {
					bool isRecepient = (this.Requestor != pointOfViewOwner);
					bool isOwnerTypeIndividual = (this.OwnerRole == (int)Roles.Lead);
					if (isOwnerTypeIndividual) {
						// we'll be interested in the first worker on this actvity
						InheritedContact[] workers = this.GetWorkers();
						if (workers.Length > 0) {
							// ok, got at least one worker
							if (isRecepient)
								ownership = "FYI";
							else {
								firstOwner = workers[0];
								string msg1 = "Owned by ";
								string msg2 = workers.Length > 1? ", ...:": ":";
								ownership = msg1 + firstOwner.Alias + msg2;
							}
							ownersList = (workers.Length == 1? "Owner: ": "Owners: ") + Util.MakeContactsList(workers);
						}
						else {
							ownership = "No owner";
							ownersList = "No one currently owns this activity";
						}
					}
					else {
						if (isRecepient) {
							firstOwner = this.GetRequestor();
							ownership = "Requested by " + firstOwner.Alias;
							InheritedContact[] leads = this.GetWorkers();
							ownersList = (leads.Length == 1? "Owner: ": "Owners: ") + Util.MakeContactsList(leads);
						}
					}
				}
				return new Assignment(firstOwner, ownership, ownersList);
			}
	
			/// <summary>
			/// The method returns early for a null or empty list, and for a single entry unless
			/// addOnly is set.
			/// </summary>
			private void DoShare(IList contactsInRoles, bool addOnly) {
				if (contactsInRoles == null || contactsInRoles.Count == 0 || (contactsInRoles.Count == 1 && !addOnly))
					return;
				// Existing shares are loaded once. Each slot matched below is set to null, so the
				// non-null slots left after the loop are shares that were not requested.
				Controller.InheritedActivitiesShare[] existingShares = (Controller.InheritedActivitiesShare[])App.Controller.ActivitiesShares.Select(String.Format("ACTIVITYBASEID = {0}", this.ActivityBaseId));
				Controller.InheritedContact contact = null;
				Controller.Roles role = Controller.Roles.NotShared;
				bool newSharesAdded = false;
				IList roleContactPairs = null;
				bool found;
				// When the activity is not shared yet and the current identity is not in the list,
				// it is added with a role taken from the InitialOwner preference: Contributor for
				// Me, Lead otherwise.
				if (!this.IsShared()) {
					found = false;
					foreach (ContactInRole cir in contactsInRoles) {
						if (cir.Contact == App.Identity.Contact) {
							found = true;
							break;
						}
					}
					if (!found) {
						// gotta fake it...we imply I'm the owner in this context...
						roleContactPairs = new ArrayList(contactsInRoles);
						Controller.Roles myRole = (Controller.Roles)(App.Preferences.InitialOwner == Controller.InitialOwners.Me? Controller.Roles.Contributor: Controller.Roles.Lead);
						roleContactPairs.Add(new ContactInRole(App.Identity.Contact, myRole));
					}
				}
				if (roleContactPairs == null)
					roleContactPairs = contactsInRoles;
				for (int i = 0;i < roleContactPairs.Count;i++) {
					InheritedActivitiesShare foundShare = null;
					contact = ((ContactInRole)roleContactPairs[i]).Contact;
					role = ((ContactInRole)roleContactPairs[i]).Role;
					int foundIndex = -1;
					// The scan stops at a share whose role already matches. Otherwise it keeps the
					// last share found for that contact.
					for (int j = 0;j < existingShares.Length;j++)
						if (existingShares[j] != null && existingShares[j].ContactId == contact.Id) {
							foundIndex = j;
							foundShare = existingShares[foundIndex];
							if (foundShare.RoleType == (int)role)
								break;
						}
					// The owner's cached OwnerRole is kept in step with the role being assigned,
					// which is what IsShared reads.
					if (this.Owner == contact.Id)	// take care of cached owner role indicator
						this.OwnerRole = (int)role;
					if (foundShare != null) {
						// A role change is applied only when not in add-only mode. The acceptance
						// is reset for other contacts, the share is flagged for sync, and the
						// change is recorded as the sharer's.
						if (foundShare.RoleType != (int)role && !addOnly) {
							Controller.Roles oldRole = (Controller.Roles)foundShare.RoleType;
							foundShare.RoleType = (int)role;
							if (foundShare.ContactId != App.Identity.Id)
								foundShare.Acceptance = (int)Controller.Acceptances.NotSent;
							App.Controller.Comms.SetSync(foundShare.Id, Controller.SyncStates.NeedsSync, Controller.SyncReasons.Changed);
							foundShare.Sharer = App.Identity.Id;
							foundShare.ProcessModification(oldRole);
							newSharesAdded = true;
						}
						existingShares[foundIndex] = null;
					}
					else {
						// A new share is Accepted for the current identity and NotSent for anyone
						// else, and it is registered together with a newly created public id.
						foundShare = App.Controller.ActivitiesShares.NewActivitiesShare();
						foundShare.ActivityBaseId = this.ActivityBaseId;
						foundShare.Sharer = App.Identity.Id;
						foundShare.ContactId = contact.Id;
						foundShare.RoleType = (int)role;
						App.Controller.Comms.SetSync(foundShare.Id, Controller.SyncStates.NeedsSync, Controller.SyncReasons.Added);

						if (foundShare.Contact.Id == App.Identity.Id)
							foundShare.Acceptance = (int)Controller.Acceptances.Accepted;
						else
							foundShare.Acceptance = (int)Controller.Acceptances.NotSent;
						string publicId = App.Controller.Comms.GetPublicId(foundShare.Id, true);
						App.Controller.ActivitiesShares.AddActivitiesShare(foundShare, publicId);

						if (foundIndex != -1)
							existingShares[foundIndex] = null;
						newSharesAdded = true;
					}
				}
				bool requestorsShareRemains = false;
				// Leftover shares of other contacts are deleted with a broadcast. A leftover share
				// of the current identity is kept and leads to DropMyself at the end. In both
				// cases the pass counts as a change.
				if (!addOnly)	// remove any of the old contributors that are not among the workers passed in,
													// also if they are not the only workers around, but keep the requestor's
													// share: they are special.
					for (int i = 0;i < existingShares.Length;i++) {
						if (existingShares[i] != null) {
							if (((Controller.InheritedContact)existingShares[i].Contact).Id != App.Identity.Id)
								existingShares[i].Delete(Controller.BroadcastMode.BroadcastShareChangeAndClearCache);
							else
								requestorsShareRemains = true;
							newSharesAdded = true;
						}
					}
				// When nothing was added, changed or removed, no sync flags are set.
				if (!newSharesAdded)
					return;

				SchemaTDS.ActivitiesNotesLink[] ProceedingsNoteLinks = (Controller.InheritedActivitiesNotesLink[])App.Controller.ActivitiesNotes.Select(String.Format("ActivityBaseId = {0}", this.ActivityBaseId));
				// Only notes linked to this base that have note shares are flagged for sync, so
				// they travel with the newly shared activity.
				foreach(Controller.InheritedActivitiesNotesLink link in ProceedingsNoteLinks) {
					if (App.Controller.NotesShares.Select(String.Format("NoteId = {0}", link.NoteId)).Length <= 0)
						continue;
					Controller.InheritedNote note = (Controller.InheritedNote)App.Controller.Notes.FindById(link.NoteId);
					if (Util.IsRowThere(note))
						App.Controller.Comms.SetSync(note.Id, Controller.SyncStates.NeedsSync, Controller.SyncReasons.Added);
				}

				// The base is marked Shared, and both the base and this row are flagged for sync
				// after the share rows are updated.
				this.ActivityBase.Sharing = (int)Controller.ShareStatus.Shared;
				App.Controller.Comms.SetSync(this.ActivityBase.Id, Controller.SyncStates.NeedsSync, Controller.SyncReasons.Changed);
				App.Controller.Comms.SetSync(this.Id, Controller.SyncStates.NeedsSync, Controller.SyncReasons.Changed);
	
				if (requestorsShareRemains)
					DropMyself();
			}
	
			/// <summary>
			/// Shares this activity and then, when subtree is set, each child's activity
			/// recursively with addOnly true, so existing shares further down are never reassigned
			/// or removed.
			/// </summary>
			private void DoRecursiveShare(IList contactsInRoles, bool subtree, bool addOnly) {
				// this worker's copy of the activity that this call is recursing down from is assumed
				// to be just modified, so we won't touch it here.
				DoShare(contactsInRoles, addOnly);
				// now do children...
				if (subtree) {
					Controller.InheritedActivitiesRelation[] children = this.GetChildRelations();
				
					Controller.InheritedActivity activity;
					foreach (Controller.InheritedActivitiesRelation relation in children) {
						activity = relation.Activity;
						activity.DoRecursiveShare(contactsInRoles, subtree, true); // we always add shares on recursion, as only an activity added had no recipients
						// this activity's outline position is kosher, gotta check the kid's
						if (relation.Owner != App.Identity.Id || relation.SharedTo != NULLID)
							App.Controller.Comms.SetSync(relation.Id, Controller.SyncStates.NeedsSync, Controller.SyncReasons.Added);
					}
				}
			}
		}
	}
}
