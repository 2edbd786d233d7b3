using System;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;

namespace Solnotec
{
	/// <summary>
	/// How an editing box may grow past its cell while the text overflows it, and the border it
	/// then draws.
	/// </summary>
	public class RichTextEditorOverflowParams
	{
		public RichTextEditorOverflowParams(int width, int value, int pointToCaretDifference, int borderExtent,
			int borderOffset, Color borderColor, bool stickyMode, bool windowsOwnsBackColor)
		{
			Width = width;
			Value = value;
			PointToCaretDifference = pointToCaretDifference;
			BorderExtent = borderExtent;
			BorderOffset = borderOffset;
			BorderColor = borderColor;
			StickyMode = stickyMode;
			WindowsOwnsBackColor = windowsOwnsBackColor;
		}

		public int Width { get; set; }
		public int Value { get; set; }
		public int PointToCaretDifference { get; set; }
		public int BorderExtent { get; set; }
		public int BorderOffset { get; set; }
		public Color BorderColor { get; set; }
		public bool StickyMode { get; set; }
		public bool WindowsOwnsBackColor { get; set; }
	}

	/// <summary>
	/// Edits a cell value in a rich text box (a plain one, a contacts box or a team box) laid
	/// over the cell; the box's key and text events come back through the InternalRaise methods.
	/// </summary>
	public class RichTextEditor : EmbeddableEditorBase
	{
		private RichTextEditorType type;
		private IEmbeddableRichTextBox editorBox;
		private EmbeddableRichTextBox rendererBox;
		private int maxLength;
		private object originalValue;

		public event KeyEventHandler KeyDown;
		public event KeyEventHandler KeyUp;
		public event KeyPressEventHandler KeyPress;

		/// <summary>allowOverflow lets the box grow past the cell; maxLength -1 for no limit.</summary>
		public RichTextEditor(RichTextEditorType type, bool allowOverflow, int maxLength)
		{
			this.type = type;
			this.maxLength = maxLength;
			AllowOverflow = allowOverflow;
			switch (type)
			{
				case RichTextEditorType.TeamEditBox: editorBox = new EmbeddableTeamEditBox(); break;
				case RichTextEditorType.ContactsEditBox: editorBox = new EmbeddableContactsEditBox(); break;
				default: editorBox = new EmbeddableRichTextBox(); break;
			}
			rendererBox = new EmbeddableRichTextBox();
			editorBox.Visible = false;
			((Control)editorBox).TextChanged += new EventHandler(editorBox_TextChanged);
			AfterEnterEditMode += new EventHandler(ShowEditorBox);
			AfterExitEditMode += new EventHandler(HideEditorBox);
		}

		public bool AllowOverflow { get; private set; }

		/// <summary>While the box edits, its RTF: formatting changes raise no TextChanged.</summary>
		public override object Value
		{
			get { return type == RichTextEditorType.RichTextBox && editorBox.IsInEditMode ? editorBox.Rtf : base.Value; }
			set { base.Value = value; }
		}

		public IEmbeddableRichTextBox RichTextBoxEditor
		{
			get { return editorBox; }
		}

		/// <summary>A box that is never shown, for turning values into text.</summary>
		public IEmbeddableRichTextBox RichTextBoxRenderer
		{
			get { return rendererBox; }
		}

		public RichTextEditorOverflowParams RichTextEditorOverflowParams
		{
			get { return editorBox.RichTextEditorOverflowParams; }
			set { editorBox.RichTextEditorOverflowParams = value; }
		}

		public bool EnterEditMode(RichTextEditorEmbeddableUIElement element)
		{
			return base.EnterEditMode(element);
		}

		/// <summary>The element showing the owner's value in a host element (the previous one when it fits).</summary>
		public EmbeddableUIElementBase GetEmbeddableElement(UIElement parent, EmbeddableEditorOwnerBase owner, object ownerContext, EmbeddableUIElementBase previousElement)
		{
			RichTextEditorEmbeddableUIElement element = previousElement as RichTextEditorEmbeddableUIElement;
			if (element == null || element.Parent != parent || element.Owner != owner || element.OwnerContext != ownerContext)
				element = new RichTextEditorEmbeddableUIElement(parent, owner, this, ownerContext);
			return element;
		}

