/*
 * Prepares and starts the outgoing sync for the current identity. Init returns at once and
 * resolves the server address, proxy and service client on a pool thread, then sets syncInit when
 * they are ready. EnqueueSyncOut queues QueueableSyncOut on the main form. QueueableSyncOut calls
 * BuildSyncLists, which walks the Comms rows that still need sync: deleted rows first, then added,
 * then changed. It fans each row out to every contact who should receive it. When anything
 * results, messages are built and SendMessages is started asynchronously. syncLists is the state
 * shared across these steps: it must be null when a build starts, and QueueableSyncOut nulls it
 * again whenever no send is started.
 */
using System;
using System.Configuration;

namespace Solnotec
{
	public partial class Communicator
	{
        #region Fields

		internal const string relationFixRequestPattern = "relationFix.Request.";
		internal const string relationFixResponsePattern = "relationFix.Response.";
		internal const string activityFixRequestPattern = "activityFix.Request.";
		internal const string activityFixResponsePattern = "activityFix.Response.";
		public const string idField = "Id";
		public const string newIdField = "NewId";
		public const string firstField = "First";
		public const string lastField = "Last";
		public const string emailField = "Email";
		public const string aliasField = "Alias";
		public const string statusField = "RegistrationStatus";
		/// <summary>
		/// Holds every message passed to SyncLog, whether or not it was traced; ClearSyncLog
		/// empties it.
		/// </summary>
		System.Collections.ArrayList statusMessages = new System.Collections.ArrayList();
		bool gotNewShareRequests = false;
		internal bool gotNewNotifications = false;

		/// <summary>
		/// Each of the three filters selects Comms rows for one SyncReason whose state is NeedsSync
		/// or PickedUp. Because PickedUp is included, rows marked by an earlier pass keep being
		/// selected until they leave that state.
		/// </summary>
		string syncStateAddedFilter =
			String.Format("(SyncState = {0} OR SyncState = {1}) AND SyncReason = {2}",
				(int)Controller.SyncStates.NeedsSync,
				(int)Controller.SyncStates.PickedUp,
				(int)Controller.SyncReasons.Added
				);

		string syncStateChangedFilter =
			String.Format("(SyncState = {0} OR SyncState = {1}) AND SyncReason = {2}",
				(int)Controller.SyncStates.NeedsSync,
				(int)Controller.SyncStates.PickedUp,
				(int)Controller.SyncReasons.Changed
				);

		string syncStateDeletedFilter =
			String.Format("(SyncState = {0} OR SyncState = {1}) AND SyncReason = {2}",
				(int)Controller.SyncStates.NeedsSync,
				(int)Controller.SyncStates.PickedUp,
				(int)Controller.SyncReasons.Deleted
				);

		string syncStatePickedUpFilter =
			String.Format("SyncState = {0}",
				(int)Controller.SyncStates.PickedUp
				);
						
		bool stopReportWebFails = false;

		/// <summary>
		/// Filled by BuildSyncLists and read afterwards by message building. A non-null value at
		/// the start of BuildSyncLists is treated as reentrance and throws.
		/// </summary>
		System.Collections.Hashtable syncLists;
		System.Collections.Hashtable messageLists;
		/// <summary>
		/// Built only when RobustnessEnabled is true; otherwise it keeps whatever value it had
		/// before.
		/// </summary>
		System.Collections.Hashtable relationFixLists;
		string messageVersion = null;
		bool robustnessEnabled = true;

		/// <summary>
		/// Backing field for IsInSyncIn.
		/// </summary>
		internal bool isInSyncIn = false;
		internal Solnotec.AccompliceService.AccompliceService accompliceService;

        #endregion

		/// <summary>
		/// The static constructor has already loaded the bitmaps by the time this runs, so both box
		/// icons start as the loaded empty images. The delegate is kept so SendMessages can later
		/// be started with BeginInvoke.
		/// </summary>
		public Communicator()
		{
			dlgtSendMessages = new SendMessagesHandler(SendMessages);
			inBoxBmp = inBoxEmptyBmp;
			outBoxBmp = outBoxEmptyBmp;
		}

        #region Init

        /// <summary>
        /// Returns before the server address, proxy and service exist; code that needs
        /// accompliceService has to wait for syncInit, which InitImpl sets at its end.
        /// </summary>
        public void Init()
		{
            Settings.Register (this);
            System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(InitImpl));
		}

