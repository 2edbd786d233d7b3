/*
 * Dialog that copies a given set of activities to the clipboard as tab-separated text. Init must
 * be called before showing it: it stores the activities, fills in the count and syncs the notes
 * options. The three check boxes are exposed as settings properties. The Copy click passes them,
 * with the activities, to App.Controller.ActivitiesToTSV.
 */
using System;
using System.Windows.Forms;

namespace Solnotec
{
	/// <summary>
	/// Copies the shown activities to the clipboard as tab-separated text, with the options
	/// chosen here (kept between uses as settings).
	/// </summary>
	public class CopyActivitiesToClipboard : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblCount;
		private System.Windows.Forms.CheckBox chkColumnHeaders;
		private System.Windows.Forms.CheckBox chkIncludeNotes;
		private System.Windows.Forms.CheckBox chkOneLinePerNote;
		private System.Windows.Forms.Button btnCopy;
		private System.Windows.Forms.Button btnCancel;
		private System.ComponentModel.Container components = null;
		private Controller.InheritedActivity[] activities;

		public CopyActivitiesToClipboard()
		{
			InitializeComponent();
		}

		[AppSetting(DefaultValue = true)]
		public bool CopyColumnHeaders
		{
			get { return chkColumnHeaders.Checked; }
			set { chkColumnHeaders.Checked = value; }
		}

		[AppSetting(DefaultValue = false)]
		public bool IncludeNotes
		{
			get { return chkIncludeNotes.Checked; }
			set { chkIncludeNotes.Checked = value; }
		}

		[AppSetting(DefaultValue = true)]
		public bool OneLinePerNote
		{
			get { return chkOneLinePerNote.Checked; }
			set { chkOneLinePerNote.Checked = value; }
		}

		internal void Init(Controller.InheritedActivity[] activities)
		{
			this.activities = activities;
			lblCount.Text = "Copy " + Util.SingularPlural(activities.Length, "activity", "activities") + " to the clipboard, as text for a spreadsheet.";
			// Done here as well as in the CheckedChanged handler, because assigning IncludeNotes
			// its current value raises no event.
			chkOneLinePerNote.Enabled = chkIncludeNotes.Checked;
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
			this.lblCount = new System.Windows.Forms.Label();
			this.chkColumnHeaders = new System.Windows.Forms.CheckBox();
			this.chkIncludeNotes = new System.Windows.Forms.CheckBox();
			this.chkOneLinePerNote = new System.Windows.Forms.CheckBox();
			this.btnCopy = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblCount
			// 
			this.lblCount.Location = new System.Drawing.Point(16, 12);
			this.lblCount.Name = "lblCount";
			this.lblCount.Size = new System.Drawing.Size(352, 32);
			// 
			// chkColumnHeaders
			// 
			this.chkColumnHeaders.Location = new System.Drawing.Point(16, 48);
			this.chkColumnHeaders.Name = "chkColumnHeaders";
			this.chkColumnHeaders.Size = new System.Drawing.Size(352, 20);
			this.chkColumnHeaders.TabIndex = 0;
			this.chkColumnHeaders.Text = "Include column headers";
			// 
			// chkIncludeNotes
			// 
			this.chkIncludeNotes.Location = new System.Drawing.Point(16, 72);
			this.chkIncludeNotes.Name = "chkIncludeNotes";
			this.chkIncludeNotes.Size = new System.Drawing.Size(352, 20);
			this.chkIncludeNotes.TabIndex = 1;
			this.chkIncludeNotes.Text = "Include each activity's linked notes";
			this.chkIncludeNotes.CheckedChanged += new System.EventHandler(this.chkIncludeNotes_CheckedChanged);
			// 
			// chkOneLinePerNote
			// 
			this.chkOneLinePerNote.Location = new System.Drawing.Point(36, 96);
			this.chkOneLinePerNote.Name = "chkOneLinePerNote";
			this.chkOneLinePerNote.Size = new System.Drawing.Size(332, 20);
			this.chkOneLinePerNote.TabIndex = 2;
			this.chkOneLinePerNote.Text = "One line per note";
			// 
			// btnCopy
			// 
			this.btnCopy.Location = new System.Drawing.Point(212, 128);
			this.btnCopy.Name = "btnCopy";
			this.btnCopy.TabIndex = 3;
			this.btnCopy.Text = "Copy";
			this.btnCopy.Click += new System.EventHandler(this.btnCopy_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(296, 128);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 4;
			this.btnCancel.Text = "Cancel";
			// 
			// CopyActivitiesToClipboard
			// 
			this.AcceptButton = this.btnCopy;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(384, 164);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnCopy);
			this.Controls.Add(this.chkOneLinePerNote);
			this.Controls.Add(this.chkIncludeNotes);
			this.Controls.Add(this.chkColumnHeaders);
			this.Controls.Add(this.lblCount);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CopyActivitiesToClipboard";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Copy Activities to Clipboard";
			this.ResumeLayout(false);
		}
		#endregion

		private void chkIncludeNotes_CheckedChanged(object sender, EventArgs e)
		{
			chkOneLinePerNote.Enabled = chkIncludeNotes.Checked;
		}

		private void btnCopy_Click(object sender, EventArgs e)
		{
			Cursor.Current = Cursors.WaitCursor;
			string text = App.Controller.ActivitiesToTSV(activities, CopyColumnHeaders, IncludeNotes, OneLinePerNote);
			// Passing true keeps the text on the clipboard after the application exits.
			Clipboard.SetDataObject(text, true);
			Cursor.Current = Cursors.Default;
			// Copy has no DialogResult of its own, so setting it here closes the dialog only once
			// the text is on the clipboard.
			DialogResult = DialogResult.OK;
		}
	}
}
