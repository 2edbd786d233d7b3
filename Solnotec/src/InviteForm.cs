/*
 * Collects a contact's first name, last name, alias, e-mail and an invitation message, checks
 * them, and on OK stores the contact in App.Controller.Contacts, inviting it through
 * App.Communicator first unless DoInvite was set false. The caller sets Message, Contact and
 * DoInvite, then shows the dialog. The editors all have CausesValidation false, so moving between
 * them raises no validation. InviteForm_Closing calls the four field checks directly before
 * anything is sent or stored. ed_ValueChanged clears a field's error icon as soon as it is edited.
 * TitleChangedEventArgs is a small event-argument type holding a title.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Infragistics.Win.Misc;
using Infragistics.Win;

namespace Solnotec
{
	/// <summary>
	/// Summary description for InviteForm.
	/// </summary>
	public class InviteForm : System.Windows.Forms.Form
	{
		private Infragistics.Win.Misc.UltraLabel lblInviteMsg;
		private Infragistics.Win.Misc.UltraLabel ultraLabel1;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor edAlias;
		private Infragistics.Win.Misc.UltraLabel ultraLabel2;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor edEmail;
		private Infragistics.Win.Misc.UltraButton btnInvite;
		private Infragistics.Win.Misc.UltraButton btnEdit;
		/// <summary>
		/// One ErrorProvider serves every editor; it keeps one message per control, keyed by the
		/// control passed to SetError.
		/// </summary>
		private System.Windows.Forms.ErrorProvider error;
		private Infragistics.Win.UltraWinToolTip.UltraToolTipManager ultraToolTipManager1;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor edFirstName;
		private Infragistics.Win.Misc.UltraLabel ultraLabel3;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor edLastName;
		private Infragistics.Win.Misc.UltraLabel ultraLabel4;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor edMessage;
		private Infragistics.Win.Misc.UltraLabel ultraLabel5;
		private System.ComponentModel.IContainer components;
		private Infragistics.Win.Misc.UltraButton btnMoreInfo;

		/// <summary>
		/// Write-only. It sets the text shown above the fields.
		/// </summary>
		public string Message { set { lblInviteMsg.Text = value; } }
		/// <summary>
		/// These read and write the editor text directly, so they return exactly what is typed,
		/// untrimmed.
		/// </summary>
		public string FirstName { get { return edFirstName.Text; } set { edFirstName.Text = value; } }
		public string LastName { get { return edLastName.Text; } set { edLastName.Text = value; } }
		public string Alias { get { return edAlias.Text; } set { edAlias.Text = value; } }
		public string Email { get { return edEmail.Text; } set { edEmail.Text = value; } }
		public string InvitationMessage { get { return edMessage.Text; } set { edMessage.Text = value; } }

		/// <summary>
		/// Fills the fields only when ContactObject is an InheritedContact. Otherwise the fields
		/// keep whatever they held.
		/// </summary>
		public IContact Contact 
		{
			get { return contact; }
			set
			{
				// The contact is kept even when the fields are not filled, because
				// IsAnotherContact and InviteForm_Closing compare against it.
				contact = value;
				if (contact.ContactObject is Controller.InheritedContact)
				{
					this.Email = ((Controller.InheritedContact)contact.ContactObject).Email;
					Alias = ((Controller.InheritedContact)contact.ContactObject).Alias;
					FirstName = ((Controller.InheritedContact)contact.ContactObject).FirstName;
					LastName = ((Controller.InheritedContact)contact.ContactObject).LastName;
				}
			}
		}

		/// <summary>
		/// Defaults to true. False makes closing with OK store the contact locally without sending
		/// an invitation.
		/// </summary>
		public bool DoInvite { set { doInvite = value;  } }

		/// <summary>
		/// Null until Contact is set; with null, Closing adds a new contact and any contact found
		/// by e-mail or alias counts as another.
		/// </summary>
		private IContact contact = null;

		private bool doInvite = true;

		public InviteForm()
		{
			InitializeComponent();
			// Must follow InitializeComponent, which creates edEmail; it caps typed addresses at
			// Persistor.EmailMaxLen characters.
			edEmail.MaxLength = Persistor.EmailMaxLen;
		}

		/// <summary>
		/// Centres the form on its owner within the owner's screen, as .NET's CenterParent does:
		/// Mono's centres it only, so beside an owner at the screen's edge it ran off the screen.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// Without an owner nothing is moved and the designer's CenterParent setting stays.
			if (Owner == null) return;
			Rectangle area = Screen.FromControl(Owner).WorkingArea;
			// Manual makes the framework keep the Location computed below.
			StartPosition = FormStartPosition.Manual;
			// Each axis is clamped to the working area. Example: an owner at Left 0 and Width 200
			// with this form 352 wide gives 0 + (200 - 352) / 2 = -76, and Max(area.Left 0, -76)
			// puts the form at 0.
			Location = new Point(Math.Max(area.Left, Math.Min(Owner.Left + (Owner.Width - Width) / 2, area.Right - Width)), Math.Max(area.Top, Math.Min(Owner.Top + (Owner.Height - Height) / 2, area.Bottom - Height)));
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
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(InviteForm));
			this.lblInviteMsg = new Infragistics.Win.Misc.UltraLabel();
			this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
			this.edAlias = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			this.ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
			this.edEmail = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			this.btnInvite = new Infragistics.Win.Misc.UltraButton();
			this.btnEdit = new Infragistics.Win.Misc.UltraButton();
			this.error = new System.Windows.Forms.ErrorProvider();
			this.ultraToolTipManager1 = new Infragistics.Win.UltraWinToolTip.UltraToolTipManager(this.components);
			this.edFirstName = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			this.ultraLabel3 = new Infragistics.Win.Misc.UltraLabel();
			this.edLastName = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			this.ultraLabel4 = new Infragistics.Win.Misc.UltraLabel();
			this.edMessage = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			this.ultraLabel5 = new Infragistics.Win.Misc.UltraLabel();
			this.btnMoreInfo = new Infragistics.Win.Misc.UltraButton();
			((System.ComponentModel.ISupportInitialize)(this.edAlias)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.edEmail)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.edFirstName)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.edLastName)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.edMessage)).BeginInit();
			this.SuspendLayout();
			// 
			// lblInviteMsg
			// 
			this.lblInviteMsg.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.lblInviteMsg.Location = new System.Drawing.Point(16, 16);
			this.lblInviteMsg.Name = "lblInviteMsg";
			this.lblInviteMsg.Size = new System.Drawing.Size(318, 72);
			this.lblInviteMsg.TabIndex = 0;
			this.lblInviteMsg.Text = "A message goes here";
			// 
			// ultraLabel1
			// 
			this.ultraLabel1.Location = new System.Drawing.Point(16, 150);
			this.ultraLabel1.Name = "ultraLabel1";
			this.ultraLabel1.Size = new System.Drawing.Size(64, 16);
			this.ultraLabel1.TabIndex = 5;
			this.ultraLabel1.Text = "Short &alias:";
			// 
			// edAlias
			// 
			this.edAlias.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.edAlias.CausesValidation = false;
			this.edAlias.Location = new System.Drawing.Point(80, 144);
			this.edAlias.Name = "edAlias";
			this.edAlias.Size = new System.Drawing.Size(166, 22);
			this.edAlias.TabIndex = 6;
			this.edAlias.Validating += new System.ComponentModel.CancelEventHandler(this.Alias_Validating);
			this.edAlias.ValueChanged += new System.EventHandler(this.ed_ValueChanged);
			// 
			// ultraLabel2
			// 
			this.ultraLabel2.Location = new System.Drawing.Point(16, 174);
			this.ultraLabel2.Name = "ultraLabel2";
			this.ultraLabel2.Size = new System.Drawing.Size(40, 16);
			this.ultraLabel2.TabIndex = 7;
			this.ultraLabel2.Text = "&Email:";
			// 
			// edEmail
			// 
			this.edEmail.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.edEmail.CausesValidation = false;
			this.edEmail.Location = new System.Drawing.Point(80, 168);
			this.edEmail.Name = "edEmail";
			this.edEmail.Size = new System.Drawing.Size(256, 22);
			this.edEmail.TabIndex = 8;
			this.edEmail.Validating += new System.ComponentModel.CancelEventHandler(this.Email_Validating);
			this.edEmail.ValueChanged += new System.EventHandler(this.ed_ValueChanged);
			// 
			// btnInvite
			// 
			this.btnInvite.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnInvite.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnInvite.Location = new System.Drawing.Point(166, 310);
			this.btnInvite.Name = "btnInvite";
			this.btnInvite.Size = new System.Drawing.Size(83, 23);
			this.btnInvite.TabIndex = 11;
			this.btnInvite.Text = "OK";
			// 
			// btnEdit
			// 
			this.btnEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnEdit.CausesValidation = false;
			this.btnEdit.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnEdit.Location = new System.Drawing.Point(254, 310);
			this.btnEdit.Name = "btnEdit";
			this.btnEdit.Size = new System.Drawing.Size(83, 23);
			this.btnEdit.TabIndex = 12;
			this.btnEdit.Text = "&Cancel";
			// 
			// error
			// 
			this.error.ContainerControl = this;
			// 
			// ultraToolTipManager1
			// 
			this.ultraToolTipManager1.ContainingControl = this;
			// 
			// edFirstName
			// 
			this.edFirstName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.edFirstName.CausesValidation = false;
			this.edFirstName.Location = new System.Drawing.Point(80, 96);
			this.edFirstName.Name = "edFirstName";
			this.edFirstName.Size = new System.Drawing.Size(256, 22);
			this.edFirstName.TabIndex = 2;
			this.edFirstName.Validating += new System.ComponentModel.CancelEventHandler(this.edFirstName_Validating);
			this.edFirstName.ValueChanged += new System.EventHandler(this.ed_ValueChanged);
			// 
			// ultraLabel3
			// 
			this.ultraLabel3.Location = new System.Drawing.Point(16, 102);
			this.ultraLabel3.Name = "ultraLabel3";
			this.ultraLabel3.Size = new System.Drawing.Size(64, 16);
			this.ultraLabel3.TabIndex = 1;
			this.ultraLabel3.Text = "&First name:";
			// 
			// edLastName
			// 
			this.edLastName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.edLastName.CausesValidation = false;
			this.edLastName.Location = new System.Drawing.Point(80, 120);
			this.edLastName.Name = "edLastName";
			this.edLastName.Size = new System.Drawing.Size(256, 22);
			this.edLastName.TabIndex = 4;
			this.edLastName.Validating += new System.ComponentModel.CancelEventHandler(this.edLastName_Validating);
			this.edLastName.ValueChanged += new System.EventHandler(this.ed_ValueChanged);
			// 
			// ultraLabel4
			// 
			this.ultraLabel4.Location = new System.Drawing.Point(16, 126);
			this.ultraLabel4.Name = "ultraLabel4";
			this.ultraLabel4.Size = new System.Drawing.Size(64, 16);
			this.ultraLabel4.TabIndex = 3;
			this.ultraLabel4.Text = "&Last name:";
			// 
			// edMessage
			// 
			this.edMessage.AcceptsReturn = true;
			this.edMessage.AcceptsTab = true;
			this.edMessage.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.edMessage.CausesValidation = false;
			this.edMessage.Location = new System.Drawing.Point(16, 216);
			this.edMessage.MaxLength = 1024;
			this.edMessage.Multiline = true;
			this.edMessage.Name = "edMessage";
			this.edMessage.Scrollbars = System.Windows.Forms.ScrollBars.Vertical;
			this.edMessage.Size = new System.Drawing.Size(320, 80);
			this.edMessage.TabIndex = 10;
			// 
			// ultraLabel5
			// 
			this.ultraLabel5.Location = new System.Drawing.Point(16, 198);
			this.ultraLabel5.Name = "ultraLabel5";
			this.ultraLabel5.Size = new System.Drawing.Size(136, 16);
			this.ultraLabel5.TabIndex = 9;
			this.ultraLabel5.Text = "Short invitation message:";
			// 
			// btnMoreInfo
			// 
			this.btnMoreInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			appearance1.Image = ((object)(resources.GetObject("appearance1.Image")));
			this.btnMoreInfo.Appearance = appearance1;
			this.btnMoreInfo.Location = new System.Drawing.Point(16, 310);
			this.btnMoreInfo.Name = "btnMoreInfo";
			this.btnMoreInfo.Size = new System.Drawing.Size(96, 23);
			this.btnMoreInfo.TabIndex = 13;
			this.btnMoreInfo.Text = "More Info...";
			this.btnMoreInfo.Click += new System.EventHandler(this.btnMoreInfo_Click);
			// 
			// InviteForm
			// 
			this.AcceptButton = this.btnInvite;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.CancelButton = this.btnEdit;
			this.CausesValidation = false;
			this.ClientSize = new System.Drawing.Size(352, 341);
			this.Controls.Add(this.btnMoreInfo);
			this.Controls.Add(this.ultraLabel5);
			this.Controls.Add(this.edMessage);
			this.Controls.Add(this.edLastName);
			this.Controls.Add(this.ultraLabel4);
			this.Controls.Add(this.edFirstName);
			this.Controls.Add(this.ultraLabel3);
			this.Controls.Add(this.btnEdit);
			this.Controls.Add(this.btnInvite);
			this.Controls.Add(this.edEmail);
			this.Controls.Add(this.ultraLabel2);
			this.Controls.Add(this.edAlias);
			this.Controls.Add(this.ultraLabel1);
			this.Controls.Add(this.lblInviteMsg);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(336, 344);
			this.Name = "InviteForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Invite";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.InviteForm_Closing);
			((System.ComponentModel.ISupportInitialize)(this.edAlias)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.edEmail)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.edFirstName)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.edLastName)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.edMessage)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Clears a field's error icon as soon as its text changes, so a stale message never stays
		/// next to corrected input.
		/// </summary>
		private void ed_ValueChanged(object sender, System.EventArgs e)
		{
			// Only the editors hook this handler, so the cast to Control holds.
			error.SetError((System.Windows.Forms.Control)sender, null);
		}

		/// <summary>
		/// Runs as edLastName's Validating handler and also directly from InviteForm_Closing, where
		/// sender is the form, so it reads LastName rather than sender.
		/// </summary>
		private void edLastName_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			string lastName = LastName;

			// Null or empty input is rejected before the pattern is tried.
			if (lastName == null || lastName.Length == 0 || !System.Text.RegularExpressions.Regex.IsMatch(lastName, Util.RexName))
			{
				error.SetError(edLastName, "Please enter a valid last name.");
				e.Cancel = true;
			}
		}

		/// <summary>
		/// Same rule as the last-name check: the same Util.RexName pattern with a different editor
		/// and message.
		/// </summary>
		private void edFirstName_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			string firstName = FirstName;

			if (firstName == null || firstName.Length == 0 || !System.Text.RegularExpressions.Regex.IsMatch(firstName, Util.RexName))
			{
				error.SetError(edFirstName, "Please enter a valid first name.");
				e.Cancel = true;
			}
		}

		private void Email_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// The format is checked first, and the two uniqueness lookups run only for an address
			// the pattern accepts.
			string email = this.Email;

			if (email == null || email.Length == 0 || !System.Text.RegularExpressions.Regex.IsMatch(email, Util.RexEMail))
			{
				error.SetError(edEmail, "Please enter a valid e-mail address.");
				e.Cancel = true;
			}
			else
			{
				// Both duplicate checks run. ErrorProvider keeps one message per control, so the
				// own-address message replaces the existing-contact one when both apply.
				if(IsAnotherContact(App.Controller.Contacts.GetContactByEmail(email)))
				{
					error.SetError(edEmail, "Contact with this email already exists. Please enter unique email.");
					e.Cancel = true;
				}
				// Looks among the user's own e-mail addresses; a match is rejected even if no
				// contact holds it.
				Controller.InheritedEmail inheritedEmail = App.Controller.Emails.FindByEmail(email);
				if(inheritedEmail != null)
				{
					error.SetError(edEmail,string.Format("The email you're trying to invite, '{0}', is one of your own.\r\nPlease see the Help topic on registration and emails.", email));
					e.Cancel = true;
				}
			}
		}
		/// <summary>
		/// The alias must match Util.RexAlias and must not belong to a contact other than the one
		/// being edited. There is no own-address check as there is for e-mail.
		/// </summary>
		private void Alias_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			string alias = Alias;

			if (alias == null || alias.Length == 0 || !System.Text.RegularExpressions.Regex.IsMatch(alias, Util.RexAlias))
			{
				error.SetError(edAlias, "Please enter a valid alias.");
				e.Cancel = true;
			}
			else
			{
				if(IsAnotherContact(App.Controller.Contacts.GetContactByAlias(alias)))
				{
					error.SetError(edAlias, "Contact with this alias already exists. Please enter unique alias.");
					e.Cancel = true;
				}
			}
		}

		/// <summary>Whether a contact found by e-mail or alias is another one than the contact this form edits.</summary>
		private bool IsAnotherContact(object found)
		{
			// The comparisons are by reference. Example: the form edits contact C whose
			// ContactObject is X. A lookup that returns X gives false, one that returns another
			// object Y gives true, and with no contact set any non-null result gives true.
			return found != null && found != (object)contact && (contact == null || found != (object)contact.ContactObject);
		}

		private void btnMoreInfo_Click(object sender, System.EventArgs e)
		{
			// Opens the topic "html/hs4.htm" in the help file.
			Help.ShowHelp(this, Settings.HelpFile, HelpNavigator.Topic, string.Format("html/hs{0}.htm", "4"));
		}

		/// <summary>
		/// Runs only when the dialog closes with a result other than Cancel. Setting e.Cancel keeps
		/// the dialog open with the entries intact.
		/// </summary>
		private void InviteForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (this.DialogResult == DialogResult.Cancel)
			{
				return;
			}
			// All four checks share one e, so each field gets its own error icon. None resets
			// e.Cancel to false, so any single failure blocks the close.
			edFirstName_Validating(sender, e);
			edLastName_Validating(sender, e);
			Alias_Validating(sender, e);
			Email_Validating(sender, e);

			if(e.Cancel)
			{
				MessageBox.Show(this, "Some of the information you entered is incorrect.\r\nPlace your mouse over the red exclamation marks to see the problem.", "Please correct the information and try again", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			// With doInvite false nothing is sent and the summary is null, so the branches below
			// store the typed values with status ToBeInvited.
			Solnotec.AccompliceService.NameValue[] invitationSummary = doInvite ? App.Communicator.InviteUser(Email, FirstName, LastName, InvitationMessage) : null;
			// An existing InheritedContact is updated in place. Anything else, including no
			// contact, leads to a new entry.
			Controller.InheritedContact ic = contact != null && contact.ContactObject != null ? contact.ContactObject as Controller.InheritedContact: null;
			if((ic == null))
			{
				// The new entry is filled in first and handed to AddContact afterwards.
				ic = App.Controller.Contacts.NewContact();
				// When the server returns a summary, its id, e-mail, names and status replace the
				// typed ones. Only the alias always comes from the form.
				if( invitationSummary != null && invitationSummary.Length > 0 )
				{
					// Each value is looked up by key in the summary. The invitation message is not
					// stored on this path, unlike the branch that uses the typed values.
					ic.PublicId = Communicator.GetNameValueByName(invitationSummary, "Id").ToString();
					ic.Alias = Alias;
					ic.Email = Communicator.GetNameValueByName(invitationSummary, "Email").ToString();
					ic.FirstName = Communicator.GetNameValueByName(invitationSummary, "First").ToString();
					ic.LastName = Communicator.GetNameValueByName(invitationSummary, "Last").ToString();
					ic.Validated = Communicator.UserStatusFromServer(invitationSummary);
				} 
				else
				{
					// Also reached when InviteUser returns null or an empty array, so such a
					// summary still stores the typed values with status ToBeInvited.
					ic.Alias = Alias;
					ic.Email = Email;
					ic.FirstName = FirstName;
					ic.LastName = LastName;
					ic.Validated = Controller.ContactStatus.ToBeInvited;
					ic.Invitation = InvitationMessage;
				}
				App.Controller.Contacts.AddContact(ic);
				// Callers reading Contact after OK get the newly added entry.
				contact = ic;
			}
			else
			{
				// Same mapping as for a new contact, applied to the existing entry in place; no
				// AddContact is needed, and contact stays as the caller set it.
				if( invitationSummary != null && invitationSummary.Length > 0 )
				{
					ic.PublicId = Communicator.GetNameValueByName(invitationSummary, "Id").ToString();					
					ic.Alias = Alias;
					ic.Email = Communicator.GetNameValueByName(invitationSummary, "Email").ToString();
					ic.FirstName = Communicator.GetNameValueByName(invitationSummary, "First").ToString();
					ic.LastName = Communicator.GetNameValueByName(invitationSummary, "Last").ToString();
					ic.Validated = Communicator.UserStatusFromServer(invitationSummary);
				} 
				else
				{
					ic.Alias = Alias;
					ic.Email = Email;
					ic.FirstName = FirstName;
					ic.LastName = LastName;
					ic.Validated = Controller.ContactStatus.ToBeInvited;
					ic.Invitation = InvitationMessage;
				}
			}
		}
	}

	/// <summary>
	/// Carries a title that is fixed at construction.
	/// </summary>
	public class TitleChangedEventArgs : EventArgs 
	{
		private string newTitle;

		/// <summary>
		/// The title is stored as given, null included; there is no setter, so it cannot change
		/// afterwards.
		/// </summary>
		public TitleChangedEventArgs(string newTitle)
		{
			this.newTitle = newTitle;
		}

		public string NewTitle { get { return newTitle; } }
	}
}
