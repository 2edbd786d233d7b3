/*
 * Maps one Outlook calendar appointment, reached through MAPI, onto a typed DataRow of the sync
 * schema and writes local edits back to the message. AddContentsTableTags must run before anything
 * else: it stores the resolved named-property tags and builds the contents-table column list.
 * TagNdx indexes that list; Populate reads through it and Save writes through it. Populate fills
 * the row from one contents-table row, while Save either creates a message or sends only the
 * fields whose current value differs from the row's original. The other actions find the stored
 * message by the row's EntryId. The Outlook version values are static and shared by every event:
 * Populate records them and Save copies them onto new messages.
 */
using System;
using System.Collections;
using System.Data;
using System.Diagnostics;
using System.Web.Services;
using System.Security.Principal;
using System.Xml.Serialization;
using System.Windows.Forms;

using MAPI33;
using MAPI33.MapiTypes;

namespace Solnotec
{
	/// <summary>
	/// Rows are made by the DataTable through the DataRowBuilder constructor. The owning table must
	/// be a Calendar, because MapiStore, MapiFolder, Populate and Save cast Table to it.
	/// </summary>
	internal class CalendarEvent : Solnotec.SyncSchemaTDS.CalendarEvent
	{
		#region MAPI Named Property Tags Array

		/// <summary>
		/// Positions in the named-property tag array passed to AddContentsTableTags. Entries
		/// AllDayEvent through AccompliceId (indexes 0 to 18) are copied into the contents table
		/// after the 12 fixed tags, so for them TagNdx equals 12 plus this index. CommonStart and
		/// CommonEnd are reached only through namedIdsTags.
		/// </summary>
		public enum NamedPropTagNdx : int
		{
			// Below are required named properties needed to synchronize with Outlook
			AllDayEvent = 0,
			Location,
			ReminderSet,
			ReminderMinBeforeStart,
			IsRecurring,
			RecurrenceData,
			RecurrenceType,
			RecurrenceEnd,
			ShowTimeAs,
			Private,
			Keywords,

            // Below are OPTIONAL named properties that will be used as a bonus to synchronize event instances.
			Start,
            End,
            Label,
            OutlookInternalVersion,
            OutlookVersion,
            TimezoneInfo,
            ReminderNextTime,

            // Below are required custom properties created and used by Accomplice
            AccompliceId,

			CommonStart,  // start time without any DST/Timezone info.  For use with occurances
			CommonEnd,    // end time without any DST/Timezone info.  For use with occurances
			
			/// <summary>
			/// Equals the number of entries before it, 21.
			/// </summary>
			numberOfNamedIDs
		}
		#endregion

		#region Exchange Types and Constants

		/// <summary>
		/// Message class that Save writes on every new message.
		/// </summary>
		private const string mapiMessageClass = "IPM.Appointment";
		/// <summary>
		/// Shared by all events. Populate overwrites them from whichever row last carried them, and
		/// Save stamps them onto new messages only when both are set.
		/// </summary>
		static int olInternalVersion;
		static string olVersion;

		private const Tags entryIdTag = (Tags)0x0FFF0102;
		private const Tags longTermEntryIdTag = (Tags)0x66700102;
		private const Tags instanceKeyTag = (Tags)0x0FF60102;
		private const Tags senderNameTag = (Tags)0x0C1A001F;
		private const Tags senderEmailAddressTag = (Tags)0x0C1F001F;
		private const Tags senderAddrTypeTag = (Tags)0x0C1E001E;
		private const Tags subjectTag = (Tags)0x0037001F;
		private const Tags messageFlagsTag = (Tags)0x0E070003;
		private const Tags importanceTag = (Tags)0x00170003;
		private const Tags hasAttachTag = (Tags)0x0E1B000B;
		private const Tags startDateTag = (Tags)0x00600040;
		private const Tags endDateTag = (Tags)0x00610040;
		private const Tags messageClassTag = (Tags)0x001A001E;
		private const Tags senderEntryIdTag = (Tags)0x0C190102;
		private const Tags bodyTag = (Tags)0x1000001F;
		private const Tags sensitivityTag = (Tags)0x00360003;
		private const Tags messageStatusTag = (Tags)0x0E170003;
		private const Tags accessTag = (Tags)0x0FF40003;

		/// <summary>
		/// When GetAttachmentTable returns this code, Open retries with default flags instead of
		/// the Unicode flag.
		/// </summary>
		private const int badCharWidthError = unchecked((int)0x80040103);

		/// <summary>
		/// Reads true only while Populate assigns fields from a MAPI row. The finally there resets
		/// it even if an assignment throws.
		/// </summary>
		bool mapiNotification;
		/// <summary>
		/// Time zone blob that Populate parses only for recurring rows. It is handed to
		/// RecurrencePattern and reused by DeleteOccurrence when the pattern is serialised again.
		/// </summary>
		TimeZoneInfo tzi;
		/// <summary>
		/// Built by Populate only when the row is recurring and has recurrence data, and null
		/// otherwise; Open and DeleteOccurrence test it before use.
		/// </summary>
		RecurrencePattern recPattern;
		/// <summary>
		/// Counter shared by every instance that feeds the constructor; the first row built gets Id
		/// 0.
		/// </summary>
		static int nextId = 0;

		#endregion

		#region Accompliance/Solnotec Tags and Tag Array

        /// <summary>
        /// The first 12 members line up with contTableTags0. Each later member equals 12 plus the
        /// matching NamedPropTagNdx entry; for example, Categories (22) is NamedPropTagNdx.Keywords
        /// (10).
        /// </summary>
        internal enum TagNdx : int
        {
            // WARNING: Do not change the order of the contents of this enum as this is 
            // a Property Tags Array where the indexes must match exactly those specified in the enum !!!

