// Stand-in for the Infragistics library (UltraWinGrid rows, cells, selection and scroll regions), written from the callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;

namespace Infragistics.Win.UltraWinGrid
{
	public enum RefreshRow { RefreshDisplay, FireInitializeRow }

	/// <summary>The rows of one band under one parent row, kept in step with their list.</summary>
	public class RowsCollection : IEnumerable
	{
		internal readonly IList List;
		List<UltraGridRow> rows = new List<UltraGridRow>();

		internal RowsCollection(UltraGridBand band, UltraGridRow parentRow, IList list)
		{
			Band = band; ParentRow = parentRow; List = list;
			var bl = list as IBindingList;
			if (bl != null) bl.ListChanged += OnListChanged;
		}

		public UltraGridBand Band { get; private set; }
		public UltraGridRow ParentRow { get; private set; }
		public int Count { get { return rows.Count; } }
		public UltraGridRow this[int index] { get { return rows[index]; } }
		public int IndexOf(UltraGridRow row) { return rows.IndexOf(row); }
		public bool Contains(UltraGridRow row) { return rows.Contains(row); }
		public ColumnFiltersCollection ColumnFilters { get { return Band.ColumnFilters; } }
		UltraGrid Grid { get { return Band.Grid; } }

		public UltraGridRow GetRowWithListIndex(int listIndex) { return rows.Find(r => r.ListIndex == listIndex); }
		public UltraGridRow[] GetFilteredInNonGroupByRows() { return rows.FindAll(r => !r.IsFilteredOut).ToArray(); }
		public int FilteredInNonGroupByRowCount { get { return rows.FindAll(r => !r.IsFilteredOut).Count; } }
		/// <summary>
		/// Every row here is built as an UltraGridRow from a list item, so this count always equals
		/// FilteredInNonGroupByRowCount, whereas in Infragistics FilteredInRowCount also counts the
		/// group-by rows under a band that is grouped.
		/// </summary>
		public int FilteredInRowCount { get { return FilteredInNonGroupByRowCount; } }
		public UltraGridRow[] All { get { return rows.ToArray(); } }
		public void Refresh(RefreshRow action) { foreach (var r in rows) r.Refresh(action); }
		public void ExpandAll(bool recursive) { foreach (var r in rows) r.ExpandAll(recursive); }
		public void CollapseAll(bool recursive) { foreach (var r in rows) r.CollapseAll(recursive); }
		public IEnumerator GetEnumerator() { return rows.ToArray().GetEnumerator(); }

		internal void Detach()
		{
			var bl = List as IBindingList;
			if (bl != null) bl.ListChanged -= OnListChanged;
			foreach (var r in rows) r.DetachChildren();
		}

		static object KeyOf(object listObject) { var drv = listObject as DataRowView; return drv != null ? drv.Row : listObject; }

		void OnListChanged(object sender, ListChangedEventArgs e)
		{
			if (Grid != null && Grid.SyncSuspended) { Grid.SyncPending = true; return; }
			if (e.ListChangedType == ListChangedType.ItemChanged && e.NewIndex >= 0 && e.NewIndex < List.Count)
			{
				UltraGridRow row = rows.Find(r => r.ListIndex == e.NewIndex);
				if (row != null && KeyOf(row.ListObject) == KeyOf(List[e.NewIndex]))
				{
					if (Grid != null) { Grid.FireInitializeRow(row, true); Grid.RowsChanged(); }
					return;
				}
			}
			if (e.ListChangedType == ListChangedType.PropertyDescriptorAdded || e.ListChangedType == ListChangedType.PropertyDescriptorChanged
				|| e.ListChangedType == ListChangedType.PropertyDescriptorDeleted)
				return;
			Sync(true);
		}

