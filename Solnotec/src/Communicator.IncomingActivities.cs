using System;
using System.Xml;
using System.Collections;
using FirebirdSql.Data.FirebirdClient;
using System.Windows.Forms;
using System.Data;
using System.Collections.Generic;
using System.Diagnostics;

namespace Solnotec
{
	public partial class Communicator
	{
		/// <summary>
		/// Merges incoming activities into the local store, one XML child node per activity. Any
		/// exception ends the whole batch and goes to ProcessSyncException, so activities after a
		/// failing node are not processed in this call.
		/// </summary>
		private void ProcessIncomingActivities(int senderId, XmlDocument doc, MessageType messageType)
		{
			try
			{
				SyncLog(App.TraceSwitch.TraceInfo, "ProcessIncomingActivities start");

				// Only the first "activities" element is read. If the document has none, the
				// indexer returns null and the loop throws, which the catch below handles.
				XmlNode activitiesNode = doc.GetElementsByTagName("activities")[0];

				foreach(XmlNode node in activitiesNode.ChildNodes)
				{
					// FYI?
					bool fyi = false;

					// Activity base
					string sourceActivityBaseId = node.Attributes["ActivityBaseId"].Value;
					string sourceId = node.Attributes["Id"].Value;
					SyncLog(App.TraceSwitch.TraceInfo, 
						string.Format("Received activity {0}, base of {1}", sourceId, sourceActivityBaseId));

					// The activity base must already exist locally. An activity whose base is
					// unknown is logged and skipped rather than created.
					Controller.InheritedActivityBase aBase = App.Controller.ActivityBases.FindByPublicId(sourceActivityBaseId);

					if (aBase == null)
					{
						// Should never happen since the first thing the other side does before sending an activity is ensure that
						// the associated activity base has been sent along with the activity
						SyncLog(App.TraceSwitch.TraceWarning,
							string.Format("SyncIn warning: no base ({0}) found for activity creation ({1})",
							sourceActivityBaseId, sourceId));
					}
					else
					{
						// Find the activity
						Controller.InheritedActivity activity = App.Controller.Activities.FindByPublicId(sourceId);

						// No local row carries this public id, so this is a new activity from the
						// sender's side.
						if (activity == null)
						{
							// Delete any existing copies we have, which presumably have been shared incorrectly
							Controller.InheritedActivity existingActivity = App.Controller.Activities.FindByActivityBaseIdOwner(aBase.Id, senderId);
							// Only one existing row per base and sender is expected. Any earlier
							// row with a different public id is removed before the new one is
							// created, so the sender never has two versions of the same base.
							if (existingActivity != null)
							{
								SyncLog(App.TraceSwitch.TraceWarning, String.Format("SyncIn warning: existing version ({0}) found different from this version ({1} for the same senderid ({2}))",
									existingActivity.Id, sourceId, senderId));
								existingActivity.DeleteTheirActivity();
							}
							SyncLog(App.TraceSwitch.TraceInfo, string.Format("New external activity found, creating '{0}'", node.Attributes["Id"].Value));
							//Check for a local id and set the stored Id
							int alocalId = App.Controller.Comms.GetLocalId(sourceId);
							// When the public id already maps to a local id, that id is stored
							// first so NewActivity reuses it instead of allocating a fresh one.
							// The order matters: the stored id must be set before NewActivity is
							// called.
							if (alocalId != Controller.NULLID)
							{
								App.Controller.ids.SetStoredActivityId(alocalId);
							}


							activity = App.Controller.Activities.NewActivity();

							// The public-to-local id mapping is recorded before FillRow, so id
							// lookups made while filling the row can already resolve this
							// activity.
							App.Controller.Comms.EnsurePublicId(node.Attributes["Id"].Value, activity.Id);
							// Fill activity
							FillRow(activity, node, Persistor.activitiesColumns);
							// okToAdd is set only after the row is filled. AddActivity is expected
							// to see a complete row.
							activity.okToAdd = true;
							// If the sender didn't send a dummy (which means that they didn't mean to share it with us
							if (messageType == MessageType.Content)
							{
								// Set owner and unflag
								activity.Owner = senderId;
								// Only a real Activity message gives the row an owner and clears
								// Tentative. Rows that arrive any other way keep the values that
								// FillRow set.
								activity.Tentative = false;
							
								// Opening and closing the container with no field entries records
								// only a single "created" event in the activity log.
								AppLog.OpenContainerEntry(AppLog.ObjectTypes.Activity, activity.Id,
									AppLog.UserActions.CreateActivity, senderId, activity.Modified, "Received activity");
								AppLog.CloseContainerEntry();
							}
							// Add it locally
							App.Controller.Activities.AddActivity(activity, sourceId, true, false);
							// Rows from a real Activity message are marked Synced so they are not
							// sent back. Other message types leave the sync state as AddActivity
							// set it.
							if (messageType == MessageType.Content)
							{
								// Set not dirty
								App.Controller.Comms.SetSync( activity.Id, Controller.SyncStates.Synced, Controller.SyncReasons.None ) ;
							}
							// The event is raised only when handlers are attached, and only for
							// activities owned by someone else.
							if (activitiesForeignAdded != null)
							{
								if (activity.Owner != App.Identity.Id)
								{
									ActivitiesForeignAddedEventArgs ea = new ActivitiesForeignAddedEventArgs(activity);
									this.activitiesForeignAdded(this, ea);
								}
							}

							//If the activity is already shared with me then work with it.
							Controller.InheritedShareChange[] foundShareChanges = (Controller.InheritedShareChange[])App.Controller.ShareChanges.Select(
								"activityBaseId = " + activity.ActivityBaseId + " and (actionType = " + (int)Controller.ShareChangeTypes.Share +
								"or actionType = " + (int)Controller.ShareChangeTypes.ShareReinstatement + ") and acceptance <> " + (int)Controller.Acceptances.Rejected);
							// The filter below reads share changes for this base with Share or
							// ShareReinstatement actions that were not rejected. The concatenated
							// string has no space before "or", so the expression depends on the
							// filter parser accepting that text. When matching share changes
							// exist, the activity stays unused unless one of the base's shares is
							// with the local identity.
							if (foundShareChanges != null && foundShareChanges.Length > 0)
							{
								//If the activity has no shares then ignore it
								Controller.InheritedActivitiesShare[] shares = (Controller.InheritedActivitiesShare[])aBase.GetActivitiesShares();
								if (shares == null || shares.Length == 0)
								{
									SyncLog(App.TraceSwitch.TraceWarning, String.Format("SyncIn warning: no shares found for this activity {0}, ignoring ", sourceId));
									// continue skips the copy creation and the MyCopy update below
									// for this node. The received activity row itself has already
									// been added.
									continue;
								}
								// Go through the activity's shares, if none of them is with us then ignore it
								bool noPersonalSharesExist = true;
								foreach (Controller.InheritedActivitiesShare share in shares)
								{
									if (share.ContactId == App.Identity.Id)
									{
										noPersonalSharesExist = false;
									}
								}
								if (noPersonalSharesExist)
								{
									SyncLog(App.TraceSwitch.TraceWarning, String.Format("SyncIn warning: no personal shares found for this activity {0}, ignoring ", sourceId));
									continue;
								}
							}

							// Being a WorkSharee on any of our shares for this base decides
							// whether our copy is a work copy or an FYI copy.
							bool amWorkSharee = false;

							// See if the activity has been worksshared with us
							Controller.InheritedActivitiesShare[] newShares = (Controller.InheritedActivitiesShare[])App.Controller.ActivitiesShares.Select(
								"activityBaseId = " + activity.ActivityBaseId + " and  contactId = " + App.Identity.Id);
							foreach (Controller.InheritedActivitiesShare newShare in newShares)
							{
								if (newShare.RoleType == (int)Controller.Roles.Contributor)
								{
									amWorkSharee = true;
								}
							}
							// Get all of our versions of this activity
							Controller.InheritedActivity[] ourVersions =
								(Controller.InheritedActivity[])App.Controller.Activities.Select(
									String.Format("ActivityBaseId = {0} AND Owner = {1}",
										activity.ActivityBaseId, App.Identity.Id));

							// If we don't have a copy yet, create one
							if (ourVersions.Length == 0)
							{
								// Each user keeps exactly one copy per base, owned by themselves.
								// It is created only when none exists yet, so a repeat message
								// creates no duplicate.
								SyncLog(App.TraceSwitch.TraceInfo, "Don't have our own version of this activity, creating new one");
								// Copy the activity
								Controller.InheritedActivity ourCopy = App.Controller.Activities.NewActivity();
								// ActivityBaseId and OriginalId tie the copy to both the shared
								// base and the sender's version it was made from.
								ourCopy.ActivityBaseId = activity.ActivityBaseId;
								ourCopy.OriginalId = activity.Id;

								// Copy all relevant parts
								ourCopy.Name = activity.Name;
								ourCopy.Importance = activity.Importance;
								ourCopy.NullableDueDate = activity.NullableDueDate;
								ourCopy.Status = activity.Status;
								ourCopy.WhereWith = activity.WhereWith;

								// Mark as unsynced
								if (amWorkSharee)
								{
									SyncLog(App.TraceSwitch.TraceInfo, "workshared on this");
									// Both branches mark the copy NeedsSync/Added. They differ
									// only in FYISource, which records the sender for an FYI copy.
									App.Controller.Comms.SetSync( ourCopy.Id, Controller.SyncStates.NeedsSync, Controller.SyncReasons.Added ) ;
								}
								else
								{
									// We are just getting an FYI, so mark it as such so that we can tell the original sender that we've viewed
									SyncLog(App.TraceSwitch.TraceInfo, "not workshared on this");
									// FYISource holds the sender so the view can later be reported
									// back to them.
									ourCopy.FYISource = senderId;
									App.Controller.Comms.SetSync( ourCopy.Id, Controller.SyncStates.NeedsSync, Controller.SyncReasons.Added ) ;
								}

								// Flag as tentative
								// No specific need to protect this data, since the fact that it is tentative
								// is secret in itself, so we don't do the full "synced/unsynced" deal
								if (messageType == Communicator.MessageType.Content)
								{
									// A plain Activity message always makes the copy tentative. It
									// stays that way until the user accepts.
									ourCopy.Tentative = true;
								}
								else if(messageType == Communicator.MessageType.ActivityFixResponse)
								{
									// Look at our first share, if it has been accepted then do not set tentative
									Controller.InheritedActivitiesShare[] temp = (Controller.InheritedActivitiesShare[])App.Controller.ActivitiesShares.Select(
										"activityBaseId = " + activity.ActivityBaseId + " and  contactId = " + App.Identity.Id);
									// Only the first matching share decides: Accepted clears
									// Tentative, and anything else sets it. When no share matches,
									// Tentative is left at its default.
									foreach(Controller.InheritedActivitiesShare s in temp)
									{
										if(s.Acceptance == (int)Controller.Acceptances.Accepted)
										{
											ourCopy.Tentative = false;
											break;
										}
										else
										{
											ourCopy.Tentative = true;
											break;
										}
									}
								}

								// okToAdd is set only after all fields and flags are in place,
								// just before the copy is added.
								ourCopy.okToAdd = true;
								// Add local copy
								App.Controller.Activities.AddActivity(ourCopy, false);
							}
							else
							{
								SyncLog(App.TraceSwitch.TraceInfo, "Found our own version of this activity ");
							}
						}
						else
						{
							// Update activity
							DateTime oldModifiedTime = activity.Modified;
							// Messages without a version carry Modified in DateTime.Parse format,
							// which depends on the current culture. Versioned messages use the
							// XmlConvert format.
							DateTime newModifiedTime;
							if (messageVersion == null)
							{
								newModifiedTime = DateTime.Parse(GetNodeValue(node, "Modified", Persistor.CommunicateTypes.Attribute));
							}
							else
							{
								newModifiedTime = XmlConvert.ToDateTime(GetNodeValue(node, "Modified", Persistor.CommunicateTypes.Attribute));
							}

							SyncLog(App.TraceSwitch.TraceInfo, string.Format("Updating existing activity '{0}'", node.Attributes["Id"].Value));

							// The change container is opened before the column loop, so every
							// AddFieldEntry below is grouped under this one ChangeActivity entry.
							// It is closed with true after the loop.
							AppLog.OpenContainerEntry(AppLog.ObjectTypes.Activity, activity.Id,
								AppLog.UserActions.ChangeActivity, senderId, newModifiedTime, "Changed Activity");
							AppLog.CloseContainerEntry();

							foreach (Persistor.DbColumn c in Persistor.activitiesColumns)
							{
								// A null value means the element or attribute is absent, so that
								// column keeps its current value.
								string newValue = GetNodeValue(node, c.Name, c.CommunicateAs);
								if (newValue != null)
								{
									Trace.WriteLineIf(App.TraceSwitch.TraceVerbose, string.Format("{0} is {1}", c.Name, newValue));
									// PublicId columns hold references. They are translated to
									// local ids, and contact references use a separate lookup
									// table.
									if (c.CommunicateAs == Persistor.CommunicateTypes.PublicId)
									{
										// An empty reference leaves the column unchanged. It is
										// not cleared.
										if (newValue != null && newValue != "")
										{
											int theLocalId;
											if (c.TableType == Controller.Ids.TableType.Contact)
											{
												theLocalId = App.Controller.Comms.GetContactLocalId(newValue);
											}
											else
											{
												theLocalId = App.Controller.Comms.GetLocalId(newValue);
											}

											// Check if we've got it
											if (theLocalId != Controller.NULLID)
											{
												// A known reference is written as the local id.
												activity[c.Name] = theLocalId;

											}
											//We don't, just add an Id for it
											// But if it is the primary key then the record doesn't exists at all and we have to create it.
											else if (!c.IsPrimaryKey)
											{
												// An unknown non-key reference gets a new local id
												// and a mapping to the public id, so the row it
												// points to can arrive later and bind to it. An
												// unknown primary key is left alone, because writing
												// it would point this row at an id that does not
												// exist.
												theLocalId = App.Controller.ids.GetNewId(c.TableType);
												activity[c.Name] = theLocalId;
												App.Controller.Comms.EnsurePublicId(newValue, theLocalId);
											}
										}
									}
									else
									{
										// The old value is rendered with the same XML formatting
										// as the incoming text, so equal values compare as equal
										// strings.
										string OldValue = Util.ToXmlString(activity[c.Name]);

										// if the data type is a guid and the length is 32, then convert to lower case, because sqlxml lowers
										if (c.Type == FbDbType.Char && c.Length == 32)
										{
											// A 32-character Char column holds a GUID.
											// Lower-casing it keeps it consistent with the
											// lower-case form already stored, so case alone never
											// counts as a change.
											newValue = newValue.ToLower(System.Globalization.CultureInfo.InvariantCulture);
										}
										// Identical values are skipped, so no write happens and no
										// field entry is logged.
										if (OldValue != newValue)
										{
											// check for empty values vs. null values
											if (newValue == "")
											{
												// An empty string becomes DBNull when the column
												// allows it. A non-nullable column stores the empty
												// string itself.
												if (activity.Table.Columns[c.Name].AllowDBNull)
												{
													activity[c.Name] = DBNull.Value;
												}
												else
												{
													activity[c.Name] = newValue;
												}
											}
											else
											{
												activity[c.Name] = newValue;
											}

											// Field entries are logged only for columns whose
											// MarkOnModification is 0.
											if (c.MarkOnModification == 0)
											{
												// The value is re-read after assignment, so the log
												// shows what the row actually holds. For example, ""
												// stored as DBNull reads back as "".
												string strNew = activity.IsNull(c.Name) ? "" : activity[c.Name].ToString();

												if (OldValue != strNew)
												{
													if (c.EnumType != null && !string.IsNullOrEmpty(OldValue) && strNew != "")
													{
														// Enum columns are logged as integers when both
														// sides hold a value.
														AppLog.AddFieldEntry(activity.Id, c.Name, int.Parse(OldValue), int.Parse(strNew), c.EnumType);
													}
													else
													{
														AppLog.AddFieldEntry(activity.Id, c.Name, OldValue, strNew);
													}
												}
											}
										}
									}
								}
							}
							AppLog.CloseContainerEntry(true);
							// Set not dirty
							activity.SyncState = Controller.SyncStates.Synced;
							Controller.InheritedActivity[] ourCopies = (Controller.InheritedActivity[])App.Controller.Activities.Select(
								String.Format("ActivityBaseId = {0} AND Owner = {1}",
								activity.ActivityBaseId, App.Identity.Id));
							// The review flag goes on our copy only when a worker sent this
							// version and Modified actually moved, so resending an unchanged
							// version does not trigger a review.
							if (ourCopies.Length > 0 && activity.IsWorker(activity.Owner) && oldModifiedTime != newModifiedTime)
							{
								// Set the review flag if the incoming version contains a new version and it was a worker that sent it
								SyncLog(App.TraceSwitch.TraceInfo, string.Format("Got a version from a contributor, setting review flag"));
								// When more than one copy exists, only the first is flagged.
								ourCopies[0].Review = 1;
							}

							// Has the activity been Shared with self?
							Controller.InheritedActivitiesShare[] newShares = (Controller.InheritedActivitiesShare[])App.Controller.ActivitiesShares.Select(
								"activityBaseId = " + activity.ActivityBaseId + " and  contactId = " + App.Identity.Id);
							foreach (Controller.InheritedActivitiesShare newShare in newShares)
							{
								// fyi becomes true for WorkSharee or WorkSharer shares. It is not
								// read again in this method.
								if (newShare.RoleType == (int)Controller.Roles.Contributor || newShare.RoleType == (int)Controller.Roles.Lead)
								{
									fyi = true;
								}
							}
						}

						// MyCopy is updated on both paths, new and existing. This runs after the
						// new-activity branch only when that branch did not continue.
						Controller.InheritedActivity myCopy = activity.MyCopy;
						if (myCopy != null)
						{
							SyncLog(App.TraceSwitch.TraceInfo, string.Format("Found our version of this activity, determining if we need to update it"));

							// if changedAttribute is null then this is the first time
							XmlAttribute changedAttribute = (XmlAttribute)node.Attributes["ChangedSinceLastSent"];
							// ChangedSinceLastSent lists changed column names separated by '|',
							// for example "Name|Status". When the attribute is absent, every field
							// counts as changed.
							string[] changes = (changedAttribute != null) ? changedAttribute.Value.Split('|') : null;

							bool nameCheck = changedAttribute == null || Util.ArrayContains(changes, App.Controller.Activities.NameColumn.ColumnName);
							bool importanceCheck = changedAttribute == null || Util.ArrayContains(changes, App.Controller.Activities.ImportanceColumn.ColumnName);
							bool dueDateCheck = changedAttribute == null || Util.ArrayContains(changes, App.Controller.Activities.DueDateColumn.ColumnName);
							bool statusCheck = changedAttribute == null || Util.ArrayContains(changes, App.Controller.Activities.StatusColumn.ColumnName);

							DateTime theReceivedDate;

							if (App.Controller.Settings.GetSetting("ReceivedTime") != "")
							{
								// ReceivedTime is stored as DateTime ticks. When it is empty, a
								// fixed default date is used instead, so ColumnsChangedSince
								// covers all recorded changes.
								theReceivedDate = new DateTime(Int64.Parse(App.Controller.Settings.GetSetting("ReceivedTime")));
							}
							else
							{
								theReceivedDate = new DateTime(2006, 1, 1);
							}
							// The theyChanged* flags are computed but do not decide anything
							// below. The incoming value overwrites our copy whenever the sender
							// marked that field as changed.
							System.Collections.ArrayList changedColumns = myCopy.ColumnsChangedSince(theReceivedDate);
							bool theyChangedName = changedColumns.Contains(App.Controller.Activities.NameColumn.ColumnName);
							bool theyChangedImportance = changedColumns.Contains(App.Controller.Activities.ImportanceColumn.ColumnName);
							bool theyChangedDueDate = changedColumns.Contains(App.Controller.Activities.DueDateColumn.ColumnName);
							bool theyChangedStatus = changedColumns.Contains(App.Controller.Activities.StatusColumn.ColumnName);

							// Each field is copied through its setter only when it was flagged and
							// actually differs.
							if (nameCheck && myCopy.Name != activity.Name)
							{
								myCopy.SetName(activity.Name);
							}

							if (importanceCheck && myCopy.Importance != activity.Importance)
							{
								myCopy.SetImportance(activity.Importance);
							}

							// Due dates are compared null-aware, so null and null count as equal.
							if (dueDateCheck && !Util.NullableDatesEqual(myCopy.NullableDueDate, activity.NullableDueDate))
							{
								myCopy.SetNullableDueDate(activity.NullableDueDate);
							}

							if (statusCheck && myCopy.Status != activity.Status)
							{
								myCopy.SetStatus(activity.Status);
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				ProcessSyncException(ex);
			}
		}

		/// <summary>
		/// Merges incoming notes. A new note is accepted only when it is linked to an activity base
		/// shared with the sender, either through a link already stored locally or through one in
		/// the same document.
		/// </summary>
		private void ProcessIncomingNotes(int senderId, XmlDocument doc)
		{
			try
			{
				SyncLog(App.TraceSwitch.TraceInfo, "ProcessIncomingNotes start");

				XmlNode notesNode = doc.GetElementsByTagName("notes")[0];

				foreach (XmlNode node in notesNode)
				{
					string sourceid = node.Attributes["Id"].Value;
					// A local id may already exist for a note that has no row yet, for example one
					// reserved earlier as a reference placeholder.
					int theLocalId = App.Controller.Comms.GetLocalId(sourceid);

					Controller.InheritedNote note = App.Controller.Notes.FindByPublicId(sourceid);

					if (note == null)
					{
						SyncLog(App.TraceSwitch.TraceInfo, string.Format("Processing new note {0}", sourceid));

						// Determine if private

						// Sender should only be getting notes that are shared with her, but what if the sender shares an
						// activity with someone, then deletes the share and the corresponding master note gets permanently
						// removed from the sender's database? In that case we want to add an entry to the notes share change log
						// so that we know to remove the note from all activities that she still has it shared with.
						// But until this happens she still can get a copy of the note, and we should accept it
						bool acceptNote = false;

						if (theLocalId != Controller.NULLID)
						{
							// See if this note has links to an activity that is shared with the sender
							Controller.InheritedActivitiesNotesLink[] activitiesNoteLinks = (Controller.InheritedActivitiesNotesLink[])App.Controller.ActivitiesNotes.Select("noteId = " + theLocalId);

							foreach (Controller.InheritedActivitiesNotesLink anLink in activitiesNoteLinks)
							{
								Controller.InheritedActivityBase activityBase = anLink.ActivityBase;
								if (activityBase != null)
								{
									Controller.InheritedActivitiesShare[] shares = (Controller.InheritedActivitiesShare[])activityBase.GetActivitiesShares();
									// A single share with the sender is enough. The flag is never
									// reset to false.
									foreach (Controller.InheritedActivitiesShare share in shares)
									{
										if (share.ContactId == senderId)
										{
											acceptNote = true;
										}
									}

								}
							}

						}

						// The fallback reads the activitiesNotes links sent with this message. If
						// the document has no activitiesNotes element, this lookup is null and the
						// loop throws into the catch.
						if (!acceptNote)
						{
							// Check to see if there are any links from notes to activities shared with this contact, 
							// even if the note isn't in the database yet (which would happen if the note was created before or the activity
							// was shared. Both notes and activities can be shared before the note is linked, so both links will be sent regardless

							XmlNode activitiesNotes = doc.GetElementsByTagName("activitiesNotes")[0];
							foreach (XmlNode anNode in activitiesNotes)
							{
								string theNoteId = anNode.Attributes["NoteId"].Value;
								if (theNoteId == sourceid)
								{
									string theActivityBaseId = anNode.Attributes["ActivityBaseId"].Value;
									Controller.InheritedActivityBase activityBase = App.Controller.ActivityBases.FindByPublicId(theActivityBaseId);
									if (activityBase != null)
									{
										Controller.InheritedActivitiesShare[] shares = (Controller.InheritedActivitiesShare[])activityBase.GetActivitiesShares();
										foreach (Controller.InheritedActivitiesShare share in shares)
										{
											if (share.ContactId == senderId)
											{
												acceptNote = true;
											}
										}

									}
								}
							}

						}
						// Only accept the new note
						if (acceptNote)
						{
							// Yeah, then add it
							// Check for a local id and set the stored Id
							int nlocalId = App.Controller.Comms.GetLocalId(sourceid);
							// Reusing the reserved local id keeps earlier references to this note
							// valid. It must be set before NewNote is called.
							if (nlocalId != Controller.NULLID)
							{
								App.Controller.ids.SetStoredNoteId(nlocalId);
							}

							note = App.Controller.Notes.NewNote();
							FillRow(note, node, Persistor.notesColumns);

							// need to replace nulls with null char string before setting them short of using a dataset column we have to cheat
							String theNote;
							theNote = node.SelectSingleNode("descendant::Contents").InnerText;
							// Contents are set separately from FillRow because the sender encodes
							// NUL characters as the literal "{null char}", and this turns them
							// back into "\0". SelectSingleNode throws if the node has no Contents
							// descendant.
							note.Contents = theNote.Replace("{null char}", "\0");
							note.Owner = senderId;
							// Received notes are always owned by the sender and made Public,
							// whatever privacy value FillRow wrote.
							note.Privacy = Controller.NotePrivacy.Public;

							// The note is added before the log entry so that note.Id is final when
							// it is logged.
							App.Controller.Notes.AddNote(note, sourceid);
							AppLog.OpenContainerEntry(AppLog.ObjectTypes.Note, note.Id,
								AppLog.UserActions.CreateNote, senderId, note.Modified, "New note");
							AppLog.CloseContainerEntry();
						}
						else
						{
							SyncLog(App.TraceSwitch.TraceWarning, string.Format("SyncIn warning: no share found for note ({0}) we are trying to create ", sourceid));
						}
					}
					else
					{
						SyncLog(App.TraceSwitch.TraceInfo, string.Format("Processing existing note {0}", sourceid));

						// Update the note
						String OriginalNote;
						// The original contents are captured before FillRow overwrites them, so
						// the log below can tell whether the text really changed.
						OriginalNote = note.Contents;
						FillRow(note, node, Persistor.notesColumns);

						// NEed to replace padded nulls with null string since there is no way to set them as part of a dataset column
						String theNewNote;
						theNewNote = node.SelectSingleNode("descendant::Contents").InnerText;
						note.Contents = theNewNote.Replace("{null char}", "\0");
						// Only a change in contents is logged. Changes to other columns are
						// written without a log entry.
						if (note.Contents != OriginalNote)
						{
							AppLog.OpenContainerEntry(AppLog.ObjectTypes.Note, note.Id,
								AppLog.UserActions.ChangeNote, senderId, note.Modified, "Changed note");
							AppLog.CloseContainerEntry();

						}

					}

				}
			}
			catch (Exception ex)
			{
				ProcessSyncException(ex);
			}
		}

		/// <summary>
		/// Rebuilds the outline structure the sender shared. Messages without a version use
		/// child/parent links between the sender's versions. Versioned messages carry full relation
		/// rows, with parent, first child and next peer.
		/// </summary>
		private void ProcessIncomingActivityRelations(int senderId, XmlDocument doc, MessageType messagetType)
		{
			DateTime start = DateTime.Now;
			if (messageVersion == null)
			{
				try
				{
					SyncLog(App.TraceSwitch.TraceInfo, "ProcessIncomingActivityRelations start");

					XmlNode activitiesRelationsNode = doc.GetElementsByTagName("activitiesRelations")[0];
					// Maps child activity id to new parent id for relations whose parent moved.
					// These are applied after the activities are processed.
					Hashtable relationsChanged = new Hashtable();

					// Need to detmine all changed relations to pass on
					// Need to determine all entire relation trees which need to be updated in order to fix up unchanged relations
					foreach (XmlNode node in activitiesRelationsNode)
					{
						string sourceParentId = node.Attributes["ParentId"].Value;
						string sourceChildId = node.Attributes["ChildId"].Value;
						int parentId = App.Controller.Comms.GetLocalId(sourceParentId);
						int childId = App.Controller.Comms.GetLocalId(sourceChildId);
						string sourceRelationId = node.Attributes["Id"].Value;

						// Public ids resolve to local base ids here, and the lookup finds the
						// sender's version of each base.
						Controller.InheritedActivity parent = App.Controller.Activities.FindByActivityBaseIdOwner(parentId, senderId);
						Controller.InheritedActivity child = App.Controller.Activities.FindByActivityBaseIdOwner(childId, senderId);

						if (parent == null)
						{
							SyncLog(App.TraceSwitch.TraceWarning, string.Format("SyncIn warning: no parent version ({0}) found for AR ({1}) we are trying to create ", sourceParentId, sourceRelationId));

							//Request resend if activity missing
							App.Controller.MissingRows.AddMissingRow(sourceParentId, App.Identity.Id, senderId, (int)MessageType.MissingRows);
						}
						else if (child == null)
						{
							SyncLog(App.TraceSwitch.TraceWarning, string.Format("SyncIn warning: no child version ({0}) found for AR ({1}) we are trying to create ", sourceChildId, sourceRelationId));
							//Request resend if activity missing
							App.Controller.MissingRows.AddMissingRow(sourceChildId, App.Identity.Id, senderId, (int)MessageType.MissingRows);
						}
						else
						{
							// The key for the lookup is the child row id.
							Controller.InheritedActivitiesRelation relationChanged = App.Controller.ActivitiesRelations.FindByActivityIdSharedTo(child.Id, Controller.NULLID);
							// Check to see if incoming is both from the same place and to the same place as one that we have, but is not named the same
							// this can happen if a user cuts and pastes an activity (such that the activity remains the same but the relation changes)
							if (App.Controller.ActivityBases.FindByPublicId(sourceParentId) != null && App.Controller.ActivityBases.FindByPublicId(sourceChildId) != null)
							{
								if (relationChanged == null)
								{
									// Hashtable.Add throws on a duplicate key, which ends the
									// batch through the catch.
									relationsChanged.Add(child.Id, parent.Id);
								}
								else if (relationChanged.ParentId != parent.Id && !relationsChanged.ContainsKey(relationChanged.ActivityId))
								{
									relationsChanged.Add(relationChanged.ActivityId, parent.Id);
								}
							}
						}
					}

					// Now that we've determined what relations have changed, we add the incoming ones (so they don't inteferes with updating
					// unchanged ones

					// Process all the activities, there may be an Id that was created but not placed in an AR, and we should
					// leave it out if so.
					ProcessIncomingSyncObjects(senderId, doc);

					// Now, go through all activitites and set all of their parents to uninformed for any activities that don't have ARs.  This will take
					// care of documents which were just created and had fixes requested, or which have were cut & pasted and had an AR deleted (which
					// generated no share info from the other side).
					// Get all the activities to check
					Controller.InheritedActivity[] activitiesToCheck = (Controller.InheritedActivity[])App.Controller.Activities.Select("Owner = " + senderId);

					//Now go through activties and determine which ones do not have ARs
					foreach (Controller.InheritedActivity activity in activitiesToCheck)
					{
						// Sender activities with no relation become peers at the top level. Our
						// copy follows when the sender requested it or when the copy has no
						// relation, and it is moved to the top only if it is not there already.
						if (App.Controller.ActivitiesRelations.FindByActivityIdSharedTo(activity.Id, Controller.NULLID) == null)
						{
							activity.SetRelation(null, Controller.RelativeActivityRelations.AsNextPeer);
							// Our copy is only moved when it exists.
							if (activity.MyCopy != null && (activity.Requestor == senderId || activity.MyCopy.GetActivitiesRelation() == null))
							{
								if (activity.MyCopy.GetActivitiesRelation() == null || !activity.MyCopy.GetActivitiesRelation().IsParentIdNull())
								{
									activity.MyCopy.SetRelation(null, Controller.RelativeActivityRelations.AsLastChild);
								}
							}
						}
					}

					foreach (DictionaryEntry entry in relationsChanged)
					{
						// The keys and values are local ids.
						Controller.InheritedActivity activity = App.Controller.Activities.FindById((int)entry.Key) as Controller.InheritedActivity;
						Controller.InheritedActivity activityParent = App.Controller.Activities.FindById((int)entry.Value) as Controller.InheritedActivity;

						if (activity == null)
						{
							// A missing activity or parent aborts the whole batch through the
							// catch.
							throw new Exception("Error, no activity found for this relation");
						}
						if (activityParent == null)
						{
							throw new Exception("Error, no parent activity found for this relation");
						}

						// Set/ensure that relation is AsLastChild for all relations

						activity.SetRelation(activityParent, Controller.RelativeActivityRelations.AsLastChild);
						if (activity.Requestor == senderId)
						{
							// also need to make sure the copies are set the same as the master (at least cosmetically)
							Controller.InheritedActivity parentCopy = activity.GetParentActivity().MyCopy;
							// Our copy is moved under the parent's copy only for requested
							// changes, which keeps our outline matching the sender's.
							activity.MyCopy.SetRelation(parentCopy, Controller.RelativeActivityRelations.AsLastChild);

						}

					}
				}
				catch (Exception ex)
				{
					ProcessSyncException(ex);
				}
			}
			else
			{
				bool relationCheckSuspended = false;
				try
				{
					SyncLog(App.TraceSwitch.TraceInfo, "ProcessIncomingActivityRelations start");

					Hashtable relationsChanged = new Hashtable();
					bool weRequestedThem = false;

					XmlNode activitiesRelationsNode = doc.GetElementsByTagName("activitiesRelations")[0];
					// Constraint and loop checks are off while relations are rebuilt one by one,
					// because intermediate states may break them. ResumeRelationConstraintCheck is
					// called on success and, if still suspended, in the catch.
					App.Controller.SuspendRelationConstraintCheck();
					relationCheckSuspended = true;
					App.Controller.ActivitiesRelations.CheckRelationLoops = false;
					foreach (XmlNode node in activitiesRelationsNode)
					{
						string sourceRelationId = node.Attributes["Id"].Value;
						string sourceParentId = node.Attributes["ParentId"].Value;
						string sourceFirstChildId = node.Attributes["FirstChildId"].Value;
						string sourceNextPeerId = node.Attributes["NextPeerId"].Value;

						SyncLog(App.TraceSwitch.TraceInfo, "ProcessIncomingActivityRelations activityrelation =" + sourceRelationId);
						Controller.InheritedActivity parent = App.Controller.Activities.FindByPublicId(sourceParentId);
						Controller.InheritedActivity firstChild = App.Controller.Activities.FindByPublicId(sourceFirstChildId);
						Controller.InheritedActivity nextPeer = App.Controller.Activities.FindByPublicId(sourceNextPeerId);

						// An empty id means no link, so only a non-empty id that cannot be
						// resolved triggers a resend request. Only the first missing reference is
						// reported for each relation, and that relation is skipped.
						if (parent == null && sourceParentId != "")
						{
							SyncLog(App.TraceSwitch.TraceWarning, string.Format("SyncIn warning: no parent ({0}) found for AR ({1}) we are trying to create ", sourceParentId, sourceRelationId));

							//Request resend if activity missing
							App.Controller.MissingRows.AddMissingRow(sourceParentId, App.Identity.Id, senderId, (int)MessageType.MissingRows);
						}
						else if (firstChild == null && sourceFirstChildId != "")
						{
							SyncLog(App.TraceSwitch.TraceWarning, string.Format("SyncIn warning: no first child ({0}) found for AR ({1}) we are trying to create ", sourceFirstChildId, sourceRelationId));
							//Request resend if activity missing
							App.Controller.MissingRows.AddMissingRow(sourceFirstChildId, App.Identity.Id, senderId, (int)MessageType.MissingRows);
						}
						else if (nextPeer == null && sourceNextPeerId != "")
						{
							//Request resend if activity missing
							App.Controller.MissingRows.AddMissingRow(sourceNextPeerId, App.Identity.Id, senderId, (int)MessageType.MissingRows);
							SyncLog(App.TraceSwitch.TraceWarning, string.Format("SyncIn warning: no next peer ({0}) found for AR ({1}) we are trying to create ", sourceNextPeerId, sourceRelationId));
						}
						else
						{
							// when added to the data set, Relation is unchanged, so data set sees it as so, even though it is in fact new
							// so save the new one
							Controller.InheritedActivitiesRelation relation = App.Controller.ActivitiesRelations.FindByPublicId(sourceRelationId);
							if (relation == null)
							{
								SyncLog(App.TraceSwitch.TraceInfo, "PIAR: no existing relation found for relation " + sourceRelationId);
								relation = App.Controller.ActivitiesRelations.NewActivitiesRelation();
								FillRow(relation, node, Persistor.activitiesRelationsColumns);

								// Worksharing...
								Controller.InheritedActivity relationActivity = App.Controller.Activities.FindById(relation.ActivityId) as Controller.InheritedActivity;
								// A relation is accepted only when its activity exists locally and
								// has the same owner as the relation.
								if (relationActivity == null)
								{
									SyncLog(App.TraceSwitch.TraceWarning, string.Format("Have no activity ({0}) for this relation ({1}), ignoring relation", relation.ActivityId, relation.Id));
									continue;
								}

								if (relationActivity.Owner != relation.Owner)
								{
									SyncLog(App.TraceSwitch.TraceWarning, string.Format("The activity ({0}) pointed to by this relation ({1}) is owned by {2} rather than the relation's owner {3}, ignoring relation", relation.ActivityId, relation.Id, relationActivity.Owner, relation.Owner));
									continue;
								}

								// Tree changes are propagated only when the sender requested them
								// or our copy has no relation yet. Otherwise the sender's
								// reordering does not move our tree.
								if (relation.Activity.Requestor == senderId ||
									(relation.Activity.MyCopy != null && relation.Activity.MyCopy.GetActivitiesRelation() == null))
								{
									weRequestedThem = true;
									if (!relationsChanged.ContainsKey(relation.ActivityId))
									{
										// A new relation has no old parent, so NULLID is recorded.
										relationsChanged.Add(relation.ActivityId, Controller.NULLID);
									}
								}

								// Determine there are pre-existing relations for this activity
								Controller.InheritedActivitiesRelation[] existingActivityRelations =
									(Controller.InheritedActivitiesRelation[])App.Controller.ActivitiesRelations.Select("activityId = " + relation.ActivityId +
									" and owner = " + senderId);

								// Each activity keeps one relation per owner. The first old one is
								// deleted before the new one is added.
								if (existingActivityRelations != null && existingActivityRelations.Length > 0)
								{
									SyncLog(App.TraceSwitch.TraceWarning, String.Format("Have existing relation ({0}) for this activity already ({1}), deleting old relation", existingActivityRelations[0].Id, sourceRelationId));
									// If so, then this is the same activity, but with an updated relation, so get rid of our original relation and use only this one
									// Probably should be somewhere other than Processincomingactivityrelations, except a lot of the work is done here for activities etc.
									existingActivityRelations[0].Delete();
								}

								// Set all of the relation's references to null so we don't get php errors on it coming in
								relation.SetSharedToNull();

								// We are rebuilding
								App.Controller.ActivitiesRelations.AddActivitiesRelation(relation, sourceRelationId);
							}
							else
							{
								int oldParentId = relation.ParentId;
								int oldNextPeerId = relation.NextPeerId;

								SyncLog(App.TraceSwitch.TraceInfo, "PIAR: existing relation found for relation " + sourceRelationId);

								int oldActivityBaseParentId = Controller.NULLID;
								if (!relation.IsParentIdNull())
								{
									// The old parent base is captured before FillRow overwrites
									// ParentId. It tells ChangeOurTreeFromTheirChanges where the
									// item came from.
									oldActivityBaseParentId = relation.Activity.GetParentActivity().ActivityBaseId;
								}

								FillRow(relation, node, Persistor.activitiesRelationsColumns);
								// Set all of the relation's references to null so we don't get php errors on it coming in
								relation.SetSharedToNull();

								// Only need to update stuff if they requested the change
								// Otherwise, we get here because even after constraints are internally re-activatied
								// they still fire on a re-ordering, because all items on screen below re-order are
								// moved too (there is not way to fix this because you can't wrap the call to modify in 
								// an EnforceConstraints && ! check, because calls are nested and the outmost enforce
								// constrains call (ours) is skipped because constraints are inactive in the first place
								if (relation.Activity.Requestor == senderId ||
									(relation.Activity.MyCopy != null && relation.Activity.MyCopy.GetActivitiesRelation() == null))
								{
									weRequestedThem = true;
									// Only a parent or next-peer change counts as a tree change.
									// Other column updates do not move our copy.
									if (oldParentId != relation.ParentId ||
										oldNextPeerId != relation.NextPeerId)
									{
										if (!relationsChanged.ContainsKey(relation.ActivityId))
										{
											relationsChanged.Add(relation.ActivityId, oldActivityBaseParentId);
										}
									}
								}
							}
						}
					}
					// Process all the activities, there may be an Id that was created but not placed in an AR, and we should
					// leave it out if so.
					ProcessIncomingSyncObjects(senderId, doc);

					App.Controller.ResumeRelationConstraintCheck();
					relationCheckSuspended = false;

					Trace.WriteLineIf(App.TraceSwitch.TraceInfo, string.Format("=========> Phase 1 ({0}): {1}", App.Controller.Contacts.FindById(senderId).Alias, DateTime.Now.Subtract(start).TotalSeconds));
					start = DateTime.Now;

					// Outline parameters are recomputed from the sender's rebuilt relations before
					// our copies are rearranged.
					App.Controller.ActivitiesRelations.SetOutlineParameters(senderId);

					Trace.WriteLineIf(App.TraceSwitch.TraceInfo, string.Format("=========> Phase 1.1 ({0}): {1}", App.Controller.Contacts.FindById(senderId).Alias, DateTime.Now.Subtract(start).TotalSeconds));
					start = DateTime.Now;

					if (weRequestedThem)
					{
						// Now, go through all changed relations and determine which ones need to have their trees instituted (if not already covered
						// already processed relations because they had no activity to accompany them or because they were pointed to by other changed relations

						SortedList foundChangedRelations = new SortedList();

						foreach (DictionaryEntry e in relationsChanged)
						{
							Controller.InheritedActivitiesRelation relation = App.Controller.ActivitiesRelations.FindByActivityIdSharedTo((int)e.Key, Controller.NULLID);
							if (relation != null)
							{
								if (!foundChangedRelations.Contains(relation))
								{
									foundChangedRelations.Add(relation, e.Value);
								}
								else
								{
									Trace.WriteLineIf(App.TraceSwitch.TraceWarning, String.Format("Error adding relation to sorted list already exists {0} = existing", relation.Id));
								}
							}
						}

						foreach (DictionaryEntry de in foundChangedRelations)
						{
							Controller.InheritedActivitiesRelation ar = de.Key as Controller.InheritedActivitiesRelation;
							// The value is the old parent base id, or NULLID for a new relation.
							ar.ChangeOurTreeFromTheirChanges((int)de.Value);

						}

						Trace.WriteLineIf(App.TraceSwitch.TraceInfo, string.Format("=========> Phase 2 ({0}): {1}", App.Controller.Contacts.FindById(senderId).Alias, DateTime.Now.Subtract(start).TotalSeconds));
						start = DateTime.Now;
					}
					// Loop checking is turned back on here and in the catch.
					App.Controller.ActivitiesRelations.CheckRelationLoops = true;
				}
				catch (Exception ex)
				{
					App.Controller.ActivitiesRelations.CheckRelationLoops = true;
					if (relationCheckSuspended)
					{
						App.Controller.ResumeRelationConstraintCheck();
					}
					ProcessSyncException(ex);
				}
			}
		}

	}
}
