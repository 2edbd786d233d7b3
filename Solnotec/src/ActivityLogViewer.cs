/*
 * Queries the application log for changes to activities within a date window and shows them as a
 * tree grouped either by day or by contact, with an activity node under each group and a node for
 * each field change or received version beneath it. Init stores the filter settings and fills the
 * option controls, and only then subscribes the change handlers, so filling the controls does not
 * start a reload. Init does not load anything itself; LoadTree, through LoadLogs, rebuilds the
 * tree and raises DataLoaded. Each option handler updates the shared filter fields and calls
 * LoadTree again. Clicks on tree nodes are turned into ActivityBaseClicked or ContactClicked
 * events, and View in List passes the collected activity bases to the activities list.
 */
namespace Solnotec
{
	using System;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Data;

	/// <summary>
	/// A log viewer control that also serves as an image list provider, through the ImageList
	/// property.
	/// </summary>
	public class ActivityLogViewer : System.Windows.Forms.UserControl, Infragistics.Win.IImageListProvider
	{
		/// <summary>
		/// One minute expressed as a fraction of a day, the unit used when two timestamps are
		/// subtracted in SQL.
		/// </summary>
		private const double oneMinute = 1.0/(60*24);
		private const int minChangeTimeAfterCreation = 1;
		private System.DateTime startDate;
		private System.DateTime endDate;
		/// <summary>
		/// The contacts whose changes are shown when includeContacts is true, or hidden when it is
		/// false. A null or empty array adds no contact filter.
		/// </summary>
		private Controller.InheritedContact[] changesBy;
		private bool includeContacts;
		private bool includeReceivedNotices;
		private bool includeFYIActivities;
		private bool groupByDay;
		private Infragistics.Win.Appearance dayAppearance;
		private Infragistics.Win.Appearance contactAppearance;
		private Infragistics.Win.AppearancesCollection activityAppearances;
		private Infragistics.Win.Appearance changeActivityAppearance;
		private Infragistics.Win.Appearance addActivityAppearance;
		/// <summary>
		/// Maps each activity base id to its activity base for every activity node built by the
		/// last LoadLogs run. btnViewInList_Click reads it.
		/// </summary>
		private Hashtable activityBases;
		/// <summary>
		/// NULLID shows all activities. Any other value limits the query to that activity base and
		/// removes the activity level from the tree.
		/// </summary>
		private int restrictToActivityBaseId = Controller.NULLID;
		private ImageList imageList;
		private string changesByIds = "";
		/// <summary>
		/// Returns the ImageList created in the constructor. Nothing in this control adds images to
		/// it.
		/// </summary>
		public ImageList ImageList {
			get { return imageList; }
		}
		// events
		#region Events
		internal delegate void ActivityBaseClickedEventHandler(object sender, ActivityBaseClickedEventArgs args);
		internal delegate void ContactClickedEventHandler(object sender, ContactClickedEventArgs args);
		internal class ActivityBaseClickedEventArgs : System.EventArgs {
			private Controller.InheritedActivityBase activityBase;
			internal ActivityBaseClickedEventArgs(Controller.InheritedActivityBase activityBase) {
				this.activityBase = activityBase;
			}
			internal Controller.InheritedActivityBase ActivityBase { get { return activityBase; } }
		}
		internal class ContactClickedEventArgs : System.EventArgs {
			private Controller.InheritedContact contact;
			internal ContactClickedEventArgs(Controller.InheritedContact contact) {
				this.contact = contact;
			}
			internal Controller.InheritedContact Contact { get { return contact; } }
		}
		internal event ActivityBaseClickedEventHandler ActivityBaseClicked;
		internal event ContactClickedEventHandler ContactClicked;
		/// <summary>
		/// Raised by LoadTree after every rebuild, including one where the date range was invalid
		/// and the tree was left empty.
		/// </summary>
		internal event EventHandler DataLoaded;
		#endregion
		#region UI specific vars
		private Infragistics.Win.UltraWinTree.UltraTree logTree;
		private Infragistics.Win.Misc.UltraLabel ultraLabel1;
		private Infragistics.Win.Misc.UltraExpandableGroupBox optionsGroupBox;
		private Infragistics.Win.Misc.UltraExpandableGroupBoxPanel ultraExpandableGroupBoxPanel1;
		private Infragistics.Win.Misc.UltraButton btnOK;
		private Infragistics.Win.Misc.UltraButton btnRefresh;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkIncludeFYIs;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkIncludeReceived;
		private Infragistics.Win.Misc.UltraButton btnViewInList;
		private Infragistics.Win.UltraWinEditors.UltraComboEditor cmbWhen;
		private Infragistics.Win.Misc.UltraLabel ultraLabel2;
		private Infragistics.Win.Misc.UltraPopupControlContainer contactsContainer;
		private Infragistics.Win.Misc.UltraDropDownButton btnContacts;
		private ContactsMultiPicker contactsPicker;
		private Infragistics.Win.Misc.UltraLabel ultraLabel3;
		private Infragistics.Win.UltraWinEditors.UltraComboEditor cmbGroupBy;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// The status appearances and the day and contact appearances are built here, before Init
		/// or LoadLogs can need them.
		/// </summary>
		public ActivityLogViewer() : base()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			imageList = new ImageList();

			activityAppearances = new Infragistics.Win.AppearancesCollection(this);

			foreach (Controller.Statuses s in Enum.GetValues(typeof(Controller.Statuses))) {
				string statusStr = Enum.GetName(typeof(Controller.Statuses), s);
				// Appearance keys are "status" plus the numeric status, such as "status2".
				// LoadLogs looks them up using activity.Status in the same form.
				Infragistics.Win.Appearance appear = activityAppearances.Add("status" + (int) s);
				appear.FontData.Underline = Infragistics.Win.DefaultableBoolean.True;
				appear.ForeColor = System.Drawing.Color.RoyalBlue;
				appear.Cursor = System.Windows.Forms.Cursors.Hand;
				// Each status icon is found by the lowercased enum name of the status, so a new
				// status value needs a matching bitmap resource.
				appear.Image = Images.GetBitmap(String.Format("ActivitiesList.status_16x16_{0}.bmp", statusStr.ToLower()));
			}
			dayAppearance = new Infragistics.Win.Appearance();
			dayAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
			dayAppearance.ForeColor = System.Drawing.Color.Peru;
			contactAppearance = new Infragistics.Win.Appearance();
			contactAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
			contactAppearance.FontData.Underline = Infragistics.Win.DefaultableBoolean.True;
			contactAppearance.Cursor = System.Windows.Forms.Cursors.Hand;
			contactAppearance.ForeColor = System.Drawing.Color.RoyalBlue;

