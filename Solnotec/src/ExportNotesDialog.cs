/*
 * Asks for the scope of a notes export and two options, then closes with OK or Cancel; the caller
 * reads the three internal controls afterwards.
 */
using System;
using System.Windows.Forms;
using Infragistics.Win.UltraWinEditors;

namespace Solnotec
{
	/// <summary>
	/// Asks which notes to export (all of the Notebook, or those shown in the Activities tab),
	/// whether others' notes are included and whether the files keep the notes' times.
	/// </summary>
	public class ExportNotesDialog : System.Windows.Forms.Form
	{
		/// <summary>
		/// Holds "All" or "Linked", the data values added in the constructor.
		/// </summary>
		internal UltraOptionSet optAllOrLinked;
		internal UltraCheckEditor chkIncludeForeign;
		internal UltraCheckEditor chkSetFileTimes;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.ComponentModel.Container components = null;

		public ExportNotesDialog()
		{
			InitializeComponent();
			optAllOrLinked.Items.Add("All", "All notes in the Notebook");
			optAllOrLinked.Items.Add("Linked", "The notes shown in the Activities tab");
			// The default is the whole Notebook; the file-times box starts checked in the designer
			// code.
			optAllOrLinked.Value = "All";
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
			this.optAllOrLinked = new Infragistics.Win.UltraWinEditors.UltraOptionSet();
			this.chkIncludeForeign = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
			this.chkSetFileTimes = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.optAllOrLinked)).BeginInit();
			this.SuspendLayout();
			// 
			// optAllOrLinked
			// 
			this.optAllOrLinked.Location = new System.Drawing.Point(16, 16);
			this.optAllOrLinked.Name = "optAllOrLinked";
			this.optAllOrLinked.Size = new System.Drawing.Size(352, 48);
			this.optAllOrLinked.TabIndex = 0;
			// 
			// chkIncludeForeign
			// 
			this.chkIncludeForeign.Location = new System.Drawing.Point(16, 72);
			this.chkIncludeForeign.Name = "chkIncludeForeign";
			this.chkIncludeForeign.Size = new System.Drawing.Size(352, 20);
			this.chkIncludeForeign.TabIndex = 1;
			this.chkIncludeForeign.Text = "Include notes created by others";
			// 
			// chkSetFileTimes
			// 
			this.chkSetFileTimes.Checked = true;
			this.chkSetFileTimes.Location = new System.Drawing.Point(16, 96);
			this.chkSetFileTimes.Name = "chkSetFileTimes";
			this.chkSetFileTimes.Size = new System.Drawing.Size(352, 20);
			this.chkSetFileTimes.TabIndex = 2;
			this.chkSetFileTimes.Text = "Give the files the notes' creation and modification times";
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(212, 128);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(90, 23);
			this.btnOK.TabIndex = 3;
			this.btnOK.Text = "Choose Folder...";
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(308, 128);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(60, 23);
			this.btnCancel.TabIndex = 4;
			this.btnCancel.Text = "Cancel";
			// 
			// ExportNotesDialog
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(384, 164);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.chkSetFileTimes);
			this.Controls.Add(this.chkIncludeForeign);
			this.Controls.Add(this.optAllOrLinked);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ExportNotesDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Export Notes";
			((System.ComponentModel.ISupportInitialize)(this.optAllOrLinked)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
