using System;
using System.Collections;
using System.Data;
using System.Text;

namespace Solnotec {

	/// <summary>
	/// Work with the data in an Accomplice schema.  This partial class inherits from the typed Data Source and supplies some 
	/// "helper methods" to work with the data.
	/// </summary>
	public partial class Controller : SchemaTDS {

		/// <summary>
		/// Represents a row in the InheritedActivities table (and adds some convenience methods).
		/// </summary>
		public partial class InheritedActivity : SchemaTDS.Activity, IDropTarget, IComparable {
			// A struct to nest within InheritedActivity.
			public struct Assignment {
				private Controller.InheritedContact contact;
				private string label;
				private string tooltipText;
				public Assignment(Controller.InheritedContact contact, string label, string tooltipText) {
					this.contact = contact;
					this.label = label;
					this.tooltipText = tooltipText;
				}
				public Controller.InheritedContact Contact {get {return this.contact;}}
				public string Label {get {return this.label;}}
				public string TooltipText {get {return this.tooltipText;}}
			}

			/// <summary>
			/// Splices each contact's run of parentless shared relations into that contact's
			/// top-level sibling chain, at its position in canonical tree order. The run goes from
			/// the first to the last one found in the root-owned traversal.
			/// </summary>
			internal void FindAndMoveSharedParentlessRelationsUnderNewlyMovedActivity() {
				Hashtable firstFoundParentlessChildren = new Hashtable();
				Hashtable lastFoundParentlessChildren = new Hashtable();
				// We need to work out where that activity belongs in the canonical tree order. Its relation object will have
				// correct NextPeerId pointers but the activity will still be located under the root node 
				// because the shared relation engine doesn't normally move shared activities.
				// The bulk of this code is similar to CalculateOverallLastRelation, but in this
				// case we need to start search with all parentless shared relations, and for each one
				// we need to continue searching up the chain of NextPeers until we finally reach one
				// for which the GetNextPeerIdSharedTo is null.
				InheritedActivitiesRelation relationUnderRootNode = this.GetActivitiesRelation().GetFirstChildRelation(NULLID);
				if(relationUnderRootNode == null) {
					return; // most likely this was called in a transitional point (such as CreateNewActivity())
				}
				relationUnderRootNode.Activity.TraverseCanonicalTreeCollectingParentlessSharedRelations(
					firstFoundParentlessChildren, lastFoundParentlessChildren);
				foreach(DictionaryEntry entry in firstFoundParentlessChildren) {
					int sharedTo = (int)entry.Key;
					InheritedActivitiesRelation relationToMove = null, 
						previousRelationInSharedTree = null, 
						nextRelationAfterMoved = null,
						nextRelationBeforeMoved =null;
					InheritedActivitiesRelation sharedRelationToMove = (InheritedActivitiesRelation)firstFoundParentlessChildren[sharedTo], 
						lastSharedRelation = (InheritedActivitiesRelation)lastFoundParentlessChildren[sharedTo];
					// This is remembered before the run's tail is cut, so the predecessor of the
					// run can be linked straight to whatever followed the run.
					nextRelationAfterMoved = lastSharedRelation.GetNextPeerRelation(sharedTo);
					// We intend to put it at the start of the child list unless we later find a better location.
					InheritedActivitiesRelation firstRelation = App.Controller.ActivitiesRelations.CalculateOverallFirstRelation(App.Identity.Id, sharedTo);
					InheritedActivitiesRelation relation = firstRelation;
					ArrayList relationsInChildList = new ArrayList();
					while(relation != null) {
						relationsInChildList.Add(relation);
						InheritedActivitiesRelation nextRelation = App.Controller.ActivitiesRelations.FindByActivityIdSharedTo(relation.NextPeerId, sharedTo);
						// Finds the relation whose NextPeerId points to the run's head, so that
						// the run can be unhooked from its old position.
						if(relation.GetNextPeerRelation(sharedTo) != null) {
							if(nextRelation == sharedRelationToMove) {
								relationToMove = relation;
							}
						}

						// The last top-level relation that sorts before the run's head in
						// canonical order becomes the new predecessor of the run.
						if(relation.GetCanonicalOrder() < sharedRelationToMove.GetCanonicalOrder()) {
							previousRelationInSharedTree = relation;
						}
						// The first relation that sorts after the run's tail becomes the run's new
						// successor.
						if(nextRelationBeforeMoved == null
							&& lastSharedRelation.GetCanonicalOrder() < relation.GetCanonicalOrder()) {
							nextRelationBeforeMoved = relation;
						}
						relation = App.Controller.ActivitiesRelations.FindByActivityIdSharedTo(relation.NextPeerId, sharedTo);
					}
					// The tail is cut before any relinking, so the old link cannot survive when no
					// new successor is found.
					lastSharedRelation.SetNextPeerIdNull();
					if(relationToMove != null) {
						if(nextRelationAfterMoved != null) {
							relationToMove.SetNextPeerId(nextRelationAfterMoved.ActivityId);
						}
						else {
							relationToMove.SetNextPeerIdNull();
						}
					}						
					// When the run belongs before the current first relation, there is no
					// predecessor to link from.
					if(firstRelation == nextRelationBeforeMoved) { // this should only happen for the first top-level child
						previousRelationInSharedTree = null;
					}
					if(previousRelationInSharedTree != null) {
						previousRelationInSharedTree.SetNextPeerId(sharedRelationToMove.ActivityId);
					}
					if(nextRelationBeforeMoved != null) {
						lastSharedRelation.SetNextPeerId(nextRelationBeforeMoved.ActivityId);
					}
					else {
						lastSharedRelation.SetNextPeerIdNull();
					}
				}
			}
		