		/// <summary>
		/// The URL is chosen in this order: the application setting "ServerUri", then a config key
		/// made of the Windows user name followed by "ServerUri", then the plain "ServerUri" config
		/// key. For a user named X the second key is "XServerUri". An empty string counts as
		/// missing at each step.
		/// </summary>
		private void InitImpl(object obj)
		{
			//If an URL has been configured into the settings file, use it
			string url = App.Controller.Settings.GetSetting("ServerUri");
			if (url == null || url.Length == 0)
			{
			    // if a 'user specific' override value is present, use it
				string user = Environment.UserName;
                url = ConfigurationSettings.AppSettings[user + "ServerUri"];

			    // otherwise look for 'default' entry in configuration file
				if (url == null || url.Length == 0)
				{
                    url = ConfigurationSettings.AppSettings["ServerUri"];

                    if (url == null || url.Length == 0)
                    {
                        // With no URL found anywhere, the user is told to reinstall, the catch
                        // mode is switched to Close and an exception is thrown from this pool
                        // thread. syncInit is then never set.
                        System.Windows.Forms.MessageBox.Show(App.DialogParent, "The application encountered serious problem and needs to close. Please, reinstall Accomplice and try again.", "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                        App.ExceptionCatchMode = App.ExceptionCatchModes.Close;
                        throw new System.Exception("The application encountered serious problem and needs to close. Please, reinstall Accomplice and try again.");
                    }
				}
			}

            System.Net.IWebProxy proxy = null;
            // Any exception while installing ProxyConfig as the global proxy, or while applying
            // its credentials, falls back to the system default proxy. Initialization continues
            // either way.
            try
			{
				ProxyConfig pc = new ProxyConfig();
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
				Settings.Register(pc);
                System.Net.GlobalProxySelection.Select = pc;
				//We work with WebClientProtocol object, explicitly setting the
				//proxy credentials when we need to.
                App.Preferences.SetProxyCredentials();
                proxy = pc;
			}
			catch
			{
                proxy = System.Net.WebProxy.GetDefaultProxy();
                System.Net.GlobalProxySelection.Select = proxy;
			}

            // Looks up the ServicePoint for the server URL through the chosen proxy before the
            // first web call is made.
            System.Net.ServicePointManager.FindServicePoint(url, proxy);

			accompliceService = new Solnotec.AccompliceService.AccompliceService();
			accompliceService.Url = url;
			System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceInfo,
				String.Format("Will connect to: {0}",
					accompliceService.Url
					), "TRACE"
				);
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Arrow;
            // Set last, after accompliceService and its Url are assigned, so a waiter released by
            // this event sees a fully configured client. A ManualResetEvent stays signaled, so
            // later waiters pass straight through.
            syncInit.Set();
		}
		/// <summary>
		/// Reads accompliceService, which is only assigned at the end of InitImpl; before then this
		/// getter throws.
		/// </summary>
		internal string ServerUrl
		{
			get
			{
				return accompliceService.Url;
			}
		}

		/// <summary>
		/// Static, so one signal is shared by every Communicator instance. waitSyncTimeout starts
		/// at 2000 and is replaced in the static constructor when the "waitSyncTimeout" setting
		/// parses as an integer.
		/// </summary>
		static System.Threading.ManualResetEvent syncInit = new System.Threading.ManualResetEvent(false);
		static readonly int waitSyncTimeout = 2000;

        #endregion

        #region Sync Logging

        /// <summary>
        /// Always records the message in statusMessages; it goes to the trace output only when
        /// trace is true.
        /// </summary>
        private void SyncLog(bool trace, string message)
		{
			if (trace)
			{
				System.Diagnostics.Trace.WriteLine(message);
			}
			statusMessages.Add(message);
		}
		private void ClearSyncLog()
		{
			statusMessages.Clear();
		}

        #endregion

		/// <summary>
		/// Walks every note link on the activity's base. It sends a note and its link to the
		/// contact only when the note is public and owned by the current identity, so private notes
		/// and notes from other owners are never forwarded here.
		/// </summary>
		internal void AddSharedNotes(int contactId, Controller.InheritedActivity activity)
		{
			Controller.InheritedActivitiesNotesLink[] notesLinks = (Controller.InheritedActivitiesNotesLink[]) App.Controller.ActivitiesNotes.Select(String.Format("activityBaseId = {0}", activity.ActivityBaseId));
			Controller.InheritedNote note;
			foreach (Controller.InheritedActivitiesNotesLink noteLink in notesLinks)
			{
				note = (Controller.InheritedNote) App.Controller.Notes.FindById(noteLink.NoteId);
				if (note.Privacy == Controller.NotePrivacy.Public && note.Owner == App.Identity.Id)
				{
					AddNotesSync(contactId, note);
					AddActivitiesNotesSync(contactId, noteLink);
				}
			}
		}



		/// <summary>
		/// These templates are filled with String.Format; {0} takes the list of email addresses,
		/// indented under the first line.
		/// </summary>
		private const string codesSentMessageFragment =
@"Verification codes have been sent to each of the following email addresses,
along with instructions for completing registration and verifying additional emails:
   {0}";

		private const string codesVerifiedMessageFragment =
@"The following email addresses have now been associated with your account:
   {0}
Accomplice users who know you by these email addresses can now start
sharing with you by simply entering your email.";

		private const string firstVerificationMessageFragment =
@"Congratulations! Your Accomplice account is registered and verified.
You can now share activities with other Accomplice users.
And feel free to share with non-Accomplice users too,
by adding their emails to an activity's team.";

		private const string wrongCodeMessageFragment =
@"The verification codes you entered for the following emails were incorrect:
   {0}
Try copying them directly from the email and pasting them into Accomplice.
Each code you receive can only be used once.
If you tried to reuse a code you received for a different computer,
PLEASE READ the Help topic about multiple computer use BEFORE PROCEEDING.";
		
		private bool doPop407 = true;

