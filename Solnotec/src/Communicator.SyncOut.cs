/*
 * Builds the outgoing sync XML for each recipient and sends it, then records the outcome. Relation
 * fix messages and activity fix requests are written straight into Hashtables keyed by recipient
 * public id. Regular messages are first gathered per contact into SyncList objects in the shared
 * syncLists field by the Add*Sync helpers, then turned into XML by BuildMessages. SendMessages
 * posts the entries of the messageLists and relationFixLists fields through the Accomplice web
 * service, or writes them to files in a test run, and clears all three fields in its finally
 * block. SyncOutCallback receives the send result and, on success, marks the selected Comms rows
 * as synced.
 */
using System;
using System.Collections;
using System.IO;
using System.Xml;
using System.Diagnostics;
using System.Text;
using System.Web.Services;
using Solnotec.AccompliceService; // don't replace with default web reference - we need WebServiceUtil
using System.Globalization;
using System.Windows.Forms;
using System.Data;

namespace Solnotec
{
	public partial class Communicator
	{
        /// <summary>
        /// Building missing relation request messages for "need for me" relation
        /// even if all messages from all users are broken
        /// </summary>
        /// <returns></returns>
        internal Hashtable BuildFixRelationResponseMessages()
        {
            // Each key is a contact id, read through ToString and int.Parse; the values are not
            // read here. A non-numeric key throws FormatException out of this method, since
            // nothing here catches it.
            Hashtable postponedHashTable = App.Controller.GetListOfNeedRelationFix();
            Hashtable messages = new Hashtable();

            foreach (DictionaryEntry hashEntry in postponedHashTable)
            {
                string message;
                int contactId = int.Parse(hashEntry.Key.ToString());
                string toPublicId = App.Controller.Comms.GetPublicId(contactId, false);

                Controller.InheritedActivitiesRelation[] found =
                  App.Controller.ActivitiesRelations.FindByOwnerSharedTo(App.Identity.Id, contactId);
                if (found.Length > 0)
                {
                    // The XML goes into an in-memory stream through a UTF-8 StreamWriter. Both are
                    // disposed at the end of the using blocks, after the text has been copied out.
                    using (MemoryStream ms = new MemoryStream())
                    {
                        using (StreamWriter sw = new StreamWriter(ms, System.Text.Encoding.UTF8))
                        {
                            XmlTextWriter xmlMsg = new XmlTextWriter(sw);
                            xmlMsg.Formatting = Formatting.Indented;

                            xmlMsg.WriteStartDocument();
                            xmlMsg.WriteStartElement("syncList");
                            // Every message built in this file carries the same four syncList
                            // attributes: message type, sender and recipient public ids, and
                            // client version.
                            xmlMsg.WriteAttributeString("messageType", MessageType.RelationFixResponse.ToString());
                            xmlMsg.WriteAttributeString("from", App.Identity.PublicId);
                            xmlMsg.WriteAttributeString("to", toPublicId);
                            xmlMsg.WriteAttributeString("clientVersion", Settings.Version);

                            xmlMsg.WriteStartElement("activitiesRelations");
                            foreach (Controller.InheritedActivitiesRelation activitiesRelation in found)
                            {
                                // WriteRow writes one element per relation, using the column list
                                // held by Persistor for that table.
                                WriteRow(
                                  xmlMsg,
                                  "activitiesRelation",
                                  activitiesRelation,
                                  Persistor.activitiesRelationsColumns);
                            }
                            xmlMsg.WriteEndElement(); //close activitiesRelation

                            xmlMsg.WriteEndElement(); //close syncList

                            // Flushing the StreamWriter pushes its buffered text into the
                            // MemoryStream; reading ms.ToArray() before this could return a
                            // truncated document.
                            sw.Flush();
                            message = System.Text.Encoding.UTF8.GetString(ms.ToArray());
                            // Messages are keyed by recipient public id. Hashtable.Add throws
                            // ArgumentException if two contact ids resolve to the same public id,
                            // and nothing in this method catches it.
                            messages.Add(toPublicId, message);  //need to add message for every userId - not only 1st
                        }
                    }
                }
            }
            return messages;
        }

