/*
 * A seven-page wizard form that imports tab-separated rows copied to the clipboard as activities
 * and notes. Parsing, the column map and item creation are handled by a TSVToActivities instance
 * that the handlers share. Init must run before the form is shown, because it creates that
 * instance, the value lists and the grid event hooks the handlers rely on. Columns are mapped by
 * picking field names from each column's filter drop-down, which rewrites the header caption
 * instead of filtering; MapColumnIds then reads those captions. The importance, status and
 * on-my-plate pages are built on entry from the distinct values in their mapped column, and Next
 * and Back skip a page whose column is -1 (unmapped). Finish creates the items, links them under
 * the chosen parent, raises Finished and closes the form.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using IWshRuntimeLibrary;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using System.Collections.Specialized;

namespace Solnotec
{
    /// <summary>
    /// Summary description for ExcelImport.
    /// </summary>
    public class ExcelImport : System.Windows.Forms.Form
    {
        /// <summary>
        /// Indexes into optParent.Items: item 0 has DataValue "Top" and item 1 has "Sub", matching
        /// the order in which InitializeComponent adds them.
        /// </summary>
        const int ignoreParent = 0;
        const int useParent = 1;
        /// <summary>
        /// Text shown in a column's filter list when it is not mapped to a field. It is passed to
        /// MapColumnIds and ParseClipboard so an unmapped header can be recognised.
        /// </summary>
        const string instructionsCaption = "Map this column to...";
        /// <summary>
        /// Caption for the first grid column, whose bool cell decides whether a row is imported.
        /// </summary>
        const string importCaption = "Import?";
        /// <summary>
        /// Created in Init. It holds the parsed clipboard table (dtClipboard) and the column and
        /// value map that every page reads and writes.
        /// </summary>
        private TSVToActivities tsvToActivities = null;
        /// <summary>
        /// Set by Next and Back before they change tabs. The page Validating handlers return at
        /// once when it is false, so stepping backwards never runs validation or blocks on an
        /// incomplete page.
        /// </summary>
        private bool movingForward = true;
        /// <summary>
        /// Activity selected when the wizard opened. Finish uses it as the parent only if it is
        /// non-null and the "Sub" option is checked.
        /// </summary>
        private Controller.InheritedActivity defaultParent = null;
        /// <summary>
        /// Sorted by the raw cell text; each value maps to the UltraOptionSet created for it on the
        /// Importance page. The Validating handler reads the checked index from each set. The
        /// status and on-my-plate lists work the same way.
        /// </summary>
        private SortedList importanceList;
        private SortedList onMyPlateList;
        private SortedList statusList;
        /// <summary>
        /// Labels created on page entry, kept so the next visit can dispose of them before
        /// rebuilding the rows.
        /// </summary>
        private ArrayList labelImportanceValueList;
        private ArrayList labelOnMyPlateValueList;
        private ArrayList labelStatusValueList;
        /// <summary>
        /// Set once the clipboard has been parsed into the grid, so returning to the grid page
        /// keeps the user's edits instead of parsing again.
        /// </summary>
        private bool gridLoaded = false;
        /// <summary>
        /// Set after a value page is first built. Later rebuilds only restore choices saved in the
        /// map and no longer guess a choice from matching text.
        /// </summary>
        private bool statusAutoIdentified = false;
        private bool importanceAutoIdentified = false;
        private bool onMyPlateAutoIdentified = false;

        /// <summary>
        /// Row styles applied by grid_InitializeRow: gray text for rows not imported, yellow
        /// background for rows whose first data cell is empty, black on white for the rest.
        /// </summary>
        private Infragistics.Win.Appearance ignoredRowAppearance;
        private Infragistics.Win.Appearance activityRowAppearance;
        private Infragistics.Win.Appearance noteRowAppearance;

        private Infragistics.Win.UltraWinTabControl.UltraTabControl ultraTabControl1;
        private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
        private Infragistics.Win.Misc.UltraButton btnNext;
        private Infragistics.Win.Misc.UltraButton btnBack;
        private Infragistics.Win.Misc.UltraButton btnFinish;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl pageStart;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl2;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl pageGrid;
        private Infragistics.Win.Misc.UltraButton btnCancel;
        private Infragistics.Win.Misc.UltraLabel ultraLabel1;
        private Infragistics.Win.Misc.UltraLabel ultraLabel2;
        private Infragistics.Win.Misc.UltraLabel ultraLabel3;
        private Infragistics.Win.UltraWinEditors.UltraPictureBox ultraPictureBox1;
        private Infragistics.Win.Misc.UltraLabel ultraLabel4;
        private Infragistics.Win.Misc.UltraLabel ultraLabel5;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl pageImportance;
        private Infragistics.Win.Misc.UltraLabel ultraLabel6;
        private Infragistics.Win.Misc.UltraLabel ultraLabel7;
        private Infragistics.Win.UltraWinGrid.UltraGrid grid;
        private Infragistics.Win.Misc.UltraLabel ultraLabel8;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl pageStatus;
        private Infragistics.Win.UltraWinEditors.UltraPictureBox ultraPictureBox2;
        private Infragistics.Win.Misc.UltraLabel ultraLabel12;
        private Infragistics.Win.Misc.UltraLabel ultraLabel13;
        private Infragistics.Win.Misc.UltraLabel ultraLabel14;
        private Infragistics.Win.Misc.UltraLabel ultraLabel15;
        private Infragistics.Win.Misc.UltraLabel ultraLabel16;
        private Infragistics.Win.Misc.UltraLabel ultraLabel17;
        private Infragistics.Win.Misc.UltraLabel ultraLabel18;
        private Infragistics.Win.Misc.UltraLabel ultraLabel19;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl pageFinish;
        private Infragistics.Win.Misc.UltraLabel ultraLabel11;
        private Infragistics.Win.Misc.UltraLabel ultraLabel10;
        private Infragistics.Win.Misc.UltraLabel ultraLabel9;
        private Infragistics.Win.Misc.UltraLabel ultraLabel20;
        private Infragistics.Win.Misc.UltraLabel ultraLabel21;
        private Infragistics.Win.Misc.UltraLabel ultraLabel22;
        private Infragistics.Win.Misc.UltraLabel ultraLabel23;
        private Infragistics.Win.Misc.UltraLabel ultraLabel24;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor comboMappingSave;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor comboMapping;
        private Infragistics.Win.UltraWinEditors.UltraPictureBox ultraPictureBox3;
        private Infragistics.Win.Misc.UltraButton btnSaveMapping;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl pageOnMyPlate;
        private Infragistics.Win.Misc.UltraLabel ultraLabel25;
        private Infragistics.Win.Misc.UltraLabel ultraLabel26;
        private System.Windows.Forms.ToolTip toolTip;
        private Infragistics.Win.UltraWinEditors.UltraOptionSet optParent;
        private Infragistics.Win.Misc.UltraLabel lblParent;
        private Infragistics.Win.Misc.UltraLabel ultraLabel27;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private Infragistics.Win.Misc.UltraButton btnAutoMap;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkIndentedToNotes;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkAutoShare;
        /// <summary>
        /// Backing delegate for Finished. The accessors are marked Synchronized, so adding and
        /// removing handlers lock the form instance.
        /// </summary>
        private EventHandler finished;
        /// <summary>
        /// Filled by btnFinish_Click from the lists returned by DoActivities; they stay null until
        /// Finish is clicked.
        /// </summary>
        private Controller.InheritedActivity[] createdActivities;
        private Infragistics.Win.Misc.UltraButton btnHelp;
        private Controller.InheritedNote[] createdNotes;
        internal event EventHandler Finished
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { finished += value; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { finished -= value; }
        }
        internal Controller.InheritedActivity[] CreatedActivities { get { return createdActivities; } }
        internal Controller.InheritedNote[] CreatedNotes { get { return createdNotes; } }
        /// <summary>
        /// Both settings pass straight through to their checkboxes, so the stored value and the
        /// visible state can never differ.
        /// </summary>
        [AppSetting(DefaultValue = true)]
        internal bool IndentedToNotes { get { return chkIndentedToNotes.Checked; } set { chkIndentedToNotes.Checked = value; } }
        [AppSetting(DefaultValue = true)]
        internal bool AutoShare { get { return chkAutoShare.Checked; } set { chkAutoShare.Checked = value; } }

        #region Constructor, Dispose
        public ExcelImport()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// Must be called once, after construction and before the form is shown. Every field used
        /// by the page and grid handlers is created here, along with the grid's filter, row and
        /// cell event hooks.
        /// </summary>
        public void Init(Controller.InheritedActivity defaultParent, bool defaultToImportAtTopLevel)
        {
            this.defaultParent = defaultParent;

            // With a usable parent, the parent choice and the auto-share checkbox are shown, and
            // the default option is picked from defaultToImportAtTopLevel. Otherwise they are
            // hidden, the top-level option is forced, and the "Sub" item is greyed out and tagged.
            if (Util.IsRowThere(defaultParent))
            {
                optParent.Visible = true;
                lblParent.Visible = true;
                chkAutoShare.Visible = true;
                // Setting CheckedIndex and FocusedIndex together puts the keyboard focus on the
                // same radio item that is checked.
                optParent.CheckedIndex = optParent.FocusedIndex = defaultToImportAtTopLevel ? ignoreParent : useParent;
                optParent.Items[useParent].Appearance.ResetForeColor();
                optParent.Items[useParent].Tag = null;
                lblParent.Text = defaultParent.Name;
            }
            else
            {
                optParent.Visible = false;
                lblParent.Visible = false;
                chkAutoShare.Visible = false;
                optParent.CheckedIndex = optParent.FocusedIndex = ignoreParent;
                optParent.Items[useParent].Appearance.ForeColor = Color.Gray;
                optParent.Items[useParent].Tag = "Disabled";
                lblParent.Text = "(no activity was selected)";
            }
            importanceList = new SortedList();
            statusList = new SortedList();
            onMyPlateList = new SortedList();
            labelImportanceValueList = new ArrayList();
            labelStatusValueList = new ArrayList();
            labelOnMyPlateValueList = new ArrayList();
            tsvToActivities = new TSVToActivities();
            // The wizard starts on the first tab, so Back has nowhere to go; Finish stays disabled
            // until CheckIfCanFinish finds a valid mapping.
            btnBack.Enabled = false;
            btnFinish.Enabled = false;

            grid.DisplayLayout.Scrollbars = Infragistics.Win.UltraWinGrid.Scrollbars.Both;
            grid.DisplayLayout.Override.RowSelectors = DefaultableBoolean.False;
            // Row filtering must be on, because the filter drop-down on each column header is the
            // control used to choose that column's field.
            grid.DisplayLayout.Override.AllowRowFiltering = DefaultableBoolean.True;
            grid.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.grid_InitializeRow);
            grid.BeforeRowFilterDropDown += new Infragistics.Win.UltraWinGrid.BeforeRowFilterDropDownEventHandler(this.grid_BeforeRowFilterDropDown);
            grid.BeforeRowFilterChanged += new Infragistics.Win.UltraWinGrid.BeforeRowFilterChangedEventHandler(this.grid_BeforeRowFilterChanged);
            grid.CellChange += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.grid_CellChange);

            ignoredRowAppearance = new Infragistics.Win.Appearance();
            ignoredRowAppearance.BackColor = System.Drawing.Color.White;
            ignoredRowAppearance.ForeColor = System.Drawing.Color.Gray;

            activityRowAppearance = new Infragistics.Win.Appearance();
            activityRowAppearance.BackColor = System.Drawing.Color.White;
            activityRowAppearance.ForeColor = System.Drawing.Color.Black;

            noteRowAppearance = new Infragistics.Win.Appearance();
            noteRowAppearance.BackColor = System.Drawing.Color.LightYellow;
            noteRowAppearance.ForeColor = System.Drawing.Color.DarkBlue;

            toolTip.SetToolTip(btnAutoMap, "Treat the first row as a header row, using it to set the columns rather than as data");
            // The tooltip spells out the note rule that SkipActivity and grid_InitializeRow also
            // rely on: an empty first data cell marks a note row.
            toolTip.SetToolTip(chkIndentedToNotes, "Any row missing its first column is used to create a note linked to the first activity above it.\r\nNOTE: The note's contents should be in the same column as the activity description.");
        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only managed components (the tooltip's container) are released here, and only when
            // called from Dispose rather than from a finalizer.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.ValueListItem valueListItem1 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem2 = new Infragistics.Win.ValueListItem();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ExcelImport));
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab3 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab4 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab5 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab6 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab7 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            this.pageStart = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.chkAutoShare = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.ultraLabel27 = new Infragistics.Win.Misc.UltraLabel();
            this.lblParent = new Infragistics.Win.Misc.UltraLabel();
            this.optParent = new Infragistics.Win.UltraWinEditors.UltraOptionSet();
            this.ultraPictureBox1 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
            this.ultraLabel3 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraTabPageControl2 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ultraPictureBox2 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
            this.ultraLabel5 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel4 = new Infragistics.Win.Misc.UltraLabel();
            this.pageGrid = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.chkIndentedToNotes = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.btnAutoMap = new Infragistics.Win.Misc.UltraButton();
            this.ultraLabel26 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel25 = new Infragistics.Win.Misc.UltraLabel();
            this.comboMapping = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.ultraLabel24 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel8 = new Infragistics.Win.Misc.UltraLabel();
            this.grid = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.ultraLabel6 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel7 = new Infragistics.Win.Misc.UltraLabel();
            this.btnCancel = new Infragistics.Win.Misc.UltraButton();
            this.btnFinish = new Infragistics.Win.Misc.UltraButton();
            this.btnBack = new Infragistics.Win.Misc.UltraButton();
            this.btnNext = new Infragistics.Win.Misc.UltraButton();
            this.pageImportance = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ultraLabel15 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel14 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel12 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel13 = new Infragistics.Win.Misc.UltraLabel();
            this.pageStatus = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ultraLabel16 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel17 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel18 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel19 = new Infragistics.Win.Misc.UltraLabel();
            this.pageOnMyPlate = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ultraLabel20 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel21 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel22 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel23 = new Infragistics.Win.Misc.UltraLabel();
            this.pageFinish = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.btnSaveMapping = new Infragistics.Win.Misc.UltraButton();
            this.ultraPictureBox3 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
            this.ultraLabel11 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel10 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel9 = new Infragistics.Win.Misc.UltraLabel();
            this.comboMappingSave = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.ultraTabControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.btnHelp = new Infragistics.Win.Misc.UltraButton();
            this.pageStart.SuspendLayout();
            this.optParent.BeginInit();
            this.ultraTabPageControl2.SuspendLayout();
            this.pageGrid.SuspendLayout();
            this.comboMapping.BeginInit();
            this.grid.BeginInit();
            this.pageImportance.SuspendLayout();
            this.pageStatus.SuspendLayout();
            this.pageOnMyPlate.SuspendLayout();
            this.pageFinish.SuspendLayout();
            this.comboMappingSave.BeginInit();
            this.ultraTabControl1.BeginInit();
            this.ultraTabControl1.SuspendLayout();
            this.ultraTabSharedControlsPage1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pageStart
            // 
            this.pageStart.Controls.Add(this.chkAutoShare);
            this.pageStart.Controls.Add(this.ultraLabel27);
            this.pageStart.Controls.Add(this.lblParent);
            this.pageStart.Controls.Add(this.optParent);
            this.pageStart.Controls.Add(this.ultraPictureBox1);
            this.pageStart.Controls.Add(this.ultraLabel3);
            this.pageStart.Controls.Add(this.ultraLabel2);
            this.pageStart.Controls.Add(this.ultraLabel1);
            this.pageStart.Location = new System.Drawing.Point(-10000, -10000);
            this.pageStart.Name = "pageStart";
            this.pageStart.Size = new System.Drawing.Size(688, 526);
            // 
            // chkAutoShare
            // 
            appearance1.FontData.SizeInPoints = 9.75F;
            this.chkAutoShare.Appearance = appearance1;
            this.chkAutoShare.BackColor = System.Drawing.Color.Transparent;
            this.chkAutoShare.Location = new System.Drawing.Point(216, 336);
            this.chkAutoShare.Name = "chkAutoShare";
            this.chkAutoShare.Size = new System.Drawing.Size(432, 20);
            this.chkAutoShare.TabIndex = 11;
            this.chkAutoShare.Text = "Share imported activities and notes with this activity\'s team, if any";
            // 
            // ultraLabel27
            // 
            this.ultraLabel27.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ultraLabel27.BackColorInternal = System.Drawing.Color.Transparent;
            this.ultraLabel27.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ultraLabel27.Location = new System.Drawing.Point(192, 200);
            this.ultraLabel27.Name = "ultraLabel27";
            this.ultraLabel27.Size = new System.Drawing.Size(424, 40);
            this.ultraLabel27.TabIndex = 10;
            this.ultraLabel27.Text = "If you select an activity before opening this wizard, you can import as sub-activi" +
                "ties of your selection.";
            // 
            // lblParent
            // 
            appearance2.BorderAlpha = Infragistics.Win.Alpha.UseAlphaLevel;
            appearance2.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            appearance2.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            appearance2.TextVAlignAsString = "Middle";
            this.lblParent.Appearance = appearance2;
            this.lblParent.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblParent.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.Solid;
            this.lblParent.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblParent.Location = new System.Drawing.Point(208, 304);
            this.lblParent.Name = "lblParent";
            this.lblParent.Size = new System.Drawing.Size(440, 24);
            this.lblParent.TabIndex = 9;
            this.lblParent.Text = "(no activity was selected)";
            this.lblParent.UseMnemonic = false;
            this.lblParent.WrapText = false;
            // 
            // optParent
            // 
            appearance3.FontData.SizeInPoints = 9.75F;
            this.optParent.Appearance = appearance3;
            this.optParent.BackColor = System.Drawing.Color.Transparent;
            this.optParent.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            this.optParent.ItemOrigin = new System.Drawing.Point(5, 0);
            valueListItem1.DataValue = "Top";
            valueListItem1.DisplayText = "Import activities into the top level of the activities hierarchy";
            valueListItem2.DataValue = "Sub";
            valueListItem2.DisplayText = "Import activities as sub-activities of:";
            this.optParent.Items.Add(valueListItem1);
            this.optParent.Items.Add(valueListItem2);
            this.optParent.ItemSpacingVertical = 10;
            this.optParent.Location = new System.Drawing.Point(192, 240);
            this.optParent.Name = "optParent";
            this.optParent.Size = new System.Drawing.Size(480, 64);
            this.optParent.TabIndex = 8;
            // 
            // ultraPictureBox1
            // 
            this.ultraPictureBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.ultraPictureBox1.BorderShadowColor = System.Drawing.Color.Empty;
            this.ultraPictureBox1.Image = ((object)(resources.GetObject("ultraPictureBox1.Image")));
            this.ultraPictureBox1.Location = new System.Drawing.Point(0, 0);
            this.ultraPictureBox1.MaintainAspectRatio = false;
            this.ultraPictureBox1.Name = "ultraPictureBox1";
            this.ultraPictureBox1.Size = new System.Drawing.Size(176, 528);
            this.ultraPictureBox1.TabIndex = 7;
            // 
            // ultraLabel3
            // 
            this.ultraLabel3.BackColorInternal = System.Drawing.Color.Transparent;
            this.ultraLabel3.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ultraLabel3.Location = new System.Drawing.Point(192, 400);
            this.ultraLabel3.Name = "ultraLabel3";
            this.ultraLabel3.Size = new System.Drawing.Size(368, 24);
            this.ultraLabel3.TabIndex = 6;
            this.ultraLabel3.Text = "Click Next to continue.";
            // 
            // ultraLabel2
            // 
            this.ultraLabel2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ultraLabel2.BackColorInternal = System.Drawing.Color.Transparent;
            this.ultraLabel2.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ultraLabel2.Location = new System.Drawing.Point(192, 88);
            this.ultraLabel2.Name = "ultraLabel2";
            this.ultraLabel2.Size = new System.Drawing.Size(480, 48);
            this.ultraLabel2.TabIndex = 5;
            this.ultraLabel2.Text = "This wizard will guide you through the steps necessary to import activities from " +
                "a spreadsheet into Accomplice.";
            // 
            // ultraLabel1
            // 
            this.ultraLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ultraLabel1.BackColorInternal = System.Drawing.Color.Transparent;
            this.ultraLabel1.Font = new System.Drawing.Font("Tahoma", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ultraLabel1.Location = new System.Drawing.Point(192, 16);
            this.ultraLabel1.Name = "ultraLabel1";
            this.ultraLabel1.Size = new System.Drawing.Size(480, 56);
            this.ultraLabel1.TabIndex = 4;
            this.ultraLabel1.Text = "Welcome to the Spreadsheet Activity Import Wizard";
            // 
            // ultraTabPageControl2
            // 
            this.ultraTabPageControl2.Controls.Add(this.ultraPictureBox2);
            this.ultraTabPageControl2.Controls.Add(this.ultraLabel5);
            this.ultraTabPageControl2.Controls.Add(this.ultraLabel4);
            this.ultraTabPageControl2.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl2.Name = "ultraTabPageControl2";
            this.ultraTabPageControl2.Size = new System.Drawing.Size(688, 526);
            // 
            // ultraPictureBox2
            // 
            this.ultraPictureBox2.BorderShadowColor = System.Drawing.Color.Empty;
            this.ultraPictureBox2.Image = ((object)(resources.GetObject("ultraPictureBox2.Image")));
            this.ultraPictureBox2.Location = new System.Drawing.Point(0, 0);
            this.ultraPictureBox2.Name = "ultraPictureBox2";
            this.ultraPictureBox2.Size = new System.Drawing.Size(160, 320);
            this.ultraPictureBox2.TabIndex = 7;
            // 
            // ultraLabel5
            // 
            this.ultraLabel5.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ultraLabel5.BackColorInternal = System.Drawing.Color.Transparent;
            this.ultraLabel5.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ultraLabel5.Location = new System.Drawing.Point(192, 80);
            this.ultraLabel5.Name = "ultraLabel5";
            this.ultraLabel5.Size = new System.Drawing.Size(464, 72);
            this.ultraLabel5.TabIndex = 6;
            this.ultraLabel5.Text = "The next step is to open your spreadsheet, select your data,  and copy it to the c" +
                "lipboard. Click on next when you have done this.";
            // 
            // ultraLabel4
            // 
            this.ultraLabel4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ultraLabel4.BackColorInternal = System.Drawing.Color.Transparent;
            this.ultraLabel4.Font = new System.Drawing.Font("Tahoma", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ultraLabel4.Location = new System.Drawing.Point(192, 32);
            this.ultraLabel4.Name = "ultraLabel4";
            this.ultraLabel4.Size = new System.Drawing.Size(464, 32);
            this.ultraLabel4.TabIndex = 5;
            this.ultraLabel4.Text = "Copy spreadsheet data to clipboard";
            // 
            // pageGrid
            // 
            this.pageGrid.Controls.Add(this.chkIndentedToNotes);
            this.pageGrid.Controls.Add(this.btnAutoMap);
            this.pageGrid.Controls.Add(this.ultraLabel26);
            this.pageGrid.Controls.Add(this.ultraLabel25);
            this.pageGrid.Controls.Add(this.comboMapping);
            this.pageGrid.Controls.Add(this.ultraLabel24);
            this.pageGrid.Controls.Add(this.ultraLabel8);
            this.pageGrid.Controls.Add(this.grid);
            this.pageGrid.Controls.Add(this.ultraLabel6);
            this.pageGrid.Controls.Add(this.ultraLabel7);
            this.pageGrid.Controls.Add(this.btnHelp);
            this.pageGrid.Controls.Add(this.btnCancel);
            this.pageGrid.Controls.Add(this.btnFinish);
            this.pageGrid.Controls.Add(this.btnBack);
            this.pageGrid.Controls.Add(this.btnNext);
            this.pageGrid.Location = new System.Drawing.Point(0, 0);
            this.pageGrid.Name = "pageGrid";
            this.pageGrid.Size = new System.Drawing.Size(688, 526);
            this.pageGrid.Enter += new System.EventHandler(this.pageGrid_Enter);
            this.pageGrid.Validating += new System.ComponentModel.CancelEventHandler(this.pageGrid_Validating);
            // 
            // chkIndentedToNotes
            // 
            this.chkIndentedToNotes.BackColor = System.Drawing.Color.Transparent;
            this.chkIndentedToNotes.Location = new System.Drawing.Point(320, 168);
            this.chkIndentedToNotes.Name = "chkIndentedToNotes";
            this.chkIndentedToNotes.Size = new System.Drawing.Size(344, 20);
            this.chkIndentedToNotes.TabIndex = 27;
            this.chkIndentedToNotes.Text = "Import rows with an empty first cell as linked notes";
            // 
            // btnAutoMap
            // 
            this.btnAutoMap.Location = new System.Drawing.Point(24, 168);
            this.btnAutoMap.Name = "btnAutoMap";
            this.btnAutoMap.Size = new System.Drawing.Size(240, 23);
            this.btnAutoMap.TabIndex = 26;
            this.btnAutoMap.Text = "Set Columns From First (Header) Row";
            this.btnAutoMap.Click += new System.EventHandler(this.btnAutoMap_Click);
            // 
            // ultraLabel26
            // 
            this.ultraLabel26.BackColorInternal = System.Drawing.Color.Transparent;
            this.ultraLabel26.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ultraLabel26.Location = new System.Drawing.Point(48, 92);
            this.ultraLabel26.Name = "ultraLabel26";
            this.ultraLabel26.Size = new System.Drawing.Size(624, 40);
            this.ultraLabel26.TabIndex = 25;
            this.ultraLabel26.Text = "To import a hierarchy of activities, one of the columns must serve as an ID for ea" +
                "ch activity, and another column must indicate the ID of its super-activity";
            // 
            // ultraLabel25
            // 
            this.ultraLabel25.BackColorInternal = System.Drawing.Color.Transparent;
            this.ultraLabel25.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ultraLabel25.Location = new System.Drawing.Point(48, 66);
            this.ultraLabel25.Name = "ultraLabel25";
            this.ultraLabel25.Size = new System.Drawing.Size(616, 24);
            this.ultraLabel25.TabIndex = 24;
            this.ultraLabel25.Text = "One of your columns MUST be mapped to the description field.";
            // 
            // comboMapping
            // 
            this.comboMapping.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboMapping.DropDownStyle = Infragistics.Win.DropDownStyle.DropDown;
            this.comboMapping.Location = new System.Drawing.Point(264, 456);
            this.comboMapping.Name = "comboMapping";
            this.comboMapping.Size = new System.Drawing.Size(400, 22);
            this.comboMapping.TabIndex = 23;
            this.comboMapping.ValueChanged += new System.EventHandler(this.comboMapping_ValueChanged);
            // 
            // ultraLabel24
            // 
            this.ultraLabel24.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ultraLabel24.BackColorInternal = System.Drawing.Color.Transparent;
            this.ultraLabel24.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ultraLabel24.Location = new System.Drawing.Point(48, 134);
            this.ultraLabel24.Name = "ultraLabel24";
            this.ultraLabel24.Size = new System.Drawing.Size(640, 24);
            this.ultraLabel24.TabIndex = 21;
            this.ultraLabel24.Text = "To skip a row (e.g. because it contains column headers), uncheck its \"Import?\" ch" +
                "eckbox";
            // 
            // ultraLabel8
            // 
            this.ultraLabel8.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.ultraLabel8.BackColorInternal = System.Drawing.Color.Transparent;
            this.ultraLabel8.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ultraLabel8.Location = new System.Drawing.Point(24, 456);
            this.ultraLabel8.Name = "ultraLabel8";
            this.ultraLabel8.Size = new System.Drawing.Size(208, 24);
            this.ultraLabel8.TabIndex = 19;
            this.ultraLabel8.Text = "Or apply a predefined mapping:";
            // 
            // grid
            // 
            this.grid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grid.DisplayLayout.FilterDropDownButtonImage = ((System.Drawing.Image)(resources.GetObject("grid.DisplayLayout.FilterDropDownButtonImage")));
            this.grid.DisplayLayout.FilterDropDownButtonImageActive = ((System.Drawing.Image)(resources.GetObject("grid.DisplayLayout.FilterDropDownButtonImageActive")));
            this.grid.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.grid.Location = new System.Drawing.Point(16, 200);
            this.grid.Name = "grid";
            this.grid.Size = new System.Drawing.Size(656, 240);
            this.grid.TabIndex = 18;
            // 
            // ultraLabel6
            // 
            this.ultraLabel6.BackColorInternal = System.Drawing.Color.Transparent;
            this.ultraLabel6.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ultraLabel6.Location = new System.Drawing.Point(24, 40);
            this.ultraLabel6.Name = "ultraLabel6";
            this.ultraLabel6.Size = new System.Drawing.Size(640, 24);
            this.ultraLabel6.TabIndex = 8;
            this.ultraLabel6.Text = "For each column you would like to import, choose to which activity field it corre" +
                "sponds:";
            // 
            // ultraLabel7
            // 
            this.ultraLabel7.BackColorInternal = System.Drawing.Color.Transparent;
            this.ultraLabel7.Font = new System.Drawing.Font("Tahoma", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ultraLabel7.Location = new System.Drawing.Point(8, 8);
            this.ultraLabel7.Name = "ultraLabel7";
            this.ultraLabel7.Size = new System.Drawing.Size(656, 32);
            this.ultraLabel7.TabIndex = 7;
            this.ultraLabel7.Text = "Map Spreadsheet Columns to Activity Fields";
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(328, 488);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnFinish
            // 
            this.btnFinish.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnFinish.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnFinish.Location = new System.Drawing.Point(592, 488);
            this.btnFinish.Name = "btnFinish";
            this.btnFinish.TabIndex = 2;
            this.btnFinish.Text = "Finish";
            this.btnFinish.Click += new System.EventHandler(this.btnFinish_Click);
            // 
            // btnBack
            // 
            this.btnBack.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBack.Location = new System.Drawing.Point(416, 488);
            this.btnBack.Name = "btnBack";
            this.btnBack.TabIndex = 1;
            this.btnBack.Text = "< Back";
            this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
            // 
            // btnNext
            // 
            this.btnNext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnNext.Location = new System.Drawing.Point(504, 488);
            this.btnNext.Name = "btnNext";
            this.btnNext.TabIndex = 0;
            this.btnNext.Text = "Next >";
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // pageImportance
            // 
            this.pageImportance.Controls.Add(this.ultraLabel15);
            this.pageImportance.Controls.Add(this.ultraLabel14);
            this.pageImportance.Controls.Add(this.ultraLabel12);
            this.pageImportance.Controls.Add(this.ultraLabel13);
            this.pageImportance.Location = new System.Drawing.Point(-10000, -10000);
            this.pageImportance.Name = "pageImportance";
            this.pageImportance.Size = new System.Drawing.Size(688, 526);
            this.pageImportance.Enter += new System.EventHandler(this.pageImportance_Enter);
            this.pageImportance.Validating += new System.ComponentModel.CancelEventHandler(this.pageImportance_Validating);
            // 
            // ultraLabel15
            // 
            this.ultraLabel15.BackColorInternal = System.Drawing.Color.Transparent;
            this.ultraLabel15.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ultraLabel15.Location = new System.Drawing.Point(352, 72);
            this.ultraLabel15.Name = "ultraLabel15";
            this.ultraLabel15.Size = new System.Drawing.Size(80, 24);
            this.ultraLabel15.TabIndex = 16;
            this.ultraLabel15.Text = "Means";
            // 
            // ultraLabel14
            // 
            this.ultraLabel14.BackColorInternal = System.Drawing.Color.Transparent;
            this.ultraLabel14.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ultraLabel14.Location = new System.Drawing.Point(24, 72);
            this.ultraLabel14.Name = "ultraLabel14";
            this.ultraLabel14.Size = new System.Drawing.Size(80, 24);
            this.ultraLabel14.TabIndex = 15;
            this.ultraLabel14.Text = "Your Value";
            // 
            // ultraLabel12
            // 
            this.ultraLabel12.BackColorInternal = System.Drawing.Color.Transparent;
            this.ultraLabel12.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ultraLabel12.Location = new System.Drawing.Point(8, 40);
            this.ultraLabel12.Name = "ultraLabel12";
            this.ultraLabel12.Size = new System.Drawing.Size(368, 24);
            this.ultraLabel12.TabIndex = 14;
            this.ultraLabel12.Text = "Choose what each field value represents in the list below:";
            // 
            // ultraLabel13
            // 
            this.ultraLabel13.BackColorInternal = System.Drawing.Color.Transparent;
            this.ultraLabel13.Font = new System.Drawing.Font("Tahoma", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ultraLabel13.Location = new System.Drawing.Point(8, 8);
            this.ultraLabel13.Name = "ultraLabel13";
            this.ultraLabel13.Size = new System.Drawing.Size(664, 32);
            this.ultraLabel13.TabIndex = 13;
            this.ultraLabel13.Text = "Map Spreadsheet Importance to Accomplice Importance";
            // 
            // pageStatus
            // 
            this.pageStatus.Controls.Add(this.ultraLabel16);
            this.pageStatus.Controls.Add(this.ultraLabel17);
            this.pageStatus.Controls.Add(this.ultraLabel18);
            this.pageStatus.Controls.Add(this.ultraLabel19);
            this.pageStatus.Location = new System.Drawing.Point(-10000, -10000);
            this.pageStatus.Name = "pageStatus";
            this.pageStatus.Size = new System.Drawing.Size(688, 526);
            this.pageStatus.Enter += new System.EventHandler(this.pageStatus_Enter);
            this.pageStatus.Validating += new System.ComponentModel.CancelEventHandler(this.pageStatus_Validating);
            // 
            // ultraLabel16
            // 
            this.ultraLabel16.BackColorInternal = System.Drawing.Color.Transparent;
            this.ultraLabel16.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ultraLabel16.Location = new System.Drawing.Point(352, 72);
            this.ultraLabel16.Name = "ultraLabel16";
            this.ultraLabel16.Size = new System.Drawing.Size(80, 24);
            this.ultraLabel16.TabIndex = 21;
            this.ultraLabel16.Text = "Means";
            // 
            // ultraLabel17
            // 
            this.ultraLabel17.BackColorInternal = System.Drawing.Color.Transparent;
            this.ultraLabel17.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ultraLabel17.Location = new System.Drawing.Point(24, 72);
            this.ultraLabel17.Name = "ultraLabel17";
            this.ultraLabel17.Size = new System.Drawing.Size(80, 24);
            this.ultraLabel17.TabIndex = 20;
            this.ultraLabel17.Text = "Your Value";
            // 
            // ultraLabel18
            // 
            this.ultraLabel18.BackColorInternal = System.Drawing.Color.Transparent;
            this.ultraLabel18.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ultraLabel18.Location = new System.Drawing.Point(8, 40);
            this.ultraLabel18.Name = "ultraLabel18";
            this.ultraLabel18.Size = new System.Drawing.Size(368, 24);
            this.ultraLabel18.TabIndex = 19;
            this.ultraLabel18.Text = "Choose what each field value represents in the list below:";
            // 
            // ultraLabel19
            // 
            this.ultraLabel19.BackColorInternal = System.Drawing.Color.Transparent;
            this.ultraLabel19.Font = new System.Drawing.Font("Tahoma", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ultraLabel19.Location = new System.Drawing.Point(8, 8);
            this.ultraLabel19.Name = "ultraLabel19";
            this.ultraLabel19.Size = new System.Drawing.Size(656, 32);
            this.ultraLabel19.TabIndex = 18;
            this.ultraLabel19.Text = "Map Spreadsheet status to Accomplice status";
            // 
            // pageOnMyPlate
            // 
            this.pageOnMyPlate.Controls.Add(this.ultraLabel20);
            this.pageOnMyPlate.Controls.Add(this.ultraLabel21);
            this.pageOnMyPlate.Controls.Add(this.ultraLabel22);
            this.pageOnMyPlate.Controls.Add(this.ultraLabel23);
            this.pageOnMyPlate.Location = new System.Drawing.Point(-10000, -10000);
            this.pageOnMyPlate.Name = "pageOnMyPlate";
            this.pageOnMyPlate.Size = new System.Drawing.Size(688, 526);
            this.pageOnMyPlate.Enter += new System.EventHandler(this.pageOnMyPlate_Enter);
            this.pageOnMyPlate.Validating += new System.ComponentModel.CancelEventHandler(this.pageOnMyPlate_Validating);
            // 
            // ultraLabel20
            // 
            this.ultraLabel20.BackColorInternal = System.Drawing.Color.Transparent;
            this.ultraLabel20.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ultraLabel20.Location = new System.Drawing.Point(354, 72);
            this.ultraLabel20.Name = "ultraLabel20";
            this.ultraLabel20.Size = new System.Drawing.Size(80, 24);
            this.ultraLabel20.TabIndex = 26;
            this.ultraLabel20.Text = "Means";
            // 
            // ultraLabel21
            // 
            this.ultraLabel21.BackColorInternal = System.Drawing.Color.Transparent;
            this.ultraLabel21.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ultraLabel21.Location = new System.Drawing.Point(24, 72);
            this.ultraLabel21.Name = "ultraLabel21";
            this.ultraLabel21.Size = new System.Drawing.Size(80, 24);
            this.ultraLabel21.TabIndex = 25;
            this.ultraLabel21.Text = "Your Value";
            // 
            // ultraLabel22
            // 
            this.ultraLabel22.BackColorInternal = System.Drawing.Color.Transparent;
            this.ultraLabel22.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ultraLabel22.Location = new System.Drawing.Point(8, 40);
            this.ultraLabel22.Name = "ultraLabel22";
            this.ultraLabel22.Size = new System.Drawing.Size(368, 24);
            this.ultraLabel22.TabIndex = 24;
            this.ultraLabel22.Text = "Choose what each field value represents in the list below:";
            // 
            // ultraLabel23
            // 
            this.ultraLabel23.BackColorInternal = System.Drawing.Color.Transparent;
            this.ultraLabel23.Font = new System.Drawing.Font("Tahoma", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ultraLabel23.Location = new System.Drawing.Point(8, 8);
            this.ultraLabel23.Name = "ultraLabel23";
            this.ultraLabel23.Size = new System.Drawing.Size(664, 32);
            this.ultraLabel23.TabIndex = 23;
            this.ultraLabel23.Text = "Map Spreadsheet On My Plate to Accomplice On My Plate";
            // 
            // pageFinish
            // 
            this.pageFinish.Controls.Add(this.btnSaveMapping);
            this.pageFinish.Controls.Add(this.ultraPictureBox3);
            this.pageFinish.Controls.Add(this.ultraLabel11);
            this.pageFinish.Controls.Add(this.ultraLabel10);
            this.pageFinish.Controls.Add(this.ultraLabel9);
            this.pageFinish.Controls.Add(this.comboMappingSave);
            this.pageFinish.Location = new System.Drawing.Point(-10000, -10000);
            this.pageFinish.Name = "pageFinish";
            this.pageFinish.Size = new System.Drawing.Size(688, 526);
            this.pageFinish.Enter += new System.EventHandler(this.pageFinish_Enter);
            this.pageFinish.Validating += new System.ComponentModel.CancelEventHandler(this.pageFinish_Validating);
            // 
            // btnSaveMapping
            // 
            this.btnSaveMapping.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSaveMapping.Location = new System.Drawing.Point(440, 192);
            this.btnSaveMapping.Name = "btnSaveMapping";
            this.btnSaveMapping.Size = new System.Drawing.Size(128, 23);
            this.btnSaveMapping.TabIndex = 23;
            this.btnSaveMapping.Text = "Save Mapping";
            this.btnSaveMapping.Click += new System.EventHandler(this.btnSaveMapping_Click);
            // 
            // ultraPictureBox3
            // 
            this.ultraPictureBox3.BorderShadowColor = System.Drawing.Color.Empty;
            this.ultraPictureBox3.Dock = System.Windows.Forms.DockStyle.Left;
            this.ultraPictureBox3.Image = ((object)(resources.GetObject("ultraPictureBox3.Image")));
            this.ultraPictureBox3.Location = new System.Drawing.Point(0, 0);
            this.ultraPictureBox3.Name = "ultraPictureBox3";
            this.ultraPictureBox3.Size = new System.Drawing.Size(160, 526);
            this.ultraPictureBox3.TabIndex = 22;
            // 
            // ultraLabel11
            // 
            this.ultraLabel11.BackColorInternal = System.Drawing.Color.Transparent;
            this.ultraLabel11.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ultraLabel11.Location = new System.Drawing.Point(248, 136);
            this.ultraLabel11.Name = "ultraLabel11";
            this.ultraLabel11.Size = new System.Drawing.Size(152, 16);
            this.ultraLabel11.TabIndex = 21;
            this.ultraLabel11.Text = "Mapping File Name:";
            // 
            // ultraLabel10
            // 
            this.ultraLabel10.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ultraLabel10.BackColorInternal = System.Drawing.Color.Transparent;
            this.ultraLabel10.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ultraLabel10.Location = new System.Drawing.Point(176, 72);
            this.ultraLabel10.Name = "ultraLabel10";
            this.ultraLabel10.Size = new System.Drawing.Size(488, 56);
            this.ultraLabel10.TabIndex = 20;
            this.ultraLabel10.Text = "If you expect to import more data in the future from this layout of spreadsheet, " +
                "you can save the mapping for future application.";
            // 
            // ultraLabel9
            // 
            this.ultraLabel9.BackColorInternal = System.Drawing.Color.Transparent;
            this.ultraLabel9.Font = new System.Drawing.Font("Tahoma", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ultraLabel9.Location = new System.Drawing.Point(176, 24);
            this.ultraLabel9.Name = "ultraLabel9";
            this.ultraLabel9.Size = new System.Drawing.Size(440, 32);
            this.ultraLabel9.TabIndex = 19;
            this.ultraLabel9.Text = "Save Mapping and Finish";
            // 
            // comboMappingSave
            // 
            this.comboMappingSave.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboMappingSave.Location = new System.Drawing.Point(240, 160);
            this.comboMappingSave.Name = "comboMappingSave";
            this.comboMappingSave.Size = new System.Drawing.Size(336, 22);
            this.comboMappingSave.TabIndex = 18;
            // 
            // ultraTabControl1
            // 
            this.ultraTabControl1.Controls.Add(this.ultraTabSharedControlsPage1);
            this.ultraTabControl1.Controls.Add(this.pageStart);
            this.ultraTabControl1.Controls.Add(this.ultraTabPageControl2);
            this.ultraTabControl1.Controls.Add(this.pageGrid);
            this.ultraTabControl1.Controls.Add(this.pageImportance);
            this.ultraTabControl1.Controls.Add(this.pageStatus);
            this.ultraTabControl1.Controls.Add(this.pageOnMyPlate);
            this.ultraTabControl1.Controls.Add(this.pageFinish);
            this.ultraTabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraTabControl1.Location = new System.Drawing.Point(0, 0);
            this.ultraTabControl1.Name = "ultraTabControl1";
            this.ultraTabControl1.SharedControls.AddRange(new System.Windows.Forms.Control[] {
            this.btnHelp,
            this.btnCancel,
            this.btnFinish,
            this.btnBack,
            this.btnNext});
            this.ultraTabControl1.SharedControlsPage = this.ultraTabSharedControlsPage1;
            this.ultraTabControl1.Size = new System.Drawing.Size(688, 526);
            this.ultraTabControl1.Style = Infragistics.Win.UltraWinTabControl.UltraTabControlStyle.WindowsXPTaskbar;
            this.ultraTabControl1.TabIndex = 0;
            ultraTab1.Key = "Intro";
            ultraTab1.TabPage = this.pageStart;
            ultraTab1.Text = "Intro";
            ultraTab2.Key = "Clipboard";
            ultraTab2.TabPage = this.ultraTabPageControl2;
            ultraTab2.Text = "Clipboard";
            ultraTab3.Key = "Grid";
            ultraTab3.TabPage = this.pageGrid;
            ultraTab3.Text = "Grid";
            ultraTab4.Key = "Importance";
            ultraTab4.TabPage = this.pageImportance;
            ultraTab4.Text = "Importance";
            ultraTab5.Key = "Status";
            ultraTab5.TabPage = this.pageStatus;
            ultraTab5.Text = "Status";
            ultraTab6.Key = "OnMyPlate";
            ultraTab6.TabPage = this.pageOnMyPlate;
            ultraTab6.Text = "On My Plate";
            ultraTab7.Key = "Finish";
            ultraTab7.TabPage = this.pageFinish;
            ultraTab7.Text = "Finish";
            this.ultraTabControl1.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab1,
            ultraTab2,
            ultraTab3,
            ultraTab4,
            ultraTab5,
            ultraTab6,
            ultraTab7});
            this.ultraTabControl1.ViewStyle = Infragistics.Win.UltraWinTabControl.ViewStyle.Standard;
            this.ultraTabControl1.Leave += new System.EventHandler(this.ultraTabControl1_Leave);
            // 
            // ultraTabSharedControlsPage1
            // 
            this.ultraTabSharedControlsPage1.Controls.Add(this.btnHelp);
            this.ultraTabSharedControlsPage1.Controls.Add(this.btnCancel);
            this.ultraTabSharedControlsPage1.Controls.Add(this.btnFinish);
            this.ultraTabSharedControlsPage1.Controls.Add(this.btnBack);
            this.ultraTabSharedControlsPage1.Controls.Add(this.btnNext);
            this.ultraTabSharedControlsPage1.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            this.ultraTabSharedControlsPage1.Size = new System.Drawing.Size(688, 526);
            // 
            // btnHelp
            // 
            this.btnHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            appearance4.Image = ((object)(resources.GetObject("appearance4.Image")));
            this.btnHelp.Appearance = appearance4;
            this.btnHelp.Location = new System.Drawing.Point(192, 488);
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Size = new System.Drawing.Size(88, 23);
            this.btnHelp.TabIndex = 4;
            this.btnHelp.Text = "More Info...";
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // ExcelImport
            // 
            this.AcceptButton = this.btnFinish;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(688, 526);
            this.Controls.Add(this.ultraTabControl1);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(696, 553);
            this.Name = "ExcelImport";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Spreadsheet Import Wizard";
            this.pageStart.ResumeLayout(false);
            this.optParent.EndInit();
            this.ultraTabPageControl2.ResumeLayout(false);
            this.pageGrid.ResumeLayout(false);
            this.comboMapping.EndInit();
            this.grid.EndInit();
            this.pageImportance.ResumeLayout(false);
            this.pageStatus.ResumeLayout(false);
            this.pageOnMyPlate.ResumeLayout(false);
            this.pageFinish.ResumeLayout(false);
            this.comboMappingSave.EndInit();
            this.ultraTabControl1.EndInit();
            this.ultraTabControl1.ResumeLayout(false);
            this.ultraTabSharedControlsPage1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private void btnNext_Click(object sender, System.EventArgs e)
        {
            // Advances one tab unless already on the last one. The three checks below then skip
            // value pages whose column is unmapped. They are chained in tab order, so each skip
            // can land on a page the next check also skips. For example, with importance and
            // status both -1, Next from Grid goes to Importance, then Status, then On My Plate.
            if (ultraTabControl1.SelectedTab.Index < ultraTabControl1.Tabs.Count - 1)
            {
                movingForward = true;
                ultraTabControl1.SelectedTab = ultraTabControl1.Tabs[ultraTabControl1.SelectedTab.Index + 1];
            }

            if (tsvToActivities.map.colImportance == -1 && ultraTabControl1.SelectedTab == ultraTabControl1.Tabs["Importance"])
            {
                ultraTabControl1.SelectedTab = ultraTabControl1.Tabs["Status"];
            }

            if (tsvToActivities.map.colStatus == -1 && ultraTabControl1.SelectedTab == ultraTabControl1.Tabs["Status"])
            {
                ultraTabControl1.SelectedTab = ultraTabControl1.Tabs["OnMyPlate"];
            }

            if (tsvToActivities.map.colOnMyPlate == -1 && ultraTabControl1.SelectedTab == ultraTabControl1.Tabs["OnMyPlate"])
            {
                ultraTabControl1.SelectedTab = ultraTabControl1.Tabs["Finish"];
            }

            // Button states are recalculated from the final tab, after any skips, not from the tab
            // first selected.
            if (ultraTabControl1.SelectedTab.Index == ultraTabControl1.Tabs.Count - 1)
            {
                btnNext.Enabled = false;
            }
            else
            {
                btnNext.Enabled = true;
            }
            if (ultraTabControl1.SelectedTab.Index == 0)
            {
                btnBack.Enabled = false;
            }
            else
            {
                btnBack.Enabled = true;
            }
        }

        private void btnBack_Click(object sender, System.EventArgs e)
        {
            // Mirror of btnNext_Click: it moves back one tab, then skips unmapped pages in reverse
            // order. An unmapped importance column sends the user back to the Grid page.
            if (ultraTabControl1.SelectedTab.Index > 0)
            {
                movingForward = false;
                ultraTabControl1.SelectedTab = ultraTabControl1.Tabs[ultraTabControl1.SelectedTab.Index - 1];
            }

            if (tsvToActivities.map.colOnMyPlate == -1 && ultraTabControl1.SelectedTab == ultraTabControl1.Tabs["OnMyPlate"])
            {
                ultraTabControl1.SelectedTab = ultraTabControl1.Tabs["Status"];
            }

            if (tsvToActivities.map.colStatus == -1 && ultraTabControl1.SelectedTab == ultraTabControl1.Tabs["Status"])
            {
                ultraTabControl1.SelectedTab = ultraTabControl1.Tabs["Importance"];
            }

            if (tsvToActivities.map.colImportance == -1 && ultraTabControl1.SelectedTab == ultraTabControl1.Tabs["Importance"])
            {
                ultraTabControl1.SelectedTab = ultraTabControl1.Tabs["Grid"];
            }

            if (ultraTabControl1.SelectedTab.Index == 0)
            {
                btnBack.Enabled = false;
            }
            else
            {
                btnBack.Enabled = true;
            }
            if (ultraTabControl1.SelectedTab.Index == ultraTabControl1.Tabs.Count - 1)
            {
                btnNext.Enabled = false;
            }
            else
            {
                btnNext.Enabled = true;
            }
        }

        private void btnFinish_Click(object sender, System.EventArgs e)
        {
            // DoActivities returns a two-element array: index 0 is an ArrayList of created
            // activities and index 1 an ArrayList of created notes. Both are copied into typed
            // arrays for the CreatedActivities and CreatedNotes properties.
            object[] activitiesAndNotes = tsvToActivities.DoActivities(this.IndentedToNotes, this.AutoShare);
            this.createdActivities = ((ArrayList)activitiesAndNotes[0]).ToArray(typeof(Controller.InheritedActivity)) as Controller.InheritedActivity[];
            this.createdNotes = ((ArrayList)activitiesAndNotes[1]).ToArray(typeof(Controller.InheritedNote)) as Controller.InheritedNote[];

            Controller.InheritedActivity parentActivity = null;
            // The parent is used only when one was supplied and the "Sub" option is checked;
            // otherwise null is passed and the rows are related at the top level.
            if (defaultParent != null && optParent.CheckedIndex == useParent)
                parentActivity = defaultParent;
            // Relations are set up after all activities exist, so IDs in the super-activity column
            // can refer to rows anywhere in the data, including rows below them.
            tsvToActivities.DoActivityRelations(parentActivity, AutoShare);
            tsvToActivities.ShowErrors();

            // Listeners run before Close, so they can read CreatedActivities and CreatedNotes
            // while the form is still open.
            if (finished != null) finished(this, EventArgs.Empty);
            this.Close();
        }

        private void btnHelp_Click(object sender, System.EventArgs e)
        {
            Help.ShowHelp(this, Settings.HelpFile, HelpNavigator.Topic, "html/hs54.htm");
        }

        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        private void pageGrid_Enter(object sender, EventArgs e)
        {
            // The mapping list is rebuilt from the XML files in the import folder each time the
            // page is entered, so mappings saved on the Finish page show up if the user comes
            // back.
            int selectedIndex = Util.PopulateValueListWithFiles(comboMapping.Items, Settings.ImportPath, "*.xml", "");

            comboMapping.SelectedIndex = selectedIndex;

            // The clipboard is parsed only on the first visit. Later visits keep the existing
            // table, including unchecked rows and chosen headers.
            if (!gridLoaded)
            {
                tsvToActivities.ParseClipboard(importCaption, instructionsCaption);
                grid.DataSource = tsvToActivities.dtClipboard.DefaultView;
                gridLoaded = true;
            }
        }

        /// <summary>
        /// Replaces the filter list with mapping choices. Column 0 (the import checkbox) gets an
        /// empty list. Every other column gets the unmapped caption followed by each field name
        /// from GetTSVColumns, with the name used as both value and display text.
        /// </summary>
        private void grid_BeforeRowFilterDropDown(object sender, Infragistics.Win.UltraWinGrid.BeforeRowFilterDropDownEventArgs e)
        {
            e.ValueList.ValueListItems.Clear();
            if (e.Column.Index > 0)
            {
                e.ValueList.ValueListItems.Add(instructionsCaption);

                NameValueCollection fieldNames = App.Controller.GetTSVColumns(false);
                foreach (string field in fieldNames.AllKeys)
                {
                    e.ValueList.ValueListItems.Add(fieldNames[field], fieldNames[field]);
                }
            }
        }

        /// <summary>
        /// Decides whether a row is left out when collecting distinct values for the importance,
        /// status and on-my-plate pages. Unchecked rows are always skipped. Note rows are skipped
        /// only when IndentedToNotes is set and the row has at least two cells, so that drv[1]
        /// exists.
        /// </summary>
        private bool SkipActivity(DataRowView drv)
        {
            // skip rows whose import is unchecked
            if (!(bool)drv[0])
                return true;
            // or in the wide case rows missing the first cell
            if (IndentedToNotes && drv.Row.ItemArray.Length >= 2 && drv[1].ToString() == "")
                return true;
            return false;
        }

        /// <summary>
        /// Runs the same mapping check as the grid page when focus leaves the tab control, and
        /// shows the message only when MapColumnIds reports a problem (a non-empty string).
        /// </summary>
        private void ultraTabControl1_Leave(object sender, EventArgs e)
        {
            string ok = tsvToActivities.MapColumnIds(grid, instructionsCaption);
            if (ok != "")
                MessageBox.Show(this, ok);
        }

        private void pageGrid_Validating(object sender, CancelEventArgs e)
        {
            // Validation runs only when moving forward, so Back can always leave the grid even
            // with an incomplete mapping.
            if (!movingForward) return;

            // Commits pending edits in the clipboard table, such as toggled import checkboxes, so
            // the mapping check and later pages see the current values.
            tsvToActivities.dtClipboard.AcceptChanges();

            // A non-empty result is a message describing what is wrong with the mapping.
            // Cancelling keeps the user on the grid page until it is fixed.
            string ok = tsvToActivities.MapColumnIds(grid, instructionsCaption);
            if (ok != "")
            {
                MessageBox.Show(ok);
                e.Cancel = true;
            }
            CheckIfCanFinish();
        }

        private void grid_BeforeRowFilterChanged(object sender, Infragistics.Win.UltraWinGrid.BeforeRowFilterChangedEventArgs e)
        {
            // The chosen filter value is used as a column mapping: it becomes the header caption
            // that MapColumnIds later reads. The filter change is then cancelled so no rows are
            // hidden. Choosing the unmapped caption puts that text back in the header.
            Infragistics.Win.UltraWinGrid.FilterCondition cond = e.NewColumnFilter.FilterConditions[0];
            cond.Column.Header.Caption = cond.CompareValue.ToString();
            CheckIfCanFinish();
            e.Cancel = true;
        }

        private void btnAutoMap_Click(object sender, System.EventArgs e)
        {
            // AutoMapColumns takes header names from the grid's first row. A negative result means
            // the grid has no rows, and the columns are left as they were.
            int dataRow = tsvToActivities.AutoMapColumns(grid);
            if (dataRow < 0)
            {
                MessageBox.Show(this, "There is no first row to use as a header row");
                return;
            }

            // uncheck the row we just mapped from
            grid.Rows[0].Cells[0].Value = false;
            // Re-checking after the header row is unchecked updates the Finish button and the Next
            // tooltip for the new mapping.
            CheckIfCanFinish();
        }

        private void grid_InitializeRow(object sender, Infragistics.Win.UltraWinGrid.InitializeRowEventArgs e)
        {
            // Cell 0 holds the bool import flag. An unchecked row is gray whatever its contents;
            // otherwise an empty cell 1 gives the note style. The note style is chosen here
            // whether or not IndentedToNotes is checked.
            if (!(bool)e.Row.Cells[0].Value) // if skipping row because import is unchecked
            {
                e.Row.Appearance = ignoredRowAppearance;
            }
            else if (e.Row.Cells.Count > 1 && e.Row.Cells[1].Text == "")
            {
                e.Row.Appearance = noteRowAppearance;
            }
            else
            {
                e.Row.Appearance = activityRowAppearance;
            }
        }

        private void grid_CellChange(object sender, Infragistics.Win.UltraWinGrid.CellEventArgs e)
        {
            // Only the import checkbox column is handled, so typing in data cells is not
            // interrupted.
            if (e.Cell.Column.Index == 0)
            {
                // when the Import checkbox is checked or unchecked it changes colors
                grid.PerformAction(Infragistics.Win.UltraWinGrid.UltraGridAction.DeactivateCell);
            }
        }

        /// <summary>
        /// Rebuilds the page on each entry. First the labels and option sets from the previous
        /// visit are removed and disposed. Then one option set is created for each distinct
        /// importance text in the imported rows, up to eight. Finally each set is laid out with its
        /// four choices and its previous or guessed selection.
        /// </summary>
        private void pageImportance_Enter(object sender, System.EventArgs e)
        {
            if (tsvToActivities.map.colImportance == -1) return;
            pageImportance.SuspendLayout();

            // Layout constants: the value rows start 108 pixels down and are 28 apart, so the
            // third value sits at 108 + 2 × 28 = 164, with its label at x = 32 and its options at
            // x = 208.
            int increment = 28;
            int vertOffset = 108;
            int horizOffset = 32;
            int uniqueImportances = 0;

            // The loop runs backwards because items are removed from the list while it is being
            // walked.
            for (int i = labelImportanceValueList.Count - 1; i >= 0; i--)
            {
                Label tmpLabel = labelImportanceValueList[i] as Label;
                if (tmpLabel != null)
                {
                    Controls.Remove(tmpLabel);
                    labelImportanceValueList.Remove(tmpLabel);
                    tmpLabel.Dispose();
                }
            }

            // Each set is removed from the end of the sorted list, so the list shrinks to empty
            // without its indexes shifting.
            while (importanceList.Count > 0)
            {
                UltraOptionSet tmpUos = importanceList.GetByIndex(importanceList.Count - 1) as UltraOptionSet;
                Controls.Remove(tmpUos);
                importanceList.RemoveAt(importanceList.Count - 1);
                tmpUos.Dispose();
            }

            foreach (DataRowView drv in tsvToActivities.dtClipboard.DefaultView)
            {
                if (SkipActivity(drv))
                    continue;
                string displayValue = drv[tsvToActivities.map.colImportance].ToString();
                int maxDistinctValues = 8;
                // Only new values are added while fewer than eight are known. The warning appears
                // once, at the first row examined after the eighth value is collected; the counter
                // then rises to 9, so neither branch runs again and later values are left out.
                if (!(importanceList.Contains(displayValue)) && uniqueImportances < maxDistinctValues)
                {
                    UltraOptionSet uos = new UltraOptionSet();
                    if (!importanceList.Contains(displayValue))
                    {
                        importanceList.Add(displayValue, uos);
                        uniqueImportances++;
                    }
                }
                else if (uniqueImportances == maxDistinctValues)
                {
                    MessageBox.Show("There seem to be too many distinct values in this field, only displaying the first "
                        + maxDistinctValues + ". If needed, go back to the spreadsheet and consolidate levels of importance to " + maxDistinctValues + " or less.");
                    uniqueImportances++;
                }
            }

            // The SortedList enumerates in key order, so values appear sorted by their text, with
            // an empty value first.
            foreach (DictionaryEntry de in importanceList)
            {
                string caption = de.Key.ToString();
                Label tmpValue = new Label();
                labelImportanceValueList.Add(tmpValue);
                pageImportance.Controls.Add(tmpValue);
                tmpValue.Text = caption;
                tmpValue.Location = new System.Drawing.Point(horizOffset, vertOffset);
                tmpValue.Size = new System.Drawing.Size(160, 16);
                tmpValue.BackColor = SystemColors.Control;
                UltraOptionSet tmpUos = de.Value as UltraOptionSet;
                tmpUos.BackColor = Color.Transparent;
                ValueListItem does1 = new ValueListItem();
                ValueListItem does2 = new ValueListItem();
                ValueListItem does3 = new ValueListItem();
                ValueListItem does4 = new ValueListItem();
                does1.DataValue = "None";
                does1.DisplayText = "None";
                does2.DataValue = "Want To Do";
                does2.DisplayText = "Want To Do";
                does3.DataValue = "Should Do";
                does3.DisplayText = "Should Do";
                does4.DataValue = "Must Do";
                does4.DisplayText = "Must Do";
                tmpUos.Items.Add(does1);
                tmpUos.Items.Add(does2);
                tmpUos.Items.Add(does3);
                tmpUos.Items.Add(does4);
                tmpUos.Location = new System.Drawing.Point(208, vertOffset);
                tmpUos.Size = new System.Drawing.Size(320, 16);
                tmpUos.ItemSpacingHorizontal = 10;
                tmpUos.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
                pageImportance.Controls.Add(tmpUos);

                // A choice already in the map, from an earlier visit or a loaded mapping file,
                // wins. It is stored as the checked index: 0 None, 1 Want To Do, 2 Should Do, 3
                // Must Do.
                if (tsvToActivities.map.importances.ContainsKey(caption))
                {
                    tmpUos.CheckedIndex = (int)tsvToActivities.map.importances[caption];
                }
                else if (!importanceAutoIdentified)
                {
                    // The first build only: a cell text that exactly matches a choice's display
                    // text selects that choice, and an empty cell defaults to None. Any other text
                    // stays unselected, which Validating will reject.
                    int idx = tmpUos.ValueList.FindStringExact(caption);
                    if (idx > -1)
                        tmpUos.CheckedIndex = idx;
                    else if (caption == "")
                        tmpUos.CheckedIndex = tmpUos.ValueList.FindStringExact("None");
                }

                vertOffset = vertOffset + increment;
            }
            pageImportance.ResumeLayout(true);
            // From now on, rebuilds only restore what Validating stored in the map.
            importanceAutoIdentified = true;
        }

        private void pageImportance_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!movingForward) return;
            System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceInfo, "ExcelImport.pageImportance_Validating Start");
            // The map is cleared and refilled from the current option sets, so values no longer
            // present in the data drop out of it.
            tsvToActivities.map.importances.Clear();
            foreach (DictionaryEntry de in importanceList)
            {
                UltraOptionSet tmpUos = de.Value as UltraOptionSet;
                // Every listed value must have a choice. Each missing one shows its own message,
                // and the page change is cancelled, but the values that do have choices are still
                // stored.
                if (tmpUos.CheckedIndex == -1)
                {
                    MessageBox.Show("No value selected for " + de.Key.ToString());
                    System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceWarning, "ExcelImport.pageImportance_Validating Warning: No importance value selected for " + de.Key.ToString());
                    e.Cancel = true;
                }
                else
                {
                    tsvToActivities.map.importances.Add(de.Key, tmpUos.CheckedIndex);
                }
            }
            CheckIfCanFinish();
        }

        /// <summary>
        /// Same rebuild as the Importance page, but over the status column with five choices. The
        /// labels are wider, and the options start at x = 194 so they fit.
        /// </summary>
        private void pageStatus_Enter(object sender, EventArgs e)
        {
            if (tsvToActivities.map.colStatus == -1) return;
            pageStatus.SuspendLayout();

            int increment = 28;
            int vertOffset = 108;
            int horizOffset = 32;
            int uniqueStatuses = 0;

            for (int i = labelStatusValueList.Count - 1; i >= 0; i--)
            {
                Label tmpLabel = labelStatusValueList[i] as Label;
                if (tmpLabel != null)
                {
                    Controls.Remove(tmpLabel);
                    labelStatusValueList.Remove(tmpLabel);
                    tmpLabel.Dispose();
                }
            }

            while (statusList.Count > 0)
            {
                UltraOptionSet tmpUos = statusList.GetByIndex(statusList.Count - 1) as UltraOptionSet;
                Controls.Remove(tmpUos);
                statusList.RemoveAt(statusList.Count - 1);
                tmpUos.Dispose();
            }

            foreach (DataRowView drv in tsvToActivities.dtClipboard.DefaultView)
            {
                if (SkipActivity(drv))
                    continue;
                string displayValue = drv[tsvToActivities.map.colStatus].ToString();
                int maxDistinctValues = 8;
                // Here a new value is added straight away; the eight-value limit and the single
                // warning work as on the Importance page.
                if (!(statusList.Contains(displayValue)) && uniqueStatuses < maxDistinctValues)
                {
                    UltraOptionSet uos = new UltraOptionSet();
                    statusList.Add(displayValue, uos);
                    uniqueStatuses++;
                }
                else if (uniqueStatuses == maxDistinctValues)
                {
                    MessageBox.Show("There seem to be too many distinct values in this field, only displaying the first "
                        + maxDistinctValues + ". If needed, go back to the spreadsheet and consolidate levels of status to " + maxDistinctValues + " or less.");
                    uniqueStatuses++;
                }
            }

            foreach (DictionaryEntry de in statusList)
            {
                string caption = de.Key.ToString();
                Label tmpValue = new Label();
                labelStatusValueList.Add(tmpValue);
                pageStatus.Controls.Add(tmpValue);
                tmpValue.Text = caption;
                tmpValue.Location = new System.Drawing.Point(horizOffset, vertOffset);
                tmpValue.Size = new System.Drawing.Size(160, 16);
                tmpValue.BackColor = SystemColors.Control;
                UltraOptionSet tmpUos = de.Value as UltraOptionSet;
                tmpUos.BackColor = Color.Transparent;
                ValueListItem does1 = new ValueListItem();
                ValueListItem does2 = new ValueListItem();
                ValueListItem does3 = new ValueListItem();
                ValueListItem does4 = new ValueListItem();
                ValueListItem does5 = new ValueListItem();
                // The DataValue of each choice equals its position, so the checked index stored in
                // the map matches the value: 0 Active, 1 Completed, 2 Pending, 3 Canceled, 4
                // Filed.
                does1.DataValue = 0;
                does1.DisplayText = "Active";
                does2.DataValue = 1;
                does2.DisplayText = "Completed";
                does3.DataValue = 2;
                does3.DisplayText = "Pending";
                does4.DataValue = 3;
                does4.DisplayText = "Canceled";
                does5.DataValue = 4;
                does5.DisplayText = "Filed";
                tmpUos.Items.Add(does1);
                tmpUos.Items.Add(does2);
                tmpUos.Items.Add(does3);
                tmpUos.Items.Add(does4);
                tmpUos.Items.Add(does5);
                tmpUos.Location = new System.Drawing.Point(194, vertOffset);
                tmpUos.Size = new System.Drawing.Size(370, 16);
                tmpUos.ItemSpacingHorizontal = 10;
                tmpUos.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
                pageStatus.Controls.Add(tmpUos);

                if (tsvToActivities.map.statuses.ContainsKey(caption))
                {
                    tmpUos.CheckedIndex = (int)tsvToActivities.map.statuses[caption];
                }
                else if (!statusAutoIdentified)
                {
                    // On the first build an exact text match selects a status, and an empty cell
                    // defaults to Active.
                    int idx = tmpUos.ValueList.FindStringExact(caption);
                    if (idx > -1)
                        tmpUos.CheckedIndex = idx;
                    else if (caption == "")
                        tmpUos.CheckedIndex = tmpUos.ValueList.FindStringExact("Active");
                }

                vertOffset = vertOffset + increment;
            }
            pageStatus.ResumeLayout(true);
            statusAutoIdentified = true;
        }

        private void pageStatus_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!movingForward) return;
            System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceInfo, "ExcelImport.pageStatus_Validating Start");
            // The map is rebuilt from the option sets. A value with no status shows a message and
            // blocks moving on, as on the Importance page.
            tsvToActivities.map.statuses.Clear();
            foreach (DictionaryEntry de in statusList)
            {
                UltraOptionSet tmpUos = de.Value as UltraOptionSet;
                if (tmpUos.CheckedIndex == -1)
                {
                    MessageBox.Show("No value selected for " + de.Key.ToString());
                    System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceWarning, "ExcelImport.pageStatus_Validating Warning: No status value selected for " + de.Key.ToString());
                    e.Cancel = true;
                }
                else
                {
                    tsvToActivities.map.statuses.Add(de.Key, tmpUos.CheckedIndex);
                }
            }
            CheckIfCanFinish();
        }

        /// <summary>
        /// Same rebuild as the Importance page, over the on-my-plate column with two choices: index
        /// 0 Off My Plate and index 1 On My Plate.
        /// </summary>
        private void pageOnMyPlate_Enter(object sender, System.EventArgs e)
        {
            if (tsvToActivities.map.colOnMyPlate == -1) return;
            pageOnMyPlate.SuspendLayout();

            int increment = 28;
            int vertOffset = 108;
            int horizOffset = 32;
            int uniqueOnMyPlates = 0;

            for (int i = labelOnMyPlateValueList.Count - 1; i >= 0; i--)
            {
                Label tmpLabel = labelOnMyPlateValueList[i] as Label;
                if (tmpLabel != null)
                {
                    Controls.Remove(tmpLabel);
                    labelOnMyPlateValueList.Remove(tmpLabel);
                    tmpLabel.Dispose();
                }
            }

            while (onMyPlateList.Count > 0)
            {
                UltraOptionSet tmpUos = onMyPlateList.GetByIndex(onMyPlateList.Count - 1) as UltraOptionSet;
                Controls.Remove(tmpUos);
                onMyPlateList.RemoveAt(onMyPlateList.Count - 1);
                tmpUos.Dispose();
            }

            foreach (DataRowView drv in tsvToActivities.dtClipboard.DefaultView)
            {
                if (SkipActivity(drv))
                    continue;
                string displayValue = drv[tsvToActivities.map.colOnMyPlate].ToString();
                // skip date values
                try
                {
                    // Cells that DateTime.Parse accepts are left out of the list, so no choice is
                    // offered for them. Parse throws on any other text, and the empty catch lets
                    // that row continue to the distinct-value check.
                    DateTime.Parse(displayValue);
                    continue;
                }
                catch { }

                int maxDistinctValues = 8;
                if (!(onMyPlateList.Contains(displayValue)) && uniqueOnMyPlates < maxDistinctValues)
                {
                    UltraOptionSet uos = new UltraOptionSet();
                    if (!(onMyPlateList.Contains(displayValue)))
                    {
                        onMyPlateList.Add(displayValue, uos);
                        uniqueOnMyPlates++;
                    }
                }
                else if (uniqueOnMyPlates == maxDistinctValues)
                {
                    MessageBox.Show("There seem to be too many distinct values in this field, only displaying the first "
                        + maxDistinctValues + ". If needed, go back to the spreadsheet and consolidate levels of on my plate to " + maxDistinctValues + " or less.");
                    uniqueOnMyPlates++;
                }
            }

            foreach (DictionaryEntry de in onMyPlateList)
            {
                string caption = de.Key.ToString();
                Label tmpValue = new Label();
                labelOnMyPlateValueList.Add(tmpValue);
                pageOnMyPlate.Controls.Add(tmpValue);
                tmpValue.Text = caption;
                tmpValue.Location = new System.Drawing.Point(horizOffset, vertOffset);
                tmpValue.Size = new System.Drawing.Size(160, 16);
                tmpValue.BackColor = SystemColors.Control;
                UltraOptionSet tmpUos = de.Value as UltraOptionSet;
                tmpUos.BackColor = Color.Transparent;
                ValueListItem does1 = new ValueListItem();
                ValueListItem does2 = new ValueListItem();
                does1.DataValue = "Off";
                does1.DisplayText = "Off My Plate";
                does2.DataValue = "On";
                does2.DisplayText = "On My Plate";
                tmpUos.Items.Add(does1);
                tmpUos.Items.Add(does2);
                tmpUos.Location = new System.Drawing.Point(208, vertOffset);
                tmpUos.Size = new System.Drawing.Size(320, 16);
                tmpUos.ItemSpacingHorizontal = 10;
                tmpUos.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
                pageOnMyPlate.Controls.Add(tmpUos);

                if (tsvToActivities.map.onmyplates.ContainsKey(caption))
                {
                    tmpUos.CheckedIndex = (int)tsvToActivities.map.onmyplates[caption];
                }
                else if (!onMyPlateAutoIdentified)
                {
                    // On the first build an exact match on the display text ("Off My Plate" or "On
                    // My Plate") selects a choice, and an empty cell defaults to Off My Plate.
                    int idx = tmpUos.ValueList.FindStringExact(caption);
                    if (idx > -1)
                        tmpUos.CheckedIndex = idx;
                    else if (caption == "")
                        tmpUos.CheckedIndex = tmpUos.ValueList.FindStringExact("Off My Plate");
                }

                vertOffset = vertOffset + increment;
            }
            pageOnMyPlate.ResumeLayout(true);
            onMyPlateAutoIdentified = true;
        }

        private void pageOnMyPlate_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!movingForward) return;
            System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceInfo, "ExcelImport.pageOnMyPlate_Validating Start");
            // Stores each value's checked index in map.onmyplates. A value left unselected shows a
            // message and cancels the page change.
            tsvToActivities.map.onmyplates.Clear();
            foreach (DictionaryEntry de in onMyPlateList)
            {
                UltraOptionSet tmpUos = de.Value as UltraOptionSet;
                if (tmpUos.CheckedIndex == -1)
                {
                    MessageBox.Show("No value selected for " + de.Key.ToString());
                    System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceWarning, "ExcelImport.pageOnMyPlate_Validating Warning: No on my plate value selected for " + de.Key.ToString());
                    e.Cancel = true;
                }
                else
                {
                    tsvToActivities.map.onmyplates.Add(de.Key, tmpUos.CheckedIndex);
                }
            }
            CheckIfCanFinish();
        }

        private void pageFinish_Enter(object sender, EventArgs e)
        {
            // The save list is rebuilt on each entry, so a name typed or saved earlier is offered
            // again.
            int selectedIndex = Util.PopulateValueListWithFiles(comboMappingSave.Items, Settings.ImportPath, "*.xml", "");

            comboMappingSave.SelectedIndex = selectedIndex;
        }

        private void pageFinish_Validating(object sender, CancelEventArgs e)
        {
        }

        /// <summary>
        /// Shared check after every mapping change. A valid mapping enables Finish and clears the
        /// Next tooltip; an invalid one disables Finish and shows the reason as the Next button's
        /// tooltip.
        /// </summary>
        private void CheckIfCanFinish()
        {
            string ok = tsvToActivities.MapColumnIds(grid, instructionsCaption);
            if (ok == "")
            {
                btnFinish.Enabled = true;
                toolTip.SetToolTip(btnNext, "");
            }
            else
            {
                btnFinish.Enabled = false;
                toolTip.SetToolTip(btnNext, ok);
            }
        }

        private void comboMapping_ValueChanged(object sender, EventArgs e)
        {
            // Blank text (after trimming) is ignored, so clearing the combo leaves the current
            // mapping in place.
            string mapFile = comboMapping.Text.Trim();
            if (mapFile == "")
                return;

            // Only a mapping that loads successfully is copied onto the headers of the grid's
            // first band and re-checked; otherwise the grid is left unchanged.
            if (tsvToActivities.LoadMapping(mapFile))
            {
                tsvToActivities.SetGridHeaders(grid.DisplayLayout.Bands[0].Columns);
                CheckIfCanFinish();
            }
        }

        private void btnSaveMapping_Click(object sender, System.EventArgs e)
        {
            // Saves the column and value map built so far under the name in the save combo,
            // trimmed of surrounding spaces.
            string mapFile = comboMappingSave.Text.Trim();
            tsvToActivities.map.SaveToFile(mapFile);
        }
    }
}
