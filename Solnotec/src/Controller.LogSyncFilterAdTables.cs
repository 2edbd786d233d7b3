/*
 * Extends the typed dataset's tables for app log entries, log field entries, share changes, syncs,
 * filter lists, ads and comms with subclasses whose rows get a fresh id and defaults when created.
 * Their add, change and delete overrides mark the table and App.Controller as changed and pass the
 * row to App.Controller.PersistRowAsNeeded. The controller-wide flags rowChangeHandled,
 * columnChangeHandled and columnChangingHandled let code that writes rows itself switch these
 * hooks off. The filter-list table also keeps DisplayOrder contiguous across adds, moves and
 * deletes. Ads skip persistence for their impression and share counters, and the comms table
 * stores a sync state and reason per local object id that other tables read and write through
 * App.Controller.Comms.
 */
using System;
using System.Data;
using Microsoft.Win32;

namespace Solnotec
{
	/// <summary>
	/// Data controller and accessor for Accomplice.
	/// Inherits the typed dataset in SchemaTDS for type-saftey,
	/// and provides Accomplice-specific accessors to the data layer.
	/// </summary>
	public partial class Controller : SchemaTDS
	{
		#region Rows and tables
		#region App Log Entries

		public partial class InheritedAppLogEntriesDataTable : AppLogEntriesDataTable
		{
			/// <summary>
			/// Looks entries up through the prebuilt view, passing the key values in the order
			/// object id, category, status, with both enums cast to int so they compare with the
			/// stored integer columns; the as-cast gives null if the returned array is not an
			/// InheritedAppLogEntry array.
			/// </summary>
			public InheritedAppLogEntry[] FindByObjectIdNotificationCategoryStatus(int objectId, NotificationCategory category, NotificationStatus status)
			{
				return Util.FindRowsByDataViewParams(viewByObjectIdNotificationCategoryStatus, new object[] { objectId, (int)category, (int)status }, typeof(InheritedAppLogEntry)) as InheritedAppLogEntry[];
			}

			/// <summary>
			/// Gets the count of unread (i.e. New) notifications in the given category
			/// </summary>
			/// <param name="category"></param>
			/// <returns></returns>
			internal int GetUnreadNotificationCategoryCount(NotificationCategory category)
			{
				// The filter is built from the enums' integer values, so category 2 yields
				// "notificationcategory = 2 AND notificationstatus = " followed by the Unread
				// value; when the as-cast yields null the count falls back to 0.
				InheritedAppLogEntry[] unReadNotifications = Select("notificationcategory = " + ((int)category) + " AND notificationstatus = " + ((int)NotificationStatus.Unread)) as InheritedAppLogEntry[];
				if (unReadNotifications == null)
				{
					return 0;
				}
				else
				{
					return unReadNotifications.Length;
				}
			}

			/// <summary>
			/// With rowChangeHandled set the method returns before the base call, so the RowChanged
			/// event is not raised and nothing is persisted. Otherwise only Change actions mark the
			/// table dirty and persist; other actions just raise the base event.
			/// </summary>
			protected override void OnRowChanged(System.Data.DataRowChangeEventArgs e)
			{
				// OnColumnChanged dosen't raise when column
				// is set through index, as we do in Persistor's code.
				if (App.Controller.rowChangeHandled) return;
				base.OnRowChanged(e);

				if (e.Action == DataRowAction.Change)
				{
					HasChanges = true;
					App.Controller.PersistRowAsNeeded(e.Action, e.Row);
				}

			}

			/// <summary>
			/// Deletions are not gated by rowChangeHandled: after the base event the table is
			/// flagged and the deleted row is always handed to PersistRowAsNeeded with the Delete
			/// action.
			/// </summary>
			protected override void OnRowDeleted(System.Data.DataRowChangeEventArgs e)
			{
				base.OnRowDeleted(e);
				HasChanges = true;
				App.Controller.PersistRowAsNeeded(e.Action, e.Row);
			}
		}

		public class InheritedAppLogEntry : AppLogEntry
		{
			internal InheritedAppLogFieldEntry[] fieldEntries = null; // property cache

			internal InheritedAppLogEntry(DataRowBuilder builder) : base(builder)
			{
				// A row whose Id still holds NULLID at construction is treated as new: it takes
				// the next app log id from the controller's id source, the current local time, and
				// zero notification type and status.
				if (Id == NULLID)
				{
					Id = App.Controller.ids.GetNewAppLogId();
					Created = DateTime.Now;
					this.NotificationType = 0;
					this.NotificationStatus = 0;
				}
			}