		/// <summary>Makes one row per list item, keeping the rows of items still there and marking the others deleted.</summary>
		internal void Sync(bool fireEvents)
		{
			var old = new Dictionary<object, UltraGridRow>();
			foreach (var r in rows) old[KeyOf(r.ListObject)] = r;
			var fresh = new List<UltraGridRow>();
			var added = new List<UltraGridRow>();
			for (int i = 0; i < List.Count; i++)
			{
				object o = List[i];
				object key = KeyOf(o);
				UltraGridRow row;
				if (old.TryGetValue(key, out row)) { old.Remove(key); row.ListObject = o; }
				else { row = new UltraGridRow(this, o); added.Add(row); }
				row.ListIndex = i;
				fresh.Add(row);
			}
			rows = fresh;
			foreach (var r in old.Values) { r.IsDeleted = true; r.DetachChildren(); if (Grid != null) Grid.Forget(r); }
			Sort();
			if (Grid != null)
			{
				foreach (var r in added) Grid.FireInitializeRow(r, false);
				if (fireEvents) Grid.RowsChanged();
			}
		}

		/// <summary>Orders the rows by the band's sorted columns, using a column's SortComparer on cells when it has one.</summary>
		internal void Sort()
		{
			var sorted = Band.SortedColumns.Items;
			if (sorted.Count == 0) { rows.Sort((a, b) => a.ListIndex.CompareTo(b.ListIndex)); return; }
			var keyed = new List<UltraGridRow>(rows);
			keyed.Sort((a, b) =>
			{
				foreach (var c in sorted)
				{
					int r = c.SortComparer != null ? c.SortComparer.Compare(a.Cells[c], b.Cells[c]) : GridUtils.Compare(a.Cells[c].Value, b.Cells[c].Value);
					if (c.SortIndicator == SortIndicator.Descending) r = -r;
					if (r != 0) return r;
				}
				return a.ListIndex.CompareTo(b.ListIndex);
			});
			rows = keyed;
		}
	}

	public class UltraGridChildBand
	{
		internal UltraGridChildBand(UltraGridRow parent, UltraGridBand band) { ParentRow = parent; Band = band; }
		public UltraGridRow ParentRow { get; private set; }
		public UltraGridBand Band { get; private set; }
		internal RowsCollection rows;
		public RowsCollection Rows
		{
			get
			{
				if (rows == null)
				{
					IList list = Band.ParentColumn.Descriptor.GetValue(ParentRow.ListObject) as IList ?? new ArrayList();
					rows = new RowsCollection(Band, ParentRow, list);
					rows.Sync(false);
				}
				return rows;
			}
		}
	}

	public class ChildBandsCollection : IEnumerable
	{
		readonly List<UltraGridChildBand> list = new List<UltraGridChildBand>();
		internal ChildBandsCollection(UltraGridRow row)
		{
			foreach (UltraGridColumn c in row.Band.Columns)
				if (c.ChildBand != null) list.Add(new UltraGridChildBand(row, c.ChildBand));
		}
		public int Count { get { return list.Count; } }
		public UltraGridChildBand this[int index] { get { return list[index]; } }
		public UltraGridChildBand this[string key] { get { return list.Find(b => string.Equals(b.Band.Key, key, StringComparison.OrdinalIgnoreCase)); } }
		public UltraGridChildBand this[UltraGridBand band] { get { return list.Find(b => b.Band == band); } }
		internal IEnumerable<UltraGridChildBand> Items { get { return list; } }
		public IEnumerator GetEnumerator() { return list.GetEnumerator(); }
	}

	public class UltraGridRow
	{
		CellsCollection cells;
		ChildBandsCollection childBands;
		Appearance appearance;
		bool expanded;
		internal Dictionary<UltraGridColumn, object> unbound;

		internal UltraGridRow(RowsCollection parent, object listObject) { ParentCollection = parent; ListObject = listObject; }

