using System;
using System.IO;
using System.Text;
using System.Diagnostics;

namespace Solnotec
{
	/// <summary>
	/// One changed or deleted occurrence of a recurring appointment. Field order in the binary
	/// record is fixed, so Deserialize/Serialize and GetUnicodeStrings/PutUnicodeStrings must stay
	/// in step with each other.
	/// </summary>
	public class VarianceData : IComparable
	{
		public ChangedProp changes;

		/// <summary>
		/// Starts as true, so an instance built by any constructor other than the reading ones
		/// counts as deleted. Only Deserialize clears it.
		/// </summary>
		public bool deleted = true;

		public DateTime	baseDate;
		public DateTime	startDate;
		public DateTime	endDate;
		public string	subject;
		public int		remindBefore;
		public bool		reminderIsSet;
		public string	location;

		public SyncShowTimeAs		showTimeAs;
		public bool					allDayEvent;
		public SyncAppointmentLabel	label;

		/// <summary>
		/// Set when the Unicode section held an extra zero dword before its start time.
		/// PutUnicodeStrings writes that dword back so the section keeps the same layout.
		/// </summary>
		private bool	hasExtra4B = false;

		public VarianceData()
		{
		}

		public VarianceData( BinaryReader r, TimeZoneInfo tzi )
		{
			Deserialize( r, tzi );
		}

		public VarianceData( BinaryReader r )
		{
			Deserialize( r, null );
		}

		public VarianceData( int minSince1601 )
			: this( minSince1601, null )
		{
		}

		/// <summary>
		/// The minutes are converted to local time in tzi, and the time of day is then dropped.
		/// Only the calendar day is kept.
		/// </summary>
		public VarianceData( int minSince1601, TimeZoneInfo tzi )
		{
			// If no TimeZoneInfo is given, we use the local one... either from the device or from the PC
			if ( tzi == null )
				tzi = TimeZoneInfo.LocalTimeZoneInfo;

			// Get the equivalent DateTime in local time for the minutes we passed in
			DateTime startDt = tzi.FromMapiTimeLocal( minSince1601 );
			// Extract the date only, which is the standard format for the baseDate member
			baseDate = startDt.Date;
		}

		public VarianceData( DateTime baseDate )
		{
			this.baseDate = baseDate.Date;
		}

		public void Deserialize( BinaryReader r )
		{
			Deserialize( r, null );
		}

		//  We assume that we are in the middle of reading the Blob field
		//  of a SynCE database
		public void Deserialize( BinaryReader r, TimeZoneInfo tzi )
		{
			if ( tzi == null )
				tzi = TimeZoneInfo.LocalTimeZoneInfo;

			deleted = false;

			// Read the three dates and convert them from MapiTime to DateTime
			startDate = tzi.FromMapiTimeLocal( r.ReadInt32() );
			DeliberateException.Throw("vdd", "After: startDate = tzi.FromMapiTimeLocal( r.ReadInt32() );");
			
			endDate = tzi.FromMapiTimeLocal( r.ReadInt32() );
			// The third dword is read and discarded. Serialize always writes the start time again
			// in this slot.
			r.ReadInt32();

			// Read the changed properties bitfield to know what properties
			// follow in the byte stream
			changes = (ChangedProp)r.ReadInt16();

			// With no flags set, the record ends after the flags field.
			if ( changes == ChangedProp.None )
				return;

			//  Read changed properties

			//  Subject
			if ( ( changes & ChangedProp.Subject ) != ChangedProp.None )
			{
				//  For some reason, this two byte field is always 2 for changed variances
				r.ReadInt16();

				// The length is a byte count. ASCII decoding yields one char per byte.
				int subjLen = r.ReadInt16();
				subject = Encoding.ASCII.GetString( r.ReadBytes( subjLen ) );
			}

			//  Remind before delay
			if ( ( changes & ChangedProp.RemindBefore ) != ChangedProp.None )
				remindBefore = r.ReadInt32();

			//  Reminder is set
			if ( ( changes & ChangedProp.ReminderIsSet ) != ChangedProp.None )
				reminderIsSet = ( 0 != r.ReadInt32() );

			//  Location
			if ( ( changes & ChangedProp.Location ) != ChangedProp.None )
			{
				//  For some reason, this two byte field is always 2 for changed variances
				r.ReadInt16();

				int locLen = r.ReadInt16();
				location = Encoding.ASCII.GetString( r.ReadBytes( locLen ) );
			}

			//  ShowTimeAs
			if ( ( changes & ChangedProp.ShowTimeAs ) != ChangedProp.None )
				showTimeAs = (SyncShowTimeAs)r.ReadInt32();

			//  AllDayEvent
			if ( ( changes & ChangedProp.AllDay ) != ChangedProp.None )
				allDayEvent = ( 0 != r.ReadInt32() );

			//  Label
			if ( ( changes & ChangedProp.Label ) != ChangedProp.None )
				label = (SyncAppointmentLabel)r.ReadInt32();
		}

