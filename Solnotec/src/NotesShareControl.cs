/*
 * Hosts a notes grid with a main toolbar and a rich-text formatting toolbar, filters the shown
 * notes by a reference activity, and keeps that filter current as activity–note links and activity
 * relations change. The constructor only builds the designer layout; Init must run next, because
 * it finds the toolbar tools by key, fills the font and size lists, initialises the grid, applies
 * the first filter and subscribes to controller events. SetActivityFilter marks the notes linked
 * to the chosen activities with a fresh view id and hands that id to the grid, and the controller
 * event handlers add to or rebuild that marking. While a note is edited, curFont and the Tag on
 * each container tool hold the formatting state that the selection, dropdown and click handlers
 * pass between them. Unsubscribe runs when the parent form closes.
 */
using System;
using System.Data;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinEditors;
using static Solnotec.Controller;

namespace Solnotec
{
	/// <summary>
	/// Summary description for NotesShareControl.
	/// </summary>
	public class NotesShareControl : System.Windows.Forms.UserControl, ISubscriber
	{
		/// <summary>
		/// Chooses the mode set by Init: ActivityDetails also subscribes to activity-relation
		/// events, shows the row unlink tool and hides Show In Notebook in the row context menu.
		/// </summary>
		public enum ViewTypes
		{
			Journal,
			ActivityDetails
		}

		/// <summary>
		/// All clears the grid's filter view id; Selected marks notes linked to the reference
		/// activity; SelectedAndSubs marks notes linked to the list that
		/// referenceActivity.GetDescendants(true) returns.
		/// </summary>
		public enum ActivityFilterLevels
		{
			All,
			SelectedAndSubs,
			Selected
		}
		/// <summary>
		/// Display height given to every blank note and restored by Reduce Displayed Height.
		/// </summary>
		private const int defaultHeight = 40;
		[ReadOnly(true)]
		public ActivityFilterLevels ActivityFilterLevel
		{
			get { return activityFilterLevel; }
			// Assigning the current level does nothing; any other level goes through
			// SetActivityFilter with the stored reference activity, which also updates the
			// checkbox.
			set 
			{
				if(value != activityFilterLevel)
				{
					this.SetActivityFilter(value, referenceActivity);
				}
			}
		}
		internal UltraToolbarsManager ultraToolbarsManager1;
		private UltraToolbarsDockArea _NotesControl_Toolbars_Dock_Area_Top;
		private UltraToolbarsDockArea _NotesControl_Toolbars_Dock_Area_Bottom;
		private UltraToolbarsDockArea _NotesControl_Toolbars_Dock_Area_Left;
		private UltraToolbarsDockArea _NotesControl_Toolbars_Dock_Area_Right;

		[ReadOnly(true)]
		public bool IsInitialized { get { return isInitialized; } }
		/// <summary>
		/// The getter passes straight through to the grid; only the setter maps null to an empty
		/// string.
		/// </summary>
		public string Watermark 
		{
			get { return grid.Watermark; }
			set 
			{
				if(value == null)
				{
					grid.Watermark = "";
				}
				else
				{
					grid.Watermark = value;
				}
			}
		}

		/// <summary>
		/// Looks the toolbar up by the key "tlbEdit" each time, so the key must match the toolbar
		/// built in InitializeComponent.
		/// </summary>
		public bool FormattingToolbarVisible
		{
			get { return ultraToolbarsManager1.Toolbars["tlbEdit"].Visible; }
			set { ultraToolbarsManager1.Toolbars["tlbEdit"].Visible = value; }
		}

		public bool UnlinkToolVisible
		{
			get { return ultraToolbarsManager1.Tools["Unlink"].SharedProps.Visible; }
			set { ultraToolbarsManager1.Tools["Unlink"].SharedProps.Visible = value; }
		}

		public bool FilterToolVisible
		{
			get { return ultraToolbarsManager1.Tools["FilterBySelectedActivity"].SharedProps.Visible; }
			set { ultraToolbarsManager1.Tools["FilterBySelectedActivity"].SharedProps.Visible = value; }
		}

		/// <summary>
		/// Starts at All and changes only at the end of SetActivityFilter, after the grid filter
		/// has been rebuilt.
		/// </summary>
		private ActivityFilterLevels activityFilterLevel = ActivityFilterLevels.All;
		private bool isInitialized = false;

		private NotesGrid grid;
		[ReadOnly(true)]
		public NotesGrid Grid { get { return grid; }}
		private System.ComponentModel.IContainer components;
		private UltraToolbarsDockArea _RTEditCtl_Toolbars_Dock_Area_Left;
		private UltraToolbarsDockArea _RTEditCtl_Toolbars_Dock_Area_Right;
		private UltraToolbarsDockArea _NotesGrid_Toolbars_Dock_Area_Bottom;
		private UltraToolbarsDockArea ultraToolbarsDockArea1;
		private UltraToolbarsDockArea ultraToolbarsDockArea2;
		private IEmbeddableRichTextBox rtfEditor;
		private UltraToolbar tlbEdit;
		private ButtonTool toolEndEdit;
		private ButtonTool toolCancelEdit;

		private PopupControlContainerTool toolFontContainer;
		private ListBox toolFontContents;
		private PopupControlContainerTool toolSizeContainer;
		private ListBox toolSizeContents;
		private PopupColorPickerTool toolColor;
		private StateButtonTool toolBold;
		private StateButtonTool toolItalic;
		private StateButtonTool toolUnderline;
		private StateButtonTool toolLeft;
		private StateButtonTool toolCenter;
		private StateButtonTool toolRight;
		private StateButtonTool toolBullets;
		private UltraCheckEditor chkFilterBySelectedActivity;
		private ToolTip toolTip;

		/// <summary>
		/// Must stay in ascending order: GetClosestFontSizeIndex walks it upward and compares each
		/// entry with the one before it. The size list shows these values as boxed ints, which the
		/// click handlers cast back to int.
		/// </summary>
		private int[] fontSizes = new int[] {6, 8,9,10,11,12,14,16,18,20,22,24,26,28,36,48,72};

		private ViewTypes viewType;
		/// <summary>
		/// Set by Init and by any SetActivityFilter call with a level other than All; used for
		/// new-note links, unlink confirmation and the note editor.
		/// </summary>
		private InheritedActivity referenceActivity;

