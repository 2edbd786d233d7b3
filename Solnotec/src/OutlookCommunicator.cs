using System;
using System.Collections;
using System.Data;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Diagnostics;

using Util = Solnotec.Util;

namespace Solnotec
{
  /*===============================================================================*/
  /// <summary>
  /// Handles Outlook sync functions
  /// </summary>
  /// <design>
  /// To sync tasks with Outlook, this class uses three state classes: 
  /// <see cref="SyncData"/>, <see cref="SyncOutlookTasksState"/>, and <see cref="SyncTasksConfirmationDialog"/>.
  /// 
  /// There are three conditions that must be resolved every time user opens the Activities module:
  /// Scenario 1) Activity may be set OMP on client.
  /// Scenario 2) Activity may be undone on server and need to be restored on client.
  /// Scenario 3) Task may be undone in Outlook and need to be restored in client.
  /// 
  /// SyncTasks() iterates through all tasks and activities in the two different sources (Outlook and client), 
  /// determining what to do next:
  /// 
  /// 1) Tasks found in Outlook that were originally created on client, synced to Outlook, and roundtripped back 
  /// -Outlook task OMP change caused by: 
  ///  a) user changing OMP field. (Update client)
  ///  b) user changing category text from computer other than one running client. (Update client)
  ///  c) user changing category text from computer running client. (Update client)
  /// -Client activity OMP change caused by: 
  ///  a) user changing OMP field. (Update Outlook)
  ///  b) server app update. (Update Outlook)
  /// </design>
  /*===============================================================================*/
  public class OutlookCommunicator
  {
    /*=============================================================================*/
    /// <summary>
    /// State of the sync in progress; null when no sync is running.
    /// </summary>
    /*=============================================================================*/
    static SyncOutlookTasksState syncTasksState;

    /*=============================================================================*/
    /// <summary>
    /// Data for one pending sync operation.
    /// </summary>
    /*=============================================================================*/
    internal struct SyncData
    {
      internal Solnotec.Controller.InheritedActivity activity;
      internal Solnotec.Controller.InheritedOutlookSync sync;
      internal Task task;
      internal string syncHash;
      internal bool updateAllButOMP;
      internal bool updateOMP;
      internal SyncData(
        Solnotec.Controller.InheritedActivity activity,
        Solnotec.Controller.InheritedOutlookSync sync,
        Task task)
      {
        this.activity = activity;
        this.sync = sync;
        this.task = task;
        syncHash = "";
        updateAllButOMP = false;
        updateOMP = false;
      }
      internal SyncData(
        Solnotec.Controller.InheritedActivity activity, 
        Solnotec.Controller.InheritedOutlookSync sync, 
        Task task, string syncHash, bool updateAllButOMP, bool updateOMP)
      {
        this.activity = activity;
        this.sync = sync;
        this.task = task;
        this.syncHash = syncHash;
        this.updateAllButOMP = updateAllButOMP;
        this.updateOMP = updateOMP;
      }
    } // struct SyncData()

    /// <summary>Category used for representing On My Plate state in Outlook</summary>
    internal static readonly string catOnMyPlate = "On My Plate";
    /// <summary>Regex to find catOnMyPlate in category list</summary>
    internal static Regex reCatOnMyPlate = 
      new Regex(string.Format(@"(^|,|;)\s*{0}\s*(,|;|$)",
      Regex.Replace(catOnMyPlate, @"\s+", @"\s+")),
      RegexOptions.IgnoreCase);

    /// <summary>
    /// Disposition values for conflicts
    /// </summary>
    internal enum ActivityConflictResolution {UseActivity, UseTask, Skip, Unknown};

    private delegate DialogResult ShowDialogDlgt(IWin32Window wnd);

    /*===============================================================================*/
    /// <summary>
    /// Container for Outlook sync state variables
    /// </summary>
    /*===============================================================================*/
    private class SyncOutlookTasksState
    {
      /// <summary>Counter of how many activities were Outlook Task created</summary>
      internal int activitiesCreated;
      /// <summary>Counter of how many activities were Outlook Task updated</summary>
      internal int activitiesUpdated;
      /// <summary>Counter of how many activities were deleted on client</summary>
      internal int activitiesDeleted;
      /// <summary>Counter of how many activities are skipped in this sync op</summary>
      internal int activitiesSkipped;
      /// <summary>Number of Outlook Tasks that were created by sync</summary>
      internal int tasksCreated;
      /// <summary>Number of Outlook Tasks that were updated by sync</summary>
      internal int tasksUpdated;
      /// <summary>Number of Outlook Tasks that were deleted by sync</summary>
      internal int tasksDeleted;
      /// <summary>Number of Outlook Tasks that were skipped by sync</summary>
      internal int tasksSkipped;
      /// <summary>Activities already matched to an Outlook Task</summary>
      internal Hashtable foundActivities = new Hashtable();
      internal bool overrideOutlook = App.Preferences.ActivitiesOverrideOutlookTasks;
      /// <summary>Array of activities whose related tasks will need to be created in Outlook</summary>
      internal ArrayList tasksToCreate = new ArrayList();
      /// <summary>Array of tasks that will need to be deleted from Outlook</summary>
      internal ArrayList tasksToDelete = new ArrayList();
      /// <summary>Array of tasks whose related activities will need to be created on client</summary>
      internal ArrayList activitiesToCreate = new ArrayList();
      /// <summary>Array of activities that will need to be deleted from server</summary>
      internal ArrayList activitiesToDelete = new ArrayList();
      /// <summary>Array of activities that will need to be updated to Outlook</summary>
      internal ArrayList tasksToUpdate = new ArrayList();
      /// <summary>Array of tasks that will need to be updated from Outlook</summary>
      internal ArrayList activitiesToUpdate = new ArrayList();
      /// <summary>Array of tasks and activities that will need resolved before sync can occur</summary>
      internal ArrayList tasksAndActivitiesToResolve = new ArrayList();
      /// <summary>Boolean to show whether we don't know whether tasks list contain complete or not</summary>
      internal bool tasksMayNotBeComplete = false;
      /// <summary>Boolean to show whether system recognizes any tasks belong to this</summary>
      internal bool anyTasksRecognized = false;
      /// <summary>Counter to count activities to process</summary>
      internal int activitiesToProcess;
      /// <summary>Counter to count activities to processed</summary>
      internal int activitiesProcessed;
      /// <summary>Flag set when all activities have been sent to outlook</summary>
      internal bool allActivitiesPushed;

      /// <summary>
      /// Reset counters to zero, and clear data arrays.
      /// </summary>
      internal void ResetCounts()
      {
        foundActivities = new Hashtable();
        overrideOutlook = App.Preferences.ActivitiesOverrideOutlookTasks;
        tasksToCreate = new ArrayList();
        tasksToDelete = new ArrayList();
        activitiesToCreate = new ArrayList();
        activitiesToDelete = new ArrayList();
        tasksToUpdate = new ArrayList();
        activitiesToUpdate = new ArrayList();
        tasksAndActivitiesToResolve = new ArrayList();
        activitiesCreated = 0;
        activitiesUpdated = 0;
        activitiesDeleted = 0;
        activitiesSkipped = 0;
        tasksCreated = 0;
        tasksUpdated = 0;
        tasksDeleted = 0;
        tasksSkipped = 0;
        anyTasksRecognized = false;
        activitiesToProcess = 0;
        activitiesProcessed = 0;
        allActivitiesPushed = false;
      } // ResetCounts()