		public RowsCollection ParentCollection { get; private set; }
		public UltraGridBand Band { get { return ParentCollection.Band; } }
		public UltraGridRow ParentRow { get { return ParentCollection.ParentRow; } }
		public object ListObject { get; internal set; }
		public int ListIndex { get; internal set; }
		public int Index { get { return ParentCollection.IndexOf(this); } }
		/// <summary>Position among the rows shown, -1 when not shown.</summary>
		public int VisibleIndex { get { return Grid == null ? -1 : Grid.DisplayRows().IndexOf(this); } }
		public CellsCollection Cells { get { if (PendingInitialize) Initialize(); return cells ?? (cells = new CellsCollection(this)); } }
		/// <summary>A row a binding made is initialized when its cells are first used or it is first shown.</summary>
		internal bool PendingInitialize;
		internal void Initialize() { PendingInitialize = false; if (Grid != null && !IsDeleted) Grid.FireInitializeRow(this, false); }
		public ChildBandsCollection ChildBands { get { return childBands ?? (childBands = new ChildBandsCollection(this)); } }
		public Appearance Appearance { get { return appearance ?? (appearance = new Appearance()); } set { appearance = value; Invalidate(); } }
		internal Appearance AppearanceIfSet { get { return appearance; } }
		public object Tag { get; set; }
		public string Description { get; set; }
		public string ToolTipText { get; set; }
		public Activation Activation { get; set; }
		public bool IsDeleted { get; internal set; }
		/// <summary>
		/// This stub always answers true, even for an UltraGridGroupByRow, unlike Infragistics,
		/// where IsDataRow is false for group-by rows.
		/// </summary>
		public bool IsDataRow { get { return true; } }
		public bool InInitializeRowEvent { get; internal set; }
		public int Height { get; set; }
		bool hidden;
		public bool Hidden { get { return hidden; } set { if (hidden != value) { hidden = value; Changed(); } } }
		/// <summary>True when a filter of the band rejects the row.</summary>
		public bool IsFilteredOut { get { return !IsDeleted && !Band.ColumnFilters.Passes(this); } }
		public bool Expanded { get { return expanded; } set { if (expanded != value) { expanded = value; Changed(); } } }
		public void ExpandAll() { ExpandAll(true); }
		internal void ExpandAll(bool recursive)
		{
			Expanded = true;
			if (recursive) foreach (var b in ChildBands.Items) foreach (UltraGridRow r in b.Rows) r.ExpandAll(true);
		}
		public void CollapseAll() { CollapseAll(true); }
		internal void CollapseAll(bool recursive)
		{
			Expanded = false;
			if (recursive && childBands != null) foreach (var b in childBands.Items) if (b.rows != null) foreach (UltraGridRow r in b.rows) r.CollapseAll(true);
		}
		internal void DetachChildren()
		{
			if (childBands != null) foreach (var b in childBands.Items) if (b.rows != null) b.rows.Detach();
		}

		UltraGrid Grid { get { return Band.Grid; } }
		void Changed() { if (Grid != null) Grid.RowsChanged(); }
		void Invalidate() { if (Grid != null) Grid.Invalidate(); }

		public bool Selected
		{
			get { return Grid != null && Grid.Selected.Rows.Contains(this); }
			set { if (Grid != null && value != Selected) Grid.ChangeSelection(s => { if (value) s.Rows.AddItem(this); else s.Rows.RemoveItem(this); }, typeof(UltraGridRow)); }
		}
		public bool Activated { get { return Grid != null && Grid.ActiveRow == this; } }
		public bool Activate() { if (Grid == null) return false; Grid.ActiveRow = this; return Grid.ActiveRow == this; }

		/// <summary>Commits the pending edit of the list object.</summary>
		public bool Update()
		{
			if (Grid != null && !Grid.FireBeforeRowUpdate(this)) return false;
			var eo = ListObject as IEditableObject;
			if (eo != null) eo.EndEdit();
			if (Grid != null) Grid.RowUpdated(this);
			return true;
		}
		public void CancelUpdate() { var eo = ListObject as IEditableObject; if (eo != null) eo.CancelEdit(); }

		public bool Delete() { return Delete(true); }
		public bool Delete(bool displayPrompt) { return Grid != null ? Grid.DeleteRows(new[] { this }, displayPrompt) : RemoveFromList(); }
		internal bool RemoveFromList()
		{
			var drv = ListObject as DataRowView;
			if (drv != null) drv.Delete();
			else ParentCollection.List.Remove(ListObject);
			return true;
		}

		public void RefreshSortPosition() { ParentCollection.Sort(); Changed(); }
		public void Refresh() { Refresh(RefreshRow.RefreshDisplay); }
		public void Refresh(RefreshRow action)
		{
			if (action == RefreshRow.FireInitializeRow && Grid != null) Grid.FireInitializeRow(this, true);
			Invalidate();
		}
		public UIElement GetUIElement() { return Grid == null ? null : Grid.FindElement(typeof(RowUIElement), this); }
		public override string ToString() { return ListObject == null ? "" : ListObject.ToString(); }
	}

