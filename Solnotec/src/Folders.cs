/*
 * Builds a DataTable of the session's MAPI message stores and of the folders under each store's
 * IPM subtree, filling it on a thread-pool thread and tagging stores and well-known folders with a
 * SpecialFolder value. FillImpl reads the stores table in batches. AddStore adds a row for each
 * store, then walks that store's folder hierarchy depth-first through AddFolders, and each added
 * row raises FolderAdded. Before a store's folders are walked, the GetSpecialFoldersFrom overloads
 * fill the shared specialFolders map from entry-ID string to SpecialFolder; AddFolders reads this
 * map for each row, and AddStore discards it afterwards. The state field is guarded by the sync
 * lock and moves from Empty to Filling to Filled or Failed, and TableFilled reports the final
 * state.
 */
namespace Solnotec{using System;using System.Data;using System.Collections;using System.Collections.Specialized;using System.Windows.Forms;using System.Threading;using MAPI33;using MAPI33.Helpers;using MAPI33.MapiTypes;class Folders:SyncSchemaTDS.FoldersDataTable{static readonly Tags[]tagsSpecFolders=new Tags[]{Tags.PR_IPM_APPOINTMENT_ENTRYID,Tags.PR_IPM_CONTACT_ENTRYID,Tags.PR_IPM_JOURNAL_ENTRYID,Tags.PR_IPM_NOTE_ENTRYID,Tags.PR_IPM_TASK_ENTRYID,Tags.PR_IPM_DRAFTS_ENTRYID,
				(Tags)0x66300102,Tags.PR_IPM_OUTBOX_ENTRYID,(Tags)0x66310102,(Tags)0x668C0102,Tags.PR_IPM_SENTMAIL_ENTRYID,
				Tags.PR_IPM_SUBTREE_ENTRYID,Tags.PR_IPM_WASTEBASKET_ENTRYID,Tags.PR_REM_ONLINE_ENTRYID,Tags.PR_REM_OFFLINE_ENTRYID,Tags.PR_COMMON_VIEWS_ENTRYID,
				Tags.PR_VIEWS_ENTRYID,Tags.PR_FINDER_ENTRYID,(Tags)0x66250102,(Tags)0x66220102,
				Tags.PR_NON_IPM_SUBTREE_ENTRYID,(Tags)0x661E0102,(Tags)0x66230102,(Tags)0x66260102,
				(Tags)0x663B0102,(Tags)0x661F0102,(Tags)0x66290102,(Tags)0x66280102,
				Tags.PR_ADDITIONAL_REN_ENTRYIDS,(Tags)0x6632000B};HybridDictionary specialFolders;
		///<summary>
		///Gets the current state of the table.
		///</summary>
		///<value>The current state of the table.</value>
		internal SyncTableState State{get{SyncTableState result;lock(this.sync){result=this.state;}return result;}}
		#region FolderAdded event

		/// <summary>
		/// AddFolder raises this after the row is added and the lock is released, once for each
		/// store row and each folder row, on the thread doing the fill.
		/// </summary>
		internal event DataRowChangeEventHandler FolderAdded;

		#endregion

		#region TableFilled event

		/// <summary>
		/// OnFilled raises this at the end of FillImpl; SubscribeIfNotFilled adds handlers only
		/// while no fill has finished.
		/// </summary>
		internal event TableFilledEventHandler TableFilled;

		#endregion

		/// <summary>
		/// NextId hands out row Ids by atomic increment, so the first Id is 1; Rows.Clear does not
		/// reset it. Both constructors set state to Empty, so SubscribeIfNotFilled accepts handlers
		/// before any fill starts.
		/// </summary>
		int nextId=0;protected int NextId{get{return Interlocked.Increment(ref this.nextId);}}internal MapiSession Session{get{return(MapiSession)App.SyncController.Session;}}internal IMAPISession IMapiSession{get{return this.Session.IMapiSession;}}object sync=new object();SyncTableState state=SyncTableState.None;internal Folders(){this.state=SyncTableState.Empty;}internal Folders(DataTable table):base(table){this.state=SyncTableState.Empty;}private void Init(){}

