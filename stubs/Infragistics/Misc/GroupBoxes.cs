// Stand-in for the Infragistics library (Infragistics.Win.Misc): group boxes, the expandable group box and the flow layout manager.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.Misc
{
	public enum GroupBoxBorderStyle { Default, None, Solid, Etched, HeaderLine, HeaderUnlinedContents, RectangularDoubleSolid, RectangularSolid, Rounded4Thick, RoundedRectangle, RoundedSharp, RoundedSolid }
	public enum GroupBoxExpansionIndicator { Default, None, Near, Far, ImageAndText }
	public enum GroupBoxHeaderClickAction { Default, None, Select, ToggleExpansion, ExpandCollapseGroupBox }
	public enum GroupBoxHeaderPosition { Default, TopInsideBorder, TopOnBorder, TopOutsideBorder }
	public enum GroupBoxViewStyle { Default, Office2003, VisualStudio2005, XP }

	/// <summary>A group box with a UI element tree (header, expansion indicator) that creation filters can change.</summary>
	public class UltraGroupBox : GroupBox, System.ComponentModel.ISupportInitialize
	{
		void System.ComponentModel.ISupportInitialize.BeginInit() { }
		void System.ComponentModel.ISupportInitialize.EndInit() { }
		internal readonly UIElementHost host;

		public UltraGroupBox()
		{
			host = new UIElementHost(this) { Root = new GroupBoxUIElement(this) };
			host.MouseEnterElement += (s, e) => MouseEnterElement?.Invoke(this, e);
			host.MouseLeaveElement += (s, e) => MouseLeaveElement?.Invoke(this, e);
		}

		public event UIElementEventHandler MouseEnterElement;
		public event UIElementEventHandler MouseLeaveElement;
		public IUIElementCreationFilter CreationFilter { get { return host.CreationFilter; } set { host.CreationFilter = value; if (IsHandleCreated) host.Build(); Invalidate(); } }
		// The elements exist from the time the control has a window, as a filter's caller expects.
		protected override void OnHandleCreated(EventArgs e) { base.OnHandleCreated(e); host.Build(); }
		public IUIElementDrawFilter DrawFilter { get { return host.DrawFilter; } set { host.DrawFilter = value; Invalidate(); } }
		public UIElement UIElement { get { host.Build(); return host.Root; } }

		protected override void OnPaint(PaintEventArgs e)
		{
			// The header's text element shows the text: the base, which draws it at x 10, draws only the frame, with a gap up to the element's end.
			host.Build();
			Region clip = e.Graphics.Clip;
			UIElement text = host.Root.GetDescendant(typeof(TextUIElement));
			if (text != null) e.Graphics.SetClip(Rectangle.FromLTRB(10, 0, text.Rect.Right, text.Rect.Bottom), System.Drawing.Drawing2D.CombineMode.Exclude);
			base.OnPaint(e);
			e.Graphics.Clip = clip;
			host.Paint(e.Graphics);
		}
		protected override void OnMouseMove(MouseEventArgs e) { base.OnMouseMove(e); host.MouseMove(e.Location); }
		protected override void OnMouseLeave(System.EventArgs e) { base.OnMouseLeave(e); host.MouseLeave(); }
		protected override void OnMouseClick(MouseEventArgs e) { base.OnMouseClick(e); if (!host.Click(e.Location)) OnHeaderClick(e); }
		internal virtual void OnHeaderClick(MouseEventArgs e) { }

		public Appearance Appearance { get; set; } = new Appearance();
		public AppearanceBase ContentAreaAppearance { get; set; } = new Appearance();
		public Appearance HeaderAppearance { get; set; } = new Appearance();
		/// <summary>
		/// These settings are only stored: the base GroupBox draws the frame, so border style,
		/// header border, OS themes, header position and view style change nothing in this stub,
		/// unlike Infragistics, where they change how the box is drawn.
		/// </summary>
		public GroupBoxBorderStyle BorderStyle { get; set; }
		public UIElementBorderStyle HeaderBorderStyle { get; set; }
		public Color BackColorInternal { get { return BackColor; } set { BackColor = value; } }
		public DefaultableBoolean UseOsThemes { get; set; }
		public GroupBoxHeaderPosition HeaderPosition { get; set; }
		public GroupBoxViewStyle ViewStyle { get; set; }
	}

	public class UltraExpandableGroupBoxPanel : Panel { }

	/// <summary>A group box whose contents collapse to the header line and expand back.</summary>
	public class UltraExpandableGroupBox : UltraGroupBox
	{
		private const int HeaderHeight = GroupBoxUIElement.HeaderHeight;
		private bool expanded = true;
		private Size expandedSize;

		public event EventHandler ExpandedStateChanged;
		public event CancelEventHandler ExpandedStateChanging;

		public GroupBoxExpansionIndicator ExpansionIndicator { get; set; }
		public Appearance HeaderExpandedAppearance { get; set; } = new Appearance();
		public Appearance HeaderHotTrackingAppearance { get; set; } = new Appearance();
		public DefaultableBoolean UseHotTracking { get; set; }
		/// <summary>The panel that holds the contents (the designer adds it to Controls).</summary>
		public UltraExpandableGroupBoxPanel Panel
		{
			get
			{
				foreach (Control c in Controls) if (c is UltraExpandableGroupBoxPanel p) return p;
				UltraExpandableGroupBoxPanel panel = new UltraExpandableGroupBoxPanel { Dock = DockStyle.Fill };
				Controls.Add(panel);
				return panel;
			}
		}
		public GroupBoxHeaderClickAction HeaderClickAction { get; set; }

		public Size ExpandedSize
		{
			get { return expanded ? Size : expandedSize; }
			set { expandedSize = value; if (expanded) Size = value; }
		}

		public bool Expanded
		{
			get { return expanded; }
			set
			{
				if (value == expanded)
					return;
				CancelEventArgs e = new CancelEventArgs();
				ExpandedStateChanging?.Invoke(this, e);
				if (e.Cancel)
					return;
				if (!value)
					expandedSize = Size;
				expanded = value;
				foreach (Control c in Controls)
				{
					// The designer parks a collapsed box's panel out of sight; expanded, it fills the box.
					if (value && c is UltraExpandableGroupBoxPanel) c.Dock = DockStyle.Fill;
					c.Visible = value;
				}
				Size = value ? expandedSize : new Size(Width, HeaderHeight);
				Invalidate();
				ExpandedStateChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		internal override void OnHeaderClick(MouseEventArgs e)
		{
			if (e.Y < HeaderHeight && (HeaderClickAction == GroupBoxHeaderClickAction.ToggleExpansion || HeaderClickAction == GroupBoxHeaderClickAction.ExpandCollapseGroupBox))
				Expanded = !Expanded;
		}
	}

	/// <summary>
	/// This stub only stores its settings and lays nothing out, unlike the Infragistics component,
	/// which arranges the child controls of ContainerControl in a flow by alignment, orientation
	/// and wrapping.
	/// </summary>
	public class UltraFlowLayoutManager : Component, System.ComponentModel.ISupportInitialize
	{
		void System.ComponentModel.ISupportInitialize.BeginInit() { }
		void System.ComponentModel.ISupportInitialize.EndInit() { }
		public UltraFlowLayoutManager() { }
		public UltraFlowLayoutManager(IContainer container) { container?.Add(this); }
		public Control ContainerControl { get; set; }
		public Infragistics.Win.Layout.FlowLayoutAlignment Alignment { get; set; }
		public Orientation Orientation { get; set; }
		public bool WrapItems { get; set; }
	}
}