			/// <summary>
			/// Depth-first walk in canonical order: self, then first child, then next peer. For
			/// each contact, firstFound keeps the first parentless shared relation met, and
			/// lastFound is overwritten so that it ends with the last one.
			/// </summary>
			private void TraverseCanonicalTreeCollectingParentlessSharedRelations(Hashtable firstFoundParentlessChildren, Hashtable lastFoundParentlessChildren) {
				InheritedActivitiesRelation activityRelation = this.GetActivitiesRelation();
				foreach(InheritedContact contact in this.GetActivityContacts()) {
					InheritedActivitiesRelation sharedRelation = this.GetActivitiesRelation(contact.Id);
					if(sharedRelation != null
						&& activityRelation.GetParentRelation(contact.Id) == null) {
						if(!firstFoundParentlessChildren.ContainsKey(contact.Id)) {
							firstFoundParentlessChildren.Add(contact.Id, sharedRelation);
						} 
						if(lastFoundParentlessChildren.ContainsKey(contact.Id)) {
							lastFoundParentlessChildren.Remove(contact.Id);
						}
						lastFoundParentlessChildren.Add(contact.Id, sharedRelation);
					}
				}
				InheritedActivitiesRelation firstChildRelation = this.GetActivitiesRelation().GetFirstChildRelation(NULLID);
				if(firstChildRelation != null) {
					firstChildRelation.Activity.TraverseCanonicalTreeCollectingParentlessSharedRelations(
						firstFoundParentlessChildren, lastFoundParentlessChildren);
				}
				InheritedActivitiesRelation nextPeerRelation = this.GetActivitiesRelation().GetNextPeerRelation(NULLID);
				if(nextPeerRelation != null) {
					nextPeerRelation.Activity.TraverseCanonicalTreeCollectingParentlessSharedRelations(
						firstFoundParentlessChildren, lastFoundParentlessChildren);
				}
			}
		

			
			/// <summary>
			/// Activities sort by OutlineOrder. The argument must be an InheritedActivity, or the
			/// cast throws.
			/// </summary>
			public int CompareTo(object otherInheritedActivity) {
				InheritedActivity otherActivity = (InheritedActivity)otherInheritedActivity;
				return this.OutlineOrder.CompareTo(otherActivity.OutlineOrder);
			}
		}

		/// <summary>
		/// Extends the typed subclass of DataTable generated by Visual Studio to add filtering and helper methods.
		/// </summary>
		public partial class InheritedActivitiesRelationsDataTable : SchemaTDS.ActivitiesRelationsDataTable {
			private DataView viewByOwnerSharedTo, viewByActivityId, viewByActivityIdSharedTo, 
				viewByParentId, viewByParentIdSharedTo, viewByParentIdOwnerSharedTo, 
				viewByFirstChildId, viewByFirstChildIdSharedTo, viewByNextPeerId, viewByNextPeerIdSharedTo, viewByParentIdNextPeerIdSharedTo;

			private System.Data.DataRowChangeEventHandler activitiesRelationAdded;

			/// <summary>
			/// Setting this to true also marks the whole controller as changed. Setting it to false
			/// leaves the controller flag as it is.
			/// </summary>
			internal bool HasChanges { 
				get { return this.hasChanges;}
				set {
					this.hasChanges = value;
					if(this.hasChanges) {
						App.Controller.HasChanges = true;
					}
				}
			}
			private bool hasChanges = false;

			// The following three variables are used to allow smoothly recalculating the 
			// NextPeer chain for activities that are potentially shared by more than one parent
			// but never shared with the same parent but have at least one parent outside 
			// the scope of the change. We will need to gather all the nextPeerIds for those in 
			// view at the end of the operation and make sure there are no holes.
			private Hashtable activitiesNeedingSharedRelationUpdating = new Hashtable();
			private Hashtable nextPeersNeedingConstraintCheck = new Hashtable();
			private Hashtable firstChildrenNeedingConstraintCheck = new Hashtable();
			private bool checkRelationLoops = false;

			// Use of these filtered views ensures quick find operations and event firing when a filter is modified.
			internal InheritedActivitiesRelationsDataTable() : base() {
				this.InitActivitiesRelationsDataTable();
			}

			internal InheritedActivitiesRelationsDataTable(DataTable table) : base(table) {
				this.InitActivitiesRelationsDataTable();
			}

