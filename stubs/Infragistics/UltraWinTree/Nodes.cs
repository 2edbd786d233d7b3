// Stand-in for the Infragistics library (Infragistics.Win.UltraWinTree): tree nodes, their cells and collections.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinTree
{
	/// <summary>A node of an <see cref="UltraTree"/>; it is the TreeView node that shows it.</summary>
	public class UltraTreeNode : TreeNode
	{
		private TreeNodesCollection nodes;
		private Override nodeOverride;
		private UltraTreeNodeCellsCollection cells;
		private CheckState checkedState;

		public UltraTreeNode() { }
		public UltraTreeNode(string key) : this(key, "") { }
		public UltraTreeNode(string key, string text) : base(text) { Name = key; }

		public string Key { get { return Name; } set { Name = value; } }
		public new TreeNodesCollection Nodes => nodes ?? (nodes = new TreeNodesCollection(base.Nodes));
		public new UltraTreeNode Parent => base.Parent as UltraTreeNode;
		public UltraTree Control => TreeView as UltraTree;
		public Override Override { get { return nodeOverride ?? (nodeOverride = new Override()); } set { nodeOverride = value; } }
		public VAlign LeftImagesAlignment { get; set; }
		public UIElement UIElement => Control?.NodeElement(this);
		/// <summary>The bound row (a DataRowView) when the tree is bound to a data source.</summary>
		public object ListObject { get; internal set; }
		public UltraTreeNodeCellsCollection Cells => cells ?? (cells = new UltraTreeNodeCellsCollection(this));
		public List<object> LeftImages { get; } = new List<object>();
		/// <summary>
		/// Visible and Enabled are only stored in this stub and change nothing in the TreeView
		/// display. In Infragistics, a node with Visible false is not shown and a node with Enabled
		/// false is disabled.
		/// </summary>
		public bool Visible { get; set; } = true;
		public bool Enabled { get; set; } = true;

		public bool Expanded
		{
			get { return IsExpanded; }
			set
			{
				if (value == IsExpanded) return;
				if (value) Expand(); else Collapse();
			}
		}

		public bool Selected
		{
			get { return Control != null && Control.SelectedNodes.Contains(this); }
			set { Control?.SetSelected(this, value); }
		}

		public CheckState CheckedState
		{
			get { return checkedState; }
			set
			{
				if (checkedState == value) return;
				checkedState = value;
				Checked = value == CheckState.Checked;
				Control?.OnNodeChecked(this);
			}
		}

		public UltraTreeNode GetSibling(NodePosition position)
		{
			TreeNode n = position == NodePosition.Previous ? PrevNode : position == NodePosition.Next ? NextNode
				: position == NodePosition.First ? (base.Parent != null ? base.Parent.FirstNode : TreeView?.Nodes.Count > 0 ? TreeView.Nodes[0] : null)
				: (base.Parent != null ? base.Parent.LastNode : TreeView?.Nodes.Count > 0 ? TreeView.Nodes[TreeView.Nodes.Count - 1] : null);
			return n as UltraTreeNode;
		}


		public void BringIntoView() { EnsureVisible(); }
		public void BringIntoView(bool includeChildren) { EnsureVisible(); if (includeChildren && LastNode != null) LastNode.EnsureVisible(); }

		public void ResolveAppearance(ref AppearanceData appearance, ref AppearancePropFlags flags)
		{
			Appearance a = Override.NodeAppearance;
			if (a != null) a.MergeData(ref appearance, ref flags);
			Control?.Override.NodeAppearance?.MergeData(ref appearance, ref flags);
		}

		/// <summary>Shows the node text column's value as the node's text.</summary>
		internal void RefreshText()
		{
			UltraTreeNodeColumn column = Control?.TextColumnFor(this);
			if (column != null)
				Text = Cells[column].Text;
		}
	}

	public enum NodePosition { First, Last, Next, Previous }

	/// <summary>The nodes under a tree or a node, by index or key.</summary>
	public class TreeNodesCollection : IEnumerable
	{
		private readonly TreeNodeCollection inner;
		internal TreeNodesCollection(TreeNodeCollection inner) { this.inner = inner; }
		public int Count => inner.Count;
		public UltraTreeNode this[int index] => (UltraTreeNode)inner[index];
		public UltraTreeNode this[string key] => inner[key] as UltraTreeNode;

		public UltraTreeNode Add() { return Add(null, ""); }
		public UltraTreeNode Add(string key) { return Add(key, key); }
		/// <summary>
		/// Because keys are TreeNode names, this stub accepts a node whose key is already used, and
		/// this[key] then gives the first match. Infragistics instead rejects a key that is already
		/// used in the tree with an exception.
		/// </summary>
		public UltraTreeNode Add(string key, string text) { UltraTreeNode n = new UltraTreeNode(key, text); inner.Add(n); return n; }
		public void Add(UltraTreeNode node) { inner.Add(node); }
		public void AddRange(UltraTreeNode[] nodes) { foreach (UltraTreeNode n in nodes) inner.Add(n); }
		public void Insert(int index, UltraTreeNode node) { inner.Insert(index, node); }
		public void Remove(UltraTreeNode node) { inner.Remove(node); }
		public void RemoveAt(int index) { inner.RemoveAt(index); }
		public void Clear() { inner.Clear(); }
		public bool Contains(UltraTreeNode node) { return inner.Contains(node); }
		public bool Exists(string key) { return inner.ContainsKey(key); }
		public int IndexOf(UltraTreeNode node) { return inner.IndexOf(node); }
		public IEnumerator GetEnumerator() { return inner.GetEnumerator(); }
		/// <summary>Selects (or unselects) every node of this collection.</summary>
		public void Select(bool selected) { foreach (UltraTreeNode n in inner) n.Selected = selected; }
	}

	public class SelectedNodesCollection : IEnumerable
	{
		internal readonly List<UltraTreeNode> list = new List<UltraTreeNode>();
		internal UltraTree Tree;
		public int Count => list.Count;
		public UltraTreeNode this[int index] => list[index];
		public bool Contains(UltraTreeNode node) { return list.Contains(node); }
		public void Clear() { foreach (UltraTreeNode n in list.ToArray()) Tree.SetSelected(n, false); }
		public void Add(UltraTreeNode node) { Tree.SetSelected(node, true); }
		public void AddRange(UltraTreeNode[] nodes) { foreach (UltraTreeNode n in nodes) Add(n); }
		public void Remove(UltraTreeNode node) { Tree.SetSelected(node, false); }
		/// <summary>Orders the selection as the nodes appear in the tree.</summary>
		public void SortByPosition()
		{
			list.Sort((a, b) =>
			{
				for (TreeNode n = a.TreeView?.Nodes.Count > 0 ? a.TreeView.Nodes[0] : null; n != null; n = Next(n))
				{
					if (n == a) return a == b ? 0 : -1;
					if (n == b) return 1;
				}
				return 0;
			});
		}
		private static TreeNode Next(TreeNode n)
		{
			if (n.FirstNode != null) return n.FirstNode;
			while (n != null && n.NextNode == null) n = n.Parent;
			return n?.NextNode;
		}
		public IEnumerator GetEnumerator() { return list.ToArray().GetEnumerator(); }
	}

	/// <summary>A node's value in one column; bound columns read and write the node's row.</summary>
	public class UltraTreeNodeCell
	{
		private object value;
		internal UltraTreeNodeCell(UltraTreeNode node, UltraTreeNodeColumn column) { Node = node; Column = column; }
		public UltraTreeNode Node { get; }
		public UltraTreeNodeColumn Column { get; }
		public Appearance Appearance { get; set; } = new Appearance();

		public object Value
		{
			get
			{
				if (value == null && Column.IsBound && Node.ListObject is System.Data.DataRowView row && row.Row.Table.Columns.Contains(Column.Key))
					return row[Column.Key];
				return value;
			}
			set
			{
				this.value = value;
				if (Node.Control?.TextColumnFor(Node) == Column)
					Node.Text = Text;
			}
		}

		public string Text
		{
			get
			{
				object v = Value;
				return v == null || v is DBNull ? "" : v.ToString();
			}
		}
	}

	public class UltraTreeNodeCellsCollection
	{
		private readonly UltraTreeNode node;
		private readonly Dictionary<UltraTreeNodeColumn, UltraTreeNodeCell> cells = new Dictionary<UltraTreeNodeColumn, UltraTreeNodeCell>();
		internal UltraTreeNodeCellsCollection(UltraTreeNode node) { this.node = node; }

		public UltraTreeNodeCell this[UltraTreeNodeColumn column]
		{
			get
			{
				UltraTreeNodeCell cell;
				if (!cells.TryGetValue(column, out cell))
					cells[column] = cell = new UltraTreeNodeCell(node, column);
				return cell;
			}
		}

		public UltraTreeNodeCell this[string key]
		{
			get
			{
				UltraTreeNodeColumn column = node.Control?.ColumnSetFor(node)?.Columns[key];
				if (column == null)
					throw new ArgumentException("No column with key " + key);
				return this[column];
			}
		}
	}
}
