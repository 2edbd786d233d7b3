/*
 * Converts a calendar event's binary recurrence pattern to and from typed settings, and computes
 * the dates on which the series falls. Deserialize reads the blob and opens the event's hidden
 * MAPI attachments to learn the original date of each modified occurrence; Serialize writes the
 * settings back in the same field order. Property setters keep the end condition consistent:
 * changing the occurrence count recomputes the end date through NextDate, and changing the end
 * date recomputes the count. The changed list holds deleted and modified occurrences. Deserialize
 * creates it, both constructors call Deserialize, and every other member that reads the list
 * relies on that.
 */
using System;
using System.IO;
using System.Text;
using System.Diagnostics;
using System.Collections;
using System.Runtime.InteropServices;

namespace Solnotec
{
	internal class RecurrencePattern
	{
		/// <summary>
		/// Marker words checked on read: Deserialize rejects a blob whose first word or
		/// reader-version word differs from these. Serialize writes all three back as they are.
		/// </summary>
		private const int signature = 0x30043004;
		private const int signature2 = 0x3006;
		private const int signatureV = 0x3008;

		// Recurrence frequencies as stored in the blob.
		private const short freqDaily = 0x200A;
		private const short freqWeekly = 0x200B;
		private const short freqMonthly = 0x200C;
		private const short freqYearly = 0x200D;

		// Recurrence pattern sub-types as stored in the blob.
		private const int patternDay = 0;
		private const int patternWeek = 1;
		private const int patternMonth = 2;
		private const int patternMonthNth = 3;

		/// <summary>
		/// FILETIME counts 100 ns ticks, so 600,000,000 ticks make one minute. Dividing by this
		/// value turns a FILETIME into minutes since 1601-01-01 UTC.
		/// </summary>
		private const long FILETIMEmin = 600000000;
		/// <summary>
		/// Also used as the "no end" marker: 999 occurrences means the series is unbounded. Daily
		/// patterns also use it as their interval limit.
		/// </summary>
		private const int maxOccurrences = 999;
		private const int defOccurrences = 10;

		/// <summary>
		/// These defaults stand until Deserialize overwrites them. Both constructors always run
		/// Deserialize, so a newly built pattern never exposes them.
		/// </summary>
		private RecurrenceType recurType = RecurrenceType.Weekly;
		private bool noEndDate = true;
		private int occurrences = defOccurrences;
		private int interval = 1;
		private System.DayOfWeek firstDayOfWeek = DayOfWeek.Sunday;
		/// <summary>
		/// Only the RecurrenceType setter recomputes these two limits. The Interval and Duration
		/// setters check values against them, so a type must be set before its interval and
		/// duration.
		/// </summary>
		private int maxInterval = 99;
		private int maxDuration = 10080; // 7 days in minutes

		private CalendarEvent calEvent;
		private bool regenerate;
		/// <summary>
		/// DateTime.MinValue marks unset dates. endDate equal to DateTime.MaxValue means the series
		/// never ends; the setters and Adjust methods keep that value paired with noEndDate and
		/// occurrences == maxOccurrences.
		/// </summary>
		private DateTime startDate = DateTime.MinValue;
		private DateTime startTime = DateTime.MinValue;
		private DateTime endDate = DateTime.MinValue;
		private DateTime endTime = DateTime.MinValue;
		private int duration;
		private DayOfWeekMask daysOfWeek;
		private int instance;
		private int dayOfMonth;
		private int monthOfYear;
		/// <summary>
		/// TerminatesOn.Never, Number and Date match noEndDate, a counted series and an explicit
		/// end date. The setters change all three together.
		/// </summary>
		private TerminatesOn terminatesOn;
		/// <summary>
		/// Holds VarianceData entries for deleted and for modified occurrences. After Deserialize,
		/// the delExc deleted entries come first and the modified ones follow.
		/// </summary>
		private ArrayList changed;

		/// <summary>
		/// Produces a multi-line dump of every field plus each variance. Validate appends it to its
		/// error text.
		/// </summary>
		public override string ToString()
		{
			string str =
				base.ToString() +
				"\n\tsubject:\t\t" + calEvent.Subject +
				"\n\trecurType:\t\t" + recurType.ToString() +
				"\n\tregenerate:\t\t" + regenerate +
				"\n\tstartDate:\t\t" + startDate.ToString() +
				"\n\tnoEndDate:\t\t" + noEndDate +
				"\n\tendDate:\t\t" + endDate +
				"\n\toccurrences:\t" + occurrences +
				"\n\tstartTime:\t\t" + startTime +
				"\n\tterminatesOn:\t" + terminatesOn +
				"\n\tduration:\t\t" + duration +
				"\n\tendTime:\t\t" + endTime +
				"\n\tinterval:\t\t" + interval +
				"\n\tdaysOfWeek:\t\t" + daysOfWeek.ToString() +
				"\n\tinstance:\t\t" + instance +
				"\n\tdayOfMonth:\t\t" + dayOfMonth +
				"\n\tmonthOfYear:\t" + monthOfYear +
				"\n\tmaxInterval:\t" + maxInterval +
				"\n\tmaxDuration:\t" + maxDuration +
				"\n\tchangedData:\t";
			for ( int i = 0; i < changed.Count; i++ )
				str += ((VarianceData)changed[i]).ToString();
			return str;
		}

		/// <summary>
		/// Column order of the attachment-table queries. Index 0 is the exception start time, 1 the
		/// attachment number and 2 the hidden flag, and the rows[x, 0..2] reads depend on that
		/// order.
		/// </summary>
		public readonly MAPI33.Tags[] contAttTableTags =
		{
			(MAPI33.Tags)0x7FFB0040u, // PR_EXCEPTION_STARTTIME
			MAPI33.Tags.AttachNum,
			(MAPI33.Tags)0x7FFE000Bu, // PR_ATTACHMENT_HIDDEN
		};

		/// <summary>
		/// Parses the blob at once and looks up the event's attachments. A malformed blob or a
		/// failed MAPI call throws out of the constructor.
		/// </summary>
		public RecurrencePattern( CalendarEvent evt, byte[] blob )
		{
			if ( evt == null )
				throw new ArgumentNullException( "evt" );
			calEvent = evt;
			Deserialize( blob );
		}

		/// <summary>
		/// Same as the other constructor, but the blob's minute timestamps are converted with the
		/// given time zone instead of the local one.
		/// </summary>
		public RecurrencePattern( CalendarEvent evt, byte[] blob, TimeZoneInfo tzi )
		{
			if ( evt == null )
				throw new ArgumentNullException( "evt" );
			calEvent = evt;
			Deserialize( blob, tzi );
		}

		public RecurrenceType RecurrenceType
		{
			get
			{
				return recurType;
			}
			// Multiplies by the current interval, so maxDuration reflects the interval in force
			// when the type is set. Setting Interval afterwards does not update it. Example:
			// Weekly with interval 2 gives 10080*2 = 20160 minutes. The other constants are 1440
			// (one day), 40320 (28 days) and 527040 (366 days), all counted in minutes. Yearly
			// types allow only interval 1.
			set
			{
				recurType = value;
				switch ( recurType )
				{
					case RecurrenceType.Daily:
						maxInterval = maxOccurrences;
						maxDuration = 1440 * interval;
						break;

					case RecurrenceType.Weekly:
						maxInterval = 99;
						maxDuration = 10080 * interval;
						break;

					case RecurrenceType.Monthly:
					case RecurrenceType.MonthNth:
						maxInterval = 99;
						maxDuration = 40320 * interval;
						break;

					case RecurrenceType.Yearly:
					case RecurrenceType.YearNth:
						maxInterval = 1;
						maxDuration = 527040 * interval;
						break;

					default:
						break;
				}
			}
		}

		public bool Regenerate
		{
			get
			{
				return regenerate;
			}
			set
			{
				regenerate = value;
			}
		}

