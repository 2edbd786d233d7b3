// Stand-in for the Infragistics library (Infragistics.Win.Misc): the UI elements of group boxes, which creation filters change.
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.Misc
{
	/// <summary>The whole group box; its child is the header.</summary>
	public class GroupBoxUIElement : ControlUIElementBase
	{
		internal const int HeaderHeight = 20;
		public GroupBoxUIElement(UltraGroupBox groupBox) : base(groupBox, groupBox) { }
		protected override void PositionChildElements()
		{
			ChildElements.Add(new GroupBoxHeaderUIElement(this) { Rect = new Rectangle(Rect.X, Rect.Y, Rect.Width, HeaderHeight), BorderStyle = UIElementBorderStyle.None });
		}
	}

	/// <summary>The header strip; an expandable box puts its expansion indicator at the right end.</summary>
	public class GroupBoxHeaderUIElement : UIElement
	{
		public GroupBoxHeaderUIElement(UIElement parent) : base(parent) { }
		protected override void PositionChildElements()
		{
			UltraExpandableGroupBox box = Control as UltraExpandableGroupBox;
			if (box != null && box.ExpansionIndicator != GroupBoxExpansionIndicator.None)
			{
				int size = Rect.Height - 4;
				int x = box.ExpansionIndicator == GroupBoxExpansionIndicator.Near ? Rect.X + 2 : Rect.Right - size - 2;
				ChildElements.Add(new GroupBoxExpansionIndicatorUIElement(this) { Rect = new Rectangle(x, Rect.Y + 2, size, size) });
			}
		}
	}

	/// <summary>Draws a plus or minus box; a click toggles the group box.</summary>
	public class GroupBoxExpansionIndicatorUIElement : ButtonUIElementBase
	{
		public GroupBoxExpansionIndicatorUIElement(UIElement parent) : base(parent) { }

		protected override void DrawForeground(ref UIElementDrawParams p)
		{
			UltraExpandableGroupBox box = Control as UltraExpandableGroupBox;
			Rectangle r = Rect;
			p.Graphics.DrawRectangle(SystemPens.ControlDark, r.X, r.Y, r.Width - 1, r.Height - 1);
			int cy = r.Y + r.Height / 2, cx = r.X + r.Width / 2;
			p.Graphics.DrawLine(SystemPens.ControlText, r.X + 3, cy, r.Right - 4, cy);
			if (box != null && !box.Expanded) p.Graphics.DrawLine(SystemPens.ControlText, cx, r.Y + 3, cx, r.Bottom - 4);
		}

		protected internal override void OnClick()
		{
			base.OnClick();
			if (Control is UltraExpandableGroupBox box) box.Expanded = !box.Expanded;
		}
	}
}
