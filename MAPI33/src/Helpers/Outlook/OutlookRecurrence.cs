/*
 * Describes a recurrence as a pattern, meaning which days repeat, paired with a range, meaning
 * when the series starts and ends. Each pattern and each range is a subclass holding its own
 * public fields, filled by its constructor. AdjustDates is the one place the two interact: it asks
 * the pattern for the first day it would accept on or after the range start, then stores that day
 * back into the range. Both range dates are cut to midnight when the range is built.
 */
using System;
using System.Runtime.InteropServices;

namespace MAPI33.Helpers.Outlook
{
	[Serializable()]
	public sealed class OutlookRecurrence
	{
		#region fields
		/// <summary>
		/// AdjustDates uses these only when both are set; if either is null it does nothing.
		/// </summary>
		public RecurrencePattern Pattern;
		public RecurrenceRange Range;
		#endregion
		#region constructors
		public OutlookRecurrence()
		{
		}
		#endregion

		public Byte[] Set()
		{
			return null;
		}

		/// <summary>
		/// Only Range.Start moves. EndBy.End and EndAfterNOccurences.Occurences are left as they
		/// are, so a shifted start can land closer to, or past, an EndBy date.
		/// </summary>
		public void AdjustDates()
		{
			if (Pattern != null && Range != null)
			{
				var Start = Pattern.AdjustStartDate(Range.Start);

				Range.Start = Start;
			}
		}

		#region Pattern

		public abstract class RecurrencePattern
		{
			#region
			/// <summary>
			/// The default keeps the start unchanged. Every pattern that does not override it, such
			/// as the daily, monthly, yearly and regenerate ones, accepts any start day.
			/// </summary>
			internal virtual System.DateTime AdjustStartDate(System.DateTime Start)
			{
				return Start;
			}
			#endregion
		}

		public class DailyEveryNDays : RecurrencePattern
		{
			public int Days;
			public DailyEveryNDays(int days)
			{
				Days = days;
			}
		}
		public class DailyWeekday : RecurrencePattern
		{
			/// <summary>
			/// Steps forward one day at a time past weekends. Saturday becomes the following Monday
			/// (+2 days), Sunday becomes Monday (+1), and any weekday is returned as is.
			/// </summary>
			internal override System.DateTime AdjustStartDate(System.DateTime Start)
			{
				while (Start.DayOfWeek == System.DayOfWeek.Saturday || Start.DayOfWeek == System.DayOfWeek.Sunday)
				{
					Start = Start.AddDays(1);
				}
				return Start;
			}
		}

		public class DailyRegenerate : RecurrencePattern
		{
			public int DaysAfterComplete;
			public DailyRegenerate(int daysaftercomplete)
			{
				DaysAfterComplete = daysaftercomplete;
			}
		}

		public class WeeklyEveryNWeeks : RecurrencePattern
		{
			public int Weeks;
			public bool Sunday;
			public bool Monday;
			public bool Tuesday;
			public bool Wednesday;
			public bool Thursday;
			public bool Friday;
			public bool Saturday;

			/// <summary>
			/// Advances day by day until the weekday is one of the selected flags. For example, a
			/// Wednesday start with only Monday and Friday selected returns that week's Friday.
			/// Because at least one flag is set, a match is found within seven days.
			/// </summary>
			internal override System.DateTime AdjustStartDate(System.DateTime Start)
			{
				// With no day selected, no weekday could match and the loop would not end, so the
				// start is returned unchanged instead.
				if (Sunday || Monday || Tuesday || Wednesday || Thursday || Friday || Saturday)
				{
					while (true)
					{
						bool ok;
						switch (Start.DayOfWeek)
						{
							case DayOfWeek.Sunday:
								ok = Sunday;
								break;

							case DayOfWeek.Monday:
								ok = Monday;
								break;

							case DayOfWeek.Tuesday:
								ok = Tuesday;
								break;

							case DayOfWeek.Wednesday:
								ok = Wednesday;
								break;

							case DayOfWeek.Thursday:
								ok = Thursday;
								break;

							case DayOfWeek.Friday:
								ok = Friday;
								break;

							case DayOfWeek.Saturday:
								ok = Saturday;
								break;

							default:
								ok = false;
								break;
						}
						if (ok)
							break;

						Start = Start.AddDays(1);
					}
				}

				return Start;
			}
			public WeeklyEveryNWeeks(int weeks, [MarshalAs(UnmanagedType.U1)]bool sunday, [MarshalAs(UnmanagedType.U1)] bool monday, [MarshalAs(UnmanagedType.U1)]bool tuesday, [MarshalAs(UnmanagedType.U1)]bool wednesday, [MarshalAs(UnmanagedType.U1)]bool thursday, [MarshalAs(UnmanagedType.U1)]bool friday, [MarshalAs(UnmanagedType.U1)]bool saturday)
			{
				Weeks = weeks;
				Sunday = sunday;
				Monday = monday;
				Tuesday = tuesday;
				Wednesday = wednesday;
				Thursday = thursday;
				Friday = friday;
				Saturday = saturday;
			}
		}
		public class WeeklyRegenerate : RecurrencePattern
		{
			public int WeeksAfterComplete;

