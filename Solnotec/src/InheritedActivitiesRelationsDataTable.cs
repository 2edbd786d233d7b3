using System;
using System.Collections;
using System.Data;

namespace Solnotec
{
	public partial class Controller
	{
		/// <summary>
		/// A version of the DataTable for Activities Relations connections that spells some things out
		/// that were left to me to do on the application side
		/// </summary>
		public partial class InheritedActivitiesRelationsDataTable : SchemaTDS.ActivitiesRelationsDataTable
		{
			/// <summary>
			/// When we find the error case where we have a cycle of multiple activities that list each other as NextPeers,
			/// we break those cycles by setting the NextPeerId to null and picking up the activities that chain had
			/// that aren't yet in our list.  NOTE: Handle with care; don't call on a one-element hashtable
			/// </summary>
			private ArrayList ExtractCycleOfLinkedPeers(Hashtable childRelationsByActivityId, Hashtable childRelationsByNextPeerId)
			{
				// Takes whichever entry the Hashtable enumerates first; which relation that is is
				// not predictable, so the cycle may be broken at any of its members.
				IDictionaryEnumerator childRelationEnumerator = childRelationsByActivityId.GetEnumerator();
				childRelationEnumerator.Reset();
				// MoveNext is not checked, so an empty table makes Value null and the next
				// dereference throws. Callers must pass at least one entry.
				childRelationEnumerator.MoveNext();
				InheritedActivitiesRelation oneChildRelation = childRelationEnumerator.Value as InheritedActivitiesRelation;
				// Drop the NextPeerId index entry before nulling the field, because the chain walk
				// below uses that index and would otherwise find this relation again as someone's
				// predecessor.
				childRelationsByNextPeerId.Remove(oneChildRelation.NextPeerId);
				// Capture the owner before the repair so a fix request can be sent to whoever owns
				// the broken copy.
				int offendingOwner = oneChildRelation.Owner;
				this.OnOutlineParametersSelfFix
				(
					offendingOwner,
					"Where ActivityId = {0} and sharedTo = {1}, encountered cycle that needed to be broken, needed to set NextPeerId from {2} to -1",
					oneChildRelation.ActivityId,
					oneChildRelation.SharedTo,
					oneChildRelation.NextPeerId
				);
				// Cutting one link turns the cycle into a plain chain that starts at this
				// relation's successor side, so the chain walk can end.
				oneChildRelation.SetNextPeerIdNull();
				ArrayList extractedPeers = ExtractChainOfLinkedPeers(oneChildRelation, childRelationsByActivityId, childRelationsByNextPeerId);
				return extractedPeers;
			}

			void OnOutlineParametersSelfFix(int owner, string message, params object[] args)
			{
				// The args are formatted into the message here, so any literal braces in the
				// message text would make string.Format throw.
				string prefixedMessage = "Outline Parameters Self Fix: " + string.Format(message, args);
				System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceError, prefixedMessage, "ERROR");
				// Only another person's relations can be re-requested. The local user's own tree
				// is repaired in place and needs no request.
				if (owner != App.Identity.Id)
				{
					App.Controller.AddRelationFixRequest(owner);
				}
			}

			/// <summary>
			/// Return whether one activity is a sub-activity (to any depth) of another activity
			/// </summary>
			public bool AreRelated(int potentialDescendantId, int potentialAncestorId, int sharedTo)
			{
				int currentActivityId = potentialDescendantId;
				// Walks the ParentId links up from the descendant. It stops when a lookup finds no
				// relation, which includes the top, where ParentId reads as NULLID. A ParentId
				// loop would make this spin forever.
				while (true)
				{
					InheritedActivitiesRelation currentRelation = FindByActivityIdSharedTo(currentActivityId, sharedTo);
					if (currentRelation == null)
						break;
					// Matching on ParentId means an activity is never reported as related to
					// itself.
					if (currentRelation.ParentId == potentialAncestorId)
						return true;
					currentActivityId = currentRelation.ParentId;
				}
				return false;
			}

