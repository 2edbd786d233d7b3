/*
 * Keeps one MAPI message store, one folder in it and that folder's contents table, each opened on
 * demand, and turns table notifications into sync change events. The choice of store and folder is
 * held as entry IDs, and each MAPI object is opened lazily by its getter. Each level is closed
 * before the level it depends on, so setting MapiStore to null also closes the folder and the
 * table. When no valid store or folder ID is held, the default store and the special folder named
 * by DefaultFolder are chosen through the shared Folders table. One lock object guards all of this
 * state.
 */
namespace Solnotec
{
	using System;
	using System.IO;
	using System.Diagnostics;
	using System.Collections;

	using MAPI33;

	/// <summary>
	/// Represents a MAPI folder navigator.
	/// </summary>
	internal class MapiNavigator : IDisposable, MAPI33.IMAPIAdviseSink
	{
		/// <summary>
		/// Identifier returned by ObjectId; the constructor rejects null or empty values.
		/// </summary>
		private string objectId;

		/// <summary>
		/// The chosen store as a binary entry ID, its open MAPI object (null until MapiStore opens
		/// it) and its Folders row; these are reset together when the store changes.
		/// </summary>
		private MAPI33.ENTRYID storeEid;
		private MAPI33.IMsgStore store;
		private Folder storeFldr;

		/// <summary>
		/// The same three values for the chosen folder, plus the display name read when MapiFolder
		/// opens it.
		/// </summary>
		private MAPI33.ENTRYID folderEid;
		private MAPI33.IMAPIFolder folder;
		private Folder folderFldr;
		private string folderName;

		/// <summary>
		/// Named properties to resolve on the folder, and their resolved tags with each property
		/// type OR-ed in; nmPropTags stays null until MapiFolder resolves namedIds.
		/// </summary>
		private MAPI33.MAPINAMEID[] namedIds;
		private MAPI33.Tags[] nmPropTags;

		/// <summary>
		/// Columns applied to the contents table when Table opens it.
		/// </summary>
		private MAPI33.Tags[] tocTags;
		private MAPI33.IMAPITable table;

		/// <summary>
		/// Constructors without tags pass null, so tocTags must be assigned through TocTags before
		/// Table is read.
		/// </summary>
		internal MapiNavigator( string objectId, SpecialFolder defaultFolder )
			: this( objectId, defaultFolder, null, null )
		{ }

		internal MapiNavigator( string objectId, SpecialFolder defaultFolder, MAPI33.Tags[] tocTags )
			: this( objectId, defaultFolder, tocTags, null )
		{ }

		internal MapiNavigator( string objectId, SpecialFolder defaultFolder, MAPI33.MAPINAMEID[] namedIds )
			: this( objectId, defaultFolder, null, namedIds )
		{ }

		/// <summary>
		/// The one lock taken by every property and helper here; nested calls re-enter it because
		/// Monitor locks are reentrant.
		/// </summary>
		private object sync = new object();
		private bool disposed = false;
		/// <summary>
		/// Set after the first open attempt, so a saved store EID is looked up in Folders only once
		/// per instance.
		/// </summary>
		private bool verifiedStore = false;
		private SpecialFolder defaultFolder = SpecialFolder.Inbox;
		/// <summary>
		/// Starts empty, so a folder whose mapping signature is missing skips named-ID resolution.
		/// </summary>
		private Guid mappingSignature = Guid.Empty;

		internal MapiNavigator( string objectId, SpecialFolder defaultFolder, MAPI33.Tags[] tocTags, MAPI33.MAPINAMEID[] namedIds )
		{
			// Only validates; every MAPI object is opened later by its getter.
			if( objectId == null || objectId.Length == 0 )
				throw new ArgumentException( "The objectId cannot be null or empty.", "objectId" );

			// The store is always the default store when none is saved, so the default here must
			// name a folder kind.
			if( defaultFolder == SpecialFolder.DefaultStore )
				throw new ArgumentException( "The default folder cannot specify a store." );

			this.objectId = objectId;
			this.defaultFolder = defaultFolder;
			this.tocTags = tocTags;
			this.namedIds = namedIds;
		}

