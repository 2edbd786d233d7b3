/*
 * A debug form that shows the application's live data in WinForms data grids, one Infragistics
 * grid and Infragistics trees, and shows the App.Controller object in a property grid. The
 * constructor runs InitializeComponent, then InitGrid, then fills and expands the properties tree,
 * and last hands App.Controller to the property grid. InitGrid reads the static App.Controller and
 * App.SyncController and binds each control straight to their data, so the form and the rest of
 * the program share the same rows and views. Dispose releases the designer's component container
 * and then the base form.
 */
namespace Solnotec {
	using System.ComponentModel;
	using System.Windows.Forms;
	using FirebirdSql.Data.FirebirdClient;
	using System.Runtime.Serialization.Formatters.Soap;

	using Infragistics.Win.UltraWinTree;
	using Infragistics.Win.Misc;

	using Infragistics.Win;
	using Infragistics.Shared;
	using Infragistics.Win.UltraWinSchedule;
	using Infragistics.Win.UltraWinGrid;
	using Infragistics.Shared.Serialization;

	public partial class DebugWindow : System.Windows.Forms.Form	
	{
		/// <summary>
		/// These controls are created and laid out by InitializeComponent. Until it runs, each of
		/// these fields is null.
		/// </summary>
		private System.Windows.Forms.DataGrid activitiesNotesGrid;
		private System.Windows.Forms.TextBox txtNumItems;
		private System.Windows.Forms.Label lblNumItems;
		/// <summary>
		/// The constructor sets SelectedItem on this combo, not SelectedIndex. It therefore selects
		/// only an entry in Items that equals the integer 1.
		/// </summary>
		private System.Windows.Forms.ComboBox comboItemsType;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button btnCreateItems;
		private System.Windows.Forms.TabPage tabActivitiesNotes;
		private System.Windows.Forms.TabPage tabActivitiesShares;
		private System.Windows.Forms.TabPage tabNotesShares;
		private System.Windows.Forms.TabPage tabGenerator;
		private System.Windows.Forms.TabPage tabMisc;
		/// <summary>
		/// Bound to ActivitiesShares.DefaultView in InitGrid, apart from notesSharesGrid, which
		/// reads the NotesShares table. The two share tables are never combined here.
		/// </summary>
		private System.Windows.Forms.DataGrid activitiesSharesGrid;
		private System.Windows.Forms.DataGrid notesSharesGrid;
		private System.Windows.Forms.Button btnSelectContacts;
		private System.Windows.Forms.TextBox txtWorkshare;
		private System.Windows.Forms.TextBox txtFYI;
		private System.Windows.Forms.TabPage tabLogging;
		private System.Windows.Forms.Button btnShowDataSet;
		private System.Windows.Forms.Label lblTempFilename;
		private System.Windows.Forms.Button btnPingServer;
		private System.Windows.Forms.TabPage tabServer;
		private System.Windows.Forms.TabPage tabActivities;
		/// <summary>
		/// Bound by InitGrid to Activities.DefaultView. Sorting or filtering this grid therefore
		/// changes the same view for any other control bound to that table.
		/// </summary>
		private System.Windows.Forms.DataGrid activitiesGrid;
		private System.Windows.Forms.TabPage tabActivityRelations;
		private System.Windows.Forms.DataGrid activitiesRelationsGrid;
		private System.Windows.Forms.TabPage tabProperties;
		private System.Windows.Forms.PropertyGrid componentPropertiesGrid;
		/// <summary>
		/// Filled by PopulatePropertiesTree and fully expanded in the constructor. Nodes added to
		/// it after construction are not expanded by this code.
		/// </summary>
		private Infragistics.Win.UltraWinTree.UltraTree treeProperties;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Splitter splitter1;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor txtPropertiesLog;
		private System.Windows.Forms.Button btnSaveLog;
		private System.Windows.Forms.SaveFileDialog saveLogFileDialog;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Button btnBackupToXml;
		private System.Windows.Forms.Button btnRestoreFromXml;
		private System.Windows.Forms.TextBox txtRawFileName;
		private System.Windows.Forms.TextBox txtEscapedFileName;
		private System.Windows.Forms.Button btnEscape;
		private System.Windows.Forms.Button btnUnescape;
		private Infragistics.Win.Misc.UltraButton syncContacts;
		/// <summary>
		/// This grid and appLogFieldEntriesGrid below are bound to two separate tables, not through
		/// a data relation. Selecting an entry here does not filter the field entries grid, which
		/// always lists the whole AppLogFieldEntries view.
		/// </summary>
		private System.Windows.Forms.DataGrid appLogEntriesGrid;
		private System.Windows.Forms.DataGrid appLogFieldEntriesGrid;
		private System.Windows.Forms.TextBox txtAppLogWhere;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button btnAppLogLoad;
		private System.Windows.Forms.TextBox txtAppLogLoaded;
		private System.Windows.Forms.TabPage tabNoteAttachments;
		private System.Windows.Forms.DataGrid noteAttachmentsGrid;
		private System.Windows.Forms.TabPage tabNotes;
		private System.Windows.Forms.DataGrid notesGrid;
		/// <summary>
		/// Gets App.Controller once, in the constructor. If App.Controller is later replaced by
		/// another object, this grid keeps showing the old one until SelectedObject is set again.
		/// </summary>
		private System.Windows.Forms.PropertyGrid controllerPropertyGrid;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.GroupBox grpDataLeft;
		private System.Windows.Forms.Splitter splitter2;
		private System.Windows.Forms.GroupBox grpDataRight;
		private Infragistics.Win.UltraWinTree.UltraTree treeDataStatistics;
		private Infragistics.Win.Misc.UltraButton btnRefreshStatistics;
		private Infragistics.Win.Misc.UltraButton btnExpandAllStats;
		private Infragistics.Win.Misc.UltraButton btnCollapseAllStats;
		private System.Windows.Forms.TabPage tabDataStatistics;
		private System.Windows.Forms.Button btnTestUpgrade;
		private System.Windows.Forms.TabPage tabSettings;
		private System.Windows.Forms.DataGrid settingsGrid;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkShowWhereWith;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkShowComment;
		private Infragistics.Win.Misc.UltraButton btnShowGroup1;
		private Infragistics.Win.Misc.UltraButton btnShowGroup2;
		private Infragistics.Win.Misc.UltraButton btnRecalculateTreeOrder;
		private System.Windows.Forms.CheckBox chkActivitiesListDebugMode;
		private System.Windows.Forms.TabPage tabAppLog;
		private System.Windows.Forms.TabPage tabContacts;
		private System.Windows.Forms.DataGrid contactsGrid;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor ZZZZtext;
		private Infragistics.Win.Misc.UltraButton btnDeleteContactVersions;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor txtShareInput;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabXmlHashViewer;
		private System.Windows.Forms.OpenFileDialog openXmlHashFileDialog;
		private System.Windows.Forms.Button btnOpenXmlHashFile;
		private System.Windows.Forms.TextBox txtXmlHashContents;
		private System.Windows.Forms.CheckBox chkCompact;
		private System.Windows.Forms.Label lblXmlHashFilename;
		private System.Windows.Forms.Button btnMarkTime;
		private System.Windows.Forms.TextBox txtMarkTime;
		private System.Windows.Forms.TextBox txtPersistTime;
		private System.Windows.Forms.Button btnPersistTime;
		private Infragistics.Win.Misc.UltraLabel ultraLabel1;
		private Infragistics.Win.UltraWinTree.UltraTree treeFoundGuids;
		private Infragistics.Win.UltraWinEditors.UltraComboEditor cmbGuidToFind;
		private Infragistics.Win.Misc.UltraButton btnFindGuid;
		private Infragistics.Win.Misc.UltraLabel ultraLabel2;
		private Infragistics.Win.Misc.UltraButton btnShowTableInspector;
		private System.Windows.Forms.DataGrid syncsGrid;
		private System.Windows.Forms.TabPage tabGuidExplorer;
		private System.Windows.Forms.TabControl guidTabs;
		private System.Windows.Forms.TabPage tabGuidFinder;
		private System.Windows.Forms.TabPage tabSharesMapper;
		private Infragistics.Win.UltraWinTree.UltraTree treeSharesMapper;
		private System.Windows.Forms.Button btnTestOneUpgradeMethod;
		private Infragistics.Win.Misc.UltraButton btnForeignActivityOrphans;
		private Infragistics.Win.Misc.UltraButton btnActivityRelationsOrphans;
		private Infragistics.Win.Misc.UltraButton btnDeleteUnsharedTentatives;
		private Infragistics.Win.Misc.UltraButton btnReshare;
		private Infragistics.Win.Misc.UltraButton btnAcceptShareReqs;
		private Infragistics.Win.Misc.UltraButton ultraButton1;
		private System.Windows.Forms.Button btnException;
		private System.Windows.Forms.Button btnTestClean;
		private System.Windows.Forms.TabPage tabActivityBases;
		private System.Windows.Forms.DataGrid activityBaseGrid;
		private Infragistics.Win.Misc.UltraButton btnChangeProfile;
		private Infragistics.Win.Misc.UltraButton btnFindByEmail;
		private System.Windows.Forms.TextBox txtEmail;
		private System.Windows.Forms.Button btnProcessNotifications;
		private System.Windows.Forms.TabPage tabSyncs;
		private System.Windows.Forms.TabPage tabFilterLists;
		private System.Windows.Forms.DataGrid filterListsGrid;
		private System.Windows.Forms.Button btnPrepopulate;
		private System.Windows.Forms.TabPage tabEmails;
		private System.Windows.Forms.TabPage tabAds;
		private System.Windows.Forms.DataGrid adsGrid;
		private System.Windows.Forms.Button btnCheckAnomalies;
		private Infragistics.Win.Misc.UltraButton btnCalculateTime;
		private System.Windows.Forms.TextBox txtAdsProviderId;
		private System.Windows.Forms.TextBox txtAdsGetRequestUrl;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.TextBox txtAdsGetRequestUrlKeywordFragment;
		private System.Windows.Forms.TextBox txtAdsGetRequestUrlKeywordSeparator;
		private System.Windows.Forms.NumericUpDown numAdsGetRequestUrlMaxNumKeywords;
		private System.Windows.Forms.NumericUpDown numAdsGetRequestTimeout;
		private System.Windows.Forms.NumericUpDown numAdsHoursBeforeExpiration;
		private System.Windows.Forms.TextBox txtAdsImpressionsExpirationExpression;
		private System.Windows.Forms.TextBox txtAdsGetResponseBaseHref;
		private System.Windows.Forms.TextBox txtAdsGetResponseRegex;
		private System.Windows.Forms.CheckBox chkAdsCollapsible;
		private System.Windows.Forms.Button btnGetAllAdsSettings;
		private System.Windows.Forms.Button btnSetAllAdsSettings;
		private System.Windows.Forms.DataGrid gridEmails;
		/// <summary>
		/// Bound only when App.SyncController exists. It shares the Folders object with
		/// gridFolders.
		/// </summary>
		private Infragistics.Win.UltraWinTree.UltraTree treeFolders;
		private System.Windows.Forms.Button btnSuspend;
		private System.Windows.Forms.Button btnResume;
		private System.Windows.Forms.TabPage tabCalendar;
		private System.Windows.Forms.DataGrid gridCalendar;
		private Infragistics.Win.Misc.UltraButton btnCheckRelationAnomalies;
		private System.Windows.Forms.ComboBox cmbAdsPosition;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.ComboBox cmbAdsBackColor;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.Label label15;
		private System.Windows.Forms.TextBox txtAdsFormat;
		private System.Windows.Forms.CheckBox chkAdsShowOffline;
		private System.Windows.Forms.Label label16;
		private System.Windows.Forms.TextBox txtAdsExplanation;
		private System.Windows.Forms.Label label17;
		private System.Windows.Forms.TextBox txtAdsKeywordRegex;
		private System.Windows.Forms.Button btnGetAdsSettingsFromFile;
		private System.Windows.Forms.Button btnSaveAdsSettingsToFile;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor txtDashboardWidth;
		private Infragistics.Win.Misc.UltraButton btnGetDashboard;
		private Infragistics.Win.Misc.UltraButton btnSetDashboard;
		private Infragistics.Win.Misc.UltraButton btnSetHelper;
		private Infragistics.Win.Misc.UltraButton btnGetHelper;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor txtHelperWidth;
		private Infragistics.Win.Misc.UltraButton btnSetTabs;
		private Infragistics.Win.Misc.UltraButton btnGetTabs;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor txtTabsWidth;
		private Infragistics.Win.Misc.UltraButton btnSetHelperTabs;
		private Infragistics.Win.Misc.UltraButton btnGetHelperTabs;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor txtHelperWidthAbsolute;
		private Infragistics.Win.Misc.UltraLabel ultraLabel3;
		private Infragistics.Win.Misc.UltraButton btnSetHelperAbsolute;
		private System.Windows.Forms.NumericUpDown numAdsFormattedLines;
		private System.Windows.Forms.Label label18;
		private System.Windows.Forms.NumericUpDown numAdsFormattedWidth;
		private System.Windows.Forms.Label label19;
		private Infragistics.Win.Misc.UltraButton btnEmailHeight;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor txtEmailHeight;
		private Infragistics.Win.Misc.UltraButton btnSplitterOffset;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor txtSplitterOffset;
		private Infragistics.Win.Misc.UltraButton btnClickSplitter;
		private System.Windows.Forms.TabPage tabFolders;
		private System.Windows.Forms.DataGrid gridFolders;
		private System.Windows.Forms.RichTextBox rtbTest;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor txtTestRtb;
		private Infragistics.Win.Misc.UltraButton btnAppendToRtb;
		private System.Windows.Forms.TabPage tabOutlookSyncs;
		private Infragistics.Win.Misc.UltraButton btnDeleteAllOutlookSyncs;
		private System.Windows.Forms.DataGrid outlookSyncsGrid;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor txtContactAlias;
		private Infragistics.Win.Misc.UltraButton btnGenericTest;
		/// <summary>
		/// Unlike the other data grids, which are System.Windows.Forms.DataGrid, this one is an
		/// Infragistics UltraGrid. It is still bound the same way, to a DataView of a controller
		/// table.
		/// </summary>
		private Infragistics.Win.UltraWinGrid.UltraGrid gridComms;
		private TeamEditor teamEditor1;
		private System.Windows.Forms.TabPage tabEmailAddresses;
		private System.Windows.Forms.DataGrid emailAdrsGrid;
		private Infragistics.Win.Misc.UltraButton btnDt;
		private System.Windows.Forms.CheckBox chkSetOwner;
		private Infragistics.Win.Misc.UltraButton btnCopyRoles;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor txtShareInput2;
		private System.Windows.Forms.Label lblX;
		private System.Windows.Forms.Label label20;
		private Infragistics.Win.Misc.UltraButton btnDeleteContactPart2;
		private Infragistics.Win.Misc.UltraButton btnDeleteContactPart1;
		private System.Windows.Forms.DataGrid shareChangesGrid;

