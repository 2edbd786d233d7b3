using System;
using System.ComponentModel;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinListBar;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinEditors;
using System.Drawing;

namespace Solnotec
{
	/// <summary>
	/// Summary description for DateFilterPicker.
	/// </summary>
	public class DateFilterPicker : System.Windows.Forms.UserControl
	{
		#region Private Data

		private Infragistics.Win.Misc.UltraLabel ultraLabel1;

		private DateExpressionFilter.RelativeDates originalRelativeDateBefore;
		private object originalNullableDateBefore;
		private DateExpressionFilter.RelativeDates originalRelativeDateAfter;
		private object originalNullableDateAfter;
		private System.Windows.Forms.Panel panel1;
		private Infragistics.Win.UltraWinEditors.UltraComboEditor cmbAfter;
		private Infragistics.Win.UltraWinSchedule.UltraCalendarCombo datAfter;
		private Infragistics.Win.Misc.UltraLabel ultraLabel2;
		private Infragistics.Win.Misc.UltraLabel ultraLabel3;
		private Infragistics.Win.UltraWinSchedule.UltraCalendarCombo datBefore;
		private Infragistics.Win.UltraWinEditors.UltraComboEditor cmbBefore;
		private Infragistics.Win.Misc.UltraLabel ultraLabel4;
		private Infragistics.Win.Misc.UltraButton btnOK;
		private Infragistics.Win.Misc.UltraButton btnCancel;
		private Infragistics.Win.Misc.UltraLabel ultraLabel5;
		private Infragistics.Win.UltraWinEditors.UltraOptionSet optRestriction;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#endregion // Private Data

		#region Events

		public event EventHandler Finished;

		#endregion // Events

		#region Properties

		/// <summary>
		/// OUTPUT: The date party produces a human-readable description (for labels, etc) of the date restriction that the user specified.
		/// </summary>
		public string Description
		{
			get
			{
				// Clear is tested first. A range with all ends empty is described as no
				// restriction.
				if (this.IsClear)
				{
					return "anything (no restriction)";
				}
				if ( this.IsEver)
				{
					return "set (any non-blank date)";
				}

				string descrAfter = "";
				// A relative choice takes priority over the absolute date. The absolute date's
				// text is used only when the combo is None and a date is set.
				if( (DateExpressionFilter.RelativeDates)cmbAfter.Value != DateExpressionFilter.RelativeDates.None)
				{
					descrAfter = this.cmbAfter.Text;
				}
				else
				{
					if(datAfter.Value != System.DBNull.Value)
						descrAfter = this.datAfter.Text;
				}

				string descrBefore = "";
				if( (DateExpressionFilter.RelativeDates)cmbBefore.Value != DateExpressionFilter.RelativeDates.None)
				{
					descrBefore = this.cmbBefore.Text;
				}
				else
				{
					if(datBefore.Value != System.DBNull.Value)
						descrBefore = this.datBefore.Text;
				}

				// Returns things like:
				// on or after Jan 1, 1999
				// no later than Today
				// June 23, 1985 through Tomorrow

				const string sRangeDescriptionFormat = "{0} through {1}";
				const string sGtRangeDescriptionFormat = "on or after {0}";
				const string sLtRangeDescriptionFormat = "no later than {0}";
				const string sErrorFormat = "Error in formatting: {0} {1} - {2} {3}";

				// Both ends give "Jan 1, 1999 through Today". Only the earliest end gives "on or
				// after Jan 1, 1999". Only the latest end gives "no later than Today".
				if ( (descrAfter != "") && (descrBefore != ""))
				{
					return string.Format(sRangeDescriptionFormat, descrAfter, descrBefore);
				}
				if( descrAfter != "")
				{
					return string.Format(sGtRangeDescriptionFormat, descrAfter);
				}
				if( descrBefore != "")
				{
					return string.Format(sLtRangeDescriptionFormat, descrBefore);
				}
				// if we get here - something is wrong
				return String.Format(sErrorFormat,this.datAfter.Text, this.cmbAfter.Text, this.datBefore.Text, this.cmbBefore.Text);
			}
		}


