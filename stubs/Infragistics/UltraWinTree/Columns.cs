// Stand-in for the Infragistics library (Infragistics.Win.UltraWinTree): column sets, columns and node overrides.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

namespace Infragistics.Win.UltraWinTree
{
	public enum NodeLayoutLabelPosition { Default, None, Top, Left, LabelOnly }

	public class UltraTreeNodeColumn
	{
		public UltraTreeNodeColumn() { }
		public UltraTreeNodeColumn(string key) { Key = key; }
		public string Key { get; set; }
		public string Text { get; set; }
		public Type DataType { get; set; } = typeof(string);
		internal bool IsBound;
		public bool Visible { get; set; } = true;
		public Appearance CellAppearance { get; set; } = new Appearance();
		public Appearance HeaderAppearance { get; set; } = new Appearance();
		public UltraTreeNodeColumnLayoutInfo LayoutInfo { get; } = new UltraTreeNodeColumnLayoutInfo();
		public string Format { get; set; }
		/// <summary>Compares two UltraTreeNodeCells of this column when the tree sorts by it.</summary>
		public IComparer SortComparer { get; set; }
	}

	public class UltraTreeNodeColumnLayoutInfo
	{
		public Size PreferredCellSize { get; set; }
		public Size PreferredLabelSize { get; set; }
		public int OriginX { get; set; }
		public int OriginY { get; set; }
		public int SpanX { get; set; }
		public int SpanY { get; set; }
	}

	public class UltraTreeNodeColumnsCollection : IEnumerable
	{
		private readonly List<UltraTreeNodeColumn> list = new List<UltraTreeNodeColumn>();
		public int Count => list.Count;
		public UltraTreeNodeColumn this[int index] => list[index];
		/// <summary>
		/// A key that matches no column gives null here, so Exists turns false; the Infragistics
		/// keyed collections instead throw from their string indexer when no item has the key.
		/// </summary>
		public UltraTreeNodeColumn this[string key] => list.Find(c => string.Equals(c.Key, key, StringComparison.OrdinalIgnoreCase));
		public UltraTreeNodeColumn Add(string key) { UltraTreeNodeColumn c = new UltraTreeNodeColumn(key); list.Add(c); return c; }
		public int Add(UltraTreeNodeColumn column) { list.Add(column); return list.Count - 1; }
		public void AddRange(UltraTreeNodeColumn[] columns) { list.AddRange(columns); }
		public bool Exists(string key) { return this[key] != null; }
		public void Clear() { list.Clear(); }
		public void Remove(UltraTreeNodeColumn column) { list.Remove(column); }
		public IEnumerator GetEnumerator() { return list.GetEnumerator(); }
	}

	/// <summary>The columns a tree sorts its nodes by; each is ascending unless added with false.</summary>
	public class SortedColumnsCollection : IEnumerable
	{
		internal readonly List<KeyValuePair<UltraTreeNodeColumn, bool>> list = new List<KeyValuePair<UltraTreeNodeColumn, bool>>();
		public int Count => list.Count;
		public void Add(UltraTreeNodeColumn column, bool ascending) { list.RemoveAll(p => p.Key == column); list.Add(new KeyValuePair<UltraTreeNodeColumn, bool>(column, ascending)); }
		public void Clear() { list.Clear(); }
		public IEnumerator GetEnumerator() { foreach (var p in list) yield return p.Key; }
	}

	public class UltraTreeColumnSet
	{
		public UltraTreeColumnSet() { }
		public UltraTreeColumnSet(string key) { Key = key; }
		public string Key { get; set; }
		public UltraTreeNodeColumnsCollection Columns { get; } = new UltraTreeNodeColumnsCollection();
		public SortedColumnsCollection SortedColumns { get; } = new SortedColumnsCollection();
		private UltraTreeNodeColumn nodeTextColumn;
		/// <summary>The column whose value is the node text; setting it refreshes the bound tree's node texts.</summary>
		public UltraTreeNodeColumn NodeTextColumn { get { return nodeTextColumn; } set { nodeTextColumn = value; if (Tree != null) foreach (UltraTreeNode n in Tree.Nodes) n.RefreshText(); } }
		public NodeLayoutLabelPosition LabelPosition { get; set; }
		public CellClickAction CellClickAction { get; set; }
		public Appearance CellAppearance { get; set; } = new Appearance();
		internal bool IsBound;
		internal UltraTree Tree;
	}

