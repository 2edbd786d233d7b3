/*
 * Collects two import choices before any files are picked. Init fills the option set with a
 * Notebook choice and, when Util.IsRowThere accepts the activity, a Linked choice naming it, then
 * preselects Notebook. The OK button reads Choose Files... and closes with DialogResult.OK, after
 * which the caller reads optNotebookOrLinked.Value and chkSetFileTimes, which starts checked.
 */
using System;
using System.Windows.Forms;
using Infragistics.Win.UltraWinEditors;

namespace Solnotec
{
	/// <summary>
	/// Asks where imported notes go (the Notebook, or linked to the selected activity) and
	/// whether they keep the files' times.
	/// </summary>
	public class ImportNotesDialog : System.Windows.Forms.Form
	{
		internal UltraOptionSet optNotebookOrLinked;
		internal UltraCheckEditor chkSetFileTimes;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.ComponentModel.Container components = null;

		public ImportNotesDialog()
		{
			InitializeComponent();
		}

		/// <summary>Linking is offered only when an activity is selected.</summary>
		internal void Init(Controller.InheritedActivity activity)
		{
			// Clearing first lets Init run again without doubling the choices.
			optNotebookOrLinked.Items.Clear();
			optNotebookOrLinked.Items.Add("Notebook", "Import into the Notebook only");
			if (Util.IsRowThere(activity))
				optNotebookOrLinked.Items.Add("Linked", "Import and link to \"" + activity.Name + "\"");
			// Notebook is always preselected, so the set has a value even when only one choice is
			// offered.
			optNotebookOrLinked.Value = "Notebook";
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
			this.optNotebookOrLinked = new Infragistics.Win.UltraWinEditors.UltraOptionSet();
			this.chkSetFileTimes = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.optNotebookOrLinked)).BeginInit();
			this.SuspendLayout();
			// 
			// optNotebookOrLinked
			// 
			this.optNotebookOrLinked.Location = new System.Drawing.Point(16, 16);
			this.optNotebookOrLinked.Name = "optNotebookOrLinked";
			this.optNotebookOrLinked.Size = new System.Drawing.Size(352, 48);
			this.optNotebookOrLinked.TabIndex = 0;
			// 
			// chkSetFileTimes
			// 
			this.chkSetFileTimes.Checked = true;
			this.chkSetFileTimes.Location = new System.Drawing.Point(16, 72);
			this.chkSetFileTimes.Name = "chkSetFileTimes";
			this.chkSetFileTimes.Size = new System.Drawing.Size(352, 20);
			this.chkSetFileTimes.TabIndex = 1;
			this.chkSetFileTimes.Text = "Date the notes with the files' creation and modification times";
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(212, 104);
			this.btnOK.Name = "btnOK";
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = "Choose Files...";
			this.btnOK.Size = new System.Drawing.Size(90, 23);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(308, 104);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(60, 23);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Cancel";
			// 
			// ImportNotesDialog
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(384, 140);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.chkSetFileTimes);
			this.Controls.Add(this.optNotebookOrLinked);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ImportNotesDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Import Notes";
			((System.ComponentModel.ISupportInitialize)(this.optNotebookOrLinked)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
