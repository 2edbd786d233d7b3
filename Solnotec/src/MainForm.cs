using System;
using System.ComponentModel;
using System.Collections;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinExplorerBar;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win;
using Infragistics.Win.UltraWinTabs;
using Infragistics.Win.UltraWinSchedule;

namespace Solnotec
{
	/// <summary>
	/// This is the main class that displays the Accomplice application
	/// </summary>
	public class MainForm : System.Windows.Forms.UserControl, ISubscriber
	{
		#region Data Members
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		private ContactsBookFrm contactsForm;

		#region Quick Form Machinery
		private System.Threading.Mutex mtxQuickForm;
		internal QuickForm quickForm;
		#endregion

		#region DockManager Panes
		private DockAreaPane leftArea;
		private DockAreaPane rightArea;
		private DockableControlPane helperPane;
		private DockableControlPane activitiesPane;
		private DockableControlPane notebookPane;
		private DockableControlPane updatesPane;
		private DockableControlPane dashboardPane;
		internal DockableGroupPane tabsPane;
		#endregion

		// Windows
		internal DebugWindow winDebug;
		internal AdsMonitor winAdsMonitor;
		internal TestingWindow winTesting;
		private UserFeedback userFeedback;

		internal System.Windows.Forms.Form progressMessge;
		private bool initialized;
		private bool respondToSelectedActivities = true;

		/// <summary>
		/// Signalled once the main application window has been completely initialized.
		/// </summary>
		public static System.Threading.ManualResetEvent MainAppInitialized =
			new System.Threading.ManualResetEvent(false);

		#region MainForm Events

		public event ActivitiesList.ActivitiesSelectedEventHandler ActivitiesSelectedEvent;
		public event EventHandler ExitNoteEditingEvent;
		public event EventHandler ExitActivityEditingEvent;
		public event EventHandler ForceAllowSyncEvent;

		/// <summary>
		/// Describes a method that is called by MainForm when the details of a
		/// particular activity are being shown.
		/// </summary>
		public delegate void ActivityDetailsShownEventHandler(
			object sender,
			ActivityDetailsShownEventArgs e
			);

		/// <summary>
		/// Event arguments passed by MainForm to the ActivityDetailsShownEventHandler
		/// delegate.
		/// </summary>
		public class ActivityDetailsShownEventArgs : System.ComponentModel.CancelEventArgs
		{
			Controller.InheritedActivity activity;

			public ActivityDetailsShownEventArgs(Controller.InheritedActivity activity)
			{
				this.activity = activity;
			}

			public virtual Controller.InheritedActivity Activity
			{
				get { return activity; }
			}
		}

		/// <summary>
		/// Event that is raised when the details of a
		/// particular activity are being shown.
		/// </summary>
		public event ActivityDetailsShownEventHandler ActivityDetailsShown;

		/// <summary>
		/// Event that is raised when there has been a change to the user's
		/// e-mail addresses (viz. added, removed, verified, or unverified).
		/// </summary>
		public event EventHandler VerificationsChanged;
		#endregion

		#region MainForm Methods
		/// <summary>
		/// Gets a hashtable of e-mail addresses, and whether they are verified 
		/// (<code>true</code>) or not (<code>false</code>).
		/// </summary>
		/// <returns></returns>
		public Hashtable GetVerifications()
		{
			string filter = String.Format("{0} <> {1}",
				App.Controller.Emails.StatusColumn,
				(int) Controller.EmailStatus.Deleted);
			string sort = App.Controller.Emails.EmailColumn.ColumnName;
			Controller.InheritedEmail[] rows =
				App.Controller.Emails.Select(filter, sort)
				as Controller.InheritedEmail[];
			Hashtable packed = new Hashtable(rows.Length);
			foreach (Controller.InheritedEmail email in rows)
				if (Util.IsRowThere(email))
					packed.Add(email.Email, email.Status == Controller.EmailStatus.Verified);
			return packed;
		}
		#endregion

		#region Static events
		/// <summary>
		/// Occurs when the MainForm is being initialized.
		/// </summary>
		public static event BeforeInitializeEventHandler BeforeInitialize;

		/// <summary>
		/// Occurs when the MainForm has been completely initialized.
		/// </summary>
		public static event EventHandler AfterInitialize;

		/// <summary>
		/// Occurs before the MainForm is unloaded. This methods describes the
		/// execution context after this event-- the application is still
		/// partially usable at this point (cannot be used as a Form).
		/// </summary>
		public static event EventHandler BeforeUninitialize;

		/// <summary>
		/// Describes a method to call or to call when an exception occurs.
		/// </summary>
		public delegate void UnexpectedExceptionThrownEventHandler(object sender,
			UnexpectedExceptionThrownEventArgs e);

		/// <summary>
		/// Describes the event arguments for an UnexpectedExceptionThrown event.
		/// </summary>
		public class UnexpectedExceptionThrownEventArgs : System.EventArgs
		{
			System.Exception exception;

			/// <summary>
			/// Constructor.
			/// </summary>
			public UnexpectedExceptionThrownEventArgs(System.Exception exception)
			{
				this.exception = exception;
			}

			/// <summary>
			/// Gets the exception that was thrown.
			/// </summary>
			public virtual System.Exception Exception
			{
				get { return exception; }
			}
		}

		/// <summary>
		/// Occurs when an exception occurs in executing a task requested by user
		/// interface. The user interface subscriber, instead of using a catch
		/// block, should use this event.
		/// </summary>
		public static event UnexpectedExceptionThrownEventHandler
			UnexpectedExceptionThrown;
		#endregion

		#region MainForm user activities list selection logic
		/// <summary>
		/// Gets or sets the selected activities in the user interface.
		/// The first element of the returned array is the activity whose
		/// activity details are showing.
		/// </summary>
		/// <remarks>
		/// Setting this property does not automatically raise the ActivitiesSelectedEvent.
		/// Getting this property is computationally non-trivial.
		/// </remarks>
		public Controller.InheritedActivity[] SelectedActivities
		{
			get { return this.ActivitiesList.GetSelectedActivities(); }
		}

		public Controller.InheritedActivity SelectedActivity
		{
			get
			{
				Controller.InheritedActivity[] activities = SelectedActivities;
				if (activities.Length == 0)
					return null;
				return activities[0];
			}
		}

		public int[] SelectedActivitiesIds
		{
			get { return this.ActivitiesList.GetSelectedActivitiesIds(); }
		}

		public int[] SelectedActivityBaseIds
		{
			get { return this.ActivitiesList.GetSelectedActivityBaseIds(); }
		}
		#endregion

		public bool IsActivitiesContainerActive
		{
			get
			{
				DockableControlPane pane =
					mainFormDockManager.PaneFromControl(activitiesListContainer);
				return (pane != null && pane.IsVisible && pane.IsSelectedTab);
			}
		}
		#endregion

		#region Manage Dashboard Collapse/Expand
		public delegate void DashboardCollapseExpandEventHandler(
			object sender, DashboardCollapseExpandEventArgs e
			);

		public event DashboardCollapseExpandEventHandler DashboardCollapseExpand;
		#endregion

		/// <summary>
		/// Gets a value indicating whether the main form has been initialized.
		/// </summary>
		public bool Initialized
		{
			get { return initialized; }
		}

		#region MainForm Style Options
		public Infragistics.Win.UltraWinToolbars.ToolbarStyle toolbarStyle;
		public Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarViewStyle explorerBarViewStyle;
		public Infragistics.Win.Misc.GroupBoxViewStyle groupBoxViewStyle;
		public Infragistics.Win.UltraWinDock.WindowStyle windowStyle;
		#endregion

		// StatusBar
		private Infragistics.Win.UltraWinStatusBar.UltraStatusBar mainStatusBar;

		// Unpinned tabs
		internal Infragistics.Win.UltraWinDock.UnpinnedTabArea _MainFormUnpinnedTabAreaLeft;
		internal Infragistics.Win.UltraWinDock.UnpinnedTabArea _MainFormUnpinnedTabAreaRight;
		internal Infragistics.Win.UltraWinDock.UnpinnedTabArea _MainFormUnpinnedTabAreaTop;
		internal Infragistics.Win.UltraWinDock.UnpinnedTabArea _MainFormUnpinnedTabAreaBottom;

		// AuoHide not used, but a difficult-to-disable bug causes a crash if it is not here.
		internal Infragistics.Win.UltraWinDock.AutoHideControl _MainFormAutoHideControl;

		internal Dashboard dashboard;

		// UltraDockManager mainFormDockManager
		internal Infragistics.Win.UltraWinDock.UltraDockManager mainFormDockManager;

		private System.Drawing.Size
			mainAppSize, mainAppPreferredSize,
			sizeFullyExpanded, sizeCollapsedToDashboard;
		private bool isCollapsedToDashboard = false;

		// Containers
		private ActivitiesListContainer activitiesListContainer;
		internal UpdatesContainer updatesContainer;
		private NotebookContainer notebookContainer;

		internal Infragistics.Win.UltraWinDock.WindowDockingArea windowDockingArea1;
		internal Infragistics.Win.UltraWinDock.DockableWindow dockableWindow1;
		internal Infragistics.Win.UltraWinDock.WindowDockingArea windowDockingArea3;
		internal Infragistics.Win.UltraWinDock.DockableWindow dockableWindow4;
		internal Infragistics.Win.UltraWinDock.DockableWindow dockableWindow5;
		internal Infragistics.Win.UltraWinDock.DockableWindow dockableWindow6;
		internal Infragistics.Win.UltraWinDock.DockableWindow dockableWindow2;
		internal Infragistics.Win.UltraWinDock.WindowDockingArea windowDockingArea2;
		private System.Windows.Forms.Panel helperPanel;

		private Hashtable activitiesListWidths = null; // Hashtable
		private int paneIndex = 0;

		private bool useMiniBar = true;

		#region App-level action queue
		private ActionQueue actionQueue = new ActionQueue();

		/// <summary>
		/// Flushes as many queued actions as possible. This method should be called after
		/// each suspension of the queue, and after each completion of an action requested
		/// by the queue.
		/// </summary>
		/// <remarks>
		/// Synchronicity Requirement: This method assumes it is called from the main UI
		/// thread. Moreover, while this method is running, it may get called recursively;
		/// these recursive calls should return control immediately, since there will
		/// inevitably be an outer loop already executing this method (that will ensure
		/// that the queue gets handled).
		///
		/// Recursion can happen when a callback calls Application.DoEvents() or shows
		/// a modeless dialog, or in other ways pumps the main thread of the app.
		///
		/// A subtlety of this recursion business is that the current action to be
		/// processed must be checked before it is invoked. Since this call potentially
		/// pumps the message queue, it is entirely possible for a recursive call (in both
		/// MainForm::DequeueingThunk and in MainForm::FlushActionsQueue) to change the
		/// queue state. The idea behind the checks before each invocation is to ensure
		/// that the operation being performed is indeed the operation expected. If the
		/// cehcks reveal otherwise, then the function should return immediately, leaving
		/// it up to an outer iteration of one of the two methods to continue execution.
		/// This will be no problem, since new outer iterations will use the same new
		/// information, and will pick up the action from where it has been suspended.
		/// </remarks>
		private delegate void FlushActionsQueueHandler();
		private void FlushActionsQueue()
		{
			if (actionQueue.State == ActionQueueState.Suspended)
				return;
			while (actionQueue.Count > 0)
			{
				EnqueuedAction ea = (EnqueuedAction) actionQueue.Current;
				if (ea.Called)
					return; // an outer iteration must be working on this action
				ea.Called = true;
				bool done = true;
				try
				{
					done = ea.Action(ea.CallbackState, ea.Parameters);
				}
				catch (System.Exception e)
				{
					Trace.WriteLineIf(App.TraceSwitch.TraceError,
						"Caught exception from enqueued action:\n" +
						e.Message + "\n" + e.StackTrace, "EXCEPTION");
					actionQueue.Dequeue();
					BeginInvoke(new FlushActionsQueueHandler(FlushActionsQueue));
					throw;
				}
				if (done)
				{
					actionQueue.Dequeue();
					System.Windows.Forms.Application.DoEvents();
				}
			}
		}

		private IAsyncResult suspendedAsyncResult = null;

		/// <summary>
		/// Used to delay execution of callbacks when executing a queueable action.
		/// When the state of the queue changes into
		/// <c>ActionQueueState.Suspended</c>, the function it is currently calling will
		/// often have to return control, but not be completely done. Callbacks are used
		/// to handle operation completion events that occur after the calling function
		/// (e.g. QueueableSyncWithCallback) has returned. When this happens, looking at
		/// data that other functions may have changed leads to unexpected results.
		/// This delay mechanism helps avoid executing callbacks of an action until such
		/// time as the action has returned (because its operation is fully done).
		/// </summary>
		/// <param name="ar">The delayed <c>IAsyncResult</c>.</param>
		private void DequeueingThunk(IAsyncResult ar)
		{
			if (actionQueue.State == ActionQueueState.Suspended)
			{
				suspendedAsyncResult = ar;
				return;
			}
			UICallbackState state =
				(UICallbackState) ar.AsyncState;
			AsyncCallback callback =
				state.Callback;
			if (actionQueue.Count > 0)
			{
				if (actionQueue.Current.CallbackState != state)
					throw new System.ApplicationException(
						"Program error: mismatch in the top of the queued actions " +
						"and the called delegate.");
				try
				{
					callback(ar);
				}
				catch (System.Exception e)
				{
					Trace.WriteLineIf(App.TraceSwitch.TraceError,
						String.Format("An action queue callback failed: {0}", e.Message),
						"EXCEPTION");
					if (UnexpectedExceptionThrown != null)
						UnexpectedExceptionThrown(this,
							new UnexpectedExceptionThrownEventArgs(e));
				}
				actionQueue.Dequeue();
				System.Windows.Forms.Application.DoEvents();
				FlushActionsQueue();
			}
		}