		/// <summary>
		/// The disposed flag turns repeated calls into no-ops; the finalizer calls Dispose(false)
		/// directly instead.
		/// </summary>
		public void Dispose()
		{
			if( this.disposed )
				return;

			GC.SuppressFinalize( this );
			this.Dispose( true );
			this.disposed = true;
		}

		/// <summary>
		/// Both paths release the store, folder and table through Disconnect while holding the
		/// lock.
		/// </summary>
		protected virtual void Dispose( bool disposing )
		{
			lock( this.sync )
			{
				this.Disconnect();
			}
		}

		~MapiNavigator()
		{
			this.Dispose( false );
		}

		/// <summary>
		/// Closes the table (unsubscribing first), then the folder, then the store; the saved entry
		/// IDs are kept, so the next getter reopens the same selection.
		/// </summary>
		internal void Disconnect()
		{
			this.MapiStore = null;
		}

		#region MAPI

		/// <summary>
		/// Navigators share the session and folder table held by App.SyncController; the cast
		/// requires that session to be a MapiSession.
		/// </summary>
		internal MapiSession Session
		{
			get{ return (MapiSession)App.SyncController.Session; }
		}

		internal MAPI33.IMAPISession IMapiSession
		{
			get{ return this.Session.IMapiSession; }
		}

		internal Folders Folders
		{
			get{ return App.SyncController.Folders; }
		}

		internal string ObjectId
		{
			get{ return this.objectId; }
		}

		/// <summary>
		/// Persisted setting: the getter returns the EID string, or empty when none is held, and
		/// setting null or empty clears it so the default store is used next time; setting it does
		/// not close a store that is already open.
		/// </summary>
		[ AppSetting( DefaultValue = "", ObjectId = "ObjectId" ) ]
		internal string LastStoreEid
		{
			get
			{
				lock( this.sync )
					return this.storeEid != null ? this.storeEid.ToString() : string.Empty;
			}
			set
			{
				lock( this.sync )
					this.storeEid = ( value == null || value.Length == 0 ) ? null : MAPI33.ENTRYID.Create( value );
			}
		}

		/// <summary>
		/// Same persistence rules as LastStoreEid, for the folder EID.
		/// </summary>
		[ AppSetting( DefaultValue = "", ObjectId = "ObjectId" ) ]
		internal string LastFolderEid
		{
			get
			{
				lock( this.sync )
					return this.folderEid != null ? this.folderEid.ToString() : string.Empty;
			}
			set
			{
				lock( this.sync )
					this.folderEid = ( value == null || value.Length == 0 ) ? null : MAPI33.ENTRYID.Create( value );
			}
		}

		#region store

		/// <summary>
		/// The string comes from the store's Folders row, not from storeEid; when no EID is held,
		/// the default store is chosen first.
		/// </summary>
		protected string StoreEid
		{
			get
			{
				lock( this.sync )
				{
					if( this.storeEid == null || this.storeEid.Length == 0 )
					{
						this.SetToDefaultStore();

						//if the calc fails the exception is not trapped
					}

					return this.storeEid == null || this.storeEid.Length == 0 ? string.Empty : ( this.Store == null ? string.Empty : this.Store.EntryId );
				}
			}
			// Null or empty selects the default store. Otherwise the EID must exist in Folders;
			// the open store is closed and FolderEid = null moves the folder to the default folder
			// of the new store.
			set
			{
				lock( this.sync )
				{
					if( value == null || value.Length == 0 )
					{
						this.SetToDefaultStore();

						return;
					}
					else
					{
						Folder store = this.Folders.FindByEid( value );

						if( store == null )
							throw new ArgumentException( "Cannot find the specified folder.", "value" );

						this.MapiStore = null;
						this.storeFldr = store;
						this.storeEid = MAPI33.ENTRYID.Create( value );
						this.FolderEid = null;
					}
				}
			}
		}

