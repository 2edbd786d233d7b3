// Stand-in for the Infragistics library (UltraWinGrid layout, overrides, bands, columns, sorting and filters), written from the callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;

namespace Infragistics.Win.UltraWinGrid
{
	/// <summary>Appearances held by name and made on first use.</summary>
	public abstract class AppearanceHolder
	{
		readonly Dictionary<string, Appearance> apps = new Dictionary<string, Appearance>(StringComparer.OrdinalIgnoreCase);
		protected Appearance Get([CallerMemberName] string name = null)
		{
			Appearance a;
			if (!apps.TryGetValue(name, out a)) apps[name] = a = new Appearance();
			return a;
		}
		protected void Set(Appearance value, [CallerMemberName] string name = null) { apps[name] = value; }
		/// <summary>The appearance if it was ever used, else null.</summary>
		internal Appearance Find(string name) { Appearance a; apps.TryGetValue(name, out a); return a; }
	}

	public class UltraGridOverride : AppearanceHolder
	{
		public Appearance ActiveRowAppearance { get { return Get(); } set { Set(value); } }
		public Appearance ActiveCellAppearance { get { return Get(); } set { Set(value); } }
		public Appearance RowAppearance { get { return Get(); } set { Set(value); } }
		public Appearance CellAppearance { get { return Get(); } set { Set(value); } }
		public Appearance SelectedRowAppearance { get { return Get(); } set { Set(value); } }
		public Appearance HeaderAppearance { get { return Get(); } set { Set(value); } }
		public Appearance RowSelectorAppearance { get { return Get(); } set { Set(value); } }
		public Appearance CardAreaAppearance { get { return Get(); } set { Set(value); } }
		public Appearance GroupByRowAppearance { get { return Get(); } set { Set(value); } }
		public Appearance TemplateAddRowAppearance { get { return Get(); } set { Set(value); } }
		public DefaultableBoolean RowSelectors { get; set; }
		public SelectType SelectTypeRow { get; set; }
		public SelectType SelectTypeCell { get; set; }
		public SelectType SelectTypeCol { get; set; }
		public SelectType SelectTypeGroupByRow { get; set; }
		public CellClickAction CellClickAction { get; set; }
		public HeaderClickAction HeaderClickAction { get; set; }
		public AllowColMoving AllowColMoving { get; set; }
		public AllowColSizing AllowColSizing { get; set; }
		public AllowColSwapping AllowColSwapping { get; set; }
		public AllowGroupMoving AllowGroupMoving { get; set; }
		public AllowGroupSwapping AllowGroupSwapping { get; set; }
		public AllowAddNew AllowAddNew { get; set; }
		public DefaultableBoolean AllowDelete { get; set; }
		public DefaultableBoolean AllowUpdate { get; set; }
		public DefaultableBoolean AllowGroupBy { get; set; }
		public DefaultableBoolean AllowRowFiltering { get; set; }
		public DefaultableBoolean GroupByColumnsHidden { get; set; }
		public DefaultableBoolean CellMultiLine { get; set; }
		public TipStyle TipStyleCell { get; set; }
		public UIElementBorderStyle BorderStyleCell { get; set; }
		public UIElementBorderStyle BorderStyleRow { get; set; }
		public int RowSpacingBefore { get; set; }
		public int RowSpacingAfter { get; set; }
		public int RowSelectorWidth { get; set; }
		public RowSelectorHeaderStyle RowSelectorHeaderStyle { get; set; }
		public RowSizing RowSizing { get; set; }
		public HeaderStyle HeaderStyle { get; set; }
		public RowFilterMode RowFilterMode { get; set; }
		public RowFilterAction RowFilterAction { get; set; }
		public FilterUIType FilterUIType { get; set; }
		public FilterClearButtonLocation FilterClearButtonLocation { get; set; }
		public FilterEvaluationTrigger FilterEvaluationTrigger { get; set; }
		public int CellPadding { get; set; } = -1;
		public int DefaultRowHeight { get; set; }
		public RowLayoutSizing AllowRowLayoutCellSizing { get; set; }
		public ColumnSizingArea ColumnSizingArea { get; set; }
		public int MaxSelectedRows { get; set; }
		public SummaryDisplayAreas SummaryDisplayArea { get; set; }
		public SupportDataErrorInfo SupportDataErrorInfo { get; set; }
		public string TemplateAddRowPrompt { get; set; }
	}

