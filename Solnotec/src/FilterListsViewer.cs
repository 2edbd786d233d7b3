/*
 * Shows the user's visible filter lists as a tree and applies the clicked list to the Activities
 * List. The tree is bound to a DataView over App.Controller.FilterLists, and a clicked list's XML
 * Contents are parsed into a new ActivitiesFilterManager that replaces the grid's filter. The
 * constructor only builds controls and appearances; Init must follow to bind data, hook the tree,
 * drag and toolbar events, and select the starting list. Dropping an activity on the tree creates,
 * copies or restricts a project list, depending on the draw filter's drop line position. The
 * context menu's dropdown handler stores the list under the mouse in the menu's Tag, and ToolClick
 * later reads that Tag to edit, hide, delete or create a list.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

// Infragistics namespaces
using Infragistics.Shared.Serialization;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinToolTip;
using Infragistics.Win.UltraWinToolbars;

namespace Solnotec
{
	public class FilterListsViewer : System.Windows.Forms.UserControl, ISubscriber
	{
		/// <summary>
		///  Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Constructor for the Filter Lists viewer, which contains the 
		/// custom user filter lists, that the user can select to act as
		/// different views of their Activities List.  After construction
		/// Init() must be called with the selected FilterList name.
		/// </summary>
		public FilterListsViewer()
		{
			InitializeComponent();

			// Each appearance is shared by every node whose Code maps to it in
			// treeLists_InitializeDataNode. Only the on-my-plate, user-defined and predefined
			// appearances get an image here.
			onMyPlateFilterAppearance = new Infragistics.Win.Appearance();
			onMyPlateFilterAppearance.Image = Images.GetBitmap("ActivitiesList.onmyplate.bmp");
			activeAndPendingFilterAppearance = new Infragistics.Win.Appearance();
			everythingFilterAppearance = new Infragistics.Win.Appearance();
			userDefinedFilterAppearance = new Infragistics.Win.Appearance();
			userDefinedFilterAppearance.Image = Images.GetBitmap("ActivitiesList.filter.bmp");
			preDefinedFilterAppearance = new Infragistics.Win.Appearance();
			preDefinedFilterAppearance.Image = Images.GetBitmap("ActivitiesList.filter.bmp");
		}

		/// <summary>
		/// Builds the tree and both managers and attaches the "ContextMenu" popup to the tree. The
		/// menu's four buttons use the same keys as the root tools, so they share SharedProps such
		/// as caption, image and Enabled. toolbarsManager_BeforeToolDropdown relies on this when it
		/// enables tools by key.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FilterListsViewer));

			this.treeLists = new Infragistics.Win.UltraWinTree.UltraTree();
			this.toolTipManager = new UltraToolTipManager(this.components);
			this.toolbarsManager = new UltraToolbarsManager(this.components);
			this._FilterListsViewer_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._FilterListsViewer_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._FilterListsViewer_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._FilterListsViewer_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			((System.ComponentModel.ISupportInitialize)(this.treeLists)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.toolbarsManager)).BeginInit();
			this.SuspendLayout();
			// 
			// treeLists
			// 
			this.treeLists.Appearance.BackColor = System.Drawing.Color.WhiteSmoke;
			this.treeLists.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
			this.toolbarsManager.SetContextMenuUltra(this.treeLists, "ContextMenu");
			this.treeLists.Dock = System.Windows.Forms.DockStyle.Fill;
			this.treeLists.HideSelection = false;
			this.treeLists.ImagePadding = 0;
			this.treeLists.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.treeLists.Indent = 16;
			this.treeLists.Location = new System.Drawing.Point(0, 0);
			this.treeLists.Name = "treeLists";
			this.treeLists.Nodes.AddRange(new Infragistics.Win.UltraWinTree.UltraTreeNode[] {
					new UltraTreeNode(null, "Active and Pending"),
					new UltraTreeNode(null, "On My Plate"),
					new UltraTreeNode(null, "Due Within A Week"),
					new UltraTreeNode(null, "Get ready for DEMO"),
					new UltraTreeNode(null, "What I Owe"),
					new UltraTreeNode(null, "What I Owe - OMP"),
					new UltraTreeNode(null, "Firedrills"),
					new UltraTreeNode(null, "Overdue"),
					new UltraTreeNode(null, "Requested by Sam"),
					new UltraTreeNode(null, "Sent, No Response"),
					new UltraTreeNode(null, "Open - Up For Grabs")});
			this.treeLists.Override.CellClickAction = Infragistics.Win.UltraWinTree.CellClickAction.SelectNodeOnly;
			this.treeLists.Override.HotTracking = DefaultableBoolean.True;
			this.treeLists.Override.HotTrackingNodeAppearance.FontData.UnderlineAsString = "True";
			this.treeLists.Override.HotTrackingNodeAppearance.ForeColor = System.Drawing.Color.Blue;
			this.treeLists.Override.ItemHeight = 20;
			this.treeLists.Override.NodeAppearance.Cursor = System.Windows.Forms.Cursors.Hand;
			this.treeLists.Override.NodeSpacingAfter = 0;
			this.treeLists.Override.NodeSpacingBefore = 0;
			this.treeLists.Override.NodeStyle = Infragistics.Win.UltraWinTree.NodeStyle.Standard;
			this.treeLists.Override.ReserveCheckBoxSpace = Infragistics.Win.DefaultableBoolean.False;
			this.treeLists.Override.ReserveImageSpace = Infragistics.Win.DefaultableBoolean.False;
			this.treeLists.Override.SelectionType = SelectType.None;
			this.treeLists.Override.ShowExpansionIndicator = Infragistics.Win.UltraWinTree.ShowExpansionIndicator.CheckOnDisplay;
			this.treeLists.Override.TipStyleNode = Infragistics.Win.UltraWinTree.TipStyleNode.Hide;
			this.treeLists.ShowLines = false;
			this.treeLists.ShowRootLines = false;
			this.treeLists.Size = new System.Drawing.Size(264, 472);
			this.treeLists.TabIndex = 28;
			// 
			// toolTipManager
			// 
			this.toolTipManager.ContainingControl = this;
			// 
			// toolbarsManager
			// 
			this.toolbarsManager.DesignerFlags = 1;
			this.toolbarsManager.DockWithinContainer = this;
			this.toolbarsManager.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolbarsManager.ShowFullMenusDelay = 500;
			this.toolbarsManager.Style = ToolbarStyle.Office2003;
			{
				ButtonTool newToolbarButton;
				ButtonTool editToolbarButton;
				ButtonTool hideToolbarButton;
				ButtonTool deleteToolbarButton;

				PopupMenuTool contextMenu = new PopupMenuTool("ContextMenu");
				contextMenu.SharedProps.Caption = "ContextMenu";
				contextMenu.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
						new ButtonTool("New..."),
						new ButtonTool("Edit..."),
						new ButtonTool("Hide"),
						new ButtonTool("Delete...")});

				editToolbarButton = new ButtonTool("Edit...");
				editToolbarButton.SharedProps.AppearancesSmall.Appearance.Image = resources.GetObject("appearance4.Image");
				editToolbarButton.SharedProps.Caption = "Edit...";
				deleteToolbarButton = new ButtonTool("Delete...");
				deleteToolbarButton.SharedProps.AppearancesSmall.Appearance.Image = resources.GetObject("appearance5.Image");
				deleteToolbarButton.SharedProps.Caption = "Delete...";
				hideToolbarButton = new ButtonTool("Hide");
				hideToolbarButton.SharedProps.AppearancesSmall.Appearance.Image = resources.GetObject("appearance6.Image");
				hideToolbarButton.SharedProps.Caption = "Hide";
				newToolbarButton = new ButtonTool("New...");
				newToolbarButton.SharedProps.Caption = "New...";

				this.toolbarsManager.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {contextMenu, editToolbarButton, deleteToolbarButton, hideToolbarButton, newToolbarButton});
			}
			// 
			// _FilterListsViewer_Toolbars_Dock_Area_Left
			// 
			this._FilterListsViewer_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._FilterListsViewer_Toolbars_Dock_Area_Left.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(158)), ((System.Byte)(190)), ((System.Byte)(245)));
			this._FilterListsViewer_Toolbars_Dock_Area_Left.DockedPosition = DockedPosition.Left;
			this._FilterListsViewer_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
			this._FilterListsViewer_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 0);
			this._FilterListsViewer_Toolbars_Dock_Area_Left.Name = "_FilterListsViewer_Toolbars_Dock_Area_Left";
			this._FilterListsViewer_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 472);
			this._FilterListsViewer_Toolbars_Dock_Area_Left.ToolbarsManager = this.toolbarsManager;
			// 
			// _FilterListsViewer_Toolbars_Dock_Area_Right
			// 
			this._FilterListsViewer_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._FilterListsViewer_Toolbars_Dock_Area_Right.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(158)), ((System.Byte)(190)), ((System.Byte)(245)));
			this._FilterListsViewer_Toolbars_Dock_Area_Right.DockedPosition = DockedPosition.Right;
			this._FilterListsViewer_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
			this._FilterListsViewer_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(264, 0);
			this._FilterListsViewer_Toolbars_Dock_Area_Right.Name = "_FilterListsViewer_Toolbars_Dock_Area_Right";
			this._FilterListsViewer_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 472);
			this._FilterListsViewer_Toolbars_Dock_Area_Right.ToolbarsManager = this.toolbarsManager;
			// 
			// _FilterListsViewer_Toolbars_Dock_Area_Top
			// 
			this._FilterListsViewer_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._FilterListsViewer_Toolbars_Dock_Area_Top.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(158)), ((System.Byte)(190)), ((System.Byte)(245)));
			this._FilterListsViewer_Toolbars_Dock_Area_Top.DockedPosition = DockedPosition.Top;
			this._FilterListsViewer_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
			this._FilterListsViewer_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
			this._FilterListsViewer_Toolbars_Dock_Area_Top.Name = "_FilterListsViewer_Toolbars_Dock_Area_Top";
			this._FilterListsViewer_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(264, 0);
			this._FilterListsViewer_Toolbars_Dock_Area_Top.ToolbarsManager = this.toolbarsManager;
			// 
			// _FilterListsViewer_Toolbars_Dock_Area_Bottom
			// 
			this._FilterListsViewer_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._FilterListsViewer_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(158)), ((System.Byte)(190)), ((System.Byte)(245)));
			this._FilterListsViewer_Toolbars_Dock_Area_Bottom.DockedPosition = DockedPosition.Bottom;
			this._FilterListsViewer_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
			this._FilterListsViewer_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 472);
			this._FilterListsViewer_Toolbars_Dock_Area_Bottom.Name = "_FilterListsViewer_Toolbars_Dock_Area_Bottom";
			this._FilterListsViewer_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(264, 0);
			this._FilterListsViewer_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.toolbarsManager;
			// 
			// FilterListsViewer
			// 
			this.Controls.Add(this.treeLists);
			this.Controls.Add(this._FilterListsViewer_Toolbars_Dock_Area_Left);
			this.Controls.Add(this._FilterListsViewer_Toolbars_Dock_Area_Right);
			this.Controls.Add(this._FilterListsViewer_Toolbars_Dock_Area_Top);
			this.Controls.Add(this._FilterListsViewer_Toolbars_Dock_Area_Bottom);
			this.Name = "FilterListsViewer";
			this.Size = new System.Drawing.Size(264, 472);
			((System.ComponentModel.ISupportInitialize)(this.treeLists)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.toolbarsManager)).EndInit();
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The container owns only the tooltip and toolbars managers. The tree and the dock
			// areas are child Controls, so base.Dispose disposes them.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private Infragistics.Win.Appearance userDefinedFilterAppearance;
		private Infragistics.Win.Appearance preDefinedFilterAppearance;
		private Infragistics.Win.Appearance onMyPlateFilterAppearance;
		private Infragistics.Win.Appearance activeAndPendingFilterAppearance;
		private Infragistics.Win.Appearance everythingFilterAppearance;

		/// <summary>
		/// Created in Init. It paints the drop line and the highlight during a drag, and its
		/// DropLinePosition decides in treeLists_DragDrop where a new list goes.
		/// </summary>
		private TreeDragDropDrawFilter drawFilter;

		/// <summary>
		/// A single tooltip attached to the whole tree. Its title and text are rewritten on every
		/// MouseEnterElement.
		/// </summary>
		private UltraToolTipInfo toolTipInfo;
		private UltraTree treeLists;
		/// <summary>
		/// Filtered to Visible = 1 and sorted by DisplayOrder. Because this view is the tree's data
		/// source, setting a row's Visible to false drops its node.
		/// </summary>
		private DataView filterListsView;
		private Infragistics.Win.UltraWinToolTip.UltraToolTipManager toolTipManager;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager toolbarsManager;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FilterListsViewer_Toolbars_Dock_Area_Left;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FilterListsViewer_Toolbars_Dock_Area_Right;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FilterListsViewer_Toolbars_Dock_Area_Top;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FilterListsViewer_Toolbars_Dock_Area_Bottom;

		#region Init
		/// <summary>
		/// Binds the tree to the filter lists and selects the given list.
		/// </summary>
		/// <param name="selectedFilterListName">FilterList name for the user's last filter list selection.</param>
		internal void Init(string selectedFilterListName)
		{
			// Hooked before DataSource is assigned, so that the nodes created by binding get their
			// per-Code appearance.
			treeLists.InitializeDataNode += new Infragistics.Win.UltraWinTree.InitializeDataNodeEventHandler(this.treeLists_InitializeDataNode);

			// The filterLists model
			filterListsView = new DataView(App.Controller.FilterLists);
			// HideList only clears Visible. This row filter is what removes a hidden list from the
			// tree.
			filterListsView.RowFilter = "Visible = 1";
			filterListsView.Sort = "DisplayOrder";
			
			// Bind the tree to the visible filter lists.
			treeLists.DataSource = filterListsView;
			treeLists.ViewStyle = ViewStyle.Standard;
			treeLists.ScrollBounds = ScrollBounds.ScrollToLastItem;
			// The column set exists only after binding. Node text comes from the Name column, and
			// DisplayOrder is the sort column that RefreshSort reapplies.
			UltraTreeColumnSet columnSet = treeLists.ColumnSettings.ColumnSets[0];
			columnSet.NodeTextColumn = columnSet.Columns["Name"];
			columnSet.SortedColumns.Add(columnSet.Columns["DisplayOrder"], true);
			treeLists.Override.Sort = SortType.None;
			treeLists.Override.NodeAppearance.Image = Images.GetBitmap("ActivitiesList.filter.bmp");

			// Set the selected node appearance background color to match node background color
			// (it must be fixed after the model is set so else the nodes will be empty)
			if (treeLists.Nodes.Count > 0)
			{
				// Copies the first node's resolved background into the selected appearance, so
				// selection shows only as blue bold text. The step is skipped when no list is
				// visible.
				AppearanceData nodeAppearance = new AppearanceData();
				AppearancePropFlags flags = AppearancePropFlags.BackColor | AppearancePropFlags.BackColor2;
				treeLists.Nodes[0].ResolveAppearance(ref nodeAppearance, ref flags);
				treeLists.Override.SelectedNodeAppearance.BackColor = nodeAppearance.BackColor;
				treeLists.Override.SelectedNodeAppearance.ForeColor = System.Drawing.Color.Blue;
				treeLists.Override.SelectedNodeAppearance.FontData.Bold = DefaultableBoolean.True;
			}

			// Every node allows above, below and on drop positions, because
			// drawFilter_QueryStateAllowedForNode always returns All. Its Invalidate event is
			// forwarded to repaint the tree.
			drawFilter = new TreeDragDropDrawFilter();
			drawFilter.DropLineColor = Color.Red;
			drawFilter.DropHighLightForeColor = Color.White;
			drawFilter.DropHighLightBackColor = Color.DarkBlue;
			this.treeLists.DrawFilter = this.drawFilter;
			drawFilter.Invalidate += new System.EventHandler(this.drawFilter_Invalidate);
			drawFilter.QueryStateAllowedForNode += new TreeDragDropDrawFilter.QueryStateAllowedForNodeEventHandler(drawFilter_QueryStateAllowedForNode);

			toolTipInfo = new UltraToolTipInfo();
			toolTipManager.SetUltraToolTip(this.treeLists, toolTipInfo);

			// add our handlers
			this.treeLists.Click += new EventHandler(this.treeLists_Click);
			this.treeLists.MouseEnterElement += new UIElementEventHandler(this.treeLists_MouseEnterElement);
			this.treeLists.MouseLeaveElement += new UIElementEventHandler(this.treeLists_MouseLeaveElement);
			// AllowDrop is needed for the tree to receive DragOver and DragDrop at all.
			this.treeLists.AllowAutoDragScrolling = true;
			this.treeLists.AllowDrop = true;
			this.treeLists.DragOver += new DragEventHandler(this.treeLists_DragOver);
			this.treeLists.DragDrop += new DragEventHandler(this.treeLists_DragDrop);
			this.treeLists.QueryContinueDrag += new QueryContinueDragEventHandler(this.treeLists_QueryContinueDrag);
			this.treeLists.DragLeave += new System.EventHandler(this.treeLists_DragLeave);

			// BeforeToolDropdown records the list under the mouse in the menu's Tag, and ToolClick
			// reads it back.
			this.toolbarsManager.BeforeToolDropdown += new Infragistics.Win.UltraWinToolbars.BeforeToolDropdownEventHandler(this.toolbarsManager_BeforeToolDropdown);
			this.toolbarsManager.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.toolbarsManager_ToolClick);

			// Select the current activity list.
			UltraTreeNode newNode = NameToNode(selectedFilterListName);
			treeLists.SelectedNodes.Clear();
			if (newNode != null)
			{
				// Selecting a node does not call LoadFilterList. Lists are only applied on a
				// click.
				newNode.Selected = true;
			}
		}

		#endregion Init

		/// <summary>
		/// Text for the ToolTip to show the user when he hovers over the filter lists tree control
		/// </summary>
		internal string HelpText
		{
			get
			{
				// Shown as the tooltip when hovering over a node row that yields no filter list.
				return "- Click on a list to filter the activities\r\n- Right-click on a list to act on it, or to insert a new list below it\r\n- Drag an activity on top of a list to restrict the list to that \"Project\" activity and its sub-activities\r\n- Drag an activity anywhere else (between lists or below all lists) to create a new \"Project\" list";
			}
		}

		internal string HelpTitle
		{
			get
			{
				return "How do I use this?";
			}
		}

		/// <summary>
		/// Returns the list behind the first selected node, or null when nothing is selected. The
		/// setter changes only the selection and does not load the list.
		/// </summary>
		internal Controller.InheritedFilterList CurrentFilterList
		{
			get
			{
				SelectedNodesCollection selectedNodes = treeLists.SelectedNodes;
				if ((selectedNodes != null) && (selectedNodes.Count > 0))
				{
					return NodeToFilterList(selectedNodes[0]);
				}
				else
				{
					return null;
				}
			}

			set
			{
				treeLists.SelectedNodes.Clear();
				UltraTreeNode newNode = FilterListToNode(value);
				if (newNode != null)
				{
					newNode.Selected = true;
				}
			}
		}

		/// <summary>
		/// Parses the list's XML Contents into an XmlHash, builds a filter manager from it and
		/// swaps that manager into the Activities List.
		/// </summary>
		private void LoadFilterList(Controller.InheritedFilterList filterList)
		{
			//
			// Get the XML Filter Manager Rows and Load then into the ActivitiesFilterManager
			//
			string contents = filterList.Contents;
			XmlHash contentsHash = new XmlHash();
			contentsHash.LoadFromXmlText(contents);
			ActivitiesFilterManager filterManager = new ActivitiesFilterManager(contentsHash);
	
			//
			// Either open the selected Activities List, or just replace its FilterManager if its already
			// showing
			//
			ActivitiesList CurrentActivitiesList;
			CurrentActivitiesList = App.MainForm.ShowActivitiesList();
			// Captured before the FilterManager is replaced, so the previous selection can be
			// restored afterwards.
			Controller.InheritedActivity currentActivity = CurrentActivitiesList.SelectedActivity;

			CurrentActivitiesList.FilterManager = filterManager;
	
			// Select the same activity we had selected before, or make it the top visible row
			filterManager.OnExpressionChanged();
			// OnExpressionChanged runs before this lookup, so IsFilteredOut is checked against the
			// new filter.
			Infragistics.Win.UltraWinGrid.UltraGridRow row = CurrentActivitiesList.ActivityToRow(currentActivity);
			if ((row != null) && !row.IsFilteredOut)
			{
				CurrentActivitiesList.EnsureShow(row);
				row.Selected = true;
			}
			else
			{
				// If the previous activity is gone or filtered out, the grid scrolls to its first
				// row instead.
				CurrentActivitiesList.Grid.ActiveRowScrollRegion.Scroll(Infragistics.Win.UltraWinGrid.RowScrollAction.FirstRow);
			}
		}

		#region Hit Testing

		/// <summary>
		/// Lets clicks and hovers on the expand/collapse glyph be ignored as list picks. Returns
		/// false for a null node.
		/// </summary>
		private bool InExpansionIndicator(UltraTreeNode node, Point pointInTree)
		{
			if (node == null)
			{
				return false;
			}

			UIElement expansionIndicator = node.UIElement.GetDescendant(typeof(ExpansionIndicatorUIElement));
			if (expansionIndicator != null)
			{
				Rectangle rectToCheck = expansionIndicator.Rect;
				return rectToCheck.Contains(pointInTree);
			}
			
			return false;
		}

		/// <summary>
		/// Converts a screen point to tree coordinates. Returns null over blank space, over an
		/// expansion indicator, or over a node without an Id.
		/// </summary>
		private Controller.InheritedFilterList PointToFilterList(Point pointInScreen)
		{
			Point pointInTree = treeLists.PointToClient(pointInScreen);
			UltraTreeNode nodeFromPoint = treeLists.GetNodeFromPoint(pointInTree);

			if (InExpansionIndicator(nodeFromPoint, pointInTree))
			{
				return null;
			}

			return NodeToFilterList(nodeFromPoint);
		}

		#endregion  // Hit Testing
		
		#region Private Methods/Utilities
		//-----------------------------PRIVATE METHODS-----------------------------

		private UltraTreeNode NameToNode(string name)
		{
			// Using the Name (display name), find the node in the treeView with this filter-list and return it
			foreach (UltraTreeNode node in treeLists.Nodes)
			{
				// Only root nodes are searched. If names repeat, the first match wins.
				if (node.Cells["Name"].Text == name)
				{
					return node;
				}
			}

			return null;
		}

		private Controller.InheritedFilterList NodeToFilterList(UltraTreeNode node)
		{
			// A node whose Id cell text is empty has no backing list. Checking this also avoids
			// casting an empty cell value to int.
			if ((node == null) || (node.Cells["Id"].Text == ""))
			{
				return null;
			}
			// The 'as' cast yields null if the found row is not an InheritedFilterList.
			return App.Controller.FilterLists.FindById((int)node.Cells["Id"].Value) as Controller.InheritedFilterList;
		}

		private UltraTreeNode FilterListToNode(Controller.InheritedFilterList filterList)
		{
			// Then find the node in the treeView with this filter-list and return it
			foreach (UltraTreeNode node in treeLists.Nodes)
			{
				// The empty-text check comes before the int cast, so unbound Id cells are skipped
				// rather than cast.
				if (node.Cells["Id"].Text != "" && ((int)node.Cells["Id"].Value) == (int)filterList.Id)
				{
					return node;
				}
			}
			return null;
		}

		private void treeLists_Click(object sender, System.EventArgs e)
		{
			// Uses the live mouse position rather than the selection, so a click on blank space or
			// on a glyph loads nothing.
			Controller.InheritedFilterList filterList = PointToFilterList(Control.MousePosition);
			if (filterList != null)
			{
				LoadFilterList(filterList);
			}
		}

		// event handlers
		private void FilterLists_FilterListsOrderChanged(object sender, System.EventArgs e)
		{
			// Reapplies the DisplayOrder sort after the controller reports reordered lists.
			treeLists.RefreshSort();
		}

		private void treeLists_InitializeDataNode(object sender, Infragistics.Win.UltraWinTree.InitializeDataNodeEventArgs e)
		{
			Controller.InheritedFilterList filterList = NodeToFilterList(e.Node);
			if ((filterList != null) && !filterList.IsCodeNull())
			{
				// Codes -2, -3, -4, -1 and 0 each get a shared appearance. Any other Code, or a
				// null Code, keeps the tree-wide default. Elsewhere, only Code 0 counts as
				// writable.
				switch (filterList.Code)
				{
					case -2:
						e.Node.Override.NodeAppearance = onMyPlateFilterAppearance;
						return;
					case -3:
						e.Node.Override.NodeAppearance = activeAndPendingFilterAppearance;
						return;
					case -4:
						e.Node.Override.NodeAppearance = everythingFilterAppearance;
						return;
					case -1:
						e.Node.Override.NodeAppearance = preDefinedFilterAppearance;
						return;
					case 0:
						e.Node.Override.NodeAppearance = userDefinedFilterAppearance;
						return;
				}
			}
		}

		private void treeLists_MouseEnterElement(object sender, UIElementEventArgs e)
		{
			Point pointInScreen = Control.MousePosition;
			Point pointInTree = treeLists.PointToClient(pointInScreen);

			Controller.InheritedFilterList filterList = PointToFilterList(pointInScreen);

			// The bottom pixel of the last root node, or 0 when there are none. Example: if the
			// last node's bounds end at Y=200, a non-list hover at Y=150 shows help, while one at
			// Y=250 hides the tooltip.
			int lowestNodeBottom = 0;
			if (treeLists.Nodes.Count > 0)
			{
				Rectangle bounds = treeLists.Nodes[treeLists.Nodes.Count - 1].Bounds;
				lowestNodeBottom = bounds.Bottom;
			}

			if (filterList == null)
			{
				// We need to distinguish two cases here
				// 1) The user hovered over a node which is not a 'real' filter list
				// 2) The user hovered over the blank space below all filter lists

				if (pointInTree.Y < lowestNodeBottom)
				{
					// Case 1
					toolTipInfo.ToolTipTitle = HelpTitle;
					toolTipInfo.ToolTipText = HelpText;
					// Help stays up for 10 seconds; a list's own tooltip stays up for 5.
					toolTipManager.AutoPopDelay = 10000;
				}
				else
				{
					// Case 2
					toolTipInfo.ToolTipTitle = "";
					toolTipInfo.ToolTipText = "";
					toolTipManager.HideToolTip();
				}
				return;
			}

			// We are in a 'real' filter list
			toolTipManager.HideToolTip();
			toolTipInfo.ToolTipTitle = "Show activities in list: " + filterList.Name;
			// A null or empty description falls back to the placeholder text.
			if (!filterList.IsDescriptionNull() && (filterList.Description != ""))
			{
				toolTipInfo.ToolTipText = filterList.Description;
			}
			else
			{
				toolTipInfo.ToolTipText = "(no details given)";
			}
			toolTipManager.AutoPopDelay = (5 * 1000);
		}

		private void treeLists_MouseLeaveElement(object sender, UIElementEventArgs e)
		{
			// Clearing both strings stops stale text from reappearing when the tooltip is shown
			// again over blank space.
			toolTipInfo.ToolTipTitle = "";
			toolTipInfo.ToolTipText = "";
			toolTipManager.HideToolTip();
			return;
		}

		private void drawFilter_Invalidate(object sender, System.EventArgs e)
		{
			treeLists.Invalidate();
		}

		private void drawFilter_QueryStateAllowedForNode(object sender, TreeDragDropDrawFilter.QueryStateAllowedForNodeEventArgs e)
		{
			e.StatesAllowed = TreeDragDropDrawFilter.DropLinePositionEnum.All;
		}

		private void treeLists_DragOver(object sender, DragEventArgs e)
		{
			// Only activity data is accepted, as a Move. The node under the cursor is highlighted;
			// the highlight is cleared over blank space or for other data.
			if (ClipboardUtil.HasActivity(e.Data))
			{
				e.Effect = DragDropEffects.Move;
				Point point = treeLists.PointToClient(new Point(e.X, e.Y));
				UltraTreeNode node = treeLists.GetNodeFromPoint(point);
				if (node == null)
				{
					drawFilter.ClearDropHighlight();
				}
				else
				{
					drawFilter.SetDropHighlightNode(node, point);
				}
			}
			else
			{
				drawFilter.ClearDropHighlight();
				e.Effect = DragDropEffects.None;
			}
		}

		/// <summary>
		/// The finally block clears the drop highlight even if a dialog or a controller call
		/// throws.
		/// </summary>
		private void treeLists_DragDrop(object sender, DragEventArgs e)
		{
			try
			{
				if (ClipboardUtil.HasActivity(e.Data))
				{
					Controller.InheritedActivity activity = ClipboardUtil.GetActivity(e.Data);
					Point point = treeLists.PointToClient(new Point(e.X, e.Y));
					UltraTreeNode node = treeLists.GetNodeFromPoint(point);
					Controller.InheritedFilterList filterList;

					// A drop below all nodes passes DisplayOrder -1, which this code also uses for
					// "at the end" after the last node.
					if (node == null)
					{
						// They dropped below all filter lists.
						// Create a new filter list for this activity at the end of the list
						CreateNewProjectFilter(activity, -1);
					}
					else
					{
						switch (drawFilter.DropLinePosition)
						{
							// The new list takes the target's DisplayOrder. For example, dropping
							// above a list with order 3 creates a list with order 3.
							case TreeDragDropDrawFilter.DropLinePositionEnum.AboveNode:
								// Create a new filter list based on the listed filter
								filterList = NodeToFilterList(node);

								if (filterList != null)
								{
									CreateNewProjectFilter(activity, filterList.DisplayOrder);
								}
								break;
							// The new list takes the next sibling's DisplayOrder, or -1 when the
							// target is the last node.
							case TreeDragDropDrawFilter.DropLinePositionEnum.BelowNode:
								// Create a new filter list based on the NEXT filter
								// (or if there isn't one, create it at the end)
								UltraTreeNode nextNode = node.GetSibling(NodePosition.Next);
								if (nextNode == null)
								{
									CreateNewProjectFilter(activity, -1);
								}
								else
								{
									filterList = NodeToFilterList(nextNode);
									if (filterList != null)
									{
										CreateNewProjectFilter(activity, filterList.DisplayOrder);
									}
								}
								break;
							// A list with non-zero Code is copied and the copy is restricted. A
							// Code 0 list is restricted in place. Cancel leaves everything
							// unchanged.
							case TreeDragDropDrawFilter.DropLinePositionEnum.OnNode:
								filterList = NodeToFilterList(node);
								if (filterList == null)
								{
									break;
								}
								if (filterList.Code != 0)
								{
									string message = string.Format("Would you like to copy the list '{0}' and restrict the copy to subactivities of '{1}'?", filterList.Name, activity.Name);
									DialogResult dialogResult = MessageBox.Show(this, message, "Confirm Copying and Restricting of List", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
									if (dialogResult == DialogResult.OK)
									{
										// Copy the filter list and restrict the copy to be a project list for this activity
										string newName = string.Format("Project: {0} ({1})", activity.Name, filterList.Name);
										// With activity "Alpha" and a null description, this gives
										// "Sub-activities of Alpha ()".
										string newDescription = string.Format("Sub-activities of {0} ({1})", activity.Name, filterList.IsDescriptionNull() ? "" : filterList.Description);
										// The copy is placed at the original's DisplayOrder + 1
										// before SetProject restricts it.
										filterList = CopyFilterList(filterList, newName, newDescription);
										filterList.SetProject((Controller.InheritedActivityBase)activity.ActivityBase);
									}
								}
								else
								{
									string message = string.Format("Would you like to change the list '{0}' to restrict it to subactivities of '{1}'?", filterList.Name, activity.Name);
									DialogResult dialogResult = MessageBox.Show(this, message, "Confirm Editing and Restricting of List", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
									if (dialogResult == DialogResult.OK)
									{
										// Restrict this filter list to be a project list for this activity
										filterList.SetProject((Controller.InheritedActivityBase)activity.ActivityBase);
									}
								}
								break;
						}
					}
				}
			}
			finally
			{
				drawFilter.ClearDropHighlight();
			}
		}

		/// <summary>
		/// Starts from the default filter set and restricts it to the activity's ActivityBaseId.
		/// The filter is serialized to XML as Contents, and the name goes through MakeUniqueName
		/// with the new list's own Id.
		/// </summary>
		private void CreateNewProjectFilter(Controller.InheritedActivity projectActivity, int displayOrder)
		{
			ActivitiesFilterManager filters = new ActivitiesFilterManager();
			filters.SetToDefault();
			filters.SetProject(projectActivity.ActivityBaseId);
			Controller.InheritedFilterList filterList = App.Controller.FilterLists.NewFilterList();
			filterList.Name = FilterListBuilder.MakeUniqueName(filterList.Id, "Project: " + projectActivity.Name, false);
			filterList.Description = "Active and Pending sub-activities of: " + projectActivity.Name;
			filterList.Contents = filters.GetAsXMLHash().ToXmlText();
			filterList.DisplayOrder = displayOrder;
			App.Controller.FilterLists.AddFilterList(filterList);
		}

		/// <summary>
		/// Only Contents, the given name and description, and DisplayOrder + 1 are set on the new
		/// list before it is added.
		/// </summary>
		private Controller.InheritedFilterList CopyFilterList(Controller.InheritedFilterList originalList, string newName, string newDescription)
		{
			Controller.InheritedFilterList filterList = App.Controller.FilterLists.NewFilterList();
			filterList.Name = FilterListBuilder.MakeUniqueName(filterList.Id, newName, false);
			filterList.Description = newDescription;
			filterList.DisplayOrder = originalList.DisplayOrder + 1;
			filterList.Contents = originalList.Contents;

			App.Controller.FilterLists.AddFilterList(filterList);
			return filterList;
		}

		/// <summary>
		/// Pressing Escape cancels the drag and removes the highlight at once.
		/// </summary>
		private void treeLists_QueryContinueDrag(object sender, QueryContinueDragEventArgs e)
		{
			if (e.EscapePressed)
			{
				e.Action = DragAction.Cancel;
				drawFilter.ClearDropHighlight();
			}
		}

		private void treeLists_DragLeave(object sender, System.EventArgs e)
		{
			drawFilter.ClearDropHighlight();
		}

		/// <summary>
		/// Subscribes when the control loads. Subscribe does nothing if the control is in design
		/// mode or not yet on a form.
		/// </summary>
		protected override void OnLoad(System.EventArgs e)
		{
			base.OnLoad(e);
			Subscribe();
		}

		#endregion // Private Methods/Utilities

		#region Subscribers

		/// <summary>
		/// Subscribes this object to all the events it needs
		/// </summary>
		public void Subscribe()
		{
			if (DesignMode || Settings.InDesignMode)
			{
				return;
			}
			// Without a parent form there is no Closing event to pair the unsubscribe with, so
			// nothing is hooked.
			Form parentForm = FindForm();
			if (parentForm == null)
			{
				// It's too early to subscribe, Form is not open yet.
				return;
			}
			// The form's Closing event calls Unsubscribe, which detaches the controller's
			// order-changed event again.
			parentForm.Closing += new CancelEventHandler(parentForm_Closing);
			App.Controller.FilterLists.FilterListsOrderChanged += new System.EventHandler(FilterLists_FilterListsOrderChanged);
		}

		/// <summary>
		/// Unsubscribes this object from the filter lists events
		/// </summary>
		public void Unsubscribe()
		{
			// Removal matches a delegate with the same method and target, so the handler added in
			// Subscribe is detached.
			App.Controller.FilterLists.FilterListsOrderChanged -= new System.EventHandler(FilterLists_FilterListsOrderChanged);
		}

		private void parentForm_Closing(object sender, CancelEventArgs e)
		{
			Unsubscribe();
		}

		#endregion Subscribers

		#region Context Menu

		private void toolbarsManager_BeforeToolDropdown(object sender, Infragistics.Win.UltraWinToolbars.BeforeToolDropdownEventArgs e)
		{
			// New is always enabled. Edit and Hide need a list under the mouse, and Delete also
			// requires Code 0. Storing the list in Tag keeps the one under the mouse when the menu
			// opened, even if the mouse moves before a tool is clicked.
			if (e.Tool.Key == "ContextMenu")
			{
				Controller.InheritedFilterList filterList = PointToFilterList(Control.MousePosition);
				bool hasFilterList = filterList != null;
				bool writableFilterList = hasFilterList && filterList.Code == 0;

				e.Tool.Tag = filterList;
				toolbarsManager.Tools["New..."].SharedProps.Enabled = true;
				toolbarsManager.Tools["Edit..."].SharedProps.Enabled = hasFilterList;
				toolbarsManager.Tools["Hide"].SharedProps.Enabled = hasFilterList;
				toolbarsManager.Tools["Delete..."].SharedProps.Enabled = writableFilterList;
			}
		}

		private void toolbarsManager_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
		{
			// Edit, Delete and Hide ignore a null Tag. New still runs and simply leaves
			// DisplayOrder unset.
			Controller.InheritedFilterList filterList = toolbarsManager.Tools["ContextMenu"].Tag as Controller.InheritedFilterList;
			switch (e.Tool.Key)
			{
				case "Edit...":
					if (filterList != null) EditList(filterList);
					break;
				case "Delete...":
					if (filterList != null) DeleteList(filterList);
					break;
				case "Hide":
					if (filterList != null) HideList(filterList);
					break;
				case "New...":
					CreateNewList(filterList);
					break;
			}
		}

		private void EditList(Controller.InheritedFilterList filterList)
		{
			// The builder dialog is disposed when it closes.
			using (FilterListBuilder filterListBuilder = new FilterListBuilder())
			{
				filterListBuilder.Init(filterList);
				filterListBuilder.ShowDialog(this);
			}
		}

		private void DeleteList(Controller.InheritedFilterList filterList)
		{
			string message = string.Format("Delete the '{0}' list?", filterList.Name);
			DialogResult dialogResult = MessageBox.Show(this, message, "Delete List", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
			if (dialogResult == DialogResult.OK)
			{
				// Deletion happens only after the user confirms with OK.
				filterList.Delete();
			}
		}

		private void HideList(Controller.InheritedFilterList filterList)
		{
			// The list is only hidden, not deleted. The view's Visible = 1 filter takes it out of
			// the tree.
			filterList.Visible = false;
		}

		private void CreateNewList(Controller.InheritedFilterList listAbove)
		{
			// The new list is placed right after the list that was right-clicked. When there is
			// none, its DisplayOrder is left as NewFilterList set it.
			Controller.InheritedFilterList newFilterList = App.Controller.FilterLists.NewFilterList();
			newFilterList.Name = "New Activity List";
			newFilterList.Description = "";
			if (listAbove != null)
			{
				newFilterList.DisplayOrder = listAbove.DisplayOrder + 1;
			}

			using (FilterListBuilder filterListBuilder = new FilterListBuilder())
			{
				filterListBuilder.Init(newFilterList);
				filterListBuilder.ShowDialog(this);
			}
		}

		#endregion  // Context Menu
	}


}
