/*
 * Binds the Notes table to an UltraGrid and limits which notes show through an unbound FilteredIn
 * column. Init binds a DataView sorted by Created, shows only Contents, Privacy and Created, and
 * gives every row its height and a mark; FilterViewId then filters on that mark. InitializeNewRow
 * is the single place a row gets its height and mark, called from Init, from the grid's
 * InitializeRow event and after CreateNewGridNote adds a note. ContentsCreationFilter swaps each
 * Contents cell's text element for the shared rich-text editor's element, and the other members
 * turn rows, selections and screen points into notes.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;

namespace Solnotec
{
	/// <summary>
	/// The notes grid: every note, its rich text shown and edited in place. A view can be limited
	/// to marked notes: MarkLinkedNotes marks an activity's notes with a view id, and only rows
	/// marked with FilterViewId show (all rows when it is -1).
	/// </summary>
	public class NotesGrid : System.Windows.Forms.UserControl, System.ComponentModel.ISupportInitialize
	{
		/// <summary>
		/// Both are empty, so a container's setup code can call BeginInit and EndInit on this
		/// control without anything being deferred.
		/// </summary>
		void System.ComponentModel.ISupportInitialize.BeginInit() { }
		void System.ComponentModel.ISupportInitialize.EndInit() { }

		private UltraGrid grid;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// One editor is shared by every cell of the Contents column; Init assigns it to that
		/// column and ContentsCreationFilter draws each cell through it.
		/// </summary>
		private RichTextEditor contentsEditor;
		private UltraGridColumn filteredInColumn;
		/// <summary>
		/// -1 means no filter and every row shows; any other value shows only rows whose FilteredIn
		/// cell equals it.
		/// </summary>
		private int filterViewId = -1;
		private string watermark = "";
		private Controller.InheritedActivity referenceActivity;

		public NotesGrid()
		{
			InitializeComponent();
			contentsEditor = new RichTextEditor(RichTextEditorType.RichTextBox, false, -1);
		}

		public UltraGrid Grid
		{
			get { return grid; }
		}

		/// <summary>Shown in the empty grid.</summary>
		public string Watermark
		{
			get { return watermark; }
			set { watermark = value ?? ""; grid.Invalidate(); }
		}

		/// <summary>The activity new notes link to and AreSelectedLinked asks about.</summary>
		public Controller.InheritedActivity ReferenceActivity
		{
			get { return referenceActivity; }
			set { referenceActivity = value; }
		}

		public int FilterViewId
		{
			get { return filterViewId; }
			set
			{
				filterViewId = value;
				if (filteredInColumn == null) return;
				ColumnFilter filter = filteredInColumn.Band.ColumnFilters[filteredInColumn];
				// Conditions are cleared first so views never stack: switching from 3 to 5 leaves
				// only an Equals 5 condition, and -1 leaves none.
				filter.FilterConditions.Clear();
				if (value != -1)
					filter.FilterConditions.Add(FilterComparisionOperator.Equals, value);
				grid.DisplayLayout.RefreshFilters();
			}
		}

		/// <summary>The hidden column holding each note's view mark.</summary>
		public UltraGridColumn FilteredInColumn
		{
			get { return filteredInColumn; }
		}

		public IEmbeddableRichTextBox ContentsRtfEditor
		{
			get { return contentsEditor.RichTextBoxEditor; }
		}

		public void Init(NotesShareControl.ViewTypes viewType, Controller.InheritedActivity referenceActivity, bool showActivityDetails)
		{
			this.referenceActivity = referenceActivity;
			// A new unfiltered DataView sorted by Created ascending over current rows only, so
			// deleted notes are not bound.
			grid.DataSource = new DataView(App.Controller.Notes, "", "Created", DataViewRowState.CurrentRows);
			UltraGridBand band = grid.DisplayLayout.Bands[0];
			foreach (UltraGridColumn column in band.Columns)
				column.Hidden = true;
			UltraGridColumn contents = band.Columns[App.Controller.Notes.ContentsColumn.ColumnName];
			contents.Hidden = false;
			contents.Editor = contentsEditor;
			contents.CellMultiLine = DefaultableBoolean.True;
			contents.Header.Caption = "Note";
			contents.Width = 400;
			UltraGridColumn privacy = band.Columns["Privacy"];
			privacy.Hidden = false;
			privacy.CellActivation = Activation.NoEdit;
			privacy.Width = 60;
			privacy.ValueList = new ValueList();
			privacy.ValueList.ValueListItems.Add((int)Controller.NotePrivacy.Private, "Private");
			privacy.ValueList.ValueListItems.Add((int)Controller.NotePrivacy.Public, "Public");
			UltraGridColumn created = band.Columns["Created"];
			created.Hidden = false;
			created.CellActivation = Activation.NoEdit;
			created.Width = 110;
			// An unbound column added to the band, not to the Notes table, so the marks live only
			// in the grid; reusing an existing one stops a second Init from adding a duplicate.
			filteredInColumn = band.Columns.Exists("FilteredIn") ? band.Columns["FilteredIn"] : band.Columns.Add("FilteredIn");
			filteredInColumn.DataType = typeof(int);
			filteredInColumn.Hidden = true;
			// Rows initialized while filteredInColumn was still null were skipped by
			// grid_InitializeRow, so this pass gives every current row its height and mark.
			foreach (UltraGridRow row in grid.Rows)
				InitializeNewRow(row);
			FilterViewId = filterViewId;
		}

		/// <summary>Sizes a row to its note and marks it for the current view when it is linked to the reference activity.</summary>
		public void InitializeNewRow(UltraGridRow row)
		{
			Controller.InheritedNote note = RowToNote(row);
			if (note == null) return;
			// The row is at least 20 pixels: UIHeight 12 gives 20, UIHeight 150 gives 150.
			row.Height = Math.Max(20, note.UIHeight);
			// A fresh unbound cell is null; -1 gives it an int that no active view id matches, so
			// a filtered view hides the row until it is marked.
			if (row.Cells[filteredInColumn].Value == null)
				row.Cells[filteredInColumn].Value = -1;
			// Example: with FilterViewId 7 and a note linked to the reference activity, the cell
			// becomes 7 and the note shows in that view.
			if (filterViewId != -1 && referenceActivity != null && note.IsLinkedToActivity(referenceActivity))
				row.Cells[filteredInColumn].Value = filterViewId;
		}

		public static Controller.InheritedNote RowToNote(UltraGridRow row)
		{
			DataRowView view = row == null ? null : row.ListObject as DataRowView;
			Controller.InheritedNote note = view == null ? null : view.Row as Controller.InheritedNote;
			return Util.IsRowThere(note) ? note : null;
		}

		public UltraGridRow NoteToRow(Controller.InheritedNote note)
		{
			if (note == null) return null;
			foreach (UltraGridRow row in grid.Rows)
				if (RowToNote(row) == note)
					return row;
			return null;
		}

		/// <summary>Marks the rows of the activity's linked notes with filterId; true when any was not marked so before.</summary>
		public bool MarkLinkedNotes(Controller.InheritedActivity activity, UltraGridColumn column, int filterId)
		{
			bool newlyAdded = false;
			foreach (Controller.InheritedNote note in activity.GetLinkedNotes())
			{
				UltraGridRow row = NoteToRow(note);
				if (row == null) continue;
				object mark = row.Cells[column].Value;
				// A non-int mark such as null counts as unmarked. Example: notes marked 5 and -1
				// with filterId 5: only the second changes, and the result is true.
				if (!(mark is int) || (int)mark != filterId)
				{
					row.Cells[column].Value = filterId;
					newlyAdded = true;
				}
			}
			return newlyAdded;
		}

		/// <summary>Null when no note is selected or there is no reference activity; else whether the first selected note is linked to it.</summary>
		public object AreSelectedLinked()
		{
			Controller.InheritedNote[] notes = GetSelectedNotes();
			// Null stands for an unknown answer, which is why the return type is object; otherwise
			// the result is a boxed bool.
			if (notes.Length == 0 || !Util.IsRowThere(referenceActivity))
				return null;
			return notes[0].IsLinkedToActivity(referenceActivity);
		}

		public Controller.InheritedNote CreateNewGridNote(string rtfContents, int height, Controller.InheritedActivity[] activitiesToLink)
		{
			// If any valid activity to link is shared, the shared-activity privacy applies.
			// Example: one shared and one unshared activity pick NewNotesOnSharedActivityPrivacy.
			bool shared = false;
			if (activitiesToLink != null)
				foreach (Controller.InheritedActivity a in activitiesToLink)
					shared |= Util.IsRowThere(a) && a.IsShared();
			return CreateNewGridNote(rtfContents, height, activitiesToLink,
				shared ? App.Preferences.NewNotesOnSharedActivityPrivacy : App.Preferences.NewNotesPrivacy);
		}

		/// <summary>Adds the note, linked to the activities, and makes its row the active one.</summary>
		public Controller.InheritedNote CreateNewGridNote(string rtfContents, int height, Controller.InheritedActivity[] activitiesToLink, Controller.NotePrivacy privacy)
		{
			ArrayList links = new ArrayList();
			if (activitiesToLink != null)
				foreach (Controller.InheritedActivity a in activitiesToLink)
					if (Util.IsRowThere(a)) links.Add(a);
			Controller.InheritedNote note = App.Controller.Notes.AddNote(rtfContents, height,
				(Controller.InheritedActivity[])links.ToArray(typeof(Controller.InheritedActivity)), privacy);
			UltraGridRow row = NoteToRow(note);
			if (row != null)
			{
				// The row is marked for the current view when it links to the reference activity,
				// and RefreshFilters lets it show before it is activated and scrolled into view.
				InitializeNewRow(row);
				grid.DisplayLayout.RefreshFilters();
				grid.ActiveRow = row;
				grid.ActiveRowScrollRegion.ScrollRowIntoView(row);
			}
			return note;
		}

		public Controller.InheritedNote[] GetSelectedNotes()
		{
			ArrayList notes = new ArrayList();
			foreach (UltraGridRow row in grid.Selected.Rows)
			{
				Controller.InheritedNote note = RowToNote(row);
				if (note != null) notes.Add(note);
			}
			// With nothing selected, the active row stands in for the selection; an empty array
			// means neither exists.
			if (notes.Count == 0 && RowToNote(grid.ActiveRow) != null)
				notes.Add(RowToNote(grid.ActiveRow));
			return (Controller.InheritedNote[])notes.ToArray(typeof(Controller.InheritedNote));
		}

		public int[] GetSelectedNotesIds()
		{
			Controller.InheritedNote[] notes = GetSelectedNotes();
			int[] ids = new int[notes.Length];
			for (int i = 0; i < ids.Length; i++) ids[i] = notes[i].Id;
			return ids;
		}

		#region Hit tests (screen points)
		public UIElement PointToUIElement(Point screenPoint)
		{
			UIElement root = grid.DisplayLayout.UIElement;
			return root == null ? null : root.ElementFromPoint(grid.PointToClient(screenPoint));
		}

		public UltraGridRow PointToRow(Point screenPoint)
		{
			return UltraGridEx.PointToRow(PointToUIElement(screenPoint));
		}

		public UltraGridCell PointToCell(Point screenPoint)
		{
			UIElement element = PointToUIElement(screenPoint);
			return element == null ? null : element.GetContext(typeof(UltraGridCell)) as UltraGridCell;
		}

		public Controller.InheritedNote PointToNote(Point screenPoint)
		{
			return RowToNote(PointToRow(screenPoint));
		}

		public UIElement PointToEmptyRowsAreaUIElement(Point screenPoint)
		{
			return UltraGridEx.EmptyRowsArea(grid.DisplayLayout.UIElement, grid.PointToClient(screenPoint));
		}
		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.grid = new Infragistics.Win.UltraWinGrid.UltraGrid();
			((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
			this.SuspendLayout();
			// 
			// grid
			// 
			this.grid.CreationFilter = new ContentsCreationFilter(this);
			this.grid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grid.Name = "grid";
			this.grid.TabIndex = 0;
			this.grid.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.grid_InitializeRow);
			this.grid.Paint += new System.Windows.Forms.PaintEventHandler(this.grid_Paint);
			this.grid.DragOver += new System.Windows.Forms.DragEventHandler(this.grid_DragOver);
			this.grid.DragDrop += new System.Windows.Forms.DragEventHandler(this.grid_DragDrop);
			// 
			// NotesGrid
			// 
			this.Controls.Add(this.grid);
			this.Name = "NotesGrid";
			this.Size = new System.Drawing.Size(624, 271);
			((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>Gives cells whose column uses a RichTextEditor the editor's element, which shows their text.</summary>
		private class ContentsCreationFilter : EmbeddableEditorOwnerBase, IUIElementCreationFilter
		{
			private NotesGrid notesGrid;

			internal ContentsCreationFilter(NotesGrid notesGrid)
			{
				this.notesGrid = notesGrid;
			}

			public bool BeforeCreateChildElements(UIElement parent)
			{
				return false;
			}

			public void AfterCreateChildElements(UIElement parent)
			{
				CellUIElement cellElement = parent as CellUIElement;
				RichTextEditor editor = cellElement == null ? null : cellElement.Column.Editor as RichTextEditor;
				if (editor == null) return;
				// The default text element is dropped so the text is not drawn twice under the
				// rich-text element.
				foreach (UIElement child in parent.ChildElements)
					if (child is EditorWithTextDisplayTextUIElement)
						parent.ChildElements.Remove(child);
				// The cell element is passed as owner context, which is what GetValue later
				// receives.
				UIElement element = editor.GetEmbeddableElement(parent, this, cellElement, null);
				element.Rect = cellElement.RectInsideBorders;
				parent.ChildElements.Add(element);
			}

			public override object GetValue(object ownerContext)
			{
				CellUIElement cellElement = ownerContext as CellUIElement;
				return cellElement == null ? null : cellElement.Cell.Value;
			}

			public override Control GetControl(object ownerContext)
			{
				return notesGrid.grid;
			}

			public override bool IsMultiLine(object ownerContext)
			{
				return true;
			}

			public override bool WrapText(object ownerContext)
			{
				return true;
			}
		}

		protected override void OnBackColorChanged(EventArgs e)
		{
			base.OnBackColorChanged(e);
			grid.BackColor = BackColor;
		}

		public override bool AllowDrop
		{
			get { return base.AllowDrop; }
			set { base.AllowDrop = value; grid.AllowDrop = value; }
		}

		private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
		{
			// Skips rows seen before Init has created the column, and re-initializations after a
			// change, so each row gets its height and mark once.
			if (filteredInColumn != null && !e.ReInitialize)
				InitializeNewRow(e.Row);
		}

		private void grid_Paint(object sender, PaintEventArgs e)
		{
			// FilteredInRowCount counts rows that pass the filter, so the watermark also shows
			// when a view hides every note, not only when the table is empty.
			if (watermark == "" || grid.Rows.FilteredInRowCount > 0) return;
			TextRenderer.DrawText(e.Graphics, watermark, Font, grid.ClientRectangle, SystemColors.GrayText,
				TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
		}

		private void grid_DragOver(object sender, DragEventArgs e)
		{
			// Forwards grid drag events to the control's own DragOver and DragDrop, so handlers
			// attached to the NotesGrid see drags over the grid.
			OnDragOver(e);
		}

		private void grid_DragDrop(object sender, DragEventArgs e)
		{
			OnDragDrop(e);
		}
	}
}
