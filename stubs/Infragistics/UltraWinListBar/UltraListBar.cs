// Stand-in for the Infragistics library (Infragistics.Win.UltraWinListBar): a list bar of groups of items; clicking an item raises ItemSelected.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinListBar
{
	public enum Style { Default, LargeIcons, SmallIcons }

	public class ItemEventArgs : EventArgs
	{
		public ItemEventArgs(Item item) { Item = item; }
		public Item Item { get; }
	}
	public delegate void ItemEventHandler(object sender, ItemEventArgs e);

	public class Item
	{
		private Appearance appearance;
		internal Group Group;
		public Item() { }
		public Item(string key) { Key = key; }
		public string Key { get; set; }
		public string Text { get; set; }
		public object Tag { get; set; }
		public Appearance Appearance { get { return appearance ?? (appearance = new Appearance()); } set { appearance = value; } }
		public int Index => Group == null ? -1 : Group.Items.IndexOf(this);
	}

	public class ItemsCollection : IEnumerable
	{
		private readonly List<Item> list = new List<Item>();
		private readonly Group group;
		internal ItemsCollection(Group group) { this.group = group; }
		public int Count => list.Count;
		public Item this[int index] => list[index];
		public Item this[string key] => list.Find(i => string.Equals(i.Key, key, StringComparison.OrdinalIgnoreCase));
		public int IndexOf(Item item) { return list.IndexOf(item); }
		public void Add(Item item) { item.Group = group; list.Add(item); }
		public Item Add(string key, string text) { Item i = new Item(key) { Text = text }; Add(i); return i; }
		public IEnumerator GetEnumerator() { return list.GetEnumerator(); }
	}

	public class Group
	{
		public Group() { Items = new ItemsCollection(this); }
		public Group(bool selected) : this() { Selected = selected; }
		public string Key { get; set; }
		public string Text { get; set; }
		public bool Selected { get; set; }
		public Style Style { get; set; }
		public ItemsCollection Items { get; }
	}

	public class GroupsCollection : List<Group> { }

	/// <summary>Shows the selected group's items as a vertical list of buttons.</summary>
	public class UltraListBar : Panel
	{
		public UltraListBar() { AutoScroll = true; }
		public GroupsCollection Groups { get; } = new GroupsCollection();
		public Appearance Appearance { get; set; } = new Appearance();
		/// <summary>
		/// GroupHeadersVisible, Appearance and each group's Style are stored but never read, so
		/// this stub shows no group headers or icons, only one flat button per item, unlike the
		/// Infragistics list bar.
		/// </summary>
		public bool GroupHeadersVisible { get; set; } = true;
		public event ItemEventHandler ItemSelected;

		protected override void OnCreateControl()
		{
			// The buttons are built once, when the control is created, so items added or a group
			// selected later are not shown in this stub.
			base.OnCreateControl();
			Group group = Groups.Find(g => g.Selected) ?? (Groups.Count > 0 ? Groups[0] : null);
			if (group == null) return;
			int y = 0;
			foreach (Item item in group.Items)
			{
				Item it = item;
				Button b = new Button { Text = it.Text, FlatStyle = FlatStyle.Flat, TextAlign = ContentAlignment.MiddleLeft, Location = new Point(0, y), Width = ClientSize.Width, Height = 24, Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top };
				b.Click += (s, e) => ItemSelected?.Invoke(this, new ItemEventArgs(it));
				Controls.Add(b);
				y += b.Height;
			}
		}
	}
}
