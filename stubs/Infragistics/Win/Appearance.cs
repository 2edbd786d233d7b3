// Stand-in for the Infragistics library (Infragistics.Win appearances and shared enums), written from the callers.
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win
{
	public enum DefaultableBoolean { Default, True, False }
	public enum Alpha { Default, Opaque, Transparent, UseAlphaLevel }
	public enum HAlign { Default, Left, Center, Right }
	public enum VAlign { Default, Top, Middle, Bottom }
	public enum GradientStyle { Default, None, Vertical, Horizontal, BackwardDiagonal }
	public enum GradientAlignment { Default, Element, Container }
	public enum TextTrimming { Default, Word, EllipsisCharacter, EllipsisWord }
	public enum UIElementBorderStyle { Default, None, Solid, Dotted, Etched, RaisedSoft }
	public enum UIElementButtonStyle { Default, Button, Borderless, FlatBorderless, HotTrackAppearance3DEdge, Office2003, Office2003ToolbarButton, Office2003White, OfficeXP2003Toolbar, Applications2003Button, WindowsVistaToolbarButton, WindowsXPCommandButton }
	public enum UIElementButtonType { Default }
	public enum ToolTipImage { Default, None, Info, Warning, Error, Custom }
	public enum ToolTipDisplayStyle { Default, Standard, BalloonTip }
	public enum DropDownStyle { Default, DropDown, DropDownList }
	public enum HeaderStyle { Default, WindowsXPCommand }
	public enum EditCheckStyle { Default, Button }
	public enum ButtonDisplayStyle { Always, OnMouseEnter }
	public enum ImageBackgroundStyle { Default, Tiled }
	public enum ImageBackgroundOrigin { Default, Container }
	public enum ScaleImage { Default, Always }

	[Flags]
	public enum AppearancePropFlags : long
	{
		/// <summary>
		/// Only these twelve flags exist here; the library's enum also has flags for other
		/// appearance properties, such as Image, BorderColor and the text alignments.
		/// </summary>
		BackColor = 1, BackColor2 = 2, ForeColor = 4, Cursor = 8, FontData = 16, FontStyle = 32, FontSizeDelta = 64, FontOrientationAngle = 128, FontStyleBoldAllowed = 256, FontStyleItalicAllowed = 512, FontStyleUnderlineAllowed = 1024, FontStyleStrikeoutAllowed = 2048,
	}

	/// <summary>Font settings of an appearance; Default leaves the base font's value.</summary>
	public class FontData
	{
		public DefaultableBoolean Bold { get; set; }
		public DefaultableBoolean Italic { get; set; }
		public DefaultableBoolean Underline { get; set; }
		public DefaultableBoolean Strikeout { get; set; }
		public string Name { get; set; }
		public float SizeInPoints { get; set; }
		public string BoldAsString { get { return Bold.ToString(); } set { Bold = Parse(value); } }
		public string UnderlineAsString { get { return Underline.ToString(); } set { Underline = Parse(value); } }
		static DefaultableBoolean Parse(string s) { return (DefaultableBoolean)Enum.Parse(typeof(DefaultableBoolean), s, true); }

		public Font CreateFont(Font baseFont)
		{
			if (baseFont == null) baseFont = Control.DefaultFont;
			FontStyle st = baseFont.Style;
			st = Apply(st, FontStyle.Bold, Bold); st = Apply(st, FontStyle.Italic, Italic);
			st = Apply(st, FontStyle.Underline, Underline); st = Apply(st, FontStyle.Strikeout, Strikeout);
			return new Font(string.IsNullOrEmpty(Name) ? baseFont.FontFamily.Name : Name, SizeInPoints > 0 ? SizeInPoints : baseFont.SizeInPoints, st);
		}
		static FontStyle Apply(FontStyle st, FontStyle f, DefaultableBoolean b)
		{
			return b == DefaultableBoolean.True ? st | f : b == DefaultableBoolean.False ? st & ~f : st;
		}
	}

	/// <summary>Resolved appearance values.</summary>
	public struct AppearanceData
	{
		public Color BackColor, BackColor2, ForeColor, BorderColor;
		public Cursor Cursor;
		public object Image;
		public HAlign TextHAlign;
		public VAlign TextVAlign;
		FontData fontData;
		public FontData FontData { get { return fontData ?? (fontData = new FontData()); } set { fontData = value; } }
		public Font CreateFont(Font baseFont) { return FontData.CreateFont(baseFont); }
	}

	public abstract class AppearanceBase : Infragistics.Shared.KeyedSubObjectBase
	{
		Color backColor = Color.Empty, backColor2 = Color.Empty;
		FontData fontData;
		public virtual Color BackColor { get { return backColor; } set { backColor = value; } }
		public virtual Color BackColor2 { get { return backColor2; } set { backColor2 = value; } }
		public void ResetBackColor() { BackColor = Color.Empty; }
		public void ResetBackColor2() { BackColor2 = Color.Empty; }
		public void ResetForeColor() { ForeColor = Color.Empty; }
		public void ResetAlphaLevel() { AlphaLevel = 0; }
		public void ResetBackGradientStyle() { BackGradientStyle = GradientStyle.Default; }
		public Color ForeColor { get; set; }
		public Color BorderColor { get; set; }
		public Color BorderColor3DBase { get; set; }
		public Color ForeColorDisabled { get; set; }
		public Color BackColorDisabled { get; set; }
		public Color BackColorDisabled2 { get; set; }
		public object Image { get; set; }
		public Image ImageBackground { get; set; }
		public ImageBackgroundStyle ImageBackgroundStyle { get; set; }
		public ImageBackgroundOrigin ImageBackgroundOrigin { get; set; }
		public Cursor Cursor { get; set; }
		public FontData FontData { get { return fontData ?? (fontData = new FontData()); } }
		public GradientStyle BackGradientStyle { get; set; }
		public GradientAlignment BackGradientAlignment { get; set; }
		public HAlign TextHAlign { get; set; }
		public VAlign TextVAlign { get; set; }
		public HAlign ImageHAlign { get; set; }
		public VAlign ImageVAlign { get; set; }
		public string TextHAlignAsString { get { return TextHAlign.ToString(); } set { TextHAlign = (HAlign)Enum.Parse(typeof(HAlign), value, true); } }
		public string TextVAlignAsString { get { return TextVAlign.ToString(); } set { TextVAlign = (VAlign)Enum.Parse(typeof(VAlign), value, true); } }
		public TextTrimming TextTrimming { get; set; }
		public Alpha BorderAlpha { get; set; }
		public Alpha BackColorAlpha { get; set; }
		public Alpha ImageAlpha { get; set; }
		public Alpha ImageBackgroundAlpha { get; set; }
		public Alpha ThemedElementAlpha { get; set; }
		public Alpha ForegroundAlpha { get; set; }
		public short AlphaLevel { get; set; }

		/// <summary>The values set on this appearance.</summary>
		public AppearanceData Data
		{
			get
			{
				return new AppearanceData { BackColor = BackColor, BackColor2 = BackColor2, ForeColor = ForeColor, BorderColor = BorderColor,
					Cursor = Cursor, Image = Image, TextHAlign = TextHAlign, TextVAlign = TextVAlign, FontData = FontData };
			}
		}

		/// <summary>Fills the values target leaves unset from this appearance.</summary>
		internal void MergeInto(AppearanceBase target)
		{
			if (target.BackColor.IsEmpty) target.BackColor = BackColor;
			if (target.ForeColor.IsEmpty) target.ForeColor = ForeColor;
			if (target.BorderColor.IsEmpty) target.BorderColor = BorderColor;
			if (target.Image == null) target.Image = Image;
			if (target.ForegroundAlpha == Alpha.Default) target.ForegroundAlpha = ForegroundAlpha;
			if (target.BorderAlpha == Alpha.Default) target.BorderAlpha = BorderAlpha;
			if (target.Cursor == null) target.Cursor = Cursor;
			if (target.TextHAlign == HAlign.Default) target.TextHAlign = TextHAlign;
			if (target.TextVAlign == VAlign.Default) target.TextVAlign = TextVAlign;
			if (fontData != null)
			{
				FontData f = target.FontData;
				if (f.Bold == DefaultableBoolean.Default) f.Bold = fontData.Bold;
				if (f.Italic == DefaultableBoolean.Default) f.Italic = fontData.Italic;
				if (f.Underline == DefaultableBoolean.Default) f.Underline = fontData.Underline;
				if (f.Strikeout == DefaultableBoolean.Default) f.Strikeout = fontData.Strikeout;
				if (f.SizeInPoints == 0) f.SizeInPoints = fontData.SizeInPoints;
				if (string.IsNullOrEmpty(f.Name)) f.Name = fontData.Name;
			}
		}

		/// <summary>Copies into data the requested values this appearance sets, clearing their flags.</summary>
		public void MergeData(ref AppearanceData data, ref AppearancePropFlags flags)
		{
			// Only the BackColor, BackColor2, ForeColor, Cursor and FontData flags are served
			// here. Any other requested flag stays set, and its value in data is left as it was.
			// The library's MergeData fills every appearance property it is asked for.
			if ((flags & AppearancePropFlags.BackColor) != 0 && !BackColor.IsEmpty) { data.BackColor = BackColor; flags &= ~AppearancePropFlags.BackColor; }
			if ((flags & AppearancePropFlags.BackColor2) != 0 && !BackColor2.IsEmpty) { data.BackColor2 = BackColor2; flags &= ~AppearancePropFlags.BackColor2; }
			if ((flags & AppearancePropFlags.ForeColor) != 0 && !ForeColor.IsEmpty) { data.ForeColor = ForeColor; flags &= ~AppearancePropFlags.ForeColor; }
			if ((flags & AppearancePropFlags.Cursor) != 0 && Cursor != null) { data.Cursor = Cursor; flags &= ~AppearancePropFlags.Cursor; }
			if ((flags & AppearancePropFlags.FontData) != 0 && fontData != null) { data.FontData = fontData; flags &= ~AppearancePropFlags.FontData; }
		}
	}

	public class Appearance : AppearanceBase
	{
		public Appearance() { }
		public Appearance(string key) { Key = key; }
	}

	/// <summary>Named appearances.</summary>
	public class AppearancesCollection : IEnumerable
	{
		readonly ArrayList list = new ArrayList();
		public AppearancesCollection() { }
		public AppearancesCollection(object owner) { }
		public int Count { get { return list.Count; } }
		public Appearance this[int index] { get { return (Appearance)list[index]; } }
		public Appearance this[string key] { get { foreach (Appearance a in list) if (string.Equals(a.Key, key, StringComparison.OrdinalIgnoreCase)) return a; throw new ArgumentException("No appearance " + key); } }
		public Appearance Add(string key) { var a = new Appearance(key); list.Add(a); return a; }
		public int Add(Appearance a) { return list.Add(a); }
		public bool Exists(string key) { foreach (Appearance a in list) if (string.Equals(a.Key, key, StringComparison.OrdinalIgnoreCase)) return true; return false; }
		public void Clear() { list.Clear(); }
		public IEnumerator GetEnumerator() { return list.GetEnumerator(); }
	}

	public class Office2003ColorTable
	{
		public static readonly Office2003ColorTable Colors = new Office2003ColorTable();
		public Color MainMenuBarGradientLight { get { return Color.FromArgb(222, 234, 251); } }
		public Color OutlookNavPaneSelectedGroupHeaderGradientLight { get { return Color.FromArgb(255, 213, 140); } }
		public Color OutlookNavPaneSelectedGroupHeaderGradientDark { get { return Color.FromArgb(255, 173, 85); } }
	}

	public interface IImageListProvider
	{
		ImageList ImageList { get; }
	}
}
