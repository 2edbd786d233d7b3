// Stand-in for the Infragistics library (Infragistics.Win.UltraWinToolbars): the toolbars manager, toolbars, dock areas and events.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolbars
{
	public enum DockedPosition { Top, Bottom, Left, Right, Floating }
	public enum GrabHandleStyle { Default, None, Standard, Near }
	public enum ToolbarStyle { Default, Office2000, OfficeXP, Office2003, VisualStudio2005, Office2007 }
	public enum RuntimeCustomizationOptions { None = 0, All = 1 }

	public class ToolClickEventArgs : EventArgs
	{
		public ToolClickEventArgs(ToolBase tool, ListToolItem listToolItem) { Tool = tool; }
		public ToolBase Tool { get; }
	}
	public class ListToolItem { }
	public class ToolEventArgs : EventArgs
	{
		public ToolEventArgs(ToolBase tool) { Tool = tool; }
		public ToolBase Tool { get; }
	}
	public class ToolDropdownEventArgs : ToolEventArgs
	{
		public ToolDropdownEventArgs(ToolBase tool) : base(tool) { }
	}
	public class BeforeToolDropdownEventArgs : CancelEventArgs
	{
		public BeforeToolDropdownEventArgs(ToolBase tool) { Tool = tool; }
		public ToolBase Tool { get; }
	}
	public class ToolKeyPressEventArgs : KeyPressEventArgs
	{
		public ToolKeyPressEventArgs(ToolBase tool, char keyChar) : base(keyChar) { Tool = tool; }
		public ToolBase Tool { get; }
	}

	public delegate void ToolClickEventHandler(object sender, ToolClickEventArgs e);
	public delegate void ToolEventHandler(object sender, ToolEventArgs e);
	public delegate void ToolDropdownEventHandler(object sender, ToolDropdownEventArgs e);
	public delegate void BeforeToolDropdownEventHandler(object sender, BeforeToolDropdownEventArgs e);
	public delegate void ToolKeyPressEventHandler(object sender, ToolKeyPressEventArgs e);

	public class ToolbarSettings
	{
		public Appearance Appearance { get; set; } = new Appearance();
		public Appearance ToolAppearance { get; set; } = new Appearance();
		public Appearance HotTrackAppearance { get; set; } = new Appearance();
		public Appearance PressedAppearance { get; set; } = new Appearance();
		public UIElementBorderStyle BorderStyleDocked { get; set; }
		public GrabHandleStyle GrabHandleStyle { get; set; }
		public DefaultableBoolean AllowCustomize { get; set; }
		public DefaultableBoolean AllowDockBottom { get; set; }
		public DefaultableBoolean AllowDockLeft { get; set; }
		public DefaultableBoolean AllowDockRight { get; set; }
		public DefaultableBoolean AllowFloating { get; set; }
		public DefaultableBoolean AllowHiding { get; set; }
		public DefaultableBoolean FillEntireRow { get; set; }
		public ToolDisplayStyle ToolDisplayStyle { get; set; }
	}

	public class UltraToolbar
	{
		public UltraToolbar(string key)
		{
			Key = key;
			Tools = new ToolsCollection { OwnerToolbar = this };
		}
		public string Key { get; }
		public string Text { get; set; }
		public object Tag { get; set; }
		public ToolsCollection Tools { get; }
		public UltraToolbarsManager ToolbarsManager { get; internal set; }
		public DockedPosition DockedPosition { get; set; }
		public int DockedColumn { get; set; }
		public int DockedRow { get; set; }
		public Point FloatingLocation { get; set; }
		public Size FloatingSize { get; set; }
		public bool IsMainMenuBar { get; set; }
		public bool ShowInToolbarList { get; set; } = true;
		public bool Visible { get; set; } = true;
		public ToolbarSettings Settings { get; } = new ToolbarSettings();
	}

	public class UltraToolbarsCollection : IEnumerable
	{
		private readonly List<UltraToolbar> list = new List<UltraToolbar>();
		private readonly UltraToolbarsManager manager;
		internal UltraToolbarsCollection(UltraToolbarsManager manager) { this.manager = manager; }
		public int Count => list.Count;
		public UltraToolbar this[int index] => list[index];
		public UltraToolbar this[string key] => list.Find(t => string.Equals(t.Key, key, StringComparison.OrdinalIgnoreCase));
		public bool Exists(string key) { return this[key] != null; }
		public void Add(UltraToolbar toolbar) { toolbar.ToolbarsManager = manager; list.Add(toolbar); }
		public void AddRange(UltraToolbar[] toolbars) { foreach (UltraToolbar t in toolbars) Add(t); }
		public IEnumerator GetEnumerator() { return list.GetEnumerator(); }
	}

	public class EventManager
	{
		public bool AllEventsEnabled { get; set; } = true;
	}

	/// <summary>Owns the tools and toolbars, shows the toolbars as ToolStrips/MenuStrips in its dock areas, and raises ToolClick with the clicked tool.</summary>
	public class UltraToolbarsManager : Component, ISupportInitialize
	{
		/// <summary>
		/// A host shows a control that its form owns and disposes; a host left behind by a rebuilt
		/// tool strip must not dispose that control when it is finalized.
		/// </summary>
		internal static ToolStripControlHost Host(ToolStripControlHost host)
		{
			GC.SuppressFinalize(host);
			return host;
		}

		private Control container;
		private readonly List<ToolStrip> strips = new List<ToolStrip>();
		private bool initializing;

		public UltraToolbarsManager() { Tools.RootOf = this; Toolbars = new UltraToolbarsCollection(this); }
		public UltraToolbarsManager(IContainer container) : this() { container?.Add(this); }

		public RootToolsCollection Tools { get; } = new RootToolsCollection();
		public UltraToolbarsCollection Toolbars { get; }
		public OptionSetsCollection OptionSets { get; } = new OptionSetsCollection();
		public EventManager EventManager { get; } = new EventManager();
		public ToolbarSettings ToolbarSettings { get; } = new ToolbarSettings();
		public ToolbarSettings MenuSettings { get; } = new ToolbarSettings();
		public Appearance Appearance { get; set; } = new Appearance();
		public Appearance DockAreaAppearance { get; set; } = new Appearance();
		public Color ImageTransparentColor { get; set; }
		public ToolbarStyle Style { get; set; }
		public DefaultableBoolean UseOsThemes { get; set; }
		public bool ShowQuickCustomizeButton { get; set; }
		public int ShowFullMenusDelay { get; set; }
		public int DesignerFlags { get; set; }
		public bool LockToolbars { get; set; }
		public RuntimeCustomizationOptions RuntimeCustomizationOptions { get; set; }
		public DefaultableBoolean AlwaysShowMenusExpanded { get; set; }
		public DefaultableBoolean RightAlignedMenus { get; set; }
		public bool ShowFontNamesInFont { get; set; }
		public bool ShowShortcutsInToolTips { get; set; }

		public event ToolClickEventHandler ToolClick;
		public event ToolEventHandler ToolValueChanged;
		public event BeforeToolDropdownEventHandler BeforeToolDropdown;
		public event ToolDropdownEventHandler AfterToolCloseup;
		public event ToolDropdownEventHandler AfterToolDropdown;
		public event ToolKeyPressEventHandler ToolKeyPress;

		/// <summary>The form or control the toolbars dock in.</summary>
		public Control DockWithinContainer
		{
			get { return container; }
			set { container = value; if (!initializing) Rebuild(); }
		}

		void ISupportInitialize.BeginInit() { initializing = true; }
		void ISupportInitialize.EndInit() { initializing = false; Rebuild(); }

		private bool Raise => EventManager.AllEventsEnabled;

		/// <summary>Raises ToolClick for a tool, as a click on it does.</summary>
		internal void OnToolClick(ToolBase tool)
		{
			if (tool is StateButtonTool s)
			{
				string set = ((StateButtonTool)s.Root).OptionSetKey ?? s.OptionSetKey;
				OptionSet o = set == null ? null : OptionSets[set];
				if (!s.Checked || o == null || o.AllowAllUp)
					s.Checked = !s.Checked;
			}
			if (Raise) ToolClick?.Invoke(this, new ToolClickEventArgs(tool, null));
		}

		internal void OnToolValueChanged(ToolBase tool) { if (Raise) ToolValueChanged?.Invoke(this, new ToolEventArgs(tool)); }

		#region showing the tools
		private void Rebuild()
		{
			foreach (ToolStrip s in strips) { s.Parent?.Controls.Remove(s); s.Dispose(); }
			strips.Clear();
			if (container == null) return;
			foreach (UltraToolbar bar in Toolbars)
			{
				if (!bar.Visible) continue;
				ToolStrip strip = bar.IsMainMenuBar ? new MenuStrip() : new ToolStrip();
				strip.Text = bar.Text;
				strip.GripStyle = ToolStripGripStyle.Hidden;
				FillStrip(strip.Items, bar.Tools, !bar.IsMainMenuBar);
				bar.Tools.Changed += (o, e) => { strip.Items.Clear(); FillStrip(strip.Items, bar.Tools, !bar.IsMainMenuBar); };
				Control host = FindDockArea(bar.DockedPosition);
				strip.Dock = bar.DockedPosition == DockedPosition.Bottom ? DockStyle.Bottom : bar.DockedPosition == DockedPosition.Left ? DockStyle.Left : bar.DockedPosition == DockedPosition.Right ? DockStyle.Right : DockStyle.Top;
				// Docking goes from the last control to the first, so each later toolbar goes first to sit inside the earlier ones.
				(host ?? container).Controls.Add(strip);
				if (host is UltraToolbarsDockArea area) { strip.BringToFront(); area.FitStrips(); }
				strips.Add(strip);
			}
			for (int i = strips.Count - 1; i >= 0; i--)
				if (strips[i].Parent == container) strips[i].SendToBack();
		}

		private Control FindDockArea(DockedPosition position)
		{
			foreach (Control c in container.Controls)
				if (c is UltraToolbarsDockArea a && a.ToolbarsManager == this && a.DockedPosition == position)
					return a;
			return null;
		}

		private void FillStrip(ToolStripItemCollection items, ToolsCollection tools, bool onToolbar)
		{
			foreach (ToolBase tool in tools)
			{
				if (tool.InstanceProps.IsFirstInGroup && items.Count > 0)
					items.Add(new ToolStripSeparator());
				items.Add(CreateItem(tool, onToolbar));
			}
		}

		private ToolStripItem CreateItem(ToolBase tool, bool onToolbar)
		{
			ToolStripItem item;
			if (tool is PopupMenuTool popup)
			{
				ToolStripDropDownItem drop = onToolbar ? (ToolStripDropDownItem)new ToolStripDropDownButton() : new ToolStripMenuItem();
				drop.DropDownOpening += (s, e) =>
				{
					BeforeToolDropdownEventArgs a = new BeforeToolDropdownEventArgs(tool);
					if (Raise) BeforeToolDropdown?.Invoke(this, a);
					drop.DropDownItems.Clear();
					FillStrip(drop.DropDownItems, popup.Tools, false);
				};
				FillStrip(drop.DropDownItems, popup.Tools, false); // filled before the first opening too, so the items' shortcut keys work
				item = drop;
			}
			else if (tool is PopupControlContainerTool container && container.Control != null)
			{
				ToolStripDropDownButton drop = new ToolStripDropDownButton();
				ToolStripDropDown down = new ToolStripDropDown { Padding = Padding.Empty };
				down.Items.Add(Host(new ToolStripControlHost(container.Control) { AutoSize = false, Size = container.Control.Size, Margin = Padding.Empty }));
				drop.DropDown = down;
				drop.DropDownOpening += (s, e) => { if (Raise) BeforeToolDropdown?.Invoke(this, new BeforeToolDropdownEventArgs(tool)); };
				item = drop;
			}
			else if (tool is PopupColorPickerTool picker)
			{
				ToolStripButton b = new ToolStripButton();
				b.Click += (s, e) =>
				{
					using (ColorDialog d = new ColorDialog { Color = picker.SelectedColor })
						if (d.ShowDialog() == DialogResult.OK) { picker.SelectedColor = d.Color; OnToolClick(tool); }
				};
				item = b;
			}
			else if (tool is ComboBoxTool combo)
			{
				ToolStripComboBox box = new ToolStripComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
				foreach (ValueListItem v in combo.ValueList.ValueListItems) box.Items.Add(v.DisplayText);
				box.SelectedIndex = combo.SelectedIndex < box.Items.Count ? combo.SelectedIndex : -1;
				box.SelectedIndexChanged += (s, e) => combo.SelectedIndex = box.SelectedIndex;
				combo.SharedProps.Changed += (s, e) => { if (box.SelectedIndex != combo.SelectedIndex && combo.SelectedIndex < box.Items.Count) box.SelectedIndex = combo.SelectedIndex; };
				item = box;
			}
			else if (tool is LabelTool)
				item = new ToolStripLabel();
			else if (tool is ControlContainerTool cc && cc.Control != null)
			{
				cc.Control.Visible = true; // the code may create the hosted control hidden; the tool shows it
				// Mono paints a transparent control over a copy of its parent's items: it takes the bar's colour instead.
				if (cc.Control.BackColor == Color.Transparent) cc.Control.BackColor = SystemColors.Control;
				cc.Control.Font = cc.Control.Font; // it keeps its own font: in the bar's larger one Mono draws no line that overflows the control's height
				item = Host(new ToolStripControlHost(cc.Control));
			}
			else
			{
				ToolStripItem b = onToolbar ? (ToolStripItem)new ToolStripButton() : new ToolStripMenuItem();
				b.Click += (s, e) => OnToolClick(tool);
				if (b is ToolStripMenuItem m && tool.SharedProps.Shortcut != Shortcut.None) m.ShortcutKeys = (Keys)tool.SharedProps.Shortcut;
				item = b;
			}
			if (item is ToolStripDropDownItem dd && tool is PopupToolBase pt)
			{
				pt.DropItem = dd;
				dd.DropDownOpened += (s, e) => { if (Raise) AfterToolDropdown?.Invoke(this, new ToolDropdownEventArgs(tool)); };
				dd.DropDownClosed += (s, e) => { pt.OnCloseup(); if (Raise) AfterToolCloseup?.Invoke(this, new ToolDropdownEventArgs(tool)); };
			}
			tool.Item = item;
			SharedProps p = tool.SharedProps;
			EventHandler sync = (s, e) =>
			{
				if (!(item is ToolStripControlHost)) item.Text = tool.InstanceProps.Caption ?? p.Caption;
				item.Enabled = p.Enabled;
				item.Visible = p.Visible && tool.InstanceProps.Visible != DefaultableBoolean.False;
				item.ToolTipText = p.ToolTipText;
				item.Image = p.AppearancesSmall.Appearance.Image as Image;
				if (tool is StateButtonTool st)
				{
					if (item is ToolStripButton tb) tb.Checked = st.Checked;
					if (item is ToolStripMenuItem mi) mi.Checked = st.Checked;
				}
			};
			sync(null, null);
			p.Changed += sync;
			tool.InstanceProps.Changed += sync;
			return item;
		}

		/// <summary>Shows a popup menu tool at the cursor.</summary>
		public void ShowPopup(string key) { ShowPopup(key, Cursor.Position); }

		public void ShowPopup(string key, Point screenLocation)
		{
			if (Tools.Find(key) is PopupControlContainerTool container && container.Control != null)
			{
				if (container.Popup == null) container.Popup = CreatePopup(container);
				container.Control.Visible = true; // a form designer leaves the container's control hidden (and placed elsewhere) until it drops down
				container.Control.Location = Point.Empty;
				Rectangle area = Screen.FromPoint(screenLocation).WorkingArea; // wholly on the screen, as a drop-down opens
				container.Popup.Location = new Point(Math.Max(area.Left, Math.Min(screenLocation.X, area.Right - container.Popup.Width)), Math.Max(area.Top, Math.Min(screenLocation.Y, area.Bottom - container.Popup.Height)));
				container.Popup.Show(this.container?.FindForm());
				if (Raise) AfterToolDropdown?.Invoke(this, new ToolDropdownEventArgs(container));
				return;
			}
			CreateContextMenu(key).Show(screenLocation);
		}

		/// <summary>
		/// A borderless window that holds the control while it drops down, and closes when the user clicks
		/// on its form. Not a ToolStripDropDown: under Mono that takes the keys from the controls
		/// it holds, and a key in a user control inside it breaks Mono's lookup of menu shortcuts.
		/// </summary>
		private Form CreatePopup(PopupControlContainerTool tool)
		{
			Form popup = new Form { FormBorderStyle = FormBorderStyle.None, ShowInTaskbar = false, StartPosition = FormStartPosition.Manual, ClientSize = tool.Control.Size };
			popup.Controls.Add(tool.Control);
			Application.AddMessageFilter(new PopupCloser(popup));
			Control focused = null; // the form's control that had focus gets it back when the popup closes
			popup.VisibleChanged += (s, e) =>
			{
				if (popup.Visible) { focused = FocusedIn(popup.Owner); return; }
				focused?.Focus();
				tool.OnCloseup();
				if (Raise) AfterToolCloseup?.Invoke(this, new ToolDropdownEventArgs(tool));
			};
			return popup;
		}

		private static Control FocusedIn(Control c)
		{
			if (c == null || c.Focused) return c;
			foreach (Control child in c.Controls) { Control f = FocusedIn(child); if (f != null) return f; }
			return null;
		}

		/// <summary>Closes a popup when a mouse button goes down on a control of the form that owns it.</summary>
		private sealed class PopupCloser : IMessageFilter
		{
			private readonly Form popup;
			public PopupCloser(Form popup) { this.popup = popup; }
			public bool PreFilterMessage(ref Message m)
			{
				const int LButtonDown = 0x201, RButtonDown = 0x204, NcLButtonDown = 0xA1, NcRButtonDown = 0xA4;
				if (popup.Visible && (m.Msg == LButtonDown || m.Msg == RButtonDown || m.Msg == NcLButtonDown || m.Msg == NcRButtonDown)
					&& Control.FromHandle(m.HWnd)?.FindForm() is Form f && f == popup.Owner)
					popup.Hide();
				return false;
			}
		}

		/// <summary>A menu of the popup menu tool with this key, looked up when it opens (the tool may be added later).</summary>
		private ContextMenuStrip CreateContextMenu(string key)
		{
			PopupMenuTool popup = null;
			ContextMenuStrip menu = new ContextMenuStrip();
			menu.Opening += (s, e) =>
			{
				popup = Tools.Find(key) as PopupMenuTool;
				if (popup == null) { e.Cancel = true; return; }
				BeforeToolDropdownEventArgs a = new BeforeToolDropdownEventArgs(popup);
				if (Raise) BeforeToolDropdown?.Invoke(this, a);
				e.Cancel = a.Cancel;
				menu.Items.Clear();
				FillStrip(menu.Items, popup.Tools, false);
			};
			menu.Items.Add(new ToolStripMenuItem());
			menu.Closed += (s, e) => { if (Raise) AfterToolCloseup?.Invoke(this, new ToolDropdownEventArgs(popup)); };
			return menu;
		}

		/// <summary>Makes the popup menu tool with this key the control's context menu.</summary>
		public void SetContextMenuUltra(Control control, string key)
		{
			control.ContextMenuStrip = key == null ? null : CreateContextMenu(key);
		}
		#endregion
	}

	/// <summary>The area of a form where the manager's toolbars dock.</summary>
	public class UltraToolbarsDockArea : Control
	{
		public UltraToolbarsManager ToolbarsManager { get; set; }
		private DockedPosition dockedPosition;
		/// <summary>The side of the container the area docks to, as the real dock area does by itself.</summary>
		public DockedPosition DockedPosition
		{
			get { return dockedPosition; }
			set { dockedPosition = value; Dock = value == DockedPosition.Bottom ? DockStyle.Bottom : value == DockedPosition.Left ? DockStyle.Left : value == DockedPosition.Right ? DockStyle.Right : DockStyle.Top; }
		}

		internal void FitStrips()
		{
			int size = 0;
			foreach (Control c in Controls) size += DockedPosition == DockedPosition.Left || DockedPosition == DockedPosition.Right ? c.Width : c.Height;
			if (DockedPosition == DockedPosition.Left || DockedPosition == DockedPosition.Right) Width = size; else Height = size;
		}
	}
}