			private void InitActivitiesRelationsDataTable() {
				// Each view sorts on its key columns so that the Find methods can look up rows by
				// those keys. Only current rows are indexed, so deleted rows are never returned.
				this.viewByOwnerSharedTo = new DataView((DataTable)this, "", "Owner, SharedTo", DataViewRowState.CurrentRows);
				this.viewByActivityIdSharedTo = new DataView((DataTable)this, "", "ActivityId, SharedTo", DataViewRowState.CurrentRows);
				this.viewByActivityId = new DataView((DataTable)this, "", "ActivityId", DataViewRowState.CurrentRows);
				this.viewByParentId = new DataView((DataTable)this, "", "ParentId", DataViewRowState.CurrentRows);
				this.viewByParentIdSharedTo = new DataView((DataTable)this, "", "ParentId, SharedTo", DataViewRowState.CurrentRows);
				this.viewByParentIdOwnerSharedTo = new DataView((DataTable)this, "", "ParentId, Owner, SharedTo", DataViewRowState.CurrentRows);
				this.viewByFirstChildId = new DataView((DataTable)this, "", "FirstChildId", DataViewRowState.CurrentRows);
				this.viewByFirstChildIdSharedTo = new DataView((DataTable)this, "", "FirstChildId, SharedTo", DataViewRowState.CurrentRows);
				this.viewByNextPeerId = new DataView((DataTable)this, "", "NextPeerId", DataViewRowState.CurrentRows);
				this.viewByNextPeerIdSharedTo = new DataView((DataTable)this, "", "NextPeerId, SharedTo", DataViewRowState.CurrentRows);
				this.viewByParentIdNextPeerIdSharedTo = new DataView((DataTable)this, "", "ParentId, NextPeerId, SharedTo", DataViewRowState.CurrentRows);
			}

			// These methods need overriding so we get back the new row type rather than Microsoft's autogenerated row type.
			protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
				return new InheritedActivitiesRelation(builder);
			}

			protected override Type GetRowType() {
				return typeof(InheritedActivitiesRelation);
			}

			/// <summary>
			/// This event is fired when a row is added through either AddActivitiesRelation() method.
			/// </summary>
			public event System.Data.DataRowChangeEventHandler ActivitiesRelationAdded {
				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
				add {
					this.activitiesRelationAdded += value;
				}
				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
				remove {
					this.activitiesRelationAdded -= value;
				}
			}

			/// <summary>
			/// Adds a relation row after checking it against the existing relations, persists it and fires ActivitiesRelationAdded.
			/// </summary>
			/// <param name="row">the InheritedActivitiesRelation DataRow you wish to add</param>
			public void AddActivitiesRelation(InheritedActivitiesRelation row) {
				// Check uniqueness constraint by hand.
				InheritedActivitiesRelation duplicateRow;
				// A null SharedTo is matched as the root-owned row. A duplicate is only rejected
				// when the Owner is also the same.
				if(!row.IsSharedToNull()) {
					duplicateRow = this.FindByActivityIdSharedTo(row.ActivityId, row.SharedTo);
				}
				else {
					duplicateRow = this.FindByActivityIdSharedTo(row.ActivityId, NULLID);
				}
				if(duplicateRow != null && duplicateRow.Owner == row.Owner) {
					throw new System.Exception("Error in AddActivitiesRelation, found similar relation" + duplicateRow.Id);
				}
				else {
					this.CheckNextPeerIdNotExist(row.NextPeerId, row);
				}

				this.CheckFirstChildIdNotExist(row.FirstChildId, row);
				
				base.AddActivitiesRelation(row);
				this.HasChanges = true;
				// Push the row down to the TDS
				App.Controller.PersistRowAsNeeded(DataRowAction.Add, row);

				// Fire an event
				if(this.activitiesRelationAdded != null) {
					this.activitiesRelationAdded(this, new System.Data.DataRowChangeEventArgs(row, DataRowAction.Add));
				}
			}

			/// <summary>
			/// Adds a relation row like AddActivitiesRelation(row), first recording the given public ID for it.
			/// </summary>
			/// <param name="row">the InheritedActivitiesRelation DataRow you wish to add</param>
			/// <param name="publicId">the public ID that should be recorded when adding this row</param>
			public void AddActivitiesRelation(InheritedActivitiesRelation row, string publicId) {
				// The public ID is recorded before the checks, so it stays recorded even if the
				// row is then rejected.
				App.Controller.Comms.EnsurePublicId(publicId, row.Id);

				// Check uniqueness constraint by hand.
				InheritedActivitiesRelation duplicateRow;
				if(!row.IsSharedToNull()) {
					duplicateRow = this.FindByActivityIdSharedTo(row.ActivityId, row.SharedTo);
				}
				else {
					duplicateRow = this.FindByActivityIdSharedTo(row.ActivityId, NULLID);
				}
				if(duplicateRow != null && duplicateRow.Owner == row.Owner) {
					throw new System.Exception("Error in AddActivitiesRelation, found similar relation" + duplicateRow.Id);
				}
				else {
					this.CheckNextPeerIdNotExist(row.NextPeerId, row);
				}

				this.CheckFirstChildIdNotExist(row.FirstChildId, row);
				
				base.AddActivitiesRelation(row);
				this.HasChanges = true;
				// Push the row down to the TDS
				App.Controller.PersistRowAsNeeded(DataRowAction.Add, row);

				// Fire an event
				if(this.activitiesRelationAdded != null) {
					this.activitiesRelationAdded(this, new System.Data.DataRowChangeEventArgs(row, DataRowAction.Add));
				}
			}

			/// <summary>
			/// Allows direct access to rows as array elements.
			/// </summary>
			/// <param name="index">the index of the row desired</param>
			/// <returns>the row requested</returns>
			public InheritedActivitiesRelation this[int index] {
				get {
					return (InheritedActivitiesRelation)base.Rows[index];
				}
			}

