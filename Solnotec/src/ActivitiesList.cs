/*
 * A Windows Forms user control that shows the controller's activities in an Infragistics grid,
 * either as an outline tree or as a flat list. The constructor builds the designer components and
 * registers named image appearances for importance, on-my-plate and status cells. Init then
 * creates two DataViews over App.Controller.Activities, binds the one sorted by Id to the grid,
 * and watches the one sorted by LocalId for changes. It also hooks the grid, toolbar and
 * team-editor events, sets the owner and applies the starting view mode. Setting Owner before
 * initialization runs Init itself. Later, the ViewType setter rebuilds the grid for the chosen
 * mode, and SetWatermark picks the hint text from whose activities are shown.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;
using Appearance = Infragistics.Win.Appearance;

namespace Solnotec
{
	/// <summary>
	/// Displays activities in a tree or list format.
	/// UI and controller are separated through two dataviews
	/// viewed and a Controller, respectively.
	/// </summary>
	public partial class ActivitiesList : System.Windows.Forms.UserControl, IActivitiesFilterable, ISubscriber
	{
		/// <summary>
		/// Hint text for the list; the Watermark setter keeps it non-null, and SetWatermark
		/// rewrites it from the current owner.
		/// </summary>
		private string watermark = "";
		public event System.EventHandler FilterChanged;
		private string name = null;
		/// <summary>
		/// Both views are created in Init over the same activities table, so a table change reaches
		/// both; only view is bound to the grid, while treeOrderedView's ListChanged is handled.
		/// </summary>
		private DataView view, treeOrderedView;
		private ViewTypes viewType;
		public event ActivityFilteredInEventHandler ActivityFilteredIn;
		/// <summary>
		/// Static, so a subscriber hears mode changes from every instance; raised by the ViewType
		/// setter after InitList or InitTree has run.
		/// </summary>
		public static event ActivityViewChangeEventHandler ActivityViewModeChanged;
		private bool forceFullInitializeRow = false;
		private bool ownerSelectEventHandled = false;
		private UltraGridEx grid;
		private GridExDrawFilter drawFilter;
		private UltraGridCell previouslySelectedCell = null;
		private TextCellActions textCellAction = TextCellActions.Default;
		private UltraGridBand primaryBand;
		private ArrayList rowsToRefresh = new ArrayList();
		/// <summary>
		/// Id whose activities are listed; SetWatermark compares it with App.Identity.Id to tell
		/// the user's own list from a contact's.
		/// </summary>
		private int owner;
		/// <summary>
		/// Set only near the end of Init, after the view mode and user columns are applied; the
		/// Owner setter uses it to choose between a full Init and SetOwner.
		/// </summary>
		private bool isInitialized = false;
		private ActivitiesFilterManager filterManager;
		private ActivitiesFilterManager defaultFilterManager;
		private PopupControlContainerTool teamEditorContainer;
		private StateButtonTool btnMyActivities;
		private PopupMenuTool btnContactsMenu;
		/// <summary>
		/// Both comparers are built in Init with this list; the second passes true, giving the
		/// descending order.
		/// </summary>
		private ActivitiesListComparer activitiesListComparer;
		private ActivitiesListComparer activitiesListDescendingComparer;
		private Hashtable rowStructCollection = new Hashtable();
		private DateTimeEditor dueDateEditor;
		private System.Windows.Forms.Timer textCellDoubleClickTimer;
		private bool userColumnEventHandled = false;
		private bool isPrinting = false;
		private string userColumnsString;
		private bool escToDelete = false;
		private ColumnStruct[] userColumns;
		private System.Windows.Forms.Timer autoNodeExpandTimer;
		private System.Windows.Forms.Timer allowSyncTimer;
		private UltraGridRow autoNodeExpandRow = null;
		private DateTime lastSnoozeTime = Date.Tomorrow;
		private Infragistics.Win.UltraWinGrid.UltraGridRow nextRow;
		private bool allowSync = true;
		private EmbeddableTeamEditBox tempTeamEditBox = new EmbeddableTeamEditBox();
		private NotesShareControl linkedNotesControl;
		private Appearance gridAppearance = null;
		private Appearance inactiveRowAppearance = null;
		private Appearance selectedRowAppearance = null;
		private Point mouseDownPosition = Point.Empty;
		private MouseButtons mouseDownButton = MouseButtons.None;
		private bool useDropdownTeamEditorOnClose = true;
		private bool forceSaveDropdownTeamEditorOnClose = false;
		private bool debugMode = false;

		private UltraToolbarsDockArea _ActivitiesList_Toolbars_Dock_Area_Left;
		private UltraToolbarsDockArea _ActivitiesList_Toolbars_Dock_Area_Right;
		private UltraToolbarsDockArea _ActivitiesList_Toolbars_Dock_Area_Top;
		private UltraToolbarsDockArea _ActivitiesList_Toolbars_Dock_Area_Bottom;
		internal UltraToolbarsManager activitiesListToolbarsManager;
		private System.Windows.Forms.ToolTip headerToolTip;
		private System.Windows.Forms.ToolTip rowToolTip;
		private System.Windows.Forms.ToolTip cellToolTip;
		private UltraGridColumn dueDateColumn;
		private UltraGridColumn importanceColumn;
		private UltraGridColumn onMyPlateColumn;
		private UltraGridColumn subtaskColumn;
		private UltraGridColumn statusColumn;
		private UltraGridColumn nameColumn;
		private UltraGridColumn commentsColumn;
		private UltraGridColumn ownerColumn;
		private UltraGridColumn teamColumn;
		private UltraGridColumn linkedNotesColumn;
		private UltraGridColumn tentativeColumn;
		private UltraGridColumn tbdFilteredInColumn;
		private UltraGridColumn localIdColumn;
		private UltraGridColumn displayStateColumn;
		private UltraGridColumn expansionStateColumn;
		private UltraGridColumn filteredInColumn;
		private UltraGridColumn hasSubsColumn;
		private UltraGridColumn hasFilteredInDescendantColumn;
		private UltraGridColumn hasHiddenSubsColumn;
		private TeamEditor dropdownTeamEditor;
		private System.Windows.Forms.Timer autoScrollSleepTimer;
		
		#region Properties
		[ReadOnly(true)]
		public bool IsPrinting
		{
			get { return isPrinting; }
		}

		[ReadOnly(true)]
		public TextCellActions TextCellAction
		{
			get { return textCellAction; }
			set { textCellAction = value; }
		}

		public UltraGridEx Grid
		{
			get { return grid; }
		}

		public UltraGridBand PrimaryBand
		{
			get { return primaryBand; }
		}
		
		public string Watermark
		{
			get { return watermark; }
			set
			{
				// A null value becomes the empty string, so code that draws the hint never has to
				// test for null.
				if (value == null)
				{
					watermark = "";
					return;
				}

				watermark = value;
			}
		}
		
		public string ListName
		{
			get { return name; }
			set { name = value; }
		}

		[ReadOnly(true)]
		public int Owner
		{
			get { return owner; }
			set
			{
				// Assigning the current owner again does nothing, so it triggers neither Init nor
				// SetOwner.
				if (owner == value) return;

				// The first assignment initializes the whole control in tree mode, with the
				// dashboard's current filter list and the present linkedNotesControl; Init stores
				// the owner and calls SetOwner itself.
				if (!isInitialized)
				{
					Init(ViewTypes.Tree, value, linkedNotesControl,
						App.MainForm.dashboard.CurrentFilterList);
					return;
				}

				SetOwner(value);
			}
		}

		/// <summary>
		/// Read at the end of Init by SetUserColumns; Init calls Settings.Register(this) first.
		/// </summary>
		[AppSetting(ObjectId = "ListName")]
		public string UserColumns
		{
			get { return userColumnsString; }
			set { userColumnsString = value; }
		}

		internal ColumnStruct[] UserColumnStructs
		{
			get { return userColumns; }
			set { userColumns = value; }
		}

		public NotesShareControl LinkedNotesControl
		{
			get { return linkedNotesControl; }
		}
		
		#region Appearance
		[ReadOnly(true)]
		public Appearance GridAppearance
		{
			get
			{
				// Created on first read with a white background and black text; the setter
				// replaces it and calls FormatGrid so the grid picks up the new look. The two row
				// appearances below work the same way.
				if (gridAppearance == null)
				{
					gridAppearance = new Appearance();
					gridAppearance.BackColor = Color.White;					
					gridAppearance.ForeColor = Color.Black;
				}

				return gridAppearance;
			}

			set
			{
				gridAppearance = value;
				FormatGrid();
			}
		}

		[ReadOnly(true)]
		public Appearance InactiveRowAppearance
		{
			get
			{
				if (inactiveRowAppearance == null)
				{
					inactiveRowAppearance = new Appearance();
					inactiveRowAppearance.BackColor = Color.White;
					// The transparent background alpha lets whatever is behind an inactive row
					// show through, while the text stays black even when disabled.
					inactiveRowAppearance.BackColorAlpha = Alpha.Transparent;
					inactiveRowAppearance.ForeColor = Color.Black;
					inactiveRowAppearance.ForeColorDisabled = Color.Black;
				}

				return inactiveRowAppearance;
			}

			set
			{
				inactiveRowAppearance = value;
				FormatGrid();
			}
		}

		[ReadOnly(true)]
		public Appearance SelectedRowAppearance
		{
			get
			{
				if (selectedRowAppearance == null)
				{
					selectedRowAppearance = new Appearance();
					selectedRowAppearance.BackColorAlpha = Alpha.UseAlphaLevel;
					selectedRowAppearance.BackColor = Color.BlanchedAlmond;
					selectedRowAppearance.ForeColor = Color.Black;					
				}

				return selectedRowAppearance;
			}

			set
			{
				selectedRowAppearance = value;
				FormatGrid();
			}
		}
		#endregion

		[ReadOnly(true)]
		public UltraGridLayout CurrentLayout
		{
			get { return grid.DisplayLayout; }
		}

		[ReadOnly(true)]
		public DataView View
		{
			get { return view; }
		}

		[ReadOnly(true)]
		public ViewTypes ViewType
		{
			get { return viewType; }
			set
			{
				// The tools are found by key with as-casts, so a missing key or a tool of another
				// type gives null here.
				StateButtonTool listModeButton = activitiesListToolbarsManager.Tools["ListMode"] as StateButtonTool;
				StateButtonTool treeModeButton = activitiesListToolbarsManager.Tools["TreeMode"] as StateButtonTool;
				ButtonTool expandAllTool = activitiesListToolbarsManager.Tools["Expand All"] as ButtonTool;
				ButtonTool collapseAllTool = activitiesListToolbarsManager.Tools["Collapse All"] as ButtonTool;
				
				switch (value)
				{
					case ViewTypes.List:
						viewType = value;
						// Toolbar events are switched off while the Checked and Enabled flags are
						// set from code, so that these changes raise no toolbar events to the
						// control's handlers; they are switched back on before the grid is
						// rebuilt.
						activitiesListToolbarsManager.EventManager.AllEventsEnabled = false;
						listModeButton.Checked = true;
						treeModeButton.Checked = false;
						// Expand All and Collapse All apply only to the tree, so list mode
						// disables them.
						expandAllTool.SharedProps.Enabled = false;
						collapseAllTool.SharedProps.Enabled = false;
						activitiesListToolbarsManager.EventManager.AllEventsEnabled = true;	
						// viewType is stored before InitList runs, so the rebuild and the event
						// handlers see the new mode.
						InitList();	
						if (ActivitiesList.ActivityViewModeChanged != null)
							ActivitiesList.ActivityViewModeChanged(this, new ActivityViewChangeEventArgs(ActivitiesListMode.List));
						break;

					case ViewTypes.Tree:
						viewType = value;
						activitiesListToolbarsManager.EventManager.AllEventsEnabled = false;
						listModeButton.Checked = false;
						treeModeButton.Checked = true;
						expandAllTool.SharedProps.Enabled = true;
						collapseAllTool.SharedProps.Enabled = true;
						activitiesListToolbarsManager.EventManager.AllEventsEnabled = true;	
						InitTree();	
						if (ActivitiesList.ActivityViewModeChanged != null)
							ActivitiesList.ActivityViewModeChanged(this, new ActivityViewChangeEventArgs(ActivitiesListMode.Outlined));
						break;

					default:
						// Any other enum value throws before the field changes, and the toolbar is
						// left untouched.
						throw new Exception("Unsupported viewType: " + viewType);
				}
			}
		}

		public int LastRowIndex
		{
			// -1 when the grid has no rows.
			get { return grid.Rows.Count - 1; }
		}

		[ReadOnly(true)]
		public bool IsInitialized
		{
			get { return isInitialized; }
		}

		internal RichTextEditor TeamRichTextEditor
		{
			// A direct cast, so it throws if the team column's editor is not a RichTextEditor; the
			// two properties below use as-casts and give null instead.
			get { return (RichTextEditor)teamColumn.Editor; }
		}

		internal EmbeddableTeamEditBox TeamEditBox
		{
			get { return TeamRichTextEditor.RichTextBoxEditor as EmbeddableTeamEditBox; }
		}

		internal EmbeddableRichTextBox TeamEditBoxRenderer
		{
			get { return TeamRichTextEditor.RichTextBoxRenderer as EmbeddableRichTextBox; }
		}

		private Controller.InheritedActivity ActivityTeamBeingEdited
		{
			get
			{
				// Null while the team editor is not editing a cell.
				if (TeamRichTextEditor.ElementBeingEdited == null)
					return null;

				CellUIElement cellElement =
					TeamRichTextEditor.ElementBeingEdited.OwnerContext as CellUIElement;

				// The editor can be in use without a grid cell as its owner context; that case
				// also gives null.
				if (cellElement == null)
					return null;

				return RowToActivity(cellElement.Row);
			}
		}		
		#endregion

		#region Constructor
		public ActivitiesList()
		{
			// Must come first, because the grid, toolbar manager and components container used
			// below are created there.
			InitializeComponent();

			// Created with the components container, so they are disposed along with the control.
			textCellDoubleClickTimer = new System.Windows.Forms.Timer(components);
			autoNodeExpandTimer = new System.Windows.Forms.Timer(components);
			allowSyncTimer = new System.Windows.Forms.Timer(components);

			//
			// Importance
			//
			Appearance appearance = grid.DisplayLayout.Appearances.Add("importance0");
			// Keys importance0 to importance3 name layout-wide appearances; each one is also given
			// to the matching toolbar tool, so the menu icon and the cell icon are the same
			// object.
			appearance.Image = Images.GetBitmap("ActivitiesList.importance_none.bmp");
			activitiesListToolbarsManager.Tools["No Importance"].SharedProps.AppearancesSmall.Appearance = appearance;

			appearance = grid.DisplayLayout.Appearances.Add("importance1");
			appearance.Image = Images.GetBitmap("ActivitiesList.importance_want.bmp");
			activitiesListToolbarsManager.Tools["Want To Do"].SharedProps.AppearancesSmall.Appearance = appearance;

			appearance = grid.DisplayLayout.Appearances.Add("importance2");
			appearance.Image = Images.GetBitmap("ActivitiesList.importance_should.bmp");
			activitiesListToolbarsManager.Tools["Should Do"].SharedProps.AppearancesSmall.Appearance = appearance;

			appearance = grid.DisplayLayout.Appearances.Add("importance3");
			appearance.Image = Images.GetBitmap("ActivitiesList.importance_must.bmp");
			activitiesListToolbarsManager.Tools["Must Do"].SharedProps.AppearancesSmall.Appearance = appearance;

			//
			// On my plate
			//
			appearance = grid.DisplayLayout.Appearances.Add("omp0");
			// omp0, omp1 and omp_snoozed are the images for the on-my-plate cell states.
			appearance.Image = Images.GetBitmap("ActivitiesList.offmyplate.bmp");

			appearance = grid.DisplayLayout.Appearances.Add("omp1");
			appearance.Image = Images.GetBitmap("ActivitiesList.onmyplate.bmp");

			appearance = grid.DisplayLayout.Appearances.Add("omp_snoozed");
			appearance.Image = Images.GetBitmap("snoozed.bmp");

			//
			// Status
			//
			int statusCount = Enum.GetValues(typeof(Controller.Statuses)).Length;
			// Status values are assumed to run from 0 to count-1 without gaps: for i = 2, the key
			// is status2 and the image is ActivitiesList.status_16x16_ plus the lowercased name of
			// value 2. A gap would make Enum.GetName return null, and ToLower would then throw.
			for (int i = 0; i < statusCount; i++)
			{
				string statusName = Enum.GetName(typeof(Controller.Statuses), i);
				appearance = grid.DisplayLayout.Appearances.Add(string.Format("status{0}", i));
				appearance.Image = Images.GetBitmap(
					string.Format("ActivitiesList.status_16x16_{0}.bmp", statusName.ToLower()));
			}

			//
			// Generic buttons
			//
			appearance = grid.DisplayLayout.Appearances.Add("genericButton_visibleAndActive");
			// Two generic button looks: one drawn at its alpha level, and one with a fully
			// transparent image and foreground, which hides the button while its cell keeps its
			// space.
			appearance.ForegroundAlpha = Alpha.UseAlphaLevel;
			appearance.ImageAlpha = Alpha.UseAlphaLevel;

			appearance = grid.DisplayLayout.Appearances.Add("genericButton_hiddenAndInactive");
			appearance.ForegroundAlpha = Alpha.Transparent;
			appearance.ImageAlpha = Alpha.Transparent;

			// Looked up by key with as-casts, so a missing tool leaves the field null.
			btnMyActivities = activitiesListToolbarsManager.Tools["My Activities"] as StateButtonTool;
			btnContactsMenu = activitiesListToolbarsManager.Tools["contacts"] as PopupMenuTool;
		}
		#endregion
		
		#region Inherited Methods
		public void Init(ViewTypes viewType, int owner,
			NotesShareControl linkedNotesControl, Controller.InheritedFilterList currentFilterList)
		{
			Settings.Register(this);
			// Paired with ResumeLayout and EndUpdate further down; EndUpdate waits until the view
			// mode and user columns are applied, so the grid repaints once.
			grid.BeginUpdate();
			SuspendLayout();
			
			view = new DataView(App.Controller.Activities);
			treeOrderedView = new DataView(App.Controller.Activities);
			this.viewType = viewType;
			this.owner = owner;
			this.linkedNotesControl = linkedNotesControl;

			// The grid does not follow the CurrencyManager position, so grid selection and binding
			// position do not drive each other.
			grid.SyncWithCurrencyManager = false;
			// Both handlers are attached before DataSource is set, so they run for the first
			// layout and the first rows.
			grid.InitializeLayout += new InitializeLayoutEventHandler(grid_InitializeLayout);		
			grid.InitializeRow += new InitializeRowEventHandler(grid_InitializeRow);

			// We maintain the view and treeOrder by the id and localId properties, respectively.
			view.Sort = "Id";
			treeOrderedView.Sort = "LocalId";
						
			// the grid is our view.
			grid.DataMember = "";
			// Only the top band is shown, even if the table exposes relations.
			grid.DisplayLayout.MaxBandDepth = 1;

			// these don't get turned off by the designer
			grid.EventManager.SetEnabled(GridEventIds.GotFocus, false);
			
			// Hooked before the grid is bound, so no change to the LocalId-ordered view is missed.
			treeOrderedView.ListChanged += new ListChangedEventHandler(treeOrderedView_ListChanged);
			grid.DataSource = view;
			App.Controller.RegisterBinding(this, App.Controller.Activities);
			grid.UpdateMode = UpdateMode.OnCellChange;
			// Band 0 exists only once DataSource is set.
			primaryBand = grid.DisplayLayout.Bands[0];
			InitializeFilterManager(currentFilterList);
			
			//
			// TeamEdit
			// 
			teamEditorContainer = activitiesListToolbarsManager.Tools["TeamEditorPCC"] as PopupControlContainerTool;
			teamEditorContainer.AfterToolCloseup += new Infragistics.Win.UltraWinToolbars.ToolDropdownEventHandler(teamEditorContainer_AfterToolCloseup);
			dropdownTeamEditor.OKClicked += new EventHandler(dropdownTeamEditor_OKClicked);
			dropdownTeamEditor.CancelClicked += new EventHandler(dropdownTeamEditor_CancelClicked);
			
			activitiesListComparer = new ActivitiesListComparer(this);
			activitiesListDescendingComparer = new ActivitiesListComparer(this, true);
			SetColumns();
			FormatGrid();

			// The creation filter gets the viewType parameter, which is the mode before the
			// preference switch below may change it.
			grid.CreationFilter = new GridExCreationFilter(grid, this, viewType);
			grid.DrawFilter = drawFilter = new GridExDrawFilter(grid, this);

			// These handlers need the team column's editor, so they come after SetColumns.
			TeamRichTextEditor.BeforeEnterEditMode +=
				new System.ComponentModel.CancelEventHandler(TeamRichTextEditor_BeforeEnterEditMode);
			TeamRichTextEditor.AfterEnterEditMode +=
				new EventHandler(TeamRichTextEditor_AfterEnterEditMode);
			TeamRichTextEditor.BeforeExitEditMode +=
				new Infragistics.Win.BeforeExitEditModeEventHandler(TeamRichTextEditor_BeforeExitEditMode);

			PopulateContactsDropList();
			
			//
			// Toolbars
			//
			activitiesListToolbarsManager.ToolKeyPress += new ToolKeyPressEventHandler(activitiesListToolbarsManager_ToolKeyPress);
			activitiesListToolbarsManager.ToolClick += new ToolClickEventHandler(activitiesListToolbarsManager_ToolClick);
			activitiesListToolbarsManager.ToolValueChanged +=
				new ToolEventHandler(activitiesListToolbarsManager_ToolValueChanged);
			activitiesListToolbarsManager.BeforeToolDropdown += new BeforeToolDropdownEventHandler(activitiesListToolbarsManager_BeforeToolDropdown);
			activitiesListToolbarsManager.AfterToolCloseup += new Infragistics.Win.UltraWinToolbars.ToolDropdownEventHandler(activitiesListToolbarsManager_AfterToolCloseup);
			
			//
			// Grid
			//
			grid.MouseDown += new MouseEventHandler(grid_MouseDown);
			grid.MouseEnterElement += new UIElementEventHandler(grid_MouseEnterElement);
			grid.MouseLeaveElement += new UIElementEventHandler(grid_MouseLeaveElement);
			grid.KeyDown += new KeyEventHandler(grid_KeyDown);
			grid.AfterPerformAction += new AfterUltraGridPerformActionEventHandler(grid_AfterPerformAction);
			grid.BeforeCellActivate += new CancelableCellEventHandler(grid_BeforeCellActivate);
			grid.BeforeSelectChange += new BeforeSelectChangeEventHandler(grid_BeforeSelectChange);
			grid.AfterSelectChange += new AfterSelectChangeEventHandler(grid_AfterSelectChange);
			grid.BeforeRowActivate += new RowEventHandler(grid_BeforeRowActivate);
			grid.AfterRowActivate += new EventHandler(grid_AfterRowActivate);
			grid.BeforeRowDeactivate += new System.ComponentModel.CancelEventHandler(grid_BeforeRowDeactivate);
			grid.ExpansionClick += new ExpansionClickEventHandler(grid_ExpansionClick);
			grid.SelectionDrag += new System.ComponentModel.CancelEventHandler(grid_SelectionDrag);
			grid.AllowDrop = true;
			grid.DragOver += new DragEventHandler(grid_DragOver);
			grid.DragDrop += new DragEventHandler(grid_DragDrop);
			grid.DragLeave += new EventHandler(grid_DragLeave);		
			grid.DragEnter += new DragEventHandler(grid_DragEnter);		
			grid.QueryContinueDrag += new QueryContinueDragEventHandler(grid_QueryContinueDrag);
			grid.BeforeSortChange += new BeforeSortChangeEventHandler(grid_BeforeSortChange);
			grid.ControlAdded += new ControlEventHandler(grid_ControlAdded);
			grid.ControlRemoved += new ControlEventHandler(grid_ControlRemoved);

			// With the preference on, a text cell is entered by an automatic double click;
			// otherwise selecting and editing are separate steps.
			textCellAction = App.Preferences.NameColumnAutoEdit
				? TextCellActions.AutoDoubleClick
				: TextCellActions.SeparateSelectAndEdit;
			
			// Uses the system double-click time, so a second click within that span can be told
			// from two single clicks.
			textCellDoubleClickTimer.Interval = SystemInformation.DoubleClickTime;
			textCellDoubleClickTimer.Tick += new EventHandler(textCellDoubleClickTimer_Tick);
			grid.Click += new EventHandler(grid_Click);
			grid.DoubleClick += new EventHandler(grid_DoubleClick);
			grid.AfterEnterEditMode += new EventHandler(grid_AfterEnterEditMode);
			grid.BeforeExitEditMode += new Infragistics.Win.UltraWinGrid.BeforeExitEditModeEventHandler(grid_BeforeExitEditMode);
			grid.AfterExitEditMode += new EventHandler(grid_AfterExitEditMode);
			grid.AfterColPosChanged += new Infragistics.Win.UltraWinGrid.AfterColPosChangedEventHandler(grid_AfterColPosChanged);
			
			// A node is expanded automatically after 500 ms, the timer's tick interval.
			autoNodeExpandTimer.Interval = 500;
			autoNodeExpandTimer.Tick += new EventHandler(autoNodeExpandTimer_Tick);
			// GotFocus was switched off at the start of Init; it is switched back on once the grid
			// is set up.
			grid.EventManager.SetEnabled(GridEventIds.GotFocus, true);


			// Runs after the binding and filter setup, then sets the owner and the my/theirs
			// buttons for it.
			Subscribe();
			SetOwner(owner);
			SetMyTheirsButtons();

			ResumeLayout();

			// Highest precedence at startup is the ActivitiesListMode setting.
			switch (App.Preferences.StartActivitiesListMode)
			{
				case ActivitiesListMode.List:
					ViewType = ViewTypes.List;
					break;

				case ActivitiesListMode.Outlined:
					ViewType = ViewTypes.Tree;
					break;

				// With Last, a saved List gives list mode and any other saved value gives tree
				// mode. A preference outside these three cases leaves the viewType parameter as it
				// is, and the ViewType setter does not run.
				case ActivitiesListMode.Last:
					ViewType = (App.Preferences.LastActivitiesListMode == ActivitiesListMode.List)
						? ViewTypes.List : ViewTypes.Tree;
					break;
			}

			// User columns are applied after the mode switch; that switch rebuilds the grid
			// through InitList or InitTree.
			SetUserColumns(UserColumns);
			isInitialized = true;
			grid.EndUpdate();

			// ensure that the filter is applied
			FilterManager = currentFilterList.ActivitiesFilterManager;
			// Assigning the manager is not enough by itself; raising the expression change makes
			// the current filter run on the newly bound rows.
			FilterManager.OnExpressionChanged();

			// Context menus
			activitiesListToolbarsManager.SetContextMenuUltra(grid, "RowContextMenu");

			// Sets up the timer that allows for things to be synced.
			allowSyncTimer.Interval = 10000;
			allowSyncTimer.Tick += new EventHandler(allowSyncTimer_Tick);
		}
		#endregion

		#region Watermark
		/// <summary>
		/// Sets the hint text shown in the list, depending on whether
		/// the user views his own activities or those of a contact.
		/// </summary>
		internal void SetWatermark()
		{
			// The list is drawn again, with the new hint or (with the preference off) none.
			grid.Invalidate();
			// The contact is looked up before the check but used only when the owner is not the
			// current user.
			Controller.InheritedContact contact =
				(Controller.InheritedContact)App.Controller.Contacts.FindById(owner);

			// Own list: with NewActivityOnClick on, the joined text reads "Click here, click
			// "New", or press Ctrl+N..."; with it off, it reads "Click "New", or press Ctrl+N...".
			if (owner == App.Identity.Id)
			{
				if (App.Preferences.NewActivityOnClick)
					watermark = "Click here, c";
				else
					watermark = "C";

				watermark += "lick \"New\", or press Ctrl+N to create a new activity.\r\nActivities can be to-do's, goals, appointments --\r\nanything you want to remember to act on.";
				return;
			}

			// A contact's list shows only whose activities are being viewed, with no creation
			// hint.
			watermark = string.Format("You are now viewing the activities of {0}", contact.Alias);
		}
		#endregion

	}
}
