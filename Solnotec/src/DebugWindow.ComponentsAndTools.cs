using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Runtime.Serialization;
using System.IO;
using System.Diagnostics;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Management;
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTree;

namespace Solnotec
{
	public partial class DebugWindow: System.Windows.Forms.Form
	{
		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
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
			Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinTree.Override _override1 = new Infragistics.Win.UltraWinTree.Override();
			Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(DebugWindow));
			this.activitiesNotesGrid = new System.Windows.Forms.DataGrid();
			this.txtNumItems = new System.Windows.Forms.TextBox();
			this.lblNumItems = new System.Windows.Forms.Label();
			this.comboItemsType = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.btnCreateItems = new System.Windows.Forms.Button();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabMisc = new System.Windows.Forms.TabPage();
			this.btnDt = new Infragistics.Win.Misc.UltraButton();
			this.teamEditor1 = new TeamEditor();
			this.btnAppendToRtb = new Infragistics.Win.Misc.UltraButton();
			this.txtTestRtb = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			this.rtbTest = new System.Windows.Forms.RichTextBox();
			this.btnClickSplitter = new Infragistics.Win.Misc.UltraButton();
			this.btnSplitterOffset = new Infragistics.Win.Misc.UltraButton();
			this.txtSplitterOffset = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			this.btnEmailHeight = new Infragistics.Win.Misc.UltraButton();
			this.txtEmailHeight = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			this.btnSetHelperAbsolute = new Infragistics.Win.Misc.UltraButton();
			this.txtHelperWidthAbsolute = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			this.ultraLabel3 = new Infragistics.Win.Misc.UltraLabel();
			this.btnGetHelperTabs = new Infragistics.Win.Misc.UltraButton();
			this.btnSetHelperTabs = new Infragistics.Win.Misc.UltraButton();
			this.btnSetTabs = new Infragistics.Win.Misc.UltraButton();
			this.btnGetTabs = new Infragistics.Win.Misc.UltraButton();
			this.txtTabsWidth = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			this.btnSetHelper = new Infragistics.Win.Misc.UltraButton();
			this.btnGetHelper = new Infragistics.Win.Misc.UltraButton();
			this.txtHelperWidth = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			this.btnSetDashboard = new Infragistics.Win.Misc.UltraButton();
			this.btnGetDashboard = new Infragistics.Win.Misc.UltraButton();
			this.txtDashboardWidth = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			this.btnResume = new System.Windows.Forms.Button();
			this.btnSuspend = new System.Windows.Forms.Button();
			this.btnPrepopulate = new System.Windows.Forms.Button();
			this.btnCheckAnomalies = new System.Windows.Forms.Button();
			this.txtEmail = new System.Windows.Forms.TextBox();
			this.btnFindByEmail = new Infragistics.Win.Misc.UltraButton();
			this.btnChangeProfile = new Infragistics.Win.Misc.UltraButton();
			this.btnTestClean = new System.Windows.Forms.Button();
			this.btnException = new System.Windows.Forms.Button();
			this.btnTestOneUpgradeMethod = new System.Windows.Forms.Button();
			this.btnShowTableInspector = new Infragistics.Win.Misc.UltraButton();
			this.txtPersistTime = new System.Windows.Forms.TextBox();
			this.btnPersistTime = new System.Windows.Forms.Button();
			this.txtMarkTime = new System.Windows.Forms.TextBox();
			this.btnMarkTime = new System.Windows.Forms.Button();
			this.btnShowGroup2 = new Infragistics.Win.Misc.UltraButton();
			this.btnShowGroup1 = new Infragistics.Win.Misc.UltraButton();
			this.chkShowComment = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
			this.chkShowWhereWith = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
			this.btnTestUpgrade = new System.Windows.Forms.Button();
			this.btnUnescape = new System.Windows.Forms.Button();
			this.btnEscape = new System.Windows.Forms.Button();
			this.txtEscapedFileName = new System.Windows.Forms.TextBox();
			this.txtRawFileName = new System.Windows.Forms.TextBox();
			this.btnRestoreFromXml = new System.Windows.Forms.Button();
			this.btnBackupToXml = new System.Windows.Forms.Button();
			this.button1 = new System.Windows.Forms.Button();
			this.btnPingServer = new System.Windows.Forms.Button();
			this.txtFYI = new System.Windows.Forms.TextBox();
			this.txtWorkshare = new System.Windows.Forms.TextBox();
			this.btnSelectContacts = new System.Windows.Forms.Button();
			this.tabProperties = new System.Windows.Forms.TabPage();
			this.btnSaveLog = new System.Windows.Forms.Button();
			this.panel1 = new System.Windows.Forms.Panel();
			this.txtPropertiesLog = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.componentPropertiesGrid = new System.Windows.Forms.PropertyGrid();
			this.treeProperties = new Infragistics.Win.UltraWinTree.UltraTree();
			this.tabActivityBases = new System.Windows.Forms.TabPage();
			this.activityBaseGrid = new System.Windows.Forms.DataGrid();
			this.tabActivitiesShares = new System.Windows.Forms.TabPage();
			this.btnDeleteContactPart2 = new Infragistics.Win.Misc.UltraButton();
			this.label20 = new System.Windows.Forms.Label();
			this.lblX = new System.Windows.Forms.Label();
			this.chkSetOwner = new System.Windows.Forms.CheckBox();
			this.txtShareInput2 = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			this.btnCopyRoles = new Infragistics.Win.Misc.UltraButton();
			this.btnReshare = new Infragistics.Win.Misc.UltraButton();
			this.shareChangesGrid = new System.Windows.Forms.DataGrid();
			this.btnDeleteContactPart1 = new Infragistics.Win.Misc.UltraButton();
			this.txtShareInput = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			this.btnDeleteContactVersions = new Infragistics.Win.Misc.UltraButton();
			this.activitiesSharesGrid = new System.Windows.Forms.DataGrid();
			this.tabActivities = new System.Windows.Forms.TabPage();
			this.ultraButton1 = new Infragistics.Win.Misc.UltraButton();
			this.btnAcceptShareReqs = new Infragistics.Win.Misc.UltraButton();
			this.btnDeleteUnsharedTentatives = new Infragistics.Win.Misc.UltraButton();
			this.btnForeignActivityOrphans = new Infragistics.Win.Misc.UltraButton();
			this.chkActivitiesListDebugMode = new System.Windows.Forms.CheckBox();
			this.btnRecalculateTreeOrder = new Infragistics.Win.Misc.UltraButton();
			this.activitiesGrid = new System.Windows.Forms.DataGrid();
			this.tabActivityRelations = new System.Windows.Forms.TabPage();
			this.btnCheckRelationAnomalies = new Infragistics.Win.Misc.UltraButton();
			this.btnActivityRelationsOrphans = new Infragistics.Win.Misc.UltraButton();
			this.activitiesRelationsGrid = new System.Windows.Forms.DataGrid();
			this.tabActivitiesNotes = new System.Windows.Forms.TabPage();
			this.tabContacts = new System.Windows.Forms.TabPage();
			this.contactsGrid = new System.Windows.Forms.DataGrid();
			this.tabEmailAddresses = new System.Windows.Forms.TabPage();
			this.emailAdrsGrid = new System.Windows.Forms.DataGrid();
			this.tabNotesShares = new System.Windows.Forms.TabPage();
			this.notesSharesGrid = new System.Windows.Forms.DataGrid();
			this.tabSyncs = new System.Windows.Forms.TabPage();
			this.syncsGrid = new System.Windows.Forms.DataGrid();
			this.tabServer = new System.Windows.Forms.TabPage();
			this.gridComms = new Infragistics.Win.UltraWinGrid.UltraGrid();
			this.tabGenerator = new System.Windows.Forms.TabPage();
			this.txtContactAlias = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			this.btnCalculateTime = new Infragistics.Win.Misc.UltraButton();
			this.ZZZZtext = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			this.btnGenericTest = new Infragistics.Win.Misc.UltraButton();
			this.syncContacts = new Infragistics.Win.Misc.UltraButton();
			this.tabLogging = new System.Windows.Forms.TabPage();
			this.lblTempFilename = new System.Windows.Forms.Label();
			this.btnShowDataSet = new System.Windows.Forms.Button();
			this.tabAppLog = new System.Windows.Forms.TabPage();
			this.btnProcessNotifications = new System.Windows.Forms.Button();
			this.txtAppLogLoaded = new System.Windows.Forms.TextBox();
			this.btnAppLogLoad = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.txtAppLogWhere = new System.Windows.Forms.TextBox();
			this.appLogFieldEntriesGrid = new System.Windows.Forms.DataGrid();
			this.appLogEntriesGrid = new System.Windows.Forms.DataGrid();
			this.tabSettings = new System.Windows.Forms.TabPage();
			this.settingsGrid = new System.Windows.Forms.DataGrid();
			this.tabFilterLists = new System.Windows.Forms.TabPage();
			this.filterListsGrid = new System.Windows.Forms.DataGrid();
			this.tabAds = new System.Windows.Forms.TabPage();
			this.numAdsFormattedWidth = new System.Windows.Forms.NumericUpDown();
			this.label19 = new System.Windows.Forms.Label();
			this.numAdsFormattedLines = new System.Windows.Forms.NumericUpDown();
			this.label18 = new System.Windows.Forms.Label();
			this.btnSaveAdsSettingsToFile = new System.Windows.Forms.Button();
			this.btnGetAdsSettingsFromFile = new System.Windows.Forms.Button();
			this.txtAdsKeywordRegex = new System.Windows.Forms.TextBox();
			this.label17 = new System.Windows.Forms.Label();
			this.txtAdsExplanation = new System.Windows.Forms.TextBox();
			this.label16 = new System.Windows.Forms.Label();
			this.chkAdsShowOffline = new System.Windows.Forms.CheckBox();
			this.label15 = new System.Windows.Forms.Label();
			this.txtAdsFormat = new System.Windows.Forms.TextBox();
			this.cmbAdsBackColor = new System.Windows.Forms.ComboBox();
			this.label14 = new System.Windows.Forms.Label();
			this.cmbAdsPosition = new System.Windows.Forms.ComboBox();
			this.label13 = new System.Windows.Forms.Label();
			this.btnSetAllAdsSettings = new System.Windows.Forms.Button();
			this.btnGetAllAdsSettings = new System.Windows.Forms.Button();
			this.chkAdsCollapsible = new System.Windows.Forms.CheckBox();
			this.txtAdsGetResponseRegex = new System.Windows.Forms.TextBox();
			this.label12 = new System.Windows.Forms.Label();
			this.txtAdsGetResponseBaseHref = new System.Windows.Forms.TextBox();
			this.label11 = new System.Windows.Forms.Label();
			this.txtAdsImpressionsExpirationExpression = new System.Windows.Forms.TextBox();
			this.label10 = new System.Windows.Forms.Label();
			this.numAdsHoursBeforeExpiration = new System.Windows.Forms.NumericUpDown();
			this.label9 = new System.Windows.Forms.Label();
			this.numAdsGetRequestTimeout = new System.Windows.Forms.NumericUpDown();
			this.label8 = new System.Windows.Forms.Label();
			this.numAdsGetRequestUrlMaxNumKeywords = new System.Windows.Forms.NumericUpDown();
			this.label7 = new System.Windows.Forms.Label();
			this.txtAdsGetRequestUrlKeywordSeparator = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.txtAdsGetRequestUrlKeywordFragment = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.txtAdsGetRequestUrl = new System.Windows.Forms.TextBox();
			this.txtAdsProviderId = new System.Windows.Forms.TextBox();
			this.adsGrid = new System.Windows.Forms.DataGrid();
			this.tabFolders = new System.Windows.Forms.TabPage();
			this.gridFolders = new System.Windows.Forms.DataGrid();
			this.tabEmails = new System.Windows.Forms.TabPage();
			this.treeFolders = new Infragistics.Win.UltraWinTree.UltraTree();
			this.gridEmails = new System.Windows.Forms.DataGrid();
			this.tabCalendar = new System.Windows.Forms.TabPage();
			this.gridCalendar = new System.Windows.Forms.DataGrid();
			this.tabDataStatistics = new System.Windows.Forms.TabPage();
			this.panel2 = new System.Windows.Forms.Panel();
			this.grpDataRight = new System.Windows.Forms.GroupBox();
			this.controllerPropertyGrid = new System.Windows.Forms.PropertyGrid();
			this.splitter2 = new System.Windows.Forms.Splitter();
			this.grpDataLeft = new System.Windows.Forms.GroupBox();
			this.btnCollapseAllStats = new Infragistics.Win.Misc.UltraButton();
			this.btnExpandAllStats = new Infragistics.Win.Misc.UltraButton();
			this.btnRefreshStatistics = new Infragistics.Win.Misc.UltraButton();
			this.treeDataStatistics = new Infragistics.Win.UltraWinTree.UltraTree();
			this.tabXmlHashViewer = new System.Windows.Forms.TabPage();
			this.lblXmlHashFilename = new System.Windows.Forms.Label();
			this.chkCompact = new System.Windows.Forms.CheckBox();
			this.txtXmlHashContents = new System.Windows.Forms.TextBox();
			this.btnOpenXmlHashFile = new System.Windows.Forms.Button();
			this.tabNotes = new System.Windows.Forms.TabPage();
			this.notesGrid = new System.Windows.Forms.DataGrid();
			this.tabOutlookSyncs = new System.Windows.Forms.TabPage();
			this.btnDeleteAllOutlookSyncs = new Infragistics.Win.Misc.UltraButton();
			this.outlookSyncsGrid = new System.Windows.Forms.DataGrid();
			this.tabGuidExplorer = new System.Windows.Forms.TabPage();
			this.guidTabs = new System.Windows.Forms.TabControl();
			this.tabSharesMapper = new System.Windows.Forms.TabPage();
			this.treeSharesMapper = new Infragistics.Win.UltraWinTree.UltraTree();
			this.tabGuidFinder = new System.Windows.Forms.TabPage();
			this.treeFoundGuids = new Infragistics.Win.UltraWinTree.UltraTree();
			this.ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
			this.btnFindGuid = new Infragistics.Win.Misc.UltraButton();
			this.cmbGuidToFind = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
			this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
			this.tabNoteAttachments = new System.Windows.Forms.TabPage();
			this.noteAttachmentsGrid = new System.Windows.Forms.DataGrid();
			this.saveLogFileDialog = new System.Windows.Forms.SaveFileDialog();
			this.openXmlHashFileDialog = new System.Windows.Forms.OpenFileDialog();
			((System.ComponentModel.ISupportInitialize)(this.activitiesNotesGrid)).BeginInit();
			this.tabControl1.SuspendLayout();
			this.tabMisc.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.txtTestRtb)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtSplitterOffset)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtEmailHeight)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtHelperWidthAbsolute)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtTabsWidth)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtHelperWidth)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtDashboardWidth)).BeginInit();
			this.tabProperties.SuspendLayout();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.txtPropertiesLog)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.treeProperties)).BeginInit();
			this.tabActivityBases.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.activityBaseGrid)).BeginInit();
			this.tabActivitiesShares.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.txtShareInput2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.shareChangesGrid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtShareInput)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.activitiesSharesGrid)).BeginInit();
			this.tabActivities.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.activitiesGrid)).BeginInit();
			this.tabActivityRelations.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.activitiesRelationsGrid)).BeginInit();
			this.tabActivitiesNotes.SuspendLayout();
			this.tabContacts.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.contactsGrid)).BeginInit();
			this.tabEmailAddresses.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.emailAdrsGrid)).BeginInit();
			this.tabNotesShares.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.notesSharesGrid)).BeginInit();
			this.tabSyncs.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.syncsGrid)).BeginInit();
			this.tabServer.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridComms)).BeginInit();
			this.tabGenerator.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.txtContactAlias)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ZZZZtext)).BeginInit();
			this.tabLogging.SuspendLayout();
			this.tabAppLog.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.appLogFieldEntriesGrid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.appLogEntriesGrid)).BeginInit();
			this.tabSettings.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.settingsGrid)).BeginInit();
			this.tabFilterLists.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.filterListsGrid)).BeginInit();
			this.tabAds.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numAdsFormattedWidth)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numAdsFormattedLines)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numAdsHoursBeforeExpiration)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numAdsGetRequestTimeout)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numAdsGetRequestUrlMaxNumKeywords)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.adsGrid)).BeginInit();
			this.tabFolders.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridFolders)).BeginInit();
			this.tabEmails.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.treeFolders)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridEmails)).BeginInit();
			this.tabCalendar.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridCalendar)).BeginInit();
			this.tabDataStatistics.SuspendLayout();
			this.panel2.SuspendLayout();
			this.grpDataRight.SuspendLayout();
			this.grpDataLeft.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.treeDataStatistics)).BeginInit();
			this.tabXmlHashViewer.SuspendLayout();
			this.tabNotes.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.notesGrid)).BeginInit();
			this.tabOutlookSyncs.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.outlookSyncsGrid)).BeginInit();
			this.tabGuidExplorer.SuspendLayout();
			this.guidTabs.SuspendLayout();
			this.tabSharesMapper.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.treeSharesMapper)).BeginInit();
			this.tabGuidFinder.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.treeFoundGuids)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbGuidToFind)).BeginInit();
			this.tabNoteAttachments.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.noteAttachmentsGrid)).BeginInit();
			this.SuspendLayout();
			// 
			// activitiesNotesGrid
			// 
			this.activitiesNotesGrid.DataMember = "";
			this.activitiesNotesGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.activitiesNotesGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.activitiesNotesGrid.Location = new System.Drawing.Point(0, 0);
			this.activitiesNotesGrid.Name = "activitiesNotesGrid";
			this.activitiesNotesGrid.Size = new System.Drawing.Size(824, 662);
			this.activitiesNotesGrid.TabIndex = 0;
			// 
			// txtNumItems
			// 
			this.txtNumItems.Location = new System.Drawing.Point(216, 24);
			this.txtNumItems.Name = "txtNumItems";
			this.txtNumItems.Size = new System.Drawing.Size(56, 20);
			this.txtNumItems.TabIndex = 1;
			this.txtNumItems.Text = "10";
			this.txtNumItems.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// lblNumItems
			// 
			this.lblNumItems.Location = new System.Drawing.Point(16, 24);
			this.lblNumItems.Name = "lblNumItems";
			this.lblNumItems.Size = new System.Drawing.Size(64, 24);
			this.lblNumItems.TabIndex = 2;
			this.lblNumItems.Text = "Number of";
			this.lblNumItems.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// comboItemsType
			// 
			this.comboItemsType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboItemsType.Items.AddRange(new object[] {
																"Activities",
																"ActivityRelations",
																"Notes",
																"Links",
																"Contacts",
																"Fake WorkShares"});
			this.comboItemsType.Location = new System.Drawing.Point(80, 24);
			this.comboItemsType.Name = "comboItemsType";
			this.comboItemsType.Size = new System.Drawing.Size(112, 21);
			this.comboItemsType.TabIndex = 3;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(192, 24);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(8, 23);
			this.label1.TabIndex = 4;
			this.label1.Text = ":";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btnCreateItems
			// 
			this.btnCreateItems.Location = new System.Drawing.Point(296, 24);
			this.btnCreateItems.Name = "btnCreateItems";
			this.btnCreateItems.Size = new System.Drawing.Size(48, 23);
			this.btnCreateItems.TabIndex = 5;
			this.btnCreateItems.Text = "Create";
			this.btnCreateItems.Click += new System.EventHandler(this.btnCreateItems_Click);
			// 
			// tabControl1
			// 
			this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.tabControl1.Controls.Add(this.tabMisc);
			this.tabControl1.Controls.Add(this.tabProperties);
			this.tabControl1.Controls.Add(this.tabActivityBases);
			this.tabControl1.Controls.Add(this.tabActivitiesShares);
			this.tabControl1.Controls.Add(this.tabActivities);
			this.tabControl1.Controls.Add(this.tabActivityRelations);
			this.tabControl1.Controls.Add(this.tabActivitiesNotes);
			this.tabControl1.Controls.Add(this.tabContacts);
			this.tabControl1.Controls.Add(this.tabEmailAddresses);
			this.tabControl1.Controls.Add(this.tabNotesShares);
			this.tabControl1.Controls.Add(this.tabSyncs);
			this.tabControl1.Controls.Add(this.tabServer);
			this.tabControl1.Controls.Add(this.tabGenerator);
			this.tabControl1.Controls.Add(this.tabLogging);
			this.tabControl1.Controls.Add(this.tabAppLog);
			this.tabControl1.Controls.Add(this.tabSettings);
			this.tabControl1.Controls.Add(this.tabFilterLists);
			this.tabControl1.Controls.Add(this.tabAds);
			this.tabControl1.Controls.Add(this.tabFolders);
			this.tabControl1.Controls.Add(this.tabEmails);
			this.tabControl1.Controls.Add(this.tabCalendar);
			this.tabControl1.Controls.Add(this.tabDataStatistics);
			this.tabControl1.Controls.Add(this.tabXmlHashViewer);
			this.tabControl1.Controls.Add(this.tabNotes);
			this.tabControl1.Controls.Add(this.tabOutlookSyncs);
			this.tabControl1.Controls.Add(this.tabGuidExplorer);
			this.tabControl1.Controls.Add(this.tabNoteAttachments);
			this.tabControl1.Location = new System.Drawing.Point(0, 12);
			this.tabControl1.Multiline = true;
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(832, 724);
			this.tabControl1.TabIndex = 7;
			// 
			// tabMisc
			// 
			this.tabMisc.Controls.Add(this.btnDt);
			this.tabMisc.Controls.Add(this.teamEditor1);
			this.tabMisc.Controls.Add(this.btnAppendToRtb);
			this.tabMisc.Controls.Add(this.txtTestRtb);
			this.tabMisc.Controls.Add(this.rtbTest);
			this.tabMisc.Controls.Add(this.btnClickSplitter);
			this.tabMisc.Controls.Add(this.btnSplitterOffset);
			this.tabMisc.Controls.Add(this.txtSplitterOffset);
			this.tabMisc.Controls.Add(this.btnEmailHeight);
			this.tabMisc.Controls.Add(this.txtEmailHeight);
			this.tabMisc.Controls.Add(this.btnSetHelperAbsolute);
			this.tabMisc.Controls.Add(this.txtHelperWidthAbsolute);
			this.tabMisc.Controls.Add(this.ultraLabel3);
			this.tabMisc.Controls.Add(this.btnGetHelperTabs);
			this.tabMisc.Controls.Add(this.btnSetHelperTabs);
			this.tabMisc.Controls.Add(this.btnSetTabs);
			this.tabMisc.Controls.Add(this.btnGetTabs);
			this.tabMisc.Controls.Add(this.txtTabsWidth);
			this.tabMisc.Controls.Add(this.btnSetHelper);
			this.tabMisc.Controls.Add(this.btnGetHelper);
			this.tabMisc.Controls.Add(this.txtHelperWidth);
			this.tabMisc.Controls.Add(this.btnSetDashboard);
			this.tabMisc.Controls.Add(this.btnGetDashboard);
			this.tabMisc.Controls.Add(this.txtDashboardWidth);
			this.tabMisc.Controls.Add(this.btnResume);
			this.tabMisc.Controls.Add(this.btnSuspend);
			this.tabMisc.Controls.Add(this.btnPrepopulate);
			this.tabMisc.Controls.Add(this.btnCheckAnomalies);
			this.tabMisc.Controls.Add(this.txtEmail);
			this.tabMisc.Controls.Add(this.btnFindByEmail);
			this.tabMisc.Controls.Add(this.btnChangeProfile);
			this.tabMisc.Controls.Add(this.btnTestClean);
			this.tabMisc.Controls.Add(this.btnException);
			this.tabMisc.Controls.Add(this.btnTestOneUpgradeMethod);
			this.tabMisc.Controls.Add(this.btnShowTableInspector);
			this.tabMisc.Controls.Add(this.txtPersistTime);
			this.tabMisc.Controls.Add(this.btnPersistTime);
			this.tabMisc.Controls.Add(this.txtMarkTime);
			this.tabMisc.Controls.Add(this.btnMarkTime);
			this.tabMisc.Controls.Add(this.btnShowGroup2);
			this.tabMisc.Controls.Add(this.btnShowGroup1);
			this.tabMisc.Controls.Add(this.chkShowComment);
			this.tabMisc.Controls.Add(this.chkShowWhereWith);
			this.tabMisc.Controls.Add(this.btnTestUpgrade);
			this.tabMisc.Controls.Add(this.btnUnescape);
			this.tabMisc.Controls.Add(this.btnEscape);
			this.tabMisc.Controls.Add(this.txtEscapedFileName);
			this.tabMisc.Controls.Add(this.txtRawFileName);
			this.tabMisc.Controls.Add(this.btnRestoreFromXml);
			this.tabMisc.Controls.Add(this.btnBackupToXml);
			this.tabMisc.Controls.Add(this.button1);
			this.tabMisc.Controls.Add(this.btnPingServer);
			this.tabMisc.Controls.Add(this.txtFYI);
			this.tabMisc.Controls.Add(this.txtWorkshare);
			this.tabMisc.Controls.Add(this.btnSelectContacts);
			this.tabMisc.Location = new System.Drawing.Point(4, 58);
			this.tabMisc.Name = "tabMisc";
			this.tabMisc.Size = new System.Drawing.Size(824, 662);
			this.tabMisc.TabIndex = 4;
			this.tabMisc.Text = "Misc";
			// 
			// btnDt
			// 
			this.btnDt.Location = new System.Drawing.Point(672, 24);
			this.btnDt.Name = "btnDt";
			this.btnDt.TabIndex = 75;
			this.btnDt.Text = "dt, lmt";
			this.btnDt.Click += new System.EventHandler(this.btnDt_Click);
			// 
			// teamEditor1
			// 
			this.teamEditor1.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.RectangularSolid;
			this.teamEditor1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.teamEditor1.GroupAppearance = appearance1;
			this.teamEditor1.Location = new System.Drawing.Point(536, 256);
			this.teamEditor1.Name = "teamEditor1";
			this.teamEditor1.Size = new System.Drawing.Size(240, 312);
			this.teamEditor1.TabIndex = 74;
			// 
			// btnAppendToRtb
			// 
			this.btnAppendToRtb.Location = new System.Drawing.Point(424, 464);
			this.btnAppendToRtb.Name = "btnAppendToRtb";
			this.btnAppendToRtb.TabIndex = 73;
			this.btnAppendToRtb.Text = "Append";
			this.btnAppendToRtb.Click += new System.EventHandler(this.btnAppendToRtb_Click);
			// 
			// txtTestRtb
			// 
			this.txtTestRtb.Location = new System.Drawing.Point(160, 464);
			this.txtTestRtb.Name = "txtTestRtb";
			this.txtTestRtb.Size = new System.Drawing.Size(256, 21);
			this.txtTestRtb.TabIndex = 72;
			// 
			// rtbTest
			// 
			this.rtbTest.Location = new System.Drawing.Point(160, 488);
			this.rtbTest.Name = "rtbTest";
			this.rtbTest.Size = new System.Drawing.Size(336, 136);
			this.rtbTest.TabIndex = 71;
			this.rtbTest.Text = "";
			// 
			// btnClickSplitter
			// 
			this.btnClickSplitter.Location = new System.Drawing.Point(736, 608);
			this.btnClickSplitter.Name = "btnClickSplitter";
			this.btnClickSplitter.Size = new System.Drawing.Size(80, 23);
			this.btnClickSplitter.TabIndex = 70;
			this.btnClickSplitter.Text = "Click Splitter";
			this.btnClickSplitter.Click += new System.EventHandler(this.btnClickSplitter_Click);
			// 
			// btnSplitterOffset
			// 
			this.btnSplitterOffset.Location = new System.Drawing.Point(616, 608);
			this.btnSplitterOffset.Name = "btnSplitterOffset";
			this.btnSplitterOffset.Size = new System.Drawing.Size(112, 23);
			this.btnSplitterOffset.TabIndex = 69;
			this.btnSplitterOffset.Text = "Splitter SplitPosition";
			this.btnSplitterOffset.Click += new System.EventHandler(this.btnSplitterOffset_Click);
			// 
			// txtSplitterOffset
			// 
			this.txtSplitterOffset.Location = new System.Drawing.Point(512, 608);
			this.txtSplitterOffset.Name = "txtSplitterOffset";
			this.txtSplitterOffset.Size = new System.Drawing.Size(100, 21);
			this.txtSplitterOffset.TabIndex = 68;
			// 
			// btnEmailHeight
			// 
			this.btnEmailHeight.Location = new System.Drawing.Point(616, 576);
			this.btnEmailHeight.Name = "btnEmailHeight";
			this.btnEmailHeight.Size = new System.Drawing.Size(88, 23);
			this.btnEmailHeight.TabIndex = 67;
			this.btnEmailHeight.Text = "Email Height";
			this.btnEmailHeight.Click += new System.EventHandler(this.btnEmailHeight_Click);
			// 
			// txtEmailHeight
			// 
			this.txtEmailHeight.Location = new System.Drawing.Point(512, 576);
			this.txtEmailHeight.Name = "txtEmailHeight";
			this.txtEmailHeight.Size = new System.Drawing.Size(100, 21);
			this.txtEmailHeight.TabIndex = 66;
			// 
			// btnSetHelperAbsolute
			// 
			this.btnSetHelperAbsolute.Location = new System.Drawing.Point(304, 432);
			this.btnSetHelperAbsolute.Name = "btnSetHelperAbsolute";
			this.btnSetHelperAbsolute.Size = new System.Drawing.Size(88, 23);
			this.btnSetHelperAbsolute.TabIndex = 65;
			this.btnSetHelperAbsolute.Text = "Go";
			this.btnSetHelperAbsolute.Click += new System.EventHandler(this.btnSetHelperAbsolute_Click);
			// 
			// txtHelperWidthAbsolute
			// 
			this.txtHelperWidthAbsolute.Location = new System.Drawing.Point(200, 432);
			this.txtHelperWidthAbsolute.Name = "txtHelperWidthAbsolute";
			this.txtHelperWidthAbsolute.Size = new System.Drawing.Size(100, 21);
			this.txtHelperWidthAbsolute.TabIndex = 63;
			// 
			// ultraLabel3
			// 
			this.ultraLabel3.AutoSize = true;
			this.ultraLabel3.Location = new System.Drawing.Point(24, 432);
			this.ultraLabel3.Name = "ultraLabel3";
			this.ultraLabel3.Size = new System.Drawing.Size(185, 14);
			this.ultraLabel3.TabIndex = 64;
			this.ultraLabel3.Text = "Desired absolute helper pane width:";
			// 
			// btnGetHelperTabs
			// 
			this.btnGetHelperTabs.Location = new System.Drawing.Point(24, 352);
			this.btnGetHelperTabs.Name = "btnGetHelperTabs";
			this.btnGetHelperTabs.Size = new System.Drawing.Size(64, 52);
			this.btnGetHelperTabs.TabIndex = 62;
			this.btnGetHelperTabs.Text = "Get Helper & Tabs";
			this.btnGetHelperTabs.UseMnemonic = false;
			this.btnGetHelperTabs.Click += new System.EventHandler(this.btnGetHelperTabs_Click);
			// 
			// btnSetHelperTabs
			// 
			this.btnSetHelperTabs.Location = new System.Drawing.Point(400, 352);
			this.btnSetHelperTabs.Name = "btnSetHelperTabs";
			this.btnSetHelperTabs.Size = new System.Drawing.Size(64, 52);
			this.btnSetHelperTabs.TabIndex = 61;
			this.btnSetHelperTabs.Text = "Set Helper & Tabs";
			this.btnSetHelperTabs.UseMnemonic = false;
			this.btnSetHelperTabs.Click += new System.EventHandler(this.btnSetHelperTabs_Click);
			// 
			// btnSetTabs
			// 
			this.btnSetTabs.Location = new System.Drawing.Point(304, 384);
			this.btnSetTabs.Name = "btnSetTabs";
			this.btnSetTabs.Size = new System.Drawing.Size(88, 23);
			this.btnSetTabs.TabIndex = 60;
			this.btnSetTabs.Text = "Set tabs";
			this.btnSetTabs.Click += new System.EventHandler(this.btnSetTabs_Click);
			// 
			// btnGetTabs
			// 
			this.btnGetTabs.Location = new System.Drawing.Point(96, 384);
			this.btnGetTabs.Name = "btnGetTabs";
			this.btnGetTabs.Size = new System.Drawing.Size(104, 23);
			this.btnGetTabs.TabIndex = 59;
			this.btnGetTabs.Text = "Get tabs";
			this.btnGetTabs.Click += new System.EventHandler(this.btnGetTabs_Click);
			// 
			// txtTabsWidth
			// 
			this.txtTabsWidth.Location = new System.Drawing.Point(200, 384);
			this.txtTabsWidth.Name = "txtTabsWidth";
			this.txtTabsWidth.Size = new System.Drawing.Size(100, 21);
			this.txtTabsWidth.TabIndex = 58;
			// 
			// btnSetHelper
			// 
			this.btnSetHelper.Location = new System.Drawing.Point(304, 352);
			this.btnSetHelper.Name = "btnSetHelper";
			this.btnSetHelper.Size = new System.Drawing.Size(88, 23);
			this.btnSetHelper.TabIndex = 57;
			this.btnSetHelper.Text = "Set helper";
			this.btnSetHelper.Click += new System.EventHandler(this.btnSetHelper_Click);
			// 
			// btnGetHelper
			// 
			this.btnGetHelper.Location = new System.Drawing.Point(96, 352);
			this.btnGetHelper.Name = "btnGetHelper";
			this.btnGetHelper.Size = new System.Drawing.Size(104, 23);
			this.btnGetHelper.TabIndex = 56;
			this.btnGetHelper.Text = "Get helper";
			this.btnGetHelper.Click += new System.EventHandler(this.btnGetHelper_Click);
			// 
			// txtHelperWidth
			// 
			this.txtHelperWidth.Location = new System.Drawing.Point(200, 352);
			this.txtHelperWidth.Name = "txtHelperWidth";
			this.txtHelperWidth.Size = new System.Drawing.Size(100, 21);
			this.txtHelperWidth.TabIndex = 55;
			// 
			// btnSetDashboard
			// 
			this.btnSetDashboard.Location = new System.Drawing.Point(304, 312);
			this.btnSetDashboard.Name = "btnSetDashboard";
			this.btnSetDashboard.Size = new System.Drawing.Size(88, 23);
			this.btnSetDashboard.TabIndex = 54;
			this.btnSetDashboard.Text = "Set dashboard";
			this.btnSetDashboard.Click += new System.EventHandler(this.btnSetDashboard_Click);
			// 
			// btnGetDashboard
			// 
			this.btnGetDashboard.Location = new System.Drawing.Point(96, 312);
			this.btnGetDashboard.Name = "btnGetDashboard";
			this.btnGetDashboard.Size = new System.Drawing.Size(104, 23);
			this.btnGetDashboard.TabIndex = 53;
			this.btnGetDashboard.Text = "Get dashboard";
			this.btnGetDashboard.Click += new System.EventHandler(this.btnGetDashboard_Click);
			// 
			// txtDashboardWidth
			// 
			this.txtDashboardWidth.Location = new System.Drawing.Point(200, 312);
			this.txtDashboardWidth.Name = "txtDashboardWidth";
			this.txtDashboardWidth.Size = new System.Drawing.Size(100, 21);
			this.txtDashboardWidth.TabIndex = 52;
			// 
			// btnResume
			// 
			this.btnResume.Location = new System.Drawing.Point(688, 216);
			this.btnResume.Name = "btnResume";
			this.btnResume.Size = new System.Drawing.Size(120, 23);
			this.btnResume.TabIndex = 51;
			this.btnResume.Text = "Resume Auto Persist";
			this.btnResume.Click += new System.EventHandler(this.btnResume_Click);
			// 
			// btnSuspend
			// 
			this.btnSuspend.Location = new System.Drawing.Point(544, 216);
			this.btnSuspend.Name = "btnSuspend";
			this.btnSuspend.Size = new System.Drawing.Size(128, 23);
			this.btnSuspend.TabIndex = 50;
			this.btnSuspend.Text = "Suspend Auto Persist";
			this.btnSuspend.Click += new System.EventHandler(this.btnSuspend_Click);
			// 
			// btnPrepopulate
			// 
			this.btnPrepopulate.Location = new System.Drawing.Point(32, 616);
			this.btnPrepopulate.Name = "btnPrepopulate";
			this.btnPrepopulate.TabIndex = 49;
			this.btnPrepopulate.Text = "Prepopulate";
			this.btnPrepopulate.Click += new System.EventHandler(this.btnPrepopulate_Click);
			// 
			// btnCheckAnomalies
			// 
			this.btnCheckAnomalies.Location = new System.Drawing.Point(336, 248);
			this.btnCheckAnomalies.Name = "btnCheckAnomalies";
			this.btnCheckAnomalies.Size = new System.Drawing.Size(160, 23);
			this.btnCheckAnomalies.TabIndex = 48;
			this.btnCheckAnomalies.Text = "Anomaly Check";
			this.btnCheckAnomalies.Click += new System.EventHandler(this.btnCheckAnomalies_Click);
			// 
			// txtEmail
			// 
			this.txtEmail.Location = new System.Drawing.Point(616, 176);
			this.txtEmail.Name = "txtEmail";
			this.txtEmail.Size = new System.Drawing.Size(136, 20);
			this.txtEmail.TabIndex = 43;
			this.txtEmail.Text = "";
			// 
			// btnFindByEmail
			// 
			this.btnFindByEmail.Location = new System.Drawing.Point(456, 176);
			this.btnFindByEmail.Name = "btnFindByEmail";
			this.btnFindByEmail.Size = new System.Drawing.Size(144, 23);
			this.btnFindByEmail.TabIndex = 42;
			this.btnFindByEmail.Text = "Find by email";
			this.btnFindByEmail.Click += new System.EventHandler(this.btnFindByEmail_Click);
			// 
			// btnChangeProfile
			// 
			this.btnChangeProfile.Location = new System.Drawing.Point(600, 136);
			this.btnChangeProfile.Name = "btnChangeProfile";
			this.btnChangeProfile.Size = new System.Drawing.Size(144, 23);
			this.btnChangeProfile.TabIndex = 41;
			this.btnChangeProfile.Text = "Change Profile";
			this.btnChangeProfile.Click += new System.EventHandler(this.btnChangeProfile_Click);
			// 
			// btnTestClean
			// 
			this.btnTestClean.Location = new System.Drawing.Point(472, 64);
			this.btnTestClean.Name = "btnTestClean";
			this.btnTestClean.TabIndex = 40;
			this.btnTestClean.Text = "Test clean";
			this.btnTestClean.Click += new System.EventHandler(this.btnTestClean_Click);
			// 
			// btnException
			// 
			this.btnException.Location = new System.Drawing.Point(272, 192);
			this.btnException.Name = "btnException";
			this.btnException.Size = new System.Drawing.Size(144, 23);
			this.btnException.TabIndex = 39;
			this.btnException.Text = "Generate exception";
			this.btnException.Click += new System.EventHandler(this.btnException_Click);
			// 
			// btnTestOneUpgradeMethod
			// 
			this.btnTestOneUpgradeMethod.Location = new System.Drawing.Point(144, 280);
			this.btnTestOneUpgradeMethod.Name = "btnTestOneUpgradeMethod";
			this.btnTestOneUpgradeMethod.Size = new System.Drawing.Size(160, 23);
			this.btnTestOneUpgradeMethod.TabIndex = 38;
			this.btnTestOneUpgradeMethod.Text = "Test One Upgrade Method";
			this.btnTestOneUpgradeMethod.Click += new System.EventHandler(this.btnTestOneUpgradeMethod_Click);
			// 
			// btnShowTableInspector
			// 
			this.btnShowTableInspector.Location = new System.Drawing.Point(32, 16);
			this.btnShowTableInspector.Name = "btnShowTableInspector";
			this.btnShowTableInspector.Size = new System.Drawing.Size(144, 23);
			this.btnShowTableInspector.TabIndex = 37;
			this.btnShowTableInspector.Text = "Show Table Inspector";
			this.btnShowTableInspector.Click += new System.EventHandler(this.btnShowTableInspector_Click);
			// 
			// txtPersistTime
			// 
			this.txtPersistTime.Location = new System.Drawing.Point(120, 232);
			this.txtPersistTime.Name = "txtPersistTime";
			this.txtPersistTime.TabIndex = 36;
			this.txtPersistTime.Text = "";
			// 
			// btnPersistTime
			// 
			this.btnPersistTime.Location = new System.Drawing.Point(40, 232);
			this.btnPersistTime.Name = "btnPersistTime";
			this.btnPersistTime.TabIndex = 35;
			this.btnPersistTime.Text = "Persist time:";
			this.btnPersistTime.Click += new System.EventHandler(this.btnPersistTime_Click);
			// 
			// txtMarkTime
			// 
			this.txtMarkTime.Location = new System.Drawing.Point(120, 208);
			this.txtMarkTime.Name = "txtMarkTime";
			this.txtMarkTime.TabIndex = 34;
			this.txtMarkTime.Text = "";
			// 
			// btnMarkTime
			// 
			this.btnMarkTime.Location = new System.Drawing.Point(40, 208);
			this.btnMarkTime.Name = "btnMarkTime";
			this.btnMarkTime.TabIndex = 33;
			this.btnMarkTime.Text = "Mark time:";
			this.btnMarkTime.Click += new System.EventHandler(this.btnMarkTime_Click);
			// 
			// btnShowGroup2
			// 
			this.btnShowGroup2.Location = new System.Drawing.Point(24, 576);
			this.btnShowGroup2.Name = "btnShowGroup2";
			this.btnShowGroup2.Size = new System.Drawing.Size(112, 23);
			this.btnShowGroup2.TabIndex = 32;
			this.btnShowGroup2.Text = "Show Group 2";
			this.btnShowGroup2.Click += new System.EventHandler(this.btnShowGroup2_Click);
			// 
			// btnShowGroup1
			// 
			this.btnShowGroup1.Location = new System.Drawing.Point(24, 536);
			this.btnShowGroup1.Name = "btnShowGroup1";
			this.btnShowGroup1.Size = new System.Drawing.Size(112, 23);
			this.btnShowGroup1.TabIndex = 31;
			this.btnShowGroup1.Text = "Show Group 1";
			this.btnShowGroup1.Click += new System.EventHandler(this.btnShowGroup1_Click);
			// 
			// chkShowComment
			// 
			this.chkShowComment.Location = new System.Drawing.Point(24, 496);
			this.chkShowComment.Name = "chkShowComment";
			this.chkShowComment.TabIndex = 30;
			this.chkShowComment.Text = "Show Comment";
			this.chkShowComment.CheckStateChanged += new System.EventHandler(this.chkShowComment_CheckStateChanged);
			// 
			// chkShowWhereWith
			// 
			this.chkShowWhereWith.Location = new System.Drawing.Point(24, 464);
			this.chkShowWhereWith.Name = "chkShowWhereWith";
			this.chkShowWhereWith.TabIndex = 29;
			this.chkShowWhereWith.Text = "Show Where/With";
			this.chkShowWhereWith.CheckStateChanged += new System.EventHandler(this.chkShowWhereWith_CheckStateChanged);
			// 
			// btnTestUpgrade
			// 
			this.btnTestUpgrade.Location = new System.Drawing.Point(40, 280);
			this.btnTestUpgrade.Name = "btnTestUpgrade";
			this.btnTestUpgrade.Size = new System.Drawing.Size(88, 23);
			this.btnTestUpgrade.TabIndex = 28;
			this.btnTestUpgrade.Text = "Test Upgrade()";
			this.btnTestUpgrade.Click += new System.EventHandler(this.btnTestUpgrade_Click);
			// 
			// btnUnescape
			// 
			this.btnUnescape.Location = new System.Drawing.Point(240, 152);
			this.btnUnescape.Name = "btnUnescape";
			this.btnUnescape.Size = new System.Drawing.Size(96, 23);
			this.btnUnescape.TabIndex = 23;
			this.btnUnescape.Text = "<- Unescape <-";
			this.btnUnescape.Click += new System.EventHandler(this.btnUnescape_Click);
			// 
			// btnEscape
			// 
			this.btnEscape.Location = new System.Drawing.Point(240, 128);
			this.btnEscape.Name = "btnEscape";
			this.btnEscape.Size = new System.Drawing.Size(96, 23);
			this.btnEscape.TabIndex = 22;
			this.btnEscape.Text = "-> Escape ->";
			this.btnEscape.Click += new System.EventHandler(this.btnEscape_Click);
			// 
			// txtEscapedFileName
			// 
			this.txtEscapedFileName.Location = new System.Drawing.Point(352, 144);
			this.txtEscapedFileName.Name = "txtEscapedFileName";
			this.txtEscapedFileName.Size = new System.Drawing.Size(176, 20);
			this.txtEscapedFileName.TabIndex = 21;
			this.txtEscapedFileName.Text = "";
			// 
			// txtRawFileName
			// 
			this.txtRawFileName.Location = new System.Drawing.Point(32, 144);
			this.txtRawFileName.Name = "txtRawFileName";
			this.txtRawFileName.Size = new System.Drawing.Size(184, 20);
			this.txtRawFileName.TabIndex = 20;
			this.txtRawFileName.Text = "";
			// 
			// btnRestoreFromXml
			// 
			this.btnRestoreFromXml.Location = new System.Drawing.Point(328, 64);
			this.btnRestoreFromXml.Name = "btnRestoreFromXml";
			this.btnRestoreFromXml.Size = new System.Drawing.Size(128, 23);
			this.btnRestoreFromXml.TabIndex = 19;
			this.btnRestoreFromXml.Text = "Restore From XML";
			this.btnRestoreFromXml.Click += new System.EventHandler(this.btnReadFromXML_Click);
			// 
			// btnBackupToXml
			// 
			this.btnBackupToXml.Location = new System.Drawing.Point(328, 32);
			this.btnBackupToXml.Name = "btnBackupToXml";
			this.btnBackupToXml.Size = new System.Drawing.Size(128, 23);
			this.btnBackupToXml.TabIndex = 18;
			this.btnBackupToXml.Text = "Backup to XML";
			this.btnBackupToXml.Click += new System.EventHandler(this.btnSaveToXML_Click);
			// 
			// button1
			// 
			this.button1.Location = new System.Drawing.Point(472, 96);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(112, 23);
			this.button1.TabIndex = 17;
			this.button1.Text = "Collapse minimode";
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// btnPingServer
			// 
			this.btnPingServer.Location = new System.Drawing.Point(472, 32);
			this.btnPingServer.Name = "btnPingServer";
			this.btnPingServer.TabIndex = 14;
			this.btnPingServer.Text = "Ping Server";
			this.btnPingServer.Click += new System.EventHandler(this.btnPingServer_Click);
			// 
			// txtFYI
			// 
			this.txtFYI.Location = new System.Drawing.Point(168, 88);
			this.txtFYI.Name = "txtFYI";
			this.txtFYI.TabIndex = 9;
			this.txtFYI.Text = "FYI";
			// 
			// txtWorkshare
			// 
			this.txtWorkshare.Location = new System.Drawing.Point(168, 56);
			this.txtWorkshare.Name = "txtWorkshare";
			this.txtWorkshare.TabIndex = 8;
			this.txtWorkshare.Text = "workshare";
			// 
			// btnSelectContacts
			// 
			this.btnSelectContacts.Location = new System.Drawing.Point(32, 56);
			this.btnSelectContacts.Name = "btnSelectContacts";
			this.btnSelectContacts.Size = new System.Drawing.Size(112, 23);
			this.btnSelectContacts.TabIndex = 7;
			this.btnSelectContacts.Text = "Select Contacts...";
			this.btnSelectContacts.Click += new System.EventHandler(this.btnSelectContacts_Click);
			// 
			// tabProperties
			// 
			this.tabProperties.Controls.Add(this.btnSaveLog);
			this.tabProperties.Controls.Add(this.panel1);
			this.tabProperties.Controls.Add(this.treeProperties);
			this.tabProperties.DockPadding.Bottom = 20;
			this.tabProperties.DockPadding.Left = 20;
			this.tabProperties.DockPadding.Right = 20;
			this.tabProperties.DockPadding.Top = 150;
			this.tabProperties.Location = new System.Drawing.Point(4, 58);
			this.tabProperties.Name = "tabProperties";
			this.tabProperties.Size = new System.Drawing.Size(824, 662);
			this.tabProperties.TabIndex = 9;
			this.tabProperties.Text = "Properties";
			// 
			// btnSaveLog
			// 
			this.btnSaveLog.Location = new System.Drawing.Point(600, 112);
			this.btnSaveLog.Name = "btnSaveLog";
			this.btnSaveLog.Size = new System.Drawing.Size(112, 23);
			this.btnSaveLog.TabIndex = 8;
			this.btnSaveLog.Text = "Save Log File As...";
			this.btnSaveLog.Click += new System.EventHandler(this.btnSaveLog_Click);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.txtPropertiesLog);
			this.panel1.Controls.Add(this.splitter1);
			this.panel1.Controls.Add(this.componentPropertiesGrid);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point(20, 150);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(784, 492);
			this.panel1.TabIndex = 7;
			// 
			// txtPropertiesLog
			// 
			this.txtPropertiesLog.Dock = System.Windows.Forms.DockStyle.Fill;
			this.txtPropertiesLog.Location = new System.Drawing.Point(291, 0);
			this.txtPropertiesLog.Multiline = true;
			this.txtPropertiesLog.Name = "txtPropertiesLog";
			this.txtPropertiesLog.Size = new System.Drawing.Size(493, 492);
			this.txtPropertiesLog.TabIndex = 8;
			// 
			// splitter1
			// 
			this.splitter1.Location = new System.Drawing.Point(288, 0);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(3, 492);
			this.splitter1.TabIndex = 7;
			this.splitter1.TabStop = false;
			// 
			// componentPropertiesGrid
			// 
			this.componentPropertiesGrid.CommandsVisibleIfAvailable = true;
			this.componentPropertiesGrid.Cursor = System.Windows.Forms.Cursors.HSplit;
			this.componentPropertiesGrid.Dock = System.Windows.Forms.DockStyle.Left;
			this.componentPropertiesGrid.HelpVisible = false;
			this.componentPropertiesGrid.LargeButtons = false;
			this.componentPropertiesGrid.LineColor = System.Drawing.SystemColors.ScrollBar;
			this.componentPropertiesGrid.Location = new System.Drawing.Point(0, 0);
			this.componentPropertiesGrid.Name = "componentPropertiesGrid";
			this.componentPropertiesGrid.Size = new System.Drawing.Size(288, 492);
			this.componentPropertiesGrid.TabIndex = 6;
			this.componentPropertiesGrid.Text = "PropertyGrid";
			this.componentPropertiesGrid.ToolbarVisible = false;
			this.componentPropertiesGrid.ViewBackColor = System.Drawing.SystemColors.Window;
			this.componentPropertiesGrid.ViewForeColor = System.Drawing.SystemColors.WindowText;
			this.componentPropertiesGrid.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.componentPropertiesGrid_PropertyValueChanged);
			this.componentPropertiesGrid.SelectedObjectsChanged += new System.EventHandler(this.componentPropertiesGrid_SelectedObjectsChanged);
			// 
			// treeProperties
			// 
			this.treeProperties.Location = new System.Drawing.Point(16, 16);
			this.treeProperties.Name = "treeProperties";
			this.treeProperties.Size = new System.Drawing.Size(288, 128);
			this.treeProperties.TabIndex = 3;
			this.treeProperties.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.treeProperties_AfterSelect);
			// 
			// tabActivityBases
			// 
			this.tabActivityBases.Controls.Add(this.activityBaseGrid);
			this.tabActivityBases.Location = new System.Drawing.Point(4, 58);
			this.tabActivityBases.Name = "tabActivityBases";
			this.tabActivityBases.Size = new System.Drawing.Size(824, 662);
			this.tabActivityBases.TabIndex = 19;
			this.tabActivityBases.Text = "Activity Bases";
			// 
			// activityBaseGrid
			// 
			this.activityBaseGrid.DataMember = "";
			this.activityBaseGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.activityBaseGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.activityBaseGrid.Location = new System.Drawing.Point(0, 0);
			this.activityBaseGrid.Name = "activityBaseGrid";
			this.activityBaseGrid.Size = new System.Drawing.Size(824, 662);
			this.activityBaseGrid.TabIndex = 1;
			// 
			// tabActivitiesShares
			// 
			this.tabActivitiesShares.Controls.Add(this.btnDeleteContactPart2);
			this.tabActivitiesShares.Controls.Add(this.label20);
			this.tabActivitiesShares.Controls.Add(this.lblX);
			this.tabActivitiesShares.Controls.Add(this.chkSetOwner);
			this.tabActivitiesShares.Controls.Add(this.txtShareInput2);
			this.tabActivitiesShares.Controls.Add(this.btnCopyRoles);
			this.tabActivitiesShares.Controls.Add(this.btnReshare);
			this.tabActivitiesShares.Controls.Add(this.shareChangesGrid);
			this.tabActivitiesShares.Controls.Add(this.btnDeleteContactPart1);
			this.tabActivitiesShares.Controls.Add(this.txtShareInput);
			this.tabActivitiesShares.Controls.Add(this.btnDeleteContactVersions);
			this.tabActivitiesShares.Controls.Add(this.activitiesSharesGrid);
			this.tabActivitiesShares.DockPadding.Top = 70;
			this.tabActivitiesShares.Location = new System.Drawing.Point(4, 58);
			this.tabActivitiesShares.Name = "tabActivitiesShares";
			this.tabActivitiesShares.Size = new System.Drawing.Size(824, 662);
			this.tabActivitiesShares.TabIndex = 1;
			this.tabActivitiesShares.Text = "Activities Shares";
			// 
			// btnDeleteContactPart2
			// 
			this.btnDeleteContactPart2.Location = new System.Drawing.Point(8, 40);
			this.btnDeleteContactPart2.Name = "btnDeleteContactPart2";
			this.btnDeleteContactPart2.Size = new System.Drawing.Size(176, 23);
			this.btnDeleteContactPart2.TabIndex = 12;
			this.btnDeleteContactPart2.Text = "Remove contact <x> Part 2";
			this.btnDeleteContactPart2.Click += new System.EventHandler(this.btnDeleteContactPart2_Click);
			// 
			// label20
			// 
			this.label20.Location = new System.Drawing.Point(568, 48);
			this.label20.Name = "label20";
			this.label20.Size = new System.Drawing.Size(16, 16);
			this.label20.TabIndex = 11;
			this.label20.Text = "Y";
			// 
			// lblX
			// 
			this.lblX.Location = new System.Drawing.Point(568, 24);
			this.lblX.Name = "lblX";
			this.lblX.Size = new System.Drawing.Size(16, 16);
			this.lblX.TabIndex = 10;
			this.lblX.Text = "X";
			// 
			// chkSetOwner
			// 
			this.chkSetOwner.Location = new System.Drawing.Point(432, 40);
			this.chkSetOwner.Name = "chkSetOwner";
			this.chkSetOwner.TabIndex = 9;
			this.chkSetOwner.Text = "Set as Owner";
			// 
			// txtShareInput2
			// 
			this.txtShareInput2.Location = new System.Drawing.Point(592, 40);
			this.txtShareInput2.Name = "txtShareInput2";
			this.txtShareInput2.Size = new System.Drawing.Size(176, 21);
			this.txtShareInput2.TabIndex = 8;
			// 
			// btnCopyRoles
			// 
			this.btnCopyRoles.Location = new System.Drawing.Point(240, 40);
			this.btnCopyRoles.Name = "btnCopyRoles";
			this.btnCopyRoles.Size = new System.Drawing.Size(168, 23);
			this.btnCopyRoles.TabIndex = 7;
			this.btnCopyRoles.Text = "Copy roles from <x> to <y>";
			this.btnCopyRoles.Click += new System.EventHandler(this.btnCopyRoles_Click);
			// 
			// btnReshare
			// 
			this.btnReshare.Location = new System.Drawing.Point(408, 16);
			this.btnReshare.Name = "btnReshare";
			this.btnReshare.Size = new System.Drawing.Size(136, 23);
			this.btnReshare.TabIndex = 6;
			this.btnReshare.Text = "Share with <x>";
			this.btnReshare.Click += new System.EventHandler(this.btnShareOnVisibleActivities);
			// 
			// shareChangesGrid
			// 
			this.shareChangesGrid.DataMember = "";
			this.shareChangesGrid.Dock = System.Windows.Forms.DockStyle.Top;
			this.shareChangesGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.shareChangesGrid.Location = new System.Drawing.Point(0, 440);
			this.shareChangesGrid.Name = "shareChangesGrid";
			this.shareChangesGrid.Size = new System.Drawing.Size(824, 324);
			this.shareChangesGrid.TabIndex = 5;
			// 
			// btnDeleteContactPart1
			// 
			this.btnDeleteContactPart1.Location = new System.Drawing.Point(8, 16);
			this.btnDeleteContactPart1.Name = "btnDeleteContactPart1";
			this.btnDeleteContactPart1.Size = new System.Drawing.Size(176, 23);
			this.btnDeleteContactPart1.TabIndex = 4;
			this.btnDeleteContactPart1.Text = "Remove contact <x> Part 1";
			this.btnDeleteContactPart1.Click += new System.EventHandler(this.btnDeleteContact_Click);
			// 
			// txtShareInput
			// 
			this.txtShareInput.Location = new System.Drawing.Point(592, 16);
			this.txtShareInput.Name = "txtShareInput";
			this.txtShareInput.Size = new System.Drawing.Size(176, 21);
			this.txtShareInput.TabIndex = 3;
			// 
			// btnDeleteContactVersions
			// 
			this.btnDeleteContactVersions.Location = new System.Drawing.Point(240, 16);
			this.btnDeleteContactVersions.Name = "btnDeleteContactVersions";
			this.btnDeleteContactVersions.Size = new System.Drawing.Size(160, 23);
			this.btnDeleteContactVersions.TabIndex = 2;
			this.btnDeleteContactVersions.Text = "Drop <x> on activities";
			this.btnDeleteContactVersions.Click += new System.EventHandler(this.btnDeleteContactVersions_Click);
			// 
			// activitiesSharesGrid
			// 
			this.activitiesSharesGrid.DataMember = "";
			this.activitiesSharesGrid.Dock = System.Windows.Forms.DockStyle.Top;
			this.activitiesSharesGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.activitiesSharesGrid.Location = new System.Drawing.Point(0, 70);
			this.activitiesSharesGrid.Name = "activitiesSharesGrid";
			this.activitiesSharesGrid.Size = new System.Drawing.Size(824, 370);
			this.activitiesSharesGrid.TabIndex = 1;
			// 
			// tabActivities
			// 
			this.tabActivities.Controls.Add(this.ultraButton1);
			this.tabActivities.Controls.Add(this.btnAcceptShareReqs);
			this.tabActivities.Controls.Add(this.btnDeleteUnsharedTentatives);
			this.tabActivities.Controls.Add(this.btnForeignActivityOrphans);
			this.tabActivities.Controls.Add(this.chkActivitiesListDebugMode);
			this.tabActivities.Controls.Add(this.btnRecalculateTreeOrder);
			this.tabActivities.Controls.Add(this.activitiesGrid);
			this.tabActivities.Location = new System.Drawing.Point(4, 58);
			this.tabActivities.Name = "tabActivities";
			this.tabActivities.Size = new System.Drawing.Size(824, 662);
			this.tabActivities.TabIndex = 7;
			this.tabActivities.Text = "Activities";
			// 
			// ultraButton1
			// 
			this.ultraButton1.Location = new System.Drawing.Point(568, 40);
			this.ultraButton1.Name = "ultraButton1";
			this.ultraButton1.Size = new System.Drawing.Size(184, 23);
			this.ultraButton1.TabIndex = 31;
			this.ultraButton1.Text = "Unshare selected activity below";
			this.ultraButton1.Click += new System.EventHandler(this.ultraButton1_Click);
			// 
			// btnAcceptShareReqs
			// 
			this.btnAcceptShareReqs.Location = new System.Drawing.Point(344, 40);
			this.btnAcceptShareReqs.Name = "btnAcceptShareReqs";
			this.btnAcceptShareReqs.Size = new System.Drawing.Size(160, 23);
			this.btnAcceptShareReqs.TabIndex = 29;
			this.btnAcceptShareReqs.Text = "Accept all share requests";
			this.btnAcceptShareReqs.Click += new System.EventHandler(this.btnAcceptShareReqs_Click);
			// 
			// btnDeleteUnsharedTentatives
			// 
			this.btnDeleteUnsharedTentatives.Location = new System.Drawing.Point(168, 40);
			this.btnDeleteUnsharedTentatives.Name = "btnDeleteUnsharedTentatives";
			this.btnDeleteUnsharedTentatives.Size = new System.Drawing.Size(160, 23);
			this.btnDeleteUnsharedTentatives.TabIndex = 28;
			this.btnDeleteUnsharedTentatives.Text = "Delete Unshared Tentatives";
			this.btnDeleteUnsharedTentatives.Click += new System.EventHandler(this.btnDeleteUnsharedTentatives_Click);
			// 
			// btnForeignActivityOrphans
			// 
			this.btnForeignActivityOrphans.Location = new System.Drawing.Point(168, 8);
			this.btnForeignActivityOrphans.Name = "btnForeignActivityOrphans";
			this.btnForeignActivityOrphans.Size = new System.Drawing.Size(128, 23);
			this.btnForeignActivityOrphans.TabIndex = 27;
			this.btnForeignActivityOrphans.Text = "Find Foreign Orphans";
			this.btnForeignActivityOrphans.Click += new System.EventHandler(this.btnForeignActivityOrphans_Click);
			// 
			// chkActivitiesListDebugMode
			// 
			this.chkActivitiesListDebugMode.Location = new System.Drawing.Point(16, 8);
			this.chkActivitiesListDebugMode.Name = "chkActivitiesListDebugMode";
			this.chkActivitiesListDebugMode.Size = new System.Drawing.Size(144, 24);
			this.chkActivitiesListDebugMode.TabIndex = 26;
			this.chkActivitiesListDebugMode.Text = "Show internal columns";
			this.chkActivitiesListDebugMode.CheckedChanged += new System.EventHandler(this.chkActivitiesListDebugMode_CheckedChanged);
			// 
			// btnRecalculateTreeOrder
			// 
			this.btnRecalculateTreeOrder.Location = new System.Drawing.Point(16, 40);
			this.btnRecalculateTreeOrder.Name = "btnRecalculateTreeOrder";
			this.btnRecalculateTreeOrder.Size = new System.Drawing.Size(136, 23);
			this.btnRecalculateTreeOrder.TabIndex = 1;
			this.btnRecalculateTreeOrder.Text = "Recalculate TreeOrder";
			this.btnRecalculateTreeOrder.Click += new System.EventHandler(this.btnRecalculateTreeOrder_Click);
			// 
			// activitiesGrid
			// 
			this.activitiesGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.activitiesGrid.DataMember = "";
			this.activitiesGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.activitiesGrid.Location = new System.Drawing.Point(0, 72);
			this.activitiesGrid.Name = "activitiesGrid";
			this.activitiesGrid.Size = new System.Drawing.Size(824, 584);
			this.activitiesGrid.TabIndex = 0;
			// 
			// tabActivityRelations
			// 
			this.tabActivityRelations.Controls.Add(this.btnCheckRelationAnomalies);
			this.tabActivityRelations.Controls.Add(this.btnActivityRelationsOrphans);
			this.tabActivityRelations.Controls.Add(this.activitiesRelationsGrid);
			this.tabActivityRelations.Location = new System.Drawing.Point(4, 58);
			this.tabActivityRelations.Name = "tabActivityRelations";
			this.tabActivityRelations.Size = new System.Drawing.Size(824, 662);
			this.tabActivityRelations.TabIndex = 8;
			this.tabActivityRelations.Text = "ActivityRelations";
			// 
			// btnCheckRelationAnomalies
			// 
			this.btnCheckRelationAnomalies.Location = new System.Drawing.Point(128, 16);
			this.btnCheckRelationAnomalies.Name = "btnCheckRelationAnomalies";
			this.btnCheckRelationAnomalies.Size = new System.Drawing.Size(192, 23);
			this.btnCheckRelationAnomalies.TabIndex = 5;
			this.btnCheckRelationAnomalies.Text = "Check Relation Anomalies";
			this.btnCheckRelationAnomalies.Click += new System.EventHandler(this.btnCheckRelationAnomalies_Click);
			// 
			// btnActivityRelationsOrphans
			// 
			this.btnActivityRelationsOrphans.Location = new System.Drawing.Point(16, 16);
			this.btnActivityRelationsOrphans.Name = "btnActivityRelationsOrphans";
			this.btnActivityRelationsOrphans.Size = new System.Drawing.Size(88, 23);
			this.btnActivityRelationsOrphans.TabIndex = 4;
			this.btnActivityRelationsOrphans.Text = "Find Orphans";
			this.btnActivityRelationsOrphans.Click += new System.EventHandler(this.btnActivityRelationsOrphans_Click);
			// 
			// activitiesRelationsGrid
			// 
			this.activitiesRelationsGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.activitiesRelationsGrid.DataMember = "";
			this.activitiesRelationsGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.activitiesRelationsGrid.Location = new System.Drawing.Point(8, 48);
			this.activitiesRelationsGrid.Name = "activitiesRelationsGrid";
			this.activitiesRelationsGrid.Size = new System.Drawing.Size(808, 605);
			this.activitiesRelationsGrid.TabIndex = 3;
			// 
			// tabActivitiesNotes
			// 
			this.tabActivitiesNotes.Controls.Add(this.activitiesNotesGrid);
			this.tabActivitiesNotes.Location = new System.Drawing.Point(4, 58);
			this.tabActivitiesNotes.Name = "tabActivitiesNotes";
			this.tabActivitiesNotes.Size = new System.Drawing.Size(824, 662);
			this.tabActivitiesNotes.TabIndex = 0;
			this.tabActivitiesNotes.Text = "Activities Notes";
			// 
			// tabContacts
			// 
			this.tabContacts.Controls.Add(this.contactsGrid);
			this.tabContacts.Location = new System.Drawing.Point(4, 58);
			this.tabContacts.Name = "tabContacts";
			this.tabContacts.Size = new System.Drawing.Size(824, 662);
			this.tabContacts.TabIndex = 15;
			this.tabContacts.Text = "Contacts";
			// 
			// contactsGrid
			// 
			this.contactsGrid.DataMember = "";
			this.contactsGrid.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.contactsGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.contactsGrid.Location = new System.Drawing.Point(0, 78);
			this.contactsGrid.Name = "contactsGrid";
			this.contactsGrid.Size = new System.Drawing.Size(824, 584);
			this.contactsGrid.TabIndex = 0;
			// 
			// tabEmailAddresses
			// 
			this.tabEmailAddresses.Controls.Add(this.emailAdrsGrid);
			this.tabEmailAddresses.Location = new System.Drawing.Point(4, 58);
			this.tabEmailAddresses.Name = "tabEmailAddresses";
			this.tabEmailAddresses.Size = new System.Drawing.Size(824, 662);
			this.tabEmailAddresses.TabIndex = 26;
			this.tabEmailAddresses.Text = "Email Addresses";
			// 
			// emailAdrsGrid
			// 
			this.emailAdrsGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.emailAdrsGrid.DataMember = "";
			this.emailAdrsGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.emailAdrsGrid.Location = new System.Drawing.Point(0, 36);
			this.emailAdrsGrid.Name = "emailAdrsGrid";
			this.emailAdrsGrid.Size = new System.Drawing.Size(828, 627);
			this.emailAdrsGrid.TabIndex = 0;
			// 
			// tabNotesShares
			// 
			this.tabNotesShares.Controls.Add(this.notesSharesGrid);
			this.tabNotesShares.Location = new System.Drawing.Point(4, 58);
			this.tabNotesShares.Name = "tabNotesShares";
			this.tabNotesShares.Size = new System.Drawing.Size(824, 662);
			this.tabNotesShares.TabIndex = 2;
			this.tabNotesShares.Text = "Notes Shares";
			// 
			// notesSharesGrid
			// 
			this.notesSharesGrid.DataMember = "";
			this.notesSharesGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.notesSharesGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.notesSharesGrid.Location = new System.Drawing.Point(0, 0);
			this.notesSharesGrid.Name = "notesSharesGrid";
			this.notesSharesGrid.Size = new System.Drawing.Size(824, 662);
			this.notesSharesGrid.TabIndex = 1;
			// 
			// tabSyncs
			// 
			this.tabSyncs.Controls.Add(this.syncsGrid);
			this.tabSyncs.Location = new System.Drawing.Point(4, 58);
			this.tabSyncs.Name = "tabSyncs";
			this.tabSyncs.Size = new System.Drawing.Size(824, 662);
			this.tabSyncs.TabIndex = 18;
			this.tabSyncs.Text = "Syncs";
			// 
			// syncsGrid
			// 
			this.syncsGrid.DataMember = "";
			this.syncsGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.syncsGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.syncsGrid.Location = new System.Drawing.Point(0, 0);
			this.syncsGrid.Name = "syncsGrid";
			this.syncsGrid.Size = new System.Drawing.Size(824, 662);
			this.syncsGrid.TabIndex = 1;
			// 
			// tabServer
			// 
			this.tabServer.Controls.Add(this.gridComms);
			this.tabServer.Location = new System.Drawing.Point(4, 58);
			this.tabServer.Name = "tabServer";
			this.tabServer.Size = new System.Drawing.Size(824, 662);
			this.tabServer.TabIndex = 6;
			this.tabServer.Text = "Server";
			// 
			// gridComms
			// 
			appearance2.BackColor = System.Drawing.SystemColors.Window;
			appearance2.BorderColor = System.Drawing.SystemColors.InactiveCaption;
			this.gridComms.DisplayLayout.Appearance = appearance2;
			this.gridComms.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
			this.gridComms.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
			appearance3.BackColor = System.Drawing.SystemColors.ActiveBorder;
			appearance3.BackColor2 = System.Drawing.SystemColors.ControlDark;
			appearance3.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			appearance3.BorderColor = System.Drawing.SystemColors.Window;
			this.gridComms.DisplayLayout.GroupByBox.Appearance = appearance3;
			appearance4.ForeColor = System.Drawing.SystemColors.GrayText;
			this.gridComms.DisplayLayout.GroupByBox.BandLabelAppearance = appearance4;
			this.gridComms.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
			appearance5.BackColor = System.Drawing.SystemColors.ControlLightLight;
			appearance5.BackColor2 = System.Drawing.SystemColors.Control;
			appearance5.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
			appearance5.ForeColor = System.Drawing.SystemColors.GrayText;
			this.gridComms.DisplayLayout.GroupByBox.PromptAppearance = appearance5;
			this.gridComms.DisplayLayout.MaxColScrollRegions = 1;
			this.gridComms.DisplayLayout.MaxRowScrollRegions = 1;
			appearance6.BackColor = System.Drawing.SystemColors.Window;
			appearance6.ForeColor = System.Drawing.SystemColors.ControlText;
			this.gridComms.DisplayLayout.Override.ActiveCellAppearance = appearance6;
			appearance7.BackColor = System.Drawing.SystemColors.Highlight;
			appearance7.ForeColor = System.Drawing.SystemColors.HighlightText;
			this.gridComms.DisplayLayout.Override.ActiveRowAppearance = appearance7;
			this.gridComms.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
			this.gridComms.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
			this.gridComms.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
			appearance8.BackColor = System.Drawing.SystemColors.Window;
			this.gridComms.DisplayLayout.Override.CardAreaAppearance = appearance8;
			appearance9.BorderColor = System.Drawing.Color.Silver;
			appearance9.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
			this.gridComms.DisplayLayout.Override.CellAppearance = appearance9;
			this.gridComms.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
			this.gridComms.DisplayLayout.Override.CellPadding = 0;
			this.gridComms.DisplayLayout.Override.FilterClearButtonLocation = Infragistics.Win.UltraWinGrid.FilterClearButtonLocation.RowAndCell;
			this.gridComms.DisplayLayout.Override.FilterEvaluationTrigger = Infragistics.Win.UltraWinGrid.FilterEvaluationTrigger.OnCellValueChange;
			this.gridComms.DisplayLayout.Override.FilterUIType = Infragistics.Win.UltraWinGrid.FilterUIType.FilterRow;
			appearance10.BackColor = System.Drawing.SystemColors.Control;
			appearance10.BackColor2 = System.Drawing.SystemColors.ControlDark;
			appearance10.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
			appearance10.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
			appearance10.BorderColor = System.Drawing.SystemColors.Window;
			this.gridComms.DisplayLayout.Override.GroupByRowAppearance = appearance10;
			appearance11.TextHAlignAsString = "Left";
			this.gridComms.DisplayLayout.Override.HeaderAppearance = appearance11;
			this.gridComms.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
			this.gridComms.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
			appearance12.BackColor = System.Drawing.SystemColors.Window;
			appearance12.BorderColor = System.Drawing.Color.Silver;
			this.gridComms.DisplayLayout.Override.RowAppearance = appearance12;
			this.gridComms.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
			appearance13.BackColor = System.Drawing.SystemColors.ControlLight;
			this.gridComms.DisplayLayout.Override.TemplateAddRowAppearance = appearance13;
			this.gridComms.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
			this.gridComms.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
			this.gridComms.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
			this.gridComms.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gridComms.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.gridComms.Location = new System.Drawing.Point(0, 0);
			this.gridComms.Name = "gridComms";
			this.gridComms.Size = new System.Drawing.Size(824, 662);
			this.gridComms.TabIndex = 0;
			this.gridComms.Text = "ultraGrid1";
			// 
			// tabGenerator
			// 
			this.tabGenerator.Controls.Add(this.txtContactAlias);
			this.tabGenerator.Controls.Add(this.btnCalculateTime);
			this.tabGenerator.Controls.Add(this.ZZZZtext);
			this.tabGenerator.Controls.Add(this.btnGenericTest);
			this.tabGenerator.Controls.Add(this.syncContacts);
			this.tabGenerator.Controls.Add(this.lblNumItems);
			this.tabGenerator.Controls.Add(this.comboItemsType);
			this.tabGenerator.Controls.Add(this.label1);
			this.tabGenerator.Controls.Add(this.btnCreateItems);
			this.tabGenerator.Controls.Add(this.txtNumItems);
			this.tabGenerator.Location = new System.Drawing.Point(4, 58);
			this.tabGenerator.Name = "tabGenerator";
			this.tabGenerator.Size = new System.Drawing.Size(824, 662);
			this.tabGenerator.TabIndex = 3;
			this.tabGenerator.Text = "Generator";
			// 
			// txtContactAlias
			// 
			this.txtContactAlias.Location = new System.Drawing.Point(552, 232);
			this.txtContactAlias.Name = "txtContactAlias";
			this.txtContactAlias.Size = new System.Drawing.Size(160, 21);
			this.txtContactAlias.TabIndex = 17;
			// 
			// btnCalculateTime
			// 
			this.btnCalculateTime.Location = new System.Drawing.Point(336, 128);
			this.btnCalculateTime.Name = "btnCalculateTime";
			this.btnCalculateTime.Size = new System.Drawing.Size(144, 23);
			this.btnCalculateTime.TabIndex = 16;
			this.btnCalculateTime.Text = "Calculate Time";
			this.btnCalculateTime.Click += new System.EventHandler(this.ultraButton2_Click);
			// 
			// ZZZZtext
			// 
			this.ZZZZtext.Location = new System.Drawing.Point(552, 200);
			this.ZZZZtext.Name = "ZZZZtext";
			this.ZZZZtext.Size = new System.Drawing.Size(160, 21);
			this.ZZZZtext.TabIndex = 15;
			// 
			// btnGenericTest
			// 
			this.btnGenericTest.Location = new System.Drawing.Point(552, 128);
			this.btnGenericTest.Name = "btnGenericTest";
			this.btnGenericTest.Size = new System.Drawing.Size(144, 23);
			this.btnGenericTest.TabIndex = 14;
			this.btnGenericTest.Text = "The Generic button";
			this.btnGenericTest.Click += new System.EventHandler(this.btnTestZZZZ_Click);
			// 
			// syncContacts
			// 
			this.syncContacts.Location = new System.Drawing.Point(552, 88);
			this.syncContacts.Name = "syncContacts";
			this.syncContacts.Size = new System.Drawing.Size(144, 23);
			this.syncContacts.TabIndex = 13;
			this.syncContacts.Text = "Sync Contacts w/Outlook";
			this.syncContacts.Click += new System.EventHandler(this.syncContacts_Click);
			// 
			// tabLogging
			// 
			this.tabLogging.Controls.Add(this.lblTempFilename);
			this.tabLogging.Controls.Add(this.btnShowDataSet);
			this.tabLogging.Location = new System.Drawing.Point(4, 58);
			this.tabLogging.Name = "tabLogging";
			this.tabLogging.Size = new System.Drawing.Size(824, 662);
			this.tabLogging.TabIndex = 5;
			this.tabLogging.Text = "Logging";
			// 
			// lblTempFilename
			// 
			this.lblTempFilename.Location = new System.Drawing.Point(160, 43);
			this.lblTempFilename.Name = "lblTempFilename";
			this.lblTempFilename.Size = new System.Drawing.Size(472, 16);
			this.lblTempFilename.TabIndex = 1;
			this.lblTempFilename.Text = "<filename>";
			this.lblTempFilename.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btnShowDataSet
			// 
			this.btnShowDataSet.Location = new System.Drawing.Point(40, 40);
			this.btnShowDataSet.Name = "btnShowDataSet";
			this.btnShowDataSet.Size = new System.Drawing.Size(104, 23);
			this.btnShowDataSet.TabIndex = 0;
			this.btnShowDataSet.Text = "Show DataSet";
			this.btnShowDataSet.Click += new System.EventHandler(this.btnShowDataSet_Click);
			// 
			// tabAppLog
			// 
			this.tabAppLog.Controls.Add(this.btnProcessNotifications);
			this.tabAppLog.Controls.Add(this.txtAppLogLoaded);
			this.tabAppLog.Controls.Add(this.btnAppLogLoad);
			this.tabAppLog.Controls.Add(this.label2);
			this.tabAppLog.Controls.Add(this.txtAppLogWhere);
			this.tabAppLog.Controls.Add(this.appLogFieldEntriesGrid);
			this.tabAppLog.Controls.Add(this.appLogEntriesGrid);
			this.tabAppLog.Location = new System.Drawing.Point(4, 58);
			this.tabAppLog.Name = "tabAppLog";
			this.tabAppLog.Size = new System.Drawing.Size(824, 662);
			this.tabAppLog.TabIndex = 10;
			this.tabAppLog.Text = "AppLog";
			// 
			// btnProcessNotifications
			// 
			this.btnProcessNotifications.Location = new System.Drawing.Point(752, 376);
			this.btnProcessNotifications.Name = "btnProcessNotifications";
			this.btnProcessNotifications.Size = new System.Drawing.Size(48, 23);
			this.btnProcessNotifications.TabIndex = 6;
			this.btnProcessNotifications.Text = "Proc";
			// 
			// txtAppLogLoaded
			// 
			this.txtAppLogLoaded.Location = new System.Drawing.Point(688, 376);
			this.txtAppLogLoaded.Name = "txtAppLogLoaded";
			this.txtAppLogLoaded.ReadOnly = true;
			this.txtAppLogLoaded.Size = new System.Drawing.Size(56, 20);
			this.txtAppLogLoaded.TabIndex = 5;
			this.txtAppLogLoaded.Text = "";
			// 
			// btnAppLogLoad
			// 
			this.btnAppLogLoad.Location = new System.Drawing.Point(632, 376);
			this.btnAppLogLoad.Name = "btnAppLogLoad";
			this.btnAppLogLoad.Size = new System.Drawing.Size(48, 23);
			this.btnAppLogLoad.TabIndex = 4;
			this.btnAppLogLoad.Text = "Load";
			this.btnAppLogLoad.Click += new System.EventHandler(this.btnAppLogLoad_Click);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 378);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(48, 16);
			this.label2.TabIndex = 3;
			this.label2.Text = "WHERE:";
			// 
			// txtAppLogWhere
			// 
			this.txtAppLogWhere.Location = new System.Drawing.Point(56, 376);
			this.txtAppLogWhere.Name = "txtAppLogWhere";
			this.txtAppLogWhere.Size = new System.Drawing.Size(568, 20);
			this.txtAppLogWhere.TabIndex = 2;
			this.txtAppLogWhere.Text = "";
			// 
			// appLogFieldEntriesGrid
			// 
			this.appLogFieldEntriesGrid.CaptionText = "AppLogFieldEntries";
			this.appLogFieldEntriesGrid.DataMember = "";
			this.appLogFieldEntriesGrid.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.appLogFieldEntriesGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.appLogFieldEntriesGrid.Location = new System.Drawing.Point(0, 430);
			this.appLogFieldEntriesGrid.Name = "appLogFieldEntriesGrid";
			this.appLogFieldEntriesGrid.Size = new System.Drawing.Size(824, 232);
			this.appLogFieldEntriesGrid.TabIndex = 1;
			// 
			// appLogEntriesGrid
			// 
			this.appLogEntriesGrid.CaptionText = "AppLogEntries";
			this.appLogEntriesGrid.DataMember = "";
			this.appLogEntriesGrid.Dock = System.Windows.Forms.DockStyle.Top;
			this.appLogEntriesGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.appLogEntriesGrid.Location = new System.Drawing.Point(0, 0);
			this.appLogEntriesGrid.Name = "appLogEntriesGrid";
			this.appLogEntriesGrid.Size = new System.Drawing.Size(824, 368);
			this.appLogEntriesGrid.TabIndex = 0;
			// 
			// tabSettings
			// 
			this.tabSettings.Controls.Add(this.settingsGrid);
			this.tabSettings.Location = new System.Drawing.Point(4, 58);
			this.tabSettings.Name = "tabSettings";
			this.tabSettings.Size = new System.Drawing.Size(824, 662);
			this.tabSettings.TabIndex = 14;
			this.tabSettings.Text = "Settings";
			// 
			// settingsGrid
			// 
			this.settingsGrid.DataMember = "";
			this.settingsGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.settingsGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.settingsGrid.Location = new System.Drawing.Point(0, 0);
			this.settingsGrid.Name = "settingsGrid";
			this.settingsGrid.Size = new System.Drawing.Size(824, 662);
			this.settingsGrid.TabIndex = 0;
			// 
			// tabFilterLists
			// 
			this.tabFilterLists.Controls.Add(this.filterListsGrid);
			this.tabFilterLists.Location = new System.Drawing.Point(4, 58);
			this.tabFilterLists.Name = "tabFilterLists";
			this.tabFilterLists.Size = new System.Drawing.Size(824, 662);
			this.tabFilterLists.TabIndex = 20;
			this.tabFilterLists.Text = "Filter Lists";
			// 
			// filterListsGrid
			// 
			this.filterListsGrid.DataMember = "";
			this.filterListsGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.filterListsGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.filterListsGrid.Location = new System.Drawing.Point(0, 0);
			this.filterListsGrid.Name = "filterListsGrid";
			this.filterListsGrid.Size = new System.Drawing.Size(824, 662);
			this.filterListsGrid.TabIndex = 0;
			// 
			// tabAds
			// 
			this.tabAds.Controls.Add(this.numAdsFormattedWidth);
			this.tabAds.Controls.Add(this.label19);
			this.tabAds.Controls.Add(this.numAdsFormattedLines);
			this.tabAds.Controls.Add(this.label18);
			this.tabAds.Controls.Add(this.btnSaveAdsSettingsToFile);
			this.tabAds.Controls.Add(this.btnGetAdsSettingsFromFile);
			this.tabAds.Controls.Add(this.txtAdsKeywordRegex);
			this.tabAds.Controls.Add(this.label17);
			this.tabAds.Controls.Add(this.txtAdsExplanation);
			this.tabAds.Controls.Add(this.label16);
			this.tabAds.Controls.Add(this.chkAdsShowOffline);
			this.tabAds.Controls.Add(this.label15);
			this.tabAds.Controls.Add(this.txtAdsFormat);
			this.tabAds.Controls.Add(this.cmbAdsBackColor);
			this.tabAds.Controls.Add(this.label14);
			this.tabAds.Controls.Add(this.cmbAdsPosition);
			this.tabAds.Controls.Add(this.label13);
			this.tabAds.Controls.Add(this.btnSetAllAdsSettings);
			this.tabAds.Controls.Add(this.btnGetAllAdsSettings);
			this.tabAds.Controls.Add(this.chkAdsCollapsible);
			this.tabAds.Controls.Add(this.txtAdsGetResponseRegex);
			this.tabAds.Controls.Add(this.label12);
			this.tabAds.Controls.Add(this.txtAdsGetResponseBaseHref);
			this.tabAds.Controls.Add(this.label11);
			this.tabAds.Controls.Add(this.txtAdsImpressionsExpirationExpression);
			this.tabAds.Controls.Add(this.label10);
			this.tabAds.Controls.Add(this.numAdsHoursBeforeExpiration);
			this.tabAds.Controls.Add(this.label9);
			this.tabAds.Controls.Add(this.numAdsGetRequestTimeout);
			this.tabAds.Controls.Add(this.label8);
			this.tabAds.Controls.Add(this.numAdsGetRequestUrlMaxNumKeywords);
			this.tabAds.Controls.Add(this.label7);
			this.tabAds.Controls.Add(this.txtAdsGetRequestUrlKeywordSeparator);
			this.tabAds.Controls.Add(this.label6);
			this.tabAds.Controls.Add(this.txtAdsGetRequestUrlKeywordFragment);
			this.tabAds.Controls.Add(this.label5);
			this.tabAds.Controls.Add(this.label4);
			this.tabAds.Controls.Add(this.label3);
			this.tabAds.Controls.Add(this.txtAdsGetRequestUrl);
			this.tabAds.Controls.Add(this.txtAdsProviderId);
			this.tabAds.Controls.Add(this.adsGrid);
			this.tabAds.Location = new System.Drawing.Point(4, 58);
			this.tabAds.Name = "tabAds";
			this.tabAds.Size = new System.Drawing.Size(824, 662);
			this.tabAds.TabIndex = 22;
			this.tabAds.Text = "Ads";
			// 
			// numAdsFormattedWidth
			// 
			this.numAdsFormattedWidth.Location = new System.Drawing.Point(728, 128);
			this.numAdsFormattedWidth.Maximum = new System.Decimal(new int[] {
																				1000,
																				0,
																				0,
																				0});
			this.numAdsFormattedWidth.Name = "numAdsFormattedWidth";
			this.numAdsFormattedWidth.Size = new System.Drawing.Size(56, 20);
			this.numAdsFormattedWidth.TabIndex = 41;
			this.numAdsFormattedWidth.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.numAdsFormattedWidth.UpDownAlign = System.Windows.Forms.LeftRightAlignment.Left;
			this.numAdsFormattedWidth.Value = new System.Decimal(new int[] {
																			  180,
																			  0,
																			  0,
																			  0});
			// 
			// label19
			// 
			this.label19.Location = new System.Drawing.Point(624, 130);
			this.label19.Name = "label19";
			this.label19.Size = new System.Drawing.Size(112, 16);
			this.label19.TabIndex = 40;
			this.label19.Text = "AdsFormattedWidth:";
			// 
			// numAdsFormattedLines
			// 
			this.numAdsFormattedLines.Location = new System.Drawing.Point(568, 128);
			this.numAdsFormattedLines.Minimum = new System.Decimal(new int[] {
																				1,
																				0,
																				0,
																				0});
			this.numAdsFormattedLines.Name = "numAdsFormattedLines";
			this.numAdsFormattedLines.Size = new System.Drawing.Size(40, 20);
			this.numAdsFormattedLines.TabIndex = 39;
			this.numAdsFormattedLines.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.numAdsFormattedLines.UpDownAlign = System.Windows.Forms.LeftRightAlignment.Left;
			this.numAdsFormattedLines.Value = new System.Decimal(new int[] {
																			  3,
																			  0,
																			  0,
																			  0});
			// 
			// label18
			// 
			this.label18.Location = new System.Drawing.Point(464, 130);
			this.label18.Name = "label18";
			this.label18.Size = new System.Drawing.Size(112, 16);
			this.label18.TabIndex = 38;
			this.label18.Text = "AdsFormattedLines:";
			// 
			// btnSaveAdsSettingsToFile
			// 
			this.btnSaveAdsSettingsToFile.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnSaveAdsSettingsToFile.Location = new System.Drawing.Point(616, 7);
			this.btnSaveAdsSettingsToFile.Name = "btnSaveAdsSettingsToFile";
			this.btnSaveAdsSettingsToFile.Size = new System.Drawing.Size(88, 23);
			this.btnSaveAdsSettingsToFile.TabIndex = 37;
			this.btnSaveAdsSettingsToFile.Text = "Save To File...";
			this.btnSaveAdsSettingsToFile.Click += new System.EventHandler(this.btnSaveAdsSettingsToFile_Click);
			// 
			// btnGetAdsSettingsFromFile
			// 
			this.btnGetAdsSettingsFromFile.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnGetAdsSettingsFromFile.Location = new System.Drawing.Point(512, 7);
			this.btnGetAdsSettingsFromFile.Name = "btnGetAdsSettingsFromFile";
			this.btnGetAdsSettingsFromFile.Size = new System.Drawing.Size(96, 23);
			this.btnGetAdsSettingsFromFile.TabIndex = 36;
			this.btnGetAdsSettingsFromFile.Text = "Get From File...";
			this.btnGetAdsSettingsFromFile.Click += new System.EventHandler(this.btnGetAdsSettingsFromFile_Click);
			// 
			// txtAdsKeywordRegex
			// 
			this.txtAdsKeywordRegex.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.txtAdsKeywordRegex.Location = new System.Drawing.Point(136, 152);
			this.txtAdsKeywordRegex.Multiline = true;
			this.txtAdsKeywordRegex.Name = "txtAdsKeywordRegex";
			this.txtAdsKeywordRegex.Size = new System.Drawing.Size(152, 20);
			this.txtAdsKeywordRegex.TabIndex = 34;
			this.txtAdsKeywordRegex.Text = "";
			// 
			// label17
			// 
			this.label17.Location = new System.Drawing.Point(8, 152);
			this.label17.Name = "label17";
			this.label17.Size = new System.Drawing.Size(136, 16);
			this.label17.TabIndex = 35;
			this.label17.Text = "AdsKeywordRegex:";
			// 
			// txtAdsExplanation
			// 
			this.txtAdsExplanation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.txtAdsExplanation.Location = new System.Drawing.Point(136, 220);
			this.txtAdsExplanation.Multiline = true;
			this.txtAdsExplanation.Name = "txtAdsExplanation";
			this.txtAdsExplanation.Size = new System.Drawing.Size(672, 40);
			this.txtAdsExplanation.TabIndex = 32;
			this.txtAdsExplanation.Text = "";
			// 
			// label16
			// 
			this.label16.Location = new System.Drawing.Point(8, 220);
			this.label16.Name = "label16";
			this.label16.Size = new System.Drawing.Size(136, 16);
			this.label16.TabIndex = 33;
			this.label16.Text = "AdsExplanation";
			// 
			// chkAdsShowOffline
			// 
			this.chkAdsShowOffline.Location = new System.Drawing.Point(416, 6);
			this.chkAdsShowOffline.Name = "chkAdsShowOffline";
			this.chkAdsShowOffline.TabIndex = 31;
			this.chkAdsShowOffline.Text = "AdsShowOffline";
			// 
			// label15
			// 
			this.label15.Location = new System.Drawing.Point(8, 104);
			this.label15.Name = "label15";
			this.label15.Size = new System.Drawing.Size(104, 16);
			this.label15.TabIndex = 30;
			this.label15.Text = "AdsFormat:";
			// 
			// txtAdsFormat
			// 
			this.txtAdsFormat.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.txtAdsFormat.Location = new System.Drawing.Point(136, 104);
			this.txtAdsFormat.Name = "txtAdsFormat";
			this.txtAdsFormat.Size = new System.Drawing.Size(672, 20);
			this.txtAdsFormat.TabIndex = 29;
			this.txtAdsFormat.Text = "";
			// 
			// cmbAdsBackColor
			// 
			this.cmbAdsBackColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbAdsBackColor.Items.AddRange(new object[] {
																 "Details",
																 "Dashboard"});
			this.cmbAdsBackColor.Location = new System.Drawing.Point(672, 80);
			this.cmbAdsBackColor.Name = "cmbAdsBackColor";
			this.cmbAdsBackColor.Size = new System.Drawing.Size(136, 21);
			this.cmbAdsBackColor.TabIndex = 27;
			// 
			// label14
			// 
			this.label14.Location = new System.Drawing.Point(598, 84);
			this.label14.Name = "label14";
			this.label14.Size = new System.Drawing.Size(80, 16);
			this.label14.TabIndex = 28;
			this.label14.Text = "AdsBackColor:";
			// 
			// cmbAdsPosition
			// 
			this.cmbAdsPosition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbAdsPosition.Items.AddRange(new object[] {
																"Details",
																"Dashboard"});
			this.cmbAdsPosition.Location = new System.Drawing.Point(464, 80);
			this.cmbAdsPosition.Name = "cmbAdsPosition";
			this.cmbAdsPosition.Size = new System.Drawing.Size(121, 21);
			this.cmbAdsPosition.TabIndex = 25;
			// 
			// label13
			// 
			this.label13.Location = new System.Drawing.Point(400, 84);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(72, 16);
			this.label13.TabIndex = 26;
			this.label13.Text = "AdsPosition:";
			// 
			// btnSetAllAdsSettings
			// 
			this.btnSetAllAdsSettings.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnSetAllAdsSettings.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnSetAllAdsSettings.Location = new System.Drawing.Point(760, 6);
			this.btnSetAllAdsSettings.Name = "btnSetAllAdsSettings";
			this.btnSetAllAdsSettings.Size = new System.Drawing.Size(48, 24);
			this.btnSetAllAdsSettings.TabIndex = 24;
			this.btnSetAllAdsSettings.Text = "Set All";
			this.btnSetAllAdsSettings.Click += new System.EventHandler(this.btnSetAllAdsSettings_Click);
			// 
			// btnGetAllAdsSettings
			// 
			this.btnGetAllAdsSettings.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnGetAllAdsSettings.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnGetAllAdsSettings.Location = new System.Drawing.Point(708, 6);
			this.btnGetAllAdsSettings.Name = "btnGetAllAdsSettings";
			this.btnGetAllAdsSettings.Size = new System.Drawing.Size(48, 24);
			this.btnGetAllAdsSettings.TabIndex = 23;
			this.btnGetAllAdsSettings.Text = "Get All";
			this.btnGetAllAdsSettings.Click += new System.EventHandler(this.btnGetAllAdsSettings_Click);
			// 
			// chkAdsCollapsible
			// 
			this.chkAdsCollapsible.Location = new System.Drawing.Point(328, 6);
			this.chkAdsCollapsible.Name = "chkAdsCollapsible";
			this.chkAdsCollapsible.TabIndex = 22;
			this.chkAdsCollapsible.Text = "AdsCollapsible";
			// 
			// txtAdsGetResponseRegex
			// 
			this.txtAdsGetResponseRegex.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.txtAdsGetResponseRegex.Location = new System.Drawing.Point(136, 176);
			this.txtAdsGetResponseRegex.Multiline = true;
			this.txtAdsGetResponseRegex.Name = "txtAdsGetResponseRegex";
			this.txtAdsGetResponseRegex.Size = new System.Drawing.Size(672, 40);
			this.txtAdsGetResponseRegex.TabIndex = 20;
			this.txtAdsGetResponseRegex.Text = "";
			// 
			// label12
			// 
			this.label12.Location = new System.Drawing.Point(8, 176);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(136, 16);
			this.label12.TabIndex = 21;
			this.label12.Text = "AdsGetResponseRegex:";
			// 
			// txtAdsGetResponseBaseHref
			// 
			this.txtAdsGetResponseBaseHref.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.txtAdsGetResponseBaseHref.Location = new System.Drawing.Point(448, 152);
			this.txtAdsGetResponseBaseHref.Name = "txtAdsGetResponseBaseHref";
			this.txtAdsGetResponseBaseHref.Size = new System.Drawing.Size(240, 20);
			this.txtAdsGetResponseBaseHref.TabIndex = 18;
			this.txtAdsGetResponseBaseHref.Text = "";
			// 
			// label11
			// 
			this.label11.Location = new System.Drawing.Point(312, 156);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(144, 16);
			this.label11.TabIndex = 19;
			this.label11.Text = "AdsGetResponseBaseHref:";
			// 
			// txtAdsImpressionsExpirationExpression
			// 
			this.txtAdsImpressionsExpirationExpression.Location = new System.Drawing.Point(200, 128);
			this.txtAdsImpressionsExpirationExpression.Name = "txtAdsImpressionsExpirationExpression";
			this.txtAdsImpressionsExpirationExpression.Size = new System.Drawing.Size(224, 20);
			this.txtAdsImpressionsExpirationExpression.TabIndex = 16;
			this.txtAdsImpressionsExpirationExpression.Text = "";
			// 
			// label10
			// 
			this.label10.Location = new System.Drawing.Point(8, 128);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(200, 16);
			this.label10.TabIndex = 17;
			this.label10.Text = "AdsImpressionsExpirationExpression:";
			// 
			// numAdsHoursBeforeExpiration
			// 
			this.numAdsHoursBeforeExpiration.Location = new System.Drawing.Point(344, 80);
			this.numAdsHoursBeforeExpiration.Minimum = new System.Decimal(new int[] {
																					   1,
																					   0,
																					   0,
																					   0});
			this.numAdsHoursBeforeExpiration.Name = "numAdsHoursBeforeExpiration";
			this.numAdsHoursBeforeExpiration.Size = new System.Drawing.Size(48, 20);
			this.numAdsHoursBeforeExpiration.TabIndex = 15;
			this.numAdsHoursBeforeExpiration.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.numAdsHoursBeforeExpiration.UpDownAlign = System.Windows.Forms.LeftRightAlignment.Left;
			this.numAdsHoursBeforeExpiration.Value = new System.Decimal(new int[] {
																					 1,
																					 0,
																					 0,
																					 0});
			// 
			// label9
			// 
			this.label9.Location = new System.Drawing.Point(216, 82);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(144, 16);
			this.label9.TabIndex = 14;
			this.label9.Text = "AdsHoursBeforeExpiration:";
			// 
			// numAdsGetRequestTimeout
			// 
			this.numAdsGetRequestTimeout.Location = new System.Drawing.Point(160, 80);
			this.numAdsGetRequestTimeout.Minimum = new System.Decimal(new int[] {
																				   1,
																				   0,
																				   0,
																				   0});
			this.numAdsGetRequestTimeout.Name = "numAdsGetRequestTimeout";
			this.numAdsGetRequestTimeout.Size = new System.Drawing.Size(48, 20);
			this.numAdsGetRequestTimeout.TabIndex = 13;
			this.numAdsGetRequestTimeout.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.numAdsGetRequestTimeout.UpDownAlign = System.Windows.Forms.LeftRightAlignment.Left;
			this.numAdsGetRequestTimeout.Value = new System.Decimal(new int[] {
																				 1,
																				 0,
																				 0,
																				 0});
			// 
			// label8
			// 
			this.label8.Location = new System.Drawing.Point(8, 82);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(160, 16);
			this.label8.TabIndex = 12;
			this.label8.Text = "AdsGetRequestTimeout (sec):";
			// 
			// numAdsGetRequestUrlMaxNumKeywords
			// 
			this.numAdsGetRequestUrlMaxNumKeywords.Location = new System.Drawing.Point(672, 56);
			this.numAdsGetRequestUrlMaxNumKeywords.Minimum = new System.Decimal(new int[] {
																							 1,
																							 0,
																							 0,
																							 0});
			this.numAdsGetRequestUrlMaxNumKeywords.Name = "numAdsGetRequestUrlMaxNumKeywords";
			this.numAdsGetRequestUrlMaxNumKeywords.Size = new System.Drawing.Size(40, 20);
			this.numAdsGetRequestUrlMaxNumKeywords.TabIndex = 11;
			this.numAdsGetRequestUrlMaxNumKeywords.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.numAdsGetRequestUrlMaxNumKeywords.UpDownAlign = System.Windows.Forms.LeftRightAlignment.Left;
			this.numAdsGetRequestUrlMaxNumKeywords.Value = new System.Decimal(new int[] {
																						   1,
																						   0,
																						   0,
																						   0});
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(488, 58);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(200, 16);
			this.label7.TabIndex = 10;
			this.label7.Text = "AdsGetRequestUrlMaxNumKeywords:";
			// 
			// txtAdsGetRequestUrlKeywordSeparator
			// 
			this.txtAdsGetRequestUrlKeywordSeparator.Location = new System.Drawing.Point(432, 56);
			this.txtAdsGetRequestUrlKeywordSeparator.Name = "txtAdsGetRequestUrlKeywordSeparator";
			this.txtAdsGetRequestUrlKeywordSeparator.Size = new System.Drawing.Size(48, 20);
			this.txtAdsGetRequestUrlKeywordSeparator.TabIndex = 7;
			this.txtAdsGetRequestUrlKeywordSeparator.Text = "";
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(248, 58);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(200, 16);
			this.label6.TabIndex = 8;
			this.label6.Text = "AdsGetRequestUrlKeywordSeparator:";
			// 
			// txtAdsGetRequestUrlKeywordFragment
			// 
			this.txtAdsGetRequestUrlKeywordFragment.Location = new System.Drawing.Point(192, 56);
			this.txtAdsGetRequestUrlKeywordFragment.Name = "txtAdsGetRequestUrlKeywordFragment";
			this.txtAdsGetRequestUrlKeywordFragment.Size = new System.Drawing.Size(48, 20);
			this.txtAdsGetRequestUrlKeywordFragment.TabIndex = 5;
			this.txtAdsGetRequestUrlKeywordFragment.Text = "";
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(8, 58);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(200, 16);
			this.label5.TabIndex = 6;
			this.label5.Text = "AdsGetRequestUrlKeywordFragment:";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(8, 34);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(104, 16);
			this.label4.TabIndex = 4;
			this.label4.Text = "AdsGetRequestUrl:";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(8, 10);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(88, 16);
			this.label3.TabIndex = 3;
			this.label3.Text = "AdsProviderId:";
			// 
			// txtAdsGetRequestUrl
			// 
			this.txtAdsGetRequestUrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.txtAdsGetRequestUrl.Location = new System.Drawing.Point(136, 32);
			this.txtAdsGetRequestUrl.Name = "txtAdsGetRequestUrl";
			this.txtAdsGetRequestUrl.Size = new System.Drawing.Size(672, 20);
			this.txtAdsGetRequestUrl.TabIndex = 2;
			this.txtAdsGetRequestUrl.Text = "";
			// 
			// txtAdsProviderId
			// 
			this.txtAdsProviderId.Location = new System.Drawing.Point(136, 8);
			this.txtAdsProviderId.Name = "txtAdsProviderId";
			this.txtAdsProviderId.Size = new System.Drawing.Size(184, 20);
			this.txtAdsProviderId.TabIndex = 1;
			this.txtAdsProviderId.Text = "";
			// 
			// adsGrid
			// 
			this.adsGrid.AccessibleName = "DataGrid";
			this.adsGrid.AccessibleRole = System.Windows.Forms.AccessibleRole.Table;
			this.adsGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.adsGrid.DataMember = "";
			this.adsGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.adsGrid.Location = new System.Drawing.Point(0, 264);
			this.adsGrid.Name = "adsGrid";
			this.adsGrid.Size = new System.Drawing.Size(824, 397);
			this.adsGrid.TabIndex = 0;
			// 
			// tabFolders
			// 
			this.tabFolders.Controls.Add(this.gridFolders);
			this.tabFolders.Location = new System.Drawing.Point(4, 58);
			this.tabFolders.Name = "tabFolders";
			this.tabFolders.Size = new System.Drawing.Size(824, 662);
			this.tabFolders.TabIndex = 24;
			this.tabFolders.Text = "Folders";
			// 
			// gridFolders
			// 
			this.gridFolders.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.gridFolders.DataMember = "";
			this.gridFolders.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.gridFolders.Location = new System.Drawing.Point(8, 8);
			this.gridFolders.Name = "gridFolders";
			this.gridFolders.Size = new System.Drawing.Size(808, 645);
			this.gridFolders.TabIndex = 0;
			// 
			// tabEmails
			// 
			this.tabEmails.Controls.Add(this.treeFolders);
			this.tabEmails.Controls.Add(this.gridEmails);
			this.tabEmails.Location = new System.Drawing.Point(4, 58);
			this.tabEmails.Name = "tabEmails";
			this.tabEmails.Size = new System.Drawing.Size(824, 662);
			this.tabEmails.TabIndex = 21;
			this.tabEmails.Text = "Emails";
			// 
			// treeFolders
			// 
			this.treeFolders.Location = new System.Drawing.Point(0, 0);
			this.treeFolders.Name = "treeFolders";
			this.treeFolders.Size = new System.Drawing.Size(352, 648);
			this.treeFolders.TabIndex = 2;
			// 
			// gridEmails
			// 
			this.gridEmails.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.gridEmails.DataMember = "";
			this.gridEmails.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.gridEmails.Location = new System.Drawing.Point(352, 0);
			this.gridEmails.Name = "gridEmails";
			this.gridEmails.Size = new System.Drawing.Size(480, 661);
			this.gridEmails.TabIndex = 1;
			// 
			// tabCalendar
			// 
			this.tabCalendar.Controls.Add(this.gridCalendar);
			this.tabCalendar.Location = new System.Drawing.Point(4, 58);
			this.tabCalendar.Name = "tabCalendar";
			this.tabCalendar.Size = new System.Drawing.Size(824, 662);
			this.tabCalendar.TabIndex = 23;
			this.tabCalendar.Text = "Calendar";
			// 
			// gridCalendar
			// 
			this.gridCalendar.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.gridCalendar.DataMember = "";
			this.gridCalendar.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.gridCalendar.Location = new System.Drawing.Point(8, 56);
			this.gridCalendar.Name = "gridCalendar";
			this.gridCalendar.Size = new System.Drawing.Size(808, 597);
			this.gridCalendar.TabIndex = 0;
			// 
			// tabDataStatistics
			// 
			this.tabDataStatistics.Controls.Add(this.panel2);
			this.tabDataStatistics.Location = new System.Drawing.Point(4, 58);
			this.tabDataStatistics.Name = "tabDataStatistics";
			this.tabDataStatistics.Size = new System.Drawing.Size(824, 662);
			this.tabDataStatistics.TabIndex = 13;
			this.tabDataStatistics.Text = "Data Stats";
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.grpDataRight);
			this.panel2.Controls.Add(this.splitter2);
			this.panel2.Controls.Add(this.grpDataLeft);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel2.Location = new System.Drawing.Point(0, 0);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(824, 662);
			this.panel2.TabIndex = 30;
			// 
			// grpDataRight
			// 
			this.grpDataRight.Controls.Add(this.controllerPropertyGrid);
			this.grpDataRight.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grpDataRight.Location = new System.Drawing.Point(451, 0);
			this.grpDataRight.Name = "grpDataRight";
			this.grpDataRight.Size = new System.Drawing.Size(373, 662);
			this.grpDataRight.TabIndex = 2;
			this.grpDataRight.TabStop = false;
			this.grpDataRight.Text = "Data (Right)";
			// 
			// controllerPropertyGrid
			// 
			this.controllerPropertyGrid.CommandsVisibleIfAvailable = true;
			this.controllerPropertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.controllerPropertyGrid.HelpVisible = false;
			this.controllerPropertyGrid.LargeButtons = false;
			this.controllerPropertyGrid.LineColor = System.Drawing.SystemColors.ScrollBar;
			this.controllerPropertyGrid.Location = new System.Drawing.Point(3, 16);
			this.controllerPropertyGrid.Name = "controllerPropertyGrid";
			this.controllerPropertyGrid.Size = new System.Drawing.Size(367, 643);
			this.controllerPropertyGrid.TabIndex = 29;
			this.controllerPropertyGrid.Text = "Controller Properties";
			this.controllerPropertyGrid.ToolbarVisible = false;
			this.controllerPropertyGrid.ViewBackColor = System.Drawing.SystemColors.Window;
			this.controllerPropertyGrid.ViewForeColor = System.Drawing.SystemColors.WindowText;
			// 
			// splitter2
			// 
			this.splitter2.Location = new System.Drawing.Point(448, 0);
			this.splitter2.Name = "splitter2";
			this.splitter2.Size = new System.Drawing.Size(3, 662);
			this.splitter2.TabIndex = 1;
			this.splitter2.TabStop = false;
			// 
			// grpDataLeft
			// 
			this.grpDataLeft.Controls.Add(this.btnCollapseAllStats);
			this.grpDataLeft.Controls.Add(this.btnExpandAllStats);
			this.grpDataLeft.Controls.Add(this.btnRefreshStatistics);
			this.grpDataLeft.Controls.Add(this.treeDataStatistics);
			this.grpDataLeft.Dock = System.Windows.Forms.DockStyle.Left;
			this.grpDataLeft.Location = new System.Drawing.Point(0, 0);
			this.grpDataLeft.Name = "grpDataLeft";
			this.grpDataLeft.Size = new System.Drawing.Size(448, 662);
			this.grpDataLeft.TabIndex = 0;
			this.grpDataLeft.TabStop = false;
			this.grpDataLeft.Text = "Data (Left)";
			// 
			// btnCollapseAllStats
			// 
			this.btnCollapseAllStats.Location = new System.Drawing.Point(312, 24);
			this.btnCollapseAllStats.Name = "btnCollapseAllStats";
			this.btnCollapseAllStats.TabIndex = 3;
			this.btnCollapseAllStats.Text = "Collapse All";
			this.btnCollapseAllStats.Click += new System.EventHandler(this.btnCollapseAllStats_Click);
			// 
			// btnExpandAllStats
			// 
			this.btnExpandAllStats.Location = new System.Drawing.Point(224, 24);
			this.btnExpandAllStats.Name = "btnExpandAllStats";
			this.btnExpandAllStats.TabIndex = 2;
			this.btnExpandAllStats.Text = "Expand All";
			this.btnExpandAllStats.Click += new System.EventHandler(this.btnExpandAllStats_Click);
			// 
			// btnRefreshStatistics
			// 
			this.btnRefreshStatistics.Location = new System.Drawing.Point(8, 24);
			this.btnRefreshStatistics.Name = "btnRefreshStatistics";
			this.btnRefreshStatistics.Size = new System.Drawing.Size(120, 23);
			this.btnRefreshStatistics.TabIndex = 1;
			this.btnRefreshStatistics.Text = "Refresh Statistics";
			this.btnRefreshStatistics.Click += new System.EventHandler(this.btnRefreshStatistics_Click);
			// 
			// treeDataStatistics
			// 
			this.treeDataStatistics.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.treeDataStatistics.Location = new System.Drawing.Point(3, 83);
			this.treeDataStatistics.Name = "treeDataStatistics";
			this.treeDataStatistics.Size = new System.Drawing.Size(442, 576);
			this.treeDataStatistics.TabIndex = 0;
			// 
			// tabXmlHashViewer
			// 
			this.tabXmlHashViewer.Controls.Add(this.lblXmlHashFilename);
			this.tabXmlHashViewer.Controls.Add(this.chkCompact);
			this.tabXmlHashViewer.Controls.Add(this.txtXmlHashContents);
			this.tabXmlHashViewer.Controls.Add(this.btnOpenXmlHashFile);
			this.tabXmlHashViewer.Location = new System.Drawing.Point(4, 58);
			this.tabXmlHashViewer.Name = "tabXmlHashViewer";
			this.tabXmlHashViewer.Size = new System.Drawing.Size(824, 662);
			this.tabXmlHashViewer.TabIndex = 16;
			this.tabXmlHashViewer.Text = "XmlHash Viewer";
			// 
			// lblXmlHashFilename
			// 
			this.lblXmlHashFilename.Location = new System.Drawing.Point(168, 20);
			this.lblXmlHashFilename.Name = "lblXmlHashFilename";
			this.lblXmlHashFilename.Size = new System.Drawing.Size(472, 16);
			this.lblXmlHashFilename.TabIndex = 3;
			// 
			// chkCompact
			// 
			this.chkCompact.Checked = true;
			this.chkCompact.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkCompact.Location = new System.Drawing.Point(648, 16);
			this.chkCompact.Name = "chkCompact";
			this.chkCompact.TabIndex = 2;
			this.chkCompact.Text = "Compact";
			// 
			// txtXmlHashContents
			// 
			this.txtXmlHashContents.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.txtXmlHashContents.ForeColor = System.Drawing.Color.Blue;
			this.txtXmlHashContents.Location = new System.Drawing.Point(24, 48);
			this.txtXmlHashContents.Multiline = true;
			this.txtXmlHashContents.Name = "txtXmlHashContents";
			this.txtXmlHashContents.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.txtXmlHashContents.Size = new System.Drawing.Size(784, 600);
			this.txtXmlHashContents.TabIndex = 1;
			this.txtXmlHashContents.Text = "";
			// 
			// btnOpenXmlHashFile
			// 
			this.btnOpenXmlHashFile.Location = new System.Drawing.Point(24, 17);
			this.btnOpenXmlHashFile.Name = "btnOpenXmlHashFile";
			this.btnOpenXmlHashFile.Size = new System.Drawing.Size(136, 23);
			this.btnOpenXmlHashFile.TabIndex = 0;
			this.btnOpenXmlHashFile.Text = "Open XMLHash File...";
			this.btnOpenXmlHashFile.Click += new System.EventHandler(this.btnOpenXmlHashFile_Click);
			// 
			// tabNotes
			// 
			this.tabNotes.Controls.Add(this.notesGrid);
			this.tabNotes.Location = new System.Drawing.Point(4, 58);
			this.tabNotes.Name = "tabNotes";
			this.tabNotes.Size = new System.Drawing.Size(824, 662);
			this.tabNotes.TabIndex = 12;
			this.tabNotes.Text = "Notes";
			// 
			// notesGrid
			// 
			this.notesGrid.DataMember = "";
			this.notesGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.notesGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.notesGrid.Location = new System.Drawing.Point(0, 0);
			this.notesGrid.Name = "notesGrid";
			this.notesGrid.Size = new System.Drawing.Size(824, 662);
			this.notesGrid.TabIndex = 0;
			// 
			// tabOutlookSyncs
			// 
			this.tabOutlookSyncs.Controls.Add(this.btnDeleteAllOutlookSyncs);
			this.tabOutlookSyncs.Controls.Add(this.outlookSyncsGrid);
			this.tabOutlookSyncs.Location = new System.Drawing.Point(4, 58);
			this.tabOutlookSyncs.Name = "tabOutlookSyncs";
			this.tabOutlookSyncs.Size = new System.Drawing.Size(824, 662);
			this.tabOutlookSyncs.TabIndex = 25;
			this.tabOutlookSyncs.Text = "OutlookSyncs";
			// 
			// btnDeleteAllOutlookSyncs
			// 
			this.btnDeleteAllOutlookSyncs.Location = new System.Drawing.Point(16, 4);
			this.btnDeleteAllOutlookSyncs.Name = "btnDeleteAllOutlookSyncs";
			this.btnDeleteAllOutlookSyncs.Size = new System.Drawing.Size(104, 23);
			this.btnDeleteAllOutlookSyncs.TabIndex = 1;
			this.btnDeleteAllOutlookSyncs.Text = "Delete All";
			this.btnDeleteAllOutlookSyncs.Click += new System.EventHandler(this.btnDeleteAllOutlookSyncs_Click);
			// 
			// outlookSyncsGrid
			// 
			this.outlookSyncsGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.outlookSyncsGrid.DataMember = "";
			this.outlookSyncsGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.outlookSyncsGrid.Location = new System.Drawing.Point(0, 32);
			this.outlookSyncsGrid.Name = "outlookSyncsGrid";
			this.outlookSyncsGrid.Size = new System.Drawing.Size(824, 629);
			this.outlookSyncsGrid.TabIndex = 0;
			// 
			// tabGuidExplorer
			// 
			this.tabGuidExplorer.Controls.Add(this.guidTabs);
			this.tabGuidExplorer.Controls.Add(this.ultraLabel2);
			this.tabGuidExplorer.Controls.Add(this.btnFindGuid);
			this.tabGuidExplorer.Controls.Add(this.cmbGuidToFind);
			this.tabGuidExplorer.Controls.Add(this.ultraLabel1);
			this.tabGuidExplorer.Location = new System.Drawing.Point(4, 58);
			this.tabGuidExplorer.Name = "tabGuidExplorer";
			this.tabGuidExplorer.Size = new System.Drawing.Size(824, 662);
			this.tabGuidExplorer.TabIndex = 17;
			this.tabGuidExplorer.Text = "GUID Explorer";
			// 
			// guidTabs
			// 
			this.guidTabs.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.guidTabs.Controls.Add(this.tabSharesMapper);
			this.guidTabs.Controls.Add(this.tabGuidFinder);
			this.guidTabs.Location = new System.Drawing.Point(24, 64);
			this.guidTabs.Name = "guidTabs";
			this.guidTabs.SelectedIndex = 0;
			this.guidTabs.Size = new System.Drawing.Size(776, 573);
			this.guidTabs.TabIndex = 7;
			// 
			// tabSharesMapper
			// 
			this.tabSharesMapper.Controls.Add(this.treeSharesMapper);
			this.tabSharesMapper.Location = new System.Drawing.Point(4, 22);
			this.tabSharesMapper.Name = "tabSharesMapper";
			this.tabSharesMapper.Size = new System.Drawing.Size(768, 516);
			this.tabSharesMapper.TabIndex = 1;
			this.tabSharesMapper.Text = "Shares Mapper";
			// 
			// treeSharesMapper
			// 
			this.treeSharesMapper.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.treeSharesMapper.Location = new System.Drawing.Point(8, 32);
			this.treeSharesMapper.Name = "treeSharesMapper";
			_override1.LabelEdit = Infragistics.Win.DefaultableBoolean.True;
			_override1.SelectionType = Infragistics.Win.UltraWinTree.SelectType.None;
			this.treeSharesMapper.Override = _override1;
			this.treeSharesMapper.Size = new System.Drawing.Size(752, 478);
			this.treeSharesMapper.TabIndex = 0;
			// 
			// tabGuidFinder
			// 
			this.tabGuidFinder.Controls.Add(this.treeFoundGuids);
			this.tabGuidFinder.Location = new System.Drawing.Point(4, 22);
			this.tabGuidFinder.Name = "tabGuidFinder";
			this.tabGuidFinder.Size = new System.Drawing.Size(768, 516);
			this.tabGuidFinder.TabIndex = 0;
			this.tabGuidFinder.Text = "ID/GUID Finder";
			// 
			// treeFoundGuids
			// 
			this.treeFoundGuids.Dock = System.Windows.Forms.DockStyle.Fill;
			this.treeFoundGuids.Location = new System.Drawing.Point(0, 0);
			this.treeFoundGuids.Name = "treeFoundGuids";
			this.treeFoundGuids.Size = new System.Drawing.Size(768, 516);
			this.treeFoundGuids.TabIndex = 2;
			this.treeFoundGuids.Click += new System.EventHandler(this.treeFoundGuids_Click);
			// 
			// ultraLabel2
			// 
			appearance14.TextVAlignAsString = "Middle";
			this.ultraLabel2.Appearance = appearance14;
			this.ultraLabel2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.ultraLabel2.Location = new System.Drawing.Point(488, 24);
			this.ultraLabel2.Name = "ultraLabel2";
			this.ultraLabel2.Size = new System.Drawing.Size(264, 16);
			this.ultraLabel2.TabIndex = 6;
			this.ultraLabel2.Text = "(You may also just enter the first few characters)";
			// 
			// btnFindGuid
			// 
			this.btnFindGuid.Location = new System.Drawing.Point(400, 21);
			this.btnFindGuid.Name = "btnFindGuid";
			this.btnFindGuid.TabIndex = 5;
			this.btnFindGuid.Text = "Find";
			this.btnFindGuid.Click += new System.EventHandler(this.btnFindGuid_Click);
			// 
			// cmbGuidToFind
			// 
			this.cmbGuidToFind.AutoComplete = true;
			this.cmbGuidToFind.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.cmbGuidToFind.Location = new System.Drawing.Point(128, 22);
			this.cmbGuidToFind.MaxLength = 32;
			this.cmbGuidToFind.Name = "cmbGuidToFind";
			this.cmbGuidToFind.Size = new System.Drawing.Size(256, 21);
			this.cmbGuidToFind.TabIndex = 4;
			this.cmbGuidToFind.KeyDown += new System.Windows.Forms.KeyEventHandler(this.cmbGuidToFind_KeyDown);
			this.cmbGuidToFind.AfterEnterEditMode += new System.EventHandler(this.cmbGuidToFind_AfterEnterEditMode);
			// 
			// ultraLabel1
			// 
			appearance15.TextVAlignAsString = "Middle";
			this.ultraLabel1.Appearance = appearance15;
			this.ultraLabel1.Location = new System.Drawing.Point(32, 24);
			this.ultraLabel1.Name = "ultraLabel1";
			this.ultraLabel1.Size = new System.Drawing.Size(88, 16);
			this.ultraLabel1.TabIndex = 1;
			this.ultraLabel1.Text = "ID/GUID to find:";
			// 
			// tabNoteAttachments
			// 
			this.tabNoteAttachments.Controls.Add(this.noteAttachmentsGrid);
			this.tabNoteAttachments.Location = new System.Drawing.Point(4, 58);
			this.tabNoteAttachments.Name = "tabNoteAttachments";
			this.tabNoteAttachments.Size = new System.Drawing.Size(824, 662);
			this.tabNoteAttachments.TabIndex = 11;
			this.tabNoteAttachments.Text = "NoteAttachments";
			// 
			// noteAttachmentsGrid
			// 
			this.noteAttachmentsGrid.DataMember = "";
			this.noteAttachmentsGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.noteAttachmentsGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.noteAttachmentsGrid.Location = new System.Drawing.Point(0, 0);
			this.noteAttachmentsGrid.Name = "noteAttachmentsGrid";
			this.noteAttachmentsGrid.Size = new System.Drawing.Size(824, 662);
			this.noteAttachmentsGrid.TabIndex = 0;
			// 
			// saveLogFileDialog
			// 
			this.saveLogFileDialog.FileOk += new System.ComponentModel.CancelEventHandler(this.saveLogFileDialog_FileOk);
			// 
			// openXmlHashFileDialog
			// 
			this.openXmlHashFileDialog.Title = "Choose File Containing XmlHash";
			this.openXmlHashFileDialog.FileOk += new System.ComponentModel.CancelEventHandler(this.openXmlHashFileDialog_FileOk);
			// 
			// DebugWindow
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(832, 733);
			this.Controls.Add(this.tabControl1);
			this.DockPadding.Top = 12;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MinimumSize = new System.Drawing.Size(696, 712);
			this.Name = "DebugWindow";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "DebugWindow";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.DebugWindow_Closing);
			this.Load += new System.EventHandler(this.DebugWindow_Load);
			((System.ComponentModel.ISupportInitialize)(this.activitiesNotesGrid)).EndInit();
			this.tabControl1.ResumeLayout(false);
			this.tabMisc.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.txtTestRtb)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtSplitterOffset)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtEmailHeight)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtHelperWidthAbsolute)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtTabsWidth)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtHelperWidth)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtDashboardWidth)).EndInit();
			this.tabProperties.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.txtPropertiesLog)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.treeProperties)).EndInit();
			this.tabActivityBases.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.activityBaseGrid)).EndInit();
			this.tabActivitiesShares.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.txtShareInput2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.shareChangesGrid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtShareInput)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.activitiesSharesGrid)).EndInit();
			this.tabActivities.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.activitiesGrid)).EndInit();
			this.tabActivityRelations.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.activitiesRelationsGrid)).EndInit();
			this.tabActivitiesNotes.ResumeLayout(false);
			this.tabContacts.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.contactsGrid)).EndInit();
			this.tabEmailAddresses.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.emailAdrsGrid)).EndInit();
			this.tabNotesShares.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.notesSharesGrid)).EndInit();
			this.tabSyncs.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.syncsGrid)).EndInit();
			this.tabServer.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.gridComms)).EndInit();
			this.tabGenerator.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.txtContactAlias)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ZZZZtext)).EndInit();
			this.tabLogging.ResumeLayout(false);
			this.tabAppLog.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.appLogFieldEntriesGrid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.appLogEntriesGrid)).EndInit();
			this.tabSettings.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.settingsGrid)).EndInit();
			this.tabFilterLists.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.filterListsGrid)).EndInit();
			this.tabAds.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.numAdsFormattedWidth)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numAdsFormattedLines)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numAdsHoursBeforeExpiration)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numAdsGetRequestTimeout)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numAdsGetRequestUrlMaxNumKeywords)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.adsGrid)).EndInit();
			this.tabFolders.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.gridFolders)).EndInit();
			this.tabEmails.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.treeFolders)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridEmails)).EndInit();
			this.tabCalendar.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.gridCalendar)).EndInit();
			this.tabDataStatistics.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.grpDataRight.ResumeLayout(false);
			this.grpDataLeft.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.treeDataStatistics)).EndInit();
			this.tabXmlHashViewer.ResumeLayout(false);
			this.tabNotes.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.notesGrid)).EndInit();
			this.tabOutlookSyncs.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.outlookSyncsGrid)).EndInit();
			this.tabGuidExplorer.ResumeLayout(false);
			this.guidTabs.ResumeLayout(false);
			this.tabSharesMapper.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.treeSharesMapper)).EndInit();
			this.tabGuidFinder.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.treeFoundGuids)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbGuidToFind)).EndInit();
			this.tabNoteAttachments.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.noteAttachmentsGrid)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