			/// <summary>
			/// finds an item by its public ID (useful for server syncing).
			/// </summary>
			/// <param name="publicId">a string representing the public ID</param>
			/// <returns>the row requested</returns>
			public InheritedActivitiesRelation FindByPublicId(string publicId) {
				SchemaTDS.Comm comm = App.Controller.Comms.FindByPublicId(publicId);
				if(comm == null) {
					return null;
				}
				else {
					return this.FindById(comm.LocalId) as InheritedActivitiesRelation;
				}
			}
			
			/// <summary>The keys of a lookup: a NULLID stands for a null link, as the rows read a null link as NULLID.</summary>
			static object[] Keys(params int[] ids) {
				object[] keys = new object[ids.Length];
				for (int i = 0; i < ids.Length; i++) keys[i] = ids[i] == NULLID ? (object)DBNull.Value : ids[i];
				return keys;
			}

			/// <summary>
			/// finds InheritedActivitiesRelation row(s) by the composite index:
			/// Owner, SharedTo.
			/// </summary>
			/// <param name="owner"> the desired row Owner to match</param>
			/// <param name="sharedTo"> the desired row SharedTo to match</param>
			/// <returns>a collection of rows that matched the search criteria</returns>
			public InheritedActivitiesRelation[] FindByOwnerSharedTo(int owner, int sharedTo) {
				return Util.FindRowsByDataViewParams(viewByOwnerSharedTo, 
					Keys(owner, sharedTo), typeof(InheritedActivitiesRelation)) as InheritedActivitiesRelation[];
			}

			/// <summary>
			/// finds InheritedActivitiesRelation row(s) by the composite index:
			/// ActivityId, SharedTo.
			/// </summary>
			/// <param name="activityId"> the desired row ActivityId to match</param>
			/// <param name="sharedTo"> the desired row SharedTo to match (if it's NULLID we'll return the root-owned node, otherwise any node)</param>
			/// <returns>the row that matched the search criteria</returns>
			public InheritedActivitiesRelation FindByActivityIdSharedTo(int activityId, int sharedTo) {
				// NULLID is never a real activity, so no lookup is made. A NULLID sharedTo
				// searches for a DBNull SharedTo rather than the NULLID value.
				if(activityId == NULLID) {
					return null;
				}
				else if(sharedTo == NULLID) {
					return Util.FindRowByDataViewParams(viewByActivityIdSharedTo, new object[]{ activityId, DBNull.Value }) as InheritedActivitiesRelation;
				}
				else {
					return Util.FindRowByDataViewParams(viewByActivityIdSharedTo, new object[]{ activityId, sharedTo }) as InheritedActivitiesRelation;
				}
			}

			/// <summary>
			/// finds InheritedActivitiesRelation row(s) by the index: ActivityId.
			/// </summary>
			/// <param name="activityId"> the desired row ActivityId to match</param>
			/// <returns>the row that matched the search criteria</returns>
			public InheritedActivitiesRelation[] FindByActivityId(int activityId) {
				// Returns an empty array rather than null, so callers can iterate over the result
				// directly.
				if(activityId == NULLID) {
					return new InheritedActivitiesRelation[0];
				}
				return Util.FindRowsByDataViewParams(viewByActivityId, 
					new object[]{ activityId }, typeof(InheritedActivitiesRelation)) as InheritedActivitiesRelation[];
			}

			/// <summary>
			/// finds InheritedActivitiesRelation row(s) by the index: ParentId.
			/// </summary>
			/// <param name="parentId"> the desired row ParentId to match</param>
			/// <returns>the row(s) that matched the search criteria</returns>
			public InheritedActivitiesRelation[] FindByParentId(int parentId) {
				return Util.FindRowsByDataViewParams(viewByParentId, 
					Keys(parentId), typeof(InheritedActivitiesRelation)) as InheritedActivitiesRelation[];
			}

			/// <summary>
			/// finds InheritedActivitiesRelation row(s) by the index: ParentId, SharedTo.
			/// </summary>
			/// <param name="parentId"> the desired row ParentId to match</param>
			/// <param name="sharedTo">the desired row SharedTo to match</param>
			/// <returns>the row(s) that matched the search criteria</returns>
			public InheritedActivitiesRelation[] FindByParentIdSharedTo(int parentId, int sharedTo) {
				return Util.FindRowsByDataViewParams(viewByParentIdSharedTo, 
					Keys(parentId, sharedTo), typeof(InheritedActivitiesRelation)) as InheritedActivitiesRelation[];
			}

			/// <summary>
			/// finds InheritedActivitiesRelation row(s) by the index: ParentId, Owner, SharedTo.
			/// </summary>
			/// <param name="parentId"> the desired row ParentId to match</param>
			/// <param name="owner"> the desired row Owner to match</param>
			/// <param name="sharedTo"> the desired row SharedTo to match</param>
			/// <returns>the row(s) that matched the search criteria</returns>
			public InheritedActivitiesRelation[] FindByParentIdOwnerSharedTo(int parentId, int owner, int sharedTo) {
				return Util.FindRowsByDataViewParams(viewByParentIdOwnerSharedTo, 
					Keys(parentId, owner, sharedTo), typeof(InheritedActivitiesRelation)) as InheritedActivitiesRelation[];
			}
			
			/// <summary>
			/// finds InheritedActivitiesRelation row(s) by the index: NextPeerId.
			/// </summary>
			/// <param name="nextPeerId"> the desired row NextPeerId to match</param>
			/// <returns>the row(s) that matched the search criteria</returns>
			public InheritedActivitiesRelation[] FindByNextPeerId(int nextPeerId) {
				return Util.FindRowsByDataViewParams(viewByNextPeerId, 
					Keys(nextPeerId), typeof(InheritedActivitiesRelation)) as InheritedActivitiesRelation[];
			}
			