		private bool canTalkToServer = true;
		private bool loggedIn = false;

        #region EnqueueSyncOut, QueueableSyncOut

        /// <summary>
        /// Always passes true as the single parameter, so a queued pass marks rows as PickedUp.
        /// SyncOutCallback is wrapped in the UICallbackState that QueueableSyncOut hands on to the
        /// send.
        /// </summary>
        internal void EnqueueSyncOut(bool onlyOne)
		{
			App.MainForm.EnqueueAction(QueueableSyncOut, new UICallbackState(new AsyncCallback(SyncOutCallback)), new object[] {true}, onlyOne);
		}
		/// <summary>
		/// Returns false only after SendMessages has been started asynchronously. Every other path,
		/// including an unvalidated identity, a lost connection, nothing to send and an exception,
		/// returns true.
		/// </summary>
		private bool QueueableSyncOut(UICallbackState cbState, params object[] prms)
		{
			// Exits before any list is built, so syncLists and the Comms rows stay untouched until
			// a later pass.
			if (!App.Identity.Validated || !App.ConnectionOK)
			{
				return true;
			}

			// prms must hold exactly one element, and it must be a bool; any other type fails the
			// cast on the next line.
			if (prms.Length != 1)
			{
				throw new ArgumentException("Invalid number and/or type of parameters to QueueableSyncOut.", "prms");
			}
			bool trueSync = (bool) prms[0];

			try
			{
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
				App.StatusBarData.StatusBarMessage = "Sending messages...";
				// Lets the status bar and cursor repaint before the synchronous list building
				// starts.
				System.Windows.Forms.Application.DoEvents();

				BuildSyncLists(trueSync);
				// A send also starts when no recipient entries were built but fix responses are
				// pending.
				if (syncLists.Count > 0 || App.Controller.NeedToSendFixResponses())
				{
					messageLists = BuildMessages(MessageType.Content);
					if (RobustnessEnabled)
					{
						relationFixLists = BuildFixRelationResponseMessages();
					}
					// SendMessages runs on a pool thread with the lists still set; its completion
					// goes through MarshalToUIThread, with cbState as the async state. syncLists
					// is deliberately not nulled on this path.
					dlgtSendMessages.BeginInvoke(trueSync, new AsyncCallback(App.MainForm.MarshalToUIThread), cbState);
					return false;
				}
				else
				{
					// Resets the lists so the next BuildSyncLists call does not mistake this pass
					// for reentrance.
					syncLists = null;
				}
			}
			catch( Exception e)
			{
				// Same reset on failure; without it every later sync-out would throw at the
				// reentrance check.
				syncLists = null;
				ProcessSyncException(e);
			}
			finally
			{
				// Runs on every path, including after the asynchronous send starts. The status
				// text below is cleared only on the synchronous paths, because return false skips
				// it.
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
			}
			App.StatusBarData.StatusBarMessage = String.Empty;
			return true;
		}
        
        #endregion

        #region Building Sync Lists