            EntryId = 0,
            LongTermEntryId,
            InstanceKey,
            SenderName,
            SenderEmailAdr,
            SenderAdrType,
            Subject,
            MessageFlags,
            Importance,
            HasAttach,
            StartDate,
            EndDate,
            AllDayEvent,
            Location,
            ReminderSet,
            ReminderMinBeforeStart,
            IsRecurring,
            RecurrenceData,
            RecurrenceType,
            RecurrenceEndBy,
            ShowTimeAs,
            Private,
            Categories,
            Start,
            End,
            Label,
            OLInternalVersion,
            OLVersion,
            TimeZoneInfo,
            ReminderNextTime,
            AccompliceId
        }

		/// <summary>
		/// Fixed contents-table columns, in the same order as TagNdx.EntryId through
		/// TagNdx.EndDate. Their count, 12, is the offset at which the named tags begin in
		/// contTableTags.
		/// </summary>
		private static readonly MAPI33.Tags[] contTableTags0 = 
			new Tags[] 
			{
				entryIdTag, 
				longTermEntryIdTag, 
				instanceKeyTag, 
				senderNameTag, 
				senderEmailAddressTag, 
				senderAddrTypeTag,
				subjectTag,
				messageFlagsTag,
				importanceTag,
				hasAttachTag,
				startDateTag,
				endDateTag
			} ;

		// This Contents Table Tags array starts as a copy of the table above.
		// If a service is to publish CalendarEvents, you must add it to the
		// contents table tags with the method AddContentsTableTags below.
		static MAPI33.Tags[] contTableTags = null;

        /// <summary>
        /// Null until AddContentsTableTags runs, so Populate and Save cannot index it before that
        /// call.
        /// </summary>
        internal static MAPI33.Tags[] ContTableTags {
            get { return contTableTags; }
        }

		#endregion

		#region Outlook "Named" Property Tags Array

		/// <summary>
		/// The named tag array is kept whole so Save can write CommonStart and CommonEnd, which are
		/// not copied into the contents table.
		/// </summary>
		static MAPI33.Tags[] namedIdsTags = null;
		
		#endregion

		/// <summary>
		/// tags must be in NamedPropTagNdx order and hold at least 19 entries; Save later reads
		/// indexes 19 and 20 as well. The method builds a new 31-slot array: the 12 fixed tags,
		/// then tags[0] to tags[18]. For example, slot 22 (TagNdx.Categories) receives tags[10].
		/// Calling it again replaces both static arrays for every event.
		/// </summary>
		internal static void AddContentsTableTags( MAPI33.Tags[] tags )
		{
			namedIdsTags = tags ;
			// 12 fixed slots plus AccompliceId + 1 = 19 named slots gives 31, one per TagNdx
			// member.
			contTableTags = new Tags[ contTableTags0.Length + (int)NamedPropTagNdx.AccompliceId + 1 ] ;
			int i = 0 ;
			for( ; i < contTableTags0.Length; i++ )
				contTableTags[i] = contTableTags0[i] ;
			
			int j = 0 ;
			for( ; j < (long)NamedPropTagNdx.AccompliceId + 1; j++ )
			{
				// i carries on from 12, so named tag j lands at slot 12 + j.
				contTableTags[i] = tags[j];
				i++;
			}
		}

		internal CalendarEvent(System.Data.DataRowBuilder rb) : base(rb)
		{
			// Goes through base.Id because the Id override throws on set.
			base.Id = nextId++ ;
		}

		#region Accessor Helpers
		/// <summary>
		/// Last version string that Populate saw on any row, not necessarily this one's.
		/// </summary>
		internal string OutlookVersion
		{
			get { return olVersion ; }
		}

		// OlInternalVersion is needed to get around a bug in Outlook which effectively prevents users from moving an event
		// through time zones/DST changes.  This property effectively forces Outlook to apply the existing rather then the
		// new timezone when it attempts to open this event.
		internal int OutlookInternalVersion
		{
			get{ return olInternalVersion ; }
		}

		/// <summary>
		/// All events share the sync controller's session, cast to MapiSession.
		/// </summary>
		internal MapiSession Session
		{
			get { return (MapiSession)App.SyncController.Session ; }
		}

		internal IMAPISession IMapiSession
		{ 
			get { return Session.IMapiSession ; }
		}

		/// <summary>
		/// Store and folder come from the owning Calendar table, so the row must be attached to
		/// one.
		/// </summary>
		internal IMsgStore MapiStore
		{
			get{ return ((Calendar)Table).MapiStore ; }
		}
		
		internal IMAPIFolder MapiFolder
		{
			get{ return ((Calendar)Table).MapiFolder ; }
		}

		internal bool MapiNotification
		{
			get{ return mapiNotification ; }
		}
		#endregion

		#region overrides to detect change to certain fields

        /// <summary>
        /// Returns the record id.
        /// </summary>
        public override Int32 Id
        {
            get 
            { 
                return base.Id;
            }
            // The constructor's base.Id assignment is the only way Id gets its value.
            set 
            {
                throw new InvalidOperationException("The property Id is read-only.");
            }
        }

        /// <summary>
        /// Returns the record EntryId.
        /// </summary>
        public override byte[] EntryId
        {
            get 
            { 
                return base.EntryId;
            }
            // Every set recomputes HashEntryId from the new bytes, so the hash stays in step with
            // the id; the HashEntryId override exposes only a getter.
            set 
            {
                base.EntryId = value;
                base.HashEntryId = ByteArrayExt.GetHashCode(value);
            }
        }

        /// <summary>
        /// Returns the hashcode of record EntryId.
        /// </summary>
        public override Int32 HashEntryId
        {
            get 
            { 
                return base.HashEntryId;
            }
        }


