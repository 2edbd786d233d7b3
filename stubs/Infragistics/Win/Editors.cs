// Stand-in for the Infragistics library (Infragistics.Win embeddable editors), written from the callers.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Infragistics.Win
{
	public delegate void BeforeExitEditModeEventHandler(object sender, BeforeExitEditModeEventArgs e);

	public class BeforeExitEditModeEventArgs : CancelEventArgs
	{
		public BeforeExitEditModeEventArgs(bool forceExit, bool applyChanges) { ForceExit = forceExit; ApplyChanges = applyChanges; }
		public bool ForceExit { get; private set; }
		public bool ApplyChanges { get; set; }
	}

	/// <summary>What an editor asks of the control hosting it, per owner context.</summary>
	public class EmbeddableEditorOwnerBase
	{
		public virtual bool ResolveAppearance(object ownerContext, ref AppearanceData appearance, ref AppearancePropFlags requestedProps) { return false; }
		public virtual Control GetControl(object ownerContext) { return null; }
		public virtual bool WrapText(object ownerContext) { return false; }
		public virtual bool IsReadOnly(object ownerContext) { return false; }
		public virtual bool IsMultiLine(object ownerContext) { return false; }
		public virtual bool IsKeyMapped(Keys keyData, EmbeddableUIElementBase element) { return false; }
		public virtual bool GetMaxLength(object ownerContext, out int maxLength) { maxLength = 0; return false; }
		public virtual object GetValue(object ownerContext) { return null; }
	}

	public class EmbeddableUIElementBase : UIElement
	{
		public EmbeddableUIElementBase(UIElement parent, EmbeddableEditorOwnerBase owner, EmbeddableEditorBase editor, object ownerContext) : base(parent)
		{
			Owner = owner; Editor = editor; OwnerContext = ownerContext;
		}
		public EmbeddableEditorOwnerBase Owner { get; private set; }
		public EmbeddableEditorBase Editor { get; private set; }
		public object OwnerContext { get; private set; }
		public bool IsInEditMode { get { return Editor != null && Editor.IsInEditMode && Editor.ElementBeingEdited == this; } }
	}

	/// <summary>An editor a host control (grid cell, tool) uses to edit one value at a time.</summary>
	public class EmbeddableEditorBase
	{
		public event CancelEventHandler BeforeEnterEditMode;
		public event EventHandler AfterEnterEditMode;
		public event BeforeExitEditModeEventHandler BeforeExitEditMode;
		public event EventHandler AfterExitEditMode;
		public event EventHandler ValueChanged;

		object value;
		public virtual object Value { get { return value; } set { if (!Equals(this.value, value)) { this.value = value; OnValueChanged(); } } }
		public virtual bool IsValid { get { return true; } }
		public virtual bool SupportsSelectableText { get { return false; } }
		/// <summary>True for keys the editor handles itself while editing.</summary>
		public virtual bool IsInputKey(Keys keyData) { return false; }
		/// <summary>Focuses the control editing the value.</summary>
		public bool Focus() { var c = ElementBeingEdited == null ? null : ElementBeingEdited.Control; return c != null && c.Focus(); }
		public bool IsInEditMode { get; private set; }
		public EmbeddableUIElementBase ElementBeingEdited { get; private set; }
		/// <summary>Where the edited value goes when changes are applied.</summary>
		internal Action<object> Commit;

		protected virtual void OnValueChanged() { if (ValueChanged != null) ValueChanged(this, EventArgs.Empty); }

		public bool EnterEditMode(EmbeddableUIElementBase element)
		{
			if (IsInEditMode) return true;
			var c = new CancelEventArgs();
			ElementBeingEdited = element; // the element about to be edited is known to BeforeEnterEditMode
			if (BeforeEnterEditMode != null) BeforeEnterEditMode(this, c);
			if (c.Cancel) { ElementBeingEdited = null; return false; }
			IsInEditMode = true;
			if (element != null && element.Owner != null) value = element.Owner.GetValue(element.OwnerContext);
			if (AfterEnterEditMode != null) AfterEnterEditMode(this, EventArgs.Empty);
			return true;
		}

		/// <summary>Leaves edit mode unless a handler cancels (and force is false); true when edit mode ended.</summary>
		public bool ExitEditMode(bool forceExit, bool applyChanges)
		{
			if (!IsInEditMode) return true;
			var e = new BeforeExitEditModeEventArgs(forceExit, applyChanges);
			if (BeforeExitEditMode != null) BeforeExitEditMode(this, e);
			if (e.Cancel && !forceExit) return false;
			if (e.ApplyChanges && Commit != null) Commit(value);
			IsInEditMode = false;
			ElementBeingEdited = null;
			Commit = null;
			if (AfterExitEditMode != null) AfterExitEditMode(this, EventArgs.Empty);
			return true;
		}
	}

	public class EditorWithText : EmbeddableEditorBase
	{
		public override bool SupportsSelectableText { get { return true; } }
	}

	public class DateTimeEditor : EmbeddableEditorBase
	{
		public event EventHandler AfterCloseUp;
		public bool IsDroppedDown { get; private set; }
		public override bool SupportsSelectableText { get { return true; } }
		public void DropDown() { IsDroppedDown = true; }
		public void CloseUp() { IsDroppedDown = false; if (AfterCloseUp != null) AfterCloseUp(this, EventArgs.Empty); }
		public override bool IsValid { get { return Value == null || Value is DBNull || Value is DateTime || DateTime.TryParse(Value.ToString(), out _); } }
	}

	public class CheckEditor : EmbeddableEditorBase { }

	/// <summary>The text box a host control puts over the value being edited.</summary>
	public class EmbeddableTextBoxWithUIPermissions : TextBox { }
}