		public int Interval
		{
			get
			{
				return interval;
			}
			set
			{
				// Checked against maxInterval, so it depends on the type already set: 999 for
				// Daily, 99 for Weekly and Monthly, 1 for Yearly.
				if ( value < 1 || value > maxInterval )
					throw new ArgumentException( string.Format(
						"The Interval property cannot be less than 1 or greater than {0} minutes", maxInterval ) );
				interval = value;
			}
		}

		public int Instance
		{
			get
			{
				return instance;
			}
			set
			{
				if ( value < 1 || value > 5 )
					throw new ArgumentException(
						"The Instance property cannot be less than 1 or greater than 5." );
				instance = value;
			}
		}

		public DayOfWeekMask DayOfWeekMask
		{
			get
			{
				return daysOfWeek;
			}
			set
			{
				// A valid mask names at least one weekday and sets no bit covered by
				// DayOfWeekMask.Invalid.
				if ( ( ( value & DayOfWeekMask.All ) == 0 ) || ( ( value & DayOfWeekMask.Invalid ) != 0 ) )
					throw new ArgumentException( "Invalid DayOfWeekMask parameter.", "value" );
				daysOfWeek = value;
			}
		}

		public int DayOfMonth
		{
			get
			{
				return dayOfMonth;
			}
			set
			{
				if ( value < 1 || value > 31 )
					throw new ArgumentException(
						"The DayOfMonth property cannot be less than 1 or greater than 31." );
				dayOfMonth = value;
			}
		}

		public int MonthOfYear
		{
			get
			{
				return monthOfYear;
			}
			set
			{
				if ( value < 1 || value > 12 )
					throw new ArgumentException(
						"The MonthOfYear property cannot be less than 1 or greater than 12." );
				monthOfYear = value;
			}
		}

		public DateTime StartTime
		{
			get
			{
				return startTime;
			}
			set
			{
				startTime = value;
			}
		}

		public DateTime EndTime
		{
			get
			{
				return endTime;
			}
			set
			{
				endTime = value;
			}
		}

		public int Duration
		{
			get
			{
				return duration;
			}
			set
			{
				// Only the upper bound is checked, so zero and negative durations pass.
				// Deserialize writes the duration field directly and skips this check.
				if ( value > maxDuration )
					throw new ArgumentException( string.Format(
						"The duration cannot be greater than {0} minutes.", maxDuration ) );
				duration = value;
			}
		}

		public bool NoEndDate
		{
			get
			{
				return noEndDate;
			}
			set
			{
				// Switching to unbounded sets 999 occurrences and a MaxValue end date. Switching
				// to bounded resets the count to 10 and derives the end date from it.
				if ( noEndDate != value )
				{
					noEndDate = value;
					if ( noEndDate )
					{
						terminatesOn = TerminatesOn.Never;
						occurrences = maxOccurrences;
						endDate = DateTime.MaxValue;
					}
					else
					{
						terminatesOn = TerminatesOn.Number;
						occurrences = defOccurrences;
						AdjustEndDate();
					}
				}
			}
		}

		public int Occurrences
		{
			get
			{
				return occurrences;
			}
			set
			{
				if ( value < 0 || value > maxOccurrences )
					throw new ArgumentException( string.Format(
						"The Occurrences property cannot be less than 0 or greater than {0}.",
						maxOccurrences ) );
				// Both 0 and 999 mean "no end". Any other count makes the series end after that
				// many occurrences and recomputes endDate by stepping through NextDate.
				if ( value == 0 || value == maxOccurrences )
				{
					noEndDate = true;
					terminatesOn = TerminatesOn.Never;
					occurrences = maxOccurrences;
					endDate = DateTime.MaxValue;
				}
				else
				{
					noEndDate = false;
					terminatesOn = TerminatesOn.Number;
					occurrences = value;
					AdjustEndDate();
				}
			}
		}

		public DateTime StartDate
		{
			get
			{
				return startDate;
			}
			set
			{
				// The end date is recomputed from the occurrence count whenever the series is
				// bounded, including a series that was set to end on a date.
				startDate = value;
				AdjustEndDate();
			}
		}

		public DateTime EndDate
		{
			get
			{
				return endDate;
			}
			set
			{
				endDate = value;
				// MaxValue makes the series unbounded. Any other date switches to
				// TerminatesOn.Date and recomputes the occurrence count from the new end date.
				if ( endDate == DateTime.MaxValue )
				{
					noEndDate = true;
					occurrences = maxOccurrences;
					terminatesOn = TerminatesOn.Never;
				}
				else
				{
					noEndDate = false;
					terminatesOn = TerminatesOn.Date;
					AdjustOccurrences();
				}
			}
		}

		public VarianceData[] Variances
		{
			get
			{
				// Returns a new array in list order, so adding or removing entries later does not
				// change an array already returned.
				return (VarianceData[])changed.ToArray( typeof( VarianceData ) );
			}
		}

		public TerminatesOn TerminatesOn
		{
			get
			{
				return terminatesOn;
			}
		}

		/// <summary>
		/// If a modified occurrence falls on this date, removes its hidden exception attachment
		/// from the event's message and drops the entry. Otherwise it appends a new VarianceData
		/// built from the date. The date is compared with startDate.Date, so only a midnight value
		/// can match.
		/// </summary>
		public void DeleteOccurrence( DateTime startDate )
		{
			using ( MAPI33.IMessage msg = calEvent.GetMapiMessage() )
			{
				// Walk through the associated changes list/table and find the matching occurrence and delete it.
				for ( int i = 0; i < changed.Count; i++ )
				{
					VarianceData var = (VarianceData)changed[ i ];
					if ( !var.deleted && var.startDate.Date == startDate )
					{
						uint attNum = uint.MaxValue;
						MAPI33.IMAPITable attTable;
						Trace.WriteLineIf( App.MapiTrace.TraceInfo,
							"calling: msg.GetAttachmentTable( IMessage.FLAGS.Unicode, out attTable )",
							"MAPI TRACE" );
						MAPI33.Error rc = msg.GetAttachmentTable( MAPI33.IMessage.FLAGS.Unicode, out attTable );
						if ( rc != 0 )
						{
							Trace.WriteLineIf( App.TraceSwitch.TraceWarning,
								"Error calling MapiFolder.GetAttachmentTable: " + rc, "RETRY" );
							// When the Unicode table request fails with this specific error, it
							// retries once with default flags. MapiException.Call then handles
							// whatever code remains.
							if ( (int)rc == unchecked( (int)0x80040103 ) )
							{
								Trace.WriteLineIf( App.MapiTrace.TraceInfo,
									"returned: " + rc,
									"MAPI TRACE" );
								Trace.WriteLineIf( App.MapiTrace.TraceInfo,
									"calling: msg.GetAttachmentTable( IMessage.FLAGS.Default, out attTable )",
									"MAPI TRACE" );
								rc = msg.GetAttachmentTable( MAPI33.IMessage.FLAGS.Default, out attTable );
							}
							MapiException.Call( rc, msg );
						}

						using ( attTable )
						{
							MAPI33.MapiTypes.Value[,] rows;
							Trace.WriteLineIf( App.MapiTrace.TraceInfo,
								"calling: attTable.SetColumns(contAttTableTags, IMAPITable.FLAGS.Default)",
								"MAPI TRACE" );
							MapiException.Call( attTable.SetColumns( contAttTableTags,
								MAPI33.IMAPITable.FLAGS.Default ), attTable );
							Trace.WriteLineIf( App.MapiTrace.TraceInfo, "Series of MAPI calls:"
								+ "\n\tattTable.QueryRows(8, IMAPITable.FLAGS.Default, out rows)",
								"MAPI TRACE" );
							// Reads the attachment table eight rows at a time. It stops at the
							// first hidden attachment whose exception start falls on startDate, or
							// when a query returns no rows.
							do
							{
								rows = null;
								Trace.WriteLineIf( App.MapiTrace.TraceVerbose, 
									"calling: attTable.QueryRows(8, IMAPITable.FLAGS.Default, out rows)", 
									"MAPI TRACE" );
								if ( MapiException.Call( attTable.QueryRows( 8, MAPI33.IMAPITable.FLAGS.Default,
									out rows ), attTable ) && rows != null && rows.Length > 0 )
								{
									// rows is a flat rows x columns array, so rows.Length divided
									// by the column count gives the number of rows in this batch.
									for ( int j = 0; attNum == uint.MaxValue
										&& j < rows.Length/contAttTableTags.Length; j++ )
									{
										if ( rows[ j, 2 ] is MAPI33.MapiTypes.MapiBoolean
											&& ( (MAPI33.MapiTypes.MapiBoolean)rows[ j, 2 ] ).Value
											&& rows[ j, 0 ] is MAPI33.MapiTypes.MapiSysTime
											&& ( (MAPI33.MapiTypes.MapiSysTime)rows[ j, 0 ] ).Value.Date
											== startDate )
										{
											attNum = (uint)( (MAPI33.MapiTypes.MapiInt32)rows[ j, 1 ] ).Value;
											break;
										}
									}
								}
							}
							while ( attNum == uint.MaxValue && rows != null && rows.Length > 0 );
						}

						// If no matching attachment is found, only the list entry is removed and
						// the message is left untouched.
						if ( attNum != uint.MaxValue )
						{
							Trace.WriteLineIf( App.MapiTrace.TraceInfo,
								"calling: msg.DeleteAttach(n, IntPtr.Zero, null, IMessage.FLAGS.Default)", "MAPI TRACE" );
							MapiException.Call(
								msg.DeleteAttach( attNum, IntPtr.Zero, null, MAPI33.IMessage.FLAGS.Default ), msg );
						}

						// Returns right after the removal, so only the first matching entry is
						// handled and no deletion entry is added for the date.
						changed.RemoveAt( i );
						return;
					}
				}
			}
			changed.Add( new VarianceData( startDate ) );
		}

