/*
 * Keeps the outline state of each activity row: whether it has sub-rows, whether it is filtered
 * in, whether any descendant is filtered in, whether it has hidden sub-rows, and its display and
 * expansion states. That state lives both in a RowStruct looked up by activity id and in hidden
 * cells of the grid row. Most setters come in three layers: a RowStruct overload changes the
 * cached value, a row-plus-struct overload copies it into the cell and calls Update, and a row
 * overload does both. The tree is walked through the activity model's parent, child and peer links
 * rather than through the grid's own nesting, and display states are recomputed from each parent's
 * expansion state before RefreshFilters asks the grid to re-evaluate its filters. Promote, demote
 * and move commands only call SetRelation on activities, while controller_HierarchyChanged updates
 * flags, display and sort order for the old and new parents of a moved activity.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;

using static Solnotec.Controller;

namespace Solnotec {
   public partial class ActivitiesList : UserControl, IActivitiesFilterable, ISubscriber {

      // CACHED HIERARCHY STATE

      internal RowStruct[] GetSubRowStructs( UltraGridRow parentRow ) {
         // The cast throws if the "Id" cell is null or does not hold an int.
         int parentId = (int)parentRow.Cells[ "Id" ].Value;
         return GetSubRowStructs( parentId );
      }
      internal RowStruct[] GetSubRowStructs( int parentId ) {
         SchemaTDS.Activity activity = App.Controller.Activities.FindById( parentId );
         InheritedActivity parentActivity = activity as InheritedActivity;
         InheritedActivity[] subActivities = parentActivity.GetSubActivities();
         RowStruct[] results = new RowStruct[subActivities.Length];
         for( int idx = 0; idx < subActivities.Length; idx++ ) {
            // Each RowStruct is fetched by sub-activity id, so the result follows the order of
            // GetSubActivities.
            results[idx] = (RowStruct)rowStructCollection[ subActivities[idx].Id ];
         }
         return results;
      }


      /// <summary>
      /// Children come from the activity model, and each sub-activity is mapped back to its grid
      /// row through ActivityToRow.
      /// </summary>
      public UltraGridRow[] GetSubRows( UltraGridRow parentRow ) {
         InheritedActivity parentActivity = RowToActivity( parentRow );
         InheritedActivity[] subActivities = parentActivity.GetSubActivities();
         UltraGridRow[] results = new UltraGridRow[subActivities.Length];
         for( int idx = 0; idx < subActivities.Length; idx++ ) {
            results[idx] = ActivityToRow( subActivities[idx] );
         }
         return results;
      }
      /// <summary>
      /// The callers below treat a null result as "no parent" and stop climbing there, so root rows
      /// end every upward walk.
      /// </summary>
      public UltraGridRow GetParentRow( UltraGridRow subRow ) {
         InheritedActivity subActivity = RowToActivity( subRow );
         InheritedActivity parentActivity = subActivity.GetParentActivity();
         return ActivityToRow( parentActivity );
      }
      /// <summary>
      /// CanDemote relies on a null result here to mean the row has no earlier sibling.
      /// </summary>
      public UltraGridRow GetPreviousPeerRow( UltraGridRow nextPeerRow ) {
         InheritedActivity nextPeerActivity = RowToActivity( nextPeerRow );
         return ActivityToRow( nextPeerActivity.GetPreviousPeer() );
      }
      public UltraGridRow GetRootAncestorRow( UltraGridRow subRow ) {
         InheritedActivity subActivity = RowToActivity( subRow );
         InheritedActivity rootAncestorActivity = subActivity.RootAncestor;
         return ActivityToRow( rootAncestorActivity );
      }

      /// <summary>
      /// A null display-state cell marks a row whose outline state was never set up;
      /// controller_HierarchyChanged checks this before calling InitializeRow.
      /// </summary>
      public bool IsDisplayInitialized( UltraGridRow row ) {
         return( !( row.Cells[ displayStateColumn ].Value == null ) );
      }
      /// <summary>
      /// Unboxing a null cell throws, so check IsDisplayInitialized first on rows that may not be
      /// set up.
      /// </summary>
      public DisplayStates GetDisplayState( UltraGridRow row ) {
         return (DisplayStates)row.Cells[ displayStateColumn ].Value;
      }
      /// <summary>
      /// Only the cache changes here; the cell keeps its old value until the row-and-struct
      /// overload copies it across.
      /// </summary>
      internal void SetDisplayState( RowStruct rowStruct, DisplayStates newState ) {
         rowStruct.displayState = newState;
      }
      /// <summary>
      /// Copies the cached display state into the cell and commits the row edit.
      /// </summary>
      internal void SetDisplayState( UltraGridRow row, RowStruct rowStruct ) {
         row.Cells[ displayStateColumn ].Value = rowStruct.displayState;
         row.Update();

         // hide it if selected and not visible
         if( row.Activated || row.Selected ) {
            // A row that becomes Hidden while active or selected is deselected, and the grid's
            // active cell and row are cleared so that no hidden row stays current.
            // OnActivitySelected then reports the now-empty selection.
            if( rowStruct.displayState == DisplayStates.Hidden ) {
               row.Selected = false;
               grid.Selected.Cells.Clear();
               grid.ActiveCell = null;
               grid.ActiveRow = null;
               this.OnActivitySelected();
            }
         }
      }
      public void SetDisplayState( UltraGridRow row, DisplayStates newState ) {
         RowStruct rowStruct = RowToStruct( row );
         SetDisplayState( row, rowStruct, newState );
      }
      /// <summary>
      /// Cache first, then cell, because the cell overload reads the value back from the RowStruct.
      /// </summary>
      internal void SetDisplayState( UltraGridRow row, RowStruct rowStruct, DisplayStates newState ) {
         SetDisplayState( rowStruct, newState );
         SetDisplayState( row, rowStruct );
      }
      public DisplayStates SetDisplayState( UltraGridRow row, ExpansionStates parentExpansionState ) {
         RowStruct rowStruct = RowToStruct( row );
         DisplayStates results = SetDisplayState( rowStruct, parentExpansionState );
         SetDisplayState( row, rowStruct );
         return results;
      }
      /// <summary>
      /// Under a Partial parent a row is Visible if filtered in, a Stub if only a descendant is
      /// filtered in, and otherwise Hidden. Under an Expanded parent it is Visible or a Stub. Under
      /// Collapsed or None it stays Hidden. Example: a row that is not filtered in and has no
      /// filtered-in descendant is Hidden under Partial but a Stub under Expanded.
      /// </summary>
      internal DisplayStates SetDisplayState( RowStruct rowStruct, ExpansionStates parentExpansionState ) {
         DisplayStates results = DisplayStates.Hidden;
         if( parentExpansionState == ExpansionStates.Partial ) {
            if( rowStruct.filteredIn ) {
               results = DisplayStates.Visible;
            } else if( rowStruct.hasFilteredInDescendant ) {
               results = DisplayStates.Stub;
            } else {
               results = DisplayStates.Hidden;
            }
         } else if( parentExpansionState == ExpansionStates.Expanded ) {
            if( rowStruct.filteredIn ) {
               results = DisplayStates.Visible;
            } else {
               results = DisplayStates.Stub;
            }
         }
         SetDisplayState( rowStruct, results );
         return results;
      }

      public ExpansionStates GetExpansionState( UltraGridRow row ) {
         // A null row, as passed for a root's missing parent, reads as Partial, so root rows are
         // laid out as if under a Partial parent.
         if( row == null ) {
            return ExpansionStates.Partial;
         }
         object stateObject = row.Cells[ expansionStateColumn ].Value;
         if( stateObject == null ) {
            return ExpansionStates.Partial;
         }
         return (ExpansionStates)stateObject;
      }
      /// <summary>
      /// Normalizes the requested state. A row without sub-rows always gets None. With sub-rows,
      /// None becomes Expanded. Partial also becomes Expanded when no sub-row is hidden, because
      /// Partial and Expanded then give every sub-row the same display state. Example:
      /// ClickCollapsed asks for Partial, and a row whose sub-rows are all filtered in ends up
      /// Expanded.
      /// </summary>
      internal ExpansionStates SetExpansionState( RowStruct rowStruct, ExpansionStates desiredState ) {
         if( ! rowStruct.hasSubs ) {
            desiredState = ExpansionStates.None;
         } else {
            if( desiredState == ExpansionStates.None ) {
               desiredState = ExpansionStates.Expanded;
            }
            if( ! rowStruct.hasHiddenSubs ) {
               if( desiredState == ExpansionStates.Partial ) {
                  desiredState = ExpansionStates.Expanded;
               }
            }
         }
         rowStruct.expansionState = desiredState;
         return desiredState;
      }
      public ExpansionStates SetExpansionState( UltraGridRow row, ExpansionStates desiredState ) {
         RowStruct rowStruct = RowToStruct( row );
         return SetExpansionState( row, rowStruct, desiredState );
      }
      internal ExpansionStates SetExpansionState( UltraGridRow row, RowStruct rowStruct, ExpansionStates desiredState ) {
         SetExpansionState( rowStruct, desiredState );
         return SetExpansionState( row, rowStruct );
      }
      internal ExpansionStates SetExpansionState( UltraGridRow row, RowStruct rowStruct ) {
         // The cell holds the state as an int, which is the form grid_ExpansionClick switches on.
         row.Cells[ expansionStateColumn ].Value = (int)rowStruct.expansionState;
         row.Update();
         return rowStruct.expansionState;
      }

      public bool IsRoot( UltraGridRow row ) {
         // Depth 0 in the activity outline marks a root.
         return RowToActivity( row ).OutlineDepth == 0;
      }
      public bool GetHasSubs( UltraGridRow row ) {
         return (bool)row.Cells[ hasSubsColumn ].Value;
      }
      internal bool SetHasSubs( UltraGridRow row, RowStruct rowStruct ) {
         row.Cells[ hasSubsColumn ].Value = rowStruct.hasSubs;
         row.Update();
         return rowStruct.hasSubs;
      }
      internal bool SetHasSubs( RowStruct rowStruct, bool newValue ) {
         rowStruct.hasSubs = newValue;
         return newValue;
      }
      internal bool SetHasSubs( UltraGridRow row, bool newValue ) {
         RowStruct rowStruct = RowToStruct( row );
         SetHasSubs( rowStruct, newValue );
         SetHasSubs( row, rowStruct );
         return newValue;
      }
      public bool SetHasSubs( UltraGridRow row, UltraGridRow[] subRows ) {
         // Any non-empty array of sub-rows counts, whatever their state.
         return SetHasSubs( row, ( subRows.Length > 0 ) );
      }
      internal bool SetHasSubs( RowStruct rowStruct, RowStruct[] subRowStructs ) {
         return SetHasSubs( rowStruct, (subRowStructs.Length > 0) );
      }
      internal bool SetHasSubs( UltraGridRow row, RowStruct[] subRowStructs ) {
         return SetHasSubs( row, subRowStructs.Length > 0 );
      }

      public bool GetFilteredIn( UltraGridRow row ) {
         return (bool)row.Cells[ filteredInColumn ].Value;
      }
      /// <summary>
      /// Recurses upward: returns true if this row or any ancestor is filtered in, and false once a
      /// row with no parent row is reached.
      /// </summary>
      public bool GetFilteredIn( UltraGridRow row, bool includeAncestors ) {
         if( GetFilteredIn( row ) ) {
            return true;
         }
         if( includeAncestors ) {
            UltraGridRow parentRow = GetParentRow( row );
            if( parentRow == null ) {
               return false;
            }
            return GetFilteredIn( parentRow, true );
         }
         return false;
      }
      internal void SetFilteredIn( UltraGridRow row, RowStruct rowStruct ) {
         row.Cells[ filteredInColumn ].Value = rowStruct.filteredIn;
         row.Update();
      }
      internal void SetFilteredIn( RowStruct rowStruct, bool newValue ) {
         rowStruct.filteredIn = newValue;
      }
      internal void SetFilteredIn( UltraGridRow row, bool newValue ) {
         RowStruct rowStruct = RowToStruct( row );
         SetFilteredIn( rowStruct, newValue );
         SetFilteredIn( row, rowStruct );
      }

      public bool GetHasFilteredInDescendant( UltraGridRow row ) {
         return (bool)row.Cells[ hasFilteredInDescendantColumn ].Value;
      }
      internal void SetHasFilteredInDescendant( UltraGridRow row, RowStruct rowStruct ) {
         row.Cells[ hasFilteredInDescendantColumn ].Value = rowStruct.hasFilteredInDescendant;
         row.Update();
      }
      internal void SetHasFilteredInDescendant( RowStruct rowStruct, bool newValue ) {
         rowStruct.hasFilteredInDescendant = newValue;
      }
      public void SetHasFilteredInDescendant( UltraGridRow row, bool newValue ) {
         RowStruct rowStruct = RowToStruct( row );
         SetHasFilteredInDescendant( rowStruct, newValue );
         SetHasFilteredInDescendant( row, rowStruct );
      }
      /// <summary>
      /// True if any direct sub-row is filtered in or already has a filtered-in descendant, and
      /// false for an empty array. The sub-rows' own flags must be current, so this has to be
      /// applied bottom-up.
      /// </summary>
      internal bool SetHasFilteredInDescendant( RowStruct rowStruct, RowStruct[] subRowStructs ) {
         bool results = false;
         // evaluate the validity of these subrows and recurse as necessary
         foreach( RowStruct subRowStruct in subRowStructs ) {
            if( subRowStruct.filteredIn ) {
               results = true;
               break;
            } else if( subRowStruct.hasFilteredInDescendant ) {
               results = true;
               break;
            }
         }
         SetHasFilteredInDescendant( rowStruct, results );
         return results;
      }
      internal bool SetHasFilteredInDescendant( UltraGridRow row, RowStruct[] subRowStructs ) {
         RowStruct rowStruct = RowToStruct( row );
         bool results = SetHasFilteredInDescendant( rowStruct, subRowStructs );
         SetHasFilteredInDescendant( row, rowStruct );
         return results;
      }
      /// <summary>
      /// Writes the same value to parentRow and to every ancestor up to the root, without looking
      /// at their other sub-rows.
      /// </summary>
      private void SetHasFilteredInDescendantForAncestors( UltraGridRow parentRow, bool newValue ) {
         for( UltraGridRow ancestorRow = parentRow; ancestorRow != null; ancestorRow = GetParentRow( ancestorRow ) ) {
            this.SetHasFilteredInDescendant( ancestorRow, newValue );
         }
      }
      /// <summary>
      /// Recomputes each level from its actual sub-rows while climbing. Each ancestor's sub-structs
      /// are fetched again because the row just updated is one of them.
      /// </summary>
      private void SetHasFilteredInDescendantForAncestors( UltraGridRow parentRow, RowStruct[] subRowStructsOfParent ) {
         SetHasFilteredInDescendant( parentRow, subRowStructsOfParent );
         UltraGridRow ancestorRow = GetParentRow( parentRow );
         if( ancestorRow != null ) {
            RowStruct[] ancestorSubRowStructs = GetSubRowStructs( ancestorRow );
            this.SetHasFilteredInDescendantForAncestors( ancestorRow, ancestorSubRowStructs );
         }
      }

      public bool GetHasHiddenSubs( UltraGridRow row ) {
         return (bool)row.Cells[ hasHiddenSubsColumn ].Value;
      }
      internal void SetHasHiddenSubs( RowStruct rowStruct, bool newValue ) {
         rowStruct.hasHiddenSubs = newValue;
      }
      internal void SetHasHiddenSubs( UltraGridRow row, RowStruct rowStruct ) {
         row.Cells[ hasHiddenSubsColumn ].Value = rowStruct.hasHiddenSubs;
         row.Update();
      }
      public void SetHasHiddenSubs( UltraGridRow row, bool newValue ) {
         RowStruct rowStruct = RowToStruct( row );
         SetHasHiddenSubs( rowStruct, newValue );
         SetHasHiddenSubs( row, rowStruct );
      }
      /// <summary>
      /// Counts exactly the sub-rows that a Partial expansion would hide: those neither filtered in
      /// nor holding a filtered-in descendant. An empty array gives false.
      /// </summary>
      internal bool SetHasHiddenSubs( RowStruct rowStruct, RowStruct[] subRowStructs ) {
         bool results = false;
         foreach( RowStruct subRowStruct in subRowStructs ) {
            if( ! subRowStruct.filteredIn && ! subRowStruct.hasFilteredInDescendant ) {
               results = true;
               break;
            }
         }
         SetHasHiddenSubs( rowStruct, results );
         return results;
      }
      internal bool SetHasHiddenSubs( UltraGridRow row, RowStruct[] subRowStructs ) {
         RowStruct rowStruct = RowToStruct( row );
         bool results = SetHasHiddenSubs( rowStruct, subRowStructs );
         SetHasHiddenSubs( row, results );
         return results;
      }
      /// <summary>
      /// Depends on hasFilteredInDescendant of the sub-rows, so callers run the filtered-descendant
      /// pass for the same parent first.
      /// </summary>
      private void SetHasHiddenSubsForAncestors( UltraGridRow parentRow, RowStruct[] subRowStructsOfParent ) {
         SetHasHiddenSubs( parentRow, subRowStructsOfParent );
         UltraGridRow ancestorRow = GetParentRow( parentRow );
         if( ancestorRow != null ) {
            RowStruct[] ancestorSubRowStructs = GetSubRowStructs( ancestorRow );
            SetHasHiddenSubsForAncestors( ancestorRow, ancestorSubRowStructs );
         }
      }

      private bool GetTentative( UltraGridRow row ) {
         return (bool)row.Cells[ tentativeColumn ].Value;
      }
      private bool GetMine( UltraGridRow row ) {
         InheritedActivity activity = RowToActivity( row );
         return activity.Mine;
      }
      private bool GetIsShared( UltraGridRow row ) {
         InheritedActivity activity = RowToActivity( row );
         return activity.IsShared();
      }

      /// <summary>
      /// Sets the row's display state from its parent's expansion state. It descends only if the
      /// row is not Hidden and is itself Partial or Expanded, passing its own expansion state down.
      /// Rows below a Hidden or Collapsed row are left as they were.
      /// </summary>
      private void ProcessSubrowDisplay( UltraGridRow row, ActivitiesList.ExpansionStates parentExpansionState ) {
         DisplayStates displayState = SetDisplayState( row, parentExpansionState );
         if( displayState != DisplayStates.Hidden ) {
            ExpansionStates expansionState = GetExpansionState( row );
            if( expansionState == ExpansionStates.Partial || expansionState == ExpansionStates.Expanded ) { 
               UltraGridRow[] subrows = GetSubRows( row );
               foreach( UltraGridRow subRow in subrows ) {
                  ProcessSubrowDisplay( subRow, expansionState );
               }
            }
         }
      }
      /// <summary>
      /// Depth-first: marks every descendant Hidden but leaves expansion states alone, so a later
      /// ProcessSubrowDisplay restores each sub-row's own expansion.
      /// </summary>
      private void HideAllDescendants( UltraGridRow row ) {
         UltraGridRow[] subrows = GetSubRows( row );
         foreach( UltraGridRow subRow in subrows ) {
            SetDisplayState( subRow, DisplayStates.Hidden );
            HideAllDescendants( subRow );
         }
      }
      /// <summary>
      /// Walks from parentRow to the root, recomputing each row's display state from its parent's
      /// expansion state. The root reads its missing parent as Partial, and the loop ends after the
      /// root is processed.
      /// </summary>
      private void ProcessAncestorsDisplay( UltraGridRow parentRow ) {
         // must be expanded, included, and parent is included
         UltraGridRow currentAncestor, ancestor = parentRow;

         ExpansionStates ancestorExpansionState = GetExpansionState( parentRow );
         do {
            currentAncestor = ancestor;
            ancestor = GetParentRow( currentAncestor );
            ancestorExpansionState = GetExpansionState( ancestor );
            SetDisplayState( currentAncestor, ancestorExpansionState );
         } while( ancestor != null );
      }
      private void RefreshSubtreeSort( UltraGridRow parentRow ) {
         // Re-sorts this row, then recurses into sub-rows, skipping null or deleted ones.
         parentRow.RefreshSortPosition();
         UltraGridRow[] subrows = GetSubRows( parentRow );
         foreach( UltraGridRow subRow in subrows ) {
            if( subRow != null && ! subRow.IsDeleted ) {
               RefreshSubtreeSort( subRow );
            }
         }
      }
      private void grid_ExpansionClick(object sender, ExpansionClickEventArgs e) {
         // Clicking cycles the state: Collapsed goes to Partial, Partial to Expanded, and Expanded
         // to Collapsed. None and any unknown value do nothing.
         switch( (int)e.Row.Cells[ expansionStateColumn ].Value ) {
         case (int)ExpansionStates.None:
            break;
         case (int)ExpansionStates.Collapsed:
            ClickCollapsed( e.Row );
            break;
         case (int)ExpansionStates.Partial:
            ClickPartial( e.Row );
            break;
         case (int)ExpansionStates.Expanded:
            ClickExpanded( e.Row );
            break;
         default:
            break;
         }
      }
      public void ClickCollapsed( UltraGridRow row ) {    
         // The returned state can differ from Partial after normalization, so the sub-rows are
         // laid out with the stored result.
         ExpansionStates newExpansionstate = SetExpansionState( row, ExpansionStates.Partial );  
         UltraGridRow[] subrows = GetSubRows( row );
         foreach( UltraGridRow subRow in subrows ) {
            ProcessSubrowDisplay( subRow, newExpansionstate );
         }
         grid.DisplayLayout.RefreshFilters();
      }
      public void ClickPartial( UltraGridRow row ) {
         ExpansionStates newExpansionState = SetExpansionState( row, ExpansionStates.Expanded );
         UltraGridRow[] subrows = GetSubRows( row );
         foreach( UltraGridRow subRow in subrows ) {
            ProcessSubrowDisplay( subRow, newExpansionState );
         }
         grid.DisplayLayout.RefreshFilters();
      }
      public void ClickExpanded( UltraGridRow row ) {
         // Collapsing hides the whole subtree, not only the direct sub-rows.
         SetExpansionState( row, ExpansionStates.Collapsed );  
         HideAllDescendants( row );
         grid.DisplayLayout.RefreshFilters();
      }
      public void ExpandAllAncestors( UltraGridRow parentRow ) {
         // must be expanded, included, and parent is included
         UltraGridRow nextParentRow;
         // Climbs from parentRow to the root. Each ancestor keeps Expanded or is otherwise set to
         // Partial, has its display state recomputed from its own parent, and re-lays out its
         // sub-rows, so the path down to the starting row becomes shown.
         for( ; parentRow != null; parentRow = nextParentRow ) {
            nextParentRow = GetParentRow( parentRow );
            ExpansionStates parentExpansionState;
            if( GetExpansionState( parentRow ) == ExpansionStates.Expanded ) {
               parentExpansionState = ExpansionStates.Expanded;
            } else {
               parentExpansionState = ExpansionStates.Partial;
            }
            ExpansionStates ancestorExpansionState = SetExpansionState( parentRow, parentExpansionState );
            SetDisplayState( parentRow, GetExpansionState( nextParentRow ) );

            UltraGridRow[] subrows = GetSubRows( parentRow );
            foreach( UltraGridRow subRow in subrows ) {
               ProcessSubrowDisplay( subRow, ancestorExpansionState );
            }
         }
         grid.DisplayLayout.RefreshFilters();
      }
      public void ExpandAll() {
         // Only rows that are filtered in (Visible) or that lead to a filtered-in descendant
         // (Stub) are set to Partial; the others keep their states. The Partial request still
         // normalizes to None or Expanded where it applies.
         foreach( UltraGridRow row in grid.Rows ) {
            if( GetFilteredIn( row ) ) {
               SetExpansionState( row, ExpansionStates.Partial );
               SetDisplayState( row, DisplayStates.Visible );
            } else if( GetHasFilteredInDescendant( row ) ) { 
               SetExpansionState( row, ExpansionStates.Partial );
               SetDisplayState( row, DisplayStates.Stub );
            }
         }
         grid.DisplayLayout.RefreshFilters();
      }
      public void CollapseAll() {
         foreach( UltraGridRow row in grid.Rows ) {
            // Only filtered-in rows are collapsed, and their descendants are hidden only when the
            // row itself is Visible.
            if( GetFilteredIn( row ) ) {
               
               SetExpansionState( row, ExpansionStates.Collapsed );
               if( GetDisplayState( row ) == DisplayStates.Visible ) {
                  HideAllDescendants( row );
               }
            }
         }
         grid.DisplayLayout.RefreshFilters();
      }



      internal bool CanPromoteToRoot( UltraGridRow row ) {
         // Uses the same checks as CanPromote.
         return ( CanPromote( row ) );
      }
      internal void PromoteToRoot( UltraGridRow row ) {
         if( !CanPromoteToRoot( row ) ) {
            return;
         }
         InheritedActivity activity = RowToActivity( row );
         // The activity is placed as the next peer of its root ancestor, which makes it a root
         // right after its former tree.
         InheritedActivity rootActivity = activity.RootAncestor;
         activity.SetRelation( rootActivity, RelativeActivityRelations.AsNextPeer );
      }

      internal bool CanPromote( UltraGridRow row ) {
         if( row == null ) {
            return false;
         }
         // Structural edits are allowed only when the list's owner is the current identity.
         if( owner != App.Identity.Id ) {
            return false;
         }
         if( GetOutlineDepth( row ) == 0 ) {
            return false;
         }
         return true;
      }
      internal void Promote( UltraGridRow row ) {
         if( !CanPromote( row ) ) {
            return;
         }
         InheritedActivity activity = RowToActivity( row );
         InheritedActivity parentActivity = activity.GetParentActivity();
         // Moves the activity up one level, placing it right after its former parent.
         activity.SetRelation( parentActivity, RelativeActivityRelations.AsNextPeer );
      }




      internal bool CanDemote( UltraGridRow row ) {
         if( row == null ) {
            return false;
         }
         if( owner != App.Identity.Id ) {
            return false;
         }
         // Demoting needs a previous sibling to become the new parent.
         if( GetPreviousPeerRow( row ) == null ) {
            return false;
         }
         return true;
      }
      internal void Demote( UltraGridRow row ) {
         if( !CanDemote( row ) ) {
            return;
         }
         InheritedActivity activity = RowToActivity( row );
         InheritedActivity previousPeer = activity.GetPreviousPeer();
         // The activity becomes the last child of its previous sibling, one level deeper.
         activity.SetRelation( previousPeer, RelativeActivityRelations.AsLastChild );
      }








      internal bool CanMoveUp( UltraGridRow row ) {
         if( row == null ) {
            return false;
         }
         if( owner != App.Identity.Id ) {
            return false;
         }
         // Moving is judged against the visible rows above, not against the activity outline.
         if( this.grid.GetPreviousVisibleRow( row ) == null ) {
            return false;
         }
         return true;
      }
      internal void MoveUp( UltraGridRow row ) {
         if( !CanMoveUp( row ) ) {
            return;
         }

         UltraGridRow upperRow = this.grid.GetPreviousVisibleRow( row );

         InheritedActivity activity = RowToActivity( row );
         InheritedActivity activityAbove = RowToActivity( upperRow );

         int activityDepth = GetOutlineDepth( row );
         int activityAboveDepth = GetOutlineDepth( upperRow );

         // the activity above it is a peer
         if( activityDepth == activityAboveDepth ) {
            // At equal depth the row above is moved after this one, which swaps the two siblings.
            activityAbove.SetRelation( activity, RelativeActivityRelations.AsNextPeer );
            return;
         }
         
         // the activity above it is a parent
         if( activityDepth < activityAboveDepth ) {
            activity.SetRelation( activityAbove, RelativeActivityRelations.AsNextPeer );
            return;
         }

         // the activity above is in a different subtree, make it a peer of that subtree's root activity
         InheritedActivity rootActivityAbove = activityAbove.GetPreviousPeer();
         if( rootActivityAbove != null ) {
            activity.SetRelation( rootActivityAbove, RelativeActivityRelations.AsNextPeer );
         } else {
            InheritedActivity pa = activityAbove.GetParentActivity();
            activity.SetRelation( pa, RelativeActivityRelations.AsFirstChild );
         }
      }
      internal bool CanMoveDown( UltraGridRow row ) {
         if( row == null ) {
            return false;
         }
         if( owner != App.Identity.Id ) {
            return false;
         }
         if( this.grid.GetNextVisibleRow( row, false ) == null ) {
            return false;
         }
         return true;
      }
      /// <summary>
      /// Looks one or two visible rows down: the row below, and the row after it when the row below
      /// is at least as deep as this one.
      /// </summary>
      internal void MoveDown( UltraGridRow row ) {
         if( !CanMoveDown( row ) ) {
            return;
         }
         UltraGridRow lowerRow = this.grid.GetNextVisibleRow( row, false );

         InheritedActivity activity = RowToActivity( row );
         InheritedActivity activityBelow = RowToActivity( lowerRow );

         int activityDepth = GetOutlineDepth( row );
         int activityBelowDepth = GetOutlineDepth( lowerRow );

         if( activityDepth <= activityBelowDepth ) {
            UltraGridRow evenLowerRow = this.grid.GetNextVisibleRow( lowerRow, true );
            InheritedActivity evenLowerActivity = RowToActivity( evenLowerRow );

            // A missing row gets depth -1, so a row below at any real depth counts as having
            // neither a following sibling nor children.
            int evenLowerActivityDepth = ( evenLowerRow == null ? -1 : GetOutlineDepth( evenLowerRow ) );

            // the activity below is a sibling
            if( activityBelowDepth == evenLowerActivityDepth ) {
               activity.SetRelation( activityBelow, RelativeActivityRelations.AsNextPeer );
               return;
            }
            // the activity below has children
            if( activityBelowDepth < evenLowerActivityDepth ) {
               activity.SetRelation( activityBelow, RelativeActivityRelations.AsFirstChild );
               return;
            }

            // just to be safe
            activity.SetRelation( activityBelow, RelativeActivityRelations.AsNextPeer );
         } else {
            // the activity below parent subtree, make it a peer of that subtree's activity

            InheritedActivity rootActivityBelow = activityBelow.GetPreviousPeer();    // this may be null
            // With no previous sibling of the shallower row below, no move is made.
            if( rootActivityBelow != null ) {
               activity.SetRelation( rootActivityBelow, RelativeActivityRelations.AsNextPeer );
            }
         }
      }

      private void controller_HierarchyChanged( object sender, HierarchyChangeEventArgs e ) {
         // BeginUpdate is paired with EndUpdate in the finally block, so painting resumes even
         // after the early return for events of another owner.
         grid.BeginUpdate();
         try { 
            if( e.Owner != owner ) {
               return;
            }

            // find the row corresponding to the activity, initializing its display state if necessary
            UltraGridRow moveeRow = this.ActivityToRow( e.ActivityId );
            // A moved row whose state was never set up is initialized before its display state is
            // read below.
            if( ( moveeRow != null ) && ! IsDisplayInitialized( moveeRow ) ) {
               this.InitializeRow( moveeRow, false );
            }

            // update the state of the old parent
            UltraGridRow oldParentRow = this.ActivityToRow( e.OldParentId );
            if( oldParentRow != null ) {
               // The old parent is updated before the new one, and its filtered-descendant flags
               // are refreshed before its hidden-sub flags, because the hidden-sub flags read
               // them.
               RowStruct[] oldParentSubRowStructs = GetSubRowStructs( oldParentRow );
               SetHasSubs( oldParentRow, oldParentSubRowStructs );
               SetHasFilteredInDescendantForAncestors( oldParentRow, oldParentSubRowStructs );
               SetHasHiddenSubsForAncestors( oldParentRow, oldParentSubRowStructs );
               // Re-applying the current expansion state runs it through normalization. An old
               // parent that lost its last sub-row becomes None, and one that lost its last hidden
               // sub-row turns Partial into Expanded.
               SetExpansionState( oldParentRow, GetExpansionState( oldParentRow ) );
            } 

            // update the state of the new parent, determine whether the moving row should be hidden (any activity changed which would affect the visibility should also be changed here)
            if( moveeRow != null ) {
               DisplayStates oldDisplayState = GetDisplayState( moveeRow );
               DisplayStates newDisplayState;
               // if there's no parent row, transfer the expansion state to the moving row
               UltraGridRow newParentRow = ActivityToRow( e.NewParentId );
               if( newParentRow == null ) {
                  // A move to root level lays the row out as if under a Partial parent.
                  newDisplayState = SetDisplayState( moveeRow, ExpansionStates.Partial );
               } else {
                  RowStruct[] newParentSubRowStructs = GetSubRowStructs( newParentRow );
                  // The moved activity is now under this parent, so hasSubs is set directly
                  // instead of being counted.
                  SetHasSubs( newParentRow, true );
                  SetHasFilteredInDescendantForAncestors( newParentRow, newParentSubRowStructs );
                  SetHasHiddenSubsForAncestors( newParentRow, newParentSubRowStructs );
                  SetExpansionState( newParentRow, GetExpansionState( newParentRow ) );

                  newDisplayState = SetDisplayState( moveeRow, GetExpansionState( newParentRow ) );
                  // If the moved row now shows but its new parent is Hidden, the display states of
                  // the new parent and its ancestors are recomputed.
                  if( newDisplayState != DisplayStates.Hidden && GetDisplayState( newParentRow ) == DisplayStates.Hidden ) {
                     // a subtree root has moved into the visible range, make its ancestors visible
                     ProcessAncestorsDisplay( newParentRow );
                  }
               }
               // Descendants are hidden only when the moved row changes to Hidden, not when it was
               // already Hidden.
               if( newDisplayState == DisplayStates.Hidden && newDisplayState != oldDisplayState ) {
                  // a subtree root has moved outside the visible range, hide its descendants
                  HideAllDescendants( moveeRow );
               }
            }
            // Sorting comes before RefreshFilters so that the moved row lands in its new outline
            // position before filtering is re-evaluated.
            this.SortInPlace();
            grid.DisplayLayout.RefreshFilters(); 
         } finally {
            grid.EndUpdate();
         }
      }
      private void SortInPlace() {
         // Re-sorts the primary band with its current sorted columns.
         this.primaryBand.SortedColumns.RefreshSort( true );
      }



      private void grid_SelectionDrag(object sender, CancelEventArgs e) {
         try {
            // The drag is resolved at the recorded mouse-down position rather than the current
            // pointer, so the row under the press is the one dragged.
            Point mouseDownPoint = mouseDownPosition;

            UltraGridRow gridRow = grid.PointToRow( mouseDownPoint );
            InheritedActivity activity = RowToActivity( gridRow );
            // Only the current user's own, non-tentative activities shown as full rows can be
            // dragged; stubs and empty space cancel the drag.
            if( activity == null || ! activity.Mine || activity.Tentative || GetDisplayState( gridRow ) == DisplayStates.Stub ) {
               e.Cancel = true;
               return;
            }

            grid.SetNoFlicker(); 

            // let the grid create rows to use for the drag image
            grid.DisplayLayout.Override.SelectTypeCell = SelectType.None;
            UltraGridCell gridCell = grid.PointToCell( mouseDownPoint );
            grid.CreateDraggedRow(gridRow, ( gridCell == null ? null : gridCell.Column ), mouseDownPoint );
            // The activity itself is the drag payload, and every effect except Link is allowed.
            // DoDragDrop returns only once the drop ends.
            grid.DoDragDrop( activity, DragDropEffects.All & ~DragDropEffects.Link );

            Update();
         } catch( Exception ex ) {
            // Any failure during the drag is shown in a message box rather than passed on to the
            // grid.
            MessageBox.Show( ex.Message + " UltraGridEx_SelectionDrag", "" );
         }
      }
   }
}