			/// <summary>
			/// finds InheritedActivitiesRelation row(s) by the composite index:
			/// NextPeerId, SharedTo.
			/// </summary>
			/// <param name="nextPeerId"> the desired row NextPeerId to match</param>
			/// <param name="sharedTo"> the desired row SharedTo to match</param>
			/// <returns>the row(s) that matched the search criteria</returns>
			public InheritedActivitiesRelation FindByNextPeerIdSharedTo(int nextPeerId, int sharedTo) {
				return Util.FindRowByDataViewParams(viewByNextPeerIdSharedTo, 
					Keys(nextPeerId, sharedTo)) as InheritedActivitiesRelation;
			}
			
			/// <summary>
			/// finds InheritedActivitiesRelation row(s) by the composite index:
			/// ParentId, NextPeerId, SharedTo.
			/// </summary>
			/// <param name="parentId">the desired row ParentId to match</param>
			/// <param name="nextPeerId"> the desired row NextPeerId to match</param>
			/// <param name="sharedTo"> the desired row SharedTo to match</param>
			/// <returns>the row(s) that matched the search criteria</returns>
			public InheritedActivitiesRelation FindByParentIdNextPeerIdSharedTo(int parentId, int nextPeerId, int sharedTo) {
				return Util.FindRowByDataViewParams(viewByParentIdNextPeerIdSharedTo, 
					Keys(parentId, nextPeerId, sharedTo)) as InheritedActivitiesRelation;
			}

			/// <summary>
			/// finds InheritedActivitiesRelation row(s) by the index: FirstChildId.
			/// </summary>
			/// <param name="firstChildId"> the desired row FirstChildId to match</param>
			/// <returns>the row(s) that matched the search criteria</returns>
			public InheritedActivitiesRelation[] FindByFirstChildId(int firstChildId) {
				return Util.FindRowsByDataViewParams(viewByFirstChildId, 
					Keys(firstChildId), typeof(InheritedActivitiesRelation)) as InheritedActivitiesRelation[];
			}
			
			/// <summary>
			/// finds InheritedActivitiesRelation row(s) by the composite index:
			/// FirstChildId, SharedTo.
			/// </summary>
			/// <param name="firstChildId"> the desired row FirstChildId to match</param>
			/// <param name="sharedTo"> the desired row SharedTo to match</param>
			/// <returns>the row that matched the search criteria</returns>
			public InheritedActivitiesRelation FindByFirstChildIdSharedTo(int firstChildId, int sharedTo) {
				return Util.FindRowByDataViewParams(viewByFirstChildIdSharedTo, 
					Keys(firstChildId, sharedTo)) as InheritedActivitiesRelation;
			}

			internal InheritedActivitiesRelation LastChildRelation(int parentId, int owner, int sharedTo) {
				// Top-level relations have no ParentId to index on, so a filter is used instead.
				// The last one is the relation with neither a parent nor a NextPeerId. If several
				// match, the first returned is used.
				if(parentId == NULLID) { // handle a special case
					string filterExpression;
					if(sharedTo == NULLID) {
						filterExpression  = string.Format("Owner = {0} AND SharedTo IS NULL AND ParentId IS NULL AND NextPeerID IS NULL", 
							owner);
					}
					else {
						filterExpression  = string.Format("Owner = {0} AND SharedTo = {1} AND ParentID IS NULL AND NextPeerId IS NULL",
							owner, sharedTo);
					}
					InheritedActivitiesRelation[] results 
						= App.Controller.ActivitiesRelations.Select(filterExpression) as InheritedActivitiesRelation[];
					if(results.Length == 0) {
						return null;
					}
					return results[0];
				}
				return FindByParentIdNextPeerIdSharedTo(parentId, NULLID, sharedTo);
			}

			internal InheritedActivitiesRelation CalculateOverallFirstRelation(int owner, int sharedTo) {
				string filterExpression;
				if(sharedTo == NULLID) {
					filterExpression  = string.Format("Owner = {0} AND SharedTo IS NULL AND ParentId IS NULL", owner);
				}
				else {
					filterExpression = string.Format("Owner = {0} AND SharedTo = {1} AND ParentId IS NULL", owner, sharedTo);
				}
				InheritedActivitiesRelation[] results 
					= App.Controller.ActivitiesRelations.Select(filterExpression, "Created") as InheritedActivitiesRelation[];
				if(results.Length == 0) {
					return null;
				}
				InheritedActivitiesRelation relation = results[0];
				// The earliest-created parentless relation may not be the head of its chain.
				// Following reverse NextPeerId links back to the relation nobody points at finds
				// the true first one.
				InheritedActivitiesRelation foundRelation = App.Controller.ActivitiesRelations.FindByNextPeerIdSharedTo(relation.ActivityId, sharedTo);
				while(foundRelation != null) {
					relation = foundRelation;
					foundRelation = App.Controller.ActivitiesRelations.FindByNextPeerIdSharedTo(relation.ActivityId, sharedTo);
				}
				return relation;
			}

