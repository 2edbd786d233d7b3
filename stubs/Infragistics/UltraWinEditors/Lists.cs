// Stand-in for the Infragistics library (Infragistics.Win.UltraWinEditors): the combo editor and the option set, both showing a ValueListItems list.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinEditors
{
	/// <summary>A combo box over a list of ValueListItems; Value is the selected item's DataValue.</summary>
	public class UltraComboEditor : ComboBox, System.ComponentModel.ISupportInitialize
	{
		private readonly List<ValueListItem> shown = new List<ValueListItem>();

		/// <summary>Editable by default (DropDownStyle.Default is DropDown), as the search box needs.</summary>
		public UltraComboEditor() { base.DropDownStyle = ComboBoxStyle.DropDown; }

		public new ValueListItemsCollection Items { get; } = new ValueListItemsCollection();
		/// <summary>
		/// Appearance is only stored in this stub and changes nothing on screen, unlike
		/// Infragistics, where it sets the editor's colours and look.
		/// </summary>
		public Appearance Appearance { get; set; } = new Appearance();
		public event EventHandler ValueChanged;
		public event EventHandler SelectionChanged;
		public event EventHandler AfterEnterEditMode;
		public event EventHandler AfterExitEditMode;
		public event System.ComponentModel.CancelEventHandler BeforeEnterEditMode;
		public event System.ComponentModel.CancelEventHandler BeforeDropDown;
		public event EventHandler AfterCloseUp;
		protected override void OnDropDownClosed(EventArgs e) { base.OnDropDownClosed(e); AfterCloseUp?.Invoke(this, EventArgs.Empty); }
		public EmbeddableEditorBase Editor { get; } = new EditorWithText();
		public bool AutoComplete { get; set; }
		public bool Nullable { get; set; } = true;
		public Color ImageTransparentColor { get; set; }
		public void BeginInit() { }
		public void EndInit() { SyncItems(); }

		protected override void OnEnter(EventArgs e)
		{
			base.OnEnter(e);
			System.ComponentModel.CancelEventArgs c = new System.ComponentModel.CancelEventArgs();
			BeforeEnterEditMode?.Invoke(this, c);
			if (!c.Cancel) AfterEnterEditMode?.Invoke(this, EventArgs.Empty);
		}
		protected override void OnLeave(EventArgs e) { base.OnLeave(e); AfterExitEditMode?.Invoke(this, EventArgs.Empty); }

		public new DropDownStyle DropDownStyle
		{
			get { return base.DropDownStyle == ComboBoxStyle.DropDown ? Infragistics.Win.DropDownStyle.DropDown : Infragistics.Win.DropDownStyle.DropDownList; }
			set { base.DropDownStyle = value == Infragistics.Win.DropDownStyle.DropDownList ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown; }
		}

		/// <summary>Copies the item list into the combo box when it changed.</summary>
		private void SyncItems()
		{
			bool same = shown.Count == Items.Count;
			for (int i = 0; same && i < shown.Count; i++) same = shown[i] == Items[i];
			if (same) return;
			ValueListItem keep = SelectedItem;
			shown.Clear();
			base.Items.Clear();
			foreach (ValueListItem v in Items) { shown.Add(v); base.Items.Add(v.DisplayText ?? ""); }
			base.SelectedIndex = keep == null ? -1 : shown.IndexOf(keep);
		}

		public new int SelectedIndex { get { SyncItems(); return base.SelectedIndex; } set { SyncItems(); base.SelectedIndex = value; } }

		public new ValueListItem SelectedItem
		{
			get { int i = base.SelectedIndex; return i >= 0 && i < shown.Count ? shown[i] : null; }
			set { SyncItems(); base.SelectedIndex = value == null ? -1 : shown.IndexOf(value); }
		}

		public object Value
		{
			get
			{
				SyncItems();
				ValueListItem item = SelectedItem;
				if (item != null) return item.DataValue;
				return base.DropDownStyle == ComboBoxStyle.DropDown && Text.Length > 0 ? Text : null;
			}
			set
			{
				SyncItems();
				int index = -1;
				for (int i = 0; i < shown.Count && index < 0; i++)
					if (Equals(shown[i].DataValue, value)) index = i;
				base.SelectedIndex = index;
				if (index < 0 && base.DropDownStyle == ComboBoxStyle.DropDown) Text = value?.ToString() ?? "";
			}
		}

		protected override void OnDropDown(EventArgs e)
		{
			// A BeforeDropDown handler that sets Cancel does not stop the list here, because the
			// stub never reads the argument; in Infragistics, cancelling keeps the list closed.
			BeforeDropDown?.Invoke(this, new System.ComponentModel.CancelEventArgs());
			SyncItems();
			base.OnDropDown(e);
		}
		protected override void OnHandleCreated(EventArgs e) { base.OnHandleCreated(e); SyncItems(); }

		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			base.OnSelectedIndexChanged(e);
			SelectionChanged?.Invoke(this, EventArgs.Empty);
			ValueChanged?.Invoke(this, EventArgs.Empty);
		}
	}

	/// <summary>A group of radio buttons, one per item; Value is the checked item's DataValue.</summary>
	public class UltraOptionSet : Panel, System.ComponentModel.ISupportInitialize
	{
		private readonly List<ValueListItem> shown = new List<ValueListItem>();
		private readonly List<RadioButton> buttons = new List<RadioButton>();
		private int checkedIndex = -1;

		/// <summary>The items are the value list's items.</summary>
		public ValueList ValueList { get { return valueList; } set { valueList = value ?? new ValueList(); } }
		private ValueList valueList = new ValueList();
		public ValueListItemsCollection Items => valueList.ValueListItems;
		public Appearance Appearance { get; set; } = new Appearance();
		/// <summary>
		/// ItemAppearance, CheckedAppearance, UseFlatMode and BorderStyle are only stored in this
		/// stub and change nothing on screen, unlike Infragistics, which draws the items and border
		/// with them.
		/// </summary>
		public Appearance ItemAppearance { get; set; } = new Appearance();
		public int FocusedIndex { get; set; }
		public Color ImageTransparentColor { get; set; }
		public Point ItemOrigin { get; set; }
		public int TextIndentation { get; set; }
		public DefaultableBoolean UseFlatMode { get; set; }
		public bool UseMnemonics { get { return useMnemonics; } set { useMnemonics = value; foreach (RadioButton b in buttons) b.UseMnemonic = value; PerformLayout(); } }
		private bool useMnemonics;
		public void BeginInit() { }
		/// <summary>The designer sets the items, size and spacing in any order; they are laid out once all are set.</summary>
		public void EndInit() { SyncItems(); PerformLayout(); }
		public Appearance CheckedAppearance { get; set; } = new Appearance();
		public int ItemSpacingVertical { get; set; }
		public int ItemSpacingHorizontal { get; set; }
		public UIElementBorderStyle BorderStyle { get; set; }
		public event EventHandler ValueChanged;

		private void SyncItems()
		{
			bool same = shown.Count == Items.Count;
			for (int i = 0; same && i < shown.Count; i++) same = shown[i] == Items[i];
			if (same) return;
			shown.Clear();
			foreach (RadioButton b in buttons) { Controls.Remove(b); b.Dispose(); }
			buttons.Clear();
			foreach (ValueListItem v in Items)
			{
				RadioButton b = new RadioButton { Text = v.DisplayText, Checked = shown.Count == checkedIndex, UseMnemonic = UseMnemonics };
				int index = shown.Count;
				b.CheckedChanged += (s, e) => { if (b.Checked) CheckedIndex = index; };
				shown.Add(v);
				buttons.Add(b);
				Controls.Add(b);
			}
			PerformLayout();
		}

		protected override void OnLayout(LayoutEventArgs levent)
		{
			base.OnLayout(levent);
			// Items, each as high as its text and as wide as its round check and text, go down a column and start the next column
			// where the height is full, so a set one item high shows them in a row.
			int x = ItemOrigin.X, y = ItemOrigin.Y, columnWidth = 0, height = Math.Max(Font.Height, 13) + 1;
			TextFormatFlags prefix = UseMnemonics ? TextFormatFlags.Default : TextFormatFlags.NoPrefix;
			foreach (RadioButton b in buttons)
			{
				if (y > ItemOrigin.Y && y + height > Height) { x += columnWidth + ItemSpacingHorizontal; y = ItemOrigin.Y; columnWidth = 0; }
				b.Bounds = new Rectangle(x, y, TextRenderer.MeasureText(b.Text, b.Font, Size.Empty, prefix).Width + 20, height);
				columnWidth = Math.Max(columnWidth, b.Width);
				y += height + ItemSpacingVertical;
			}
		}

		public int CheckedIndex
		{
			get { SyncItems(); return checkedIndex; }
			set
			{
				SyncItems();
				// An index set before the items (as the designer does) is kept until they come.
				if (value < -1 || (value >= shown.Count && shown.Count > 0)) value = -1;
				if (value == checkedIndex) return;
				checkedIndex = value;
				for (int i = 0; i < buttons.Count; i++) buttons[i].Checked = i == value;
				ValueChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		/// <summary>The checked item's text.</summary>
		public override string Text => CheckedItem?.DisplayText ?? "";

		public ValueListItem CheckedItem
		{
			get { int i = CheckedIndex; return i >= 0 && i < shown.Count ? shown[i] : null; }
			set { SyncItems(); CheckedIndex = value == null ? -1 : shown.IndexOf(value); }
		}

		public object Value
		{
			get { return CheckedItem?.DataValue; }
			set
			{
				SyncItems();
				int index = -1;
				for (int i = 0; i < shown.Count && index < 0; i++)
					if (Equals(shown[i].DataValue, value)) index = i;
				CheckedIndex = index;
			}
		}

		protected override void OnCreateControl() { base.OnCreateControl(); SyncItems(); }
	}
}
