/*
 * Shows every contact in a checked list with All, None, OK and Cancel buttons, and reports the
 * selection as checked or unchecked contacts or ids. Init fills the list in sorted order and
 * applies a selection, either checking the given contacts or unchecking them. It also keeps its
 * arguments so that Cancel can rebuild that state, while OK stores the current selection as the
 * new state to return to. Both buttons raise Finished, and OK raises OKClicked after it.
 * Description turns the selection into short text that names whichever side is smaller, and
 * hovering an item shows a tooltip with its details.
 */
namespace Solnotec {
	using System;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;


	public class ContactsMultiPicker : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Chooses whether the contacts passed to Init are the ones to check (ContactsToInclude),
		/// or the ones to uncheck while everyone else is checked (ContactsToExclude).
		/// </summary>
		public enum ContactsInitModes { ContactsToInclude, ContactsToExclude }


		// data members //
		Controller.InheritedContact[] originalAllContacts;
		/// <summary>
		/// These hold the arguments of the last Init call, and SaveAndFinish replaces the contacts
		/// with the current selection; ResetAndFinish passes them back to Init to undo any changes
		/// made since.
		/// </summary>
		Controller.InheritedContact[] originalContacts;
		ContactsInitModes originalInitMode;
		bool originalForceUncheckMe;


		// --- properties --- //
		public int NumberChecked { 
			get { return contactsList.CheckedItems.Count; } }
		public int NumberUnchecked {
			get { return contactsList.Items.Count - contactsList.CheckedItems.Count; } }

		public Controller.InheritedContact[] CheckedContacts { 
			get { return this.GetChecked(); }
			// Setting unchecks every item and then checks only the given contacts; null leaves all
			// items unchecked, and contacts not in the list are skipped.
			set { SetAllBut(false, value); } }
		public int[] CheckedContactIds {
			get { return ContactsToIds(this.CheckedContacts); } }

		public Controller.InheritedContact[] UncheckedContacts {
			get { return GetUnchecked(); }
			// Setting checks every item and then unchecks only the given contacts, with the same
			// handling of null and unknown contacts.
			set { SetAllBut(true, value); } }
		public int[] UncheckedContactIds {
			get { return ContactsToIds(this.UncheckedContacts); } }

		private System.Windows.Forms.CheckedListBox contactsList;
		private Infragistics.Win.Misc.UltraButton btnAll;
		private Infragistics.Win.Misc.UltraButton btnNone;
		private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox1;
		private Infragistics.Win.Misc.UltraButton btnOK;
		private Infragistics.Win.Misc.UltraButton btnCancel;
		private Infragistics.Win.UltraWinToolTip.UltraToolTipManager toolTipManager;
		private Infragistics.Win.UltraWinToolTip.UltraToolTipInfo toolTipInfo;

		/// <summary>
		/// Index of the item whose text the tooltip currently holds, or -1 when there is none, so
		/// that MouseMove can skip rebuilding the text while the pointer stays on one item.
		/// </summary>
		private int prevMouseIndex = -1;


		// * * * *
		// utility subroutines
		// * * * *
		private int[] ContactsToIds(Controller.InheritedContact[] contacts) {
			int[] ids = new int[contacts.Length];
			for (int i = 0; i < contacts.Length; i++) {
				ids[i] = contacts[i].Id;
			}
			return ids;
		} // end ContactsToIds //
		
		private Controller.InheritedContact[] GetChecked() {
			if (contactsList.CheckedItems.Count == 0) {
				return new Controller.InheritedContact[0];
			}
			Controller.InheritedContact[] checkedContacts
				= new Controller.InheritedContact[contactsList.CheckedItems.Count];
			contactsList.CheckedItems.CopyTo(checkedContacts, 0);
			return checkedContacts;
		} // end GetChecked //

		private Controller.InheritedContact[] GetUnchecked() {
			int checkedCount = contactsList.CheckedItems.Count;
			int totalCount = contactsList.Items.Count;

			// The array is sized from the two counts: for example, 5 items with 2 checked gives 3
			// slots, which the loop fills in list order.
			Controller.InheritedContact[] uncheckedContacts
				= new Controller.InheritedContact[totalCount - checkedCount];
			int i = 0;
			for (int j = 0; j < totalCount; j++) {
				if (!contactsList.GetItemChecked(j)) {
					uncheckedContacts[i++] = contactsList.Items[j] as Controller.InheritedContact;
				}
			}
			return uncheckedContacts;
		} // end GetUnchecked
		
