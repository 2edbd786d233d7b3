/*
 * Wraps a typed ActivitiesRelations row that links an activity into an outline tree through
 * ParentId, NextPeerId and FirstChildId, with SharedTo marking a shared copy of the tree. The link
 * getters turn database nulls into NULLID, so callers compare against one sentinel instead of
 * testing for null. The setters keep the three links and ActivityId distinct, unless a caller
 * suspends the checks during a restructure and then calls
 * CheckActivityParentNextPeerFirstChildError. The navigation helpers walk the tree through
 * App.Controller.ActivitiesRelations lookups keyed by activity id and SharedTo.
 * DeleteSharedRelation unlinks a shared copy from its peer chain before deleting it, and sync
 * state lives in App.Controller.Comms, keyed by the relation Id.
 */
using System;
using System.Data;
using System.Data.SqlTypes;
using System.Diagnostics;

namespace Solnotec
{
	public partial class Controller
	{
		/// <summary>
		/// A version of the DataRow for ActivitiesRelations connections that spells some things out
		/// that were left to me to do on the application side
		/// </summary>
		public partial class InheritedActivitiesRelation : SchemaTDS.ActivitiesRelation, IComparable
		{
			internal InheritedActivitiesRelation(DataRowBuilder builder) : base(builder)
			{
				// A row whose Id is -1 is treated as new: it gets a fresh relation id, all links
				// and SharedTo set to null, and Created and Modified set from a single
				// DateTime.Now read, so the two are equal.
				if (this.Id == -1)
				{
					Id = App.Controller.ids.GetNewRelationId();
					this.SetParentIdNull();
					this.SetNextPeerIdNull();
					this.SetFirstChildIdNull();
					this.SetSharedToNull();
					this.Created = this.Modified = System.DateTime.Now;
				}
			}

			override public int NextPeerId
			{
				get
				{
					if (IsNextPeerIdNull())
						return NULLID;
					else
						return base.NextPeerId;
				}
			}

			override public int FirstChildId
			{
				get
				{
					if (IsFirstChildIdNull())
						return NULLID;
					else
						return base.FirstChildId;
				}
			}

			override public int ParentId
			{
				get
				{
					if (IsParentIdNull())
						return NULLID;
					else
						return base.ParentId;
				}
			}

			override public int SharedTo
			{
				get
				{
					if (IsSharedToNull())
						return NULLID;
					else
						return base.SharedTo;
				}
				set
				{
					// Rejects SharedTo equal to Owner only when the row has an owner and that
					// owner is not the current identity. For example, with Owner 7 and identity 3,
					// setting SharedTo to 7 throws, while 5 or NULLID pass.
					if (
						(value != NULLID) && 
						(!IsNull(App.Controller.ActivitiesRelations.OwnerColumn)) && 
						(this.Owner != App.Identity.Id) && 
						(value == this.Owner)
						)
					{	// SetRelationship can break if the owner of the version is standing in for another owner
						// and setting them to be the same
						throw new Exception("Internal Error: We should not be creating SharedTo's of others' versions of their ActivitiesRelations");
					}
					base.SharedTo = value;
				}
			}

			override public int Owner
			{
				get
				{
					return base.Owner;
				}
				set
				{
					// Mirrors the SharedTo check from the other side, so neither assignment order
					// can make Owner and SharedTo equal on another person's row.
					if (
						(value != NULLID) && 
						(value != App.Identity.Id) && 
						(!IsNull(App.Controller.ActivitiesRelations.SharedToColumn)) &&
						(value == this.SharedTo)
						)
					{	// SetRelationship can break if the owner of the version is standing in for another owner
						// and setting them to be the same
						throw new Exception("Internal Error: We should not be creating SharedTo's of others' versions of their ActivitiesRelations");
					}
					base.Owner = value;
				}
			}
			
			internal void SetSync(SyncStates syncState, SyncReasons syncReason)
			{
				App.Controller.Comms.SetSync(Id, syncState, syncReason);
			}

			internal SyncStates SyncState
			{
				get 
				{ 
					return App.Controller.Comms.GetSyncState(Id); 
				}
				set
				{
					// The write is skipped only when the state is not NotShared and the row is the
					// current user's own canonical copy (Owner is the identity and SharedTo is
					// NULLID). Clearing to NotShared is always passed on.
					bool isNoSharing = (value == SyncStates.NotShared);
					bool sharedToIsNonNull = (Owner != App.Identity.Id) || (SharedTo != NULLID);
					if (isNoSharing || sharedToIsNonNull)
						App.Controller.Comms.SetSync(Id, value);
				}
			}

			internal void SetParentId(int newParentId)
			{
				this.SetParentId(newParentId, false);
			}