      /// <summary>
      /// User choice for how responding to conflict applies to conflicts that follow.
      /// </summary>
      private ActivityConflictResolution conflictAutoAction = ActivityConflictResolution.Unknown;
      private delegate ActivityConflictResolution ShowResolutionDialogDlgt(
        Controller.InheritedActivity activity, Task task);
      internal ActivityConflictResolution ResolveConflict(
        Controller.InheritedActivity activity, Task task)
      {
        // Once the user picks "apply to remaining", every later conflict in this sync gets the
        // same answer without a dialog.
        if (conflictAutoAction != ActivityConflictResolution.Unknown)
          return conflictAutoAction;
        // The dialog must run on the UI thread, so calls from other threads marshal synchronously
        // and return its result.
        if (App.MainForm.InvokeRequired)
          return (ActivityConflictResolution)App.MainForm.Invoke(
            new ShowResolutionDialogDlgt(ResolveConflict),new object[]{activity, task});
        SyncTasksResolutionDialog frm = new SyncTasksResolutionDialog();
        frm.Init(activity, task);
        frm.ShowDialog(App.MainForm);
        if (frm.ApplyToRemaining)
          conflictAutoAction = frm.Resolution;
        return frm.Resolution;
      } // ResolveConflict()
    } // class SyncOutlookTasksState

    /// <summary>
    /// Handles confirmation of task synchronization
    /// </summary>
    static SyncTasksConfirmationDialog frmConfirm;
    private static SyncTasksConfirmationDialog FrmConfirm
    {
      get
      {
        if (frmConfirm == null) 
        {
          frmConfirm = new SyncTasksConfirmationDialog();
          frmConfirm.ContinueClicked += new EventHandler(frmConfirm_ContinueClicked);
          frmConfirm.CloseClicked += new EventHandler(frmConfirm_CloseClicked);
          frmConfirm.CancelClicked += new EventHandler(frmConfirm_CancelClicked);
        }
        return frmConfirm;
      }
    } // FrmConfirm

    /// <summary>
    /// Set of wait options for holding synchronization
    /// </summary>
    enum HoldSyncTasks {Continue, Wait, Cancel};

    /*=============================================================================*/
    /// <summary>
    /// Sync contacts from Outlook
    /// </summary>
    /// <param name="contactsAdded">How many contacts were added from Outlook</param>
    /*=============================================================================*/
    public static void SyncContacts(out int contactsAdded)
    {
      contactsAdded = 0;

      if (!App.ConnectionOK) 
      {
        MessageBox.Show(
          "Due to communication problems the imported contacts cannot be validated. "+
          "Please try again later.");
        return;
      }  
      ArrayList emails = new ArrayList();

      // Use SuspendAutoPersist() to avoid having the ContactListTable unnecessarily
      // sync with the server to pull back Contacts from the server.  Rather, we want
      // to push contact data to the server.
      App.Controller.SuspendAutoPersist();
      try
      {
        using (IOutlook.OutlookApp oApp = OutlookApplication.Create())
        {
          using (IOutlook.NameSpace ns = oApp.GetNamespace("MAPI"))
          {
            using (IOutlook.MAPIFolder oContacts = 
              ns.GetDefaultFolder(IOutlook.OlDefaultFolders.olFolderContacts))
            {
              using (IOutlook.Items contacts = oContacts.Items)
              {
                foreach (object o in contacts)
                {
              
                  try
                  {                    
                    // Cast the Object to a COM object:
                    IOutlook.ContactItem contact = (IOutlook.ContactItem) COMWrapper.Wrap(o, typeof(IOutlook.ContactItem));
                    try
                    {
                      AddEmail(emails, contact.Email1Address);
                      AddEmail(emails, contact.Email2Address);
                      AddEmail(emails, contact.Email3Address);
                    }
                    finally
                    {
                      // Each contact wrapper is disposed even when reading an address throws. The
                      // error is then only traced and the loop goes on.
                      if (contact!=null) contact.Dispose();
                    }
                  }
                  catch (Exception e)
                  {
                    Trace.WriteLineIf(App.TraceSwitch.TraceVerbose, string.Format("Error getting contact.EmailXAddress " + 
                      "Sync Contacts: {0}\n{1}", e.Message, e.StackTrace), "EXCEPTION");
                  }
                }
              }
            }
          }
        }

        Controller.InheritedContact newContact;
        // Q: Why don't we do exactly the same as SearchContacts?
        //    Because with a SearchContacts, we listened to the ContactListTable
        //    change event to do our work, but we don't want ContactListTable in this case.
        {
          // remove existing contacts
          for (int i=emails.Count-1; i>=0; i--)
          {
            // Find out if this email exists on client
            DataRow[] rows = App.Controller.Contacts.Select(
              string.Format("email = '{0}'", 
              ((string)emails[i]).Replace("'","''")));

            // if email exists, remove from validation arraylist
            if ( rows != null && rows.Length > 0)
              emails.RemoveAt(i);
          }
          
          try
          {
            // Q.Why not use App.Controller.Contacts.OnCallersBehalfOfSyncWithServer()?
            //   Because we don't want to do a mergeresolve. 
            AccompliceService.NameValue[][] users = App.Communicator.FindUsers((string[])emails.ToArray(typeof(string)));
            if (users!=null && users.Length > 0)
            {
              foreach (AccompliceService.NameValue[] nvs in users)
              {
                if (nvs != null)
                {
                  try
                  {
                    newContact = App.Controller.Contacts.NewContact();
                    newContact.Email = Communicator.GetNameValueByName(nvs, "Email").ToString();
                    newContact.PublicId = Communicator.GetNameValueByName(nvs, "Id").ToString();
                    newContact.Alias = Communicator.AliasFromServer(nvs);
                    newContact.FirstName = Communicator.GetNameValueByName(nvs, "First").ToString();
                    newContact.LastName = Communicator.GetNameValueByName(nvs, "Last").ToString();
                    newContact.Validated = Communicator.UserStatusFromServer(nvs);
                    // Lesson: You can also use App.Contacts.Save. But we don't know the ordering of incoming
                    // users array. Therefore, we can't rely on App.Contacts.Save's concept of
                    // DataRowState.Changed.	
                    App.Controller.Contacts.AddContact(newContact);
                    contactsAdded++;
                  }
                  catch (Exception e)
                  {
                    Trace.WriteLineIf(App.TraceSwitch.TraceError, string.Format(
                      "Error validating Microsoft Office Outlook contact at the server in SyncContacts: {0}\n{1}",
                      e.Message, e.StackTrace), "EXCEPTION");
                  }
                }
              }
            }
          }
          catch (Exception e)
          {
            Trace.WriteLineIf(App.TraceSwitch.TraceError, string.Format(
              "Error validating Microsoft Office Outlook contacts at the server in SyncContacts: {0}\n{1}",
              e.Message, e.StackTrace), "EXCEPTION");
          }
        }
      }
      finally
      {
        App.Controller.ResumeAutoPersist();
      }
      Trace.WriteLineIf(App.TraceSwitch.TraceVerbose, "Added " + contactsAdded +" contacts.", "TRACE");
    } // SyncContacts()

