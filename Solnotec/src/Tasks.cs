/*
 * Keeps a typed table of task rows in step with a MAPI tasks folder reached through a
 * MapiNavigator. BeginFill runs FillImpl on a delegate's thread-pool thread. FillImpl clears the
 * rows and reads the folder's contents table four rows at a time, turning each usable row into a
 * Task through Populate. It then compares the folder's row count with the table's to set State to
 * Filled or Failed, and raises TableFilled. After a fill, change notifications from the navigator
 * are moved onto the main form's thread and applied as adds, updates and deletes, found by
 * instance key. mapiNotification is true while either path is writing rows.
 */
using System;
using System.Data;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Diagnostics;
using System.Windows.Forms;
using MAPI33;
using MAPI33.Helpers;

namespace Solnotec {
	internal class Tasks : SyncSchemaTDS.TasksDataTable {
		/// <summary>
		/// Lock for state, clearing the rows and adding rows during a fill; the State property and
		/// Dispose take it too.
		/// </summary>
		object sync = new object();
		/// <summary>
		/// Created with the static named-property list so the navigator can resolve those
		/// properties; Init subscribes to its NamedPropsChanged event.
		/// </summary>
		private		MapiNavigator	mapiNav = new MapiNavigator( "Tasks", SpecialFolder.Tasks, namedIds );
		/// <summary>
		/// Set while FillImpl or the notification handler is writing rows and cleared afterwards,
		/// so readers of MapiNotification can tell changes driven by MAPI from other edits.
		/// </summary>
		protected	bool			mapiNotification = false;
		/// <summary>
		/// Only assigned by FillImpl when the store returns a 32-bit value; until then it keeps its
		/// default.
		/// </summary>
		private		WellKnownValues.PR_STORE_SUPPORT_MASK	supportMask;
		protected	SyncTableState	state = SyncTableState.None;
		private		bool			disposed = false;

		private static readonly	MAPINAMEID[]	namedIds = {
			new MAPINAMEIDInt	( MapiSession.PropSet_OlTasks		, 0x8105, TagTypes.PT_SYSTIME ),
			new MAPINAMEIDInt	( MapiSession.PropSet_OlTasks		, 0x8104, TagTypes.PT_SYSTIME ),
			new MAPINAMEIDInt	( MapiSession.PropSet_OlTasks		, 0x8101, TagTypes.PT_LONG ),
			new MAPINAMEIDInt	( MapiSession.PropSet_OlTasks		, 0x811C, TagTypes.PT_BOOLEAN ),
			new MAPINAMEIDString( MapiSession.PropSet_OLPublicStrings, "Keywords", TagTypes.PT_MV_UNICODE ),
			new MAPINAMEIDInt	( MapiSession.PropSet_OLCommon		, 0x8552, TagTypes.PT_LONG ),
			new MAPINAMEIDInt	( MapiSession.PropSet_OLCommon		, 0x8554, TagTypes.PT_UNICODE ),
			new MAPINAMEIDInt	( MapiSession.PropSet_OlTasks		, 0x8102, TagTypes.PT_DOUBLE ),
			new MAPINAMEIDInt	( MapiSession.PropSet_Accomplice	, 1, TagTypes.PT_LONG )
		};

		public Tasks() {
			Init();
		}

		internal Tasks( DataTable table ) : base( table ) {
			Init();
		}

		/// <summary>
		/// Shared by both constructors: marks the table Empty and hooks the navigator so that a
		/// change to the named-property tags extends the columns Task reads.
		/// </summary>
		private void Init() {
			this.state = SyncTableState.Empty;
			this.mapiNav.NamedPropsChanged	+= new EventHandler(mapiNav_NamedPropsChanged);
		}


		#region IDisposable Members

		/// <summary>
		/// The disposed flag, checked under the lock, turns a second call into a no-op. An
		/// exception from the navigator is swallowed so that base.Dispose still runs.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			lock( this.sync ) {
				if ( this.disposed ) return;

				if ( disposing ) {
					// Release all references to managed objects owned
					// by this object.  Free resources by calling their
					// respective .Dispose methods.
					try {
						this.mapiNav.Dispose();
					}
					catch {
						// even if some of the objects wasn't constructed properly or
						// was not initialized.  We still need to dispose other objects.
					}
					
				}

