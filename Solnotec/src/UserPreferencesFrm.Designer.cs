using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using System.Diagnostics;
using System.Globalization;

using Infragistics.Win;
using Microsoft.Win32;
using FirebirdSql.Data.FirebirdClient;
using Solnotec.WebProxy;

using IWshRuntimeLibrary;

namespace Solnotec
{
	public partial class UserPreferencesFrm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Builds the dialog; some list-bar item keys differ from tab keys, e.g. "Personal" versus
		/// "Personal Profile".
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			Infragistics.Win.ValueListItem valueListItem1 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem2 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem3 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem4 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem5 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			Infragistics.Win.ValueListItem valueListItem6 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem7 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem8 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem9 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(UserPreferencesFrm));
            Infragistics.Win.ValueListItem valueListItem10 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            Infragistics.Win.ValueListItem valueListItem11 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            Infragistics.Win.ValueListItem valueListItem12 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
            Infragistics.Win.ValueListItem valueListItem13 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
            Infragistics.Win.ValueListItem valueListItem14 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
            Infragistics.Win.ValueListItem valueListItem15 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
            Infragistics.Win.ValueListItem valueListItem16 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
            Infragistics.Win.ValueListItem valueListItem17 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.Appearance appearance19 = new Infragistics.Win.Appearance();
            Infragistics.Win.ValueListItem valueListItem18 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.Appearance appearance20 = new Infragistics.Win.Appearance();
            Infragistics.Win.ValueListItem valueListItem19 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.Appearance appearance21 = new Infragistics.Win.Appearance();
            Infragistics.Win.ValueListItem valueListItem20 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.Appearance appearance22 = new Infragistics.Win.Appearance();
            Infragistics.Win.ValueListItem valueListItem34 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.Appearance appearance23 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolTip.UltraToolTipInfo ultraToolTipInfo2 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo("If this is checked, the Note Editor opens, and your note is only created if you cli" +
                    "ck Save. If this is unchecked, a new note is created in place, where you can ed" +
                    "it it.", Infragistics.Win.ToolTipImage.Default, null, Infragistics.Win.DefaultableBoolean.Default);
            Infragistics.Win.UltraWinToolTip.UltraToolTipInfo ultraToolTipInfo3 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo("The blank area of the notes list is below all the notes. If this is checked, cl" +
                    "icking anywhere in that area will create a new note in-place, which you can then" +
                    " edit.", Infragistics.Win.ToolTipImage.Default, null, Infragistics.Win.DefaultableBoolean.Default);
            Infragistics.Win.ValueListItem valueListItem21 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem22 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem23 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem24 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem25 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem26 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem27 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem28 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem29 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.Appearance appearance26 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance27 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance28 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance29 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance30 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance31 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance32 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance33 = new Infragistics.Win.Appearance();
            Infragistics.Win.ValueListItem valueListItem30 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem31 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem32 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem33 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.UltraWinListBar.Group group1 = new Infragistics.Win.UltraWinListBar.Group(true);
            Infragistics.Win.UltraWinListBar.Item item1 = new Infragistics.Win.UltraWinListBar.Item();
            Infragistics.Win.UltraWinListBar.Item item2 = new Infragistics.Win.UltraWinListBar.Item();
            Infragistics.Win.UltraWinListBar.Item item3 = new Infragistics.Win.UltraWinListBar.Item();
            Infragistics.Win.UltraWinListBar.Item item4 = new Infragistics.Win.UltraWinListBar.Item();
            Infragistics.Win.UltraWinListBar.Item item5 = new Infragistics.Win.UltraWinListBar.Item();
            Infragistics.Win.UltraWinListBar.Item item6 = new Infragistics.Win.UltraWinListBar.Item();
            Infragistics.Win.UltraWinListBar.Item item7 = new Infragistics.Win.UltraWinListBar.Item();
            Infragistics.Win.UltraWinListBar.Item item8 = new Infragistics.Win.UltraWinListBar.Item();
            Infragistics.Win.UltraWinListBar.Item item9 = new Infragistics.Win.UltraWinListBar.Item();
            Infragistics.Win.UltraWinListBar.Item item10 = new Infragistics.Win.UltraWinListBar.Item();
            Infragistics.Win.UltraWinListBar.Item item11 = new Infragistics.Win.UltraWinListBar.Item();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab3 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab4 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab5 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab6 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.Appearance appearance34 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab7 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab8 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab9 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab10 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab11 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            this.ultraTabPageControl7 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ultraLabel11 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraGroupBox6 = new Infragistics.Win.Misc.UltraGroupBox();
            this.btnResetMsgBoxes = new Infragistics.Win.Misc.UltraButton();
            this.ultraLabel21 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraGroupBox5 = new Infragistics.Win.Misc.UltraGroupBox();
            this.chkToolbar = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.ultraGroupBox4 = new Infragistics.Win.Misc.UltraGroupBox();
            this.rdoStartWindowMode = new Infragistics.Win.UltraWinEditors.UltraOptionSet();
            this.ultraLabel20 = new Infragistics.Win.Misc.UltraLabel();
            this.chkStartWithWindows = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.lnkResetAll = new System.Windows.Forms.LinkLabel();
            this.btnApply = new Infragistics.Win.Misc.UltraButton();
            this.btnCancel = new Infragistics.Win.Misc.UltraButton();
            this.btnOK = new Infragistics.Win.Misc.UltraButton();
            this.ultraTabPageControl5 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.licenseControl2 = new LicenseControl();
            this.ultraLabel13 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraGroupBox7 = new Infragistics.Win.Misc.UltraGroupBox();
            this.contactInfoCtl = new ContactInfoCtl();
            this.ultraTabPageControl3 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ultraGroupBox3 = new Infragistics.Win.Misc.UltraGroupBox();
            this.numDefaultSnoozeDays = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.ultraLabel31 = new Infragistics.Win.Misc.UltraLabel();
            this.chkNameColumnAutoEdit = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.ultraLabel14 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraGroupBox9 = new Infragistics.Win.Misc.UltraGroupBox();
            this.rdActListShow = new Infragistics.Win.UltraWinEditors.UltraOptionSet();
            this.ultraGroupBox8 = new Infragistics.Win.Misc.UltraGroupBox();
            this.chkNewActivityOnClick = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.chkSubsInheritSuperActivities = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.ultraLabel4 = new Infragistics.Win.Misc.UltraLabel();
            this.rdoOnMyPlate = new Infragistics.Win.UltraWinEditors.UltraOptionSet();
            this.ultraLabel5 = new Infragistics.Win.Misc.UltraLabel();
            this.cmbImportance = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.ultraTabPageControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ultraLabel17 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraGroupBox11 = new Infragistics.Win.Misc.UltraGroupBox();
            this.ultraLabel7 = new Infragistics.Win.Misc.UltraLabel();
            this.cmbDragDropRole = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.ultraLabel8 = new Infragistics.Win.Misc.UltraLabel();
            this.cmbMyRole = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.ultraLabel6 = new Infragistics.Win.Misc.UltraLabel();
            this.cmbDragDropMyRole = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.ultraTabPageControl2 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ultraGroupBox15 = new Infragistics.Win.Misc.UltraGroupBox();
            this.chkAutoResolveFileAttachment = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.ultraLabel15 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraGroupBox10 = new Infragistics.Win.Misc.UltraGroupBox();
            this.chkNewNoteInEditor = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.chkNewNoteOnClick = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.ultraLabel27 = new Infragistics.Win.Misc.UltraLabel();
            this.rdoNotesSharedActivityPrivacy = new Infragistics.Win.UltraWinEditors.UltraOptionSet();
            this.ultraLabel16 = new Infragistics.Win.Misc.UltraLabel();
            this.btnChangeFont = new Infragistics.Win.Misc.UltraButton();
            this.rtfNoteSample = new System.Windows.Forms.RichTextBox();
            this.ultraLabel12 = new Infragistics.Win.Misc.UltraLabel();
            this.rdoNotesPrivacy = new Infragistics.Win.UltraWinEditors.UltraOptionSet();
            this.ultraTabPageControl4 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ultraLabel18 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraGroupBox13 = new Infragistics.Win.Misc.UltraGroupBox();
            this.ultraLabel9 = new Infragistics.Win.Misc.UltraLabel();
            this.chkSearchOthersNotes = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.cmbSearchOn = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.chkSearchOthersActivities = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.ultraTabPageControl6 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ultraLabel19 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraGroupBox2 = new Infragistics.Win.Misc.UltraGroupBox();
            this.chkBackupWeekly = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.chkBackupDaily = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.chkBackupHourly = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.rdoBackupLocation = new Infragistics.Win.UltraWinEditors.UltraOptionSet();
            this.ultraLabel25 = new Infragistics.Win.Misc.UltraLabel();
            this.btnBrowse = new Infragistics.Win.Misc.UltraButton();
            this.edBackupFolder = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ultraLabel24 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            this.chkBackupOnExit = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.chkBackupOnStart = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.ultraGroupBox1 = new Infragistics.Win.Misc.UltraGroupBox();
            this.ultraLabel10 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel3 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
            this.lblSeconds = new Infragistics.Win.Misc.UltraLabel();
            this.numEdLineCheckInterval = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lblLineCheckInterval = new Infragistics.Win.Misc.UltraLabel();
            this.chkSyncOnExit = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.chkSyncOnStart = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.chkEnableAutoSync = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.ultraTabPageControl9 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ultraGroupBox17 = new Infragistics.Win.Misc.UltraGroupBox();
            this.proxyConfigCtl = new Solnotec.WebProxy.ProxyConfigCtl();
            this.ultraLabel23 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraTabPageControl10 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ultraGroupBox12 = new Infragistics.Win.Misc.UltraGroupBox();
            this.chkUseEmailImportance = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.ultraGroupBox18 = new Infragistics.Win.Misc.UltraGroupBox();
            this.chkShowEmailBodyInTooltip = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.chkLoadEmailsAtStart = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.cmbEmailProfiles = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.lblEmailProfiles = new Infragistics.Win.Misc.UltraLabel();
            this.lblEmailClients = new Infragistics.Win.Misc.UltraLabel();
            this.cmbEmailClients = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.chkShowEmails = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.ultraLabel26 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraGroupBox14 = new Infragistics.Win.Misc.UltraGroupBox();
            this.chkStartCalCtl = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.chkShowCalendar = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.ultraTabPageControl11 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ultraGroupBox22 = new Infragistics.Win.Misc.UltraGroupBox();
            this.btnClearSyncHistory = new Infragistics.Win.Misc.UltraButton();
            this.ultraLabel30 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel22 = new Infragistics.Win.Misc.UltraLabel();
            this.optTasksSyncMode = new Infragistics.Win.UltraWinEditors.UltraOptionSet();
            this.optDeleteOnOutlookSyncDelete = new Infragistics.Win.UltraWinEditors.UltraOptionSet();
            this.ultraLabel28 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraTabPageControl12 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ultraGroupBox21 = new Infragistics.Win.Misc.UltraGroupBox();
            this.chkDrawVerticalDividers = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.chkShowWatermarks = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.ultraGroupBox20 = new Infragistics.Win.Misc.UltraGroupBox();
            this.chkSoundsEnabled = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.chkReminderSoundsEnabled = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.ultraLabel29 = new Infragistics.Win.Misc.UltraLabel();
            this.lbarSelector = new Infragistics.Win.UltraWinListBar.UltraListBar();
            this.tabCtl = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.error = new System.Windows.Forms.ErrorProvider();
            this.toolTipManager = new Infragistics.Win.UltraWinToolTip.UltraToolTipManager(this.components);
            this.ultraTabPageControl7.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox6)).BeginInit();
            this.ultraGroupBox6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox5)).BeginInit();
            this.ultraGroupBox5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox4)).BeginInit();
            this.ultraGroupBox4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.rdoStartWindowMode)).BeginInit();
            this.ultraTabPageControl5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox7)).BeginInit();
            this.ultraGroupBox7.SuspendLayout();
            this.ultraTabPageControl3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox3)).BeginInit();
            this.ultraGroupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numDefaultSnoozeDays)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox9)).BeginInit();
            this.ultraGroupBox9.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.rdActListShow)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox8)).BeginInit();
            this.ultraGroupBox8.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.rdoOnMyPlate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbImportance)).BeginInit();
            this.ultraTabPageControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox11)).BeginInit();
            this.ultraGroupBox11.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cmbDragDropRole)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbMyRole)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbDragDropMyRole)).BeginInit();
            this.ultraTabPageControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox15)).BeginInit();
            this.ultraGroupBox15.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox10)).BeginInit();
            this.ultraGroupBox10.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.rdoNotesSharedActivityPrivacy)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rdoNotesPrivacy)).BeginInit();
            this.ultraTabPageControl4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox13)).BeginInit();
            this.ultraGroupBox13.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cmbSearchOn)).BeginInit();
            this.ultraTabPageControl6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox2)).BeginInit();
            this.ultraGroupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.rdoBackupLocation)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.edBackupFolder)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).BeginInit();
            this.ultraGroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numEdLineCheckInterval)).BeginInit();
            this.ultraTabPageControl9.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox17)).BeginInit();
            this.ultraGroupBox17.SuspendLayout();
            this.ultraTabPageControl10.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox12)).BeginInit();
            this.ultraGroupBox12.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox18)).BeginInit();
            this.ultraGroupBox18.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cmbEmailProfiles)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbEmailClients)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox14)).BeginInit();
            this.ultraGroupBox14.SuspendLayout();
            this.ultraTabPageControl11.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox22)).BeginInit();
            this.ultraGroupBox22.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.optTasksSyncMode)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.optDeleteOnOutlookSyncDelete)).BeginInit();
            this.ultraTabPageControl12.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox21)).BeginInit();
            this.ultraGroupBox21.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox20)).BeginInit();
            this.ultraGroupBox20.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabCtl)).BeginInit();
            this.tabCtl.SuspendLayout();
            this.ultraTabSharedControlsPage1.SuspendLayout();
            this.SuspendLayout();
            // 
            // ultraTabPageControl7
            // 
            this.ultraTabPageControl7.Controls.Add(this.ultraLabel11);
            this.ultraTabPageControl7.Controls.Add(this.ultraGroupBox6);
            this.ultraTabPageControl7.Controls.Add(this.ultraGroupBox5);
            this.ultraTabPageControl7.Controls.Add(this.ultraGroupBox4);
            this.ultraTabPageControl7.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl7.Name = "ultraTabPageControl7";
            this.ultraTabPageControl7.Size = new System.Drawing.Size(522, 512);
            // 
            // ultraLabel11
            // 
            this.ultraLabel11.Font = new System.Drawing.Font("Microsoft Sans Serif", 16F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ultraLabel11.Location = new System.Drawing.Point(16, 8);
            this.ultraLabel11.Name = "ultraLabel11";
            this.ultraLabel11.Size = new System.Drawing.Size(100, 24);
            this.ultraLabel11.TabIndex = 0;
            this.ultraLabel11.Text = "General";
            // 
            // ultraGroupBox6
            // 
            this.ultraGroupBox6.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.RoundedSolid;
            this.ultraGroupBox6.Controls.Add(this.btnResetMsgBoxes);
            this.ultraGroupBox6.Controls.Add(this.ultraLabel21);
            this.ultraGroupBox6.Location = new System.Drawing.Point(16, 268);
            this.ultraGroupBox6.Name = "ultraGroupBox6";
            this.ultraGroupBox6.Size = new System.Drawing.Size(400, 120);
            this.ultraGroupBox6.TabIndex = 3;
            this.ultraGroupBox6.Text = "Miscellaneous";
            // 
            // btnResetMsgBoxes
            // 
            this.btnResetMsgBoxes.Location = new System.Drawing.Point(24, 36);
            this.btnResetMsgBoxes.Name = "btnResetMsgBoxes";
            this.btnResetMsgBoxes.Size = new System.Drawing.Size(136, 23);
            this.btnResetMsgBoxes.TabIndex = 0;
            this.btnResetMsgBoxes.Text = "&Reset message boxes";
            this.btnResetMsgBoxes.Click += new System.EventHandler(this.btnResetMsgBoxes_Click);
            // 
            // ultraLabel21
            // 
            this.ultraLabel21.Location = new System.Drawing.Point(168, 40);
            this.ultraLabel21.Name = "ultraLabel21";
            this.ultraLabel21.Size = new System.Drawing.Size(236, 32);
            this.ultraLabel21.TabIndex = 1;
            this.ultraLabel21.Text = "Re-enable the message boxes that I chose to not show again.";
            // 
            // ultraGroupBox5
            // 
            this.ultraGroupBox5.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.RoundedSolid;
            this.ultraGroupBox5.Controls.Add(this.chkToolbar);
            this.ultraGroupBox5.Location = new System.Drawing.Point(16, 192);
            this.ultraGroupBox5.Name = "ultraGroupBox5";
            this.ultraGroupBox5.Size = new System.Drawing.Size(400, 72);
            this.ultraGroupBox5.TabIndex = 2;
            this.ultraGroupBox5.Text = "Minibar";
            // 
            // chkToolbar
            // 
            this.chkToolbar.Location = new System.Drawing.Point(24, 24);
            this.chkToolbar.Name = "chkToolbar";
            this.chkToolbar.Size = new System.Drawing.Size(232, 20);
            this.chkToolbar.TabIndex = 0;
            this.chkToolbar.Text = "&Enable the Accomplice Minibar";
            this.chkToolbar.UseMnemonics = true;
            // 
            // ultraGroupBox4
            // 
            this.ultraGroupBox4.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.RoundedSolid;
            this.ultraGroupBox4.Controls.Add(this.rdoStartWindowMode);
            this.ultraGroupBox4.Controls.Add(this.ultraLabel20);
            this.ultraGroupBox4.Controls.Add(this.chkStartWithWindows);
            this.ultraGroupBox4.Location = new System.Drawing.Point(16, 40);
            this.ultraGroupBox4.Name = "ultraGroupBox4";
            this.ultraGroupBox4.Size = new System.Drawing.Size(400, 152);
            this.ultraGroupBox4.TabIndex = 1;
            this.ultraGroupBox4.Text = "Startup";
            // 
            // rdoStartWindowMode
            // 
            this.rdoStartWindowMode.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            this.rdoStartWindowMode.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            valueListItem1.DataValue = 2;
            valueListItem1.DisplayText = "&Maximized window";
            valueListItem2.DataValue = 0;
            valueListItem2.DisplayText = "&Normal window";
            valueListItem3.DataValue = 3;
            valueListItem3.DisplayText = "&Dashboard only";
            valueListItem4.DataValue = 1;
            valueListItem4.DisplayText = "Minimized &window";
            valueListItem5.DataValue = -1;
            valueListItem5.DisplayText = "&Last state";
            this.rdoStartWindowMode.Items.AddRange(new Infragistics.Win.ValueListItem[] {
            valueListItem1,
            valueListItem2,
            valueListItem3,
            valueListItem4,
            valueListItem5});
            this.rdoStartWindowMode.ItemSpacingVertical = 4;
            this.rdoStartWindowMode.Location = new System.Drawing.Point(144, 56);
            this.rdoStartWindowMode.Name = "rdoStartWindowMode";
            this.rdoStartWindowMode.Size = new System.Drawing.Size(120, 88);
            this.rdoStartWindowMode.TabIndex = 2;
            this.rdoStartWindowMode.UseMnemonics = true;
            // 
            // ultraLabel20
            // 
            this.ultraLabel20.Location = new System.Drawing.Point(24, 56);
            this.ultraLabel20.Name = "ultraLabel20";
            this.ultraLabel20.Size = new System.Drawing.Size(120, 24);
            this.ultraLabel20.TabIndex = 1;
            this.ultraLabel20.Text = "Show Accomplice in:";
            // 
            // chkStartWithWindows
            // 
            this.chkStartWithWindows.Location = new System.Drawing.Point(24, 24);
            this.chkStartWithWindows.Name = "chkStartWithWindows";
            this.chkStartWithWindows.Size = new System.Drawing.Size(356, 20);
            this.chkStartWithWindows.TabIndex = 0;
            this.chkStartWithWindows.Text = "&Automatically run Accomplice when I log on to Windows";
            this.chkStartWithWindows.UseMnemonics = true;
            // 
            // lnkResetAll
            // 
            this.lnkResetAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lnkResetAll.CausesValidation = false;
            this.lnkResetAll.LinkColor = System.Drawing.Color.Navy;
            this.lnkResetAll.Location = new System.Drawing.Point(16, 472);
            this.lnkResetAll.Name = "lnkResetAll";
            this.lnkResetAll.Size = new System.Drawing.Size(136, 32);
            this.lnkResetAll.TabIndex = 5;
            this.lnkResetAll.TabStop = true;
            this.lnkResetAll.Text = "Reset all preferences to their default values";
            this.lnkResetAll.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkResetAll_LinkClicked);
            // 
            // btnApply
            // 
            this.btnApply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnApply.Location = new System.Drawing.Point(426, 480);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(72, 23);
            this.btnApply.TabIndex = 8;
            this.btnApply.Text = "Apply";
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.CausesValidation = false;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(346, 480);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(72, 23);
            this.btnCancel.TabIndex = 7;
            this.btnCancel.Text = "Cancel";
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(266, 480);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(72, 23);
            this.btnOK.TabIndex = 6;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // ultraTabPageControl5
            // 
            this.ultraTabPageControl5.Controls.Add(this.licenseControl2);
            this.ultraTabPageControl5.Controls.Add(this.ultraLabel13);
            this.ultraTabPageControl5.Controls.Add(this.ultraGroupBox7);
            this.ultraTabPageControl5.Controls.Add(this.lnkResetAll);
            this.ultraTabPageControl5.Controls.Add(this.btnApply);
            this.ultraTabPageControl5.Controls.Add(this.btnCancel);
            this.ultraTabPageControl5.Controls.Add(this.btnOK);
            this.ultraTabPageControl5.Location = new System.Drawing.Point(0, 0);
            this.ultraTabPageControl5.Name = "ultraTabPageControl5";
            this.ultraTabPageControl5.Size = new System.Drawing.Size(522, 512);
            // 
            // licenseControl2
            // 
            this.licenseControl2.Location = new System.Drawing.Point(20, 320);
            this.licenseControl2.Name = "licenseControl2";
            this.licenseControl2.Size = new System.Drawing.Size(492, 80);
            this.licenseControl2.TabIndex = 9;
            // 
            // ultraLabel13
            // 
            this.ultraLabel13.CausesValidation = false;
            this.ultraLabel13.Font = new System.Drawing.Font("Microsoft Sans Serif", 16F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ultraLabel13.Location = new System.Drawing.Point(16, 8);
            this.ultraLabel13.Name = "ultraLabel13";
            this.ultraLabel13.TabIndex = 0;
            this.ultraLabel13.Text = "Personal";
            // 
            // ultraGroupBox7
            // 
            this.ultraGroupBox7.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.RoundedSolid;
            this.ultraGroupBox7.CausesValidation = false;
            this.ultraGroupBox7.Controls.Add(this.contactInfoCtl);
            this.ultraGroupBox7.Location = new System.Drawing.Point(16, 40);
            this.ultraGroupBox7.Name = "ultraGroupBox7";
            this.ultraGroupBox7.Size = new System.Drawing.Size(496, 276);
            this.ultraGroupBox7.TabIndex = 1;
            this.ultraGroupBox7.Text = "Personal data:";
            // 
            // contactInfoCtl
            // 
            this.contactInfoCtl.Alias = "";
            this.contactInfoCtl.BackColor = System.Drawing.SystemColors.Control;
            this.contactInfoCtl.FirstName = "";
            this.contactInfoCtl.LastName = "";
            this.contactInfoCtl.Location = new System.Drawing.Point(8, 16);
            this.contactInfoCtl.Modified = false;
            this.contactInfoCtl.Name = "contactInfoCtl";
            this.contactInfoCtl.ResendCodeVisible = true;
            this.contactInfoCtl.Size = new System.Drawing.Size(488, 252);
            this.contactInfoCtl.TabIndex = 0;
            this.contactInfoCtl.Validating += new System.ComponentModel.CancelEventHandler(this.contactInfoCtl_Validating);
            // 
            // ultraTabPageControl3
            // 
            this.ultraTabPageControl3.Controls.Add(this.ultraGroupBox3);
            this.ultraTabPageControl3.Controls.Add(this.ultraLabel14);
            this.ultraTabPageControl3.Controls.Add(this.ultraGroupBox9);
            this.ultraTabPageControl3.Controls.Add(this.ultraGroupBox8);
            this.ultraTabPageControl3.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl3.Name = "ultraTabPageControl3";
            this.ultraTabPageControl3.Size = new System.Drawing.Size(522, 512);
            // 
            // ultraGroupBox3
            // 
            this.ultraGroupBox3.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.RoundedSolid;
            this.ultraGroupBox3.Controls.Add(this.numDefaultSnoozeDays);
            this.ultraGroupBox3.Controls.Add(this.ultraLabel31);
            this.ultraGroupBox3.Controls.Add(this.chkNameColumnAutoEdit);
            this.ultraGroupBox3.Location = new System.Drawing.Point(16, 300);
            this.ultraGroupBox3.Name = "ultraGroupBox3";
            this.ultraGroupBox3.Size = new System.Drawing.Size(400, 116);
            this.ultraGroupBox3.TabIndex = 3;
            this.ultraGroupBox3.Text = "Miscellaneous";
            // 
            // numDefaultSnoozeDays
            // 
            this.numDefaultSnoozeDays.Location = new System.Drawing.Point(272, 60);
            this.numDefaultSnoozeDays.MaskDisplayMode = Infragistics.Win.UltraWinMaskedEdit.MaskMode.IncludeLiteralsWithPadding;
            this.numDefaultSnoozeDays.MaskInput = "nn";
            this.numDefaultSnoozeDays.MaxValue = ((object)(32768));
            this.numDefaultSnoozeDays.MinValue = ((object)(1));
            this.numDefaultSnoozeDays.Name = "numDefaultSnoozeDays";
            this.numDefaultSnoozeDays.PromptChar = ' ';
            this.numDefaultSnoozeDays.Size = new System.Drawing.Size(60, 21);
            this.numDefaultSnoozeDays.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;
            this.numDefaultSnoozeDays.TabIndex = 8;
            this.numDefaultSnoozeDays.Value = ((object)(1));
            // 
            // ultraLabel31
            // 
            appearance2.TextVAlignAsString = "Middle";
            this.ultraLabel31.Appearance = appearance2;
            this.ultraLabel31.Location = new System.Drawing.Point(24, 60);
            this.ultraLabel31.Name = "ultraLabel31";
            this.ultraLabel31.Size = new System.Drawing.Size(244, 20);
            this.ultraLabel31.TabIndex = 1;
            this.ultraLabel31.Text = "Default number of days to snooze an activity:";
            // 
            // chkNameColumnAutoEdit
            // 
            this.chkNameColumnAutoEdit.Location = new System.Drawing.Point(24, 24);
            this.chkNameColumnAutoEdit.Name = "chkNameColumnAutoEdit";
            this.chkNameColumnAutoEdit.Size = new System.Drawing.Size(360, 20);
            this.chkNameColumnAutoEdit.TabIndex = 0;
            this.chkNameColumnAutoEdit.Text = "Clicking on the Description automatically starts editing it";
            this.chkNameColumnAutoEdit.UseMnemonics = true;
            // 
            // ultraLabel14
            // 
            this.ultraLabel14.Font = new System.Drawing.Font("Microsoft Sans Serif", 16F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ultraLabel14.Location = new System.Drawing.Point(16, 8);
            this.ultraLabel14.Name = "ultraLabel14";
            this.ultraLabel14.TabIndex = 0;
            this.ultraLabel14.Text = "Activities";
            // 
            // ultraGroupBox9
            // 
            this.ultraGroupBox9.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.RoundedSolid;
            this.ultraGroupBox9.Controls.Add(this.rdActListShow);
            this.ultraGroupBox9.Location = new System.Drawing.Point(16, 200);
            this.ultraGroupBox9.Name = "ultraGroupBox9";
            this.ultraGroupBox9.Size = new System.Drawing.Size(400, 88);
            this.ultraGroupBox9.TabIndex = 2;
            this.ultraGroupBox9.Text = "When Accomplice starts, show the activities list:";
            // 
            // rdActListShow
            // 
            this.rdActListShow.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            valueListItem6.DataValue = 0;
            valueListItem6.DisplayText = "As an &outline";
            valueListItem7.DataValue = 1;
            valueListItem7.DisplayText = "As a &list";
            valueListItem8.DataValue = 2;
            valueListItem8.DisplayText = "As the L&ast view";
            this.rdActListShow.Items.AddRange(new Infragistics.Win.ValueListItem[] {
            valueListItem6,
            valueListItem7,
            valueListItem8});
            this.rdActListShow.ItemSpacingVertical = 4;
            this.rdActListShow.Location = new System.Drawing.Point(24, 24);
            this.rdActListShow.Name = "rdActListShow";
            this.rdActListShow.Size = new System.Drawing.Size(152, 56);
            this.rdActListShow.TabIndex = 0;
            this.rdActListShow.UseMnemonics = true;
            // 
            // ultraGroupBox8
            // 
            this.ultraGroupBox8.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.RoundedSolid;
            this.ultraGroupBox8.Controls.Add(this.chkNewActivityOnClick);
            this.ultraGroupBox8.Controls.Add(this.chkSubsInheritSuperActivities);
            this.ultraGroupBox8.Controls.Add(this.ultraLabel4);
            this.ultraGroupBox8.Controls.Add(this.rdoOnMyPlate);
            this.ultraGroupBox8.Controls.Add(this.ultraLabel5);
            this.ultraGroupBox8.Controls.Add(this.cmbImportance);
            this.ultraGroupBox8.Location = new System.Drawing.Point(16, 40);
            this.ultraGroupBox8.Name = "ultraGroupBox8";
            this.ultraGroupBox8.Size = new System.Drawing.Size(400, 148);
            this.ultraGroupBox8.TabIndex = 1;
            this.ultraGroupBox8.Text = "Creating new activities";
            // 
            // chkNewActivityOnClick
            // 
            this.chkNewActivityOnClick.Location = new System.Drawing.Point(24, 24);
            this.chkNewActivityOnClick.Name = "chkNewActivityOnClick";
            this.chkNewActivityOnClick.Size = new System.Drawing.Size(368, 28);
            this.chkNewActivityOnClick.TabIndex = 1;
            this.chkNewActivityOnClick.Text = "Clicking in the blank area of the activities list creates a new activity.";
            // 
            // chkSubsInheritSuperActivities
            // 
            this.chkSubsInheritSuperActivities.Location = new System.Drawing.Point(24, 116);
            this.chkSubsInheritSuperActivities.Name = "chkSubsInheritSuperActivities";
            this.chkSubsInheritSuperActivities.Size = new System.Drawing.Size(360, 24);
            this.chkSubsInheritSuperActivities.TabIndex = 6;
            this.chkSubsInheritSuperActivities.Text = "&New sub-activities inherit their properties from their super-activity";
            this.chkSubsInheritSuperActivities.UseMnemonics = true;
            // 
            // ultraLabel4
            // 
            this.ultraLabel4.Location = new System.Drawing.Point(24, 92);
            this.ultraLabel4.Name = "ultraLabel4";
            this.ultraLabel4.Size = new System.Drawing.Size(40, 16);
            this.ultraLabel4.TabIndex = 4;
            this.ultraLabel4.Text = "Put it:";
            // 
            // rdoOnMyPlate
            // 
            this.rdoOnMyPlate.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            this.rdoOnMyPlate.ImageTransparentColor = System.Drawing.Color.Magenta;
            appearance3.Image = ((object)(resources.GetObject("appearance2.Image")));
            valueListItem9.Appearance = appearance3;
            valueListItem9.DataValue = 1;
            valueListItem9.DisplayText = "o&n my plate";
            appearance12.Image = ((object)(resources.GetObject("appearance3.Image")));
            valueListItem10.Appearance = appearance12;
            valueListItem10.DataValue = 0;
            valueListItem10.DisplayText = "o&ff my Plate";
            this.rdoOnMyPlate.Items.AddRange(new Infragistics.Win.ValueListItem[] {
            valueListItem9,
            valueListItem10});
            this.rdoOnMyPlate.Location = new System.Drawing.Point(72, 92);
            this.rdoOnMyPlate.Name = "rdoOnMyPlate";
            this.rdoOnMyPlate.Size = new System.Drawing.Size(200, 16);
            this.rdoOnMyPlate.TabIndex = 5;
            this.rdoOnMyPlate.UseMnemonics = true;
            // 
            // ultraLabel5
            // 
            this.ultraLabel5.Location = new System.Drawing.Point(24, 60);
            this.ultraLabel5.Name = "ultraLabel5";
            this.ultraLabel5.Size = new System.Drawing.Size(104, 16);
            this.ultraLabel5.TabIndex = 2;
            this.ultraLabel5.Text = "&Set importance to:";
            // 
            // cmbImportance
            // 
            this.cmbImportance.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            this.cmbImportance.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            appearance13.Image = ((object)(resources.GetObject("appearance4.Image")));
            valueListItem11.Appearance = appearance13;
            valueListItem11.DataValue = 0;
            valueListItem11.DisplayText = "Not specified";
            appearance14.Image = ((object)(resources.GetObject("appearance5.Image")));
            valueListItem12.Appearance = appearance14;
            valueListItem12.DataValue = 1;
            valueListItem12.DisplayText = "Want to do it";
            appearance15.Image = ((object)(resources.GetObject("appearance6.Image")));
            valueListItem13.Appearance = appearance15;
            valueListItem13.DataValue = 2;
            valueListItem13.DisplayText = "Should do it";
            appearance16.Image = ((object)(resources.GetObject("appearance7.Image")));
            valueListItem14.Appearance = appearance16;
            valueListItem14.DataValue = 3;
            valueListItem14.DisplayText = "Must do it";
            this.cmbImportance.Items.AddRange(new Infragistics.Win.ValueListItem[] {
            valueListItem11,
            valueListItem12,
            valueListItem13,
            valueListItem14});
            this.cmbImportance.Location = new System.Drawing.Point(128, 56);
            this.cmbImportance.Name = "cmbImportance";
            this.cmbImportance.Nullable = false;
            this.cmbImportance.Size = new System.Drawing.Size(124, 21);
            this.cmbImportance.TabIndex = 3;
            this.cmbImportance.Text = "Not specified";
            // 
            // ultraTabPageControl1
            // 
            this.ultraTabPageControl1.Controls.Add(this.ultraLabel17);
            this.ultraTabPageControl1.Controls.Add(this.ultraGroupBox11);
            this.ultraTabPageControl1.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl1.Name = "ultraTabPageControl1";
            this.ultraTabPageControl1.Size = new System.Drawing.Size(522, 512);
            // 
            // ultraLabel17
            // 
            this.ultraLabel17.Font = new System.Drawing.Font("Microsoft Sans Serif", 16F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ultraLabel17.Location = new System.Drawing.Point(16, 8);
            this.ultraLabel17.Name = "ultraLabel17";
            this.ultraLabel17.Size = new System.Drawing.Size(100, 32);
            this.ultraLabel17.TabIndex = 0;
            this.ultraLabel17.Text = "Sharing";
            // 
            // ultraGroupBox11
            // 
            this.ultraGroupBox11.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.RoundedSolid;
            this.ultraGroupBox11.Controls.Add(this.ultraLabel7);
            this.ultraGroupBox11.Controls.Add(this.cmbDragDropRole);
            this.ultraGroupBox11.Controls.Add(this.ultraLabel8);
            this.ultraGroupBox11.Controls.Add(this.cmbMyRole);
            this.ultraGroupBox11.Controls.Add(this.ultraLabel6);
            this.ultraGroupBox11.Controls.Add(this.cmbDragDropMyRole);
            this.ultraGroupBox11.Location = new System.Drawing.Point(16, 48);
            this.ultraGroupBox11.Name = "ultraGroupBox11";
            this.ultraGroupBox11.Size = new System.Drawing.Size(476, 132);
            this.ultraGroupBox11.TabIndex = 1;
            this.ultraGroupBox11.Text = "Roles";
            // 
            // ultraLabel7
            // 
            this.ultraLabel7.Location = new System.Drawing.Point(64, 96);
            this.ultraLabel7.Name = "ultraLabel7";
            this.ultraLabel7.Size = new System.Drawing.Size(248, 15);
            this.ultraLabel7.TabIndex = 10;
            this.ultraLabel7.Text = "&and then my default role should be:";
            // 
            // cmbDragDropRole
            // 
            this.cmbDragDropRole.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            appearance17.Image = ((object)(resources.GetObject("appearance8.Image")));
            valueListItem15.Appearance = appearance17;
            valueListItem15.DataValue = 1;
            valueListItem15.DisplayText = "Just a team member";
            appearance18.Image = ((object)(resources.GetObject("appearance9.Image")));
            valueListItem16.Appearance = appearance18;
            valueListItem16.DataValue = 2;
            valueListItem16.DisplayText = "An owner";
            this.cmbDragDropRole.Items.AddRange(new Infragistics.Win.ValueListItem[] {
            valueListItem15,
            valueListItem16});
            this.cmbDragDropRole.Location = new System.Drawing.Point(316, 64);
            this.cmbDragDropRole.Name = "cmbDragDropRole";
            this.cmbDragDropRole.Nullable = false;
            this.cmbDragDropRole.Size = new System.Drawing.Size(160, 21);
            this.cmbDragDropRole.TabIndex = 3;
            this.cmbDragDropRole.ValueChanged += new System.EventHandler(this.cmbDragDropRole_ValueChanged);
            // 
            // ultraLabel8
            // 
            this.ultraLabel8.Location = new System.Drawing.Point(28, 68);
            this.ultraLabel8.Name = "ultraLabel8";
            this.ultraLabel8.Size = new System.Drawing.Size(284, 20);
            this.ultraLabel8.TabIndex = 2;
            this.ultraLabel8.Text = "When I &drag an activity to a contact, make that contact:";
            // 
            // cmbMyRole
            // 
            this.cmbMyRole.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            appearance19.Image = ((object)(resources.GetObject("appearance10.Image")));
            valueListItem17.Appearance = appearance19;
            valueListItem17.DataValue = 1;
            valueListItem17.DisplayText = "Assign the first team member as the owner";
            appearance20.Image = ((object)(resources.GetObject("appearance11.Image")));
            valueListItem18.Appearance = appearance20;
            valueListItem18.DataValue = 2;
            valueListItem18.DisplayText = "Assign me as the owner";
            appearance21.Image = ((object)(resources.GetObject("appearance12.Image")));
            valueListItem19.Appearance = appearance21;
            valueListItem19.DataValue = 0;
            valueListItem19.DisplayText = "Assign to no one";
            this.cmbMyRole.Items.AddRange(new Infragistics.Win.ValueListItem[] {
            valueListItem17,
            valueListItem18,
            valueListItem19});
            this.cmbMyRole.Location = new System.Drawing.Point(216, 24);
            this.cmbMyRole.Name = "cmbMyRole";
            this.cmbMyRole.Nullable = false;
            this.cmbMyRole.Size = new System.Drawing.Size(260, 21);
            this.cmbMyRole.TabIndex = 1;
            // 
            // ultraLabel6
            // 
            this.ultraLabel6.Location = new System.Drawing.Point(28, 27);
            this.ultraLabel6.Name = "ultraLabel6";
            this.ultraLabel6.Size = new System.Drawing.Size(256, 15);
            this.ultraLabel6.TabIndex = 0;
            this.ultraLabel6.Text = "When I &share an activity, by default:";
            // 
            // cmbDragDropMyRole
            // 
            this.cmbDragDropMyRole.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            appearance22.Image = ((object)(resources.GetObject("appearance13.Image")));
            valueListItem20.Appearance = appearance22;
            valueListItem20.DataValue = 1;
            valueListItem20.DisplayText = "Just a team member";
            appearance23.Image = ((object)(resources.GetObject("appearance14.Image")));
            valueListItem34.Appearance = appearance23;
            valueListItem34.DataValue = 2;
            valueListItem34.DisplayText = "An owner";
            this.cmbDragDropMyRole.Items.AddRange(new Infragistics.Win.ValueListItem[] {
            valueListItem20,
            valueListItem34});
            this.cmbDragDropMyRole.Location = new System.Drawing.Point(316, 92);
            this.cmbDragDropMyRole.Name = "cmbDragDropMyRole";
            this.cmbDragDropMyRole.Nullable = false;
            this.cmbDragDropMyRole.Size = new System.Drawing.Size(160, 21);
            this.cmbDragDropMyRole.TabIndex = 9;
            this.cmbDragDropMyRole.ValueChanged += new System.EventHandler(this.cmbDragDropMyRole_ValueChanged);
            // 
            // ultraTabPageControl2
            // 
            this.ultraTabPageControl2.Controls.Add(this.ultraGroupBox15);
            this.ultraTabPageControl2.Controls.Add(this.ultraLabel15);
            this.ultraTabPageControl2.Controls.Add(this.ultraGroupBox10);
            this.ultraTabPageControl2.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl2.Name = "ultraTabPageControl2";
            this.ultraTabPageControl2.Size = new System.Drawing.Size(522, 512);
            // 
            // ultraGroupBox15
            // 
            this.ultraGroupBox15.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.RoundedSolid;
            this.ultraGroupBox15.Controls.Add(this.chkAutoResolveFileAttachment);
            this.ultraGroupBox15.Location = new System.Drawing.Point(16, 256);
            this.ultraGroupBox15.Name = "ultraGroupBox15";
            this.ultraGroupBox15.Size = new System.Drawing.Size(408, 60);
            this.ultraGroupBox15.TabIndex = 2;
            this.ultraGroupBox15.Text = "Attachments";
            // 
            // chkAutoResolveFileAttachment
            // 
            this.chkAutoResolveFileAttachment.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.chkAutoResolveFileAttachment.Location = new System.Drawing.Point(28, 24);
            this.chkAutoResolveFileAttachment.Name = "chkAutoResolveFileAttachment";
            this.chkAutoResolveFileAttachment.Size = new System.Drawing.Size(380, 26);
            this.chkAutoResolveFileAttachment.TabIndex = 0;
            this.chkAutoResolveFileAttachment.Text = "Automatically change file locations to their shared locations, when possible (e.g" +
                ". S:summary.ppt becomes \\\\Shared\\summary.ppt)";
            // 
            // ultraLabel15
            // 
            this.ultraLabel15.Font = new System.Drawing.Font("Microsoft Sans Serif", 16F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ultraLabel15.Location = new System.Drawing.Point(16, 8);
            this.ultraLabel15.Name = "ultraLabel15";
            this.ultraLabel15.Size = new System.Drawing.Size(300, 23);
            this.ultraLabel15.TabIndex = 0;
            this.ultraLabel15.Text = "Notes and Attachments";
            // 
            // ultraGroupBox10
            // 
            this.ultraGroupBox10.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.RoundedSolid;
            this.ultraGroupBox10.Controls.Add(this.chkNewNoteInEditor);
            this.ultraGroupBox10.Controls.Add(this.chkNewNoteOnClick);
            this.ultraGroupBox10.Controls.Add(this.ultraLabel27);
            this.ultraGroupBox10.Controls.Add(this.rdoNotesSharedActivityPrivacy);
            this.ultraGroupBox10.Controls.Add(this.ultraLabel16);
            this.ultraGroupBox10.Controls.Add(this.btnChangeFont);
            this.ultraGroupBox10.Controls.Add(this.rtfNoteSample);
            this.ultraGroupBox10.Controls.Add(this.ultraLabel12);
            this.ultraGroupBox10.Controls.Add(this.rdoNotesPrivacy);
            this.ultraGroupBox10.Location = new System.Drawing.Point(16, 40);
            this.ultraGroupBox10.Name = "ultraGroupBox10";
            this.ultraGroupBox10.Size = new System.Drawing.Size(408, 212);
            this.ultraGroupBox10.TabIndex = 1;
            this.ultraGroupBox10.Text = "Creating new notes";
            // 
            // chkNewNoteInEditor
            // 
            this.chkNewNoteInEditor.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.chkNewNoteInEditor.Location = new System.Drawing.Point(24, 24);
            this.chkNewNoteInEditor.Name = "chkNewNoteInEditor";
            this.chkNewNoteInEditor.Size = new System.Drawing.Size(380, 16);
            this.chkNewNoteInEditor.TabIndex = 8;
            this.chkNewNoteInEditor.Text = "Clicking \"New\" opens up a new note in the Note Editor";
            ultraToolTipInfo2.ToolTipText = "If this is checked, the Note Editor opens, and your note is only created if you c" +
                "lick Save. If this is unchecked, a new note is created in place, where you can " +
                "edit it.";
            this.toolTipManager.SetUltraToolTip(this.chkNewNoteInEditor, ultraToolTipInfo2);
            // 
            // chkNewNoteOnClick
            // 
            this.chkNewNoteOnClick.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.chkNewNoteOnClick.Location = new System.Drawing.Point(24, 52);
            this.chkNewNoteOnClick.Name = "chkNewNoteOnClick";
            this.chkNewNoteOnClick.Size = new System.Drawing.Size(380, 16);
            this.chkNewNoteOnClick.TabIndex = 0;
            this.chkNewNoteOnClick.Text = "Clicking in the blank area of the notes lists creates a new note.";
            ultraToolTipInfo3.ToolTipText = "The blank area of the notes list is below all the notes. If this is checked, cli" +
                "cking anywhere in that area will create a new note in-place, which you can then" +
                " edit.";
            this.toolTipManager.SetUltraToolTip(this.chkNewNoteOnClick, ultraToolTipInfo3);
            // 
            // ultraLabel27
            // 
            this.ultraLabel27.Location = new System.Drawing.Point(24, 104);
            this.ultraLabel27.Name = "ultraLabel27";
            this.ultraLabel27.Size = new System.Drawing.Size(228, 16);
            this.ultraLabel27.TabIndex = 3;
            this.ultraLabel27.Text = "New notes created on shared activities are:";
            // 
            // rdoNotesSharedActivityPrivacy
            // 
            this.rdoNotesSharedActivityPrivacy.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            valueListItem21.DataValue = 1;
            valueListItem21.DisplayText = "&Sharable";
            valueListItem22.DataValue = 0;
            valueListItem22.DisplayText = "&Private";
            this.rdoNotesSharedActivityPrivacy.Items.AddRange(new Infragistics.Win.ValueListItem[] {
            valueListItem21,
            valueListItem22});
            this.rdoNotesSharedActivityPrivacy.ItemSpacingHorizontal = 4;
            this.rdoNotesSharedActivityPrivacy.ItemSpacingVertical = 4;
            this.rdoNotesSharedActivityPrivacy.Location = new System.Drawing.Point(256, 104);
            this.rdoNotesSharedActivityPrivacy.Name = "rdoNotesSharedActivityPrivacy";
            this.rdoNotesSharedActivityPrivacy.Size = new System.Drawing.Size(152, 16);
            this.rdoNotesSharedActivityPrivacy.TabIndex = 4;
            this.rdoNotesSharedActivityPrivacy.UseMnemonics = true;
            // 
            // ultraLabel16
            // 
            this.ultraLabel16.Location = new System.Drawing.Point(24, 128);
            this.ultraLabel16.Name = "ultraLabel16";
            this.ultraLabel16.Size = new System.Drawing.Size(248, 16);
            this.ultraLabel16.TabIndex = 5;
            this.ultraLabel16.Text = "Initial font, size, style and color of the notes text:";
            // 
            // btnChangeFont
            // 
            this.btnChangeFont.Location = new System.Drawing.Point(316, 152);
            this.btnChangeFont.Name = "btnChangeFont";
            this.btnChangeFont.Size = new System.Drawing.Size(80, 23);
            this.btnChangeFont.TabIndex = 7;
            this.btnChangeFont.Text = "&Change...";
            this.btnChangeFont.Click += new System.EventHandler(this.btnChangeFont_Click);
            // 
            // rtfNoteSample
            // 
            this.rtfNoteSample.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rtfNoteSample.Location = new System.Drawing.Point(36, 152);
            this.rtfNoteSample.Multiline = false;
            this.rtfNoteSample.Name = "rtfNoteSample";
            this.rtfNoteSample.ReadOnly = true;
            this.rtfNoteSample.Size = new System.Drawing.Size(272, 48);
            this.rtfNoteSample.TabIndex = 6;
            this.rtfNoteSample.Text = "New note\'s sample text.";
            // 
            // ultraLabel12
            // 
            this.ultraLabel12.Location = new System.Drawing.Point(24, 80);
            this.ultraLabel12.Name = "ultraLabel12";
            this.ultraLabel12.Size = new System.Drawing.Size(228, 16);
            this.ultraLabel12.TabIndex = 1;
            this.ultraLabel12.Text = "New notes are (by default) :";
            // 
            // rdoNotesPrivacy
            // 
            this.rdoNotesPrivacy.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            valueListItem23.DataValue = 1;
            valueListItem23.DisplayText = "&Sharable";
            valueListItem24.DataValue = 0;
            valueListItem24.DisplayText = "&Private";
            this.rdoNotesPrivacy.Items.AddRange(new Infragistics.Win.ValueListItem[] {
            valueListItem23,
            valueListItem24});
            this.rdoNotesPrivacy.ItemSpacingHorizontal = 4;
            this.rdoNotesPrivacy.ItemSpacingVertical = 4;
            this.rdoNotesPrivacy.Location = new System.Drawing.Point(256, 80);
            this.rdoNotesPrivacy.Name = "rdoNotesPrivacy";
            this.rdoNotesPrivacy.Size = new System.Drawing.Size(152, 16);
            this.rdoNotesPrivacy.TabIndex = 2;
            this.rdoNotesPrivacy.UseMnemonics = true;
            // 
            // ultraTabPageControl4
            // 
            this.ultraTabPageControl4.Controls.Add(this.ultraLabel18);
            this.ultraTabPageControl4.Controls.Add(this.ultraGroupBox13);
            this.ultraTabPageControl4.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl4.Name = "ultraTabPageControl4";
            this.ultraTabPageControl4.Size = new System.Drawing.Size(522, 512);
            // 
            // ultraLabel18
            // 
            this.ultraLabel18.Font = new System.Drawing.Font("Microsoft Sans Serif", 16F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ultraLabel18.Location = new System.Drawing.Point(16, 8);
            this.ultraLabel18.Name = "ultraLabel18";
            this.ultraLabel18.TabIndex = 0;
            this.ultraLabel18.Text = "Search";
            // 
            // ultraGroupBox13
            // 
            this.ultraGroupBox13.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.RoundedSolid;
            this.ultraGroupBox13.Controls.Add(this.ultraLabel9);
            this.ultraGroupBox13.Controls.Add(this.chkSearchOthersNotes);
            this.ultraGroupBox13.Controls.Add(this.cmbSearchOn);
            this.ultraGroupBox13.Controls.Add(this.chkSearchOthersActivities);
            this.ultraGroupBox13.Location = new System.Drawing.Point(16, 40);
            this.ultraGroupBox13.Name = "ultraGroupBox13";
            this.ultraGroupBox13.Size = new System.Drawing.Size(400, 112);
            this.ultraGroupBox13.TabIndex = 1;
            this.ultraGroupBox13.Text = "Search";
            // 
            // ultraLabel9
            // 
            this.ultraLabel9.Enabled = false;
            this.ultraLabel9.Location = new System.Drawing.Point(28, 84);
            this.ultraLabel9.Name = "ultraLabel9";
            this.ultraLabel9.Size = new System.Drawing.Size(64, 16);
            this.ultraLabel9.TabIndex = 2;
            this.ultraLabel9.Text = "Search on";
            // 
            // chkSearchOthersNotes
            // 
            this.chkSearchOthersNotes.Location = new System.Drawing.Point(28, 48);
            this.chkSearchOthersNotes.Name = "chkSearchOthersNotes";
            this.chkSearchOthersNotes.Size = new System.Drawing.Size(168, 20);
            this.chkSearchOthersNotes.TabIndex = 1;
            this.chkSearchOthersNotes.Text = "Include other people\'s &notes";
            this.chkSearchOthersNotes.UseMnemonics = true;
            // 
            // cmbSearchOn
            // 
            this.cmbSearchOn.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            this.cmbSearchOn.Enabled = false;
            valueListItem25.DataValue = 0;
            valueListItem25.DisplayText = "All words";
            valueListItem26.DataValue = 1;
            valueListItem26.DisplayText = "Any word";
            valueListItem27.DataValue = 2;
            valueListItem27.DisplayText = "Entire phrase";
            this.cmbSearchOn.Items.AddRange(new Infragistics.Win.ValueListItem[] {
            valueListItem25,
            valueListItem26,
            valueListItem27});
            this.cmbSearchOn.Location = new System.Drawing.Point(92, 80);
            this.cmbSearchOn.Name = "cmbSearchOn";
            this.cmbSearchOn.Nullable = false;
            this.cmbSearchOn.Size = new System.Drawing.Size(116, 21);
            this.cmbSearchOn.TabIndex = 3;
            // 
            // chkSearchOthersActivities
            // 
            this.chkSearchOthersActivities.Location = new System.Drawing.Point(28, 24);
            this.chkSearchOthersActivities.Name = "chkSearchOthersActivities";
            this.chkSearchOthersActivities.Size = new System.Drawing.Size(184, 20);
            this.chkSearchOthersActivities.TabIndex = 0;
            this.chkSearchOthersActivities.Text = "Include other people\'s &activities";
            this.chkSearchOthersActivities.UseMnemonics = true;
            // 
            // ultraTabPageControl6
            // 
            this.ultraTabPageControl6.Controls.Add(this.ultraLabel19);
            this.ultraTabPageControl6.Controls.Add(this.ultraGroupBox2);
            this.ultraTabPageControl6.Controls.Add(this.ultraGroupBox1);
            this.ultraTabPageControl6.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl6.Name = "ultraTabPageControl6";
            this.ultraTabPageControl6.Size = new System.Drawing.Size(522, 512);
            // 
            // ultraLabel19
            // 
            this.ultraLabel19.Font = new System.Drawing.Font("Microsoft Sans Serif", 16F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ultraLabel19.Location = new System.Drawing.Point(16, 8);
            this.ultraLabel19.Name = "ultraLabel19";
            this.ultraLabel19.Size = new System.Drawing.Size(208, 23);
            this.ultraLabel19.TabIndex = 0;
            this.ultraLabel19.Text = "Automatic Actions";
            // 
            // ultraGroupBox2
            // 
            this.ultraGroupBox2.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.RoundedSolid;
            this.ultraGroupBox2.Controls.Add(this.chkBackupWeekly);
            this.ultraGroupBox2.Controls.Add(this.chkBackupDaily);
            this.ultraGroupBox2.Controls.Add(this.chkBackupHourly);
            this.ultraGroupBox2.Controls.Add(this.rdoBackupLocation);
            this.ultraGroupBox2.Controls.Add(this.ultraLabel25);
            this.ultraGroupBox2.Controls.Add(this.btnBrowse);
            this.ultraGroupBox2.Controls.Add(this.edBackupFolder);
            this.ultraGroupBox2.Controls.Add(this.ultraLabel24);
            this.ultraGroupBox2.Controls.Add(this.ultraLabel1);
            this.ultraGroupBox2.Controls.Add(this.chkBackupOnExit);
            this.ultraGroupBox2.Controls.Add(this.chkBackupOnStart);
            this.ultraGroupBox2.Location = new System.Drawing.Point(8, 168);
            this.ultraGroupBox2.Name = "ultraGroupBox2";
            this.ultraGroupBox2.Size = new System.Drawing.Size(424, 240);
            this.ultraGroupBox2.TabIndex = 2;
            this.ultraGroupBox2.Text = "Backup My Data";
            // 
            // chkBackupWeekly
            // 
            this.chkBackupWeekly.Location = new System.Drawing.Point(248, 56);
            this.chkBackupWeekly.Name = "chkBackupWeekly";
            this.chkBackupWeekly.Size = new System.Drawing.Size(108, 20);
            this.chkBackupWeekly.TabIndex = 10;
            this.chkBackupWeekly.Text = "Backup Weekly";
            // 
            // chkBackupDaily
            // 
            this.chkBackupDaily.Location = new System.Drawing.Point(132, 56);
            this.chkBackupDaily.Name = "chkBackupDaily";
            this.chkBackupDaily.Size = new System.Drawing.Size(96, 20);
            this.chkBackupDaily.TabIndex = 9;
            this.chkBackupDaily.Text = "Backup Daily";
            // 
            // chkBackupHourly
            // 
            this.chkBackupHourly.Location = new System.Drawing.Point(20, 56);
            this.chkBackupHourly.Name = "chkBackupHourly";
            this.chkBackupHourly.Size = new System.Drawing.Size(96, 20);
            this.chkBackupHourly.TabIndex = 4;
            this.chkBackupHourly.Text = "Backup Hourly";
            // 
            // rdoBackupLocation
            // 
            this.rdoBackupLocation.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            valueListItem28.DataValue = false;
            valueListItem28.DisplayText = "Default Location";
            valueListItem29.DataValue = true;
            valueListItem29.DisplayText = "Custom Location";
            this.rdoBackupLocation.Items.AddRange(new Infragistics.Win.ValueListItem[] {
            valueListItem28,
            valueListItem29});
            this.rdoBackupLocation.ItemSpacingHorizontal = 4;
            this.rdoBackupLocation.ItemSpacingVertical = 4;
            this.rdoBackupLocation.Location = new System.Drawing.Point(48, 132);
            this.rdoBackupLocation.Name = "rdoBackupLocation";
            this.rdoBackupLocation.Size = new System.Drawing.Size(352, 40);
            this.rdoBackupLocation.TabIndex = 6;
            this.rdoBackupLocation.ValueChanged += new System.EventHandler(this.rdoBackupLocation_ValueChanged);
            // 
            // ultraLabel25
            // 
            this.ultraLabel25.Location = new System.Drawing.Point(24, 88);
            this.ultraLabel25.Name = "ultraLabel25";
            this.ultraLabel25.Size = new System.Drawing.Size(200, 16);
            this.ultraLabel25.TabIndex = 1;
            this.ultraLabel25.Text = "Accomplice can additionally backup:";
            // 
            // btnBrowse
            // 
            this.btnBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBrowse.Location = new System.Drawing.Point(336, 204);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(64, 23);
            this.btnBrowse.TabIndex = 8;
            this.btnBrowse.Text = "Browse...";
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // edBackupFolder
            // 
            this.edBackupFolder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            appearance26.FontData.SizeInPoints = 7F;
            this.edBackupFolder.Appearance = appearance26;
            this.error.SetIconAlignment(this.edBackupFolder, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.edBackupFolder.Location = new System.Drawing.Point(48, 180);
            this.edBackupFolder.Name = "edBackupFolder";
            this.edBackupFolder.Size = new System.Drawing.Size(352, 19);
            this.edBackupFolder.TabIndex = 7;
            // 
            // ultraLabel24
            // 
            this.ultraLabel24.Location = new System.Drawing.Point(24, 108);
            this.ultraLabel24.Name = "ultraLabel24";
            this.ultraLabel24.Size = new System.Drawing.Size(96, 14);
            this.ultraLabel24.TabIndex = 5;
            this.ultraLabel24.Text = "Backup directory:";
            // 
            // ultraLabel1
            // 
            this.ultraLabel1.Location = new System.Drawing.Point(24, 24);
            this.ultraLabel1.Name = "ultraLabel1";
            this.ultraLabel1.Size = new System.Drawing.Size(376, 32);
            this.ultraLabel1.TabIndex = 0;
            this.ultraLabel1.Text = "Accomplice automatically saves all your changes. It can also keep one hourly, da" +
                "ily, and/or weekly backup of all your data.";
            // 
            // chkBackupOnExit
            // 
            this.chkBackupOnExit.Location = new System.Drawing.Point(312, 84);
            this.chkBackupOnExit.Name = "chkBackupOnExit";
            this.chkBackupOnExit.Size = new System.Drawing.Size(80, 20);
            this.chkBackupOnExit.TabIndex = 3;
            this.chkBackupOnExit.Text = "upon e&xit";
            this.chkBackupOnExit.UseMnemonics = true;
            // 
            // chkBackupOnStart
            // 
            this.chkBackupOnStart.Location = new System.Drawing.Point(224, 84);
            this.chkBackupOnStart.Name = "chkBackupOnStart";
            this.chkBackupOnStart.Size = new System.Drawing.Size(80, 20);
            this.chkBackupOnStart.TabIndex = 2;
            this.chkBackupOnStart.Text = "upon s&tart";
            this.chkBackupOnStart.UseMnemonics = true;
            // 
            // ultraGroupBox1
            // 
            this.ultraGroupBox1.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.RoundedSolid;
            this.ultraGroupBox1.Controls.Add(this.ultraLabel10);
            this.ultraGroupBox1.Controls.Add(this.ultraLabel3);
            this.ultraGroupBox1.Controls.Add(this.ultraLabel2);
            this.ultraGroupBox1.Controls.Add(this.lblSeconds);
            this.ultraGroupBox1.Controls.Add(this.numEdLineCheckInterval);
            this.ultraGroupBox1.Controls.Add(this.lblLineCheckInterval);
            this.ultraGroupBox1.Controls.Add(this.chkSyncOnExit);
            this.ultraGroupBox1.Controls.Add(this.chkSyncOnStart);
            this.ultraGroupBox1.Controls.Add(this.chkEnableAutoSync);
            this.ultraGroupBox1.Location = new System.Drawing.Point(8, 40);
            this.ultraGroupBox1.Name = "ultraGroupBox1";
            this.ultraGroupBox1.Size = new System.Drawing.Size(424, 128);
            this.ultraGroupBox1.TabIndex = 1;
            this.ultraGroupBox1.Text = "Send / Receive Activity Sharing Messages";
            // 
            // ultraLabel10
            // 
            this.ultraLabel10.Location = new System.Drawing.Point(48, 50);
            this.ultraLabel10.Name = "ultraLabel10";
            this.ultraLabel10.Size = new System.Drawing.Size(40, 16);
            this.ultraLabel10.TabIndex = 1;
            this.ultraLabel10.Text = "either";
            // 
            // ultraLabel3
            // 
            this.ultraLabel3.Location = new System.Drawing.Point(48, 72);
            this.ultraLabel3.Name = "ultraLabel3";
            this.ultraLabel3.Size = new System.Drawing.Size(24, 16);
            this.ultraLabel3.TabIndex = 4;
            this.ultraLabel3.Text = "or";
            // 
            // ultraLabel2
            // 
            this.ultraLabel2.Location = new System.Drawing.Point(24, 24);
            this.ultraLabel2.Name = "ultraLabel2";
            this.ultraLabel2.Size = new System.Drawing.Size(256, 16);
            this.ultraLabel2.TabIndex = 0;
            this.ultraLabel2.Text = "Automatically send and receive messages";
            // 
            // lblSeconds
            // 
            this.lblSeconds.Enabled = false;
            this.lblSeconds.Location = new System.Drawing.Point(344, 100);
            this.lblSeconds.Name = "lblSeconds";
            this.lblSeconds.Size = new System.Drawing.Size(48, 16);
            this.lblSeconds.TabIndex = 8;
            this.lblSeconds.Text = "seconds";
            // 
            // numEdLineCheckInterval
            // 
            this.numEdLineCheckInterval.Enabled = false;
            this.numEdLineCheckInterval.Location = new System.Drawing.Point(288, 96);
            this.numEdLineCheckInterval.MaskDisplayMode = Infragistics.Win.UltraWinMaskedEdit.MaskMode.IncludeLiteralsWithPadding;
            this.numEdLineCheckInterval.MaskInput = "nn";
            this.numEdLineCheckInterval.MaxValue = ((object)(60));
            this.numEdLineCheckInterval.MinValue = ((object)(10));
            this.numEdLineCheckInterval.Name = "numEdLineCheckInterval";
            this.numEdLineCheckInterval.PromptChar = ' ';
            this.numEdLineCheckInterval.Size = new System.Drawing.Size(48, 21);
            this.numEdLineCheckInterval.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;
            this.numEdLineCheckInterval.TabIndex = 7;
            // 
            // lblLineCheckInterval
            // 
            this.lblLineCheckInterval.Enabled = false;
            this.lblLineCheckInterval.Location = new System.Drawing.Point(120, 100);
            this.lblLineCheckInterval.Name = "lblLineCheckInterval";
            this.lblLineCheckInterval.Size = new System.Drawing.Size(168, 16);
            this.lblLineCheckInterval.TabIndex = 6;
            this.lblLineCheckInterval.Text = "C&heck for new messages every: ";
            // 
            // chkSyncOnExit
            // 
            this.chkSyncOnExit.ButtonStyle = Infragistics.Win.UIElementButtonStyle.HotTrackAppearance3DEdge;
            this.chkSyncOnExit.Location = new System.Drawing.Point(208, 48);
            this.chkSyncOnExit.Name = "chkSyncOnExit";
            this.chkSyncOnExit.Size = new System.Drawing.Size(80, 20);
            this.chkSyncOnExit.TabIndex = 3;
            this.chkSyncOnExit.Text = "upon &exit";
            this.chkSyncOnExit.UseMnemonics = true;
            this.chkSyncOnExit.CheckedChanged += new System.EventHandler(this.chkSyncOnStartExit_CheckedChanged);
            // 
            // chkSyncOnStart
            // 
            this.chkSyncOnStart.Location = new System.Drawing.Point(96, 48);
            this.chkSyncOnStart.Name = "chkSyncOnStart";
            this.chkSyncOnStart.Size = new System.Drawing.Size(112, 20);
            this.chkSyncOnStart.TabIndex = 2;
            this.chkSyncOnStart.Text = "upon &start and/or";
            this.chkSyncOnStart.UseMnemonics = true;
            this.chkSyncOnStart.CheckedChanged += new System.EventHandler(this.chkSyncOnStartExit_CheckedChanged);
            // 
            // chkEnableAutoSync
            // 
            this.chkEnableAutoSync.Location = new System.Drawing.Point(96, 72);
            this.chkEnableAutoSync.Name = "chkEnableAutoSync";
            this.chkEnableAutoSync.Size = new System.Drawing.Size(304, 20);
            this.chkEnableAutoSync.TabIndex = 5;
            this.chkEnableAutoSync.Text = "&whenever there are incoming and/or outgoing messages";
            this.chkEnableAutoSync.UseMnemonics = true;
            this.chkEnableAutoSync.CheckedChanged += new System.EventHandler(this.chkEnableAutoSync_CheckedChanged);
            // 
            // ultraTabPageControl9
            // 
            this.ultraTabPageControl9.Controls.Add(this.ultraGroupBox17);
            this.ultraTabPageControl9.Controls.Add(this.ultraLabel23);
            this.ultraTabPageControl9.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl9.Name = "ultraTabPageControl9";
            this.ultraTabPageControl9.Size = new System.Drawing.Size(522, 512);
            // 
            // ultraGroupBox17
            // 
            this.ultraGroupBox17.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.RoundedSolid;
            this.ultraGroupBox17.Controls.Add(this.proxyConfigCtl);
            this.ultraGroupBox17.Location = new System.Drawing.Point(8, 40);
            this.ultraGroupBox17.Name = "ultraGroupBox17";
            this.ultraGroupBox17.Size = new System.Drawing.Size(424, 424);
            this.ultraGroupBox17.TabIndex = 1;
            this.ultraGroupBox17.Text = "Proxy servers";
            // 
            // proxyConfigCtl
            // 
            this.proxyConfigCtl.BypassProxy = "";
            this.proxyConfigCtl.BypassProxyForLocal = false;
            this.proxyConfigCtl.DiscoverProxy = false;
            this.proxyConfigCtl.DoNotUseProxy = true;
            this.proxyConfigCtl.Location = new System.Drawing.Point(16, 20);
            this.proxyConfigCtl.Name = "proxyConfigCtl";
            this.proxyConfigCtl.ProxyAddress = "";
            this.proxyConfigCtl.ProxyDomain = "";
            this.proxyConfigCtl.ProxyPassword = "";
            this.proxyConfigCtl.ProxyUser = "";
            this.proxyConfigCtl.Size = new System.Drawing.Size(408, 404);
            this.proxyConfigCtl.TabIndex = 0;
            this.proxyConfigCtl.UrlPACScript = "";
            this.proxyConfigCtl.UseIEProxySettings = false;
            this.proxyConfigCtl.UsePACScript = false;
            this.proxyConfigCtl.UseProxyCredentials = false;
            this.proxyConfigCtl.UseProxyServer = false;
            this.proxyConfigCtl.UseProxyServerAddress = false;
            // 
            // ultraLabel23
            // 
            this.ultraLabel23.Font = new System.Drawing.Font("Microsoft Sans Serif", 16F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ultraLabel23.Location = new System.Drawing.Point(16, 8);
            this.ultraLabel23.Name = "ultraLabel23";
            this.ultraLabel23.Size = new System.Drawing.Size(128, 23);
            this.ultraLabel23.TabIndex = 0;
            this.ultraLabel23.Text = "Connection";
            // 
            // ultraTabPageControl10
            // 
            this.ultraTabPageControl10.Controls.Add(this.ultraGroupBox12);
            this.ultraTabPageControl10.Controls.Add(this.ultraGroupBox18);
            this.ultraTabPageControl10.Controls.Add(this.ultraLabel26);
            this.ultraTabPageControl10.Controls.Add(this.ultraGroupBox14);
            this.ultraTabPageControl10.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl10.Name = "ultraTabPageControl10";
            this.ultraTabPageControl10.Size = new System.Drawing.Size(522, 512);
            // 
            // ultraGroupBox12
            // 
            this.ultraGroupBox12.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.RoundedSolid;
            this.ultraGroupBox12.Controls.Add(this.chkUseEmailImportance);
            this.ultraGroupBox12.Location = new System.Drawing.Point(12, 288);
            this.ultraGroupBox12.Name = "ultraGroupBox12";
            this.ultraGroupBox12.Size = new System.Drawing.Size(424, 84);
            this.ultraGroupBox12.TabIndex = 3;
            this.ultraGroupBox12.Text = "When I drag and drop an e-mail in the activities list:";
            // 
            // chkUseEmailImportance
            // 
            this.chkUseEmailImportance.Location = new System.Drawing.Point(24, 24);
            this.chkUseEmailImportance.Name = "chkUseEmailImportance";
            this.chkUseEmailImportance.Size = new System.Drawing.Size(168, 20);
            this.chkUseEmailImportance.TabIndex = 0;
            this.chkUseEmailImportance.Text = "&Use the e-mail\'s importance";
            this.chkUseEmailImportance.UseMnemonics = true;
            // 
            // ultraGroupBox18
            // 
            this.ultraGroupBox18.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.RoundedSolid;
            this.ultraGroupBox18.Controls.Add(this.chkShowEmailBodyInTooltip);
            this.ultraGroupBox18.Controls.Add(this.chkLoadEmailsAtStart);
            this.ultraGroupBox18.Controls.Add(this.cmbEmailProfiles);
            this.ultraGroupBox18.Controls.Add(this.lblEmailProfiles);
            this.ultraGroupBox18.Controls.Add(this.lblEmailClients);
            this.ultraGroupBox18.Controls.Add(this.cmbEmailClients);
            this.ultraGroupBox18.Controls.Add(this.chkShowEmails);
            this.ultraGroupBox18.Location = new System.Drawing.Point(8, 44);
            this.ultraGroupBox18.Name = "ultraGroupBox18";
            this.ultraGroupBox18.Size = new System.Drawing.Size(428, 168);
            this.ultraGroupBox18.TabIndex = 1;
            this.ultraGroupBox18.Text = "Email Client Options";
            // 
            // chkShowEmailBodyInTooltip
            // 
            appearance27.TextVAlignAsString = "Top";
            this.chkShowEmailBodyInTooltip.Appearance = appearance27;
            this.chkShowEmailBodyInTooltip.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.chkShowEmailBodyInTooltip.Location = new System.Drawing.Point(24, 144);
            this.chkShowEmailBodyInTooltip.Name = "chkShowEmailBodyInTooltip";
            this.chkShowEmailBodyInTooltip.Size = new System.Drawing.Size(380, 20);
            this.chkShowEmailBodyInTooltip.TabIndex = 6;
            this.chkShowEmailBodyInTooltip.Text = "Show the email body in a tooltip when the mouse hovers over an email.";
            // 
            // chkLoadEmailsAtStart
            // 
            appearance28.TextVAlignAsString = "Top";
            this.chkLoadEmailsAtStart.Appearance = appearance28;
            this.chkLoadEmailsAtStart.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.chkLoadEmailsAtStart.Location = new System.Drawing.Point(24, 100);
            this.chkLoadEmailsAtStart.Name = "chkLoadEmailsAtStart";
            this.chkLoadEmailsAtStart.Size = new System.Drawing.Size(380, 36);
            this.chkLoadEmailsAtStart.TabIndex = 5;
            this.chkLoadEmailsAtStart.Text = "Load my emails as soon as I start Accomplice.";
            // 
            // cmbEmailProfiles
            // 
            this.cmbEmailProfiles.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            this.cmbEmailProfiles.Location = new System.Drawing.Point(148, 72);
            this.cmbEmailProfiles.Name = "cmbEmailProfiles";
            this.cmbEmailProfiles.Nullable = false;
            this.cmbEmailProfiles.Size = new System.Drawing.Size(268, 21);
            this.cmbEmailProfiles.TabIndex = 4;
            // 
            // lblEmailProfiles
            // 
            appearance29.TextVAlignAsString = "Middle";
            this.lblEmailProfiles.Appearance = appearance29;
            this.lblEmailProfiles.Location = new System.Drawing.Point(24, 74);
            this.lblEmailProfiles.Name = "lblEmailProfiles";
            this.lblEmailProfiles.Size = new System.Drawing.Size(100, 16);
            this.lblEmailProfiles.TabIndex = 3;
            this.lblEmailProfiles.Text = "Profile to use:";
            // 
            // lblEmailClients
            // 
            appearance30.TextVAlignAsString = "Middle";
            this.lblEmailClients.Appearance = appearance30;
            this.lblEmailClients.Location = new System.Drawing.Point(24, 50);
            this.lblEmailClients.Name = "lblEmailClients";
            this.lblEmailClients.Size = new System.Drawing.Size(100, 16);
            this.lblEmailClients.TabIndex = 1;
            this.lblEmailClients.Text = "Email client to use:";
            // 
            // cmbEmailClients
            // 
            this.cmbEmailClients.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            this.cmbEmailClients.Location = new System.Drawing.Point(148, 48);
            this.cmbEmailClients.Name = "cmbEmailClients";
            this.cmbEmailClients.Nullable = false;
            this.cmbEmailClients.Size = new System.Drawing.Size(268, 21);
            this.cmbEmailClients.TabIndex = 2;
            this.cmbEmailClients.ValueChanged += new System.EventHandler(this.cmbEmailClients_ValueChanged);
            this.cmbEmailClients.AfterCloseUp += new System.EventHandler(this.cmbEmailClients_AfterCloseUp);
            // 
            // chkShowEmails
            // 
            appearance31.TextVAlignAsString = "Top";
            this.chkShowEmails.Appearance = appearance31;
            this.chkShowEmails.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.chkShowEmails.Location = new System.Drawing.Point(24, 24);
            this.chkShowEmails.Name = "chkShowEmails";
            this.chkShowEmails.Size = new System.Drawing.Size(200, 20);
            this.chkShowEmails.TabIndex = 0;
            this.chkShowEmails.Text = "Show my e-mails in the dashboard.";
            this.chkShowEmails.UseMnemonics = true;
            this.chkShowEmails.CheckedChanged += new System.EventHandler(this.chkShowEmails_CheckedChanged);
            // 
            // ultraLabel26
            // 
            this.ultraLabel26.Font = new System.Drawing.Font("Microsoft Sans Serif", 16F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ultraLabel26.Location = new System.Drawing.Point(16, 8);
            this.ultraLabel26.Name = "ultraLabel26";
            this.ultraLabel26.Size = new System.Drawing.Size(220, 28);
            this.ultraLabel26.TabIndex = 0;
            this.ultraLabel26.Text = "Email and Calendar";
            // 
            // ultraGroupBox14
            // 
            this.ultraGroupBox14.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.RoundedSolid;
            this.ultraGroupBox14.Controls.Add(this.chkStartCalCtl);
            this.ultraGroupBox14.Controls.Add(this.chkShowCalendar);
            this.ultraGroupBox14.Location = new System.Drawing.Point(8, 216);
            this.ultraGroupBox14.Name = "ultraGroupBox14";
            this.ultraGroupBox14.Size = new System.Drawing.Size(424, 68);
            this.ultraGroupBox14.TabIndex = 2;
            this.ultraGroupBox14.Text = "Calendar Integration";
            // 
            // chkStartCalCtl
            // 
            appearance32.TextVAlignAsString = "Top";
            this.chkStartCalCtl.Appearance = appearance32;
            this.chkStartCalCtl.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.chkStartCalCtl.Location = new System.Drawing.Point(24, 48);
            this.chkStartCalCtl.Name = "chkStartCalCtl";
            this.chkStartCalCtl.Size = new System.Drawing.Size(304, 16);
            this.chkStartCalCtl.TabIndex = 1;
            this.chkStartCalCtl.Text = "Load my calendar events as soon as I start Accomplice.";
            // 
            // chkShowCalendar
            // 
            appearance33.TextVAlignAsString = "Top";
            this.chkShowCalendar.Appearance = appearance33;
            this.chkShowCalendar.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.chkShowCalendar.Location = new System.Drawing.Point(24, 24);
            this.chkShowCalendar.Name = "chkShowCalendar";
            this.chkShowCalendar.Size = new System.Drawing.Size(208, 16);
            this.chkShowCalendar.TabIndex = 0;
            this.chkShowCalendar.Text = "Show my calendar in the dashboard.";
            this.chkShowCalendar.UseMnemonics = true;
            this.chkShowCalendar.CheckedChanged += new System.EventHandler(this.chkShowCalendar_CheckedChanged);
            // 
            // ultraTabPageControl11
            // 
            this.ultraTabPageControl11.Controls.Add(this.ultraGroupBox22);
            this.ultraTabPageControl11.Controls.Add(this.ultraLabel28);
            this.ultraTabPageControl11.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl11.Name = "ultraTabPageControl11";
            this.ultraTabPageControl11.Size = new System.Drawing.Size(522, 512);
            // 
            // ultraGroupBox22
            // 
            this.ultraGroupBox22.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.RoundedSolid;
            this.ultraGroupBox22.Controls.Add(this.btnClearSyncHistory);
            this.ultraGroupBox22.Controls.Add(this.ultraLabel30);
            this.ultraGroupBox22.Controls.Add(this.ultraLabel22);
            this.ultraGroupBox22.Controls.Add(this.optTasksSyncMode);
            this.ultraGroupBox22.Controls.Add(this.optDeleteOnOutlookSyncDelete);
            this.ultraGroupBox22.Location = new System.Drawing.Point(8, 44);
            this.ultraGroupBox22.Name = "ultraGroupBox22";
            this.ultraGroupBox22.Size = new System.Drawing.Size(444, 232);
            this.ultraGroupBox22.TabIndex = 10;
            this.ultraGroupBox22.Text = "Sync with Outlook Tasks";
            // 
            // btnClearSyncHistory
            // 
            this.btnClearSyncHistory.Location = new System.Drawing.Point(36, 196);
            this.btnClearSyncHistory.Name = "btnClearSyncHistory";
            this.btnClearSyncHistory.Size = new System.Drawing.Size(180, 23);
            this.btnClearSyncHistory.TabIndex = 12;
            this.btnClearSyncHistory.Text = "Clear All Sync History...";
            this.btnClearSyncHistory.Click += new System.EventHandler(this.btnClearSyncHistory_Click);
            // 
            // ultraLabel30
            // 
            this.ultraLabel30.Location = new System.Drawing.Point(36, 112);
            this.ultraLabel30.Name = "ultraLabel30";
            this.ultraLabel30.Size = new System.Drawing.Size(380, 23);
            this.ultraLabel30.TabIndex = 11;
            this.ultraLabel30.Text = "How to handle synchronization of deletions:";
            // 
            // ultraLabel22
            // 
            this.ultraLabel22.Location = new System.Drawing.Point(36, 28);
            this.ultraLabel22.Name = "ultraLabel22";
            this.ultraLabel22.Size = new System.Drawing.Size(400, 23);
            this.ultraLabel22.TabIndex = 10;
            this.ultraLabel22.Text = "One-Way or Two-Way Sync:";
            // 
            // optTasksSyncMode
            // 
            this.optTasksSyncMode.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.optTasksSyncMode.BackColor = System.Drawing.Color.Transparent;
            this.optTasksSyncMode.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            valueListItem30.DataValue = "Sync";
            valueListItem30.DisplayText = "  Keep Outlook Tasks and Accomplice Activities in sync";
            valueListItem31.DataValue = "OverrideOutlook";
            valueListItem31.DisplayText = "  Override Outlook Tasks to match Accomplice Activities";
            this.optTasksSyncMode.Items.AddRange(new Infragistics.Win.ValueListItem[] {
            valueListItem30,
            valueListItem31});
            this.optTasksSyncMode.ItemSpacingVertical = 8;
            this.optTasksSyncMode.Location = new System.Drawing.Point(60, 48);
            this.optTasksSyncMode.Name = "optTasksSyncMode";
            this.optTasksSyncMode.Size = new System.Drawing.Size(376, 44);
            this.optTasksSyncMode.TabIndex = 0;
            this.optTasksSyncMode.ValueChanged += new System.EventHandler(this.optTasksSyncMode_ValueChanged);
            // 
            // optDeleteOnOutlookSyncDelete
            // 
            this.optDeleteOnOutlookSyncDelete.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.optDeleteOnOutlookSyncDelete.BackColor = System.Drawing.Color.Transparent;
            this.optDeleteOnOutlookSyncDelete.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            valueListItem32.DataValue = "Cancel";
            valueListItem32.DisplayText = "  Deleted Outlook Tasks cause activites to be marked as cancelled.";
            valueListItem33.DataValue = "Delete";
            valueListItem33.DisplayText = "  Deleted Outlook Tasks cause activities to be deleted.";
            this.optDeleteOnOutlookSyncDelete.Items.AddRange(new Infragistics.Win.ValueListItem[] {
            valueListItem32,
            valueListItem33});
            this.optDeleteOnOutlookSyncDelete.ItemSpacingVertical = 8;
            this.optDeleteOnOutlookSyncDelete.Location = new System.Drawing.Point(60, 136);
            this.optDeleteOnOutlookSyncDelete.Name = "optDeleteOnOutlookSyncDelete";
            this.optDeleteOnOutlookSyncDelete.Size = new System.Drawing.Size(356, 44);
            this.optDeleteOnOutlookSyncDelete.TabIndex = 0;
            // 
            // ultraLabel28
            // 
            this.ultraLabel28.Font = new System.Drawing.Font("Microsoft Sans Serif", 16F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ultraLabel28.Location = new System.Drawing.Point(16, 8);
            this.ultraLabel28.Name = "ultraLabel28";
            this.ultraLabel28.Size = new System.Drawing.Size(220, 28);
            this.ultraLabel28.TabIndex = 0;
            this.ultraLabel28.Text = "Import/Export";
            // 
            // ultraTabPageControl12
            // 
            this.ultraTabPageControl12.Controls.Add(this.ultraGroupBox21);
            this.ultraTabPageControl12.Controls.Add(this.ultraGroupBox20);
            this.ultraTabPageControl12.Controls.Add(this.ultraLabel29);
            this.ultraTabPageControl12.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl12.Name = "ultraTabPageControl12";
            this.ultraTabPageControl12.Size = new System.Drawing.Size(522, 512);
            // 
            // ultraGroupBox21
            // 
            this.ultraGroupBox21.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.RoundedSolid;
            this.ultraGroupBox21.Controls.Add(this.chkDrawVerticalDividers);
            this.ultraGroupBox21.Controls.Add(this.chkShowWatermarks);
            this.ultraGroupBox21.Location = new System.Drawing.Point(13, 44);
            this.ultraGroupBox21.Name = "ultraGroupBox21";
            this.ultraGroupBox21.Size = new System.Drawing.Size(424, 84);
            this.ultraGroupBox21.TabIndex = 1;
            this.ultraGroupBox21.Text = "Sights";
            // 
            // chkDrawVerticalDividers
            // 
            this.chkDrawVerticalDividers.Location = new System.Drawing.Point(24, 48);
            this.chkDrawVerticalDividers.Name = "chkDrawVerticalDividers";
            this.chkDrawVerticalDividers.Size = new System.Drawing.Size(216, 20);
            this.chkDrawVerticalDividers.TabIndex = 1;
            this.chkDrawVerticalDividers.Text = "&Draw vertical dividers in activities list";
            this.chkDrawVerticalDividers.UseMnemonics = true;
            // 
            // chkShowWatermarks
            // 
            this.chkShowWatermarks.Location = new System.Drawing.Point(24, 24);
            this.chkShowWatermarks.Name = "chkShowWatermarks";
            this.chkShowWatermarks.Size = new System.Drawing.Size(264, 20);
            this.chkShowWatermarks.TabIndex = 0;
            this.chkShowWatermarks.Text = "Show \'watermark\' tips on activities list.";
            // 
            // ultraGroupBox20
            // 
            this.ultraGroupBox20.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.RoundedSolid;
            this.ultraGroupBox20.Controls.Add(this.chkSoundsEnabled);
            this.ultraGroupBox20.Controls.Add(this.chkReminderSoundsEnabled);
            this.ultraGroupBox20.Location = new System.Drawing.Point(12, 136);
            this.ultraGroupBox20.Name = "ultraGroupBox20";
            this.ultraGroupBox20.Size = new System.Drawing.Size(424, 84);
            this.ultraGroupBox20.TabIndex = 2;
            this.ultraGroupBox20.Text = "Sounds";
            // 
            // chkSoundsEnabled
            // 
            this.chkSoundsEnabled.Location = new System.Drawing.Point(24, 24);
            this.chkSoundsEnabled.Name = "chkSoundsEnabled";
            this.chkSoundsEnabled.Size = new System.Drawing.Size(312, 20);
            this.chkSoundsEnabled.TabIndex = 0;
            this.chkSoundsEnabled.Text = "Enable application-specific &sounds (e.g. clapping)";
            this.chkSoundsEnabled.UseMnemonics = true;
            // 
            // chkReminderSoundsEnabled
            // 
            this.chkReminderSoundsEnabled.Location = new System.Drawing.Point(24, 48);
            this.chkReminderSoundsEnabled.Name = "chkReminderSoundsEnabled";
            this.chkReminderSoundsEnabled.Size = new System.Drawing.Size(312, 20);
            this.chkReminderSoundsEnabled.TabIndex = 1;
            this.chkReminderSoundsEnabled.Text = "Enable sounds for calendar appointment &reminders";
            this.chkReminderSoundsEnabled.UseMnemonics = true;
            // 
            // ultraLabel29
            // 
            this.ultraLabel29.Font = new System.Drawing.Font("Microsoft Sans Serif", 16F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ultraLabel29.Location = new System.Drawing.Point(16, 8);
            this.ultraLabel29.Name = "ultraLabel29";
            this.ultraLabel29.Size = new System.Drawing.Size(220, 28);
            this.ultraLabel29.TabIndex = 0;
            this.ultraLabel29.Text = "Sights and Sounds";
            // 
            // lbarSelector
            // 
            this.lbarSelector.Dock = System.Windows.Forms.DockStyle.Left;
            this.lbarSelector.GroupHeadersVisible = false;
            item1.Key = "General";
            item1.Text = "General";
            item2.Key = "Personal";
            item2.Text = "Personal";
            item3.Key = "Activities";
            item3.Text = "Activities";
            item4.Key = "Sharing";
            item4.Text = "Sharing";
            item5.Key = "Notes";
            item5.Text = "Notes and Attachments";
            item6.Key = "Search";
            item6.Text = "Search";
            item7.Key = "Automatic Actions";
            item7.Text = "Automatic Actions";
            item8.Key = "Connection";
            item8.Text = "Connection";
            item9.Key = "Email and Calendar";
            item9.Text = "Email and Calendar";
            item10.Key = "Import/Export";
            item10.Text = "Import/Export";
            item11.Key = "Sights and Sounds";
            item11.Text = "Sights and Sounds";
            group1.Items.Add(item1);
            group1.Items.Add(item2);
            group1.Items.Add(item3);
            group1.Items.Add(item4);
            group1.Items.Add(item5);
            group1.Items.Add(item6);
            group1.Items.Add(item7);
            group1.Items.Add(item8);
            group1.Items.Add(item9);
            group1.Items.Add(item10);
            group1.Items.Add(item11);
            group1.Style = Infragistics.Win.UltraWinListBar.Style.SmallIcons;
            this.lbarSelector.Groups.Add(group1);
            this.lbarSelector.Location = new System.Drawing.Point(0, 0);
            this.lbarSelector.Name = "lbarSelector";
            this.lbarSelector.Size = new System.Drawing.Size(176, 512);
            this.lbarSelector.ItemSelected += new Infragistics.Win.UltraWinListBar.ItemEventHandler(this.lbarSelector_ItemSelected);
            // 
            // tabCtl
            // 
            this.tabCtl.Controls.Add(this.ultraTabSharedControlsPage1);
            this.tabCtl.Controls.Add(this.ultraTabPageControl1);
            this.tabCtl.Controls.Add(this.ultraTabPageControl2);
            this.tabCtl.Controls.Add(this.ultraTabPageControl3);
            this.tabCtl.Controls.Add(this.ultraTabPageControl5);
            this.tabCtl.Controls.Add(this.ultraTabPageControl6);
            this.tabCtl.Controls.Add(this.ultraTabPageControl7);
            this.tabCtl.Controls.Add(this.ultraTabPageControl4);
            this.tabCtl.Controls.Add(this.ultraTabPageControl9);
            this.tabCtl.Controls.Add(this.ultraTabPageControl10);
            this.tabCtl.Controls.Add(this.ultraTabPageControl11);
            this.tabCtl.Controls.Add(this.ultraTabPageControl12);
            this.tabCtl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabCtl.Location = new System.Drawing.Point(176, 0);
            this.tabCtl.Name = "tabCtl";
            this.tabCtl.SharedControls.AddRange(new System.Windows.Forms.Control[] {
            this.lnkResetAll,
            this.btnApply,
            this.btnCancel,
            this.btnOK});
            this.tabCtl.SharedControlsPage = this.ultraTabSharedControlsPage1;
            this.tabCtl.Size = new System.Drawing.Size(522, 512);
            this.tabCtl.Style = Infragistics.Win.UltraWinTabControl.UltraTabControlStyle.Wizard;
            this.tabCtl.TabIndex = 0;
            ultraTab1.Key = "General";
            ultraTab1.TabPage = this.ultraTabPageControl7;
            ultraTab1.Text = "General";
            ultraTab2.Key = "Personal Profile";
            ultraTab2.TabPage = this.ultraTabPageControl5;
            ultraTab2.Text = "Personal Profile";
            ultraTab3.Key = "Activities";
            ultraTab3.TabPage = this.ultraTabPageControl3;
            ultraTab3.Text = "Activities";
            ultraTab4.Key = "Sharing";
            ultraTab4.TabPage = this.ultraTabPageControl1;
            ultraTab4.Text = "Sharing";
            ultraTab5.Key = "Notes";
            ultraTab5.TabPage = this.ultraTabPageControl2;
            ultraTab5.Text = "Notes";
            appearance34.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            ultraTab6.ActiveAppearance = appearance34;
            ultraTab6.Key = "Search";
            ultraTab6.TabPage = this.ultraTabPageControl4;
            ultraTab6.Text = "Search";
            ultraTab7.Key = "Schedules";
            ultraTab7.TabPage = this.ultraTabPageControl6;
            ultraTab7.Text = "Schedules";
            ultraTab8.Key = "Connection";
            ultraTab8.TabPage = this.ultraTabPageControl9;
            ultraTab8.Text = "Connection";
            ultraTab9.TabPage = this.ultraTabPageControl10;
            ultraTab9.Text = "Email Integration";
            ultraTab10.TabPage = this.ultraTabPageControl11;
            ultraTab10.Text = "Import/Export";
            ultraTab11.TabPage = this.ultraTabPageControl12;
            ultraTab11.Text = "Sights and Sounds";
            this.tabCtl.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab1,
            ultraTab2,
            ultraTab3,
            ultraTab4,
            ultraTab5,
            ultraTab6,
            ultraTab7,
            ultraTab8,
            ultraTab9,
            ultraTab10,
            ultraTab11});
            // 
            // ultraTabSharedControlsPage1
            // 
            this.ultraTabSharedControlsPage1.Controls.Add(this.lnkResetAll);
            this.ultraTabSharedControlsPage1.Controls.Add(this.btnApply);
            this.ultraTabSharedControlsPage1.Controls.Add(this.btnCancel);
            this.ultraTabSharedControlsPage1.Controls.Add(this.btnOK);
            this.ultraTabSharedControlsPage1.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            this.ultraTabSharedControlsPage1.Size = new System.Drawing.Size(522, 512);
            // 
            // error
            // 
            this.error.ContainerControl = this;
            // 
            // toolTipManager
            // 
            this.toolTipManager.ContainingControl = this;
            // 
            // UserPreferencesFrm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(698, 512);
            this.Controls.Add(this.tabCtl);
            this.Controls.Add(this.lbarSelector);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(582, 439);
            this.Name = "UserPreferencesFrm";
            this.ShowInTaskbar = false;
            this.Text = "Preferences";
            this.ultraTabPageControl7.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox6)).EndInit();
            this.ultraGroupBox6.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox5)).EndInit();
            this.ultraGroupBox5.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox4)).EndInit();
            this.ultraGroupBox4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.rdoStartWindowMode)).EndInit();
            this.ultraTabPageControl5.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox7)).EndInit();
            this.ultraGroupBox7.ResumeLayout(false);
            this.ultraTabPageControl3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox3)).EndInit();
            this.ultraGroupBox3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numDefaultSnoozeDays)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox9)).EndInit();
            this.ultraGroupBox9.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.rdActListShow)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox8)).EndInit();
            this.ultraGroupBox8.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.rdoOnMyPlate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbImportance)).EndInit();
            this.ultraTabPageControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox11)).EndInit();
            this.ultraGroupBox11.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.cmbDragDropRole)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbMyRole)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbDragDropMyRole)).EndInit();
            this.ultraTabPageControl2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox15)).EndInit();
            this.ultraGroupBox15.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox10)).EndInit();
            this.ultraGroupBox10.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.rdoNotesSharedActivityPrivacy)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rdoNotesPrivacy)).EndInit();
            this.ultraTabPageControl4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox13)).EndInit();
            this.ultraGroupBox13.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.cmbSearchOn)).EndInit();
            this.ultraTabPageControl6.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox2)).EndInit();
            this.ultraGroupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.rdoBackupLocation)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.edBackupFolder)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).EndInit();
            this.ultraGroupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numEdLineCheckInterval)).EndInit();
            this.ultraTabPageControl9.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox17)).EndInit();
            this.ultraGroupBox17.ResumeLayout(false);
            this.ultraTabPageControl10.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox12)).EndInit();
            this.ultraGroupBox12.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox18)).EndInit();
            this.ultraGroupBox18.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.cmbEmailProfiles)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbEmailClients)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox14)).EndInit();
            this.ultraGroupBox14.ResumeLayout(false);
            this.ultraTabPageControl11.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox22)).EndInit();
            this.ultraGroupBox22.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.optTasksSyncMode)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.optDeleteOnOutlookSyncDelete)).EndInit();
            this.ultraTabPageControl12.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox21)).EndInit();
            this.ultraGroupBox21.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox20)).EndInit();
            this.ultraGroupBox20.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tabCtl)).EndInit();
            this.tabCtl.ResumeLayout(false);
            this.ultraTabSharedControlsPage1.ResumeLayout(false);
            this.ResumeLayout(false);

		}
	}
}