			/// <summary>
			/// Get the associated InheritedActivity object of this notification
			/// </summary>
			/// <returns></returns>
			internal InheritedActivity GetRelatedActivity()
			{
				// Resolves by the logged object's type: an Activity id directly, an ActivityBase
				// id with this entry's ContactId as owner, a share through its own ActivityBaseId
				// and ContactId, and a note through the first activity linked to it. Any other
				// type, a share or note no longer found, or a note with no linked activity returns
				// null.
				InheritedActivity relatedActivity = null;
				if (ObjectType == (int)AppLog.ObjectTypes.Activity)
				{
					relatedActivity = (InheritedActivity)App.Controller.Activities.FindById(ObjectId);
				}
				else if (ObjectType == (int)AppLog.ObjectTypes.ActivityBase)
				{
					relatedActivity = App.Controller.Activities.FindByActivityBaseIdOwner(ObjectId, ContactId);
				}
				else if (ObjectType == (int)AppLog.ObjectTypes.ActivityShare)
				{
					InheritedActivitiesShare share = (InheritedActivitiesShare)App.Controller.ActivitiesShares.FindById(ObjectId);
					if (share != null)
					{
						relatedActivity = App.Controller.Activities.FindByActivityBaseIdOwner(share.ActivityBaseId, share.ContactId);
					}
				}
				else if (ObjectType == (int)AppLog.ObjectTypes.Note)
				{
					// A note was edited, find the first (derived) activity this note is linked to)
					InheritedNote note = (InheritedNote)App.Controller.Notes.FindById(ObjectId);
					if (note != null)
					{
						InheritedActivity[] relatedActivities = note.GetLinkedActivities();
						if (relatedActivities.Length > 0)
						{
							relatedActivity = relatedActivities[0];
						}
					}
				}
				return relatedActivity;
			}

			internal InheritedNote GetRelatedNote()
			{
				// Only Note entries resolve; FindById returns null if that note is no longer in
				// the table.
				if (ObjectType == (int)AppLog.ObjectTypes.Note)
				{
					return (InheritedNote)App.Controller.Notes.FindById(ObjectId);
				}
				else
				{
					return null;
				}
			}

			// Below are some accessors following how updatable DataSet-built
            // accessors for nullable columns are created.
            public object NullableSharedOutTime
            {
                get
                {
                   // A null column reads as DBNull.Value instead of throwing, so the value can be
                   // copied or bound without a separate IsSharedOutTimeNull check.
                   if (IsSharedOutTimeNull()) return DBNull.Value;
 				   else return SharedOutTime;
               }
 			   set
               {
                   // Both null and DBNull.Value clear the column; any other value is cast to
                   // DateTime, so a value of another type throws InvalidCastException.
                   if((value == null) || (value == System.DBNull.Value)) SetSharedOutTimeNull();
                   else this.SharedOutTime = ((System.DateTime)(value)); 
               }
            }
        } // IAE
        #endregion


		#region App Log Field Entries

		public class InheritedAppLogFieldEntriesDataTable : AppLogFieldEntriesDataTable
		{
			private bool hasChanges = false;

			/// <summary>
			/// Setting true also sets App.Controller.HasChanges; setting false clears only this
			/// table's flag, leaving the controller dirty until it is cleared there.
			/// </summary>
			internal bool HasChanges
			{
				get { return hasChanges; }
				set
				{
					hasChanges = value;
					if (hasChanges)
					{
						App.Controller.HasChanges = true;
					}
				}
			}

			internal InheritedAppLogFieldEntriesDataTable() : base()
			{
			}

			internal InheritedAppLogFieldEntriesDataTable(DataTable table) : base(table)
			{
			}

#region utils

			/// <summary>
			/// Every row this table creates is an InheritedAppLogFieldEntry, so its constructor
			/// assigns the id and the casts in the indexer and NewAppLogFieldEntry hold.
			/// </summary>
			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new InheritedAppLogFieldEntry(builder);
			}

			/// <summary>
			/// Reports the subclass as the row type, so the dataset creates and types this table's
			/// rows as InheritedAppLogFieldEntry.
			/// </summary>
			protected override Type GetRowType()
			{
				return typeof(InheritedAppLogFieldEntry);
			}

			public InheritedAppLogFieldEntry this[System.Int32 index]
			{
				get { return (InheritedAppLogFieldEntry)Rows[index]; }
			}

			public InheritedAppLogFieldEntry NewAppLogFieldEntry()
			{
				return (InheritedAppLogFieldEntry)NewRow();
			}

			/// <summary>
			/// Only builds and fills the row; it joins the table and is persisted only once the
			/// caller passes it to AddAppLogFieldEntry.
			/// </summary>
			public InheritedAppLogFieldEntry NewAppLogFieldEntry(int objectId, string fieldName, string valueBefore, string valueAfter)
			{
				InheritedAppLogFieldEntry fieldEntry = NewAppLogFieldEntry();
				fieldEntry.FE_ObjectId = objectId;
				fieldEntry.FE_FieldName = fieldName;
				fieldEntry.FE_ValueBefore = valueBefore;
				fieldEntry.FE_ValueAfter = valueAfter;
				return fieldEntry;
			}
#endregion

			public event DataRowChangeEventHandler AppLogFieldEntryAdded;
			/// <summary>
			/// The base add puts the row in the table first, then it is flagged and persisted, and
			/// only then are AppLogFieldEntryAdded subscribers told, so handlers see a row already
			/// in the table.
			/// </summary>
			public override void AddAppLogFieldEntry(AppLogFieldEntry row)
			{
				base.AddAppLogFieldEntry(row);

				HasChanges = true;
				App.Controller.PersistRowAsNeeded(DataRowAction.Add, row);

				if (AppLogFieldEntryAdded != null)
				{
					AppLogFieldEntryAdded(this, new DataRowChangeEventArgs(row, DataRowAction.Add));
				}
			}

