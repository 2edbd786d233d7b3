/*
 * Shows a fixed-size modal registration prompt that collects a first name, last name and alias
 * through an embedded ContactInfoCtl. Callers can preset those values and the prompt text through
 * properties, show the dialog, then read the values back. Register closes the dialog with OK only
 * when validation of the form passes. Cancel closes it without validating.
 */
namespace Solnotec
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using Infragistics.Win.Misc;
	
	/// <summary>
	/// Summary description for EnableSharingFrm.
	/// </summary>
	public class EnableSharingFrm : System.Windows.Forms.Form
	{
		/// <summary>
		/// The properties forward to this control, so it holds the only copy of the entered values.
		/// </summary>
		private ContactInfoCtl contactInfo;
		private UltraButton btnEnableSharing;
		private UltraButton btnCancel;
		private UltraLabel lblMessage;
		/// <summary>
		/// InitializeComponent never assigns this, so Dispose checks it for null before disposing
		/// it.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public EnableSharingFrm()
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
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(EnableSharingFrm));
			this.contactInfo = new ContactInfoCtl();
			this.btnEnableSharing = new Infragistics.Win.Misc.UltraButton();
			this.btnCancel = new Infragistics.Win.Misc.UltraButton();
			this.lblMessage = new Infragistics.Win.Misc.UltraLabel();
			this.SuspendLayout();
			// 
			// contactInfo
			// 
			this.contactInfo.Alias = "";
			this.contactInfo.FirstName = "";
			this.contactInfo.LastName = "";
			this.contactInfo.Location = new System.Drawing.Point(8, 64);
			this.contactInfo.Modified = false;
			this.contactInfo.Name = "contactInfo";
			this.contactInfo.Size = new System.Drawing.Size(312, 136);
			this.contactInfo.TabIndex = 1;
			// 
			// btnEnableSharing
			// 
			this.btnEnableSharing.Location = new System.Drawing.Point(112, 200);
			this.btnEnableSharing.Name = "btnEnableSharing";
			this.btnEnableSharing.Size = new System.Drawing.Size(96, 23);
			this.btnEnableSharing.TabIndex = 2;
			this.btnEnableSharing.Text = "Register";
			this.btnEnableSharing.Click += new System.EventHandler(this.btnEnableSharing_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.CausesValidation = false;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(208, 200);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(96, 23);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Cancel";
			// 
			// lblMessage
			// 
			appearance13.TextHAlign = Infragistics.Win.HAlign.Center;
			appearance13.TextVAlign = Infragistics.Win.VAlign.Middle;
			this.lblMessage.Appearance = appearance13;
			this.lblMessage.Location = new System.Drawing.Point(56, 8);
			this.lblMessage.Name = "lblMessage";
			this.lblMessage.Size = new System.Drawing.Size(256, 48);
			this.lblMessage.TabIndex = 0;
			this.lblMessage.Text = "Would you like to register now?";
			// 
			// EnableSharingFrm
			// 
			this.AcceptButton = this.btnEnableSharing;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(320, 237);
			this.Controls.Add(this.lblMessage);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnEnableSharing);
			this.Controls.Add(this.contactInfo);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "EnableSharingFrm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Register with Accomplice";
			this.ResumeLayout(false);

		}
		#endregion

		#region Properties
		public string FirstName
		{
			get { return this.contactInfo.FirstName;}
			set { this.contactInfo.FirstName = value;}
		}
		public string LastName
		{
			get { return this.contactInfo.LastName;}
			set { this.contactInfo.LastName = value;}
		}		
		public string Alias
		{
			get { return this.contactInfo.Alias; }
			set { this.contactInfo.Alias = value; }
		}
		/// <summary>
		/// Write-only; replaces the default prompt shown above the contact fields.
		/// </summary>
		public string Message 
		{ set { this.lblMessage.Text = value; } }
		/// <summary>
		/// Read-only; it reports the contact control's own change flag, which InitializeComponent
		/// sets to false.
		/// </summary>
		public bool Modified
		{
			get { return this.contactInfo.Modified; }
		}
		#endregion

		#region Event Handlers
		private void btnEnableSharing_Click(object sender, System.EventArgs e)
		{
			// Only valid entries close the form with OK; otherwise it stays open.
			if (ValidateAll()) 
				DialogResult = DialogResult.OK;
		}
		#endregion

		#region Helper Methods
		/// <summary>
		/// Passes the whole form to Util.ValidateAllControls, and its result alone decides whether
		/// Register closes the dialog.
		/// </summary>
		private bool ValidateAll()
		{
			return Util.ValidateAllControls(this);
		}
		#endregion

		#region Overrides
		protected override void OnPaint(PaintEventArgs e)
		{
			// The base paint runs first, so the icon is drawn over the background.
			base.OnPaint (e);
			// Drawn on every paint rather than hosted in a control; lblMessage starts at x=56,
			// leaving the left strip free for the icon.
			e.Graphics.DrawIcon(SystemIcons.Question, 
				8,
				8);
		}
		#endregion
	}
}