		public void Serialize( BinaryWriter w )
		{
			Serialize( w, null );
		}

		public void Serialize( BinaryWriter w, TimeZoneInfo tzi )
		{
			if ( tzi == null )
				tzi = TimeZoneInfo.LocalTimeZoneInfo;

			int startMapiTime = tzi.ToMapiTimeLocal( startDate );
			int endMapiTime = tzi.ToMapiTimeLocal( endDate );

			w.Write( startMapiTime );
			w.Write( endMapiTime );
			// This property is the start date again.  This is because in a valid occasion,
			//  a deleted appointment is the first in the blob array to be read, and its
			//  baseDate is stored in the fourth dword.  However, if the start day
			//  is not the first appointment in the array we need the value to be
			//  in both places.  It's easiest to just always duplicate it.
			w.Write( startMapiTime );

			w.Write( (short)changes );

			if ( changes == ChangedProp.None )
				return;

			// Write the changed properties

			//  Subject
			if ( ( changes & ChangedProp.Subject ) != ChangedProp.None )
			{
				int subjLen = Encoding.ASCII.GetByteCount( subject );
				// The first short is the length plus one, e.g. "Lunch" writes 6 and then 5.
				// Deserialize reads past this short without using it.
				w.Write( (short)(subjLen+1) );
				w.Write( (short)subjLen );
				w.Write( Encoding.ASCII.GetBytes( subject ) );
			}

			//  Remind before delay
			if ( ( changes & ChangedProp.RemindBefore ) != ChangedProp.None )
				w.Write( remindBefore );

			//  Reminder is set
			if ( ( changes & ChangedProp.ReminderIsSet ) != ChangedProp.None )
				w.Write( reminderIsSet ? 1 : 0 );

			//  Location
			if ( ( changes & ChangedProp.Location ) != ChangedProp.None )
			{
				int locLen = Encoding.ASCII.GetByteCount( location );
				w.Write( (short)(locLen+1) );
				w.Write( (short)locLen );
				w.Write( Encoding.ASCII.GetBytes( location ) );
			}

			//  ShowTimeAs
			if ( ( changes & ChangedProp.ShowTimeAs ) != ChangedProp.None )
				w.Write( (int)showTimeAs );

			//  AllDayEvent
			if ( ( changes & ChangedProp.AllDay ) != ChangedProp.None )
				w.Write( allDayEvent ? 1 : 0 );

			//  Label
			if ( ( changes & ChangedProp.Label ) != ChangedProp.None )
				w.Write( (int)label );
		}

		public bool GetUnicodeStrings( BinaryReader r )
		{
			return GetUnicodeStrings( r, null );
		}

