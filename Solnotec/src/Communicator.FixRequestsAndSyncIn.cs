/*
 * Builds the content that repairs a contact's copy of a shared activity tree, writes database rows
 * as XML, and queues the server round trips for relation-fix requests, missing-activity requests
 * and responses, and inbound sync. AddActivityFixSync collects an activity and everything around
 * it into the contact's SyncList. WriteRow turns one DataRow into an element with attributes and
 * CDATA child elements. Each Enqueue method hands a Queueable method and a UICallbackState to the
 * main form's queue. A Queueable method returns false after starting an asynchronous call whose
 * completion is marshalled to the UI thread, and true otherwise; callbacks suspend auto-persist
 * while handling results and resume it in a finally block.
 */
using System;
using System.Collections;
using System.Data;
using System.Diagnostics;
using System.Net;
using System.Windows.Forms;
using System.Xml;

namespace Solnotec
{
	/// <summary>
	/// Summary description for Communicator.
	/// </summary>
	public partial class Communicator
	{
		#region Add methods

		/// <summary>
		/// Adds to the contact's SyncList what the contact needs to rebuild one shared activity:
		/// the activity and the contact's shared version of it, its base, every share of that base,
		/// its notes with their links, and the relations shared to the contact that refer to the
		/// activity. Nothing is added when contactId is NULLID, when activity is null (a warning is
		/// traced), or when no share of the activity's base is shared with this contact.
		/// </summary>
		private void AddActivityFixSync(int contactId, Controller.InheritedActivity activity)
		{
			if (contactId == Controller.NULLID)
			{
				return;
			}

			if (activity == null)
			{
				Trace.WriteLineIf(App.TraceSwitch.TraceWarning, String.Format("AddActivityFixSync warning: cannot find activity for contact {0}", contactId));
				return;
			}

			#region Get contact's activities shares

			// Activities shares whose base are shared with the contact
			// These shares only give what the HAS given to the contact
			Controller.InheritedActivitiesShare[] contactShares = App.Controller.ActivitiesShares.GetSharesByBaseContact(activity.ActivityBaseId, contactId);

			// With no share of the base to this contact, the contact has no claim on the activity,
			// so nothing is queued for it.
			if (contactShares == null || contactShares.Length == 0)
			{
				return;
			}
			#endregion

			Trace.WriteLineIf(App.TraceSwitch.TraceVerbose, String.Format("Adding Activity Fix {0} to message for {1}", activity.Id, contactId));

			// Relations already in this list are checked with ContainsKey below, so
			// AddActivityRelationSync runs at most once per relation id from those checks.
			SyncList syncList = GetSyncList(contactId);

			// include the activity
			syncList.AddActivity(activity);

			// and include the contact's version of that
			syncList.AddActivity(activity.GetSharedActivity(contactId));

			// include the activity's base
			Controller.InheritedActivityBase inheritedActivityBase = activity.ActivityBase as Controller.InheritedActivityBase;
			syncList.AddActivityBase(inheritedActivityBase);

			// include all shares of that activity base
			Controller.InheritedActivitiesShare[] shares = App.Controller.ActivitiesShares.GetSharesByBase(activity.ActivityBaseId);
			foreach (Controller.InheritedActivitiesShare activitiesShare in shares)
			{
				syncList.AddActivitiesShare(activitiesShare);
			}

			// include the activity's notes
			Controller.InheritedActivitiesNotesLink[] activitiesNotes = inheritedActivityBase.GetActivitiesNotes() as Controller.InheritedActivitiesNotesLink[];
			foreach (Controller.InheritedActivitiesNotesLink activitiesNote in activitiesNotes)
			{
				syncList.AddActivitiesNote(activitiesNote);
				syncList.AddNote(activitiesNote.Note);
			}

			// include the activity's relation
			// first configure the local relations

			Controller.InheritedActivitiesRelation relation = App.Controller.ActivitiesRelations.FindByActivityIdSharedTo(activity.Id, contactId);

			// If no relation for this activity is shared to the contact but the activity has a
			// local relation with no share for the contact, a share is created on that relation.
			// It then goes out on a later sync rather than in this list.
			if (relation == null)
			{
				Controller.InheritedActivitiesRelation souceRelation = activity.GetActivitiesRelation();
				if (souceRelation != null)
				{
					// no target contact relation but local source relation
					// create the share so it syncs out on next sync. May cause problems if a sibling already made that change!
					if (activity.GetActivitiesRelation(contactId) == null) // make sure the relation has no share
					{
						souceRelation.AddShareSoFixTreeForContact(contactId);
					}
				}
			}
			else
			{
				// include the activity's relation if not already done
				if (!syncList.ActivitiesRelations.ContainsKey(relation.Id))
				{
					AddActivityRelationSync(contactId, relation, true);
				}
			}

			// Is the activity a parent of a relation which was shared
			// to the contact
			Controller.InheritedActivitiesRelation[] relations = App.Controller.ActivitiesRelations.FindByParentIdSharedTo(activity.Id, contactId);
			// Besides the activity's own relation, relations that use it as parent, next peer or
			// first child are also sent. This lets the contact rebuild every link pointing at the
			// activity, not only its own position.
			if (relations != null && relations.Length > 0)
			{
				foreach (Controller.InheritedActivitiesRelation activitiesRelation in relations)
				{
					if (!syncList.ActivitiesRelations.ContainsKey(activitiesRelation.Id))
					{
						AddActivityRelationSync(contactId, activitiesRelation, true);
					}
				}
			}

			// Is the activity a next peer of a relation which was shared
			// to the contact
			Controller.InheritedActivitiesRelation nextPeer = App.Controller.ActivitiesRelations.FindByNextPeerIdSharedTo(activity.Id, contactId);
			if (nextPeer != null)
			{
				if (!syncList.ActivitiesRelations.ContainsKey(nextPeer.Id))
				{
					AddActivityRelationSync(contactId, nextPeer, true);
				}
			}
		
			// Is the activity a first child of a relation which was shared
			// to the contact
			Controller.InheritedActivitiesRelation firstChild = App.Controller.ActivitiesRelations.FindByFirstChildIdSharedTo(activity.Id, contactId);
			if (firstChild != null)
			{
				if (!syncList.ActivitiesRelations.ContainsKey(firstChild.Id))
				{
					AddActivityRelationSync(contactId, firstChild, true);
				}
			}
		
			// Are there other owned relations which were shared to the contact
			// where the activity is elsewhere? Have to redo the whole lot.
			Controller.InheritedActivitiesRelation[] ownedRelations = App.Controller.ActivitiesRelations.FindByOwnerSharedTo(App.Identity.Id, contactId);
			// Every relation owned by the current identity and shared to the contact is passed on
			// with the extra true argument. This happens without the ContainsKey check used above.
			foreach (Controller.InheritedActivitiesRelation activitiesRelation in ownedRelations)
			{
				// the parent node will take care of this after it's added
				AddActivityRelationSync(contactId, activitiesRelation, true, true);
			}			
		}
		#endregion

