/*
 * Hosts one NotesShareControl that fills the tab, and sets it up once as a Journal view of all
 * activities with no reference activity.
 */
using System;
using System.Windows.Forms;

namespace Solnotec
{
	/// <summary>The Notebook tab: every note, in a NotesShareControl.</summary>
	public class NotebookContainer : System.Windows.Forms.UserControl
	{
		internal NotesShareControl notesControl;
		private System.ComponentModel.Container components = null;
		private bool isInitialized;

		public NotebookContainer()
		{
			InitializeComponent();
		}

		internal void Init()
		{
			// Later Init calls return here, so the inner control is never set up twice.
			if (isInitialized)
				return;
			isInitialized = true;
			notesControl.Init(NotesShareControl.ViewTypes.Journal, null, NotesShareControl.ActivityFilterLevels.All);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.notesControl = new Solnotec.NotesShareControl();
			this.SuspendLayout();
			// 
			// notesControl
			// 
			this.notesControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.notesControl.Name = "notesControl";
			this.notesControl.TabIndex = 0;
			// 
			// NotebookContainer
			// 
			this.Controls.Add(this.notesControl);
			this.Name = "NotebookContainer";
			this.Size = new System.Drawing.Size(419, 550);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
