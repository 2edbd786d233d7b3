using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace Solnotec
{
	/// <summary>The image shown for a contact in a ContactsEditBox, or null.</summary>
	public delegate Image GetImageHandler(object sender, IContact contact);

	/// <summary>
	/// A rich text box holding a list of contacts written as "name; name; ". Typed names are
	/// matched to known contacts (unknown ones stay as unresolved entries for validation to
	/// resolve), tips offer matching contacts while typing, and contacts can be shown bold,
	/// italic or underlined as distinguished or not removable.
	/// </summary>
	public class ContactsEditBox : System.Windows.Forms.RichTextBox
	{
		public enum MarkContactBy
		{
			None,
			Bold,
			Italic,
			Underline
		}

		public delegate void ContactListChangedEventHandler(object sender, EventArgs e);

		/// <summary>A name typed in the box that matches no known contact.</summary>
		private class UnresolvedContact : IContact
		{
			private string name;
			internal UnresolvedContact(string name) { this.name = name; }
			public object ContactObject { get { return null; } }
			public IEnumerable Identifiers { get { return new object[0]; } }
			public string DisplayAs { get { return name; } }
			public string UniqueId { get { return name; } }
			public string Description { get { return name; } }
			public bool IsValid { get { return false; } }
			public bool IsInvited { get { return false; } }
		}

		private const string separator = "; ";
		private static readonly char[] separators = new char[] { ';', ',' };

		private ArrayList contacts = new ArrayList();
		private ArrayList inputContacts = new ArrayList();
		private IEnumerable excludedContacts;
		private ArrayList distinguished1 = new ArrayList();
		private ArrayList distinguished2 = new ArrayList();
		private ArrayList nonRemovables = new ArrayList();
		private int maxContacts = int.MaxValue;
		private bool rendering;
		private ListBox tips;

		public event ContactListChangedEventHandler ContactListChanged;

		public ContactsEditBox()
		{
			MarkDistinguished1By = MarkContactBy.Bold;
			MarkDistinguished2By = MarkContactBy.None;
			MarkReadonlyBy = MarkContactBy.Italic;
			AlternateColor = Color.Blue;
			AlternateItalicColor = Color.SlateBlue;
		}

		#region Properties
		/// <summary>The contacts now in the box, in order; setting one replaces the text.</summary>
		public IEnumerable Contacts
		{
			get { return (ArrayList)contacts.Clone(); }
			set
			{
				contacts = ToList(value);
				inputContacts = (ArrayList)contacts.Clone();
				Render();
				OnContactListChanged();
			}
		}

		/// <summary>The contacts last given to the box through Contacts.</summary>
		public IList InputContacts
		{
			get { return inputContacts; }
		}

		/// <summary>The first contact, or null.</summary>
		public IContact Contact
		{
			get { return contacts.Count == 0 ? null : (IContact)contacts[0]; }
		}

		/// <summary>Contacts that may not be entered (checked by the caller's validation).</summary>
		public IEnumerable ExcludedContacts
		{
			get { return excludedContacts; }
			set { excludedContacts = value; }
		}

		public IEnumerable Distinguished1
		{
			get { return distinguished1; }
			set { SetDistinguished1(value); }
		}

		public IEnumerable Distinguished2
		{
			get { return distinguished2; }
			set { SetDistinguished2(value); }
		}

		/// <summary>Contacts put back whenever they are deleted from the text.</summary>
		public IEnumerable NonRemovables
		{
			get { return nonRemovables; }
			set { nonRemovables = ToList(value); Render(); }
		}

		public int MaxContacts
		{
			get { return maxContacts; }
			set { maxContacts = value; }
		}

		public MarkContactBy MarkDistinguished1By { get; set; }
		public MarkContactBy MarkDistinguished2By { get; set; }
		public MarkContactBy MarkReadonlyBy { get; set; }
		/// <summary>Every second contact is drawn in this colour, to tell neighbours apart.</summary>
		public Color AlternateColor { get; set; }
		/// <summary>As AlternateColor, for contacts drawn italic.</summary>
		public Color AlternateItalicColor { get; set; }
		/// <summary>Gives the image to show for a contact.</summary>
		public GetImageHandler GetImage { get; set; }

		public bool TipsDroppedDown
		{
			get { return tips != null && tips.Visible; }
		}
		#endregion

		#region Methods
		public void SetDistinguished1(IEnumerable contacts)
		{
			distinguished1 = ToList(contacts);
			Render();
		}

		public void SetDistinguished2(IEnumerable contacts)
		{
			distinguished2 = ToList(contacts);
			Render();
		}

		public void AddContacts(IEnumerable toAdd)
		{
			if (toAdd == null) return;
			foreach (IContact c in toAdd)
				if (IndexOf(contacts, c) < 0 && contacts.Count < maxContacts)
					contacts.Add(c);
			Render();
			OnContactListChanged();
		}

		public void RemoveContacts(IEnumerable toRemove)
		{
			if (toRemove == null) return;
			foreach (IContact c in toRemove)
			{
				int i = IndexOf(contacts, c);
				if (i >= 0) contacts.RemoveAt(i);
			}
			Render();
			OnContactListChanged();
		}

		/// <summary>Empties the box and forgets its lists.</summary>
		public void Reset()
		{
			contacts.Clear();
			inputContacts.Clear();
			distinguished1.Clear();
			distinguished2.Clear();
			nonRemovables.Clear();
			excludedContacts = null;
			HideTips();
			Render();
			Modified = false;
		}

		/// <summary>Replaces the name being typed with the chosen tip.</summary>
		public void SelectTip()
		{
			if (!TipsDroppedDown || tips.SelectedItem == null) return;
			IContact contact = (IContact)tips.SelectedItem;
			HideTips();
			int start, length;
			CurrentToken(out start, out length);
			Select(start, length);
			SelectedText = (start > 0 ? " " : "") + contact.DisplayAs + separator;
			Modified = true;
		}
		#endregion

		#region Text and contacts
		private static ArrayList ToList(IEnumerable items)
		{
			ArrayList list = new ArrayList();
			if (items != null)
				foreach (object o in items)
					if (o is IContact) list.Add(o);
			return list;
		}

		private static int IndexOf(IList list, IContact contact)
		{
			for (int i = 0; i < list.Count; i++)
				if (list[i] == contact || ((IContact)list[i]).UniqueId == contact.UniqueId)
					return i;
			return -1;
		}

		/// <summary>A typed name's contact: one already in the box, else a known contact by alias, e-mail or name.</summary>
		private IContact Resolve(string name)
		{
			foreach (IContact c in contacts)
				if (string.Compare(c.DisplayAs, name, true) == 0) return c;
			foreach (IContact c in nonRemovables)
				if (string.Compare(c.DisplayAs, name, true) == 0) return c;
			if (App.Controller != null)
				foreach (Controller.InheritedContact c in App.Controller.Contacts.Rows)
					if (Util.IsRowThere(c) && (string.Compare(c.DisplayAs, name, true) == 0
						|| string.Compare(c["Alias"] as string, name, true) == 0 || string.Compare(c["Email"] as string, name, true) == 0))
						return c;
			return new UnresolvedContact(name);
		}

		private ArrayList Parse(string text)
		{
			ArrayList parsed = new ArrayList();
			foreach (string part in text.Split(separators))
			{
				string name = part.Trim();
				if (name == "" || parsed.Count >= maxContacts) continue;
				IContact c = Resolve(name);
				if (IndexOf(parsed, c) < 0) parsed.Add(c);
			}
			return parsed;
		}

		/// <summary>Writes the contacts as text and applies their marks; a change to a filled box marks it Modified, as edits of a rich text box do.</summary>
		private void Render()
		{
			bool modified = Modified;
			string before = TextLength > 0 ? Rtf : null;
			rendering = true;
			try
			{
				Text = "";
				for (int i = 0; i < contacts.Count; i++)
				{
					IContact c = (IContact)contacts[i];
					int start = TextLength;
					AppendText(c.DisplayAs);
					Select(start, c.DisplayAs.Length);
					FontStyle style = Style(c);
					SelectionFont = new Font(Font, style);
					SelectionColor = i % 2 == 0 ? ForeColor : ((style & FontStyle.Italic) != 0 ? AlternateItalicColor : AlternateColor);
					Select(TextLength, 0);
					SelectionFont = Font;
					SelectionColor = ForeColor;
					AppendText(separator);
				}
			}
			finally
			{
				rendering = false;
			}
			Modified = modified || (before != null && Rtf != before);
		}

		private FontStyle Style(IContact c)
		{
			FontStyle style = FontStyle.Regular;
			if (IndexOf(distinguished1, c) >= 0) style |= ToStyle(MarkDistinguished1By);
			if (IndexOf(distinguished2, c) >= 0) style |= ToStyle(MarkDistinguished2By);
			if (IndexOf(nonRemovables, c) >= 0) style |= ToStyle(MarkReadonlyBy);
			return style;
		}

		private static FontStyle ToStyle(MarkContactBy mark)
		{
			switch (mark)
			{
				case MarkContactBy.Bold: return FontStyle.Bold;
				case MarkContactBy.Italic: return FontStyle.Italic;
				case MarkContactBy.Underline: return FontStyle.Underline;
				default: return FontStyle.Regular;
			}
		}

		private void OnContactListChanged()
		{
			if (ContactListChanged != null)
				ContactListChanged(this, EventArgs.Empty);
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			if (rendering) return;
			ArrayList parsed = Parse(Text);
			bool restored = false;
			foreach (IContact c in nonRemovables)
				if (IndexOf(parsed, c) < 0) { parsed.Add(c); restored = true; }
			bool changed = parsed.Count != contacts.Count;
			for (int i = 0; !changed && i < parsed.Count; i++)
				changed = ((IContact)parsed[i]).UniqueId != ((IContact)contacts[i]).UniqueId;
			contacts = parsed;
			if (restored)
			{
				Render();
				Select(TextLength, 0);
			}
			if (changed)
				OnContactListChanged();
			if (Focused && !ReadOnly)
				ShowTips();
		}

		protected override void OnLeave(EventArgs e)
		{
			HideTips();
			Render();
			base.OnLeave(e);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (TipsDroppedDown)
			{
				switch (e.KeyCode)
				{
					case Keys.Down:
					case Keys.Up:
						int i = tips.SelectedIndex + (e.KeyCode == Keys.Down ? 1 : -1);
						if (i >= 0 && i < tips.Items.Count) tips.SelectedIndex = i;
						e.Handled = true;
						return;
					case Keys.Enter:
					case Keys.Tab:
						SelectTip();
						e.Handled = true;
						return;
					case Keys.Escape:
						HideTips();
						e.Handled = true;
						return;
				}
			}
			base.OnKeyDown(e);
		}
		#endregion

		#region Tips
		/// <summary>The name being typed: from after the last separator before the caret to the caret.</summary>
		private void CurrentToken(out int start, out int length)
		{
			int caret = SelectionStart;
			int sep = caret == 0 ? -1 : Text.LastIndexOfAny(separators, caret - 1);
			start = sep + 1;
			length = caret - start;
		}

		private void ShowTips()
		{
			int start, length;
			CurrentToken(out start, out length);
			string prefix = Text.Substring(start, length).Trim();
			ArrayList matches = new ArrayList();
			if (prefix != "" && App.Controller != null)
				foreach (Controller.InheritedContact c in App.Controller.Contacts.Rows)
					if (Util.IsRowThere(c) && matches.Count < 8 && IndexOf(contacts, c) < 0
						&& (Starts(c.DisplayAs, prefix) || Starts(c["Alias"] as string, prefix) || Starts(c["Email"] as string, prefix)))
						matches.Add(c);
			Form form = FindForm();
			if (matches.Count == 0 || form == null)
			{
				HideTips();
				return;
			}
			if (tips == null)
			{
				tips = new ListBox();
				tips.DisplayMember = "DisplayAs";
				tips.IntegralHeight = true;
				tips.Click += delegate { SelectTip(); Focus(); };
			}
			if (tips.Parent != form)
				form.Controls.Add(tips);
			tips.Items.Clear();
			tips.Items.AddRange(matches.ToArray());
			tips.SelectedIndex = 0;
			Point at = form.PointToClient(PointToScreen(GetPositionFromCharIndex(start)));
			tips.SetBounds(at.X, at.Y + Font.Height + 4, Math.Max(160, Width / 2), Math.Min(matches.Count, 8) * tips.ItemHeight + 4);
			tips.Visible = true;
			tips.BringToFront();
		}

		private static bool Starts(string value, string prefix)
		{
			return value != null && value.StartsWith(prefix, StringComparison.CurrentCultureIgnoreCase);
		}

		private void HideTips()
		{
			if (tips != null)
				tips.Visible = false;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && tips != null)
				tips.Dispose();
			base.Dispose(disposing);
		}
		#endregion
	}
}