		/// <summary>
		/// OUTPUT: The relative date that represents the user's choice for the latest allowed date (which can be a static absolute date if RelativeDateBefore == None).
		/// </summary>
		internal DateExpressionFilter.RelativeDates RelativeDateBefore
		{
			get
			{
				if (this.IsClear)
				{
					return DateExpressionFilter.RelativeDates.None;
				}
				if (this.IsEver)
				{
					return DateExpressionFilter.RelativeDates.Ever;
				}
				// The combo value is cast straight to RelativeDates, so the combo must hold one of
				// the enum values filled in by FillRelativeDates.
				return (DateExpressionFilter.RelativeDates)this.cmbBefore.Value;
			}
		}

		/// <summary>
		/// OUTPUT: The absolute date that represents the user's choice for the latest allowed date (which can be null if RelativeDateBefore != None).
		/// </summary>
		internal object NullableDateBefore
		{
			get
			{
				if (this.IsClear || this.IsEver)
				{
					return DBNull.Value;
				}
				// The value can be a DateTime or DBNull. It is DBNull whenever a relative date was
				// chosen for this end.
				return this.datBefore.Value;
			}
		}

		/// <summary>
		/// OUTPUT: The relative date that represents the user's choice for the earliest allowed date (which can be a static absolute date if RelativeDateAfter == None).
		/// </summary>
		internal DateExpressionFilter.RelativeDates RelativeDateAfter
		{
			get
			{
				if (this.IsClear)
				{
					return DateExpressionFilter.RelativeDates.None;
				}
				if (this.IsEver)
				{
					// In "not null" mode Ever is reported on the before side only. The after side
					// stays None, and LoadValues accepts Ever on either side or both.
					return DateExpressionFilter.RelativeDates.None;
				}
				return (DateExpressionFilter.RelativeDates)this.cmbAfter.Value;
			}
		}

		/// <summary>
		/// OUTPUT: The absolute date that represents the user's choice for the earliest allowed date (which can be null if RelativeDateAfter != None).
		/// </summary>
		internal object NullableDateAfter
		{
			get
			{
				if (this.IsClear || this.IsEver)
				{
					return DBNull.Value;
				}
				return this.datAfter.Value;
			}
		}

		/// <summary>
		/// INTERNAL: Is the restriction clear?
		/// </summary>
		internal bool IsClear
		{
			get
			{
				// A range with no relative or absolute date on either side counts as clear, so it
				// reports no restriction instead of a range that has no bounds.
				return this.optRestriction.Value.ToString() == "None" ||
						(this.optRestriction.Value.ToString() == "Range" &&
						(DateExpressionFilter.RelativeDates)this.cmbBefore.Value == DateExpressionFilter.RelativeDates.None &&
						this.datBefore.Value == System.DBNull.Value &&
						(DateExpressionFilter.RelativeDates)this.cmbAfter.Value == DateExpressionFilter.RelativeDates.None &&
						this.datAfter.Value == System.DBNull.Value);
			}
		}

		/// <summary>
		/// INTERNAL: Is the restriction a non-blank test?
		/// </summary>
		internal bool IsEver
		{
			get
			{
				return this.optRestriction.Value.ToString() == "NotNull";
			}
		}

		#endregion //Properties