		/// <summary>The text a value shows: the plain text of RTF, or the value as text.</summary>
		public string GetDisplayText(object value)
		{
			string text = value as string;
			if (text == null || !text.StartsWith(@"{\rtf"))
				return value == null || value is DBNull ? "" : value.ToString();
			return Util.RtfToText(text);
		}

		public void InternalRaiseValueChanged()
		{
			if (type == RichTextEditorType.RichTextBox)
				Value = editorBox.Rtf;
			else
				OnValueChanged();
		}

		public void InternalRaiseKeyDown(KeyEventArgs e)
		{
			if (KeyDown != null) KeyDown(this, e);
		}

		public void InternalRaiseKeyUp(KeyEventArgs e)
		{
			if (KeyUp != null) KeyUp(this, e);
		}

		public void InternalRaiseKeyPress(KeyPressEventArgs e)
		{
			if (KeyPress != null) KeyPress(this, e);
		}

		/// <summary>
		/// Escape leaves editing and drops the changes; Enter (in a one-line box) and Tab leave it
		/// keeping them. True when the key was used.
		/// </summary>
		public bool PerformKeyAction(Keys keyData)
		{
			if (!IsInEditMode) return false;
			Keys key = keyData & Keys.KeyCode;
			bool multiLine = ((TextBoxBase)editorBox).Multiline;
			if (key == Keys.Escape)
			{
				Value = originalValue;
				LeaveEditMode(false);
				return true;
			}
			if ((key == Keys.Enter && (!multiLine || (keyData & Keys.Control) != 0)) || key == Keys.Tab)
			{
				LeaveEditMode(true);
				return true;
			}
			return false;
		}

		public bool IsInputKey(Keys keyData)
		{
			Keys key = keyData & Keys.KeyCode;
			return key == Keys.Enter || key == Keys.Tab || key == Keys.Escape;
		}

		/// <summary>A grid host ends its own edit, so it knows the cell is no longer edited.</summary>
		private void LeaveEditMode(bool applyChanges)
		{
			UltraGrid grid = ElementBeingEdited == null || ElementBeingEdited.Owner == null ? null
				: ElementBeingEdited.Owner.GetControl(ElementBeingEdited.OwnerContext) as UltraGrid;
			if (grid != null)
				grid.PerformAction(applyChanges ? UltraGridAction.ExitEditMode : UltraGridAction.UndoCell);
			if (IsInEditMode)
				ExitEditMode(true, applyChanges);
		}

		private void ShowEditorBox(object sender, EventArgs e)
		{
			EmbeddableUIElementBase element = ElementBeingEdited;
			RichTextEditorEmbeddableUIElement richElement = element as RichTextEditorEmbeddableUIElement;
			if (richElement == null)
			{
				richElement = new RichTextEditorEmbeddableUIElement(element == null ? null : element.Parent,
					element == null ? null : element.Owner, this, element == null ? null : element.OwnerContext);
				richElement.EditedElement = element;
				if (element != null && element.Parent != null)
					richElement.Rect = element.Parent.Rect;
			}
			originalValue = Value;
			string text = Value as string;
			if (text != null && editorBox.IsValidRTF(text))
				editorBox.Rtf = text;
			else
				editorBox.Text = GetDisplayText(Value);
			if (maxLength > 0)
				((TextBoxBase)editorBox).MaxLength = maxLength;
			editorBox.EnterEditMode(richElement);
			Rectangle rect = richElement.Rect;
			editorBox.SetBounds(rect.X, rect.Y, Math.Max(rect.Width, 20), Math.Max(rect.Height, 16));
		}

		private void HideEditorBox(object sender, EventArgs e)
		{
			if (editorBox.IsInEditMode || editorBox.Visible)
				editorBox.ExitEditMode();
		}

		private void editorBox_TextChanged(object sender, EventArgs e)
		{
			if (IsInEditMode && type == RichTextEditorType.RichTextBox)
				Value = editorBox.Rtf;
		}
	}

	/// <summary>A cell's rich text: shows its plain text, and holds the area clicked to edit it.</summary>
	public class RichTextEditorEmbeddableUIElement : EmbeddableUIElementBase
	{
		public RichTextEditorEmbeddableUIElement(UIElement parent, EmbeddableEditorOwnerBase owner, EmbeddableEditorBase editor, object ownerContext)
			: base(parent, owner, editor, ownerContext)
		{
		}

