/*
 * Handles the client side of several web-service exchanges: user lookup and invitation, starting a
 * trial, redeeming a volume license, logon, ping, and the incoming and outgoing message counters.
 * It also keeps the connection flags and the inbox icon and tip that the UI reads. Most operations
 * follow one pattern: an Enqueue method passes a Queueable delegate and a UICallbackState to
 * App.MainForm.EnqueueAction. The delegate rechecks its preconditions and starts a Begin call
 * whose completion is routed through App.MainForm.MarshalToUIThread to the matching Callback,
 * which calls the End method, rates the reply with ProcessReturnValues and reports failures on the
 * status bar. QueueableCheckLine chains these steps by enqueueing a ping, a registration, a logon
 * or the counters, depending on canTalkToServer, registration and loggedIn. The callbacks share
 * canTalkToServer, loggedIn and stopReportWebFails, and setting canTalkToServer false also clears
 * loggedIn.
 */
using System;
using System.Diagnostics;

using Solnotec.AccompliceService;
using static Solnotec.Controller;
using System.Drawing;
using System.Windows.Forms;
using System.Net;
using System.Web.Services.Protocols;

namespace Solnotec
{
	/// <summary>
	/// Communicator does all the communication with the service.
	/// <para>It is there that all names and values to be communicated to the web service.</para>
	/// </summary>
	public partial class Communicator
	{	
		#region Disallowed public methods ( Server services want to use the same function names as the client does )

		// Acknowledge:
		/// <exclude/>
		public NameValue[][] FindUsers( string[] emails )
		{
			// Lookup only: invite is false, and the three per-address arrays are new arrays of
			// nulls sized to emails, so every index still lines up with an address.
			return ValidateUsersByEmail( emails, false, new string[emails.Length], new string[emails.Length], new string[emails.Length] );
		}

		/// <exclude/>
		public NameValue[][] InviteUsers( string[] emails, string[] firstNames, string[] lastNames, string[] invitationMessages )
		{
			// Same request with invite true; the caller's arrays must be parallel to emails, so
			// that index i of each array describes the same person.
			return ValidateUsersByEmail( emails, true, firstNames, lastNames, invitationMessages );
		}
		//-

		/// <exclude/>
		public NameValue[][] ValidateUsersByEmail( string[] emails, bool invite, string[] firstNames, string[] lastNames, string[] invitationMessages )
		{
			// Returns null without contacting the server when the identity is not validated or the
			// connection is not OK. The same null is returned for an empty address, a non-Continue
			// reply and any exception, so callers cannot tell these cases apart.
			if( !App.Identity.Validated || !App.ConnectionOK )
                return null;

			NameValue[][] outputData;
			// A single null or empty address aborts the whole batch before anything is sent; for
			// example, with two addresses where the second is empty, neither is looked up.
			foreach( string email in emails )
			{
				if( email == null || email.Length == 0 )
					return null;
			}
			try
			{
				// Synchronous call. The output array is returned only when ProcessReturnValues
				// rates the server's ReturnValues as Continue; any other severity falls through to
				// the final null.
				Communicator.ReturnSeverityLevel returnSeverityLevel = ProcessReturnValues(
					this.accompliceService.FindUsersByEmails2
					( App.Identity.Token, App.Identity.PublicId, emails, invite, firstNames, lastNames, invitationMessages, out outputData )
					);

				if( returnSeverityLevel == ReturnSeverityLevel.Continue )
					return outputData;
			}
			catch( SoapException ex )
			{
				// SOAP faults are reported as a server error and transport and other exceptions as
				// a line error; every path logs the full exception chain and then reaches the
				// final null.
				Trace.WriteLineIf( App.TraceSwitch.TraceError, Util.GetAllExceptionMessages(ex), "SERVER COMMUNICATION" );
				App.StatusBarData.SetLineStatus( LineStatus.ServerError, ex.Message );}
			catch( WebException ex )
			{
				Trace.WriteLineIf( App.TraceSwitch.TraceError, Util.GetAllExceptionMessages(ex), "WEB COMMUNICATION" );
				App.StatusBarData.SetLineStatus( LineStatus.LineError, ex.Message );
			}
			catch( Exception ex )
			{
				Trace.WriteLineIf( App.TraceSwitch.TraceError, Util.GetAllExceptionMessages(ex), "EXCEPTION" );
				App.StatusBarData.SetLineStatus( LineStatus.LineError, ex.Message );
			}

			return null;
		}

		/// <summary>
		/// Queues the asynchronous invitation only when the identity is validated, the client is
		/// logged in and some contact awaits invitation or is undoing registration. The list that
		/// is actually sent is rebuilt later, when the queued action runs.
		/// </summary>
		internal void EnqueueInviteUsers()
		{
			if( !App.Identity.Validated || !_LoggedIn )
                return;

			// Check if there is anything to invite
			Controller.InheritedContact[] contacts = (Controller.InheritedContact[] ) App.Controller.Contacts.Select( "Validated = " + ((int) ContactStatus.ToBeInvited) + " OR Validated = " + ((int) ContactStatus.UndoingRegistration) );
			// The filter compares the Validated column with the integer values of the two enum
			// members. This gate is wider than the set QueueableInviteUsers sends, which takes
			// only ToBeInvited, so a contact that is only undoing registration leads to a queued
			// action that finds nothing and returns true.
			if( contacts == null || contacts.Length == 0 )
				return;
			
			// Send Request
            App.MainForm.EnqueueAction(new QueueableAction( QueueableInviteUsers ), new UICallbackState( new AsyncCallback( InviteUsersCallback ) ), null, true );
		}

