/*
 * Wraps a ContactsMultiPicker in a popup that opens from a dropdown button, whose text shows the
 * picker's Description. Init fills the picker from contact ids, sets the button text and
 * subscribes to the picker's Finished and the popup's Closed events. Closing the popup any other
 * way saves the current selection. When the picker finishes by itself, the popup is closed, the
 * text is refreshed and this control's Finished is raised.
 */
namespace Solnotec {
	using System;
	using System.Windows.Forms;
	using Infragistics.Win.Misc;


	/// <summary>
	/// Summary description for ContactsMultiPickerDropdown.
	/// </summary>
	public class ContactsMultiPickerDropdown : System.Windows.Forms.UserControl, IFilterPicker
	{
		UltraDropDownButton btnPicker;
		UltraPopupControlContainer ppcPicker;
		ContactsMultiPicker picker;
		private System.ComponentModel.IContainer components;


		// --- properties --- //
		public int NumberChecked { get { return picker.NumberChecked; } }
		public int NumberUnchecked { get { return picker.NumberUnchecked; } }
		public int[] CheckedContactIds { get { return picker.CheckedContactIds; } }
		public int[] UncheckedContactIds { get { return picker.UncheckedContactIds; } }


		// * * * * *
		// initialization
		// * * * * *
		public ContactsMultiPickerDropdown() {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		public void Init(int[] contactIds, ContactsMultiPicker.ContactsInitModes initMode) {
			this.UpdatePicker(contactIds, initMode);
			picker.Finished += new EventHandler(picker_Finished);
			ppcPicker.Closed += new EventHandler(ppcPicker_Closed);
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}


		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
			this.btnPicker = new Infragistics.Win.Misc.UltraDropDownButton();
			this.ppcPicker = new Infragistics.Win.Misc.UltraPopupControlContainer(this.components);
			this.picker = new Solnotec.ContactsMultiPicker();
			this.SuspendLayout();
			// 
			// btnPicker
			// 
			this.btnPicker.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			appearance12.BackColor = System.Drawing.Color.White;
			appearance12.BackColor2 = System.Drawing.Color.White;
			appearance12.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
			this.btnPicker.Appearance = appearance12;
			this.btnPicker.ButtonStyle = Infragistics.Win.UIElementButtonStyle.FlatBorderless;
			this.btnPicker.Location = new System.Drawing.Point(0, 0);
			this.btnPicker.Name = "btnPicker";
			this.btnPicker.PopupItemKey = "picker";
			this.btnPicker.PopupItemProvider = this.ppcPicker;
			this.btnPicker.ShowFocusRect = false;
			this.btnPicker.ShowOutline = false;
			this.btnPicker.Size = new System.Drawing.Size(320, 24);
			this.btnPicker.Style = Infragistics.Win.Misc.SplitButtonDisplayStyle.PopupOnly;
			this.btnPicker.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.btnPicker.TabIndex = 3;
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
			this.picker.AutoScroll = true;
			this.picker.BackColor = System.Drawing.Color.White;
			this.picker.CheckedContacts = null;
			this.picker.Location = new System.Drawing.Point(24, 24);
			this.picker.Name = "picker";
			this.picker.Size = new System.Drawing.Size(292, 240);
			this.picker.TabIndex = 0;
			this.picker.UncheckedContacts = new Solnotec.Controller.InheritedContact[0];
			this.picker.Visible = false;
			// 
			// ContactsMultiPickerDropdown
			// 
			this.Controls.Add(this.picker);
			this.Controls.Add(this.btnPicker);
			this.Name = "ContactsMultiPickerDropdown";
			this.Size = new System.Drawing.Size(320, 24);
			this.ResumeLayout(false);

		}
		#endregion


		// * * * * *
		// utility subroutines
		// * * * * *
		private void UpdatePicker(int[] contactIds, ContactsMultiPicker.ContactsInitModes initMode) {
			picker.Init(contactIds, initMode);
			SetDescription();
		}


		// * * * * *
		// event handlers
		// * * * * *
		public event EventHandler Finished;
		/// <summary>
		/// True only while picker_Finished is closing the popup itself.
		/// </summary>
		private bool ignoreClose = false;

		private void picker_Finished(object sender, EventArgs e) {
			// The flag makes ppcPicker_Closed ignore a close caused here. Otherwise it would call
			// SaveAndFinish, which raises Finished and re-enters this handler, and after Cancel it
			// would save the reverted state again.
			this.ignoreClose = true;
			btnPicker.CloseUp();
			this.ignoreClose = false;
			SetDescription();
			if (Finished != null) {
				Finished(this, new EventArgs());
			}
		}

		private void ppcPicker_Closed(object sender, System.EventArgs e) {
			if (this.ignoreClose) {
				return;
			}
			// A popup closed without OK or Cancel keeps the current checks as the saved selection,
			// and the Finished event from SaveAndFinish then updates the button text through
			// picker_Finished.
			picker.SaveAndFinish();
		}

		private void SetDescription() {
			this.btnPicker.Text = picker.Description;
		}


		public string Description {
			get {
				return picker.Description;
			}
		} // end Description //
	}
} // end of namespace