        /// <summary>
        /// Building one to absolutely all not stable messages
        /// regardless of user is ok or broken
        /// </summary>
        /// <returns></returns>
        internal Hashtable BuildFixActivityRequestMessages()
        {
            ArrayList postponedArrayList = App.Controller.GetListofHaveFixForMe();
            Hashtable messages = new Hashtable();

            foreach (int userId in postponedArrayList)
            {
                // A user whose activity fix request is postponed is skipped entirely, so no
                // request is rebuilt for them on this pass.
                if (App.Controller.IsActivityFixRequestPostponed(userId))
                {
                    Trace.WriteLineIf(App.TraceSwitch.TraceInfo, "User has activity requests postponed, skipping building activity fix request message");
                    continue;
                }

                string message;
                string toPublicId = App.Controller.Comms.GetPublicId(userId,false);

                // An empty public id means the user has no Comms entry. A message addressed to ""
                // could not be routed, so the user is logged and skipped.
                if (toPublicId == "")
                {
                    Trace.WriteLineIf(App.TraceSwitch.TraceError, "Error: user not found in Comms table, skipping building activity fix request message");
                    continue;
                }

                Controller.InheritedMissingRow[] found;
                found = App.Controller.MissingRows.FindByHas(userId);
                // Only users that actually hold missing rows get a request. Once the message is
                // added, PostponeAddActivityFixRequest(userId, 1) is called. A later call that
                // finds IsActivityFixRequestPostponed true for this user then skips them at the
                // check above.
                if (found != null && found.Length > 0)
                {
                    using (MemoryStream ms = new MemoryStream())
                    {
                        using (StreamWriter sw = new StreamWriter(ms, System.Text.Encoding.UTF8))
                        {
                            XmlTextWriter xmlMsg = new XmlTextWriter(sw);
                            xmlMsg.Formatting = Formatting.Indented;

                            xmlMsg.WriteStartDocument();
                            xmlMsg.WriteStartElement("syncList");
                            xmlMsg.WriteAttributeString("messageType", MessageType.ActivityFixRequest.ToString());
                            xmlMsg.WriteAttributeString("from", App.Identity.PublicId);
                            xmlMsg.WriteAttributeString("to", toPublicId);
                            xmlMsg.WriteAttributeString("clientVersion", Settings.Version);

                            xmlMsg.WriteStartElement("activities");
                            foreach (Controller.InheritedMissingRow request in found)
                            {
                                xmlMsg.WriteStartElement("activity");
                                // A request names each missing row only by its public id, written
                                // under the idField attribute, with no other columns.
                                xmlMsg.WriteAttributeString(idField, request.PublicId);
                                xmlMsg.WriteEndElement(); //close row
                            }
                            xmlMsg.WriteEndElement(); //close activities

                            xmlMsg.WriteEndElement(); //close syncList

                            sw.Flush();
                            message = System.Text.Encoding.UTF8.GetString(ms.ToArray());
                            messages.Add(toPublicId, message);  //need to add message for every userId - not only 1st
                        }
                    }
                    //after the request is build - postpone requesting again
                    App.Controller.PostponeAddActivityFixRequest(userId, 1);
                }
            }
            return messages;
        }
        /// <summary>
        /// Building one to absolutely all not stable messages
        /// regardless of user is ok or broken
        /// </summary>
        /// <returns></returns>
        internal Hashtable BuildFixActivityResponseMessages()
        {
            // These are the ids of contacts that need rows from me. Their missing rows are
            // gathered into syncLists, and BuildMessages writes the XML rather than this method.
            ArrayList toContacts = App.Controller.MissingRows.GetAllNeedsContacts();
            // This local flag makes sure the shared syncLists is created once per call. After the
            // first contact, a non-null syncLists belongs to this call and is reused.
            bool syncListsCreated = false;
            Hashtable messages = new Hashtable();

            foreach (int userId in toContacts)
            {
                string toPublicId = App.Controller.Comms.GetPublicId(userId, false);

                if (toPublicId == "")
                {
                    Trace.WriteLineIf(App.TraceSwitch.TraceError, "Error: user not found in Comms table, skipping building activity fix response message");
                    continue;
                }

                Controller.InheritedMissingRow[] found;
                found = App.Controller.MissingRows.FindByNeeds(userId);
                if (found != null && found.Length > 0)
                {
                    // syncLists is a shared field that SendMessages resets to null in its finally
                    // block. Finding it non-null before this call creates it means an earlier
                    // build was never sent, and reusing it would mix that build's rows into this one.
                    if (!syncListsCreated && syncLists != null)
                    {
                        throw new Exception("Detected syncLists was not null-ed.");
                    }
                    else if (!syncListsCreated)
                    {
                        syncLists = new Hashtable();
                        syncListsCreated = true;
                    }

                    foreach (Controller.InheritedMissingRow missingRow in found)
                    {
                        // Only missing rows whose public id is known in Comms are queued; the rest
                        // are passed over without a log entry.
                        if (App.Controller.Comms.FindByPublicId(missingRow.PublicId) != null)
                        {

                            AddActivityFixSync(userId, App.Controller.Activities.FindByPublicId(missingRow.PublicId));
                        }
                    }
                    // BuildMessages runs after each contact and rebuilds messages for every
                    // contact gathered in syncLists so far, replacing the previous Hashtable. With
                    // contacts 4 and 7, for example, the second call returns messages for both. If
                    // no contact has missing rows, the empty Hashtable made at the start is
                    // returned and syncLists is left untouched.
                    messages = BuildMessages(MessageType.ActivityFixResponse);
                }
            }
            return messages;
        }