		/// <summary>
		/// Runs later from the queue, so it rechecks identity and logon. It builds four arrays
		/// parallel to the ToBeInvited contacts and starts BeginFindUsersByEmails2 with invite
		/// true. Returns false after starting the request, and true when it stopped early or
		/// failed.
		/// </summary>
		private bool QueueableInviteUsers( UICallbackState callbackState, params object[] prms )
		{
			try
			{
				if( !App.Identity.Validated || !_LoggedIn )
					return true;
			
				//array des contacts revalidés
				Controller.InheritedContact[] contacts = (Controller.InheritedContact[]) App.Controller.Contacts.Select( "Validated = " + ((int) ContactStatus.ToBeInvited) );
				if( contacts == null || contacts.Length == 0 )
					return true;
			
				string[] emails = new String[contacts.Length];
				string[] firstnames = new string[contacts.Length];
				string[] lastnames = new string[contacts.Length];
				string[] messages = new string[contacts.Length];

				for( int i = 0 ;  i < contacts.Length ; i ++ )
				{
					emails[i] = contacts[i].Email;
					firstnames[i] = contacts[i].FirstName;
					lastnames[i] = contacts[i].LastName;
					// A null Invitation column is sent as an empty string, never as null.
					messages[i] = ( contacts[i].IsInvitationNull() ? string.Empty : contacts[i].Invitation );
				}

				// appel WebServices
				accompliceService.BeginFindUsersByEmails2( App.Identity.Token, App.Identity.PublicId, emails, true, firstnames, lastnames, messages,
					new AsyncCallback( App.MainForm.MarshalToUIThread )
					,callbackState
					); //Invite

				// False signals that a request is outstanding; its completion goes to
				// MarshalToUIThread with callbackState, which carries InviteUsersCallback.
				return false;
			}
			catch( Exception ex )
			{
				App.StatusBarData.SetLineStatus( LineStatus.LineError, ex.Message );
				Trace.WriteLineIf( App.TraceSwitch.TraceError, Util.GetAllExceptionMessages(ex), "EXCEPTION" );
				return true;
			}
		}

		/// <summary>
		/// Completes the invitation request and reconciles each returned record with the local
		/// contact that has the same email. Nothing changes unless the severity is Continue and the
		/// result is non-empty. Null entries are skipped, and records whose email has no local
		/// contact are ignored.
		/// </summary>
		void InviteUsersCallback( IAsyncResult ar )
		{
			LineStatus ls;
			string tip;
			try
			{
				Trace.WriteLineIf( App.TraceSwitch.TraceVerbose, "Received InviteUsersCallback", "TRACE" );

				NameValue[][] result;
				Communicator.ReturnSeverityLevel returnSeverityLevel = ProcessReturnValues( 
					this.accompliceService.EndFindUsersByEmails2( ar, out result )
					);

				if( returnSeverityLevel != Communicator.ReturnSeverityLevel.Continue 
					|| result == null || result.Length == 0 )
					return;

				foreach( NameValue[] nameValueCollection in result )
				{
					if( nameValueCollection != null )
					{
						// Retrieve Local Contact
						Controller.InheritedContact localContact = App.Controller.Contacts.GetContactByEmail( (string) GetNameValueByName( nameValueCollection, emailField ) );

						if(localContact != null)
						{
							//get the guid from the server
							string serverGuid = (string) GetNameValueByName( nameValueCollection, idField );

							// A differing id means the server knows this address under another
							// user. If a local contact already has that server id, the two are
							// merged and the user is told that the existing alias is kept.
							// Otherwise the local contact is moved onto the server id, taking the
							// server's names and status.
							if( localContact.PublicId != serverGuid )
							{
								Controller.InheritedContact existingContact = App.Controller.Contacts.FindByPublicId( serverGuid );

								// Merge it if an identical one is found
								if( existingContact != null )
								{
									App.Controller.MergeContacts( existingContact, localContact, true );
									Settings.AskUser( App.MainForm, "InvitedDuplicate",
										string.Format( "The e-mail address {0} that you are inviting is already associated with the Accomplice user \"{2}\" ({1}) in your contacts list. Accomplice will continue to use \"{2}\".", localContact.Email, existingContact.Email, existingContact.Alias ), "Attention", MessageBoxButtons.OK, MessageBoxIcon.Information );
								}
								else // New user on the server
								{
									//replace Guid with server guid
									localContact.UpdateGuidToServerGuid( serverGuid, (string) GetNameValueByName( nameValueCollection, firstField ), 
										(string) GetNameValueByName( nameValueCollection, lastField ), localContact.Email, localContact.Alias, UserStatusFromServer( nameValueCollection ) );
								}    
							}
							else
							{
								//update
								localContact.BeginEdit();

								// Same id: the server's names and validation status are written
								// between BeginEdit and EndEdit, so they are committed as one
								// edit.
								localContact.FirstName = (string) GetNameValueByName( nameValueCollection, firstField );
								localContact.LastName = (string) GetNameValueByName( nameValueCollection, lastField );
								localContact.Validated = UserStatusFromServer( nameValueCollection );

								localContact.EndEdit();
							}

							// The pending invitation text is cleared in every branch, once the
							// server has answered for this contact.
							localContact.SetInvitationNull();
						}
					}
				}
			}
			catch( SoapException ex )
			{
				// An exception part way through the loop leaves the contacts reconciled before it
				// with their changes; the error is then shown on the status bar.
				ls = LineStatus.ServerError;
				tip = ex.Message;
				Trace.WriteLineIf( App.TraceSwitch.TraceError, Util.GetAllExceptionMessages(ex), "SERVER COMMUNICATION" );
				App.StatusBarData.SetLineStatus( ls, tip );}
			catch( WebException ex )
			{
				ls = LineStatus.LineError;
				tip = ex.Message;
				Trace.WriteLineIf( App.TraceSwitch.TraceError, Util.GetAllExceptionMessages(ex), "WEB COMMUNICATION" );
				App.StatusBarData.SetLineStatus( ls, tip );
			}
			catch( Exception ex )
			{
				ls = LineStatus.LineError;
				tip = ex.Message;
				Trace.WriteLineIf( App.TraceSwitch.TraceError, Util.GetAllExceptionMessages(ex), "EXCEPTION" );
				App.StatusBarData.SetLineStatus( ls, tip );
			}
		}
		//-
		#endregion