#if FOREIGN_API // duplicates of DebugWindow.DataAndProperties/.ChecksAndAds or another product's API: stays out (see README)
		private void btnEscape_Click(object sender, System.EventArgs e)
		{
			txtEscapedFileName.Text = Solnotec.DataAccess.SchemaUpgradeHelper.EscapeString(this.txtRawFileName.Text);
		}

		private void btnUnescape_Click(object sender, System.EventArgs e)
		{
			txtRawFileName.Text = Solnotec.DataAccess.SchemaUpgradeHelper.UnescapeString(txtEscapedFileName.Text);
		}

		private void button1_Click(object sender, System.EventArgs e)
		{
		}

#endif
		private void btnShowMinimode_Click(object sender, System.EventArgs e)
		{
		}

		private void btnUnloadDashboard_Click(object sender, System.EventArgs e)
		{
		}

#if FOREIGN_API // duplicates of DebugWindow.DataAndProperties/.ChecksAndAds or another product's API: stays out (see README)
		private void UpdateDateTimeTestFields()
		{
			if (this.mAccompliceData != null)
			{
				foreach (DataRow drow in (mAccompliceData.WorkState))
				{
					if (DBNull.Value.Equals(drow["Key"])) continue;

					switch ((int)drow["Key"])
					{
						case Solnotec.DataAccess.WorkStateKeys.COUNTER:
						{
							drow["Value"] = drow["Value"].ToString();
							break;
						}
						case Solnotec.DataAccess.WorkStateKeys.LAST_MODIFIED_TIME:
						{
							drow["Value"] = drow["Value"].ToString();
							break;
						}
						default:
						{
							break;
						}
					}
				}
			}
		}

		#region Data Statistics
		/// <summary>
		/// Refresh the data statistics tree. This is a noop if there is no data statistics tree to refresh.
		/// </summary>
		private void RefreshStatisticsTree()
		{
			if(this.treeDataStatistics != null)
			{
				//this is being used as persistence for the statistics tree manager.
				if(this.treeDataStatistics.Tag == null)
				{
					this.treeDataStatistics.Tag = new Solnotec.Controls.DataStatsTreeManager(this.treeDataStatistics);
				}

				//pass true to retrieve data from the database, false to attempt to use already retrieved data
				((Solnotec.Controls.DataStatsTreeManager)this.treeDataStatistics.Tag).RefreshStatisticsTree(true);

				this.btnCollapseAllStats_Click(this.btnCollapseAllStats, null);
			}
		}
		#endregion

		#if UI
		private void btnCollapseAllStats_Click(object sender, System.EventArgs e)
		{
			PopulateTextQueueTree();
		}

		private void btnExpandAllStats_Click(object sender, System.EventArgs e)
		{
		}

		private void btnRefreshStatistics_Click(object sender, System.EventArgs e)
		{
			RefreshStatisticsTree();
		}
		#endif

		private void btnTestReflection_Click(object sender, System.EventArgs e)
		{
			string sType = "Solnotec.Controls.MultiView";

			System.Reflection.Assembly a = System.Reflection.Assembly.GetExecutingAssembly(); 
			System.Type cType = a.GetType(sType);


			XmlHashtable ht = new XmlHashtable(XmlHashtable.MODE_COMPACT);

			ht["Full Name (Namespace + name)"] = cType.FullName;
			ht["Namespace"] = cType.Namespace;
			ht["Name"] = cType.Name;
			ht["Constructor Info"] = cType.TypeInitializer.ToString();
			ht["IsAbstract"] = cType.IsAbstract.ToString();
			ht["IsClass"] = cType.IsClass.ToString();
			ht["IsEnum"] = cType.IsEnum.ToString();


			try
			{
				System.Type[] paramTypes = {typeof(Solnotec.DataAccess.AccompliceData), typeof(Boolean)};
				System.Reflection.ConstructorInfo ci = cType.GetConstructor(paramTypes);

				ht["ci"] = ci == null ? "null" : "not null";

				//new instance via default constructor
				ht["c"] = Activator.CreateInstance(cType).ToString();
				
				//new instance with arguments
				System.Object[] args = new System.Object[2];
				args[0] = mAccompliceData;
				args[1] = true;
				Solnotec.DataAccess.Net.CommControls.CommSettings settings = new Solnotec.DataAccess.Net.CommControls.CommSettings();
				ht["b"] = Activator.CreateInstance(cType, args).ToString();
			}
			catch(System.Exception ex)
			{
				ht["c"] = "EXCEPTION: " + ex.ToString();
				ht["b"] = "EXCEPTION: " + ex.ToString();

			}

			txtPropertiesLog.Text = ht.XmlLogHash;
		}



		/// <summary>
		/// Iterate schema file listing version / filename pairs.
		/// Generate MsSql schema script string representing the original version of the database.
		/// Execute generated script.
		/// Iterate schema listing again.
		/// Generate script to upgrade to each version in turn.
		/// </summary>
		private void btnTestUpgrade_Click(object sender, System.EventArgs e)
		{
			try
			{
				Solnotec.DataAccess.OleDbLogger oleDbLogger = new Solnotec.DataAccess.OleDbGuid2Logger();
				ArrayList aExecRes = new ArrayList();

				// generate MsSql script from schema text file ex: BuildOne_0_.TextFiles[],BuildOne_1_.TextFiles[],.. 
				string curSchemaScript_0_to_1 = Solnotec.DataAccess.SchemaUpgradeHelper.ConvertTextScripts_0_to_1(BuildOneSchema.TextFilesReader);

				#region execute the script
				Solnotec.DataAccess.OleDbGuid2Logger.StartInvoke(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodInfo.GetCurrentMethod());
				try
				{
					string[] sExecSchema = new string[]{curSchemaScript_0_to_1};
					int nExecRes;
					while(Solnotec.DataAccess.OleDbHelper.ExecuteSchemaScripts(objTransactHelper.objConnection, sExecSchema, out nExecRes))
					{
						if(oleDbLogger.LogFlag(OleDbLogger.MASK_SQL))
						{
							oleDbLogger.LogApiTraceMessage(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType, System.Reflection.MethodInfo.GetCurrentMethod(),
								string.Format("schema execution {0}, nExecRes: {1}", sExecSchema, nExecRes));
						}
						aExecRes.Add(nExecRes);
					}
					if(oleDbLogger.LogFlag(OleDbLogger.MASK_ResultSet))
					{
						oleDbLogger.LogApiTraceMessage(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType, System.Reflection.MethodInfo.GetCurrentMethod(),
							string.Format("schema execution results: {0}", (int[])aExecRes.ToArray(Type.GetType("System.Int32"))));
					}
				}
				catch(Exception ex)
				{
					OleDbGuid2Logger.RecordException(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message);
					throw;
				}
				finally
				{
					Solnotec.DataAccess.OleDbGuid2Logger.StopInvoke();
				}
				#endregion
			}
			catch(Exception me)
			{
				OleDbLogger.RecordException(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, me.ToString());
				throw;
			}
		}

		private void btnTestOneUpgradeMethod_Click(object sender, System.EventArgs e)
		{
		}

		private void btnTestClean_Click(object sender, System.EventArgs e)
		{
			objTransactHelper.DeleteFromTableChangeLog("1");
			mAccompliceData.WorkState.RecordCounter(0);

			objTransactHelper.NotifyListeners();
		}

		private void btnException_Click(object sender, System.EventArgs e)
		{
			System.Exception cex = new Exception();
			Solnotec.DataAccess.HungarianHelper.ThrowEmulatedOleDbException(cex);
		}

		private void btnTestCreateMessageQueueEntry_Click(object sender, System.EventArgs e)
		{
			Solnotec.DataAccess.MessageQueueEntry.Add(objTransactHelper.NextId("MessageQueueEntry"), Solnotec.DataAccess.MessageQueueEntry.COMMAND, new byte[] {(byte)'b'}, "etwas");	
		}

		private void btnTestSelectNextMessageQueueEntry_Click(object sender, System.EventArgs e)
		{
			DataSet ds = Solnotec.DataAccess.MessageQueueEntry.GetNext(objTransactHelper);
			Solnotec.DataAccess.MessageQueueEntry mqe;
			if(ds.Tables[0].Rows.Count != 0)
			{
				Solnotec.DataAccess.MessageQueueEntry.ParseDataRow((DataRow)ds.Tables[0].Rows[0], out mqe);
			}
		}

		private void btnResume_Click(object sender, System.EventArgs e)
		{
			Solnotec.DataAccess.Persistence.ResumeAutoPersist();
		}

		private void btnSuspend_Click(object sender, System.EventArgs e)
		{
			Solnotec.DataAccess.Persistence.SuspendAutoPersist();
		}

		private void btnMarkTime_Click(object sender, System.EventArgs e)
		{
			txtMarkTime.Text = DateTime.Now.ToString();
		}