		#region Misc private methods

		/// <summary>
		/// Same as the full WriteRow with no extra attributes.
		/// </summary>
		private void WriteRow(XmlWriter xmlWriter, string elementName, DataRow row, Persistor.DbColumn[] columns)
		{
			WriteRow(xmlWriter, elementName, row, columns, null);
		}

		/// <param name="row">If the row is null, this method will just return</param>
		private void WriteRow(XmlWriter xmlWriter, string elementName, DataRow row, Persistor.DbColumn[] columns, string[][] extraAttributeValuePairs)
		{
			// Writes the row as one element named elementName in three steps. PublicId and
			// Attribute columns become attributes, then the extra name/value pairs are added as
			// attributes, then Element columns become child elements holding CDATA. XmlWriter
			// needs all attributes before any child content, which is why the columns are walked
			// twice. Columns with any other CommunicateAs value are not written, and a row that
			// Util.IsRowThere rejects writes nothing.
			try
			{
				if (!Util.IsRowThere(row))
				{
					return;
				}

				xmlWriter.WriteStartElement(elementName);

				foreach (Persistor.DbColumn column in columns)
				{
					// PublicId columns hold a local integer id that GetPublicId turns into a
					// public id for the receiver; DBNull becomes an empty attribute.
					if (column.CommunicateAs == Persistor.CommunicateTypes.PublicId)
					{
						string contactValue = "";
						if (row[column.Name] == DBNull.Value)
						{
							contactValue = "";
						}
						else
						{
							contactValue =
								App.Controller.Comms.GetPublicId((int) row[column.Name], true);
						}
						xmlWriter.WriteAttributeString(column.Name, contactValue);
					}
					else if (column.CommunicateAs == Persistor.CommunicateTypes.Attribute)
					{
						// Time and TimeStamp values go through XmlConvert, which gives a
						// culture-independent XML Schema date-time. A value whose ToString is
						// empty, such as DBNull, becomes an empty attribute.
						if (column.Type == FirebirdSql.Data.FirebirdClient.FbDbType.Time
							||
							column.Type == FirebirdSql.Data.FirebirdClient.FbDbType.TimeStamp
							)
						{
							if (row[column.Name].ToString() != "")
							{
								xmlWriter.WriteAttributeString(
									column.Name,
									XmlConvert.ToString((DateTime) row[column.Name])
									);
							}
							else
							{
								xmlWriter.WriteAttributeString(column.Name, "");
							}
						}
						else
						{
							// Any other type is written with ToString, so DBNull also ends up as
							// an empty string.
							xmlWriter.WriteAttributeString(column.Name, row[column.Name].ToString());
						}
					}
				}

				// So uh. This is kind of ugly code ;)
				#region Write extra attributes

				if (extraAttributeValuePairs != null)
				{
					int i=0;
					for (i=0; i<extraAttributeValuePairs.Length; i++)
					{
						// Each pair is { name, value }; an inner array shorter than two throws and
						// is traced and passed on by the catch below.
						xmlWriter.WriteAttributeString(extraAttributeValuePairs[i][0], extraAttributeValuePairs[i][1]);
					}
				}
				
				#endregion

				foreach (Persistor.DbColumn column in columns)
				{
					if (column.CommunicateAs == Persistor.CommunicateTypes.Element)
					{
						// A CDATA section cannot contain this sequence, so values holding it are
						// split below.
						string cDataEnd = "]]>";

						xmlWriter.WriteStartElement(column.Name);
						string value = null;
						if (column.Type == FirebirdSql.Data.FirebirdClient.FbDbType.Time
							||
							column.Type == FirebirdSql.Data.FirebirdClient.FbDbType.TimeStamp
							)
						{
							// As in the attribute branch, a DBNull time becomes an empty value
							// instead of a failed cast.
							if (row[column.Name] == DBNull.Value)
							{
								value = "";
							}
							else
							{
								value = XmlConvert.ToString((DateTime) row[column.Name]);
							}
						}
						else
						{
							// Replace any \0 with {null char}. The {null char} thing (the text between
							// { and }) might collide with user data, but it's not serious since it's only those
							// two reserved characters we need to filter.
							value = row[column.Name].ToString().Replace("\0", "{null char}");
						}

						// Replace any occurence of "]]>" with "]]>]]><![CDATA["
						// So we can write it in smaller chunks
						if (value.IndexOf(cDataEnd) == -1)
						{
							xmlWriter.WriteCData(value);
						}
						else
						{
							// Each cut keeps the first two characters of the match in one section
							// and starts the next with the rest. For example, "a]]>b" has i = 1,
							// so "a]]" is written and value becomes ">b". No match remains, so
							// ">b" is written too, and a parser joins the two sections back into
							// "a]]>b".
							int i = value.IndexOf(cDataEnd);
							while (i != -1)
							{
								xmlWriter.WriteCData(value.Substring(0, i+2));
								value = value.Substring(i+2);
								i = value.IndexOf(cDataEnd);
							}
							xmlWriter.WriteCData(value);
						}

						xmlWriter.WriteEndElement();
					}
				}
				// Closes the row element. Each child element was closed inside the loop.
				xmlWriter.WriteEndElement();
			}
			catch (Exception ex)
			{
				// Any failure is traced and passed on, so the caller does not send a half-written
				// document.
				Trace.WriteLineIf(App.TraceSwitch.TraceError, String.Format("Error in Communicator.WriteRow(), row = {0} columns = {1}: {2}", row, columns, ex.Message));
				throw;
			}
		}
		#endregion