		internal string CanRequestTrial
		{
			// Returns an empty string when a trial may be requested, and otherwise the reason. The
			// checks run in order and the first failing one wins: with DaysInTrial 5 the answer is
			// "already begun" even if ads are collapsible. A request passes only when the identity
			// is validated, the client is logged in, DaysInTrial is negative and ads are not
			// collapsible.
			get
			{
				if( !App.Identity.Validated || !_LoggedIn )
					return "The trial period can only start when your registration is complete<br/>(that is, you've verified one or more of your emails)<br/>and you are connected to the internet";
				if(App.Preferences.DaysInTrial > 0)
					return "The trial period has already begun";
				if (App.AdServer.AdsCollapsible)
					return "You are already using the paid version";
				if(App.Preferences.DaysInTrial == 0)
					return "The trial period is over";
				return "";
			}
		}

		/// <summary>
		/// Returns either the refusal from CanRequestTrial or a progress message. The request is
		/// queued before DaysInTrial is changed.
		/// </summary>
		internal string EnqueueStartTrial()
		{
			string whyNot = CanRequestTrial;
			if( whyNot != "" )
				return whyNot;

			// Send Request
			App.MainForm.EnqueueAction( new QueueableAction( QueueableStartTrial ), new UICallbackState( new AsyncCallback( StartTrialCallback ) ), null, true );
			
			// -1 is moved to -2 so a repeat call gets the second message. First call: -1 becomes
			// -2 and the first message is returned. Second call: -2 is seen and the "Another
			// request" message is returned. Both values are negative, so CanRequestTrial and
			// QueueableStartTrial still let the request through.
			if(App.Preferences.DaysInTrial == -1)
			{
				App.Preferences.DaysInTrial -= 1;
				return "Request for a trial period is being submitted...";
			}
			else
			{
				return "Another request for a trial period is being submitted...";
			}
		}

		/// <summary>
		/// Sends BeginStartTrial only while the identity is validated, the client is logged in and
		/// DaysInTrial is still negative. A value of 0 or more reached before the queue runs drops
		/// the request with true; false is returned only after the request has started.
		/// </summary>
		private bool QueueableStartTrial( UICallbackState callbackState, params object[] prms )
		{
			try
			{
				if( !App.Identity.Validated || !_LoggedIn )
					return true;
			
				if(App.Preferences.DaysInTrial >= 0)
					return true;

				// appel WebServices
                accompliceService.BeginStartTrial(App.Identity.Token, App.Identity.PublicId,
					new AsyncCallback( App.MainForm.MarshalToUIThread )
					,callbackState
					); //start trial
				return false;
			}
			catch( Exception ex )
			{
				App.StatusBarData.SetLineStatus( LineStatus.LineError, ex.Message );
				Trace.WriteLineIf( App.TraceSwitch.TraceError, Util.GetAllExceptionMessages(ex), "EXCEPTION" );
				return true;
			}
		}

		/// <summary>
		/// The reply is only passed to ProcessReturnValues and the returned severity is not used
		/// here; exceptions are sorted by type onto the status bar.
		/// </summary>
		void StartTrialCallback( IAsyncResult ar )
		{
			LineStatus ls;
			string tip;
			try
			{
				Trace.WriteLineIf( App.TraceSwitch.TraceVerbose, "Received StartTrialCallback", "TRACE" );

				ProcessReturnValues(
					this.accompliceService.EndStartTrial( ar )
					);
			}
			catch( SoapException ex )
			{
				ls = LineStatus.ServerError;
				tip = ex.Message;
				Trace.WriteLineIf( App.TraceSwitch.TraceError, Util.GetAllExceptionMessages(ex), "SERVER COMMUNICATION" );
				App.StatusBarData.SetLineStatus( ls, tip );
			}
			catch( WebException ex )
			{
				ls = LineStatus.LineError;
				tip = ex.Message;
				Trace.WriteLineIf( App.TraceSwitch.TraceError, Util.GetAllExceptionMessages(ex), "WEB COMMUNICATION" );
				App.StatusBarData.SetLineStatus( ls, tip );
			}
			catch( Exception ex )
			{
				ls = LineStatus.LineError;
				tip = ex.Message;
				Trace.WriteLineIf( App.TraceSwitch.TraceError, Util.GetAllExceptionMessages(ex), "EXCEPTION" );
				App.StatusBarData.SetLineStatus( ls, tip );
			}
		}

		/// <summary>
		/// Synchronous redemption. Returns an empty string on success, the server's
		/// VolumeLicenseProblem value as text when one comes back, or a message built from the
		/// current status-bar tip when the return code is not OK. Exceptions from the service call
		/// are not caught here and reach the caller.
		/// </summary>
		internal string RedeemVolumeLicense(string volumeLicense)
		{
			ReturnValues retVals =
				this.accompliceService.RedeemVolumeLicense(App.Identity.Token, App.Identity.PublicId, volumeLicense);

			ProcessReturnValues(retVals);

			object licenseProblem = GetNameValueByName(retVals, "VolumeLicenseProblem");

			if(retVals.returnCode != ReturnCode.OK)
				return "Could not process license code:\n" + App.StatusBarData.LineStatusTip;
			else if(licenseProblem == null)
				return "";
			else
				return licenseProblem.ToString();
		}