		public string Description {
			 get {
				 string desc;
				 // The total comes from all rows the controller holds, not from the list's items,
				 // so the checked set is compared against every contact.
				 int allOccupantsCount = App.Controller.Contacts.Rows.Count;
				 Controller.InheritedContact[] checkedContacts = this.CheckedContacts;
				 int checkedCount = checkedContacts.Length;
				 int uncheckedCount = allOccupantsCount - checkedCount;
				 // Example: with 10 contacts, 8 checked leaves 2 unchecked, so the text is "Not "
				 // followed by those 2 names; with 3 checked, those 3 are listed; a 5 and 5 tie
				 // lists the checked side.
				 if (checkedCount == 0) {
					 desc = "(no one!)";
				 } else if (uncheckedCount == 0) {
					 desc = "(anyone)";
				 } else {
					 Controller.InheritedContact[] contactsToList;
					 if (uncheckedCount < checkedCount) {  // listing the unchecked are fewer
						 ArrayList uncheckedContactsArrayList = new ArrayList();
						 // Unchecked contacts are found by scanning all controller rows for ones
						 // missing from the checked array, which keeps the rows' order.
						 foreach (Controller.InheritedContact inheritedContact in App.Controller.Contacts.Rows) {
							 if (Util.ArrayFind(checkedContacts, inheritedContact) == -1) {
								 uncheckedContactsArrayList.Add(inheritedContact);
							 }
						 }
						 contactsToList = uncheckedContactsArrayList.ToArray(
							 typeof(Controller.InheritedContact)
							 ) as Controller.InheritedContact[];
					 } else {  // just list the checked
						 contactsToList = checkedContacts;
					 }

					 if (uncheckedCount < checkedCount) { // we are listing the unchecked
						 desc = "Not " + Util.MakeContactsList(contactsToList);
					 } else { // we are listing the checked
						 desc = Util.MakeContactsList(contactsToList);
					 }
				 }

				 return desc;
			 }

		} // end Description

		// --- subroutines --- //
		private void SetAll(bool isChecked) {
			for (int i = 0; i < contactsList.Items.Count; i++) {
				contactsList.SetItemChecked(i, isChecked);
			}
		}

		private void SetAllBut(bool isChecked, Controller.InheritedContact[] contacts) {
			// Resetting every item first means no earlier check state survives, and only the given
			// contacts end up with the opposite state.
			SetAll(isChecked);
			if (contacts != null) {
				foreach (Controller.InheritedContact contact in contacts) {
					int index = contactsList.Items.IndexOf(contact);
					if (index > -1) {
						contactsList.SetItemChecked(index, !isChecked);
					}
				}
			}
		}

		/// <summary>
		/// Looks up each id among the controller's contacts and drops ids with no match. It then
		/// continues with the overload that lists every contact and sets forceUncheckMe.
		/// </summary>
		public void Init(int[] contactIds, ContactsInitModes initMode) {
			ArrayList contactsArrayList = new ArrayList();
			foreach (int contactId in contactIds) {
				Controller.InheritedContact contact = App.Controller.Contacts.FindById(contactId)
					as Controller.InheritedContact;
				if (contact != null) {
					contactsArrayList.Add(contact);
				}
			}
			Init(contactsArrayList.ToArray(typeof(Controller.InheritedContact)) as Controller.InheritedContact[],
				initMode);
		} // end Init //

		public void Init(Controller.InheritedContact[] allContacts,
			Controller.InheritedContact[] contacts, ContactsInitModes initMode,
			bool forceUncheckMe)
		{
			// These are stored before the list changes so that ResetAndFinish can replay exactly
			// this call.
			originalAllContacts = allContacts;
			originalContacts = contacts;
			originalInitMode = initMode;
			originalForceUncheckMe = forceUncheckMe;
			// Include mode starts the list unchecked and checks the given contacts; exclude mode
			// starts it checked and unchecks them.
			if (initMode == ContactsInitModes.ContactsToInclude) {
				PopulateContacts(allContacts, false, forceUncheckMe);
				this.CheckedContacts = contacts;
			} else { // initMode == ContactsToExclude)
				PopulateContacts(allContacts, true, forceUncheckMe);
				this.UncheckedContacts = contacts;
			}

		} // end Init //
		public void Init(Controller.InheritedContact[] contacts,
			ContactsInitModes initMode)
		{
			// Copies every controller row into a new array, which PopulateContacts then sorts in
			// place.
			Controller.InheritedContact[] allContacts = new Controller.InheritedContact[App.Controller.Contacts.Rows.Count];
			App.Controller.Contacts.Rows.CopyTo(allContacts, 0);
			this.Init(allContacts, contacts, initMode, true);
		} // end Init