			/// <summary>
			/// Return the nth ancestor for the given activity (i.e., 1->parent, 2->grandparent), which
			/// is itself an activity id.  If it cannot find such an ancestor because one doesn't exist,
			/// then it returns the top-most ancestor.  Note that we do not consider NextPeers, so be
			/// careful about considering siblings that are specified as subsequent peers
			/// </summary>
			public int FindNthAncestorId(int descendantId, int n, int sharedTo)
			{
				if (n <= 0)
					throw new ApplicationException("The parameter value n must be 1 (parent), 2 (grandparent), etc., not " + n);
				int currentActivityId = descendantId;
				// This stays -1 if the descendant has no relation at all, so callers can get -1
				// rather than the descendant id.
				int ancestorId = -1;
				for (int i = 0; i < n; i++)
				{
					InheritedActivitiesRelation relation = FindByActivityIdSharedTo(currentActivityId, sharedTo);
					if (relation == null)
						return ancestorId;
					if (relation.ParentId == NULLID)
						break;
					ancestorId = currentActivityId = relation.ParentId;
				}
				return ancestorId;
			}

			/// <summary>
			/// Lets you provide one of the three RelativeActivityRelations options
			/// Converts these into the required setRelation(activity, newParent, previousPeer) format
			/// </summary>
			internal void SetRelation(InheritedActivity activity, InheritedActivity activityBefore, RelativeActivityRelations relativeType)
			{
				InheritedActivity newParent = null;
				InheritedActivity previousPeer = null;
				InheritedActivitiesRelation peerRelation;
				switch (relativeType)
				{
					case RelativeActivityRelations.AsFirstChild:
						newParent = activityBefore;
						previousPeer = null;
						break;
					case RelativeActivityRelations.AsNextPeer:
						// A null activityBefore with AsNextPeer puts the activity at the top level
						// with no predecessor, which the lower overload treats as "first root".
						if (activityBefore == null)
						{
							newParent = null;
							previousPeer = null;
						}
						else
						{
							newParent = activityBefore.GetParentActivity();
							previousPeer = activityBefore;
						}
						break;
					case RelativeActivityRelations.AsLastChild:
						newParent = activityBefore;
						if (activityBefore == null)
						{
							peerRelation = this.LastChildRelation(NULLID, activity.Owner, NULLID);
						}
						else
						{
							peerRelation = this.LastChildRelation(activityBefore.Id, activity.Owner, NULLID);
						}
						// The activity is already the last child of the target, so it cannot come
						// after itself. Use its current predecessor instead, which leaves it where
						// it is.
						if (peerRelation != null && peerRelation.ActivityId == activity.Id)
						{
							peerRelation = this.FindByNextPeerIdSharedTo(activity.Id, NULLID);
						}
						if (peerRelation == null)
							previousPeer = null;
						else
							previousPeer = peerRelation.Activity;
						break;
				}
				SetRelation(activity, newParent, previousPeer);
			}