		#region Lifecycle

		/// <summary>
		/// syncIfNeeded is the single parameter and is later passed on to EnqueueGetNMessages. The
		/// UICallbackState has no callback because QueueableCheckLine starts no request itself.
		/// </summary>
		internal void EnqueueCheckLine( bool syncIfNeeded, bool onlyOne )
		{
			App.MainForm.EnqueueAction( new QueueableAction( QueueableCheckLine ), new UICallbackState(), new object[] { syncIfNeeded }, onlyOne );
		}

		/// <summary>
		/// Picks the next step from the connection state, in this order: no server contact leads to
		/// a ping, unregistered to registration, not logged in to a logon, and otherwise to a stats
		/// upload when due followed by the counters. Each early branch enqueues one action and
		/// stops, so a full check can take several passes. Always returns true.
		/// </summary>
		private bool QueueableCheckLine( UICallbackState callbackState, params object[] prms )
		{
			try
			{
				// prms must be exactly one boxed bool. A null element makes GetType throw, which
				// lands in the catch below and sets a line error.
				if( prms == null || prms.Length != 1 || prms[0].GetType() != typeof(bool) )
					throw new ArgumentException( "Invalid number and/or type of parameters to QueueableCheckLine.", "prms" );

				if( !_CanTalkToServer )
				{
					EnqueuePing( true );
					return true;
				}

				if( !App.Identity.Registered )
				{
					EnqueueRegisterUser();
					return true;
				}

				if( !_LoggedIn )
				{
					EnqueueLogon( true );
					return true;
				}

				// UTC now minus Statistics.GetLastUpdateTime(); for example, a gap of 25 hours
				// gives TotalHours 25, which is at least 24, so an upload is queued. The check
				// goes on in either case.
				TimeSpan timeSinceLastUpload = DateTime.Now.ToUniversalTime() - Statistics.GetLastUpdateTime();
				if( timeSinceLastUpload.TotalHours >= 24.0 )
				{
					this.EnqueueUploadStats( true );
				}

				// Only a validated identity counts outgoing messages and asks for the incoming
				// count. Any other identity is pinged, so PingCallBack can report the server's
				// answer, such as UserNotVerified.
				if( App.Identity.Validated )
				{
					this.EnqueueCountSyncOut(true);
					this.EnqueueGetNMessages( (bool) prms[0], true );
				}
				else
					EnqueuePing( true );
			}
			catch( Exception ex )
			{
				App.StatusBarData.SetLineStatus( LineStatus.LineError, ex.Message );
				Trace.WriteLineIf( App.TraceSwitch.TraceError, Util.GetAllExceptionMessages(ex), "EXCEPTION" );
			}
			return true;
		}
		#endregion

		#region Communication state manipulators

		/// <summary>
		/// Can we communicate anythng to the server?
		/// <para>If not, call EnqueueConnect() to diagnose the problem and make ready to communicate.</para>
		/// </summary>
		public bool CanTalkToServer
		{
			get { return canTalkToServer; }
		}

		/// <summary>
		/// Can we communicate anythng to the server?
		/// </summary>
		protected bool _CanTalkToServer
		{
			get { return canTalkToServer; }
			set 
			{ 
				// Setting false also clears loggedIn, so every later check of _LoggedIn fails
				// until a new logon succeeds; setting true leaves loggedIn unchanged.
				canTalkToServer = value;
				if( !canTalkToServer )
					_LoggedIn = false;
			}
		}

		/// <summary>
		/// If successfully logged in, then LoggedIn is true.
		/// </summary>
		public bool LoggedIn
		{
			get { return loggedIn; }
		}

		/// <summary>
		/// Set if logged in
		/// </summary>
		private bool _LoggedIn
		{
			get { return loggedIn; }
			set 
			{ 
				loggedIn = value;
			}
		}
		#endregion

		#region Logging on

		/// <summary>
		/// Connect to server with token
		/// </summary>
		/// <param name="onlyOne"></param>
		internal void EnqueueLogon( bool onlyOne )
		{	
			// Token, public id and version are read now and passed as prms, so the logon uses the
			// identity as it was when the action was queued.
			Trace.WriteLineIf( App.TraceSwitch.TraceVerbose, "URI: In EnqueueLogon", "TRACE" );

			// Send Request
			App.MainForm.EnqueueAction( new QueueableAction( QueueableLogon ), new UICallbackState( new AsyncCallback( LogonCallBack ) ),
				new object[] { App.Identity.Token, App.Identity.PublicId, Settings.FullVersion }, onlyOne );
		}

		/// <summary>
		/// Clears loggedIn first, so every logged-in check fails while the logon is pending or
		/// after it is skipped. Returns true without sending anything when the identity is
		/// unregistered or when syncInit is not signalled within waitSyncTimeout. All three prms
		/// must be strings.
		/// </summary>
		private bool QueueableLogon( UICallbackState callbackState, params object[] prms )
		{
			try
			{
				_LoggedIn = false;
				if( !App.Identity.Registered )
					return true;
			
				if( !syncInit.WaitOne( waitSyncTimeout, false ) )
					return true;
			
				// appel WebServices
				if( prms == null || prms.Length != 3 || !(prms[0] is string)
					|| !(prms[1] is string) || !(prms[2] is string) )
					throw new ArgumentException( "Invalid number and/or type of arguments to QueueableLogon.", "prms" );
                Trace.WriteLineIf(App.TraceSwitch.TraceVerbose, "URI: Calling accompliceService.BeginLogon1", "TRACE");
				accompliceService.BeginLogon1( ( string ) prms[0], (string) prms[1], (string) prms[2], 
					new AsyncCallback( App.MainForm.MarshalToUIThread )
					,callbackState
					);

				// False: the reply is routed through MarshalToUIThread to LogonCallBack, which is
				// held in callbackState.
				return false;
			}
			catch( Exception ex )
			{
				App.StatusBarData.SetLineStatus( LineStatus.LineError, ex.Message );
				Trace.WriteLineIf( App.TraceSwitch.TraceError, Util.GetAllExceptionMessages(ex), "EXCEPTION" );
				return true;
			}
		}