			// populate the list of contacts
		private void PopulateContacts(Controller.InheritedContact[] allContacts,
			bool defaultChecked, bool forceUncheckMe)
		{
			// Array.Sort reorders the caller's array in place, so the stored originalAllContacts
			// ends up sorted too; the order comes from the contact type's own comparison.
			Array.Sort(allContacts);
			contactsList.Items.Clear();
			contactsList.BeginUpdate();
			foreach (Controller.InheritedContact contact in allContacts) {
				// When forceUncheckMe is set, the contact matching App.Identity.Contact is added
				// unchecked whatever defaultChecked says.
				if (forceUncheckMe && (contact == App.Identity.Contact)) {
					contactsList.Items.Add(contact, false);
				} else {
					contactsList.Items.Add(contact, defaultChecked);
				}
			}
			contactsList.EndUpdate();
		} // end PopulateContacts //


		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}


		private System.ComponentModel.IContainer components;
		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
			this.contactsList = new System.Windows.Forms.CheckedListBox();
			this.btnAll = new Infragistics.Win.Misc.UltraButton();
			this.btnNone = new Infragistics.Win.Misc.UltraButton();
			this.ultraGroupBox1 = new Infragistics.Win.Misc.UltraGroupBox();
			this.btnCancel = new Infragistics.Win.Misc.UltraButton();
			this.btnOK = new Infragistics.Win.Misc.UltraButton();
			this.toolTipManager = new Infragistics.Win.UltraWinToolTip.UltraToolTipManager(this.components);
			((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).BeginInit();
			this.ultraGroupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// contactsList
			// 
			this.contactsList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.contactsList.CheckOnClick = true;
			this.contactsList.Location = new System.Drawing.Point(7, 8);
			this.contactsList.Name = "contactsList";
			this.contactsList.Size = new System.Drawing.Size(218, 199);
			this.contactsList.TabIndex = 0;
			// 
			// btnAll
			// 
			this.btnAll.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.btnAll.Location = new System.Drawing.Point(7, 213);
			this.btnAll.Name = "btnAll";
			this.btnAll.Size = new System.Drawing.Size(48, 23);
			this.btnAll.TabIndex = 1;
			this.btnAll.Text = "All";
			this.btnAll.Click += new System.EventHandler(this.btnAll_Click);
			// 
			// btnNone
			// 
			this.btnNone.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.btnNone.Location = new System.Drawing.Point(55, 213);
			this.btnNone.Name = "btnNone";
			this.btnNone.Size = new System.Drawing.Size(48, 23);
			this.btnNone.TabIndex = 2;
			this.btnNone.Text = "None";
			this.btnNone.Click += new System.EventHandler(this.btnNone_Click);
			// 
			// ultraGroupBox1
			// 
			this.ultraGroupBox1.BackColorInternal = System.Drawing.Color.Transparent;
			this.ultraGroupBox1.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.RoundedRectangle;
			appearance11.BackColor = System.Drawing.SystemColors.Control;
			appearance11.BorderColor = System.Drawing.Color.Black;
			this.ultraGroupBox1.ContentAreaAppearance = appearance11;
			this.ultraGroupBox1.Controls.Add(this.btnCancel);
			this.ultraGroupBox1.Controls.Add(this.btnOK);
			this.ultraGroupBox1.Controls.Add(this.contactsList);
			this.ultraGroupBox1.Controls.Add(this.btnAll);
			this.ultraGroupBox1.Controls.Add(this.btnNone);
			this.ultraGroupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ultraGroupBox1.Location = new System.Drawing.Point(0, 0);
			this.ultraGroupBox1.Name = "ultraGroupBox1";
			this.ultraGroupBox1.Size = new System.Drawing.Size(232, 240);
			this.ultraGroupBox1.TabIndex = 3;
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.btnCancel.Location = new System.Drawing.Point(169, 213);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(56, 23);
			this.btnCancel.TabIndex = 5;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnOK
			// 
			this.btnOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.btnOK.Location = new System.Drawing.Point(120, 213);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(48, 23);
			this.btnOK.TabIndex = 3;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// toolTipManager
			// 
			this.toolTipManager.ContainingControl = this;
			this.toolTipManager.ToolTipImage = Infragistics.Win.ToolTipImage.Default;
			// 
			// ContactsMultiPicker
			// 
			this.AutoScroll = true;
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.ultraGroupBox1);
			this.Name = "ContactsMultiPicker";
			this.Size = new System.Drawing.Size(232, 240);
			((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).EndInit();
			this.ultraGroupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion


		// * * * * * 
		// event handlers
		// * * * * * 
		public event EventHandler Finished;
		public event EventHandler OKClicked;

		public ContactsMultiPicker() {
			InitializeComponent();
			toolTipInfo = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo();
			// One shared tooltip is attached to the list, and MouseMove only rewrites its text.
			this.toolTipManager.SetUltraToolTip(this.contactsList, this.toolTipInfo);
			this.contactsList.MouseMove += new System.Windows.Forms.MouseEventHandler(this.contactsList_MouseMove);
			this.contactsList.MouseLeave += new System.EventHandler(this.contactsList_MouseLeave);
		}


		internal void ResetAndFinish() {
			// revert to initial state
			this.Init(originalAllContacts, originalContacts, originalInitMode, originalForceUncheckMe);
			// Init has just been replayed with the stored arguments, which discards checks made
			// since the last Init or save, before listeners learn the picker is done.
			if (Finished != null) {
				Finished(this, new EventArgs());
			}
		}


		internal void SaveAndFinish() {
			// get checked contacts
			if (originalInitMode == ContactsInitModes.ContactsToInclude) {
				originalContacts = this.CheckedContacts;
			} else { // means to exclude contacts
				originalContacts = this.UncheckedContacts;
			}
			if (Finished != null) {
				Finished(this, new EventArgs());
			}
		}


		void btnAll_Click(object sender, EventArgs e) {
			SetAll(true);
		}

		void btnNone_Click(object sender, EventArgs e) {
			SetAll(false);
		}

		void btnOK_Click(object sender, EventArgs e) {
			// Finished is raised inside SaveAndFinish before OKClicked, so Finished listeners run
			// first.
			this.SaveAndFinish();
			if (OKClicked != null) {
				OKClicked(this, EventArgs.Empty);
			}

		} // end btnOKClick //

		void btnCancel_Click(object sender, EventArgs e) {
			this.ResetAndFinish();
		}

		private void contactsList_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e) {
			int itemIndex = contactsList.IndexFromPoint(e.X, e.Y);
			if (itemIndex < 0) { // means out of range
				this.HideToolTip();
				return;
			}
			if (this.prevMouseIndex == itemIndex) { // inefficient to keep fetching the same item
				return;
			} 
			Controller.InheritedContact contact = 
				contactsList.Items[itemIndex] as Controller.InheritedContact;  // may be null
			// Text is rebuilt only for a new item that Util.IsRowThere accepts, and the as-cast
			// yields null for an item that is not a contact. The text shows the full name, then
			// the display name in parentheses and the email in angle brackets, separated by two
			// spaces.
			if (Util.IsRowThere(contact)) {
				this.toolTipManager.HideToolTip();
				this.toolTipInfo.ToolTipText
					= String.Format("{0}  ({1})  <{2}>", contact.FullName, contact.DisplayAs, contact.Email);
				// The index is recorded only after the text is set, which lets later moves within
				// this item return early.
				this.prevMouseIndex = itemIndex;
			} else { // row isn't there
				this.HideToolTip();
			}
		} // end contactList_MouseMove //

		private void contactsList_MouseLeave(object sender, EventArgs e) {
			this.HideToolTip();
		} // end contactsList_MouseLeave //

		private void HideToolTip() {
			this.toolTipInfo.ToolTipText = "";
			this.toolTipManager.HideToolTip();
			// Resetting to -1 makes the next move onto any item, including the previous one,
			// rebuild the tooltip text.
			this.prevMouseIndex = -1;
		}
	}

} // end of namespace