			public WeeklyRegenerate(int weeksaftercomplete)
			{
				WeeksAfterComplete = weeksaftercomplete;
			}
		}

		public class MonthlyDayXOfEveryNMonths : RecurrencePattern
		{
			public int Day;
			public int Months;
			public MonthlyDayXOfEveryNMonths(int day, int months)
			{
				Day = day;
				Months = months;
			}
		}
		public class MonthlyDayOfWeekOfEveryNMonths : RecurrencePattern
		{
			public enum EventDaysType
			{
				First = 1,
				Second = 2,
				Third = 3,
				Fourth = 4,
				Last = 5
			}
			/// <summary>
			/// A bit mask, so composites are unions of single days: Weekday = 62, WeekandDay = 65,
			/// and Day = 127 covers all seven.
			/// </summary>
			public enum EventDaysMask
			{
				Sunday = 1,
				Monday = 2,
				Tuesday = 4,
				Wednesday = 8,
				Thursday = 16,
				Friday = 32,
				Saturday = 64,

				Weekday = Monday | Tuesday | Wednesday | Thursday | Friday,
				WeekandDay = Saturday | Sunday,

				Day = Weekday | WeekandDay
			}

			public EventDaysType Edt;
			public EventDaysMask Edm;
			public int Months;
			public MonthlyDayOfWeekOfEveryNMonths(EventDaysType edt, EventDaysMask edm, int months)
			{
				Edt = edt;
				Edm = edm;
				Months = months;
			}
		}
		public class MonthlyRegenerate : RecurrencePattern
		{
			public int MonthAfterComplete;
			public MonthlyRegenerate(int monthaftercomplete)
			{
				MonthAfterComplete = monthaftercomplete;
			}
		}

		public class YearlyEveryDate : RecurrencePattern
		{
			public enum Months
			{
				January = 1,
				February = 2,
				March = 3,
				April = 4,
				May = 5,
				June = 6,
				Jule = 7,
				August = 8,
				September = 9,
				October = 10,
				November = 11,
				December = 12
			}
			public Months Month;
			public int Day;
			public YearlyEveryDate(Months month, int day)
			{
				Month = month;
				Day = day;
			}
		}

		public class YearlyDayOfWeekOfMonth : RecurrencePattern
		{
			public enum Months
			{
				January = 1,
				February = 2,
				March = 3,
				April = 4,
				May = 5,
				June = 6,
				Jule = 7,
				August = 8,
				September = 9,
				October = 10,
				November = 11,
				December = 12
			}

			public enum EventDaysType
			{
				First = 1,
				Second = 2,
				Third = 3,
				Fourth = 4,
				Last = 5
			}
			public enum EventDaysMask
			{
				Sunday = 1,
				Monday = 2,
				Tuesday = 4,
				Wednesday = 8,
				Thursday = 16,
				Friday = 32,
				Saturday = 64,

				Weekday = Monday | Tuesday | Wednesday | Thursday | Friday,
				WeekandDay = Saturday | Sunday,

				Day = Weekday | WeekandDay
			}

			public EventDaysType Edt;
			public EventDaysMask Edm;
			public Months Month;
			public YearlyDayOfWeekOfMonth(EventDaysType edt, EventDaysMask edm, Months month)
			{
				Edt = edt;
				Edm = edm;
				Month = month;
			}
		}
		public class YearlyRegenerate : RecurrencePattern
		{
			public int YearAfterComplete;
			public YearlyRegenerate(int yearaftercomplete)
			{
				YearAfterComplete = yearaftercomplete;
			}
		}
		#endregion

		#region Ranges
		public abstract class RecurrenceRange
		{
			public System.DateTime Start;
			public RecurrenceRange(System.DateTime start)
			{
				// Taking only the date drops the time of day. Because the pattern adjustments add
				// whole days, an adjusted start also stays at midnight.
				Start = start.Date;
			}
		}

		public class NoEnd : RecurrenceRange
		{
			public NoEnd(System.DateTime start) : base(start)
			{
			}
		}

		public class EndAfterNOccurences : RecurrenceRange
		{
			public int Occurences;
			public EndAfterNOccurences(System.DateTime start, int occurences)
				: base(start)
			{
				Occurences = occurences;
			}
		}

		public class EndBy : RecurrenceRange
		{
			public System.DateTime End;
			public EndBy(System.DateTime start, System.DateTime end)
				: base(start)
			{
				// End is cut to midnight the same way, so comparing it with Start works on whole
				// days.
				End = end.Date;
			}
		}

		#endregion
	}
}
