using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;

using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;
using ColumnStyle = Infragistics.Win.UltraWinGrid.ColumnStyle;
using ColumnHeader = Infragistics.Win.UltraWinGrid.ColumnHeader;

namespace Solnotec
{
	public partial class ActivitiesList : System.Windows.Forms.UserControl, IActivitiesFilterable, ISubscriber
    {
		internal void ShowTeamEditorDropdown(UltraGridCell cell)
		{
			Controller.InheritedActivity activity = RowToActivity(cell.Row);
			if (!Util.IsRowThere(activity) || !Util.IsRowThere(activity.MyCopy) || activity.MyCopy.Tentative)
				return;

			OnEnterEditMode();
			
			if (cell.Row.Activated)
			{
				if (cell.IsInEditMode)
				{
					// While the team cell is already editing, the dropdown starts from the
					// contacts typed in TeamEditBox, so unsaved entries carry over.
					dropdownTeamEditor.Init(this.TeamEditBox.GetContactsInRoles(true, true), activity);
				}
				else
				{
					// TeamEditBox is filled from the activity before Init reads it, so these two
					// calls must stay in this order.
					PopulateETEBWithTeam(this.TeamEditBox, activity);
					dropdownTeamEditor.Init(activity, this.TeamEditBox);
				}
			}
			else
			{
				cell.Activate();
				PopulateETEBWithTeam(this.TeamEditBox, activity);
				dropdownTeamEditor.Init(activity, this.TeamEditBox);
			}
			// The popup opens at the cell's lower-left corner.
			activitiesListToolbarsManager.ShowPopup("TeamEditorPCC", GetLowerLeft(cell));
		}

		internal void ShowSharing(Controller.InheritedActivity activity)
		{
			UltraGridRow row = ActivityToRow(activity);
			if (row != null && !activity.Tentative)
			{
				// The team column is shown first so its cell can become active and enter edit
				// mode.
				if (teamColumn.Hidden)
					teamColumn.Hidden = false;
				grid.ActiveCell = row.Cells[teamColumn];
				grid.PerformAction(UltraGridAction.EnterEditMode);
				ShowTeamEditorDropdown(row.Cells[teamColumn]);
			}
		}


		/// <summary>
		/// In separate select-and-edit mode, or on the name column under SSAENameADCOthers, the
		/// first click on a cell only records it. A second click on the same cell enters edit mode.
		/// All other modes enter edit mode at once.
		/// </summary>
		private void ProcessTextCellClick(UltraGridCell cell)
		{
			if ( ( (textCellAction == TextCellActions.SeparateSelectAndEdit)
				|| ((textCellAction == TextCellActions.SSAENameADCOthers) && (cell.Column == nameColumn)) )
				&& ((previouslySelectedCell == null) || (previouslySelectedCell != cell)) )
			{
				previouslySelectedCell = cell;
			}
			else
			{
				grid.PerformAction(UltraGridAction.EnterEditMode);
			}

			// start timer
			if ( (textCellAction == TextCellActions.AutoDoubleClick)
				|| ((textCellAction == TextCellActions.SSAENameADCOthers) && (cell.Column != nameColumn)))
			{
				textCellDoubleClickTimer.Start();
			}
		}


		/// <summary>
		/// The timer runs once; its first tick stops it.
		/// </summary>
		private void textCellDoubleClickTimer_Tick(object sender, System.EventArgs e)
		{
			textCellDoubleClickTimer.Stop();
		}


		
		private void grid_ControlAdded(object sender, System.Windows.Forms.ControlEventArgs e)
		{
			if (e.Control is EmbeddableTextBoxWithUIPermissions)
			{
				EmbeddableTextBoxWithUIPermissions editor = e.Control as EmbeddableTextBoxWithUIPermissions;
				editor.Click += new EventHandler(cellControl_Click);
			}
		}

		private void cellControl_Click(object sender, EventArgs e)
		{
		}

		private void grid_ControlRemoved(object sender, System.Windows.Forms.ControlEventArgs e)
		{
			if (e.Control is EmbeddableTextBoxWithUIPermissions)
			{
				EmbeddableTextBoxWithUIPermissions editor = e.Control as EmbeddableTextBoxWithUIPermissions;
				// A new delegate with the same target and method compares equal, so this detaches
				// the handler attached in grid_ControlAdded.
				editor.Click -= new EventHandler(cellControl_Click);
			}
		}