        /// <summary>
        /// Returns/Sets the record InstanceKey.
        /// </summary>
        public override byte[] InstanceKey
        {
            get 
            { 
                return base.InstanceKey;
            }
            // Same pairing for the instance key. When a row has no key, Populate copies EntryId
            // into it, so both hashes then match.
            set 
            {
                base.InstanceKey = value;
                base.HashInstanceKey = ByteArrayExt.GetHashCode(value);
            }
        }

        public override Int32 HashInstanceKey
        {
            get 
            { 
                return base.HashInstanceKey;
            }
        }


        /// <summary>
        /// Enum view over the int column. There is no range check, so any stored int casts through
        /// unchanged.
        /// </summary>
        internal SyncImportance Importance
		{ 
			get { return (SyncImportance)base.Importance; } 
			set { base.Importance = (int)value; } 
		}

		/// <summary>
		/// Populate writes base.Label directly and uses 0 when the column is missing.
		/// </summary>
		internal SyncAppointmentLabel Label
		{ 
			get { return (SyncAppointmentLabel)base.Label; } 
			set { base.Label = (int)value; } 
		}

		internal RecurrencePattern RecurrencePattern
		{ 
			get { return recPattern; } 
		}
		/// <summary>
		/// Populate writes base.ShowTimeAs directly and uses Busy when the column is missing.
		/// </summary>
		internal SyncShowTimeAs ShowTimeAs
		{ 
			get { return (SyncShowTimeAs)base.ShowTimeAs; } 
			set { base.ShowTimeAs = (int)value; } 
		}

		#endregion

		#region Get/Create Outlook Objects

		/// <summary>
		/// Opens the message through the session by the row's EntryId. It asks for IMessageRaw.IID
		/// first; if that does not succeed, it asks again with IMessage.IID and passes that result
		/// to MapiException.Call. Callers in this class wrap the returned message in using.
		/// </summary>
		internal IMessage GetMapiMessage()
		{
			MAPI.TYPE ot = new MAPI.TYPE();
			IUnknown unk = null;
            ENTRYID eid = ENTRYID.Create(EntryId);

            Trace.WriteLineIf(App.MapiTrace.TraceInfo, "calling: IMapiSession.OpenEntry( eid, IMessageRaw.IID, IMAPISession.FLAGS.BestAccess, out type, out unknown )", "MAPI TRACE");
            Error err = IMapiSession.OpenEntry(eid, IMessageRaw.IID, IMAPISession.FLAGS.BestAccess, out ot, out unk);
            Trace.WriteLineIf(App.MapiTrace.TraceInfo, "returned: " + err, "MAPI TRACE");
			if( err != Error.SUCCESS )
            {
                Trace.WriteLineIf(App.MapiTrace.TraceInfo, "calling: IMapiSession.OpenEntry( eid, IMessage.IID, IMAPISession.FLAGS.BestAccess, out type, out unknown )", "MAPI TRACE");
                MapiException.Call(IMapiSession.OpenEntry(eid, IMessage.IID, IMAPISession.FLAGS.BestAccess, out ot, out unk), IMapiSession);
            }


			IMessage msg = (IMessage) unk;

			unk.Dispose();
			unk = null;

			return msg;
		}
		#endregion

		#region Static methods on CalendarEvent
		#endregion

		#region Instance methods on CalendarEvent
		#region End User Event Methods - Open, SetRead, Delete

		/// <summary>
		/// DateTime.MaxValue means "no particular occurrence", so the series message is opened.
		/// </summary>
		internal void Open(IWin32Window wnd)
		{
			Open(wnd, DateTime.MaxValue);
		}	

