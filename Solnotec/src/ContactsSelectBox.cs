/*
 * Provides a contact-picking box for an activity's team, plus a variant that can be embedded as a
 * rich-text editor inside an owning control. TeamEditBox is loaded by Init with contributors and
 * observers, which go into the Distinguished1 and Distinguished2 sets. GetContacts and
 * GetContactsInRoles validate the entered contacts through the controller and return sorted lists.
 * SaveSharing uses the role list to share the activity's own copy, unshare it, or drop the current
 * user from it, and GetDefaultImage marks members whose share is not accepted.
 * EmbeddableTeamEditBox adds an edit mode opened by EnterEditMode and closed by ExitEditMode;
 * while it is open, key events reach the owner's editor first, and colors, cursor, font and
 * maximum length come from the owner.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Drawing;
using System.ComponentModel;

using Infragistics.Win;

using static Solnotec.Controller;

namespace Solnotec
{
	public class TeamEditBox: ContactsEditBox
	{
		/// <summary>
		/// Icon for team members whose share is not accepted; the static constructor loads it once
		/// for all instances.
		/// </summary>
		private static Image imgNotAccepted;

		static TeamEditBox()
		{
			imgNotAccepted = Images.GetBitmap("NotAccepted.bmp");
		}

		/// <summary>
		/// When false, Init leaves the current user out of the list unless they are a contributor,
		/// and the no-members case adds nobody as observer.
		/// </summary>
		private bool showMe = true;
		private InheritedActivity activity = null;
		/// <summary>
		/// Lets GetContactsInRoles promote the first non-self contact to contributor once; that
		/// call clears it and Reset sets it back.
		/// </summary>
		private bool allowAutoDelegate = true;

		private System.ComponentModel.IContainer components = null;

		public TeamEditBox()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Routes per-contact icon lookups to GetDefaultImage, which reads the activity set by
			// Init.
			GetImage = new GetImageHandler(GetDefaultImage);
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}

			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		#endregion

		internal bool ShowMe
		{
			get
			{
				return showMe;
			}
			set
			{
				showMe = value;
			}
		}

		#region 

		/// <summary>
		/// Returns null when the controller's validation fails. Otherwise it returns the contacts
		/// whose rows still exist, and adds the current user when alwaysAddMe is set and they were
		/// not found. For example, with entries for the user and one deleted contact and
		/// alwaysAddMe true, only the user is returned.
		/// </summary>
		internal ArrayList GetContacts(bool alwaysAddMe, bool deleteInvalid)
		{
			IEnumerable validContacts;
			IEnumerable invalidContacts;
			if (!App.Controller.ValidateListOfContacts(this, Contacts, ExcludedContacts, deleteInvalid, out validContacts, out invalidContacts))
			{
				return null;
			}
			
			RemoveContacts(validContacts);
			AddContacts(invalidContacts);

			ArrayList contacts = new ArrayList();

			bool me = false;
			foreach (IContact c in Contacts)
			{
				InheritedContact iC = c as InheritedContact;
				if (Util.IsRowThere(iC))
				{
					if (iC == App.Identity.Contact)
					{
						me = true;
					}
					contacts.Add(iC);
				}
			}

			if (alwaysAddMe && !me)
			{
				contacts.Add(App.Identity.Contact);
			}	

			// ArrayList.Sort relies on the elements' own comparison, so every item must be
			// comparable with the others.
			contacts.Sort();

			return contacts;
		}

		/// <summary>
		/// Like GetContacts, but wraps each contact in a ContactInRole: contacts in Distinguished1
		/// become contributors and all others become observers, apart from the one-time
		/// auto-delegate case below.
		/// </summary>
		internal ArrayList GetContactsInRoles(bool alwaysAddMe, bool deleteInvalid)
		{
			IEnumerable validContacts;
			IEnumerable invalidContacts;
 
			InheritedContact iC;

			// Counts as empty when there is no input, or the only input is the current user; this
			// is read before validation and the list edits below.
			bool noContacts = (InputContacts == null || InputContacts.Count == 0 || (InputContacts.Count == 1 && InputContacts[0] == App.Identity.Contact));

			if (!App.Controller.ValidateListOfContacts(this, Contacts, ExcludedContacts, deleteInvalid, out validContacts, out invalidContacts))
			{
				return null;
			}
			
			RemoveContacts(validContacts);
			AddContacts(invalidContacts);

			ArrayList contacts = new ArrayList();

			bool me = false;

			ArrayList distinguished = new ArrayList();
			foreach (IContact c in Distinguished1)
			{
				distinguished.Add(c as InheritedContact);
			}
			
			// Example: InitialOwner is FirstTeamMember, the input holds only the user and nobody
			// is distinguished, with contacts [user, A, B]. The user is an observer, A a
			// contributor and B an observer. A later call gives A observer again, because
			// Distinguished1 is not updated and the flag is now false.
			bool firstIsDeligate = App.Preferences.InitialOwner == InitialOwners.FirstTeamMember && allowAutoDelegate && noContacts && distinguished.Count == 0;

			foreach (IContact c in Contacts)
			{
				iC = c as InheritedContact;
				if (Util.IsRowThere(iC))
				{
					if (iC == App.Identity.Contact)
					{
						me = true;
					}

					Roles role;
					// The current user is never chosen as the auto-delegate; the flag stays set
					// until a non-self contact is reached.
					if (firstIsDeligate && iC != App.Identity.Contact)
					{
						role = Roles.Contributor;
						firstIsDeligate = false;
						allowAutoDelegate = false;
					}
					else
					{
						role = distinguished.Contains(iC)? Roles.Contributor: Roles.Observer;
					}

					contacts.Add(new ContactInRole(iC, role));
				}
			}

			if (alwaysAddMe && !me)
			{
				// A user added only because of alwaysAddMe is always an observer.
				contacts.Add(new ContactInRole(App.Identity.Contact, Roles.Observer));
			}	

			contacts.Sort();

			return contacts;
		}

		internal InheritedActivity Activity
		{
			get
			{
				return activity;
			}
		}

		/// <summary>
		/// Hides the base Reset, so the auto-delegate reset runs only when called through a
		/// TeamEditBox reference.
		/// </summary>
		public new void Reset()
		{
			allowAutoDelegate = true;
			base.Reset();
		}

		/// <summary>
		/// Fills the box for an activity; both arrays must be non-null. resetFirst also replaces
		/// NonRemovables, so the initial members cannot be removed.
		/// </summary>
		internal void Init(InheritedContact[] contributors, InheritedContact[] observers, InheritedActivity activity, bool resetFirst)
		{
			if (resetFirst)
			{
				Reset();
			}

			this.activity = activity;

			ArrayList contacts = new ArrayList();
			
			// Example of the no-members case: with InitialOwner Me, the user is added as
			// contributor; otherwise the user is added as observer only if showMe is set, or else
			// the list stays empty.
			if ((contributors.Length == 0 && observers.Length == 0))
			{
				Roles role = App.Preferences.InitialOwner == InitialOwners.Me? Roles.Contributor: Roles.Observer;
				if (role == Roles.Contributor)
				{
					contacts.Add(App.Identity.Contact);
					if (resetFirst)
					{
						Distinguished1 = new InheritedContact[]{App.Identity.Contact};
					}
					else
					{
						SetDistinguished1(new InheritedContact[]{App.Identity.Contact});
					}
				}
				else if (role == Roles.Observer && showMe)
				{
					contacts.Add(App.Identity.Contact);
					if (resetFirst)
					{
						Distinguished2 = new InheritedContact[]{App.Identity.Contact};
					}
					else
					{
						SetDistinguished2(new InheritedContact[]{App.Identity.Contact});
					}
				}
			}
			else
			{
				// Sorts the caller's arrays in place; contributors come before observers in the
				// list.
				Array.Sort(contributors);
				contacts.AddRange(contributors);

				Array.Sort(observers);
				contacts.AddRange(observers);

				// ArrayList.Remove removes only the first matching entry.
				if (!showMe && !Util.ArrayContains(contributors, App.Identity.Contact))
				{
					contacts.Remove(App.Identity.Contact);
				}

				if (resetFirst)
				{
					Distinguished1 = contributors;
					Distinguished2 = observers;
				}
				else
				{
					SetDistinguished1(contributors);
					SetDistinguished2(observers);		
				}
			}

			if (resetFirst)
			{
				NonRemovables = contacts;
			}

			Contacts = contacts;
		}

		/// <summary>
		/// Requires the activity's MyCopy row to exist and throws otherwise. The watch flag and
		/// note sharing are applied before the unmodified shortcut, so they take effect even when
		/// the team is unchanged. Returns false only when validation fails or the user cancels.
		/// </summary>
		internal bool SaveSharing(bool forceEvenIfUnmodified, bool applyToSubs, bool setPrivateNotesPublic, bool watchThis, bool allowUserCorrection)
		{
			if (!Util.IsRowThere(activity.MyCopy))
			{
				throw new Exception("Internal Error: Trying to save the team when I don't have my own version of the activity");				
			}

			InheritedActivity iA = activity.MyCopy;

			if (iA.IsWatched != watchThis)
			{
				iA.IsWatched = watchThis;
			}

			if (setPrivateNotesPublic && iA.HasLinkedPrivateNotes)
			{
				iA.ShareLinkedPrivateNotes();
			}

			// Nothing to save when the team is unmodified, not forced and not pushed to
			// sub-activities.
			if (!forceEvenIfUnmodified && !Modified && !applyToSubs)
			{
				return true;
			}

			// deleteInvalid is the reverse of allowUserCorrection: with no chance for correction,
			// invalid entries are dropped.
			ArrayList contacts = GetContactsInRoles(false, !allowUserCorrection);
			
			if (contacts == null)
			{
				return false;
			}

			bool me = false;
			foreach (ContactInRole cIR in contacts)
			{
				if (cIR.Contact == App.Identity.Contact)
				{
					me = true;
					break;
				}
			}			

			// Sharing needs the user plus at least one other member. A user alone, or a team
			// without the user, falls through to unshare when the user is the requestor, and to
			// leaving the team otherwise.
			if (me && contacts.Count > 1)
			{
				Modified = false;
				iA.Share(contacts, applyToSubs);
			}
			else if (iA.Requestor == App.Identity.Id)
			{
				Modified = false;
				iA.Unshare();
			}
			else
			{
				// Cancel is offered only when the user may still correct the team; choosing it
				// returns false and leaves Modified set.
				MessageBoxButtons mB = allowUserCorrection? MessageBoxButtons.YesNoCancel: MessageBoxButtons.YesNo;

				switch (MessageBox.Show(this, @"You requested to leave the team for this activity, would you like to keep your own copy anyway?",  "Activity Sharing", mB, MessageBoxIcon.Question))
				{
					case DialogResult.Cancel:
					{
						return false;
					}
					case DialogResult.Yes:
					{
						iA.CopyOurDroppedActivity();
						iA.Tentative = false;
						break;
					}
					case DialogResult.No:
					{
						break;
					}
				}

				// Both Yes and No end by leaving the team; Yes first keeps a non-tentative private
				// copy.
				Modified = false;
				iA.DropMyself();
			}

			return true;
		}
		#endregion

		#region Private Methods

		/// <summary>
		/// Returns imgNotAccepted only when the activity, the contact and its share row all exist
		/// and the share's acceptance is not Accepted; every other case returns null, meaning no
		/// icon.
		/// </summary>
		private Image GetDefaultImage(object sender, IContact cont)
		{
			if (!Util.IsRowThere(activity))
			{
				return null;
			}
			InheritedContact iC = cont as InheritedContact;
				
			if (!Util.IsRowThere(iC))
			{
				return null;
			}

			InheritedActivitiesShare iAS = activity.GetShareByContact(iC);

			if (!Util.IsRowThere(iAS))
			{
				return null;
			}

			if (iAS.Acceptance != (int)Acceptances.Accepted)
			{
				return imgNotAccepted;
			}

			return null;
		}
		#endregion
	}


	public class EmbeddableTeamEditBox : TeamEditBox, IEmbeddableRichTextBox
	{
		#region Events
		/// <summary>
		/// Raises the owner's value-changed event only inside edit mode and when events are not
		/// suspended. Events are suspended from ExitEditMode until the next EnterEditMode.
		/// </summary>
		protected override void OnTextChanged(EventArgs e)
		{
			if (this.IsInEditMode && !suspendEventFiring)
			{
				RichTextEditor editor = this.richTextEditorUIElement.Editor as RichTextEditor;
				editor.InternalRaiseValueChanged();
			}

			base.OnTextChanged(e);
		}

		/// <summary>
		/// In edit mode the owner's editor sees the key first; if it marks the key handled, or
		/// PerformKeyAction consumes it, the base handler is skipped.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			// pass the key event on to our owner...
			//
			if (this.IsInEditMode)
			{
				RichTextEditor editor = this.richTextEditorUIElement.Editor as RichTextEditor;
				editor.InternalRaiseKeyDown(e);

				if (e.Handled)
					return;

				RichTextEditor richTextEditor = this.richTextEditorUIElement.Editor as RichTextEditor;
				if (richTextEditor.PerformKeyAction(e.KeyData))
					return;
			}

			base.OnKeyDown(e);
		}

		protected override void OnKeyUp(KeyEventArgs e)
		{
			// pass the key event on to our owner...
			//
			if (this.IsInEditMode)
			{
				RichTextEditor editor = this.richTextEditorUIElement.Editor as RichTextEditor;
				editor.InternalRaiseKeyUp(e);

				if (e.Handled)
					return;
			}

			base.OnKeyUp(e);
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			// pass the key event on to our owner...
			//
			if (this.IsInEditMode)
			{
				RichTextEditor editor = this.richTextEditorUIElement.Editor as RichTextEditor;
				editor.InternalRaiseKeyPress(e);

				if (e.Handled)
					return;
			}

			base.OnKeyPress(e);
		}
		#endregion Events

		#region IsInputKey
		/// <summary>
		/// Outside edit mode, only the base rule applies. In edit mode a key counts as input if the
		/// base, the owner's key mapping or the editor accepts it.
		/// </summary>
		protected override bool IsInputKey(Keys keyData)
		{
			if (this.IsInEditMode == false)
				return base.IsInputKey(keyData);

			if (base.IsInputKey(keyData))
				return true;

			if (this.richTextEditorUIElement.Owner.IsKeyMapped(keyData, this.richTextEditorUIElement))
				return true;

			return this.richTextEditorUIElement.Editor.IsInputKey(keyData);
		}
		#endregion IsInputKey

		#region InternalIsInputKey
		/// <summary>
		/// Exposes the plain base check, without the owner and editor checks that IsInputKey adds.
		/// </summary>
		protected internal bool InternalIsInputKey(Keys keyData)
		{
			return base.IsInputKey(keyData);
		}
		#endregion InternalIsInputKey

		#region EnterEditMode
		/// <summary>
		/// Prepares the control for edit suboperations
		/// </summary>
		/// <param name="richTextEditorUIElement"></param>
		/// <returns></returns>
		public bool EnterEditMode(RichTextEditorEmbeddableUIElement richTextEditorUIElement)
		{
			// Takes the owner element and reads word wrap, read-only and multiline settings from
			// it every time edit mode is entered. Returns whether focus was obtained.
			if (richTextEditorUIElement == null)
				throw new ArgumentNullException();

			this.richTextEditorUIElement = richTextEditorUIElement;

			this.WordWrap = this.richTextEditorUIElement.Owner.WrapText(this.richTextEditorUIElement.OwnerContext);
			this.ReadOnly = this.richTextEditorUIElement.Owner.IsReadOnly(this.richTextEditorUIElement.OwnerContext);

			this.Multiline = this.richTextEditorUIElement.Owner.IsMultiLine(this.richTextEditorUIElement.OwnerContext);
			this.ScrollBars = RichTextBoxScrollBars.Vertical;

			if (!this.Visible)
				this.Visible = true;

			// initialize the contol's parent
			//
			Control parent = this.richTextEditorUIElement.Owner.GetControl(this.richTextEditorUIElement.OwnerContext);

			// keep the text while adding the control to the parent
			//
			string rtf = this.Rtf;
			if (parent != null)
			{
				parent.Controls.Add(this);
				this.Rtf = rtf;
			}

			// set the flag to let events be fired
			this.suspendEventFiring = false;

			// make sure that we have the focus
			//
			return this.Focus();
		}
		#endregion EnterEditMode

		#region ExitEditMode
		public void ExitEditMode()
		{
			// suspend all events so that setting the text in this control won't 
			// modify our owner's data
			//
			this.suspendEventFiring = true;
			this.Text = string.Empty;

			// Focus goes back to the owner's control before this box is hidden.
			Control parent = this.richTextEditorUIElement.Owner.GetControl(this.richTextEditorUIElement.OwnerContext);
			if (parent != null)
			{
				parent.Focus();
			}

			// clear the data so that we don't keep any references
			// hanging around
			//
			this.Visible = false;
			this.richTextEditorUIElement = null;
		}
		#endregion ExitEditMode

		#region IsValidRTF
		/// <summary>
		/// Tests the string by assigning it to Rtf: an exception means invalid. The finally block
		/// restores the previous Rtf after the result has been chosen, so the visible text is
		/// unchanged.
		/// </summary>
		public bool IsValidRTF(string rtf)
		{
			string originalRtf = this.Rtf;

			try
			{
				this.Rtf = rtf;

				return true;
			}
			catch (Exception)
			{
				return false;
			}
			finally
			{
				this.Rtf = originalRtf;
			}
		}
		#endregion IsValidRTF

		#region InternalInvokePaintBackground
		/// <summary>
		/// Lets the owner paint this control's background onto its own Graphics.
		/// </summary>
		public void InternalInvokePaintBackground(Graphics g, Rectangle rect)
		{
			PaintEventArgs paintEventArgs = new PaintEventArgs(g, rect);

			this.InvokePaintBackground(this, paintEventArgs);
		}
		#endregion InternalInvokePaintBackground		
	
		#region ExplicityResolveProperties

		#region BackColor
		/// <summary>
		/// In edit mode the color comes from the owner's resolved appearance and is made fully
		/// opaque, for example ARGB(128,255,0,0) becomes ARGB(255,255,0,0). The setter discards
		/// every value.
		/// </summary>
		public override Color BackColor 
		{
			get 
			{ 
				if (!IsInEditMode)
					return base.BackColor;

				AppearancePropFlags  requestedProps = AppearancePropFlags.BackColor;
				AppearanceData appData = new AppearanceData();
				bool success = this.richTextEditorUIElement.Owner.ResolveAppearance(this.richTextEditorUIElement.OwnerContext, ref appData, ref requestedProps);

				if (!success)
					return base.BackColor;

				Color color = appData.BackColor;

				if (color.A < 0xFF)
					color = Color.FromArgb(0xFF, color);

				return color;
			}
			set
			{
			}
		}
		#endregion BackColor

		#region ForeColor
		/// <summary>
		/// Same resolution as BackColor, including the forced full alpha; assignments are ignored.
		/// </summary>
		public override Color ForeColor 
		{
			get 
			{ 
				if (!IsInEditMode)
					return base.ForeColor;

				AppearancePropFlags  requestedProps = AppearancePropFlags.ForeColor;
				AppearanceData appData = new AppearanceData();
				bool success = this.richTextEditorUIElement.Owner.ResolveAppearance(this.richTextEditorUIElement.OwnerContext, ref appData, ref requestedProps);

				if (!success)
					return base.ForeColor;

				Color color = appData.ForeColor;

				if (color.A < 0xFF)
					color = Color.FromArgb(0xFF, color);

				return color;
			}
			set
			{
			}
		}
		#endregion ForeColor

		#region Cursor
		/// <summary>
		/// Falls back to the base cursor when resolution fails or yields no cursor; assignments are
		/// ignored.
		/// </summary>
		public override Cursor Cursor 
		{
			get 
			{ 
				if (!IsInEditMode)
					return base.Cursor;

				AppearancePropFlags  requestedProps = AppearancePropFlags.Cursor;
				AppearanceData appData = new AppearanceData();
				bool success = this.richTextEditorUIElement.Owner.ResolveAppearance(this.richTextEditorUIElement.OwnerContext, ref appData, ref requestedProps);

				if (!success || appData.Cursor == null)
					return base.Cursor;

				return appData.Cursor;
			}
			set
			{
			}
		}
		#endregion Cursor

		#region Font
		public override Font Font 
		{
			get 
			{ 
				if (!IsInEditMode) 
					return base.Font;

				const AppearancePropFlags   mask = AppearancePropFlags.FontData | 
											 AppearancePropFlags.FontOrientationAngle |
											 AppearancePropFlags.FontSizeDelta |
											( AppearancePropFlags.FontStyle |
											AppearancePropFlags.FontStyleBoldAllowed |
											AppearancePropFlags.FontStyleItalicAllowed |
											AppearancePropFlags.FontStyleStrikeoutAllowed |
											AppearancePropFlags.FontStyleUnderlineAllowed)
										;

				// Requests every font property in the mask except the size delta.
				AppearancePropFlags      requestedProps = mask & ~AppearancePropFlags.FontSizeDelta;
				AppearanceData appData = new AppearanceData();

				bool success = this.richTextEditorUIElement.Owner.ResolveAppearance(this.richTextEditorUIElement.OwnerContext, ref appData, ref requestedProps);

				if (!success)
					return base.Font;

				// Builds the font on top of the base font; a null result falls back to the base
				// font.
				Font font = appData.CreateFont(base.Font);

				if (font != null)
					return font;

				return base.Font;
			}
			set
			{
			}
		}
		#endregion Font

		#region MaxLength
		/// <summary>
		/// In edit mode the owner's limit is used when GetMaxLength returns true; otherwise the
		/// base value. Assignments are ignored.
		/// </summary>
		public override int MaxLength 
		{
			get 
			{ 
				if (!IsInEditMode)
					return base.MaxLength;

				int maxLength = base.MaxLength;

				if (this.richTextEditorUIElement.Owner.GetMaxLength(this.richTextEditorUIElement.OwnerContext, out maxLength))
					return maxLength;

				return base.MaxLength;
			}
			set
			{
			}
		}
		#endregion MaxLength

		#endregion ExplicityResolveProperties

		#region Properties

		#region RichTextEditorOverflowParams
		public RichTextEditorOverflowParams RichTextEditorOverflowParams
		{
			get { return richTextEditorOverflowParams; }
			set { richTextEditorOverflowParams = value; }
		}
		#endregion RichTextEditorOverflowParams

		#region IsInEditMode
		/// <summary>
		/// True only while an owner element is attached and that element reports edit mode, so the
		/// getters that use richTextEditorUIElement run only when it is non-null.
		/// </summary>
		public bool IsInEditMode
		{
			get { return this.richTextEditorUIElement != null && this.richTextEditorUIElement.IsInEditMode; }
		}
		#endregion IsInEditMode

		#endregion Properties

		#region Private Vars
		/// <summary>
		/// Set by EnterEditMode and cleared by ExitEditMode.
		/// </summary>
		private RichTextEditorEmbeddableUIElement	richTextEditorUIElement;			
		/// <summary>
		/// True from ExitEditMode until the next EnterEditMode, which blocks OnTextChanged from
		/// notifying the owner.
		/// </summary>
		private bool								suspendEventFiring;
		private RichTextEditorOverflowParams		richTextEditorOverflowParams;

		#endregion Private Vars

		#region IEmbeddableRichTextBox Members

		/// <summary>
		/// Explicit interface members forward to the base RichTextBox members, so they are reached
		/// only through the interface.
		/// </summary>
		bool IEmbeddableRichTextBox.CanFocus 
		{
			get	{ return base.CanFocus; }
		}

		BorderStyle IEmbeddableRichTextBox.BorderStyle 
		{
			get	{ return base.BorderStyle; }
			set	{ base.BorderStyle = value;	}
		}

		Font IEmbeddableRichTextBox.SelectionFont 
		{
			get	{ return base.SelectionFont; }
			set	{ base.SelectionFont = value; }
		}

		Color IEmbeddableRichTextBox.SelectionColor 
		{
			get	{ return base.SelectionColor; }
			set	{ base.SelectionColor = value; }
		}

		bool IEmbeddableRichTextBox.DetectUrls 
		{
			get	{ return base.DetectUrls; }
			set	{ base.DetectUrls = value; }
		}

		HorizontalAlignment IEmbeddableRichTextBox.SelectionAlignment 
		{
			get	{ return base.SelectionAlignment; }
			set	{ base.SelectionAlignment = value; }
		}

		bool IEmbeddableRichTextBox.SelectionBullet 
		{
			get	{ return base.SelectionBullet; }
			set	{ base.SelectionBullet = value; }
		}

		bool IEmbeddableRichTextBox.Visible 
		{
			get	{ return base.Visible; }
			set	{ base.Visible = value; }
		}

		string IEmbeddableRichTextBox.Rtf 
		{
			get	{ return base.Rtf; }
			set	{ base.Rtf = value; }
		}

		Size IEmbeddableRichTextBox.Size 
		{
			get	{ return base.Size; }
			set	{ base.Size = value; }
		}

		event LinkClickedEventHandler IEmbeddableRichTextBox.LinkClicked 
		{
			add		{ base.LinkClicked += value; }
			remove	{ base.LinkClicked -= value; }
		}

		event EventHandler IEmbeddableRichTextBox.SelectionChanged 
		{
			add		{ base.SelectionChanged += value; }
			remove	{ base.SelectionChanged -= value; }
		}

		void IEmbeddableRichTextBox.SelectAll() 
		{
			base.SelectAll();
		}

		void IEmbeddableRichTextBox.Cut() 
		{
			base.Cut();
		}

		void IEmbeddableRichTextBox.Copy() 
		{
			base.Copy();
		}

		void IEmbeddableRichTextBox.Paste() 
		{
			base.Paste();
		}

		void IEmbeddableRichTextBox.Undo() 
		{
			base.Undo();
		}

		void IEmbeddableRichTextBox.Show() 
		{
			base.Show();
		}

		bool IEmbeddableRichTextBox.Focus() 
		{
			return base.Focus();
		}

		void IEmbeddableRichTextBox.SetBounds(int x, int y, int width, int height) 
		{
			base.SetBounds(x, y, width, height);
		}

		void IEmbeddableRichTextBox.LoadFile(string path) 
		{
			base.LoadFile(path);
		}

		void IEmbeddableRichTextBox.SaveFile(string path) 
		{
			base.SaveFile(path);
		}

		#endregion
	}
}