		private void grid_DoubleClick(object sender, System.EventArgs e)
		{
			// Only a left-button double-click counts, and the cell is found at the mouse-down
			// point, not the current pointer.
			if (mouseDownButton != System.Windows.Forms.MouseButtons.Left)
				return;
			UltraGridCell selectedCell = grid.PointToCell(mouseDownPosition);
			if ((selectedCell != null) && (selectedCell.Column == onMyPlateColumn))
			{
				Controller.InheritedActivity selectedActivity = RowToActivity(selectedCell.Row);
				if (Util.IsRowThere(selectedActivity))
				{
					App.MainForm.ShowSnoozeDialog(selectedActivity, lastSnoozeTime);
				}
			}
		}

		/// <summary>
		/// Left/right belong to the grid unless a cell is editing, because text editors move the
		/// caret with them. A date editor gives them back only while its dropdown is closed.
		/// </summary>
		private bool AllowLeftRightArrowNavigation()
		{
			// if no active cell (such as in PrefilledRow), allow control to handle keypress.
			if (grid.ActiveCell == null)
				return true;

			UltraGridCell activeCell = grid.ActiveCell;
			// if editor does not consume arrow keypress, allow control to handle keypress.
			if (!activeCell.IsInEditMode)
				return true;

			// if editor is DateTimeEditor and is not dropped down, allow control to handle keypress.
			if ((activeCell.EditorResolved is DateTimeEditor) && !((DateTimeEditor)activeCell.EditorResolved).IsDroppedDown)
				return true;

			return false;
		}

		/// <summary>
		/// Text editors do not use up/down, so the grid keeps them while editing. Only an open date
		/// dropdown takes them.
		/// </summary>
		private bool AllowUpDownArrowNavigation()
		{
			// if no active cell (such as in PrefilledRow), allow control to handle keypress.
			if (grid.ActiveCell == null)
				return true;
			UltraGridCell activeCell = grid.ActiveCell;
			// if editor does not consume arrow keypress, allow control to handle keypress.
			if (!activeCell.IsInEditMode)
				return true;
			
			// if editor is DateTimeEditor and is in DropDown mode, NOT allow control to handle keypress.
			if ((activeCell.EditorResolved is DateTimeEditor) && ((DateTimeEditor)activeCell.EditorResolved).IsDroppedDown)
				return false;

			return true;
		}



		private bool AllowLeftRightArrowActivityRedepthing()
		{
			// left and right arrow refers to promote and demote activities. None other than in Tree View.
			if (!AllowLeftRightArrowNavigation())
				return false;

			if (ViewType != ViewTypes.Tree)
				return false;

			return true;
		}

		/// <summary>
		/// Moving rows up or down is allowed whenever no cell is editing, including when no cell is
		/// active.
		/// </summary>
		private bool AllowUpDownArrowActivityRepositioning()
		{
			// up and down arrow refers to position activities vertically.
			if (grid.ActiveCell == null)
				return true;
			UltraGridCell activeCell = grid.ActiveCell;
			// if editor does not consume arrow keypress, allow control to handle keypress.
			if (!activeCell.IsInEditMode)
				return true;

			return false;
		}

