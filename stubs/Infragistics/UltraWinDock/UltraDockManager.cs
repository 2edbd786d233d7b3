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
	}

	/// <summary>The window that shows one pane's control.</summary>
	public class DockableWindow : Panel
	{
		public UltraDockManager Owner { get; set; }
	}

	public class UnpinnedTabArea : Panel
	{
		public UltraDockManager Owner { get; set; }
	}

	public class AutoHideControl : Panel
	{
		public UltraDockManager Owner { get; set; }
	}
}
