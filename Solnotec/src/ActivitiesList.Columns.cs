//! \file ActivitiesList.cs
//
//  PURPOSE:
//! \brief A UserControl that manages the display of Activities and related ActivityTeamMembers in an UltraGrid
//
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using ColumnStyle = Infragistics.Win.UltraWinGrid.ColumnStyle;

namespace Solnotec
{
	public partial class ActivitiesList:
	UserControl, IActivitiesFilterable, ISubscriber
	{
		/// <summary>
		/// Configures the activities grid's look and behaviour and defines the columns of its
		/// primary band. FormatGrid applies layout-wide settings for selection, scrolling, borders,
		/// appearances and printing, and selects the first row when one exists. SetColumns hides
		/// every non-chaptered column of primaryBand, then configures a fixed sequence of columns
		/// one after another. Each column gets a caption, a header tip stored in Header.Tag, a
		/// width, a sort comparer and the next visible position, and is stored in a field of this
		/// class. A ColumnStruct record of each sequenced column is collected into userColumns.
		/// Small helpers find or append unbound columns by key and apply the shared button and
		/// timestamp styling.
		/// </summary>
		public void FormatGrid()
		{
			grid.UseOsThemes = Infragistics.Win.DefaultableBoolean.True;
			// With LoadOnDemand the grid builds row objects as they are needed instead of all at
			// once when data is bound.
			grid.DisplayLayout.LoadStyle = Infragistics.Win.UltraWinGrid.LoadStyle.LoadOnDemand;
			grid.DisplayLayout.Override.RowSpacingBefore = 0;
			grid.DisplayLayout.Override.RowSpacingAfter = 0;
			grid.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
			grid.DisplayLayout.Override.RowSelectorWidth = 10;
			grid.DisplayLayout.Override.RowSelectorHeaderStyle = Infragistics.Win.UltraWinGrid.RowSelectorHeaderStyle.SeparateElement;

			// while Infragistics says they don't do anything, I have found them useful:
			grid.DisplayLayout.Override.RowSelectorAppearance.ImageBackground = Images.GetBitmap("ActivitiesList.GrabHandle.bmp");
			// Tiled from the container origin, the grab-handle bitmap repeats evenly down the
			// selector strip rather than restarting in each row.
			grid.DisplayLayout.Override.RowSelectorAppearance.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Tiled;
			grid.DisplayLayout.Override.RowSelectorAppearance.ImageBackgroundOrigin = Infragistics.Win.ImageBackgroundOrigin.Container;
			grid.DisplayLayout.Override.RowSelectorAppearance.BackColor = Color.FromArgb(240, 240, 240);
			grid.DisplayLayout.Override.RowSelectorAppearance.BackColor2 = Color.FromArgb(195, 195, 195);
			grid.DisplayLayout.Override.RowSelectorAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;

			// ExtendedAutoDrag lets the user pick several rows or cells with Ctrl/Shift and start
			// a drag from the selection.
			grid.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.ExtendedAutoDrag;
			grid.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.ExtendedAutoDrag;
			grid.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.CellSelect;
			// WithinGroup lets headers be dragged only inside their own group, so the order set
			// through VisiblePosition in SetColumns stays within its group.
			grid.DisplayLayout.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.WithinGroup;
			grid.DisplayLayout.Override.AllowColSizing = Infragistics.Win.UltraWinGrid.AllowColSizing.Free;
			grid.DisplayLayout.Override.RowSizing = Infragistics.Win.UltraWinGrid.RowSizing.Fixed;
			grid.DisplayLayout.ScrollStyle = ScrollStyle.Immediate;
			grid.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToLastItem;
			grid.DisplayLayout.ScrollBarLook.ShowMinMaxButtons = Infragistics.Win.DefaultableBoolean.True;
			// Lets new rows be added directly in the grid.
			grid.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.Yes;

			grid.DisplayLayout.Override.TipStyleCell = Infragistics.Win.UltraWinGrid.TipStyle.Hide;
			grid.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.Default;
			grid.DisplayLayout.InterBandSpacing = 0;
			grid.DisplayLayout.RowConnectorStyle = Infragistics.Win.UltraWinGrid.RowConnectorStyle.None;
			grid.DisplayLayout.Override.RowAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;

			// Row filtering through the header drop-downs is turned off for every row in the band;
			// the two bitmaps below supply the filter button's idle and active images.
			grid.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.False;
			grid.DisplayLayout.Override.RowFilterMode = Infragistics.Win.UltraWinGrid.RowFilterMode.AllRowsInBand;
			grid.DisplayLayout.FilterDropDownButtonImage = Images.GetBitmap("ActivitiesList.filter_none.bmp");
			grid.DisplayLayout.FilterDropDownButtonImageActive = Images.GetBitmap("ActivitiesList.filter_orange.bmp");

			// Because it comes after the ScrollToLastItem assignment above, ScrollToFill is the
			// scroll bound the layout ends up with.
			grid.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
			// Shows empty placeholder rows below the data so the grid area looks filled even with
			// few activities.
			grid.DisplayLayout.EmptyRowSettings.ShowEmptyRows = true;
			// Cell borders between columns follow the user preference; the row borders and colours
			// set next apply either way.
			SetVerticalDividers();
			grid.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Solid;
			grid.DisplayLayout.Override.CellAppearance.BorderColor = Color.FromArgb(234, 233, 225);
			grid.DisplayLayout.Override.RowAppearance.BorderColor = Color.FromArgb(234, 233, 225);

			// primaryBand must already be assigned before this runs, since its Override is written
			// here and below.
			grid.DisplayLayout.Appearance = GridAppearance;
			primaryBand.Override.RowAppearance = InactiveRowAppearance;
			// Selected and active rows share one appearance, so the active row looks the same as a
			// selected one.
			primaryBand.Override.SelectedRowAppearance = SelectedRowAppearance;
			primaryBand.Override.ActiveRowAppearance = SelectedRowAppearance;

			// Hooks the grid's print and print-preview events to this control's handlers so
			// printed output can be adjusted.
			grid.InitializePrintPreview += new Infragistics.Win.UltraWinGrid.InitializePrintPreviewEventHandler(grid_InitializePrintPreview);
			grid.InitializePrint += new Infragistics.Win.UltraWinGrid.InitializePrintEventHandler(grid_InitializePrint);
			grid.InitializeLogicalPrintPage += new Infragistics.Win.UltraWinGrid.InitializeLogicalPrintPageEventHandler(grid_InitializeLogicalPrintPage);
			grid.BeforePrint += new Infragistics.Win.UltraWinGrid.BeforePrintEventHandler(grid_BeforePrint);
			primaryBand.AutoPreviewEnabled = false;
			primaryBand.Indentation = 0;
			// ResizeAllColumns stretches the columns to fill the grid width, while the columns
			// given LockedWidth in SetColumns keep their fixed size.
			grid.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;

			// On an empty grid nothing is selected; otherwise only the first top-level row becomes
			// selected.
			UltraGridRow rowToSelect = (grid.Rows.Count > 0 ? grid.Rows[0] : null);
			if (rowToSelect != null)
			{
				rowToSelect.Selected = true;
			}
		}

		/// <summary>
		/// Draws the lines between the columns only while the preference asks for them.
		/// </summary>
		internal void SetVerticalDividers()
		{
			// The preference is read on each call, so calling this again after the preference
			// changes reapplies the cell borders without rebuilding the layout.
			grid.DisplayLayout.Override.BorderStyleCell = App.Preferences.DrawVerticalDividers ? Infragistics.Win.UIElementBorderStyle.Solid : Infragistics.Win.UIElementBorderStyle.None;
		}

		//! Gets an explicitly named column within the band.
		/*!
		  \param band The UltraGridBand where the column exists or should exist
		  \param columnName The key and header text of the column to retrieve or create
		  \return The column specified in columnName
		*/
		private UltraGridColumn GetOrCreateColumn(UltraGridBand band, string columnName)
		{
			UltraGridColumn column;
			// Looking the key up first means repeated calls with the same name return the one
			// existing column instead of adding a duplicate.
			if (band.Columns.Exists(columnName))
			{
				column = band.Columns[columnName];
			}
			else
			{
				// Inserting at index Count appends the new unbound column after all existing ones.
				column = band.Columns.Insert(band.Columns.Count, columnName);
			}
			return column;
		}

		//! Sets up the columns in our activities list grid
		private void SetColumns()
		{
			// Every non-chaptered column starts hidden, so only the columns explicitly configured
			// as visible below appear; chaptered columns, which hold child bands, are left as they
			// are.
			foreach (UltraGridColumn column in primaryBand.Columns)
			{
				if (!column.IsChaptered)
				{
					// unfortunately we don't have control of the order
					// in which these come in.
					column.Hidden = true;
				}
			}

			string orderByTip = "Click to order by ";
			string orderTextTip = "Click to order alphabetically by ";
			ArrayList columnList = new ArrayList();
			// Incremented once per sequenced column, giving header order Id 0, On My Plate 1,
			// Importance 2, Description 3, SubTask 4, Progress 5, Due 6, Team 7, Linked Notes 8,
			// Category 9, Created 10, Modified 11, Completed 12.
			int visiblePosition = 0;

			// do this first for the benefit of the localIdColumn width calc below
			localIdColumn = primaryBand.Columns[App.Controller.Activities.LocalIdColumn.ColumnName];
			// The Id column stays hidden, so its ColumnStruct below is recorded with visible
			// false.
			localIdColumn.Hidden = true;
			localIdColumn.MaxLength = 5;

			// compute the width from the widest id, so it won't show an oversized width
			using (Graphics graphics = grid.CreateGraphics())
			{
				// Width is 1.1 times the measured width of five nines, rounded up, and is also
				// used as min and max; if "99999" measures 31 pixels, 1.1 × 31 = 34.1 gives 35.
				localIdColumn.MinWidth = localIdColumn.MaxWidth = localIdColumn.Width = (int)Math.Ceiling(1.1 * graphics.MeasureString("99999", grid.Font).Width);
			}
			localIdColumn.LockedWidth = true;
			localIdColumn.Header.Caption = "Id";
			localIdColumn.Header.Appearance.TextHAlign = Infragistics.Win.HAlign.Center;
			localIdColumn.Header.Tag = orderByTip + "Order Created";
			localIdColumn.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
			// Each ColumnStruct stores the key, whether the column is visible, its width and the
			// user-facing name used for it.
			columnList.Add(new ColumnStruct(localIdColumn.Key, localIdColumn.Hidden != true, localIdColumn.Width, "Id"));
			localIdColumn.Header.VisiblePosition = visiblePosition++;
			localIdColumn.SortComparer = activitiesListComparer;

			// On/Off My Plate or Snzd
			onMyPlateColumn = primaryBand.Columns[App.Controller.Activities.OnMyPlateColumn.ColumnName];
			onMyPlateColumn.Hidden = false;
			onMyPlateColumn.Header.Caption = "";
			onMyPlateColumn.Header.Tag = orderByTip + "On/Off My Plate, or Snooze Date";
			onMyPlateColumn.Header.Appearance.Image = Images.GetBitmap("ActivitiesList.OnMyPlateHeader.bmp");
			onMyPlateColumn.Header.Appearance.ImageHAlign = Infragistics.Win.HAlign.Center;
			// An empty image name means no image is put on the cell button; the column becomes a
			// 24-pixel fixed-width button column.
			SetColumnToButton(onMyPlateColumn, "", 24);
			columnList.Add(new ColumnStruct(onMyPlateColumn.Key, onMyPlateColumn.Hidden != true, onMyPlateColumn.Width, "On/Off My Plate, or Snoozed"));
			onMyPlateColumn.Header.VisiblePosition = visiblePosition++;
			// On My Plate and Importance sort through the descending comparer, while the other
			// sortable columns use activitiesListComparer.
			onMyPlateColumn.SortComparer = activitiesListDescendingComparer;

			// Importance
			importanceColumn = primaryBand.Columns[App.Controller.Activities.ImportanceColumn.ColumnName];
			importanceColumn.Header.Caption = "";
			importanceColumn.Header.Tag = orderByTip + "Importance";
			importanceColumn.Header.Appearance.Image = Images.GetBitmap("ActivitiesList.importance_header.bmp");
			SetColumnToButton(importanceColumn, "", 25);
			importanceColumn.Hidden = false;
			columnList.Add(new ColumnStruct(importanceColumn.Key, importanceColumn.Hidden != true, importanceColumn.Width, "Importance"));
			importanceColumn.Header.VisiblePosition = visiblePosition++;
			importanceColumn.SortComparer = activitiesListDescendingComparer;

			// Name
			nameColumn = primaryBand.Columns[App.Controller.Activities.NameColumn.ColumnName];
			nameColumn.Hidden = false;
			nameColumn.Header.Caption = "Description";
			nameColumn.Header.Tag = orderTextTip + "Description";
			nameColumn.Width = 100;
			// The same marker string is put on every free-text and timestamp column in this
			// method.
			nameColumn.Tag = "SHOWFULLTEXT";
			nameColumn.CellAppearance.TextTrimming = Infragistics.Win.TextTrimming.EllipsisWord;
			columnList.Add(new ColumnStruct(nameColumn.Key, nameColumn.Hidden != true, nameColumn.Width, "Description"));
			nameColumn.Header.VisiblePosition = visiblePosition++;
			nameColumn.SortComparer = activitiesListComparer;

			// SubTask
			subtaskColumn = GetOrCreateColumn(primaryBand, "SubTask");
			subtaskColumn.Hidden = true;
			subtaskColumn.Header.Caption = "";
			subtaskColumn.Header.Tag = "Buttons for Creating Sub-Activities";
			subtaskColumn.Header.Appearance.Image = Images.GetBitmap("ActivitiesList.subtask_16x16.bmp");
			SetColumnToButton(subtaskColumn, "ActivitiesList.subtask_16x16.bmp", 22);
			subtaskColumn.CellAppearance.ImageAlpha = Infragistics.Win.Alpha.UseAlphaLevel;
			subtaskColumn.CellAppearance.AlphaLevel = 192;
			subtaskColumn.ButtonDisplayStyle = Infragistics.Win.UltraWinGrid.ButtonDisplayStyle.Always;

			// When the list shows activities of an owner other than the signed-in identity, the
			// style reverts to Default, replacing the Button style set just above.
			if (owner != App.Identity.Id)
			{
				subtaskColumn.Style = Infragistics.Win.UltraWinGrid.ColumnStyle.Default;
			}
			columnList.Add(new ColumnStruct(subtaskColumn.Key, subtaskColumn.Hidden != true, subtaskColumn.Width, "SubTask Buttons"));
			subtaskColumn.Header.VisiblePosition = visiblePosition++;
			// Disabled sort indicators make clicking the SubTask header leave the row order
			// unchanged; the Team column does the same.
			subtaskColumn.SortIndicator = Infragistics.Win.UltraWinGrid.SortIndicator.Disabled;


			// Comments
			commentsColumn = primaryBand.Columns[App.Controller.Activities.CommentColumn.ColumnName];
			commentsColumn.Hidden = true;
			commentsColumn.Header.Caption = "Progress";
			commentsColumn.Header.Tag = orderTextTip + "Progress";
			commentsColumn.Width = 50;
			commentsColumn.Tag = "SHOWFULLTEXT";
			commentsColumn.CellAppearance.TextTrimming = Infragistics.Win.TextTrimming.EllipsisWord;
			columnList.Add(new ColumnStruct(commentsColumn.Key, commentsColumn.Hidden != true, commentsColumn.Width, "Progress"));
			commentsColumn.Header.VisiblePosition = visiblePosition++;
			commentsColumn.SortComparer = activitiesListComparer;

			// Due Date
			dueDateColumn = primaryBand.Columns[App.Controller.Activities.DueDateColumn.ColumnName];
			dueDateColumn.Hidden = false;
			dueDateColumn.MinWidth = dueDateColumn.MaxWidth = dueDateColumn.Width = 40;
			dueDateColumn.LockedWidth = true;
			dueDateColumn.Header.Caption = "Due";
			dueDateColumn.Header.Tag = orderByTip + "Date Due";
			columnList.Add(new ColumnStruct(dueDateColumn.Key, dueDateColumn.Hidden != true, dueDateColumn.Width, "Date Due"));
			dueDateColumn.Header.VisiblePosition = visiblePosition++;
			dueDateColumn.SortComparer = activitiesListComparer;

			// Team
			teamColumn = GetOrCreateColumn(primaryBand, "Team");
			teamColumn.Hidden = false;
			teamColumn.Header.Caption = "Team";
			teamColumn.Header.Tag = "Add, see, and modify team members for the activity";
			teamColumn.Width = 50;
			columnList.Add(new ColumnStruct(teamColumn.Key, teamColumn.Hidden != true, teamColumn.Width, "Team"));
			teamColumn.Header.VisiblePosition = visiblePosition++;
			teamColumn.SortIndicator = Infragistics.Win.UltraWinGrid.SortIndicator.Disabled;
			// Team cells are edited and drawn through a RichTextEditor rather than the default
			// text editor.
			teamColumn.Editor = new RichTextEditor(RichTextEditorType.TeamEditBox, true, -1);
			teamColumn.CellMultiLine = Infragistics.Win.DefaultableBoolean.False;
			TeamRichTextEditor.RichTextEditorOverflowParams = new RichTextEditorOverflowParams(0, // Width
				0,						// Value
				0,						// PointToCaretDifference
				4,						// BorderExtent
				2,						// BorderOffset
				Color.Blue,				// BorderColor
				false,					// StickyMode
				true);					// WindowsOwnsBackColor
			// Word wrap and multiline are switched off on the editing box, its renderer and the
			// temporary box so team text stays on one line, matching CellMultiLine set to False
			// above.
			TeamEditBox.WordWrap = false;
			TeamEditBox.Multiline = false;
			TeamEditBoxRenderer.WordWrap = false;
			TeamEditBoxRenderer.Multiline = false;
			TeamEditBox.ShowMe = true;
			tempTeamEditBox.WordWrap = false;
			tempTeamEditBox.Multiline = false;
			tempTeamEditBox.ShowMe = true;

			// Linked Notes
			linkedNotesColumn = primaryBand.Columns[App.Controller.Activities.LinkedNotesColumn.ColumnName];
			linkedNotesColumn.Hidden = true;
			linkedNotesColumn.Header.Caption = "";
			linkedNotesColumn.Header.Tag = orderByTip + "Number of Linked Notes";
			linkedNotesColumn.Header.Appearance.Image = Images.GetBitmap("ActivitiesList.LinkedNotes.bmp");
			linkedNotesColumn.Header.Appearance.ImageHAlign = Infragistics.Win.HAlign.Center;
			linkedNotesColumn.Style = ColumnStyle.Button;
			linkedNotesColumn.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
			linkedNotesColumn.CellButtonAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
			linkedNotesColumn.CellButtonAppearance.ThemedElementAlpha = Infragistics.Win.Alpha.Transparent;
			linkedNotesColumn.CellButtonAppearance.BorderAlpha = Infragistics.Win.Alpha.Transparent;
			linkedNotesColumn.CellButtonAppearance.BackColorAlpha = Infragistics.Win.Alpha.Transparent;
			linkedNotesColumn.ButtonDisplayStyle = Infragistics.Win.UltraWinGrid.ButtonDisplayStyle.OnMouseEnter;
			// Fixed at 30 pixels, with LockedWidth preventing the user from resizing it.
			linkedNotesColumn.Width = linkedNotesColumn.MinWidth = linkedNotesColumn.MaxWidth = 30;
			linkedNotesColumn.LockedWidth = true;
			columnList.Add(new ColumnStruct(linkedNotesColumn.Key, linkedNotesColumn.Hidden != true, linkedNotesColumn.Width, "Number of Linked Notes"));
			linkedNotesColumn.Header.VisiblePosition = visiblePosition++;
			linkedNotesColumn.SortComparer = activitiesListComparer;

			// WhereWith/Category
			UltraGridColumn whereWithColumn = primaryBand.Columns[App.Controller.Activities.WhereWithColumn.ColumnName];
			whereWithColumn.Hidden = false;
			whereWithColumn.Style = Infragistics.Win.UltraWinGrid.ColumnStyle.DropDown;
			whereWithColumn.Header.Tag = orderTextTip + "Category";
			whereWithColumn.Width = 30;
			whereWithColumn.Tag = "SHOWFULLTEXT";
			whereWithColumn.Header.Caption = "Category";
			Infragistics.Win.ValueListsCollection collection = grid.DisplayLayout.ValueLists;
			// The value list is created only when missing, so running SetColumns again reuses the
			// same list and whatever items it already holds.
			if (!collection.Exists("WhereWith"))
			{
				collection.Add("WhereWith");
			}
			whereWithColumn.ValueList = collection["WhereWith"];
			columnList.Add(new ColumnStruct(whereWithColumn.Key, whereWithColumn.Hidden != true, whereWithColumn.Width, "Category"));
			whereWithColumn.Header.VisiblePosition = visiblePosition++;
			whereWithColumn.SortComparer = activitiesListComparer;

			// Created
			UltraGridColumn createdColumn = primaryBand.Columns[App.Controller.Activities.CreatedColumn.ColumnName];
			// Timestamp columns are hidden by default and read-only; the ref counter advances
			// through the helper, so Created, Modified and Completed take positions 10, 11 and 12.
			SetColumnToTimestamp(createdColumn, columnList, orderTextTip, "Created", "Date Created", true, false, ref visiblePosition);

			// Modified
			UltraGridColumn modifiedColumn = primaryBand.Columns[App.Controller.Activities.ModifiedColumn.ColumnName];
			SetColumnToTimestamp(modifiedColumn, columnList, orderTextTip, "Modified", "Date Last Modified", true, false, ref visiblePosition);

			// Completed
			UltraGridColumn completedColumn = primaryBand.Columns[App.Controller.Activities.CompletionDateColumn.ColumnName];
			SetColumnToTimestamp(completedColumn, columnList, orderTextTip, "Completed", "Date Completed", true, false, ref visiblePosition);

			// The snapshot is taken here, so only the columns configured above are in userColumns;
			// the bookkeeping columns below are not.
			userColumns = columnList.ToArray(typeof(ColumnStruct)) as ColumnStruct[];

			// These columns are looked up only to keep references; their Hidden state is left as
			// the opening loop set it.
			statusColumn = primaryBand.Columns[App.Controller.Activities.StatusColumn.ColumnName];
			ownerColumn = primaryBand.Columns[App.Controller.Activities.OwnerColumn.ColumnName];
			tentativeColumn = primaryBand.Columns[App.Controller.Activities.TentativeColumn.ColumnName];
			tentativeColumn.Hidden = true;
			tbdFilteredInColumn = primaryBand.Columns[App.Controller.Activities.TBDFilteredInColumn.ColumnName];
			tbdFilteredInColumn.Hidden = true;
			// The remaining columns are unbound and hidden, created only if absent, with an
			// explicit int or bool DataType because they have no data source to infer it from.
			displayStateColumn = GetOrCreateColumn(primaryBand, "DisplayState");
			displayStateColumn.Hidden = true;
			displayStateColumn.DataType = typeof(int);
			expansionStateColumn = GetOrCreateColumn(primaryBand, "ExpansionState");
			expansionStateColumn.Hidden = true;
			expansionStateColumn.DataType = typeof(int);
			filteredInColumn = GetOrCreateColumn(primaryBand, "FilteredIn");
			filteredInColumn.Hidden = true;
			filteredInColumn.DataType = typeof(bool);
			hasSubsColumn = GetOrCreateColumn(primaryBand, "HasSubs");
			hasSubsColumn.Hidden = true;
			hasSubsColumn.DataType = typeof(bool);
			hasFilteredInDescendantColumn = GetOrCreateColumn(primaryBand, "HasFilteredInDescendant");
			hasFilteredInDescendantColumn.Hidden = true;
			hasFilteredInDescendantColumn.DataType = typeof(bool);
			hasHiddenSubsColumn = GetOrCreateColumn(primaryBand, "HasHiddenSub");
			hasHiddenSubsColumn.Hidden = true;
			hasHiddenSubsColumn.DataType = typeof(bool);
		}

		//! Configures a given column to contain a button with given settings
		private void SetColumnToButton(UltraGridColumn col, string imageFileName, int cellSize)
		{
			// Button style with Always display draws a button in every cell, not only when the
			// mouse is over it.
			col.Style = Infragistics.Win.UltraWinGrid.ColumnStyle.Button;
			col.ButtonDisplayStyle = Infragistics.Win.UltraWinGrid.ButtonDisplayStyle.Always;
			// Making the themed element, border, foreground and background transparent leaves only
			// the image and text visible on the button.
			col.CellButtonAppearance.ThemedElementAlpha = Infragistics.Win.Alpha.Transparent;
			col.CellButtonAppearance.BorderAlpha = Infragistics.Win.Alpha.Transparent;
			col.CellButtonAppearance.ForegroundAlpha = Infragistics.Win.Alpha.Transparent;
			col.CellButtonAppearance.BackColorAlpha = Infragistics.Win.Alpha.Transparent;
			// Width, minimum and maximum are set to one value and locked, so the column cannot be
			// resized.
			col.Width = col.MinWidth = col.MaxWidth = cellSize;
			col.LockedWidth = true;
			// An empty name skips loading a bitmap, leaving the button without an image.
			if (imageFileName != "")
			{
				col.CellButtonAppearance.Image = Images.GetBitmap(imageFileName);
			}
			col.CellButtonAppearance.ImageHAlign = Infragistics.Win.HAlign.Center;
			col.CellButtonAppearance.ImageVAlign = Infragistics.Win.VAlign.Middle;
			col.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Center;
			col.CellAppearance.ImageHAlign = Infragistics.Win.HAlign.Center;
			col.CellAppearance.ImageVAlign = Infragistics.Win.VAlign.Middle;
		}

		//! Configures a given column to act like the standard timestamp columns we have
		private void SetColumnToTimestamp(UltraGridColumn col, ArrayList columnList, string headerPrefix, string headerCaption, string userColumnName, bool hiddenByDefault, bool allowEdit, ref int position)
		{
			col.Hidden = hiddenByDefault;
			// When allowEdit is false the cells can't be edited; when true the column keeps its
			// current activation.
			if (!allowEdit)
			{
				col.CellActivation = Infragistics.Win.UltraWinGrid.Activation.NoEdit;
			}
			// The tip joins prefix and name, for example "Click to order alphabetically by " +
			// "Date Created".
			col.Header.Tag = headerPrefix + userColumnName;
			col.Width = 50;
			// The {date} mask token shows and accepts values in the date-only pattern of the
			// current culture.
			col.MaskInput = "{date}";
			col.Header.Caption = headerCaption;
			col.CellAppearance.TextTrimming = Infragistics.Win.TextTrimming.EllipsisWord;
			// Visibility is read after Hidden is set above, so a column hidden by default is
			// recorded as not visible.
			columnList.Add(new ColumnStruct(col.Key, col.Hidden != true, col.Width, userColumnName));
			// Post-increment through ref gives this column the caller's current position and
			// advances the caller's counter for the next column.
			col.Header.VisiblePosition = position++;
			col.SortComparer = activitiesListComparer;
			col.Tag = "SHOWFULLTEXT";
		}

		private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
		{
		}
	}
}