		private void grid_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch(e.KeyCode)
			{
				case Keys.Enter:
					// Enter acts only on the user's own rows. On a tentative row it is swallowed
					// and nothing else happens.
					if (grid.ActiveCell == null) return;
					string activeFieldName = grid.ActiveCell.Column.Key;
					Controller.InheritedActivity enterActivity = RowToActivity(grid.ActiveRow);
					if (!enterActivity.Mine)
						return;
					if (enterActivity.Tentative)
					{
						e.Handled = true;
						return;
					}
					// Ctrl+Shift+Enter matches neither branch and falls through to plain Enter
					// handling.
					if ( (e.Control == true) && (e.Shift == false))
					{
						// When holding CTRL and pressing ENTER keys, inserts a new activity below
						// that is a child of the current activity
						e.Handled = true;
						AddNew(enterActivity, Controller.RelativeActivityRelations.AsLastChild);
					}
					else if ( (e.Control == false) && (e.Shift == true))
					{
						// When holding SHIFT and pressing ENTER keys, inserts a new activity below,
						// that is a sibling of the current activity
						e.Handled = true;
						AddNew(enterActivity, Controller.RelativeActivityRelations.AsNextPeer);
					}
					else
					{
						// holding none of CTRL, SHIFT, and pressing ENTER keys, and 
						// when in edit mode, exit edit mode
						// else if in non-edit mode, enter edit mode
						switch (activeFieldName)
						{
							case "Name":
								e.Handled = true;
								if (grid.ActiveCell.IsInEditMode)
									grid.PerformAction(UltraGridAction.ExitEditMode);
								else
									grid.PerformAction(UltraGridAction.EnterEditMode);
								break;

							case "WhereWith":
								e.Handled = true;
								grid.PerformAction(UltraGridAction.ExitEditMode);
								break;

							case "Team":
								e.Handled = true;
								grid.PerformAction(UltraGridAction.ExitEditMode);
								break;

							case "Comment":
								// The original comment is read before ExitEditMode commits the
								// edit, so the comparison below sees the new value. Enter is only
								// consumed when the text changed; otherwise the grid handles it.
								string originalComment = RowToActivity(grid.ActiveRow).Comment;
								grid.PerformAction(UltraGridAction.ExitEditMode);
								if (originalComment != grid.ActiveCell.Value.ToString())
								{
									// exited comment edit mode with changes in the field, 
									e.Handled = true;
									NewComment(RowToActivity(grid.ActiveRow));
								}
								break;

							case "DueDate":
								if ((dueDateEditor != null) && (dueDateEditor.IsInEditMode))
								{
									// was in edit mode
									e.Handled = true;
									grid.PerformAction(UltraGridAction.ExitEditMode);
								}
								else
								{
									if (!enterActivity.Mine)
										break;
									// was in non-edit mode
									ProcessDueDateClick(grid.ActiveCell);
									e.Handled = true;
								}
								break;

							default:
								if (grid.ActiveCell.StyleResolved == ColumnStyle.Button)
								{
									// button cell
									ProcessCellButtonClick(grid.ActiveCell, enterActivity);
									e.Handled = true;
								}
								break;
						}
					}
					break;

				case Keys.Delete:
				case Keys.Back:
					// With the due date editor open, Delete or Backspace clears the date and
					// leaves edit mode.
					if ((dueDateEditor != null) && (dueDateEditor.IsInEditMode))
					{
						e.Handled = true;
						// the following lines remove text entered by user via keyboard
						dueDateEditor.Value = DBNull.Value;
						dueDateEditor.Value = DBNull.Value;

						grid.PerformAction(UltraGridAction.ExitEditMode);
					}
					else
					{
						// Otherwise the active row is deleted only when no cell is editing, so the
						// keys still erase text inside an editor.
						if ( (grid.ActiveRow != null) && 
							((grid.ActiveCell == null) || !grid.ActiveCell.IsInEditMode) )
						{
							e.Handled = true;
							Controller.InheritedActivity delActivity = RowToActivity(grid.ActiveRow);
							HandleDelete(delActivity);
						}
					}
					break;
		
				case Keys.Escape:
					if (escToDelete)
					{
						e.Handled = true;
						escToDelete = false;
						grid.PerformAction(UltraGridAction.ExitEditMode);
						Controller.InheritedActivity escActivity = RowToActivity(grid.ActiveRow);
						if (!Util.IsRowThere(escActivity))
							break;
						// Subactivities are relinked to the parent instead of being deleted with
						// the row.
						escActivity.Delete(Controller.DeleteActivitySubactivitiesModes.LinkSubactivitiesToParent);
					}
					break;



				case Keys.Down:
					if ((e.Control || e.Shift) && AllowUpDownArrowActivityRepositioning()) 
					{
						e.Handled = true;
						// The row is captured before the move so the same row can be shown and
						// activated afterwards.
						UltraGridRow activeRow = grid.ActiveRow;
						MoveDown(activeRow);
						EnsureShowAndActivate(activeRow);
					}
					else if (AllowUpDownArrowNavigation())
					{
						e.Handled = true;
						EditBelowCell();
					}
					break;

				case Keys.Up:
					if ((e.Control || e.Shift) && AllowUpDownArrowActivityRepositioning()) 
					{
						e.Handled = true;
						UltraGridRow activeRow = grid.ActiveRow;
						MoveUp(activeRow);
						EnsureShowAndActivate(activeRow);
					}
					else if (AllowUpDownArrowNavigation())
					{
						e.Handled = true;
						EditAboveCell();
					}
					break;
				case Keys.Left:
					if ((e.Control || e.Shift) && AllowLeftRightArrowActivityRedepthing())
					{
						e.Handled = true;
						UltraGridRow activeRow = grid.ActiveRow;
						Promote(activeRow);
						EnsureShowAndActivate(activeRow);
					}
					else if (AllowLeftRightArrowNavigation())
					{
						e.Handled = true;
						// With no active cell, left steps to the first cell of the previous row.
						if (grid.ActiveCell == null)
						{
							if (grid.ActiveRow != null)
							{
								grid.PerformAction(UltraGridAction.PrevRow);
								grid.PerformAction(UltraGridAction.FirstCellInRow);
							}
						}
						else
						{
							grid.PerformAction(UltraGridAction.PrevCellByTab);
						}
						EditActiveCell();
					}
					break;
				case Keys.Right:
					if ((e.Control || e.Shift) && AllowLeftRightArrowActivityRedepthing())
					{
						e.Handled = true;
						UltraGridRow activeRow = grid.ActiveRow;
						Demote(activeRow);
						EnsureShowAndActivate(activeRow);
					}
					else if (AllowLeftRightArrowNavigation())
					{
						e.Handled = true;
						// With no active cell, right steps to the first cell of the next row.
						if (grid.ActiveCell == null)
						{
							if (grid.ActiveRow != null)
							{
								grid.PerformAction(UltraGridAction.NextRow);
								grid.PerformAction(UltraGridAction.FirstCellInRow);
							}
						}
						else
						{
							grid.PerformAction(UltraGridAction.NextCellByTab);
						}
						EditActiveCell();
					}
					break;
				case	Keys.Space:
					// space bar should press the cell button
					if (grid.ActiveCell == null)
						break;
					Controller.InheritedActivity spaceActivity = RowToActivity(grid.ActiveRow);
					// Space follows the same ownership and tentative rules as Enter and presses
					// only button cells.
					if (!spaceActivity.Mine)
						return;
					if (spaceActivity.Tentative)
					{
						e.Handled = true;
						return;
					}
					if (grid.ActiveCell.StyleResolved == ColumnStyle.Button)
					{
						ProcessCellButtonClick(grid.ActiveCell, spaceActivity);
						e.Handled = true;
					}
					break;
				case Keys.Tab:
					// pick the highlighted tip of the team edit box
					if (this.TeamEditBox.TipsDroppedDown)
					{
						this.TeamEditBox.SelectTip();
						e.Handled = true;
					}
					break;
			}
			return;
		}