	public class GroupByBox : AppearanceHolder
	{
		public Appearance Appearance { get { return Get(); } set { Set(value); } }
		public Appearance BandLabelAppearance { get { return Get(); } set { Set(value); } }
		public Appearance PromptAppearance { get { return Get(); } set { Set(value); } }
		public bool Hidden { get; set; }
		public UIElementBorderStyle BorderStyle { get; set; }
	}

	public class ScrollBarLook
	{
		public DefaultableBoolean ShowMinMaxButtons { get; set; }
	}

	public class EmptyRowSettings
	{
		public bool ShowEmptyRows { get; set; }
	}

	public class UltraGridLayout : AppearanceHolder
	{
		readonly UltraGridOverride ovr = new UltraGridOverride();
		readonly AppearancesCollection appearances = new AppearancesCollection();
		readonly ValueListsCollection valueLists = new ValueListsCollection();
		internal readonly BandsCollection bands;
		internal readonly List<UltraGridBand> serialized = new List<UltraGridBand>();

		public UltraGridLayout() { bands = new BandsCollection(this); }
		internal UltraGridLayout(UltraGrid grid) : this() { Grid = grid; }

		public UltraGrid Grid { get; internal set; }
		public UltraGridOverride Override { get { return ovr; } }
		public BandsCollection Bands { get { return bands; } }
		public AppearancesCollection Appearances { get { return appearances; } }
		public ValueListsCollection ValueLists { get { return valueLists; } }
		public Appearance Appearance { get { return Get(); } set { Set(value); } }
		public GroupByBox GroupByBox { get; } = new GroupByBox();
		public ScrollBarLook ScrollBarLook { get; } = new ScrollBarLook();
		public EmptyRowSettings EmptyRowSettings { get; } = new EmptyRowSettings();
		public ScrollStyle ScrollStyle { get; set; }
		public ScrollBounds ScrollBounds { get; set; }
		public Scrollbars Scrollbars { get; set; }
		public AutoFitStyle AutoFitStyle { get; set; }
		public LoadStyle LoadStyle { get; set; }
		public int MaxBandDepth { get; set; } = 100;
		public int InterBandSpacing { get; set; }
		public RowConnectorStyle RowConnectorStyle { get; set; }
		public Image FilterDropDownButtonImage { get; set; }
		public Image FilterDropDownButtonImageActive { get; set; }
		public ViewStyleBand ViewStyleBand { get; set; }
		public ViewStyle ViewStyle { get; set; }
		public UIElementBorderStyle BorderStyle { get; set; }
		public DefaultableBoolean CaptionVisible { get; set; }
		public int MaxColScrollRegions { get; set; }
		public int MaxRowScrollRegions { get; set; }
		public TabNavigation TabNavigation { get; set; }

		/// <summary>Bands set up in the designer; binding takes their column settings by key.</summary>
		public List<UltraGridBand> BandsSerializer { get { return serialized; } }

		/// <summary>The grid's root element, laid out for the current rows.</summary>
		public UltraGridUIElement UIElement { get { return Grid == null ? null : (UltraGridUIElement)Grid.RootElement; } }

		/// <summary>Evaluates the column filters again for every row.</summary>
		public void RefreshFilters() { if (Grid != null) Grid.RowsChanged(); }
	}

	public class BandsCollection : IEnumerable
	{
		readonly List<UltraGridBand> list = new List<UltraGridBand>();
		internal BandsCollection(UltraGridLayout layout) { Layout = layout; }
		public UltraGridLayout Layout { get; private set; }
		public int Count { get { return list.Count; } }
		public UltraGridBand this[int index] { get { return list[index]; } }
		public UltraGridBand this[string key] { get { foreach (UltraGridBand b in list) if (string.Equals(b.Key, key, StringComparison.OrdinalIgnoreCase)) return b; throw new ArgumentException("No band " + key); } }
		public bool Exists(string key) { return list.Exists(b => string.Equals(b.Key, key, StringComparison.OrdinalIgnoreCase)); }
		internal void Clear() { list.Clear(); }
		internal void Add(UltraGridBand band) { band.Index = list.Count; band.Layout = Layout; list.Add(band); }
		public IEnumerator GetEnumerator() { return list.GetEnumerator(); }
	}