			/// <summary>
			/// Same gating as the entries table: with rowChangeHandled set nothing runs, and only
			/// Change actions are flagged and persisted.
			/// </summary>
			protected override void OnRowChanged(System.Data.DataRowChangeEventArgs e)
			{
				// OnColumnChanged dosen't raise when column
				// is set through index, as we do in Persistor's code.
				if(App.Controller.rowChangeHandled) return;
				base.OnRowChanged(e);

				if (e.Action == DataRowAction.Change)
				{
					HasChanges = true;
					App.Controller.PersistRowAsNeeded(e.Action, e.Row);}

			}

		        protected override void OnRowDeleted(System.Data.DataRowChangeEventArgs e)
			{
				
				// Not gated by rowChangeHandled; every deletion is flagged and persisted.
				base.OnRowDeleted(e);
				HasChanges = true;
				App.Controller.PersistRowAsNeeded(e.Action, e.Row);
			}
		}

		public class InheritedAppLogFieldEntry : AppLogFieldEntry
		{
			internal InheritedAppLogEntry appLogEntry;

			internal InheritedAppLogFieldEntry(DataRowBuilder builder) : base(builder)
			{
				// New rows (Id still NULLID) get the next log field id and the current local time
				// as created stamp.
				if (FE_Id == NULLID) 
				{
					FE_Id = App.Controller.ids.GetNewLogFieldId();
					FE_Created = DateTime.Now;
				}
			}
		}
		#endregion


		#region ShareChanges

		public class InheritedShareChangesDataTable : ShareChangesDataTable
		{
			private bool hasChanges = false;
			internal bool HasChanges
			{
				get	{ return hasChanges; }
				set 
				{
					hasChanges = value;
					if (hasChanges)
					{
						App.Controller.HasChanges = true;
					}
				}
			}

			internal InheritedShareChangesDataTable() : base()
			{
			}

			internal InheritedShareChangesDataTable(System.Data.DataTable table) : base(table)
			{
			}

 #region utils

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new InheritedShareChange(builder);
			}

			protected override Type GetRowType()
			{
				return typeof(InheritedShareChange);
			}

			public InheritedShareChange this[System.Int32 index]
			{
				get { return (InheritedShareChange)Rows[index]; }
			}

			public InheritedShareChange NewShareChange()
			{
				return (InheritedShareChange)NewRow();
			}
#endregion

			public event DataRowChangeEventHandler ShareChangeAdded;
			public override void AddShareChange(ShareChange row)
			{
				base.AddShareChange(row);

				HasChanges = true;
				App.Controller.PersistRowAsNeeded(DataRowAction.Add, row);
				
				if(ShareChangeAdded != null)
				{
					ShareChangeAdded(this, new DataRowChangeEventArgs(row, DataRowAction.Add));
				}
			}

            // Set Persistor dirty on Column Changed
            // Set flag for needed persistence on column change
			protected override void OnColumnChanged(System.Data.DataColumnChangeEventArgs e)
			{
                // columnChangeHandled returns before the base call, so ColumnChanged is not raised
                // either; otherwise the column and row go to MarkRowAsNeeded together with
                // Persistor.shareChangesColumns.
                if (App.Controller.columnChangeHandled == true) return;
                base.OnColumnChanged(e);

                App.Controller.MarkRowAsNeeded(e.Column, e.Row, Persistor.shareChangesColumns, true);
            }

			// When a row that already exists is changed, add it to the update list
			protected override void OnRowChanged(System.Data.DataRowChangeEventArgs e)
			{
				// OnColumnChanged dosen't raise when column
				// is set through index, as we do in Persistor's code.
				if(App.Controller.rowChangeHandled) return;
				base.OnRowChanged(e);

				if (e.Action == DataRowAction.Change)
				{
					HasChanges = true;
					App.Controller.PersistRowAsNeeded(e.Action, e.Row);}

			}