		private void Activities_ColumnChanged(object sender, System.Data.DataColumnChangeEventArgs e)
		{
			Controller.InheritedActivity activity = (Controller.InheritedActivity)e.Row;
			UltraGridRow row = ActivityToRow(activity);
			// Activities not shown in this grid are ignored.
			if (row == null)
				return; // bailout!
			UltraGridCell rowUpdateTriggerCell = null;
			switch (e.Column.ColumnName)
			{
				case "Importance":
					rowUpdateTriggerCell = row.Cells[importanceColumn];
					// cell value is handled by the grid automatically
					rowUpdateTriggerCell.ButtonAppearance = grid.DisplayLayout.Appearances["importance"+activity.Importance];
					break;

				case "OnMyPlate":
				case "OnMyPlateDate":
					rowUpdateTriggerCell = row.Cells[onMyPlateColumn];
					// cell value is handled by the grid automatically
					rowUpdateTriggerCell.ButtonAppearance = GetOnMyPlateAppearance(activity);
					break;

				case "DueDate":
					rowUpdateTriggerCell = row.Cells[dueDateColumn];
					// cell value is handled by the grid automatically
					break;

				case "Owner":
				case "Tentative":
					// need to update row activation when changing owner (from Tentative to Me)
					SetRowActivation(row);
					break;

				case "OwnerRole":
					// Shared activities also get their team cell refreshed by the share-table
					// handlers below.
					if (!activity.IsShared())
					{
						SetTeamCell(activity, row.Cells[teamColumn]);
					}
					break;

			}
			if (rowUpdateTriggerCell != null)
			{
				// The refresh happens only for a row that has a UI element, that is, one currently
				// drawn.
				RowUIElement rowUIElement = (RowUIElement) row.GetUIElement();
				if (rowUIElement != null)
				{
					// This causes the row to update immediately.
					grid.DisplayLayout.RefreshFilters();
				}
			}
		}

