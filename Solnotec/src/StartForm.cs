/*
 * A fixed welcome dialog built by the designer code, with every control inside grpAll, which fills
 * the form. Init must be called before the form is shown so the checkboxes reflect the stored
 * preferences instead of the designer defaults, where chkShowScreen starts checked. The clickable
 * labels open the online introduction, the help file, an Outlook task import, or a spreadsheet
 * import through the main form. Closing copies the checkbox choices into App.Preferences and
 * persists them with Settings.Store.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinToolTip;

namespace Solnotec
{
	public class StartForm : System.Windows.Forms.Form
	{
		private Infragistics.Win.Misc.UltraLabel lblTitle;
		private Infragistics.Win.Misc.UltraButton btnClose;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkShowScreen;
		private Infragistics.Win.Misc.UltraLabel lblTutorialVideo;
		private Infragistics.Win.Misc.UltraLabel lblHelp;
		private Infragistics.Win.Misc.UltraLabel lblImportOutlook;
		private Infragistics.Win.Misc.UltraLabel lblImportExcel;
		private Infragistics.Win.Misc.UltraGroupBox grpAll;
		private Infragistics.Win.UltraWinToolTip.UltraToolTipManager toolTipManager;
		private Infragistics.Win.Misc.UltraLabel lblDescription;
		private Infragistics.Win.Misc.UltraLabel ultraLabel1;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkEnableEmail;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkEnableCalendar;
		private Infragistics.Win.Misc.UltraLabel lblOffline;
		private System.ComponentModel.IContainer components;

		public StartForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
	
		public void Init()
		{
			grpAll.ContentAreaAppearance.ImageBackground = (Image)Images.GetBitmap("backGround.png");
			chkShowScreen.Checked = App.Preferences.ShowWelcomeScreen;
			chkEnableEmail.Checked = App.Preferences.ShowEMail;
			chkEnableCalendar.Checked = App.Preferences.ShowCalendar;
			// The offline note appears only when the connection is unreachable and the identity is
			// not registered. For example, unreachable and unregistered shows it, while
			// unreachable but registered hides it.
			lblOffline.Visible = (!App.StatusBarData.ConnectionReachable) && (!App.Identity.Registered);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolTip.UltraToolTipInfo ultraToolTipInfo1 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo("Close this window so you can use the main window", Infragistics.Win.ToolTipImage.Default, "Close", Infragistics.Win.DefaultableBoolean.Default);
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolTip.UltraToolTipInfo ultraToolTipInfo2 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo("Read and send emails, and turn emails into trackable, shared activities. (Supports Outlook and several other email systems - see Accomplice Help for more information.)", Infragistics.Win.ToolTipImage.Default, "Integrate Your Emails into Accomplice", Infragistics.Win.DefaultableBoolean.Default);
			Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolTip.UltraToolTipInfo ultraToolTipInfo3 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo("You can always get back to this window from the Accomplice Help menu.", Infragistics.Win.ToolTipImage.Default, null, Infragistics.Win.DefaultableBoolean.Default);
			Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolTip.UltraToolTipInfo ultraToolTipInfo4 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo("Watch video tutorials, see the getting-started guide, get tips and tricks, ...", Infragistics.Win.ToolTipImage.Default, "Go to Accomplice online", Infragistics.Win.DefaultableBoolean.Default);
			Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolTip.UltraToolTipInfo ultraToolTipInfo5 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo("This will launch Accomplice's help system and bring up the Getting Started section", Infragistics.Win.ToolTipImage.Default, "Accomplice User Guide and Help", Infragistics.Win.DefaultableBoolean.Default);
			Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolTip.UltraToolTipInfo ultraToolTipInfo6 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo("If you already have tasks in Outlook, you can import them into Accomplice; you'll then be able to keep Accomplice and Outlook Tasks in sync.", Infragistics.Win.ToolTipImage.Default, "Import from Outlook Tasks", Infragistics.Win.DefaultableBoolean.Default);
			Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolTip.UltraToolTipInfo ultraToolTipInfo7 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo("If you have a list of tasks in Excel or another spreadsheet, the Accomplice Import Wizard can import them into Accomplice as activities.", Infragistics.Win.ToolTipImage.Default, "Import from Excel", Infragistics.Win.DefaultableBoolean.Default);
			Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolTip.UltraToolTipInfo ultraToolTipInfo8 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo("Read and send emails, and turn emails into trackable, shared activities. (Supports Outlook and several other email systems - see Accomplice Help for more information.)", Infragistics.Win.ToolTipImage.Default, "Integrate Your Calendar into Accomplice", Infragistics.Win.DefaultableBoolean.Default);
			Infragistics.Win.Appearance appearance19 = new Infragistics.Win.Appearance();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(StartForm));
			this.lblTitle = new Infragistics.Win.Misc.UltraLabel();
			this.btnClose = new Infragistics.Win.Misc.UltraButton();
			this.chkEnableEmail = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
			this.chkShowScreen = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
			this.toolTipManager = new Infragistics.Win.UltraWinToolTip.UltraToolTipManager(this.components);
			this.lblTutorialVideo = new Infragistics.Win.Misc.UltraLabel();
			this.lblHelp = new Infragistics.Win.Misc.UltraLabel();
			this.lblImportOutlook = new Infragistics.Win.Misc.UltraLabel();
			this.lblImportExcel = new Infragistics.Win.Misc.UltraLabel();
			this.lblDescription = new Infragistics.Win.Misc.UltraLabel();
			this.grpAll = new Infragistics.Win.Misc.UltraGroupBox();
			this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
			this.chkEnableCalendar = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
			this.lblOffline = new Infragistics.Win.Misc.UltraLabel();
			((System.ComponentModel.ISupportInitialize)(this.grpAll)).BeginInit();
			this.grpAll.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			this.lblTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			appearance1.TextHAlignAsString = "Center";
			this.lblTitle.Appearance = appearance1;
			this.lblTitle.BackColorInternal = System.Drawing.Color.Transparent;
			this.lblTitle.Font = new System.Drawing.Font("Tahoma", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblTitle.Location = new System.Drawing.Point(16, 8);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(504, 32);
			this.lblTitle.TabIndex = 2;
			this.lblTitle.Text = "Welcome to Accomplice!";
			// 
			// btnClose
			// 
			this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnClose.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnClose.Location = new System.Drawing.Point(360, 360);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(160, 32);
			this.btnClose.TabIndex = 3;
			this.btnClose.Text = "Start Using Accomplice";
			ultraToolTipInfo1.ToolTipText = "Close this window so you can use the main window";
			ultraToolTipInfo1.ToolTipTitle = "Close";
			this.toolTipManager.SetUltraToolTip(this.btnClose, ultraToolTipInfo1);
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// chkEnableEmail
			// 
			appearance2.BackColor = System.Drawing.Color.Transparent;
			appearance2.FontData.Name = "Tahoma";
			appearance2.FontData.SizeInPoints = 10F;
			this.chkEnableEmail.Appearance = appearance2;
			this.chkEnableEmail.BackColor = System.Drawing.Color.Transparent;
			this.chkEnableEmail.Location = new System.Drawing.Point(32, 244);
			this.chkEnableEmail.Name = "chkEnableEmail";
			this.chkEnableEmail.Size = new System.Drawing.Size(312, 20);
			this.chkEnableEmail.TabIndex = 4;
			this.chkEnableEmail.Text = "View my emails within Accomplice";
			ultraToolTipInfo2.ToolTipText = "Read and send emails, and turn emails into trackable, shared activities. (Suppor" +
				"ts Outlook and several other email systems - see Accomplice Help for more inform" +
				"ation.)";
			ultraToolTipInfo2.ToolTipTitle = "Integrate Your Emails into Accomplice";
			this.toolTipManager.SetUltraToolTip(this.chkEnableEmail, ultraToolTipInfo2);
			// 
			// chkShowScreen
			// 
			this.chkShowScreen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			appearance3.BackColor = System.Drawing.Color.Transparent;
			appearance3.FontData.Name = "Tahoma";
			appearance3.FontData.SizeInPoints = 10F;
			this.chkShowScreen.Appearance = appearance3;
			this.chkShowScreen.BackColor = System.Drawing.Color.Transparent;
			this.chkShowScreen.Checked = true;
			this.chkShowScreen.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkShowScreen.Location = new System.Drawing.Point(16, 368);
			this.chkShowScreen.Name = "chkShowScreen";
			this.chkShowScreen.Size = new System.Drawing.Size(280, 20);
			this.chkShowScreen.TabIndex = 7;
			this.chkShowScreen.Text = "Show this window when Accomplice starts";
			ultraToolTipInfo3.ToolTipText = "You can always get back to this window from the Accomplice Help menu.";
			this.toolTipManager.SetUltraToolTip(this.chkShowScreen, ultraToolTipInfo3);
			// 
			// toolTipManager
			// 
			appearance4.FontData.Name = "Tahoma";
			this.toolTipManager.Appearance = appearance4;
			this.toolTipManager.AutoPopDelay = 0;
			this.toolTipManager.ContainingControl = this;
			// 
			// lblTutorialVideo
			// 
			appearance7.Cursor = System.Windows.Forms.Cursors.Hand;
			appearance7.FontData.Underline = Infragistics.Win.DefaultableBoolean.True;
			appearance7.ForeColor = System.Drawing.Color.Blue;
			this.lblTutorialVideo.Appearance = appearance7;
			this.lblTutorialVideo.BackColorInternal = System.Drawing.Color.Transparent;
			this.lblTutorialVideo.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblTutorialVideo.Location = new System.Drawing.Point(32, 82);
			this.lblTutorialVideo.Name = "lblTutorialVideo";
			this.lblTutorialVideo.Size = new System.Drawing.Size(280, 22);
			this.lblTutorialVideo.TabIndex = 10;
			this.lblTutorialVideo.Text = "Get an online introduction to Accomplice";
			ultraToolTipInfo4.ToolTipText = "Watch video tutorials, see the getting-started guide, get tips and tricks, ...";
			ultraToolTipInfo4.ToolTipTitle = "Go to Accomplice online";
			this.toolTipManager.SetUltraToolTip(this.lblTutorialVideo, ultraToolTipInfo4);
			this.lblTutorialVideo.Click += new System.EventHandler(this.lblTutorialVideo_Click);
			// 
			// lblHelp
			// 
			appearance8.Cursor = System.Windows.Forms.Cursors.Hand;
			appearance8.FontData.Underline = Infragistics.Win.DefaultableBoolean.True;
			appearance8.ForeColor = System.Drawing.Color.Blue;
			this.lblHelp.Appearance = appearance8;
			this.lblHelp.BackColorInternal = System.Drawing.Color.Transparent;
			this.lblHelp.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblHelp.Location = new System.Drawing.Point(32, 110);
			this.lblHelp.Name = "lblHelp";
			this.lblHelp.Size = new System.Drawing.Size(280, 22);
			this.lblHelp.TabIndex = 11;
			this.lblHelp.Text = "Read the Accomplice User Guide";
			ultraToolTipInfo5.ToolTipText = "This will launch Accomplice\'s help system and bring up the Getting Started section";
			ultraToolTipInfo5.ToolTipTitle = "Accomplice User Guide and Help";
			this.toolTipManager.SetUltraToolTip(this.lblHelp, ultraToolTipInfo5);
			this.lblHelp.Click += new System.EventHandler(this.lblHelp_Click);
			// 
			// lblImportOutlook
			// 
			appearance9.Cursor = System.Windows.Forms.Cursors.Hand;
			appearance9.FontData.Underline = Infragistics.Win.DefaultableBoolean.True;
			appearance9.ForeColor = System.Drawing.Color.Blue;
			this.lblImportOutlook.Appearance = appearance9;
			this.lblImportOutlook.BackColorInternal = System.Drawing.Color.Transparent;
			this.lblImportOutlook.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblImportOutlook.Location = new System.Drawing.Point(32, 138);
			this.lblImportOutlook.Name = "lblImportOutlook";
			this.lblImportOutlook.Size = new System.Drawing.Size(280, 22);
			this.lblImportOutlook.TabIndex = 12;
			this.lblImportOutlook.Text = "Import Outlook tasks as Accomplice activities";
			ultraToolTipInfo6.ToolTipText = "If you already have tasks in Outlook, you can import them into Accomplice; you\'ll" +
				" then be able to keep Accomplice and Outlook Tasks in sync.";
			ultraToolTipInfo6.ToolTipTitle = "Import from Outlook Tasks";
			this.toolTipManager.SetUltraToolTip(this.lblImportOutlook, ultraToolTipInfo6);
			this.lblImportOutlook.Click += new System.EventHandler(this.lblImportOutlook_Click);
			// 
			// lblImportExcel
			// 
			appearance10.Cursor = System.Windows.Forms.Cursors.Hand;
			appearance10.FontData.Underline = Infragistics.Win.DefaultableBoolean.True;
			appearance10.ForeColor = System.Drawing.Color.Blue;
			this.lblImportExcel.Appearance = appearance10;
			this.lblImportExcel.BackColorInternal = System.Drawing.Color.Transparent;
			this.lblImportExcel.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblImportExcel.Location = new System.Drawing.Point(32, 166);
			this.lblImportExcel.Name = "lblImportExcel";
			this.lblImportExcel.Size = new System.Drawing.Size(280, 22);
			this.lblImportExcel.TabIndex = 13;
			this.lblImportExcel.Text = "Import Excel data as Accomplice activities";
			ultraToolTipInfo7.ToolTipText = "If you have a list of tasks in Excel or another spreadsheet, the Accomplice Impor" +
				"t Wizard can import them into Accomplice as activities.";
			ultraToolTipInfo7.ToolTipTitle = "Import from Excel";
			this.toolTipManager.SetUltraToolTip(this.lblImportExcel, ultraToolTipInfo7);
			this.lblImportExcel.Click += new System.EventHandler(this.lblImportExcel_Click);
			// 
			// lblDescription
			// 
			this.lblDescription.BackColorInternal = System.Drawing.Color.Transparent;
			this.lblDescription.Font = new System.Drawing.Font("Tahoma", 10F);
			this.lblDescription.Location = new System.Drawing.Point(16, 54);
			this.lblDescription.Name = "lblDescription";
			this.lblDescription.Size = new System.Drawing.Size(272, 24);
			this.lblDescription.TabIndex = 8;
			this.lblDescription.Text = "To help you get started, you can:";
			// 
			// grpAll
			// 
			this.grpAll.BackColorInternal = System.Drawing.Color.White;
			this.grpAll.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.RoundedSolid;
			appearance14.AlphaLevel = ((short)(64));
			appearance14.ImageBackgroundAlpha = Infragistics.Win.Alpha.UseAlphaLevel;
			this.grpAll.ContentAreaAppearance = appearance14;
			this.grpAll.Controls.Add(this.lblOffline);
			this.grpAll.Controls.Add(this.chkEnableCalendar);
			this.grpAll.Controls.Add(this.ultraLabel1);
			this.grpAll.Controls.Add(this.lblTitle);
			this.grpAll.Controls.Add(this.lblImportOutlook);
			this.grpAll.Controls.Add(this.chkEnableEmail);
			this.grpAll.Controls.Add(this.lblDescription);
			this.grpAll.Controls.Add(this.lblTutorialVideo);
			this.grpAll.Controls.Add(this.lblImportExcel);
			this.grpAll.Controls.Add(this.lblHelp);
			this.grpAll.Controls.Add(this.btnClose);
			this.grpAll.Controls.Add(this.chkShowScreen);
			this.grpAll.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grpAll.HeaderBorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
			this.grpAll.Location = new System.Drawing.Point(0, 0);
			this.grpAll.Name = "grpAll";
			this.grpAll.Size = new System.Drawing.Size(534, 404);
			this.grpAll.TabIndex = 14;
			// 
			// ultraLabel1
			// 
			this.ultraLabel1.BackColorInternal = System.Drawing.Color.Transparent;
			this.ultraLabel1.Font = new System.Drawing.Font("Tahoma", 10F);
			this.ultraLabel1.Location = new System.Drawing.Point(16, 218);
			this.ultraLabel1.Name = "ultraLabel1";
			this.ultraLabel1.Size = new System.Drawing.Size(488, 24);
			this.ultraLabel1.TabIndex = 14;
			this.ultraLabel1.Text = "Accomplice can also integrate with Microsoft Outlook (and other systems):";
			// 
			// chkEnableCalendar
			// 
			appearance15.BackColor = System.Drawing.Color.Transparent;
			appearance15.FontData.Name = "Tahoma";
			appearance15.FontData.SizeInPoints = 10F;
			this.chkEnableCalendar.Appearance = appearance15;
			this.chkEnableCalendar.BackColor = System.Drawing.Color.Transparent;
			this.chkEnableCalendar.Location = new System.Drawing.Point(32, 272);
			this.chkEnableCalendar.Name = "chkEnableCalendar";
			this.chkEnableCalendar.Size = new System.Drawing.Size(312, 20);
			this.chkEnableCalendar.TabIndex = 15;
			this.chkEnableCalendar.Text = "View my Outlook calendar within Accomplice";
			ultraToolTipInfo8.ToolTipText = "Read and send emails, and turn emails into trackable, shared activities. (Suppor" +
				"ts Outlook and several other email systems - see Accomplice Help for more inform" +
				"ation.)";
			ultraToolTipInfo8.ToolTipTitle = "Integrate Your Calendar into Accomplice";
			this.toolTipManager.SetUltraToolTip(this.chkEnableCalendar, ultraToolTipInfo8);
			// 
			// lblOffline
			// 
			appearance19.FontData.Italic = Infragistics.Win.DefaultableBoolean.True;
			appearance19.ForeColor = System.Drawing.Color.Maroon;
			this.lblOffline.Appearance = appearance19;
			this.lblOffline.BackColorInternal = System.Drawing.Color.Transparent;
			this.lblOffline.Font = new System.Drawing.Font("Tahoma", 10F);
			this.lblOffline.Location = new System.Drawing.Point(16, 320);
			this.lblOffline.Name = "lblOffline";
			this.lblOffline.Size = new System.Drawing.Size(488, 24);
			this.lblOffline.TabIndex = 16;
			this.lblOffline.Text = "Your registration will be sent when you connect to the internet.";
			// 
			// StartForm
			// 
			this.AcceptButton = this.btnClose;
			this.AutoScaleBaseSize = new System.Drawing.Size(7, 17);
			this.ClientSize = new System.Drawing.Size(534, 404);
			this.Controls.Add(this.grpAll);
			this.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "StartForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Welcome to Accomplice";
			((System.ComponentModel.ISupportInitialize)(this.grpAll)).EndInit();
			this.grpAll.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void btnClose_Click(object sender, System.EventArgs e)
		{
			FinishScreen();		
		}

		/// <summary>
		/// The close button is the form's AcceptButton, so pressing Enter also reaches this method
		/// through btnClose_Click.
		/// </summary>
		private void FinishScreen()
		{
			App.Preferences.ShowWelcomeScreen = chkShowScreen.Checked;
			// The load-at-startup flag is rewritten only when the user toggled the box, so an
			// unchanged box leaves LoadEMailsAtStartup as it was.
			if (App.Preferences.ShowEMail != chkEnableEmail.Checked)
			{
				App.Preferences.LoadEMailsAtStartup = chkEnableEmail.Checked;
				App.Preferences.ShowEMail = chkEnableEmail.Checked;
			}
			if (App.Preferences.ShowCalendar != chkEnableCalendar.Checked)
			{
				App.Preferences.LoadCalendarAtStartup = chkEnableCalendar.Checked;
				App.Preferences.ShowCalendar = chkEnableCalendar.Checked;
			}
			// This runs after every preference update, so one store captures all of them.
			Settings.Store(App.Preferences);
			toolTipManager.HideToolTip();
			this.Close();
		}

		private void lblTutorialVideo_Click(object sender, System.EventArgs e)
		{
			Util.StartProcess("http://www.producthome.example/tutorials.html", "Error launching a browser", lblTutorialVideo.Text);
		}

		private void lblHelp_Click(object sender, System.EventArgs e)
		{
			// Opens the configured help file at its table of contents.
			Help.ShowHelp(this, Settings.HelpFile, HelpNavigator.TableOfContents);	
		}

		private void lblImportOutlook_Click(object sender, System.EventArgs e)
		{
			// The import runs only when the sync set is MAPI; otherwise the click does nothing.
			if (App.SyncSet == SyncSet.MAPI)
			{
				// The wait cursor covers the synchronous sync call on the main form.
				Cursor.Current = Cursors.WaitCursor;
				App.MainForm.SyncToOutlookTasks();
				Cursor.Current = Cursors.Arrow;
			}
		}

		/// <summary>
		/// Hands the spreadsheet import to the main form's tab-separated import.
		/// </summary>
		private void lblImportExcel_Click(object sender, System.EventArgs e)
		{
			App.MainForm.ImportActivitiesFromTSV(true);
		}

	}
}
