/*
 * Maps tasks in a MAPI folder onto rows of a typed data table, reads their text bodies, and writes
 * row changes back as MAPI messages. Task is a data row: Populate fills it from a contents-table
 * row, and Save either creates a new message or opens the existing one by entry id and writes its
 * properties. The column tag list is static and shared by every row; it holds nothing until
 * AddContentsTableTags runs, so that call must come before Populate or Save. The message store,
 * folder and session come from the owning Tasks table and the application's sync controller.
 */
namespace Solnotec {
	using System;
	using System.Collections;
	using System.Diagnostics;
	using System.IO;
	using System.Management;
	using System.Runtime.InteropServices;
	using System.Security.Principal;
	using System.Text;
	using System.Windows.Forms;
	using MAPI33;
	using MAPI33.EDK;
	using MAPI33.Helpers;
	using MAPI33.MapiTypes;
	using Microsoft.Win32;

	internal class Task: SyncSchemaTDS.Task {
		/// <summary>
		/// Each member's value is the position of its property in the combined GetContentsTableTags
		/// array, so the enum order must match that array's order.
		/// </summary>
		private enum TagNdx {
			EntryId,
			LongTermEntryId,
			InstanceKey,
			SenderName,
			SenderEmailAdr,
			SenderAdrType,
			Subject,
			MessageFlags,
			Importance,
			HasAttach,
			DueDate,
			StartDate,
			Status,
			Complete,
			Categories,
			OLInternalVersion,
			OLVersion,
			PercentComplete,
            /// <summary>
            /// Members from DueDate through AccompliceId point past the fixed base tags and into
            /// the tags passed to AddContentsTableTags.
            /// </summary>
            AccompliceId
			}
		/// <summary>
		/// Written as the message class of every task message that Save creates.
		/// </summary>
		private const string mapiMessageClass = "IPM.Task";
		/// <summary>
		/// Static, so the last Outlook version values read by Populate are stamped on every new
		/// message Save creates afterwards.
		/// </summary>
		private static int olInternalVersion;
		private static string olVersion;
		private bool mapiNotification = false;
		/// <summary>
		/// Shared by every row; each constructed Task takes the next value, so ids stay unique only
		/// within one process run.
		/// </summary>
		private static int nextId = 0;
        /// <summary>
        /// Stays null until AddContentsTableTags runs; the TagNdx lookups in Save and Populate
        /// depend on it.
        /// </summary>
        private static Tags[] getContentsTableTags = null;
        /// <summary>
        /// These ten tags fill TagNdx positions 0 through 9 (EntryId through HasAttach).
        /// </summary>
        private static readonly MAPI33.Tags[] GetContentsTableTags0 = new MAPI33.Tags[] { 
            Tags.EntryId
			, Tags.LongTermEntryID
			, Tags.InstanceKey
			, Tags.SenderName
			, Tags.SenderEmailAddress
			, Tags.SenderAddressType
			, Tags.Subject
			, Tags.MessageFlags
			, Tags.Importance
			, Tags.HasAttach
            };

		internal static Tags[]	GetContentsTableTags	{ 
            get {return getContentsTableTags;} }

		/// <summary>
		/// Builds a new array with the ten base tags first and the given tags appended in order.
		/// Each call replaces the array rather than adding to it. The given tags must follow TagNdx
		/// from DueDate onwards, so nine tags fill positions 10 through 18; a shorter array leaves
		/// the later TagNdx lookups out of range.
		/// </summary>
		internal static void AddContentsTableTags( Tags[] tags )
		{
			getContentsTableTags = new Tags[GetContentsTableTags0.Length+tags.Length];
			Array.Copy( GetContentsTableTags0, getContentsTableTags, GetContentsTableTags0.Length );
			for (int t = 0; t < tags.Length; ++t) {
				getContentsTableTags[GetContentsTableTags0.Length+t] = tags[t];
				}
		}
		internal Task(System.Data.DataRowBuilder rb):base(rb) {
			base.Id = nextId++;
			}