		private void Activities_ActivityAdded(object sender, DataRowChangeEventArgs e)
		{
			UltraGridRow row = ActivityToRow(e.Row as Controller.InheritedActivity);
			if (row != null)
				InitializeRow(row, false);
		}

		private void grid_BeforeSelectChange(object sender, Infragistics.Win.UltraWinGrid.BeforeSelectChangeEventArgs e)
		{
		}

		private void grid_AfterSelectChange(object sender, Infragistics.Win.UltraWinGrid.AfterSelectChangeEventArgs e)
		{
			Trace.WriteLineIf(App.TraceSwitch.TraceVerbose, "Enter: grid_AfterSelectChange", "TRACE");
			OnActivitySelected();
		}

		private void grid_BeforeRowActivate(object sender, Infragistics.Win.UltraWinGrid.RowEventArgs e)
		{
			Controller.InheritedActivity activity = RowToActivity(e.Row);
			
			if (Util.IsRowThere(activity))
			{
				// Before one of the user's own shared rows becomes active, its own share is
				// checked for.
				if (activity.Mine && activity.IsShared())
				{
					activity.CheckForMissingMyShare();
				}
			}
		}

		private void grid_BeforeRowDeactivate(object sender, System.ComponentModel.CancelEventArgs e)
		{
		}

		private void grid_AfterRowActivate(object sender, System.EventArgs e)
		{
			Trace.WriteLineIf(App.TraceSwitch.TraceVerbose, "Enter: grid_AfterRowActivate", "TRACE");

		  	// The active row is kept selected, which in turn raises grid_AfterSelectChange.
		  	if ((grid.ActiveRow != null) && !grid.ActiveRow.Selected)
				grid.ActiveRow.Selected = true;
		}

		private void Communicator_ActivitiesForeignAdded(object sender, ActivitiesForeignAddedEventArgs e)
		{
			if (Util.IsRowThere(e.ForeignActivity))
			{
				if (!IsInContactsDropList(e.ForeignActivity.Owner))
				{
					PopulateContactsDropList();
				}
				SetMyTheirsButtons(true);
			}
		}

		private void ActivitiesShares_RowChanged(object sender, DataRowChangeEventArgs e)
		{
			// Deletions are skipped here because ActivitiesShares_RowDeleted handles them.
			if ( (e.Action != DataRowAction.Delete) && Util.IsRowThere(e.Row) )
			{
				Controller.InheritedActivitiesShare share = e.Row as Controller.InheritedActivitiesShare;
				if (share == null)
					return; // bailout!
				Controller.InheritedActivity activity = App.Controller.Activities.FindByActivityBaseIdOwner(share.ActivityBaseId, owner);
				SetTeamCell(activity);
			}
		}

		private void ActivitiesShares_RowDeleted(object sender, DataRowChangeEventArgs e)
		{
			if (e.Row.HasVersion(DataRowVersion.Original))
			{
				// A deleted DataRow has no Current version to read, so the share's activity id is
				// taken from its Original version. Rows with no Original version, such as ones
				// added and removed before acceptance, are skipped.
				int activityBaseId = (int)e.Row["ActivityBaseId", DataRowVersion.Original];
				Controller.InheritedActivity activity = App.Controller.Activities.FindByActivityBaseIdOwner(activityBaseId, owner);
				SetTeamCell(activity);
			}
		}