				this.disposed = true;

				// call the cleanup routine of the base class
				// and pass along our disposed value.
				base.Dispose( disposing );
			}
		}

		#endregion IDisposable Members

		/// <summary>
		/// Rows are cleared only after the navigator is disconnected. BeginFill registers the
		/// navigator again if it is no longer registered, so the table can be refilled later.
		/// </summary>
		internal void Disconnect() {
			Settings.Unregister( this.mapiNav );
			this.mapiNav.Disconnect();
			lock( this.sync ) {
				base.Rows.Clear();
			}
		}

		internal SyncTableState State {
			get {
				lock( this.sync ) {
					return this.state;
				}
			}
			set {
				lock( this.sync ) {
					this.state = value;
				}

			}
		}

		internal bool MapiNotification {
			get {
				return this.mapiNotification;
			}
		}

		internal Folders Folders {
			get {
				return App.SyncController.Folders;
			}
		}

		internal MapiSession Session {
			get {
				return ( MapiSession )App.SyncController.Session;
			}
		}

		internal MAPI33.IMAPISession IMapiSession {
			get {
				return this.Session.IMapiSession;
			}
		}

		internal MAPI33.WellKnownValues.PR_STORE_SUPPORT_MASK StoreSupportMask {
			get {
				return supportMask;
			}
		}

		internal string FolderName {
			get {
				return this.mapiNav.FolderName;
			}
		}

		internal Folder Folder {
			get {
				return this.mapiNav.Folder;
			}
		}

		internal MAPI33.IMsgStore MapiStore {
			get {
				return this.mapiNav.MapiStore;
			}
		}


		internal MAPI33.IMAPIFolder MapiFolder {
			get {
				return this.mapiNav.MapiFolder;
			}
		}




		/// <summary>
		/// Makes every row the table creates a Task, which NewTask and the indexer cast to.
		/// </summary>
		protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
			return new Task( builder );
		}



		public Task NewTask() {
			return ( Task )base.NewRow();
		}



		internal event AddingTaskEventHandler	TaskAdding;

		internal event DataRowChangeEventHandler TaskAdded;

		/// <summary>
		/// Every add from a fill or from a notification passes through here. A TaskAdding handler
		/// that sets Cancel keeps the row out of the table and stops TaskAdded from being raised.
		/// </summary>
		public override void AddTask(SyncSchemaTDS.Task row) {
			if ( this.TaskAdding != null ) {
				AddingTaskEventArgs e = new AddingTaskEventArgs( ( Task )row );
				this.TaskAdding( this, e );
				if ( e.Cancel ) return;
			}
			base.AddTask (row);
			if ( this.TaskAdded != null )
				this.TaskAdded( this, new DataRowChangeEventArgs( row, DataRowAction.Add ) );
		}

		/// <summary>
		/// Select builds its result array with this type, which is what lets FindByInstanceKey and
		/// FindByEntryId cast its result to Task[].
		/// </summary>
		protected override System.Type GetRowType() {
			return typeof( Task );
		}

		new internal Task this[ int index ] {
			get {
				return ( Task )base.Rows[ index ];
			}
		}

		/// <summary>
		/// Rows.Find looks up the table's primary key and gives null when no row matches.
		/// </summary>
		internal Task FindById ( string taskId ) {
			return ( Task )base.Rows.Find( taskId );
		}

		/// <summary>
		/// The stored hash column narrows the search first. The byte-by-byte compare then rules out
		/// rows whose keys only share a hash, and rows already marked deleted are skipped.
		/// </summary>
		internal Task FindByInstanceKey( byte[] instanceKey ) {
			Task[] found = ( Task[] )this.Select( 
				String.Format( "HashInstanceKey={0}", ByteArrayExt.GetHashCode( instanceKey ) ) );
			if ( found.Length == 0 ) return null;
			for ( int i = 0; i < found.Length; i++ )
				if ( found[ i ].RowState != DataRowState.Deleted &&
					ByteArrayExt.Equal( ( byte[] )found[ i ].InstanceKey, instanceKey ) )
					return found[ i ];
			return null;
		}

		internal Task FindByEntryId( byte[] eid ) {
			Task[] found = ( Task[] )this.Select( 
				String.Format( "HashEntryId={0}", ByteArrayExt.GetHashCode( eid ) ) );
			if ( found.Length == 0 ) return null; 
			for ( int i = 0; i < found.Length; i++ )
				if ( found[ i ].RowState != DataRowState.Deleted &&
					ByteArrayExt.Equal( ( byte[] )found[ i ].EntryId, eid ) )
					return found[ i ];
			return null;
		}

		public event TableFilledEventHandler TableFilled;

		/// <summary>
		/// Synchronous form: starts a fill and blocks until FillImpl has finished.
		/// </summary>
		internal virtual void Fill() {
			this.EndFill( this.BeginFill( null, null ) );
		}

		private MethodInvoker fillDlgt = null;

		/// <summary>
		/// Only one fill can be pending. fillDlgt stays set until EndFill, so a caller that never
		/// calls EndFill blocks every later BeginFill.
		/// </summary>
		internal virtual System.IAsyncResult BeginFill( System.AsyncCallback callBack, object callerState ) {
			if ( this.fillDlgt != null )
				throw new InvalidOperationException( "There is a Fill operation already enqueued." );
			if ( !Settings.IsRegistered( this.mapiNav ) )
				Settings.Register( this.mapiNav );
			// State reads Filling from this point until FillImpl sets its final value.
			this.State = SyncTableState.Filling;
			this.fillDlgt = new MethodInvoker( FillImpl );
			return this.fillDlgt.BeginInvoke( callBack, callerState );
		}

		internal virtual void EndFill( IAsyncResult ar ) {
			try {
				this.fillDlgt.EndInvoke( ar );
			}
			finally {
				// Cleared in finally so a new fill can start even when EndInvoke rethrows.
				this.fillDlgt = null;
			}
		}


		protected virtual void OnFilled() {
			if ( this.TableFilled != null )
				this.TableFilled( this, new TableFilledEventArgs( this.State ) );
		}


		protected void FillImpl() {
			try {
				lock( this ) {
					// The handler is detached while the table is rebuilt, so change notifications
					// cannot interleave with the reload. It is attached again only at the end of a
					// fill that completes.
					this.mapiNav.SyncObjectsChanged -= 
						new SyncObjectsChangedEventHandler( mapiNav_SyncObjectsChanged );
					this.mapiNotification = true;
					base.Rows.Clear();
				}
				MapiTypes.Value[,]	rows;
				MapiTypes.Value[]	row = null;
				bool	err = false;
				int	i;

				// Returning here, or inside the loop, skips both the final state update and
				// TableFilled.
				if ( App.StopThreads.WaitOne( 0, false ) ) return;

				Trace.WriteLineIf( App.MapiTrace.TraceInfo, "Series of MAPI calls:\n\tmapiNav.Table.QueryRows(4, 0, out rows)", "MAPI TRACE" );
				// Keeps asking for the next batch until QueryRows returns no rows.
				do {
					rows = null;
					Trace.WriteLineIf( App.MapiTrace.TraceVerbose, "calling: mapiNav.Table.QueryRows(4, 0, out rows)", "MAPI TRACE" );
					if ( MapiException.Call( 
						this.mapiNav.Table.QueryRows(4, 0, ref rows),
						this.mapiNav.Table ) ) {
						if ( rows != null && rows.Length > 0 ) {
							// rows is two-dimensional, so Length counts cells; for example, 4 rows
							// of 10 columns give 40 cells, and 40 / 10 = 4 rows.
							for ( i = 0; i < rows.Length / Task.GetContentsTableTags.Length; i++ ) {
								try {
									if ( App.StopThreads.WaitOne( 0, false ) ) return;
									// Rows whose first column is not binary are skipped without
									// counting as an error.
									if ( rows[ i, 0 ] is MapiTypes.MapiBinary ) {
										// A single buffer is reused and overwritten for every row.
										if ( row == null ) row = new MapiTypes.Value[ Task.GetContentsTableTags.Length ];
										for ( int j = 0; j < Task.GetContentsTableTags.Length; j++ )
											row[ j ] = rows[ i, j ];
										Task task = this.NewTask();
										// protect from changes to
										// this.mapiNav in the middle
										// of the process
										if ( task.Populate( row ) ) {
											lock( this.sync ) {
												this.AddTask( task );
												// Marks the freshly loaded row Unchanged, so the
												// fill itself does not leave pending Added rows.
												task.AcceptChanges();
											}
										}
									}
								}
								catch ( Exception ex ) {
									// A failing row is logged and the loop moves on, but err
									// forces Failed and skips the row-count check.
									err = true;
									Trace.WriteLineIf( App.TraceSwitch.TraceError, 
										"Error reading task data from MAPI: " + ex.Message + "\n" + ex.StackTrace, 
										"EXCEPTION" );
								}
							}
						}
					}
				} while ( rows != null && rows.Length > 0 );

				MapiTypes.Value	val = null;
				Trace.WriteLineIf( App.MapiTrace.TraceInfo, "calling: Property.Get( mapiNav.MapiStore, Tags.PR_STORE_SUPPORT_MASK, out val )", "MAPI TRACE" );
				Error	mapiRes = Property.Get( this.mapiNav.MapiStore, Tags.PR_STORE_SUPPORT_MASK, ref val );
				Trace.WriteLineIf( App.MapiTrace.TraceInfo, "returned: " + mapiRes, "MAPI TRACE" );
				lock( this.sync ) {
					if ( !MapiException.Failed( mapiRes ) && val is MapiTypes.MapiInt32 ) {
						this.supportMask = ( WellKnownValues.PR_STORE_SUPPORT_MASK )( ( MapiTypes.MapiInt32 )val ).Value;
					}
					int l = 0;
					if ( !err ) mapiRes = this.mapiNav.Table.GetRowCount( ref l );

					// Filled requires no row errors, a successful GetRowCount and matching counts.
					// For example, if the folder reports 12 rows but two were skipped, rejected by
					// Populate or cancelled through TaskAdding, the table holds 10 and the state
					// becomes Failed.
					this.state = ( !err && MapiException.Succeeded( mapiRes ) && l == base.Rows.Count ) ? SyncTableState.Filled : SyncTableState.Failed;

					this.mapiNotification = false;
					this.mapiNav.SyncObjectsChanged += new SyncObjectsChangedEventHandler( mapiNav_SyncObjectsChanged );
				}
			}
			catch ( Exception ex ) {
				// Any other exception marks the fill Failed; OnFilled below is still raised.
				Trace.WriteLineIf( App.TraceSwitch.TraceError,
								   Util.GetAllExceptionMessages( ex ),
								   "TRACE" );
				lock( this.sync ) {
					this.mapiNotification = false;
					this.state = SyncTableState.Failed;
				}
			}
			// Raised on the fill's worker thread, not on the UI thread.
			this.OnFilled();
		}

		// Handle MAPI notifications
		private void mapiNav_SyncObjectsChanged( object sender, SyncObjectChangeEventArgs eventArgs ) {
			// Posts itself to the main form's thread with BeginInvoke, so every row edit made from
			// a notification runs there.
			if ( App.MainForm.InvokeRequired ) {
				App.MainForm.BeginInvoke( new SyncObjectsChangedEventHandler( this.mapiNav_SyncObjectsChanged ),
					new object[ 2 ] { sender, eventArgs } );
				return;
			}
			this.mapiNotification = true;
			foreach ( SyncObjectChangeDesc change in eventArgs ) {
				try {
					switch ( change.SyncObjectChangeType ) {
						// At reception of a new message, before it's
						// assigned to a store and folder, the
						// Exchange store generates a MDB_ONHAND
						// notification, sending a update of the
						// folder contents, with a message state of
						// MaOnhand. Outlook will ignore it and
						// generate a Add notification when
						// it's done with the new message.

						// When moving an item to a different folder,
						// the Exchange store generates a MDB_ONHAND
						// notification, sending a deletion from the
						// original folder, with a message state of
						// MaOnhand. Outlook will ignore it and
						// generage a Move notification when it's
						// done with the item.

						// So, we're accepting only the final
						// Add/Change/Delete notification sent by
						// Outlook.
					case SyncObjectChangeType.Added:
						MapiTypes.Value[] props = (MapiTypes.Value[])change.EmailData;
						if ( props[ 0 ] is MapiTypes.MapiBinary ) {
							Task t = this.NewTask();
							if ( t.Populate( props ) ) this.AddTask( t );
						}
						break;
					case SyncObjectChangeType.Changed:
						props = (MapiTypes.Value[])change.EmailData;
						if ( props[ 0 ] is MapiTypes.MapiBinary ) {
							// find it. not necessarily in a deleted state.
							Task task = this.FindByInstanceKey( change.InstanceKey );
							if ( task != null )
								task.Populate( ( MapiTypes.Value[] )change.EmailData );
							else {
							// populate the misssing message.
                                task = this.NewTask();
								if ( task.Populate( ( MapiTypes.Value[] )change.EmailData ) )
									this.AddTask( task );
							}
						}
						break;
					case SyncObjectChangeType.Deleted:
						Task t2 = this.FindByInstanceKey( change.InstanceKey );
						// Delete only marks the row; the AcceptChanges call after the loop removes
						// it from the table.
						if ( t2 != null ) t2.Delete();
						break;
					}
				}
				catch ( Exception ex ) {
					// A failing change is logged and the remaining changes in the batch are still
					// applied.
					Trace.WriteLineIf( App.TraceSwitch.TraceError, ex.Message + "\n" + ex.StackTrace, "TRACE" );
				}
			}
			// Commits every pending change in the whole table, not only those made by this batch.
			AcceptChanges();
			this.mapiNotification = false;
		}

		private void mapiNav_NamedPropsChanged(object sender, EventArgs e) {
			if ( mapiNav.NamedPropsTags != null ) {
				// The cloned tags are appended to Task's column list, and the navigator is then
				// told to request that combined list, so the columns Populate reads stay in step.
				Task.AddContentsTableTags( ( MAPI33.Tags[] )this.mapiNav.NamedPropsTags.Clone() );
				this.mapiNav.TocTags = Task.GetContentsTableTags;
			}
		}

		/// <summary>
		/// Subscribers are attached directly to the navigator's event.
		/// </summary>
		internal event EventHandler	ResetStoreReference {
			add { mapiNav.ResetStoreReference += value; }
			remove { mapiNav.ResetStoreReference -= value; }
		}

	}

	/// <summary>
	/// Carries eight counts of created, updated, deleted and skipped activities and tasks; they are
	/// set once in the constructor and are read-only.
	/// </summary>
	public class TasksSynchronizedEventArgs : EventArgs {
		int	activitiesCreated;
		int	activitiesUpdated;
		int	activitiesDeleted;
		int	activitiesSkipped;
		int tasksCreated;
		int tasksUpdated;
		int tasksDeleted;
		int tasksSkipped;
		
		public TasksSynchronizedEventArgs( 
			int activitiesCreated, int activitiesUpdated, int activitiesDeleted, int activitiesSkipped,
			int tasksCreated, int tasksUpdated, int tasksDeleted, int tasksSkipped ) {
			this.activitiesCreated = activitiesCreated;
			this.activitiesUpdated = activitiesUpdated;
			this.activitiesDeleted = activitiesDeleted;
			this.activitiesSkipped = activitiesSkipped;

			this.tasksCreated = tasksCreated;
			this.tasksUpdated = tasksUpdated;
			this.tasksDeleted = tasksDeleted;
			this.tasksSkipped = tasksSkipped;
		}

		public int ActivitiesCreated {
			get {
				return this.activitiesCreated;
			}
		}

		public int ActivitiesUpdated {
			get {
				return this.activitiesUpdated;
			}
		}

		public int ActivitiesDeleted {
			get {
				return this.activitiesDeleted;
			}
		}

		public int ActivitiesSkipped {
			get {
				return this.activitiesSkipped;
			}
		}

		public int TasksCreated {
			get {
				return this.tasksCreated;
			}
		}

		public int TasksUpdated {
			get {
				return this.tasksUpdated;
			}
		}

		public int TasksDeleted {
			get {
				return this.tasksDeleted;
			}
		}

		public int TasksSkipped {
			get {
				return this.tasksSkipped;
			}
		}

	}
}