		/// <summary>
		/// For a recurring event, startDate selects one occurrence. If a changed occurrence starts
		/// at that exact time, its exception message, embedded as an attachment of the series
		/// message, is opened instead of the series. Any failure is traced and not rethrown.
		/// </summary>
		internal void Open(IWin32Window wnd, DateTime startDate)
		{
			// Attempts to Open & Edit an Appointment/Calendar Item
			try
			{
				IMessage msg = null;
				// The occurrence search runs only with a real startDate and a parsed pattern. The
				// pattern's variances list the occurrences whose start was changed or deleted.
				if( startDate != DateTime.MaxValue && recPattern != null )
				{
					VarianceData[] variances = recPattern.Variances;
					if( variances != null && variances.Length > 0 )
					{
						foreach( VarianceData v in variances )
						{
							// Deleted variances are skipped, and the start must match exactly,
							// time of day included.
							if( !v.deleted && v.startDate == startDate )
							{

								// Each matching variance opens the series message again; the
								// finally disposes it whether or not an exception message was
								// found.
								IMessage thisMsg = GetMapiMessage() ;
								try	
								{
									// see if variance msg is attached...
									IMAPITable attTable = null ;
                                    Trace.WriteLineIf(App.MapiTrace.TraceInfo, "calling: msg.GetAttachmentTable( " + "IMessage.FLAGS.Unicode, out attTable )", "MAPI TRACE");
                                    Error err = thisMsg.GetAttachmentTable(IMessage.FLAGS.Unicode, out attTable);
									if( err != Error.SUCCESS )
									{
                                        Trace.WriteLineIf(App.TraceSwitch.TraceWarning, "Error calling MapiFolder.GetAttachmentTable: " + err,"RETRY");
										// Only this one error code triggers a second attempt
										// without the Unicode flag. The final result, first or
										// second attempt, then goes to MapiException.Call.
										if( unchecked( (Int32)err ) == badCharWidthError )
										{
                                            Trace.WriteLineIf(App.MapiTrace.TraceInfo, "returned: " + err, "MAPI TRACE");

                                            Trace.WriteLineIf(App.MapiTrace.TraceInfo, "calling: error = msg.GetAttachmentTable( " + "IMessage.FLAGS.Default, out attTable )", "MAPI TRACE");
                                            err = thisMsg.GetAttachmentTable(IMessage.FLAGS.Default, out attTable);
										}
										MapiException.Call(err, thisMsg);
									}

									using (attTable)
									{
										int numRows = 0;
                                        Trace.WriteLineIf(App.MapiTrace.TraceInfo, "calling: attTable.GetRowCount(out numRows)", "MAPI TRACE");
                                        MapiException.Call(attTable.GetRowCount(out numRows), attTable);
										// An empty attachment table leaves msg null, so the series
										// message opened below is used.
										if( numRows > 0 )
										{
                                            Trace.WriteLineIf(App.MapiTrace.TraceInfo, "calling: attTable.SetColumns(RecurrencePattern.contAttTableTags, IMAPITable.FLAGS.Default)", "MAPI TRACE");
                                            // The loop reads the result by column position. Column
                                            // 0 must be a time equal to startDate, column 2 a true
                                            // flag, and column 1 holds the attachment number.
                                            MapiException.Call(attTable.SetColumns(this.RecurrencePattern.contAttTableTags, IMAPITable.FLAGS.Default), attTable);

											MapiTypes.Value[,] rows ;
                                            Trace.WriteLineIf(App.MapiTrace.TraceInfo, "calling: attTable.QueryRows(numRows, IMAPITable.FLAGS.Default, out rows)", "MAPI TRACE");
                                            MapiException.Call(attTable.QueryRows(numRows, IMAPITable.FLAGS.Default, out rows), attTable);

											// rows.Length counts every cell, so dividing by the
											// column count gives the number of rows; with three
											// columns, 9 cells are 3 rows.
											for( int i=0; i<rows.Length/ (this.RecurrencePattern.contAttTableTags.Length) ; i++ )
												if( rows[i,0] is MapiSysTime && ((MapiSysTime)rows[i,0]).Value == startDate &&
													rows[i,2] is MapiBoolean && ((MapiBoolean)rows[i,2]).Value == true)
												{
													// The attachment number is read only after columns 0
													// and 2 have matched.
													UInt32 n = (UInt32)((MapiInt32)rows[i,1]).Value ;
                                                    Trace.WriteLineIf(App.MapiTrace.TraceInfo, "calling: msg.OpenAttach(n, Guid.Empty, IMessage.FLAGS.BestAccess, out att)", "MAPI TRACE");
                                                    MapiException.Call(thisMsg.OpenAttach(n, Guid.Empty, IMessage.FLAGS.BestAccess, out IAttachment att), thisMsg);
													using (att)
													{
														IUnknown unk ;
                                                        Trace.WriteLineIf(App.MapiTrace.TraceInfo, "calling: att.OpenProperty(" + "Tags.PR_ATTACH_DATA_OBJ, IMessage.IID, 0, IMAPIProp.FLAGS.Default, out unk)", "MAPI TRACE");
                                                        // The exception appointment is the attachment's
                                                        // embedded message object.
                                                        MapiException.Call(att.OpenProperty(Tags.PR_ATTACH_DATA_OBJ, IMessage.IID, 0, IMAPIProp.FLAGS.Default, out unk), att);
														using (unk)
														{
															msg = (IMessage)unk ;
														}
														// Leaves the row loop as soon as the exception
														// message is found.
														break;
													}
												}
										}
									}
									// Stops scanning further variances once a message has been
									// found.
									if( msg != null )
										break;
								}
								finally
								{
									thisMsg.Dispose() ;
								}
							}							
						}
					}
				}
				// No exception message matched, or none was searched for, so the series message is
				// opened.
				if( msg == null )
					msg = GetMapiMessage() ;

				using(msg)
				{
					OpenMessage( msg );
				}
			}
			catch(Exception ex)
			{
                Trace.WriteLineIf(App.TraceSwitch.TraceError, string.Format("Error while opening an appointment: {0}\n{1}", ex.Message, ex.StackTrace), "TRACE");
			}

		}