			/// <summary>
			/// Descends through the last child of each level until it reaches a relation with no
			/// children. That relation is the one shown last in the outline.
			/// </summary>
			internal InheritedActivitiesRelation CalculateOverallLastRelation(int owner, int sharedTo) {
				InheritedActivitiesRelation lastRelationOnLevel = LastChildRelation(NULLID, owner, sharedTo);
				if(lastRelationOnLevel == null) {
					return null;
				}
				while(!lastRelationOnLevel.IsFirstChildIdNull()) {
					lastRelationOnLevel = LastChildRelation(lastRelationOnLevel.ActivityId, owner, sharedTo);
				}
				return lastRelationOnLevel;
			}
			
			/// <summary>
			/// sets various parameters in the cached activities for use when generating the outline in the interface.
			/// It is safe to call multiple times during a read transaction, although it has little cost.
			/// However, avoid calling during a writing transaction because it will most likely clobber the started changes
			/// from calling the SuspendAutoPersist() method.
			/// </summary>
			internal InheritedActivitiesRelation SetOutlineParameters(int owner) {
				// While renumbering is suspended, nothing is recalculated and null is returned,
				// the same as for an empty outline.
				if(App.Controller.OutlineRenumberingSuspended) {
					return null;
				}
				// Depths must come first, because that pass repairs the FirstChildId and
				// NextPeerId links that the ordering walk then follows.
				InheritedActivitiesRelation firstRelation = SetOutlineDepths(null, owner, NULLID, NULLID);
				
				if(firstRelation != null) {
					this.SetOutlineOrders(firstRelation, 0);
				}
				return firstRelation;
			}

			internal void SetOutlineOrders(InheritedActivitiesRelation firstRelation, int firstOutlineOrder) {
				if(App.Controller.OutlineRenumberingSuspended) {
					return;
				}
				App.Controller.SuspendModificationRecording();
				App.Controller.SuspendAutoPersist();
				InheritedActivitiesRelation relation = firstRelation;
				int outlineOrder = firstOutlineOrder;
				Hashtable visitedRelations = new Hashtable();
				// Walks the whole outline in display order, numbering activities 0, 1, 2 and so
				// on. Each relation id is recorded so that a NextPeerId loop throws an error
				// instead of running forever.
				while(relation != null) {
					visitedRelations.Add(relation.Id, relation);
					InheritedActivity activity = App.Controller.Activities.FindById(relation.ActivityId) as InheritedActivity;
					if(activity == null) {
						// A missing activity or a loop leaves the outline unusable, so the catch
						// mode is set to prompt and then close before throwing. Suspend and Resume
						// are not in a finally block here, so a throw leaves them suspended.
						App.ExceptionCatchMode = App.ExceptionCatchModes.PromptThenClose;
						throw new Exception("While trying to determine the order of the activities, encountered a missing activity.");
					}
					activity.OutlineOrder = outlineOrder;
					InheritedActivitiesRelation nextRelation = relation.GetOverallNextRelation(NULLID, true);
					if(nextRelation != null && visitedRelations.ContainsKey(nextRelation.Id)) {
						App.ExceptionCatchMode = App.ExceptionCatchModes.PromptThenClose;
						throw new Exception("While trying to determine the order of the activities, a never-ending loop was detected.");
					}
					relation = nextRelation;
					outlineOrder++;
				}
				App.Controller.ResumeAutoPersist();
				App.Controller.ResumeModificationRecording();
			}

			/// <summary>
			/// sets the outline depths of the activities below the given parent relation and repairs their sibling links.
			/// Avoid calling during a writing transaction because it will most likely clobber the started changes
			/// from calling the SuspendAutoPersist() method.
			/// </summary>
			internal InheritedActivitiesRelation SetOutlineDepths(InheritedActivitiesRelation parentRelation, int owner, int parentOutlineDepth, int sharedTo) {
				App.Controller.SuspendModificationRecording();
				App.Controller.SuspendAutoPersist();
				InheritedActivitiesRelation firstChild = null;
				try {
					firstChild = this.SetOutlineDepthsRecursive(parentRelation, owner, parentOutlineDepth, sharedTo, null);
				}
				finally {
					App.Controller.ResumeAutoPersist();
					App.Controller.ResumeModificationRecording();
				}
				return firstChild;
			}

			/// <summary>
			/// Recomputes depths for a set of changed relations. It skips any relation that has an
			/// ancestor still waiting in the set, because that ancestor's recursion will cover it.
			/// Each relation's starting depth is its count of existing ancestors. For example, a
			/// relation with two ancestors starts at depth 2.
			/// </summary>
			internal void SetOutlineDepths(System.Collections.Hashtable relations, int sharedTo) {
				App.Controller.SuspendModificationRecording();
				App.Controller.SuspendAutoPersist();
				
				try {
					// The clone is the working set. Entries are removed from it as they are
					// handled or reached through recursion, while the original table is enumerated
					// unchanged.
					System.Collections.Hashtable relationsToCheck = (System.Collections.Hashtable) relations.Clone();
					foreach(System.Collections.DictionaryEntry entry in relations) {
						if(entry.Key != null && relationsToCheck.ContainsKey(entry.Key)) {
							relationsToCheck.Remove(entry.Key);
							InheritedActivitiesRelation relation = entry.Key as InheritedActivitiesRelation;
							if(Util.IsRowThere(relation)) {
								int outlineDepth = 0;
								InheritedActivitiesRelation parentRelation = relation.GetParentRelation(sharedTo);
								bool takeAction = true;
								while(Util.IsRowThere(parentRelation)) {
									outlineDepth++;
									// An ancestor that has not yet been visited will reach this
									// relation through its own recursion. Acting now would do the
									// same work twice.
									if(relationsToCheck.ContainsKey(parentRelation)) {
										takeAction = false;
										break;
									}
									parentRelation = parentRelation.GetParentRelation(sharedTo);
								}
								if(takeAction) {
									SetOutlineDepthsRecursive(relation, relation.Owner, outlineDepth, sharedTo, relationsToCheck);
								}
							}
						}
					}
				}
				finally {
					App.Controller.ResumeAutoPersist();
					App.Controller.ResumeModificationRecording();
				}
			}
			