		/// <summary>
		/// Collects every rule violation for the current type into one message rather than stopping
		/// at the first. It throws ApplicationException with the messages followed by the ToString
		/// dump. Yearly types do not check Interval.
		/// </summary>
		public void Validate()
		{
			StringBuilder errors = new StringBuilder();

			if ( endTime < startTime )
				errors.AppendFormat( "The EndTime property ({0}) is earlier than the StartTime ({1})\n",
					endTime, startTime);

			if ( occurrences < 0 || occurrences > maxOccurrences )
				errors.AppendFormat( "The Occurrences property cannot be less than 0 or greater than {0}.\n", 
					maxOccurrences );

			switch ( recurType )
			{
				case RecurrenceType.Daily:
					if ( interval < 1 || interval > maxInterval )
						errors.AppendFormat( "The property Interval cannot be less than 1 or greater than {0}\n",
							maxInterval );
					break;
				
				case RecurrenceType.Weekly:
					if ( interval < 1 || interval > maxInterval )
						errors.AppendFormat( "The property Interval cannot be less than 1 or greater than {0}\n",
							maxInterval );
					if ( ( ( daysOfWeek & DayOfWeekMask.All ) == 0 )
						|| ( ( daysOfWeek & DayOfWeekMask.Invalid ) != 0 ) )
						errors.AppendFormat( 
							"The property DayOfWeekMask has some invalid week days or no days at all: 0x{0:X}\n",
							(int)daysOfWeek);
					break;

				case RecurrenceType.Monthly:
					if ( interval < 1 || interval > maxInterval )
						errors.AppendFormat( "The property Interval cannot be less than 1 or greater than {0}\n",
							maxInterval );
					if ( dayOfMonth < 1 || dayOfMonth > 31 )
						errors.Append( "The property DayOfMonth cannot be less than 1 or greater than 31\n" );
					break;

				case RecurrenceType.MonthNth:
					if ( interval < 1 || interval > maxInterval )
						errors.AppendFormat( "The property Interval cannot be less than 1 or greater than {0}\n",
							maxInterval );
					if ( instance < 1 || instance > 5 )
						errors.Append( "The property Instance cannot be less than 1 or greater than 5\n" );
					if ( ( ( daysOfWeek & DayOfWeekMask.All ) == 0 )
						|| ( ( daysOfWeek & DayOfWeekMask.Invalid ) != 0 ) )
						errors.AppendFormat( 
							"The property DayOfWeekMask has some invalid week days or no days at all: 0x{0:X}\n",
							(int)daysOfWeek);
					// Single-weekday test: shift until the lowest set bit is found, shift once
					// more past it, and any remaining bit means a second day. Example: mask
					// 0b0010100 is shifted twice to reach bit 1, then once more, leaving 0b10,
					// which is nonzero, so an error is reported. An empty mask leaves 0 and is
					// reported only by the check above.
					int tmp = (int)daysOfWeek;
					for ( int i = 0; i < 7; i++, tmp >>= 1 )
						if ( ( tmp & 1 ) == 1 )
						{
							tmp >>= 1;
							break;
						}
					if ( tmp != 0 )
						errors.AppendFormat( 
							"For this recurrence pattern the property DayOfWeekMask can specify only "
							+ "one weekday: {0}\n",
							daysOfWeek );
					break;

				case RecurrenceType.Yearly:
					if ( dayOfMonth < 1 || dayOfMonth > 31 )
						errors.Append( "The property DayOfMonth cannot be less than 1 or greater than 31\n" );
					if ( monthOfYear < 1 || monthOfYear > 12 )
						errors.Append( "The property MonthOfYear cannot be less than 1 "
							+ "or greater than 12\n" );
					break;

				case RecurrenceType.YearNth:
					if ( monthOfYear < 1 || monthOfYear > 12 )
						errors.Append( "The property MonthOfYear cannot be less than 1 "
							+ "or greater than 12\n" );
					if ( instance < 1 || instance > 5 )
						errors.Append( "The property Instance cannot be less than 1 or greater than 5\n" );
					if ( ( ( daysOfWeek & DayOfWeekMask.All ) == 0 )
						|| ( ( daysOfWeek & DayOfWeekMask.Invalid ) != 0 ) )
						errors.AppendFormat( 
							"The property DayOfWeekMask has some invalid week days or no days at all: 0x{0:X}\n",
							(int)daysOfWeek);
					tmp = (int)daysOfWeek;
					for ( int i = 0; i < 7; i++, tmp >>= 1 )
						if ( ( tmp & 1 ) == 1 )
						{
							tmp >>= 1;
							break;
						}
					if ( tmp != 0)
						errors.AppendFormat( 
							"For this recurrence pattern the property DayOfWeekMask can specify only "
							+ "one weekday: {0}\n",
							daysOfWeek );
					break;

				default:
					errors.AppendFormat( "Invalid RecurrenceType: {0}\n", recurType );
					break;
			}

			if ( errors.Length > 0 )
				throw new ApplicationException( errors.ToString() + ToString() );
		}

		/// <summary>
		/// Returns the weekday of the lowest set bit, with Sunday as bit 0. Example: mask 4 gives
		/// 2, Tuesday. The mask must be nonzero, because the loop stops only at a set bit.
		/// </summary>
		public static DayOfWeek ToDayOfWeek( DayOfWeekMask mask )
		{
			int i = (int)mask;
			int j = 0;
			while ( ( i & 0x01 ) == 0 )
			{
				i >>= 1;
				j++;
			}
			return (DayOfWeek)j;
		}

		/// <summary>
		/// Inverse of ToDayOfWeek for one day: Sunday (0) gives bit 0 and Saturday (6) gives bit 6.
		/// </summary>
		public static DayOfWeekMask ToDayOfWeekMask( System.DayOfWeek day )
		{
			return (DayOfWeekMask)( 1 << (int)day );
		}

