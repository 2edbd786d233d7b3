using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using static Solnotec.Controller;

namespace Solnotec
{
	public class UpdatesList : System.Windows.Forms.UserControl
	{
		private Infragistics.Win.UltraWinGrid.UltraGrid updatesGrid;
		private System.Data.DataView updateView;

		private Infragistics.Win.UltraWinGrid.UltraGridBand band;

		private ActivityDetailsPanel activityDetailsPanel;
		private Infragistics.Win.Misc.UltraButton btnResetGrouping;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkAll;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkRequests;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkAlerts;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkWatches;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager ultraToolbarsManager1;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _UpdatesList_Toolbars_Dock_Area_Left;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _UpdatesList_Toolbars_Dock_Area_Right;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _UpdatesList_Toolbars_Dock_Area_Top;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _UpdatesList_Toolbars_Dock_Area_Bottom;
		private System.ComponentModel.IContainer components;

		public enum UpdateFilter{Requests,Alerts,Watches,Updates,All,NotSet};
		private UpdateFilter currentFilter = UpdateFilter.NotSet;
		private bool actionColumnInit = false;

		public UpdatesList()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// This function needs to be called after UpdatesList is initialized on main form
		/// </summary>
		internal void Init(ActivityDetailsPanel activityDetailsPanel, UpdateFilter updateFilter)
		{
			this.activityDetailsPanel = activityDetailsPanel;
			// The filter is applied only on the first Init. A later Init only swaps the details
			// panel and keeps the user's current filter.
			if(updateView == null)
			{
				SetFilter(updateFilter);
			}
		}

		internal void SetFilter(UpdateFilter updateFilter)
		{
			// Setting the checkboxes below fires their CheckedChanged handlers, which call back
			// into SetFilter with the same value. Because currentFilter is already updated, those
			// calls return here, which stops the recursion. The first call always passes, since
			// the field starts as NotSet.
			if(currentFilter == updateFilter)
			{
				return;
			}
			// This must be assigned before the checkboxes are touched, or the callbacks triggered
			// by them would rebuild the view a second time.
			currentFilter = updateFilter;
			string filter = "";
			if(updateFilter == UpdateFilter.Requests)
			{
				filter = "notificationcategory = " + ((int)NotificationCategory.Request).ToString();
			}
			if(updateFilter == UpdateFilter.Alerts)
			{
				filter = "notificationcategory = " + ((int)NotificationCategory.Alert).ToString();
			}
			if(updateFilter == UpdateFilter.Watches)
			{
				filter = "notificationcategory = " + ((int)NotificationCategory.Watch).ToString();
			}
			if(updateFilter == UpdateFilter.Updates)
			{
				filter = "notificationcategory = " + ((int)NotificationCategory.Update).ToString();
			}
			if(updateFilter == UpdateFilter.All)
			{
				filter = "notificationType <> " + ((int)NotificationType.Unknown).ToString();
			}
			// Each checkbox is written only when its state differs, so no CheckedChanged event
			// fires for a box that is already right. Exactly one box ends up checked, which makes
			// them act as a radio group.
			if(chkAll.Checked != (updateFilter == UpdateFilter.All))
			{
				chkAll.Checked = (updateFilter == UpdateFilter.All);
			}
			if(chkRequests.Checked != (updateFilter == UpdateFilter.Requests))
			{
				chkRequests.Checked = (updateFilter == UpdateFilter.Requests);
			}
			if(chkAlerts.Checked != (updateFilter == UpdateFilter.Alerts))
			{
				chkAlerts.Checked = (updateFilter == UpdateFilter.Alerts);
			}
			if(chkWatches.Checked != (updateFilter == UpdateFilter.Watches))
			{
				chkWatches.Checked = (updateFilter == UpdateFilter.Watches);
			}
			// A new view is built on every filter change, always sorted newest first and limited
			// to current rows. Rebinding the grid raises InitializeLayout and InitializeRow again
			// for every row.
			updateView = new DataView(App.Controller.AppLogEntries, filter, "Created Desc", DataViewRowState.CurrentRows);
			updatesGrid.DataSource = updateView;
			// Selecting the first row raises AfterSelectChange. That marks the newest entry as
			// read and loads its activity into the details panel. With an empty view, nothing is
			// selected and the panel keeps its content.
			if(updatesGrid.Rows.Count > 0)
			{
				updatesGrid.Rows[0].Selected = true;
			}
		}