	public class UltraGridBand
	{
		readonly ColumnsCollection columns;
		UltraGridOverride ovr;
		public UltraGridBand(string key, int parentIndex)
		{
			Key = key; ParentIndex = parentIndex; columns = new ColumnsCollection(this);
			SortedColumns = new SortedColumnsCollection(this);
			ColumnFilters = new ColumnFiltersCollection(this);
			Header = new BandHeader(this);
		}
		public string Key { get; set; }
		public int Index { get; internal set; }
		internal int ParentIndex;
		public UltraGridLayout Layout { get; internal set; }
		public UltraGridBand ParentBand { get; internal set; }
		public UltraGridColumn ParentColumn { get; internal set; }
		public ColumnsCollection Columns { get { return columns; } }
		public UltraGridOverride Override { get { return ovr ?? (ovr = new UltraGridOverride()); } }
		public SortedColumnsCollection SortedColumns { get; private set; }
		public ColumnFiltersCollection ColumnFilters { get; private set; }
		public BandHeader Header { get; private set; }
		public bool AutoPreviewEnabled { get; set; }
		public int Indentation { get; set; } = -1;
		public bool UseRowLayout { get; set; }
		public bool ColHeadersVisible { get; set; } = true;
		public bool Hidden { get; set; }
		public bool HiddenResolved { get { return Hidden || (Layout != null && Index > Layout.MaxBandDepth - 1); } }
		internal UltraGrid Grid { get { return Layout == null ? null : Layout.Grid; } }

		/// <summary>A band override value when set, else the layout's.</summary>
		internal T Resolve<T>(Func<UltraGridOverride, T> get)
		{
			if (ovr != null && !Equals(get(ovr), default(T))) return get(ovr);
			return Layout == null ? default(T) : get(Layout.Override);
		}
		internal Appearance ResolveAppearance(string name)
		{
			return (ovr == null ? null : ovr.Find(name)) ?? (Layout == null ? null : Layout.Override.Find(name));
		}

		/// <summary>Visible columns in display order.</summary>
		internal List<UltraGridColumn> OrderedColumns()
		{
			var l = new List<UltraGridColumn>();
			foreach (UltraGridColumn c in columns) if (!c.Hidden && !c.IsChaptered) l.Add(c);
			l.Sort((a, b) => a.Header.VisiblePosition != b.Header.VisiblePosition ? a.Header.VisiblePosition.CompareTo(b.Header.VisiblePosition) : a.Index.CompareTo(b.Index));
			return l;
		}
	}

	public class ColumnsCollection : IEnumerable
	{
		readonly List<UltraGridColumn> list = new List<UltraGridColumn>();
		internal ColumnsCollection(UltraGridBand band) { Band = band; }
		public UltraGridBand Band { get; private set; }
		public int Count { get { return list.Count; } }
		public UltraGridColumn this[int index] { get { return list[index]; } }
		public UltraGridColumn this[string key]
		{
			get { var c = list.Find(x => string.Equals(x.Key, key, StringComparison.OrdinalIgnoreCase)); if (c == null) throw new ArgumentException("Key not found: " + key, "key"); return c; }
		}
		public bool Exists(string key) { return list.Exists(x => string.Equals(x.Key, key, StringComparison.OrdinalIgnoreCase)); }
		public int IndexOf(UltraGridColumn column) { return list.IndexOf(column); }
		/// <summary>Adds an unbound column.</summary>
		public UltraGridColumn Add(string key) { return Insert(list.Count, key); }
		public UltraGridColumn Add(string key, string caption) { var c = Add(key); c.Header.Caption = caption; return c; }
		public UltraGridColumn Insert(int index, string key) { var c = new UltraGridColumn(key); Insert(index, c); return c; }
		internal void Insert(int index, UltraGridColumn c)
		{
			c.Band = Band; list.Insert(index, c);
			for (int i = 0; i < list.Count; i++) list[i].Index = i;
			if (c.Header.VisiblePosition < 0) c.Header.VisiblePosition = index;
		}
		public void AddRange(object[] columns) { foreach (UltraGridColumn c in columns) Insert(list.Count, c); }
		/// <summary>
		/// Removing a column here leaves the remaining columns' Index values as they were and does
		/// not lay the grid out again. In Infragistics a column's Index always matches its place in
		/// the collection.
		/// </summary>
		public void Remove(string key) { list.RemoveAll(x => string.Equals(x.Key, key, StringComparison.OrdinalIgnoreCase)); }
		internal void Clear() { list.Clear(); }
		public IEnumerator GetEnumerator() { return list.GetEnumerator(); }
	}