		/// <summary>
		/// All row changes made during the walk fall between SuspendAutoPersist and
		/// ResumeAutoPersist; the finally resumes persistence even when an unhandled id type throws
		/// midway.
		/// </summary>
		private void BuildSyncLists(bool trueSync)
		{
			App.Controller.SuspendAutoPersist();
			try
			{
				if (syncLists != null)
				{
					throw new Exception("Detected QueueableSyncOut reentrance or syncLists was not null-ed.");
				}
				syncLists = new System.Collections.Hashtable();

				// deleted records: only syncs are sent out
				Controller.InheritedComm[] comms = App.Controller.Comms.Select(syncStateDeletedFilter) as Controller.InheritedComm[];
				foreach (Controller.InheritedComm comm in comms)
				{
					if (App.Controller.ids.IsTypeId(Controller.Ids.TableType.Sync, comm.LocalId))
					{
						BuildSyncSync(comm.LocalId, trueSync);
						if (trueSync)
						{
							// With trueSync false, the lists are built but Comms rows keep their
							// state.
							comm.SyncState = (int)Controller.SyncStates.PickedUp;
						}
					}
				}

				// added records
				comms = App.Controller.Comms.Select(syncStateAddedFilter) as Controller.InheritedComm[];
				foreach (Controller.InheritedComm comm in comms)
				{
					SyncLog(App.TraceSwitch.TraceInfo, String.Format("Processing comm object localid={0}, publicId='{1}'", comm.LocalId, comm.PublicId));
					if (comm.SyncState == (int)Controller.SyncStates.Synced && !App.Controller.ids.IsTypeId(Controller.Ids.TableType.Sync, comm.LocalId))
					{
						continue;
					}

					// The LocalId alone decides which table a row belongs to. An id matching none
					// of the branches throws below and aborts the whole pass, leaving rows already
					// handled in this call marked PickedUp.
					if (App.Controller.ids.IsTypeId(Controller.Ids.TableType.Share, comm.LocalId))
					{
						BuildNewShareSync(comm.LocalId, trueSync);
					}
					else if (App.Controller.ids.IsTypeId(Controller.Ids.TableType.ShareChange, comm.LocalId))
					{
						// Recipients of a share change are the destinations of every pending
						// change on the same base, the change's own destination, and every share
						// contact except the current identity and that destination. The current
						// identity is never a recipient.
						Controller.InheritedShareChange shareChange = App.Controller.ShareChanges.FindById(comm.LocalId) as Controller.InheritedShareChange;
						Controller.InheritedShareChange[] baseChanges = (Controller.InheritedShareChange[]) App.Controller.ShareChanges.Select("ActivityBaseId = " + shareChange.ActivityBaseId);
						foreach (Controller.InheritedShareChange baseChange in baseChanges)
						{
							if (baseChange.SyncState == Controller.SyncStates.NeedsSync || baseChange.SyncState == Controller.SyncStates.PickedUp)
							{
								if (baseChange.DestinationContact != App.Identity.Id)
								{
									AddShareChangeSync(baseChange.DestinationContact, shareChange);
								}
							}
						}
						if (shareChange.DestinationContact != App.Identity.Id)
						{
							AddShareChangeSync(shareChange.DestinationContact, shareChange);
						}
						Controller.InheritedActivitiesShare[] shares = (Controller.InheritedActivitiesShare[]) App.Controller.ActivitiesShares.Select(String.Format("ACTIVITYBASEID = {0}", shareChange.ActivityBaseId));
						foreach (Controller.InheritedActivitiesShare share in shares)
						{
							if (share.ContactId != App.Identity.Id && share.ContactId != shareChange.DestinationContact)
							{
								AddShareChangeSync(share.ContactId, shareChange);
							}
						}
					}
					else if (App.Controller.ids.IsTypeId(Controller.Ids.TableType.ActivityBase, comm.LocalId))
					{
						// An activity base is sent only by its requestor. It is marked PickedUp
						// only when the base has shares; when only pending share changes exist, it
						// is still sent to their destinations but keeps its state.
						Controller.InheritedActivityBase activityBase = (Controller.InheritedActivityBase) App.Controller.ActivityBases.FindById(comm.LocalId);
						if (Util.IsRowThere(activityBase) && activityBase.Requestor == App.Identity.Id)
						{
							Controller.InheritedShareChange[] baseChanges = (Controller.InheritedShareChange[]) App.Controller.ShareChanges.Select("ActivityBaseId = " + activityBase.Id);
							foreach (Controller.InheritedShareChange baseChange in baseChanges)
							{
								if (baseChange.SyncState == Controller.SyncStates.NeedsSync || baseChange.SyncState == Controller.SyncStates.PickedUp)
								{
									if (baseChange.DestinationContact != App.Identity.Id)
									{
										AddActivityBaseSync(baseChange.DestinationContact, activityBase);
									}
								}
							}
							Controller.InheritedActivitiesShare[] shares = App.Controller.ActivitiesShares.GetSharesByBase(activityBase.Id);
							if (shares.Length > 0)
							{
								foreach (Controller.InheritedActivitiesShare share in shares)
								{
									if (share.ContactId != App.Identity.Id)
									{
										AddActivityBaseSync(share.ContactId, activityBase);
									}
								}
								if (trueSync)
								{
									activityBase.SyncState = Controller.SyncStates.PickedUp;
								}
							}
						}
					}
					else if (App.Controller.ids.IsTypeId(Controller.Ids.TableType.Activity, comm.LocalId))
					{
						Controller.InheritedActivity activity = App.Controller.Activities.FindById(comm.LocalId) as Controller.InheritedActivity;
						// The continue also skips the Comms state update at the end of the loop,
						// so a missing or foreign activity's row stays selected on later passes.
						if (!Util.IsRowThere(activity) || activity.Owner != App.Identity.Id)
						{
							continue;
						}
						Controller.InheritedShareChange[] baseChanges = (Controller.InheritedShareChange[]) App.Controller.ShareChanges.Select("ActivityBaseId = " + activity.ActivityBaseId);
						foreach (Controller.InheritedShareChange baseChange in baseChanges)
						{
							if (baseChange.SyncState == Controller.SyncStates.NeedsSync || baseChange.SyncState == Controller.SyncStates.PickedUp)
							{
								if (baseChange.DestinationContact != App.Identity.Id)
								{
									AddActivityPlus(baseChange.DestinationContact, activity, trueSync);
								}
							}
						}
						Controller.InheritedActivitiesShare[] shares = App.Controller.ActivitiesShares.GetSharesByBase(activity.ActivityBaseId);
						if (shares.Length > 0)
						{
							foreach (Controller.InheritedActivitiesShare share in shares)
							{
								// Tentative activities are held back from existing share contacts,
								// though the loop above still sends them to the destinations of
								// pending share changes.
								if (share.ContactId != App.Identity.Id && !activity.Tentative)
								{
									AddActivityPlus(share.ContactId, activity, trueSync);
								}
							}
						}
					}
					else if (App.Controller.ids.IsTypeId(Controller.Ids.TableType.Sync, comm.LocalId))
					{
						BuildSyncSync(comm.LocalId, trueSync);
					}
					else if (App.Controller.ids.IsTypeId(Controller.Ids.TableType.Note, comm.LocalId))
					{
						BuildNoteSync(comm.LocalId);
					}
					else if (App.Controller.ids.IsTypeId(Controller.Ids.TableType.Relation, comm.LocalId))
					{
						BuildRelationSync(comm.LocalId, trueSync);
					}
					else if (App.Controller.ids.IsTypeId(Controller.Ids.TableType.NoteLink, comm.LocalId))
					{
						BuildNoteLinkSync(comm.LocalId);
					}
					else
					{
						throw new Exception("Unhandled type of sync object " + comm.LocalId);
					}

					// Marked only after the type handler ran without throwing.
					if (trueSync)
					{
						comm.SyncState = (int)Controller.SyncStates.PickedUp;
					}
				}

				// changed records
				comms = App.Controller.Comms.Select(syncStateChangedFilter) as Controller.InheritedComm[];
				// The changed pass handles Share, ActivityBase, Activity, Note and Relation ids.
				// Any other type, such as Sync, NoteLink or ShareChange, reaches the throw below.
				foreach (Controller.InheritedComm comm in comms)
				{
					SyncLog(App.TraceSwitch.TraceInfo, String.Format("Processing comm object localid={0}, publicId='{1}'", comm.LocalId, comm.PublicId));
					if (App.Controller.ids.IsTypeId(Controller.Ids.TableType.Share, comm.LocalId))
					{
						BuildChangedShareSync(comm.LocalId);
					}
					else if (App.Controller.ids.IsTypeId(Controller.Ids.TableType.ActivityBase, comm.LocalId))
					{
						Controller.InheritedActivityBase activityBase = (Controller.InheritedActivityBase) App.Controller.ActivityBases.FindById(comm.LocalId);
						if (Util.IsRowThere(activityBase) && activityBase.Requestor == App.Identity.Id)
						{
							Controller.InheritedShareChange[] baseChanges = (Controller.InheritedShareChange[]) App.Controller.ShareChanges.Select("ActivityBaseId = " + activityBase.Id);
							foreach (Controller.InheritedShareChange baseChange in baseChanges)
							{
								if (baseChange.SyncState == Controller.SyncStates.NeedsSync || baseChange.SyncState == Controller.SyncStates.PickedUp)
								{
									if (baseChange.DestinationContact != App.Identity.Id)
									{
										AddActivityBaseSync(baseChange.DestinationContact, activityBase);
									}
								}
							}
							Controller.InheritedActivitiesShare[] shares = App.Controller.ActivitiesShares.GetSharesByBase(activityBase.Id);
							if (shares.Length > 0)
							{
								foreach (Controller.InheritedActivitiesShare share in shares)
								{
									if (share.ContactId != App.Identity.Id)
									{
										AddActivityBaseSync(share.ContactId, activityBase);
									}
								}
								if (trueSync)
								{
									activityBase.SyncState = Controller.SyncStates.PickedUp;
								}
							}
						}
					}
					else if (App.Controller.ids.IsTypeId(Controller.Ids.TableType.Activity, comm.LocalId))
					{
						// Unlike the added pass, a changed activity is sent to every share contact
						// with no owner or Tentative check. It is not sent to destinations of
						// pending share changes.
						Controller.InheritedActivity activity = (Controller.InheritedActivity) App.Controller.Activities.FindById(comm.LocalId);
						if (Util.IsRowThere(activity))
						{
							Controller.InheritedActivitiesShare[] shares = App.Controller.ActivitiesShares.GetSharesByBase(activity.ActivityBaseId);
							if (shares.Length > 0)
							{
								foreach (Controller.InheritedActivitiesShare share in shares)
								{
									if (share.ContactId != App.Identity.Id)
									{
										AddActivitySync(share.ContactId, activity, trueSync);
									}
								}
								if (trueSync)
								{
									activity.SyncState = Controller.SyncStates.PickedUp;
								}
							}
						}
					}
					else if (App.Controller.ids.IsTypeId(Controller.Ids.TableType.Note, comm.LocalId))
					{
						BuildNoteSync(comm.LocalId);
					}
					else if (App.Controller.ids.IsTypeId(Controller.Ids.TableType.Relation, comm.LocalId))
					{
						BuildRelationSync(comm.LocalId, trueSync);
					}
					else
					{
						throw new Exception("Unhandled type of sync object" + comm.LocalId);
					}

					if (trueSync)
					{
						comm.SyncState = (int)Controller.SyncStates.PickedUp;
					}
				}
			}
			finally
			{
				App.Controller.ResumeAutoPersist();
			}
		}

