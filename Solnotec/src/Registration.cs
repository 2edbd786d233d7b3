/*
 * Shows a modal registration dialog that collects the user's name, alias and email addresses
 * through an embedded contact control and, in debug mode only, lets the server address be typed
 * in. Callers read and write the details through pass-through properties that keep no copy in the
 * form. Register closes the dialog with OK only when the contact control validates. Any other
 * close asks for confirmation first. Links in the instructions open help topics or outside pages.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Infragistics.Win; 
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinListBar;
using Infragistics.Win.FormattedLinkLabel;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinEditors;

namespace Solnotec
{
	/// <summary>
	/// Summary description for Registration.
	/// </summary>
	public class Registration : System.Windows.Forms.Form
	{
        private UltraLabel ultraLabel1;
        private UltraButton btnRegister;
		/// <summary>
		/// Holds every user detail the dialog collects, and its Validate result decides whether
		/// Register can close the dialog.
		/// </summary>
		private ContactInfoCtl contactInfo;
        private System.Windows.Forms.ErrorProvider error;
        private UltraButton btnCancel;
        /// <summary>
        /// Docked at the top of the group box and hidden by the designer; only the constructor's
        /// debug branch shows and enables it.
        /// </summary>
        private System.Windows.Forms.ComboBox comboUri;
        private System.Windows.Forms.Panel pnlBottomButtons;
        private Infragistics.Win.FormattedLinkLabel.UltraFormattedLinkLabel lnkTopInstructions;
        private UltraButton btnMoreInfo;
        private UltraGroupBox grpAll;

        //User details
        public string FirstName
        {
            // Each of these pass-through properties reads and writes the control directly, so
            // values set before the dialog is shown appear in its fields, and values read
            // afterwards reflect the user's edits.
            set { contactInfo.FirstName = value; }
            get { return contactInfo.FirstName; }
        }
        public string LastName
        {
            set { contactInfo.LastName = value; }
            get { return contactInfo.LastName; }
        }
        public string Alias
        {
            set { contactInfo.Alias = value; }
            get { return contactInfo.Alias; }
        }
        public string ServerURI
        {
            set { comboUri.Text = value; }
            // Only the getter trims. The setter stores the text as given.
            get { return comboUri.Text.Trim(); }
        }
        public IDictionary Emails
        {
            set { contactInfo.Emails = value; }
            get { return contactInfo.Emails; }
        }
        private System.ComponentModel.Container components = null;


		/// <summary>
		/// InitializeComponent must run first because it creates comboUri, which the debug branch
		/// below fills in.
		/// </summary>
		public Registration()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			if (Solnotec.Settings.DebugMode)
			{
                comboUri.Visible = true;
				comboUri.Enabled = true;
				string user = Environment.UserName.ToString();
				// The per-user key, "<user>ServerUri", takes precedence over the shared
				// "ServerUri" key. If neither is set, the combo keeps its current text.
				string debugUri = System.Configuration.ConfigurationSettings.AppSettings[user + "ServerUri"];
				if(debugUri != null)
				{
					comboUri.Text = debugUri;
				}
				else
				{
					debugUri = System.Configuration.ConfigurationSettings.AppSettings["ServerUri"];
					if(debugUri != null)
					{
						comboUri.Text = debugUri;
					}
				}
			}
			else
			{
				// Outside debug mode the address cannot be edited, so ServerURI returns only what
				// a caller set through its setter, or an empty string.
				comboUri.Visible = false;
				comboUri.Enabled = false;
                comboUri.Height = 0;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The null check skips disposal when no component container was created.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Registration));
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            this.btnRegister = new Infragistics.Win.Misc.UltraButton();
            this.error = new System.Windows.Forms.ErrorProvider();
            this.contactInfo = new Solnotec.ContactInfoCtl();
            this.btnCancel = new Infragistics.Win.Misc.UltraButton();
            this.comboUri = new System.Windows.Forms.ComboBox();
            this.lnkTopInstructions = new Infragistics.Win.FormattedLinkLabel.UltraFormattedLinkLabel();
            this.pnlBottomButtons = new System.Windows.Forms.Panel();
            this.btnMoreInfo = new Infragistics.Win.Misc.UltraButton();
            this.grpAll = new Infragistics.Win.Misc.UltraGroupBox();
            this.pnlBottomButtons.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grpAll)).BeginInit();
            this.grpAll.SuspendLayout();
            this.SuspendLayout();
            // 
            // ultraLabel1
            // 
            appearance10.BackColor = System.Drawing.Color.Transparent;
            appearance10.FontData.BoldAsString = "True";
            this.ultraLabel1.Appearance = appearance10;
            this.ultraLabel1.CausesValidation = false;
            this.ultraLabel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.ultraLabel1.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ultraLabel1.ImageTransparentColor = System.Drawing.Color.Empty;
            this.ultraLabel1.Location = new System.Drawing.Point(1, 21);
            this.ultraLabel1.Name = "ultraLabel1";
            this.ultraLabel1.Padding = new System.Drawing.Size(10, 10);
            this.ultraLabel1.Size = new System.Drawing.Size(552, 40);
            this.ultraLabel1.TabIndex = 1;
            this.ultraLabel1.Text = "Welcome to the Accomplice Activity Management System!";
            // 
            // btnRegister
            // 
            this.btnRegister.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRegister.Location = new System.Drawing.Point(240, 12);
            this.btnRegister.Name = "btnRegister";
            this.btnRegister.Size = new System.Drawing.Size(148, 23);
            this.btnRegister.TabIndex = 1;
            this.btnRegister.Text = "Register and Continue";
            this.btnRegister.Click += new System.EventHandler(this.btnRegister_Click);
            // 
            // error
            // 
            this.error.ContainerControl = this;
            // 
            // contactInfo
            // 
            this.contactInfo.Alias = "";
            this.contactInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.contactInfo.BackColor = System.Drawing.Color.Transparent;
            this.contactInfo.DockPadding.Left = 10;
            this.contactInfo.DockPadding.Right = 16;
            this.contactInfo.FirstName = "";
            this.contactInfo.LastName = "";
            this.contactInfo.Location = new System.Drawing.Point(1, 320);
            this.contactInfo.Modified = false;
            this.contactInfo.Name = "contactInfo";
            this.contactInfo.ResendCodeVisible = false;
            this.contactInfo.Size = new System.Drawing.Size(552, 247);
            this.contactInfo.TabIndex = 3;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.CausesValidation = false;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(416, 12);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(112, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel and Exit";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // comboUri
            // 
            this.comboUri.CausesValidation = false;
            this.comboUri.Dock = System.Windows.Forms.DockStyle.Top;
            this.comboUri.Enabled = false;
            this.comboUri.Location = new System.Drawing.Point(1, 0);
            this.comboUri.Name = "comboUri";
            this.comboUri.Size = new System.Drawing.Size(552, 21);
            this.comboUri.TabIndex = 0;
            this.comboUri.Visible = false;
            // 
            // lnkTopInstructions
            // 
            appearance9.BackColor = System.Drawing.Color.Transparent;
            appearance9.FontData.Name = "Tahoma";
            appearance9.FontData.SizeInPoints = 9.75F;
            this.lnkTopInstructions.Appearance = appearance9;
            this.lnkTopInstructions.CausesValidation = false;
            this.lnkTopInstructions.Dock = System.Windows.Forms.DockStyle.Top;
            this.lnkTopInstructions.Location = new System.Drawing.Point(1, 61);
            this.lnkTopInstructions.Name = "lnkTopInstructions";
            this.lnkTopInstructions.Padding = new System.Drawing.Size(10, 0);
            this.lnkTopInstructions.Size = new System.Drawing.Size(552, 263);
            this.lnkTopInstructions.TabIndex = 2;
            this.lnkTopInstructions.TabStop = true;
            this.lnkTopInstructions.Value = @"Ok, you’ve installed Accomplice and you’ll soon be reaping the benefits. But pay attention to this first, because if there’s one thing you need to know about Accomplice, it’s this: " +
                @"<br/><br/>Accomplice is a desktop application, which means that any Accomplice data (activities, notes, contacts, etc) that you create here will be saved here (on this PC or U3 Smart drive) – nowhere else. So if you want to use this data on a different PC (or U3 Smart drive) later, be sure to <a href=""MOVE_DATA"">take it with you</a> – don’t just register Accomplice elsewhere and expect your data to magically get there. " +
                @"<br/><br/> Before we begin, we need to create a database to hold your data." +
                @"<br/><br/>We will also need to register you on our servers. <a href=""http://www.product-site.example/privacy.html"">Your privacy will be strictly respected</a>." +
                @"<br/><br/>You'll need at least one valid email address to complete registration. You may wish to add more, to make it easier for people who know you by those addresses to share activities and notes with you. We'll send a <a href=""VERIFICATION_CODE"">verification code</a> to every email address you add.";
            this.lnkTopInstructions.LinkClicked += new Infragistics.Win.FormattedLinkLabel.LinkClickedEventHandler(this.lnkTopInstructions_LinkClicked);
            // 
            // pnlBottomButtons
            // 
            this.pnlBottomButtons.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.pnlBottomButtons.BackColor = System.Drawing.Color.Transparent;
            this.pnlBottomButtons.CausesValidation = false;
            this.pnlBottomButtons.Controls.Add(this.btnMoreInfo);
            this.pnlBottomButtons.Controls.Add(this.btnRegister);
            this.pnlBottomButtons.Controls.Add(this.btnCancel);
            this.pnlBottomButtons.Location = new System.Drawing.Point(1, 519);
            this.pnlBottomButtons.Name = "pnlBottomButtons";
            this.pnlBottomButtons.Size = new System.Drawing.Size(552, 48);
            this.pnlBottomButtons.TabIndex = 4;
            // 
            // btnMoreInfo
            // 
            this.btnMoreInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            appearance3.Image = ((object)(resources.GetObject("appearance3.Image")));
            this.btnMoreInfo.Appearance = appearance3;
            this.btnMoreInfo.CausesValidation = false;
            this.btnMoreInfo.Location = new System.Drawing.Point(14, 12);
            this.btnMoreInfo.Name = "btnMoreInfo";
            this.btnMoreInfo.Size = new System.Drawing.Size(116, 23);
            this.btnMoreInfo.TabIndex = 0;
            this.btnMoreInfo.Text = "Tell Me More...";
            this.btnMoreInfo.Click += new System.EventHandler(this.btnMoreInfo_Click);
            // 
            // grpAll
            // 
            appearance4.AlphaLevel = ((short)(192));
            appearance4.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance4.ImageBackground")));
            appearance4.ImageBackgroundAlpha = Infragistics.Win.Alpha.Transparent;
            this.grpAll.Appearance = appearance4;
            this.grpAll.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.Etched;
            this.grpAll.Controls.Add(this.pnlBottomButtons);
            this.grpAll.Controls.Add(this.contactInfo);
            this.grpAll.Controls.Add(this.lnkTopInstructions);
            this.grpAll.Controls.Add(this.ultraLabel1);
            this.grpAll.Controls.Add(this.comboUri);
            this.grpAll.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpAll.Location = new System.Drawing.Point(0, 0);
            this.grpAll.Name = "grpAll";
            this.grpAll.Size = new System.Drawing.Size(554, 568);
            this.grpAll.TabIndex = 10;
            // 
            // Registration
            // 
            this.AcceptButton = this.btnRegister;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(554, 568);
            this.Controls.Add(this.grpAll);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Registration";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Accomplice Registration";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.Registration_Closing);
            this.Validating += new System.ComponentModel.CancelEventHandler(this.Registration_Validating);
            this.pnlBottomButtons.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grpAll)).EndInit();
            this.grpAll.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

        /// <summary>
        /// Also runs on Enter, because btnRegister is the AcceptButton. Setting DialogResult on a
        /// modal form closes it, and Registration_Closing then sees OK and closes without asking.
        /// </summary>
        private void btnRegister_Click(object sender, System.EventArgs e)
        {
            //Validate all
            if (contactInfo.Validate())
            {
                // Only valid contact details close the dialog; otherwise the form stays open.
                DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// When the dialog is closed by Cancel, Escape or the title bar close button, the result
        /// reaching here is Cancel.
        /// </summary>
        private void Registration_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Only an OK result closes without asking. Cancel, which the title bar close button
            // and the Cancel button both produce, gets a confirmation first, and answering No
            // keeps the dialog open.
            if (DialogResult == DialogResult.Cancel
                || DialogResult == DialogResult.None)
            {
                // User triggered close, explicitly clicked cancel
                // or attempted OK click with invalid data
                if (MessageBox.Show(this,
                    "Are you sure that you want to cancel your registration with Accomplice?",
                    "Accomplice", MessageBoxButtons.YesNo) == DialogResult.No)
                {
                    // User doesn't want to cancel
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// btnCancel has CausesValidation off, so invalid contact details cannot stop this close.
        /// </summary>
        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            // The close goes through Registration_Closing, which asks for confirmation.
            this.Close();
        }

        private void lnkTopInstructions_LinkClicked(object sender, Infragistics.Win.FormattedLinkLabel.LinkClickedEventArgs e)
        {
            // Stop the label from opening the link itself. MOVE_DATA and VERIFICATION_CODE are
            // help topic keys, not URLs.
            e.OpenLink = false;
            // LinkRef is the href of the clicked anchor in lnkTopInstructions.Value.
            switch (e.LinkRef)
            {
                case "MOVE_DATA":
                    // The topic path built here is "html/hs68.htm".
                    System.Windows.Forms.Help.ShowHelp(this, Settings.HelpFile, System.Windows.Forms.HelpNavigator.Topic,
                        string.Format("html/hs{0}.htm", "68"));
                    break;

                case "VERIFICATION_CODE":
                    // Builds the topic path "html/hs196.htm" in the same help file.
                    System.Windows.Forms.Help.ShowHelp(this, Settings.HelpFile, System.Windows.Forms.HelpNavigator.Topic,
                        string.Format("html/hs{0}.htm", "196"));
                    break;

                // Any other reference, such as the privacy page address in the instructions, is
                // passed to the browser launcher.
                default: // assume it's a hyperlink
                    Util.StartProcess(e.LinkRef, "Error launching a browser",
                        "Go To " + e.LinkRef);
                    break;
            }
        }

        /// <summary>
        /// Runs without validating, because btnMoreInfo has CausesValidation off.
        /// </summary>
        private void btnMoreInfo_Click(object sender, System.EventArgs e)
        {
            // This opens the same topic as the verification code link, "html/hs196.htm".
            System.Windows.Forms.Help.ShowHelp(this, Settings.HelpFile, System.Windows.Forms.HelpNavigator.Topic,
                string.Format("html/hs{0}.htm", "196"));
        }

        /// <summary>
        /// Gets its result by passing this form to Util.ValidateAllControls.
        /// </summary>
        private bool ValidateAll()
        {
            return Util.ValidateAllControls(this);
        }

        /// <summary>
        /// Uses the same contactInfo.Validate check as btnRegister_Click, so the form-level and
        /// button-level rules stay the same.
        /// </summary>
        private void Registration_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Validation of the form is cancelled whenever the contact details are invalid.
            e.Cancel = !contactInfo.Validate();
        }
	}
}
