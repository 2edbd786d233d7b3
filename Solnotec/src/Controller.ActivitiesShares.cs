namespace Solnotec {
    using System;
    using System.Data;
    using System.Windows.Forms;
    using System.Diagnostics;
    using System.Text;
    using System.Configuration;
    using Solnotec.IOutlook;


    public partial class Controller : SchemaTDS {

        public partial class InheritedActivitiesSharesDataTable : SchemaTDS.ActivitiesSharesDataTable {

            /// <summary>
            /// Carries the share whose acceptance moved from the received state to accepted or
            /// rejected; raised from OnRowChanged through ShareAcceptedRejectedEventHandleList.
            /// </summary>
            public class ShareAcceptedRejectedEventArgs : System.EventArgs {
                private InheritedActivitiesShare share;
                public ShareAcceptedRejectedEventArgs(InheritedActivitiesShare share) {
                    this.share = share;
                }
                public virtual InheritedActivitiesShare Share {
                    get {
                        return share;
                    }
                }
            }

            public delegate void ShareAcceptedRejectedEventHandler(object sender, ShareAcceptedRejectedEventArgs e);

            /// <summary>
            /// Returns every share row held by the given contact, across all items; the filter is
            /// built from an int, so no quoting is needed.
            /// </summary>
            public InheritedActivitiesShare[] GetSharesByContact(int contactId) {
                string sFilter = string.Format("ContactId = {0}", contactId);
                return (InheritedActivitiesShare[]) Select(sFilter); 
            }


            #region Overrrides of methods
            protected override void OnColumnChanging(DataColumnChangeEventArgs e) {
                base.OnColumnChanging(e);
                // Records that the Acceptance column is leaving the stored value 2, so
                // OnRowChanged can raise the accepted/rejected event once the row change
                // completes; a DBNull old value never sets the flag.
                if (e.Column == AcceptanceColumn && e.Row[AcceptanceColumn] != DBNull.Value && (int)e.Row[AcceptanceColumn] == 2) acceptanceChangingFromReceived = true;
                // This event occurs for each individual column like a notes contents.
                // this event does not occur for actual rows like notes for example
            }
            protected override void OnColumnChanged(DataColumnChangeEventArgs e) {
                // When the controller is applying changes itself, the base handler and the
                // persistence marking are both skipped.
                if (App.Controller.columnChangeHandled) return;
                base.OnColumnChanged(e); // be sure to call the base implementation if you override this method
                // This event occurs whenever a field in any row in this table has changed.
                App.Controller.MarkRowAsNeeded(e.Column, e.Row, Persistor.activitiesSharesColumns, false);
            }

            protected override void OnRowChanged(DataRowChangeEventArgs e) {
                // While the controller suppresses row events, neither the base handler,
                // persistence nor the accepted/rejected event runs, and
                // acceptanceChangingFromReceived keeps its value until the next handled change.
                if (App.Controller.rowChangeHandled) return;
                base.OnRowChanged(e); // this is important to not reenter this or component results in crash
                // This event occurs whenever a field in one or more rows in this table has changed.
                // If you want finer control over a particular field in any row use the OnColumnChanged event
                if (e.Action != DataRowAction.Change && e.Action != DataRowAction.Add) return;
                else {
                    // Only Change and Add reach here; commits, rollbacks and deletes return above
                    // without persisting.
                    HasChanges = true;
                    App.Controller.PersistRowAsNeeded(e.Action, e.Row);
                    InheritedActivitiesShare share = e.Row as InheritedActivitiesShare;
                    // make sure this is first so the events that are triggered below (later in this method) have a
                    // currently world view.
                    InheritedActivity activity = App.Controller.Activities.FindByActivityBaseIdOwner(share.ActivityBaseId, share.ContactId);
                    // The owner's activity takes its role from the share before the event below
                    // fires, so handlers see the updated role.
                    if (Util.IsRowThere(activity)) activity.OwnerRole = share.RoleType;
                    if (ShareAcceptedRejectedEventHandleList != null) { // this needs to be before the clearing of the variable below
                        // The event fires only for a move out of the received state that ends in
                        // Accepted or Rejected; any other new value just clears the flag.
                        if (acceptanceChangingFromReceived) {                            
                            if (share.Acceptance == (int)Controller.Acceptances.Accepted || share.Acceptance == (int)Controller.Acceptances.Rejected) {
                                ShareAcceptedRejectedEventHandleList(this, new ShareAcceptedRejectedEventArgs(share));
                            }
                        }
                    }
                    // Cleared on every Change or Add, so a flag left from an earlier edit cannot
                    // fire the event on a later unrelated change.
                    acceptanceChangingFromReceived = false;
                }
            }
            protected override void OnRowDeleted(DataRowChangeEventArgs e) {
                // Deletions are always persisted, with no check of the controller's suppression
                // flags.
                base.OnRowDeleted(e); // be sure to call the base implementation if you override this method
                HasChanges = true;
                App.Controller.PersistRowAsNeeded(e.Action, e.Row);
                // This event occurs whenever a row in this table is deleted.
            }
            #endregion Overrrides of methods
        }

        public class InheritedActivitiesShare : SchemaTDS.ActivitiesShare, System.IComparable {
            
            // class used for accessing data properties from other parts of the application
            internal InheritedActivitiesShare(DataRowBuilder builder) : base(builder) {
                // create/initialize/log any objects the don't require any mods to others here
                if (Id == NULLID) {
                    // Only a row built with the placeholder id gets a fresh id and timestamps;
                    // rows loaded with an id keep theirs.
                    Id = App.Controller.ids.GetNewShareId();
                    Created = Modified = DateTime.Now;
                    Debug.Assert(Id != null); // ContactId is set by the caller, after the row is built
                }
            }

            #region CreateShareChange


            /// <summary>
            /// Queues a share change telling personToSendTo about this share's removal; Drop maps
            /// to Deleted and every other mode to Dropped, and the change starts as NotAccepted.
            /// </summary>
            private void CreateShareChange(int personToSendTo, UnshareMode unshareMode) {
                Trace.WriteLineIf(App.TraceSwitch.TraceInfo, "Creating Share change for " + personToSendTo + " on share " + Id);
                InheritedShareChange share = App.Controller.ShareChanges.NewShareChange();
                share.ActivityBaseId = ActivityBaseId;
                share.ShareId = Id;
                share.SenderContact = App.Identity.Id;
                share.DestinationContact = personToSendTo;
                share.RoleType = RoleType;
                if (unshareMode == UnshareMode.Drop) share.ActionType = (int)ShareChangeTypes.Deleted;
                else share.ActionType = (int)ShareChangeTypes.Dropped;
                share.Acceptance = (int)Acceptances.NotSent;
                // The change id is marked as needing sync before the row is added to ShareChanges.
                App.Controller.Comms.NeedsSync(share.Id);
                App.Controller.ShareChanges.AddShareChange(share);
            }
            #endregion CreateShareChange

            /// <summary>
            /// Sync state lives in the Comms table keyed by this share's id, not in the row itself.
            /// </summary>
            internal SyncStates SyncState {
                get {
                    return App.Controller.Comms.GetSyncState(Id);
                }
                set {
                    Debug.Assert(Id != null && Id != NULLID, "Setting Id to somthing that's no good: " + Id);
                    App.Controller.Comms.SetSync(Id, value);
                }
            }

            /// <summary>
            /// Compile-time error on use, so callers must pick a broadcast mode instead of
            /// DataRow.Delete().
            /// </summary>
            [Obsolete("use Delete(DeleteShareModes mode) to consciously make a choice about what to do if we are the last share or have activities that relate to this share. Also do not use the DataRow.Delete() method.", true)]
            new public void Delete() {
                throw new NotImplementedException("Improper Delete() called: You must pass in the deletion mode");
            }

            public void Delete(BroadcastMode broadcastMode) {
                // Defaults to UnshareMode.Drop, which queues Deleted share changes.
                Delete(broadcastMode, UnshareMode.Drop);
            }

            /// <summary>
            /// Steps run in order: broadcast share changes, fix the other contact's relation tree,
            /// unshare our notes, mark unread requests handled, clear the owner role, mark the
            /// share unsynced, then delete the row. Any exception is traced with the step log and
            /// rethrown.
            /// </summary>
            public void Delete(BroadcastMode broadcastMode, UnshareMode unshareMode) {
                // A share already deleted or detached is a no-op, so repeated calls are harmless.
                if (!Util.IsRowThere(this)) {
                    return;
                }
                StringBuilder sb = new StringBuilder(2000);
                try {
                    Trace.WriteLineIf(App.TraceSwitch.TraceInfo, "Controller.InheritedActivitiesShare.Delete() " + Id, "Controller");
                    sb.Append("Start delete\n");
                    if (broadcastMode == BroadcastMode.BroadcastShareChanges || broadcastMode == BroadcastMode.BroadcastShareChangeAndClearCache) {
                        sb.Append("BroadcastShareChange\n");
                        InheritedActivityBase baseRow = GetBase();
                        // Find all the contacts
                        if (baseRow == null) {
                            Trace.WriteLineIf(App.TraceSwitch.TraceError, "Error in Controller.InheritedActivitiesShare.Delete() " + Id + ", base of Id " + ActivityBaseId + " not found", "Controller");
                            sb.Append("Error, deleting a share, but we can't find the base for it\n");
                            throw new Exception("Error, deleting a share, but we can't find the base for it");
                        }
                        InheritedContact[] contacts = baseRow.GetUniqueEverSharedWithContacts(false, false);
                        sb.Append("getting contacts\n");
                        foreach (InheritedContact contact in contacts) {
                            sb.Append("process a new contact\n");
                            // Shares still in the Unknown acceptance state send nothing to anyone,
                            // though the contact loop still runs.
                            if (Acceptance != (int)Acceptances.NotSent) {
                                CreateShareChange(contact.Id, unshareMode);
                                sb.Append("end create share change\n");
                            }
                        }
                    }
                    if (broadcastMode == BroadcastMode.BroadcastClearCache || broadcastMode == BroadcastMode.BroadcastShareChangeAndClearCache) {
                        sb.Append("start clear cache\n");
                        // Our own share has no relation on another contact's side to repair.
                        if (ContactId != App.Identity.Id) {
                            sb.Append("not us so start RemovingShareSoFixTreeForContact\n");
                            RemovingShareSoFixTreeForContact();
                            sb.Append("end RemovingShareSoFixTreeForContact\n");
                        }
                    }
                    {
                        // change the disposition of all notes shared
                        sb.Append("start getNotes\n");
                        // Every note of ours on this item is marked NotShared, whether or not it
                        // is still shared through another share.
                        InheritedNote[] notes = ((InheritedActivityBase)ActivityBase).GetNotes(App.Identity.Id);
                        sb.Append("end getNotes\n");
                        foreach (InheritedNote inheritedNote in notes) {
                            sb.Append("process a note\n");
                            // A note is set again if it is present and not shared, or if its sync
                            // state is anything but NotShared.
                            if ((Util.IsRowThere(inheritedNote) && !(inheritedNote.IsShared())) || inheritedNote.SyncState != SyncStates.NotShared) {
                                sb.Append("set sync on note\n");
                                inheritedNote.SyncState = SyncStates.NotShared;
                            }
                        }
                        // change incoming request status
                        sb.Append("start get requests \n");
                        InheritedAppLogEntry[] requests = App.Controller.AppLogEntries.FindByObjectIdNotificationCategoryStatus(Id,
                            NotificationCategory.Request, NotificationStatus.Unread);
                        sb.Append("end get requests \n");
                        foreach (InheritedAppLogEntry request in requests) {
                            sb.Append("set status on request\n");
                            request.NotificationStatus = (int)NotificationStatus.Completed;
                        }
                        {
                            InheritedActivity activityToRemove = App.Controller.Activities.FindByActivityBaseIdOwner(ActivityBaseId, ContactId);
                            if (Util.IsRowThere(activityToRemove)) activityToRemove.OwnerRole = (int)Roles.NotShared;
                            // The sync entry is set to NotShared with reason Deleted before the
                            // row goes, while Id can still be read.
                            App.Controller.Comms.SetSync(Id, SyncStates.NotShared, SyncReasons.Deleted, false);
                            sb.Append("start base delete\n");
                            // Checked again because the steps above can raise row events that
                            // remove this row.
                            if (Util.IsRowThere(this)) {
                                base.Delete();
                            }
                            sb.Append("end base delete and method\n");
                        }
                    }
                } catch (Exception e) {
                    sb.Append("\n\n" + e.Message);
                    Trace.WriteLineIf(App.TraceSwitch.TraceError, sb.ToString(), "Share Deletion Error");
                    // Rethrowing with "throw e" resets the stack trace to this method; the step
                    // log traced above is what shows where it failed.
                    throw e;
                }
            }

            /// <summary>
            /// Finds the relation on our activity for this item that points at the share's contact;
            /// null when we own no activity for the item.
            /// </summary>
            protected InheritedActivitiesRelation GetTheirVersionOfOurActivitiesRelation() {
                InheritedActivity ourActivity = GetOurActivity();
                if (ourActivity != null)
                    return App.Controller.ActivitiesRelations.FindByActivityIdSharedTo(ourActivity.Id, ContactId);
                else
                    return null;
            }
            protected InheritedActivity GetOurActivity() {
                return App.Controller.Activities.FindByActivityBaseIdOwner(ActivityBaseId, App.Identity.Id);
            }
            /// <summary>
            /// Leaves the relation row in place; DeleteSharedRelation clears its SharedTo, and the
            /// relation's change handling updates the tree.
            /// </summary>
            protected void RemovingShareSoFixTreeForContact() {
                // NOTE: when you delte a share the actual relation is not changed
                // instead you change the SharedTo to 0 and the the OnChange event
                // triggers the InheritedActivitiiesRelations to be touchwed 
                Trace.WriteLineIf(App.TraceSwitch.TraceInfo, "RemovingShareSoFixTreeForContact start");
                InheritedActivitiesRelation relation = GetTheirVersionOfOurActivitiesRelation();
                if (relation == null) {
                    Trace.WriteLineIf(App.TraceSwitch.TraceInfo, "No relation found for this share being removed, just returning.");
                    return;
                }
                relation.DeleteSharedRelation();
            }


            /// <summary>
            /// Compensate for the role types whose companies you might share to in the theys view
            /// Role Deletion
            ///		contributor	Role deleted		Role deleted
            ///			They should NOT remove activities on their end in this case because they get to keep these activities. 
            ///			If they had been subordinated then they became subordinated when the share was shed.
            ///	Role Change
            ///		Lead To Observer			Subordinated
            ///			They should remove subordinated activities when the user chages ALL his observers to leads
            ///			They should not replace the activities if some observers are left
            ///	Role Change
            ///		Observer to lead			Created
            ///			They shoud create activities when a user changes an observer to the lead role
            ///			They should not create more than one activity when the user switches more than one role from observer to lead
            ///		Observer to Contributor		?? 
            ///			Maybe remove the activities, these would therefore be the same as role deletion so you would bassically call RoleDelete()
            ///
            ///	Note: You currently cannot get a share to the lead role unless the company is reassigned to you or some one else
            /// </summary>
            internal void ProcessModification(Roles previousRole) {

                // Leaving a lead or contributor role for observer removes the other contact's
                // activity; for our own share the activity keeps a FYI source instead.
                if ((previousRole == Roles.Contributor) || (previousRole == Roles.Lead)) {
                    if (RoleType == (int)Roles.Observer) {
                        InheritedActivity activity = App.Controller.Activities.FindByActivityBaseIdOwner(ActivityBaseId, ContactId);
                        if (activity == null) return;
                        if (ContactId != App.Identity.Id) {
                            activity.DeleteTheirActivity();
                        } else {
                            // The first lead becomes the FYI source; with no leads we fall back to
                            // ourselves.
                            if (activity.GetLeads().Length > 0) activity.FYISource = activity.GetLeads()[0].Id;
                            else activity.FYISource = App.Identity.Id; // this should never happen, but just in case.
                        }
                    }
                }
                // Moving from observer to lead or contributor only looks up the activity and makes
                // no change.
                if (previousRole == Roles.Observer) {
                    if (RoleType == (int)Roles.Lead || RoleType == (int)Roles.Contributor) {
                        InheritedActivity activity = App.Controller.Activities.FindByActivityBaseIdOwner(ActivityBaseId, ContactId);
                    }
                }
            }

            /// <summary>
            /// Acceptance is set before NeedsSync so the synced row carries the accepted state.
            /// </summary>
            public void Accept() {
                Acceptance = (int)Acceptances.Accepted;
                App.Controller.Comms.NeedsSync(Id);
            }

            #region GetBase
            public InheritedActivityBase GetBase() {
                return (InheritedActivityBase)App.Controller.ActivityBases.FindById(ActivityBaseId);
            }
            #endregion GetBase

            #region GetRequestor
            public InheritedContact GetRequestor() {
                return App.Controller.Contacts.FindById(ActivityBase.Requestor) as InheritedContact;
            }
            #endregion GetRequestor

            #region GetMyShares
            /// <summary>
            /// All shares this user holds on the same item; normally one, but the result can hold
            /// more or none.
            /// </summary>
            public InheritedActivitiesShare[] GetMyShares() {
                string filter = String.Format("ActivityBaseId = {0} AND contactId = {1}", ActivityBaseId, App.Identity.Id);
                return (InheritedActivitiesShare[]) App.Controller.ActivitiesShares.Select(filter);
            }
            #endregion GetMyShares

            #region GetOthersShares
            /// <summary>
            /// Every share on the same item held by anyone but this user.
            /// </summary>
            public InheritedActivitiesShare[] GetOthersShares() {
                string filter = String.Format("ActivityBaseId = {0} AND contactId <> {1}", ActivityBaseId, App.Identity.Id);
                return (InheritedActivitiesShare[]) App.Controller.ActivitiesShares.Select(filter);
            }
            #endregion GetOthersShares
            

            #region ChangeRoles
            /// <summary>
            /// ourActivity is the share contact's activity and is used without a null check, so a
            /// role change that touches it needs the activity to exist. RoleType is written last
            /// because both branches compare against the old role.
            /// </summary>
            internal void ChangeRoles(int newRole) {
                InheritedActivity ourActivity = App.Controller.Activities.FindByActivityBaseIdOwner(ActivityBaseId, ContactId);
                
                if ((newRole == (int)Roles.Lead || newRole == (int)Roles.Contributor) && RoleType == (int)Roles.Observer) {
                    App.Controller.Comms.NeedsSync(ourActivity.Id);
                } else if ((RoleType == (int)Roles.Lead || RoleType == (int)Roles.Contributor) && newRole == (int)Roles.Observer) {
                    // Demoting to observer points the FYI source at the first lead when there is
                    // one; otherwise the source is left as it is.
                    if (ourActivity.GetLeads().Length > 0) ourActivity.FYISource = ourActivity.GetLeads()[0].Id;
                    App.Controller.Comms.NeedsSync(ourActivity.Id);
                }
                RoleType = newRole;
            }
            #endregion ChangeRoles

            #region CompareTo

            #region IComparable Members
            /// <summary>
            /// Sorts missing rows last, lead shares after the others, and equal roles by contact;
            /// two different non-lead roles compare as equal, so sorting leaves their order
            /// unspecified.
            /// </summary>
            public int CompareTo(object obj) {
               InheritedActivitiesShare other = obj as InheritedActivitiesShare;
               if (!Util.IsRowThere(this)) return 1;
               if(!Util.IsRowThere(other)) return -1;
               if(RoleType == other.RoleType) return ((InheritedContact)Contact).CompareTo((InheritedContact)other.Contact);
               if(RoleType == (int)Roles.Lead) return 1;
               if(other.RoleType == (int)Roles.Lead) return -1; 
                return 0;
            }
            #endregion IComparable Members
            #endregion
        }
    }
}
