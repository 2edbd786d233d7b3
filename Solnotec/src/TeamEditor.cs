/*
 * Edits the team of an activity in a WinForms user control. A grid bound to an in-memory data
 * source lists the members with a contributor flag, and an add box plus a contact picker popup let
 * the user add more people as observers. One of the Init overloads must run first. It records the
 * activity, resolves the requestor and fills the grid with the requestor row first, then the
 * sorted contributors and observers, after which InternalInit resets the add box, sets the option
 * check boxes and hooks row styling. Each data row's Tag holds the contact object, and row lookups
 * and the add box's exclusion list match on that exact object. OK, Remove All, self-removal and
 * Enter raise OKClicked and Cancel raises CancelClicked, so the host can read back GetTeamMembers,
 * GetTeamMembersByRole and the option properties.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolTip;
using static Solnotec.Controller;

namespace Solnotec
{
	/// <summary>
	/// Summary description for TeamEditor.
	/// </summary>
	public class TeamEditor : UserControl
	{
		private Infragistics.Win.Misc.UltraGroupBox grpEditor;
		private Infragistics.Win.Misc.UltraButton btnAdd;
		private Infragistics.Win.Misc.UltraButton btnOK;
		private Infragistics.Win.Misc.UltraButton btnCancel;
		private Infragistics.Win.UltraWinDataSource.UltraDataSource srcTeam;
		private Infragistics.Win.UltraWinGrid.UltraGrid gridTeam;
		private Infragistics.Win.Misc.UltraLabel lblTeam;
		private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox1;
		private TeamEditBox tebAdd;
		private System.ComponentModel.IContainer components;
		private Infragistics.Win.Misc.UltraDropDownButton btnChoose;
		private Infragistics.Win.Misc.UltraPopupControlContainer pccChoose;
		private ContactsMultiPicker contactsPicker;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkShareSubs;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkShareNotes;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkWatch;
		private Infragistics.Win.Misc.UltraButton btnRemoveAll;
		private Infragistics.Win.UltraWinToolTip.UltraToolTipManager toolTipManager;

		/// <summary>
		/// Raised from ClickOK, which runs for the OK button, the Enter key, Remove All and a
		/// confirmed self-removal.
		/// </summary>
		internal event EventHandler OKClicked;
		/// <summary>
		/// Raised only by the Cancel button, and only when a handler is attached.
		/// </summary>
		internal event EventHandler CancelClicked;
		/// <summary>
		/// Assigned by Init before anything else reads it, because SetRequestor and SetExtraActions
		/// both dereference it.
		/// </summary>
		private InheritedActivity referenceActivity = null;
		/// <summary>
		/// Compared by reference against row contacts and App.Identity.Contact, so it must be the
		/// same object the team lists hold.
		/// </summary>
		private InheritedContact requestor = null;
		/// <summary>
		/// One tooltip object is shared by the whole grid, and the mouse enter and leave handlers
		/// rewrite its text as the pointer moves.
		/// </summary>
		private Infragistics.Win.UltraWinToolTip.UltraToolTipInfo toolTipInfo = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo();
		/// <summary>
		/// Set only at the end of InternalInit and cleared by UnInit. ShareSubs and ShareNotes read
		/// it.
		/// </summary>
		private bool initialized = false;
		
		public GroupBoxBorderStyle BorderStyle
		{
			get {return grpEditor.BorderStyle;}
			set {grpEditor.BorderStyle = value;}
		}
		
		public Infragistics.Win.AppearanceBase GroupAppearance
		{
			get {return grpEditor.ContentAreaAppearance;}
			set {grpEditor.ContentAreaAppearance = value;}
		}

		internal Controller.InheritedActivity ReferenceActivity
		{
			get {return referenceActivity;}
		}

		internal bool ShareSubs
		{
			// This returns false until an Init overload has finished, whatever the check box
			// shows.
			get {return initialized ? chkShareSubs.Checked : false;}
		}

		internal bool ShareNotes
		{
			get {return initialized ? chkShareNotes.Checked : false;}
		}

		/// <summary>
		/// Unlike ShareSubs and ShareNotes, this returns the check box state even before Init has
		/// run.
		/// </summary>
		internal bool Watch
		{
			get {return chkWatch.Checked;}
		}

		internal bool IsInitialized
		{
			get {return initialized;}
		}

		public TeamEditor()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Order matters here: SetRequestor reads referenceActivity, and SetTeam needs requestor to
		/// place that row first and to skip it in the role loops.
		/// </summary>
		internal void Init(Controller.InheritedActivity activity, EmbeddableTeamEditBox eteb)
		{
			referenceActivity = activity;
			SetRequestor();
			SetTeam(activity.GetContributors(), activity.GetObservers());
			InternalInit();
		}

		/// <summary>
		/// The roles come from the given list, and the activity only supplies the requestor and the
		/// option states. For example, a list with one Contributor and two entries of any other
		/// role gives one contributor and two observers.
		/// </summary>
		internal void Init(ArrayList contactsInRoles, InheritedActivity activity)
		{
			referenceActivity = activity;
			SetRequestor();
			ArrayList contributors = new ArrayList();
			ArrayList observers = new ArrayList();
			foreach (ContactInRole cir in contactsInRoles)
			{
				// Every role other than Contributor is treated as an observer.
				if (cir.Role == Roles.Contributor)
					contributors.Add(cir.Contact);
				else
					observers.Add(cir.Contact);
			}
			// The typed arrays built here are the ones SetTeam sorts in place.
			SetTeam((InheritedContact[]) contributors.ToArray(typeof(InheritedContact)), (InheritedContact[]) observers.ToArray(typeof(InheritedContact)));
			InternalInit();
		}

		/// <summary>
		/// This only clears the flag. Rows, handlers and tooltips set up by Init are left as they
		/// are.
		/// </summary>
		internal void UnInit()
		{
			initialized = false;
		}

		/// <summary>
		/// Reads the data rows rather than the grid, so the result follows data source order and
		/// includes rows not yet redrawn.
		/// </summary>
		internal InheritedContact[] GetTeamMembers(bool includeMe)
		{
			ArrayList teamMembers = new ArrayList();
			foreach (UltraDataRow dataRow in srcTeam.Rows)
			{
				InheritedContact contact = DataRowToContact(dataRow);
				// Contacts are compared by reference, so leaving out the current user relies on
				// App.Identity.Contact being the same object that is stored in the row tag.
				if (includeMe || contact != App.Identity.Contact)
					teamMembers.Add(contact);
			}
			return (InheritedContact[]) teamMembers.ToArray(typeof(InheritedContact));
		}

		/// <summary>
		/// Reads committed data rows, which is why gridTeam_CellChange calls Update as soon as an
		/// IsOwner box is ticked.
		/// </summary>
		internal InheritedContact[] GetTeamMembersByRole(bool isContributor)
		{
			ArrayList teamMembers = new ArrayList();
			foreach (UltraDataRow dataRow in srcTeam.Rows)
			{
				// The IsOwner column holds the contributor flag, so passing true returns
				// contributors and false returns observers.
				if ((bool) dataRow["IsOwner"] == isContributor)
				{
					InheritedContact contact = DataRowToContact(dataRow);
					teamMembers.Add(contact);
				}
			}
			return (InheritedContact[]) teamMembers.ToArray(typeof(InheritedContact));
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) 
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(TeamEditor));
			Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolTip.UltraToolTipInfo ultraToolTipInfo3 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo("Any changes to this activity by anyone on the team will be flagged in the watches " +
				"button on the dashboard", Infragistics.Win.ToolTipImage.Default, "Set a \"watch\" on this activity", Infragistics.Win.DefaultableBoolean.Default);
			Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolTip.UltraToolTipInfo ultraToolTipInfo2 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo("Any notes marked as private will be marked as sharable", Infragistics.Win.ToolTipImage.Default, "Allow the team to see all my notes on this activity", Infragistics.Win.DefaultableBoolean.Default);
			Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolTip.UltraToolTipInfo ultraToolTipInfo1 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo("The team members on this activity will be added to the teams on all sub-activitie" +
				"s (but no team members will be removed)", Infragistics.Win.ToolTipImage.Default, "Share all sub-activities with this team", Infragistics.Win.DefaultableBoolean.Default);
			Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolTip.UltraToolTipInfo ultraToolTipInfo4 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo("Pick people from your contacts (instead of typing them)", Infragistics.Win.ToolTipImage.Default, null, Infragistics.Win.DefaultableBoolean.Default);
			Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 = new Infragistics.Win.UltraWinGrid.UltraGridBand("Band 0", -1);
			Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn3 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("IsOwner");
			Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn1 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Alias");
			Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn2 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("IsRequestor");
			Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn4 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Remove", 0);
			Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance19 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance20 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance21 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance22 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance23 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance24 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance25 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance26 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn1 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("IsOwner");
			Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn2 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("Alias");
			Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn3 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("IsRequestor");
			this.grpEditor = new Infragistics.Win.Misc.UltraGroupBox();
			this.chkWatch = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
			this.chkShareNotes = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
			this.chkShareSubs = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
			this.btnRemoveAll = new Infragistics.Win.Misc.UltraButton();
			this.contactsPicker = new Solnotec.ContactsMultiPicker();
			this.ultraGroupBox1 = new Infragistics.Win.Misc.UltraGroupBox();
			this.btnChoose = new Infragistics.Win.Misc.UltraDropDownButton();
			this.pccChoose = new Infragistics.Win.Misc.UltraPopupControlContainer(this.components);
			this.tebAdd = new Solnotec.TeamEditBox();
			this.btnAdd = new Infragistics.Win.Misc.UltraButton();
			this.lblTeam = new Infragistics.Win.Misc.UltraLabel();
			this.btnCancel = new Infragistics.Win.Misc.UltraButton();
			this.btnOK = new Infragistics.Win.Misc.UltraButton();
			this.gridTeam = new Infragistics.Win.UltraWinGrid.UltraGrid();
			this.srcTeam = new Infragistics.Win.UltraWinDataSource.UltraDataSource(this.components);
			this.toolTipManager = new Infragistics.Win.UltraWinToolTip.UltraToolTipManager(this.components);
			((System.ComponentModel.ISupportInitialize)(this.grpEditor)).BeginInit();
			this.grpEditor.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).BeginInit();
			this.ultraGroupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridTeam)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.srcTeam)).BeginInit();
			this.SuspendLayout();
			// 
			// grpEditor
			// 
			appearance2.BackColor = System.Drawing.SystemColors.Control;
			this.grpEditor.Appearance = appearance2;
			this.grpEditor.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.RectangularSolid;
			this.grpEditor.Controls.Add(this.chkWatch);
			this.grpEditor.Controls.Add(this.chkShareNotes);
			this.grpEditor.Controls.Add(this.chkShareSubs);
			this.grpEditor.Controls.Add(this.btnRemoveAll);
			this.grpEditor.Controls.Add(this.contactsPicker);
			this.grpEditor.Controls.Add(this.ultraGroupBox1);
			this.grpEditor.Controls.Add(this.lblTeam);
			this.grpEditor.Controls.Add(this.btnCancel);
			this.grpEditor.Controls.Add(this.btnOK);
			this.grpEditor.Controls.Add(this.gridTeam);
			this.grpEditor.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grpEditor.Location = new System.Drawing.Point(0, 0);
			this.grpEditor.Name = "grpEditor";
			this.grpEditor.Size = new System.Drawing.Size(288, 360);
			this.grpEditor.TabIndex = 0;
			// 
			// chkWatch
			// 
			this.chkWatch.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			appearance1.Image = ((object)(resources.GetObject("appearance2.Image")));
			this.chkWatch.Appearance = appearance1;
			appearance3.FontData.BoldAsString = "True";
			this.chkWatch.CheckedAppearance = appearance3;
			this.chkWatch.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.chkWatch.Location = new System.Drawing.Point(16, 300);
			this.chkWatch.Name = "chkWatch";
			this.chkWatch.Size = new System.Drawing.Size(264, 20);
			this.chkWatch.TabIndex = 14;
			this.chkWatch.Text = "Watch this activity";
			ultraToolTipInfo3.ToolTipText = "Any changes to this activity by anyone on the team will be flagged in the watches " +
				"button on the dashboard";
			ultraToolTipInfo3.ToolTipTitle = "Set a \"watch\" on this activity";
			this.toolTipManager.SetUltraToolTip(this.chkWatch, ultraToolTipInfo3);
			// 
			// chkShareNotes
			// 
			this.chkShareNotes.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			appearance4.Image = ((object)(resources.GetObject("appearance4.Image")));
			this.chkShareNotes.Appearance = appearance4;
			appearance5.FontData.BoldAsString = "True";
			this.chkShareNotes.CheckedAppearance = appearance5;
			this.chkShareNotes.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.chkShareNotes.Location = new System.Drawing.Point(16, 282);
			this.chkShareNotes.Name = "chkShareNotes";
			this.chkShareNotes.Size = new System.Drawing.Size(264, 20);
			this.chkShareNotes.TabIndex = 13;
			this.chkShareNotes.Text = "Make linked private notes public";
			ultraToolTipInfo2.ToolTipText = "Any notes marked as private will be marked as sharable";
			ultraToolTipInfo2.ToolTipTitle = "Allow the team to see all my notes on this activity";
			this.toolTipManager.SetUltraToolTip(this.chkShareNotes, ultraToolTipInfo2);
			// 
			// chkShareSubs
			// 
			this.chkShareSubs.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			appearance6.Image = ((object)(resources.GetObject("appearance6.Image")));
			this.chkShareSubs.Appearance = appearance6;
			appearance7.FontData.BoldAsString = "True";
			this.chkShareSubs.CheckedAppearance = appearance7;
			this.chkShareSubs.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.chkShareSubs.Location = new System.Drawing.Point(16, 264);
			this.chkShareSubs.Name = "chkShareSubs";
			this.chkShareSubs.Size = new System.Drawing.Size(264, 20);
			this.chkShareSubs.TabIndex = 12;
			this.chkShareSubs.Text = "Add team to all sub-activities";
			ultraToolTipInfo1.ToolTipText = "The team members on this activity will be added to the teams on all sub-activitie" +
				"s (but no team members will be removed)";
			ultraToolTipInfo1.ToolTipTitle = "Share all sub-activities with this team";
			this.toolTipManager.SetUltraToolTip(this.chkShareSubs, ultraToolTipInfo1);
			// 
			// btnRemoveAll
			// 
			this.btnRemoveAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			appearance8.ImageHAlign = Infragistics.Win.HAlign.Right;
			this.btnRemoveAll.Appearance = appearance8;
			this.btnRemoveAll.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Office2003;
			this.btnRemoveAll.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnRemoveAll.Location = new System.Drawing.Point(16, 328);
			this.btnRemoveAll.Name = "btnRemoveAll";
			this.btnRemoveAll.Size = new System.Drawing.Size(80, 24);
			this.btnRemoveAll.TabIndex = 11;
			this.btnRemoveAll.Text = "Remove All";
			this.btnRemoveAll.Click += new System.EventHandler(this.btnRemoveAll_Click);
			// 
			// contactsPicker
			// 
			this.contactsPicker.AutoScroll = true;
			this.contactsPicker.BackColor = System.Drawing.Color.White;
			this.contactsPicker.CheckedContacts = new Solnotec.Controller.InheritedContact[0];
			this.contactsPicker.Location = new System.Drawing.Point(-1000, -1000);
			this.contactsPicker.Name = "contactsPicker";
			this.contactsPicker.Size = new System.Drawing.Size(232, 240);
			this.contactsPicker.TabIndex = 10;
			this.contactsPicker.UncheckedContacts = new Solnotec.Controller.InheritedContact[0];
			this.contactsPicker.Visible = false;
			this.contactsPicker.Finished += new System.EventHandler(this.contactsPicker_Finished);
			this.contactsPicker.OKClicked += new System.EventHandler(this.contactsPicker_OKClicked);
			// 
			// ultraGroupBox1
			// 
			this.ultraGroupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			appearance9.BorderColor = System.Drawing.Color.FromArgb(((System.Byte)(128)), ((System.Byte)(128)), ((System.Byte)(255)));
			this.ultraGroupBox1.ContentAreaAppearance = appearance9;
			this.ultraGroupBox1.Controls.Add(this.btnChoose);
			this.ultraGroupBox1.Controls.Add(this.tebAdd);
			this.ultraGroupBox1.Controls.Add(this.btnAdd);
			this.ultraGroupBox1.Location = new System.Drawing.Point(10, 176);
			this.ultraGroupBox1.Name = "ultraGroupBox1";
			this.ultraGroupBox1.Size = new System.Drawing.Size(268, 78);
			this.ultraGroupBox1.TabIndex = 9;
			this.ultraGroupBox1.Text = "Add to team:";
			// 
			// btnChoose
			// 
			this.btnChoose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnChoose.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Office2003;
			this.btnChoose.Location = new System.Drawing.Point(188, 45);
			this.btnChoose.Name = "btnChoose";
			this.btnChoose.PopupItemKey = "contactsPicker";
			this.btnChoose.PopupItemProvider = this.pccChoose;
			this.btnChoose.RightAlignPopup = Infragistics.Win.DefaultableBoolean.True;
			this.btnChoose.ShowFocusRect = false;
			this.btnChoose.ShowOutline = false;
			this.btnChoose.Size = new System.Drawing.Size(72, 24);
			this.btnChoose.Style = Infragistics.Win.Misc.SplitButtonDisplayStyle.DropDownButtonOnly;
			this.btnChoose.TabIndex = 6;
			this.btnChoose.Text = "Choose...";
			ultraToolTipInfo4.ToolTipText = "Pick people from your contacts (instead of typing them)";
			this.toolTipManager.SetUltraToolTip(this.btnChoose, ultraToolTipInfo4);
			this.btnChoose.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.btnChoose.WrapText = false;
			this.btnChoose.ClosedUp += new System.EventHandler(this.btnChoose_ClosedUp);
			this.btnChoose.DroppingDown += new System.ComponentModel.CancelEventHandler(this.btnChoose_DroppingDown);
			// 
			// pccChoose
			// 
			this.pccChoose.PopupControl = this.contactsPicker;
			// 
			// tebAdd
			// 
			this.tebAdd.AlternateColor = System.Drawing.Color.Blue;
			this.tebAdd.AlternateItalicColor = System.Drawing.Color.FromArgb(((System.Byte)(153)), ((System.Byte)(153)), ((System.Byte)(255)));
			this.tebAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.tebAdd.AutoWordSelection = true;
			this.tebAdd.DetectUrls = false;
			this.tebAdd.Location = new System.Drawing.Point(8, 19);
			this.tebAdd.MarkDistinguished1By = Solnotec.ContactsEditBox.MarkContactBy.None;
			this.tebAdd.MarkReadonlyBy = Solnotec.ContactsEditBox.MarkContactBy.None;
			this.tebAdd.MaxContacts = 2147483647;
			this.tebAdd.Multiline = false;
			this.tebAdd.Name = "tebAdd";
			this.tebAdd.Size = new System.Drawing.Size(174, 49);
			this.tebAdd.TabIndex = 5;
			this.tebAdd.Text = "";
			this.tebAdd.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tebAdd_KeyDown);
			this.tebAdd.ContactListChanged += new Solnotec.ContactsEditBox.ContactListChangedEventHandler(this.tebAdd_ContactListChanged);
			// 
			// btnAdd
			// 
			this.btnAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			appearance10.Image = ((object)(resources.GetObject("appearance10.Image")));
			appearance10.ImageHAlign = Infragistics.Win.HAlign.Right;
			this.btnAdd.Appearance = appearance10;
			this.btnAdd.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Office2003;
			this.btnAdd.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnAdd.Location = new System.Drawing.Point(188, 19);
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Size = new System.Drawing.Size(72, 24);
			this.btnAdd.TabIndex = 4;
			this.btnAdd.Text = "Add";
			this.btnAdd.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			// 
			// lblTeam
			// 
			appearance11.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.lblTeam.Appearance = appearance11;
			this.lblTeam.Location = new System.Drawing.Point(16, 6);
			this.lblTeam.Name = "lblTeam";
			this.lblTeam.Size = new System.Drawing.Size(88, 16);
			this.lblTeam.TabIndex = 8;
			this.lblTeam.Text = "Team:";
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.Location = new System.Drawing.Point(215, 329);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(64, 23);
			this.btnCancel.TabIndex = 7;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOK.Location = new System.Drawing.Point(167, 329);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(40, 23);
			this.btnOK.TabIndex = 6;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// gridTeam
			// 
			this.gridTeam.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.gridTeam.DataSource = this.srcTeam;
			appearance12.BackColor = System.Drawing.Color.White;
			this.gridTeam.DisplayLayout.Appearance = appearance12;
			this.gridTeam.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
			appearance13.TextHAlignAsString = "Center";
			ultraGridColumn3.Header.Appearance = appearance13;
			ultraGridColumn3.Header.Caption = "Owns It?";
			ultraGridColumn3.Header.ToolTipText = "Is this person the owner/assignee?";
			ultraGridColumn3.Header.VisiblePosition = 1;
			ultraGridColumn3.MaxWidth = 70;
			ultraGridColumn3.MinWidth = 70;
			ultraGridColumn3.Width = 70;
			ultraGridColumn1.CellActivation = Infragistics.Win.UltraWinGrid.Activation.Disabled;
			appearance14.ForeColor = System.Drawing.Color.Blue;
			appearance14.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
			ultraGridColumn1.CellAppearance = appearance14;
			ultraGridColumn1.Header.Caption = "Contact Alias";
			ultraGridColumn1.Header.VisiblePosition = 0;
			ultraGridColumn1.Width = 170;
			ultraGridColumn2.Header.VisiblePosition = 2;
			ultraGridColumn2.Hidden = true;
			ultraGridColumn2.Width = 51;
			ultraGridColumn4.ButtonDisplayStyle = Infragistics.Win.UltraWinGrid.ButtonDisplayStyle.Always;
			appearance15.ForeColor = System.Drawing.Color.Transparent;
			appearance15.Image = ((object)(resources.GetObject("appearance15.Image")));
			appearance15.ImageHAlign = Infragistics.Win.HAlign.Center;
			appearance15.ImageVAlign = Infragistics.Win.VAlign.Middle;
			ultraGridColumn4.CellButtonAppearance = appearance15;
			appearance16.TextHAlignAsString = "Center";
			ultraGridColumn4.Header.Appearance = appearance16;
			ultraGridColumn4.Header.Caption = "";
			ultraGridColumn4.Header.VisiblePosition = 3;
			ultraGridColumn4.MaxWidth = 24;
			ultraGridColumn4.MinWidth = 24;
			ultraGridColumn4.Style = Infragistics.Win.UltraWinGrid.ColumnStyle.Button;
			ultraGridColumn4.Width = 24;
			ultraGridBand1.Columns.AddRange(new object[] {
															 ultraGridColumn3,
															 ultraGridColumn1,
															 ultraGridColumn2,
															 ultraGridColumn4});
			this.gridTeam.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
			this.gridTeam.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
			this.gridTeam.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
			appearance17.BackColor = System.Drawing.SystemColors.ActiveBorder;
			appearance17.BackColor2 = System.Drawing.SystemColors.ControlDark;
			appearance17.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			appearance17.BorderColor = System.Drawing.SystemColors.Window;
			this.gridTeam.DisplayLayout.GroupByBox.Appearance = appearance17;
			appearance18.ForeColor = System.Drawing.SystemColors.GrayText;
			this.gridTeam.DisplayLayout.GroupByBox.BandLabelAppearance = appearance18;
			this.gridTeam.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Dotted;
			appearance19.BackColor = System.Drawing.SystemColors.ControlLightLight;
			appearance19.BackColor2 = System.Drawing.SystemColors.Control;
			appearance19.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
			appearance19.ForeColor = System.Drawing.SystemColors.GrayText;
			this.gridTeam.DisplayLayout.GroupByBox.PromptAppearance = appearance19;
			this.gridTeam.DisplayLayout.MaxColScrollRegions = 1;
			this.gridTeam.DisplayLayout.MaxRowScrollRegions = 1;
			appearance20.BackColor = System.Drawing.Color.White;
			appearance20.ForeColor = System.Drawing.Color.Blue;
			this.gridTeam.DisplayLayout.Override.ActiveRowAppearance = appearance20;
			this.gridTeam.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.Yes;
			this.gridTeam.DisplayLayout.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.NotAllowed;
			this.gridTeam.DisplayLayout.Override.AllowColSizing = Infragistics.Win.UltraWinGrid.AllowColSizing.None;
			this.gridTeam.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
			this.gridTeam.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
			this.gridTeam.DisplayLayout.Override.AllowGroupBy = Infragistics.Win.DefaultableBoolean.False;
			this.gridTeam.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.True;
			this.gridTeam.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.None;
			this.gridTeam.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.None;
			appearance21.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
			this.gridTeam.DisplayLayout.Override.CellAppearance = appearance21;
			this.gridTeam.DisplayLayout.Override.CellPadding = 3;
			appearance22.BackColor = System.Drawing.SystemColors.Control;
			appearance22.BackColor2 = System.Drawing.SystemColors.ControlDark;
			appearance22.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
			appearance22.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
			appearance22.BorderColor = System.Drawing.SystemColors.Window;
			this.gridTeam.DisplayLayout.Override.GroupByRowAppearance = appearance22;
			appearance23.TextHAlignAsString = "Left";
			this.gridTeam.DisplayLayout.Override.HeaderAppearance = appearance23;
			this.gridTeam.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
			this.gridTeam.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
			appearance24.BackColor = System.Drawing.Color.White;
			appearance24.BorderAlpha = Infragistics.Win.Alpha.Transparent;
			appearance24.BorderColor = System.Drawing.Color.LightGray;
			appearance24.ForeColor = System.Drawing.Color.Blue;
			appearance24.TextVAlignAsString = "Middle";
			this.gridTeam.DisplayLayout.Override.RowAppearance = appearance24;
			this.gridTeam.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
			this.gridTeam.DisplayLayout.Override.RowSizing = Infragistics.Win.UltraWinGrid.RowSizing.Fixed;
			appearance25.BackColor = System.Drawing.Color.White;
			appearance25.ForeColor = System.Drawing.Color.Blue;
			this.gridTeam.DisplayLayout.Override.SelectedRowAppearance = appearance25;
			this.gridTeam.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
			this.gridTeam.DisplayLayout.Override.SelectTypeGroupByRow = Infragistics.Win.UltraWinGrid.SelectType.None;
			this.gridTeam.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Extended;
			appearance26.BackColor = System.Drawing.SystemColors.ControlLight;
			this.gridTeam.DisplayLayout.Override.TemplateAddRowAppearance = appearance26;
			this.gridTeam.DisplayLayout.RowConnectorStyle = Infragistics.Win.UltraWinGrid.RowConnectorStyle.None;
			this.gridTeam.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToLastItem;
			this.gridTeam.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
			this.gridTeam.DisplayLayout.TabNavigation = Infragistics.Win.UltraWinGrid.TabNavigation.NextRow;
			this.gridTeam.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
			this.gridTeam.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.gridTeam.Location = new System.Drawing.Point(10, 24);
			this.gridTeam.Name = "gridTeam";
			this.gridTeam.Size = new System.Drawing.Size(268, 144);
			this.gridTeam.TabIndex = 1;
			this.gridTeam.UpdateMode = Infragistics.Win.UltraWinGrid.UpdateMode.OnCellChange;
			this.gridTeam.MouseLeaveElement += new Infragistics.Win.UIElementEventHandler(this.gridTeam_MouseLeaveElement);
			this.gridTeam.CellChange += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.gridTeam_CellChange);
			this.gridTeam.MouseEnterElement += new Infragistics.Win.UIElementEventHandler(this.gridTeam_MouseEnterElement);
			this.gridTeam.ClickCellButton += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.gridTeam_ClickCellButton);
			this.gridTeam.KeyDown += new System.Windows.Forms.KeyEventHandler(this.gridTeam_KeyDown);
			// 
			// srcTeam
			// 
			ultraDataColumn1.AllowDBNull = Infragistics.Win.DefaultableBoolean.False;
			ultraDataColumn1.DataType = typeof(bool);
			ultraDataColumn1.ReadOnly = Infragistics.Win.DefaultableBoolean.False;
			ultraDataColumn2.ReadOnly = Infragistics.Win.DefaultableBoolean.True;
			ultraDataColumn3.AllowDBNull = Infragistics.Win.DefaultableBoolean.False;
			ultraDataColumn3.DataType = typeof(bool);
			ultraDataColumn3.DefaultValue = ((object)(false));
			this.srcTeam.Band.Columns.AddRange(new object[] {
																ultraDataColumn1,
																ultraDataColumn2,
																ultraDataColumn3});
			this.srcTeam.Rows.AddRange(new object[] {
														new Infragistics.Win.UltraWinDataSource.UltraDataRow(new object[] {
																															  "IsOwner",
																															  false,
																															  "Alias",
																															  "Pat (Requestor)"}),
														new Infragistics.Win.UltraWinDataSource.UltraDataRow(new object[] {
																															  "IsOwner",
																															  true,
																															  "Alias",
																															  "Chris"}),
														new Infragistics.Win.UltraWinDataSource.UltraDataRow(new object[] {
																															  "IsOwner",
																															  false,
																															  "Alias",
																															  "Robin"})});
			// 
			// toolTipManager
			// 
			this.toolTipManager.ContainingControl = this;
			// 
			// TeamEditor
			// 
			this.Controls.Add(this.grpEditor);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name = "TeamEditor";
			this.Size = new System.Drawing.Size(288, 360);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TeamEditor_KeyDown);
			((System.ComponentModel.ISupportInitialize)(this.grpEditor)).EndInit();
			this.grpEditor.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).EndInit();
			this.ultraGroupBox1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.gridTeam)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.srcTeam)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Called to finalize the setup of the TeamEditor, after one of the Init methods (above) is called
		/// </summary>
		private void InternalInit()
		{
			// InitAdd runs after SetTeam so the add box's exclusion list is built from the team
			// just loaded.
			InitAdd(null);
			SetExtraActions();
			// The grid's InitializeRow is hooked here, after SetTeam has run. Rows added before
			// this point are styled directly by AddRow.
			this.gridTeam.InitializeRow +=new InitializeRowEventHandler(gridTeam_InitializeRow);
			// The text shown is filled in per cell by gridTeam_MouseEnterElement.
			this.toolTipManager.SetUltraToolTip(gridTeam, toolTipInfo);
			// Set last, so ShareSubs and ShareNotes never report values from before
			// SetExtraActions reset the check boxes.
			initialized = true;
		}
		
		/// <summary>
		/// Used to reset the "Add" (UltraTeb) field, adding some contacts, etc.
		/// </summary>
		private void InitAdd(IEnumerable contacts)
		{
			// The box is cleared first, so the given contacts replace its contents rather than add
			// to them.
			tebAdd.Reset();
			if (contacts != null)
				tebAdd.Contacts = contacts;
			// The team is refreshed as the exclusion list, so people already on the team cannot be
			// typed in again.
			tebAdd.ExcludedContacts = GetTeamMembers(true);
			// Recomputed here because Reset and the new contacts change what the box resolves to.
			btnAdd.Enabled = this.HasContactsToAdd;
			// Focus goes back to the grid after each add or picker close.
			this.gridTeam.Focus();
		}

		/// <summary>
		/// Sets up the team grid with the team members specified
		/// </summary>
		private void SetTeam(InheritedContact[] contributors, InheritedContact[] observers)
		{
			// Row synchronization is suspended while the data source is rebuilt and resumed at the
			// end.
			this.gridTeam.SuspendRowSynchronization();
			// Clearing drops any earlier team, including the sample rows set in
			// InitializeComponent.
			this.srcTeam.Rows.Clear();
			// The requestor row always comes first, in the contributor or observer role depending
			// on the given lists. The loops below skip the requestor so that it appears only once.
			bool requestorIsContributor = Util.ArrayContains(contributors, requestor);
			AddRow(requestor, requestorIsContributor ? Roles.Contributor : Roles.Observer);
			// The caller's arrays are sorted in place, which reorders them for the caller as well.
			Array.Sort(contributors);
			foreach (Controller.InheritedContact contributor in contributors)
			{
				if (contributor != requestor)
					AddRow(contributor, Roles.Contributor);
			}
			Array.Sort(observers);
			foreach (Controller.InheritedContact observer in observers)
			{
				if (observer != requestor)
					AddRow(observer, Roles.Observer);
			}
			this.gridTeam.ResumeRowSynchronization();
		}

		/// <summary>
		/// Sets this.requestor based upon this.referenceActivity
		/// </summary>
		private void SetRequestor()
		{
			// Read again on each Init, so the requestor and the Remove All text follow the current
			// activity.
			requestor = referenceActivity.GetRequestor();
			// The Remove All button's text reflects what it will do: the requestor unshares or
			// clears the team, and anyone else leaves it.
			if (requestor == App.Identity.Contact)
			{
				if (referenceActivity.IsShared())
					btnRemoveAll.Text = "Unshare";
				else
					btnRemoveAll.Text = "Remove All";
			}
			else
				btnRemoveAll.Text = "Remove Me";
		}

		/// <summary>
		/// Adds the contacts in the collection to the current team
		/// </summary>
		private void AddToTeam(IEnumerable observers)
		{
			// Contacts added here always join as observers. A contact whose object is already
			// tagged on a row is skipped, so repeated adds do not create duplicate rows.
			foreach (IContact observer in observers)
			{
				InheritedContact observerContact = observer as InheritedContact;
				//if observerContact is in the team, don't need to add them
				if (ContactToDataRow(observerContact) == null)
					AddRow(observerContact, Roles.Observer);
			}
		}
		
		/// <summary>
		/// Sets up the "extra" actions (check box options) under the grid
		/// </summary>
		private void SetExtraActions()
		{
			// Both sharing options start unchecked each time the panel is initialised. Sharing
			// notes is offered only on the user's own activity when it has linked private notes.
			chkShareSubs.Enabled = referenceActivity.HasSubActivities;
			chkShareSubs.Checked = false;
			// Tooltip text and check state are left to the designer. Only Enabled depends on the
			// activity here.
			chkShareNotes.Enabled = referenceActivity.Mine && referenceActivity.HasLinkedPrivateNotes;
			chkShareNotes.Checked = false;
			// Unlike the two sharing options, the watch box starts from the activity's current
			// state.
			chkWatch.Checked = referenceActivity.IsWatched;
		}
		
		/// <summary>
		/// Adds a row with the contact given, and the role.  Does not check for duplicates.
		/// </summary>
		private UltraDataRow AddRow(InheritedContact contact, Roles role)
		{
			// Roles other than Contributor all give false in the IsOwner column.
			bool isContributor = role == Roles.Contributor;
			bool isRequestor = contact == requestor;
			// The "(Requestor)" suffix only affects what is shown. Identity always comes from the
			// row tag, never from the alias text.
			string name = isRequestor ? contact.Alias + " (Requestor)" : contact.Alias;
			// Cells are placed by column key, so the order of the band's columns does not matter.
			// With the band IsOwner, Alias, IsRequestor, a non-requestor observer gives [false,
			// alias, false].
			object[] newRow = new object[srcTeam.Band.Columns.Count];
			int i = 0;
			foreach (UltraDataColumn column in srcTeam.Band.Columns)
			{
				switch (column.Key)
				{
					case "IsOwner":
						newRow[i] = isContributor;
						break;
					case "IsRequestor":
						newRow[i] = isRequestor;
						break;
					case "Alias":
						newRow[i] = name;
						break;
				}
				i += 1;
			}
			UltraDataRow dataRow = srcTeam.Rows.Add(newRow);
			// The tag is the only link from a row back to its contact. Every lookup in this class
			// matches on this exact object, not on an equivalent one.
			dataRow.Tag = contact;

			// The new row is styled directly because gridTeam_InitializeRow is only hooked once
			// InternalInit runs.
			UltraGridRow row = ContactToGridRow(contact);
			InitializeRow(row);
			return dataRow;
		}

		/// <summary>
		/// Returns the data row corresponding to that contact, null if none found -- must equal, i.e., it looks for same object, not equivalent object
		/// </summary>
		private UltraDataRow ContactToDataRow(InheritedContact contact)
		{
			if (!Util.IsRowThere(contact))
				return null;
			else
			{
				// A linear search that returns the first row tagged with this exact object.
				foreach (UltraDataRow dataRow in srcTeam.Rows)
				{
					if (dataRow.Tag == contact)
						return dataRow;
				}
				return null;
			}
		}

		/// <summary>
		/// Returns the contact corresponding to that data row, null if none
		/// </summary>
		private InheritedContact DataRowToContact(UltraDataRow dataRow)
		{
			return dataRow.Tag as InheritedContact;
		}

		/// <summary>
		/// Returns the grid row corresponding to that contact, null if none found -- must equal, i.e., it looks for same object, not equivalent object
		/// </summary>
		private UltraGridRow ContactToGridRow(InheritedContact contact)
		{
			if (!Util.IsRowThere(contact))
				return null;
			else
			{
				foreach (UltraGridRow row in this.gridTeam.Rows)
				{
					// Deleted rows are skipped so that a removed contact is not reported as still
					// on the team.
					if (!row.IsDeleted && GridRowToContact(row) == contact)
						return row;
				}
				return null;
			}
		}

		/// <summary>
		/// Returns the contact corresponding to that grid row, null if none
		/// </summary>
		private InheritedContact GridRowToContact(UltraGridRow gridRow)
		{
			// The grid row's ListObject is the data row that backs it, and its Tag carries the
			// contact.
			UltraDataRow dataRow = (gridRow.ListObject as UltraDataRow);
			return DataRowToContact(dataRow);
		}

		/// <summary>
		/// Keeps Add enabled only while the box currently resolves to a contact.
		/// </summary>
		private void tebAdd_ContactListChanged(object sender, System.EventArgs args)
		{
			btnAdd.Enabled = this.HasContactsToAdd;
		}

		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			ProcessAddTeb();
		}

		private void tebAdd_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				case Keys.Enter:
					ProcessAddTeb();
					break;
			}
		}

		private void ProcessAddTeb()
		{
			// Adds what the box resolves to as observers, then InitAdd clears the box and adds the
			// new members to the exclusion list.
			AddToTeam(tebAdd.GetContacts(false, true));
			InitAdd(null);
		}

		private void gridTeam_ClickCellButton(object sender, Infragistics.Win.UltraWinGrid.CellEventArgs e)
		{
			// The requestor row has no working remove action. Removing yourself asks first and
			// then commits at once through ClickOK(false), so contacts still typed in the add box
			// are not added.
			if (e.Cell.Column.Key == "Remove" && !((bool) e.Cell.Row.Cells["IsRequestor"].Value))
			{
				if (GridRowToContact(e.Cell.Row) == App.Identity.Contact)
				{
					DialogResult result = Solnotec.Settings.AskUser(this,
						"TeamEditorRemoveMeConfirmation", 
						"This will remove you from the team. Continue?",
						"Remove Yourself From Team",
						MessageBoxButtons.OKCancel,
						MessageBoxIcon.Warning,
						MessageBoxDefaultButton.Button1);
					if (result == DialogResult.OK)
					{
						// The row is removed before OKClicked fires, so the host reads a team
						// without the current user.
						RemoveContact(App.Identity.Contact);
						this.ClickOK(false);
					}
				}
				else
				{
					// Passing false deletes the row without the grid's own confirmation prompt.
					// The exclusion list is then rebuilt so the removed person can be added again.
					e.Cell.Row.Delete(false);
					tebAdd.ExcludedContacts = GetTeamMembers(true);
				}
			}
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			this.ClickOK(true);
		}

		private void ClickOK(bool allowAddingFromTeb)
		{
			// OK first adds any contacts still pending in the add box, so typed names are not lost
			// when confirming.
			if (allowAddingFromTeb)
				ProcessAddTeb();
			// Nothing is raised when no handler is attached.
			if (this.OKClicked != null)
				OKClicked(this, System.EventArgs.Empty);
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			if (this.CancelClicked != null)
				CancelClicked(this, System.EventArgs.Empty);
		}

		private void btnRemoveAll_Click(object sender, System.EventArgs e)
		{
			// The requestor clears everyone except themselves. Anyone else removes only
			// themselves. Both cases then commit right away without adding typed contacts.
			if (requestor == App.Identity.Contact)
				RemoveAll();
			else
				RemoveContact(App.Identity.Contact);
			this.ClickOK(false);
		}

		/// <summary>
		/// Only the requestor row survives. For example, with rows requestor, A and B, only the
		/// requestor row is left.
		/// </summary>
		private void RemoveAll()
		{
			// Synchronization is suspended so the grid is not refreshed after each single
			// RemoveAt.
			gridTeam.SuspendRowSynchronization();
			// The loop runs backwards so that RemoveAt does not shift indexes that are still to be
			// visited. For example, with 3 rows it checks 2, then 1, then 0.
			for (int i = srcTeam.Rows.Count - 1; i >= 0; i--)
			{
				UltraDataRow row = srcTeam.Rows[i];
				if (!((bool) row["IsRequestor"]))
					srcTeam.Rows.RemoveAt(i);
			}
			gridTeam.ResumeRowSynchronization();
			// The exclusion list is rebuilt so removed people can be added again.
			tebAdd.ExcludedContacts = GetTeamMembers(true);
		}

		/// <summary>
		/// Does nothing when the contact has no row, for example when the current user was not on
		/// the team.
		/// </summary>
		private void RemoveContact(Controller.InheritedContact contact)
		{
			UltraDataRow dataRow = this.ContactToDataRow(contact);
			if (dataRow != null)
			{
				srcTeam.Rows.Remove(dataRow, true);
				tebAdd.ExcludedContacts = GetTeamMembers(true);
			}
		}

		private void gridTeam_InitializeRow(object sender, Infragistics.Win.UltraWinGrid.InitializeRowEventArgs e)
		{
			// Rows whose grid Tag is null are not styled by this handler.
			if (e.Row.Tag != null)
				InitializeRow(e.Row);
		}

		/// <summary>
		/// Styles one grid row: it hides the Remove button on the requestor row, then sets the
		/// alias font from the role.
		/// </summary>
		private void InitializeRow(UltraGridRow row)
		{
			if ((bool) row.Cells["IsRequestor"].Value)
			{
				// The button is only made invisible here. The real guard against removing the
				// requestor is the IsRequestor check in gridTeam_ClickCellButton.
				row.Cells["Remove"].ButtonAppearance.ThemedElementAlpha = Infragistics.Win.Alpha.Transparent;
				row.Cells["Remove"].ButtonAppearance.BorderAlpha = Infragistics.Win.Alpha.Transparent;
				row.Cells["Remove"].ButtonAppearance.ForegroundAlpha = Infragistics.Win.Alpha.Transparent;
				row.Cells["Remove"].ButtonAppearance.BackColorAlpha = Infragistics.Win.Alpha.Transparent;
				row.Cells["Remove"].ButtonAppearance.ImageAlpha = Infragistics.Win.Alpha.Transparent;
			}
			SetAliasAppearance(row);
		}

		private void gridTeam_CellChange(object sender, Infragistics.Win.UltraWinGrid.CellEventArgs e)
		{
			// Only the IsOwner column triggers a commit and restyle. Other cells are disabled or
			// read-only.
			if (e.Cell.Column.Key == "IsOwner")
			{
				// With UpdateMode OnCellChange, committing the row immediately makes
				// GetTeamMembersByRole see the new IsOwner value.
				e.Cell.Row.Update();
				this.SetAliasAppearance(e.Cell.Row);
			}
		}

		private void SetAliasAppearance(UltraGridRow row)
		{
			// Read from the grid cell, so the style follows the just-changed value even before it
			// is committed.
			bool isContributor = (bool) row.Cells["IsOwner"].Value;
			// Contributors are shown in italic and observers in bold.
			row.Cells["Alias"].Appearance.FontData.Italic = isContributor ? DefaultableBoolean.True : DefaultableBoolean.False;
			row.Cells["Alias"].Appearance.FontData.Bold = isContributor ? DefaultableBoolean.False : DefaultableBoolean.True;
		}

		/// <summary>
		/// Fills the picker just before it opens: contacts not already on the team can be chosen,
		/// and those already in the add box start checked.
		/// </summary>
		private void btnChoose_DroppingDown(object sender, CancelEventArgs e)
		{
			InheritedContact[] excluders = GetTeamMembers(true);
			// The array is sized as the contact count minus the team size. This assumes every team
			// member is among the contacts rows. For example, 10 contacts and 3 members gives 7
			// slots.
			InheritedContact[] includers = new InheritedContact[App.Controller.Contacts.Rows.Count - excluders.Length];
			int i = 0;
			// Fills includers in the order of the controller's contact rows, skipping anyone
			// already on the team by reference.
			foreach (InheritedContact includer in App.Controller.Contacts.Rows)
			{
				if (!Util.ArrayContains(excluders, includer))
					includers[i++] = includer;
			}

			// The add box's entries are filtered to InheritedContact because the picker takes a
			// typed array.
			IEnumerable tebContacts = tebAdd.GetContacts(false, true);
			ArrayList tebLocalContacts = new ArrayList();
			foreach (object o in tebContacts)
			{
				if (o is InheritedContact)
					tebLocalContacts.Add(o);
			}

			// Only entries in the add box that resolve to InheritedContact are pre-checked in the
			// picker.
			this.contactsPicker.Init(includers, tebLocalContacts.ToArray(typeof(InheritedContact)) as InheritedContact[], Solnotec.ContactsMultiPicker.ContactsInitModes.ContactsToInclude, false);
		}

		private void btnChoose_ClosedUp(object sender, System.EventArgs e)
		{
			// When the picker closes, its checked contacts replace whatever was in the add box.
			InitAdd(contactsPicker.CheckedContacts);
		}

		/// <summary>
		/// Closing the dropdown here ends the picker session, and btnChoose_ClosedUp then copies
		/// its checked contacts into the add box.
		/// </summary>
		private void contactsPicker_Finished(object sender, System.EventArgs e)
		{
			btnChoose.CloseUp();
			this.gridTeam.Focus();
		}

		/// <summary>
		/// Adds whatever the add box currently resolves to as observers.
		/// </summary>
		private void contactsPicker_OKClicked(object sender, System.EventArgs e)
		{
			ProcessAddTeb();
		}

		/// <summary>
		/// Enter on the control confirms like OK, so contacts still typed in the add box are added
		/// first.
		/// </summary>
		private void TeamEditor_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				case Keys.Enter:
					this.ClickOK(true);
					break;
			}
		}

		/// <summary>
		/// Same as the control-level Enter: it confirms and adds pending contacts.
		/// </summary>
		private void gridTeam_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				case Keys.Enter:
					this.ClickOK(true);
					break;
			}
		}

		private void gridTeam_MouseEnterElement(object sender, Infragistics.Win.UIElementEventArgs e)
		{
			// The pointer may be over a child element such as text, so the enclosing cell element
			// is looked up.
			CellUIElement cellElement = e.Element.GetAncestor(typeof(Infragistics.Win.UltraWinGrid.CellUIElement)) as CellUIElement;
			if (cellElement == null)
				return;
			else if (cellElement.Cell.Column.Key != "Alias")
				return;
			InheritedContact contact = GridRowToContact(cellElement.Row);
			// Returns without setting any text when the row's contact does not pass
			// Util.IsRowThere.
			if (!Util.IsRowThere(contact))
				return;
			// The visible tooltip is hidden before its text changes. The new text joins full name,
			// display name in parentheses and email in angle brackets, with two spaces between
			// them.
			toolTipManager.HideToolTip();
			this.toolTipInfo.ToolTipText = string.Format("{0}  ({1})  <{2}>", contact.FullName, contact.DisplayAs, contact.Email);
		}

		private void gridTeam_MouseLeaveElement(object sender, Infragistics.Win.UIElementEventArgs e)
		{
			// The text is cleared so that cells other than Alias show no stale contact tooltip.
			this.toolTipInfo.ToolTipText = "";
			// Hiding here stops the previous contact's details from lingering after the pointer
			// moves away.
			toolTipManager.HideToolTip();
		}
		
		private bool HasContactsToAdd
		{
			// Add is enabled only while the edit box resolves to at least one contact.
			get {return tebAdd.Contact != null;}
		}
	}
}
