/*
 * A modal dialog that lets the user pick the date an activity comes back, on a one-month calendar
 * that holds a single movable "On my plate" appointment kept in start. Init must run after
 * construction: it fills the label, attaches the month-view handlers, places start, and marks any
 * due date. Calendar events keep start on the active day, refuse days before today and refresh the
 * Snooze caption. Closing by validation or by double-click asks first when the date is after the
 * due date, and callers read the result through GetOnMyPlateDate and the button's DialogResult.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinSchedule;
using static Solnotec.Controller;

namespace Solnotec {
	/// <summary>
	/// Lets the user pick the date an activity goes back on their plate.
	/// </summary>
	public class Snooze : System.Windows.Forms.Form
	{
		private Infragistics.Win.Misc.UltraLabel txtActivityName;
        InheritedActivity activity;
        UltraMonthViewSingle ultraMonthViewSingle1;
        UltraCalendarInfo ultraCalendarInfo1;
        UltraCalendarLook ultraCalendarLook1;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// The appointment whose date is the dialog's answer; it stays null until Init runs, so
        /// GetOnMyPlateDate and the calendar handlers all depend on Init.
        /// </summary>
        private Appointment start;
        private Infragistics.Win.Misc.UltraButton btnSnooze;
        private Infragistics.Win.Misc.UltraButton btnCancel;
        private UltraButton btnOff;
        private UltraButton btnOn;

		public Snooze() {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            btnOn.Appearance.Image = Images.GetBitmap("ActivitiesList.onmyplate.bmp");
            btnOff.Appearance.Image = Images.GetBitmap("ActivitiesList.offmyplate.bmp");
            btnSnooze.Appearance.Image = Images.GetBitmap("snoozed.bmp");
		}

        /// <summary>
        /// Returns the start appointment's StartDateTime, which may carry a time of day if a
        /// DateTime with one was passed as the default to Init.
        /// </summary>
        public DateTime GetOnMyPlateDate() {
            return this.start.StartDateTime;
        }

		/// <summary>
		/// With no activity there is no due date to mark or warn about, and the default date comes
		/// from the snooze-days preference.
		/// </summary>
		public void Init(string newActivityName) {
            this.Init(null, newActivityName, null);
		}

        public void Init(InheritedActivity activity, object defaultSnoozeDate) {
            // The activity must not be null here, because its Name is read.
            this.Init(activity, activity.Name, defaultSnoozeDate);
        }
        public void Init(InheritedActivity activity, string activityName, object defaultSnoozeDate) {
            this.activity = activity;

            this.txtActivityName.Text = activityName;
            
            // The month-view handlers are attached here rather than in InitializeComponent, so
            // they exist only once Init has run.
            this.ultraMonthViewSingle1.BeforeAppointmentEdit += new BeforeAppointmentEditEventHandler(ultraMonthViewSingle1_BeforeAppointmentEdit);
            this.ultraMonthViewSingle1.ActivitiesDragComplete += new ActivitiesDragCompleteEventHandler(ultraMonthViewSingle1_ActivitiesDragComplete);
            this.ultraMonthViewSingle1.DoubleClick += new EventHandler(ultraMonthViewSingle1_DoubleClick);

            //come up with a DateTime to snooze until
            DateTime defaultActiveDate = (defaultSnoozeDate is DateTime) 
                ? (DateTime) defaultSnoozeDate
                : Date.Today.AddDays(App.Preferences.DefaultSnoozeDays);            

            // A stored on-my-plate date replaces the default only when it is strictly after today:
            // if today is the 10th, a stored 12th wins, while a stored 10th keeps the default.
            if (this.activity != null) {
                if (!activity.IsOnMyPlateDateNull()) {
                    if (activity.OnMyPlateDate.Date > DateTime.Today) {
                        defaultActiveDate = activity.OnMyPlateDate;
                    }
                }
            }

            // Start and end are the same instant and the event is all-day, so it occupies one cell
            // of the month view.
            this.start = new Infragistics.Win.UltraWinSchedule.Appointment(defaultActiveDate, defaultActiveDate);
            this.start.Subject = "On my plate";
            this.start.AllDayEvent = true;
            this.ultraCalendarInfo1.Appointments.Add(this.start);
            // Making the appointment's day active links the calendar's active day to start, which
            // the handlers below keep in step.
            this.ultraCalendarInfo1.ActiveDay = this.start.Day;
            
            // The selected-day look is translucent with blue text, so the green active-day cell
            // stays visible.
            Infragistics.Win.Appearance selectedDayAppearance = new Infragistics.Win.Appearance();
            selectedDayAppearance.BackColorAlpha = Alpha.UseAlphaLevel;
            selectedDayAppearance.BorderAlpha = Alpha.UseAlphaLevel;
            selectedDayAppearance.ForeColor = Color.Blue;
            this.ultraCalendarLook1.SelectedDayAppearance = selectedDayAppearance;
            Infragistics.Win.Appearance activeDayAppearance = new Infragistics.Win.Appearance();
            activeDayAppearance.BackColor = Color.LightGreen;
            activeDayAppearance.Image = Images.GetBitmap("ActivitiesList.onmyplate.bmp");


            this.ultraCalendarLook1.ActiveDayAppearance = activeDayAppearance;
            if (this.activity != null) {
                if (!activity.IsDueDateNull()) {
                    // This local variable hides the field; the Due appointment is a separate,
                    // locked marker, not the answer.
                    Appointment start = new Infragistics.Win.UltraWinSchedule.Appointment(activity.DueDate, activity.DueDate);
                    start.Subject = "Due";
                    start.Locked = true;
                    this.ultraCalendarInfo1.Appointments.Add(start);

                    // The due day's cell is coloured and given an icon through the per-date look,
                    // indexed by the due date.
                    this.ultraCalendarLook1.DaysOfYearLook[activity.DueDate].Appearance.BackColor = Color.PaleVioletRed;
                    this.ultraCalendarLook1.DaysOfYearLook[activity.DueDate].Appearance.Image = Images.GetBitmap("ActivitiesList.DueFilter.bmp");
                }
            }

            // Sets the caption to show the initial date.
            this.SetSnoozeButton();          

        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )  {
			if( disposing ) {
				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Snooze));
			this.txtActivityName = new Infragistics.Win.Misc.UltraLabel();
            this.ultraMonthViewSingle1 = new Infragistics.Win.UltraWinSchedule.UltraMonthViewSingle();
            this.ultraCalendarInfo1 = new Infragistics.Win.UltraWinSchedule.UltraCalendarInfo(this.components);
            this.ultraCalendarLook1 = new Infragistics.Win.UltraWinSchedule.UltraCalendarLook(this.components);
            this.btnSnooze = new Infragistics.Win.Misc.UltraButton();
            this.btnCancel = new Infragistics.Win.Misc.UltraButton();
            this.btnOff = new Infragistics.Win.Misc.UltraButton();
            this.btnOn = new Infragistics.Win.Misc.UltraButton();
            ((System.ComponentModel.ISupportInitialize)(this.ultraMonthViewSingle1)).BeginInit();
            this.SuspendLayout();
            // 
            // txtActivityName
            // 
            this.txtActivityName.BackColor = System.Drawing.SystemColors.Control;
            this.txtActivityName.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtActivityName.Location = new System.Drawing.Point(32, 16);
            this.txtActivityName.Name = "txtActivityName";
            this.txtActivityName.Size = new System.Drawing.Size(424, 24);
            this.txtActivityName.TabIndex = 2;
            this.txtActivityName.Text = "The Name of the activity goes here";
            // 
            // ultraMonthViewSingle1
            // 
            this.ultraMonthViewSingle1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ultraMonthViewSingle1.AutoAppointmentDialog = false;
            this.ultraMonthViewSingle1.CalendarInfo = this.ultraCalendarInfo1;
            this.ultraMonthViewSingle1.CalendarLook = this.ultraCalendarLook1;
            this.ultraMonthViewSingle1.Location = new System.Drawing.Point(24, 48);
            this.ultraMonthViewSingle1.Name = "ultraMonthViewSingle1";
            this.ultraMonthViewSingle1.Size = new System.Drawing.Size(592, 400);
            this.ultraMonthViewSingle1.TabIndex = 23;
            this.ultraMonthViewSingle1.WeekendDisplayStyle = Infragistics.Win.UltraWinSchedule.WeekendDisplayStyleEnum.Full;
            this.ultraMonthViewSingle1.Validating += new System.ComponentModel.CancelEventHandler(this.ultraMonthViewSingle1_Validating);
            // 
            // ultraCalendarInfo1
            // 
            // 
            // ultraCalendarInfo1.DataBindingsForAppointments
            // 
            this.ultraCalendarInfo1.DataBindingsForAppointments.BindingContextControl = this;
            // 
            // ultraCalendarInfo1.DataBindingsForOwners
            // 
            this.ultraCalendarInfo1.DataBindingsForOwners.BindingContextControl = this;
            this.ultraCalendarInfo1.MaxSelectedDays = 1;
            this.ultraCalendarInfo1.MinDate = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
            this.ultraCalendarInfo1.SelectTypeActivity = Infragistics.Win.UltraWinSchedule.SelectType.SingleAutoDrag;
            this.ultraCalendarInfo1.SelectTypeDay = Infragistics.Win.UltraWinSchedule.SelectType.SingleAutoDrag;
            this.ultraCalendarInfo1.AfterActiveDayChanged += new Infragistics.Win.UltraWinSchedule.AfterActiveDayChangedEventHandler(this.ultraCalendarInfo1_AfterActiveDayChanged);
            this.ultraCalendarInfo1.BeforeDisplayAppointmentDialog += new Infragistics.Win.UltraWinSchedule.DisplayAppointmentDialogEventHandler(this.ultraCalendarInfo1_BeforeDisplayAppointmentDialog);
            this.ultraCalendarInfo1.BeforeSelectedDateRangeChange += new Infragistics.Win.UltraWinSchedule.BeforeSelectedDateRangeChangeEventHandler(this.ultraCalendarInfo1_BeforeSelectedDateRangeChange);
            this.ultraCalendarInfo1.BeforeActiveDayChanged += new Infragistics.Win.UltraWinSchedule.BeforeActiveDayChangedEventHandler(this.ultraCalendarInfo1_BeforeActiveDayChanged);
            // 
            // ultraCalendarLook1
            // 
            this.ultraCalendarLook1.ViewStyle = Infragistics.Win.UltraWinSchedule.ViewStyle.Office2003;
            // 
            // btnSnooze
            // 
            this.btnSnooze.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSnooze.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnSnooze.Location = new System.Drawing.Point(224, 464);
            this.btnSnooze.Name = "btnSnooze";
            this.btnSnooze.Size = new System.Drawing.Size(184, 23);
            this.btnSnooze.TabIndex = 24;
            this.btnSnooze.Text = "&Snooze Until __/__/____";
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(560, 464);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(56, 23);
            this.btnCancel.TabIndex = 25;
            this.btnCancel.Text = "Cancel";
            // 
            // btnOff
            // 
            this.btnOff.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOff.DialogResult = System.Windows.Forms.DialogResult.No;
            this.btnOff.Location = new System.Drawing.Point(104, 464);
            this.btnOff.Name = "btnOff";
            this.btnOff.Size = new System.Drawing.Size(112, 23);
            this.btnOff.TabIndex = 26;
            this.btnOff.Text = "O&ff My Plate";
            // 
            // btnOn
            // 
            this.btnOn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOn.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.btnOn.Location = new System.Drawing.Point(416, 464);
            this.btnOn.Name = "btnOn";
            this.btnOn.Size = new System.Drawing.Size(128, 23);
            this.btnOn.TabIndex = 27;
            this.btnOn.Text = "O&n My Plate Now";
            // 
            // Snooze
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(632, 502);
            this.Controls.Add(this.btnOn);
            this.Controls.Add(this.btnOff);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSnooze);
            this.Controls.Add(this.ultraMonthViewSingle1);
            this.Controls.Add(this.txtActivityName);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(408, 392);
            this.Name = "Snooze";
            this.ShowInTaskbar = false;
            this.Text = "On/Off My Plate";
            ((System.ComponentModel.ISupportInitialize)(this.ultraMonthViewSingle1)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion

        #region Event Handlers for the Calendar
        private void SetSnoozeButton() {
            // The short date format follows the current culture.
            this.btnSnooze.Text = string.Format("Snooze until {0}", this.start.StartDateTime.ToShortDateString());
        }
    
        /// <summary>
        /// Runs when focus leaves the month view, such as on clicking Snooze; Cancel, Off and On
        /// skip every check because they already hold focus.
        /// </summary>
        private void ultraMonthViewSingle1_Validating(object sender, System.ComponentModel.CancelEventArgs e) {
            //if one of the buttons on the form is clicked, let it happen
            if (this.btnCancel.Focused) return;
            if (this.btnOff.Focused) return;
            if (this.btnOn.Focused) return;
            // Today is rejected here even though the active-day handler allows it, so the date
            // must be strictly in the future.
            if (this.start.StartDateTime <= System.DateTime.Today) {
                System.Windows.Forms.MessageBox.Show(this, "Please choose a date in the future to put on your plate.");
                e.Cancel = true;
                return;
            }
            // Null means no question was needed; Cancel keeps the dialog open for another choice,
            // and OK falls through to close it.
            object dialogResult = ConfirmSnoozePastDue();

            if (dialogResult == null) {
                //don't ask, just snooze until the specified date
                return;
            }
            else if ((DialogResult)dialogResult == DialogResult.Cancel) {
                //don't cancel this command - just keep the dialog open so the user can pick another date
                e.Cancel = true;
                return;
            }
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Returns a boxed DialogResult when it asks, or null. It asks only when an activity with a
        /// due date exists and start is later than the due date's day: with a due date of the 15th,
        /// a start on the 16th asks, and the 15th returns null.
        /// </summary>
        private object ConfirmSnoozePastDue() {
            if (this.activity != null) {
                if (!this.activity.IsDueDateNull()) {
                    if (this.start.StartDateTime > this.activity.DueDate.Date) {
                        string query = string.Format("The reschedule date is after the due date ({0}) of the activity.\r\nGo ahead and snooze until {1} anyway?", this.activity.DueDate.ToShortDateString(), this.start.StartDateTime.ToShortDateString());
                        DialogResult pastDueDialogResult = 
                            MessageBox.Show(this, query, "Snooze Date is after Due Date", MessageBoxButtons.OKCancel);
                        return pastDueDialogResult;
                    }
                }
            }
            return null;
        }


        private void ultraCalendarInfo1_AfterActiveDayChanged(object sender, Infragistics.Win.UltraWinSchedule.AfterActiveDayChangedEventArgs e) {
            // Start and end move together to the new day, and the caption follows.
            this.start.EndDateTime = this.start.StartDateTime = e.Day.Date;
            SetSnoozeButton();
        }

        private void ultraCalendarInfo1_BeforeActiveDayChanged(object sender, Infragistics.Win.UltraWinSchedule.BeforeActiveDayChangedEventArgs e) {
            DateTime date = e.Day.Date;
            // Days before today can never become active.
            if (date < Date.Today) {
                e.Cancel = true;
            }
        }

        private void ultraCalendarInfo1_BeforeSelectedDateRangeChange(object sender, Infragistics.Win.UltraWinSchedule.BeforeSelectedDateRangeChangeEventArgs e) {
            // An empty selection is let through; only the first range's start date is checked.
            if (e.NewSelectedDateRanges.Count == 0) return;
            if (e.NewSelectedDateRanges[0].StartDate.Date < Date.Today) {
                e.Cancel = true;
            }
        }

        private void ultraMonthViewSingle1_BeforeAppointmentEdit(object sender, Infragistics.Win.UltraWinSchedule.BeforeAppointmentEditEventArgs e) {
            // Cancelling every in-place edit keeps appointment subjects fixed.
            e.Cancel = true;
        }

        /// <summary>
        /// After a drag, a date of today or later activates that day, which through
        /// AfterActiveDayChanged syncs start and the caption; an earlier drop sets start back to
        /// the active day's date.
        /// </summary>
        private void ultraMonthViewSingle1_ActivitiesDragComplete(object sender, Infragistics.Win.UltraWinSchedule.ActivitiesDragCompleteEventArgs e) {
            DateTime date = this.start.StartDateTime.Date;
            if (date >= Date.Today) {
                ultraCalendarInfo1.GetDay(date, true).Activated = true;
                return;
            }
            this.start.StartDateTime = ultraCalendarInfo1.ActiveDay.Date;
        }

        private void ultraCalendarInfo1_BeforeDisplayAppointmentDialog(object sender, Infragistics.Win.UltraWinSchedule.DisplayAppointmentDialogEventArgs e) {
            // Stops the calendar from opening its appointment dialog.
            e.Cancel = true;
        }

        private void ultraMonthViewSingle1_DoubleClick(object sender, EventArgs e) {
            // The cursor position is in screen coordinates and must be made relative to the month
            // view before looking up the day under it.
            Point p = this.ultraMonthViewSingle1.PointToClient(Cursor.Position);
            Infragistics.Win.UltraWinSchedule.Day day = this.ultraMonthViewSingle1.GetDayFromPoint(p);
            // A double-click on empty space or a past day does nothing; today is accepted here.
            if (day == null || day.Date < Date.Today) {
                return;
            }
            day.Activated = true;
            DateTime theDate = day.Date;
            this.start.StartDateTime = this.start.EndDateTime = theDate;
            SetSnoozeButton();
            object pastDueDialogResult = this.ConfirmSnoozePastDue();

            //If pastDueDialogResult == null, then the date the user chose is not past due.
            //If it's not null, and the dialog result is OK, then the user agreed to snoozing the reminder
            // until a date after the due date.
            // So, in either case, we set the dialog result to OK
            //close automatically if they double click on a date
            if (pastDueDialogResult == null || (DialogResult)pastDueDialogResult == DialogResult.OK) {
                // Closes the dialog; if the user cancelled the past-due prompt, the dialog stays
                // open with start already moved to the clicked day.
                this.DialogResult = DialogResult.OK;
            }
        }

        #endregion Event Handlers for the Calendar
    }
}