#endif
		private void btnCheckCloneIsolation_Click(object sender, System.EventArgs e)
		{
		}

		private void btnTestAppendBytes_Click(object sender, System.EventArgs e)
		{
			string sParagraph = "Quisque sagittis augue eget nisl. Curabitur risus eros, mollis vitae, dictum et, facilisis in, orci. Suspendisse eget mi in ipsum mollis bibendum. Aenean malesuada convallis diam. Phasellus quis leo. Mauris suscipit lectus. Vestibulum ligula. Curabitur pharetra imperdiet dolor. Proin pretium, ante quis molestie tincidunt, libero est elementum felis, eu auctor dui ante eget arcu. Pellentesque feugiat neque quis nibh. Aliquam interdum. Sed dignissim metus in dui. Sed vel neque. Morbi tincidunt orci ac pede. Curabitur pulvinar, felis quis accumsan fringilla, augue libero facilisis velit, vel euismod est velit at neque. Donec luctus, sapien ut gravida euismod, sapien dolor aliquet tortor, eget mollis sapien elit ac ipsum. Integer eget orci. Aenean ac dui.";
			string s = sParagraph + @"

" + sParagraph;
			this.txtTestRtb.Text = s.Substring(0, 200) + "...";
			this.rtbTest.Rtf = s;
		}