	public class UltraGridGroupByRow : UltraGridRow
	{
		internal UltraGridGroupByRow(RowsCollection parent, object value) : base(parent, null) { Value = value; }
		public object Value { get; private set; }
	}

	public class CellsCollection : IEnumerable
	{
		readonly UltraGridRow row;
		readonly Dictionary<UltraGridColumn, UltraGridCell> cells = new Dictionary<UltraGridColumn, UltraGridCell>();
		internal CellsCollection(UltraGridRow row) { this.row = row; }
		public int Count { get { return row.Band.Columns.Count; } }
		public UltraGridCell this[UltraGridColumn column]
		{
			get
			{
				UltraGridCell c;
				if (!cells.TryGetValue(column, out c)) cells[column] = c = new UltraGridCell(row, column);
				return c;
			}
		}
		public UltraGridCell this[int index] { get { return this[row.Band.Columns[index]]; } }
		public UltraGridCell this[string key] { get { return this[row.Band.Columns[key]]; } }
		public bool Exists(string key) { return row.Band.Columns.Exists(key); }
		public IEnumerator GetEnumerator() { foreach (UltraGridColumn c in row.Band.Columns) yield return this[c]; }
	}

	public class UltraGridCell
	{
		Appearance appearance, buttonAppearance;
		internal UltraGridCell(UltraGridRow row, UltraGridColumn column) { Row = row; Column = column; }
		public UltraGridRow Row { get; private set; }
		public UltraGridColumn Column { get; private set; }
		public UltraGridBand Band { get { return Column.Band; } }
		UltraGrid Grid { get { return Row.Band.Grid; } }

		/// <summary>The list object's value for a bound column, the row's own value for an unbound one.</summary>
		public object Value
		{
			get
			{
				if (Column.Descriptor != null) return Row.ListObject == null ? null : Column.Descriptor.GetValue(Row.ListObject);
				object v = null;
				if (Row.unbound != null) Row.unbound.TryGetValue(Column, out v);
				return v;
			}
			set
			{
				if (Column.Descriptor != null) Column.Descriptor.SetValue(Row.ListObject, value ?? DBNull.Value);
				else
				{
					if (Row.unbound == null) Row.unbound = new Dictionary<UltraGridColumn, object>();
					Row.unbound[Column] = value;
				}
				if (Grid != null) Grid.CellValueWritten(this);
			}
		}

		static System.Windows.Forms.RichTextBox rtfReader;

