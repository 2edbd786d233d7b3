/*
 * Holds the grid test helpers nested in ActivitiesList.Tester, which drive the grid with simulated
 * mouse and keyboard input, plus the row and column state holders and enums the list uses. It also
 * holds ActivitiesListContainer, which stacks the activities list above an activity details panel
 * with a splitter between them. Init must run after construction, because it connects controls
 * that InitializeComponent only creates. After Init, selection events from the list push the first
 * selected activity into the details panel. The top panel height is cached in a field that follows
 * splitter drags and can be set through TopPanelHeight.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinDock;

namespace Solnotec
{
	public partial class ActivitiesList : System.Windows.Forms.UserControl, IActivitiesFilterable, ISubscriber
	{
		public partial class Tester
		{
			/// <summary>
			/// Scans the grid's Rows collection in order and returns the first match, or null if
			/// none matches. object.Equals compares boxed values by type and value, so an int 5
			/// matches a cell holding int 5 but not one holding long 5.
			/// </summary>
			internal UltraGridRow FindRowByCellValue(string columnName, object val)
			{
				foreach (UltraGridRow row in this.list.grid.Rows)
				{
					if (object.Equals(row.Cells[columnName].Value, val))
						return row;
				}
				return null;
			}

			/// <summary>
			/// The cell is activated before EnterEditMode because edit mode applies to the active
			/// cell. SendWait waits until the typed text is processed, and SendKeys treats
			/// characters such as + ^ % ~ and braces as key codes. CommitRow then saves the edit.
			/// </summary>
			internal void SetCellText(UltraGridRow row, string columnName, string text)
			{
				UltraGridCell cell = row.Cells[columnName];
				TestingWindow.MoveCursor(this.list.grid, cell.GetUIElement().Rect, 200);
				cell.Activate();
				this.list.grid.PerformAction(UltraGridAction.EnterEditMode);
				SendKeys.SendWait(text);
				this.list.grid.PerformAction(UltraGridAction.CommitRow);
			}

			/// <summary>
			/// Same as the overload above, but sends one extra key to the grid after the text and
			/// before the commit, for example Enter or Tab.
			/// </summary>
			internal void SetCellText(UltraGridRow row, string columnName, string text, Keys key)
			{
				UltraGridCell cell = row.Cells[columnName];
				TestingWindow.MoveCursor(this.list.grid, cell.GetUIElement().Rect, 200);
				cell.Activate();
				this.list.grid.PerformAction(UltraGridAction.EnterEditMode);
				SendKeys.SendWait(text);
				this.list.grid.SendKeyDown(new KeyEventArgs(key));
				this.list.grid.PerformAction(UltraGridAction.CommitRow);
			}

			/// <summary>
			/// Clicks 2 pixels inside the cell's top-left corner, so a cell rect at (100, 40) is
			/// clicked at (102, 42).
			/// </summary>
			internal void ClickCellButton(UltraGridRow row, string columnName)
			{
				UltraGridCell cell = row.Cells[columnName];
				Rectangle rect = cell.GetUIElement().Rect;
				Point point = new Point(rect.X + 2, rect.Y + 2);
				TestingWindow.ClickControl(this.list.grid, point);
			}

			/// <summary>
			/// The row must have an "Importance" column, because that cell is always the
			/// double-click target.
			/// </summary>
			internal void DoubleClickRow(UltraGridRow row)
			{
				UltraGridCell cell = row.Cells["Importance"];
				Rectangle rect = cell.GetUIElement().Rect;
				Point point = new Point(rect.X + 2, rect.Y + 2);
				TestingWindow.DoubleClickControl(this.list.grid, point);
			}

			/// <summary>
			/// Records the grid's active cell in activeCell each time cell activation changes.
			/// </summary>
			private void grid_AfterCellActivate(object sender, System.EventArgs e)
			{
				this.activeCell = this.list.grid.ActiveCell;
			}
		}

		/// <summary>
		/// A class, not a struct, so every holder of a RowStruct sees changes made through any
		/// other reference.
		/// </summary>
		internal class RowStruct
		{
			public int id;
			public ActivitiesList.DisplayStates displayState;
			public ActivitiesList.ExpansionStates expansionState;
			public bool filteredIn;
			public bool hasSubs;
			public bool hasFilteredInDescendant;
			public bool hasHiddenSubs;

			public RowStruct(int id, ActivitiesList.DisplayStates displayState, ActivitiesList.ExpansionStates expansionState, bool filteredIn, bool hasSubs, bool hasFilteredInDescendant, bool hasHiddenSubs)
			{
				this.id = id;
				this.displayState = displayState;
				this.expansionState = expansionState;
				this.filteredIn = filteredIn;
				this.hasSubs = hasSubs;
				this.hasFilteredInDescendant = hasFilteredInDescendant;
				this.hasHiddenSubs = hasHiddenSubs;
			}

			/// <summary>
			/// Defaults a new row to hidden and collapsed, with every flag false.
			/// </summary>
			public RowStruct(int id) : this(id, ActivitiesList.DisplayStates.Hidden, ActivitiesList.ExpansionStates.Collapsed, false, false, false, false)
			{
			}
		}

		/// <summary>
		/// A value type, so SetCaption changes only the copy it is called on; a copy taken from a
		/// List indexer leaves the stored element unchanged.
		/// </summary>
		internal struct ColumnStruct
		{
			public string key;
			public bool visible;
			public int width;
			public string caption;

			public ColumnStruct(string key, bool visible, int width, string caption)
			{
				this.key = key;
				this.visible = visible;
				this.width = width;
				this.caption = caption;
			}

			public void SetCaption(string newCaption)
			{
				this.caption = newCaption;
			}
		}

		public delegate void ActivitiesSelectedEventHandler(object sender, ActivitiesList.ActivitiesSelectedEventArgs e);
		public delegate void ActivityFilteredInEventHandler(object sender, ActivitiesList.ActivityFilteredInEventArgs e);
		public delegate void ActivityViewChangeEventHandler(object sender, ActivitiesList.ActivityViewChangeEventArgs e);
		private delegate Controller.InheritedActivity AddNewDelegate(Controller.InheritedActivity activityBefore, Controller.RelativeActivityRelations relativeType);
		public delegate int ApplyToChildrenCallback(Controller.InheritedActivity activity, int newValue);

		public enum ContactActions
		{
			ShowActivitiesList = 0,
		}

		public enum DisplayStates
		{
			Hidden = 0,
			Stub = 1,
			Visible = 2,
		}

		public enum ExpansionStates
		{
			None = 0,
			Collapsed = 1,
			Partial = 2,
			Expanded = 3,
		}

		public delegate void OwnerChangedEventHandler(object sender, ActivitiesList.OwnerChangedEventArgs e);

		public enum TextCellActions
		{
			Default = 0,
			SeparateSelectAndEdit = 1,
			AutoDoubleClick = 2,
			SSAENameADCOthers = 3,
		}

		public enum ViewTypes
		{
			List = 0,
			Tree = 1,
		}
	}

	/// <summary>
	/// Summary description for ActivitiesListContainer.
	/// </summary>
	public class ActivitiesListContainer : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Panel panelTop;
		private System.Windows.Forms.Splitter splitter;
		private System.Windows.Forms.Panel panelBottom;
		internal ActivitiesList activitiesList;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private Infragistics.Win.UltraWinDock.DockablePaneBase tab = null;
		/// <summary>
		/// Starts at 280, the same as panelTop's designer height.
		/// </summary>
		private int topPanelHeight = 280;
		internal ActivityDetailsPanel activityDetails;

		public ActivitiesListContainer()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// activityDetails must already exist, because its NotesControl is passed to the list, so
		/// this runs after InitializeComponent. ActivityViewModeChanged is subscribed through the
		/// type name, so it is a static event shared by all lists. SelectFirst is called after both
		/// subscriptions, so that if it raises the selection event, the details panel receives it.
		/// </summary>
		internal void Init(DockablePaneBase tab, Controller.InheritedFilterList currentFilterList)
		{
			this.tab = tab;

			this.splitter.BackColor = App.MainForm.mainFormDockManager.SplitterBarAppearance.BackColor;
			this.splitter.BorderStyle = BorderStyle.FixedSingle;
			
			this.activitiesList.Name = "ActivitiesList";
			this.activitiesList.Init(ActivitiesList.ViewTypes.Tree, App.Identity.Id, this.activityDetails.NotesControl, currentFilterList);

			this.activityDetails.Init(tab);
		    this.activityDetails.AllowDescriptionNavigation = false;

			this.activitiesList.ActivitiesSelectedEvent += new ActivitiesList.ActivitiesSelectedEventHandler(activitiesList_ActivitiesSelectedEvent);
			ActivitiesList.ActivityViewModeChanged += new ActivitiesList.ActivityViewChangeEventHandler(ActivitiesList_ActivityViewModeChanged);
			this.activitiesList.SelectFirst(true);
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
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
			this.panelTop = new System.Windows.Forms.Panel();
			this.activitiesList = new Solnotec.ActivitiesList();
			this.splitter = new System.Windows.Forms.Splitter();
			this.panelBottom = new System.Windows.Forms.Panel();
			this.activityDetails = new Solnotec.ActivityDetailsPanel();
			this.panelTop.SuspendLayout();
			this.panelBottom.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelTop
			// 
			this.panelTop.BackColor = System.Drawing.SystemColors.Control;
			this.panelTop.Controls.Add(this.activitiesList);
			this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelTop.Location = new System.Drawing.Point(0, 0);
			this.panelTop.Name = "panelTop";
			this.panelTop.Size = new System.Drawing.Size(776, 280);
			this.panelTop.TabIndex = 0;
			// 
			// activitiesList
			// 
			this.activitiesList.Dock = System.Windows.Forms.DockStyle.Fill;
			this.activitiesList.ListName = null;
			this.activitiesList.Location = new System.Drawing.Point(0, 0);
			this.activitiesList.Name = "activitiesList";
			this.activitiesList.Size = new System.Drawing.Size(776, 280);
			this.activitiesList.TabIndex = 0;
			this.activitiesList.UserColumns = null;
			this.activitiesList.Watermark = "";
			// 
			// splitter
			// 
			this.splitter.Dock = System.Windows.Forms.DockStyle.Top;
			this.splitter.Location = new System.Drawing.Point(0, 280);
			this.splitter.Name = "splitter";
			this.splitter.Size = new System.Drawing.Size(776, 8);
			this.splitter.TabIndex = 1;
			this.splitter.TabStop = false;
			this.splitter.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitter_SplitterMoved);
			// 
			// panelBottom
			// 
			this.panelBottom.Controls.Add(this.activityDetails);
			this.panelBottom.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelBottom.Location = new System.Drawing.Point(0, 288);
			this.panelBottom.Name = "panelBottom";
			this.panelBottom.Size = new System.Drawing.Size(776, 272);
			this.panelBottom.TabIndex = 2;
			// 
			// activityDetails
			// 
			this.activityDetails.BackColor = System.Drawing.SystemColors.Control;
			this.activityDetails.Dock = System.Windows.Forms.DockStyle.Fill;
			this.activityDetails.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.activityDetails.Location = new System.Drawing.Point(0, 0);
			this.activityDetails.Name = "activityDetails";
			this.activityDetails.PanelName = "Activities";
			this.activityDetails.ShowCrumb = false;
			this.activityDetails.ShowTeam = true;
			this.activityDetails.Size = new System.Drawing.Size(776, 272);
			this.activityDetails.TabIndex = 0;
			// 
			// ActivitiesListContainer
			// 
			this.Controls.Add(this.panelBottom);
			this.Controls.Add(this.splitter);
			this.Controls.Add(this.panelTop);
			this.Name = "ActivitiesListContainer";
			this.Size = new System.Drawing.Size(776, 560);
			this.panelTop.ResumeLayout(false);
			this.panelBottom.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// An empty selection clears the details panel; otherwise only the first selected activity
		/// is shown.
		/// </summary>
		private void activitiesList_ActivitiesSelectedEvent(object sender, ActivitiesList.ActivitiesSelectedEventArgs e)
		{
			if (e.SelectedActivities.Length == 0)
			{
				this.activityDetails.Activity = null;
				return;
			}
			Controller.InheritedActivity activity = e.SelectedActivities[0];
			this.activityDetails.Activity = activity;
		}

		/// <summary>
		/// Hidden from the property browser and from designer serialization, so the designer never
		/// writes this value; the AppSetting attribute gives it a default of 215 under the object
		/// id "Activities".
		/// </summary>
		[
		System.ComponentModel.Browsable(false),
		System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		AppSetting(DefaultValue=215, ObjectId="Activities")
		]
		public int TopPanelHeight
		{
			get { return this.topPanelHeight;  }
			// The chained assignment sets the field first, then gives the panel the same height.
			set { this.panelTop.Height = this.topPanelHeight = value; }
		}

		/// <summary>
		/// Keeps the cached height equal to the panel after a user drag, so TopPanelHeight returns
		/// the dragged height.
		/// </summary>
		private void splitter_SplitterMoved(object sender, System.Windows.Forms.SplitterEventArgs e)
		{
			this.topPanelHeight = this.panelTop.Height;
		}

		/// <summary>
		/// The event is static and fires for every list, so the sender check limits it to this
		/// container's own list. The crumb is shown only in List mode.
		/// </summary>
		private void ActivitiesList_ActivityViewModeChanged(object sender, ActivitiesList.ActivityViewChangeEventArgs e)
		{
			if (sender == this.activitiesList)
				this.activityDetails.ShowCrumb = (e.ViewMode == Solnotec.ActivitiesListMode.List);
		}
	}
}