	public class RowLayoutColumnInfo
	{
		public int OriginX { get; set; }
		public int OriginY { get; set; }
		public int SpanX { get; set; }
		public int SpanY { get; set; }
		public double WeightX { get; set; }
		public Size PreferredCellSize { get; set; }
		public Size PreferredLabelSize { get; set; }
		public Size ActualCellSize { get; set; }
		public Size ActualLabelSize { get; set; }
	}

	public abstract class HeaderBase : AppearanceHolder
	{
		public Appearance Appearance { get { return Get(); } set { Set(value); } }
		public string Caption { get; set; }
		public object Tag { get; set; }
		public string ToolTipText { get; set; }
		int visiblePosition = -1;
		public int VisiblePosition { get { return visiblePosition; } set { if (visiblePosition != value) { visiblePosition = value; (this as ColumnHeader)?.Column.Changed(); } } }
		public int Height { get; set; } = 20;
		public bool Enabled { get; set; } = true;
	}

	public class ColumnHeader : HeaderBase
	{
		internal ColumnHeader(UltraGridColumn column) { Column = column; }
		public UltraGridColumn Column { get; private set; }
		public UltraGridBand Band { get { return Column.Band; } }
	}

	public class BandHeader : HeaderBase
	{
		internal BandHeader(UltraGridBand band) { Band = band; }
		public UltraGridBand Band { get; private set; }
	}

	public class UltraGridColumn : AppearanceHolder
	{
		public UltraGridColumn(string key) { Key = key; Header = new ColumnHeader(this); Width = 100; MaxWidth = int.MaxValue; }
		public UltraGridColumn(string key, int visiblePosition) : this(key) { Header.VisiblePosition = visiblePosition; }
		/// <summary>
		/// The sortIndex argument is ignored, and the column is not added to its band's
		/// SortedColumns. A SortIndicator passed here therefore sorts no rows until the column is
		/// added there. In Infragistics, sortIndex places the column among the band's sorted
		/// columns.
		/// </summary>
		public UltraGridColumn(string key, int visiblePosition, ValueList valueList, int sortIndex, SortIndicator sortIndicator, bool hidden) : this(key, visiblePosition)
		{
			ValueList = valueList; SortIndicator = sortIndicator; Hidden = hidden;
		}
		internal PropertyDescriptor Descriptor;
		internal UltraGridBand ChildBand;
		public string Key { get; set; }
		public int Index { get; internal set; }
		public UltraGridBand Band { get; internal set; }
		public ColumnHeader Header { get; private set; }
		bool hidden;
		int width;
		public bool Hidden { get { return hidden; } set { if (hidden != value) { hidden = value; Changed(); } } }
		public int Width { get { return width; } set { if (width != value) { width = value; Changed(); } } }
		/// <summary>Shown columns, their order or widths changed: the grid lays itself out again.</summary>
		internal void Changed() { if (Band != null && Band.Grid != null) Band.Grid.RowsChanged(); }
		public int MinWidth { get; set; }
		public int MaxWidth { get; set; }
		public bool LockedWidth { get; set; }
		public int MaxLength { get; set; }
		public string MaskInput { get; set; }
		public string Format { get; set; }
		public object Tag { get; set; }
		Type dataType;
		public Type DataType { get { return dataType ?? (Descriptor != null ? Descriptor.PropertyType : typeof(string)); } set { dataType = value; } }
		public bool IsBound { get { return Descriptor != null; } }
		public bool IsChaptered { get { return ChildBand != null; } }
		public ColumnStyle Style { get; set; }
		/// <summary>
		/// Every column starts with an empty ValueList in this stub. In Infragistics a column's
		/// ValueList is null until one is assigned, so a test for null never succeeds here.
		/// </summary>
		public ValueList ValueList { get; set; } = new ValueList();
		public EmbeddableEditorBase Editor { get; set; }
		public IComparer SortComparer { get; set; }
		public SortIndicator SortIndicator { get; set; }
		public ButtonDisplayStyle ButtonDisplayStyle { get; set; }
		public Activation CellActivation { get; set; }
		public DefaultableBoolean CellMultiLine { get; set; }
		public Appearance CellAppearance { get { return Get(); } set { Set(value); } }
		public Appearance CellButtonAppearance { get { return Get(); } set { Set(value); } }
		public RowLayoutColumnInfo RowLayoutColumnInfo { get; } = new RowLayoutColumnInfo();
		public bool IsGroupByColumn { get; internal set; }
		public void ResetIsGroupByColumn() { IsGroupByColumn = false; }
		public bool IsReadOnly { get { return Descriptor != null && Descriptor.IsReadOnly; } }
		public override string ToString() { return Key; }
	}