        internal Hashtable BuildFixRelationRequestMessages(Hashtable messages)
        {
			/* GetRelationBrokenContactList() returns all community members 
			 * that I'm 'sharing to', not all contacts I'm associated with
             */
            string[] relationContacts = App.Controller.GetRelationBrokenContactList();
            foreach (string principalStr in relationContacts)
            {
                // The try block covers one contact at a time. A bad id string, or a duplicate key
                // in messages, is logged and the loop moves on to the next contact.
                try
                {
                    int principalId = int.Parse(principalStr);
                    string toPublicId = App.Controller.Comms.GetPublicId(principalId, false);

					/* The message carries nothing beyond who it is addressed to.
					 * Everything else was already done (walked contact's full activity tree)
					 * by GetRelationBrokenContactList()

					 * This code is called like this: I'm sending a request to fix 
					 * a relational fix with someone I "share-to" (i.e. someone
					 * who may be in my ActivityTree)
                     */
                    Controller.InheritedActivitiesRelation[] found =
                      App.Controller.ActivitiesRelations.FindByOwnerSharedTo(App.Identity.Id, principalId);

                    // A listed contact with no relation of mine shared to them gets no request.
                    if (found.Length > 0)
                    {
                        string message;

                        using (MemoryStream ms = new MemoryStream())
                        {
                            using (StreamWriter sw = new StreamWriter(ms, System.Text.Encoding.UTF8))
                            {
                                XmlTextWriter xmlMsg = new XmlTextWriter(sw);
                                xmlMsg.Formatting = Formatting.Indented;

                                xmlMsg.WriteStartDocument();
                                xmlMsg.WriteStartElement("syncList");
                                xmlMsg.WriteAttributeString("messageType", MessageType.RelationFixRequest.ToString());
                                xmlMsg.WriteAttributeString("from", App.Identity.PublicId);
                                xmlMsg.WriteAttributeString("to", toPublicId);
                                xmlMsg.WriteAttributeString("clientVersion", Settings.Version);
                                // The syncList element is closed straight away: the request
                                // carries only its header attributes and no child rows.
                                xmlMsg.WriteEndElement(); //close syncList

                                sw.Flush();
                                message = System.Text.Encoding.UTF8.GetString(ms.ToArray());
                                // Add throws if messages already holds an entry for this public
                                // id, for example one put there by the caller. The catch below
                                // logs it, and this contact's request is dropped.
                                messages.Add(toPublicId, message);
                            }
                        }
                    }
                }
                catch (Exception x)
                {
                    // Errors are only traced; the method still returns whatever messages it
                    // managed to add.
                    System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceError, "Error in BuildFixRelationRequest:" + x.Message, "Communicator");
                }

            }
            return messages;
        }

