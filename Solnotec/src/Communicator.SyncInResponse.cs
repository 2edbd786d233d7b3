/*
 * Handles the server's reply to an inbound sync. It fetches every pending message with its server
 * name, parses each as XML and branches on the root element. A syncList element carries content or
 * fix requests and responses; an updatedContact element carries a contact profile that may rename
 * or merge contacts. Each handled message is persisted and then confirmed by name. Auto-persist
 * and dashboard notification counts are suspended for the batch and resumed in a finally block.
 * ProcessSyncException shows SOAP and web failures on the status bar; any other error is written
 * to a log file and, when fatal, rethrown.
 */
using System;
using System.Collections;
using System.IO;
using System.Runtime.Serialization.Formatters.Soap;
using System.Xml;
using System.Xml.Serialization;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Net;
using System.Windows.Forms;
using System.Data;
using System.Globalization;

using Solnotec.AccompliceService;

namespace Solnotec
{
	public partial class Communicator
	{
		#region SyncIn Response
		/// <summary>
		/// Completes the asynchronous GetAllInboundMessages1 call carried by ar, then walks the
		/// returned messages in order, one try block per message.
		/// </summary>
		private void SyncInCallback(IAsyncResult ar)
		{
			string[] messagesOfAllTypes = null;
			string[] messageNamesOfAllTypes = null;
			bool receivedMessages = false;
			// Checked after the loop to decide whether to raise newShareRequest; resetting it here
			// stops an earlier run's value from raising it again.
			gotNewShareRequests = false;
			XmlTextReader	xmlTextReader;
			XmlDocument		xmlDoc;

			Cursor.Current = Cursors.WaitCursor;
			// Pumps the message queue so the wait cursor appears before the long work starts.
			Application.DoEvents();
			SyncLog(App.TraceSwitch.TraceInfo, "Starting SyncInCallback()");
			ReturnSeverityLevel getAllSeverity;
			try {
				// The two out arrays are parallel: messageNamesOfAllTypes[i] is the server name of
				// messagesOfAllTypes[i], and it is used later to confirm that message. Any
				// severity other than Continue ends the callback before any message is touched.
				getAllSeverity = ProcessReturnValues(accompliceService.EndGetAllInboundMessages1(ar, out messagesOfAllTypes, out messageNamesOfAllTypes));
				if (getAllSeverity != ReturnSeverityLevel.Continue) {
					return;
				}
				SyncLog(App.TraceSwitch.TraceInfo, "getAllSeverity: " + getAllSeverity.ToString());
				SyncLog(App.TraceSwitch.TraceInfo, "Received " + messagesOfAllTypes.Length + " messages");
				foreach (string messageName in messageNamesOfAllTypes) {
					SyncLog(App.TraceSwitch.TraceInfo, "MessageName: " + messageName);					
				}
			} catch (Exception ex) {
				// Non-fatal, so a failed fetch updates the status bar or log without rethrowing.
				// This return comes before the second try, so its finally block does not run.
				ProcessSyncException(ex, false);
				return;
			}

			try {
				// Both are resumed in the finally block, so every exit path restores them,
				// including the early return after a failed confirmation.
				App.Controller.SuspendAutoPersist();
				App.MainForm.dashboard.SuspendNotificationCounts();
				for (int i = 0; i < messagesOfAllTypes.Length; i++) {			
					// Per-message handler: SOAP and web exceptions are reported and the loop goes
					// on to the next message. Any other exception goes through the fatal overload,
					// which rethrows and leaves the rest of the batch unprocessed.
					try {
						string currentMessage = messagesOfAllTypes[i];
						SyncLog(App.TraceSwitch.TraceVerbose, currentMessage);
						string senderId = "Error: Not set";

						xmlDoc = new System.Xml.XmlDocument();
						// Messages are written with a UTF-8 preamble, which stays at the front of the string; Mono's reader does not skip it.
						System.IO.StringReader messageReader = new StringReader(currentMessage.TrimStart('\uFEFF'));
						xmlTextReader = new XmlTextReader(messageReader);
						xmlDoc.Load(xmlTextReader);
						// The XmlNodeList indexer returns null when no such element exists, so a
						// message with neither element falls through to the final warning branch.
						XmlNode syncListMessage = xmlDoc.GetElementsByTagName("syncList")[0];
						XmlNode contactMessage = xmlDoc.GetElementsByTagName("updatedContact")[0];
						// Only the branch for messages from my own account sets this to false;
						// that message is still confirmed below.
						bool shouldPersist = true;
						if (syncListMessage != null)
						{
							XmlAttribute messageType = syncListMessage.Attributes["messageType"];
							// set the message version. This assumes all messages in a batch are from the same person.
							XmlAttribute clientVersion = syncListMessage.Attributes["clientVersion"];
							// messageVersion is shared state. A missing attribute resets it to
							// null so the previous message's version is not carried over.
							if (clientVersion  != null)
							{
								messageVersion = clientVersion.Value;
							} else {
								messageVersion = null;
							}
							// The from attribute is required; without it this line throws and the
							// per-message handler takes over. Lowercasing with the invariant
							// culture keeps the lookup key independent of the machine's locale.
							senderId = syncListMessage.Attributes["from"].Value.ToLower(CultureInfo.InvariantCulture);

							Controller.InheritedContact senderAccount = App.Controller.Contacts.FindByPublicId(senderId);

							// This the first ever message from a contact, add one.
							if (senderAccount == null)
							{
								SyncLog(App.TraceSwitch.TraceInfo, "Creating new contact from senderId = " + senderId);
								senderAccount = CreateNewContactFromServer(senderId);
								if (senderAccount == null) {
									// Throwing here skips persisting and confirming this message.
									throw new Exception("Error, asked server for Contact, returned null for senderId of "+ senderId);
								}
							}
							// The attribute text is compared with enum names, so an attribute
							// reading RelationFixRequest matches
							// MessageType.RelationFixRequest.ToString().
							if (messageType != null && messageType.Value.ToString() == MessageType.RelationFixRequest.ToString())
							{
								// The setting key is the pattern plus the sender's local Id. It is
								// written only when absent, so repeated requests keep the first
								// stored date.
								string to = relationFixResponsePattern + senderAccount.Id;
								if (App.Controller.Settings.FindBySettingsName(to) == null)
								{
									App.Controller.Settings.StoreSetting(to, DateTime.Now.Date.ToString(CultureInfo.InvariantCulture));
								}
							}
							else if (messageType != null && messageType.Value.ToString() == MessageType.RelationFixResponse.ToString())
							{
								// The request is cleared before the relations are applied. If it
								// exists again after ProcessIncomingActivityRelations, it is
								// postponed by 1.
								App.Controller.ClearRelationFixRequest(senderAccount.Id);
								ProcessIncomingActivityRelations(senderAccount.Id, xmlDoc, MessageType.RelationFixResponse);
								if (App.Controller.HasRelationFixRequest(senderAccount.Id))
								{
									// our fix request is still there, postpone the response fix
									App.Controller.PostponeAddRelationFixRequest(senderAccount.Id, 1);
								}
							}
							else if (messageType != null && messageType.Value.ToString() == MessageType.ActivityFixRequest.ToString())
							{
								ProcessIncomingActivityFixRequest(senderAccount.Id, xmlDoc);
							}
							else if (messageType != null && messageType.Value.ToString() == MessageType.ActivityFixResponse.ToString())
							{
								ProcessIncomingActivityFixResponse(senderAccount.Id, xmlDoc);
							}
							else if (messageType != null && messageType.Value.ToString() == MessageType.Content.ToString() || messageType == null)
							{
								receivedMessages = true;
								// A reference comparison with my own contact row, so messages from
								// an account now associated with me are dropped.
								if (senderAccount == App.Identity.Contact)
								{
									SyncLog(App.TraceSwitch.TraceInfo, "Ignoring message sent by an account now associated with me: senderId = " + senderId);
									shouldPersist = false;
								} else {
									// Order matters: activity bases come first because other rows
									// refer to them, then share changes, both sides of shares,
									// activities, relations and notes.
									ProcessIncomingActivityBases(senderAccount.Id, xmlDoc);
									ProcessIncomingShareChanges(senderAccount.Id, xmlDoc);
									// You can subscribe to what I share with you or what you share with me, two different sides.
									ProcessIncomingShares(senderAccount.Id, xmlDoc, true, MessageType.Content);
									ProcessIncomingShares(senderAccount.Id, xmlDoc, false, MessageType.Content);
									ProcessIncomingActivities(senderAccount.Id, xmlDoc, MessageType.Content);
									ProcessIncomingActivityRelations(senderAccount.Id, xmlDoc, MessageType.Content);
									ProcessIncomingNotes(senderAccount.Id, xmlDoc);
									ProcessIncomingActivitiesNotes(senderAccount.Id, xmlDoc);
									// The counter is stored as a string: an empty setting starts
									// it at 1, and a stored 4 becomes 5.
									int hits = 1;
									if (App.Controller.Settings.GetSetting("ReceivedCount") != "") {
										hits = int.Parse(App.Controller.Settings.GetSetting("ReceivedCount")) + 1;
									}
									App.Controller.Settings.StoreSetting("ReceivedCount", hits.ToString());
								}
							} else {
								Trace.WriteLineIf(App.TraceSwitch.TraceError, "Error, unknown message type encountered, ignoring", "Communicator Sync-In");
							}
						} else if (contactMessage != null) {
							Trace.WriteLineIf(App.TraceSwitch.TraceInfo, currentMessage, "TRACE CONTACT");
							senderId = contactMessage.Attributes["id"].Value;
							string senderFirstName = contactMessage.Attributes["first"].Value;
							string senderLastName = contactMessage.Attributes["last"].Value;
							string senderAlias = contactMessage.Attributes["alias"].Value;
							string foundEmail = null;
							string newId = null; 
							// The status attribute is optional. When missing it defaults to
							// UserRegistrationType.New; otherwise the integer is cast to that enum
							// and mapped by UserStatusFromServer.
							Controller.ContactStatus senderStatus =
								UserStatusFromServer((UserRegistrationType)(contactMessage.Attributes["status"] == null ? (int)UserRegistrationType.New : 
								int.Parse(contactMessage.Attributes["status"].Value)));
							if (contactMessage.Attributes["newId"] != null)
							{
								newId = contactMessage.Attributes["newId"].Value;
							}
							Trace.WriteLineIf(App.TraceSwitch.TraceInfo, string.Format("Received contact profile for {0}{1}",  
								senderAlias, (newId == null ? string.Empty : " new Id: " + newId)), "TRACE CONTACT");
							ArrayList senderEmailAddresses = new ArrayList();
							// Collects the trimmed text children of every email element in
							// document order, so two email elements yield two entries.
							XmlNodeList emailElements = xmlDoc.GetElementsByTagName("email");
							if (emailElements != null && emailElements.Count > 0)
							{
								foreach (XmlNode emailElement in emailElements)
								{
									foreach (XmlNode emailArrayMember in emailElement.ChildNodes)
									{
										if (emailArrayMember.NodeType == XmlNodeType.Text) {
											senderEmailAddresses.Add(emailArrayMember.Value.Trim());
										}
									}
								}
							}
							Controller.InheritedContact senderRow = App.Controller.Contacts.FindByPublicId(senderId);
							// Profile fields are never applied to my own contact, but the newId
							// handling below still runs for it.
							if (senderRow != App.Identity.Contact)
							{
                                // If there is an existing contact entry with this Id
								if (senderRow != null) {
									Trace.WriteLineIf(App.TraceSwitch.TraceInfo, "...updating " + senderAlias, "TRACE CONTACT");
									// Email choice for a known contact, in order: an address
									// matching the current one (case-insensitive); else the first
									// address no contact holds; else, if no addresses came, one
									// built from the row Id. If every address is already taken,
									// foundEmail stays null and the email is left unchanged.
									foreach (string anEmailAddress in senderEmailAddresses) {
										if (string.Compare(anEmailAddress, senderRow.Email, true) == 0) {
											foundEmail = anEmailAddress;
											break;
										}
									}
									if (foundEmail == null) {
										if (senderEmailAddresses.Count > 0) {
											foreach (string anEmailAddress in senderEmailAddresses) {
												if (App.Controller.Contacts.GetContactByEmail(anEmailAddress) == null) {
													foundEmail = anEmailAddress;
													break;
												}
											}
										} else {
											foundEmail = string.Format("Unknown{0}@gen.mailhost.example", senderRow.Id);
										}
									}
									if (foundEmail != null) {
										senderRow.Email = foundEmail;
									}
									senderRow.FirstName = senderFirstName;
									senderRow.LastName = senderLastName;
									senderRow.Validated = senderStatus;
									senderRow.Modified = DateTime.Now;
								} else // contact is not on the list
								{
									// When a newId is present and the contact is unknown, no row
									// is created here; the merge block below decides what happens.
									if (newId == null) {
										// there is no pending merge request
										// find someone else with the same email address we've got
										foreach (string anEmailAddress in senderEmailAddresses) {
											// If another contact already holds one of the
											// addresses, that contact gets an address built from
											// its own Id, so the new contact can take the address.
											senderRow = App.Controller.Contacts.GetContactByEmail(anEmailAddress);
											if (senderRow != null) {
												senderRow.Email = string.Format("Unknown{0}@gen.mailhost.example", senderRow.Id);
												foundEmail = anEmailAddress;
												break;
											}
										}
										if (foundEmail == null) {
											foundEmail = (string)senderEmailAddresses[0];
										}
										// there is no one with the email address we're trying to add
										senderRow = App.Controller.Contacts.NewContact();
										senderRow.FirstName = senderFirstName;
										senderRow.LastName = senderLastName;
										senderRow.Alias = App.Controller.CreateValidAlias(senderAlias);
										senderRow.Email = foundEmail;
										senderRow.Validated = senderStatus;
										App.Controller.Contacts.AddContact(senderRow);
										senderRow.PublicId = senderId;
									}
								} // end if senderRow != null
							} // end if this is not me
							if (newId != null)
							{
								// Single quotes are doubled because DataTable.Select expression
								// syntax requires that inside quoted literals.
								DataRow[] foundContactMappings = App.Controller.PublicIdMappings.Select(string.Format("OldPublicId='{0}' AND NewPublicId='{1}'", senderId.Replace("'", "''"), newId.Replace("'", "''")));
								Controller.InheritedContact newAccount = App.Controller.Contacts.FindByPublicId(newId);
								bool cancelMerge = false;
								// if the js doesn't tell us to change the id
								if (foundContactMappings.Length == 0) {
									App.Controller.PublicIdMappings.SetNewPublicId(senderId, newId);
								} else if (senderRow != null && newAccount != null) {// or if it does tell us, but we can handle merge in the next block
									cancelMerge = true;
								}
								// the js got our newId, and has, in our logic, authority to say the new publicId and one of the accounts already exist.
								if (!cancelMerge && (senderRow != null || newAccount != null)) {
									if (newAccount == null) {
										Trace.WriteLineIf(App.TraceSwitch.TraceInfo, "...changing the public Id of " + senderAlias, "TRACE CONTACT");
										senderRow.PublicId = newId;
									} else {
										// Skipped when the new id is my own, so my alias is not
										// replaced by the sender's.
										if (newId != App.Identity.Contact.PublicId && senderRow != null) {
											// preserve the alias of the new contact
											senderAlias = senderRow.Alias;
											// in any case, the senderRow is bound for the dustheap, so set its alias and email to something unique and invalid.
											senderRow.Alias = senderRow.Email = string.Format("MergedTo{0}@gen.mailhost.example", senderRow.Id);
											newAccount.Alias = senderAlias;
										}
										if (senderRow != null) {
											App.Controller.MergeContacts(newAccount, senderRow, true);
										}
									}
								}
							}
						} else {
							Trace.WriteLineIf(App.TraceSwitch.TraceWarning, "Warning, unknown message type encountered, ignoring", "Communicator Sync-In");
						} // end of all syncListMessage/contactMessage cases
						
						// Saving before confirming means a confirmed message's changes are already
						// stored.
						if (shouldPersist) {
							App.Controller.Persist(true);
						}
						
						// Confirm receipt of message
						ReturnSeverityLevel confirmMessageReceptionResult = this.ProcessReturnValues(accompliceService.ConfirmMessageReception1(App.Identity.Token, App.Identity.PublicId, messageNamesOfAllTypes[i]));
						switch (confirmMessageReceptionResult) {
							case ReturnSeverityLevel.Continue:
								SyncLog(App.TraceSwitch.TraceInfo, string.Format("Communicator.SyncIn, confirmMessageReception succeeded"));
								break;
							case ReturnSeverityLevel.ContinueWithError:
								SyncLog(App.TraceSwitch.TraceWarning, string.Format("Communicator.SyncIn, confirmMessageReception failed"));
								// If that failed, we will re-receive the message the next time we sync
								break;
							// Any other severity ends the whole callback. Remaining messages stay
							// unconfirmed, but the finally block still resumes persistence and
							// counts.
							default:					
								App.StatusBarData.StatusBarMessage = string.Empty;
								return;
						}
						ClearSyncLog();
					} catch (Exception msg) {
						ProcessSyncException(msg);
					}
				} // end for all messagesOfAllTypes

				if (receivedMessages) {
					// Stored as invariant-culture ticks, and only when at least one content
					// message arrived.
					App.Controller.Settings.StoreSetting("ReceivedTime", DateTime.Now.Ticks.ToString(CultureInfo.InvariantCulture));
				}
				// Call the delegate here
				if (this.gotNewShareRequests && this.newShareRequest != null) {
					this.newShareRequest(this);
				}
				App.StatusBarData.StatusBarMessage = string.Empty;
				System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceVerbose, "Debug: ending syncin()", "TRACE");
			}
			finally {
				// Cleared in finally so the flag is reset even when the loop ends by exception or
				// early return.
				this.isInSyncIn = false;
				App.MainForm.dashboard.ResumeNotificationCounts(true);
				App.Controller.ResumeAutoPersist();
			}
		}
		#endregion