		/// <summary>
		/// When the Comms row says Deleted, only the Sync row itself is sent to its contact.
		/// Otherwise ActionType picks the referenced object: 1 for a relation, 2 for a note link
		/// and 4 for an activity. Any other value, or a missing object, sends nothing.
		/// </summary>
		internal void BuildSyncSync(int localId, bool trueSync)
		{
			Controller.InheritedSync sync = App.Controller.Syncs.FindById(localId) as Controller.InheritedSync;
			if (App.Controller.Comms.SyncReason(sync.Id) == Controller.SyncReasons.Deleted)
			{
				AddSyncSync(sync.ContactId, sync);
				return;
			}

			if (sync.ActionType == 1)
			{
				Controller.InheritedActivitiesRelation relation = (Controller.InheritedActivitiesRelation) App.Controller.ActivitiesRelations.FindById(sync.ObjectId);
				if (relation != null)
				{
					AddActivityRelationSync(sync.ContactId, relation, trueSync);
					if (trueSync)
					{
						relation.SyncState = Controller.SyncStates.PickedUp;
					}
				}
			}
			else if (sync.ActionType == 2)
			{
				Controller.InheritedActivitiesNotesLink noteLink = (Controller.InheritedActivitiesNotesLink) App.Controller.ActivitiesNotes.FindById(sync.ObjectId);
				if (noteLink != null)
				{
					AddActivitiesNotesSync(sync.ContactId, noteLink);
					if (Util.IsRowThere(noteLink.Note) && noteLink.Note.Privacy == Controller.NotePrivacy.Public)
					{
						// Rather than sending the public note directly, this marks the note's
						// Comms row NeedsSync/Added, so the added filter selects it for sending.
						App.Controller.Comms.SetSync(noteLink.Note.Id, Controller.SyncStates.NeedsSync, Controller.SyncReasons.Added);
					}
				}
			}
			else if (sync.ActionType == 4)
			{
				Controller.InheritedActivity activity = (Controller.InheritedActivity) App.Controller.Activities.FindById(sync.ObjectId);
				if (activity != null)
				{
					// Only the first share found for this base and contact is used, and the
					// activity goes to that share's contact.
					Controller.InheritedActivitiesShare[] shares = App.Controller.ActivitiesShares.GetSharesByBaseContact(activity.ActivityBaseId, sync.ContactId);
					if (shares != null && shares.Length > 0)
					{
						AddActivityPlus(shares[0].ContactId, activity, trueSync);
					}
				}
			}
		}

