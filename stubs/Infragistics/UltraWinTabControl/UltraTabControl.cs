// Stand-in for the Infragistics library (Infragistics.Win.UltraWinTabControl): a tab control whose tabs show page controls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinTabControl
{
	public enum UltraTabControlStyle { Default, Standard, Flat, Wizard, WindowsXPTaskbar, PropertyPage, VisualStudio }
	public enum ViewStyle { Default, Standard, Office2003, VisualStudio2005 }

	public class UltraTabPageControl : Panel
	{
		public UltraTab Tab { get; internal set; }
		// The focused shared controls (a wizard's Next) move with the tab, so focus leaves one page and enters the other.
		internal bool Leaving() { var e = new CancelEventArgs(); OnValidating(e); if (!e.Cancel) OnLeave(EventArgs.Empty); return !e.Cancel; }
		internal void Entering() { OnEnter(EventArgs.Empty); }
	}

	public class UltraTabSharedControlsPage : Panel { }

	public class UltraTab
	{
		public UltraTab() { }
		public UltraTab(string key) { Key = key; }
		public string Key { get; set; }
		public string Text { get; set; }
		public object Tag { get; set; }
		public bool Visible { get; set; } = true;
		public bool Enabled { get; set; } = true;
		public Appearance Appearance { get; set; } = new Appearance();
		public Appearance ActiveAppearance { get; set; } = new Appearance();
		public UltraTabPageControl TabPage { get; set; }
		public UltraTabControl TabControl { get; internal set; }
		public int Index => TabControl == null ? -1 : TabControl.Tabs.IndexOf(this);
		public bool Selected { get { return TabControl != null && TabControl.SelectedTab == this; } set { if (value && TabControl != null) TabControl.SelectedTab = this; } }
	}

	public class UltraTabsCollection : IEnumerable
	{
		private readonly List<UltraTab> list = new List<UltraTab>();
		private readonly UltraTabControl owner;
		internal UltraTabsCollection(UltraTabControl owner) { this.owner = owner; }
		public int Count => list.Count;
		public UltraTab this[int index] => list[index];
		public UltraTab this[string key] => list.Find(t => string.Equals(t.Key, key, StringComparison.OrdinalIgnoreCase));
		public int IndexOf(UltraTab tab) { return list.IndexOf(tab); }
		public bool Exists(string key) { return this[key] != null; }
		public UltraTab Add(string key, string text) { UltraTab t = new UltraTab(key) { Text = text }; Add(t); return t; }
		public void Add(UltraTab tab) { tab.TabControl = owner; list.Add(tab); owner.OnTabsChanged(); }
		public void AddRange(UltraTab[] tabs) { foreach (UltraTab t in tabs) { t.TabControl = owner; list.Add(t); } owner.OnTabsChanged(); }
		public IEnumerator GetEnumerator() { return list.GetEnumerator(); }
	}

	/// <summary>Shows the selected tab's page (with the shared controls on it) under a row of tab buttons; the Wizard style has no buttons.</summary>
	public class UltraTabControl : Panel, ISupportInitialize
	{
		private readonly ToolStrip header = new ToolStrip { Dock = DockStyle.Top, GripStyle = ToolStripGripStyle.Hidden };
		private UltraTab selected;
		private bool initializing;

		public UltraTabControl()
		{
			Tabs = new UltraTabsCollection(this);
			Controls.Add(header);
		}

		public UltraTabsCollection Tabs { get; }
		public List<Control> SharedControls { get; } = new List<Control>();
		public UltraTabSharedControlsPage SharedControlsPage { get; set; }
		public UltraTabControlStyle Style { get { return style; } set { style = value; header.Visible = value != UltraTabControlStyle.Wizard; } }
		private UltraTabControlStyle style;
		public ViewStyle ViewStyle { get; set; }
		public Appearance Appearance { get; set; } = new Appearance();
		public Appearance SelectedTabAppearance { get; set; } = new Appearance();
		/// <summary>
		/// ViewStyle, TabStyle, TabSizing and both Appearance properties are stored but never read;
		/// the header is a plain ToolStrip in this stub, so none of the Infragistics tab styling
		/// shows.
		/// </summary>
		public Infragistics.Win.UltraWinTabs.TabStyle TabStyle { get; set; }
		public Infragistics.Win.UltraWinTabs.TabSizing TabSizing { get; set; }

		public void BeginInit() { initializing = true; }
		public void EndInit() { initializing = false; OnTabsChanged(); }

		internal void OnTabsChanged()
		{
			if (initializing) return;
			header.Items.Clear();
			foreach (UltraTab t in Tabs)
			{
				UltraTab tab = t;
				if (tab.TabPage != null) tab.TabPage.Tab = tab;
				// Each button takes a copy of the tab's Visible and Enabled values only when the
				// tab list changes, so setting them later does nothing until the next Add or
				// EndInit in this stub, unlike Infragistics, which updates the tab at once.
				header.Items.Add(new ToolStripButton(tab.Text, null, (s, e) => SelectedTab = tab) { Visible = tab.Visible, Enabled = tab.Enabled, Checked = tab == selected });
			}
			if (selected == null || !selected.Visible)
				foreach (UltraTab t in Tabs)
					if (t.Visible) { SelectedTab = t; break; }
		}

		public UltraTab SelectedTab
		{
			get { return selected; }
			set
			{
				if (value == selected) return;
				bool focused = ContainsFocus;
				if (focused && selected?.TabPage != null && !selected.TabPage.Leaving()) return;
				selected = value;
				foreach (UltraTab t in Tabs)
					if (t.TabPage != null && t != value) t.TabPage.Visible = false;
				if (value?.TabPage != null)
				{
					UltraTabPageControl page = value.TabPage;
					page.Dock = DockStyle.Fill;
					// SharedControlsPage is never used here; instead the shared controls are moved
					// into the selected page's Controls each time, so in this stub they belong to
					// one page at a time rather than to the shared page.
					foreach (Control c in SharedControls) { page.Controls.Add(c); c.BringToFront(); }
					page.Visible = true;
					page.BringToFront();
					if (focused) page.Entering();
				}
				for (int i = 0; i < header.Items.Count && i < Tabs.Count; i++)
					((ToolStripButton)header.Items[i]).Checked = Tabs[i] == value;
			}
		}
	}
}
