// Stand-in for the Infragistics library (UltraWinGrid events and their arguments), written from the callers.
using System;
using System.ComponentModel;
using System.Drawing.Printing;

namespace Infragistics.Win.UltraWinGrid
{
	public delegate void InitializeLayoutEventHandler(object sender, InitializeLayoutEventArgs e);
	public delegate void InitializeRowEventHandler(object sender, InitializeRowEventArgs e);
	public delegate void InitializeGroupByRowEventHandler(object sender, InitializeGroupByRowEventArgs e);
	public delegate void AfterSelectChangeEventHandler(object sender, AfterSelectChangeEventArgs e);
	public delegate void BeforeSelectChangeEventHandler(object sender, BeforeSelectChangeEventArgs e);
	public delegate void RowEventHandler(object sender, RowEventArgs e);
	public delegate void CancelableRowEventHandler(object sender, CancelableRowEventArgs e);
	public delegate void CellEventHandler(object sender, CellEventArgs e);
	public delegate void CancelableCellEventHandler(object sender, CancelableCellEventArgs e);
	public delegate void DoubleClickRowEventHandler(object sender, DoubleClickRowEventArgs e);
	public delegate void BeforeRowsDeletedEventHandler(object sender, BeforeRowsDeletedEventArgs e);
	public delegate void BeforeSortChangeEventHandler(object sender, BeforeSortChangeEventArgs e);
	public delegate void BeforeExitEditModeEventHandler(object sender, BeforeExitEditModeEventArgs e);
	public delegate void AfterUltraGridPerformActionEventHandler(object sender, AfterUltraGridPerformActionEventArgs e);
	public delegate void AfterColPosChangedEventHandler(object sender, AfterColPosChangedEventArgs e);
	public delegate void BeforeRowFilterDropDownEventHandler(object sender, BeforeRowFilterDropDownEventArgs e);
	public delegate void BeforeRowFilterChangedEventHandler(object sender, BeforeRowFilterChangedEventArgs e);
	public delegate void BeforeRowRegionScrollEventHandler(object sender, BeforeRowRegionScrollEventArgs e);
	public delegate void InitializePrintPreviewEventHandler(object sender, CancelablePrintPreviewEventArgs e);
	public delegate void InitializePrintEventHandler(object sender, CancelablePrintEventArgs e);
	public delegate void BeforePrintEventHandler(object sender, CancelablePrintEventArgs e);
	public delegate void InitializeLogicalPrintPageEventHandler(object sender, CancelableLogicalPrintPageEventArgs e);

	public class InitializeLayoutEventArgs : EventArgs
	{
		public InitializeLayoutEventArgs(UltraGridLayout layout) { Layout = layout; }
		public UltraGridLayout Layout { get; private set; }
	}

	public class InitializeRowEventArgs : EventArgs
	{
		public InitializeRowEventArgs(UltraGridRow row, bool reInitialize) { Row = row; ReInitialize = reInitialize; }
		public UltraGridRow Row { get; private set; }
		public bool ReInitialize { get; private set; }
	}

	public class InitializeGroupByRowEventArgs : EventArgs
	{
		public InitializeGroupByRowEventArgs(UltraGridGroupByRow row, bool reInitialize) { Row = row; ReInitialize = reInitialize; }
		public UltraGridGroupByRow Row { get; private set; }
		public bool ReInitialize { get; private set; }
	}

	public class AfterSelectChangeEventArgs : EventArgs
	{
		public AfterSelectChangeEventArgs(Type type) { Type = type; }
		public Type Type { get; private set; }
	}

	public class BeforeSelectChangeEventArgs : CancelEventArgs
	{
		public BeforeSelectChangeEventArgs(Type type, Selected newSelections) { Type = type; NewSelections = newSelections; }
		public Type Type { get; private set; }
		public Selected NewSelections { get; private set; }
	}

	public class RowEventArgs : EventArgs
	{
		public RowEventArgs(UltraGridRow row) { Row = row; }
		public UltraGridRow Row { get; private set; }
	}

	public class CancelableRowEventArgs : CancelEventArgs
	{
		public CancelableRowEventArgs(UltraGridRow row) { Row = row; }
		public UltraGridRow Row { get; private set; }
	}

	public class CellEventArgs : EventArgs
	{
		public CellEventArgs(UltraGridCell cell) { Cell = cell; }
		public UltraGridCell Cell { get; private set; }
	}

	public class CancelableCellEventArgs : CancelEventArgs
	{
		public CancelableCellEventArgs(UltraGridCell cell) { Cell = cell; }
		public UltraGridCell Cell { get; private set; }
	}

	public class DoubleClickRowEventArgs : EventArgs
	{
		public DoubleClickRowEventArgs(UltraGridRow row) { Row = row; }
		public UltraGridRow Row { get; private set; }
	}

	public class BeforeRowsDeletedEventArgs : CancelEventArgs
	{
		public BeforeRowsDeletedEventArgs(UltraGridRow[] rows, bool displayPromptMsg) { Rows = rows; DisplayPromptMsg = displayPromptMsg; }
		public UltraGridRow[] Rows { get; private set; }
		public bool DisplayPromptMsg { get; set; }
	}