		/// <summary>
		/// The client is logged in unless ProcessReturnValues reports Exit. On success, pending
		/// e-mail additions, name changes, deletions and verifications are queued in that order,
		/// followed by invitations for a validated identity.
		/// </summary>
		void LogonCallBack( IAsyncResult ar )
		{
			LineStatus ls;
			string tip;
			try
			{
				Trace.WriteLineIf( App.TraceSwitch.TraceVerbose, "URI: Received LogonCallBack", "TRACE" );

				Communicator.ReturnSeverityLevel returnSeverityLevel = ProcessReturnValues( 
					this.accompliceService.EndLogon1( ar )
					);

				_LoggedIn = returnSeverityLevel != Communicator.ReturnSeverityLevel.Exit;

				if( _LoggedIn )
				{
					EnqueueAddEmails();
					EnqueueChangeUserNames();
					EnqueueDeleteEmails();
					EnqueueVerifyEmails();
					if( App.Identity.Validated )
						EnqueueInviteUsers();
				}

				// A completed exchange re-enables error tracing. The catches below set
				// stopReportWebFails so that a run of failures is traced only once.
				stopReportWebFails = false;
			}
			catch( SoapException ex )
			{
				ls = LineStatus.ServerError;
				tip = ex.Message;
				if( !stopReportWebFails )
						Trace.WriteLineIf( App.TraceSwitch.TraceError, Util.GetAllExceptionMessages(ex), "SERVER COMMUNICATION" );
				stopReportWebFails = true;
				App.StatusBarData.SetLineStatus( ls, tip );
			}
			catch( WebException ex )
			{
				ls = LineStatus.LineError;
				tip = ex.Message;

				if( !stopReportWebFails )
					Trace.WriteLineIf( App.TraceSwitch.TraceError, Util.GetAllExceptionMessages(ex), "WEB COMMUNICATION" );

				// A proxy 407 inside the web exception opens the connection preferences with proxy
				// credentials switched on. doPop407 stays false while the dialog is open, so a 407
				// handled during that time takes the else branch instead of opening a second
				// dialog. In the dialog branch, stopReportWebFails keeps its previous value.
				if( ex.InnerException != null && ex.InnerException.Message.IndexOf( "(407)" ) > -1 && doPop407 )
				{
					doPop407 = false;
					MessageBox.Show( App.MainForm, "Please enter your credentials for the proxy server at the bottom of the next form. If you do not know them, contact your system administrator.", "Error"
						, MessageBoxButtons.OK, MessageBoxIcon.Error );
					using( UserPreferencesFrm upf = new UserPreferencesFrm( UserPreferencesFrm.Page.Connection ) )
					{
						upf.UseProxyCredentials = true;
						upf.ShowDialog( App.MainForm );
					}
					doPop407 = true;
				}
				else
					stopReportWebFails = true;

				App.StatusBarData.SetLineStatus( ls, tip );
			}
			catch( Exception ex )
			{
				ls = LineStatus.LineError;
				tip = ex.Message;
				Trace.WriteLineIf( App.TraceSwitch.TraceError, Util.GetAllExceptionMessages(ex), "EXCEPTION" );
				App.StatusBarData.SetLineStatus( ls, tip );
			}
		}
		#endregion

		#region Register user

		/// <summary>
		/// Test connection to server on low level and empty queue if something page goes up on the server
		/// </summary>
		/// <param name="onlyOne"></param>
		internal void EnqueuePing( bool onlyOne )
		{	
			// Send Request
			App.MainForm.EnqueueAction( new QueueableAction( QueueablePing ), new UICallbackState( new AsyncCallback( PingCallBack ) ), new object[] { Settings.FullVersion }, onlyOne );
		}

		/// <summary>
		/// Waits at most waitSyncTimeout for syncInit and returns true without sending anything if
		/// the wait times out. Otherwise it starts BeginPing1 with the version string and returns
		/// false. Failures here set LineStatus.Unknown, not LineError.
		/// </summary>
		private bool QueueablePing( UICallbackState callbackState, params object[] prms )
		{
			try
			{
				//limite le temps d'attente
				if( !syncInit.WaitOne( waitSyncTimeout, false ) )
					return true;
			
				// appel WebServices
				if( prms == null || prms.Length != 1 || !(prms[0] is string) )
					throw new ArgumentException( "Invalid number and/or type of arguments to QueueableLogon.", "prms" );
				accompliceService.BeginPing1(
					(string) prms[0],
					new AsyncCallback( App.MainForm.MarshalToUIThread )
					,callbackState
					);

				return false;
			}
			catch( Exception ex )
			{
				App.StatusBarData.SetLineStatus( LineStatus.Unknown, ex.Message );
				Trace.WriteLineIf( App.TraceSwitch.TraceError, Util.GetAllExceptionMessages(ex), "EXCEPTION" );
				return true;
			}
		}

