/*
 * A rich-text contacts box that a RichTextEditorEmbeddableUIElement hosts while its owner is being
 * edited. EnterEditMode binds the box to an element, copies the owner's wrap, read-only and
 * multiline settings, parents the box to the owner's control and focuses it. ExitEditMode clears
 * the text, returns focus to the host, hides the box and unbinds it. While the box is bound, key
 * and text-change events go first to the element's RichTextEditor, and the color, cursor, font and
 * max-length getters resolve through the owner, falling back to the base values. The explicit
 * IEmbeddableRichTextBox members forward straight to the base control.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;

namespace Solnotec
{
    public class EmbeddableContactsEditBox : ContactsEditBox, IEmbeddableRichTextBox
    {
        /// <summary>
        /// Set by EnterEditMode and cleared by ExitEditMode. Each override below dereferences it
        /// only after IsInEditMode confirms it is non-null, except ExitEditMode, which requires a
        /// prior EnterEditMode.
        /// </summary>
        private RichTextEditorEmbeddableUIElement richTextEditorUIElement;
        /// <summary>
        /// False at construction, true from ExitEditMode until the next EnterEditMode. It stops
        /// text resets made while leaving edit mode from reaching the editor as value changes.
        /// </summary>
        private bool suspendEventFiring;
        /// <summary>
        /// Only stored and returned by the RichTextEditorOverflowParams property; nothing else in
        /// this class reads it.
        /// </summary>
        private RichTextEditorOverflowParams richTextEditorOverflowParams;

        public EmbeddableContactsEditBox()
        {
            
        }

        /// <summary>
        /// The editor's value-changed notification is raised before the base TextChanged event. It
        /// is skipped while firing is suspended, for example when ExitEditMode empties Text while
        /// the element may still report edit mode.
        /// </summary>
        protected override void OnTextChanged(EventArgs e)
        {
            if (IsInEditMode && !suspendEventFiring)
            {
                // The `as` cast assumes the element's editor is always a RichTextEditor; otherwise
                // the next line would dereference null.
                RichTextEditor editor = richTextEditorUIElement.Editor as RichTextEditor;
                editor.InternalRaiseValueChanged();
            }
            base.OnTextChanged(e);
        }

        /// <summary>
        /// Keys pass through up to three stages: the editor's KeyDown handlers, then the editor's
        /// key-action mapping, then the base control. Once a key is handled or mapped to an action,
        /// later stages never see it.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (IsInEditMode)
            {
                RichTextEditor editor = richTextEditorUIElement.Editor as RichTextEditor;
                editor.InternalRaiseKeyDown(e);
                if (e.Handled)
                {
                    return;
                }
                RichTextEditor keyActionEditor = richTextEditorUIElement.Editor as RichTextEditor;
                // PerformKeyAction returning true means the key ran an editor action, so the base
                // control must not also process it.
                if (keyActionEditor.PerformKeyAction(e.KeyData))
                {
                    return;
                }
            }
            base.OnKeyDown(e);
        }

        /// <summary>
        /// Only the editor's KeyUp handlers get first refusal here; there is no key-action stage as
        /// in OnKeyDown.
        /// </summary>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            if (IsInEditMode)
            {
                RichTextEditor editor = richTextEditorUIElement.Editor as RichTextEditor;
                editor.InternalRaiseKeyUp(e);
                if (e.Handled)
                {
                    return;
                }
            }
            base.OnKeyUp(e);
        }

        /// <summary>
        /// Same pattern as OnKeyUp: the editor's KeyPress handlers run first, and a handled press
        /// never reaches the base control.
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (IsInEditMode)
            {
                RichTextEditor editor = richTextEditorUIElement.Editor as RichTextEditor;
                editor.InternalRaiseKeyPress(e);
                if (e.Handled)
                {
                    return;
                }
            }
            base.OnKeyPress(e);
        }

        /// <summary>
        /// In edit mode a key counts as input when the base control wants it, when the owner maps
        /// it to an action for this element, or when the editor claims it. Such keys then arrive in
        /// OnKeyDown instead of being consumed as dialog keys.
        /// </summary>
        protected override bool IsInputKey(Keys keyData)
        {
            if (!IsInEditMode)
            {
                return base.IsInputKey(keyData);
            }
            if (base.IsInputKey(keyData))
            {
                return true;
            }
            if (richTextEditorUIElement.Owner.IsKeyMapped(keyData, richTextEditorUIElement))
            {
                return true;
            }
            return richTextEditorUIElement.Editor.IsInputKey(keyData);
        }

        /// <summary>
        /// Exposes the protected IsInputKey check to other code in the assembly and to derived
        /// types.
        /// </summary>
        protected internal bool InternalIsInputKey(Keys keyData)
        {
            return this.IsInputKey(keyData);
        }

        /// <summary>
        /// Throws ArgumentNullException for a null element. The return value is whatever Focus
        /// reports, so a box that cannot take focus returns false even though it is bound.
        /// </summary>
        public bool EnterEditMode(RichTextEditorEmbeddableUIElement richTextEditorUIElement)
        {
            if (richTextEditorUIElement == null)
            {
                throw new ArgumentNullException();
            }
            this.richTextEditorUIElement = richTextEditorUIElement;
            // Each setting is asked of the owner for this element's context, so different contexts
            // can differ in wrapping, read-only state and line mode.
            base.WordWrap = this.richTextEditorUIElement.Owner.WrapText(this.richTextEditorUIElement.OwnerContext);
            base.ReadOnly = this.richTextEditorUIElement.Owner.IsReadOnly(this.richTextEditorUIElement.OwnerContext);
            this.Multiline = this.richTextEditorUIElement.Owner.IsMultiLine(this.richTextEditorUIElement.OwnerContext);
            base.ScrollBars = RichTextBoxScrollBars.Vertical;
            if (!base.Visible)
            {
                base.Visible = true;
            }
            // A null host control is allowed: the box is then left unparented but still bound and
            // focused.
            Control hostControl = this.richTextEditorUIElement.Owner.GetControl(this.richTextEditorUIElement.OwnerContext);
            // The Rtf is captured before the box is added to the host's controls and written back
            // afterward, so the content shown once hosted is what the box held before the move.
            string rtf = base.Rtf;
            if (hostControl != null)
            {
                hostControl.Controls.Add(this);
                base.Rtf = rtf;
            }
            // Cleared only after the Rtf restore. On a re-entry the flag is still true from
            // ExitEditMode, so that restore does not raise a value change.
            suspendEventFiring = false;
            return base.Focus();
        }

        public void ExitEditMode()
        {
            // Suspending first keeps the Text reset below from being reported to the editor.
            suspendEventFiring = true;
            this.Text = string.Empty;
            Control hostControl = richTextEditorUIElement.Owner.GetControl(richTextEditorUIElement.OwnerContext);
            if (hostControl != null)
            {
                // Focus moves to the host before the box is hidden. The element reference is
                // cleared last because GetControl still needs it.
                hostControl.Focus();
            }
            base.Visible = false;
            richTextEditorUIElement = null;
        }

        /// <summary>
        /// The candidate is validated by assigning it and treating any exception as invalid. The
        /// finally block restores the previous content whether the assignment succeeded or threw.
        /// </summary>
        public bool IsValidRTF(string rtf)
        {
            string originalRtf = base.Rtf;
            try
            {
                base.Rtf = rtf;
                return true;
            }
            catch
            {
                return false;
            }
            finally
            {
                base.Rtf = originalRtf;
            }
        }

        /// <summary>
        /// Lets a caller have the base background-painting routine draw into a supplied Graphics
        /// and rectangle, with this box as the source control.
        /// </summary>
        public void InternalInvokePaintBackground(Graphics g, Rectangle rect)
        {
            PaintEventArgs paintArgs = new PaintEventArgs(g, rect);
            base.InvokePaintBackground(this, paintArgs);
        }

        /// <summary>
        /// The setter is empty, so assignments are ignored. In edit mode the owner is asked to
        /// resolve only the BackColor flag, and the base color is used when resolution fails.
        /// </summary>
        public override Color BackColor
        {
            get
            {
                if (!IsInEditMode)
                {
                    return base.BackColor;
                }
                AppearancePropFlags flags = AppearancePropFlags.BackColor;
                AppearanceData appearance = default(AppearanceData);
                bool resolved = richTextEditorUIElement.Owner.ResolveAppearance(richTextEditorUIElement.OwnerContext, ref appearance, ref flags);
                if (!resolved)
                {
                    return base.BackColor;
                }
                Color color = appearance.BackColor;
                // Partial transparency is dropped while the RGB is kept: ARGB (128, 10, 20, 30)
                // becomes (255, 10, 20, 30).
                if (color.A < 255)
                {
                    color = Color.FromArgb(255, color);
                }
                return color;
            }
            set
            {
            }
        }

        /// <summary>
        /// Same resolution as BackColor but for ForeColor, including the forced full alpha and the
        /// ignored setter.
        /// </summary>
        public override Color ForeColor
        {
            get
            {
                if (!IsInEditMode)
                {
                    return base.ForeColor;
                }
                AppearancePropFlags flags = AppearancePropFlags.ForeColor;
                AppearanceData appearance = default(AppearanceData);
                bool resolved = richTextEditorUIElement.Owner.ResolveAppearance(richTextEditorUIElement.OwnerContext, ref appearance, ref flags);
                if (!resolved)
                {
                    return base.ForeColor;
                }
                Color color = appearance.ForeColor;
                if (color.A < 255)
                {
                    color = Color.FromArgb(255, color);
                }
                return color;
            }
            set
            {
            }
        }

        /// <summary>
        /// Resolves only the Cursor flag. A successful resolution that yields no cursor still falls
        /// back to the base cursor.
        /// </summary>
        public override Cursor Cursor
        {
            get
            {
                if (!IsInEditMode)
                {
                    return base.Cursor;
                }
                AppearancePropFlags flags = AppearancePropFlags.Cursor;
                AppearanceData appearance = default(AppearanceData);
                bool resolved = richTextEditorUIElement.Owner.ResolveAppearance(richTextEditorUIElement.OwnerContext, ref appearance, ref flags);
                if (!resolved || appearance.Cursor == null)
                {
                    return base.Cursor;
                }
                return appearance.Cursor;
            }
            set
            {
            }
        }

        /// <summary>
        /// The resolved font data is applied over the base font by CreateFont. A failed resolution
        /// or a null result returns the base font unchanged.
        /// </summary>
        public override Font Font
        {
            get
            {
                if (!IsInEditMode)
                {
                    return base.Font;
                }
                AppearancePropFlags flags = AppearancePropFlags.FontData;
                AppearanceData appearance = default(AppearanceData);
                bool resolved = richTextEditorUIElement.Owner.ResolveAppearance(richTextEditorUIElement.OwnerContext, ref appearance, ref flags);
                if (!resolved)
                {
                    return base.Font;
                }
                Font font = appearance.CreateFont(base.Font);
                if (font != null)
                {
                    return font;
                }
                return base.Font;
            }
            set
            {
            }
        }

        /// <summary>
        /// The out parameter overwrites the initial value, so the owner's length applies only when
        /// GetMaxLength returns true; otherwise the base limit is returned. Assignments are
        /// ignored.
        /// </summary>
        public override int MaxLength
        {
            get
            {
                if (!IsInEditMode)
                {
                    return base.MaxLength;
                }
                int maxLength = base.MaxLength;
                if (richTextEditorUIElement.Owner.GetMaxLength(richTextEditorUIElement.OwnerContext, out maxLength))
                {
                    return maxLength;
                }
                return base.MaxLength;
            }
            set
            {
            }
        }

        public RichTextEditorOverflowParams RichTextEditorOverflowParams
        {
            get { return richTextEditorOverflowParams; }
            set { richTextEditorOverflowParams = value; }
        }

        /// <summary>
        /// True only while bound to an element that itself reports edit mode, so a bound element
        /// that has left edit mode turns every override back to base behavior.
        /// </summary>
        public bool IsInEditMode
        {
            get { return richTextEditorUIElement != null && richTextEditorUIElement.IsInEditMode; }
        }

        /// <summary>
        /// These explicit interface members expose base selection, visibility, content and size
        /// members to callers holding the interface, without changing their behavior.
        /// </summary>
        bool IEmbeddableRichTextBox.CanFocus
        {
            get { return base.CanFocus; }
        }

        BorderStyle IEmbeddableRichTextBox.BorderStyle
        {
            get { return base.BorderStyle; }
            set { base.BorderStyle = value; }
        }

        Font IEmbeddableRichTextBox.SelectionFont
        {
            get { return base.SelectionFont; }
            set { base.SelectionFont = value; }
        }

        Color IEmbeddableRichTextBox.SelectionColor
        {
            get { return base.SelectionColor; }
            set { base.SelectionColor = value; }
        }

        bool IEmbeddableRichTextBox.DetectUrls
        {
            get { return base.DetectUrls; }
            set { base.DetectUrls = value; }
        }

        HorizontalAlignment IEmbeddableRichTextBox.SelectionAlignment
        {
            get { return base.SelectionAlignment; }
            set { base.SelectionAlignment = value; }
        }

        bool IEmbeddableRichTextBox.SelectionBullet
        {
            get { return base.SelectionBullet; }
            set { base.SelectionBullet = value; }
        }

        bool IEmbeddableRichTextBox.Visible
        {
            get { return base.Visible; }
            set { base.Visible = value; }
        }

        string IEmbeddableRichTextBox.Rtf
        {
            get { return base.Rtf; }
            set { base.Rtf = value; }
        }

        Size IEmbeddableRichTextBox.Size
        {
            get { return base.Size; }
            set { base.Size = value; }
        }

        /// <summary>
        /// Handlers added or removed through the interface attach directly to the base control's
        /// events.
        /// </summary>
        event LinkClickedEventHandler IEmbeddableRichTextBox.LinkClicked
        {
            add { base.LinkClicked += value; }
            remove { base.LinkClicked -= value; }
        }

        event EventHandler IEmbeddableRichTextBox.SelectionChanged
        {
            add { base.SelectionChanged += value; }
            remove { base.SelectionChanged -= value; }
        }

        void IEmbeddableRichTextBox.SelectAll()
        {
            base.SelectAll();
        }

        void IEmbeddableRichTextBox.Cut()
        {
            base.Cut();
        }

        void IEmbeddableRichTextBox.Copy()
        {
            base.Copy();
        }

        void IEmbeddableRichTextBox.Paste()
        {
            base.Paste();
        }

        void IEmbeddableRichTextBox.Undo()
        {
            base.Undo();
        }

        void IEmbeddableRichTextBox.Show()
        {
            base.Show();
        }

        bool IEmbeddableRichTextBox.Focus()
        {
            return base.Focus();
        }

        void IEmbeddableRichTextBox.SetBounds(int x, int y, int width, int height)
        {
            base.SetBounds(x, y, width, height);
        }

        /// <summary>
        /// The path is passed through unchanged; any load or save errors come from the base
        /// control.
        /// </summary>
        void IEmbeddableRichTextBox.LoadFile(string path)
        {
            base.LoadFile(path);
        }

        void IEmbeddableRichTextBox.SaveFile(string path)
        {
            base.SaveFile(path);
        }
    }
}