		/// <summary>
		/// Binary EID passed to MAPI calls, falling back to the default store when none is held.
		/// </summary>
		protected MAPI33.ENTRYID StoreEID
		{
			get
			{
				lock( this.sync )
				{
					if( this.storeEid == null || this.storeEid.Length == 0 )
						this.SetToDefaultStore();

					return this.storeEid;
				}
			}
		}

		/// <summary>
		/// Opens the store lazily. A saved EID that Folders does not know is replaced by the
		/// default store and ResetStoreReference is raised. If no EID is held or the first open
		/// fails, the open is repeated through MapiException.Call, so a second failure throws.
		/// </summary>
		internal MAPI33.IMsgStore MapiStore
		{
			get
			{
				lock( this.sync )
				{
					if( this.store == null )
					{
						if( this.storeEid != null && this.storeEid.Length != 0 && !this.verifiedStore && this.Folders.FindByEID( this.storeEid ) == null )
						{
							this.SetToDefaultStore();

							if( this.ResetStoreReference != null )
								this.ResetStoreReference( this, EventArgs.Empty );
						}

						this.verifiedStore = true;

						Error res = 0;

						if( this.storeEid != null && this.storeEid.Length != 0 )
							res = this.IMapiSession.OpenMsgStore( IntPtr.Zero, this.StoreEID, Guid.Empty, MAPI33.IMAPISession.FLAGS.BestAccess, out this.store );

						// Example: with no EID held, res stays 0 but the branch still runs,
						// StoreEid = null picks the default store and the store is opened with its
						// EID; with a held EID that opens without error, the branch is skipped.
						if( MapiException.Failed( res ) || this.storeEid == null || this.storeEid.Length == 0 )
						{
							if( this.storeEid == null || this.storeEid.Length == 0 )
								this.StoreEid = null;//set to default

							Trace.WriteLineIf( App.MapiTrace.TraceInfo, "calling: IMapiSession.OpenMsgStore( IntPtr.Zero, StoreEID, Guid.Empty, IMAPISession.FLAGS.BestAccess, out store )", "MAPI TRACE" );

							MapiException.Call(
								this.IMapiSession.OpenMsgStore( IntPtr.Zero, this.StoreEID, Guid.Empty, MAPI33.IMAPISession.FLAGS.BestAccess, out this.store ),
								this.IMapiSession );
						}

						//folder objects are derived from the message store object,
						//but no member function on a folder object will function properly unless a corresponding valid pointer to a message store object exists
						//as evidenced in the IMessage interface description.
						this.MapiFolder = null;
					}
				}

				return this.store;
			}
			set
			{
				lock( this.sync )
				{
					// Only null is accepted; the folder is closed before the store because it
					// depends on it.
					if( value == null )
					{
						if( this.store != null )
						{
							//close Folder, it uses this store
							this.MapiFolder = null;

							this.store.Dispose();
							this.store = null;
						}
					}
					else
						throw new ArgumentException( "The set_Store property accepts only null values.", "value" );
				}
			}
		}

		/// <summary>
		/// Folders row for storeEid, cached once found; a null lookup result is not cached, so the
		/// lookup repeats on the next read.
		/// </summary>
		internal Folder Store
		{
			get
			{
				lock( this.sync )
				{
					return this.storeFldr != null ? this.storeFldr : this.storeFldr = this.Folders.FindByEID( this.storeEid );
				}
			}
		}