		/// <summary>
		/// Holds designer-created components that need disposing. It can still be null if no such
		/// component was added, which is why Dispose checks it.
		/// </summary>
		private System.ComponentModel.Container components = null;
	
		/// <summary>
		/// Builds the window and binds every tab to live data straight away. App.Controller must
		/// already be set when this runs, or the first grid binding throws.
		/// </summary>
		public DebugWindow()
		{
			// InitializeComponent must come first, because it creates every grid, tree and combo
			// used below. Before it runs they are null and InitGrid would throw.
			InitializeComponent();
			// Must run after InitializeComponent and before the properties tree is built. It reads
			// App.Controller straight away, so a null controller throws here and the constructor
			// never reaches the lines after it.
			InitGrid();
			// The boxed integer 1 is matched by equality against the combo's Items. If no entry
			// equals it, the selection does not move to any entry.
			comboItemsType.SelectedItem = 1;				
			// The properties tree must be filled before ExpandAll. Expanding an empty tree does
			// nothing, and nodes added later would show collapsed.
			PopulatePropertiesTree();
			// ExpandAll opens every node at every depth, not just the top level. A tree with three
			// levels of properties shows all three at once.
			treeProperties.ExpandAll();
			
			// App Controller properties browser
			controllerPropertyGrid.SelectedObject = App.Controller;
		}

