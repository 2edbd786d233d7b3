/*
 * A narrow, data-bound tree of the current user's on-plate activities. Init builds a filtered,
 * sorted DataView over the controller's Activities table and wires the tree and toolbar events;
 * Suspend and Resume bind and unbind it. On the first population the tree gets a Label column, a
 * three-key comparer and, through FormatTree, its image list and appearances. Each node then shows
 * three left images: on-plate state, importance and status. Clicks on those images change the
 * activity or open popup menus, and the activity travels to the menu handler in the tool's Tag.
 * Hovering over a node's text starts a timer that shows a floating mini viewer.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinToolbars;
using static Solnotec.Controller;

namespace Solnotec
{
	#region ActivitiesListNarrow
	/// <summary>
	/// Summary description for ActivitiesListNarrow.
	/// </summary>
	public class ActivitiesListNarrow : System.Windows.Forms.UserControl, ISubscriber, IBindingSuspendable
	{
        #region GUI members
        private Infragistics.Win.UltraWinTree.UltraTree treeActivities;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager toolbarsManager;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _ActivitiesListNarrow_Toolbars_Dock_Area_Left;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _ActivitiesListNarrow_Toolbars_Dock_Area_Right;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _ActivitiesListNarrow_Toolbars_Dock_Area_Top;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _ActivitiesListNarrow_Toolbars_Dock_Area_Bottom;
        private System.ComponentModel.IContainer components;
        #endregion
        #region Private vars
        /// <summary>
        /// Filtered and sorted view of App.Controller.Activities. It is created in Init and becomes
        /// the tree's DataSource only while binding is enabled.
        /// </summary>
        private System.Data.DataView view = null;
        /// <summary>
        /// The activity whose text the pointer entered. The timer tick shows the mini viewer only
        /// if the pointer is still over this same activity.
        /// </summary>
        private Solnotec.Controller.InheritedActivity miniViewActivity = null;
        /// <summary>
        /// Set after the first BeforeDataNodesCollectionPopulated, so the columns, comparer and
        /// images are built only once, even when Resume binds the tree again.
        /// </summary>
        private bool columnsInitialized = false;
        /// <summary>
        /// Index into the tree's ImageList, filled by FormatTree. It is one of the three left
        /// images InitializeDataNode puts on every node.
        /// </summary>
        private int iOffMyPlate = 0;
        private int iOnMyPlate = 0;
        /// <summary>
        /// Image indices looked up by the activity's Importance value. They stay null until
        /// FormatTree runs.
        /// </summary>
        private int[] importanceIndices = null;
        private int[] statusIndices = null;
        Infragistics.Win.Appearance overdueAppearance = null;
        Infragistics.Win.Appearance notOverdueAppearance = null;
        Infragistics.Win.Appearance overdueFYIAppearance = null;
        Infragistics.Win.Appearance notOverdueFYIAppearance = null;
        ActivityMiniViewer miniViewer = null;
        System.Windows.Forms.Timer miniViewTimer = null;
        /// <summary>
        /// Screen coordinates of the last mouse press. Click carries no position, so the click
        /// handler reads the point and button saved here.
        /// </summary>
        private System.Drawing.Point mouseDownPosition = Point.Empty;
        private System.Windows.Forms.MouseButtons mouseDownButton = MouseButtons.None;
        /// <summary>
        /// True while the tree's DataSource is the view. Suspend and Resume test it, so calling
        /// either one twice does nothing the second time.
        /// </summary>
        private bool bindingEnabled = false;
        /// <summary>
        /// Remembers, across a table refill, whether the tree was bound when SuspendBinding was
        /// called.
        /// </summary>
        private bool resumeBinding = false;
        #endregion
        #region Constructor & Destructor

		public ActivitiesListNarrow()
		{
			InitializeComponent();
		}

        /// <summary>
        /// Must run once before the control is used: every handler and the mini viewer are created
        /// here. The field is first forced to false so that Resume's guard passes and it really
        /// binds; with the argument false, Suspend then finds nothing to undo.
        /// </summary>
        public void Init(bool bindingEnabled)
        {
            this.bindingEnabled = false;
            view = new DataView(App.Controller.Activities);
            // Registers this control with the controller under the Activities table, so the
            // controller can call the IBindingSuspendable members below around a bulk change.
            App.Controller.RegisterBinding(this, App.Controller.Activities);
            // Keeps only rows whose Owner is the current identity and whose OnMyPlate value equals
            // OnMyPlates.On.
            view.RowFilter = string.Format("Owner = '{0}' AND OnMyPlate = {1}", App.Identity.Id, (int)OnMyPlates.On);
            // The same keys, in the same order, as ActivityComparer: importance from high to low,
            // then due date, then name.
            view.Sort = "Importance DESC, DueDate, Name";
            view.ListChanged += new ListChangedEventHandler(view_ListChanged);
            treeActivities.InitializeDataNode += new InitializeDataNodeEventHandler(treeActivities_InitializeDataNode);
            treeActivities.BeforeDataNodesCollectionPopulated += new BeforeDataNodesCollectionPopulatedEventHandler(treeActivities_BeforeDataNodesCollectionPopulated);
            if (bindingEnabled)
                this.Resume();
            else
                this.Suspend();
            treeActivities.ViewStyle = Infragistics.Win.UltraWinTree.ViewStyle.Standard;
            treeActivities.RefreshSort();
            treeActivities.SizeChanged += new EventHandler(treeActivities_SizeChanged);
            treeActivities.AllowDrop = true;
            treeActivities.SelectionDragStart += new EventHandler(treeActivities_SelectionDragStart);
            treeActivities.DragOver += new DragEventHandler(treeActivities_DragOver);
            treeActivities.DragDrop += new DragEventHandler(treeActivities_DragDrop);
            treeActivities.MouseDown += new MouseEventHandler(treeActivities_MouseDown);
            treeActivities.Click += new EventHandler(treeActivities_Click);
            treeActivities.MouseEnterElement += new UIElementEventHandler(treeActivities_MouseEnterElement);
            treeActivities.MouseLeaveElement += new UIElementEventHandler(treeActivities_MouseLeaveElement);
            treeActivities.LostFocus += new EventHandler(treeActivities_LostFocus);
            toolbarsManager.BeforeToolDropdown += new BeforeToolDropdownEventHandler(toolbarsManager_BeforeToolDropdown);
            toolbarsManager.ToolClick += new ToolClickEventHandler(toolbarsManager_ToolClick);
            miniViewer = new ActivityMiniViewer();
            miniViewer.TabStop = false;
            miniViewer.Visible = false;
            // The timer is owned by the components container, so Dispose releases it with the
            // rest.
            miniViewTimer = new Timer(this.components);
            // Hover delay: the mini viewer appears about half a second after the pointer enters a
            // node's text, and only if it is still there.
            miniViewTimer.Interval = 500;
            miniViewTimer.Tick += new EventHandler(miniViewTimer_Tick);
        }
		#endregion
		#region Public properties & methods
        /// <summary>
        /// Called from the first BeforeDataNodesCollectionPopulated, before any node is
        /// initialized, because InitializeDataNode reads the image indices and appearances built
        /// here.
        /// </summary>
        public void FormatTree()
        {
            // Max label width
            SetMaxLabelWidth();
            // Appearances
            treeActivities.Override.Multiline = DefaultableBoolean.True;
            treeActivities.Override.NodeAppearance.TextVAlign = VAlign.Middle;
            treeActivities.Override.NodeAppearance.ImageVAlign = VAlign.Middle;
            treeActivities.ScrollBounds = ScrollBounds.ScrollToFill;
            // A fresh ImageList. The indices Images.Add returns below are saved, and nodes use
            // them as LeftImages.
            treeActivities.ImageList = new ImageList();
            // Off-My-Plate-ness
            this.iOffMyPlate = treeActivities.ImageList.Images.Add(Images.GetBitmap("ActivitiesList.offmyplate.bmp"), Images.transparentColor);
            this.iOnMyPlate = treeActivities.ImageList.Images.Add(Images.GetBitmap("ActivitiesList.onmyplate.bmp"), Images.transparentColor);
            // Importance assets
            int importanceCount = Enum.GetValues(typeof(Importances)).Length;
            this.importanceIndices = new int[importanceCount];
            for (int i = 0; i < importanceCount; i++)
            {
                string importanceLong = Enum.GetName(typeof(Importances), i).ToLower();
                importanceIndices[i] = treeActivities.ImageList.Images.Add(Images.GetBitmap(String.Format("ActivitiesList.importance_{0}.bmp", importanceLong)), Images.transparentColor);
            }
            // Status assets
            int statusCount = Enum.GetValues(typeof(Statuses)).Length;
            this.statusIndices = new int[statusCount];
            for (int i = 0; i < statusCount; i++)
            {
                string statusLong = Enum.GetName(typeof(Statuses), i).ToLower();
                statusIndices[i] = treeActivities.ImageList.Images.Add(Images.GetBitmap(String.Format("ActivitiesList.status_16x16_{0}.bmp", statusLong)), Images.transparentColor);
            }
            // Activity appearances
            this.overdueAppearance = new Infragistics.Win.Appearance();
            this.overdueAppearance.ForeColor = Color.Red;
            this.notOverdueAppearance = new Infragistics.Win.Appearance();
            this.overdueFYIAppearance = new Infragistics.Win.Appearance();
            this.overdueFYIAppearance.ForeColor = Color.Red;
            this.overdueFYIAppearance.FontData.Italic = DefaultableBoolean.True;
            this.notOverdueFYIAppearance = new Infragistics.Win.Appearance();
            this.notOverdueFYIAppearance.FontData.Italic = DefaultableBoolean.True;
        }

        /// <summary>
        /// Temporarily stop being data-bound.
        /// </summary>
        public void Suspend()
        {
            // Setting DataSource to null detaches the tree from the view, so it stops following
            // the table while suspended.
            if (this.bindingEnabled)
            {
                this.bindingEnabled = false;
                treeActivities.DataSource = null;
            }
        }

        /// <summary>
        /// Resume being data-bound after Suspend has been called.
        /// </summary>
        public void Resume()
        {
            if (!this.bindingEnabled)
            {
                // Clears the existing nodes before binding, including the three that
                // InitializeComponent adds, so only data nodes remain.
                treeActivities.Nodes.Clear();
                this.bindingEnabled = true;
                treeActivities.DataSource = view;
            }
        }

        /// <summary>
        /// While the Activities table is emptied and refilled (a restore from XML) the tree is
        /// unbound; it is bound again only if it was bound before, as the dashboard binds it only
        /// while collapsed.
        /// </summary>
        void IBindingSuspendable.SuspendBinding(DataTable table)
        {
            // Remembers the binding state before unbinding, so ResumeBinding rebinds only if the
            // tree was bound when the refill began.
            this.resumeBinding = this.bindingEnabled;
            this.Suspend();
        }

        void IBindingSuspendable.ResumeBinding(DataTable table)
        {
            if (this.resumeBinding)
                this.Resume();
        }
 		#endregion
        #region Fascinating stuff
    
        protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.UltraWinTree.UltraTreeNode _UltraTreeNode_2 = new Infragistics.Win.UltraWinTree.UltraTreeNode();
            Infragistics.Win.UltraWinTree.UltraTreeNode _UltraTreeNode_4 = new Infragistics.Win.UltraWinTree.UltraTreeNode();
            Infragistics.Win.UltraWinTree.UltraTreeNode _UltraTreeNode_6 = new Infragistics.Win.UltraWinTree.UltraTreeNode();
            Infragistics.Win.UltraWinTree.Override _Override_2 = new Infragistics.Win.UltraWinTree.Override();
            Infragistics.Win.Appearance _Appearance_6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance _Appearance_0 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.PopupMenuTool _PopupMenuTool_0 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("ImportanceSelector");
            Infragistics.Win.UltraWinToolbars.ButtonTool _ButtonTool_1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Must Do");
            Infragistics.Win.UltraWinToolbars.ButtonTool _ButtonTool_2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Should Do");
            Infragistics.Win.UltraWinToolbars.ButtonTool _ButtonTool_3 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Want To Do");
            Infragistics.Win.UltraWinToolbars.ButtonTool _ButtonTool_4 = new Infragistics.Win.UltraWinToolbars.ButtonTool("No Importance");
            Infragistics.Win.UltraWinToolbars.ButtonTool _ButtonTool_18 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Must Do");
            Infragistics.Win.Appearance _Appearance_1 = new Infragistics.Win.Appearance();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ActivitiesListNarrow));
            Infragistics.Win.UltraWinToolbars.ButtonTool _ButtonTool_19 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Should Do");
            Infragistics.Win.Appearance _Appearance_2 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool _ButtonTool_20 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Want To Do");
            Infragistics.Win.Appearance _Appearance_3 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool _ButtonTool_21 = new Infragistics.Win.UltraWinToolbars.ButtonTool("No Importance");
            Infragistics.Win.Appearance _Appearance_4 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.PopupMenuTool _PopupMenuTool_1 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("OMPSnoozeSelector");
            Infragistics.Win.UltraWinToolbars.ButtonTool _ButtonTool_23 = new Infragistics.Win.UltraWinToolbars.ButtonTool("AutoSnooze");
            Infragistics.Win.UltraWinToolbars.ButtonTool _ButtonTool_22 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Snooze...");
            Infragistics.Win.UltraWinToolbars.ButtonTool _ButtonTool_24 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Off");
            Infragistics.Win.UltraWinToolbars.ButtonTool _ButtonTool_5 = new Infragistics.Win.UltraWinToolbars.ButtonTool("AutoSnooze");
            Infragistics.Win.Appearance _Appearance_5 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool _ButtonTool_6 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Snooze...");
            Infragistics.Win.Appearance _Appearance_7 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool _ButtonTool_7 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Off");
            Infragistics.Win.Appearance _Appearance_8 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.PopupMenuTool _PopupMenuTool_2 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("StatusSelector");
            Infragistics.Win.UltraWinToolbars.ButtonTool _ButtonTool_8 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Active");
            Infragistics.Win.UltraWinToolbars.ButtonTool _ButtonTool_11 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Pending");
            Infragistics.Win.UltraWinToolbars.ButtonTool _ButtonTool_12 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Completed");
            Infragistics.Win.UltraWinToolbars.ButtonTool _ButtonTool_13 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Canceled");
            Infragistics.Win.UltraWinToolbars.ButtonTool _ButtonTool_17 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Filed");
            Infragistics.Win.UltraWinToolbars.ButtonTool _ButtonTool_14 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Active");
            Infragistics.Win.Appearance _Appearance_9 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool _ButtonTool_15 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Pending");
            Infragistics.Win.Appearance _Appearance_10 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool _ButtonTool_16 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Completed");
            Infragistics.Win.Appearance _Appearance_11 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool _ButtonTool_17_1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Canceled");
            Infragistics.Win.Appearance _Appearance_12 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool _ButtonTool_18_1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Filed");
            Infragistics.Win.Appearance _Appearance_13 = new Infragistics.Win.Appearance();
            this.treeActivities = new Infragistics.Win.UltraWinTree.UltraTree();
            this.toolbarsManager = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this._ActivitiesListNarrow_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._ActivitiesListNarrow_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._ActivitiesListNarrow_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._ActivitiesListNarrow_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            ((System.ComponentModel.ISupportInitialize)(this.treeActivities)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.toolbarsManager)).BeginInit();
            this.SuspendLayout();
            // 
            // treeActivities
            // 
            this.treeActivities.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            this.treeActivities.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeActivities.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.treeActivities.Location = new System.Drawing.Point(0, 25);
            this.treeActivities.Name = "treeActivities";
            _UltraTreeNode_2.LeftImagesAlignment = Infragistics.Win.VAlign.Top;
            _UltraTreeNode_2.Text = "Node0";
            _UltraTreeNode_4.Text = "Node1";
            _UltraTreeNode_6.Text = "Node2";
            this.treeActivities.Nodes.AddRange(new Infragistics.Win.UltraWinTree.UltraTreeNode[] {
            _UltraTreeNode_2,
            _UltraTreeNode_4,
            _UltraTreeNode_6});
            _Override_2.HotTracking = Infragistics.Win.DefaultableBoolean.True;
            _Appearance_6.FontData.UnderlineAsString = "True";
            _Appearance_6.ForeColor = System.Drawing.Color.RoyalBlue;
            _Override_2.HotTrackingNodeAppearance = _Appearance_6;
            _Override_2.Multiline = Infragistics.Win.DefaultableBoolean.True;
            _Override_2.NodeDoubleClickAction = Infragistics.Win.UltraWinTree.NodeDoubleClickAction.None;
            _Override_2.NodeSpacingAfter = 2;
            _Override_2.NodeSpacingBefore = 3;
            _Appearance_0.BackColorAlpha = Infragistics.Win.Alpha.Transparent;
            _Override_2.SelectedNodeAppearance = _Appearance_0;
            _Override_2.SelectionType = Infragistics.Win.UltraWinTree.SelectType.ExtendedAutoDrag;
            this.treeActivities.Override = _Override_2;
            this.treeActivities.ShowLines = false;
            this.treeActivities.ShowRootLines = false;
            this.treeActivities.Size = new System.Drawing.Size(224, 447);
            this.treeActivities.TabIndex = 0;
            // 
            // toolbarsManager
            // 
            this.toolbarsManager.DesignerFlags = 1;
            this.toolbarsManager.DockWithinContainer = this;
            this.toolbarsManager.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolbarsManager.ShowFullMenusDelay = 500;
            _PopupMenuTool_0.SharedProps.Caption = "ImportanceSelector";
            _PopupMenuTool_0.SharedProps.Category = "Importances";
            _PopupMenuTool_0.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            _ButtonTool_1,
            _ButtonTool_2,
            _ButtonTool_3,
            _ButtonTool_4});
            _Appearance_1.Image = ((object)(resources.GetObject("appearance3.Image")));
            _ButtonTool_18.SharedProps.AppearancesSmall.Appearance = _Appearance_1;
            _ButtonTool_18.SharedProps.Caption = "Must Do";
            _ButtonTool_18.SharedProps.Category = "Importances";
            _Appearance_2.Image = ((object)(resources.GetObject("appearance4.Image")));
            _ButtonTool_19.SharedProps.AppearancesSmall.Appearance = _Appearance_2;
            _ButtonTool_19.SharedProps.Caption = "Should Do";
            _ButtonTool_19.SharedProps.Category = "Importances";
            _Appearance_3.Image = ((object)(resources.GetObject("appearance5.Image")));
            _ButtonTool_20.SharedProps.AppearancesSmall.Appearance = _Appearance_3;
            _ButtonTool_20.SharedProps.Caption = "Want To Do";
            _ButtonTool_20.SharedProps.Category = "Importances";
            _Appearance_4.Image = ((object)(resources.GetObject("appearance6.Image")));
            _ButtonTool_21.SharedProps.AppearancesSmall.Appearance = _Appearance_4;
            _ButtonTool_21.SharedProps.Caption = "No Importance";
            _ButtonTool_21.SharedProps.Category = "Importances";
            _PopupMenuTool_1.SharedProps.Caption = "OMPSnoozeSelector";
            _PopupMenuTool_1.SharedProps.Category = "OMPSnooze";
            _PopupMenuTool_1.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            _ButtonTool_23,
            _ButtonTool_22,
            _ButtonTool_24});
            _Appearance_5.Image = ((object)(resources.GetObject("appearance7.Image")));
            _ButtonTool_5.SharedProps.AppearancesSmall.Appearance = _Appearance_5;
            _ButtonTool_5.SharedProps.Caption = "Snooze By <1>";
            _ButtonTool_5.SharedProps.Category = "OMPSnooze";
            _Appearance_7.Image = ((object)(resources.GetObject("appearance8.Image")));
            _ButtonTool_6.SharedProps.AppearancesSmall.Appearance = _Appearance_7;
            _ButtonTool_6.SharedProps.Caption = "Snooze...";
            _ButtonTool_6.SharedProps.Category = "OMPSnooze";
            _Appearance_8.Image = ((object)(resources.GetObject("appearance9.Image")));
            _ButtonTool_7.SharedProps.AppearancesSmall.Appearance = _Appearance_8;
            _ButtonTool_7.SharedProps.Caption = "Take Off My Plate";
            _ButtonTool_7.SharedProps.Category = "OMPSnooze";
            _PopupMenuTool_2.SharedProps.Caption = "StatusSelector";
            _PopupMenuTool_2.SharedProps.Category = "Statuses";
            _PopupMenuTool_2.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            _ButtonTool_8,
            _ButtonTool_11,
            _ButtonTool_12,
            _ButtonTool_13,
            _ButtonTool_17});
            _Appearance_9.Image = ((object)(resources.GetObject("appearance10.Image")));
            _ButtonTool_14.SharedProps.AppearancesSmall.Appearance = _Appearance_9;
            _ButtonTool_14.SharedProps.Caption = "Active";
            _ButtonTool_14.SharedProps.Category = "Statuses";
            _Appearance_10.Image = ((object)(resources.GetObject("appearance11.Image")));
            _ButtonTool_15.SharedProps.AppearancesSmall.Appearance = _Appearance_10;
            _ButtonTool_15.SharedProps.Caption = "Pending";
            _ButtonTool_15.SharedProps.Category = "Statuses";
            _Appearance_11.Image = ((object)(resources.GetObject("appearance12.Image")));
            _ButtonTool_16.SharedProps.AppearancesSmall.Appearance = _Appearance_11;
            _ButtonTool_16.SharedProps.Caption = "Completed";
            _ButtonTool_16.SharedProps.Category = "Statuses";
            _Appearance_12.Image = ((object)(resources.GetObject("appearance13.Image")));
            _ButtonTool_17_1.SharedProps.AppearancesSmall.Appearance = _Appearance_12;
            _ButtonTool_17_1.SharedProps.Caption = "Canceled";
            _ButtonTool_17_1.SharedProps.Category = "Statuses";
            _Appearance_13.Image = ((object)(resources.GetObject("appearance14.Image")));
            _ButtonTool_18_1.SharedProps.AppearancesSmall.Appearance = _Appearance_13;
            _ButtonTool_18_1.SharedProps.Caption = "Filed";
            _ButtonTool_18_1.SharedProps.Category = "Statuses";
            this.toolbarsManager.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            _PopupMenuTool_0,
            _ButtonTool_18,
            _ButtonTool_19,
            _ButtonTool_20,
            _ButtonTool_21,
            _PopupMenuTool_1,
            _ButtonTool_5,
            _ButtonTool_6,
            _ButtonTool_7,
            _PopupMenuTool_2,
            _ButtonTool_14,
            _ButtonTool_15,
            _ButtonTool_16,
            _ButtonTool_17_1,
            _ButtonTool_18_1});
            // 
            // _ActivitiesListNarrow_Toolbars_Dock_Area_Left
            // 
            this._ActivitiesListNarrow_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._ActivitiesListNarrow_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
            this._ActivitiesListNarrow_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._ActivitiesListNarrow_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._ActivitiesListNarrow_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 25);
            this._ActivitiesListNarrow_Toolbars_Dock_Area_Left.Name = "_ActivitiesListNarrow_Toolbars_Dock_Area_Left";
            this._ActivitiesListNarrow_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 447);
            this._ActivitiesListNarrow_Toolbars_Dock_Area_Left.ToolbarsManager = this.toolbarsManager;
            // 
            // _ActivitiesListNarrow_Toolbars_Dock_Area_Right
            // 
            this._ActivitiesListNarrow_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._ActivitiesListNarrow_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
            this._ActivitiesListNarrow_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._ActivitiesListNarrow_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._ActivitiesListNarrow_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(224, 25);
            this._ActivitiesListNarrow_Toolbars_Dock_Area_Right.Name = "_ActivitiesListNarrow_Toolbars_Dock_Area_Right";
            this._ActivitiesListNarrow_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 447);
            this._ActivitiesListNarrow_Toolbars_Dock_Area_Right.ToolbarsManager = this.toolbarsManager;
            // 
            // _ActivitiesListNarrow_Toolbars_Dock_Area_Top
            // 
            this._ActivitiesListNarrow_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._ActivitiesListNarrow_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
            this._ActivitiesListNarrow_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._ActivitiesListNarrow_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._ActivitiesListNarrow_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._ActivitiesListNarrow_Toolbars_Dock_Area_Top.Name = "_ActivitiesListNarrow_Toolbars_Dock_Area_Top";
            this._ActivitiesListNarrow_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(224, 25);
            this._ActivitiesListNarrow_Toolbars_Dock_Area_Top.ToolbarsManager = this.toolbarsManager;
            // 
            // _ActivitiesListNarrow_Toolbars_Dock_Area_Bottom
            // 
            this._ActivitiesListNarrow_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._ActivitiesListNarrow_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
            this._ActivitiesListNarrow_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._ActivitiesListNarrow_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._ActivitiesListNarrow_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 472);
            this._ActivitiesListNarrow_Toolbars_Dock_Area_Bottom.Name = "_ActivitiesListNarrow_Toolbars_Dock_Area_Bottom";
            this._ActivitiesListNarrow_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(224, 0);
            this._ActivitiesListNarrow_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.toolbarsManager;
            // 
            // ActivitiesListNarrow
            // 
            this.Controls.Add(this.treeActivities);
            this.Controls.Add(this._ActivitiesListNarrow_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._ActivitiesListNarrow_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._ActivitiesListNarrow_Toolbars_Dock_Area_Top);
            this.Controls.Add(this._ActivitiesListNarrow_Toolbars_Dock_Area_Bottom);
            this.Name = "ActivitiesListNarrow";
            this.Size = new System.Drawing.Size(224, 472);
            ((System.ComponentModel.ISupportInitialize)(this.treeActivities)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.toolbarsManager)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion

        #region Nanny methods
        /// <summary>
        /// Hit test from a screen point to the activity row of the node under it. Returns null when
        /// no node, or no data row, is there.
        /// </summary>
        private Controller.InheritedActivity PointToActivity(Point pointInScreen)
        {
            Point p = treeActivities.PointToClient(pointInScreen);
            UltraTreeNode n = treeActivities.GetNodeFromPoint(p);
            return NodeToActivity(n);
        }

        /// <summary>
        /// A data-bound node's ListObject is the DataRowView of its row. The underlying DataRow is
        /// returned as an InheritedActivity, or null if it is some other row type.
        /// </summary>
        private Controller.InheritedActivity NodeToActivity(UltraTreeNode node)
        {
            if (node == null)
                return null;
            object listObject = node.ListObject;
            if (listObject == null)
                return null;
            System.Data.DataRowView rowView = (System.Data.DataRowView)listObject;
            if (rowView == null)
                return null;
            return rowView.Row as Controller.InheritedActivity;
        }

        /// <summary>
        /// Returns { activity, image position, node element, image element }, or null when no node
        /// or UI element is under the point. The position counts only the ImageUIElement siblings,
        /// in order, so 0, 1 and 2 match the on-plate, importance and status images
        /// InitializeDataNode adds. It is -1, with a null image element, when the point is on the
        /// node but on none of its images.
        /// </summary>
        private object[] PointToActivityAndImage(Point pointInScreen)
        {
            Point p = treeActivities.PointToClient(pointInScreen);
            UltraTreeNode n = treeActivities.GetNodeFromPoint(p);
            if (n != null)
            {
                UIElement e = n.UIElement;
                if (e == null)
                    return null;
                int imageCount = 0;
                // The first image descendant serves only to find the parent element that holds all
                // the node's left images.
                UIElement imageParent = e.GetDescendant(typeof(ImageUIElement));
                if (imageParent == null)
                    return null;
                UIElement imageGrandParent = imageParent.Parent;
                if (imageGrandParent == null)
                    return null;
                foreach (UIElement imageE in imageGrandParent.ChildElements)
                {
                    if (imageE is ImageUIElement)
                    {
                        if (imageE.Rect.Contains(p))
                            return new object[] { NodeToActivity(n), imageCount, e, imageE };
                        imageCount++;
                    }
                }
                return new object[] { NodeToActivity(n), -1, e, null };
            }
            return null;
        }

        /// <summary>
        /// Keeps labels wrapping inside the tree width, with a floor of 50. Example: a width of 224
        /// and an Indent of 19 give 224 - 20 - 19 - 32 = 153.
        /// </summary>
        internal void SetMaxLabelWidth()
        {
            int width = this.treeActivities.Size.Width;
            this.treeActivities.Override.MaxLabelWidth = Math.Max(50, width - 20 - this.treeActivities.Indent - 32);
        }

        /// <summary>
        /// Sort comparer attached to the importance column. It compares whole nodes, reading each
        /// node's importance, due date and name cells, so one sorted column yields a three-key
        /// order.
        /// </summary>
        private class ActivityComparer : System.Collections.IComparer
        {
            private const int XGreaterThanY = 1;
            private const int XLessThanY    = -1;
            private const int XEqualsY      = 0;

            private UltraTreeNodeColumn colImportance;
            private UltraTreeNodeColumn colDueDate;
            private UltraTreeNodeColumn colName;
            public ActivityComparer(UltraTreeNodeColumn colImportance, UltraTreeNodeColumn colDueDate, UltraTreeNodeColumn colName)
            {
                this.colImportance = colImportance;
                this.colDueDate = colDueDate;
                this.colName = colName;
            }
            /// <summary>
            /// Example: importance 2 against 1 gives CompareTo = 1, negated to -1, so the more
            /// important node comes first. On a tie, an earlier due date wins; on a second tie,
            /// names decide.
            /// </summary>
            public int Compare(object x, object y)
            {
                // If one node is more important, it wins
                int result;
                UltraTreeNodeCell cx = (UltraTreeNodeCell)x;
                UltraTreeNodeCell cy = (UltraTreeNodeCell)y;
                int importance_x = (int)cx.Node.Cells[colImportance].Value;
                int importance_y = (int)cy.Node.Cells[colImportance].Value;
                // The negation turns the ascending CompareTo into descending importance.
                result = -1 * importance_x.CompareTo(importance_y);
                if (result != XEqualsY)
                    return result;
                // Otherwise, the one with the earlier due date wins
                object dueDate_x = cx.Node.Cells[colDueDate].Value;
                object dueDate_y = cy.Node.Cells[colDueDate].Value;
                result = ActivitiesListNarrow.ActivityComparer.NullableDateCompareTo(dueDate_x, dueDate_y);
                if (result != XEqualsY)
                    return result;
                // OK, no one else is obviously better, so luck decides
                string name_x = (string)cx.Node.Cells[colName].Value;
                string name_y = (string)cy.Node.Cells[colName].Value;
                result = name_x.CompareTo(name_y);
                return result;
            }

            /// <summary>
            /// Any value that is not a DateTime, such as DBNull for an empty due date, sorts after
            /// every real date. Two missing dates compare equal, which leaves the order to the name
            /// comparison.
            /// </summary>
            private static int NullableDateCompareTo(object x, object y)
            {
                if (!(x is System.DateTime) && (y is System.DateTime))
                    return XGreaterThanY;
                else if ((x is System.DateTime) && !(y is System.DateTime))
                    return XLessThanY;
                else if (!(x is System.DateTime) && !(y is System.DateTime))
                    return XEqualsY;
                else
                    return ((System.DateTime)x).CompareTo(y);
            }
        }

        #endregion

        #region Event handling

        #region Registrations and unregistrations

        /// <summary>
        /// Called when the control is first visible.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Subscription waits for load because FindForm only finds the parent form once the
            // control has been placed on one.
            Subscribe();
        }

        /// <summary>
        /// Called by OnLoad, and also by child controls.
        /// Allows the program to subscribe to events at an appropriate time.
        /// </summary>
        public void Subscribe()
        {
            // No event wiring in the designer, and none while the control has no form yet; in that
            // case a later call from a child control can finish the job.
            if (this.DesignMode || Settings.InDesignMode)
                return;
            Form parent = this.FindForm();
            if (parent == null)
                return;
            parent.Closing += new System.ComponentModel.CancelEventHandler(parentForm_Closing);
        }

        public void Unsubscribe()
        {
        }

        private void parentForm_Closing(object sender, CancelEventArgs e)
        {
            Unsubscribe();
        }
        #endregion
        #region Auxilliary event handlers

        #region Binding event handlers

        /// <summary>
        /// Runs before the tree builds data nodes. Only the first time, it adds the computed Label
        /// column, clears any other sort order and sorts on importance with ActivityComparer.
        /// </summary>
        private void treeActivities_BeforeDataNodesCollectionPopulated(object sender, BeforeDataNodesCollectionPopulatedEventArgs e)
        {
            if (!this.columnsInitialized)
            {
                UltraTreeColumnSet cs = this.treeActivities.ColumnSettings.ColumnSets[0];
                cs.Columns.Add("Label");
                // The node text comes from the Label cell that InitializeDataNode fills, not
                // straight from a table column.
                cs.NodeTextColumn = cs.Columns["Label"];
                cs.SortedColumns.Clear();
                UltraTreeNodeColumn colImportance = cs.Columns[App.Controller.Activities.ImportanceColumn.ColumnName];
                UltraTreeNodeColumn colDueDate = cs.Columns[App.Controller.Activities.DueDateColumn.ColumnName];
                UltraTreeNodeColumn colName = cs.Columns[App.Controller.Activities.NameColumn.ColumnName];
                colImportance.SortComparer = new ActivityComparer(colImportance, colDueDate, colName);
                cs.SortedColumns.Add(colImportance, true);
                // Builds the image list and appearances here, so they exist before the first
                // InitializeDataNode.
                this.FormatTree();
                this.columnsInitialized = true;
            }
        }

        /// <summary>
        /// Runs for each data node when it is created or its row changes. LeftImages is cleared
        /// first, so a node initialized again does not pile up extra icons.
        /// </summary>
        private void treeActivities_InitializeDataNode(object sender, InitializeDataNodeEventArgs e)
        {
            Controller.InheritedActivity a = NodeToActivity(e.Node);
            e.Node.LeftImages.Clear();
            // Text
            Controller.InheritedActivity.Assignment asmt = a.GetAssignment(App.Identity.Id);
            // With an empty assignment label the text is just the name; otherwise it is "Name
            // [label]".
            string label = asmt.Label == "" ? a.Name : string.Format("{0} [{1}]", a.Name, asmt.Label);
            // A due date adds a second line, which shows because Multiline is on, and
            // SetMaxLabelWidth makes long text wrap.
            e.Node.Cells["Label"].Value = a.IsDueDateNull() ? label : label + "\r\nDue: " + Date.ElapsedDaysLongDescription(a.DueDate, true);
            // Super color
            bool amFYI = a.OwnerRole == 1;
            // OwnerRole 1 selects the italic appearances, and Overdue picks red within either
            // pair.
            if (amFYI)
                e.Node.Override.NodeAppearance = a.Overdue ? this.overdueFYIAppearance : this.notOverdueFYIAppearance;
            else
                e.Node.Override.NodeAppearance = a.Overdue ? this.overdueAppearance : this.notOverdueAppearance;
            // Off-My-Plate-ness
            e.Node.LeftImages.Add(a.OnMyPlate == (int)OnMyPlates.On ? this.iOnMyPlate : this.iOffMyPlate);
            // Importance
            e.Node.LeftImages.Add(this.importanceIndices[a.Importance]);
            // Status
            e.Node.LeftImages.Add(this.statusIndices[a.Status]);
            // All top-aligned
            e.Node.LeftImagesAlignment = VAlign.Top;
        }
        #endregion
        #region Sizing event handlers

        private void treeActivities_SizeChanged(object sender, EventArgs e)
        {
            SetMaxLabelWidth();
        }
        #endregion
        #region Drag 'n' Drop event handlers

        /// <summary>
        /// Drags the activity row under the pointer, if that row still exists, allowing Copy, Move
        /// or Scroll.
        /// </summary>
        private void treeActivities_SelectionDragStart(object sender, EventArgs e)
        {
            Controller.InheritedActivity activity = PointToActivity(Control.MousePosition);
            if (Util.IsRowThere(activity))
                treeActivities.DoDragDrop(activity, DragDropEffects.Scroll | DragDropEffects.Copy | DragDropEffects.Move);
        }

        private void treeActivities_DragOver(object sender, DragEventArgs e)
        {
            Controller.InheritedActivity activity = PointToActivity(Control.MousePosition);
            // The target activity decides which drop effect the dragged data allows.
            if (Util.IsRowThere(activity))
                e.Effect = activity.GetDropEffect(e.Data);
            else
                e.Effect = DragDropEffects.None;
        }

        private void treeActivities_DragDrop(object sender, DragEventArgs e)
        {
            Controller.InheritedActivity activity = PointToActivity(Control.MousePosition);
            if (Util.IsRowThere(activity))
            {
                Controller.InheritedActivity sourceActivity = ClipboardUtil.GetActivity(e.Data);
                // Dropping an activity onto itself does nothing.
                if (sourceActivity != null && sourceActivity == activity)
                    return;
                // DoDrop's result chooses what to show: a returned activity, otherwise the target
                // activity. A returned note is then also shown, linked to the target.
                object result = activity.DoDrop(e.Data);
                if (result is Controller.InheritedActivity)
                    App.MainForm.ShowActivity(result as Controller.InheritedActivity);
                else
                    App.MainForm.ShowActivity(activity);
                if (result is Controller.InheritedNote)
                    App.MainForm.ShowNoteAndLinkedActivity(activity, result as Controller.InheritedNote);
            }
        }
        #endregion
        #region Mouse event handlers

        private void treeActivities_MouseDown(object sender, MouseEventArgs e)
        {
            // Stored in screen coordinates, since PointToActivityAndImage converts from screen to
            // client.
            mouseDownPosition = treeActivities.PointToScreen(new Point(e.X, e.Y));
            mouseDownButton = e.Button;
        }

        private void treeActivities_Click(object sender, EventArgs e)
        {
            // Uses the press position and button saved by MouseDown. The image position picks the
            // action: 0 is on-plate, 1 importance, 2 status, -1 the node text.
            object[] values = PointToActivityAndImage(this.mouseDownPosition);
            if (values != null)
            {
                Controller.InheritedActivity activity = values[0] as Controller.InheritedActivity;
                if (activity != null)
                {
                    int imageIndex = (int)values[1];
                    UIElement element = values[3] as UIElement;
                    switch (imageIndex)
                    {
                        case 0: // Off My Plate
                            // A left click toggles the plate state. A right click opens the snooze
                            // menu below the icon, passing the activity through the menu's Tag.
                            if (mouseDownButton == MouseButtons.Left)
                                activity.ChangeOnMyPlate();
                            else if (mouseDownButton == MouseButtons.Right)
                            {
                                if (element == null)
                                    return;
                                this.toolbarsManager.Tools["OMPSnoozeSelector"].Tag = activity;
                                this.toolbarsManager.ShowPopup("OMPSnoozeSelector", this.GetLowerLeft(element));
                            }
                            break;
                        case 1: // Importance
                            // Importance and status can be changed only on activities that are
                            // Mine and not Tentative.
                            if (activity.Mine && !activity.Tentative)
                            {
                                if (element == null)
                                    return;
                                this.toolbarsManager.Tools["ImportanceSelector"].Tag = activity;
                                this.toolbarsManager.ShowPopup("ImportanceSelector", this.GetLowerLeft(element));
                            }
                            break;
                        case 2: // Status
                            if (activity.Mine && !activity.Tentative)
                            {
                                // A left click marks the activity Completed at once and plays the
                                // sound; a right click opens the full status menu.
                                if (mouseDownButton == MouseButtons.Left)
                                {
                                    activity.SetStatus((int)Statuses.Completed);
                                    Sounds.PlaySound("Clapping.wav");
                                }
                                else if (mouseDownButton == MouseButtons.Right)
                                {
                                    if (element == null)
                                        return;
                                    this.toolbarsManager.Tools["StatusSelector"].Tag = activity;
                                    this.toolbarsManager.ShowPopup("StatusSelector", this.GetLowerLeft(element));
                                }
                            }
                            break;
                        case -1: // FYI
                            if (mouseDownButton == MouseButtons.Left)
                                App.MainForm.ShowActivity(activity);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Gets a screen point at the lower left of the given rectangle.
        /// </summary>
        private Point GetLowerLeft(UIElement element)
        {
            // The popup opens at the bottom-left corner of the clicked image, converted to screen
            // coordinates.
            Rectangle rect = element.RectInsideBorders;
            return this.treeActivities.PointToScreen(new Point(rect.Left, rect.Bottom));
        }
        #endregion
        #region Mouse hovering event handlers

        private void treeActivities_MouseEnterElement(object sender, UIElementEventArgs e)
        {
            // Only entering a node's text area, position -1, arms the timer. Entering an image
            // does not.
            object[] values = PointToActivityAndImage(System.Windows.Forms.Control.MousePosition);
            if (values != null)
            {
                Controller.InheritedActivity activity = values[0] as Controller.InheritedActivity;
                int imageIndex = (int)values[1];
                if (activity != null && imageIndex == -1) // FYI
                {
                    this.miniViewActivity = activity;
                    this.miniViewTimer.Start();
                }
            }
        }

        private void miniViewTimer_Tick(object sender, System.EventArgs e)
        {
            // Fires once per arm, since the timer is stopped at the end on every path. The viewer
            // appears only if the control is visible, no viewer is showing yet, and the pointer is
            // still on the text of the same activity.
            if (this.Visible && !this.miniViewer.Visible) // Page visible? No popup windows open?
            {
                object[] values = PointToActivityAndImage(Control.MousePosition);
                if (values != null)
                {
                    Controller.InheritedActivity activity = values[0] as Controller.InheritedActivity;
                    int imageIndex = (int)values[1];
                    UIElement element = values[2] as UIElement;
                    if (activity != null)
                    {
                        if (activity == this.miniViewActivity && element != null && imageIndex == -1) // FYI, and still on it
                            this.ShowActivityInMiniViewer(activity, element);
                    }
                }
            }
            this.miniViewTimer.Stop();
        }

        private void ShowActivityInMiniViewer(Controller.InheritedActivity activity, UIElement element)
        {
            if (!this.Visible)
                return;
            InheritedContact user = App.Identity.Contact;
            InheritedActivitiesShare share = null;
            if (activity.IsShared())
            {
                // For a shared activity, the first share found for the current user's contact is
                // passed to the viewer. With no share, null is passed.
                InheritedActivitiesShare[] shares = App.Controller.ActivitiesShares.GetSharesByBaseContact(activity.ActivityBaseId, user.Id);
                if (shares.Length > 0)
                    share = shares[0];
            }
            this.miniViewer.Init(user, activity, share, Communicator.UserRegistrationType.Active, false);
            Point pos = element.Rect.Location;
            // Places the viewer 30 pixels right of the element's left edge and 12 pixels below its
            // bottom. Example: a rect at (10, 40) with height 30 gives client point (40, 82)
            // before the screen conversion.
            pos.Offset(30, element.Rect.Height + 12);
            miniViewer.Location = element.Control.PointToScreen(pos);
            this.miniViewer.ShowFloating();
        }

        private void treeActivities_MouseLeaveElement(object sender, UIElementEventArgs e)
        {
            // Leaving any element cancels a pending popup and hides a visible viewer. Losing focus
            // below does the same.
            this.miniViewTimer.Stop();
            this.miniViewer.Hide();
        }
        #endregion
        #region Focus event handlers

        private void treeActivities_LostFocus(object sender, EventArgs e)
        {
            this.miniViewTimer.Stop();
            this.miniViewer.Hide();
        }
        #endregion
        #region Miscellaneous event handlers

        private void toolbarsManager_BeforeToolDropdown(object sender, BeforeToolDropdownEventArgs e)
        {
            // The caption is rebuilt on every dropdown, so it always reflects the current
            // DefaultSnoozeDays preference.
            this.toolbarsManager.Tools["AutoSnooze"].SharedProps.Caption = string.Format("Snooze by {0}", Util.SingularPlural(App.Preferences.DefaultSnoozeDays, "No days", "Day", "Days"));
        }

        private void toolbarsManager_ToolClick(object sender, ToolClickEventArgs e)
        {
            // The owning menu identifies which popup was used, and its Tag, set in the click
            // handler, holds the target activity.
            if (e.Tool.OwningMenu == this.toolbarsManager.Tools["ImportanceSelector"])
            {
                Controller.InheritedActivity a = this.toolbarsManager.Tools["ImportanceSelector"].Tag as Controller.InheritedActivity;
                // The importance change is made between OpenContainerEntry and
                // CloseContainerEntry, so it is logged inside that entry.
                AppLog.OpenContainerEntry(AppLog.ObjectTypes.Activity, a.Id, AppLog.UserActions.ChangeActivity, a.Owner, null, "Changed Importance on activity #" + a.LocalId + " ('" + a.Name + "')");
                switch (e.Tool.Key)
                {
                    case "Must Do":
                        a.SetImportance((int)Importances.Must);
                        break;
                    case "Should Do":
                        a.SetImportance((int)Importances.Should);
                        break;
                    case "Want To Do":
                        a.SetImportance((int)Importances.Want);
                        break;
                    case "No Importance":
                        a.SetImportance((int)Importances.None);
                        break;
                }
                AppLog.CloseContainerEntry();
            }
            else if (e.Tool.OwningMenu == this.toolbarsManager.Tools["StatusSelector"])
            {
                Controller.InheritedActivity a = this.toolbarsManager.Tools["StatusSelector"].Tag as Controller.InheritedActivity;
                // Same pattern for status, with the log entry wrapped around the SetStatus call.
                AppLog.OpenContainerEntry(AppLog.ObjectTypes.Activity, a.Id, AppLog.UserActions.ChangeActivity, a.Owner, null, "Changed Status on activity #" + a.LocalId + " ('" + a.Name + "')");
                switch (e.Tool.Key)
                {
                    case "Active":
                        a.SetStatus((int)Statuses.Active);
                        break;
                    case "Pending":
                        a.SetStatus((int)Statuses.Pending);
                        break;
                    case "Completed":
                        a.SetStatus((int)Statuses.Completed);
                        Sounds.PlaySound("Clapping.wav");
                        break;
                    case "Canceled":
                        a.SetStatus((int)Statuses.Canceled);
                        break;
                    case "Filed":
                        a.SetStatus((int)Statuses.Filed);
                        break;
                }
                AppLog.CloseContainerEntry();
            }
            else if (e.Tool.OwningMenu == this.toolbarsManager.Tools["OMPSnoozeSelector"])
            {
                Controller.InheritedActivity activity = this.toolbarsManager.Tools["OMPSnoozeSelector"].Tag as Controller.InheritedActivity;
                switch (e.Tool.Key)
                {
                    case "AutoSnooze":
                        activity.ChangeOnMyPlate();
                        break;
                    case "Snooze...":
                        App.MainForm.ShowSnoozeDialog(activity);
                        break;
                    case "Off":
                        // Taking the activity off the plate clears its OnMyPlate date before
                        // setting the state to Off.
                        activity.SetOnMyPlateDateNull();
                        activity.SetOnMyPlate((int)OnMyPlates.Off);
                        break;
                }
                AppLog.CloseContainerEntry();
            }
        }
        #endregion

        /// <summary>
        /// Gets called any time the data changes.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void view_ListChanged(object sender, System.ComponentModel.ListChangedEventArgs e)
        {
            // New or moved rows trigger a re-sort so they land in comparer order. Other change
            // types do not re-sort.
            if (e.ListChangedType == System.ComponentModel.ListChangedType.ItemAdded || e.ListChangedType == System.ComponentModel.ListChangedType.ItemMoved)
                this.treeActivities.RefreshSort();
        }

        #endregion
        #endregion
        #endregion
    }
    #endregion
}
