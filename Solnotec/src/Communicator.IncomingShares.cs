using System;
using System.Collections;
using System.Data;
using System.Diagnostics;
using System.Xml;

namespace Solnotec
{
	public partial class Communicator
	{
		#region Others' shares processing

		/// <summary>
		/// Processes the incoming activity shares. It is called once for the shares on
		/// other people (doMyShares=false) and once for the shares on me (doMyShares=true).
		/// </summary>
		/// <param name="senderId">Who sent it</param>
		/// <param name="doc">The document data of all their shares</param>
		private void ProcessIncomingShares(int senderId, XmlDocument doc, 
			bool doMyShares, MessageType messageType)
		{
			try
			{
				XmlNode mshares = doc.GetElementsByTagName("activitiesShares")[0];
				foreach (XmlNode m in mshares.ChildNodes)
				{
					// Either we get given their Id in the XML, or we get given our Id through
					// the service setting 
					int id = App.Controller.Comms.GetLocalId(m.Attributes[idField].Value);

					string sid = m.Attributes[idField].Value;
					
					// Although the share needs to know who it's allocated to, it does not 
					// have the name of that person, the sender id is also an XML node
					string scicid = m.Attributes["ContactId"].Value;
					string ssid = m.Attributes["Sharer"].Value;
					Controller.InheritedContact sci = App.Controller.Contacts.FindByPublicId(scicid);
					Controller.InheritedContact ss = App.Controller.Contacts.FindByPublicId(ssid);
					
					String sabid = m.Attributes["ActivityBaseId"].Value;
					int abid = App.Controller.Comms.GetLocalId(sabid);

					if (sci==null)
					{
						SyncLog(App.TraceSwitch.TraceInfo,string.Format("New contact from share, importing '{0}'",scicid));
						sci = CreateNewContactFromServer(scicid);
						if (sci==null)
						{
							throw new Exception("Error, asked server for Contact, returned null for contactId of " + sid);
						}
					}

					if (ss==null)
					{
						SyncLog(App.TraceSwitch.TraceInfo,string.Format("New sharer contact from share, importing '{0}'",ssid));
						ss = CreateNewContactFromServer(ssid);
						if (ss==null)
						{
							throw new Exception("Error, asked server for sharer Contact, returned null for sharerId of " + ssid);
						}
					}

					// Log this
					SyncLog(App.TraceSwitch.TraceInfo, 
						"Processing share: "+m.Attributes[idField].Value
						+ " for contact " + sci.Id + " on activityBase " + m.Attributes["ActivityBaseId"].Value );

					if (doMyShares && sci.Id != App.Identity.Id)
					{
						SyncLog(App.TraceSwitch.TraceInfo,string.Format("Skipping share {0} until we're processing others shares",m.Attributes[idField].Value));						
						continue;
					}
					else if (!doMyShares && sci.Id == App.Identity.Id)
					{
						SyncLog(App.TraceSwitch.TraceInfo,string.Format("Skipping share {0} until we're processing my shares",m.Attributes[idField].Value));
						continue;
					}

					// Complexity: In the step 2 where doMyShares is false handle shareChanges first.
					if (!doMyShares)
					{
						// Tell this contact about the shares we have changed on this base
						if (abid != Controller.NULLID)
						{
							Controller.InheritedShareChange[] sharechanges = (Controller.InheritedShareChange[])App.Controller.ShareChanges.Select(
								string.Format("ActivityBaseId = {0} and SenderContact = {1}",abid,App.Identity.Id));

							// hashtable record of ids of shares that have just been deleted locally 
							Hashtable deleted = new Hashtable();
							foreach(Controller.InheritedShareChange sc in sharechanges) 
							{
								if (!sc.IsShareIdNull() && !sc.IsDestinationContactNull())
								{
									// add any deleted objects
									if (!deleted.ContainsKey(sc.ShareId))
										deleted.Add(sc.ShareId,sc.DestinationContact);
									// Overwrite deleted versions with versions for this person
									else if (sc.DestinationContact == sci.Id)
										deleted[sc.ShareId] = sc.DestinationContact;
								}
							}

							foreach(DictionaryEntry de in deleted)
							{
								// If we're not sending back to the person being attributed we'll send 
								// this so we appear deleted to them
								if ((int)de.Value != sci.Id)
								{
									Controller.InheritedShareChange new_sc = App.Controller.ShareChanges.NewShareChange();
									new_sc.DestinationContact = sci.Id;
									new_sc.SenderContact = App.Identity.Id;
									new_sc.ShareId = (int)de.Key;
									new_sc.ActivityBaseId = abid;
									new_sc.ActionType = (int)Controller.ShareChangeTypes.OtherChange;
									new_sc.RoleType = (int)Controller.Roles.Observer;
									App.Controller.Comms.NeedsSync(new_sc.Id);
									App.Controller.ShareChanges.AddShareChange(new_sc);
								}
							}
						}
						
						// Basic sanity check, if nobody else has a share on this, don't save it, (helps clean up shares on deleted bases)
						if (App.Controller.ActivitiesShares.GetSharesByBaseContact(abid,App.Identity.Id).Length == 0)
						{
							SyncLog(App.TraceSwitch.TraceWarning,string.Format("New share incoming, but we have no personal shares on this: from {0} id of {1}",senderId,id));
							continue;
						}
					}

					SyncLog(App.TraceSwitch.TraceInfo,string.Format("Processing incoming share from {0} id of {1}",senderId,id));

					Controller.InheritedActivitiesShare share = null;
					if (id != Controller.NULLID)
					{
						share = (Controller.InheritedActivitiesShare)App.Controller.ActivitiesShares.FindById(id);

						const string SHARE_CHANGE_ACCEPTANCE = "4";
						string sWhere = string.Format("shareId = {0} and acceptance <> {1}",id, SHARE_CHANGE_ACCEPTANCE);
						Controller.InheritedShareChange[] sharechanges = (Controller.InheritedShareChange[])App.Controller.ShareChanges.Select(sWhere);
						if (sharechanges.Length > 0 && sci.Id != senderId)
						{
							// Check in sharechanges for this share, and skip [unless it's a fix up response then remove the share change]
							if (messageType == MessageType.Content)
							{
								SyncLog(App.TraceSwitch.TraceWarning, string.Format("New share incoming, but we have deletion record for it: from {0} id of {1}", senderId, id));
								continue;
							}
							else if (messageType == MessageType.ActivityFixResponse)
							{
								// Remove share changes
								foreach (Controller.InheritedShareChange sc in sharechanges)
								{
									sc.Delete();
								}
							}				
						}
					}

					// If it's new, also store the activityBase and activityShare
					if (share == null)
					{
						Controller.InheritedActivityBase ab = App.Controller.ActivityBases.FindById(abid) as Controller.InheritedActivityBase;

						// If we've got a valid base, import it
						if (ab != null)
						{
							// If the share is new, save it
							System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceInfo,
								string.Format("Creating new activitiesShare '{0},{1}'",abid,sci.Id));
							share = App.Controller.ActivitiesShares.NewActivitiesShare();
							if (m.Attributes.GetNamedItem("Sharer") == null)
							{
								// If there's no sender attached to this (it was introduced before this attribute
								// existed, insert the sender, but setting the attribute
								share.Sharer = senderId;
							}

							FillRow(share,m,Persistor.activitiesSharesColumns);

							// Delete any old ones which we don't want
							Controller.InheritedActivitiesShare[] deleteShares = App.Controller.ActivitiesShares.GetSharesByBaseContact(abid,sci.Id);
							bool hadSetTentative = false;
							foreach(Controller.InheritedActivitiesShare otherShare in deleteShares)
							{
								// Work out if we need to restore the accepted status of the old share
								if (share.Acceptance != (int)Controller.Acceptances.Accepted && otherShare.Acceptance == (int)Controller.Acceptances.Accepted)
								{
									share.Acceptance = (int)Controller.Acceptances.Accepted;

									// Resend anyway - may have been sent before we send it to the earlier one
									share.SyncState = Controller.SyncStates.NeedsSync;
									hadSetTentative = true;
								}
								otherShare.Delete(Controller.BroadcastMode.NoBroadcast);
							}

							App.Controller.ActivitiesShares.AddActivitiesShare(share,sid);

							if (hadSetTentative && share.ContactId == App.Identity.Id)
							{
								// We have to reset "tentative" here after having received a newBase from them
								Controller.InheritedActivity act = App.Controller.Activities.FindByActivityBaseIdOwner(abid,share.ContactId);

								// Defensive programming, means we may have been sent an
								// own share before we've got the version on us personally
								if (Util.IsRowThere(act) && act.Tentative == true)
								{
									// Make sure we don't have any changes to process, 
									const string FIND_CHANGE = "shareId = {0} AND acceptance = {1}";
									string fwhere = string.Format(FIND_CHANGE, share.Id, (int)Controller.Acceptances.Accepted);
									Controller.InheritedShareChange[] shareChange = (Controller.InheritedShareChange[])App.Controller.ShareChanges.Select(fwhere);
									if (shareChange.Length == 0)
										act.Tentative = false;					
								}
							}

							// If this is a relevant share change message - Provide a notification for it
							if (share.ContactId == App.Identity.Id && messageType == MessageType.Content)
							{
								// Record that we should automatically propagate to this activity
								gotNewShareRequests = true;

								// set new shares to pending if they weren't accepted by us already 
								if (share.Acceptance == (int)Controller.Acceptances.Tentative || share.Acceptance == (int)Controller.Acceptances.NotSent || share.Acceptance == (int)Controller.Acceptances.Received)
								{
									string message = "";
									string shareSourceName = App.Controller.Contacts.FindById(senderId).Alias;
									message += shareSourceName;
									switch (share.RoleType)
									{
										case (int)Controller.Roles.Observer:
											message += " would like to inform you of";
											break;
										case (int)Controller.Roles.Lead:
										case (int)Controller.Roles.Contributor:
											message += " would like you to work on";
											break;
									}
									AppLog.OpenContainerEntry(AppLog.ObjectTypes.ActivityShare, share.Id, AppLog.UserActions.ReceiveShare, senderId, share.Modified, message);
									AppLog.CloseContainerEntry();
									share.Acceptance = (int)Controller.Acceptances.Accepted;

									// Even thought the share has arrived already, we need to accept it locally
									App.Controller.Comms.SetSync(share.Id,Controller.SyncStates.NeedsSync,Controller.SyncReasons.Added);
								}
							}
							else
							{
								// Inform the activity which has been shared with that it has been shared with this client
								Controller.InheritedActivity localAct = App.Controller.Activities.FindByActivityBaseIdOwner(share.ActivityBaseId,App.Identity.Id);
								if (localAct!=null && localAct.Tentative == false)
								{
									Controller.InheritedActivitiesRelation localRelation = localAct.GetActivitiesRelation();

									if (localRelation != null)
									{
										// Only add the fix tree when there is no relation on this person yet
										if (localAct.GetActivitiesRelation(share.ContactId) == null)
										{
											localRelation.AddShareSoFixTreeForContact(share.ContactId);
										}
									}
								}							
							}
							// Record that this base activity is shared - good for client db performance
							ab.Sharing = (int)Controller.ShareStatus.Shared;
						}
						else
						{
							SyncLog(App.TraceSwitch.TraceWarning,string.Format("No activitybase found for this share, ignoring: from {0} id of {1}",senderId,id));
						}
					}
					else
					{
						SyncLog(App.TraceSwitch.TraceInfo,string.Format("Updating existing activityShare '{0}'",share.Id));

						int type = share.RoleType;
						int acceptance = share.Acceptance;
						
						// Remove ALL old ones with this person on the object THAT HAVE THE SAME ROLE TYPE

						int newType = int.Parse(m.Attributes["RoleType"].Value);
						Controller.InheritedActivitiesShare[] otherShares = App.Controller.ActivitiesShares.GetSharesByBaseContact(share.ActivityBaseId,share.ContactId);
						if (otherShares != null)
						{
							foreach(Controller.InheritedActivitiesShare otherShare in otherShares)
							{
								if (otherShare.RoleType==newType && otherShare.Id != share.Id)
								{
									((DataRow)otherShare).Delete();
									App.Controller.Persist(true);
								}
							}
						}
							
						int acceptanceTMP = int.Parse(m.Attributes["Acceptance"].Value);

						// Suspend modification recording in activityshare updates, as the
						// message that is creating this share change is enough,
						// and we don't really want to process this as a sync message later
						App.Controller.SuspendModificationRecording();

						// Once shares are accepted, we don't need to resend->overwrite local change anymore
						if (acceptanceTMP == (int)Controller.Acceptances.Accepted)
						{
							share.Acceptance = (int)Controller.Acceptances.Accepted;
						}
						else
						{
							FillRow(share,m,Persistor.activitiesSharesColumns);
						}

						// Enable it after finished updating the activitiesShare
						App.Controller.ResumeModificationRecording();

						// If this is a relevant share change message - record it for the UI and others
						if (messageType == MessageType.Content)
						{
							// If it's attributing something on me
							if ((m.Attributes["ContactId"].Value == App.Identity.PublicId) )
							{
								// Notify for access to my version of this
								SyncLog(App.TraceSwitch.TraceInfo,string.Format("Processing shareChange, I am modified on {0}",share.ActivityBaseId));

								// Find my local version of it
								Controller.InheritedActivity act = App.Controller.Activities.FindByActivityBaseIdOwner(share.ActivityBaseId,App.Identity.Id);

								if (act == null)
								{
									SyncLog(App.TraceSwitch.TraceError,string.Format("ProcessIncomingShareChanges Error: My activity version not found {0}",share.ActivityBaseId));
									continue;
								}
								else
								{
									// Record that we should automatically propogate to this activity
									gotNewShareRequests = true;

									// Log this event for some ui provider integration
									if ((share.RoleType == (int)Controller.Roles.Contributor || share.RoleType == (int)Controller.Roles.Lead)
										&& type == (int)Controller.Roles.Observer) // Changing us from observer to team role
									{
										AppLog.OpenContainerEntry(AppLog.ObjectTypes.ActivityShare,share.Id, AppLog.UserActions.ChangeShare, senderId, share.Modified, "Your role changed to Owner");
										AppLog.CloseContainerEntry();

										// Accept a signup request
										act.Tentative = true;
										App.Controller.Comms.SetSync(act.Id,Controller.SyncStates.NeedsSync,Controller.SyncReasons.Added);
									}
									else if ((type == (int)Controller.Roles.Contributor || type == (int)Controller.Roles.Lead) && share.RoleType == (int)Controller.Roles.Observer)
									{
										AppLog.OpenContainerEntry(AppLog.ObjectTypes.ActivityShare,share.Id, AppLog.UserActions.ChangeShare, senderId, share.Modified, "Your role changed from Owner to just a team member");
										AppLog.CloseContainerEntry();

										// This will owe us a lead
										if (act.GetLeads().Length>0)
											act.FYISource = act.GetLeads()[0].Id;
										act.Tentative = true;
										App.Controller.Comms.SetSync(act.Id,Controller.SyncStates.NeedsSync,Controller.SyncReasons.Added);
									}
									else
									{
										continue;
									}
						
									// Resend any unaccepted shares
									share.Acceptance = (int)Controller.Acceptances.Accepted;
									App.Controller.Comms.SetSync(share.Id,Controller.SyncStates.NeedsSync,Controller.SyncReasons.Changed);
								}
							}
							else
							{
								if ((share.RoleType == (int)Controller.Roles.Contributor || share.RoleType == (int)Controller.Roles.Lead)
									&& (type == (int)Controller.Roles.Observer))
								{
									// Make best guess at role
									if (share.Sharer == share.ContactId)
										AppLog.OpenContainerEntry(AppLog.ObjectTypes.ActivityShare,share.Id, AppLog.UserActions.ChangeShare, senderId, share.Modified, "Has changed role to Owner");
									else
										AppLog.OpenContainerEntry(AppLog.ObjectTypes.ActivityShare,share.Id, AppLog.UserActions.ChangeShare, senderId, share.Modified, "Has changed the role of " + share.Contact.Alias + " to Owner");
									AppLog.CloseContainerEntry();
								}
								else if ((type == (int)Controller.Roles.Contributor || type == (int)Controller.Roles.Lead) && (share.RoleType == (int)Controller.Roles.Observer))
								{
									string shareType = "Has changed from Owner to just a team member";
									if (share.Sharer != share.ContactId)
										shareType = "Has changed " + share.Contact.Alias + " from Owner to just a team member";

									AppLog.OpenContainerEntry(AppLog.ObjectTypes.ActivityShare,share.Id, AppLog.UserActions.ChangeShare, senderId, share.Modified, shareType);
									AppLog.CloseContainerEntry();
								}
								else if (acceptance != share.Acceptance && share.Acceptance == (int)Controller.Acceptances.Accepted)
								{
									if (share.RoleType == (int)Controller.Roles.Observer)
										AppLog.OpenContainerEntry(AppLog.ObjectTypes.ActivityShare,share.Id, AppLog.UserActions.AcceptShare, senderId, share.Modified, "Has agreed to observe");
									else
										AppLog.OpenContainerEntry(AppLog.ObjectTypes.ActivityShare,share.Id, AppLog.UserActions.AcceptShare, senderId, share.Modified, "Has agreed to work on");
									AppLog.CloseContainerEntry();
								}

								// Only resend if they've accepted this, after they've changed something on us,
								// so we also SEND an activity here.
								if (acceptance != share.Acceptance && share.Acceptance == (int)Controller.Acceptances.Accepted)
								{
									Controller.InheritedActivity localAct = App.Controller.Activities.FindByActivityBaseIdOwner(share.ActivityBaseId,App.Identity.Id);
									if (localAct != null)
									{
										#region Resend activity

										System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceVerbose,
											"ProcessIncomingShares: Creating activities Sync record","TRACE");
						
										Controller.InheritedSync newSync = App.Controller.Syncs.NewSync();
										App.Controller.Comms.SetSync(newSync.Id, Controller.SyncStates.NeedsSync, Controller.SyncReasons.Added);

										// Send the local activity
										newSync.ObjectId = localAct.Id;

										// To just the person we're sharing with
										newSync.ContactId = share.ContactId;
										// Sync action for the activity
										newSync.ActionType = (int)Controller.SyncObjectTypes.Activities;
										App.Controller.Syncs.AddSync(newSync);

										Controller.InheritedActivitiesRelation localRelation = localAct.GetActivitiesRelation();

										if (localRelation != null)
										{
											// Careful about resending relation if there is no relation on this person here. (shouldn't exist)
											if (localAct.GetActivitiesRelation(share.ContactId) == null)
											{
												localRelation.AddShareSoFixTreeForContact(share.ContactId);
											}
										}
										#endregion

									}
									else
									{
										System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceError,
											string.Format("ProcessIncomingShares error: cannot find our version of activity to send to accepted role {0}",share.Id));						
									}
								}
							}
						}
					}
				}
			}
			catch (Exception e)
			{
				ProcessSyncException(e);
			}
		}
		#endregion

		#region Processing ShareChanges
		/// <summary>
		/// Process XML snippets, mostly for updating ShareChanges table, processing deletions and resending shares
		/// </summary>
		/// <param name="senderId">Come helpful identifier</param>
		/// <param name="doc">The XmlDocument argument.</param>
		private void ProcessIncomingShareChanges(int senderId, XmlDocument doc)
		{
			try
			{
				SyncLog(App.TraceSwitch.TraceInfo,"ProcessIncomingShareChanges start");
				XmlNode recentAddedShares = doc.GetElementsByTagName("shareChanges")[0];
				foreach (XmlNode m in recentAddedShares.ChildNodes)
				{
					Controller.InheritedActivitiesShare share = null;
					Controller.InheritedActivity loc_act = null;

					bool isNewShareChange = false;

					string xmlId = m.Attributes[idField].Value;
					int id = App.Controller.Comms.GetLocalId(xmlId);        // Id can be NULLID
					int acceptance = int.Parse(m.Attributes["Acceptance"].Value);
					
					SyncLog(App.TraceSwitch.TraceInfo,string.Format("Received share change {0}",xmlId));

					// If we've already seen it, don't process it again
					Controller.InheritedShareChange sc = (Controller.InheritedShareChange)App.Controller.ShareChanges.FindById(id);
					if (sc != null && acceptance != (int)Controller.Acceptances.Deleted)
					{
						SyncLog(App.TraceSwitch.TraceWarning,string.Format("Already received share change {0} from other source, ignoring",xmlId));
						continue;
					}

					if (sc == null) isNewShareChange = true;

					// new (null) id should get a fresh record
					if (isNewShareChange) sc = App.Controller.ShareChanges.NewShareChange();
						
					FillRow(sc,m,Persistor.shareChangesColumns);
					
					if (isNewShareChange) App.Controller.ShareChanges.AddShareChange(sc);

					if (!sc.IsShareIdNull())
					{
						share = (Controller.InheritedActivitiesShare)App.Controller.ActivitiesShares.FindById(sc.ShareId);
						
						if (share == null)
						{
							SyncLog(App.TraceSwitch.TraceWarning,string.Format("Warning, no share {0} found for this shareChange",sc.ShareId));
							continue;
						}
						
						if (sc.ActionType == (int)Controller.ShareChangeTypes.OtherChange || sc.ActionType == (int)Controller.ShareChangeTypes.MyShareDeletion)
						{
							// If it's someone elses share, Remove it
							if (share.ContactId != App.Identity.Id)
							{
								SyncLog(App.TraceSwitch.TraceInfo,string.Format("Processing shareChange, deleting share for {0}",sc.DestinationContact));

								loc_act = App.Controller.Activities.FindByActivityBaseIdOwner(sc.ActivityBaseId,App.Identity.Id);

								// Record UI Event, share deleted
								if (loc_act != null)
								{
									AppLog.OpenContainerEntry(AppLog.ObjectTypes.ActivityShare,share.Id, AppLog.UserActions.DropShare, senderId,share.Modified, share.Contact.Alias + " has stopped working on " + loc_act.Name);									
									AppLog.CloseContainerEntry();
								}

								// Clear cache, remove old shares
								share.Delete(Controller.BroadcastMode.BroadcastClearCache);

								if (loc_act != null)
								{
									// Have we run out of people? If so, unshare the activity
									Controller.InheritedContact[] shareContacts = loc_act.GetUniqueShareContacts(false,false);
									if ((shareContacts == null || shareContacts.Length == 0) && loc_act.Requestor == App.Identity.Id)
									{
										SyncLog(App.TraceSwitch.TraceWarning,string.Format("No external people left, unsharing {0}",loc_act.ActivityBaseId));
										Controller.InheritedActivitiesShare[] locShares = (Controller.InheritedActivitiesShare[])loc_act.ActivityBase.GetActivitiesShares();
										foreach (Controller.InheritedActivitiesShare locShare in locShares)
										{
											locShare.Delete(Controller.BroadcastMode.BroadcastClearCache);
										}
										loc_act.ActivityBase.Sharing = (int)Controller.ShareStatus.Unshared;
									}
								}
							}
							else
							{
								// My share is deleted
								SyncLog(App.TraceSwitch.TraceInfo,string.Format("Processing shareChange, I am deleted on {0}",share.ActivityBaseId));

								// Record UI Event, share deleted
								AppLog.OpenContainerEntry(AppLog.ObjectTypes.ActivityShare,share.Id, AppLog.UserActions.DropShare, senderId,share.Modified, "Has stopped sharing activity with you");									
								AppLog.CloseContainerEntry();

								sc.Acceptance = (int)Controller.Acceptances.Accepted;
								
								loc_act = App.Controller.Activities.FindByActivityBaseIdOwner(share.ActivityBaseId,App.Identity.Id);
								if (share.Acceptance != (int)Controller.Acceptances.Accepted)
								{
									// Mark it as someone else changing the activity
									if (loc_act != null)
										loc_act.Tentative = true;
								}
								else
								{
									if (Util.IsRowThere(share))
									{
										SyncLog(App.TraceSwitch.TraceInfo,string.Format("ShareChange: deleting our share {0}",share.Id));
										share.Delete(Controller.BroadcastMode.BroadcastShareChangeAndClearCache);
									}
									if (Util.IsRowThere(loc_act))
									{							
										SyncLog(App.TraceSwitch.TraceInfo,string.Format("ShareChange: deleting our activity {0}",loc_act.Id));

										// Detach it, any of our local subactivities - don't delete them, as we're just being removed from a potentially valid tree
										loc_act.Delete(Controller.DeleteActivitySubactivitiesModes.DetachSubactivities);
										App.Controller.Persist(true);
									}
								}
							}
						}
						// Record that we should automatically propagate to this activity
						gotNewShareRequests = true;
					}
				}
			}
			catch (Exception e)
			{
				ProcessSyncException(e);
			}
		}
		#endregion

		#region Processing sync objects

		/// <summary>
		/// Processes the incoming sync objects, which carry deletions of activities, relations and notes
		/// </summary>
		private void ProcessIncomingSyncObjects(int senderId, XmlDocument doc)
		{
			try
			{
				SyncLog(App.TraceSwitch.TraceInfo,"ProcessIncomingShareChanges start");
				XmlNode recentAddedShares = doc.GetElementsByTagName("syncs")[0];
				
				if (recentAddedShares != null)
				{
					foreach (XmlNode m in recentAddedShares)
					{
						// If the sync obj has no publicId, ignore it
						if (m.Attributes["ObjectId"] == null)
						{
							SyncLog(App.TraceSwitch.TraceWarning,string.Format("Received sync object without a PublicId attribute, so we're ignoring it"));
							continue;
						}
						// The publicId of the object on both sides
						string syncPublicId = m.Attributes["ObjectId"].Value;

						// If this publicId is not in OUR Comms table, IGNORE THIS SYNC
						if(App.Controller.Comms.FindByPublicId(syncPublicId)==null)
						{
							SyncLog(App.TraceSwitch.TraceWarning,string.Format("Received sync object {0} but no object in our table exists for it, so we're ignoring it",syncPublicId));
							continue;
						}

						// Otherwise we can make this happen
						Controller.InheritedSync newSync = App.Controller.Syncs.NewSync();						
						FillRow(newSync,m,Persistor.syncsColumns);

						SyncLog(App.TraceSwitch.TraceInfo,string.Format("Received sync object {0}",newSync.Id));
						if (newSync.ActionType == (int)Controller.SyncObjectTypes.Activities)
						{
							SyncLog(App.TraceSwitch.TraceInfo,string.Format("Processing deleted activity {0}",newSync.ObjectId));
							Controller.InheritedActivity loc_act = (Controller.InheritedActivity)App.Controller.Activities.FindById(newSync.ObjectId);
							if (loc_act != null)
							{
								if (loc_act.Owner == App.Identity.Id)
								{
									throw new Exception("Error, processing a deletion of my own activity " + loc_act.Id);
								}
								SyncLog(App.TraceSwitch.TraceInfo,"Got delete message for an activity, deleting existing activity");

								// UI Log event - not displayed in the UI though (service only)
								AppLog.OpenContainerEntry(AppLog.ObjectTypes.ActivityRelation, loc_act.Id, AppLog.UserActions.DeleteActivity, senderId,newSync.Modified, "Activity Deleted");
								AppLog.CloseContainerEntry();

								loc_act.DeleteTheirActivity();
							}
						}
						else if (newSync.ActionType == (int)Controller.SyncObjectTypes.ActivitiesRelations)
						{
							SyncLog(App.TraceSwitch.TraceInfo,string.Format("Processing deleted activityrelation {0}",newSync.ObjectId));
							Controller.InheritedActivitiesRelation loc_ar = (Controller.InheritedActivitiesRelation)App.Controller.ActivitiesRelations.FindById(newSync.ObjectId);
							if (loc_ar != null)
							{
								SyncLog(App.TraceSwitch.TraceInfo,"Got delete message for an activity relation, deleting existing AR");

								// UI Log event
								AppLog.OpenContainerEntry(AppLog.ObjectTypes.ActivityRelation, loc_ar.Id, AppLog.UserActions.RemoveActivityRelation, senderId,newSync.Modified, "Relation between activities removed");
								AppLog.CloseContainerEntry();

								loc_ar.Delete();
							}
							else
							{
								SyncLog(App.TraceSwitch.TraceWarning,"SyncIn: error, request to delete AR, but AR not found - " + newSync.ObjectId);
							}

						}
						else if (newSync.ActionType == (int)Controller.SyncObjectTypes.ActivitiesNotes)
						{
							Controller.InheritedActivitiesNotesLink loc_an = (Controller.InheritedActivitiesNotesLink)App.Controller.ActivitiesNotes.FindById(newSync.ObjectId);
							if (loc_an != null)
							{
								
								SyncLog(App.TraceSwitch.TraceWarning,"SyncIn: Got delete message for an activity note, deleting existing AN " + newSync.ObjectId);

								// UI Log event message
								AppLog.OpenContainerEntry(AppLog.ObjectTypes.ActivityNote, loc_an.Id, AppLog.UserActions.RemoveNoteLink, senderId,newSync.Modified, "Note unlinked from activity");
								AppLog.CloseContainerEntry();

								loc_an.Delete();
							}
							else
							{
								SyncLog(App.TraceSwitch.TraceWarning,"SyncIn: error, request to delete AN, but AN not found - " + newSync.ObjectId);
							}
						}
						else if (newSync.ActionType == (int)Controller.SyncObjectTypes.Notes)
						{
							Controller.InheritedNote loc_n = (Controller.InheritedNote)App.Controller.Notes.FindById(newSync.ObjectId);
							if (loc_n != null)
							{						
								SyncLog(App.TraceSwitch.TraceInfo,"SyncIn: Got delete message for a note, deleting existing note " + newSync.ObjectId);

								// UI Log event message
								string preview = loc_n.Contents.Length > 25 ? loc_n.Contents.Substring(0,25) : loc_n.Contents;
								AppLog.OpenContainerEntry(AppLog.ObjectTypes.Note, loc_n.Id, AppLog.UserActions.DeleteNote, senderId,newSync.Modified, "Note deleted: " + preview + "...");
								AppLog.CloseContainerEntry();

								loc_n.Delete();
							}
							else
							{
								SyncLog(App.TraceSwitch.TraceWarning,"SyncIn: error, request to delete note, but note not found - " + newSync.ObjectId);
							}
						}
					}
				}
			}
			catch (Exception e)
			{
				ProcessSyncException(e);
			}
		}
		#endregion
	}
}
