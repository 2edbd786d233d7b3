/*
 * A user control shows the chosen on-my-plate-or-due filter as text on a dropdown button, with the
 * picker control hosted in a popup. Init loads the picker and button text, then wires up the
 * picker and popup events. When the picker finishes, the popup is closed from code and Finished is
 * raised. When the popup is closed any other way, the picker is made to save and finish.
 */
using Infragistics.Win;
using Infragistics.Win.Misc;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Solnotec
{
	public class OnMyPlateOrDuePickerDropdown : System.Windows.Forms.UserControl, IFilterPicker
	{
		private Infragistics.Win.Misc.UltraDropDownButton btnPicker;
		private Infragistics.Win.Misc.UltraPopupControlContainer ppcPicker;
		private OnMyPlateOrDuePicker picker;
		private Infragistics.Win.Misc.UltraLabel ultraLabel1;
		private IContainer components;

		public event EventHandler Finished;

		internal OnMyPlateOrDueExpressionFilter.FilterTypes FilterType
		{
			get { return this.picker.FilterType; }
		}

		internal DateExpressionFilter.RelativeDates RelativeDateBefore
		{
			get { return this.picker.RelativeDateBefore; }
		}

		public OnMyPlateOrDuePickerDropdown()
		{
			this.InitializeComponent();
		}

		internal void Init(OnMyPlateOrDueExpressionFilter.FilterTypes filterType, DateExpressionFilter.RelativeDates relativeDateBefore)
		{
			UpdatePicker(filterType, relativeDateBefore);

			this.picker.Finished += new EventHandler(this.picker_Finished);
			this.ppcPicker.Closed += new EventHandler(this.ppcPicker_Closed);
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing)
				if (components != null)
					components.Dispose();

			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            this.btnPicker = new Infragistics.Win.Misc.UltraDropDownButton();
            this.ppcPicker = new Infragistics.Win.Misc.UltraPopupControlContainer(this.components);
            this.picker = new Solnotec.OnMyPlateOrDuePicker();
            this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            this.SuspendLayout();
            // 
            // btnPicker
            // 
            this.btnPicker.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            appearance1.BackColor = System.Drawing.Color.White;
            appearance1.BackColor2 = System.Drawing.Color.White;
            appearance1.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.btnPicker.Appearance = appearance1;
            this.btnPicker.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Office2003White;
            this.btnPicker.Location = new System.Drawing.Point(20, 0);
            this.btnPicker.Name = "btnPicker";
            this.btnPicker.PopupItemKey = "picker";
            this.btnPicker.PopupItemProvider = this.ppcPicker;
            this.btnPicker.ShowFocusRect = false;
            this.btnPicker.ShowOutline = false;
            this.btnPicker.Size = new System.Drawing.Size(308, 24);
            this.btnPicker.Style = Infragistics.Win.Misc.SplitButtonDisplayStyle.DropDownButtonOnly;
            this.btnPicker.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.btnPicker.TabIndex = 1;
            this.btnPicker.Text = "<currentDescription>";
            this.btnPicker.WrapText = false;
            // 
            // ppcPicker
            // 
            this.ppcPicker.PopupControl = this.picker;
            // 
            // picker
            // 
            this.picker.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.picker.Location = new System.Drawing.Point(24, 24);
            this.picker.Name = "picker";
            this.picker.Size = new System.Drawing.Size(298, 336);
            this.picker.TabIndex = 2;
            this.picker.Visible = false;
            // 
            // ultraLabel1
            // 
            appearance2.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.ultraLabel1.Appearance = appearance2;
            this.ultraLabel1.Location = new System.Drawing.Point(0, 4);
            this.ultraLabel1.Name = "ultraLabel1";
            this.ultraLabel1.Size = new System.Drawing.Size(16, 16);
            this.ultraLabel1.TabIndex = 3;
            this.ultraLabel1.Text = "is:";
            // 
            // OnMyPlateOrDuePickerDropdown
            // 
            this.Controls.Add(this.ultraLabel1);
            this.Controls.Add(this.picker);
            this.Controls.Add(this.btnPicker);
            this.Name = "OnMyPlateOrDuePickerDropdown";
            this.Size = new System.Drawing.Size(328, 24);
            this.ResumeLayout(false);
        }

		#endregion

		/// <summary>
		/// True only while picker_Finished closes the popup itself, so ppcPicker_Closed does not
		/// run SaveAndFinish for a close the picker already caused.
		/// </summary>
		private bool ignoreClose = false;

		private void UpdatePicker(OnMyPlateOrDueExpressionFilter.FilterTypes filterType, DateExpressionFilter.RelativeDates relativeDateBefore)
		{
			this.picker.Init(filterType, relativeDateBefore);
			SetDescription();
		}

		private void picker_Finished(object sender, EventArgs e)
		{
			this.ignoreClose = true;
			this.btnPicker.CloseUp();
			this.ignoreClose = false;

			// The button text is refreshed after the popup closes, so it shows the picker's final
			// choice.
			SetDescription();

			if (this.Finished != null)
				this.Finished(this, new EventArgs());
		}

		private void ppcPicker_Closed(object sender, EventArgs e)
		{
			if (this.ignoreClose)
				return;

			this.picker.SaveAndFinish();
		}

		private void SetDescription()
		{
			this.btnPicker.Text = this.picker.Description;
		}

		#region IFilterPicker Members

		/// <summary>
		/// The button shows the picker's text without a prefix, because the label beside it already
		/// reads "is:".
		/// </summary>
		public string Description
		{
			get { return "is " + this.picker.Description; }
		}

		#endregion
	}
}
