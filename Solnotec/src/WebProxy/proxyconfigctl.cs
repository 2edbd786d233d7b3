/*
 * A Windows Forms user control for editing proxy settings: a three-way mode choice (no proxy, the
 * Internet Explorer settings, or explicit settings), auto-discovery and PAC script options, a
 * manual server address and port with a bypass list, and optional credentials. Its public
 * properties read and write the editor controls directly, so a host loads values by setting them
 * and reads the results back. EnableProxyUIElements works out each control's Enabled state from
 * the mode and the checkboxes. It runs on load and whenever the mode or one of the PAC or server
 * checkboxes changes. The Validating handler checks the fields that the current choices make
 * relevant, puts messages on the ErrorProvider and cancels; editing a field clears its message
 * again.
 */
#region Using directives

using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Drawing;

using Infragistics.Win;
#endregion

namespace Solnotec.WebProxy
{
	public class ProxyConfigCtl : System.Windows.Forms.UserControl
	{
		private Infragistics.Win.UltraWinEditors.UltraTextEditor edPACAddress;
		private Infragistics.Win.Misc.UltraLabel lblPACAddress;
		private Infragistics.Win.Misc.UltraLabel lblBypassList;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor edBypassList;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkBypassForLocal;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor edPort;
		private Infragistics.Win.Misc.UltraLabel lblPort;
		private Infragistics.Win.Misc.UltraLabel lblAddress;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor edAddress;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkProxyServer;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkPAC;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkWPAD;
		private Infragistics.Win.UltraWinEditors.UltraOptionSet rdoMode;
		private ErrorProvider error;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkCredentials;
		private Infragistics.Win.Misc.UltraLabel lblUser;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor edUser;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor edPassword;
		private Infragistics.Win.Misc.UltraLabel lblDomain;
		private Infragistics.Win.Misc.UltraLabel lblPassword;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor edDomain;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ProxyConfigCtl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();			
			// Set after InitializeComponent because edPassword is only created there; the masking
			// character is a filled circle.
			edPassword.PasswordChar = '\u25CF';
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
			Infragistics.Win.ValueListItem valueListItem1 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem2 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem3 = new Infragistics.Win.ValueListItem();
			this.edPACAddress = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			this.lblPACAddress = new Infragistics.Win.Misc.UltraLabel();
			this.lblBypassList = new Infragistics.Win.Misc.UltraLabel();
			this.edBypassList = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			this.chkBypassForLocal = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
			this.edPort = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			this.lblPort = new Infragistics.Win.Misc.UltraLabel();
			this.lblAddress = new Infragistics.Win.Misc.UltraLabel();
			this.edAddress = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			this.chkProxyServer = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
			this.chkPAC = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
			this.chkWPAD = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
			this.rdoMode = new Infragistics.Win.UltraWinEditors.UltraOptionSet();
			this.error = new System.Windows.Forms.ErrorProvider();
			this.chkCredentials = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
			this.lblUser = new Infragistics.Win.Misc.UltraLabel();
			this.edUser = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			this.lblPassword = new Infragistics.Win.Misc.UltraLabel();
			this.edPassword = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			this.lblDomain = new Infragistics.Win.Misc.UltraLabel();
			this.edDomain = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			((System.ComponentModel.ISupportInitialize)(this.edPACAddress)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.edBypassList)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.edPort)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.edAddress)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.rdoMode)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.edUser)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.edPassword)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.edDomain)).BeginInit();
			this.SuspendLayout();
			// 
			// edPACAddress
			// 
			this.edPACAddress.Location = new System.Drawing.Point(140, 112);
			this.edPACAddress.Name = "edPACAddress";
			this.edPACAddress.Size = new System.Drawing.Size(228, 21);
			this.edPACAddress.TabIndex = 17;
			this.edPACAddress.TextChanged += new System.EventHandler(this.edPACAddress_TextChanged);
			// 
			// lblPACAddress
			// 
			this.lblPACAddress.Location = new System.Drawing.Point(52, 116);
			this.lblPACAddress.Name = "lblPACAddress";
			this.lblPACAddress.Size = new System.Drawing.Size(80, 16);
			this.lblPACAddress.TabIndex = 16;
			this.lblPACAddress.Text = "Script address:";
			// 
			// lblBypassList
			// 
			this.lblBypassList.Location = new System.Drawing.Point(52, 216);
			this.lblBypassList.Name = "lblBypassList";
			this.lblBypassList.Size = new System.Drawing.Size(292, 32);
			this.lblBypassList.TabIndex = 24;
			this.lblBypassList.Text = "Bypass the proxy server for the addresses that match the following list:";
			// 
			// edBypassList
			// 
			this.edBypassList.Location = new System.Drawing.Point(52, 248);
			this.edBypassList.Multiline = true;
			this.edBypassList.Name = "edBypassList";
			this.edBypassList.Size = new System.Drawing.Size(316, 52);
			this.edBypassList.TabIndex = 25;
            // 
            // chkBypassForLocal
            // 
            this.chkBypassForLocal.Location = new System.Drawing.Point(52, 192);
            this.chkBypassForLocal.Name = "chkBypassForLocal";
            this.chkBypassForLocal.Size = new System.Drawing.Size(196, 20);
            this.chkBypassForLocal.TabIndex = 23;
            this.chkBypassForLocal.Text = "Bypass proxy for local addresses";
            // 
            // edPort
            // 
            this.edPort.Location = new System.Drawing.Point(320, 164);
            this.edPort.Name = "edPort";
            this.edPort.Size = new System.Drawing.Size(48, 21);
            this.edPort.TabIndex = 22;
            this.edPort.TextChanged += new System.EventHandler(this.edPort_TextChanged);
            // 
            // lblPort
            // 
            this.lblPort.Location = new System.Drawing.Point(288, 168);
            this.lblPort.Name = "lblPort";
            this.lblPort.Size = new System.Drawing.Size(28, 16);
            this.lblPort.TabIndex = 21;
            this.lblPort.Text = "Port:";
            // 
            // lblAddress
            // 
            this.lblAddress.Location = new System.Drawing.Point(52, 168);
            this.lblAddress.Name = "lblAddress";
            this.lblAddress.Size = new System.Drawing.Size(84, 16);
            this.lblAddress.TabIndex = 19;
            this.lblAddress.Text = "Server address:";
			// 
			// edAddress
			// 
			this.edAddress.Location = new System.Drawing.Point(140, 164);
			this.edAddress.Name = "edAddress";
			this.edAddress.Size = new System.Drawing.Size(128, 21);
			this.edAddress.TabIndex = 20;
			this.edAddress.TextChanged += new System.EventHandler(this.edAddress_TextChanged);
			// 
			// chkProxyServer
			// 
			this.chkProxyServer.Location = new System.Drawing.Point(28, 140);
			this.chkProxyServer.Name = "chkProxyServer";
			this.chkProxyServer.Size = new System.Drawing.Size(152, 20);
			this.chkProxyServer.TabIndex = 18;
			this.chkProxyServer.Text = "Use the following server:";
			this.chkProxyServer.CheckedChanged += new System.EventHandler(this.chkProxyServer_CheckedChanged);
			// 
			// chkPAC
			// 
			this.chkPAC.Location = new System.Drawing.Point(28, 88);
			this.chkPAC.Name = "chkPAC";
			this.chkPAC.Size = new System.Drawing.Size(200, 20);
			this.chkPAC.TabIndex = 15;
			this.chkPAC.Text = "Automatic proxy configuration script";
			this.chkPAC.CheckedChanged += new System.EventHandler(this.chkPAC_CheckedChanged);
			// 
			// chkWPAD
			// 
			this.chkWPAD.Location = new System.Drawing.Point(28, 64);
			this.chkWPAD.Name = "chkWPAD";
			this.chkWPAD.Size = new System.Drawing.Size(160, 20);
			this.chkWPAD.TabIndex = 14;
			this.chkWPAD.Text = "Automatic proxy discovery";
			// 
			// rdoMode
			// 
			this.rdoMode.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
			this.rdoMode.CheckedIndex = 0;
			this.rdoMode.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
			this.rdoMode.ItemAppearance = appearance5;
			valueListItem1.DataValue = 0;
			valueListItem1.DisplayText = "Do not use proxy server";
			valueListItem2.DataValue = 1;
			valueListItem2.DisplayText = "Use the same settings as Microsoft® Internet Explorer";
			valueListItem3.DataValue = 2;
			valueListItem3.DisplayText = "Use the following settings:";
			this.rdoMode.Items.AddRange(new Infragistics.Win.ValueListItem[] {
																				 valueListItem1,
																				 valueListItem2,
																				 valueListItem3});
			this.rdoMode.ItemSpacingVertical = 4;
			this.rdoMode.Location = new System.Drawing.Point(4, 4);
			this.rdoMode.Name = "rdoMode";
			this.rdoMode.Size = new System.Drawing.Size(308, 56);
			this.rdoMode.TabIndex = 13;
			this.rdoMode.Text = "Do not use proxy server";
			this.rdoMode.TextIndentation = 4;
			this.rdoMode.ValueChanged += new System.EventHandler(this.rdoMode_ValueChanged);
			// 
			// error
			// 
			this.error.ContainerControl = this;
			// 
			// chkCredentials
			// 
			this.chkCredentials.Location = new System.Drawing.Point(4, 308);
			this.chkCredentials.Name = "chkCredentials";
			this.chkCredentials.Size = new System.Drawing.Size(248, 20);
			this.chkCredentials.TabIndex = 26;
			this.chkCredentials.Text = "The proxy server(s) require user credentials";
			this.chkCredentials.CheckedChanged += new System.EventHandler(this.chkCredentials_CheckedChanged);
			// 
			// lblUser
			// 
			this.lblUser.Location = new System.Drawing.Point(24, 336);
			this.lblUser.Name = "lblUser";
			this.lblUser.Size = new System.Drawing.Size(40, 16);
			this.lblUser.TabIndex = 27;
			this.lblUser.Text = "User:";
			// 
			// edUser
			// 
			this.edUser.Location = new System.Drawing.Point(112, 332);
			this.edUser.Name = "edUser";
			this.edUser.Size = new System.Drawing.Size(176, 21);
			this.edUser.TabIndex = 28;
			this.edUser.ValueChanged += new System.EventHandler(this.edUser_ValueChanged);
			// 
			// lblPassword
			// 
			this.lblPassword.Location = new System.Drawing.Point(24, 360);
			this.lblPassword.Name = "lblPassword";
			this.lblPassword.Size = new System.Drawing.Size(60, 16);
			this.lblPassword.TabIndex = 29;
			this.lblPassword.Text = "Password:";
			// 
			// edPassword
			// 
			this.edPassword.Location = new System.Drawing.Point(112, 356);
			this.edPassword.Name = "edPassword";
			this.edPassword.Size = new System.Drawing.Size(176, 21);
			this.edPassword.TabIndex = 30;
			this.edPassword.ValueChanged += new System.EventHandler(this.edPassword_ValueChanged);
			// 
			// lblDomain
			// 
			this.lblDomain.Location = new System.Drawing.Point(24, 384);
			this.lblDomain.Name = "lblDomain";
			this.lblDomain.Size = new System.Drawing.Size(88, 16);
			this.lblDomain.TabIndex = 31;
			this.lblDomain.Text = "Domain (realm):";
			// 
			// edDomain
			// 
			this.edDomain.Location = new System.Drawing.Point(112, 380);
			this.edDomain.Name = "edDomain";
			this.edDomain.Size = new System.Drawing.Size(176, 21);
			this.edDomain.TabIndex = 32;
			// 
			// ProxyConfigCtl
			// 
			this.Controls.Add(this.edDomain);
			this.Controls.Add(this.lblDomain);
			this.Controls.Add(this.edPassword);
			this.Controls.Add(this.lblPassword);
			this.Controls.Add(this.edUser);
			this.Controls.Add(this.lblUser);
			this.Controls.Add(this.chkCredentials);
			this.Controls.Add(this.edPACAddress);
			this.Controls.Add(this.lblPACAddress);
			this.Controls.Add(this.lblBypassList);
			this.Controls.Add(this.edBypassList);
			this.Controls.Add(this.chkBypassForLocal);
			this.Controls.Add(this.edPort);
			this.Controls.Add(this.lblPort);
			this.Controls.Add(this.lblAddress);
			this.Controls.Add(this.edAddress);
			this.Controls.Add(this.chkProxyServer);
			this.Controls.Add(this.chkPAC);
			this.Controls.Add(this.chkWPAD);
			this.Controls.Add(this.rdoMode);
			this.Name = "ProxyConfigCtl";
			this.Size = new System.Drawing.Size(388, 404);
			this.Validating += new System.ComponentModel.CancelEventHandler(this.ProxyConfigCtl_Validating);
			((System.ComponentModel.ISupportInitialize)(this.edPACAddress)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.edBypassList)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.edPort)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.edAddress)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.rdoMode)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.edUser)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.edPassword)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.edDomain)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The mode properties unbox rdoMode.Value as int and compare it with the data values 0, 1
		/// and 2 given to the option items in InitializeComponent. Setting false does nothing, so
		/// the only way to change the mode is to set another mode property to true.
		/// </summary>
		public bool DoNotUseProxy
		{
			get { return ((int) rdoMode.Value) == 0; }
			set { if (value) rdoMode.Value = 0; }
		}

		public bool UseIEProxySettings
		{
			get { return ((int) rdoMode.Value) == 1; }
			set { if (value) rdoMode.Value = 1; }
		}
		public bool UseProxyServer
		{
			get { return ((int) rdoMode.Value) == 2; }
			set { if (value) rdoMode.Value = 2; }
		}
		public bool DiscoverProxy
		{
			get { return chkWPAD.Checked; }
			set { chkWPAD.Checked = value; }
		}
		public bool UsePACScript
		{
			get { return chkPAC.Checked; }
			set { chkPAC.Checked = value; }
		}
		public string UrlPACScript
		{
			get { return edPACAddress.Text; }
			set { edPACAddress.Text = value; }
		}
		public bool UseProxyServerAddress
		{
			get { return chkProxyServer.Checked; }
			set { chkProxyServer.Checked = value; }
		}
		public string ProxyAddress
		{
			get { return edAddress.Text; }
			set { edAddress.Text = value; }
		}
		/// <summary>
		/// Empty text reads as 0. Any other text goes to ushort.Parse, which throws on non-numeric
		/// text or on values above 65535, such as "70000". Setting 0 writes "0", which reads back
		/// as 0.
		/// </summary>
		public ushort ProxyPort
		{
			get
			{
				if (edPort != null && edPort.Text != string.Empty)
					return ushort.Parse(edPort.Text);
				else
					return 0;
			}
			set { edPort.Text = value.ToString(); }
		}
		public bool BypassProxyForLocal
		{
			get { return chkBypassForLocal.Checked; }
			set { chkBypassForLocal.Checked = value; }
		}
		public string BypassProxy
		{
			get { return edBypassList.Text; }
			set { edBypassList.Text = value; }
		}
		public bool UseProxyCredentials
		{
			get { return chkCredentials.Checked; }
			set { chkCredentials.Checked = value; }
		}
		public string ProxyDomain
		{
			get { return edDomain.Text; }
			set { edDomain.Text = value; }
		}
		public string ProxyUser
		{
			get { return edUser.Text; }
			// Credentials are checked once both user and password are non-empty, whichever setter
			// runs last. These setters never uncheck the box.
			set { edUser.Text = value; if (edUser.TextLength > 0 && edPassword.TextLength > 0) chkCredentials.Checked = true; }
		}
        /// <summary>
        /// Modified becomes true when the user edits the password. The ProxyPassword setter resets
        /// it to false, so this reports only edits made after the last programmatic load.
        /// </summary>
        public bool ProxyPasswordChanged
        {
            get { return edPassword.Modified; }
        }
		public string ProxyPassword
		{
			get { return edPassword.Text; }
			set { edPassword.Text = value; edPassword.Modified = false; if (edUser.TextLength > 0 && edPassword.TextLength > 0) chkCredentials.Checked = true; }
		}

		/// <summary>
		/// Clears old messages on the three fields that the mode governs, since a new mode can
		/// disable a field that still shows an error.
		/// </summary>
		private void rdoMode_ValueChanged(object sender, System.EventArgs e)
		{
			EnableProxyUIElements();
			error.SetError(edPACAddress, string.Empty);
			error.SetError(edAddress, string.Empty);
			error.SetError(edPort, string.Empty);
		}

		private void chkPAC_CheckedChanged(object sender, System.EventArgs e)
		{
			EnableProxyUIElements();
			error.SetError(edPACAddress, string.Empty);
		}
		private void chkProxyServer_CheckedChanged(object sender, System.EventArgs e)
		{
			EnableProxyUIElements();
			error.SetError(edAddress, string.Empty);
			error.SetError(edPort, string.Empty);
		}
		/// <summary>
		/// Example: in mode 2 with PAC checked and server unchecked, the three checkboxes and the
		/// PAC address are enabled, while the address, port, local-bypass and bypass-list controls
		/// are disabled. Credentials are enabled in modes 1 and 2, and their fields also need the
		/// box checked.
		/// </summary>
		private void EnableProxyUIElements()
		{
			chkWPAD.Enabled = chkPAC.Enabled = chkProxyServer.Enabled = (((int) rdoMode.Value) == 2);
			lblPACAddress.Enabled = edPACAddress.Enabled = chkPAC.Enabled && chkPAC.Checked;
			lblAddress.Enabled = edAddress.Enabled = lblPort.Enabled = edPort.Enabled = chkBypassForLocal.Enabled = lblBypassList.Enabled = edBypassList.Enabled = chkProxyServer.Enabled && chkProxyServer.Checked;
			chkCredentials.Enabled = (!(((int) rdoMode.Value) == 0));
			lblUser.Enabled = edUser.Enabled = lblPassword.Enabled = edPassword.Enabled = lblDomain.Enabled = edDomain.Enabled = chkCredentials.Enabled && chkCredentials.Checked;			
		}

		private void edPACAddress_TextChanged(object sender, System.EventArgs e)
		{
			error.SetError(edPACAddress, string.Empty);
		}

		private void edAddress_TextChanged(object sender, System.EventArgs e)
		{
			error.SetError(edAddress, string.Empty);
		}

		private void edPort_TextChanged(object sender, System.EventArgs e)
		{
			error.SetError(edPort, string.Empty);
		}

		private void chkCredentials_CheckedChanged(object sender, System.EventArgs e)
		{
			// Sets the credential fields' Enabled state from the checkbox alone, without calling
			// EnableProxyUIElements.
			lblUser.Enabled = edUser.Enabled = edPassword.Enabled = lblDomain.Enabled = lblPassword.Enabled = edDomain.Enabled = chkCredentials.Checked;
		}

		private void edUser_ValueChanged(object sender, System.EventArgs e)
		{
			// Passing null clears the ErrorProvider message, the same as an empty string.
			error.SetError(edUser, null);
		}

		private void edPassword_ValueChanged(object sender, System.EventArgs e)
		{
			error.SetError(edPassword, null);
		}

		/// <summary>
		/// Every check runs instead of stopping at the first failure, so each invalid field gets
		/// its own message. Setting e.Cancel stops the focus from leaving the control.
		/// </summary>
		private void ProxyConfigCtl_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{			
			// Validate PAC address and server address and port
			if (((int) rdoMode.Value) == 2)
			{
				if (chkPAC.Checked)
				{
					// The empty-text test comes first; the patterns themselves live in Util.
					if (edPACAddress.Text == string.Empty || !Regex.IsMatch(edPACAddress.Text, Util.RexUrl, RegexOptions.IgnoreCase))
					{
						error.SetError(edPACAddress, "Please enter a valid address (URL) for the proxy auto-configuration script. E.g. \"http://www.intranet/PACscript.pac\" or \"http://10.10.17.215/ProxyAutoConfig.pac\".");
						e.Cancel = true;
					}
				}

				if (chkProxyServer.Checked)
				{
					if (edAddress.Text == string.Empty || !Regex.IsMatch(edAddress.Text, Util.RexIpAddress, RegexOptions.IgnoreCase))
					{
						error.SetError(edAddress, "Please enter a valid address of the proxy server. E.g. \"10.10.17.174\" or \"corp.proxy\".");
						e.Cancel = true;
					}
					// The port is matched without IgnoreCase, unlike the two address checks.
					if (edPort.Text == string.Empty || !Regex.IsMatch(edPort.Text, Util.RexIpPort))
					{
						error.SetError(edPort, "Please enter a valid port number of the proxy server. E.g. 8080.");
						e.Cancel = true;
					}
				}
			}

			// Validate user credentials
			if (!(((int) rdoMode.Value) == 0) && chkCredentials.Checked)
			{
				// Only a half-filled pair fails. If both user and password are empty, validation
				// passes even with the credentials box checked.
				if (edUser.TextLength > 0 && edPassword.TextLength == 0)
				{
					error.SetError(edPassword, "Please specify a password.");
					e.Cancel = true;
				}
				if (edUser.TextLength == 0 && edPassword.TextLength > 0)
				{
					error.SetError(edUser, "Please specify a user name.");
					e.Cancel = true;
				}
			}
		}

		/// <summary>
		/// In design mode the enable logic is skipped, so the designer leaves every control's
		/// Enabled state as designed.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad (e);

			// Enable / disable fields if not design mode
			if (!(DesignMode || Settings.InDesignMode))
			{
				EnableProxyUIElements();
			}

		}
	}
}