			private InheritedActivitiesRelation SetOutlineDepthsRecursive(InheritedActivitiesRelation parentRelation, int owner, int parentOutlineDepth, int sharedTo, System.Collections.Hashtable unvisitedRelations) {
				InheritedActivitiesRelation firstChild = null;
				if(App.Controller.OutlineRenumberingSuspended) {
					return null;
				}
				bool isRootOwned = sharedTo == NULLID;
				int parentActivityId;
				if(parentRelation == null) {
					parentActivityId = NULLID;
				}
				else {
					parentActivityId = parentRelation.ActivityId;
					// Only the root-owned tree (sharedTo NULLID) writes OutlineDepth. Shared trees
					// repair their links but leave the activity's displayed depth alone.
					if(isRootOwned) {
						parentRelation.Activity.OutlineDepth = parentOutlineDepth;
					}
					// Removing a reached relation stops the outer SetOutlineDepths(Hashtable, int)
					// loop from walking the same subtree again.
					if(unvisitedRelations != null && unvisitedRelations.ContainsKey(parentRelation)) {
						unvisitedRelations.Remove(parentRelation);
					}
				}
				InheritedActivitiesRelation[] childRelations 
					= this.FindByParentIdOwnerSharedTo(parentActivityId, owner, sharedTo);
				if(childRelations.Length == 0) {
					// A parent with no matching children keeps no FirstChildId. A stale value is
					// cleared so the tree cannot point to a child that is not there.
					if(parentRelation != null && !parentRelation.IsFirstChildIdNull()) {
						this.OnOutlineParametersSelfFix(owner, 
							"Where ActivityId = {0} and sharedTo = {1}, needed to set FirstChildId from {2} to \"\"", 
							parentRelation.ActivityId, sharedTo, parentRelation.FirstChildId);
						parentRelation.SetFirstChildIdNull();
					}
				}
				else {
					// Throughout the re-ordering process we ignore any activities or relations
					// that are missing or badly linked, and repair the links between the
					// children found here.
					Hashtable childRelationsByActivityId = new Hashtable();
					Hashtable childRelationsByNextPeerId = new Hashtable();
					ArrayList lastRelations = new ArrayList();
					foreach(InheritedActivitiesRelation childRelation in childRelations) {
						childRelationsByActivityId.Add(childRelation.ActivityId, childRelation);
					}
					foreach(InheritedActivitiesRelation childRelation in childRelations) {
						// Add children that have no NextPeerId to lastRelations.
						if(childRelation.IsNextPeerIdNull()) {
							lastRelations.Add(childRelation);
						}
						// For children that do have valid NextPeerIds, 
						// add them to childRelationsByNextPeerId so we can make a backwards lookup.
						else if(!childRelationsByActivityId.ContainsKey(childRelation.NextPeerId)) {
							this.OnOutlineParametersSelfFix(owner, 
								"Where ActivityId = {0} and sharedTo = {1}, encountered non-peer NextPeerId, needed to set NextPeerId from {2} to -1 and later re-link it", 
								childRelation.ActivityId, sharedTo, childRelation.NextPeerId);
							childRelation.SetNextPeerIdNull(); // although the switch to nulls shouldn't bother anything, it helps prevent confusion
							lastRelations.Add(childRelation);
						}
						else if(childRelationsByNextPeerId.ContainsKey(childRelation.NextPeerId)) {
							this.OnOutlineParametersSelfFix(owner, 
								"Where ActivityId = {0} and sharedTo = {1}, encountered duplicate NextPeerId, needed to set NextPeerId from {2} to -1 and later re-link it", 
								childRelation.ActivityId, sharedTo, childRelation.NextPeerId);
							childRelation.SetNextPeerIdNull(); // although the switch to nulls shouldn't bother anything, it helps prevent confusion
							lastRelations.Add(childRelation);
						}
						// Add valid peering rows to childRelationsByNextPeerId table to make reverse lookups.
						else {
							childRelationsByNextPeerId.Add(childRelation.NextPeerId, childRelation);
						}
					}
					// There may be several unlinked chains of children (this code assures that we add them to the end
					// of the child lists), so we need to merge them.
					InheritedActivitiesRelation prevLast = null;
					// Each relation in lastRelations ends its own chain. The chains are joined in
					// list order: each earlier tail is given a NextPeerId pointing to the next
					// chain's head. For example, chains A→B and C give A→B→C, and firstChild
					// becomes A.
					foreach(InheritedActivitiesRelation lastRelation in lastRelations) {
						ArrayList chain = this.ExtractChainOfLinkedPeers(lastRelation, childRelationsByActivityId, childRelationsByNextPeerId);
						if(firstChild == null) {
							firstChild = chain[0] as InheritedActivitiesRelation;
						}
						if(prevLast == null) {
							prevLast = chain[chain.Count-1] as InheritedActivitiesRelation;
						}
						else {
							InheritedActivitiesRelation currentFirst = chain[0] as InheritedActivitiesRelation;
							InheritedActivitiesRelation currentLast = chain[chain.Count-1] as InheritedActivitiesRelation;
							this.OnOutlineParametersSelfFix(owner, 
								"Where ActivityId = {0} and sharedTo = {1}, for the unlinked chain, needed to set NextPeerId from -1 to {2}", 
								prevLast.ActivityId, sharedTo, currentFirst.ActivityId);
							prevLast.NextPeerId = currentFirst.ActivityId;
							prevLast = currentLast;
						}						
					}

					ArrayList chainInCycle = null;
					// Siblings that were not reached from any chain end must lie on a NextPeerId
					// cycle. Each cycle is broken and appended after the merged chains, and the
					// loop runs until every child has been placed.
					while(childRelationsByActivityId.Count > 0) {
						// at end, we extract the cycle
						chainInCycle = this.ExtractCycleOfLinkedPeers(childRelationsByActivityId, childRelationsByNextPeerId);
						if(firstChild == null) {
							firstChild = chainInCycle[0] as InheritedActivitiesRelation;
						}
						if(prevLast == null) {
							prevLast = chainInCycle[chainInCycle.Count-1] as InheritedActivitiesRelation;
						}
						else {
							InheritedActivitiesRelation currentFirst = chainInCycle[0] as InheritedActivitiesRelation;
							InheritedActivitiesRelation currentLast = chainInCycle[chainInCycle.Count-1] as InheritedActivitiesRelation;
							this.OnOutlineParametersSelfFix(owner, 
								"Where ActivityId = {0} and sharedTo = {1}, encountered unlinked chain after breaking cycle, needed to set NextPeerId from -1 to {2}", 
								prevLast.ActivityId, sharedTo, currentFirst.ActivityId);
							prevLast.NextPeerId = currentFirst.ActivityId;
							prevLast = currentLast;
						}
					}
					// each child now gets the initial formatting for itself and its own children
					foreach(InheritedActivitiesRelation childRelation in childRelations) {
						this.SetOutlineDepthsRecursive(childRelation, owner, parentOutlineDepth+1, sharedTo, unvisitedRelations);
					}
					// we finally set the first child.
					if(parentRelation != null && parentRelation.FirstChildId != firstChild.ActivityId) {
						this.OnOutlineParametersSelfFix(owner, 
							"Where ActivityId = {0} and sharedTo = {1}, needed to set FirstChildId from {2} to {3}", 
							parentRelation.ActivityId, sharedTo, parentRelation.FirstChildId, firstChild.ActivityId);
						parentRelation.SetFirstChildId(firstChild.ActivityId);
					}
				}
				return firstChild;
			}
			