#if FOREIGN_API // duplicates of DebugWindow.DataAndProperties/.ChecksAndAds or another product's API: stays out (see README)
		private void btnChangeProfile_Click(object sender, System.EventArgs e)
		{
			if(true)
			{

				Solnotec.DataAccess.PropValData pvdText;
				objTransactHelper.Get_PropValData(Solnotec.DataAccess.MsgStoreEntry.OriginRow, 0x1000001E, out pvdText);
				pvdText.SetData(txtTestRtb.Text);
				objTransactHelper.Update_PropValData(Solnotec.DataAccess.MsgStoreEntry.OriginRow, pvdText);

				Solnotec.DataAccess.PropValData pvdHtml;
				objTransactHelper.Get_PropValData(Solnotec.DataAccess.MsgStoreEntry.OriginRow, 0x10130102, out pvdHtml);
				pvdHtml.SetData(rtbTest.Text);
				objTransactHelper.Update_PropValData(Solnotec.DataAccess.MsgStoreEntry.OriginRow, pvdHtml);

				Solnotec.DataAccess.PropValData pvdRtf;
				objTransactHelper.Get_PropValData(Solnotec.DataAccess.MsgStoreEntry.OriginRow, 0x1009101E, out pvdRtf);
				pvdRtf.SetData(rtbTest.Rtf);
				objTransactHelper.Update_PropValData(Solnotec.DataAccess.MsgStoreEntry.OriginRow, pvdRtf);
			}
		}

		private void button1_Click_1(object sender, System.EventArgs e)
		{
			Solnotec.DataAccess.ContactHelper eah = new Solnotec.DataAccess.ContactHelper(mAccompliceData, true);
			TiffTag tt = new TiffTag();
			//PID_TAG_MESSAGE_CLASS_A
			tt.Init(Solnotec.DataAccess.PropValEntry.PR_MESSAGE_CLASS_A, (uint)2, "IPM.Contact");
			//PID_TAG_MESSAGE_FLAGS
			tt.Init(Solnotec.DataAccess.PropValEntry.PR_MESSAGE_FLAGS, (uint)4, (uint)1);
			//PID_TAG_ICON_INDEX
			tt.Init(Solnotec.DataAccess.PropValEntry.PR_ICON_INDEX, (uint)4, (uint)512);
			Solnotec.DataAccess.eAutoRoute eAutoRouteFlags =
				(Solnotec.DataAccess.eAutoRoute) (
					(UInt32) Solnotec.DataAccess.eAutoRoute.Explicitly |
					(UInt32) Solnotec.DataAccess.eAutoRoute.EvenIfClosed |
					(UInt32) Solnotec.DataAccess.eAutoRoute.AnyProfile
				);
			if(!eah.Init(0, "Dr. Pat Example", "Firstname", "Example Jr.", "Ms.", "Dr.", "Dr.", "555.010.0101", "555.010.0102", "555.010.0103", "555.010.0104", "", "555.010.0105", "555.010.0106", "555.010.0107", "Example & Example", "Pat Example", "100 Sample Lane, Unit 1, Springfield, Iowa 37607", null, "Iowa", "37607", "USA", "200 Sample Street, Unit 2, Springfield, Iowa 48134", null, "Iowa", "48134", "USA", "300 Sample Avenue, Unit 3, Springfield, Iowa 71438", null, "Iowa", "71438", "USA", "pat.example@example.com", "pat.example@example.net", "pat.example@example.com", "400 Sample Road, Unit 4, Springfield, Iowa 70008", null, "Iowa", "70008", "USA", "", "Here's a private notation, for sure", "Ms.") )
			{
				throw new Exception("failed init contact with 41 arguments");
			}
			Solnotec.DataAccess.ContactHelper.PatchSaveFields(eah);
		}

		private void btnShowDataSet_Click(object sender, System.EventArgs e)
		{
			foreach(DataTable dt in objTransactHelper.DataSetBackup.Tables)
			{
				Console.WriteLine(dt.TableName);
				foreach(DataRow dr in dt.Rows)
				{
					foreach(DataColumn dc in dt.Columns)
					{
						Console.WriteLine("  " + dc.ColumnName + " " + dc.ColumnName.Length + " " + dc.DataType.ToString());
						if(! dr[dc.ColumnName].Equals(DBNull.Value))
						{
							Console.WriteLine(dr[dc.ColumnName].ToString());
						}
					}
				}
			}

			string s =
                "SELECT RDB$TYPES.RDB$TYPE_NAME FROM RDB$RELATION_FIELDS RDB$RELATION_FIELDS LEFT JOIN RDB$FIELDS RDB$FIELDS ON RDB$RELATION_FIELDS.RDB$FIELD_SOURCE = RDB$FIELDS.RDB$FIELD_NAME, RDB$TYPES RDB$TYPES WHERE ((RDB$RELATION_FIELDS.RDB$RELATION_NAME = 'RDB$RELATION_FIELDS') AND (RDB$RELATION_FIELDS.RDB$FIELD_NAME = 'RDB$FIELD_SOURCE') AND (RDB$TYPES.RDB$TYPE = 0) AND (RDB$TYPES.RDB$FIELD_NAME = 'RDB$FIELD_TYPE'))";

			DataSet dt2 = objTransactHelper.ExecuteSelectDataSetNoTables(s, CommandType.Text);
		}
		
		private void btnPingServer_Click(object sender, System.EventArgs e)
		{
			try
			{
				txtFYI.Text = Solnotec.DataAccess.Net.HttpClientHelper.GetRequestResponseText(Account.SignUpMobileUrl, AccompliceDataAccess.WEB_REQUEST_TIMEOUT_IN_SEC, "");
			}
			catch(Exception ex)
			{
				try
				{
					Solnotec.DataAccess.Net.HttpClientHelper.TestAppPool(Solnotec.DataAccess.Account.AccountUri.ToString());
				}
				catch(Exception aex)
				{
					InvokeCritiqueException(aex);
				}
				InvokeCritiqueException(ex);
			}
		}
	
		private void btnCreateTable_Click(object sender, System.EventArgs e)
		{
			objTransactHelper.CreateTable("Foo");
		}

		private void btnDropTable_Click(object sender, System.EventArgs e)
		{
			objTransactHelper.DropTable("Foo");
		}


		private void cmbGuidToFind_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.KeyCode == Keys.Enter)
			{
				FindGuid();
			}
		}

		private void cmbGuidToFind_AfterEnterEditMode(object sender, System.EventArgs e)
		{
			cmbGuidToFind.Text = Solnotec.DataAccess.BitsHelper.TranslateGuidString(cmbGuidToFind.Text);
		}

		private void btnFindGuid_Click(object sender, System.EventArgs e)
		{
			cmbGuidToFind_AfterEnterEditMode(sender, e);
			FindGuid();
		}

		/// <summary>
		/// Finds a Guid in the synapse database. The Guid is used to identify a table
		/// (TableListEntry) or individual record (RowID).
		/// </summary>
		private void FindGuid()
		{
			//get a guid
			Guid guidToFind;
			try
			{
				guidToFind = Solnotec.DataAccess.BitsHelper.AssumeUnknownGuidString(cmbGuidToFind.Text);
			}
			catch
			{
				Solnotec.Controls.DataAccessMessageBox.Show("The string entered is not a valid Guid: " + cmbGuidToFind.Text, "Error - FindGuid", 
					MessageBoxButtons.OK, MessageBoxIcon.Error, mDebugFlag);
				return;
			}

			if(mDebugFlag != null && mDebugFlag(Solnotec.DataAccess.ModuleLogMask.DebugCritique))
			{
				//add to the guid box if not added already
				if(cmbGuidToFind.SelectedIndex == -1)
				{
					cmbGuidToFind.Items.Add(guidToFind.ToString().ToLower());
				}
			}

			TabsSettings tabsSettings = this.MainWindow.TabsSettings;
			tabsSettings.GetRowTemplateColumns();

			treeFoundGuids.Tag = guidToFind;
			PopulateFoundGuidTree();

			guidTabs.SelectedTab = tabGuidFinder;
		}
		
		/// <summary>
		/// Finds a Guid in the synapse database. The Guid is used to identify a table (TableListEntry) or
		/// individual record (RowID).
		/// </summary>
		private void PopulateFoundGuidTree()
		{
			treeFoundGuids.Nodes.Clear();

			//get a guid
			Guid guidToFind = (Guid)treeFoundGuids.Tag;

			UltraTreeNode root = treeFoundGuids.Nodes.Add(guidToFind.ToString().ToLower());

			//search tables
			DataTable dtTables = objTransactHelper.dsSynapse.Tables[DataAccessConstants.Names.TableList];
			foreach(DataRow dr in dtTables.Rows)
			{
				if(dr[dtTables.Columns[DataAccessConstants.Names.TableId].ColumnName] is Guid)
				{
					if(((Guid)dr[dtTables.Columns[DataAccessConstants.Names.TableId].ColumnName]).Equals(guidToFind))
					{
						UltraTreeNode n = root.Nodes.Add(String.Format("{0} is TableId for {1}", guidToFind.ToString().ToLower(), dr[dtTables.Columns[DataAccessConstants.Names.Synapse].ColumnName].ToString()));
						n.LeftImages.Add(Solnotec.DataAccess.Images.CriquetteMicroPng);
					}
				}
			}

			//search xml data
			DataTable dtXml = objTransactHelper.dsSynapse.Tables[DataAccessConstants.Names.XmlData];
			foreach(DataRow dr1 in dtXml.Rows)
			{
				UltraTreeNode n;
				if(dr1[dtXml.Columns[DataAccessConstants.Names.TableId].ColumnName] is Guid)
				{
					if(((Guid)dr1[dtXml.Columns[DataAccessConstants.Names.TableId].ColumnName]).Equals(guidToFind))
					{
						n = root.Nodes.Add(String.Format("{0} is TableId for {1}", guidToFind.ToString().ToLower(), dr1[dtXml.Columns[DataAccessConstants.Names.XmlText].ColumnName].ToString()));
						n.LeftImages.Add(Solnotec.DataAccess.Images.TeamPng);
					}
				}

				if(dr1[dtXml.Columns[DataAccessConstants.Names.RowId].ColumnName] is Guid)
				{
					if(((Guid)dr1[dtXml.Columns[DataAccessConstants.Names.RowId].ColumnName]).Equals(guidToFind))
					{
						n = root.Nodes.Add(String.Format("{0} is RowId for {1}", guidToFind.ToString().ToLower(), dr1[dtXml.Columns[DataAccessConstants.Names.XmlText].ColumnName].ToString()));
						n.LeftImages.Add(Solnotec.DataAccess.Images.TeamPng);
					}
				}

				if(dr1[dtXml.Columns[DataAccessConstants.Names.Root].ColumnName] is Guid)
				{
					if(((Guid)dr1[dtXml.Columns[DataAccessConstants.Names.Root].ColumnName]).Equals(guidToFind))
					{
						n = root.Nodes.Add(String.Format("{0} is Root for {1}", guidToFind.ToString().ToLower(), dr1[dtXml.Columns[DataAccessConstants.Names.XmlText].ColumnName].ToString()));
						n.LeftImages.Add(Solnotec.DataAccess.Images.TeamPng);
					}
				}
			}
	
			//search other guid columns
			DataSet dsFoundGuids = objTransactHelper.ExecuteSelectDataSet(string.Format("SELECT TableId, RowId FROM {0} WHERE TableId='{1}' OR RowId='{1}'", DataAccessConstants.Names.XmlData, guidToFind.ToString()), CommandType.Text);
			foreach(DataTable dt in dsFoundGuids.Tables)
			{
				foreach(DataRow dr in dt.Rows)
				{
					UltraTreeNode n;
					if(dr[DataAccessConstants.Names.TableId] is Guid)
					{
						if(((Guid)dr[DataAccessConstants.Names.TableId]).Equals(guidToFind))
						{
							n = root.Nodes.Add(String.Format("{0} is TableId for {1}", guidToFind.ToString().ToLower(), ToStringMultivariateForeignKey(dr)));
							n.LeftImages.Add(Solnotec.DataAccess.Images.TeamPng);
						}
					}

					if(dr[DataAccessConstants.Names.RowId] is Guid)
					{
						if(((Guid)dr[DataAccessConstants.Names.RowId]).Equals(guidToFind))
						{
							n = root.Nodes.Add(String.Format("{0} is RowId for {1}", guidToFind.ToString().ToLower(), ToStringMultivariateForeignKey(dr)));
							n.LeftImages.Add(Solnotec.DataAccess.Images.CriquetteMicroPng);
						}
					}
				}
			}
		}

		private void ShowRecordInForm(object recordSource, object nextObject)
		{
			DestroyRecordForm();
			if(recordSource is Solnotec.DataAccess.DocumentEntry)
			{
				WaitForSplash();
				if(mDocumentForm == null)
				{
					mDocumentForm = new DocumentForm();
				}
				if (mDocumentForm.WindowState == FormWindowState.Minimized)
                {
					mDocumentForm.WindowState = FormWindowState.Normal;
                    mDocumentForm.DockState = Solnotec.Display.WindowDockState.Docked;
                }
                else
                {
                    mDocumentForm.EnableTopHalf(false);
                    mDocumentForm.ShowIE(false);
                    mDocumentForm.ShowRtb(false);
                    mDocumentForm.ShowText(recordSource as Solnotec.DataAccess.DocumentEntry, true);
                }
				mDocumentForm.SetPosition();
				mDocumentForm.TopLevel = false;
				this.MdiParent.CreateControl();
				MAPIApp p = (MAPIApp)this.MdiParent;
				mDocumentForm.Parent = p.pnlControlMiddle;
				DestroySplash();
				mDocumentForm.Show();
			}
			else if(recordSource is Solnotec.DataAccess.NoteEntry)
			{
				if(mNoteForm == null)
				{
					mNoteForm = new NoteForm();
				}
				if (mNoteForm.WindowState == FormWindowState.Minimized)
                {
					mNoteForm.WindowState = FormWindowState.Normal;
                    mNoteForm.DockState = Solnotec.Display.WindowDockState.Docked;
                }
                else
                {
                    mNoteForm.EnableTopHalf(false);
                    mNoteForm.ShowIE(false);
                    mNoteForm.ShowText(recordSource as Solnotec.DataAccess.NoteEntry, true);
                }
				mNoteForm.SetPosition();
				mNoteForm.TopLevel = false;
				this.MdiParent.CreateControl();
				MAPIApp p = (MAPIApp)this.MdiParent;
				mNoteForm.Parent = p.pnlControlMiddle;
				mNoteForm.Show();
			}
			else if(recordSource is Solnotec.DataAccess.AttachmentEntry)
			{
				if(mAttachmentForm == null)
				{
					mAttachmentForm = new AttachmentForm();
				}
				if (mAttachmentForm.WindowState == FormWindowState.Minimized)
                {
					mAttachmentForm.WindowState = FormWindowState.Normal;
                    mAttachmentForm.DockState = Solnotec.Display.WindowDockState.Docked;
                }
                else
                {
                    mAttachmentForm.EnableTopHalf(false);
                    mAttachmentForm.ShowIE(false);
                    mAttachmentForm.ShowText(recordSource as Solnotec.DataAccess.AttachmentEntry, true);
                }
				mAttachmentForm.SetPosition();
				mAttachmentForm.TopLevel = false;
				this.MdiParent.CreateControl();
				MAPIApp p = (MAPIApp)this.MdiParent;
				mAttachmentForm.Parent = p.pnlControlMiddle;
				mAttachmentForm.Show();
			}
		}


		/// <summary>
		/// Assigns the first representative node the root of the respective data set. For synapse datasets, its the primary key. For other datasets, the filler
		/// is all values in the row delineated by a slash.
		/// </summary>
		/// <param name="dr">A synapse record.</param>
		/// <returns>The string represenation of a Synapse record given the record's database fields</returns>
		private string ToStringMultivariateForeignKey(DataRow dr)
		{
			StringBuilder sb = new StringBuilder();
			const string sSlash = "|";

			if(dr.Table.TableName == DataAccessConstants.Names.XmlData)
			{
				sb.Append(dr[DataAccessConstants.Names.XmlText].ToString());
				sb.Append(sSlash);
				sb.Append(dr[DataAccessConstants.Names.TableId].ToString());
				sb.Append(sSlash);
				sb.Append(dr[DataAccessConstants.Names.RowId].ToString());
			}
			else if(dr.Table.TableName == DataAccessConstants.Names.TableList)
			{
				sb.Append(dr[DataAccessConstants.Names.Synapse].ToString());
				sb.Append(sSlash);
				sb.Append(dr[DataAccessConstants.Names.TableId].ToString());
			}
			else
			{
				foreach(DataColumn dc in dr.Table.Columns)
				{
					sb.Append(dr[dc.ColumnName].ToString());
					sb.Append(sSlash);
				}

				//strip the final slash
				sb.Remove(sb.Length-1, 1);
			}

			return sb.ToString();
		}

		public void treeFoundGuids_Click(object sender, EventArgs e)
		{
			Point pScreen = Control.MousePosition;
			Point pClient = treeFoundGuids.PointToClient(pScreen);
			UIElement uie = this.treeFoundGuids.ControlElement.ElementFromPoint(pClient);
			ItemSearchInfo isi = new ItemSearchInfo(true);
			if(Omnifind(uie.GetAncestor(typeof(Infragistics.Win.UltraWinTree.UltraTreeNodeUIElement)) as UIElement, isi))
			{
				ShowRecordInForm(isi.FoundItem, null);
			}	
		}

		private void btnSetDashboard_Click(object sender, System.EventArgs e)
		{
			MAPIApp p = (MAPIApp)this.MdiParent;
			p.dashboardView.Width = int.Parse(this.txtDashboardWidth.Text);
		}

		private void btnGetDashboard_Click(object sender, System.EventArgs e)
		{
			MAPIApp p = (MAPIApp)this.MdiParent;
			txtDashboardWidth.Text = p.dashboardView.Width.ToString();
		}

		private void btnGetTabs_Click(object sender, System.EventArgs e)
		{
			MainWindow mainWindow = (MainWindow)this.MdiParent;
			TabsSettings tabsSettings = mainWindow.TabsSettings;
			txtTabsWidth.Text = tabsSettings.Width.ToString();
		}

		private void btnSetTabs_Click(object sender, System.EventArgs e)
		{
			MainWindow mainWindow = (MainWindow)this.MdiParent;
			TabsSettings tabsSettings = mainWindow.TabsSettings;
			tabsSettings.Width = int.Parse(this.txtTabsWidth.Text);	
		}

		private void btnGetHelper_Click(object sender, System.EventArgs e)
		{
			txtHelperWidth.Text = this.MainWindow.FramingControlsProportions.HelperSplitterPosition.ToString();
		}

		private void btnSetHelper_Click(object sender, System.EventArgs e)
		{
			this.MainWindow.FramingControlsProportions.HelperSplitterPosition = Convert.ToInt32(this.txtHelperWidth.Text);
		}

		private void btnGetHelperTabs_Click(object sender, System.EventArgs e)
		{
			btnGetHelper_Click(sender, e);
			btnGetTabs_Click(sender, e);
		}

		private void btnSetHelperTabs_Click(object sender, System.EventArgs e)
		{
			btnSetTabs_Click(sender, e);
			btnSetHelper_Click(sender, e);
		}