		internal MapiSession	Session	{ get {return (MapiSession)App.SyncController.Session;}}
		internal IMAPISession	IMapiSession	{ get {return Session.IMapiSession;} }
		internal IMsgStore		MapiStore		{ get {return ((Tasks)this.Table).MapiStore;} }
		internal IMAPIFolder	MapiFolder		{ get {return ((Tasks)this.Table).MapiFolder;} }
		internal bool			MapiNotification { get {return mapiNotification;} }
		/// <summary>
		/// The setter always throws, so the only way to set an id is the constructor.
		/// </summary>
		public override int Id { get { return base.Id; } set { throw new InvalidOperationException("The property Id is read-only."); } }
		/// <summary>
		/// Storing the entry id also stores its hash, which keeps HashEntryId consistent with
		/// EntryId.
		/// </summary>
		public override byte[] EntryId { get { return base.EntryId; } set {
			base.EntryId = value;
			base.HashEntryId = ByteArrayExt.GetHashCode( value );
			} }
		public override int HashEntryId { get { return base.HashEntryId; } }
		/// <summary>
		/// Same pattern as EntryId: the hash is recomputed on every assignment.
		/// </summary>
		public override byte[] InstanceKey { get {return base.InstanceKey;} set {
			base.InstanceKey = value;
			base.HashInstanceKey = ByteArrayExt.GetHashCode( value );
			} }
		public override int HashInstanceKey { get { return base.HashInstanceKey;} }
		internal SyncImportance Importance { get { return (SyncImportance)base.Importance; } set { base.Importance = (int)value; } }
		internal SyncTaskStatus Status		{ get { return (SyncTaskStatus)base.Status;} set { base.Status = (int)value; } }