		#region Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool1 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("ContextMenu");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Mark as Read");
			Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance19 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance20 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance21 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Mark as Read");
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(UpdatesList));
			this.updatesGrid = new Infragistics.Win.UltraWinGrid.UltraGrid();
			this.btnResetGrouping = new Infragistics.Win.Misc.UltraButton();
			this.chkAll = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
			this.chkRequests = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
			this.chkAlerts = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
			this.chkWatches = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
			this.ultraToolbarsManager1 = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
			this._UpdatesList_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._UpdatesList_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._UpdatesList_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._UpdatesList_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			((System.ComponentModel.ISupportInitialize)(this.updatesGrid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ultraToolbarsManager1)).BeginInit();
			this.SuspendLayout();
			// 
			// updatesGrid
			// 
			this.updatesGrid.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.ultraToolbarsManager1.SetContextMenuUltra(this.updatesGrid, "ContextMenu");
			appearance1.BackColor = System.Drawing.SystemColors.Window;
			appearance1.BorderColor = System.Drawing.SystemColors.InactiveCaption;
			this.updatesGrid.DisplayLayout.Appearance = appearance1;
			this.updatesGrid.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ExtendLastColumn;
			this.updatesGrid.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
			this.updatesGrid.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
			appearance9.BackColor = System.Drawing.SystemColors.ActiveBorder;
			appearance9.BackColor2 = System.Drawing.SystemColors.ControlDark;
			appearance9.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			appearance9.BorderColor = System.Drawing.SystemColors.Window;
			appearance9.FontData.SizeInPoints = 7F;
			this.updatesGrid.DisplayLayout.GroupByBox.Appearance = appearance9;
			appearance2.ForeColor = System.Drawing.SystemColors.GrayText;
			this.updatesGrid.DisplayLayout.GroupByBox.BandLabelAppearance = appearance2;
			this.updatesGrid.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
			appearance3.BackColor = System.Drawing.SystemColors.ControlLightLight;
			appearance3.BackColor2 = System.Drawing.SystemColors.Control;
			appearance3.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
			appearance3.ForeColor = System.Drawing.SystemColors.GrayText;
			this.updatesGrid.DisplayLayout.GroupByBox.PromptAppearance = appearance3;
			this.updatesGrid.DisplayLayout.MaxColScrollRegions = 1;
			this.updatesGrid.DisplayLayout.MaxRowScrollRegions = 1;
			appearance4.BackColor = System.Drawing.SystemColors.Window;
			appearance4.ForeColor = System.Drawing.SystemColors.ControlText;
			this.updatesGrid.DisplayLayout.Override.ActiveCellAppearance = appearance4;
			appearance5.BackColor = System.Drawing.SystemColors.Highlight;
			appearance5.ForeColor = System.Drawing.SystemColors.HighlightText;
			this.updatesGrid.DisplayLayout.Override.ActiveRowAppearance = appearance5;
			this.updatesGrid.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
			this.updatesGrid.DisplayLayout.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.WithinBand;
			this.updatesGrid.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
			this.updatesGrid.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.False;
			this.updatesGrid.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
			this.updatesGrid.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
			this.updatesGrid.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
			appearance6.BackColor = System.Drawing.SystemColors.Window;
			this.updatesGrid.DisplayLayout.Override.CardAreaAppearance = appearance6;
			appearance7.BorderColor = System.Drawing.Color.Silver;
			appearance7.TextTrimming = Infragistics.Win.TextTrimming.Word;
			this.updatesGrid.DisplayLayout.Override.CellAppearance = appearance7;
			this.updatesGrid.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
			this.updatesGrid.DisplayLayout.Override.CellPadding = 0;
			this.updatesGrid.DisplayLayout.Override.FilterUIType = Infragistics.Win.UltraWinGrid.FilterUIType.FilterRow;
			appearance10.BackColor = System.Drawing.SystemColors.Control;
			appearance10.BackColor2 = System.Drawing.SystemColors.ControlDark;
			appearance10.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
			appearance10.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
			appearance10.BorderColor = System.Drawing.SystemColors.Window;
			this.updatesGrid.DisplayLayout.Override.GroupByRowAppearance = appearance10;
			appearance11.TextHAlign = Infragistics.Win.HAlign.Left;
			this.updatesGrid.DisplayLayout.Override.HeaderAppearance = appearance11;
			this.updatesGrid.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
			this.updatesGrid.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
			appearance12.BackColor = System.Drawing.SystemColors.Window;
			appearance12.BorderColor = System.Drawing.Color.Silver;
			this.updatesGrid.DisplayLayout.Override.RowAppearance = appearance12;
			this.updatesGrid.DisplayLayout.Override.RowFilterAction = Infragistics.Win.UltraWinGrid.RowFilterAction.HideFilteredOutRows;
			this.updatesGrid.DisplayLayout.Override.RowFilterMode = Infragistics.Win.UltraWinGrid.RowFilterMode.AllRowsInBand;
			this.updatesGrid.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
			this.updatesGrid.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.SingleAutoDrag;
			appearance13.BackColor = System.Drawing.SystemColors.ControlLight;
			this.updatesGrid.DisplayLayout.Override.TemplateAddRowAppearance = appearance13;
			this.updatesGrid.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
			this.updatesGrid.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
			this.updatesGrid.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
			this.updatesGrid.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.updatesGrid.Location = new System.Drawing.Point(0, 0);
			this.updatesGrid.Name = "updatesGrid";
			this.updatesGrid.Size = new System.Drawing.Size(496, 400);
			this.updatesGrid.TabIndex = 3;
			this.updatesGrid.InitializeGroupByRow += new Infragistics.Win.UltraWinGrid.InitializeGroupByRowEventHandler(this.updatesGrid_InitializeGroupByRow);
			this.updatesGrid.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.updatesGrid_InitializeLayout);
			this.updatesGrid.AfterSelectChange += new Infragistics.Win.UltraWinGrid.AfterSelectChangeEventHandler(this.updatesGrid_AfterSelectChange);
			this.updatesGrid.MouseDown += new System.Windows.Forms.MouseEventHandler(this.updatesGrid_MouseDown);
			this.updatesGrid.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.updatesGrid_InitializeRow);
			this.updatesGrid.MouseUp += new System.Windows.Forms.MouseEventHandler(this.updatesGrid_MouseUp);
			// 
			// btnResetGrouping
			// 
			this.btnResetGrouping.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left);
			this.btnResetGrouping.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Borderless;
			this.btnResetGrouping.Enabled = false;
			this.btnResetGrouping.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
			this.btnResetGrouping.Location = new System.Drawing.Point(144, 8);
			this.btnResetGrouping.Name = "btnResetGrouping";
			this.btnResetGrouping.Size = new System.Drawing.Size(80, 20);
			this.btnResetGrouping.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.btnResetGrouping.TabIndex = 9;
			this.btnResetGrouping.Text = "Clear Group";
			this.btnResetGrouping.Click += new System.EventHandler(this.btnResetGrouping_Click);
			// 
			// chkAll
			// 
			this.chkAll.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left);
			appearance14.TextHAlign = Infragistics.Win.HAlign.Center;
			this.chkAll.Appearance = appearance14;
			this.chkAll.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Borderless;
			this.chkAll.Checked = true;
			appearance15.BackColor = System.Drawing.Color.Gray;
			this.chkAll.CheckedAppearance = appearance15;
			this.chkAll.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkAll.Location = new System.Drawing.Point(232, 8);
			this.chkAll.Name = "chkAll";
			this.chkAll.Size = new System.Drawing.Size(64, 20);
			this.chkAll.Style = Infragistics.Win.EditCheckStyle.Button;
			this.chkAll.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.chkAll.TabIndex = 10;
			this.chkAll.Text = "All";
			this.chkAll.CheckedChanged += new System.EventHandler(this.chkAll_CheckedChanged);
			// 
			// chkRequests
			// 
			this.chkRequests.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left);
			appearance16.TextHAlign = Infragistics.Win.HAlign.Center;
			this.chkRequests.Appearance = appearance16;
			this.chkRequests.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Borderless;
			appearance17.BackColor = System.Drawing.Color.Gray;
			this.chkRequests.CheckedAppearance = appearance17;
			this.chkRequests.Location = new System.Drawing.Point(296, 8);
			this.chkRequests.Name = "chkRequests";
			this.chkRequests.Size = new System.Drawing.Size(64, 20);
			this.chkRequests.Style = Infragistics.Win.EditCheckStyle.Button;
			this.chkRequests.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.chkRequests.TabIndex = 11;
			this.chkRequests.Text = "Requests";
			this.chkRequests.CheckedChanged += new System.EventHandler(this.chkRequests_CheckedChanged);
			// 
			// chkAlerts
			// 
			this.chkAlerts.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left);
			appearance18.TextHAlign = Infragistics.Win.HAlign.Center;
			this.chkAlerts.Appearance = appearance18;
			this.chkAlerts.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Borderless;
			appearance19.BackColor = System.Drawing.Color.Gray;
			this.chkAlerts.CheckedAppearance = appearance19;
			this.chkAlerts.Location = new System.Drawing.Point(360, 8);
			this.chkAlerts.Name = "chkAlerts";
			this.chkAlerts.Size = new System.Drawing.Size(64, 20);
			this.chkAlerts.Style = Infragistics.Win.EditCheckStyle.Button;
			this.chkAlerts.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.chkAlerts.TabIndex = 12;
			this.chkAlerts.Text = "Alerts";
			this.chkAlerts.CheckedChanged += new System.EventHandler(this.chkAlerts_CheckedChanged);
			// 
			// chkWatches
			// 
			this.chkWatches.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left);
			appearance20.TextHAlign = Infragistics.Win.HAlign.Center;
			this.chkWatches.Appearance = appearance20;
			this.chkWatches.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Borderless;
			appearance21.BackColor = System.Drawing.Color.Gray;
			this.chkWatches.CheckedAppearance = appearance21;
			this.chkWatches.Location = new System.Drawing.Point(424, 8);
			this.chkWatches.Name = "chkWatches";
			this.chkWatches.Size = new System.Drawing.Size(64, 20);
			this.chkWatches.Style = Infragistics.Win.EditCheckStyle.Button;
			this.chkWatches.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.chkWatches.TabIndex = 13;
			this.chkWatches.Text = "Watches";
			this.chkWatches.CheckedChanged += new System.EventHandler(this.chkWatches_CheckedChanged);
			// 
			// ultraToolbarsManager1
			// 
			this.ultraToolbarsManager1.DesignerFlags = 1;
			this.ultraToolbarsManager1.DockWithinContainer = this;
			this.ultraToolbarsManager1.ShowFullMenusDelay = 500;
			popupMenuTool1.SharedProps.Caption = "ContextMenu";
			popupMenuTool1.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
																								buttonTool1});
			buttonTool2.SharedProps.AppearancesSmall.Appearance = appearance8;
			appearance8.Image = ((object)(resources.GetObject("appearance21.Image")));
			buttonTool2.SharedProps.Caption = "Mark as &Read";
			this.ultraToolbarsManager1.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
																										  popupMenuTool1,
																										  buttonTool2});
			this.ultraToolbarsManager1.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.ultraToolbarsManager1_ToolClick);
			// 
			// _UpdatesList_Toolbars_Dock_Area_Left
			// 
			this._UpdatesList_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._UpdatesList_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
			this._UpdatesList_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
			this._UpdatesList_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
			this._UpdatesList_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 25);
			this._UpdatesList_Toolbars_Dock_Area_Left.Name = "_UpdatesList_Toolbars_Dock_Area_Left";
			this._UpdatesList_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 375);
			this._UpdatesList_Toolbars_Dock_Area_Left.ToolbarsManager = this.ultraToolbarsManager1;
			// 
			// _UpdatesList_Toolbars_Dock_Area_Right
			// 
			this._UpdatesList_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._UpdatesList_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
			this._UpdatesList_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
			this._UpdatesList_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
			this._UpdatesList_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(496, 25);
			this._UpdatesList_Toolbars_Dock_Area_Right.Name = "_UpdatesList_Toolbars_Dock_Area_Right";
			this._UpdatesList_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 375);
			this._UpdatesList_Toolbars_Dock_Area_Right.ToolbarsManager = this.ultraToolbarsManager1;
			// 
			// _UpdatesList_Toolbars_Dock_Area_Top
			// 
			this._UpdatesList_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._UpdatesList_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
			this._UpdatesList_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
			this._UpdatesList_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
			this._UpdatesList_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
			this._UpdatesList_Toolbars_Dock_Area_Top.Name = "_UpdatesList_Toolbars_Dock_Area_Top";
			this._UpdatesList_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(496, 25);
			this._UpdatesList_Toolbars_Dock_Area_Top.ToolbarsManager = this.ultraToolbarsManager1;
			// 
			// _UpdatesList_Toolbars_Dock_Area_Bottom
			// 
			this._UpdatesList_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._UpdatesList_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
			this._UpdatesList_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
			this._UpdatesList_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
			this._UpdatesList_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 400);
			this._UpdatesList_Toolbars_Dock_Area_Bottom.Name = "_UpdatesList_Toolbars_Dock_Area_Bottom";
			this._UpdatesList_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(496, 0);
			this._UpdatesList_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.ultraToolbarsManager1;
			// 
			// UpdatesList
			// 
			this.Controls.Add(this.chkWatches);
			this.Controls.Add(this.chkAlerts);
			this.Controls.Add(this.chkRequests);
			this.Controls.Add(this.chkAll);
			this.Controls.Add(this.btnResetGrouping);
			this.Controls.Add(this.updatesGrid);
			this.Controls.Add(this._UpdatesList_Toolbars_Dock_Area_Left);
			this.Controls.Add(this._UpdatesList_Toolbars_Dock_Area_Right);
			this.Controls.Add(this._UpdatesList_Toolbars_Dock_Area_Top);
			this.Controls.Add(this._UpdatesList_Toolbars_Dock_Area_Bottom);
			this.Name = "UpdatesList";
			this.Size = new System.Drawing.Size(496, 400);
			((System.ComponentModel.ISupportInitialize)(this.updatesGrid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ultraToolbarsManager1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Gets a column from the band based on the inputted column name.
		/// If column does not exist, a new column with that name is generated and inserted into the band.
		/// </summary>
		private UltraGridColumn GetOrCreateColumn(string columnName) 
		{
			UltraGridColumn col;
			if(band.Columns.Exists(columnName))
			{
				col = band.Columns[columnName];
			}
			else
			{
				// Unbound columns are appended after the bound ones. The Exists check keeps
				// repeated layout passes from adding duplicates.
				col = band.Columns.Insert(band.Columns.Count, columnName);
			}
			return col;
		}

		private void updatesGrid_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
		{
			updatesGrid.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;

			band = updatesGrid.DisplayLayout.Bands[0];

			GetOrCreateColumn("From");
			GetOrCreateColumn("Action");
			GetOrCreateColumn("Activity Description");

			// This replaces the designer's EditAndSelectText, so a click selects the whole row
			// instead of entering a cell.
			updatesGrid.DisplayLayout.Override.CellClickAction = CellClickAction.RowSelect;
			updatesGrid.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.None;
			updatesGrid.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Solid;
			updatesGrid.DisplayLayout.Override.RowAppearance.BorderColor = System.Drawing.Color.FromArgb(234,233,225);
			// Hide unwanted columns
			band.Columns["Id"].Hidden = true;
			band.Columns["ObjectType"].Hidden = true;
			band.Columns["ObjectId"].Hidden = true;
			band.Columns["ActionType"].Hidden = true;
			band.Columns["ContactId"].Hidden = true;
			band.Columns["SharedOutTime"].Hidden = true;
			band.Columns["Description"].Hidden = true;
			band.Columns["ContainerId"].Hidden = true;
			band.Columns["NotificationType"].Hidden = true; 
			band.Columns["NotificationStatus"].Hidden = true;
			band.Columns["NotificationMessage"].Hidden = true;
			band.Columns["NotificationSnoozed"].Hidden = true;
			band.Columns["NotificationCategory"].Hidden = true;

			// InitializeLayout runs again after each rebind in SetFilter. This flag keeps the
			// extra 110 pixels from being added to the Action width each time.
			if(!actionColumnInit)
			{
				band.Columns["Action"].Width += 110;
				actionColumnInit = true;
			}
		}

		private void updatesGrid_InitializeRow(object sender, Infragistics.Win.UltraWinGrid.InitializeRowEventArgs e)
		{
			// A row with a null ContactId keeps empty From, Action and Activity Description cells.
			int contactId = -1;
			if(e.Row.Cells["ContactId"].Value is int)
			{
				contactId = (int)e.Row.Cells["ContactId"].Value;
			}
			else
			{
				return;
			}
			
			InheritedContact contact = (InheritedContact)App.Controller.Contacts.FindById(contactId);
			if(contact != null)
			{
				e.Row.Cells["From"].Value = contact.Alias;
			}
			else
			{
				e.Row.Cells["From"].Value = "Unknown Contact";
			}
			e.Row.Cells["Action"].Value = e.Row.Cells["Description"].Value;
			InheritedAppLogEntry e1 = (InheritedAppLogEntry)App.Controller.AppLogEntries.FindById((int)e.Row.Cells["Id"].Value);

			if(e1 != null)
			{
				e.Row.Tag = e1.Id;
				// Boldness is decided from the status before the switch. If the switch then marks
				// the entry read because its target is gone, this row stays bold until it is
				// initialized again or selected.
				if(e1.NotificationStatus == (int)NotificationStatus.Unread)
				{
					e.Row.Appearance.FontData.Bold = DefaultableBoolean.True;
				}
				else
				{
					e.Row.Appearance.FontData.Bold = DefaultableBoolean.False;
				}
				InheritedActivity activity = null;
				switch(e1.ObjectType)
				{
					case (int)AppLog.ObjectTypes.ActivityBase:
						// For ActivityBase entries, the activity is looked up by its base id together
						// with the sending contact, so each contact's copy resolves separately.
						activity = App.Controller.Activities.FindByActivityBaseIdOwner(e1.ObjectId, contactId);
						if(activity == null)
						{
							e1.NotificationStatus = (int)NotificationStatus.Read;
						}
						break;
					case (int)AppLog.ObjectTypes.ActivityShare:
						InheritedActivitiesShare actShare = (InheritedActivitiesShare)App.Controller.ActivitiesShares.FindById(e1.ObjectId);
						if(actShare != null)
						{
							activity = App.Controller.Activities.FindByActivityBaseIdOwner(actShare.ActivityBaseId, actShare.ContactId);
						}
						else
						{
							e1.NotificationStatus = (int)NotificationStatus.Read;
						}
						break;
					case (int)AppLog.ObjectTypes.Activity:
						InheritedActivity a = (InheritedActivity)App.Controller.Activities.FindById(e1.ObjectId);
						if(a != null)
						{
							activity = a;
						}
						else
						{
							e1.NotificationStatus = (int)NotificationStatus.Read;
						}
						break;
					case (int)AppLog.ObjectTypes.Note:
						InheritedNote note = (InheritedNote)App.Controller.Notes.FindById(e1.ObjectId);
						if(note == null)
						{
							e1.NotificationStatus = (int)NotificationStatus.Read;
							break;
						}
						InheritedActivity[] activities = note.GetLinkedActivities();
						// A note linked to several activities, or to none, shows a fixed text and
						// leaves activity null, so the cell is not overwritten below.
						if(activities.Length > 1)
						{
							e.Row.Cells["Activity Description"].Value = "Multiple Linked Activities";
							break;
						}
						if(activities.Length == 0)
						{
							e.Row.Cells["Activity Description"].Value = "Unlinked Note";
							break;
						}
						activity = activities[0];
						break;
				}
				if(activity != null)
				{
					e.Row.Cells["Activity Description"].Value = activity.Name;
				}
			}
		}	

		private void updatesGrid_AfterSelectChange(object sender, Infragistics.Win.UltraWinGrid.AfterSelectChangeEventArgs e)
		{
			InheritedAppLogEntry appLog = null;
			InheritedActivity activity = null;
			InheritedNote note = null;

			// Only row selections are handled; cell or column selections leave the details panel
			// unchanged. When several rows are selected, only the first is marked read and shown.
			if(typeof(UltraGridRow) == e.Type)
			{
				if(updatesGrid.Selected.Rows.Count > 0)
				{
					MarkRowAsRead(updatesGrid.Selected.Rows[0]);

					if(updatesGrid.Selected.Rows[0].Cells["Id"].Value != null)
					{
						int id = (int)updatesGrid.Selected.Rows[0].Cells["Id"].Value;
						appLog = (InheritedAppLogEntry)App.Controller.AppLogEntries.FindById(id);
						if(appLog != null)
						{
							activity = appLog.GetRelatedActivity();
							note = appLog.GetRelatedNote();
						}
					}
				}

				if(Util.IsRowThere(activity))
				{
					activityDetailsPanel.Activity = activity;
					if(Util.IsRowThere(note))
					{
						activityDetailsPanel.NotesControl.EnsureShow(note);
					}
				}
				else
				{
					// An entry with no related activity, or an empty selection, clears the panel.
					activityDetailsPanel.Activity = null;
				}
			}
		}

		internal InheritedAppLogEntry RowToLogEntry(UltraGridRow row)
		{
			// Rows without an integer Id, such as group-by rows, give null. The callers then skip
			// the store update.
			if(row == null || row.Cells["Id"] == null || !(row.Cells["Id"].Value is int))
			{
				return null;
			}
			return (InheritedAppLogEntry)App.Controller.AppLogEntries.FindById((int)row.Cells["Id"].Value);
		}

		//Function that marks a row as read in the AppLog and updates UI
		internal void MarkRowAsRead(UltraGridRow row)
		{
			InheritedAppLogEntry entry = RowToLogEntry(row);

			if(entry != null)
			{
				if(entry.NotificationStatus == (int)NotificationStatus.Read)
				{
					row.Appearance.FontData.Bold = DefaultableBoolean.False;
					return;
				}

				// The row is unbolded only if the entry actually ends up read. A share request
				// addressed to this identity that has not been answered stays unread and bold.
				switch(entry.ObjectType)
				{
					case((int)AppLog.ObjectTypes.ActivityShare):
						InheritedActivitiesShare share = (InheritedActivitiesShare)App.Controller.ActivitiesShares.FindById(entry.ObjectId);
						if(share != null)
						{
							// A share whose contact is someone other than the current identity
							// carries nothing to answer, so it is marked read at once.
							if(share.ContactId != App.Identity.Id)
							{
								entry.NotificationStatus = (int)NotificationStatus.Read;
							}
							else if(share.Acceptance != 2 && entry.NotificationType != (int)NotificationType.TheirShareInvitation)
							{
								//The only notification type with acceptance of pending (0) is the RequestShareActivity notification, so don't mark those as read
								entry.NotificationStatus = (int)NotificationStatus.Read;
							}
						}
						else
						{
							entry.NotificationStatus = (int)NotificationStatus.Read;
						}
						break;
					default:
						entry.NotificationStatus = (int)NotificationStatus.Read;
						break;
				}
				if(entry.NotificationStatus == (int)NotificationStatus.Read)
				{
					row.Appearance.FontData.Bold = DefaultableBoolean.False;
				}
			}		
		}

		//Similar to mark as read, but do reverse.
		internal void MarkRowAsUnread(UltraGridRow row)
		{
			InheritedAppLogEntry entry = RowToLogEntry(row);
			if(entry != null)
			{
				entry.NotificationStatus = (int)NotificationStatus.Unread;
			}
			// The row is bolded even when no log entry is found for it.
			row.Appearance.FontData.Bold = DefaultableBoolean.True;
		}

		private void updatesGrid_InitializeGroupByRow(object sender, Infragistics.Win.UltraWinGrid.InitializeGroupByRowEventArgs e)
		{
			// This fires whenever a group-by row is built, so the button becomes available as soon
			// as any grouping is shown.
			btnResetGrouping.Enabled = true;
		}

		private void btnResetGrouping_Click(object sender, System.EventArgs e)
		{
			// The button stays disabled until the next group-by row is initialized.
			btnResetGrouping.Enabled = false;
			foreach(UltraGridColumn column in band.SortedColumns)
			{
				if(column.IsGroupByColumn)
				{
					column.ResetIsGroupByColumn();
				}
			}
			foreach(UltraGridColumn column in band.SortedColumns)
			{
				if(column.IsGroupByColumn)
				{
					column.ResetIsGroupByColumn();
				}
			}
		}

		private void chkAll_CheckedChanged(object sender, System.EventArgs e)
		{
			if(chkAll.Checked)
			{
				SetFilter(UpdateFilter.All);
			}
		}

		private void chkRequests_CheckedChanged(object sender, System.EventArgs e)
		{
			if(chkRequests.Checked)
			{
				SetFilter(UpdateFilter.Requests);
			}
		}

		private void chkAlerts_CheckedChanged(object sender, System.EventArgs e)
		{
			if(chkAlerts.Checked)
			{
				SetFilter(UpdateFilter.Alerts);
			}
		}

		private void chkWatches_CheckedChanged(object sender, System.EventArgs e)
		{
			if(chkWatches.Checked)
			{
				SetFilter(UpdateFilter.Watches);
			}
		}

		private void ultraToolbarsManager1_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
		{
			switch(e.Tool.Key)
			{
				case("Mark as Read"):
					if(updatesGrid.Selected.Rows.Count > 0)
					{
						// Counts are suspended so that a multi-row mark recalculates the dashboard
						// counts once, on resume, instead of once per row.
						App.MainForm.dashboard.SuspendNotificationCounts();
						foreach(UltraGridRow row in updatesGrid.Selected.Rows)
						{
							MarkRowAsRead(row);
						}
						App.MainForm.dashboard.ResumeNotificationCounts(true);
					}
					break;
				case("Mark as Unread"):
					break;

			}
		}

		private void updatesGrid_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(e.Button == MouseButtons.Right)
			{
				// A right-click moves the active row to the one under the cursor before the
				// context menu acts. Clicks outside any row are ignored.
				UIElement objElement = updatesGrid.DisplayLayout.UIElement.ElementFromPoint(new Point(e.X,e.Y));
                
				if(objElement == null)
				{
					return;
				}

				UltraGridRow row = (UltraGridRow)objElement.GetContext(typeof(UltraGridRow));
                
				if(row == null)
				{
					return;
				}

				updatesGrid.ActiveRow = row;

				// An already-selected row keeps the existing multi-selection, so Mark as Read
				// applies to all selected rows. Otherwise the selection collapses to the clicked
				// row.
				if(!row.Selected)
				{
					ChangeSelectedRows(row);
				}
			}
		}

		//Deselects all the currently selected rows, and selects the specified row instead.
		private void ChangeSelectedRows(UltraGridRow newRow)
		{
			if(updatesGrid.Selected.Rows.Count > 0)
			{
				foreach(UltraGridRow row in updatesGrid.Selected.Rows)
				{
					row.Selected = false;
				}
			}
			newRow.Selected = true;
		}

		private void updatesGrid_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
		}
	}
}