		        protected override void OnRowDeleted(System.Data.DataRowChangeEventArgs e)
			{
				
				base.OnRowDeleted(e);
				HasChanges = true;
				App.Controller.PersistRowAsNeeded(e.Action, e.Row);
			}
		}

		public class InheritedShareChange : ShareChange
		{
			internal InheritedShareChange (DataRowBuilder builder) : base(builder)
			{
				if (Id == NULLID) 
				{
					// Created and Modified are set from a single DateTime.Now read, so a new share
					// change starts with both stamps equal.
					Id = App.Controller.ids.GetNewShareChangeId();
					// assume this is an add change since it's new
					Acceptance = (int)Acceptances.NotSent;
					Created = Modified = DateTime.Now;
				}
			}

			/// <summary>
			/// Not stored on this row: the state lives in the Comms table keyed by this share
			/// change's Id, so reads give NotShared when no comm exists and writes create one with
			/// reason Added.
			/// </summary>
			internal SyncStates SyncState
			{
				get { return App.Controller.Comms.GetSyncState(this.Id); }
				set { App.Controller.Comms.SetSync(this.Id, value); }
			}
		}
		#endregion
		#region Syncs

		public class InheritedSyncsDataTable : SyncsDataTable
		{
			private bool hasChanges = false;
			internal bool HasChanges
			{
				get	{ return hasChanges; }
				set 
				{
					hasChanges = value;
					if (hasChanges)
					{
						App.Controller.HasChanges = true;
					}
				}
			}

			internal InheritedSyncsDataTable() : base()
			{
			}

			internal InheritedSyncsDataTable(System.Data.DataTable table) : base(table)
			{
			}

            #region utils
			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new InheritedSync(builder);
			}

			protected override Type GetRowType()
			{
				return typeof(InheritedSync);
			}

			public InheritedSync this[System.Int32 index]
			{
				get { return (InheritedSync)Rows[index]; }
			}

			public InheritedSync NewSync()
			{
				return (InheritedSync)NewRow();
			}
            #endregion

			public event DataRowChangeEventHandler SyncAdded;
			public override void AddSync(Sync row)
			{
				base.AddSync(row);

				HasChanges = true;
				// Before persisting, the sync's Id is registered in the Comms table as NeedsSync
				// with reason Added, creating a comm row if none exists for that id.
				App.Controller.Comms.SetSync((int)row["Id"], SyncStates.NeedsSync, SyncReasons.Added);
				App.Controller.PersistRowAsNeeded(DataRowAction.Add, row);

				if(SyncAdded != null)
				{
					SyncAdded(this, new DataRowChangeEventArgs(row, DataRowAction.Add));
				}
			}

            // Set Persistor dirty on Column Changed
			protected override void OnColumnChanged(System.Data.DataColumnChangeEventArgs e)
			{
                if (App.Controller.columnChangeHandled == true) return;
                base.OnColumnChanged(e);

                // Same column gating as share changes, but the row is checked against
                // Persistor.syncsColumns.
                App.Controller.MarkRowAsNeeded(e.Column, e.Row, Persistor.syncsColumns, true);
            }

			public InheritedSync[] FindByContactId(int contactId)
			{
				// The contact id is concatenated into the filter; the empty sort string leaves
				// ordering to Select's default.
				return Select("ContactId = " + contactId, "") as InheritedSync[];
			}

			// When a row that already exists is changed, add it to the update list
			protected override void OnRowChanged(System.Data.DataRowChangeEventArgs e)
			{
				// OnColumnChanged dosen't raise when column
				// is set through index, as we do in Persistor's code.
				if(App.Controller.rowChangeHandled) return;
				base.OnRowChanged(e);

				if (e.Action == DataRowAction.Change)
				{
					HasChanges = true;
					App.Controller.PersistRowAsNeeded(e.Action, e.Row);}

			}

		        protected override void OnRowDeleted(System.Data.DataRowChangeEventArgs e)
			{
				
				base.OnRowDeleted(e);
				HasChanges = true;
				App.Controller.PersistRowAsNeeded(e.Action, e.Row);
			}
		}

		public class InheritedSync : Sync
		{
			internal InheritedSync(DataRowBuilder builder) : base(builder)
			{
				if (Id == NULLID) 
				{
					// New syncs get the next sync id and equal Created and Modified stamps.
					Id = App.Controller.ids.GetNewSyncId();
					Created = Modified = DateTime.Now;
				}
			}
		}
		#endregion
		#region Filter Lists

		public class InheritedFilterListsDataTable : FilterListsDataTable
		{
			private bool hasChanges = false;
			internal bool HasChanges
			{
				get	{ return hasChanges; }
				set 
				{
					hasChanges = value;
					if (hasChanges)
					{
						App.Controller.HasChanges = true;
					}
				}
			}

			/// <summary>
			/// orderBefore, orderAfter and movedId are captured by OnColumnChanging when a live
			/// row's DisplayOrder is about to change and consumed by OnRowChanged to shift the
			/// other rows; -1 and an empty id mean no move is pending.
			/// </summary>
			private int orderBefore = -1;
			private int orderAfter = -1;
			private string movedId = "";
			/// <summary>
			/// True while this table renumbers rows itself, so those writes are not taken as moves;
			/// the property lets other code suspend the reordering in the same way.
			/// </summary>
			private bool reorderHandled = false;
			internal bool ReorderHandled
			{
				get { return reorderHandled; }
				set { reorderHandled = value; }
			}

			public event EventHandler FilterListsOrderChanged;

			internal InheritedFilterListsDataTable() : base()
			{
			}

			internal InheritedFilterListsDataTable(System.Data.DataTable table) : base(table)
			{
			}

			#region utils

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new InheritedFilterList(builder);
			}

			protected override Type GetRowType()
			{
				return typeof(InheritedFilterList);
			}

			public InheritedFilterList this[System.Int32 index]
			{
				get { return (InheritedFilterList)Rows[index]; }
			}

			public InheritedFilterList NewFilterList()
			{
				return (InheritedFilterList)NewRow();
			}

			public InheritedFilterList FindByName(string name)
			{
				// Scans rows in DisplayOrder order and returns the first exact name match, so with
				// duplicate names the lowest DisplayOrder wins; null when none matches.
				InheritedFilterList[] rows = this.Select("", "DisplayOrder") as InheritedFilterList[];
				foreach (InheritedFilterList row in rows)
				{
					if (row.Name == name) return row;
				}
				return null;
			}
            #endregion

			public event DataRowChangeEventHandler FilterListAdded;
			public override void AddFilterList(FilterList row)
			{
				// Display order not set
				if (!reorderHandled)
				{
					// Held for the whole renumbering so writes to other rows' DisplayOrder do not
					// start the move logic in OnColumnChanging and OnRowChanged; it is cleared
					// before the base add.
					reorderHandled = true;
					// A negative DisplayOrder (new rows start at -1) appends after the current
					// last list: with orders 0,1,2 the new list gets 3, and in an empty table 0.
					if (row.DisplayOrder < 0)
					{
						// Set display order.
						InheritedFilterList[] preRows = this.Select("", "DisplayOrder") as InheritedFilterList[];
						// Here I can't use Util.TestFirstLastRow because it will return -1 from index. even if there's a row already added.
						row.DisplayOrder = (preRows.Length ==0 ) ? 0:preRows[preRows.Length-1].DisplayOrder+1;
					}
					else
					{
						// An explicit order inserts at that place: every row at or above it moves
						// up one, so inserting at 1 into 0,1,2 turns the old rows into 0,2,3, each
						// shift followed by EndEdit.
						int displayOrder = row.DisplayOrder;
						// The display order >= this display order have to change.
						InheritedFilterList[] postRows = this.Select("DisplayOrder >= " + displayOrder, "DisplayOrder") as InheritedFilterList[];
						foreach (InheritedFilterList postRow in postRows)
						{
							postRow.DisplayOrder += 1;
							postRow.EndEdit();
						}
					}
					reorderHandled = false;
				}
				// The row joins the table only after the others are renumbered; it is then
				// persisted and both FilterListAdded and FilterListsOrderChanged are raised, the
				// latter on every add even when nothing was renumbered.
				base.AddFilterList(row);
				HasChanges = true;
				App.Controller.PersistRowAsNeeded(DataRowAction.Add, row);
				
				if(FilterListAdded != null)
				{
					FilterListAdded(this, new DataRowChangeEventArgs(row, DataRowAction.Add));
				}
				if(FilterListsOrderChanged != null)
				{
					FilterListsOrderChanged(this, new EventArgs());
				}
			}

			/// <summary>
			/// A method of moving given filter lists after the given filter lists.
			/// </summary>
			/// <param name="listsToMove"></param>
			/// <param name="listBefore"></param>
			public void MoveAfter(InheritedFilterList[] listsToMove, InheritedFilterList listBefore)
			{
				/*  Test the inputs */
				if ((listsToMove == null) || (listsToMove.Length == 0)) return;
				// Returns without change when the anchor is itself one of the lists to move; a
				// null anchor sends the lists to the top with orders 0,1,2 in array order.
				if (Util.ArrayFind(listsToMove, listBefore) != -1) return;

				// Offset of the current list within listsToMove, so the moved lists land on
				// consecutive orders in the array's order.
				int addedMove = 0;
				// Each DisplayOrder assignment passes through OnColumnChanging and OnRowChanged,
				// which renumber the other rows at once, so listBefore.DisplayOrder is read again
				// after every earlier move.
				foreach (InheritedFilterList list in listsToMove)
				{
					if (listBefore == null)
					{
						list.DisplayOrder = addedMove;
					}
					else
					{
						// Think a list like that.
						// 1, 2, 3(s), 4, 5(s), 6
						// You move 5, and set it after 2. so 3,4 will move after 2.
						//       5  3  4
						//
						// Now, you move 3 after 2, so 3, 4 will move after 1.
						//       3  4
						if (list.DisplayOrder < listBefore.DisplayOrder)
						{
							// A list above the anchor takes the anchor's current order, since
							// lifting it out shifts the anchor up by one: list at 1, anchor at 4,
							// the list is set to 4 and the anchor ends at 3.
							list.DisplayOrder = listBefore.DisplayOrder + addedMove;
						}
						else
						{
							// A list below the anchor goes just past it: with the anchor at 2, the
							// first list from 5 is set to 3 and the second to 4.
							list.DisplayOrder = listBefore.DisplayOrder + 1 + addedMove;
						}
					}
					addedMove++;
				}
			}

			protected override void OnColumnChanging(System.Data.DataColumnChangeEventArgs e)
			{
				// With columnChangingHandled set the method returns before the base call, so the
				// ColumnChanging event is not raised either.
				if(App.Controller.columnChangingHandled) return;
				// Records a move only for DisplayOrder on a row that Util.IsRowThere accepts and
				// only outside internal renumbering; the old order, proposed order and row Id are
				// kept for OnRowChanged.
				if (e.Column == this.DisplayOrderColumn && Util.IsRowThere(e.Row) && (!reorderHandled))
				{
					orderBefore = (int)e.Row[e.Column];
					orderAfter = (int)e.ProposedValue;
					movedId = e.Row["Id"].ToString();
				}
                base.OnColumnChanging(e);
			}

            // Set Persistor dirty on Column Changed

			protected override void OnColumnChanged(System.Data.DataColumnChangeEventArgs e)
			{
				if(App.Controller.columnChangeHandled) return;
				base.OnColumnChanged(e);
	
				App.Controller.MarkRowAsNeeded(e.Column, e.Row, Persistor.filterListsColumns, true);
			}

			// When a row that already exists is changed, add it to the update list
			protected override void OnRowChanged(System.Data.DataRowChangeEventArgs e)
			{
				// OnColumnChanged dosen't raise when column
				// is set through index, as we do in Persistor's code.
				if(App.Controller.rowChangeHandled) return;
				base.OnRowChanged(e);

				if (e.Action == DataRowAction.Change)
				{
					HasChanges = true;
					App.Controller.PersistRowAsNeeded(e.Action, e.Row);
				}

				// Runs only for the row whose DisplayOrder change was recorded and only outside
				// internal renumbering.
				if (e.Action == DataRowAction.Change && 
					movedId == e.Row["Id"].ToString() &&
					!reorderHandled)
				{
					reorderHandled = true;
					// Both flags stay set while the other rows are shifted, so their DisplayOrder
					// writes are neither recorded as moves nor raise ColumnChanging;
					// columnChangingHandled is controller-wide and affects every table until
					// cleared.
					App.Controller.columnChangingHandled = true;
					// The other rows come sorted by DisplayOrder without the moved row, so a row's
					// index equals its order as long as orders were contiguous before the move.
					InheritedFilterList[] otherRows = Select("Id <> '" + e.Row["Id"].ToString() + "'", 
						"DisplayOrder") as InheritedFilterList[];
                    // To a higher order, the rows at indexes orderBefore to orderAfter-1 step back
                    // one: orders 0 to 4 with row 1 moved to 3, the others at indexes 1 and 2
                    // (orders 2 and 3) become 1 and 2.
                    if (orderBefore < orderAfter)
                    {
                        // Here I use for loop rather than foreach, since I have to preserve the order.
                        for (int i = 0; i < otherRows.Length; i++)
                        {
                            if ((i >= orderBefore) && (i < orderAfter))
                            {
                                otherRows[i].DisplayOrder--;
                                otherRows[i].EndEdit();
                            }
                        }
                    }
                    else if (orderBefore > orderAfter)
                    {
                        // To a lower order, the rows at indexes orderAfter to orderBefore-1 step
                        // forward one: row 3 moved to 1, the others at indexes 1 and 2 (orders 1
                        // and 2) become 2 and 3.
                        for (int i = 0; i<otherRows.Length; i++)
                        {
                            if ((i < orderBefore) && (i >= orderAfter))
                            {
                                otherRows[i].DisplayOrder++;
                                otherRows[i].EndEdit();
                            }
                        }
                    }
					App.Controller.columnChangingHandled = false;
					movedId = "";
					// FilterListsOrderChanged is raised only when the order really differed; the
					// stored orders are reset afterwards, so they are still valid inside the
					// handlers.
					if ((FilterListsOrderChanged != null) && (orderBefore != orderAfter))
					{
						FilterListsOrderChanged(this, new EventArgs());
					}
					orderBefore = -1;
					orderAfter = -1;
					reorderHandled = false;
				}
			}

			protected override void OnRowDeleted(System.Data.DataRowChangeEventArgs e)
			{
				// Get the DisplayOrder before calling delete row.
				int originalOrder = (int)e.Row["DisplayOrder", DataRowVersion.Original];
				base.OnRowDeleted(e);
				HasChanges = true;
				App.Controller.PersistRowAsNeeded(e.Action, e.Row);

				// Handle display order
				if (!reorderHandled)
				{
					reorderHandled = true;
					// Rows above the deleted one close the gap: deleting order 1 from 0,1,2,3
					// turns 2,3 into 1,2; FilterListsOrderChanged is raised on every deletion
					// handled here.
					InheritedFilterList[] postRows = this.Select("DisplayOrder > " + originalOrder, "DisplayOrder") as InheritedFilterList[];
					foreach (InheritedFilterList postRow in postRows)
					{
						postRow.DisplayOrder -= 1;
						postRow.EndEdit();
					}
					if (FilterListsOrderChanged != null)
					{
						FilterListsOrderChanged(this, new EventArgs());
					}
					reorderHandled = false;
				}
			}
		}

		public class InheritedFilterList : FilterList
		{
			internal InheritedFilterList(DataRowBuilder builder) : base(builder)
			{
				// New lists default to the name "[New List]" and DisplayOrder -1, so AddFilterList
				// appends them; they are visible, with empty contents and description, and Code 0,
				// which makes IsPreInstalled false.
				if (Id == NULLID) 
				{
					Id = App.Controller.ids.GetNewFilterListId();
					Name = "[New List]";
					Created = Modified = DateTime.Now;
					DisplayOrder = -1;
					Contents = "";
					Visible = true;
					Description = "";
					Code = 0;
				}
			}

			public bool IsPreInstalled
			{
				get
				{
					return Code != 0;
				}
			}

			public ActivitiesFilterManager ActivitiesFilterManager
			{
				get
				{
					// Each read parses Contents into a new XmlHash and manager, so edits to the
					// returned object stay local until it is assigned back, which serialises it
					// into Contents.
					XmlHash filterHash = new XmlHash();
					filterHash.LoadFromXmlText(Contents);
					return new ActivitiesFilterManager(filterHash);
				}
				set
				{
					XmlHash hash = value.GetAsXMLHash();
					Contents = hash.ToXmlText();
				}
			}

			public void SetProject(InheritedActivityBase activityBase)
			{
				// Follows that read, modify, assign pattern; an activity base that Util.IsRowThere
				// rejects, such as a missing row, stores -1 as the project.
				ActivitiesFilterManager aFM = ActivitiesFilterManager;
				if (Util.IsRowThere(activityBase))
				{
					aFM.SetProject(activityBase.Id);
				}
				else
				{
					aFM.SetProject(-1);
				}
				ActivitiesFilterManager = aFM;
			}
		}

		#endregion
		#region Ads

		public class InheritedAdsDataTable : AdsDataTable
		{
			private bool hasChanges = false;
			internal bool HasChanges
			{
				get	{ return hasChanges; }
				set 
				{
					hasChanges = value;
					if (hasChanges)
					{
						App.Controller.HasChanges = true;
					}
				}
			}

			internal InheritedAdsDataTable() : base()
			{
			}

			internal InheritedAdsDataTable(System.Data.DataTable table) : base(table)
			{
			}

			#region utils

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new InheritedAd(builder);
			}

			protected override Type GetRowType()
			{
				return typeof(InheritedAd);
			}

			public InheritedAd this[System.Int32 index]
			{
				get { return (InheritedAd)Rows[index]; }
			}

			public InheritedAd NewAd()
			{
				return (InheritedAd)NewRow();
			}