		/// <summary>
		/// Closes the store and switches to the default store's Folders row and EID, then resets
		/// the folder to the default folder through FolderEid = null. Throws if the default store
		/// or its EID is missing.
		/// </summary>
		private void SetToDefaultStore()
		{
			//close Store
			this.MapiStore = null;

			this.storeEid = null;
			this.storeFldr = this.Folders.GetSpecialStore( SpecialFolder.DefaultStore );

			DeliberateException.Throw( "mns", "After: storeFldr = Folders.GetSpecialStore( SpecialFolder.DefaultStore );" );

			if( this.storeFldr == null || this.storeFldr.EntryId == null || this.storeFldr.EntryId.Length == 0 )
				throw new Exception( "Could not get the default store or its EID." );

			this.storeEid = MAPI33.ENTRYID.Create( this.storeFldr.EntryId );

			//set DEFAULT FOLDER
			this.FolderEid = null;
		}
		#endregion

		#region folder

		/// <summary>
		/// Set when MapiFolder opens a folder, and left empty when the name property is not a
		/// string; changing FolderEid does not refresh it until the folder is reopened.
		/// </summary>
		internal string FolderName
		{
			get
			{
				lock( this.sync )
					return this.folderName;
			}
			set
			{
				lock( this.sync )
					this.folderName = value;
			}
		}

		internal SpecialFolder DefaultFolder
		{
			get
			{
				lock( this.sync )
					return this.defaultFolder;
			}
			set
			{
				lock( this.sync )
					this.defaultFolder = value;
			}
		}

		internal MAPI33.MAPINAMEID[] NamedProperties
		{
			get
			{
				lock( this.sync )
					return this.namedIds;
			}
			set
			{
				lock( this.sync )
					this.namedIds = value;
			}
		}

		/// <summary>
		/// Tags for NamedProperties; assigning NamedProperties does not resolve them again until a
		/// folder is opened whose mapping signature differs.
		/// </summary>
		internal MAPI33.Tags[] NamedPropsTags
		{
			get
			{
				lock( this.sync )
					return this.nmPropTags;
			}
		}

		/// <summary>
		/// Returns the EID from the folder's Folders row, choosing the default folder first when no
		/// EID is held.
		/// </summary>
		internal string FolderEid
		{
			//note: name is not read or cached
			get
			{
				lock( this.sync )
				{
					if( this.folderEid == null )
					{
						this.SetToDefaultFolder();

						//if the calc fails the exception is not trapped
					}

					return this.folderEid != null ? this.Folder.EntryId : string.Empty;
				}
			}
			//set from string_EID
			set
			{
				lock( this.sync )
				{
					// Null or empty selects the default folder of the current store. Otherwise the
					// folder must exist in Folders and the open folder is closed; when its
					// StoreEntryId names a store row other than storeFldr, the open store is
					// closed and the store choice follows the folder.
					if( value == null || value == string.Empty )
					{
						this.SetToDefaultFolder();

						return;
					}
					else
					{
						Folder folder = this.Folders.FindByEid( value );

						if( folder == null )
							throw new ArgumentException( "Cannot find the specified folder." );

						//close Folder
						this.MapiFolder = null;
						this.folderFldr = folder;
						this.folderEid = MAPI33.ENTRYID.Create( this.folderFldr.EntryId );

						if( this.storeFldr != this.Folders.FindById( this.folderFldr.StoreEntryId ) )
						{
							//close Store
							this.MapiStore = null;
							this.storeFldr = this.Folders.FindById( this.folderFldr.StoreEntryId );
							this.storeEid = MAPI33.ENTRYID.Create( this.storeFldr.EntryId );
						}
					}
				}
			}
		}

		/// <summary>
		/// Binary folder EID for OpenEntry, falling back to the default folder.
		/// </summary>
		protected MAPI33.ENTRYID FolderEID
		{
			get
			{
				lock( this.sync )
				{
					if( this.folderEid == null )
						this.SetToDefaultFolder();

					return this.folderEid;
				}
			}
		}

