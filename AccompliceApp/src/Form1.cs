/*
 * Hosts the application's main window and its entry point. Main handles the -stop switch, allows
 * one running instance through a named mutex, shows a splash while MainForm initializes, installs
 * the global exception handlers, and then runs the form. The form builds an Infragistics toolbar
 * and menu set and forwards every tool click to the hosted MainForm. It keeps the window's size,
 * position and state in AppSetting properties, with separate slots for the normal window and the
 * collapsed dashboard. OnLoad restores those values, OnSizeChanged and OnLocationChanged record
 * user changes, and sizeLocGuard suppresses recording while code changes the geometry.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms; 
using System.Text;
using System.Threading;


namespace Solnotec
{
	/// <summary>
	/// Top-level window whose content is mainForm1, filling Form1_Fill_Panel, with the toolbar
	/// manager's four dock areas around it.
	/// </summary>
	public class Form1 : System.Windows.Forms.Form
	{
		#region Data members

		/// <summary>
		/// Every command handler forwards to this control. InitializeComponent assigns it, so it is
		/// set before any event handler can run.
		/// </summary>
		private MainForm		mainForm1	= null;
	    private System.Windows.Forms.Panel			Form1_Fill_Panel;
		private System.ComponentModel.IContainer	components;

		/// <summary>
		/// Holds the same object that is registered under the key "Autosynchronize" in the
		/// manager's Tools. BeforeToolDropdown copies MainForm's autosync flag into its Checked
		/// state each time a menu opens.
		/// </summary>
		private Infragistics.Win.UltraWinToolbars.StateButtonTool autoSyncStateButton;
		private Infragistics.Win.UltraWinToolbars.StateButtonTool filterNotesByActivityStateButton;
		private Infragistics.Win.UltraWinToolbars.ComboBoxTool howDoITool;
	    /// <summary>
	    /// The Send/Receive instance on the menu bar. SetSendReceiveButton changes its image alpha
	    /// and font weight, and SetSendReceiveTooltip hides it while auto sync is on.
	    /// </summary>
	    private Infragistics.Win.UltraWinToolbars.ButtonTool btnSendReceive;
	    /// <summary>
	    /// Enabled once in OnLoad, depending on the sync set.
	    /// </summary>
	    private Infragistics.Win.UltraWinToolbars.ButtonTool btnSyncTasks;
		/// <summary>
		/// BeforeToolDropdown switches this button between the two appearances below and a matching
		/// tooltip.
		/// </summary>
		private Infragistics.Win.UltraWinToolbars.ButtonTool btnGetLatestVersion;
		private Infragistics.Win.Appearance						getLatestEmphasized;
		private Infragistics.Win.Appearance						getLatestNotEmphasized;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _Form1_Toolbars_Dock_Area_Left;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _Form1_Toolbars_Dock_Area_Right;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _Form1_Toolbars_Dock_Area_Top;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _Form1_Toolbars_Dock_Area_Bottom;
		/// <summary>
		/// Owns the root definitions of all tools. ToolClick, ToolValueChanged and
		/// BeforeToolDropdown are all raised through it.
		/// </summary>
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager mainAppToolbarsManager;
		/// <summary>
		/// Hosted in the FeedbackContainer tool on the menu bar, and clicking it opens the feedback
		/// form.
		/// </summary>
		private Infragistics.Win.Misc.UltraLabel lblUserFeedback;
		/// <summary>
		/// Hosted in the VerifyEmailsContainer tool. SetVerificationsButton sets its text, border,
		/// tooltip and visibility.
		/// </summary>
		private Infragistics.Win.Misc.UltraLabel lblVerifyEmails;
		private Infragistics.Win.UltraWinToolTip.UltraToolTipManager toolTipManager;

		/// <summary>
		/// Exists only between ShowSplash and CloseSplash, and is null outside that span.
		/// </summary>
		private static Splash						splash;
		/// <summary>
		/// Created and owned in Main, then released and closed by CloseSplash after initialization
		/// ends.
		/// </summary>
		private static Mutex							mtx;

		/// <summary>
		/// Assigned to MinimumSize when the window collapses to the dashboard. minSize is assigned
		/// on expand.
		/// </summary>
		private readonly Size						minSizeDbo;
		private readonly Size						minSize;
		/// <summary>
		/// Nesting counter, not a flag. While it is above zero, OnSizeChanged and OnLocationChanged
		/// return without recording anything, so size, position and state changes made by code are
		/// not saved as user choices. Every increment must be paired with a decrement, or nothing
		/// is recorded again. It starts at one, so that the changes made before OnLoad (Mono scales the
		/// form by AutoScaleBaseSize then) do not overwrite the stored size; OnLoad sets it to zero.
		/// </summary>
		private int									sizeLocGuard = 1;
		#endregion Data members


		#region Methods

		/// <summary>
		/// AddHowDoIItem list
		/// </summary>
		private void AddHowDoIItems()
		{
			// Topics appear in the order added. The second argument becomes the item's data value,
			// which ShowHowDoI turns into a help page name, so each number must match a page in
			// the help file.
			AddHowDoIItem("Use Activities?", @"34");
			AddHowDoIItem("Use the Notebook?", "44");
			AddHowDoIItem("Use the Dashboard?", "65");
			AddHowDoIItem("Use the Updates?", "107");
			AddHowDoIItem("Use Outline and List views?", "85");
			AddHowDoIItem("Decide: Activities or Notes?", @"177");
			AddHowDoIItem("Organize my activities?", "67");
			AddHowDoIItem("Integrate with Microsoft® Office Outlook®, Excel®, and PDAs?", "178");
			AddHowDoIItem("Share activities with other people?", @"32");
			AddHowDoIItem("Turn an email into a sharable, trackable activity?", "179");
			AddHowDoIItem("Use the \"Overall Status\"?", "185");
			AddHowDoIItem("See what my team is up to?", "180");
			AddHowDoIItem("Adjust my activities view?", "35");
			AddHowDoIItem("Use Keystroke Shortcuts?", "167");

			// The drop-down is sized to the item count at this point, so every topic shows without
			// scrolling.
			howDoITool.ValueList.MaxDropDownItems = howDoITool.ValueList.ValueListItems.Count;
		}

		/// <summary>
		/// Helper function to help AddHowDoIItems
		/// </summary>
		private void AddHowDoIItem( string caption, string link )
		{
			// ValueListItems.Add takes the data value first and the display text second.
			// ToolValueChanged later reads the data value, the link, and never the caption.
			howDoITool.ValueList.ValueListItems.Add( link, caption );
		}


		#region System Construction / Destruction

		/// <summary>
		/// InitializeComponent must run before AddHowDoIItems, because howDoITool is created there.
		/// </summary>
		public Form1()
		{
			InitializeComponent();
			// The Get Latest button is shown bold while a newer version is recommended.
			getLatestNotEmphasized = new Infragistics.Win.Appearance();
			// Only the emphasized appearance sets anything, namely bold. Assigning the empty
			// appearance is how the button returns to its default look.
			getLatestEmphasized = new Infragistics.Win.Appearance();
			getLatestEmphasized.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
			AddHowDoIItems();
		}

		/// <summary>
		/// components is the container passed to the toolbars manager and the tooltip manager, so
		/// disposing it also disposes those two.
		/// </summary>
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
		/// Builds the window's layout. Tools added to mainAppToolbarsManager.Tools are root tools
		/// that carry the shared caption, image and shortcut. Tools added to MainMenuBar or to a
		/// popup's Tools are instances, linked to their root by an identical key string. The same
		/// key strings are the cases in mainAppToolbarsManager_ToolClick, so renaming a key means
		/// changing every place that uses it. The two option sets, AdsMode and ViewType, do not
		/// allow all-up, so one button in each set always stays checked.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolTip.UltraToolTipInfo ultraToolTipInfo1 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo("", Infragistics.Win.ToolTipImage.Default, "Click to Enter Verification Codes", Infragistics.Win.DefaultableBoolean.Default);
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.OptionSet AdsMode = new Infragistics.Win.UltraWinToolbars.OptionSet("AdsMode");
            Infragistics.Win.UltraWinToolbars.OptionSet ViewType = new Infragistics.Win.UltraWinToolbars.OptionSet("ViewType");
            Infragistics.Win.UltraWinToolbars.UltraToolbar MainMenuBar = new Infragistics.Win.UltraWinToolbars.UltraToolbar("UltraToolbar1");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool fileMenu = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("File");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool editMenu = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Edit");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool viewMenu = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("View");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool findMenu = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Find");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool shareMenu = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Share");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool toolsMenu = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Tools");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool helpMenu = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Help");
            btnSendReceive = new Infragistics.Win.UltraWinToolbars.ButtonTool("Send/Receive");
            Infragistics.Win.UltraWinToolbars.ButtonTool btnExpandOrCollapseToDashboard = new Infragistics.Win.UltraWinToolbars.ButtonTool("ExpandCollapseToDashboard");
            Infragistics.Win.UltraWinToolbars.LabelTool expandingSpacer = new Infragistics.Win.UltraWinToolbars.LabelTool("ExpandingSpacer");
            Infragistics.Win.UltraWinToolbars.ControlContainerTool verifyEmailsContainer = new Infragistics.Win.UltraWinToolbars.ControlContainerTool("VerifyEmailsContainer");
            Infragistics.Win.UltraWinToolbars.ControlContainerTool feedbackContainer = new Infragistics.Win.UltraWinToolbars.ControlContainerTool("FeedbackContainer");
            howDoITool = new Infragistics.Win.UltraWinToolbars.ComboBoxTool("HowDoI");
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.PopupMenuTool fileMPM = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("File");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool createNewMPM = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("New");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool FileImportExportMPM = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Import/Export");
            Infragistics.Win.UltraWinToolbars.ButtonTool fileContactsMPM = new Infragistics.Win.UltraWinToolbars.ButtonTool("Contacts...");
            Infragistics.Win.UltraWinToolbars.ButtonTool printPreview = new Infragistics.Win.UltraWinToolbars.ButtonTool("Print Preview...");
            Infragistics.Win.UltraWinToolbars.ButtonTool printIt = new Infragistics.Win.UltraWinToolbars.ButtonTool("Print...");
            Infragistics.Win.UltraWinToolbars.ButtonTool exit = new Infragistics.Win.UltraWinToolbars.ButtonTool("Exit");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool editMP = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Edit");
            Infragistics.Win.UltraWinToolbars.ButtonTool editCutMPM = new Infragistics.Win.UltraWinToolbars.ButtonTool("Cut");
            Infragistics.Win.UltraWinToolbars.ButtonTool editCopyMPM = new Infragistics.Win.UltraWinToolbars.ButtonTool("Copy");
            Infragistics.Win.UltraWinToolbars.ButtonTool editPasteMPM = new Infragistics.Win.UltraWinToolbars.ButtonTool("Paste");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool deleteMPM = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Delete");
            Infragistics.Win.UltraWinToolbars.ButtonTool EditSearchMenuTool = new Infragistics.Win.UltraWinToolbars.ButtonTool("Search");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool viewMPM = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("View");
            Infragistics.Win.UltraWinToolbars.StateButtonTool estbListView = new Infragistics.Win.UltraWinToolbars.StateButtonTool("List View", "ViewType");
            Infragistics.Win.UltraWinToolbars.StateButtonTool estbOutlineView = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Indented Outline View", "ViewType");
            Infragistics.Win.UltraWinToolbars.ButtonTool viewExpandAllMPM = new Infragistics.Win.UltraWinToolbars.ButtonTool("Expand All Activities");
            Infragistics.Win.UltraWinToolbars.ButtonTool viewCollapseAllMPM = new Infragistics.Win.UltraWinToolbars.ButtonTool("Collapse All Activities");
            Infragistics.Win.UltraWinToolbars.ButtonTool viewColumnsMenuTool = new Infragistics.Win.UltraWinToolbars.ButtonTool("Choose Activity Columns...");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool findMenuPopupTool = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Find");
            Infragistics.Win.UltraWinToolbars.ButtonTool findGotoDateMPM = new Infragistics.Win.UltraWinToolbars.ButtonTool("Go to Date in Notebook...");
            Infragistics.Win.UltraWinToolbars.ButtonTool findActivityMPM = new Infragistics.Win.UltraWinToolbars.ButtonTool("Find Activity");
            Infragistics.Win.UltraWinToolbars.ButtonTool findNoteMPM = new Infragistics.Win.UltraWinToolbars.ButtonTool("Find Note");
            Infragistics.Win.UltraWinToolbars.ButtonTool findNextMPM = new Infragistics.Win.UltraWinToolbars.ButtonTool("Find Next");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool shareMPM = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Share");
            Infragistics.Win.UltraWinToolbars.ButtonTool shareSendReceive = new Infragistics.Win.UltraWinToolbars.ButtonTool("Send/Receive");
            Infragistics.Win.UltraWinToolbars.StateButtonTool shareAutosync = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Autosynchronize", "");
            Infragistics.Win.UltraWinToolbars.ButtonTool shareReceiveOffers = new Infragistics.Win.UltraWinToolbars.ButtonTool("Accept All Observer Offers");
            Infragistics.Win.UltraWinToolbars.ButtonTool shareReceiveFromOthers = new Infragistics.Win.UltraWinToolbars.ButtonTool("Accept All Sharing Requests...");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool toolsMPM = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Tools");
            Infragistics.Win.UltraWinToolbars.ButtonTool btnForceSave = new Infragistics.Win.UltraWinToolbars.ButtonTool("Force Save");
            Infragistics.Win.UltraWinToolbars.ButtonTool btnForceBackup = new Infragistics.Win.UltraWinToolbars.ButtonTool("Force Backup");
            Infragistics.Win.UltraWinToolbars.ButtonTool btnCompactDatabase = new Infragistics.Win.UltraWinToolbars.ButtonTool("Compact Database File");
            Infragistics.Win.UltraWinToolbars.ButtonTool btnManageFilters = new Infragistics.Win.UltraWinToolbars.ButtonTool("Manage Activities Filters");
            Infragistics.Win.UltraWinToolbars.ButtonTool btnWebMailVerifications = new Infragistics.Win.UltraWinToolbars.ButtonTool("Verify and Add E-mail(s)...");
            Infragistics.Win.UltraWinToolbars.ButtonTool btnTools = new Infragistics.Win.UltraWinToolbars.ButtonTool("Preferences");
            Infragistics.Win.UltraWinToolbars.ButtonTool btnDebugWindow = new Infragistics.Win.UltraWinToolbars.ButtonTool("Debug Window");
            Infragistics.Win.UltraWinToolbars.ButtonTool btnAdsMonitor = new Infragistics.Win.UltraWinToolbars.ButtonTool("Ads Monitor");
            Infragistics.Win.UltraWinToolbars.ButtonTool btnTestWindow = new Infragistics.Win.UltraWinToolbars.ButtonTool("Test Window");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool AdsMenutool = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Ads");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool helpMPM = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Help");
            Infragistics.Win.UltraWinToolbars.ButtonTool helpContents = new Infragistics.Win.UltraWinToolbars.ButtonTool("Contents");
            Infragistics.Win.UltraWinToolbars.ButtonTool helpOnlineSupportMPM = new Infragistics.Win.UltraWinToolbars.ButtonTool("OnlineSupport");
            Infragistics.Win.UltraWinToolbars.ButtonTool btnReportBug = new Infragistics.Win.UltraWinToolbars.ButtonTool("Send Feedback");
            Infragistics.Win.UltraWinToolbars.ButtonTool helpWelcomeScreenMPM = new Infragistics.Win.UltraWinToolbars.ButtonTool("Welcome Screen");
            Infragistics.Win.UltraWinToolbars.ButtonTool Help_GetLatestMPM = new Infragistics.Win.UltraWinToolbars.ButtonTool("Get Latest Version...");
            Infragistics.Win.UltraWinToolbars.ButtonTool helpAbout = new Infragistics.Win.UltraWinToolbars.ButtonTool("About Accomplice");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool contextCreateNewMPM = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("New");
            Infragistics.Win.UltraWinToolbars.ButtonTool newActMPM = new Infragistics.Win.UltraWinToolbars.ButtonTool("Activity");
            Infragistics.Win.UltraWinToolbars.ButtonTool newNoteMPM = new Infragistics.Win.UltraWinToolbars.ButtonTool("Note");
            Infragistics.Win.UltraWinToolbars.ButtonTool newContactMPM = new Infragistics.Win.UltraWinToolbars.ButtonTool("Contact");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool ContextImportExportMPM = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Import/Export");
            Infragistics.Win.UltraWinToolbars.ButtonTool ctxImportTsvMPM = new Infragistics.Win.UltraWinToolbars.ButtonTool("Import Activities from Spreadsheet...");
            Infragistics.Win.UltraWinToolbars.ButtonTool ctxExportTsvMPM = new Infragistics.Win.UltraWinToolbars.ButtonTool("Export Activities to Spreadsheet...");
            Infragistics.Win.UltraWinToolbars.ButtonTool ctxSyncTasksMPM = new Infragistics.Win.UltraWinToolbars.ButtonTool("Activities with Outlook Tasks");
            Infragistics.Win.UltraWinToolbars.ButtonTool ctxSyncContactsMPM = new Infragistics.Win.UltraWinToolbars.ButtonTool("Contacts with Outlook Contacts");
            Infragistics.Win.UltraWinToolbars.ButtonTool ctxImportSmartMPM = new Infragistics.Win.UltraWinToolbars.ButtonTool("Import Notes from Rich Text Files");
            Infragistics.Win.UltraWinToolbars.ButtonTool ctxExportSmartMPM = new Infragistics.Win.UltraWinToolbars.ButtonTool("Export Notes to Rich Text Files");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool contextSynchronizeMPM = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Synchronize");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool contextDeleteMPM = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Delete");
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Form1));
            Infragistics.Win.UltraWinToolbars.ButtonTool delActivityMPM = new Infragistics.Win.UltraWinToolbars.ButtonTool("Selected Activity");
            Infragistics.Win.UltraWinToolbars.ButtonTool delNoteMPM = new Infragistics.Win.UltraWinToolbars.ButtonTool("Selected Note");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool viewNotesMenuTool = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Shared Notes");
            Infragistics.Win.UltraWinToolbars.ButtonTool notMineOnly = new Infragistics.Win.UltraWinToolbars.ButtonTool("My Notes Only");
            Infragistics.Win.UltraWinToolbars.ButtonTool notSharedOnly = new Infragistics.Win.UltraWinToolbars.ButtonTool("Shared Notes Only");
            Infragistics.Win.UltraWinToolbars.ButtonTool notAll = new Infragistics.Win.UltraWinToolbars.ButtonTool("All Notes");
            Infragistics.Win.UltraWinToolbars.ButtonTool syncSend = new Infragistics.Win.UltraWinToolbars.ButtonTool("Send/Receive");
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool btnExpandOrCollapseToDashboardForContextMenu = new Infragistics.Win.UltraWinToolbars.ButtonTool("ExpandCollapseToDashboard");
            Infragistics.Win.UltraWinToolbars.ButtonTool newActivityMenuTool = new Infragistics.Win.UltraWinToolbars.ButtonTool("Activity");
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool newNoteMenuTool = new Infragistics.Win.UltraWinToolbars.ButtonTool("Note");
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool newContactMenuTool = new Infragistics.Win.UltraWinToolbars.ButtonTool("Contact");
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool importActivitiesMenuTool = new Infragistics.Win.UltraWinToolbars.ButtonTool("Import Activities from Spreadsheet...");
            Infragistics.Win.UltraWinToolbars.ButtonTool exportActivitiesMenuTool = new Infragistics.Win.UltraWinToolbars.ButtonTool("Export Activities to Spreadsheet...");
            Infragistics.Win.UltraWinToolbars.ButtonTool importNotesMenuTool = new Infragistics.Win.UltraWinToolbars.ButtonTool("Import Notes from Rich Text Files");
            Infragistics.Win.UltraWinToolbars.ButtonTool exportNotesMenuTool = new Infragistics.Win.UltraWinToolbars.ButtonTool("Export Notes to Rich Text Files");
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool syncTasks = btnSyncTasks = new Infragistics.Win.UltraWinToolbars.ButtonTool("Activities with Outlook Tasks");
            Infragistics.Win.UltraWinToolbars.ButtonTool syncContacts = new Infragistics.Win.UltraWinToolbars.ButtonTool("Contacts with Outlook Contacts");
            Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool cut = new Infragistics.Win.UltraWinToolbars.ButtonTool("Cut");
            Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool copy = new Infragistics.Win.UltraWinToolbars.ButtonTool("Copy");
            Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool paste = new Infragistics.Win.UltraWinToolbars.ButtonTool("Paste");
            Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool activityLinkMenuTool = new Infragistics.Win.UltraWinToolbars.ButtonTool("Link Activity to Note");
            Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool actovotyUnlinkMenuTool = new Infragistics.Win.UltraWinToolbars.ButtonTool("Unlink Activity and Note");
            Infragistics.Win.UltraWinToolbars.ButtonTool contactsMenuTool = new Infragistics.Win.UltraWinToolbars.ButtonTool("Contacts...");
            Infragistics.Win.Appearance appearance19 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool exit2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Exit");
            Infragistics.Win.UltraWinToolbars.ButtonTool SelectedActivityMenuTool = new Infragistics.Win.UltraWinToolbars.ButtonTool("Selected Activity");
            Infragistics.Win.UltraWinToolbars.ButtonTool SelectedNoteMenuTool = new Infragistics.Win.UltraWinToolbars.ButtonTool("Selected Note");
            Infragistics.Win.UltraWinToolbars.ButtonTool manageFiltersMenuTool = new Infragistics.Win.UltraWinToolbars.ButtonTool("Filter Activities...");
            Infragistics.Win.Appearance appearance20 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool btnExpandAll = new Infragistics.Win.UltraWinToolbars.ButtonTool("Expand All Activities");
            Infragistics.Win.Appearance appearance21 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool btnCollapseAll = new Infragistics.Win.UltraWinToolbars.ButtonTool("Collapse All Activities");
            Infragistics.Win.Appearance appearance22 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool actFilerByPersonMenuTool = new Infragistics.Win.UltraWinToolbars.ButtonTool("View Activity by Person...");
            Infragistics.Win.UltraWinToolbars.ButtonTool emphMineOnly = new Infragistics.Win.UltraWinToolbars.ButtonTool("My Notes Only");
            Infragistics.Win.UltraWinToolbars.ButtonTool emphShareOnly = new Infragistics.Win.UltraWinToolbars.ButtonTool("Shared Notes Only");
            Infragistics.Win.UltraWinToolbars.ButtonTool emphAll = new Infragistics.Win.UltraWinToolbars.ButtonTool("All Notes");
            Infragistics.Win.UltraWinToolbars.ButtonTool findGotoDateMenuTool = new Infragistics.Win.UltraWinToolbars.ButtonTool("Go to Date in Notebook...");
            Infragistics.Win.UltraWinToolbars.ButtonTool findActivityMenuTool = new Infragistics.Win.UltraWinToolbars.ButtonTool("Find Activity");
            Infragistics.Win.UltraWinToolbars.ButtonTool findNoteMenuTool = new Infragistics.Win.UltraWinToolbars.ButtonTool("Find Note");
            Infragistics.Win.UltraWinToolbars.ButtonTool findNextMenuTool = new Infragistics.Win.UltraWinToolbars.ButtonTool("Find Next");
            Infragistics.Win.UltraWinToolbars.ButtonTool shareEditDelegatesMenuTool = new Infragistics.Win.UltraWinToolbars.ButtonTool("Share Activity");
            Infragistics.Win.UltraWinToolbars.ButtonTool optForceSave = new Infragistics.Win.UltraWinToolbars.ButtonTool("Force Save");
            Infragistics.Win.Appearance appearance23 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool forceBackupMenuTool = new Infragistics.Win.UltraWinToolbars.ButtonTool("Force Backup");
            Infragistics.Win.UltraWinToolbars.ButtonTool debugWindowMenuTool = new Infragistics.Win.UltraWinToolbars.ButtonTool("Debug Window");
            Infragistics.Win.UltraWinToolbars.ButtonTool testingMenuTool = new Infragistics.Win.UltraWinToolbars.ButtonTool("Test Window");
            Infragistics.Win.UltraWinToolbars.ButtonTool testMenuTool = new Infragistics.Win.UltraWinToolbars.ButtonTool("Test Send");
            Infragistics.Win.UltraWinToolbars.ButtonTool verifyWebmailMenuTool = new Infragistics.Win.UltraWinToolbars.ButtonTool("Verify and Add E-mail(s)...");
            Infragistics.Win.UltraWinToolbars.ButtonTool TestMenuTool = new Infragistics.Win.UltraWinToolbars.ButtonTool("Preferences");
            Infragistics.Win.UltraWinToolbars.ButtonTool aboutHelpContents = new Infragistics.Win.UltraWinToolbars.ButtonTool("Contents");
            Infragistics.Win.UltraWinToolbars.ButtonTool online = new Infragistics.Win.UltraWinToolbars.ButtonTool("OnlineSupport");
            Infragistics.Win.UltraWinToolbars.ButtonTool AboutBox = new Infragistics.Win.UltraWinToolbars.ButtonTool("About Accomplice");
            Infragistics.Win.UltraWinToolbars.ButtonTool printIt2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Print...");
            Infragistics.Win.Appearance appearance24 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.StateButtonTool autoSync = autoSyncStateButton = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Autosynchronize", "");
            Infragistics.Win.UltraWinToolbars.StateButtonTool viewModeList = new Infragistics.Win.UltraWinToolbars.StateButtonTool("List View", "ViewType");
            Infragistics.Win.Appearance appearance25 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.StateButtonTool viewModeOutline = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Indented Outline View", "ViewType");
            Infragistics.Win.Appearance appearance26 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.StateButtonTool filterNotesByActivityStateButton = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Filter Notes by Selected Activity and Subs", "");
            Infragistics.Win.UltraWinToolbars.ButtonTool manageFiltersBtn = new Infragistics.Win.UltraWinToolbars.ButtonTool("Manage Activities Filters");
            Infragistics.Win.UltraWinToolbars.ButtonTool printPreviewMenuTool = new Infragistics.Win.UltraWinToolbars.ButtonTool("Print Preview...");
            Infragistics.Win.Appearance appearance27 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool shareReceiveButtonMenuTool = new Infragistics.Win.UltraWinToolbars.ButtonTool("Accept All Sharing Requests...");
            Infragistics.Win.UltraWinToolbars.ButtonTool findMenuTool = new Infragistics.Win.UltraWinToolbars.ButtonTool("Search");
            Infragistics.Win.Appearance appearance28 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool compactDbMenuTool = new Infragistics.Win.UltraWinToolbars.ButtonTool("Compact Database File");
            Infragistics.Win.UltraWinToolbars.LabelTool expandingSpacer2 = new Infragistics.Win.UltraWinToolbars.LabelTool("ExpandingSpacer");
            Infragistics.Win.UltraWinToolbars.LabelTool rightSpacer = new Infragistics.Win.UltraWinToolbars.LabelTool("RightPaddingSpacer");
            Infragistics.Win.UltraWinToolbars.ComboBoxTool howDoI_Left = new Infragistics.Win.UltraWinToolbars.ComboBoxTool("HowDoI");
            Infragistics.Win.ValueList howDoI_RightValueList = new Infragistics.Win.ValueList(0);
            Infragistics.Win.ValueListItem valueListItem1 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.UltraWinToolbars.ButtonTool viewColumnsMenuTool2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Choose Activity Columns...");
            Infragistics.Win.UltraWinToolbars.ButtonTool shareReceiveFromOthersBtn = new Infragistics.Win.UltraWinToolbars.ButtonTool("Accept All Observer Offers");
            Infragistics.Win.UltraWinToolbars.ButtonTool btnReportBug2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Send Feedback");
            Infragistics.Win.UltraWinToolbars.ControlContainerTool feedbackContainer2 = new Infragistics.Win.UltraWinToolbars.ControlContainerTool("FeedbackContainer");
            Infragistics.Win.UltraWinToolbars.StateButtonTool btnDashboard = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Dashboard Ads", "AdsMode");
            Infragistics.Win.UltraWinToolbars.StateButtonTool btnDetails = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Details Ads", "AdsMode");
            Infragistics.Win.UltraWinToolbars.StateButtonTool btnNoAds = new Infragistics.Win.UltraWinToolbars.StateButtonTool("No Ads", "AdsMode");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool adsMenu = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Ads");
            Infragistics.Win.UltraWinToolbars.StateButtonTool btnDashboardMenu = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Dashboard Ads", "AdsMode");
            Infragistics.Win.UltraWinToolbars.StateButtonTool btnDetailsMenu = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Details Ads", "AdsMode");
            Infragistics.Win.UltraWinToolbars.StateButtonTool btnNoAdsMenu = new Infragistics.Win.UltraWinToolbars.StateButtonTool("No Ads", "AdsMode");
            Infragistics.Win.UltraWinToolbars.ButtonTool showWelcomeScreenAgainMenuTool = new Infragistics.Win.UltraWinToolbars.ButtonTool("Welcome Screen");
            Infragistics.Win.UltraWinToolbars.ButtonTool showAdsMonitorMenuTool = new Infragistics.Win.UltraWinToolbars.ButtonTool("Ads Monitor");
            Infragistics.Win.UltraWinToolbars.ControlContainerTool btnVerifyEmails2 = new Infragistics.Win.UltraWinToolbars.ControlContainerTool("VerifyEmailsContainer");
            Infragistics.Win.UltraWinToolbars.ButtonTool Help_GetLatest = btnGetLatestVersion = new Infragistics.Win.UltraWinToolbars.ButtonTool("Get Latest Version...");
            this.lblVerifyEmails = new Infragistics.Win.Misc.UltraLabel();
            this.lblUserFeedback = new Infragistics.Win.Misc.UltraLabel();
            this.Form1_Fill_Panel = new System.Windows.Forms.Panel();
            this.mainForm1 = new Solnotec.MainForm();
            this.mainAppToolbarsManager = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this._Form1_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._Form1_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._Form1_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._Form1_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.toolTipManager = new Infragistics.Win.UltraWinToolTip.UltraToolTipManager(this.components);
            this.Form1_Fill_Panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mainAppToolbarsManager)).BeginInit();
            this.SuspendLayout();
            // 
            // lblVerifyEmails
            // 
            appearance1.BorderColor = System.Drawing.Color.DarkOrange;
            appearance1.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance1.FontData.BoldAsString = "True";
            appearance1.FontData.UnderlineAsString = "True";
            appearance1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
            appearance1.TextVAlignAsString = "Bottom";
            this.lblVerifyEmails.Appearance = appearance1;
            this.lblVerifyEmails.AutoSize = true;
            this.lblVerifyEmails.BackColorInternal = System.Drawing.Color.FromArgb(((int)(((byte)(176)))), ((int)(((byte)(206)))), ((int)(((byte)(255)))));
            appearance2.FontData.UnderlineAsString = "True";
            this.lblVerifyEmails.HotTrackAppearance = appearance2;
            this.lblVerifyEmails.Location = new System.Drawing.Point(312, 241);
            this.lblVerifyEmails.Name = "lblVerifyEmails";
            this.lblVerifyEmails.Padding = new System.Drawing.Size(8, 0);
            this.lblVerifyEmails.Size = new System.Drawing.Size(125, 15);
            this.lblVerifyEmails.TabIndex = 2;
            this.lblVerifyEmails.Text = "Verify My Emails...";
            ultraToolTipInfo1.ToolTipTitle = "Click to Enter Verification Codes";
            this.toolTipManager.SetUltraToolTip(this.lblVerifyEmails, ultraToolTipInfo1);
            this.lblVerifyEmails.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.lblVerifyEmails.Click += new System.EventHandler(this.lblVerifyEmails_Click);
            // 
            // lblUserFeedback
            // 
            appearance3.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance3.FontData.BoldAsString = "True";
            appearance3.FontData.UnderlineAsString = "True";
            appearance3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
            appearance3.TextVAlignAsString = "Bottom";
            this.lblUserFeedback.Appearance = appearance3;
            this.lblUserFeedback.AutoSize = true;
            this.lblUserFeedback.BackColorInternal = System.Drawing.Color.FromArgb(((int)(((byte)(176)))), ((int)(((byte)(206)))), ((int)(((byte)(255)))));
            appearance4.FontData.UnderlineAsString = "True";
            this.lblUserFeedback.HotTrackAppearance = appearance4;
            this.lblUserFeedback.Location = new System.Drawing.Point(568, 32);
            this.lblUserFeedback.Name = "lblUserFeedback";
            this.lblUserFeedback.Padding = new System.Drawing.Size(8, 0);
            this.lblUserFeedback.Size = new System.Drawing.Size(85, 15);
            this.lblUserFeedback.TabIndex = 1;
            this.lblUserFeedback.Text = "Feedback...";
            this.lblUserFeedback.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.lblUserFeedback.Click += new System.EventHandler(this.lblUserFeedback_Click);
            // 
            // Form1_Fill_Panel
            // 
            this.Form1_Fill_Panel.Controls.Add(this.lblUserFeedback);
            this.Form1_Fill_Panel.Controls.Add(this.lblVerifyEmails);
            this.Form1_Fill_Panel.Controls.Add(this.mainForm1);
            this.Form1_Fill_Panel.Cursor = System.Windows.Forms.Cursors.Default;
            this.Form1_Fill_Panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Form1_Fill_Panel.Location = new System.Drawing.Point(0, 73);
            this.Form1_Fill_Panel.Name = "Form1_Fill_Panel";
            this.Form1_Fill_Panel.Size = new System.Drawing.Size(736, 451);
            this.Form1_Fill_Panel.TabIndex = 0;
            // 
            // mainForm1
            // 
            this.mainForm1.ActivePaneIndex = 0;
            this.mainForm1.BackColor = System.Drawing.SystemColors.Control;
            this.mainForm1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainForm1.IsCollapsedToDashboard = false;
            this.mainForm1.Location = new System.Drawing.Point(0, 0);
            this.mainForm1.Name = "mainForm1";
            this.mainForm1.Size = new System.Drawing.Size(736, 451);
            this.mainForm1.TabIndex = 0;
            this.mainForm1.UseMiniBar = true;
            // 
            // mainAppToolbarsManager
            // 
            this.mainAppToolbarsManager.DesignerFlags = 1;
            appearance5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(176)))), ((int)(((byte)(206)))), ((int)(((byte)(255)))));
            appearance5.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            this.mainAppToolbarsManager.DockAreaAppearance = appearance5;
            this.mainAppToolbarsManager.DockWithinContainer = this;
            this.mainAppToolbarsManager.ImageTransparentColor = System.Drawing.Color.Magenta;
            appearance6.BackColor = System.Drawing.Color.WhiteSmoke;
            this.mainAppToolbarsManager.MenuSettings.Appearance = appearance6;
            AdsMode.AllowAllUp = false;
            ViewType.AllowAllUp = false;
            this.mainAppToolbarsManager.OptionSets.Add(AdsMode);
            this.mainAppToolbarsManager.OptionSets.Add(ViewType);
            this.mainAppToolbarsManager.RuntimeCustomizationOptions = Infragistics.Win.UltraWinToolbars.RuntimeCustomizationOptions.None;
            this.mainAppToolbarsManager.ShowFullMenusDelay = 500;
            this.mainAppToolbarsManager.ShowQuickCustomizeButton = false;
            this.mainAppToolbarsManager.Style = Infragistics.Win.UltraWinToolbars.ToolbarStyle.OfficeXP;
            MainMenuBar.DockedColumn = 0;
            MainMenuBar.DockedRow = 0;
            MainMenuBar.IsMainMenuBar = true;
            MainMenuBar.Settings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
            MainMenuBar.Settings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
            MainMenuBar.Settings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
            MainMenuBar.Text = "UltraToolbar1";
            btnSendReceive.InstanceProps.IsFirstInGroup = true;
            btnExpandOrCollapseToDashboard.InstanceProps.IsFirstInGroup = true;
            verifyEmailsContainer.CanSetWidth = true;
            verifyEmailsContainer.Control = this.lblVerifyEmails;
            verifyEmailsContainer.InstanceProps.Width = 127;
            feedbackContainer.CanSetWidth = true;
            feedbackContainer.Control = this.lblUserFeedback;
            feedbackContainer.InstanceProps.Width = 87;
            MainMenuBar.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            fileMenu,
            editMenu,
            viewMenu,
            findMenu,
            shareMenu,
            toolsMenu,
            helpMenu,
            btnSendReceive,
            btnExpandOrCollapseToDashboard,
            expandingSpacer,
            verifyEmailsContainer,
            feedbackContainer,
            howDoITool});
            this.mainAppToolbarsManager.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            MainMenuBar});
            appearance7.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(176)))), ((int)(((byte)(206)))), ((int)(((byte)(255)))));
            appearance7.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance7.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(176)))), ((int)(((byte)(206)))), ((int)(((byte)(255)))));
            this.mainAppToolbarsManager.ToolbarSettings.Appearance = appearance7;
            this.mainAppToolbarsManager.ToolbarSettings.BorderStyleDocked = Infragistics.Win.UIElementBorderStyle.Solid;
            this.mainAppToolbarsManager.ToolbarSettings.GrabHandleStyle = Infragistics.Win.UltraWinToolbars.GrabHandleStyle.None;
            fileMPM.SharedProps.Caption = "&File";
            FileImportExportMPM.InstanceProps.IsFirstInGroup = true;
            fileContactsMPM.InstanceProps.IsFirstInGroup = true;
            exit.InstanceProps.IsFirstInGroup = true;
            fileMPM.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            createNewMPM,
            FileImportExportMPM,
            fileContactsMPM,
            printPreview,
            printIt,
            exit});
            editMP.SharedProps.Caption = "&Edit";
            deleteMPM.InstanceProps.IsFirstInGroup = true;
            EditSearchMenuTool.InstanceProps.IsFirstInGroup = true;
            editMP.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            editCutMPM,
            editCopyMPM,
            editPasteMPM,
            deleteMPM,
            EditSearchMenuTool});
            viewMPM.SharedProps.Caption = "&View";
            estbListView.InstanceProps.IsFirstInGroup = true;
            estbOutlineView.Checked = true;
            viewColumnsMenuTool.InstanceProps.IsFirstInGroup = true;
            viewMPM.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            estbListView,
            estbOutlineView,
            viewExpandAllMPM,
            viewCollapseAllMPM,
            viewColumnsMenuTool});
            findMenuPopupTool.SharedProps.Caption = "&Find";
            findMenuPopupTool.SharedProps.Enabled = false;
            findMenuPopupTool.SharedProps.Visible = false;
            findMenuPopupTool.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            findGotoDateMPM,
            findActivityMPM,
            findNoteMPM,
            findNextMPM});
            shareMPM.SharedProps.Caption = "Sh&are";
            shareAutosync.MenuDisplayStyle = Infragistics.Win.UltraWinToolbars.StateButtonMenuDisplayStyle.DisplayToolImage;
            shareReceiveOffers.InstanceProps.IsFirstInGroup = true;
            shareMPM.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            shareSendReceive,
            shareAutosync,
            shareReceiveOffers,
            shareReceiveFromOthers});
            toolsMPM.SharedProps.Caption = "&Tools";
            btnManageFilters.InstanceProps.IsFirstInGroup = true;
            btnWebMailVerifications.InstanceProps.IsFirstInGroup = true;
            btnDebugWindow.InstanceProps.IsFirstInGroup = true;
            toolsMPM.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            btnForceSave,
            btnForceBackup,
            btnCompactDatabase,
            btnManageFilters,
            btnWebMailVerifications,
            btnTools,
            btnDebugWindow,
            btnAdsMonitor,
            btnTestWindow,
            AdsMenutool});
            helpMPM.SharedProps.Caption = "&Help";
            btnReportBug.InstanceProps.IsFirstInGroup = true;
            helpWelcomeScreenMPM.InstanceProps.IsFirstInGroup = true;
            helpMPM.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            helpContents,
            helpOnlineSupportMPM,
            btnReportBug,
            helpWelcomeScreenMPM,
            Help_GetLatestMPM,
            helpAbout});
            contextCreateNewMPM.SharedProps.Caption = "&New";
            contextCreateNewMPM.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            newActMPM,
            newNoteMPM,
            newContactMPM});
            ContextImportExportMPM.SharedProps.Caption = "Import/&Export";
            ContextImportExportMPM.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            ctxImportTsvMPM,
            ctxExportTsvMPM,
            ctxSyncTasksMPM,
            ctxSyncContactsMPM,
            ctxImportSmartMPM,
            ctxExportSmartMPM});
            contextSynchronizeMPM.SharedProps.Caption = "&Synchronize";
            appearance8.Image = ((object)(resources.GetObject("appearance8.Image")));
            contextDeleteMPM.SharedProps.AppearancesSmall.Appearance = appearance8;
            contextDeleteMPM.SharedProps.Caption = "&Delete";
            contextDeleteMPM.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            delActivityMPM,
            delNoteMPM});
            viewNotesMenuTool.SharedProps.Caption = "Shared &Notes";
            viewNotesMenuTool.SharedProps.Enabled = false;
            viewNotesMenuTool.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            notMineOnly,
            notSharedOnly,
            notAll});
            appearance9.AlphaLevel = ((short)(96));
            appearance9.Image = ((object)(resources.GetObject("appearance9.Image")));
            appearance9.ImageAlpha = Infragistics.Win.Alpha.UseAlphaLevel;
            syncSend.SharedProps.AppearancesSmall.Appearance = appearance9;
            syncSend.SharedProps.Caption = "&Send/Receive";
            syncSend.SharedProps.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageAndText;
            btnExpandOrCollapseToDashboardForContextMenu.SharedProps.Caption = "&Collapse to Dashboard";
            btnExpandOrCollapseToDashboardForContextMenu.SharedProps.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageAndText;
            appearance10.Image = ((object)(resources.GetObject("appearance10.Image")));
            newActivityMenuTool.SharedProps.AppearancesSmall.Appearance = appearance10;
            newActivityMenuTool.SharedProps.Caption = "&Activity";
            newActivityMenuTool.SharedProps.Shortcut = System.Windows.Forms.Shortcut.CtrlN;
            appearance11.Image = ((object)(resources.GetObject("appearance11.Image")));
            newNoteMenuTool.SharedProps.AppearancesSmall.Appearance = appearance11;
            newNoteMenuTool.SharedProps.Caption = "&Note";
            newNoteMenuTool.SharedProps.Shortcut = System.Windows.Forms.Shortcut.CtrlK;
            appearance12.Image = ((object)(resources.GetObject("appearance12.Image")));
            newContactMenuTool.SharedProps.AppearancesSmall.Appearance = appearance12;
            newContactMenuTool.SharedProps.Caption = "&Contact";
            importActivitiesMenuTool.SharedProps.Caption = "&Import Activities from Spreadsheet...";
            exportActivitiesMenuTool.SharedProps.Caption = "&Export Activities to Spreadsheet...";
            importNotesMenuTool.SharedProps.Caption = "Import &Notes...";
            appearance13.Image = ((object)(resources.GetObject("appearance13.Image")));
            exportNotesMenuTool.SharedProps.AppearancesSmall.Appearance = appearance13;
            exportNotesMenuTool.SharedProps.Caption = "Export Notes to &Rich Text Files...";
            syncTasks.SharedProps.Caption = "Sync Activities with Outlook &Tasks";
            appearance14.ForeColor = System.Drawing.Color.Gray;
            syncContacts.SharedProps.AppearancesSmall.Appearance = appearance14;
            syncContacts.SharedProps.Caption = "Sync Contacts with Outlook &Contacts...";
            appearance15.Image = ((object)(resources.GetObject("appearance15.Image")));
            cut.SharedProps.AppearancesSmall.Appearance = appearance15;
            cut.SharedProps.Caption = "Cu&t";
            cut.SharedProps.Enabled = false;
            cut.SharedProps.Visible = false;
            appearance16.Image = ((object)(resources.GetObject("appearance16.Image")));
            copy.SharedProps.AppearancesSmall.Appearance = appearance16;
            copy.SharedProps.Caption = "&Copy";
            copy.SharedProps.Enabled = false;
            copy.SharedProps.Visible = false;
            appearance17.Image = ((object)(resources.GetObject("appearance17.Image")));
            paste.SharedProps.AppearancesSmall.Appearance = appearance17;
            paste.SharedProps.Caption = "&Paste";
            paste.SharedProps.Enabled = false;
            paste.SharedProps.Visible = false;
            appearance18.Image = ((object)(resources.GetObject("appearance18.Image")));
            activityLinkMenuTool.SharedProps.AppearancesSmall.Appearance = appearance18;
            activityLinkMenuTool.SharedProps.Caption = "&Link Activity to Note";
            actovotyUnlinkMenuTool.SharedProps.Caption = "&Unlink Activity and Note";
            appearance19.Image = ((object)(resources.GetObject("appearance19.Image")));
            contactsMenuTool.SharedProps.AppearancesSmall.Appearance = appearance19;
            contactsMenuTool.SharedProps.Caption = "&Contacts...";
            exit2.SharedProps.Caption = "E&xit";
            SelectedActivityMenuTool.SharedProps.Caption = "Selected &Activity";
            SelectedNoteMenuTool.SharedProps.Caption = "Selected &Note";
            appearance20.Image = ((object)(resources.GetObject("appearance20.Image")));
            manageFiltersMenuTool.SharedProps.AppearancesSmall.Appearance = appearance20;
            manageFiltersMenuTool.SharedProps.Caption = "Activities Lists";
            appearance21.Image = ((object)(resources.GetObject("appearance21.Image")));
            btnExpandAll.SharedProps.AppearancesSmall.Appearance = appearance21;
            btnExpandAll.SharedProps.Caption = "Expand A&ll Activities";
            appearance22.Image = ((object)(resources.GetObject("appearance22.Image")));
            btnCollapseAll.SharedProps.AppearancesSmall.Appearance = appearance22;
            btnCollapseAll.SharedProps.Caption = "&Collapse All Activities";
            actFilerByPersonMenuTool.SharedProps.Caption = "View Activity by &Person...";
            actFilerByPersonMenuTool.SharedProps.Enabled = false;
            emphMineOnly.SharedProps.Caption = "&My Notes Only";
            emphMineOnly.SharedProps.Enabled = false;
            emphShareOnly.SharedProps.Caption = "&Shared Notes Only";
            emphShareOnly.SharedProps.Enabled = false;
            emphAll.SharedProps.Caption = "&All Notes";
            emphAll.SharedProps.Enabled = false;
            findGotoDateMenuTool.SharedProps.Caption = "&Go to Date in Notebook...";
            findGotoDateMenuTool.SharedProps.Enabled = false;
            findActivityMenuTool.SharedProps.Caption = "Find &Activity";
            findActivityMenuTool.SharedProps.Enabled = false;
            findNoteMenuTool.SharedProps.Caption = "Find &Note";
            findNoteMenuTool.SharedProps.Enabled = false;
            findNextMenuTool.SharedProps.Caption = "Find Ne&xt";
            findNextMenuTool.SharedProps.Enabled = false;
            shareEditDelegatesMenuTool.SharedProps.Caption = "&Edit";
            appearance23.Image = ((object)(resources.GetObject("appearance23.Image")));
            optForceSave.SharedProps.AppearancesSmall.Appearance = appearance23;
            optForceSave.SharedProps.Caption = "Force &Save";
            forceBackupMenuTool.SharedProps.Caption = "Force &Backup";
            debugWindowMenuTool.SharedProps.Caption = "&Debug Window";
            testingMenuTool.SharedProps.Caption = "&Test Window";
            testMenuTool.SharedProps.Caption = "Test S&end";
            verifyWebmailMenuTool.SharedProps.Caption = "&Verify and Add E-mail(s)...";
            TestMenuTool.SharedProps.Caption = "&Preferences";
            aboutHelpContents.SharedProps.Caption = "&Contents";
            aboutHelpContents.SharedProps.Shortcut = System.Windows.Forms.Shortcut.F1;
            online.SharedProps.Caption = "&Online Support (FAQ, Tutorials, etc.)...";
            AboutBox.SharedProps.Caption = "&About Accomplice";
            appearance24.Image = ((object)(resources.GetObject("appearance24.Image")));
            printIt2.SharedProps.AppearancesSmall.Appearance = appearance24;
            printIt2.SharedProps.Caption = "&Print...";
            printIt2.SharedProps.Shortcut = System.Windows.Forms.Shortcut.CtrlP;
            autoSync.MenuDisplayStyle = Infragistics.Win.UltraWinToolbars.StateButtonMenuDisplayStyle.DisplayToolImage;
            autoSync.SharedProps.Caption = "&Auto Send/Receive";
            viewModeList.OptionSetKey = "ViewType";
            appearance25.Image = ((object)(resources.GetObject("appearance25.Image")));
            viewModeList.SharedProps.AppearancesSmall.Appearance = appearance25;
            viewModeList.SharedProps.Caption = "&List View";
            viewModeOutline.Checked = true;
            viewModeOutline.OptionSetKey = "ViewType";
            appearance26.Image = ((object)(resources.GetObject("appearance26.Image")));
            viewModeOutline.SharedProps.AppearancesSmall.Appearance = appearance26;
            viewModeOutline.SharedProps.Caption = "Indented &Outline View";
            filterNotesByActivityStateButton.MenuDisplayStyle = Infragistics.Win.UltraWinToolbars.StateButtonMenuDisplayStyle.DisplayToolImage;
            filterNotesByActivityStateButton.SharedProps.Caption = "&Filter Notes by Selected Activity and Subs";
            manageFiltersBtn.SharedProps.Caption = "&Manage Activities Lists";
            appearance27.Image = ((object)(resources.GetObject("appearance27.Image")));
            printPreviewMenuTool.SharedProps.AppearancesSmall.Appearance = appearance27;
            printPreviewMenuTool.SharedProps.Caption = "Print Preview...";
            shareReceiveButtonMenuTool.SharedProps.Caption = "Accept All Sharing Requests...";
            appearance28.Image = ((object)(resources.GetObject("appearance28.Image")));
            findMenuTool.SharedProps.AppearancesSmall.Appearance = appearance28;
            findMenuTool.SharedProps.Caption = "Search";
            findMenuTool.SharedProps.Shortcut = System.Windows.Forms.Shortcut.CtrlF;
            compactDbMenuTool.SharedProps.Caption = "Compact Database File";
            expandingSpacer2.SharedProps.Spring = true;
            howDoI_Left.SharedProps.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageAndText;
            howDoI_Left.SharedProps.ToolTipText = "Click to select a Help topic";
            valueListItem1.DataValue = "";
            valueListItem1.DisplayText = "How Do I...?";
            howDoI_RightValueList.ValueListItems.Add(valueListItem1);
            howDoI_Left.ValueList = howDoI_RightValueList;
            viewColumnsMenuTool2.SharedProps.Caption = "Choose Activity Columns...";
            shareReceiveFromOthersBtn.SharedProps.Caption = "Accept All Requests, Except Requests to Be an Owner";
            shareReceiveFromOthersBtn.SharedProps.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftO;
            btnReportBug2.SharedProps.Caption = "&Feedback...";
            feedbackContainer2.CanSetWidth = true;
            feedbackContainer2.Control = this.lblUserFeedback;
            feedbackContainer2.SharedProps.Caption = "FeedbackContainer";
            feedbackContainer2.SharedProps.Width = 87;
            btnDashboard.MenuDisplayStyle = Infragistics.Win.UltraWinToolbars.StateButtonMenuDisplayStyle.DisplayToolImage;
            btnDashboard.OptionSetKey = "AdsMode";
            btnDashboard.SharedProps.Caption = "Dashboard Sponsored Links";
            btnDashboard.SharedProps.Enabled = false;
            btnDashboard.SharedProps.Visible = false;
            btnDetails.MenuDisplayStyle = Infragistics.Win.UltraWinToolbars.StateButtonMenuDisplayStyle.DisplayToolImage;
            btnDetails.OptionSetKey = "AdsMode";
            btnDetails.SharedProps.Caption = "Details Sponsored Links";
            btnDetails.SharedProps.Enabled = false;
            btnDetails.SharedProps.Visible = false;
            btnNoAds.Checked = true;
            btnNoAds.MenuDisplayStyle = Infragistics.Win.UltraWinToolbars.StateButtonMenuDisplayStyle.DisplayToolImage;
            btnNoAds.OptionSetKey = "AdsMode";
            btnNoAds.SharedProps.Caption = "No Sponsored Links";
            btnNoAds.SharedProps.Enabled = false;
            btnNoAds.SharedProps.Visible = false;
            adsMenu.SharedProps.Caption = "Sponsored Links";
            adsMenu.SharedProps.Enabled = false;
            adsMenu.SharedProps.Visible = false;
            btnDashboardMenu.MenuDisplayStyle = Infragistics.Win.UltraWinToolbars.StateButtonMenuDisplayStyle.DisplayToolImage;
            btnDetailsMenu.MenuDisplayStyle = Infragistics.Win.UltraWinToolbars.StateButtonMenuDisplayStyle.DisplayToolImage;
            btnNoAdsMenu.Checked = true;
            btnNoAdsMenu.MenuDisplayStyle = Infragistics.Win.UltraWinToolbars.StateButtonMenuDisplayStyle.DisplayToolImage;
            adsMenu.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            btnDashboardMenu,
            btnDetailsMenu,
            btnNoAdsMenu});
            showWelcomeScreenAgainMenuTool.SharedProps.Caption = "&Welcome Screen";
            showAdsMonitorMenuTool.SharedProps.Caption = "Sponsored Links Monitor";
            btnVerifyEmails2.CanSetWidth = true;
            btnVerifyEmails2.Control = this.lblVerifyEmails;
            btnVerifyEmails2.SharedProps.Caption = "VerifyEmailsContainer";
            btnVerifyEmails2.SharedProps.Width = 127;
            Help_GetLatest.SharedProps.Caption = "&Get Latest Version...";
            this.mainAppToolbarsManager.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            fileMPM,
            editMP,
            viewMPM,
            findMenuPopupTool,
            shareMPM,
            toolsMPM,
            helpMPM,
            contextCreateNewMPM,
            ContextImportExportMPM,
            contextSynchronizeMPM,
            contextDeleteMPM,
            viewNotesMenuTool,
            syncSend,
            btnExpandOrCollapseToDashboardForContextMenu,
            newActivityMenuTool,
            newNoteMenuTool,
            newContactMenuTool,
            importActivitiesMenuTool,
            exportActivitiesMenuTool,
            importNotesMenuTool,
            exportNotesMenuTool,
            syncTasks,
            syncContacts,
            cut,
            copy,
            paste,
            activityLinkMenuTool,
            actovotyUnlinkMenuTool,
            contactsMenuTool,
            exit2,
            SelectedActivityMenuTool,
            SelectedNoteMenuTool,
            manageFiltersMenuTool,
            btnExpandAll,
            btnCollapseAll,
            actFilerByPersonMenuTool,
            emphMineOnly,
            emphShareOnly,
            emphAll,
            findGotoDateMenuTool,
            findActivityMenuTool,
            findNoteMenuTool,
            findNextMenuTool,
            shareEditDelegatesMenuTool,
            optForceSave,
            forceBackupMenuTool,
            debugWindowMenuTool,
            testingMenuTool,
            testMenuTool,
            verifyWebmailMenuTool,
            TestMenuTool,
            aboutHelpContents,
            online,
            AboutBox,
            printIt2,
            autoSync,
            viewModeList,
            viewModeOutline,
            filterNotesByActivityStateButton,
            manageFiltersBtn,
            printPreviewMenuTool,
            shareReceiveButtonMenuTool,
            findMenuTool,
            compactDbMenuTool,
            expandingSpacer2,
            rightSpacer,
            howDoI_Left,
            viewColumnsMenuTool2,
            shareReceiveFromOthersBtn,
            btnReportBug2,
            feedbackContainer2,
            btnDashboard,
            btnDetails,
            btnNoAds,
            adsMenu,
            showWelcomeScreenAgainMenuTool,
            showAdsMonitorMenuTool,
            btnVerifyEmails2,
            Help_GetLatest});
            this.mainAppToolbarsManager.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.mainAppToolbarsManager.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.mainAppToolbarsManager_ToolClick);
            this.mainAppToolbarsManager.ToolValueChanged += new Infragistics.Win.UltraWinToolbars.ToolEventHandler(this.mainAppToolbarsManager_ToolValueChanged);
            // 
            // _Form1_Toolbars_Dock_Area_Left
            // 
            this._Form1_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._Form1_Toolbars_Dock_Area_Left.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(176)))), ((int)(((byte)(206)))), ((int)(((byte)(255)))));
            this._Form1_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._Form1_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._Form1_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 73);
            this._Form1_Toolbars_Dock_Area_Left.Name = "_Form1_Toolbars_Dock_Area_Left";
            this._Form1_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 451);
            this._Form1_Toolbars_Dock_Area_Left.ToolbarsManager = this.mainAppToolbarsManager;
            // 
            // _Form1_Toolbars_Dock_Area_Right
            // 
            this._Form1_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._Form1_Toolbars_Dock_Area_Right.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(176)))), ((int)(((byte)(206)))), ((int)(((byte)(255)))));
            this._Form1_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._Form1_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._Form1_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(736, 73);
            this._Form1_Toolbars_Dock_Area_Right.Name = "_Form1_Toolbars_Dock_Area_Right";
            this._Form1_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 451);
            this._Form1_Toolbars_Dock_Area_Right.ToolbarsManager = this.mainAppToolbarsManager;
            // 
            // _Form1_Toolbars_Dock_Area_Top
            // 
            this._Form1_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._Form1_Toolbars_Dock_Area_Top.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(176)))), ((int)(((byte)(206)))), ((int)(((byte)(255)))));
            this._Form1_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._Form1_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._Form1_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._Form1_Toolbars_Dock_Area_Top.Name = "_Form1_Toolbars_Dock_Area_Top";
            this._Form1_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(736, 73);
            this._Form1_Toolbars_Dock_Area_Top.ToolbarsManager = this.mainAppToolbarsManager;
            // 
            // _Form1_Toolbars_Dock_Area_Bottom
            // 
            this._Form1_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._Form1_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(176)))), ((int)(((byte)(206)))), ((int)(((byte)(255)))));
            this._Form1_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._Form1_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._Form1_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 524);
            this._Form1_Toolbars_Dock_Area_Bottom.Name = "_Form1_Toolbars_Dock_Area_Bottom";
            this._Form1_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(736, 0);
            this._Form1_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.mainAppToolbarsManager;
            // 
            // toolTipManager
            // 
            this.toolTipManager.AutoPopDelay = 30000;
            this.toolTipManager.ContainingControl = this;
            this.toolTipManager.DisplayStyle = Infragistics.Win.ToolTipDisplayStyle.Default;
            // 
            // Form1
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            this.ClientSize = new System.Drawing.Size(736, 524);
            this.Controls.Add(this.Form1_Fill_Panel);
            this.Controls.Add(this._Form1_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._Form1_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._Form1_Toolbars_Dock_Area_Top);
            this.Controls.Add(this._Form1_Toolbars_Dock_Area_Bottom);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Form1";
            this.Text = "Form1";
            this.Form1_Fill_Panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.mainAppToolbarsManager)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion System Construction / Destruction


		/// <summary>
		/// Handler for MainForm.BeforeInitialize. It creates and shows the splash, and returns it
		/// as a Form to the code that raised the event.
		/// </summary>
		private static Form ShowSplash( object sender, EventArgs args )
		{
			Trace.WriteLine("splash = new Splash();","TEMP Form1::ShowSplash(object sender, EventArgs args)");
			// Stored in the static field so that CloseSplash, a separate handler, can close the
			// same instance.
			splash = new Splash();

			Trace.WriteLine("splash.Show();","TEMP Form1::ShowSplash(object sender, EventArgs args)");
			splash.Show();

			Trace.WriteLine("Application.DoEvents();","TEMP Form1::ShowSplash(object sender, EventArgs args)");
			// Pending messages are processed so the splash paints before initialization blocks the
			// UI thread.
			Application.DoEvents();

			// Returns the splash that is also held in the static field.
			return splash;
		} /* ShowSplash() */

		/// <summary>
		/// Handler for MainForm.AfterInitialize. ShowSplash must have run first and Main must have
		/// created mtx, because splash and mtx are both used without null checks.
		/// </summary>
		private static void CloseSplash( object sender, EventArgs args )
		{
			splash.Close();
			splash.Dispose();
			// Cleared so that the finished splash is not reachable through the static field.
			splash = null;

			// Both handlers are removed so the splash code runs once, even if MainForm raises
			// these events again.
			MainForm.BeforeInitialize -= new BeforeInitializeEventHandler( ShowSplash );
			MainForm.AfterInitialize  -= new EventHandler( CloseSplash );

			// The single-instance mutex is held only from Main until initialization ends. After it
			// is released and closed here, another process can create it again.
			mtx.ReleaseMutex();
			mtx.Close();
			// Cleared after Close, so the static field no longer holds the closed mutex.
			mtx = null;
		} /* CloseSplash() */


		/// <summary>
		/// Windows Forms needs a single-threaded apartment on the UI thread. The int result becomes
		/// the process exit code: 1 for a refused second instance, 0 otherwise.
		/// </summary>
		[STAThread]
		static int Main()
		{
			#region Check commandline for -stop; kill other processes and exit
			Trace.WriteLine("string[]\tcommandLineArgs = Environment.GetCommandLineArgs();","TEMP Form1::Main()");
			// Environment.GetCommandLineArgs puts the executable path at index 0, so the switch
			// search also scans that entry.
			string[] commandLineArgs = Environment.GetCommandLineArgs();
			Trace.WriteLine("for( int i=0; i<commandLineArgs.Length; i++ )","TEMP Form1::Main()");
			for( int i=0; i<commandLineArgs.Length; i++ )
			{
				Trace.WriteLine("commandLineArgs[i] = commandLineArgs[i].ToLower();","TEMP Form1::Main()");
				commandLineArgs[i] = commandLineArgs[i].ToLower();
			}
			Trace.WriteLine("int\t\t\tstopIndex = Util.ArrayFind( commandLineArgs, \"-stop\" );","TEMP Form1::Main()");
			// Util.ArrayFind gives a negative result when the switch is absent. The code below
			// relies on that, so "/stop" is tried only when "-stop" was not found.
			int stopIndex = Util.ArrayFind( commandLineArgs, "-stop" );
			Trace.WriteLine("if( stopIndex < 0 )","TEMP Form1::Main()");
			if( stopIndex < 0 )
			{
				Trace.WriteLine("stopIndex = Util.ArrayFind( commandLineArgs, \"/stop\" );","TEMP Form1::Main()");
				stopIndex = Util.ArrayFind( commandLineArgs, "/stop" );
			}
			Trace.WriteLine("if( stopIndex > -1 )","TEMP Form1::Main()");
			// Arguments were lowercased above, so "-STOP" and "/Stop" also match. If the next
			// argument is "true", other instances are asked to close their main window instead of
			// being killed.
			if( stopIndex > -1 )
			{
				try
				{
					string processName = Process.GetCurrentProcess().ProcessName;
					int    thisProcessId = Process.GetCurrentProcess().Id;
					string executable = Process.GetCurrentProcess().MainModule.FileName.ToLower();
					// Example: "app.exe -stop true" gives stopIndex 1 and length 3, and args[2] is
					// "true", so wait is true. With "app.exe -stop", length 2 is not greater than
					// 2, so wait is false and matching processes are killed.
					bool wait = commandLineArgs.Length > stopIndex+1 && commandLineArgs[stopIndex+1].ToLower()=="true";

					// Matches the process name and also the full executable path, and skips this
					// process. Same-named programs started from another path are left running.
					Process[] localByName = Process.GetProcessesByName( processName );
					// The whole loop sits inside one try, so an exception from any process's
					// MainModule or Kill ends the loop and leaves the remaining processes
					// untouched.
					foreach( Process p in localByName )
						if( p.MainModule.FileName.ToLower()==executable  &&  p.Id!=thisProcessId )
							if( wait )
							{
								// CloseMainWindow only posts a close request to the other process
								// and returns without waiting for it to exit.
								p.CloseMainWindow();
								p.CloseMainWindow();
							}
							else
								p.Kill();
				}
				catch( Exception x )
				{
					// Failure to stop others is only traced. This process still exits below with
					// code 0.
					Trace.WriteLineIf( App.TraceSwitch.TraceError, "Error responding to -stop, finding and killing other processes: "+x.Message );
				}

				// No form has run yet, so Application.Exit has no window to close here.
				// Environment.Exit below is what ends the process.
				Application.Exit();

				// Releases any pooled Firebird connections before the process ends.
				FirebirdSql.Data.FirebirdClient.FbConnection.ClearAllPools();
				Environment.Exit(0);

				// Never reached after Environment.Exit. The compiler still needs a return value.
				return 0;
			}
			#endregion Check commandline for -stop; kill other processes and exit


			Trace.WriteLine("mtx = new Mutex( true, \"AccompliceApp\", out created );","TEMP Form1::Main()");
			bool created;
			// The first argument requests initial ownership. created is true only when this call
			// made the mutex, and only then does this thread own it, which CloseSplash later
			// relies on when it calls ReleaseMutex.
			mtx = new Mutex( true, "AccompliceApp", out created );

			Trace.WriteLine("if( !created )","TEMP Form1::Main()");
			// The mutex is already owned elsewhere, so this process exits with code 1 and shows
			// nothing.
			if( !created )
			{
				Trace.WriteLineIf(App.TraceSwitch.TraceError, "This is a second instance of Accomplice without a profile.", "INFO" );
				return 1;
			}

			Trace.WriteLine("Main.BeforeInitialize += new EventHandler( ShowSplash );","TEMP Form1::Main()");
			// The static MainForm events are attached before the form is constructed, so the
			// handlers are in place for anything raised during construction.
			MainForm.BeforeInitialize += new BeforeInitializeEventHandler( ShowSplash );
			Trace.WriteLine("MainForm.AfterInitialize += new EventHandler( CloseSplash );","TEMP Form1::Main()");
			MainForm.AfterInitialize  += new EventHandler( CloseSplash );
			Trace.WriteLine("MainForm.UnexpectedExceptionThrown += new Solnotec.MainForm.UnexpectedExceptionThrownEventHandler(MainForm_UnexpectedExceptionThrown);","TEMP Form1::Main()");
			MainForm.UnexpectedExceptionThrown += new MainForm.UnexpectedExceptionThrownEventHandler(MainForm_UnexpectedExceptionThrown);
			Trace.WriteLine("Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(Application_ThreadException);","TEMP Form1::Main()");
			// Catches exceptions that reach the message loop unhandled on the UI thread. It has to
			// be attached before Application.Run.
			Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(Application_ThreadException);
			Trace.WriteLine("Application.ApplicationExit += new EventHandler(Application_ApplicationExit);","TEMP Form1::Main()");
			Application.ApplicationExit += new EventHandler(Application_ApplicationExit);


            Trace.Indent();
			// Building the form also builds the hosted MainForm in InitializeComponent.
			// App.Initialized is tested right afterwards.
			Form1		form		= new Form1();
            Trace.WriteLine("Form1\t\tform = new Form1();", "TEMP Form1::Main()");
            Trace.Unindent();

			Trace.WriteLine("if( !App.Initialized )","TEMP Form1::Main()");
			// Initialization failed or was declined, so the process returns 0 without running the
			// message loop.
			if( !App.Initialized )
			{
				Trace.WriteLine("return 0;","TEMP Form1::Main()");
			    return 0;
			}

			Trace.WriteLine("Settings.Register( form );","TEMP Form1::Main()");
			// Runs only for an initialized app and before Application.Run, so it comes before
			// OnLoad reads the AppSetting properties of this form.
			Settings.Register( form );

			Environment.ExitCode = 0;

			Trace.WriteLine("Application.Run( form );","TEMP Form1::Main()");
			// Blocks until the main form closes or Application.Exit ends the loop.
			Application.Run( form );

			try
			{
				// Dispose of resources used in application
				Trace.WriteLine("FirebirdSql.Data.Firebird.FbConnection.ClearAllPools();","TEMP Form1::Main()");
				// The trace listeners are closed before the pools are cleared, so anything that
				// fails in ClearAllPools goes unrecorded, and the empty catch swallows it.
				Trace.Close();
				FirebirdSql.Data.FirebirdClient.FbConnection.ClearAllPools();
			}
			catch
			{
				// Just ignore any errors here 
			}


			// Forces the process to end even if other foreground threads are still running after
			// the form closes.
			System.Environment.Exit(0);

			return 0;
		} /* Main() */


		/// <summary>
		/// The Conditional attribute removes every call to this method unless DEXCEPTIONS is
		/// defined.
		/// </summary>
		[Conditional("DEXCEPTIONS")]
		private static void InitDeliberateExceptions()
		{
			Trace.WriteLine("foreach( string a in commandLineArgs )","TEMP Form1::Main()");
			// Reads the arguments again on its own and lowercases each one, so "-X:Save" matches
			// the same as "-x:save".
			foreach( string a in Environment.GetCommandLineArgs() )
			{
				Trace.WriteLine("string\t\targ = a.ToLower();","TEMP Form1::Main()");
				string		arg = a.ToLower();

				Trace.WriteLine("if( arg.StartsWith(\"-x:\")  ||  arg.StartsWith(\"/x:\") )","TEMP Form1::Main()");
				// Each matching argument is handled on its own, so several tags can be enabled in
				// one run, for example "-x:a /x:b".
				if( arg.StartsWith("-x:")  ||  arg.StartsWith("/x:") )
				{
					Trace.WriteLine("string\t\ttag = arg.Substring( \"-x:\".Length );","TEMP Form1::Main()");
					// "-x:" and "/x:" have the same length, so one Substring handles both
					// prefixes. Example: "/x:save" gives tag "save".
					string		tag = arg.Substring( "-x:".Length );

					Trace.WriteLine("if( tag.StartsWith(\"?\")  ||  tag.StartsWith(\"help\") )","TEMP Form1::Main()");
					// StartsWith also accepts "-x:?anything" and "-x:helpme". The tag list is
					// shown and the process ends with code 0 before the UI starts.
					if( tag.StartsWith("?")  ||  tag.StartsWith("help") )
					{
						Trace.WriteLine("MessageBox.Show( \"Available tags for deliberate exceptions:\\n\"+DeliberateException.ListRegiteredTags() );","TEMP Form1::Main()");
						MessageBox.Show( "Available tags for deliberate exceptions:\n"+DeliberateException.ListRegiteredTags() );
						Trace.WriteLine("return 0;","TEMP Form1::Main()");
						Environment.Exit( 0 );
					}
					else
					{
						Trace.WriteLine("if( DeliberateException.IsRegisteredTag(tag) )","TEMP Form1::Main()");
						// Only tags that DeliberateException already knows can be enabled. Unknown
						// non-empty tags produce a message box and are then skipped.
						if( DeliberateException.IsRegisteredTag(tag) )
						{
							Trace.WriteLine("DeliberateException.EnableTag( tag );","TEMP Form1::Main()");
							DeliberateException.EnableTag( tag );
						}
						else
						{
							Trace.WriteLine("if( tag.Length!=0 )","TEMP Form1::Main()");
							// A bare "-x:" gives an empty tag, which is ignored with no message.
							if( tag.Length!=0 )
							{
								Trace.WriteLine("MessageBox.Show( string.Format(\"Tag '{0}' is not regitered and will be ignored.\", tag) );","TEMP Form1::Main()");
								MessageBox.Show( string.Format("Tag '{0}' is not regitered and will be ignored.", tag) );
							}
						}
					}
				}
			}
		} /* InitDeliberateExceptions() */


		#region Exception Handling

		/// <summary>
		/// Unwraps the event arguments and sends the exception to the same path that MainForm uses.
		/// </summary>
		private static void Application_ThreadException( object sender, System.Threading.ThreadExceptionEventArgs e )
		{
			HandleException( e.Exception );
		} /* Application_ThreadException() */


		/// <summary>
		/// Public entry point for unexpected exceptions. The action depends on
		/// App.ExceptionCatchMode: Exiting just continues the exit, Disabled only traces,
		/// HandlingNonFatal traces, logs at the server and asks whether to continue, and
		/// HandlingFatal traces, logs, informs the user and exits.
		/// </summary>
		public static void HandleException( Exception exception )
		{
			// Once shutdown has begun, further exceptions only continue the exit. No dialog or
			// server log is produced.
			if( App.ExceptionCatchMode == App.ExceptionCatchModes.Exiting )
			{
				Application.Exit();
				return;
			}

			// The filter below searches this combined text, so it needs text that names the method
			// where the exception happened.
			string		allExceptionData = Util.GetAllExceptionMessages( exception );

			// This is acceptable exception
			if( allExceptionData.IndexOf("Infragistics.Win.MouseEventManager.StopTimer()") > -1 )
			{
				// Exceptions whose text contains this toolbar timer frame are traced as Disabled
				// and otherwise ignored, so the user sees nothing.
				AppendToExceptionLog( App.ExceptionCatchModes.Disabled, allExceptionData );
				return;
			}

			// The entry is traced for every mode that reaches this point, including Disabled,
			// before the switch decides what else happens.
			string		exceptionData = AppendToExceptionLog( App.ExceptionCatchMode, allExceptionData );
			string		logId;

			// The switch handles three modes. Any other value that reaches it skips the dialogs
			// and goes straight to the exit path at the end.
			switch( App.ExceptionCatchMode )
			{
				case App.ExceptionCatchModes.Disabled:
					return;

				case App.ExceptionCatchModes.HandlingNonFatal:
					// The returned id is shown to the user. GenericErrorMessage treats an empty id
					// as a failed server log.
					logId = App.Communicator.LogAtServer( Solnotec.AccompliceService.LogActionType.ClientUnexpectedExceptionContinue, exceptionData );
					// The innermost exception's message is shown, not the outer wrapper's, while
					// the full text goes to the log.
					DialogResult		dr = ShowNonFatalErrorDialog( Util.GetInnermostException(exception).Message, App.LogFileName, logId );
					// Yes keeps the application running. No falls through to the shared exit path
					// below, as a fatal error does.
					if( dr == DialogResult.Yes )
						return;
					break;

				case App.ExceptionCatchModes.HandlingFatal:
					logId = App.Communicator.LogAtServer( Solnotec.AccompliceService.LogActionType.ClientUnexpectedExceptionClose, exceptionData );
					// Only OK is offered. The break then leads to the exit path below.
					ShowFatalErrorDialog( Util.GetInnermostException(exception).Message, App.LogFileName, logId );
					break;
			}

			// The mode is set before Application.Exit, so exceptions raised while shutting down
			// take the early return above.
			App.ExceptionCatchMode = App.ExceptionCatchModes.Exiting;
			Application.Exit();
		} /* HandleException() */


		/// <summary>
		/// Raised when the application exits. The mode set here replaces the Exiting mode set by
		/// HandleException or OnClosing.
		/// </summary>
		private static void Application_ApplicationExit( object sender, EventArgs e )
		{
			// From this point, HandleException only traces exceptions and returns.
			App.ExceptionCatchMode = App.ExceptionCatchModes.Disabled;
		} /* Application_ApplicationExit() */


		/// <summary>
		/// The mode argument is what gets logged, and it can differ from the current
		/// App.ExceptionCatchMode, because the Infragistics timer case passes Disabled.
		/// </summary>
		private static string AppendToExceptionLog( App.ExceptionCatchModes mode, string exceptionData )
		{
			// The text is returned whether or not the trace switch writes it. The same text is
			// sent to the server.
			StringBuilder	buf = new StringBuilder();
			// Produces one header line with the mode, then indented lines for the version, the
			// user identity fields and the exception text, each ending in "\n".
			string			msg = string.Format("ExceptionCatchMode: {0}\n"+
				"    Version: {1}\n"+
				"    User: Alias='{2}', email='{3}', id='{4}', registered={5}, validated={6}\n    {7}\n",
				mode.ToString(),
				Settings.FullVersion,
				App.Identity.Alias, App.Identity.Email, App.Identity.Id,
				App.Identity.Registered, App.Identity.Validated,
				exceptionData );

			// Written under the "EXCEPTION" category, and only when the error level of
			// App.TraceSwitch is on.
			Trace.WriteLineIf( App.TraceSwitch.TraceError, msg, "EXCEPTION" );

			return msg;
		} /* AppendToExceptionLog() */


		private static void ShowFatalErrorDialog( string exMessage, string logFileName, string logId )
		{
			string		str = "The application has encountered a critical error and must shut down.";
			str += "\r\nWe apologize for this inconvenience.";
			str += "\r\n\r\n" + GenericErrorMessage( exMessage, logFileName, logId );

			// Modal. HandleException continues to Application.Exit only after the user clicks OK.
			MessageBox.Show( str, "Critical Error Encountered", MessageBoxButtons.OK, MessageBoxIcon.Stop );
		} /* ShowFatalErrorDialog() */


		private static DialogResult ShowNonFatalErrorDialog( string exMessage, string logFileName, string logId )
		{
			string		str = "The application has encountered an unexpected error but may be able to continue.";
			str += "\r\n\r\n" + GenericErrorMessage( exMessage, logFileName, logId );
			str += "\r\n\r\nWould you like to continue running the application?";

			// Yes or No is returned to HandleException, where only Yes keeps the application
			// running.
			return MessageBox.Show( str, "Error Encountered", MessageBoxButtons.YesNo, MessageBoxIcon.Warning );
		} /* ShowNonFatalErrorDialog() */


		private static string GenericErrorMessage( string exMessage, string logFileName, string logId )
		{
			// The text is assembled in sections separated by blank lines: error, where the report
			// went, then the request for details.
			string		str = "Error: "+exMessage+"\r\n\r\n";

			// logId must be empty or at least 8 characters, because Substring(0,8) throws on
			// anything shorter. An empty logId means the server log failed, so the local log file
			// path is shown and the user is asked to attach it.
			if( logId != "" )
				str += "A technical description of the error has been sent directly to Accomplice support, as incident #"+logId.Substring(0,8);
			else
				str += "A technical description of the error has been written to the following file on your computer:\r\n   "+logFileName;

			str += "\r\n\r\nIf you have a moment, please email us at support@helpdesk.example, saying what actions led up to this error.";
			if( logId == "" )
				str += "\r\nPlease attach the above file to your email.";
			// Every variant ends with the same closing sentence.
			str += "\r\nThis will help us improve the application. Thanks!";
			return str;
		} /* GenericErrorMessage() */

		#endregion Exception Handling



		/// <summary>
		/// Because instances share their root tool's key, the menu entry and the menu-bar button
		/// with the same key run the same case. For example, both Send/Receive tools call Sync.
		/// </summary>
		private void mainAppToolbarsManager_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
		{
			// Keys must match tool keys exactly. Unknown keys fall to default and do nothing.
			// alist may be null when no activities list is shown.
			ActivitiesList alist = mainForm1.ActivitiesList;
			// A case that matches no key and a case whose handler does nothing look the same to
			// the user, so a misspelled key fails silently.
			switch (e.Tool.Key)
			{
				default:
					break;
				#region View
				// Opening the View menu updates the two view check marks to match the list's
				// current view type.
				case "View":
					// When no activities list exists, the two view check marks keep whatever state
					// they had.
					if (alist != null)
					{
						((Infragistics.Win.UltraWinToolbars.StateButtonTool)this.mainAppToolbarsManager.Tools["List View"]).Checked = (alist.ViewType == ActivitiesList.ViewTypes.List);
						((Infragistics.Win.UltraWinToolbars.StateButtonTool)this.mainAppToolbarsManager.Tools["Indented Outline View"]).Checked = (alist.ViewType == ActivitiesList.ViewTypes.Tree);
					}
					break;
				#endregion View
				#region Welcome Screen
				case "Welcome Screen":
					mainForm1.ShowWelcomeScreen();
					break;
				#endregion Welcome Screen
				#region Contacts...
				case "Contacts...":
					mainForm1.ShowContacts();
					break;
				#endregion Contacts...
				#region Exit
				case "Exit":
					mainForm1.ReallyClose();
					break;
				#endregion Exit
				#region Cut
				case "Cut":
					NotImplemented();
					break;
				#endregion Cut
				#region Copy
				case "Copy":
					NotImplemented();
					break;
				#endregion Copy
				#region Paste
				case "Paste":
					NotImplemented();
					break;
				#endregion Paste
				#region Link Activity to Note
				case "Link Activity to Note":
					NotImplemented();
					break;
				#endregion Link Activity to Note
				#region Unlink Activity and Note
				case "Unlink Activity and Note":
					NotImplemented();
					break;
				#endregion Unlink Activity and Note
				#region Filter Notes by Selected Activity and Subs
				case "Filter Notes by Selected Activity and Subs":
					NotImplemented();
					break;
				#endregion Filter Notes by Selected Activity and Subs
				#region Filter Activities...
				case "Filter Activities...":
					NotImplemented();
					break;
				#endregion Filter Activities...
				#region List View
				case "List View":
					// ShowActivitiesList makes the list visible and returns it, so the view type
					// is applied to the list the user sees.
					mainForm1.ShowActivitiesList().ViewType = ActivitiesList.ViewTypes.List;
					break;
				#endregion List View
				#region Indented Outline View
				case "Indented Outline View":
					mainForm1.ShowActivitiesList().ViewType = ActivitiesList.ViewTypes.Tree;
					break;
				#endregion Indented Outline View
				#region Expand All Activities
				case "Expand All Activities":
					mainForm1.ShowActivitiesList().ExpandAll();
					break;
				#endregion Expand All Activities
				#region Collapse All Activities
				case "Collapse All Activities":
					mainForm1.ShowActivitiesList().CollapseAll();
					break;
				#endregion Collapse All Activities
				#region Share Activity
				case "Share Activity":
					mainForm1.ShareActivity();
					break;
				#endregion Share Activity
				#region Send/Receive
				case "Send/Receive":
					mainForm1.Sync();
					break;
				#endregion Send/Receive
				#region Autosynchronize
				// The tool has already toggled its own Checked state when this runs, so that value
				// is passed on as the new setting.
				case "Autosynchronize":
					// Only MainForm's flag is set here. BeforeToolDropdown reads it back the next
					// time a menu opens.
					mainForm1.AutosyncEnabled = ((Infragistics.Win.UltraWinToolbars.StateButtonTool)e.Tool).Checked;
					break;
				#endregion Autosynchronize
				#region Accept All Observer Offers
				case "Accept All Observer Offers":
					// The two bool arguments select which kind of pending request to accept:
					// observer offers here, sharing requests in the next case.
					mainForm1.AcceptAllShareRequests(true, false);
					break;
				#endregion Accept All Observer Offers
				#region Accept All Sharing Requests...
				case "Accept All Sharing Requests...":
					mainForm1.AcceptAllShareRequests(false, true);
					break;
				#endregion Accept All Sharing Requests...
				#region Force Save
				case "Force Save":
					mainForm1.ForcePersist();
					break;
				#endregion Force Save
				#region Force Backup
				case "Force Backup":
					// The wait cursor is set for the synchronous Backup call, and the arrow is
					// restored once the call returns.
					Cursor.Current = Cursors.WaitCursor;
					mainForm1.Backup();
					Cursor.Current = Cursors.Arrow;
					break;
				#endregion Force Backup
				#region Compact Database File
				case "Compact Database File":
					Cursor.Current = Cursors.WaitCursor;
					mainForm1.CompactDatabase();
					Cursor.Current = Cursors.Arrow;
					break;
				#endregion Compact Database File
				#region Debug Window
				case "Debug Window":
					mainForm1.ShowDebug();
					break;
				#endregion Debug Window
				#region Ads Monitor
				case "Ads Monitor":
					mainForm1.ShowAdsMonitor();
					break;
				#endregion Ads Monitor
				#region Test Window
				case "Test Window":
					mainForm1.ShowTesting();
					break;
				#endregion Test Window
				#region Verify and Add E-mail(s)...
				case "Verify and Add E-mail(s)...":
					// Opens the same Personal page as a click on the Verify My Emails label.
					mainForm1.ShowPreferences(UserPreferencesFrm.Page.Personal);
					break;
				#endregion Verify and Add E-mail(s)...
				#region Preferences
				case "Preferences":
					mainForm1.ShowPreferences();
					break;
				#endregion Preferences
				#region Contents
				case "Contents":
					Help.ShowHelp(this, Settings.HelpFile, HelpNavigator.TableOfContents);
					break;
				#endregion Contents
				#region OnlineSupport
				case "OnlineSupport":
					mainForm1.GetOnlineSupport();
					break;
				#endregion OnlineSupport
				#region Get Latest Version...
				case "Get Latest Version...":
					mainForm1.GetLatest();
					break;
				#endregion Get Latest Version...
				#region Send Feedback
				case "Send Feedback":
					mainForm1.ShowUserFeedback();
					break;
				#endregion Send Feedback
				#region About Accomplice
				case "About Accomplice":
					mainForm1.ShowAbout();
					break;
				#endregion About Accomplice
				#region Print...
				case "Print...":
					mainForm1.Print();
					break;
				#endregion Print...
				#region Print Preview...
				case "Print Preview...":
					mainForm1.PrintPreview();
					break;
				#endregion Print Preview...
				#region Find Note
				case "Find Note":
					NotImplemented();
					break;
				#endregion Find Note
				#region Find Activity
				case "Find Activity":
					NotImplemented();
					break;
				#endregion Find Activity
				#region Find Next
				case "Find Next":
					NotImplemented();
					break;
				#endregion Find Next
				#region Go to Date in Notebook
				case "Go to Date in Notebook":
					NotImplemented();
					break;
				#endregion Go to Date in Notebook
				#region Search
				case "Search":
					mainForm1.HighlightSearch();
					break;
				#endregion Search
				#region Activity
				case "Activity":
					mainForm1.CreateNewActivity();
					break;
				#endregion Activity
				#region Note
				case "Note":
					mainForm1.CreateNewBlankNote();
					break;
				#endregion Note
				#region Contact
				case "Contact":
					mainForm1.AddContact();
					break;
				#endregion Contact
				#region Import Activities from Spreadsheet...
				case "Import Activities from Spreadsheet...":
					mainForm1.ImportActivitiesFromTSV(false);
					break;
				#endregion Import Activities from Spreadsheet...
				#region Export Activities to Spreadsheet...
				case "Export Activities to Spreadsheet...":
					// The export command puts the activities on the clipboard through
					// CopyToClipboard rather than writing a file.
					mainForm1.CopyToClipboard();
					break;
				#endregion Export Activities to Spreadsheet...
				#region Import Notes from Rich Text Files
				case "Import Notes from Rich Text Files":
					mainForm1.LoadNotesContents();
					break;
				#endregion Import Notes from Rich Text Files
				#region Export Notes to Rich Text Files
				case "Export Notes to Rich Text Files":
					mainForm1.SaveNotesContents();
					break;
				#endregion Export Notes to Rich Text Files
				#region Activities with Outlook Tasks
				case "Activities with Outlook Tasks":
					// Runs only in the TasksWithOutlook sync set. OnLoad enables the tool on the
					// same condition.
					if (App.SyncSet == SyncSet.MAPI)
					{
						Cursor.Current = Cursors.WaitCursor;
						mainForm1.SyncToOutlookTasks();
						Cursor.Current = Cursors.Arrow;
					}
					break;
				#endregion Activities with Outlook Tasks
				#region Contacts with Outlook Contacts
				case "Contacts with Outlook Contacts":
					// Only shows an information box. No synchronization runs.
					MessageBox.Show(this, "This feature will come back, much improved, in an upcoming release", "Contacts Synchronization", MessageBoxButtons.OK, MessageBoxIcon.Information);
					break;
				#endregion Contacts with Outlook Contacts
				#region Selected Activity
				case "Selected Activity":
					mainForm1.DeleteSelectedActivity();
					break;
				#endregion Selected Activity
				#region Selected Note
				case "Selected Note":
					mainForm1.DeleteSelectedNote();
					break;
				#endregion Selected Note
				#region ExpandCollapseToDashboard
				// Collapsing and expanding both end in the DashboardCollapseExpand event, which
				// updates the menus and window geometry.
				case "ExpandCollapseToDashboard":
					// IsCollapsedToDashboard decides the direction, so one tool key toggles
					// between the two views.
					if (mainForm1.IsCollapsedToDashboard)
					{
						mainForm1.ExpandFromDashboard();
					}
					else
					{
						// Records the state the window is leaving. The expand path uses it:
						// PrevFormState == Maximized makes the window maximize again.
						PrevFormState = Convert(base.WindowState);
						if (base.WindowState == FormWindowState.Maximized)
						{
							// A maximized window is set back to Normal first so the dashboard size
							// can be applied. The guard keeps OnSizeChanged from recording this
							// change as a state change made by the user.
							sizeLocGuard++;
							base.WindowState = FormWindowState.Normal;
							sizeLocGuard--;
						}
						// The window is already in the Normal state here, so the dashboard size
						// set by the DashboardCollapseExpand handler takes effect.
						mainForm1.CollapseToDashboard();
					}
					break;
				#endregion ExpandCollapseToDashboard
				#region Manage Activities Filters
				case "Manage Activities Filters":
					mainForm1.ShowManageFilters();
					break;
				#endregion Manage Activities Filters
				#region Choose Activity Columns...
				case "Choose Activity Columns...":
					mainForm1.ShowActivitiesList().ShowColumnChooser();
					break;
					#endregion Choose Activity Columns...
			}
		} /* mainAppToolbarsManager_ToolClick() */


		private void mainAppToolbarsManager_ToolValueChanged( object sender, Infragistics.Win.UltraWinToolbars.ToolEventArgs e )
		{
			// The empty-value check skips both the placeholder entry and the event raised by the
			// reset below. Resetting to "" lets the same topic be chosen again.
			if( e.Tool.Key == howDoITool.Key  &&  howDoITool.Value.ToString() != "" )
			{
				// The value is the item's data value, the topic number given to AddHowDoIItem, not
				// the question text.
				ShowHowDoI( howDoITool.Value.ToString() );
				howDoITool.Value = "";
			}
		} /* mainAppToolbarsManager_ToolValueChanged() */


		private void ShowHowDoI( string link )
		{
			// The link value becomes a file inside the help file. For example, "34" opens
			// "html/hs34.htm".
			Help.ShowHelp( this, Settings.HelpFile, HelpNavigator.Topic, string.Format("html/hs{0}.htm", link) );
		} /* ShowHowDoI() */


	    /// <summary>
	    /// Shows an informational box owned by this form. Several menu keys in ToolClick go to this
	    /// method.
	    /// </summary>
	    private void NotImplemented()
	    {
	        MessageBox.Show(this, "This menu item is not implemented in this release.");
	    } /* NotImplemented() */


		/// <summary>
		/// Attached in OnLoad. Runs before any menu or dropdown opens, so autosync and Get Latest
		/// show current values even when no event has updated them.
		/// </summary>
		private void mainAppToolbarsManager_BeforeToolDropdown( object sender, Infragistics.Win.UltraWinToolbars.BeforeToolDropdownEventArgs e )
		{
			// Tool events are off while Checked and appearances are set, so these changes do not
			// reach the click handlers. Events must be turned back on at the end of this method,
			// or no toolbar command works afterward.
			mainAppToolbarsManager.EventManager.AllEventsEnabled = false;

			// Writing Checked on a state button would normally raise ToolClick, and that case
			// writes AutosyncEnabled. Events are off at this point, so the value is only
			// displayed.
			autoSyncStateButton.Checked = mainForm1.AutosyncEnabled;

			#region Help / Get Latest
			if( mainForm1.ShowGetLatestButton )
			{
				// Swaps whole appearance objects. Because getLatestNotEmphasized sets nothing,
				// switching back clears the bold font as well.
				btnGetLatestVersion.SharedProps.AppearancesSmall.Appearance = getLatestEmphasized;
				btnGetLatestVersion.SharedProps.ToolTipText = "A newer version of Accomplice is available online and highly recommended!";
			}
			else
			{
				btnGetLatestVersion.SharedProps.AppearancesSmall.Appearance = getLatestNotEmphasized;
				btnGetLatestVersion.SharedProps.ToolTipText = "Check online for a newer version of Accomplice...";
			}
			#endregion Help / Get Latest

			// Turned back on here, and this method has no early return, so events always come back
			// on.
			mainAppToolbarsManager.EventManager.AllEventsEnabled = true;
		}


		/// <summary>
		/// Both message-count events feed one refresh, because the button shows the sum of incoming
		/// and outgoing messages.
		/// </summary>
		private void Communicator_IncomingMessagesBmpChanged(object sender, System.EventArgs e)
		{
			SetSendReceiveButton();
		} /* Communicator_IncomingMessagesBmpChanged() */

		private void Communicator_OutgoingMessagesBmpChanged(object sender, System.EventArgs e)
		{
			SetSendReceiveButton();
		} /* Communicator_OutgoingMessagesBmpChanged() */

		/// <summary>
		/// Called from communicator events that OnLoad attaches. The null check covers a call
		/// before InitializeComponent has assigned the button.
		/// </summary>
		private void SetSendReceiveButton()
		{
			if( btnSendReceive == null )
				return;

			// Pending incoming plus outgoing messages. Any non-zero total makes the button bold
			// and fully opaque.
			int			n = App.Communicator.CountMessagesToSyncIn + App.Communicator.CountMessagesToSyncOut;
			// Example: 3 incoming and 0 outgoing gives n = 3, so the button is bold and fully
			// opaque. 0 and 0 dims and unbolds it.
			if( n > 0 )
			{
				btnSendReceive.SharedProps.AppearancesSmall.Appearance.ImageAlpha = Infragistics.Win.Alpha.Opaque;
				// Clears the stored alpha level so that only the Opaque setting applies.
				btnSendReceive.SharedProps.AppearancesSmall.Appearance.ResetAlphaLevel();
				btnSendReceive.SharedProps.AppearancesSmall.Appearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
			}
			else
			{
				btnSendReceive.SharedProps.AppearancesSmall.Appearance.ImageAlpha = Infragistics.Win.Alpha.UseAlphaLevel;
				// An alpha of 96 out of 255 draws the image at about 38% opacity, matching the
				// designer setting for this button.
				btnSendReceive.SharedProps.AppearancesSmall.Appearance.AlphaLevel = 96;
				btnSendReceive.SharedProps.AppearancesSmall.Appearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.False;
			}
		} /* SetSendReceiveButton() */


		#region Persistent window layout

		/// <summary>
		/// Persisted window state. PrevFormState is changed only by a real move into or out of a
		/// state, or by the dashboard toggle. Expanding from the dashboard relies on it.
		/// </summary>
		[AppSetting( DefaultValue=AppFormState.Normal )]	public AppFormState		PrevFormState
		{
			// Read when expanding from the dashboard: a value of Maximized there makes the window
			// maximize again.
			get				{	return prevState;				}
			set				{	prevState = value;				}
		} /* PrevFormState */

		/// <summary>
		/// Backing field of PrevFormState. OnLoad declares a local with the same name, which hides
		/// this field inside that method.
		/// </summary>
		AppFormState			prevState				= AppFormState.Normal;

		[AppSetting( DefaultValue=AppFormState.Normal )]	public AppFormState		FormState
		{
			get				{	return state;					}
			set				{	state = value;					}
		} /* FormState */

		AppFormState			state					= AppFormState.Normal;

		/// <summary>
		/// Normal-window position, written by OnLocationChanged while the full view is showing.
		/// MoveAndResize corrects its backing field in place.
		/// </summary>
		[AppSetting]									public Point			FormLocation
		{
			get				{	return location;				}
			set				{	location = value;				}
		} /* FormLocation */

		Point					location				= new Point();

		/// <summary>
		/// Normal-window outer size. An empty value means nothing has been saved, and OnLoad then
		/// stores the current size.
		/// </summary>
		[AppSetting]									public Size				FormSize
		{
			get				{	return size;					}
			set				{	size = value;					}
		} /* FormSize */

		Size					size					= new Size();

		[AppSetting]									public Point			FormLocationOnScreen
		{
			// Returns the top-left of whichever monitor holds FormLocation, so the saved value
			// records which monitor the window was on. The setter stores into screenLoc, which
			// only MoveAndResize reads. The getter never returns that field.
			get				{	return new Point(Screen.FromPoint(FormLocation).Bounds.Left, Screen.FromPoint(FormLocation).Bounds.Top);		}
			// The value saved from the getter is read back into screenLoc, so MoveAndResize can
			// shift a position from a monitor that is no longer attached.
			set				{	screenLoc = value;				}
		} /* FormLocationOnScreen */

		Point					screenLoc				= new Point();

		[AppSetting]									public Point			FormDboLocationOnScreen
		{
			get				{	return new Point(Screen.FromPoint(FormLocationDbo).Bounds.Left, Screen.FromPoint(FormLocationDbo).Bounds.Top);		}
			set				{	screenDboLoc = value;			}
		} /* FormDboLocationOnScreen */

		Point					screenDboLoc			= new Point();

		/// <summary>
		/// Dashboard position, kept apart from FormLocation so that each view reopens where it was
		/// left.
		/// </summary>
		[AppSetting]									public Point			FormLocationDbo
		{
			get				{	return dboLocation;				}
			set				{	dboLocation = value;			}
		} /* FormLocationDbo */

		Point					dboLocation				= new Point();

		/// <summary>
		/// Dashboard outer size. When it is empty, the first collapse derives it from the event's
		/// dashboard client size.
		/// </summary>
		[AppSetting]									public Size				FormSizeDbo
		{
			get				{	return appDboSize;				}
			set				{	appDboSize = value;				}
		} /* FormSizeDbo */

		Size					appDboSize				= new Size();


		/// <summary>
		/// Shifts the current state into the previous one. Example: FormState Normal, then
		/// SetFormState(Maximized), gives Prev = Normal and FormState = Maximized.
		/// </summary>
		void SetFormState( AppFormState state )
		{
			PrevFormState = FormState;
			FormState = state;
		} /* SetFormState() */

		#endregion Persistent window layout



		/// <summary>
		/// Runs inside Application.Run, after Settings.Register. The order is: toolbar images and
		/// event hookups, then geometry restore under a suspended layout, then the welcome screen
		/// and a posted BringToFront.
		/// </summary>
		protected override void OnLoad( System.EventArgs e )
		{
			base.OnLoad (e);

			Trace.Indent();
			System.Diagnostics.Trace.WriteLineIf( App.TraceSwitch.TraceVerbose, "OnLoad", "APP.FORM PERSISTENCE" );

			((Infragistics.Win.UltraWinToolbars.ButtonTool)this.mainAppToolbarsManager.Tools["Send/Receive"]).SharedProps.AppearancesSmall.Appearance.Image = Images.GetBitmap("SendReceive.bmp");
			((Infragistics.Win.UltraWinToolbars.ButtonTool)this.mainAppToolbarsManager.Tools["ExpandCollapseToDashboard"]).SharedProps.AppearancesSmall.Appearance.Image = Images.GetBitmap("CollapseToDashboard.bmp");
			((Infragistics.Win.UltraWinToolbars.ButtonTool)this.mainAppToolbarsManager.Tools["ExpandCollapseToDashboard"]).SharedProps.Caption = "&Collapse to Dashboard";
			// Gives the manager's background the light end of the Office 2003 menu bar gradient.
			this.mainAppToolbarsManager.Appearance.BackColor = Infragistics.Win.Office2003ColorTable.Colors.MainMenuBarGradientLight;

			// Attached before the geometry restore below, so the CollapseToDashboard calls there
			// are handled by this form's dashboard handler.
			mainForm1.DashboardCollapseExpand += new MainForm.DashboardCollapseExpandEventHandler(mainForm1_DashboardCollapseExpand);
			mainAppToolbarsManager.BeforeToolDropdown += new Infragistics.Win.UltraWinToolbars.BeforeToolDropdownEventHandler( mainAppToolbarsManager_BeforeToolDropdown );

			App.Communicator.IncomingMessagesBmpChanged  += new EventHandler( Communicator_IncomingMessagesBmpChanged );
			App.Communicator.OutgoingMessagesBmpChanged  += new EventHandler( Communicator_OutgoingMessagesBmpChanged );

			// A static event, so it reports view changes from ActivitiesList rather than from one
			// particular instance.
			ActivitiesList.ActivityViewModeChanged += new ActivitiesList.ActivityViewChangeEventHandler( ActivitiesList_ActivityViewModeChanged );

			SetSendReceiveTooltip();
			Settings.SettingsChanged += new Settings.SettingsChangedHandler( Settings_SettingsChanged );

			// Evaluated once at load. A later change to App.SyncSet does not update the button.
			btnSyncTasks.SharedProps.Enabled = (App.SyncSet == SyncSet.MAPI);
			// Sets the initial verification label, and the handler attached next keeps it current.
			SetVerificationsButton();
			mainForm1.VerificationsChanged += new EventHandler(mainForm1_VerificationsChanged);

			// Layout is suspended while several size, location and state changes are applied.
			// Otherwise each would lay out the form again.
			this.SuspendLayout();
				// From this point size and location events are recorded. The restore steps below
				// depend on OnSizeChanged running with FormState already matching the window.
				sizeLocGuard = 0;
				Trace.WriteLineIf( App.TraceSwitch.TraceVerbose, String.Format("Read from the DB: PrevState={0}; Cur.State={1}",PrevFormState,FormState), "APP.FORM PERSISTENCE" );
				// Keeps the persisted states, because the next statement overwrites both
				// properties.
				AppFormState			curState = FormState;
				AppFormState			prevState = PrevFormState;
				// The persisted states are read into locals above, then both properties are set to
				// the current window state. Size and location assignments below raise
				// OnSizeChanged. With WindowState equal to FormState, that handler only stores the
				// size and leaves the states alone.
				PrevFormState = FormState = Convert( base.WindowState );

				// User Preferences run setting overrides persistent values
				if( App.Preferences.InitialAppFormState!=AppFormState.Last  ||  base.WindowState!=FormWindowState.Normal )
				{
					// A preference other than Last wins, for example Maximized gives curState
					// Maximized and prevState Normal. Otherwise a window that starts minimized or
					// maximized keeps that start state.
					if( App.Preferences.InitialAppFormState!=AppFormState.Last )
						curState = FormState = App.Preferences.InitialAppFormState;
					else
						curState = FormState = Convert( base.WindowState );
					prevState = PrevFormState = AppFormState.Normal;
					// User preferences only overwrite current form state, but not previous, so that
					// the next manual change of the window state will be shown correctly
					Trace.WriteLineIf( App.TraceSwitch.TraceVerbose, String.Format("User requested: PrevState={0}; Cur.State={1}",PrevFormState,FormState), "APP.FORM PERSISTENCE" );
				}

				// make sure the applicaiton is always sized properly and not larger than the desktop area
				Util.ReduceWSSize();

				// Make sure we have proper window positions:
				// - one on the current scree
				// - The bottom right corner is in the visible screen
				MoveAndResize( screenLoc,    ref location, ref size );
				// Corrects the dashboard slot the same way, using the monitor origin saved for the
				// dashboard.
				MoveAndResize( screenDboLoc, ref dboLocation, ref appDboSize );					

				// for OnSizeChanged()
				if( FormSize.IsEmpty )	FormSize = this.Size;
				else					this.Size = FormSize;

				// for OnLocationChanged()
				if( FormLocation.IsEmpty ) FormLocation = this.Location;
				else					   this.Location = FormLocation;

				// The previous state is applied first and the current state second, so
				// PrevFormState ends up right for the next change. Example: persisted prev =
				// DashboardView and cur = Maximized. This collapses to the dashboard, then
				// maximizes. OnSizeChanged's Maximized case expands from the dashboard and keeps
				// DashboardView as the previous state.
				if( prevState == AppFormState.DashboardOnly )
					mainForm1.CollapseToDashboard();
				else	
					// at this point OnSizeChanged() and OnLocationChanged() events are still not fired, in other words, PrevFormState = curState, FormLocation & FormHeight are from the last app run 
					this.WindowState = Convert( prevState );

				// if Dashboard was maximized, now we have to expand, as the app. is still expanded at this point
				if( curState == AppFormState.DashboardOnly )
					mainForm1.CollapseToDashboard();
				else if( prevState == AppFormState.DashboardOnly  &&  curState == AppFormState.Normal )
					mainForm1.ExpandFromDashboard();					
				else
					this.WindowState = Convert( curState );

			// Layout resumes only after every state has been applied.
			this.ResumeLayout();

			// Shown after the window state is restored, so it appears over the restored layout.
			if( App.Preferences.ShowWelcomeScreen )
			{
				mainForm1.ShowWelcomeScreen();
			}

			// Posted, not called directly. BringToFront runs once the message loop handles it,
			// after loading has finished.
			BeginInvoke((System.Windows.Forms.MethodInvoker)this.BringToFront);

			Trace.Unindent();
		} /* OnLoad() */

		/// <summary>
		/// Changes loc and siz only when both are set and the rectangle is not fully inside the
		/// virtual screen. screenLoc is the top-left of the monitor the position was saved on.
		/// Example: saved (2000,100) on a monitor starting at (1920,0), with that monitor now gone,
		/// becomes (80,100). If the window still does not fit, it is pinned to the primary screen's
		/// right or bottom edge. For example, width 800 on a 1280-wide primary screen gives X =
		/// 480. A size larger than the primary screen is cut to it, with that coordinate set to 0.
		/// </summary>
		void MoveAndResize( Point screenLoc, ref Point loc, ref Size siz )
		{
			// loc and siz are the persisted backing fields passed by ref, so corrections go
			// straight into the saved settings. An empty location or size means nothing was saved,
			// and both are left unchanged.
			if( !loc.IsEmpty  &&  !siz.IsEmpty )
				if( !SystemInformation.VirtualScreen.Contains(new Rectangle(loc,siz)) )
				{
					// Without a saved monitor origin, the window keeps its current location
					// instead of the saved one.
					if( screenLoc.IsEmpty )
						loc = this.Location;
					else
						// Calculate the form position on the current monitor
						if( !SystemInformation.VirtualScreen.Contains(loc) )
						{
							// Turns a virtual-screen coordinate back into one relative to the
							// monitor's top-left corner.
							loc.Offset( -screenLoc.X, -screenLoc.Y );
							// Negative results after subtracting the monitor origin are clamped to
							// the top-left edge.
							if( loc.X < 0 )	loc.X = 0;
							if( loc.Y < 0 ) loc.Y = 0;
						}

					// Adjust the form size and position if the form is still off screen
					if( !SystemInformation.VirtualScreen.Contains(new Rectangle(loc,siz)) )
					{
						// Pins the window to the right edge of the primary screen, or cuts its
						// width to the screen width.
						if( siz.Width > Screen.PrimaryScreen.Bounds.Width )
						{
							siz.Width = Screen.PrimaryScreen.Bounds.Width;
							loc.X = 0;
						}
						else
							loc.X = Screen.PrimaryScreen.Bounds.Width - siz.Width;

						// The height is handled the same way as the width, against the primary
						// screen's height.
						if( siz.Height > Screen.PrimaryScreen.Bounds.Height )
						{
							siz.Height = Screen.PrimaryScreen.Bounds.Height;
							loc.Y = 0;
						}
						else
							loc.Y = Screen.PrimaryScreen.Bounds.Height - siz.Height;
					}
				}
		} /* MoveAndResize() */
	

		/// <summary>
		/// Raised by MainForm after every collapse and expand, including those started in OnLoad
		/// and OnSizeChanged. It swaps menus, the button image and caption, the minimum size, and
		/// the geometry slot in use.
		/// </summary>
		void mainForm1_DashboardCollapseExpand( object sender, DashboardCollapseExpandEventArgs e )
		{
			Trace.Indent();
			System.Diagnostics.Trace.WriteLineIf( App.TraceSwitch.TraceVerbose, "mainForm1_DashboardCollapseExpand", "APP.FORM PERSISTENCE" );
			// The guard covers every resize and move below. Otherwise the dashboard geometry would
			// be stored in the normal-window slots, or the reverse.
			sizeLocGuard++;
			// Layout stays suspended while menus and geometry change, and resumes once, near the
			// end.
			this.SuspendLayout();

			// Show/hide ribbon menus
			mainAppToolbarsManager.Tools["Edit"].SharedProps.Visible = !e.Collapsed;
			// The File menu, Send/Receive and the collapse button stay visible in the dashboard.
			// Visibility is set on the shared properties, so every instance of each menu follows.
			mainAppToolbarsManager.Tools["View"].SharedProps.Visible = !e.Collapsed;
			mainAppToolbarsManager.Tools["Share"].SharedProps.Visible = !e.Collapsed;
			mainAppToolbarsManager.Tools["Tools"].SharedProps.Visible = !e.Collapsed;
			mainAppToolbarsManager.Tools["Help"].SharedProps.Visible = !e.Collapsed;
			((Infragistics.Win.UltraWinToolbars.ButtonTool)this.mainAppToolbarsManager.Tools["ExpandCollapseToDashboard"]).SharedProps.AppearancesSmall.Appearance.Image = Images.GetBitmap( e.Collapsed ? "ExpandFromDashboard.bmp" : "CollapseToDashboard.bmp" );
			((Infragistics.Win.UltraWinToolbars.ButtonTool)this.mainAppToolbarsManager.Tools["ExpandCollapseToDashboard"]).SharedProps.Caption = e.Collapsed ? "Ex&pand" : "&Collapse to Dashboard";

			// main ribbon combo box
			mainAppToolbarsManager.Tools["HowDoI"].SharedProps.Visible = !e.Collapsed;

			#region Collapse / Expand
			if( e.Collapsed )
			{
				System.Diagnostics.Trace.WriteLineIf( App.TraceSwitch.TraceVerbose, "Collapse", "APP.FORM PERSISTENCE" );
				this.MinimumSize = minSizeDbo;			// This assures Vista to display the set size

				// Size and Location have no visible effect while the window is maximized or
				// minimized, so the window is made Normal first.
				if( base.WindowState==FormWindowState.Maximized  ||  base.WindowState==FormWindowState.Minimized )
					base.WindowState = FormWindowState.Normal;

				// new size and location is either specified by the user in AppPersistence.txt    OR   the default values from design time
				if( !FormSizeDbo.IsEmpty )
					base.Size = FormSizeDbo;
				else
				{
					// With no saved dashboard size, the event's client size is used. The resulting
					// outer size, which includes borders and toolbars, is stored so later runs
					// restore the same window.
					base.ClientSize = e.DashboardSize;
					FormSizeDbo = base.Size;
				}

				// The first collapse keeps the current position and saves it as the dashboard
				// position.
				if( !FormLocationDbo.IsEmpty )
					base.Location = FormLocationDbo;
				else
					FormLocationDbo = base.Location;

				// Example: maximized, then collapse. ToolClick set PrevFormState to Maximized, and
				// here Prev becomes the old FormState Maximized and FormState becomes
				// DashboardOnly. On expand, Prev is Maximized, so the window maximizes, and
				// SetFormState leaves Prev DashboardOnly and FormState Maximized.
				SetFormState( AppFormState.DashboardOnly );
			}
				#endregion Collapse
			else
			{
				#region Expand
				System.Diagnostics.Trace.WriteLineIf( App.TraceSwitch.TraceVerbose, "Expand", "APP.FORM PERSISTENCE" );
				this.MinimumSize = minSize;			// This assures Vista to display the set size

				// these references will be updated in OnSizeChanged() since base.WindowState==Normal now
				this.Location = FormLocation;
				// The normal-window size and position are restored before maximizing.
				// Un-maximizing later then returns to these bounds.
				this.Size = FormSize;

				// PrevFormState is only modified by the user info from AppPersistence.txt or by real transition in/out of maximized/minimized
				if( PrevFormState == AppFormState.Maximized )
					base.WindowState = FormWindowState.Maximized;

				// Moves the old FormState into PrevFormState.
				SetFormState( Convert(base.WindowState) );
				#endregion Expand
			}
			System.Diagnostics.Trace.WriteLineIf( App.TraceSwitch.TraceVerbose, String.Format("New states: PrevState={0}; Cur.State={1}",PrevFormState,FormState), "APP.FORM PERSISTENCE" );

			((System.Windows.Forms.Control)this.mainForm1).Size = base.ClientSize;
			// Layout resumes after mainForm1 has been given the new client size directly.
			this.ResumeLayout();
			// Matches the increment at the top, so recording starts again only after all the
			// geometry changes are done.
			sizeLocGuard--;
			Trace.Unindent();
		} /* mainForm1_DashboardCollapseExpand() */

		/// <summary>
		/// Records the user's size or state change, either as a new size in the active slot or as a
		/// state transition. It returns at once while sizeLocGuard is above zero.
		/// </summary>
		protected override void OnSizeChanged( System.EventArgs e )
		{
			base.OnSizeChanged (e);

			if( sizeLocGuard > 0 )
				return;

			// Raised while this method runs, so size events it causes itself, such as
			// ExpandFromDashboard, are ignored.
			sizeLocGuard++;
			Trace.Indent();
			System.Diagnostics.Trace.WriteLineIf( App.TraceSwitch.TraceVerbose, "OnSizeChanged", "APP.FORM PERSISTENCE" );

			// WindowState is unchanged, so this is a resize by the user. The size goes to the
			// dashboard slot or the normal slot, depending on which view is showing.
			if( base.WindowState == Convert(FormState) )
			{
				// Maintain persistent settings in memory on every app run, without touching DB - if Dashboard is currently in use, maintain Dashboard size & location
				if( mainForm1.IsCollapsedToDashboard )
					FormSizeDbo = this.Size;
				else
					FormSize = this.Size;
			}
			else switch( base.WindowState )
				{
				// In the condition below, && binds tighter than ||. It reads: DashboardView, or
				// (Minimized with a previous DashboardView).
				case FormWindowState.Maximized:
					// this is only occurring the first time this form is opened, when the app is in DashboardView
					if( FormState == AppFormState.DashboardOnly  ||  FormState == AppFormState.Minimized  &&  PrevFormState == AppFormState.DashboardOnly )
					{
						// ExpandFromDashboard overwrites FormState, so the dashboard state is
						// saved first and restored as PrevFormState. This keeps the dashboard as
						// the state to return to.
						AppFormState		curState = FormState;	
						// Expanding raises DashboardCollapseExpand, which runs SetFormState. The
						// assignments after this call overwrite what that sets.
						mainForm1.ExpandFromDashboard();				// sets FormState = AppFormState.Normal
						PrevFormState = curState;						
						FormState = AppFormState.Maximized;
					}
					else
						SetFormState( AppFormState.Maximized );
					break;

				case FormWindowState.Minimized:
					// The state the window left, for example Normal or DashboardOnly, becomes
					// PrevFormState.
					SetFormState( AppFormState.Minimized );
					break;

				case FormWindowState.Normal:
					// A restore from minimized or maximized goes back to DashboardOnly when the
					// dashboard is showing. Example: from Maximized in the full view, Prev becomes
					// Maximized and FormState Normal.
					SetFormState( mainForm1.IsCollapsedToDashboard ? AppFormState.DashboardOnly : AppFormState.Normal );
					break;
				}
			System.Diagnostics.Trace.WriteLineIf( App.TraceSwitch.TraceVerbose, String.Format("New states: PrevState={0}; Cur.State={1}",PrevFormState,FormState), "APP.FORM PERSISTENCE" );
			Trace.Unindent();
			sizeLocGuard--;
		} /* OnSizeChanged() */


		protected override void OnLocationChanged( System.EventArgs e )
		{
			base.OnLocationChanged (e);

			// Uses the same guard as OnSizeChanged, so moves made during restore or a dashboard
			// switch are not recorded.
			if( sizeLocGuard > 0 )
				return;

			// Only Normal positions are stored. The coordinates Windows reports for a minimized or
			// maximized window are never persisted.
			if( base.WindowState == FormWindowState.Normal )
			{
				// Maintain persistent settings in memory on every app run, without touching DB
				if( mainForm1.IsCollapsedToDashboard )
					FormLocationDbo = this.Location;
				else
					FormLocation = this.Location;
			}
		} /* OnLocationChanged() */

		
		/// <summary>
		/// Closing by any route, window close or the Exit command through MainForm, passes through
		/// here before the exit handlers run.
		/// </summary>
		protected override void OnClosing( System.ComponentModel.CancelEventArgs e ) 
		{
			base.OnClosing( e );

			// If we don't do this, a random synchronization OOM gets swallowed up by the MainForm
			// event handler before getting to the Application_ThreadException() event call
            App.ExceptionCatchMode = App.ExceptionCatchModes.Exiting;
		} /* OnClosing() */


		static AppFormState Convert( FormWindowState fws )
		{
			// Only Minimized and Maximized have their own values. Normal and anything else map to
			// Default. The reverse conversion maps DashboardView, Default and Unspecified to
			// Normal.
			switch( fws )
			{
				case FormWindowState.Minimized:		return AppFormState.Minimized;
				case FormWindowState.Maximized:		return AppFormState.Maximized;
			}
			return AppFormState.Normal;
		} /* Convert() */

		/// <summary>
		/// Used to apply saved states to the window. DashboardOnly and Normal both give
		/// FormWindowState.Normal, because the dashboard is a Normal window with its own size.
		/// </summary>
		static FormWindowState Convert( AppFormState afs )
		{
			switch( afs )
			{
				case AppFormState.Minimized:		return FormWindowState.Minimized;
				case AppFormState.Maximized:		return FormWindowState.Maximized;
			}
			return FormWindowState.Normal;
		} /* Convert() */


		/// <summary>
		/// Reacts only to the auto sync preference. Other settings changes are ignored here.
		/// </summary>
		void Settings_SettingsChanged( Settings.SettingsChangedEventArgs args )
		{
			if( args.IsSettingChanged("UserPreference.AutoSync") )
			{
				SetSendReceiveTooltip();
			}
		} /* Settings_SettingsChanged() */

		void SetSendReceiveTooltip()
		{
			// Reads the current preference each time, so this method can be called again after a
			// change.
			bool		autoSyncOn = App.Checker.AutoSync;

			// With auto sync on, the toolbar button is hidden. The Share menu entry keeps its own
			// instance.
			btnSendReceive.InstanceProps.Visible = autoSyncOn ? Infragistics.Win.DefaultableBoolean.False : Infragistics.Win.DefaultableBoolean.True;
			// The tooltip is changed even while the button is hidden, so it is already correct
			// when auto sync is turned off.
			btnSendReceive.SharedProps.ToolTipText = autoSyncOn
				? "(Your messages will be automatically sent and received, according to your Preferences)"
				: "Send and Receive All Messages\r\n(You can set your Preferences to automatically Send/Receive)";
		} /* SetSendReceiveTooltip() */


		void lblUserFeedback_Click(object sender, System.EventArgs e)
		{
			mainForm1.ShowUserFeedback();
		} /* lblUserFeedback_Click() */

		/// <summary>
		/// Mini mode checks List View. Every other mode checks Indented Outline View, so exactly
		/// one of the two is always checked.
		/// </summary>
		void ActivitiesList_ActivityViewModeChanged(object sender, ActivitiesList.ActivityViewChangeEventArgs e)
		{
			((Infragistics.Win.UltraWinToolbars.StateButtonTool)this.mainAppToolbarsManager.Tools["List View"]).Checked = ( e.ViewMode == ActivitiesListMode.List );
			((Infragistics.Win.UltraWinToolbars.StateButtonTool)this.mainAppToolbarsManager.Tools["Indented Outline View"]).Checked = ( e.ViewMode != ActivitiesListMode.List );
		} /* ActivitiesList_ActivityViewModeChanged() */

		/// <summary>
		/// MainForm reports exceptions it caught through this static event, and they take the same
		/// path as unhandled UI-thread exceptions.
		/// </summary>
		static void MainForm_UnexpectedExceptionThrown(object sender, MainForm.UnexpectedExceptionThrownEventArgs e)
		{
			HandleException( e.Exception );
		} /* MainForm_UnexpectedExceptionThrown() */

		private void mainForm1_VerificationsChanged( object sender, System.EventArgs e )
		{
			SetVerificationsButton();
		} /* mainForm1_VerificationsChanged() */

		/// <summary>
		/// Rebuilds the tooltip and the label from MainForm's verifications table each time it is
		/// called, from OnLoad and from VerificationsChanged.
		/// </summary>
		void SetVerificationsButton()
		{
			// Each value must be a bool, or the cast below throws. An empty table leaves
			// unverifiedCount at 0, so the label is hidden.
			Hashtable					verifications = mainForm1.GetVerifications();
			Infragistics.Win.UltraWinToolTip.UltraToolTipInfo	ttInfo = this.toolTipManager.GetUltraToolTip(this.lblVerifyEmails);
			
			int							unverifiedCount = 0;
			System.Text.StringBuilder	buf = new System.Text.StringBuilder();

			foreach( DictionaryEntry e in verifications )
			{
				// Keys are shown through ToString. Values must be bools, otherwise the cast
				// throws.
				bool		verified = (bool) e.Value;

				if( !verified )
					unverifiedCount ++;

				if( buf.Length != 0 )
					buf.Append( "\r\n" );

				// Example: entries A = true and B = false give the tooltip "A: Verified", a line
				// break, "B: Not Verified", and unverifiedCount 1 of 2, so the label reads "Verify
				// 1 Remaining Email...".
				buf.AppendFormat( "{0}: {1}", e.Key.ToString(), verified ? "Verified" : "Not Verified" );
			}

			// Set whatever the count is, but nobody sees it once the container is hidden.
			ttInfo.ToolTipText = buf.ToString();

			// Three outcomes: all verified hides the label; none verified shows it with a solid
			// border; some verified shows the remaining count, for example "Verify 2 Remaining
			// Emails...".
			if( unverifiedCount == 0 )
			{
				mainAppToolbarsManager.Tools["VerifyEmailsContainer"].SharedProps.Visible = false;
			}
			else if( unverifiedCount == verifications.Count )
			{
				mainAppToolbarsManager.Tools["VerifyEmailsContainer"].SharedProps.Visible = true;
				// The solid border is shown only when no address is verified yet.
				lblVerifyEmails.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.Solid;
				lblVerifyEmails.Text = "Verify My Email...";
			}
			else
			{
				mainAppToolbarsManager.Tools["VerifyEmailsContainer"].SharedProps.Visible = true;
				lblVerifyEmails.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.None;

				// The singular text is used for exactly one remaining address, and the plural
				// format for two or more.
				if( unverifiedCount == 1 )
					lblVerifyEmails.Text = "Verify 1 Remaining Email...";
				else
					lblVerifyEmails.Text = string.Format( "Verify {0} Remaining Emails...", unverifiedCount );
			}
		} /* SetVerificationsButton() */

		/// <summary>
		/// Opens the same Personal page as the Verify and Add E-mail(s) command.
		/// </summary>
		private void lblVerifyEmails_Click(object sender, System.EventArgs e)
		{
			mainForm1.ShowPreferences( UserPreferencesFrm.Page.Personal );
		}

		#endregion Methods

	} /* class Form1 */
} /* namespace Solnotec */