		// Returns a date of Nth weekday in the given month.
		public DateTime GetNthY( int n, DayOfWeekMask y, DateTime month )
		{
			if ( n < 1 || n > 5 )
				throw new System.ArgumentException(
					string.Format( "The parameter must be greater than 0 and less than or equal to 5: {0}", n ), "n");

			// For n from 1 to 4, s is the number of days from the 1st to the first such weekday,
			// wrapped into 0..6. Example: the 1st is a Wednesday (3) and Monday (1) is wanted, so
			// s = -2 + 7 = 5. The 2nd Monday is then day 7+1+5 = 13. The largest possible result
			// is day 28, which every month has.
			if ( n < 5 )
			{
				int s = (int)ToDayOfWeek( y ) - (int)new DateTime( month.Year, month.Month, 1 ).DayOfWeek;
				if ( s < 0 )
					s += 7;
				return new DateTime( month.Year, month.Month, ( n - 1 )*7 + 1 + s );
			}

			// n == 5 - last weekday
			int d = DateTime.DaysInMonth( month.Year, month.Month );
			// l is how many days the last day of the month lies after the wanted weekday, wrapped
			// into 0..6. Example: a 30-day month ending on Friday (5), looking for Monday (1),
			// gives l = 4 and day 26.
			int l = (int)new DateTime( month.Year, month.Month, d ).DayOfWeek - (int)ToDayOfWeek( y );
			if ( l < 0 )
				l += 7;
			return new DateTime( month.Year, month.Month, d - l );
		}

		/// <summary>
		/// Steps from one occurrence to the next by type. Every loop that counts or searches
		/// occurrences uses it. A type without a case returns MaxValue, which ends those loops.
		/// </summary>
		private DateTime NextDate( DateTime d )
		{
			switch ( RecurrenceType )
			{
				case RecurrenceType.Daily:
					return d + new TimeSpan( interval, 0, 0, 0 );
				
				case RecurrenceType.Weekly:
					// Walks forward one day at a time until a day in the mask is reached. After
					// Saturday it jumps to the Sunday interval-1 weeks later. Example with
					// interval 2 and mask Mon|Thu, starting on Thursday: Fri, Sat, then 8 days on
					// to Sunday, then Monday, 11 days in all. The mask must name a day, or the
					// loop never ends.
					DayOfWeekMask j = ToDayOfWeekMask( d.DayOfWeek );
					do
					{
						if ( j == DayOfWeekMask.Saturday )
						{
							j = DayOfWeekMask.Sunday;
							d += new TimeSpan( ( interval - 1 )*7 + 1, 0, 0, 0 );
						}
						else
						{
							j = (DayOfWeekMask)( ( (int)j ) << 1 );
							d += new TimeSpan( 1, 0, 0, 0 );
						}
					}
					while ( ( j & DayOfWeekMask ) == 0 );
					return d;

				case RecurrenceType.Monthly:
					// Adds calendar months, then moves to dayOfMonth, clamped to the length of the
					// target month. Example: January 31 gives February 28, then March 31.
					for ( int i = 0; i < interval; i++ )
						d = d.AddMonths( 1 );
					d = d.AddDays( Math.Min( dayOfMonth, DateTime.DaysInMonth( d.Year, d.Month ) ) - d.Day );
					return d;

				case RecurrenceType.MonthNth:
					// Adds interval months and carries into the year. Example: November (11) plus
					// 3 gives g = 14. The year grows by 13/12 = 1 and the month becomes 13%12+1 =
					// 2, February of the next year.
					int h = d.Year;
					int g = d.Month + interval;
					if ( g > 12 )
					{
						h += ( g - 1 )/12;
						g = ( g - 1 )%12 + 1;
					}
					return GetNthY( instance, DayOfWeekMask, new DateTime( h, g, 1 ) );

				case RecurrenceType.Yearly:
					return new DateTime( d.Year + interval, monthOfYear, dayOfMonth );
					
				case RecurrenceType.YearNth:
					return GetNthY( instance, DayOfWeekMask, new DateTime( d.Year + interval, monthOfYear, 1 ) );

				default:
					return DateTime.MaxValue;
			}
		}

		// Calculates the next date where a repeated event occurs after the specified date.
		public DateTime GetNextOccurrence( DateTime after )
		{
			// If after is less than the startDate or after is inside the current date pattern
			// then the next occurrence is the current instance.
			// if after is after the start date then get the next instance.
			DateTime d = startDate;
			// Steps from the first occurrence until it reaches or passes after or the end date. A
			// date past endDate means the series has no further occurrence.
			while ( d < after && d < endDate )
				d = NextDate( d );
			if ( d > endDate )
				d = DateTime.MaxValue;

			// Check if there is a modificaiton for the current occurrence.
			if ( changed == null )
				return d;

			if ( d != DateTime.MaxValue )
			{
				// If the candidate's original date has a deleted or modified entry, it steps
				// forward and restarts the scan from index 0 (i = -1 before i++). This skips a run
				// of consecutive excepted dates.
				for ( int i = 0; i < changed.Count; i++ )
				{
					if ( ((VarianceData)changed[ i ]).baseDate == d.Date  )
					{
						d = NextDate( d );
						if ( d > endDate )
						{
							d = DateTime.MaxValue;
							break;
						}
						i = -1;
					}
				}
			}

			// Check if there is a modified event within the requested range.
			DateTime modified = DateTime.MaxValue;
			// Takes the first non-deleted entry in list order that starts after the requested
			// date. A modified occurrence moved earlier than the next pattern date is returned in
			// its place.
			for ( int i = 0; i < changed.Count; i++ )
			{
				if ( !((VarianceData)changed[ i ]).deleted && ((VarianceData)changed[ i ]).startDate > after )
				{
					modified = ((VarianceData)changed[ i ]).startDate;
					break;
				}
			}
			
			// Compare this modification with the next date that follows the recurrence pattern
			return ( modified < d )? modified : d;
		}

		/// <summary>
		/// The inverse of AdjustOccurrences: the end date becomes the date of the last of the
		/// occurrences counted from the start date, or no end for an unbounded series.
		/// </summary>
		private void AdjustEndDate()
		{
			if ( noEndDate || occurrences >= maxOccurrences )
			{
				endDate = DateTime.MaxValue;
				return;
			}
			// Takes occurrences-1 steps from the start. Example: 3 occurrences, daily with
			// interval 2, starting January 1, ends on January 5.
			DateTime d = startDate;
			for ( int i = 1; i < occurrences && d != DateTime.MaxValue; i++ )
				d = NextDate( d );
			endDate = d;
		}

		/// <summary>
		/// Derives the count from endDate. Daily and Weekly start counting from tomorrow once the
		/// first occurrence time has passed, so they count the remaining occurrences. Types other
		/// than Daily, Weekly and Monthly keep the previous count.
		/// </summary>
		private void AdjustOccurrences()
		{
			if ( noEndDate || endDate == DateTime.MaxValue )
			{ 
				noEndDate = true;
				endDate = DateTime.MaxValue;
				occurrences = maxOccurrences;
				return;
			}

			DateTime item = new DateTime(
				startDate.Year, startDate.Month, startDate.Day,
				startTime.Hour, startTime.Minute, startTime.Second );
			DateTime now = DateTime.Now;

			switch( RecurrenceType )
			{
				case RecurrenceType.Daily:
					// Example: the first occurrence is still ahead, endDate is 10 days later and
					// the interval is 3, so the count is 10/3 + 1 = 4.
					if ( now >= item )
						item = now.AddDays( 1 );
					if( item > endDate )
						occurrences = 0;
					else
					{
						int d = ( endDate - item ).Days;
						occurrences = d/interval + 1;
					}
					break;

				case RecurrenceType.Weekly:
					if ( now >= item )
						item = now.AddDays( 1 );
					if( item > endDate )
						occurrences = 0;
					else
					{
						// Counts mask days strictly before endDate. After each Sunday is reached
						// it skips interval-1 further weeks, matching the jumps in NextDate.
						occurrences = 0;
						while ( item < endDate )
						{
							if ( ( ToDayOfWeekMask( item.DayOfWeek ) & daysOfWeek ) != 0 )
								occurrences++;
							item = item.AddDays( 1 );
							if ( interval > 1 && item.DayOfWeek == 0 )
								item = item.AddDays( ( interval - 1 )*7 );
						}
					}
					break;

				case RecurrenceType.Monthly:
					// This writes the clamped day back into the dayOfMonth field, so a 31 becomes,
					// for example, 28 for good when the start month is February.
					if ( dayOfMonth > DateTime.DaysInMonth( item.Year, item.Month ) )
						dayOfMonth = DateTime.DaysInMonth( item.Year, item.Month );
					item = new DateTime( item.Year, item.Month, dayOfMonth, item.Hour, item.Minute, item.Second );
					// With the end date already past, the item is moved beyond it, so the loop
					// runs zero times and the count is 0.
					if ( now > endDate )
						item = endDate.AddMonths( 1 );
					occurrences = 0;
					while ( item <= endDate )
					{
						item = item.AddMonths( interval );
						occurrences++;
					}
					break;

				default:
					break;
			}
		}

