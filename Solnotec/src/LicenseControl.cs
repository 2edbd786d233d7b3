/*
 * Shows which Accomplice edition is running and lets the user redeem a license code or open the
 * upgrade page in a browser. Init reads App.AdServer.ProMode into the label, text box and button,
 * and runs again whenever the ads-status event reports a different mode. The text box shows a gray
 * placeholder that the edit-mode handlers swap for blue typed text and back. The Upgrade button
 * either checks and redeems the typed code through App.Communicator or launches
 * App.AdServer.FullUpgradeUrl. Event subscription starts on load and is undone when the parent
 * form closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;

namespace Solnotec {
	/// <summary>
	/// This control is used to display the current Accomplice edition and
	/// possibly allow the user to enter/process a license code to get an upgrade to the
	/// professional edition
	/// </summary>
	public class LicenseControl : UserControl, ISubscriber {
		private UltraLabel lblLicenseStatus;
		private UltraButton btnUpgrade;
		private UltraTextEditor txtVolumeLicense;
		/// <summary>
		/// <para>This is the last mode this control was initialized to</para>
		/// </summary>
		private AdServer.ProModes currentMode;

		/// <summary>
		/// Placeholder text; it must match the designer's initial Text so VolumeLicense reads the
		/// untouched box as null.
		/// </summary>
		private const string typeOverText = "Enter license code, if any";
		private string verifiedEmail = null;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public LicenseControl() {
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}
		
		/// <summary>
		/// Resets the whole display, including putting the placeholder back, so any typed code is
		/// lost on each call. Code entry is hidden in Pro mode and disabled until App.Identity is
		/// validated.
		/// </summary>
		internal void Init() {
			this.currentMode = App.AdServer.ProMode;
			bool proMode = (this.currentMode == AdServer.ProModes.Pro);
			this.txtVolumeLicense.Visible = !proMode;
			this.txtVolumeLicense.Enabled = !proMode && App.Identity.Validated;
			this.txtVolumeLicense.Text = typeOverText;
			this.btnUpgrade.Visible = !proMode;

			switch (this.currentMode) {
				case AdServer.ProModes.Free:
					this.lblLicenseStatus.Text = "You are currently using the free edition of Accomplice";
					break;
				case AdServer.ProModes.TrialPro:
					this.lblLicenseStatus.Text = string.Format("There are {0} days left in your trial of the " +
						"Professional Edition of Accomplice", App.Preferences.DaysInTrial.ToString());
					break;
				case AdServer.ProModes.Pro:
					this.lblLicenseStatus.Text = "You are currently using the Professional Edition of Accomplice";
					break;
				default:
					break;
			}
		}
		
		internal string VerifiedEmail {
			set { this.verifiedEmail = value; }
		}
		
		internal string VolumeLicense {
			get {
				// Returns null only while the placeholder is showing; an emptied box returns "",
				// which ProcessVolumeLicense then rejects as an invalid code.
				if (this.txtVolumeLicense.Text != typeOverText || this.txtVolumeLicense.Text == "")
					return this.txtVolumeLicense.Text;
				return null;
			}
		}
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing)
				if (this.components != null)
					this.components.Dispose();
			base.Dispose(disposing);
		}
		
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			this.lblLicenseStatus = new Infragistics.Win.Misc.UltraLabel();
			this.btnUpgrade = new Infragistics.Win.Misc.UltraButton();
			this.txtVolumeLicense = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			((System.ComponentModel.ISupportInitialize)(this.txtVolumeLicense)).BeginInit();
			this.SuspendLayout();
			// 
			// lblLicenseStatus
			// 
			this.lblLicenseStatus.Location = new System.Drawing.Point(8, 8);
			this.lblLicenseStatus.Name = "lblLicenseStatus";
			this.lblLicenseStatus.Size = new System.Drawing.Size(232, 32);
			this.lblLicenseStatus.TabIndex = 0;
			this.lblLicenseStatus.Text = "(This says the edition you are running)";
			// 
			// btnUpgrade
			// 
			this.btnUpgrade.Location = new System.Drawing.Point(248, 8);
			this.btnUpgrade.Name = "btnUpgrade";
			this.btnUpgrade.TabIndex = 1;
			this.btnUpgrade.Text = "Upgrade";
			this.btnUpgrade.Click += new System.EventHandler(this.btnUpgrade_Click);
			// 
			// txtVolumeLicense
			// 
			appearance1.ForeColor = System.Drawing.Color.DarkGray;
			this.txtVolumeLicense.Appearance = appearance1;
			this.txtVolumeLicense.Location = new System.Drawing.Point(8, 48);
			this.txtVolumeLicense.Name = "txtVolumeLicense";
			this.txtVolumeLicense.Size = new System.Drawing.Size(232, 21);
			this.txtVolumeLicense.TabIndex = 2;
			this.txtVolumeLicense.Text = "Enter license code, if any";
			this.txtVolumeLicense.AfterExitEditMode += new System.EventHandler(this.txtVolumeLicense_AfterExitEditMode);
			this.txtVolumeLicense.AfterEnterEditMode += new System.EventHandler(this.txtVolumeLicense_AfterEnterEditMode);
			// 
			// LicenseControl
			// 
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.txtVolumeLicense);
			this.Controls.Add(this.btnUpgrade);
			this.Controls.Add(this.lblLicenseStatus);
			this.Name = "LicenseControl";
			this.Size = new System.Drawing.Size(392, 80);
			((System.ComponentModel.ISupportInitialize)(this.txtVolumeLicense)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
		
		/// <summary>
		/// A code is "GR", nine hex digits, then a check character equal to the uppercase hex XOR
		/// of those nine digits. For example, in GR1234567891 the XOR of 1 through 9 is 1, so the
		/// last character must be "1". XOR of 4-bit values stays within 0 to 15, so the check is
		/// always one hex character.
		/// </summary>
		internal static bool IsValidVolumeLicense(string license) {
			if ((license == null) || (license.Length != 12))
				return false;
			if (license.Substring(0,2) != "GR")
				return false;

			string s = license.Substring(2,9);
			int res = 0;
			try {
				for (int i = 0; i < s.Length; i++) {
					res = res ^ int.Parse(s.Substring(i, 1), System.Globalization.NumberStyles.AllowHexSpecifier);
				}
				string res2 = res.ToString("X").ToUpper();
				string check = license.Substring(11,1);
				if (res2 != check)
					return false;
			}
			catch (Exception) {
				// int.Parse throws on a non-hex character, which counts as an invalid code.
				return false;
			}
			return true;
		}

		private void btnUpgrade_Click(object sender, System.EventArgs e) {
			// A typed code is redeemed; an empty or placeholder box means the user wants the web
			// upgrade instead.
			if (this.VolumeLicense != null) {
				if (App.Identity.Validated) {
					this.ProcessVolumeLicense();
				}
				else {
					MessageBox.Show(this, "You must first verify at least one email before you can upgrade " +
						"your account using a license code.");
				}
			}
			else {
				if (App.Identity.Email != null) {
					Util.StartProcess(App.AdServer.FullUpgradeUrl, "Error launching a browser", 
						"Go To " + App.AdServer.FullUpgradeUrl);
				}
				else
					MessageBox.Show(this, "You must first have a valid email registered with Accomplice before " +
						"you can upgrade your account.");
			}
		}

		internal void ProcessVolumeLicense() {
			string license = this.VolumeLicense;
			// Already Pro or no code entered: nothing to do, and no message is shown.
			if (App.AdServer.ProMode == AdServer.ProModes.Pro || license == null)
				return;

			if (!App.StatusBarData.ConnectionOK) {
				MessageBox.Show(this, "You'll need to be online and have completed the registration process\n" +
					"(i.e. have verified at least one email address) to process a license code.\n" +
					"Your current status is: " + App.StatusBarData.LineStatusTip);
				return;
			}
			// The format is checked only after the connection, so an offline user sees the
			// connection message first.
			if (!LicenseControl.IsValidVolumeLicense(license)) {
				MessageBox.Show(this, "Enter a valid license code in the form 'GRxxxxxxxxxx' where the x " +
					"is a digit or a letter (A-F only).\nIf you do not have valid license code, please clear " +
					"the license code box");
				return;
			}

			string errorMessage = App.Communicator.RedeemVolumeLicense(license);
			// A null or empty reply counts as success, so nothing is shown to the user.
			if (errorMessage != null && errorMessage != "") {
				MessageBox.Show(this,  "A problem occurred in processing this license code:\n" + errorMessage);
			}
		}

		/// <summary>
		/// Clears the placeholder on entry so the user types into an empty box in blue.
		/// </summary>
		private void txtVolumeLicense_AfterEnterEditMode(object sender, System.EventArgs e) {
			if (this.txtVolumeLicense.Appearance.ForeColor != Color.Blue) {
				this.txtVolumeLicense.Appearance.ForeColor = Color.Blue;
			}
			if (this.txtVolumeLicense.Text == typeOverText) {
				this.txtVolumeLicense.Text = "";
			}
		}

		private void txtVolumeLicense_AfterExitEditMode(object sender, System.EventArgs e) {
			// Puts the gray placeholder back if the user leaves the box empty.
			if (this.txtVolumeLicense.Text == "") {
				this.txtVolumeLicense.Text = typeOverText;
				this.txtVolumeLicense.Appearance.ForeColor = Color.DarkGray;
			}
		}

		/// <summary>
		/// Handle subscribing to necessary events
		/// </summary>
		protected override void OnLoad(EventArgs e) {
			base.OnLoad(e);
			Subscribe();
		}

		/// <summary>
		/// Handles basic subscribing when control becomes active
		/// </summary>
		public void Subscribe() {
			// FindForm may return null before the control is placed on a form; subscribing is then
			// skipped entirely.
			if (this.DesignMode || Settings.InDesignMode)
				return;
			Form parentForm = FindForm();
			if (parentForm == null)
				return;
			// Tying Unsubscribe to the form's Closing keeps App.AdServer from holding a handler on
			// this control after its form closes.
			parentForm.Closing += new CancelEventHandler(parentForm_Closing);

			App.AdServer.AdsStatusChanged += new EventHandler(AdServer_AdsStatusChanged);
		}

		private void AdServer_AdsStatusChanged(object sender, System.EventArgs e) {
			if (App.AdServer.ProMode != this.currentMode)
				Init();
		}

		/// <summary>
		/// Handles basic unsubscribing
		/// </summary>
		public void Unsubscribe() {
			App.AdServer.AdsStatusChanged -= new EventHandler(AdServer_AdsStatusChanged);
		}

		private void parentForm_Closing(object sender, CancelEventArgs e) {
			this.Unsubscribe();
		}
	}
}