		/// <summary>
		/// Init must be called after construction. Until then the combos are empty and no handlers
		/// are wired.
		/// </summary>
		public DateFilterPicker()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// MUST BE CALLED immediately after construction.
		/// </summary>
		/// <param name="nullableDateBefore">The latest allowed date, or DBNull.Value</param>
		/// <param name="relativeDateBefore">"None" if using an absolute date for LastValidDate, else a relative date for LastValidDate</param>
		/// <param name="nullableDateAfter">The earliest allowed date (inclusive) for dates in this range</param>
		/// <param name="relativeDateAfter">"None" if using an absolute date for EarliestValidDate, else a relative date for EarliestValidDate</param>
		internal void Init(object nullableDateBefore, DateExpressionFilter.RelativeDates relativeDateBefore, object nullableDateAfter, DateExpressionFilter.RelativeDates relativeDateAfter)
		{
			// Fill the relative date drop-downs
			this.FillRelativeDates(this.cmbAfter);
			this.FillRelativeDates(this.cmbBefore);

			// Wire up the events for the radio buttons and controls
			this.optRestriction.ValueChanged += new EventHandler(optRestriction_ValueChanged);

			this.datBefore.ValueChanged += new EventHandler(datBefore_ValueChanged);
			this.cmbBefore.ValueChanged += new EventHandler(cmbBefore_ValueChanged);

			this.datAfter.ValueChanged += new EventHandler(datAfter_ValueChanged);
			this.cmbAfter.ValueChanged += new EventHandler(cmbAfter_ValueChanged);

			// The value-changed handlers are wired before loading, so loading triggers them. In
			// the range branch the date is set first and then the combo. If both a date and a
			// relative value are passed, the relative value wins: the combo handler clears the
			// date.
			this.originalNullableDateBefore = nullableDateBefore;
			this.originalRelativeDateBefore = relativeDateBefore;
			this.originalNullableDateAfter = nullableDateAfter;
			this.originalRelativeDateAfter = relativeDateAfter;
			this.LoadValues(nullableDateBefore, relativeDateBefore, nullableDateAfter, relativeDateAfter);

			// The buttons are wired after the initial values are loaded.
			this.btnOK.Click += new EventHandler(btnOK_Click);
			this.btnCancel.Click += new EventHandler(btnCancel_Click);
		}

		/// <summary>
		/// INTERNAL: Fill the given relative date combo box with the set of possible values (minus Ever - which is not a valid choice on the right hand side of the filter)
		/// </summary>
		/// <param name="comboEditor"></param>
		private void FillRelativeDates(UltraComboEditor comboEditor)
		{
			// The list is cleared first so that calling Init more than once does not add duplicate
			// items.
			comboEditor.Items.Clear();
			foreach ( DateExpressionFilter.RelativeDates rd in Enum.GetValues(typeof(DateExpressionFilter.RelativeDates)) )
			{
				// Ever is left out because it cannot serve as one end of a range. It is chosen
				// through the "NotNull" option instead.
				if (rd != DateExpressionFilter.RelativeDates.Ever )
				{
					// The description is looked up by the enum's integer value, so
					// RelativeDatesDescriptions must have an entry at every index a RelativeDates
					// value takes.
					comboEditor.Items.Add(rd, DateExpressionFilter.RelativeDatesDescriptions[(int) rd]);
				}
			}
		}


