/*
 * Applies incoming sync rows that link activity bases to notes, and drives the user-account calls
 * to the web service: registration, name changes, e-mail add, delete and verify, server logging
 * and contact lookups. FillRow copies XML row values into DataRows, turning public ids into local
 * ids through App.Controller.Comms and allocating new local ids where none is known. Each of the
 * register, name change, delete, add and verify operations comes in three parts. An Enqueue method
 * checks identity and login state and queues a Queueable method on the main form. That method
 * re-checks state and starts a Begin call whose reply is marshalled to the UI thread and handled
 * by the matching Callback. Callbacks pass the ReturnValues to ProcessUserReturnValues and show
 * SOAP and web failures on the status bar, while the shared flags stopReportWebFails and doPop407
 * limit repeated tracing and proxy prompts.
 */
using System;
using System.Data;
using System.Web;
using System.Net;
using System.Xml;
using System.Security.Cryptography;
using System.Collections;
using System.Diagnostics;
using System.Windows.Forms;

using FirebirdSql.Data.FirebirdClient;

using Solnotec.AccompliceService;
using System.Globalization;

namespace Solnotec
{
	public partial class Communicator
	{
		/// <summary>
		/// Creates local link rows between activity bases and notes from the activitiesNotes
		/// section of an incoming sync document. A row is created only when both the base and the
		/// note already exist locally, looked up by public id, and no link for that local base id
		/// and note id pair exists yet. Rows naming a missing base or note are logged as warnings
		/// and skipped. The whole loop shares one try block, so an exception on one row stops the
		/// remaining rows and goes to ProcessSyncException.
		/// </summary>
		private void ProcessIncomingActivitiesNotes(int senderId, XmlDocument doc)
		{
			try
			{SyncLog(App.TraceSwitch.TraceInfo, "ProcessIncomingActivitiesNotes start");
				// Only the first activitiesNotes element is read, and each of its child nodes is
				// one link row. If the document has no such element, the indexer yields null and
				// the foreach throws, which ends in ProcessSyncException.
				XmlNode activitiesNotesSection = doc.GetElementsByTagName("activitiesNotes")[0];
				foreach (XmlNode row in activitiesNotesSection)
				{
					string baseGuid = row.Attributes["ActivityBaseId"].Value;
					// Local ids are resolved before the existence checks, but they are used only
					// for the duplicate lookup once both rows are known to exist.
					int baseId = App.Controller.Comms.GetLocalId(baseGuid);

					string noteGuid = row.Attributes["NoteId"].Value;
					int noteId = App.Controller.Comms.GetLocalId(noteGuid);

					// The link's own public id, which is passed to AddActivitiesNotesLink so the
					// new row is registered under it.
					string anGuid = row.Attributes[idField].Value;
					SyncLog(App.TraceSwitch.TraceInfo, string.Format("Processing activities note {0}, base {1}, note {2}", anGuid, baseGuid, noteGuid));

					if(App.Controller.ActivityBases.FindByPublicId(baseGuid) == null)
					{
						SyncLog(App.TraceSwitch.TraceWarning, string.Format("SyncIn warning: no base ({0}) found for AN ({1}) we are trying to create ", baseGuid, anGuid));
					}
					else if(App.Controller.Notes.FindByPublicId(noteGuid) == null)
					{
						SyncLog(App.TraceSwitch.TraceWarning, string.Format("SyncIn warning: no note ({0}) found for AN ({1}) we are trying to create ", noteGuid, anGuid));
					}
					else
					{
						Controller.InheritedActivitiesNotesLink liaisonRow = App.Controller.ActivitiesNotes.FindByActivityBaseIdNoteId(baseId, noteId);

						// An existing link for this base and note pair is left as it is; none of
						// its columns are updated from the XML.
						if(!Util.IsRowThere(liaisonRow))
						{
							// If the note, base are not found, then we've got a problem
							if( App.Controller.ActivityBases.FindByPublicId(baseGuid) != null
								&& App.Controller.Notes.FindByPublicId(noteGuid) != null)
							{
								liaisonRow = App.Controller.ActivitiesNotes.NewActivitiesNotesLink();
								// FillRow copies the listed columns from the XML row, translating
								// public id columns into local ids.
								FillRow(liaisonRow, row, Persistor.activitiesNotesColumns);
								App.Controller.ActivitiesNotes.AddActivitiesNotesLink(liaisonRow, anGuid);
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

		/// <summary>
		/// Reads one column's raw text from an XML row. PublicId and Attribute columns come from
		/// the attribute of the same name, and Element columns from the InnerText of the first
		/// descendant element with that name. Returns null for any other type and whenever the
		/// lookup fails, for example when a missing attribute or element throws inside the try.
		/// FillRow relies on this: null means the column was not sent and is left alone, while an
		/// empty string means it was sent empty.
		/// </summary>
		private string GetNodeValue(XmlNode rowNode, string columnName, Persistor.CommunicateTypes columnType)
		{
			try
			{
				if (columnType == Persistor.CommunicateTypes.PublicId)
				{
					return rowNode.Attributes[columnName].Value;
				}
				else if (columnType == Persistor.CommunicateTypes.Attribute)
				{
					return rowNode.Attributes[columnName].Value;
				}
				else if (columnType == Persistor.CommunicateTypes.Element)
				{
					// Uses the XPath descendant axis, so the element may be nested at any depth
					// below the row node; the first match in document order wins.
					return rowNode.SelectSingleNode("descendant::" + columnName).InnerText;
				}
				else
				{
					return null;
				}
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// Copies the listed columns from an XML row into a DataRow, using the older rules when
		/// messageVersion is null and the newer rules otherwise. Under both rules a null from
		/// GetNodeValue skips the column. A failure is traced for that column and the loop moves on
		/// to the next one. Non-empty values are written only when their string form differs from
		/// what the row holds.
		/// </summary>
		private void FillRow(DataRow row, XmlNode rowNode, Persistor.DbColumn[] columns)
		{
			string xmlValue;
			int id;
			object dbNullAs;
			// OLDER VERSION OF CLIENT - no provisions made for naming conventions
			if (messageVersion == null)
			{
			// Under the older rules, empty public ids are skipped rather than cleared, and
			// 32-character Char values are lowercased.
			foreach (Persistor.DbColumn column in columns)
			{
				try
				{
					if (column.CommunicateAs == Persistor.CommunicateTypes.PublicId)
					{
						xmlValue = GetNodeValue(rowNode, column.Name, column.CommunicateAs);
						// An empty public id leaves the current reference in the row unchanged
						// under these rules.
						if (xmlValue == null || xmlValue == "")
							continue;

						// Contact rows resolve ids through GetContactLocalId and every other row
						// type through GetLocalId. A result of NULLID means the public id has no
						// local mapping.
						id = row is Controller.InheritedContact? App.Controller.Comms.GetContactLocalId(xmlValue) : App.Controller.Comms.GetLocalId(xmlValue);
						if (id != Controller.NULLID)
							row[column.Name] = id;
						else if (!column.IsPrimaryKey)
						{
							// We don't already have it, its not a primary key
							id = App.Controller.ids.GetNewId(column.TableType);
							// For an unmapped column that is not a primary key, a fresh local id
							// is allocated for the column's table type, and EnsurePublicId ties
							// the public id to it. An unmapped primary-key column is left
							// untouched.
							row[column.Name] = id;
							App.Controller.Comms.EnsurePublicId(xmlValue, id);
						}
					}
					else
					{
						xmlValue = GetNodeValue(rowNode, column.Name, column.CommunicateAs);
						if (xmlValue == null)
							continue;

						Trace.WriteLineIf(App.TraceSwitch.TraceVerbose, string.Format("{0} is {1}", column.Name, xmlValue));
						if (xmlValue == "")
						{
                            // Empty text becomes DBNull where the column allows nulls; otherwise
                            // the empty string itself is stored.
                            if (row.Table.Columns[column.Name].AllowDBNull)
                            {
                                dbNullAs = DBNull.Value;
                            }
                            else
                            {
                                dbNullAs = xmlValue;
                            }
							if (row[column.Name] != dbNullAs)
							row[column.Name] = dbNullAs;
						}
						else
						{
							// Char(32) values are lowercased with the invariant culture, for
							// example "ABC..." becomes "abc...", so a difference in case alone
							// does not count as a change in the comparison below.
							if (column.Type == FbDbType.Char && column.Length == 32)
								xmlValue = xmlValue.ToLower(CultureInfo.InvariantCulture);
							// Compared as strings, so a row that already holds the same text is
							// not assigned again.
							if (row[column.Name].ToString() != xmlValue)
								row[column.Name] = xmlValue;
						}
					}
				}
				catch(Exception e)
				{
					// The failing column is traced and skipped, and the remaining columns are
					// still processed.
					Trace.WriteLineIf(App.TraceSwitch.TraceError, string.Format("Problem with {0}: {1}", column.Name, e.Message));
				}
			}
			}
			// NEWER VERSION OF CLIENT - with naming conventions - proceed cautiously
			else
			{
			// Under the newer rules, an empty public id clears the column instead of being
			// skipped, and time columns are compared as DateTime values rather than as text.
			// Char(32) values are not lowercased here.
			foreach (Persistor.DbColumn column in columns)
			{
				try
				{
					if (column.CommunicateAs == Persistor.CommunicateTypes.PublicId)
					{
						xmlValue = GetNodeValue(rowNode, column.Name, column.CommunicateAs);
						if (xmlValue == null)
							continue;

						if (xmlValue == "")
						{
                            // Handles empty text the same way as other columns: DBNull if the
                            // column allows it, otherwise the empty string.
                            if (row.Table.Columns[column.Name].AllowDBNull)
                            {
                                dbNullAs = DBNull.Value;
                            }
                            else
                            {
                                dbNullAs = xmlValue;
                            }
							if (row[column.Name] != dbNullAs)
															row[column.Name] = dbNullAs;
						}
						else
						{
							// Non-empty public ids are resolved exactly as under the older rules,
							// including allocating a new id for an unmapped column that is not a
							// primary key.
							id = row is Controller.InheritedContact? App.Controller.Comms.GetContactLocalId(xmlValue) : App.Controller.Comms.GetLocalId(xmlValue);
							if (id != Controller.NULLID)
								row[column.Name] = id;
							else if (!column.IsPrimaryKey)
							{
								// We don't already have it, its not a primary key
								id = App.Controller.ids.GetNewId(column.TableType);
								row[column.Name] = id;
								App.Controller.Comms.EnsurePublicId(xmlValue, id);
							}
						}
					}
					else
					{
						xmlValue = GetNodeValue(rowNode, column.Name, column.CommunicateAs);
						if (xmlValue == null)
							continue;

						Trace.WriteLineIf(App.TraceSwitch.TraceVerbose, string.Format("{0} is {1}", column.Name, xmlValue));
						if (xmlValue == "")
						{
                            if (row.Table.Columns[column.Name].AllowDBNull)
                            {
                                dbNullAs = DBNull.Value;
                            }
                            else
                            {
                                dbNullAs = xmlValue;
                            }
							if (row[column.Name] != dbNullAs)
							row[column.Name] = dbNullAs;
						}
						else
						{
							// TimeStamp and Time values arrive in XML date format. XmlConvert
							// parses them, and the value is written as the DateTime's ToString()
							// text.
							if(column.Type == FbDbType.TimeStamp || column.Type == FbDbType.Time) // date time or time column
							{
								string current = row[column.Name].ToString();
								DateTime incoming = XmlConvert.ToDateTime(xmlValue);
								// DBNull.ToString() gives an empty string, so a cell that
								// currently holds no value is always overwritten.
								if(current.Length == 0)
								{
									row[column.Name] = incoming.ToString();
								}
								else
								{
									// Otherwise the cell's text is parsed back with DateTime.Parse
									// and compared by value, so the same moment written in a
									// different text format does not trigger a write. If parsing
									// fails, the catch below skips the column.
									if(incoming != DateTime.Parse(current.ToString()))
									    row[column.Name] = incoming.ToString();
								}
							}
							else if (row[column.Name].ToString() != xmlValue)
								row[column.Name] = xmlValue;
						}
					}
				}
				catch(Exception e)
				{
					Trace.WriteLineIf(App.TraceSwitch.TraceError, string.Format("Problem with {0}: {1}", column.Name, e.Message));
				}
			}
			}
		}

		/// <summary>
		/// Logs a client error under a newly generated id.
		/// </summary>
		public string LogAtServer(string message)
		{
			return LogAtServer(Controller.MakeGuid(), LogActionType.ClientError, message);
		}

		/// <summary>
		/// Logs the message with the given log type under a newly generated id.
		/// </summary>
		public string LogAtServer(LogActionType logType, string message)
		{
			return LogAtServer(Controller.MakeGuid(), logType, message);
		}

		/// <summary>
		/// Sends a log entry to the server without waiting for it. The Begin call gets no callback
		/// or state, so the result is never collected, and a returned logId means only that the
		/// request was started. Returns an empty string when the identity is not validated, the
		/// connection is down, or starting the call throws.
		/// </summary>
		public string LogAtServer(string logId, LogActionType logType, string message)
		{
			//for non-logged in users we do nothing
			if(!App.Identity.Validated || !App.ConnectionOK)
				return string.Empty;

			try
			{
				accompliceService.BeginLogClientError2(App.Identity.Token, App.Identity.PublicId, message, logId, logType, null, null); //no synchronous for now
			}
			catch(Exception e)
			{
				Trace.WriteLineIf(App.TraceSwitch.TraceError, "Error: Communicator.LogAtServer has error " + e.Message);
				return string.Empty;
			}
			return logId;
		}
		/// <summary>
		/// Registers the local identity with the server synchronously. It sends every e-mail
		/// address of the identity contact with its code, plus the first and last names, alias,
		/// version and affiliate code. It does nothing when the server cannot be reached, the
		/// identity is already registered, or syncInit is not signalled within waitSyncTimeout. The
		/// reply updates the identity, and a logon is queued when ProcessUserReturnValues returns
		/// true. SOAP and web errors are traced only once until a later success clears
		/// stopReportWebFails.
		/// </summary>
		public void RegisterUser()
		{
			try
			{
				if (!_CanTalkToServer) 
					return;
				if (App.Identity.Registered)
					return;

				// Don't attempt to communicate with the server until the server
				// initialization has succeeded
				if (!syncInit.WaitOne(waitSyncTimeout, false))
					return;

				// Get all the e-mail and codes from the identity contact
				Controller.InheritedEmail[] identityEmails;
				string[] emails;
				string[] codes;
				// emails and codes are parallel arrays: index i of each holds the address and code
				// of the same e-mail row.
				identityEmails = App.Identity.Contact.GetEmailsRows();
				emails = new string[identityEmails.Length];
				codes = new string[identityEmails.Length];
				for(int i = 0; i < identityEmails.Length; i++)
				{
					emails[i] = identityEmails[i].Email;
					codes[i] = identityEmails[i].Code;
				}

				ReturnValues retVals = accompliceService.RegisterUser3(
					App.Identity.Token,
					App.Identity.PublicId,
					emails, // Email,
					codes,
					App.Identity.FirstName,
					App.Identity.LastName,
					App.Identity.Alias,
					Settings.FullVersion, Settings.AffiliateCode);

				// Auto-persist is suspended while the return values update local data; the finally
				// block resumes it.
				App.Controller.SuspendAutoPersist();

				// local identity is updated based on the return values
				if (ProcessUserReturnValues(retVals, true))
				{
					this.EnqueueLogon(true);
				}
				// A completed call re-enables tracing for the next server or line failure.
				stopReportWebFails = false;
	
			}
			catch (System.Web.Services.Protocols.SoapException soape)
			{
				LineStatus status = LineStatus.ServerError;
				string message = soape.Message;
				if(!stopReportWebFails)
					Trace.WriteLineIf(App.TraceSwitch.TraceError, Util.GetAllExceptionMessages(soape), "SERVER COMMUNICATION");
				// After the first reported server or line failure, further traces are suppressed,
				// but the status bar is still updated each time.
				stopReportWebFails = true;
				App.StatusBarData.SetLineStatus(status, message);
			}
			catch (WebException e)
			{
				LineStatus status = LineStatus.LineError;
				string message = e.Message;
				if(!stopReportWebFails)
					Trace.WriteLineIf(App.TraceSwitch.TraceError, Util.GetAllExceptionMessages(e), "WEB COMMUNICATION");
				stopReportWebFails = true;
				App.StatusBarData.SetLineStatus(status, message);
			}
			catch (Exception e)
			{
				LineStatus status = LineStatus.LineError;
				string message = e.Message;
				// Other exceptions are always traced, regardless of stopReportWebFails.
				Trace.WriteLineIf(App.TraceSwitch.TraceError, Util.GetAllExceptionMessages(e), "EXCEPTION");
				App.StatusBarData.SetLineStatus(status, message);
			}
			finally
			{
				App.Controller.ResumeAutoPersist();
			}
		}
		/// <summary>
		/// Queues the asynchronous registration unless the identity is already registered.
		/// QueueableRegisterUser starts the call and RegisterUserCallback handles the reply.
		/// </summary>
		public void EnqueueRegisterUser()
		{
			if (App.Identity.Registered)
				return;
			App.MainForm.EnqueueAction(new QueueableAction(QueueableRegisterUser), new UICallbackState(new AsyncCallback(RegisterUserCallback)), null, true);
		}
		/// <summary>
		/// Queued step of the asynchronous registration. It re-checks RegisterUser's conditions at
		/// run time, since they can change between enqueue and execution, and builds the same
		/// parallel email and code arrays. Returns false only after BeginRegisterUser3 has started,
		/// with the reply routed through MarshalToUIThread and callbackState. Every path that
		/// starts no request, including a failure, returns true.
		/// </summary>
		bool QueueableRegisterUser(UICallbackState callbackState, params object[] prms)
		{
			try
			{
				if (!_CanTalkToServer)
					return true;
				if (App.Identity.Registered)
					return true;

				// Don't attempt to communicate with the server until the server
				// initialization has succeeded
				if (!syncInit.WaitOne(waitSyncTimeout, false))
					return true;

				// Get all the e-mail and codes from the identity contact
				Controller.InheritedEmail[] identityEmails;
				string[] emails;
				string[] codes;
				identityEmails = App.Identity.Contact.GetEmailsRows();
				emails = new string[identityEmails.Length];
				codes = new string[identityEmails.Length];
				for(int i = 0; i < identityEmails.Length; i++)
				{
					emails[i] = identityEmails[i].Email;
					codes[i] = identityEmails[i].Code;
				}

				accompliceService.BeginRegisterUser3(
					App.Identity.Token,
					App.Identity.PublicId,
					emails, // Email,
					codes,
					App.Identity.FirstName,
					App.Identity.LastName,
					App.Identity.Alias,
					Settings.FullVersion, Settings.AffiliateCode,
					new AsyncCallback(App.MainForm.MarshalToUIThread),
					callbackState);
                return false;
			}
			catch (Exception e)
			{
				App.StatusBarData.SetLineStatus(LineStatus.LineError, e.Message);
				Trace.WriteLineIf(App.TraceSwitch.TraceError, Util.GetAllExceptionMessages(e), "EXCEPTION");
                return true;
			}
		}
		/// <summary>
		/// Completes the asynchronous registration on the UI thread and applies the reply as
		/// RegisterUser does, queueing a logon when ProcessUserReturnValues returns true.
		/// Auto-persist is suspended before EndRegisterUser3 is called, and the finally block
		/// resumes it even when the End call throws.
		/// </summary>
		void RegisterUserCallback(IAsyncResult ar)
		{
			try
			{
				App.Controller.SuspendAutoPersist();
				Trace.WriteLineIf(App.TraceSwitch.TraceVerbose, "Received RegisterUserCallback", "TRACE");
				ReturnValues retVals = accompliceService.EndRegisterUser3(ar);
				// local identity is updated based on the return values
				if(ProcessUserReturnValues(retVals, true))
				{
					this.EnqueueLogon(true);
				}
				stopReportWebFails = false;
			}
			catch (System.Web.Services.Protocols.SoapException soape)
			{
				LineStatus status = LineStatus.ServerError;
				string message = soape.Message;
				if(!stopReportWebFails)
					Trace.WriteLineIf(App.TraceSwitch.TraceError, Util.GetAllExceptionMessages(soape), "SERVER COMMUNICATION");
				stopReportWebFails = true;
				App.StatusBarData.SetLineStatus(status, message);
			}
			catch (WebException e)
			{
				LineStatus status = LineStatus.LineError;
				string message = e.Message;
				if(!stopReportWebFails)
					Trace.WriteLineIf(App.TraceSwitch.TraceError, Util.GetAllExceptionMessages(e), "WEB COMMUNICATION");
		
				// Because this is a user interface error we want to allow it to be reported on every attempt until it works
				if(e.InnerException != null && e.InnerException.Message.IndexOf("(407)") > -1 && doPop407)
				{
					doPop407 = false;
					MessageBox.Show(App.MainForm, 
						"Please enter your user credentials for the proxy server at the bottom of the next form. If you do not know them, contact your system administrator.",
						"Error", 
						MessageBoxButtons.OK,
						MessageBoxIcon.Error);
					using (UserPreferencesFrm preferences = new UserPreferencesFrm(UserPreferencesFrm.Page.Connection))
					{
						preferences.UseProxyCredentials = true;
						preferences.ShowDialog(App.MainForm);
					}
					doPop407 = true;
				}
				else
				{
					// Any other web failure suppresses further traces until a call succeeds.
					this.stopReportWebFails = true;
				}

				App.StatusBarData.SetLineStatus(status, message);
			}
			catch (Exception e)
			{
				LineStatus status = LineStatus.LineError;
				string message = e.Message;
				Trace.WriteLineIf(App.TraceSwitch.TraceError, Util.GetAllExceptionMessages(e), "EXCEPTION");
				App.StatusBarData.SetLineStatus(status, message);
			}
			finally
			{
				App.Controller.ResumeAutoPersist();
			}
		}
		/// <summary>
		/// Queues a name update to the server when the identity is flagged with HasToChangeNames.
		/// An unregistered identity just has the flag cleared. When the identity is not logged in,
		/// the flag is kept and nothing is queued, so a later call can still send the update.
		/// </summary>
		public void EnqueueChangeUserNames()
		{
			if (App.Identity.HasToChangeNames)
			{
				//this can happen for non-registered clients. if this happens, we do nothing at all and return
				if(!App.Identity.Registered)
				{
					App.Identity.HasToChangeNames = false;
					return;
				}
				if (_LoggedIn)
				{
					App.MainForm.EnqueueAction(new QueueableAction(QueueableChangeUserNames), new UICallbackState(new AsyncCallback(ChangeUserNamesCallback)), null, true);
				}
			}
		}
		/// <summary>
		/// Re-checks registration and the flag at run time and clears the flag if either check
		/// fails. Returns false only once BeginConfigureUser has started; the reply goes to
		/// ChangeUserNamesCallback.
		/// </summary>
		bool QueueableChangeUserNames(UICallbackState callbackState, params object[] prms)
		{
			try
			{
				if (!_CanTalkToServer)
					return true;

				if (!App.Identity.Registered || !App.Identity.HasToChangeNames)
				{
					App.Identity.HasToChangeNames = false;
					return true;
				}
				accompliceService.BeginConfigureUser(
					App.Identity.Token,
					App.Identity.PublicId,
					App.Identity.FirstName,
					App.Identity.LastName,
					App.Identity.Alias,
					Settings.FullVersion,
					new AsyncCallback(App.MainForm.MarshalToUIThread),
					callbackState);
				return false;
			}
			catch (Exception e)
			{
				App.StatusBarData.SetLineStatus(LineStatus.LineError, e.Message);
				Trace.WriteLineIf(App.TraceSwitch.TraceError, Util.GetAllExceptionMessages(e), "EXCEPTION");
				return true;
			}
		}
		/// <summary>
		/// Clears HasToChangeNames only when ProcessUserReturnValues accepts the reply. On a
		/// rejected reply or any exception the flag stays set, so the update can be queued again.
		/// Unlike in registration, errors here are always traced.
		/// </summary>
		void ChangeUserNamesCallback(IAsyncResult ar)
		{
			try
			{
				Trace.WriteLineIf(App.TraceSwitch.TraceVerbose, "Received ChangeUserNamesCallback", "TRACE");
				ReturnValues retVals = accompliceService.EndConfigureUser(ar);
				if (ProcessUserReturnValues(retVals, false))
				{
					App.Identity.HasToChangeNames = false;
				}
			}
			catch (System.Web.Services.Protocols.SoapException soape)
			{
				LineStatus status = LineStatus.ServerError;
				string message = soape.Message;
				Trace.WriteLineIf(App.TraceSwitch.TraceError, Util.GetAllExceptionMessages(soape), "SERVER COMMUNICATION");
				App.StatusBarData.SetLineStatus(status, message);
			}
			catch (WebException e)
			{
				LineStatus status = LineStatus.LineError;
				string message = e.Message;
				Trace.WriteLineIf(App.TraceSwitch.TraceError, Util.GetAllExceptionMessages(e), "WEB COMMUNICATION");
				App.StatusBarData.SetLineStatus(status, message);
			}
			catch (Exception e)
			{
				LineStatus status = LineStatus.LineError;
				string message = e.Message;
				Trace.WriteLineIf(App.TraceSwitch.TraceError, Util.GetAllExceptionMessages(e), "EXCEPTION");
				App.StatusBarData.SetLineStatus(status, message);
			}
		}
		/// <summary>
		/// Queues deletion on the server of the identity's e-mail rows whose status is Deleted. It
		/// throws when the deletions would leave no address: with 2 e-mail rows and 2 marked
		/// Deleted it throws, while with 3 rows and 2 marked Deleted it proceeds. Returns without
		/// queueing when the identity is unregistered or not logged in, or when no row is marked.
		/// </summary>
		public void EnqueueDeleteEmails()
		{
			if(!App.Identity.Registered || !_LoggedIn)
				return;

			// A DataTable.Select filter built from the numeric Deleted status and the identity's
			// id.
			Controller.InheritedEmail[] toDelete = (Controller.InheritedEmail[]) App.Controller.Emails.Select("Status=" + (byte) Controller.EmailStatus.Deleted + " AND ContactId=" + App.Identity.Id);
			if(toDelete.Length == 0)
				return;

			// Check there are enough e-mail addresses left. We need at least one!
			Controller.InheritedEmail[] identityEmails = App.Identity.Contact.GetEmailsRows();
			if(identityEmails.Length <= toDelete.Length)
				throw new Exception("Cannot delete all e-mail addresses. The verified Accomplice user must have at least one verified e-mail address.");

			if(!App.Identity.Registered)
			{
				foreach (Controller.InheritedEmail email in toDelete)
				{
					email.Delete();
				}
				return;
			}

			App.MainForm.EnqueueAction(new QueueableAction(QueueableDeleteEmails), new UICallbackState(new AsyncCallback(DeleteEmailsCallback)), null, true);
		}
		/// <summary>
		/// Queued step of the deletion, which reselects the Deleted rows at run time. For an
		/// unregistered identity the rows are deleted locally without contacting the server.
		/// Otherwise their addresses are sent with BeginDeleteEmails and false is returned; every
		/// other path returns true.
		/// </summary>
		bool QueueableDeleteEmails(UICallbackState callbackState, params object[] prms)
		{
			try
			{
				if(App.Identity.Registered && !_LoggedIn)
					return true;

				// Get all identity emails
				Controller.InheritedEmail[] identityEmails = App.Identity.Contact.GetEmailsRows();
				Controller.InheritedEmail[] toDelete = (Controller.InheritedEmail[]) App.Controller.Emails.Select("Status=" + (byte) Controller.EmailStatus.Deleted + " AND ContactId=" + App.Identity.Id);
				if(toDelete.Length == 0)
					return true;
	
				// If we aren't registered, delete directly
				if(!App.Identity.Registered)
				{
					foreach (Controller.InheritedEmail email in toDelete)
					{
						email.Delete();
					}
					return true;
				}

				string[] e = new string[toDelete.Length];
				for(int i = 0; i < toDelete.Length; i++)
				{
					e[i] = toDelete[i].Email;
				}

				accompliceService.BeginDeleteEmails(
					App.Identity.Token,
					App.Identity.PublicId,
					e,
					new AsyncCallback(App.MainForm.MarshalToUIThread),
					callbackState);
				return false;
			}
			catch(Exception e)
			{
				App.StatusBarData.SetLineStatus(LineStatus.LineError, e.Message);
				Trace.WriteLineIf(App.TraceSwitch.TraceError, Util.GetAllExceptionMessages(e), "EXCEPTION");
				return true;
			}
		}
		/// <summary>
		/// After applying the server reply, checks that the identity's current e-mail is still a
		/// live address. It walks App.Identity.Emails, skipping entries whose status is Deleted,
		/// and changes nothing if the current address is found, compared case-insensitively.
		/// Otherwise the last live address seen becomes the contact's e-mail, and if every entry is
		/// Deleted the e-mail is left as it is. Example: with entries a (Verified) and b (Deleted)
		/// and current e-mail b, newEmail ends as a.
		/// </summary>
		void DeleteEmailsCallback(IAsyncResult ar)
		{
			try
			{
			Trace.WriteLineIf(App.TraceSwitch.TraceVerbose, "Received DeleteEmailsCallback", "TRACE");
			ReturnValues retVals = accompliceService.EndDeleteEmails(ar);
			ProcessUserReturnValues(retVals, false);

			// Change e-mail if the current e-mail has been deleted, or if this is the first time we are connecting to the server
			string newEmail = null;
			foreach(DictionaryEntry entry in App.Identity.Emails)
			{
				if (((Controller.EmailStatus)entry.Value) == Controller.EmailStatus.Deleted)
				{
				   continue;	// Skip deleted emails
				}
				if (string.Compare((string)entry.Key, App.Identity.Email, true) == 0)
				{
					return;	// Current email is in the database
				}
				// Overwritten for each live entry, so the chosen replacement depends on the
				// dictionary's enumeration order.
				newEmail = (string)entry.Key;
			}

			// Current email is no longer in the database
			if (newEmail != null)
			{
				App.Identity.Contact.Email = newEmail;
			}
			}
			catch (System.Web.Services.Protocols.SoapException soape)
			{
				LineStatus status = LineStatus.ServerError;
				string message = soape.Message;
				Trace.WriteLineIf(App.TraceSwitch.TraceError, Util.GetAllExceptionMessages(soape), "SERVER COMMUNICATION");
				App.StatusBarData.SetLineStatus(status, message);
			}
			catch (WebException e)
			{
				LineStatus status = LineStatus.LineError;
				string message = e.Message;
				Trace.WriteLineIf(App.TraceSwitch.TraceError, Util.GetAllExceptionMessages(e), "WEB COMMUNICATION");
				App.StatusBarData.SetLineStatus(status, message);
			}
			catch (Exception e)
			{
				LineStatus status = LineStatus.LineError;
				string message = e.Message;
				Trace.WriteLineIf(App.TraceSwitch.TraceError, Util.GetAllExceptionMessages(e), "EXCEPTION");
				App.StatusBarData.SetLineStatus(status, message);
			}
		}
		/// <summary>
		/// Queues registration on the server of the identity's e-mails with status New. This
		/// happens only when the identity is registered and logged in and at least one such row
		/// exists.
		/// </summary>
		public void EnqueueAddEmails()
		{
			if(!App.Identity.Registered || !_LoggedIn)
				return;

			Controller.InheritedEmail[] newEmails = (Controller.InheritedEmail[])App.Controller.Emails.Select("Status=" + (byte) Controller.EmailStatus.New + " AND ContactId=" + App.Identity.Id);
			if(newEmails.Length == 0)
				return;

			// just try to add new emails.
			App.MainForm.EnqueueAction(new QueueableAction(QueueableAddEmails), new UICallbackState(new AsyncCallback(AddEmailsCallback)), null, false);
			return;
		}
		/// <summary>
		/// Reselects the New rows at run time. For an unregistered identity they keep the New
		/// status so they can be sent later. The rows being sent are attached as
		/// callbackState.UserData, and false is returned once BeginRegisterEmails has started.
		/// </summary>
		bool QueueableAddEmails(UICallbackState callbackState, params object[] prms)
		{
			try
			{
				if(App.Identity.Registered && !_LoggedIn)
					return true;

				// Get all new emails
				Controller.InheritedEmail[] newEmails = (Controller.InheritedEmail[]) App.Controller.Emails.Select("Status=" + (byte) Controller.EmailStatus.New + " AND ContactId=" + App.Identity.Id);
				if(newEmails.Length == 0)
					return true;

				// If we aren't registered, keep them marked as new so they'll show when we register
				if(!App.Identity.Registered)
				{
					foreach (Controller.InheritedEmail email in newEmails) 
					{
						email.Status = Controller.EmailStatus.New;
					}
					return true;
				}
	
				string[] e = new string[newEmails.Length];
				for(int i = 0; i < newEmails.Length; i++)
				{
					e[i] = newEmails[i].Email;
				}

				// Go ahead and add new emails
				callbackState.UserData = newEmails;
				accompliceService.BeginRegisterEmails(
					App.Identity.Token,
					App.Identity.PublicId,
					e,
					new AsyncCallback(App.MainForm.MarshalToUIThread),
					callbackState);
				return false;
			}
			catch (Exception e)
			{
				App.StatusBarData.SetLineStatus(LineStatus.LineError, e.Message);
				Trace.WriteLineIf(App.TraceSwitch.TraceError, Util.GetAllExceptionMessages(e), "EXCEPTION");
				return true;
			}
		}
		/// <summary>
		/// Applies the reply through ProcessUserReturnValues; any failure is traced and shown on
		/// the status bar.
		/// </summary>
		void AddEmailsCallback(IAsyncResult ar)
		{
			try
			{
				Trace.WriteLineIf(App.TraceSwitch.TraceVerbose, "Received AddEmailsCallback", "TRACE");
				ReturnValues retVals = accompliceService.EndRegisterEmails(ar);
				ProcessUserReturnValues(retVals, false);
			}
			catch (System.Web.Services.Protocols.SoapException soape)
			{
				LineStatus status = LineStatus.ServerError;
				string message = soape.Message;
				Trace.WriteLineIf(App.TraceSwitch.TraceError, Util.GetAllExceptionMessages(soape), "SERVER COMMUNICATION");
				App.StatusBarData.SetLineStatus(status, message);
			}
			catch (WebException e)
			{
				LineStatus status = LineStatus.LineError;
				string message = e.Message;
				Trace.WriteLineIf(App.TraceSwitch.TraceError, Util.GetAllExceptionMessages(e), "WEB COMMUNICATION");
				App.StatusBarData.SetLineStatus(status, message);
			}
			catch (Exception e)
			{
				LineStatus status = LineStatus.LineError;
				string message = e.Message;
				Trace.WriteLineIf(App.TraceSwitch.TraceError, Util.GetAllExceptionMessages(e), "EXCEPTION");
				App.StatusBarData.SetLineStatus(status, message);
			}
		}
		/// <summary>
		/// Queues verification when at least one of the identity's e-mails is not yet Verified and
		/// has a non-empty Code.
		/// </summary>
		public void EnqueueVerifyEmails()
		{
			if(!App.Identity.Registered || !_LoggedIn)
				return;

			Controller.InheritedEmail[] toVerify = (Controller.InheritedEmail[]) App.Controller.Emails.Select("Status<>" + (byte) Controller.EmailStatus.Verified + " AND ContactId=" + App.Identity.Id + " AND Code<>''");
			if(toVerify.Length == 0)
				return;

			// just try to verify the emails
			App.MainForm.EnqueueAction(new QueueableAction(QueueableVerifyEmails), new UICallbackState(new AsyncCallback(VerifyEmailsCallback)), null, false);
			return;
		}
		/// <summary>
		/// Reselects the unverified rows at run time, without the Code filter used when queueing,
		/// and sends each address and its code in the parallel arrays e and c. Returns false once
		/// BeginVerifyUser has started.
		/// </summary>
		bool QueueableVerifyEmails(UICallbackState callbackState, params object[] prms)
		{
			try
			{
				if(!App.Identity.Registered || !_LoggedIn)
					return true;

				// Get all emails
				Controller.InheritedEmail[] toVerify = (Controller.InheritedEmail[]) App.Controller.Emails.Select("Status<>" + (byte) Controller.EmailStatus.Verified + " AND ContactId=" + App.Identity.Id);
				if(toVerify.Length == 0)
					return true;

				string[] e = new string[toVerify.Length];
				string[] c = new string[toVerify.Length];
				for(int i = 0; i < toVerify.Length; i++)
				{
					e[i] = toVerify[i].Email;
					c[i] = toVerify[i].Code;
				}

				accompliceService.BeginVerifyUser(
					App.Identity.Token,
					App.Identity.PublicId,
					e,
					c,
					Settings.FullVersion,
					new AsyncCallback(App.MainForm.MarshalToUIThread),
					callbackState);
				return false;
			}
			catch (Exception e)
			{
				App.StatusBarData.SetLineStatus(LineStatus.LineError, e.Message);
				Trace.WriteLineIf(App.TraceSwitch.TraceError, Util.GetAllExceptionMessages(e), "EXCEPTION");
				return true;
			}
		}
		/// <summary>
		/// Applies the verification reply, and when the identity contact changes to Validated
		/// during this reply, queues invitations through EnqueueInviteUsers. The status is captured
		/// before ProcessUserReturnValues so that only this change is detected; a contact that was
		/// already validated queues nothing.
		/// </summary>
		void VerifyEmailsCallback(IAsyncResult ar)
		{
			try
			{
				Trace.WriteLineIf(App.TraceSwitch.TraceVerbose, "Received VerifyEmailsCallback", "TRACE");
					
				Controller.ContactStatus validateStatus = App.Identity.Contact.Validated;
				ReturnValues retVals = accompliceService.EndVerifyUser(ar);
				ProcessUserReturnValues(retVals, true);
				if (App.Identity.Contact.Validated == Controller.ContactStatus.Validated && validateStatus != Controller.ContactStatus.Validated)
				{	// Validate status has changed, notify users of my existance
					EnqueueInviteUsers();
				}
			}
			catch (System.Web.Services.Protocols.SoapException soape)
			{
				LineStatus status = LineStatus.ServerError;
				string message = soape.Message;
				Trace.WriteLineIf(App.TraceSwitch.TraceError, Util.GetAllExceptionMessages(soape), "SERVER COMMUNICATION");
				App.StatusBarData.SetLineStatus(status, message);
			}
			catch (WebException e)
			{
				LineStatus status = LineStatus.LineError;
				string message = e.Message;
				Trace.WriteLineIf(App.TraceSwitch.TraceError, Util.GetAllExceptionMessages(e), "WEB COMMUNICATION");
				App.StatusBarData.SetLineStatus(status, message);
			}
			catch (Exception e)
			{
				LineStatus status = LineStatus.LineError;
				string message = e.Message;
				Trace.WriteLineIf(App.TraceSwitch.TraceError, Util.GetAllExceptionMessages(e), "EXCEPTION");
				App.StatusBarData.SetLineStatus(status, message);
			}
		}

		/// <summary>
		/// Looks a contact up on the supplied server, processing return values.
		/// If the request failed or the server returned nothing, null is returned immediately.
		/// If the server has a new mapping for the contact and the mapped contact exists locally, it is updated.
		/// Otherwise a new contact is created.
		/// </summary>
		/// <param name="senderId">The ID of the contact to look up.</param>
		/// <returns>The contact</returns>
		public Controller.InheritedContact CreateNewContactFromServer(string senderId)
		{
			NameValue[] items;

			// There is no try block here, so exceptions from FindUserByGuid1 reach the caller.
			// Only the Continue severity counts as success, and a null items array also leads to
			// null.
			Communicator.ReturnSeverityLevel retsl = ProcessReturnValues(accompliceService.FindUserByGuid1(App.Identity.Token, App.Identity.PublicId, senderId, out items));

			// If the request succeeded
			if (retsl == ReturnSeverityLevel.Continue)		
			{
				// check to see whether this contact is already in the database
				if (items != null)
				{
					// The newIdField entry, when present, holds a replacement public id that the
					// server has recorded for senderId.
					object newIdValue = GetNameValueByName(items, newIdField);
					string match = null;
					if(newIdValue != null)
						match = newIdValue.ToString(); // The server has a recorded mapping for this contact

					Controller.InheritedContact ctc = null;
					int mapped;
					if(match != null)
					{
						mapped = App.Controller.Comms.GetContactLocalId(match);
						if(mapped != Controller.NULLID)
						{
							// SERVER had a new mapping for an ID, and the mapping exists in our local database
							ctc = (Controller.InheritedContact)App.Controller.Contacts.FindById(mapped);
							// For an existing local contact, senderId is mapped to this contact's
							// public id, and only the names and validation status are refreshed;
							// e-mail and alias stay unchanged.
							if(ctc != null)
							{
								// We have the mapping
								App.Controller.PublicIdMappings.SetNewPublicId(senderId, ctc.PublicId);
								// firstField and lastField are read with ToString and no null
								// check, so the reply must contain them.
								ctc.FirstName = GetNameValueByName(items, firstField).ToString();
								ctc.LastName = GetNameValueByName(items, lastField).ToString();
								ctc.Validated = UserStatusFromServer(items);
								return ctc;
							}
						}
					}

					// Keep the local id of the contact if we already know it
					int storedId = App.Controller.Comms.GetContactLocalId(senderId);
					if(storedId != Controller.NULLID)
					{
						// Runs before NewContact below, so a local id already known for senderId
						// is handed to App.Controller.ids before the new row is created.
						App.Controller.ids.SetStoredContactId(storedId);
					}

					// Now we need process an INSERT...
					ctc = App.Controller.Contacts.NewContact();

					// With a mapping, the new contact takes the mapped public id and senderId is
					// recorded as pointing to it; without one, the contact keeps senderId.
					if(match != null)
					{
						// We have a new mapping
						App.Controller.PublicIdMappings.SetNewPublicId(senderId, match);
						ctc.PublicId = match;
					}
					else
					{
						// We don't have a new mapping
						ctc.PublicId = senderId;
					}

					ctc.FirstName = GetNameValueByName(items, firstField).ToString();
					ctc.LastName = GetNameValueByName(items, lastField).ToString();
					ctc.Email = GetNameValueByName(items, emailField).ToString();
					ctc.Alias = AliasFromServer(items);
					ctc.Validated = UserStatusFromServer(items);

					// The contact is added only after every field has been set.
					App.Controller.Contacts.AddContact(ctc);

					return ctc;
				}
			}

			return null;
		}

		/// <summary>
		/// Looks a user up by e-mail and asks the server to send an invitation using the given
		/// names and message.
		/// </summary>
		public NameValue[] InviteUser(string email, string firstName, string lastName, string invitationMessage)
		{
			return ValidateUserByEmail(email, true, firstName, lastName, invitationMessage);
		}

		/// <summary>
		/// Lookup only: no invitation is requested, and no names or message are sent.
		/// </summary>
		public NameValue[] FindUser(string email)
		{
			return ValidateUserByEmail(email, false, null, null, null);
		}

		/// <summary>
		/// Calls FindUserByEmail2 and returns the server's name/value result when the reply
		/// severity is Continue. Returns null when the identity is not validated, the connection is
		/// down, the e-mail is null or empty, the reply is not Continue, or the call throws. In the
		/// last case the error is traced and shown on the status bar. From a null alone, callers
		/// cannot tell these cases apart.
		/// </summary>
		public NameValue[] ValidateUserByEmail(string email, bool invite, string firstName, string lastName, string invitationMessage)
		{
			if (!App.Identity.Validated || !App.ConnectionOK) // As its against the server
				return null;

			if (email==null || email.Length == 0) return null;


			try
			{
				NameValue[] result = null;
				Communicator.ReturnSeverityLevel retsl = ProcessReturnValues(accompliceService.FindUserByEmail2(App.Identity.Token, App.Identity.PublicId, email, invite, firstName, lastName, invitationMessage, out result));

				// If the request succeeded
				if (retsl == ReturnSeverityLevel.Continue)		
				{
					return result;
				}
			}
			catch (System.Web.Services.Protocols.SoapException soape)
			{
				Trace.WriteLineIf(App.TraceSwitch.TraceError, Util.GetAllExceptionMessages(soape), "SERVER COMMUNICATION");
				App.StatusBarData.SetLineStatus(LineStatus.ServerError, soape.Message);
			}
			catch (WebException we)
			{
				Trace.WriteLineIf(App.TraceSwitch.TraceError, Util.GetAllExceptionMessages(we), "WEB COMMUNICATION");
				App.StatusBarData.SetLineStatus(LineStatus.LineError, we.Message);
			}
			catch (Exception e)
			{
				Trace.WriteLineIf(App.TraceSwitch.TraceError, Util.GetAllExceptionMessages(e), "EXCEPTION");
				App.StatusBarData.SetLineStatus(LineStatus.LineError, e.Message);
			}

			return null;
		}
	}
}
