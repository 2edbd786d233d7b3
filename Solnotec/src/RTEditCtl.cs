/*
 * Rich-text editing panel: a RichTextBox under a single docked toolbar whose buttons and dropdowns
 * format the current selection. The constructor finds each formatting tool by its key and stores
 * it in a typed field. Clicks go to tlbMgr_ToolClick and closed dropdowns to
 * tlbMgr_AfterToolCloseup, and both act through the public formatting properties. Those properties
 * rebuild curFont from its current style and write it to the selection. Information flows back the
 * other way in rtfText_SelectionChanged, which reads the selection into curFont and updates tool
 * state with toolbar events switched off so the update does not loop back as a click.
 */
using System;
using System.Resources;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Diagnostics;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;

namespace Solnotec
{
	/// <summary>
	/// Editing panel that pairs a RichTextBox with one toolbar. curFont and curColor hold the
	/// formatting last applied or read from the selection, and the toolbar state is kept in step
	/// with them.
	/// </summary>
	public class RTEditCtl : System.Windows.Forms.UserControl
	{
		#region Private Properties
		private FontListTool	toolFont;
		private ComboBoxTool	toolSize;
		private PopupColorPickerTool toolColor;
		private StateButtonTool toolBold;
		private StateButtonTool toolItalic;
		private StateButtonTool toolUnderline;
		private StateButtonTool toolLeft;
		private StateButtonTool toolCenter;
		private StateButtonTool toolRight;
		private StateButtonTool toolBullets;
		private System.Drawing.Font	curFont;
		private System.Drawing.Color curColor;
		private System.Windows.Forms.RichTextBox rtfText;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager tlbRTEdit;
		private UltraToolbarsDockArea _RTEditCtl_Toolbars_Dock_Area_Left;
		private UltraToolbarsDockArea _RTEditCtl_Toolbars_Dock_Area_Right;
		private UltraToolbarsDockArea _RTEditCtl_Toolbars_Dock_Area_Top;
		private UltraToolbarsDockArea _RTEditCtl_Toolbars_Dock_Area_Bottom;
		private System.Windows.Forms.Panel panel1;
		private System.ComponentModel.IContainer components;
		
		/// <summary>
		/// Static map from tool key to the index used by the constructor's switch. The Cut, Copy
		/// and Paste keys are absent, so those tools get no typed field.
		/// </summary>
		static Hashtable _names;
		/// <summary>
		/// Built lazily by the first tool click and shared by all instances. Its indexes 0 to 2
		/// mean Cut, Copy and Paste, unlike _names, so the two tables cannot be swapped.
		/// </summary>
		static Hashtable _names2;
		#endregion


		#region Constructor
		public RTEditCtl()
		{
			// Built by the first instance and then shared by every instance. The index values must
			// match the switch cases below.
			if (_names == null)
			{
				// Initial capacity 20 with load factor 0.5 for ten entries.
				_names = new Hashtable(20, 0.5f);
				_names.Add("Font", 0);
				_names.Add("FontSize", 1);
				_names.Add("Color", 2);
				_names.Add("Bold", 3);
				_names.Add("Italic", 4);
				_names.Add("Underline", 5);
				_names.Add("Left", 6);
				_names.Add("Center", 7);
				_names.Add("Right", 8);
				_names.Add("Bullets", 9);
			}
			// Set before InitializeComponent, so curColor is black until a colour is chosen.
			// OnLoad then pushes this value to the selection.
			curColor = System.Drawing.Color.Black;
			InitializeComponent();
			
			// Get a reference to the individual tools by their Key.
			ToolBase tool;
			// Walks the manager-level tool collection, the shared root tools added by
			// InitializeComponent. It does not walk the instances on the "Edit Tools" toolbar.
			foreach (ToolBase tempLoopVar_tool in tlbRTEdit.Tools)
			{
				tool = tempLoopVar_tool;
				string key;
				object index;
				// Tools whose key is not in _names (Cut, Copy, Paste, ReadOnly) are skipped. A
				// keyed tool of the wrong type leaves its field null because of the "as" cast.
				if ((key = tool.Key) != null && (index = _names[key]) != null)
				{
					switch ((int)index)
					{
						case 0: 
							toolFont = tool as FontListTool;
							break;
						case 1: 
							toolSize = tool as ComboBoxTool;
							break;
						case 2: 
							toolColor = tool as PopupColorPickerTool;
							break;
						case 3: 
							toolBold = tool as StateButtonTool;
							break;
						case 4: 
							toolItalic = tool as StateButtonTool;
							break;
						case 5: 
							toolUnderline = tool as StateButtonTool;
							break;
						case 6: 
							toolLeft = tool as StateButtonTool;
							break;
						case 7: 
							toolCenter = tool as StateButtonTool;
							break;
						case 8: 
							toolRight = tool as StateButtonTool;
							break;
						case 9: 
							toolBullets = tool as StateButtonTool;
							break;
					}
				}
			}
			
			// The preference font is applied only at run time, not in the designer.
			if (!DesignMode  &&  !Settings.InDesignMode)
				this.curFont = rtfText.Font = App.Preferences.NoteFont;
			// Cleared after the font and text are set up, so the panel starts unmodified even if
			// those steps raised TextChanged.
			this.rtfText.Modified = false;
		}