        /// <summary>
        /// Turns each SyncList in the shared syncLists field into one XML message of the given
        /// type, keyed by the recipient contact's public id. Sections are written in a fixed order:
        /// activity bases, shares, share changes, activities, notes, activity-note links, relations
        /// and syncs. Each section gets its wrapper element even when it is empty. Any exception is
        /// passed to ProcessSyncException and makes the method return null.
        /// </summary>
        private Hashtable BuildMessages(MessageType messageType)
        {
            SyncLog(App.TraceSwitch.TraceInfo, String.Format("Building {0} recipient messages.", syncLists.Count));

            try
            {
                if (syncLists == null)
                {
                    return null;
                }

                Hashtable messages = new Hashtable();

                foreach (DictionaryEntry hashEntry in syncLists)
                {
                    SyncLog(App.TraceSwitch.TraceInfo, "Building message to server for contact '" + hashEntry.Key + "'");

                    // syncLists keys are local contact ids. A key with no contact row is logged
                    // and skipped, so that recipient gets no message while the others are still
                    // built.
                    Controller.InheritedContact contact
                        = App.Controller.Contacts.FindById((int)(hashEntry.Key)) as Controller.InheritedContact;

                    if (contact == null)
                    {
                        Trace.WriteLineIf(App.TraceSwitch.TraceError,
                            string.Format("Communicator.BuildMessages: No contact found for local contact id {0}", hashEntry.Key),
                            "ERROR");

                        SyncLog(App.TraceSwitch.TraceError,
                            "Error, skipping message building, no contact found for local contact id " + hashEntry.Key);

                        continue;
                    }

                    string toPublicId = contact.PublicId;
                    // The values are SyncList objects as created by GetSyncList; the cast throws
                    // InvalidCastException for anything else.
                    SyncList syncList = (SyncList)hashEntry.Value;

                    string message;

                    using (MemoryStream ms = new MemoryStream())
                    {
                        using (StreamWriter sw = new StreamWriter(ms, System.Text.Encoding.UTF8))
                        {
                            XmlTextWriter xmlMsg = new XmlTextWriter(sw);
                            xmlMsg.Formatting = Formatting.Indented;

                            xmlMsg.WriteStartDocument();
                            xmlMsg.WriteStartElement("syncList");
                            xmlMsg.WriteAttributeString("messageType", messageType.ToString());
                            xmlMsg.WriteAttributeString("from", App.Identity.PublicId);
                            xmlMsg.WriteAttributeString("to", toPublicId);
                            xmlMsg.WriteAttributeString("clientVersion", Settings.Version);

                            // Each Get*Collection call returns that category's queued rows. The
                            // foreach casts every item to the expected row type, so an item of
                            // another type throws.
                            ICollection activityBases = syncList.GetActivityBasesCollection();
                            xmlMsg.WriteStartElement("activityBases");
                            foreach (Controller.InheritedActivityBase activityBase in activityBases)
                            {
                                WriteRow(xmlMsg, "activityBase", activityBase, Persistor.activityBasesColumns);
                            }
                            xmlMsg.WriteEndElement(); //close activityBases

                            ICollection shares = syncList.GetActivitiesSharesCollection();
                            xmlMsg.WriteStartElement("activitiesShares");
                            foreach (Controller.InheritedActivitiesShare share in shares)
                            {
                                WriteRow(xmlMsg, "activityShare", share, Persistor.activitiesSharesColumns);
                            }
                            xmlMsg.WriteEndElement(); //close shares

                            ICollection shareChanges = syncList.GetShareChangesCollection();
                            xmlMsg.WriteStartElement("shareChanges");
                            foreach (Controller.InheritedShareChange shareChange in shareChanges)
                            {
                                WriteRow(xmlMsg, "shareChange", shareChange, Persistor.shareChangesColumns);
                            }
                            xmlMsg.WriteEndElement(); //close shareChanges


                            ICollection activities = syncList.GetActivitiesCollection();
                            xmlMsg.WriteStartElement("activities");
                            foreach (Controller.InheritedActivity activity in activities)
                            {
                                // SentTime holds ticks stored by SyncOutCallback after a send the
                                // server accepted; when it is unset, the fixed DateTime below is
                                // used as the cutoff instead. The setting is read again for every
                                // activity.
                                DateTime sentTime;
                                if (App.Controller.Settings.GetSetting("SentTime") != "")
                                {
                                    sentTime = new DateTime(long.Parse(App.Controller.Settings.GetSetting("SentTime")));
                                }
                                else
                                {
                                    sentTime = new DateTime(2006,1,1);
                                }

                                // The list of columns changed since the cutoff is converted into a
                                // string array of column names.
                                string[] changedColumns =
                                    ((string[])activity.ColumnsChangedSince(sentTime).ToArray(typeof(string)));

                                // The names are joined with '|' into one extra
                                // ChangedSinceLastSent field, passed to WriteRow as an additional
                                // name/value pair. For example, changed columns A and B give
                                // "A|B", and no changes give an empty string.
                                string[] optionalColumns = 
                                    new String[] {"ChangedSinceLastSent",
                                       String.Join("|", changedColumns)
                                    };

                                WriteRow(xmlMsg, "activity", activity, Persistor.activitiesColumns, new string[][] { optionalColumns });
                            }
                            xmlMsg.WriteEndElement(); //close activities


                            ICollection notes = syncList.GetNotesCollection();
                            xmlMsg.WriteStartElement("notes");
                            foreach (Controller.InheritedNote note in notes)
                            {
                                WriteRow(xmlMsg, "note", note, Persistor.notesColumns);
                            }
                            xmlMsg.WriteEndElement(); //close notes


                            ICollection activitiesNotes = syncList.GetActivitiesNotesCollection();
                            xmlMsg.WriteStartElement("activitiesNotes");
                            foreach (Controller.InheritedActivitiesNotesLink activitiesNote in activitiesNotes)
                            {
                                WriteRow(xmlMsg, "activitiesNote", activitiesNote, Persistor.activitiesNotesColumns);
                            }
                            xmlMsg.WriteEndElement(); //close activitiesNotes


                            ICollection activitiesRelations = syncList.GetActivitiesRelationsCollection();
                            xmlMsg.WriteStartElement("activitiesRelations");
                            foreach (Controller.InheritedActivitiesRelation activitiesRelation in activitiesRelations)
                            {
                                WriteRow(xmlMsg, "activitiesRelation", activitiesRelation, Persistor.activitiesRelationsColumns);
                            }
                            xmlMsg.WriteEndElement(); //close activitiesRelations

                            ICollection syncs = syncList.GetSyncsCollection();
                            xmlMsg.WriteStartElement("syncs");
                            foreach (Controller.InheritedSync sync in syncs)
                            {
                                WriteRow(xmlMsg, "sync", sync, Persistor.syncsColumns);
                            }
                            xmlMsg.WriteEndElement(); //close syncs

                            xmlMsg.WriteEndElement(); //close syncList

                            sw.Flush();
                            message = System.Text.Encoding.UTF8.GetString(ms.ToArray());
                            messages.Add(toPublicId, message);  //need to add message for every userId - not only 1st
                        }
                    }
                }
                // The sync log is cleared only after every message has been built; on an exception
                // the catch runs instead and the log is not cleared here.
                ClearSyncLog();
                return messages;
            }
            catch (Exception e)
            {
                // A null return tells the caller that no messages were built, the same result as a
                // null syncLists above.
                ProcessSyncException(e);
                return null;
            }
        }