		/// <summary>
		/// Folders row for folderEid, cached once found.
		/// </summary>
		internal Folder Folder
		{
			get
			{
				lock( this.sync )
				{
					return this.folderFldr != null ? this.folderFldr : this.folderFldr = this.Folders.FindByEID( this.folderEid );
				}
			}
		}

		/// <summary>
		/// Looks up the special folder of kind defaultFolder in the current store. When there is no
		/// store row or no such folder, it falls back to the default store (which resets the folder
		/// itself) and looks again, then throws if still nothing is found. Example: with Inbox as
		/// default and a store lacking an Inbox, the choice moves to the default store's Inbox.
		/// </summary>
		private void SetToDefaultFolder()
		{
			//close MAPI table
			this.MapiFolder = null;
			this.folderFldr = null;

			this.folderEid = null;

			if( this.Store != null )
				this.folderFldr = this.Folders.GetSpecialFolder( this.Store.Id, this.defaultFolder );

			if( this.folderFldr == null )
			{
				//close Store
				this.SetToDefaultStore();

				this.folderFldr = this.Folders.GetSpecialFolder( this.Store.Id, this.defaultFolder );
			}

			if( this.folderFldr == null )
				throw new Exception( "Could not get the default folder." );

			this.folderEid = MAPI33.ENTRYID.Create( this.folderFldr.EntryId );
		}

		/// <summary>
		/// Opens the folder lazily, opening the store first if needed. After a failed open it
		/// resets to the default store and opens again through MapiException.Call, which throws on
		/// failure. Once open, it drops the old table, reads the display name and mapping
		/// signature, and resolves named IDs when that signature differs from mappingSignature.
		/// </summary>
		internal MAPI33.IMAPIFolder MapiFolder
		{
			get
			{
				lock( this.sync )
				{
					if( this.folder == null )
					{
						MAPI33.IUnknown unk;
						MAPI33.MAPI.TYPE type;

						if( MapiException.Failed(
							this.MapiStore.OpenEntry( this.FolderEID, Guid.Empty, MAPI33.IMsgStore.FLAGS.BestAccess, out type, out unk )) )
						{
							this.StoreEid = null;

							Trace.WriteLineIf( App.MapiTrace.TraceInfo, "calling: MapiStore.OpenEntry( FolderEID, Guid.Empty, IMsgStore.FLAGS.BestAccess, out type,  out unk )", "MAPI TRACE" );

							//we need to throw this anyhow / call method
							MapiException.Call(
								this.MapiStore.OpenEntry( this.FolderEID, Guid.Empty, MAPI33.IMsgStore.FLAGS.BestAccess, out type, out unk ),
								this.MapiStore );
						}

						// The using block disposes unk once the cast result is stored in
						// this.folder.
						using( unk )
							this.folder = (MAPI33.IMAPIFolder)unk;

						//after folder is set table should be reset
						this.Table = null;

						MAPI33.MapiTypes.Value[] props = null;
						this.folderName = string.Empty;

						Trace.WriteLineIf( App.MapiTrace.TraceInfo, "calling: folder.GetProps( getFolderTags, IMAPIProp.FLAGS.Default, out props )", "MAPI TRACE" );

						MapiException.Call(
							this.folder.GetProps( getFolderTags, MAPI33.IMAPIProp.FLAGS.Default, out props ),
							this.folder );

						if( props != null && props.Length > 0 )
						{
							// props[0] is the display name; any other value type, such as an error
							// value, leaves folderName empty.
							if( props[0] is MAPI33.MapiTypes.MapiUnicode || props[0] is MAPI33.MapiTypes.MapiString )
							{
								if( props[0] is MAPI33.MapiTypes.MapiUnicode )
									this.folderName = (props[0] as MAPI33.MapiTypes.MapiUnicode).Value;
								else if( props[0] is MAPI33.MapiTypes.MapiString )
									this.folderName = (props[0] as MAPI33.MapiTypes.MapiString).Value;
							}
						}

						//get named properties when the store's mapping signature differs
						if( this.namedIds != null && this.namedIds.Length > 0 )
						{
							Guid signature;

							// The signature is the PR_MAPPING_SIGNATURE bytes; new Guid throws
							// unless there are exactly 16, and a missing or non-binary value
							// counts as Guid.Empty.
							if( props != null && props.Length > 1 && props[1] is MAPI33.MapiTypes.MapiBinary )
								signature = new Guid( ( (MAPI33.MapiTypes.MapiBinary)props[1] ).Value );
							else
								signature = Guid.Empty;

							if( signature != this.mappingSignature )
							{
								bool changed = false;
								MAPI33.Tags[] tags;

								Trace.WriteLineIf( App.MapiTrace.TraceInfo, "calling: folder.GetIDsFromNames(namedIds, IMAPIProp.FLAGS.Create, out tags)", "MAPI TRACE" );

								// FLAGS.Create has MAPI allocate IDs for names the store does not
								// know yet.
								MapiException.Call(
									this.folder.GetIDsFromNames( this.namedIds, MAPI33.IMAPIProp.FLAGS.Create, out tags ),
									this.folder );

								// A new array when the count changes marks every tag as changed.
								if( this.nmPropTags == null || this.nmPropTags.Length != tags.Length )
								{
									this.nmPropTags = new MAPI33.Tags[ tags.Length ];
									changed = true;
								}

								// Each ID is combined with the type of the name at the same index;
								// for example, ID 0x80010000 with type 0x001F gives tag
								// 0x8001001F. NamedPropsChanged fires only if the array is new or
								// any tag differs.
								for( int i = 0; i < tags.Length; i++ )
								{
									uint tag = (uint)tags[i] | (uint)this.namedIds[i].type;

									if( changed || (uint)this.nmPropTags[i] != tag )
									{
										this.nmPropTags[i] = (MAPI33.Tags)tag;
										changed = true;
									}
								}

								if( changed && this.NamedPropsChanged != null )
									this.NamedPropsChanged( this, EventArgs.Empty );
							}
						}
					}

					return this.folder;
				}
			}
			// Only null is accepted; the table and its subscription are dropped before the folder
			// is disposed.
			set
			{
				lock( this.sync )
				{
					if( value == null )
					{
						if( this.folder != null )
						{
							this.Table = null;

							this.folder.Dispose();
							this.folder = null;
						}
					}
					else
						throw new ArgumentException( "The set_Folder property accepts only null values.", "value" );
				}
			}
		}
		#endregion