		/// <summary>
		/// Disposes the designer container, which owns the toolbars manager, and then the Font
		/// object currently held in curFont.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				if (components != null) 
					components.Dispose();
				if (curFont != null)
					curFont.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion
		

		#region Windows Forms Designer generated code
		/// <summary>
		/// Each tool is created twice: once as an instance placed on the "Edit Tools" toolbar and
		/// once as a root tool with the same key in tlbRTEdit.Tools. Captions, images, shortcuts
		/// and tags are set on the root tools, while widths and group breaks are set on the toolbar
		/// instances. The font-size dropdown is an editable combo offering 8 to 72. The handlers
		/// for ToolClick, AfterToolCloseup, TextChanged, LinkClicked and SelectionChanged are
		/// attached here.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			Infragistics.Win.UltraWinToolbars.UltraToolbar _RTEditCtl_Toolbars_0 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("Edit Tools");
			Infragistics.Win.UltraWinToolbars.ButtonTool _RTEditCtl_Toolbars_0_Tools_0 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Cut");
			Infragistics.Win.UltraWinToolbars.ButtonTool _RTEditCtl_Toolbars_0_Tools_1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Copy");
			Infragistics.Win.UltraWinToolbars.ButtonTool _RTEditCtl_Toolbars_0_Tools_2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Paste");
			Infragistics.Win.UltraWinToolbars.FontListTool _RTEditCtl_Toolbars_0_Tools_3 = new Infragistics.Win.UltraWinToolbars.FontListTool("Font");
			Infragistics.Win.UltraWinToolbars.ComboBoxTool _RTEditCtl_Toolbars_0_Tools_4 = new Infragistics.Win.UltraWinToolbars.ComboBoxTool("FontSize");
			Infragistics.Win.UltraWinToolbars.PopupColorPickerTool _RTEditCtl_Toolbars_0_Tools_5 = new Infragistics.Win.UltraWinToolbars.PopupColorPickerTool("Color");
			Infragistics.Win.UltraWinToolbars.StateButtonTool _RTEditCtl_Toolbars_0_Tools_6 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Bold", "");
			Infragistics.Win.UltraWinToolbars.StateButtonTool _RTEditCtl_Toolbars_0_Tools_7 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Italic", "");
			Infragistics.Win.UltraWinToolbars.StateButtonTool _RTEditCtl_Toolbars_0_Tools_8 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Underline", "");
			Infragistics.Win.UltraWinToolbars.StateButtonTool _RTEditCtl_Toolbars_0_Tools_9 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Left", "");
			Infragistics.Win.UltraWinToolbars.StateButtonTool _RTEditCtl_Toolbars_0_Tools_10 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Center", "");
			Infragistics.Win.UltraWinToolbars.StateButtonTool _RTEditCtl_Toolbars_0_Tools_11 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Right", "");
			Infragistics.Win.UltraWinToolbars.StateButtonTool _RTEditCtl_Toolbars_0_Tools_12 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Bullets", "");
			Infragistics.Win.UltraWinToolbars.LabelTool _RTEditCtl_Toolbars_0_Tools_13 = new Infragistics.Win.UltraWinToolbars.LabelTool("ReadOnly");
			Infragistics.Win.UltraWinToolbars.ButtonTool _RTEditCtl_Toolbars_0_Tools_14 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Cut");
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(RTEditCtl));
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool _RTEditCtl_Toolbars_0_Tools_15 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Copy");
			Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool _RTEditCtl_Toolbars_0_Tools_16 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Paste");
			Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.FontListTool _RTEditCtl_Toolbars_0_Tools_17 = new Infragistics.Win.UltraWinToolbars.FontListTool("Font");
			Infragistics.Win.UltraWinToolbars.ComboBoxTool _RTEditCtl_Toolbars_0_Tools_18 = new Infragistics.Win.UltraWinToolbars.ComboBoxTool("FontSize");
			Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
			Infragistics.Win.ValueList _RTEditCtl_Toolbars_0_Tools_18_ValueList = new Infragistics.Win.ValueList(0);
			Infragistics.Win.ValueListItem valueListItem1 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem2 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem3 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem4 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem5 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem6 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem7 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem8 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem9 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem10 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem11 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem12 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem13 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem14 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem15 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem16 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.UltraWinToolbars.PopupColorPickerTool _RTEditCtl_Toolbars_0_Tools_19 = new Infragistics.Win.UltraWinToolbars.PopupColorPickerTool("Color");
			Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.StateButtonTool _RTEditCtl_Toolbars_0_Tools_20 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Bold", "");
			Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.StateButtonTool _RTEditCtl_Toolbars_0_Tools_21 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Italic", "");
			Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.StateButtonTool _RTEditCtl_Toolbars_0_Tools_22 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Underline", "");
			Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.StateButtonTool _RTEditCtl_Toolbars_0_Tools_23 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Left", "");
			Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.StateButtonTool _RTEditCtl_Toolbars_0_Tools_24 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Center", "");
			Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.StateButtonTool _RTEditCtl_Toolbars_0_Tools_25 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Right", "");
			Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.StateButtonTool _RTEditCtl_Toolbars_0_Tools_26 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Bullets", "");
			Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.LabelTool _RTEditCtl_Toolbars_0_Tools_27 = new Infragistics.Win.UltraWinToolbars.LabelTool("ReadOnly");
			Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
			this.tlbRTEdit = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
			this._RTEditCtl_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._RTEditCtl_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._RTEditCtl_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._RTEditCtl_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this.rtfText = new System.Windows.Forms.RichTextBox();
			this.panel1 = new System.Windows.Forms.Panel();
			((System.ComponentModel.ISupportInitialize)(this.tlbRTEdit)).BeginInit();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// tlbRTEdit
			// 
			this.tlbRTEdit.DesignerFlags = 1;
			this.tlbRTEdit.DockWithinContainer = this;
			this.tlbRTEdit.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tlbRTEdit.LockToolbars = true;
			this.tlbRTEdit.ShowFontNamesInFont = false;
			this.tlbRTEdit.ShowFullMenusDelay = 500;
			this.tlbRTEdit.ShowShortcutsInToolTips = true;
			this.tlbRTEdit.Style = Infragistics.Win.UltraWinToolbars.ToolbarStyle.OfficeXP;
			_RTEditCtl_Toolbars_0.DockedColumn = 0;
			_RTEditCtl_Toolbars_0.DockedRow = 0;
			_RTEditCtl_Toolbars_0.Settings.FillEntireRow = Infragistics.Win.DefaultableBoolean.True;
			_RTEditCtl_Toolbars_0.Text = "Edit Tools";
			_RTEditCtl_Toolbars_0_Tools_3.InstanceProps.IsFirstInGroup = true;
			_RTEditCtl_Toolbars_0_Tools_3.InstanceProps.Width = 97;
			_RTEditCtl_Toolbars_0_Tools_4.InstanceProps.Width = 50;
			_RTEditCtl_Toolbars_0_Tools_9.InstanceProps.IsFirstInGroup = true;
			_RTEditCtl_Toolbars_0.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
																					 _RTEditCtl_Toolbars_0_Tools_0,
																					 _RTEditCtl_Toolbars_0_Tools_1,
																					 _RTEditCtl_Toolbars_0_Tools_2,
																					 _RTEditCtl_Toolbars_0_Tools_3,
																					 _RTEditCtl_Toolbars_0_Tools_4,
																					 _RTEditCtl_Toolbars_0_Tools_5,
																					 _RTEditCtl_Toolbars_0_Tools_6,
																					 _RTEditCtl_Toolbars_0_Tools_7,
																					 _RTEditCtl_Toolbars_0_Tools_8,
																					 _RTEditCtl_Toolbars_0_Tools_9,
																					 _RTEditCtl_Toolbars_0_Tools_10,
																					 _RTEditCtl_Toolbars_0_Tools_11,
																					 _RTEditCtl_Toolbars_0_Tools_12,
																					 _RTEditCtl_Toolbars_0_Tools_13});
			this.tlbRTEdit.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {_RTEditCtl_Toolbars_0});
			this.tlbRTEdit.ToolbarSettings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
			this.tlbRTEdit.ToolbarSettings.AllowDockBottom = Infragistics.Win.DefaultableBoolean.False;
			this.tlbRTEdit.ToolbarSettings.AllowDockLeft = Infragistics.Win.DefaultableBoolean.False;
			this.tlbRTEdit.ToolbarSettings.AllowDockRight = Infragistics.Win.DefaultableBoolean.False;
			this.tlbRTEdit.ToolbarSettings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
			appearance1.Image = ((object)(resources.GetObject("appearance1.Image")));
			_RTEditCtl_Toolbars_0_Tools_14.SharedProps.AppearancesLarge.PressedAppearanceOnToolbar = appearance1;
			appearance2.Image = ((object)(resources.GetObject("appearance2.Image")));
			appearance2.ThemedElementAlpha = Infragistics.Win.Alpha.Transparent;
			_RTEditCtl_Toolbars_0_Tools_14.SharedProps.AppearancesSmall.Appearance = appearance2;
			_RTEditCtl_Toolbars_0_Tools_14.SharedProps.Caption = "Cut";
			_RTEditCtl_Toolbars_0_Tools_14.SharedProps.CustomizerDescription = "Customize";
			_RTEditCtl_Toolbars_0_Tools_14.SharedProps.Spring = true;
			_RTEditCtl_Toolbars_0_Tools_14.SharedProps.Tag = 0;
			_RTEditCtl_Toolbars_0_Tools_14.SharedProps.ToolTipText = "Cut";
			appearance3.Image = ((object)(resources.GetObject("appearance3.Image")));
			_RTEditCtl_Toolbars_0_Tools_15.SharedProps.AppearancesSmall.Appearance = appearance3;
			_RTEditCtl_Toolbars_0_Tools_15.SharedProps.Caption = "Copy";
			_RTEditCtl_Toolbars_0_Tools_15.SharedProps.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageAndText;
			_RTEditCtl_Toolbars_0_Tools_15.SharedProps.Spring = true;
			_RTEditCtl_Toolbars_0_Tools_15.SharedProps.Tag = 1;
			_RTEditCtl_Toolbars_0_Tools_15.SharedProps.ToolTipText = "Copy";
			appearance4.Image = ((object)(resources.GetObject("appearance4.Image")));
			_RTEditCtl_Toolbars_0_Tools_16.SharedProps.AppearancesSmall.Appearance = appearance4;
			_RTEditCtl_Toolbars_0_Tools_16.SharedProps.Caption = "Paste";
			_RTEditCtl_Toolbars_0_Tools_16.SharedProps.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageAndText;
			_RTEditCtl_Toolbars_0_Tools_16.SharedProps.Spring = true;
			_RTEditCtl_Toolbars_0_Tools_16.SharedProps.Tag = 2;
			_RTEditCtl_Toolbars_0_Tools_16.SharedProps.ToolTipText = "Paste";
			_RTEditCtl_Toolbars_0_Tools_17.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
			_RTEditCtl_Toolbars_0_Tools_17.MaxLength = 40;
			_RTEditCtl_Toolbars_0_Tools_17.SharedProps.Caption = "Font";
			_RTEditCtl_Toolbars_0_Tools_17.SharedProps.Tag = 3;
			_RTEditCtl_Toolbars_0_Tools_18.DropDownStyle = Infragistics.Win.DropDownStyle.DropDown;
			appearance5.TextHAlignAsString = "Left";
			_RTEditCtl_Toolbars_0_Tools_18.EditAppearance = appearance5;
			_RTEditCtl_Toolbars_0_Tools_18.SharedProps.Caption = "FontSize";
			_RTEditCtl_Toolbars_0_Tools_18.SharedProps.Tag = 4;
			_RTEditCtl_Toolbars_0_Tools_18.SharedProps.ToolTipText = "Font Size";
			valueListItem1.DataValue = 8;
			valueListItem2.DataValue = 9;
			valueListItem3.DataValue = 10;
			valueListItem4.DataValue = 11;
			valueListItem5.DataValue = 12;
			valueListItem6.DataValue = 14;
			valueListItem7.DataValue = 16;
			valueListItem8.DataValue = 18;
			valueListItem9.DataValue = 20;
			valueListItem10.DataValue = 22;
			valueListItem11.DataValue = 24;
			valueListItem12.DataValue = 26;
			valueListItem13.DataValue = 28;
			valueListItem14.DataValue = 36;
			valueListItem15.DataValue = 48;
			valueListItem16.DataValue = 72;
			_RTEditCtl_Toolbars_0_Tools_18_ValueList.ValueListItems.Add(valueListItem1);
			_RTEditCtl_Toolbars_0_Tools_18_ValueList.ValueListItems.Add(valueListItem2);
			_RTEditCtl_Toolbars_0_Tools_18_ValueList.ValueListItems.Add(valueListItem3);
			_RTEditCtl_Toolbars_0_Tools_18_ValueList.ValueListItems.Add(valueListItem4);
			_RTEditCtl_Toolbars_0_Tools_18_ValueList.ValueListItems.Add(valueListItem5);
			_RTEditCtl_Toolbars_0_Tools_18_ValueList.ValueListItems.Add(valueListItem6);
			_RTEditCtl_Toolbars_0_Tools_18_ValueList.ValueListItems.Add(valueListItem7);
			_RTEditCtl_Toolbars_0_Tools_18_ValueList.ValueListItems.Add(valueListItem8);
			_RTEditCtl_Toolbars_0_Tools_18_ValueList.ValueListItems.Add(valueListItem9);
			_RTEditCtl_Toolbars_0_Tools_18_ValueList.ValueListItems.Add(valueListItem10);
			_RTEditCtl_Toolbars_0_Tools_18_ValueList.ValueListItems.Add(valueListItem11);
			_RTEditCtl_Toolbars_0_Tools_18_ValueList.ValueListItems.Add(valueListItem12);
			_RTEditCtl_Toolbars_0_Tools_18_ValueList.ValueListItems.Add(valueListItem13);
			_RTEditCtl_Toolbars_0_Tools_18_ValueList.ValueListItems.Add(valueListItem14);
			_RTEditCtl_Toolbars_0_Tools_18_ValueList.ValueListItems.Add(valueListItem15);
			_RTEditCtl_Toolbars_0_Tools_18_ValueList.ValueListItems.Add(valueListItem16);
			_RTEditCtl_Toolbars_0_Tools_18.ValueList = _RTEditCtl_Toolbars_0_Tools_18_ValueList;
			appearance6.Image = ((object)(resources.GetObject("appearance6.Image")));
			_RTEditCtl_Toolbars_0_Tools_19.SharedProps.AppearancesSmall.Appearance = appearance6;
			_RTEditCtl_Toolbars_0_Tools_19.SharedProps.Caption = "FontColor";
			_RTEditCtl_Toolbars_0_Tools_19.SharedProps.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageAndText;
			_RTEditCtl_Toolbars_0_Tools_19.SharedProps.Tag = 5;
			_RTEditCtl_Toolbars_0_Tools_19.SharedProps.ToolTipText = "Font Color";
			appearance7.Image = ((object)(resources.GetObject("appearance7.Image")));
			_RTEditCtl_Toolbars_0_Tools_20.SharedProps.AppearancesSmall.Appearance = appearance7;
			_RTEditCtl_Toolbars_0_Tools_20.SharedProps.Caption = "Bold";
			_RTEditCtl_Toolbars_0_Tools_20.SharedProps.Shortcut = ((System.Windows.Forms.Shortcut)(System.Windows.Forms.Shortcut.CtrlB));
			_RTEditCtl_Toolbars_0_Tools_20.SharedProps.ToolTipText = "Bold";
			appearance8.Image = ((object)(resources.GetObject("appearance8.Image")));
			_RTEditCtl_Toolbars_0_Tools_21.SharedProps.AppearancesSmall.Appearance = appearance8;
			_RTEditCtl_Toolbars_0_Tools_21.SharedProps.Caption = "Italic";
			_RTEditCtl_Toolbars_0_Tools_21.SharedProps.Shortcut = ((System.Windows.Forms.Shortcut)(System.Windows.Forms.Shortcut.CtrlI));
			_RTEditCtl_Toolbars_0_Tools_21.SharedProps.ToolTipText = "Italic";
			appearance9.Image = ((object)(resources.GetObject("appearance9.Image")));
			_RTEditCtl_Toolbars_0_Tools_22.SharedProps.AppearancesSmall.Appearance = appearance9;
			_RTEditCtl_Toolbars_0_Tools_22.SharedProps.Caption = "Underline";
			_RTEditCtl_Toolbars_0_Tools_22.SharedProps.Shortcut = ((System.Windows.Forms.Shortcut)(System.Windows.Forms.Shortcut.CtrlU));
			_RTEditCtl_Toolbars_0_Tools_22.SharedProps.ToolTipText = "Underline";
			appearance10.Image = ((object)(resources.GetObject("appearance10.Image")));
			_RTEditCtl_Toolbars_0_Tools_23.SharedProps.AppearancesSmall.Appearance = appearance10;
			_RTEditCtl_Toolbars_0_Tools_23.SharedProps.Caption = "Left";
			appearance11.Image = ((object)(resources.GetObject("appearance11.Image")));
			_RTEditCtl_Toolbars_0_Tools_24.SharedProps.AppearancesSmall.Appearance = appearance11;
			_RTEditCtl_Toolbars_0_Tools_24.SharedProps.Caption = "Center";
			appearance12.Image = ((object)(resources.GetObject("appearance12.Image")));
			_RTEditCtl_Toolbars_0_Tools_25.SharedProps.AppearancesSmall.Appearance = appearance12;
			_RTEditCtl_Toolbars_0_Tools_25.SharedProps.Caption = "Right";
			appearance13.Image = ((object)(resources.GetObject("appearance13.Image")));
			_RTEditCtl_Toolbars_0_Tools_26.SharedProps.AppearancesSmall.Appearance = appearance13;
			_RTEditCtl_Toolbars_0_Tools_26.SharedProps.Caption = "Bullets";
			_RTEditCtl_Toolbars_0_Tools_26.SharedProps.ToolTipText = "Bullets";
			appearance14.FontData.BoldAsString = "True";
			appearance14.TextHAlignAsString = "Center";
			_RTEditCtl_Toolbars_0_Tools_27.SharedProps.AppearancesSmall.Appearance = appearance14;
			_RTEditCtl_Toolbars_0_Tools_27.SharedProps.Caption = "ReadOnly";
			_RTEditCtl_Toolbars_0_Tools_27.SharedProps.ToolTipText = "The contents cannot be edited";
			this.tlbRTEdit.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
																			  _RTEditCtl_Toolbars_0_Tools_14,
																			  _RTEditCtl_Toolbars_0_Tools_15,
																			  _RTEditCtl_Toolbars_0_Tools_16,
																			  _RTEditCtl_Toolbars_0_Tools_17,
																			  _RTEditCtl_Toolbars_0_Tools_18,
																			  _RTEditCtl_Toolbars_0_Tools_19,
																			  _RTEditCtl_Toolbars_0_Tools_20,
																			  _RTEditCtl_Toolbars_0_Tools_21,
																			  _RTEditCtl_Toolbars_0_Tools_22,
																			  _RTEditCtl_Toolbars_0_Tools_23,
																			  _RTEditCtl_Toolbars_0_Tools_24,
																			  _RTEditCtl_Toolbars_0_Tools_25,
																			  _RTEditCtl_Toolbars_0_Tools_26,
																			  _RTEditCtl_Toolbars_0_Tools_27});
			this.tlbRTEdit.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.tlbMgr_ToolClick);
			this.tlbRTEdit.AfterToolCloseup += new Infragistics.Win.UltraWinToolbars.ToolDropdownEventHandler(this.tlbMgr_AfterToolCloseup);
			// 
			// _RTEditCtl_Toolbars_Dock_Area_Left
			// 
			this._RTEditCtl_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._RTEditCtl_Toolbars_Dock_Area_Left.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(158)), ((System.Byte)(190)), ((System.Byte)(245)));
			this._RTEditCtl_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
			this._RTEditCtl_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
			this._RTEditCtl_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 51);
			this._RTEditCtl_Toolbars_Dock_Area_Left.Name = "_RTEditCtl_Toolbars_Dock_Area_Left";
			this._RTEditCtl_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 178);
			this._RTEditCtl_Toolbars_Dock_Area_Left.ToolbarsManager = this.tlbRTEdit;
			// 
			// _RTEditCtl_Toolbars_Dock_Area_Right
			// 
			this._RTEditCtl_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._RTEditCtl_Toolbars_Dock_Area_Right.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(158)), ((System.Byte)(190)), ((System.Byte)(245)));
			this._RTEditCtl_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
			this._RTEditCtl_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
			this._RTEditCtl_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(734, 51);
			this._RTEditCtl_Toolbars_Dock_Area_Right.Name = "_RTEditCtl_Toolbars_Dock_Area_Right";
			this._RTEditCtl_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 178);
			this._RTEditCtl_Toolbars_Dock_Area_Right.ToolbarsManager = this.tlbRTEdit;
			// 
			// _RTEditCtl_Toolbars_Dock_Area_Top
			// 
			this._RTEditCtl_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._RTEditCtl_Toolbars_Dock_Area_Top.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(158)), ((System.Byte)(190)), ((System.Byte)(245)));
			this._RTEditCtl_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
			this._RTEditCtl_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
			this._RTEditCtl_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
			this._RTEditCtl_Toolbars_Dock_Area_Top.Name = "_RTEditCtl_Toolbars_Dock_Area_Top";
			this._RTEditCtl_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(734, 26);
			this._RTEditCtl_Toolbars_Dock_Area_Top.ToolbarsManager = this.tlbRTEdit;
			// 
			// _RTEditCtl_Toolbars_Dock_Area_Bottom
			// 
			this._RTEditCtl_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._RTEditCtl_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(158)), ((System.Byte)(190)), ((System.Byte)(245)));
			this._RTEditCtl_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
			this._RTEditCtl_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
			this._RTEditCtl_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 229);
			this._RTEditCtl_Toolbars_Dock_Area_Bottom.Name = "_RTEditCtl_Toolbars_Dock_Area_Bottom";
			this._RTEditCtl_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(734, 0);
			this._RTEditCtl_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.tlbRTEdit;
			// 
			// rtfText
			// 
			this.rtfText.AcceptsTab = true;
			this.rtfText.AllowDrop = true;
			this.rtfText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.rtfText.AutoWordSelection = true;
			this.rtfText.Location = new System.Drawing.Point(2, 0);
			this.rtfText.Name = "rtfText";
			this.rtfText.Size = new System.Drawing.Size(730, 199);
			this.rtfText.TabIndex = 0;
			this.rtfText.Text = "";
			this.rtfText.TextChanged += new System.EventHandler(this.rtfText_TextChanged);
			this.rtfText.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.rtfText_LinkClicked);
			this.rtfText.SelectionChanged += new System.EventHandler(this.rtfText_SelectionChanged);
			// 
			// panel1
			// 
			this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.panel1.Controls.Add(this.rtfText);
			this.panel1.Location = new System.Drawing.Point(0, 28);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(733, 200);
			this.panel1.TabIndex = 10;
			// 
			// RTEditCtl
			// 
			this.Controls.Add(this.panel1);
			this.Controls.Add(this._RTEditCtl_Toolbars_Dock_Area_Left);
			this.Controls.Add(this._RTEditCtl_Toolbars_Dock_Area_Right);
			this.Controls.Add(this._RTEditCtl_Toolbars_Dock_Area_Top);
			this.Controls.Add(this._RTEditCtl_Toolbars_Dock_Area_Bottom);
			this.Name = "RTEditCtl";
			this.Size = new System.Drawing.Size(734, 229);
			((System.ComponentModel.ISupportInitialize)(this.tlbRTEdit)).EndInit();
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion


		#region Properties
		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string Rtf
		{
			get
			{
				// An empty box still holds an RTF header, so empty text is reported as an empty
				// string instead.
				return rtfText.TextLength == 0 ? string.Empty : rtfText.Rtf;
			}
			set {rtfText.Rtf = value;}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public string FontFamily
		{
			// Reads curFont, not the selection. For a selection with mixed fonts it reports the
			// last font seen or applied.
			get {return curFont.FontFamily.Name;}
			// Keeps the current size and style and changes only the family. Size below works the
			// same way.
			set {rtfText.SelectionFont = curFont = new System.Drawing.Font(value, curFont.Size, curFont.Style);}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public float FontSize
		{
			get {return curFont.Size;}
			set {rtfText.SelectionFont = curFont = new System.Drawing.Font(curFont.FontFamily, value, curFont.Style);}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public System.Drawing.Color FontColor
		{
			get {return curColor;}
			// Chained assignment: the selection colour is set first, then curColor takes the same
			// value.
			set {curColor = rtfText.SelectionColor = value;}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public bool Bold
		{
			get {return curFont.Bold;}
			// The new style comes from curFont, so the other style bits stay as they are. For
			// example, Bold|Italic XOR Bold gives Italic.
			set
			{
				// Compares against the selection, not curFont, and applies the new font only when
				// they differ.
				if (rtfText.SelectionFont == null  ||  rtfText.SelectionFont.Bold != value)
				{
					if (value)
						curFont = new System.Drawing.Font(curFont, curFont.Style | System.Drawing.FontStyle.Bold);
					else
						curFont = new System.Drawing.Font(curFont, curFont.Style ^ System.Drawing.FontStyle.Bold);
					rtfText.SelectionFont = curFont;
				}
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public bool Italic
		{
			get {return curFont.Italic;}
			// Works the same way as Bold, using the Italic bit of the style.
			set
			{
				if (rtfText.SelectionFont == null  ||  rtfText.SelectionFont.Italic != value)
				{
					if (value)
						curFont = new System.Drawing.Font(curFont, curFont.Style | System.Drawing.FontStyle.Italic);
					else
						curFont = new System.Drawing.Font(curFont, curFont.Style ^ System.Drawing.FontStyle.Italic);
					rtfText.SelectionFont = curFont;
				}
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public bool Underline
		{
			get {return curFont.Underline;}
			set
			{
				// Works the same way as Bold, using the Underline bit of the style.
				if (rtfText.SelectionFont == null  ||  rtfText.SelectionFont.Underline != value)
				{
					if (value)
						curFont = new System.Drawing.Font(curFont, curFont.Style | System.Drawing.FontStyle.Underline);
					else
						curFont = new System.Drawing.Font(curFont, curFont.Style ^ System.Drawing.FontStyle.Underline);
					rtfText.SelectionFont = curFont;
				}
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public bool Strikeout
		{
			// Unlike the other style getters, this one reads the selection instead of curFont.
			get {return rtfText.SelectionFont.Strikeout;}
			set
			{
				// Works the same way as Bold, using the Strikeout bit. Only the getter differs.
				if (rtfText.SelectionFont == null  ||  rtfText.SelectionFont.Strikeout != value)
				{
					if (value)
						curFont = new System.Drawing.Font(curFont, curFont.Style | System.Drawing.FontStyle.Strikeout);
					else
						curFont = new System.Drawing.Font(curFont, curFont.Style ^ System.Drawing.FontStyle.Strikeout);
					rtfText.SelectionFont = curFont;
				}
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public HorizontalAlignment Alignment
		{
			// Goes straight to the selection; curFont and curColor are not involved.
			get {return rtfText.SelectionAlignment;}
			set {rtfText.SelectionAlignment = value;}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public bool Bullets
		{
			// Also a direct pass-through to the selection's bullet state.
			get {return rtfText.SelectionBullet;}
			set {rtfText.SelectionBullet = value;}
		}

		/// <summary>The editor's plain text (the note editor clears or replaces it through this).</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public override string Text
		{
			get {return rtfText.Text;}
			set {rtfText.Text = value;}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public bool Modified
		{
			get {return rtfText.Modified;}
			set {rtfText.Modified = value;}
		}


		/// <summary>
		/// Expose the RichTextBox to clients.
		/// </summary>
		public System.Windows.Forms.RichTextBox RTEdit
		{
			// Edits made through this reference still raise SelectionChanged and TextChanged, so
			// the toolbar and Modified keep tracking them.
			get
			{
				return this.rtfText;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public bool ReadOnly
		{
			get {return rtfText.ReadOnly;}
			set
			{
				rtfText.ReadOnly = value;
				// The label is made visible and enabled after the toolbar-wide call, so it still
				// shows while every other tool is greyed out.
				Util.EnableToolsInToolbar(tlbRTEdit.Toolbars["Edit Tools"], !value);
				tlbRTEdit.Tools["ReadOnly"].SharedProps.Visible = value;
				tlbRTEdit.Tools["ReadOnly"].SharedProps.Enabled = true;
			}
		}
		#endregion
		

		#region Event Handlers
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad (e);
			// Reapplies the stored colour to the selection once the control has loaded.
			this.FontColor = curColor;
		}

		/// <summary>
		/// Cut, Copy and Paste delegate to the RichTextBox. The toolbar buttons with the same keys
		/// call them.
		/// </summary>
		public void Cut()
		{
			this.rtfText.Cut();
		}
		
		public void Copy()
		{
			this.rtfText.Copy();
		}

		public void Paste()
		{
			this.rtfText.Paste();
		}

		private void tlbMgr_ToolClick(object sender, ToolClickEventArgs e)
		{
			if (_names2 == null)
			{
				_names2 = new Hashtable(20, 0.5f);
				_names2.Add("Cut", 0);
				_names2.Add("Copy", 1);
				_names2.Add("Paste", 2);
				_names2.Add("Bold", 3);
				_names2.Add("Italic", 4);
				_names2.Add("Underline", 5);
				_names2.Add("Left", 6);
				_names2.Add("Center", 7);
				_names2.Add("Right", 8);
				_names2.Add("Bullets", 9);
			}
			
			// This stops the Checked changes below from raising ToolClick again. It is turned back
			// on before focus returns to the text.
			this.tlbRTEdit.EventManager.AllEventsEnabled = false;
			try
			{
				string key;
				object index;
				// Font, FontSize and Color are not in this table. Their values are applied when the
				// dropdown closes, in tlbMgr_AfterToolCloseup.
				if ((key = e.Tool.Key) != null && (index = _names2[key]) != null)
				{
					switch ((int)index)
					{
						case 0: 
							this.Cut();
							break;
						case 1: 
							this.Copy();
							break;
						case 2: 
							this.Paste();
							break;
						case 3: 
							// Reads Bold from curFont, which SelectionChanged keeps equal to the
							// selection's font when the selection has a single font.
							this.Bold = !this.Bold;
							break;
						case 4: 
							this.Italic = !this.Italic;
							break;
						case 5: 
							this.Underline = !this.Underline;
							break;
						// The alignment buttons are checked by hand so that exactly one stays checked.
						case 6: 
							this.Alignment = HorizontalAlignment.Left;
							this.toolLeft.Checked = true;
							this.toolCenter.Checked = false;
							this.toolRight.Checked = false;
							break;
						case 7: 
							this.Alignment = HorizontalAlignment.Center;
							this.toolLeft.Checked = false;
							this.toolCenter.Checked = true;
							this.toolRight.Checked = false;
							break;
						case 8: 
							this.Alignment = HorizontalAlignment.Right;
							this.toolLeft.Checked = false;
							this.toolCenter.Checked = false;
							this.toolRight.Checked = true;
							break;
						case 9: 
							// Bullets toggles from the selection's own state, not from curFont.
							this.Bullets = !this.Bullets;
							break;
					}
				}
			}
			finally
			{
				this.tlbRTEdit.EventManager.AllEventsEnabled = true;
			}
			// Runs after events are re-enabled, so typing continues in the text after any toolbar
			// click, including keys that are not in the table.
			rtfText.Focus();
		}

		private void tlbMgr_AfterToolCloseup(object sender, ToolDropdownEventArgs e)
		{
			// Events are switched off so that the property setters below, which can change the
			// selection's font, do not trigger further toolbar events while the tools change.
			this.tlbRTEdit.EventManager.AllEventsEnabled = false;
			switch (e.Tool.Key)
			{
				case "Font": 
					// Takes the dropdown's text as the family name. Size and style come from
					// curFont.
					FontFamily = ((FontListTool)e.Tool).Text;
					break;
				case "FontSize": 
					// A size that does not parse, for example "12pt", is logged and ignored, and
					// the current size stays. Empty text changes nothing.
					try
					{
						string sz = ((ComboBoxTool)e.Tool).Text;
						if (sz != null  &&  sz.Length > 0)
							FontSize = float.Parse(sz);
					}
					catch (Exception ex)
					{
						Trace.WriteLineIf(App.TraceSwitch.TraceError, ex.Message + "\n" + ex.StackTrace, "EXCEPTION");
					}
					break;
				case "Color": 
					// SelectedColor from the picker is applied to the selection and stored in
					// curColor.
					FontColor = ((PopupColorPickerTool)e.Tool).SelectedColor;
					break;
			}
			this.tlbRTEdit.EventManager.AllEventsEnabled = true;
			// Focus goes back to the text box, so the caret is in the text again after a dropdown
			// closes.
			rtfText.Focus();
		}

		/// <summary>
		/// SelectionFont is null when the selection mixes fonts, and the toolbar is then left
		/// unchanged.
		/// </summary>
		private void rtfText_SelectionChanged(object sender, EventArgs e)
		{
			System.Drawing.Font font = rtfText.SelectionFont;
			if (font == null)
				return;
			
			// Events are off while the tools are updated, so setting Checked or Text does not echo
			// back as a click and reformat the selection.
			this.tlbRTEdit.EventManager.AllEventsEnabled = false;
			// Font tools are refreshed only when a different Font object comes back. Colour,
			// alignment and bullets are refreshed on every selection change.
			if (this.curFont != font)
			{
				// The selection's own Font object becomes curFont. The getters on the following
				// lines then read it.
				this.curFont = font;
				this.toolFont.Text = FontFamily;
				// For example, a 10.5 pt font shows as "10.5" with a dot decimal separator. The
				// list items are whole numbers, so such a size is shown only as text.
				this.toolSize.Text = FontSize.ToString();
				this.toolBold.Checked = Bold;
				this.toolItalic.Checked = Italic;
				this.toolUnderline.Checked = Underline;
			}
				
			// FontColor returns curColor, which this method does not read from the selection. The
			// colour tool therefore shows the last colour applied, not the selection's colour.
			this.toolColor.SelectedColor = FontColor;
			
			this.toolLeft.Checked = Alignment == HorizontalAlignment.Left;
			this.toolCenter.Checked = Alignment == HorizontalAlignment.Center;
			this.toolRight.Checked = Alignment == HorizontalAlignment.Right;
			this.toolBullets.Checked = Bullets;

			this.tlbRTEdit.EventManager.AllEventsEnabled = true;
		}

		/// <summary>
		/// Any text change sets Modified, including assigning Rtf, so callers that load content
		/// should reset Modified afterwards.
		/// </summary>
		private void rtfText_TextChanged(object sender, EventArgs e)
		{
			rtfText.Modified = true;
		}

		private void rtfText_LinkClicked(object sender, LinkClickedEventArgs e)
		{
			// Passes the clicked link text to Util.StartProcess, along with an error message and a
			// caption. The message includes the link text.
			Solnotec.Util.StartProcess(e.LinkText, String.Format("Error occurred when opening {0}", e.LinkText), "Open Link");
		}

		#endregion
	}
}