			internal void SetParentId(int newParentId, bool suspendErrorCheck)
			{
				// NULLID clears the column before any check runs, so a link can be removed even
				// when other links are inconsistent.
				if (newParentId == NULLID)
				{
					SetParentIdNull();
					return;
				}
				// suspendErrorCheck lets a multi-step move hold links that briefly coincide. The
				// caller then verifies the end state with
				// CheckActivityParentNextPeerFirstChildError.
				if (!suspendErrorCheck)
				{
					if (newParentId == ActivityId)
						throw new Exception("Error in setting ParentId: should not equal ActivityId");
					if (newParentId == NextPeerId)
						throw new Exception("Error in setting ParentId: should not equal NextPeerId");
					if (newParentId == FirstChildId)
						throw new Exception("Error in setting ParentId: should not equal FirstChildId");
				}
				ParentId = newParentId;
			}

			internal void SetNextPeerId(int newNextPeerId)
			{
				this.SetNextPeerId(newNextPeerId, false);
			}

			internal void SetNextPeerId(int newNextPeerId, bool suspendErrorCheck)
			{
				Trace.WriteLineIf(App.TraceSwitch.TraceInfo,
					string.Format("SetNextPeerId on '{0}:{1}' to {2}", Activity.Name, Id, newNextPeerId)
					);
				if (newNextPeerId == NULLID)
				{
					SetNextPeerIdNull();
					return;
				}
				// Re-setting the current next peer returns here, before the checks, so it never
				// throws. The trace line above has still been written.
				if (NextPeerId == newNextPeerId)
					return;
				if (!suspendErrorCheck)
				{
					if (newNextPeerId == ActivityId)
						throw new Exception("Error in setting NextPeerId: should not equal ActivityId");
					if (newNextPeerId == ParentId)
						throw new Exception("Error in setting NextPeerId: should not equal ParentId");
					if (newNextPeerId == FirstChildId)
						throw new Exception("Error in setting NextPeerId: should not equal FirstChildId");
				}
				NextPeerId = newNextPeerId;
			}

			internal void SetFirstChildId(int newFirstChildId)
			{
				this.SetFirstChildId(newFirstChildId, false);
			}

			internal void SetFirstChildId(int newFirstChildId, bool suspendErrorCheck)
			{
				Trace.WriteLineIf(App.TraceSwitch.TraceInfo,
					string.Format("SetFirstChildId on '{0}:{1}' to {2}", Activity.Name, Id, newFirstChildId)
					);
				if (newFirstChildId == NULLID)
				{
					SetFirstChildIdNull();
					return;
				}
				if (!suspendErrorCheck)
				{
					if (newFirstChildId == ActivityId)
						throw new Exception("Error in setting FirstChildId: should not equal ActivityId");
					if (newFirstChildId == ParentId)
						throw new Exception("Error in setting FirstChildId: should not equal ParentId");
					if (newFirstChildId == NextPeerId)
						throw new Exception("Error in setting FirstChildId: should not equal NextPeerId");
				}

				FirstChildId = newFirstChildId;
			}

			/// <summary>
			/// This is included for us to run after a set of changes has been completed
			/// </summary>
			internal void CheckActivityParentNextPeerFirstChildError()
			{
				// Checks all six pairs of the four ids. Pairs where both are null pass, because
				// the getters return NULLID and CheckIdsDiffer ignores equal NULLIDs: ParentId and
				// NextPeerId both NULLID pass, but both 12 throws.
				CheckIdsDiffer(ActivityId, "ActivityId", ParentId, "ParentId");
				CheckIdsDiffer(ActivityId, "ActivityId", NextPeerId, "NextPeerId");
				CheckIdsDiffer(ActivityId, "ActivityId", FirstChildId, "FirstChildId");
				CheckIdsDiffer(ParentId, "ParentId", NextPeerId, "NextPeerId");
				CheckIdsDiffer(ParentId, "ParentId", FirstChildId, "FirstChildId");
				CheckIdsDiffer(NextPeerId, "NextPeerId", FirstChildId, "FirstChildId");
			}

			private void CheckIdsDiffer(int id1, string id1Label, int id2, string id2Label)
			{
				if ((id1 == id2) && (id1 != NULLID))
					throw new Exception(string.Format("Error in Activities Relationship: {0} and {1} are both equal to {2}", id1Label, id2Label, id1));
			}

			internal InheritedActivitiesRelation GetOverallNextRelation(int sharedTo, bool considerChildren)
			{
				InheritedActivitiesRelation nextRelation = null;
				// Returns the pre-order successor within the given SharedTo copy: the first child
				// when considerChildren is set, else the next peer, else the parent's successor
				// with children skipped. A last leaf under parent P yields P's next peer, or
				// climbs further. It returns null past the end of the outline.
				if (considerChildren && FirstChildId != NULLID)
				{	
					nextRelation = App.Controller.ActivitiesRelations.FindByActivityIdSharedTo(FirstChildId, sharedTo);
				}
				else if (NextPeerId != NULLID)
				{
					nextRelation = App.Controller.ActivitiesRelations.FindByActivityIdSharedTo(NextPeerId, sharedTo);
				}
				else if (ParentId != NULLID)
				{
					InheritedActivitiesRelation parentRelation = App.Controller.ActivitiesRelations.FindByActivityIdSharedTo(ParentId, sharedTo);
					nextRelation = parentRelation.GetOverallNextRelation(sharedTo, false);	// false to avoid looking at this child again
				}
				return nextRelation;
			}