		/// <summary>
		/// Fills the row from a contents-table row in contTableTags order; false when the row has
		/// no entry id. Times come from MAPI in UTC and are kept in local time; the named
		/// Start/End are preferred to PR_START_DATE/PR_END_DATE, as Save writes them.
		/// </summary>
		internal bool Populate( Value[] row )
		{
			// The long-term entry id is preferred; the short one is used only when the long-term
			// column is not binary.
			Value id = row[(int)TagNdx.LongTermEntryId] is MapiBinary ? row[(int)TagNdx.LongTermEntryId] : row[(int)TagNdx.EntryId];
			if( !(id is MapiBinary) )
				return false;
			mapiNotification = true;
			try
			{
				EntryId = ((MapiBinary)id).Value;
				InstanceKey = row[(int)TagNdx.InstanceKey] is MapiBinary key ? key.Value : EntryId;
				Subject = Text( row[(int)TagNdx.Subject] ) ?? string.Empty;
				Location = Text( row[(int)TagNdx.Location] ) ?? string.Empty;
				Value start = row[(int)TagNdx.Start] is MapiSysTime ? row[(int)TagNdx.Start] : row[(int)TagNdx.StartDate];
				Value end = row[(int)TagNdx.End] is MapiSysTime ? row[(int)TagNdx.End] : row[(int)TagNdx.EndDate];
				// A missing start defaults to the current time, and a missing end to the start,
				// giving a zero-length event.
				StartTime = start is MapiSysTime s ? s.Value.ToLocalTime() : DateTime.Now;
				EndTime = end is MapiSysTime e ? e.Value.ToLocalTime() : StartTime;
				AllDayEvent = row[(int)TagNdx.AllDayEvent] is MapiBoolean allDay && allDay.Value;
				// Categories are joined with ", ". Save splits on commas and trims, so "Work,
				// Home" goes back out as the two values "Work" and "Home".
				Categories = row[(int)TagNdx.Categories] is MapiUnicodeArray cats ? string.Join( ", ", cats.Value ) : string.Empty;
				Private = row[(int)TagNdx.Private] is MapiBoolean priv && priv.Value;
				Importance = row[(int)TagNdx.Importance] is MapiInt32 imp ? (SyncImportance)imp.Value : SyncImportance.Normal;
				base.Label = row[(int)TagNdx.Label] is MapiInt32 label ? label.Value : 0;
				base.ShowTimeAs = row[(int)TagNdx.ShowTimeAs] is MapiInt32 busy ? busy.Value : (int)SyncShowTimeAs.Busy;
				ReminderSet = row[(int)TagNdx.ReminderSet] is MapiBoolean rem && rem.Value;
				ReminderMinBeforeStart = row[(int)TagNdx.ReminderMinBeforeStart] is MapiInt32 min ? min.Value : 0;
				// Without a stored next reminder time, it is derived from the start; for example,
				// a 10:00 start with 15 minutes gives 09:45.
				ReminderNextTime = row[(int)TagNdx.ReminderNextTime] is MapiSysTime next ? next.Value.ToLocalTime() : StartTime.AddMinutes( -ReminderMinBeforeStart );
				ReminderUnits = 0;
				HasAttachments = row[(int)TagNdx.HasAttach] is MapiBoolean att && att.Value;
				// Read comes from the lowest bit of the message flags.
				Read = row[(int)TagNdx.MessageFlags] is MapiInt32 flags && (flags.Value & 1) != 0;
				if( row[(int)TagNdx.OLInternalVersion] is MapiInt32 iv ) olInternalVersion = iv.Value;
				if( row[(int)TagNdx.OLVersion] is MapiUnicode v ) olVersion = v.Value;
				IsRecurring = row[(int)TagNdx.IsRecurring] is MapiBoolean rec && rec.Value;
				// The time zone matters only to a recurrence pattern.
				tzi = IsRecurring && row[(int)TagNdx.TimeZoneInfo] is MapiBinary zone ? new TimeZoneInfo( zone.Value ) : null;
				// The blob is kept even for a non-recurring row, but a pattern is parsed only when
				// IsRecurring is set.
				if( row[(int)TagNdx.RecurrenceData] is MapiBinary blob )
				{
					RecurrencePatternBlob = blob.Value;
					recPattern = IsRecurring ? new RecurrencePattern( this, blob.Value, tzi ) : null;
				}
				else
				{
					// Setting the column to DBNull makes IsRecurrencePatternBlobNull true, so Save
					// treats the blob as absent.
					this[((Calendar)Table).RecurrencePatternBlobColumn] = DBNull.Value;
					recPattern = null;
				}
			}
			finally
			{
				mapiNotification = false;
			}
			return true;
		}

		/// <summary>
		/// Returns the value of a Unicode or 8-bit string property, and null for any other value
		/// type, including a missing property.
		/// </summary>
		private static string Text( Value v )
		{
			return v is MapiUnicode ? ((MapiUnicode)v).Value : v is MapiString ? ((MapiString)v).Value : null;
		}

		internal void SetRead( bool readValue )
		{
			// Attempts to Sets the read flag on an Appointment/Calendar Item
			try
			{
				IMessage msg = GetMapiMessage();
				if( msg == null )
					return ;

				using(msg)
				{
						Trace.WriteLineIf(App.MapiTrace.TraceInfo, "calling: message.SetReadFlag(readValue ? IMessage.FLAGS.Default : IMessage.FLAGS.ClearReadFlag)", "MAPI TRACE");
						// true sets the read flag with default flags; false passes ClearReadFlag.
						// Errors are traced, not rethrown.
						MapiException.Call(msg.SetReadFlag(readValue ? IMessage.FLAGS.Default : IMessage.FLAGS.ClearReadFlag), msg);
				}
			}
			catch( Exception e)
			{
                Trace.WriteLineIf(App.TraceSwitch.TraceError, e.Message + "\n" + e.StackTrace, "EXCEPTION");
			}

		}


		/// <summary>
		/// With true, the message moves to the store's deleted-items folder via MoveToFolder; with
		/// false, it is deleted from this folder outright. Errors are only traced.
		/// </summary>
		internal void Delete(bool moveToDeletedFolder)
		{
			// Attempts to Delete an Appointment/Calendar Item
			try
			{
				if(moveToDeletedFolder)
					MoveToFolder(Helpers.EntryIds.Folders.DeletedItems(MapiStore).ToString());
				else
				{
                    Trace.WriteLineIf(App.MapiTrace.TraceInfo, "calling: MapiFolder.DeleteMessages( new ENTRYID[] { ENTRYID.Create(EntryId) }, IntPtr.Zero, null, IMAPIFolder.FLAGS.Default)", "MAPI TRACE");
                    MapiException.Call(MapiFolder.DeleteMessages(new ENTRYID[] { ENTRYID.Create(EntryId) }, IntPtr.Zero, null, IMAPIFolder.FLAGS.Default), MapiFolder);
				}
			}		
			catch(System.Exception ex)
			{
				Trace.WriteLineIf(App.TraceSwitch.TraceError, "Error deleting an e-mail message: " + ex.Message, "EXCEPTION");
			}
		}
								