		public void Deserialize( byte[] blob )
		{
			Deserialize( blob, null );
		}

		public void Deserialize( byte[] blob, TimeZoneInfo tzi )
		{
			// Blobs shorter than 66 bytes are rejected. Blobs of 66 to 75 bytes are only logged
			// and may fail later inside the reader.
			if ( blob.Length < 76 )
				Trace.WriteLineIf( App.TraceSwitch.TraceVerbose,
					string.Format( "blob.Length({0}) < 76 - it may fail somewhere further in the deserialization...",
					blob.Length ), "WARNING" );

			if ( blob.Length < 66 )
				throw new ArgumentException( string.Format( "Corrupted blob: blob.Length({0}) < {1}",
					blob.Length, 66 ), "blob" );

			using ( MemoryStream stream = new MemoryStream( blob, false ) )
				Deserialize( new BinaryReader( stream ), tzi );
		}

		/// <summary>
		/// Runs in three stages. First it opens every hidden attachment of the event's message as
		/// an IMessage. Then it reads the fixed header, the deleted and modified date lists, and
		/// the start and end values. Finally it fills each modified entry from its original
		/// attachment. Attachments left unused are disposed in finally.
		/// </summary>
		public void Deserialize( BinaryReader r, TimeZoneInfo tzi )
		{
			MAPI33.IMessage[] attachments = null;
			try
			{
				// Load attached changes (MAPI001 messages) descriptors if CalendarEvent object is set.
				if ( calEvent != null )
					using ( MAPI33.IMessage msg = calEvent.GetMapiMessage() )
					{
						// get a table of attachments...
						MAPI33.IMAPITable attTable;
						Trace.WriteLineIf( App.MapiTrace.TraceInfo,
							"calling: msg.GetAttachmentTable( IMessage.FLAGS.Unicode, out attTable )", "MAPI TRACE" );
						// Same Unicode-then-default retry as in DeleteOccurrence.
						MAPI33.Error rc = msg.GetAttachmentTable( MAPI33.IMessage.FLAGS.Unicode, out attTable );
						if ( rc != 0 )
						{
							Trace.WriteLineIf( App.TraceSwitch.TraceWarning,
								"Error calling MapiFolder.GetAttachmentTable: " + rc, "RETRY" );
							if ( (int)rc == unchecked( (int)0x80040103 ) )
							{
								Trace.WriteLineIf( App.MapiTrace.TraceInfo, "returned: " + rc, "MAPI TRACE" );
								Trace.WriteLineIf( App.MapiTrace.TraceInfo,
									"calling: msg.GetAttachmentTable( IMessage.FLAGS.Default, out attTable )", "MAPI TRACE" );
								rc = msg.GetAttachmentTable( MAPI33.IMessage.FLAGS.Default, out attTable );
							}
							MapiException.Call( rc, msg );
						}

						// attachments should exist only for the exceptions
						using ( attTable )
						{
							// determine how many attachments are on the message...
							int numRows;
							Trace.WriteLineIf( App.MapiTrace.TraceInfo,
								"calling: attTable.GetRowCount(out numRows)", "MAPI TRACE" );
							MapiException.Call( attTable.GetRowCount( out numRows ), attTable );
							if( numRows > 0 )
							{
								// The array is indexed by table row, so rows that are not hidden
								// attachments leave null slots. The later loops skip those.
								attachments = new MAPI33.IMessage[ numRows ];
								Trace.WriteLineIf( App.MapiTrace.TraceInfo,
									"calling: attTable.SetColumns(contAttTableTags, IMAPITable.FLAGS.Default)", 
									"MAPI TRACE" );
								MapiException.Call( attTable.SetColumns( contAttTableTags,
									MAPI33.IMAPITable.FLAGS.Default ), attTable );

								// get a list of attachments...
								MAPI33.MapiTypes.Value[,] rows;
								Trace.WriteLineIf( App.MapiTrace.TraceInfo,
									"calling: attTable.QueryRows(numRows, IMAPITable.FLAGS.Default, out rows)",
									"MAPI TRACE" );
								MapiException.Call( attTable.QueryRows( numRows, MAPI33.IMAPITable.FLAGS.Default, 
									out rows ), attTable );

								for ( int i = 0; i < rows.Length / contAttTableTags.Length; i++ )
								{
									// a hidden attachment represents an exception to a recurring series
									if ( rows[ i, 2 ] is MAPI33.MapiTypes.MapiBoolean 
										&& ( (MAPI33.MapiTypes.MapiBoolean)rows[ i, 2 ] ).Value )
									{
										// The row's attachment number identifies it to OpenAttach.
										// The array index is the row position, not this number.
										uint attNum = (uint)( (MAPI33.MapiTypes.MapiInt32)rows[ i, 1 ] ).Value;

										// open the attachment...
										MAPI33.IAttachment att;
										Trace.WriteLineIf( App.MapiTrace.TraceInfo, 
											"calling: msg.OpenAttach(n, Guid.Empty, IMessage.FLAGS.BestAccess, out att)",
											"MAPI TRACE" );
										MapiException.Call( msg.OpenAttach( attNum, Guid.Empty, 
											MAPI33.IMessage.FLAGS.BestAccess, out att ), msg );

										// get it's message object...
										using ( att )
										{
											MAPI33.IUnknown unk;
											Trace.WriteLineIf( App.MapiTrace.TraceInfo, 
												"calling: att.OpenProperty(Tags.PR_ATTACH_DATA_OBJ, IMessage.IID, 0, IMAPIProp.FLAGS.Default, out unk)",
												"MAPI TRACE" );
											MapiException.Call( att.OpenProperty( MAPI33.Tags.AttachDataOBJ,
												MAPI33.IMessage.IID, 0, MAPI33.IMAPIProp.FLAGS.Default, out unk ), att );
											// Kept open until a modified entry claims it or until
											// the finally block disposes it.
											attachments[ i ] = (MAPI33.IMessage)unk;
										}
									}
								}
							}
						}
					}

				// Use local timezone if not is specified.
				if( tzi == null )
					tzi = TimeZoneInfo.LocalTimeZoneInfo;

				int sig;
				// Read ReadRecurStructType (defined as part of [MS-OXOCAL]) signature.
				sig = r.ReadInt32();
				// A bad first word aborts before any field is read, so a failure here leaves the
				// earlier defaults in place.
				if ( sig != signature )
					throw new ArgumentException(
						string.Format( "Invalid signature: 0x{0:X8} but it should be 0x{1:X8}", sig, signature ) );

				// Header order: frequency (16 bits), pattern sub-type, first-date offset in
				// minutes, then the period read in each branch. The type is always set before
				// Interval, so that the right maxInterval applies.
				short iType = r.ReadInt16();
				int sType = r.ReadInt32();
				sig = r.ReadInt32();
				switch( iType )
				{
					case freqDaily:
						if ( sType == patternDay ) // 0x00
						{
							RecurrenceType = RecurrenceType.Daily;
							// The daily period is stored in minutes. Example: 2880/1440 gives an
							// interval of 2.
							Interval = r.ReadInt32()/1440;
							Regenerate = ( r.ReadInt32() != 0 );
						}
						else if ( sType == patternWeek ) // 0x01
						{
							RecurrenceType = RecurrenceType.Weekly;
							Interval = r.ReadInt32();
							Regenerate = ( r.ReadInt32() != 0 );
							DayOfWeekMask = (DayOfWeekMask)r.ReadInt32();
						}
						else
							throw new ArgumentException(
								string.Format( "Invalid recurrence sub-type of RecurrenceType.Daily: {0}", sType ) );
						break;

					case freqWeekly:
						// A weekly frequency with the day sub-type stores its period in minutes
						// (interval*10080), which Serialize writes when the mask is empty.
						RecurrenceType = RecurrenceType.Weekly;
						if( sType == patternDay ) // 0x00
						{
							Interval = r.ReadInt32()/10080;
							Regenerate = ( r.ReadInt32() != 0 );
						}
						else if ( sType == patternWeek ) // 0x1
						{
							Interval = r.ReadInt32();
							Regenerate = ( r.ReadInt32() != 0 );
							DayOfWeekMask = (DayOfWeekMask)r.ReadInt32();
						}
						else
							throw new ArgumentException( 
								string.Format( "Invalid recurrence sub-type of RecurrenceType.Weekly: {0}", sType ) );
						break;

					case freqMonthly:
						if ( sType == patternMonth ) // 0x02
						{
							RecurrenceType = RecurrenceType.Monthly;
							Interval = r.ReadInt32();
							Regenerate = ( r.ReadInt32() != 0 );
							DayOfMonth = r.ReadInt32();
						}
						else if ( sType == patternMonthNth ) // 0x03
						{
							RecurrenceType = RecurrenceType.MonthNth;
							Interval = r.ReadInt32();
							Regenerate = ( r.ReadInt32() != 0 );
							DayOfWeekMask = (DayOfWeekMask)r.ReadInt32();
							Instance = r.ReadInt32();
						}
						else
							throw new ArgumentException(
								string.Format( "Invalid recurrence sub-type of RecurrenceType.Monthly: {0}", sType ) );
						break;
					
					case freqYearly:
						if ( sType == patternMonth ) // 0x02
						{
							RecurrenceType = RecurrenceType.Yearly;

							// For yearly patterns the first-date offset counts minutes from a
							// 2001-01-01 base, and only its month is kept. Example: 84960 minutes
							// is 59 days, which gives March 1 and month 3. This is the inverse of
							// the offset that Serialize writes.
							DateTime startMonth = new DateTime( 2001, 1, 1 );
							startMonth = startMonth.AddMinutes( sig );
							MonthOfYear = startMonth.Month;

							// The yearly period is read and discarded. Interval keeps its current
							// value, and the Yearly type limits it to 1.
							sig = r.ReadInt32();
							Regenerate = ( r.ReadInt32() != 0 );
							DayOfMonth = r.ReadInt32();
						}
						else if ( sType == patternMonthNth ) // 0x03
						{
							RecurrenceType = RecurrenceType.YearNth;

							DateTime startMonth = new DateTime( 2001, 1, 1 );
							startMonth = startMonth.AddMinutes( sig );
							MonthOfYear = startMonth.Month;

							sig = r.ReadInt32();
							Regenerate = ( r.ReadInt32() != 0 );
							DayOfWeekMask = (DayOfWeekMask)r.ReadInt32();
							Instance = r.ReadInt32();
						}
						else
							throw new ArgumentException(
								string.Format( "Invalid recurrence sub-type of RecurrenceType.Yearly: {0}", sType ) );
						break;

					default:
						throw new ArgumentException(
							string.Format( "Invalid RecurrenceType in the blob - {0:X}.", iType ) );
				}

				// Determine how does this recurring event end (on a certain date, after a certain number of occurrences,
				// or does not end at all).
				terminatesOn = (TerminatesOn)r.ReadInt32();
				if ( !Enum.IsDefined( typeof( TerminatesOn ), terminatesOn ) )
					throw new ArgumentException( string.Format( "Invalid terminatesOn value: {0}", terminatesOn ) );

				// Only Date and Number make the series bounded. A stored count of 0 is treated
				// like Never and becomes 999.
				noEndDate = ( terminatesOn != TerminatesOn.Date )
					&& ( terminatesOn != TerminatesOn.Number );
				occurrences = r.ReadInt32();
				if ( terminatesOn == TerminatesOn.Never || occurrences == 0 )
					occurrences = maxOccurrences;

				firstDayOfWeek = (DayOfWeek)r.ReadInt32();
				int delExc = r.ReadInt32(); // Number of deleted exception dates.
				// Each date takes 4 bytes, so a count larger than the remaining bytes divided by 4
				// cannot be right and is rejected before the list is sized from it.
				if ( delExc < 0 || ( r.BaseStream.CanSeek
					&& delExc > ( r.BaseStream.Length - r.BaseStream.Position )/4 ) )
					throw new ArgumentException( string.Format( "Invalid number of deleted events: {0}", delExc ) );
				changed = new ArrayList(delExc);

				// Read VarianceData from the recurrence pattern where events have been deleted.
				for ( int i = 0; i < delExc; i++ )
					changed.Add( new VarianceData( r.ReadInt32(), tzi ) );

				// Read VarianceData from the recurrence pattern where events have been modified.
				int empty = r.ReadInt32();
				if ( empty < 0 || ( r.BaseStream.CanSeek
					&& empty > ( r.BaseStream.Length - r.BaseStream.Position )/4 ) )
					throw new ArgumentException( string.Format( "Invalid number of changed events: {0}", empty ) );
				for ( int i = 0; i < empty; i++ )
				{
					// Read modified exception info.
					VarianceData data = new VarianceData();
					data.deleted = false;

					// Save MAPI Timestamps.
					data.startDate = tzi.FromMapiTimeLocal( r.ReadInt32() ).Date;
					changed.Add( data );

					// Load VarianceData baseDate field from messages (MAPI001 messages).
					if ( attachments != null )
						for ( int j = 0; j < attachments.Length; j++ )
							if ( attachments[ j ] != null )
							{
								MAPI33.MapiTypes.Value[] vals;
								Trace.WriteLineIf( App.MapiTrace.TraceInfo, 
									"calling: attachments[j].GetProps( new Tags[] { Tags.PR_START_DATE, CalendarEvent.ContTableTags[(int)CalendarEvent.TagNdx.Start] }, IMAPIProp.FLAGS.Unicode, out vals )",
									"MAPI TRACE" );
								MAPI33.Error rc = attachments[ j ].GetProps( 
									new MAPI33.Tags[] { MAPI33.Tags.PR_StartDate,
										CalendarEvent.ContTableTags[ (int)CalendarEvent.TagNdx.Start ] },
									MAPI33.IMAPIProp.FLAGS.Unicode, out vals );
								if ( rc != 0 )
								{
									Trace.WriteLineIf( App.TraceSwitch.TraceWarning,
										"Error calling IMessage.GetProps: " + rc, "RETRY" );
									if ( (int)rc == unchecked( (int)0x80040103 ) )
									{
										Trace.WriteLineIf( App.MapiTrace.TraceInfo, "returned: " + rc, "MAPI TRACE" );
										Trace.WriteLineIf( App.MapiTrace.TraceInfo, 
											"calling: attachments[j].GetProps( new Tags[] { Tags.PR_START_DATE, CalendarEvent.ContTableTags[(int)CalendarEvent.TagNdx.Start] }, IMAPIProp.FLAGS.Default, out vals )",
											"MAPI TRACE" );
										rc = attachments[ j ].GetProps( 
											new MAPI33.Tags[] { MAPI33.Tags.PR_StartDate,
												CalendarEvent.ContTableTags[ (int)CalendarEvent.TagNdx.Start ] },
											MAPI33.IMAPIProp.FLAGS.Default, out vals );
									}
									MapiException.Call( rc, attachments[ j ]);
								}

								// An attachment matches when the date of its exception start
								// equals the date read from the blob. Its start-date property then
								// becomes the entry's original date.
								if ( vals[ 0 ] is MAPI33.MapiTypes.MapiSysTime
									&& vals[ 1 ] is MAPI33.MapiTypes.MapiSysTime
									&& ( (MAPI33.MapiTypes.MapiSysTime)vals[ 1 ] ).Value.Date == data.startDate )
								{
									// Save PR_START_DATE value as the base date.
									data.baseDate = ( (MAPI33.MapiTypes.MapiSysTime)vals[ 0 ] ).Value.ToLocalTime();
									// Disposing and nulling the claimed attachment means two
									// entries can never take the same attachment.
									attachments[ j ].Dispose();
									attachments[ j ] = null;
									break;
								}
							}
				}

				// Save MAPI Timestamps.
				startDate = tzi.FromMapiTimeLocal( r.ReadInt32() );
				endDate = tzi.FromMapiTimeLocal( r.ReadInt32() );

				// read signature2 (msoft)
				sig = r.ReadInt32();
				if ( sig != signature2 )
					throw new ArgumentException( 
						string.Format( "Invalid signature data: 0x{0:X8} but it should be 0x{1:X8}.",
							signature2, sig ) );

				// writerVersion2
				sig = r.ReadInt32();

				// Save the start and end times.
				startTime = startDate + new TimeSpan( 0, r.ReadInt32(), 0 );
				// Both times are stored as minute offsets from startDate, so they carry
				// startDate's day. duration is their difference and is not checked against
				// maxDuration.
				endTime = startDate + new TimeSpan( 0, r.ReadInt32(), 0 );
				duration = (int)(endTime - startTime).TotalMinutes;

				// Save the count of modified events and validate it against an array of modified events
				// extracted above.
				int modEvt = r.ReadInt16();
				// The 16-bit count must equal the earlier modified-date count, or the lists would
				// fall out of step.
				if( modEvt != empty )
					throw new ArgumentException(
						string.Format( "Invalid number of changed events (should be {0}): {1}", empty, modEvt ) );

				// Read modified instances
				for ( int i = delExc; i < changed.Count; i++ )
					if ( !((VarianceData)changed[ i ]).deleted )
						((VarianceData)changed[ i ]).Deserialize( r, tzi );

				// Read the remainder of unicode modified fields 
				for ( int i = delExc; i < changed.Count; i++ )
					if ( !((VarianceData)changed[ i ]).deleted )
						((VarianceData)changed[ i ]).GetUnicodeStrings( r, tzi );
			}
			catch ( System.Exception e )
			{
				// The logging assumes the reader wraps a MemoryStream, as the byte[] overload
				// builds. ToArray still returns the buffer after Close, so the whole blob is
				// dumped in hex before the exception is rethrown.
				MemoryStream ms = (MemoryStream)r.BaseStream;
				ms.Close();
				byte[] blob = ms.ToArray();
				Trace.WriteLineIf( App.TraceSwitch.TraceError, string.Format(
					"Error deserializing a recurrence pattern:\n{2}\n{0}\n{1}",
						e.Message, e.StackTrace, BitConverter.ToString( blob ) ), "EXCEPTION" );
				throw;
			}
			finally
			{
				// Runs on success and on failure, disposing every attachment that no modified
				// entry claimed.
				if ( attachments != null )
				{
					for ( int i = 0; i < attachments.Length; i++ )
						if ( attachments[ i ] != null )
						{
							attachments[ i ].Dispose();
							attachments[ i ] = null;
						}
					attachments = null;
				}
			}
		}

