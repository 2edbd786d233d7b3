/*
 * Routes clicks and key presses from the activities list's toolbars and context menus to the
 * matching actions. The click handler first switches on the tool's key for fixed commands. It then
 * checks whether the tool sits in the importance or status dropdown, and finally dispatches keys
 * prefixed "contact_", "Row_" or "Header_". SetContextMenuToRow stores the target row in the
 * shared context menu's Tag and enables entries from the activity's state; the click handler reads
 * that row back when a "Row_" entry is chosen. Subtree-wide changes go through ApplyToChildren
 * with small per-activity callbacks that return how many activities they changed.
 */
using System;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinListBar;
using Infragistics.Win.UltraWinExplorerBar;
using Infragistics.Win.UltraWinToolbars;
using static Solnotec.Controller;
using Solnotec;
using ColumnHeader = Infragistics.Win.UltraWinGrid.ColumnHeader;

namespace Solnotec
{
	public partial class ActivitiesList : System.Windows.Forms.UserControl, IActivitiesFilterable, ISubscriber
	{
        /// <summary>
        /// Tool keys matched by the ToolClick switch; each must equal the Key of a tool in
        /// activitiesListToolbarsManager or its case never runs.
        /// </summary>
        private const string ACTION_NEW						= "New";
		private const string ACTION_DELETE					= "Delete";
		private const string ACTION_SHARE					= "ShareSelected";
        private const string ACTION_CREATE_SUB = "Create Sub-Activity";
        private const string ACTION_LIST_MODE = "ListMode";
        private const string ACTION_TREE_MODE = "TreeMode";
        private const string ACTION_EXPAND_ALL = "Expand All";
        private const string ACTION_COLLAPSE_ALL = "Collapse All";
        private const string ACTION_PROJECT_FILTER = "ProjectFilter";

        /// <summary>
        /// Prepares the shared "RowContextMenu" for one row, so it must run before that menu is
        /// shown for the row.
        /// </summary>
        private void SetContextMenuToRow(UltraGridRow row)
        {
            // Leaves grid edit mode before the selection is reset, so no cell editor stays open
            // while the menu acts on the row.
            grid.PerformAction(UltraGridAction.ExitEditMode);
            // Clearing the selection and the active row, then selecting only this row, makes the
            // clicked row the single selected row.
            grid.Selected.Rows.Clear();
            grid.ActiveRow = null;
            row.Selected = true;
            PopupMenuTool menuTool = activitiesListToolbarsManager.Tools["RowContextMenu"] as PopupMenuTool;
            // The menu's Tag carries the row to activitiesListToolbarsManager_ToolClick, which
            // reads it back for every "Row_" key; without this step an earlier row's Tag would be
            // used.
            menuTool.Tag = row;

            // The same menu also holds "Header_" entries, so only tools whose key starts with
            // "Row_" stay visible; IndexOf(...) == 0 is the prefix test, e.g. "Row_Delete" is
            // shown and "Header_ChooseColumnsToShow" is hidden.
            foreach (ToolBase t in menuTool.Tools)
                t.SharedProps.Visible = (t.Key.IndexOf("Row_") == 0);

            Controller.InheritedActivity a = RowToActivity(row);
            // aCopy may be null; every entry below that acts on it is then disabled.
            Controller.InheritedActivity aCopy = a.MyCopy;
            bool hasSubs = GetHasSubs(row);
            bool isMine = a.Mine;
            bool isTentative = a.Tentative;
            // Bulk sub-activity commands need an activity that is the user's own, not tentative,
            // and has children in the grid.
            activitiesListToolbarsManager.Tools["Row_SubActivities"].SharedProps.Enabled = (isMine && !isTentative && hasSubs);
            activitiesListToolbarsManager.Tools["Row_Delete"].SharedProps.Enabled = !isTentative;
            activitiesListToolbarsManager.Tools["Row_AddSuper"].SharedProps.Enabled = isMine;
            activitiesListToolbarsManager.Tools["Row_AddPeer"].SharedProps.Enabled = isMine;
            activitiesListToolbarsManager.Tools["Row_AddSub"].SharedProps.Enabled = isMine;
            // (!isMine || !isTentative) is false only when the activity is both mine and
            // tentative; for example Mine=true and Tentative=true gives (false || false), which
            // disables the entry.
            activitiesListToolbarsManager.Tools["Row_Snooze"].SharedProps.Enabled = ((!isMine || !isTentative) && (aCopy != null));
            // "On My Plate" is offered only when the copy's OnMyPlate is not already On.
            activitiesListToolbarsManager.Tools["Row_OnMyPlate"].SharedProps.Enabled = ((!isMine || !isTentative) && (aCopy != null) 
                && (aCopy.OnMyPlate != (byte)OnMyPlates.On));
            // "Off My Plate" is offered when the copy is snoozed or not already Off, so a snoozed
            // copy that is already Off can still be taken off.
            activitiesListToolbarsManager.Tools["Row_OffMyPlate"].SharedProps.Enabled = ((!isMine || !isTentative) && ((aCopy != null) && ((aCopy.Snoozed == true) || (aCopy.OnMyPlate != (byte)OnMyPlates.Off))));
            // Tree-move entries take their state from the row-based checks CanPromoteToRoot,
            // CanPromote and CanDemote.
            activitiesListToolbarsManager.Tools["Row_MakeRoot"].SharedProps.Enabled = CanPromoteToRoot(row);
            activitiesListToolbarsManager.Tools["Row_Promote"].SharedProps.Enabled = CanPromote(row);
            activitiesListToolbarsManager.Tools["Row_Demote"].SharedProps.Enabled = CanDemote(row);
            activitiesListToolbarsManager.Tools["Row_GoToMyVersion"].SharedProps.Enabled = (!isMine && (aCopy != null));
            activitiesListToolbarsManager.Tools["Row_Share"].SharedProps.Enabled = (!isMine || !isTentative);
        }

