// Stand-in for the Infragistics library (the UltraGrid control: binding, activation, selection, editing, events, printing), written from the callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinGrid
{
	public class UltraGrid : Control, ISupportInitialize
	{
		internal const int SelectorWidth = 15;
		readonly UltraGridLayout layout;
		readonly Selected selected = new Selected();
		readonly UIElementHost host;
		/// <summary>
		/// Only a vertical scroll bar exists in this stub, so columns wider than the control are
		/// clipped. The Infragistics grid also scrolls horizontally.
		/// </summary>
		readonly UltraWinScrollBar.UltraScrollBar vscroll = new UltraWinScrollBar.UltraScrollBar { Dock = DockStyle.Right };
		readonly RowScrollRegion scrollRegion;
		object dataSource;
		string dataMember = "";
		RowsCollection rows;
		UltraGridRow activeRow;
		UltraGridCell activeCell;
		List<UltraGridRow> display;
		bool elementsDirty = true;
		int firstDisplay, initLevel, updateLevel, syncSuspend;
		readonly Dictionary<Type, EmbeddableEditorBase> editors = new Dictionary<Type, EmbeddableEditorBase>();

		public UltraGrid()
		{
			layout = new UltraGridLayout(this);
			selected.rows.Grid = this; selected.cells.Grid = this;
			host = new UIElementHost(this) { Root = new UltraGridUIElement(this) };
			host.MouseEnterElement += (s, e) => OnMouseEnterElement(e);
			host.MouseLeaveElement += (s, e) => OnMouseLeaveElement(e);
			scrollRegion = new RowScrollRegion(this);
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.Selectable | ControlStyles.UserPaint, true);
			BackColor = SystemColors.Window;
			vscroll.Scroll += (s, e) => ScrollTo(e.NewValue);
			Controls.Add(vscroll);
		}

		#region Events
		public event InitializeLayoutEventHandler InitializeLayout;
		public event InitializeRowEventHandler InitializeRow;
		public event InitializeGroupByRowEventHandler InitializeGroupByRow;
		public event AfterSelectChangeEventHandler AfterSelectChange;
		public event BeforeSelectChangeEventHandler BeforeSelectChange;
		public event RowEventHandler BeforeRowActivate;
		public event EventHandler AfterRowActivate;
		public event CancelEventHandler BeforeRowDeactivate;
		public event CancelableCellEventHandler BeforeCellActivate;
		public event EventHandler AfterCellActivate;
		public event CellEventHandler CellChange;
		public event CellEventHandler ClickCellButton;
		public event DoubleClickRowEventHandler DoubleClickRow;
		public event BeforeRowsDeletedEventHandler BeforeRowsDeleted;
		public event CancelableRowEventHandler BeforeRowUpdate;
		public event BeforeSortChangeEventHandler BeforeSortChange;
		public event CancelEventHandler BeforeEnterEditMode;
		public event EventHandler AfterEnterEditMode;
		public event BeforeExitEditModeEventHandler BeforeExitEditMode;
		public event EventHandler AfterExitEditMode;
		public event AfterUltraGridPerformActionEventHandler AfterPerformAction;
		public event AfterColPosChangedEventHandler AfterColPosChanged;
		public event CancelEventHandler SelectionDrag;
		public event BeforeRowFilterDropDownEventHandler BeforeRowFilterDropDown;
		public event BeforeRowFilterChangedEventHandler BeforeRowFilterChanged;
		public event BeforeRowRegionScrollEventHandler BeforeRowRegionScroll;
		public event InitializePrintPreviewEventHandler InitializePrintPreview;
		public event InitializePrintEventHandler InitializePrint;
		public event BeforePrintEventHandler BeforePrint;
		public event InitializeLogicalPrintPageEventHandler InitializeLogicalPrintPage;
		public event UIElementEventHandler MouseEnterElement;
		public event UIElementEventHandler MouseLeaveElement;
		protected virtual void OnMouseEnterElement(UIElementEventArgs e) { if (MouseEnterElement != null) MouseEnterElement(this, e); }
		protected virtual void OnMouseLeaveElement(UIElementEventArgs e) { if (MouseLeaveElement != null) MouseLeaveElement(this, e); }
		bool On(GridEventIds id) { return EventManager.IsEnabled(id); }
		#endregion

		#region Settings
		public UltraGridLayout DisplayLayout { get { return layout; } }
		public GridEventManager EventManager { get; } = new GridEventManager();
		public UpdateMode UpdateMode { get; set; }
		/// <summary>
		/// In this stub SyncWithCurrencyManager is stored but never read, so the active row never
		/// follows a currency manager's position. In Infragistics it does while this is true.
		/// </summary>
		public bool SyncWithCurrencyManager { get; set; } = true;
		/// <summary>
		/// In this stub UseOsThemes is stored but never read, so painting looks the same whatever
		/// it holds. Infragistics switches between themed and plain drawing with it.
		/// </summary>
		public DefaultableBoolean UseOsThemes { get; set; }
		public IUIElementCreationFilter CreationFilter { get { return host.CreationFilter; } set { host.CreationFilter = value; RowsChanged(); } }
		public IUIElementDrawFilter DrawFilter { get { return host.DrawFilter; } set { host.DrawFilter = value; Invalidate(); } }
		public Selected Selected { get { return selected; } }
		public RowScrollRegion ActiveRowScrollRegion { get { return scrollRegion; } }
		RowsCollection noRows;
		/// <summary>The root rows; empty while nothing is bound.</summary>
		public RowsCollection Rows { get { if (SyncPending && rows != null) { SyncPending = false; rows.Sync(true); } return rows ?? noRows ?? (noRows = new RowsCollection(new UltraGridBand("", -1) { Layout = layout }, null, new ArrayList())); } }
		#endregion

		#region Binding
		public object DataSource { get { return dataSource; } set { SetDataBinding(value, dataMember); } }
		public string DataMember { get { return dataMember; } set { SetDataBinding(dataSource, value); } }

		public void SetDataBinding(object dataSource, string dataMember)
		{
			bool same = this.dataSource == dataSource && this.dataMember == (dataMember ?? "");
			this.dataSource = dataSource; this.dataMember = dataMember ?? "";
			if (same && rows != null) return;
			if (initLevel == 0) Bind();
			else if (rows != null) { rows.Detach(); rows = null; } // EndInit binds the new source
		}

		public void BeginInit() { initLevel++; }
		public void EndInit() { if (initLevel > 0 && --initLevel == 0 && dataSource != null && rows == null) Bind(); }

		/// <summary>Builds bands and columns from the list's item properties (relations become child bands), then the rows.</summary>
		void Bind()
		{
			ExitEditMode(true, true);
			if (rows != null) rows.Detach();
			rows = null; activeRow = null; activeCell = null; display = null;
			selected.rows.CopyFrom(new SelectedRowsCollection()); selected.cells.CopyFrom(new SelectedCellsCollection());
			layout.bands.Clear();
			if (dataSource == null) { RowsChanged(); return; }
			IList list;
			var ds = dataSource as DataSet;
			if (ds != null && dataMember.Length == 0) list = ds.Tables.Count > 0 ? ds.Tables[0].DefaultView : new ArrayList();
			else list = ListBindingHelper.GetList(dataSource, dataMember) as IList ?? new ArrayList();
			string key = ListBindingHelper.GetListName(list, null);
			UltraGridBand band = BuildBand(string.IsNullOrEmpty(key) ? "Band 0" : key, list, new PropertyDescriptor[0], null, null);
			if (On(GridEventIds.InitializeLayout) && InitializeLayout != null) InitializeLayout(this, new InitializeLayoutEventArgs(layout));
			rows = new RowsCollection(band, null, list);
			binding = true;
			try { rows.Sync(false); } finally { binding = false; }
			RowsChanged();
		}

		UltraGridBand BuildBand(string key, IList list, PropertyDescriptor[] path, UltraGridBand parent, UltraGridColumn parentColumn)
		{
			int index = layout.bands.Count;
			UltraGridBand saved = index < layout.serialized.Count ? layout.serialized[index] : null;
			var band = new UltraGridBand(key, parent == null ? -1 : parent.Index) { ParentBand = parent, ParentColumn = parentColumn };
			if (saved != null)
			{
				band.ColHeadersVisible = saved.ColHeadersVisible; band.Hidden = saved.Hidden;
			}
			layout.bands.Add(band);
			PropertyDescriptorCollection props = path.Length == 0 ? ListBindingHelper.GetListItemProperties(list) : ListBindingHelper.GetListItemProperties(list, path);
			foreach (PropertyDescriptor pd in props)
			{
				UltraGridColumn col = null;
				if (saved != null && saved.Columns.Exists(pd.Name)) col = saved.Columns[pd.Name];
				if (col == null) col = new UltraGridColumn(pd.Name);
				// A table column's own caption heads the grid column.
				DataColumn dc = path.Length == 0 ? (list as DataView)?.Table.Columns[pd.Name] : null;
				if (dc != null && dc.Caption != dc.ColumnName) col.Header.Caption = dc.Caption;
				col.Descriptor = pd;
				col.ChildBand = null;
				band.Columns.Insert(band.Columns.Count, col);
				// In this stub nested lists become child bands only down to a fixed depth of
				// eight. Infragistics takes that depth from the layout's MaxBandDepth setting.
				if (typeof(IList).IsAssignableFrom(pd.PropertyType) && path.Length < 8)
				{
					var p2 = new List<PropertyDescriptor>(path) { pd };
					col.ChildBand = BuildBand(pd.Name, list, p2.ToArray(), band, col);
				}
			}
			if (saved != null)
				foreach (UltraGridColumn c in saved.Columns)
					if (!band.Columns.Exists(c.Key)) { c.Descriptor = null; band.Columns.Insert(band.Columns.Count, c); }
			return band;
		}

		public void SuspendRowSynchronization() { syncSuspend++; }
		public void ResumeRowSynchronization()
		{
			if (syncSuspend > 0 && --syncSuspend == 0 && SyncPending) { SyncPending = false; if (rows != null) rows.Sync(true); }
		}
		internal bool SyncSuspended { get { return syncSuspend > 0; } }
		internal bool SyncPending;

		// The rows a binding makes are initialized when first used (see UltraGridRow.Initialize).
		readonly List<UltraGridRow> rowsToInitialize = new List<UltraGridRow>();
		bool binding;

		void InitializePendingRows()
		{
			if (rowsToInitialize.Count == 0 || binding) return;
			UltraGridRow[] pending = rowsToInitialize.ToArray();
			rowsToInitialize.Clear();
			foreach (UltraGridRow row in pending) if (row.PendingInitialize) row.Initialize();
		}

		internal void FireInitializeRow(UltraGridRow row, bool reInitialize)
		{
			if (binding && !reInitialize) { row.PendingInitialize = true; rowsToInitialize.Add(row); return; }
			// A change the handler makes to its own row's data does not raise the event for that row again.
			if (!On(GridEventIds.InitializeRow) || InitializeRow == null || row.InInitializeRowEvent) return;
			row.InInitializeRowEvent = true;
			try { InitializeRow(this, new InitializeRowEventArgs(row, reInitialize)); }
			finally { row.InInitializeRowEvent = false; }
		}

		/// <summary>Drops a deleted row from activation and selection.</summary>
		internal void Forget(UltraGridRow row)
		{
			if (activeCell != null && activeCell.Row == row) { ExitEditMode(true, true); activeCell = null; }
			if (activeRow == row) activeRow = null;
			selected.rows.RemoveItem(row); selected.cells.RemoveRow(row);
		}

		internal void Resort(UltraGridBand band)
		{
			if (rows == null) return;
			Action<RowsCollection> sort = null;
			sort = rc =>
			{
				if (rc.Band == band) rc.Sort();
				foreach (UltraGridRow r in rc) foreach (UltraGridChildBand cb in r.ChildBands) if (cb.rows != null) sort(cb.rows);
			};
			sort(rows);
			RowsChanged();
		}

		/// <summary>Rows, their order or their visibility changed: lay the grid out again.</summary>
		internal void RowsChanged() { display = null; elementsDirty = true; if (updateLevel == 0) Invalidate(); }

		public void BeginUpdate() { updateLevel++; }
		public void EndUpdate()
		{
			if (updateLevel == 0 || --updateLevel > 0) return;
			RowsChanged();
		}
		#endregion

		#region Display rows and scrolling
		/// <summary>The rows shown, in order: not hidden, not filtered out, children of expanded rows after them.</summary>
		internal List<UltraGridRow> DisplayRows()
		{
			InitializePendingRows();
			if (display != null) return display;
			display = new List<UltraGridRow>();
			if (rows != null) AddDisplay(rows);
			return display;
		}

		void AddDisplay(RowsCollection rc)
		{
			RowFilterAction fa = rc.Band.Resolve(o => o.RowFilterAction);
			foreach (UltraGridRow r in rc)
			{
				// In this stub filtered-out rows are dropped only for the default and hide
				// actions. For other filter actions they stay shown like any other row.
				// Infragistics instead disables them or gives them a filtered appearance.
				if (r.Hidden || r.IsDeleted || (r.IsFilteredOut && (fa == RowFilterAction.Default || fa == RowFilterAction.HideFilteredOutRows))) continue;
				display.Add(r);
				if (r.Expanded)
					foreach (UltraGridChildBand cb in r.ChildBands)
						if (!cb.Band.HiddenResolved) AddDisplay(cb.Rows);
			}
		}

		internal int FirstDisplayIndex { get { return Math.Max(0, Math.Min(firstDisplay, DisplayRows().Count - 1)); } }
		internal int HeaderHeight { get { return Font.Height + 6; } }
		internal int RowHeight
		{
			get { int pad = layout.Override.CellPadding < 0 ? 2 : layout.Override.CellPadding; return Math.Max(layout.Override.DefaultRowHeight, Font.Height + 2 * pad + 2); }
		}
		/// <summary>The group-by box's strip above the headers, shown in the OutlookGroupBy view style.</summary>
		internal int GroupByBoxHeight { get { return layout.ViewStyleBand == ViewStyleBand.OutlookGroupBy && !layout.GroupByBox.Hidden ? 2 * HeaderHeight : 0; } }
		int RowsAreaTop { get { return GroupByBoxHeight + (rows != null && rows.Band.ColHeadersVisible ? HeaderHeight : 0); } }
		int PageRows { get { return Math.Max(1, (ClientSize.Height - RowsAreaTop) / RowHeight); } }

		internal List<UltraGridRow> VisibleRowList()
		{
			var d = DisplayRows();
			return d.GetRange(FirstDisplayIndex, Math.Max(0, Math.Min(PageRows, d.Count - FirstDisplayIndex)));
		}

		internal void ScrollTo(int index)
		{
			index = Math.Max(0, Math.Min(index, DisplayRows().Count - 1));
			if (index == firstDisplay) return;
			var e = new BeforeRowRegionScrollEventArgs(scrollRegion, scrollRegion);
			if (BeforeRowRegionScroll != null) BeforeRowRegionScroll(this, e);
			if (e.Cancel) return;
			firstDisplay = index; elementsDirty = true; Invalidate();
		}

		internal void ScrollIntoView(UltraGridRow row)
		{
			int i = DisplayRows().IndexOf(row);
			if (i < 0) return;
			if (i < FirstDisplayIndex) ScrollTo(i);
			else if (i >= FirstDisplayIndex + PageRows) ScrollTo(i - PageRows + 1);
		}

		internal int Indent(UltraGridRow row)
		{
			int d = 0;
			for (UltraGridRow p = row.ParentRow; p != null; p = p.ParentRow) d++;
			return d * 20;
		}

		/// <summary>Where a column sits across the rows area, after fitting columns to the width when the layout asks so.</summary>
		internal Rectangle ColumnRect(UltraGridColumn col, int top, int height, int indent = 0)
		{
			var cols = col.Band.OrderedColumns();
			int x = (col.Band.Resolve(o => o.RowSelectors) != DefaultableBoolean.False ? SelectorWidth : 0) + indent;
			int avail = ClientSize.Width - (vscroll.Visible ? vscroll.Width : 0) - x, total = 0;
			foreach (var c in cols) total += c.Width;
			double scale = layout.AutoFitStyle == AutoFitStyle.ResizeAllColumns && total > 0 ? (double)avail / total : 1;
			foreach (var c in cols)
			{
				int w = (int)(c.Width * scale);
				if (layout.AutoFitStyle == AutoFitStyle.ExtendLastColumn && c == cols[cols.Count - 1]) w = Math.Max(w, avail - x);
				if (c == col) return new Rectangle(x, top, w, height);
				x += w;
			}
			return Rectangle.Empty;
		}
		#endregion

		#region Elements and painting
		internal UIElement RootElement { get { EnsureElements(); return host.Root; } }

		void EnsureElements()
		{
			if (!elementsDirty) return;
			elementsDirty = false;
			var d = DisplayRows();
			vscroll.Visible = d.Count > PageRows;
			vscroll.Maximum = Math.Max(0, d.Count - 1);
			vscroll.LargeChange = PageRows;
			vscroll.Value = Math.Min(FirstDisplayIndex, vscroll.Maximum);
			host.Root.Rect = new Rectangle(0, 0, ClientSize.Width - (vscroll.Visible ? vscroll.Width : 0), ClientSize.Height);
			host.Root.CreateChildElements(host.CreationFilter);
		}

		/// <summary>The element of the given type showing the given row, cell or header, if shown.</summary>
		internal UIElement FindElement(Type type, object context)
		{
			Func<UIElement, UIElement> find = null;
			find = e =>
			{
				if (type.IsInstanceOfType(e) && e.GetContext(context.GetType()) == context) return e;
				foreach (UIElement c in e.ChildElements) { var f = find(c); if (f != null) return f; }
				return null;
			};
			return find(RootElement);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && rows != null) { rows.Detach(); rows = null; }
			base.Dispose(disposing);
		}

		/// <summary>GotFocus is raised only while the event manager allows it.</summary>
		protected override void OnGotFocus(EventArgs e) { if (On(GridEventIds.GotFocus)) base.OnGotFocus(e); }

		protected override void OnResize(EventArgs e) { base.OnResize(e); elementsDirty = true; }
		protected override void OnFontChanged(EventArgs e) { base.OnFontChanged(e); elementsDirty = true; }

		protected override void OnPaint(PaintEventArgs e)
		{
			elementsDirty = true;
			EnsureElements();
			host.Paint(e.Graphics);
			base.OnPaint(e);
		}

		internal Appearance RowAppearance(UltraGridRow row)
		{
			var a = new Appearance();
			UltraGridBand b = row.Band;
			if (row == activeRow && Focused) b.ResolveAppearance("ActiveRowAppearance")?.MergeInto(a);
			if (row.Selected) { var s = b.ResolveAppearance("SelectedRowAppearance"); if (s != null) s.MergeInto(a); else { a.BackColor = SystemColors.Highlight; a.ForeColor = SystemColors.HighlightText; } }
			row.AppearanceIfSet?.MergeInto(a);
			b.ResolveAppearance("RowAppearance")?.MergeInto(a);
			layout.Find("Appearance")?.MergeInto(a);
			if (a.BackColor.IsEmpty) a.BackColor = BackColor;
			return a;
		}

		internal Appearance CellAppearance(UltraGridCell cell)
		{
			var a = new Appearance();
			cell.AppearanceIfSet?.MergeInto(a);
			if (cell.Row.Selected || (cell.Row == activeRow && Focused)) RowAppearance(cell.Row).MergeInto(a);
			cell.Column.Find("CellAppearance")?.MergeInto(a);
			cell.Band.ResolveAppearance("CellAppearance")?.MergeInto(a);
			RowAppearance(cell.Row).MergeInto(a);
			return a;
		}
		#endregion

		#region Activation and selection
		public UltraGridRow ActiveRow
		{
			get { return activeRow; }
			set
			{
				if (value == activeRow) return;
				if (activeRow != null && On(GridEventIds.BeforeRowDeactivate) && BeforeRowDeactivate != null)
				{
					var c = new CancelEventArgs();
					BeforeRowDeactivate(this, c);
					if (c.Cancel) return;
				}
				if (value != null && On(GridEventIds.BeforeRowActivate) && BeforeRowActivate != null) BeforeRowActivate(this, new RowEventArgs(value));
				if (!ExitEditMode(false, false)) return;
				UltraGridRow old = activeRow;
				if (old != null && pendingUpdate.Contains(old) && (UpdateMode == UpdateMode.Default || UpdateMode == UpdateMode.OnRowChange || UpdateMode == UpdateMode.OnRowChangeOrLostFocus)) old.Update();
				activeRow = value;
				if (activeCell != null && activeCell.Row != value) activeCell = null;
				if (value != null) ScrollIntoView(value);
				elementsDirty = true; Invalidate();
				if (On(GridEventIds.AfterRowActivate) && AfterRowActivate != null) AfterRowActivate(this, EventArgs.Empty);
			}
		}

		public UltraGridCell ActiveCell
		{
			get { return activeCell; }
			set
			{
				if (value == activeCell) return;
				if (value != null && On(GridEventIds.BeforeCellActivate) && BeforeCellActivate != null)
				{
					var c = new CancelableCellEventArgs(value);
					BeforeCellActivate(this, c);
					if (c.Cancel) return;
				}
				if (!ExitEditMode(false, false)) return;
				if (value != null) { ActiveRow = value.Row; if (activeRow != value.Row) return; }
				activeCell = value;
				Invalidate();
				if (value != null && On(GridEventIds.AfterCellActivate) && AfterCellActivate != null) AfterCellActivate(this, EventArgs.Empty);
			}
		}

		bool inSelChange;
		/// <summary>Applies a selection change after BeforeSelectChange allows it, then raises AfterSelectChange.</summary>
		internal void ChangeSelection(Action<Selected> change, Type type)
		{
			if (inSelChange) { change(selected); Invalidate(); return; }
			Selected proposed = selected.Clone();
			change(proposed);
			inSelChange = true;
			try
			{
				if (On(GridEventIds.BeforeSelectChange) && BeforeSelectChange != null)
				{
					var e = new BeforeSelectChangeEventArgs(type, proposed);
					BeforeSelectChange(this, e);
					if (e.Cancel) return;
				}
				selected.rows.CopyFrom(proposed.rows); selected.cells.CopyFrom(proposed.cells);
			}
			finally { inSelChange = false; }
			elementsDirty = true; Invalidate();
			if (On(GridEventIds.AfterSelectChange) && AfterSelectChange != null) AfterSelectChange(this, new AfterSelectChangeEventArgs(type));
		}

		/// <summary>Deletes rows from their lists after BeforeRowsDeleted allows it (and the user agrees when prompted).</summary>
		internal bool DeleteRows(UltraGridRow[] toDelete, bool displayPrompt)
		{
			if (toDelete.Length == 0 || toDelete[0].Band.Resolve(o => o.AllowDelete) == DefaultableBoolean.False) return false;
			var e = new BeforeRowsDeletedEventArgs(toDelete, displayPrompt);
			if (On(GridEventIds.BeforeRowsDeleted) && BeforeRowsDeleted != null) BeforeRowsDeleted(this, e);
			if (e.Cancel) return false;
			if (e.DisplayPromptMsg && MessageBox.Show(FindForm(), "You have selected " + toDelete.Length + " row(s) for deletion.\nChoose Yes to delete the rows or No to exit.",
				"Delete Rows", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return false;
			ExitEditMode(true, true);
			foreach (var r in toDelete) { Forget(r); r.RemoveFromList(); }
			RowsChanged();
			return true;
		}

		bool DeleteSelectedRows()
		{
			var l = selected.rows.All;
			if (l.Length == 0 && activeRow != null) l = new[] { activeRow };
			return DeleteRows(l, true);
		}

		readonly HashSet<UltraGridRow> pendingUpdate = new HashSet<UltraGridRow>();

		internal bool FireBeforeRowUpdate(UltraGridRow row)
		{
			if (!pendingUpdate.Contains(row)) return true;
			var e = new CancelableRowEventArgs(row);
			if (On(GridEventIds.BeforeRowUpdate) && BeforeRowUpdate != null) BeforeRowUpdate(this, e);
			return !e.Cancel;
		}

		internal void RowUpdated(UltraGridRow row) { pendingUpdate.Remove(row); }

		/// <summary>A cell value went to the list object: commit now when UpdateMode says so.</summary>
		internal void CellValueWritten(UltraGridCell cell)
		{
			pendingUpdate.Add(cell.Row);
			if (UpdateMode == UpdateMode.OnCellChange || UpdateMode == UpdateMode.OnCellChangeOrLostFocus) cell.Row.Update();
			RowsChanged();
		}

		#endregion

		#region Editing
		TextBox editBox;
		object editStart;
		internal UltraGridCell EditCell { get; private set; }
		internal string EditText { get { return editBox == null ? null : editBox.Text; } }
		internal int EditSelStart { get { return editBox == null ? 0 : editBox.SelectionStart; } set { if (editBox != null) editBox.SelectionStart = value; } }
		internal int EditSelLength { get { return editBox == null ? 0 : editBox.SelectionLength; } set { if (editBox != null) editBox.SelectionLength = value; } }

		readonly CellEditorOwner owner = new CellEditorOwner();

		/// <summary>Answers an editor's questions about the cell it edits (owner context: the cell's element or the cell).</summary>
		class CellEditorOwner : EmbeddableEditorOwnerBase
		{
			static UltraGridCell Cell(object ctx) { var e = ctx as CellUIElement; return e != null ? e.Cell : ctx as UltraGridCell; }
			public override object GetValue(object ctx) { var c = Cell(ctx); return c == null ? null : c.Value; }
			public override Control GetControl(object ctx) { var c = Cell(ctx); return c == null ? null : c.Band.Grid; }
			public override bool IsReadOnly(object ctx) { var c = Cell(ctx); return c == null || !c.CanEnterEditMode; }
			public override bool WrapText(object ctx) { var c = Cell(ctx); return c != null && c.Column.CellMultiLine == DefaultableBoolean.True; }
			public override bool IsMultiLine(object ctx) { return WrapText(ctx); }
			public override bool GetMaxLength(object ctx, out int maxLength) { var c = Cell(ctx); maxLength = c == null ? 0 : c.Column.MaxLength; return maxLength > 0; }
			public override bool ResolveAppearance(object ctx, ref AppearanceData appearance, ref AppearancePropFlags requestedProps)
			{
				var c = Cell(ctx);
				if (c == null) return false;
				c.Band.Grid.CellAppearance(c).MergeData(ref appearance, ref requestedProps);
				return true;
			}
		}

		internal EmbeddableEditorBase DefaultEditor(Type type)
		{
			Type k = type == typeof(DateTime) ? type : type == typeof(bool) ? type : typeof(string);
			EmbeddableEditorBase ed;
			if (!editors.TryGetValue(k, out ed))
				editors[k] = ed = k == typeof(DateTime) ? new DateTimeEditor() : k == typeof(bool) ? (EmbeddableEditorBase)new CheckEditor() : new EditorWithText();
			return ed;
		}

		/// <summary>Starts editing the active cell in a text box over it.</summary>
		bool EnterEditMode()
		{
			UltraGridCell cell = activeCell;
			if (cell == null || EditCell != null || !cell.CanEnterEditMode) return EditCell != null;
			ColumnStyle st = cell.StyleResolved;
			if (st == ColumnStyle.Button || st == ColumnStyle.CheckBox) return false;
			var c = new CancelEventArgs();
			// In this stub BeforeEnterEditMode and AfterEnterEditMode, like the exit-edit events
			// below, are raised without asking EventManager. Infragistics lets the event manager
			// disable these events too.
			if (BeforeEnterEditMode != null) BeforeEnterEditMode(this, c);
			if (c.Cancel) return false;
			EmbeddableEditorBase editor = cell.EditorResolved;
			UIElement cellElement = cell.GetUIElement();
			if (!editor.EnterEditMode(new EmbeddableUIElementBase(cellElement, owner, editor, (object)cellElement ?? cell))) return false;
			EditCell = cell;
			editStart = cell.Value;
			if (!editors.ContainsValue(editor))
			{
				if (AfterEnterEditMode != null) AfterEnterEditMode(this, EventArgs.Empty);
				return true;
			}
			editBox = new EmbeddableTextBoxWithUIPermissions { BorderStyle = BorderStyle.None, Text = cell.Text, Font = Font };
			if (cell.Column.MaxLength > 0) editBox.MaxLength = cell.Column.MaxLength;
			Rectangle r = cellElement != null ? cellElement.RectInsideBorders : new Rectangle(0, 0, 100, RowHeight);
			editBox.Bounds = new Rectangle(r.X + 1, r.Y + (r.Height - editBox.Height) / 2, r.Width - 2, editBox.Height);
			editBox.TextChanged += (s, e) =>
			{
				if (EditCell == null) return;
				editor.Value = editBox.Text;
				if (On(GridEventIds.CellChange) && CellChange != null) CellChange(this, new CellEventArgs(EditCell));
			};
			editBox.KeyDown += (s, e) =>
			{
				if (e.KeyCode == Keys.Escape) { ExitEditMode(true, false); e.Handled = true; }
				else if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Up || e.KeyCode == Keys.Down || e.KeyCode == Keys.Tab) { OnKeyDown(e); e.Handled = true; }
			};
			Controls.Add(editBox);
			editBox.Focus();
			editBox.SelectAll();
			if (AfterEnterEditMode != null) AfterEnterEditMode(this, EventArgs.Empty);
			return true;
		}

		/// <summary>Ends editing, writing the edited value unless cancelling; a handler may keep the edit unless forced.</summary>
		bool ExitEditMode(bool cancel, bool force)
		{
			UltraGridCell cell = EditCell;
			if (cell == null) return true;
			var e = new BeforeExitEditModeEventArgs(force, cancel);
			if (BeforeExitEditMode != null) BeforeExitEditMode(this, e);
			if (e.Cancel && !force) return false;
			EmbeddableEditorBase editor = cell.EditorResolved;
			object value = editor.Value;
			string text = editBox == null ? null : editBox.Text;
			EditCell = null;
			if (editBox != null) { Controls.Remove(editBox); editBox.Dispose(); editBox = null; }
			editor.ExitEditMode(true, !cancel);
			// An editor's value is written when the edit changed it; a value the program gave the cell meanwhile stays.
			if (!cancel && text == null && !Equals(value, editStart)) cell.Value = value;
			else if (!cancel && text != null && text != cell.Text)
			{
				try { cell.Value = Infragistics.Shared.Serialization.Utils.ConvertValue(value, cell.Column.DataType); }
				catch (Exception) { }
			}
			if (AfterExitEditMode != null) AfterExitEditMode(this, EventArgs.Empty);
			if (ContainsFocus) Focus();
			Invalidate();
			return true;
		}


		/// <summary>Carries out a keyboard-style action; false when it could not be done.</summary>
		public bool PerformAction(UltraGridAction action)
		{
			bool done = true;
			var d = DisplayRows();
			int i = activeRow == null ? -1 : d.IndexOf(activeRow);
			switch (action)
			{
				case UltraGridAction.ExitEditMode: done = ExitEditMode(false, false); break;
				case UltraGridAction.EnterEditMode: case UltraGridAction.EnterEditModeAndDropdown: done = EnterEditMode(); break;
				case UltraGridAction.FirstCellInRow: case UltraGridAction.LastCellInRow:
					if (activeRow == null) { done = false; break; }
					var cols = activeRow.Band.OrderedColumns();
					if (cols.Count == 0) { done = false; break; }
					ActiveCell = activeRow.Cells[action == UltraGridAction.FirstCellInRow ? cols[0] : cols[cols.Count - 1]];
					break;
				case UltraGridAction.NextCellByTab: case UltraGridAction.PrevCellByTab: done = Tab(action == UltraGridAction.NextCellByTab); break;
				case UltraGridAction.CommitRow: done = activeRow != null && activeRow.Update(); break;
				case UltraGridAction.CancelRowEditModeAndExit: ExitEditMode(true, true); if (activeRow != null) activeRow.CancelUpdate(); break;
				case UltraGridAction.PrevRow: done = MoveTo(i - 1); break;
				case UltraGridAction.NextRow: done = MoveTo(i + 1); break;
				case UltraGridAction.PageUpRow: done = MoveTo(Math.Max(0, i - PageRows)); break;
				case UltraGridAction.PageDownRow: done = MoveTo(Math.Min(d.Count - 1, i + PageRows)); break;
				case UltraGridAction.FirstRowInGrid: done = MoveTo(0); break;
				case UltraGridAction.LastRowInGrid: done = MoveTo(d.Count - 1); break;
				case UltraGridAction.DeactivateCell: done = ExitEditMode(false, false); if (done) ActiveCell = null; break;
				// In this stub ActivateCell only reports whether a cell is already active and
				// never activates one. Infragistics activates a cell for this action.
				case UltraGridAction.ActivateCell: done = activeCell != null; break;
				case UltraGridAction.ToggleRowExpansion: if (activeRow != null) activeRow.Expanded = !activeRow.Expanded; else done = false; break;
				case UltraGridAction.UndoCell: done = ExitEditMode(true, false); break;
				case UltraGridAction.DeleteRows: done = DeleteSelectedRows(); break;
				// In this stub every action not listed above is skipped and reports false.
				// Infragistics carries out the whole UltraGridAction list.
				default: done = false; break;
			}
			if (On(GridEventIds.AfterPerformAction) && AfterPerformAction != null) AfterPerformAction(this, new AfterUltraGridPerformActionEventArgs(action));
			return done;
		}

		bool MoveTo(int index)
		{
			var d = DisplayRows();
			if (index < 0 || index >= d.Count) return false;
			UltraGridRow row = d[index];
			UltraGridColumn col = activeCell == null ? null : activeCell.Column;
			ActiveRow = row;
			if (activeRow != row) return false;
			if (col != null && col.Band == row.Band) ActiveCell = row.Cells[col];
			SelectType st = row.Band.Resolve(o => o.SelectTypeRow);
			if (st != SelectType.None) ChangeSelection(s => { s.Rows.RemoveAllItems(); s.Rows.AddItem(row); }, typeof(UltraGridRow));
			return true;
		}

		bool Tab(bool forward)
		{
			if (activeRow == null) return false;
			var cols = activeRow.Band.OrderedColumns();
			int ci = activeCell == null ? -1 : cols.IndexOf(activeCell.Column);
			ci += forward ? 1 : -1;
			if (ci >= 0 && ci < cols.Count) { ActiveCell = activeRow.Cells[cols[ci]]; return true; }
			var d = DisplayRows();
			int ri = d.IndexOf(activeRow) + (forward ? 1 : -1);
			if (ri < 0 || ri >= d.Count) return false;
			var r = d[ri];
			var rc = r.Band.OrderedColumns();
			if (rc.Count == 0) return false;
			ActiveCell = r.Cells[forward ? rc[0] : rc[rc.Count - 1]];
			return true;
		}
		#endregion

		#region Mouse and keys
		Point downPoint;
		UltraGridRow downRow;
		bool dragStarted, selectOnUp;

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			Focus();
			downPoint = e.Location; downRow = null; dragStarted = selectOnUp = false;
			UIElement hit = RootElement.ElementFromPoint(e.Location);
			if (hit == null) return;
			if (EditCell != null && hit.GetContext(typeof(UltraGridCell)) != EditCell && !ExitEditMode(false, false)) return;
			if (e.Button == MouseButtons.Left)
			{
				for (UIElement b = hit; b != null; b = b.Parent)
					if (b is ButtonUIElementBase) { host.Click(e.Location); return; }
				var header = hit.GetContext(typeof(ColumnHeader)) as ColumnHeader;
				if (header != null)
				{
					if (hit is FilterDropDownButtonUIElement) ShowFilterDropDown(header.Column, new Point(hit.Rect.Left, hit.Rect.Bottom));
					else HeaderClicked(header.Column);
					return;
				}
			}
			var cell = hit.GetContext(typeof(UltraGridCell)) as UltraGridCell;
			var row = hit.GetContext(typeof(UltraGridRow)) as UltraGridRow;
			if (row == null) return;
			downRow = row;
			bool wasSelected = row.Selected;
			if (cell != null) ActiveCell = cell; else ActiveRow = row;
			if (activeRow != row) return;
			SelectType st = row.Band.Resolve(o => o.SelectTypeRow);
			if (st != SelectType.None && (e.Button == MouseButtons.Left || !wasSelected))
			{
				bool extended = st == SelectType.Default || st == SelectType.Extended || st == SelectType.ExtendedAutoDrag;
				bool autoDrag = st == SelectType.SingleAutoDrag || st == SelectType.ExtendedAutoDrag || st == SelectType.Default;
				if (extended && (ModifierKeys & Keys.Control) != 0) row.Selected = !wasSelected;
				else if (extended && (ModifierKeys & Keys.Shift) != 0 && selected.rows.Count > 0)
				{
					var d = DisplayRows();
					int a = d.IndexOf(selected.rows[0]), b = d.IndexOf(row);
					ChangeSelection(s => { s.Rows.RemoveAllItems(); for (int k = Math.Min(a, b); k <= Math.Max(a, b); k++) if (k >= 0) s.Rows.AddItem(d[k]); }, typeof(UltraGridRow));
				}
				// A click on one of several selected rows may start dragging them all; unless it does, the release selects it alone.
				else if (wasSelected && autoDrag && selected.rows.Count > 1) selectOnUp = true;
				else SelectOnly(row);
			}
			if (cell == null || e.Button != MouseButtons.Left) return;
			if (hit is CellButtonUIElement || hit.GetAncestor(typeof(CellButtonUIElement)) != null)
			{
				if (On(GridEventIds.ClickCellButton) && ClickCellButton != null) ClickCellButton(this, new CellEventArgs(cell));
			}
			else if (cell.StyleResolved == ColumnStyle.CheckBox && cell.CanEnterEditMode)
			{
				object v = cell.Value;
				cell.Value = !(v is bool && (bool)v);
				if (On(GridEventIds.CellChange) && CellChange != null) CellChange(this, new CellEventArgs(cell));
			}
			else
			{
				CellClickAction ca = row.Band.Resolve(o => o.CellClickAction);
				if (ca == CellClickAction.Edit || ca == CellClickAction.EditAndSelectText || ca == CellClickAction.Default) EnterEditMode();
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			host.MouseMove(e.Location);
			if (e.Button != MouseButtons.Left || downRow == null || dragStarted || !downRow.Selected) return;
			Size ds = SystemInformation.DragSize;
			if (Math.Abs(e.X - downPoint.X) < ds.Width && Math.Abs(e.Y - downPoint.Y) < ds.Height) return;
			dragStarted = true;
			SelectType st = downRow.Band.Resolve(o => o.SelectTypeRow);
			// Dragging a selected row starts a selection drag in every select type that selects rows.
			if (st != SelectType.None && SelectionDrag != null && On(GridEventIds.SelectionDrag))
				SelectionDrag(this, new CancelEventArgs());
		}

		protected override void OnMouseLeave(EventArgs e) { base.OnMouseLeave(e); host.MouseLeave(); }
		protected override void OnMouseUp(MouseEventArgs e) { base.OnMouseUp(e); if (selectOnUp && !dragStarted) SelectOnly(downRow); downRow = null; }

		void SelectOnly(UltraGridRow row) { ChangeSelection(s => { s.Rows.RemoveAllItems(); s.Rows.AddItem(row); }, typeof(UltraGridRow)); }

		protected override void OnDoubleClick(EventArgs e)
		{
			base.OnDoubleClick(e);
			UIElement hit = RootElement.ElementFromPoint(downPoint);
			var row = hit == null ? null : hit.GetContext(typeof(UltraGridRow)) as UltraGridRow;
			if (row != null && On(GridEventIds.DoubleClickRow) && DoubleClickRow != null) DoubleClickRow(this, new DoubleClickRowEventArgs(row));
		}

		protected override void OnMouseWheel(MouseEventArgs e) { base.OnMouseWheel(e); ScrollTo(FirstDisplayIndex - Math.Sign(e.Delta) * 3); }

		protected override bool IsInputKey(Keys keyData)
		{
			switch (keyData & Keys.KeyCode)
			{
				case Keys.Up: case Keys.Down: case Keys.Left: case Keys.Right: case Keys.PageUp: case Keys.PageDown: case Keys.Home: case Keys.End: return true;
			}
			return base.IsInputKey(keyData);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (e.Handled) return;
			switch (e.KeyCode)
			{
				case Keys.Up: PerformAction(UltraGridAction.PrevRow); break;
				case Keys.Down: PerformAction(UltraGridAction.NextRow); break;
				case Keys.PageUp: PerformAction(UltraGridAction.PageUpRow); break;
				case Keys.PageDown: PerformAction(UltraGridAction.PageDownRow); break;
				case Keys.Home: if (e.Control) PerformAction(UltraGridAction.FirstRowInGrid); else return; break;
				case Keys.End: if (e.Control) PerformAction(UltraGridAction.LastRowInGrid); else return; break;
				case Keys.F2: PerformAction(UltraGridAction.EnterEditMode); break;
				case Keys.Enter: if (EditCell != null) PerformAction(UltraGridAction.ExitEditMode); else return; break;
				case Keys.Escape: if (EditCell != null) ExitEditMode(true, false); else return; break;
				case Keys.Tab: if (EditCell != null) PerformAction(e.Shift ? UltraGridAction.PrevCellByTab : UltraGridAction.NextCellByTab); else return; break;
				case Keys.Delete: if (EditCell == null) DeleteSelectedRows(); else return; break;
				default: return;
			}
			e.Handled = true;
		}

		void HeaderClicked(UltraGridColumn col)
		{
			UltraGridBand band = col.Band;
			HeaderClickAction a = band.Resolve(o => o.HeaderClickAction);
			if ((a != HeaderClickAction.SortSingle && a != HeaderClickAction.SortMulti) || col.SortIndicator == SortIndicator.Disabled) return;
			bool desc = band.SortedColumns.Contains(col) && col.SortIndicator == SortIndicator.Ascending;
			var proposed = new SortedColumnsCollection(new UltraGridBand(band.Key, -1));
			if (a == HeaderClickAction.SortMulti && (ModifierKeys & Keys.Control) != 0)
				foreach (UltraGridColumn c in band.SortedColumns) if (c != col) proposed.Items.Add(c);
			proposed.Items.Add(col);
			if (On(GridEventIds.BeforeSortChange) && BeforeSortChange != null)
			{
				var e = new BeforeSortChangeEventArgs(band, proposed);
				BeforeSortChange(this, e);
				if (e.Cancel) return;
			}
			var keep = new List<UltraGridColumn>(proposed.Items);
			band.SortedColumns.Clear();
			foreach (var c in keep) band.SortedColumns.Add(c, c == col ? desc : c.SortIndicator == SortIndicator.Descending);
		}

		/// <summary>Offers the column's values (after BeforeRowFilterDropDown may change the list) and filters on the one picked.</summary>
		void ShowFilterDropDown(UltraGridColumn col, Point at)
		{
			var vl = new ValueList();
			var seen = new HashSet<string>();
			// In this stub the dropdown offers only "(All)" and the distinct texts of the root
			// rows, even for a column of a child band. Infragistics adds further entries such as
			// "(Custom)" and takes values from the rows of the column's own band.
			vl.ValueListItems.Add(DBNull.Value, "(All)");
			if (rows != null)
				foreach (UltraGridRow r in rows)
				{
					string t = r.Cells[col].Text;
					if (seen.Add(t)) vl.ValueListItems.Add(r.Cells[col].Value, t);
				}
			var e = new BeforeRowFilterDropDownEventArgs(col, vl);
			if (BeforeRowFilterDropDown != null) BeforeRowFilterDropDown(this, e);
			if (e.Cancel) return;
			var menu = new ContextMenuStrip();
			foreach (ValueListItem item in vl.ValueListItems)
			{
				ValueListItem it = item;
				menu.Items.Add(it.DisplayText, null, (s, a) =>
				{
					var f = new ColumnFilter(col);
					if (!(it.DataValue is DBNull)) f.FilterConditions.Add(FilterComparisionOperator.Equals, it.DataValue);
					var c = new BeforeRowFilterChangedEventArgs(col, f);
					if (BeforeRowFilterChanged != null) BeforeRowFilterChanged(this, c);
					if (c.Cancel) { Invalidate(); return; }
					col.Band.ColumnFilters.Set(f);
					RowsChanged();
				});
			}
			menu.Show(this, at);
		}
		#endregion

		#region Printing
		public void Print() { Print(layout, RowPropertyCategories.All); }
		public void PrintPreview() { PrintPreview(layout, RowPropertyCategories.All); }

		/// <summary>
		/// In this stub the categories argument is ignored, so every print shows the same content.
		/// Infragistics uses it to choose which row properties are printed.
		/// </summary>
		public void Print(UltraGridLayout printLayout, RowPropertyCategories categories)
		{
			var doc = new Printing.UltraPrintDocument();
			var pl = PrintCopy(printLayout);
			var info = new LogicalPageLayoutInfo();
			var e = new CancelablePrintEventArgs(pl, info, doc);
			if (InitializePrint != null) InitializePrint(this, e);
			if (e.Cancel) return;
			if (BeforePrint != null) BeforePrint(this, e);
			if (e.Cancel) return;
			Render(doc, pl, info);
			doc.Print();
		}

		/// <summary>
		/// In this stub the categories argument is ignored here too. Unlike Print, this path raises
		/// no BeforePrint.
		/// </summary>
		public void PrintPreview(UltraGridLayout printLayout, RowPropertyCategories categories)
		{
			var doc = new Printing.UltraPrintDocument();
			var pl = PrintCopy(printLayout);
			var info = new LogicalPageLayoutInfo();
			var e = new CancelablePrintPreviewEventArgs(pl, info, doc);
			if (InitializePrintPreview != null) InitializePrintPreview(this, e);
			if (e.Cancel) return;
			Render(doc, pl, info);
			using (var dlg = new PrintPreviewDialog { Document = doc }) dlg.ShowDialog(FindForm());
		}

		/// <summary>A layout whose columns can be hidden or renamed for printing without touching the grid.</summary>
		UltraGridLayout PrintCopy(UltraGridLayout source)
		{
			// In this stub only band keys, column keys, widths, captions, positions, hidden flags
			// and the row-selector setting are copied. Infragistics' print layout carries the
			// whole display layout, appearances included.
			var pl = new UltraGridLayout();
			foreach (UltraGridBand b in source.Bands)
			{
				var nb = new UltraGridBand(b.Key, b.ParentIndex);
				foreach (UltraGridColumn c in b.Columns)
				{
					var nc = new UltraGridColumn(c.Key) { Hidden = c.Hidden || c.IsChaptered, Width = c.Width };
					nc.Header.Caption = c.Header.Caption; nc.Header.VisiblePosition = c.Header.VisiblePosition;
					nb.Columns.Insert(nb.Columns.Count, nc);
				}
				pl.bands.Add(nb);
			}
			pl.Override.RowSelectors = source.Override.RowSelectors;
			return pl;
		}

		void Render(PrintDocument doc, UltraGridLayout pl, LogicalPageLayoutInfo info)
		{
			int next = 0, page = 0;
			doc.PrintPage += (s, e) =>
			{
				page++;
				var pe = new CancelableLogicalPrintPageEventArgs(info, page);
				if (InitializeLogicalPrintPage != null) InitializeLogicalPrintPage(this, pe);
				Graphics g = e.Graphics;
				Rectangle m = e.MarginBounds;
				// Mono's printer graphics places text in points whatever the page unit (and clips away text laid out in a
				// rectangle of display units), so a printed page is drawn in points; the preview's page is an image.
				if (!doc.PrintController.IsPreview) { g.PageUnit = GraphicsUnit.Point; m = new Rectangle(m.X * 72 / 100, m.Y * 72 / 100, m.Width * 72 / 100, m.Height * 72 / 100); }
				float y = m.Top, lh = Font.GetHeight(g) + 4;
				if (!string.IsNullOrEmpty(info.PageHeader)) { g.DrawString(info.PageHeader.Replace("<#>", page.ToString()), Font, Brushes.Black, m.Left, y); y += lh * 1.5f; }
				List<UltraGridRow> d = DisplayRows();
				UltraGridBand band = pl.Bands.Count > 0 ? pl.Bands[0] : null;
				var cols = band == null ? new List<UltraGridColumn>() : band.OrderedColumns();
				float total = 0; foreach (var c in cols) total += c.Width;
				float scale = total > 0 ? m.Width / total : 1, x = m.Left;
				// In this stub the page shows the first band's columns as plain black text, and
				// child rows are printed under those columns by matching key. Infragistics renders
				// the printed grid with its bands, headers and appearances.
				foreach (var c in cols) { g.DrawString(c.Header.Caption ?? c.Key, Font, Brushes.Black, new RectangleF(x, y, c.Width * scale, lh)); x += c.Width * scale; }
				y += lh;
				for (; next < d.Count && y + lh < m.Bottom - lh; next++, y += lh)
				{
					x = m.Left;
					foreach (var c in cols)
					{
						UltraGridRow r = d[next];
						string t = r.Band.Columns.Exists(c.Key) ? r.Cells[c.Key].Text : "";
						g.DrawString(t, Font, Brushes.Black, new RectangleF(x, y, c.Width * scale, lh));
						x += c.Width * scale;
					}
				}
				if (!string.IsNullOrEmpty(info.PageFooter)) g.DrawString(info.PageFooter.Replace("<#>", page.ToString()), Font, Brushes.Black, m.Left, m.Bottom - lh);
				e.HasMorePages = next < d.Count;
				if (!e.HasMorePages) { next = 0; page = 0; }
			};
		}
		#endregion
	}
}