		/// <summary>
		/// Queues QueueableFixRelationRequest with FixRelationRequestCallback in its callback
		/// state. The single true parameter satisfies the count check, and onlyOne is passed
		/// straight to EnqueueAction.
		/// </summary>
		internal void EnqueueFixRelationRequest(bool onlyOne)
		{
			App.MainForm.EnqueueAction(
				new QueueableAction(QueueableFixRelationRequest),
				new UICallbackState(new AsyncCallback(FixRelationRequestCallback)),
				new object[] {true},
				onlyOne
				);
		}

		private bool QueueableFixRelationRequest(UICallbackState cbState, params object[] prms)
		{
			// Without a validated identity or a working connection there is nothing to send, so
			// the action reports itself finished. Each Queueable method here starts with this
			// check.
			if (!App.Identity.Validated || !App.ConnectionOK)
			{
				return true;
			}
			
			// Exactly one parameter is required, and it is cast to bool. Both checks sit outside
			// the try, so their exceptions reach the caller instead of ProcessSyncException.
			if (prms.Length != 1)
			{
				throw new ArgumentException("Invalid number and/or type of parameters to QueueableFixRelations.", "prms");
			}

			bool dummy = (bool) prms[0];

			try
			{
				Cursor.Current = Cursors.WaitCursor;
				App.StatusBarData.StatusBarMessage = "Requesting updated tree...";
				Application.DoEvents();
				Hashtable messageList = new Hashtable();

				// key = contactPubId, value = contents
				messageList = BuildFixRelationRequestMessages(messageList);

				foreach (DictionaryEntry entry in messageList)
				{
					Solnotec.AccompliceService.ReturnValues rv = accompliceService.RequestFixRelation(
						App.Identity.PublicId,
						App.Identity.Token,
						Settings.FullVersion,
						entry.Key.ToString(),
						entry.Value.ToString()
						);

					// Requests are sent synchronously, one per contact public id. On OK or
					// RecipientClientVersionTooOld, a further fix request for that contact is
					// postponed. A public id with no local contact is traced as an error, and
					// other return codes are passed over.
					if (rv.returnCode == Solnotec.AccompliceService.ReturnCode.RecipientClientVersionTooOld
						|| rv.returnCode == Solnotec.AccompliceService.ReturnCode.OK)
					{
						int contactId = App.Controller.Comms.GetLocalId(entry.Key.ToString());
						if (contactId != Controller.NULLID)
						{
							App.Controller.PostponeAddRelationFixRequest(contactId, 1);
						}
						else
						{
							Trace.WriteLineIf(App.TraceSwitch.TraceError, "Received QueueableFixRelations error: " + rv.returnCode.ToString(), "TRACE");
						}
					}
				}
				return true;
			}
			catch (Exception ex)
			{
				// Errors go to ProcessSyncException and the method still returns true. The finally
				// block restores the cursor and status bar on both paths.
				ProcessSyncException(ex);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
				App.StatusBarData.StatusBarMessage = string.Empty;
			}

			return true;
		}

