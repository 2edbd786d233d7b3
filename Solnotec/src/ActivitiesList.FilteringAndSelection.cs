/*
 * Filters, shows and selects the activity rows of one owner in an Infragistics grid. Changing the
 * owner sets a row filter on both data views and turns editing on or off. A new filter expression
 * goes into the TBDFilteredIn computed column, whose value marks each row filtered in or out.
 * PerformFilter then turns those marks into a display state (Visible, Stub or Hidden) and an
 * expansion state for every row, and the grid's column filter on the display state decides which
 * rows appear. EnsureShow and FilterIn reveal single rows along their ancestor chain, and the
 * selection helpers count the selected rows plus the active row, skipping filtered-out rows.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Xml.Xsl;
using System.Xml.Serialization;
using System.Management;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinExplorerBar;

using System.Diagnostics;
using Controller = Solnotec.Controller;
namespace Solnotec
{
	public partial class ActivitiesList : System.Windows.Forms.UserControl, IActivitiesFilterable, ISubscriber
	{
		/// <summary>
		/// Backing delegates for the OwnerChanged and ActivitiesSelectedEvent accessors below; each
		/// is null while nothing is subscribed, which is why callers check for null before raising.
		/// </summary>
		OwnerChangedEventHandler ownerChanged; ActivitiesSelectedEventHandler activitiesSelected;

		#region Properties

		private void SetOwner(int owner)
		{
			// Held true for the whole owner switch and cleared at the end.
			ownerSelectEventHandled = true;

			this.owner = owner;
			// The row filter is applied first, so every later step works on the new owner's rows
			// only.
			SetRowFilter();

			// The contact is looked up before the branch because its Alias builds the menu caption
			// for another owner, and it is sent out with OwnerChanged.
			Controller.InheritedContact contact = (Controller.InheritedContact)App.Controller.Contacts.FindById(this.owner);

			// Only the signed-in identity's own activities can be edited, deleted or created; any
			// other owner gets a read-only grid and a highlighted contacts button.
			if(owner == App.Identity.Id)
			{
				this.primaryBand.Override.AllowDelete = DefaultableBoolean.True;
				this.primaryBand.Override.AllowUpdate = DefaultableBoolean.True;
				this.activitiesListToolbarsManager.Tools["New"].SharedProps.Enabled = true;
				this.activitiesListToolbarsManager.Tools["Delete"].SharedProps.Enabled = true;
				this.btnMyActivities.Checked = true;
				this.btnContactsMenu.SharedProps.Caption = "Others' Activities...";
				this.btnContactsMenu.SharedProps.AppearancesSmall.Appearance.ResetBackColor();
				this.btnContactsMenu.SharedProps.AppearancesSmall.Appearance.ResetBackColor2();
				this.btnContactsMenu.SharedProps.AppearancesSmall.Appearance.ResetBackGradientStyle();
			}
			else
			{
				this.primaryBand.Override.AllowDelete = DefaultableBoolean.False;
				this.primaryBand.Override.AllowUpdate = DefaultableBoolean.False;
				this.activitiesListToolbarsManager.Tools["New"].SharedProps.Enabled = false;
				this.activitiesListToolbarsManager.Tools["Delete"].SharedProps.Enabled = false;
				this.btnMyActivities.Checked = false;
				this.btnContactsMenu.SharedProps.Caption = string.Format("{0}'s Activities", contact.Alias);
				this.btnContactsMenu.SharedProps.AppearancesSmall.Appearance.BackColor = Office2003ColorTable.Colors.OutlookNavPaneSelectedGroupHeaderGradientLight;
				this.btnContactsMenu.SharedProps.AppearancesSmall.Appearance.BackColor2 = Office2003ColorTable.Colors.OutlookNavPaneSelectedGroupHeaderGradientDark;
				this.btnContactsMenu.SharedProps.AppearancesSmall.Appearance.BackGradientStyle = GradientStyle.Vertical;
			}

			SetWatermark();
			// Assigns the current view type back through the ViewType property once the owner and
			// row filter are in place.
			this.ViewType = viewType;
			this.filterManager.OnExpressionChanged();
			if(ownerChanged != null)
			{
				ownerChanged(this, new OwnerChangedEventArgs(contact));
			}

			ownerSelectEventHandled = false;
		}

		#endregion
		#region Contact Events

		/// <summary>
		/// Rebuilds the contacts menu when the renamed contact has a button, since captions hold
		/// the alias, then refreshes the team cell of every row whose activity is shared with that
		/// contact.
		/// </summary>
		private void Contacts_AliasChanged(object sender, Controller.InheritedContactsDataTable.AliasChangedArgs args)
		{
			if(!Util.IsRowThere(args.Contact))
			{
				return;
			}

			if(IsInContactsDropList(args.Contact))
			{
				PopulateContactsDropList();
			}

			UltraGridCell teamCell;
			Controller.InheritedActivity activity;
			foreach(UltraGridRow row in this.grid.Rows)
			{
				teamCell = row.Cells[teamColumn];
				activity = RowToActivity(row);
				if(Util.IsRowThere(activity) && activity.IsSharedWith(args.Contact.Id))
				{
					SetTeamCell(activity, teamCell);
				}
			}
		}

		private void Contacts_ContactDeleted(object sender, SchemaTDS.ContactChangeEvent e)
		{
			// The Original row version is read because a deleted DataRow no longer exposes Current
			// values in ADO.NET.
			int idDeleted = (int)e.Row[App.Controller.Contacts.IdColumn, DataRowVersion.Original];
			if(IsInContactsDropList(idDeleted))
			{
				PopulateContactsDropList();
			}
		}

		#endregion
		#region ViewType Helper Functions

		private void InitList()
		{
			// The selection is captured before the filters are reset, because the reset can hide
			// the row; EnsureShow then filters it back in.
			Controller.InheritedActivity prevSelectedActivity = this.SelectedActivity;
			ResetColumnFilters();
			this.activitiesListToolbarsManager.Tools["Expand All"].SharedProps.Enabled = false;
			this.activitiesListToolbarsManager.Tools["Collapse All"].SharedProps.Enabled = false;
			if(prevSelectedActivity != null)
			{
				EnsureShow(prevSelectedActivity);
			}
		}

		/// <summary>
		/// In list view only Visible rows pass. In tree view Visible OR Stub rows pass, so
		/// ancestors kept only as context for a matching descendant still appear in the outline.
		/// </summary>
		private void ResetColumnFilters()
		{
			grid.Rows.ColumnFilters.ClearAllFilters();
			ColumnFilter columnFilter = grid.Rows.ColumnFilters[this.displayStateColumn];
			columnFilter.FilterConditions.Clear();
			columnFilter.FilterConditions.Add(FilterComparisionOperator.Equals, DisplayStates.Visible);
			if(viewType == ViewTypes.Tree)
			{
				columnFilter.FilterConditions.Add(FilterComparisionOperator.Equals, DisplayStates.Stub);
				columnFilter.LogicalOperator = FilterLogicalOperator.Or;
			}
		}

		private void InitTree()
		{
			Controller.InheritedActivity prevSelectedActivity = this.SelectedActivity;
			// Tree order is applied before the filters are rebuilt so the outline rows are in
			// parent-before-child order.
			SortByTree();
			ResetColumnFilters();
			this.activitiesListToolbarsManager.Tools["Expand All"].SharedProps.Enabled = true;
			this.activitiesListToolbarsManager.Tools["Collapse All"].SharedProps.Enabled = true;
			if(prevSelectedActivity != null)
			{
				EnsureShow(prevSelectedActivity);
			}
		}

		#endregion
		#region Initialization

		/// <summary>
		/// A cleared sort, or a sort on the LocalId column alone, passes unchanged. In tree view
		/// any other sort asks the user: OK switches to list view and lets the sort proceed, Cancel
		/// cancels it. List view sorts freely.
		/// </summary>
		private void grid_BeforeSortChange(object sender, Infragistics.Win.UltraWinGrid.BeforeSortChangeEventArgs e)
		{
			if(e.SortedColumns.Count == 0)
			{
				return;
			}

			if(e.SortedColumns.Count == 1 && e.SortedColumns[0].Key == App.Controller.Activities.LocalIdColumn.ColumnName)
			{
				return;
			}

			if(viewType == ViewTypes.Tree)
			{
				DialogResult result = Settings.AskUser(this, "ActivitiesListSortChangeViewType", "Clicking on a column heading sorts by the column, and changes the outline view to list view. \r\nYou can click the Outline button (to the right) to return to Outline view. \r\nContinue?", "Confirm Sorting and View Change", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
				if(result == DialogResult.OK)
				{
					ViewType = ViewTypes.List;
					return;
				}

				e.Cancel = true;
			}
		}

		private void SetRowFilter()
		{
			// For example owner 42 gives "Owner = '42'". Both views get the same filter so the
			// tree and list views hold the same rows.
			string filter = string.Format("Owner = '{0}'", owner);
			treeOrderedView.RowFilter = filter;
			view.RowFilter = filter;
		}

		#endregion
		#region Filtering

		#region Property
		[ReadOnly(true)]
		public ActivitiesFilterManager FilterManager
		{
			get
			{
				return filterManager;
			}

			// Moves the ExpressionChanged subscription from the old manager to the new one, so
			// only the current manager's changes reach filterManager_ExpressionChanged; null is
			// allowed and leaves nothing subscribed.
			set
			{
				if(filterManager != null)
				{
					filterManager.ExpressionChanged -= new ExpressionFilterManager.ExpressionChangedEventHandler(filterManager_ExpressionChanged);
				}
				filterManager = value;
				if(filterManager != null)
				{
					filterManager.ExpressionChanged += new ExpressionFilterManager.ExpressionChangedEventHandler(filterManager_ExpressionChanged);
				}
			}
		}
		#endregion

		private void filterManager_ExpressionChanged(object sender, System.EventArgs e)
		{
			string originalFilter = filterManager.GetExpression();

			// Setting the DataColumn Expression makes the DataTable compute TBDFilteredIn for
			// every activity row, and the loops below read that value.
			App.Controller.Activities.TBDFilteredInColumn.Expression = originalFilter;
			// Without a project every row takes its own computed value. With a project every row
			// is first cleared, then only the project's activity for this owner and its subtree
			// are marked by their computed values; if that activity has no row, nothing is
			// filtered in.
			if(filterManager.Project == null)
			{
				object isFilteredInValue;
				bool isRowFilteredIn = false;
				foreach(UltraGridRow row in this.grid.Rows)
				{
					isFilteredInValue = row.Cells["TBDFilteredIn"].Value;
					// A value of 1 means filtered in; 0 or DBNull means out, and DBNull is also
					// traced as a warning.
					isRowFilteredIn = (isFilteredInValue != System.DBNull.Value) && ((int)isFilteredInValue == 1);
					if(isFilteredInValue == System.DBNull.Value)
					{
						System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceWarning, "isFilteredInValue == DBNull.Value in ActivitiesList.filterManager_ExpressionChanged: Expression is " + originalFilter, "TRACE");
					}
					this.SetFilteredIn(row, isRowFilteredIn);
				}
			}
			else
			{
				foreach(UltraGridRow row in this.grid.Rows)
				{
					SetFilteredIn(row, false);
				}
				Controller.InheritedActivity activity = App.Controller.Activities.FindByActivityBaseIdOwner((int)this.filterManager.Project["ProjectActivityBaseId"], owner);
				UltraGridRow row2 = this.ActivityToRow(activity);
				if(row2 != null)
				{
					FilterInSubtree(row2, false);
				}
			}
			PerformFilter();
		}

		/// <summary>
		/// Does nothing when nothing is selected. Otherwise it clears every row, then forces each
		/// selected row and all its descendants in, ignoring the filter expression.
		/// </summary>
		internal void FilterInSelectedProjects()
		{
			UltraGridRow[] rows = GetSelectedRows();
			if(rows.Length == 0)
			{
				return;
			}

			foreach(UltraGridRow row in this.grid.Rows)
			{
				SetFilteredIn(row, false);
			}

			foreach(UltraGridRow row in rows)
			{
				FilterInSubtree(row, true);
			}
			PerformFilter();
		}

		//	Needs to easily filter in all subrows as well as a top row.
		private void FilterInSubtree(UltraGridRow parentRow, bool overrideTBDFilteredIn)
		{
			// Recursive, depth first. With the override every row in the subtree is filtered in.
			// Without it each row, children included, takes its own TBDFilteredIn value, so a
			// matching child of a non-matching parent is still marked.
			bool isRowFilteredIn;
			if(overrideTBDFilteredIn)
			{
				isRowFilteredIn = true;
			}
			else
			{
				object isFilteredInValue = parentRow.Cells["TBDFilteredIn"].Value;
				isRowFilteredIn = (isFilteredInValue != System.DBNull.Value) && ((int)isFilteredInValue == 1);
				if(isFilteredInValue == System.DBNull.Value)
				{
					System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceWarning, "isFilteredInValue == DBNull.Value in ActivitiesList.FilterInSubtree: Expression is " + App.Controller.Activities.TBDFilteredInColumn.Expression, "TRACE");
				}
			}
			SetFilteredIn(parentRow, isRowFilteredIn);

			UltraGridRow[] rows = GetSubRows(parentRow);
			foreach(UltraGridRow nextRow in rows)
			{
				FilterInSubtree(nextRow, overrideTBDFilteredIn);
			}
		}

		/// <returns>If an activity was found, then its row. Otherwise null.</returns>
		internal UltraGridRow FilterInActivitiesLinkedToNote(Controller.InheritedNote note)
		{
			// Only rows owned by this list are cleared; other rows keep their flag.
			foreach(UltraGridRow row in this.grid.Rows)
			{
				if(IsOwnedByList(row))
				{
					SetFilteredIn(row, false);
				}
			}

			Controller.InheritedActivitiesNotesLink[] links = note.GetActivitiesNotes() as Controller.InheritedActivitiesNotesLink[];
			UltraGridRow row2;
			UltraGridRow rowToEnsureShow = null;
			Controller.InheritedActivity activity2;
			foreach(Controller.InheritedActivitiesNotesLink link in links)
			{
				// Each link is resolved to this owner's copy of the activity by its base id; links
				// with no row here are skipped. The first row found, in link order, is returned
				// for the caller to show.
				activity2 = App.Controller.Activities.FindByActivityBaseIdOwner(link.ActivityBaseId, Owner);
				row2 = ActivityToRow(activity2);
				if(row2 != null)
				{
					SetFilteredIn(row2, true);
					if(rowToEnsureShow == null)
					{
						rowToEnsureShow = row2;
					}
				}
			}

			PerformFilter();
			return rowToEnsureShow;
		}

		/// <summary>
		/// Replaces the filtered-in set with the given activities; ones not owned by this list or
		/// without a grid row are skipped.
		/// </summary>
		internal void FilterIn(Controller.InheritedActivity[] activities)
		{
			foreach(UltraGridRow row in this.grid.Rows)
			{
				SetFilteredIn(row, false);
			}
			UltraGridRow row2;
			foreach(Controller.InheritedActivity activity2 in activities)
			{
				if(IsOwnedByList(activity2))
				{
					row2 = this.ActivityToRow(activity2);
					if(row2 != null)
					{
						SetFilteredIn(row2, true);
					}
				}
			}
			PerformFilter();
		}

		private void PerformFilter()
		{
			// Leaves edit mode before rows are rewritten and updated.
			grid.PerformAction(UltraGridAction.ExitEditMode);
			// Separate passes are needed: every ancestor flag must be cleared and then set from
			// all filtered-in rows before the display pass reads them.
			foreach(UltraGridRow row in this.grid.Rows)
			{
				SetHasFilteredInDescendant(row, false);
			}
			foreach(UltraGridRow row in this.grid.Rows)
			{
				if(GetFilteredIn(row))
				{
					SetHasFilteredInDescendantForAncestors(GetParentRow(row), true);
				}
			}

			bool isRowInitialized;
			bool hasSubs;

			RowStruct[] rowStructs;
			foreach(UltraGridRow row in this.grid.Rows)
			{
				// Hidden-sub state is computed for each row before the display pass, which uses it
				// to pick Partial over Expanded.
				rowStructs = GetSubRowStructs(row);
				SetHasHiddenSubs(row, rowStructs);
			}

			forceFullInitializeRow = true;

			// A filtered-in row is Visible when isInitialized is set or it is a root, else Stub. A
			// row not filtered in but with a filtered-in descendant becomes a Stub when
			// isInitialized is set. Any other row is Hidden. For example a filtered-in non-root
			// row with children, while isInitialized is false, becomes a Collapsed Stub.
			foreach(UltraGridRow row in this.grid.Rows)
			{
				isRowInitialized = this.IsRoot(row);
				hasSubs = GetHasSubs(row);
				if(GetFilteredIn(row))
				{
					SetDisplayState(row, isInitialized || isRowInitialized ? DisplayStates.Visible : DisplayStates.Stub);
					if(hasSubs)
					{
						if(isInitialized && GetHasFilteredInDescendant(row))
						{
							if(GetHasHiddenSubs(row))
							{
								SetExpansionState(row, ExpansionStates.Partial);
							}
							else
							{
								SetExpansionState(row, ExpansionStates.Expanded);
							}
						}
						else
						{
							SetExpansionState(row, ExpansionStates.Collapsed);
						}
					}
					else
					{
						SetExpansionState(row, ExpansionStates.None);
					}
				}
				else if(isInitialized && GetHasFilteredInDescendant(row))
				{
					SetDisplayState(row, DisplayStates.Stub);
					if(GetHasHiddenSubs(row))
					{
						SetExpansionState(row, ExpansionStates.Partial);
					}
					else
					{
						SetExpansionState(row, ExpansionStates.Expanded);
					}
				}
				else
				{
					SetDisplayState(row, DisplayStates.Hidden);
					if(hasSubs)
					{
						SetExpansionState(row, ExpansionStates.Collapsed);
					}
					else
					{
						SetExpansionState(row, ExpansionStates.None);
					}
				}
				row.Update();
			}

			// Re-evaluates the display-state column filter set by ResetColumnFilters against the
			// new states.
			grid.DisplayLayout.RefreshFilters();

			// The selected row is filtered back in and scrolled to if the new filter hid it, then
			// FilterChanged is raised.
			UltraGridRow selectedRow = this.SelectedRow;
			if(selectedRow != null)
			{
				EnsureShow(selectedRow);
			}
			if(FilterChanged != null)
			{
				FilterChanged(this, new EventArgs());
			}
		}

		#endregion
		#region Filter Manager Access to Parent

		[ReadOnly(true)]
		public ActivitiesFilterManager DefaultFilterManager
		{
			get
			{
				return defaultFilterManager;
			}
		}

		/// <summary>
		/// The default manager comes from the given filter list or is a new one set to default. The
		/// working manager is a clone of it, assigned through FilterManager so the subscription
		/// moves with it.
		/// </summary>
		private void InitializeFilterManager(Controller.InheritedFilterList defaultFilterList)
		{
			if(defaultFilterList != null)
			{
				defaultFilterManager = defaultFilterList.ActivitiesFilterManager;
			}
			else
			{
				defaultFilterManager = new ActivitiesFilterManager();
				defaultFilterManager.SetToDefault();
			}

			FilterManager = defaultFilterManager.Clone() as ActivitiesFilterManager;
		}

		private void ResetFilterManager()
		{
			// Restores filtering to a fresh clone of the default manager.
			FilterManager = defaultFilterManager.Clone() as ActivitiesFilterManager;
		}

		#endregion
		#region Expansion

		/// <summary>
		/// Unlike PerformFilter this touches only the row and its ancestor chain: ancestors are
		/// expanded, the row is made Visible, and ancestor flags and hidden-sub state are updated
		/// from the parent upward.
		/// </summary>
		internal void FilterIn(UltraGridRow row)
		{
			SetFilteredIn(row, true);
			UltraGridRow parentRow = GetParentRow(row);

			ExpandAllAncestors(parentRow);

			SetDisplayState(row, DisplayStates.Visible);
			if(parentRow != null)
			{
				SetHasFilteredInDescendantForAncestors(parentRow, true);
				RowStruct[] rowStructs = GetSubRowStructs(parentRow);
				SetHasHiddenSubsForAncestors(parentRow, rowStructs);
				// Writes the parent's current expansion state back through SetExpansionState after
				// its hidden-sub state has changed.
				SetExpansionState(parentRow, GetExpansionState(parentRow));
				ProcessAncestorsDisplay(parentRow);
			}
			grid.DisplayLayout.RefreshFilters();
			if(ActivityFilteredIn != null)
			{
				ActivityFilteredIn(this, new ActivityFilteredInEventArgs(RowToActivity(row)));
			}
		}

		/// <summary>
		/// If necessary, makes row show up in the grid after filtering.
		/// </summary>
		internal UltraGridRow EnsureShow(UltraGridRow row)
		{
			// Null comes back unchanged. A filtered-out row is filtered in first; any non-null row
			// is then scrolled into view.
			if(row != null)
			{
				if(row.IsFilteredOut)
				{
					FilterIn(row);
				}
				this.grid.ActiveRowScrollRegion.ScrollRowIntoView(row);
			}
			return row;
		}

		internal UltraGridRow EnsureShow(Controller.InheritedActivity activity)
		{
			return EnsureShow(ActivityToRow(activity));
		}

		/// <summary>
		/// If necessary, makes row show up in the grid after filtering, and makes it
		/// active (for editing).
		/// </summary>
		internal UltraGridRow EnsureShowAndActivate(UltraGridRow row)
		{
			// EnsureShow already accepts null, so only activation needs the null check.
			EnsureShow(row);
			if(row != null)
			{
				row.Activate();
			}
			return row;
		}

		internal UltraGridRow EnsureShowAndActivate(Controller.InheritedActivity activity)
		{
			// A null result, when the activity has no row, is returned without activation.
			UltraGridRow row = EnsureShow(activity);
			if(row != null)
			{
				row.Activate();
			}
			return row;
		}

		#endregion
		#region Contacts DropList

		public event OwnerChangedEventHandler OwnerChanged
		{
			// Synchronized on an instance accessor locks the control instance, so concurrent
			// subscribe and unsubscribe calls cannot lose a handler.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				ownerChanged += value;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				ownerChanged -= value;
			}
		}

		/// <summary>
		/// One button per owner of foreign activities, keyed "contact_" plus the contact id (id 7
		/// gives "contact_7"). With no such owners the menu is left empty and disabled.
		/// </summary>
		private void PopulateContactsDropList()
		{
			PopupMenuTool dropListToPopulate = this.activitiesListToolbarsManager.Tools["Contacts"] as PopupMenuTool;
			dropListToPopulate.Tools.Clear();

			Hashtable foreignActivityOwners = App.Controller.Activities.GetForeignActivityOwners();
			if(foreignActivityOwners.Count == 0)
			{
				dropListToPopulate.SharedProps.Enabled = false;
				return;
			}
			dropListToPopulate.SharedProps.Enabled = true;

			ArrayList foreignActivityOwnerKeys = new ArrayList(foreignActivityOwners.Keys);
			// The keys are contact objects, so ArrayList.Sort needs them to be comparable, and the
			// menu follows that sorted order.
			foreignActivityOwnerKeys.Sort();

			ArrayList newButtonTools = new ArrayList();
			string[] toolKeys = new string[foreignActivityOwnerKeys.Count];
			int arrayIndex = 0;

			string buttonKey;
			string buttonCaption;
			ToolBase buttonFound;
			ButtonTool newButtonTool;
			foreach(Controller.InheritedContact contactOwnerElement in foreignActivityOwnerKeys)
			{
				buttonKey = "contact_" + contactOwnerElement.Id;
				buttonCaption = string.Format("{0}'s Activities", contactOwnerElement.Alias);
				// Buttons already registered with the toolbars manager are reused with their
				// caption refreshed; only missing ones are created, then added in one AddRange
				// call.
				if(this.activitiesListToolbarsManager.Tools.Exists(buttonKey))
				{
					buttonFound = this.activitiesListToolbarsManager.Tools[buttonKey];
					if(buttonFound.SharedProps.Caption != buttonCaption)
					{
						buttonFound.SharedProps.Caption = buttonCaption;
					}
				}
				else
				{
					newButtonTool = new ButtonTool(buttonKey);
					newButtonTool.SharedProps.Caption = buttonCaption;
					newButtonTools.Add(newButtonTool);
				}

				toolKeys[arrayIndex++] = buttonKey;
			}

			if(newButtonTools.Count > 0)
			{
				this.activitiesListToolbarsManager.Tools.AddRange((ToolBase[])newButtonTools.ToArray(typeof(ToolBase)));
			}

			dropListToPopulate.Tools.Clear();
			dropListToPopulate.Tools.AddToolRange(toolKeys);
		}

		private bool IsInContactsDropList(Controller.InheritedContact contact)
		{
			// Checks the toolbars manager, not the menu, so a contact keeps counting as listed
			// once its button has been created.
			return activitiesListToolbarsManager.Tools.Exists("contact_" + contact.Id);
		}

		private bool IsInContactsDropList(int contactId)
		{
			return activitiesListToolbarsManager.Tools.Exists("contact_" + contactId);
		}

		#endregion
		#region Active Rows, Mail Fields

		public event ActivitiesSelectedEventHandler ActivitiesSelectedEvent
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				activitiesSelected += value;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				activitiesSelected -= value;
			}
		}

		/// <summary>
		/// Triggers any functions in order to respond to an change
		/// in active row.
		/// </summary>
		public void OnActivitySelected()
		{
			if(activitiesSelected != null)
			{
				// Rows, activities, ids and base ids are each built from a fresh GetSelectedRows
				// call, so the arrays line up index by index.
				ActivitiesSelectedEventArgs args = new ActivitiesSelectedEventArgs(GetSelectedRows(), GetSelectedActivities(), GetSelectedActivitiesIds(), GetSelectedActivityBaseIds(), this);
				activitiesSelected(this, args);
			}
		}

		/// <summary>
		/// Selected rows that are not filtered out come first, in the grid's selection order; the
		/// active row is appended last only when it is unselected and visible. With A and B
		/// selected and C active the result is A, B, C.
		/// </summary>
		public UltraGridRow[] GetSelectedRows()
		{
			ArrayList rows = new ArrayList();
			foreach(UltraGridRow row in this.grid.Selected.Rows)
			{
				if(!row.IsFilteredOut)
				{
					rows.Add(row);
				}
			}
			if((this.grid.ActiveRow != null) && (!this.grid.ActiveRow.Selected) && (!this.grid.ActiveRow.IsFilteredOut))
			{
				rows.Add(this.grid.ActiveRow);
			}
			return rows.ToArray(typeof(UltraGridRow)) as UltraGridRow[];
		}

		public UltraGridRow SelectedRow
		{
			get
			{
				// The first entry is a selected row whenever one is visible, so the active row is
				// used only when no visible row is selected.
				UltraGridRow[] rows = GetSelectedRows();
				if(rows.Length > 0)
				{
					return rows[0];
				}
				return null;
			}
		}

		public bool IsSelected(UltraGridRow row)
		{
			// An activated row counts as selected even when it is not in the selection.
			return !row.IsFilteredOut && (row.Selected || row.Activated);
		}

		/// <summary>
		/// With includeAncestors the check climbs parent by parent and stops at the first selected
		/// ancestor or at the root.
		/// </summary>
		public bool IsSelected(UltraGridRow row, bool includeAncestors)
		{
			if(IsSelected(row))
			{
				return true;
			}
			else if(includeAncestors)
			{
				UltraGridRow parent = GetParentRow(row);
				if(parent == null)
				{
					return false;
				}
				else
				{
					return IsSelected(parent, true);
				}
			}

			return false;
		}

		public Controller.InheritedActivity[] GetSelectedActivities()
		{
			UltraGridRow[] selectedRows = GetSelectedRows();
			Controller.InheritedActivity[] returnActivities = new Controller.InheritedActivity[selectedRows.Length];
			for(int i = 0 ; i < selectedRows.Length ; i ++)
			{
				returnActivities[i] = RowToActivity(selectedRows[i]);
			}
			return returnActivities;
		}

		public Controller.InheritedActivity SelectedActivity
		{
			get
			{
				Controller.InheritedActivity[] activities = this.GetSelectedActivities();
				if(activities.Length > 0)
				{
					return activities[0];
				}
				return null;
			}
		}

		public Controller.InheritedActivity[] GetSelectedActivitiesAndDescendants()
		{
			Controller.InheritedActivity[] selectedActivities = this.GetSelectedActivities();
			return App.Controller.Activities.GetDescendants(selectedActivities, true);
		}

		public Controller.InheritedActivity[] GetFilteredInActivities()
		{
			// The grid's filtered-in rows include Stubs in tree view, because the display-state
			// filter lets them pass.
			UltraGridRow[] selectedRows = this.grid.Rows.GetFilteredInNonGroupByRows();
			Controller.InheritedActivity[] filteredInActivities = new Controller.InheritedActivity[selectedRows.Length];
			for(int i = 0 ; i < selectedRows.Length ; i++)
			{
				filteredInActivities[i] = RowToActivity(selectedRows[i]);
			}
			return filteredInActivities;
		}

		/// <summary>
		/// The first pass counts Visible rows to size the array; the second fills it, with
		/// filteredInIndex following the foreach position so filteredInRows[filteredInIndex] is the
		/// current row.
		/// </summary>
		public Controller.InheritedActivity[] GetNonStubActivities()
		{
			UltraGridRow[] filteredInRows = this.grid.Rows.GetFilteredInNonGroupByRows();
			int filteredInNoStubs = 0;
			foreach(UltraGridRow row in filteredInRows)
			{
				if(this.GetDisplayState(row) == DisplayStates.Visible)
				{
					filteredInNoStubs++;
				}
			}

			Controller.InheritedActivity[] result = new Controller.InheritedActivity[filteredInNoStubs];
			int filteredInIndex = 0;
			int temp = 0;
			foreach(UltraGridRow row in filteredInRows)
			{
				if(this.GetDisplayState(row) == DisplayStates.Visible)
				{
					result[temp++] = RowToActivity(filteredInRows[filteredInIndex]);
				}
				filteredInIndex++;
			}
			return result;
		}

		public Controller.InheritedActivity[] GetFilteredInActivitiesAndDescendants()
		{
			UltraGridRow[] filteredInRows = this.grid.Rows.GetFilteredInNonGroupByRows();
			ArrayList descendants = new ArrayList();
			Controller.InheritedActivity row;
			foreach(UltraGridRow filteredInRow in filteredInRows)
			{
				// Only rows with their own filtered-in flag are expanded into descendants; Stubs
				// that merely pass the grid filter are skipped.
				if(GetFilteredIn(filteredInRow))
				{
					row = RowToActivity(filteredInRow);
					row.GetDescendantsAsArrayList(descendants, true);
				}
			}
			return descendants.ToArray(typeof(Controller.InheritedActivity)) as Controller.InheritedActivity[];
		}

		public int[] GetSelectedActivitiesIds()
		{
			UltraGridRow[] selectedRows = GetSelectedRows();
			int[] selectedIds = new int[selectedRows.Length];
			for(int i = 0 ; i < selectedRows.Length ; i ++)
			{
				selectedIds[i] = RowToActivity(selectedRows[i]).Id;
			}
			return selectedIds;
		}

		public int[] GetSelectedActivityBaseIds()
		{
			UltraGridRow[] selectedRows = GetSelectedRows();
			int[] selectedIds = new int[selectedRows.Length];
			for(int i = 0 ; i < selectedRows.Length ; i ++)
			{
				selectedIds[i] = RowToActivity(selectedRows[i]).ActivityBaseId;
			}
			return selectedIds;
		}

		/// <summary>
		/// When asked and exactly one row is filtered in, the whole outline is expanded first. The
		/// view then scrolls to the top and selects only the first row of the scroll region. Any
		/// exception is swallowed, so the selection stays as far as it got.
		/// </summary>
		public void SelectFirst(bool expandAllIfSingleRootRow)
		{
			try
			{
				if(expandAllIfSingleRootRow && this.grid.Rows.FilteredInNonGroupByRowCount == 1)
				{
					this.ExpandAll();
				}
				this.grid.ActiveRowScrollRegion.ScrollPosition = 0;
				if(this.grid.ActiveRowScrollRegion.FirstRow != null)
				{
					this.grid.Selected.Rows.Clear();
					this.grid.ActiveRowScrollRegion.FirstRow.Selected = true;
				}
			}
			catch{}
		}

		#endregion
	}
}
