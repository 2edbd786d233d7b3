// Stand-in for the Infragistics library (Infragistics.Win.UltraWinDock): the dock manager and the controls that show its panes.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinDock
{
	public class ControlPaneEventArgs : EventArgs
	{
		public ControlPaneEventArgs(DockableControlPane pane) { Pane = pane; }
		public DockableControlPane Pane { get; }
	}
	public delegate void ControlPaneEventHandler(object sender, ControlPaneEventArgs e);
	public class PaneButtonEventArgs : EventArgs
	{
		public PaneButtonEventArgs(DockableControlPane pane) { Pane = pane; }
		public DockableControlPane Pane { get; }
	}
	public delegate void PaneButtonEventHandler(object sender, PaneButtonEventArgs e);

	/// <summary>Docks its panes' controls in the host control and tracks the active pane.</summary>
	public class UltraDockManager : Component, ISupportInitialize
	{
		public UltraDockManager() { }
		public UltraDockManager(IContainer container) { container?.Add(this); }

		public DockAreasCollection DockAreas { get; } = new DockAreasCollection();
		public PaneSettings DefaultPaneSettings { get; } = new PaneSettings();
		public GroupSettings DefaultGroupSettings { get; } = new GroupSettings();
		public Control HostControl { get; set; }
		public bool HotTracking { get; set; }
		public DockAreaLayoutStyle LayoutStyle { get; set; }
		public bool ShowDisabledButtons { get; set; }
		public DefaultableBoolean ShowMenuButton { get; set; }
		public Appearance SplitterBarAppearance { get; set; } = new Appearance();
		public int SplitterBarWidth { get; set; }
		public DefaultableBoolean UseOsThemes { get; set; }
		public WindowStyle WindowStyle { get; set; }
		internal DockableControlPane ActivePane;

		public event ControlPaneEventHandler PaneActivate;
		public event PaneButtonEventHandler AfterPaneButtonClick;
		public void SuspendLayout() { HostControl?.SuspendLayout(); }
		public void ResumeLayout() { HostControl?.ResumeLayout(); }

		void ISupportInitialize.BeginInit() { }

		/// <summary>Links the panes to this manager, hosts controls that have no window yet, and shows the first tab of each tab group.</summary>
		void ISupportInitialize.EndInit()
		{
			foreach (DockAreaPane area in DockAreas)
			{
				area.Manager = this;
				WindowDockingArea host = null;
				foreach (DockableControlPane pane in ControlPanes(area))
				{
					pane.Manager = this;
					if (pane.Control?.Parent is DockableWindow) pane.Control.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
					if (pane.Control == null || pane.Control.Parent != null || HostControl == null || area.DockedLocation == DockedLocation.Floating)
						continue;
					if (host == null)
					{
						host = new WindowDockingArea { Owner = this, Size = area.Size };
						host.Dock = area.DockedLocation == DockedLocation.DockedLeft ? DockStyle.Left : area.DockedLocation == DockedLocation.DockedRight ? DockStyle.Right : area.DockedLocation == DockedLocation.DockedTop ? DockStyle.Top : DockStyle.Bottom;
						HostControl.Controls.Add(host);
					}
					DockableWindow window = new DockableWindow { Owner = this, Dock = DockStyle.Fill };
					pane.Control.Dock = DockStyle.Fill;
					window.Controls.Add(pane.Control);
					host.Controls.Add(window);
				}
				foreach (DockablePaneBase p in Groups(area))
					if (p is DockableGroupPane g && g.ChildPaneStyle == ChildPaneStyle.TabGroup)
						foreach (DockablePaneBase c in g.Panes)
							if (c is DockableControlPane cp && !cp.Closed) { g.Select(cp); break; }
			}
		}

		private static IEnumerable<DockablePaneBase> Groups(DockableGroupPane group)
		{
			yield return group;
			foreach (DockablePaneBase p in group.Panes)
				if (p is DockableGroupPane g)
					foreach (DockablePaneBase x in Groups(g)) { x.Manager = group.Manager; yield return x; }
		}

		private static IEnumerable<DockableControlPane> ControlPanes(DockableGroupPane group)
		{
			foreach (DockablePaneBase p in group.Panes)
				if (p is DockableControlPane c) yield return c;
				else if (p is DockableGroupPane g) foreach (DockableControlPane x in ControlPanes(g)) yield return x;
		}

		private IEnumerable<DockablePaneBase> AllPanes()
		{
			foreach (DockAreaPane area in DockAreas)
				foreach (DockablePaneBase p in Groups(area))
				{
					yield return p;
					if (p is DockableGroupPane g)
						foreach (DockablePaneBase c in g.Panes)
							if (c is DockableControlPane) yield return c;
				}
		}

		public DockablePaneBase PaneFromKey(string key)
		{
			foreach (DockablePaneBase p in AllPanes()) if (string.Equals(p.Key, key, StringComparison.OrdinalIgnoreCase)) return p;
			return null;
		}

		public DockableControlPane PaneFromControl(Control control)
		{
			foreach (DockablePaneBase p in AllPanes()) if (p is DockableControlPane c && c.Control == control) return c;
			return null;
		}

		internal void OnPaneActivate(DockableControlPane pane)
		{
			ActivePane = pane;
			PaneActivate?.Invoke(this, new ControlPaneEventArgs(pane));
		}
	}

	/// <summary>A docked area of the host that holds dockable windows.</summary>
	public class WindowDockingArea : Panel
	{
		public UltraDockManager Owner { get; set; }

		/// <summary>Fills the area with its open panes' windows, side by side in their widths' proportions, splitter bars between them and on the side facing the rest of the host; a tab group's windows share one place.</summary>
		protected override void OnLayout(LayoutEventArgs e)
		{
			base.OnLayout(e);
			DockablePaneBase area = null;
			foreach (Control c in Controls) if (c.Controls.Count > 0 && (area = Owner?.PaneFromControl(c.Controls[0])) != null) break;
			if (area == null) return;
			while (area.Parent != null) area = area.Parent;
			int bar = Owner.SplitterBarWidth, total = 0;
			Rectangle r = ClientRectangle;
			if (Dock == DockStyle.Left) r.Width -= bar; else if (Dock == DockStyle.Right) { r.X += bar; r.Width -= bar; }
			var open = new List<DockablePaneBase>();
			foreach (DockablePaneBase p in ((DockableGroupPane)area).Panes) if (!p.Closed) { open.Add(p); total += p.Size.Width; }
			int x = r.X, room = r.Width - bar * (open.Count - 1);
			for (int i = 0; i < open.Count; i++)
			{
				int w = i == open.Count - 1 ? r.Right - x : (int)Math.Round((double)room * open[i].Size.Width / total);
				foreach (DockablePaneBase p in open[i] is DockableGroupPane g ? g.Panes : (System.Collections.IEnumerable)new[] { open[i] })
					if (p is DockableControlPane cp && cp.Window != null) cp.Window.Bounds = new Rectangle(x, r.Y, w, r.Height);
				x += w + bar;
			}
		}
	}

	/// <summary>The window that shows one pane's control.</summary>
	public class DockableWindow : Panel
	{
		public UltraDockManager Owner { get; set; }
	}

	/// <summary>The tabs of unpinned panes along a side; no pane is unpinned here, so it stays hidden.</summary>
	public class UnpinnedTabArea : Panel
	{
		public UnpinnedTabArea() { Visible = false; }
		public UltraDockManager Owner { get; set; }
	}

	/// <summary>Shows an unpinned pane when it flies out; no pane is unpinned here, so it stays hidden.</summary>
	public class AutoHideControl : Panel
	{
		public AutoHideControl() { Visible = false; }
		public UltraDockManager Owner { get; set; }
	}
}