			public InheritedActivity Activity
			{
				get
				{
					return App.Controller.Activities.FindById(ActivityId) as InheritedActivity;
				}
			}
			
			public InheritedActivity GetParentActivity(DataRowVersion version)
			{
				// Reads the requested row version, for example Original, so a former parent can
				// still be found after ParentId has changed. A null ParentId gives null.
				object genericParentId = this[App.Controller.ActivitiesRelations.ParentIdColumn, version];
				if (genericParentId == DBNull.Value)
					return null;
				return App.Controller.Activities.FindById((int)genericParentId) as InheritedActivity;
			}

			public InheritedActivity ParentActivity
			{
				get
				{
					if (ParentId == NULLID)
						return null;
					else
						return this.GetParentRow(Table.ParentRelations["ActivitiesRelationsParentId_ActivitiesIdFK"]) as InheritedActivity;
				}
			}

			public InheritedActivity FirstChild
			{
				get
				{
					if (FirstChildId == NULLID)
						return null;
					else
						return this.GetParentRow(Table.ParentRelations["ActivitiesRelationsFirstChildId_ActivitiesIdFK"]) as InheritedActivity;
				}
			}

			public InheritedActivity NextPeer
			{
				get
				{
					if (NextPeerId == NULLID)
						return null;
					else
						return this.GetParentRow(Table.ParentRelations["ActivitiesRelationsNextPeerId_ActivitiesIdFK"]) as InheritedActivity;
				}
			}

			internal InheritedActivitiesRelation RootAncestor
			{
				get
				{
					InheritedActivitiesRelation current = this;
					// Always climbs canonical rows (SharedTo NULLID), whatever this row's own
					// SharedTo is.
					while (!current.IsParentIdNull())
					{
						current = App.Controller.ActivitiesRelations.FindByActivityIdSharedTo(current.ParentId, NULLID);
					}
					return current;
				}
			}

			internal bool HasCanonicalAncestor(InheritedActivitiesRelation ancestor)
			{
				// current starts at this, so a relation counts as its own canonical ancestor.
				InheritedActivitiesRelation current = this;
				// The loop stops at the root, which is tested after it, so an ancestor with no
				// parent is matched too.
				while (!current.IsParentIdNull())
				{
					if (current.ActivityId == ancestor.ActivityId)
						return true;
					current = App.Controller.ActivitiesRelations.FindByActivityIdSharedTo(current.ParentId, NULLID);
				}
				return current.ActivityId == ancestor.ActivityId;
			}

			internal void DeleteSharedRelation()
			{
				if (IsSharedToNull())
					throw new Exception("Error, calling DeleteSharedRelation() on a non-sharedTo relation");
				// Computed before the splice and used as the scan start only when this relation is
				// a root, because a root has no parent whose child list could be scanned.
				InheritedActivitiesRelation canonicalFirstNode = App.Controller.ActivitiesRelations.CalculateOverallFirstRelation(App.Identity.Id, SharedTo);
				this.SpliceChildrenIntoRoot();
				InheritedActivitiesRelation traveler = null;
				if (IsParentIdNull())
					traveler = canonicalFirstNode;
				else
					traveler = GetParentRelation(SharedTo).GetFirstChildRelation(SharedTo);
				// Looks for whatever points at this relation in its SharedTo copy. If this is its
				// parent's first child, the parent's FirstChildId moves to this relation's next
				// peer. Otherwise the predecessor takes over this relation's NextPeerId, so
				// A→this→C becomes A→C. The loop ends at null if no match exists.
				while (traveler != null)
				{	// The second condition below is IMPORTANT when branches have been taken online after going
					// offline, because then at completion, this whole shared branch will be taken offline
					// AGAIN
					if (traveler == this && !IsParentIdNull())
					{
						if (GetNextPeerRelation(SharedTo) != null)
							GetParentRelation(SharedTo).SetFirstChildId(GetNextPeerRelation(SharedTo).ActivityId);
						else
							GetParentRelation(SharedTo).SetFirstChildIdNull();
						break;
					}
					else if (traveler.GetNextPeerRelation(SharedTo) != null && traveler.GetNextPeerRelation(SharedTo).ActivityId == this.ActivityId)
					{
						int oldNextPeerId = NextPeerId;
						// Cleared first because the table's column-change check rejects a
						// NextPeerId that another row in the same SharedTo copy already holds, and
						// this row still holds C.
						SetNextPeerIdNull();
						traveler.SetNextPeerId(oldNextPeerId, true);
						break;
					}
					traveler = traveler.GetNextPeerRelation(SharedTo);
				}
				// The sync record is created while the row still exists, before base.Delete
				// removes it.
				CreateSyncForDeletedRelation();
				base.Delete();
			}
		}
	}
}