        /// <summary>
        /// Posts every entry of messageLists and then relationFixLists; each key is a recipient
        /// public id and each value is the message text. With trueSync false nothing is posted:
        /// each message is written to a numbered file in the user directory, and a status string is
        /// returned. The result is the last ReturnValues on success, the first non-OK ReturnValues,
        /// a string for test runs, or null when no entry was handled.
        /// </summary>
        private object SendMessages(bool trueSync)
        {
            SyncLog(App.TraceSwitch.TraceInfo, String.Format("Creating {0} recipient messages.", syncLists.Count));

            object result = null;

            try
            {
                // Either list may be null, and a null list is skipped.
                if (messageLists != null)
                {
                    foreach (DictionaryEntry hashEntry in messageLists)
                    {
                        SyncLog(App.TraceSwitch.TraceInfo, "Sending message to server for contact '" + hashEntry.Key + "'");

                        string toPublicId = hashEntry.Key.ToString();
                        string message = hashEntry.Value.ToString();

                        // trueSync selects a real send through the web service; otherwise the
                        // message is only written to disk.
                        if (trueSync)
                        {
                            AccompliceService.ReturnValues returned =
                                accompliceService.ClientOutboundMessage1(
                                    App.Identity.Token, App.Identity.PublicId, toPublicId, message);

                            // The first non-OK return code stops the loop and is returned at once.
                            // Later recipients and all relation fix messages are then not sent on
                            // this pass, and the finally block still clears the lists.
                            if (returned.returnCode != AccompliceService.ReturnCode.OK)
                            {
                                SyncLog(App.TraceSwitch.TraceError, "Failure sending message to user " + returned.returnCode.ToString());
                                return returned;
                            }
                            else
                            {
                                result = returned;
                            }
                        }
                        else
                        {
                            /* dump messages to users directory instead */

                            SyncLog(App.TraceSwitch.TraceInfo, "Dumping message for " + toPublicId);

                            string userPath = Settings.UserPath;
                            // The file number is the count of existing files for this recipient.
                            // With "-0.xml" and "-1.xml" already present, for example, the next
                            // message is written to "-2.xml".
                            string[] messageFiles = Directory.GetFiles(userPath, toPublicId + "-*.xml");
                            int counter = messageFiles.Length;

                            // dump it in file,
                            StreamWriter sw = new StreamWriter(
                                System.IO.Path.Combine(userPath, toPublicId) + "-" + counter + ".xml");
                            sw.WriteLine(message);
                            sw.Close();

                            result = "test sync -- no message sent";
                        }
                    }
                    ClearSyncLog();
                }
                // Relation fix messages go out after the regular messages, with the same
                // send-or-dump rules; a non-OK return here also returns immediately.
                if (relationFixLists != null)
                {
                    foreach (DictionaryEntry hashEntry in relationFixLists)
                    {
                        SyncLog(App.TraceSwitch.TraceInfo, "Sending relation Fix to server for contact '" + hashEntry.Key + "'");

                        string toPublicId = hashEntry.Key.ToString();
                        string message = hashEntry.Value.ToString();

                        if (trueSync)
                        {
                            AccompliceService.ReturnValues returned =
                                accompliceService.ClientOutboundMessage1(
                                    App.Identity.Token, App.Identity.PublicId, toPublicId, message);

                            if (returned.returnCode != AccompliceService.ReturnCode.OK)
                            {
                                SyncLog(App.TraceSwitch.TraceError, "Failure sending message to user " + returned.returnCode.ToString());
                                return returned;
                            }
                            else
                            {
                                result = returned;
                            }
                        }
                        else
                        {
                            /* dump messages to users directory instead */

                            SyncLog(App.TraceSwitch.TraceInfo, "Dumping relation Fix message for " + toPublicId);

                            string userPath = Settings.UserPath;
                            string[] messageFiles = Directory.GetFiles(userPath, toPublicId + "-*.xml");
                            int counter = messageFiles.Length;

                            // dump it in file,
                            StreamWriter sw = new StreamWriter(
                                System.IO.Path.Combine(userPath, toPublicId) + "-" + counter + ".xml");
                            sw.WriteLine(message);
                            sw.Close();

                            result = "test sync -- no message sent";
                        }
                    }
                    ClearSyncLog();
                }
            }
            catch (Exception e)
            {
                ProcessSyncException(e);
            }
            finally
            {
                // This runs on success, early return and exception alike, so a failed send
                // discards the built messages instead of keeping them.
                // BuildFixActivityResponseMessages throws if it finds syncLists non-null, so this
                // reset is what lets the next build start.
                syncLists = null;
                messageLists = null;
                relationFixLists = null;
            }
            return result;
        }