		/// <summary>The host's own element, when the host started the edit with it.</summary>
		internal EmbeddableUIElementBase EditedElement;

		public new bool IsInEditMode
		{
			get { return Editor != null && Editor.IsInEditMode && (Editor.ElementBeingEdited == this || (EditedElement != null && Editor.ElementBeingEdited == EditedElement)); }
		}

		/// <summary>Placing the element lays its text area over it.</summary>
		public override Rectangle Rect
		{
			get { return base.Rect; }
			set
			{
				base.Rect = value;
				ChildElements.Clear();
				ChildElements.Add(new RichTextEditAreaUIElement(this) { Rect = RectInsideBorders });
			}
		}
	}

	/// <summary>The text area of a RichTextEditorEmbeddableUIElement.</summary>
	public class RichTextEditAreaUIElement : UIElement
	{
		public RichTextEditorEmbeddableUIElement richTextEditorEmbeddableUIElement;

		public RichTextEditAreaUIElement(RichTextEditorEmbeddableUIElement parent) : base(parent)
		{
			richTextEditorEmbeddableUIElement = parent;
		}

		protected override void DrawForeground(ref UIElementDrawParams drawParams)
		{
			RichTextEditor editor = richTextEditorEmbeddableUIElement.Editor as RichTextEditor;
			EmbeddableEditorOwnerBase owner = richTextEditorEmbeddableUIElement.Owner;
			if (editor == null || owner == null) return;
			string text = editor.GetDisplayText(owner.GetValue(richTextEditorEmbeddableUIElement.OwnerContext));
			drawParams.DrawString(RectInsideBorders, text, owner.IsMultiLine(richTextEditorEmbeddableUIElement.OwnerContext), false);
		}
	}

	/// <summary>A RichTextBox that a RichTextEditor lays over the element it edits.</summary>
	public class EmbeddableRichTextBox : RichTextBox, IEmbeddableRichTextBox
	{
		private RichTextEditorEmbeddableUIElement element;

		public bool IsInEditMode
		{
			get { return element != null && element.IsInEditMode; }
		}

		public RichTextEditorOverflowParams RichTextEditorOverflowParams { get; set; }

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			if (IsInEditMode)
				((RichTextEditor)element.Editor).InternalRaiseValueChanged();
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (IsInEditMode)
			{
				RichTextEditor editor = (RichTextEditor)element.Editor;
				editor.InternalRaiseKeyDown(e);
				if (e.Handled || editor.PerformKeyAction(e.KeyData))
					return;
			}
			base.OnKeyDown(e);
		}

		protected override bool IsInputKey(Keys keyData)
		{
			return base.IsInputKey(keyData) || (IsInEditMode && ((RichTextEditor)element.Editor).IsInputKey(keyData));
		}

		public bool EnterEditMode(RichTextEditorEmbeddableUIElement element)
		{
			if (element == null)
				throw new ArgumentNullException("element");
			this.element = element;
			ReadOnly = element.Owner != null && element.Owner.IsReadOnly(element.OwnerContext);
			Control host = element.Owner == null ? null : element.Owner.GetControl(element.OwnerContext);
			string rtf = Rtf;
			if (host != null && Parent != host)
			{
				host.Controls.Add(this);
				Rtf = rtf;
			}
			Visible = true;
			BringToFront();
			return Focus();
		}

		public void ExitEditMode()
		{
			Control host = element == null || element.Owner == null ? null : element.Owner.GetControl(element.OwnerContext);
			element = null;
			if (host != null)
				host.Focus();
			Visible = false;
		}

		public bool IsValidRTF(string rtf)
		{
			if (rtf == null || !rtf.StartsWith(@"{\rtf")) return false;
			try
			{
				using (RichTextBox probe = new RichTextBox())
					probe.Rtf = rtf;
				return true;
			}
			catch (ArgumentException)
			{
				return false;
			}
		}

		public void InternalInvokePaintBackground(Graphics g, Rectangle rect)
		{
			InvokePaintBackground(this, new PaintEventArgs(g, rect));
		}
	}
}