		private void grid_BeforeCellActivate(object sender, Infragistics.Win.UltraWinGrid.CancelableCellEventArgs e)
		{
			Trace.WriteLineIf(App.TraceSwitch.TraceVerbose, "Enter: grid_BeforeCellActivate", "TRACE");
			UltraGridCell activatedCell = e.Cell;
			// Don't allow activation of a tentative row's cell.
			if (GetTentative(activatedCell.Row))
			{
				e.Cancel = true;
				return;
			}

			if (activatedCell.Column.Key == "WhereWith")
			{
				// When in edit mode, valuelist behavior does not match editor control.
				// (down arrow no drop-down). Also setting it before the activation is
				// too soon and doesn't work. So setting it here.
				ValueListsCollection valueLists = grid.DisplayLayout.ValueLists;
				// The value list is rebuilt on every activation so it holds the current distinct
				// WhereWith values.
				Util.CreateDistinctValueList(
					grid.DisplayLayout.ValueLists, (DataTable)App.Controller.Activities, "WhereWith", false);
				((UltraGridColumn)activatedCell.Column).ValueList = valueLists["WhereWith"];
			}
		}

		private void grid_AfterPerformAction(object sender, Infragistics.Win.UltraWinGrid.AfterUltraGridPerformActionEventArgs e)
		{
			switch (e.UltraGridAction)
			{
				case UltraGridAction.NextCellByTab:
				case UltraGridAction.PrevCellByTab:
					EditActiveCell();
					break;
			}
		}

		private void EditActiveCell()
		{
			// If cell activated and not in edit mode, enter edit mode automatically since cell is selected for keyboard editing
			UltraGridCell activeCell = grid.ActiveCell;
			if (activeCell == null)
				return;
			// Date cells and select-then-edit text cells are not put into edit mode by keyboard
			// navigation.
			bool isDueDateCell = activeCell.EditorResolved is DateTimeEditor;
			bool isTextCellWithSeparateSelectAndEdit = (textCellAction == TextCellActions.SeparateSelectAndEdit)
				|| ( (textCellAction == TextCellActions.SSAENameADCOthers) && (activeCell.Column == nameColumn) );

			// When keyboard user navigates using arrow keys from or to the grid, the cell automatically is activated, 
			// but the cell is not in edit mode. In these cases, we arrange to put the cell in edit mode.
			if ( (!activeCell.IsInEditMode) 
				&& (activeCell.CanEnterEditMode)
				&& !isDueDateCell   // don't enter edit mode if not already in edit mode
				&& !isTextCellWithSeparateSelectAndEdit)  // don't enter edit mode if not already in edit mode
			{
				grid.PerformAction(UltraGridAction.EnterEditMode);
			}
			else if ( (activeCell.IsInEditMode) 
				&& isDueDateCell)
			{
				// the due date cell leaves edit mode when navigated away from
				grid.PerformAction(UltraGridAction.ExitEditMode);
			}
		}

		private void grid_AfterEnterEditMode(object sender, System.EventArgs e)
		{
			OnEnterEditMode();
			UltraGridCell activeCell = grid.ActiveCell;
			// Selection is adjusted only for editable text-style cells.
			if ( (activeCell == null) || !activeCell.IsInEditMode  || (activeCell.StyleResolved != ColumnStyle.Edit) 
				|| (activeCell.Activation != Activation.AllowEdit))
				return;
			switch(activeCell.Column.Key)
			{
				// When a user tabs into the comment column, entire string is highlighted
				case "Comment":
					activeCell.SelectAll();
					break;

				case "DueDate":
					activeCell.SelStart = 0;
					break;

				default:
					if ( (activeCell.EditorResolved != null) 
						&& activeCell.EditorResolved.SupportsSelectableText 
						&& activeCell.EditorResolved.IsInEditMode)
					{
						// Cell's text with the caret at the end.
						activeCell.SelStart = activeCell.Text.Length;
					}
					break;
			}
		}