		/// <summary>
		/// Binds each tab to the controller's current tables. Calling this again rebinds to
		/// whatever tables the controller holds at that moment, so a replaced table shows up here
		/// only after another call.
		/// </summary>
		public void InitGrid()
		{
			// Each grid binds to the table's DefaultView, not a copy. Edits made in a grid go
			// straight into the controller's data. Sorting or filtering a column also changes that
			// one shared view for anything else bound to the same DefaultView.
			activitiesGrid.DataSource = App.Controller.Activities.DefaultView;
			// The bindings run in order and none is guarded. If one of these controller tables is
			// null, reading its DefaultView throws. Every grid after that line then keeps its
			// previous DataSource, which is null on the first call.
			activityBaseGrid.DataSource = App.Controller.ActivityBases.DefaultView;
			// Notes and ActivityBases each have their own table and grid, apart from Activities. A
			// row in one is not shown in another unless the controller puts it there.
			notesGrid.DataSource = App.Controller.Notes.DefaultView;
			contactsGrid.DataSource = App.Controller.Contacts.DefaultView;
			// This binds the controller's Emails table. It is a different source from
			// App.SyncController.Emails, which gridEmails shows further down.
			emailAdrsGrid.DataSource = App.Controller.Emails.DefaultView;
			activitiesNotesGrid.DataSource = App.Controller.ActivitiesNotes.DefaultView;
			activitiesSharesGrid.DataSource = App.Controller.ActivitiesShares.DefaultView;
			// ShareChanges gets its own grid. Changes made to the share tables above appear here
			// only if the controller records them in this table.
			shareChangesGrid.DataSource = App.Controller.ShareChanges.DefaultView;
			notesSharesGrid.DataSource = App.Controller.NotesShares.DefaultView;
			activitiesRelationsGrid.DataSource = App.Controller.ActivitiesRelations.DefaultView;
			// Log entries and their field entries come from two tables, and each is shown in full.
			// Finding the fields of one entry means matching them by eye or by sorting the second
			// grid.
			appLogEntriesGrid.DataSource = App.Controller.AppLogEntries.DefaultView;
			appLogFieldEntriesGrid.DataSource = App.Controller.AppLogFieldEntries.DefaultView;
			noteAttachmentsGrid.DataSource = App.Controller.NoteAttachments.DefaultView;
			// Settings rows are edited in place through this view. A value typed here changes the
			// controller's Settings table at once, with no separate save step in this form.
			settingsGrid.DataSource = App.Controller.Settings.DefaultView;
			syncsGrid.DataSource = App.Controller.Syncs.DefaultView;
			filterListsGrid.DataSource = App.Controller.FilterLists.DefaultView;
			adsGrid.DataSource = App.Controller.Ads.DefaultView;
			outlookSyncsGrid.DataSource = App.Controller.OutlookSyncs.DefaultView;
			// The UltraGrid takes the same DataView as the DataGrids above, so sorting done in the
			// controller's view also shows up here. The "this." prefix changes nothing.
			this.gridComms.DataSource = App.Controller.Comms.DefaultView;

			// The sync controller may not exist, for example when syncing is not set up. In that
			// case the folder, email and calendar tabs stay unbound and show nothing, while the
			// other tabs still work.
			if (App.SyncController != null)
			{
				// The folder tree and the folder grid read the same App.SyncController.Folders
				// object, so both show the same folders.
				this.treeFolders.DataSource = App.SyncController.Folders;
				// When App.SyncController is null on a later call, the branch is skipped and these
				// four controls are not cleared. They keep whatever they were bound to before.
				this.gridFolders.DataSource = App.SyncController.Folders;
				// These are the sync controller's emails. They are distinct from the
				// App.Controller Emails table bound to emailAdrsGrid above, so the two grids can
				// show different rows.
				this.gridEmails.DataSource = App.SyncController.Emails;
				// The calendar data is bound only here. No App.Controller table above feeds
				// gridCalendar, so this tab stays empty whenever the sync controller is missing.
				this.gridCalendar.DataSource = App.SyncController.Calendar;
			}
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed components are released only when disposing is true. When called from the
			// finalizer, they may already have been collected and must not be touched.
			if( disposing )
			{
				// The container field starts as null and is assigned only if the designer adds a
				// component to it. Calling Dispose on it without this check would throw for forms
				// that have none.
				if (components != null) 
				{
					// Disposing the container disposes each component registered in it. Child
					// controls placed on the form are released separately, by base.Dispose,
					// through the form's Controls collection.
					components.Dispose();
				}
			}
			// Runs in both cases, so the form's own window handle and base resources are always
			// released.
			base.Dispose( disposing );
		}
	}
}
