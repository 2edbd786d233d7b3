/*
 * Puts a NumberListMultiPicker inside a popup opened by a drop-down button whose text shows the
 * current selection. Init loads the picker and wires its Finished event and the popup's Closed
 * event, so both work only after Init. When the picker finishes through OK or Cancel, the popup is
 * closed, the button text refreshed and this control's own Finished raised. Closing the popup any
 * other way saves the tree's checks as OK would.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Solnotec
{
	/// <summary>
	/// Summary description for MultiPickerDropdown.
	/// </summary>
	public class NumberListMultiPickerDropdown : System.Windows.Forms.UserControl, IFilterPicker
	{
		private Infragistics.Win.Misc.UltraDropDownButton btnPicker;
		private Infragistics.Win.Misc.UltraPopupControlContainer ppcPicker;
		private Infragistics.Win.Misc.UltraLabel ultraLabel1;
		private NumberListMultiPicker picker;

		private System.ComponentModel.IContainer components;

		private bool ignoreClose = false;   // false normally.  When true, it means that the popup
		// is closing because of the OK button, not because the
		// mouse wandered off.  It's a little hokey, but it works.

    #region Public Logic

		public string Description
		{
			// Adds "is " to the picker's text, for example "is Open, Closed".
			get { return "is " + picker.Description; }
		}

		#region IFilterPicker Members

		public event System.EventHandler Finished;

		internal NumberListMultiPicker.NumberListResults Value
		{
			get { return picker.Value; }
		}


		#endregion

		#endregion

		#region GUI Logic
		public NumberListMultiPickerDropdown()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		public void Init(int[] values, string[] descriptions, Image[] images, bool[] choices)
		{
			UpdatePicker(values, descriptions, images, choices);
			picker.Finished += new EventHandler(picker_Finished);
			ppcPicker.Closed += new EventHandler(ppcPicker_Closed);
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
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
			this.btnPicker = new Infragistics.Win.Misc.UltraDropDownButton();
			this.ppcPicker = new Infragistics.Win.Misc.UltraPopupControlContainer(this.components);
			this.picker = new Solnotec.NumberListMultiPicker();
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
			this.btnPicker.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Applications2003Button;
			this.btnPicker.Location = new System.Drawing.Point(20, 0);
			this.btnPicker.Name = "btnPicker";
			this.btnPicker.PopupItemKey = "picker";
			this.btnPicker.PopupItemProvider = this.ppcPicker;
			this.btnPicker.ShowFocusRect = false;
			this.btnPicker.ShowOutline = false;
			this.btnPicker.Size = new System.Drawing.Size(284, 24);
			this.btnPicker.Style = Infragistics.Win.Misc.SplitButtonDisplayStyle.DropDownButtonOnly;
			this.btnPicker.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.btnPicker.TabIndex = 0;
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
			this.picker.Size = new System.Drawing.Size(276, 160);
			this.picker.TabIndex = 3;
			this.picker.Visible = false;
			// 
			// ultraLabel1
			// 
			appearance2.TextVAlign = Infragistics.Win.VAlign.Middle;
			this.ultraLabel1.Appearance = appearance2;
			this.ultraLabel1.Location = new System.Drawing.Point(0, 4);
			this.ultraLabel1.Name = "ultraLabel1";
			this.ultraLabel1.Size = new System.Drawing.Size(16, 16);
			this.ultraLabel1.TabIndex = 2;
			this.ultraLabel1.Text = "is:";
			// 
			// NumberListMultiPickerDropdown
			// 
			this.Controls.Add(this.picker);
			this.Controls.Add(this.ultraLabel1);
			this.Controls.Add(this.btnPicker);
			this.Name = "NumberListMultiPickerDropdown";
			this.Size = new System.Drawing.Size(304, 24);
			this.ResumeLayout(false);

		}
		#endregion

		private void UpdatePicker(int[] values, string[] descriptions, Image[] images, bool[] choices)
		{
			picker.Init(values, descriptions, images, choices);
			SetDescription();
		}

		private void picker_Finished(object sender, System.EventArgs e)
		{
			// CloseUp raises the popup's Closed event; the flag stops that handler from saving
			// again and raising Finished a second time.
			ignoreClose = true;
			btnPicker.CloseUp();                // close the popup
			ignoreClose = false;
			SetDescription();
			if (Finished != null)
				Finished(this, new System.EventArgs());
		}

		private void ppcPicker_Closed(object sender, System.EventArgs e)
		{
			if (ignoreClose) return;
			// Closing by clicking away counts as OK; SaveAndFinish then raises Finished, which
			// lands in picker_Finished.
			picker.SaveAndFinish();
		}

		private void SetDescription()
		{
			btnPicker.Text = picker.Description;
		}
		#endregion
	}
}