		/// <summary>
		/// INTERNAL: Loads the given values into VISUAL ELEMENTS for the user to SEE at startup
		/// </summary>
		/// <param name="nullableDateBefore">The latest allowed date, or DBNull.Value</param>
		/// <param name="relativeDateBefore">"None" if using an absolute date for LastValidDate, else a relative date for LastValidDate</param>
		/// <param name="nullableDateAfter">The earliest allowed date (inclusive) for dates in this range</param>
		/// <param name="relativeDateAfter">"None" if using an absolute date for EarliestValidDate, else a relative date for EarliestValidDate</param>
		/// <remarks>GUI ONLY: does not affect underlying values, So doesn't set value of original... values</remarks>
		private void LoadValues(object nullableDateBefore, DateExpressionFilter.RelativeDates relativeDateBefore, object nullableDateAfter, DateExpressionFilter.RelativeDates relativeDateAfter)
		{
			if (nullableDateBefore == System.DBNull.Value && relativeDateBefore == DateExpressionFilter.RelativeDates.None
				&& nullableDateAfter == System.DBNull.Value && relativeDateAfter == DateExpressionFilter.RelativeDates.None)
			{
				// Start out with a clear date restriction
				this.SetClear();
				// The mode is set before the values, so the date and combo controls are already
				// disabled when their values are cleared.
				this.datBefore.Value = System.DBNull.Value;
				this.cmbBefore.Value = DateExpressionFilter.RelativeDates.None;
				this.datAfter.Value = System.DBNull.Value;
				this.cmbAfter.Value = DateExpressionFilter.RelativeDates.None;

				return;
			}
			
			// Ever with no absolute dates, on either side or on both, is loaded as "any non-blank
			// date" mode.
			if ((nullableDateBefore == System.DBNull.Value && nullableDateAfter == System.DBNull.Value)
				&& ((relativeDateBefore == DateExpressionFilter.RelativeDates.Ever && relativeDateAfter == DateExpressionFilter.RelativeDates.None)
				|| (relativeDateBefore == DateExpressionFilter.RelativeDates.None && relativeDateAfter == DateExpressionFilter.RelativeDates.Ever)
				|| (relativeDateBefore == DateExpressionFilter.RelativeDates.Ever && relativeDateAfter == DateExpressionFilter.RelativeDates.Ever)))
			{
				// Check if the date is set at all
				this.SetEver();
				this.datBefore.Value = System.DBNull.Value;
				this.cmbBefore.Value = DateExpressionFilter.RelativeDates.None;
				this.datAfter.Value = System.DBNull.Value;
				this.cmbAfter.Value = DateExpressionFilter.RelativeDates.None;

				return;
			}

			// Otherwise set a range restriction
			this.SetRange();
			this.datBefore.Value = nullableDateBefore;
			// Ever is not in the combo lists, so it is shown as None here.
			this.cmbBefore.Value = (relativeDateBefore == DateExpressionFilter.RelativeDates.Ever ? DateExpressionFilter.RelativeDates.None : relativeDateBefore);
			this.datAfter.Value = nullableDateAfter;
			this.cmbAfter.Value = (relativeDateAfter == DateExpressionFilter.RelativeDates.Ever ? DateExpressionFilter.RelativeDates.None : relativeDateAfter);
		}


		/// <summary>
		/// INTERNAL: Set to clear restriction mode.
		/// </summary>
		private void SetClear()
		{
			this.optRestriction.Value = "None";
			SetOptionsAppearance();
			
			cmbBefore.Enabled = false;
			datBefore.Enabled = false;

			cmbAfter.Enabled = false;
			datAfter.Enabled = false;
		}

		/// <summary>
		/// INTERNAL: Set to "any non-blank date" mode.
		/// </summary>
		private void SetEver()
		{
			this.optRestriction.Value = "NotNull";
			SetOptionsAppearance();
			
			cmbBefore.Enabled = false;
			datBefore.Enabled = false;

			cmbAfter.Enabled = false;
			datAfter.Enabled = false;
		}

		/// <summary>
		/// INTERNAL: Set to range restriction  mode.
		/// </summary>
		private void SetRange()
		{
			this.optRestriction.Value = "Range";
			SetOptionsAppearance();

			cmbBefore.Enabled = true;
			datBefore.Enabled = true;

			cmbAfter.Enabled = true;
			datAfter.Enabled = true;
		}

		/// <summary>
		///  SET the APPEARANCES of all of the radio button choices.
		///  Make the selected one bold.
		/// </summary>
		private void SetOptionsAppearance()
		{
			foreach( Infragistics.Win.ValueListItem vli in this.optRestriction.Items)
			{
				// Bolds the item whose DataValue matches the current option value and un-bolds the
				// rest. It is called on every mode change.
				vli.Appearance.FontData.Bold = (vli.DataValue == this.optRestriction.Value ? Infragistics.Win.DefaultableBoolean.True : Infragistics.Win.DefaultableBoolean.False);
			}
		}