		/// <summary>
		/// Setting requires a non-empty array; a table that is already open keeps its old columns
		/// until it is reopened.
		/// </summary>
		internal MAPI33.Tags[] TocTags
		{
			get{ lock( this.sync ) return this.tocTags; }
			set
			{
				lock( this.sync )
				{
					if( value == null || value.Length == 0 )
						throw new ArgumentException( "The array of tags for the table of contents cannot be null or empty.", "value" );

					this.tocTags = value;
				}
			}
		}

		/// <summary>
		/// Opens the contents table asking for Unicode first, and retries without that flag when
		/// MAPI returns BadCharWidth; any other error, or a failed retry, throws through
		/// MapiException.Call. The tocTags columns are applied afterwards.
		/// </summary>
		internal MAPI33.IMAPITable Table
		{
			get
			{
				lock( this.sync )
				{
					if( this.table == null )
					{
						Trace.WriteLineIf( App.MapiTrace.TraceInfo, "calling: MapiFolder.GetContentsTable( IMAPIContainer.FLAGS.Unicode, out table )", "MAPI TRACE" );

						Error res = this.MapiFolder.GetContentsTable( IMAPIContainer.FLAGS.Unicode, out this.table );

						if( res != Error.Success )
						{
							Trace.WriteLineIf( App.TraceSwitch.TraceWarning, "Error calling MapiFolder.GetContentsTable: " + res, "RETRY" );

							if( res == Error.BadCharWidth )
							{
								Trace.WriteLineIf( App.MapiTrace.TraceInfo, "returned: " + res, "MAPI TRACE" );

								Trace.WriteLineIf( App.MapiTrace.TraceInfo, "calling: MapiFolder.GetContentsTable( IMAPIContainer.FLAGS.Default, out table )", "MAPI TRACE" );

								res = this.MapiFolder.GetContentsTable( IMAPIContainer.FLAGS.Default, out this.table );
							}

							MapiException.Call( res, this.MapiFolder );
						}

						if( this.tocTags == null || this.tocTags.Length == 0 )
							throw new Exception( "The array of tags for the table of contents is not set." );

						Trace.WriteLineIf( App.MapiTrace.TraceInfo, "calling: table.SetColumns(tocTags, IMAPITable.FLAGS.Default)", "MAPI TRACE" );

						MapiException.Call( this.table.SetColumns( this.tocTags, IMAPITable.FLAGS.Default ), this.table );
					}

					return this.table;
				}
			}
			// Only null is accepted; Unsubscribe runs first so Unadvise is called on the live
			// table.
			set
			{
				lock( this.sync )
				{
					if( value == null )
					{
						if( this.table != null )
						{
							this.Unsubscribe();

							this.table.Dispose();
							this.table = null;
						}
					}
					else
						throw new ArgumentException( "The set_Folder property accepts only null values.", "value" );
				}
			}
		}
		#endregion