		public byte[] Serialize()
		{
			return Serialize( null );
		}
		
		/// <summary>
		/// Writes fields in the order Deserialize reads them, so a pattern read and written back
		/// keeps its settings. The stream starts at the GetBlobSize estimate.
		/// </summary>
		public byte[] Serialize( TimeZoneInfo tzi )
		{
			// Use local timezone if not is specified.
			if( tzi == null )
				tzi = TimeZoneInfo.LocalTimeZoneInfo;

			byte[] blob;
			using ( MemoryStream stream = new MemoryStream( GetBlobSize() ) )
			{
				BinaryWriter w = new BinaryWriter( stream );

				// Write ReadRecurStructType (defined as part of [MS-OXOCAL]) signature.
				w.Write( signature );

				// Write recurrence pattern signature.
				switch ( RecurrenceType )
				{
					case RecurrenceType.Daily:
						w.Write( freqDaily );
						w.Write( patternDay );
						// The first-date offset is the start's minutes since 1601 UTC modulo the
						// period. Example: interval 2 gives a period of 2880 minutes, and the
						// offset is the remainder within that window.
						w.Write( (int)( ( startDate.ToFileTimeUtc()/FILETIMEmin )%( interval*24*60 ) ) );
						w.Write( interval*24*60 );
						w.Write( regenerate ? 1 : 0 );
						break;

					case RecurrenceType.Weekly:
						// Every weekday can be stored with the daily frequency.
						if ( interval == 1 && daysOfWeek == DayOfWeekMask.Weekdays )
						{
							// Every-weekday patterns use the daily frequency with the week
							// sub-type. Deserialize maps that back to Weekly with the same mask.
							w.Write( freqDaily );
							w.Write( patternWeek );
							// The offset is the start's local minutes modulo the period, raised by
							// one period when it falls below 8640. It then moves back by the days
							// between the start's weekday and firstDayOfWeek.
							int offset = tzi.ToMapiTimeLocal( startDate )%( interval*7*24*60 );
							if ( offset < 8640 )
								offset += interval*7*24*60;
							offset -= ( (int)startDate.DayOfWeek - (int)firstDayOfWeek )*24*60;
							w.Write( offset );
							w.Write( interval );
							w.Write( regenerate ? 1 : 0 );
							w.Write( (int)daysOfWeek );
						}
						else
						{
							w.Write( freqWeekly );
							if ( (int)daysOfWeek != 0 )
							{
								w.Write( patternWeek );
								int offset = tzi.ToMapiTimeLocal( startDate )%( interval*7*24*60 );
								if ( offset < 8640 )
									offset += interval*7*24*60;
								offset -= ( (int)startDate.DayOfWeek - (int)firstDayOfWeek )*24*60;
								w.Write( offset );
								w.Write( interval );
								w.Write( 0 );
								w.Write( (int)daysOfWeek );
							}
							else
							{
								// With no days in the mask, the period is written in minutes,
								// interval*10080. The regenerate flag is always 1 in this form.
								w.Write( patternDay );
								int offset = tzi.ToMapiTimeLocal( startDate )%10080 + ( interval - 1 )*7*24*60;
								w.Write( offset );
								w.Write( interval*7*24*60 );
								w.Write( 1 );
							}
						}
						break;

					case RecurrenceType.Monthly:
						w.Write( freqMonthly );
						w.Write( patternMonth );

						// Calculate offset (in minutes) to the first occurrence
						// of this recurring task from the year 1601-01-01 00:00 UTC which is the 
						// PidLidAppointmentRecur picker data structure. 
						int months = ( ( 12%interval )*( ( ( startDate.Year - 1601 )%interval ) )%interval
							+ ( startDate.Month - 1 ) )%interval;
						// months is (months since January 1601) mod interval. Example: interval 5,
						// March 2001: 12*400+2 = 4802, and 4802 % 5 = 2. The offset then adds the
						// lengths of the first two months of 2001, 59 days or 84960 minutes.
						int offset2 = 0; // minutes
						for ( int i = 0; i < months; i++ )
							offset2 += DateTime.DaysInMonth( 2001, i%12 + 1 )*24*60; // 1440 minutes per day
						
						w.Write( offset2 );
						w.Write( interval );
						w.Write( regenerate ? 1 : 0 );
						w.Write( DayOfMonth );
						break;

					case RecurrenceType.MonthNth:
						w.Write( freqMonthly );
						w.Write( patternMonthNth );

						// Calculate offset (in minutes) to the first occurrence
						// of this recurring task from the year 1601-01-01 00:00 UTC which is the 
						// PidLidAppointmentRecur picker data structure. 
						months = ( ( 12%interval )*( ( ( startDate.Year - 1601 )%interval ) )%interval
							+ ( startDate.Month - 1 ) )%interval;
						offset2 = 0; // minutes
						for ( int i = 0; i < months; i++ )
							offset2 += DateTime.DaysInMonth( 2001, i%12 + 1 )*24*60; // 1440 minutes per day
						
						w.Write( offset2 );
						w.Write( interval );
						w.Write( regenerate ? 1 : 0 );
						w.Write( (int)daysOfWeek ); // caller should pick a single weekday only
						w.Write( instance );
						break;

					case RecurrenceType.Yearly:
						w.Write( freqYearly );
						w.Write( patternMonth ); // not Yearly as one might expect.

						// Calculate offset (in minutes) to the first occurrence
						// of this recurring task from the year 1601-01-01 00:00 UTC which is the 
						// PidLidAppointmentRecur picker data structure. 
						offset2 = 0; // minutes
						// Minutes from January 1 to the 1st of monthOfYear, counted in the
						// non-leap year 2001. Deserialize turns this back into the month, and 12
						// is written as the period.
						for ( int i = 1; i < monthOfYear; i++ )
							offset2 += DateTime.DaysInMonth( 2001, i )*24*60; // 1440 minutes per day

						w.Write( offset2 );
						w.Write( 12 );
						w.Write( regenerate ? 1 : 0 );
						w.Write( DayOfMonth );
						break;

					case RecurrenceType.YearNth:
						w.Write( freqYearly );
						w.Write( patternMonthNth ); // not Yearly as one might expect.

						// Calculate offset (in minutes) to the first occurrence
						// of this recurring task from the year 1601-01-01 00:00 UTC which is the 
						// PidLidAppointmentRecur picker data structure. 
						offset2 = 0; // minutes
						for ( int i = 1; i < monthOfYear; i++ )
							offset2 += DateTime.DaysInMonth( 2001, i )*24*60; // 1440 minutes per day

						w.Write( offset2 );
						w.Write( 12 );
						w.Write( regenerate ? 1 : 0 );
						w.Write( (int)daysOfWeek );
						w.Write( instance );
						break;

					default:
						throw new InvalidOperationException( "The object is not initialized." );
				}

				// Unbounded series, and counts equal to 999, are written as 0. Deserialize turns 0
				// back into 999.
				w.Write( (int)terminatesOn );
				w.Write( ( terminatesOn != TerminatesOn.Never 
					&& occurrences != maxOccurrences )? occurrences : 0 );

				// Write the first day of the week.
				w.Write( (int)firstDayOfWeek );

				// Write VarianceData from the recurrence pattern where events have been deleted.
				int delExc = 0;
				// Both loops below take only the leading run of deleted entries, so they rely on
				// this sort placing deleted entries ahead of modified ones.
				changed.Sort();
				for ( int i = 0; i < changed.Count; i++ )
				{
					if ( !((VarianceData)changed[ i ]).deleted )
						break;
					delExc++;
				}
				int[] tmpInt = new int[ delExc ];
				for ( int i = 0; i < changed.Count; i++ )
				{
					if ( !((VarianceData)changed[ i ]).deleted )
						break;
					// Deleted dates are written from the original date when one is known, and
					// otherwise from the entry's start date, at midnight.
					if ( ((VarianceData)changed[ i ]).baseDate != DateTime.MinValue )
						tmpInt[ i ] = tzi.ToMapiTimeLocal( ((VarianceData)changed[ i ]).baseDate.Date );
					else
						tmpInt[ i ] = tzi.ToMapiTimeLocal( ((VarianceData)changed[ i ]).startDate.Date );
				}

				w.Write( delExc );
				for ( int i = 0; i < tmpInt.Length; i++ )
					w.Write( tmpInt[ i ] );

				// Write VarianceData from the recurrence pattern where events have been modified.
				int cnt = changed.Count - delExc;
				// Modified occurrences are written by their new start date, at midnight.
				// Deserialize uses these dates to find each one's attachment.
				int j = 0;
				tmpInt = new int[ cnt ];
				for ( int i = delExc; i < changed.Count; i++ )
					tmpInt[ j++ ] = tzi.ToMapiTimeLocal( ((VarianceData)changed[ i ]).startDate.Date );
				w.Write( cnt );
				for ( int i = 0; i < tmpInt.Length; i++ )
					w.Write( tmpInt[ i ] );

				w.Write( tzi.ToMapiTimeLocal( startDate ) );
				w.Write( tzi.ToMapiTimeLocal( endDate ) );

				w.Write( signature2 ); // msofReaderVersion2
				w.Write( signatureV ); // msofWriterVersion2

				// Start and endtimes are saved in minutes from the beginning of the recurring day.
				w.Write( (int)(startTime - startDate).TotalMinutes );
				w.Write( (int)(endTime - startDate).TotalMinutes );
				// This count must match the modified-date count written above, because Deserialize
				// checks the two against each other.
				w.Write( (short)cnt );

				// Write modified instances.
				for ( int i = 0; i < changed.Count; i++ )
					if ( !((VarianceData)changed[ i ]).deleted )
						((VarianceData)changed[ i ]).Serialize( w, tzi );

				// Write the remainder of Unicode modified fields.
				for ( int i = 0; i < changed.Count; i++ )
					if ( !((VarianceData)changed[ i ]).deleted )
						((VarianceData)changed[ i ]).PutUnicodeStrings( w, tzi );

				// Write in the size of extended data in the reminder of modified event.
				for ( int i = 0; i < changed.Count; i++ )
					if ( !((VarianceData)changed[ i ]).deleted )
						w.Write( 0 );

				// End of the changed data
				w.Write( 0L );
			
				// End of the recurrence pattern
				w.Write( 0L );
			
				// The stream length already ends at the last byte written. ToArray then copies
				// exactly the bytes written, whatever the initial capacity was.
				stream.Flush();
				stream.SetLength( stream.Position );
				stream.Close();

				blob = stream.ToArray();
			}
			return blob;
		}

		/// <summary>
		/// Gives only the initial capacity of the serialization stream. A low estimate makes the
		/// MemoryStream grow instead of failing, and a high one reserves unused space.
		/// </summary>
		private int GetBlobSize()
		{
			int size = 76;
			switch ( RecurrenceType )
			{
				case RecurrenceType.Daily:
					break;
				case RecurrenceType.Weekly:
					if ( (int)daysOfWeek != 0 )
						size += 4;
					break;
				case RecurrenceType.Monthly:
				case RecurrenceType.Yearly:
					size += 4;
					break;
				case RecurrenceType.MonthNth:
				case RecurrenceType.YearNth:
					size += 8;
					break;
				default:
					throw new InvalidOperationException( "The object is not initialized." );
			}

			// Calculate space needed for variance data
			size += changed.Count*4; // sizeof int
			int cnt = 0;
			for ( int i = 0; i < changed.Count; i++ )
				if ( !((VarianceData)changed[ i ]).deleted )
					cnt++;
			size += cnt*8; // For two timestamps
			for ( int i = 0; i < changed.Count; i++ )
				if ( !((VarianceData)changed[ i ]).deleted )
					size += ((VarianceData)changed[ i ]).GetBlobSize();

			return size;
		}
	}
}