#endif
		private void btnSetAbsoluteHelperWidth_Click(object sender, System.EventArgs e)
		{
		}

#if FOREIGN_API // duplicates of DebugWindow.DataAndProperties/.ChecksAndAds or another product's API: stays out (see README)
		private void btnSetHelperAbsolute_Click(object sender, System.EventArgs e)
		{
			MainWindow mainWindow = (MainWindow)this.MdiParent;
			mainWindow.FramingControlsProportions.SetHelperSplitter((float)Convert.ToInt32(this.txtHelperWidthAbsolute.Text));
		}

		#region EmailHeight Debugging Shortcuts

		private void btnEmailHeight_Click(object sender, System.EventArgs e)
		{
			MainWindow mainWindow = (MainWindow)this.MdiParent;
			txtEmailHeight.Text = mainWindow.EmailWindow.DisplayRectangle.Height.ToString();
		}

		#endregion EmailHeight Debugging Shortcuts

#endif
		private void rtbTest_ContentsResized(object sender, System.Windows.Forms.ContentsResizedEventArgs e)
		{
			Console.WriteLine("rtbTest_ContentsResized() .width {0}, .height {1}", e.NewRectangle.Width, e.NewRectangle.Height);
		}

#if FOREIGN_API // duplicates of DebugWindow.DataAndProperties/.ChecksAndAds or another product's API: stays out (see README)
		private void btnAlertSignUpPortal_Click(object sender, System.EventArgs e)
		{
			objTransactHelper.ExecuteDebugSql(Solnotec.DataAccess.SchemaUpgradeHelper.InsertSignUpPortalAlertedRow(Solnotec.DataAccess.GuidHelper.CreateNewGuid(), DateTime.Now, DateTime.Now));
		}

		private void btnShowTableInspector_Click(object sender, System.EventArgs e)
		{
			Database objDatabase = new Database(objTransactHelper, false);
		}
	
		private void btnRestoreFromXml_Click(object sender, System.EventArgs e)
		{
			string sPath = Solnotec.DataAccess.QRegKey.GetChainString(DataAccessConstants.RegistryFolder, false);
			if(! Directory.Exists(sPath))
			{
				Directory.CreateDirectory(sPath);
			}
			string sFile = Path.Combine(sPath, "chunk.xml.txt");
			if(! File.Exists(sFile))
			{
				throw new Exception("Exception 53463: file does not exist: " + sFile);
			}
			else
			{
				XmlReader objReader = XmlReader.Create(sFile);
				objReader.MoveToContent();
				while (objReader.MoveToNextAttribute())
				{
					if( (objReader.Name.Equals("xmlns")) && objReader.Value.Equals("urn:schemas-microsoft-com:davmail") )
					{
						Solnotec.DataAccess.Xml.IntegratedChunk objIc = new Solnotec.DataAccess.Xml.IntegratedChunk(sFile);
						objIc.ConstructFromFile();
						objIc.Parse();
						break;
					}
					else if( (objReader.Name.Equals("xmlns")) && objReader.Value.Equals("urn:schemas-microsoft-com:datatypes") )
					{
						Solnotec.DataAccess.Xml.DiffgramChunk objDc = new Solnotec.DataAccess.Xml.DiffgramChunk(sFile);
						objDc.ConstructFromFile();
						objDc.Parse();
						break;
					}
				}
			}
		}

		private void btnBackupToXml_Click(object sender, System.EventArgs e)
		{
			string sPath = Solnotec.DataAccess.QRegKey.GetChainString(DataAccessConstants.RegistryFolder, false);
			if(! Directory.Exists(sPath))
			{
				Directory.CreateDirectory(sPath);
			}
			objTransactHelper.dsSynapse.WriteXml(Path.Combine(sPath, "chunk.xml.txt"));
		}