	public class BeforeSortChangeEventArgs : CancelEventArgs
	{
		public BeforeSortChangeEventArgs(UltraGridBand band, SortedColumnsCollection sortedColumns) { Band = band; SortedColumns = sortedColumns; }
		public UltraGridBand Band { get; private set; }
		public SortedColumnsCollection SortedColumns { get; private set; }
	}

	public class BeforeExitEditModeEventArgs : CancelEventArgs
	{
		public BeforeExitEditModeEventArgs(bool forceExit, bool cancellingEditOperation) { ForceExit = forceExit; CancellingEditOperation = cancellingEditOperation; }
		public bool ForceExit { get; private set; }
		public bool CancellingEditOperation { get; private set; }
	}

	public class AfterUltraGridPerformActionEventArgs : EventArgs
	{
		public AfterUltraGridPerformActionEventArgs(UltraGridAction action) { UltraGridAction = action; }
		public UltraGridAction UltraGridAction { get; private set; }
	}

	/// <summary>
	/// Only Moved is defined in this stub. The Infragistics enum also names Sized and Swapped.
	/// </summary>
	public enum PosChanged { Moved }

	public class AfterColPosChangedEventArgs : EventArgs
	{
		public AfterColPosChangedEventArgs(PosChanged posChanged, ColumnHeader[] columnHeaders) { PosChanged = posChanged; ColumnHeaders = columnHeaders; }
		public PosChanged PosChanged { get; private set; }
		public ColumnHeader[] ColumnHeaders { get; private set; }
	}

	public class BeforeRowFilterDropDownEventArgs : CancelEventArgs
	{
		public BeforeRowFilterDropDownEventArgs(UltraGridColumn column, ValueList valueList) { Column = column; ValueList = valueList; }
		public UltraGridColumn Column { get; private set; }
		public ValueList ValueList { get; private set; }
	}

	public class BeforeRowFilterChangedEventArgs : CancelEventArgs
	{
		public BeforeRowFilterChangedEventArgs(UltraGridColumn column, ColumnFilter newColumnFilter) { Column = column; NewColumnFilter = newColumnFilter; }
		public UltraGridColumn Column { get; private set; }
		public ColumnFilter NewColumnFilter { get; private set; }
	}

	public class BeforeRowRegionScrollEventArgs : CancelEventArgs
	{
		public BeforeRowRegionScrollEventArgs(RowScrollRegion newState, RowScrollRegion oldState) { NewState = newState; OldState = oldState; }
		public RowScrollRegion NewState { get; private set; }
		public RowScrollRegion OldState { get; private set; }
	}

	/// <summary>Page header and footer of a printout; "&lt;#&gt;" stands for the page number.</summary>
	public class LogicalPageLayoutInfo
	{
		Appearance header, footer;
		public string PageHeader { get; set; }
		public string PageFooter { get; set; }
		public Appearance PageHeaderAppearance { get { return header ?? (header = new Appearance()); } }
		public Appearance PageFooterAppearance { get { return footer ?? (footer = new Appearance()); } }
		public int FitWidthToPages { get; set; }
	}

	public class CancelablePrintEventArgs : CancelEventArgs
	{
		public CancelablePrintEventArgs(UltraGridLayout printLayout, LogicalPageLayoutInfo info, PrintDocument printDocument)
		{
			PrintLayout = printLayout; DefaultLogicalPageLayoutInfo = info; PrintDocument = printDocument;
		}
		public UltraGridLayout PrintLayout { get; private set; }
		public LogicalPageLayoutInfo DefaultLogicalPageLayoutInfo { get; private set; }
		public PrintDocument PrintDocument { get; private set; }
	}

	public class CancelablePrintPreviewEventArgs : CancelablePrintEventArgs
	{
		public CancelablePrintPreviewEventArgs(UltraGridLayout printLayout, LogicalPageLayoutInfo info, PrintDocument printDocument)
			: base(printLayout, info, printDocument) { }
	}

	public class CancelableLogicalPrintPageEventArgs : CancelEventArgs
	{
		public CancelableLogicalPrintPageEventArgs(LogicalPageLayoutInfo info, int logicalPageNumber) { LogicalPageLayoutInfo = info; LogicalPageNumber = logicalPageNumber; }
		public LogicalPageLayoutInfo LogicalPageLayoutInfo { get; private set; }
		public int LogicalPageNumber { get; private set; }
	}

	/// <summary>Switches single grid events on and off.</summary>
	public class GridEventManager
	{
		readonly System.Collections.Generic.HashSet<GridEventIds> off = new System.Collections.Generic.HashSet<GridEventIds>();
		public bool AllEventsEnabled { get; set; } = true;
		public void SetEnabled(GridEventIds id, bool enabled) { if (enabled) off.Remove(id); else off.Add(id); }
		public bool IsEnabled(GridEventIds id) { return AllEventsEnabled && !off.Contains(id); }
	}
}