		/// <summary>
		/// Maps the ping's return code to a line status and tip, and sets or clears
		/// canTalkToServer. ls starts as the current status, so the default branch keeps that
		/// status when neither special condition holds. On success the try returns early.
		/// </summary>
		void PingCallBack( IAsyncResult ar )
		{
			LineStatus ls = App.StatusBarData.LineStatus;
			string tip;
			try
			{
				ReturnValues retVals = this.accompliceService.EndPing1( ar );
				stopReportWebFails = false;

				// A missing or empty RecommendedUpgradeVersion becomes "", which the later
				// branches test to choose between the plain text and the upgrade text.
				string recommendedUpgradeVersion = GetNameValueByName(retVals, "RecommendedUpgradeVersion") as string;;
				recommendedUpgradeVersion =
					(recommendedUpgradeVersion == null || recommendedUpgradeVersion.Length == 0) ? "" :
					"A newer version of Accomplice is available: " + recommendedUpgradeVersion;

				switch( retVals.returnCode )
				{
					case ReturnCode.Error:
						ls = LineStatus.ServerError;
						tip = GetNameValueByName(retVals, "Error").ToString();
						Trace.WriteLineIf( App.TraceSwitch.TraceError, DumpReturnValues( retVals ) );
						break;
					// Credential and version mismatches set _CanTalkToServer false, which also
					// clears loggedIn. ServerDown clears only loggedIn and leaves canTalkToServer
					// as it was.
					case ReturnCode.InvalidCredentials:
						ls = LineStatus.ServerError;
						tip = "Could not authenticate and login.";
						_CanTalkToServer = false;
						Trace.WriteLineIf( App.TraceSwitch.TraceError, DumpReturnValues( retVals ) );
						break;
					case ReturnCode.ClientVersionTooOld:
						ls = LineStatus.MustUpgrade;
						tip = "You must upgrade to a newer version of Accomplice to work online.";
						_CanTalkToServer = false;
						Trace.WriteLineIf( App.TraceSwitch.TraceInfo, DumpReturnValues( retVals ) );
						break;
					case ReturnCode.ClientVersionTooNew:
						ls = LineStatus.ServerError;
						tip = "You are using a too new version of Accomplice for this server.";
						_CanTalkToServer = false;
						Trace.WriteLineIf( App.TraceSwitch.TraceError, DumpReturnValues( retVals ) );
						break;
					case ReturnCode.ServerDown:
						ls = LineStatus.ServerError;
						tip = "The Accomplice service is temporarily down.";
						_LoggedIn = false;
						Trace.WriteLineIf( App.TraceSwitch.TraceError, DumpReturnValues( retVals ) );
						break;
					// An unverified user may still talk to the server. When an upgrade is
					// recommended, the status becomes the Upgrade variant and the notice is
					// appended on a new line.
					case ReturnCode.UserNotVerified:
						tip = "Please, verify your registered e-mail(s).";
						if(recommendedUpgradeVersion == "")
						{
							ls = LineStatus.UserNotVerified;
						}
						else
						{
							ls = LineStatus.UserNotVerifiedUpgrade;
							tip += "\r\n" + recommendedUpgradeVersion;
						}
						_CanTalkToServer = true;
						Trace.WriteLineIf( App.TraceSwitch.TraceInfo, DumpReturnValues( retVals ) );
						break;
					// Every other code, OK included, allows talking to the server. The tip is
					// chosen in this order: the upgrade notice, then the unverified or
					// unregistered text, else the existing tip. Example: a registered but
					// unverified identity with no upgrade gives UserNotVerified and the verify
					// prompt.
					default:
						if( App.Identity.Contact.Validated == ContactStatus.Registered )
						{
							ls = LineStatus.UserNotVerified;
						}
						else if( !App.Identity.Registered )
						{
							ls = LineStatus.ServerError;
						}
						if(recommendedUpgradeVersion != "")
						{
							tip = recommendedUpgradeVersion;
						}
						else
						{
							if( App.Identity.Contact.Validated == ContactStatus.Registered )
							{
								tip = "Please, verify your registered e-mail(s)";
							}
							else if( !App.Identity.Registered )
							{
								tip = "Cannot work online because you are not registered.\r\nFor more information, please see the Help topic on registration.";
							}
							else
							{
								tip = App.StatusBarData.LineStatusTip;
							}
						}
						// CanTalkToServer is set whether or not there is an upgrade notice to show.
						_CanTalkToServer = true;
						break;
				}
				App.StatusBarData.SetLineStatus( ls, tip );
				return;
			}
			catch( SoapException ex )
			{
				ls = LineStatus.ServerError;
				tip = ex.Message;
				if( !stopReportWebFails )
						Trace.WriteLineIf( App.TraceSwitch.TraceError, Util.GetAllExceptionMessages(ex), "SERVER COMMUNICATION" );
				stopReportWebFails = true;
				App.StatusBarData.SetLineStatus( ls, tip );
			}
			catch( WebException ex )
			{
				ls = LineStatus.LineError;
				tip = ex.Message;

				if( !stopReportWebFails )
					Trace.WriteLineIf( App.TraceSwitch.TraceError, Util.GetAllExceptionMessages(ex), "WEB COMMUNICATION" );

				if( ex.InnerException != null && ex.InnerException.Message.IndexOf( "(407)" ) > -1 && doPop407 )
				{
					doPop407 = false;
					MessageBox.Show( App.MainForm, "Please enter your credentials for the proxy server at the bottom of the next form. If you do not know them, contact your system administrator.", "Error"
						, MessageBoxButtons.OK, MessageBoxIcon.Error );
					using( UserPreferencesFrm upf = new UserPreferencesFrm( UserPreferencesFrm.Page.Connection ) )
					{
						upf.UseProxyCredentials = true;
						upf.ShowDialog( App.MainForm );
					}
					doPop407 = true;
				}
				else
					stopReportWebFails = true;

				App.StatusBarData.SetLineStatus( ls, tip );
			}
			catch( Exception ex )
			{
				ls = LineStatus.LineError;
				tip = ex.Message;
				Trace.WriteLineIf( App.TraceSwitch.TraceError, Util.GetAllExceptionMessages(ex), "EXCEPTION" );
				App.StatusBarData.SetLineStatus( ls, tip );
			}

			// Reached only from a catch, because the try returns after setting the status.
			_LoggedIn = false;
		}
		#endregion