		/// <summary>
		/// A missing share deletes its orphaned Comms row and returns. A share belonging to the
		/// current identity goes to every shared contact and to each pending change destination. A
		/// share for someone else triggers a full catch-up for that new contact.
		/// </summary>
		internal void BuildNewShareSync(int localId, bool trueSync)
		{
			Controller.InheritedActivitiesShare share = App.Controller.ActivitiesShares.FindById(localId) as Controller.InheritedActivitiesShare;
			if (!Util.IsRowThere(share))
			{
				string warning = String.Format("Warning: Cannot find share with id = {0} from the Comms table record (we'll delete the Comms record)", localId);
				System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceError, "Warning in BuildNewShareSync: " + warning, "Communicator");
				Controller.InheritedComm comm = App.Controller.Comms.FindByLocalId(localId);
				if (Util.IsRowThere(comm))
				{
					comm.Delete();
				}
				return;
			}

			if (share.ContactId == App.Identity.Id)
			{
				// my own share goes to everybody the activity is shared with
				Controller.InheritedContact[] contacts = ((Controller.InheritedActivityBase) App.Controller.ActivityBases.FindById(share.ActivityBaseId)).GetSharedContacts();
				foreach (Controller.InheritedContact contact in contacts)
				{
					AddActivitiesShareSync(contact.Id, share);
				}
				Controller.InheritedShareChange[] baseChanges = (Controller.InheritedShareChange[]) App.Controller.ShareChanges.Select("ActivityBaseId = " + share.ActivityBaseId);
				foreach (Controller.InheritedShareChange baseChange in baseChanges)
				{
					if (baseChange.SyncState == Controller.SyncStates.NeedsSync || baseChange.SyncState == Controller.SyncStates.PickedUp)
					{
						if (baseChange.DestinationContact != App.Identity.Id)
						{
							AddActivitiesShareSync(baseChange.DestinationContact, share);
						}
					}
				}
				return;
			}

			// the new contact gets all shares of the activity, the others get the new share
			Controller.InheritedActivitiesShare[] baseShares = (Controller.InheritedActivitiesShare[]) App.Controller.ActivitiesShares.Select(String.Format("ActivityBaseId = {0}", share.ActivityBaseId));
			foreach (Controller.InheritedActivitiesShare baseShare in baseShares)
			{
				AddActivitiesShareSync(share.ContactId, baseShare);
				if (baseShare.ContactId != share.ContactId && baseShare.ContactId != App.Identity.Id)
				{
					AddActivitiesShareSync(baseShare.ContactId, share);
				}
			}

			Controller.InheritedActivityBase activityBase = (Controller.InheritedActivityBase) App.Controller.ActivityBases.FindById(share.ActivityBaseId);
			AddActivityBaseSync(share.ContactId, activityBase);

