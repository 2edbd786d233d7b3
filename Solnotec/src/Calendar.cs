/*
 * Keeps an in-memory table of calendar events that mirrors a MAPI calendar folder, which it
 * reaches through a MapiNavigator built with a fixed list of named properties. Fill runs FillImpl
 * on another thread through BeginFill and EndFill. FillImpl clears the rows, reads the contents
 * table one row at a time, and builds a CalendarEvent from each row whose first column is binary.
 * After a fill completes, the table subscribes to the navigator's change notifications and applies
 * adds, changes and deletes on the main form's thread. The sync lock guards the state, the
 * notification flag and the fill's row updates, and state moves from Empty to Filling and then to
 * Filled or Failed.
 */
using System;
using System.Data;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using MAPI33;

namespace Solnotec
{
	internal class Calendar : SyncSchemaTDS.CalendarEventsDataTable
	{
		/// <summary>
		/// Each entry pairs a property set with a numeric ID or a string name and a value type. The
		/// navigator receives this array, and the tags it reports in NamedPropsTags are merged into
		/// the event columns in mapiNav_NamedPropsChanged.
		/// </summary>
		private static readonly MAPI33.MAPINAMEID[] namedIds =
			new MAPI33.MAPINAMEID[] {
										new MAPINAMEIDInt(MapiSession.PropSet_OlAppointments, 33301, TagTypes.PT_BOOLEAN),
										new MAPINAMEIDInt(MapiSession.PropSet_OlAppointments, 33288, TagTypes.PT_UNICODE),
										new MAPINAMEIDInt(MapiSession.PropSet_OLCommon, 34051, TagTypes.PT_BOOLEAN), // Reminder
										new MAPINAMEIDInt(MapiSession.PropSet_OLCommon, 34049, TagTypes.PT_LONG), // ReminderMinutesBeforeStart
										new MAPINAMEIDInt(MapiSession.PropSet_OlAppointments, 33315, TagTypes.PT_BOOLEAN),
										new MAPINAMEIDInt(MapiSession.PropSet_OlAppointments, 33302, TagTypes.PT_BINARY),
										new MAPINAMEIDInt(MapiSession.PropSet_OlAppointments, 33329, TagTypes.PT_LONG),
										new MAPINAMEIDInt(MapiSession.PropSet_OlAppointments, 33334, TagTypes.PT_SYSTIME),
										new MAPINAMEIDInt(MapiSession.PropSet_OlAppointments, 33285, TagTypes.PT_LONG),
										new MAPINAMEIDInt(MapiSession.PropSet_OLCommon, 34054, TagTypes.PT_BOOLEAN),
										new MAPINAMEIDString(MapiSession.PropSet_OLPublicStrings, @"Keywords", TagTypes.PT_MV_UNICODE), // Keywords
										new MAPINAMEIDInt(MapiSession.PropSet_OlAppointments, 33293, TagTypes.PT_SYSTIME),
										new MAPINAMEIDInt(MapiSession.PropSet_OlAppointments, 33294, TagTypes.PT_SYSTIME),
										new MAPINAMEIDInt(MapiSession.PropSet_OlAppointments, 33300, TagTypes.PT_LONG),
										new MAPINAMEIDInt(MapiSession.PropSet_OLCommon, 34130, TagTypes.PT_LONG),
										new MAPINAMEIDInt(MapiSession.PropSet_OLCommon, 34132, TagTypes.PT_UNICODE),
										new MAPINAMEIDInt(MapiSession.PropSet_OlAppointments, 33331, TagTypes.PT_BINARY),
										new MAPINAMEIDInt(MapiSession.PropSet_OLCommon, 34144, TagTypes.PT_SYSTIME),
										new MAPINAMEIDInt(MapiSession.PropSet_Accomplice, 1, TagTypes.PT_LONG),
										new MAPINAMEIDInt(MapiSession.PropSet_OLCommon, 34070, TagTypes.PT_SYSTIME),
										new MAPINAMEIDInt(MapiSession.PropSet_OLCommon, 34071, TagTypes.PT_SYSTIME),
									};
		/// <summary>
		/// True while FillImpl or mapiNav_SyncObjectsChanged is writing MAPI data into rows; read
		/// under the lock through MapiNotification.
		/// </summary>
		protected bool mapiNotification;

