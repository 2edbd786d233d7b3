/*
 * Shows one activity at a time: setting Activity rebinds the core fields, retargets the notes
 * grid, rebuilds the title and replaces the change-log viewer. Init must run before the panel is
 * used, since it initializes the core and the notes control and then clears the panel through that
 * same setter. ShowCrumb and ShowTeam only change how ShowTitle composes the labels. Clicking the
 * title can select the activity in the activities list.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Solnotec
{
	/// <summary>
	/// The details of the selected activity: a title (with its parents when ShowCrumb, its team
	/// when ShowTeam), the ActivityDetailsCore fields, the activity's notes and its change log.
	/// </summary>
	public class ActivityDetailsPanel : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.Label lblTeam;
		private ActivityDetailsCore detailsCore;
		private NotesShareControl notesControl;
		private ActivityLogViewer logViewer;
		private System.ComponentModel.Container components = null;

		private Controller.InheritedActivity activity;
		private bool showCrumb;
		private bool showTeam;
		private bool allowDescriptionNavigation;
		private string panelName = "";

		public ActivityDetailsPanel()
		{
			InitializeComponent();
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public NotesShareControl NotesControl
		{
			get { return notesControl; }
		}

		/// <summary>The name of the tab holding the panel.</summary>
		public string PanelName
		{
			get { return panelName; }
			set { panelName = value; }
		}

		public bool ShowCrumb
		{
			get { return showCrumb; }
			set { showCrumb = value; ShowTitle(); }
		}

		public bool ShowTeam
		{
			get { return showTeam; }
			set { showTeam = value; ShowTitle(); }
		}

		/// <summary>Whether clicking the title selects the activity in the activities list.</summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool AllowDescriptionNavigation
		{
			get { return allowDescriptionNavigation; }
			set { allowDescriptionNavigation = value; lblTitle.Cursor = value ? Cursors.Hand : Cursors.Default; }
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Controller.InheritedActivity Activity
		{
			get { return activity; }
			set
			{
				// A value whose row is no longer there counts as no activity, so a deleted row
				// leaves the panel empty.
				activity = Util.IsRowThere(value) ? value : null;
				detailsCore.Visible = activity != null;
				if (activity != null)
					detailsCore.Bind(activity);
				// Notes are retargeted only once the notes control is initialized. With no
				// activity, the grid gets a fresh filter view id from MainForm. Otherwise the
				// filter level All is narrowed to Selected, and any other level is kept.
				if (notesControl.IsInitialized && activity == null)
					notesControl.Grid.FilterViewId = MainForm.GetNextViewCounter();
				else if (notesControl.IsInitialized)
					notesControl.SetActivityFilter(notesControl.ActivityFilterLevel == NotesShareControl.ActivityFilterLevels.All
						? NotesShareControl.ActivityFilterLevels.Selected : notesControl.ActivityFilterLevel, activity);
				ShowTitle();
				ShowLog();
			}
		}

		/// <summary>
		/// Beside the notes, the change log of the activity (a viewer restricted to its activity
		/// base; Init fixes the restriction, so each activity gets a new viewer).
		/// </summary>
		private void ShowLog()
		{
			// The old viewer is always removed and disposed first, so at most one viewer is docked
			// at a time.
			if (logViewer != null)
			{
				Controls.Remove(logViewer);
				logViewer.Dispose();
				logViewer = null;
			}
			if (activity == null)
				return;
			logViewer = new ActivityLogViewer();
			logViewer.Dock = DockStyle.Right;
			Controls.Add(logViewer);
			// Child index 1 sets where the viewer sits in docking order relative to the other
			// docked children.
			Controls.SetChildIndex(logViewer, 1);
			logViewer.Init(activity.ActivityBaseId, 365, null, false, true, true, true);
			// The contact handler is attached before LoadTree; a click on a contact opens it in
			// the main form's contacts view.
			logViewer.ContactClicked += delegate(object sender, ActivityLogViewer.ContactClickedEventArgs e) { App.MainForm.ShowContacts(e.Contact); };
			logViewer.LoadTree();
		}

		internal void Init(Infragistics.Win.UltraWinDock.DockablePaneBase tab)
		{
			detailsCore.Init();
			notesControl.Init(NotesShareControl.ViewTypes.ActivityDetails, null, NotesShareControl.ActivityFilterLevels.Selected);
			Activity = null;
		}

		private void ShowTitle()
		{
			if (!Util.IsRowThere(activity))
			{
				lblTitle.Text = "";
				lblTeam.Text = "";
				return;
			}
			string title = activity.Name;
			if (showCrumb)
				for (Controller.InheritedActivity parent = activity.GetParentActivity(); parent != null; parent = parent.GetParentActivity())
					title = parent.Name + " > " + title;
			lblTitle.Text = title;
			// The team line lists the activity's unique share contacts, and it is blank when
			// ShowTeam is off.
			lblTeam.Text = showTeam ? "Team: " + Util.MakeContactsList(activity.GetUniqueShareContacts(true, true)) : "";
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.lblTitle = new System.Windows.Forms.Label();
			this.lblTeam = new System.Windows.Forms.Label();
			this.detailsCore = new Solnotec.ActivityDetailsCore();
			this.notesControl = new Solnotec.NotesShareControl();
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			this.lblTitle.AutoEllipsis = true;
			this.lblTitle.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblTitle.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(656, 20);
			this.lblTitle.UseMnemonic = false;
			this.lblTitle.Click += new System.EventHandler(this.lblTitle_Click);
			// 
			// lblTeam
			// 
			this.lblTeam.AutoEllipsis = true;
			this.lblTeam.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblTeam.Name = "lblTeam";
			this.lblTeam.Size = new System.Drawing.Size(656, 16);
			this.lblTeam.UseMnemonic = false;
			// 
			// detailsCore
			// 
			this.detailsCore.Dock = System.Windows.Forms.DockStyle.Top;
			this.detailsCore.Name = "detailsCore";
			this.detailsCore.Size = new System.Drawing.Size(656, 96);
			this.detailsCore.TabIndex = 0;
			// 
			// notesControl
			// 
			this.notesControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.notesControl.Name = "notesControl";
			this.notesControl.TabIndex = 1;
			// 
			// ActivityDetailsPanel
			// 
			this.Controls.Add(this.notesControl);
			this.Controls.Add(this.detailsCore);
			this.Controls.Add(this.lblTeam);
			this.Controls.Add(this.lblTitle);
			this.Name = "ActivityDetailsPanel";
			this.Size = new System.Drawing.Size(656, 224);
			this.ResumeLayout(false);
		}
		#endregion

		private void lblTitle_Click(object sender, EventArgs e)
		{
			// Nothing happens when navigation is off or no activity is shown; a row that is
			// missing or filtered out of the list stays unselected.
			if (!allowDescriptionNavigation || activity == null)
				return;
			ActivitiesList list = App.MainForm.ShowActivitiesList();
			Infragistics.Win.UltraWinGrid.UltraGridRow row = list.ActivityToRow(activity);
			if (row != null && !row.IsFilteredOut)
			{
				list.EnsureShow(row);
				row.Selected = true;
			}
		}
	}
}