		//  Called after we read past the end of the Blob field and find only 4 bytes
		//  of 0's. This happens when the appointment contains UNICODE characters.
		//  We assume that we just read the 4 bytes of 0's
		//  tzi is the TimeZoneInfo to be used to transform a MapiTime to DateTime dates
		//  if the given TimeZoneInfo is null, we take the local one
		public bool GetUnicodeStrings( BinaryReader r, TimeZoneInfo tzi )
		{
			try
			{
				if ( r.BaseStream.Position >= r.BaseStream.Length )
				{
					Trace.WriteLineIf( App.TraceSwitch.TraceVerbose, "Cannot read the Unicode strings - at the end of the stream.", "TRACE" );

					return false;
				}

				if ( tzi == null )
					tzi = TimeZoneInfo.LocalTimeZoneInfo;

				// Return if there are no unicode properties to read
				if ( ( changes & ( ChangedProp.Subject | ChangedProp.Location ) ) == ChangedProp.None )
					return false;

				// The section must open with 8 zero bytes. If it doesn't, those 8 bytes have still
				// been consumed when false is returned.
				long verify = r.ReadInt64();
				if ( verify != 0 )
				{
					Trace.WriteLineIf( App.TraceSwitch.TraceInfo, string.Format( "Invalid data - expected: 0x0000000000000000 but it is: 0x{0:X16}", verify ) );
					return false;
				}

				int startMapiTime = r.ReadInt32();
				// A zero here is treated as the extra padding dword, and the real start time
				// follows it.
				if ( startMapiTime == 0 )
				{
					hasExtra4B = true;
					startMapiTime = r.ReadInt32();
				}

				// Read the three dates and convert them from MapiTime to DateTime
				DateTime localStartDate = tzi.FromMapiTimeLocal( startMapiTime );
				DateTime localEndDate = tzi.FromMapiTimeLocal( r.ReadInt32() );
				r.ReadInt32();

				// The dates must match the ones read by Deserialize, so that the strings are
				// applied only to this occurrence.
				if ( ( localStartDate != startDate )
				  || ( localEndDate != endDate ) )
				{
					Trace.WriteLineIf( App.TraceSwitch.TraceInfo, string.Format( "The start and/or end date of the UNICODE data don't match those of the existing structure. startDate: {0} vs. {1} and endDate: {2} vs. {3}", startDate, localStartDate, endDate, localEndDate ) );

					return false;
				}

				// Read the UNICODE properties if they are needed, they do not properly
				// indicate if they are there or not
				if ( ( changes & ChangedProp.Subject ) != ChangedProp.None )
				{
					// The length counts UTF-16 code units, so 5 means 10 bytes.
					subject = Encoding.Unicode.GetString( r.ReadBytes( 2 * r.ReadInt16() ) );
				}

				if ( ( changes & ChangedProp.Location ) != ChangedProp.None )
				{
					location = Encoding.Unicode.GetString( r.ReadBytes( 2 * r.ReadInt16() ) );
				}
				
				return true;
			}
			catch ( Exception ex )
			{
				// Any failure, including a truncated stream, yields false. The stream position is
				// not restored.
				Trace.WriteLineIf( App.TraceSwitch.TraceError, string.Format( "Error while reading the UNICODE strings of a variance: {0}\n{1}", ex.Message, ex.StackTrace ), "TRACE" );

				return false;
			}
		}

		public void PutUnicodeStrings( BinaryWriter w )
		{
			PutUnicodeStrings( w, null );
		}

		public void PutUnicodeStrings( BinaryWriter w, TimeZoneInfo tzi )
		{
			if ( 0 == ( changes & ( ChangedProp.Subject | ChangedProp.Location ) ) )
				return;

			if ( tzi == null )
				tzi = TimeZoneInfo.LocalTimeZoneInfo;

			// The layout must mirror GetUnicodeStrings: 8 zero bytes, the optional zero dword,
			// then start, end, start, then the strings.
			w.Write( (long)0 );

			if ( hasExtra4B )
				w.Write( (int)0 );

			int startMapiTime = tzi.ToMapiTimeLocal( startDate );
			w.Write( startMapiTime );
			w.Write( tzi.ToMapiTimeLocal( endDate ) );
			w.Write( startMapiTime );

			// We always write out the UNICODE strings even if they are the same as the
			// ASCII.  This has to be the last data written to the BLOB stream.
			if ( ( changes & ChangedProp.Subject ) != ChangedProp.None )
			{
				// Length is written in UTF-16 code units, which matches the reader's 2 * length
				// byte count.
				w.Write( (short)subject.Length );
				w.Write( Encoding.Unicode.GetBytes( subject ) );
			}

			if ( ( changes & ChangedProp.Location ) != ChangedProp.None )
			{
				w.Write( (short)location.Length );
				w.Write( Encoding.Unicode.GetBytes( location ) );
			}
		}

		public override string ToString()
		{
			string res = "\t" + base.ToString()
					   + "\n\t\tdeleted:\t\t" + deleted
					   + "\n\t\tchanges:\t\t" + changes
					   + "\n\t\tbaseDate:\t\t" + baseDate
					   + "\n\t\tstartDate:\t\t" + startDate
					   + "\n\t\tendDate:\t\t" + endDate
					   + "\n\t\tsubject:\t\t" + subject
					   + "\n\t\tremindBefore:\t" + remindBefore
					   + "\n\t\treminderIsSet:\t" + reminderIsSet
					   + "\n\t\tlocation:\t\t" + location
					   + "\n\t\tshowTimeAs:\t\t" + showTimeAs
					   + "\n\t\tallDayEvent:\t" + allDayEvent
					   + "\n\t\tlabel:\t\t\t" + label
					   + "\n";

			return res;
		}

