// Stand-in for the Infragistics library (Infragistics.Win.UltraWinEditors): text, check, numeric and picture editors.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinEditors
{
	/// <summary>A text box whose Value is its text; ValueChanged follows every change.</summary>
	public class UltraTextEditor : TextBox, System.ComponentModel.ISupportInitialize
	{
		void System.ComponentModel.ISupportInitialize.BeginInit() { }
		void System.ComponentModel.ISupportInitialize.EndInit() { }
		public event EventHandler ValueChanged;
		/// <summary>Raised when the editor takes and loses the focus (its edit mode).</summary>
		public event EventHandler AfterEnterEditMode;
		public event EventHandler AfterExitEditMode;
		public EmbeddableEditorBase Editor { get; } = new EditorWithText();
		public bool IsInEditMode => Focused;
		public ScrollBars Scrollbars { get { return ScrollBars; } set { ScrollBars = value; } }
		public bool ShowOverflowIndicator { get; set; }
		protected override void OnEnter(EventArgs e) { base.OnEnter(e); AfterEnterEditMode?.Invoke(this, EventArgs.Empty); }
		protected override void OnLeave(EventArgs e) { base.OnLeave(e); AfterExitEditMode?.Invoke(this, EventArgs.Empty); }
		public Appearance Appearance { get; set; } = new Appearance();
		public object Value { get { return Text; } set { Text = value == null || value is DBNull ? "" : value.ToString(); } }
		/// <summary>
		/// AlwaysInEditMode is only stored here. IsInEditMode still follows the focus, and the
		/// edit-mode events still come from Enter and Leave. In Infragistics this setting keeps the
		/// editor in edit mode all the time.
		/// </summary>
		public bool AlwaysInEditMode { get; set; }
		protected override void OnTextChanged(EventArgs e) { base.OnTextChanged(e); ValueChanged?.Invoke(this, EventArgs.Empty); }
	}

	public class UltraCheckEditor : CheckBox
	{
		public Appearance Appearance { get; set; } = new Appearance();
		public EditCheckStyle Style { get; set; }
		public UIElementButtonStyle ButtonStyle { get; set; }
		public Appearance CheckedAppearance { get; set; } = new Appearance();
		public Color ImageTransparentColor { get; set; }
		public bool UseMnemonics { get { return UseMnemonic; } set { UseMnemonic = value; } }
		public DefaultableBoolean UseOsThemes { get; set; }
		public bool Value { get { return Checked; } set { Checked = value; } }
	}

	/// <summary>A numeric up-down whose Value is an object (an int unless a decimal was set).</summary>
	public class UltraNumericEditor : NumericUpDown
	{
		public Appearance Appearance { get; set; } = new Appearance();
		/// <summary>
		/// The getter always casts to int, so a stored 2.7 reads back as 2. In Infragistics the
		/// type of Value follows the editor's NumericType setting, and a decimal or double keeps
		/// its fraction.
		/// </summary>
		public new object Value { get { return (int)base.Value; } set { base.Value = Math.Max(Minimum, Math.Min(Maximum, Convert.ToDecimal(value))); } }
		public object MinValue { get { return (int)Minimum; } set { Minimum = Convert.ToDecimal(value); } }
		public object MaxValue { get { return (int)Maximum; } set { Maximum = Convert.ToDecimal(value); } }
		public ButtonDisplayStyle SpinButtonDisplayStyle { get; set; }
		public Infragistics.Win.UltraWinMaskedEdit.MaskMode MaskDisplayMode { get; set; }
		public string MaskInput { get; set; }
		public char PromptChar { get; set; }
	}

	public class UltraPictureBox : PictureBox
	{
		public new object Image { get { return base.Image; } set { base.Image = value as Image; } }
		public Color BorderShadowColor { get; set; }
		public bool MaintainAspectRatio { get { return SizeMode == PictureBoxSizeMode.Zoom; } set { SizeMode = value ? PictureBoxSizeMode.Zoom : PictureBoxSizeMode.StretchImage; } }
	}
}
