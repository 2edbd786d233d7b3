/*
 * Edits the user's first name, last name, alias and a table of e-mail addresses, with Modified
 * tracking whether anything changed. The address table stays private: the Emails setter copies a
 * dictionary in and the getter hands back a copy. Every button handler edits the table, then calls
 * Changed to set Modified and redraw the list. A caller typically loads with
 * InitializeFromAppIdentity, calls Validate, and then reads the properties back.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Solnotec
{
	/// <summary>
	/// Edits the user's names and e-mail addresses. Emails maps each address to its
	/// Controller.EmailStatus, or to the verification code the user typed for it; marking an
	/// address New again asks the service to resend its code.
	/// </summary>
	public class ContactInfoCtl : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label lblFirstName;
		private System.Windows.Forms.TextBox txtFirstName;
		private System.Windows.Forms.Label lblLastName;
		private System.Windows.Forms.TextBox txtLastName;
		private System.Windows.Forms.Label lblAlias;
		private System.Windows.Forms.TextBox txtAlias;
		private System.Windows.Forms.ListView lstEmails;
		private System.Windows.Forms.ColumnHeader colEmail;
		private System.Windows.Forms.ColumnHeader colStatus;
		private System.Windows.Forms.TextBox txtInput;
		private System.Windows.Forms.Button btnAdd;
		private System.Windows.Forms.Button btnCode;
		private System.Windows.Forms.Button btnRemove;
		private System.Windows.Forms.Button btnResend;
		private System.ComponentModel.Container components = null;

		private Hashtable emails = new Hashtable();
		private bool modified;
		private static readonly Regex emailPattern = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s]+$");

		public ContactInfoCtl()
		{
			InitializeComponent();
			txtFirstName.TextChanged += new EventHandler(Field_TextChanged);
			txtLastName.TextChanged += new EventHandler(Field_TextChanged);
			txtAlias.TextChanged += new EventHandler(Field_TextChanged);
		}

		public string FirstName
		{
			// Getters trim, so a name made only of spaces reads as empty and fails Validate.
			get { return txtFirstName.Text.Trim(); }
			set { txtFirstName.Text = value; }
		}

		public string LastName
		{
			get { return txtLastName.Text.Trim(); }
			set { txtLastName.Text = value; }
		}

		public string Alias
		{
			get { return txtAlias.Text.Trim(); }
			set { txtAlias.Text = value; }
		}

		/// <summary>A copy: address to Controller.EmailStatus, or to a typed verification code.</summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IDictionary Emails
		{
			get { return (Hashtable)emails.Clone(); }
			set
			{
				// A null value gives an empty table. The list is redrawn, but Modified is left as
				// it was.
				emails = value == null ? new Hashtable() : new Hashtable(value);
				ShowEmails();
			}
		}

		/// <summary>Whether anything was edited since it was last set false.</summary>
		public bool Modified
		{
			get { return modified; }
			set { modified = value; }
		}

		public bool ResendCodeVisible
		{
			get { return btnResend.Visible; }
			set { btnResend.Visible = value; }
		}

		public void InitializeFromAppIdentity()
		{
			FirstName = App.Identity.FirstName;
			LastName = App.Identity.LastName;
			Alias = App.Identity.Alias;
			Emails = App.Identity.Emails;
			// Cleared last because setting the three text boxes raises TextChanged, which sets it
			// true.
			modified = false;
		}

		/// <summary>Names and at least one address are required; tells the user what is missing.</summary>
		public new bool Validate()
		{
			string problem = null;
			Control focus = null;
			// Checks run in this order, and only the first missing item is reported. Its box gets
			// the focus after the message.
			if (FirstName == "") { problem = "Please enter your first name."; focus = txtFirstName; }
			else if (LastName == "") { problem = "Please enter your last name."; focus = txtLastName; }
			else if (Alias == "") { problem = "Please enter the name others will see (alias)."; focus = txtAlias; }
			else if (ActiveEmailCount() == 0) { problem = "Please add at least one e-mail address."; focus = txtInput; }
			if (problem == null)
				return true;
			MessageBox.Show(this, problem, "Contact Information", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			focus.Focus();
			return false;
		}

		private int ActiveEmailCount()
		{
			int n = 0;
			// Anything not marked Deleted counts, a typed code included. Example: {a: Verified, b:
			// Deleted, c: "1234"} gives 2.
			foreach (object status in emails.Values)
				if (!(status is Controller.EmailStatus) || (Controller.EmailStatus)status != Controller.EmailStatus.Deleted)
					n++;
			return n;
		}

		private void ShowEmails()
		{
			lstEmails.Items.Clear();
			foreach (DictionaryEntry de in emails)
			{
				// A string value is a verification code, shown as "Code entered" rather than the
				// code itself; a status shows its enum name. Rows follow the Hashtable's
				// enumeration order, not the order in which addresses were added.
				string status = de.Value is string ? "Code entered" : de.Value.ToString();
				lstEmails.Items.Add(new ListViewItem(new string[] { (string)de.Key, status }));
			}
		}

		private string SelectedEmail
		{
			// The first column's text is the address key, and with MultiSelect off there is at
			// most one selection.
			get { return lstEmails.SelectedItems.Count == 0 ? null : lstEmails.SelectedItems[0].Text; }
		}

		private void Changed()
		{
			modified = true;
			ShowEmails();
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
			this.lblFirstName = new System.Windows.Forms.Label();
			this.txtFirstName = new System.Windows.Forms.TextBox();
			this.lblLastName = new System.Windows.Forms.Label();
			this.txtLastName = new System.Windows.Forms.TextBox();
			this.lblAlias = new System.Windows.Forms.Label();
			this.txtAlias = new System.Windows.Forms.TextBox();
			this.lstEmails = new System.Windows.Forms.ListView();
			this.colEmail = new System.Windows.Forms.ColumnHeader();
			this.colStatus = new System.Windows.Forms.ColumnHeader();
			this.txtInput = new System.Windows.Forms.TextBox();
			this.btnAdd = new System.Windows.Forms.Button();
			this.btnCode = new System.Windows.Forms.Button();
			this.btnRemove = new System.Windows.Forms.Button();
			this.btnResend = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblFirstName
			// 
			this.lblFirstName.Location = new System.Drawing.Point(0, 4);
			this.lblFirstName.Name = "lblFirstName";
			this.lblFirstName.Size = new System.Drawing.Size(80, 20);
			this.lblFirstName.Text = "First name:";
			// 
			// txtFirstName
			// 
			this.txtFirstName.Location = new System.Drawing.Point(84, 2);
			this.txtFirstName.MaxLength = 100;
			this.txtFirstName.Name = "txtFirstName";
			this.txtFirstName.Size = new System.Drawing.Size(200, 20);
			this.txtFirstName.TabIndex = 0;
			// 
			// lblLastName
			// 
			this.lblLastName.Location = new System.Drawing.Point(0, 30);
			this.lblLastName.Name = "lblLastName";
			this.lblLastName.Size = new System.Drawing.Size(80, 20);
			this.lblLastName.Text = "Last name:";
			// 
			// txtLastName
			// 
			this.txtLastName.Location = new System.Drawing.Point(84, 28);
			this.txtLastName.MaxLength = 100;
			this.txtLastName.Name = "txtLastName";
			this.txtLastName.Size = new System.Drawing.Size(200, 20);
			this.txtLastName.TabIndex = 1;
			// 
			// lblAlias
			// 
			this.lblAlias.Location = new System.Drawing.Point(0, 56);
			this.lblAlias.Name = "lblAlias";
			this.lblAlias.Size = new System.Drawing.Size(80, 20);
			this.lblAlias.Text = "Alias:";
			// 
			// txtAlias
			// 
			this.txtAlias.Location = new System.Drawing.Point(84, 54);
			this.txtAlias.MaxLength = 32;
			this.txtAlias.Name = "txtAlias";
			this.txtAlias.Size = new System.Drawing.Size(200, 20);
			this.txtAlias.TabIndex = 2;
			// 
			// lstEmails
			// 
			this.lstEmails.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.lstEmails.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this.colEmail, this.colStatus });
			this.lstEmails.FullRowSelect = true;
			this.lstEmails.HideSelection = false;
			this.lstEmails.Location = new System.Drawing.Point(0, 110);
			this.lstEmails.MultiSelect = false;
			this.lstEmails.Name = "lstEmails";
			this.lstEmails.Size = new System.Drawing.Size(210, 80);
			this.lstEmails.TabIndex = 3;
			this.lstEmails.View = System.Windows.Forms.View.Details;
			this.colEmail.Text = "E-mail";
			this.colEmail.Width = 140;
			this.colStatus.Text = "Status";
			this.colStatus.Width = 70;
			// 
			// txtInput
			// 
			this.txtInput.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.txtInput.Location = new System.Drawing.Point(0, 84);
			this.txtInput.Name = "txtInput";
			this.txtInput.Size = new System.Drawing.Size(210, 20);
			this.txtInput.TabIndex = 4;
			// 
			// btnAdd
			// 
			this.btnAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnAdd.Location = new System.Drawing.Point(216, 82);
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Size = new System.Drawing.Size(96, 23);
			this.btnAdd.TabIndex = 5;
			this.btnAdd.Text = "Add Address";
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			// 
			// btnCode
			// 
			this.btnCode.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCode.Location = new System.Drawing.Point(216, 110);
			this.btnCode.Name = "btnCode";
			this.btnCode.Size = new System.Drawing.Size(96, 23);
			this.btnCode.TabIndex = 6;
			this.btnCode.Text = "Enter Code";
			this.btnCode.Click += new System.EventHandler(this.btnCode_Click);
			// 
			// btnRemove
			// 
			this.btnRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnRemove.Location = new System.Drawing.Point(316, 110);
			this.btnRemove.Name = "btnRemove";
			this.btnRemove.Size = new System.Drawing.Size(80, 23);
			this.btnRemove.TabIndex = 7;
			this.btnRemove.Text = "Remove";
			this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
			// 
			// btnResend
			// 
			this.btnResend.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnResend.Location = new System.Drawing.Point(316, 82);
			this.btnResend.Name = "btnResend";
			this.btnResend.Size = new System.Drawing.Size(80, 23);
			this.btnResend.TabIndex = 8;
			this.btnResend.Text = "Resend Code";
			this.btnResend.Click += new System.EventHandler(this.btnResend_Click);
			// 
			// ContactInfoCtl
			// 
			this.Controls.Add(this.btnResend);
			this.Controls.Add(this.btnRemove);
			this.Controls.Add(this.btnCode);
			this.Controls.Add(this.btnAdd);
			this.Controls.Add(this.txtInput);
			this.Controls.Add(this.lstEmails);
			this.Controls.Add(this.txtAlias);
			this.Controls.Add(this.lblAlias);
			this.Controls.Add(this.txtLastName);
			this.Controls.Add(this.lblLastName);
			this.Controls.Add(this.txtFirstName);
			this.Controls.Add(this.lblFirstName);
			this.Name = "ContactInfoCtl";
			this.Size = new System.Drawing.Size(400, 194);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		private void Field_TextChanged(object sender, EventArgs e)
		{
			modified = true;
		}

		private void btnAdd_Click(object sender, EventArgs e)
		{
			string email = txtInput.Text.Trim();
			if (!emailPattern.IsMatch(email))
			{
				MessageBox.Show(this, "\"" + email + "\" is not an e-mail address.", "Contact Information", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			// A new address, or one marked Deleted, becomes New. An address already present keeps
			// its status or typed code.
			if (!emails.Contains(email) || Equals(emails[email], Controller.EmailStatus.Deleted))
				emails[email] = Controller.EmailStatus.New;
			txtInput.Text = "";
			Changed();
		}

		/// <summary>The text in the input box is the code received for the selected address.</summary>
		private void btnCode_Click(object sender, EventArgs e)
		{
			string email = SelectedEmail, code = txtInput.Text.Trim();
			if (email == null || code == "")
			{
				MessageBox.Show(this, "Select the address, type the code you received for it, then click Enter Code.", "Contact Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}
			// The code replaces whatever status that address had.
			emails[email] = code;
			txtInput.Text = "";
			Changed();
		}

		private void btnRemove_Click(object sender, EventArgs e)
		{
			string email = SelectedEmail;
			if (email == null)
				return;
			// The entry is dropped from the table, not marked Deleted, so Emails no longer lists
			// it.
			emails.Remove(email);
			Changed();
		}

		private void btnResend_Click(object sender, EventArgs e)
		{
			string email = SelectedEmail;
			// Verified addresses are left alone. Any other value, a typed code included, is
			// replaced by New.
			if (email == null || Equals(emails[email], Controller.EmailStatus.Verified))
				return;
			emails[email] = Controller.EmailStatus.New;
			Changed();
		}
	}
}