		/// <summary>
		/// Marshals a call in order to operate in the main UI thread. There are two
		/// cases. In all cases, <code>ar.AsyncState</code> stores the real callback
		/// in its <code>Callback</code> and <code>Queued</code> properties. If not
		/// <code>Queued</code>, then the callback can be handled synchronously
		/// inside this function. If it is <code>Queued</code>, then the callback
		/// must be handled by a function that ensures that it is removed from the
		/// queue-- but only when it is done (i.e. asynchronously after this
		/// function returns).
		///
		/// Note: <code>Queued</code> is a misnomer, it actually means that the action is
		/// being run from a queue.
		/// </summary>
		/// <param name="ar">The IAsyncResult to marshal.</param>
		internal void MarshalToUIThread(IAsyncResult ar)
		{
			AsyncCallback realCallback;

			if (ar.AsyncState is UICallbackState)
			{
				UICallbackState state = (UICallbackState) ar.AsyncState;
				object userData = state.UserData;
				if (state.Queued)
				{
					if (InvokeRequired)
						BeginInvoke(new AsyncCallback(DequeueingThunk), new object[] { ar });
					else
						DequeueingThunk(ar);
				}
				else
				{
					realCallback = ((UICallbackState) ar.AsyncState).Callback;
					if (realCallback != null)
					{
						userData = ((UICallbackState) ar.AsyncState).UserData;
						if (InvokeRequired)
							BeginInvoke(realCallback, new object[] { ar }
								);
						else
							realCallback(ar);
					}
				}
			}
			else if (ar.AsyncState is AsyncCallback)
			{
				// on this path, we simply call the callback without
				// any fanciness: no queuing options are supported
				// and no user data can be specified
				realCallback = (AsyncCallback) ar.AsyncState;
				if (realCallback != null)
				{
					if (InvokeRequired)
						BeginInvoke(realCallback, new object[] { ar }
							);
					else
						realCallback(ar);
				}
			}
		}

		/// <summary>
		/// Enqueues an action for a deferred invocation, unless the queue is empty.
		/// </summary>
		/// <param name="action">The action to enqueue.</param>
		/// <param name="appState">The application state to associate with the request.</param>
		/// <param name="prms">The parameters to pass to the action.</param>
		/// <returns><c>true</c> if an empty queue beats us to it; <c>false</c> else.</returns>
		internal bool EnqueueAction(QueueableAction action, UICallbackState callbackState,
			object[] prms)
		{
			return EnqueueAction(action, callbackState, prms, false);
		}

		internal bool EnqueueAction(QueueableAction action, UICallbackState callbackState,
			object[] prms, bool onlyOne)
		{
			// ensure a one-to-one correspondence between the UICallbackState
			// and the items actually in the queue
			if (actionQueue.State == ActionQueueState.Closed)
				return false;

			callbackState.Queued = true;

			EnqueuedAction ea =	new EnqueuedAction(action, prms, callbackState);
			if (onlyOne)
				for (int at = 0; at < actionQueue.Count; ++at)
					if ((EnqueuedAction) actionQueue[at] == ea)
						{ return false; }

			actionQueue.Enqueue(ea);
			if (actionQueue.Count == 1)
				FlushActionsQueue();
			return true;
		}
		#endregion

		#region Public methods of MainForm
		public DialogResult ShowDeleteActivityDialog(Controller.InheritedActivity activity)
		{
			// Get permission to close openedit controls
			if (activity == null)
			{
				MessageBox.Show(this, "Please first select an activity");
				return DialogResult.None;
			}
			ExitActivityEditing();
			ExitNoteEditing();

			using (DeleteActivityDialog d =
					   new DeleteActivityDialog(App.Controller, activity))
			{
				d.DeleteDialogOK +=
					new DeleteActivityDialog.DeleteDialogOKEventHandler(
						deleteActivityDialog_DeleteDialogOK);
				DialogResult result = d.ShowDialog(this);
				d.DeleteDialogOK -=
					new DeleteActivityDialog.DeleteDialogOKEventHandler(
						deleteActivityDialog_DeleteDialogOK);
				return result;
			}
		}

