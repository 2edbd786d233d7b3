// Stand-in for the Infragistics library (Infragistics.Win.UltraWinToolTip): tooltips per control, shown through a WinForms ToolTip.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolTip
{
	/// <summary>The tip of one control; changing the text updates the shown tip.</summary>
	public class UltraToolTipInfo
	{
		private string text;
		internal Action Changed;

		public UltraToolTipInfo() { }
		public UltraToolTipInfo(string toolTipText, ToolTipImage toolTipImage, string toolTipTitle, DefaultableBoolean enabled)
		{
			text = toolTipText; ToolTipImage = toolTipImage; ToolTipTitle = toolTipTitle; Enabled = enabled;
		}

		public string ToolTipText { get { return text; } set { text = value; Changed?.Invoke(); } }
		public string ToolTipTitle { get; set; }
		public ToolTipImage ToolTipImage { get; set; }
		public DefaultableBoolean Enabled { get; set; }
		public Appearance Appearance { get; set; } = new Appearance();
	}

	public class UltraToolTipManager : Component
	{
		private readonly ToolTip tip = new ToolTip();
		private readonly Dictionary<Control, UltraToolTipInfo> infos = new Dictionary<Control, UltraToolTipInfo>();
		private Control entered;

		public UltraToolTipManager() { }
		public UltraToolTipManager(IContainer container) : this() { container?.Add(this); }

		public Control ContainingControl { get; set; }
		public Appearance Appearance { get; set; } = new Appearance();
		public ToolTipDisplayStyle DisplayStyle { get; set; }
		public ToolTipImage ToolTipImage { get; set; }
		/// <summary>0: the tip stays while the pointer rests (Mono's timer takes no 0, so the longest interval stands for it).</summary>
		public int AutoPopDelay { get { return tip.AutoPopDelay; } set { tip.AutoPopDelay = value > 0 ? value : int.MaxValue; } }
		public int InitialDelay { get { return tip.InitialDelay; } set { tip.InitialDelay = value; } }

		public void SetUltraToolTip(Control control, UltraToolTipInfo info)
		{
			if (!infos.ContainsKey(control)) control.MouseEnter += (s, e) => { entered = control; Title(infos[control]); };
			infos[control] = info;
			info.Changed = () => Apply(control, info);
			Apply(control, info);
		}

		/// <summary>Mono sizes the tip for its title and icon when it shows it and when SetToolTip changes the shown tip, so the title and icon of the control the pointer entered are set before.</summary>
		private void Apply(Control control, UltraToolTipInfo info)
		{
			if (control == entered) Title(info);
			tip.SetToolTip(control, info.Enabled == DefaultableBoolean.False ? null : info.ToolTipText);
		}

		private void Title(UltraToolTipInfo info)
		{
			tip.ToolTipTitle = info.ToolTipTitle ?? "";
			tip.ToolTipIcon = info.ToolTipImage == ToolTipImage.Info ? ToolTipIcon.Info : info.ToolTipImage == ToolTipImage.Warning ? ToolTipIcon.Warning : info.ToolTipImage == ToolTipImage.Error ? ToolTipIcon.Error : ToolTipIcon.None;
		}

		/// <summary>The control's tip, made empty on first use.</summary>
		public UltraToolTipInfo GetUltraToolTip(Control control)
		{
			UltraToolTipInfo info;
			if (!infos.TryGetValue(control, out info))
				SetUltraToolTip(control, info = new UltraToolTipInfo());
			return info;
		}

		public void HideToolTip()
		{
			foreach (Control c in infos.Keys) tip.Hide(c);
		}
	}

	/// <summary>Base of helpers that fill a control's tip from the element under the mouse: when the mouse enters another element, PrepareToolTip is offered it and then the elements holding it, deepest first; the first it accepts fills the tip, or the tip is cleared when it accepts none.</summary>
	public abstract class UltraToolTipContextHelperBase : IDisposable
	{
		private UIElement last;

		protected UltraToolTipContextHelperBase(Control control, UltraToolTipManager toolTipManager)
		{
			Control = control;
			manager = toolTipManager;
			manager.GetUltraToolTip(control);	// made before the pointer enters, so that the manager sees it enter
			control.MouseMove += OnMouseMove;
		}
		public Control Control { get; }
		private readonly UltraToolTipManager manager;
		protected abstract bool PrepareToolTip(UIElement element, UltraToolTipInfo toolTipInfo);

		private void OnMouseMove(object sender, MouseEventArgs e)
		{
			UIElement root = Control is UltraWinGrid.UltraGrid grid ? grid.DisplayLayout.UIElement
				: Control is UltraWinTree.UltraTree tree ? tree.UIElement : (Control as Misc.UltraGroupBox)?.UIElement;
			UIElement element = root?.ElementFromPoint(e.Location);
			if (element == last) return;
			last = element;
			UltraToolTipInfo info = manager.GetUltraToolTip(Control);
			while (element != null && !PrepareToolTip(element, info)) element = element.Parent;
			if (element == null)
				info.ToolTipText = null;
			else
				info.Changed?.Invoke();
		}

		public void Dispose() { Control.MouseMove -= OnMouseMove; }
	}
}