        /// <summary>
        /// Completion callback of the asynchronous dlgtSendMessages call; EndInvoke yields the
        /// object the delegate's method returned. Only a ReturnValues result that
        /// ProcessReturnValues rates Continue leads to the success work. That work stores SentTime,
        /// marks the selected Comms rows as synced and clears relation fix responses.
        /// </summary>
        private void SyncOutCallback(IAsyncResult ar)
        {
            object outputValues = dlgtSendMessages.EndInvoke(ar);

            // A null result is treated as a failed sync: the status bar is cleared and no row
            // state changes.
            if (outputValues == null)
            {
                //Sync failure
                App.StatusBarData.StatusBarMessage = "";
                return;
            }
            else if (outputValues is Exception)
            {
                ProcessSyncException(outputValues as Exception);
                return;
            }
            else if (outputValues is string)
            {
                // A string result, such as the one SendMessages returns for a test run, is shown
                // as the status text; no row is marked synced.
                App.StatusBarData.StatusBarMessage = outputValues.ToString();
                return;
            }
            else if (outputValues is AccompliceService.ReturnValues)
            {
                //Sync attempted
            }
            else
            {
                ProcessSyncException(
                    new Exception("Unrecognized result type returned from dlgtBuildMessagesAndSend.EndInvoke"));
            }

            // ProcessReturnValues rates the server's return values. Any level other than Continue
            // clears the status bar and leaves every row's sync state as it was.
            ReturnSeverityLevel returnSeverityLevel =
              this.ProcessReturnValues((AccompliceService.ReturnValues)outputValues);

            if (returnSeverityLevel != Communicator.ReturnSeverityLevel.Continue)
            {
                App.StatusBarData.StatusBarMessage = string.Empty;
                return;
            }

            // The current time is saved as invariant-culture ticks, giving BuildMessages its
            // cutoff for ChangedSinceLastSent on the next build. It is stored before any row is
            // marked.
            App.Controller.Settings.StoreSetting("SentTime", 
                DateTime.Now.Ticks.ToString(CultureInfo.InvariantCulture));

            // Auto-persist is suspended while the rows below change, and resumed only after the
            // loop and ClearRelationFixResponses.
            App.Controller.SuspendAutoPersist();

            Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            // Each Comms row matching syncStatePickedUpFilter is checked by its LocalId: a Share
            // id or a Sync id needs extra work before the row is marked.
            Controller.InheritedComm[] comms
                = App.Controller.Comms.Select(this.syncStatePickedUpFilter) as Controller.InheritedComm[];
            foreach (Controller.InheritedComm comm in comms)
            {
                if (App.Controller.ids.IsTypeId(Controller.Ids.TableType.Share, comm.LocalId))
                {
                    Controller.InheritedActivitiesShare share
                        = App.Controller.ActivitiesShares.FindById(comm.LocalId)
                            as Controller.InheritedActivitiesShare;
                    if (Util.IsRowThere(share))
                    {
                        // A share still NotSent becomes Accepted; shares in any other acceptance
                        // state are left alone.
                        if (share.Acceptance == (int)Controller.Acceptances.NotSent)
                        {
                            share.Acceptance = (int)Controller.Acceptances.Accepted;
                        }
                    }
                }
                // for some reason the sync's still get into the CompleteCommTable
                // after they are actually deleted in RemoteAccompliceServices.Sync()
               
                else if (App.Controller.ids.IsTypeId(Controller.Ids.TableType.Sync, comm.LocalId))
                {
                    Controller.InheritedSync sync
                        = App.Controller.Syncs.FindById(comm.LocalId) as Controller.InheritedSync;
                    if (Util.IsRowThere(sync))
                    {
                        // A Sync row that is still present is deleted once the send succeeds.
                        sync.Delete();
                    }
                }
                

                /* There used to be special code in here that would NOT mark
                 * Activities & Notes as 'sent' if they were part of a 'relation fix response'.
                 * However, RemoteAccompliceServices.Sync does fixup the moved contact's
                 * tree to make the contacts they are related to have their s_o fields
                 * match their tree.  Since this meta data is updated before Sync()
                 * returns a certain 'sent' status, marking these contacts as sent
                 * should be harmless.
                 */
                comm.SyncState = (int)Controller.SyncStates.Synced;
                // Every selected comm, whatever its table type, ends as Synced with its reason
                // reset to None.
                comm.SyncReason = (int)Controller.SyncReasons.None;
            }

            // This runs only after a Continue result, so relation fix responses survive a failed
            // send.
            App.Controller.ClearRelationFixResponses();

            Cursor.Current = System.Windows.Forms.Cursors.Default;

            App.Controller.ResumeAutoPersist();

            App.StatusBarData.StatusBarMessage = "All outgoing messages were sent successfully.";
        }


