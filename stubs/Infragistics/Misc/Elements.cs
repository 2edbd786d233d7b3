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

	/// <summary>The header strip: a near expansion indicator, the header image, the text; the indicator goes at the right end unless Near.</summary>
	public class GroupBoxHeaderUIElement : UIElement
	{
		public GroupBoxHeaderUIElement(UIElement parent) : base(parent) { }
		protected override void PositionChildElements()
		{
			UltraGroupBox group = (UltraGroupBox)Control;
			UltraExpandableGroupBox box = Control as UltraExpandableGroupBox;
			int textX = Rect.X + 4;
			if (box != null && box.ExpansionIndicator != GroupBoxExpansionIndicator.None)
			{
				int size = Rect.Height - 4;
				int x = box.ExpansionIndicator == GroupBoxExpansionIndicator.Near ? Rect.X + 2 : Rect.Right - size - 2;
				ChildElements.Add(new GroupBoxExpansionIndicatorUIElement(this) { Rect = new Rectangle(x, Rect.Y + 2, size, size) });
				if (x < textX) textX = x + size + 4;
			}
			Image image = group.HeaderAppearance.Image as Image;
			if (image != null)
			{
				ChildElements.Add(new ImageUIElement(this, image) { Rect = new Rectangle(textX, Rect.Y + (Rect.Height - image.Height) / 2, image.Width, image.Height) });
				textX += image.Width + 4;
			}
			if (group.Text.Length > 0)
				ChildElements.Add(new TextUIElement(this, group.Text) { Rect = new Rectangle(System.Math.Max(textX, Rect.X + 10), Rect.Y - 2, TextRenderer.MeasureText(group.Text, group.Font).Width + 7, group.Font.Height + 4) });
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