		private void deleteActivityDialog_DeleteDialogOK(
			object sender,
			DeleteActivityDialog.DeleteDialogOKEventArgs e
			)
		{
			//
			// Linked Notes
			//
			if (e.LinkedNotes.Length > 0)
			{
				switch (e.LinkedNotesAction)
				{
					case DeleteActivityDialog.LinkedNoteActions.Delete:
						foreach (Controller.InheritedNote note in e.LinkedNotes)
							note.Delete();
						break;
					case DeleteActivityDialog.LinkedNoteActions.Unlink:
						int[] ids = new int[e.LinkedNotes.Length];
						for (int i = 0; i < e.LinkedNotes.Length; ++i)
							ids[i] = e.LinkedNotes[i].Id;
						App.Controller.DeleteActivitiesNotes(
							new int[] { e.Activity.ActivityBaseId }, ids
							);
						break;
					default:
						if (e.MainActivityAction == DeleteActivityDialog.ActivityActions.Delete)
							throw new System.Exception(
								"Internal error: When deleting an activity, an invalid " +
								"or unrecognized linked note action is being requested: " +
								e.LinkedNotesAction.ToString());
						break;
				}
			}

			//
			// Main Activity
			//
			if (e.MainActivityAction == DeleteActivityDialog.ActivityActions.Delete)
			{
				if (e.SubActivities.Length == 0)
					e.Activity.Delete(
						Controller.DeleteActivitySubactivitiesModes.NotAllowDeleteActivityWithSubactivities
						);
				else
				{
					//
					// Subactivities (if any), delete mode
					//
					if (e.SubActivitiesAction == DeleteActivityDialog.SubActivityActions.Delete)
						e.Activity.Delete(
							Controller.DeleteActivitySubactivitiesModes.CascadingDeleteSubactivities
							);
					else
					{
						//
						// Subactivities (if any), file/cancel mode
						//
						if (e.SubActivitiesAction !=
								DeleteActivityDialog.SubActivityActions.KeepStatus)
						{
							int status2Set = e.SubActivitiesAction ==
								DeleteActivityDialog.SubActivityActions.File ?
								(int) Controller.Statuses.Filed :
								(int) Controller.Statuses.Canceled;
							foreach (Controller.InheritedActivity sub in e.SubActivities)
								sub.Status = status2Set;
						}
						if (e.SubActivitiesMoveAction == null)
							throw new System.Exception(
								"Activity is being deleted, but no subactivity move action is specified " +
								"instead of deleting the subactivities"
								);
						else
							switch ((DeleteActivityDialog.SubActivityMoveActions)
								e.SubActivitiesMoveAction)
							{
								case DeleteActivityDialog.SubActivityMoveActions.Unlink:
									e.Activity.Delete(
										Controller.DeleteActivitySubactivitiesModes.DetachSubactivities
										);
									break;
								case DeleteActivityDialog.SubActivityMoveActions.LinkToParent:
									e.Activity.Delete(
										Controller.DeleteActivitySubactivitiesModes.LinkSubactivitiesToParent
										);
									break;
								default:
									throw new System.Exception(
										"Activity is being deleted, and instead of deleting " +
										"the subactivities an unrecognized subactivity move " +
										"action is being requested: " +
										e.SubActivitiesMoveAction
										);
							}
					}
				}
			}
			else
			{
				switch (e.MainActivityAction)
				{
					case DeleteActivityDialog.ActivityActions.Cancel:
						e.Activity.Status = (int) Controller.Statuses.Canceled;
						break;
					case DeleteActivityDialog.ActivityActions.File:
						e.Activity.Status = (int) Controller.Statuses.Filed;
						break;
					default:
						throw new System.Exception(
							"Unrecognized action is being requested: " +
							e.MainActivityAction.ToString());
				}
				if (e.SubActivities.Length > 0)
				{
					//
					// Subactivities (if any), delete mode
					//
					Controller.InheritedActivity[] preceding = e.Activity.GetSubActivities();
					if (e.SubActivitiesAction == DeleteActivityDialog.SubActivityActions.Delete)
					{
						// need to use actual subactivities rather than e.SubActivities
						foreach (Controller.InheritedActivity sub in preceding)
							if (!sub.IsShared())
								sub.Delete(
									Controller.DeleteActivitySubactivitiesModes.CascadingDeleteSubactivities
									);
					}
					else
					{
						//
						// Subactivities (if any), file/cancel mode
						//
						if (e.SubActivitiesAction !=
								DeleteActivityDialog.SubActivityActions.KeepStatus)
						{
							int status2Set = e.SubActivitiesAction ==
								DeleteActivityDialog.SubActivityActions.File ?
								(int) Controller.Statuses.Filed :
								(int) Controller.Statuses.Canceled;
							foreach (Controller.InheritedActivity sub in e.SubActivities)
								sub.Status = status2Set;
						}
						if (e.SubActivitiesMoveAction != null &&
							(DeleteActivityDialog.SubActivityMoveActions) e.SubActivitiesMoveAction !=
								DeleteActivityDialog.SubActivityMoveActions.KeepLink)
						{
							switch ((DeleteActivityDialog.SubActivityMoveActions)
								e.SubActivitiesMoveAction)
							{
								case DeleteActivityDialog.SubActivityMoveActions.Unlink:
									foreach (Controller.InheritedActivity sub in e.SubActivities)
										sub.SetParent(null);
									break;
								case DeleteActivityDialog.SubActivityMoveActions.LinkToParent:
										foreach (Controller.InheritedActivity sub in e.SubActivities)
											sub.SetParent(e.Activity.GetParentActivity());
									break;
								default:
									throw new System.Exception(
										"When deleting an activity, an invalid or unrecognized subactivity move " +
										"action is being requested: " +
										e.SubActivitiesMoveAction.ToString()
										);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Handles tasks involved in delete a note.
		/// </summary>
		/// <param name="note">The note to delete.</param>
		/// <returns>
		/// <c>false</c> if the user chose to cancel deleting the note; <c>true</c> else.
		/// </returns>
		public bool HandleNoteDelete(Controller.InheritedNote note)
		{
			int numberOfAttachments = note.GetNoteAttachments().Length;
			int numberOfLinks = note.GetActivitiesNotes().Length;
			string s = "Do you want to delete the selected note?\n\n" +
				"It has " + Util.SingularPlural(numberOfLinks, "link to an activity",
				"links to activities") + " and " +
				Util.SingularPlural(numberOfAttachments,"attachment");
			DialogResult result = MessageBox.Show(this, s, "Delete Note?",
				MessageBoxButtons.OKCancel);
			if (result == DialogResult.OK)
			{
				note.Delete();
				return true;
			}
			return false;
		}

		public void LoadNotesContents()
		{
			ExitActivityEditing();
			ExitNoteEditing();
			string caption = "Import Notes";
			DialogResult result;
			bool linked, stamp;
			Controller.InheritedActivity activity = this.SelectedActivity;
			using (ImportNotesDialog ind = new ImportNotesDialog())
			{
				ind.Init(activity);
				result = ind.ShowDialog(this);
				linked = ind.optNotebookOrLinked.Value.ToString() == "Linked";
				stamp = ind.chkSetFileTimes.Checked;
			} // using block
			if (result == DialogResult.Cancel)
				return;
			// For now we accept RTF and TXT files;
			using (OpenFileDialog dlg = new OpenFileDialog())
			{
				dlg.DefaultExt = "rtf";
				dlg.FileName = "*.rtf";
				dlg.Multiselect = true;
				dlg.CheckFileExists = true;
				dlg.Filter = "Text or Rich Text files (*.txt; *.rtf)|*.txt;*.rtf|All files (*.*)|*.*";
				dlg.Title = "Please select the files you would like to import as Text or Rich Text notes";
				result = dlg.ShowDialog(this);
				if (result != DialogResult.OK)
					return;
				string[] fileNamesSelected = dlg.FileNames;
				// fileNames are the absolute file pathnames
				int countNot = 0;
				foreach (string fileName in fileNamesSelected)
				{
					string ext = System.IO.Path.GetExtension(fileName);
					if (ext != ".rtf" && ext != ".txt")
						countNot++;
				}
				if (countNot > 0)
				{
					result = MessageBox.Show(this,
						String.Format("{0} not .rtf or .txt files and may not import correctly. Continue?",
							Util.SingularPlural(countNot, "no files were", "file was",
								"files were")),
						"Confirm Importing Notes", MessageBoxButtons.OKCancel,
						MessageBoxIcon.Warning);
					if (result != DialogResult.OK)
						return;
				}
				RichTextBox box = new RichTextBox();
				int countImported = 0;
				StringBuilder complaints = new StringBuilder();
				using (ImportNotesTruncationConfirmation conf =
						   new ImportNotesTruncationConfirmation())
				{
					result = DialogResult.Yes;
					foreach (string fileName in fileNamesSelected)
					{
						try
						{
							try
							{
								box.LoadFile(fileName, RichTextBoxStreamType.RichText);
							}
							catch (ArgumentException)
							{
								box.LoadFile(fileName, RichTextBoxStreamType.PlainText);
							}
							bool truncate = false;
							if (box.Rtf.Length > Controller.InheritedNotesDataTable.MAX_NOTE_LENGTH * 1024)
							{
								if (!conf.ApplyToAll)
								{
									conf.Init(Path.GetFileName(fileName));
									result = conf.ShowDialog(this);
								}
								if (result == DialogResult.Yes)
									truncate = true;
								else if (result == DialogResult.No)
									continue;
								else
									break;
							}
							Controller.InheritedNote n = App.Controller.Notes.NewNote();
							n.Contents = truncate ?
								Util.TruncateRtf(box.Rtf,
								Controller.InheritedNotesDataTable.MAX_NOTE_LENGTH * 1024) : box.Rtf;
							n.Owner = App.Identity.Id;
							if (stamp)
							{
								FileInfo fi = new FileInfo(fileName);
								DateTime creationTime = fi.CreationTime;
								DateTime writeTime = fi.LastWriteTime;
								n.Created = creationTime;
								n.Modified = writeTime > creationTime ? writeTime : creationTime;
							}
							App.Controller.Notes.AddNote(n);
							if (linked && Util.IsRowThere(activity))
							{
								activity.LinkToNote(n);
							}
							countImported++;
						}
						catch (System.Exception exc)
						{
							complaints.AppendFormat("\r\n{0}: {1}",
								System.IO.Path.GetFileName(fileName),
								exc.Message);
						}
					} // foreach loop
				} // using block

				// result announcement
				string msg = "Imported " + Util.SingularPlural(countImported, "0 notes", "note", "notes");
				if (countImported < fileNamesSelected.Length)
				{
					msg += String.Format("\r\n\r\nCould not import {0}:",
						Util.SingularPlural(fileNamesSelected.Length - countImported, "0 files", "file", "files"));
					msg += complaints.ToString();
				}
				MessageBox.Show(this, msg, caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
			} // using block
		} // method

		public void SaveNotesContents()
		{
			ExitActivityEditing();
			ExitNoteEditing();
			string caption = "Export Notes";
			DialogResult result;
			bool excludeForeign, linked, setFileTimes;
			using (ExportNotesDialog end = new ExportNotesDialog())
			{
				result = end.ShowDialog(this);
				excludeForeign = !end.chkIncludeForeign.Checked;
				linked = end.optAllOrLinked.Value.ToString() == "Linked";
				setFileTimes = end.chkSetFileTimes.Checked;
			}
			if (result == DialogResult.Cancel)
				return;
			System.Collections.ICollection notes;
			if (linked)
				notes = activitiesListContainer.activityDetails.NotesControl.GetFilteredInNotes(excludeForeign);
			else
				notes = excludeForeign ?
					(System.Collections.ICollection) App.Controller.Notes.Select("Owner = " + App.Identity.Id) :
					App.Controller.Notes.Rows;
			string noteLocation = linked ? "Activities Tab" : "Notebook";
			string whose = excludeForeign ? " (that you created)" : "";
			if (notes.Count == 0)
			{
				string msg = String.Format("There are no notes{1} in the {0} to export.",
					noteLocation, whose);
				MessageBox.Show(this, msg, "Export Notes", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			// notes refers to either a collection of the notes table's rows, or a
			// DataRow[]; each element is an InheritedNote.
			using (FolderBrowserDialog dlg = new FolderBrowserDialog())
			{
				dlg.Description = String.Format("Choose folder for saving the {0} note(s){2} in the {1}",
					notes.Count, noteLocation, whose);
				dlg.ShowNewFolderButton = true;
				result = dlg.ShowDialog(this);
				if (result == DialogResult.OK)
				{
					string folder = dlg.SelectedPath;
					RichTextBox box = new RichTextBox();
					Cursor.Current = Cursors.WaitCursor;
					string fileName;
					Hashtable usedNames = new Hashtable();
					foreach (Controller.InheritedNote note in notes)
					{
						box.Rtf = note.Contents;
						string stem = Path.Combine(folder, "Note-" + note.Created.ToString("yyyy-MM-dd-HH-mm-ss"));
						fileName = stem + ".rtf";
						for (int n = 2; usedNames.Contains(fileName.ToLower()); ++n)
							fileName = stem + "-" + n + ".rtf";
						usedNames[fileName.ToLower()] = true;
						box.SaveFile(fileName);
						if (setFileTimes)
						{
							FileInfo file = new FileInfo(fileName);
							file.CreationTime = note.Created;
							file.LastWriteTime = note.Modified;
						}
					}
					Cursor.Current = Cursors.Default;
					string msg = String.Format("Exported {0} Notebook notes to {1}", notes.Count, folder);
					MessageBox.Show(this, msg, caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
			} // using block
		} // method

		public ContactsBookFrm ShowContacts()
		{
			return ShowContacts(null);
		}

		public ContactsBookFrm ShowAddContacts()
		{
			ContactsBookFrm frm = ShowContacts();
			if (frm != null)
			{
				ExitActivityEditing();
				ExitNoteEditing();
				frm.ShowAdd();
			}
			return frm;
		}

		public ContactsBookFrm ShowContacts(Controller.InheritedContact contact)
		{
			if (contactsForm != null)
			{
				if (contactsForm.Visible)
				{
					if (contact != null)
					{
						ExitActivityEditing();
						ExitNoteEditing();
						contactsForm.Show(contact);
					}
					else
						contactsForm.Hide();
				}
				else
				{
					ExitActivityEditing();
					ExitNoteEditing();
					contactsForm.Show(contact);
				}
			}
			else
			{
				App.EnableSharing("We are sorry but you will not be able to find Accomplice users from your contacts book"
					+ " and your sharing request(s) will not be sent until you verify at least one of your e-mail addresses.");
				contactsForm = new ContactsBookFrm();
				ExitActivityEditing();
				ExitNoteEditing();
				contactsForm.Show(contact);
			}
			return contactsForm;
		}

		public void ShowUserFeedback()
		{
			if (userFeedback == null)
			{
				userFeedback = new UserFeedback();
			}
			ExitActivityEditing();
			ExitNoteEditing();
			userFeedback.Show();
			userFeedback.BringToFront();
			userFeedback.Init();
		}
		#endregion
		#region Dock Manager Methods
		private void mainFormDockManager_PaneActivate(object sender, ControlPaneEventArgs e)
		{
			if (e.Pane == notebookPane)
			{
				EnsureNotebookInitialized();
				paneIndex = e.Pane.Index;
			}
			else if (e.Pane == updatesPane)
			{
				EnsureUpdatesInitialized();
				paneIndex = e.Pane.Index;
			}
			else if (e.Pane == activitiesPane)
			{
				paneIndex = e.Pane.Index;
			}
		}
		#endregion

		#region Constructor and Destructor
		/// <summary>
		/// Constructor: Used by Visual Studio designer.
		/// </summary>
		public MainForm()
		{
			// At run time the application starts up first, behind the splash that BeforeInitialize
			// shows; when that fails or is declined the process ends, as Main would end it.
			if (!Settings.InDesignMode && !App.Initialize(this, BeforeInitialize != null ? BeforeInitialize(this, EventArgs.Empty) : null))
				Environment.Exit(0);
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				if (components != null)
					((System.IDisposable) components).Dispose();
				if (mtxQuickForm != null)
					((System.Threading.WaitHandle) mtxQuickForm).Close();
			}
			if (BeforeUninitialize != null)
				BeforeUninitialize(this, EventArgs.Empty);
			App.Uninitialize();
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			Infragistics.Win.UltraWinStatusBar.UltraStatusPanel statusPanelMessage = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
			Infragistics.Win.UltraWinStatusBar.UltraStatusPanel statusPanelLatest = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
			Infragistics.Win.Appearance latestAppearance = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinStatusBar.UltraStatusPanel statusPanelInBox = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
			Infragistics.Win.UltraWinStatusBar.UltraStatusPanel statusPanelOutBox = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
			Infragistics.Win.UltraWinStatusBar.UltraStatusPanel statusPanelLineStatus = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
			Infragistics.Win.Appearance tabAreaAppearance = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance paneAppearance = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance captionAppearance = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance selectedTabAppearance = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance tabAppearance = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinDock.DockAreaPane leftDockArea = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedLeft, new System.Guid("7c651f8d-eb45-4e0a-82f6-3d2e879bf0e1"));
			Infragistics.Win.UltraWinDock.DockableControlPane dashboardControlPane = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("3f98bdb1-ea8f-4e02-8e52-44a808917e69"), new System.Guid("00000000-0000-0000-0000-000000000000"), -1, new System.Guid("7c651f8d-eb45-4e0a-82f6-3d2e879bf0e1"), -1);
			Infragistics.Win.UltraWinDock.DockAreaPane rightDockArea = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedRight, new System.Guid("8994ba32-044d-4366-9e8e-1f140293d0f7"));
			Infragistics.Win.UltraWinDock.DockableControlPane helperControlPane = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("623ef9fe-fc1e-4e39-bcae-c82e7e98e2c7"), new System.Guid("00000000-0000-0000-0000-000000000000"), -1, new System.Guid("8994ba32-044d-4366-9e8e-1f140293d0f7"), -1);
			Infragistics.Win.Appearance helperActiveCaptionAppearance = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance helperCaptionAppearance = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinDock.DockableGroupPane tabsGroupPane = new Infragistics.Win.UltraWinDock.DockableGroupPane(new System.Guid("3a0d65bd-24ad-42ed-a116-c32d0f338dbb"), new System.Guid("00000000-0000-0000-0000-000000000000"), -1, new System.Guid("8994ba32-044d-4366-9e8e-1f140293d0f7"), -1);
			Infragistics.Win.Appearance tabsPaneAppearance = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance tabsTabAppearance = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinDock.DockableControlPane activitiesControlPane = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("620796aa-9446-4fe0-ab5f-c992e318d6ff"), new System.Guid("6a43809d-0130-41f4-aa60-0d2bafd399a6"), -1, new System.Guid("3a0d65bd-24ad-42ed-a116-c32d0f338dbb"), -1);
			Infragistics.Win.UltraWinDock.DockableControlPane notebookControlPane = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("37ca2766-8384-4025-ad70-961db2499871"), new System.Guid("6a43809d-0130-41f4-aa60-0d2bafd399a6"), -1, new System.Guid("3a0d65bd-24ad-42ed-a116-c32d0f338dbb"), -1);
			Infragistics.Win.UltraWinDock.DockableControlPane updatesControlPane = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("8a1a24d2-5477-4eef-8d69-dbd248fd4eb0"), new System.Guid("6a43809d-0130-41f4-aa60-0d2bafd399a6"), -1, new System.Guid("3a0d65bd-24ad-42ed-a116-c32d0f338dbb"), -1);
			Infragistics.Win.UltraWinDock.DockAreaPane floatingDockArea = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.Floating, new System.Guid("6a43809d-0130-41f4-aa60-0d2bafd399a6"));
			Infragistics.Win.Appearance splitterBarAppearance = new Infragistics.Win.Appearance();
			this.dashboard = new Dashboard();
			this.helperPanel = new System.Windows.Forms.Panel();
			this.activitiesListContainer = new ActivitiesListContainer();
			this.notebookContainer = new NotebookContainer();
			this.updatesContainer = new UpdatesContainer();
			this.mainStatusBar = new Infragistics.Win.UltraWinStatusBar.UltraStatusBar();
			this.mainFormDockManager = new Infragistics.Win.UltraWinDock.UltraDockManager(this.components);
			this._MainFormUnpinnedTabAreaLeft = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
			this._MainFormUnpinnedTabAreaRight = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
			this._MainFormUnpinnedTabAreaTop = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
			this._MainFormUnpinnedTabAreaBottom = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
			this._MainFormAutoHideControl = new Infragistics.Win.UltraWinDock.AutoHideControl();
			this.windowDockingArea2 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
			this.dockableWindow1 = new Infragistics.Win.UltraWinDock.DockableWindow();
			this.dockableWindow4 = new Infragistics.Win.UltraWinDock.DockableWindow();
			this.dockableWindow6 = new Infragistics.Win.UltraWinDock.DockableWindow();
			this.dockableWindow5 = new Infragistics.Win.UltraWinDock.DockableWindow();
			this.dockableWindow2 = new Infragistics.Win.UltraWinDock.DockableWindow();
			this.windowDockingArea1 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
			this.windowDockingArea3 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
			((System.ComponentModel.ISupportInitialize)(this.mainFormDockManager)).BeginInit();
			this.windowDockingArea2.SuspendLayout();
			this.dockableWindow1.SuspendLayout();
			this.dockableWindow4.SuspendLayout();
			this.dockableWindow6.SuspendLayout();
			this.dockableWindow5.SuspendLayout();
			this.dockableWindow2.SuspendLayout();
			this.windowDockingArea1.SuspendLayout();
			this.SuspendLayout();
			// 
			// dashboard
			// 
			this.dashboard.AllowDrop = true;
			this.dashboard.AutoScroll = true;
			this.dashboard.BackColor = System.Drawing.Color.WhiteSmoke;
			this.dashboard.DockPadding.All = 4;
			this.dashboard.Location = new System.Drawing.Point(1, 1);
			this.dashboard.Name = "dashboard";
			this.dashboard.Size = new System.Drawing.Size(222, 575);
			this.dashboard.TabIndex = 48;
			// 
			// helperPanel
			// 
			this.helperPanel.Location = new System.Drawing.Point(1, 30);
			this.helperPanel.Name = "helperPanel";
			this.helperPanel.Size = new System.Drawing.Size(144, 546);
			this.helperPanel.TabIndex = 56;
			// 
			// activitiesListContainer
			// 
			this.activitiesListContainer.Location = new System.Drawing.Point(0, 2);
			this.activitiesListContainer.Name = "activitiesListContainer";
			this.activitiesListContainer.Size = new System.Drawing.Size(414, 550);
			this.activitiesListContainer.TabIndex = 57;
			// 
			// notebookContainer
			// 
			this.notebookContainer.Location = new System.Drawing.Point(0, 2);
			this.notebookContainer.Name = "notebookContainer";
			this.notebookContainer.Size = new System.Drawing.Size(419, 550);
			this.notebookContainer.TabIndex = 59;
			// 
			// updatesContainer
			// 
			this.updatesContainer.Location = new System.Drawing.Point(0, 2);
			this.updatesContainer.Name = "updatesContainer";
			this.updatesContainer.Size = new System.Drawing.Size(419, 550);
			this.updatesContainer.TabIndex = 58;
			// 
			// mainStatusBar
			// 
			this.mainStatusBar.Location = new System.Drawing.Point(0, 577);
			this.mainStatusBar.Name = "mainStatusBar";
			statusPanelMessage.Key = "sbpLineErrorMessage";
			statusPanelMessage.SizingMode = Infragistics.Win.UltraWinStatusBar.PanelSizingMode.Spring;
			latestAppearance.FontData.BoldAsString = "True";
			latestAppearance.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(0)), ((System.Byte)(0)));
			latestAppearance.TextHAlignAsString = "Center";
			statusPanelLatest.Appearance = latestAppearance;
			statusPanelLatest.Key = "sbpLatest";
			statusPanelLatest.SizingMode = Infragistics.Win.UltraWinStatusBar.PanelSizingMode.Automatic;
			statusPanelLatest.Style = Infragistics.Win.UltraWinStatusBar.PanelStyle.Button;
			statusPanelLatest.Text = "Get Latest Version...";
			statusPanelLatest.ToolTipText = "Download the latest Accomplice from http://www.product.example/download.html";
			statusPanelLatest.WrapText = Infragistics.Win.DefaultableBoolean.False;
			statusPanelInBox.Key = "sbpInBox";
			statusPanelInBox.MinWidth = 24;
			statusPanelInBox.Width = 24;
			statusPanelOutBox.Key = "sbpOutBox";
			statusPanelOutBox.MinWidth = 24;
			statusPanelOutBox.Width = 24;
			statusPanelLineStatus.Key = "sbpLineStatus";
			statusPanelLineStatus.MinWidth = 24;
			statusPanelLineStatus.Width = 24;
			this.mainStatusBar.Panels.AddRange(new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel[] {
				statusPanelMessage,
				statusPanelLatest,
				statusPanelInBox,
				statusPanelOutBox,
				statusPanelLineStatus});
			this.mainStatusBar.Size = new System.Drawing.Size(800, 23);
			this.mainStatusBar.TabIndex = 26;
			// 
			// mainFormDockManager
			// 
			tabAreaAppearance.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(176)), ((System.Byte)(206)), ((System.Byte)(255)));
			tabAreaAppearance.BorderColor = System.Drawing.Color.Black;
			this.mainFormDockManager.DefaultGroupSettings.TabAreaAppearance = tabAreaAppearance;
			this.mainFormDockManager.DefaultPaneSettings.AllowClose = Infragistics.Win.DefaultableBoolean.False;
			this.mainFormDockManager.DefaultPaneSettings.AllowDragging = Infragistics.Win.DefaultableBoolean.False;
			this.mainFormDockManager.DefaultPaneSettings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
			this.mainFormDockManager.DefaultPaneSettings.AllowMaximize = Infragistics.Win.DefaultableBoolean.False;
			this.mainFormDockManager.DefaultPaneSettings.AllowMinimize = Infragistics.Win.DefaultableBoolean.False;
			this.mainFormDockManager.DefaultPaneSettings.AllowPin = Infragistics.Win.DefaultableBoolean.False;
			paneAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.None;
			this.mainFormDockManager.DefaultPaneSettings.Appearance = paneAppearance;
			captionAppearance.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(176)), ((System.Byte)(206)), ((System.Byte)(255)));
			this.mainFormDockManager.DefaultPaneSettings.CaptionAppearance = captionAppearance;
			this.mainFormDockManager.DefaultPaneSettings.DoubleClickAction = Infragistics.Win.UltraWinDock.PaneDoubleClickAction.None;
			selectedTabAppearance.FontData.BoldAsString = "True";
			this.mainFormDockManager.DefaultPaneSettings.SelectedTabAppearance = selectedTabAppearance;
			tabAppearance.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(176)), ((System.Byte)(206)), ((System.Byte)(255)));
			tabAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.None;
			this.mainFormDockManager.DefaultPaneSettings.TabAppearance = tabAppearance;
			leftDockArea.ChildPaneStyle = Infragistics.Win.UltraWinDock.ChildPaneStyle.HorizontalSplit;
			leftDockArea.DockedBefore = new System.Guid("8994ba32-044d-4366-9e8e-1f140293d0f7");
			leftDockArea.Key = "LeftArea";
			dashboardControlPane.Control = this.dashboard;
			dashboardControlPane.FlyoutSize = new System.Drawing.Size(258, -1);
			dashboardControlPane.Key = "DashboardPane";
			dashboardControlPane.OriginalControlBounds = new System.Drawing.Rectangle(368, 344, 616, 208);
			dashboardControlPane.Settings.AllowClose = Infragistics.Win.DefaultableBoolean.False;
			dashboardControlPane.Settings.BorderStylePane = Infragistics.Win.UIElementBorderStyle.Solid;
			dashboardControlPane.Settings.ShowCaption = Infragistics.Win.DefaultableBoolean.False;
			dashboardControlPane.Size = new System.Drawing.Size(332, 241);
			dashboardControlPane.Text = "Dashboard";
			leftDockArea.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] {
				dashboardControlPane});
			leftDockArea.Settings.AllowMinimize = Infragistics.Win.DefaultableBoolean.True;
			leftDockArea.Settings.AllowPin = Infragistics.Win.DefaultableBoolean.True;
			leftDockArea.Size = new System.Drawing.Size(224, 577);
			rightDockArea.ChildPaneStyle = Infragistics.Win.UltraWinDock.ChildPaneStyle.HorizontalSplit;
			rightDockArea.DockedBefore = new System.Guid("6a43809d-0130-41f4-aa60-0d2bafd399a6");
			rightDockArea.Key = "RightArea";
			helperControlPane.Control = this.helperPanel;
			helperControlPane.Key = "HelperPane";
			helperControlPane.MinimumSize = new System.Drawing.Size(30, 30);
			helperControlPane.OriginalControlBounds = new System.Drawing.Rectangle(248, 24, 200, 100);
			helperActiveCaptionAppearance.BorderColor = System.Drawing.Color.Black;
			helperControlPane.Settings.ActiveCaptionAppearance = helperActiveCaptionAppearance;
			helperControlPane.Settings.AllowClose = Infragistics.Win.DefaultableBoolean.True;
			helperControlPane.Settings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
			helperControlPane.Settings.BorderStyleCaption = Infragistics.Win.UIElementBorderStyle.Solid;
			helperControlPane.Settings.BorderStylePane = Infragistics.Win.UIElementBorderStyle.Solid;
			helperCaptionAppearance.BorderColor = System.Drawing.Color.Black;
			helperControlPane.Settings.CaptionAppearance = helperCaptionAppearance;
			helperControlPane.Settings.DoubleClickAction = Infragistics.Win.UltraWinDock.PaneDoubleClickAction.None;
			helperControlPane.Size = new System.Drawing.Size(52, 100);
			helperControlPane.Text = "<helper>";
			tabsGroupPane.ChildPaneStyle = Infragistics.Win.UltraWinDock.ChildPaneStyle.TabGroup;
			tabsPaneAppearance.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(176)), ((System.Byte)(206)), ((System.Byte)(255)));
			tabsGroupPane.DefaultPaneSettings.Appearance = tabsPaneAppearance;
			tabsGroupPane.DefaultPaneSettings.DoubleClickAction = Infragistics.Win.UltraWinDock.PaneDoubleClickAction.None;
			tabsGroupPane.DefaultPaneSettings.ShowCaption = Infragistics.Win.DefaultableBoolean.False;
			tabsTabAppearance.FontData.SizeInPoints = 10.75F;
			tabsGroupPane.DefaultPaneSettings.TabAppearance = tabsTabAppearance;
			tabsGroupPane.GroupSettings.TabLocation = Infragistics.Win.UltraWinDock.Location.Top;
			tabsGroupPane.GroupSettings.TabSizing = Infragistics.Win.UltraWinTabs.TabSizing.TabsPerRow;
			tabsGroupPane.GroupSettings.TabStyle = Infragistics.Win.UltraWinTabs.TabStyle.Office2007Ribbon;
			tabsGroupPane.Key = "TabsPane";
			activitiesControlPane.Control = this.activitiesListContainer;
			activitiesControlPane.Key = "ActivitiesPane";
			activitiesControlPane.OriginalControlBounds = new System.Drawing.Rectangle(288, 160, 288, 136);
			activitiesControlPane.Size = new System.Drawing.Size(100, 100);
			activitiesControlPane.Text = "Activities";
			notebookControlPane.Control = this.notebookContainer;
			notebookControlPane.Key = "NotebookPane";
			notebookControlPane.OriginalControlBounds = new System.Drawing.Rectangle(512, 320, 200, 144);
			notebookControlPane.Size = new System.Drawing.Size(100, 100);
			notebookControlPane.Text = "Notebook";
			updatesControlPane.Control = this.updatesContainer;
			updatesControlPane.Key = "UpdatesPane";
			updatesControlPane.OriginalControlBounds = new System.Drawing.Rectangle(288, 312, 192, 120);
			updatesControlPane.Size = new System.Drawing.Size(100, 100);
			updatesControlPane.Text = "Updates";
			tabsGroupPane.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] {
				activitiesControlPane,
				notebookControlPane,
				updatesControlPane});
			tabsGroupPane.Settings.AllowClose = Infragistics.Win.DefaultableBoolean.False;
			tabsGroupPane.Settings.AllowDockBottom = Infragistics.Win.DefaultableBoolean.False;
			tabsGroupPane.Settings.AllowDockLeft = Infragistics.Win.DefaultableBoolean.False;
			tabsGroupPane.Settings.AllowDockRight = Infragistics.Win.DefaultableBoolean.False;
			tabsGroupPane.Settings.AllowDragging = Infragistics.Win.DefaultableBoolean.False;
			tabsGroupPane.Settings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
			tabsGroupPane.Settings.AllowMaximize = Infragistics.Win.DefaultableBoolean.False;
			tabsGroupPane.Settings.AllowMinimize = Infragistics.Win.DefaultableBoolean.False;
			tabsGroupPane.Settings.AllowPin = Infragistics.Win.DefaultableBoolean.False;
			tabsGroupPane.Settings.DoubleClickAction = Infragistics.Win.UltraWinDock.PaneDoubleClickAction.None;
			tabsGroupPane.Size = new System.Drawing.Size(148, 100);
			rightDockArea.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] {
				helperControlPane,
				tabsGroupPane});
			rightDockArea.Size = new System.Drawing.Size(568, 577);
			rightDockArea.UnfilledSize = new System.Drawing.Size(631, 673);
			floatingDockArea.ChildPaneStyle = Infragistics.Win.UltraWinDock.ChildPaneStyle.TabGroup;
			floatingDockArea.FloatingLocation = new System.Drawing.Point(50, 50);
			floatingDockArea.Size = new System.Drawing.Size(100, 100);
			this.mainFormDockManager.DockAreas.AddRange(new Infragistics.Win.UltraWinDock.DockAreaPane[] {
				leftDockArea,
				rightDockArea,
				floatingDockArea});
			this.mainFormDockManager.HostControl = this;
			this.mainFormDockManager.HotTracking = false;
			this.mainFormDockManager.LayoutStyle = Infragistics.Win.UltraWinDock.DockAreaLayoutStyle.FillContainer;
			this.mainFormDockManager.ShowDisabledButtons = false;
			this.mainFormDockManager.ShowMenuButton = Infragistics.Win.DefaultableBoolean.False;
			splitterBarAppearance.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(176)), ((System.Byte)(206)), ((System.Byte)(255)));
			splitterBarAppearance.BackGradientAlignment = Infragistics.Win.GradientAlignment.Container;
			splitterBarAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.None;
			splitterBarAppearance.BorderAlpha = Infragistics.Win.Alpha.Transparent;
			splitterBarAppearance.BorderColor = System.Drawing.Color.MidnightBlue;
			splitterBarAppearance.BorderColor3DBase = System.Drawing.Color.MidnightBlue;
			this.mainFormDockManager.SplitterBarAppearance = splitterBarAppearance;
			this.mainFormDockManager.SplitterBarWidth = 8;
			this.mainFormDockManager.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.mainFormDockManager.WindowStyle = Infragistics.Win.UltraWinDock.WindowStyle.VisualStudio2005;
			// 
			// _MainFormUnpinnedTabAreaLeft
			// 
			this._MainFormUnpinnedTabAreaLeft.Dock = System.Windows.Forms.DockStyle.Left;
			this._MainFormUnpinnedTabAreaLeft.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this._MainFormUnpinnedTabAreaLeft.Location = new System.Drawing.Point(0, 0);
			this._MainFormUnpinnedTabAreaLeft.Name = "_MainFormUnpinnedTabAreaLeft";
			this._MainFormUnpinnedTabAreaLeft.Owner = this.mainFormDockManager;
			this._MainFormUnpinnedTabAreaLeft.Size = new System.Drawing.Size(0, 577);
			this._MainFormUnpinnedTabAreaLeft.TabIndex = 36;
			// 
			// _MainFormUnpinnedTabAreaRight
			// 
			this._MainFormUnpinnedTabAreaRight.Dock = System.Windows.Forms.DockStyle.Right;
			this._MainFormUnpinnedTabAreaRight.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this._MainFormUnpinnedTabAreaRight.Location = new System.Drawing.Point(800, 0);
			this._MainFormUnpinnedTabAreaRight.Name = "_MainFormUnpinnedTabAreaRight";
			this._MainFormUnpinnedTabAreaRight.Owner = this.mainFormDockManager;
			this._MainFormUnpinnedTabAreaRight.Size = new System.Drawing.Size(0, 577);
			this._MainFormUnpinnedTabAreaRight.TabIndex = 37;
			// 
			// _MainFormUnpinnedTabAreaTop
			// 
			this._MainFormUnpinnedTabAreaTop.Dock = System.Windows.Forms.DockStyle.Top;
			this._MainFormUnpinnedTabAreaTop.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this._MainFormUnpinnedTabAreaTop.Location = new System.Drawing.Point(0, 0);
			this._MainFormUnpinnedTabAreaTop.Name = "_MainFormUnpinnedTabAreaTop";
			this._MainFormUnpinnedTabAreaTop.Owner = this.mainFormDockManager;
			this._MainFormUnpinnedTabAreaTop.Size = new System.Drawing.Size(800, 0);
			this._MainFormUnpinnedTabAreaTop.TabIndex = 38;
			// 
			// _MainFormUnpinnedTabAreaBottom
			// 
			this._MainFormUnpinnedTabAreaBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this._MainFormUnpinnedTabAreaBottom.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this._MainFormUnpinnedTabAreaBottom.Location = new System.Drawing.Point(0, 577);
			this._MainFormUnpinnedTabAreaBottom.Name = "_MainFormUnpinnedTabAreaBottom";
			this._MainFormUnpinnedTabAreaBottom.Owner = this.mainFormDockManager;
			this._MainFormUnpinnedTabAreaBottom.Size = new System.Drawing.Size(800, 0);
			this._MainFormUnpinnedTabAreaBottom.TabIndex = 39;
			// 
			// _MainFormAutoHideControl
			// 
			this._MainFormAutoHideControl.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this._MainFormAutoHideControl.Location = new System.Drawing.Point(21, 0);
			this._MainFormAutoHideControl.Name = "_MainFormAutoHideControl";
			this._MainFormAutoHideControl.Owner = this.mainFormDockManager;
			this._MainFormAutoHideControl.Size = new System.Drawing.Size(16, 673);
			this._MainFormAutoHideControl.TabIndex = 40;
			// 
			// windowDockingArea2
			// 
			this.windowDockingArea2.Controls.Add(this.dockableWindow1);
			this.windowDockingArea2.Dock = System.Windows.Forms.DockStyle.Left;
			this.windowDockingArea2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.windowDockingArea2.Location = new System.Drawing.Point(0, 0);
			this.windowDockingArea2.Name = "windowDockingArea2";
			this.windowDockingArea2.Owner = this.mainFormDockManager;
			this.windowDockingArea2.Size = new System.Drawing.Size(232, 577);
			this.windowDockingArea2.TabIndex = 55;
			// 
			// dockableWindow1
			// 
			this.dockableWindow1.Controls.Add(this.dashboard);
			this.dockableWindow1.Location = new System.Drawing.Point(0, 0);
			this.dockableWindow1.Name = "dockableWindow1";
			this.dockableWindow1.Owner = this.mainFormDockManager;
			this.dockableWindow1.Size = new System.Drawing.Size(224, 577);
			this.dockableWindow1.TabIndex = 62;
			// 
			// dockableWindow4
			// 
			this.dockableWindow4.Controls.Add(this.helperPanel);
			this.dockableWindow4.Location = new System.Drawing.Point(0, 0);
			this.dockableWindow4.Name = "dockableWindow4";
			this.dockableWindow4.Owner = this.mainFormDockManager;
			this.dockableWindow4.Size = new System.Drawing.Size(146, 577);
			this.dockableWindow4.TabIndex = 63;
			// 
			// dockableWindow6
			// 
			this.dockableWindow6.Controls.Add(this.activitiesListContainer);
			this.dockableWindow6.Location = new System.Drawing.Point(154, 25);
			this.dockableWindow6.Name = "dockableWindow6";
			this.dockableWindow6.Owner = this.mainFormDockManager;
			this.dockableWindow6.Size = new System.Drawing.Size(414, 552);
			this.dockableWindow6.TabIndex = 64;
			// 
			// dockableWindow5
			// 
			this.dockableWindow5.Controls.Add(this.notebookContainer);
			this.dockableWindow5.Location = new System.Drawing.Point(-10000, 25);
			this.dockableWindow5.Name = "dockableWindow5";
			this.dockableWindow5.Owner = this.mainFormDockManager;
			this.dockableWindow5.Size = new System.Drawing.Size(419, 552);
			this.dockableWindow5.TabIndex = 65;
			// 
			// dockableWindow2
			// 
			this.dockableWindow2.Controls.Add(this.updatesContainer);
			this.dockableWindow2.Location = new System.Drawing.Point(-10000, 25);
			this.dockableWindow2.Name = "dockableWindow2";
			this.dockableWindow2.Owner = this.mainFormDockManager;
			this.dockableWindow2.Size = new System.Drawing.Size(419, 552);
			this.dockableWindow2.TabIndex = 66;
			// 
			// windowDockingArea1
			// 
			this.windowDockingArea1.Controls.Add(this.dockableWindow4);
			this.windowDockingArea1.Controls.Add(this.dockableWindow6);
			this.windowDockingArea1.Controls.Add(this.dockableWindow5);
			this.windowDockingArea1.Controls.Add(this.dockableWindow2);
			this.windowDockingArea1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.windowDockingArea1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.windowDockingArea1.Location = new System.Drawing.Point(232, 0);
			this.windowDockingArea1.Name = "windowDockingArea1";
			this.windowDockingArea1.Owner = this.mainFormDockManager;
			this.windowDockingArea1.Size = new System.Drawing.Size(568, 577);
			this.windowDockingArea1.TabIndex = 61;
			// 
			// windowDockingArea3
			// 
			this.windowDockingArea3.Dock = System.Windows.Forms.DockStyle.Fill;
			this.windowDockingArea3.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.windowDockingArea3.Location = new System.Drawing.Point(4, 4);
			this.windowDockingArea3.Name = "windowDockingArea3";
			this.windowDockingArea3.Owner = this.mainFormDockManager;
			this.windowDockingArea3.Size = new System.Drawing.Size(100, 100);
			this.windowDockingArea3.TabIndex = 0;
			// 
			// MainForm
			// 
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this._MainFormAutoHideControl);
			this.Controls.Add(this.windowDockingArea1);
			this.Controls.Add(this.windowDockingArea2);
			this.Controls.Add(this._MainFormUnpinnedTabAreaTop);
			this.Controls.Add(this._MainFormUnpinnedTabAreaBottom);
			this.Controls.Add(this._MainFormUnpinnedTabAreaLeft);
			this.Controls.Add(this._MainFormUnpinnedTabAreaRight);
			this.Controls.Add(this.mainStatusBar);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name = "MainForm";
			this.Size = new System.Drawing.Size(800, 600);
			((System.ComponentModel.ISupportInitialize)(this.mainFormDockManager)).EndInit();
			this.windowDockingArea2.ResumeLayout(false);
			this.dockableWindow1.ResumeLayout(false);
			this.dockableWindow4.ResumeLayout(false);
			this.dockableWindow6.ResumeLayout(false);
			this.dockableWindow5.ResumeLayout(false);
			this.dockableWindow2.ResumeLayout(false);
			this.windowDockingArea1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		public void Subscribe()
		{
			if (this.DesignMode || Settings.InDesignMode)
				return;
			Form form = this.FindForm();
			if (form == null)
				return;
			form.Closing += new CancelEventHandler(MainForm_Closing);
			this.ActivitiesList.ActivitiesSelectedEvent +=
				new ActivitiesList.ActivitiesSelectedEventHandler(
				ActivitiesList_ActivitiesSelectedEvent
				);
			mainFormDockManager.PaneActivate +=
				new ControlPaneEventHandler(
					mainFormDockManager_PaneActivate
					);
			actionQueue.ActionQueueStateChanged +=
				new EventHandler(actionQueue_ActionQueueStateChanged);
			App.Controller.Emails.EmailsRowChanged +=
				new Solnotec.SchemaTDS.EmailsRowChangeEventHandler(Emails_EmailsRowChanged);
			App.Controller.Emails.EmailsRowDeleted +=
				new Solnotec.SchemaTDS.EmailsRowChangeEventHandler(Emails_EmailsRowDeleted);
		}

		public void Unsubscribe()
		{
			actionQueue.ActionQueueStateChanged -=
				new EventHandler(actionQueue_ActionQueueStateChanged);
			mainFormDockManager.PaneActivate -=
				new ControlPaneEventHandler(
				mainFormDockManager_PaneActivate
				);
			this.ActivitiesList.ActivitiesSelectedEvent -=
				new ActivitiesList.ActivitiesSelectedEventHandler(
				ActivitiesList_ActivitiesSelectedEvent
				);
			App.Controller.Emails.EmailsRowChanged -=
				new Solnotec.SchemaTDS.EmailsRowChangeEventHandler(Emails_EmailsRowChanged);
			App.Controller.Emails.EmailsRowDeleted -=
				new Solnotec.SchemaTDS.EmailsRowChangeEventHandler(Emails_EmailsRowDeleted);
		}
		#endregion

		#region Overrides
		/// <summary>
		/// Performs form initialization. Adds applicable event handlers.
		/// </summary>
		/// <param name="e">Event arguments. Ignored by this override.</param>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad (e);

			if (initialized || this.DesignMode || Settings.InDesignMode)
				return;

			Form form = this.FindForm();
			if (!this.initialized)
			{
				// We are running in the context of a child Form
				// (e.g. Visual Studio RAD design-time with
				// MainForm as a UserControl); skip all this.
				if (form == null || !App.Initialized)
					throw new System.Exception("Program error.");
			}

			form.Text = "Accomplice™ - " + App.Identity.Alias;

			// remember the important panes
			this.helperPane =
				(DockableControlPane)
				mainFormDockManager.PaneFromKey("HelperPane"
				);
			this.activitiesPane =
				(DockableControlPane) 
				mainFormDockManager.PaneFromKey("ActivitiesPane");
			this.notebookPane =
				(DockableControlPane)mainFormDockManager.PaneFromKey("NotebookPane");
			this.updatesPane = (DockableControlPane)
				mainFormDockManager.PaneFromKey("UpdatesPane");
			this.tabsPane =
				mainFormDockManager.PaneFromKey("TabsPane")
				as DockableGroupPane;

			this.dashboardPane =
				mainFormDockManager.PaneFromKey("DashboardPane")
				as DockableControlPane;

			this.leftArea =
				mainFormDockManager.PaneFromKey("LeftArea")
				as DockAreaPane;
			this.rightArea = 
				mainFormDockManager.PaneFromKey("RightArea")
				as DockAreaPane;


			mainFormDockManager.AfterPaneButtonClick +=
				new PaneButtonEventHandler(
				mainFormDockManager_AfterPaneButtonClick);

			ShowGetLatestButton = false;

			mainStatusBar.ButtonClick +=
				new PanelEventHandler(mainStatusBar_ButtonClick);

			App.StatusBarData.LineStatusChanged +=
				new StatusBarData.LineStatusChangedEventHandler(StatusBarData_LineStatusChanged);

			Settings.Register(this.dashboard);
			this.dashboard.Init(false);
			string flName = this.dashboard.LastFilterListName == "" ?
				"Active and Pending" :
				this.dashboard.LastFilterListName;
			Controller.InheritedFilterList fl = App.Controller.FilterLists.FindByName(flName);
			if (fl == null)
				fl = App.Controller.FilterLists.FindByName("Active and Pending");
			if (this.dashboard.CurrentFilterList == null)
				this.dashboard.CurrentFilterList = fl;
			this.activitiesListContainer.Init(this.activitiesPane, fl);
			this.tabsPane.Activate();

			// to register the main form with
			// the settings machinery we need it to be instantiated
			this.SuspendLayout();
			Settings.Register(form);
			Settings.Register(this.activitiesListContainer);
			Settings.Register(this.updatesContainer);
			Settings.Register(this.notebookContainer);
			if (this.ShownInHelper == null)
				this.helperPane.Closed = true;
			this.ResumeLayout();

			// to register the dockManager with our settings machinery, this object
			// needs to have its own Parent and its own settings
			mainFormDockManager.SuspendLayout();
			Settings.Register(this);
			mainFormDockManager.ResumeLayout();

			//
			// Quick Form stuff
			//
			bool createdNew;
			mtxQuickForm = new System.Threading.Mutex(true, "AccompliceApp.QuickForm",
				out createdNew);
			if (UseMiniBar)
			{
				if (createdNew)
				{
					quickForm = new QuickForm();
					quickForm.Collapse();
					quickForm.Show();
				}
			}
			this.DataBindings.Add("StatusBarMessage", App.StatusBarData, "StatusBarMessage");
			this.DataBindings.Add("IncomingMessagesBmp", App.Communicator, "IncomingMessagesBmp");
			this.DataBindings.Add("IncomingMessagesTip", App.Communicator, "IncomingMessagesTip");
			this.DataBindings.Add("OutgoingMessagesBmp", App.Communicator, "OutgoingMessagesBmp");
			this.DataBindings.Add("OutgoingMessagesTip", App.Communicator, "OutgoingMessagesTip");
			this.DataBindings.Add("LineStatusBmp", App.StatusBarData, "LineStatusBmp");
			this.DataBindings.Add("LineStatusTip", App.StatusBarData, "LineStatusTip");

			Subscribe();
			actionQueue.Run();
			RequestNotifyActivityDetailsShown();

			// static event
			if (AfterInitialize != null)
				AfterInitialize(this, System.EventArgs.Empty);

			// alert the exterior world
			MainAppInitialized.Set();
			this.initialized = true;
		}
		#endregion
		#region Methods involving panes and user navigation
		public void EnsureNotebookInitialized()
		{
			if (!Notebook.IsInitialized)
				notebookContainer.Init();
		}

		public void EnsureUpdatesInitialized()
		{
			if (!updatesContainer.IsInitialized)
				updatesContainer.Init(updatesPane);
		}

		#region GUI Settings Properties
		/// <summary>
		/// Events that signals that the application's
		/// settings area must be refreshed in time.
		/// </summary>
		public delegate void RemovedFromHelperEventHandler(
			object sender, RemovedFromHelperEventArs args
			);
		public event RemovedFromHelperEventHandler RemovedFromHelper;
		public class RemovedFromHelperEventArs : System.EventArgs
		{
			System.Windows.Forms.Control control;
			public RemovedFromHelperEventArs(System.Windows.Forms.Control control)
			{ this.control = control; }
			public Control Control
			{
				get { return control; }
			}
		}

		/// <summary>
		/// Gets or sets the left area objects width.
		/// </summary>
		[AppSetting]
		public int LeftAreaWidth
		{
			get { return leftArea.Size.Width; }
			set { leftArea.Size = new Size(value, leftArea.Size.Height); }
		}

		/// <summary>
		/// Gets or sets the right area objects width.
		/// </summary>
		[AppSetting]
		public int RightAreaWidth
		{
			get { return rightArea.Size.Width; }
			set { rightArea.Size = new Size(value, rightArea.Size.Height); }
		}

		/// <summary>
		/// Gets or sets the helper pane width.
		/// </summary>
		[AppSetting]
		public int HelperPaneWidth
		{
			get { return helperPane.Size.Width; }
			set { helperPane.Size = new Size(value, helperPane.Size.Height); }
		}

		/// <summary>
		/// Gets or sets the group pane width.
		/// </summary>
		[AppSetting]
		public int TabsPaneWidth
		{
			get { return tabsPane.Size.Width; }
			set { tabsPane.Size = new Size(value, tabsPane.Size.Height); }
		}

		/// <summary>
		/// Gets or sets the index of the visible tab i.e. activities pane,
		/// notebook, or updates.
		/// </summary>
		[AppSetting]
		public int ActivePaneIndex
		{
			get { return paneIndex; }
			set
			{
				if (paneIndex == value)
					return;
				paneIndex = value;
				// Read with the settings, before PaneActivate is subscribed, so the notebook and
				// updates panes are set up here, as that handler would set them up.
				if (activitiesPane.Index == paneIndex)
					activitiesPane.Activate();
				else if (notebookPane.Index == paneIndex)
				{
					EnsureNotebookInitialized();
					notebookPane.Activate();
				}
				else if (updatesPane.Index == paneIndex)
				{
					EnsureUpdatesInitialized();
					updatesPane.Activate();
				}
			}
		}

		public void ShowInHelper(System.Windows.Forms.Control control, string caption)
		{
			this.SuspendLayout();
			if (this.isCollapsedToDashboard)
				this.ExpandFromDashboard();
			if (!this.IsShownInHelper(control))
			{
				this.RemoveAllFromHelper();
				control.Dock = DockStyle.Fill;
				control.Visible = true;
				this.helperPanel.Controls.Add(control);
			}

			// Change title and control
			if (helperPane.Text != caption)
			{
				helperPane.Text = caption;
				if (control is ITitleChanged)
					((ITitleChanged) control).TitleChanged +=
						new TitleChangedHandler(this.MainForm_TitleChanged);
			}
			if (helperPane.Closed)
				helperPane.Closed = false;
			this.ResumeLayout();
		}

		/// <summary>
		/// Removes all controls from the helper pane.
		/// </summary>
		private void RemoveAllFromHelper()
		{
			if (this.helperPanel.Controls != null)
			{
				while (this.helperPanel.Controls.Count>0)
				{
					Control control = this.helperPanel.Controls[0];
					if (control is ITitleChanged)
						((ITitleChanged) control).TitleChanged -=
							new TitleChangedHandler(this.MainForm_TitleChanged);
					this.helperPanel.Controls.RemoveAt(0);
					control.Dock = DockStyle.None;
					control.Visible = false;
					if (this.RemovedFromHelper != null)
						this.RemovedFromHelper(
							this, new RemovedFromHelperEventArs(control)
							);
				}
			}
			helperPane.Text = String.Empty;
		}

		/// <summary>
		/// Removes only the specified child control from the helper pane.
		/// </summary>
		/// <param name="control">The control to remove.</param>
		public void RemoveFromHelper(System.Windows.Forms.Control control)
		{
			if (this.helperPanel.Controls.Contains(control))
			{
				this.helperPanel.Controls.Remove(control);
				control.Dock = DockStyle.None;
				control.Visible = false;
				helperPane.Text = String.Empty;
			}
			if (!helperPane.Closed && this.helperPanel.Controls.Count == 0)
				helperPane.Closed = true;
		}

		public bool IsShownInHelper(System.Windows.Forms.Control control)
		{
			return this.helperPanel.Controls.Contains(control);
		}

		/// <summary>
		/// Gets the child control that is shown in the helper.
		/// </summary>
		public System.Windows.Forms.Control ShownInHelper
		{
			get
			{
				return (this.helperPanel.Controls.Count == 0 ?
					null :
					this.helperPanel.Controls
						[this.helperPanel.Controls.Count - 1]);
			}
		}
		#endregion
		#region MainForm helper events
		/// <summary>
		/// Clear the helper panel when the clear button is clicked.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		/// <remarks>This in not purely a main form method-- at least the
		/// clearing of the helper panel is delagated to one of the more
		/// primitive methods.
		/// </remarks>
		private void mainFormDockManager_AfterPaneButtonClick(object sender,
			PaneButtonEventArgs e)
		{
			if (e.Pane == helperPane)
				this.RemoveAllFromHelper();
		}
		#endregion
		#endregion
		#region Code for the StatusPanel
		/// <summary>
		/// Gets a value indicating whether the application is collapsed
		/// or not.
		/// </summary>
		public bool IsCollapsedToDashboard
		{
			get { return this.isCollapsedToDashboard; }
			set { this.isCollapsedToDashboard = value; }
		}
		public string StatusBarMessage
		{
			get { return mainStatusBar.Panels["sbpLineErrorMessage"].Text; }
			set { mainStatusBar.Panels["sbpLineErrorMessage"].Text = value; }
		}

		public System.Drawing.Image IncomingMessagesBmp
		{
			get { return
					  (System.Drawing.Image)
					mainStatusBar.Panels["sbpInBox"].
						Appearance.Image; }
			set { mainStatusBar.Panels["sbpInBox"].
					Appearance.Image = value; }
		}

		public string IncomingMessagesTip
		{
			get { return mainStatusBar.Panels["sbpInBox"].ToolTipText; }
			set { mainStatusBar.Panels["sbpInBox"].ToolTipText = value.ToString(); }
		}

		public System.Drawing.Image OutgoingMessagesBmp
		{
			get { return
					  (System.Drawing.Image) mainStatusBar.Panels["sbpOutBox"].Appearance.Image;
			}
			set { mainStatusBar.Panels["sbpOutBox"].
					Appearance.Image = value; }
		}

		public string OutgoingMessagesTip
		{
			get { return mainStatusBar.Panels["sbpOutBox"].ToolTipText; }
			set { mainStatusBar.Panels["sbpOutBox"].ToolTipText = value.ToString(); }
		}

		public System.Drawing.Image LineStatusBmp
		{
			get { return
					  (System.Drawing.Image) mainStatusBar.Panels["sbpLineStatus"].Appearance.Image;
			}
			set { mainStatusBar.Panels["sbpLineStatus"].
					Appearance.Image = value; }
		}

		public string LineStatusTip
		{
			get { return mainStatusBar.Panels["sbpLineStatus"].ToolTipText; }
			set { mainStatusBar.Panels["sbpLineStatus"].ToolTipText = value; }

		}

		public bool ShowGetLatestButton
		{
			get
			{
				return mainStatusBar.Panels["sbpLatest"].Visible;
			}
			set
			{
				mainStatusBar.Panels["sbpLatest"].Visible = value;
			}
		}
		#endregion

		#region Top-level GUI-dependent code

		/// <summary>
		/// Displays the welcome screen containing the installer directory.
		/// </summary>
		public void ShowWelcomeScreen()
		{
			StartForm sf = new StartForm();
			sf.Init();
			this.ExitActivityEditing();
			this.ExitNoteEditing();
			sf.ShowDialog(this);
			dashboard.RefreshOutlookEnabled();
		}

		public void Backup()
		{
			App.Persistor.EnqueueBackupFiles(Persistor.BackupTypes.Explicit); 
		}

		#region Determining the number of instances of this application running

		/// <summary>
		/// Determines whether or not this application is running.
		/// </summary>
		public static int CountRunningInstances()
		{
			try
			{
				int i = 0;
				string processName =
					System.Diagnostics.Process.GetCurrentProcess().ProcessName;
				foreach (System.Diagnostics.Process
					proc in System.Diagnostics.Process.GetProcesses())
						if (proc.ProcessName == processName)
							i++;
				return i;
			}
			catch (System.Exception e)
			{
				System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceError,
					"Could not CountRunningInstances(): " + e.Message);
				return -1;
			}
			catch
			{
				System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceError,
					"Could not CountRunningInstances() due to a non-Exception-derived exception");
				return -1;
			}
		}
		#endregion

		#region Generating unique identifiers for views
		private static int viewCounter = 0;

		/// <summary>
		/// Provides unique view counter values
		/// </summary>
		public static int GetNextViewCounter()
		{
			return ++viewCounter;
		}
		#endregion
		#endregion

		#region System Settings Properties
		/// <summary>
		/// Gets or sets a value indicating whether the quick form (mini-bar) is on. The
		/// mini-bar is the application accessible from the system tray.
		/// </summary>
		[UserPreference(DefaultValue = true)]
		public bool UseMiniBar
		{
			get { return useMiniBar; }
			set
			{
				if (useMiniBar != value)
				{
					useMiniBar = value;
					int counted = CountRunningInstances();
					if (useMiniBar)
						if (counted == 1 || counted == -1)
						{
							if (quickForm == null)
								quickForm = new QuickForm();
							quickForm.Collapse();

							// Don't steal Focus when changing Settings.
							quickForm.Show();
							return;
						}

					// Disable if not useMiniBar.
					if (quickForm != null)
						quickForm.Hide();
				}
			}
		}
		#endregion

		public void ForcePersist()
		{
			App.Controller.Persist(true);
		}

		public void CompactDatabase()
		{
			try
			{
				long[] sizes = App.Persistor.CleanCurrentDB();
				decimal divBy = new decimal(1048576); // 2^20 or 1MB
				string msg;
				if (sizes[0] > sizes[1])
				{
					msg = String.Format(
						"Database file size reduced from {0} MB to {1} MB ({2}%)",
						Math.Round((decimal) sizes[0] / divBy ,1).ToString(),
						Math.Round((decimal) sizes[1] / divBy , 1).ToString(),
						100 * (sizes[0]-sizes[1]) / sizes[0]
						);
					MessageBox.Show(this, msg, "Compact Database File",
						MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
				else
				{
					msg = String.Format(
						"Could not reduce the file size below its current {0} MB",
						Math.Round((decimal) sizes[0] / divBy, 1).ToString()
						);
					MessageBox.Show(this, msg, "Compact Database File",
						MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
			}
			catch (System.Exception e)
			{
				MessageBox.Show(this,
					"The database file could not be compacted: " + e.Message,
					"Compact Database File: Error", MessageBoxButtons.OK,
					MessageBoxIcon.Error);
			}
		}

		public void Sync()
		{
			ExitActivityEditing();
			ForceAllowSync();
			App.Communicator.EnqueueSync();
		}

		public bool AutosyncEnabled
		{
			get { return App.Checker.AutoSync; }
			set
			{
				App.Checker.AutoSync = value;
				Settings.Store(App.Checker);
			}
		}

		public void ImportActivitiesFromTSV(bool defaultToImportAtTopLevel)
		{
			Controller.InheritedActivity activity = null;
			if (IsActivitiesContainerActive)
				activity = SelectedActivity;
			using (ExcelImport dlg = new ExcelImport())
			{
				ExitActivityEditing();
				ExitNoteEditing();
				Settings.Register(dlg);
				dlg.Init(activity, defaultToImportAtTopLevel);
				dlg.Finished += new EventHandler(excelImport_Finished);
				dlg.ShowDialog(this);
				Settings.Unregister(dlg);
			}
		}

		private void excelImport_Finished(object sender, EventArgs e)
		{
			Controller.InheritedActivity[] createdActivities = ((ExcelImport)sender).CreatedActivities;
			Controller.InheritedNote[] createdNotes = ((ExcelImport)sender).CreatedNotes;
			if (createdActivities != null)
			{
				MessageBox.Show(this,
					string.Format("Imported {0} activities and {1} notes.",
					createdActivities.Length,
					createdNotes.Length),
					"Imported from Spreadsheet",
					MessageBoxButtons.OK,
					MessageBoxIcon.Information);
				if (createdActivities.Length > 0)
					ShowActivity(createdActivities[0]);
				else if (createdNotes.Length > 0)
					ShowNoteInNotebook(createdNotes[0]);
			}
		}

		public void SyncToOutlookTasks()
		{
			if (App.SyncController == null || App.SyncController.SyncSet !=
					SyncSet.MAPI)
			{
				MessageBox.Show(this,
					"Synchronization with Microsoft Office Outlook tasks is not available.");
				return;
			}
			try
			{
				this.Cursor = Cursors.WaitCursor;
				actionQueue.Suspend();
				OutlookCommunicator.SyncOutlookTasks();
			}
			catch (System.Exception e)
			{
				MessageBox.Show(this, e.Message, "Error",
					MessageBoxButtons.OK,
					MessageBoxIcon.Error);
			}
			finally
			{
				actionQueue.Run();
				this.Cursor = Cursors.Default;
			}
		}

		public void SyncToOutlookContacts()
		{
			MessageBox.Show(this,
				"This feature has been temporarily disabled until a future release.\r\n\r\n" +
				"For now, you can easily add anyone into your Accomplice Contacts by:\r\n" +
				"  a) simply adding anyone's email address to the team (e.g. in the Team column, or the +Team area under an activity) or\r\n" +
				"  b) going to  File  >  Contacts...  >  Add/Delete Contacts.");
		}

		public void AcceptAllShareRequests(bool restrictToFYIs, bool verbose)
		{
			Controller.InheritedActivitiesShare[] shares =
				App.Identity.Contact.GetReceivedActivityShares();
			string msg;
			DialogResult dr;

			if (verbose)
			{
				if (shares.Length == 0)
				{
					MessageBox.Show(this, "There are no pending share requests to accept",
						"Accept All Share Requests", MessageBoxButtons.OK,
						MessageBoxIcon.Information);
					return;
				}

				msg = String.Format("Accept {0} share requests without further review?",
					shares.Length);
				dr = MessageBox.Show(this, msg, "Accept All Share Requests",
					MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
				if (dr != DialogResult.OK)
					return;
			}


			int accepted = 0;
			foreach (Controller.InheritedActivitiesShare share in shares)
			{
				Controller.InheritedActivity activity =
					App.Controller.Activities.FindByActivityBaseIdOwner(
						share.ActivityBaseId, App.Identity.Id);
				if (activity != null)
				{
					activity.AcceptTentativeShares(false, restrictToFYIs);
					accepted++;
				}
			}

			if (verbose)
			{
				msg = String.Format("Accepted {0} share requests", accepted);
				MessageBox.Show(this, msg, "Accept All Share Requests",
					MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}

		public void ShowDebug()
		{
			if (Settings.DebugMode)
			{
				if (winDebug == null)
				{
					winDebug = new DebugWindow();
					winDebug.Text = String.Format("Debug Window for {0} ({1})",
						App.Identity.Alias, App.Identity.Email);
				}
				winDebug.Show();
				winDebug.BringToFront();
			}
		}

		public void ShowAdsMonitor()
		{
			if (Settings.AdsDemoMode || Settings.DebugMode)
			{
				if (winAdsMonitor == null)
				{
					winAdsMonitor = new AdsMonitor();
				}
				winAdsMonitor.Show();
				winAdsMonitor.BringToFront();
			}
		}

		public void ShowTesting()
		{
			if (Settings.TestMode)
			{
				if (winTesting == null)
				{
					winTesting =
						new TestingWindow(this, App.Controller);
					winTesting.Text = String.Format("Testing Window for {0} ({1})",
						App.Identity.Alias, App.Identity.Email);
				}
				winTesting.Show();
				winTesting.BringToFront();
			}
		}

		[Obsolete]
		public void Register()
		{
			App.EnableSharing();
		}

		#region MainForm Methods-- Panes
		public void ExitNoteEditing()
		{
			if (ExitNoteEditingEvent != null)
				ExitNoteEditingEvent(this, EventArgs.Empty);
		}

		public void ExitActivityEditing()
		{
			if (ExitActivityEditingEvent != null)
				ExitActivityEditingEvent(this, EventArgs.Empty);
		}

		public void ForceAllowSync()
		{
			if (ForceAllowSyncEvent != null)
				ForceAllowSyncEvent(this, EventArgs.Empty);
		}

		/// <summary>
		/// Presents the snooze dialog to the user.
		/// </summary>
		/// <param name="activity">The activity to snooze.</param>
		public void ShowSnoozeDialog(Controller.InheritedActivity activity)
		{
			ShowSnoozeDialog(activity, null);
		}

		/// <summary>
		/// Presents the snooze dialog to the user.
		/// </summary>
		/// <param name="activity">The activity to snooze.</param>
		/// <param name="defaultSnoozeDate">A <c>System.DateTime</c> to default
		/// the snooze date to; <c>null</c> for default.</param>
		public void ShowSnoozeDialog(Controller.InheritedActivity activity, object defaultSnoozeDate)
		{
			using (Snooze slg = new Snooze())
			{
				slg.Init(activity, defaultSnoozeDate);
				int oldOnMyPlateValue = activity.OnMyPlate;
				DialogResult result = slg.ShowDialog(this);
				switch (result)
				{
					case DialogResult.No:
						oldOnMyPlateValue = 0;
						if (!activity.IsOnMyPlateDateNull())
						{
							AppLog.OpenContainerEntry(
								AppLog.ObjectTypes.Activity,
								activity.Id, AppLog.UserActions.ChangeActivity,
								activity.Owner, null,
								String.Format("Changed On My Plate Date on activity #{0} ('{1}')",
									activity.LocalId, activity.Name)
								);
							activity.SetNullableOnMyPlateDate(System.DBNull.Value);
							AppLog.CloseContainerEntry();
						}
						break;
					case DialogResult.OK:
						AppLog.OpenContainerEntry(
							AppLog.ObjectTypes.Activity,
							activity.Id, AppLog.UserActions.ChangeActivity,
							activity.Owner, null,
							String.Format("Snoozed activity #{0} ('{1}')",
								activity.LocalId, activity.Name)
							);

						activity.SetSnooze(slg.GetOnMyPlateDate());

						AppLog.CloseContainerEntry();
						return;
					case DialogResult.Yes:
						oldOnMyPlateValue = 1;
						break;
				}
				if (oldOnMyPlateValue != activity.OnMyPlate)
				{
					AppLog.OpenContainerEntry(
						AppLog.ObjectTypes.Activity,
						activity.Id, AppLog.UserActions.ChangeActivity,
						activity.Owner, null,
						String.Format("Changed On My Plate on activity #{0} ('{1}')",
							activity.LocalId, activity.Name)
						);
					activity.SetOnMyPlate(oldOnMyPlateValue);
					AppLog.CloseContainerEntry();
				}
			}
		}
		#endregion
		#region Methods to show various UI components

		/// <summary>
		/// Gets the activities list component that is shown in the main application window.
		/// </summary>
		public ActivitiesList ShowActivitiesList()
		{
			if (IsCollapsedToDashboard)
				ExpandFromDashboard();
			if (!activitiesPane.IsActive)
				activitiesPane.Activate();
			return ActivitiesList;
		}

		/// <summary>
		/// Gets the notebook component.
		/// </summary>
		/// <returns>The NotesShareControl containing a list of notes that
		/// are not linked to any activity.
		/// </returns>
		public NotesShareControl ShowNotebook()
		{
			EnsureNotebookInitialized();
			if (IsCollapsedToDashboard)
				ExpandFromDashboard();
			if (!notebookPane.IsActive)
				notebookPane.Activate();
			return Notebook;
		}

		/// <summary>
		/// Gets the updates tab.
		/// </summary>
		public void ShowUpdates()
		{
			if (IsCollapsedToDashboard)
				ExpandFromDashboard();
			if (!updatesPane.IsActive)
				updatesPane.Activate();
		}

		public void HighlightSearch()
		{
			dashboard.HighlightSearch();
		}

		/// <summary>
		/// Gets the activities list view and shows the specified activity.
		/// </summary>
		/// <param name="activity">The activity to focus on.</param>
		internal ActivitiesList ShowActivity(
			Controller.InheritedActivity activity)
		{
			ActivitiesList al = this.ShowListForOwner(activity.Owner);
			UltraGridRow row = al.ActivityToRow(activity);
			if (row != null)
			{
				al.EnsureShow(row);
				row.Activate();
			}
			return al;
		}

		/// <summary>
		/// Gets the activities list view and ensures that it will list
		/// the activities of the specified owner (such that it can later
		/// be shown).
		/// </summary>
		/// <param name="owner">The owner to filter for.</param>
		internal ActivitiesList ShowListForOwner(int owner)
		{
			if (IsCollapsedToDashboard)
				ExpandFromDashboard();
			ActivitiesList activities = this.ShowActivitiesList();
			activities.Owner = owner;
			return activities;
		}

		internal void ShowNoteInNotebook(Controller.InheritedNote note)
		{
			App.MainForm.EnsureNotebookInitialized();
			UltraGridRow row = App.MainForm.Notebook.EnsureShow(note);
			if (row != null)
			{
				if (IsCollapsedToDashboard)
					ExpandFromDashboard();
				ShowNotebook();
				row.Activate();
			}
		}

		internal void ShowNoteAndLinkedActivity(Controller.InheritedActivity activity,
			Controller.InheritedNote note)
		{
			ActivitiesList list = this.ShowActivity(activity);
			UltraGridRow row = list.LinkedNotesControl.EnsureShow(note);
			if (row != null)
			{
				if (IsCollapsedToDashboard)
					ExpandFromDashboard();
				row.Activate();
			}
		}

		internal void ShowNoteAndLinkedActivities(Controller.InheritedNote note)
		{
			ActivitiesList list = this.ShowListForOwner(App.Identity.Id);
			list.FilterInActivitiesLinkedToNote(note);
			UltraGridRow row = list.LinkedNotesControl.EnsureShow(note);
			if (row != null)
			{
				if (IsCollapsedToDashboard)
					ExpandFromDashboard();
				row.Activate();
			}
		}
		#endregion
		#region Methods to create new activities and notes (user interface)
		public void CreateNewActivity()
		{
			ActivitiesList al = ShowActivitiesList();
			ActivitiesList.AddNew();
		}

		public void CreateNewBlankNote()
		{
			NotesShareControl nsc = GetSelectedNotesControl(true);
			nsc.CreateNewBlankNote();
		}
		#endregion
		#region Methods to delete activities and notes (user interface)
		public void DeleteSelectedActivity()
		{
			if (ActivitiesList.SelectedActivity == null)
			{
				MessageBox.Show(this, "Please select an activity to delete");
				return;
			}
			ShowDeleteActivityDialog(ActivitiesList.SelectedActivity);
		}
		#endregion

		///<summary>
		/// Returns table selection if notes tab. Or if Note is selected in a linked Activity.
		///</summary>
		internal ActivityDetailsPanel GetSelectedActivityDetailsPanel()
		{			
			ActivityDetailsPanel adp = null;

			if (this.activitiesPane.IsSelectedTab)
			{
				adp = this.activitiesListContainer.activityDetails;
			}
			else if (this.updatesPane.IsSelectedTab)
			{
				adp = this.updatesContainer.activityDetails;
			}

			return adp;
		}

		#region MainForm helpers
		/// <summary>
		/// Locates the NotesShareControl to which an operation should apply.
		/// </summary>
		/// <param name="showNotebookIfNeeded">Whether to call show the notebook
		/// in order to obtain a NotesShareControl.</param>
		/// <remarks>
		/// This function strongly implements the behavior we describe in our
		/// Wiki. Whenever any task needs to decide on a target NotesShareControl,
		/// it should use this method to retrieve it.
		/// </remarks>
		internal NotesShareControl GetSelectedNotesControl(bool showNotebookIfNeeded)
		{
			NotesShareControl targetControl = null;
			if (this.activitiesPane.IsSelectedTab &&
				activitiesListContainer.activityDetails.NotesControl.IsInitialized)
			{
				targetControl = activitiesListContainer.activityDetails.NotesControl;
			}
			else if (this.updatesPane.IsSelectedTab &&
				updatesContainer.activityDetails.NotesControl.IsInitialized)
			{
				targetControl =	updatesContainer.activityDetails.NotesControl;
			}
			else if (this.notebookPane.IsSelectedTab)
			{
				EnsureNotebookInitialized();
				targetControl = Notebook;
			}
			else if (showNotebookIfNeeded)
			{
				targetControl = ShowNotebook();
			}
			return targetControl;
		}
		#endregion
		public void DeleteSelectedNote()
		{
			NotesShareControl nsc = GetSelectedNotesControl(false);
			Controller.InheritedNote[] selected = null;
			if (nsc != null)
				selected = nsc.GetSelectedNotes();
			if (selected == null || selected.Length != 1)
			{
				MessageBox.Show(this, "Please select one note to delete");
				return;
			}
			this.HandleNoteDelete(selected[0]);
		}

		/// <summary>
		/// Shows the contacts book ready to add a contact.
		/// </summary>
		public void AddContact()
		{
			ExitActivityEditing ();
			ExitNoteEditing ();
			// This line also set up things so that
			// the contacts form is instantiated.
			ContactsBookFrm contactsForm = ShowContacts ();
			contactsForm.ShowAdd ();
		}

		/// <summary>
		/// Starts the dialog presenting dialog.
		/// </summary>
		public DialogResult ShowPreferences()
		{
			ExitActivityEditing();
			ExitNoteEditing();
			using (UserPreferencesFrm upw = new UserPreferencesFrm())
				return upw.ShowDialog(this);
		}

		/// <summary>
		/// Starts the dialog presenting dialog.
		/// </summary>
		/// <param name="page">The page to present initially.</param>
		public DialogResult ShowPreferences(UserPreferencesFrm.Page page)
		{
			ExitActivityEditing();
			ExitNoteEditing();
			using (UserPreferencesFrm upw = new UserPreferencesFrm(page))
				return upw.ShowDialog(this);
		}

		public void ShowAbout()
		{
			using (About a = new About())
			{
				DialogResult result = a.ShowDialog(this);

				switch (result)
				{
					case DialogResult.Yes:
						this.ShowPreferences(UserPreferencesFrm.Page.Personal);
						break;
				}
			}
		}

		#region MainForm printing/reporting routines
		public void Print()
		{
			ExitActivityEditing();
			ExitNoteEditing();
			ActivitiesList.Print();
		}

		public void PrintPreview()
		{
			ExitActivityEditing();
			ExitNoteEditing();
			ActivitiesList.PrintPreview();
		}
		#endregion

		#region Dashboard-only methods
		/// <summary>
		/// Displays dialog to manage lists. Transfered to dashboard.
		/// </summary>
		public void ShowManageFilters()
		{
			dashboard.ShowManageLists();
		}

		#endregion

		/// <summary>
		/// Determines whether the details of a particular activity are being
		/// shown, and notifies the subscriber if so. Then the subscriber knows
		/// that some action that was requested can be performed.
		/// </summary>
		/// <param name="activity">The activity to track.</param>
		internal void NotifyActivityDetailsShown(
			Controller.InheritedActivity activity
			)
		{
			if (this.ActivityDetailsShown != null)
				this.ActivityDetailsShown(
					this,
					new ActivityDetailsShownEventArgs(activity)
					);
		}

		/// <summary>
		/// Determines whether the details of a particular activity are being
		/// shown, and notifies the subscriber if so. Then the subscriber knows
		/// that some action that was requested can be performed.
		/// </summary>
		internal void RequestNotifyActivityDetailsShown()
		{
			ActivityDetailsPanel info = this.GetSelectedActivityDetailsPanel();
			if (info != null)
				this.NotifyActivityDetailsShown(info.Activity);
		}

		private void ActivitiesList_ActivitiesSelectedEvent(
			object sender,
			ActivitiesList.ActivitiesSelectedEventArgs e)
		{
			if (!this.respondToSelectedActivities)
				return;
			this.respondToSelectedActivities = false;
			if (this.ActivitiesSelectedEvent != null)
				this.ActivitiesSelectedEvent(this, e);
			this.respondToSelectedActivities = true;
		}

		public void ShareActivity()
		{
			if (this.ActivitiesList.SelectedActivity == null)
			{
				MessageBox.Show(this,
					"Please select an activity to share");
				return;
			}
			else
				this.ActivitiesList.ShowSharing(
					this.ActivitiesList.SelectedActivity);
			return;
		}

		public void CopyToClipboard()
		{
			using (CopyActivitiesToClipboard formCopier =
				   new CopyActivitiesToClipboard())
			{
				Settings.Register(formCopier);
				Controller.InheritedActivity[] activities =
					this.ActivitiesList.GetFilteredInActivities();
				if (activities.Length == 0)
				{
					MessageBox.Show(this, "There are no activities currently shown in " +
						"your activities list.", "No Activities To Copy",
						MessageBoxButtons.OK, MessageBoxIcon.Warning
						);
					return;
				}

				formCopier.Init(activities);
				formCopier.ShowDialog(this);
				Settings.Unregister(formCopier);
			}
		}

		/// <summary>
		/// Closes the application regardless of the dashboard Exit setting.
		/// </summary>
		public void ReallyClose()
		{
			Form form = this.FindForm();
			if (form == null)
				System.Windows.Forms.Application.Exit();
			else
				form.Close();
		}

		public void CollapseToDashboard()
		{
			this.activitiesListWidths =
				this.ActivitiesList.GetColumnWidths();
			this.tabsPane.Closed = true;
			this.helperPane.Closed = true;
			this.isCollapsedToDashboard = true;
			this.dashboard.SetCollapsed(true);
			this.helperPane.Closed = true;

			if (this.DashboardCollapseExpand != null)
				this.DashboardCollapseExpand(
					this, new DashboardCollapseExpandEventArgs(
					this.dashboardPane.ActualSize,
					true
					)
				);
		}

		/// <summary>
		/// Expands the application from the dashboard. If the control that was
		/// formerly displayed in the helper panel (non-null) is selected to
		/// be shown.
		/// </summary>
		public void ExpandFromDashboard()
		{
			this.tabsPane.Closed = false;
			this.isCollapsedToDashboard = false;
			this.dashboard.SetCollapsed(false);
			if (this.ShownInHelper != null)
				this.helperPane.Closed = false;
			if (this.activitiesListWidths != null)
			{
				this.ActivitiesList.SetColumnWidths(this.activitiesListWidths);
				this.activitiesListWidths = null;
			}

			if (this.DashboardCollapseExpand != null)
				this.DashboardCollapseExpand(
					this,
					new DashboardCollapseExpandEventArgs(
					this.dashboardPane.ActualSize,
					false
					)
				);
		}

		public ActivitiesList ActivitiesList
		{
			get { return this.activitiesListContainer.activitiesList; }
		}

		public NotesShareControl Notebook
		{
			get { return this.notebookContainer.notesControl; }
		}

		public void SetActiveActivitiesList(ActivitiesList activitiesList)
		{
			DockableControlPane pane =
				mainFormDockManager.PaneFromControl(activitiesList);
			if (pane != null)
			{
				if (!pane.IsVisible)
					pane.Show();
				if (!pane.IsSelectedTab)
					pane.IsSelectedTab = true;
				pane.Activate();
			}
		}

		public void OpenAttachment(Controller.InheritedNoteAttachment attachment)
		{
			try
			{
				string file = null;

				if (attachment.AttachmentType == 0)
				{
					OutlookApplication.OpenOutlookItem(attachment.Address);
					return;
				}

				if (attachment.AttachmentType == 1)
					file = attachment.Address;
				else if (attachment.AttachmentType == 2)
					file = attachment.Address;
				System.Diagnostics.Process.Start(file);
			}
			catch (System.Exception e)
			{
				Trace.WriteLineIf(App.TraceSwitch.TraceError, Util.GetAllExceptionMessages(e), "ERROR");
				MessageBox.Show(this, e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		#region Action queue for background updates
		private void killer_TimerCallback(object obj)
		{
			System.Environment.Exit(0);
		}

		private System.Threading.Timer killer;
		private int killInNsec = 2000;


		private bool QueueableClose(UICallbackState callbackState, params object [] prms)
		{
			ReallyClose();
			return true;
		}
		#endregion

		private void MainForm_Closing(object sender, CancelEventArgs e)
		{
			try
			{
				if (actionQueue.State != ActionQueueState.Closed)
				{
					Form form = this.FindForm();
					if (form != null)
						form.Cursor = Cursors.WaitCursor;
					App.Checker.Stop();
					actionQueue.Truncate();
					App.Checker.OnExitActions();
					if (actionQueue.Count > 0)
					{
						EnqueueAction(
							new QueueableAction(QueueableClose), new UICallbackState(), null, true
							);
						actionQueue.Close();
						e.Cancel = true;
						killer = new System.Threading.Timer(
							new System.Threading.TimerCallback(killer_TimerCallback), null,
							killInNsec, System.Threading.Timeout.Infinite
							);
						return;
					}
				}
				Settings.Store();
			}
			catch (Solnotec.Persistor.DatabaseUnavailableException)
			{
				// Continue to unsubscribe...
			}
			this.Unsubscribe();
			// hide all subscribers
			if (winDebug != null) winDebug.Close();
		}

		public void GetLatest()
		{
			Util.StartProcess("http://www.product.example/download.html?currentVersion=" + Settings.FullVersion,
				"Error launching a browser", "Go To http://www.product.example/download.html");
		}

		public void GetOnlineSupport()
		{
			Util.StartProcess("http://www.product.example/support.html",
				"Error launching a browser", "Go To http://www.product.example/support.html");
		}

		private void MainForm_TitleChanged(object sender, TitleChangedEventArgs args)
		{
			this.helperPane.Text = args.NewTitle;
		}

		//
		// The UI thread of the app. is fresh; once it notices that a command has
		// completed, it will respond in its own time. Note that responding can be
		// done almost immediately because if the app. is unable to pump the thread.
		// commands are not handled promptly. OTOH, this function may get called
		// reentrantly, so it should never exit until all processing is done
		// (or unless the state of the app. has changed to something unusable).
		//
		// We assume that main thread pumping does not cause another call to this,
		// because if the thread crashes here then something is terribly wrong.
		//
		#region Communication Thread Handlers

		private void actionQueue_ActionQueueStateChanged(object sender, EventArgs e)
		{
			if (this.InvokeRequired)
			{
				BeginInvoke(
					new EventHandler(actionQueue_ActionQueueStateChanged), new object[] { sender, e }
					);
				return;
			}
			if (actionQueue.State == ActionQueueState.Running)
			{
				if (suspendedAsyncResult != null)
				{
					DequeueingThunk(suspendedAsyncResult);
					suspendedAsyncResult = null;
				}
				this.FlushActionsQueue();
			}
		}
		#endregion

		#region Emails Methods
		private void Emails_EmailsRowChanged(object sender, Solnotec.SchemaTDS.EmailsRowChangeEvent e)
		{
			// Cell Edit
			if (e.Action == System.Data.DataRowAction.Add || e.Action == System.Data.DataRowAction.Change)
			{
				if (VerificationsChanged != null)
					VerificationsChanged(this, EventArgs.Empty);
			}
		}

		private void Emails_EmailsRowDeleted(object sender, Solnotec.SchemaTDS.EmailsRowChangeEvent e)
		{
			if (e.Action == System.Data.DataRowAction.Delete)
				if (this.VerificationsChanged != null)
					this.VerificationsChanged(this, EventArgs.Empty);
		}
		#endregion

		private void mainStatusBar_ButtonClick(object sender, PanelEventArgs e)
		{
			switch (e.Panel.Key)
			{
				case "sbpLatest":
					this.GetLatest();
					break;
			}
		}

		private void StatusBarData_LineStatusChanged(object sender,
			StatusBarData.LineStatusChangedEventArgs args)
		{
			ShowGetLatestButton =
				args.NewLineStatus == LineStatus.OnlineUpgrade ||
				args.NewLineStatus == LineStatus.MustUpgrade ||
				args.NewLineStatus == LineStatus.UserNotVerifiedUpgrade;
		}
	}
}