		/// <summary>
		/// Example: with only RemindBefore set, 12 + 2 + 4 = 18 bytes. With only Subject "Lunch",
		/// 14 + 2 + 2 + 5 + 2 + 10 = 35 bytes, plus 8 + 12 = 20 for the Unicode header, giving 55.
		/// </summary>
		public int GetBlobSize()
		{
			//  Minimal space is used for the following data would the associated flag not be set:
			int size = 3 * sizeof( int )   //  Dates - start, end, start
					 + sizeof( short );    //  changed bit flag

			if ( ( changes & ChangedProp.Subject ) != ChangedProp.None )
			{
				// An extra 2 bytes for the second field
				size += sizeof( short ) + sizeof( short ) + Encoding.ASCII.GetByteCount( subject )
						+ sizeof( short ) + Encoding.Unicode.GetByteCount( subject );
			}

			if ( ( changes & ChangedProp.RemindBefore ) != ChangedProp.None )
				size += sizeof( int );

			if ( ( changes & ChangedProp.ReminderIsSet ) != ChangedProp.None )
				size += sizeof( int );

			if ( ( changes & ChangedProp.Location ) != ChangedProp.None )
			{
				// An extra 2 bytes for the second field
				size += sizeof( short ) + sizeof( short ) + Encoding.ASCII.GetByteCount( location )
						+ sizeof( short ) + Encoding.Unicode.GetByteCount( location );
			}

			if ( ( changes & ChangedProp.ShowTimeAs ) != ChangedProp.None )
				size += sizeof( int );

			if ( ( changes & ChangedProp.AllDay ) != ChangedProp.None )
				size += sizeof( int );

			if ( ( changes & ChangedProp.Label ) != ChangedProp.None )
				size += sizeof( int );

			if ( ( changes & ( ChangedProp.Subject | ChangedProp.Location ) ) != ChangedProp.None )
				size += sizeof( long )     //  header
					 + 3 * sizeof( int );  //  start, end, start

			return size;
		}

		/// <summary>
		/// Every public field takes part in the comparison. hasExtra4B does not.
		/// </summary>
		public override bool Equals( object obj )
		{
			if ( obj == null )
				return false;
			if ( GetType() != obj.GetType() )
				return false;

			VarianceData o = (VarianceData)obj;
			return ( changes == o.changes )
				&& ( deleted == o.deleted )
				&& ( baseDate == o.baseDate )
				&& ( startDate == o.startDate )
				&& ( endDate == o.endDate )
				&& ( subject == o.subject )
				&& ( remindBefore == o.remindBefore )
				&& ( reminderIsSet == o.reminderIsSet )
				&& ( location == o.location )
				&& ( showTimeAs == o.showTimeAs )
				&& ( allDayEvent == o.allDayEvent )
				&& ( label == o.label );
		}

		public override int GetHashCode()
		{
 			return base.GetHashCode();
		}

		#region IComparable Members

		/// <summary>
		/// Deleted variances come before changed ones. Deleted ones are ordered by baseDate,
		/// falling back to startDate while baseDate is DateTime.MinValue. Changed ones are ordered
		/// by startDate. A null argument sorts before this instance, and a different type throws.
		/// </summary>
		public int CompareTo( object obj )
		{
			if ( obj == null )
				return 1;

			if ( GetType() != obj.GetType() )
				throw new ArgumentException( "obj" );

			VarianceData o = (VarianceData)obj;

			// Sort deleted variances to the top and then by their baseDate
			if ( deleted )
			{
				if ( !o.deleted )
					return -1;

				// Get the dates used to compare the deleted variances
				//  If baseDate is not set, we use the startDate
				DateTime lDate = baseDate == DateTime.MinValue ? startDate : baseDate;
				DateTime rDate = o.baseDate == DateTime.MinValue ? o.startDate : o.baseDate;

				return lDate.CompareTo( rDate );
			}
			else
			{
				if ( o.deleted )
					return 1;
			}

			// If both have actual start times, we can compare them
			return startDate.CompareTo( o.startDate );
		}

		#endregion
	}
}