			/// <summary>
			/// Always you to set the relational values between two activities
			/// </summary>
			/// <remarks>This version takes the activity that will be the sub-activity, and then the
			/// two relational peers that will sandwich it in, as either of which will work.  An 
			/// exception will be thrown if either of the others will result in hierarchy loops.</remarks>
			internal void SetRelation(InheritedActivity activity, InheritedActivity newParentActivity, InheritedActivity newPreviousPeer)
			{
				// Checked before any change because the path below differs for a brand-new row. A
				// new row has no links yet, so the loop checks are skipped for it.
				bool activityRelationIsNew = (activity.GetActivitiesRelation() == null);
				if (newParentActivity != null)
				{
					if (!activityRelationIsNew)		// Only check for loops if the relation already exists -- the loop loading error is telling
					{		// us that the relation at this point is incomplete, and it's checking for loops as soon as it sees one saved upstream
						if (activity == newParentActivity)
							throw new HierarchyLoopException("Cannot set activity to be its own sub-activity", activity, newParentActivity);
						// For example, moving A under its own grandchild C means C's ancestors
						// include A, so this throws before any links are touched.
						if (this.AreRelated(newParentActivity.Id, activity.Id, NULLID))
							throw new HierarchyLoopException("The activity's intended parent cannot be one of its subactivities", activity, newParentActivity);
					}
					if (newParentActivity.Owner != activity.Owner)
					{
						Controller.TangledHierarchyException tangledError = new TangledHierarchyException
						("The activity and its intended parent must be owned by the same person", activity, newParentActivity, newPreviousPeer);
						throw tangledError;
					}
				}
				if (newPreviousPeer != null)
				{
					if (activity == newPreviousPeer)
					{
						Controller.HierarchyLoopException peerLoopError = new HierarchyLoopException
						("Cannot set activity to be its own previous peer", activity, newPreviousPeer);
						throw peerLoopError;
					}
					// The previous peer must already sit under the new parent, otherwise the
					// sibling chain would cross two parents.
					if (newPreviousPeer.GetParentActivity() != newParentActivity)
					{
						Controller.TangledHierarchyException tangledError = new TangledHierarchyException
						("The new PreviousPeer must already have the new ParentActivity as its parent", activity, newParentActivity, newPreviousPeer);
						throw tangledError;
					}
				}

				InheritedActivitiesRelation oldNeighbor = null;
				InheritedActivitiesRelation sandWiched = null;
				InheritedActivitiesRelation relation;
				int newParentId;
				int possibleOldParentId = -1;
				try
				{
					// Auto-persist is paused while the links are half rewired. The finally block
					// always resumes it, even when an exception is thrown.
					App.Controller.SuspendAutoPersist();

					// First, validate and transform the three activity details into the four ids we have to work with
					InheritedActivitiesRelation previous;
					if (activityRelationIsNew)
					{								// If it's a new activity, then create a new relation for it
						relation = this.NewActivitiesRelation();
						relation.ActivityId = activity.Id;
						relation.Owner = activity.Owner;
						AddActivitiesRelation(relation);
					}
					else
					{
						relation = activity.GetActivitiesRelation();
					}

					if (newParentActivity == null)
						newParentId = NULLID;
					else
						newParentId = newParentActivity.Id;

					int newPreviousPeerId;
					if (newPreviousPeer == null)
						newPreviousPeerId = NULLID;
					else
						newPreviousPeerId = newPreviousPeer.Id;

					// Order matters: populate the newPeers variable before the parent variable is set, or else you may be
					// querying based on old and new parents.  Have to check for things in the oldPeers, because you may be moving
					// this one around its peers of the existing parent, and then you need to move the old neighbors around it as well
					// if they weren't already done by the oldPeers loop
					InheritedActivitiesRelation oldPeer = App.Controller.ActivitiesRelations.FindByNextPeerIdSharedTo(activity.Id, NULLID);
					// Save the old successor now. The unlink steps below hand it to whichever
					// neighbour took this activity's place.
					int oldPeerId = relation.NextPeerId;
					possibleOldParentId = relation.ParentId;
					if (relation.ParentId != newParentId)
						relation.SetParentId(newParentId, true);
					// Unlink from the old position. If there was a predecessor, it takes over the
					// old successor. Otherwise this was a first child, and the old parent's
					// FirstChildId moves on to the old successor.
					if (Util.IsRowThere(oldPeer))
					{
						oldNeighbor = oldPeer;
						// Null this first so that giving oldPeer the same NextPeerId does not
						// briefly show two rows with the same NextPeerId.
						relation.SetNextPeerId(NULLID);
						oldPeer.SetNextPeerId(oldPeerId);
					}
					else if (possibleOldParentId != NULLID)
					{				// If it was queried as meant as relative to itself, instead, we need to look up how this relates to its parent,
						InheritedActivitiesRelation oldParent = App.Controller.ActivitiesRelations.FindByActivityIdSharedTo(possibleOldParentId, NULLID);
						oldNeighbor = oldParent;			// The following line is why we needed to save oldPeerId before this line could execute
						oldParent.SetFirstChildId(oldPeerId);
					}

					if (newPreviousPeerId != NULLID)
					{		// If we found a peer, we need to make sure that everything is consistent
						previous = newPreviousPeer.GetActivitiesRelation();
						// The last descendant of the new predecessor is the row that comes
						// directly before this activity in outline order, so renumbering can start
						// from it.
						sandWiched = this.GetLastSubRelation(previous, NULLID);
						int previousPeerId = previous.NextPeerId;
						// Error checks are skipped because the other links are still mid-change
						// and could match by chance.
						previous.SetNextPeerId(activity.Id, true);	// Don't bother checking errors, since we know previous 
						relation.SetNextPeerId(previousPeerId);		// has to be pointing to a good value
					}
					else if (newParentId != NULLID)
					{		// If we found no peer, but we found a parent, then make sure that the parent is appropriately notfied
						InheritedActivitiesRelation theParent = newParentActivity.GetActivitiesRelation();
						sandWiched = theParent;
						// Insert as the parent's new first child. The old first child becomes this
						// activity's next peer.
						relation.SetNextPeerId(theParent.FirstChildId, true);
						theParent.SetFirstChildId(activity.Id);
					}
					else
					{
						sandWiched = null;
						// With no parent and no peer, the activity becomes the first root, placed
						// ahead of the owner's current first activity.
						InheritedActivity firstActivity = App.Controller.Activities.GetFirstActivity(activity.Owner);
						if ((firstActivity != null) && (firstActivity != activity))
						{
							relation.SetNextPeerId(firstActivity.Id, true);
						}
					}

					// At this point, we've been disabling debugging of internal inconsistency errors, waiting to be sure that everything is fully set
					relation.CheckActivityParentNextPeerFirstChildError();
				}
				catch (Exception ex)
				{			// Catch these errors and effectively turn the exclamation icon red so we'll hopefully figure out why the data is inconsistent
					// Any failure here leaves the links possibly inconsistent. The catch mode is
					// switched so the user is prompted and the app then closes.
					App.ExceptionCatchMode = App.ExceptionCatchModes.PromptThenClose;
					Exception specificEx = new Exception("Error in setting/changing the relation. See the inner exception.", ex);
					throw specificEx;
				}
				finally
				{
					App.Controller.ResumeAutoPersist();
				}

				// A. Calculate properties that should be applied to every sub-entry (like outline order and outline depth, and sharedTo exceptions)
				// Need to calculate the overall first entry for the owner, so we can use it in either new() or changing (which have different algorithms now)
				InheritedActivitiesRelation overallFirst, firstToSetRelative;
				// A full renumber is needed when there is no anchor, or when an existing row had
				// no old neighbour, meaning it was not linked the usual way.
				if (sandWiched == null || (oldNeighbor == null && !activityRelationIsNew))
				{		// Recalculate the list from scratch if we've had to take some unexpected format repair actions
					overallFirst = CalculateOverallFirstRelation(activity.Owner, NULLID);
					SetOutlineOrders(overallFirst, 0);
				}
				else
				{
					if (activityRelationIsNew)
					{		// Starting a new activity is easy -- we just start from the point we've been given as the peer that we'll
							// get number from -- we'll overwrite the existing number where connected
						firstToSetRelative = sandWiched;
					}
					else
					{
						int newPos = sandWiched.Activity.OutlineOrder;
						int oldPos = oldNeighbor.Activity.OutlineOrder;
						// Renumbering starts from whichever spot, old or new, comes first in the
						// outline. For example, moving from position 10 to position 3 starts
						// renumbering at 3.
						firstToSetRelative = (newPos < oldPos) ? sandWiched : oldNeighbor;
					}
					InheritedActivity firstActivity = firstToSetRelative.Activity;		// Changing this outline order start point will change the whole chain from it on
					SetOutlineOrders(firstToSetRelative, firstActivity.OutlineOrder);
				}

				int outlineDepth;
				// The depth is one more than the new parent's depth, or 0 at the top level.
				// SetOutlineDepths then carries it down through the subtree.
				if (newParentActivity != null)
					outlineDepth = newParentActivity.OutlineDepth + 1;
				else
					outlineDepth = 0;
				this.SetOutlineDepths(relation, activity.Owner, outlineDepth, NULLID);

				// B. Notify that changes have occurred, so certain real-time applications can be made, like activity views getting refreshed
				App.Controller.NotifyHierarchyChanged(activity, possibleOldParentId, newParentId);

				// C. Propagate changes from the unique-per-person relation to its sharedTo copies
				if (App.Controller.SharedRelationUpdatingSuspended)
				{
					// While shared updates are on hold, activities are queued once each by id.
					// ProcessActivitiesNeedingSharedRelationUpdating replays them later.
					if (!activitiesNeedingSharedRelationUpdating.ContainsKey(activity.Id))
					{
						activitiesNeedingSharedRelationUpdating.Add(activity.Id, activity);
					}
				}
				else
				{
					relation.SetSharedRelationPointers();	// Uses canonical version as authoritative
				}
			}