		/// <summary>
		/// Queues an activity and its shared notes for one contact. Only a true sync marks the
		/// activity PickedUp, so a test dump leaves the row state as it was.
		/// </summary>
		private void AddActivityPlus(int contactId, Controller.InheritedActivity activity, bool trueSync)
		{
			AddActivitySync(contactId, activity, trueSync);

			AddSharedNotes(contactId, activity);

			// mark this row as handled
			if (trueSync)
			{
				activity.SyncState = Controller.SyncStates.PickedUp;
			}
		}

		/// <summary>
		/// Returns the SyncList for a contact, creating and storing it in syncLists on first use so
		/// that every later add for that contact goes to the same list. It returns null for NULLID,
		/// which is why each Add*Sync method returns early on NULLID before calling it.
		/// </summary>
		private SyncList GetSyncList(int contactId)
		{
			if (Controller.NULLID == contactId)
			{
				return null;
			}

			SyncList syncList;
			// syncLists must already be a Hashtable when this runs; this method never creates it.
			if (!syncLists.Contains(contactId))
			{
				syncList = new SyncList(contactId);
				syncLists.Add(contactId, syncList);
			}
			else
			{
				syncList = (SyncList) syncLists[contactId];
			}
			return syncList;
		}

		/// <summary>
		/// Same as the overload below, except that the activity base is first looked up by its id.
		/// </summary>
		private void AddActivityBaseSync(int contactId, int activityBaseId)
		{
			Trace.WriteLineIf(App.TraceSwitch.TraceVerbose,
				String.Format("Adding ActivityBase {0} to message for {1}", activityBaseId, contactId));

			if (Controller.NULLID == contactId)
			{
				return;
			}

			SyncList syncList = GetSyncList(contactId);

			syncList.AddActivityBase(
                (Controller.InheritedActivityBase)(App.Controller.ActivityBases.FindById(activityBaseId)));
		}

		/// <summary>
		/// Queues an activity base object directly for the contact, with no lookup.
		/// </summary>
		private void AddActivityBaseSync(int contactId, Controller.InheritedActivityBase activityBase)
		{
			Trace.WriteLineIf(App.TraceSwitch.TraceVerbose,
				String.Format("Adding ActivityBase {0} to message for {1}", activityBase.Id, contactId));

			if (Controller.NULLID == contactId)
			{
				return;
			}

			SyncList syncList = GetSyncList(contactId);

			syncList.AddActivityBase(activityBase);
		}

		private void AddActivitySync(int contactId, Controller.InheritedActivity activity, bool trueSync)
		{
			Trace.WriteLineIf(App.TraceSwitch.TraceVerbose,
				String.Format("Adding Activity {0} to message for {1}", activity.Id, contactId));

			if (Controller.NULLID == contactId)
			{
				return;
			}

			// Only activities whose Owner is my identity id may be sent.
			if (activity.Owner != App.Identity.Id)
			{
				Trace.WriteLineIf(App.TraceSwitch.TraceError,
					String.Format("Adding Activity {0} I don't own, real owner = {1}", activity.Id, contactId));

				App.Controller.Comms.SetSync(activity.Id, Controller.SyncStates.NotShared);
				return;
			}

			SyncList syncList = GetSyncList(contactId);

			syncList.AddActivity(activity);

			/* In recipient table, this would be the row that references activity */

			Controller.InheritedActivitiesRelation ar =
				App.Controller.ActivitiesRelations.FindByActivityIdSharedTo(activity.Id, contactId);

			// No relation of this activity is shared to the contact. If the activity has a
			// relation but none for this contact, that relation is asked to fix its tree for the
			// contact. If the activity has no relation at all, nothing more is queued.
			if (ar == null)
			{
				Controller.InheritedActivitiesRelation innerAR = activity.GetActivitiesRelation();
				if (innerAR != null)
				{
					// since there's no share for this 'innerAR', fix sync info for them to start a share
					if (activity.GetActivitiesRelation(contactId) == null)
					{
						innerAR.AddShareSoFixTreeForContact(contactId);
					}
				}
			}
			else  // ar!= null
			{
				// The relation is queued only once. The activity is already in syncList at this
				// point, so AddActivityRelationSync finds it in syncList.Activities and does not
				// call back into this method.
				if (!syncList.ActivitiesRelations.ContainsKey(ar.Id))
				{
					AddActivityRelationSync(contactId, ar, trueSync);
				}
			}
		}

		/// <summary>
		/// Default overload: queues the relation, and also its activity when that activity is not
		/// queued yet.
		/// </summary>
		private void AddActivityRelationSync(int contactId, Controller.InheritedActivitiesRelation activityRelation, bool trueSync)
		{
			this.AddActivityRelationSync(contactId, activityRelation, trueSync, false);
		}