		/// <summary>
		/// AddFolder holds sync only for the base add and raises FolderAdded outside it. FindByEid
		/// puts the entry-ID string into a Select filter and returns the first match or null.
		/// GetSpecialStore accepts only values below -1 and reuses a row already tagged with that
		/// value. Only for DefaultStore does it go further: it tags the row matching the session's
		/// default store, or else opens that store, adds it with AddStore and looks it up again.
		/// Failures are traced and return null. In GetSpecialFolder, StoreEntryId holds the store
		/// row's integer Id.
		/// </summary>
		protected override DataRow NewRowFromBuilder(DataRowBuilder builder){return new Folder(builder);}internal Folder NewFolder(){return(Folder)this.NewRow();}public override void AddFolder(SyncSchemaTDS.Folder row){lock(this.sync){base.AddFolder(row);}if(this.FolderAdded!=null)this.FolderAdded(this,new DataRowChangeEventArgs((DataRow)row,DataRowAction.Add));}protected override Type GetRowType(){return typeof(Folder);}internal Folder this[int index]{get{return(Folder)this.Rows[index];}}internal Folder FindById(int folderId){return(Folder)base.FindById(folderId);}internal Folder FindByEID(ENTRYID eid){if(eid==null||eid.Length==0)return null;return FindByEid(eid.ToString());}internal Folder FindByEid(string eid){Folder[]result=(Folder[])this.Select($"EntryId='{eid}'");if(result.Length>0)return result[0];return null;}internal Folder GetSpecialStore(SpecialFolder spec){if((int)spec>=-1)return null;Folder[]selection=(Folder[])this.Select($"SpecialFolder={(int)spec}");if(selection.Length>0)return selection[0];IMsgStore store=null;Value[]props=null;if(spec==SpecialFolder.DefaultStore){ENTRYID eid=EntryIds.Stores.Default(this.IMapiSession);if(eid!=null&&eid.Length>0){Folder folder=this.FindByEID(eid);if(folder!=null){folder.SpecialFolder=SpecialFolder.DefaultStore;return folder;}Error err=this.IMapiSession.OpenMsgStore(IntPtr.Zero,eid,IMsgStore.IID,IMAPISession.FLAGS.BestAccess,out store);if(MapiException.Succeeded(err)){using(store){err=store.GetProps(Folder.getStoreContTableTags,0,out props);if(!MapiException.Failed(err)){try{this.AddStore(props);return this.FindByEID(eid);}catch(Exception ex){System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceError,$"Could not add the default store to the folders table: {ex.Message}\n{ex.StackTrace}","TRACE");}}else System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceError,$"Could not get the default store's properties (0x{(int)err:X8}): {err}","TRACE");}}else System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceError,$"Could not open the default store (0x{(int)err:X8}): {err}","TRACE");}else System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceError,"Could not get the default store from the session.","ERROR");}return null;}internal Folder GetSpecialFolder(int storeId,SpecialFolder spec){if((int)spec<0)return this.GetSpecialStore(spec);Folder[]selection=(Folder[])this.Select($"StoreEntryId='{storeId}' AND SpecialFolder={(int)spec}");if(selection.Length>0)return selection[0];return null;}
		#region Fill, BeginFill, EndFill

		/// <summary>
		/// Only one fill may be pending: BeginFill throws while fillDlgt is set, and EndFill clears
		/// it even if EndInvoke rethrows. SubscribeIfNotFilled checks the state and subscribes
		/// under one lock, so the state cannot become Filled between those two steps.
		/// </summary>
		public virtual void Fill(){this.EndFill(this.BeginFill(null,null));}MethodInvoker fillDlgt;

		///<summary>
		///If the table is not filled yet, registers for the notification.
		///Method SubscribeIfNotFilled can be used to wait for the table to finish
		///filling itself.
		///</summary>
		///<param name="dlgt">Delegate to be invoked when the table is filled.</param>
		///<returns>True if the delegate was registered, false if the table is already filled.</returns>
		public bool SubscribeIfNotFilled(TableFilledEventHandler dlgt){bool result;lock(this.sync){switch(this.state){case SyncTableState.None:case SyncTableState.Empty:case SyncTableState.Filling:this.TableFilled+=dlgt;result=true;break;case SyncTableState.PartiallyFilled:case SyncTableState.Filled:result=false;break;case SyncTableState.Failed:throw new Exception("The communication with the calendar system failed. Please report this problem to technical support.");default:result=false;break;}}return result;}
		///<summary>
		///Begins an asynchronous Fill operation.
		///</summary>
		///<param name="callBack">An optional AsyncCallback delegate that gets executed when the Fill operation completes.</param>
		///<param name="state">A user-provided object that distinguishes this particular asynchronous Fill request from other requests.</param>
		///<returns>An IAsyncResult that represents the asynchronous Fill, which could still be pending.</returns>
		public IAsyncResult BeginFill(AsyncCallback callBack,object state){if(this.fillDlgt!=null)throw new InvalidOperationException("There is a Fill operation already enqueued.");lock(this.sync){this.state=SyncTableState.Filling;}this.fillDlgt=new MethodInvoker(this.FillImpl);return this.fillDlgt.BeginInvoke(callBack,state);}
		///<summary>
		///Waits for the pending asynchronous Fill to complete.
		///</summary>
		///<param name="ar">The reference to the pending asynchronous request to finish.</param>
		public void EndFill(IAsyncResult ar){try{this.fillDlgt.EndInvoke(ar);}finally{this.fillDlgt=null;}}
		///<summary>
		///Fires the TableFilled event.
		///</summary>
		public void OnFilled(){if(this.TableFilled!=null){TableFilledEventArgs args;lock(this.sync){args=new TableFilledEventArgs(this.state);}this.TableFilled(this,args);}}protected void FillImpl(){try{this.Rows.Clear();
				// App.StopThreads is polled with a zero timeout between MAPI calls. Returning on
				// it skips OnFilled, so the state stays Filling and TableFilled is not raised. Any
				// exception outside the per-row handler sets Failed, and OnFilled still runs.
				IMAPITable storesTable;System.Diagnostics.Trace.WriteLineIf(App.MapiTrace.TraceInfo,"calling: IMapiSession.GetMsgStoresTable( 0, out storesTable )","MAPI TRACE");MapiException.Call(this.IMapiSession.GetMsgStoresTable(0,out storesTable ),this.IMapiSession);using(storesTable){if(App.StopThreads.WaitOne(0,false))return;// if stopping, return
				// The columns follow Folder.getStoreContTableTags in the order AddStore expects.
				// Column 0 must be binary for a row to be used, column 2 gives the name for error
				// traces, 3 is the default-store flag and 4 is the provider UID.
				Value[,]rows=null;Value[]row=new Value[Folder.getStoreContTableTags.Length];System.Diagnostics.Trace.WriteLineIf(App.MapiTrace.TraceInfo,"calling: storesTable.SetColumns(Folder.getStoreContTableTags, IMAPITable.FLAGS.Default)","MAPI TRACE");MapiException.Call(storesTable.SetColumns(Folder.getStoreContTableTags,IMAPITable.FLAGS.Default),storesTable);if(App.StopThreads.WaitOne(0,false))return;// if stopping, return

				// rows is two-dimensional, and its Length counts cells, so dividing by the column
				// count gives the row count: 8 rows of 5 columns give 40/5 = 8. The loop ends when
				// QueryRows returns no rows.
				System.Diagnostics.Trace.WriteLineIf(App.MapiTrace.TraceInfo,"Series of MAPI calls:\n\tstoresTable.QueryRows(8, 0, out rows);","MAPI TRACE");do{rows=null;System.Diagnostics.Trace.WriteLineIf(App.MapiTrace.TraceVerbose,"calling: storesTable.QueryRows(8, 0, out rows)","MAPI TRACE");if(MapiException.Call(storesTable.QueryRows(8,0,out rows),storesTable) && rows!=null && rows.Length>0) {for(int rowCount=0;rowCount < rows.Length/Folder.getStoreContTableTags.Length;rowCount++) {try {if(App.StopThreads.WaitOne(0,false))return;if(rows[rowCount,0]is MapiBinary) {for(int colCount=0;colCount < Folder.getStoreContTableTags.Length;colCount++)row[colCount]=rows[rowCount,colCount];this.AddStore(row);}}
							catch(Exception ex) {
								// A failing store is traced and skipped, so one unreadable store
								// does not fail the whole fill.
								string name="Unknown";
								if(rows[rowCount,2]is MapiString) name=(rows[rowCount,2]as MapiString).Value;
								System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceError,$"Error reading data from store '{name}': {ex.Message}\n{ex.StackTrace}","EXCEPTION");
							}
						}
					}
				}while(rows!=null && rows.Length > 0);lock(this.sync){this.state=SyncTableState.Filled;}}}catch(Exception x){System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceError,Util.GetAllExceptionMessages(x),"TRACE");lock(this.sync){this.state=SyncTableState.Failed;}}this.OnFilled();}

		#endregion

		/// <summary>
		/// Populate returns null for an unusable row, and then nothing is added. The default-store
		/// flag takes precedence; otherwise the provider UID is compared with three known provider
		/// GUIDs. A store row's StoreEntryId is its own Id. If opening or walking the store throws,
		/// the store row is deleted, the deletion is accepted and the exception is rethrown.
		/// specialFolders is reset only after success.
		/// </summary>
		private ENTRYID AddStore(Value[]row){Folder folder=this.NewFolder();ENTRYID eid=folder.Populate(row);if(eid!=null){folder.Id=this.NextId;Value val=row[3]/*isDefaultStore*/;if(val is MapiBoolean && ((MapiBoolean)val).Value)folder.SpecialFolder=SpecialFolder.DefaultStore;else{val=row[4]/*ProviderUID*/;if(val is MapiBinary) {if(new Guid(((MapiBinary)val).Value)==new Guid(WellKnownValues.PR_MDB_PROVIDER.PrimaryUserGuid))folder.SpecialFolder=SpecialFolder.PrivateStore;else if(new Guid(((MapiBinary)val).Value)==new Guid(WellKnownValues.PR_MDB_PROVIDER.PersonalGuid))folder.SpecialFolder=SpecialFolder.PersonalStore;else if(new Guid(((MapiBinary)val).Value)==new Guid(WellKnownValues.PR_MDB_PROVIDER.PublicGuid))folder.SpecialFolder=SpecialFolder.PublicStore;}}folder.StoreEntryId=folder.Id;this.AddFolder(folder);IMsgStore store=null;try{System.Diagnostics.Trace.WriteLineIf(App.MapiTrace.TraceInfo,"calling: IMapiSession.OpenMsgStore( IntPtr.Zero, eid, IMsgStore.IID, IMAPISession.FLAGS.BestAccess, out msgStore )","MAPI TRACE");MapiException.Call(this.IMapiSession.OpenMsgStore(IntPtr.Zero,eid,IMsgStore.IID,IMAPISession.FLAGS.BestAccess,out store),this.IMapiSession);using(store){ENTRYID ipmSub=EntryIds.Folders.IpmSubtree(store);if(ipmSub==null)throw new Exception("Could not get the IpmSubtree folder's EID.");MAPI.TYPE type;IUnknown unk;
				// GetSpecialFoldersFrom must run before AddFolders because it creates the map that
				// AddFolders reads for each row. The IPM subtree folder gets no row; its children
				// are added with the store row as both parent and store.
				System.Diagnostics.Trace.WriteLineIf(App.MapiTrace.TraceInfo,"calling: msgStore.OpenEntry( ipmSub, Guid.Empty, IMsgStore.FLAGS.Default, out type, out unk)","MAPI TRACE");MapiException.Call(store.OpenEntry(ipmSub,@Guid.Empty,IMsgStore.FLAGS.Default,out type,out unk),store);GetSpecialFoldersFrom(store);using(unk)using(IMAPIFolder parentFolder=(IMAPIFolder)unk){AddFolders(parentFolder,folder.Id,folder.Id);}}}catch{folder.Delete();folder.AcceptChanges();throw;}this.specialFolders=null;}return eid;}private void AddFolders(IMAPIFolder parentFolder,int parentId,int id){
			// Each child gets its row before the walk recurses into it, so the walk is
			// depth-first; parentId names the row's parent, and id stays the store row's Id for
			// the whole walk.
			System.Diagnostics.Trace.WriteLineIf(App.MapiTrace.TraceInfo,"calling: parentFolder.GetHierarchyTable(0, out hierTable)","MAPI TRACE");IMAPITable table=null;MapiException.Call(parentFolder.GetHierarchyTable(0,out table),parentFolder);using(table){if(App.StopThreads.WaitOne(0,false))return;// if stopping, return
			// As with stores, column 0 of a hierarchy row must be binary for the row to be used.
			Value[,]rows=null;System.Diagnostics.Trace.WriteLineIf(App.MapiTrace.TraceInfo,"calling: hierTable.SetColumns(Folder.getFolderContTableTags, IMAPITable.FLAGS.Default)","MAPI TRACE");MapiException.Call(table.SetColumns(Folder.getFolderContTableTags,IMAPITable.FLAGS.Default),table);if(App.StopThreads.WaitOne(0,false))return;// if stopping, return
			Value[]row=new Value[Folder.getFolderContTableTags.Length];

			// Rows are read 4 at a time. A stop request returns from one level, and each caller
			// returns at its own next StopThreads check.
			System.Diagnostics.Trace.WriteLineIf(App.MapiTrace.TraceInfo,"Series of MAPI calls:\n\thierTable.QueryRows(4, 0, out rows);\n\tparentFolder.OpenEntry( eid, Guid.Empty, IMAPIContainer.FLAGS.BestAccess, out type, out unk)","MAPI TRACE");do{rows=null;System.Diagnostics.Trace.WriteLineIf(App.MapiTrace.TraceVerbose,"calling: hierTable.QueryRows(4, 0, out rows)","MAPI TRACE");if(MapiException.Call(table.QueryRows(4,0,out rows),table) && rows!=null && rows.Length>0) {for(int rowCount=0;rowCount < rows.Length/Folder.getFolderContTableTags.Length;rowCount++) {try {if(App.StopThreads.WaitOne(0,false))return;// if stopping, return
						// A folder whose EntryId is not in specialFolders keeps its SpecialFolder
						// unchanged. The row is added before its subfolders, so their parent Id
						// already exists.
						if(rows[rowCount,0]is MapiBinary) {for(int colCount=0;colCount < Folder.getFolderContTableTags.Length;colCount++)row[colCount]=rows[rowCount,colCount];Folder folder=this.NewFolder();ENTRYID eid=folder.Populate(row,parentId);if(eid!=null) {object val=this.specialFolders[folder.EntryId];if(val!=null)folder.SpecialFolder=(SpecialFolder)val;folder.Id=this.NextId;folder.StoreEntryId=id;this.AddFolder(folder);MAPI.TYPE type;IUnknown unk;
									// If opening or walking a folder throws, the catch below
									// traces it and skips only that folder's subtree, and its row
									// stays in the table.
									System.Diagnostics.Trace.WriteLineIf(App.MapiTrace.TraceVerbose,"calling: parentFolder.OpenEntry( eid, Guid.Empty, IMAPIContainer.FLAGS.BestAccess, out type, out unk)","MAPI TRACE");MapiException.Call(parentFolder.OpenEntry(eid,@Guid.Empty,IMAPIContainer.FLAGS.BestAccess,out type,out unk),parentFolder);using(unk)using(IMAPIFolder subFolder=(IMAPIFolder)unk){this.AddFolders(subFolder,folder.Id,id);}}}}
					catch(Exception x){System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceError,$"Error reading folder data from MAPI: {x.Message}\n{x.StackTrace}","EXCEPTION");}}}}while(rows!=null && rows.Length > 0);}}private void GetSpecialFoldersFrom(IMsgStore msgStore){if(this.specialFolders==null)this.specialFolders=new HybridDictionary(50);Value[]props;
			// Three sources are read in turn, each in its own try so one failure does not stop the
			// others: the store's properties, its root folder, and then the inbox. A later write
			// replaces an earlier one for the same entry ID. Each source tries one GetProps call
			// for the whole tag list and falls back to reading the tags one at a time.
			try{this.GetSpecialFoldersFrom(msgStore,out props);}catch(Exception x){System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceInfo,"Failed to get all special folders from the store: "+x.Message,"EXCEPTION");}try{MAPI.TYPE type;IUnknown unk;
				// A null entry ID opens the root folder. The inbox comes from the IPM receive
				// folder; when its Flag or Flag1 is nonzero, its ID is replaced by the PR_ENTRYID
				// read from the opened folder. A tag's position in tagsSpecFolders becomes its
				// SpecialFolder value, and array items add their index: three items at position 28
				// map to 28, 29 and 30. The single-call path stops one short of the last tag.
				System.Diagnostics.Trace.WriteLineIf(App.MapiTrace.TraceInfo,"calling: msgStore.OpenEntry(null, Guid.Empty, IMsgStore.FLAGS.BestAccess, out type, out unk)","MAPI TRACE");MapiException.Call(msgStore.OpenEntry(null,@Guid.Empty,IMsgStore.FLAGS.BestAccess,out type,out unk),msgStore);using(unk){this.GetSpecialFoldersFrom(unk,out props);}
			}catch(Exception x){System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceInfo,"Failed to get all special folders from the root folder: "+x.Message,"EXCEPTION");}try{ENTRYID inboxEid=null;string msgClass;System.Diagnostics.Trace.WriteLineIf(App.MapiTrace.TraceInfo,"calling: msgStore.GetReceiveFolder(\"IPM\", IMsgStore.FLAGS.Default, out inboxEid, out msgClass)","MAPI TRACE");MapiException.Call(msgStore.GetReceiveFolder("IPM",IMsgStore.FLAGS.Default,out inboxEid,out msgClass),msgStore);if(inboxEid.Flag!=0||inboxEid.Flag1!=0) {MAPI.TYPE type;IUnknown unk;Value val=null;System.Diagnostics.Trace.WriteLineIf(App.MapiTrace.TraceInfo,"calling: msgStore.OpenEntry(inboxEid, Guid.Empty, IMsgStore.FLAGS.BestAccess, out type, out unk)","MAPI TRACE");MapiException.Call(msgStore.OpenEntry(inboxEid,@Guid.Empty,IMsgStore.FLAGS.BestAccess,out type,out unk),msgStore);using(unk)using(IMAPIProp mapiProp=(IMAPIProp)unk)Property.Get(mapiProp,Tags.PR_ENTRYID,out val);if(val is MapiBinary)inboxEid=ENTRYID.Create(((MapiBinary)val).Value);}if(inboxEid!=null) {this.specialFolders[inboxEid.ToString()]=SpecialFolder.Inbox;MAPI.TYPE type;IUnknown unk;System.Diagnostics.Trace.WriteLineIf(App.MapiTrace.TraceInfo,"calling: msgStore.OpenEntry(inboxEid, Guid.Empty, IMsgStore.FLAGS.BestAccess, out type, out unk)","MAPI TRACE");MapiException.Call(msgStore.OpenEntry(inboxEid,@Guid.Empty,IMsgStore.FLAGS.BestAccess,out type,out unk),msgStore);using(unk){this.GetSpecialFoldersFrom(unk,out props);}}}catch(Exception x){System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceInfo,"Failed to get all special folders from the inbox: "+x.Message,"EXCEPTION");}}private void GetSpecialFoldersFrom(IMsgStore store,out Value[]props){Error err;if(!MapiException.Failed(err=store.GetProps(tagsSpecFolders,0,out props))) {GetSpecialFoldersFrom(props);return;}System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceVerbose,"Failed to get all special folders at once, trying one by one: "+err.ToString(),"WARNING");GetSpecialFoldersFrom(store,tagsSpecFolders);}private void GetSpecialFoldersFrom(IUnknown cont,out Value[]props){using(IMAPIProp container=(IMAPIProp)cont){GetSpecialFoldersFrom(container,out props);}}private void GetSpecialFoldersFrom(IMAPIProp container,out Value[]props){Error err;if(!MapiException.Failed(err=container.GetProps(tagsSpecFolders,0,out props))) {GetSpecialFoldersFrom(props);return;}System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceVerbose,"Failed to get all special folders at once, trying one by one: "+err.ToString(),"WARNING");GetSpecialFoldersFrom(container,tagsSpecFolders);}private void GetSpecialFoldersFrom(Value[]props){for(int i=0;i < props.Length-1;++i) {if(props[i]is MapiError)continue;if(props[i]is MapiBinary)this.specialFolders[((MapiBinary)props[i]).ToString()]=(SpecialFolder)i;else if(props[i]is MapiBinaryArray) {for(int j=0;j<((MapiBinaryArray)props[i]).Value.Length;++j)this.specialFolders[new MapiBinary((byte[])((MapiBinaryArray)props[i]).Value[j]).ToString()]=(SpecialFolder)(i+j);}}}private void GetSpecialFoldersFrom(IMAPIProp container,Tags[]tags){Value val=null;for(int i=0;i < tags.Length;++i) {Property.Get(container,tags[i],out val);if(val is MapiError)continue;if(val is MapiBinary)this.specialFolders[((MapiBinary)val).ToString()]=(SpecialFolder)i;else if(val is MapiBinaryArray) {for(int j=0;j < ((MapiBinaryArray)val).Value.Length;++j)this.specialFolders[new MapiBinary((byte[])((MapiBinaryArray)val).Value[j]).ToString()]=(SpecialFolder)(i+j);}}}private void GetSpecialFoldersFrom(IMsgStore container,Tags[]tags){Value val=null;for(int i=0;i < tags.Length;++i) {Property.Get(container,tags[i],out val);if(val is MapiError)continue;if(val is MapiBinary)this.specialFolders[((MapiBinary)val).ToString()]=(SpecialFolder)i;else if(val is MapiBinaryArray) {for(int j=0;j < ((MapiBinaryArray)val).Value.Length;++j)this.specialFolders[new MapiBinary((byte[])((MapiBinaryArray)val).Value[j]).ToString()]=(SpecialFolder)(i+j);}}}}}
