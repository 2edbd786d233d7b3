/*
 * Adds sharing, scheduling, hierarchy, note-attachment and drag-and-drop behaviour to activity
 * rows of the Controller dataset. Sharing checks a contact-and-role list, then either withdraws
 * the current user (unsharing or dropping) or passes the list to DoRecursiveShare. Accepting,
 * rejecting and handling dropped shares update share, share-change and app-log rows, and mark
 * changed rows with Comms.NeedsSync. Hierarchy queries go through
 * App.Controller.ActivitiesRelations with NULLID as the sharedTo key, which these methods treat as
 * the current user's own view of the tree. Drops are routed by the clipboard data type to
 * reparenting, note linking, sharing or new attached notes.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace Solnotec
{
	public partial class Controller : SchemaTDS
	{
		#region Inherited tables & rows

		public partial class InheritedActivity : Activity, IDropTarget, IComparable
		{
			#region Sharing

			/// <summary>
			/// Share this activity with one or more other contacts.
			/// </summary>
			public void Share(
				IList contactsInRoles,
				bool subtree,
				bool addOnly)
			{
				// Set when the current identity's contact is among the entries. A share list that
				// leaves out the current user is handled as the user leaving the share.
				bool me = false;
				if (contactsInRoles != null)
				{
					foreach (ContactInRole item in contactsInRoles)
					{
						if (item.Contact == App.Identity.Contact)
						{
							me = true;
							break;
						}
					}
				}

				// Unless addOnly is set, a null list, a list without the current user, or a list
				// with fewer than two entries ends this user's part in the share. For example, a
				// list holding only the current user has Count 1, so the requestor unshares the
				// activity and anyone else drops their copy.
				if (!addOnly && (contactsInRoles == null || !me || contactsInRoles.Count < 2))
				{
					if (Requestor == App.Identity.Id)
						Unshare();
					else
						DropMyself();
					return;
				}

				// The three tables exist only for the overlap check below; nothing else reads
				// them.
				Hashtable owners = new Hashtable(contactsInRoles.Count);
				Hashtable contributors = new Hashtable(contactsInRoles.Count);
				Hashtable observers = new Hashtable(contactsInRoles.Count);
				InheritedContact contact = null;

				// Assert that the final set of ids in each list does not overlap.
				for (int i = 0; i < contactsInRoles.Count; i++)
				{
					contact = ((ContactInRole)contactsInRoles[i]).Contact;
					switch (((ContactInRole)contactsInRoles[i]).Role)
					{
						case Roles.Observer:
							if (owners.Contains(contact.Id) || contributors.Contains(contact.Id))
								throw new ArgumentException("An observer cannot have any other roles.");
							observers[contact.Id] = contact;
							break;
						case Roles.Contributor:
							if (owners.Contains(contact.Id) || observers.Contains(contact.Id))
								throw new ArgumentException("An owner cannot have any other roles.");
							contributors[contact.Id] = contact;
							break;
						case Roles.Lead:
							if (contributors.Contains(contact.Id) || observers.Contains(contact.Id))
								throw new ArgumentException("A leader cannot have any other roles.");
							break;
						default:
							throw new ArgumentException(
								"There is an incorrect role in the collection.",
								"roles");
					}
				}

				// The original list, not the tables, is passed on, so entries keep their order and
				// repeats.
				DoRecursiveShare(contactsInRoles, subtree, addOnly);
			}

			/// <summary>
			/// With addOnly false, a list that leaves out the current user or has fewer than two
			/// entries unshares or drops instead of sharing.
			/// </summary>
			public void Share(IList contactsInRoles, bool subtree)
			{
				this.Share(contactsInRoles, subtree, false);
			}

			/// <summary>
			/// Shares only this activity, not its subtree, and never in add-only mode.
			/// </summary>
			public void Share(IList contactsInRoles)
			{
				this.Share(contactsInRoles, false, false);
			}

			/// <summary>
			/// Call this once we have determined that we own this activity.
			/// (then all of the others we create will be new).
			/// </summary>
			internal void Unshare()
			{
				// Only the requestor may remove every participant.
				if (Requestor != App.Identity.Id)
					throw new Exception("Error, attempt to unshare an activity we're not a requestor on");

				// Every share row of the activity base is deleted, broadcasting the change and
				// clearing caches on the other side.
				InheritedActivitiesShare[] shares = (InheritedActivitiesShare[])ActivityBase.GetActivitiesShares();
				foreach (InheritedActivitiesShare share in shares)
					share.Delete(BroadcastMode.BroadcastShareChangeAndClearCache, UnshareMode.Unshare);

				// The sharing state is reset on the current user's own copy. If this row belongs
				// to another owner, that copy is found by base id and the identity's id.
				InheritedActivity master = this;
				if (master.Owner != App.Identity.Id)
					master = App.Controller.Activities.FindByActivityBaseIdOwner(ActivityBaseId, App.Identity.Id);

				// After these three assignments the copy counts as not shared and no longer
				// tentative.
				master.ActivityBase.Sharing = (int)Controller.ShareStatus.Unshared;
				master.OwnerRole = (int)Controller.Roles.NotShared;
				master.Tentative = false;
			}

			/// <summary>
			/// Call this once we have determined that the activity we received is not really ours
			/// (if we're a requestor, that means we need to clean up after sharing an activity
			/// that was received but then dropped by every single participant).
			/// </summary>
			internal void DropMyself()
			{
				// Only the current user's own share gets the decline notification; if there is
				// none, the steps below still run.
				InheritedActivitiesShare myShare = GetShareByContact(App.Identity.Contact);
				if (myShare != null)
				{
					// Earlier notifications about this share are marked Completed, so only the new
					// decline entry stays pending.
					string filter = String.Format(@"objectId = {0}", myShare.Id);
					InheritedAppLogEntry[] logEntries = (InheritedAppLogEntry[])App.Controller.AppLogEntries.Select(filter);

					foreach (InheritedAppLogEntry item in logEntries)
					{
						item.NotificationStatus = (int)NotificationStatus.Completed;
					}
					InheritedAppLogEntry notificationEntry = (InheritedAppLogEntry)AppLog.OpenContainerEntry(
						AppLog.ObjectTypes.ActivityShare,
						myShare.Id,
						AppLog.UserActions.RejectShare,
						App.Identity.Id,
						System.DateTime.Now,
						"Decline Participation");
					// OpenContainerEntry returns the entry it opened. Its status is set to 0
					// before the matching CloseContainerEntry call.
					notificationEntry.NotificationStatus = 0; // new
					AppLog.CloseContainerEntry();

					// The user's own share is deleted with a broadcast of the change, so other
					// participants learn of the decline.
					myShare.Delete(BroadcastMode.BroadcastShareChanges);
				}

				OwnerRole = (int)Controller.Roles.NotShared;

				// Now drop each share as well.
				InheritedActivitiesShare[] shares = App.Controller.ActivitiesShares.GetSharesByBase(ActivityBaseId);
				foreach (InheritedActivitiesShare share in shares)
					share.Delete(BroadcastMode.BroadcastClearCache);

				// Subactivities are detached rather than deleted along with this row.
				Delete(DeleteActivitySubactivitiesModes.DetachSubactivities);
			}

			internal void RejectTentativeShares(bool rejectChildren)
			{
				// Children are handled depth first before this row. This way they are still
				// reached through its child relations before DropMyself deletes it.
				if (rejectChildren)
				{
					InheritedActivity[] subactivities = GetSubActivities();
					foreach (InheritedActivity subactivity in subactivities)
						subactivity.RejectTentativeShares(true);
				}

				DropMyself();
			}

			internal void AcceptTentativeShares(bool acceptChildren, bool restrictToFYIs)
			{
				// The current identity's Id is used as the contactId, so this selects only the
				// current user's shares of this activity base.
				InheritedActivitiesShare[] shares = (InheritedActivitiesShare[])App.Controller.ActivitiesShares.Select(
					"activityBaseId = " + ActivityBaseId +
					" and contactId = " + App.Identity.Id);
				foreach (InheritedActivitiesShare share in shares)
				{
					// With restrictToFYIs set, only observer shares are accepted; otherwise every
					// matching share is.
					if (share.RoleType == (int)Controller.Roles.Observer
						|| !restrictToFYIs)
					{
						// Already accepted shares write no second notification and mark nothing
						// for sync; only their copy stops being tentative.
						if (share.Acceptance != (int)Acceptances.Accepted)
						{
							share.Acceptance = (int)Acceptances.Accepted;
							// Both the share and the private copy are marked for sync so that
							// other participants see the acceptance.
							App.Controller.Comms.NeedsSync(share.Id);

							// The copy owned by the share's contact, which is the current user's
							// own activity row for this base.
							InheritedActivity privateCopy =
								App.Controller.Activities.FindByActivityBaseIdOwner(
									share.ActivityBaseId,
									share.ContactId);
							if (privateCopy != null)
							{
								App.Controller.Comms.NeedsSync(privateCopy.Id);
								privateCopy.Tentative = false;
							}

							// Make sure to fix the tree for these guys just in case they currently have it hosed.
							// But naturally we don't need to fix it for ourselves.
							if (privateCopy != null)
							{
								// For each other participant, the relation row is told to fix that
								// contact's tree. Throws if the copy has no own-view relation.
								foreach (InheritedActivitiesShare otherShare in privateCopy.ActivityBase.GetActivitiesShares())
								{
									if (otherShare.ContactId != App.Identity.Id)
									{
										InheritedActivitiesRelation relation =
											privateCopy.GetActivitiesRelation();
										if (relation != null)
										{
											relation.AddShareSoFixTreeForContact(otherShare.ContactId);
										}
										else
										{
											throw new Exception("Error, GetActivitiesRelation failing for activity " + privateCopy.Name);
										}
									}
								}
							}

							// Notifications already written for this share are closed before the
							// AcceptShare entry is added as Unread.
							string filter = String.Format(@"objectId = {0}", share.Id);
							InheritedAppLogEntry[] logEntries = (InheritedAppLogEntry[])App.Controller.AppLogEntries.Select(filter);

							foreach (InheritedAppLogEntry item in logEntries)
							{
								item.NotificationStatus = (int)NotificationStatus.Completed;
							}

							InheritedAppLogEntry notificationEntry = (InheritedAppLogEntry)AppLog.OpenContainerEntry(
								AppLog.ObjectTypes.ActivityShare,
								share.Id,
								AppLog.UserActions.AcceptShare,
								App.Identity.Id,
								System.DateTime.Now,
								"Accept Participation");
							notificationEntry.NotificationStatus = (int)NotificationStatus.Unread;
							AppLog.CloseContainerEntry();
						}
						else
						{
							// A share accepted when it arrived leaves the copy tentative until the user accepts it here.
							InheritedActivity acceptedCopy = App.Controller.Activities.FindByActivityBaseIdOwner(share.ActivityBaseId, share.ContactId);
							if (acceptedCopy != null)
								acceptedCopy.Tentative = false;
						}
					}
				}

				// Subactivities are accepted after this row, and each passes the same
				// restrictToFYIs flag down the tree.
				if (acceptChildren)
				{
					InheritedActivity[] subactivities = GetSubActivities();
					foreach (InheritedActivity subactivity in subactivities)
						subactivity.AcceptTentativeShares(true, restrictToFYIs);
				}
			}

			/// <summary>
			/// Find out why a given child is tentative.
			/// ATTENTION! THIS SHOULD ONLY BE CALLED ON UNACCEPTED ACTIVITIES (TENTATIVE & MINE)
			/// </summary>
			internal TentativeReason GetTentativeReason()
			{
				// A row that is not Mine always yields Unknown.
				if (Mine)
				{
					InheritedActivitiesShare[] shares =
						App.Controller.ActivitiesShares.GetSharesByBaseContact(ActivityBaseId, App.Identity.Id);
					// With no share for the current user, a received share change marking a
					// deletion of this base is looked for. If one exists the share was deleted; if
					// not, the state is reported as anomalous.
					if (shares == null || shares.Length == 0)
					{
						InheritedShareChange[] shareChanges = App.Identity.Contact.GetReceivedShareChanges();
						InheritedShareChange found = null;
						foreach (InheritedShareChange share in shareChanges)
						{
							if (share.ActivityBaseId == ActivityBaseId
								&& share.Acceptance == (int)Acceptances.Deleted
								)
							{
								found = share;
								break;
							}
						}

						if (found == null)
							return TentativeReason.ShareDeletedButAnomalous;
						else
							return TentativeReason.ShareDeleted;
					}

					// The first share that is itself Deleted, or that has a Deleted share-change
					// row, decides the reason. If none qualifies, the result falls through to
					// Unknown.
					foreach (InheritedActivitiesShare share in shares)
					{
						// A deleted share is reported before any deletion changes are looked up.
						if (share.Acceptance == (int)Acceptances.Deleted)
							return TentativeReason.ShareDeleted;

						// The filter matches share changes by the share's id, not by activity
						// base.
						string filter = String.Format("shareId = {0} and acceptance = {1}", share.Id, (int)Acceptances.Deleted);
						InheritedShareChange[] r = 
							(InheritedShareChange[])App.Controller.ShareChanges.Select(filter);
						if (r.Length > 0)
							return TentativeReason.ShareDeleted;
					}
				}

				return TentativeReason.Unknown;
			}

			/// <summary>
			/// The given activity has been dropped by the owner.
			/// </summary>
			internal void HandleDroppedActivity(DropChoices choice)
			{
				// The first received share change that deletes this activity base is the drop
				// being handled.
				InheritedShareChange[] shareChanges = App.Identity.Contact.GetReceivedShareChanges();
				InheritedShareChange found = null;
				foreach (InheritedShareChange shareChange in shareChanges)
				{
					if (shareChange.ActivityBaseId == ActivityBaseId
						&& shareChange.Acceptance == (int)Acceptances.Deleted
						)
					{
						found = shareChange;
						break;
					}
				}
				// Without a matching share change there is no share or log to update. The activity
				// is still copied if asked, and then deleted.
				if (found == null)
				{
					System.Diagnostics.Trace.WriteLineIf(
						App.TraceSwitch.TraceError,
						"HandleDroppedActivity: Error, drop not found");

					if (choice == DropChoices.DropAndCopy)
					{
						System.Diagnostics.Trace.WriteLineIf(
							App.TraceSwitch.TraceError,
							"HandleDroppedActivity: But still keeping a copy");
						CopyOurDroppedActivity();
					}
					Delete(DeleteActivitySubactivitiesModes.DetachSubactivities);
					return;
				}

				// May be null; this only matters for Undrop, which then just logs a warning.
				InheritedActivitiesShare myShare = (InheritedActivitiesShare)
					App.Controller.ActivitiesShares.FindById(found.ShareId);

				// Notifications about the dropped share are closed for every choice that reaches
				// this point, Undrop included.
				string filter = String.Format(@"objectId = {0}", found.ShareId);
				InheritedAppLogEntry[] logEntries = (InheritedAppLogEntry[])App.Controller.AppLogEntries.Select(filter);

				foreach (InheritedAppLogEntry item in logEntries)
				{
					item.NotificationStatus = (int)NotificationStatus.Completed;
				}

				// Undrop keeps the activity by accepting the user's share again and making the row
				// non-tentative. It leaves all shares in place.
				if (choice == DropChoices.Undrop)
				{
					if (myShare != null)
					{
						myShare.Acceptance = (int)Acceptances.Accepted;
						App.Controller.Comms.NeedsSync(myShare.Id);

						Tentative = false;
						App.Controller.Comms.NeedsSync(Id);

						// So the "Received Comm Logs" won't appear as unconsumed.
						found.Acceptance = (int)Acceptances.Rejected;
						App.Controller.Comms.NeedsSync(found.Id);
					}
					else
					{
						System.Diagnostics.Trace.WriteLineIf(
							App.TraceSwitch.TraceWarning,
							"HandleDroppedActivity: Error, my share not found");
					}
					return;
				}

				// The copy is made before the shares and this row are deleted, so that it can
				// still read this row's fields, children and notes.
				if (choice == DropChoices.DropAndCopy)
				{
					CopyOurDroppedActivity();
				}

				// Accepted marks the deletion change as consumed, and it is synced.
				found.Acceptance = (int)Acceptances.Accepted;
				App.Controller.Comms.NeedsSync(found.Id);

				InheritedActivitiesShare[] shares =
					App.Controller.ActivitiesShares.GetSharesByBase(ActivityBaseId);

				// The user's own share is deleted without a broadcast, while the others are
				// deleted with a cache-clear broadcast only.
				foreach (InheritedActivitiesShare share in shares)
				{
					if (share.ContactId == App.Identity.Id)
						share.Delete(BroadcastMode.NoBroadcast);
					else
						share.Delete(BroadcastMode.BroadcastClearCache);
				}

				// Delete runs only if this row is still present after the share deletions above.
				if (Util.IsRowThere(this))
					Delete(DeleteActivitySubactivitiesModes.DetachSubactivities);
			}

			/// <summary>
			/// ATTENTION! THIS SHOULD ONLY BE CALLED IF MINE == TRUE
			/// </summary>
			internal void CopyOurDroppedActivity()
			{
				// The base id is read up front because the notes lookup below uses it after the
				// new row is added and the children are moved.
				int savedActivityBaseId = ActivityBaseId;

				try
				{
					InheritedActivity newActivity = App.Controller.Activities.NewActivity();
					// The copy's OriginalId is its own new Id, not this activity's Id. Its name
					// gets a suffix: for example, "Plan" becomes "Plan (My copy)".
					newActivity.OriginalId = newActivity.Id;
					newActivity.Name = String.Format("{0} (My copy)", Name);
					newActivity.Importance = Importance;
					// don't copy: OnMyPlate
					newActivity.NullableDueDate = NullableDueDate;
					newActivity.Status = Status;
					newActivity.WhereWith = WhereWith;
					newActivity.Owner = App.Identity.Id;
					newActivity.Tentative = false;

					// okToAdd is set before AddActivity, which places the copy as the next peer of
					// this activity.
					newActivity.okToAdd = true;
					App.Controller.Activities.AddActivity(
						newActivity, this, RelativeActivityRelations.AsNextPeer, false);
					// Each child relation's activity is moved, in relation order, to be the last
					// child of the copy. This way the children survive when the dropped row is
					// deleted.
					InheritedActivitiesRelation[] children = GetChildRelations();
					foreach (InheritedActivitiesRelation child in children)
					{
						child.Activity.SetRelation(newActivity, RelativeActivityRelations.AsLastChild);
					}

					// Only notes owned by the current user are linked to the copy's activity base;
					// other participants' notes are not.
					InheritedActivityBase wellKnownActivityBase = (InheritedActivityBase)
						App.Controller.ActivityBases.FindById(savedActivityBaseId);
					InheritedNote[] notes = wellKnownActivityBase.GetNotes();
					foreach (InheritedNote note in notes)
					{
						if (note.Owner == App.Identity.Id)
						{
							InheritedActivitiesNotesLink link = 
								App.Controller.ActivitiesNotes.NewActivitiesNotesLink();
							link.ActivityBaseId = newActivity.ActivityBaseId;
							link.NoteId = note.Id;
							App.Controller.ActivitiesNotes.AddActivitiesNotesLink(link);
						}
					}
				}
				catch (Exception ex)
				{
					// Any failure is rethrown as a plain Exception that keeps only the original
					// message, not its type or stack trace.
					throw new Exception("Error in copying a dropped activity: " + ex.Message);
				}
			}

			#endregion

			#region Scheduling

			public bool Overdue
			{
				get
				{
					// No due date means the activity can never be overdue.
					if (IsDueDateNull())
						return false;
					// Completed, canceled and pending activities are never overdue, whatever their
					// date.
					if (Status == (int)Controller.Statuses.Completed
						|| Status == (int)Controller.Statuses.Canceled
						|| Status == (int)Controller.Statuses.Pending)
						return false;
					// The comparison is strict, so an activity due today is not overdue, while one
					// due yesterday with any other status is.
					if (DueDate < Date.Today)
						return true;
					return false;
				}
			}

			public bool Snoozed
			{
				get
				{
					// An Obvious activity is never reported as snoozed; for any other OnMyPlate
					// value, any OnMyPlateDate at all counts as snoozed.
					if (OnMyPlate == (int)OnMyPlates.Obvious)
						return false;
					return !IsOnMyPlateDateNull();
				}
			}

			public void Snooze(DateTime onMyPlateDate)
			{
				// A snoozed activity is off the plate until its date (SetSnooze logs On to Off, and
				// Checker puts it back On when the date comes).
				if (OnMyPlate != (int)OnMyPlates.Off)
					OnMyPlate = (int)Controller.OnMyPlates.Off;
				// The date is written even when the activity is already off, so calling this again
				// moves the wake-up date.
				OnMyPlateDate = onMyPlateDate;
			}

			public object NullableDueDate
			{
				get
				{
					// A null column is returned as DBNull.Value rather than null, which suits data
					// binding.
					if (IsDueDateNull())
						return DBNull.Value;
					return DueDate;
				}
				set
				{
					// Both null and DBNull clear the column. Any other value must be a DateTime,
					// or the cast throws InvalidCastException.
					if (value == null || value == DBNull.Value)
						SetDueDateNull();
					else
						DueDate = (DateTime)value;
				}
			}

			public object NullableOnMyPlateDate
			{
				get
				{
					// Same null handling as NullableDueDate, applied to OnMyPlateDate.
					if (IsOnMyPlateDateNull())
						return DBNull.Value;
					return OnMyPlateDate;
				}
				set
				{
					// Null or DBNull clears the snooze date, which makes Snoozed false.
					if (value == null || value == DBNull.Value)
						SetOnMyPlateDateNull();
					else
						OnMyPlateDate = (DateTime)value;
				}
			}

			public object NullableCompletionDate
			{
				get
				{
					// Same null handling as NullableDueDate, applied to CompletionDate.
					if (IsCompletionDateNull())
						return DBNull.Value;
					return CompletionDate;
				}
				set
				{
					// Null or DBNull clears the completion date; any other value must be a
					// DateTime.
					if (value == null || value == DBNull.Value)
						SetCompletionDateNull();
					else
						CompletionDate = (DateTime)value;
				}
			}

			#endregion

			#region Hierarchy

			public InheritedActivity[] GetSubActivities()
			{
				System.Diagnostics.Trace.WriteLineIf(
					App.TraceSwitch.TraceVerbose,
					"Enter: Controller.GetSubActivities");

				// Child relations are read from the current user's own view (NULLID).
				InheritedActivitiesRelation[] childRelations = GetChildRelations();
				ArrayList al = new ArrayList();
				for (int i = 0; i < childRelations.Length; i++)
				{
					InheritedActivity subactivity = childRelations[i].Activity;

					// Relations whose activity row is deleted or missing are skipped. Because of
					// this, the result can be shorter than the relation count HasSubActivities
					// uses.
					if (Util.IsRowThere(subactivity))
						al.Add(subactivity);
				}

				// Sorting uses this class's IComparable implementation.
				al.Sort();

				return (InheritedActivity[])al.ToArray(typeof(InheritedActivity));
			}

			public bool HasSubActivities
			{
				get
				{
					// Counts child relations without checking that their activity rows exist.
					InheritedActivitiesRelation[] childRelations = GetChildRelations();
					return childRelations.Length > 0;
				}
			}

			public InheritedActivity[] GetDescendants(bool includeSelf)
			{
				ArrayList al = new ArrayList();
				GetDescendantsAsArrayList(al, includeSelf);
				return (InheritedActivity[])al.ToArray(typeof(InheritedActivity));
			}

			public ArrayList GetDescendantsAsArrayList(ArrayList alist, bool includeSelf)
			{
				// The caller's list is filled in place and also returned.
				if (includeSelf)
					alist.Add(this);

				// Each level adds all of its direct children before descending. For example, A
				// with children B and C, where B has D and C has E, gives B, C, D, E.
				InheritedActivity[] subactivities = GetSubActivities();
				alist.AddRange(subactivities);

				foreach (InheritedActivity subactivity in subactivities)
					subactivity.GetDescendantsAsArrayList(alist, false);

				return alist;
			}

			/// <summary>
			/// Get OUR pov relation from this activity.
			/// </summary>
			public InheritedActivitiesRelation GetActivitiesRelation(int sharedTo)
			{
				// Looks up the relation row for this activity under the given sharedTo key; null
				// if there is none.
				return App.Controller.ActivitiesRelations.FindByActivityIdSharedTo(
					this.Id, sharedTo);
			}

			/// <summary>
			/// Get OUR pov relation from this activity.
			/// </summary>
			public InheritedActivitiesRelation GetActivitiesRelation()
			{
				// NULLID selects the current user's own relation row, the same row
				// GetParentRelation returns.
				return GetActivitiesRelation(NULLID);
			}

			public InheritedActivity GetParentActivity()
			{
				// A missing relation gives null; otherwise the parent is looked up by the
				// relation's ParentId.
				InheritedActivitiesRelation ar = GetParentRelation();
				if (ar == null) return null;
				return App.Controller.Activities.FindById(ar.ParentId) as InheritedActivity;
			}

			public InheritedActivity RootAncestor
			{
				get
				{
					// Assumes this activity has an own-view relation, and follows that relation's
					// RootAncestor to an activity row.
					InheritedActivitiesRelation ar = GetActivitiesRelation(NULLID);
					InheritedActivitiesRelation rootAncestor = ar.RootAncestor;
					return App.Controller.Activities.FindById(rootAncestor.ActivityId) as InheritedActivity;
				}
			}

			public InheritedActivity GetPreviousPeer()
			{
				// The previous peer is the activity whose own-view relation names this activity as
				// its next peer.
				InheritedActivitiesRelation ar = App.Controller.ActivitiesRelations.FindByNextPeerIdSharedTo(Id, NULLID);
				if (ar == null) return null;
				return ar.Activity;
			}

			/// <returns>InheritedActivitiesRelation for parent-child relationship</returns>
			public InheritedActivitiesRelation GetParentRelation()
			{
				return App.Controller.ActivitiesRelations.FindByActivityIdSharedTo(Id, NULLID);
			}

			/// <returns>InheritedActivitiesRelations for parent-child relationship</returns>
			public InheritedActivitiesRelation[] GetChildRelations()
			{
				return App.Controller.ActivitiesRelations.GetChildRelations(Id, NULLID);
			}

			public bool HasAncestor(InheritedActivity potentialAncestor)
			{
				return App.Controller.ActivitiesRelations.AreRelated(Id, potentialAncestor.Id, NULLID);
			}

			public InheritedActivity GetAncestor(int depth)
			{
				// Depth 0 is this activity itself, depth 1 its parent, and so on.
				if (depth == 0) return this;

				// The ancestor comes back as an activity base id, so the matching row is the one
				// with this activity's owner.
				int ancestorActivityBaseId =
					App.Controller.ActivitiesRelations.FindNthAncestorId(Id, depth, NULLID);
				if (ancestorActivityBaseId == NULLID) return null;

				return App.Controller.Activities.FindByActivityBaseIdOwner(
					ancestorActivityBaseId, Owner);
			}

			internal void SetRelation(
				InheritedActivity activityBefore, RelativeActivityRelations relativeType)
			{
				App.Controller.ActivitiesRelations.SetRelation(this, activityBefore, relativeType);
			}

			internal void SetRelation(
				InheritedActivity activityBefore,
				RelativeActivityRelations relativeType,
				bool autoShare,
				bool subTree,
				bool addOnly)
			{
				// The move happens before any auto-share, so GetParentActivity below already sees
				// the new parent.
				App.Controller.ActivitiesRelations.SetRelation(this, activityBefore, relativeType);
				if (Mine == true)
				{
					// Only the user's own activities are auto-shared. They get the contacts and
					// roles of the new parent, and only when that parent exists and is shared.
					if (autoShare == true)
					{
						InheritedActivity parent = GetParentActivity();
						if (Util.IsRowThere(parent)
							&& parent.IsShared())
						{
							Share(parent.ContactsInRoles, subTree, addOnly);
						}
					}
				}
			}

			/// <summary>
			/// Set this activity's parent. Can result in the creation of
			/// activities_relations rows in the App database.
			/// </summary>
			public void SetParent(InheritedActivity parent)
			{
				// Places the activity as the parent's last child without any auto-share.
				SetRelation(parent, RelativeActivityRelations.AsLastChild);
			}

			public void SetParent(
				InheritedActivity parent,
				bool autoShare,
				bool subTree,
				bool addOnly)
			{
				// Places the activity as the last child and then applies the auto-share rules of
				// SetRelation.
				SetRelation(
					parent,
					RelativeActivityRelations.AsLastChild,
					autoShare,
					subTree,
					addOnly);
			}

			internal int GetTentativeChildren()
			{
				// Counts tentative rows at every depth below this activity, not including this
				// activity itself.
				int count = 0;
				InheritedActivity[] subActivities = GetSubActivities();
				foreach (InheritedActivity subActivity in subActivities)
				{
					if (subActivity.Tentative == true)
						count++;
					count += subActivity.GetTentativeChildren();
				}

				return count;
			}

			/// <summary>
			/// Find the tentative parent.  (There should only be one, and if all is
			/// well, there should be at least one.)
			/// </summary>
			internal InheritedActivity FindTentativeParent()
			{
				InheritedActivity foundParent = null;

				// Walks up while each parent is tentative. The result is the topmost row of that
				// unbroken chain, or null when the direct parent is not tentative.
				for (InheritedActivity parent = GetParentActivity();
					parent != null && parent.Tentative == true;
					parent = parent.GetParentActivity())
				{
					foundParent = parent;
				}

				return foundParent;
			}

			#endregion

			#region Attachment

			public bool IsLinkedToNote(InheritedNote note)
			{
				// Links are keyed by activity base, so every copy of a shared activity sees the
				// same notes.
				InheritedActivitiesNotesLink r = App.Controller.ActivitiesNotes.FindByActivityBaseIdNoteId(ActivityBaseId, note.Id);
				return (r != null);
			}

			public void LinkToNote(InheritedNote note)
			{
				// Linking is idempotent: an existing link is kept and no duplicate row is added.
				if (IsLinkedToNote(note))
					return;

				InheritedActivitiesNotesLink newLink = App.Controller.ActivitiesNotes.NewActivitiesNotesLink();
				newLink.ActivityBaseId = ActivityBaseId;
				newLink.NoteId = note.Id;
				App.Controller.ActivitiesNotes.AddActivitiesNotesLink(newLink);
			}

			public void UnlinkFromNote(InheritedNote note)
			{
				InheritedActivitiesNotesLink r = App.Controller.ActivitiesNotes.FindByActivityBaseIdNoteId(ActivityBaseId, note.Id);
				// Unlinking a note that is not linked does nothing.
				if (r == null) return;
				r.Delete();
			}

			public InheritedNote CreateAttachedNote(InheritedNoteAttachment[] attachments)
			{
				InheritedNote note = (InheritedNote)App.Controller.Notes.NewNote(attachments);
				// This overload alone checks for a null note from NewNote; null is passed back to
				// the caller and nothing is linked.
				if (note == null) return null;
				App.Controller.Notes.AddNote(note);
				note.Attach(attachments, false);
				LinkToNote(note);
				return note;
			}

			public InheritedNote CreateAttachedNote(IEmail[] emails)
			{
				// Do not automatically open this. The typical clipboard
				// behavior should be to just let the user paste emails into their
				// notes.
				InheritedNote note = (InheritedNote)App.Controller.Notes.NewNote(emails);
				// The note row is added before the emails are attached and the note is linked.
				App.Controller.Notes.AddNote(note);
				note.Attach(emails);
				LinkToNote(note);
				return note;
			}

			public InheritedNote CreateAttachedNote(Solnotec.IOutlook.MailItem[] emails)
			{
				// Do not automatically open this. The typical clipboard
				// behavior should be to just let the user paste emails into their
				// notes.
				InheritedNote note = (InheritedNote)App.Controller.Notes.NewNote(emails);
				// The same order as the other email overload: add the note, attach the mail items,
				// then link.
				App.Controller.Notes.AddNote(note);
				note.Attach(emails);
				LinkToNote(note);
				return note;
			}

			internal InheritedNote CreateAttachedNote(Email[] emails)
			{
				// Do not automatically open this. The typical clipboard
				// behavior should be to just let the user paste emails into their
				// notes.
				InheritedNote note = (InheritedNote)App.Controller.Notes.NewNote(emails);
				// The same order for this program's own Email type.
				App.Controller.Notes.AddNote(note);
				note.Attach(emails);
				LinkToNote(note);
				return note;
			}

			internal InheritedNote CreateAttachedNote(string[] filenames)
			{
				// Files follow the same order: create, add, attach, then link to this activity
				// base.
				InheritedNote note = (InheritedNote)App.Controller.Notes.NewNote(filenames);
				App.Controller.Notes.AddNote(note);
				note.Attach(filenames, false);
				LinkToNote(note);
				return note;
			}

			internal InheritedNote CreateAttachedNote(string url)
			{
				// Do not automatically open this. The typical clipboard
				// behavior should be to just let the user paste urls into their
				// notes.
				InheritedNote note = (InheritedNote)App.Controller.Notes.NewNote(url);
				// Only a non-empty URL reaches here from DoDrop; the note is added, then the URL
				// is attached.
				App.Controller.Notes.AddNote(note);
				note.Attach(url, false);
				LinkToNote(note);
				return note;
			}

			internal InheritedNote CreateAttachedNote(InheritedAd ad)
			{
				// The ad is passed only to NewNote; nothing is attached afterwards.
				InheritedNote note = (InheritedNote)App.Controller.Notes.NewNote(ad);
				App.Controller.Notes.AddNote(note);
				LinkToNote(note);
				return note;
			}

			public InheritedNote[] GetLinkedNotes()
			{
				InheritedActivitiesNotesLink[] links =
					(InheritedActivitiesNotesLink[])
					ActivityBase.GetActivitiesNotes();

				// One entry per link, in link order, with no check that each note row still
				// exists.
				InheritedNote[] notes = new InheritedNote[links.Length];
				for (int i = 0; i < notes.Length; i++)
					notes[i] = links[i].Note;

				return notes;
			}

			public bool HasLinkedPrivateNotes
			{
				get
				{
					// True as soon as one present, linked note is private.
					InheritedActivitiesNotesLink[] links =
						(InheritedActivitiesNotesLink[])
						ActivityBase.GetActivitiesNotes();
					foreach (InheritedActivitiesNotesLink link in links)
					{
						InheritedNote note = link.Note;
						if (Util.IsRowThere(note)
							&& note.Privacy == NotePrivacy.Private)
						{
							return true;
						}
					}
					return false;
				}
			}

			public void ShareLinkedPrivateNotes()
			{
				InheritedNote[] notes = GetLinkedNotes();
				foreach (InheritedNote note in notes)
				{
					// Every present private note becomes public; missing rows and notes that are
					// already public are skipped.
					if (Util.IsRowThere(note)
						&& note.Privacy == NotePrivacy.Private)
							note.SetPublic();
				}
			}

			/// <summary>
			/// For UI convenience
			/// </summary>
			public NotePrivacy DefaultNotePrivacy
			{
				get
				{
					// Shared and unshared activities take their default note privacy from two
					// separate preferences.
					if (!IsShared())
						return App.Preferences.NewNotesPrivacy;
					return App.Preferences.NewNotesOnSharedActivityPrivacy;
				}
			}

			#endregion

			#region Drag-n-drop

			/// <summary>
			/// ATTENTION! DON'T FORGET TO KEEP THIS FUNCTION IN SYNC WITH VARIOUS INHERITED GET PROPERTIES!
			/// </summary>
			public ClipboardUtil.DataType CanDrop(IDataObject data)
			{
				// Can't drag & drop things onto tentative activities.
				if (Mine == true && Tentative == true)
					return ClipboardUtil.DataType.None;

				// Apart from a tentative activity of the user's own, the drop type is whatever the
				// clipboard data holds.
				return ClipboardUtil.GetDataType(data);
			}

			/// <summary>
			/// ATTENTION! DON'T FORGET TO KEEP THIS FUNCTION IN SYNC WITH VARIOUS INHERITED GET PROPERTIES!
			/// </summary>
			public DragDropEffects GetDropEffect(IDataObject data)
			{
				// A tentative activity of the user's own reports None from CanDrop, so it gets no
				// drop effect.
				switch (CanDrop(data))
				{
					case ClipboardUtil.DataType.Activity:
						return DragDropEffects.Move;

					case ClipboardUtil.DataType.Note:
					case ClipboardUtil.DataType.Contact:
					case ClipboardUtil.DataType.Emails:
					case ClipboardUtil.DataType.EmailRows:
						return DragDropEffects.Move;

					// Files and URLs are linked as new notes rather than moved.
					case ClipboardUtil.DataType.Files:
					case ClipboardUtil.DataType.URL:
						return DragDropEffects.Link;

					default:
						return DragDropEffects.None;
				}
			}

			/// <summary>
			/// ATTENTION! DON'T FORGET TO KEEP THIS FUNCTION IN SYNC WITH VARIOUS INHERITED GET PROPERTIES!
			/// </summary>
			public System.Object DoDrop(IDataObject data)
			{
				// The default drop makes the dropped activity the last child of this one.
				return DoDrop(data, RelativeActivityRelations.AsLastChild, false);
			}

			/// <summary>
			/// ATTENTION! DON'T FORGET TO KEEP THIS FUNCTION IN SYNC WITH VARIOUS INHERITED GET PROPERTIES!
			/// </summary>
			public System.Object DoDrop(
				IDataObject data, RelativeActivityRelations relationType, bool placeAsFirst)
			{
				InheritedNote droppedNote;
				InheritedContact droppedContact;
				object dropped = null;

				// The drop type is found again through CanDrop, so the tentative check also
				// applies here.
				ClipboardUtil.DataType dataType = CanDrop(data);
				switch (dataType)
				{
					case ClipboardUtil.DataType.Activity:
						InheritedActivity droppedActivity = ClipboardUtil.GetActivity(data);
						try
						{
							// With placeAsFirst, relationType is ignored: null is passed as the
							// anchor together with AsFirstChild, instead of this activity.
							if (placeAsFirst)
								droppedActivity.SetRelation(null, RelativeActivityRelations.AsFirstChild);
							else
								droppedActivity.SetRelation(this, relationType);
							dropped = droppedActivity;
						}
						catch (HierarchyLoopException ex)
						{
							MessageBox.Show(App.DialogParent, ex.Message);
						}
						break;

					case ClipboardUtil.DataType.Note:
						droppedNote = ClipboardUtil.GetNote(data);

						// The batch call is used with one-element arrays to link a single note to
						// this activity base.
						int[] noteIds = { droppedNote.Id };
						int[] activityBaseIds = { ActivityBaseId };

						App.Controller.AddActivitiesNotes(activityBaseIds, noteIds);
						dropped = droppedNote;

						break;

					case ClipboardUtil.DataType.Contact:
						droppedContact = ClipboardUtil.GetContact(data);

						// The list pairs the current user with the dropped contact, each with the
						// role set in preferences. Since addOnly is true, this two-entry list
						// always shares and never unshares, and dropped stays null.
						ContactInRole[] roles = new ContactInRole[2];
						roles[0] = new ContactInRole(
							App.Identity.Contact,
							App.Preferences.DraggedContactMyInitialRole);
						roles[1] = new ContactInRole(
							droppedContact,
							App.Preferences.DraggedContactRole);

						Share(roles, false, true);
						break;

					case ClipboardUtil.DataType.Files:
						string[] filenames = ClipboardUtil.GetFiles(data);
						droppedNote = CreateAttachedNote(filenames);
						dropped = droppedNote;
						break;

					case ClipboardUtil.DataType.URL:
						string url = ClipboardUtil.GetURL(data);
						// An empty URL adds nothing and returns null.
						if (url != "")
						{
							droppedNote = CreateAttachedNote(url);
							dropped = droppedNote;
						}
						break;

					case ClipboardUtil.DataType.Emails:
					case ClipboardUtil.DataType.EmailRows:
						IEmail[] emails = ClipboardUtil.GetEmails(data);
						// An empty email list ends the drop without a dialog.
						if (emails.Length == 0)
							break;

						try
						{
							string fmt = emails.Length == 1
								? "Would you like to create a new Sub-Activity for this email?" +
								  "\n(Clicking 'no' will attach the email to activity '{0}')"
								: "Would you like to create a new Sub-Activity for these emails?" +
								  "\n(Clicking 'no' will attach the emails to activity '{0}')";

							DialogResult dr = MessageBox.Show(
								App.DialogParent,
								String.Format(fmt, Name),
								"Attach Emails: Create new Sub-Activity?",
								MessageBoxButtons.YesNoCancel,
								MessageBoxIcon.Question);

							// Cancel adds nothing. The finally block still disposes any mail
							// items.
							if (dr == DialogResult.Cancel)
								break;

							bool createANewSubActivity = (dr == DialogResult.Yes);

							InheritedActivity ourParent = this;
							if (createANewSubActivity)
							{
								// A new subactivity takes its details from the first email only,
								// and is added as the last child of this activity.
								if (emails[0] is Email)
									ourParent = App.Controller.Activities.NewActivity((Email)emails[0]);
								else
									ourParent = App.Controller.Activities.NewActivity((Solnotec.IOutlook.MailItem)emails[0]);
								ourParent.okToAdd = true;
								App.Controller.Activities.AddActivity(
									ourParent, this, RelativeActivityRelations.AsLastChild, true);
								dropped = ourParent;
							}

							// All emails go into a single note on the new subactivity, or on this
							// activity if the user answered No. The caller gets the new activity
							// in the first case and the note in the second.
							InheritedNote newNote = ourParent.CreateAttachedNote(emails);
							if (!createANewSubActivity)
								dropped = newNote;
						}
						finally
						{
							// Dispose of each MailItem, if there is one.
							foreach (IEmail email in emails)
							{
								if (email is Solnotec.IOutlook.MailItem)
									((Solnotec.IOutlook.MailItem)email).Dispose();
							}
						}

						break;
				}

				return dropped;
			}

			#endregion

			#region Misc

			public string OnMyPlateOrSnoozedDescription
			{
				get
				{
					// A snoozed activity shows its wake-up date instead of its OnMyPlate text.
					if (Snoozed)
						return String.Format("Snoozed until {0}", OnMyPlateDate.ToLongDateString());
					// The OnMyPlate value is used directly as an index into OnMyPlateDescriptions.
					return OnMyPlateDescriptions[OnMyPlate];
				}
			}

			public string OnMyPlateOrSnoozedShortDescription
			{
				get
				{
					// The short form shows only the date of a snoozed activity.
					if (Snoozed)
						return OnMyPlateDate.ToShortDateString();
					return OnMyPlateDescriptions[OnMyPlate];
				}
			}

			internal InheritedActivity[] GetWorkVersions()
			{
				// Selects the current rows for this activity base whose OwnerRole is Contributor,
				// ordered by Id.
				string filter = String.Format(
					"ActivityBaseId = {0} AND " +
					" OwnerRole = {1}",
					ActivityBaseId,
					(int)Controller.Roles.Contributor);
				return (InheritedActivity[])App.Controller.Activities.Select(
					filter, "Id", DataViewRowState.CurrentRows);
			}

			#endregion


		}

		#endregion
	}
}
