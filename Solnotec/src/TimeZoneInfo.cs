/*
 * Holds a Win32 time zone rule and converts between DateTime values and MAPI times counted in
 * minutes. The static constructor captures the machine's zone once. Instances either copy that
 * zone or read a zone from a stream or byte blob in a fixed binary layout that Serialize writes
 * back. When the rule matches the machine's zone, conversions take a direct FILETIME path;
 * otherwise they go through Kernel32 to shift between the stored zone and the machine's zone.
 * DstStarts and StdStarts work out a switch day from a rule's month, weekday and week.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.IO;

namespace Solnotec {
	/// <summary>
	/// Internal representation of Microsoft's Time Zone Information structure.
	/// </summary>
	public class TimeZoneInfo {
		/// <summary>
		/// FILETIME counts 100 ns ticks, so 600,000,000 ticks are 60 seconds; MAPI times here are
		/// whole minutes on the FILETIME scale.
		/// </summary>
		private const long FILETIMEmin = 600000000;

		/// <summary>
		/// Sequential Unicode layout with 32-character inline names, matching the native structure
		/// that GetTimeZoneInformation fills.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode)]
			public struct TIME_ZONE_INFORMATION {
			public int	bias;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst=32)] public string stdName;
			public SYSTEMTIME stdDate;
			public int	stdBias;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst=32)] public string dstName;
			public SYSTEMTIME dstDate;
			public int	dstBias;
		}

		public struct SYSTEMTIME {
			public short year;
			public short month;
			public short dayOfWeek;
			public short day;
			public short hour;
			public short minute;
			public short second;
			public short millisecond;
		}

		[DllImport("Kernel32.dll", SetLastError=true)]
			private static extern int GetTimeZoneInformation( [Out] out TIME_ZONE_INFORMATION tzi );
		
		[DllImport("Kernel32.dll", SetLastError=true)]
			private static extern bool SystemTimeToTzSpecificLocalTime(
			ref TIME_ZONE_INFORMATION tzi,	// time zone information
			ref SYSTEMTIME utc,				// universal time
			out SYSTEMTIME local			// local time
			);

		[DllImport("Kernel32.dll", SetLastError=true)]
			private static extern bool TzSpecificLocalTimeToSystemTime( 
			ref TIME_ZONE_INFORMATION tzi,	// time zone information
			ref SYSTEMTIME local,			// local time
			out SYSTEMTIME utc				// universal time
			);

		[DllImport("Kernel32.dll", SetLastError=true)]
			private static extern bool FileTimeToSystemTime( 
			ref FILETIME fileTime,			// filetime
			out SYSTEMTIME sysTime			// systemtime
			);
		
		[DllImport("Kernel32.dll", SetLastError=true)]
			private static extern bool SystemTimeToFileTime(
			ref SYSTEMTIME sysTime,			// systemtime
			out FILETIME fileTime			// filetime
			);
		
		/// <summary>
		/// Read once when the type loads; a later change to the machine's zone is not seen.
		/// </summary>
		private static TIME_ZONE_INFORMATION	tziLocal;
		private static TimeZoneInfo tziObjLocal;

		static TimeZoneInfo() {
			GetTimeZoneInformation( out tziLocal );
			tziObjLocal = new TimeZoneInfo();
		}

		/// <summary>
		/// Stays true for instances copied from the machine's zone; Deserialize recomputes it.
		/// </summary>
		private bool	isLocal = true;
		
		private TIME_ZONE_INFORMATION	tzi;
		
		public TimeZoneInfo() {
			// Struct assignment copies the fields, so later changes to this.tzi do not reach
			// tziLocal.
			this.tzi = tziLocal;
		}
		
		public TimeZoneInfo( Stream str ) {
			this.Deserialize( str );
		}
		
		public TimeZoneInfo( byte[] olBlob ) {
			using ( MemoryStream str = new MemoryStream( olBlob ) )
				this.Deserialize( str );
		}

		public static TimeZoneInfo LocalTimeZoneInfo {
			get {
				return tziObjLocal;
			}
		}

		/// <summary>
		/// Reads 48 bytes: three Int32 biases, a skipped Int16, eight Int16 fields of the standard
		/// date, another skipped Int16, then eight of the daylight date. Names are not stored, so
		/// they stay null in deserialized instances.
		/// </summary>
		public void Deserialize( Stream str ) {
			BinaryReader reader = new BinaryReader( str );
			tzi.bias = reader.ReadInt32();
			tzi.stdBias = reader.ReadInt32();
			tzi.dstBias = reader.ReadInt32();
			reader.ReadInt16();
			tzi.stdDate.year = reader.ReadInt16();
			tzi.stdDate.month = reader.ReadInt16();
			tzi.stdDate.dayOfWeek = reader.ReadInt16();
			tzi.stdDate.day = reader.ReadInt16();
			tzi.stdDate.hour = reader.ReadInt16();
			tzi.stdDate.minute = reader.ReadInt16();
			tzi.stdDate.second = reader.ReadInt16();
			tzi.stdDate.millisecond = reader.ReadInt16();
			reader.ReadInt16();
			tzi.dstDate.year = reader.ReadInt16();
			tzi.dstDate.month = reader.ReadInt16();
			tzi.dstDate.dayOfWeek = reader.ReadInt16();
			tzi.dstDate.day = reader.ReadInt16();
			tzi.dstDate.hour = reader.ReadInt16();
			tzi.dstDate.minute = reader.ReadInt16();
			tzi.dstDate.second = reader.ReadInt16();
			tzi.dstDate.millisecond = reader.ReadInt16();

			// Compares every numeric field but ignores the names.
			isLocal = ( tzi.bias == tziLocal.bias &&
				tzi.stdBias == tziLocal.stdBias &&
				tzi.dstBias == tziLocal.dstBias &&
				tzi.stdDate.month == tziLocal.stdDate.month &&
				tzi.stdDate.dayOfWeek == tziLocal.stdDate.dayOfWeek &&
				tzi.stdDate.day == tziLocal.stdDate.day &&
				tzi.stdDate.hour == tziLocal.stdDate.hour &&
				tzi.stdDate.minute == tziLocal.stdDate.minute &&
				tzi.dstDate.month == tziLocal.dstDate.month &&
				tzi.dstDate.dayOfWeek == tziLocal.dstDate.dayOfWeek &&
				tzi.dstDate.day == tziLocal.dstDate.day &&
				tzi.dstDate.hour == tziLocal.dstDate.hour &&
				tzi.dstDate.minute == tziLocal.dstDate.minute &&				
				tzi.stdDate.year == tziLocal.stdDate.year &&
				tzi.stdDate.second == tziLocal.stdDate.second &&
				tzi.stdDate.millisecond == tziLocal.stdDate.millisecond &&
				tzi.dstDate.year == tziLocal.dstDate.year &&
				tzi.dstDate.second == tziLocal.dstDate.second &&
				tzi.dstDate.millisecond == tziLocal.dstDate.millisecond
				);
		}

		/// <summary>
		/// Writes the same 48-byte layout that Deserialize reads, with zero in both skipped
		/// positions.
		/// </summary>
		public void Serialize( Stream str ) {
			BinaryWriter writer = new BinaryWriter( str );
			writer.Write( tzi.bias );
			writer.Write( tzi.stdBias );
			writer.Write( tzi.dstBias );
			writer.Write( ( short )0 );
			writer.Write( tzi.stdDate.year );
			writer.Write( tzi.stdDate.month );
			writer.Write( tzi.stdDate.dayOfWeek );
			writer.Write( tzi.stdDate.day );
			writer.Write( tzi.stdDate.hour );
			writer.Write( tzi.stdDate.minute );
			writer.Write( tzi.stdDate.second );
			writer.Write( tzi.stdDate.millisecond );
			writer.Write( ( short )0 );
			writer.Write( tzi.dstDate.year );
			writer.Write( tzi.dstDate.month );
			writer.Write( tzi.dstDate.dayOfWeek );
			writer.Write( tzi.dstDate.day );
			writer.Write( tzi.dstDate.hour );
			writer.Write( tzi.dstDate.minute );
			writer.Write( tzi.dstDate.second );
			writer.Write( tzi.dstDate.millisecond );
		}

		public bool IsLocal {
			get {
				return isLocal;
			}
		}

		public int Bias {
			get {
				return tzi.bias;
			}
		}

		public int StdBias {
			get {
				return tzi.stdBias;
			}
		}

		public int DstBias {
			get {
				return tzi.dstBias;
			}
		}

		/// <summary>
		/// dayOfWeek uses the same numbering as DateTime.DayOfWeek, and day is the week number. If
		/// the 1st of the month is a Wednesday (3) and the rule asks for Sunday (0), dsr = (0 - 3 +
		/// 7) % 7 = 4. For week 2 that gives day = 1 * 7 + 4 + 1 = 12. For week 5 it gives 33,
		/// which is past a 31-day month, so it becomes 26, the month's last Sunday. A month of 0
		/// makes the DateTime constructor throw.
		/// </summary>
		public DateTime DstStarts( int year ) {
			DateTime date = new DateTime( year, tzi.dstDate.month, 1 );
			int dsr = ( tzi.dstDate.dayOfWeek - ( int )date.DayOfWeek + 7 ) % 7; // day shift ratio
			int day = ( tzi.dstDate.day - 1 ) * 7 + dsr + 1; // day to switch
			if ( day > DateTime.DaysInMonth( year, tzi.dstDate.month ) ) day -= 7;
			return new DateTime( year, tzi.dstDate.month, day );
		}

		/// <summary>
		/// Same calculation as DstStarts, applied to the standard-time rule.
		/// </summary>
		public DateTime StdStarts( int year ) {
			DateTime date = new DateTime( year, tzi.stdDate.month, 1 );
			int	dsr = ( tzi.stdDate.dayOfWeek - ( int )date.DayOfWeek + 7 ) % 7; // day shift ratio
			int	day = ( tzi.stdDate.day - 1 ) * 7 + dsr + 1; // day to switch
			if ( day > DateTime.DaysInMonth( year, tzi.stdDate.month ) ) day -= 7;
			return new DateTime( year, tzi.stdDate.month, day );
		}

		/// <summary>
		/// The int minute count is widened to long by the multiplication. When the rule is the
		/// machine's, the result is the UTC-kind DateTime for that FILETIME. Otherwise the value is
		/// treated as wall time in the stored zone, shifted to UTC and then to the machine's wall
		/// time, and any failing call raises Win32Exception with the last error.
		/// </summary>
		public DateTime FromMapiTimeLocal( int mapiTime ) {
			FILETIME fileTime = new FILETIME( mapiTime * FILETIMEmin );
			if ( this.IsLocal ) return DateTime.FromFileTimeUtc( fileTime.Value );
			SYSTEMTIME utc, loc1, loc2;
			if ( !FileTimeToSystemTime( ref fileTime, out utc ) ||
				 !TzSpecificLocalTimeToSystemTime( ref this.tzi, ref utc, out loc1 ) || 
				 !SystemTimeToTzSpecificLocalTime( ref tziLocal, ref loc1, out loc2 ) )
				throw new Win32Exception( Marshal.GetLastWin32Error() );
			return new DateTime( loc2.year, loc2.month, loc2.day, loc2.hour, loc2.minute, loc2.second, loc2.millisecond );
		}

		/// <summary>
		/// Reverses FromMapiTimeLocal: dt's fields are read as machine wall time, shifted to UTC
		/// and then to the stored zone's wall time before becoming a FILETIME.
		/// </summary>
		public int ToMapiTimeLocal( DateTime dt ) {
			if ( this.IsLocal ) return ( int )( dt.ToFileTimeUtc() / TimeZoneInfo.FILETIMEmin );
			SYSTEMTIME fileDT, utc, loc1;
			fileDT.year = ( short )dt.Year;
			fileDT.month = ( short )dt.Month;
			fileDT.day = ( short )dt.Day;
			fileDT.dayOfWeek = ( short )dt.DayOfWeek;
			fileDT.hour = ( short )dt.Hour;
			fileDT.minute = ( short )dt.Minute;
			fileDT.second = ( short )dt.Second;
			fileDT.millisecond = ( short )dt.Millisecond;
			FILETIME fileTime;
			if ( !TzSpecificLocalTimeToSystemTime( ref tziLocal, ref fileDT, out utc ) ||
				 !SystemTimeToTzSpecificLocalTime( ref this.tzi, ref utc, out loc1 ) ||
				 !SystemTimeToFileTime( ref loc1, out fileTime ) )
				throw new Win32Exception( Marshal.GetLastWin32Error() );
			// Integer division drops the seconds, so a time of 13:45:59 is stored as the minute
			// for 13:45.
			return ( int )( fileTime.Value / FILETIMEmin );
		}
	}

}