		/// <summary>
		/// The parameter is the destination folder's entry id and hides the property of the same
		/// name, so this.EntryId is what names the message being moved.
		/// </summary>
		internal void MoveToFolder(string EntryId)
		{
			// Attempts to Move an Appointment/Calendar Item to a different folder
			try
			{
				// get a ptr to the passed folder via its EntryId

                Trace.WriteLineIf(App.MapiTrace.TraceInfo, "calling: MapiStore.OpenEntry( ENTRYID.Create(EntryId), Guid.Empty, IMsgStore.FLAGS.BestAccess, out type, out folder)", "MAPI TRACE");
                MapiException.Call(MapiStore.OpenEntry(ENTRYID.Create(EntryId), Guid.Empty, IMsgStore.FLAGS.BestAccess, out MAPI.TYPE type, out IUnknown unknown), MapiStore);
				// copy from here to there
                using (unknown)
				{
                    Trace.WriteLineIf(App.MapiTrace.TraceInfo, "calling: MapiFolder.CopyMessages( new ENTRYID[] { ENTRYID.Create(this.EntryId) }, Guid.Empty, folder, IntPtr.Zero, null, IMAPIFolder.FLAGS.MessageMove)", "MAPI TRACE");
                    // The MessageMove flag turns the copy into a move, so the message leaves the
                    // source folder.
                    MapiException.Call(MapiFolder.CopyMessages(new ENTRYID[] { ENTRYID.Create(this.EntryId) }, Guid.Empty, unknown, IntPtr.Zero, null, IMAPIFolder.FLAGS.MessageMove), MapiFolder);
				}

            }
			catch(Exception ex)
			{
                Trace.WriteLineIf(App.TraceSwitch.TraceError, ex.Message + "\n" + ex.StackTrace, "EXCEPTION");
			}
		}
		