		/// <summary>
		/// Its NamedPropsChanged handler is attached in Init, but SyncObjectsChanged is attached
		/// only once a fill has finished reading the folder.
		/// </summary>
		MapiNavigator mapiNav = new MapiNavigator( "Calendar", SpecialFolder.Calendar, namedIds );

		object sync = new object();
		protected SyncTableState state = SyncTableState.None;

		public Calendar()
		{
			Init();
		}

		internal Calendar( DataTable table )
			: base( table )
		{
			Init();
		}

		/// <summary>
		/// Both constructors call this. The Empty state makes SubscribeIfNotFilled queue handlers
		/// until a fill ends.
		/// </summary>
		private void Init()
		{
			state = SyncTableState.Empty;

			this.mapiNav.NamedPropsChanged += new EventHandler( mapiNav_NamedPropsChanged );
		}

		private bool disposed;
		/// <summary>
		/// The disposed flag turns repeated calls into no-ops. The navigator is disconnected only
		/// on explicit disposal, and any error from Disconnect is swallowed so that base.Dispose
		/// still runs.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			lock(this.sync)
			{
				if ( this.disposed )
					return;

				if ( disposing )
				{
					try
					{
						this.mapiNav.Disconnect();
					}
					catch {}
				}
				this.disposed = true;

				// Dispose as usual, for any other child
				base.Dispose( disposing );
			}
		}

		// Access to the MAPI objects
		internal MAPI33.IMsgStore MapiStore
		{
			get { return this.mapiNav.MapiStore; }
		}
		internal MAPI33.IMAPIFolder MapiFolder
		{
			get { return this.mapiNav.MapiFolder; }
		}

		internal Folders Folders
		{
			get
			{ return App.SyncController.Folders; }
		}

		/// <summary>
		/// BeginFill sets this to Filling before the worker starts, so subscribers that arrive
		/// during the fill are queued.
		/// </summary>
		internal SyncTableState State
		{
			get
			{
				SyncTableState ret;
				lock(this.sync)
				{
					ret = this.state;
				}
				return ret;
			}
			set
			{
				lock(this.sync)
				{
					this.state = value;
				}
			}
		}

		internal bool MapiNotification
		{
			get
			{
				bool ret;
				lock(this.sync)
				{
					ret = this.mapiNotification;
				}
				return ret;
			}
		}

		internal string FolderName
		{
			get
			{
				string ret = null;
				lock ( this.sync )
				{
					ret = this.mapiNav.FolderName;
				}
				return ret;
			}
		}

		/// <summary>
		/// Makes NewRow create CalendarEvent instances, which the casts in NewCalendarEvent and in
		/// the lookups rely on.
		/// </summary>
		protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
		{
			return new CalendarEvent(builder);
		}
		public CalendarEvent NewCalendarEvent()
		{
			return (CalendarEvent)base.NewRow();
		}

		/// <summary>
		/// Builds a timed event with defaults: a 15-minute reminder turned on, shown as busy, and
		/// empty subject and categories. This method does not add the row to the table; anything
		/// further is left to CalendarEvent.Save.
		/// </summary>
		public CalendarEvent NewCalendarEvent( DateTime startTime, DateTime endTime )
		{
			CalendarEvent ce = NewCalendarEvent();
			ce.AllDayEvent = false;
			ce.Categories = string.Empty;
			ce.HasAttachments = false;
			ce.Importance = SyncImportance.Normal;
			ce.IsRecurring = false;
			ce.Private = false;
			ce.Read = false;
			ce.ReminderMinBeforeStart = 15;
			ce.ReminderSet = true;
			ce.ReminderUnits = 0;
			ce.ShowTimeAs = SyncShowTimeAs.Busy;
			ce.StartTime = startTime;
			ce.EndTime = endTime;
			ce.Subject = string.Empty;
			ce.Save();
			return ce;
		}