		/// <summary>
		/// The single-argument overload is fatal: non-network exceptions are rethrown.
		/// </summary>
		private void ProcessSyncException(Exception ex)
		{
			ProcessSyncException(ex, true);
		}
		/// <summary>
		/// SOAP exceptions set ServerError and web exceptions set LineError, and both return
		/// without rethrowing. Other exceptions are logged, the collected statusMessages are
		/// appended to a SyncError file in Settings.LogPath named by timestamp to the second, and
		/// the exception is rethrown when fatal.
		/// </summary>
		private void ProcessSyncException(Exception ex, bool fatal)
		{
			Cursor.Current = Cursors.Default;
			if (ex is System.Web.Services.Protocols.SoapException) {
				App.StatusBarData.StatusBarMessage = string.Empty;
				App.StatusBarData.SetLineStatus(LineStatus.ServerError, ex.Message);
				System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceError, Util.GetAllExceptionMessages(ex), "SERVER COMMUNICATION");
				return;
			}
			if (ex is System.Net.WebException) {
				App.StatusBarData.StatusBarMessage = string.Empty;
				App.StatusBarData.SetLineStatus(LineStatus.LineError, ex.Message);
				System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceError, Util.GetAllExceptionMessages(ex), "WEB COMMUNICATION");
				return;
			}
			// Otherwise it is an indication of corruption in our state, or that we ran out of memory, or ..., do something more serious!!
			SyncLog(true, Util.GetAllExceptionMessages(ex));
			DateTime now = DateTime.Now;
			string asString = now.ToString(@"yyyy-MM-dd-HH-mm-ss");
			// AppendText creates the file or appends to it, so two errors within the same second
			// share one file.
			StreamWriter sw = File.AppendText(Path.Combine(Settings.LogPath, "SyncError-" + asString + ".txt"));
			if (sw != null) {
				foreach (object obj in statusMessages) {
					// An entry that is not a string becomes null through the as cast and is
					// written as an empty line.
					sw.WriteLine(obj as string);
				}
				sw.Close();
			}
			if (fatal) {
				// Set before rethrowing so the application prompts and then closes.
				App.ExceptionCatchMode = App.ExceptionCatchModes.PromptThenClose;
				throw ex;
			}
		}


		/// <summary>
		/// For each child of the first activities element, records a missing row keyed by the
		/// activity's public id, with the sender's local Id, my Id and 0.
		/// </summary>
		void ProcessIncomingActivityFixRequest(int senderId, XmlDocument doc) 
		{
			XmlNode activitiesMessage = doc.GetElementsByTagName("activities")[0];
			string senderPublicId;
			foreach (XmlNode activityElement in activitiesMessage) {
				senderPublicId = activityElement.Attributes[idField].Value;
				App.Controller.MissingRows.AddMissingRow(senderPublicId, senderId, App.Identity.Id, 0);
			}
		}


		void ProcessIncomingActivityFixResponse(int senderId, XmlDocument doc)
		{
			ProcessIncomingActivityBases(senderId, doc);
			ProcessIncomingShares(senderId, doc, true, MessageType.ActivityFixResponse);
			ProcessIncomingShares(senderId, doc, false, MessageType.ActivityFixResponse);
			ProcessIncomingActivities(senderId, doc, MessageType.ActivityFixResponse);
			ProcessIncomingNotes(senderId, doc);
			ProcessIncomingActivitiesNotes(senderId, doc);
			App.Controller.MissingRows.ClearMyNeedsFromContact(senderId);
		}

		/// <summary>
		/// Each child of the first activityBases element updates an existing row in place through
		/// FillRow or creates a new one. Errors go through the fatal handler and are rethrown.
		/// </summary>
		void ProcessIncomingActivityBases(int senderLocalId, XmlDocument doc)
		{
			try {			
				// Now insert into the activityTable - must be first due to foreign key constraint
				XmlNode activityBasesMessage = doc.GetElementsByTagName("activityBases")[0];
				string activityBasePublicId;
				foreach (XmlNode activityBaseElement in activityBasesMessage) {
					// e.g. <activity id="2a" requestor="1a"...> 
					activityBasePublicId = activityBaseElement.Attributes[idField].Value; // 2a
					SyncLog(App.TraceSwitch.TraceInfo, "Receiving activityBaseId: " + activityBasePublicId);
					Controller.InheritedActivityBase inboundActivityBaseRow = App.Controller.ActivityBases.FindByPublicId(activityBasePublicId);
					if (inboundActivityBaseRow == null) {
						SyncLog(App.TraceSwitch.TraceInfo, "This is new activityBaseId: " + activityBasePublicId);
						// Migrate originally created stored activity bases.
						int localIdForActivityBasePublicId = App.Controller.Comms.GetLocalId(activityBasePublicId);
						// A public id that already maps to a local id is registered as a stored
						// activity base before the new row is created.
						if (localIdForActivityBasePublicId != Controller.NULLID) {
							App.Controller.ids.SetStoredActivityBaseId(localIdForActivityBasePublicId);
						}
						inboundActivityBaseRow = App.Controller.ActivityBases.NewActivityBase();
						FillRow(inboundActivityBaseRow, activityBaseElement, Persistor.activityBasesColumns);
						// A row whose Requestor is my own Id is filled but never added, so it is
						// discarded.
						if (inboundActivityBaseRow.Requestor != App.Identity.Id) {
							App.Controller.ActivityBases.AddActivityBase(inboundActivityBaseRow, activityBasePublicId);
						}
					} else {
						// We received an update to an existing activityBase.
						SyncLog(App.TraceSwitch.TraceInfo, "Found existing activityBaseId: " + activityBasePublicId);					
						FillRow(inboundActivityBaseRow, activityBaseElement, Persistor.activityBasesColumns);
					}
				}
			} catch (Exception msg) {
				ProcessSyncException(msg);
			}
		} 
	} // end class Communicator
} // end namespace Solnotec