		#region Incoming message counter operations
		
		/// <summary>
		/// Returns the number of messages we believe the server has waiting for us.
		/// </summary>
		public int CountMessagesToSyncIn
		{
			get { return countMessagesToSyncIn; }
		}

		/// <summary>
		/// Returns an 32x32 image representing the icon for incoming messages (either full or empty)
		/// </summary>
		public Image IncomingMessagesBmp
		{
			get { return inBoxBmp; }
		}

		/// <summary>
		/// Private event whose accessors store handlers in incomingMessagesBmpChangedHandlers, the
		/// delegate that ProcessCountSyncIn invokes. The public IncomingMessagesBmpChanged forwards
		/// to this event, so subscribing there ends up in the same field.
		/// </summary>
		event System.EventHandler incomingMessagesBmpChanged
		{
			add{ incomingMessagesBmpChangedHandlers += value; }
			remove{ incomingMessagesBmpChangedHandlers -= value; }
		}
		/// <summary>
		/// Listen to this event to know when the IncomingMessagesBmp itself has changed
		/// </summary>
		public event System.EventHandler IncomingMessagesBmpChanged
		{
			add{ incomingMessagesBmpChanged += value; }
			remove{ incomingMessagesBmpChanged -= value; }
		}

		/// <summary>
		/// Returns the tip indicating the number of messages to receive.
		/// </summary>
		public string IncomingMessagesTip
		{
			get { return incomingMessagesTip; }
		}

		/// <summary>
		/// Same forwarding as for the icon: IncomingMessagesTipChanged goes through this event into
		/// incomingMessagesTipChangedHandlers, which ProcessCountSyncIn invokes.
		/// </summary>
		event System.EventHandler incomingMessagesTipChanged
		{
			add{ incomingMessagesTipChangedHandlers += value; }
			remove{ incomingMessagesTipChangedHandlers -= value; }
		}
		/// <summary>
		/// Listen to this event to know when the IncomingMessagesTip has changed
		/// </summary>
		public event System.EventHandler IncomingMessagesTipChanged
		{
			add{ incomingMessagesTipChanged += value; }
			remove{ incomingMessagesTipChanged -= value; }
		}

		/// <summary>
		/// syncIfNeeded travels as the UserData of the UICallbackState, not in prms, and
		/// GetNMessagesCallBack reads it back. Token and public id are read now.
		/// </summary>
		internal void EnqueueGetNMessages( bool syncIfNeeded, bool onlyOne )
		{			
			// Send Request
			App.MainForm.EnqueueAction( new QueueableAction( QueueableGetNMessages ), new UICallbackState( new AsyncCallback( GetNMessagesCallBack ), syncIfNeeded ), new object[] { App.Identity.Token, App.Identity.PublicId }, onlyOne );
		}

		/// <summary>
		/// Returns true without sending anything unless the identity is validated and the client is
		/// logged in. Otherwise it checks the two string parameters, starts BeginGetNMessages1 and
		/// returns false.
		/// </summary>
		private bool QueueableGetNMessages( UICallbackState callbackState, params object[] prms )
		{
			try
			{
				if( !App.Identity.Validated || !_LoggedIn )
					return true;

				// appel WebServices
				if( prms == null || prms.Length != 2 || !(prms[0] is string) || !(prms[1] is string) )
					throw new ArgumentException( "Invalid number and/or type of parameters to QueueableGetNMessages.", "prms" );
				accompliceService.BeginGetNMessages1( ( string ) prms[0], (string) prms[1], 
					new AsyncCallback( App.MainForm.MarshalToUIThread )
					,callbackState 
					); //GetMessages

				return false;
			}
			catch( Exception ex )
			{
				App.StatusBarData.SetLineStatus( LineStatus.LineError, ex.Message );
				Trace.WriteLineIf( App.TraceSwitch.TraceError, Util.GetAllExceptionMessages(ex), "EXCEPTION" );
				return true;
			}
		}