			internal void ProcessActivitiesNeedingSharedRelationUpdating()
			{
				int discrepancyCount = this.activitiesNeedingSharedRelationUpdating.Count;
				foreach (DictionaryEntry updatingEntry in activitiesNeedingSharedRelationUpdating)
				{
					InheritedActivity updatingActivity = updatingEntry.Value as InheritedActivity;
					// A queued activity may have been deleted since it was queued, so rows that
					// are gone are skipped.
					if (Util.IsRowThere(updatingActivity))
					{
						InheritedActivitiesRelation updatingRelation = updatingActivity.GetActivitiesRelation();
						updatingRelation.SetSharedRelationPointers();
					}
				}
				// The table is replaced after the loop rather than cleared during it, because
				// changing a Hashtable while enumerating it throws.
				activitiesNeedingSharedRelationUpdating = new Hashtable();
			}

			internal InheritedActivitiesRelation GetLastRootRelation(int owner, int sharedTo)
			{
				InheritedActivitiesRelation[] relations = null;
				// The last root is the one row with no parent and no next peer. More than one such
				// row means the owner's tree is split.
				relations = this.Select("owner = " + owner + " and sharedTo = " + sharedTo + " and parentId is null and nextPeerId is null") as InheritedActivitiesRelation[];
				if (relations == null || relations.Length == 0)
					return null;
				if (relations.Length > 1)
					throw new Exception("Error in InheritedActivitiesRelation[], more than one root item found for owner " + owner);
				return relations[0];
			}

