/*
 * Shows the current mail folder's messages in an Infragistics grid, with a toolbar, a folder
 * picker popup and a per-row context menu. Init must run once after construction. It registers
 * named appearances, hooks grid and toolbar events, binds the grid to a DataView over the shared
 * App.SyncController.Emails table, and sets the initial sort and columns. The grid's
 * InitializeLayout and InitializeRow handlers then build the two-line row layout and per-row
 * styling from those named appearances. Toolbar clicks take the target email from the row that
 * SetContextMenuToRow stores in the context menu's Tag, and each action is gated by the email's
 * SupportedFeatures bits. Switching folders suspends the view and grid until the table reports it
 * has been refilled.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinToolTip;
using System.Collections;
using System.ComponentModel;

namespace Solnotec
{
	/// <summary>
	/// Subscribe and Unsubscribe add and remove the EmailChanged handler; Subscribe runs on load
	/// and Unsubscribe runs on form closing or disposal.
	/// </summary>
	public class EmailCtl : System.Windows.Forms.UserControl, ISubscriber
	{
		/// <summary>
		/// View over the shared emails table; the grid binds to it, and SortBy sets its Sort
		/// string.
		/// </summary>
		private System.Data.DataView		view;
		/// <summary>
		/// First grid band; it stays null until grid_InitializeLayout runs, so SetColumnsForFolder
		/// and GetOrCreateColumn need the grid bound first.
		/// </summary>
		private UltraGridBand				band;
		private Infragistics.Win.UltraWinGrid.UltraGrid grid;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager toolbarsManager;
		private System.Windows.Forms.Panel EmailCtl_Fill_Panel;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _EmailCtl_Toolbars_Dock_Area_Left;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _EmailCtl_Toolbars_Dock_Area_Right;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _EmailCtl_Toolbars_Dock_Area_Top;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _EmailCtl_Toolbars_Dock_Area_Bottom;
		private Infragistics.Win.UltraWinToolTip.UltraToolTipManager ultraToolTipManager1;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Content of the "Folder" popup tool; it is only initialized and listened to when the sync
		/// set is MAPI.
		/// </summary>
		private EmailFoldersBrowser			foldersBrowser;
		/// <summary>
		/// The "Folder" tool as a popup container; its caption shows the current folder name and is
		/// refreshed after each table fill.
		/// </summary>
		private PopupControlContainerTool	folderTool;

		/// <summary>
		/// Only the SortColumn setter updates this field; SortBy calls from elsewhere leave it
		/// unchanged.
		/// </summary>
		private System.Data.DataColumn sortColumn;
		internal System.Data.DataColumn SortColumn
		{
			get { return sortColumn; }
			// Assigning a column also re-sorts the view and checks the matching Arrange By button.
			set { sortColumn = value; SortBy(sortColumn); }
		}

		public string FolderName
		{
			// Reads straight through to the shared emails table, so the value changes as soon as
			// that table switches folders.
			get { return App.SyncController.Emails.FolderName; }
		}

		internal Folder Folder
		{
			get { return App.SyncController.Emails.Folder; }
		}

		public event EventHandler FolderNameChanged;

		/// <summary>
		/// Wires tooltips between the grid and the tooltip manager; it is created at the end of
		/// Init and disposed with the control.
		/// </summary>
		private EmailTooltipContent EmailTooltipContent = null;

		public EmailCtl()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Makes Init a no-op after its first full run; the flag is set only at the very end, so an
		/// exception midway lets a later call start again.
		/// </summary>
		private bool isInitialized = false;
		internal void Init()
		{
			if (isInitialized)
				return;

			Infragistics.Win.Appearance appearance;

			// Named appearances are looked up by key later in grid_InitializeRow,
			// SetFocusedAppearance and grid_InitializeLayout, so a renamed key must change there
			// too.
			appearance = grid.DisplayLayout.Appearances.Add("FocusedSelectedRow");
			appearance.BackColor = SystemColors.Highlight;
			appearance.ForeColor = SystemColors.HighlightText;

			appearance = grid.DisplayLayout.Appearances.Add("UnfocusedSelectedRow");
			appearance.BackColor = Color.FromArgb(234, 233, 225);
			appearance.ForeColor = Color.Black;

			appearance = grid.DisplayLayout.Appearances.Add("UnreadMail");
			appearance.Image = Images.GetIcon("UnopenedMail.ico");

			appearance = grid.DisplayLayout.Appearances.Add("ReadMail");
			appearance.Image = Images.GetIcon("OpenedMail.ico");

			appearance = grid.DisplayLayout.Appearances.Add("FlagColumn");
			appearance.BackGradientStyle = Infragistics.Win.GradientStyle.None;
			appearance.BorderAlpha = Alpha.Transparent;

			// One appearance per enum value, keyed "Flag" plus the value's name, for example
			// "FlagRed". grid_InitializeRow builds the same key from email.FlagColor, so every
			// color value has a matching appearance. Values outside the listed cases get a white
			// background.
			foreach (FollowupFlagColor color in Enum.GetValues(typeof(FollowupFlagColor)))
			{
				appearance = grid.DisplayLayout.Appearances.Add("Flag" + color.ToString());
				appearance.Image = Images.GetBitmap("FlagNone.bmp");
				switch (color)
				{
					case FollowupFlagColor.None:   appearance.BackColor = Color.FromArgb(242, 240, 228); break;
					case FollowupFlagColor.Blue:   appearance.BackColor = Color.FromArgb( 92, 131, 180); break;
					case FollowupFlagColor.Green:  appearance.BackColor = Color.FromArgb(139, 180, 103); break;
					case FollowupFlagColor.Orange: appearance.BackColor = Color.FromArgb(255, 140,  90); break;
					case FollowupFlagColor.Purple: appearance.BackColor = Color.FromArgb(165,  88, 124); break;
					case FollowupFlagColor.Red:    appearance.BackColor = Color.FromArgb(207,  93,  96); break;
					case FollowupFlagColor.Yellow: appearance.BackColor = Color.FromArgb(255, 193,  96); break;
					default:                       appearance.BackColor = Color.White;                   break;
				}
			}

			appearance = grid.DisplayLayout.Appearances.Add("FlagCompleted");
			appearance.Image = Images.GetBitmap("FlagCompleted.bmp");
			appearance.BackColor = Color.White;

			appearance = grid.DisplayLayout.Appearances.Add("ContactRead");
			appearance.FontData.Bold = DefaultableBoolean.False;

			appearance = grid.DisplayLayout.Appearances.Add("ContactUnRead");
			appearance.FontData.Bold = DefaultableBoolean.True;

			appearance = grid.DisplayLayout.Appearances.Add("SubjectRead");
			appearance.ForeColor = Color.Gray;

			appearance = grid.DisplayLayout.Appearances.Add("SubjectUnRead");
			appearance.ForeColor = Color.Black;

			// Handlers are attached before DataSource is set so InitializeLayout and InitializeRow
			// run during the first bind.
			grid.InitializeLayout   += new InitializeLayoutEventHandler(grid_InitializeLayout);
			grid.InitializeRow      += new InitializeRowEventHandler(grid_InitializeRow);
			grid.BeforeRowRegionScroll += new BeforeRowRegionScrollEventHandler(grid_BeforeRowRegionScroll);
			grid.DoubleClickRow     += new DoubleClickRowEventHandler(grid_DoubleClickRow);
			grid.LostFocus          += new EventHandler(grid_LostFocus);
			grid.GotFocus           += new EventHandler(grid_GotFocus);
			grid.SelectionDrag      += new CancelEventHandler(grid_SelectionDrag);

			// Setting DataSource makes the grid raise InitializeLayout, which assigns band. SortBy
			// and SetColumnsForFolder below both depend on the view and band already existing.
			view            = new DataView(App.SyncController.Emails);
			grid.DataMember = "";
			grid.DataSource = view;

			// Limits the grid to the top-level band.
			grid.DisplayLayout.MaxBandDepth = 1;
			SortBy(App.SyncController.Emails.ReceivedTimeColumn);

			toolbarsManager.BeforeToolDropdown += new BeforeToolDropdownEventHandler(toolbarsManager_BeforeToolDropdown);
			toolbarsManager.AfterToolDropdown  += new ToolDropdownEventHandler(toolbarsManager_AfterToolDropdown);
			toolbarsManager.ToolClick          += new ToolClickEventHandler(toolbarsManager_ToolClick);
			folderTool = toolbarsManager.Tools["Folder"] as PopupControlContainerTool;

			// SMAPI offers a manual Refresh and no folder picker. MAPI hides Refresh, fills the
			// folder browser, and listens for table refills that end a folder switch. Any other
			// sync set leaves both tools as the designer set them.
			if (App.SyncController.SyncSet == SyncSet.SMAPI)
			{
				toolbarsManager.Tools["Refresh"].SharedProps.Visible = true;
				toolbarsManager.Tools["Refresh"].SharedProps.AppearancesSmall.Appearance.Image = Images.GetBitmap("Refresh.bmp");
				folderTool.SharedProps.Enabled = false;
			}
			else if (App.SyncController.SyncSet == SyncSet.MAPI)
			{
				toolbarsManager.Tools["Refresh"].SharedProps.Visible = false;
				foldersBrowser.Init(App.SyncController.Folders);
				folderTool.SharedProps.Enabled = true;
				App.SyncController.Emails.TableFilled += new TableFilledEventHandler(Emails_TableFilled);
				foldersBrowser.FolderSelected += new EmailFoldersBrowser.FolderSelectedEventHandler(foldersBrowser_FolderSelected);
			}

			// Both sync-set branches fall through to here, so the caption and columns reflect
			// whatever folder the table is already on.
			folderTool.SharedProps.Caption = App.SyncController.Emails.FolderName;

			SetColumnsForFolder();

			// Starts as true in its field initializer, so auto-scroll on new mail stays off until
			// Init has bound the grid.
			suspendGridAutoScroll = false;

			this.EmailTooltipContent = new EmailTooltipContent(this.grid, this.ultraToolTipManager1);

			if (App.SyncController.SyncSet == SyncSet.SMAPI)
			{
				// The bit test keeps "New" visible only when the session reports the NewMail
				// feature.
				toolbarsManager.Tools["NewEmail"].SharedProps.Visible = (App.SyncController.Session.SupportedFeatures & SupportedFeatures.NewMail) != 0;
			}

			Util.ReduceWSSize();

			isInitialized = true;
		}

		/// <summary>
		/// Guards against a second Dispose call, then unregisters from Settings and detaches the
		/// EmailChanged and form Closing handlers before disposing owned components.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (this.IsDisposed)
				return;

			if (disposing)
			{
				Settings.Unregister(this);
				Unsubscribe(FindForm());

				if (this.EmailTooltipContent != null)
					this.EmailTooltipContent.Dispose();

				if (components != null)
					components.Dispose();
			}

			// Be sure to clean up the base class' stuff...
			base.Dispose(disposing);
		}

		/// <summary>
		/// Subscribes only after base loading, so FindForm can usually locate the hosting form.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			Subscribe();
		}

		/// <summary>
		/// Designer-built layout. Each tool exists as an instance on the toolbar or context menu
		/// and as a shared entry in toolbarsManager.Tools, which carries captions and images. Code
		/// elsewhere finds tools by these string keys. The Arrange By state buttons are keyed by
		/// column names, which SortBy depends on. Their option set disallows all-up, so exactly one
		/// stays checked once any is.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.OptionSet optionSet1 = new Infragistics.Win.UltraWinToolbars.OptionSet("ArrangeByColumns");
			Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbar1 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("mainToolbar");
			Infragistics.Win.UltraWinToolbars.PopupControlContainerTool popupControlContainerTool1 = new Infragistics.Win.UltraWinToolbars.PopupControlContainerTool("Folder");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("NewEmail");
			Infragistics.Win.UltraWinToolbars.LabelTool labelTool1 = new Infragistics.Win.UltraWinToolbars.LabelTool("spacer");
			Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool1 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Arrange By");
			Infragistics.Win.UltraWinToolbars.LabelTool labelTool2 = new Infragistics.Win.UltraWinToolbars.LabelTool("Spring");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Refresh");
			Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool2 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("EmailContextMenu");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool3 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Open");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool4 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Turn into an activity");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool5 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Reply");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool6 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Reply to All");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool7 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Forward");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool8 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Mark as Read");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool9 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Mark as Unread");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool10 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Delete");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool11 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Move to Folder...");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool12 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Open");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool13 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Reply");
			Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(EmailCtl));
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool14 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Reply to All");
			Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool15 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Forward");
			Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool16 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Mark as Unread");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool17 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Delete");
			Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool18 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Move to Folder...");
			Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool19 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Mark as Read");
			Infragistics.Win.UltraWinToolbars.PopupControlContainerTool popupControlContainerTool2 = new Infragistics.Win.UltraWinToolbars.PopupControlContainerTool("Folder");
			Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool3 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Arrange By");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool1 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("ReceivedTime", "ArrangeByColumns");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool2 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("SenderName", "ArrangeByColumns");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool3 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("RecipientsNames", "ArrangeByColumns");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool4 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Subject", "ArrangeByColumns");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool5 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("HasAttachments", "ArrangeByColumns");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool6 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("FlagColor", "ArrangeByColumns");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool7 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Importance", "ArrangeByColumns");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool8 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("ReceivedTime", "ArrangeByColumns");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool9 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("SenderName", "ArrangeByColumns");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool10 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Subject", "ArrangeByColumns");
			Infragistics.Win.UltraWinToolbars.LabelTool labelTool3 = new Infragistics.Win.UltraWinToolbars.LabelTool("spacer");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool11 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("HasAttachments", "ArrangeByColumns");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool12 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Importance", "ArrangeByColumns");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool13 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("FlagColor", "ArrangeByColumns");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool20 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Turn into an activity");
			Infragistics.Win.Appearance appearance19 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.LabelTool labelTool4 = new Infragistics.Win.UltraWinToolbars.LabelTool("Spring");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool21 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Refresh");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool22 = new Infragistics.Win.UltraWinToolbars.ButtonTool("NewEmail");
			Infragistics.Win.Appearance appearance20 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool14 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("RecipientsNames", "ArrangeByColumns");
			this.foldersBrowser = new EmailFoldersBrowser();
			this.grid = new Infragistics.Win.UltraWinGrid.UltraGrid();
			this.toolbarsManager = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
			this.EmailCtl_Fill_Panel = new System.Windows.Forms.Panel();
			this._EmailCtl_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._EmailCtl_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._EmailCtl_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._EmailCtl_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this.ultraToolTipManager1 = new Infragistics.Win.UltraWinToolTip.UltraToolTipManager(this.components);
			((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.toolbarsManager)).BeginInit();
			this.EmailCtl_Fill_Panel.SuspendLayout();
			this.SuspendLayout();
			// 
			// foldersBrowser
			// 
			this.foldersBrowser.BackColor = System.Drawing.Color.White;
			this.foldersBrowser.DockPadding.Top = 4;
			this.foldersBrowser.Location = new System.Drawing.Point(24, 40);
			this.foldersBrowser.Name = "foldersBrowser";
			this.foldersBrowser.Size = new System.Drawing.Size(176, 344);
			this.foldersBrowser.TabIndex = 1;
			this.foldersBrowser.Visible = false;
			// 
			// grid
			// 
			this.toolbarsManager.SetContextMenuUltra(this.grid, "EmailContextMenu");
			appearance1.BackColor = System.Drawing.SystemColors.Window;
			appearance1.BorderColor = System.Drawing.SystemColors.InactiveCaption;
			this.grid.DisplayLayout.Appearance = appearance1;
			this.grid.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
			this.grid.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
			appearance2.BackColor = System.Drawing.SystemColors.ActiveBorder;
			appearance2.BackColor2 = System.Drawing.SystemColors.ControlDark;
			appearance2.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
			appearance2.BorderColor = System.Drawing.SystemColors.Window;
			this.grid.DisplayLayout.GroupByBox.Appearance = appearance2;
			appearance3.ForeColor = System.Drawing.SystemColors.GrayText;
			this.grid.DisplayLayout.GroupByBox.BandLabelAppearance = appearance3;
			this.grid.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
			this.grid.DisplayLayout.GroupByBox.Hidden = true;
			appearance4.BackColor = System.Drawing.SystemColors.ControlLightLight;
			appearance4.BackColor2 = System.Drawing.SystemColors.Control;
			appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			appearance4.ForeColor = System.Drawing.SystemColors.GrayText;
			this.grid.DisplayLayout.GroupByBox.PromptAppearance = appearance4;
			this.grid.DisplayLayout.MaxColScrollRegions = 1;
			this.grid.DisplayLayout.MaxRowScrollRegions = 1;
			appearance5.BackColor = System.Drawing.SystemColors.Window;
			appearance5.ForeColor = System.Drawing.SystemColors.ControlText;
			this.grid.DisplayLayout.Override.ActiveCellAppearance = appearance5;
			appearance6.BackColor = System.Drawing.SystemColors.Highlight;
			appearance6.ForeColor = System.Drawing.SystemColors.HighlightText;
			this.grid.DisplayLayout.Override.ActiveRowAppearance = appearance6;
			this.grid.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
			this.grid.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
			appearance7.BackColor = System.Drawing.SystemColors.Window;
			this.grid.DisplayLayout.Override.CardAreaAppearance = appearance7;
			appearance8.BorderColor = System.Drawing.Color.Silver;
			appearance8.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
			this.grid.DisplayLayout.Override.CellAppearance = appearance8;
			this.grid.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
			this.grid.DisplayLayout.Override.CellPadding = 0;
			appearance9.BackColor = System.Drawing.SystemColors.Control;
			appearance9.BackColor2 = System.Drawing.SystemColors.ControlDark;
			appearance9.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
			appearance9.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			appearance9.BorderColor = System.Drawing.SystemColors.Window;
			this.grid.DisplayLayout.Override.GroupByRowAppearance = appearance9;
			appearance10.TextHAlign = Infragistics.Win.HAlign.Left;
			this.grid.DisplayLayout.Override.HeaderAppearance = appearance10;
			this.grid.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
			this.grid.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
			appearance11.BackColor = System.Drawing.SystemColors.Window;
			appearance11.BorderColor = System.Drawing.Color.Silver;
			this.grid.DisplayLayout.Override.RowAppearance = appearance11;
			this.grid.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
			appearance12.BackColor = System.Drawing.SystemColors.ControlLight;
			this.grid.DisplayLayout.Override.TemplateAddRowAppearance = appearance12;
			this.grid.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
			this.grid.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
			this.grid.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
			this.grid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grid.Location = new System.Drawing.Point(0, 0);
			this.grid.Name = "grid";
			this.grid.Size = new System.Drawing.Size(344, 430);
			this.grid.TabIndex = 0;
			this.grid.Text = "ultraGrid1";
			this.grid.BeforeRowsDeleted += new Infragistics.Win.UltraWinGrid.BeforeRowsDeletedEventHandler(this.grid_BeforeRowsDeleted);
			// 
			// toolbarsManager
			// 
			this.toolbarsManager.DesignerFlags = 1;
			this.toolbarsManager.DockWithinContainer = this;
			this.toolbarsManager.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolbarsManager.LockToolbars = true;
			optionSet1.AllowAllUp = false;
			this.toolbarsManager.OptionSets.Add(optionSet1);
			this.toolbarsManager.RightAlignedMenus = Infragistics.Win.DefaultableBoolean.True;
			this.toolbarsManager.ShowFullMenusDelay = 500;
			this.toolbarsManager.ShowQuickCustomizeButton = false;
			this.toolbarsManager.Style = Infragistics.Win.UltraWinToolbars.ToolbarStyle.Office2003;
			ultraToolbar1.DockedColumn = 0;
			ultraToolbar1.DockedRow = 0;
			ultraToolbar1.FloatingLocation = new System.Drawing.Point(265, 231);
			ultraToolbar1.FloatingSize = new System.Drawing.Size(227, 46);
			ultraToolbar1.Settings.FillEntireRow = Infragistics.Win.DefaultableBoolean.True;
			ultraToolbar1.Text = "mainToolbar";
			buttonTool1.InstanceProps.IsFirstInGroup = true;
			popupMenuTool1.InstanceProps.IsFirstInGroup = true;
			ultraToolbar1.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
																							  popupControlContainerTool1,
																							  buttonTool1,
																							  labelTool1,
																							  popupMenuTool1,
																							  labelTool2,
																							  buttonTool2});
			this.toolbarsManager.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
																											ultraToolbar1});
			popupMenuTool2.SharedProps.Caption = "EmailContextMenu";
			popupMenuTool2.SharedProps.Category = "Email";
			buttonTool4.InstanceProps.IsFirstInGroup = true;
			buttonTool5.InstanceProps.IsFirstInGroup = true;
			buttonTool8.InstanceProps.IsFirstInGroup = true;
			buttonTool9.InstanceProps.IsFirstInGroup = true;
			buttonTool10.InstanceProps.IsFirstInGroup = true;
			popupMenuTool2.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
																							   buttonTool3,
																							   buttonTool4,
																							   buttonTool5,
																							   buttonTool6,
																							   buttonTool7,
																							   buttonTool8,
																							   buttonTool9,
																							   buttonTool10,
																							   buttonTool11});
			buttonTool12.SharedProps.Caption = "Open";
			buttonTool12.SharedProps.Category = "Email";
			appearance13.Image = resources.GetObject("appearance13.Image");
			buttonTool13.SharedProps.AppearancesSmall.Appearance = appearance13;
			buttonTool13.SharedProps.Caption = "Reply";
			buttonTool13.SharedProps.Category = "Email";
			appearance14.Image = resources.GetObject("appearance14.Image");
			buttonTool14.SharedProps.AppearancesSmall.Appearance = appearance14;
			buttonTool14.SharedProps.Caption = "Reply to All";
			buttonTool14.SharedProps.Category = "Email";
			appearance15.Image = resources.GetObject("appearance15.Image");
			buttonTool15.SharedProps.AppearancesSmall.Appearance = appearance15;
			buttonTool15.SharedProps.Caption = "Forward";
			buttonTool15.SharedProps.Category = "Email";
			buttonTool16.SharedProps.Caption = "Mark As Unread";
			buttonTool16.SharedProps.Category = "Email";
			appearance16.Image = resources.GetObject("appearance16.Image");
			buttonTool17.SharedProps.AppearancesSmall.Appearance = appearance16;
			buttonTool17.SharedProps.Caption = "Delete";
			buttonTool17.SharedProps.Category = "Email";
			appearance17.Image = resources.GetObject("appearance17.Image");
			buttonTool18.SharedProps.AppearancesSmall.Appearance = appearance17;
			buttonTool18.SharedProps.Caption = "Move to Folder...";
			buttonTool18.SharedProps.Category = "Email";
			buttonTool19.SharedProps.Caption = "Mark as Read";
			buttonTool19.SharedProps.Category = "Email";
			popupControlContainerTool2.Control = this.foldersBrowser;
			popupControlContainerTool2.DropDownArrowStyle = Infragistics.Win.UltraWinToolbars.DropDownArrowStyle.Standard;
			appearance18.Image = resources.GetObject("appearance18.Image");
			popupControlContainerTool2.SharedProps.AppearancesSmall.Appearance = appearance18;
			popupControlContainerTool2.SharedProps.Caption = "(Folder?)";
			popupControlContainerTool2.SharedProps.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageAndText;
			popupMenuTool3.Settings.PopupStyle = Infragistics.Win.UltraWinToolbars.PopupStyle.Menu;
			popupMenuTool3.SharedProps.Caption = "Arrange By:";
			popupMenuTool3.SharedProps.Category = "by";
			stateButtonTool1.MenuDisplayStyle = Infragistics.Win.UltraWinToolbars.StateButtonMenuDisplayStyle.DisplayCheckmark;
			stateButtonTool2.MenuDisplayStyle = Infragistics.Win.UltraWinToolbars.StateButtonMenuDisplayStyle.DisplayCheckmark;
			stateButtonTool3.MenuDisplayStyle = Infragistics.Win.UltraWinToolbars.StateButtonMenuDisplayStyle.DisplayCheckmark;
			stateButtonTool4.MenuDisplayStyle = Infragistics.Win.UltraWinToolbars.StateButtonMenuDisplayStyle.DisplayCheckmark;
			stateButtonTool5.MenuDisplayStyle = Infragistics.Win.UltraWinToolbars.StateButtonMenuDisplayStyle.DisplayCheckmark;
			stateButtonTool6.MenuDisplayStyle = Infragistics.Win.UltraWinToolbars.StateButtonMenuDisplayStyle.DisplayCheckmark;
			stateButtonTool7.MenuDisplayStyle = Infragistics.Win.UltraWinToolbars.StateButtonMenuDisplayStyle.DisplayCheckmark;
			popupMenuTool3.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
																							   stateButtonTool1,
																							   stateButtonTool2,
																							   stateButtonTool3,
																							   stateButtonTool4,
																							   stateButtonTool5,
																							   stateButtonTool6,
																							   stateButtonTool7});
			stateButtonTool8.MenuDisplayStyle = Infragistics.Win.UltraWinToolbars.StateButtonMenuDisplayStyle.DisplayCheckmark;
			stateButtonTool8.OptionSetKey = "ArrangeByColumns";
			stateButtonTool8.SharedProps.Caption = "Date";
			stateButtonTool8.SharedProps.Category = "by";
			stateButtonTool9.MenuDisplayStyle = Infragistics.Win.UltraWinToolbars.StateButtonMenuDisplayStyle.DisplayCheckmark;
			stateButtonTool9.OptionSetKey = "ArrangeByColumns";
			stateButtonTool9.SharedProps.Caption = "From";
			stateButtonTool9.SharedProps.Category = "by";
			stateButtonTool10.MenuDisplayStyle = Infragistics.Win.UltraWinToolbars.StateButtonMenuDisplayStyle.DisplayCheckmark;
			stateButtonTool10.OptionSetKey = "ArrangeByColumns";
			stateButtonTool10.SharedProps.Caption = "Subject";
			stateButtonTool10.SharedProps.Category = "by";
			labelTool3.SharedProps.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.TextOnlyInMenus;
			labelTool3.SharedProps.MinWidth = 0;
			labelTool3.SharedProps.Spring = true;
			labelTool3.SharedProps.Visible = false;
			stateButtonTool11.MenuDisplayStyle = Infragistics.Win.UltraWinToolbars.StateButtonMenuDisplayStyle.DisplayCheckmark;
			stateButtonTool11.OptionSetKey = "ArrangeByColumns";
			stateButtonTool11.SharedProps.Caption = "Attachments";
			stateButtonTool11.SharedProps.Category = "by";
			stateButtonTool12.MenuDisplayStyle = Infragistics.Win.UltraWinToolbars.StateButtonMenuDisplayStyle.DisplayCheckmark;
			stateButtonTool12.OptionSetKey = "ArrangeByColumns";
			stateButtonTool12.SharedProps.Caption = "Importance";
			stateButtonTool12.SharedProps.Category = "by";
			stateButtonTool13.MenuDisplayStyle = Infragistics.Win.UltraWinToolbars.StateButtonMenuDisplayStyle.DisplayCheckmark;
			stateButtonTool13.OptionSetKey = "ArrangeByColumns";
			stateButtonTool13.SharedProps.Caption = "Flag";
			stateButtonTool13.SharedProps.Category = "by";
			appearance19.Image = resources.GetObject("appearance19.Image");
			buttonTool20.SharedProps.AppearancesSmall.Appearance = appearance19;
			buttonTool20.SharedProps.Caption = "Turn into an Accomplice Activity";
			buttonTool20.SharedProps.Category = "Email";
			labelTool4.SharedProps.CustomizerCaption = "Spring";
			labelTool4.SharedProps.Spring = true;
			buttonTool21.SharedProps.Caption = "Refresh";
			buttonTool21.SharedProps.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.TextOnlyAlways;
			appearance20.Image = resources.GetObject("appearance20.Image");
			buttonTool22.SharedProps.AppearancesSmall.Appearance = appearance20;
			buttonTool22.SharedProps.Caption = "New";
			buttonTool22.SharedProps.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageAndText;
			buttonTool22.SharedProps.ToolTipText = "Compose a new email";
			stateButtonTool14.MenuDisplayStyle = Infragistics.Win.UltraWinToolbars.StateButtonMenuDisplayStyle.DisplayCheckmark;
			stateButtonTool14.OptionSetKey = "ArrangeByColumns";
			stateButtonTool14.SharedProps.Caption = "To";
			stateButtonTool14.SharedProps.Category = "by";
			this.toolbarsManager.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
																									 popupMenuTool2,
																									 buttonTool12,
																									 buttonTool13,
																									 buttonTool14,
																									 buttonTool15,
																									 buttonTool16,
																									 buttonTool17,
																									 buttonTool18,
																									 buttonTool19,
																									 popupControlContainerTool2,
																									 popupMenuTool3,
																									 stateButtonTool8,
																									 stateButtonTool9,
																									 stateButtonTool10,
																									 labelTool3,
																									 stateButtonTool11,
																									 stateButtonTool12,
																									 stateButtonTool13,
																									 buttonTool20,
																									 labelTool4,
																									 buttonTool21,
																									 buttonTool22,
																									 stateButtonTool14});
			// 
			// EmailCtl_Fill_Panel
			// 
			this.EmailCtl_Fill_Panel.Controls.Add(this.foldersBrowser);
			this.EmailCtl_Fill_Panel.Controls.Add(this.grid);
			this.EmailCtl_Fill_Panel.Cursor = System.Windows.Forms.Cursors.Default;
			this.EmailCtl_Fill_Panel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.EmailCtl_Fill_Panel.Location = new System.Drawing.Point(0, 74);
			this.EmailCtl_Fill_Panel.Name = "EmailCtl_Fill_Panel";
			this.EmailCtl_Fill_Panel.Size = new System.Drawing.Size(344, 430);
			this.EmailCtl_Fill_Panel.TabIndex = 0;
			// 
			// _EmailCtl_Toolbars_Dock_Area_Left
			// 
			this._EmailCtl_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._EmailCtl_Toolbars_Dock_Area_Left.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(158)), ((System.Byte)(190)), ((System.Byte)(245)));
			this._EmailCtl_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
			this._EmailCtl_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
			this._EmailCtl_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 74);
			this._EmailCtl_Toolbars_Dock_Area_Left.Name = "_EmailCtl_Toolbars_Dock_Area_Left";
			this._EmailCtl_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 430);
			this._EmailCtl_Toolbars_Dock_Area_Left.ToolbarsManager = this.toolbarsManager;
			// 
			// _EmailCtl_Toolbars_Dock_Area_Right
			// 
			this._EmailCtl_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._EmailCtl_Toolbars_Dock_Area_Right.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(158)), ((System.Byte)(190)), ((System.Byte)(245)));
			this._EmailCtl_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
			this._EmailCtl_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
			this._EmailCtl_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(344, 74);
			this._EmailCtl_Toolbars_Dock_Area_Right.Name = "_EmailCtl_Toolbars_Dock_Area_Right";
			this._EmailCtl_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 430);
			this._EmailCtl_Toolbars_Dock_Area_Right.ToolbarsManager = this.toolbarsManager;
			// 
			// _EmailCtl_Toolbars_Dock_Area_Top
			// 
			this._EmailCtl_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._EmailCtl_Toolbars_Dock_Area_Top.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(158)), ((System.Byte)(190)), ((System.Byte)(245)));
			this._EmailCtl_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
			this._EmailCtl_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
			this._EmailCtl_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
			this._EmailCtl_Toolbars_Dock_Area_Top.Name = "_EmailCtl_Toolbars_Dock_Area_Top";
			this._EmailCtl_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(344, 74);
			this._EmailCtl_Toolbars_Dock_Area_Top.ToolbarsManager = this.toolbarsManager;
			// 
			// _EmailCtl_Toolbars_Dock_Area_Bottom
			// 
			this._EmailCtl_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._EmailCtl_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(158)), ((System.Byte)(190)), ((System.Byte)(245)));
			this._EmailCtl_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
			this._EmailCtl_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
			this._EmailCtl_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 504);
			this._EmailCtl_Toolbars_Dock_Area_Bottom.Name = "_EmailCtl_Toolbars_Dock_Area_Bottom";
			this._EmailCtl_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(344, 0);
			this._EmailCtl_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.toolbarsManager;
			// 
			// ultraToolTipManager1
			// 
			this.ultraToolTipManager1.AutoPopDelay = 0;
			// 
			// EmailCtl
			// 
			this.Controls.Add(this.EmailCtl_Fill_Panel);
			this.Controls.Add(this._EmailCtl_Toolbars_Dock_Area_Left);
			this.Controls.Add(this._EmailCtl_Toolbars_Dock_Area_Right);
			this.Controls.Add(this._EmailCtl_Toolbars_Dock_Area_Top);
			this.Controls.Add(this._EmailCtl_Toolbars_Dock_Area_Bottom);
			this.Name = "EmailCtl";
			this.Size = new System.Drawing.Size(344, 504);
			((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.toolbarsManager)).EndInit();
			this.EmailCtl_Fill_Panel.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Hit-tests a point in grid client coordinates and walks up the element tree to the
		/// enclosing row element. It returns null over headers, scrollbars or empty space.
		/// </summary>
		internal UltraGridRow PointToRow(Point pointInClient)
		{
			Infragistics.Win.UIElement theElement = grid.DisplayLayout.UIElement.ElementFromPoint(pointInClient);
			if (theElement == null)
				return null;

			Infragistics.Win.UIElement rowAncestor = theElement.GetAncestor(typeof(RowUIElement));
			if (rowAncestor == null)
				return null;

			UltraGridRow row = rowAncestor.GetContext(typeof(UltraGridRow)) as UltraGridRow;
			return row;
		}

		/// <summary>
		/// Maps a grid row to the Email behind it via its DataRowView. The result is null for a
		/// null row, a row without a list object, or a data row that is not an Email.
		/// </summary>
		internal static Email RowToEmail(UltraGridRow row)
		{
			if (row == null)
				return null;
			object lo = row.ListObject;
			if (lo == null)
				return null;
			DataRowView drv = (DataRowView)lo;
			if (drv == null)
				return null;
			return drv.Row as Email;
		}

		/// <summary>
		/// Converts selected grid rows to Emails, dropping nulls and rows that Util.IsRowThere
		/// rejects. It returns an empty array when nothing qualifies.
		/// </summary>
		internal static Email[] RowsToEmails(object[] rows)
		{
			ArrayList ary = new ArrayList();
			foreach (object o in rows)
			{
				UltraGridRow row = o as UltraGridRow;
				Email email = RowToEmail(row);
				if (Util.IsRowThere(email))
					ary.Add(email);
			}
			return ary.ToArray(typeof(Email)) as Email[];
		}

		/// <summary>
		/// Linear scan of the top-level grid rows, comparing the underlying DataRow by reference.
		/// Rows marked deleted are skipped.
		/// </summary>
		internal UltraGridRow EmailToRow(Email email)
		{
			if (!Util.IsRowThere(email))
				return null;

			foreach (UltraGridRow row in grid.Rows)
				if (!row.IsDeleted && (email == ((DataRowView)row.ListObject).Row))
					return row;

			return null;
		}

		/// <summary>
		/// Uses the grid element the mouse last entered. For a right-click this is the row under
		/// the pointer, which is how the context menu finds its target.
		/// </summary>
		public UltraGridRow LastRowEntered()
		{
			Infragistics.Win.UIElement lastElement = grid.DisplayLayout.UIElement.LastElementEntered;
			if (lastElement == null)
				return null;

			UltraGridRow row = lastElement.GetContext(typeof(UltraGridRow)) as UltraGridRow;
			return row;
		}

		/// <summary>
		/// The selected and active row both take the focused highlight while the grid has focus and
		/// the grey one otherwise. The focus handlers and the layout setup call this.
		/// </summary>
		private void SetFocusedAppearance()
		{
			grid.DisplayLayout.Override.SelectedRowAppearance = grid.Focused ? grid.DisplayLayout.Appearances["FocusedSelectedRow"] : grid.DisplayLayout.Appearances["UnfocusedSelectedRow"];
			grid.DisplayLayout.Override.ActiveRowAppearance   = grid.Focused ? grid.DisplayLayout.Appearances["FocusedSelectedRow"] : grid.DisplayLayout.Appearances["UnfocusedSelectedRow"];
		}

		/// <summary>
		/// Reshapes the bound table into a two-line card per email. All bound columns are hidden
		/// first and only the chosen ones are shown again.
		/// </summary>
		private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
		{
			band = grid.DisplayLayout.Bands[0];

			// Creates the unbound "Received" column early; the hide-all loop below hides it, and
			// it is shown again further down.
			GetOrCreateColumn("Received");

			grid.CreationFilter              = new EmailGridCreationFilter();
			grid.DisplayLayout.ViewStyleBand = ViewStyleBand.Horizontal;
			band.UseRowLayout                = true;
			band.ColHeadersVisible           = false;

			grid.DisplayLayout.ScrollStyle   = ScrollStyle.Immediate;
			grid.DisplayLayout.ScrollBounds  = ScrollBounds.ScrollToFill;
			grid.DisplayLayout.ScrollBarLook.ShowMinMaxButtons         = DefaultableBoolean.True;

			grid.DisplayLayout.Override.CellClickAction                = CellClickAction.RowSelect;
			grid.DisplayLayout.Override.BorderStyleCell                = UIElementBorderStyle.None;
			grid.DisplayLayout.Override.BorderStyleRow                 = UIElementBorderStyle.Solid;
			grid.DisplayLayout.Override.RowAppearance.BorderColor = Color.FromArgb(234, 233, 225);
			grid.DisplayLayout.Override.CellPadding                    = 2;
			grid.DisplayLayout.Override.AllowColMoving                 = AllowColMoving.NotAllowed;
			grid.DisplayLayout.Override.AllowColSizing                 = AllowColSizing.None;
			grid.DisplayLayout.Override.AllowColSwapping               = AllowColSwapping.NotAllowed;
			grid.DisplayLayout.Override.AllowRowLayoutCellSizing       = RowLayoutSizing.None;
			grid.DisplayLayout.Override.SelectTypeRow                  = SelectType.SingleAutoDrag;
			grid.DisplayLayout.Override.TipStyleCell                   = TipStyle.Hide;

			grid.AllowDrop = true;

			foreach (UltraGridColumn col in band.Columns)
				col.Hidden = true;

			UltraGridColumn column;
			int visiblePosition = 0;

			// Row layout grid, in cells. Read icon at (0,0) 2x2, sender at (2,0), recipients at
			// (4,0), received at (6,0), all 2x2 on the first line. Flag at (8,0) spans 2x4, both
			// lines. Subject at (2,2) spans 6 wide under sender through received.
			column         = band.Columns[App.SyncController.Emails.ReadColumn.ColumnName];
			column.Hidden  = false;
			column.Header.VisiblePosition = visiblePosition++;
			column.RowLayoutColumnInfo.OriginX         = 0;
			column.RowLayoutColumnInfo.OriginY         = 0;
			column.RowLayoutColumnInfo.SpanX           = 2;
			column.RowLayoutColumnInfo.SpanY           = 2;
			// Width 22 with WeightX 0, so auto-fit never widens the read icon column.
			SetColumnToButton(column, null, 22);

			column                                     = band.Columns[App.SyncController.Emails.SenderNameColumn.ColumnName];
			column.Hidden                              = false;
			column.Header.VisiblePosition = visiblePosition++;
			column.RowLayoutColumnInfo.OriginX         = 2;
			column.RowLayoutColumnInfo.OriginY         = 0;
			column.RowLayoutColumnInfo.SpanX           = 2;
			column.RowLayoutColumnInfo.SpanY           = 2;
			column.RowLayoutColumnInfo.WeightX         = 1;

			column                                     = band.Columns[App.SyncController.Emails.RecipientsNamesColumn.ColumnName];
			// Starts hidden; SetColumnsForFolder swaps it with the sender column for a sent-mail
			// folder.
			column.Hidden                              = true;
			column.Header.VisiblePosition = visiblePosition++;
			column.RowLayoutColumnInfo.OriginX         = 4;
			column.RowLayoutColumnInfo.OriginY         = 0;
			column.RowLayoutColumnInfo.SpanX           = 2;
			column.RowLayoutColumnInfo.SpanY           = 2;
			column.RowLayoutColumnInfo.WeightX         = 1;

			column                                     = GetOrCreateColumn("Received");
			column.Hidden                              = false;
			column.Header.VisiblePosition = visiblePosition++;
			column.RowLayoutColumnInfo.OriginX         = 6;
			column.RowLayoutColumnInfo.OriginY         = 0;
			column.RowLayoutColumnInfo.SpanX           = 2;
			column.RowLayoutColumnInfo.SpanY           = 2;
			// With ResizeAllColumns, spare width is shared by WeightX. Sender and subject take
			// weight 1 and the date takes 0.1, so the date stays narrow.
			column.RowLayoutColumnInfo.WeightX         = 0.1f;
			column.CellAppearance.TextHAlign           = HAlign.Right;

			column                                     = GetOrCreateColumn("Flag");
			column.Hidden                              = false;
			column.Header.VisiblePosition = visiblePosition++;
			column.RowLayoutColumnInfo.OriginX         = 8;
			column.RowLayoutColumnInfo.OriginY         = 0;
			column.RowLayoutColumnInfo.SpanX           = 2;
			column.RowLayoutColumnInfo.SpanY           = 4;
			// This weight is overwritten to 0 by SetColumnToButton just below, because its size of
			// 18 is positive.
			column.RowLayoutColumnInfo.WeightX         = 1;
			SetColumnToButton(column, grid.DisplayLayout.Appearances["FlagColumn"], 18);

			column                                     = band.Columns[App.SyncController.Emails.SubjectColumn.ColumnName];
			column.Hidden                              = false;
			column.Header.VisiblePosition = visiblePosition++;
			column.RowLayoutColumnInfo.OriginX         = 2;
			column.RowLayoutColumnInfo.OriginY         = 2;
			column.RowLayoutColumnInfo.SpanX           = 6;
			column.RowLayoutColumnInfo.SpanY           = 2;
			column.RowLayoutColumnInfo.WeightX         = 1;

			grid.DisplayLayout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;
			SetFocusedAppearance();
			// Pre-selecting the first row can throw during layout, so a failure is only traced and
			// layout continues.
			try
			{
				if (grid.Rows.Count > 0)
					grid.Rows[0].Selected = true;
			}
			catch (Exception ex)
			{
				System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceError, String.Format("Error in final step of EmailCtl.grid_InitializeLayout: {0}", ex.Message), "ERROR");
			}
		}

		/// <summary>
		/// Convenience method to change a column cell into a button, optionally with image specified by a specified appearance,
		/// and optionally setting and freezing the column cell width to a specified number of pixels
		/// </summary>
		/// <param name="col">The column that should contain a button</param>
		/// <param name="app">If not null, specifies the button image, etc.
		/// Typically, you'll want your <code>Appearance</code> variables placed in <paramref>band.Appearances</paramref>.</param>
		/// <param name="cellSize">If &gt;0, the column is frozen to that width</param>
		private void SetColumnToButton(UltraGridColumn col, Infragistics.Win.Appearance app, int cellSize)
		{
			// Transparent alphas let the cell look like an icon rather than a raised button.
			col.Style = Infragistics.Win.UltraWinGrid.ColumnStyle.Button;
			col.ButtonDisplayStyle = Infragistics.Win.UltraWinGrid.ButtonDisplayStyle.Always;
			col.CellButtonAppearance.ThemedElementAlpha = Alpha.Transparent;
			col.CellButtonAppearance.BorderAlpha = Alpha.Transparent;
			col.CellButtonAppearance.ForegroundAlpha = Alpha.Transparent;
			col.CellButtonAppearance.BackColorAlpha = Alpha.Transparent;
			if (cellSize > 0)
			{
				col.Width = cellSize;
				col.RowLayoutColumnInfo.WeightX = 0;
			}
			// Assigning app replaces the button appearance object, so the alpha settings above are
			// dropped. The alignments below are then written onto the shared appearance passed in.
			if (app != null)
				col.CellButtonAppearance = app;

			col.CellButtonAppearance.ImageHAlign = HAlign.Center;
			col.CellButtonAppearance.ImageVAlign = VAlign.Middle;
			col.CellAppearance.TextHAlign        = HAlign.Center;
			col.CellAppearance.ImageHAlign       = HAlign.Center;
			col.CellAppearance.ImageVAlign       = VAlign.Middle;
		}

		/// <summary>
		/// Returns the band column with that key, or appends a new unbound column at the end;
		/// repeated calls return the same column.
		/// </summary>
		private UltraGridColumn GetOrCreateColumn(string columnName)
		{
			UltraGridColumn column;

			if (this.band.Columns.Exists(columnName))
				column = this.band.Columns[columnName];
			else
				column = this.band.Columns.Insert(band.Columns.Count, columnName);

			return column;
		}

		/// <summary>
		/// Runs per row on bind and refresh and styles cells from the email's read state. Unread
		/// rows get bold contact and date text, black subjects and the unopened icon.
		/// </summary>
		private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
		{
			Email email = RowToEmail(e.Row);
			if (email == null)
				return;

			e.Row.Cells[App.SyncController.Emails.ReadColumn.ColumnName].ButtonAppearance = email.Read ? this.grid.DisplayLayout.Appearances["ReadMail"] : this.grid.DisplayLayout.Appearances["UnreadMail"];
			e.Row.Cells[App.SyncController.Emails.SenderNameColumn.ColumnName].Appearance = email.Read ? this.grid.DisplayLayout.Appearances["ContactRead"] : this.grid.DisplayLayout.Appearances["ContactUnRead"];
			e.Row.Cells[App.SyncController.Emails.RecipientsNamesColumn.ColumnName].Appearance = email.Read ? this.grid.DisplayLayout.Appearances["ContactRead"] : this.grid.DisplayLayout.Appearances["ContactUnRead"];

			// Fills the unbound "Received" column from the real time column. A non-DateTime value,
			// such as DBNull, gives an empty string and leaves the cell's appearance unset.
			object time = e.Row.Cells[App.SyncController.Emails.ReceivedTimeColumn.ColumnName].Value;
			if (time is DateTime)
			{
				e.Row.Cells["Received"].Value = Date.ToOutlookTimeOrDate((DateTime)time);
				e.Row.Cells["Received"].Appearance = email.Read ? this.grid.DisplayLayout.Appearances["ContactRead"] : this.grid.DisplayLayout.Appearances["ContactUnRead"];
			}
			else
				e.Row.Cells["Received"].Value = "";

			e.Row.Cells[App.SyncController.Emails.SubjectColumn.ColumnName].Appearance = email.Read ? this.grid.DisplayLayout.Appearances["SubjectRead"] : this.grid.DisplayLayout.Appearances["SubjectUnRead"];

			// A completed follow-up overrides the color. Otherwise the key is "Flag" plus the
			// color name, such as "FlagBlue".
			UltraGridCell flagCell = e.Row.Cells["Flag"];
			if (email.FollowupFlag == FollowupFlag.Completed)
				flagCell.ButtonAppearance = this.grid.DisplayLayout.Appearances["FlagCompleted"];
			else
				flagCell.ButtonAppearance = this.grid.DisplayLayout.Appearances["Flag" + email.FlagColor.ToString()];
		}

		private void SetColumnsForFolder()
		{
			// Only a MAPI sent-mail folder swaps the sender column for recipients.
			bool sent = (App.SyncController.SyncSet == SyncSet.MAPI) && (Folder != null) && (Folder.SpecialFolder == SpecialFolder.SentMail);
			band.Columns[App.SyncController.Emails.RecipientsNamesColumn.ColumnName].Hidden = !sent;
			band.Columns[App.SyncController.Emails.SenderNameColumn.ColumnName].Hidden     =  sent;

			// If the sort button for the now-hidden column is checked, the sort moves to the
			// visible counterpart. For example, opening sent mail while sorted by sender switches
			// the sort to recipients.
			if (sent)
			{
				if (((StateButtonTool)toolbarsManager.Tools[App.SyncController.Emails.SenderNameColumn.ColumnName]).Checked)
					SortBy(App.SyncController.Emails.RecipientsNamesColumn);
			}
			else
			{
				if (((StateButtonTool)toolbarsManager.Tools[App.SyncController.Emails.RecipientsNamesColumn.ColumnName]).Checked)
					SortBy(App.SyncController.Emails.SenderNameColumn);
			}
		}

		/// <summary>
		/// Date, attachments and importance sort descending so the newest or most important come
		/// first. Flag color sorts by color, then follow-up flag, then received time, all
		/// descending. Anything else sorts ascending by its name.
		/// </summary>
		private void SortBy(DataColumn col)
		{
			string sort;

			if ((col == App.SyncController.Emails.ReceivedTimeColumn) ||
				(col == App.SyncController.Emails.HasAttachmentsColumn) ||
				(col == App.SyncController.Emails.ImportanceColumn))
				sort = col.ColumnName + " DESC";
			else if (col == App.SyncController.Emails.FlagColorColumn)
				sort = App.SyncController.Emails.FlagColorColumn.ColumnName + " DESC, " + App.SyncController.Emails.FollowupFlagColumn.ColumnName + " DESC, " + App.SyncController.Emails.ReceivedTimeColumn.ColumnName + " DESC";
			else
				sort = col.ColumnName;

			view.Sort = sort;

			// Requires a StateButtonTool keyed by the column's name. Checking it also unchecks the
			// others in the option set, and the menu caption becomes, for example, "Arranged by:
			// Date".
			StateButtonTool sbt = toolbarsManager.Tools[col.ColumnName] as StateButtonTool;
			sbt.Checked = true;
			((PopupMenuTool)toolbarsManager.Tools["Arrange By"]).SharedProps.Caption = "Arranged by: " + sbt.SharedProps.Caption;
		}

		private void OpenEmail(Email email)
		{
			// Each action helper does nothing when the email lacks the matching SupportedFeatures
			// bit.
			if ((email.SupportedFeatures & SupportedFeatures.Open) != 0)
				email.Open(this);
		}

		private void ReplyToEmail(Email email, bool replyAll)
		{
		}

		private void ForwardEmail(Email email)
		{
		}

		private void MarkEmailRead(Email email)
		{
			if ((email.SupportedFeatures & SupportedFeatures.SetRead) != 0)
				email.Read = true;
		}

		private void MarkEmailUnread(Email email)
		{
			if ((email.SupportedFeatures & SupportedFeatures.SetUnRead) != 0)
				email.Read = false;
		}

		/// <summary>
		/// Checks that the email still exists, telling the user and returning false if not.
		/// Otherwise it deletes with moveToDeleted set to true. Callers stop their loops on a false
		/// result, so one missing email stops the remaining deletes.
		/// </summary>
		private bool DeleteEmail(Email email)
		{
			if (!Util.IsRowThere(email))
			{
				string message = "Cannot delete this email; perhaps it has already been deleted in your email software?";
				MessageBox.Show(this, message, "Delete Email", MessageBoxButtons.OK, MessageBoxIcon.Information);
				System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceError, "DeleteEmail(Email email = null or deleted): " + message, "WARNING");
				return false;
			}

			try
			{
				if ((email.SupportedFeatures & SupportedFeatures.Delete) != 0)
					return DeleteEmail(email, true);
				else
					return false;
			}
			catch (Exception ex)
			{
				System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceError, "Error deleting an e-mail message: " + ex.Message, "EXCEPTION");
				return false;
			}
		}

		/// <summary>
		/// Checks again for an existing row. Exceptions from Email.Delete are traced and turned
		/// into false.
		/// </summary>
		private bool DeleteEmail(Email email, bool moveToDeleted)
		{
			if (!Util.IsRowThere(email))
			{
				string message = "Cannot delete this email; perhaps it has already been deleted in your email software?";
				MessageBox.Show(this, message, "Delete Email", MessageBoxButtons.OK, MessageBoxIcon.Information);
				System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceError, "DeleteEmail(Email email = null or deleted): " + message, "WARNING");
				return false;
			}

			try
			{
				if ((email.SupportedFeatures & SupportedFeatures.Delete) != 0)
					email.Delete(this, moveToDeleted);
				return true;
			}
			catch (Exception ex)
			{
				System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceError, "Error deleting an e-mail message: " + ex.Message, "EXCEPTION");
				return false;
			}
		}

		/// <summary>
		/// Creates an activity from the email, adds it, attaches a note containing the email, and
		/// opens it in the main window.
		/// </summary>
		private void TurnEmailIntoActivity(Email email)
		{
			Controller.InheritedActivity activity = App.Controller.Activities.NewActivity(email);
			activity.okToAdd = true;
			App.Controller.Activities.AddActivity(activity, true);
			activity.CreateAttachedNote(new Email[] { email });

			App.MainForm.ShowActivity(activity);
		}

		private void MoveEmailToFolder(Email email)
		{
		}

		/// <summary>
		/// The preference is checked first. No or Ask hands a "mailto:" URI to the system handler.
		/// Otherwise SMAPI uses the session's own compose, and MAPI asks the user before falling
		/// back to "mailto:".
		/// </summary>
		private void CreateNewEmailDialog()
		{
			if ((App.SyncController.SyncSet == SyncSet.SMAPI) && ((App.SyncController.Session.SupportedFeatures & SupportedFeatures.NewMail) == 0))
				return;

			try
			{
				if ((App.Preferences.UseEmailClient == UseEmail.No) || (App.Preferences.UseEmailClient == UseEmail.Ask))
				{
					Util.StartProcess("mailto:", "Could not create a new message.", "New Mail");
				}
				else if (App.SyncController.SyncSet == SyncSet.SMAPI)
				{
					App.SyncController.Session.NewEmail(App.MainForm);
				}
				else if (App.SyncController.SyncSet == SyncSet.MAPI)
				{
					string message = "Create a new email using your default email software?\r\n(Currently, the Accomplice email integration can only create new emails in Outlook\r\nif Outlook is your default email software.)";
					if (DialogResult.OK == Settings.AskUser("NewEmailUsesDefaultWhenEmailsUsesOutlook", message, "Create New Email",
						MessageBoxButtons.OKCancel, MessageBoxIcon.Question))
						Util.StartProcess("mailto:", "Could not create a new message.", "New Mail");
				}
			}
			catch (Exception ex)
			{
				string message = String.Format("Could not create a new email: {0}", ex.Message);
				System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceError, "CreateNewEmailDialog: " + message, "ERROR");
				MessageBox.Show(this, message, "Create New Email", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
			catch
			{
				string message = "Could not create a new email (unspecified error)";
				System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceError, "CreateNewEmailDialog: " + message, "ERROR");
				MessageBox.Show(this, message, "Create New Email", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		/// <summary>
		/// The target email comes from the row stored in the context menu's Tag by
		/// SetContextMenuToRow. For toolbar tools it may be a stale row or null, so each case
		/// checks it first.
		/// </summary>
		private void toolbarsManager_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
		{
			UltraGridRow row = toolbarsManager.Tools["EmailContextMenu"].Tag as UltraGridRow;
			Email email = RowToEmail(row);

			switch(e.Tool.Key)
			{
				case "Open":
					if (!CheckEmailThere(email, "Could not open this email - it may have been deleted or moved"))
						break;
					OpenEmail(email);
					break;
				
				case "Reply":
					if (!CheckEmailThere(email, "Could not reply to this email - it may have been deleted or moved"))
						break;
					ReplyToEmail(email, true);
					break;
				
				case "Reply to All":
					if (!CheckEmailThere(email, "Could not reply to this email - it may have been deleted or moved"))
						break;
					ReplyToEmail(email, false);
					break;
				
				case "Forward":
					if (!CheckEmailThere(email, "Could not forward this email - it may have been deleted or moved"))
						break;
					ForwardEmail(email);
					break;
				
				// Marks the context email and every selected row. Missing ones are collected into
				// a single warning at the end rather than one per email.
				case "Mark as Read":
					bool brokenRefs = false;
					if (CheckEmailThere(email, ""))
						MarkEmailRead(email);
					else
						brokenRefs = true;
					foreach (UltraGridRow row2 in this.grid.Selected.Rows)
					{
						Email sel = RowToEmail(row2);
						if (CheckEmailThere(sel, ""))
							MarkEmailRead(sel);
						else
							brokenRefs = true;
					}
					// Passing null relies on Util.IsRowThere rejecting null, so the message is
					// shown.
					if (brokenRefs)
						CheckEmailThere(null, "Could not mark one or more emails as read - they may have been deleted or moved");
					break;

				case "Mark as Unread":
					brokenRefs = false;
					if (CheckEmailThere(email, ""))
						MarkEmailUnread(email);
					else
						brokenRefs = true;
					foreach (UltraGridRow row2 in this.grid.Selected.Rows)
					{
						Email sel = RowToEmail(row2);
						if (CheckEmailThere(sel, ""))
							MarkEmailUnread(sel);
						else
							brokenRefs = true;
					}
					if (brokenRefs)
						CheckEmailThere(null, "Could not mark one or more emails as unread - they may have been deleted or moved");
					break;

				case "Delete":
					DeleteEmail(email);
					// After the context email, deletes each selected row and stops at the first
					// failure.
					foreach (UltraGridRow row2 in this.grid.Selected.Rows)
					{
						if (!DeleteEmail(RowToEmail(row2)))
							break;
					}
					break;
				
				case "Move to Folder...":
					if (!CheckEmailThere(email, "Could not move this email - it may have been deleted or moved"))
						break;
					MoveEmailToFolder(email);
					break;

				case "Turn into an activity":
					if (!CheckEmailThere(email, "Could not turn this email into an Accomplice activity - it may have been deleted or moved"))
						break;
					TurnEmailIntoActivity(email);
					break;

				case "Refresh":
					if (App.SyncController.SyncSet != SyncSet.SMAPI)
						break;
					// Starts an asynchronous refresh of the table; failures to start are ignored,
					// and EndRefresh completes the call.
					try
					{
						App.SyncController.Emails.BeginRefresh(new AsyncCallback(EndRefresh), null);
					}
					catch {}
					break;

				case "NewEmail":
					CreateNewEmailDialog();
					break;
			}

			// Arrange By items are keyed by column names, so the clicked key picks the table
			// column to sort by.
			if (e.Tool.OwningMenu != null && e.Tool.OwningMenu.Key == "Arrange By")
			{
				SortBy(App.SyncController.Emails.Columns[e.Tool.Key]);
			}
		}

		/// <summary>
		/// Returns false for a missing email, and shows the message only when it is non-empty.
		/// </summary>
		private bool CheckEmailThere(Email email, string message)
		{
			if (!Util.IsRowThere(email))
			{
				if (message != "")
					MessageBox.Show(this, message, "Email Could Not Be Found", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}
			return true;
		}

		private void EndRefresh(IAsyncResult ar)
		{
			App.SyncController.Emails.EndRefresh(ar);
		}

		/// <summary>
		/// The context menu opens only when the right-click landed on a data row. Group-by rows and
		/// empty space cancel it.
		/// </summary>
		private void toolbarsManager_BeforeToolDropdown(object sender, Infragistics.Win.UltraWinToolbars.BeforeToolDropdownEventArgs e)
		{
			// could this be an EmailContextMenu dropdown?
			if (e.Tool.Key == "EmailContextMenu")
			{
				UltraGridRow row = LastRowEntered();
				if (row != null && row.IsDataRow)
				{
					// the user right-clicked on a row; hence, this is a context menu
					SetContextMenuToRow(row);
					// continue normally...
				}
				else
				{
					// this is not an "EmailContextMenu" event... do not show the popup tool then!
					e.Cancel = true;
				}
			}
		}

		/// <summary>
		/// When the folder popup opens, the browser re-sorts and highlights the table's current
		/// folder.
		/// </summary>
		private void toolbarsManager_AfterToolDropdown(object sender, ToolDropdownEventArgs e)
		{
			if (e.Tool.Key == folderTool.Key)
			{
				// mark current folder
				this.foldersBrowser.RefreshSort();
				this.foldersBrowser.SelectFolder(App.SyncController.Emails.Folder);
			}
		}

		/// <summary>
		/// Leaves edit mode and makes the clicked row the only target, then stores it in the menu's
		/// Tag for ToolClick. Each item is shown only when the email supports it. Read and Unread
		/// are exclusive on the email's current state.
		/// </summary>
		private void SetContextMenuToRow(UltraGridRow row)
		{
			this.grid.PerformAction(UltraGridAction.ExitEditMode);
			this.grid.Selected.Rows.Clear();
			row.Activate();

			Email email = RowToEmail(row);

			PopupMenuTool tool = this.toolbarsManager.Tools["EmailContextMenu"] as PopupMenuTool;
			tool.Tag = row;
			this.toolbarsManager.Tools["Open"             ].SharedProps.Visible = (email.SupportedFeatures & SupportedFeatures.Open) != 0;
			this.toolbarsManager.Tools["Reply"            ].SharedProps.Visible = (email.SupportedFeatures & SupportedFeatures.Reply) != 0;
			this.toolbarsManager.Tools["Reply to All"     ].SharedProps.Visible = (email.SupportedFeatures & SupportedFeatures.Reply) != 0;
			this.toolbarsManager.Tools["Forward"          ].SharedProps.Visible = (email.SupportedFeatures & SupportedFeatures.Forward) != 0;
			this.toolbarsManager.Tools["Mark as Read"     ].SharedProps.Visible = (!email.Read) && ((email.SupportedFeatures & SupportedFeatures.SetRead) != 0);
			this.toolbarsManager.Tools["Mark as Unread"   ].SharedProps.Visible = (email.Read) && ((email.SupportedFeatures & SupportedFeatures.SetUnRead) != 0);
			this.toolbarsManager.Tools["Delete"           ].SharedProps.Visible = (email.SupportedFeatures & SupportedFeatures.Delete) != 0;
			this.toolbarsManager.Tools["Move to Folder..."].SharedProps.Visible = (email.SupportedFeatures & SupportedFeatures.MoveToFolder) != 0;
		}

		/// <summary>
		/// Skips design time. If the control has no form yet, it waits for ParentChanged to hook
		/// the form's Closing.
		/// </summary>
		public void Subscribe()
		{
			if (DesignMode || Settings.InDesignMode)
				return;

			Form parentForm = FindForm();
			if (parentForm != null)
				parentForm.Closing += new CancelEventHandler(parentForm_Closing);
			else
				this.ParentChanged += new EventHandler(EmailCtl_ParentChanged);

			App.SyncController.Emails.EmailChanged += new SyncSchemaTDS.EmailChangeEventHandler(Emails_EmailChanged);
		}

		private void EmailCtl_ParentChanged(object sender, EventArgs e)
		{
			Form parentForm = FindForm();
			if (parentForm != null)
				parentForm.Closing += new CancelEventHandler(parentForm_Closing);
		}

		/// <summary>
		/// With no form passed, this removes only the EmailChanged handler.
		/// </summary>
		public void Unsubscribe()
		{
			Unsubscribe(null);
		}

		private void Unsubscribe(Form parentForm)
		{
			// A new delegate for the same target and method equals the one added, so removal
			// works.
			App.SyncController.Emails.EmailChanged -= new Solnotec.SyncSchemaTDS.EmailChangeEventHandler(Emails_EmailChanged);
			if (parentForm != null)
				parentForm.Closing -= new CancelEventHandler(parentForm_Closing);
		}

		private void parentForm_Closing(object sender, CancelEventArgs e)
		{
			Unsubscribe((Form)sender);
		}

		/// <summary>
		/// New rows scroll the grid to the top, but only for the first row scroll region and not
		/// while a folder switch is pending. BeginInvoke defers the scroll until the current
		/// message has been handled.
		/// </summary>
		private void Emails_EmailChanged(object sender, SyncSchemaTDS.EmailChangeEvent e)
		{
			if (e.Action == System.Data.DataRowAction.Add)
			{
				if (suspendGridAutoScroll)
					return;

				if (grid.ActiveRowScrollRegion.Index == 0)
					BeginInvoke(new TrivialDelegate(ScrollToTop));
			}
		}

		void ScrollToTop()
		{
			try
			{
				grid.PerformAction(UltraGridAction.FirstRowInGrid);
			}
			catch
			{
			}
		}

		private bool suspendGridAutoScroll = true;
		/// <summary>
		/// While a mouse button is held over a row that is not in the visible set, the scroll is
		/// cancelled so a drag or click does not jump the view.
		/// </summary>
		private void grid_BeforeRowRegionScroll(object sender, BeforeRowRegionScrollEventArgs e)
		{
			Point mouse   = this.grid.PointToClient(Control.MousePosition);
			UltraGridRow row = this.PointToRow(mouse);

			bool mouseDown = (Control.MouseButtons & (MouseButtons.Left | MouseButtons.Right)) != 0;

			// if the mouse is over a row that is NOT currently visible, cancel the scroll so the user stays where he is
			if ((row != null) && !this.grid.ActiveRowScrollRegion.VisibleRows.Contains(row))
				if (mouseDown)
					e.Cancel = true;
		}

		private void grid_LostFocus(object sender, EventArgs e)
		{
			SetFocusedAppearance();
		}

		private void grid_GotFocus(object sender, EventArgs e)
		{
			SetFocusedAppearance();
		}

		private void grid_DoubleClickRow(object sender, DoubleClickRowEventArgs e)
		{
			Email email = RowToEmail(e.Row);
			if (email == null)
				return;

			if ((email.SupportedFeatures & SupportedFeatures.Open) != 0)
				OpenEmail(email);
			else
				Settings.AskUser(this, "OpenEmailNotSupported", String.Format("Opening an email with {0} is not supported.", App.Preferences.CurrentEmailClient), "Error");
		}

		/// <summary>
		/// Converts the rows to emails before any deletion. It deletes them one by one, stopping at
		/// the first failure, and always cancels the grid's own deletion.
		/// </summary>
		private void grid_BeforeRowsDeleted(object sender, BeforeRowsDeletedEventArgs e)
		{
			ArrayList rows = new ArrayList();
			foreach (UltraGridRow row in e.Rows)
				rows.Add(RowToEmail(row));

			foreach (Email email in rows)
				if (!DeleteEmail(email))
					break;

			e.Cancel = true;
		}

		/// <summary>
		/// Closes the popup, then suspends the view and grid and shows a wait cursor before
		/// changing the folder id. Emails_TableFilled undoes each of these, so every folder change
		/// must be followed by a TableFilled event.
		/// </summary>
		private void foldersBrowser_FolderSelected(object sender, EmailFoldersBrowser.FolderSelectedEventArgs args)
		{
			((PopupToolBase)folderTool).ClosePopup();
			if (App.SyncController.SyncSet == SyncSet.MAPI)
			{
				App.MainForm.Cursor = Cursors.WaitCursor;
				suspendGridAutoScroll = true;
				grid.SuspendRowSynchronization();
				view.BeginInit();
				((MapiEmails)App.SyncController.Emails).FolderEid = args.Folder.EntryId;
			}
		}

		/// <summary>
		/// Ends the suspension started in foldersBrowser_FolderSelected, then updates the caption
		/// and columns for the new folder and notifies FolderNameChanged listeners.
		/// </summary>
		private void Emails_TableFilled(object sender, TableFilledEventArgs eventArgs)
		{
			view.EndInit();
			grid.ResumeRowSynchronization();
			suspendGridAutoScroll = false;

			App.MainForm.Cursor = Cursors.Default;
			folderTool.SharedProps.Caption = App.SyncController.Emails.FolderName;
			SetColumnsForFolder();

			if (FolderNameChanged != null)
				FolderNameChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// Only a left-button drag starts drag and drop. The data is an Email array of the selected
		/// rows that still exist.
		/// </summary>
		private void grid_SelectionDrag(object sender, CancelEventArgs e)
		{
			if (Control.MouseButtons != MouseButtons.Left)
			{
				e.Cancel = true;
				return;
			}

			Email[] emails = RowsToEmails(this.grid.Selected.Rows.All);
			DoDragDrop(emails, DragDropEffects.Move | DragDropEffects.Copy | DragDropEffects.Scroll);
		}
	}
}