        /// <summary>
        /// Queues a relation for a contact and, unless dontAddActivity is set, the activity it
        /// points to. The relation is added before its activity is looked at. A call back from
        /// AddActivitySync for the same relation therefore finds it already in
        /// syncList.ActivitiesRelations.
        /// </summary>
        private void AddActivityRelationSync
            (int contactId, Controller.InheritedActivitiesRelation activityRelation,
             bool trueSync, bool dontAddActivity)
        {
			Trace.WriteLineIf(App.TraceSwitch.TraceVerbose,
				String.Format("Adding ActivityRelation {0} to message for {1}", activityRelation, contactId));

			if (Controller.NULLID == contactId)
			{
				return;
			}

			SyncList syncList = GetSyncList(contactId);

            syncList.AddActivitiesRelations(activityRelation);

			if (trueSync)
			{
				// As in AddActivityPlus, PickedUp is set only for a real send.
				activityRelation.SyncState = Controller.SyncStates.PickedUp;
			}

            if (!dontAddActivity)
            {
                Controller.InheritedActivity innerActivity =
					App.Controller.Activities.FindById(activityRelation.ActivityId) as Controller.InheritedActivity;

                // A relation whose activity is missing locally throws here. The relation itself
                // has already been added to syncList by then.
                if (innerActivity == null)
                {
                    throw new Exception(
						"Accomplice Error, no activity found for relation " + activityRelation.Id);
                }

                // An activity already in syncList is not added again, which stops the two methods
                // from calling each other in a loop.
                if (!syncList.Activities.ContainsKey(innerActivity.Id))
                {
                    this.AddActivitySync(contactId, innerActivity, trueSync);
                }
            }
		}

		/// <summary>
		/// Queues a share for the contact, with no lookup and no state change.
		/// </summary>
		private void AddActivitiesShareSync(int contactId, Controller.InheritedActivitiesShare share)
		{
			Trace.WriteLineIf(App.TraceSwitch.TraceVerbose,
				String.Format("Adding ActivityShare {0} to message for {1}", share.Id, contactId));

			if (Controller.NULLID == contactId)
			{
				return;
			}

            SyncList syncList = GetSyncList(contactId);

            syncList.AddActivitiesShare(share);
		}

		/// <summary>
		/// Queues a note for the contact after the Comms public id lookup for the note.
		/// </summary>
		private void AddNotesSync(int contactId, Controller.InheritedNote note)
		{
			Trace.WriteLineIf(App.TraceSwitch.TraceVerbose,
				String.Format("Adding Note {0} to message for {1}", note.Id, contactId));

			if (Controller.NULLID == contactId)
			{
				return;
			}

			SyncList syncList = GetSyncList(contactId);

			App.Controller.Comms.GetPublicId(note.Id, true);

			syncList.AddNote(note);
		}

		/// <summary>
		/// Queues an activity-note link for the contact as given.
		/// </summary>
		private void AddActivitiesNotesSync(int contactId, Controller.InheritedActivitiesNotesLink activitiesNote)
		{
			Trace.WriteLineIf(App.TraceSwitch.TraceVerbose,
				String.Format("Adding ActivityNote {0} to message for {1}", activitiesNote.Id, contactId));

			if (Controller.NULLID == contactId)
			{
				return;
			}

			SyncList syncList = GetSyncList(contactId);

			syncList.AddActivitiesNote(activitiesNote);
		}

		/// <summary>
		/// Queues a share change for the contact; the trace line records both its own id and its
		/// ShareId.
		/// </summary>
		private void AddShareChangeSync(int contactId, Controller.InheritedShareChange shareChange)
		{
			Trace.WriteLineIf(App.TraceSwitch.TraceVerbose,
				String.Format("Adding ShareChange/ShareId {0}/{1} to message for {2}",
							   shareChange.Id, shareChange.ShareId, contactId));

			if (Controller.NULLID == contactId)
			{
				return;
			}

			SyncList syncList = GetSyncList(contactId);

			syncList.AddShareChange(shareChange);
		}

		/// <summary>
		/// Sync rows are queued only for a contact present in the Contacts table. Unlike the other
		/// Add*Sync methods, this one logs and skips a missing contact instead of queuing for it.
		/// </summary>
		private void AddSyncSync(int contactId, Controller.InheritedSync sync)
		{
			Trace.WriteLineIf(App.TraceSwitch.TraceVerbose,
				String.Format("Adding SyncObject {0} to message for {1}", sync.Id, contactId));

			if (Controller.NULLID == contactId)
			{
				return;
			}

			if (!Util.IsRowThere(App.Controller.Contacts.FindById(contactId ) ) )
			{
				Trace.WriteLineIf(App.TraceSwitch.TraceError,
					String.Format("Cannot AddSyncSync for contact {0} that isn't there", 
					contactId),
					"ERROR");
				return;
			}

			SyncList syncList = GetSyncList(contactId);

			syncList.AddSync(sync);
		}

    }
}
