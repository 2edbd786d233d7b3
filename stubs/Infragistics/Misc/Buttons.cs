// Stand-in for the Infragistics library (Infragistics.Win.Misc): labels, buttons and the popup container.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.Misc
{
	public enum SplitButtonDisplayStyle { DropDownButtonOnly, DropDownButtonOnRight, DropDownLeft, DropDownOnly, PopupOnly }

	public class UltraLabel : Label, System.ComponentModel.ISupportInitialize
	{
		void System.ComponentModel.ISupportInitialize.BeginInit() { }
		void System.ComponentModel.ISupportInitialize.EndInit() { }
		/// <summary>
		/// These appearances, hot tracking and theme settings are only stored in this stub, unlike
		/// Infragistics, which draws the label with them.
		/// </summary>
		public Appearance Appearance { get; set; } = new Appearance();
		public Color BackColorInternal { get { return BackColor; } set { BackColor = value; } }
		public Color ImageTransparentColor { get; set; }
		public DefaultableBoolean UseHotTracking { get; set; }
		public DefaultableBoolean UseOsThemes { get; set; }
		public Appearance HotTrackAppearance { get; set; } = new Appearance();
		/// <summary>The space around the text: width left and right, height above and below.</summary>
		public new Size Padding { get { return new Size(base.Padding.Left, base.Padding.Top); } set { base.Padding = new Padding(value.Width, value.Height, value.Width, value.Height); } }
		public UIElementBorderStyle BorderStyleOuter { get; set; }
		public bool WrapText { get; set; }
	}

	public class UltraButtonBase : Button
	{
		private Appearance appearance;
		public UltraButtonBase() { UseVisualStyleBackColor = true; }
		public Color BackColorInternal { get { return BackColor; } set { BackColor = value; } }
		public DefaultableBoolean UseHotTracking { get; set; }
		/// <summary>The appearance's image, when it is one, shows left of the text.</summary>
		public Appearance Appearance
		{
			get { return appearance ?? (appearance = new Appearance()); }
			set
			{
				// Only the image of an appearance assigned whole is used here, and later changes
				// to that appearance are not seen; Infragistics also applies its colors and font
				// and follows its changes.
				appearance = value;
				Image = value == null ? null : value.Image as Image;
				if (Image != null) { ImageAlign = ContentAlignment.MiddleLeft; TextImageRelation = TextImageRelation.ImageBeforeText; }
			}
		}
		public Appearance HotTrackAppearance { get; set; } = new Appearance();
		public Appearance PressedAppearance { get; set; } = new Appearance();
		public Color ImageTransparentColor { get; set; }
		public UIElementButtonStyle ButtonStyle { get; set; }
		public bool ShowFocusRect { get; set; }
		public bool ShowOutline { get; set; }
		public DefaultableBoolean UseOsThemes { get; set; }
		public Size ImageSize { get; set; }
		public bool WrapText { get; set; }
	}

	public class UltraButton : UltraButtonBase { }

	/// <summary>A button that drops down the popup container given as its PopupItemProvider.</summary>
	public class UltraDropDownButton : UltraButtonBase
	{
		public object PopupItemProvider { get; set; }
		public string PopupItemKey { get; set; }
		/// <summary>
		/// RightAlignPopup and PopupItemKey are ignored in this stub, so the popup always opens
		/// below the button's left edge, whereas Infragistics right-aligns it when this is True.
		/// </summary>
		public DefaultableBoolean RightAlignPopup { get; set; }
		public bool IsDroppedDown => PopupItemProvider is UltraPopupControlContainer c && c.IsDisplayed;
		public SplitButtonDisplayStyle Style { get; set; }
		public event CancelEventHandler DroppingDown;
		public event EventHandler ClosedUp;

		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			DropDown();
		}

		public void DropDown()
		{
			CancelEventArgs e = new CancelEventArgs();
			DroppingDown?.Invoke(this, e);
			if (e.Cancel) return;
			Point below = new Point(0, Height);
			if (PopupItemProvider is UltraPopupControlContainer container)
			{
				container.Closed -= OnPopupClosed;
				container.Closed += OnPopupClosed;
				container.Show(this, PointToScreen(below));
			}
		}

		public void CloseUp()
		{
			(PopupItemProvider as UltraPopupControlContainer)?.Close();
		}

		private void OnPopupClosed(object sender, EventArgs e) { ClosedUp?.Invoke(this, EventArgs.Empty); }
	}

	/// <summary>Shows its <see cref="PopupControl"/> in a drop-down window.</summary>
	public class UltraPopupControlContainer : Component
	{
		private ToolStripDropDown dropDown;
		public UltraPopupControlContainer() { }
		public UltraPopupControlContainer(IContainer container) { container?.Add(this); }
		public Control PopupControl { get; set; }
		public event CancelEventHandler Opening;
		public event EventHandler Opened;
		public event EventHandler Closed;
		public bool IsDisplayed => dropDown != null && dropDown.Visible;

		public void Show() { Show(null, Cursor.Position); }
		public void Show(Control owner) { Show(owner, owner == null ? Cursor.Position : owner.PointToScreen(new Point(0, owner.Height))); }
		public void Show(Point screenLocation) { Show(null, screenLocation); }

		public void Show(Control owner, Point screenLocation)
		{
			CancelEventArgs e = new CancelEventArgs();
			Opening?.Invoke(this, e);
			if (e.Cancel || PopupControl == null)
				return;
			if (dropDown == null)
			{
				dropDown = new ToolStripDropDown { AutoSize = true, Padding = Padding.Empty };
				dropDown.Items.Add(Infragistics.Win.UltraWinToolbars.UltraToolbarsManager.Host(new ToolStripControlHost(PopupControl) { Margin = Padding.Empty, Padding = Padding.Empty, AutoSize = false, Size = PopupControl.Size }));
				dropDown.Closed += (s, a) => Closed?.Invoke(this, EventArgs.Empty);
			}
			PopupControl.Visible = true; // a form designer leaves the popup control hidden (and placed elsewhere) until it drops down
			PopupControl.Location = Point.Empty;
			dropDown.Show(screenLocation);
			Opened?.Invoke(this, EventArgs.Empty);
		}

		public void Close() { dropDown?.Close(); }
	}
}