		#region events

		/// <summary>
		/// uint.MaxValue marks that no Advise connection is active.
		/// </summary>
		uint subId = uint.MaxValue;

		/// <summary>
		/// Drops any previous connection, then registers this object for TableModified
		/// notifications, opening the table, folder and store if needed.
		/// </summary>
		private void Subscribe()
		{
			this.Unsubscribe();

			lock( this.sync )
			{
				Trace.WriteLineIf( App.MapiTrace.TraceInfo, "calling: Table.Advise(IMAPIAdviseSink.EventTypes.TableModified, this, out subId)", "MAPI TRACE" );

				MapiException.Call(
					this.Table.Advise( MAPI33.IMAPIAdviseSink.EventTypes.TableModified, this, out this.subId ),
						this.Table );
			}
		}

		/// <summary>
		/// Acts only when a table is open and a connection is active; subId is reset only after
		/// Unadvise succeeds, because MapiException.Call throws on failure.
		/// </summary>
		private void Unsubscribe()
		{
			lock( this.sync )
			{
				if( this.table != null && this.subId != uint.MaxValue )
				{
					Trace.WriteLineIf( App.MapiTrace.TraceInfo, "calling: table.Unadvise(subId)", "MAPI TRACE" );

					MapiException.Call( this.table.Unadvise( this.subId ), this.table );

					this.subId = uint.MaxValue;
				}
			}
		}

		#region MAPI33.IMAPIAdviseSink members