	public class SortedColumnsCollection : IEnumerable
	{
		readonly List<UltraGridColumn> list = new List<UltraGridColumn>();
		internal SortedColumnsCollection(UltraGridBand band) { Band = band; }
		public UltraGridBand Band { get; private set; }
		public int Count { get { return list.Count; } }
		public UltraGridColumn this[int index] { get { return list[index]; } }
		public UltraGridColumn this[string key] { get { return list.Find(c => string.Equals(c.Key, key, StringComparison.OrdinalIgnoreCase)); } }
		public int Add(string key, bool descending) { return Add(Band.Columns[key], descending); }
		public int Add(UltraGridColumn column, bool descending) { return Add(column, descending, false); }
		public int Add(UltraGridColumn column, bool descending, bool groupBy)
		{
			if (!list.Contains(column)) list.Add(column);
			column.SortIndicator = descending ? SortIndicator.Descending : SortIndicator.Ascending;
			column.IsGroupByColumn = groupBy;
			Changed();
			return list.IndexOf(column);
		}
		public void Remove(UltraGridColumn column) { list.Remove(column); column.SortIndicator = SortIndicator.None; Changed(); }
		public void Clear()
		{
			foreach (var c in list) if (c.SortIndicator != SortIndicator.Disabled) c.SortIndicator = SortIndicator.None;
			list.Clear(); Changed();
		}
		public bool Contains(UltraGridColumn column) { return list.Contains(column); }
		/// <summary>
		/// The regroup argument is ignored, and the band is only sorted again. In Infragistics,
		/// passing true also rebuilds the group-by rows.
		/// </summary>
		public void RefreshSort(bool regroup) { Changed(); }
		internal List<UltraGridColumn> Items { get { return list; } }
		void Changed() { if (Band.Grid != null) Band.Grid.Resort(Band); }
		public IEnumerator GetEnumerator() { return list.GetEnumerator(); }
	}

	public class ColumnFiltersCollection : IEnumerable
	{
		readonly Dictionary<UltraGridColumn, ColumnFilter> map = new Dictionary<UltraGridColumn, ColumnFilter>();
		internal ColumnFiltersCollection(UltraGridBand band) { Band = band; }
		public UltraGridBand Band { get; private set; }
		public ColumnFilter this[UltraGridColumn column]
		{
			get { ColumnFilter f; if (!map.TryGetValue(column, out f)) map[column] = f = new ColumnFilter(column); return f; }
		}
		public ColumnFilter this[string key] { get { return this[Band.Columns[key]]; } }
		public int Count { get { return map.Count; } }
		public void ClearAllFilters() { foreach (var f in map.Values) f.FilterConditions.Clear(); }
		internal void Set(ColumnFilter filter) { map[filter.Column] = filter; }

		/// <summary>True when the row meets every column filter.</summary>
		internal bool Passes(UltraGridRow row)
		{
			foreach (var f in map.Values) if (!f.MeetsCriteria(row)) return false;
			return true;
		}
		public IEnumerator GetEnumerator() { return map.Values.GetEnumerator(); }
	}

	public class ColumnFilter
	{
		public ColumnFilter(UltraGridColumn column) { Column = column; FilterConditions = new FilterConditionsCollection(this); }
		public UltraGridColumn Column { get; private set; }
		public FilterConditionsCollection FilterConditions { get; private set; }
		public FilterLogicalOperator LogicalOperator { get; set; }

		public bool MeetsCriteria(UltraGridRow row)
		{
			if (FilterConditions.Count == 0) return true;
			bool or = LogicalOperator == FilterLogicalOperator.Or;
			foreach (FilterCondition c in FilterConditions)
				if (c.MeetsCriteria(row) == or) return or;
			return !or;
		}
	}