		/// <summary>
		/// Completes a RequestFixRelation call. If ProcessUserReturnValues accepts the result, a
		/// fix request is postponed for each contact from GetRelationBrokenContactList. SOAP faults
		/// set a ServerError line status, while web and other failures set LineError, and all of
		/// them are traced. The outer finally resumes auto-persist even if SuspendAutoPersist
		/// itself threw.
		/// </summary>
		private void FixRelationRequestCallback(IAsyncResult ar)
		{
			try
			{
				try
				{
					App.Controller.SuspendAutoPersist();

					Trace.WriteLineIf(App.TraceSwitch.TraceVerbose, "Received FixRelationRequestCallback", "TRACE");

					if (ProcessUserReturnValues(accompliceService.EndRequestFixRelation(ar), true))
					{
						string[] contacts = App.Controller.GetRelationBrokenContactList();
						foreach (string id in contacts)
						{
							App.Controller.PostponeAddRelationFixRequest(id, 1);
						}
					}
				}
				catch (System.Web.Services.Protocols.SoapException e)
				{
					LineStatus status = LineStatus.ServerError;
					string message = e.Message;
					Trace.WriteLineIf(App.TraceSwitch.TraceError, Util.GetAllExceptionMessages(e), "SERVER COMMUNICATION");
					App.StatusBarData.SetLineStatus(status, message);
				}
				catch (WebException e)
				{
					LineStatus status = LineStatus.LineError;
					string message = e.Message;
					Trace.WriteLineIf(App.TraceSwitch.TraceError, Util.GetAllExceptionMessages(e), "WEB COMMUNICATION");
					App.StatusBarData.SetLineStatus(status, message);
				}
				catch (Exception ex)
				{
					LineStatus status = LineStatus.LineError;
					string message = ex.Message;
					Trace.WriteLineIf(App.TraceSwitch.TraceError, Util.GetAllExceptionMessages(ex), "EXCEPTION");
					App.StatusBarData.SetLineStatus(status, message);
				}
			}
			finally
			{
				App.Controller.ResumeAutoPersist();
			}
		}