		/// <summary>
		/// Turns a batch of notifications into SyncObjectChangeDesc entries and raises one event
		/// for the batch. Notifications of other kinds are traced and skipped, and an exception
		/// while handling one is traced without stopping the rest. Nothing is raised when no change
		/// was collected, and the method returns Success.
		/// </summary>
		public MAPI33.Error OnNotify( MAPI33.MapiNotifications.NOTIFICATION[] notifications )
		{
			ArrayList changes = new ArrayList();

			foreach( MAPI33.MapiNotifications.NOTIFICATION notification in notifications )
			{
				try
				{
					MAPI33.MapiNotifications.TableModified tableModified = notification as MAPI33.MapiNotifications.TableModified;

					if( tableModified == null )
					{
						if( notification != null )
							Trace.WriteLineIf( App.TraceSwitch.TraceInfo, String.Format( "The NOTIFICATION argument is not TableModified! IMAPIAdviseSink.EventTypes.TableModified: {0}", notification.EventType ), "MAPI EVENT WARNING" );
						else
							Trace.WriteLineIf( App.TraceSwitch.TraceInfo, "The NOTIFICATION argument is null?!", "MAPI EVENT WARNING" );

						continue;
					}

					Trace.WriteLineIf( App.TraceSwitch.TraceInfo, String.Format( "IMAPIAdviseSink.EventTypes.TableModified: {0},\n\tError: {1}\n\tIndex: {2}\n\tPreceding index: {3}", tableModified.TableEvent, tableModified.Result, tableModified.Index, tableModified.Prior ), "MAPI EVENT TRACE" );

					//TableModified.EventType
					switch( tableModified.TableEvent )
					{
						// A whole-table change has no binary Index, so it is reported as a change
						// with no item key.
						case MAPI33.MapiNotifications.TableModified.EventType.TableChanged:
							changes.Add( new SyncObjectChangeDesc( SyncObjectChangeType.Changed, null, tableModified.Row ) );
							break;

						// Modified and deleted rows carry their key as the binary Index value; a
						// non-binary Index throws InvalidCastException, and the catch below drops
						// that notification.
						case MAPI33.MapiNotifications.TableModified.EventType.RowModified:
							changes.Add( new SyncObjectChangeDesc( SyncObjectChangeType.Changed, ( (MAPI33.MapiTypes.MapiBinary)tableModified.Index ).Value, tableModified.Row ) );
							break;

						// Added rows pass only the row data, with no key.
						case MAPI33.MapiNotifications.TableModified.EventType.RowAdded:
							changes.Add( new SyncObjectChangeDesc( SyncObjectChangeType.Added, null, tableModified.Row ) );
							break;

						case MAPI33.MapiNotifications.TableModified.EventType.RowDeleted:
							changes.Add( new SyncObjectChangeDesc( SyncObjectChangeType.Deleted, ( (MAPI33.MapiTypes.MapiBinary)tableModified.Index ).Value, null ) );
							break;
					}
				}
				catch( Exception exc )
				{
					Trace.WriteLineIf( App.TraceSwitch.TraceInfo, String.Format( "Error while processing a MAPI notification: {0}", Util.GetAllExceptionMessages( exc ) ), "MAPI EVENT EXCEPTION" );
				}
			}

			if( changes.Count > 0 )
				if( this.syncObjectsChanged != null )
					this.syncObjectsChanged( this, new SyncObjectChangeEventArgs( changes ) );

			return Error.Success;
		}
		#endregion

		#region events
		/// <summary>
		/// Order matters: MapiFolder reads the name at index 0 and the signature at index 1.
		/// </summary>
		private static readonly Tags[] getFolderTags = new Tags[]{ MAPI33.Tags.PR_DISPLAY_NAME_W, MAPI33.Tags.PR_MAPPING_SIGNATURE };

		//this implementaion has a serious problem -it is not thread safe
		private event SyncObjectsChangedEventHandler syncObjectsChanged;
		/// <summary>
		/// The first handler starts the table subscription and removing the last one ends it;
		/// Subscribe runs before the handler is added, so if it throws, no handler is attached.
		/// </summary>
		internal event SyncObjectsChangedEventHandler SyncObjectsChanged
		{
			add
			{
				if( syncObjectsChanged == null )
					Subscribe();

				this.syncObjectsChanged += value;
			}
			remove
			{
				this.syncObjectsChanged -= value;

				if( syncObjectsChanged == null )
					Unsubscribe();
			}
		}

		/// <summary>
		/// Raised from MapiFolder, inside the lock, when the resolved named-property tags change.
		/// </summary>
		internal event EventHandler NamedPropsChanged;

		/// <summary>
		/// Raised from MapiStore, inside the lock, when a saved store EID is missing from Folders
		/// and the default store has replaced it.
		/// </summary>
		internal event EventHandler ResetStoreReference;
		#endregion

		#endregion
	}

}
