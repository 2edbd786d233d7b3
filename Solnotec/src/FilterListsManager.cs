/*
 * A user control that shows the activity filter lists in a checkbox tree and lets the user create,
 * edit, delete, show, hide and reorder them. The tree is bound to a DataView over
 * App.Controller.FilterLists, sorted by DisplayOrder, and each node maps back to its
 * InheritedFilterList row through the node's DataRowView. Init must run once after construction to
 * wire the tree, its images and its handlers, and OnLoad then subscribes to the parent form's
 * Closing and the lists' order-changed events. Toolbar clicks are routed by tool key to the
 * create, edit, delete and info methods. Drag and drop uses TreeDragDropDrawFilter to track a drop
 * line, and then moves the dragged lists with auto-persist suspended.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Data;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;

namespace Solnotec
{
	/// <summary>
	/// Lets the user manage the activity filter lists.
	/// </summary>
	public class FilterListsManager : System.Windows.Forms.UserControl
	{
		#region Variables

		/// <summary>
		/// Set at the end of Init so that later calls to Init return at once, instead of adding
		/// handlers, images and a data view a second time.
		/// </summary>
		bool isInitialized = false;
		public bool IsInitialized { get { return isInitialized; } }

		/// <summary>
		/// Image index of the user-defined list icon, as returned by ImageList.Images.Add in Init;
		/// tree_InitializeDataNode puts it on nodes whose list has Code 0.
		/// </summary>
		private int iUserDefined;
		/// <summary>
		/// Image index of the locked icon, shown on lists whose Code is nonzero.
		/// </summary>
		private int iPreDefined;
		/// <summary>
		/// The tree's data source; its DisplayOrder sort decides the order in which rows reach the
		/// tree.
		/// </summary>
		System.Data.DataView view = null;
		/// <summary>
		/// Re-entrancy guard for tree_AfterCheck.
		/// </summary>
		bool processingCheckNode = false;
		/// <summary>
		/// Draws the drop line and holds the highlighted node and the drop position that
		/// tree_DragDrop reads when the drop happens.
		/// </summary>
		TreeDragDropDrawFilter drawFilter = null;

		#endregion



		#region Construction

		public FilterListsManager()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		public void Init()
		{
			if (isInitialized) return;

			// Set TreeView.ImageList property to an ImageList containing images
			tree.ImageList = new System.Windows.Forms.ImageList();

			// Using the drawfilter allows us to draw a horizontal line between nodes during a drag.
			drawFilter = new TreeDragDropDrawFilter();
			drawFilter.DropLineColor = Color.Red;
			
			// From here on the draw filter paints the tree, so its drop line shows during a drag.
			tree.DrawFilter = drawFilter;

			// Setup handlers
			drawFilter.Invalidate += new EventHandler(drawFilter_Invalidate);
			drawFilter.QueryStateAllowedForNode += new TreeDragDropDrawFilter.QueryStateAllowedForNodeEventHandler(drawFilter_QueryStateAllowedForNode);

			// Retrieve icons
			iUserDefined = tree.ImageList.Images.Add(Images.GetBitmap("ActivitiesList.filter.bmp"), Images.transparentColor);
			iPreDefined = tree.ImageList.Images.Add(Images.GetBitmap("ActivitiesList.filter_locked.bmp"), Images.transparentColor);

			// Attached before DataSource is assigned, so the handler also runs for the nodes
			// created by the initial binding.
			tree.InitializeDataNode += new Infragistics.Win.UltraWinTree.InitializeDataNodeEventHandler(tree_InitializeDataNode);
			view = new System.Data.DataView(App.Controller.FilterLists);
			view.Sort = "DisplayOrder";
			tree.DataSource = view;
			tree.ViewStyle = Infragistics.Win.UltraWinTree.ViewStyle.Standard;
			// Column set 0 is the one produced from the bound view; Name supplies the node text,
			// and DisplayOrder is the ascending sort key that RefreshSort later re-applies.
			Infragistics.Win.UltraWinTree.UltraTreeColumnSet columnSet = tree.ColumnSettings.ColumnSets[0];
			columnSet.NodeTextColumn = columnSet.Columns["Name"];
			columnSet.SortedColumns.Add(columnSet.Columns["DisplayOrder"], true);
			tree.Override.Sort = Infragistics.Win.UltraWinTree.SortType.Ascending;
			tree.Override.LabelEdit = Infragistics.Win.DefaultableBoolean.False;
			// Each node shows a checkbox, kept in step with the list's Visible flag by
			// tree_InitializeDataNode and tree_AfterCheck.
			tree.Override.NodeStyle = Infragistics.Win.UltraWinTree.NodeStyle.CheckBox;

			// Setup tooltips!
			tree.MouseEnterElement += new Infragistics.Win.UIElementEventHandler(tree_MouseEnterElement);
			tree.MouseLeaveElement += new Infragistics.Win.UIElementEventHandler(tree_MouseLeaveElement);
			tree.Click += new EventHandler(tree_Click);
			tree.DoubleClick += new EventHandler(tree_DoubleClick);

			tree.AfterCheck += new Infragistics.Win.UltraWinTree.AfterNodeChangedEventHandler(tree_AfterCheck);

			// SelectionDragStart starts the drag, DragOver moves the drop line, DragDrop performs
			// the move and QueryContinueDrag handles Escape.
			tree.SelectionDragStart += new EventHandler(tree_SelectionDragStart);
			tree.DragDrop += new DragEventHandler(tree_DragDrop);
			tree.DragOver += new DragEventHandler(tree_DragOver);
			tree.QueryContinueDrag += new QueryContinueDragEventHandler(tree_QueryContinueDrag);


			// act on toolstrip commands
			toolbarsManager.ToolClick += new ToolClickEventHandler(toolbarsManager_ToolClick);


			isInitialized = true;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Managed components are disposed only on an explicit Dispose, not when called from a
			// finalizer.
			if (disposing)
			{
			    if (components != null) {
			      ((System.IDisposable)(components)).Dispose();
			    }
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			Infragistics.Win.UltraWinToolbars.UltraToolbar Main = new Infragistics.Win.UltraWinToolbars.UltraToolbar("Main");
			Infragistics.Win.UltraWinToolbars.ButtonTool newListButtonTool3 = new Infragistics.Win.UltraWinToolbars.ButtonTool("New...");
			Infragistics.Win.UltraWinToolbars.ButtonTool editListButtonTool3 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Edit...");
			Infragistics.Win.UltraWinToolbars.ButtonTool deleteListButtonTool3 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Delete");
			Infragistics.Win.UltraWinToolbars.ButtonTool infoListButtonTool3 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Info");
			Infragistics.Win.UltraWinToolbars.ButtonTool newListButtonTool4 = new Infragistics.Win.UltraWinToolbars.ButtonTool("New...");
			Infragistics.Win.UltraWinToolbars.ButtonTool editListButtonTool4 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Edit...");
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FilterListsManager));
			Infragistics.Win.UltraWinToolbars.ButtonTool deleteListButtonTool4 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Delete");
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool infoListButtonTool4 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Info");
			Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinTree.UltraTreeColumnSet ultraTreeColumnSet2 = new Infragistics.Win.UltraWinTree.UltraTreeColumnSet();
			Infragistics.Win.UltraWinTree.UltraTreeNode Node0 = new Infragistics.Win.UltraWinTree.UltraTreeNode();
			Infragistics.Win.UltraWinTree.UltraTreeNode Node1 = new Infragistics.Win.UltraWinTree.UltraTreeNode();
			Infragistics.Win.UltraWinTree.UltraTreeNode Node2 = new Infragistics.Win.UltraWinTree.UltraTreeNode();
			Infragistics.Win.UltraWinTree.Override override2 = new Infragistics.Win.UltraWinTree.Override();
			this.toolbarsManager = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
			this.FilterListsManager_Fill_Panel = new System.Windows.Forms.Panel();
			this.tree = new Infragistics.Win.UltraWinTree.UltraTree();
			this._FilterListsManager_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._FilterListsManager_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._FilterListsManager_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._FilterListsManager_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			((System.ComponentModel.ISupportInitialize)(this.toolbarsManager)).BeginInit();
			this.FilterListsManager_Fill_Panel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.tree)).BeginInit();
			this.SuspendLayout();
			// 
			// toolbarsManager
			// 
			this.toolbarsManager.DesignerFlags = 1;
			this.toolbarsManager.DockWithinContainer = this;
			this.toolbarsManager.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolbarsManager.ShowFullMenusDelay = 500;
			this.toolbarsManager.ShowQuickCustomizeButton = false;
			this.toolbarsManager.Style = Infragistics.Win.UltraWinToolbars.ToolbarStyle.Office2003;
			Main.DockedColumn = 0;
			Main.DockedRow = 0;
			Main.Settings.FillEntireRow = Infragistics.Win.DefaultableBoolean.True;
			Main.Settings.GrabHandleStyle = Infragistics.Win.UltraWinToolbars.GrabHandleStyle.None;
			Main.Text = "Main";
			editListButtonTool3.InstanceProps.IsFirstInGroup = true;
			deleteListButtonTool3.InstanceProps.IsFirstInGroup = true;
			infoListButtonTool3.InstanceProps.IsFirstInGroup = true;
			Main.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            newListButtonTool3,
            editListButtonTool3,
            deleteListButtonTool3,
            infoListButtonTool3});
			this.toolbarsManager.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            Main});
			newListButtonTool4.SharedProps.Caption = "New...";
			newListButtonTool4.SharedProps.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.TextOnlyAlways;
			appearance1.Image = resources.GetObject("appearance1.Image");
			editListButtonTool4.SharedProps.AppearancesSmall.Appearance = appearance1;
			editListButtonTool4.SharedProps.Caption = "Edit...";
			editListButtonTool4.SharedProps.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageAndText;
			appearance2.Image = resources.GetObject("appearance2.Image");
			deleteListButtonTool4.SharedProps.AppearancesSmall.Appearance = appearance2;
			deleteListButtonTool4.SharedProps.Caption = "Delete";
			deleteListButtonTool4.SharedProps.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageAndText;
			appearance3.Image = resources.GetObject("appearance3.Image");
			infoListButtonTool4.SharedProps.AppearancesSmall.Appearance = appearance3;
			infoListButtonTool4.SharedProps.Caption = "Info";
			infoListButtonTool4.SharedProps.ToolTipText = "Click for more information...";
			this.toolbarsManager.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            newListButtonTool4,
            editListButtonTool4,
            deleteListButtonTool4,
            infoListButtonTool4});
			// 
			// FilterListsManager_Fill_Panel
			// 
			this.FilterListsManager_Fill_Panel.Controls.Add(this.tree);
			this.FilterListsManager_Fill_Panel.Cursor = System.Windows.Forms.Cursors.Default;
			this.FilterListsManager_Fill_Panel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.FilterListsManager_Fill_Panel.Location = new System.Drawing.Point(0, 27);
			this.FilterListsManager_Fill_Panel.Name = "FilterListsManager_Fill_Panel";
			this.FilterListsManager_Fill_Panel.Size = new System.Drawing.Size(304, 445);
			this.FilterListsManager_Fill_Panel.TabIndex = 0;
			// 
			// tree
			// 
			this.tree.AllowDrop = true;
			this.tree.ColumnSettings.RootColumnSet = ultraTreeColumnSet2;
			this.tree.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tree.Location = new System.Drawing.Point(0, 0);
			this.tree.Name = "tree";
			this.tree.NodeConnectorColor = System.Drawing.Color.Empty;
			this.tree.NodeConnectorStyle = Infragistics.Win.UltraWinTree.NodeConnectorStyle.None;
			Node0.Text = "Node0";
			Node1.Text = "Node1";
			Node2.Text = "Node2";
			this.tree.Nodes.AddRange(new Infragistics.Win.UltraWinTree.UltraTreeNode[] {
            Node0,
            Node1,
            Node2});
			override2.ItemHeight = 18;
			override2.NodeDoubleClickAction = Infragistics.Win.UltraWinTree.NodeDoubleClickAction.ToggleExpansion;
			override2.NodeSpacingAfter = 0;
			override2.NodeSpacingBefore = 0;
			override2.ReserveCheckBoxSpace = Infragistics.Win.DefaultableBoolean.False;
			override2.ReserveImageSpace = Infragistics.Win.DefaultableBoolean.True;
			override2.SelectionType = Infragistics.Win.UltraWinTree.SelectType.ExtendedAutoDrag;
			override2.ShowExpansionIndicator = Infragistics.Win.UltraWinTree.ShowExpansionIndicator.CheckOnExpand;
			override2.TipStyleNode = Infragistics.Win.UltraWinTree.TipStyleNode.Hide;
			this.tree.Override = override2;
			this.tree.Size = new System.Drawing.Size(304, 445);
			this.tree.TabIndex = 0;
			// 
			// _FilterListsManager_Toolbars_Dock_Area_Left
			// 
			this._FilterListsManager_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._FilterListsManager_Toolbars_Dock_Area_Left.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(158)))), ((int)(((byte)(190)))), ((int)(((byte)(245)))));
			this._FilterListsManager_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
			this._FilterListsManager_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
			this._FilterListsManager_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 27);
			this._FilterListsManager_Toolbars_Dock_Area_Left.Name = "_FilterListsManager_Toolbars_Dock_Area_Left";
			this._FilterListsManager_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 445);
			this._FilterListsManager_Toolbars_Dock_Area_Left.ToolbarsManager = this.toolbarsManager;
			// 
			// _FilterListsManager_Toolbars_Dock_Area_Right
			// 
			this._FilterListsManager_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._FilterListsManager_Toolbars_Dock_Area_Right.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(158)))), ((int)(((byte)(190)))), ((int)(((byte)(245)))));
			this._FilterListsManager_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
			this._FilterListsManager_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
			this._FilterListsManager_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(304, 27);
			this._FilterListsManager_Toolbars_Dock_Area_Right.Name = "_FilterListsManager_Toolbars_Dock_Area_Right";
			this._FilterListsManager_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 445);
			this._FilterListsManager_Toolbars_Dock_Area_Right.ToolbarsManager = this.toolbarsManager;
			// 
			// _FilterListsManager_Toolbars_Dock_Area_Top
			// 
			this._FilterListsManager_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._FilterListsManager_Toolbars_Dock_Area_Top.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(158)))), ((int)(((byte)(190)))), ((int)(((byte)(245)))));
			this._FilterListsManager_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
			this._FilterListsManager_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
			this._FilterListsManager_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
			this._FilterListsManager_Toolbars_Dock_Area_Top.Name = "_FilterListsManager_Toolbars_Dock_Area_Top";
			this._FilterListsManager_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(304, 27);
			this._FilterListsManager_Toolbars_Dock_Area_Top.ToolbarsManager = this.toolbarsManager;
			// 
			// _FilterListsManager_Toolbars_Dock_Area_Bottom
			// 
			this._FilterListsManager_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._FilterListsManager_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(158)))), ((int)(((byte)(190)))), ((int)(((byte)(245)))));
			this._FilterListsManager_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
			this._FilterListsManager_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
			this._FilterListsManager_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 472);
			this._FilterListsManager_Toolbars_Dock_Area_Bottom.Name = "_FilterListsManager_Toolbars_Dock_Area_Bottom";
			this._FilterListsManager_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(304, 0);
			this._FilterListsManager_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.toolbarsManager;
			// 
			// FilterListsManager
			// 
			this.Controls.Add(this.FilterListsManager_Fill_Panel);
			this.Controls.Add(this._FilterListsManager_Toolbars_Dock_Area_Left);
			this.Controls.Add(this._FilterListsManager_Toolbars_Dock_Area_Right);
			this.Controls.Add(this._FilterListsManager_Toolbars_Dock_Area_Top);
			this.Controls.Add(this._FilterListsManager_Toolbars_Dock_Area_Bottom);
			this.Name = "FilterListsManager";
			this.Size = new System.Drawing.Size(304, 472);
			((System.ComponentModel.ISupportInitialize)(this.toolbarsManager)).EndInit();
			this.FilterListsManager_Fill_Panel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.tree)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad (e);
			// Subscribing here rather than in the constructor means FindForm can find the hosting
			// form.
			Subscribe();
		}

		public void Subscribe()
		{
			// In the designer nothing is subscribed.
			if (DesignMode || Settings.InDesignMode) return;
			Form parentForm = FindForm();
			// With no parent form, neither event is subscribed; Subscribe is public and can be
			// called again once the control is on a form.
			if (parentForm == null) return;

			// Closing triggers Unsubscribe, so that FilterLists no longer holds a reference to
			// this control once the form closes.
			parentForm.Closing += new CancelEventHandler(parentForm_Closing);
			App.Controller.FilterLists.FilterListsOrderChanged += new EventHandler(FilterLists_FilterListsOrderChanged);
		}

		public void Unsubscribe()
		{
			// Removing a new delegate instance works because delegates compare equal when their
			// target and method match.
			App.Controller.FilterLists.FilterListsOrderChanged -= new EventHandler(FilterLists_FilterListsOrderChanged);
		}

		private void parentForm_Closing(object sender, CancelEventArgs e)
		{
			Unsubscribe();
		}

		#endregion

		#region Point-to-List

		Infragistics.Win.UltraWinTree.UltraTreeNode PointToNode(Point pointInScreen)
		{
			Point pointInTree = tree.PointToClient(pointInScreen);
			Infragistics.Win.UltraWinTree.UltraTreeNode node = tree.GetNodeFromPoint(pointInTree);
			return node;
		}

		private Controller.InheritedFilterList PointToFilterList(Point pointInScreen)
		{
			Infragistics.Win.UltraWinTree.UltraTreeNode node = PointToNode(pointInScreen);
			return NodeToFilterList(node);
		}

		Controller.InheritedFilterList NodeToFilterList(Infragistics.Win.UltraWinTree.UltraTreeNode node)
		{
			// Null propagates: no node, or a node with no bound row, gives null, as does a row
			// that isn't an InheritedFilterList.
			if (node == null) return null;

			// get underlying datarow to node
			object obj = node.ListObject;
			if (obj == null) return null;

			// Extract infragisitcs data row from node
			DataRowView view = (DataRowView)obj;
			if (view == null) return null;

			// Return data row
			return view.Row as Controller.InheritedFilterList;
		}

		/// <summary>
		/// Returns null when no node is at the point or the node has no image; otherwise it returns
		/// {filter list, index, node element}. The index counts image elements left to right, is 1
		/// for a click on the second image and is -1 when the point is on the node but on none of
		/// its images.
		/// </summary>
		private object[] PointToFilterListAndImage(Point pointInScreen)
		{
			Point tpoint = tree.PointToClient(pointInScreen);
			// Get node for point
			Infragistics.Win.UltraWinTree.UltraTreeNode node = tree.GetNodeFromPoint(tpoint);

			if (node != null)
			{
				// get node's UIElement by going through nodes
				Infragistics.Win.UIElement nodeUIElement = node.UIElement;
				// Only image children advance the counter, so other sibling elements don't shift
				// the index.
				int i = 0;
				// go down UIElement looking for image
				Infragistics.Win.UIElement imageElement = nodeUIElement.GetDescendant(typeof(Infragistics.Win.ImageUIElement));
				if (imageElement == null) return null;

				// Go up 1 level to get all children
				Infragistics.Win.UIElement imageParent = imageElement.Parent;
				foreach (Infragistics.Win.UIElement child in imageParent.ChildElements)
				{
					// Things we care about are images
					if (child is ImageUIElement)
					{
						// Each image only takes one click
						if (child.Rect.Contains(tpoint)) return new object[] { NodeToFilterList(node), i, nodeUIElement };
						i++;
					}				
				}

				return new object[] { NodeToFilterList(node), -1, nodeUIElement };
			}

			return null;

		}

		/// <summary>
		/// Linear search of the top-level nodes, comparing rows by reference; returns null when
		/// Util.IsRowThere rejects the row or when no node matches.
		/// </summary>
		private Infragistics.Win.UltraWinTree.UltraTreeNode FilterListToNode(Controller.InheritedFilterList filterList)
		{
			if (!Util.IsRowThere(filterList)) return null;

			foreach (Infragistics.Win.UltraWinTree.UltraTreeNode node in tree.Nodes)
				if ((object)((DataRowView)node.ListObject).Row == filterList) return node;

			return null;
		}

		private Controller.InheritedFilterList GetSelectedList()
		{
			// Only the first selected node counts, even when several are selected.
			if (tree.SelectedNodes.Count == 0) return null;

			return NodeToFilterList(tree.SelectedNodes[0]);
		}

		private Controller.InheritedFilterList[] GetSelectedLists()
		{
			// Returns an empty array, never null, so callers can test Length.
			if (tree.SelectedNodes.Count == 0) return new Controller.InheritedFilterList[0];

			System.Collections.ArrayList lists = new ArrayList();
			foreach (Infragistics.Win.UltraWinTree.UltraTreeNode node in tree.SelectedNodes)
			{
				Controller.InheritedFilterList list = NodeToFilterList(node);
				if (list != null) lists.Add(list);
			}

			// ToArray with the element type builds a typed array, so the as-cast succeeds.
			return lists.ToArray(typeof(Controller.InheritedFilterList)) as Controller.InheritedFilterList[];
		}

		#endregion

		#region CRUD

		private void CreateNewList()
		{
			// The row comes from the controller, gets a default name and an empty description, and
			// is then handed to the builder dialog.
			Controller.InheritedFilterList filterList = App.Controller.FilterLists.NewFilterList();
			filterList.Name = "New Activity List";
			filterList.Description = "";

			// Create a new list, initialize it, edit it
			using (FilterListBuilder builder = new FilterListBuilder())
			{
				builder.Init(filterList);
				builder.ShowDialog(this);
			}
		}

		private void EditSelectedList()
		{
			Controller.InheritedFilterList list = GetSelectedList();
			// Warns and stops when nothing is selected.
			if (list == null)
			{
				System.Windows.Forms.MessageBox.Show(this, "Please select a list to edit.", "Edit Activities List", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			using (FilterListBuilder builder = new FilterListBuilder())
			{
				builder.Init(list);
				builder.ShowDialog(this);
			}
		}

		private void DeleteSelectedLists()
		{
			Controller.InheritedFilterList[] lists = GetSelectedLists();
			if (lists.Length == 0)
			{
				System.Windows.Forms.MessageBox.Show("Please select a list or lists to delete.");
				return;
			}

			// Pre-installed lists go into "invisibles" and are never deleted; the rest go into
			// "visibles", the only lists that can be deleted.
			ArrayList invisibles = new ArrayList();
			ArrayList visibles = new ArrayList();
			foreach (Controller.InheritedFilterList list in lists)
			{
				if (list.IsPreInstalled) invisibles.Add(list);
				else visibles.Add(list);
			}

			// Create message
			string msg = "";
			// Adds a note to the message when any built-in lists were among the selection.
			if (invisibles.Count > 0) msg += string.Format("({0} are built in and cannot be deleted, only modified.)\r\n", Util.SingularPlural(invisibles.Count, "", "list", "lists"));

			// Display message
			MessageBoxButtons buttons;
			MessageBoxIcon icon;
			// With at least one deletable list the user gets an OK/Cancel question; otherwise an
			// OK-only notice, whose OK result then deletes nothing because visibles is empty.
			if (visibles.Count > 0)
			{
				if (visibles.Count == 1)
				{
					Controller.InheritedFilterList oneList = visibles[0] as Controller.InheritedFilterList;
					msg += string.Format("Delete the '{0}' list?", oneList.Name);
				}
				else msg += string.Format("Delete the {0} selected lists?", visibles.Count);
				buttons = MessageBoxButtons.OKCancel;
				icon = MessageBoxIcon.Question;
			}
			else
			{
				buttons = MessageBoxButtons.OK;
				icon = MessageBoxIcon.Information;
			}

			// Where necessary, get confirmation
			System.Windows.Forms.DialogResult result = System.Windows.Forms.MessageBox.Show(this, msg, "Delete Lists", buttons, icon);
			// Only the deletable lists are removed, one Delete call each, and only after OK.
			if (result == System.Windows.Forms.DialogResult.OK)
				// Where confirmed, delete
				foreach (Controller.InheritedFilterList list in visibles) list.Delete();
		}

		private void ShowInfo()
		{
			string msg = "Activity Lists find all activities that meet certain criteria, such as being on your plate, or overdue.";
			msg += "\r\nSome are built in, some are included as examples, and you can easily create your own.";
			msg += "\r\nYou can drag&drop them to change their order, or hide the ones you don't use often.";
			System.Windows.Forms.MessageBox.Show(this, msg, "Manage Activity Lists", MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		#endregion

		#region Event handlers

		private void FilterLists_FilterListsOrderChanged(object sender, EventArgs e)
		{
			// Re-sorts the nodes by the DisplayOrder column after the controller reorders the
			// lists.
			tree.RefreshSort();
		}

		private void tree_InitializeDataNode(object sender, Infragistics.Win.UltraWinTree.InitializeDataNodeEventArgs e)
		{
			// Runs for each node the binding creates or re-initialises, and copies the row's state
			// onto the node.
			Controller.InheritedFilterList filterList = NodeToFilterList(e.Node);

			// have to reinitalize the images, else when you sort it gets messed up
			e.Node.LeftImages.Clear();

			// sync up checkbox
			e.Node.CheckedState = (filterList.Visible ? CheckState.Checked : CheckState.Unchecked);

			// bold right ones
			e.Node.Override.NodeAppearance.FontData.Bold = (filterList.Visible ? DefaultableBoolean.True : DefaultableBoolean.False);

			// set the right image
			bool isPreDefined = (filterList.Code != 0);
			e.Node.LeftImages.Add(isPreDefined ? iPreDefined : iUserDefined);
		}

		private void tree_Click(object sender, EventArgs e)
		{
		}

		private void tree_AfterCheck(object sender, Infragistics.Win.UltraWinTree.NodeEventArgs e)
		{
			// The flag keeps a nested AfterCheck, raised while this handler runs, from re-entering
			// it.
			if (processingCheckNode) return;

			processingCheckNode = true;
			try
			{
				// Any state other than Checked, including Indeterminate, counts as hidden.
				bool setting = (e.TreeNode.CheckedState == CheckState.Checked);
				Controller.InheritedFilterList filterList = NodeToFilterList(e.TreeNode);
				// Visible is written only when it differs, so an unchanged value is not rewritten.
				if (filterList.Visible != setting) filterList.Visible = setting;
			}
			finally
			{
				processingCheckNode = false;
			}
		}

		private void tree_DoubleClick(object sender, EventArgs e)
		{
			EditSelectedList();
		}

		private void toolbarsManager_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
		{
			// Keys match the tool keys created in InitializeComponent; unknown keys are ignored.
			switch (e.Tool.Key)
			{
				case "New...":
					CreateNewList();
					break;
				case "Edit...":
					EditSelectedList();
					break;
				case "Delete":
					DeleteSelectedLists();
					break;
				case "Info":
					ShowInfo();
					break;
			}
		}

		private void tree_MouseEnterElement(object sender, Infragistics.Win.UIElementEventArgs e)
		{
			// Uses the current mouse position to find the list under the cursor, and then the
			// element type to choose the tip.
			Point pointInScreen = Control.MousePosition;

			Controller.InheritedFilterList filterList = PointToFilterList(pointInScreen);
			if (filterList != null)
			{
				// Display tooltip that explains what item is
				string tip = null;
				if (e.Element is Infragistics.Win.CheckIndicatorUIElement)
				{
					if (filterList.Visible) tip = "Uncheck this box to remove this item from the list on the left";
					else tip = "Check this box to include this item in the list on the left";
				}
				else if (e.Element is Infragistics.Win.ImageUIElement)
				{
					// The same rule as the icon choice in tree_InitializeDataNode: Code 0 means
					// user-defined.
					bool userDefined = (filterList.Code == 0);
					if (userDefined) tip = "This item may be modified or deleted";
					else tip = "This item cannot be deleted and can only be modified by saving it as a new item";
				}
				else if (e.Element is Infragistics.Win.UltraWinTree.NodeTextUIElement)
					if (!filterList.IsDescriptionNull() && filterList.Description != "") tip = filterList.Description;

				// Display tooltip if anything to display
				if (tip == null)
				{
					// Turning the tooltip off when this element has no tip keeps a tip from a
					// different element from showing.
					toolTip.Active = false;
					return;
				}
				toolTip.Active = true;
				// The tip is set on the tree control itself.
				toolTip.SetToolTip(sender as Control, tip);
			}		
		}

		private void tree_MouseLeaveElement(object sender, Infragistics.Win.UIElementEventArgs e)
		{
			toolTip.Active = false;
		}

		private void tree_SelectionDragStart(object sender, EventArgs e)
		{
			// Initiate a drag-drop operation.
			tree.DoDragDrop(tree.SelectedNodes, DragDropEffects.Move | DragDropEffects.Scroll | DragDropEffects.Copy);

		}

		private void tree_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// Other drag data yields null here and the drop is ignored, though the finally block
			// still clears the highlight.
			Infragistics.Win.UltraWinTree.SelectedNodesCollection collection = e.Data.GetData(typeof(Infragistics.Win.UltraWinTree.SelectedNodesCollection)) as Infragistics.Win.UltraWinTree.SelectedNodesCollection;
			try
			{
				if (collection == null) return;

				// Sort FilterLists
				collection.SortByPosition();
				Controller.InheritedFilterList[] filterLists = new Controller.InheritedFilterList[collection.Count];
				for (int i = 0; i < filterLists.Length; i++)
					filterLists[i] = NodeToFilterList(collection[i]);

				// Get item dropped on
				Infragistics.Win.UltraWinTree.UltraTreeNode node = this.drawFilter.DropHightLightNode;
				Controller.InheritedFilterList beforeList;

				// Decide what item the dropped items should go after
				if (drawFilter.DropLinePosition == TreeDragDropDrawFilter.DropLinePositionEnum.BelowNode)
					beforeList = NodeToFilterList(node);
				else if (drawFilter.DropLinePosition == TreeDragDropDrawFilter.DropLinePositionEnum.AboveNode)
					beforeList = NodeToFilterList(node.GetSibling(Infragistics.Win.UltraWinTree.NodePosition.Previous));
				else
					return;

				// Perform move
				try
				{
					// This move changes display orders, so until move is finished we don't want display orders to
					// be considered as having changed
					App.Controller.SuspendAutoPersist();
					App.Controller.FilterLists.MoveAfter(filterLists, beforeList);

					// Reselect all items
					foreach (Controller.InheritedFilterList list in filterLists)
					{
						// Each moved list's node is looked up again after the move, and the nodes
						// found are reselected.
						Infragistics.Win.UltraWinTree.UltraTreeNode whichnode = FilterListToNode(list);
						if (whichnode != null) whichnode.Selected = true;
					}
				}
				finally
				{
					// Restore notifications, automatically persist changes
					App.Controller.ResumeAutoPersist();
				}
			}
			finally
			{

				// clear the drop highlight
				this.drawFilter.ClearDropHighlight();
			}
		}

		private void tree_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// Determine whether the dragged data is of any acceptable type.
			if (e.Data.GetDataPresent(typeof(Infragistics.Win.UltraWinTree.SelectedNodesCollection)))
			{
				// Determine the node to which the data is being dragged.
				Point pointInTree = tree.PointToClient(new Point(e.X, e.Y));
				Infragistics.Win.UltraWinTree.UltraTreeNode node = this.tree.GetNodeFromPoint(pointInTree);

				if (node == null)
				{
					// Clear the drop highlight.
					this.drawFilter.ClearDropHighlight();

					// Setting this to none prevents "you can't drop here" icon,
					// but setting it to Move in addition does a "very liberal move"
					// which means that after you drop it it changes state
					// then you can't interact with the tree in the manner you want			
					e.Effect = DragDropEffects.None;
					return;
				}

				// Place the target node under the cursor.
				this.drawFilter.SetDropHighlightNode(node, pointInTree);

				// Specify that the dragged node will be moved to the target location.
				e.Effect = DragDropEffects.Move;
			}
			else
			{
				// clear out the target node.
				this.drawFilter.ClearDropHighlight();
				e.Effect = DragDropEffects.None;
			}

		}

		private void tree_QueryContinueDrag(object sender, QueryContinueDragEventArgs e)
		{
			// do escape handling, but let tree still do real drag process
			if (e.EscapePressed)
			{
				// A cancelled drag never reaches DragDrop, so the highlight is cleared here
				// instead.
				e.Action = DragAction.Cancel;
				this.drawFilter.ClearDropHighlight();
			}

		}

		private void drawFilter_Invalidate(object sender, EventArgs e)
		{
			// Force refresh of drop node when drawing changes (from scrolling)
			tree.Invalidate();
		}

		private void drawFilter_QueryStateAllowedForNode(object sender, TreeDragDropDrawFilter.QueryStateAllowedForNodeEventArgs e)
		{
			// Allow either insert above, insert underneath
			e.StatesAllowed = TreeDragDropDrawFilter.DropLinePositionEnum.AboveNode | TreeDragDropDrawFilter.DropLinePositionEnum.BelowNode;
			// Half the node height splits each node between the two states: with an 18-pixel row,
			// the upper 9 pixels mean above and the lower 9 pixels mean below.
			drawFilter.EdgeSensitivity = e.Node.Bounds.Height / 2;
		}

		#endregion

		private Infragistics.Win.UltraWinTree.UltraTree tree;
		private UltraToolbarsManager toolbarsManager;
		private System.Windows.Forms.Panel FilterListsManager_Fill_Panel;
		private UltraToolbarsDockArea _FilterListsManager_Toolbars_Dock_Area_Left;
		private UltraToolbarsDockArea _FilterListsManager_Toolbars_Dock_Area_Right;
		private UltraToolbarsDockArea _FilterListsManager_Toolbars_Dock_Area_Top;
		private UltraToolbarsDockArea _FilterListsManager_Toolbars_Dock_Area_Bottom;
		/// <summary>
		/// Shared by tree_MouseEnterElement and tree_MouseLeaveElement, which switch it on and off
		/// per element.
		/// </summary>
		private System.Windows.Forms.ToolTip toolTip;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;


	}
}