        #region activitiesListToolbarsManager: ToolClick

        /// <summary>
        /// Handles tool click events associated with the specified toolbars manager
        /// </summary>
        /// <param name="sender">The source of the event</param>
        /// <param name="e">A ToolClickEventArgs containing the data for the event</param>
        internal void activitiesListToolbarsManager_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceVerbose, "Enter: activitiesListToolbarsManager_ToolClick", "TRACE");
            // The tool's Key is the only dispatch value; the captions users see play no part.
            string tagValue = e.Tool.Key;
            string msgTitle;
            ComboBoxTool combo;
            string t;
            ComboBoxTool filterCombo;
            string name;
            // Handles the fixed commands. After this switch, the selector and prefix checks below
            // still run for every key unless a case returns.
            switch (tagValue)
            {
                case ACTION_NEW:
                    {
                        AddNew();
                    }
                    break;

                case ACTION_DELETE:
                    {
                        // SelectedActivity is passed through unchecked; HandleDelete reports when
                        // no activity row is present.
                        HandleDelete(SelectedActivity);
                        break;
                    }

                case ACTION_SHARE:
                    {
                        // Shows a warning and stops when nothing is selected.
                        if (SelectedActivity == null)
                        {
                            MessageBox.Show(this, "Please select an activity to share",
                                "Share Selected Activity",
                                MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            break;
                        }
                        ShowSharing(SelectedActivity);
                        break;
                    }

                case ACTION_CREATE_SUB:
                    {
                        // When several activities are selected, only the first one receives the
                        // new sub-activity.
                        Controller.InheritedActivity[] selectedActivities = GetSelectedActivities();
                        Controller.InheritedActivity activity = selectedActivities.Length > 0 ? selectedActivities[0] : null;
                        msgTitle = "Subtask Selected Activity";
                        if (activity == null)
                        {
                            MessageBox.Show(this, "Please select an activity to subtask", msgTitle,
                                MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            break;
                        }
                        // Only the user's own activities can get a sub-activity; AsLastChild
                        // appends it after any existing children.
                        if (!activity.Mine)
                        {
                            MessageBox.Show(this, "Cannot create " + "someone else's activity (but you can share any activity with others)",
                                msgTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            break;
                        }
                        AddNew(activity, Controller.RelativeActivityRelations.AsLastChild);
                        break;
                    }

                case ACTION_LIST_MODE:
                    {
                        // The view type and the saved preference change together; List is stored
                        // as List, and Tree is stored as Outlined.
                        ViewType = ActivitiesList.ViewTypes.List;
                        App.Preferences.LastActivitiesListMode = ActivitiesListMode.List;
                        break;
                    }

                case ACTION_TREE_MODE:
                    {
                        ViewType = ActivitiesList.ViewTypes.Tree;
                        App.Preferences.LastActivitiesListMode = ActivitiesListMode.Outlined;
                        break;
                    }

                case ACTION_EXPAND_ALL:
                    {
                        ExpandAll();
                        break;
                    }

                case ACTION_COLLAPSE_ALL:
                    {
                        CollapseAll();
                        break;
                    }

                case ACTION_PROJECT_FILTER:
                    {
                        FilterInSelectedProjects();
                        break;
                    }

                // "On My Plate", "Due" and "UnFilter" all do the same thing: reset the filter
                // manager and raise OnExpressionChanged, so the grid refilters from the reset
                // state.
                case "On My Plate":
                    {
                        ResetFilterManager();
                        filterManager.OnExpressionChanged();
                        break;
                    }

                case "Due":
                    {
                        ResetFilterManager();
                        filterManager.OnExpressionChanged();
                        break;
                    }

                case "UnFilter":
                    {
                        ResetFilterManager();
                        filterManager.OnExpressionChanged();
                        break;
                    }

                case "FindButton":
                    {
                        // A null or empty text in the "Text to find" combo skips the search.
                        combo = activitiesListToolbarsManager.Tools["Text to find"] as ComboBoxTool;
                        t = (combo.Value == null) ? "" : combo.Value.ToString();
                        if (t != "")
                            Find(t);
                        break;
                    }

                case "Filter":
                    {
                        // A blank filter name resets the filter manager. Any other name builds a
                        // new ActivitiesFilterManager, installs it as FilterManager and then
                        // applies its expression.
                        filterCombo = activitiesListToolbarsManager.Tools["Filters"] as ComboBoxTool;
                        name = (filterCombo.Value == null) ? "" : filterCombo.Value.ToString();
                        if (name == "")
                            ResetFilterManager();
                        else
                        {
                            ActivitiesFilterManager f = new ActivitiesFilterManager(name);
                            FilterManager = f;
                            f.OnExpressionChanged();
                        }
                        break;
                    }

                case "My Activities":
                    {
                        // When ownerSelectEventHandled is set, the handler returns here, which
                        // also skips the selector and prefix handling further down.
                        if (ownerSelectEventHandled)
                            return;
                        // Looks up the same base activity under the user's id before switching
                        // owner, so the selection can follow the activity into the user's own
                        // list.
                        Controller.InheritedActivity origActivity = SelectedActivity;
                        Controller.InheritedActivity newActivity = null;
                        if (origActivity != null)
                            newActivity = App.Controller.Activities.FindByActivityBaseIdOwner(origActivity.ActivityBaseId,
                                App.Identity.Id);
                        SetOwner(App.Identity.Id);
                        if (newActivity != null)
                        {
                            // EnsureShow can return null; only a returned row is selected and
                            // activated.
                            UltraGridRow row = EnsureShow(newActivity);
                            if (row != null)
                            {
                                row.Selected = true;
                                row.Activate();
                            }
                        }
                    }
                    break;
            }
            // Handle the importance selector messages.
            if (e.Tool.OwningMenu == activitiesListToolbarsManager.Tools["ImportanceSelector"])
            {
                Controller.InheritedActivity activity = activitiesListToolbarsManager.Toolbars["Importance"].Tag as Controller.InheritedActivity;

                // The log container entry is opened before the change and closed after it, so the
                // SetImportance call falls inside that entry; an unmatched key still opens and
                // closes an entry with no change.
                AppLog.OpenContainerEntry(AppLog.ObjectTypes.Activity, activity.Id,
                    AppLog.UserActions.ChangeActivity, activity.Owner, null,
                    string.Format("Changed Importance on activity #{0} ('{1}')", activity.LocalId, activity.Name));

                switch (e.Tool.Key)
                {
                    case "Must Do":
                        activity.SetImportance((int)Importances.Must);
                        break;
                    case "Should Do":
                        activity.SetImportance((int)Importances.Should);
                        break;
                    case "Want To Do":
                        activity.SetImportance((int)Importances.Want);
                        break;
                    case "No Importance":
                        activity.SetImportance((int)Importances.None);
                        break;
                }

                AppLog.CloseContainerEntry();
            }

            // Handle the status selector messages.
            if (e.Tool.OwningMenu == activitiesListToolbarsManager.Tools["StatusSelector"])
            {
                Controller.InheritedActivity activity = activitiesListToolbarsManager.Toolbars["Status"].Tag as Controller.InheritedActivity;

                AppLog.OpenContainerEntry(AppLog.ObjectTypes.Activity, activity.Id,
                    AppLog.UserActions.ChangeActivity, activity.Owner, null,
                    string.Format("Changed Status on activity #{0} ('{1}')", activity.LocalId, activity.Name));

                switch (e.Tool.Key)
                {
                    case "Active":
                        activity.SetStatus((int)Statuses.Active);
                        break;
                    case "Pending":
                        activity.SetStatus((int)Statuses.Pending);
                        break;
                    case "Completed":
                        activity.SetStatus((int)Statuses.Completed);
                        // Completing a single activity plays the clapping sound, just as
                        // MarkSubtreeComplete does for a subtree.
                        Sounds.PlaySound("Clapping.wav");
                        break;
                    case "Canceled":
                        activity.SetStatus((int)Statuses.Canceled);
                        break;
                    case "Filed":
                        activity.SetStatus((int)Statuses.Filed);
                        break;
                }

                AppLog.CloseContainerEntry();
            }

            // The length test requires text after the prefix; for example "contact_42" gives owner
            // id 42. As with "My Activities", the selection moves to the same base activity under
            // the new owner.
            if (e.Tool.Key.Length > "contact_".Length && e.Tool.Key.IndexOf("contact_") == 0)
            {
                int newOwnerId = int.Parse(e.Tool.Key.Substring("contact_".Length));
                Controller.InheritedActivity origActivity = SelectedActivity;
                Controller.InheritedActivity newActivity = null;
                if (origActivity != null)
                    newActivity = App.Controller.Activities.FindByActivityBaseIdOwner(origActivity.ActivityBaseId,
                        newOwnerId);
                SetOwner(newOwnerId);
                if (newActivity != null)
                {
                    UltraGridRow row = EnsureShow(newActivity);
                    if (row != null)
                    {
                        row.Selected = true;
                        row.Activate();
                    }
                }
            }
            // Handle the Row_ context menu messages.
            else if (e.Tool.Key.Length > "Row_".Length && e.Tool.Key.IndexOf("Row_") == 0)
            {
                // The row comes from the context menu's Tag, set by SetContextMenuToRow.
                UltraGridRow row = ((PopupMenuTool)activitiesListToolbarsManager.Tools["RowContextMenu"]).Tag as UltraGridRow;
                HandleRowContextMenu(row, e.Tool.Key);
            }
            else if (e.Tool.Key.Length > "Header_".Length && e.Tool.Key.IndexOf("Header_") == 0)
            {
                // Header entries read the same "RowContextMenu" Tag; the as cast yields null when
                // the Tag holds a row.
                ColumnHeader header = ((PopupMenuTool)activitiesListToolbarsManager.Tools["RowContextMenu"]).Tag as ColumnHeader;
                HandleHeaderContextMenu(header, e.Tool.Key);
            }
        }

        /// <summary>
        /// Closing any dropdown ends edit mode through OnExitEditMode.
        /// </summary>
        private void activitiesListToolbarsManager_AfterToolCloseup(object sender, Infragistics.Win.UltraWinToolbars.ToolDropdownEventArgs e)
        {
            OnExitEditMode();
        }

        /// <summary>
        /// Carries out one "Row_" context-menu command on the row's activity; row state was checked
        /// when the menu was enabled, not here.
        /// </summary>
        private void HandleRowContextMenu(UltraGridRow row, string toolKey)
        {
            Controller.InheritedActivity activity = RowToActivity(row);
            // originalActivity is null when the row has no activity or the activity has no copy.
            // Snooze, the plate entries and GoToMyVersion check it before acting.
            Controller.InheritedActivity originalActivity = (activity == null) ? null : activity.MyCopy;
            
            Controller.InheritedActivity activity2;
            Controller.InheritedActivity parentActivity;
            switch (toolKey)
            {
                case "Row_AddSub":
                    {
                        AddNew(activity, Controller.RelativeActivityRelations.AsLastChild);
                        break;
                    }
                case "Row_AddPeer":
                    {
                        AddNew(activity, Controller.RelativeActivityRelations.AsNextPeer);
                        break;
                    }
                case "Row_AddSuper":
                    {
                        // Inserts a new activity at the current one's place and moves the current
                        // one under it. With a previous peer, the new activity goes right after
                        // that peer; without one it becomes the parent's first child, or a new
                        // root when there is no parent. SetParent then re-parents the original.
                        Controller.InheritedActivity previousPeer = App.Controller.Activities.GetPreviousPeer(activity);
                        if (previousPeer != null)
                        {
                            activity2 = AddNew(previousPeer, Controller.RelativeActivityRelations.AsNextPeer);
                        }
                        else
                        {
                            parentActivity = activity.GetParentActivity();
                            if (parentActivity != null)
                                activity2 = AddNew(parentActivity, RelativeActivityRelations.AsFirstChild);
                            else
                                activity2 = AddNew();
                        }
                        activity.SetParent(activity2);
                        break;
                    }
                case "Row_Delete":
                    {
                        HandleDelete(activity);
                        break;
                    }
                case "Row_SubActivities_Status_Active":
                    {
                        // applyToParent is true, so the row's own activity and all of its
                        // descendants are updated.
                        ApplyToChildrenCallback callback = new ApplyToChildrenCallback(SetStatusIfAllowed);
                        ApplyToChildren(callback, true, activity, (int)Statuses.Active);
                        break;
                    }
                case "Row_SubActivities_Status_Pending":
                    {
                        ApplyToChildrenCallback callback = new ApplyToChildrenCallback(SetStatusIfAllowed);
                        ApplyToChildren(callback, true, activity, (int)Statuses.Pending);
                        break;
                    }
                case "Row_SubActivities_Status_Completed":
                    {
                        // Completion goes through MarkSubtreeComplete so the sound plays when
                        // anything changes.
                        MarkSubtreeComplete(activity);
                        break;
                    }
                case "Row_SubActivities_Status_Canceled":
                    {
                        ApplyToChildrenCallback callback = new ApplyToChildrenCallback(SetStatusIfAllowed);
                        ApplyToChildren(callback, true, activity, (int)Statuses.Canceled);
                        break;
                    }
                case "Row_SubActivities_Status_Filed":
                    {
                        ApplyToChildrenCallback callback = new ApplyToChildrenCallback(SetStatusIfAllowed);
                        ApplyToChildren(callback, true, activity, (int)Statuses.Filed);
                        break;
                    }

                case "Row_SubActivities_Importance_Must":
                    {
                        ApplyToChildrenCallback callback = new ApplyToChildrenCallback(SetImportanceIfAllowed);
                        ApplyToChildren(callback, true, activity, (int)Importances.Must);
                        break;
                    }

                case "Row_SubActivities_Importance_Should":
                    {
                        ApplyToChildrenCallback callback = new ApplyToChildrenCallback(SetImportanceIfAllowed);
                        ApplyToChildren(callback, true, activity, (int)Importances.Should);
                        break;
                    }

                case "Row_SubActivities_Importance_Want":
                    {
                        ApplyToChildrenCallback callback = new ApplyToChildrenCallback(SetImportanceIfAllowed);
                        ApplyToChildren(callback, true, activity, (int)Importances.Want);
                        break;
                    }

                case "Row_SubActivities_Importance_None":
                    {
                        ApplyToChildrenCallback callback = new ApplyToChildrenCallback(SetImportanceIfAllowed);
                        ApplyToChildren(callback, true, activity, (int)Importances.None);
                        break;
                    }

                case "Row_SubActivities_OnMyPlate_On":
                    {
                        ApplyToChildrenCallback callback = new ApplyToChildrenCallback(SetOnMyPlateIfAllowed);
                        ApplyToChildren(callback, true, activity, (int)OnMyPlates.On);
                        break;
                    }

                case "Row_SubActivities_OnMyPlate_Off":
                    {
                        ApplyToChildrenCallback callback = new ApplyToChildrenCallback(SetOnMyPlateIfAllowed);
                        ApplyToChildren(callback, true, activity, (int)OnMyPlates.Off);
                        break;
                    }

                case "Row_Snooze":
                    {
                        if (originalActivity != null)
                            App.MainForm.ShowSnoozeDialog(originalActivity);
                        break;
                    }

                case "Row_OnMyPlate":
                    {
                        if (originalActivity != null)
                            originalActivity.SetOnMyPlate((int)OnMyPlates.On);
                        break;
                    }

                case "Row_OffMyPlate":
                    {
                        if (originalActivity != null)
                        {
                            // The on-plate date is cleared before the flag is set to Off.
                            originalActivity.SetOnMyPlateDateNull();
                            originalActivity.SetOnMyPlate((int)OnMyPlates.Off);
                        }
                        break;
                    }

                case "Row_MakeRoot":
                    {
                        // After the tree move, the activity is shown and activated again by
                        // activity rather than by the old row.
                        PromoteToRoot(row);
                        EnsureShowAndActivate(activity);
                        break;
                    }

                case "Row_Promote":
                    {
                        Promote(row);
                        EnsureShowAndActivate(activity);
                        break;
                    }

                case "Row_Demote":
                    {
                        Demote(row);
                        EnsureShowAndActivate(activity);
                        break;
                    }

                case "Row_Share":
                    {
                        ShowSharing(activity);
                        break;
                    }

                case "Row_GoToMyVersion":
                    if (originalActivity != null)
                    {
                        // Setting Owner switches the list to the copy's owner before that copy's
                        // row is looked up and activated.
                        Owner = originalActivity.Owner;
                        UltraGridRow masterRow = ActivityToRow(originalActivity);
                        EnsureShowAndActivate(masterRow);
                    }
                    break;

                case "Row_CreateLinkedPrivateNote":
                    // Creates a blank note linked to this single activity, private here and public
                    // in the next case.
                    linkedNotesControl.CreateNewBlankNote(new InheritedActivity[] { activity },
                        Controller.NotePrivacy.Private);
                    break;

                case "Row_CreateLinkedPublicNote":
                    linkedNotesControl.CreateNewBlankNote(new InheritedActivity[] { activity },
                        Controller.NotePrivacy.Public);
                    break;

                case "Row_AttachShortcutToFile":
                    HandleAttachShortcutToFile(activity);
                    break;
            }
        }

        /// <summary>
        /// Lets the user pick one or more existing files. Cancelling returns without change;
        /// otherwise all chosen paths are passed in one call to CreateAttachedNote.
        /// </summary>
        private void HandleAttachShortcutToFile(InheritedActivity activity)
        {
            using (OpenFileDialog fileDialog = new OpenFileDialog())
            {
                fileDialog.FileName = "*";
                fileDialog.Multiselect = true;
                fileDialog.CheckFileExists = true;
                fileDialog.Filter = "All files (*.*)|*.*";
                fileDialog.Title = "Please select the files you'd like to attach (as shortcuts) to this activity";

                DialogResult dr = fileDialog.ShowDialog(this);
                if (dr != DialogResult.OK)
                {
                    return;
                }
                activity.CreateAttachedNote(fileDialog.FileNames);
            }
        }

        /// <summary>
        /// Sets Completed on the activity and its whole subtree. The sound plays only when at least
        /// one activity changed; for example, a subtree holding no activities of the user's own
        /// returns 0 and stays silent.
        /// </summary>
        internal void MarkSubtreeComplete(Controller.InheritedActivity activity)
        {
            ApplyToChildrenCallback callback = new ApplyToChildrenCallback(SetStatusIfAllowed);
            int setted = ApplyToChildren(callback, true, activity, (int)Statuses.Completed);
            if (setted > 0)
                Sounds.PlaySound("Clapping.wav");
        }

        /// <summary>
        /// Callback for ApplyToChildren: it returns 1 when it changed the activity and 0 when it
        /// skipped one that is not the user's own, so the summed result counts the changes.
        /// </summary>
        private int SetImportanceIfAllowed(Controller.InheritedActivity activity, int newValue)
        {
            if (!activity.Mine)
            {
                return 0;
            }
            activity.SetImportance(newValue);
            return 1;
        }

        private int SetStatusIfAllowed(Controller.InheritedActivity activity, int newValue)
        {
            if (!activity.Mine)
            {
                return 0;
            }

            activity.SetStatus(newValue);
            return 1;
        }

        /// <summary>
        /// Unlike the two callbacks above, this one has no ownership test and always returns 1.
        /// </summary>
        private int SetOnMyPlateIfAllowed(Controller.InheritedActivity activity, int newValue)
        {
            activity.SetOnMyPlate(newValue);
            return 1;
        }

        /// <summary>
        /// Walks the subtree depth-first, calling the callback on each parent before its
        /// sub-activities, and returns the sum of the callback results. For example, a parent with
        /// two children, one of which has its own child, gives four callbacks. applyToParent false
        /// skips only the top activity.
        /// </summary>
        public int ApplyToChildren(ApplyToChildrenCallback callback, bool applyToParent,
            Controller.InheritedActivity parentActivity, int newValue)
        {
            int c = 0;
            if (applyToParent)
                c += callback(parentActivity, newValue);
            foreach (Controller.InheritedActivity activity in parentActivity.GetSubActivities())
                c += ApplyToChildren(callback, true, activity, newValue);
            return c;
        }

        private void HandleDelete(Controller.InheritedActivity activity)
        {
            const string msgTitle = "Delete Activity";
            // Three checks run in order (an activity row is present, it is the user's own, it is
            // not tentative); the first one that fails shows a message and stops.
            if (!Util.IsRowThere(activity))
            {
                MessageBox.Show(this, "Please select an activity to delete", msgTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            if (!activity.Mine)
            {
                MessageBox.Show(this, "Cannot delete (or change) anyone else's activity", msgTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            if (activity.Tentative)
            {
                MessageBox.Show(this, "You must first Accept or Decline this activity", "Subtask Selected`Activity",
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            // Both the activity grid and the linked-notes grid leave edit mode before the delete
            // dialog opens.
            grid.PerformAction(UltraGridAction.ExitEditMode);
            linkedNotesControl.Grid.Grid.PerformAction(UltraGridAction.ExitEditMode);
            App.MainForm.ShowDeleteActivityDialog(activity);
        }

        /// <summary>
        /// Only the column chooser key is handled; any other "Header_" key does nothing.
        /// </summary>
        private void HandleHeaderContextMenu(ColumnHeader header, string toolKey)
        {
            switch (toolKey)
            {
                case "Header_ChooseColumnsToShow":
                    ShowColumnChooser();
                    break;
            }
        }

        /// <summary>
        /// Handles key presses of tools associated with the specified toolbars manager
        /// </summary>
        /// <param name="sender">The source of the event</param>
        /// <param name="e">A ToolKeyPressEventArgs containing the data for the event</param>
        private void activitiesListToolbarsManager_ToolKeyPress(object sender, Infragistics.Win.UltraWinToolbars.ToolKeyPressEventArgs e)
        {
            System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceVerbose, "Enter: activitiesListToolbarsManager_ToolKeyPress", "TRACE");
            // Pressing Enter in the find box runs the same search as the FindButton.
            if (e.Tool.Key == "Text to find" && e.KeyChar == '\r')
            {
                ComboBoxTool combo = e.Tool as ComboBoxTool;
                string t = (combo.Value == null) ? "" : combo.Value.ToString();
                if (t != "")
                    Find(t);
            }
        }

        #endregion

        #region activitiesListToolbarsManager: ToolValueChanged

        /// <summary>
        /// Handles value-change events of tools associated with the specified toolbars manager
        /// </summary>
        /// <param name="sender">The source of the event</param>
        /// <param name="e">A ToolEventArgs containing the data for the event</param>
        private void activitiesListToolbarsManager_ToolValueChanged(object sender, Infragistics.Win.UltraWinToolbars.ToolEventArgs e)
        {
            System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceInfo, "Got Tool Value Changed", "TRACE");
            // The tool is cast to a combo and its value read before the key is checked.
            ComboBoxTool filterCombo = e.Tool as ComboBoxTool;
            string name = (filterCombo.Value == null) ? "" : filterCombo.Value.ToString();
            switch (e.Tool.Key)
            {
                // Unlike a "Filter" click, an empty name here leaves the current filter as it is.
                case "Filters":
                    // filter combo
                    if (name != "")
                    {
                        ActivitiesFilterManager f = new ActivitiesFilterManager(name);
                        FilterManager = f;
                        f.OnExpressionChanged();
                    }
                    break;
                case "Contacts":
                    // Returns when ownerSelectEventHandled is set, as the "My Activities" click
                    // does.
                    if (ownerSelectEventHandled)
                        return;
                    // Only a contact value changes Owner; any other value type is ignored.
                    var contact = filterCombo.Value as Controller.InheritedContact;
                    if (contact != null)
                        Owner = contact.Id;
                    break;
            }
        }

        private void SetMyTheirsButtons()
        {
            // Builds a row filter such as "Owner <> 7" for user id 7, using the activities table's
            // owner column name.
            string foreignVersionsFilter = string.Format("{0} <> {1}",
                App.Controller.Activities.OwnerColumn.ColumnName,
                App.Identity.Id);
            // Any row owned by someone else makes the my/theirs buttons visible.
            bool hasForeignVersions = (App.Controller.Activities.Select(foreignVersionsFilter).Length > 0);
            SetMyTheirsButtons(hasForeignVersions);
        }

        private void SetMyTheirsButtons(bool hasForeignVersions)
        {
            // The chained assignment gives both buttons the same visibility.
            btnMyActivities.SharedProps.Visible =
                btnContactsMenu.SharedProps.Visible = hasForeignVersions;
        }

        #endregion

        internal void OnContactClick(Controller.InheritedContact contact, UltraGridRow row, ContactActions action)
        {
            switch (action)
            {
                case ContactActions.ShowActivitiesList:
                    Controller.InheritedActivity a = RowToActivity(row);

                    // Finds the contact's version of the row's base activity, switches the list to
                    // that contact, then selects the row if EnsureShow returns one.
                    var b = App.Controller.Activities.FindByActivityBaseIdOwner(a.ActivityBaseId, contact.Id);
                    Owner = contact.Id;
                    var newRow = EnsureShow(b);
                    if (newRow != null)
                    {
                        newRow.Selected = true;
                    }
                    break;
            }
        }

        private bool IsInTopAutoScrollRegion(Point pointInScreen)
        {
            // Converts the screen point into grid client coordinates before testing it against the
            // active scroll region.
            Point clientPoint = grid.PointToClient(pointInScreen);
            Rectangle r = grid.ActiveRowScrollRegion.Rect;
            // True only inside the region and within 16 pixels plus the band header height from
            // its top; for example, with a 20-pixel header and the region top at 0, Y must be
            // below 36.
            return (r.Contains(clientPoint)
                && ((clientPoint.Y - r.Top) < 16 + primaryBand.Header.Height));
        }
    }
}
