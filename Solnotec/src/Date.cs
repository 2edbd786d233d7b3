using System;

namespace Solnotec
{
	/// <summary>Date helpers: today and tomorrow, and the texts dates are shown and logged as.</summary>
	public static class Date
	{
		private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		public static DateTime Today { get { return DateTime.Today; } }

		public static DateTime Tomorrow { get { return DateTime.Today.AddDays(1); } }

		/// <summary>The text a date is logged as; DateTime.Parse reads it back.</summary>
		public static string ToDateTimeString(DateTime date)
		{
			return date.ToString();
		}

		/// <summary>
		/// "Today", "Yesterday", "Tomorrow", "3 days ago", "in 3 days"; beyond a week the date
		/// itself when showDateWhenFar is set.
		/// </summary>
		public static string ElapsedDaysLongDescription(DateTime date, bool showDateWhenFar)
		{
			int days = (int)(date.Date - Today).TotalDays;
			switch (days)
			{
				case 0: return "Today";
				case -1: return "Yesterday";
				case 1: return "Tomorrow";
			}
			if (showDateWhenFar && Math.Abs(days) > 7) return date.ToShortDateString();
			return days < 0 ? string.Format("{0} days ago", -days) : string.Format("in {0} days", days);
		}

		/// <summary>As Outlook lists mail: the time for today, day and time within the week, else the date.</summary>
		public static string ToOutlookTimeOrDate(DateTime date)
		{
			if (date.Date == Today) return date.ToShortTimeString();
			if (date.Date > Today.AddDays(-7) && date.Date < Today) return date.ToString("ddd") + " " + date.ToShortTimeString();
			return date.ToShortDateString();
		}

		public static long ToMillisSinceEpoch(DateTime date)
		{
			return (long)(date.ToUniversalTime() - Epoch).TotalMilliseconds;
		}

		public static long ToSecondsSinceEpoch(DateTime date)
		{
			return (long)(date.ToUniversalTime() - Epoch).TotalSeconds;
		}
	}
}