		#region Request missing activities

		/// <summary>
		/// Same queueing pattern, but the UICallbackState carries no callback, because
		/// QueueableFixActivitiesRequest sends its messages synchronously.
		/// </summary>
		internal void EnqueueFixActivitiesRequest(bool onlyOne)
		{
			App.MainForm.EnqueueAction(
				new QueueableAction(QueueableFixActivitiesRequest),
				new UICallbackState(),
				new object[] {true},
				onlyOne
				);
		}

		private bool QueueableFixActivitiesRequest(UICallbackState cbState, params object[] prms)
		{
			if (!App.Identity.Validated || !App.ConnectionOK)
			{
				return true;
			}
			
			if (prms.Length != 1)
			{
				throw new ArgumentException("Invalid number and/or type of parameters to QueueableFixActivitiesRequest.", "prms");
			}

			bool dummy = (bool) prms[0];

			try
			{
				Cursor.Current = Cursors.WaitCursor;
				App.StatusBarData.StatusBarMessage = "Requesting missing activities from sharers...";
				Application.DoEvents();
				Hashtable messageList = new Hashtable();

				// key = contactPubId, value = contents
				messageList = BuildFixActivityRequestMessages();

				// Messages are sent one contact at a time, and each return value goes to
				// ProcessReturnValues. An exception stops the remaining sends and is handed to
				// ProcessSyncException.
				foreach (DictionaryEntry entry in messageList)
				{
					SyncLog(App.TraceSwitch.TraceInfo, "Sending activity request message to server for contact '" + entry.Key + "'");
					string receiverPublicId = entry.Key.ToString();
					string xmlMessage = entry.Value.ToString();

					ProcessReturnValues(accompliceService.ClientOutboundMessage1(
						App.Identity.Token,
						App.Identity.PublicId,
						receiverPublicId,
						xmlMessage
						)
					);
				}
				return true;
			}
			catch (Exception ex)
			{
				ProcessSyncException(ex);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
				App.StatusBarData.StatusBarMessage = string.Empty;
			}

			return true;
		}

		#endregion

		#region Send activities

		/// <summary>
		/// Queues QueueableFixActivitiesResponse with FixActivitiesResponseCallback as its
		/// callback.
		/// </summary>
		internal void EnqueueFixActivitiesResponse(bool onlyOne)
		{
			App.MainForm.EnqueueAction(
				new QueueableAction(QueueableFixActivitiesResponse),
				new UICallbackState(new AsyncCallback(FixActivitiesResponseCallback)),
				new object[] {true},
				onlyOne
				);
		}