		/// <summary>
		/// On Continue, stores the server's count and enqueues a sync when the incoming or outgoing
		/// count is positive and the queued check asked for one. Other severities return without
		/// changing the count. loggedIn is cleared only after an exception.
		/// </summary>
		void GetNMessagesCallBack( IAsyncResult ar )
		{
			LineStatus ls;
			string tip;
			try
			{
                int countSyncIn;
				
				Communicator.ReturnSeverityLevel returnSeverityLevel = ProcessReturnValues( 
					this.accompliceService.EndGetNMessages1( ar, out countSyncIn )
					);

				if( returnSeverityLevel == Communicator.ReturnSeverityLevel.Continue )
				{
					ProcessCountSyncIn(countSyncIn);

					if(countMessagesToSyncIn > 0 || countMessagesToSyncOut > 0)
					{
						// UserData is the boxed bool given in EnqueueGetNMessages, and the cast
						// relies on that state object.
						bool syncIfNeeded = (bool) ((UICallbackState) ar.AsyncState).UserData;
						if( syncIfNeeded )
							EnqueueSync();
					}
				}
				return;
			}
			catch( SoapException ex )
			{
				tip = ex.Message;
				ls = LineStatus.ServerError;
				Trace.WriteLineIf( App.TraceSwitch.TraceError, Util.GetAllExceptionMessages(ex), "SERVER COMMUNICATION" );
				App.StatusBarData.SetLineStatus( ls, tip );
			}
			catch( WebException ex )
			{
				tip = ex.Message;
				ls = LineStatus.LineError;
				Trace.WriteLineIf( App.TraceSwitch.TraceError, Util.GetAllExceptionMessages(ex), "WEB COMMUNICATION" );
				App.StatusBarData.SetLineStatus( ls, tip );
			}
			catch( Exception ex )
			{
				tip = ex.Message;
				ls = LineStatus.LineError;
				Trace.WriteLineIf( App.TraceSwitch.TraceError, Util.GetAllExceptionMessages(ex), "EXCEPTION" );
				App.StatusBarData.SetLineStatus( ls, tip );
			}

			_LoggedIn = false;
		}

		/// <summary>
		/// Updates the incoming count and raises notifications only when something visible changes.
		/// The tip changes whenever the count differs.
		/// </summary>
		private void ProcessCountSyncIn( int result )
		{
			int oldCountMessagesToSyncIn = countMessagesToSyncIn;
			countMessagesToSyncIn = result;

			//icone
			if( ( oldCountMessagesToSyncIn != 0 ) ^ ( countMessagesToSyncIn != 0 ) )
			{
				// The icon depends only on zero versus non-zero. Going from 0 to 3 swaps in the
				// full icon, 3 to 5 keeps it, and 5 to 0 swaps in the empty one.
				inBoxBmp = countMessagesToSyncIn == 0 ? inBoxEmptyBmp : inBoxFullBmp;
				if( incomingMessagesBmpChangedHandlers != null )
					incomingMessagesBmpChangedHandlers( this, EventArgs.Empty );
			}

			//tip
			if( oldCountMessagesToSyncIn != countMessagesToSyncIn )
			{
				// Chooses the no-message, one-message or formatted text; for example, a count of 5
				// formats inMessages with 5.
				incomingMessagesTip = 
					( countMessagesToSyncIn == 0 ? noInMessages :
					( countMessagesToSyncIn == 1 ? oneInMessage :
					string.Format( inMessages, countMessagesToSyncIn ) ) );
				if( incomingMessagesTipChangedHandlers != null )
					incomingMessagesTipChangedHandlers( this, EventArgs.Empty );
			}
		}
		#endregion

		#region Outgoing message counter operations

		/// <summary>
		/// Returns the number of messages we believe the local data contains to sync
		/// </summary>
		public int CountMessagesToSyncOut
		{
			get { return countMessagesToSyncOut; }
		}

		/// <summary>
		/// Returns an 32x32 image representing the icon for outgoing messages (either full or empty)
		/// </summary>
		public Image OutgoingMessagesBmp
		{
			get { return outBoxBmp; }
		}

		/// <summary>
		/// Same forwarding pattern: OutgoingMessagesBmpChanged goes through this event into
		/// outgoingMessagesBmpChangedHandlers.
		/// </summary>
		event System.EventHandler outgoingMessagesBmpChanged
		{
			add{ outgoingMessagesBmpChangedHandlers += value; }
			remove{ outgoingMessagesBmpChangedHandlers -= value; }
		}
		/// <summary>
		/// Listen to this event to know when the OutgoingMessagesBmp itself has changed
		/// </summary>
		public event System.EventHandler OutgoingMessagesBmpChanged
		{
			add{ outgoingMessagesBmpChanged += value; }
			remove{ outgoingMessagesBmpChanged -= value; }
		}

		/// <summary>
		/// Returns the tip indicating the number of messages to send.
		/// </summary>
		public string OutgoingMessagesTip
		{
			get { return outgoingMessagesTip; }
		}

		/// <summary>
		/// Same forwarding pattern: OutgoingMessagesTipChanged goes through this event into
		/// outgoingMessagesTipChangedHandlers.
		/// </summary>
		event System.EventHandler outgoingMessagesTipChanged
		{
			add{ outgoingMessagesTipChangedHandlers += value; }
			remove{ outgoingMessagesTipChangedHandlers -= value; }
		}
		/// <summary>
		/// Listen to this event to know when the OutgoingMessagesTip has changed
		/// </summary>
		public event System.EventHandler OutgoingMessagesTipChanged
		{
			add{ outgoingMessagesTipChanged += value; }
			remove{ outgoingMessagesTipChanged -= value; }
		}

		/// <summary>
		/// Queues the outgoing count with no callback and no parameters; the count runs inside the
		/// queued action itself.
		/// </summary>
		internal void EnqueueCountSyncOut( bool onlyOne )
		{
			App.MainForm.EnqueueAction( new QueueableAction( QueueableCountSyncOut ), new UICallbackState(), null, onlyOne );
		}

		/// <summary>
		/// Runs CountSyncOut on the queue. Errors are only traced, never shown on the status bar,
		/// and the method always returns true.
		/// </summary>
		internal bool QueueableCountSyncOut( UICallbackState callbackState, params object[] prms )
		{
			try
			{
				CountSyncOut();
			}
			catch( Exception ex )
			{
				Trace.WriteLineIf( App.TraceSwitch.TraceError, "Error in QueueableCountSyncOut: " + Util.GetAllExceptionMessages(ex), "EXCEPTION" );
			}

			return true;
		}
		#endregion		
	}
}