			// The appearance for field-change nodes is left at its defaults. Only received or
			// created versions get a colour, dark green.
			changeActivityAppearance = new Infragistics.Win.Appearance();
			addActivityAppearance = new Infragistics.Win.Appearance();
			addActivityAppearance.ForeColor = Color.DarkGreen;
		}

		/// <summary>
		/// Must be called before LoadTree, because it sets the date window, the contact filter and
		/// the grouping that LoadLogs reads. The handlers are attached at the end, so setting the
		/// combos and checkboxes here raises no reloads. Each call attaches them again.
		/// </summary>
		internal void Init(
			int restrictToActivityBaseId, 
			int numPastDays, 
			Controller.InheritedContact[] changesBy, 
			bool includeContacts,
			bool includeReceivedNotices,
			bool includeFYIActivities,
			bool groupByDay)
		{
			optionsGroupBox.Expanded = false;
			this.restrictToActivityBaseId = restrictToActivityBaseId;
			// Selection is turned off for every level first. Only the override below turns it back
			// on.
			logTree.Override.SelectionType = Infragistics.Win.UltraWinTree.SelectType.None;
			if (restrictToActivityBaseId == Controller.NULLID) {
				// Only level 1 is selectable, and only in the unrestricted view, where level 1
				// holds the activity nodes.
				logTree.NodeLevelOverrides[1].SelectionType = Infragistics.Win.UltraWinTree.SelectType.Single;
			}
			else {
				// In the restricted view no activity nodes are built, so activityBases stays empty
				// and View in List would have nothing to show.
				btnViewInList.Enabled = false;
			}
			this.activityBases = new Hashtable();
			this.cmbWhen.Value = numPastDays;
			// This is the same date window that cmbWhen_ValueChanged sets. The end date is fixed
			// to today when Init runs.
			this.startDate = Date.Today.AddDays(-numPastDays);
			this.endDate = Date.Today;

			// SetChangesBy also refreshes the text of the contacts button, so it needs
			// App.Controller.Contacts to be loaded.
			this.SetChangesBy(changesBy, includeContacts);
						
			this.includeReceivedNotices = includeReceivedNotices;
			this.chkIncludeReceived.Checked = this.includeReceivedNotices;
			this.includeFYIActivities = includeFYIActivities;
			this.chkIncludeFYIs.Checked = this.includeFYIActivities;
			this.groupByDay = groupByDay;
			this.cmbGroupBy.Value = (this.groupByDay) ? "Day" : "Contact";
			// event handlers
			this.cmbWhen.ValueChanged += new EventHandler(this.cmbWhen_ValueChanged);
			this.chkIncludeReceived.CheckedChanged += new EventHandler(this.chkIncludeReceived_CheckedChanged);
			this.chkIncludeFYIs.CheckedChanged += new EventHandler(this.chkIncludeFYIs_CheckedChanged);
			this.logTree.Click += new EventHandler(this.logTree_Click);
			this.logTree.BeforeActivate += new Infragistics.Win.UltraWinTree.BeforeNodeChangedEventHandler(logTree_BeforeActivate);
			this.btnViewInList.Click += new EventHandler(this.btnViewInList_Click);
			this.btnOK.Click += new EventHandler(this.btnOK_Click);
			this.btnRefresh.Click += new EventHandler(this.btnRefresh_Click);
			this.contactsContainer.Opening += new System.ComponentModel.CancelEventHandler(this.contactsContainer_Opening);
			this.cmbGroupBy.ValueChanged += new System.EventHandler(this.cmbGroupBy_ValueChanged);
			this.contactsPicker.Finished += new System.EventHandler(this.contactsPicker_Finished);

		}