		public NotesShareControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		// Initialize
		public void Init(ViewTypes viewType, InheritedActivity referenceActivity, ActivityFilterLevels initialLevel)
		{
			// The cursor is restored only at the end of Init, so an exception here leaves the wait
			// cursor on the form. FindForm must not be null when Init runs.
			this.FindForm().Cursor = Cursors.WaitCursor;
			this.SuspendLayout();
			// viewType is stored before Subscribe runs further down, since Subscribe reads it to
			// decide whether to listen to relation events.
			this.viewType = viewType;
			this.referenceActivity = referenceActivity;

			grid.Grid.Click += new System.EventHandler(this.Grid_Click);
			grid.Grid.DoubleClick += new System.EventHandler(this.Grid_DoubleClick);

			grid.Grid.SelectionDrag += new System.ComponentModel.CancelEventHandler(Grid_SelectionDrag);
			grid.Grid.MouseDown += new MouseEventHandler(this.Grid_MouseDown);

			// Get toolbar handles
			foreach( ToolBase tool in ultraToolbarsManager1.Tools )
			{
				// A tool whose key matches no case is skipped, and an `as` cast of the wrong tool
				// type leaves the field null. Later code uses toolFontContainer,
				// toolSizeContainer, toolColor and the state buttons without null checks, so the
				// designer keys and types must match these cases.
				switch(tool.Key)
				{
					case "Font":
						toolFontContainer		= tool as PopupControlContainerTool;
						break;
					case "FontSize":
						toolSizeContainer		= tool as PopupControlContainerTool;
						break;
					case "Color":
						toolColor				= tool as PopupColorPickerTool;
						break;
					case "Bold":
						toolBold				= tool as StateButtonTool;
						break;
					case "Italic":
						toolItalic				= tool as StateButtonTool;
						break;
					case "Underline":
						toolUnderline			= tool as StateButtonTool;
						break;
					case "LeftAlign":
						toolLeft				= tool as StateButtonTool;
						break;
					case "CenterAlign":
						toolCenter				= tool as StateButtonTool;
						break;
					case "RightAlign":
						toolRight				= tool as StateButtonTool;
						break;
					case "Bullets":
						toolBullets				= tool as StateButtonTool;
						break;
					case "OK":
						toolEndEdit				= tool as ButtonTool;
						break;
					case "Cancel":
						toolCancelEdit			= tool as ButtonTool;
						break;
				}
			}

			//
			// set up the font control
			//
			curFont = App.Preferences.NoteFont;	
			// A new list is built on each Init and then attached as the Font tool's popup control.
			toolFontContents		= new ListBox();
			installedFonts = new System.Drawing.Text.InstalledFontCollection();
			defaultFontFamilyName =  curFont.FontFamily.Name;
			int defaultSelectedFontIndex = 0;
			// Every installed family is added in the collection's order; the index of the one
			// whose name equals the preferred family is kept for the initial selection.
			foreach( FontFamily family in installedFonts.Families)
			{
				int i = toolFontContents.Items.Add(family.Name);
				if(family.Name == defaultFontFamilyName)
				{
					defaultSelectedFontIndex = i;
				}
			}
			// If the preferred family is not installed, the first installed family is selected.
			toolFontContents.SelectedIndex = defaultSelectedFontIndex;
			toolFontContents.Width = 200;
			toolFontContainer.Control = toolFontContents;
			// The Tag on each container tool stores the list index of the value shown on its
			// caption; the dropdown and tool-click handlers read it back as an int.
			toolFontContainer.Tag = toolFontContents.SelectedIndex;
			toolFontContainer.SharedProps.Caption = toolFontContents.SelectedItem.ToString();

			toolFontContents.Click += new EventHandler(toolFontContents_Click);
			toolFontContents.KeyPress += new KeyPressEventHandler(toolFontContents_KeyPress);

			//
			// set up the font size control
			//
			int defaultSelectedFontSizeIndex = GetClosestFontSizeIndex(curFont.Size);
			// The preferred size is snapped to the nearest listed size; for example 10.5 is
			// equally far from 10 and 11, and GetClosestFontSizeIndex picks 11.
			defaultFontSize = (int)fontSizes[defaultSelectedFontSizeIndex];
			toolSizeContents	= new ListBox();
			foreach(int size in fontSizes )
			{
				toolSizeContents.Items.Add(size);
			}
			toolSizeContents.SelectedIndex = defaultSelectedFontSizeIndex;
			toolSizeContents.Width = 50;
			toolSizeContainer.Control = toolSizeContents;
			toolSizeContainer.Tag = toolSizeContents.SelectedIndex;
			toolSizeContainer.SharedProps.Caption = toolSizeContents.SelectedItem.ToString();
			toolSizeContents.Click += new EventHandler(toolSizeContents_Click);
			toolSizeContents.KeyPress += new KeyPressEventHandler(toolSizeContents_KeyPress);

			// Only the color picker's value is set here; nothing is written to the editor.
			toolColor.SelectedColor = App.Preferences.NoteFontColor;

			// Stores the toolbar taken from the manager in the field; the designer's local of the
			// same name is out of scope here.
			tlbEdit = this.ultraToolbarsManager1.Toolbars["tlbEdit"];

			grid.Grid.BeforeEnterEditMode += new CancelEventHandler(Grid_BeforeEnterEditMode);
			grid.Grid.AfterEnterEditMode += new EventHandler(Grid_AfterEnterEditMode);
			grid.Grid.AfterExitEditMode += new EventHandler(Grid_AfterExitEditMode);
			grid.Grid.AfterSelectChange += new AfterSelectChangeEventHandler(this.Grid_AfterSelectChange);
			grid.Grid.AfterRowActivate += new EventHandler(this.Grid_AfterRowActivate);

			// The tool for making the text formatting tools grey

			Util.EnableToolsInToolbar(tlbEdit, false);

			// All row deletes started in the grid come through this handler, which cancels them
			// and routes the first row to the main form's delete.
			grid.Grid.BeforeRowsDeleted += new BeforeRowsDeletedEventHandler(Grid_BeforeRowsDeleted);

			chkFilterBySelectedActivity.CheckedChanged += new System.EventHandler(chkFilterBySelectedActivity_CheckedChanged);

			// Any filtered starting level makes the grid show activity details.
			bool showActivityDetails = (initialLevel != ActivityFilterLevels.All);
			// grid.Init runs before SetActivityFilter, which then sets grid.ReferenceActivity and
			// FilterViewId and refreshes the grid's filters.
			grid.Init(viewType, referenceActivity, showActivityDetails);

			// set up the initial filter
			this.SetActivityFilter(initialLevel, referenceActivity);

			// The editor comes from the grid only after grid.Init; until this point rtfEditor is
			// null, so IgnoreEditorCommands holds and the formatting tools do nothing.
			rtfEditor = grid.ContentsRtfEditor;
			rtfEditor.DetectUrls = true;
			rtfEditor.LinkClicked += new LinkClickedEventHandler(this.rtfEditor_LinkClicked);
			rtfEditor.SelectionChanged += new EventHandler(this.rtfEditor_SelectionChanged);

			// Subscribe needs viewType, which was set above, to decide which relation events to
			// hear.
			Subscribe();
			this.ResumeLayout();
			isInitialized = true;
			this.FindForm().Cursor = Cursors.Default;
			// Only the context-menu unlink tool is toggled here; the toolbar Unlink tool is
			// controlled through UnlinkToolVisible.
			if(viewType ==  ViewTypes.ActivityDetails)
			{
				ultraToolbarsManager1.Tools["Row_UnlinkFromSelectedActivity"].SharedProps.Visible = true;
			}
			else
			{
				ultraToolbarsManager1.Tools["Row_UnlinkFromSelectedActivity"].SharedProps.Visible = false;
			}
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Components and the last font held in curFont are released only when disposing is
			// true.
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
				if(curFont != null)
				{
					curFont.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region EventListening
		//
		// NotesShareControl
		//
		private void ActivitiesRelations_ActivitiesRelationAdded(object sender, DataRowChangeEventArgs e)
		{
			// New sub-activities matter only when sub-activities are included in the filter.
			if(activityFilterLevel != ActivityFilterLevels.SelectedAndSubs)
			{
				return;
			}

			// Is this event relevant?
			InheritedActivitiesRelation relation = e.Row as InheritedActivitiesRelation;

			// Each guard returns quietly when Util.IsRowThere reports false for the relation, its
			// child activity or the reference activity.
			if(!Util.IsRowThere(relation))
			{
				return;
			}

			InheritedActivity childActivity = relation.Activity;
			if(!Util.IsRowThere(childActivity))
			{
				return;
			}

			if(!Util.IsRowThere(referenceActivity))
			{
				return;
			}
			// Only a relation whose child is below the reference activity brings new notes into
			// the current view.
			if(!childActivity.HasAncestor(referenceActivity))
			{
				return;
			}

			// Adds the child's notes under the current view id and refreshes filters only if new
			// notes were marked; the rest of the filter is left as it is.
			this.AddLinkedNotesToFilter(childActivity);
			return;
		}

		private void ActivitiesRelations_ActivitiesRelationDeleted(object sender, SchemaTDS.ActivitiesRelationChangeEvent e)
		{
		}


		private void ActivitiesNotes_ActivitiesNotesLinkChanged(object sender, SchemaTDS.ActivitiesNotesLinkChangeEvent e)
		{
			// Only added links are handled here; deleted links are handled by
			// ActivitiesNotes_ActivitiesNotesLinkDeleted.
			if (e.Action != DataRowAction.Add)
			{
				return;
			}

			// Only Add actions reach this point; the note's row is set up and then the whole
			// filter is rebuilt under a new view id.
			InheritedNote note = e.Row.Note as InheritedNote;
			UltraGridRow row = this.grid.NoteToRow(note);
			this.grid.InitializeNewRow(row);

			// With level All the rebuild only clears FilterViewId, so the new note shows without
			// any marking.
			this.RefreshActivityFilter();
		}

		private void ActivitiesNotes_ActivitiesNotesLinkDeleted(object sender, SchemaTDS.ActivitiesNotesLinkChangeEvent e)
		{
			// Under All nothing is hidden, so losing a link cannot change what is shown.
			if(activityFilterLevel == ActivityFilterLevels.All)
			{
				return;
			}
			
			// The deleted row's current values cannot be read, so the note id comes from the
			// Original version.
			int savedNoteId = (int) e.Row[App.Controller.ActivitiesNotes.NoteIdColumn, DataRowVersion.Original];

			// Is this event relevant?
			InheritedNote note = App.Controller.Notes.FindById(savedNoteId) as InheritedNote;

			if(!Util.IsRowThere(note))
			{
				return;
			}

			// There's no need to call this.RefreshActivityFilter() if the row being deleted is already filtered-out: 
			UltraGridRow gridRow = this.grid.NoteToRow(note);
			// A note whose row is missing or already hidden does not change the visible list, so
			// the filter is not rebuilt.
			if(gridRow == null || gridRow.Hidden)
			{
				return;
			}

			// apply the refresh of the filter
			this.RefreshActivityFilter();
		}

		/// <summary>
		/// Reapplies the stored level and reference activity; each call to SetActivityFilter for a
		/// filtered level takes a new view id.
		/// </summary>
		private void RefreshActivityFilter()
		{
			this.SetActivityFilter(activityFilterLevel, referenceActivity);
		}

		/// <summary>
		/// For a filtered level with activity A, for example: activities becomes {A}, a new id such
		/// as 7 is taken, notes linked to A are marked with 7, FilterViewId becomes 7 and filters
		/// are refreshed once. Under All the reference activity and the grid's ReferenceActivity
		/// are left unchanged.
		/// </summary>
		internal void SetActivityFilter(ActivityFilterLevels level, InheritedActivity referenceActivity)
		{
			// All clears the view id, so no filter is applied; the reference activity is left
			// unchanged at this level.
			if(level == ActivityFilterLevels.All)
			{
				this.grid.FilterViewId = -1;
			}
			else
			{
				this.referenceActivity = referenceActivity;

				grid.ReferenceActivity = referenceActivity;
				// A null reference activity still stores the level but does not rebuild the
				// filter, so the grid keeps its previous filter view id.
				if(referenceActivity != null)
				{
					InheritedActivity[] activities;
					switch(level)
					{
						case ActivityFilterLevels.SelectedAndSubs:
							// Notes of every activity returned by GetDescendants(true) are marked
							// under one id.
							activities = referenceActivity.GetDescendants(true);
							break;
						case ActivityFilterLevels.Selected:
							activities = new InheritedActivity[] {referenceActivity};
							break;
						default:
							// The message shows the level in effect before this call, not the
							// unknown value that was passed in.
							throw new ApplicationException("Unknown ActivityFilterLevels encountered: " + activityFilterLevel);
					}				

					// Each rebuild marks notes under a fresh view id so marks from earlier filters
					// no longer count as filtered in.
					int curFilterId = MainForm.GetNextViewCounter();

					foreach(InheritedActivity activity in activities)
					{
						// Filters are refreshed once after all activities are marked rather than
						// once per activity.
						this.AddLinkedNotesToFilter(activity, curFilterId, false);
					}

					// The grid gets the new id only after all activities are marked, so filters
					// are refreshed once on a complete set.
					this.grid.FilterViewId = curFilterId;
					this.grid.Grid.DisplayLayout.RefreshFilters();
				}
			}

			// The level is stored after the filter work, so the exception thrown for an unknown
			// level leaves the previous level in place.
			this.activityFilterLevel = level;

			// So chkFilterBySelectedActivity.Checked = true won't cause an endless recursion
			chkFilterBySelectedActivityHandled = true;
			// The checkbox is ticked only for SelectedAndSubs; Selected and All both leave it
			// clear.
			chkFilterBySelectedActivity.Checked = activityFilterLevel == ActivityFilterLevels.SelectedAndSubs;
			// Cleared again so later user clicks on the checkbox are handled.
			chkFilterBySelectedActivityHandled = false;
		}

		private void AddLinkedNotesToFilter(InheritedActivity activity)
		{
			// Adds to the current view id, so notes marked here join the filter that is already
			// showing.
			this.AddLinkedNotesToFilter(activity, this.grid.FilterViewId, true);
		}
		/// <summary>
		/// filterId is the view id under which notes are marked; allowRefreshFilters lets batch
		/// callers defer the grid refresh until every activity is done.
		/// </summary>
		private void AddLinkedNotesToFilter(InheritedActivity activity, int filterId, bool allowRefreshFilters)
		{
			// The grid is refreshed only when marking found notes that were not already in the
			// filter.
			bool newlyAdded = grid.MarkLinkedNotes(activity, grid.FilteredInColumn, filterId);
			if(newlyAdded)
			{
				if(allowRefreshFilters)
					this.grid.Grid.DisplayLayout.RefreshFilters();
			}
		}

		//
		// ToolbarTools / ContextMenu
		//
		/// <summary>
		/// Tools/ContextMenu link/unlink activity
		/// </summary>
		/// <remarks>
		/// Public because this is also available in the Notes context menu
		/// </remarks>
		public void UnlinkSelectedActivityAndNote(bool promptIfCannot)
		{
			// The action causing the deletion might have taken place while a grid cell was still in editing state. So:
			grid.Grid.PerformAction(Infragistics.Win.UltraWinGrid.UltraGridAction.ExitEditMode);

			// In the details view the selected activity is the reference activity, so only a note
			// needs selecting and the messages say so.
			bool oneActivity = viewType == ViewTypes.ActivityDetails;
			string caption = oneActivity ? "Unlink from Selected Note" : "Unlink Selected Activity from Selected Note";

			// Three states: null when the selection is unsuitable, false when the selected
			// activity and note are not linked, true when they are.
			object isLinked = grid.AreSelectedLinked();
			if(isLinked == null)
			{
				if(promptIfCannot)
				{
					string message = oneActivity ? 
						"Please select a note to unlink." 
						: "Please select an activity and a note to unlink.";
					MessageBox.Show(this, message, caption, MessageBoxButtons.OK, MessageBoxIcon.Information);	
				}
				return;
			}
			if(!(bool) isLinked)
			{
				if(promptIfCannot)
				{
					string message = oneActivity ? 
						"This activity is not currently linked to the selected note" 
						: "The selected activity and the selected note are not currently linked";
					MessageBox.Show(this, message, caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
				return;
			}

			// Reaching here means AreSelectedLinked returned true, which is taken to mean at least
			// one note is selected.
			InheritedNote note = this.GetSelectedNotes()[0];

			// Both names in the question are cut to 15 characters by Util.TruncateString, and the
			// note contents are converted from RTF to plain text first.
			string confDialogCaption = String.Format("Unlink note \"{0}\" from activity \"{1}\"?", 
				Util.TruncateString(Util.RtfToText(note.Contents), 15), 
				Util.TruncateString(referenceActivity.Name, 15));
			DialogResult confirm = MessageBox.Show(this, confDialogCaption, caption, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);

			// Only OK removes the link; the controller receives the activity base id and the note
			// id as one-element arrays.
			if(confirm == DialogResult.OK)
				App.Controller.DeleteActivitiesNotes(new int[]{referenceActivity.ActivityBaseId}, new int[]{note.Id});
		}
		#endregion EventListening

		#region Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.UltraToolbar mainToolbar = new Infragistics.Win.UltraWinToolbars.UltraToolbar("mainToolbar");
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool toolNew = new Infragistics.Win.UltraWinToolbars.ButtonTool("New Note");
            Infragistics.Win.UltraWinToolbars.ButtonTool toolDelete = new Infragistics.Win.UltraWinToolbars.ButtonTool("Delete Note");
            Infragistics.Win.UltraWinToolbars.ButtonTool toolLink = new Infragistics.Win.UltraWinToolbars.ButtonTool("Link To Selected Activity");
            Infragistics.Win.UltraWinToolbars.ButtonTool toolPublicPrivate = new Infragistics.Win.UltraWinToolbars.ButtonTool("Public/Private");
            Infragistics.Win.UltraWinToolbars.LabelTool labelTool1 = new Infragistics.Win.UltraWinToolbars.LabelTool("View:");
            Infragistics.Win.UltraWinToolbars.PopupControlContainerTool toolIncludeActivityDetails = new Infragistics.Win.UltraWinToolbars.PopupControlContainerTool("NotesFilterContainer");
            Infragistics.Win.UltraWinToolbars.ButtonTool toolFind = new Infragistics.Win.UltraWinToolbars.ButtonTool("FindButton");
            Infragistics.Win.UltraWinToolbars.ComboBoxTool toolTextToFind = new Infragistics.Win.UltraWinToolbars.ComboBoxTool("Text to find");
            Infragistics.Win.UltraWinToolbars.ButtonTool toolUnlink = new Infragistics.Win.UltraWinToolbars.ButtonTool("Unlink");
            Infragistics.Win.UltraWinToolbars.ButtonTool toolOK = new Infragistics.Win.UltraWinToolbars.ButtonTool("OK");
            Infragistics.Win.UltraWinToolbars.ButtonTool toolCancel = new Infragistics.Win.UltraWinToolbars.ButtonTool("Cancel");
            Infragistics.Win.UltraWinToolbars.ControlContainerTool controlContainerTool1 = new Infragistics.Win.UltraWinToolbars.ControlContainerTool("FilterBySelectedActivity");
            Infragistics.Win.UltraWinToolbars.UltraToolbar tlbEdit = new Infragistics.Win.UltraWinToolbars.UltraToolbar("tlbEdit");
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool toolCut = new Infragistics.Win.UltraWinToolbars.ButtonTool("Cut");
            Infragistics.Win.UltraWinToolbars.ButtonTool toolCopy = new Infragistics.Win.UltraWinToolbars.ButtonTool("Copy");
            Infragistics.Win.UltraWinToolbars.ButtonTool toolPaste = new Infragistics.Win.UltraWinToolbars.ButtonTool("Paste");
            Infragistics.Win.UltraWinToolbars.PopupControlContainerTool popupControlContainerTool1 = new Infragistics.Win.UltraWinToolbars.PopupControlContainerTool("Font");
            Infragistics.Win.UltraWinToolbars.PopupControlContainerTool popupControlContainerTool2 = new Infragistics.Win.UltraWinToolbars.PopupControlContainerTool("FontSize");
            Infragistics.Win.UltraWinToolbars.PopupColorPickerTool popupColorPickerTool1 = new Infragistics.Win.UltraWinToolbars.PopupColorPickerTool("Color");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool1 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Bold", "");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool2 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Italic", "");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool3 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Underline", "");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool4 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("LeftAlign", "");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool5 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("CenterAlign", "");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool6 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("RightAlign", "");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool7 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Bullets", "");
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("New Note");
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Solnotec.NotesShareControl));
            Infragistics.Win.UltraWinToolbars.ButtonTool toolDelete2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Delete Note");
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ComboBoxTool toolTextToFind2 = new Infragistics.Win.UltraWinToolbars.ComboBoxTool("Text to find");
            Infragistics.Win.ValueList valueList1 = new Infragistics.Win.ValueList(0);
            Infragistics.Win.UltraWinToolbars.ButtonTool toolFind2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("FindButton");
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool popupColorPickerTool2Cut = new Infragistics.Win.UltraWinToolbars.ButtonTool("Cut");
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool popupColorPickerTool2Copy = new Infragistics.Win.UltraWinToolbars.ButtonTool("Copy");
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool popupColorPickerTool2Paste = new Infragistics.Win.UltraWinToolbars.ButtonTool("Paste");
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.PopupColorPickerTool popupColorPickerTool2Color = new Infragistics.Win.UltraWinToolbars.PopupColorPickerTool("Color");
            Infragistics.Win.UltraWinToolbars.StateButtonTool toolButton2Bold = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Bold", "");
            Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.StateButtonTool toolButton2Italic = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Italic", "");
            Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.StateButtonTool toolButton2Underline = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Underline", "");
            Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.StateButtonTool toolButton2LeftAlign = new Infragistics.Win.UltraWinToolbars.StateButtonTool("LeftAlign", "");
            Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.StateButtonTool toolButton2CenterAlign = new Infragistics.Win.UltraWinToolbars.StateButtonTool("CenterAlign", "");
            Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.StateButtonTool toolButton2RightAlign = new Infragistics.Win.UltraWinToolbars.StateButtonTool("RightAlign", "");
            Infragistics.Win.Appearance appearance19 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.StateButtonTool toolButton2Bullets = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Bullets", "");
            Infragistics.Win.Appearance appearance20 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.PopupControlContainerTool popupControlContainerTool2FontSize = new Infragistics.Win.UltraWinToolbars.PopupControlContainerTool("FontSize");
            Infragistics.Win.UltraWinToolbars.PopupControlContainerTool popupControlContainerTool1Font = new Infragistics.Win.UltraWinToolbars.PopupControlContainerTool("Font");
            Infragistics.Win.UltraWinToolbars.PopupControlContainerTool toolIncludeActivityDetails2 = new Infragistics.Win.UltraWinToolbars.PopupControlContainerTool("NotesFilterContainer");
            Infragistics.Win.UltraWinToolbars.ButtonTool toolButton2Link = new Infragistics.Win.UltraWinToolbars.ButtonTool("Link To Selected Activity");
            Infragistics.Win.Appearance appearance21 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool rowDelete = new Infragistics.Win.UltraWinToolbars.ButtonTool("Row_Delete");
            Infragistics.Win.Appearance appearance22 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool rowMakePublic = new Infragistics.Win.UltraWinToolbars.ButtonTool("Row_MakePublic");
            Infragistics.Win.Appearance appearance23 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool rowMakePrivate = new Infragistics.Win.UltraWinToolbars.ButtonTool("Row_MakePrivate");
            Infragistics.Win.Appearance appearance24 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool rowUnlink = new Infragistics.Win.UltraWinToolbars.ButtonTool("Row_UnlinkFromSelectedActivity");
            Infragistics.Win.Appearance appearance25 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool rowFindLinkedActivities = new Infragistics.Win.UltraWinToolbars.ButtonTool("Row_FindLinkedActivities");
            Infragistics.Win.Appearance appearance26 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.PopupMenuTool rowContextMenu = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("RowContextMenu");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool2Delete = new Infragistics.Win.UltraWinToolbars.ButtonTool("Row_Delete");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool2Unlink = new Infragistics.Win.UltraWinToolbars.ButtonTool("Row_UnlinkFromSelectedActivity");
            Infragistics.Win.UltraWinToolbars.ButtonTool popupMenuTool1FindLinkedActivities = new Infragistics.Win.UltraWinToolbars.ButtonTool("Row_FindLinkedActivities");
            Infragistics.Win.UltraWinToolbars.ButtonTool popupMenuTool1AttachShortcut = new Infragistics.Win.UltraWinToolbars.ButtonTool("Row_AttachShortcut");
            Infragistics.Win.UltraWinToolbars.ButtonTool popupMenuTool1MakePrivate = new Infragistics.Win.UltraWinToolbars.ButtonTool("Row_MakePrivate");
            Infragistics.Win.UltraWinToolbars.ButtonTool popupMenuTool1MakePublic = new Infragistics.Win.UltraWinToolbars.ButtonTool("Row_MakePublic");
            Infragistics.Win.UltraWinToolbars.ButtonTool popupMenuTool1ReduceHeight = new Infragistics.Win.UltraWinToolbars.ButtonTool("Reduce Displayed Height");
            Infragistics.Win.UltraWinToolbars.ButtonTool popupMenuTool1ShowInNotebook = new Infragistics.Win.UltraWinToolbars.ButtonTool("Row_ShowInNotebook");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool2PublicPrivate = new Infragistics.Win.UltraWinToolbars.ButtonTool("Public/Private");
            Infragistics.Win.Appearance appearance27 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool2OK = new Infragistics.Win.UltraWinToolbars.ButtonTool("OK");
            Infragistics.Win.Appearance appearance28 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.LabelTool labelTool2 = new Infragistics.Win.UltraWinToolbars.LabelTool("View:");
            Infragistics.Win.Appearance appearance29 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ControlContainerTool controlContainerTool2 = new Infragistics.Win.UltraWinToolbars.ControlContainerTool("FilterBySelectedActivity");
            Infragistics.Win.UltraWinToolbars.ButtonTool unlinkButtonTool = new Infragistics.Win.UltraWinToolbars.ButtonTool("Unlink");
            Infragistics.Win.Appearance appearance30 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool rowContextMenuShowInNotebook = new Infragistics.Win.UltraWinToolbars.ButtonTool("Row_ShowInNotebook");
            Infragistics.Win.UltraWinToolbars.ButtonTool rowContextMenuAttachShortcut = new Infragistics.Win.UltraWinToolbars.ButtonTool("Row_AttachShortcut");
            Infragistics.Win.Appearance appearance31 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool2Cancel = new Infragistics.Win.UltraWinToolbars.ButtonTool("Cancel");
            Infragistics.Win.Appearance appearance32 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool2ReduceHeight = new Infragistics.Win.UltraWinToolbars.ButtonTool("Reduce Displayed Height");
            Infragistics.Win.Appearance appearance33 = new Infragistics.Win.Appearance();
            this.chkFilterBySelectedActivity = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.grid = new Solnotec.NotesGrid();
            this.ultraToolbarsManager1 = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this._NotesControl_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._NotesControl_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._NotesControl_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._NotesControl_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._RTEditCtl_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._RTEditCtl_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._NotesGrid_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.ultraToolbarsDockArea1 = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.ultraToolbarsDockArea2 = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.ultraToolbarsManager1)).BeginInit();
            this.SuspendLayout();
            // 
            // chkFilterBySelectedActivity
            // 
            this.chkFilterBySelectedActivity.BackColor = System.Drawing.Color.Transparent;
            this.chkFilterBySelectedActivity.Location = new System.Drawing.Point(-10000, -10000);
            this.chkFilterBySelectedActivity.Name = "chkFilterBySelectedActivity";
            this.chkFilterBySelectedActivity.Size = new System.Drawing.Size(212, 20);
            this.chkFilterBySelectedActivity.TabIndex = 9;
            this.chkFilterBySelectedActivity.Text = "Include Notes For Sub-Activities";
            this.toolTip.SetToolTip(this.chkFilterBySelectedActivity, "Show the notes linked not only to the selected activity but also to all its sub-a" +
        "ctivities");
            this.chkFilterBySelectedActivity.Visible = false;
            // 
            // grid
            // 
            this.grid.AllowDrop = true;
            this.grid.BackColor = System.Drawing.Color.White;
            this.grid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grid.Location = new System.Drawing.Point(0, 81);
            this.grid.Name = "grid";
            this.grid.ReferenceActivity = null;
            this.grid.Size = new System.Drawing.Size(624, 271);
            this.grid.TabIndex = 0;
            this.grid.DragDrop += new System.Windows.Forms.DragEventHandler(this.grid_DragDrop);
            this.grid.DragOver += new System.Windows.Forms.DragEventHandler(this.grid_DragOver);
            // 
            // ultraToolbarsManager1
            // 
            appearance1.BackGradientStyle = Infragistics.Win.GradientStyle.None;
            appearance1.ForeColorDisabled = System.Drawing.Color.Black;
            this.ultraToolbarsManager1.Appearance = appearance1;
            this.ultraToolbarsManager1.DesignerFlags = 1;
            appearance2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(176)))), ((int)(((byte)(206)))), ((int)(((byte)(255)))));
            appearance2.BackGradientStyle = Infragistics.Win.GradientStyle.None;
            this.ultraToolbarsManager1.DockAreaAppearance = appearance2;
            this.ultraToolbarsManager1.DockWithinContainer = this;
            this.ultraToolbarsManager1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ultraToolbarsManager1.LockToolbars = true;
            appearance3.ForeColorDisabled = System.Drawing.Color.Gray;
            this.ultraToolbarsManager1.MenuSettings.ToolAppearance = appearance3;
            this.ultraToolbarsManager1.RuntimeCustomizationOptions = Infragistics.Win.UltraWinToolbars.RuntimeCustomizationOptions.None;
            this.ultraToolbarsManager1.ShowFullMenusDelay = 500;
            this.ultraToolbarsManager1.ShowQuickCustomizeButton = false;
            this.ultraToolbarsManager1.Style = Infragistics.Win.UltraWinToolbars.ToolbarStyle.Office2003;
            mainToolbar.DockedColumn = 0;
            mainToolbar.DockedRow = 0;
            mainToolbar.Settings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
            mainToolbar.Settings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
            mainToolbar.Settings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
            mainToolbar.Settings.FillEntireRow = Infragistics.Win.DefaultableBoolean.True;
            appearance4.TextHAlignAsString = "Left";
            mainToolbar.Settings.ToolAppearance = appearance4;
            mainToolbar.Text = "Main Notebook Toolbar";
            toolLink.InstanceProps.IsFirstInGroup = true;
            toolPublicPrivate.InstanceProps.IsFirstInGroup = true;
            labelTool1.InstanceProps.IsFirstInGroup = true;
            toolFind.InstanceProps.IsFirstInGroup = true;
            toolOK.InstanceProps.IsFirstInGroup = true;
            controlContainerTool1.Control = this.chkFilterBySelectedActivity;
            controlContainerTool1.InstanceProps.IsFirstInGroup = true;
            controlContainerTool1.InstanceProps.Width = 214;
            mainToolbar.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            toolNew,
            toolDelete,
            toolLink,
            toolPublicPrivate,
            labelTool1,
            toolIncludeActivityDetails,
            toolFind,
            toolTextToFind,
            toolUnlink,
            toolOK,
            toolCancel,
            controlContainerTool1});
            tlbEdit.DockedColumn = 0;
            tlbEdit.DockedRow = 1;
            tlbEdit.FloatingSize = new System.Drawing.Size(487, 24);
            tlbEdit.Settings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
            tlbEdit.Settings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
            tlbEdit.Settings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
            appearance5.ForeColorDisabled = System.Drawing.SystemColors.GrayText;
            tlbEdit.Settings.Appearance = appearance5;
            tlbEdit.Settings.FillEntireRow = Infragistics.Win.DefaultableBoolean.True;
            tlbEdit.Settings.GrabHandleStyle = Infragistics.Win.UltraWinToolbars.GrabHandleStyle.None;
            tlbEdit.Text = "Editing Notebook Toolbar";
            popupControlContainerTool1.InstanceProps.IsFirstInGroup = true;
            stateButtonTool1.InstanceProps.IsFirstInGroup = true;
            stateButtonTool4.InstanceProps.IsFirstInGroup = true;
            stateButtonTool7.InstanceProps.IsFirstInGroup = true;
            tlbEdit.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            toolCut,
            toolCopy,
            toolPaste,
            popupControlContainerTool1,
            popupControlContainerTool2,
            popupColorPickerTool1,
            stateButtonTool1,
            stateButtonTool2,
            stateButtonTool3,
            stateButtonTool4,
            stateButtonTool5,
            stateButtonTool6,
            stateButtonTool7});
            this.ultraToolbarsManager1.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            mainToolbar,
            tlbEdit});
            this.ultraToolbarsManager1.ToolbarSettings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
            this.ultraToolbarsManager1.ToolbarSettings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
            this.ultraToolbarsManager1.ToolbarSettings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
            appearance6.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(176)))), ((int)(((byte)(206)))), ((int)(((byte)(255)))));
            appearance6.BackGradientStyle = Infragistics.Win.GradientStyle.None;
            appearance6.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(176)))), ((int)(((byte)(206)))), ((int)(((byte)(255)))));
            this.ultraToolbarsManager1.ToolbarSettings.Appearance = appearance6;
            this.ultraToolbarsManager1.ToolbarSettings.BorderStyleDocked = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance7.ForeColorDisabled = System.Drawing.Color.Gray;
            this.ultraToolbarsManager1.ToolbarSettings.ToolAppearance = appearance7;
            appearance8.Image = ((object)(resources.GetObject("appearance8.Image")));
            buttonTool1.SharedProps.AppearancesSmall.Appearance = appearance8;
            buttonTool1.SharedProps.Caption = "New";
            buttonTool1.SharedProps.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageAndText;
            buttonTool1.SharedProps.ToolTipText = "Create a new note";
            appearance9.Image = ((object)(resources.GetObject("appearance9.Image")));
            toolDelete2.SharedProps.AppearancesSmall.Appearance = appearance9;
            toolDelete2.SharedProps.Caption = "Delete";
            toolDelete2.SharedProps.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageAndText;
            toolDelete2.SharedProps.ToolTipText = "Delete the selected note";
            toolTextToFind2.DropDownStyle = Infragistics.Win.DropDownStyle.Default;
            toolTextToFind2.SharedProps.Caption = "Text to find";
            toolTextToFind2.SharedProps.Enabled = false;
            toolTextToFind2.SharedProps.Visible = false;
            toolTextToFind2.ValueList = valueList1;
            appearance10.Image = ((object)(resources.GetObject("appearance10.Image")));
            toolFind2.SharedProps.AppearancesSmall.Appearance = appearance10;
            toolFind2.SharedProps.Caption = "Find:";
            toolFind2.SharedProps.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageAndText;
            toolFind2.SharedProps.Enabled = false;
            toolFind2.SharedProps.Visible = false;
            appearance11.Image = ((object)(resources.GetObject("appearance11.Image")));
            popupColorPickerTool2Cut.SharedProps.AppearancesSmall.Appearance = appearance11;
            popupColorPickerTool2Cut.SharedProps.Caption = "Cut";
            popupColorPickerTool2Cut.SharedProps.ToolTipText = "Cut Ctrl-X";
            appearance12.Image = ((object)(resources.GetObject("appearance12.Image")));
            popupColorPickerTool2Copy.SharedProps.AppearancesSmall.Appearance = appearance12;
            popupColorPickerTool2Copy.SharedProps.Caption = "Copy";
            popupColorPickerTool2Copy.SharedProps.ToolTipText = "Copy Ctrl-C";
            appearance13.Image = ((object)(resources.GetObject("appearance13.Image")));
            popupColorPickerTool2Paste.SharedProps.AppearancesSmall.Appearance = appearance13;
            popupColorPickerTool2Paste.SharedProps.Caption = "Paste";
            popupColorPickerTool2Paste.SharedProps.ToolTipText = "Paste Ctrl-V";
            popupColorPickerTool2Color.SharedProps.Caption = "Color";
            popupColorPickerTool2Color.SharedProps.ToolTipText = "Text color";
            appearance14.Image = ((object)(resources.GetObject("appearance14.Image")));
            toolButton2Bold.SharedProps.AppearancesSmall.Appearance = appearance14;
            toolButton2Bold.SharedProps.Caption = "Bold";
            toolButton2Bold.SharedProps.Shortcut = System.Windows.Forms.Shortcut.CtrlB;
            toolButton2Bold.SharedProps.ToolTipText = "Bold Ctrl-B";
            appearance15.Image = ((object)(resources.GetObject("appearance15.Image")));
            toolButton2Italic.SharedProps.AppearancesSmall.Appearance = appearance15;
            toolButton2Italic.SharedProps.Caption = "Italic";
            toolButton2Italic.SharedProps.Shortcut = System.Windows.Forms.Shortcut.CtrlI;
            toolButton2Italic.SharedProps.ToolTipText = "Italic Ctrl-I";
            appearance16.Image = ((object)(resources.GetObject("appearance16.Image")));
            toolButton2Underline.SharedProps.AppearancesSmall.Appearance = appearance16;
            toolButton2Underline.SharedProps.Caption = "Underline";
            toolButton2Underline.SharedProps.Shortcut = System.Windows.Forms.Shortcut.CtrlU;
            toolButton2Underline.SharedProps.ToolTipText = "Underline Ctrl-U";
            appearance17.Image = ((object)(resources.GetObject("appearance17.Image")));
            toolButton2LeftAlign.SharedProps.AppearancesSmall.Appearance = appearance17;
            toolButton2LeftAlign.SharedProps.Caption = "LeftAlign";
            toolButton2LeftAlign.SharedProps.ToolTipText = "Left aligned paragraph";
            appearance18.Image = ((object)(resources.GetObject("appearance18.Image")));
            toolButton2CenterAlign.SharedProps.AppearancesSmall.Appearance = appearance18;
            toolButton2CenterAlign.SharedProps.Caption = "CenterAlign";
            toolButton2CenterAlign.SharedProps.ToolTipText = "Centered paragraph";
            appearance19.Image = ((object)(resources.GetObject("appearance19.Image")));
            toolButton2RightAlign.SharedProps.AppearancesSmall.Appearance = appearance19;
            toolButton2RightAlign.SharedProps.Caption = "RightAlign";
            toolButton2RightAlign.SharedProps.ToolTipText = "Right aligned paragraph";
            appearance20.Image = ((object)(resources.GetObject("appearance20.Image")));
            toolButton2Bullets.SharedProps.AppearancesSmall.Appearance = appearance20;
            toolButton2Bullets.SharedProps.Caption = "Bullets";
            toolButton2Bullets.SharedProps.ToolTipText = "Bullets";
            popupControlContainerTool2FontSize.DropDownArrowStyle = Infragistics.Win.UltraWinToolbars.DropDownArrowStyle.Standard;
            popupControlContainerTool2FontSize.SharedProps.Caption = "<fs>";
            popupControlContainerTool2FontSize.SharedProps.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.TextOnlyInMenus;
            popupControlContainerTool2FontSize.SharedProps.ToolTipText = "Font Size";
            popupControlContainerTool1Font.DropDownArrowStyle = Infragistics.Win.UltraWinToolbars.DropDownArrowStyle.Standard;
            popupControlContainerTool1Font.SharedProps.Caption = "<font>";
            popupControlContainerTool1Font.SharedProps.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.TextOnlyInMenus;
            popupControlContainerTool1Font.SharedProps.ToolTipText = "Font";
            toolIncludeActivityDetails2.DropDownArrowStyle = Infragistics.Win.UltraWinToolbars.DropDownArrowStyle.Standard;
            toolIncludeActivityDetails2.SharedProps.Caption = "Choose Filter...";
            toolIncludeActivityDetails2.SharedProps.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.TextOnlyInMenus;
            toolIncludeActivityDetails2.SharedProps.Enabled = false;
            toolIncludeActivityDetails2.SharedProps.Visible = false;
            appearance21.Image = ((object)(resources.GetObject("appearance21.Image")));
            toolButton2Link.SharedProps.AppearancesSmall.Appearance = appearance21;
            toolButton2Link.SharedProps.Caption = "Link";
            toolButton2Link.SharedProps.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageAndText;
            toolButton2Link.SharedProps.Enabled = false;
            toolButton2Link.SharedProps.ToolTipText = "Link Selected Activity to Selected Note";
            toolButton2Link.SharedProps.Visible = false;
            appearance22.Image = ((object)(resources.GetObject("appearance22.Image")));
            rowDelete.SharedProps.AppearancesSmall.Appearance = appearance22;
            rowDelete.SharedProps.Caption = "Delete";
            rowDelete.SharedProps.Category = "RowContextMenu";
            appearance23.Image = ((object)(resources.GetObject("appearance23.Image")));
            rowMakePublic.SharedProps.AppearancesSmall.Appearance = appearance23;
            rowMakePublic.SharedProps.Caption = "Make Sharable";
            rowMakePublic.SharedProps.Category = "RowContextMenu";
            appearance24.Image = ((object)(resources.GetObject("appearance24.Image")));
            rowMakePrivate.SharedProps.AppearancesSmall.Appearance = appearance24;
            rowMakePrivate.SharedProps.Caption = "Make Private";
            rowMakePrivate.SharedProps.Category = "RowContextMenu";
            appearance25.Image = ((object)(resources.GetObject("appearance25.Image")));
            rowUnlink.SharedProps.AppearancesSmall.Appearance = appearance25;
            rowUnlink.SharedProps.Caption = "Unlink from Selected Activity";
            rowUnlink.SharedProps.Category = "RowContextMenu";
            rowUnlink.SharedProps.ToolTipText = "Unlink the selected note from the selected activity";
            appearance26.Image = ((object)(resources.GetObject("appearance26.Image")));
            rowFindLinkedActivities.SharedProps.AppearancesSmall.Appearance = appearance26;
            rowFindLinkedActivities.SharedProps.Caption = "Find Linked Activities";
            rowFindLinkedActivities.SharedProps.Category = "RowContextMenu";
            rowContextMenu.SharedProps.Caption = "RowContextMenu";
            rowContextMenu.SharedProps.Category = "RowContextMenu";
            popupMenuTool1AttachShortcut.InstanceProps.IsFirstInGroup = true;
            popupMenuTool1MakePrivate.InstanceProps.IsFirstInGroup = true;
            popupMenuTool1ReduceHeight.InstanceProps.IsFirstInGroup = true;
            popupMenuTool1ShowInNotebook.InstanceProps.IsFirstInGroup = true;
            rowContextMenu.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool2Delete,
            buttonTool2Unlink,
            popupMenuTool1FindLinkedActivities,
            popupMenuTool1AttachShortcut,
            popupMenuTool1MakePrivate,
            popupMenuTool1MakePublic,
            popupMenuTool1ReduceHeight,
            popupMenuTool1ShowInNotebook});
            appearance27.Image = ((object)(resources.GetObject("appearance27.Image")));
            buttonTool2PublicPrivate.SharedProps.AppearancesSmall.Appearance = appearance27;
            buttonTool2PublicPrivate.SharedProps.Caption = "Make Sharable";
            buttonTool2PublicPrivate.SharedProps.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageAndText;
            buttonTool2PublicPrivate.SharedProps.Enabled = false;
            buttonTool2PublicPrivate.SharedProps.Visible = false;
            appearance28.TextHAlignAsString = "Center";
            buttonTool2OK.SharedProps.AppearancesSmall.Appearance = appearance28;
            buttonTool2OK.SharedProps.Caption = "Apply";
            buttonTool2OK.SharedProps.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.TextOnlyInMenus;
            buttonTool2OK.SharedProps.Enabled = false;
            buttonTool2OK.SharedProps.ToolTipText = "Finish editing the current note (or just click anywhere outside the note)";
            appearance29.Image = ((object)(resources.GetObject("appearance29.Image")));
            labelTool2.SharedProps.AppearancesSmall.Appearance = appearance29;
            labelTool2.SharedProps.Caption = "View:";
            labelTool2.SharedProps.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageAndText;
            labelTool2.SharedProps.Enabled = false;
            labelTool2.SharedProps.Visible = false;
            controlContainerTool2.Control = this.chkFilterBySelectedActivity;
            controlContainerTool2.SharedProps.Caption = "FilterBySelectedActivity";
            controlContainerTool2.SharedProps.Width = 214;
            appearance30.Image = ((object)(resources.GetObject("appearance30.Image")));
            unlinkButtonTool.SharedProps.AppearancesSmall.Appearance = appearance30;
            unlinkButtonTool.SharedProps.Caption = "Unlink";
            unlinkButtonTool.SharedProps.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageAndText;
            unlinkButtonTool.SharedProps.ToolTipText = "Unlink from Selected Activity";
            rowContextMenuShowInNotebook.SharedProps.Caption = "Show In Notebook";
            rowContextMenuShowInNotebook.SharedProps.Category = "RowContextMenu";
            appearance31.Image = ((object)(resources.GetObject("appearance31.Image")));
            rowContextMenuAttachShortcut.SharedProps.AppearancesSmall.Appearance = appearance31;
            rowContextMenuAttachShortcut.SharedProps.Caption = "Attach Shortcut to a File...";
            rowContextMenuAttachShortcut.SharedProps.Category = "RowContextMenu";
            appearance32.TextHAlignAsString = "Center";
            buttonTool2Cancel.SharedProps.AppearancesSmall.Appearance = appearance32;
            buttonTool2Cancel.SharedProps.Caption = "Cancel";
            buttonTool2Cancel.SharedProps.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.TextOnlyInMenus;
            buttonTool2Cancel.SharedProps.Enabled = false;
            buttonTool2Cancel.SharedProps.ToolTipText = "Cancel the editing of the current note";
            appearance33.Image = ((object)(resources.GetObject("appearance33.Image")));
            buttonTool2ReduceHeight.SharedProps.AppearancesSmall.Appearance = appearance33;
            buttonTool2ReduceHeight.SharedProps.Caption = "Reduce Displayed Height";
            buttonTool2ReduceHeight.SharedProps.Category = "RowContextMenu";
            buttonTool2ReduceHeight.SharedProps.ToolTipText = "Reduces the displayed height of the note in the list to just a few lines. You can then drag it to change the height. The contents of the note are not changed.";
            this.ultraToolbarsManager1.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool1,
            toolDelete2,
            toolTextToFind2,
            toolFind2,
            popupColorPickerTool2Cut,
            popupColorPickerTool2Copy,
            popupColorPickerTool2Paste,
            popupColorPickerTool2Color,
            toolButton2Bold,
            toolButton2Italic,
            toolButton2Underline,
            toolButton2LeftAlign,
            toolButton2CenterAlign,
            toolButton2RightAlign,
            toolButton2Bullets,
            popupControlContainerTool2FontSize,
            popupControlContainerTool1Font,
            toolIncludeActivityDetails2,
            toolButton2Link,
            rowDelete,
            rowMakePublic,
            rowMakePrivate,
            rowUnlink,
            rowFindLinkedActivities,
            rowContextMenu,
            buttonTool2PublicPrivate,
            buttonTool2OK,
            labelTool2,
            controlContainerTool2,
            unlinkButtonTool,
            rowContextMenuShowInNotebook,
            rowContextMenuAttachShortcut,
            buttonTool2Cancel,
            buttonTool2ReduceHeight});
            this.ultraToolbarsManager1.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.ultraToolbarsManager1.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.ultraToolbarsManager1_ToolClick);
            this.ultraToolbarsManager1.AfterToolCloseup += new Infragistics.Win.UltraWinToolbars.ToolDropdownEventHandler(this.ultraToolbarsManager1_AfterToolCloseup);
            this.ultraToolbarsManager1.BeforeToolDropdown += new Infragistics.Win.UltraWinToolbars.BeforeToolDropdownEventHandler(this.ultraToolbarsManager1_BeforeToolDropdown);
            this.ultraToolbarsManager1.ToolKeyPress += new Infragistics.Win.UltraWinToolbars.ToolKeyPressEventHandler(this.ultraToolbarsManager1_ToolKeyPress);
            // 
            // _NotesControl_Toolbars_Dock_Area_Top
            // 
            this._NotesControl_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._NotesControl_Toolbars_Dock_Area_Top.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(176)))), ((int)(((byte)(206)))), ((int)(((byte)(255)))));
            this._NotesControl_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._NotesControl_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._NotesControl_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._NotesControl_Toolbars_Dock_Area_Top.Name = "_NotesControl_Toolbars_Dock_Area_Top";
            this._NotesControl_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(624, 81);
            this._NotesControl_Toolbars_Dock_Area_Top.ToolbarsManager = this.ultraToolbarsManager1;
            // 
            // _NotesControl_Toolbars_Dock_Area_Bottom
            // 
            this._NotesControl_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._NotesControl_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(176)))), ((int)(((byte)(206)))), ((int)(((byte)(255)))));
            this._NotesControl_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._NotesControl_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._NotesControl_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 352);
            this._NotesControl_Toolbars_Dock_Area_Bottom.Name = "_NotesControl_Toolbars_Dock_Area_Bottom";
            this._NotesControl_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(624, 0);
            this._NotesControl_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.ultraToolbarsManager1;
            // 
            // _NotesControl_Toolbars_Dock_Area_Left
            // 
            this._NotesControl_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._NotesControl_Toolbars_Dock_Area_Left.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(176)))), ((int)(((byte)(206)))), ((int)(((byte)(255)))));
            this._NotesControl_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._NotesControl_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._NotesControl_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 81);
            this._NotesControl_Toolbars_Dock_Area_Left.Name = "_NotesControl_Toolbars_Dock_Area_Left";
            this._NotesControl_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 271);
            this._NotesControl_Toolbars_Dock_Area_Left.ToolbarsManager = this.ultraToolbarsManager1;
            // 
            // _NotesControl_Toolbars_Dock_Area_Right
            // 
            this._NotesControl_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._NotesControl_Toolbars_Dock_Area_Right.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(176)))), ((int)(((byte)(206)))), ((int)(((byte)(255)))));
            this._NotesControl_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._NotesControl_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._NotesControl_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(624, 81);
            this._NotesControl_Toolbars_Dock_Area_Right.Name = "_NotesControl_Toolbars_Dock_Area_Right";
            this._NotesControl_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 271);
            this._NotesControl_Toolbars_Dock_Area_Right.ToolbarsManager = this.ultraToolbarsManager1;
            // 
            // _RTEditCtl_Toolbars_Dock_Area_Left
            // 
            this._RTEditCtl_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._RTEditCtl_Toolbars_Dock_Area_Left.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(176)))), ((int)(((byte)(206)))), ((int)(((byte)(255)))));
            this._RTEditCtl_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._RTEditCtl_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._RTEditCtl_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 81);
            this._RTEditCtl_Toolbars_Dock_Area_Left.Name = "_RTEditCtl_Toolbars_Dock_Area_Left";
            this._RTEditCtl_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 271);
            this._RTEditCtl_Toolbars_Dock_Area_Left.ToolbarsManager = this.ultraToolbarsManager1;
            // 
            // _RTEditCtl_Toolbars_Dock_Area_Right
            // 
            this._RTEditCtl_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._RTEditCtl_Toolbars_Dock_Area_Right.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(176)))), ((int)(((byte)(206)))), ((int)(((byte)(255)))));
            this._RTEditCtl_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._RTEditCtl_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._RTEditCtl_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(624, 81);
            this._RTEditCtl_Toolbars_Dock_Area_Right.Name = "_RTEditCtl_Toolbars_Dock_Area_Right";
            this._RTEditCtl_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 271);
            this._RTEditCtl_Toolbars_Dock_Area_Right.ToolbarsManager = this.ultraToolbarsManager1;
            // 
            // _NotesGrid_Toolbars_Dock_Area_Bottom
            // 
            this._NotesGrid_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._NotesGrid_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(215)))), ((int)(((byte)(215)))), ((int)(((byte)(229)))));
            this._NotesGrid_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._NotesGrid_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._NotesGrid_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 0);
            this._NotesGrid_Toolbars_Dock_Area_Bottom.Name = "_NotesGrid_Toolbars_Dock_Area_Bottom";
            // 
            // ultraToolbarsDockArea1
            // 
            this.ultraToolbarsDockArea1.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this.ultraToolbarsDockArea1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(176)))), ((int)(((byte)(206)))), ((int)(((byte)(255)))));
            this.ultraToolbarsDockArea1.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this.ultraToolbarsDockArea1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.ultraToolbarsDockArea1.Location = new System.Drawing.Point(0, 81);
            this.ultraToolbarsDockArea1.Name = "ultraToolbarsDockArea1";
            this.ultraToolbarsDockArea1.Size = new System.Drawing.Size(0, 271);
            this.ultraToolbarsDockArea1.ToolbarsManager = this.ultraToolbarsManager1;
            // 
            // ultraToolbarsDockArea2
            // 
            this.ultraToolbarsDockArea2.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this.ultraToolbarsDockArea2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(176)))), ((int)(((byte)(206)))), ((int)(((byte)(255)))));
            this.ultraToolbarsDockArea2.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this.ultraToolbarsDockArea2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.ultraToolbarsDockArea2.Location = new System.Drawing.Point(624, 81);
            this.ultraToolbarsDockArea2.Name = "ultraToolbarsDockArea2";
            this.ultraToolbarsDockArea2.Size = new System.Drawing.Size(0, 271);
            this.ultraToolbarsDockArea2.ToolbarsManager = this.ultraToolbarsManager1;
            // 
            // toolTip
            // 
            this.toolTip.InitialDelay = 0;
            // 
            // NotesShareControl
            // 
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.chkFilterBySelectedActivity);
            this.Controls.Add(this.grid);
            this.Controls.Add(this.ultraToolbarsDockArea2);
            this.Controls.Add(this._RTEditCtl_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._NotesControl_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._NotesControl_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._RTEditCtl_Toolbars_Dock_Area_Left);
            this.Controls.Add(this.ultraToolbarsDockArea1);
            this.Controls.Add(this._NotesControl_Toolbars_Dock_Area_Top);
            this.Controls.Add(this._NotesControl_Toolbars_Dock_Area_Bottom);
            this.Name = "NotesShareControl";
            this.Size = new System.Drawing.Size(624, 352);
            ((System.ComponentModel.ISupportInitialize)(this.ultraToolbarsManager1)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Set by BeforeToolDropdown while it moves the list selection to the stored index, so the
		/// list Click handlers skip applying a font or size.
		/// </summary>
		private bool ignoreFontToolChange = false;
		private bool ignoreSizeToolChange = false;

		/// <summary>
		/// Returns false for a null row; otherwise true when the Contents cell's display text,
		/// lowered, contains searchString anywhere.
		/// </summary>
		public bool MatchText(UltraGridRow row, string searchString)
		{
			if(row == null)
			{
				return false;
			}
			// Matching is on the displayed cell text, lowered, so it is case-insensitive only if
			// the caller passes a lowered search string, as Find does.
			string cellContents = row.Cells[App.Controller.Notes.ContentsColumn.ColumnName].Text.ToLower();
			if(cellContents.IndexOf(searchString) != -1)
			{
				return true;
			}
			return false;
		}

		public void Find(string rawSearchString)
		{
			// We don't really need to check if text is in a group if there is only one row in this grid; in that case the group is the row
			if(this.grid.Grid.Rows.FilteredInRowCount <= 1)
			{
				return;
			}

			// Only rows that are filtered in and not group-by rows are searched, in display order.
			UltraGridRow[] nonGroupByRows = grid.Grid.Rows.GetFilteredInNonGroupByRows();

			int startRowIndex; // the index in the nonGroupByRows array from where to start matching

			if(this.grid.Grid.ActiveRow == null || this.grid.Grid.ActiveRow.Hidden)
			{
				startRowIndex = 0;
			}
			else
			{
				int curActiveRowIndex = Util.ArrayFind(nonGroupByRows, this.grid.Grid.ActiveRow);
				// An active row that is not among the filtered-in non-group-by rows, such as a
				// group-by row, ends the search without a message.
				if(curActiveRowIndex < 0) // the ActiveRow does not exist in the nonGroupByRows array
				{
					return;
				}
				startRowIndex = curActiveRowIndex+1;
				// When the active row is the last one, the search wraps to the first row rather
				// than reading past the end of the array.
				if(startRowIndex == nonGroupByRows.Length)
				{
					startRowIndex = 0;
				}
			}

			// First, try to match from this.activeCell's index onwards...
			// ...then try wrapping around
			bool hasWrappedAround = false;
			int index = startRowIndex;
			// The search string is trimmed and lowered once here because MatchText lowers only the
			// cell text, not the search string.
			string cleanSearchString = rawSearchString.Trim().ToLower();
			// The loop visits every filtered-in row once, starting after the active row and
			// wrapping to index 0, and stops when it returns to the start index after wrapping.
			// Example: with 5 rows and the active row at 2, the order is 3, 4, 0, 1, 2.
			while(!hasWrappedAround || index != startRowIndex)
			{
				UltraGridRow nextRow = nonGroupByRows[index];
				if(this.MatchText(nextRow, cleanSearchString))
				{
					// The found row becomes the active row, so the next Find starts after it and
					// moves on to the next match.
					nextRow.Activate();
					this.grid.Grid.Selected.Rows.Clear();
					nextRow.Selected = true;
					this.grid.Grid.ActiveRowScrollRegion.ScrollRowIntoView(nextRow);
					return;
				}

				index++;
				if(index == nonGroupByRows.Length)
				{
					index = 0;
					hasWrappedAround = true;
				}
			}
			// Shown only when the loop has visited every row without a match; the text quotes the
			// trimmed input, not the lowered form.
			string msg = String.Format("'{0}' not found in the currently-viewed list of notes. You might also try removing any filters on this list.", rawSearchString.Trim());
			MessageBox.Show(this, msg, "Text Not Found", MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		/// <summary>
		/// If the input note is not currently being displayed, change the filter or whatever else is involved and ensure that the note now gets displayed
		/// </summary>
		public UltraGridRow EnsureShow(InheritedNote note)
		{
			// Looks the note up among the grid's rows; the filter is not changed here.
			UltraGridRow noteRow = this.grid.NoteToRow(note);
			if(noteRow != null)
			{
				// The row is made active, scrolled into view and left as the only selected row.
				this.grid.Grid.ActiveRow = noteRow;
				this.grid.Grid.ActiveRowScrollRegion.ScrollRowIntoView(noteRow);
				this.grid.Grid.Selected.Rows.Clear();
				noteRow.Selected = true;
			}
			// Null means the note has no row in this grid; nothing is selected in that case.
			return noteRow;
		}
		/// <summary>
		/// The editor is shown before Init; note is null for a new note, and the reference activity
		/// is passed along with it.
		/// </summary>
		public void ShowNoteEditor(InheritedNote note, bool isNew)
		{
			NoteEditorForm editor = new NoteEditorForm();
			editor.Show();
			editor.BringToFront();
			editor.Init(note, isNew, this.referenceActivity);
		}		
		/// <summary>
		/// Picks the activities to link from the current filter level and then defers to the array
		/// overload.
		/// </summary>
		public InheritedNote CreateNewBlankNote()
		{

			InheritedActivity[] referenceActivities = null;
			if(activityFilterLevel == ActivityFilterLevels.Selected || activityFilterLevel == ActivityFilterLevels.SelectedAndSubs)
			{
				if(referenceActivity != null)
				{
					referenceActivities = new InheritedActivity[] {referenceActivity};
				}
			}
			// A new note is linked to the reference activity only in a filtered view; with All it
			// is linked to nothing.
			return this.CreateNewBlankNote(referenceActivities);
		}
		/// <summary>
		/// Creates a new blank note based on the activity filter; null referenceActivities means not to link the new note to any reference activity
		/// </summary>
		public InheritedNote CreateNewBlankNote(InheritedActivity[] activitiesToLink)
		{
			// Placeholder text is converted to RTF and the note gets the default display height of
			// 40.
			return this.CreateNewNote(Util.TextToRtf("[Add Text Here]"), defaultHeight, activitiesToLink);
		}
		public InheritedNote CreateNewBlankNote(InheritedActivity[] activitiesToLink, NotePrivacy privacy)
		{
			return this.CreateNewNote(Util.TextToRtf("[Add Text Here]"), defaultHeight, activitiesToLink, privacy);
		}
		// Create a new note based on the activity filter; null referenceActivities means not to link the new note to any reference activity
		public InheritedNote CreateNewNote(string rtfContents, int height, InheritedActivity[] activitiesToLink)
		{
			// The grid creates the note; activitiesToLink may be null.
			return this.grid.CreateNewGridNote(rtfContents, height, activitiesToLink);
		}
		// Create a new note based on the activity filter; null referenceActivities means not to link the new note to any reference activity
		public InheritedNote CreateNewNote(string rtfContents, int height, InheritedActivity[] activitiesToLink, NotePrivacy privacy)
		{
			return this.grid.CreateNewGridNote(rtfContents, height, activitiesToLink, privacy);
		}

		public InheritedNote[] GetSelectedNotes()
		{
			return this.grid.GetSelectedNotes();
		}
		public int[] GetSelectedNotesIds()
		{
			return this.grid.GetSelectedNotesIds();
		}

		/// <summary>
		/// Reads the rows the grid currently shows, group-by rows excluded, and maps each back to
		/// its note.
		/// </summary>
		public InheritedNote[] GetFilteredInNotes(bool restrictToMine)
		{
			UltraGridRow[] allRows = this.grid.Grid.Rows.GetFilteredInNonGroupByRows();

			ArrayList notes = new ArrayList();
			foreach (UltraGridRow row in allRows)
			{
				InheritedNote note = NotesGrid.RowToNote(row);
				if (Util.IsRowThere(note))
				{
					if (restrictToMine)
					{
						if (note.Mine)
						{
							notes.Add(note);
						}
					}
					else
					{
						notes.Add(note);
					}
				}
			}
			// Deleted or detached notes are left out; restrictToMine keeps only the current user's
			// notes.
			return notes.ToArray(typeof(InheritedNote)) as InheritedNote[];
		}
		#region Grid related events
		/// <summary>
		/// The drag payload is the note itself, offered with every drop effect.
		/// </summary>
		private void Grid_SelectionDrag(object sender, CancelEventArgs e)
		{
			// A drag starts with the first selected note only.
			this.grid.DoDragDrop(this.GetSelectedNotes()[0], DragDropEffects.All);
		}

		/// <summary>
		/// The drop effect is chosen by the note under the pointer, from the dragged data; over
		/// empty space or a note that is not there it is None.
		/// </summary>
		private void grid_DragOver(object sender, DragEventArgs e)
		{
			InheritedNote note = this.grid.PointToNote(new Point(e.X, e.Y));
			if(!Util.IsRowThere(note))
			{
				e.Effect = DragDropEffects.None;
				return;
			}
			e.Effect = note.GetDropEffect(e.Data);
		}

		private void grid_DragDrop(object sender, DragEventArgs e)
		{
			// A drop outside any note is ignored; otherwise the target note handles the data
			// itself.
			InheritedNote note = this.grid.PointToNote(new Point(e.X, e.Y));
			if(!Util.IsRowThere(note))
			{
				return;
			}
			object retVal = note.DoDrop(e.Data);
		}
		#endregion
		#region RTF Editing Events
		private bool IgnoreEditorCommands 
		{
			// Editor commands are ignored unless a note is being edited, since the editor is not
			// active otherwise.
			get { return rtfEditor == null || !rtfEditor.IsInEditMode;}
		}

		private void rtfEditor_SelectionChanged(object sender, EventArgs e)
		{
			// Reads the formatting at the caret or selection so the toolbar can mirror it.
			Font font = rtfEditor.SelectionFont;
			// SelectionFont is null when the selection mixes fonts; the tools then keep their
			// previous state.
			if(font == null)
			{
				return;
			} 
			// Toolbar events are switched off while the tools mirror the selection so that setting
			// Checked or SelectedColor does not fire ToolClick and write the same formatting back
			// into the editor.
			this.ultraToolbarsManager1.EventManager.AllEventsEnabled = false;
			// This is a reference comparison, so the font, size and style tools are refreshed
			// whenever the editor returns a different Font object, even one with equal values.
			if(curFont != font)
			{
				curFont = font;
				this.SetFontTool( curFont.FontFamily.Name );
				this.SetSizeTool( curFont.Size );
				// Each style bit is tested alone; for example a Bold|Italic font checks Bold and
				// Italic and clears Underline.
				toolBold.Checked		= ((curFont.Style & FontStyle.Bold)		== 0) ? false : true;
				toolItalic.Checked		= ((curFont.Style & FontStyle.Italic)	== 0) ? false : true;
				toolUnderline.Checked	= ((curFont.Style & FontStyle.Underline)== 0) ? false : true;
			}
			// Colour, alignment and bullets are refreshed on every selection change, even when the
			// font object is the same.
			toolColor.SelectedColor = rtfEditor.SelectionColor;
			toolLeft.Checked	  = (rtfEditor.SelectionAlignment == HorizontalAlignment.Left)		? true : false;
			toolCenter.Checked	  = (rtfEditor.SelectionAlignment == HorizontalAlignment.Center)	? true : false;
			toolRight.Checked	  = (rtfEditor.SelectionAlignment == HorizontalAlignment.Right)		? true : false;
			toolBullets.Checked	  = rtfEditor.SelectionBullet;
			// This must be reached on every path after line 1278, or the toolbar would stop
			// raising events.
			this.ultraToolbarsManager1.EventManager.AllEventsEnabled = true;
		}
		#endregion

		#region Private Fonts Control
		/// <summary>
		/// Falls back from the requested family to the default family and then to the first list
		/// entry, so the index is always valid when the list is not empty. Only the Tag and caption
		/// change; BeforeToolDropdown moves the list selection later.
		/// </summary>
		private void SetFontTool( string fontFamilyName )
		{
			int index = toolFontContents.Items.IndexOf(fontFamilyName);
			if(index < 0)
			{
				index = toolFontContents.Items.IndexOf(defaultFontFamilyName);
			}
			if(index < 0)
			{
				index = 0;
			}
			toolFontContainer.Tag = index;
			toolFontContainer.SharedProps.Caption = toolFontContents.Items[index].ToString();
		}

		private int GetClosestFontSizeIndex(float desiredSize)
		{
			// Finds the first listed size not below desiredSize, then steps back one when the
			// smaller neighbour is strictly closer. Examples: 12.6 stops at 14, and 12 is nearer,
			// giving 12; 13 stops at 14 with both neighbours 1 away, so 14 is kept.
			int index = 0;
			while( index < fontSizes.Length && fontSizes[index] < desiredSize)
			{
				index++;
			}
			// Sizes above the largest one map to the largest one
			if(index == fontSizes.Length)
			{
				// For example 100 runs past the end to index 17 and is pulled back to 16, the
				// entry for 72.
				index--;
			}
			// Checks for two possible roundoffs
			if(index > 0 && index < fontSizes.Length && (fontSizes[index] - desiredSize) > (desiredSize - fontSizes[index - 1]))
			{
				index--;
			}
			return index;
		}
		/// <summary>
		/// Snaps an editor font size to a listed size and updates the tool's Tag and caption
		/// without touching the editor.
		/// </summary>
		private void SetSizeTool( float desiredSize )
		{
			int index = GetClosestFontSizeIndex(desiredSize);
			toolSizeContainer.Tag = index;
			toolSizeContainer.SharedProps.Caption = toolSizeContents.Items[index].ToString();
		}
		#endregion
		#region Private Font Size Control
		/// <summary>
		/// Applies the clicked size and closes the popup, unless the click came while the dropdown
		/// was being synchronised.
		/// </summary>
		private void toolSizeContents_Click(object sender, EventArgs e)
		{
			if(ignoreSizeToolChange)
				return;
			int newSize = (int) toolSizeContents.SelectedItem;
			SetFontSize(newSize);
			toolSizeContainer.ClosePopup();
		}

		/// <summary>
		/// Enter applies the highlighted size the same way a click does.
		/// </summary>
		private void toolSizeContents_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar == '\r')
			{
				int newSize = (int) toolSizeContents.SelectedItem;
				SetFontSize(newSize);
				toolSizeContainer.ClosePopup();
			}
		}
		void SetFontSize(int size)
		{
			// With no current font nothing is applied, yet both callers still close the popup.
			if(curFont == null)
			{
				return;
			}
			// Only the size changes; the family and style of the current font are kept. The tool
			// caption and Tag are updated so the next dropdown preselects this size.
			rtfEditor.SelectionFont = curFont = new Font(curFont.FontFamily, (float) size, curFont.Style);
			toolSizeContainer.SharedProps.Caption = size.ToString();
			toolSizeContainer.Tag = toolSizeContents.SelectedIndex;
		}
		#endregion
		#region Private Font Control
		/// <summary>
		/// The popup closes only when the family could be applied; otherwise it stays open after
		/// the message.
		/// </summary>
		private void toolFontContents_Click(object sender, EventArgs e)
		{
			if(ignoreFontToolChange)
				return;
			string newFontName = toolFontContents.SelectedItem.ToString();
			bool success = SetFontFamily(newFontName);
			if(success)
			{
				toolFontContainer.ClosePopup();
			}
		}
		/// <summary>
		/// Enter applies the highlighted family the same way a click does.
		/// </summary>
		private void toolFontContents_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar == '\r')
			{
				string newFontName = toolFontContents.SelectedItem.ToString();
				bool success = SetFontFamily(newFontName);
				if(success)
				{
					toolFontContainer.ClosePopup();
				}
			}
		}

		bool SetFontFamily( string fontFamilyName)
		{
			if(curFont == null)
			{
				return false;
			}
			// The family is looked up in the installed collection read in Init.
			FontFamily newFontFamily = new FontFamily(fontFamilyName, this.installedFonts);
			// A family that lacks the current style cannot build the font, so the user is told and
			// false keeps the popup open.
			if(newFontFamily.IsStyleAvailable(curFont.Style))
			{
				rtfEditor.SelectionFont = curFont = new Font(fontFamilyName, curFont.Size, curFont.Style);
				toolFontContainer.SharedProps.Caption = fontFamilyName;
				toolFontContainer.Tag = toolFontContents.SelectedIndex;
				return true;
			}
			MessageBox.Show(this,String.Format("Sorry, the selected font cannot be applied at the current location, because it does not support the style '{0}' at this location",curFont.Style), "Style unavailable for Font");
			return false;
		}
		#region Member vars

		/// <summary>
		/// Tracks the font last read from or written to the editor selection; each formatting
		/// command replaces it with a new Font built from it.
		/// </summary>
		private Font curFont;
		private int defaultFontSize;
		private string defaultFontFamilyName;
		private System.Drawing.Text.InstalledFontCollection installedFonts;
		#endregion
		#endregion
		/// <summary>
		/// Enter in the find box runs the same search as the Find button; an empty box is ignored.
		/// </summary>
		void ultraToolbarsManager1_ToolKeyPress(object sender, ToolKeyPressEventArgs e)
		{
			switch(e.Tool.Key)
			{
				case "Text to find":
					if(e.KeyChar == '\r')
					{
						
						ComboBoxTool findTextBox = e.Tool as ComboBoxTool;
						string searchString = findTextBox.Value == null ? "" : findTextBox.Value.ToString();
						if(searchString != "")
						{
							Find(searchString);
						}
					}
					break;
			}
		}
		/// <summary>
		/// Dispatches every toolbar and context-menu click by the tool key; keys must match those
		/// given in InitializeComponent.
		/// </summary>
		private void ultraToolbarsManager1_ToolClick(object sender, ToolClickEventArgs e)
		{
			switch(e.Tool.Key)
			{
				case "New Note":
					// The main form's activity editing is ended before a note is created or the
					// editor opened.
					App.MainForm.ExitActivityEditing();
					if (App.Preferences.NewNoteInEditor)
					{
						// The preference picks between opening the note editor for a new note and
						// adding a blank note straight into the grid.
						this.ShowNoteEditor(null, true);
					}
					else
					{
						this.CreateNewBlankNote();
					}
					break;
				case "Delete Note":
					// Edit mode is ended first so the deletion does not run while a note cell is
					// still being edited.
					this.grid.Grid.PerformAction(UltraGridAction.ExitEditMode);
					InheritedNote[] notes = GetSelectedNotes();
					// Deletion is limited to exactly one selected note.
					if(notes.Length != 1)
					{
						MessageBox.Show(this,"Please select one note to delete");
						return;
					}
					InheritedNote note = notes[0];
					// The main form takes over the deletion of this single note.
					if(note != null)
					{
						App.MainForm.HandleNoteDelete(note);
					}
					break;
				case "FindButton":
					// The find text is read from the combo box tool by its key; an empty or null
					// value does nothing.
					ComboBoxTool findTextBox = ultraToolbarsManager1.Tools["Text to find"] as ComboBoxTool;
					string searchString = findTextBox.Value == null ? "" : findTextBox.Value.ToString();
					if(searchString != "")
					{
						Find(searchString);
					}
					break;
				case "Unlink":
					this.UnlinkSelectedActivityAndNote(true);
					break;

				// The "Editing" toolbar...
				case "Cut":
					// Each formatting case does nothing unless a note is in edit mode.
					if(IgnoreEditorCommands)
						break;
					rtfEditor.Cut();
					break;
				case "Copy":
					if(IgnoreEditorCommands)
						break;
					rtfEditor.Copy();
					break;
				case "Paste":
					if(IgnoreEditorCommands)
						break;
					rtfEditor.Paste();
					break;
				case "Font":
					if(IgnoreEditorCommands)
						break;
					// The Tag holds the list index of the font last shown on the tool, so clicking
					// the tool itself reapplies that font without opening the list.
					string fontName = (string) toolFontContents.Items[(int) toolFontContainer.Tag];
					// A family that lacks the current style shows the message and leaves the font
					// unchanged.
					this.SetFontFamily(fontName);
					break;
				case "FontSize":
					if(IgnoreEditorCommands)
						break;
					// The Tag holds the list index of the size last shown, so clicking the tool
					// itself reapplies that size.
					int newSize = (int) toolSizeContents.Items[(int) toolSizeContainer.Tag];
					this.SetFontSize(newSize);
					break;
				case "Bold":
					if(IgnoreEditorCommands)
						break;
					// XOR toggles just this style bit and keeps the others. This case assumes
					// curFont is not null, unlike SetFontSize and SetFontFamily, which check it.
					curFont = new Font( curFont, curFont.Style ^ FontStyle.Bold );
					rtfEditor.SelectionFont = curFont;
					break;
				case "Italic":
					if(IgnoreEditorCommands)
						break;
					curFont = new Font( curFont, curFont.Style ^ FontStyle.Italic );
					rtfEditor.SelectionFont = curFont;
					break;
				case "Underline":
					if(IgnoreEditorCommands)
						break;
					curFont = new Font( curFont, curFont.Style ^ FontStyle.Underline );
					rtfEditor.SelectionFont = curFont;
					break;
				case "LeftAlign":
					if(IgnoreEditorCommands)
						break;
					// Only the other two alignment tools are cleared here; the clicked tool's own
					// state is left to the tool, so one alignment shows as checked.
					rtfEditor.SelectionAlignment = HorizontalAlignment.Left;
					toolCenter.Checked	  = false;
					toolRight.Checked	  = false;
					break;
				case "CenterAlign":
					if(IgnoreEditorCommands)
						break;
					rtfEditor.SelectionAlignment = HorizontalAlignment.Center;
					toolLeft.Checked	  = false;
					toolRight.Checked	  = false;
					break;
				case "RightAlign":
					if(IgnoreEditorCommands)
						break;
					rtfEditor.SelectionAlignment = HorizontalAlignment.Right;
					toolLeft.Checked	  = false;
					toolCenter.Checked	  = false;
					break;
				case "Bullets":
					if(IgnoreEditorCommands)
						break;
					// Bullets flip on or off for the current selection.
					rtfEditor.SelectionBullet = !rtfEditor.SelectionBullet;
					break;
				case "OK":
					// Leaving edit mode ends the edit; Grid_AfterExitEditMode then disables the
					// formatting tools.
					this.grid.Grid.PerformAction(UltraGridAction.ExitEditMode);
					break;
				case "Cancel":
					// The row edit is cancelled first so its pending changes are discarded before
					// edit mode ends.
					this.grid.Grid.PerformAction(UltraGridAction.CancelRowEditModeAndExit);
					this.grid.Grid.PerformAction(UltraGridAction.ExitEditMode);
					break;
				case "Reduce Displayed Height":
					// Works on the selected note, not on the row stored for the context menu.
					this.ReduceSelectedNoteHeight();
					break;
				default:
					// Any other key starting with "Row_" and longer than the prefix is a
					// context-menu item; the row it acts on was stored in the menu's Tag when the
					// right mouse button went down.
					if(e.Tool.Key.Length > "Row_".Length && e.Tool.Key.IndexOf("Row_") == 0)
					{
						UltraGridRow row = ultraToolbarsManager1.Tools["RowContextMenu"].Tag as UltraGridRow;
						this.HandleRowContextMenu(row, e.Tool.Key);
					}
					break;
			}
		}


		/// <summary>
		/// The last mouse-down, kept in screen coordinates, because Click and DoubleClick have no
		/// position of their own.
		/// </summary>
		private Point mouseDownPosition = Point.Empty;
		private MouseButtons mouseDownButton = MouseButtons.None;

		private void Grid_MouseDown(object sender, MouseEventArgs e)
		{
			// Converted to screen coordinates, the same kind of point PointToRow receives from
			// Cursor.Position below.
			mouseDownPosition = grid.PointToScreen(new Point(e.X, e.Y));
			mouseDownButton = e.Button;
			// Is the right button down?
			if (e.Button == System.Windows.Forms.MouseButtons.Right)
			{
				// The row under the cursor decides whether a context menu appears at all.
				UltraGridRow row = grid.PointToRow(Cursor.Position);
				if(row == null)
				{
					// An empty key detaches the context menu, so right-clicking outside any row
					// shows no menu.
					ultraToolbarsManager1.SetContextMenuUltra(this.grid.Grid, "");
					return;
				}

				InheritedNote note = NotesGrid.RowToNote(row);
				// Any edit in progress ends before the selection changes under the menu.
				this.grid.Grid.PerformAction(UltraGridAction.ExitEditMode);

				// This will ensure that when the next menu pops up, the InheritedNote corresponding to this row even though -- during the time of the mouse down event -- 
				// the row might not really have been "selected".
				this.grid.Grid.Selected.Rows.Clear();
				// Clearing the active row before selecting the clicked one keeps the grid's own
				// mouse-down handling from changing the selection, so the context menu acts on the
				// row under the cursor.
				this.grid.Grid.ActiveRow = null; // So the if(!oldActiveRow.Selected) call in UltraGrid.OnMouseDown method does not mess up our row-selection code
				row.Selected = true;

				ultraToolbarsManager1.SetContextMenuUltra(this.grid.Grid, "RowContextMenu");
				// HandleRowContextMenu reads this Tag to find the row, so it must be set before
				// the menu opens.
				ultraToolbarsManager1.Tools["RowContextMenu"].Tag = row;
				// Note state read here sets which menu items are enabled: make-public and
				// make-private need the user's own note, and the privacy decides which of the two
				// applies.
				bool isPublic = note.IsPublic();
				bool isShared = note.IsShared();
				bool mine = note.Mine;
				object isLinked = grid.AreSelectedLinked();
				// Delete and Attach Shortcut are always enabled for a note row.
				ultraToolbarsManager1.Tools["Row_Delete"].SharedProps.Enabled = true;
				ultraToolbarsManager1.Tools["Row_MakePublic"].SharedProps.Enabled = (mine && !isPublic);
				ultraToolbarsManager1.Tools["Row_MakePrivate"].SharedProps.Enabled = (mine && isPublic);
				// AreSelectedLinked returns null when no suitable selection exists; only a true
				// result enables Unlink.
				ultraToolbarsManager1.Tools["Row_UnlinkFromSelectedActivity"].SharedProps.Enabled = (isLinked != null && (bool) isLinked);
				// Find Linked Activities needs at least one activity–note link for this note.
				ultraToolbarsManager1.Tools["Row_FindLinkedActivities"].SharedProps.Enabled = (note.GetActivitiesNotes().Length > 0);
				// Show In Notebook appears only in a filtered view that is not the activity
				// details view.
				ultraToolbarsManager1.Tools["Row_ShowInNotebook"].SharedProps.Visible = ( activityFilterLevel != ActivityFilterLevels.All && viewType != ViewTypes.ActivityDetails);
				ultraToolbarsManager1.Tools["Row_AttachShortcut"].SharedProps.Enabled = true;

			}
		}

		/// <summary>
		/// The row comes from the context menu's Tag set in Grid_MouseDown; each case handles the
		/// key of one Row_ tool, and other keys fall through with no effect.
		/// </summary>
		private void HandleRowContextMenu(UltraGridRow row, string toolKey)
		{
			InheritedNote note = NotesGrid.RowToNote(row);
			switch(toolKey)
			{
				case "Row_Delete":
					App.MainForm.HandleNoteDelete(note);
					break;
				case "Row_MakePublic":
					note.SetPublic();
					break;
				case "Row_MakePrivate":
					note.SetPrivate(true);
					break;
				case "Row_UnlinkFromSelectedActivity":
					this.UnlinkSelectedActivityAndNote(true);
					break;
				case "Row_FindLinkedActivities":
					ActivitiesList activitiesList = App.MainForm.ShowActivitiesList();
					// The activities list is shown and filtered to the note's activities; the
					// returned row, if any, is scrolled to and activated.
					UltraGridRow activityRow = activitiesList.FilterInActivitiesLinkedToNote(note);
					if(activityRow != null)
					{
						activitiesList.EnsureShow(activityRow);
						activityRow.Activate();
					}
					break;
				case "Row_ShowInNotebook":
					// Opens the notebook view and selects the same note there.
					NotesShareControl notebook = App.MainForm.ShowNotebook();
					notebook.EnsureShow(note);
					break;
				case "Row_AttachShortcut":
					this.HandleAttachShortcut(note);
					break;
			}
		}

		/// <summary>
		/// Before a list opens, its selection is moved to the index in the tool's Tag so the
		/// highlight matches the caption.
		/// </summary>
		void ultraToolbarsManager1_BeforeToolDropdown(object sender, BeforeToolDropdownEventArgs e)
		{
			switch(e.Tool.Key)
			{
				case "FontSize":
					// Setting SelectedIndex in code may raise the list's events; the ignore flag
					// stops them from applying a font size while the popup is only being
					// synchronised with the Tag.
					this.ignoreSizeToolChange = true;
					toolSizeContents.SelectedIndex = (int) toolSizeContainer.Tag;
					this.ignoreSizeToolChange = false;
					break;
				case "Font":
					// Same reason as for the size list: selecting the stored index must not apply
					// a font family.
					this.ignoreFontToolChange = true;
					toolFontContents.SelectedIndex = (int) toolFontContainer.Tag;
					this.ignoreFontToolChange = false;
					break;
			}
		}

		/// <summary>
		/// The picked colour reaches the editor only when the picker closes.
		/// </summary>
		void ultraToolbarsManager1_AfterToolCloseup(object sender, ToolDropdownEventArgs e)
		{
			switch(e.Tool.Key)
			{
				case "Color":
					rtfEditor.SelectionColor = ((PopupColorPickerTool) e.Tool).SelectedColor;
					break;
			}
		}
		#region Grid Events
		private void Grid_BeforeEnterEditMode(object sender, CancelEventArgs e)
		{
		}

		private void Grid_AfterEnterEditMode(object sender, EventArgs e)
		{
			// The formatting tools are enabled as soon as any cell enters edit mode.
			Util.EnableToolsInToolbar(tlbEdit, true);
			// Apply and Cancel are enabled only when the active cell is editable; the formatting
			// tools are enabled in any case.
			if(this.grid.Grid.ActiveCell != null && this.grid.Grid.ActiveCell.Activation == Activation.AllowEdit)
			{
				toolEndEdit.SharedProps.Enabled		= true;
				toolCancelEdit.SharedProps.Enabled	= true;
			}
		}

		private void Grid_AfterExitEditMode(object sender, EventArgs e)
		{
			// Leaving edit mode disables Apply, Cancel and the whole formatting toolbar together.
			toolCancelEdit.SharedProps.Enabled	= false;
			toolEndEdit.SharedProps.Enabled		= false;
			Util.EnableToolsInToolbar(tlbEdit, false);
		}
		private void tlbEditTimer_Tick(object sender, EventArgs e)
		{
		}

		private void Grid_AfterSelectChange(object sender, AfterSelectChangeEventArgs e)
		{

		}
	
		/// <summary>
		/// Keeps the active row selected as well, so GetSelectedNotes and the delete and unlink
		/// actions see the row the user moved to.
		/// </summary>
		private void Grid_AfterRowActivate(object sender, System.EventArgs e)
		{
			if(this.grid.Grid.ActiveRow != null)
			{
				if(!this.grid.Grid.ActiveRow.Selected)
				{
					this.grid.Grid.ActiveRow.Selected = true;
				}
			}
		}

		private void Grid_BeforeRowsDeleted(object sender, BeforeRowsDeletedEventArgs e)
		{
			// Every grid-initiated delete is cancelled. Only the first row is passed on, so a
			// multi-row delete removes at most one note.
			e.Cancel = true; // No one but the Delete Note tool can delete them; this is too dangerous 
			UltraGridRow[] rows = e.Rows;
			if(rows == null || rows.Length == 0)
			{
				return;
			}
			// The first row's note is passed to the main form's delete handler.
			InheritedNote noteToDelete = NotesGrid.RowToNote(rows[0]);
			App.MainForm.HandleNoteDelete(noteToDelete);
		}
		#endregion
		/// <summary>
		/// Opens the note editor for the note under the last left-button press.
		/// </summary>
		private void Grid_DoubleClick(object sender, EventArgs e)
		{
			// The position and button come from the last mouse-down, because the Click and
			// DoubleClick events carry no coordinates.
			if(mouseDownButton != MouseButtons.Left)
				return;
			Point pointInGridCoords = mouseDownPosition;
			// A press outside any row or a row without a note does nothing.
			UltraGridRow row = this.grid.PointToRow(pointInGridCoords);
			if(row == null)
			{
				return;
			}
			InheritedNote note = NotesGrid.RowToNote(row);
			if(note == null)
			{
				return;
			}
			ShowNoteEditor(note, false);
		}
		/// <summary>
		/// A left click checks, in order: outside the grid does nothing; the empty area below the
		/// rows creates a note when the preference allows; a click on a note's Privacy cell toggles
		/// its privacy.
		/// </summary>
		private void Grid_Click(object sender, EventArgs e)
		{
			if(this.mouseDownButton != MouseButtons.Left)
				return;

			Point pointInGridCoords = mouseDownPosition;

			// If the user didn't click inside the actual grid control, don't do anything
			UIElement clickedUIElement = this.grid.PointToUIElement(pointInGridCoords);
			if(clickedUIElement == null)
			{
				return;
			}

			// Otherwise, the mouse is clicked inside the grid...
			// ...if the user did click in the EmptyRowAreaUIElement, create a new note (if that setting indicates so)
			Point pointUpwards =	new Point(pointInGridCoords.X, pointInGridCoords.Y - 4);

			// The pointUpwards condition is needed because we're dealing with grids with negative row spacing.
			if(	App.Preferences.NewNoteOnClick && 
				this.grid.PointToEmptyRowsAreaUIElement(pointUpwards) != null && 
				this.grid.PointToEmptyRowsAreaUIElement(pointUpwards) != null)
			{
				// The new blank note is linked to the reference activity only in a filtered view.
				this.CreateNewBlankNote();
				return;
			}

			// If the user did not click on/near a row, don't do anything
			UltraGridRow row = this.grid.PointToRow(pointInGridCoords);
			if(row == null)
			{
				return;
			}
			// If the user did not click on/near a note, don't do anything
			InheritedNote note = NotesGrid.RowToNote(row);
			if(note == null)
			{
				return;
			}

			// If the user clicked on the "Privacy" column, change the privacy setting
			UltraGridCell cell = this.grid.PointToCell(pointInGridCoords);
			if(cell == null)
			{
				return;
			}
			// Only the Privacy column reacts to a single click.
			switch(cell.Column.Key)
			{
				case "Privacy":
					HandlePrivacyClick(cell, note);
					break;
			}
			return;
		}
		/// <summary>
		/// Flips privacy on the user's own notes: Private becomes public and any other value
		/// becomes private.
		/// </summary>
		private void HandlePrivacyClick(UltraGridCell cell, InheritedNote note)
		{
			// You can only change the privacy of your own notes:
			if(!note.Mine)
			{
				return;
			}
			NotePrivacy priv = note.Privacy;
			switch(priv)
			{
				case NotePrivacy.Private:
					note.SetPublic();
					break;
				default:
					note.SetPrivate(true);
					break;
			}
		}

		private void chkFilterBySelectedActivity_CheckedChanged(object sender, System.EventArgs e)
		{
			// The flag is also set while this handler runs, so the SetActivityFilter call below
			// does not re-enter here through its own Checked assignment.
			if(this.chkFilterBySelectedActivityHandled)
				return;
			this.chkFilterBySelectedActivityHandled = true;
			
			// The checkbox only moves between SelectedAndSubs and Selected; it never returns to
			// All.
			if(this.chkFilterBySelectedActivity.Checked)
			{
				this.SetActivityFilter(ActivityFilterLevels.SelectedAndSubs, referenceActivity);
			}
			else
			{
				this.SetActivityFilter(ActivityFilterLevels.Selected, referenceActivity);
			}
			this.chkFilterBySelectedActivityHandled = false;
		}

		/// <summary>
		/// Set by SetActivityFilter and by the checkbox handler while they change Checked, so the
		/// handler ignores changes made in code.
		/// </summary>
		bool chkFilterBySelectedActivityHandled = false;
		private void rtfEditor_LinkClicked(object sender, System.Windows.Forms.LinkClickedEventArgs e)
		{
			// The link text is passed to Util.StartProcess together with an error message and a
			// caption for any failure.
			Util.StartProcess(e.LinkText, string.Format("Error occurred when opening {0}", e.LinkText), "Open Link");
		}

		#region Publish-Subscribe methods & event handlers
		public void Subscribe()
		{
			// Designer hosting has no controller, so nothing is subscribed there.
			if(this.DesignMode || Solnotec.Settings.InDesignMode)
			{
				return;
			}
			// Without a parent form there is no Closing event to unsubscribe on, so nothing is
			// subscribed.
			System.Windows.Forms.Form parentForm = this.FindForm();
			if(parentForm == null)
			{
				return;
			}

			// Unsubscribing on Closing detaches this control from the controller events, which
			// otherwise would keep it referenced.
			parentForm.Closing += new CancelEventHandler(this.parentForm_Closing);

			// Link changes and deletions are heard in every view type.
			App.Controller.ActivitiesNotes.ActivitiesNotesLinkChanged += new SchemaTDS.ActivitiesNotesLinkChangeEventHandler(this.ActivitiesNotes_ActivitiesNotesLinkChanged);
			App.Controller.ActivitiesNotes.ActivitiesNotesLinkDeleted += new SchemaTDS.ActivitiesNotesLinkChangeEventHandler(this.ActivitiesNotes_ActivitiesNotesLinkDeleted);

			if(this.viewType ==  ViewTypes.ActivityDetails)
			{

				// Relation events are heard only in the details view, where sub-activity filtering
				// applies.
				App.Controller.ActivitiesRelations.ActivitiesRelationAdded += new System.Data.DataRowChangeEventHandler(this.ActivitiesRelations_ActivitiesRelationAdded);
				App.Controller.ActivitiesRelations.ActivitiesRelationDeleted += new SchemaTDS.ActivitiesRelationChangeEventHandler(this.ActivitiesRelations_ActivitiesRelationDeleted);
			}
		}
		
		public void Unsubscribe()
		{
			// This mirrors Subscribe: relation events are removed only in the view type that added
			// them.
			if(viewType == ViewTypes.ActivityDetails)
			{
				// Removing a new delegate works because delegates with the same target and method
				// compare equal.
				App.Controller.ActivitiesRelations.ActivitiesRelationDeleted -= new SchemaTDS.ActivitiesRelationChangeEventHandler(this.ActivitiesRelations_ActivitiesRelationDeleted);
				App.Controller.ActivitiesRelations.ActivitiesRelationAdded -= new System.Data.DataRowChangeEventHandler(this.ActivitiesRelations_ActivitiesRelationAdded);
			}

			App.Controller.ActivitiesNotes.ActivitiesNotesLinkDeleted-= new SchemaTDS.ActivitiesNotesLinkChangeEventHandler(this.ActivitiesNotes_ActivitiesNotesLinkDeleted);
			App.Controller.ActivitiesNotes.ActivitiesNotesLinkChanged -= new SchemaTDS.ActivitiesNotesLinkChangeEventHandler(this.ActivitiesNotes_ActivitiesNotesLinkChanged);
		}

		/// <summary>
		/// Runs on the Closing event hooked in Subscribe.
		/// </summary>
		private void parentForm_Closing(object sender, CancelEventArgs e)
		{
			Unsubscribe();
		}
		#endregion

		private void HandleAttachShortcut(InheritedNote note)
		{
			// The dialog lets several existing files be picked at once and is disposed when the
			// block ends.
			using (OpenFileDialog fileDialog = new OpenFileDialog())
			{
				fileDialog.FileName = @"*";
				fileDialog.Multiselect = true;
				fileDialog.CheckFileExists = true;
				fileDialog.Filter = "All files (*.*)|*.*";
				fileDialog.Title = "Please select the files you'd like to attach (as shortcuts) to this note";
				DialogResult result = fileDialog.ShowDialog(this);
				// A cancelled dialog attaches nothing.
				if (result != DialogResult.OK)
					return;

				String[] filenames = fileDialog.FileNames;
				// Every picked path is handed to the note in one call.
				note.Attach(filenames,true);
			}
		}

		private void ReduceSelectedNoteHeight()
		{
			// Any edit is ended first so the height is changed outside edit mode.
			this.grid.Grid.PerformAction(UltraGridAction.ExitEditMode);
			Solnotec.Controller.InheritedNote[] notes = GetSelectedNotes();
			// Exactly one selected note is required, as with Delete Note.
			if(notes.Length != 1)
			{
				MessageBox.Show(this,"Please select one note to reduce");
				return;
			}
			if(Util.IsRowThere(notes[0]))
			{
				// The stored display height is reset to the default; the note contents are
				// unchanged.
				notes[0].UIHeight = NotesShareControl.defaultHeight;
			}
		}
	}
}