			internal InheritedActivitiesRelation GetLastSubRelation(InheritedActivitiesRelation startingRelation, int sharedTo)
			{
				InheritedActivitiesRelation current = startingRelation;
				while (true)
				{
					// Descends by last child at each level until there is none. The result is the
					// deepest last descendant, which is the final row of that subtree in outline
					// order.
					InheritedActivitiesRelation tempRelation = this.LastChildRelation(current.ActivityId, current.Owner, sharedTo);
					if (!Util.IsRowThere(tempRelation))
						break;
					current = tempRelation;
				}
				return current;
			}

			public InheritedActivitiesRelation[] GetChildRelations(int parentActivityId, int sharedTo)
			{
				return this.FindByParentIdSharedTo(parentActivityId, sharedTo);
			}

			new public InheritedActivitiesRelation NewActivitiesRelation()
			{
				return (InheritedActivitiesRelation)NewRow();
			}

			/// <summary>
			/// Only call when we're doing operations where we have the entire model sorted, like
			/// an OutlineOrderer
			/// </summary>
			private void CheckNextPeerIdNotExist(int proposedValue, DataRow row)
			{
				// While checks are on hold, only the first row seen for each proposed value is
				// recorded. Later rows with the same value overwrite nothing.
				if (App.Controller.RelationConstraintCheckSuspended)
				{
					if (!nextPeersNeedingConstraintCheck.ContainsKey(proposedValue))
					{
						nextPeersNeedingConstraintCheck.Add(proposedValue, row);
					}
				}
				else
				{
					if (proposedValue == NULLID)
						return;
					int srcSharedTo = (row.IsNull(SharedToColumn)) ? NULLID : (int)row[SharedToColumn];
					InheritedActivitiesRelation previousOne = this.FindByNextPeerIdSharedTo(proposedValue, srcSharedTo);
					if (Util.IsRowThere(previousOne))
					{
						string problemMessage = string.Format(
							"Trying to set a nextPeerId of {0} on a relationship with id = {1} and activityId = {2} while another " +
							"relationship (id = {3} and activityId = {4}) already has that nextPeerId",
							proposedValue, row[IdColumn], row[ActivityIdColumn], previousOne.Id, previousOne.ActivityId);
						throw new ApplicationException(problemMessage);
					}
				}
			}

			/// <summary>
			/// Only call when we're doing operations where we have the entire model sorted, like
			/// an OutlineOrderer
			/// </summary>
			private void CheckFirstChildIdNotExist(int proposedValue, DataRow row)
			{
				if (App.Controller.RelationConstraintCheckSuspended)
				{
					if (!firstChildrenNeedingConstraintCheck.ContainsKey(proposedValue))
					{
						firstChildrenNeedingConstraintCheck.Add(proposedValue, row);
					}
				}
				else
				{
					if (proposedValue == NULLID)
						return;
					int srcSharedTo = (row.IsNull(SharedToColumn)) ? NULLID : (int)row[SharedToColumn];
					InheritedActivitiesRelation previousOne = this.FindByFirstChildIdSharedTo(proposedValue, srcSharedTo);
					if (Util.IsRowThere(previousOne))
					{
						string problemMessage = string.Format(
							"Trying to set a firstChildId of {0} on a relationship with id = {1} and activityId = {2} while another " +
							"relationship (id = {3} and activityId = {4}) already has that firstChildId",
							proposedValue, row[IdColumn], row[ActivityIdColumn], previousOne.Id, previousOne.ActivityId);
						throw new ApplicationException(problemMessage);
					}
				}
			}