	public class FilterConditionsCollection : IEnumerable
	{
		readonly List<FilterCondition> list = new List<FilterCondition>();
		readonly ColumnFilter filter;
		internal FilterConditionsCollection(ColumnFilter filter) { this.filter = filter; }
		public int Count { get { return list.Count; } }
		public FilterCondition this[int index] { get { return list[index]; } }
		public int Add(FilterComparisionOperator op, object compareValue) { return Add(new FilterCondition(filter.Column, op, compareValue)); }
		public int Add(FilterCondition condition) { list.Add(condition); return list.Count - 1; }
		public void Remove(FilterCondition condition) { list.Remove(condition); }
		public void Clear() { list.Clear(); }
		public IEnumerator GetEnumerator() { return list.GetEnumerator(); }
	}

	public class FilterCondition
	{
		public FilterCondition(UltraGridColumn column, FilterComparisionOperator op, object compareValue)
		{
			Column = column; ComparisionOperator = op; CompareValue = compareValue;
		}
		public UltraGridColumn Column { get; private set; }
		public FilterComparisionOperator ComparisionOperator { get; set; }
		public object CompareValue { get; set; }

		public bool MeetsCriteria(UltraGridRow row)
		{
			object v = row.Cells[Column].Value;
			string s = v == null || v is DBNull ? "" : v.ToString(), t = CompareValue == null ? "" : CompareValue.ToString();
			int cmp = GridUtils.Compare(v, CompareValue);
			switch (ComparisionOperator)
			{
				case FilterComparisionOperator.Equals: return cmp == 0;
				case FilterComparisionOperator.NotEquals: return cmp != 0;
				case FilterComparisionOperator.LessThan: return cmp < 0;
				case FilterComparisionOperator.LessThanOrEqualTo: return cmp <= 0;
				case FilterComparisionOperator.GreaterThan: return cmp > 0;
				case FilterComparisionOperator.GreaterThanOrEqualTo: return cmp >= 0;
				case FilterComparisionOperator.StartsWith: return s.StartsWith(t, StringComparison.CurrentCultureIgnoreCase);
				case FilterComparisionOperator.EndsWith: return s.EndsWith(t, StringComparison.CurrentCultureIgnoreCase);
				// Like and NotLike are plain case-insensitive substring tests here, so wildcard
				// characters in the compare value are matched literally. In Infragistics these
				// operators treat them as wildcards.
				case FilterComparisionOperator.Contains: case FilterComparisionOperator.Like: return s.IndexOf(t, StringComparison.CurrentCultureIgnoreCase) >= 0;
				case FilterComparisionOperator.DoesNotContain: case FilterComparisionOperator.NotLike: return s.IndexOf(t, StringComparison.CurrentCultureIgnoreCase) < 0;
				case FilterComparisionOperator.DoesNotStartWith: return !s.StartsWith(t, StringComparison.CurrentCultureIgnoreCase);
				case FilterComparisionOperator.DoesNotEndWith: return !s.EndsWith(t, StringComparison.CurrentCultureIgnoreCase);
				case FilterComparisionOperator.Match: return System.Text.RegularExpressions.Regex.IsMatch(s, t);
				case FilterComparisionOperator.DoesNotMatch: return !System.Text.RegularExpressions.Regex.IsMatch(s, t);
				default: return true;
			}
		}
	}

	static class GridUtils
	{
		/// <summary>Orders two cell values: nulls first, numbers and enums by value, else by their natural or text order.</summary>
		internal static int Compare(object a, object b)
		{
			bool na = a == null || a is DBNull, nb = b == null || b is DBNull;
			if (na || nb) return na == nb ? 0 : na ? -1 : 1;
			if (IsNumber(a) && IsNumber(b)) return Convert.ToDecimal(a).CompareTo(Convert.ToDecimal(b));
			if (a.GetType() == b.GetType() && a is IComparable) return ((IComparable)a).CompareTo(b);
			return string.Compare(a.ToString(), b.ToString(), StringComparison.CurrentCultureIgnoreCase);
		}
		static bool IsNumber(object o)
		{
			if (o is Enum) return true;
			switch (Type.GetTypeCode(o.GetType()))
			{
				case TypeCode.Byte: case TypeCode.SByte: case TypeCode.Int16: case TypeCode.UInt16: case TypeCode.Int32: case TypeCode.UInt32:
				case TypeCode.Int64: case TypeCode.UInt64: case TypeCode.Single: case TypeCode.Double: case TypeCode.Decimal: return true;
				default: return false;
			}
		}
	}
}
