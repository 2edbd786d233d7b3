// Stand-in for the Infragistics library (Infragistics.Win.UltraWinSchedule): calendar data (days, the active day, appointments) and its events.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinSchedule
{
	public enum SelectType { Default, None, Single, SingleAutoDrag, Extended, ExtendedAutoDrag }

	public class Day
	{
		internal Day(UltraCalendarInfo info, DateTime date) { CalendarInfo = info; Date = date.Date; }
		public UltraCalendarInfo CalendarInfo { get; }
		public DateTime Date { get; }
		/// <summary>Setting true makes this the calendar's active day (unless BeforeActiveDayChanged cancels).</summary>
		public bool Activated { get { return CalendarInfo.ActiveDay == this; } set { if (value) CalendarInfo.ActiveDay = this; } }
	}

	public class Appointment
	{
		public Appointment(DateTime startDateTime, DateTime endDateTime) { StartDateTime = startDateTime; EndDateTime = endDateTime; }
		public DateTime StartDateTime { get; set; }
		public DateTime EndDateTime { get; set; }
		public string Subject { get; set; }
		public bool AllDayEvent { get; set; }
		public bool Locked { get; set; }
		public UltraCalendarInfo CalendarInfo { get; internal set; }
		public Day Day => CalendarInfo?.GetDay(StartDateTime, true);
	}

	public class AppointmentsCollection : IEnumerable
	{
		private readonly List<Appointment> list = new List<Appointment>();
		private readonly UltraCalendarInfo info;
		internal AppointmentsCollection(UltraCalendarInfo info) { this.info = info; }
		public int Count => list.Count;
		public Appointment this[int index] => list[index];
		public int Add(Appointment a) { a.CalendarInfo = info; list.Add(a); return list.Count - 1; }
		public void Remove(Appointment a) { list.Remove(a); }
		public IEnumerator GetEnumerator() { return list.GetEnumerator(); }
	}

	public class DateRange
	{
		public DateRange(DateTime startDate, DateTime endDate) { StartDate = startDate; EndDate = endDate; }
		public DateTime StartDate { get; }
		public DateTime EndDate { get; }
	}

	public class SelectedDateRanges : List<DateRange> { }

	public class CalendarInfoDataBindings
	{
		public Control BindingContextControl { get; set; }
	}

	public class BeforeActiveDayChangedEventArgs : CancelEventArgs
	{
		public BeforeActiveDayChangedEventArgs(Day day) { Day = day; }
		public Day Day { get; }
	}
	public class AfterActiveDayChangedEventArgs : EventArgs
	{
		public AfterActiveDayChangedEventArgs(Day day) { Day = day; }
		public Day Day { get; }
	}
	public class BeforeSelectedDateRangeChangeEventArgs : CancelEventArgs
	{
		public BeforeSelectedDateRangeChangeEventArgs(SelectedDateRanges ranges) { NewSelectedDateRanges = ranges; }
		public SelectedDateRanges NewSelectedDateRanges { get; }
	}
	public class DisplayAppointmentDialogEventArgs : CancelEventArgs
	{
		public DisplayAppointmentDialogEventArgs(Appointment appointment) { Appointment = appointment; }
		public Appointment Appointment { get; }
	}
	public class BeforeAppointmentEditEventArgs : CancelEventArgs { }
	public class ActivitiesDragCompleteEventArgs : EventArgs { }

	public delegate void BeforeActiveDayChangedEventHandler(object sender, BeforeActiveDayChangedEventArgs e);
	public delegate void AfterActiveDayChangedEventHandler(object sender, AfterActiveDayChangedEventArgs e);
	public delegate void BeforeSelectedDateRangeChangeEventHandler(object sender, BeforeSelectedDateRangeChangeEventArgs e);
	public delegate void DisplayAppointmentDialogEventHandler(object sender, DisplayAppointmentDialogEventArgs e);
	public delegate void BeforeAppointmentEditEventHandler(object sender, BeforeAppointmentEditEventArgs e);
	public delegate void ActivitiesDragCompleteEventHandler(object sender, ActivitiesDragCompleteEventArgs e);

	/// <summary>Holds the days, the active day and the appointments that calendar controls show.</summary>
	public class UltraCalendarInfo : Component
	{
		private readonly Dictionary<DateTime, Day> days = new Dictionary<DateTime, Day>();
		private Day activeDay;

		public UltraCalendarInfo() { Appointments = new AppointmentsCollection(this); }
		public UltraCalendarInfo(IContainer container) : this() { container?.Add(this); }

		public AppointmentsCollection Appointments { get; }
		/// <summary>
		/// Only a binding-context control is kept and no data source is ever bound, so this stub
		/// loads no appointments or owners from data, unlike Infragistics, where these objects bind
		/// them to a data source.
		/// </summary>
		public CalendarInfoDataBindings DataBindingsForAppointments { get; } = new CalendarInfoDataBindings();
		public CalendarInfoDataBindings DataBindingsForOwners { get; } = new CalendarInfoDataBindings();
		public DateTime MaxDate { get; set; } = DateTime.MaxValue.Date;
		public DateTime MinDate { get; set; } = DateTime.MinValue;
		public int MaxSelectedDays { get; set; }
		public SelectType SelectTypeActivity { get; set; }
		public SelectType SelectTypeDay { get; set; }

		public event BeforeActiveDayChangedEventHandler BeforeActiveDayChanged;
		public event AfterActiveDayChangedEventHandler AfterActiveDayChanged;
		public event BeforeSelectedDateRangeChangeEventHandler BeforeSelectedDateRangeChange;
		public event DisplayAppointmentDialogEventHandler BeforeDisplayAppointmentDialog;

		public Day GetDay(DateTime date, bool create)
		{
			Day d;
			if (!days.TryGetValue(date.Date, out d) && create)
				days[date.Date] = d = new Day(this, date);
			return d;
		}

		public Day ActiveDay
		{
			get { return activeDay ?? GetDay(DateTime.Today, true); }
			set
			{
				if (value == activeDay) return;
				BeforeActiveDayChangedEventArgs e = new BeforeActiveDayChangedEventArgs(value);
				BeforeActiveDayChanged?.Invoke(this, e);
				if (e.Cancel) { ActiveDayChanged?.Invoke(this, EventArgs.Empty); return; }
				activeDay = value;
				ActiveDayChanged?.Invoke(this, EventArgs.Empty);
				AfterActiveDayChanged?.Invoke(this, new AfterActiveDayChangedEventArgs(value));
			}
		}

		internal event EventHandler ActiveDayChanged;

		/// <summary>Asks the handlers whether the selection may become this range.</summary>
		internal bool AllowSelection(DateTime start, DateTime end)
		{
			SelectedDateRanges ranges = new SelectedDateRanges { new DateRange(start, end) };
			BeforeSelectedDateRangeChangeEventArgs e = new BeforeSelectedDateRangeChangeEventArgs(ranges);
			BeforeSelectedDateRangeChange?.Invoke(this, e);
			return !e.Cancel;
		}

		internal bool AllowAppointmentDialog(Appointment a)
		{
			DisplayAppointmentDialogEventArgs e = new DisplayAppointmentDialogEventArgs(a);
			BeforeDisplayAppointmentDialog?.Invoke(this, e);
			return !e.Cancel;
		}
	}
}
