// Stand-in for the Infragistics library (Infragistics.Win UI elements, creation and draw filters), written from the callers.
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win
{
	[Flags]
	public enum DrawPhase
	{
		None = 0, BeforeDrawElement = 1, BeforeDrawBackColor = 2, BeforeDrawTheme = 16, BeforeDrawImage = 32, BeforeDrawForeground = 64, BeforeDrawChildElements = 128, AfterDrawElement = 256,
	}

	public interface IUIElementCreationFilter
	{
		void AfterCreateChildElements(UIElement parent);
		bool BeforeCreateChildElements(UIElement parent);
	}

	public interface IUIElementDrawFilter
	{
		DrawPhase GetPhasesToFilter(ref UIElementDrawParams drawParams);
		bool DrawElement(DrawPhase drawPhase, ref UIElementDrawParams drawParams);
	}

	/// <summary>Marker for objects that accept drops.</summary>
	public interface IDropTarget { }

	public delegate void UIElementEventHandler(object sender, UIElementEventArgs e);

	public class UIElementEventArgs : EventArgs
	{
		public UIElementEventArgs(UIElement element) { Element = element; }
		public UIElement Element { get; private set; }
	}

	public struct UIElementDrawParams
	{
		public UIElementDrawParams(Graphics graphics, UIElement element, AppearanceData appearance)
		{
			Graphics = graphics; Element = element; AppearanceData = appearance;
		}
		public Graphics Graphics { get; private set; }
		public UIElement Element { get; private set; }
		public AppearanceData AppearanceData { get; set; }

		/// <summary>
		/// This stub ignores isVertical and the appearance's TextVAlign, always centring text
		/// vertically and treating a Default horizontal alignment as left; the Infragistics draw
		/// params honour vertical text and the vertical alignment.
		/// </summary>
		public void DrawString(Rectangle rect, string text, bool multiLine, bool isVertical)
		{
			var ad = AppearanceData;
			Color fore = ad.ForeColor.IsEmpty ? SystemColors.ControlText : ad.ForeColor;
			var flags = TextFormatFlags.VerticalCenter | TextFormatFlags.HorizontalCenter | (multiLine ? TextFormatFlags.WordBreak : TextFormatFlags.SingleLine);
			if (ad.TextHAlign == HAlign.Left || ad.TextHAlign == HAlign.Default) flags = flags & ~TextFormatFlags.HorizontalCenter | TextFormatFlags.Left;
			else if (ad.TextHAlign == HAlign.Right) flags = flags & ~TextFormatFlags.HorizontalCenter | TextFormatFlags.Right;
			flags |= TextFormatFlags.EndEllipsis;
			Font baseFont = Element?.Control?.Font ?? Control.DefaultFont;
			using (Font f = ad.CreateFont(baseFont)) TextRenderer.DrawText(Graphics, text, f, rect, fore, flags);
		}
	}

	public class UIElementsCollection : IEnumerable
	{
		readonly ArrayList list = new ArrayList();
		readonly UIElement owner;
		internal UIElementsCollection(UIElement owner) { this.owner = owner; }
		public int Count { get { return list.Count; } }
		public UIElement this[int index] { get { return (UIElement)list[index]; } }
		public void Add(UIElement element) { element.parent = owner; list.Add(element); }
		public void Remove(UIElement element) { list.Remove(element); }
		public bool Contains(UIElement element) { return list.Contains(element); }
		public void Clear() { list.Clear(); }
		public IEnumerator GetEnumerator() { return ((ArrayList)list.Clone()).GetEnumerator(); }
	}

	/// <summary>A rectangle of a control's surface, with child elements; contexts tie it to the object it shows.</summary>
	public abstract class UIElement
	{
		internal UIElement parent;
		UIElementsCollection children;
		protected object context;

		protected UIElement(UIElement parent) { this.parent = parent; Enabled = true; }

		public UIElement Parent { get { return parent; } }
		public UIElementsCollection ChildElements { get { return children ?? (children = new UIElementsCollection(this)); } }
		public virtual Rectangle Rect { get; set; }
		public virtual Rectangle RectInsideBorders { get { return BorderStyle == UIElementBorderStyle.None ? Rect : Rectangle.Inflate(Rect, -1, -1); } }
		public virtual UIElementBorderStyle BorderStyle { get; set; }
		public virtual bool Enabled { get; set; }
		public virtual Control Control { get { return parent == null ? null : parent.Control; } }
		public virtual AppearanceBase ElementAppearance { get { return null; } }

		/// <summary>The nearest object of the given type shown by this element or its ancestors.</summary>
		public object GetContext(Type type) { return GetContext(type, true); }

		public object GetContext(Type type, bool resolveAncestors)
		{
			if (!resolveAncestors) return context != null && (type == null || type.IsInstanceOfType(context)) ? context : null;
			for (UIElement e = this; e != null; e = e.parent)
				if (e.context != null && (type == null || type.IsInstanceOfType(e.context))) return e.context;
			return null;
		}

		public UIElement GetAncestor(Type type)
		{
			for (UIElement e = parent; e != null; e = e.parent)
				if (type.IsInstanceOfType(e)) return e;
			return null;
		}

		public UIElement GetDescendant(Type type)
		{
			if (children == null) return null;
			foreach (UIElement c in children)
			{
				if (type.IsInstanceOfType(c)) return c;
				UIElement d = c.GetDescendant(type);
				if (d != null) return d;
			}
			return null;
		}

		/// <summary>The deepest element at the point, or null when the point is outside.</summary>
		public UIElement ElementFromPoint(Point point)
		{
			if (!Rect.Contains(point)) return null;
			if (children != null)
				for (int i = children.Count - 1; i >= 0; i--)
				{
					UIElement hit = children[i].ElementFromPoint(point);
					if (hit != null) return hit;
				}
			return this;
		}

		/// <summary>Creates the default children; run by the owning control before and after the creation filter.</summary>
		protected virtual void PositionChildElements() { }

		internal void CreateChildElements(IUIElementCreationFilter filter)
		{
			if (filter == null || !filter.BeforeCreateChildElements(this))
			{
				ChildElements.Clear();
				PositionChildElements();
			}
			foreach (UIElement c in ChildElements) c.CreateChildElements(filter);
			if (filter != null) filter.AfterCreateChildElements(this);
		}

		internal void Draw(Graphics g, IUIElementDrawFilter filter)
		{
			AppearanceBase own = ElementAppearance, app = own;
			for (UIElement e = parent; app == null && e != null; e = e.parent) app = e.ElementAppearance;
			AppearanceData ad = app != null ? app.Data : new AppearanceData();
			if (own == null) ad.BackColor = Color.Empty;
			var p = new UIElementDrawParams(g, this, ad);
			DrawPhase phases = filter == null ? DrawPhase.None : filter.GetPhasesToFilter(ref p);
			Func<DrawPhase, bool> skip = ph => (phases & ph) != 0 && filter.DrawElement(ph, ref p);
			if (skip(DrawPhase.BeforeDrawElement)) return;
			if (!skip(DrawPhase.BeforeDrawBackColor) && !ad.BackColor.IsEmpty)
				using (var b = new SolidBrush(ad.BackColor)) g.FillRectangle(b, Rect);
			skip(DrawPhase.BeforeDrawTheme);
			if (!skip(DrawPhase.BeforeDrawImage)) DrawImage(g);
			if (!skip(DrawPhase.BeforeDrawForeground)) DrawForeground(ref p);
			if (!skip(DrawPhase.BeforeDrawChildElements) && children != null)
				foreach (UIElement c in children) c.Draw(g, filter);
			skip(DrawPhase.AfterDrawElement);
		}

		protected virtual void DrawImage(Graphics g) { }
		protected virtual void DrawForeground(ref UIElementDrawParams p) { }

		/// <summary>Clicks this element; buttons raise ElementClick.</summary>
		protected internal virtual void OnClick() { }
	}

	/// <summary>The root element of a control.</summary>
	public class ControlUIElementBase : UIElement
	{
		readonly Control control;
		public ControlUIElementBase(Control control, object context) : base(null) { this.control = control; this.context = context; }
		public override Control Control { get { return control; } }
		/// <summary>The element the mouse last entered.</summary>
		public UIElement LastElementEntered { get; internal set; }
	}

	public class TextUIElement : UIElement
	{
		public TextUIElement(UIElement parent, string text) : base(parent) { Text = text; }
		public virtual string Text { get; set; }
		protected override void DrawForeground(ref UIElementDrawParams p) { if (!string.IsNullOrEmpty(Text)) p.DrawString(RectInsideBorders, Text, false, false); }
	}

	public class ImageUIElement : UIElement
	{
		public ImageUIElement(UIElement parent, Image image) : base(parent) { Image = image; }
		public Image Image { get; set; }
		protected override void DrawImage(Graphics g) { if (Image != null) g.DrawImage(Image, Rect.Location); }
	}

	public class ImageAndTextUIElement : UIElement
	{
		public ImageAndTextUIElement(UIElement parent) : base(parent) { }
		/// <summary>The size of an Image or Icon as shown within maxSize.</summary>
		public static Size CalculateImageSize(object image, ScaleImage scaleImage, Size maxSize, bool scaleProportional)
		{
			Size s = image is Icon ? ((Icon)image).Size : image is Image ? ((Image)image).Size : Size.Empty;
			if (s.IsEmpty) return s;
			if (scaleImage == ScaleImage.Always && !maxSize.IsEmpty) return maxSize;
			if (!maxSize.IsEmpty && (s.Width > maxSize.Width || s.Height > maxSize.Height)) s = maxSize;
			return s;
		}
	}

	public class CheckIndicatorUIElement : UIElement
	{
		public CheckIndicatorUIElement(UIElement parent) : base(parent) { }
		public CheckState CheckState { get; set; }
		/// <summary>
		/// An Indeterminate state is drawn as an empty box in this stub, whereas the Infragistics
		/// check indicator draws a distinct indeterminate mark.
		/// </summary>
		protected override void DrawForeground(ref UIElementDrawParams p)
		{
			ControlPaint.DrawCheckBox(p.Graphics, Rect, CheckState == CheckState.Checked ? ButtonState.Checked | ButtonState.Flat : ButtonState.Flat);
		}
	}

	public class EditorWithTextDisplayTextUIElement : TextUIElement
	{
		public EditorWithTextDisplayTextUIElement(UIElement parent) : base(parent, "") { }
	}

	public abstract class ButtonUIElementBase : UIElement
	{
		protected ButtonUIElementBase(UIElement parent) : base(parent) { }
		public event UIElementEventHandler ElementClick;
		protected internal override void OnClick() { if (Enabled && ElementClick != null) ElementClick(this, new UIElementEventArgs(this)); }
	}

	public class ButtonUIElement : ButtonUIElementBase
	{
		public ButtonUIElement(UIElement parent) : base(parent) { }
	}

	public class ImageAndTextButtonUIElement : ButtonUIElementBase
	{
		public ImageAndTextButtonUIElement(UIElement parent) : base(parent) { }
		public ImageAndTextButtonUIElement(UIElement parent, UIElementButtonType buttonType) : base(parent) { ButtonType = buttonType; }
		public UIElementButtonType ButtonType { get; private set; }
		public object Image { get; set; }
		public string Text { get; set; }
		public Appearance Appearance { get; set; } = new Appearance();
		public bool UseTextPlacement { get; set; }
		public override AppearanceBase ElementAppearance { get { return Appearance; } }
		protected override void DrawImage(Graphics g)
		{
			Image img = (Image as Image) ?? (Appearance == null ? null : Appearance.Image as Image);
			if (img != null) g.DrawImage(img, Rect.X + (Rect.Width - img.Width) / 2, Rect.Y + (Rect.Height - img.Height) / 2, img.Width, img.Height);
		}
		protected override void DrawForeground(ref UIElementDrawParams p) { if (!string.IsNullOrEmpty(Text)) p.DrawString(RectInsideBorders, Text, false, false); }
	}

	/// <summary>
	/// Keeps the element tree of a control: builds it through the creation filter, paints it through the draw
	/// filter, and turns mouse moves and clicks into element enter/leave and ElementClick.
	/// </summary>
	internal class UIElementHost
	{
		readonly Control control;
		UIElement hot;
		public UIElementHost(Control control) { this.control = control; }
		public UIElement Root { get; set; }
		public IUIElementCreationFilter CreationFilter { get; set; }
		public IUIElementDrawFilter DrawFilter { get; set; }
		public event UIElementEventHandler MouseEnterElement, MouseLeaveElement;

		public void Build() { if (Root != null) { Root.Rect = control.ClientRectangle; Root.CreateChildElements(CreationFilter); } }
		public void Paint(Graphics g) { if (Root != null) Root.Draw(g, DrawFilter); }

		public void MouseMove(Point p)
		{
			UIElement e = Root == null ? null : Root.ElementFromPoint(p);
			// Elements are made again at each layout; the same place showing the same object is no move.
			if (e == hot || (e != null && hot != null && e.GetType() == hot.GetType() && e.Rect == hot.Rect && e.GetContext(null) == hot.GetContext(null))) { hot = e; return; }
			if (hot != null && MouseLeaveElement != null) MouseLeaveElement(control, new UIElementEventArgs(hot));
			hot = e;
			var root = Root as ControlUIElementBase;
			if (root != null && hot != null) root.LastElementEntered = hot;
			if (hot != null && MouseEnterElement != null) MouseEnterElement(control, new UIElementEventArgs(hot));
		}

		public void MouseLeave() { MouseMove(new Point(-100000, -100000)); }

		/// <summary>Clicks the button under the point; true when one took the click.</summary>
		public bool Click(Point p)
		{
			for (UIElement e = Root == null ? null : Root.ElementFromPoint(p); e != null; e = e.Parent)
				if (e is ButtonUIElementBase) { e.OnClick(); control.Invalidate(); return true; }
			return false;
		}
	}
}
