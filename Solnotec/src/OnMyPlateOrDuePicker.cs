/*
 * Lets the user pick a filter kind (anything, on my plate, due, or either) from an option set and
 * a time window from a vertical slider with clickable labels. Init must run first: it replaces the
 * designer's string data values with filter enum values, builds the label array indexed by slider
 * position, wires the handlers and loads the starting choice. The two ValueChanged handlers keep
 * label captions, bolding and enabled state in step with the controls, and they share one flag
 * that stops reentry. OK keeps the current choice as the new baseline, Cancel restores the last
 * baseline, and both raise Finished.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.Misc;

#endregion // Using directives

namespace Solnotec
{
    // SUPPRESS 56: Remove protected member '...' on '...'.
    // SUPPRESS 58: Remove unused local variable '...'.

    public class OnMyPlateOrDuePicker : System.Windows.Forms.UserControl
    {
	    private Infragistics.Win.Misc.UltraLabel lblOMPDNotSet;
	    private Infragistics.Win.UltraWinEditors.UltraOptionSet optOnMyPlateOrDue;
	    private Infragistics.Win.Misc.UltraLabel lblOMPD2Days;
	    private Infragistics.Win.Misc.UltraLabel lblOMPDEver;
	    private Infragistics.Win.Misc.UltraLabel lblOMPDTomorrow;
	    private Infragistics.Win.Misc.UltraLabel lblOMPD1Week;
	    private Infragistics.Win.Misc.UltraLabel lblOMPD2Weeks;
	    private Infragistics.Win.Misc.UltraLabel lblOMPD1Month;
	    private System.Windows.Forms.TrackBar trackOnMyPlateOrDue;
	    private Infragistics.Win.Misc.UltraLabel lblOMPD3Days;
	    private Infragistics.Win.Misc.UltraLabel lblOMPDNow;
        private Infragistics.Win.Misc.UltraButton btnOK;
        private Infragistics.Win.Misc.UltraButton btnCancel;
        private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox1;
	    private System.Windows.Forms.Panel panel1;

	    /// <summary>
	    /// Baseline that Cancel restores; set by Init and replaced on each OK.
	    /// </summary>
	    private OnMyPlateOrDueExpressionFilter.FilterTypes originalFilterType;
        private DateExpressionFilter.RelativeDates originalRelativeDateBefore;
        /// <summary>
        /// Slider labels indexed by slider position, so ompdLabels[trackOnMyPlateOrDue.Value] is
        /// the label for the current setting; null until Init runs.
        /// </summary>
        private Infragistics.Win.Misc.UltraLabel[] ompdLabels;

                /// <summary>
                /// Reentry guard shared by both ValueChanged handlers: while either handler runs,
                /// any further ValueChanged from the option set or the slider returns at once
                /// without touching the labels.
                /// </summary>
                bool userEventHandled = false;

                /// <summary>
                /// Raised after both OK and Cancel, once the values have been saved or restored;
                /// listeners read FilterType and RelativeDateBefore for the resulting choice.
                /// </summary>
                public event EventHandler Finished;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public OnMyPlateOrDuePicker()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

	    /// <summary>
	    /// Builds a caption from the option text and the slider label, for example Due with the
	    /// slider at 5 (TwoDays) gives "Due Within 2 days"; with no filter only the first item's
	    /// text is returned and the slider is ignored.
	    /// </summary>
	    internal string Description
	    {
		    get
		    {
                // The cast needs Init to have stored enum data values, because the designer's own
                // items carry strings.
                if ((OnMyPlateOrDueExpressionFilter.FilterTypes) optOnMyPlateOrDue.Value == OnMyPlateOrDueExpressionFilter.FilterTypes.None)
                {
                    // Return the value of the no filter item.
                    return optOnMyPlateOrDue.Items[0].DisplayText;
                }

                // Get the value of the option.
                int oSel = optOnMyPlateOrDue.ValueList.SelectedIndex;

                // Get the value of the option slider.
                int trackSel = trackOnMyPlateOrDue.Value;

		    return optOnMyPlateOrDue.Items[oSel].DisplayText + " " + ompdLabels[trackSel].Text;
		    }
        }

	    internal OnMyPlateOrDueExpressionFilter.FilterTypes FilterType
	    {
		    // Same precondition as Description: valid only after Init has set enum data values.
		    get { return (OnMyPlateOrDueExpressionFilter.FilterTypes) optOnMyPlateOrDue.Value; }
	    }

	    internal DateExpressionFilter.RelativeDates RelativeDateBefore
	    {
		    get
		    {
                // Derive from the slider position
                string selValue = ((OMPDSliderValues) trackOnMyPlateOrDue.Value).ToString();
                // Maps by name, not by number: slider position 3 becomes OMPDSliderValues.OneWeek,
                // and the text "OneWeek" is parsed into RelativeDates, so every slider name must
                // also exist in RelativeDates or Enum.Parse throws ArgumentException.
                DateExpressionFilter.RelativeDates t = (DateExpressionFilter.RelativeDates) Enum.Parse(typeof(DateExpressionFilter.RelativeDates), selValue);
                return t;
		    }
        }


	    /// <summary>
	    /// Call once before the control is used. Item data values are replaced with enum values so
	    /// that casts of optOnMyPlateOrDue.Value work, and the ValueChanged handlers are attached
	    /// before LoadValues so that loading the starting values already updates captions, bolding
	    /// and enabled state.
	    /// </summary>
	    internal void Init(OnMyPlateOrDueExpressionFilter.FilterTypes filterType, DateExpressionFilter.RelativeDates relativeDateBefore)
	    {
		    // SUPPRESS 49: Literal string '(Anything)'.
		    optOnMyPlateOrDue.Items[0].DisplayText = "(Anything)";
		    // SUPPRESS 27: Use the string '...'.
		    optOnMyPlateOrDue.Items[0].DataValue = OnMyPlateOrDueExpressionFilter.FilterTypes.None;

		    // SUPPRESS 49: Literal string 'On My Plate'.
		    optOnMyPlateOrDue.Items[1].DisplayText = "On My Plate";
		    optOnMyPlateOrDue.Items[1].DataValue = OnMyPlateOrDueExpressionFilter.FilterTypes.OnMyPlate;

		    // SUPPRESS 49: Literal string 'Due'.
		    optOnMyPlateOrDue.Items[2].DisplayText = "Due";
		    optOnMyPlateOrDue.Items[2].DataValue = OnMyPlateOrDueExpressionFilter.FilterTypes.Due;

		    // SUPPRESS 49: Literal string 'On My Plate or Due'.
		    optOnMyPlateOrDue.Items[3].DisplayText = "On My Plate or Due";
		    optOnMyPlateOrDue.Items[3].DataValue = OnMyPlateOrDueExpressionFilter.FilterTypes.OnMyPlateOrDue;

		    // The length comes from the enum count (nine), which matches slider range 0 to 8, and
		    // each label is stored at its enum number.
		    ompdLabels = new Infragistics.Win.Misc.UltraLabel[Enum.GetValues(typeof(OMPDSliderValues)).Length];
		    ompdLabels[(int) OMPDSliderValues.None] = lblOMPDNotSet;
		    ompdLabels[(int) OMPDSliderValues.Today] = lblOMPDNow;
		    ompdLabels[(int) OMPDSliderValues.OneDay] = lblOMPDTomorrow;
		    ompdLabels[(int) OMPDSliderValues.TwoDays] = lblOMPD2Days;
		    ompdLabels[(int) OMPDSliderValues.ThreeDays] = lblOMPD3Days;
		    ompdLabels[(int) OMPDSliderValues.OneWeek] = lblOMPD1Week;
		    ompdLabels[(int) OMPDSliderValues.TwoWeeks] = lblOMPD2Weeks;
		    ompdLabels[(int) OMPDSliderValues.OneMonth] = lblOMPD1Month;
		    ompdLabels[(int) OMPDSliderValues.Ever] = lblOMPDEver;

		    // Hook up label click events
		    foreach (Infragistics.Win.Misc.UltraLabel lbl in ompdLabels)
		    {
		        lbl.Click += new EventHandler(label_Click);
		    }

		    // Keep the starting values so that Cancel can return to them.
		    originalFilterType = filterType;
		    originalRelativeDateBefore = relativeDateBefore;

		    // Add event handlers after initialization
		    optOnMyPlateOrDue.ValueChanged += new EventHandler(optOnMyPlateOrDue_ValueChanged);
		    trackOnMyPlateOrDue.ValueChanged += new EventHandler(trackOnMyPlateOrDue_ValueChanged);

		    // Load current value
		    LoadValues(filterType, relativeDateBefore);

		    // Wire up buttons
		    btnOK.Click += new EventHandler(btnOK_Click);
		    btnCancel.Click += new EventHandler(btnCancel_Click);
	    }


	    /// <summary>
	    /// Sets the slider first, then the option set. If the relative date has no slider match,
	    /// the slider keeps its position, and if no item carries the filter type, the option set
	    /// keeps its selection. A TrackBar raises ValueChanged only when the value actually
	    /// changes, so loading the position it already holds does not rerun the bolding.
	    /// </summary>
	    private void LoadValues(OnMyPlateOrDueExpressionFilter.FilterTypes filterType, DateExpressionFilter.RelativeDates relativeDateBefore)
	    {
		    // Get the value of the RelativeDateBefore and select the appropriate value in the slider.
		    object nidx = Util.EnumFind(typeof(OMPDSliderValues), relativeDateBefore);
		    if (nidx != null)
		    {
		        trackOnMyPlateOrDue.Value = (int) nidx;
		    }

		    // Get the value of the FilterType and select the appropriate value in the option.
		    if (optOnMyPlateOrDue.ValueList.FindByDataValue(filterType) != null)
		    optOnMyPlateOrDue.Value = filterType;
        }

	    /// <summary>
	    /// The numbers are slider positions and ompdLabels indices: a vertical TrackBar puts its
	    /// maximum at the top, so None (8) sits by the topmost label and Ever (0) by the bottom
	    /// one. Names, not numbers, link these values to RelativeDates.
	    /// </summary>
	    enum OMPDSliderValues
	    {
	        Ever,
	        OneMonth,       // matches DateExpressionFilter.RelativeDates.OneMonth
	        TwoWeeks,       // matches DateExpressionFilter.RelativeDates.TwoWeeks
	        OneWeek,        // matches DateExpressionFilter.RelativeDates.OneWeek
	        ThreeDays,      // matches DateExpressionFilter.RelativeDates.ThreeDays
	        TwoDays,        // matches DateExpressionFilter.RelativeDates.TwoDays
	        OneDay,     // matches DateExpressionFilter.RelativeDates.OneDay
	        Today,      // matches DateExpressionFilter.RelativeDates.Today
	        None        // matches DateExpressionFilter.RelativeDates.None
	    }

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
		    Infragistics.Win.ValueListItem valueListItem1 = new Infragistics.Win.ValueListItem();
		    Infragistics.Win.ValueListItem valueListItem2 = new Infragistics.Win.ValueListItem();
		    Infragistics.Win.ValueListItem valueListItem3 = new Infragistics.Win.ValueListItem();
		    Infragistics.Win.ValueListItem valueListItem4 = new Infragistics.Win.ValueListItem();
		    Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            this.lblOMPDNotSet = new Infragistics.Win.Misc.UltraLabel();
		    this.optOnMyPlateOrDue = new Infragistics.Win.UltraWinEditors.UltraOptionSet();
            this.lblOMPD2Days = new Infragistics.Win.Misc.UltraLabel();
            this.lblOMPDEver = new Infragistics.Win.Misc.UltraLabel();
            this.lblOMPDTomorrow = new Infragistics.Win.Misc.UltraLabel();
            this.lblOMPD1Week = new Infragistics.Win.Misc.UltraLabel();
            this.lblOMPD2Weeks = new Infragistics.Win.Misc.UltraLabel();
            this.lblOMPD1Month = new Infragistics.Win.Misc.UltraLabel();
		    this.trackOnMyPlateOrDue = new System.Windows.Forms.TrackBar();
            this.lblOMPD3Days = new Infragistics.Win.Misc.UltraLabel();
            this.lblOMPDNow = new Infragistics.Win.Misc.UltraLabel();
		    this.btnOK = new Infragistics.Win.Misc.UltraButton();
		    this.btnCancel = new Infragistics.Win.Misc.UltraButton();
            this.ultraGroupBox1 = new Infragistics.Win.Misc.UltraGroupBox();
            this.panel1 = new System.Windows.Forms.Panel();
		    ((System.ComponentModel.ISupportInitialize)(this.optOnMyPlateOrDue)).BeginInit();
		    ((System.ComponentModel.ISupportInitialize)(this.trackOnMyPlateOrDue)).BeginInit();
		    ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).BeginInit();
            this.ultraGroupBox1.SuspendLayout();
		    this.panel1.SuspendLayout();
		    this.SuspendLayout();
		    // 
		    // lblOMPDNotSet
		    // 
		    this.lblOMPDNotSet.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.lblOMPDNotSet.BackColor = System.Drawing.Color.Transparent;
		    this.lblOMPDNotSet.Location = new System.Drawing.Point(56, 96);
		    this.lblOMPDNotSet.Name = "lblOMPDNotSet";
		    this.lblOMPDNotSet.Size = new System.Drawing.Size(224, 16);
		    this.lblOMPDNotSet.TabIndex = 31;
		    this.lblOMPDNotSet.Text = "Not Set";
		    // 
		    // optOnMyPlateOrDue
		    // 
            this.optOnMyPlateOrDue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.optOnMyPlateOrDue.ItemAppearance = appearance1;
            this.optOnMyPlateOrDue.BackColor = Color.Transparent;
		    this.optOnMyPlateOrDue.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
		    this.optOnMyPlateOrDue.ImageTransparentColor = System.Drawing.Color.Magenta;
		    valueListItem1.DataValue = "No Filter";
		    valueListItem1.DisplayText = "No Filter";
		    valueListItem2.DataValue = "On My Plate";
		    valueListItem2.DisplayText = "On My Plate";
		    valueListItem3.DataValue = "Due";
		    valueListItem3.DisplayText = "Due";
		    valueListItem4.DataValue = "On My Plate or Due";
		    valueListItem4.DisplayText = "On My Plate  or  Due";
		    this.optOnMyPlateOrDue.Items.AddRange(new Infragistics.Win.ValueListItem[] {
																						   valueListItem1,
																						   valueListItem2,
																						   valueListItem3,
																						   valueListItem4});
		    this.optOnMyPlateOrDue.ItemSpacingVertical = 5;
		    this.optOnMyPlateOrDue.Location = new System.Drawing.Point(16, 8);
		    this.optOnMyPlateOrDue.Name = "optOnMyPlateOrDue";
		    this.optOnMyPlateOrDue.Size = new System.Drawing.Size(264, 80);
		    this.optOnMyPlateOrDue.TabIndex = 21;
		    this.optOnMyPlateOrDue.TextIndentation = 3;
		    // 
		    // lblOMPD2Days
		    // 
		    this.lblOMPD2Days.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.lblOMPD2Days.BackColor = System.Drawing.Color.Transparent;
		    this.lblOMPD2Days.Location = new System.Drawing.Point(56, 156);
		    this.lblOMPD2Days.Name = "lblOMPD2Days";
		    this.lblOMPD2Days.Size = new System.Drawing.Size(224, 16);
		    this.lblOMPD2Days.TabIndex = 24;
		    this.lblOMPD2Days.Text = "Within 2 days";
		    // 
		    // lblOMPDEver
		    // 
		    this.lblOMPDEver.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.lblOMPDEver.BackColor = System.Drawing.Color.Transparent;
		    this.lblOMPDEver.Location = new System.Drawing.Point(56, 256);
		    this.lblOMPDEver.Name = "lblOMPDEver";
		    this.lblOMPDEver.Size = new System.Drawing.Size(224, 16);
		    this.lblOMPDEver.TabIndex = 29;
		    this.lblOMPDEver.Text = "Ever";
		    // 
		    // lblOMPDTomorrow
		    // 
		    this.lblOMPDTomorrow.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.lblOMPDTomorrow.BackColor = System.Drawing.Color.Transparent;
		    this.lblOMPDTomorrow.Location = new System.Drawing.Point(56, 136);
		    this.lblOMPDTomorrow.Name = "lblOMPDTomorrow";
		    this.lblOMPDTomorrow.Size = new System.Drawing.Size(224, 16);
		    this.lblOMPDTomorrow.TabIndex = 23;
		    this.lblOMPDTomorrow.Text = "By Tomorrow";
		    // 
		    // lblOMPD1Week
		    // 
		    this.lblOMPD1Week.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.lblOMPD1Week.BackColor = System.Drawing.Color.Transparent;
		    this.lblOMPD1Week.Location = new System.Drawing.Point(56, 196);
		    this.lblOMPD1Week.Name = "lblOMPD1Week";
		    this.lblOMPD1Week.Size = new System.Drawing.Size(224, 16);
		    this.lblOMPD1Week.TabIndex = 26;
		    this.lblOMPD1Week.Text = "Within 1 week";
		    // 
		    // lblOMPD2Weeks
		    // 
		    this.lblOMPD2Weeks.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.lblOMPD2Weeks.BackColor = System.Drawing.Color.Transparent;
		    this.lblOMPD2Weeks.Location = new System.Drawing.Point(56, 216);
		    this.lblOMPD2Weeks.Name = "lblOMPD2Weeks";
		    this.lblOMPD2Weeks.Size = new System.Drawing.Size(224, 16);
		    this.lblOMPD2Weeks.TabIndex = 27;
		    this.lblOMPD2Weeks.Text = "Within 2 weeks";
		    // 
		    // lblOMPD1Month
		    // 
		    this.lblOMPD1Month.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.lblOMPD1Month.BackColor = System.Drawing.Color.Transparent;
		    this.lblOMPD1Month.Location = new System.Drawing.Point(56, 236);
		    this.lblOMPD1Month.Name = "lblOMPD1Month";
		    this.lblOMPD1Month.Size = new System.Drawing.Size(224, 16);
		    this.lblOMPD1Month.TabIndex = 28;
		    this.lblOMPD1Month.Text = "Within 1 month";
		    // 
		    // trackOnMyPlateOrDue
		    // 
		    this.trackOnMyPlateOrDue.AutoSize = false;
		    this.trackOnMyPlateOrDue.BackColor = System.Drawing.Color.White;
            this.trackOnMyPlateOrDue.LargeChange = 1;
		    this.trackOnMyPlateOrDue.Location = new System.Drawing.Point(11, 88);
		    this.trackOnMyPlateOrDue.Maximum = 8;
		    this.trackOnMyPlateOrDue.Name = "trackOnMyPlateOrDue";
		    this.trackOnMyPlateOrDue.Orientation = System.Windows.Forms.Orientation.Vertical;
		    this.trackOnMyPlateOrDue.Size = new System.Drawing.Size(32, 188);
		    this.trackOnMyPlateOrDue.TabIndex = 22;
		    this.trackOnMyPlateOrDue.TickStyle = System.Windows.Forms.TickStyle.None;
		    this.trackOnMyPlateOrDue.Value = 8;
		    // 
		    // lblOMPD3Days
		    // 
		    this.lblOMPD3Days.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.lblOMPD3Days.BackColor = System.Drawing.Color.Transparent;
		    this.lblOMPD3Days.Location = new System.Drawing.Point(56, 176);
		    this.lblOMPD3Days.Name = "lblOMPD3Days";
		    this.lblOMPD3Days.Size = new System.Drawing.Size(224, 16);
		    this.lblOMPD3Days.TabIndex = 25;
		    this.lblOMPD3Days.Text = "Within 3 days";
		    // 
		    // lblOMPDNow
		    // 
		    this.lblOMPDNow.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.lblOMPDNow.BackColor = System.Drawing.Color.Transparent;
		    this.lblOMPDNow.Location = new System.Drawing.Point(56, 116);
		    this.lblOMPDNow.Name = "lblOMPDNow";
		    this.lblOMPDNow.Size = new System.Drawing.Size(224, 16);
		    this.lblOMPDNow.TabIndex = 30;
		    this.lblOMPDNow.Text = "By Today";
		    // 
		    // btnOK
		    // 
		    this.btnOK.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
		    this.btnOK.Location = new System.Drawing.Point(168, 296);
		    this.btnOK.Name = "btnOK";
		    this.btnOK.Size = new System.Drawing.Size(56, 23);
		    this.btnOK.TabIndex = 32;
		    this.btnOK.Text = "OK";
		    // 
		    // btnCancel
		    // 
		    this.btnCancel.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
		    this.btnCancel.Location = new System.Drawing.Point(232, 296);
		    this.btnCancel.Name = "btnCancel";
		    this.btnCancel.Size = new System.Drawing.Size(56, 23);
		    this.btnCancel.TabIndex = 33;
		    this.btnCancel.Text = "Cancel";
		    // 
		    // ultraGroupBox1
		    // 
		    this.ultraGroupBox1.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right);
            this.ultraGroupBox1.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.Etched;
            appearance5.BackColor = System.Drawing.Color.White;
            appearance5.BorderColor = System.Drawing.Color.CadetBlue;
            this.ultraGroupBox1.ContentAreaAppearance = appearance5;
            this.ultraGroupBox1.Controls.Add(this.trackOnMyPlateOrDue);
            this.ultraGroupBox1.Controls.Add(this.optOnMyPlateOrDue);
            this.ultraGroupBox1.Controls.Add(this.lblOMPD2Days);
            this.ultraGroupBox1.Controls.Add(this.lblOMPDNow);
            this.ultraGroupBox1.Controls.Add(this.lblOMPDEver);
            this.ultraGroupBox1.Controls.Add(this.lblOMPDTomorrow);
            this.ultraGroupBox1.Controls.Add(this.lblOMPD1Week);
            this.ultraGroupBox1.Controls.Add(this.lblOMPDNotSet);
            this.ultraGroupBox1.Controls.Add(this.lblOMPD2Weeks);
            this.ultraGroupBox1.Controls.Add(this.lblOMPD1Month);
            this.ultraGroupBox1.Controls.Add(this.lblOMPD3Days);
		    this.ultraGroupBox1.Location = new System.Drawing.Point(8, 8);
		    this.ultraGroupBox1.Name = "ultraGroupBox1";
		    this.ultraGroupBox1.Size = new System.Drawing.Size(288, 280);
		    this.ultraGroupBox1.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
		    this.ultraGroupBox1.TabIndex = 34;
		    // 
		    // panel1
		    // 
		    this.panel1.BackColor = System.Drawing.SystemColors.ControlLight;
		    this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		    this.panel1.Controls.Add(this.ultraGroupBox1);
		    this.panel1.Controls.Add(this.btnOK);
		    this.panel1.Controls.Add(this.btnCancel);
		    this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
		    this.panel1.Location = new System.Drawing.Point(0, 0);
		    this.panel1.Name = "panel1";
		    this.panel1.Size = new System.Drawing.Size(304, 328);
		    this.panel1.TabIndex = 35;
		    // 
            // OnMyPlateOrDuePicker
            // 
            this.Controls.Add(this.panel1);
            this.Name = "OnMyPlateOrDuePicker";
            this.Size = new System.Drawing.Size(304, 328);
		    ((System.ComponentModel.ISupportInitialize)(this.optOnMyPlateOrDue)).EndInit();
		    ((System.ComponentModel.ISupportInitialize)(this.trackOnMyPlateOrDue)).EndInit();
		    ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).EndInit();
            this.ultraGroupBox1.ResumeLayout(false);
		    this.panel1.ResumeLayout(false);
		    this.ResumeLayout(false);
            
        }
        #endregion

        internal void ResetAndFinish()
        {
            // Restoring goes through LoadValues, so the usual ValueChanged handling refreshes the
            // captions before listeners are told.
            LoadValues(this.originalFilterType, this.originalRelativeDateBefore);
            if (this.Finished != null) this.Finished(this, new EventArgs());
        }

        internal void SaveAndFinish()
        {
            // Makes the current choice the new baseline, so a later Cancel returns here rather
            // than to the Init values.
            this.originalFilterType = this.FilterType;
            this.originalRelativeDateBefore = this.RelativeDateBefore;
            if (this.Finished != null) this.Finished(this, new EventArgs());
        }

	    private void optOnMyPlateOrDue_ValueChanged(object sender, EventArgs e)
	    {
		    if (this.userEventHandled) return;
		    this.userEventHandled = true;

		    // Update track bar "now" label text
		    switch ((OnMyPlateOrDueExpressionFilter.FilterTypes) optOnMyPlateOrDue.Value)
		    {
			    // Only the top two labels change wording with the filter kind; the window labels
			    // keep their designer text.
			    case OnMyPlateOrDueExpressionFilter.FilterTypes.None:
				    lblOMPDNotSet.Text = "Not Set";
				    lblOMPDNow.Text = "Now";
				    break;
			    case OnMyPlateOrDueExpressionFilter.FilterTypes.OnMyPlate:
				    lblOMPDNotSet.Text = "Never On My Plate";
				    lblOMPDNow.Text = "On My Plate By Today";
				    break;
			    case OnMyPlateOrDueExpressionFilter.FilterTypes.Due:
				    lblOMPDNotSet.Text = "Not Due";
				    lblOMPDNow.Text = "Due By Today";
				    break;
			    case OnMyPlateOrDueExpressionFilter.FilterTypes.OnMyPlateOrDue:
				    lblOMPDNotSet.Text = "Never On My Plate or Not Due";
				    lblOMPDNow.Text = "On My Plate By Today or Due By Today";
				    break;
		    }


		    // Bold selected
		    foreach (Infragistics.Win.ValueListItem item in optOnMyPlateOrDue.Items)
		    {
			    item.Appearance.FontData.Bold = (optOnMyPlateOrDue.Value == item.DataValue) ? Infragistics.Win.DefaultableBoolean.True : Infragistics.Win.DefaultableBoolean.False;
		    }

		    // Gray out track bar and related labels if filter value is [none]
		    bool enable = ((OnMyPlateOrDueExpressionFilter.FilterTypes) optOnMyPlateOrDue.Value) != OnMyPlateOrDueExpressionFilter.FilterTypes.None;

		    // With no filter the slider position has no meaning, so the slider and all nine labels
		    // are disabled while the position itself is kept.
		    trackOnMyPlateOrDue.Enabled = enable ;
		    foreach (Infragistics.Win.Misc.UltraLabel lbl in ompdLabels)
		    {
			    lbl.Enabled = enable ;
		    }

		    this.userEventHandled = false;
	    }

	    private void trackOnMyPlateOrDue_ValueChanged(object sender, EventArgs e)
	    {
		    if (this.userEventHandled) return;
		    this.userEventHandled = true;

		    // Bold selected
		    int trackSel = trackOnMyPlateOrDue.Value;
		    // The None position bolds only the Not Set label. Otherwise every label from the
		    // current position up to By Today is bolded: at position 5 (TwoDays), labels 5, 6 and
		    // 7 (Within 2 days, By Tomorrow, By Today) turn bold, and at 0 (Ever) all eight window
		    // labels do.
		    int noneSel = (int) OMPDSliderValues.None;
            SetLabelSelected(lblOMPDNotSet, (trackSel == noneSel));
            // Stops before the last index, because that is the None label handled just above.
            for (int i = 0; i < ompdLabels.Length - 1; i++)
            {
                SetLabelSelected(ompdLabels[i], (trackSel != noneSel && trackSel <= i));
	    }

		    this.userEventHandled = false;
		    }

	    private void SetLabelSelected(Infragistics.Win.Misc.UltraLabel label, bool selected)
	    {
		    label.Appearance.FontData.Bold = selected ? Infragistics.Win.DefaultableBoolean.True : Infragistics.Win.DefaultableBoolean.False;
		    }

	    private void btnOK_Click(object sender, EventArgs e)
	    {
            this.SaveAndFinish();
	    }

	    private void btnCancel_Click(object sender, EventArgs e)
	    {
            this.ResetAndFinish();
	    }

	    private void label_Click(object sender, EventArgs e)
	    {
		    // The clicked label's index in ompdLabels is its slider position; setting it fires the
		    // slider handler, which updates the bolding.
		    int i = Util.ArrayFind(this.ompdLabels, sender);
		    trackOnMyPlateOrDue.Value = i;
	    }

    }
}