		/// <summary>
		/// Opens this row's message through the session by entry id with best access. It first asks
		/// for IMessageRaw, and only when that returns a nonzero error does it ask again for
		/// IMessage, passing that result to MapiException.Call with the session.
		/// </summary>
		internal IMessage GetMapiMessage() {
			MAPI.TYPE msgType;
			IUnknown iUnknown;
			ENTRYID eid = ENTRYID.Create( this.EntryId );

			Trace.WriteLineIf( App.MapiTrace.TraceInfo, "calling: IMapiSession.OpenEntry( eid, IMessageRaw.IID, IMAPISession.FLAGS.BestAccess, out type, out unknown )", "MAPI TRACE");
			Error error = this.IMapiSession.OpenEntry( eid, IMessageRaw.IID
				, IMAPISession.FLAGS.BestAccess, out msgType, out iUnknown );
			Trace.WriteLineIf( App.MapiTrace.TraceInfo, "returned: " + error, "MAPI TRACE");
			if (error != 0) {
				Trace.WriteLineIf( App.MapiTrace.TraceInfo, "calling: IMapiSession.OpenEntry(eid, IMessage.IID, IMAPISession.FLAGS.BestAccess, out type, out unknown)", "MAPI TRACE");
				MapiException.Call( 
					this.IMapiSession.OpenEntry( eid, IMessage.IID
					, IMAPISession.FLAGS.BestAccess, out msgType, out iUnknown )
					, this.IMapiSession );
				}
			// The interface obtained from OpenEntry is cast to IMessage before the IUnknown
			// reference is disposed and cleared.
			IMessage message = (IMessage)iUnknown;
			iUnknown.Dispose(); iUnknown = null;
			return message;
			}
		/// <summary>
		/// Fills the row from a contents-table row in GetContentsTableTags order; false when the
		/// row has no entry id. The long-term entry id is kept when the table gives one.
		/// </summary>
		internal bool Populate( Value[] row ) {
			// The long-term entry id is preferred, and the short entry id is used only when the
			// long-term column is not binary.
			Value eid = row[(int)TagNdx.LongTermEntryId] is MapiBinary ? row[(int)TagNdx.LongTermEntryId] : row[(int)TagNdx.EntryId];
			if (!(eid is MapiBinary)) return false;
			this.EntryId = ((MapiBinary)eid).Value;
			// When the table gives no instance key, the entry id is used instead, so
			// HashInstanceKey still gets a value.
			this.InstanceKey = row[(int)TagNdx.InstanceKey] is MapiBinary key ? key.Value : this.EntryId;
			// A Unicode subject is tried first, then an 8-bit subject, and otherwise the subject
			// is empty.
			this.Subject = row[(int)TagNdx.Subject] is MapiUnicode s ? s.Value : row[(int)TagNdx.Subject] is MapiString a ? a.Value : string.Empty;
			this.Importance = row[(int)TagNdx.Importance] is MapiInt32 imp ? (SyncImportance)imp.Value : SyncImportance.Normal;
			if (row[(int)TagNdx.DueDate] is MapiSysTime due) this.DueDate = due.Value; else this.SetDueDateNull();
			this.Status = row[(int)TagNdx.Status] is MapiInt32 st ? (SyncTaskStatus)st.Value : SyncTaskStatus.NotStarted;
			this.Complete = row[(int)TagNdx.Complete] is MapiBoolean c && c.Value;
			this.PercentComplete = row[(int)TagNdx.PercentComplete] is MapiDouble p ? p.Value : 0d;
			this.Categories = row[(int)TagNdx.Categories] is MapiUnicodeArray cat ? string.Join(", ", cat.Value) : string.Empty;
			this.ActivityId = row[(int)TagNdx.AccompliceId] is MapiInt32 id ? id.Value : Controller.NULLID;
			// These only overwrite the static version fields when the row has them, so a row
			// without them keeps the values from an earlier row.
			if (row[(int)TagNdx.OLInternalVersion] is MapiInt32 iv) olInternalVersion = iv.Value;
			if (row[(int)TagNdx.OLVersion] is MapiUnicode v) olVersion = v.Value;
			return true;
			}
		internal void Open( IWin32Window wnd ) {
			}
		/// <summary>
		/// When the row state is Added, a new message is created in the folder; otherwise the
		/// existing message is opened. All properties go into one SetProps call followed by
		/// SaveChanges. Any exception is written to the trace and not rethrown, so callers are not
		/// told when a save fails.
		/// </summary>
		internal void Save() {
			IMessage msg = null;
			try {
				if (RowState == System.Data.DataRowState.Added) {
					Trace.WriteLineIf( App.MapiTrace.TraceInfo, "calling: MapiFolder.CreateMessage(Guid.Empty, IMAPIFolder.FLAGS.Default, out msg)", "MAPI TRACE");
					MapiException.Call(
						MapiFolder.CreateMessage(Guid.Empty, IMAPIFolder.FLAGS.Default, out msg)
						, MapiFolder );
					}
				else {
					msg = GetMapiMessage( );
					}
				try {
					ArrayList props = new ArrayList();
					// The code reads the session's user properties by position: 0 is the sender
					// entry id, 1 the name, 2 the address type and 3 the e-mail address.
					Value[] usrProps = ((MapiSession)App.SyncController.Session).UserProperties;
                    DeliberateException.Throw( "tsu", "After Value[]			usrProps = App.SyncController.UserProperties;" );
					if (RowState == System.Data.DataRowState.Added) {
						// The version properties are written only when Populate has stored both a
						// positive internal version and a non-empty version string.
						if (olInternalVersion > 0 && olVersion != null && olVersion.Length > 0) {
							props.Add( new MapiInt32( getContentsTableTags[(int)TagNdx.OLInternalVersion], olInternalVersion ) );
							props.Add( new MapiUnicode( getContentsTableTags[(int)TagNdx.OLVersion], olVersion ) );
							}
						props.Add( new MapiString( Tags.MessageClass, mapiMessageClass ) );
						props.Add( new MapiInt32( Tags.MessageFlags, 0x00000008 ) );
						props.Add( new MapiString( Tags.SenderAddressType, ((MapiString)usrProps[2]).Value ) );
						props.Add( new MapiUnicode( Tags.SenderEmailAddress, ((MapiUnicode)usrProps[3]).Value ) );
						props.Add( new MapiBinary( Tags.SenderEntryId, ((MapiBinary)usrProps[0]).Value ) );
						props.Add( new MapiUnicode( Tags.SenderName, ((MapiUnicode)usrProps[1]).Value ) );
						props.Add( new MapiString( Tags.Body, string.Empty ) );
						}
                    if (this.ActivityId != Controller.NULLID) {
                        props.Add( new MapiInt32( GetContentsTableTags[(int)TagNdx.AccompliceId], ActivityId ) );
                        }
					props.Add( new MapiUnicode( GetContentsTableTags[(int)TagNdx.Subject], this.Subject ) );
					props.Add( new MapiInt32( GetContentsTableTags[(int)TagNdx.Importance], (int)this.Importance ) );
					props.Add( new MapiInt32( GetContentsTableTags[(int)TagNdx.Status], (int)this.Status ) );
					props.Add( new MapiBoolean( GetContentsTableTags[(int)TagNdx.Complete], this.Complete ) );
					props.Add( new MapiInt32( Tags.Sensitivity, 0 ) );
					// Keeps the completion flag and the percentage consistent. For example,
					// Complete true with 0.5 becomes 1, and Complete false with 1 becomes 0. A
					// value that already agrees is not written at all.
					if ((Complete && this.PercentComplete != 1d) || (!Complete && this.PercentComplete == 1d)) {
						this.PercentComplete = Complete ? 1f : 0f;
						props.Add( new MapiDouble( GetContentsTableTags[(int)TagNdx.PercentComplete], this.PercentComplete) );
						}
					if (!this.IsDueDateNull()) {
						props.Add( new MapiSysTime( GetContentsTableTags[(int)TagNdx.DueDate], this.DueDate ) );
						}
					if (Categories != null && Categories.Length > 0) {
						// A value such as "Home, Work" is split on commas and trimmed to the
						// values "Home" and "Work".
						string[] values = Categories.Split(new char[]{','});
						for (int v = 0; v < values.Length; ++v) {
							values[v] = values[v].Trim();
							}
						props.Add( new MapiUnicodeArray( getContentsTableTags[(int)TagNdx.Categories], values ) );
						}
					else if (RowState != System.Data.DataRowState.Added) {
						Property.Delete( msg, getContentsTableTags[(int)TagNdx.Categories] );
						}
					Trace.WriteLineIf( App.MapiTrace.TraceInfo, "calling: msg.SetProps((Value[])props.ToArray( typeof(Value) ), out problems)", "MAPI TRACE");
					MapiException.Call( 
						msg.SetProps((Value[])props.ToArray(typeof(Value)), out MAPI33.SPropProblem[] soc)
						, msg );
					Trace.WriteLineIf( App.MapiTrace.TraceInfo, "calling: msg.SaveChanges(IMAPIProp.FLAGS.Default)", "MAPI TRACE");
					MapiException.Call( 
						msg.SaveChanges(IMAPIProp.FLAGS.Default)
						, msg );
					// After a new row's message is saved, the parameterless Delete, which is not
					// this class's Delete(bool), is called on the row.
					if( this.RowState == System.Data.DataRowState.Added )
						this.Delete();
				}
				finally {
					msg?.Dispose();
					}
				}
			catch(Exception ex) {
				Trace.WriteLineIf(App.TraceSwitch.TraceError, $"Error saving a task: {ex.Message}\n{ex.StackTrace}", "EXCEPTION");
				}
		}
		/// <summary>
		/// Passing true sets the read flag with the default flags; passing false clears it.
		/// </summary>
		internal void SetRead( bool readValue ) {
			IMessage msg = GetMapiMessage( );
			if (msg == null) {
				return;
				}
			using (msg) {
				Trace.WriteLineIf( App.MapiTrace.TraceInfo, "calling: message.SetReadFlag(readValue ? IMessage.FLAGS.Default : IMessage.FLAGS.ClearReadFlag)", "MAPI TRACE");
				MapiException.Call(
					msg.SetReadFlag( readValue ? IMessage.FLAGS.Default : IMessage.FLAGS.ClearReadFlag )
					, msg );
				}
			}
		/// <summary>
		/// When the flag is true, the message is moved to the store's Deleted Items folder through
		/// MoveToFolder. Otherwise it is deleted from its folder outright. Failures are written to
		/// the trace and not rethrown.
		/// </summary>
		internal void Delete( bool moveToDeletedFolder )
        {
            try
            {
                if (moveToDeletedFolder)
                {
                    this.MoveToFolder(EntryIds.Folders.DeletedItems(this.MapiStore).ToString());
                }
                else
                {
                    Trace.WriteLineIf(App.MapiTrace.TraceInfo, "calling: MapiFolder.DeleteMessages( new ENTRYID[] { ENTRYID.Create(EntryId) }, IntPtr.Zero, null, IMAPIFolder.FLAGS.Default)", "MAPI TRACE");
                    MapiException.Call(
                          this.MapiFolder.DeleteMessages(new ENTRYID[] { ENTRYID.Create(EntryId) }, IntPtr.Zero, null, IMAPIFolder.FLAGS.Default)
                       , MapiFolder);
                }
            }
            catch (Exception e)
            {
                Trace.WriteLineIf(App.TraceSwitch.TraceError, $"Error deleting an e-mail message: {e.Message}", "EXCEPTION");
            }
        }

