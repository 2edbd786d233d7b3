/*
 * Adds auto-scroll helpers, grid printing, column layout handling, event subscriptions and in-grid
 * team editing to the activities grid control. The auto-scroll helpers test where a screen point
 * falls in the active row scroll region. Line scrolls are throttled by a 100 ms timer, and the
 * scroll-bar variant maps a point to a row index in proportion to the row count. Column layout
 * lives in the userColumns array, which is turned into a delimited string, merged with a stored
 * string, applied to the primary band and read back from the grid. Team editing passes state
 * between the in-cell edit box and a dropdown editor through two flags that the close-up handler
 * reads.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolTip;
using Infragistics.Win.UltraWinToolbars;
using static Solnotec.Controller;

namespace Solnotec {
	public partial class ActivitiesList : System.Windows.Forms.UserControl, IActivitiesFilterable, ISubscriber, IBindingSuspendable {

        /// <summary>
        /// True when the point lies in the active scroll region and less than 16 pixels above its
        /// bottom edge; the point is first converted from screen to grid client coordinates. E.g.,
        /// region bottom 400 and point Y 390 give 10 &lt; 16, so true.
        /// </summary>
        private bool IsInBottomAutoScrollRegion(Point pointInScreen) {
            bool inbounds = false;
            Point localPoint = grid.PointToClient(pointInScreen);
            Rectangle rect = grid.ActiveRowScrollRegion.Rect;
            inbounds = (rect.Contains(localPoint)) && ((rect.Bottom - localPoint.Y) < 16);
            return inbounds;
        }
        /// <summary>
        /// Worked out from row counts, not from the scroll bar itself: the bar counts as shown when
        /// fewer rows fit in the region than pass the filter.
        /// </summary>
        private bool VerticalScrollbarVisible {
            get {
                return (grid.ActiveRowScrollRegion.VisibleRows.Count < grid.Rows.FilteredInRowCount);
            }
        }
        /// <summary>
        /// Returns false without any geometry check when the bar isn't counted as shown; otherwise
        /// true when the point is in the region and within one system scroll bar width of its right
        /// edge.
        /// </summary>
        private bool IsInVerticalScrollbar(Point pointInScreen) {
            if (!VerticalScrollbarVisible) return false;
            bool inbounds = false;
            Point localPoint = grid.PointToClient(pointInScreen);
            Rectangle rect = grid.ActiveRowScrollRegion.Rect;
            inbounds = rect.Contains(localPoint) && (rect.Right - localPoint.X < SystemInformation.VerticalScrollBarWidth);
            return inbounds;
        }
        /// <summary>
        /// Only tree view has expansion indicators, so other views return null; in tree view the
        /// grid reports the row whose expansion element is under the screen point, or null.
        /// </summary>
        private UltraGridRow GetExpansionIndicator(Point pointInScreen) {
            UltraGridRow row = null;
            if (ViewType != ViewTypes.Tree) return row;
            row = grid.PointToExpansionElementRow(pointInScreen);
            return row;
        }
        /// <summary>
        /// Throttle shared by both auto-scroll directions. The first call starts the timer and
        /// returns true, and every later call returns false until the tick stops the timer, so at
        /// most one scroll step happens per interval.
        /// </summary>
        private bool TimeToScroll() {
            if (autoScrollSleepTimer == null) {     // Lazily initializes.
                autoScrollSleepTimer = new Timer(components);

                // This controls the speed of auto scroll. If set to a high number, the grid will 
                // take a long time to scroll, if medium, it's faster, etc...
                autoScrollSleepTimer.Interval = 100;
                // The tick handler only stops the timer, which is what lets the Enabled check
                // below pass again.
                autoScrollSleepTimer.Tick += new EventHandler(autoScrollSleepTimer_Tick);
            }

            if (autoScrollSleepTimer.Enabled) {
                // We need to "sleep"
                return false;
            }
            // Starting the timer here, not at the top, means the interval is counted from the last
            // allowed scroll.
            autoScrollSleepTimer.Start();
            return true;
        }

        private void autoScrollSleepTimer_Tick(object sender, EventArgs e) {
            autoScrollSleepTimer.Stop();
        }
 
        /// <summary>
        /// Scrolls one line only when the throttle allows; calls that arrive inside the interval do
        /// nothing.
        /// </summary>
        private void AutoScrollUp() {
            if (!TimeToScroll()) return;
            grid.ActiveRowScrollRegion.Scroll(RowScrollAction.LineUp);
        }
        private void AutoScrollDown() {
            if (!TimeToScroll()) return;
            grid.ActiveRowScrollRegion.Scroll(RowScrollAction.LineDown);
        }
        /// <summary>
        /// Maps the point's height along the scroll bar to a row index in proportion to the
        /// filtered-in row count, leaving two arrow heights out at top and bottom. E.g., region
        /// height 400, arrow 17: track = 400 - 4*17 = 332; Y 200 gives offset 200 - 34 = 166 and,
        /// with 100 rows, index 100*166/332 = 50.
        /// </summary>
        private void AutoScrollByVerticalScrollbar(Point pointInScreen) {
            Point localPoint = grid.PointToClient(pointInScreen);
            Rectangle rect = grid.ActiveRowScrollRegion.Rect;
            int scrollbarArrow = SystemInformation.VerticalScrollBarArrowHeight;
            int scrollbarArrowFactor = 2;
            int scrollbarTrack = rect.Height - (2 * scrollbarArrowFactor) * scrollbarArrow;
            // Points above the top arrow allowance clamp to offset 0, i.e. the first row.
            int offset = Math.Max(0, localPoint.Y - (scrollbarArrowFactor * scrollbarArrow));
            int rowIndex = grid.Rows.FilteredInRowCount * offset / scrollbarTrack;

            int sensitivityFactor = 1;
            // Jumps only when the target is more than one row from the current position, so small
            // jitters of the point leave the view still; with position 49 and target 50 nothing
            // moves.
            if (Math.Abs(rowIndex - grid.ActiveRowScrollRegion.ScrollPosition) > sensitivityFactor) {
                grid.ActiveRowScrollRegion.ScrollPosition = rowIndex;
            }
        }

 
		#region UltraControl printing
		/// <summary>
		/// isPrinting is true only while the preview runs and is reset in finally even on failure;
		/// any exception is shown in a message box, not rethrown.
		/// </summary>
		public void PrintPreview() {
			try {
				isPrinting = true;
				grid.PrintPreview(grid.DisplayLayout, RowPropertyCategories.All);
			} catch (Exception e) {
				MessageBox.Show(this, e.Message, "Error in Print Preview", MessageBoxButtons.OK, MessageBoxIcon.Information);
			} finally {
				isPrinting = false;
			}
		}

		/// <summary>
		/// Same pattern as PrintPreview, with the error shown under a cancelling-print title.
		/// </summary>
		public void Print() {
			try {
				isPrinting = true;
				grid.Print(grid.DisplayLayout, RowPropertyCategories.All);
			} catch (Exception e) {
				MessageBox.Show(this, e.Message, "Cancelling Print", MessageBoxButtons.OK, MessageBoxIcon.Information);
			} finally {
				isPrinting = false;
			}
		}

		/// <summary>
		/// Preview forces one page width before the shared setup, while the print path sets the
		/// same value after it; both end with the same settings.
		/// </summary>
		private void grid_InitializePrintPreview(object sender, Infragistics.Win.UltraWinGrid.CancelablePrintPreviewEventArgs e) {
			e.DefaultLogicalPageLayoutInfo.FitWidthToPages = 1;
			CommonPrintInitialization(e.PrintLayout, e.DefaultLogicalPageLayoutInfo, e.PrintDocument);
		}

		private void grid_InitializePrint(object sender, Infragistics.Win.UltraWinGrid.CancelablePrintEventArgs e) {
			CommonPrintInitialization(e.PrintLayout, e.DefaultLogicalPageLayoutInfo, e.PrintDocument);
			e.DefaultLogicalPageLayoutInfo.FitWidthToPages = 1;
		}


		/// <summary>
		/// Changes are made to the layout passed in the event args, not to grid.DisplayLayout: the
		/// first band's SubTask column and the row selectors are hidden there. The centered header
		/// carries the identity's first and last name and the time of printing.
		/// </summary>
		private void CommonPrintInitialization(UltraGridLayout gridLayout, LogicalPageLayoutInfo layoutInfo, System.Drawing.Printing.PrintDocument doc) {
			// Hide the subtask column.
			gridLayout.Bands[0].Columns["SubTask"].Hidden = true;

			// Hide the row selectors.
			gridLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;

			// Create header and footer
			layoutInfo.PageHeader = "Activities for " + App.Identity.FirstName + " " + App.Identity.LastName + "            " + DateTime.Now.ToString();
			layoutInfo.PageHeaderAppearance.TextHAlign = Infragistics.Win.HAlign.Center;
			layoutInfo.PageFooter = "                              www.activities.example                      Page <#>";
			layoutInfo.PageFooterAppearance.TextHAlign = Infragistics.Win.HAlign.Center;

			// Name file on open.
			doc.DocumentName = "Accomplice Activities";
		}

		/// <summary>
		/// Binds the standard print dialog to the grid's print document; any result but OK sets
		/// Cancel, so the grid does not print.
		/// </summary>
		private void grid_BeforePrint(object sender, Infragistics.Win.UltraWinGrid.CancelablePrintEventArgs e) {
			

			System.Windows.Forms.PrintDialog pd = new System.Windows.Forms.PrintDialog();
			pd.Document = e.PrintDocument;

			DialogResult dr = pd.ShowDialog(this);
			if (dr != DialogResult.OK) {
				e.Cancel = true;
				return;
			}
		}

		/// <summary>
		/// Does nothing for each logical page.
		/// </summary>
		private void grid_InitializeLogicalPrintPage(object sender, Infragistics.Win.UltraWinGrid.CancelableLogicalPrintPageEventArgs e) {
		}
		#endregion
	
		#region Column and grid formatting
        /// <summary>
        /// ReadOnly(true) marks the property read-only in design-time property grids; code can
        /// still set it.
        /// </summary>
        [ReadOnly(true)]
        public bool DebugMode {
            get { return debugMode; }
            // Setting true unhides every non-chaptered column of the primary band. Setting false
            // restores each column from userColumns, and a column absent from userColumns is
            // hidden. Chaptered columns are left alone either way.
            set {
                debugMode = value;
                if (debugMode) {
                    foreach (UltraGridColumn ugc in primaryBand.Columns) {
                        if (!ugc.IsChaptered) {
                            ugc.Hidden = false;
                        }
                    }
                } else {
                    foreach (UltraGridColumn ugc in primaryBand.Columns) {
                        if (ugc.IsChaptered) continue;
                        int i = FindUserColumn(ugc.Key);
                        if (i >= 0) {
                            ugc.Hidden = !userColumns[i].visible;
                        } else {
                            ugc.Hidden = true;
                        }
                    }
                }
            }
        }

        #endregion

        #region Subscriber Methods
		/// <summary>
		/// Does nothing at design time or when the control has no form yet, so it must run after
		/// the control is parented. The form's Closing then calls Unsubscribe, which removes every
		/// handler added here.
		/// </summary>
		public void Subscribe() {
			if (this.DesignMode || Settings.InDesignMode)
				return;

			Form parentForm = FindForm();
			if (parentForm == null) return;			
			parentForm.Closing += new CancelEventHandler(parentForm_Closing);

			App.Controller.Activities.ColumnChanged += new DataColumnChangeEventHandler(Activities_ColumnChanged);
			App.Controller.Activities.ActivityAdded += new DataRowChangeEventHandler(Activities_ActivityAdded);
			App.Controller.Activities.ActivityDeleting += new SchemaTDS.ActivityChangeEventHandler(Activities_ActivityDeleting);
			App.Controller.Activities.ActivityDeleted += new SchemaTDS.ActivityChangeEventHandler(Activities_ActivityDeleted);


			App.Controller.HierarchyChanged += new Solnotec.Controller.HierarchyChangeEventHandler(controller_HierarchyChanged);
			App.Controller.ActivitiesShares.ActivitiesShareAdded += new DataRowChangeEventHandler(ActivitiesShares_RowChanged);
			App.Controller.ActivitiesShares.RowChanged += new DataRowChangeEventHandler(ActivitiesShares_RowChanged);
			App.Controller.ActivitiesShares.RowDeleted += new DataRowChangeEventHandler(ActivitiesShares_RowDeleted);
			App.Controller.Contacts.AliasChanged += new InheritedContactsDataTable.AliasChangedEventHandler(Contacts_AliasChanged);
			App.Controller.Contacts.ContactDeleted += new SchemaTDS.ContactChangeEventHandler(Contacts_ContactDeleted);
			App.Communicator.ActivitiesForeignAdded += new Solnotec.Communicator.ActivitiesForeignAddedEventHandler(Communicator_ActivitiesForeignAdded);
			App.Communicator.BeforeSync += new Solnotec.Communicator.BeforeSyncEventHandler(Communicator_BeforeSync);

			Settings.SettingsChanged += new Settings.SettingsChangedHandler(Settings_SettingsChanged);

			App.MainForm.ExitActivityEditingEvent += new EventHandler(MainForm_ExitActivityEditingEvent);
			App.MainForm.ForceAllowSyncEvent += new EventHandler(MainForm_ForceAllowSyncEvent);
		}

		/// <summary>
		/// Removes handlers in roughly the reverse order of Subscribe; C# delegate removal matches
		/// on target and method, so fresh delegates work here. It also unhooks the filter manager's
		/// ExpressionChanged handler when a filter manager exists.
		/// </summary>
		public void Unsubscribe() {
			App.MainForm.ForceAllowSyncEvent -= new EventHandler(MainForm_ForceAllowSyncEvent);
			App.MainForm.ExitActivityEditingEvent -= new EventHandler(MainForm_ExitActivityEditingEvent);
			Settings.SettingsChanged -= new Settings.SettingsChangedHandler(Settings_SettingsChanged);

			App.Communicator.BeforeSync -= new Solnotec.Communicator.BeforeSyncEventHandler(Communicator_BeforeSync);
			App.Communicator.ActivitiesForeignAdded -= new Solnotec.Communicator.ActivitiesForeignAddedEventHandler(Communicator_ActivitiesForeignAdded);
			
			App.Controller.Contacts.ContactDeleted -= new SchemaTDS.ContactChangeEventHandler(Contacts_ContactDeleted);
			App.Controller.Contacts.AliasChanged -= new InheritedContactsDataTable.AliasChangedEventHandler(Contacts_AliasChanged);
			App.Controller.ActivitiesShares.RowDeleted -= new DataRowChangeEventHandler(ActivitiesShares_RowDeleted);
			App.Controller.ActivitiesShares.RowChanged -= new DataRowChangeEventHandler(ActivitiesShares_RowChanged);
			App.Controller.ActivitiesShares.ActivitiesShareAdded -= new DataRowChangeEventHandler(ActivitiesShares_RowChanged);
			App.Controller.HierarchyChanged -= new Solnotec.Controller.HierarchyChangeEventHandler(controller_HierarchyChanged);

			App.Controller.Activities.ActivityDeleting -= new SchemaTDS.ActivityChangeEventHandler(Activities_ActivityDeleting);
			App.Controller.Activities.ActivityDeleted -= new SchemaTDS.ActivityChangeEventHandler(Activities_ActivityDeleted);

			App.Controller.Activities.ActivityAdded -= new DataRowChangeEventHandler(Activities_ActivityAdded);
			App.Controller.Activities.ColumnChanged -= new DataColumnChangeEventHandler(Activities_ColumnChanged);

			if (this.filterManager != null)
				this.filterManager.ExpressionChanged -= new ExpressionFilterManager.ExpressionChangedEventHandler(filterManager_ExpressionChanged);
		}

		/// <summary>
		/// Unhooking at form close stops the controller, communicator, settings and main form from
		/// holding references to this control through their events.
		/// </summary>
		private void parentForm_Closing(object sender, CancelEventArgs e) {
			Unsubscribe();
		}
		#endregion

		#region Data Events
 		/// <summary>
 		/// Keeps rowStructCollection in step with the tree-ordered view: Reset rebuilds all
 		/// entries, and an added item gets its own entry. A move with OldIndex below zero is
 		/// treated as an add, and other change types leave the collection alone.
 		/// </summary>
 		private void treeOrderedView_ListChanged(object sender, ListChangedEventArgs e) {
			switch (e.ListChangedType) {
				case ListChangedType.Reset:
					RecreateRowStructsCollection();
					break;
				case ListChangedType.ItemAdded:
					InitializeRowStruct((int)treeOrderedView[e.NewIndex]["Id"]);
					break;
				case ListChangedType.ItemMoved:
					if (e.OldIndex < 0)
						InitializeRowStruct((int)treeOrderedView[e.NewIndex]["Id"]);
					break;
			}
		}

		/// <summary>
		/// While the Activities table is emptied and refilled (a restore from XML), the grid's rows
		/// are left as they are. On resume the owner's activities get their outline back (rows read
		/// in come without it) and their row structs, the grid takes their rows, and the view and
		/// filter are applied again as for a change of owner.
		/// </summary>
		void IBindingSuspendable.SuspendBinding(DataTable table) {
			// The grid stops following the table until ResumeBinding is called; without that call
			// it never takes the refilled rows.
			grid.SuspendRowSynchronization();
		}

		void IBindingSuspendable.ResumeBinding(DataTable table) {
			// Must come first, because RecreateRowStructsCollection reads each activity's relation
			// and rows read back lack outline data until this call.
			App.Controller.ActivitiesRelations.SetOutlineParameters(owner);
			RecreateRowStructsCollection();
			grid.ResumeRowSynchronization();
			// Handlers of InitializeRow run again for every row.
			grid.Rows.Refresh(RefreshRow.FireInitializeRow);
			SetOwner(owner);
		}

		/// <summary>
		/// Unlike InitializeRowStruct, it builds each entry straight from the activity's relation,
		/// walking the view in its tree order, with no recursion and none of the Set helpers.
		/// </summary>
		private void RecreateRowStructsCollection() {
			// This method re-initializes the rowStructCollection. It is expensive, so we'll need to find some
			//		way around this when adding or removing subtasks/tasks eventually.
			rowStructCollection.Clear();

			for (int i = 0; i < treeOrderedView.Count; ++i) {
				DataRowView dataView = treeOrderedView[i];
				int id = (int)dataView["Id"];

				// A FirstChildId of NULLID means no subtasks. Every row starts filtered in and
				// visible, and rows with subtasks start expanded.
				InheritedActivitiesRelation relation = App.Controller.ActivitiesRelations.FindByActivityIdSharedTo(id, NULLID);
				int parentId = relation.ParentId;
				bool hasSubtasks = (relation.FirstChildId != NULLID);

				bool filteredIn = true;
				bool hasSubs = hasSubtasks;
				bool hasHiddenSubs = false;
				ExpansionStates expansionState = (hasSubtasks ? ExpansionStates.Expanded : ExpansionStates.Collapsed);
				DisplayStates displayState = DisplayStates.Visible;
				RowStruct r = new RowStruct(id, displayState, expansionState, filteredIn, hasSubtasks, hasSubs, hasHiddenSubs);
                // The Clear above is needed because entries here are added, never replaced.
                rowStructCollection.Add(id, r);
			}
		}
		
		/// <summary>
		/// Works depth-first: each subactivity's struct is built before the parent's, so the
		/// parent's HasSubs, filtered-in-descendant and hidden-subs flags come from finished child
		/// structs. Each node ends filtered in, expanded and visible.
		/// </summary>
		private RowStruct InitializeRowStruct(int id) {
			// This method inits a RowStruct based on an activity's id. If the activity has subtasks,
			// -it inits their row structs as well.

			InheritedActivity activity = App.Controller.Activities.FindById(id) as InheritedActivity;
			InheritedActivity[] subs = activity.GetSubActivities();
			
			// Create array to hold all the child rowStructs and then recursively call
			RowStruct[] subRowStructs = new RowStruct[subs.Length];
			for (int i = 0; i < subs.Length; ++i) {
				subRowStructs[i] = InitializeRowStruct(subs[i].Id);
			}
            RowStruct r = new RowStruct(id);
			// A second call for the same id overwrites the entry instead of adding one.
			if (rowStructCollection.ContainsKey(id)) {
				rowStructCollection[id] = r;
			} else {
				rowStructCollection.Add(id, r);
			}
			SetFilteredIn(r, true);

			// Check if this activity must set its HasSubs and HasHiddenSubs Bools:
			SetHasSubs(r, subRowStructs);
			SetHasFilteredInDescendant(r, subRowStructs);
			SetHasHiddenSubs(r, subRowStructs);
			
            SetExpansionState(r, ExpansionStates.Expanded);
			SetDisplayState(r, DisplayStates.Visible);
						
			return r;
		}

		/// <summary>
		/// Linear search by key that returns the first match's index, or -1. One overload serves
		/// the user column array and the other the ArrayList built while merging.
		/// </summary>
		private int FindColumnStruct(ColumnStruct[] columnStructs, string key) {
			for (int i = 0; i < columnStructs.Length; ++i) {
				if (columnStructs[i].key == key) return i;
			}
			return -1;
		}

		private int FindColumnStruct(ArrayList columnStructs, string key) {
			for (int i = 0; i < columnStructs.Count; ++i) {
				if (((ColumnStruct)columnStructs[i]).key == key) return i;
			}
			return -1;
		}

		/// <summary>
		/// Index into userColumns, or -1 for a key the user layout doesn't hold.
		/// </summary>
		private int FindUserColumn(string key) {
			return FindColumnStruct(userColumns, key);
		}


		/// <summary>
		/// Keys are column keys and values their widths, for every non-chaptered primary band
		/// column; SetColumnWidths takes the same shape back.
		/// </summary>
		public Hashtable GetColumnWidths() {
			Hashtable d = new Hashtable();
			foreach (UltraGridColumn column in primaryBand.Columns) {
				if (!column.IsChaptered) d.Add(column.Key, column.Width);
			}
			return d;
		}

		public void SetColumnWidths(Hashtable widths) {
			foreach (UltraGridColumn column in primaryBand.Columns) {
				// Values must be boxed ints; columns with no entry keep their width.
				if (!column.IsChaptered && widths.ContainsKey(column.Key)) column.Width = (int)widths[column.Key];
			}
		}

		/// <summary>
		/// Each key is matched by its string form and each value must be a bool; keys naming no
		/// primary band column are skipped. Unlike SetColumnWidths, chaptered columns are not
		/// excluded.
		/// </summary>
		public void SetVisibleColumns(Hashtable columns) {
			foreach (DictionaryEntry c in columns) {
				string key = c.Key.ToString();		
			    if (primaryBand.Columns.Exists(key)) {
                    primaryBand.Columns[key].Hidden = !(bool)c.Value;
			    } 
			}
		}

		/// <summary>
		/// Writes one entry per column as key~visible~width~caption, joined by |, in array order.
		/// E.g., key Name, visible, width 120, caption Name gives "Name~True~120~Name".
		/// </summary>
		internal string ColumnStructsToString(ColumnStruct[] cols) {
			string colDelim = "|";
			string propDelim = "~";
			string[] list = new string[cols.Length];
			for (int i = 0; i < cols.Length; ++i) {
				ColumnStruct col = cols[i];
				list[i] = string.Join(propDelim, new string[] { col.key, col.visible + "", col.width + "", col.caption });
			}
			return string.Join(colDelim, list);

		}

		// Reads what ColumnStructsToString writes; an entry that does not parse is skipped.
		internal ColumnStruct[] StringToColumnStructs(string columnsString) {
			// An empty string splits into a single empty item with one part, so it yields an empty
			// array. A key or caption holding ~ gives more than four parts, and that entry is
			// dropped.
			ArrayList list = new ArrayList();
			foreach (string item in columnsString.Split('|')) {
				string[] props = item.Split('~');
				bool visible;
				int width;
				if (props.Length == 4 && bool.TryParse(props[1], out visible) && int.TryParse(props[2], out width))
					list.Add(new ColumnStruct(props[0], visible, width, props[3]));
			}
			return (ColumnStruct[])list.ToArray(typeof(ColumnStruct));
		}

		// Takes the order, widths and visibility the user gave the columns in the grid.
		private void GrabUserColumns() {
			// Sorting by each column's current VisiblePosition makes the stored order follow the
			// on-screen order; every key in userColumns must name a primary band column.
			ColumnStruct[] cols = (ColumnStruct[])userColumns.Clone();
			Array.Sort(cols, delegate(ColumnStruct a, ColumnStruct b) {
				return primaryBand.Columns[a.key].Header.VisiblePosition.CompareTo(primaryBand.Columns[b.key].Header.VisiblePosition);
			});
			for (int i = 0; i < cols.Length; ++i) {
				UltraGridColumn column = primaryBand.Columns[cols[i].key];
				cols[i].width = column.Width;
				cols[i].visible = !column.Hidden;
			}
			// The result is kept both as the array and, in string form, in UserColumns.
			userColumns = cols;
			UserColumns = ColumnStructsToString(userColumns);
		}

		// Changes userColumns to match the input string of user's current columns config.
		internal void SetUserColumns(string desiredUserColumnsString) {
			// Null, empty or wholly unreadable input leaves the current layout untouched.
			if (desiredUserColumnsString == null || desiredUserColumnsString == "") return;
			ColumnStruct[] newColumns = StringToColumnStructs(desiredUserColumnsString);
			if (newColumns.Length == 0) return;

			//1. Go through each of the incoming columns. If found, push the caption onto the column, and
			//add them to intermediate:
			ArrayList alreadyAdded = new ArrayList();
			ArrayList intermediateResult = new ArrayList();
			// Incoming keys unknown to userColumns are dropped, and the caption always comes from
			// the current user column, not from the string.
			foreach (ColumnStruct col in newColumns) {
				int k = FindUserColumn(col.key);
				if (k > -1) {
					col.SetCaption(userColumns[k].caption);
					intermediateResult.Add(col);
					alreadyAdded.Add(k);
				}
			}

			//2. Go through user columns, and insert any missing columns into result relative to the first preceding column
			//		that is present in the result.
			for (int i = 0; i < userColumns.Length; ++i) {
				if (alreadyAdded.Contains(i)) continue;		// skip if already in result
				ColumnStruct col = userColumns[i];
				// For i = 0 the "preceding" column is the column itself, which isn't in the result
				// yet, so the search gives -1 and it goes to the front.
				ColumnStruct prevCol = userColumns[(i == 0 ? 0 : i - 1)];
				int offset = FindColumnStruct(intermediateResult, prevCol.key) + 1;
				intermediateResult.Insert(offset, col);

			}
			userColumns = (ColumnStruct[])(intermediateResult.ToArray(typeof(ColumnStruct)));
			// Unlike GrabUserColumns and ShowColumnChooser, this path doesn't update the
			// UserColumns string.
			ApplyUserColumns();
		}

		// Called when we want to guarantee that VisiblePosition and Width are updated
		public void ApplyUserColumns() {
			// userColumnEventHandled is true only while these assignments run, so handlers that
			// check it can tell these changes apart.
			userColumnEventHandled = true;
			int position = 0;
			foreach (ColumnStruct col in userColumns) {
				UltraGridColumn ugc = primaryBand.Columns[col.key];
				// Positions are numbered 0, 1, 2… in array order, so array order becomes on-screen
				// order.
				ugc.Header.VisiblePosition = position++;
				ugc.Width = col.width;
				ugc.Hidden = !col.visible;
			}
			userColumnEventHandled = false;
		}

		/// <summary>
		/// The dialog gets the current userColumns; on OK its result replaces them and the string
		/// form is stored. ApplyUserColumns runs after either result, so Cancel re-applies the
		/// unchanged layout.
		/// </summary>
		public void ShowColumnChooser() {
			using (ChooseColumns dlg = new ChooseColumns(this.userColumns, this)) {
				dlg.Text = "Choose Columns for Activities List";
				DialogResult result = dlg.ShowDialog(this);
				if (result == DialogResult.OK) {
					userColumns = dlg.UserColumns;
					UserColumns = ColumnStructsToString(userColumns);
				}
			}
			ApplyUserColumns();

		}

		#endregion

		#region Grid events
		/// <summary>
		/// Finds the edited cell through the editor's owner context and loads that row's activity
		/// team into the in-cell box. Uninitializing the dropdown keeps an earlier dropdown
		/// session's options from being used when editing ends.
		/// </summary>
		private void TeamRichTextEditor_BeforeEnterEditMode(object sender, System.ComponentModel.CancelEventArgs e) {
			UltraGridCell cell = (UltraGridCell)(TeamRichTextEditor.ElementBeingEdited.OwnerContext as CellUIElement).Cell;
			InheritedActivity activity = RowToActivity(cell.Row);
			PopulateETEBWithTeam(TeamEditBox, activity);
			dropdownTeamEditor.UnInit();
		}

		/// <summary>
		/// SelectAll followed by setting the start to the selection's length leaves the caret at
		/// the end of the text with nothing selected; skipped when the box lacks focus or is
		/// read-only.
		/// </summary>
		private void TeamRichTextEditor_AfterEnterEditMode(object sender, System.EventArgs e) {
			if (TeamEditBox.Focused && !TeamEditBox.ReadOnly) {
				TeamEditBox.SelectAll();
				int selectionEndPos = TeamEditBox.SelectionLength;
				TeamEditBox.SelectionStart = selectionEndPos;
				TeamEditBox.SelectionLength = 0;
			}
		}

		/// <summary>
		/// Loads the activity's contributors and observers into the given edit box.
		/// </summary>
		private void PopulateETEBWithTeam(EmbeddableTeamEditBox eteb, InheritedActivity activity) {
			eteb.Init(activity.GetContributors(), activity.GetObservers(), activity, true);
		}

		/// <summary>
		/// Saves only when changes are kept, the activity still exists and the box is still bound
		/// to that activity.
		/// </summary>
		private void TeamRichTextEditor_BeforeExitEditMode(object sender, Infragistics.Win.BeforeExitEditModeEventArgs e) {
			if (!e.ApplyChanges) return;

			InheritedActivity activity = ActivityTeamBeingEdited;
			if (!Util.IsRowThere(activity)) return;
			if (activity != this.TeamEditBox.Activity) return;

			// Row synchronization is suspended for the save and resumed in finally even if saving
			// throws. When the dropdown is still initialized, its share and watch choices are
			// used; otherwise subs and notes aren't shared and the current watch state is kept.
			if (TeamEditBox.Modified) {
				try {
					grid.SuspendRowSynchronization();
					// Check if dropdownTeamEditor is no longer initialized, i.e., no longer used:
					if (dropdownTeamEditor.IsInitialized)
						TeamEditBox.SaveSharing(false, dropdownTeamEditor.ShareSubs, dropdownTeamEditor.ShareNotes, dropdownTeamEditor.Watch, false);
					else
						TeamEditBox.SaveSharing(false, false, false, activity.IsWatched, false);
					// Uninitializing after the save means a later edit can't reuse these options.
					dropdownTeamEditor.UnInit();
				} finally {
					grid.ResumeRowSynchronization();
				}
			} else if (!activity.IsShared() && TeamEditBox.Text != "") {
				// Can't save sharing because the new contributors might not be contributors already
				SetTeamCell(activity);
			}
		}

		/// <summary>
		/// After Cancel this handler skips once: the flag is set back to true and nothing is saved.
		/// </summary>
		private void teamEditorContainer_AfterToolCloseup(object sender, Infragistics.Win.UltraWinToolbars.ToolDropdownEventArgs e) {
			if (!useDropdownTeamEditorOnClose) {
				useDropdownTeamEditorOnClose = true;
				return;
			}

			InheritedActivity activity = this.dropdownTeamEditor.ReferenceActivity;
			// If the closed editor was pointing to a no-longer-existent activity, ignore the save
			if (!Util.IsRowThere(activity)) return;

			// Without a forced save, if the grid cell is still editing the same activity, the
			// dropdown's members go into the in-cell box unsaved and the dropdown stays
			// initialized. BeforeExitEditMode then saves later with its options.
			if (!forceSaveDropdownTeamEditorOnClose && grid.ActiveCell != null && grid.ActiveCell.IsInEditMode && activity == ActivityTeamBeingEdited) {
				// Push info without saving, and return editor to in-grid editing
				this.TeamEditBox.Init(dropdownTeamEditor.GetTeamMembersByRole(true), dropdownTeamEditor.GetTeamMembersByRole(false), activity, false);
				return;
			}

			// Otherwise the members are loaded and saved at once with the dropdown's options, with
			// row synchronization suspended until finally.
			try {
				grid.SuspendRowSynchronization();
				this.TeamEditBox.Init(dropdownTeamEditor.GetTeamMembersByRole(true), dropdownTeamEditor.GetTeamMembersByRole(false), activity, false);
				this.TeamEditBox.SaveSharing(false, dropdownTeamEditor.ShareSubs, dropdownTeamEditor.ShareNotes, dropdownTeamEditor.Watch, false);
				dropdownTeamEditor.UnInit();
			} finally {
				grid.ResumeRowSynchronization();
			}
		}

		/// <summary>
		/// Both flags are set before the popup closes, so the close-up handler sees them when it
		/// runs; the forced save makes it save even while the cell is in edit mode.
		/// </summary>
		private void dropdownTeamEditor_OKClicked(object sender, EventArgs e) {
			this.useDropdownTeamEditorOnClose = true;
			this.forceSaveDropdownTeamEditorOnClose = true;
			teamEditorContainer.ClosePopup();
			App.MainForm.ExitActivityEditing();
		}


		/// <summary>
		/// Clearing the flag makes the close-up handler skip its save. With the editor
		/// uninitialized, BeforeExitEditMode falls back to default sharing options.
		/// </summary>
		private void dropdownTeamEditor_CancelClicked(object sender, EventArgs e) {
			this.useDropdownTeamEditorOnClose = false;
			teamEditorContainer.ClosePopup();
			dropdownTeamEditor.UnInit();

		}

        /// <summary>
        /// Pairs with ActivityDeleting: the row remembered there is activated only if it still
        /// exists and isn't already active or selected, and nextRow is cleared either way.
        /// </summary>
        private void Activities_ActivityDeleted(object sender, SchemaTDS.ActivityChangeEvent e) {
			if (nextRow != null && !nextRow.IsDeleted && !nextRow.Activated && !nextRow.Selected)
				nextRow.Activate();
			nextRow = null;
        }

		/// <summary>
		/// When the row of the activity being deleted is active or selected, the next visible row
		/// is kept in nextRow; otherwise nextRow is cleared.
		/// </summary>
		void Activities_ActivityDeleting(object sender, SchemaTDS.ActivityChangeEvent e) {
			UltraGridRow activeRow = ActivityToRow(e.Row as InheritedActivity);
			if (activeRow != null && (activeRow.Activated || activeRow.Selected))
				nextRow = grid.GetNextVisibleRow(activeRow);
			else nextRow = null;
		}
    #endregion
		/// <summary>
		/// Event data holding one activity, set once in the constructor.
		/// </summary>
		public class ActivityFilteredInEventArgs : EventArgs {
			private InheritedActivity activity;

			public ActivityFilteredInEventArgs(InheritedActivity activity) {
				this.activity = activity;
			}

			public InheritedActivity Activity {
				get { return this.activity; }
			}
		}


		/// <summary>
		/// Event data holding a list mode, set once in the constructor.
		/// </summary>
		public class ActivityViewChangeEventArgs : EventArgs {

			private ActivitiesListMode viewMode;

			public ActivityViewChangeEventArgs(ActivitiesListMode mode) {
				this.viewMode = mode;
			}

			public ActivitiesListMode ViewMode {
				get { return viewMode; }
			}

		}


		/// <summary>
		/// Event data holding a contact, set once in the constructor.
		/// </summary>
		public class OwnerChangedEventArgs : EventArgs {
			private InheritedContact newOwner;

			public OwnerChangedEventArgs(InheritedContact newOwner) {
				this.newOwner = newOwner;
			}

			public virtual InheritedContact NewOwner {
				get { return newOwner; }
			}
		}

		/// <summary>
		/// Event data for a selection: rows, activities, activity ids, base ids and the sending
		/// list, each stored as given.
		/// </summary>
		public class ActivitiesSelectedEventArgs : EventArgs {

			private UltraGridRow[] selectedRows;
			private InheritedActivity[] selectedActivities;
			private int[] selectedActivitiesIds;
			private int[] selectedActivityBaseIds;
			private ActivitiesList activitiesList;

			public ActivitiesSelectedEventArgs(UltraGridRow[] selectedRows, InheritedActivity[] selectedActivities, int[] selectedActivitiesIds, int[] selectedActivityBaseIds, ActivitiesList activitiesList) {
				this.selectedRows = selectedRows;
				this.selectedActivities = selectedActivities;
				this.selectedActivitiesIds = selectedActivitiesIds;
				this.selectedActivityBaseIds = selectedActivityBaseIds;
				this.activitiesList = activitiesList;
			}

			public virtual UltraGridRow[] SelectedRows {
				get { return selectedRows; }
			}

			public virtual InheritedActivity[] SelectedActivities {
				get { return selectedActivities; }
			}

			public virtual int[] SelectedActivitiesIds {
				get { return selectedActivitiesIds; }
			}

			public virtual int[] SelectedActivityBaseIds {
				get { return selectedActivityBaseIds; }
			}

			public virtual ActivitiesList ActivitiesList {
				get { return activitiesList; }
			}
		}


		public partial class Tester {
			internal ActivitiesList list;
			internal string id;
			internal UltraGridCell activeCell = null;

			/// <summary>
			/// Hooks the grid's AfterCellActivate to this tester's handler; the id is the current
			/// time in ticks as text.
			/// </summary>
			internal Tester(ActivitiesList list) {
				this.list = list;
				this.id = DateTime.Now.Ticks.ToString();
				list.grid.AfterCellActivate += new EventHandler(grid_AfterCellActivate);
			}

			/// <summary>
			/// Looks up the named tool on the first toolbar and moves the cursor over it with
			/// TestingWindow.MoveCursor. It then calls the list's ToolClick handler directly with
			/// built event args, so no real click takes place.
			/// </summary>
			internal void ClickMenuButton(string buttonName) {
				UltraToolbarsManager manager = this.list.activitiesListToolbarsManager;
				ToolBase btn = manager.Toolbars[0].Tools[buttonName];

				TestingWindow.MoveCursor(this.list, btn.UIElement.Rect, 200);
				ToolClickEventArgs e = new ToolClickEventArgs(btn, null);

				this.list.activitiesListToolbarsManager_ToolClick(manager, e);
			}
		}




	}
}