		/// <summary>
		/// Creates a message for an Added row, or sends only the changed fields for an existing
		/// one. Local times are converted to UTC before writing. Errors are traced, not rethrown.
		/// </summary>
		internal void Save()
		{
			// Attempts to Save an Appointment/Calendar Item
			try
			{
				// An Added row has no MAPI message yet, so a new one is created in the folder.
				bool isNew = base.RowState == System.Data.DataRowState.Added ;
				IMessage msg;

				if(isNew)
				{
					Trace.WriteLineIf(App.MapiTrace.TraceInfo, "calling: MapiFolder.CreateMessage(Guid.Empty, IMAPIFolder.FLAGS.Default, out msg)", "MAPI TRACE");                
                    MapiException.Call(MapiFolder.CreateMessage(Guid.Empty, IMAPIFolder.FLAGS.Default, out msg), MapiFolder);					
				}
				else
					msg = GetMapiMessage() ;

				using(msg)
				{
					ArrayList props = new ArrayList();

					if (isNew)
					{
						DateTime dtStartUtc ;
						DateTime dtEndUtc ;
						DateTime reminderTime ;

						MapiSession session = this.Session;
						object userProperties = session.UserProperties;

						dtStartUtc = StartTime.ToUniversalTime();
						dtEndUtc = EndTime.ToUniversalTime();

						// Reminder time is the UTC start minus the reminder minutes; for example,
						// 14:00 UTC with 30 minutes gives 13:30 UTC.
						reminderTime = dtStartUtc - new TimeSpan(0, this.ReminderMinBeforeStart, 0);

						// Version values are stamped only when an earlier Populate recorded both.
						if (olInternalVersion > 0 && olVersion != null && olVersion.Length > 0)
						{
							// Added so it does not appear as new each time
							props.Add(new MapiInt32(contTableTags[(int)TagNdx.OLInternalVersion], olInternalVersion));
							props.Add(new MapiUnicode(contTableTags[(int)TagNdx.OLVersion], olVersion));
						}	
						
						props.Add( new MapiString( messageClassTag, mapiMessageClass));
						props.Add(new MapiBinary(senderEntryIdTag, session.UserEntryId));
						props.Add(new MapiUnicode(bodyTag, string.Empty));
						props.Add(new MapiInt32(sensitivityTag, 0));
						props.Add(new MapiInt32(contTableTags[(int)TagNdx.MessageFlags], 8));
						props.Add(new MapiString(contTableTags[(int)TagNdx.SenderAdrType], session.UserEmailAddressType));	
						props.Add(new MapiUnicode(contTableTags[(int)TagNdx.SenderEmailAdr], session.UserEmailAddress));
						props.Add(new MapiUnicode(contTableTags[(int)TagNdx.SenderName], session.UserDisplayName));
						// The row's Id goes into the custom AccompliceId property, linking the
						// message back to this row.
						props.Add(new MapiInt32(contTableTags[(int)TagNdx.AccompliceId], this.Id)); 
						props.Add(new MapiUnicode(contTableTags[(int)TagNdx.Subject], string.Empty));
						props.Add(new MapiUnicode(contTableTags[(int)TagNdx.Location], this.Location));
						props.Add(new MapiInt32(contTableTags[(int)TagNdx.ShowTimeAs], (int)this.ShowTimeAs));
						props.Add(new MapiBoolean(contTableTags[(int)TagNdx.Private], this.Private));
						props.Add(new MapiBoolean(contTableTags[(int)TagNdx.AllDayEvent], this.AllDayEvent));
						props.Add(new MapiBoolean(contTableTags[(int)TagNdx.IsRecurring], this.IsRecurring));
						props.Add(new MapiSysTime(contTableTags[(int)TagNdx.Start], dtStartUtc)); 
						props.Add(new MapiSysTime(contTableTags[(int)TagNdx.End], dtEndUtc));
						props.Add(new MapiInt32(contTableTags[(int)TagNdx.Importance], (int)this.Importance));
						props.Add(new MapiInt32(contTableTags[(int)TagNdx.Label], (int)this.Label));
						props.Add(new MapiBoolean(contTableTags[(int)TagNdx.ReminderSet], this.ReminderSet));
						props.Add(new MapiInt32(contTableTags[(int)TagNdx.ReminderMinBeforeStart], this.ReminderMinBeforeStart));
						props.Add(new MapiUnicode(contTableTags[(int)TagNdx.Subject], "New appointment created from Accomplice"));
						props.Add(new MapiSysTime(namedIdsTags[(int)NamedPropTagNdx.ReminderNextTime], reminderTime));
						// CommonStart and CommonEnd carry the same UTC values as Start and End.
						props.Add(new MapiSysTime(namedIdsTags[(int)NamedPropTagNdx.CommonStart], dtStartUtc));
						props.Add(new MapiSysTime(namedIdsTags[(int)NamedPropTagNdx.CommonEnd], dtEndUtc));

						// Categories are written only when non-empty, split on commas with each
						// part trimmed.
						if (this.Categories != null && this.Categories.Length > 0)
						{
							string[] cats = this.Categories.Split(new char[] { ',' });
							for (int i=0; i<cats.Length; i++)
								cats[i] = cats[i].Trim() ;;
							props.Add(new MapiUnicodeArray(contTableTags[(int)TagNdx.Categories], cats));
						}
					}
					else  // update
					{
						// Each field is compared with its DataRowVersion.Original value, and only
						// fields that differ are added to props.
						if (Subject != (string) base["Subject", DataRowVersion.Original])
						{
							props.Add(new MapiUnicode(contTableTags[(int)TagNdx.Subject], this.Subject));
						}

						if (Location != (string) base["Location", DataRowVersion.Original])
						{
							props.Add(new MapiUnicode(contTableTags[(int)TagNdx.Location], this.Location));
                        }

						if( ShowTimeAs != (SyncShowTimeAs)base["ShowTimeAs", DataRowVersion.Original] )
						{
							props.Add(new MapiInt32(contTableTags[(int)TagNdx.ShowTimeAs], (int)this.ShowTimeAs));
						}

						if( Private != (bool)base["Private", DataRowVersion.Original] )
						{
							props.Add(new MapiBoolean(contTableTags[(int)TagNdx.Private], this.Private));
						}

						if( AllDayEvent != (bool)base["AllDayEvent", DataRowVersion.Original] )
						{
							props.Add(new MapiBoolean(contTableTags[(int)TagNdx.AllDayEvent], this.AllDayEvent));
						}

						if( IsRecurring != (bool)base["IsRecurring", DataRowVersion.Original] )
						{
							props.Add(new MapiBoolean(contTableTags[(int)TagNdx.IsRecurring], this.IsRecurring));
						}

						// A changed start rewrites both Start and CommonStart with the same UTC
						// time.
						if( StartTime != (DateTime)base["StartTime", DataRowVersion.Original] )
						{
							DateTime dt = StartTime.ToUniversalTime() ;
							props.Add(new MapiSysTime(contTableTags[(int)TagNdx.Start], dt)); 
							props.Add(new MapiSysTime(namedIdsTags[(int)NamedPropTagNdx.CommonStart], dt)); 
						}

						if( EndTime != (DateTime)base["EndTime", DataRowVersion.Original] )
						{
							DateTime dt = EndTime.ToUniversalTime() ;
							props.Add(new MapiSysTime(contTableTags[(int)TagNdx.End], dt.ToUniversalTime()));
							props.Add(new MapiSysTime(namedIdsTags[(int)NamedPropTagNdx.CommonEnd], dt));
						}

						if( Importance != (SyncImportance)base["Importance", DataRowVersion.Original] )
						{
							props.Add(new MapiInt32(contTableTags[(int)TagNdx.Importance], (int)this.Importance));
						}

						if( Label != (SyncAppointmentLabel)base["Label", DataRowVersion.Original] )
						{
							props.Add(new MapiInt32(contTableTags[(int)TagNdx.Label], (int)this.Label));
						}

						if( ReminderSet != (bool)base["ReminderSet", DataRowVersion.Original] )
						{
							props.Add(new MapiBoolean(contTableTags[(int)TagNdx.ReminderSet], this.ReminderSet));
						}

						// Changing the reminder minutes also recomputes ReminderNextTime from the
						// current start; for example, 09:00 UTC with 10 minutes gives 08:50 UTC.
						if( ReminderMinBeforeStart != (int)base["ReminderMinBeforeStart", DataRowVersion.Original] )
						{
							props.Add(new MapiInt32(contTableTags[(int)TagNdx.ReminderMinBeforeStart], this.ReminderMinBeforeStart));
							DateTime start = this.StartTime.ToUniversalTime() ;
							DateTime dt = start - new TimeSpan(0, this.ReminderMinBeforeStart, 0);
							props.Add(new MapiSysTime(namedIdsTags[(int)NamedPropTagNdx.ReminderNextTime], dt));
						}

						// An explicitly changed ReminderNextTime, such as one set by
						// DisableEventReminder, is written in UTC as its own entry.
						if( ReminderNextTime != (DateTime)base["ReminderNextTime", DataRowVersion.Original] )
						{
						    props.Add(new MapiSysTime(namedIdsTags[(int)NamedPropTagNdx.ReminderNextTime], ReminderNextTime.ToUniversalTime()));
						}

						// Categories cleared to empty are not written, so the message keeps its
						// old categories.
						if (this.Categories != null && this.Categories.Length > 0 && this.Categories != (string)base["Categories", DataRowVersion.Original])
						{
							string[] cats = this.Categories.Split(new char[] { ',' });
							for (int i=0; i<cats.Length; i++)
								cats[i] = cats[i].Trim() ;
							props.Add(new MapiUnicodeArray(contTableTags[(int)TagNdx.Categories], cats));
						}

						// The blob is written only when it differs from the original: no original
						// blob counts as changed; otherwise lengths are compared, then bytes. For
						// example, two 40-byte blobs differing at index 5 stop the loop there with
						// recChanged true.
						byte[] recurrencePatternBlob = IsRecurrencePatternBlobNull() ? null  : this.RecurrencePatternBlob ;
						object oldRecurrencePatternBlob = base.IsNull(((Solnotec.Calendar)this.Table).RecurrencePatternBlobColumn, DataRowVersion.Original) ? null :
							base["RecurrencePatternBlob", DataRowVersion.Original] ;
					
						if (recurrencePatternBlob != null)
						{
							bool recChanged = false ;
							if( oldRecurrencePatternBlob == null )
								recChanged = true ;
							else if(recurrencePatternBlob != oldRecurrencePatternBlob )
							{
								recChanged = recurrencePatternBlob.Length != ((byte[])base["RecurrencePatternBlob", DataRowVersion.Original]).Length ;
								if(!recChanged)
								{
									for(int i=0; i<recurrencePatternBlob.Length; i++)
										if(recChanged = (recurrencePatternBlob[i] != ((byte[])base["RecurrencePatternBlob", DataRowVersion.Original])[i]))
											break ;
								}
							}
							if(recChanged)
								props.Add(new MapiBinary(contTableTags[(int)TagNdx.RecurrenceData], this.RecurrencePatternBlob));
						}
					}
					
					// With nothing changed, neither SetProps nor SaveChanges is called.
					if (props.Count > 0)
					{
						if( isNew )
							Delete();
						Trace.WriteLineIf(App.MapiTrace.TraceInfo, "calling: msg.SetProps((Value[])props.ToArray( typeof(Value) )", "MAPI TRACE");
						MapiException.Call(msg.SetProps((Value[])props.ToArray( typeof(Value) ), out SPropProblem[] problems), msg);
						Trace.WriteLineIf(App.MapiTrace.TraceInfo, "calling: msg.SaveChanges(IMAPIProp.FLAGS.KeepOpenReadWrite)", "MAPI TRACE");
						MapiException.Call(msg.SaveChanges(IMAPIProp.FLAGS.KeepOpenReadWrite), msg);
					}
				}
			}
			catch(Exception ex)
			{
                Trace.WriteLineIf(App.TraceSwitch.TraceError, ex.Message + "\n" + ex.StackTrace, "EXCEPTION");
			}
		}

