// Stand-in for the Infragistics library (Infragistics.Win.UltraWinTree): the tree control, its data binding and events.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinTree
{
	public class NodeEventArgs : EventArgs
	{
		public NodeEventArgs(UltraTreeNode node) { TreeNode = node; }
		public UltraTreeNode TreeNode { get; }
	}
	public class CancelableNodeEventArgs : CancelEventArgs
	{
		public CancelableNodeEventArgs(UltraTreeNode node) { TreeNode = node; }
		public UltraTreeNode TreeNode { get; }
	}
	public class AfterNodeSelectEventArgs : EventArgs
	{
		public AfterNodeSelectEventArgs(SelectedNodesCollection newSelections) { NewSelections = newSelections; }
		public SelectedNodesCollection NewSelections { get; }
	}
	public class SelectEventArgs : AfterNodeSelectEventArgs
	{
		public SelectEventArgs(SelectedNodesCollection newSelections) : base(newSelections) { }
	}
	public class InitializeDataNodeEventArgs : EventArgs
	{
		public InitializeDataNodeEventArgs(UltraTreeNode node) { Node = node; }
		public UltraTreeNode Node { get; }
	}
	public class BeforeDataNodesCollectionPopulatedEventArgs : EventArgs
	{
		public BeforeDataNodesCollectionPopulatedEventArgs(TreeNodesCollection nodes) { Nodes = nodes; }
		public TreeNodesCollection Nodes { get; }
	}

	public delegate void AfterNodeChangedEventHandler(object sender, NodeEventArgs e);
	public delegate void BeforeNodeChangedEventHandler(object sender, CancelableNodeEventArgs e);
	public delegate void AfterNodeSelectEventHandler(object sender, SelectEventArgs e);
	public delegate void InitializeDataNodeEventHandler(object sender, InitializeDataNodeEventArgs e);
	public delegate void BeforeDataNodesCollectionPopulatedEventHandler(object sender, BeforeDataNodesCollectionPopulatedEventArgs e);

	/// <summary>A TreeView with keyed nodes, multi-selection, column cells and binding to a DataView.</summary>
	public class UltraTree : TreeView, System.ComponentModel.ISupportInitialize
	{
		void System.ComponentModel.ISupportInitialize.BeginInit() { }
		void System.ComponentModel.ISupportInitialize.EndInit() { }
		private TreeNodesCollection nodes;
		private readonly SelectedNodesCollection selected = new SelectedNodesCollection();
		private object dataSource;
		private IBindingList boundList;
		private readonly UIElementHost host;
		private Override treeOverride = new Override();

		public UltraTree()
		{
			selected.Tree = this;
			HideSelection = false;
			host = new UIElementHost(this) { Root = new UltraTreeUIElement(this) };
			host.MouseEnterElement += (s, e) => MouseEnterElement?.Invoke(this, e);
			host.MouseLeaveElement += (s, e) => MouseLeaveElement?.Invoke(this, e);
		}

		public new TreeNodesCollection Nodes => nodes ?? (nodes = new TreeNodesCollection(base.Nodes));
		public Override Override { get { return treeOverride; } set { treeOverride = value ?? new Override(); } }
		public NodeLevelOverrides NodeLevelOverrides { get; } = new NodeLevelOverrides();
		public AppearancesCollection Appearances { get; } = new AppearancesCollection();
		public bool AllowAutoDragScrolling { get; set; }
		public int ImagePadding { get; set; }
		public Color ImageTransparentColor { get; set; }
		public Color NodeConnectorColor { get; set; }

		/// <summary>The element tree of the visible nodes, built fresh from the current layout.</summary>
		public UIElement UIElement { get { host.Build(); return host.Root; } }
		public UIElement ControlElement => UIElement;
		internal UIElement NodeElement(UltraTreeNode node)
		{
			foreach (UIElement e in UIElement.ChildElements)
				if (e is TreeNodeUIElement n && n.Node == node) return e;
			return null;
		}

		protected override void OnMouseMove(MouseEventArgs e) { base.OnMouseMove(e); host.Build(); host.MouseMove(e.Location); }
		protected override void OnMouseLeave(EventArgs e) { base.OnMouseLeave(e); host.MouseLeave(); }

		/// <summary>The node's left images: ImageList indices or images.</summary>
		internal Image[] LeftImagesOf(UltraTreeNode node)
		{
			List<Image> list = new List<Image>();
			foreach (object o in node.LeftImages)
				list.Add(o is Image i ? i : o is int n && ImageList != null && n >= 0 && n < ImageList.Images.Count ? ImageList.Images[n] : null);
			return list.ToArray();
		}

		internal bool ShowsCheckBox(UltraTreeNode node)
		{
			NodeStyle style = node.Override.NodeStyle != NodeStyle.Default ? node.Override.NodeStyle : Override.NodeStyle;
			return style == NodeStyle.CheckBox || style == NodeStyle.CheckBoxTriState;
		}

		/// <summary>Puts the nodes' texts, one a line, on the clipboard.</summary>
		public void CopyToClipboard(SelectedNodesCollection nodes, bool includeChildren)
		{
			System.Text.StringBuilder text = new System.Text.StringBuilder();
			foreach (UltraTreeNode n in nodes) text.AppendLine(n.Text);
			Clipboard.SetText(text.ToString());
		}
		public UltraTreeColumnSettings ColumnSettings { get; } = new UltraTreeColumnSettings();
		public SelectedNodesCollection SelectedNodes => selected;
		public Appearance Appearance { get; set; } = new Appearance();
		/// <summary>
		/// Only None and Solid come back from this stub: any style other than None is shown as the
		/// native single-line border and reads back as Solid, whereas the Infragistics tree draws
		/// and keeps each UIElementBorderStyle value it is given.
		/// </summary>
		public new UIElementBorderStyle BorderStyle
		{
			get { return base.BorderStyle == System.Windows.Forms.BorderStyle.None ? UIElementBorderStyle.None : UIElementBorderStyle.Solid; }
			set { base.BorderStyle = value == UIElementBorderStyle.None ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle; }
		}
		public ViewStyle ViewStyle { get; set; }
		public NodeConnectorStyle NodeConnectorStyle { get; set; }
		public ScrollBounds ScrollBounds { get; set; }
		public IUIElementDrawFilter DrawFilter { get; set; }
		public IUIElementCreationFilter CreationFilter { get; set; }

		public event BeforeNodeChangedEventHandler BeforeActivate;
		public new event AfterNodeChangedEventHandler AfterCheck;
		public new event AfterNodeSelectEventHandler AfterSelect;
		public event InitializeDataNodeEventHandler InitializeDataNode;
		public event BeforeDataNodesCollectionPopulatedEventHandler BeforeDataNodesCollectionPopulated;
		public event UIElementEventHandler MouseEnterElement;
		public event UIElementEventHandler MouseLeaveElement;
		public event EventHandler SelectionDragStart;

		public UltraTreeNode GetNodeFromPoint(Point point) { return GetNodeAt(point) as UltraTreeNode; }
		public UltraTreeNode GetNodeFromPoint(int x, int y) { return GetNodeAt(x, y) as UltraTreeNode; }

		public UltraTreeNode GetNodeByKey(string key)
		{
			TreeNode[] found = base.Nodes.Find(key, true);
			return found.Length > 0 ? found[0] as UltraTreeNode : null;
		}

		/// <summary>Selects or unselects a node, raising BeforeSelect and AfterSelect.</summary>
		internal void SetSelected(UltraTreeNode node, bool value)
		{
			if (value == selected.list.Contains(node)) return;
			if (value && (Override.SelectionType == SelectType.Single || Override.SelectionType == SelectType.SingleAutoDrag || Override.SelectionType == SelectType.Default))
				selected.list.Clear();
			if (value) selected.list.Add(node); else selected.list.Remove(node);
			if (value) SelectedNode = node;
			AfterSelect?.Invoke(this, new SelectEventArgs(selected));
		}

		/// <summary>Selecting a node activates it; BeforeActivate can cancel that.</summary>
		protected override void OnBeforeSelect(TreeViewCancelEventArgs e)
		{
			base.OnBeforeSelect(e);
			CancelableNodeEventArgs a = new CancelableNodeEventArgs(e.Node as UltraTreeNode);
			BeforeActivate?.Invoke(this, a);
			e.Cancel = a.Cancel;
		}

		protected override void OnAfterSelect(TreeViewEventArgs e)
		{
			base.OnAfterSelect(e);
			UltraTreeNode node = e.Node as UltraTreeNode;
			if (node == null || (selected.Count == 1 && selected[0] == node)) return;
			selected.list.Clear();
			selected.list.Add(node);
			AfterSelect?.Invoke(this, new SelectEventArgs(selected));
		}

		protected override void OnAfterCheck(TreeViewEventArgs e)
		{
			base.OnAfterCheck(e);
			UltraTreeNode node = e.Node as UltraTreeNode;
			if (node != null) node.CheckedState = node.Checked ? CheckState.Checked : CheckState.Unchecked;
		}

		protected override void OnCreateControl()
		{
			base.OnCreateControl();
			// In this stub check boxes appear only when the tree-wide NodeStyle asks for them at
			// control creation, and they are the native two-state boxes, so CheckBoxTriState never
			// gives an indeterminate state; the Infragistics tree shows a third state for
			// CheckBoxTriState.
			if (Override.NodeStyle == NodeStyle.CheckBox || Override.NodeStyle == NodeStyle.CheckBoxTriState) CheckBoxes = true;
		}

		internal void OnNodeChecked(UltraTreeNode node) { AfterCheck?.Invoke(this, new NodeEventArgs(node)); }

		protected override void OnItemDrag(ItemDragEventArgs e)
		{
			base.OnItemDrag(e);
			SelectionDragStart?.Invoke(this, EventArgs.Empty);
		}

		#region data binding
		/// <summary>Binds one node per row of a DataView, DataTable or other bound list; nodes follow the list's changes.</summary>
		public object DataSource
		{
			get { return dataSource; }
			set
			{
				if (boundList != null) boundList.ListChanged -= OnListChanged;
				dataSource = value;
				boundList = value is DataTable table ? table.DefaultView : value as IBindingList;
				if (boundList != null) boundList.ListChanged += OnListChanged;
				// The column set of the list's name is kept, with the columns the program added to it, when
				// the tree is bound to that list again.
				if (boundList is ITypedList typed && ColumnSettings.ColumnSets[typed.GetListName(null)] == null)
				{
					ColumnSettings.ColumnSets.Clear();
					UltraTreeColumnSet set = new UltraTreeColumnSet(typed.GetListName(null));
					set.IsBound = true;
					set.Tree = this;
					foreach (PropertyDescriptor p in typed.GetItemProperties(null))
					{
						UltraTreeNodeColumn c = set.Columns.Add(p.Name);
						c.DataType = p.PropertyType;
						c.IsBound = true;
					}
					ColumnSettings.ColumnSets.Add(set);
				}
				PopulateDataNodes();
			}
		}

		private void OnListChanged(object sender, ListChangedEventArgs e)
		{
			if (e.ListChangedType == ListChangedType.ItemChanged && e.NewIndex >= 0 && e.NewIndex < base.Nodes.Count)
			{
				UltraTreeNode node = FindBoundNode(boundList[e.NewIndex]);
				if (node != null)
				{
					InitializeDataNode?.Invoke(this, new InitializeDataNodeEventArgs(node));
					node.RefreshText();
					return;
				}
			}
			PopulateDataNodes();
		}

		private UltraTreeNode FindBoundNode(object row)
		{
			foreach (UltraTreeNode n in base.Nodes)
				if (Equals(n.ListObject, row)) return n;
			return null;
		}

		/// <summary>
		/// Every row becomes a root node here, so bound data always gives a flat list, whereas the
		/// Infragistics tree can also show the child rows of related tables as child nodes.
		/// </summary>
		private void PopulateDataNodes()
		{
			BeginUpdate();
			try
			{
				base.Nodes.Clear();
				selected.list.Clear();
				if (boundList == null) return;
				BeforeDataNodesCollectionPopulated?.Invoke(this, new BeforeDataNodesCollectionPopulatedEventArgs(Nodes));
				List<UltraTreeNode> list = new List<UltraTreeNode>();
				foreach (object row in boundList)
				{
					UltraTreeNode node = new UltraTreeNode { ListObject = row };
					base.Nodes.Add(node);
					InitializeDataNode?.Invoke(this, new InitializeDataNodeEventArgs(node));
					node.RefreshText();
				}
				RefreshSort();
			}
			finally { EndUpdate(); }
		}

		internal UltraTreeColumnSet ColumnSetFor(UltraTreeNode node)
		{
			if (node.Override.ColumnSet != null) return node.Override.ColumnSet;
			if (Override.ColumnSet != null) return Override.ColumnSet;
			if (node.ListObject != null && ColumnSettings.ColumnSets.Count > 0) return ColumnSettings.ColumnSets[0];
			return ColumnSettings.RootColumnSet ?? (ColumnSettings.ColumnSets.Count > 0 ? ColumnSettings.ColumnSets[0] : null);
		}

		internal UltraTreeNodeColumn TextColumnFor(UltraTreeNode node) { return ColumnSetFor(node)?.NodeTextColumn; }

		/// <summary>Sorts the nodes by the column set's sorted columns (else by text) when Override.Sort asks for it, and refreshes their texts.</summary>
		public void RefreshSort()
		{
			List<UltraTreeNode> list = new List<UltraTreeNode>();
			foreach (UltraTreeNode n in base.Nodes) { n.RefreshText(); list.Add(n); }
			if (Override.Sort != SortType.Ascending && Override.Sort != SortType.Descending) return;
			int sign = Override.Sort == SortType.Descending ? -1 : 1;
			Comparison<UltraTreeNode> compare = (a, b) =>
			{
				UltraTreeColumnSet set = ColumnSetFor(a);
				if (set != null && set.SortedColumns.Count > 0)
					foreach (var p in set.SortedColumns.list)
					{
						int r = p.Key.SortComparer != null ? p.Key.SortComparer.Compare(a.Cells[p.Key], b.Cells[p.Key])
							: Comparer.Default.Compare(Normal(a.Cells[p.Key].Value), Normal(b.Cells[p.Key].Value));
						if (r != 0) return p.Value ? r : -r;
					}
				return string.Compare(a.Text, b.Text, StringComparison.CurrentCultureIgnoreCase);
			};
			List<UltraTreeNode> sorted = new List<UltraTreeNode>(list);
			for (int i = 1; i < sorted.Count; i++) // stable insertion sort
			{
				UltraTreeNode x = sorted[i];
				int j = i - 1;
				while (j >= 0 && sign * compare(sorted[j], x) > 0) { sorted[j + 1] = sorted[j]; j--; }
				sorted[j + 1] = x;
			}
			bool same = true;
			for (int i = 0; i < list.Count; i++) same &= list[i] == sorted[i];
			if (same) return;
			BeginUpdate();
			base.Nodes.Clear();
			foreach (UltraTreeNode n in sorted) base.Nodes.Add(n);
			EndUpdate();
		}

		private static object Normal(object v) { return v is DBNull ? null : v; }
		#endregion
	}
}
