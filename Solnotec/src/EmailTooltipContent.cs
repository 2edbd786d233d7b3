/*
 * Supplies the tooltips for an email grid. The base helper calls PrepareToolTip with the UI
 * element under the pointer. That call passes the element to four preparers in a fixed order, and
 * the first one to fill the tooltip info and return true wins. Each preparer first tests the
 * element's type and returns false on a mismatch, so unrelated elements pass straight through. A
 * false result from PrepareToolTip means none of them applied.
 */
namespace Solnotec
{
    using System;
    using System.Data;
    using System.Windows.Forms;
    using Infragistics.Win.UltraWinGrid ;
    using Infragistics.Win.UltraWinToolTip;
    
    public class EmailTooltipContent : UltraToolTipContextHelperBase
    {
        public EmailTooltipContent(UltraGrid grid, 
			Infragistics.Win.UltraWinToolTip.UltraToolTipManager toolTipManager) : 
			base(grid, toolTipManager)
        {

        }
        
        /// <summary>
        /// Order matters: a cell element that the cell preparer rejects, for example with the
        /// preference off, is still tried against the error-icon, header and group-by preparers.
        /// </summary>
        protected override bool PrepareToolTip(Infragistics.Win.UIElement element, Infragistics.Win.UltraWinToolTip.UltraToolTipInfo toolTipInfo)
        {
            if (this.PrepareCellToolTip(element, toolTipInfo))
            {
                return true;
            }

            if (this.PrepareDataErrorIconToolTip(element, toolTipInfo))
            {
                return true;
            }

            if (this.PrepareHeaderToolTip(element, toolTipInfo))
            {
                return true;
            }

            if (this.PrepareGroupbyRowToolTip(element, toolTipInfo))
            {
                return true;
            }

            return false;
        }
                
        private bool PrepareCellToolTip(Infragistics.Win.UIElement element, Infragistics.Win.UltraWinToolTip.UltraToolTipInfo toolTipInfo)
        {
            Infragistics.Win.UltraWinGrid.CellUIElement cellUIElement = element as Infragistics.Win.UltraWinGrid.CellUIElement;
            if (cellUIElement == null)
            {
                return false;
            }

            // Turning this preference off disables only the email cell tooltips; error, header and
            // group-by tooltips still appear.
            if (!App.Preferences.ShowEmailBodyInTooltip)
                return false;

            // Subject, id and read-state image all come from the hovered cell's row, so every cell
            // in a row gives the same tooltip.
            UltraGridCell cell = cellUIElement.GetContext(typeof(UltraGridCell)) as UltraGridCell;
            
            //get a row with HIDDEN column!
            object subject = cell.Row.Cells[App.SyncController.Emails.SubjectColumn.ColumnName].Value;

            object val = cell.Row.Cells[App.SyncController.Emails.IdColumn.ColumnName].Value;
            // The id must be a boxed int; a DBNull or any other type ends here with no tooltip,
            // before the unboxing cast below.
            if(!(val is int))
                return false;
            
            // The image is whatever the read column's cell button currently shows, not a value
            // read from the data.
            object image = cell.Row.Cells[App.SyncController.Emails.ReadColumn.ColumnName].ButtonAppearance.Image;

            // A subject that is not a string, such as DBNull, is passed on as an empty string.
            Email.SetToolTipInfo(toolTipInfo, subject is string ? subject.ToString() : "", (int)val, image as System.Drawing.Image);
            return true;
        }

        private bool PrepareDataErrorIconToolTip(Infragistics.Win.UIElement element, Infragistics.Win.UltraWinToolTip.UltraToolTipInfo toolTipInfo)
        {
            Infragistics.Win.UltraWinGrid.DataErrorIconUIElement dataErrorIconUIElement = element as Infragistics.Win.UltraWinGrid.DataErrorIconUIElement;
            if (dataErrorIconUIElement == null)
            {
                return false;
            }

            UltraGridCell cell = dataErrorIconUIElement.GetContext(typeof(UltraGridCell)) as UltraGridCell;
            
            // The direct cast needs rows bound to DataRowView items, as from a DataTable or
            // DataView; any other list object throws InvalidCastException.
            DataRow row = ((DataRowView)cell.Row.ListObject).Row;            

            string colError = row.GetColumnError(cell.Column.Key ) ;

            toolTipInfo.ToolTipText = colError;
            // The row number is VisibleIndex, the row's place among the rows the grid shows, not
            // its position in the DataTable.
            toolTipInfo.ToolTipTitle = string.Format("Column: {0}, Row: {1}", cell.Column.Key, cell.Row.VisibleIndex);
            toolTipInfo.ToolTipImage = Infragistics.Win.ToolTipImage.Error;
            return true;
        }
        
        private bool PrepareHeaderToolTip(Infragistics.Win.UIElement element, 
			Infragistics.Win.UltraWinToolTip.UltraToolTipInfo toolTipInfo)
        {
            HeaderUIElement headerUIElement = element as HeaderUIElement;
            if (headerUIElement == null)
            {
                return false;
            }

            Infragistics.Win.UltraWinGrid.ColumnHeader header = headerUIElement.GetContext(typeof(Infragistics.Win.UltraWinGrid.ColumnHeader)) as Infragistics.Win.UltraWinGrid.ColumnHeader;
            // A header element whose context is not a ColumnHeader returns false, so the group-by
            // preparer still gets a turn.
            if (header != null)
            {
                toolTipInfo.ToolTipText = "Click here to sort this column.";
                toolTipInfo.ToolTipTitle = string.Format("Column: {0}", header.Caption);
                toolTipInfo.ToolTipImage = Infragistics.Win.ToolTipImage.Info;
                return true;
            }
            return false;
        }
        
        private bool PrepareGroupbyRowToolTip(Infragistics.Win.UIElement element, Infragistics.Win.UltraWinToolTip.UltraToolTipInfo toolTipInfo)
        {
            Infragistics.Win.UltraWinGrid.GroupByRowUIElement groupByRowUIElement = element as Infragistics.Win.UltraWinGrid.GroupByRowUIElement;
            if (groupByRowUIElement == null)
            {
                return false;
            }

            Infragistics.Win.UltraWinGrid.UltraGridGroupByRow groupByRow = groupByRowUIElement.GetContext(typeof(UltraGridGroupByRow)) as UltraGridGroupByRow;

            // The hint follows the current state: an expanded row says a double-click collapses
            // it, and a collapsed row says it expands.
            string action = groupByRow.Expanded  ? "Double-Click here to collapse the groupby row" : "Double-Click here to expand the groupby row";
            toolTipInfo.ToolTipText = action;
            toolTipInfo.ToolTipTitle = string.Format("Group: {0}", groupByRow.Value.ToString());
            toolTipInfo.ToolTipImage = Infragistics.Win.ToolTipImage.Info;
            return true;
        }
    }
}
