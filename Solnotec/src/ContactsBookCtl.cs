/*
 * A user control that shows the contact book as a grid bound to a DataView over
 * App.Controller.Contacts, sorted by e-mail, with an expandable panel below for adding a contact
 * by e-mail and deleting the active one. Adding, and the grid's Validate button, both look the
 * address up through App.Communicator.FindUser. They then either fill the contact from the reply
 * or open InviteForm, and afterwards raise the static ContactBookChanged event. Deletion is done
 * here contact by contact, and the grid's own delete is cancelled at the end. Row and cell errors
 * live on the underlying DataRows and are tracked by a flag so ClearErrors can wipe them when the
 * parent form's visibility changes. OnLayout grows and shrinks the control's height as the panel
 * is shown, hidden, expanded or collapsed, and two guard flags stop grid events raised by the
 * control's own edits from re-entering validation or deletion.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Data;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinGrid;

using AccompliceService = Solnotec.AccompliceService;
using ColumnStyle = Infragistics.Win.UltraWinGrid.ColumnStyle;
using ButtonDisplayStyle = Infragistics.Win.UltraWinGrid.ButtonDisplayStyle;

namespace Solnotec
{
    public delegate void ContactBookChangedHandler(object sender, ContactBookChangedEventArgs e);
    public delegate void LookupExtendedChangedHandler(object sender, LookupExtendedChangedEventArgs e);
    public delegate void ContactDblClickedHandler(object sender, ContactDblClickedEventArgs e);

    [
        DefaultEvent("LookupExtendedChanged"),
        DefaultProperty("LookupPanelVisible")
    ]
    public class ContactsBookCtl : System.Windows.Forms.UserControl, IUIElementDrawFilter
    {
        /// <summary>
        /// Designer data source that gives the grid its column layout; outside the designer the
        /// constructor rebinds the grid to drv instead.
        /// </summary>
        private Infragistics.Win.UltraWinDataSource.UltraDataSource contactsDataSet;
        private Infragistics.Win.UltraWinGrid.UltraGrid grid;
        private Infragistics.Win.Misc.UltraLabel ultraLabel1;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor edEmail;
        private Infragistics.Win.Misc.UltraExpandableGroupBoxPanel grpExPanel;
        private Infragistics.Win.Misc.UltraExpandableGroupBox grpEx;
        private Infragistics.Win.Misc.UltraButton btnAdd;
        private Infragistics.Win.Misc.UltraButton btnDel;
        /// <summary>
        /// Notice provider, used for non-failures such as an e-mail already being in the book; it
        /// is cleared together with error in ResetLookupPanel and ClearErrors.
        /// </summary>
        private System.Windows.Forms.ErrorProvider info;
        /// <summary>
        /// Failure provider for the e-mail box, such as an invalid address or a user that could not
        /// be found.
        /// </summary>
        private System.Windows.Forms.ErrorProvider error;
        private System.Windows.Forms.ToolTip tip;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Loads the two images for the Verified? column and records the starting panel state, so
        /// the first OnLayout sees no transition and leaves the height alone.
        /// </summary>
        public ContactsBookCtl()
        {
            InitializeComponent();

            this.checkMark = Images.GetBitmap("Validated.bmp");
            this.hourGlass = Images.GetBitmap("Invited.bmp");

            prevVisibility = this.lookupVisible;
            prevExpanded = this.grpEx.Expanded;

            grid.BeginInit();
            // One band depth keeps the grid flat, so child relations of the bound table are not
            // shown as nested rows.
            grid.DisplayLayout.MaxBandDepth = 1;

            // The data view is skipped in the designer. Sorting by e-mail is required by every
            // later drv.Find call.
            if (!Settings.InDesignMode)
            {
                drv = new DataView(App.Controller.Contacts);
                drv.Sort = emailKey;

                // Binding to the view rather than the table lets drv.Find index values map to grid
                // rows through GetRowWithListIndex.
                grid.DataSource = drv;
                grid.DataMember = string.Empty;
            }

            // The lookup box accepts at most Persistor.EmailMaxLen characters.
            edEmail.MaxLength = Persistor.EmailMaxLen;

            // EndInit comes after the data source swap so the grid settles on the view in one
            // pass.
            grid.EndInit();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Builds the designer layout: nine grid columns with Id, Created, Modified and Invitation
        /// hidden, the grid event handlers, and the group box holding the e-mail box and the Add
        /// and Delete buttons.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridBand band0 = new Infragistics.Win.UltraWinGrid.UltraGridBand("Band 0", -1);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn1 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Id");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn2 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Alias", -1, null, 0, Infragistics.Win.UltraWinGrid.SortIndicator.Ascending, false);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn3 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("FirstName");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn4 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("LastName");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn5 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Email");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn6 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Created");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn7 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Modified");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn8 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Validated");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn9 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Invitation", 0);
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn1 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("Id");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn2 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("Alias");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn3 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("FirstName");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn4 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("LastName");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn5 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("Email");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn6 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("Created");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn7 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("Modified");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn8 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("Validated");
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ContactsBookCtl));
            this.grid = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.contactsDataSet = new Infragistics.Win.UltraWinDataSource.UltraDataSource(this.components);
            this.grpEx = new Infragistics.Win.Misc.UltraExpandableGroupBox();
            this.grpExPanel = new Infragistics.Win.Misc.UltraExpandableGroupBoxPanel();
            this.btnDel = new Infragistics.Win.Misc.UltraButton();
            this.btnAdd = new Infragistics.Win.Misc.UltraButton();
            this.edEmail = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            this.error = new System.Windows.Forms.ErrorProvider();
            this.tip = new System.Windows.Forms.ToolTip(this.components);
            this.info = new System.Windows.Forms.ErrorProvider();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.contactsDataSet)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpEx)).BeginInit();
            this.grpEx.SuspendLayout();
            this.grpExPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.edEmail)).BeginInit();
            this.SuspendLayout();
            // 
            // grid
            // 
            this.grid.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
            this.grid.DataSource = this.contactsDataSet;
            appearance.BackColor = System.Drawing.Color.White;
            this.grid.DisplayLayout.Appearance = appearance;
            this.grid.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            ultraGridColumn1.Header.VisiblePosition = 0;
            ultraGridColumn1.Hidden = true;
            ultraGridColumn2.Header.VisiblePosition = 3;
            ultraGridColumn2.RowLayoutColumnInfo.ActualCellSize = new System.Drawing.Size(100, 26);
            ultraGridColumn2.RowLayoutColumnInfo.ActualLabelSize = new System.Drawing.Size(100, 20);
            ultraGridColumn2.RowLayoutColumnInfo.PreferredCellSize = new System.Drawing.Size(0, 28);
            ultraGridColumn2.RowLayoutColumnInfo.PreferredLabelSize = new System.Drawing.Size(99, 20);
            ultraGridColumn2.Width = 100;
            ultraGridColumn3.Header.Caption = "First Name";
            ultraGridColumn3.Header.VisiblePosition = 1;
            ultraGridColumn3.RowLayoutColumnInfo.ActualCellSize = new System.Drawing.Size(103, 26);
            ultraGridColumn3.RowLayoutColumnInfo.ActualLabelSize = new System.Drawing.Size(104, 20);
            ultraGridColumn3.RowLayoutColumnInfo.PreferredCellSize = new System.Drawing.Size(0, 28);
            ultraGridColumn3.RowLayoutColumnInfo.PreferredLabelSize = new System.Drawing.Size(103, 20);
            ultraGridColumn3.Width = 102;
            ultraGridColumn4.Header.Caption = "Last Name";
            ultraGridColumn4.Header.VisiblePosition = 2;
            ultraGridColumn4.RowLayoutColumnInfo.ActualCellSize = new System.Drawing.Size(68, 26);
            ultraGridColumn4.RowLayoutColumnInfo.ActualLabelSize = new System.Drawing.Size(68, 20);
            ultraGridColumn4.RowLayoutColumnInfo.PreferredCellSize = new System.Drawing.Size(0, 28);
            ultraGridColumn4.RowLayoutColumnInfo.PreferredLabelSize = new System.Drawing.Size(69, 20);
            ultraGridColumn4.Width = 69;
            ultraGridColumn5.Header.VisiblePosition = 4;
            ultraGridColumn5.RowLayoutColumnInfo.ActualCellSize = new System.Drawing.Size(96, 26);
            ultraGridColumn5.RowLayoutColumnInfo.ActualLabelSize = new System.Drawing.Size(96, 20);
            ultraGridColumn5.RowLayoutColumnInfo.PreferredCellSize = new System.Drawing.Size(0, 28);
            ultraGridColumn5.RowLayoutColumnInfo.PreferredLabelSize = new System.Drawing.Size(97, 20);
            ultraGridColumn5.Width = 97;
            ultraGridColumn6.Header.VisiblePosition = 5;
            ultraGridColumn6.Hidden = true;
            ultraGridColumn7.Header.VisiblePosition = 6;
            ultraGridColumn7.Hidden = true;
            ultraGridColumn8.Header.Caption = "Verified?";
            ultraGridColumn8.Header.ToolTipText = "Has this person completed registration by verifying their email address?";
            ultraGridColumn8.Header.VisiblePosition = 7;
            ultraGridColumn8.RowLayoutColumnInfo.ActualCellSize = new System.Drawing.Size(61, 26);
            ultraGridColumn8.RowLayoutColumnInfo.ActualLabelSize = new System.Drawing.Size(62, 20);
            ultraGridColumn8.RowLayoutColumnInfo.PreferredCellSize = new System.Drawing.Size(0, 28);
            ultraGridColumn8.RowLayoutColumnInfo.PreferredLabelSize = new System.Drawing.Size(62, 20);
            ultraGridColumn8.Width = 62;
            ultraGridColumn9.Header.VisiblePosition = 8;
            ultraGridColumn9.Hidden = true;
            ultraGridColumn9.Width = 87;
            band0.Columns.AddRange(new object[] {
            ultraGridColumn1,
            ultraGridColumn2,
            ultraGridColumn3,
            ultraGridColumn4,
            ultraGridColumn5,
            ultraGridColumn6,
            ultraGridColumn7,
            ultraGridColumn8,
            ultraGridColumn9});
            appearance1.BackColor = System.Drawing.SystemColors.Control;
            appearance1.BackColor2 = System.Drawing.SystemColors.Control;
            appearance1.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            appearance1.BackColorDisabled = System.Drawing.SystemColors.Control;
            appearance1.BackColorDisabled2 = System.Drawing.SystemColors.Control;
            band0.Override.HeaderAppearance = appearance1;
            appearance2.ForeColor = System.Drawing.Color.Black;
            band0.Override.RowSelectorAppearance = appearance2;
            band0.UseRowLayout = true;
            this.grid.DisplayLayout.BandsSerializer.Add(band0);
            appearance3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            appearance3.BorderColor = System.Drawing.Color.PaleTurquoise;
            this.grid.DisplayLayout.Override.ActiveRowAppearance = appearance3;
            this.grid.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.Yes;
            this.grid.DisplayLayout.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.NotAllowed;
            this.grid.DisplayLayout.Override.AllowColSizing = Infragistics.Win.UltraWinGrid.AllowColSizing.Free;
            this.grid.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
            this.grid.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.True;
            this.grid.DisplayLayout.Override.AllowGroupBy = Infragistics.Win.DefaultableBoolean.False;
            this.grid.DisplayLayout.Override.AllowGroupMoving = Infragistics.Win.UltraWinGrid.AllowGroupMoving.NotAllowed;
            this.grid.DisplayLayout.Override.AllowGroupSwapping = Infragistics.Win.UltraWinGrid.AllowGroupSwapping.NotAllowed;
            this.grid.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.True;
            this.grid.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.None;
            appearance4.BackColor = System.Drawing.Color.Transparent;
            this.grid.DisplayLayout.Override.CardAreaAppearance = appearance4;
            this.grid.DisplayLayout.Override.CellPadding = 3;
            this.grid.DisplayLayout.Override.ColumnSizingArea = Infragistics.Win.UltraWinGrid.ColumnSizingArea.EntireColumn;
            this.grid.DisplayLayout.Override.GroupByColumnsHidden = Infragistics.Win.DefaultableBoolean.True;
            appearance5.TextHAlignAsString = "Left";
            this.grid.DisplayLayout.Override.HeaderAppearance = appearance5;
            this.grid.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortSingle;
            this.grid.DisplayLayout.Override.MaxSelectedRows = 1000000;
            appearance6.BorderColor = System.Drawing.Color.PaleTurquoise;
            appearance6.TextVAlignAsString = "Middle";
            this.grid.DisplayLayout.Override.RowAppearance = appearance6;
            this.grid.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            appearance7.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            appearance7.BorderColor = System.Drawing.Color.PaleTurquoise;
            appearance7.ForeColor = System.Drawing.Color.Black;
            this.grid.DisplayLayout.Override.SelectedRowAppearance = appearance7;
            this.grid.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.grid.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.grid.DisplayLayout.Override.SelectTypeGroupByRow = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.grid.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.SingleAutoDrag;
            this.grid.DisplayLayout.Override.SummaryDisplayArea = Infragistics.Win.UltraWinGrid.SummaryDisplayAreas.None;
            this.grid.DisplayLayout.Override.SupportDataErrorInfo = Infragistics.Win.UltraWinGrid.SupportDataErrorInfo.RowsAndCells;
            this.grid.DisplayLayout.Override.TemplateAddRowPrompt = "To add a new contact enter the e-mail in this row and click Validate...";
            this.grid.DisplayLayout.RowConnectorStyle = Infragistics.Win.UltraWinGrid.RowConnectorStyle.None;
            this.grid.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Deferred;
            this.grid.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grid.Location = new System.Drawing.Point(8, 8);
            this.grid.Name = "grid";
            this.grid.Size = new System.Drawing.Size(432, 304);
            this.grid.TabIndex = 0;
            this.grid.UpdateMode = Infragistics.Win.UltraWinGrid.UpdateMode.OnUpdate;
            this.grid.BeforeRowUpdate += new Infragistics.Win.UltraWinGrid.CancelableRowEventHandler(this.grid_BeforeRowUpdate);
            this.grid.BeforeRowsDeleted += new Infragistics.Win.UltraWinGrid.BeforeRowsDeletedEventHandler(this.grid_BeforeRowsDeleted);
            this.grid.DoubleClickRow += new Infragistics.Win.UltraWinGrid.DoubleClickRowEventHandler(this.grid_DoubleClickRow);
            this.grid.MouseMove += new System.Windows.Forms.MouseEventHandler(this.grid_MouseMove);
            this.grid.CellChange += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.grid_CellChange);
            this.grid.AfterRowActivate += new System.EventHandler(this.grid_AfterRowActivate);
            this.grid.BeforeRowDeactivate += new System.ComponentModel.CancelEventHandler(this.grid_BeforeRowDeactivate);
            this.grid.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.grid_InitializeRow);
            this.grid.ClickCellButton += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.grid_ClickCellButton);
            // 
            // contactsDataSet
            // 
            this.contactsDataSet.Band.AllowAdd = Infragistics.Win.DefaultableBoolean.True;
            this.contactsDataSet.Band.AllowDelete = Infragistics.Win.DefaultableBoolean.True;
            ultraDataColumn1.DefaultValue = "\"-1\"";
            ultraDataColumn1.ReadOnly = Infragistics.Win.DefaultableBoolean.True;
            ultraDataColumn2.AllowDBNull = Infragistics.Win.DefaultableBoolean.False;
            ultraDataColumn2.DefaultValue = "";
            ultraDataColumn3.AllowDBNull = Infragistics.Win.DefaultableBoolean.False;
            ultraDataColumn3.DefaultValue = "";
            ultraDataColumn4.AllowDBNull = Infragistics.Win.DefaultableBoolean.False;
            ultraDataColumn4.DefaultValue = "";
            ultraDataColumn5.AllowDBNull = Infragistics.Win.DefaultableBoolean.False;
            ultraDataColumn5.DefaultValue = "";
            ultraDataColumn6.AllowDBNull = Infragistics.Win.DefaultableBoolean.False;
            ultraDataColumn6.DataType = typeof(System.DateTime);
            ultraDataColumn6.DefaultValue = new System.DateTime(0L);
            ultraDataColumn6.ReadOnly = Infragistics.Win.DefaultableBoolean.True;
            ultraDataColumn7.AllowDBNull = Infragistics.Win.DefaultableBoolean.False;
            ultraDataColumn7.DataType = typeof(System.DateTime);
            ultraDataColumn7.DefaultValue = new System.DateTime(0L);
            ultraDataColumn7.ReadOnly = Infragistics.Win.DefaultableBoolean.True;
            ultraDataColumn8.AllowDBNull = Infragistics.Win.DefaultableBoolean.False;
            ultraDataColumn8.DataType = typeof(int);
            ultraDataColumn8.DefaultValue = 0;
            this.contactsDataSet.Band.Columns.AddRange(new object[] {
            ultraDataColumn1,
            ultraDataColumn2,
            ultraDataColumn3,
            ultraDataColumn4,
            ultraDataColumn5,
            ultraDataColumn6,
            ultraDataColumn7,
            ultraDataColumn8});
            // 
            // grpEx
            // 
            this.grpEx.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left) | AnchorStyles.Right)));
            appearance8.BackColor = System.Drawing.SystemColors.Control;
            this.grpEx.ContentAreaAppearance = appearance8;
            this.grpEx.Controls.Add(this.grpExPanel);
            this.grpEx.ExpandedSize = new System.Drawing.Size(432, 80);
            appearance9.BackGradientStyle = Infragistics.Win.GradientStyle.BackwardDiagonal;
            this.grpEx.HeaderAppearance = appearance9;
            this.grpEx.HeaderPosition = Infragistics.Win.Misc.GroupBoxHeaderPosition.TopOnBorder;
            this.grpEx.Location = new System.Drawing.Point(8, 320);
            this.grpEx.Name = "grpEx";
            this.grpEx.Size = new System.Drawing.Size(432, 80);
            this.grpEx.TabIndex = 1;
            this.grpEx.Text = "&Add/Delete Contacts";
            this.grpEx.ViewStyle = Infragistics.Win.Misc.GroupBoxViewStyle.Office2003;
            this.grpEx.ExpandedStateChanged += new System.EventHandler(this.grpEx_ExpandedStateChanged);
            // 
            // grpExPanel
            // 
            this.grpExPanel.Controls.Add(this.btnDel);
            this.grpExPanel.Controls.Add(this.btnAdd);
            this.grpExPanel.Controls.Add(this.edEmail);
            this.grpExPanel.Controls.Add(this.ultraLabel1);
            this.grpExPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpExPanel.Location = new System.Drawing.Point(2, 22);
            this.grpExPanel.Name = "grpExPanel";
            this.grpExPanel.Size = new System.Drawing.Size(428, 56);
            this.grpExPanel.TabIndex = 0;
            // 
            // btnDel
            // 
            this.btnDel.Location = new System.Drawing.Point(320, 15);
            this.btnDel.Name = "btnDel";
            this.btnDel.Size = new System.Drawing.Size(96, 23);
            this.btnDel.TabIndex = 3;
            this.btnDel.Text = "&Delete";
            this.tip.SetToolTip(this.btnDel, "Delete the selected contacts. Note that you cannot delete yourself or a contact w" +
                    "ith whom you have shared activities.");
            this.btnDel.Click += new System.EventHandler(this.btnDel_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(184, 15);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(96, 23);
            this.btnAdd.TabIndex = 2;
            this.btnAdd.Text = "Add";
            this.tip.SetToolTip(this.btnAdd, "Lookup and add a new contact to the contacts book.");
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // edEmail
            // 
            this.edEmail.AcceptsReturn = true;
            this.edEmail.CharacterCasing = System.Windows.Forms.CharacterCasing.Lower;
            this.edEmail.Location = new System.Drawing.Point(48, 16);
            this.edEmail.Name = "edEmail";
            this.edEmail.Size = new System.Drawing.Size(120, 21);
            this.edEmail.TabIndex = 1;
            this.edEmail.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.edEmail_KeyPress);
            this.edEmail.TextChanged += new System.EventHandler(this.edEmail_TextChanged);
            // 
            // ultraLabel1
            // 
            this.ultraLabel1.Location = new System.Drawing.Point(8, 18);
            this.ultraLabel1.Name = "ultraLabel1";
            this.ultraLabel1.Size = new System.Drawing.Size(40, 16);
            this.ultraLabel1.TabIndex = 0;
            this.ultraLabel1.Text = "&E-mail:";
            // 
            // error
            // 
            this.error.ContainerControl = this;
            this.error.Icon = ((System.Drawing.Icon)(resources.GetObject("error.Icon")));
            // 
            // info
            // 
            this.info.ContainerControl = this;
            this.info.Icon = ((System.Drawing.Icon)(resources.GetObject("info.Icon")));
            // 
            // ContactsBookCtl
            // 
            this.Controls.Add(this.grpEx);
            this.Controls.Add(this.grid);
            this.Name = "ContactsBookCtl";
            this.Size = new System.Drawing.Size(448, 408);
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.contactsDataSet)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpEx)).EndInit();
            this.grpEx.ResumeLayout(false);
            this.grpExPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.edEmail)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Gives other code in the assembly direct access to the grid; hidden from the property
        /// grid and not serialized.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal UltraGrid Grid { get { return grid; } }

        /// <summary>
        /// Number of rows in the grid's current selection.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal int SelectedCount { get { return grid.Selected.Rows.Count; } }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal IEnumerable Selected
        {
            get
            {
                // Returns null rather than an empty list when no rows are selected.
                if (grid.Selected.Rows.Count <= 0) return null;

                ArrayList x = new ArrayList();
                foreach (UltraGridRow row in grid.Selected.Rows)
                {
                    x.Add(App.Controller.Contacts.FindById(int.Parse(row.Cells[idKey].Text)));
                }

                return x;
            }
        }

        /// <summary>
        /// Backing field for LookupPanelVisible; the constructor copies its starting value into
        /// prevVisibility.
        /// </summary>
        private LookupVisible lookupVisible = LookupVisible.Expanded;
        [
            Category("Appearance"),
            RefreshProperties(RefreshProperties.All),
            DefaultValue(LookupVisible.Expanded),
            Description(
@"Sets or gets the appearance of the lookup expandable group box. None - hidden, Collapsed - initially collapsed, expandable, Expanded - initially expanded, collapsible, ExpandedFixed - expanded, non-collapsible."
            ),
            DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
            Browsable(true)
        ]
        public LookupVisible LookupPanelVisible
        {
            get { return lookupVisible; }
            // Setting the same value returns early so layout isn't suspended and resumed for
            // nothing. ExpandedFixed hides the expansion indicator and makes the header only
            // select, so the panel can't be collapsed.
            set
            {
                if (lookupVisible == value) return;

                SuspendLayout();
                grpEx.SuspendLayout();
                
                // Hidden only hides the group box and leaves its indicator, header action and
                // expansion as they were.
                switch (value)
                {
                    case LookupVisible.Hidden:
                        grpEx.Visible = false;
                        break;
                    case LookupVisible.Collapsed:
                        grpEx.Visible = true;
                        grpEx.ExpansionIndicator = GroupBoxExpansionIndicator.Near;
                        grpEx.HeaderClickAction = GroupBoxHeaderClickAction.ExpandCollapseGroupBox;
                        grpEx.Expanded = false;
                        break;
                    case LookupVisible.Expanded:
                        grpEx.Visible = true;
                        grpEx.ExpansionIndicator = GroupBoxExpansionIndicator.Near;
                        grpEx.HeaderClickAction = GroupBoxHeaderClickAction.ExpandCollapseGroupBox;
                        grpEx.Expanded = true;
                        break;
                    case LookupVisible.ExpandedFixed:
                        grpEx.Visible = true;
                        grpEx.ExpansionIndicator = GroupBoxExpansionIndicator.None;
                        grpEx.HeaderClickAction = GroupBoxHeaderClickAction.Select;
                        grpEx.Expanded = true;
                        break;
                }
                // Stored before layout resumes, so the OnLayout raised by ResumeLayout compares
                // the new value against prevVisibility and adjusts the height.
                lookupVisible = value;

                grpEx.ResumeLayout();
                ResumeLayout();
            }
        }

        /// <summary>
        /// Follows the WinForms Reset&lt;Property&gt; convention, letting the property grid restore
        /// the Expanded default.
        /// </summary>
        private void
        ResetLookupPanelVisible()
        {
            LookupPanelVisible = LookupVisible.Expanded;
        }

        /// <summary>
        /// Explicit add and remove keep subscribers in a private delegate field, which is
        /// null-checked before every raise.
        /// </summary>
        private event LookupExtendedChangedHandler lookupExtendedChanged;
        /// <summary>
        /// Occurs when the LookupPanel of the control is minimized or maximized indicating the change in the control height.
        /// </summary>
        public event LookupExtendedChangedHandler LookupExtendedChanged
        {
            add { lookupExtendedChanged += value; }
            remove { lookupExtendedChanged -= value; }
        }

        /// <summary>
        /// Static, so it is shared by every instance: a subscriber hears changes from any contacts
        /// book, and the sender argument tells which one raised it.
        /// </summary>
        private static event ContactBookChangedHandler contactBookChanged;
        /// <summary>
        /// Occurs when the contact book changes, for example a contact gets added or deleted.
        /// </summary>
        public static event ContactBookChangedHandler ContactBookChanged
        {
            add { contactBookChanged += value; }
            remove { contactBookChanged -= value; }
        }

        /// <summary>
        /// Raised from grid_DoubleClickRow with the contact behind the clicked row.
        /// </summary>
        private event ContactDblClickedHandler contactDblClicked;
        /// <summary>
        /// Occurs when one of the contacts is double clicked.
        /// </summary>
        public event ContactDblClickedHandler ContactDblClicked
        {
            add { contactDblClicked += value; }
            remove { contactDblClicked -= value; }
        }


        /// <summary>
        /// Highlight a particular contact in the contacts book.
        /// </summary>
        /// <param name="contact">A Contact object.</param>
        /// <returns>True if the contact was found in the contacts book.</returns>
        public bool
        HighlightContact(Controller.InheritedContact contact)
        {
            // Works only because drv is sorted by e-mail; Find returns -1 when the e-mail isn't in
            // the view.
            int i = drv.Find(contact.Email);
            if (i > -1)
            {
                // Maps the view index to the grid row; if the grid has no row for it, the method
                // falls through and returns false.
                UltraGridRow row = grid.Rows.GetRowWithListIndex(i);
                if (row != null)
                {
                    // Clears the existing selection so only the highlighted contact stays
                    // selected.
                    foreach (UltraGridRow r in grid.Selected.Rows) r.Selected = false;

                    // Setting ActiveRow raises AfterRowActivate, which also clears the selection
                    // and selects this row; the explicit Selected line leaves the same result.
                    grid.ActiveRow = row;
                    row.Selected = true;

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Hides the column at position 8 of the first band and repaints the grid.
        /// </summary>
        public void Init()
        {
            int col = 8;
            grid.DisplayLayout.Bands[0].Columns[col].Hidden = true;

            grid.Refresh();
        }

        /// <summary>
        /// Drops both the active row and the whole selection without touching the view or any row
        /// errors.
        /// </summary>
        public void UnhighlightAllContacts()
        {
            grid.ActiveRow = null;
            grid.Selected.Rows.Clear();
        }

        /// <summary>
        /// Expanding raises ExpandedStateChanged, which empties the panel and focuses the e-mail
        /// box, and the next layout grows the control by the panel height.
        /// </summary>
        public void ShowAdd()
        {
            grpEx.Expanded = true;
        }

        /// <summary>
        /// Each time the parent changes another handler is attached to the form, so it may run more
        /// than once.
        /// </summary>
        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged (e);

            Form f = this.FindForm();
            if (f != null)
            {
                f.VisibleChanged += new EventHandler(ParentForm_VisibleChanged);
            }
        }

        /// <summary>
        /// The panel visibility and expansion seen at the last OnLayout, compared on each layout to
        /// detect a transition.
        /// </summary>
        LookupVisible prevVisibility;
        bool prevExpanded;

        /// <summary>
        /// Keeps the control's height in step with the lookup panel. The previous visibility and
        /// expansion state are remembered so the height changes only once per transition: showing
        /// or hiding the whole group box adds or removes its height plus the 8 pixel gap, while
        /// expanding or collapsing adds or removes only the inner panel height.
        /// </summary>
        protected override void
        OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout (levent);

            // For example, going from Hidden to Expanded with the designed group box height of 80
            // adds 88 pixels.
            if (prevVisibility != this.lookupVisible)
            {
                if (prevVisibility == LookupVisible.Hidden)
                {
                    this.Height += 8 + grpEx.Height;
                }
                else if (this.lookupVisible == LookupVisible.Hidden)
                {
                    this.Height -= 8 + grpEx.Height;
                }
                else if (grpEx.Expanded && !prevExpanded)
                {
                    // Reached only for a change between two visible states, such as Collapsed to
                    // Expanded, which adds the inner panel's height (56 as designed).
                    this.Height += grpExPanel.Height;
                }
                else if (!grpEx.Expanded && prevExpanded)
                {
                    this.Height -= grpExPanel.Height;
                }
            }
            else if (prevExpanded != grpEx.Expanded)
            {
                if (grpEx.Expanded)
                {
                    this.Height += grpExPanel.Height;
                }
                else
                {
                    this.Height -= grpExPanel.Height;
                }
            }
            // Recorded after every layout, so each transition changes the height once and later
            // layouts make no further change.
            prevExpanded = grpEx.Expanded;
            prevVisibility = lookupVisible;

            // The grid is always placed 8 pixels in from the top-left corner.
            grid.Location = new Point(8, 8);
            if (this.lookupVisible == LookupVisible.Hidden)
            {
                grid.Size = new System.Drawing.Size(this.Width - 16, this.Height - 16);    // 16 is the width of the borders
                // The hidden group box is moved just below the visible area.
                grpEx.Location = new Point(8, this.Height);
            }
            else
            {
                // 24 is the 8 pixel top margin, the 8 pixel gap above the group box and the 8
                // pixel bottom margin. With a height of 408 and a group box of 80 the grid is 304
                // high and the group box sits at 320.
                grid.Size = new System.Drawing.Size(this.Width - 16, this.Height - 24 - grpEx.Height);
                // Leaves the group box's bottom edge 8 pixels above the control's bottom edge.
                grpEx.Location = new Point(8, this.Height - 8 - grpEx.Height);
            }
        }

        /// <summary>
        /// Asks the grid to pass cell buttons to this filter before themed drawing, and row cell
        /// areas before image drawing; all other elements draw normally. The filter is installed
        /// only when grid_InitializeRow meets a contact in the New state.
        /// </summary>
        public DrawPhase
        GetPhasesToFilter(ref UIElementDrawParams drawParams)
        {
            if (drawParams.Element is CellButtonUIElement)
            {
                return DrawPhase.BeforeDrawTheme;
            }
            else if (drawParams.Element is RowCellAreaUIElement)
            {
                return DrawPhase.BeforeDrawImage;
            }

            return DrawPhase.None;
        }

        /// <summary>
        /// Returning true tells the grid that this phase of the element has been drawn here. For a
        /// cell button, only the caption Validate is drawn in place of the themed button.
        /// </summary>
        public bool
        DrawElement(DrawPhase drawPhase, ref UIElementDrawParams drawParams)
        {
            if ((drawParams.Element is CellButtonUIElement) && (drawPhase == DrawPhase.BeforeDrawTheme))
            {
                drawParams.DrawString(drawParams.Element.RectInsideBorders, "Validate", false, false);
                return true;
            }
            else if ((drawParams.Element is RowCellAreaUIElement) && (drawPhase == DrawPhase.BeforeDrawImage)
                    && (grid.ActiveCell != null) && (drawParams.Element == grid.ActiveCell.GetUIElement()))
            {
                // Draw focus rectangle

                // Neither system pens nor Pens.Black (nor BlackPen) gave an expected effect
                using (Pen p = new Pen(Color.Black) )
                {
                    // Two pixels drawn, two skipped, giving a dotted outline around the whole
                    // element rectangle.
                    p.DashPattern = new float[]{2, 2};
                    drawParams.Graphics.DrawRectangle(p, drawParams.Element.Rect);
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Set while this control deletes contacts, so a BeforeRowsDeleted raised by those changes
        /// returns at once.
        /// </summary>
        private bool deletingRecursionGuard = false;
        private void grid_BeforeRowsDeleted(object sender, Infragistics.Win.UltraWinGrid.BeforeRowsDeletedEventArgs e)
        {
            // An empty selection or a nested call from our own deletion is ignored.
            if (deletingRecursionGuard || e.Rows.Length < 1) return;

            // Settings.AskUser is given the key DeleteContacts; choosing Cancel cancels the grid's
            // delete, so no row is touched.
            if (DialogResult.Cancel ==
                    Settings.AskUser(this,
                        "DeleteContacts",
                        string.Format("Are you sure that you want to delete the selected {0}?",
                            Util.SingularPlural(e.Rows.Length, "contacts (none selected??)", "contact", "contacts")),
                        "Delete Contacts?",
                        MessageBoxButtons.OKCancel,
                        MessageBoxIcon.Warning
                    )
               )
            {
                e.Cancel = true;
                return;
            }

            // The user was already asked above, so the grid's own confirmation prompt is turned
            // off.
            e.DisplayPromptMsg = false;
            // Only contacts that Util.IsRowThere still reports as present are collected; the rest
            // are traced and skipped.
            ArrayList todelete = new ArrayList(e.Rows.Length);
            for (int i = 0; i < e.Rows.Length; i++)
            {
                Controller.InheritedContact contact = ((System.Data.DataRowView)e.Rows[i].ListObject).Row as Controller.InheritedContact;

                if (Util.IsRowThere(contact))
                {
                    todelete.Add(contact);
                }
                else
                {
                    Trace.WriteLineIf(App.TraceSwitch.TraceError, "ContactsBookCtl.grid_BeforeRowsDeleted: Odd, we're asked to delete a contact that's already gone, we'll skip it");
                }
            }

            StringBuilder cantDelete = new StringBuilder();

            if (todelete.Count > 0)
            {
                // Deleting a contact changes the bound DataView, which can raise BeforeRowsDeleted
                // again; the guard makes that nested call return at once instead of prompting and
                // deleting again.
                deletingRecursionGuard = true;
                foreach (Controller.InheritedContact contact in todelete)
                {
                    try
                    {
                        // An empty CanDelete means nothing blocks removal, so the contact is
                        // deleted completely. Otherwise only its data is removed now, and its
                        // alias is listed so the user can finish the deletion later.
                        if (contact.CanDelete == string.Empty)
                        {
                            contact.DeleteContactPart2();
                        }
                        else
                        {
                            cantDelete.Append("\r\n- " + contact.Alias);
                            
                            contact.DeleteContactPart1();
                        }

                        // Subscribers are told about every contact handled here, including partly
                        // deleted ones, because their data is gone either way.
                        if (contactBookChanged != null) contactBookChanged(this, new ContactBookChangedEventArgs(contact, true));
                    }
                    catch (Exception exc)
                    {
                        // One failing contact doesn't stop the loop; its error is shown on its row
                        // and the remaining contacts are still processed.
                        SetRowError(contact, "Could not delete this contact. Unexpected error: " + exc.Message);
                    }
                }
                // Exceptions from the work on each contact are caught inside the loop, so the
                // guard is normally reset here.
                deletingRecursionGuard = false;
            }

            // The message lists one alias per line, one for each contact that was only partly
            // deleted.
            if (cantDelete.Length > 0)
            {
                MessageBox.Show(this, "All the data for the following contacts has been removed from your Accomplice.\r\nPlease make sure you are online and wait a bit for the information to be sent/received to the Accomplice service,\r\nthen go back and delete these contacts completely:" + cantDelete.ToString(), "Contacts Deletion", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            // Always cancel because we are in charge of deleting the rows manually
            e.Cancel = true;
        }

        /// <summary>
        /// Runs as each row is bound or refreshed. First name, last name, e-mail and the status
        /// cell become read-only, which leaves Alias as the only visible editable column.
        /// </summary>
        private void grid_InitializeRow(object sender, Infragistics.Win.UltraWinGrid.InitializeRowEventArgs e)
        {
            Controller.InheritedContact c = (Controller.InheritedContact)((System.Data.DataRowView)e.Row.ListObject).Row;

            e.Row.Cells[firstNameKey].Activation = Activation.NoEdit;
            e.Row.Cells[lastNameKey].Activation = Activation.NoEdit;
            e.Row.Cells[emailKey].Activation = Activation.NoEdit;

            UltraGridCell vcell = e.Row.Cells[validatedKey];
            vcell.Activation = Activation.NoEdit;
            // The numeric status stays in the cell but its text is made invisible so only the
            // image or button shows.
            vcell.Appearance.ForegroundAlpha = Alpha.Transparent;

            // Contacts still in the Added state show a Validate button in the Verified? column;
            // the draw filter paints its caption. Other states show a check mark when validated
            // and an hourglass otherwise.
            if (c.Validated == Controller.ContactStatus.New)
            {
                // The status cell becomes a button that is always shown; its centred text is the
                // caption the draw filter paints.
                vcell.Style = ColumnStyle.Button;
                vcell.CellDisplayStyle = CellDisplayStyle.PlainText;
                vcell.Column.ButtonDisplayStyle = ButtonDisplayStyle.Always;
                vcell.ButtonAppearance.TextHAlign = HAlign.Center;
                vcell.ButtonAppearance.TextVAlign = VAlign.Middle;

                // Once set, the draw filter stays on the grid for all later rows.
                grid.DrawFilter = this;
            }
            else
            {
                // Other states clear the button style and show the check mark or hourglass image
                // centred in the cell.
                vcell.Style = ColumnStyle.Default;
                vcell.Appearance.ForegroundAlpha = Alpha.Transparent;
                vcell.Appearance.ImageHAlign = HAlign.Center;
                vcell.Appearance.ImageVAlign = VAlign.Middle;
                vcell.Appearance.Image = (c.Validated == Controller.ContactStatus.Validated)
                    ? this.checkMark
                    : this.hourGlass
                    ;
            }
        }

        /// <summary>
        /// Runs when a row's edits are committed. A failed alias check cancels the update and puts
        /// the error on the Alias cell; a passed check clears every error on the row.
        /// </summary>
        private void grid_BeforeRowUpdate(object sender, Infragistics.Win.UltraWinGrid.CancelableRowEventArgs e)
        {
            // Don't validate during initialization and do not recurse
            if (e.Row.InInitializeRowEvent || validatingUserRecursionGuard) return;

            if (ValidateAlias(e.Row.Cells[aliasKey].Text, e.Row, e))
                ((System.Data.DataRowView)e.Row.ListObject).Row.ClearErrors();
        }

        /// <summary>
        /// Any edit clears the row's errors, so a stale message goes away as soon as the user
        /// starts typing.
        /// </summary>
        private void grid_CellChange(object sender, Infragistics.Win.UltraWinGrid.CellEventArgs e)
        {
            if (e.Cell.Row.InInitializeRowEvent || validatingUserRecursionGuard) return;

            ((System.Data.DataRowView)e.Cell.Row.ListObject).Row.ClearErrors();
        }

        /// <summary>
        /// Set by ValidateUser for its whole run and checked by CellChange, BeforeRowUpdate and
        /// ClickCellButton.
        /// </summary>
        private bool validatingUserRecursionGuard = false;
        /// <summary>
        /// Once the user is validated the cell editor is dropped so the button no longer appears
        /// for this row.
        /// </summary>
        private void grid_ClickCellButton(object sender, Infragistics.Win.UltraWinGrid.CellEventArgs e)
        {
            if (validatingUserRecursionGuard) return;

            if (ValidateUser(e.Cell.Row))
            {
                e.Cell.Editor = null;
            }
        }

        /// <summary>
        /// Dragging with the left button starts a copy drag carrying the contact's alias; rows with
        /// an empty alias aren't dragged.
        /// </summary>
        private void grid_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                UIElement element = grid.DisplayLayout.UIElement.ElementFromPoint(new Point(e.X, e.Y));
                if (element == null) return;

                // GetContext returns null over areas that belong to no row, such as headers, and
                // then no drag starts.
                UltraGridRow hitRow = (UltraGridRow)element.GetContext(typeof(UltraGridRow));
                if (hitRow == null) return;

                string contactAlias = (string)hitRow.Cells[aliasKey].Value;
                if (contactAlias != null && contactAlias.Length > 0)
                {
                    // DoDragDrop does not return until the drag ends, and any left-button move
                    // over a row with an alias starts one.
                    this.grid.DoDragDrop(contactAlias, DragDropEffects.Copy);
                }
            }
        }

        private void grid_AfterSelectChange(object sender, AfterSelectChangeEventArgs e)
        {
            tip.SetToolTip(btnDel, "Delete the selected contacts.");
        }

        /// <summary>
        /// Clears the errors of the row being left, so error marks show only while a row is active.
        /// </summary>
        private void grid_BeforeRowDeactivate(object sender, CancelEventArgs e)
        {
            ((System.Data.DataRowView)grid.ActiveRow.ListObject).Row.ClearErrors();
        }

        /// <summary>
        /// Keeps the selection equal to the active row only.
        /// </summary>
        private void grid_AfterRowActivate(object sender, EventArgs e)
        {
            // Clearing first also drops any earlier multi-row selection.
            UltraGridRow row = grid.ActiveRow;
            grid.Selected.Rows.Clear();
            grid.Selected.Rows.Add(row);
        }

        /// <summary>
        /// Leaves cell edit mode before raising ContactDblClicked, so subscribers act on a row that
        /// is no longer being edited.
        /// </summary>
        private void grid_DoubleClickRow(object sender, Infragistics.Win.UltraWinGrid.DoubleClickRowEventArgs e)
        {
            if (contactDblClicked != null && e.Row.ListObject != null)
            {
                Controller.InheritedContact contact = (Controller.InheritedContact)((System.Data.DataRowView)e.Row.ListObject).Row;
                if (contact != null)
                {
                    grid.PerformAction(UltraGridAction.ExitEditMode);
                    contactDblClicked(this, new ContactDblClickedEventArgs(contact));
                }
            }
        }

        /// <summary>
        /// Expanding empties the e-mail box, clears its messages, disables Add and moves focus to
        /// the box.
        /// </summary>
        private void grpEx_ExpandedStateChanged(object sender, System.EventArgs e)
        {
            if (grpEx.Expanded)
            {
                ResetLookupPanel();
                edEmail.Focus();
            }
            // The height change passed on is positive when expanding and negative when collapsing,
            // for example +56 and -56 with the panel's designed height.
            if (lookupExtendedChanged != null)
            {
                lookupExtendedChanged(
                    this,
                    new LookupExtendedChangedEventArgs(
                        grpEx.Expanded,
                        grpEx.Expanded ? grpExPanel.Height : -grpExPanel.Height
                    )
                );
            }
        }

        /// <summary>
        /// Enter in the e-mail box acts like the Add button.
        /// </summary>
        private void edEmail_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                btnAdd_Click(sender, e);
            }
        }

        /// <summary>
        /// Add is enabled once any text is typed; emptying the box does not disable it again, which
        /// only ResetLookupPanel does. Stale messages on the e-mail box and the notice on Delete
        /// are cleared.
        /// </summary>
        private void edEmail_TextChanged(object sender, System.EventArgs e)
        {
            if (edEmail.Text.Length > 0) btnAdd.Enabled = true;

            error.SetError(edEmail, null);
            info.SetError(edEmail, null);

            info.SetError(btnDel, null);
        }

        /// <summary>
        /// Adds a contact by e-mail. An invalid address or one already in the book stops here after
        /// pointing the user to it. A null reply means the lookup couldn't be completed and an
        /// empty reply means no such user; both offer an invitation. A reply with data either
        /// updates the contact with the same public id or creates a new one.
        /// </summary>
        private void btnAdd_Click(object sender, System.EventArgs e)
        {
            // The address must match Util.RexEMail before any lookup or service call is made.
            string email = edEmail.Text;
            if (!Regex.IsMatch(email, Util.RexEMail))
            {
                error.SetError(edEmail, "Please enter a valid e-mail address.");
                return;
            }

            // drv is sorted by Email, so Find searches the e-mail column.
            int index = this.drv.Find(email);
            if (index > -1)
            {
                // An existing contact is made active and selected, and a notice rather than an
                // error is shown, because nothing failed.
                UltraGridRow row = this.grid.Rows.GetRowWithListIndex(index);
                grid.ActiveRow = row;
                row.Selected = true;
                info.SetError(edEmail, "A contact with this e-mail was found in your contacts book.");
                return;
            }

            Controller.InheritedContact c = null;
            // The two empty outcomes differ only in the message offered with the invitation.
            AccompliceService.NameValue[] data = App.Communicator.FindUser(email);
            if (data == null || data.Length == 0)
            {
                using (InviteForm f = new InviteForm())
                {
                    f.Email = email;
                    if (data == null)
                    {
                        f.Message = string.Format("{0} could not be verified as a registered Accomplice user. If he/she turns out to not be a registered user, would you like to invite him/her?", email);
                    }
                    else
                    {
                        f.Message = string.Format("{0} may not be a registered Accomplice user. Would you like to invite him/her?", email);
                    }

                    if (f.ShowDialog(this) != DialogResult.OK)
                    {
                        error.SetError(edEmail, "Could not find an Accomplice user with this email address.");
                        return;
                    }

                    // On OK the contact comes from the invite form; this method does not add it to
                    // Contacts itself.
                    c = (Controller.InheritedContact)f.Contact;
                }
            }
            else
            {
                // A contact already known by public id is refreshed rather than added twice.
                string publicId = Communicator.GetNameValueByName(data, idKey).ToString();

                c = App.Controller.Contacts.FindByPublicId(publicId);
                bool added = c == null;
                if (added)
                {
                    // A new contact gets its public id and the alias from the server; an existing
                    // one keeps its alias, and only its names, e-mail and status are overwritten.
                    c = (Controller.InheritedContact)App.Controller.Contacts.NewContact(); 
                    c.PublicId = publicId;
                    c.Alias = Communicator.AliasFromServer(data);
                }

                c.FirstName = Communicator.GetNameValueByName(data, "First").ToString();
                c.LastName = Communicator.GetNameValueByName(data, "Last").ToString();
                c.Email = Communicator.GetNameValueByName(data, emailKey).ToString();
                // The status comes from the server reply and decides the image or button the row
                // shows.
                c.Validated = Communicator.UserStatusFromServer(data);

                if (added)
                {
                    // Only a new contact is inserted, and only after all its fields are filled.
                    App.Controller.Contacts.AddContact(c);
                }
            }

            // Empties the e-mail box, clears its messages and disables Add before the row is
            // selected.
            ResetLookupPanel();
            // The row is looked up again after adding because the new contact changes its list
            // index in the sorted view.
            index = this.drv.Find(email);
            if (index > -1)
            {
                UltraGridRow row = this.grid.Rows.GetRowWithListIndex(index);
                grid.ActiveRow = row;
                row.Selected = true;
            }

            // Raised with the added, updated or invited contact, unlike deletion, which also
            // passes true.
            if (contactBookChanged != null) contactBookChanged(this, new ContactBookChangedEventArgs(c));
        }

        /// <summary>
        /// Deleting raises BeforeRowsDeleted, which asks the user, removes the contacts and cancels
        /// the grid's own deletion. Only the active row, or the active cell's row, is deleted.
        /// </summary>
        private void btnDel_Click(object sender, System.EventArgs e)
        {
            if (grid.ActiveRow != null)
            {
                grid.ActiveRow.Delete();
                return;
            }

            if (grid.ActiveCell != null && grid.ActiveCell.Row != null)
            {
                grid.ActiveCell.Row.Delete();
                return;
            }
        }

        /// <summary>
        /// Runs when the form is shown and when it is hidden, clearing every message and the row
        /// selection.
        /// </summary>
        private void ParentForm_VisibleChanged(object sender, System.EventArgs e)
        {
            ClearErrors();

            foreach (UltraGridRow row in grid.Selected.Rows) row.Selected = false;
        }

        /// <summary>
        /// Unlike ClearErrors, this leaves row and cell errors on the contacts untouched.
        /// </summary>
        private void ResetLookupPanel()
        {
            this.edEmail.Text = string.Empty;

            error.SetError(edEmail, null);
            info.SetError(edEmail, null);

            error.SetError(btnDel, null);
            info.SetError(btnDel, null);

            btnAdd.Enabled = false;
        }

        /// <summary>
        /// With no row, only the format and whether any contact already uses the alias are checked,
        /// and no error is shown.
        /// </summary>
        private bool ValidateAlias(string alias)
        {
            return ValidateAlias(alias, null, null);
        }

        private bool ValidateAlias(string alias, UltraGridRow row)
        {
            return ValidateAlias(alias, row, null);
        }

        /// <summary>
        /// Checks the alias format and that no other contact already uses it; a contact may keep
        /// its own alias. Errors are attached to the row only when a row is given, and the event is
        /// cancelled only when one is given.
        /// </summary>
        private bool ValidateAlias(string alias, UltraGridRow row, CancelEventArgs e)
        {
            // With no row there is no contact to compare against, so any existing contact with
            // this alias makes the check fail.
            Controller.InheritedContact contact = (row != null) ? (Controller.InheritedContact)((System.Data.DataRowView)row.ListObject).Row : null;

            // The alias must match Util.RexAlias; otherwise the error is set on the Alias cell.
            if (!Regex.IsMatch(alias, Util.RexAlias))
            {
                if (contact != null)
                {
                    SetCellError(contact, aliasKey, string.Format("{0} is not a valid alias. Please enter a valid alias which does not contain commas and semicolons and is between 2 and 32 characters long.", alias));
                }
                if (e != null) e.Cancel = true;
                return false;
            }

            Controller.InheritedContact c = App.Controller.Contacts.GetContactByAlias(alias);
            if (c != null)
            {
                // Example: a contact with Id 5 keeping its own alias passes, but an alias held by
                // the contact with Id 7 fails.
                if (contact == null || c.Id != contact.Id)
                {
                    if (contact != null)
                    {
                        SetCellError(contact, aliasKey, string.Format("{0} is not an unique alias.", alias));
                    }
                    if (e != null) e.Cancel = true;
                    return false;
                }
            }

            return true;
        }

        private bool ValidateUser(UltraGridRow row)
        {
            return ValidateUser(row, null);
        }

        /// <summary>
        /// Looks the row's e-mail up at the service. If nothing comes back the user is offered an
        /// invitation; otherwise the row is filled from the server and updated. The guard stays set
        /// for the whole call so grid events raised by these cell writes don't validate again, and
        /// it is cleared on every return path.
        /// </summary>
        private bool ValidateUser(UltraGridRow row, CancelEventArgs e)
        {
            // Set first, so cell writes and row updates made below cannot re-enter validation.
            validatingUserRecursionGuard = true;

            Controller.InheritedContact c = (Controller.InheritedContact)((System.Data.DataRowView)row.ListObject).Row;
            string email = row.Cells[emailKey].Text;

            // Without a connection no lookup is tried, and the error goes on the whole row.
            if (!App.ConnectionOK)
            {
                SetRowError(c, "Could not communicate with the Accomplice service to verify this user");
                if (e != null) e.Cancel = true;
                validatingUserRecursionGuard = false;
                return false;
            }

            AccompliceService.NameValue[] props = App.Communicator.FindUser(email);
            UltraGridCell vcell = row.Cells[validatedKey];
            // Unlike btnAdd_Click, a null reply and an empty reply are treated alike, with one
            // message.
            if (props == null || props.Length == 0)
            {
                using (InviteForm f = new InviteForm())
                {
                    // The row's own contact, e-mail and alias are passed to the form.
                    f.Contact = c;
                    f.Email = email;
                    f.Alias = row.Cells[aliasKey].Text;

                    f.Message = string.Format("{0} may not be a registered Accomplice user. Would you like to invite him/her?", email);
                    // When the invitation is accepted, the code skips the server fields and goes
                    // straight to restyling the status cell below.
                    if (f.ShowDialog(this) != DialogResult.OK)
                    {
                        SetCellError(row, emailKey, string.Format("The contact could not be verified. Please check the e-mail address {0}", email));
                        if (e != null) e.Cancel = true;
                        validatingUserRecursionGuard = false;
                        return false;
                    }
                }
            }
            else
            {
                string id = Communicator.GetNameValueByName(props, idKey).ToString();

                // The id from the server reply is written into the row's Id cell.
                row.Cells[idKey].Value = id;

                row.Cells[firstNameKey].Value = Communicator.GetNameValueByName(props, "First").ToString();
                row.Cells[lastNameKey].Value = Communicator.GetNameValueByName(props, "Last").ToString();

                // The typed alias is kept when it is valid and unique; otherwise one is derived
                // from the server's alias.
                if (!ValidateAlias(row.Cells[aliasKey].Text, row, null))
                {
                    row.Cells[aliasKey].Value = Communicator.AliasFromServer(props);
                }

                // The server's status is written into the cell before the update, and the image
                // choice below reads it back through c.Validated.
                row.Cells[validatedKey].Value = Communicator.UserStatusFromServer(props);
                // Clears earlier errors on the row before committing it.
                c.ClearErrors();

                // row.Update raises BeforeRowUpdate, which returns early because the guard is
                // still set.
                row.Update();
            }

            vcell.Activation = Activation.NoEdit;    // Need this to allow button clicks and force a row update
            // Turns the status cell from a button into a centred, fully opaque image, as
            // grid_InitializeRow does for contacts that are not New.
            vcell.Style = ColumnStyle.Default;
            vcell.Appearance.ForegroundAlpha = Alpha.Transparent;
            vcell.Appearance.ImageHAlign = HAlign.Center;
            vcell.Appearance.ImageVAlign = VAlign.Middle;
            vcell.Appearance.ImageAlpha = Alpha.Opaque;
            vcell.Appearance.Image = (c.Validated == Controller.ContactStatus.Validated)
                ? this.checkMark
                : this.hourGlass
                ;

            validatingUserRecursionGuard = false;

            // The guard is already cleared when subscribers run, so grid events they cause are
            // handled normally.
            if (contactBookChanged != null) contactBookChanged(this, new ContactBookChangedEventArgs((c)));

            return true;
        }

        /// <summary>
        /// The walk over all contacts is done only when some row or cell error was set since the
        /// last clear.
        /// </summary>
        private void ClearErrors()
        {
            // Every contact in App.Controller.Contacts has its row and column errors cleared, not
            // just the visible ones.
            if (hasDataViewErrors)
            {
                foreach (Controller.InheritedContact c in App.Controller.Contacts)
                {
                    c.ClearErrors();
                }
                hasDataViewErrors = false;
            }

            error.SetError(edEmail, null);
            info.SetError(edEmail, null);

            error.SetError(btnDel, null);
            info.SetError(btnDel, null);
        }

        /// <summary>
        /// Set by SetRowError and SetCellError for a non-empty message, and reset only by
        /// ClearErrors.
        /// </summary>
        private bool hasDataViewErrors = false;

        /// <summary>
        /// Resolves the grid row to its bound DataRow and sets the error there.
        /// </summary>
        private void SetRowError(UltraGridRow row, string error)
        {
            SetRowError(((System.Data.DataRowView)row.ListObject).Row, error);
        }

        /// <summary>
        /// A null or empty message clears the error without marking that errors exist.
        /// </summary>
        private void SetRowError(System.Data.DataRow contact, string error)
        {
            // The grid shows this text on the row because it supports data error info for rows and
            // cells.
            contact.RowError = error;
            if (error != null && error != string.Empty) hasDataViewErrors = true;
        }

        /// <summary>
        /// Resolves the grid row to its bound DataRow before setting the column error.
        /// </summary>
        private void SetCellError(UltraGridRow row, string key, string error)
        {
            SetCellError(((System.Data.DataRowView)row.ListObject).Row, key, error);
        }

        private void SetCellError(System.Data.DataRow row, string key, string error)
        {
            // The key names the column, for example Alias or Email, and the grid shows the message
            // on that cell.
            row.SetColumnError(key, error);
            if (error != null && error != string.Empty) hasDataViewErrors = true;
        }

        /// <summary>
        /// For a contact still present this returns its CanDelete text, which the delete handler
        /// treats as deletable when it is empty.
        /// </summary>
        private string CanDeleteRow(UltraGridRow row)
        {
            Controller.InheritedContact c = (Controller.InheritedContact)((System.Data.DataRowView)row.ListObject).Row;
            if (!Util.IsRowThere(c)) return "Contact appears to have already been deleted";
            return c.CanDelete;
        }

        #region Icons

        /// <summary>
        /// Loaded in the constructor and shared by every row for validated and not-yet-validated
        /// contacts.
        /// </summary>
        private Image checkMark;
        private Image hourGlass;

        #endregion Icons

        #region DataViews

        /// <summary>
        /// Column names shared by the grid cells, the DataView sort and the lookups into the server
        /// reply.
        /// </summary>
        private const string aliasKey = "Alias";
        private const string firstNameKey = "FirstName";
        private const string lastNameKey = "LastName";
        private const string emailKey = "Email";
        private const string idKey = "Id";
        private const string validatedKey = "Validated";

        /// <summary>
        /// Created only outside the designer and sorted by Email; HighlightContact and btnAdd_Click
        /// both rely on that sort for Find.
        /// </summary>
        private System.Data.DataView drv;

        #endregion DataViews
    }
}