		/// <summary>The value as shown: a value list's display text, "" for null, the plain text of formatted (RTF) text.</summary>
		public string Text
		{
			get
			{
				if (IsInEditMode && Grid.EditText != null) return Grid.EditText;
				object v = Value;
				if (v == null || v is DBNull) return "";
				var item = Column.ValueList == null ? null : Column.ValueList.FindByDataValue(v);
				if (item != null) return item.DisplayText;
				if (!string.IsNullOrEmpty(Column.Format) && v is IFormattable) return ((IFormattable)v).ToString(Column.Format, null);
				if (v is DateTime) { var d = (DateTime)v; return d.TimeOfDay == TimeSpan.Zero ? d.ToShortDateString() : d.ToString("g"); }
				if (v is string && ((string)v).StartsWith(@"{\rtf"))
				{
					if (rtfReader == null) rtfReader = new System.Windows.Forms.RichTextBox();
					rtfReader.Rtf = (string)v;
					return rtfReader.Text.TrimEnd();
				}
				return v.ToString();
			}
		}
		public Appearance Appearance { get { return appearance ?? (appearance = new Appearance()); } set { appearance = value; if (Grid != null) Grid.Invalidate(); } }
		internal Appearance AppearanceIfSet { get { return appearance; } }
		public Appearance ButtonAppearance { get { return buttonAppearance ?? (buttonAppearance = new Appearance()); } set { buttonAppearance = value; if (Grid != null) Grid.Invalidate(); } }
		internal Appearance ButtonAppearanceIfSet { get { return buttonAppearance; } }
		public Activation Activation { get; set; }
		public ColumnStyle Style { get; set; }
		public ColumnStyle StyleResolved
		{
			get
			{
				if (Style != ColumnStyle.Default) return Style;
				if (Column.Style != ColumnStyle.Default) return Column.Style;
				return Column.DataType == typeof(bool) ? ColumnStyle.CheckBox : Column.ValueList != null ? ColumnStyle.DropDown : ColumnStyle.Edit;
			}
		}
		public CellDisplayStyle CellDisplayStyle { get; set; }
		public object Tag { get; set; }
		public string ToolTipText { get; set; }
		public int Width { get { return Column.Width; } }
		bool hidden;
		public bool Hidden { get { return hidden || Column.Hidden; } set { hidden = value; if (Grid != null) Grid.RowsChanged(); } }
		public EmbeddableEditorBase Editor { get; set; }
		public EmbeddableEditorBase EditorResolved { get { return Editor ?? Column.Editor ?? (Grid == null ? null : Grid.DefaultEditor(Column.DataType)); } }
		public bool IsInEditMode { get { return Grid != null && Grid.EditCell == this; } }
		/// <summary>True when cell, row, column and override all allow editing.</summary>
		public bool CanEnterEditMode
		{
			get
			{
				return Activation == Activation.AllowEdit && Row.Activation == Activation.AllowEdit && Column.CellActivation == Activation.AllowEdit
					&& Band.Resolve(o => o.AllowUpdate) != DefaultableBoolean.False && !Column.IsReadOnly;
			}
		}
		public bool DataChanged { get { return IsInEditMode && !Equals(Grid.EditText, Text); } }
		public bool Selected { get { return Grid != null && Grid.Selected.Cells.Contains(this); } }
		public bool Activated { get { return Grid != null && Grid.ActiveCell == this; } }
		public bool Activate() { if (Grid == null) return false; Grid.ActiveCell = this; return Grid.ActiveCell == this; }
		public UIElement GetUIElement() { return Grid == null ? null : Grid.FindElement(typeof(CellUIElement), this); }
		public int SelStart { get { return Grid != null ? Grid.EditSelStart : 0; } set { if (Grid != null) Grid.EditSelStart = value; } }
		public int SelLength { get { return Grid != null ? Grid.EditSelLength : 0; } set { if (Grid != null) Grid.EditSelLength = value; } }
		public void SelectAll() { SelStart = 0; SelLength = Text.Length; }
		public override string ToString() { return Text; }
	}

	public class SelectedRowsCollection : IEnumerable
	{
		readonly List<UltraGridRow> list = new List<UltraGridRow>();
		internal UltraGrid Grid;
		public int Count { get { return list.Count; } }
		public UltraGridRow this[int index] { get { return list[index]; } }
		public bool Contains(UltraGridRow row) { return list.Contains(row); }
		public int IndexOf(UltraGridRow row) { return list.IndexOf(row); }
		public UltraGridRow[] All { get { return list.ToArray(); } }
		public void Add(UltraGridRow row) { Change(s => s.Rows.AddItem(row)); }
		public void AddRange(UltraGridRow[] rows) { Change(s => { foreach (var r in rows) s.Rows.AddItem(r); }); }
		public void Remove(UltraGridRow row) { Change(s => s.Rows.RemoveItem(row)); }
		public void Clear() { if (list.Count > 0) Change(s => s.Rows.list.Clear()); }
		public void Sort() { list.Sort((a, b) => a.Index.CompareTo(b.Index)); }
		void Change(Action<Selected> a) { if (Grid != null) Grid.ChangeSelection(a, typeof(UltraGridRow)); else a(new Selected { rows = this }); }
		internal void AddItem(UltraGridRow row) { if (!list.Contains(row)) list.Add(row); }
		internal void RemoveItem(UltraGridRow row) { list.Remove(row); }
		internal void RemoveAllItems() { list.Clear(); }
		internal void CopyFrom(SelectedRowsCollection other) { list.Clear(); list.AddRange(other.list); }
		public IEnumerator GetEnumerator() { return list.ToArray().GetEnumerator(); }
	}

