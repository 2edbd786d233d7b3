/*
 * Shown for a file that is too long. Init puts the file name and
 * Controller.InheritedNotesDataTable.MAX_NOTE_LENGTH into the message. The dialog closes with
 * DialogResult Yes (Truncate, also Enter), No (Skip) or Cancel (Stop, also Escape), and ApplyToAll
 * reports the checkbox so the caller can reuse the answer.
 */
using System;
using System.Windows.Forms;

namespace Solnotec
{
	/// <summary>
	/// Asks what to do with a file too long for a note: Yes truncates, No skips it, Cancel stops
	/// the import. ApplyToAll keeps the answer for the following files.
	/// </summary>
	public class ImportNotesTruncationConfirmation : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblMessage;
		private System.Windows.Forms.CheckBox chkApplyToAll;
		private System.Windows.Forms.Button btnYes;
		private System.Windows.Forms.Button btnNo;
		private System.Windows.Forms.Button btnCancel;
		private System.ComponentModel.Container components = null;

		public ImportNotesTruncationConfirmation()
		{
			InitializeComponent();
		}

		internal bool ApplyToAll
		{
			get { return chkApplyToAll.Checked; }
		}

		internal void Init(string fileName)
		{
			// The label has UseMnemonic off, so an ampersand in the file name is shown as itself
			// instead of being taken as an access key.
			lblMessage.Text = string.Format("\"{0}\" is longer than a note can be ({1} KB). Import it truncated?",
				fileName, Controller.InheritedNotesDataTable.MAX_NOTE_LENGTH);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.lblMessage = new System.Windows.Forms.Label();
			this.chkApplyToAll = new System.Windows.Forms.CheckBox();
			this.btnYes = new System.Windows.Forms.Button();
			this.btnNo = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblMessage
			// 
			this.lblMessage.Location = new System.Drawing.Point(16, 16);
			this.lblMessage.Name = "lblMessage";
			this.lblMessage.Size = new System.Drawing.Size(352, 48);
			this.lblMessage.UseMnemonic = false;
			// 
			// chkApplyToAll
			// 
			this.chkApplyToAll.Location = new System.Drawing.Point(16, 68);
			this.chkApplyToAll.Name = "chkApplyToAll";
			this.chkApplyToAll.Size = new System.Drawing.Size(352, 20);
			this.chkApplyToAll.TabIndex = 3;
			this.chkApplyToAll.Text = "Do the same for all the remaining files that are too long";
			// 
			// btnYes
			// 
			this.btnYes.DialogResult = System.Windows.Forms.DialogResult.Yes;
			this.btnYes.Location = new System.Drawing.Point(120, 100);
			this.btnYes.Name = "btnYes";
			this.btnYes.TabIndex = 0;
			this.btnYes.Text = "Truncate";
			// 
			// btnNo
			// 
			this.btnNo.DialogResult = System.Windows.Forms.DialogResult.No;
			this.btnNo.Location = new System.Drawing.Point(204, 100);
			this.btnNo.Name = "btnNo";
			this.btnNo.TabIndex = 1;
			this.btnNo.Text = "Skip";
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(288, 100);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "Stop";
			// 
			// ImportNotesTruncationConfirmation
			// 
			this.AcceptButton = this.btnYes;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(384, 136);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnNo);
			this.Controls.Add(this.btnYes);
			this.Controls.Add(this.chkApplyToAll);
			this.Controls.Add(this.lblMessage);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ImportNotesTruncationConfirmation";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Note Too Long";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
