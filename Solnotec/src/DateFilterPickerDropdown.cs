/*
 * Wraps a DateFilterPicker in a drop-down button with an "is:" label, so the picker opens as a
 * popup and the button shows its current description. Init loads the before/after values into the
 * picker and hooks both the picker's Finished event and the popup's Closed event. When the picker
 * finishes, the popup is closed, the button text is refreshed and Finished is raised to this
 * control's listeners. The date properties read straight through to the picker.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Infragistics.Win.Misc;

namespace Solnotec
{
	public class DateFilterPickerDropdown : System.Windows.Forms.UserControl, IFilterPicker
	{
		private Infragistics.Win.Misc.UltraLabel ultraLabel1;
		private Infragistics.Win.Misc.UltraDropDownButton btnPicker;
		private Infragistics.Win.Misc.UltraPopupControlContainer ppcPicker;
		private DateFilterPicker picker;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public event EventHandler Finished;

		internal DateExpressionFilter.RelativeDates RelativeDateBefore
		{
			get
			{
				return this.picker.RelativeDateBefore;
			}
		}

		internal object NullableDateBefore
		{
			get
			{
				return this.picker.NullableDateBefore;
			}
		}

		internal DateExpressionFilter.RelativeDates RelativeDateAfter
		{
			get
			{
				return this.picker.RelativeDateAfter;
			}
		}

		internal object NullableDateAfter
		{
			get
			{
				return this.picker.NullableDateAfter;
			}
		}
 	
		/// <summary>
		/// True only while picker_Finished calls CloseUp, so ppcPicker_Closed skips SaveAndFinish
		/// for a close the picker itself started.
		/// </summary>
		private bool ignoreClose = false;

		public DateFilterPickerDropdown()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// The handlers are attached here, not in the constructor, so events are wired only after
		/// Init; calling Init again attaches each handler again.
		/// </summary>
		internal void Init(object nullableDateBefore, DateExpressionFilter.RelativeDates relativeDateBefore, object nullableDateAfter, DateExpressionFilter.RelativeDates relativeDateAfter)
		{
			this.UpdatePicker(nullableDateBefore, relativeDateBefore, nullableDateAfter, relativeDateAfter);
			this.picker.Finished += new EventHandler(this.picker_Finished);
			this.ppcPicker.Closed += new EventHandler(this.ppcPicker_Closed);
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
			this.components = new System.ComponentModel.Container();
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
			this.btnPicker = new Infragistics.Win.Misc.UltraDropDownButton();
			this.ppcPicker = new Infragistics.Win.Misc.UltraPopupControlContainer(this.components);
			this.picker = new Solnotec.DateFilterPicker();
			this.SuspendLayout();
			// 
			// ultraLabel1
			// 
			appearance1.TextVAlign = Infragistics.Win.VAlign.Middle;
			this.ultraLabel1.Appearance = appearance1;
			this.ultraLabel1.Location = new System.Drawing.Point(0, 4);
			this.ultraLabel1.Name = "ultraLabel1";
			this.ultraLabel1.Size = new System.Drawing.Size(16, 16);
			this.ultraLabel1.TabIndex = 5;
			this.ultraLabel1.Text = "is:";
			// 
			// btnPicker
			// 
			this.btnPicker.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			appearance2.BackColor = System.Drawing.Color.White;
			appearance2.BackColor2 = System.Drawing.Color.White;
			appearance2.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
			this.btnPicker.Appearance = appearance2;
			this.btnPicker.ButtonStyle = Infragistics.Win.UIElementButtonStyle.FlatBorderless;
			this.btnPicker.Location = new System.Drawing.Point(20, 0);
			this.btnPicker.Name = "btnPicker";
			this.btnPicker.PopupItemKey = "picker";
			this.btnPicker.PopupItemProvider = this.ppcPicker;
			this.btnPicker.ShowFocusRect = false;
			this.btnPicker.ShowOutline = false;
			this.btnPicker.Size = new System.Drawing.Size(524, 24);
			this.btnPicker.Style = Infragistics.Win.Misc.SplitButtonDisplayStyle.DropDownOnly;
			this.btnPicker.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.btnPicker.TabIndex = 4;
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
			this.picker.Size = new System.Drawing.Size(520, 200);
			this.picker.TabIndex = 6;
			this.picker.Visible = false;
			// 
			// DateFilterPickerDropdown
			// 
			this.Controls.Add(this.picker);
			this.Controls.Add(this.ultraLabel1);
			this.Controls.Add(this.btnPicker);
			this.Name = "DateFilterPickerDropdown";
			this.Size = new System.Drawing.Size(544, 264);
			this.ResumeLayout(false);

		}
		#endregion

		private void UpdatePicker(object nullableDateBefore, DateExpressionFilter.RelativeDates relativeDateBefore, object nullableDateAfter, DateExpressionFilter.RelativeDates relativeDateAfter)
		{
			this.picker.Init(nullableDateBefore, relativeDateBefore, nullableDateAfter, relativeDateAfter);
			this.SetDescription();
		}

		private void picker_Finished(object sender, EventArgs e)
		{
			this.ignoreClose = true;
			this.btnPicker.CloseUp();
			this.ignoreClose = false;
			// Runs after the popup has closed, so the button text shows the picker's state as it
			// was when it finished.
			this.SetDescription();
			if (this.Finished != null)
			{
				this.Finished(this, new EventArgs());
			}
		}

		private void ppcPicker_Closed(object sender, EventArgs e)
		{
			if (this.ignoreClose)
			{
				return;
			}

			// Reached when the popup closes without picker_Finished, so the picker's state is
			// still saved.
			picker.SaveAndFinish();
		}

		private void SetDescription()
		{
			this.btnPicker.Text = this.picker.Description;
		}

		public string Description
		{
			get
			{
				// Unlike the button text, this adds a prefix: a picker Description of "X" gives
				// "is X".
				return "is " + this.picker.Description;
			}
		}
	}
}
