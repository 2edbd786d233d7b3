// Stand-in for the Infragistics library (UltraWinGrid enums), written from the callers.
using System;

namespace Infragistics.Win.UltraWinGrid
{
	public enum UltraGridAction
	{
		ExitEditMode, EnterEditMode, EnterEditModeAndDropdown, FirstCellInRow, LastCellInRow, PrevCellByTab, NextCellByTab, CommitRow, PrevRow, NextRow, FirstRowInGrid, LastRowInGrid, CancelRowEditModeAndExit, DeactivateCell, AutoRepeatButtonPress, ActivateCell, ToggleRowExpansion, UndoCell, DeleteRows, PageDownRow, PageUpRow,
	}
	public enum Activation { AllowEdit, ActivateOnly, NoEdit, Disabled }
	public enum ColumnStyle { Default, Edit, EditButton, CheckBox, DropDown, Button }
	public enum SelectType { Default, None, Single, Extended, SingleAutoDrag, ExtendedAutoDrag }
	public enum CellDisplayStyle { Default, PlainText }
	public enum SortIndicator { None, Ascending, Descending, Disabled }
	public enum FilterComparisionOperator { Equals, NotEquals, LessThan, LessThanOrEqualTo, GreaterThan, GreaterThanOrEqualTo, Like, NotLike, Match, DoesNotMatch, StartsWith, Contains, EndsWith, DoesNotContain, DoesNotStartWith, DoesNotEndWith }
	public enum FilterLogicalOperator { And, Or }
	[Flags] public enum RowPropertyCategories { None = 0, All = 63 }
	public enum GridEventIds
	{
		GotFocus, InitializeLayout, InitializeRow, AfterSelectChange, BeforeSelectChange, AfterRowActivate, BeforeRowActivate, BeforeRowDeactivate, AfterCellActivate, BeforeCellActivate, CellChange, ClickCellButton, DoubleClickRow, BeforeRowsDeleted, BeforeRowUpdate, BeforeSortChange, AfterPerformAction, SelectionDrag,
	}
	public enum UpdateMode { Default, OnRowChange, OnCellChange, OnUpdate, OnRowChangeOrLostFocus, OnCellChangeOrLostFocus }
	/// <summary>
	/// This stub's ViewStyle has no MultiBand, the value Infragistics uses to show child bands
	/// under their parent rows.
	/// </summary>
	public enum ViewStyle { Default, SingleBand }
	public enum ViewStyleBand { Default, Horizontal, OutlookGroupBy }
	public enum RowLayoutSizing { Default, None }
	public enum AllowColSwapping { Default, NotAllowed }
	public enum AllowColMoving { Default, NotAllowed, WithinBand, WithinGroup }
	public enum AllowColSizing { Default, None, Free }
	public enum AllowAddNew { Default, No, Yes }
	public enum AllowGroupMoving { Default, NotAllowed }
	public enum AllowGroupSwapping { Default, NotAllowed }
	public enum CellClickAction { Default, Edit, EditAndSelectText, RowSelect, CellSelect }
	public enum ScrollStyle { Default, Immediate, Deferred }
	public enum ScrollBounds { ScrollToLastItem, ScrollToFill }
	/// <summary>
	/// Scrollbars here has only Default and Both, while Infragistics also offers None, Horizontal,
	/// Vertical and Automatic.
	/// </summary>
	public enum Scrollbars { Default, Both }
	public enum AutoFitStyle { None, ResizeAllColumns, ExtendLastColumn }
	public enum LoadStyle { PreloadRows, LoadOnDemand }
	public enum RowScrollAction { LineUp, LineDown, PageUp, PageDown, Top, Bottom, FirstRow, LastRow }
	public enum ButtonDisplayStyle { Always, OnMouseEnter }
	public enum HeaderClickAction { Default, SortSingle, SortMulti }
	public enum ColumnSizingArea { Default, EntireColumn }
	public enum SummaryDisplayAreas { Default = 0, None = 1 }
	public enum SupportDataErrorInfo { Default, RowsAndCells }
	public enum FilterClearButtonLocation { Default, RowAndCell }
	public enum FilterEvaluationTrigger { Default, OnCellValueChange }
	public enum FilterUIType { Default, FilterRow }
	public enum RowConnectorStyle { Default, None }
	public enum RowSelectorHeaderStyle { Default, SeparateElement }
	public enum RowSizing { Default, Fixed }
	public enum RowFilterMode { Default, AllRowsInBand }
	public enum RowFilterAction { Default, HideFilteredOutRows }
	public enum TabNavigation { NextCell, NextRow }
	public enum TipStyle { Default, Hide }
}