		/// <summary>
		/// Removes the occurrence on startDate's calendar day from the pattern, stores the newly
		/// serialised blob and saves. The new blob differs from the original, so Save writes
		/// RecurrenceData. A row without a pattern is left untouched.
		/// </summary>
		internal void DeleteOccurrence( DateTime startDate )
		{
			if( recPattern == null )
				return ;

			try
			{
				recPattern.DeleteOccurrence( startDate.Date );
				this.RecurrencePatternBlob = recPattern.Serialize( tzi ) ;

				Save();		
			}
			catch(Exception ex)
			{
                Trace.WriteLineIf(App.TraceSwitch.TraceError, string.Format("Error deleting appointment occurrence starting on {0}: {1}\n{2}", startDate, 
                    ex.Message, ex.StackTrace), "EXCEPTION");
			}
		}

		/// <summary>
		/// A non-recurring event, or a recurring one that ends at or before startTime, has its
		/// reminder switched off. Otherwise the reminder moves to the next occurrence's day at the
		/// pattern's start hour and minute, less the reminder minutes; with a 09:30 start and 10
		/// minutes, that gives 09:20 on that day. Save then always runs.
		/// </summary>
		internal void DisableEventReminder(DateTime startTime)
		{
			if( !this.IsRecurring )
				ReminderSet = false ;
			else if( recPattern.TerminatesOn != TerminatesOn.Never && recPattern.EndDate <= startTime )
				ReminderSet = false ;
			else
			{
				DateTime next = recPattern.GetNextOccurrence( startTime ) ;
				// GetNextOccurrence returns MaxValue when no later occurrence exists, which also
				// switches the reminder off.
				if( next != DateTime.MaxValue )
					ReminderNextTime = new DateTime(next.Year, next.Month, next.Day, 
						recPattern.StartTime.Hour, recPattern.StartTime.Minute, 0) - new TimeSpan(0, ReminderMinBeforeStart, 0) ;
				else
					ReminderSet = false ;
			}

			Save();				
		}

		#endregion
		#region Open Calendar Event Methods: OpenMessage, OpenMessageDlgt

		delegate bool OpenMessageDlgt( IMessage msg ) ;
		private static readonly Tags[] openCalEvtTags = { messageStatusTag, messageFlagsTag, accessTag, messageClassTag } ;

		private bool OpenMessage()
		{
			using( IMessage msg = GetMapiMessage() )
			{
				return OpenMessage( msg ) ;
			}
		}

		/// <summary>
		/// Passes the string form of the message's entry id to OutlookApplication.OpenOutlookItem.
		/// It returns true whenever no exception occurs, even if the property was not binary and
		/// nothing was opened.
		/// </summary>
		private bool OpenMessage( IMessage msg )
		{
			try
			{
				Value prop;
                Helpers.Property.Get( msg, entryIdTag, out prop ) ;
				if( prop is MapiBinary )
				{
                    OutlookApplication.OpenOutlookItem(prop.ToString());
				}
				return true ;
			}
			catch( System.Exception e )
			{
                Trace.WriteLineIf(App.TraceSwitch.TraceError, string.Format("Error opening a message: {0}\n{1}", e.Message, e.StackTrace), "EXCEPTION");
			}
			return false ;
        }

        #endregion

        #endregion
    }
}