		private void SetChangesBy(Controller.InheritedContact[] changesBy, bool includeContacts)
		{
			this.changesBy = changesBy;
			this.includeContacts = includeContacts;
			if (changesBy == null || changesBy.Length == 0) {
				changesByIds = "";
			}
			else {
				string[] ids = new string[changesBy.Length];
				for (int i=0; i<changesBy.Length; i++) {
					// These placeholder names must match the parameters added in LoadLogs, which
					// are also indexed from 0 over changesBy. That way the IN list and the
					// parameter values always line up one to one.
					ids[i] = "@changedBy" + i;
				}
				changesByIds = String.Join(", ", ids);
			}
			// update contacts button text
			this.SetByButtonText();
		}
		/// <summary> 
		/// Clean up any resources being used.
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

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			Infragistics.Win.UltraWinTree.UltraTreeColumnSet ultraTreeColumnSet1 = new Infragistics.Win.UltraWinTree.UltraTreeColumnSet();
			Infragistics.Win.ValueListItem valueListItem1 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem2 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem3 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem4 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem5 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem6 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem7 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem8 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem9 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem10 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem11 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ActivityLogViewer));
			Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
			Infragistics.Win.ValueListItem valueListItem12 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem13 = new Infragistics.Win.ValueListItem();
			this.logTree = new Infragistics.Win.UltraWinTree.UltraTree();
			this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
			this.cmbWhen = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
			this.optionsGroupBox = new Infragistics.Win.Misc.UltraExpandableGroupBox();
			this.ultraExpandableGroupBoxPanel1 = new Infragistics.Win.Misc.UltraExpandableGroupBoxPanel();
			this.btnContacts = new Infragistics.Win.Misc.UltraDropDownButton();
			this.contactsContainer = new Infragistics.Win.Misc.UltraPopupControlContainer(this.components);
			this.contactsPicker = new ContactsMultiPicker();
			this.ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
			this.btnViewInList = new Infragistics.Win.Misc.UltraButton();
			this.chkIncludeReceived = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
			this.chkIncludeFYIs = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
			this.btnRefresh = new Infragistics.Win.Misc.UltraButton();
			this.btnOK = new Infragistics.Win.Misc.UltraButton();
			this.ultraLabel3 = new Infragistics.Win.Misc.UltraLabel();
			this.cmbGroupBy = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
			((System.ComponentModel.ISupportInitialize)(this.logTree)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbWhen)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.optionsGroupBox)).BeginInit();
			this.optionsGroupBox.SuspendLayout();
			this.ultraExpandableGroupBoxPanel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.cmbGroupBy)).BeginInit();
			this.SuspendLayout();
			// 
			// logTree
			// 
            this.logTree.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.logTree.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
			this.logTree.ColumnSettings.RootColumnSet = ultraTreeColumnSet1;
			this.logTree.Indent = 15;
			this.logTree.Location = new System.Drawing.Point(0, 24);
			this.logTree.Name = "logTree";
			this.logTree.ScrollBounds = Infragistics.Win.UltraWinTree.ScrollBounds.ScrollToLastItem;
			this.logTree.ShowLines = false;
			this.logTree.Size = new System.Drawing.Size(216, 400);
			this.logTree.TabIndex = 0;
			// 
			// ultraLabel1
			// 
			this.ultraLabel1.BackColor = System.Drawing.Color.Transparent;
			this.ultraLabel1.Location = new System.Drawing.Point(8, 8);
			this.ultraLabel1.Name = "ultraLabel1";
			this.ultraLabel1.Size = new System.Drawing.Size(48, 16);
			this.ultraLabel1.TabIndex = 1;
			this.ultraLabel1.Text = "When:";
			// 
			// cmbWhen
			// 
			this.cmbWhen.DropDownStyle = Infragistics.Win.DropDownStyle.DropDown;
			valueListItem1.DataValue = 1;
			valueListItem1.DisplayText = "Today";
			valueListItem2.DataValue = 2;
			valueListItem2.DisplayText = "Past 2 days";
			valueListItem3.DataValue = 3;
			valueListItem3.DisplayText = "Past 3 days";
			valueListItem4.DataValue = 4;
			valueListItem4.DisplayText = "Past 4 days";
			valueListItem5.DataValue = 5;
			valueListItem5.DisplayText = "Past 5 days";
			valueListItem6.DataValue = 6;
			valueListItem6.DisplayText = "Past 6 days";
			valueListItem7.DataValue = 7;
			valueListItem7.DisplayText = "Past 1 week";
			valueListItem8.DataValue = 14;
			valueListItem8.DisplayText = "Past 2 weeks";
			valueListItem9.DataValue = 21;
			valueListItem9.DisplayText = "Past 3 weeks";
			valueListItem10.DataValue = 28;
			valueListItem10.DisplayText = "Past 4 weeks";
			valueListItem11.DataValue = 365;
			valueListItem11.DisplayText = "Past year";
			this.cmbWhen.Items.AddRange(new Infragistics.Win.ValueListItem[] {
																				 valueListItem1,
																				 valueListItem2,
																				 valueListItem3,
																				 valueListItem4,
																				 valueListItem5,
																				 valueListItem6,
																				 valueListItem7,
																				 valueListItem8,
																				 valueListItem9,
																				 valueListItem10,
																				 valueListItem11});
			this.cmbWhen.Location = new System.Drawing.Point(68, 6);
			this.cmbWhen.Name = "cmbWhen";
			this.cmbWhen.Size = new System.Drawing.Size(104, 21);
			this.cmbWhen.TabIndex = 2;
			// 
			// optionsGroupBox
			// 
			this.optionsGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.optionsGroupBox.BackColor = System.Drawing.Color.Transparent;
			appearance1.BackColor = System.Drawing.SystemColors.Info;
			this.optionsGroupBox.ContentAreaAppearance = appearance1;
			this.optionsGroupBox.Controls.Add(this.ultraExpandableGroupBoxPanel1);
			this.optionsGroupBox.ExpandedSize = new System.Drawing.Size(192, 168);
			this.optionsGroupBox.HeaderClickAction = Infragistics.Win.Misc.GroupBoxHeaderClickAction.ToggleExpansion;
			appearance2.BackColor = System.Drawing.SystemColors.Info;
			this.optionsGroupBox.HeaderExpandedAppearance = appearance2;
			this.optionsGroupBox.Location = new System.Drawing.Point(8, 0);
			this.optionsGroupBox.Name = "optionsGroupBox";
			this.optionsGroupBox.Size = new System.Drawing.Size(200, 200);
			this.optionsGroupBox.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.optionsGroupBox.TabIndex = 5;
			this.optionsGroupBox.Text = "Options";
			this.optionsGroupBox.ViewStyle = Infragistics.Win.Misc.GroupBoxViewStyle.VisualStudio2005;
			// 
			// ultraExpandableGroupBoxPanel1
			// 
			this.ultraExpandableGroupBoxPanel1.Controls.Add(this.ultraLabel3);
			this.ultraExpandableGroupBoxPanel1.Controls.Add(this.cmbGroupBy);
			this.ultraExpandableGroupBoxPanel1.Controls.Add(this.btnContacts);
			this.ultraExpandableGroupBoxPanel1.Controls.Add(this.ultraLabel2);
			this.ultraExpandableGroupBoxPanel1.Controls.Add(this.btnViewInList);
			this.ultraExpandableGroupBoxPanel1.Controls.Add(this.chkIncludeReceived);
			this.ultraExpandableGroupBoxPanel1.Controls.Add(this.chkIncludeFYIs);
			this.ultraExpandableGroupBoxPanel1.Controls.Add(this.btnRefresh);
			this.ultraExpandableGroupBoxPanel1.Controls.Add(this.btnOK);
			this.ultraExpandableGroupBoxPanel1.Controls.Add(this.ultraLabel1);
			this.ultraExpandableGroupBoxPanel1.Controls.Add(this.cmbWhen);
			this.ultraExpandableGroupBoxPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ultraExpandableGroupBoxPanel1.Location = new System.Drawing.Point(2, 20);
			this.ultraExpandableGroupBoxPanel1.Name = "ultraExpandableGroupBoxPanel1";
			this.ultraExpandableGroupBoxPanel1.Size = new System.Drawing.Size(196, 178);
			this.ultraExpandableGroupBoxPanel1.TabIndex = 0;
			// 
			// btnContacts
			// 
			this.btnContacts.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.btnContacts.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Office2003ToolbarButton;
			this.btnContacts.Location = new System.Drawing.Point(68, 32);
			this.btnContacts.Name = "btnContacts";
			this.btnContacts.PopupItemKey = "contactsList";
			this.btnContacts.PopupItemProvider = this.contactsContainer;
			this.btnContacts.Size = new System.Drawing.Size(112, 24);
			this.btnContacts.Style = Infragistics.Win.Misc.SplitButtonDisplayStyle.DropDownButtonOnly;
			this.btnContacts.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.btnContacts.TabIndex = 11;
			this.btnContacts.Text = "<contact>";
			this.btnContacts.WrapText = false;
			// 
			// contactsContainer
			// 
			this.contactsContainer.PopupControl = this.contactsPicker;
			// 
			// contactsPicker
			// 
			this.contactsPicker.AutoScroll = true;
			this.contactsPicker.BackColor = System.Drawing.SystemColors.Control;
			this.contactsPicker.CheckedContacts = null;
			this.contactsPicker.Location = new System.Drawing.Point(16, 208);
			this.contactsPicker.Name = "contactsPicker";
			this.contactsPicker.Size = new System.Drawing.Size(176, 160);
			this.contactsPicker.TabIndex = 6;
			this.contactsPicker.UncheckedContacts = new Solnotec.Controller.InheritedContact[0];
			this.contactsPicker.Visible = false;
			// 
			// ultraLabel2
			// 
			this.ultraLabel2.BackColor = System.Drawing.Color.Transparent;
			this.ultraLabel2.Location = new System.Drawing.Point(8, 36);
			this.ultraLabel2.Name = "ultraLabel2";
			this.ultraLabel2.Size = new System.Drawing.Size(56, 16);
			this.ultraLabel2.TabIndex = 10;
			this.ultraLabel2.Text = "Made by:";
			// 
			// btnViewInList
			// 
			appearance3.Image = ((object)(resources.GetObject("appearance3.Image")));
			appearance3.ImageHAlign = Infragistics.Win.HAlign.Right;
			this.btnViewInList.Appearance = appearance3;
			this.btnViewInList.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.btnViewInList.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnViewInList.Location = new System.Drawing.Point(80, 124);
			this.btnViewInList.Name = "btnViewInList";
			this.btnViewInList.Size = new System.Drawing.Size(96, 23);
			this.btnViewInList.TabIndex = 9;
			this.btnViewInList.Text = "View in List";
			// 
			// chkIncludeReceived
			// 
			this.chkIncludeReceived.BackColor = System.Drawing.Color.Transparent;
			this.chkIncludeReceived.Location = new System.Drawing.Point(10, 104);
			this.chkIncludeReceived.Name = "chkIncludeReceived";
			this.chkIncludeReceived.Size = new System.Drawing.Size(158, 20);
			this.chkIncludeReceived.TabIndex = 8;
			this.chkIncludeReceived.Text = "Include \"Received\" notices";
			// 
			// chkIncludeFYIs
			// 
			this.chkIncludeFYIs.BackColor = System.Drawing.Color.Transparent;
			this.chkIncludeFYIs.Location = new System.Drawing.Point(10, 86);
			this.chkIncludeFYIs.Name = "chkIncludeFYIs";
			this.chkIncludeFYIs.Size = new System.Drawing.Size(136, 20);
			this.chkIncludeFYIs.TabIndex = 7;
			this.chkIncludeFYIs.Text = "Include my FYIs";
			// 
			// btnRefresh
			// 
			appearance4.Image = ((object)(resources.GetObject("appearance4.Image")));
			this.btnRefresh.Appearance = appearance4;
			this.btnRefresh.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.btnRefresh.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnRefresh.Location = new System.Drawing.Point(48, 152);
			this.btnRefresh.Name = "btnRefresh";
			this.btnRefresh.Size = new System.Drawing.Size(80, 23);
			this.btnRefresh.TabIndex = 6;
			this.btnRefresh.Text = "Refresh";
			// 
			// btnOK
			// 
			this.btnOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.btnOK.Location = new System.Drawing.Point(136, 152);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(40, 23);
			this.btnOK.TabIndex = 5;
			this.btnOK.Text = "OK";
			// 
			// ultraLabel3
			// 
			this.ultraLabel3.BackColor = System.Drawing.Color.Transparent;
			this.ultraLabel3.Location = new System.Drawing.Point(8, 64);
			this.ultraLabel3.Name = "ultraLabel3";
			this.ultraLabel3.Size = new System.Drawing.Size(56, 16);
			this.ultraLabel3.TabIndex = 12;
			this.ultraLabel3.Text = "Group by:";
			// 
			// cmbGroupBy
			// 
			this.cmbGroupBy.DropDownStyle = Infragistics.Win.DropDownStyle.DropDown;
			valueListItem12.DataValue = "Contact";
			valueListItem12.DisplayText = "Contact";
            valueListItem13.DataValue = "Day";
            valueListItem13.DisplayText = "Day";
			this.cmbGroupBy.Items.AddRange(new Infragistics.Win.ValueListItem[] {
																					valueListItem12,
																					valueListItem13});
			this.cmbGroupBy.Location = new System.Drawing.Point(68, 62);
			this.cmbGroupBy.Name = "cmbGroupBy";
			this.cmbGroupBy.Size = new System.Drawing.Size(80, 21);
			this.cmbGroupBy.TabIndex = 13;
			// 
			// ActivityLogViewer
			// 
			this.Controls.Add(this.contactsPicker);
			this.Controls.Add(this.optionsGroupBox);
			this.Controls.Add(this.logTree);
			this.Name = "ActivityLogViewer";
			this.Size = new System.Drawing.Size(216, 424);
			((System.ComponentModel.ISupportInitialize)(this.logTree)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbWhen)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.optionsGroupBox)).EndInit();
			this.optionsGroupBox.ResumeLayout(false);
			this.ultraExpandableGroupBoxPanel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.cmbGroupBy)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
		#endregion
		#region Utility Methods
		/// <summary>
		/// Builds the SQL from optional filter fragments, runs it, and builds the tree in a single
		/// pass over the rows. The pass depends on the ORDER BY: it compares each row with the
		/// previous row's day, alias and activity base, and opens a new node only when one of them
		/// changes.
		/// </summary>
		private void LoadLogs() {
			// The date order is the only validity check. When startDate is later than endDate, the
			// tree is cleared and no query runs.
			bool isValid = true;

			string changeByStr;
			if (changesByIds == "") {
				changeByStr = "";
			}
			else {
				// When includeContacts is false, changesBy lists the people to exclude, so the
				// clause becomes NOT IN. An empty list adds no clause at all, rather than an empty
				// IN ().
				string inOrNotIn = includeContacts ? "" : "NOT";
				changeByStr = String.Format(" AND AE.contactid {0} IN ({1}) ", inOrNotIn, changesByIds);
			}
			// The activity base filter uses the @activityBaseId parameter, which is added below on
			// the same condition.
			string restrictStr = (restrictToActivityBaseId == Controller.NULLID) ? "" : " AND A.activitybaseid = @activityBaseId ";
			// Without received notices, Create entries made by anyone other than the current
			// identity are excluded. This filter needs the @identityId parameter, which is added
			// below only on this same condition.
			string excludeReceivedStr = includeReceivedNotices ? "" : String.Format(" AND NOT (AE.objecttype = {0} AND AE.actiontype = {1} AND AE.contactid <> @identityId) ", (int) AppLog.ObjectTypes.Activity, (int) AppLog.UserActions.CreateActivity);
			isValid &= this.startDate <= this.endDate;

			// Day grouping orders by calendar day first, so each day's rows arrive together and
			// the loop below opens a new day node only when the day value changes. Contact
			// grouping orders by alias for the same reason. Within a group, rows are ordered by
			// activity base, so all changes to one activity stay contiguous under one activity
			// node.
			string orderBy = groupByDay ? " ORDER BY CAST(AE.created AS DATE) DESC, A.activitybaseid, CAST(AE.created AS TIME) DESC " : " ORDER BY C.Alias, A.activitybaseid, AE.created DESC ";

			// The start date is exclusive and the end date inclusive. With "Today" (1 day),
			// startDate is yesterday and only rows from today pass. Only Activity entries are
			// kept, AcceptShare entries are dropped, and Change entries count only if they were
			// made more than about one minute after the activity was created. The numbers put
			// straight into the SQL are enum integers and a constant. All user-chosen values go
			// through parameters.
			string sql = String.Format(
				@"SELECT 
	CAST(AE.created AS DATE) changeday, 
	A.activitybaseid activitybaseid, 
	A.id id, 
	A.name description, 
	C.alias alias, 
	CAST(AE.created AS TIME) changetime, 
	AE.objecttype, 
	AE.actiontype, 
	AE.contactid, 
	AE.description, 
	FE.fe_fieldname fieldname, 
	FE.fe_valuebefore valuebefore, 
	FE.fe_valueafter valueafter 
FROM Activities A 
JOIN ApplogEntries AE ON A.id = AE.objectid 
LEFT OUTER JOIN ApplogFieldEntries FE ON AE.id = FE.fe_entryid 
JOIN Contacts C ON AE.contactid = C.id 
WHERE CAST(AE.created AS DATE) > @startDate AND CAST(AE.created AS DATE) <= @endDate 
{0}
{1}
{2}
 AND AE.objecttype = {3} AND AE.actiontype <> {4} AND ((AE.actiontype <> {5}) OR (AE.created - A.created > {6}))
{7}",
				restrictStr,
				changeByStr,
				excludeReceivedStr,
				(int) AppLog.ObjectTypes.Activity,
				(int) AppLog.UserActions.AcceptShare,
				(int) AppLog.UserActions.ChangeActivity,
				Math.Round(oneMinute, 5).ToString(System.Globalization.CultureInfo.InvariantCulture),
				orderBy
				);

			// The tree and the activity map are reset before the validity check, so an invalid
			// range leaves both empty.
			this.logTree.Nodes.Clear();
			this.activityBases = new Hashtable();
			if (isValid) {
				// These starting values differ from any real row, so the first row always opens a
				// day node or, unless its alias is empty, a contact node.
				DateTime prevDay = new DateTime(1900, 1, 1);
				String prevUser = "";
				// lastYoungerNodes is where change nodes go, which is the newest activity node or,
				// in the restricted view, the current group node. lastNodes is where activity
				// nodes go. It is set by the first group node, which every row path creates before
				// an activity node needs it.
				Infragistics.Win.UltraWinTree.TreeNodesCollection lastYoungerNodes = this.logTree.Nodes;
				Infragistics.Win.UltraWinTree.TreeNodesCollection lastNodes = null;
				Infragistics.Win.UltraWinTree.UltraTreeNode dayNode = null;
				Infragistics.Win.UltraWinTree.UltraTreeNode userNode = null;
				Infragistics.Win.UltraWinTree.UltraTreeNode activityNode = null;
				Infragistics.Win.UltraWinTree.UltraTreeNode fieldNode = null;
				Infragistics.Win.UltraWinTree.UltraTreeNode addNode = null;
				int prevActivityId = Controller.NULLID;
				try {
					using (FirebirdSql.Data.FirebirdClient.FbConnection con = Persistor.NewConnection()) {
						con.Open();
						using (FirebirdSql.Data.FirebirdClient.FbCommand cmd = new FirebirdSql.Data.FirebirdClient.FbCommand(sql, con)) {
							cmd.Parameters.Add(new FirebirdSql.Data.FirebirdClient.FbParameter("@startDate", startDate));
							cmd.Parameters.Add(new FirebirdSql.Data.FirebirdClient.FbParameter("@endDate", endDate));
							if (restrictToActivityBaseId != Controller.NULLID) {
								cmd.Parameters.Add(new FirebirdSql.Data.FirebirdClient.FbParameter("@activityBaseId", restrictToActivityBaseId));
							}
							if (changesByIds != "") {
								for (int i=0; i<changesBy.Length; i++) {
									cmd.Parameters.Add(new FirebirdSql.Data.FirebirdClient.FbParameter("@changedBy" + i, changesBy[i].Id));
								}
							}
							if (!includeReceivedNotices) {
								cmd.Parameters.Add(new FirebirdSql.Data.FirebirdClient.FbParameter("@identityId", App.Identity.Id));
							}
							using (FirebirdSql.Data.FirebirdClient.FbDataReader rdr = cmd.ExecuteReader()) {
								// A running counter shared by all levels, so every node key in the
								// tree is unique.
								int index = 0;
								while (rdr.Read()) {
									int colIndex = 0;
									DateTime day = rdr.GetDateTime(colIndex++);
									int activityBaseId = rdr.GetInt32(colIndex++);
									// The id and name columns are read only to move the column
									// index forward. The node text uses activity.Name instead.
									rdr.GetInt32(colIndex++);
									rdr.GetString(colIndex++);
									string userName = rdr.GetString(colIndex++);
									// The TIME column is read as a TimeSpan and added to the day
									// to give the full change timestamp used in the node text.
									DateTime dateTime = day + (TimeSpan)rdr.GetValue(colIndex++); // changetime is a TIME column
									int objectType = rdr.GetInt32(colIndex++);
									int actionType = rdr.GetInt32(colIndex++);
									int contactId = rdr.GetInt32(colIndex++);
									string description = rdr.GetString(colIndex++);
									string fieldName = "";
									string valueBefore = "";
									String valueAfter = "";
									// The field columns are read only for Modify rows. For other
									// rows they come from the LEFT OUTER JOIN and may be null, and
									// GetString would fail on them.
									if (objectType == (int) AppLog.ObjectTypes.Activity && actionType == (int) AppLog.UserActions.ChangeActivity) {
										fieldName = rdr.GetString(colIndex++);
										valueBefore = rdr.GetString(colIndex++);
										valueAfter = rdr.GetString(colIndex++);
									}
									// get activity
									Controller.InheritedActivity activity = App.Controller.Activities.FindByActivityBaseIdOwner(activityBaseId, App.Identity.Id) as Controller.InheritedActivity;
									// An activity is skipped as an FYI only when its owner role is
									// Requestor and the current identity is the requestor.
									// Checking the option includes every activity.
									if (includeFYIActivities || (activity.OwnerRole != (int) Controller.Roles.Requestor || !activity.IsRequestor(App.Identity.Id))) {
										// Only one grouping applies. In day mode no contact nodes
										// are made, and in contact mode no day nodes are made.
										if (groupByDay && day != prevDay) {
											dayNode = logTree.Nodes.Add((index++).ToString(), day.ToLongDateString()); ;
											dayNode.Expanded = true;
											dayNode.Override.NodeAppearance = dayAppearance;
											lastYoungerNodes = dayNode.Nodes;
											lastNodes = dayNode.Nodes;
											prevDay = day;
											// Resetting the previous activity id forces a fresh
											// activity node under each new group, even when the
											// same activity ended the previous group.
											prevActivityId = Controller.NULLID;
										}
										if (!groupByDay && userName != prevUser) {
											userNode = logTree.Nodes.Add((index++).ToString(), userName); ;
											// The contact id in the Tag is what PointToContact
											// reads to raise ContactClicked. Day nodes get no Tag.
											userNode.Tag = contactId;
											userNode.Expanded = false;
											userNode.Override.NodeAppearance = contactAppearance;
											lastYoungerNodes = userNode.Nodes;
											lastNodes = userNode.Nodes;
											prevUser = userName;
											prevActivityId = Controller.NULLID;
										}
										// When the viewer is restricted to one activity base, no
										// activity nodes are built. Change nodes then attach
										// directly to the day or contact node, or to the root when
										// neither grouping node exists yet.
										if (restrictToActivityBaseId == Controller.NULLID && activityBaseId != prevActivityId) {
											string nodeText = activity.Name;
											activityNode = lastNodes.Add((index++).ToString(), nodeText); ;
											activityNode.Expanded = true;
											// The activity base id in the Tag is what
											// PointToActivityBase reads on a level-1 click.
											activityNode.Tag = activityBaseId;
											activityNode.Override.NodeAppearance = (Infragistics.Win.Appearance) activityAppearances["status" + activity.Status];
											lastYoungerNodes = activityNode.Nodes;
											prevActivityId = activityBaseId;
											// The same activity can appear under several days or
											// contacts, so it is stored only once for the View in
											// List button.
											if (!activityBases.ContainsKey(activityBaseId)) {
												activityBases.Add(activityBaseId, activity.ActivityBase);
											}
										}
										// A change row with an empty field name produces no node,
										// although it can still have opened group and activity
										// nodes. In day mode the alias is put in the text, for
										// example "(Bob) Status is now Done [10:42]". In contact
										// mode it is left out because the parent node already
										// names the contact.
										if (objectType == (int) AppLog.ObjectTypes.Activity && actionType == (int) AppLog.UserActions.ChangeActivity && fieldName != "") {
											String nodeText;
											if (groupByDay) {
												nodeText = String.Format("({0}) {2} [{1}]", userName, dateTime.ToShortTimeString(), FormatFieldChange(fieldName, valueBefore, valueAfter));
											}
											else {
												nodeText = String.Format("{1} [{0}]", dateTime.ToShortTimeString(), FormatFieldChange(fieldName, valueBefore, valueAfter));
											}
											fieldNode = lastYoungerNodes.Add((index++).ToString(), nodeText);
											fieldNode.Override.NodeAppearance = changeActivityAppearance;
										}
										else if (objectType == (int) AppLog.ObjectTypes.Activity && actionType == (int) AppLog.UserActions.CreateActivity && description.IndexOf("Created new ") != 0) {
											string msg;
											if (contactId == App.Identity.Id) {
												msg = String.Format("My activity/version created [{0}]", dateTime.ToShortTimeString());
											}
											else if (groupByDay) {
												msg = String.Format("Version received from {0} [{1}]", userName, dateTime.ToShortTimeString());
											}
											else {
												msg = String.Format("Version received [{0}]", dateTime.ToShortTimeString());
											}
											addNode = lastYoungerNodes.Add((index++).ToString(), msg);
											addNode.Override.NodeAppearance = addActivityAppearance;
										}
									}
								}
							}
							// Each top-level node gets its direct child count appended, for
							// example "Alice (3)". Running this again would append a second count,
							// so it happens once, after the tree is rebuilt.
							foreach (Infragistics.Win.UltraWinTree.UltraTreeNode node in this.logTree.Nodes) {
								node.Text = String.Format("{0} ({1})", node.Text, node.Nodes.Count);
							}
						}
					}
				} finally {
					// The cursor is reset even when the query or the reading fails.
					this.FindForm().Cursor = Cursors.Default;
				}
			}
                        
		}

		/// <summary>
		/// Turns one logged field change into a readable sentence. The display name comes from
		/// userFieldNames when the field is listed there, otherwise the raw field name is used. In
		/// the default case, an empty before value gives "Set X to after", an empty after value
		/// gives "Removed X", and both empty give "Set X to " because the before value is checked
		/// first.
		/// </summary>
		internal static string FormatFieldChange(string fieldName, string valueBefore, string valueAfter) {
			string displayName;
			if (App.Controller.Activities.userFieldNames.Contains(fieldName)) {
				displayName = App.Controller.Activities.userFieldNames[fieldName].ToString();
			}
			else {
				displayName = fieldName;
			}
			switch (fieldName) {
				case "Importance":
					// If the stored value names no importance level, the raw value is shown
					// instead.
					object o = Util.EnumFind(typeof(Solnotec.Controller.Importances), valueAfter);
					// The matched enum value is used as an index into ImportanceDescriptions.
					string s = ((o != null) ? Solnotec.Controller.ImportanceDescriptions[(int) o] : valueAfter);
					return String.Format("{0} is now {1}", displayName, s);
				case "Status":
					// The status is shown as the raw logged value, with no lookup.
					return String.Format("{0} is now {1}", displayName, valueAfter);
				case "OnMyPlate":
					// OnMyPlate changes are described as on-plate toggles, based only on whether
					// the new value equals On.
					if (valueAfter == Solnotec.Controller.OnMyPlates.On.ToString()) {
						return "Put on my plate";
					}
					else {
						return "Take off my plate";
					}
				case "OnMyPlateDate":
				case "DueDate":
					if (valueAfter == "") {
						return String.Format("Removed {0}", displayName);
					}
					else {
						// A non-empty date value must parse as a date under the current culture,
						// or an exception is thrown.
						return String.Format("Set {0} to {1}", displayName, DateTime.Parse(valueAfter).ToShortDateString());
					}
				default:
					if (valueBefore == "") {
						return String.Format("Set {0} to {1}", displayName, valueAfter);
					}
					else if (valueAfter == "") {
						return String.Format("Removed {0}", displayName);
					}
					else {
						return String.Format("Set {0} from {1} to {2}", displayName, valueBefore, valueAfter);
					}
			}
		}

		/// <summary>
		/// The entry point for every reload. If LoadLogs throws, DataLoaded is not raised.
		/// </summary>
		internal void LoadTree() {
			this.LoadLogs();
			if (this.DataLoaded != null) {
				DataLoaded(this, new EventArgs());
			}
		}

		/// <summary>
		/// Returns false when no expansion indicator element is found under the node's UI element.
		/// Otherwise it reports whether the point, in tree client coordinates, falls inside that
		/// element.
		/// </summary>
		private bool InExpansionIndicator(Infragistics.Win.UltraWinTree.UltraTreeNode node, Point pointInTree) {
			Infragistics.Win.UIElement expansionIndicatorElement = node.UIElement.GetDescendant(typeof(Infragistics.Win.UltraWinTree.ExpansionIndicatorUIElement));
			if (expansionIndicatorElement != null) {
				Rectangle rect = expansionIndicatorElement.Rect;
				return rect.Contains(pointInTree);
			}
			return false;
		}

		/// <summary>
		/// In the restricted view, level-1 nodes are change nodes without a Tag, so this always
		/// returns null there.
		/// </summary>
		private Controller.InheritedActivityBase PointToActivityBase(Point pointInScreen) {
			Point pointInTree = logTree.PointToClient(pointInScreen);
			Infragistics.Win.UltraWinTree.UltraTreeNode node = logTree.GetNodeFromPoint(pointInTree);
			// Only a level-1 node whose Tag holds an int counts as an activity, because activity
			// nodes carry the activity base id in their Tag. A click on the expand/collapse glyph
			// is ignored, so expanding a node does not also open it.
			if (node != null && node.Tag is int && node.Level == 1 && !this.InExpansionIndicator(node, pointInTree)) {
				return App.Controller.ActivityBases.FindById((int) node.Tag) as Controller.InheritedActivityBase;
			}
			return null;
		}

		private Controller.InheritedContact PointToContact(Point pointInScreen) {
			Point pointInTree = logTree.PointToClient(pointInScreen);
			Infragistics.Win.UltraWinTree.UltraTreeNode node = logTree.GetNodeFromPoint(pointInTree);
			// Level-0 nodes with an int Tag are contact nodes and carry the contact id. Day nodes
			// have no Tag, so clicking them does nothing.
			if (node != null && node.Tag is int && node.Level == 0 && !this.InExpansionIndicator(node, pointInTree)) {
				return App.Controller.Contacts.FindById((int) node.Tag) as Controller.InheritedContact;
			}
			return null;
		}

		#endregion
		#region Event Handlers

		/// <summary>
		/// Only startDate moves. endDate keeps the value set in Init. Focus goes to OK afterwards,
		/// so the panel can be closed with the keyboard.
		/// </summary>
		private void cmbWhen_ValueChanged(object sender, System.EventArgs e)
		{
			// Only the listed integer items are used. The combo is an editable drop-down, so
			// typed text that is not an integer is ignored.
			if (!(this.cmbWhen.Value is int)) {
				return;
			}
			int numPastDays = (int) this.cmbWhen.Value;
			this.startDate = Date.Today.AddDays(-numPastDays);
			this.LoadTree();
			this.btnOK.Focus();
		}

		private void cmbGroupBy_ValueChanged(object sender, System.EventArgs e)
		{
			// Any value other than "Day", including typed text, selects contact grouping.
			this.groupByDay = (this.cmbGroupBy.Value.ToString() == "Day");
			this.LoadTree();
			this.btnOK.Focus();
		}

		private void logTree_Click(object sender, System.EventArgs e)
		{
			// An activity hit takes precedence, and the contact lookup runs only when no activity
			// handler fired.
			Controller.InheritedActivityBase activityBase = this.PointToActivityBase(Control.MousePosition);
			if (activityBase != null && ActivityBaseClicked != null) {
				ActivityBaseClicked(this, new ActivityLogViewer.ActivityBaseClickedEventArgs(activityBase));
				return;
			}
			Controller.InheritedContact contact = this.PointToContact(Control.MousePosition);
			if (contact != null && ContactClicked != null) {
				ContactClicked(this, new ActivityLogViewer.ContactClickedEventArgs(contact));
			}
		}
 
		private void logTree_BeforeActivate(object sender, Infragistics.Win.UltraWinTree.CancelableNodeEventArgs e)
		{
			// Activation is always cancelled, so a click never changes the active node. Clicks are
			// handled only through the Click event.
			e.Cancel = true;	
		}

		/// <summary>
		/// Only collapses the options panel. Every option has already been applied by its own
		/// handler.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			this.optionsGroupBox.Expanded = false;
		}

		private void btnRefresh_Click(object sender, System.EventArgs e)
		{
			this.LoadTree();
		}

		private void chkIncludeReceived_CheckedChanged(object sender, System.EventArgs e)
		{
			this.includeReceivedNotices = this.chkIncludeReceived.Checked;
			this.LoadTree();
		}

		private void chkIncludeFYIs_CheckedChanged(object sender, System.EventArgs e)
		{
			this.includeFYIActivities = this.chkIncludeFYIs.Checked;
			this.LoadTree();
		}

		private void btnViewInList_Click(object sender, System.EventArgs e)
		{
			// For each collected activity base, the activity owned by the list's owner is found.
			// Bases that owner has no activity for are left out, and the list is filtered to the
			// rest.
			ActivitiesList list = App.MainForm.ShowActivitiesList();
			ArrayList actsArray = new ArrayList();
			foreach (DictionaryEntry entry in this.activityBases) {
				Controller.InheritedActivityBase actBase = (Controller.InheritedActivityBase) entry.Value;
				Controller.InheritedActivity act = actBase.GetActivityByOwner(list.Owner);
				if (act != null) {
					actsArray.Add(act);
				}
			}
			list.FilterIn((Controller.InheritedActivity[]) actsArray.ToArray(typeof(Controller.InheritedActivity)));
		}

		private void contactsContainer_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// The picker is re-initialized from the stored list and mode each time the popup
			// opens.
			this.contactsPicker.Init(this.changesBy, this.includeContacts ? ContactsMultiPicker.ContactsInitModes.ContactsToInclude : ContactsMultiPicker.ContactsInitModes.ContactsToExclude);
		}

		private void contactsPicker_Finished(object sender, EventArgs e)
		{
			// The popup is closed before the new list is stored and the tree reloaded. The include
			// mode itself never changes here.
			this.btnContacts.CloseUp();
			// The picker's checked or unchecked list is used to match the current include mode, so
			// the stored list keeps the same meaning as before.
			this.SetChangesBy(this.includeContacts ? contactsPicker.CheckedContacts : contactsPicker.UncheckedContacts, this.includeContacts);
			this.LoadTree();
		}

		/// <summary>
		/// Builds the contacts button label from the stored list, its mode and the total number of
		/// contacts. For example, with 10 contacts in exclude mode and 3 stored, 3 are unchecked
		/// and 7 checked. The 3 stored names are printed, because 10 - 3 = 7 is not fewer than 3,
		/// and "Not " is added, because 3 &lt; 7. The label becomes "Not " followed by those three
		/// names.
		/// </summary>
		private void SetByButtonText()
		{
			string s;
			int totalContacts = App.Controller.Contacts.Rows.Count;
			int numChecked;
			int numUnchecked;
			if (this.includeContacts) {
				numChecked = (this.changesBy == null) ? 0 : this.changesBy.Length;
				numUnchecked = totalContacts - numChecked;
			}
			else {
				numUnchecked = (this.changesBy == null) ? 0 : this.changesBy.Length;
				numChecked = totalContacts - numUnchecked;
			}
			// If everyone or no one is selected, a summary label is shown instead of a list of
			// names.
			if (numChecked == 0 || numUnchecked == 0) {
				// When either count is zero, the label depends only on the include mode.
				s = this.includeContacts ? "(no one!)" : "(anyone)";
			}
			else {
				Controller.InheritedContact[] arrToPrint;
				// When fewer contacts fall outside the stored list than inside it, the complement
				// is printed instead, because it is the shorter list.
				if (totalContacts - this.changesBy.Length < this.changesBy.Length) { // it's shorter to print unchecked ones
					ArrayList uncheckedArray = new ArrayList();
					// Collects every contact not found in the stored list, keeping the order of
					// App.Controller.Contacts.Rows.
					foreach (Controller.InheritedContact c in App.Controller.Contacts.Rows) {
						if (Util.ArrayFind(this.changesBy, c) == -1) { // element not found in array
							uncheckedArray.Add(c);
						}
					}
					arrToPrint = uncheckedArray.ToArray(typeof(Controller.InheritedContact)) as Controller.InheritedContact[];
				}
				else {
					arrToPrint = this.changesBy;
				}
				// "Not" is added when the printed names are the ones being excluded from the
				// selection.
				if (numUnchecked < numChecked) {
					s = "Not " + Util.MakeContactsList(arrToPrint);
				}
				else {
					s = Util.MakeContactsList(arrToPrint);
				}
			}
			this.btnContacts.Text = s;
		}
		#endregion


	}
}
