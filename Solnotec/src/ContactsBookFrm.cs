using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Solnotec
{
	/// <summary>
	/// The contacts book window around ContactsBookCtl. Closing only hides it, so the main form
	/// can show it again.
	/// </summary>
	public class ContactsBookFrm : System.Windows.Forms.Form
	{
		private ContactsBookCtl contactsBook;
		private System.ComponentModel.Container components = null;
		private bool initialized;

		public ContactsBookFrm()
		{
			InitializeComponent();
		}

		/// <summary>Shows the window, with contact highlighted (none when null).</summary>
		public void Show(Controller.InheritedContact contact)
		{
			if (!initialized)
			{
				initialized = true;
				contactsBook.Init();
			}
			Show();
			if (WindowState == FormWindowState.Minimized)
				WindowState = FormWindowState.Normal;
			BringToFront();
			if (contact == null || !contactsBook.HighlightContact(contact))
				contactsBook.UnhighlightAllContacts();
		}

		/// <summary>Shows the window with the panel for adding contacts open.</summary>
		public void ShowAdd()
		{
			if (!Visible)
				Show(null);
			contactsBook.ShowAdd();
		}

		protected override void OnClosing(CancelEventArgs e)
		{
			base.OnClosing(e);
			e.Cancel = true;
			Hide();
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
			this.contactsBook = new Solnotec.ContactsBookCtl();
			this.SuspendLayout();
			// 
			// contactsBook
			// 
			this.contactsBook.Dock = System.Windows.Forms.DockStyle.Fill;
			this.contactsBook.Name = "contactsBook";
			this.contactsBook.TabIndex = 0;
			// 
			// ContactsBookFrm
			// 
			this.ClientSize = new System.Drawing.Size(560, 480);
			this.Controls.Add(this.contactsBook);
			this.Name = "ContactsBookFrm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Contacts";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
