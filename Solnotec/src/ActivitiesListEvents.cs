/*
 * Handles drag-and-drop, tooltips and mouse clicks for the activities grid. DragEnter saves the
 * grid's settings. DragOver sets the drop effect, draws the drop highlight through drawFilter,
 * auto-scrolls, and arms autoNodeExpandTimer to expand the row under the cursor. DragDrop reads
 * drawFilter.DropLinePosition to choose where the item lands, then moves it or creates an activity
 * from it. DragLeave, an Escape press and a non-activity drop restore the saved settings.
 * MouseDown stores the screen position and button that grid_Click later uses to route a click to
 * an editor, a popup or filtering, while the MouseEnter and MouseLeave element handlers switch
 * three tooltips on and off.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization.Formatters.Soap;
using System.Text;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;
namespace Solnotec
{
	public partial class ActivitiesList : System.Windows.Forms.UserControl, IActivitiesFilterable, ISubscriber
	{
		/// <summary>
		/// Runs repeatedly while something is dragged over the grid. It decides the drop effect,
		/// updates the drop highlight, and then does one of four things: scrolls, scrolls by the
		/// scrollbar, arms the auto-expand timer, or disarms it.
		/// </summary>
		private void grid_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{
			System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceVerbose, "DragOver called " + this.grid.Rows.Count.ToString(), "TRACE");
			//Note e.X and e.Y are screen coordinates apparently.
			System.Drawing.Point screenPoint = new Point(e.X, e.Y);
			// The client point drives the dragged-row preview and the highlight position. Row
			// lookups below take the screen point.
			System.Drawing.Point clientPoint = grid.PointToClient(screenPoint);
			// Only activity drags move the in-grid dragged-row preview. Emails and other data only
			// get a highlight.
			if (ClipboardUtil.HasActivity(e.Data))
			{
				this.grid.IsDragging = true;
				this.grid.MoveDraggedRow(clientPoint);
			}
			Infragistics.Win.UltraWinGrid.UltraGridRow row = grid.PointToRow(screenPoint);
			// A null activity means the cursor is over empty space or a non-data row. There,
			// emails get Link so that DragDrop can still create a new activity from them.
			Controller.InheritedActivity activity = RowToActivity(row);
			if (activity == null)
			{
				if (ClipboardUtil.HasEmails(e.Data) || ClipboardUtil.HasEmailRows(e.Data))
					e.Effect = System.Windows.Forms.DragDropEffects.Link;
				else
					e.Effect = System.Windows.Forms.DragDropEffects.None;
				this.drawFilter.ClearDropHighlight();
			}
			else
			{
				// The target activity decides from the data whether it accepts the drop. A result
				// of None hides the highlight.
				e.Effect = activity.GetDropEffect(e.Data);
				if (e.Effect != System.Windows.Forms.DragDropEffects.None)
				{
					// In tree view, activity and email drops can land between rows, so drawFilter
					// also offers the above and below positions that DragDrop reads back.
					bool dropOnRowAsPeer = this.ViewType == ViewTypes.Tree
						&& (ClipboardUtil.HasActivity(e.Data) || ClipboardUtil.HasEmailData(e.Data));
					this.drawFilter.SetDropHighlightRow(row, clientPoint, dropOnRowAsPeer);
				}
				else
				{
					this.drawFilter.ClearDropHighlight();
				}
			}
			// if we are near the edge, start possible auto scroll
			if (IsInTopAutoScrollRegion(screenPoint))
				AutoScrollUp();
			else if (IsInBottomAutoScrollRegion(screenPoint))
				AutoScrollDown();
			else if (IsInVerticalScrollbar(screenPoint))
				AutoScrollByVerticalScrollbar(screenPoint);
			else
			{
				// Auto-expand is only considered when the cursor is outside every scroll region,
				// so scrolling and expanding never start together.
				Infragistics.Win.UltraWinGrid.UltraGridRow expansionIndicatorRow;
				expansionIndicatorRow = GetExpansionIndicator(screenPoint);
				// if the row has children and is collapsed, start a timer to auto expand
				if (expansionIndicatorRow != null)
				{
					ExpansionStates expansionState;
					expansionState = GetExpansionState(expansionIndicatorRow);
					// Collapsed and Partial rows arm the timer. An already expanded row disarms
					// it, so the tick does nothing.
					if (expansionState == ExpansionStates.Collapsed
						|| expansionState == ExpansionStates.Partial)
					{
						this.autoNodeExpandRow = expansionIndicatorRow;
						this.autoNodeExpandTimer.Start();
					}
					else
						this.autoNodeExpandRow = null;
					// Returns so the disarm below does not undo the row just armed.
					return;
				}
				// The cursor is off any expansion indicator, so a pending tick finds no row and
				// does nothing.
				this.autoNodeExpandRow = null;
			}
		}

		/// <summary>
		/// A one-shot timer tick. It stops itself and expands the armed row only if the mouse is
		/// still over that same row's expansion indicator. Control.MousePosition is in screen
		/// coordinates, matching the screen point DragOver passed to GetExpansionIndicator.
		/// </summary>
		private void autoNodeExpandTimer_Tick(object sender, System.EventArgs e)
		{
			this.autoNodeExpandTimer.Stop();
			if (autoNodeExpandRow == null)
				return;
			System.Drawing.Point mp = System.Windows.Forms.Control.MousePosition;
			Infragistics.Win.UltraWinGrid.UltraGridRow rowFirst;
			rowFirst = GetExpansionIndicator(mp);
			// if the user hasn't moved the mouse off of the same cell
			// expand or collapse the node
			if (this.autoNodeExpandRow != rowFirst)
				return;
			// The finally block disarms the row even if expanding throws, so each arming gives at
			// most one expand attempt.
			try
			{
				if (GetExpansionState(rowFirst) == ExpansionStates.Collapsed)
					ClickCollapsed(rowFirst);
				else if (GetExpansionState(rowFirst) == ExpansionStates.Partial)
					ClickPartial(rowFirst);
            }
			finally
			{
				autoNodeExpandRow = null;
			}
		}

		/// <summary>
		/// Completes a drop. For activity or email data, the drop line position picks an anchor
		/// activity and a relation to it. Other data goes straight to the target activity's DoDrop.
		/// Whatever comes back, an activity or a note, is then brought into view.
		/// </summary>
		private void grid_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceInfo, "DragDrop called " + this.grid.Rows.Count.ToString(), "TRACE");
			// Holds what the drop produced. Only InheritedActivity and InheritedNote results get
			// the follow-up at the end.
			object result = null;
			//Note e.X and e.Y are screen coordinates apparently.
			System.Drawing.Point screenPoint = new Point(e.X, e.Y);
			Infragistics.Win.UltraWinGrid.UltraGridRow row = grid.PointToRow(screenPoint);
			Infragistics.Win.UltraWinGrid.UltraGridCell cell = grid.PointToCell(screenPoint);
			Controller.InheritedActivity activity = RowToActivity(row);
			// Activity and email drops need the highlight position, so it is read before
			// ClearDropHighlight resets it.
			if (ClipboardUtil.HasActivity(e.Data) || ClipboardUtil.HasEmailData(e.Data))
			{
				GridExDrawFilter.DropLinePositionEnum position = this.drawFilter.DropLinePosition;
				// determine location in tree (before making changes to activity)
				Controller.RelativeActivityRelations relativePosition;
				Infragistics.Win.UltraWinGrid.UltraGridRow positionRow;
				bool asFirstChild;
				bool allowAsGrandchild;
				// The position must be resolved into an anchor row and relation before anything
				// changes the tree, because it relies on the current visible row order and depths.
				switch (position)
				{
					// Dropping above a row is turned into a relation to the visible row before it,
					// so the item lands between the two.
					case GridExDrawFilter.DropLinePositionEnum.AboveRow:
						allowAsGrandchild = false;
						Infragistics.Win.UltraWinGrid.UltraGridRow draggedRow;
						Infragistics.Win.UltraWinGrid.UltraGridRow previousRow;
						// The name is misleading: this is the row under the drop point, not the
						// dragged item.
						draggedRow = row;
						previousRow = grid.GetPreviousVisibleRow(row);
						// No previous visible row means the drop is at the very top. asFirstChild
						// makes the later code insert at the top level.
						if (previousRow == null)
						{
							asFirstChild = true;
							relativePosition = Controller.RelativeActivityRelations.AsFirstChild;
						}
						else
						{
							asFirstChild = false;
							int previousDepth;
							int draggedDepth;

							previousDepth = GetOutlineDepth(previousRow);
							draggedDepth = GetOutlineDepth(draggedRow);
							// if the one above is a parent, make ours a child of that parent
							if (previousDepth < draggedDepth)
							{
								row = previousRow;
								relativePosition = Controller.RelativeActivityRelations.AsFirstChild;
							}
							// if not, but is at the same level, make ours a sibling of the one above
							else if (previousDepth == draggedDepth)
							{
								// Equal depths, for example 2 and 2, make the item the next peer
								// of the row above.
								row = previousRow;
								relativePosition = Controller.RelativeActivityRelations.AsNextPeer;
							}
							// if not, but is deeper than the one above, make ours a sibling of our parent
							else
							{
								// The previous row is deeper, for example 3 against 2, so it
								// belongs to an earlier sibling's subtree. The anchor becomes the
								// target's previous peer instead.
								row = GetPreviousPeerRow(draggedRow);
								relativePosition = Controller.RelativeActivityRelations.AsNextPeer;
							}
							// The anchor row changed, so the activity the drop is applied to is
							// re-derived from it.
							activity = RowToActivity(row);
						}
						break;
					// Dropping below a row keeps that row as the anchor. Only the relation depends
					// on the next visible row.
					case GridExDrawFilter.DropLinePositionEnum.BelowRow:
						allowAsGrandchild = false;
						asFirstChild = false;
						draggedRow = row;
						positionRow = grid.GetNextVisibleRow(row);
						// if the one below is null, make ours the next peer
						if (positionRow == null)
							relativePosition = Controller.RelativeActivityRelations.AsNextPeer;
						else
						{
							int draggedDepth;
							int dropDepth;

							draggedDepth = GetOutlineDepth(row);
							dropDepth = GetOutlineDepth(positionRow);
							// if the one below is a child, make ours the first child of that row
							if (draggedDepth < dropDepth)
								relativePosition = Controller.RelativeActivityRelations.AsFirstChild;
							// otherwise make ours the next peer
							else
								relativePosition = Controller.RelativeActivityRelations.AsNextPeer;
						}
						break;
					// Dropping onto a row makes the item its last child. allowAsGrandchild lets
					// emails go to the activity's own DoDrop instead of creating a new activity.
					case GridExDrawFilter.DropLinePositionEnum.OnRow:
					case GridExDrawFilter.DropLinePositionEnum.OnRowInsertBelow:
						allowAsGrandchild = true;
						asFirstChild = false;
						relativePosition = Controller.RelativeActivityRelations.AsLastChild;
						break;
					// An unknown position clears the anchor. Activity drops then abort, and email
					// drops create an unrelated top-level activity.
					default:
						allowAsGrandchild = false;
						activity = null;
						asFirstChild = false;
						relativePosition = Controller.RelativeActivityRelations.AsNextPeer;
						break;
				}
                // Drag state and highlight are cleared before any early return below, so the grid
                // never stays in drag mode after a drop.
                this.grid.ClearDragDrop();
				// remove the drop indicator
				this.drawFilter.ClearDropHighlight();

				object dataObjectData;
				// The dragged activity is compared by reference with the anchor, to ignore
				// dropping an activity relative to itself.
				dataObjectData = e.Data.GetData(typeof(Controller.InheritedActivity));
				if (ClipboardUtil.HasActivity(e.Data))
				{
					if (activity == null)
					{
						return;
					}
					// if it's that same activity we are dragging, ignore it
					if (activity != dataObjectData)
					{
						// asFirstChild is true only for an above-row drop with no previous row,
						// and is passed to DoDrop as its final flag.
						if (asFirstChild)
							result = activity.DoDrop(e.Data, relativePosition, true);
						else
							result = activity.DoDrop(e.Data, relativePosition, false);
						// Switches to tree view after a move so the new hierarchy position is
						// visible.
						if (this.ViewType == ViewTypes.List)
						{
							this.ViewType = ViewTypes.Tree;
						}
					}
				}
				else if (ClipboardUtil.HasEmailData(e.Data))
				{
					if (allowAsGrandchild)
					{
						// The target activity handles the emails itself. The result may be an
						// activity or a note, and only an activity triggers the switch to tree
						// view.
						result = activity.DoDrop(e.Data);
						if (result is Controller.InheritedActivity)
						{
							if (this.ViewType == ViewTypes.List)
							{
								this.ViewType = ViewTypes.Tree;
							}
						}
					}
					else
					{
						// Between-row email drops create a new activity. It is named from the
						// first email and carries a note that attaches all of the emails.
						IEmail[] emails = ClipboardUtil.GetEmails(e.Data);
						try
						{
							Controller.InheritedActivity newActivity = App.Controller.Activities.NewActivity(emails[0]);
							// okToAdd is set before AddActivity is called.
							newActivity.okToAdd = true;
							App.Controller.Activities.AddActivity(newActivity, true);
							if (activity != null)
							{
								// Without an anchor the new activity stays unrelated. A
								// top-of-grid drop places it as a first child with no parent.
								if (asFirstChild)
								{
									newActivity.SetRelation(null, Controller.RelativeActivityRelations.AsFirstChild);
								}
								else
								{
									newActivity.SetRelation(activity, relativePosition);
								}
							}
							newActivity.CreateAttachedNote(emails);
							result = newActivity;
						}
						finally
						{
							// The finally block disposes Outlook mail items whether or not
							// creating the activity succeeded.
							foreach (IEmail email in emails)
							{
								if (email is Solnotec.IOutlook.MailItem)
									((Solnotec.IOutlook.MailItem)email).Dispose();
							}
						}
					}
				}
			}
			else
			{
				// We are dragging a non-activity object onto the drop target,
				// i.e. the object we are dragging does not come from this grid.
				// Let us dissociate from the drag source.
				this.grid.ResetMembersToDefault();
                // restore the desired view settings
			    this.grid.RestoreSettings();
                // The whole control is repainted so that no leftover drag visuals remain.
                this.Invalidate(this.ClientRectangle);
				ClipboardUtil.GetDataType(e.Data);
				// Foreign data needs a target activity. A drop on empty space is ignored.
				if (activity == null)
				{
					return;
				}
				result = activity.DoDrop(e.Data);
				if (result is Controller.InheritedActivity)
				{
					if (this.ViewType == ViewTypes.List)
					{
						this.ViewType = ViewTypes.Tree;
					}
				}
			}
			// remove the drop indicator
			drawFilter.ClearDropHighlight();
			// make sure the new activity's row is settled re filtering etc and then bubble it up to face the user.
			if (result is Controller.InheritedActivity)
			{
				// The new activity's row may be filtered or collapsed, so EnsureShowAndActivate
				// makes it visible and current.
				Infragistics.Win.UltraWinGrid.UltraGridRow newRow = ActivityToRow(result as Controller.InheritedActivity);
				EnsureShowAndActivate(newRow);
			}
			else if (result is Solnotec.Controller.InheritedNote)
			{
				// A note result comes from dropping onto row. For an above-row drop, row is the
				// anchor chosen earlier. That row is filtered in and activated, and the notes
				// pane, if present, scrolls to the note.
				this.FilterIn(row);
				row.Activate();
                if (this.linkedNotesControl != null)
                {
                    this.linkedNotesControl.EnsureShow((Controller.InheritedNote) result);
                }

			}
			System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceInfo, "Finished DragDrop", "TRACE");
		}

		/// <summary>
		/// The drag left the grid, so this undoes DragEnter: it stops the dragged-row preview,
		/// restores the saved settings, clears the highlight and repaints.
		/// </summary>
		private void grid_DragLeave(object sender, System.EventArgs e)
		{
			System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceVerbose, "DragLeave called " + this.grid.Rows.Count.ToString(), "TRACE");
			System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceVerbose, "sender "+((UltraGridEx)sender).Rows.Count.ToString(), "TRACE");
			this.grid.IsDragging = false;
			this.grid.RestoreSettings();
			this.drawFilter.ClearDropHighlight();
			grid.Invalidate(grid.ClientRectangle);
		}

		/// <summary>
		/// Saves the grid's settings on entry. DragLeave, an Escape press and a non-activity drop
		/// restore them.
		/// </summary>
		private void grid_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceVerbose, "DragEnter called " + this.grid.Rows.Count.ToString(), "TRACE");
			this.grid.SaveSettings();
			if (ClipboardUtil.HasActivity(e.Data))
			{
				this.grid.IsDragging = true;
				Controller.InheritedActivity activity;
				activity = e.Data.GetData(typeof(Controller.InheritedActivity)) as Controller.InheritedActivity;
				// The grid still holds a dragged row from a different activity, so its drag
				// members are reset before the new drag begins.
				if (this.grid.DraggedRow != null
					&& activity.Id != this.grid.DraggedRow.ActivityId)
				{
					this.grid.ResetMembersToDefault();
				}
			}
		}
		/// <summary>
		/// Escape cancels the drag and performs the same cleanup as DragLeave, because no DragLeave
		/// follows a cancel.
		/// </summary>
		private void grid_QueryContinueDrag(object sender, System.Windows.Forms.QueryContinueDragEventArgs e)
		{
			if (e.EscapePressed)
			{
				e.Action = System.Windows.Forms.DragAction.Cancel;
				this.grid.IsDragging = false;
                // restore the desired view settings
				this.grid.RestoreSettings();
				this.drawFilter.ClearDropHighlight();
				grid.Invalidate(grid.ClientRectangle);
			}
		}

		/// <summary>
		/// Picks one tooltip by priority: a column header with a string Tag, then a row message for
		/// stub or tentative rows, then a cell-specific message. Positions come from
		/// Cursor.Position in screen coordinates, like the drag handlers.
		/// </summary>
		private void grid_MouseEnterElement(object sender, Infragistics.Win.UIElementEventArgs e)
		{
			UIElement uiElementPresent = e.Element;
			System.Drawing.Point globalPosition = System.Windows.Forms.Cursor.Position;
			Infragistics.Win.UltraWinGrid.ColumnHeader head = grid.PointToColumnHeader(globalPosition);
			if (head != null && head.Tag != null && head.Tag is string)
			{
				string toolTipString = head.Tag.ToString();
				// In tree view, clicking a sortable header switches to list view, so its tooltip
				// warns about that.
				if (this.ViewType == ViewTypes.Tree && head.Column.SortIndicator != SortIndicator.Disabled)
				{
					toolTipString += "\r\nThis will switch to List View to allow re-ordering.";
				}
				this.headerToolTip.Active = true;
				this.headerToolTip.SetToolTip(sender as Control, toolTipString);
			}
			else
			{
				Infragistics.Win.UltraWinGrid.UltraGridRow row = grid.PointToRow(globalPosition);
				if (row != null && row.IsDataRow)
				{
					// A non-empty row message wins and returns, so no cell tooltip is also set.
					string toolTipString = this.GetRowToolTip(row);
					if (toolTipString != "")
					{
						this.rowToolTip.Active = true;
						this.rowToolTip.SetToolTip(sender as Control, toolTipString);
						return;
					}
				}

				Infragistics.Win.UltraWinGrid.UltraGridCell cell = grid.PointToCell(globalPosition);
				if (cell != null && cell.Row.IsDataRow)
				{
					string toolTipString = "";
					// if it is one of the image cells (READING, STATUS, ONMYPLATE, IMPORTANCE, BODYTEXT), or we are over the text in the NAME column cell, show the tool tip
					ImageAndTextButtonUIElementEx imageAndTextButtonUI = uiElementPresent.GetAncestor(typeof(ImageAndTextButtonUIElementEx)) as ImageAndTextButtonUIElementEx;
					// The button element's own text, when set, takes precedence over the
					// column-based tooltip.
					if (imageAndTextButtonUI != null && imageAndTextButtonUI.TooltipText != null && imageAndTextButtonUI.TooltipText != "")
					{
						toolTipString = imageAndTextButtonUI.TooltipText;
					}
					else
					{
						toolTipString = this.GetCellToolTip(cell, uiElementPresent);
					}
					if (toolTipString != "")
					{
						this.cellToolTip.Active = true;
						this.cellToolTip.SetToolTip(sender as Control, toolTipString);
					}
				}
			}
		}

		/// <summary>
		/// Returns the row-level message, or "" to let cell tooltips show. Stub rows are checked
		/// first. Tentative activities are then described by the reason and, for unaccepted shares,
		/// by whether the activity is the user's own.
		/// </summary>
		private string GetRowToolTip(Infragistics.Win.UltraWinGrid.UltraGridRow row)
		{
			if (this.GetDisplayState(row) == DisplayStates.Stub)
				return "This activity is currently \'filtered out\'; click it to filter it in";
			Controller.InheritedActivity activity;
			activity = RowToActivity(row);
			if (activity == null)
				return "";
			if (activity.Tentative)
			{
				Controller.TentativeReason tentativeReason;
				tentativeReason = activity.GetTentativeReason();
				if (tentativeReason == Controller.TentativeReason.ShareNotAccepted && activity.Mine)
					return "This activity has been shared with you. Click to Accept or Reject.";
				else if (tentativeReason == Controller.TentativeReason.ShareNotAccepted && !activity.Mine)
					return "This person has not yet accepted this activity.";
				else if (tentativeReason == Controller.TentativeReason.ShareDeleted)
					return "This activity is no longer being shared with you. Click to Delete it or to Keep a Copy.";
				else if (tentativeReason == Controller.TentativeReason.ShareDeletedButAnomalous)
					return "You have no shares on this activity, but the data seems to be out of sync. You should contact people on this activity and try and reshare.";
				else if (tentativeReason == Controller.TentativeReason.Unknown)
					return "This activity is tentative for unknown reasons. Click on the activity to resolve this.";
			}
			return "";
		}

		/// <summary>
		/// Dispatches on the column object and returns the first match. The name column falls
		/// through to the comments and full-text checks when it has no button text.
		/// </summary>
		private string GetCellToolTip(Infragistics.Win.UltraWinGrid.UltraGridCell cell, Infragistics.Win.UIElement element)
		{
			if (cell.Column == importanceColumn)
				return GetImportanceToolTip(cell);
			if (cell.Column == onMyPlateColumn)
				return GetOnMyPlateToolTip(cell);
			if (cell.Column == dueDateColumn)
				return GetDueDateToolTip(cell);
			if (cell.Column == linkedNotesColumn)
				return GetLinkedNotesToolTip(cell);
			if (cell.Column == subtaskColumn)
				return GetSubTaskToolTip(cell);
			if (cell.Column == teamColumn)
			{
				// for the team column, if it is a CellUIElement we don't want to show a tool tip.
				if (element is Infragistics.Win.UltraWinGrid.CellUIElement)
					return "";
				return GetTeamToolTip(cell);
			}

			if (cell.Column == nameColumn)
			{
				// if it is a imageAndTextButtonUI showing a "+", use the tooltip text in it
				ImageAndTextButtonUIElementEx imageAndTextButtonUI = element.GetAncestor(typeof(ImageAndTextButtonUIElementEx)) as ImageAndTextButtonUIElementEx;
				if (imageAndTextButtonUI != null && imageAndTextButtonUI.TooltipText != "")
					return imageAndTextButtonUI.TooltipText;
            }
			if (cell.Column == this.commentsColumn && this.GetIsShared(cell.Row))
			{
				return this.GetSharedCommentsToolTip(cell);
			}
			// Columns tagged "SHOWFULLTEXT" show their value only when it does not fit.
			if (cell.Column.Tag != null && cell.Column.Tag.ToString() == "SHOWFULLTEXT") // this is how we'll identify columns that should show their value
			{
				return this.GetTextCellToolTip(cell);
			}
			return "";
		}

		/// <summary>
		/// Returns the text only when it looks cut off. Example: text measuring 120 px in a 110 px
		/// cell with no pad gives 120 &gt; 105, so the text is shown.
		/// </summary>
		private string GetTextCellToolTip(Infragistics.Win.UltraWinGrid.UltraGridCell cell)
		{
			using (Graphics graphics = this.grid.CreateGraphics())
			{
				SizeF size = graphics.MeasureString(cell.Text, this.grid.Font);
				// An int[] Tag carries a padding width at index 1. Any other Tag means no padding.
				int pad = cell.Tag is int[] ? ((int[]) cell.Tag)[1] : 0;
				if (size.Width > cell.Width - pad - 5)
				{
					return cell.Text;
				}
				return "";
			}
		}

		/// <summary>
		/// Only rows the user owns offer the subtask hint.
		/// </summary>
		private string GetSubTaskToolTip(Infragistics.Win.UltraWinGrid.UltraGridCell cell)
		{
			if (!this.GetMine(cell.Row))
				return "";
            else
                return "Click to subtask (create a sub-activity)";
        }

		/// <summary>
		/// Lists the non-blank comments of the other members' shared copies, skipping the list
		/// owner's own. The heading is added once, before the first entry, and an empty result
		/// shows no tooltip.
		/// </summary>
		private string GetSharedCommentsToolTip(Infragistics.Win.UltraWinGrid.UltraGridCell cell)
		{
			System.Text.StringBuilder sb;
			sb = new System.Text.StringBuilder();
			Controller.InheritedActivity activity;
			activity = RowToActivity(cell.Row);
			if (Util.IsRowThere(activity))
			{
				Controller.InheritedActivity[] activities;
				activities = activity.GetSharedActivities();
				foreach (Controller.InheritedActivity shared in activities)
				{
					if (Util.IsRowThere(shared) && shared.Owner != this.owner && shared.Comment != "")
					{
						if (sb.Length == 0)
							sb.Append("Team's Progress:");
						sb.AppendFormat("\r\n  {0}: {1}", shared.OwnerName, shared.Comment);
					}
				}
			}
			return sb.ToString();
		}
		
		private string GetImportanceToolTip(Infragistics.Win.UltraWinGrid.UltraGridCell cell)
		{
			// A non-int value, such as DBNull, yields no tooltip. Otherwise the value indexes
			// ImportanceDescriptions.
			if (!(cell.Value is int))
				return "";
			int importance;
			importance = (int)cell.Value;
			string description;
			description = Controller.ImportanceDescriptions[importance];
			string toolTipString;
			toolTipString = String.Format("Importance: {0}", description);
			if (this.GetMine(cell.Row))
				toolTipString += "\r\nClick to change.";
			return toolTipString;
		}

		/// <summary>
		/// Builds the plate status. The click hint follows the cycle: snoozed goes to off the
		/// plate, 0 goes to on the plate, 1 goes to snoozed. Shared activities then list the plate
		/// state of active team members.
		/// </summary>
		private string GetOnMyPlateToolTip(Infragistics.Win.UltraWinGrid.UltraGridCell cell)
		{
			System.Text.StringBuilder sb;
			Controller.InheritedActivity activity;
			sb = new System.Text.StringBuilder();
			activity = RowToActivity(cell.Row);
			if (!Util.IsRowThere(activity))
				return "";
			sb.Append(activity.OnMyPlateOrSnoozedDescription);

			if (activity.Snoozed)
			{
				if (this.GetMine(cell.Row))
					sb.Append("\r\nClick to take this off your plate.");
			}
			else if (activity.OnMyPlate == 0)
			{
				if (this.GetMine(cell.Row))
					sb.Append("\r\nClick to put this on your plate.");
			}
			else if (activity.OnMyPlate == 1)
			{
				if (this.GetMine(cell.Row))
					sb.Append("\r\nClick to snooze this.");
			}
			if (this.GetMine(cell.Row))
				sb.Append("\r\nDouble-click to choose a snooze date.");
			if (activity.IsShared())
			{
				bool anyActiveTeamMembers = false;
				Controller.InheritedActivity[] sharedActivities = activity.GetSharedActivities(true);
				foreach (Controller.InheritedActivity a in sharedActivities)
				{
					// Lists other owners' copies, or every copy when viewing someone else's list.
					// Only requestor-owned copies or Contributor roles count as active.
					if (Util.IsRowThere(a) && (a.Owner != this.owner || this.owner != App.Identity.Id) && (a.Owner == a.Requestor || a.OwnerRole == (int)Controller.Roles.Contributor))
					{
						if (!anyActiveTeamMembers)
						{
							sb.Append("\r\n\r\nPlate status for active team members:");
							anyActiveTeamMembers = true;
						}
						sb.AppendFormat("\r\n   For {0}: {1}", a.OwnerName, a.OnMyPlateOrSnoozedDescription);
					}
				}
			}
			return sb.ToString();
		}

		/// <summary>
		/// For shared activities, shows who requested it and when, then each share sorted with its
		/// acceptance, marking Contributors as owner. A missing requestor share yields no tooltip.
		/// Unshared activities show a sharing hint instead.
		/// </summary>
		private string GetTeamToolTip(Infragistics.Win.UltraWinGrid.UltraGridCell cell)
		{
			System.Text.StringBuilder sb;
			Controller.InheritedActivity activity;
			sb = new System.Text.StringBuilder();
			activity = RowToActivity(cell.Row);
			if (!Util.IsRowThere(activity))
				return "";
			// if it's shared
			if (activity.IsShared())
			{
				Controller.InheritedActivitiesShare requestorShare;
				requestorShare = activity.GetShareByContact(activity.GetRequestor());
				if (!Util.IsRowThere(requestorShare))
					return "";
				if (requestorShare.ContactId == App.Identity.Id)
					sb.AppendFormat("Requested by me on {0}", requestorShare.Created.ToString());
				else
					sb.AppendFormat("Request received from {0} on {1}", activity.RequestorName, requestorShare.Created.ToString());
				Controller.InheritedActivitiesShare[] shares;
				shares = activity.GetShares();
				System.Array.Sort(shares);
				foreach (Controller.InheritedActivitiesShare share in shares)
				{
					Controller.InheritedContact contact = share.Contact as Controller.InheritedContact;
					if (Util.IsRowThere(share) && Util.IsRowThere(contact))
					{
						if (share.RoleType == (int)Controller.Roles.Contributor)
							sb.AppendFormat("\r\n   {0} (Owner): {1}", contact.Alias, Controller.AcceptanceDescriptions[share.Acceptance]);
						else
							sb.AppendFormat("\r\n   {0}: {1}", contact.Alias, Controller.AcceptanceDescriptions[share.Acceptance]);
					}
				}
			}
			else
				sb.Append("To share this activity with someone (Accomplice user or not), type their name or email address here...");
			return sb.ToString();
		}

		private string GetDueDateToolTip(Infragistics.Win.UltraWinGrid.UltraGridCell cell)
		{
			string toolTipString = "";
			// DBNull means no due date. Otherwise the value is a DateTime shown as a long date.
			if (cell.Value == System.DBNull.Value)
			{
				toolTipString = "No Due Date";
				if (this.GetMine(cell.Row))
					toolTipString += "\r\nClick to Set a Due Date.";
			}
			else
			{
				toolTipString = String.Format("Due: {0}", ((System.DateTime) cell.Value).ToLongDateString());
				if (this.GetMine(cell.Row))
					toolTipString += "\r\nClick to Change or Delete Due Date.";
			}
			return toolTipString;
		}

		private string GetLinkedNotesToolTip(Infragistics.Win.UltraWinGrid.UltraGridCell cell)
		{
			if (cell.Value == System.DBNull.Value)
				return "";
			int noteCount = (int)cell.Value;
			string message;
			// Util.SingularPlural chooses among the three messages by noteCount.
			message = Util.SingularPlural(noteCount, "No Notes are linked to this activity.", "Note is linked to this activity.", "Notes are linked to this activity.");
			return message;
		}

		/// <summary>
		/// Turns off only the tooltip that matches what the element belongs to: a header, a row or
		/// a cell. Root elements with no parent are ignored.
		/// </summary>
		private void grid_MouseLeaveElement(object sender, Infragistics.Win.UIElementEventArgs e)
		{
			UIElement uiElementPresent = e.Element;
			if (uiElementPresent.Parent == null)
				return;
			// we want to respond to mouse leaving column header element
            Infragistics.Win.UltraWinGrid.ColumnHeader columnHeader = uiElementPresent.GetContext(typeof(Infragistics.Win.UltraWinGrid.ColumnHeader)) as Infragistics.Win.UltraWinGrid.ColumnHeader;
			if (columnHeader != null)
			{
				this.headerToolTip.Active = false;
				return;
			}
			// if it is a data row, stop showing the events
			Infragistics.Win.UltraWinGrid.UltraGridRow row = uiElementPresent.GetContext(typeof(Infragistics.Win.UltraWinGrid.UltraGridRow)) as Infragistics.Win.UltraWinGrid.UltraGridRow;
			if (row != null)
			{
				this.rowToolTip.Active = false;
			}
			// if it is a cell uielement, stop showing the events
			Infragistics.Win.UltraWinGrid.UltraGridCell cell = uiElementPresent.GetContext(typeof(Infragistics.Win.UltraWinGrid.UltraGridCell)) as Infragistics.Win.UltraWinGrid.UltraGridCell;
			if (cell != null)
			{
				this.cellToolTip.Active = false;
			}
		}

		private System.Drawing.Point GetLowerLeft(Infragistics.Win.UltraWinGrid.UltraGridCell cell)
		{
			// Returns the bottom-left corner inside the cell's borders, in screen coordinates, so
			// popups open just below the cell.
			System.Drawing.Rectangle rect = cell.GetUIElement().RectInsideBorders;
			return this.grid.PointToScreen(new System.Drawing.Point(rect.Left, rect.Bottom));
		}

		/// <summary>
		/// Click events carry no position, so the screen position and button are stored here for
		/// grid_Click.
		/// </summary>
		private void grid_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (this.grid.Visible == false)
				this.grid.Visible = true;
			// we want point locations in absolute screen coordinates
			this.mouseDownPosition = grid.PointToScreen(new Point(e.X, e.Y));
			this.mouseDownButton = e.Button;
		}

		/// <summary>
		/// Handles only left clicks, using the position stored by MouseDown. Empty space below the
		/// rows adds an activity. Otherwise the handler routes by row state, cell column and
		/// element type.
		/// </summary>
		private void grid_Click(object sender, System.EventArgs e)
		{
			if (this.mouseDownButton != MouseButtons.Left)
				return;
			System.Drawing.Point screenPosition = this.mouseDownPosition;
			UIElement presentUIElement = grid.PointToUIElement(screenPosition);
			if (presentUIElement == null)
				return;
			// A left-mouse-button-up click in the whitespace region after all rows = add new activity
			if (grid.PointToEmptyRowsAreaUIElement(screenPosition) != null
				&& App.Preferences.NewActivityOnClick
				&& this.owner == App.Identity.Id)
			{
				this.AddNew();
			}
			else
			{
				Infragistics.Win.UltraWinGrid.UltraGridRow row = grid.PointToRow(screenPosition);
				if (row == null)
					return;
				Controller.InheritedActivity activity;
				activity = RowToActivity(row);
				if (activity == null)
					return;
				ImageAndTextButtonUIElementEx imageAndTextButtonUI = null;
				// any mouse click on the 'filter in' expansion node in the filters tree view of a CellUIElement narrows to the activity
				Infragistics.Win.UltraWinGrid.UltraGridCell cell2 = grid.PointToCell(screenPosition);
				if (cell2 != null && cell2.Column == nameColumn)
				{
					// Only the name column's expansion element counts. Other button elements are
					// ignored here.
					imageAndTextButtonUI = presentUIElement.GetAncestor(typeof(ImageAndTextButtonUIElementEx)) as ImageAndTextButtonUIElementEx;
					if (imageAndTextButtonUI != null)
					{
						if (imageAndTextButtonUI.DescriptiveTag != "EXPANSIONELEMENT")
							imageAndTextButtonUI = null;
					}
				}
				// if the row is a stub row, any click on its name column filters it in.
				if (this.GetDisplayState(row) == DisplayStates.Stub)
				{
					// handle the case of being on a row that was just filtered out
					if (imageAndTextButtonUI == null)
					{
						// On a stub row, clicking anywhere but the expansion element filters the
						// row in and selects it.
						this.FilterIn(row);
						row.Activate();
						return;
					}
					// The expansion element handles its own click.
					imageAndTextButtonUI.FireClickEvent();
				}
				else
				{
					// The rest depends on the column, so a click outside any cell does nothing.
					if (cell2 == null)
						return;
					// a tentative activity of mine only reacts to the plate and subtask cells
					if (activity.Mine
						&& activity.Tentative
						&& cell2.Column != this.onMyPlateColumn
						&& cell2.Column != this.subtaskColumn)
					{
						// The user's own tentative activities react only to the plate and subtask
						// cells until the share is resolved.
						return;
					}
					if (cell2.Column == this.nameColumn)
					{
						// The name column starts text editing only on the text itself and only for
						// the user's own activities. Other name clicks are swallowed.
						if (presentUIElement is Infragistics.Win.EditorWithTextDisplayTextUIElement
							&& activity.Mine)
						{
							this.ProcessTextCellClick(cell2);
							return;
						}
						return;
					}
					else if (activity.Mine && cell2.Column == this.dueDateColumn)
					{
						this.ProcessDueDateClick(cell2);
						return;
					}
					else if (cell2.Column == linkedNotesColumn)
					{
						// if this is due to a couple pixels in the notes edit box, ignore it.
						if (presentUIElement is Infragistics.Win.EditorWithTextDisplayTextUIElement)
							return;
					}
					// Button-style cells open popups or change state.
					if (cell2.StyleResolved == Infragistics.Win.UltraWinGrid.ColumnStyle.Button)
					{
						this.ProcessCellButtonClick(cell2, activity);
						return;
					}
					if (cell2.Column == this.teamColumn)
					{
						if (presentUIElement is RichTextEditAreaUIElement)
						{
							// If the shared team editor is editing a different cell, that edit is
							// committed and ended before this cell's area enters edit mode.
							if (this.TeamRichTextEditor.ElementBeingEdited != null && this.TeamRichTextEditor.ElementBeingEdited.OwnerContext != null)
							{
								Infragistics.Win.UltraWinGrid.UltraGridCell elementCell = (this.TeamRichTextEditor.ElementBeingEdited.OwnerContext as Infragistics.Win.UltraWinGrid.CellUIElement).Cell;
								if (elementCell != cell2)
								{
									this.TeamRichTextEditor.ExitEditMode(true, true);
								}
							}
							RichTextEditorEmbeddableUIElement embeddableUIElement = ((RichTextEditAreaUIElement) presentUIElement).richTextEditorEmbeddableUIElement;
							this.TeamRichTextEditor.EnterEditMode(embeddableUIElement);
							this.TeamEditBox.Focus();
						}
					}
					// any mouse click down in the text of another string-type cell
					else if (activity.Mine
						&& cell2.StyleResolved != Infragistics.Win.UltraWinGrid.ColumnStyle.Button
						&& cell2.Activation == Activation.AllowEdit)
					{
						// Other editable non-button cells of the user's own activities start text
						// editing on click.
						this.ProcessTextCellClick(cell2);
						return;
					}
				}
			}
		}

		/// <summary>
		/// Focuses the cell's date editor, hooks AfterCloseUp, enters edit mode, and drops the
		/// calendar down only if edit mode was actually entered.
		/// </summary>
		private void ProcessDueDateClick(Infragistics.Win.UltraWinGrid.UltraGridCell cell)
		{
			this.dueDateEditor = cell.EditorResolved as Infragistics.Win.DateTimeEditor;
			this.dueDateEditor.Focus();
			this.dueDateEditor.AfterCloseUp += new System.EventHandler(this.dueDateEditor_AfterCloseUp);
			this.grid.PerformAction(Infragistics.Win.UltraWinGrid.UltraGridAction.EnterEditMode);
			if (this.dueDateEditor.IsInEditMode)
			{
				this.OnEnterEditMode();
				dueDateEditor.DropDown();
			}
		}

		private void ProcessCellButtonClick(Infragistics.Win.UltraWinGrid.UltraGridCell cell, Controller.InheritedActivity activity)
		{
			// because we're doing behind our back stuff (showing a popup menu) and its not based on user-triggered .ClickCell
			this.grid.PerformAction(Infragistics.Win.UltraWinGrid.UltraGridAction.AutoRepeatButtonPress);
			string columnKey = cell.Column.Key;
			switch (columnKey)
			{
				case "Importance":
					if (activity.Mine == false) return;
					// The popup toolbar carries the activity in its Tag so that the chosen
					// importance applies to this row.
					this.activitiesListToolbarsManager.Toolbars["Importance"].Tag = activity;
					this.activitiesListToolbarsManager.ShowPopup("ImportanceSelector", this.GetLowerLeft(cell));
					break;
				case "OnMyPlate":
					if (activity.Mine == false) return;
					// Cycles the plate state. A DateTime result is remembered in lastSnoozeTime.
					object nextSnooze = activity.ChangeOnMyPlate();
					if (nextSnooze is DateTime)
						this.lastSnoozeTime = (DateTime) nextSnooze;
					break;
				case "SubTask":
					AddNewDelegate newDelegate;
					newDelegate = new AddNewDelegate(this.AddNew);
					// BeginInvoke defers adding the sub-activity until the current click handling
					// has finished. The new activity becomes the last child.
					base.BeginInvoke(newDelegate, new object[]{activity, Controller.RelativeActivityRelations.AsLastChild});
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Opens the status popup below the cell for the user's own non-tentative activities. It
		/// activates the row and tags the toolbar with the activity so the choice applies to it.
		/// </summary>
		internal void ShowStatusDropdown(Infragistics.Win.UltraWinGrid.UltraGridCell cell)
		{
			Controller.InheritedActivity activity = RowToActivity(cell.Row);
			if (!activity.Mine || activity.Tentative)
				return;
			cell.Row.Activate();
			this.activitiesListToolbarsManager.Toolbars["Status"].Tag = activity;
			this.activitiesListToolbarsManager.ShowPopup("StatusSelector", this.GetLowerLeft(cell));
		}
	}
}