		#region Infrastructure

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinSchedule.CalendarCombo.DateButton dateButton1 = new Infragistics.Win.UltraWinSchedule.CalendarCombo.DateButton();
			Infragistics.Win.UltraWinSchedule.CalendarCombo.DateButton dateButton2 = new Infragistics.Win.UltraWinSchedule.CalendarCombo.DateButton();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(DateFilterPicker));
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinSchedule.CalendarCombo.DateButton dateButton3 = new Infragistics.Win.UltraWinSchedule.CalendarCombo.DateButton();
			Infragistics.Win.UltraWinSchedule.CalendarCombo.DateButton dateButton4 = new Infragistics.Win.UltraWinSchedule.CalendarCombo.DateButton();
			Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
			Infragistics.Win.ValueListItem valueListItem1 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem2 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem3 = new Infragistics.Win.ValueListItem();
			this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
			this.panel1 = new System.Windows.Forms.Panel();
			this.ultraLabel5 = new Infragistics.Win.Misc.UltraLabel();
			this.btnOK = new Infragistics.Win.Misc.UltraButton();
			this.btnCancel = new Infragistics.Win.Misc.UltraButton();
			this.datBefore = new Infragistics.Win.UltraWinSchedule.UltraCalendarCombo();
			this.cmbBefore = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
			this.ultraLabel4 = new Infragistics.Win.Misc.UltraLabel();
			this.ultraLabel3 = new Infragistics.Win.Misc.UltraLabel();
			this.ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
			this.datAfter = new Infragistics.Win.UltraWinSchedule.UltraCalendarCombo();
			this.cmbAfter = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
			this.optRestriction = new Infragistics.Win.UltraWinEditors.UltraOptionSet();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.datBefore)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbBefore)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.datAfter)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbAfter)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.optRestriction)).BeginInit();
			this.SuspendLayout();
			// 
			// ultraLabel1
			// 
			this.ultraLabel1.Location = new System.Drawing.Point(24, 96);
			this.ultraLabel1.Name = "ultraLabel1";
			this.ultraLabel1.Size = new System.Drawing.Size(128, 16);
			this.ultraLabel1.TabIndex = 0;
			this.ultraLabel1.Text = "Earliest Allowed Date:";
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.SystemColors.ControlLight;
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel1.Controls.Add(this.optRestriction);
			this.panel1.Controls.Add(this.ultraLabel5);
			this.panel1.Controls.Add(this.btnOK);
			this.panel1.Controls.Add(this.btnCancel);
			this.panel1.Controls.Add(this.datBefore);
			this.panel1.Controls.Add(this.cmbBefore);
			this.panel1.Controls.Add(this.ultraLabel4);
			this.panel1.Controls.Add(this.ultraLabel3);
			this.panel1.Controls.Add(this.ultraLabel2);
			this.panel1.Controls.Add(this.datAfter);
			this.panel1.Controls.Add(this.cmbAfter);
			this.panel1.Controls.Add(this.ultraLabel1);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(472, 208);
			this.panel1.TabIndex = 1;
			// 
			// ultraLabel5
			// 
			appearance1.ForeColor = System.Drawing.Color.Gray;
			this.ultraLabel5.Appearance = appearance1;
			this.ultraLabel5.Location = new System.Drawing.Point(288, 64);
			this.ultraLabel5.Name = "ultraLabel5";
			this.ultraLabel5.Size = new System.Drawing.Size(21, 16);
			this.ultraLabel5.TabIndex = 10;
			this.ultraLabel5.Text = "or";
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOK.Location = new System.Drawing.Point(336, 176);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(56, 23);
			this.btnOK.TabIndex = 8;
			this.btnOK.Text = "OK";
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.Location = new System.Drawing.Point(400, 176);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(56, 23);
			this.btnCancel.TabIndex = 9;
			this.btnCancel.Text = "Cancel";
			// 
			// datBefore
			// 
			this.datBefore.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.datBefore.BackColor = System.Drawing.SystemColors.Window;
			this.datBefore.DateButtons.Add(dateButton1);
			dateButton2.Type = Infragistics.Win.UltraWinSchedule.DateButtonType.None;
			this.datBefore.DateButtons.Add(dateButton2);
			this.datBefore.Location = new System.Drawing.Point(304, 128);
			this.datBefore.Name = "datBefore";
			this.datBefore.NonAutoSizeHeight = 23;
			this.datBefore.NullDateLabel = "(No specific date)";
			this.datBefore.Size = new System.Drawing.Size(152, 21);
			this.datBefore.TabIndex = 7;
			this.datBefore.Value = ((object)(resources.GetObject("datBefore.Value")));
			// 
			// cmbBefore
			// 
			this.cmbBefore.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
			this.cmbBefore.Location = new System.Drawing.Point(144, 128);
			this.cmbBefore.Name = "cmbBefore";
			this.cmbBefore.TabIndex = 6;
			// 
			// ultraLabel4
			// 
			this.ultraLabel4.Location = new System.Drawing.Point(24, 128);
			this.ultraLabel4.Name = "ultraLabel4";
			this.ultraLabel4.Size = new System.Drawing.Size(128, 16);
			this.ultraLabel4.TabIndex = 5;
			this.ultraLabel4.Text = "Latest Allowed Date:";
			// 
			// ultraLabel3
			// 
			appearance2.ForeColor = System.Drawing.Color.Gray;
			this.ultraLabel3.Appearance = appearance2;
			this.ultraLabel3.Location = new System.Drawing.Point(312, 64);
			this.ultraLabel3.Name = "ultraLabel3";
			this.ultraLabel3.Size = new System.Drawing.Size(128, 16);
			this.ultraLabel3.TabIndex = 4;
			this.ultraLabel3.Text = "Absolute Date";
			// 
			// ultraLabel2
			// 
			appearance3.ForeColor = System.Drawing.Color.Gray;
			this.ultraLabel2.Appearance = appearance3;
			this.ultraLabel2.Location = new System.Drawing.Point(152, 64);
			this.ultraLabel2.Name = "ultraLabel2";
			this.ultraLabel2.Size = new System.Drawing.Size(128, 16);
			this.ultraLabel2.TabIndex = 3;
			this.ultraLabel2.Text = "Relative Date";
			// 
			// datAfter
			// 
			this.datAfter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.datAfter.BackColor = System.Drawing.SystemColors.Window;
			this.datAfter.DateButtons.Add(dateButton3);
			dateButton4.Type = Infragistics.Win.UltraWinSchedule.DateButtonType.None;
			this.datAfter.DateButtons.Add(dateButton4);
			this.datAfter.Location = new System.Drawing.Point(304, 88);
			this.datAfter.Name = "datAfter";
			this.datAfter.NonAutoSizeHeight = 23;
			this.datAfter.NullDateLabel = "(No specific date)";
			this.datAfter.Size = new System.Drawing.Size(152, 21);
			this.datAfter.TabIndex = 2;
			this.datAfter.Value = ((object)(resources.GetObject("datAfter.Value")));
			// 
			// cmbAfter
			// 
			this.cmbAfter.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
			this.cmbAfter.Location = new System.Drawing.Point(144, 88);
			this.cmbAfter.Name = "cmbAfter";
			this.cmbAfter.TabIndex = 1;
			// 
			// optRestriction
			// 
			this.optRestriction.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.optRestriction.BackColor = System.Drawing.Color.Transparent;
			this.optRestriction.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
			this.optRestriction.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.optRestriction.ItemAppearance = appearance4;
			valueListItem1.DataValue = "None";
			valueListItem1.DisplayText = "No Restriction";
			valueListItem2.DataValue = "NotNull";
			valueListItem2.DisplayText = "Any date, as long as one is set";
			valueListItem3.DataValue = "Range";
			valueListItem3.DisplayText = "Date range:";
			this.optRestriction.Items.Add(valueListItem1);
			this.optRestriction.Items.Add(valueListItem2);
			this.optRestriction.Items.Add(valueListItem3);
			this.optRestriction.ItemSpacingVertical = 5;
			this.optRestriction.Location = new System.Drawing.Point(8, 8);
			this.optRestriction.Name = "optRestriction";
			this.optRestriction.Size = new System.Drawing.Size(456, 56);
			this.optRestriction.TabIndex = 22;
			this.optRestriction.TextIndentation = 3;
			// 
			// DateFilterPicker
			// 
			this.Controls.Add(this.panel1);
			this.Name = "DateFilterPicker";
			this.Size = new System.Drawing.Size(472, 208);
			this.panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.datBefore)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbBefore)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.datAfter)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbAfter)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.optRestriction)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		#endregion //Infrastructure

		#region Events

		/// <summary>
		/// USER ACTION: Reset to initial values and close this window.
		/// </summary>
		internal void ResetAndFinish()
		{
			// Restores the four values stored by the last SaveAndFinish into the controls, then
			// raises Finished, so Cancel discards every edit made since that save.
			this.LoadValues(this.originalNullableDateBefore, this.originalRelativeDateBefore, this.originalNullableDateAfter, this.originalRelativeDateAfter);
			if (this.Finished != null)
			{
				this.Finished(this, new System.EventArgs());
			}
		}

		/// <summary>
		/// USER ACTION: Save new values and close this window.
		/// </summary>
		internal void SaveAndFinish()
		{
			// These are read through the output properties, so what is saved is already
			// normalised: clear mode saves None and DBNull on both sides, and "not null" mode
			// saves Ever before and None after.
			this.originalNullableDateBefore = this.NullableDateBefore;
			this.originalRelativeDateBefore = this.RelativeDateBefore;
			this.originalNullableDateAfter = this.NullableDateAfter;
			this.originalRelativeDateAfter = this.RelativeDateAfter;

			if (this.Finished != null)
			{
				this.Finished(this, new System.EventArgs());
			}
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			this.SaveAndFinish();
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			this.ResetAndFinish();
		}

		/// <summary>
		/// event: User has somehow changed their choice for restricting this column.
		/// </summary>
		private void optRestriction_ValueChanged(object sender, EventArgs e)
		{
			// Values other than the three option DataValues are ignored and leave the current mode
			// unchanged.
			switch (this.optRestriction.Value.ToString())
			{
				case "None":
					this.SetClear();
					break;
				case "NotNull":
					this.SetEver();
					break;
				case "Range":
					this.SetRange();
					break;
				default:
					break;
			}

		}


		/// <summary>
		/// event: User has changed the before date restriction.
		/// </summary>
		private void datBefore_ValueChanged(object sender, EventArgs e)
		{
			// Picking an absolute date clears the relative choice. Setting the date to DBNull is
			// not a DateTime, so clearing it from cmbBefore_ValueChanged does not bounce back
			// here.
			if (this.datBefore.Value is DateTime)
			{
				this.cmbBefore.Value = DateExpressionFilter.RelativeDates.None;
			}
		}

		/// <summary>
		/// event: User has changed the before relative date restriction.
		/// </summary>
		private void cmbBefore_ValueChanged(object sender, EventArgs e)
		{
			// Only a real relative choice clears the absolute date. Setting the combo back to None
			// keeps the date, which is what lets datBefore_ValueChanged reset the combo without
			// losing the date just picked.
			if ((DateExpressionFilter.RelativeDates)this.cmbBefore.Value != DateExpressionFilter.RelativeDates.None)
			{
				this.datBefore.Value = System.DBNull.Value;
			}
		}

		/// <summary>
		/// event: User has changed the after date restriction.
		/// </summary>
		private void datAfter_ValueChanged(object sender, EventArgs e)
		{
			// Same mutual exclusion as on the before side: a chosen absolute date resets the
			// relative combo to None.
			if (this.datAfter.Value is DateTime)
			{
				this.cmbAfter.Value = DateExpressionFilter.RelativeDates.None;
			}
		}

		/// <summary>
		/// event: User has changed the after relative date restriction.
		/// </summary>
		private void cmbAfter_ValueChanged(object sender, EventArgs e)
		{
			// Same as on the before side: only a real relative choice clears the absolute date.
			if ((DateExpressionFilter.RelativeDates)this.cmbAfter.Value != DateExpressionFilter.RelativeDates.None)
			{
				this.datAfter.Value = System.DBNull.Value;
			}
		}

		#endregion // Events
	}
}