	public class UltraTreeColumnSetsCollection : IEnumerable
	{
		private readonly List<UltraTreeColumnSet> list = new List<UltraTreeColumnSet>();
		public int Count => list.Count;
		public UltraTreeColumnSet this[int index] => list[index];
		/// <summary>
		/// A key that matches no column set gives null here, whereas the library's string indexer
		/// throws when the key is missing.
		/// </summary>
		public UltraTreeColumnSet this[string key] => list.Find(c => string.Equals(c.Key, key, StringComparison.OrdinalIgnoreCase));
		public UltraTreeColumnSet Add(string key) { UltraTreeColumnSet c = new UltraTreeColumnSet(key); list.Add(c); return c; }
		public int Add(UltraTreeColumnSet set) { list.Add(set); return list.Count - 1; }
		public void Clear() { list.Clear(); }
		public IEnumerator GetEnumerator() { return list.GetEnumerator(); }
	}

	public class UltraTreeColumnSettings
	{
		public UltraTreeColumnSetsCollection ColumnSets { get; } = new UltraTreeColumnSetsCollection();
		public UltraTreeColumnSet RootColumnSet { get; set; }
	}

	public enum CellClickAction { Default, ActivateCell, EditCell, SelectNodeOnly }
	public enum SortType { Default, None, Ascending, Descending }
	public enum NodeStyle { Default, Standard, CheckBox, CheckBoxTriState, OptionButton, Synchronized }
	public enum NodeDoubleClickAction { Default, None, ToggleExpansion, ToggleCheck }
	public enum ShowExpansionIndicator { Default, Always, CheckOnDisplay, CheckOnExpand, Never }
	public enum TipStyleNode { Default, Hide, Show }
	public enum SelectType { Default, None, Single, SingleAutoDrag, Extended, ExtendedAutoDrag }
	public enum ViewStyle { Default, Standard, OutlookExpress, Grid, FreeForm }
	public enum NodeConnectorStyle { Default, None, Dotted, Solid, Dashed, Inset }
	public enum ScrollBounds { None, ScrollToFill, ScrollToLastItem }

	/// <summary>Settings per node level; reading a level creates it.</summary>
	public class NodeLevelOverrides
	{
		private readonly List<Override> list = new List<Override>();
		public int Count => list.Count;
		public Override this[int level] { get { while (list.Count <= level) list.Add(new Override()); return list[level]; } }
		public void Add(Override o) { list.Add(o); }
	}

	/// <summary>Settings of the whole tree or of one node; node settings win where set.</summary>
	public class Override
	{
		private Appearance nodeAppearance, selectedNodeAppearance, hotTrackingNodeAppearance;
		public Appearance NodeAppearance { get { return nodeAppearance ?? (nodeAppearance = new Appearance()); } set { nodeAppearance = value; } }
		public Appearance SelectedNodeAppearance { get { return selectedNodeAppearance ?? (selectedNodeAppearance = new Appearance()); } set { selectedNodeAppearance = value; } }
		public Appearance HotTrackingNodeAppearance { get { return hotTrackingNodeAppearance ?? (hotTrackingNodeAppearance = new Appearance()); } set { hotTrackingNodeAppearance = value; } }
		public SelectType SelectionType { get; set; }
		public DefaultableBoolean HotTracking { get; set; }
		public DefaultableBoolean LabelEdit { get; set; }
		public NodeStyle NodeStyle { get; set; }
		public NodeDoubleClickAction NodeDoubleClickAction { get; set; }
		public ShowExpansionIndicator ShowExpansionIndicator { get; set; }
		public SortType Sort { get; set; }
		public TipStyleNode TipStyleNode { get; set; }
		public UltraTreeColumnSet ColumnSet { get; set; }
		public UIElementBorderStyle BorderStyleNode { get; set; }
		public int ItemHeight { get; set; }
		public int NodeSpacingAfter { get; set; }
		public int NodeSpacingBefore { get; set; }
		public DefaultableBoolean Multiline { get; set; }
		public CellClickAction CellClickAction { get; set; }
		public int MaxLabelWidth { get; set; }
		public DefaultableBoolean ReserveCheckBoxSpace { get; set; }
		public DefaultableBoolean ReserveImageSpace { get; set; }
	}
}
