// Stand-in for the Infragistics library (Infragistics.Win.UltraWinSchedule): the month view, the calendar look and the calendar combo.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinSchedule
{
	public enum ViewStyle { Default, Standard, Office2003, Office2007 }
	public enum WeekendDisplayStyleEnum { Full, Compressed, None }
	public enum DayDisplayStyle { Default, SelectedMonth, AllDays }
	public enum DayOfWeekCaptionStyle { Default, ShortDescription, LongDescription, FirstLetter }
	public enum DateButtonType { Today, None, Separator, Custom }

	public class DayOfYearLook
	{
		public Appearance Appearance { get; } = new Appearance();
	}

	public class DaysOfYearLook
	{
		private readonly Dictionary<DateTime, DayOfYearLook> looks = new Dictionary<DateTime, DayOfYearLook>();
		public DayOfYearLook this[DateTime date]
		{
			get
			{
				DateTime key = new DateTime(2000, date.Month, date.Day);
				DayOfYearLook l;
				if (!looks.TryGetValue(key, out l)) looks[key] = l = new DayOfYearLook();
				return l;
			}
		}
	}

	public class UltraCalendarLook : Component
	{
		public UltraCalendarLook() { }
		public UltraCalendarLook(IContainer container) { container?.Add(this); }
		public ViewStyle ViewStyle { get; set; }
		public Appearance SelectedDayAppearance { get; set; } = new Appearance();
		public Appearance ActiveDayAppearance { get; set; } = new Appearance();
		public DaysOfYearLook DaysOfYearLook { get; } = new DaysOfYearLook();
	}

	/// <summary>A month calendar over an UltraCalendarInfo: clicking a day activates it.</summary>
	public class UltraMonthViewSingle : MonthCalendar, ISupportInitialize
	{
		private UltraCalendarInfo info;

		public UltraMonthViewSingle() { MaxSelectionCount = 1; Font = DrawableFont(Font); }

		/// <summary>Mono's month calendar draws only whole lines, in cells as high as its font's Height; at some sizes
		/// libgdiplus makes a line a pixel taller, and then no day is drawn. This is the nearest size whose line fits.</summary>
		internal static Font DrawableFont(Font font)
		{
			using (Bitmap b = new Bitmap(1, 1))
			using (Graphics g = Graphics.FromImage(b))
				while (g.MeasureString("30", font).Height > font.Height) font = new Font(font.FontFamily, font.SizeInPoints - 0.25f, font.Style);
			return font;
		}

		public bool AutoAppointmentDialog { get; set; }
		public UltraCalendarLook CalendarLook { get; set; } = new UltraCalendarLook();
		public WeekendDisplayStyleEnum WeekendDisplayStyle { get; set; }
		public DayDisplayStyle DayDisplayStyle { get; set; }
		public DayOfWeekCaptionStyle DayOfWeekCaptionStyle { get; set; }
		public event BeforeAppointmentEditEventHandler BeforeAppointmentEdit;
		public event ActivitiesDragCompleteEventHandler ActivitiesDragComplete;

		public UltraCalendarInfo CalendarInfo
		{
			get { return info; }
			set
			{
				if (info != null) info.ActiveDayChanged -= ShowActiveDay;
				info = value;
				if (info != null) { info.ActiveDayChanged += ShowActiveDay; ShowActiveDay(null, null); }
			}
		}

		void ISupportInitialize.BeginInit() { }
		void ISupportInitialize.EndInit() { }

		private bool showing;
		private void ShowActiveDay(object sender, EventArgs e)
		{
			showing = true;
			try { SetDate(info.ActiveDay.Date); } finally { showing = false; }
		}

		protected override void OnDateChanged(DateRangeEventArgs e)
		{
			base.OnDateChanged(e);
			if (info == null || showing) return;
			if (!info.AllowSelection(e.Start, e.End)) { ShowActiveDay(null, null); return; }
			info.GetDay(e.Start, true).Activated = true;
			if (info.ActiveDay.Date != e.Start.Date) ShowActiveDay(null, null);
		}

		public Day GetDayFromPoint(Point point)
		{
			HitTestInfo hit = HitTest(point);
			return info != null && hit.HitArea == HitArea.Date ? info.GetDay(hit.Time, true) : null;
		}
	}

	namespace CalendarCombo
	{
		public class DateButton
		{
			public DateButtonType Type { get; set; }
			public string Caption { get; set; }
			public DateTime Date { get; set; }
		}
	}

	public class DateButtonsCollection : List<CalendarCombo.DateButton> { }

	/// <summary>A date picker whose Value is a DateTime, or null when its check box is cleared.</summary>
	public class UltraCalendarCombo : DateTimePicker, System.ComponentModel.ISupportInitialize
	{
		void System.ComponentModel.ISupportInitialize.BeginInit() { }
		void System.ComponentModel.ISupportInitialize.EndInit() { }
		public UltraCalendarCombo() { base.Format = DateTimePickerFormat.Short; ShowCheckBox = true; CalendarFont = UltraMonthViewSingle.DrawableFont(CalendarFont); DropDown += (s, e) => dropped = true; }
		// Mono's picker hands its drop-down calendar its own font whenever that font changes.
		protected override void OnFontChanged(EventArgs e) { base.OnFontChanged(e); CalendarFont = UltraMonthViewSingle.DrawableFont(CalendarFont); }

		// Mono's picker ticks its check box as its drop-down opens; the combo gets a value only when a day is picked.
		private bool dropped;
		protected override void OnMouseDown(MouseEventArgs e)
		{
			bool wasChecked = Checked;
			dropped = false;
			base.OnMouseDown(e);
			if (dropped && !wasChecked) Checked = false;
		}
		protected override void OnValueChanged(EventArgs e) { Checked = true; base.OnValueChanged(e); }

		public DateButtonsCollection DateButtons { get; } = new DateButtonsCollection();
		public string NullDateLabel { get; set; }
		public Appearance Appearance { get; set; } = new Appearance();
		public DayDisplayStyle DayDisplayStyle { get; set; }
		public DayOfWeekCaptionStyle DayOfWeekCaptionStyle { get; set; }
		public Size MonthDimensions { get; set; }
		public int NonAutoSizeHeight { get; set; }
		public bool ReadOnly { get { return !Enabled; } set { Enabled = !value; } }
		/// <summary>A standard date format string: "D" long, "t"/"T" time, else short.</summary>
		public new string Format
		{
			get { return format; }
			set { format = value; base.Format = value == "D" ? DateTimePickerFormat.Long : value == "t" || value == "T" ? DateTimePickerFormat.Time : DateTimePickerFormat.Short; }
		}
		private string format = "d";

		public new object Value
		{
			get { return Checked ? (object)base.Value : null; }
			set
			{
				Checked = !(value == null || value is DBNull);
				if (Checked) base.Value = Convert.ToDateTime(value);
			}
		}
	}
}
