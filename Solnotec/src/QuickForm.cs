/*
 * Runs a borderless, always-on-top bar at the top of the screen where the user types an activity
 * name, sets optional details and drags in e-mails, files, URLs or text, then creates the activity
 * through App.Controller. Five WinForms timers drive it: a hover delay before expanding, a 50 ms
 * poll while expanded, a one-shot collapse delay, a 7 ms slide-up animation, and a drag-hover
 * delay that presses a button. The isExpanded and allowCollapse flags are shared by these timers,
 * the popup Opening and Closed handlers and the focus helper. QuickForm_Load must run first,
 * because it wires the timer ticks and control events, sizes the bar and collapses it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Infragistics.Win.UltraWinToolTip;
using Infragistics.Win;

namespace Solnotec
{
	/// <summary>
	/// Bar that hangs from the top screen edge. Only its bottom strip is on screen: expandedHeight
	/// pixels when expanded, collapsedHeight when collapsed. The rest sits above the screen at a
	/// negative Y.
	/// </summary>
	public class QuickForm : System.Windows.Forms.Form
	{
		
		#region constants

		/// <summary>
		/// The Win32 window-style bit for a thin-line border, cleared in CreateParams.
		/// </summary>
		const int WS_BORDER = 0x00800000;

		#endregion

		#region variables

		/// <summary>
		/// One-shot delay between the pointer or a drag reaching the bar and Expand. Its tick stops
		/// it before checking the pointer.
		/// </summary>
		System.Windows.Forms.Timer expandTimer;
		/// <summary>
		/// Started by Expand and stopped by Collapse, so it polls only while the bar is expanded.
		/// </summary>
		System.Windows.Forms.Timer inTimer;
		/// <summary>
		/// One-shot countdown that inTimer starts when the pointer leaves and stops when it
		/// returns.
		/// </summary>
		System.Windows.Forms.Timer collapseTimer;
		/// <summary>
		/// Moves the form up one animationStep per tick until it reaches the collapsed Y.
		/// </summary>
		System.Windows.Forms.Timer collapseAnimationTimer;
		/// <summary>
		/// False while a popup is open or after GrabFocusToDescription, so the bar stays down while
		/// the user works in it.
		/// </summary>
		bool allowCollapse = true;
		/// <summary>
		/// Starts true so that the Collapse call in Load runs the slide-up animation from the
		/// expanded position.
		/// </summary>
		bool isExpanded = true;
		/// <summary>
		/// Intervals are in milliseconds. Heights, margins and step are in pixels.
		/// </summary>
		int expandInterval = 300;
		int checkInInterval = 50;
		int collapseInterval = 300;
		int animationInterval = 7;
		int animationStep = 2;
		int collapsedHeight = 2;
		/// <summary>
		/// Form Y during the slide-up. AnimateCollapse sets it and only the animation tick changes
		/// it.
		/// </summary>
		int currentLocation;
		/// <summary>
		/// The form sits at X = leftMargin, and Load sets its width to the primary monitor width
		/// minus both margins. For example, a 1280 px wide monitor gives 1280 - 80 - 80 = 1120 px.
		/// </summary>
		int leftMargin = 80;
		int rightMargin = 80;
		/// <summary>
		/// Expand places the form at Y = expandedHeight - Height, so this many pixels show. The
		/// collapse animation also starts from this Y.
		/// </summary>
		int expandedHeight = 28;

		private Infragistics.Win.UltraWinEditors.UltraTextEditor txtDescription;
		private Infragistics.Win.Misc.UltraGroupBox grpAll;
		private Infragistics.Win.Misc.UltraDropDownButton btnDetails;
		private Infragistics.Win.Misc.UltraPopupControlContainer ppcDetails;
		MiniModeDetails miniModeDetails;
		private Infragistics.Win.Misc.UltraButton btnShowMain;
		private Infragistics.Win.Misc.UltraButton btnExit;
		private Infragistics.Win.Misc.UltraButton btnAdd;
		private Infragistics.Win.Misc.UltraLabel lblMessage;
		private Infragistics.Win.UltraWinToolTip.UltraToolTipManager toolTipManager;
		System.Windows.Forms.Timer dragButtonTimer;
		/// <summary>
		/// Milliseconds a drag must hover over a button before dragButtonTimer_Tick acts on it.
		/// </summary>
		int dragButtonInterval = 500;
		/// <summary>
		/// The button that the pending drag-hover timer will press.
		/// </summary>
		System.Windows.Forms.Control dragButtonToClick = null;
		private Infragistics.Win.Misc.UltraDropDownButton btnAttachments;
		MiniModeAttachments miniModeAttachments;
		private Infragistics.Win.Misc.UltraPopupControlContainer ppcAttachments;
		private Infragistics.Win.Misc.UltraLabel lblIntro;
		private System.Windows.Forms.Panel pnlMessage;
		private Infragistics.Win.Misc.UltraButton btnInfo;
		private System.ComponentModel.IContainer components;

		#endregion

		#region constructor

		/// <summary>
		/// The timers are added to components so Dispose releases them. Their Tick handlers are
		/// attached only in QuickForm_Load.
		/// </summary>
		public QuickForm()
		{
			InitializeComponent();

			expandTimer = new System.Windows.Forms.Timer(components);
			inTimer = new System.Windows.Forms.Timer(components);
			collapseTimer = new System.Windows.Forms.Timer(components);
			collapseAnimationTimer = new System.Windows.Forms.Timer(components);
			dragButtonTimer = new System.Windows.Forms.Timer(components);
			expandTimer.Interval = expandInterval;
			inTimer.Interval = checkInInterval;
			collapseTimer.Interval = collapseInterval;
			collapseAnimationTimer.Interval = animationInterval;
		}

		#endregion

		#region properties

		/// <summary>
		/// WinForms reads this when the window handle is created, so the changed style applies from
		/// handle creation onward.
		/// </summary>
		protected override CreateParams CreateParams 
		{
			get
			{
				CreateParams Params = base.CreateParams;
				// Clears the WS_BORDER bit from the window style that the base class returns.
				Params.Style = Params.Style & ~WS_BORDER;
				return Params;
			}
		}

		#endregion

		#region events

		/// <summary>
		/// Order matters here. Width is set before Collapse positions the bar. Collapse runs while
		/// isExpanded is still true, so the bar slides up from the expanded Y. ClearDescription
		/// runs before TextChanged is wired, so its own btnAdd.Enabled = false is what disables OK
		/// at startup.
		/// </summary>
		private void QuickForm_Load(object sender, System.EventArgs e)
		{
			// Bind events to timers
			expandTimer.Tick +=new EventHandler(expandTimer_Tick);
			inTimer.Tick +=new EventHandler(inTimer_Tick);
			collapseTimer.Tick +=new EventHandler(collapseTimer_Tick);
			collapseAnimationTimer.Tick +=new EventHandler(collapseAnimationTimer_Tick);

			// Init width
			this.Width = SystemInformation.PrimaryMonitorSize.Width - leftMargin - rightMargin;

			// Make it look like new
			ClearDescription();

			// Init details control
			miniModeDetails.Init(this);

			// Init attachments control
			miniModeAttachments.Init();

			// Get rid of message
			ShowMessage("");

			// Show collapsed
			Collapse();

			// Now shown
			this.Visible = true;
			// Keeps the bar above other windows, because only a thin strip of it shows.
			this.TopMost = true;

			// Bind to events
			this.btnInfo.Click += new EventHandler(this.btnInfo_Click);
			this.btnExit.Click +=new EventHandler(btnExit_Click);
			this.btnAdd.Click +=new EventHandler(btnAdd_Click);
			this.grpAll.Click +=new EventHandler(grpAll_Click);
			this.grpAll.MouseEnter +=new EventHandler(grpAll_MouseEnter);
			this.grpAll.DragEnter +=new DragEventHandler(grpAll_DragEnter);
			this.grpAll.DragOver +=new DragEventHandler(grpAll_DragOver);
			this.grpAll.DragDrop +=new DragEventHandler(grpAll_DragDrop);
			this.btnDetails.DragEnter +=new DragEventHandler(btnDetails_DragEnter);
			this.btnDetails.DragOver +=new DragEventHandler(btnDetails_DragOver);
			this.btnDetails.DragDrop +=new DragEventHandler(btnDetails_DragDrop);
			this.btnDetails.DragLeave +=new EventHandler(btnDetails_DragLeave);
			this.btnShowMain.Click += new EventHandler(btnShowMain_Click);
			this.btnShowMain.DragEnter += new DragEventHandler(btnShowMain_DragEnter);
			this.btnShowMain.DragOver += new DragEventHandler(btnShowMain_DragOver);
			this.btnShowMain.DragDrop += new DragEventHandler(btnShowMain_DragDrop);
			this.btnShowMain.DragLeave += new EventHandler(btnShowMain_DragLeave);
			// The drag-hover timer gets its 500 ms interval and its Tick handler here.
			this.dragButtonTimer = new System.Windows.Forms.Timer(this.components);
			this.dragButtonTimer.Interval = dragButtonInterval;
			this.dragButtonTimer.Tick += new EventHandler(dragButtonTimer_Tick);
			this.txtDescription.KeyDown +=new KeyEventHandler(txtDescription_KeyDown);
			this.txtDescription.TextChanged +=new EventHandler(txtDescription_TextChanged);
			this.txtDescription.DragOver +=new DragEventHandler(txtDescription_DragOver);
			this.txtDescription.DragDrop +=new DragEventHandler(txtDescription_DragDrop);
			this.lblMessage.Click +=new EventHandler(lblMessage_Click);
			this.lblMessage.DragOver +=new DragEventHandler(lblMessage_DragOver);
			this.lblMessage.DragDrop +=new DragEventHandler(lblMessage_DragDrop);
			this.miniModeAttachments.AttachmentsChanged +=new EventHandler(miniModeAttachments_AttachmentsChanged);
			this.miniModeAttachments.CloseRequested +=new EventHandler(miniModeAttachments_CloseRequested);
			this.btnAttachments.DragOver +=new DragEventHandler(btnAttachments_DragOver);
			this.btnAttachments.DragDrop +=new DragEventHandler(btnAttachments_DragDrop);
			this.ppcAttachments.Opening += new System.ComponentModel.CancelEventHandler(ppcAttachments_Opening);
			this.lblIntro.DragOver +=new DragEventHandler(lblIntro_DragOver);
			this.lblIntro.DragDrop +=new DragEventHandler(lblIntro_DragDrop);
		}

		#endregion

		#region overrides

		#endregion
		
		#region methods

		/// <summary>
		/// Designer-generated form initialization method
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			System.Resources.ResourceManager appResources = new System.Resources.ResourceManager(typeof(QuickForm));
			Infragistics.Win.UltraWinToolTip.UltraToolTipInfo ultraToolTipInfo30 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo("Describe the activity, then hit Enter to create it", Infragistics.Win.ToolTipImage.Default, null, Infragistics.Win.DefaultableBoolean.Default);
			Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolTip.UltraToolTipInfo ultraToolTipInfo24 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo("About this Accomplice Minibar...", Infragistics.Win.ToolTipImage.Default, null, Infragistics.Win.DefaultableBoolean.Default);
			Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolTip.UltraToolTipInfo ultraToolTipInfo18 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo("Go to this activity", Infragistics.Win.ToolTipImage.Default, null, Infragistics.Win.DefaultableBoolean.Default);
			Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolTip.UltraToolTipInfo ultraToolTipInfo20 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo("Drag & drop emails or files anywhere on the orange bar to attach them to the new" +
				" activity", Infragistics.Win.ToolTipImage.Default, null, Infragistics.Win.DefaultableBoolean.True);
			Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance22 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolTip.UltraToolTipInfo ultraToolTipInfo26 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo("Turn off this Accomplice Minibar...", Infragistics.Win.ToolTipImage.Default, null, Infragistics.Win.DefaultableBoolean.Default);
			Infragistics.Win.Appearance appearance23 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance19 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolTip.UltraToolTipInfo ultraToolTipInfo22 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo("Show the main Accomplice window", Infragistics.Win.ToolTipImage.Default, null, Infragistics.Win.DefaultableBoolean.Default);
			Infragistics.Win.Appearance appearance20 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance21 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolTip.UltraToolTipInfo ultraToolTipInfo21 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo("Create the activity. (You can also just hit Enter)", Infragistics.Win.ToolTipImage.Default, null, Infragistics.Win.DefaultableBoolean.Default);
			Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolTip.UltraToolTipInfo ultraToolTipInfo19 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo("Specify details (e.g. Importance) before creating the activity. (Optional)", Infragistics.Win.ToolTipImage.Default, null, Infragistics.Win.DefaultableBoolean.Default);
			this.lblIntro = new Infragistics.Win.Misc.UltraLabel();
			this.txtDescription = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			this.grpAll = new Infragistics.Win.Misc.UltraGroupBox();
			this.btnInfo = new Infragistics.Win.Misc.UltraButton();
			this.pnlMessage = new System.Windows.Forms.Panel();
			this.lblMessage = new Infragistics.Win.Misc.UltraLabel();
			this.miniModeAttachments = new Solnotec.MiniModeAttachments();
			this.btnAttachments = new Infragistics.Win.Misc.UltraDropDownButton();
			this.ppcAttachments = new Infragistics.Win.Misc.UltraPopupControlContainer(this.components);
			this.btnExit = new Infragistics.Win.Misc.UltraButton();
			this.btnShowMain = new Infragistics.Win.Misc.UltraButton();
			this.btnAdd = new Infragistics.Win.Misc.UltraButton();
			this.miniModeDetails = new Solnotec.MiniModeDetails();
			this.btnDetails = new Infragistics.Win.Misc.UltraDropDownButton();
			this.ppcDetails = new Infragistics.Win.Misc.UltraPopupControlContainer(this.components);
			this.toolTipManager = new Infragistics.Win.UltraWinToolTip.UltraToolTipManager(this.components);
			((System.ComponentModel.ISupportInitialize)(this.txtDescription)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.grpAll)).BeginInit();
			this.grpAll.SuspendLayout();
			this.pnlMessage.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblIntro
			// 
			this.lblIntro.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			appearance1.BackColorAlpha = Infragistics.Win.Alpha.Transparent;
			appearance1.Image = ((object)(appResources.GetObject("appearance1.Image")));
			appearance1.TextVAlignAsString = "Middle";
			this.lblIntro.Appearance = appearance1;
			this.lblIntro.BackColorInternal = System.Drawing.Color.Transparent;
			this.lblIntro.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.lblIntro.Location = new System.Drawing.Point(8, 12);
			this.lblIntro.Name = "lblIntro";
			this.lblIntro.Size = new System.Drawing.Size(104, 21);
			this.lblIntro.TabIndex = 0;
			this.lblIntro.Text = "  New Activity:";
			// 
			// txtDescription
			// 
			this.txtDescription.AllowDrop = true;
			this.txtDescription.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.txtDescription.Location = new System.Drawing.Point(100, 12);
			this.txtDescription.Name = "txtDescription";
			this.txtDescription.Size = new System.Drawing.Size(244, 21);
			this.txtDescription.TabIndex = 0;
			ultraToolTipInfo30.ToolTipText = "Describe the activity, then hit Enter to create it";
			this.toolTipManager.SetUltraToolTip(this.txtDescription, ultraToolTipInfo30);
			// 
			// grpAll
			// 
			this.grpAll.AllowDrop = true;
			appearance3.BackColor = System.Drawing.Color.Wheat;
			appearance3.BackColor2 = System.Drawing.Color.Orange;
			appearance3.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			this.grpAll.Appearance = appearance3;
			this.grpAll.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.Solid;
			this.grpAll.Controls.Add(this.btnInfo);
			this.grpAll.Controls.Add(this.pnlMessage);
			this.grpAll.Controls.Add(this.miniModeAttachments);
			this.grpAll.Controls.Add(this.btnAttachments);
			this.grpAll.Controls.Add(this.btnExit);
			this.grpAll.Controls.Add(this.btnShowMain);
			this.grpAll.Controls.Add(this.btnAdd);
			this.grpAll.Controls.Add(this.miniModeDetails);
			this.grpAll.Controls.Add(this.btnDetails);
			this.grpAll.Controls.Add(this.txtDescription);
			this.grpAll.Controls.Add(this.lblIntro);
			this.grpAll.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grpAll.Location = new System.Drawing.Point(0, 0);
			this.grpAll.Name = "grpAll";
			this.grpAll.Size = new System.Drawing.Size(918, 38);
			this.grpAll.TabIndex = 2;
			this.grpAll.ViewStyle = Infragistics.Win.Misc.GroupBoxViewStyle.Office2003;
			// 
			// btnInfo
			// 
			this.btnInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			appearance4.Image = ((object)(appResources.GetObject("appearance3.Image")));
			appearance4.ImageHAlign = Infragistics.Win.HAlign.Center;
			appearance4.ThemedElementAlpha = Infragistics.Win.Alpha.Transparent;
			this.btnInfo.Appearance = appearance4;
			this.btnInfo.BackColorInternal = System.Drawing.Color.Transparent;
			this.btnInfo.ButtonStyle = Infragistics.Win.UIElementButtonStyle.FlatBorderless;
			appearance2.AlphaLevel = ((short)(20));
			appearance2.ImageAlpha = Infragistics.Win.Alpha.UseAlphaLevel;
			this.btnInfo.HotTrackAppearance = appearance2;
			this.btnInfo.ImageSize = new System.Drawing.Size(19, 19);
			this.btnInfo.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnInfo.Location = new System.Drawing.Point(862, 9);
			this.btnInfo.Name = "btnInfo";
			this.btnInfo.Size = new System.Drawing.Size(28, 28);
			this.btnInfo.TabIndex = 6;
			ultraToolTipInfo24.ToolTipText = "About this Accomplice Minibar...";
			this.toolTipManager.SetUltraToolTip(this.btnInfo, ultraToolTipInfo24);
			this.btnInfo.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			// 
			// pnlMessage
			// 
			this.pnlMessage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.pnlMessage.BackColor = System.Drawing.Color.Transparent;
			this.pnlMessage.Controls.Add(this.lblMessage);
			this.pnlMessage.Location = new System.Drawing.Point(592, 16);
			this.pnlMessage.Name = "pnlMessage";
			this.pnlMessage.Size = new System.Drawing.Size(160, 16);
			this.pnlMessage.TabIndex = 10;
			// 
			// lblMessage
			// 
			appearance17.BackColorAlpha = Infragistics.Win.Alpha.Transparent;
			appearance17.ForeColor = System.Drawing.Color.MediumBlue;
			this.lblMessage.Appearance = appearance17;
			this.lblMessage.AutoSize = true;
			this.lblMessage.BackColorInternal = System.Drawing.Color.Transparent;
			appearance18.Cursor = System.Windows.Forms.Cursors.Hand;
			appearance18.FontData.UnderlineAsString = "True";
			this.lblMessage.HotTrackAppearance = appearance18;
			this.lblMessage.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.lblMessage.Location = new System.Drawing.Point(0, 2);
			this.lblMessage.Name = "lblMessage";
			this.lblMessage.Size = new System.Drawing.Size(63, 14);
			this.lblMessage.TabIndex = 4;
			this.lblMessage.Text = "<message>";
			ultraToolTipInfo18.ToolTipText = "Go to this activity";
			this.toolTipManager.SetUltraToolTip(this.lblMessage, ultraToolTipInfo18);
			this.lblMessage.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
			this.lblMessage.WrapText = false;
			// 
			// miniModeAttachments
			// 
			this.miniModeAttachments.BackColor = System.Drawing.Color.BlanchedAlmond;
			this.miniModeAttachments.ContentsBorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.RoundedSolid;
			this.miniModeAttachments.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.miniModeAttachments.Location = new System.Drawing.Point(150, 150);
			this.miniModeAttachments.Name = "miniModeAttachments";
			this.miniModeAttachments.Size = new System.Drawing.Size(450, 300);
			this.miniModeAttachments.TabIndex = 9;
			this.miniModeAttachments.Visible = false;
			// 
			// btnAttachments
			// 
			this.btnAttachments.AllowDrop = true;
			this.btnAttachments.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			appearance7.BackColor = System.Drawing.SystemColors.ControlLightLight;
			appearance7.Image = ((object)(appResources.GetObject("appearance7.Image")));
			this.btnAttachments.Appearance = appearance7;
			this.btnAttachments.BackColorInternal = System.Drawing.Color.Transparent;
			appearance8.BackColor = System.Drawing.Color.Transparent;
			this.btnAttachments.HotTrackAppearance = appearance8;
			this.btnAttachments.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnAttachments.Location = new System.Drawing.Point(464, 12);
			this.btnAttachments.Name = "btnAttachments";
			this.btnAttachments.PopupItemKey = "miniModeAttachments";
			this.btnAttachments.PopupItemProvider = this.ppcAttachments;
			this.btnAttachments.Size = new System.Drawing.Size(56, 22);
			this.btnAttachments.Style = Infragistics.Win.Misc.SplitButtonDisplayStyle.DropDownButtonOnRight;
			this.btnAttachments.TabIndex = 2;
			this.btnAttachments.Text = "0";
			ultraToolTipInfo20.Enabled = Infragistics.Win.DefaultableBoolean.True;
			ultraToolTipInfo20.ToolTipText = "Drag & drop emails or files anywhere on the orange bar to attach them to the new" +
				" activity";
			this.toolTipManager.SetUltraToolTip(this.btnAttachments, ultraToolTipInfo20);
			this.btnAttachments.UseMnemonic = false;
			// 
			// ppcAttachments
			// 
			this.ppcAttachments.PopupControl = this.miniModeAttachments;
			this.ppcAttachments.Closed += new System.EventHandler(this.ppcAttachments_Closed);
			this.ppcAttachments.Opening += new System.ComponentModel.CancelEventHandler(this.ppcAttachments_Opening);
			// 
			// btnExit
			// 
			this.btnExit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			appearance9.Image = ((object)(appResources.GetObject("appearance9.Image")));
			appearance9.ImageHAlign = Infragistics.Win.HAlign.Center;
			appearance9.ThemedElementAlpha = Infragistics.Win.Alpha.Transparent;
			this.btnExit.Appearance = appearance9;
			this.btnExit.BackColorInternal = System.Drawing.Color.Transparent;
			this.btnExit.ButtonStyle = Infragistics.Win.UIElementButtonStyle.FlatBorderless;
			appearance22.AlphaLevel = ((short)(20));
			appearance22.ImageAlpha = Infragistics.Win.Alpha.UseAlphaLevel;
			this.btnExit.HotTrackAppearance = appearance22;
			this.btnExit.ImageSize = new System.Drawing.Size(19, 19);
			this.btnExit.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnExit.Location = new System.Drawing.Point(888, 9);
			this.btnExit.Name = "btnExit";
			this.btnExit.Size = new System.Drawing.Size(28, 28);
			this.btnExit.TabIndex = 7;
			ultraToolTipInfo26.ToolTipText = "Turn off this Accomplice Minibar...";
			this.toolTipManager.SetUltraToolTip(this.btnExit, ultraToolTipInfo26);
			this.btnExit.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			// 
			// btnShowMain
			// 
			this.btnShowMain.AllowDrop = true;
			this.btnShowMain.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			appearance23.ForeColor = System.Drawing.Color.Black;
			this.btnShowMain.Appearance = appearance23;
			this.btnShowMain.BackColorInternal = System.Drawing.Color.Transparent;
			this.btnShowMain.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Button;
			appearance19.BackColor = System.Drawing.Color.BlanchedAlmond;
			this.btnShowMain.HotTrackAppearance = appearance19;
			this.btnShowMain.Location = new System.Drawing.Point(760, 12);
			this.btnShowMain.Name = "btnShowMain";
			this.btnShowMain.Size = new System.Drawing.Size(96, 22);
			this.btnShowMain.TabIndex = 5;
			this.btnShowMain.Text = "Main Window";
			ultraToolTipInfo22.ToolTipText = "Show the main Accomplice window";
			this.toolTipManager.SetUltraToolTip(this.btnShowMain, ultraToolTipInfo22);
			this.btnShowMain.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
			// 
			// btnAdd
			// 
			this.btnAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			appearance20.ForeColor = System.Drawing.Color.Black;
			this.btnAdd.Appearance = appearance20;
			this.btnAdd.BackColorInternal = System.Drawing.Color.Transparent;
			this.btnAdd.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Button;
			appearance21.BackColor = System.Drawing.Color.BlanchedAlmond;
			this.btnAdd.HotTrackAppearance = appearance21;
			this.btnAdd.Location = new System.Drawing.Point(536, 12);
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Size = new System.Drawing.Size(48, 22);
			this.btnAdd.TabIndex = 3;
			this.btnAdd.Text = "OK";
			ultraToolTipInfo21.ToolTipText = "Create the activity. (You can also just hit Enter)";
			this.toolTipManager.SetUltraToolTip(this.btnAdd, ultraToolTipInfo21);
			this.btnAdd.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
			// 
			// miniModeDetails
			// 
			this.miniModeDetails.BackColor = System.Drawing.Color.BlanchedAlmond;
			this.miniModeDetails.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.miniModeDetails.Location = new System.Drawing.Point(200, 200);
			this.miniModeDetails.Name = "miniModeDetails";
			this.miniModeDetails.Size = new System.Drawing.Size(640, 264);
			this.miniModeDetails.TabIndex = 3;
			this.miniModeDetails.Visible = false;
			// 
			// btnDetails
			// 
			this.btnDetails.AllowDrop = true;
			this.btnDetails.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			appearance5.BackColor = System.Drawing.SystemColors.ControlLight;
			appearance5.Image = ((object)(appResources.GetObject("appearance15.Image")));
			this.btnDetails.Appearance = appearance5;
			this.btnDetails.BackColorInternal = System.Drawing.Color.Transparent;
			appearance6.BackColor = System.Drawing.Color.Transparent;
			this.btnDetails.HotTrackAppearance = appearance6;
			this.btnDetails.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnDetails.Location = new System.Drawing.Point(360, 12);
			this.btnDetails.Name = "btnDetails";
			this.btnDetails.PopupItemKey = "miniModeDetails";
			this.btnDetails.PopupItemProvider = this.ppcDetails;
			this.btnDetails.Size = new System.Drawing.Size(88, 22);
			this.btnDetails.Style = Infragistics.Win.Misc.SplitButtonDisplayStyle.DropDownButtonOnRight;
			this.btnDetails.TabIndex = 1;
			this.btnDetails.Text = "Details...";
			ultraToolTipInfo19.ToolTipText = "Specify details (e.g. Importance) before creating the activity. (Optional)";
			this.toolTipManager.SetUltraToolTip(this.btnDetails, ultraToolTipInfo19);
			// 
			// ppcDetails
			// 
			this.ppcDetails.PopupControl = this.miniModeDetails;
			this.ppcDetails.Closed += new System.EventHandler(this.ppcDetails_Closed);
			this.ppcDetails.Opening += new System.ComponentModel.CancelEventHandler(this.ppcDetails_Opening);
			// 
			// toolTipManager
			// 
			this.toolTipManager.ContainingControl = this;
			this.toolTipManager.DisplayStyle = Infragistics.Win.ToolTipDisplayStyle.Standard;
			// 
			// QuickForm
			// 
			this.AllowDrop = true;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.SystemColors.ActiveCaption;
			this.ClientSize = new System.Drawing.Size(918, 38);
			this.ControlBox = false;
			this.Controls.Add(this.grpAll);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.Name = "QuickForm";
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.QuickForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.txtDescription)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.grpAll)).EndInit();
			this.grpAll.ResumeLayout(false);
			this.pnlMessage.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		/// <summary>
		/// components owns the timers, popup containers and the tooltip manager, so they are
		/// disposed here.
		/// </summary>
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

		public void Collapse() {
			// Both polling timers stop even when already collapsed. The text box is disabled in
			// either case and only Expand enables it again.
			this.inTimer.Stop();
			this.collapseTimer.Stop();
			// isExpanded is cleared as soon as the animation starts. The slide itself goes on over
			// the next ticks.
			if (isExpanded) {
				AnimateCollapse();
				isExpanded = false;
			}
			txtDescription.Enabled = false;
		}
		
		private void AnimateCollapse() {
			// Animation starts from the expanded Y. If Height is 38, it runs from 28 - 38 = -10 up
			// to 2 - 38 = -36, 2 px every 7 ms, so 13 ticks.
			currentLocation = expandedHeight - this.Height;
			// Returns at once, and each tick of the animation timer does the moving.
			collapseAnimationTimer.Start();
		}

		public void Expand() {
			// Stop any running slide-up first, or its next tick would drag the bar back up after
			// this positions it.
			collapseAnimationTimer.Stop();
			// Only the bottom expandedHeight pixels are shown, with no slide-in animation.
			this.Location = new Point(leftMargin, expandedHeight - this.Height);
			txtDescription.Enabled = true;
			// An open popup keeps the bar down. This is recomputed on every Expand, so a false
			// left by GrabFocusToDescription is cleared here.
			allowCollapse = !ppcDetails.IsDisplayed && !ppcAttachments.IsDisplayed;
			// Polling starts again, so moving the pointer off the bar can begin a collapse
			// countdown.
			inTimer.Start();
			isExpanded = true;
		}

		bool IsOverControl() {
			bool overControl = false;
			// A pointer pushed against the top screen edge between the margins counts as over the
			// bar. That is how the 2 px collapsed strip gets expanded. Only the primary monitor's
			// width is used.
			overControl = overControl || (Control.MousePosition.Y == 0 && (Control.MousePosition.X <= SystemInformation.PrimaryMonitorSize.Width-rightMargin && Control.MousePosition.X >= leftMargin));
			// PointToClient converts the screen pointer into the client coordinates that
			// DisplayRectangle uses.
			overControl = overControl || this.DisplayRectangle.Contains(this.PointToClient(Control.MousePosition));
			return overControl;
		}

		/// <summary>
		/// True only when the pointer is off the bar and neither a popup nor GrabFocusToDescription
		/// is holding the bar down.
		/// </summary>
		bool CheckCanCollapse() {
			bool overControl = IsOverControl();
			return !overControl && this.allowCollapse;
		}

		private void grpAll_MouseEnter(object sender, System.EventArgs e) {
			// Expansion waits expandInterval (300 ms). The tick re-checks the pointer, so a
			// pointer just passing by does not open the bar.
			expandTimer.Start();
		}

		private void expandTimer_Tick(object sender, System.EventArgs e) {
			// Stopped first, so each MouseEnter or DragEnter leads to at most one check.
			expandTimer.Stop();
			if (IsOverControl()) {
				Expand();
			}
		}

		private void inTimer_Tick(object sender, System.EventArgs e) {
			bool overControl = IsOverControl();
			// Polls every 50 ms while expanded. Leaving the bar starts the collapse countdown, and
			// coming back cancels it. Only Collapse stops this polling.
			if (!overControl && !collapseTimer.Enabled) { // collapse
				collapseTimer.Start();
			}
			else if (overControl && collapseTimer.Enabled) { // stop collapse, getting to normal
				collapseTimer.Stop();
			}
		}

		private void collapseTimer_Tick(object sender, System.EventArgs e) {
			// One-shot. The pointer and popup state are checked again, because either may have
			// changed during the 300 ms wait.
			collapseTimer.Stop();
			bool canCollapse = CheckCanCollapse();
			if (canCollapse) {
				Collapse();
			}
		}

		/// <summary>
		/// currentLocation can step one unit past finalLocation when the distance is odd. The else
		/// branch then snaps to the exact final Y and stops the timer.
		/// </summary>
		private void collapseAnimationTimer_Tick(object sender, System.EventArgs e) {
			// Get our final location
			int finalLocation = collapsedHeight - this.Height;
			// Are we there yet?
			if (currentLocation > finalLocation) {
				// Not yet, so move up by one step
				currentLocation -= animationStep;
				// X stays at leftMargin, so only the vertical position changes during the slide.
				this.Location = new Point(leftMargin, currentLocation);
			}
			else {
				// We're there, so set the location, then stop the timer
				this.Location = new Point(leftMargin, finalLocation);
				collapseAnimationTimer.Stop();
			}
		}

		private void ppcDetails_Opening(object sender, System.ComponentModel.CancelEventArgs e) {
			// Collapse is blocked while a popup is open. Closed turns it back on.
			allowCollapse = false;
		}

		private void ppcDetails_Closed(object sender, System.EventArgs e) {
			allowCollapse = true;
		}
		/// <summary>
		/// The attachments popup uses the same pairing. Opening blocks collapse and Closed allows
		/// it again.
		/// </summary>
		private void ppcAttachments_Opening(object sender, System.ComponentModel.CancelEventArgs e) {
			allowCollapse = false;
		}

		private void ppcAttachments_Closed(object sender, System.EventArgs e) {
			allowCollapse = true;
		}

		/// <summary>
		/// The bar collapses first. A missing or disposed main form is ignored, and a minimized one
		/// is restored before being raised.
		/// </summary>
		private void ShowMain() {
			Collapse();
			// FindForm returns the form that contains App.MainForm, or the control itself when it
			// is a form.
			Form main = App.MainForm.FindForm();
			if (main == null || main.IsDisposed) return;
			if (main.WindowState == FormWindowState.Minimized) main.WindowState = FormWindowState.Normal;
			main.BringToFront();
		}
		/// <summary>
		/// Closing the popup raises ppcAttachments_Closed, which sets allowCollapse back to true.
		/// miniModeAttachments_CloseRequested calls this.
		/// </summary>
		internal void CloseAttachments() {
			btnAttachments.CloseUp();
		}
		internal void AddActivity() {
			// Whitespace-only text creates nothing, so Enter and OK do nothing then.
			if (txtDescription.Text.Trim().Length > 0) {
				// Get a new activity, take the defaults
				Controller.InheritedActivity activity = App.Controller.Activities.NewActivity();

				// Store everything we got from the user
				activity.Name = txtDescription.Text.Trim();
				// These values come from the details control whether or not its popup was opened.
				// Trim requires Comment and WhereWith to be non-null.
				activity.Comment = miniModeDetails.Comment.Trim();
				activity.WhereWith = miniModeDetails.WhereWith.Trim();
				// Importance is stored as its integer value, so the order of its members decides
				// the number saved.
				activity.Importance = (int)miniModeDetails.Importance;
				// Holds either a DateTime, which is stored as OnMyPlate 0 plus that date, or a
				// value cast to int. Any other type makes the cast throw.
				object onMyPlateOrSnoozed = miniModeDetails.OnMyPlateOrSnoozed;
				if (onMyPlateOrSnoozed is DateTime) {
					activity.OnMyPlate = 0;
					activity.OnMyPlateDate = (DateTime)onMyPlateOrSnoozed;
				} else {
					activity.OnMyPlate = (int)onMyPlateOrSnoozed;
				}
				// The due date is copied as it stands, so no date chosen means the activity's
				// NullableDueDate is set to whatever DueDate returns.
				activity.NullableDueDate = miniModeDetails.DueDate;
				// okToAdd is set before AddActivity is called.
				activity.okToAdd = true;
				App.Controller.Activities.AddActivity(activity, true);
				// The note is created only after the activity has been added.
				if (miniModeAttachments.HasAttachments) {
					activity.CreateAttachedNote(miniModeAttachments.Attachments);
				}
				// Popups close before their controls reset. Closing raises Closed, which lets the
				// bar collapse again.
				btnDetails.CloseUp();
				btnAttachments.CloseUp();
				miniModeDetails.Reset();
				miniModeAttachments.Reset();
				// The activity goes in the label's Tag so that clicking the message can open it.
				ShowMessage(String.Format("Activity '{0}' added", activity.Name), activity);
				// Clearing the text raises TextChanged, which disables OK again until the next
				// non-blank entry.
				ClearDescription();
				txtDescription.Focus();
			}
		}
		/// <summary>
		/// Setting Text raises TextChanged once the handler is wired. The explicit line is still
		/// needed during Load, before that handler exists.
		/// </summary>
		void ClearDescription() {
			txtDescription.Text = "";
			btnAdd.Enabled = false;
		}

		/// <summary>
		/// A message with no tag. Clicking it does nothing, because lblMessage_Click needs a
		/// non-null Tag.
		/// </summary>
		void ShowMessage(string text) {
			ShowMessage(text,null);
		}
		void ShowMessage(string text, object tag) {
			// Null or empty hides the label and drops the tag, so a click on it does nothing.
			if (text == "" || text == null) {
				lblMessage.Text = "";
				lblMessage.Tag = null;
				lblMessage.Visible = false;
			} else {
				lblMessage.Text = text;
				lblMessage.Tag = tag;
				lblMessage.Visible = true;
			}
		}

		/// <summary>
		/// First match wins. E-mail moves, files and a URL link, and anything else is refused.
		/// </summary>
		DragDropEffects GetAttachmentsEffect(IDataObject data) {
			if (ClipboardUtil.HasEmailData(data)) return DragDropEffects.Move;
			if (ClipboardUtil.HasFiles(data)) return DragDropEffects.Link;
			if (ClipboardUtil.HasURL(data)) return DragDropEffects.Link;
			return DragDropEffects.None;
		}
		/// <summary>
		/// Plain text is checked last, so a drag that carries both a file and text is treated as an
		/// attachment.
		/// </summary>
		DragDropEffects GetAttachmentsOrTextEffect(IDataObject data) {
			if (ClipboardUtil.HasEmailData(data)) return DragDropEffects.Move;
			if (ClipboardUtil.HasFiles(data)) return DragDropEffects.Link;
			if (ClipboardUtil.HasURL(data)) return DragDropEffects.Link;
			if (data.GetDataPresent(typeof(string))) return DragDropEffects.Copy;
			return DragDropEffects.None;
		}
		/// <summary>
		/// Returns true only when the attachments control accepted the data. None of the callers
		/// here use the result. Focus moves to the text box, which also keeps the bar from
		/// collapsing.
		/// </summary>
		bool AttachIfAny(IDataObject data) {
			if (this.miniModeAttachments.IsAttachable(data)) {
				this.miniModeAttachments.AddAttachments(data);
				GrabFocusToDescription();
				return true;
			}
			return false;
		}


		#endregion






		private void dragButtonTimer_Tick(object sender, System.EventArgs e)
		{
			dragButtonTimer.Stop();
			// Holding a drag over the button for 500 ms acts as a click. dragButtonToClick makes
			// sure the pointer is still over the same button the drag entered.
			if (btnShowMain.RectangleToScreen(btnShowMain.ClientRectangle).Contains(Control.MousePosition)
				&& dragButtonToClick == btnShowMain) {
				// The main form is activated before ShowMain collapses the bar and brings the main
				// form to the front.
				App.MainForm.FindForm().Activate();
				ShowMain();
			}
			else if (btnDetails.RectangleToScreen(btnDetails.ClientRectangle).Contains(Control.MousePosition)
				&& dragButtonToClick == btnDetails) {
				// Opens the details popup as if its dropdown part had been clicked.
				btnDetails.DropDown();
			}
		}

		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			AddActivity();
		}

		/// <summary>
		/// A click on empty bar area puts the caret in the text box and keeps the bar down.
		/// </summary>
		private void grpAll_Click(object sender, System.EventArgs e)
		{
			GrabFocusToDescription();
		}

		private void grpAll_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// A drag entering the bar uses the same delayed expand as MouseEnter, so a drag that
			// only crosses the edge does not open it.
			expandTimer.Start();
		}

		private void grpAll_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// The bar accepts attachments and plain text. The buttons and labels accept
			// attachments only.
			e.Effect = this.GetAttachmentsOrTextEffect(e.Data);
		}

		private void grpAll_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// On the bar, an attachment wins over text. On the text box, text wins instead.
			if (this.miniModeAttachments.IsAttachable(e.Data)) {
				this.AttachIfAny(e.Data);
			} else if (e.Data.GetDataPresent(typeof(string))) {
				// Dropped text replaces the whole description rather than being inserted at the
				// caret.
				this.txtDescription.Value = e.Data.GetData(typeof(string)).ToString();
				GrabFocusToDescription();
			}
		}

		private void btnExit_Click(object sender, System.EventArgs e)
		{
			System.Windows.Forms.DialogResult result = Settings.AskUser(this, "DisableMiniBar", "Turn off the Accomplice Minibar? \r\nIt will stay off until you turn it on again in Tools > Preferences (in the General tab)", "Disable Minibar", System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button1);
			if (result == DialogResult.OK) {
				// The bar is turned off only on OK.
				App.MainForm.UseMiniBar = false;
			}
		}

		private void btnShowMain_Click(object sender, System.EventArgs e)
		{
			ShowMain();
		}

		private void txtDescription_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			Keys key = e.KeyCode;
			switch (key) {
				case Keys.Return:
					AddActivity();
					// Marked handled so Enter goes no further than creating the activity.
					e.Handled = true;
					break;
			}
		}

		private void txtDescription_TextChanged(object sender, System.EventArgs e)
		{
			// Whitespace-only text leaves OK disabled. This matches the Trim check in AddActivity,
			// so the button is never enabled for text that would create nothing.
			this.btnAdd.Enabled = this.txtDescription.Text.Trim().Length > 0;
		}

		private void txtDescription_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// Uses the same effect rule as the bar, but the drop handler below gives text priority
			// over attachments.
			e.Effect = this.GetAttachmentsOrTextEffect(e.Data);
		}

		private void txtDescription_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// Text wins here, so a drag that also carries a string is never attached when dropped
			// on the box.
			if (e.Data.GetDataPresent(typeof(string))) {
				this.txtDescription.Value = e.Data.GetData(typeof(string)).ToString();
				GrabFocusToDescription();
			} else {
				this.AttachIfAny(e.Data);
			}
		}
		/// <summary>
		/// The form is activated before the text box takes focus, because focus inside an inactive
		/// top-most window would not receive typing.
		/// </summary>
		private void GrabFocusToDescription() {
			this.Activate();
			this.txtDescription.Focus();
			if (this.txtDescription.IsInEditMode) {
                // Puts the caret after the last character so typing continues at the end.
                this.txtDescription.SelectionStart = this.txtDescription.Text.Length;
				this.txtDescription.ScrollToCaret();
            }
			// Keeps the bar from collapsing while the user types after a click or drop.
			this.allowCollapse = false;
		}

		private void btnDetails_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
		}

		private void btnDetails_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// Plain text is refused over the Details button, so a text-only drag shows no drop
			// effect here.
			e.Effect = GetAttachmentsEffect(e.Data);
		}

		private void btnDetails_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// Dropping on the button attaches at once and does not open the popup.
			AttachIfAny(e.Data);
		}

		private void btnDetails_DragLeave(object sender, System.EventArgs e)
		{
		}

		private void miniModeAttachments_AttachmentsChanged(object sender, System.EventArgs e)
		{
			// The button text is the attachment count. For example, three attachments show "3" in
			// bold and none shows a plain "0".
			this.btnAttachments.Text = this.miniModeAttachments.AttachmentsCount.ToString();
        // Bold whenever at least one attachment is present.
        this.btnAttachments.Appearance.FontData.Bold = (this.miniModeAttachments.AttachmentsCount == 0) ? Infragistics.Win.DefaultableBoolean.False : Infragistics.Win.DefaultableBoolean.True;
		}

		private void btnAttachments_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// The attachments button accepts only the formats that GetAttachmentsEffect lists.
			e.Effect = GetAttachmentsEffect(e.Data);
		}

		private void btnAttachments_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			AttachIfAny(e.Data);
		}

		private void miniModeAttachments_CloseRequested(object sender, System.EventArgs e)
		{
			// Lets the attachments control close its own popup through the drop-down button that
			// opened it.
			this.CloseAttachments();
		}

		private void btnShowMain_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// Starts the hover countdown. DragLeave cancels it.
			dragButtonToClick = btnShowMain;
			dragButtonTimer.Start();
		}

		private void btnShowMain_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// Dropping attachments on the Main Window button attaches them instead of showing the
			// main form.
			e.Effect = GetAttachmentsEffect(e.Data);
		}

		private void btnShowMain_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			AttachIfAny(e.Data);
		}

		private void btnShowMain_DragLeave(object sender, System.EventArgs e)
		{
			// A drag that leaves within 500 ms stops the timer, so the button is never pressed.
			dragButtonTimer.Stop();
		}

		private void lblMessage_Click(object sender, System.EventArgs e)
		{
			if (lblMessage.Tag != null) {
				// Any Tag other than an activity becomes null through the as-cast. Only activities
				// that Util.IsRowThere accepts are shown.
				Controller.InheritedActivity activity = lblMessage.Tag as Controller.InheritedActivity;
				if (Util.IsRowThere(activity)) {
					ShowMain();
					// ShowMain collapses the bar and raises the main form before the activity is
					// shown in it.
					App.MainForm.ShowActivity(activity);
				}
			}
		}

		private void lblMessage_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// The message label is a drop target for attachments only, like the other labels and
			// buttons.
			e.Effect = GetAttachmentsEffect(e.Data);
		}

		private void lblMessage_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			AttachIfAny(e.Data);
		}

		private void lblIntro_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// The intro label takes attachments too, so the whole left end of the bar accepts
			// drops.
			e.Effect = GetAttachmentsEffect(e.Data);
		}

		private void lblIntro_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			AttachIfAny(e.Data);
		}

		#region Menus

		private void btnInfo_Click(object sender, EventArgs e) {
			// Opens a topic in the help file named by Settings.HelpFile. The topic path comes from
			// a fixed number formatted into "html/hs{0}.htm".
			Help.ShowHelp(this, Solnotec.Settings.HelpFile, HelpNavigator.Topic, String.Format("html/hs{0}.htm", "118"));
		}

		#endregion

	}
	
}
