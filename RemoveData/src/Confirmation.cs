/*
 * Shows a dialog after uninstall that asks whether to keep or delete a data directory named on the
 * command line. Main checks the arguments and stores the path in the static dataPath before it
 * creates the form, and every handler reads that path. Keep shows a message and closes. Remove
 * asks for confirmation, then deletes the directory recursively. The link opens the directory
 * through the shell.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using Infragistics.Win.Misc;
using Infragistics.Win.FormattedLinkLabel;

namespace RemoveData
{
	public class Confirmation : System.Windows.Forms.Form
	{
		private Infragistics.Win.Misc.UltraLabel ultraLabel1;
		private Infragistics.Win.Misc.UltraButton btnKeep;
		private Infragistics.Win.Misc.UltraButton btnRemove;
		private Infragistics.Win.FormattedLinkLabel.UltraFormattedLinkLabel lnkExplore;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Static and set by Main before the form is constructed, so the form depends on Main
		/// having run first.
		/// </summary>
		private static string dataPath;

		public Confirmation()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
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

		#region Windows Form Designer generated code
		/// <summary>
		/// This method is required for Windows Form Designer support.
		/// Do not change the method contents inside the source code editor.
		/// </summary>
		private void InitializeComponent()
		{
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Confirmation));
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance19 = new Infragistics.Win.Appearance();
			this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
			this.btnKeep = new Infragistics.Win.Misc.UltraButton();
			this.btnRemove = new Infragistics.Win.Misc.UltraButton();
			this.lnkExplore = new Infragistics.Win.FormattedLinkLabel.UltraFormattedLinkLabel();
			this.SuspendLayout();
			// 
			// ultraLabel1
			// 
			this.ultraLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ultraLabel1.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ultraLabel1.Location = new System.Drawing.Point(16, 11);
			this.ultraLabel1.Name = "ultraLabel1";
			this.ultraLabel1.Size = new System.Drawing.Size(384, 56);
			this.ultraLabel1.TabIndex = 0;
			this.ultraLabel1.Text = "The Accomplice software has been uninstalled. Your Accomplice data has not been " +
				"affected. Would you like to keep your data, in case you decide to re-install Acc" +
				"omplice in the future?";
			// 
			// btnKeep
			// 
			this.btnKeep.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			appearance1.Image = ((object)(resources.GetObject("appearance1.Image")));
			this.btnKeep.Appearance = appearance1;
			this.btnKeep.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnKeep.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnKeep.Location = new System.Drawing.Point(40, 75);
			this.btnKeep.Name = "btnKeep";
			this.btnKeep.Size = new System.Drawing.Size(336, 24);
			this.btnKeep.TabIndex = 1;
			this.btnKeep.Text = "Yes, keep my Accomplice data for possible future use";
			this.btnKeep.Click += new System.EventHandler(this.btnKeep_Click);
			// 
			// btnRemove
			// 
			this.btnRemove.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			appearance2.Image = ((object)(resources.GetObject("appearance2.Image")));
			this.btnRemove.Appearance = appearance2;
			this.btnRemove.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnRemove.Location = new System.Drawing.Point(40, 107);
			this.btnRemove.Name = "btnRemove";
			this.btnRemove.Size = new System.Drawing.Size(336, 24);
			this.btnRemove.TabIndex = 2;
			this.btnRemove.Text = "No, permanently remove my Accomplice data";
			this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
			// 
			// lnkExplore
			// 
			this.lnkExplore.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			appearance19.TextHAlignAsString = "Center";
			this.lnkExplore.Appearance = appearance19;
			this.lnkExplore.Location = new System.Drawing.Point(48, 141);
			this.lnkExplore.Name = "lnkExplore";
			this.lnkExplore.Padding = new System.Drawing.Size(0, 0);
			this.lnkExplore.Size = new System.Drawing.Size(320, 23);
			this.lnkExplore.TabIndex = 3;
			this.lnkExplore.TabStop = true;
			this.lnkExplore.Value = "<a href=\"\">Click here</a> to view your Accomplice data directory";
			this.lnkExplore.LinkClicked += new Infragistics.Win.FormattedLinkLabel.LinkClickedEventHandler(this.lnkExplore_LinkClicked);
			// 
			// Confirmation
			// 
			this.AcceptButton = this.btnKeep;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.CancelButton = this.btnKeep;
			this.ClientSize = new System.Drawing.Size(416, 174);
			this.ControlBox = false;
			this.Controls.Add(this.lnkExplore);
			this.Controls.Add(this.btnRemove);
			this.Controls.Add(this.btnKeep);
			this.Controls.Add(this.ultraLabel1);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "Confirmation";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Keep Accomplice Data?";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			Environment.ExitCode = 0;	//	no error
			// The empty catch below swallows any failure, so the process reports exit code 0
			// whatever happens.
			try
			{
				// Index 0 holds the executable path, so the data path is index 1 and the silent
				// flag is index 2; for example, "app.exe C:\Data true" gives Length 3 and returns
				// without showing the form.
				string[] arguments = Environment.GetCommandLineArgs();
				if (arguments.Length < 2)
				{
					MessageBox.Show("This application must be called with the path to the data directory as the first argument", "Error Initializing", MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
				if (arguments.Length > 2 && arguments[2] == "true")
				{
					// just ignore this application when it is being run in silent mode:
					return;
				}
				dataPath = arguments[1];
				// A missing directory leaves nothing to keep or delete, so the dialog is skipped
				// entirely.
				if (!Directory.Exists(dataPath))
				{
					return;
				}
				Confirmation confirmation = new Confirmation();
				Application.Run(confirmation);
			}
			catch
			{
			}
		}

		private void btnKeep_Click(object sender, System.EventArgs e)
		{
			MessageBox.Show(this, "Thank you for trying Accomplice!\r\n\r\nYour Accomplice data files have been kept, for future use, at\r\n" + dataPath, "Accomplice Data Kept", MessageBoxButtons.OK, MessageBoxIcon.Information);
			Close();
		}

		private void btnRemove_Click(object sender, System.EventArgs e)
		{
			DialogResult result = MessageBox.Show(this, "Would you like to permanently delete your Accomplice data?\r\nThis action cannot be undone.", "Confirm Deletion of All Accomplice Data", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
			// On Cancel the main dialog stays open, so the user can still choose to keep the data.
			if (result == DialogResult.OK)
			{
				DeleteData();
				Close();
			}
		}

		private void lnkExplore_LinkClicked(object sender, Infragistics.Win.FormattedLinkLabel.LinkClickedEventArgs e)
		{
			// The link's href is empty, so the label's own opening is suppressed and the directory
			// path is handed to the shell instead.
			e.OpenLink = false;
			StartProcess(dataPath, "Could not open Windows Explorer to view " + dataPath, "Error Viewing Data Folder");
		}

		private void DeleteData()
		{
			try
			{
				// Recursive delete removes all files and subfolders; any failure is only reported,
				// and the caller closes the form either way.
				Directory.Delete(dataPath, true);
				MessageBox.Show(this, "Thank you for trying Accomplice!\r\n\r\nThe Accomplice data folder has been deleted", "Folder Removed", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			catch ( Exception ex )
			{
				MessageBox.Show(this, "Could not delete the Accomplice data folder:\r\n" + ex.Message, "Error Deleting Folder", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		/// <summary>
		/// Returns null when the shell cannot start the moniker, after warning the user; the second
		/// catch covers thrown objects that are not Exceptions.
		/// </summary>
		private Process StartProcess(string moniker, string errorMessage, string caption)
		{
			Process proc = null;
			try
			{
				proc = Process.Start(moniker);
			}
			catch ( Exception ex )
			{
				MessageBox.Show(this, errorMessage + "\r\n" + ex.Message, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
			catch
			{
				MessageBox.Show(this, errorMessage, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
			return proc;
		}
	}
}
