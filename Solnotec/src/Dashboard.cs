/*
 * Builds the narrow dashboard pane: notification count buttons, a search box, sponsored links,
 * activity and filter lists, and calendar and e-mail groups whose views can move out into the main
 * form's helper pane. The constructor creates the child views. Init then wires the ads events,
 * reads the unread request count and applies the sync set and preferences, so it must run after
 * construction and before use. Unread counts come from the application log entries table, whose
 * RowChanged event relabels the buttons and drives a 500 ms timer that blinks the requests button.
 * The calendar and e-mail group boxes carry creation filters whose ShowEvent moves the matching
 * view in or out of its box, adjusting the remembered heights and splitters. Event subscriptions
 * are made on load once a parent form exists, and the log, helper and filter ones are removed when
 * that form closes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

using Infragistics.Win;
using Infragistics.Win.UltraWinSchedule;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;

namespace Solnotec
{
	/// <summary>
	/// A UserControl that reaches the rest of the program through the static App members:
	/// Controller, MainForm, AdServer, SyncController and Preferences.
	/// </summary>
	public class Dashboard : System.Windows.Forms.UserControl, ISubscriber
    {
        /// <summary>
        /// Created in the constructor on the components container, so Dispose disposes it with the
        /// designer components; only SetFlashing starts or stops it.
        /// </summary>
        Timer flashTimer;
        /// <summary>
        /// Assigned in Init to the requests button appearance; SetHighlight and SetNonHighlight
        /// dereference it, so flashing must not begin before Init.
        /// </summary>
        AppearanceBase objectToFlash;
        /// <summary>
        /// Blink phase toggled by each tick; SetFlashing leaves it as it was.
        /// </summary>
        bool highlightOn = false;

        /// <summary>
        /// Button images for the hidden and shown states of the contacts and manage-lists panes,
        /// loaded once in the constructor.
        /// </summary>
        Image imgRight;
        Image imgMinus;

        /// <summary>
        /// Last read unread request count; UpdateNotificationCounts compares a fresh count with it
        /// to decide whether to start flashing.
        /// </summary>
        int requests = 0;
        bool isCollapsed;
        /// <summary>
        /// Created eagerly but initialised lazily by ShowManageLists on its first show.
        /// </summary>
        FilterListsManager filterListsManager;

		/// <summary>
		/// One search panel is reused for every search; each search shows it in the helper pane
		/// under a new title.
		/// </summary>
		SearchPanel searchPanel;
        ContactsList contactsList;

        private Infragistics.Win.UltraWinSchedule.UltraMonthViewSingle ultraMonthViewSingle1;
        private System.ComponentModel.IContainer components;
        private Infragistics.Win.Misc.UltraLabel lblSearch;
        private Infragistics.Win.Misc.UltraButton btnExpandSearch;
        private System.Windows.Forms.Panel pnlUpdates;
        private Infragistics.Win.Misc.UltraButton btnRequests;
        private Infragistics.Win.Misc.UltraButton btnAlerts;
        private System.Windows.Forms.Panel pnlSearch;
        private Infragistics.Win.Misc.UltraGroupBox grpFilterLists;
        private Infragistics.Win.Misc.UltraExpandableGroupBox grpCalendar;
        private Infragistics.Win.Misc.UltraExpandableGroupBox grpEmail;
        private Infragistics.Win.Misc.UltraGroupBox grpActivities;
        private System.Windows.Forms.Panel pnlContacts;
        /// <summary>
        /// The lists/calendar and calendar/e-mail splitters are shown and hidden together with
        /// their groups, while splitter1 is set disabled and hidden in InitializeComponent.
        /// </summary>
        private SplitterEx splitterCalendarEmail;
        private SplitterEx splitterListsCalendar;
        private System.Windows.Forms.Panel pnlActivities;
        private ActivitiesListNarrow activitiesListNarrow;
        private Infragistics.Win.Misc.UltraButton btnManageLists;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor cmbSearch;
        private Infragistics.Win.Misc.UltraExpandableGroupBoxPanel grpCalendarPanel;
        private Infragistics.Win.Misc.UltraExpandableGroupBoxPanel grpEmailPanel;
        /// <summary>
        /// Shared tooltip for the buttons, the lists group and the ads header, with a 30 second
        /// auto-pop delay set in InitializeComponent.
        /// </summary>
        private System.Windows.Forms.ToolTip buttonToolTip;
        private Infragistics.Win.Misc.UltraExpandableGroupBox grpContacts;
        private Infragistics.Win.Misc.UltraExpandableGroupBoxPanel ultraExpandableGroupBoxPanel1;
        private Infragistics.Win.Misc.UltraButton btnContacts;
        private Infragistics.Win.Misc.UltraButton btnWatches;
        private FilterListsViewer listsViewer;
        private CalendarMapiCtl calendarMapiCtl;
        private Infragistics.Win.Misc.UltraExpandableGroupBox grpAds;
        private Infragistics.Win.Misc.UltraExpandableGroupBoxPanel ultraExpandableGroupBoxPanel2;
        private AdsContainer adsContainer;
        private SplitterEx splitter1;
        private EmailMapiCtl emailMapiCtl;

        /// <summary>
        /// Both filters start in the MinusRight state; the constructor attaches them to the
        /// calendar and e-mail boxes only at run time, and Init sets their Enabled flags from the
        /// sync set.
        /// </summary>
        OLGroupBoxCreationFilter calendarFilter = new OLGroupBoxCreationFilter(OLGroupBoxState.MinusRight);
        OLGroupBoxCreationFilter emailFilter = new OLGroupBoxCreationFilter(OLGroupBoxState.MinusRight);

		/// <summary>
		/// Track whether the contacts list and the list manager are in the helper pane;
		/// MainForm_RemovedFromHelper clears them when the main form removes either control.
		/// </summary>
		bool contactsShown = false;
		bool filterListsManagerShown = false;

		/// <summary>
		/// While true, log row changes leave the button counts untouched; see
		/// AppLogEntries_RowChanged.
		/// </summary>
		bool suspendNotificationCounts = false;

        /// <summary>
        /// Cached group heights behind the persisted height properties, passed by reference into
        /// filter_ShowEvent so a move between box and helper pane updates them.
        /// </summary>
        int emailsGroupHeight = 128;
        int calendarGroupHeight = 128;
        /// <summary>
        /// Stays empty until a name is assigned or the getter sees a current filter list.
        /// </summary>
        string lastFilterListName = "";

        /// <summary>
        /// Backing field for ShowAds; the setter can force it to true whatever value is assigned.
        /// </summary>
        bool showAds = false;

        #region Constructor, Init, Dispose

		/// <summary>
		/// The child views are created after InitializeComponent, so listsViewer already exists
		/// when its help text is read for the tooltip below.
		/// </summary>
		public Dashboard()
		{
			InitializeComponent();

            flashTimer = new Timer(components);
            filterListsManager = new FilterListsManager();
			searchPanel = new SearchPanel();
            contactsList = new ContactsList();

            // The group box creation filters are attached only at run time.
            if (!DesignMode && !Settings.InDesignMode)
            {
                grpCalendar.CreationFilter = calendarFilter;
                grpEmail.CreationFilter = emailFilter;
            }

            // Loaded once here and swapped onto the contacts and manage-lists buttons as their
            // panes open and close.
            imgRight = Images.GetBitmap("Right.bmp");
            imgMinus = Images.GetBitmap("Minus.bmp");

            // The lists group tooltip puts the viewer's help title and help text on two lines.
            buttonToolTip.SetToolTip(grpFilterLists, listsViewer.HelpTitle + "\r\n" + listsViewer.HelpText);
		}

        /// <summary>
        /// Must run after construction and before use. It reads the initial unread request count
        /// and starts flashing if any are pending.
        /// </summary>
        public void Init(bool isCollapsed)
        {
            this.isCollapsed = isCollapsed;

            // The viewer restores the selection by the persisted list name, which the getter
            // replaces with the current list's name if one is already selected.
            listsViewer.Init(LastFilterListName);

            // The activity list starts in the given collapsed state; SetCollapsed later suspends
            // or resumes it.
            activitiesListNarrow.Init(isCollapsed);
            contactsList.Init();

            // init ads
            adsContainer.Init(null);
            adsContainer.ViewType = AdsContainer.ViewTypes.Tall;
            // Header hover sets and clears the tooltip, expansion changes are copied into ShowAds,
            // and header clicks open the ad server alert.
            grpAds.MouseEnterElement += new UIElementEventHandler(grpAds_MouseEnterElement);
            grpAds.MouseLeaveElement += new UIElementEventHandler(grpAds_MouseLeaveElement);
            grpAds.ExpandedStateChanged += new EventHandler(grpAds_ExpandedStateChanged);
            grpAds.Click += new EventHandler(grpAds_Click);
            // RefreshAdsEnabled runs before the ExpandedStateChanging handler is attached, so the
            // expansion it sets cannot be cancelled or turned into a trial offer by that handler.
            RefreshAdsEnabled();
            grpAds.ExpandedStateChanging += new CancelEventHandler(grpAds_ExpandedStateChanging);
            grpAds.UseHotTracking = DefaultableBoolean.True;

            // The interval, the tick handler and objectToFlash are all in place before SetFlashing
            // below can start the timer.
            flashTimer.Interval = 500;
            flashTimer.Tick +=new EventHandler(flashTimer_Tick);
            // Only the requests button appearance flashes.
            objectToFlash = btnRequests.Appearance;

            requests = App.Controller.AppLogEntries.GetUnreadNotificationCategoryCount(Controller.NotificationCategory.Request);
            SetHighlightButtons();
            // Any pending request at start makes the button flash; a count of zero stops the timer
            // and restores the default colours.
            if (requests > 0)
                SetFlashing(true);
            else
                SetFlashing(false);

                // Calendar moving is enabled only for the MAPI sync set, while e-mail moving is
                // enabled for any sync set other than None.
                calendarFilter.Enabled = App.SyncController != null && App.SyncController.SyncSet == SyncSet.MAPI;
                emailFilter.Enabled = App.SyncController != null && App.SyncController.SyncSet != SyncSet.None;
            // Runs after the filters' Enabled flags are set, because RefreshOutlookEnabled reopens
            // a group only when its filter is enabled.
            RefreshOutlookEnabled();
        }
 
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Disposing the container also disposes the flash timer and tooltip that were created
			// on it.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
                }
			}
			base.Dispose( disposing );
		}

        #endregion

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Dashboard));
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
            this.ultraMonthViewSingle1 = new Infragistics.Win.UltraWinSchedule.UltraMonthViewSingle();
            this.btnManageLists = new Infragistics.Win.Misc.UltraButton();
            this.lblSearch = new Infragistics.Win.Misc.UltraLabel();
            this.btnExpandSearch = new Infragistics.Win.Misc.UltraButton();
            this.cmbSearch = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.pnlUpdates = new System.Windows.Forms.Panel();
            this.btnWatches = new Infragistics.Win.Misc.UltraButton();
            this.btnAlerts = new Infragistics.Win.Misc.UltraButton();
            this.btnRequests = new Infragistics.Win.Misc.UltraButton();
            this.pnlSearch = new System.Windows.Forms.Panel();
            this.grpFilterLists = new Infragistics.Win.Misc.UltraGroupBox();
            this.listsViewer = new Solnotec.FilterListsViewer();
            this.grpCalendar = new Infragistics.Win.Misc.UltraExpandableGroupBox();
            this.grpCalendarPanel = new Infragistics.Win.Misc.UltraExpandableGroupBoxPanel();
            this.calendarMapiCtl = new Solnotec.CalendarMapiCtl();
            this.grpEmail = new Infragistics.Win.Misc.UltraExpandableGroupBox();
            this.grpEmailPanel = new Infragistics.Win.Misc.UltraExpandableGroupBoxPanel();
            this.emailMapiCtl = new Solnotec.EmailMapiCtl();
            this.grpActivities = new Infragistics.Win.Misc.UltraGroupBox();
            this.activitiesListNarrow = new Solnotec.ActivitiesListNarrow();
            this.pnlContacts = new System.Windows.Forms.Panel();
            this.btnContacts = new Infragistics.Win.Misc.UltraButton();
            this.grpContacts = new Infragistics.Win.Misc.UltraExpandableGroupBox();
            this.ultraExpandableGroupBoxPanel1 = new Infragistics.Win.Misc.UltraExpandableGroupBoxPanel();
            this.splitterCalendarEmail = new SplitterEx();
            this.splitterListsCalendar = new SplitterEx();
            this.pnlActivities = new System.Windows.Forms.Panel();
            this.buttonToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.grpAds = new Infragistics.Win.Misc.UltraExpandableGroupBox();
            this.ultraExpandableGroupBoxPanel2 = new Infragistics.Win.Misc.UltraExpandableGroupBoxPanel();
            this.adsContainer = new Solnotec.AdsContainer();
            this.splitter1 = new SplitterEx();
            ((System.ComponentModel.ISupportInitialize)(this.ultraMonthViewSingle1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbSearch)).BeginInit();
            this.pnlUpdates.SuspendLayout();
            this.pnlSearch.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grpFilterLists)).BeginInit();
            this.grpFilterLists.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grpCalendar)).BeginInit();
            this.grpCalendar.SuspendLayout();
            this.grpCalendarPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grpEmail)).BeginInit();
            this.grpEmail.SuspendLayout();
            this.grpEmailPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grpActivities)).BeginInit();
            this.grpActivities.SuspendLayout();
            this.pnlContacts.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grpContacts)).BeginInit();
            this.grpContacts.SuspendLayout();
            this.pnlActivities.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grpAds)).BeginInit();
            this.grpAds.SuspendLayout();
            this.ultraExpandableGroupBoxPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // ultraMonthViewSingle1
            // 
            this.ultraMonthViewSingle1.Location = new System.Drawing.Point(-8, 0);
            this.ultraMonthViewSingle1.Name = "ultraMonthViewSingle1";
            this.ultraMonthViewSingle1.Size = new System.Drawing.Size(224, 168);
            this.ultraMonthViewSingle1.TabIndex = 16;
            // 
            // btnManageLists
            // 
            this.btnManageLists.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            appearance1.Image = resources.GetObject("appearance1.Image");
            appearance1.ImageHAlign = Infragistics.Win.HAlign.Center;
            appearance1.ImageVAlign = Infragistics.Win.VAlign.Middle;
            this.btnManageLists.Appearance = appearance1;
            this.btnManageLists.BackColorInternal = System.Drawing.Color.WhiteSmoke;
            this.btnManageLists.ButtonStyle = Infragistics.Win.UIElementButtonStyle.WindowsXPCommandButton;
            this.btnManageLists.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnManageLists.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnManageLists.Location = new System.Drawing.Point(190, 0);
            this.btnManageLists.Name = "btnManageLists";
            this.btnManageLists.ShowFocusRect = false;
            this.btnManageLists.ShowOutline = false;
            this.btnManageLists.Size = new System.Drawing.Size(19, 19);
            this.btnManageLists.TabIndex = 0;
            this.buttonToolTip.SetToolTip(this.btnManageLists, "Manage Activity Lists...");
            this.btnManageLists.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.btnManageLists.Click += new System.EventHandler(this.btnManageLists_Click);
            // 
            // lblSearch
            // 
            appearance2.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.lblSearch.Appearance = appearance2;
            this.lblSearch.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance3.FontData.UnderlineAsString = "True";
            appearance3.ForeColor = System.Drawing.Color.Blue;
            this.lblSearch.HotTrackAppearance = appearance3;
            this.lblSearch.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.lblSearch.Location = new System.Drawing.Point(2, 8);
            this.lblSearch.Name = "lblSearch";
            this.lblSearch.Size = new System.Drawing.Size(46, 16);
            this.lblSearch.TabIndex = 0;
            this.lblSearch.Text = "Search:";
            this.lblSearch.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.lblSearch.Click += new System.EventHandler(this.lblSearch_Click);
            // 
            // btnExpandSearch
            // 
            this.btnExpandSearch.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            appearance4.Image = resources.GetObject("appearance4.Image");
            appearance4.ImageHAlign = Infragistics.Win.HAlign.Center;
            appearance4.ImageVAlign = Infragistics.Win.VAlign.Middle;
            this.btnExpandSearch.Appearance = appearance4;
            this.btnExpandSearch.ButtonStyle = Infragistics.Win.UIElementButtonStyle.WindowsXPCommandButton;
            this.btnExpandSearch.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnExpandSearch.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnExpandSearch.Location = new System.Drawing.Point(184, 4);
            this.btnExpandSearch.Name = "btnExpandSearch";
            this.btnExpandSearch.ShowFocusRect = false;
            this.btnExpandSearch.ShowOutline = false;
            this.btnExpandSearch.Size = new System.Drawing.Size(26, 26);
            this.btnExpandSearch.TabIndex = 2;
            this.buttonToolTip.SetToolTip(this.btnExpandSearch, "Search...");
            this.btnExpandSearch.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.btnExpandSearch.Click += new System.EventHandler(this.btnExpandSearch_Click);
            // 
            // cmbSearch
            // 
            this.cmbSearch.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.cmbSearch.AutoComplete = true;
            this.cmbSearch.Location = new System.Drawing.Point(44, 6);
            this.cmbSearch.Name = "cmbSearch";
            this.cmbSearch.Size = new System.Drawing.Size(136, 21);
            this.cmbSearch.TabIndex = 1;
            this.cmbSearch.KeyDown += new System.Windows.Forms.KeyEventHandler(this.cmbSearch_KeyDown);
            this.cmbSearch.AfterEnterEditMode += new System.EventHandler(this.cmbSearch_AfterEnterEditMode);
            // 
            // pnlUpdates
            // 
            this.pnlUpdates.Controls.Add(this.btnWatches);
            this.pnlUpdates.Controls.Add(this.btnAlerts);
            this.pnlUpdates.Controls.Add(this.btnRequests);
            this.pnlUpdates.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlUpdates.Location = new System.Drawing.Point(4, 4);
            this.pnlUpdates.Name = "pnlUpdates";
            this.pnlUpdates.Size = new System.Drawing.Size(216, 40);
            this.pnlUpdates.TabIndex = 0;
            // 
            // btnWatches
            // 
            this.btnWatches.ButtonStyle = Infragistics.Win.UIElementButtonStyle.WindowsXPCommandButton;
            this.btnWatches.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnWatches.Location = new System.Drawing.Point(144, 4);
            this.btnWatches.Name = "btnWatches";
            this.btnWatches.Size = new System.Drawing.Size(68, 32);
            this.btnWatches.TabIndex = 2;
            this.btnWatches.Text = "0 Watches";
            this.buttonToolTip.SetToolTip(this.btnWatches, "Click here to see updates on any activity you\'re watching. \nTo set a watch on an" +
                    " activity, open the activity details and set the notification level to \'Watch " +
                    "this Closely\'.");
            this.btnWatches.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.btnWatches.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.btnWatches.Click += new System.EventHandler(this.btnWatches_Click);
            // 
            // btnAlerts
            // 
            this.btnAlerts.ButtonStyle = Infragistics.Win.UIElementButtonStyle.WindowsXPCommandButton;
            this.btnAlerts.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnAlerts.Location = new System.Drawing.Point(74, 4);
            this.btnAlerts.Name = "btnAlerts";
            this.btnAlerts.Size = new System.Drawing.Size(68, 32);
            this.btnAlerts.TabIndex = 1;
            this.btnAlerts.Text = "0 Alerts";
            this.buttonToolTip.SetToolTip(this.btnAlerts, "Click this to show updates that are somehow unusual or noteworthy.");
            this.btnAlerts.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.btnAlerts.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.btnAlerts.Click += new System.EventHandler(this.btnAlerts_Click);
            // 
            // btnRequests
            // 
            this.btnRequests.ButtonStyle = Infragistics.Win.UIElementButtonStyle.WindowsXPCommandButton;
            this.btnRequests.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnRequests.Location = new System.Drawing.Point(4, 4);
            this.btnRequests.Name = "btnRequests";
            this.btnRequests.Size = new System.Drawing.Size(68, 32);
            this.btnRequests.TabIndex = 0;
            this.btnRequests.Text = "0 Requests";
            this.buttonToolTip.SetToolTip(this.btnRequests, "When people want to share activities with you, they\'ll request you join the activi" +
                    "ty.\nClick here to see all those requests in the update pane.");
            this.btnRequests.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.btnRequests.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.btnRequests.Click += new System.EventHandler(this.btnRequests_Click);
            // 
            // pnlSearch
            // 
            this.pnlSearch.Controls.Add(this.cmbSearch);
            this.pnlSearch.Controls.Add(this.lblSearch);
            this.pnlSearch.Controls.Add(this.btnExpandSearch);
            this.pnlSearch.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlSearch.Location = new System.Drawing.Point(4, 44);
            this.pnlSearch.Name = "pnlSearch";
            this.pnlSearch.Size = new System.Drawing.Size(216, 36);
            this.pnlSearch.TabIndex = 1;
            // 
            // grpFilterLists
            // 
            this.grpFilterLists.Controls.Add(this.btnManageLists);
            this.grpFilterLists.Controls.Add(this.listsViewer);
            this.grpFilterLists.Dock = System.Windows.Forms.DockStyle.Fill;
            appearance5.Image = resources.GetObject("appearance5.Image");
            this.grpFilterLists.HeaderAppearance = appearance5;
            this.grpFilterLists.Location = new System.Drawing.Point(0, 0);
            this.grpFilterLists.Name = "grpFilterLists";
            this.grpFilterLists.Size = new System.Drawing.Size(216, 126);
            this.grpFilterLists.TabIndex = 0;
            this.grpFilterLists.Text = "Activity Lists";
            // 
            // listsViewer
            // 
            this.listsViewer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listsViewer.DockPadding.All = 4;
            this.listsViewer.Location = new System.Drawing.Point(3, 18);
            this.listsViewer.Name = "listsViewer";
            this.listsViewer.Size = new System.Drawing.Size(210, 105);
            this.listsViewer.TabIndex = 1;
            // 
            // grpCalendar
            // 
            this.grpCalendar.Controls.Add(this.grpCalendarPanel);
            this.grpCalendar.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.grpCalendar.ExpandedSize = new System.Drawing.Size(216, 188);
            appearance6.Image = resources.GetObject("appearance6.Image");
            this.grpCalendar.HeaderAppearance = appearance6;
            this.grpCalendar.Location = new System.Drawing.Point(4, 243);
            this.grpCalendar.Name = "grpCalendar";
            this.grpCalendar.Size = new System.Drawing.Size(216, 188);
            this.grpCalendar.TabIndex = 5;
            this.grpCalendar.Text = "Calendar";
            // 
            // grpCalendarPanel
            // 
            this.grpCalendarPanel.Controls.Add(this.calendarMapiCtl);
            this.grpCalendarPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpCalendarPanel.Location = new System.Drawing.Point(3, 19);
            this.grpCalendarPanel.Name = "grpCalendarPanel";
            this.grpCalendarPanel.Size = new System.Drawing.Size(210, 166);
            this.grpCalendarPanel.TabIndex = 0;
            // 
            // calendarMapiCtl
            // 
            this.calendarMapiCtl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.calendarMapiCtl.CheckBoxInfoText = "Check to view your calendar";
            this.calendarMapiCtl.CheckBoxText = "View your calendar";
            this.calendarMapiCtl.Location = new System.Drawing.Point(8, 8);
            this.calendarMapiCtl.Name = "calendarMapiCtl";
            this.calendarMapiCtl.Size = new System.Drawing.Size(196, 148);
            this.calendarMapiCtl.TabIndex = 0;
            // 
            // grpEmail
            // 
            this.grpEmail.Controls.Add(this.grpEmailPanel);
            this.grpEmail.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.grpEmail.ExpandedSize = new System.Drawing.Size(216, 184);
            appearance7.Image = resources.GetObject("appearance7.Image");
            this.grpEmail.HeaderAppearance = appearance7;
            this.grpEmail.Location = new System.Drawing.Point(4, 439);
            this.grpEmail.Name = "grpEmail";
            this.grpEmail.Size = new System.Drawing.Size(216, 184);
            this.grpEmail.TabIndex = 7;
            this.grpEmail.Text = "Email";
            // 
            // grpEmailPanel
            // 
            this.grpEmailPanel.Controls.Add(this.emailMapiCtl);
            this.grpEmailPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpEmailPanel.Location = new System.Drawing.Point(3, 19);
            this.grpEmailPanel.Name = "grpEmailPanel";
            this.grpEmailPanel.Size = new System.Drawing.Size(210, 162);
            this.grpEmailPanel.TabIndex = 0;
            // 
            // emailMapiCtl
            // 
            this.emailMapiCtl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.emailMapiCtl.CheckBoxInfoText = "Check to view your e-mails";
            this.emailMapiCtl.CheckBoxText = "View your e-mails";
            this.emailMapiCtl.Location = new System.Drawing.Point(8, 8);
            this.emailMapiCtl.Name = "emailMapiCtl";
            this.emailMapiCtl.Size = new System.Drawing.Size(196, 144);
            this.emailMapiCtl.TabIndex = 0;
            // 
            // grpActivities
            // 
            this.grpActivities.Controls.Add(this.activitiesListNarrow);
            this.grpActivities.Dock = System.Windows.Forms.DockStyle.Fill;
            appearance8.Image = resources.GetObject("appearance8.Image");
            this.grpActivities.HeaderAppearance = appearance8;
            this.grpActivities.Location = new System.Drawing.Point(0, 0);
            this.grpActivities.Name = "grpActivities";
            this.grpActivities.Size = new System.Drawing.Size(216, 126);
            this.grpActivities.TabIndex = 1;
            this.grpActivities.Text = "On My Plate";
            // 
            // activitiesListNarrow
            // 
            this.activitiesListNarrow.Dock = System.Windows.Forms.DockStyle.Fill;
            this.activitiesListNarrow.Location = new System.Drawing.Point(3, 18);
            this.activitiesListNarrow.Name = "activitiesListNarrow";
            this.activitiesListNarrow.Size = new System.Drawing.Size(210, 105);
            this.activitiesListNarrow.TabIndex = 0;
            // 
            // pnlContacts
            // 
            this.pnlContacts.Controls.Add(this.btnContacts);
            this.pnlContacts.Controls.Add(this.grpContacts);
            this.pnlContacts.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlContacts.Location = new System.Drawing.Point(4, 623);
            this.pnlContacts.Name = "pnlContacts";
            this.pnlContacts.Size = new System.Drawing.Size(216, 32);
            this.pnlContacts.TabIndex = 8;
            // 
            // btnContacts
            // 
            this.btnContacts.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            appearance9.Image = resources.GetObject("appearance9.Image");
            appearance9.ImageHAlign = Infragistics.Win.HAlign.Center;
            this.btnContacts.Appearance = appearance9;
            this.btnContacts.ButtonStyle = Infragistics.Win.UIElementButtonStyle.WindowsXPCommandButton;
            this.btnContacts.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnContacts.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnContacts.Location = new System.Drawing.Point(190, 8);
            this.btnContacts.Name = "btnContacts";
            this.btnContacts.ShowFocusRect = false;
            this.btnContacts.ShowOutline = false;
            this.btnContacts.Size = new System.Drawing.Size(19, 19);
            this.btnContacts.TabIndex = 1;
            this.buttonToolTip.SetToolTip(this.btnContacts, "Show and Manage Contacts...");
            this.btnContacts.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.btnContacts.Click += new System.EventHandler(this.btnContacts_Click);
            // 
            // grpContacts
            // 
            this.grpContacts.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.grpContacts.Controls.Add(this.ultraExpandableGroupBoxPanel1);
            this.grpContacts.Expanded = false;
            this.grpContacts.ExpandedSize = new System.Drawing.Size(216, 185);
            this.grpContacts.ExpansionIndicator = Infragistics.Win.Misc.GroupBoxExpansionIndicator.None;
            appearance10.Image = resources.GetObject("appearance10.Image");
            this.grpContacts.HeaderAppearance = appearance10;
            this.grpContacts.HeaderClickAction = Infragistics.Win.Misc.GroupBoxHeaderClickAction.ToggleExpansion;
            this.grpContacts.Location = new System.Drawing.Point(0, 8);
            this.grpContacts.Name = "grpContacts";
            this.grpContacts.Size = new System.Drawing.Size(216, 20);
            this.grpContacts.TabIndex = 0;
            this.grpContacts.Text = "Contacts";
            // 
            // ultraExpandableGroupBoxPanel1
            // 
            this.ultraExpandableGroupBoxPanel1.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraExpandableGroupBoxPanel1.Name = "ultraExpandableGroupBoxPanel1";
            this.ultraExpandableGroupBoxPanel1.Size = new System.Drawing.Size(194, 164);
            this.ultraExpandableGroupBoxPanel1.TabIndex = 0;
            this.ultraExpandableGroupBoxPanel1.Visible = false;
            // 
            // splitterCalendarEmail
            // 
            this.splitterCalendarEmail.BorderStyle3D = System.Windows.Forms.Border3DStyle.Flat;
            this.splitterCalendarEmail.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.splitterCalendarEmail.Location = new System.Drawing.Point(4, 431);
            this.splitterCalendarEmail.Name = "splitterCalendarEmail";
            this.splitterCalendarEmail.Size = new System.Drawing.Size(216, 8);
            this.splitterCalendarEmail.TabIndex = 6;
            this.splitterCalendarEmail.TabStop = false;
            this.splitterCalendarEmail.VisualStyle = SplitterEx.VisualStyles.XP;
            // 
            // splitterListsCalendar
            // 
            this.splitterListsCalendar.BorderStyle3D = System.Windows.Forms.Border3DStyle.Flat;
            this.splitterListsCalendar.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.splitterListsCalendar.Location = new System.Drawing.Point(4, 235);
            this.splitterListsCalendar.Name = "splitterListsCalendar";
            this.splitterListsCalendar.Size = new System.Drawing.Size(216, 8);
            this.splitterListsCalendar.TabIndex = 4;
            this.splitterListsCalendar.TabStop = false;
            this.splitterListsCalendar.VisualStyle = SplitterEx.VisualStyles.XP;
            // 
            // pnlActivities
            // 
            this.pnlActivities.Controls.Add(this.grpFilterLists);
            this.pnlActivities.Controls.Add(this.grpActivities);
            this.pnlActivities.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlActivities.Location = new System.Drawing.Point(4, 109);
            this.pnlActivities.Name = "pnlActivities";
            this.pnlActivities.Size = new System.Drawing.Size(216, 126);
            this.pnlActivities.TabIndex = 40;
            // 
            // buttonToolTip
            // 
            this.buttonToolTip.AutoPopDelay = 30000;
            this.buttonToolTip.InitialDelay = 500;
            this.buttonToolTip.ReshowDelay = 100;
            // 
            // grpAds
            // 
            this.grpAds.Controls.Add(this.ultraExpandableGroupBoxPanel2);
            this.grpAds.Dock = System.Windows.Forms.DockStyle.Top;
            this.grpAds.Expanded = false;
            this.grpAds.ExpandedSize = new System.Drawing.Size(216, 236);
            appearance11.Image = resources.GetObject("appearance11.Image");
            appearance11.ImageHAlign = Infragistics.Win.HAlign.Right;
            this.grpAds.HeaderAppearance = appearance11;
            appearance12.FontData.UnderlineAsString = "True";
            appearance12.ForeColor = System.Drawing.Color.Blue;
            this.grpAds.HeaderHotTrackingAppearance = appearance12;
            this.grpAds.Location = new System.Drawing.Point(4, 80);
            this.grpAds.Name = "grpAds";
            this.grpAds.Size = new System.Drawing.Size(216, 21);
            this.grpAds.TabIndex = 2;
            this.grpAds.Text = "Sponsored Links";
            // 
            // ultraExpandableGroupBoxPanel2
            // 
            this.ultraExpandableGroupBoxPanel2.Controls.Add(this.adsContainer);
            this.ultraExpandableGroupBoxPanel2.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraExpandableGroupBoxPanel2.Name = "ultraExpandableGroupBoxPanel2";
            this.ultraExpandableGroupBoxPanel2.Size = new System.Drawing.Size(202, 214);
            this.ultraExpandableGroupBoxPanel2.TabIndex = 0;
            this.ultraExpandableGroupBoxPanel2.Visible = false;
            // 
            // adsContainer
            // 
            this.adsContainer.BackColor = System.Drawing.Color.White;
            this.adsContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.adsContainer.Location = new System.Drawing.Point(0, 0);
            this.adsContainer.Name = "adsContainer";
            this.adsContainer.Size = new System.Drawing.Size(202, 214);
            this.adsContainer.TabIndex = 0;
            // 
            // splitter1
            // 
            this.splitter1.BorderStyle3D = System.Windows.Forms.Border3DStyle.Flat;
            this.splitter1.Dock = System.Windows.Forms.DockStyle.Top;
            this.splitter1.Enabled = false;
            this.splitter1.Location = new System.Drawing.Point(4, 101);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(216, 8);
            this.splitter1.TabIndex = 3;
            this.splitter1.TabStop = false;
            this.splitter1.Visible = false;
            this.splitter1.VisualStyle = SplitterEx.VisualStyles.XP;
            // 
            // Dashboard
            // 
            this.AllowDrop = true;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.Controls.Add(this.pnlActivities);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.grpAds);
            this.Controls.Add(this.pnlSearch);
            this.Controls.Add(this.pnlUpdates);
            this.Controls.Add(this.splitterListsCalendar);
            this.Controls.Add(this.grpCalendar);
            this.Controls.Add(this.splitterCalendarEmail);
            this.Controls.Add(this.grpEmail);
            this.Controls.Add(this.pnlContacts);
            this.DockPadding.All = 4;
            this.Name = "Dashboard";
            this.Size = new System.Drawing.Size(224, 659);
            ((System.ComponentModel.ISupportInitialize)(this.ultraMonthViewSingle1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbSearch)).EndInit();
            this.pnlUpdates.ResumeLayout(false);
            this.pnlSearch.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grpFilterLists)).EndInit();
            this.grpFilterLists.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grpCalendar)).EndInit();
            this.grpCalendar.ResumeLayout(false);
            this.grpCalendarPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grpEmail)).EndInit();
            this.grpEmail.ResumeLayout(false);
            this.grpEmailPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grpActivities)).EndInit();
            this.grpActivities.ResumeLayout(false);
            this.pnlContacts.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grpContacts)).EndInit();
            this.grpContacts.ResumeLayout(false);
            this.pnlActivities.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grpAds)).EndInit();
            this.grpAds.ResumeLayout(false);
            this.ultraExpandableGroupBoxPanel2.ResumeLayout(false);
            this.ResumeLayout(false);
        }
		#endregion

        #region Properties

        /// <summary>
        /// Exposes the e-mail view to callers whether it currently sits in its group box or in the
        /// helper pane.
        /// </summary>
        internal EmailMapiCtl EmailControl
        {
            get { return emailMapiCtl; }
        }

        internal CalendarMapiCtl CalendarControl
        {
            get { return calendarMapiCtl; }
        }

        [AppSetting(DefaultValue = OLGroupBoxState.DownRight)]
        internal OLGroupBoxState CalendarFilterState
        {
            get { return calendarFilter.State; }
            // The calendar state is kept only when syncing through MAPI; with any other sync set,
            // or no sync controller, it is forced to None.
            set { calendarFilter.State = (App.SyncController != null && App.SyncController.SyncSet == SyncSet.MAPI)
                        ? value : OLGroupBoxState.None; }
        }

        /// <summary>
        /// Unlike the calendar state, any value is stored as given, whatever the sync set is.
        /// </summary>
        [AppSetting(DefaultValue = OLGroupBoxState.DownRight)]
        internal OLGroupBoxState EmailFilterState
        {
            get { return emailFilter.State; }
            set { emailFilter.State = value; }
        }

        /// <summary>
        /// Persisted as an application setting; the default 128 equals the field's initial value,
        /// so restoring the default leaves the box untouched.
        /// </summary>
        [AppSetting(DefaultValue=128)]
        internal int EmailsGroupHeight
        {
            // While the e-mail view sits in its group box, the live box height is read and cached,
            // so the saved setting follows splitter drags. Otherwise the last cached value is
            // returned.
            get
            {
                if (IsShownInGroupBox(grpEmail, emailMapiCtl))
                    return emailsGroupHeight = grpEmail.Height;
                return emailsGroupHeight;
            }
            set
            {
                // Assigning the current value does nothing. A new value is always cached but
                // resizes the box only while the view is inside it.
                if (emailsGroupHeight != value)
                {
                    emailsGroupHeight = value;
                    if (IsShownInGroupBox(grpEmail, emailMapiCtl))
                        grpEmail.Size = new Size(grpEmail.Width, emailsGroupHeight);
                }
            }
        }

        /// <summary>
        /// Same caching as EmailsGroupHeight, for the calendar box. Example: with the calendar view
        /// inside its box at height 200, reading returns 200 and caches it; after the view moves to
        /// the helper pane, reading still returns 200.
        /// </summary>
        [AppSetting(DefaultValue=128)]
        internal int CalendarGroupHeight
        {
            get
            {
                if (IsShownInGroupBox(grpCalendar, calendarMapiCtl))
                    return calendarGroupHeight = grpCalendar.Height;
                return calendarGroupHeight;
            }
            set
            {
                if (calendarGroupHeight != value)
                {
                    calendarGroupHeight = value;
                    if (IsShownInGroupBox(grpCalendar, calendarMapiCtl))
                        grpCalendar.Size = new Size(grpCalendar.Width, calendarGroupHeight);
                }
            }
        }

        /// <summary>
        /// Assigning the current value does nothing; a change shows or hides the contacts list in
        /// the helper pane, and those methods set the field again themselves.
        /// </summary>
        [AppSetting]
        internal bool ContactsShown
        {
            get
            {
                return contactsShown;
            }
            set
            {
                if (contactsShown != value)
                {
                    contactsShown = value;
                    if (contactsShown)
                        ShowContactsList();
                    else
                        HideContactsList();
                }
            }
        }

        /// <summary>
        /// Delegates to the lists viewer, which owns the selection.
        /// </summary>
        internal Controller.InheritedFilterList CurrentFilterList
        {
            get { return listsViewer.CurrentFilterList; }
            set { listsViewer.CurrentFilterList = value; }
        }

        [AppSetting]
        internal string LastFilterListName
        {
            // The name is refreshed from the current list whenever one is selected. With no
            // current list, the last known name, which starts as empty, is returned.
            get 
            {
                if (CurrentFilterList != null)
                    lastFilterListName = CurrentFilterList.Name; 
                return lastFilterListName;
            }
            // Setting the name does not change the current list; Init passes the stored name to
            // the viewer.
            set { lastFilterListName = value; }
        }

        /// <summary>
        /// Collapsed mode hides contacts and brings the activity list to the front. Expanded mode
        /// suspends that list and brings the filter lists forward. Ads are refreshed because their
        /// visibility depends on the collapsed state.
        /// </summary>
        internal void SetCollapsed(bool isCollapsed)
        {
            this.isCollapsed = isCollapsed;

            // Layout is suspended so hiding contacts and reordering the groups cause a single
            // layout pass at ResumeLayout.
            SuspendLayout();

            pnlContacts.Visible = !isCollapsed;

            if (isCollapsed)
            {
                activitiesListNarrow.Resume();
                // Both groups dock Fill inside pnlActivities, so whichever is brought to the front
                // is the one that is seen.
                grpActivities.BringToFront();
                activitiesListNarrow.SetMaxLabelWidth();
            }
            else
            {
                activitiesListNarrow.Suspend();
                grpFilterLists.BringToFront();
            }

            RefreshAdsEnabled();

            ResumeLayout();
        }

        /// <summary>
        /// The request count comes from the cached field, while alerts and watches are read fresh
        /// on each call, so callers must refresh requests first to show a current request count.
        /// Example: 2 watches give "2 Watches" and 1 gives "1 Watch".
        /// </summary>
        internal void SetHighlightButtons()
        {
            int alerts = App.Controller.AppLogEntries.GetUnreadNotificationCategoryCount(Controller.NotificationCategory.Alert);
            int watches = App.Controller.AppLogEntries.GetUnreadNotificationCategoryCount(Controller.NotificationCategory.Watch);

            // A count of exactly 1 stays singular; every other count, including 0, gets the plural
            // suffix, as in "0 Requests" and "1 Request".
            btnRequests.Text = requests.ToString() + " Request";
            if (requests != 1) btnRequests.Text+="s";

            btnAlerts.Text = alerts.ToString() + " Alert";
            if (alerts != 1) btnAlerts.Text+="s";

            btnWatches.Text = watches.ToString() + " Watch";
            if (watches != 1) btnWatches.Text+="es";
        }

        /// <summary>
        /// Focuses the search box with its text selected, so typing replaces the previous query.
        /// </summary>
        internal void HighlightSearch()
        {
            cmbSearch.Focus();
            cmbSearch.SelectAll();
        }

		#endregion

        #region NotifyUpdates

        /// <summary>
        /// Suspends do not nest: one ResumeNotificationCounts ends any number of them.
        /// </summary>
        internal void SuspendNotificationCounts()
        {
            suspendNotificationCounts = true;
        }

        /// <summary>
        /// Nothing happens unless counts were suspended, so a second resume does not trigger
        /// another update.
        /// </summary>
        internal void ResumeNotificationCounts(bool updateCountsNow)
        {
            if (suspendNotificationCounts)
            {
                suspendNotificationCounts = false;
                if (updateCountsNow)
                    UpdateNotificationCounts();
            }
        }

        /// <summary>
        /// Flashing starts only when the unread request count has grown, and stops only when it
        /// reaches zero. A count that falls but stays above zero leaves the flashing state
        /// unchanged.
        /// </summary>
        internal void UpdateNotificationCounts()
        {
            int oldRequests = requests;
            requests = App.Controller.AppLogEntries.GetUnreadNotificationCategoryCount(Controller.NotificationCategory.Request);
            SetHighlightButtons();
            // Example: going from 2 to 3 requests starts flashing, 3 to 1 leaves it as it was, and
            // 1 to 0 stops it.
            if (requests > oldRequests)
                SetFlashing(true);
            if (requests == 0)
                SetFlashing(false);
        }

        #endregion

        #region Subscriptions

        /// <summary>
        /// Subscribing on load rather than in the constructor lets FindForm see the hosting form.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            Subscribe();
        }

        /// <summary>
        /// Runs on load, and again when called directly, but only once a parent form exists. Design
        /// mode never subscribes.
        /// </summary>
        public void Subscribe()
        {
            if (DesignMode || Settings.InDesignMode)
                return;

            // Without a parent form there is no Closing event to unsubscribe on, so nothing is
            // attached.
            Form parentForm = FindForm();
            if (parentForm == null)
                return;

            // Unsubscribing is tied to the parent form closing.
            parentForm.Closing += new CancelEventHandler(parentForm_Closing);
            calendarFilter.ShowEvent += new ShowInOutGroupBoxEventHandler(calendarFilter_ShowEvent);
            emailFilter.ShowEvent += new ShowInOutGroupBoxEventHandler(emailFilter_ShowEvent);
            // Existing attachments are not checked, so each call that gets past the guards adds
            // another set of handlers.
            App.MainForm.RemovedFromHelper += new MainForm.RemovedFromHelperEventHandler(MainForm_RemovedFromHelper);
            App.Controller.AppLogEntries.RowChanged += new DataRowChangeEventHandler(AppLogEntries_RowChanged);
            App.AdServer.AdsStatusChanged += new EventHandler(AdServer_AdsStatusChanged);
        }

        /// <summary>
        /// The parent form Closing and AdsStatusChanged handlers are not detached here.
        /// </summary>
        public void Unsubscribe()
        {
            // Removing through new delegate instances works because delegate removal matches by
            // target and method.
            App.Controller.AppLogEntries.RowChanged -= new DataRowChangeEventHandler(AppLogEntries_RowChanged);
            App.MainForm.RemovedFromHelper -= new MainForm.RemovedFromHelperEventHandler(MainForm_RemovedFromHelper);
            emailFilter.ShowEvent -= new ShowInOutGroupBoxEventHandler(emailFilter_ShowEvent);
            calendarFilter.ShowEvent -= new ShowInOutGroupBoxEventHandler(calendarFilter_ShowEvent);
        }

        private void parentForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Unsubscribe();
        }

        #endregion

        #region Search

		/// <summary>
		/// Clicking the label, pressing Enter in the combo and clicking the search button all run
		/// the same search on the combo text.
		/// </summary>
		private void lblSearch_Click(object sender, System.EventArgs e)
		{
			Search(cmbSearch.Text);
		}

		/// <summary>
		/// Selecting everything on entering edit mode lets a new query overwrite the last one.
		/// </summary>
		private void cmbSearch_AfterEnterEditMode(object sender, EventArgs e)
		{
			cmbSearch.SelectAll();
		}

        private void cmbSearch_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Only Enter is handled; every other key is left to the editor.
			switch (e.KeyCode)
			{
				case Keys.Enter:
					Search(cmbSearch.Text);
					break;
			}
		}

		private void btnExpandSearch_Click(object sender, System.EventArgs e)
		{
			Search(cmbSearch.Text);
		}

		/// <summary>
		/// The trimmed text is what gets searched, but the untrimmed combo text is added to the
		/// history. The newest entry goes first, and the list is capped at 10 by dropping the
		/// eleventh. Duplicate entries are not removed.
		/// </summary>
		private void Search(string text)
		{
            text = text.Trim();
			// The helper pane title uses the trimmed text, so "  budget " is shown as "Search:
			// budget".
			App.MainForm.ShowInHelper(searchPanel, "Search: " + text);
			searchPanel.Search(text);
			cmbSearch.Items.Insert(0, cmbSearch.Text, cmbSearch.Text);
            // Example: with 10 entries already present, the insert makes 11 and the oldest, now at
            // index 10, is removed.
            if (cmbSearch.Items.Count > 10)
                cmbSearch.Items.RemoveAt(10);
			cmbSearch.SelectAll();
			searchPanel.Focus();
		}

        #endregion

        #region Contacts List

        /// <summary>
        /// Toggles through the ContactsShown setter, so the flag, the helper pane and the button
        /// image change together.
        /// </summary>
        private void btnContacts_Click(object sender, System.EventArgs e)
        {
			ContactsShown = !ContactsShown;
        }

        /// <summary>
        /// Flag and image are updated even when the list is already in the helper pane, so repeated
        /// calls are harmless.
        /// </summary>
        private void ShowContactsList()
        {
            if (!App.MainForm.IsShownInHelper(contactsList))
            {
                App.MainForm.ShowInHelper(contactsList, "Contacts");
                contactsList.Focus();
                contactsShown = true;
            }
            btnContacts.Appearance.Image = imgMinus;
        }

        /// <summary>
        /// The button image is reset even when the list was already gone, which keeps the button
        /// right after MainForm_RemovedFromHelper.
        /// </summary>
        private void HideContactsList()
        {
            if (App.MainForm.IsShownInHelper(contactsList))
            {
				App.MainForm.RemoveFromHelper(contactsList);
				contactsShown = false;
            }
            btnContacts.Appearance.Image = imgRight;
        }

        #endregion

        #region Ads

        // ads
        internal bool AdsEnabled
        {
            get 
            { 
                // True only when the ad server has ads on and places them on the dashboard; any
                // other position string turns them off here.
                return App.AdServer.AdsEnabled && App.AdServer.AdsPosition == "Dashboard";
            }
        }

        internal void RefreshAdsEnabled()
        {
            // Calls the ShowAds setter with its own value so the expansion indicator, height and
            // shown state are recomputed after the ad server status changes.
            ShowAds = showAds;
            // The group is visible only while ads are enabled and the main form is not collapsed
            // to the dashboard.
            if (AdsEnabled && !App.MainForm.IsCollapsedToDashboard)
                grpAds.Visible = true;
            else
                grpAds.Visible = false;
            // The group's content area takes the ad container's background colour.
            grpAds.ContentAreaAppearance.BackColor = adsContainer.BackColor;
        }

        /// <summary>
        /// ReadOnly keeps the value from being edited in a property grid; it is still persisted as
        /// a setting with true as the default.
        /// </summary>
        [ReadOnly(true)]
        [AppSetting(DefaultValue=true)]
        internal bool ShowAds
        {
            get { return showAds; }
            set
            {
                // The user may collapse the ads only when they are collapsible. When only a trial
                // can be offered, the indicator still shows but ads are forced to expanded.
                if (App.AdServer.AdsCollapsible || App.AdServer.CanStartTrial)
                {
                    grpAds.ExpansionIndicator = GroupBoxExpansionIndicator.ImageAndText;
                    showAds = App.AdServer.AdsCollapsible ? value : true;
                }
                else
                {
                    grpAds.ExpansionIndicator = GroupBoxExpansionIndicator.None;
                    showAds = true;
                }
                // The height set below is the ad content height plus 24; for 212 pixels of ads the
                // group is 236 high, the same as its designed expanded size.
                grpAds.Expanded = showAds;
                // The box is sized to the ad content plus 24 for its header, or to 0 when ads are
                // disabled or the main form is collapsed to the dashboard.
                grpAds.Height = AdsEnabled && !App.MainForm.IsCollapsedToDashboard ? adsContainer.AdsHeight + 24 : 0;
                adsContainer.Shown = AdsEnabled && showAds && !App.MainForm.IsCollapsedToDashboard;
                // The main form is asked to send activity details when ads become visible and no
                // activity has been assigned to them yet.
                if (adsContainer.Shown && adsContainer.Activity == null)
                    App.MainForm.RequestNotifyActivityDetailsShown();
            }
        }

        /// <summary>
        /// Attached in Subscribe; any status change reruns the whole ads refresh.
        /// </summary>
        private void AdServer_AdsStatusChanged(object sender, EventArgs e)
        {
            RefreshAdsEnabled();
        }

        /// <summary>
        /// Only hovering the header sets this tooltip, and leaving the header clears it with an
        /// empty string, so the ad content itself shows no tooltip.
        /// </summary>
        private void grpAds_MouseEnterElement(object sender, UIElementEventArgs e)
        {
            GroupBoxHeaderUIElement element = e.Element.GetAncestor(typeof(GroupBoxHeaderUIElement)) as GroupBoxHeaderUIElement;
            if (element != null)
            {
                buttonToolTip.SetToolTip(grpAds, "Click to find out more about these sponsored links...");
            }
        }

        private void grpAds_MouseLeaveElement(object sender, UIElementEventArgs e)
        {
            GroupBoxHeaderUIElement element = e.Element.GetAncestor(typeof(GroupBoxHeaderUIElement)) as GroupBoxHeaderUIElement;
            if (element != null)
            {
                buttonToolTip.SetToolTip(grpAds, "");
            }
        }

        private void grpAds_ExpandedStateChanging(object sender, CancelEventArgs e)
        {
            // When ads cannot be collapsed but a trial is available, toggling is cancelled and the
            // trial offer is shown instead.
            if (!App.AdServer.AdsCollapsible && App.AdServer.CanStartTrial)
            {
                e.Cancel = true;
                App.AdServer.OfferStartTrial(false);
            }
        }

        /// <summary>
        /// Copies the user's expansion into ShowAds, and so into the persisted setting; the setter
        /// may still override the requested state.
        /// </summary>
        private void grpAds_ExpandedStateChanged(object sender, EventArgs e)
        {
            ShowAds = grpAds.Expanded;
        }

        private void grpAds_Click(object sender, EventArgs e)
        {
            // Opens the ad server alert only when the click lands in the group box header, not in
            // the ad content.
            Point pt = this.grpAds.PointToClient(Control.MousePosition);
            UIElement uiElement = this.grpAds.UIElement.ElementFromPoint(pt);
            GroupBoxHeaderUIElement element = uiElement.GetAncestor(typeof(GroupBoxHeaderUIElement)) as GroupBoxHeaderUIElement;
            if (element != null)
            {
                App.AdServer.ShowAlert();
            }
        }
        #endregion

        #region ManageLists

        /// <summary>
        /// Toggles the manager in the helper pane based on the tracked flag, not on what the helper
        /// pane holds.
        /// </summary>
        private void btnManageLists_Click(object sender, System.EventArgs e)
        {
			if (filterListsManagerShown)
				HideManageLists();
			else
				ShowManageLists();
        }

        /// <summary>
        /// The manager is initialised lazily on first show and only once.
        /// </summary>
        internal void ShowManageLists()
        {
            if (!filterListsManager.IsInitialized)
            {
                filterListsManager.Init();
            }
			if (!filterListsManagerShown)
			{
	            App.MainForm.ShowInHelper(filterListsManager, "Manage Lists");
				filterListsManagerShown = true;
			}
			// The image is set even when the manager was already shown.
			btnManageLists.Appearance.Image = imgMinus;
        }

		private void HideManageLists()
		{
			if (filterListsManagerShown)
			{
				App.MainForm.RemoveFromHelper(filterListsManager);
				filterListsManagerShown = false;
			}
			btnManageLists.Appearance.Image = imgRight;
		}

		#endregion

        #region Notifications

        /// <summary>
        /// Only the requests button stops the blinking when clicked; the updates view is then
        /// filtered to requests.
        /// </summary>
        private void btnRequests_Click(object sender, System.EventArgs e)
        {
			SetFlashing(false);
            App.MainForm.ShowUpdates();
		    App.MainForm.updatesContainer.updatesList.SetFilter(UpdatesList.UpdateFilter.Requests);
        }
        /// <summary>
        /// Alerts and watches open the same updates view with their own filter and leave flashing
        /// unchanged.
        /// </summary>
        private void btnAlerts_Click(object sender, System.EventArgs e)
        {
            App.MainForm.ShowUpdates();
		    App.MainForm.updatesContainer.updatesList.SetFilter(UpdatesList.UpdateFilter.Alerts);
        }

        /// <summary>
        /// Turning flashing on shows the highlight immediately rather than waiting for the first
        /// tick.
        /// </summary>
        private void SetFlashing(bool flashOn)
        {
            if (flashOn)
            {
                SetHighlight();
                flashTimer.Start();
            }
            else
            {
                // Stop comes first, so no later tick can turn the highlight back on after the
                // reset.
                flashTimer.Stop();
                SetNonHighlight();
            }
        }

        /// <summary>
        /// Sets a two-colour gradient on the shared appearance object, which recolours the requests
        /// button directly.
        /// </summary>
        private void SetHighlight()
        {
            objectToFlash.BackColor = Office2003ColorTable.Colors.OutlookNavPaneSelectedGroupHeaderGradientLight;
            objectToFlash.BackColor2 = Office2003ColorTable.Colors.OutlookNavPaneSelectedGroupHeaderGradientDark;
        }

        /// <summary>
        /// Restores the appearance's default colours rather than any saved earlier colour.
        /// </summary>
        private void SetNonHighlight()
        {
            objectToFlash.ResetBackColor();
            objectToFlash.ResetBackColor2();
        }

        /// <summary>
        /// Each 500 ms tick toggles the highlight, giving a one-second blink cycle on the requests
        /// button.
        /// </summary>
        private void flashTimer_Tick(object sender, System.EventArgs e)
        {
            if (highlightOn)
            {
                SetNonHighlight();
                highlightOn = false;
            }
            else
            {
                SetHighlight();
                highlightOn = true;
            }
        }

        private void AppLogEntries_RowChanged(object sender, System.Data.DataRowChangeEventArgs e)
        {
			// Row changes that arrive while counts are suspended are dropped, not queued. The
			// caller must resume with updateCountsNow set to catch up.
			if (suspendNotificationCounts)
				return;
            UpdateNotificationCounts();
        }

        #endregion

        #region OLGroupBoxes

        // Whether the e-mail and calendar groups were shown when the preferences were last applied.
        bool emailShown = true, calendarShown = true;

        /// <summary>
        /// Shows the e-mail and calendar groups only while the preferences show them, and ticks the
        /// box of a shown pane whose items are loaded at start, so they are listed with no click.
        /// A group that the welcome screen or the preferences newly show opens.
        /// </summary>
        internal void RefreshOutlookEnabled()
        {
            // A group opens only when its preference turns from hidden to shown. Example: both
            // flags start true, so the first call from Init opens neither group and keeps the
            // saved states; turning ShowEMail off and then on makes openEmail true and sets the
            // e-mail filter to MinusRight.
            bool openEmail = App.Preferences.ShowEMail && !emailShown, openCalendar = App.Preferences.ShowCalendar && !calendarShown;
            grpEmail.Visible = emailShown = App.Preferences.ShowEMail;
            grpCalendar.Visible = calendarShown = App.Preferences.ShowCalendar;
            if (openEmail && emailFilter.Enabled) emailFilter.State = OLGroupBoxState.MinusRight;
            if (openCalendar && calendarFilter.Enabled) calendarFilter.State = OLGroupBoxState.MinusRight;
            // A group's splitter is shown while the group is, with its pane expanded in it.
            splitterCalendarEmail.Visible = App.Preferences.ShowEMail && emailFilter.State == OLGroupBoxState.MinusRight;
            splitterListsCalendar.Visible = App.Preferences.ShowCalendar && calendarFilter.State == OLGroupBoxState.MinusRight;
            // The OR-assignment only ever ticks a box; this refresh never unticks a view the user
            // has turned on.
            emailMapiCtl.Checked |= App.Preferences.ShowEMail && App.Preferences.LoadEMailsAtStartup;
            calendarMapiCtl.Checked |= App.Preferences.ShowCalendar && App.Preferences.LoadCalendarAtStartup;
        }

        /// <summary>
        /// Moves the calendar view through filter_ShowEvent with the lists/calendar splitter and
        /// the calendar height, then sizes the view small inside the box and large in the helper
        /// pane; Hide leaves the view size unchanged.
        /// </summary>
        private void calendarFilter_ShowEvent(object groupBox, ShowInOutGroupBoxEventArgs args)
        {
            filter_ShowEvent(groupBox, args, this.CalendarControl, 
                this.splitterListsCalendar, ref calendarGroupHeight);
            switch(args.Where)
            {
                case ShowInOutGroupBox.ShowInside:
                    CalendarControl.ViewSize = CalendarCtl.ViewSizes.Small;
                    break;
                case ShowInOutGroupBox.ShowOutside:
                    CalendarControl.ViewSize = CalendarCtl.ViewSizes.Large;
                    break;
            }
                // Whenever the calendar moves, the splitter between the lists and the calendar
                // gets a minimum of 80 for the remaining area and takes its position from the
                // calendar/e-mail splitter.
                splitterListsCalendar.MinExtra = 80;
                splitterListsCalendar.SplitPosition = this.splitterCalendarEmail.SplitPosition;
            splitterCalendarEmail.SplitPosition = splitterCalendarEmail.SplitPosition;
        }

        /// <summary>
        /// Same move for the e-mail view, using the calendar/e-mail splitter and the e-mail height;
        /// the view size is not changed.
        /// </summary>
        private void emailFilter_ShowEvent(object groupBox, ShowInOutGroupBoxEventArgs args)
        {
            filter_ShowEvent(groupBox, args, this.EmailControl, 
                this.splitterCalendarEmail, ref emailsGroupHeight);
            splitterListsCalendar.SplitPosition = this.splitterCalendarEmail.SplitPosition;
            splitterCalendarEmail.SplitPosition = splitterCalendarEmail.SplitPosition;
        }

        private void btnWatches_Click(object sender, System.EventArgs e)
        {
            App.MainForm.ShowUpdates();
            App.MainForm.updatesContainer.updatesList.SetFilter(UpdatesList.UpdateFilter.Watches);
        }

		/// <summary>
		/// Opens the updates view without setting a filter.
		/// </summary>
		private void btnReminders_Click(object sender, System.EventArgs e)
		{
			App.MainForm.ShowUpdates();
		}

        /// <summary>
        /// Keeps the dashboard state in step when a control is removed from the helper pane by
        /// other means. The flag is cleared before Hide runs, so Hide skips a second removal and
        /// only resets the button image.
        /// </summary>
        private void MainForm_RemovedFromHelper(object sender, MainForm.RemovedFromHelperEventArs args)
        {
            // Any control other than these four types is ignored.
            if (args.Control is EmailMapiCtl)
                emailFilter.Collapse();
            else if (args.Control is CalendarMapiCtl)
                calendarFilter.Collapse();
            else if (args.Control is FilterListsManager)
			{
				filterListsManagerShown = false;
				HideManageLists();
			}
            else if (args.Control is ContactsList)
            {
                contactsShown = false;
                HideContactsList();
            }
        }

        /// <summary>
        /// Moves a calendar or e-mail control between its group box and the helper pane, keeping
        /// the remembered height in sync. The height is read from the group box before the move, so
        /// a control leaving the box still records the size it had.
        /// </summary>
        private void filter_ShowEvent(object groupBox, ShowInOutGroupBoxEventArgs args,
            Control control, Splitter splitter, ref int height)
        {
            // The first argument is cast directly and must be an UltraExpandableGroupBox.
            UltraExpandableGroupBox grpBox = (UltraExpandableGroupBox)groupBox;
            if (IsShownInGroupBox(grpBox, control))
                height = grpBox.ExpandedSize.Height;
            switch (args.Where)
            {
                case ShowInOutGroupBox.ShowOutside:
                    // Skipped when the control is already in the helper pane, so a repeated
                    // ShowOutside does not remove and re-add it.
                    if (!App.MainForm.IsShownInHelper(control))
                    {
                        RemoveFromGroupBox(grpBox, control);
                        // While the control is outside the box, the splitter minimum drops to 21
                        // and the splitter is hidden; ShowInside restores 160.
                        splitter.MinSize = 21;
                        splitter.Visible = false;
                        // Only OutlookCtlBase controls carry a folder name; any other control gets
                        // an empty helper title.
                        string folder = control is OutlookCtlBase ? ((OutlookCtlBase)control).Folder : string.Empty;
                        App.MainForm.ShowInHelper(control, folder);
                    }
                    break;
                case ShowInOutGroupBox.ShowInside:
                    if (!IsShownInGroupBox(grpBox, control))
                    {
                        App.MainForm.RemoveFromHelper(control);
                        ShowInGroupBox(grpBox, control);
                        splitter.Visible = true;
                        splitter.MinSize = 160;
                    }
                    break;
                // None and any unknown value remove the control from both the box and the helper
                // pane.
                case ShowInOutGroupBox.Hide:
                default:
                    RemoveFromGroupBox(grpBox, control);
                    App.MainForm.RemoveFromHelper(control);
                    splitter.MinSize = 21;
                    splitter.Visible = false;
                    break;
            }
			// Only a control that ended up inside the box gets the remembered height back; when it
			// is in the helper pane or hidden, the box keeps its collapsed size.
			if (IsShownInGroupBox(grpBox, control))
				grpBox.Height = height;
        }

        /// <summary>
        /// Checked first, so removing a control that is not in the panel does nothing.
        /// </summary>
        private void RemoveFromGroupBox(UltraExpandableGroupBox grpBox, Control control)
        {
            if (grpBox.Panel.Controls.Contains(control))
                grpBox.Panel.Controls.Remove(control);
        }

        /// <summary>
        /// Whether the control is shown in the box is judged only by its membership in the panel's
        /// controls, not by its visibility.
        /// </summary>
        private bool IsShownInGroupBox(UltraExpandableGroupBox grpBox, Control control)
        {
            return (grpBox.Panel.Controls.Contains(control));
        }

        /// <summary>
        /// Places the control 8 pixels inside the panel on every side and anchors it on all four
        /// edges so it follows later resizes. For a 210x166 panel the control gets bounds (8, 8,
        /// 194, 150).
        /// </summary>
        private void ShowInGroupBox(UltraExpandableGroupBox grpBox, Control control)
        {
            Rectangle rect = grpBox.Panel.ClientRectangle;
			rect.Inflate(-8, -8);
            control.Bounds = rect;
            // Visible is set because the control may have been hidden before the move.
            control.Visible = true;
            control.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            grpBox.Panel.Controls.Add(control);
        }

        #endregion
        
    }
}