#endif
		#region DataColumnChangeEventHandler
		#region ColumnChanged
		///<summary>Dataset handler for synapse column change; writes the column name and proposed value to the debug output.</summary>
		private void OnColumnChanged(object sender, System.Data.DataColumnChangeEventArgs e)
		{
			System.Diagnostics.Debug.WriteLine(e.Column.ColumnName + " = " + e.ProposedValue);
		}
		#endregion ColumnChanged

		#region ColumnChanging
		///<summary>Dataset handler for synapse column changing; writes the column name and proposed value to the debug output.</summary>
		private void OnColumnChanging(object sender, System.Data.DataColumnChangeEventArgs e)
		{
			System.Diagnostics.Debug.WriteLine(e.Column.ColumnName + " = " + e.ProposedValue);
		}
		#endregion ColumnChanging
		#endregion DataColumnChangeEventHandler

#if FOREIGN_API // duplicates of DebugWindow.DataAndProperties/.ChecksAndAds or another product's API: stays out (see README)
		private void treeProperties_AfterSelect(object sender, Infragistics.Win.UltraWinTree.AfterNodeSelectEventArgs e)
		{
			eUltraMenu = UltraMenu.wmoPropertiesTreeProperties;

			//populate Test Tab controls
			if(this.treeProperties.SelectedNodes.Count > 0)
			{
				UltraTreeNode n = this.treeProperties.SelectedNodes[0];
				if(n != null)
				{
					Assembly a = Assembly.GetExecutingAssembly();
					if(n.Text.Equals("General"))
					{
						#region General
						XmlHashtable ht = new XmlHashtable();

						//Application
						ht["Product"] = a.GetCustomAttributes(typeof(AssemblyProductAttribute), true)[0];
						ht["Copyright"] = a.GetCustomAttributes(typeof(AssemblyCopyrightAttribute), true)[0];
						ht["Company"] = a.GetCustomAttributes(typeof(AssemblyCompanyAttribute), true)[0];
						ht["Trademark"] = a.GetCustomAttributes(typeof(AssemblyTrademarkAttribute), true)[0];
						ht["Title"] = mAccompliceData.WorkState.ObtainApplicationName();
						ht["Description"] = a.GetCustomAttributes(typeof(AssemblyDescriptionAttribute), true)[0];
						ht["Copyright"] = a.GetCustomAttributes(typeof(AssemblyDefaultAliasAttribute), true)[0];
						ht["Configuration"] = a.GetCustomAttributes(typeof(AssemblyConfigurationAttribute), true)[0];
						ht["Version"] = Evaluation.ApplicationVersion();

						//Operating System
						ht["Operating System"] = System.Environment.OSVersion.ToString();
						ht["Service Pack"] = System.Environment.OSVersion.ServicePack;
						ht["Platform"] = System.Environment.OSVersion.Platform.ToString();
						ht["Version String"] = System.Environment.OSVersion.VersionString;

						//System
						ht["Processor Count"] = System.Environment.ProcessorCount;
						ht["Stack Trace"] = System.Environment.StackTrace;

						//Security
						ht["User Domain Name"] = System.Environment.UserDomainName;
						ht["User Interactive"] = System.Environment.UserInteractive;
						ht["User Name"] = System.Environment.UserName;

						//Environment
						ht["Current Directory"] = System.Environment.CurrentDirectory;
						ht["Exit Code"] = System.Environment.ExitCode;
						ht["Machine Name"] = System.Environment.MachineName;
						ht["Newline"] = System.Environment.NewLine;

						//Use this instead of Console.Write, since we have no console
						txtPropertiesLog.Text = this.PropertiesLog = ht.XmlLogHash;
						#endregion General
					}
					else if(n.Text.Equals("Assemblies"))
					{
						#region Assemblies
						Assembly current = Assembly.GetCallingAssembly();
						AssemblyName curName = current.GetName();

						XmlHashtable ht = new XmlHashtable();

						foreach(AssemblyName an in current.GetReferencedAssemblies())
						{
							ht["Other - Name"] = an.Name;
							ht["Other - Name Initial Contrast"] = Evaluation.DetailedComparison(curName.Name, an.Name);

							ht["Other - oVersion"] = an.Version.ToString();
							ht["Other - oVersion Initial Contrast"] = Evaluation.DetailedComparison(curName.Version.ToString(), an.Version.ToString());

							ht["Other - CultureInfo.LCID"] = an.CultureInfo.LCID;
							ht["Other - CultureInfo.LCID Initial Contrast"] = Evaluation.DetailedComparison(curName.CultureInfo.LCID.ToString(), an.CultureInfo.LCID.ToString());

							ht["Other - CultureInfo.Name"] = an.CultureInfo.Name;
							ht["Other - CultureInfo.Name Initial Contrast"] = Evaluation.DetailedComparison(curName.CultureInfo.Name, an.CultureInfo.Name);

							ht["Other - ContentType"] = an.ContentType.ToString();
							ht["Other - ContentType Initial Contrast"] = Evaluation.DetailedComparison(curName.ContentType.ToString(), an.ContentType.ToString());

						}
						txtPropertiesLog.Text = ht.XmlLogHash;
						#endregion Assemblies
					}
					
					else if (n.Text.Equals("Versioning"))
					{
						#region Versioning
						XmlHashtable ht = new XmlHashtable();

						Assembly current = Assembly.GetCallingAssembly();
						AssemblyName curName = current.GetName();

						AssemblyName[] arname = Assembly.GetCallingAssembly().GetReferencedAssemblies();
						if(arname.Length == 0)
						{
							ht["Other Name"] = "No Referenced Assemblies";
							object[] objects = new AssemblyName[10];
							objects[0] = curName;
							ht["Objects alpha props"] = objects.GetAlphaProperties();
						}
						else
						{
							foreach(AssemblyName an in arname)
							{
								ht["Other - Name"] = an.Name;
								ht["Other - Name Initial Contrast"] = Evaluation.DetailedComparison(curName.Name, an.Name);

								ht["Other - oVersion"] = an.Version.ToString();
								ht["Other - oVersion Initial Contrast"] = Evaluation.DetailedComparison(curName.Version.ToString(), an.Version.ToString());

								ht["Other - CultureInfo.LCID"] = an.CultureInfo.LCID;
								ht["Other - CultureInfo.LCID Initial Contrast"] = Evaluation.DetailedComparison(curName.CultureInfo.LCID.ToString(), an.CultureInfo.LCID.ToString());

								ht["Other - CultureInfo.Name"] = an.CultureInfo.Name;
								ht["Other - CultureInfo.Name Initial Contrast"] = Evaluation.DetailedComparison(curName.CultureInfo.Name, an.CultureInfo.Name);

								ht["Other - ContentType"] = an.ContentType.ToString();
								ht["Other - ContentType Initial Contrast"] = Evaluation.DetailedComparison(curName.ContentType.ToString(), an.ContentType.ToString());
							}
							ht["AssemlyName[].Length"] = arname.Length;

							object [] assAtts = Assembly.GetCallingAssembly().GetCustomAttributes(typeof(System.Runtime.InteropServices.GuidAttribute), true);
							ht["AssemlyName[].Attributes"] = assAtts.Length;
							if(assAtts.Length > 0)
							{
								ht["AssemlyName[].Attributes[0].Name"] = ((System.Runtime.InteropServices.GuidAttribute)assAtts[0]).Value;
								ht["AssemlyName[].Attributes[0].ToString()"] = ((System.Runtime.InteropServices.GuidAttribute)assAtts[0]).ToString();
							}
						}
						
						XmlHashtable ht2 = new XmlHashtable();
						XmlHashtable ht3 = Solnotec.DataAccess.QRegKey.HashifyOpenNavRegistryKeys();

						string sPropertiesLog = ht.XmlLogHash + ht2.XmlLogHash + ht3.XmlLogHash;
						txtPropertiesLog.Text = this.PropertiesLog = sPropertiesLog;
						#endregion Versioning
					}
					else if (n.Text.Equals("WmiConsole"))
					{
						#region WmiConsole
						this.txtPropertiesLog.Text = WmiConsole.QecidueDetail;
						#endregion WmiConsole
					}
					else if (n.Text.Equals("QRegKey"))
					{
						XmlHashtable ht = new XmlHashtable();

						Microsoft.Win32.RegistryKey regKeyProcessInfo = Solnotec.DataAccess.QRegKey.ObtainRegistryKeyHklmHardwareDescription();

						ht["ProcessorNameString"] = "?";
						ht["Identifier"] = "?";
						ht["VendorIdentifier"] = "?";
						ht["~MHz"] = 0;

						if(System.Environment.OSVersion.Platform != PlatformID.Win32NT)
						{
							ht["Physical memory"] = 0;
						}
						else
						{
							ht["Physical memory"] = 0;
						}

						if(WmiConsole.State.Equals(QWmiState.ConnectionTo_Win32_PowerManagementEvent_In_Classic))
						{
							ht["BatteryState"] = WmiConsole.WmiPm.BatteryState.ToString();
							ht["IsPowerNotificationAvailable"] = WmiConsole.WmiPm.IsPowerNotificationAvailable.ToString();
							ht["IsBatteryInstalled"] = WmiConsole.WmiPm.IsBatteryInstalled.ToString();
							ht["PowerManagementCapabilities"] = WmiConsole.WmiPm.PowerManagementCapabilities[0].ToString();
							ht["BatteryState"] = WmiConsole.WmiPm.BatteryState.ToString();
							ht["EstimatedChargeRemaining"] = WmiConsole.WmiPm.EstimatedChargeRemaining.ToString();
							ht["EstimatedRunTime"] = WmiConsole.WmiPm.EstimatedRunTime.ToString();
						}
						else
						{
							ht["BatteryState"] = Enum.GetName(typeof(QWmiState), WmiConsole.State);
							ht["IsPowerNotificationAvailable"] = "WmiConsole_is_unavailable";
							ht["IsBatteryInstalled"] = "WmiConsole_is_unavailable";
							ht["PowerManagementCapabilities"] = "WmiConsole_is_unavailable";
							ht["BatteryState"] = "WmiConsole_is_unavailable";
							ht["EstimatedChargeRemaining"] = "WmiConsole_is_unavailable";
							ht["EstimatedRunTime"] = "WmiConsole_is_unavailable";
						}

						this.txtPropertiesLog.Text = ht.XmlLogHash;
					}
				}
			}
		}

		private void treeProperties_KeyDown(object sender, KeyEventArgs e)
		{
			if(e.Control && e.KeyCode == Keys.A)
			{
				treeProperties.Nodes.Select(true);
			}
			else if(e.Control && e.KeyCode == Keys.C)
			{
				UltraTree curTree = sender as UltraTree;
				curTree.CopyToClipboard(treeProperties.SelectedNodes, false);
			}
		}

		private void btnSelectContacts_Click(object sender, System.EventArgs e)
		{
		}

		private void btnDt_Click(object sender, System.EventArgs e)
		{
			PopulateMessageQueueTree();

			this.WaitForSplash();
			Solnotec.DataAccess.MessageQueueEntry.DebugSynchronizedTimeMKTimeDataSet();
			this.DestroySplash();
		}

		private void btnCreateItems_Click(object sender, System.EventArgs e)
		{
		}

		private void btnTestZZZZ_Click(object sender, System.EventArgs e)
		{
		}

		private void ultraButton2_Click(object sender, System.EventArgs e)
		{
			const int n = 10;
			const int niter = 10000;
			double[] d = new double[niter];
			double t0 = (double) Stopwatch.GetTimestamp();
			for(int i = 0; i < niter; i++)
			{
				d[i] = (Stopwatch.GetTimestamp()-t0) * 1000000000000 / Stopwatch.Frequency;
			}
			double[] dret = ProtocolHelper.CalculateTime(d, n);
			string ret = "";
			foreach(double f in dret)
				ret += f + "\n";
			MessageBox.Show(ret);
		}
		
		private void btnPrepopulate_Click(object sender, System.EventArgs e)
		{
		}

#endif
		#region Key Handling
#if FOREIGN_API // duplicates of DebugWindow.DataAndProperties/.ChecksAndAds or another product's API: stays out (see README)
		private void DebugWindow_KeyDown(object sender, KeyEventArgs e)
		{
			Console.WriteLine("DebugWindow key {0} event: {1}", e.ToString(), e.Handled);
			switch(e.KeyValue)
			{
				case 37:
				case 38:
				case 39:
				case 40:
				{
					SelectNewActivity((UltraGrid)this.GetControlFromTabName(tabControl1.SelectedTab.Text), e.KeyValue, false);
					e.Handled = true;
					break;
				}
				default: break;
			}
		}

#endif
		private void DebugWindow_KeyUp(object sender, KeyEventArgs e)
		{
			Console.WriteLine("DebugWindow key {0} event: {1}", e.ToString(), e.Handled);
		}

		private void DebugWindow_KeyPress(object sender, KeyPressEventArgs e)
		{
			Console.WriteLine("DebugWindow key {0} event: {1}", e.KeyChar, e.Handled);
		}
		#endregion Key Handling
	}
}