		/// <summary>
		/// Any time of day in date is dropped: the event starts at 00:00:00 and ends at 23:59:59 on
		/// that day, and it is shown as free instead of busy.
		/// </summary>
		public CalendarEvent NewCalendarEvent( DateTime date )
		{
			CalendarEvent ce = NewCalendarEvent();
			ce.AllDayEvent = true;
			ce.Categories = string.Empty;
			ce.HasAttachments = false;
			ce.Importance = SyncImportance.Normal;
			ce.IsRecurring = false;
			ce.Private = false;
			ce.Read = false;
			ce.ReminderMinBeforeStart = 15;
			ce.ReminderSet = true;
			ce.ReminderUnits = 0;
			ce.ShowTimeAs = SyncShowTimeAs.Free;
			ce.StartTime = new DateTime(date.Year,date.Month,date.Day,0,0,0);
			ce.EndTime = new DateTime(date.Year,date.Month,date.Day,23,59,59);
			ce.Subject = string.Empty;
			ce.Save();
			return ce;
		}

		private DataRowChangeEventHandler calendarEventAdded;
		internal event DataRowChangeEventHandler CalendarEventAdded{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add{
				this.calendarEventAdded += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove{
				this.calendarEventAdded -= value;
			}
		}
		/// <summary>
		/// Raises CalendarEventAdded only after the row is in the table. During a fill this happens
		/// on the worker thread while the sync lock is held.
		/// </summary>
		public override void AddCalendarEvent(SyncSchemaTDS.CalendarEvent row)
		{
			base.AddCalendarEvent(row);
			if(null != this.calendarEventAdded)
				this.calendarEventAdded(this, new DataRowChangeEventArgs(row, DataRowAction.Add));
		}


		/// <summary>
		/// Returns the type used to store a row
		/// </summary>
		protected override Type GetRowType()
		{
			return typeof(CalendarEvent);
		}


		internal CalendarEvent this[ int index ]
		{
			get
			{ return (CalendarEvent)this.Rows[ index ]; }
		}
		internal CalendarEvent FindById( string calendarEventId )
		{
			return (CalendarEvent)this.Rows.Find( calendarEventId );
		}
		/// <summary>
		/// Select narrows the rows by the stored hash column, and then the full byte arrays are
		/// compared because different keys can share a hash. Deleted rows are skipped, and null
		/// means no match.
		/// </summary>
		internal CalendarEvent FindByInstanceKey( byte[] instanceKey )
		{
			CalendarEvent[] rows = (CalendarEvent[])
				this.Select( string.Format( "HashInstanceKey={0}", ByteArrayExt.GetHashCode( instanceKey ) ) );
			if ( rows.Length == 0 )
				return null;
			for ( int i = 0; i < rows.Length; i++ )
				if ( rows[ i ].RowState != DataRowState.Deleted && ByteArrayExt.Equal( rows[ i ].InstanceKey, instanceKey ) )
					return rows[ i ];
			return null;
		}
		/// <summary>
		/// Works the same way as FindByInstanceKey, but uses the entry ID hash and bytes.
		/// </summary>
		internal CalendarEvent FindByEntryId( byte[] eid )
		{
			CalendarEvent[] rows = (CalendarEvent[])
				this.Select( string.Format( "HashEntryId={0}", ByteArrayExt.GetHashCode( eid ) ) );
			if ( rows.Length == 0 )
				return null;
			for ( int i = 0; i < rows.Length; i++ )
				if ( rows[ i ].RowState != DataRowState.Deleted && ByteArrayExt.Equal( rows[ i ].EntryId, eid ) )
					return rows[ i ];
			return null;
		}

		// Table Fill stuff
		private TableFilledEventHandler filled;
		public event TableFilledEventHandler TableFilled
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add{
				this.filled += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove{
				this.filled -= value;
			}
		}
		/// <summary>
		/// Returns true and subscribes the handler while a fill is still expected. It returns false
		/// without subscribing once the state is Filled or PartiallyFilled, so the caller can read
		/// the rows directly. Failed throws instead.
		/// </summary>
		public bool SubscribeIfNotFilled( TableFilledEventHandler dlgt )
		{
			bool ret;
			lock (this.sync)
			{
				switch(this.state)
				{
					case SyncTableState.None:
					case SyncTableState.Empty:
					case SyncTableState.Filling:
						this.filled += dlgt;
						ret = true;
						break;
					case SyncTableState.Failed:
						throw new Exception( "The communication with the calendar system failed. Please report this problem to technical support." );
					case SyncTableState.Filled:
					case SyncTableState.PartiallyFilled:
					default:
						ret = false;
						break;
				}
			}
			return ret;
		}

		/// <summary>
		/// Blocks until FillImpl returns. FillImpl catches most of its own errors and records them
		/// as the Failed state.
		/// </summary>
		public virtual void Fill()
		{
			this.EndFill( this.BeginFill( null, null ) );
		}

		// Fill async
		private System.Windows.Forms.MethodInvoker fillDlgt;
		/// <summary>
		/// Only one fill may be outstanding, because fillDlgt is cleared only by EndFill. Every
		/// BeginFill therefore needs a matching EndFill, or the next call throws.
		/// </summary>
		public virtual IAsyncResult BeginFill( AsyncCallback callBack, object asyncCallState )
		{
			if ( this.fillDlgt != null )
				throw new InvalidOperationException( "There is a Fill operation already enqueued." );

			this.State = SyncTableState.Filling;
			this.fillDlgt = new MethodInvoker( this.FillImpl );
			return this.fillDlgt.BeginInvoke( callBack, asyncCallState );
		}
		public virtual void EndFill( IAsyncResult ar )
		{
			try
			{
				// The finally block clears fillDlgt even when EndInvoke rethrows an error from
				// FillImpl.
				this.fillDlgt.EndInvoke( ar );
			}
			finally
			{
				this.fillDlgt = null;
			}
		}

		public virtual void OnFilled()
		{
			if(null!=this.filled)
				this.filled(this, new TableFilledEventArgs(State));
		}

		/// <summary>
		/// Notifications are unhooked while the table is cleared and reloaded, and hooked again
		/// only after every row has been read. Cancellation returns early, before the state is set
		/// to Filled and before TableFilled is raised.
		/// </summary>
		protected void FillImpl()
		{
			try
			{
				lock (this.sync)				//blocks data read!!!!
				{
					this.mapiNav.SyncObjectsChanged -= new SyncObjectsChangedEventHandler( mapiNav_SyncObjectsChanged );
					this.mapiNotification = true;
					this.Rows.Clear();
				}

				if ( App.StopThreads.WaitOne( 0, false ) )                                                                          /*DEBUGOK*/
					return;

				MapiTypes.Value[,] rows;
				MapiTypes.Value[] correctRow = null;
				System.Diagnostics.Trace.WriteLineIf( App.MapiTrace.TraceInfo, "Series of MAPI calls:\n\tmapiNav.Table.QueryRows(1, 0, out rows);", "MAPI TRACE" );
				// QueryRows is asked for one row per call. The loop ends when the call fails or
				// returns no rows.
				do
				{
					rows = null;
					System.Diagnostics.Trace.WriteLineIf( App.MapiTrace.TraceVerbose, "calling: mapiNav.Table.QueryRows(1, 0, out rows)", "MAPI TRACE" );
					if ( !MapiException.Call( this.mapiNav.Table.QueryRows( 1, 0, out rows ), this.mapiNav.Table )
						|| null == rows || rows.Length <= 0 )
						break;

					// rows is two-dimensional, so Length divided by the column count gives the row
					// count. For example, a Length of 40 with 40 tags gives 1 row.
					for ( int r = 0; r < rows.Length / this.mapiNav.TocTags.Length; r++ )
					{
						try
						{
							// Check for cancelation, to avoid submitting other requests!
							if ( App.StopThreads.WaitOne( 0, false ) )                                                                          /*DEBUGOK*/
								return;

							// Only row with valid EID to be added
							if ( rows[ r, 0 ] is MapiTypes.MapiBinary )
							{
								// Copies row r into a flat array because Populate takes a
								// one-dimensional Value[]. The buffer is allocated once and
								// reused.
								if ( correctRow == null )
									correctRow = new MapiTypes.Value[ this.mapiNav.TocTags.Length ];
								for ( int t = 0; t < this.mapiNav.TocTags.Length; t++ )
									correctRow[ t ] = rows[ r, t ];

								CalendarEvent ce = this.NewCalendarEvent();
								if ( ce.Populate( correctRow ) )
								{
									lock (this.sync)			//blocks data read!!!!
									{
										this.AddCalendarEvent(ce);
										// Accepting changes leaves rows loaded from MAPI as
										// Unchanged, so they do not look like local edits.
										ce.AcceptChanges();
									}
								}
							}
						}
						catch ( Exception exc )
						{
							// A failure on one row is logged and skipped, and the loop continues.
							System.Diagnostics.Trace.WriteLineIf( App.TraceSwitch.TraceError, string.Format( "Error reading calendar data from MAPI: {0}\n{1}", exc.Message, exc.StackTrace ), "EXCEPTION" );
						}
					}
				} while ( rows != null && rows.Length > 0 );

				lock ( this.sync )
				{
					this.mapiNav.SyncObjectsChanged += new SyncObjectsChangedEventHandler( mapiNav_SyncObjectsChanged );
					this.mapiNotification = false;
					this.state = SyncTableState.Filled;
				}
			}
			catch ( Exception exc )
			{
				// Any other failure marks the table Failed, and the next call to
				// SubscribeIfNotFilled will throw.
				System.Diagnostics.Trace.WriteLineIf( App.TraceSwitch.TraceError, Util.GetAllExceptionMessages( exc ), "TRACE" );
				lock ( this.sync )
				{
					this.mapiNotification = false;
					this.state = SyncTableState.Failed;
				}
			}
			this.OnFilled();
		}

		private void mapiNav_NamedPropsChanged( object sender, EventArgs e )
		{
			if ( this.mapiNav.NamedPropsTags != null )
			{
				// The clone passes a copy of the navigator's array, and the merged list then
				// becomes the navigator's contents-table columns.
				CalendarEvent.AddContentsTableTags( (MAPI33.Tags[])this.mapiNav.NamedPropsTags.Clone() );    // named tags have precedence over default tags
				this.mapiNav.TocTags = CalendarEvent.ContTableTags;
			}
		}

		private void mapiNav_SyncObjectsChanged( object sender, SyncObjectChangeEventArgs eventArgs )
		{
			// Notifications may arrive on another thread. BeginInvoke queues this handler again on
			// the main form's thread and returns at once, so the row changes run there.
			if ( App.MainForm.InvokeRequired )
			{
				App.MainForm.BeginInvoke( new SyncObjectsChangedEventHandler( this.mapiNav_SyncObjectsChanged ), new object[] { sender, eventArgs } );
				return;
			}

			// Unlike FillImpl, this handler sets the flag without taking the lock.
			this.mapiNotification = true;

			foreach ( SyncObjectChangeDesc change in eventArgs )
			{
				try
				{
					CalendarEvent ce;
					MapiTypes.Value[] properties;

					switch ( change.SyncObjectChangeType )
					{
						case SyncObjectChangeType.Added:
							properties = (MapiTypes.Value[])change.EmailData;
							if ( properties[ 0 ] is MapiTypes.MapiBinary )
							{
								ce = this.NewCalendarEvent();
								if ( ce.Populate( properties ) )
								{
									this.AddCalendarEvent( ce );
									ce.AcceptChanges();

									// Only once the table is Filled, an added item whose column 30
									// holds a 32-bit integer is also opened.
									if ( State == SyncTableState.Filled && properties[ 30 ] is MapiTypes.MapiInt32 )
										ce.Open( null );
								}
							}
							break;
						case SyncObjectChangeType.Changed:
							properties = (MapiTypes.Value[])change.EmailData;
							if ( properties[ 0 ] is MapiTypes.MapiBinary )
							{
								// A changed item whose instance key is not found is added as a new
								// row, as in the Added case.
								ce = this.FindByInstanceKey( change.InstanceKey );
								if ( ce != null )
								{
									ce.Populate( (MapiTypes.Value[])change.EmailData );
									ce.AcceptChanges();
								}
								else
								{
									ce = this.NewCalendarEvent();
									if ( ce.Populate( (MapiTypes.Value[])change.EmailData ) )
									{
										this.AddCalendarEvent( ce );
										ce.AcceptChanges();
									}
								}
							}
							break;
						case SyncObjectChangeType.Deleted:
							ce = this.FindByInstanceKey( change.InstanceKey );
							if ( null != ce )
							{
								// Delete followed by AcceptChanges removes the row from the table
								// entirely, so later lookups and counts no longer see it.
								ce.Delete();
								ce.AcceptChanges();
							}
							break;
					}
				}
				catch ( Exception exc )
				{
					// An error in one change is logged, and the remaining changes in the batch are
					// still applied.
					System.Diagnostics.Trace.WriteLineIf( App.TraceSwitch.TraceError, exc.Message + "\n" + exc.StackTrace, "TRACE" );
				}
			}
			this.mapiNotification = false;
		}
	}
}
