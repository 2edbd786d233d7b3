/*
 * Shows a table of folders as a tree and reports which folder the user picks. Init builds one node
 * per live row and keeps the table so RefreshSort can rebuild and re-sort it later. SelectFolder
 * and RefreshSort change the selection from code, and the shared selecting flag keeps those
 * changes from raising FolderSelected, so only a user's choice reaches listeners. The grid
 * creation filter in the same file is separate from the tree: it removes the borders of cell
 * buttons.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;

namespace Solnotec
{
	/// <summary>The Outlook folders as a tree (with unread counts); clicking one raises FolderSelected.</summary>
	public class EmailFoldersBrowser : System.Windows.Forms.UserControl
	{
		internal class FolderSelectedEventArgs : EventArgs
		{
			internal FolderSelectedEventArgs(Folder folder) { Folder = folder; }
			internal Folder Folder { get; private set; }
		}

		internal delegate void FolderSelectedEventHandler(object sender, FolderSelectedEventArgs args);

		/// <summary>
		/// The args carry the Folder row stored in the chosen node's Tag.
		/// </summary>
		internal event FolderSelectedEventHandler FolderSelected;

		private System.Windows.Forms.TreeView treeFolders;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// The table last passed to Init; RefreshSort does nothing while it is null.
		/// </summary>
		private Folders folders;
		/// <summary>
		/// True only while SelectFolder sets the selection, so AfterSelect can tell a change made
		/// by code from one made by the user.
		/// </summary>
		private bool selecting;

		public EmailFoldersBrowser()
		{
			InitializeComponent();
		}

		/// <summary>Builds the tree from the folders table, each folder under its parent.</summary>
		internal void Init(Folders folders)
		{
			this.folders = folders;
			treeFolders.BeginUpdate();
			treeFolders.Nodes.Clear();
			// Two passes are used: first every live row gets a node keyed by Id, then each node is
			// attached, so a child listed before its parent still finds it. Deleted rows are
			// skipped because their fields can no longer be read.
			Hashtable nodes = new Hashtable();
			foreach (Folder folder in folders.Rows)
				if (folder.RowState != DataRowState.Deleted)
					nodes[folder.Id] = new TreeNode(NodeText(folder)) { Tag = folder };
			foreach (Folder folder in folders.Rows)
			{
				if (folder.RowState == DataRowState.Deleted) continue;
				object parentId = folder["ParentId"];
				// A DBNull or non-int ParentId, or one whose folder has no node, puts the node at
				// the root, because the Hashtable indexer gives null for a missing key.
				TreeNode parent = parentId is int ? nodes[(int)parentId] as TreeNode : null;
				(parent == null ? treeFolders.Nodes : parent.Nodes).Add((TreeNode)nodes[folder.Id]);
			}
			treeFolders.EndUpdate();
		}

		private static string NodeText(Folder folder)
		{
			object unread = folder["CountUnread"];
			string name = folder["Name"] as string;
			// Example: Name "Inbox" with CountUnread 3 gives "Inbox (3)"; a count of 0 or DBNull
			// gives just "Inbox".
			return unread is int && (int)unread > 0 ? string.Format("{0} ({1})", name, unread) : name;
		}

		/// <summary>Shows the folder as selected, without raising FolderSelected.</summary>
		internal void SelectFolder(Folder folder)
		{
			// If the folder has no node, SelectedNode becomes null and the tree shows no
			// selection.
			TreeNode node = Find(treeFolders.Nodes, folder);
			selecting = true;
			treeFolders.SelectedNode = node;
			if (node != null) node.EnsureVisible();
			selecting = false;
		}

		/// <summary>
		/// Depth-first search that compares Tag by reference, so only the same row object matches,
		/// not an equal copy.
		/// </summary>
		private static TreeNode Find(TreeNodeCollection nodes, Folder folder)
		{
			foreach (TreeNode node in nodes)
			{
				if (node.Tag == folder) return node;
				TreeNode found = Find(node.Nodes, folder);
				if (found != null) return found;
			}
			return null;
		}

		/// <summary>Re-reads the unread counts and sorts the folders by name.</summary>
		internal void RefreshSort()
		{
			if (folders == null) return;
			// Init clears the nodes, so the selection is read first and restored afterwards; the
			// rows are the same objects, so Find still matches them.
			Folder selected = treeFolders.SelectedNode == null ? null : treeFolders.SelectedNode.Tag as Folder;
			Init(folders);
			// Sorts every level alphabetically by node text, with the unread suffix included in
			// that text.
			treeFolders.Sort();
			if (selected != null) SelectFolder(selected);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.treeFolders = new System.Windows.Forms.TreeView();
			this.SuspendLayout();
			// 
			// treeFolders
			// 
			this.treeFolders.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.treeFolders.Dock = System.Windows.Forms.DockStyle.Fill;
			this.treeFolders.HideSelection = false;
			this.treeFolders.Name = "treeFolders";
			this.treeFolders.TabIndex = 0;
			this.treeFolders.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeFolders_AfterSelect);
			// 
			// EmailFoldersBrowser
			// 
			this.Controls.Add(this.treeFolders);
			this.Name = "EmailFoldersBrowser";
			this.Size = new System.Drawing.Size(176, 344);
			this.ResumeLayout(false);
		}
		#endregion

		private void treeFolders_AfterSelect(object sender, TreeViewEventArgs e)
		{
			// AfterSelect fires for selections made by code and by the mouse alike; the selecting
			// flag filters out the former.
			Folder folder = e.Node == null ? null : e.Node.Tag as Folder;
			if (!selecting && folder != null && FolderSelected != null)
				FolderSelected(this, new FolderSelectedEventArgs(folder));
		}
	}

	/// <summary>Draws the e-mail grid's cell buttons (the flags) flat, as bare images.</summary>
	public class EmailGridCreationFilter : IUIElementCreationFilter
	{
		/// <summary>
		/// Returning false lets the grid create the child elements as usual.
		/// </summary>
		public bool BeforeCreateChildElements(UIElement parent)
		{
			return false;
		}

		public void AfterCreateChildElements(UIElement parent)
		{
			// Only cell elements are handled; each button inside a cell loses its border after the
			// grid has created it.
			if (!(parent is CellUIElement)) return;
			foreach (UIElement child in parent.ChildElements)
				if (child is CellButtonUIElement)
					child.BorderStyle = UIElementBorderStyle.None;
		}
	}
}