			/// <summary>
			/// This should be set true at the end of the outline ordering integrity check, at the point where
			/// BadParents will stop including the first row in the result set.  And then RelationConstraintCheck
			/// will run/resume using the hashtables that it paused work on in the system.
			/// </summary>
			internal bool CheckRelationLoops
			{
				get { return checkRelationLoops; }
				set { checkRelationLoops = value;}
			}

			internal InheritedActivitiesRelation HasBadNextPeers()
			{
				InheritedActivitiesRelation problemPeerRelation = null;
				int badPeerCount = 0;
				// The query leaves out unshared rows, so duplicate next peers are only looked for
				// among sharedTo copies. Only the last duplicate found is returned.
				InheritedActivitiesRelation[] relationsWithPeers = this.Select("nextPeerId is not null and sharedTo is not null") as InheritedActivitiesRelation[];
				foreach (InheritedActivitiesRelation nextPeerRelation in relationsWithPeers)
				{
					if (nextPeerRelation.NextPeerId != NULLID && nextPeerRelation.SharedTo != NULLID)
					{
						// I tested with the verbose settings in Trace and these never come back with a null in them
						InheritedActivitiesRelation[] peerRelations = this.Select(
							"NextPeerId = " + nextPeerRelation.NextPeerId + " and sharedTo = " + nextPeerRelation.SharedTo) as InheritedActivitiesRelation[];
						if (peerRelations.Length > 1)
						{
							System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceError,
								"Error, multiple next peer pointers for this activity " + nextPeerRelation.NextPeerId + ", sharedTo = " + nextPeerRelation.SharedTo);
							problemPeerRelation = nextPeerRelation;
							badPeerCount++;
						}
					}
				}
				return problemPeerRelation;
			}