#endregion

			public event DataRowChangeEventHandler AdAdded;
			public override void AddAd(Ad row)
			{
				base.AddAd(row);

				HasChanges = true;
				App.Controller.PersistRowAsNeeded(DataRowAction.Add, row);
				
				if(AdAdded != null)
				{
					AdAdded(this, new DataRowChangeEventArgs(row, DataRowAction.Add));
				}
			}

			/// <summary>
			/// Set by OnColumnChanging and consumed by the next OnRowChanged, so only the last
			/// column changed before that row event decides.
			/// </summary>
			private bool dontPersist = false;
			protected override void OnColumnChanging(System.Data.DataColumnChangeEventArgs e)
			{
				base.OnColumnChanging(e);
				// Since the Impr_x and SOS_x columns will be changing
				// often, they are not persisted on each change.
				// This case is more related to Ads structure and its intent
				// than the general sync, so is put here.
				if (e.Column.ColumnName.StartsWith("Impr_") ||
					e.Column.ColumnName.StartsWith("SOS_"))
				{
					dontPersist = true;
					return;
				}
				dontPersist = false;
			}


		        protected override void OnColumnChanged(System.Data.DataColumnChangeEventArgs e)
			{
				// Unlike the other tables here, column changes are not passed to MarkRowAsNeeded;
				// persistence happens only in OnRowChanged.
				if(App.Controller.columnChangeHandled) return;
				base.OnColumnChanged(e);
			}

			// When a row that already exists is changed, add it to the update list
			protected override void OnRowChanged(System.Data.DataRowChangeEventArgs e)
			{
				// OnColumnChanged dosen't raise when column
				// is set through index, as we do in Persistor's code.
				if(App.Controller.rowChangeHandled) return;

				// The base event is raised only for Change actions, so RowChanged subscribers
				// never hear of other actions, yet PersistRowAsNeeded still gets those unless the
				// counter flag is set.
				if (e.Action == DataRowAction.Change)
				{
					base.OnRowChanged(e);
					HasChanges = true;
				}

				// Skips persistence for this one change after the table was already flagged;
				// clearing the flag lets the next change persist normally.
				if (this.dontPersist)
				{
					dontPersist = false;
					return;
				}
				App.Controller.PersistRowAsNeeded(e.Action, e.Row);
			}

			protected override void OnRowDeleted(System.Data.DataRowChangeEventArgs e)
			{
				
				base.OnRowDeleted(e);
				HasChanges = true;
				App.Controller.PersistRowAsNeeded(e.Action, e.Row);
			}
		}

		public class InheritedAd : Ad
		{
			internal InheritedAd(DataRowBuilder builder) : base (builder)
			{
				if (Id == NULLID) 
				{
					// New ads start with empty text fields, zeroed counters, not expired, created
					// now and expiring at Date.Tomorrow.
					Id = App.Controller.ids.GetNewAdsId();
					Provider = "";
					ContentsHash = "";
					Title = "";
					Body = "";
					ServerLink = "";
					RedirectTo = "";
					Created = DateTime.Now;
					ExpirationDate = Date.Tomorrow;
					Impr_1_9 = 0;
					SOS_1_9 = 0;
					Impr_10_29 = 0;
					SOS_10_29 = 0;
					Impr_30_300 = 0;
					SOS_30_300 = 0;
					Clicks = 0;
					ClickTimes = "";
					Bookmarks = 0;
					BookmarkTimes = "";
					Expired = false;
				}
			}
		}

		#endregion

		#region Comms

		public partial class InheritedCommsDataTable : CommsDataTable
		{
			private bool hasChanges = false;
			internal bool HasChanges
			{
				get	{ return hasChanges; }
				set 
				{
					hasChanges = value;
					if (hasChanges)
					{
						App.Controller.HasChanges = true;
					}
				}
			}

			internal InheritedCommsDataTable() : base()
			{
			}

			internal InheritedCommsDataTable(System.Data.DataTable table) : base(table)
			{
			}

			#region utils

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new InheritedComm(builder);
			}

			protected override Type GetRowType()
			{
				return typeof(InheritedComm);
			}

			public InheritedComm this[System.Int32 index]
			{
				get { return (InheritedComm)Rows[index]; }
			}

			public InheritedComm NewComm()
			{
				return (InheritedComm)NewRow();
			}
			#endregion

			public event DataRowChangeEventHandler CommAdded;
			public override void AddComm(Comm row)
			{
				base.AddComm(row);

				HasChanges = true;
				App.Controller.PersistRowAsNeeded(DataRowAction.Add, row);
				
				if(CommAdded != null)
				{
					CommAdded(this, new DataRowChangeEventArgs(row, DataRowAction.Add));
				}
			}

			internal SyncStates GetSyncState(int objectId)
			{
				// The first comm for the object decides, and no comm or a null SyncState gives
				// NotShared. The stored integer is a position in Enum.GetValues, which lists
				// members sorted by value, so a stored 2 yields the third member, and a value past
				// the last member throws IndexOutOfRangeException.
				InheritedComm[] rows = App.Controller.Comms.Select("LocalId = " + objectId) as InheritedComm[];
				if (rows.Length == 0) return SyncStates.NotShared;
				if (rows[0].IsSyncStateNull()) return SyncStates.NotShared;
				return (SyncStates)Enum.GetValues(typeof(SyncStates)).GetValue(rows[0].SyncState);
			}

			/// <summary>
			/// simple proxy for common common call
			/// </summary>
			internal void NeedsSync(int objectId)
			{
				// Each shorter overload ends in the four-argument SetSync with reason Added and
				// createNew true unless given otherwise.
				SetSync(objectId, SyncStates.NeedsSync, SyncReasons.Added);
			}

			/// <summary>
			/// simple proxy for common comm call. defaults to create new comm
			/// </summary>
			internal void SetSync(int objectId, SyncStates syncState)
			{
				SetSync(objectId, syncState, SyncReasons.Added);
			}

			/// <summary>
			/// simple proxy for common comm call. defaults to create new comm
			/// </summary>
			internal void SetSync(int objectId, SyncStates syncState, SyncReasons syncReason)
			{
				SetSync(objectId, syncState, syncReason, true);
			}

			/// <summary>
			/// set the Comm sync status for the given objectId by creating a new one or updating an existing one
			/// </summary>
			/// <param name="objectId"></param>
			/// <param name="syncState"></param>
			/// <param name="syncReason"></param>
			/// <param name="createNew"></param>
			internal void SetSync(int objectId, SyncStates syncState, SyncReasons syncReason, bool createNew)
			{
				// Only the first comm with this LocalId is updated. When none exists and createNew
				// is true, a comm with a fresh public id from MakeGuid is added through AddComm,
				// which persists it and raises CommAdded; with createNew false nothing changes.
				InheritedComm[] rows = App.Controller.Comms.Select("LocalId = " + objectId) as InheritedComm[];
				if (rows.Length == 0)
				{
					if (createNew)
					{
						InheritedComm comm = App.Controller.Comms.NewComm();
						comm.PublicId = MakeGuid();
						comm.LocalId = objectId;
						comm.SyncState = (int)syncState;
						comm.SyncReason = (int)syncReason;
						App.Controller.Comms.AddComm(comm);
					}
				}
				else
				{
					rows[0].SyncState = (int)syncState;
					rows[0].SyncReason = (int)syncReason;
				}
			}

			internal SyncReasons SyncReason(int objectId)
			{
				// No comm gives None; otherwise SyncReason uses the same positional enum mapping
				// as GetSyncState.
				InheritedComm[] rows = App.Controller.Comms.Select("LocalId = " + objectId) as InheritedComm[];
				if (rows.Length == 0)
				{
					return SyncReasons.None;
				}
				else
				{
					return (SyncReasons)Enum.GetValues(typeof(SyncReasons)).GetValue(rows[0].SyncReason);
				}
			}

			/// <summary>
			/// Look up the comm by public id, falling back to the mapped new public id
			/// </summary>
			/// <param name="guid"></param>
			/// <returns></returns>
			public override Comm FindByPublicId(string guid)
			{
				// An unknown guid is translated through PublicIdMappings; if no mapping exists or
				// the mapped id is also unknown, the result is null.
				Comm comm = base.FindByPublicId(guid);
				if (comm != null)
				{
					// found
					return comm;
				}
				else
				{
					// not found
					string newPublicId = App.Controller.PublicIdMappings.GetNewPublicId(guid);
					if (newPublicId != null)
					{
						return base.FindByPublicId(newPublicId);
					}
				}
				return null;
			}

            //Prepare in case sync gets confused and creates duplicates
			internal InheritedComm FindByLocalId(int localId)
            {
				// Zero matches give null and exactly one is returned; more than one comm for the
				// same local id throws rather than picking one.
				InheritedComm[] whereNote = Select(String.Format("{0} = {1}", LocalIdColumn.ColumnName, localId)) as InheritedComm[];

				if (whereNote.Length == 1)
				{
					return whereNote[0];
				}
				else if (whereNote.Length == 0)
				{
					return null;
				}
				else
				{
					throw new Exception("Found more than one LocalId in the Comms table for LocalId = " + localId);
				}
            }

		}

		#endregion

		#endregion
	}
}
