// Stand-in for the Infragistics library (Infragistics.Win.UltraWinStatusBar): a status bar of keyed panels; button panels raise ButtonClick.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinStatusBar
{
	public enum PanelSizingMode { Default, Fixed, Automatic, Spring, Adjustable }
	/// <summary>
	/// Only Button panels differ when drawn or clicked; Progress and ControlContainer panels are
	/// drawn as plain sunken text in this stub, with no progress bar or hosted control, unlike
	/// Infragistics.
	/// </summary>
	public enum PanelStyle { Default, Text, Button, StateButton, AutoStatusText, Progress, ControlContainer }

	public class PanelEventArgs : EventArgs
	{
		public PanelEventArgs(UltraStatusPanel panel) { Panel = panel; }
		public UltraStatusPanel Panel { get; }
	}
	public delegate void PanelEventHandler(object sender, PanelEventArgs e);

	public class UltraStatusPanel
	{
		private string text;
		private bool visible = true;
		private Appearance appearance;
		internal UltraStatusBar Owner;
		internal Rectangle Bounds;

		public string Key { get; set; }
		public string Text { get { return text; } set { text = value; Owner?.Invalidate(); } }
		public bool Visible { get { return visible; } set { visible = value; Owner?.Invalidate(); } }
		public string ToolTipText { get; set; }
		public Appearance Appearance { get { return appearance ?? (appearance = new Appearance()); } set { appearance = value; Owner?.Invalidate(); } }
		public PanelSizingMode SizingMode { get; set; }
		public PanelStyle Style { get; set; }
		public int Width { get; set; } = 100;
		public int MinWidth { get; set; }
		public DefaultableBoolean WrapText { get; set; }
	}

	public class StatusPanelsCollection : IEnumerable
	{
		private readonly List<UltraStatusPanel> list = new List<UltraStatusPanel>();
		private readonly UltraStatusBar owner;
		internal StatusPanelsCollection(UltraStatusBar owner) { this.owner = owner; }
		public int Count => list.Count;
		public UltraStatusPanel this[int index] => list[index];
		public UltraStatusPanel this[string key] => list.Find(p => string.Equals(p.Key, key, StringComparison.OrdinalIgnoreCase));
		public void Add(UltraStatusPanel panel) { panel.Owner = owner; list.Add(panel); owner.Invalidate(); }
		public void AddRange(UltraStatusPanel[] panels) { foreach (UltraStatusPanel p in panels) Add(p); }
		public IEnumerator GetEnumerator() { return list.GetEnumerator(); }
	}

	/// <summary>Draws its visible panels left to right (Spring panels take the rest) with their image and text.</summary>
	public class UltraStatusBar : Control
	{
		private readonly ToolTip tip = new ToolTip();
		private UltraStatusPanel tipPanel;

		public UltraStatusBar()
		{
			Panels = new StatusPanelsCollection(this);
			Dock = DockStyle.Bottom;
			Height = 23;
			DoubleBuffered = true;
		}

		public StatusPanelsCollection Panels { get; }
		public Appearance Appearance { get; set; } = new Appearance();
		public event PanelEventHandler ButtonClick;

		private void LayoutPanels()
		{
			int fixedWidth = 0, springs = 0;
			foreach (UltraStatusPanel p in Panels)
				if (p.Visible)
				{
					if (p.SizingMode == PanelSizingMode.Spring) springs++;
					else fixedWidth += WidthOf(p);
				}
			int x = 0;
			int spring = springs == 0 ? 0 : Math.Max(0, (ClientSize.Width - fixedWidth) / springs);
			foreach (UltraStatusPanel p in Panels)
			{
				if (!p.Visible) { p.Bounds = Rectangle.Empty; continue; }
				int w = p.SizingMode == PanelSizingMode.Spring ? Math.Max(spring, p.MinWidth) : WidthOf(p);
				p.Bounds = new Rectangle(x, 0, w, ClientSize.Height);
				x += w;
			}
		}

		private int WidthOf(UltraStatusPanel p)
		{
			// Adjustable panels are sized like Fixed ones and cannot be dragged wider in this
			// stub, unlike Infragistics, where the user may resize them.
			if (p.SizingMode != PanelSizingMode.Automatic) return Math.Max(p.Width, p.MinWidth);
			int w = TextRenderer.MeasureText(p.Text ?? "", Font).Width + 8 + (p.Appearance.Image is Image i ? i.Width + 2 : 0);
			return Math.Max(w, p.MinWidth);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			LayoutPanels();
			foreach (UltraStatusPanel p in Panels)
			{
				if (!p.Visible) continue;
				Rectangle r = p.Bounds;
				if (p.Style == PanelStyle.Button) ControlPaint.DrawButton(e.Graphics, r, ButtonState.Normal);
				else ControlPaint.DrawBorder3D(e.Graphics, r, Border3DStyle.SunkenOuter);
				int x = r.X + 3;
				if (p.Appearance.Image is Image img)
				{
					e.Graphics.DrawImage(img, x, r.Y + (r.Height - img.Height) / 2, img.Width, img.Height);
					x += img.Width + 2;
				}
				// WrapText is never read: text is always drawn on one line with an end ellipsis,
				// so a panel set to wrap does not wrap in this stub, unlike Infragistics.
				TextRenderer.DrawText(e.Graphics, p.Text ?? "", Font, new Rectangle(x, r.Y, r.Right - x, r.Height), ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
			}
		}

		private UltraStatusPanel PanelAt(Point pt)
		{
			LayoutPanels();
			foreach (UltraStatusPanel p in Panels) if (p.Visible && p.Bounds.Contains(pt)) return p;
			return null;
		}

		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick(e);
			UltraStatusPanel p = PanelAt(e.Location);
			if (p != null && p.Style == PanelStyle.Button) ButtonClick?.Invoke(this, new PanelEventArgs(p));
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			UltraStatusPanel p = PanelAt(e.Location);
			if (p == tipPanel) return;
			tipPanel = p;
			tip.SetToolTip(this, p?.ToolTipText);
		}

		protected override void OnResize(EventArgs e) { base.OnResize(e); Invalidate(); }
	}
}