	public class SelectedCellsCollection : IEnumerable
	{
		readonly List<UltraGridCell> list = new List<UltraGridCell>();
		internal UltraGrid Grid;
		public int Count { get { return list.Count; } }
		public UltraGridCell this[int index] { get { return list[index]; } }
		public bool Contains(UltraGridCell cell) { return list.Contains(cell); }
		public void Add(UltraGridCell cell) { Change(s => { if (!s.Cells.list.Contains(cell)) s.Cells.list.Add(cell); }); }
		public void Remove(UltraGridCell cell) { Change(s => s.Cells.list.Remove(cell)); }
		public void Clear() { if (list.Count > 0) Change(s => s.Cells.list.Clear()); }
		void Change(Action<Selected> a) { if (Grid != null) Grid.ChangeSelection(a, typeof(UltraGridCell)); else a(new Selected { cells = this }); }
		internal void CopyFrom(SelectedCellsCollection other) { list.Clear(); list.AddRange(other.list); }
		internal void RemoveRow(UltraGridRow row) { list.RemoveAll(c => c.Row == row); }
		public IEnumerator GetEnumerator() { return list.ToArray().GetEnumerator(); }
	}

	public class Selected
	{
		internal SelectedRowsCollection rows = new SelectedRowsCollection();
		internal SelectedCellsCollection cells = new SelectedCellsCollection();
		public SelectedRowsCollection Rows { get { return rows; } }
		public SelectedCellsCollection Cells { get { return cells; } }
		internal Selected Clone()
		{
			var s = new Selected();
			s.rows.CopyFrom(rows); s.cells.CopyFrom(cells);
			return s;
		}
	}

	public class VisibleRow
	{
		internal VisibleRow(UltraGridRow row) { Row = row; }
		public UltraGridRow Row { get; private set; }
	}

	public class VisibleRowsCollection : IEnumerable
	{
		readonly List<UltraGridRow> rows;
		internal VisibleRowsCollection(List<UltraGridRow> rows) { this.rows = rows; }
		public int Count { get { return rows.Count; } }
		public VisibleRow this[int index] { get { return new VisibleRow(rows[index]); } }
		public bool Contains(UltraGridRow row) { return rows.Contains(row); }
		public IEnumerator GetEnumerator() { foreach (var r in rows) yield return new VisibleRow(r); }
	}

	/// <summary>The vertical scroll state: which display row is first.</summary>
	public class RowScrollRegion
	{
		readonly UltraGrid grid;
		internal RowScrollRegion(UltraGrid grid) { this.grid = grid; }
		public int Index { get { return 0; } }
		/// <summary>The area the region shows, headers included.</summary>
		public System.Drawing.Rectangle Rect { get { return grid.RootElement.Rect; } }
		public int ScrollPosition { get { return grid.FirstDisplayIndex; } set { grid.ScrollTo(value); } }
		public UltraGridRow FirstRow
		{
			get { var d = grid.DisplayRows(); return grid.FirstDisplayIndex < d.Count ? d[grid.FirstDisplayIndex] : null; }
			set { int i = grid.DisplayRows().IndexOf(value); if (i >= 0) grid.ScrollTo(i); }
		}
		public VisibleRowsCollection VisibleRows { get { return new VisibleRowsCollection(grid.VisibleRowList()); } }
		public void ScrollRowIntoView(UltraGridRow row) { grid.ScrollIntoView(row); }
		public void Scroll(RowScrollAction action)
		{
			int page = Math.Max(1, grid.VisibleRowList().Count - 1), n = grid.DisplayRows().Count;
			switch (action)
			{
				case RowScrollAction.LineUp: grid.ScrollTo(grid.FirstDisplayIndex - 1); break;
				case RowScrollAction.LineDown: grid.ScrollTo(grid.FirstDisplayIndex + 1); break;
				case RowScrollAction.PageUp: grid.ScrollTo(grid.FirstDisplayIndex - page); break;
				case RowScrollAction.PageDown: grid.ScrollTo(grid.FirstDisplayIndex + page); break;
				case RowScrollAction.Top: case RowScrollAction.FirstRow: grid.ScrollTo(0); break;
				case RowScrollAction.Bottom: case RowScrollAction.LastRow: grid.ScrollTo(n - 1); break;
			}
		}
	}
}
