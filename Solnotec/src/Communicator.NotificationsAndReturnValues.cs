/*
 * Counts the items waiting to be synced out and keeps the outbox tooltip and bitmap current,
 * turning each change into an event. It also turns unprocessed application log entries into typed,
 * categorized notifications, schedules a full sync round as a chain of queued actions, and uploads
 * usage statistics asynchronously. Replies from the Accomplice web service pass through
 * ProcessReturnValues, which sets the status-bar line state, RobustnessEnabled, ad and trial
 * settings, and the login flags. ProcessUserReturnValues adds reconciliation of the user's
 * registered e-mail addresses with the server's list. QueueableSync enqueues the steps in a fixed
 * order: sync-in and sync-out come before counting and notifications.
 */
using System;
using System.Data;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Web.Services;
using System.Web.Services.Protocols;
using Infragistics.Win;
using System.Windows.Forms;
using FirebirdSql.Data.FirebirdClient;
using System.Text;
using Solnotec.AccompliceService;
using System.Runtime.Serialization.Formatters.Soap;
using System.Collections;

namespace Solnotec{
public partial class Communicator{

	/// <summary>
	/// Rebuilds syncLists in counting mode, sums each category of pending item across every
	/// contact's SyncList, and raises the tip and bitmap events only when the total differs from
	/// the previous count.
	/// </summary>
	private void CountSyncOut()
	{
		// Times the whole count so the verbose trace at the end can report the elapsed
		// milliseconds.
		HighPrecTimer timer = new HighPrecTimer();
		timer.Start();
		try{
			// Keeps the previous total so the change tests below can compare old and new values.
			int prevCountSyncOut = this.countMessagesToSyncOut;
			StringBuilder msg = new StringBuilder();

			// Fills the shared syncLists table, keyed per contact, which the loop below reads and
			// the end of this method sets back to null.
			BuildSyncLists(false);

			// Every per-category counter is reset before summing, so an empty syncLists leaves all
			// of them, and the total, at zero.
			this.countContactsToSyncOut = syncLists.Count;
			this.countMessagesToSyncOut = 0;
			this.cntActivityBasesOut = 0;
			this.cntActivitiesOut = 0;
			this.cntRelationsOut = 0;
			this.cntNotesOut = 0;
			this.cntActivitiesNotes = 0;
			this.cntSharesOut = 0;
			this.cntShareChangesOut = 0;
			this.cntSyncsOut = 0;

			if(countContactsToSyncOut > 0) {
				foreach(DictionaryEntry pair in syncLists) {
					this.cntActivityBasesOut += ((SyncList) pair.Value).GetActivityBasesCollection().Count;
					this.cntActivitiesOut += ((SyncList) pair.Value).GetActivitiesCollection().Count;
					this.cntRelationsOut += ((SyncList) pair.Value).GetActivitiesRelationsCollection().Count;
					this.cntNotesOut += ((SyncList) pair.Value).GetNotesCollection().Count;
					this.cntActivitiesNotes += ((SyncList) pair.Value).GetActivitiesNotesCollection().Count;
					this.cntSharesOut += ((SyncList) pair.Value).GetActivitiesSharesCollection().Count;
					this.cntShareChangesOut += ((SyncList) pair.Value).GetShareChangesCollection().Count;
					this.cntSyncsOut += ((SyncList) pair.Value).GetSyncsCollection().Count;
				}
				// The total is the sum of all eight categories. For example, 1 activity plus 2
				// notes gives 3.
				countMessagesToSyncOut = cntActivityBasesOut + cntActivitiesOut + cntRelationsOut
					+ cntNotesOut + cntActivitiesNotes + cntSharesOut + cntShareChangesOut + cntSyncsOut;

				// The breakdown text is built only when the total changed, which is the same
				// condition that later publishes the tip. Each non-empty category adds one
				// indented line, singular for a count of 1.
				if(prevCountSyncOut != countMessagesToSyncOut) {
					if(cntActivityBasesOut > 0) {
						msg.AppendFormat(cntActivityBasesOut == 1 ? "\n    1 activity base" : "\n    {0} activity bases", cntActivityBasesOut);
					}
					if(cntActivitiesOut > 0) {
						msg.AppendFormat(cntActivitiesOut == 1 ? "\n    1 activity" : "\n    {0} activities", cntActivitiesOut);
					}
					if(cntRelationsOut > 0) {
						msg.AppendFormat(cntRelationsOut == 1 ? "\n    1 activities relation" : "\n    {0} activities relations", cntRelationsOut);
					}
					if(cntNotesOut > 0) {
						msg.AppendFormat(cntNotesOut == 1 ? "\n    1 note" : "\n    {0} notes", cntNotesOut);
					}
					if(cntActivitiesNotes > 0) {
						msg.AppendFormat(cntActivitiesNotes == 1 ? "\n    1 activity-note link" : "\n    {0} activity-note links", cntActivitiesNotes);
					}
					if(cntSharesOut > 0) {
						msg.AppendFormat(cntSharesOut == 1 ? "\n    1 activity share" : "\n    {0} activity shares", cntSharesOut);
					}
					if(cntShareChangesOut > 0) {
						msg.AppendFormat(cntShareChangesOut == 1 ? "\n    1 share change" : "\n    {0} share changes", cntShareChangesOut);
					}
					if(cntSyncsOut > 0) {
						msg.AppendFormat(cntSyncsOut == 1 ? "\n    1 share delete, etc." : "\n    {0} share deletes, etc.", cntSyncsOut);
					}
				}
			}

			// Prefixes the breakdown with a header. A total of 0 uses noOutMessages and 1 uses
			// oneOutMessage. For the 1 activity and 2 notes example, the tip is outMessages
			// formatted with 3, followed by "\n    1 activity\n    2 notes".
			if( prevCountSyncOut != countMessagesToSyncOut ) {
				outgoingMessagesTip = 
					countMessagesToSyncOut == 0
					? noOutMessages
					: countMessagesToSyncOut == 1
					  ? msg.Insert(0, oneOutMessage).ToString()
					  : msg.Insert(0, string.Format(outMessages, countMessagesToSyncOut)).ToString();
				// signal that OutgoingMessagesTip changed
				if(outgoingMessagesTipChangedHandlers != null)
					outgoingMessagesTipChangedHandlers(this, EventArgs.Empty); 
			}

			// True only when the outbox crosses between empty and non-empty, for example 0 to 3 or
			// 3 to 0. A change from 3 to 5 keeps the current bitmap and raises no outgoingMessagesBmpChanged event.
			if(!(prevCountSyncOut == 0) != !(countMessagesToSyncOut == 0)) { 
				// Swaps the bitmap between the empty and full images only on the empty/non-empty
				// transition described above.
				outBoxBmp = countMessagesToSyncOut == 0 ? outBoxEmptyBmp : outBoxFullBmp;
				// signal that OutBoxBmp changed
				if(outgoingMessagesBmpChangedHandlers != null)
					outgoingMessagesBmpChangedHandlers(this, EventArgs.Empty); 
			}
		}
		catch(Exception exc) {
			// Every exception is logged. Only the reentrance message returns early, and that path
			// skips clearing syncLists and the timing trace.
			System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceError, "Unexpected exception: " + Util.GetAllExceptionMessages(exc, true), "EXCEPTION");
			if(exc.Message == "Detected QueueableSyncOut reentrance or syncLists was not null-ed.") {
				return;
			}
		}
		// Releases the lists built for counting once the count has been taken.
		syncLists = null;
		System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceVerbose, string.Format("It took {0:F3}ms to count the messages to sync-out", timer.ElapsedSec*1000), "TIMER");
	}

	/// <summary>
	/// Queues QueueableNotification on the main form's action queue and passes the caller's onlyOne
	/// flag through unchanged.
	/// </summary>
	internal void EnqueueNotifications(bool onlyOne) {
		App.MainForm.EnqueueAction(new QueueableAction(QueueableNotification), new UICallbackState(), null, onlyOne);
	}

    	/// <summary>
    	/// Classifies new log entries first, then lets the controller deliver the notifications. It
    	/// returns true unconditionally.
    	/// </summary>
    	private bool QueueableNotification (UICallbackState cbState, params object[] prms) {
		ProcessLogsForNotifications();
		App.Controller.DoNotifications();
        	return true;
    	}

    	/// <summary>
    	/// Stamps an entry with a type and category, marks it Unread, and sets gotNewNotifications.
    	/// Several branches below assign the same three fields inline to the same effect.
    	/// </summary>
    	private void SetNotification(Controller.InheritedAppLogEntry unprocessedEntry,
	    		Controller.NotificationType notificationType, Controller.NotificationCategory category) {
        	unprocessedEntry.NotificationType = (int)notificationType;
        	unprocessedEntry.NotificationCategory = (int)category;
       		unprocessedEntry.NotificationStatus = (int)Controller.NotificationStatus.Unread;
	       	gotNewNotifications = true;
    	}
	/// <summary>
	/// Selects log entries with a zero notification status or category and classifies each one by
	/// object type and action. Any entry that no branch marked is closed as Read with type Unknown.
	/// </summary>
	internal void ProcessLogsForNotifications() {
		// The selection is taken before auto-persist is suspended, so it is a fixed array that the
		// loop then modifies in place.
		Controller.InheritedAppLogEntry[] unprocessedEntries = (Controller.InheritedAppLogEntry[])
			App.Controller.AppLogEntries.Select("notificationstatus = 0 or notificationcategory = 0");
		try {
        		// Auto-persist and dashboard count updates are suspended for the whole batch, and
        		// the finally block resumes both even when classification throws.
        		App.Controller.SuspendAutoPersist();
 			App.MainForm.dashboard.SuspendNotificationCounts();
			foreach(Controller.InheritedAppLogEntry unprocessedEntry in unprocessedEntries) {
	           		// Entries whose description mentions "Solnotec" are closed as Seen/Control and
	           		// never notify.
	           		if(unprocessedEntry.Description.IndexOf("Solnotec") >= 0)
				{
	    		    unprocessedEntry.NotificationType = (int)Controller.NotificationType.Unknown;
	    		    unprocessedEntry.NotificationCategory = (int)Controller.NotificationCategory.None;
				unprocessedEntry.NotificationStatus = (int)Controller.NotificationStatus.Read;
	            		}
	            	else
	               		switch (unprocessedEntry.ObjectType) {
	               			// Share entries look up the share by the logged object id. Owner and
	               			// activity base come from the share and decide between Watch and
	               			// Update.
	               			case (int)AppLog.ObjectTypes.ActivityShare:
	               				Controller.InheritedActivitiesShare origShr = (Controller.InheritedActivitiesShare)
	               					App.Controller.ActivitiesShares.FindById(unprocessedEntry.ObjectId);
		               			// With the share found, the category depends on who the share's
		               			// contact is compared with the current identity.
		               			if (origShr != null) {
					                   	Controller.InheritedContact origOwner = (Controller.InheritedContact)origShr.Contact;
	               						Controller.InheritedActivityBase origBase = (Controller.InheritedActivityBase)origShr.ActivityBase;
		           				switch (unprocessedEntry.ActionType) {
				               		case (int)AppLog.UserActions.ReceiveShare:
								// A received share whose contact is the current user is the user's
								// own request. Otherwise it notifies only while its acceptance is
								// still Received.
								if (origShr.ContactId == App.Identity.Id) { // my request
									SetNotification(unprocessedEntry, Controller.NotificationType.MyShareInvitation, Controller.NotificationCategory.Request);
								} else if (origShr.Acceptance == (int)Controller.Acceptances.Received) {
									// Watch is chosen when either the share's owning contact or
									// its activity base is watched, otherwise Update.
									if (origOwner.IsWatched || origBase.IsWatched)
										SetNotification(unprocessedEntry, Controller.NotificationType.TheirShareInvitation, Controller.NotificationCategory.Watch);
									else
										SetNotification(unprocessedEntry, Controller.NotificationType.TheirShareInvitation, Controller.NotificationCategory.Update);
								}
				 				break;
		 		               		// Acceptances only notify when the share belongs to someone
		 		               		// else.
		 		               		case (int)AppLog.UserActions.AcceptShare:
								if (origShr.ContactId != App.Identity.Id) {
									if (origOwner.IsWatched || origBase.IsWatched)
										SetNotification(unprocessedEntry, Controller.NotificationType.TheirShareAcceptance, Controller.NotificationCategory.Watch);
									else
										SetNotification(unprocessedEntry, Controller.NotificationType.TheirShareAcceptance, Controller.NotificationCategory.Update);
								}
		               				break;
 				               	// A rejection always produces an Alert.
 				               	case (int)AppLog.UserActions.RejectShare:
							SetNotification(unprocessedEntry, Controller.NotificationType.TheirShareRejected, Controller.NotificationCategory.Alert);
				                  		break;
 				               	// It is the user's drop only when someone else logged the entry
 				               	// and the share belongs to the current user. Every other
 				               	// combination counts as their drop.
 				               	case (int)AppLog.UserActions.DropShare:
							if (unprocessedEntry.ContactId != App.Identity.Id && origShr.ContactId == App.Identity.Id)
								SetNotification(unprocessedEntry, Controller.NotificationType.MyShareDrop, Controller.NotificationCategory.Alert);
							else
								SetNotification(unprocessedEntry, Controller.NotificationType.TheirShareDrop, Controller.NotificationCategory.Alert);
				                  		break;
 				               	// Same ownership test as for drops, but a change to the user's own
 				               	// share is a Request rather than an Alert.
 				               	case (int)AppLog.UserActions.ChangeShare:
							if (unprocessedEntry.ContactId != App.Identity.Id && origShr.ContactId == App.Identity.Id)
								SetNotification(unprocessedEntry, Controller.NotificationType.MyShareChange, Controller.NotificationCategory.Request);
							else
								SetNotification(unprocessedEntry, Controller.NotificationType.TheirShareChange, Controller.NotificationCategory.Alert);
				                  		break;
  				              	default:
	           		                    	break;
		    		   	}
			} else if (unprocessedEntry.ContactId != App.Identity.Id) {
		           				switch (unprocessedEntry.ActionType) {
				               		case (int)AppLog.UserActions.RejectShare:
							SetNotification(unprocessedEntry, Controller.NotificationType.TheirShareRejected, Controller.NotificationCategory.Alert);
				                  		break;
				               		case (int)AppLog.UserActions.DropShare:
							SetNotification(unprocessedEntry, Controller.NotificationType.TheirShareDrop, Controller.NotificationCategory.Alert);
				                  		break;
  				              	default:
	           		                    	break;
		    		   		}
					}
	               				break;
	               			// Activity entries notify only for changes made by another contact to
	               			// an activity that still exists.
	               			case (int)AppLog.ObjectTypes.Activity:
	               				// Creation produces no notification and is left for the final Read
	               				// marking below.
	               				if (unprocessedEntry.ActionType == (int)AppLog.UserActions.CreateActivity);
	               				else if (unprocessedEntry.ActionType == (int)AppLog.UserActions.ChangeActivity
		            				&& unprocessedEntry.ContactId != App.Identity.Id) {
	               					// Watch applies when either the activity's owner or its
	               					// activity base is watched, otherwise Update.
	               					Controller.InheritedActivity mod = (Controller.InheritedActivity)
		    		            	App.Controller.Activities.FindById(unprocessedEntry.ObjectId);
                   					if(mod!=null) {
	               						Controller.InheritedActivityBase modBase =
						                               (Controller.InheritedActivityBase) mod.ActivityBase;
	               						Controller.InheritedContact owner = mod.GetOwner();
				               		if (owner.IsWatched || modBase.IsWatched ) {
				                  			unprocessedEntry.NotificationType = (int)Controller.NotificationType.TheirActivityChange;
				                  			unprocessedEntry.NotificationCategory = (int)Controller.NotificationCategory.Watch;
				                  		} else {
				                  			unprocessedEntry.NotificationType = (int)Controller.NotificationType.TheirActivityChange;
				                  			unprocessedEntry.NotificationCategory = (int)Controller.NotificationCategory.Update;
				                  		}
				                  		unprocessedEntry.NotificationStatus = (int)Controller.NotificationStatus.Unread;
				 		  		gotNewNotifications = true;
     			                   		}
		    		   	} // (unprocessedEntry.ActionType == (int)AppLog.UserActions.ChangeActivity
	               				break;
	               			// A note link notifies only when the link exists and its note belongs
	               			// to someone else.
	               			case (int)AppLog.ObjectTypes.ActivityNote:
	               				Controller.InheritedActivitiesNotesLink noteLink = (Controller.InheritedActivitiesNotesLink)
	               					App.Controller.ActivitiesNotes.FindById(unprocessedEntry.ObjectId);
	               				if (noteLink != null && noteLink.OwnerFromNote != App.Identity.Id) {
						SetNotification(unprocessedEntry, Controller.NotificationType.TheirNoteLink, Controller.NotificationCategory.Update);
					}
	               				break;
	               			// Note entries only notify for notes owned by someone else. The linked
	               			// activities decide between Alert, Watch and Update.
	               			case (int)AppLog.ObjectTypes.Note:
		    		       		Controller.InheritedNote note = (Controller.InheritedNote)
			               			App.Controller.Notes.FindById(unprocessedEntry.ObjectId);
					    	if (note!=null) {
							Controller.InheritedContact noteOwner = (Controller.InheritedContact)
			               					App.Controller.Contacts.FindById(note.Owner);
               						// Scans the linked activities once. Any watched activity sets
               						// onTheWatchList, and any activity the user requested, or has
               						// the Contributor role in, sets amCommonSaint.
               						Controller.InheritedActivity[] linkedActs = note.GetLinkedActivities();
								if (note.Owner != App.Identity.Id){
									bool onTheWatchList = false;
				                                        bool amCommonSaint = false;
									foreach (Controller.InheritedActivity activity in linkedActs) {
		    		        		     	    if (activity.IsWatched) onTheWatchList = true;
		    		        				if (activity.Requestor == App.Identity.Id
					             					|| activity.MyRole() == Controller.Roles.Contributor)
		    		        					amCommonSaint = true;
									}
					   		   	// CreateActivity and ChangeActivity are the action codes used here
					   		   	// for a new note and an edited note.
					   		   	switch (unprocessedEntry.ActionType) {
		               					// For a new note, involvement in a linked activity
		               					// outranks watching: Alert first, then Watch if an
		               					// activity or the note's owner is watched, else Update.
		               					case (int)AppLog.UserActions.CreateActivity:
				                                        if (amCommonSaint) {
				 	  						unprocessedEntry.NotificationType = (int)Controller.NotificationType.TheirNewNote;
		    		            					unprocessedEntry.NotificationCategory = (int)Controller.NotificationCategory.Alert;
									} else if (onTheWatchList || ((noteOwner != null)? noteOwner.IsWatched: false)) {
		    		            				unprocessedEntry.NotificationType = (int)Controller.NotificationType.TheirNewNote;
							            		unprocessedEntry.NotificationCategory = (int)Controller.NotificationCategory.Watch;
								  	} else {
		    		            			unprocessedEntry.NotificationType = (int)Controller.NotificationType.TheirNewNote;
				                                  		unprocessedEntry.NotificationCategory = (int)Controller.NotificationCategory.Update;
									}
		    		            				unprocessedEntry.NotificationStatus = (int)Controller.NotificationStatus.Unread;
				 		    			gotNewNotifications = true;
					   		                	break;
		 		               			// Edits are never Alerts. They are Watch or Update by the
		 		               			// same watch test, and a missing owner contact counts as
		 		               			// not watched.
		 		               			case (int)AppLog.UserActions.ChangeActivity:
				                    				if (onTheWatchList || ((noteOwner != null)? noteOwner.IsWatched: false)) {
		    		            					unprocessedEntry.NotificationType = (int)Controller.NotificationType.TheirChangedNote;
				                  					unprocessedEntry.NotificationCategory = (int)Controller.NotificationCategory.Watch;
									} else {
		    		            					unprocessedEntry.NotificationType = (int)Controller.NotificationType.TheirChangedNote;
				                  					unprocessedEntry.NotificationCategory = (int)Controller.NotificationCategory.Update;
									}
		    		            				unprocessedEntry.NotificationStatus = (int)Controller.NotificationStatus.Unread;
				 		    			gotNewNotifications = true;
		               					break;
 		               				}
					}
				} else if(unprocessedEntry.ContactId != App.Identity.Id
					&& unprocessedEntry.ActionType == (int)AppLog.UserActions.DeleteActivity) {
						// A note missing locally can still raise an Alert when another contact
						// logged its deletion.
						SetNotification(unprocessedEntry, Controller.NotificationType.TheirDeletedNote, Controller.NotificationCategory.Alert);
	                		}
		    		   	break;
               			}
				// Entries no branch classified still have status None and are closed here so they
				// are recorded as processed without notifying.
				if(unprocessedEntry.NotificationStatus == (int)Controller.NotificationStatus.None){// needs marking as processed
	                	unprocessedEntry.NotificationType = (int)Controller.NotificationType.Unknown;
	                	unprocessedEntry.NotificationCategory = (int)Controller.NotificationCategory.None;
	                	unprocessedEntry.NotificationStatus = (int)Controller.NotificationStatus.Read;
				}
			}
               	} catch (Exception xc) {
	        		// An exception ends the loop. Entries after the failing one keep their current
	        		// values and are only logged here.
	        		System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceError, "ProcessLogs for communication encountered an error:"
					+ xc.Message, "Notifications");
		} finally {
			// Resuming with true, together with auto-persist, applies the batch's changes after
			// the suspension.
			App.Controller.ResumeAutoPersist();
			App.MainForm.dashboard.ResumeNotificationCounts(true);
		}
    	}

	/// <summary>
	/// Schedules one QueueableSync run, always with the onlyOne flag set to true.
	/// </summary>
	internal void EnqueueSync() {
		App.MainForm.EnqueueAction(new QueueableAction(QueueableSync), new UICallbackState(), null, true);
	}

	/// <summary>
	/// Does nothing unless the connection is up, the identity is validated and the client is logged
	/// in. It returns true on every path.
	/// </summary>
	private bool QueueableSync(UICallbackState callbackState, params object[] prms) {
        		// we're telling the service
     		if (App.ConnectionOK && App.Identity.Validated && _LoggedIn) {
			try {
				// Subscribers can cancel the whole round by setting Cancel on the event arguments,
				// in which case nothing is enqueued.
				if(beforeSync != null) {
					BeforeSyncEventArgs bse = new BeforeSyncEventArgs();
					beforeSync(this, bse);
					if(bse.Cancel)
						return true;
				}
				// The order matters: inbound changes are applied before outbound ones, so the
				// count and notification steps at the end see the state both have left.
				EnqueueInviteUsers();
			   	EnqueueSyncIn(false);
				EnqueueSyncOut(false);
	            		// The three repair requests run only while the server has enabled
	            		// robustness through the last reply's RobustnessEnabled value.
	            		if(RobustnessEnabled)
			               	EnqueueFixRelationRequest(false);
		            	if(RobustnessEnabled)
			               	EnqueueFixActivitiesRequest(false);
			   	if(RobustnessEnabled)
		   			EnqueueFixActivitiesResponse(false);
		            	EnqueueGetNMessages(false, false);
	            		EnqueueCountSyncOut(false);
		   		EnqueueNotifications(false);
		  	} catch (SoapException e) {
				// A SOAP fault is shown as a server error, and a WebException as a line error.
				App.StatusBarData.SetLineStatus(LineStatus.ServerError, e.Message);
			  	System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceError, Util.GetAllExceptionMessages(e), "SERVER COMMUNICATION");
			} catch (WebException e) {
				App.StatusBarData.SetLineStatus(LineStatus.LineError, e.Message);
		   		System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceError, Util.GetAllExceptionMessages(e), "WEB COMMUNICATION");
		   	}
	    	}
		return true;
	}

	/// <summary>
	/// Queues the statistics upload with the public id, token and full version as its three
	/// parameters. UploadStatsCallBack receives the reply through the callback state.
	/// </summary>
	internal void EnqueueUploadStats(bool onlyOne) {
		System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceVerbose, "URI: In EnqueueUploadStats", "TRACE");
    		App.MainForm.EnqueueAction(new QueueableAction(QueueableUploadStatistics), new UICallbackState(
				new AsyncCallback(this.UploadStatsCallBack)), new object[3] {
			App.Identity.PublicId,
			App.Identity.Token,
			Settings.FullVersion }, onlyOne);
	}

	/// <summary>
	/// Skips unregistered or logged-out users. Otherwise it validates the three string parameters,
	/// serializes fresh statistics and starts the asynchronous AggregateData call.
	/// </summary>
	private bool QueueableUploadStatistics(UICallbackState callbackState, params object[] prms) {
		try{
	        	// This early exit returns true, the same value as the error path.
	        	if (!App.Identity.Registered || !_LoggedIn) {
			        return true;
	        	}

	        	// The arguments must be exactly three strings, in the order EnqueueUploadStats
	        	// supplies them. Anything else throws and is logged by the catch below.
	        	if ( prms == null || prms.Length != 3 || !(prms[0] is string) || !(prms[1] is string) || !(prms[2] is string) ) {
			        throw new ArgumentException("Invalid number and/or type of arguments to QueueableUploadStatistics.", "prms");
		        }
 			System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceVerbose, "URI: Calling accompliceService.BeginAggregateData", "TRACE");
			string xmlStats = null;
			Statistics statistics = new Statistics();
			statistics.GatherStatistics();
			// The statistics are SOAP-serialized into memory and sent as a UTF-8 string.
			using(System.IO.MemoryStream s = new MemoryStream()) {
				SoapFormatter f = new SoapFormatter();
				f.Serialize(s, statistics);
				xmlStats = System.Text.Encoding.UTF8.GetString(s.ToArray());
		        	// sending message to service
				accompliceService.BeginAggregateData((string)prms[0], (string)prms[1], (string)prms[2], xmlStats, new AsyncCallback(App.MainForm.MarshalToUIThread), callbackState);
		   	}
	        	// Returns false only after the asynchronous call has started. The reply arrives
	        	// through MainForm.MarshalToUIThread with callbackState as the async state.
	        	return false;
	   	}
		catch(Exception exc) {
			System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceError, "Error in QueueableUploadStatistics: " + Util.GetAllExceptionMessages(exc), "EXCEPTION");
    		}
	    	// Reached after a logged exception.
	    	return true;
    	}

	/// <summary>
	/// Completes the statistics upload. Any exception sets the line status from its message and
	/// clears _LoggedIn.
	/// </summary>
	private void UploadStatsCallBack(IAsyncResult ar) {
		LineStatus lineStatus;
		string lineStatusMessage;
		try {
			System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceVerbose, "URI: Received UploadStatsCallBack", "TRACE");
	        	// The service reply passes through ProcessReturnValues like every other reply, so
	        	// prompts, flags and line status are applied here too.
	        	ReturnSeverityLevel returnLevel = ProcessReturnValues(accompliceService.EndAggregateData(ar));
			// Unless the reply demands Exit, the upload time is stored and the usage counters
			// gathered so far are cleared.
			if (returnLevel != ReturnSeverityLevel.Exit) {
				Statistics lastStatistics = new Statistics();
				Settings.UploadedStats = DateTime.Now;
				lastStatistics.ClearUsageSettings();
	        	}
		} catch (SoapException e) {
			lineStatusMessage = e.Message;
			lineStatus = LineStatus.ServerError;
			System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceError, Util.GetAllExceptionMessages(e), "SERVER COMMUNICATION");
			App.StatusBarData.SetLineStatus(lineStatus, lineStatusMessage);
			_LoggedIn = false;
			}
		catch (WebException e) {
			lineStatusMessage = e.Message;
			lineStatus = LineStatus.LineError;
			System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceError, Util.GetAllExceptionMessages(e), "WEB COMMUNICATION");
			App.StatusBarData.SetLineStatus(lineStatus, lineStatusMessage);
			_LoggedIn = false;
			}
		catch(Exception exc) {
			lineStatusMessage = exc.Message;
			lineStatus = LineStatus.LineError;
			System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceError, Util.GetAllExceptionMessages(exc), "EXCEPTION");
			App.StatusBarData.SetLineStatus(lineStatus, lineStatusMessage);
			_LoggedIn = false;
			}
	}

	/// <summary>
	/// Produces a trace dump of a reply. A reply with code Error and one pair gives
	/// "returnCode=Error\nnameValues (1):\n\tError=&lt;text&gt;".
	/// </summary>
	private static string DumpReturnValues(ReturnValues returnValues){
		StringBuilder sb = new StringBuilder(string.Format("returnCode={0}\nnameValues ({1}):", returnValues.returnCode, returnValues.nameValues.Length));
		foreach (NameValue nv in returnValues.nameValues){
			sb.Append(string.Format("\n\t{0}={1}", nv.name, nv.val));
		}
		return sb.ToString();
	}
	/// <summary>
	/// Interprets a service reply. It shows any UserPrompt, updates RobustnessEnabled and the ad
	/// settings, maps the return code to a line status and severity, and applies that status to the
	/// status bar before returning the severity.
	/// </summary>
	private ReturnSeverityLevel ProcessReturnValues(ReturnValues returnValues)
	{
		LineStatus lineStatusNew;
		string lineStatusMessageNew;
		ReturnSeverityLevel levelNew;
		
		ReturnCode ret = returnValues.returnCode;
		
		// A non-empty UserPrompt string opens a modal dialog, so processing waits until the user
		// closes it.
		object uPrompt = GetNameValueByName(returnValues, "UserPrompt");
		if((uPrompt is string) && uPrompt.ToString() != "") {
			using(FormattedAlert alertDlg = new FormattedAlert()) {
				alertDlg.Caption = "Message from the Accomplice Service";
				alertDlg.ShowYesButton = false;
				alertDlg.CloseButtonCaption = "Close";
				alertDlg.Contents = uPrompt.ToString();
				alertDlg.SizeToContents();
				Sounds.PlaySystemAsterisk();
				alertDlg.ShowDialog();
			}
		}
		
		// Get our enable/disable value for this version
		object robEnable = GetNameValueByName(returnValues, "RobustnessEnabled");
		// Comparison is case-insensitive, and any string other than "true" disables robustness. A
		// missing or non-string value leaves the current setting unchanged.
		if(robEnable is string) {
			RobustnessEnabled = (robEnable.ToString().ToLower() == "true");
		}
		
		// Trial, link, splash and ad parameters are applied before the return code is examined, so
		// they take effect even on error replies.
		GetAdsParams(returnValues);
		
	    	// A missing or empty RecommendedUpgradeVersion becomes "". A value V becomes "A newer
	    	// version of Accomplice is available: V" and is used by the UserNotVerified and
	    	// default cases.
	    	string recommendedUpgradeVersion = 
			(GetNameValueByName (returnValues, "RecommendedUpgradeVersion") as string);
		if (recommendedUpgradeVersion == null || recommendedUpgradeVersion.Length == 0) {
			recommendedUpgradeVersion = "";
		} else {
			recommendedUpgradeVersion = "A newer version of Accomplice is available: " + recommendedUpgradeVersion;
		}

		// Each case sets all three results. Exit cases also clear _CanTalkToServer, except
		// ServerDown, which only clears _LoggedIn.
		switch (ret) {
		case ReturnCode.Error:
			lineStatusNew = LineStatus.ServerError;
			// The server's Error value becomes the status message, and work continues with an
			// error level.
			lineStatusMessageNew = GetNameValueByName(returnValues, "Error").ToString();
			levelNew = ReturnSeverityLevel.ContinueWithError;
			System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceError, DumpReturnValues(returnValues));
			break;
		case ReturnCode.InvalidCredentials:
			lineStatusNew = LineStatus.ServerError;
			lineStatusMessageNew = "Could not authenticate and login";
			levelNew = ReturnSeverityLevel.Exit;
			// Bad credentials and either version mismatch set _CanTalkToServer to false as well as
			// returning Exit.
			_CanTalkToServer = false;
			System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceError, DumpReturnValues(returnValues));
			break;
		case ReturnCode.ClientVersionTooNew:
			lineStatusNew = LineStatus.ServerError;
			lineStatusMessageNew = "This server does not support this version of client, too new a client";
			levelNew = ReturnSeverityLevel.Exit;
			_CanTalkToServer = false;
			System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceError, DumpReturnValues(returnValues));
			break;
		case ReturnCode.ClientVersionTooOld:
			lineStatusNew = LineStatus.MustUpgrade;
			lineStatusMessageNew = "You must upgrade to a newer version of the software to work online.";
			levelNew = ReturnSeverityLevel.Exit;
			_CanTalkToServer = false;
			System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceInfo, DumpReturnValues(returnValues));
			break;
		case ReturnCode.ServerDown:
			lineStatusNew = LineStatus.ServerError;
			lineStatusMessageNew = "Cannot work online because the Accomplice service is temporarily down.";
			levelNew = ReturnSeverityLevel.Exit;
			_LoggedIn = false;
			System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceError, DumpReturnValues(returnValues));
			break;
		// An unverified user can keep working, and a pending upgrade is appended on a new line
		// with its own status.
		case ReturnCode.UserNotVerified:
			lineStatusMessageNew = "Please, verify your registered e-mail(s).";
			if (recommendedUpgradeVersion == "") {
				lineStatusNew = LineStatus.UserNotVerified;
			} else {
				lineStatusNew = LineStatus.UserNotVerifiedUpgrade;
				lineStatusMessageNew += "\r\n" + recommendedUpgradeVersion;
			}
			levelNew = ReturnSeverityLevel.ContinueWithError;
			System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceInfo, DumpReturnValues(returnValues));
			break;
		// Any other code is treated as success: Online, or OnlineUpgrade carrying the upgrade text
		// when one is recommended.
		default:
		        if (recommendedUpgradeVersion != "") {
				lineStatusNew = LineStatus.OnlineUpgrade;
				lineStatusMessageNew = recommendedUpgradeVersion;
			} else {
				lineStatusNew = LineStatus.Online;
				lineStatusMessageNew = "";
			}
			levelNew = ReturnSeverityLevel.Continue;
			break;
		}

		// The status bar always receives the chosen status, including for Exit replies.
		App.StatusBarData.SetLineStatus(lineStatusNew, lineStatusMessageNew);

		return levelNew;

	}

	/// <summary>
	/// Copies trial, link, splash and "ads"-prefixed values from a reply into the preferences and
	/// ad server. It then announces a switch between the free and professional editions.
	/// </summary>
	private void GetAdsParams(ReturnValues returnValues) {
		Object val;
		
		// Captured first so the mode change caused by the values below can be detected.
		AdServer.ProModes oldProMode = App.AdServer.ProMode;
		
		val = GetNameValueByName(returnValues, "TrialInProgress");
		// Values are applied only when present with the expected type. A missing name leaves the
		// current setting untouched.
		if(val is bool) { 
			App.Preferences.TrialInProgress = (bool) val;
		}
		
		val = GetNameValueByName(returnValues, "DaysInTrial");
		if(val is int) { 
			App.AdServer.SetDaysInTrial((int) val);
		}

		// Link and splash values are converted with ToString, so any non-null value type is
		// accepted.
		if( GetNameValueByName(returnValues, "UpgradeUrl") != null ) {
			App.AdServer.UpgradeUrl = GetNameValueByName(returnValues, "UpgradeUrl").ToString();
		}

		if( GetNameValueByName(returnValues, "AboutLink") != null ) {
			App.AdServer.AboutLink = GetNameValueByName(returnValues, "AboutLink").ToString();
		}

		if( GetNameValueByName(returnValues, "SplashText") != null ) {
			App.AdServer.SplashText = GetNameValueByName(returnValues, "SplashText").ToString();
		}
		
		// Matching is by case-sensitive prefix: "adsInterval" would be collected but "AboutLink"
		// would not. An empty result leaves the ad parameters unchanged.
		Hashtable hash = GetNameValuesByStartsWith(returnValues, "ads");
		if(hash.Count > 0) {
			App.AdServer.SetParamsFromHash(hash);
		}
		
		// Only the Ads to Pro and Pro to Ads transitions show a message. An unchanged mode, or any
		// other pair, shows nothing.
		AdServer.ProModes newProMode = App.AdServer.ProMode;
		if ((oldProMode == AdServer.ProModes.Ads) && (newProMode == AdServer.ProModes.Pro)) { 
			MessageBox.Show(App.DialogParent, "Welcome to the Professional Edition of Accomplice!");
		}
		else if ((oldProMode == AdServer.ProModes.Pro) && (newProMode == AdServer.ProModes.Ads)) { 
			MessageBox.Show(App.DialogParent, "You are now using the free edition of Accomplice");
		}
	}

	/// <summary>
	/// Processes a user-account reply. It returns false without touching local data when the
	/// severity ranks above ContinueWithError by integer value, otherwise it reconciles identity
	/// and e-mails and returns true.
	/// </summary>
	private bool ProcessUserReturnValues(ReturnValues retVals, bool finalizeCodeValidation) {
		ReturnSeverityLevel level = ProcessReturnValues(retVals);
		// The comparison uses the enum's integer values, so only levels numbered above
		// ContinueWithError stop here.
		if((int)level > (int)ReturnSeverityLevel.ContinueWithError)
			return false;
		try {
			App.Controller.SuspendAutoPersist();
			// fixing the user's PublicId, if need be
			string PublicId = ((Guid) GetNameValueByName(retVals, "UserId")).ToString("N");
			if(PublicId != App.Identity.PublicId) {
				App.Identity.Contact.PublicId = PublicId;
			}

			// Keeps the old status to detect first-time validation for the message below.
			Controller.ContactStatus prevContactStatus = App.Identity.Contact.Validated;
			App.Identity.Contact.Validated = UserStatusFromServer((UserRegistrationType) GetNameValueByName(retVals, statusField));
			// Server e-mails come as numbered pairs starting at 0, emailN with a boolean stateN.
			// The loop stops at the first missing emailN, so email0 and email1 followed by no
			// email2 give two passes.
			int i = 0;
			string prmName = string.Format("email{0}", i);
			Object emailVal;
			ArrayList allEmails = new ArrayList();
			ArrayList registeredEmails = new ArrayList(); // record the newly registered emails
			ArrayList verifiedEmails = new ArrayList(); // record the newly validated emails
			ArrayList wrongCodeEmails = new ArrayList(); // record the emails with wrong codes

			while((emailVal = GetNameValueByName(retVals, prmName)) != null) {
				prmName = string.Format("state{0}", i);
				// A true state means Verified and false means Registered.
				Controller.EmailStatus emailState = ((bool) GetNameValueByName(retVals, prmName)) ? Controller.EmailStatus.Verified : Controller.EmailStatus.Registered ;
				string emailValStr = (string) emailVal;
				Controller.InheritedEmail[] emailsPointed =
					(Controller.InheritedEmail[]) App.Controller.Emails.Select(string.Format("Email='{0}' AND ContactId={1}", Util.EscapeStringForDS(emailValStr), App.Identity.Id));
				allEmails.Add(emailValStr);
				// An address the server knows but the local table lacks is added for the current
				// user with the server's state.
				if(emailsPointed.Length == 0){
					App.Controller.Emails.AddEmailsRow(
						(SchemaTDS.EmailsRow)
						App.Controller.Emails.NewEmailsRow(
							App.Identity.Contact,
							emailValStr,
							emailState
							)
						);
				}
				else {
					// Only the first matching local row is updated, and rows marked Deleted are
					// left unchanged.
					Controller.InheritedEmail foundemail = emailsPointed[0];
					if(foundemail.Status != Controller.EmailStatus.Deleted) {
						switch(foundemail.Status) {
						case Controller.EmailStatus.New:
						case Controller.EmailStatus.Verified:
						case Controller.EmailStatus.Registered:
							// New, Verified and Registered local rows land here. An email is
							// listed in the message only when its state changes.
							if (emailState == Controller.EmailStatus.Registered) {
								if (foundemail.Status != Controller.EmailStatus.Registered)
									registeredEmails.Add(emailValStr);
							}
							else if (emailState == Controller.EmailStatus.Verified) {
								if (foundemail.Status != Controller.EmailStatus.Verified)
									verifiedEmails.Add(emailValStr);
								foundemail.Code = string.Empty;							}
							break;
						}
						// The server's state overwrites the local status for every non-deleted
						// match.
						foundemail.Status = emailState;
	
						// finer points:
						if ((finalizeCodeValidation) && (foundemail.Code != null) && (foundemail.Code != string.Empty)) {
							// After a code check, a row that still holds a code and is not
							// Verified is reported as a wrong code. Verified rows had their code
							// cleared above and are never reported.
							if (foundemail.Status != Solnotec.Controller.EmailStatus.Verified) {
								wrongCodeEmails.Add(emailValStr);
							}
							foundemail.Code = string.Empty;
						}
					}
				}
				prmName = string.Format("email{0}", ++i);
			}

			// deleting unlisted emails
			Controller.InheritedEmail[] toDelete = App.Identity.Contact.GetEmailsRows();
			// Local rows for addresses missing from the server's list are deleted.
			foreach(Controller.InheritedEmail ieml in toDelete) {
				if(!allEmails.Contains(ieml.Email))
					ieml.Delete();
			}
			// When the primary address is no longer listed, the first address the server sent
			// becomes the primary.
			if(!allEmails.Contains(App.Identity.Contact.Email)) {
				App.Identity.Contact.Email = (string) allEmails[0];
			}
			// True only when the status moves to Validated from some other value.
			bool wasJustFirstValidated = ((prevContactStatus != Controller.ContactStatus.Validated) && (App.Identity.Contact.Validated == Controller.ContactStatus.Validated));

			// show message box
			StringBuilder msg = new StringBuilder();
			// Each non-empty part of the message is separated from the previous one by a blank
			// line.
			if(wasJustFirstValidated)
				msg.Append(firstVerificationMessageFragment);
			if(registeredEmails.Count > 0){
				if(msg.Length != 0)
					msg.Append("\r\n\r\n");
				msg.Append(string.Format(codesSentMessageFragment, string.Join("\r\n   ", (string[])registeredEmails.ToArray(typeof(string)))));
			}
			if(verifiedEmails.Count > 0){
				if(msg.Length != 0)
					msg.Append("\r\n\r\n");
				msg.Append(string.Format(codesVerifiedMessageFragment, string.Join("\r\n   ", (string[])verifiedEmails.ToArray(typeof(string)))));
			}
			if(wrongCodeEmails.Count > 0){
				if(msg.Length != 0)
					msg.Append("\r\n\r\n");
				msg.Append(string.Format(wrongCodeMessageFragment, string.Join("\r\n   ", (string[])wrongCodeEmails.ToArray(typeof(string)))));
			}
			// The dialog appears only if at least one part was added.
			if(msg.Length > 0) {
				MessageBox.Show(
					App.DialogParent,
					msg.ToString(),
					"Accomplice Registration and Validation",
					MessageBoxButtons.OK,
					MessageBoxIcon.Information);
			}
		}
		finally {
			// Auto-persist resumes even when reconciliation throws.
			App.Controller.ResumeAutoPersist();
		}
		return true;
	}

	/// <summary>
	/// Linear search: the first pair with the exact name wins, and null is returned when the name
	/// is absent or its value is null.
	/// </summary>
	internal static Object GetNameValueByName(NameValue[] nameValues, string name){
		foreach(NameValue nv in nameValues){
			if(nv.name == name){
				return nv.val;
			}
		}
		return null;
	}
	/// <summary>
	/// Overload that searches a reply's nameValues array.
	/// </summary>
	internal static Object GetNameValueByName(ReturnValues returnValues, string name){
                return GetNameValueByName(returnValues.nameValues, name);
	}

	/// <summary>
	/// Collects pairs whose names start with the prefix. A repeated name makes Hashtable.Add throw
	/// ArgumentException.
	/// </summary>
	internal static Hashtable GetNameValuesByStartsWith(NameValue[] nameValues, string startsWith){
		Hashtable hash = new Hashtable();
		foreach(NameValue nv in nameValues){
			if(nv.name.StartsWith(startsWith)){
				hash.Add(nv.name, nv.val);
			}
		}
		return hash;
	}
	internal static Hashtable GetNameValuesByStartsWith(ReturnValues returnValues, string startsWith){
                return GetNameValuesByStartsWith(returnValues.nameValues, startsWith);
	}

	/// <summary>
	/// Reads the statusField value and converts it with the UserRegistrationType overload of
	/// UserStatusFromServer.
	/// </summary>
	internal static Controller.ContactStatus UserStatusFromServer(AccompliceService.NameValue[] nameValues)
	{
		return UserStatusFromServer((UserRegistrationType) GetNameValueByName(nameValues, statusField));
	}

	// A user invited by address has no alias on the server yet; the names its inviter gave stand for it.
	internal static string AliasFromServer(AccompliceService.NameValue[] nameValues)
	{
		// An empty alias falls back to the first and last names joined with a space and trimmed.
		// First "F" with last "L" gives "F L", and a missing last name concatenates as empty,
		// giving "F". The result passes through CreateValidAlias either way.
		string alias = GetNameValueByName(nameValues, aliasField).ToString();
		return App.Controller.CreateValidAlias(alias.Length > 0 ? alias
			: (GetNameValueByName(nameValues, firstField) + " " + GetNameValueByName(nameValues, lastField)).Trim());
	}

}

}
