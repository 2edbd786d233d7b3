/*
 * Paints a splitter with a 3D edge on the two sides facing its neighbours and, when VisualStyle is
 * XP, a nine-dot grip centred in it. Changing either property repaints it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Solnotec
{
	/// <summary>A splitter drawn with a 3D border and, in the XP style, a row of grip dots in its middle.</summary>
	public class SplitterEx : System.Windows.Forms.Splitter
	{
		public enum VisualStyles
		{
			Default,
			XP
		}

		private VisualStyles visualStyle = VisualStyles.Default;
		private Border3DStyle borderStyle3D = Border3DStyle.Flat;

		public SplitterEx()
		{
			// ResizeRedraw repaints on every resize, so the grip stays centred; double buffering
			// avoids flicker while dragging.
			SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
		}

		public VisualStyles VisualStyle
		{
			get { return visualStyle; }
			set { visualStyle = value; Invalidate(); }
		}

		public Border3DStyle BorderStyle3D
		{
			get { return borderStyle3D; }
			set { borderStyle3D = value; Invalidate(); }
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Rectangle rect = ClientRectangle;
			// Docked top or bottom, the edges go on the top and bottom sides; any other dock,
			// including none, gets left and right edges.
			ControlPaint.DrawBorder3D(e.Graphics, rect, borderStyle3D,
				Dock == DockStyle.Top || Dock == DockStyle.Bottom ? Border3DSide.Top | Border3DSide.Bottom : Border3DSide.Left | Border3DSide.Right);
			if (visualStyle != VisualStyles.XP)
				return;
			// Dots run along the longer side. Example: a 200×4 client area is horizontal with
			// centre (100,2), so dots sit at x 84 through 116 in steps of 4, at y 1. Each dot is a
			// dark 2×2 square over a light one offset by one pixel.
			bool horizontal = rect.Width >= rect.Height;
			Point center = new Point(rect.Width / 2, rect.Height / 2);
			for (int i = -4; i <= 4; i++)
			{
				int x = horizontal ? center.X + i * 4 : center.X - 1;
				int y = horizontal ? center.Y - 1 : center.Y + i * 4;
				e.Graphics.FillRectangle(SystemBrushes.ControlLightLight, x + 1, y + 1, 2, 2);
				e.Graphics.FillRectangle(SystemBrushes.ControlDark, x, y, 2, 2);
			}
		}
	}
}
