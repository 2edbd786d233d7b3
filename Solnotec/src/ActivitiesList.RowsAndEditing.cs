/*
 * Drives how each activity row in the grid looks and behaves, and maps between grid rows and the
 * activities behind them. The grid's InitializeRow event is the entry point. On a row's first pass
 * it hides rows with a negative outline order, or sets the row's filter and display bookkeeping
 * from its RowStruct. After that it styles the cells and fills the team cell, and on full passes
 * it also sets activation, stub display and button looks. Row lookups scan grid.Rows, and AddNew,
 * EditCellInRow and Find all use them to place the user on a row. A flag and a timer, shared by
 * the edit-mode handlers and Communicator_BeforeSync, hold back syncing while anything is being
 * edited or a menu is open.
 */
using System;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Security.Permissions;

using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinToolbars;
using ColumnStyle = Infragistics.Win.UltraWinGrid.ColumnStyle;

namespace Solnotec
{
  public partial class ActivitiesList : System.Windows.Forms.UserControl, IActivitiesFilterable,
                                                                           ISubscriber 
  {
    #region Appearance Things

    #region Appearance Implementation Code - Not To Be Edited

    /// <summary>
    /// Builds a key from five flags, each written as "0" when true, so each flag combination gets
    /// one shared Appearance in the layout. For example, an overdue due-date cell of an
    /// assigner-owned, on-plate, non-stub activity gives "cell_0_0_1_0_1"; complete and stub are
    /// false there because they only count on the name column.
    /// </summary>
    private void SetCellAppearanceByActivity(UltraGridCell cell,
      Controller.InheritedActivity activity) {
      bool notMine = activity.OwnerRole == (short) Util.Roles.ASSIGNER;
      // The casts to object make these reference comparisons, so overdue counts only on the
      // due-date column and complete and stub only on the name column.
      bool overdue = (object) cell.Column == (object) dueDateColumn &&
        activity.Overdue;
      bool complete = (object) cell.Column == (object) nameColumn &&
        (activity.Status == (short) Util.Statuses.COMPLETED ||
        activity.Status == (short) Util.Statuses.CANCELED);
      bool onList = activity.OnMyPlate == (short) Controller.OnMyPlates.On;
      bool stub = (object) cell.Column == (object) nameColumn &&
        GetDisplayState(cell.Row) == DisplayStates.Stub;

      string key = String.Format("cell_{0}_{1}_{2}_{3}_{4}",
        notMine ? "0" : "1", overdue ? "0" : "1", complete ? "0" : "1",
        onList ? "0" : "1", stub ? "0" : "1"); // "0" denotes "style"

      Infragistics.Win.Appearance appearance;

      // The styling below runs only when a key is first seen, and every later cell with the same
      // flags gets that same object. Any edit to a shared appearance therefore shows on all cells
      // that use it.
      if (grid.DisplayLayout.Appearances.Exists(key)) {
        appearance = grid.DisplayLayout.Appearances[key];
      } else {
        appearance = grid.DisplayLayout.Appearances.Add(key);

        // Styles applied here happen in order from top to bottom.
        //
        // That is, the text color will be colored red if the activity is
        // overdue, regardless of whether notMine is true.
        //
        // (Though note that notMine does have a higher priority than
        // overdue for the italic fontface style, since this is only meant
        // as a minor, subservient marking. The personal text color is not
        // a symptom of observational significance, we believe.)

        if (notMine) {
          appearance.FontData.Italic = DefaultableBoolean.True;
          appearance.ForeColor = TeamEditBox.AlternateItalicColor;
        } else {
          appearance.FontData.Italic = DefaultableBoolean.False;
          appearance.ForeColor = Color.Black;
        }

        // This runs after the notMine branch, so red overrides both the alternate italic color and
        // black.
        if (overdue) {
          appearance.ForeColor = Color.Red;
          appearance.ForeColorDisabled = Color.IndianRed;
        }

        // Stub styling changes only the border and the disabled fore color; the font flags below
        // still apply.
        if (stub) {
          appearance.BorderAlpha = Alpha.Transparent;
          appearance.ForeColorDisabled = Color.Silver;
        }

        // Special styles with immediate go/no go action list:

        if (complete) {
          appearance.FontData.Strikeout = DefaultableBoolean.True;
        } else {
          appearance.FontData.Strikeout = DefaultableBoolean.False;
        }

        if (onList) {
          appearance.FontData.Bold = DefaultableBoolean.True;
        } else {
          appearance.FontData.Bold = DefaultableBoolean.False;
        }
      }

      cell.Appearance = appearance;
    }

    /// <summary>
    /// Does nothing for visible rows in tree view or filtered-out rows in list view. Otherwise a
    /// stub row shows only a read-only name cell, and any other row shows every cell whose column
    /// is visible, with an editable name.
    /// </summary>
    private void SetRowDisplay(UltraGridRow row) {
      CellsCollection cells = row.Cells;
      DisplayStates displayState = GetDisplayState(row);

      if ((viewType == ViewTypes.Tree && displayState == DisplayStates.Visible) ||
        (viewType == ViewTypes.List && !GetFilteredIn(row))) {
        // Not doing anything right now; trying it out.
        return;
      }

      if (displayState == DisplayStates.Stub) {
        foreach (UltraGridColumn column in row.Band.Columns) {
          // Only cells of visible columns are touched, so cells of hidden columns keep whatever
          // state they had.
          if (!column.Hidden)
            cells[column].Hidden = true;
        }
        cells[nameColumn].Hidden = false;
        cells[nameColumn].Activation = Activation.NoEdit;

        // On stub rows, debugMode un-hides the cells of the bookkeeping columns so their values
        // can be inspected.
        if (debugMode) {
          cells[tbdFilteredInColumn].Hidden = false;
          cells[displayStateColumn].Hidden = false;
          cells[expansionStateColumn].Hidden = false;
          cells[hasSubsColumn].Hidden = false;
          cells[filteredInColumn].Hidden = false;
          cells[hasFilteredInDescendantColumn].Hidden = false;
          cells[hasHiddenSubsColumn].Hidden = false;
        }

      } else {
        cells[nameColumn].Activation = Activation.AllowEdit;

        foreach (UltraGridColumn column in row.Band.Columns) {
          if (!column.Hidden)
            cells[column].Hidden = false;
        }
      }
    }

    #endregion



    /// <summary>
    /// Draws the team into the shared tempTeamEditBox and copies its RTF into the cell. Unshared
    /// activities get an empty string, so the cell never keeps an old team.
    /// </summary>
    private void SetTeamCell(Controller.InheritedActivity activity,
      UltraGridCell cell) {
      if (activity.IsShared()) {
        PopulateETEBWithTeam(tempTeamEditBox, activity);
        cell.Value = tempTeamEditBox.Rtf;
      } else {
        cell.Value = "";
      }
    }

    /// <summary>
    /// Activities with no row in this grid are skipped without error.
    /// </summary>
    private void SetTeamCell(Controller.InheritedActivity activity) {
      UltraGridRow row = ActivityToRow(activity);
      if (row != null) {
        SetTeamCell(activity, row.Cells[teamColumn]);
      }
    }

    /// <summary>
    /// Fills the team cell lazily: only when it is DBNull or shows no text, and only for shared
    /// activities. The value is returned either way.
    /// </summary>
    internal object InitTeamCell(UltraGridCell cell) {
      if (cell.Value == System.DBNull.Value || cell.Text == "") {
        Controller.InheritedActivity activity = RowToActivity(cell.Row);
        if (activity.IsShared()) {
          SetTeamCell(activity, cell);
        }
      }
      return cell.Value;
    }

    /// <summary>
    /// Looks up the row's RowStruct by its Id cell and sets the six derived states in a fixed
    /// order, from filtered-in through to display state. If no entry exists for that id, null is
    /// passed to every setter.
    /// </summary>
    public void InitializeAsFilteredIn(UltraGridRow row, bool isTopOfNewTree) {
      int id = (int) row.Cells["Id"].Value;
      RowStruct rowStruct = this.rowStructCollection[id] as RowStruct;
      SetFilteredIn(row, rowStruct);
      SetHasSubs(row, rowStruct);
      SetHasFilteredInDescendant(row, rowStruct);
      SetHasHiddenSubs(row, rowStruct);
      SetExpansionState(row, rowStruct);
      SetDisplayState(row, rowStruct);
    }

    private void grid_InitializeRow(object sender, Infragistics.Win.UltraWinGrid.InitializeRowEventArgs e) {
      InitializeRow(e.Row, e.ReInitialize);
    }

    /// <summary>
    /// Rows with no activity behind them are left alone. The first-pass work is guarded by
    /// IsDisplayInitialized, while cell styling and the team cell are refreshed on every call.
    /// </summary>
    private void InitializeRow(UltraGridRow row, bool reInitialize) {
      Controller.InheritedActivity activity = RowToActivity(row);
      if (activity == null) {
        return;
      }
      UltraGridCell cell;
      CellsCollection cells = row.Cells;

      if (!IsDisplayInitialized(row)) {
        // A negative OutlineOrder hides the row and ends the call, so such rows get no styling or
        // activation.
        if (activity.OutlineOrder < 0) {
          row.Hidden = true;
          return;
        }
        if (row.Hidden) {
          row.Hidden = false;
        }
        InitializeAsFilteredIn(row, true);
      }

      SetCellAppearanceByActivity(cells[dueDateColumn], activity);
      SetCellAppearanceByActivity(cells[nameColumn], activity);
      SetCellAppearanceByActivity(cells["Comment"], activity);
      SetCellAppearanceByActivity(cells["WhereWith"], activity);
      InitTeamCell(cells[teamColumn]);

      // On a re-initialize, only the styling and the team cell are refreshed, unless
      // forceFullInitializeRow asks for the full set.
      if (forceFullInitializeRow || !reInitialize) {
        SetRowActivation(row);
        SetRowDisplay(row);

        cell = cells[importanceColumn];
        // The key is built from the importance value: Importance 2 reads "importance2", so that
        // appearance must already be in the layout.
        cell.ButtonAppearance =
          grid.DisplayLayout.Appearances["importance" +
          activity.Importance];

        cell = cells[onMyPlateColumn];
        cell.ButtonAppearance = GetOnMyPlateAppearance(activity);
      }

      row.Description = " ";
    }

    /// <summary>
    /// Rows the user doesn't own become activate-only and are drawn at alpha level 128, with their
    /// local id hidden. Owned rows are editable unless tentative, and their local id follows the
    /// column's visibility.
    /// </summary>
    private void SetRowActivation(UltraGridRow row) {
      Controller.InheritedActivity activity = RowToActivity(row);
      if (!activity.Mine) {
        row.Activation = Activation.ActivateOnly;
        row.Appearance.ForegroundAlpha = Alpha.UseAlphaLevel;
        row.Appearance.ImageAlpha = Alpha.UseAlphaLevel;
        row.Appearance.AlphaLevel = 128;
        row.Cells[localIdColumn].Hidden = true;
      } else {
        row.Appearance.ForegroundAlpha = Alpha.Default;
        row.Appearance.ImageAlpha = Alpha.Default;
        row.Appearance.AlphaLevel = 0;
        if (activity.Tentative) {
          row.Activation = Activation.ActivateOnly;
        } else {
          row.Activation = Activation.AllowEdit;
        }
        row.Cells[localIdColumn].Hidden =
          row.Band.Columns["LocalId"].Hidden;
      }
      // The local id cell can never be edited, whatever the row's activation.
      row.Cells[localIdColumn].Activation = Activation.ActivateOnly;

      // The importance button works only on owned, non-tentative rows. The subtask button is shown
      // on every owned row and turned into a disabled plain cell otherwise.
      if (activity.Mine) {
        if (activity.Tentative) {
          SetButtonInactive(row.Cells[importanceColumn]);
        } else {
          SetButtonActive(row.Cells[importanceColumn]);
        }
        SetGenericButtonActiveAndVisible(row.Cells[subtaskColumn]);
      } else {
        SetButtonInactive(row.Cells[importanceColumn]);
        SetGenericButtonInactiveAndHidden(row.Cells[subtaskColumn]);
      }

      // The on-my-plate button stays active on every row, including rows the user doesn't own.
      SetButtonActive(row.Cells[onMyPlateColumn]);
    }

    private void SetButtonActive(UltraGridCell cell) {
      cell.Activation = Activation.AllowEdit;
    }

    private void SetButtonInactive(UltraGridCell cell) {
      cell.Activation = Activation.Disabled;
    }

    /// <summary>
    /// The subtask button switches between a button style and an edit style as well as an
    /// appearance, so the cell is restyled, not only enabled or disabled.
    /// </summary>
    private void SetGenericButtonActiveAndVisible(UltraGridCell cell) {
      cell.Activation = Activation.AllowEdit;
      cell.Style = ColumnStyle.Button;
      cell.Appearance =
        grid.DisplayLayout.Appearances["genericButton_visibleAndActive"];
    }

    private void SetGenericButtonInactiveAndHidden(UltraGridCell cell) {
      cell.Activation = Activation.Disabled;
      cell.Style = ColumnStyle.Edit;
      cell.Appearance =
        grid.DisplayLayout.Appearances["genericButton_hiddenAndInactive"];
    }

    /// <summary>
    /// Snoozed overrides the plate value. Otherwise the key is "omp" plus OnMyPlate, for example
    /// "omp1".
    /// </summary>
    private Infragistics.Win.Appearance GetOnMyPlateAppearance(
      Controller.InheritedActivity activity) {
      if (activity.Snoozed) {
        return grid.DisplayLayout.Appearances["omp_snoozed"];
      } else {
        return grid.DisplayLayout.Appearances["omp" + activity.OnMyPlate];
      }
    }

    #endregion



    /// <summary>
    /// Returns the name cell's left edge in pixels, plus the first element of its Tag when the Tag
    /// is an int array. For example, Rect.Left 40 with Tag {16} gives 56.
    /// </summary>
    internal int GetNameColumnDisplacement(UltraGridRow row) {
      UltraGridCell cell = row.Cells[nameColumn];
      int indent;
      System.Drawing.Rectangle rect;
      object tag;

      rect = cell.GetUIElement().Rect;
      indent = rect.Left;

      tag = row.Cells[nameColumn].Tag;
      if (tag is int[]) {
        indent += ((int[]) tag)[0];
      }
      return indent;
    }

    /// <summary>
    /// Clearing first replaces any earlier sort, so only one sort column is ever active.
    /// </summary>
    public void SortBy(string columnName, bool descending) {
      primaryBand.SortedColumns.Clear();
      primaryBand.SortedColumns.Add(columnName, descending);
    }

    /// <summary>
    /// Tree order is an ascending sort on the activities' local id column.
    /// </summary>
    public void SortByTree() {
      primaryBand.SortedColumns.Clear();
      primaryBand.SortedColumns.Add(App.Controller.Activities.LocalIdColumn.ColumnName, false);
    }

    /// <summary>
    /// Puts a new activity into the list relative to activityBefore. The child relations make
    /// activityBefore the parent and AsNextPeer uses its parent. With no activityBefore, the
    /// activity is created at top level.
    /// </summary>
    public Controller.InheritedActivity AddNew(
      Controller.InheritedActivity activityBefore,
      Controller.RelativeActivityRelations relativeType) {

      // Ends any cell edit in progress before the data changes underneath it.
      if (grid.ActiveCell != null && grid.ActiveCell.IsInEditMode) {
        grid.PerformAction(UltraGridAction.ExitEditMode);
      }

      // Paired with the ResumeLayout at the end of the method.
      grid.SuspendLayout();

      Controller.InheritedActivity parentActivity = null;
      if (activityBefore != null) {
        switch (relativeType) {
          case Controller.RelativeActivityRelations.AsFirstChild:
          case Controller.RelativeActivityRelations.AsLastChild:
            parentActivity = activityBefore;
            break;
          case Controller.RelativeActivityRelations.AsNextPeer:
            parentActivity = activityBefore.GetParentActivity();
            break;
        }
      }

      Controller.InheritedActivity activity;
      if (parentActivity != null) {
        activity = App.Controller.Activities.NewSubActivity(parentActivity);
      } else {
        activity = App.Controller.Activities.NewActivity();
      }
      activity.okToAdd = true;

      App.Controller.Activities.AddActivity(activity, activityBefore, relativeType,
        true);

      // A child can only be seen in its place in the tree view, so the view is switched when a
      // parent exists.
      if (parentActivity != null && ViewType != ViewTypes.Tree) {
        ViewType = ViewTypes.Tree;
      }

      // The new row is forced into the filter and its name opened for editing, so Esc can remove
      // it again.
      UltraGridRow row = ActivityToRow(activity);
      if (row != null) {
        FilterIn(row);
        EditAndSelectCell(row, "Name", true);

      }

      ((System.Windows.Forms.Control) grid).ResumeLayout();
      return activity;
    }

    /// <summary>
    /// Appends a top-level activity: with no activityBefore, the relation isn't used to choose a
    /// parent.
    /// </summary>
    public Controller.InheritedActivity AddNew() {
      return AddNew(null, Controller.RelativeActivityRelations.AsLastChild);
    }

    /// <summary>
    /// Height uses integer arithmetic, multiplying before dividing. A 100-character comment gives
    /// 45 + 1500 / 80 = 45 + 18 = 63, and a 160-character one gives 75.
    /// </summary>
    public void NewComment(Controller.InheritedActivity activity) {
      string text = Util.TextToRtf(activity.Comment);
      // The note has this activity as its only parent, the comment converted to RTF, and the
      // height the notes list gives a text note of that length.
      int height = 45 + 15 * activity.Comment.Length / 80;
      Controller.InheritedActivity[] parents = new
        Controller.InheritedActivity[] {activity};
      Controller.NotePrivacy privacy = activity.DefaultNotePrivacy;
      App.Controller.Notes.AddNote(text, height, parents, privacy);
    }


    /// <summary>
    /// Selects the row, activates the named cell and selects all of its text. escToDelete is set
    /// only when edit mode actually started and the row is new.
    /// </summary>
    public void EditAndSelectCell(UltraGridRow row, string columnName,
      bool isNew) {

      row.Selected = true;
      UltraGridCell cell = row.Cells[columnName];
      cell.Activate();
      grid.PerformAction(UltraGridAction.EnterEditMode);

      if (cell.IsInEditMode) {
        cell.SelStart = 0;
        cell.SelLength = cell.Text.Length;
        if (isNew) {
          escToDelete = true;
        }
      }
    }

    #region Properties

    /// <summary>
    /// Uses a direct cast, unlike InitializeAsFilteredIn, so an entry of another type throws
    /// instead of giving null.
    /// </summary>
    internal RowStruct RowToStruct(UltraGridRow row) {
      int id = (int) row.Cells["Id"].Value;
      RowStruct rowStruct = (RowStruct) rowStructCollection[id];
      return rowStruct;
    }

    #endregion



    #region Static Utility Methods

    #region Static Utility Methods - Implementation Code - Not To Be Edited

    /// <summary>
    /// Returns null for a null row, a row without a list object, or a data row that isn't an
    /// InheritedActivity. A list object of any type other than DataRowView throws at the cast.
    /// </summary>
    public static Controller.InheritedActivity RowToActivity(UltraGridRow row) {
      if (row == null) {
        return null;
      }

      Object rowObject;
      DataRowView rowView;

      rowObject = row.ListObject;
      if (rowObject == null) {
        return null;
      }
      rowView = (DataRowView) rowObject;
      if (rowView == null) {
        return null;
      }

      Controller.InheritedActivity activity =
        rowView.Row as Controller.InheritedActivity;

      return activity;
    }

    /// <summary>
    /// Returns -1 when Util.IsRowThere rejects the activity, so callers must treat negative depths
    /// as "no row".
    /// </summary>
    public static int GetOutlineDepth(UltraGridRow row) {
      Controller.InheritedActivity activity = RowToActivity(row);

      if (Util.IsRowThere(activity)) {
        return activity.OutlineDepth;
      } else {
        return -1;
      }
    }

    /// <summary>
    /// A linear scan of grid.Rows that compares data rows by reference and skips deleted rows.
    /// Every lookup costs time in proportion to the row count.
    /// </summary>
    public UltraGridRow ActivityToRow(Controller.InheritedActivity activity) {
      if (activity == null) {
        return null;
      }

      foreach (UltraGridRow row in grid.Rows) {
        if (!row.IsDeleted &&
          ((DataRowView) row.ListObject).Row == (DataRow) activity) {
          return row;
        }
      }

      return null;
    }

    /// <summary>
    /// Treats -1 as "no activity" and returns null without a lookup.
    /// </summary>
    public UltraGridRow ActivityToRow(int activityId) {
      if (activityId == -1) {
        return null;
      }
      Controller.InheritedActivity activity =
        (Controller.InheritedActivity) App.Controller.Activities.FindById(activityId);
      return ActivityToRow(activity);
    }

    /// <summary>
    /// Returns the row of the activity's MyCopy, or null when the source row has no activity.
    /// </summary>
    public UltraGridRow RowToMyCopyRow(UltraGridRow row) {
      Controller.InheritedActivity activity = RowToActivity(row);
      if (activity == null) {
        return null;
      }
      return ActivityToRow(activity.MyCopy);
    }

    public UltraGridRow GetRowByActivityBaseId(int activityBaseId, int owner) {
      return ActivityToRow(App.Controller.Activities.FindByActivityBaseIdOwner(activityBaseId, owner).Id);
    }

    /// <summary>
    /// Returns one entry per activity of the base, in the order the base returns them. An entry is
    /// null when that activity has no row in this grid.
    /// </summary>
    public UltraGridRow[] GetRowsByActivityBaseId(int activityBaseId) {
      Controller.InheritedActivityBase
        activityBase = App.Controller.ActivityBases.FindById(activityBaseId)
        as Controller.InheritedActivityBase;
      Controller.InheritedActivity[] activities =
        activityBase.GetActivities();
      UltraGridRow[] rows = new UltraGridRow[activities.Length];
      for (int i = 0; i < rows.Length; i++) {
        rows[i] = ActivityToRow(activities[i]);
      }
      return rows;
    }

    #endregion

    #endregion



    #region Row Appearance, Activation, and Validation Code

    #region Row Appearance, Activation, and Validation - Implementation Code - Not To Be Edited

    /// <summary>
    /// The activity overload compares Owner values, while the row overload compares the owner
    /// cell's text with Owner.ToString().
    /// </summary>
    public bool IsOwnedByList(Controller.InheritedActivity activity) {
      return activity.Owner == Owner;
    }

    public bool IsOwnedByList(UltraGridRow row) {
      return row.Cells[ownerColumn].Text == Owner.ToString();
    }

    #endregion

    #endregion



    #region Row and Cell Activation Methods (Including Edit Mode)

    #region Row and Cell Activation Methods - Implementation Code - Not To Be Edited

    /// <summary>
    /// Moves editing to the same column of the next visible row, as EditCellInRow does it; nothing
    /// happens at the last row.
    /// </summary>
    public void EditBelowCell() {
      UltraGridRow row =
        grid.GetNextVisibleRow(grid.ActiveRow);
      if (row != null) {
        EditCellInRow(row);
      }
    }

    public void EditAboveCell() {
      UltraGridRow row =
        grid.GetPreviousVisibleRow(grid.ActiveRow);
      if (row != null) {
        EditCellInRow(row);
      }
    }

    /// <summary>
    /// The active cell's column is captured before row.Activate, because activating the row changes
    /// the active cell. If no cell was active, the row is only activated.
    /// </summary>
    public void EditCellInRow(UltraGridRow row) {
      if (row == null) {
        return;
      }

      UltraGridCell checkCell = grid.ActiveCell;
      row.Activate();
      if (checkCell != null) {
        string columnKey = checkCell.Column.Key;
        UltraGridCell tempCell = row.Cells[columnKey];
        tempCell.Activate();

        EditActiveCell();
      }
    }

    #endregion



    #region Edit Mode and Data-Overwriting Prevention Methods

    #region Edit Mode and Data-Overwriting Prevention - Implementation Code - Not To Be Edited

    /// <summary>
    /// Starting any edit blocks syncing at once and cancels a pending re-enable.
    /// </summary>
    private void OnEnterEditMode() {
      allowSyncTimer.Stop();
      allowSync = false;
    }

    /// <summary>
    /// Sync stays blocked after an edit ends. The timer, which re-enables it, starts only if
    /// nothing else still counts as editing.
    /// </summary>
    private void OnExitEditMode() {
      allowSync = false;
      if (!IsInEditMode) {
        allowSyncTimer.Start();
      }
    }

    /// <summary>
    /// True while a grid cell is in edit mode, the team editor is open, the due-date dropdown is
    /// down, or any of the three popup menus is open.
    /// </summary>
    public bool IsInEditMode {
      get {
        if ((grid.ActiveCell == null || !grid.ActiveCell.IsInEditMode) &&
          !teamEditorContainer.IsOpen && (dueDateEditor == null ||
          !dueDateEditor.IsDroppedDown) &&
          !((PopupMenuTool) activitiesListToolbarsManager.Tools["RowContextMenu"]).IsOpen &&
          !((PopupMenuTool) activitiesListToolbarsManager.Tools["ImportanceSelector"]).IsOpen &&
          !((PopupMenuTool) activitiesListToolbarsManager.Tools["StatusSelector"]).IsOpen
          ) {
          return false;
        } else {
          return true;
        }
      }
    }

    /// <summary>
    /// One full timer interval with no editing re-enables syncing, and the timer stops so it fires
    /// only once per start.
    /// </summary>
    private void allowSyncTimer_Tick(object sender, System.EventArgs e) {
      allowSyncTimer.Stop();
      allowSync = true;
    }

    /// <summary>
    /// A blocked sync is cancelled, and the timer is started if the list is idle and the timer
    /// isn't already running. An allowed sync arriving during an edit is cancelled and blocks
    /// syncing again.
    /// </summary>
    private void Communicator_BeforeSync(object sender,
      Communicator.BeforeSyncEventArgs e) {

      if (!allowSync) {
        e.Cancel = true;
        if (!IsInEditMode && !allowSyncTimer.Enabled) {
          allowSyncTimer.Start();
        }
      } else {
        if (IsInEditMode) {
          allowSyncTimer.Stop();
          allowSync = false;
          e.Cancel = true;
        }
      }
    }

    #endregion

    #endregion

    #endregion



    #region Searching and Replacing Methods

    #region Searching and Replacing - Implementation Code - Not To Be Edited

    /// <summary>
    /// Matching is case-insensitive only because the cell text is lowered here; searchString must
    /// already be lowercase, as Find supplies it. The name, comment and where-with cells are
    /// checked in that order.
    /// </summary>
    public bool MatchText(UltraGridRow row, string searchString) {
      if (row == null) {
        return false;
      }

      string text = row.Cells[nameColumn].Text.ToLower();
      if (text.IndexOf(searchString) != -1) {
        return true;
      }

      text = row.Cells[App.Controller.Activities.CommentColumn.ColumnName].Text.ToLower();
      if (text.IndexOf(searchString) != -1) {
        return true;
      }

      text = row.Cells[App.Controller.Activities.WhereWithColumn.ColumnName].Text.ToLower();
      if (text.IndexOf(searchString) != -1) {
        return true;
      }

      return false;
    }

    /// <summary>
    /// Searches cyclically, starting just after the active row and wrapping to the start. The
    /// active row itself is checked last, and rows not owned by this list are skipped.
    /// </summary>
    public void Find(string rawSearchString) {
      // With at most one filtered-in row, there is nothing else to move to.
      if (grid.Rows.FilteredInRowCount <= 1) {
        return; // Should have worked by now in this case
      }

      // We need the flattened out collection:
      UltraGridRow[] rows = grid.Rows.GetFilteredInNonGroupByRows();

      int lastRow;
      if (grid.ActiveRow == null || grid.ActiveRow.IsFilteredOut) {
        // This signifies an (semi-serious) error condition,
        // but we needn't worry about it here.
        lastRow = 0;
      } else {
        int index = Util.ArrayFind(rows, grid.ActiveRow);

        if (index < 0) {
          return; // Something is very wrong here.
        }

        lastRow = index + 1;
        if (lastRow == rows.Length) {
          lastRow = 0;
        }
      }

      bool done = false;
      int i = lastRow;
      string searchString = rawSearchString.Trim().ToLower();
      // The loop covers every row exactly once. With 5 rows and the active row at index 3, lastRow
      // is 4 and the loop checks 4, 0, 1, 2, 3, then stops when i wraps back to 4 with done set.
      while (!done || i != lastRow) {
        UltraGridRow row = (UltraGridRow) rows[i];
        if (IsOwnedByList(row) && MatchText(row, searchString)) {
          row.Activate();
          grid.ActiveRowScrollRegion.ScrollRowIntoView(row);
          return;
        }
        i++;
        if (i == rows.Length) {
          i = 0;
          done = true;
        }
      }


      string message = String.Format("'{0}' not found in the currently-viewed " +
        "list of activities. You might also try removing any filters on " +
        "this list.", rawSearchString.Trim());
      MessageBox.Show(this, message, "Text Not Found", MessageBoxButtons.OK,
        MessageBoxIcon.Information);

    }

    public void ActivateFind() {
      MessageBox.Show("TBD: need to research focus options on tools");
    }

    #endregion

    #endregion


    /// <summary>
    /// Disposes the designer's component container only on explicit disposal, then lets the base
    /// control clean up.
    /// </summary>
    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

  }
}
