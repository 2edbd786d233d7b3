/*
 * Fixed dialog whose labels take the version from Settings and the user from App.Identity when it
 * is built; Enter and Escape both act as OK.
 */
using System;
using System.Windows.Forms;

namespace Solnotec
{
	/// <summary>
	/// The About box. "My Details..." closes it with DialogResult.Yes, which the main form
	/// answers by opening the personal preferences.
	/// </summary>
	public class About : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblProduct;
		private System.Windows.Forms.Label lblVersion;
		private System.Windows.Forms.Label lblUser;
		private System.Windows.Forms.Button btnDetails;
		private System.Windows.Forms.Button btnOK;
		private System.ComponentModel.Container components = null;

		public About()
		{
			InitializeComponent();
			lblVersion.Text = "Version " + Settings.FullVersion;
			// With no identity the line stays empty instead of showing a bare prefix.
			lblUser.Text = App.Identity == null ? "" : "Registered to: " + App.Identity.Email;
		}

		/// <summary>
		/// The designer container is disposed only on an explicit dispose, never from a finalizer.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.lblProduct = new System.Windows.Forms.Label();
			this.lblVersion = new System.Windows.Forms.Label();
			this.lblUser = new System.Windows.Forms.Label();
			this.btnDetails = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblProduct
			// 
			this.lblProduct.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
			this.lblProduct.Location = new System.Drawing.Point(16, 16);
			this.lblProduct.Name = "lblProduct";
			this.lblProduct.Size = new System.Drawing.Size(320, 24);
			this.lblProduct.Text = "Accomplice";
			// 
			// lblVersion
			// 
			this.lblVersion.Location = new System.Drawing.Point(16, 48);
			this.lblVersion.Name = "lblVersion";
			this.lblVersion.Size = new System.Drawing.Size(320, 20);
			// 
			// lblUser
			// 
			this.lblUser.Location = new System.Drawing.Point(16, 72);
			this.lblUser.Name = "lblUser";
			this.lblUser.Size = new System.Drawing.Size(320, 20);
			this.lblUser.UseMnemonic = false;
			// 
			// btnDetails
			// 
			this.btnDetails.DialogResult = System.Windows.Forms.DialogResult.Yes;
			this.btnDetails.Location = new System.Drawing.Point(16, 108);
			this.btnDetails.Name = "btnDetails";
			this.btnDetails.Size = new System.Drawing.Size(100, 23);
			this.btnDetails.TabIndex = 1;
			this.btnDetails.Text = "My Details...";
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(261, 108);
			this.btnOK.Name = "btnOK";
			this.btnOK.TabIndex = 0;
			this.btnOK.Text = "OK";
			// 
			// About
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnOK;
			this.ClientSize = new System.Drawing.Size(352, 144);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnDetails);
			this.Controls.Add(this.lblUser);
			this.Controls.Add(this.lblVersion);
			this.Controls.Add(this.lblProduct);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "About";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "About Accomplice";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