			// The new contact also gets the base, plus my own activity and my public notes on it,
			// but only when that activity is not tentative.
			Controller.InheritedActivity activity = App.Controller.Activities.FindByActivityBaseIdOwner(activityBase.Id, App.Identity.Id);
			if (Util.IsRowThere(activity))
			{
				if (!activity.Tentative)
				{
					AddActivitySync(share.ContactId, activity, trueSync);
					if (trueSync)
					{
						activity.SyncState = Controller.SyncStates.PickedUp;
					}
					AddSharedNotes(share.ContactId, activity);
				}
				else
				{
					// A tentative activity is set to Synced without being sent, whatever the value
					// of trueSync.
					activity.SyncState = Controller.SyncStates.Synced;
				}
			}
			else
			{
				System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceError, String.Format("Warning in BuildNewShareSync: could not find my own activity for share {0}", localId), "Communicator");
			}
		}

		/// <summary>
		/// A missing share is ignored silently. Recipients are the pending change destinations plus
		/// every contact the base is shared with.
		/// </summary>
		internal void BuildChangedShareSync(int localId)
		{
			Controller.InheritedActivitiesShare share = (Controller.InheritedActivitiesShare) App.Controller.ActivitiesShares.FindById(localId);
			if (Util.IsRowThere(share))
			{
				Controller.InheritedShareChange[] baseChanges = (Controller.InheritedShareChange[]) App.Controller.ShareChanges.Select("ActivityBaseId = " + share.ActivityBaseId);
				foreach (Controller.InheritedShareChange baseChange in baseChanges)
				{
					if (baseChange.SyncState == Controller.SyncStates.NeedsSync || baseChange.SyncState == Controller.SyncStates.PickedUp)
					{
						if (baseChange.DestinationContact != App.Identity.Id)
						{
							AddActivitiesShareSync(baseChange.DestinationContact, share);
						}
					}
				}
				Controller.InheritedContact[] contacts = share.GetBase().GetSharedContacts();
				foreach (Controller.InheritedContact contact in contacts)
				{
					AddActivitiesShareSync(contact.Id, share);
				}
			}
		}

		/// <summary>
		/// Only public notes are sent. For every activity base the note is linked to, the note and
		/// that link go to the pending change destinations and to the base's shared contacts.
		/// </summary>
		internal void BuildNoteSync(int localId)
		{
			Controller.InheritedNote note = App.Controller.Notes.FindById(localId) as Controller.InheritedNote;
			if (Util.IsRowThere(note) && note.Privacy == Controller.NotePrivacy.Public)
			{
				Controller.InheritedActivitiesNotesLink[] noteLinks = (Controller.InheritedActivitiesNotesLink[]) App.Controller.ActivitiesNotes.Select(String.Format("NoteId = {0}", note.Id));
				foreach (Controller.InheritedActivitiesNotesLink noteLink in noteLinks)
				{
					Controller.InheritedShareChange[] baseChanges = (Controller.InheritedShareChange[]) App.Controller.ShareChanges.Select("ActivityBaseId = " + noteLink.ActivityBaseId);
					foreach (Controller.InheritedShareChange baseChange in baseChanges)
					{
						if (baseChange.SyncState == Controller.SyncStates.NeedsSync || baseChange.SyncState == Controller.SyncStates.PickedUp)
						{
							if (baseChange.DestinationContact != App.Identity.Id)
							{
								AddNotesSync(baseChange.DestinationContact, note);
								AddActivitiesNotesSync(baseChange.DestinationContact, noteLink);
							}
						}
					}
					Controller.InheritedContact[] contacts = noteLink.ActivityBase.GetSharedContacts();
					foreach (Controller.InheritedContact contact in contacts)
					{
						AddNotesSync(contact.Id, note);
						AddActivitiesNotesSync(contact.Id, noteLink);
					}
				}
			}
		}

		/// <summary>
		/// Resolves the link to its note and then sends that note together with all of its links,
		/// not only the link whose Comms row triggered the call. Private or missing notes send
		/// nothing.
		/// </summary>
		internal void BuildNoteLinkSync(int localId)
		{
			Controller.InheritedActivitiesNotesLink link = App.Controller.ActivitiesNotes.FindById(localId) as Controller.InheritedActivitiesNotesLink;
			if (Util.IsRowThere(link))
			{
				Controller.InheritedNote note = App.Controller.Notes.FindById(link.NoteId) as Controller.InheritedNote;
				if (Util.IsRowThere(note) && note.Privacy == Controller.NotePrivacy.Public)
				{
					Controller.InheritedActivitiesNotesLink[] noteLinks = (Controller.InheritedActivitiesNotesLink[]) App.Controller.ActivitiesNotes.Select(String.Format("NoteId = {0}", note.Id));
					foreach (Controller.InheritedActivitiesNotesLink noteLink in noteLinks)
					{
						Controller.InheritedShareChange[] baseChanges = (Controller.InheritedShareChange[]) App.Controller.ShareChanges.Select("ActivityBaseId = " + noteLink.ActivityBaseId);
						foreach (Controller.InheritedShareChange baseChange in baseChanges)
						{
							if (baseChange.SyncState == Controller.SyncStates.NeedsSync || baseChange.SyncState == Controller.SyncStates.PickedUp)
							{
								if (baseChange.DestinationContact != App.Identity.Id)
								{
									AddNotesSync(baseChange.DestinationContact, note);
									AddActivitiesNotesSync(baseChange.DestinationContact, noteLink);
								}
							}
						}
						Controller.InheritedContact[] contacts = noteLink.ActivityBase.GetSharedContacts();
						foreach (Controller.InheritedContact contact in contacts)
						{
							AddNotesSync(contact.Id, note);
							AddActivitiesNotesSync(contact.Id, noteLink);
						}
					}
				}
			}
		}

		/// <summary>
		/// A relation goes only to its SharedTo contact.
		/// </summary>
		internal void BuildRelationSync(int localId, bool trueSync)
		{
			Controller.InheritedActivitiesRelation relation = App.Controller.ActivitiesRelations.FindById(localId) as Controller.InheritedActivitiesRelation;
			if (Util.IsRowThere(relation))
			{
				AddActivityRelationSync(relation.SharedTo, relation, trueSync);
			}
		}

        #endregion

		private SendMessagesHandler dlgtSendMessages;
		private static System.Drawing.Bitmap inBoxEmptyBmp;
		private static System.Drawing.Bitmap inBoxFullBmp;
		private System.Drawing.Bitmap inBoxBmp;
		/// <summary>
		/// The counters and tips below hold the figures and text for the in-box and out-box
		/// indicators.
		/// </summary>
		private int countMessagesToSyncIn = 0;
		private string incomingMessagesTip = "There are no messages waiting for you on the server.";

		private int countMessagesToSyncOut = 0;
		private int countContactsToSyncOut = 0;
		private int cntActivityBasesOut = 0;
		private int cntActivitiesOut = 0;
		private int cntNotesOut = 0;
		private int cntActivitiesNotes = 0;
		private int cntRelationsOut = 0;
		private int cntSharesOut = 0;
		private int cntShareChangesOut = 0;
		private static System.Drawing.Bitmap outBoxEmptyBmp;
		private static System.Drawing.Bitmap outBoxFullBmp;
		private System.Drawing.Bitmap outBoxBmp;
		private string outgoingMessagesTip = "There are no messages that need to be sent to the server.";
		/// <summary>
		/// The none, one and {0} variants are chosen by message count; {0} takes the number.
		/// </summary>
		private const string noInMessages = "There are no messages waiting for you on the server.";
		private const string oneInMessage = "There is 1 message waiting for you on the server:";
		private const string inMessages = "There are {0} messages waiting for you on the server:";
		private const string noOutMessages = "There are no messages that need to be sent to the server.";
		private const string oneOutMessage = "There is 1 message waiting to be sent to the server:";
		private const string outMessages = "There are {0} messages waiting to be sent to the server:";

		/// <summary>
		/// Runs before any instance exists, which is why the constructor can rely on the bitmaps.
		/// toSyncFilter matches NeedsSync or PickedUp with any SyncReason.
		/// </summary>
		static Communicator()
		{
			outBoxEmptyBmp = Images.GetBitmap("OutBoxEmpty.bmp");
			outBoxFullBmp = Images.GetBitmap("OutBoxFull.bmp");
			inBoxEmptyBmp = Images.GetBitmap("InBoxEmpty.bmp");
			inBoxFullBmp = Images.GetBitmap("InBoxFull.bmp");
			
			toSyncFilter = String.Format("SyncState={0} OR SyncState={1}",
					(int) Controller.SyncStates.NeedsSync,
					(int) Controller.SyncStates.PickedUp
			);

			try
			{
				// A missing or non-numeric setting throws; the catch leaves the default of 2000.
				waitSyncTimeout = Int32.Parse(Settings.Get("waitSyncTimeout"));
			}
			catch
			{
				// leave waitSyncTimeout unchanged
			}
		}

		private ActivitiesForeignAddedEventHandler activitiesForeignAdded;
		public event ActivitiesForeignAddedEventHandler ActivitiesForeignAdded
		{
			// Synchronized accessors lock on the instance, so handlers added or removed from
			// different threads do not lose updates to the delegate field.
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				activitiesForeignAdded += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				activitiesForeignAdded -= value;
			}
		}

		private NewShareRequestEventHandler newShareRequest;
		public event NewShareRequestEventHandler NewShareRequest
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				newShareRequest += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				newShareRequest -= value;
			}
		}

		private BeforeSyncEventHandler beforeSync;
		public event BeforeSyncEventHandler BeforeSync
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				beforeSync += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				beforeSync -= value;
			}
		}
		System.EventHandler incomingMessagesBmpChangedHandlers, incomingMessagesTipChangedHandlers, outgoingMessagesBmpChangedHandlers, outgoingMessagesTipChangedHandlers;

		private System.EventHandler syncInStarted;
		private System.EventHandler syncInFinished;

		internal bool IsInSyncIn
		{
			get
			{
				return isInSyncIn;
			}
		}

		private static readonly string toSyncFilter;

		/// <summary>
		/// Declared as an AppSetting with a default of true. The setter stores the settings only on
		/// an actual change. When the value is false, fix responses are not built, but pending fix
		/// responses still make QueueableSyncOut start a send.
		/// </summary>
		[AppSetting(DefaultValue = true)]
		internal bool RobustnessEnabled
		{
			get
			{
				return robustnessEnabled;
			}
			set
			{
				if (robustnessEnabled != value)
				{
					robustnessEnabled = value;
					Settings.Store(this);
				}
			}
		}

		private int cntSyncsOut = 0;
		private System.EventHandler syncOutStarted;
		private System.EventHandler syncOutFinished;
	}
}