    /// <summary>
    /// Add email to emails array after checking to see if it is a duplicate or non-email. 
    /// </summary>
    /// <param name="emails">ArrayList of emails</param>
    /// <param name="emailAddr">Candidate email address to add</param>
    static void AddEmail(ArrayList emails, string emailAddr)
    {
      if (emailAddr!=null && emailAddr.Length >0)
      {
        if (Regex.IsMatch(emailAddr, Util.RexEMail))
        {            
          // The list is kept sorted case-insensitively, so BinarySearch both finds duplicates and
          // gives the insert position as ~pos.
          int pos = emails.BinarySearch(emailAddr, CaseInsensitiveComparer.DefaultInvariant);
          // if negative, email not there already
          if (pos < 0)
            emails.Insert(~pos, emailAddr);
        }
        else
        {
          // Values that are not SMTP addresses are converted. Each result is checked again, so
          // only matching addresses are stored.
          foreach(string email in Util.ExchangeToSMTPAddress(emailAddr))
            // recursive call to this function
            AddEmail(emails, email);
        }
      }
    } // AddEmail()
    
    /*===============================================================================*/
    /// <summary>
    /// Sync In tasks from Outlook.  
    /// </summary>
    /*===============================================================================*/
    public static void SyncOutlookTasks()
    {
      if (App.SyncSet != SyncSet.MAPI)
      {
        MessageBox.Show(App.DialogParent, 
          "It appears that Microsofr Outlook is not installed on this computer.",
          "Error",
          MessageBoxButtons.OK,
          MessageBoxIcon.Error);
        return;
      }

      // Deal with a previous sync if the state variable is not null/
      if (syncTasksState != null)
      {
        DialogResult result = MessageBox.Show(
          App.DialogParent, "The previous sync is still running. Cancel it and start a new one?\r\n" +
          "(Clicking 'No' will stop it without starting a new one.)", "Previous Sync Detected",
          MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

        switch (result)
        {
          // Cancel: do nothing and exit from this sub.
          case DialogResult.Cancel:   
            return;
          // Yes: stop existing and start a new one.
          case DialogResult.Yes:
            FinishAndCleanUp();
            break;
          // No: stop existing without starting new one.
          case DialogResult.No:
            FinishAndCleanUp();
            MessageBox.Show(App.DialogParent, "The previous sync has been stopped.", 
              "Previous Sync Detected", MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }
      }

      // A new state is created only after any earlier sync has been cleaned up.
      syncTasksState = new SyncOutlookTasksState();

      // Start the sync sequence by getting the tasks and comparing.
      App.SyncController.Session.Initialize();

      // The tasks are filled once the folders are filled.
      if (App.SyncController.Folders.SubscribeIfNotFilled(new TableFilledEventHandler(TasksFoldersFilled)))
      {
        // The folders are filled only when they are still empty. TasksFoldersFilled then starts
        // the task fill.
        if (App.SyncController.Folders.State == SyncTableState.Empty)
        {
          App.SyncController.Folders.BeginLoadData();
          App.SyncController.Folders.BeginFill(new AsyncCallback(EndFoldersFilled), null);
        }
      }
      else
      {
        App.SyncController.Tasks.BeginLoadData();
        App.SyncController.Tasks.BeginFill(new AsyncCallback(FinishedSyncIn), null);
      }

      FrmConfirm.Loading();
      FrmConfirm.ShowDialog(App.MainForm);
    } // SyncOutlookTasks

    private static void EndFoldersFilled(IAsyncResult ar)
    {
      App.SyncController.Folders.EndFill(ar);
      App.SyncController.Folders.EndLoadData();
    }

    /// <summary>
    /// Starts filling the tasks once the folders have been filled.
    /// </summary>
    private static void TasksFoldersFilled(object sender, TableFilledEventArgs eventArgs)
    {
      if (eventArgs.SyncTableState == SyncTableState.Filled && 
        App.SyncController.Tasks.State == SyncTableState.Empty)
      {
        App.SyncController.Tasks.BeginLoadData();
        App.SyncController.Tasks.BeginFill(new AsyncCallback(FinishedSyncIn), null);
      }
    } // TasksFoldersFilled()

    /*===============================================================================*/
    /// <summary>
    /// Callback for async sync in from Outlook
    /// </summary>
    /// <param name="ar">AsyncResult</param>
    /*===============================================================================*/
    private static void FinishedSyncIn(IAsyncResult ar)
    {
      // Make sure we're on the right thread
      if (App.MainForm.InvokeRequired)
      {
        // The fill callback may arrive off the UI thread. It is re-posted to the UI thread.
        App.MainForm.BeginInvoke(new AsyncCallback(FinishedSyncIn), new object[]{ar});
        return;
      }
      try
      {
        App.SyncController.Tasks.EndFill(ar);

        App.SyncController.Tasks.EndLoadData();

        // Check for cancelation of sync op
        if (syncTasksState == null)
        {
          if (FrmConfirm.Visible)
            FrmConfirm.DialogResult = DialogResult.Cancel;
          return;
        }

        // Show an error message if we can no longer fill this table for whatever reason.
        // This lets the user know that something is wrong, and they can check back later.
        if (App.SyncController.Tasks.State == SyncTableState.Failed)
        {
          MessageBox.Show(App.MainForm, 
            "The synchronization has been canceled due to an error reading the list of Tasks from Outlook.\r\n" +
            "If this condition persists, please contact technical support.", 
            "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
          return;
        }

        // Remember if the table we got back wasn't complete.
        syncTasksState.tasksMayNotBeComplete = 
          App.SyncController.Tasks.State != SyncTableState.Filled;

        // Perform each diff, resolving conflicts, until all conflicts are resolved.
        for (var result = -1; result < 0 && syncTasksState != null; result = DiffAndConfirm());
      }
      catch (Exception e)
      {
        Trace.WriteLineIf(App.TraceSwitch.TraceError, string.Format("FinishedSyncIn error: {0}\n{1}", 
          e.Message, e.StackTrace), "EXCEPTION");
        FinishAndCleanUp();
        throw e;
      }
    } // FinishedSyncIn()

    /*===============================================================================*/
    /// <summary>
    /// Build arrays of tasks/activities to create/update/delete and confirm that with user.
    /// </summary>
    /*===============================================================================*/
    internal static int DiffAndConfirm()
    {
      // Reset results
      syncTasksState.ResetCounts();
      // We sync one by one instead of using a 'using (DataView enumerator = view.GetEnumerator()) {}
      // because during update we actually need up to 5 tables open at the same time.
      foreach (Task task in App.SyncController.Tasks.Rows)
        SyncInTask(task);

      // We can't travers the List using its enumerator, for the same reason as above.
      Controller.InheritedActivity[] actList = (Controller.InheritedActivity[])
        App.Controller.Activities.Select(string.Format("Owner = {0}",App.Identity.Id));
      // Array.Sort puts parents first. Tasks for parent activities are then queued before their
      // subactivities.
      Array.Sort(actList); // Parents have to come first.
      foreach (Controller.InheritedActivity act in actList)
        SyncOutActivity(act);
      
      int result = FrmConfirm.Confirm(
        syncTasksState.activitiesToCreate.Count, syncTasksState.activitiesToUpdate.Count, 
        syncTasksState.activitiesToDelete.Count, syncTasksState.tasksToCreate.Count, 
        syncTasksState.tasksToUpdate.Count, syncTasksState.tasksToDelete.Count, 
        syncTasksState.tasksAndActivitiesToResolve.Count, syncTasksState.tasksMayNotBeComplete,
        syncTasksState.anyTasksRecognized);
      if (!FrmConfirm.Visible)
        FrmConfirm.ShowDialog(App.MainForm);

      return result;
    } // DiffAndConfirm()

    /*=============================================================================*/
    /// <summary>
    /// Sync data for a single task in Outlook.
    /// </summary>
    /// <param name="task"></param>
    /*=============================================================================*/
    static void SyncInTask(Task task)
    {
      try
      {
        Solnotec.Controller.InheritedOutlookSync sync = 
          (Solnotec.Controller.InheritedOutlookSync)App.Controller.OutlookSyncs.FindByEntryId(task.EntryId);
        // if this task has been synced before
        if (Util.IsRowThere(sync))
        {
          syncTasksState.anyTasksRecognized = true;
          // get the activity
          Solnotec.Controller.InheritedActivity activity = (Solnotec.Controller.InheritedActivity) App.Controller.Activities.FindById(sync.ActivityId);
          // if activity no longer exists, schedule task for Deletion from Outlook
          if (!Util.IsRowThere(activity))
          {
            syncTasksState.tasksToDelete.Add(new SyncData(null, sync, task));
          }
          // task and activity exist
          else
          {
            // Activities matched here are recorded so that SyncOutActivity skips them. For this
            // reason SyncInTask has to run over all tasks before any SyncOutActivity call.
            if (!syncTasksState.foundActivities.ContainsKey(activity.Id))
              syncTasksState.foundActivities.Add(activity.Id, activity.Id);
            // get activity, task hashes
            bool activityOverridesTask = false;
            bool taskOverridesActivity = false;
            bool activityOMPToTask = false;
            bool taskOMPToActivity = false;
            bool bothInSync = false;
            string taskHash = GetHashFromTask(task,false);
            string activityHash = GetHashFromActivity(activity,false);

            // if the current hashes of both activity and task are the same, nothing to do
            // we don't update sync.SyncHash here because all of the preceeding code assumes
            // sync.SyncHash is the old value.
            if (taskHash==activityHash)
            {
              bothInSync = true;
              if (sync.SyncHash!=activityHash)
                // hash has old value, update it only
                sync.SyncHash = activityHash;
            }
            // if user is overriding MS Outlook Task changes, compare the activity hash
            // against the taskHash.  Otherwise, we know the differences will be shown
            // in Outlook in the list of tasks to be updated.
            else if (syncTasksState.overrideOutlook)
            {
              if (activityHash != taskHash)
              {
                activityOverridesTask = true;
                taskOMPToActivity = true;
              }
            }
            else
            {
              // Here we're ignoring the on-my-plate bit in the hashes, to see if other 
              // stuff has changed.  We look at the on-my-plate bits in the hashes
              // separately (further below in the method) to tell whether they've changed,
              // because in the presence of conflicts we want to update one without updating
              // the other, and vice versa.
              if (activity.MyRole() != Controller.Roles.Observer) // Observers have no right to respond.
              { 
                // if activity was changed (status, name, etc) without changing sync individually
                if ((sync.SyncHash != activityHash) && (sync.SyncHash == taskHash))
                {
                  activityOverridesTask = true;
                  taskOMPToActivity = true;				
                }
                // if task was changed without changing sync
                else if ((sync.SyncHash == activityHash) && (sync.SyncHash != taskHash))
                {
                  taskOverridesActivity = true;
                  activityOMPToTask = true;
                }
                // if both task and activity changed, prompt user for action
                else if ((sync.SyncHash != activityHash) && (sync.SyncHash != taskHash))
                {
                  syncTasksState.tasksAndActivitiesToResolve.Add(new SyncData(activity, sync, task));
                  return;
                }
              }
              else
              {
                string aMinusOMPHash = GetHashFromActivity(activity, true);
                string tMinusOMPHash = GetHashFromTask(task, true);
                // If something changed besides OnMyPlate
                if(aMinusOMPHash != tMinusOMPHash)
                  activityOverridesTask = true;

                // Now figure out if OMP changed.
                int fromSyncHashOMP  = GetOnMyPlateFromHash(sync.SyncHash);
                int fromTaskHashOMP = GetOnMyPlateFromHash(taskHash);
                // -1 means the stored hash has no readable On My Plate suffix, for example on a
                // first sync. In that case the activity value is used.
                if(fromSyncHashOMP == -1)
                {
                  // If this was the first sync, let activity status win.
                  taskOMPToActivity = true;
                }
                else if(fromSyncHashOMP == activity.OnMyPlate && fromSyncHashOMP != fromTaskHashOMP)
                {
                  // Only the task has changed.
                  activityOMPToTask = true;
                }
                else if(fromSyncHashOMP != activity.OnMyPlate && fromSyncHashOMP == fromTaskHashOMP)
                {
                  // Only the activity has changed.
                  taskOMPToActivity = true;
                }
                else if(fromSyncHashOMP != activity.OnMyPlate && fromSyncHashOMP != fromTaskHashOMP)
                {
                  // Conflict: both have changed; let activity status win.
                  taskOMPToActivity = true;
                }
              }
            }

            // activity has changed, so update task
            if (activityOverridesTask || taskOMPToActivity)
              // delete tasks that have deleted=true in Deleted Items on user's Outlook computer
              if (activityOverridesTask && activity.Status == (int)Controller.Statuses.Canceled)
                syncTasksState.tasksToDelete.Add(new SyncData(activity, sync, task));
              else
                syncTasksState.tasksToUpdate.Add(
                  new SyncData(activity, sync, task, 
                  activityHash==""?GetHashFromActivity(activity,false):activityHash, 
                  activityOverridesTask, 
                  taskOMPToActivity));
            // nothing on client has changed, but task has changed, so update client
            if (taskOverridesActivity || activityOMPToTask)
              syncTasksState.activitiesToUpdate.Add(new SyncData(activity, sync, task, 
                taskHash==""?GetHashFromTask(task,false):taskHash, 
                taskOverridesActivity, 
                activityOMPToTask));
            if (bothInSync)
            { // If we didn't have to change anything about it.
              ++syncTasksState.activitiesSkipped;
              ++syncTasksState.tasksSkipped;
            }
              
            //update LastSyncTime only in DoSync()
          }
        }
        // if the override preference is on, delete tasks that have been removed from sync database
        // This can occur with activities created on client and synced to server.
        // Condition1 covers activities created on client not shared, synced to Outlook.
        // Condition2 covers activities need to be pushed to Outlook that are already there.
        else if (syncTasksState.overrideOutlook)
          syncTasksState.tasksToDelete.Add(new SyncData(null, null, task));
        else
        {
          // Do not add completed Outlook Tasks/activities
          if (task.Complete)
            ++syncTasksState.tasksSkipped;
          else
          {
            // this task has no activity yet, so schedule creation of one
            syncTasksState.activitiesToCreate.Add(new SyncData(null, null, task));
          }
        }
      }
      catch (Exception e)
      {
        Trace.WriteLineIf(App.TraceSwitch.TraceError, string.Format("SyncTasks error: {0}\n{1}", 
          e.Message, e.StackTrace), "EXCEPTION");
      }
    } // SyncInTask()

    /*=============================================================================*/
    /// <summary>
    /// Sync data for a single Outlook task/activity.
    /// </summary>
    /// <param name="activity"></param>
    /*=============================================================================*/
    static void SyncOutActivity(Controller.InheritedActivity activity)
    {
      // Activities already paired with a task in SyncInTask are not looked at again.
      if (syncTasksState.foundActivities.ContainsKey(activity.Id)) return;
     
      // We don't want to check the owner because we want to know if we
      // have Activities that are remote as well as locally created. Sometimes
      // users Do and Undo Bills (that have shared activities with another
      // server user) and we end up creating a new Activity, and therefore, 
      // a new OutlookSync entry that shouldn't be created (it exists already).
      if (!activity.Mine) return;

      // Get status, and sync info
      bool shouldBeInOutlook = !(
        activity.Status == (int)Controller.Statuses.Completed || 
        activity.Status == (int)Controller.Statuses.Canceled || 
        activity.Status == (int)Controller.Statuses.Filed);
      Solnotec.Controller.InheritedOutlookSync sync =
        (Solnotec.Controller.InheritedOutlookSync)App.Controller.OutlookSyncs.FindByActivityId(activity.Id);

      // If the sync exists, that means it exists in Outlook (or did at some
      // point in the past).  Check the indications from the sync object 
      // and act accordingly.
      if (Util.IsRowThere(sync) && !syncTasksState.overrideOutlook)
      {
        // Don't delete a Shared Task when the Owner is not logged in, because
        // we won't have an OutlookSync, yet the other user may have it as a Task
        // in Outlook.
        // Also, if this activity is deleted and the Outlook counterpart needs to be marked
        // complete as opposed to deleted (preference how deletion of activity should change
        // task) then we skip it too.
        if (activity.IsShared() || 
          (!App.Preferences.DeletedTasksCauseActivityDeletion && 
          activity.Status == (int)Controller.Statuses.Canceled) ||
          // If the tasks look fishy, hold off on marking activities deleted.
          syncTasksState.tasksMayNotBeComplete)
          ++syncTasksState.activitiesSkipped;
        else
          syncTasksState.activitiesToDelete.Add(new SyncData(activity, sync, null));
      }
      else
      {
        // it shouldn't be in Outlook, so skip activities that have been completed, deleted or deferred
        if (!shouldBeInOutlook)
        {
          ++syncTasksState.activitiesSkipped;
          return;
        }

        // Schedule creation of the task in Outlook.
        syncTasksState.tasksToCreate.Add(new SyncData(activity, null, null));
      }
    } // SyncOutActivity()

    /// <summary>
    /// Responsible for calling lower level methods to complete resolution
    /// </summary>
    private static void DoSync()
    {
      // Activities are only really deleted when the preference allows it and the task list was
      // read fully. Otherwise they are just marked Deleted.
      bool actuallyDeleteActivities = 
        App.Preferences.DeletedTasksCauseActivityDeletion && 
        !syncTasksState.tasksMayNotBeComplete;

      FrmConfirm.StartProgress();
      try
      {
        // This must be subscribed before DoTaskCreation saves any tasks. The handler is what
        // creates their sync records.
        App.SyncController.Tasks.TaskAdding += new AddingTaskEventHandler(Tasks_SyncOutTaskAdding);

        // Handle any conflicts we may have
        ArrayList stillConflicting = new ArrayList();
        int lastCount = syncTasksState.tasksAndActivitiesToResolve.Count;
        bool done;
        foreach (SyncData data in syncTasksState.tasksAndActivitiesToResolve)
        {
          done = DoTaskActivityResolution(data.activity, data.sync, data.task);
          if (!done)
            stillConflicting.Add(data);
          FrmConfirm.IncrementConflictsProgress();
          Application.DoEvents();
          // Application.DoEvents lets the Cancel or Close button run FinishAndCleanUp, which nulls
          // syncTasksState. Every loop checks for that right after DoEvents and stops at once.
          if (syncTasksState == null) return;
        }
        FrmConfirm.FinishConflicts();
        syncTasksState.tasksAndActivitiesToResolve = stillConflicting;
        // The preview is redrawn only when some conflicts were resolved.
        if (syncTasksState.tasksAndActivitiesToResolve.Count != lastCount)
        {
          FrmConfirm.UpdatePreviewArea(
            syncTasksState.activitiesToCreate.Count, syncTasksState.activitiesToUpdate.Count, 
            syncTasksState.activitiesToDelete.Count, syncTasksState.tasksToCreate.Count, 
            syncTasksState.tasksToUpdate.Count, syncTasksState.tasksToDelete.Count, 
            syncTasksState.tasksAndActivitiesToResolve.Count, 
            syncTasksState.tasksMayNotBeComplete);
          Application.DoEvents();		
        }

        // First we operate on the activities -- because we
        // add new activities to Outlook, which happens with
        // the AddingTask event once Save happens on the target
        // Task object.  At this point we ignore the shared
        // tasks and only deal with ones created by the user
        // because of the Activities data required.
        foreach (SyncData data in syncTasksState.activitiesToCreate)
        {
          DoActivityCreation(data.task);
          FrmConfirm.IncrementActivitiesCreatedProgress();
          Application.DoEvents();
          if (syncTasksState == null) return;
        }
        FrmConfirm.FinishActivitiesCreated();
          
        foreach (SyncData data in syncTasksState.activitiesToUpdate)
        {
          DoActivityUpdate(data.activity, data.sync, data.task,data.syncHash, data.updateAllButOMP, data.updateOMP);
          FrmConfirm.IncrementActivitiesUpdatedProgress();
          Application.DoEvents();
          if (syncTasksState == null) return;
        }
        FrmConfirm.FinishActivitiesUpdated();

        foreach (SyncData data in syncTasksState.activitiesToDelete)
        {
          DoActivityDeletion(data.activity, data.sync, actuallyDeleteActivities);
          FrmConfirm.IncrementActivitiesDeletedProgress();
          Application.DoEvents();
          if (syncTasksState == null) return;
        }
        FrmConfirm.FinishActivitiesDeleted();

        // Now operate on the tasks in Outlook.
        foreach (SyncData data in syncTasksState.tasksToCreate)
        {
          DoTaskCreation(data.activity);
          FrmConfirm.IncrementTasksCreatedProgress();
          Application.DoEvents();
          if (syncTasksState == null) return;
        }
        FrmConfirm.FinishTasksCreated();

        foreach (SyncData data in syncTasksState.tasksToUpdate)
        {
          DoTaskUpdate(data.activity, data.sync, data.task, data.syncHash, data.updateAllButOMP, data.updateOMP);
          FrmConfirm.IncrementTasksUpdatedProgress();
          Application.DoEvents();
          if (syncTasksState == null) return;
        }
        FrmConfirm.FinishTasksUpdated();

        foreach (SyncData data in syncTasksState.tasksToDelete)
        {
          DoTaskDeletion(data.task, data.sync);
          FrmConfirm.IncrementTasksDeletedProgress();
          Application.DoEvents();
          if (syncTasksState == null) return;
        }
        FrmConfirm.FinishTasksDeleted();
        // Still waiting for completion of Activities.
        syncTasksState.allActivitiesPushed = true;
      }
      catch (Exception e)
      {
        Trace.WriteLineIf(App.TraceSwitch.TraceError, string.Format("DoSync error: {0}\n{1}", 
          e.Message, e.StackTrace), "EXCEPTION");
        FinishAndCleanUp();
        throw e;
      }
      finally
      {
        // We've either completed their operation, or counted the number of
        // activities they must have to process.
        IsItDoneYet();
      }
    } // DoSync()

    /*=============================================================================*/
    /// <summary>
    /// Performs actions based on user desires regarding conflicts
    /// </summary>
    /// <param name="activity"></param>
    /// <param name="syncRecord"></param>
    /// <param name="task"></param>
    /// <returns>True if the conflict was resolved</returns>
    /*=============================================================================*/
    static bool DoTaskActivityResolution(Controller.InheritedActivity activity, Controller.InheritedOutlookSync syncRecord,
      Task task)
    {
      switch (syncTasksState.ResolveConflict(activity, task))
      {
        case ActivityConflictResolution.UseActivity:
          // The chosen side overwrites the other fully, including On My Plate, with a hash freshly
          // computed from the winner.
          syncTasksState.tasksToUpdate.Add(new SyncData(activity, syncRecord, task, GetHashFromActivity(activity,false), true, true));
          // continue with next conflict
          return true;

        case ActivityConflictResolution.UseTask:
          syncTasksState.activitiesToUpdate.Add(new SyncData(activity, syncRecord, task, GetHashFromTask(task,false), true, true));
          // continue with next conflict
          return true;

        // Skipped conflicts stay in the resolve list and are counted as skipped on both sides.
        case ActivityConflictResolution.Skip:
          syncTasksState.activitiesSkipped++;
          syncTasksState.tasksSkipped++;
          // continue with next conflict
          return false;
      }
      return false;
    } // DoTaskActivityResolution()

    /*=============================================================================*/
    /// <summary>
    /// Updates activity fields and sync fields; Save() occurs somewhere above.
    /// </summary>
    /// <param name="activity"></param>
    /// <param name="syncRecord"></param>
    /// <param name="task"></param>
    /// <param name="taskHash"></param>
    /*=============================================================================*/
    static void DoActivityUpdate(
      Controller.InheritedActivity activity, Controller.InheritedOutlookSync syncRecord, 
      Task task, string taskHash, bool taskOverridesActivity, bool taskOMPToActivity)
    {
      if (taskOverridesActivity)
        UpdateActivityFromTask(activity, task, false);
      if (taskOMPToActivity)
        UpdateActivityOMPFromTask(activity, task);
    
      syncTasksState.activitiesUpdated++;
    
      // The stored hash becomes the task's hash, so the next three-way compare sees both sides
      // unchanged.
      syncRecord.SyncHash = taskHash;
      syncRecord.LastSyncTime = DateTime.Now;
    } // DoActivityUpdate()

    static void DoTaskUpdate(
      Controller.InheritedActivity activity, Controller.InheritedOutlookSync syncRecord, 
      Task task, string activityHash,
      bool activityOverridesTask, bool activityOMPToTask)
    {
      if (activityOverridesTask)
        UpdateTaskFromActivity(activity,task, false);
      if (activityOMPToTask)
        UpdateTaskFromActivityOMP(activity, task);

      syncTasksState.tasksUpdated++;

      task.Save();

      // The hash is written only when it differs, which avoids a needless change on the sync row.
      if (syncRecord.SyncHash != activityHash)
        syncRecord.SyncHash = activityHash;
      syncRecord.LastSyncTime = DateTime.Now;
    } // DoTaskUpdate()

    /*=============================================================================*/
    /// <summary>
    /// Creates an activity, its sync record and a note for a task from Outlook.
    /// </summary>
    /// <param name="task"></param>
    /// <remarks>
    /// Uses Save(true) support in App.Controller.Activities.AddActivity
    /// so that no new notification receivers are called, and receivers that are already
    /// hooked up will not pull the object back.  Then we set the sync record
    /// and sync.SyncHash manually, since OutlookSync needs accurate locations
    /// of the Activity and Sync records for syncing.
    /// </remarks>
    /*=============================================================================*/
    static void DoActivityCreation(Task task)
    {
      Controller.InheritedActivity activity = App.Controller.Activities.NewActivity();

      UpdateActivityFromTask(activity, task, true);
      activity.okToAdd = true;
      App.Controller.Activities.AddActivity(activity, true);

      syncTasksState.activitiesCreated++;

      Controller.InheritedOutlookSync sync = App.Controller.OutlookSyncs.NewOutlookSync();
      sync.ActivityId = activity.Id;
      // The EntryId bytes are cloned so the sync row does not share the task's array.
      sync.EntryId = (byte[])task.EntryId.Clone();
      sync.SyncHash = GetHashFromActivity(activity, false);
      sync.LastSyncTime = System.DateTime.Now;
      App.Controller.OutlookSyncs.AddOutlookSync(sync);

      string contents = task.GetRtfBody();
      if (contents!=null && contents.Length>0)
      {
        // Note importance grows with body length by integer arithmetic: a 120-character body gives
        // 45 + 15*120/60 = 75, and a 10-character body gives 45 + 150/60 = 47. The multiply comes
        // before the divide, so short bodies still add a little.
        int importance = 45 + 15*contents.Length/60;
        App.Controller.Notes.AddNote(contents, importance, 
          new Controller.InheritedActivity[]{activity}, Controller.NotePrivacy.Public);
      }
    } // DoActivityCreation()

    /*=============================================================================*/
    /// <summary>
    /// Deletes an activity, or marks it deleted, and removes its sync record.
    /// </summary>
    /// <param name="activity"></param>
    /// <param name="syncRecord"></param>
    /// <param name="actuallyDelete"></param>
    /*=============================================================================*/
    static void DoActivityDeletion(
      Controller.InheritedActivity activity, 
      Controller.InheritedOutlookSync syncRecord, 
      bool actuallyDelete)
    {
      if (actuallyDelete)
      {
        // Let the server activity delete cascade to any shared activities
        // throughout the system.
        activity.Delete(Solnotec.Controller.DeleteActivitySubactivitiesModes.LinkSubactivitiesToParent);
        // The sync record is removed only if the activity row is really gone after Delete.
        if (!Util.IsRowThere(activity))
        {
          syncTasksState.activitiesDeleted++;
          syncRecord.Delete();
        }
      }
      else
      {
        // When not actually deleting, the activity is marked Deleted and taken off the plate. Its
        // sync record is still removed, so the activity will not be matched again.
        activity.Status = (int)Solnotec.Controller.Statuses.Canceled;
        activity.SetOnMyPlate((int)Solnotec.Controller.OnMyPlates.Off);
        syncRecord.Delete();
      }
    } // DoActivityDeletion()

    /*=============================================================================*/
    /// <summary>
    /// Creates an Outlook task for an activity.
    /// </summary>
    /// <param name="activity"></param>
    /*=============================================================================*/
    static void DoTaskCreation(Controller.InheritedActivity activity)
    {
      try
      {
        Task task = App.SyncController.Tasks.NewTask();
        UpdateTaskFromActivity(activity, task, true);
        // Save writes a new task only for an added row, which it then removes again.
        App.SyncController.Tasks.Rows.Add(task);
        // this saves the Task and also calls Tasks.TaskAdding to create the 
        // Controller.OutlookSync record.
        task.Save();
        // Assume a new sync record exists in clientTable.
        syncTasksState.activitiesToProcess++;

      }
      catch (Exception e)
      {
        Trace.WriteLineIf(App.TraceSwitch.TraceError, string.Format("SyncTasks error: {0}\n{1}", 
          e.Message, e.StackTrace), "EXCEPTION");
      }
    } // DoTaskCreation()


    /*=============================================================================*/
    /// <summary>
    /// Occurs on Outlook worker thread, so we switch to the main thread here.
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="evtArgs"></param>
    /*=============================================================================*/
    private static void Tasks_SyncOutTaskAdding(object obj, AddingTaskEventArgs evtArgs)
    {
      // TaskAdding may come from a worker thread. The handler re-posts itself to the UI thread so
      // the counters and data rows are only touched there.
      if (App.MainForm.InvokeRequired)
      {
        App.MainForm.BeginInvoke(new AddingTaskEventHandler(Tasks_SyncOutTaskAdding), 
          new object[]{obj, evtArgs});
        return;
      }
      try
      {
        Task task = evtArgs.Task;

        syncTasksState.tasksCreated++;

        // ignore tasks that have no association with an Activity
        if (task.ActivityId == Controller.NULLID) 
          return;

        // if there isn't a corresponding server activity with this task, return
        Solnotec.Controller.InheritedActivity activity = 
          (Solnotec.Controller.InheritedActivity)App.Controller.Activities.FindById(task.ActivityId);
        if (!Util.IsRowThere(activity))
          return;
    
        // activity exists but this is a new sync
        Solnotec.Controller.InheritedOutlookSync sync = (Solnotec.Controller.InheritedOutlookSync)App.Controller.OutlookSyncs.FindByActivityId(task.ActivityId);
        if (!Util.IsRowThere(sync))
        {
          sync = App.Controller.OutlookSyncs.NewOutlookSync();
          sync.ActivityId = activity.Id;
        }
        // An existing sync row for this activity is reused and pointed at the new task's EntryId.
        // A new row is added only while it is still Detached.
        sync.EntryId = (byte[])task.EntryId.Clone();
        sync.LastSyncTime = DateTime.Now;
        sync.SyncHash = GetHashFromActivity(activity,false);
        if (sync.RowState == DataRowState.Detached)
          App.Controller.OutlookSyncs.AddOutlookSync(sync);
      }
      catch (Exception e)
      {
        Trace.WriteLineIf(App.TraceSwitch.TraceError, string.Format("SyncTasks error: {0}\n{1}", 
          e.Message, e.StackTrace), "EXCEPTION");
      }
      // activitiesProcessed is raised even when the handler returns early or throws. This keeps it
      // in step with activitiesToProcess, which DoTaskCreation raises once per saved task, so
      // IsItDoneYet can reach equality.
      if (syncTasksState != null)
        ++syncTasksState.activitiesProcessed;
      IsItDoneYet();
    } // Tasks_SyncOutTaskAdding()
    
    /*=============================================================================*/
    /// <summary>
    /// Deletes an Outlook task and its sync record.
    /// </summary>
    /// <param name="task"></param>
    /// <param name="syncRecord"></param>
    /*=============================================================================*/
    static void DoTaskDeletion(Task task, Controller.InheritedOutlookSync syncRecord)
    {
      task.Delete(true);
      syncTasksState.tasksDeleted++;
      // The sync record may be null for orphan tasks queued with no record.
      if (Util.IsRowThere(syncRecord))
        syncRecord.Delete();
    } // DoTaskDeletion()

    /*=============================================================================*/
    /// <summary>
    /// Ends the sync once all activities have been pushed and processed.
    /// </summary>
    /*=============================================================================*/
    private static void IsItDoneYet()
    {
      // The sync ends only after DoSync has set allActivitiesPushed and every TaskAdding callback
      // has been counted. Both conditions are needed because the callbacks arrive asynchronously
      // and may come after DoSync returns.
      if (syncTasksState!=null && syncTasksState.allActivitiesPushed && 
        syncTasksState.activitiesToProcess == syncTasksState.activitiesProcessed)
      {
        FrmConfirm.EndProgress(true);
        FinishAndCleanUp();
      }
    } // IsItDoneYet()
    
    /*=============================================================================*/
    /// <summary>
    /// Stops the sync and releases its state.
    /// </summary>
    /*=============================================================================*/
    static void FinishAndCleanUp()
    {
      // Unsubscribing works with a new delegate because delegate equality compares target and
      // method.
      App.SyncController.Tasks.TaskAdding -= 
        new AddingTaskEventHandler(Tasks_SyncOutTaskAdding);
      // A null state is the signal for cancellation that the loops and callbacks check.
      syncTasksState = null;
      App.SyncController.Tasks.Disconnect();
      FrmConfirm.EndProgress(true);
    } // FinishAndCleanUp()

    private static void frmConfirm_ChangePreferencesClicked(object sender, EventArgs e)
    {
      FinishAndCleanUp();
      App.MainForm.ShowPreferences(UserPreferencesFrm.Page.ImportExport);
    } // frmConfirm_ChangePreferencesClicked()

    private static void frmConfirm_ContinueClicked(object sender, EventArgs e)
    {
      DoSync();
    } // frmConfirm_ContinueClicked()

    private static void frmConfirm_CloseClicked(object sender, EventArgs e)
    {
      FinishAndCleanUp();
    } // frmConfirm_CloseClicked()

    private static void frmConfirm_CancelClicked(object sender, EventArgs e)
    {
      FinishAndCleanUp();
      FrmConfirm.EndProgress(true);
    } // frmConfirm_CancelClicked()

    static string GetHashFromActivity(Controller.InheritedActivity activity, bool ignoreOnMyPlate)
    {
      string retVal = "";
      if (activity.Status==(int)Controller.Statuses.Active)
        retVal += "A";
      else if (activity.Status == (int)Controller.Statuses.Completed)
        retVal += "C";
      else if (activity.Status == (int)Controller.Statuses.Pending)
        retVal += "P";
      else if (activity.Status == (int)Controller.Statuses.Filed)
        retVal += "F";
      else
        retVal += "X";
      if (activity.Importance == (int)Controller.Importances.Must)
        retVal += "3";
      else if (activity.Importance == (int)Controller.Importances.Should || 
        activity.Importance == (int)Controller.Importances.None)
        retVal += "2";
      else
        retVal += "1";
      // A missing due date uses a fixed placeholder, so hashes of dateless items still compare.
      if (activity.IsDueDateNull()) 
        retVal += "00/00/0000";
      else
        retVal += activity.DueDate.ToShortDateString(); 
      retVal += activity.Name;
      if (!ignoreOnMyPlate)
        retVal = retVal + activity.OnMyPlate;
      return retVal;
    } // GetHashFromActivity()

    static string GetHashFromTask(Task task, bool ignoreOnMyPlate)
    {
      string retVal = "";
      // Task hash letters must match the ones GetHashFromActivity produces for the same state, or
      // pairs never compare equal. A Deleted activity gives "X", which no task produces.
      if (task.Complete||task.Status == SyncTaskStatus.Complete)
        retVal += "C";
      else if (task.Status == SyncTaskStatus.Waiting)
        retVal += "P";
      else if (task.Status == SyncTaskStatus.Deferred)
        retVal += "F";
      else
        retVal += "A";
      
      // Task importance Low maps to "1" here, while activity NotSet maps to "2", matching the
      // Normal task that UpdateTaskFromActivity writes.
      if (task.Importance == SyncImportance.Normal)
        retVal += "2";
      else if (task.Importance == SyncImportance.High)
        retVal += "3";
      else
        retVal += "1";

      if (task.IsDueDateNull())
        retVal += "00/00/0000";
      else
        retVal += task.DueDate.ToShortDateString();

      retVal += task.Subject;
      if (!ignoreOnMyPlate)
        retVal = retVal + ((task.Categories!=null && reCatOnMyPlate.IsMatch(task.Categories))?1:0);
      return retVal;
    } // GetHashFromTask()

    /// <summary>
    /// This method takes a SyncHash operates under the assumption that it
    /// has been formatted by GetHashFromXXX, which has the OMP as a one-char
    /// suffix on the hash.
    /// </summary>
    /// <param name="hash"></param>
    /// <returns>On My Plate value (-1 on error)</returns>
    static int GetOnMyPlateFromHash(string hash)
    {
      int shouldBeNO = (int)Controller.OnMyPlates.Off;
      int shouldBeYES = (int)Controller.OnMyPlates.On;

      int retVal = -1;
      // The hash ends with the On My Plate value (activity.OnMyPlate or the task's 0/1 category
      // flag), so only its last character is tested. Yes is checked before No, so it wins when
      // both could match. A hash built with ignoreOnMyPlate, or an empty one, gives -1.
      if(hash.EndsWith(shouldBeYES.ToString()))
          return shouldBeYES;
      
      if(hash.EndsWith(shouldBeNO.ToString()))
          return shouldBeNO;

      return retVal; // (could not parse)
    } // GetOnMyPlateFromHash()

    /// <summary>
    /// Update an activity based on a task.
    /// </summary>
    /// <param name="activity"></param>
    /// <param name="task"></param>
    /// <param name="updateOMP"></param>
    static void UpdateActivityFromTask(Controller.InheritedActivity activity, Task task, bool updateOMP)
    { // call these methods directly on the Activity object so as to change row state
      activity.SetName(task.Subject);
      if (task.IsDueDateNull())
        activity.SetNullableDueDate(DBNull.Value);
      else
        activity.SetNullableDueDate(task.DueDate);
      if (task.Complete || task.Status == SyncTaskStatus.Complete)
        activity.SetStatus((int)Controller.Statuses.Completed);
      else if (task.Status == SyncTaskStatus.Waiting)
        activity.SetStatus((int)Controller.Statuses.Pending);
      else if (task.Status == SyncTaskStatus.Deferred)
      {
        // Can't autoundelete superseded activities (i.e. disappear from Outlook.)
        if (activity.Status != (int)Controller.Statuses.Canceled)
          activity.SetStatus((int)Controller.Statuses.Filed);
      }
      else // task.Status==SyncTaskStatus.InProgress || task.Status==SyncTaskStatus.NotStarted
        activity.SetStatus((int)Controller.Statuses.Active);
      
      if (task.Importance == SyncImportance.High)
        activity.SetImportance((int)Controller.Importances.Must);
      if (task.Importance == SyncImportance.Normal)
        activity.SetImportance((int)Controller.Importances.Should);
      if (task.Importance == SyncImportance.Low)
        activity.SetImportance((int)Controller.Importances.Want);
      
      if (updateOMP)
        UpdateActivityOMPFromTask(activity, task);
    } // UpdateActivityFromTask()


    /// <summary>
    /// Update the OMP portion of an activity based on a task.
    /// </summary>
    /// <param name="activity"></param>
    /// <param name="task"></param>
    static void UpdateActivityOMPFromTask(Controller.InheritedActivity activity, Task task)
    {
      // call these methods directly on the Activity object so as to change row state
      if (task.Categories != null && task.Categories.Length>0 &&
        reCatOnMyPlate.IsMatch(task.Categories))
        activity.SetOnMyPlate((int)Controller.OnMyPlates.On);
      else
        activity.SetOnMyPlate((int)Controller.OnMyPlates.Off);
    } // UpdateActivityOMPFromTask()


    /// <summary>
    /// Update a task based on an activity.
    /// </summary>
    /// <param name="activity"></param>
    /// <param name="task"></param>
    /// <param name="updateOMP"></param>
    static void UpdateTaskFromActivity(Controller.InheritedActivity activity, Task task, bool updateOMP)
    {
      task.ActivityId = activity.Id;
      task.Subject = activity.Name;
      // A null activity due date leaves the task's existing due date as it is.
      if (!activity.IsDueDateNull())
        task.DueDate = activity.DueDate.ToUniversalTime();
      if (activity.Status == (int)Controller.Statuses.Completed)
      {
        task.Status = SyncTaskStatus.Complete;
        task.Complete = true;
      }
      else if (activity.Status == (int)Controller.Statuses.Pending)
      {
        task.Status = SyncTaskStatus.Waiting;
        task.Complete = false;
      }
      else if (activity.Status == (int)Controller.Statuses.Filed ||
        activity.Status == (int)Controller.Statuses.Canceled)
      {
        task.Status = SyncTaskStatus.Deferred;
        task.Complete = false;
      }
      else if (activity.Status == (int)Controller.Statuses.Active)
      {
        // For an Active activity, InProgress and NotStarted are both kept as they are, since both
        // hash to "A".
        if (task.Status != SyncTaskStatus.InProgress && task.Status != SyncTaskStatus.NotStarted)
          task.Status = SyncTaskStatus.NotStarted;
        task.Complete = false;
      }
      
      if (activity.Importance == (int)Controller.Importances.Want)
        task.Importance = SyncImportance.Low;
      else if (activity.Importance == (int)Controller.Importances.Should)
        task.Importance = SyncImportance.Normal;
      else if (activity.Importance == (int)Controller.Importances.None)
        task.Importance = SyncImportance.Normal;
      else if (activity.Importance == (int)Controller.Importances.Must)
        task.Importance = SyncImportance.High;

      if (updateOMP)
        UpdateTaskFromActivityOMP(activity, task);
    } // UpdateTaskFromActivity()

    /// <summary>
    /// Update the OMP portion of a task based on an activity.
    /// </summary>
    /// <param name="activity"></param>
    /// <param name="task"></param>
    static void UpdateTaskFromActivityOMP(Controller.InheritedActivity activity, Task task)
    {
      if (activity.OnMyPlate == (int)Controller.OnMyPlates.On)
      {
        // The category is appended only when the regex finds no match. The regex allows any case
        // and spacing, so an existing "on  my plate" is never added twice.
        if (task.Categories == null || task.Categories.Length == 0)
          task.Categories = catOnMyPlate;
        else if (!reCatOnMyPlate.IsMatch(task.Categories))
          task.Categories = task.Categories + ", " + catOnMyPlate;
      }
      else
      {
        if (task.Categories != null && task.Categories.Length>0)
        {
          string cats = task.Categories;
          Match omp = reCatOnMyPlate.Match(cats);
          if (omp.Success)
          {
            // A match that both starts and ends with a separator keeps one of them, so the list
            // stays joined. For "Work, On My Plate, Home" the match ", On My Plate," loses one
            // character, leaving "Work, Home". A match at either end of the string removes all of
            // it.
            int length = omp.Length;
            char startChar = cats[omp.Index];
            char endChar = cats[omp.Index+length-1];
            if ((startChar==',' || startChar==';') && (endChar==',' ||
              endChar==';'))
              --length;
            // Try to remove  catOnMyPlate and any separator chars
            task.Categories = cats.Remove(omp.Index, length);
          }           
        }
      }
    } // UpdateTaskFromActivityOMP()
  } // OutlookCommunicator
} // Solnotec