        /// <summary>
        /// The parameter holds the target folder's entry id as a string and hides the EntryId
        /// property, which is why the message itself is referred to as this.EntryId. The folder is
        /// opened from the store and passed to CopyMessages with the move flag.
        /// </summary>
        internal void MoveToFolder( string EntryId ) {
			IUnknown folder;
			MAPI.TYPE type;
			try {
				Trace.WriteLineIf(App.MapiTrace.TraceInfo, "calling: MapiStore.OpenEntry( ENTRYID.Create(EntryId), Guid.Empty, IMsgStore.FLAGS.BestAccess, out type,  out folder)", "MAPI TRACE");
				MapiException.Call( MapiStore.OpenEntry( ENTRYID.Create(EntryId), Guid.Empty, IMsgStore.FLAGS.BestAccess, out type, out folder), MapiStore );
				using (folder) {
					Trace.WriteLineIf(App.MapiTrace.TraceInfo, "calling: MapiFolder.CopyMessages( new ENTRYID[] { ENTRYID.Create(this.EntryId) }, Guid.Empty, folder, IntPtr.Zero, null, IMAPIFolder.FLAGS.MessageMove)", "MAPI TRACE");
					MapiException.Call(
						this.MapiFolder.CopyMessages(new ENTRYID[]{ ENTRYID.Create( this.EntryId )}, Guid.Empty, folder, IntPtr.Zero, null, IMAPIFolder.FLAGS.MessageMove)
						, this.MapiFolder 
						);
				}
			}
		catch(Exception e ) {
			Trace.WriteLineIf( App.TraceSwitch.TraceError, e.Message +"\n" + e.StackTrace, "EXCEPTION");
			}
		}
		/// <summary>
		/// The RTF and plain bodies are brought into step first. The plain-text property is then
		/// requested, asking for Unicode and retrying with default flags when Unicode is not
		/// supported. A returned string is truncated to maxLength and returned. When no string is
		/// returned, the body is read as a stream instead. The method returns null on any error.
		/// </summary>
		internal string GetPlainTextBody( int maxLength ) {
			Value[] values;
			try {
				IMessage msg = GetMapiMessage();
				if (msg == null) {
					return null;
					}
				using (msg) {
					SyncPlainRTFTexts( msg );
					bool unicodeStream = true;
					Error error = msg.GetProps( new Tags[]{Tags.PlainText, Tags.PlainTextCodepage}, IMAPIProp.FLAGS.Unicode, out values);
					if (error == MAPI33.Error.NoSupport) {
						Trace.WriteLineIf(App.TraceSwitch.TraceWarning, "Error calling IMessage.GetProps: " + error.ToString(), "RETRY");
						error = msg.GetProps( new Tags[]{Tags.PlainText, Tags.PlainTextCodepage}
							, IMAPIProp.FLAGS.Default, out values);
						}
					if (error == 0 || error == MAPI33.Error.ErrorsReturned) {
						if (values[0] is MapiString) {
							return Util.TruncateString( ((MapiString)values[0]).Value, maxLength );
							}
						}
					// A code page of 0 later selects ASCII for an 8-bit body stream.
					int codePage = values[1] is MapiInt32 ? ((MapiInt32)values[1]).Value : 0;
					// A stream on the plain-text property is taken to be UTF-16. If it cannot be
					// opened, the Body property is used as an 8-bit stream.
					if (msg.OpenProperty( Tags.PlainText, MAPI33.IStream.IID, 0, IMAPIProp.FLAGS.Default, out IUnknown unk)
						!= 0) {
						unicodeStream = false;
						if (msg.OpenProperty( Tags.Body, MAPI33.IStream.IID, 0
							, IMAPIProp.FLAGS.Default, out unk) != 0) {
							Trace.WriteLineIf(App.TraceSwitch.TraceError
								, "Error opening e-mail body property: " +error.ToString(), "TRACE");
							return null;
							}
						}
					ArrayList	buffers = new ArrayList();
					MAPI33.IStream		junkStream;
					using (junkStream = ((MAPI33.IStream)unk)) {
						unk.Dispose();
						unk = null;
						if (junkStream.Stat( out MAPI33.STATSTG stat, STATFLAG.NONAME ) != 0) {
							Trace.WriteLineIf(App.TraceSwitch.TraceError
								, "Error getting the status of the e-mail body's stream: " +error.ToString(), "TRACE");
							return null;
							}
						if (stat.Size == 0) {
							return null;
							}
						// Gives the chunk size in characters. For example, a 20000-byte Unicode
						// stream is 10000 characters; with maxLength 1000 that becomes 1000
						// characters, read into a 2000-byte buffer. The chunk is never larger than
						// 4096 characters.
						int		readIterations = (int)stat.Size / (unicodeStream ? 2 : 1);
						readIterations = Math.Min( Math.Min( readIterations, maxLength ), 4096 );

						char[]	chbuff = new char[ readIterations ];
						byte[]	buff = new byte[ (unicodeStream ? 2 : 1) * readIterations ];
						uint	read = 0;
						int		totalBytesRead = 0;
						System.Text.Encoding	encoding = unicodeStream ? System.Text.Encoding.Unicode : (codePage == 0 ? System.Text.Encoding.ASCII : System.Text.Encoding.GetEncoding( codePage ));
						// The loop counts decoded characters. It stops on a read error, on a read
						// that returns zero bytes, or on a read shorter than the buffer, which
						// marks the end of the stream.
						while (totalBytesRead <= maxLength) {
							if (junkStream.Read(buff, (uint)buff.Length, out read) != 0
								|| read == 0) {
								break;
								}
							int charRead = encoding.GetChars( buff, 0, (int)read, chbuff, 0 );
							buffers.Add( new string( chbuff, 0, charRead ) );
							totalBytesRead += charRead;
							if (read < buff.Length) {
								break;
								}
							}
						}
					if (buffers.Count > 0) {
						return string.Join("", (string[])buffers.ToArray( typeof(string) ) );
						}
					return null;
					}
				}
		catch (Exception e) {
			Trace.WriteLineIf(App.TraceSwitch.TraceError
				, e.Message +"\n" + e.StackTrace, "EXCEPTION");
			return null;
			}
		}
		/// <summary>
		/// The compressed RTF property is opened and wrapped in a decompressing stream. The result
		/// is read in 4096-byte chunks and decoded as ASCII until a read returns zero bytes. A
		/// message without RTF returns null, and so does any exception, which is traced at info
		/// level.
		/// </summary>
		internal string GetRtfBody() {
			IUnknown compressedUnknown;
			MAPI33.IStream	 rtfStream;
			try {
				IMessage msg = GetMapiMessage();
				if (msg == null) {
					return null;
					}
				using (msg) {
					SyncPlainRTFTexts( msg );
					Trace.WriteLineIf(App.MapiTrace.TraceInfo, "calling: message.OpenProperty( Tags.PR_RTF_COMPRESSED, MAPI33.IStream.IID, 0, IMAPIProp.FLAGS.Default, out unk )", "MAPI TRACE");
					Error error = msg.OpenProperty( Tags.RTFCompressed, MAPI33.IStream.IID, 0, IMAPIProp.FLAGS.Default, out compressedUnknown );
					if (error == Error.NotFound) {
						return null;
						}
					MapiException.Call( error, msg );
					MAPI33.IStream compressedStream;
					using (compressedStream = ((MAPI33.IStream)compressedUnknown)) {
						compressedUnknown.Dispose();
						compressedUnknown = null;
						Trace.WriteLineIf(App.MapiTrace.TraceInfo, "calling: RTF.WrapCompressedRTFStream(compStream, 0, out rtfStream)", "MAPI TRACE");
						MapiException.Call( RTF.WrapCompressedRTFStream( compressedStream, RTF.FLAGS.None, out rtfStream), null );
						MAPI33.IStream rtfStreamFinal;
						using (rtfStreamFinal = (MAPI33.IStream)rtfStream) {
							byte[] buff = new byte[ 4096 ];
							StringBuilder	builder = new StringBuilder();
							uint read = 0;
							do {
								Trace.WriteLineIf(App.MapiTrace.TraceInfo, "calling: rtfStream.Read(buff, (uint)buff.Length, out read)", "MAPI TRACE");
								MapiException.Call(
									rtfStreamFinal.Read(buff, (uint)buff.Length, out read)
									, rtfStreamFinal );
								if (read > 0) {
									builder.Append( System.Text.Encoding.ASCII.GetChars( buff, 0, (int)read) );
									}
								}
							while (read > 0);
							return builder.ToString();
							}
						}
					}
				}
			catch (Exception e) {
				Trace.WriteLineIf(App.TraceSwitch.TraceInfo,
					$"GetRtfBodyImpl error: {e.Message}\n{e.StackTrace}", "EXCEPTION");
				return null;
				}
			}
		/// <summary>
		/// Runs only when bit 0x800 of the owning table's StoreSupportMask is clear. In that case
		/// RTFSync is called, with SyncBodyChanged when RTFInSync is missing or false.
		/// </summary>
		protected void SyncPlainRTFTexts( IMessage message ) {
			if (((uint)((Tasks)Table).StoreSupportMask & (uint)0x0000800) == 0) {
				Trace.WriteLineIf(App.MapiTrace.TraceInfo, "calling: Property.Get(message, Tags.PR_RTF_IN_SYNC, out inSync)", "MAPI TRACE");
				MapiException.Call(
					Property.Get( message, Tags.RTFInSync, out Value value)
					, message );
				RTF.FLAGS flags = RTF.FLAGS.None;
				if (!(value is MapiBoolean) || !((MapiBoolean)value).Value) {
					flags |= RTF.FLAGS.SyncBodyChanged;
					}
				Trace.WriteLineIf(App.MapiTrace.TraceInfo, "calling: RTF.RTFSync(message, flags, out updated)", "MAPI TRACE");
				MapiException.Call(
					RTF.RTFSync( message, flags, out bool updated )
					, message );
				// KeepOpenReadOnly keeps the message open, so the caller can still read the bodies
				// after the save.
				if (updated) {
					Trace.WriteLineIf(App.MapiTrace.TraceInfo, "calling: message.SaveChanges(IMAPIProp.FLAGS.KeepOpenReadOnly)", "MAPI TRACE");
					MapiException.Call( 
						message.SaveChanges( IMAPIProp.FLAGS.KeepOpenReadOnly )
						, message );
					}
				}
			}
		}
	/// <summary>
	/// Holds the task row being added and a Cancel flag that starts as false.
	/// </summary>
	internal class AddingTaskEventArgs : EventArgs {
		internal Task Task;
		internal bool Cancel = false;
		internal AddingTaskEventArgs( Task task ) {
			this.Task = task;
			}
		}
	}
