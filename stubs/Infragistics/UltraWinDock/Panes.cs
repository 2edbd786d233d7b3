// Stand-in for the Infragistics library (Infragistics.Win.UltraWinDock): dock areas, panes and their settings.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinDock
{
	public enum DockedLocation { DockedLeft, DockedRight, DockedTop, DockedBottom, Floating }
	public enum ChildPaneStyle { Default, HorizontalSplit, VerticalSplit, TabGroup, SlidingGroup }
	public enum PaneDoubleClickAction { Default, None, ToggleDockedState, ToggleMaximize }
	public enum Location { Default, Top, Bottom, Left, Right }
	public enum WindowStyle { Default, Standard, VisualStudio2005, Office2003, VisualStudio2008, Office2007 }
	public enum DockAreaLayoutStyle { Default, FillContainer, Standard }

	public class PaneSettings
	{
		/// <summary>
		/// These settings are stored but never consulted in this stub, unlike Infragistics, where
		/// they decide whether a pane may be closed, docked, dragged, floated, pinned or shows a
		/// caption.
		/// </summary>
		public DefaultableBoolean AllowClose { get; set; }
		public DefaultableBoolean AllowDockBottom { get; set; }
		public DefaultableBoolean AllowDockLeft { get; set; }
		public DefaultableBoolean AllowDockRight { get; set; }
		public DefaultableBoolean AllowDragging { get; set; }
		public DefaultableBoolean AllowFloating { get; set; }
		public DefaultableBoolean AllowMaximize { get; set; }
		public DefaultableBoolean AllowMinimize { get; set; }
		public DefaultableBoolean AllowPin { get; set; }
		public DefaultableBoolean ShowCaption { get; set; }
		public Appearance Appearance { get; set; } = new Appearance();
		public Appearance ActiveCaptionAppearance { get; set; } = new Appearance();
		public Appearance CaptionAppearance { get; set; } = new Appearance();
		public Appearance SelectedTabAppearance { get; set; } = new Appearance();
		public Appearance TabAppearance { get; set; } = new Appearance();
		public UIElementBorderStyle BorderStyleCaption { get; set; }
		public UIElementBorderStyle BorderStylePane { get; set; }
		public PaneDoubleClickAction DoubleClickAction { get; set; }
	}

	public class GroupSettings
	{
		public Appearance TabAreaAppearance { get; set; } = new Appearance();
		public Location TabLocation { get; set; }
		public Infragistics.Win.UltraWinTabs.TabSizing TabSizing { get; set; }
		public Infragistics.Win.UltraWinTabs.TabStyle TabStyle { get; set; }
	}

	/// <summary>A pane: a control pane, a group of panes, or a dock area.</summary>
	public abstract class DockablePaneBase
	{
		private string text;
		protected DockablePaneBase() : this(Guid.NewGuid()) { }
		protected DockablePaneBase(Guid id) { Id = id; }

		public Guid Id { get; }
		public string Key { get; set; }
		public Size Size { get; set; }
		public Size MinimumSize { get; set; }
		public PaneSettings Settings { get; } = new PaneSettings();
		public DockableGroupPane Parent { get; internal set; }
		public UltraDockManager Manager { get; internal set; }
		public string Text { get { return text; } set { text = value; OnTextChanged(); } }
		public int Index => Parent == null ? -1 : Parent.Panes.IndexOf(this);
		public bool Closed { get { return closed; } set { closed = value; OnClosedChanged(); } }
		/// <summary>Whether this is the shown tab of its tab group (or shown at all outside one); setting true activates it.</summary>
		public virtual bool IsSelectedTab { get { return !Closed; } set { if (value) Activate(); } }
		public virtual Size ActualSize => Size;
		private bool closed;

		protected virtual void OnTextChanged() { }
		protected virtual void OnClosedChanged() { }
		public virtual void Activate() { }
		public void Close() { Closed = true; }
		public void Show() { Closed = false; }
	}

	/// <summary>A pane that hosts one control (inside its DockableWindow when the designer made one).</summary>
	public class DockableControlPane : DockablePaneBase
	{
		public DockableControlPane() { }
		/// <summary>
		/// The parent ids and indexes are ignored in this stub, unlike Infragistics, which uses
		/// them to place the pane in its docked and floating groups.
		/// </summary>
		public DockableControlPane(Guid id, Guid floatingParentId, int floatingIndex, Guid dockedParentId, int dockedIndex) : base(id) { }
		public DockableControlPane(string key, string text, Control control) { Key = key; Text = text; Control = control; }

		public Control Control { get; set; }
		public Size FlyoutSize { get; set; }
		public Rectangle OriginalControlBounds { get; set; }

		/// <summary>The control that shows the pane: the control's DockableWindow, else the control.</summary>
		internal Control Window => Control?.Parent as DockableWindow ?? Control;

		public bool IsVisible => !Closed && Window != null && Window.Visible;
		public bool IsActive => Manager != null && Manager.ActivePane == this;
		public override bool IsSelectedTab
		{
			get { return Parent == null || Parent.ChildPaneStyle != ChildPaneStyle.TabGroup ? IsVisible : Parent.SelectedTab == this; }
			set { if (value) Activate(); }
		}
		public override Size ActualSize => Window?.Size ?? Size;

		protected override void OnClosedChanged()
		{
			Control w = Window;
			if (w == null) return;
			if (Parent != null && Parent.ChildPaneStyle == ChildPaneStyle.TabGroup)
			{
				if (!Closed && Parent.SelectedTab == null) Activate();
				else if (Closed && Parent.SelectedTab == this) { w.Visible = false; Parent.SelectedTab = null; }
			}
			else w.Visible = !Closed;
			if (w.Parent is WindowDockingArea area)
			{
				bool any = !Closed;
				foreach (Control c in area.Controls) any |= c != w && c.Visible;
				area.Visible = any;
			}
		}

		/// <summary>Shows the pane (the selected tab of its group) and raises PaneActivate.</summary>
		public override void Activate()
		{
			if (Closed) Closed = false;
			if (Parent != null && Parent.ChildPaneStyle == ChildPaneStyle.TabGroup)
				Parent.Select(this);
			Manager?.OnPaneActivate(this);
		}
	}

	public class DockableGroupPane : DockablePaneBase
	{
		public DockableGroupPane() { Panes = new DockablePanesCollection(this); }
		public DockableGroupPane(Guid id, Guid floatingParentId, int floatingIndex, Guid dockedParentId, int dockedIndex) : base(id) { Panes = new DockablePanesCollection(this); }

		public DockablePanesCollection Panes { get; }
		public ChildPaneStyle ChildPaneStyle { get; set; }
		public PaneSettings DefaultPaneSettings { get; } = new PaneSettings();
		public GroupSettings GroupSettings { get; } = new GroupSettings();
		internal DockableControlPane SelectedTab;

		/// <summary>Shows the pane's window and hides the other tabs.</summary>
		internal void Select(DockableControlPane pane)
		{
			foreach (DockablePaneBase p in Panes)
				if (p is DockableControlPane c && c.Window != null)
					c.Window.Visible = c == pane;
			pane.Window?.BringToFront();
			SelectedTab = pane;
		}

		public override void Activate()
		{
			foreach (DockablePaneBase p in Panes)
				if (!p.Closed) { p.Activate(); return; }
		}
	}

	public class DockAreaPane : DockableGroupPane
	{
		public DockAreaPane(DockedLocation location) { DockedLocation = location; }
		/// <summary>
		/// The id is ignored here and the pane gets a new Guid, while Infragistics keeps the id
		/// passed in.
		/// </summary>
		public DockAreaPane(DockedLocation location, Guid id) { DockedLocation = location; }
		public DockedLocation DockedLocation { get; set; }
		public Guid DockedBefore { get; set; }
		public Point FloatingLocation { get; set; }
		public Size UnfilledSize { get; set; }
	}

	public class DockablePanesCollection : IEnumerable
	{
		private readonly List<DockablePaneBase> list = new List<DockablePaneBase>();
		private readonly DockableGroupPane owner;
		internal DockablePanesCollection(DockableGroupPane owner) { this.owner = owner; }
		public int Count => list.Count;
		public DockablePaneBase this[int index] => list[index];
		public DockablePaneBase this[string key] => list.Find(p => string.Equals(p.Key, key, StringComparison.OrdinalIgnoreCase));
		public int IndexOf(DockablePaneBase pane) { return list.IndexOf(pane); }
		public void Add(DockablePaneBase pane) { pane.Parent = owner; list.Add(pane); }
		public void AddRange(DockablePaneBase[] panes) { foreach (DockablePaneBase p in panes) Add(p); }
		public IEnumerator GetEnumerator() { return list.GetEnumerator(); }
	}

	public class DockAreasCollection : IEnumerable
	{
		private readonly List<DockAreaPane> list = new List<DockAreaPane>();
		public int Count => list.Count;
		public DockAreaPane this[int index] => list[index];
		public DockAreaPane this[string key] => list.Find(p => string.Equals(p.Key, key, StringComparison.OrdinalIgnoreCase));
		public void Add(DockAreaPane pane) { list.Add(pane); }
		public void AddRange(DockAreaPane[] panes) { list.AddRange(panes); }
		public IEnumerator GetEnumerator() { return list.GetEnumerator(); }
	}
}
