// Stand-in for the Infragistics library (UltraWinGrid UI elements), written from the callers.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinGrid
{
	/// <summary>The grid's root element: column headers, then one row element per shown row.</summary>
	public class UltraGridUIElement : ControlUIElementBase
	{
		internal UltraGridUIElement(UltraGrid grid) : base(grid, grid) { }
		UltraGrid Grid { get { return (UltraGrid)Control; } }
		public override AppearanceBase ElementAppearance { get { return Grid.DisplayLayout.Find("Appearance"); } }
		/// <summary>
		/// This stub adds the group-by box, the column headers and the row elements directly under
		/// the root element, whereas in Infragistics they sit under a data-area element and a
		/// scroll-region intersection element. Walking up the parents of a RowUIElement here
		/// therefore reaches this element in one step.
		/// </summary>
		protected override void PositionChildElements()
		{
			UltraGrid g = Grid;
			int y = Rect.Top + g.GroupByBoxHeight;
			if (y > Rect.Top) ChildElements.Add(new GroupByBoxUIElement(this) { Rect = new Rectangle(Rect.Left, Rect.Top, Rect.Width, y - Rect.Top) });
			if (g.Rows == null) return;
			UltraGridBand band = g.Rows.Band;
			if (band.ColHeadersVisible)
			{
				foreach (var col in band.OrderedColumns())
				{
					Rectangle r = g.ColumnRect(col, y, g.HeaderHeight);
					ChildElements.Add(new HeaderUIElement(this, col.Header) { Rect = r });
				}
				y += g.HeaderHeight;
			}
			List<UltraGridRow> rows = g.DisplayRows();
			// Every shown row gets a RowUIElement here, and GroupByRowUIElement is never created,
			// unlike Infragistics, which draws group-by rows with GroupByRowUIElement.
			for (int i = g.FirstDisplayIndex; i < rows.Count && y < Rect.Bottom; i++, y += g.RowHeight)
				ChildElements.Add(new RowUIElement(this, rows[i]) { Rect = new Rectangle(Rect.Left, y, Rect.Width, g.RowHeight) });
		}
	}

	public class RowUIElement : UIElement
	{
		internal RowUIElement(UIElement parent, UltraGridRow row) : base(parent) { context = row; }
		public UltraGridRow Row { get { return (UltraGridRow)context; } }
		protected override void PositionChildElements()
		{
			UltraGrid g = (UltraGrid)Control;
			int x = Rect.Left + g.Indent(Row);
			if (Row.Band.Resolve(o => o.RowSelectors) != DefaultableBoolean.False)
			{
				ChildElements.Add(new RowSelectorUIElement(this) { Rect = new Rectangle(x, Rect.Top, UltraGrid.SelectorWidth, Rect.Height) });
			}
			ChildElements.Add(new RowCellAreaUIElement(this, Row) { Rect = new Rectangle(x, Rect.Top, Rect.Right - x, Rect.Height) });
		}
	}

	public class RowSelectorUIElement : UIElement
	{
		internal RowSelectorUIElement(UIElement parent) : base(parent) { }
		public override AppearanceBase ElementAppearance { get { return ((RowUIElement)Parent).Row.Band.ResolveAppearance("RowSelectorAppearance") ?? Grey; } }
		static readonly Appearance Grey = new Appearance { BackColor = SystemColors.Control };
	}

	public class RowCellAreaUIElement : UIElement
	{
		internal RowCellAreaUIElement(UIElement parent, UltraGridRow row) : base(parent) { context = row; }
		public UltraGridRow Row { get { return (UltraGridRow)context; } }
		public override AppearanceBase ElementAppearance { get { return ((UltraGrid)Control).RowAppearance(Row); } }
		protected override void PositionChildElements()
		{
			UltraGrid g = (UltraGrid)Control;
			foreach (var col in Row.Band.OrderedColumns())
			{
				Rectangle r = g.ColumnRect(col, Rect.Top, Rect.Height, g.Indent(Row));
				if (Row.Cells[col].Hidden) continue;
				ChildElements.Add(new CellUIElement(this, Row.Cells[col]) { Rect = r, BorderStyle = Row.Band.Resolve(o => o.BorderStyleCell) });
			}
		}
	}

	public class CellUIElement : UIElement
	{
		internal CellUIElement(UIElement parent, UltraGridCell cell) : base(parent) { context = cell; }
		public UltraGridCell Cell { get { return (UltraGridCell)context; } }
		public UltraGridRow Row { get { return Cell.Row; } }
		public UltraGridColumn Column { get { return Cell.Column; } }
		public override AppearanceBase ElementAppearance { get { return ((UltraGrid)Control).CellAppearance(Cell); } }
		protected override void PositionChildElements()
		{
			Rectangle r = RectInsideBorders;
			var app = (Appearance)ElementAppearance;
			var img = app.Image as Image;
			if (Cell.StyleResolved == ColumnStyle.Button || Cell.StyleResolved == ColumnStyle.EditButton)
			{
				ChildElements.Add(new CellButtonUIElement(this) { Rect = r });
				return;
			}
			if (Cell.StyleResolved == ColumnStyle.CheckBox)
			{
				object v = Cell.Value;
				ChildElements.Add(new CheckIndicatorUIElement(this) { Rect = new Rectangle(r.X + (r.Width - 13) / 2, r.Y + (r.Height - 13) / 2, 13, 13), CheckState = v is bool && (bool)v ? CheckState.Checked : CheckState.Unchecked });
				return;
			}
			if (img != null)
			{
				ChildElements.Add(new ImageUIElement(this, img) { Rect = new Rectangle(r.X, r.Y + (r.Height - img.Height) / 2, img.Width, img.Height) });
				r.X += img.Width + 2; r.Width -= img.Width + 2;
			}
			ChildElements.Add(new EditorWithTextDisplayTextUIElement(this) { Rect = r, Text = Cell.Text });
		}
		protected override void DrawForeground(ref UIElementDrawParams p)
		{
			// With no cell borders only the row's lines above and below are drawn, none between the columns.
			using (var pen = new Pen(SystemColors.ControlLight))
				if (BorderStyle != UIElementBorderStyle.None) p.Graphics.DrawRectangle(pen, Rect.X, Rect.Y, Rect.Width - 1, Rect.Height - 1);
				else { p.Graphics.DrawLine(pen, Rect.Left, Rect.Top, Rect.Right - 1, Rect.Top); p.Graphics.DrawLine(pen, Rect.Left, Rect.Bottom - 1, Rect.Right - 1, Rect.Bottom - 1); }
		}
	}

	public class CellButtonUIElement : UIElement
	{
		internal CellButtonUIElement(UIElement parent) : base(parent) { }
		UltraGridCell Cell { get { return ((CellUIElement)Parent).Cell; } }
		public override AppearanceBase ElementAppearance
		{
			get { var a = new Appearance(); if (Cell.ButtonAppearanceIfSet != null) Cell.ButtonAppearanceIfSet.MergeInto(a); Cell.Column.CellButtonAppearance.MergeInto(a); if (a.BackColor.IsEmpty) a.BackColor = SystemColors.Control; return a; }
		}
		protected override void DrawImage(Graphics g)
		{
			var img = ((Appearance)ElementAppearance).Image as Image;
			if (img != null) g.DrawImage(img, Rect.X + 2, Rect.Y + (Rect.Height - img.Height) / 2, img.Width, img.Height);
		}
		protected override void DrawForeground(ref UIElementDrawParams p)
		{
			if (((Appearance)ElementAppearance).BorderAlpha != Alpha.Transparent) ControlPaint.DrawBorder3D(p.Graphics, Rect, Border3DStyle.RaisedInner);
			string t = Cell.Text;
			if (t.Length > 0 && ((Appearance)ElementAppearance).ForegroundAlpha != Alpha.Transparent) p.DrawString(RectInsideBorders, t, false, false);
		}
	}

	public class HeaderUIElement : UIElement
	{
		internal HeaderUIElement(UIElement parent, HeaderBase header) : base(parent) { context = header; }
		public HeaderBase Header { get { return (HeaderBase)context; } }
		public override AppearanceBase ElementAppearance
		{
			get
			{
				var a = new Appearance();
				Header.Find("Appearance")?.MergeInto(a);
				var ch = Header as ColumnHeader;
				ch?.Band.ResolveAppearance("HeaderAppearance")?.MergeInto(a);
				if (a.BackColor.IsEmpty) a.BackColor = SystemColors.Control;
				return a;
			}
		}
		protected override void PositionChildElements()
		{
			var ch = Header as ColumnHeader;
			Rectangle r = Rect;
			string caption = Header.Caption ?? (ch == null ? "" : ch.Column.Key);
			if (ch != null)
			{
				if (ch.Column.SortIndicator == SortIndicator.Ascending) caption += " \u25B2";
				else if (ch.Column.SortIndicator == SortIndicator.Descending) caption += " \u25BC";
				if (ch.Band.Resolve(o => o.AllowRowFiltering) == DefaultableBoolean.True)
				{
					ChildElements.Add(new FilterDropDownButtonUIElement(this) { Rect = new Rectangle(r.Right - 14, r.Y + 2, 12, r.Height - 4) });
					r.Width -= 14;
				}
			}
			var img = ((Appearance)ElementAppearance).Image as Image;
			if (img != null) ChildElements.Add(new ImageUIElement(this, img) { Rect = new Rectangle(r.X + (r.Width - img.Width) / 2, r.Y + (r.Height - img.Height) / 2, img.Width, img.Height) });
			ChildElements.Add(new TextUIElement(this, caption) { Rect = Rectangle.Inflate(r, -2, 0) });
		}
		protected override void DrawForeground(ref UIElementDrawParams p) { ControlPaint.DrawBorder3D(p.Graphics, Rect, Border3DStyle.Etched); }
	}

	public class FilterDropDownButtonUIElement : UIElement
	{
		internal FilterDropDownButtonUIElement(UIElement parent) : base(parent) { }
		protected override void DrawForeground(ref UIElementDrawParams p) { p.DrawString(Rect, "\u25BE", false, false); }
	}

	/// <summary>The group-by box: a strip in the box's appearance (grouping by dragged headers is left out).</summary>
	public class GroupByBoxUIElement : UIElement
	{
		internal GroupByBoxUIElement(UIElement parent) : base(parent) { }
		public override AppearanceBase ElementAppearance { get { return ((UltraGrid)Control).DisplayLayout.GroupByBox.Find("Appearance"); } }
	}

	public class GroupByRowUIElement : UIElement
	{
		internal GroupByRowUIElement(UIElement parent, UltraGridGroupByRow row) : base(parent) { context = row; }
	}

	public class DataErrorIconUIElement : UIElement
	{
		internal DataErrorIconUIElement(UIElement parent) : base(parent) { }
	}
}