			internal InheritedActivitiesRelation HasLoops()
			{
				foreach (InheritedActivitiesRelation checkingRelation in this.Select() as InheritedActivitiesRelation[])
				{
					InheritedActivitiesRelation traveler = checkingRelation.GetNextPeerRelation(checkingRelation.SharedTo);
					// The 32000 step limit stops the walk on a cycle that does not pass back
					// through the starting relation.
					for (int i = 0; traveler != null && i < 32000; i++)
					{
						if (traveler == checkingRelation)
						{
							System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceError,
								"Error, loop with nextPeer for relation on activity " + checkingRelation.ActivityId);
							return checkingRelation;
						}
						traveler = traveler.GetNextPeerRelation(checkingRelation.SharedTo);
					}
				}
				return null;
			}

			internal void RelationConstraintCheck()
			{
				foreach (DictionaryEntry entry in nextPeersNeedingConstraintCheck)
				{
					try
					{
						CheckNextPeerIdNotExist((int)entry.Key, entry.Value as DataRow);
					}
					catch
					{
						InheritedActivitiesRelation offendingRelation = entry.Value as InheritedActivitiesRelation;
						InheritedActivitiesRelation[] relationsWithSameNextPeer = this.Select
							("NextPeerId = " + offendingRelation.NextPeerId + " and SharedTo = " + offendingRelation.SharedTo) as InheritedActivitiesRelation[];
						InheritedActivitiesRelation newestRelation = null;
						foreach (InheritedActivitiesRelation relation in relationsWithSameNextPeer)
						{
							// Among rows that share a next peer, the one with the latest Modified
							// value is kept. The others are deleted, together with their activity
							// where one exists.
							if (newestRelation == null || newestRelation.Modified < relation.Modified)
								newestRelation = relation;
						}
						foreach (InheritedActivitiesRelation relation in relationsWithSameNextPeer)
						{
							if (relation != newestRelation)
							{
								if (relation.Activity != null)
									relation.Activity.DeleteTheirActivity();
								else
									relation.Delete();
							}
						}
					}
				}
				foreach (DictionaryEntry entry in firstChildrenNeedingConstraintCheck)
				{
					try
					{
						CheckFirstChildIdNotExist((int)entry.Key, entry.Value as DataRow);
					}
					catch
					{
						InheritedActivitiesRelation offendingRelation = entry.Value as InheritedActivitiesRelation;
						InheritedActivitiesRelation[] relationsWithSameFirstChild = this.Select
							("FirstChildId = " + offendingRelation.FirstChildId + " and SharedTo = " + offendingRelation.SharedTo) as InheritedActivitiesRelation[];
						InheritedActivitiesRelation newestRelation = null;
						foreach (InheritedActivitiesRelation relation in relationsWithSameFirstChild)
						{
							if (newestRelation == null || newestRelation.Modified < relation.Modified)
								newestRelation = relation;
						}
						foreach (InheritedActivitiesRelation relation in relationsWithSameFirstChild)
						{
							if (relation != newestRelation)
							{
								if (relation.Activity != null)
									relation.Activity.DeleteTheirActivity();
								else
									relation.Delete();
							}
						}
					}
				}
			}

			override protected void OnColumnChanged(DataColumnChangeEventArgs e)
			{
				// This flag lets bulk operations turn off all column-change checks and change
				// marking.
				if (App.Controller.columnChangeHandled)
					return;

				if (e.Column.ColumnName == "NextPeerId")
				{
					Hashtable potentialProblemPeerRelations = new Hashtable();
					InheritedActivitiesRelation changedRelation = e.Row as InheritedActivitiesRelation;
					InheritedActivitiesRelation[] peerRelations = this.Select
						("NextPeerId = " + changedRelation.NextPeerId + " and sharedTo = " + changedRelation.SharedTo) as InheritedActivitiesRelation[];
					if (peerRelations.Length > 1)
					{
						System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceError,
							"Error, multiple next peer pointers for this activity " + changedRelation.ActivityId);
					}
				}
				
				if (e.Column == NextPeerIdColumn)
				{
					if (e.ProposedValue == DBNull.Value)
						CheckNextPeerIdNotExist(NULLID, e.Row);
					else
						CheckNextPeerIdNotExist((int)e.ProposedValue, e.Row);
				}
				if (e.Column == FirstChildIdColumn)
				{
					if (e.ProposedValue == DBNull.Value)
						CheckFirstChildIdNotExist(NULLID, e.Row);
					else
						CheckFirstChildIdNotExist((int)e.ProposedValue, e.Row);
				}
				
				base.OnColumnChanged(e);
				// The change is not synced when the row belongs to someone else or is the canonical
				// (unshared) copy.
				bool dontSync = (e.Row[OwnerColumn].ToString() != App.Identity.Id.ToString()) || e.Row.IsNull(SharedToColumn) || (e.Row[SharedToColumn].ToString() == NULLID.ToString());
				App.Controller.MarkRowAsNeeded(e.Column, e.Row, Persistor.activitiesRelationsColumns, dontSync);
			}

			override protected void OnRowChanged(DataRowChangeEventArgs e)
			{
				if (App.Controller.rowChangeHandled)
					return;

				base.OnRowChanged(e);
				if (e.Action == DataRowAction.Change)
				{	// We moved this from OnRowAdded because, for some reason, when trees are dragged
					// HasChanges is set here for updates because OnRowAdded does not fire reliably
					// during tree drags.
					HasChanges = true;		// OnRowAdded isn't firing and this isn't updating the property
					App.Controller.PersistRowAsNeeded(e.Action, e.Row);
				}
			}

			override protected void OnRowDeleting(DataRowChangeEventArgs e)
			{
				// Non-Owners in OutlookMode and OfflineMode tend to validate their activities locally by deleting
				// them and re-adding them.  We don't want that to trigger a sync action, since the delete and the
				// add are to occur in huge numbers in a single sec, and achieve nothing.  We don't want the sync
				// message to go, we don't want to ever see a delay sent either.
				int relationId = (int)e.Row[App.Controller.ActivitiesRelations.IdColumn];
				App.Controller.Comms.SetSync(relationId, SyncStates.NotShared, SyncReasons.Deleted, false);
				base.OnRowDeleting(e);
			}

			override protected void OnRowDeleted(DataRowChangeEventArgs e)
			{
				base.OnRowDeleted(e);
				HasChanges = true;
				App.Controller.PersistRowAsNeeded(e.Action, e.Row);
			}
		}
	}
}