		/// <summary>
		/// Each committed field change is logged as one container entry holding one field entry:
		/// open, add, close. Team changes are not logged here. An invalid editor value cancels the
		/// exit, so the cell stays in edit mode and nothing is logged. The old value comes from the
		/// cell, the new one from the editor, and nulls become "".
		/// </summary>
		private void grid_BeforeExitEditMode(object sender, Infragistics.Win.UltraWinGrid.BeforeExitEditModeEventArgs e)
		{
			UltraGridCell cell = grid.ActiveCell;
			if (cell.Column == teamColumn)
				return;
			Controller.InheritedActivity activity = RowToActivity(cell.Row);
			if ((cell != null) && cell.DataChanged && (activity != null))
			{
				if (!cell.EditorResolved.IsValid)
				{
					e.Cancel = true;
					return;
				}
				string originalValue = (cell.Value == null) ? "" : cell.Value.ToString();
				string changedValue = (cell.EditorResolved == null)|| (cell.EditorResolved.Value == null)
					? "" : cell.EditorResolved.Value.ToString();
				string fieldName = cell.Column.Key;

				AppLog.OpenContainerEntry(AppLog.ObjectTypes.Activity, activity.Id, 
					AppLog.UserActions.ChangeActivity, activity.Owner, null,
					String.Format("Changed {0} on activity #{1} ('{2}')", fieldName, activity.LocalId, activity.Name));
				AppLog.AddFieldEntry(activity.Id, fieldName, originalValue, changedValue);
				AppLog.CloseContainerEntry();
			}
		}

		private void grid_AfterExitEditMode(object sender, System.EventArgs e)
		{
			escToDelete = false;
			OnExitEditMode();
		}

		private void dueDateEditor_AfterCloseUp(object sender, System.EventArgs e)
		{
			dueDateEditor.ExitEditMode(false, true);
			OnExitEditMode();
		}

		private void grid_AfterColPosChanged(object sender, Infragistics.Win.UltraWinGrid.AfterColPosChangedEventArgs e)
		{
			// Reentrancy guard: GrabUserColumns does not run again while it is already running.
			if (userColumnEventHandled)
				return;
			userColumnEventHandled = true;
			GrabUserColumns();
			userColumnEventHandled = false;
		}

		private void Settings_SettingsChanged(Settings.SettingsChangedEventArgs args)
		{
			if (args.IsSettingChanged("UserPreference.NameColumnAutoEdit"))
				textCellAction = App.Preferences.NameColumnAutoEdit ? TextCellActions.AutoDoubleClick : TextCellActions.SeparateSelectAndEdit;
		}

		private void MainForm_ExitActivityEditingEvent(object sender, System.EventArgs e)
		{
			grid.PerformAction(UltraGridAction.ExitEditMode);
		}

		private void MainForm_ForceAllowSyncEvent(object sender, System.EventArgs e)
		{
			// A forced sync stops the wait timer and allows sync at once.
			allowSyncTimer.Stop();
			allowSync = true;
		}

		private void activitiesListToolbarsManager_BeforeToolDropdown(object sender, Infragistics.Win.UltraWinToolbars.BeforeToolDropdownEventArgs e)
		{
			if (e.Tool.Key == "RowContextMenu") 
			{
				// The menu depends on where the mouse went down: headers and data rows get their
				// own items, and anywhere else the menu is cancelled.
				ColumnHeader header = grid.PointToColumnHeader(mouseDownPosition);
				UltraGridRow mouseDownRow = grid.PointToRow(mouseDownPosition);
				if (header != null)
				{
					SetContextMenuToHeader(header);
				}
				else if ((mouseDownRow != null) && (mouseDownRow.IsDataRow))
				{
					SetContextMenuToRow(mouseDownRow);
				}
				else
				{
					e.Cancel = true;
				}
			}
			// Any dropdown that still opens puts the control into its editing state.
			if (!e.Cancel)
			{
				OnEnterEditMode();
			}
		}

		private void SetContextMenuToHeader(ColumnHeader header)
		{
			PopupMenuTool popupMenuTool = activitiesListToolbarsManager.Tools["RowContextMenu"] as PopupMenuTool;
			popupMenuTool.Tag = header;
			foreach (ToolBase tool in popupMenuTool.Tools)
				tool.SharedProps.Visible = (tool.Key.IndexOf("Header_") == 0);
		}
	}
}
