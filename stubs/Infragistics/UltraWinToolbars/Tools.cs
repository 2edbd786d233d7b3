// Stand-in for the Infragistics library (Infragistics.Win.UltraWinToolbars): tools, their shared settings and tool collections.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolbars
{
	public enum ToolDisplayStyle { Default, ImageAndText, ImageOnlyOnToolbars, TextOnlyAlways, TextOnlyInMenus }
	public enum StateButtonMenuDisplayStyle { Default, DisplayCheckmark, DisplayToolImage }
	public enum DropDownArrowStyle { Default, None, Standard, Segmented }

	public class AppearancesHolder
	{
		private Appearance appearance;
		internal SharedProps Owner;
		public Appearance Appearance
		{
			get { return appearance ?? (appearance = new Appearance()); }
			set { appearance = value; Owner?.OnChanged(); }
		}
		public Appearance PressedAppearance { get; set; } = new Appearance();
		public Appearance PressedAppearanceOnToolbar { get; set; } = new Appearance();
	}

	/// <summary>The settings every instance of a tool (same key) shares.</summary>
	public class SharedProps
	{
		private string caption;
		private bool enabled = true, visible = true;
		internal bool isChecked;
		internal event EventHandler Changed;

		public SharedProps()
		{
			AppearancesSmall = new AppearancesHolder { Owner = this };
			AppearancesLarge = new AppearancesHolder { Owner = this };
		}

		internal void OnChanged() { Changed?.Invoke(this, EventArgs.Empty); }

		public string Caption { get { return caption; } set { caption = value; OnChanged(); } }
		public bool Enabled { get { return enabled; } set { enabled = value; OnChanged(); } }
		public bool Visible { get { return visible; } set { visible = value; OnChanged(); } }
		public AppearancesHolder AppearancesSmall { get; }
		public AppearancesHolder AppearancesLarge { get; }
		public string ToolTipText { get; set; }
		public string Category { get; set; }
		public string CustomizerCaption { get; set; }
		public ToolDisplayStyle DisplayStyle { get; set; }
		public Shortcut Shortcut { get; set; }
		public int Width { get; set; }
		public bool Spring { get; set; }
		public object Tag { get; set; }
		public string CustomizerDescription { get; set; }
		public int MinWidth { get; set; }
		public bool ShowInCustomizer { get; set; } = true;
	}

	public class InstanceProps
	{
		private DefaultableBoolean visible;
		internal event EventHandler Changed;
		/// <summary>False hides this instance only; Default follows SharedProps.Visible.</summary>
		public DefaultableBoolean Visible { get { return visible; } set { visible = value; Changed?.Invoke(this, EventArgs.Empty); } }
		public bool IsFirstInGroup { get; set; }
		public string Caption { get; set; }
		public ToolDisplayStyle DisplayStyle { get; set; }
		public int Width { get; set; }
		public bool Spring { get; set; }
		public AppearancesHolder AppearancesSmall { get; } = new AppearancesHolder();
	}

	/// <summary>A tool. Tools in toolbars and menus are instances of the root tool with the same key in the manager's Tools, and share its SharedProps.</summary>
	public abstract class ToolBase
	{
		private readonly SharedProps ownShared = new SharedProps();
		internal ToolsCollection OwnerCollection;

		protected ToolBase(string key) { Key = key; }

		public string Key { get; set; }
		public object Tag { get; set; }
		public InstanceProps InstanceProps { get; } = new InstanceProps();

		public UltraToolbarsManager ToolbarsManager => OwnerCollection?.Manager;
		internal ToolStripItem Item;
		/// <summary>The element of the item that shows this tool (its Rect is in the item's strip).</summary>
		public UIElement UIElement => Item == null ? null : new ToolUIElement(this) { Rect = Item.Bounds };

		/// <summary>The root tool of this key, or this tool when it is the root or not yet in a manager.</summary>
		internal ToolBase Root
		{
			get
			{
				UltraToolbarsManager m = ToolbarsManager;
				ToolBase root = m == null || m.Tools == OwnerCollection ? null : m.Tools.Find(Key);
				return root ?? this;
			}
		}

		public SharedProps SharedProps => Root == this ? ownShared : Root.SharedProps;

		/// <summary>The popup menu this instance sits in, if any.</summary>
		public PopupMenuTool OwningMenu => OwnerCollection?.OwnerTool as PopupMenuTool;

		public override string ToString() { return Key; }
	}

	public class ToolUIElement : UIElement
	{
		public ToolUIElement(ToolBase tool) : base(null) { context = tool; Tool = tool; }
		public ToolBase Tool { get; }
	}

	public class ButtonTool : ToolBase
	{
		public ButtonTool(string key) : base(key) { }
	}

	public class LabelTool : ToolBase
	{
		public LabelTool(string key) : base(key) { }
	}

	public class OptionSet
	{
		public OptionSet(string key) { Key = key; }
		public string Key { get; }
		public bool AllowAllUp { get; set; } = true;
	}

	public class OptionSetsCollection : IEnumerable
	{
		private readonly List<OptionSet> list = new List<OptionSet>();
		public OptionSet this[string key] => list.Find(o => string.Equals(o.Key, key, StringComparison.OrdinalIgnoreCase));
		public void Add(OptionSet set) { list.Add(set); }
		public OptionSet Add(string key) { OptionSet o = new OptionSet(key); list.Add(o); return o; }
		public IEnumerator GetEnumerator() { return list.GetEnumerator(); }
	}

	public class StateButtonTool : ButtonTool
	{
		public StateButtonTool(string key) : base(key) { }
		public StateButtonTool(string key, string optionSetKey) : base(key) { OptionSetKey = optionSetKey; }

		public StateButtonMenuDisplayStyle MenuDisplayStyle { get; set; }
		public string OptionSetKey { get; set; }

		/// <summary>Checked is shared by every instance; checking one tool of an option set unchecks the others.</summary>
		public bool Checked
		{
			get { return SharedProps.isChecked; }
			set
			{
				SharedProps p = SharedProps;
				if (p.isChecked == value) return;
				p.isChecked = value;
				UltraToolbarsManager m = ToolbarsManager;
				string set = ((StateButtonTool)Root).OptionSetKey ?? OptionSetKey;
				if (value && m != null && set != null)
					foreach (ToolBase t in m.Tools)
						if (t is StateButtonTool s && s != Root && s.OptionSetKey == set)
							s.Checked = false;
				p.OnChanged();
			}
		}
	}

	/// <summary>A tool that drops down a popup.</summary>
	public abstract class PopupToolBase : ToolBase
	{
		internal ToolStripDropDownItem DropItem;
		internal Form Popup;
		protected PopupToolBase(string key) : base(key) { }
		public bool IsOpen => DropItem != null && DropItem.DropDown.Visible || Popup != null && Popup.Visible;
		public event ToolDropdownEventHandler AfterToolCloseup;
		public void ClosePopup() { DropItem?.HideDropDown(); Popup?.Hide(); }
		internal void OnCloseup() { AfterToolCloseup?.Invoke(ToolbarsManager, new ToolDropdownEventArgs(this)); }
	}

	public class PopupMenuTool : PopupToolBase
	{
		private ToolsCollection tools;
		public PopupMenuTool(string key) : base(key) { }
		/// <summary>The menu's tools; every instance of the menu shows the root menu's tools.</summary>
		public ToolsCollection Tools
		{
			get
			{
				if (Root != this) return ((PopupMenuTool)Root).Tools;
				return tools ?? (tools = new ToolsCollection { OwnerTool = this });
			}
		}
		public PopupMenuSettings Settings { get; } = new PopupMenuSettings();
		public DropDownArrowStyle DropDownArrowStyle { get; set; }

		public void ShowPopup() { ToolbarsManager?.ShowPopup(Key); }
		public void ShowPopup(Point screenLocation) { ToolbarsManager?.ShowPopup(Key, screenLocation); }
	}

	public class PopupMenuSettings
	{
		public PopupStyle PopupStyle { get; set; }
		public Appearance Appearance { get; set; } = new Appearance();
	}

	public enum PopupStyle { Default, Menu, Toolbar, Container }

	/// <summary>A combo box tool; its ValueList and selection are shared by every instance.</summary>
	public class ComboBoxTool : ToolBase
	{
		private string text;
		public DropDownStyle DropDownStyle { get; set; }
		public Appearance EditAppearance { get; set; } = new Appearance();
		public int MaxLength { get; set; }
		private ValueList valueList;
		internal int selectedIndex = -1;
		public ComboBoxTool(string key) : base(key) { }

		public ValueList ValueList
		{
			get { return Root != this ? ((ComboBoxTool)Root).ValueList : valueList ?? (valueList = new ValueList()); }
			set { if (Root != this) ((ComboBoxTool)Root).ValueList = value; else valueList = value; }
		}

		public int SelectedIndex
		{
			get { return Root != this ? ((ComboBoxTool)Root).SelectedIndex : selectedIndex; }
			set
			{
				if (Root != this) { ((ComboBoxTool)Root).SelectedIndex = value; return; }
				if (selectedIndex == value) return;
				selectedIndex = value;
				SharedProps.OnChanged();
				ToolbarsManager?.OnToolValueChanged(this);
			}
		}

		public ValueListItem SelectedItem
		{
			get { int i = SelectedIndex; return i >= 0 && i < ValueList.ValueListItems.Count ? ValueList.ValueListItems[i] : null; }
			set { SelectedIndex = value == null ? -1 : ValueList.ValueListItems.IndexOf(value); }
		}

		public object Value
		{
			get { return SelectedItem?.DataValue; }
			set
			{
				int index = -1;
				for (int i = 0; i < ValueList.ValueListItems.Count; i++)
					if (Equals(ValueList.ValueListItems[i].DataValue, value)) { index = i; break; }
				SelectedIndex = index;
			}
		}

		/// <summary>The selected item's text, or the typed text of an editable combo.</summary>
		public string Text
		{
			get { return SelectedItem?.DisplayText ?? text ?? ""; }
			set { text = value; SharedProps.OnChanged(); ToolbarsManager?.OnToolValueChanged(this); }
		}
	}

	public class FontListTool : ComboBoxTool
	{
		public FontListTool(string key) : base(key)
		{
			foreach (FontFamily f in FontFamily.Families)
				ValueList.ValueListItems.Add(f.Name, f.Name);
		}
	}

	public class ControlContainerTool : ToolBase
	{
		public ControlContainerTool(string key) : base(key) { }
		public Control Control { get; set; }
		public bool CanSetWidth { get; set; }
	}

	public class PopupControlContainerTool : PopupToolBase
	{
		public PopupControlContainerTool(string key) : base(key) { }
		public Control Control { get; set; }
		public DropDownArrowStyle DropDownArrowStyle { get; set; }
	}

	public class PopupColorPickerTool : PopupToolBase
	{
		public PopupColorPickerTool(string key) : base(key) { }
		public Color SelectedColor { get; set; }
		public DropDownArrowStyle DropDownArrowStyle { get; set; }
	}

	/// <summary>A list of tools by index or key. The manager's list holds the root tools; toolbars and menus hold instances.</summary>
	public class ToolsCollection : IEnumerable
	{
		private readonly List<ToolBase> list = new List<ToolBase>();
		internal ToolBase OwnerTool;
		internal UltraToolbar OwnerToolbar;
		internal UltraToolbarsManager RootOf;
		internal event EventHandler Changed;

		internal UltraToolbarsManager Manager => RootOf ?? OwnerToolbar?.ToolbarsManager ?? OwnerTool?.ToolbarsManager;

		public int Count => list.Count;
		public ToolBase this[int index] => list[index];
		public ToolBase this[string key]
		{
			get
			{
				ToolBase t = Find(key);
				if (t == null) throw new KeyNotFoundException("No tool with key " + key);
				return t;
			}
		}

		internal ToolBase Find(string key) { return list.Find(t => string.Equals(t.Key, key, StringComparison.OrdinalIgnoreCase)); }
		public bool Exists(string key) { return Find(key) != null; }
		public bool Contains(ToolBase tool) { return list.Contains(tool); }
		public int IndexOf(ToolBase tool) { return list.IndexOf(tool); }

		public int Add(ToolBase tool) { Attach(tool); list.Add(tool); Changed?.Invoke(this, EventArgs.Empty); return list.Count - 1; }
		public void AddRange(ToolBase[] tools) { foreach (ToolBase t in tools) { Attach(t); list.Add(t); } Changed?.Invoke(this, EventArgs.Empty); }
		public void Insert(int index, ToolBase tool) { Attach(tool); list.Insert(index, tool); Changed?.Invoke(this, EventArgs.Empty); }
		public void Remove(ToolBase tool) { if (list.Remove(tool)) { tool.OwnerCollection = null; Changed?.Invoke(this, EventArgs.Empty); } }
		public void RemoveAt(int index) { Remove(list[index]); }
		public void Clear() { foreach (ToolBase t in list) t.OwnerCollection = null; list.Clear(); Changed?.Invoke(this, EventArgs.Empty); }

		/// <summary>Adds an instance of the manager's root tool with this key.</summary>
		private ToolBase AddTool(string key)
		{
			// AddTool is private in this stub, unlike Infragistics, where
			// ToolsCollection.AddTool(key) is public. Here it is reached only through
			// AddToolRange, and it creates the instance by calling the root tool's type's (string
			// key) constructor.
			ToolBase root = Manager?.Tools.Find(key);
			if (root == null) throw new KeyNotFoundException("No root tool with key " + key);
			ToolBase instance = (ToolBase)Activator.CreateInstance(root.GetType(), key);
			Add(instance);
			return instance;
		}

		public void AddToolRange(string[] keys) { foreach (string k in keys) AddTool(k); }

		private void Attach(ToolBase tool) { tool.OwnerCollection = this; }
		public IEnumerator GetEnumerator() { return list.ToArray().GetEnumerator(); }
	}

	public class RootToolsCollection : ToolsCollection { }
}