		private bool QueueableFixActivitiesResponse(UICallbackState cbState, params object[] prms)
		{
			if (!App.Identity.Validated || !App.ConnectionOK)
			{
				return true;
			}
			
			if (prms.Length != 1)
			{
				throw new ArgumentException("Invalid number and/or type of parameters to QueueableFixActivitiesResponse.", "prms");
			}

			// The single parameter is passed on as the first argument of dlgtSendMessages.
			bool waitDone = (bool)prms[0];

			try
			{
				Cursor.Current = Cursors.WaitCursor;

				App.StatusBarData.StatusBarMessage = "Resending activities to synchronize trees...";
				Application.DoEvents();
				Hashtable messageList = new Hashtable();

				// key = contactPubId, value = contents
				messageList = BuildFixActivityResponseMessages();

				// Only when there is at least one message is the send delegate started
				// asynchronously. Its completion is marshalled to the UI thread with cbState, and
				// the method returns false. With no messages, or after an exception, it returns
				// true.
				if (messageList.Count > 0)
				{
					dlgtSendMessages.BeginInvoke(
						waitDone,
						new AsyncCallback(App.MainForm.MarshalToUIThread),
						cbState
						);
					return false;
				}
			}
			catch (Exception ex)
			{
				ProcessSyncException(ex);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
				App.StatusBarData.StatusBarMessage = string.Empty;
			}

			return true;
		}

		/// <summary>
		/// Completes the outbound send. If ProcessUserReturnValues accepts the result, the rows
		/// others need are cleared. Then the status message is cleared and syncLists is set to
		/// null, but only when no exception was thrown first. Failures set the line status and are
		/// traced as in FixRelationRequestCallback.
		/// </summary>
		private void FixActivitiesResponseCallback(IAsyncResult ar)
		{
			try
			{
				try
				{
					App.Controller.SuspendAutoPersist();

					Trace.WriteLineIf(App.TraceSwitch.TraceVerbose, "Received FixActivitiesResponseCallback", "TRACE");

					if (ProcessUserReturnValues(accompliceService.EndClientOutboundMessage1(ar), true))
					{
						App.Controller.MissingRows.ClearOthersNeedsRows();
					}
					App.StatusBarData.StatusBarMessage = string.Empty;
					syncLists = null;
				}
				catch (System.Web.Services.Protocols.SoapException e)
				{
					LineStatus status = LineStatus.ServerError;
					string message = e.Message;
					Trace.WriteLineIf(App.TraceSwitch.TraceError, Util.GetAllExceptionMessages(e), "SERVER COMMUNICATION");
					App.StatusBarData.SetLineStatus(status, message);
				}
				catch (WebException e)
				{
					LineStatus status = LineStatus.LineError;
					string message = e.Message;
					Trace.WriteLineIf(App.TraceSwitch.TraceError, Util.GetAllExceptionMessages(e), "WEB COMMUNICATION");
					App.StatusBarData.SetLineStatus(status, message);
				}
				catch (Exception ex)
				{
					LineStatus status = LineStatus.LineError;
					string message = ex.Message;
					Trace.WriteLineIf(App.TraceSwitch.TraceError, Util.GetAllExceptionMessages(ex), "EXCEPTION");
					App.StatusBarData.SetLineStatus(status, message);
				}
			}
			finally
			{
				App.Controller.ResumeAutoPersist();
			}
		}
		#endregion

		#region Sync in new version
		/// <summary>
		/// Passes null parameters, since QueueableSyncIn does not read prms.
		/// </summary>
		internal void EnqueueSyncIn(bool onlyOne)
		{
			App.MainForm.EnqueueAction(new QueueableAction(QueueableSyncIn), new UICallbackState(new AsyncCallback(SyncInCallback)), null, onlyOne);
		}

		private bool QueueableSyncIn(UICallbackState cbState, params object[] prms)
		{
			if (!App.Identity.Validated || !App.ConnectionOK)
			{
				return true;
			}
			try
			{
				App.StatusBarData.StatusBarMessage = "Receiving messages...";
					
				// Starts fetching all inbound messages. The result is marshalled to the UI thread
				// with cbState, so SyncInCallback handles it, and false is returned. There is no
				// finally block, so on failure the status message is cleared in the catch.
				accompliceService.BeginGetAllInboundMessages1(App.Identity.Token, 
					App.Identity.PublicId, 
					new AsyncCallback(App.MainForm.MarshalToUIThread),
					cbState);
				return false;
			}
			catch (Exception ex)
			{
				ProcessSyncException(ex);
				App.StatusBarData.StatusBarMessage = string.Empty;
				return true;
			}
		}
		#endregion
	}
}