			/// <summary>
			/// Lists each chain in lastRelations by walking backwards from its last relation
			/// through FindByNextPeerIdSharedTo. Every relation is printed with its ActivityId and
			/// its activity's Name.
			/// </summary>
			private string DumpChains(ArrayList lastRelations) {
				StringBuilder builder = new StringBuilder();
				foreach(InheritedActivitiesRelation lastRelation in lastRelations) {
					ArrayList chain = new ArrayList();
					for(InheritedActivitiesRelation currentRelation = lastRelation;
						currentRelation != null;
						currentRelation = this.FindByNextPeerIdSharedTo(currentRelation.ActivityId, currentRelation.SharedTo)) {
						chain.Insert(0, currentRelation);
					}
					builder.AppendFormat("Chain of length {0} -- from {1} ({2}) through {3} ({4}):\r\n", 
						chain.Count,
						((InheritedActivitiesRelation)chain[0]).ActivityId,
						((InheritedActivitiesRelation)chain[0]).Activity.Name,
						((InheritedActivitiesRelation)chain[chain.Count-1]).ActivityId,
						((InheritedActivitiesRelation)chain[chain.Count-1]).Activity.Name);
					foreach(InheritedActivitiesRelation relation in chain) {
						builder.AppendFormat("   {0} ({1})\r\n", relation.ActivityId, relation.Activity.Name);
					}
				}
				return builder.ToString();
			}
			
			/// <summary>
			/// Walks backwards from a chain's last relation, using the reverse NextPeerId lookup,
			/// and returns the chain in forward order. Each visited relation is removed from
			/// childRelationsByActivityId, and each link followed is removed from
			/// childRelationsByNextPeerId. Whatever is left in childRelationsByActivityId
			/// afterwards can only be part of a cycle.
			/// </summary>
			private ArrayList ExtractChainOfLinkedPeers(InheritedActivitiesRelation lastRelation, Hashtable childRelationsByActivityId, Hashtable childRelationsByNextPeerId) {
				ArrayList chain = new ArrayList();
				InheritedActivitiesRelation currentRelation = lastRelation;
				while(true) {
					chain.Insert(0, currentRelation);
					int activityId = currentRelation.ActivityId;
					childRelationsByActivityId.Remove(activityId);
					// A null result means no remaining sibling points at this one, so it is the
					// head of the chain. The walk stops there before removing anything more.
					currentRelation = childRelationsByNextPeerId[activityId] as InheritedActivitiesRelation;
					if(currentRelation == null) {
						break;
					}
					childRelationsByNextPeerId.Remove(activityId);
				}
				return chain;
			}
		}
	}
}
