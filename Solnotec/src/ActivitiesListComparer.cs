/*
 * Orders Infragistics grid cells of an activities list for sorting. Compare takes the column key,
 * rows and values from two cells and passes them to ActivityCompare. That method picks one of
 * three rules: outline order in tree view, a date-aware rule for OnMyPlate, or a type-based
 * comparison. It negates the result when descending is the default.
 */
using System;
using System.Collections;

using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;

namespace Solnotec
{
	public class ActivitiesListComparer : IComparer
	{
		private ActivitiesList activitiesList;
		/// <summary>
		/// When true, every result is negated, so an ascending grid sort shows as descending.
		/// </summary>
		private bool descendingIsDefault;
		
		private int beyondHighestStatus;

		public ActivitiesListComparer(ActivitiesList activitiesList) : this(activitiesList, false) { }

		private int
			XGreaterThanY = 1,
			XLessThanY = -1,
			XEqualsY = 0;

		public ActivitiesListComparer(ActivitiesList activitiesList, bool descendingIsDefault)
		{
			this.activitiesList = activitiesList;
			this.descendingIsDefault = descendingIsDefault;
			// Sorting puts the highest enum value last, so values 0 to 3 give beyondHighestStatus
			// 4. The cast to int[] needs an int-based enum.
			int[] statuses = (int[])Enum.GetValues(typeof(Controller.Statuses));
			Array.Sort(statuses);
			beyondHighestStatus = statuses[statuses.Length - 1] + 1;
		}

		public int Compare(object x, object y)
		{
			// Any exception, such as from a non-cell argument, makes the two cells compare as
			// equal instead of breaking the grid's sort.
			try
			{
				UltraGridCell gridCellX = x as UltraGridCell;
				UltraGridCell gridCellY = y as UltraGridCell;
				string columnKey = gridCellX.Column.Key;
				SortIndicator priority1Sort = activitiesList.PrimaryBand.Columns[columnKey].SortIndicator;

				UltraGridRow rowX = gridCellX.Row;
				UltraGridRow rowY = gridCellY.Row;
				int sign = ActivityCompare(rowX, gridCellX.Value, rowY, gridCellY.Value, columnKey);
				return sign;
			}
			catch
			{
				return 0;
			}
		}
		
		private int ActivityCompare(UltraGridRow rowX, object valueX, UltraGridRow rowY, object valueY, string columnKey)
		{
			int comparisonResult;
			// In tree view, rows keep their outline position whichever column was clicked.
			if (activitiesList.ViewType == ActivitiesList.ViewTypes.Tree)
			{
				comparisonResult = (ActivitiesList.RowToActivity(rowX).OutlineOrder.CompareTo(
					ActivitiesList.RowToActivity(rowY).OutlineOrder));
			}
			else switch (columnKey)
			{
				case "OnMyPlate":
					comparisonResult = OnMyPlateCompare((int)rowX.Cells["OnMyPlate"].Value, rowX.Cells["OnMyPlateDate"].Value,
						(int)rowY.Cells["OnMyPlate"].Value, rowY.Cells["OnMyPlateDate"].Value);
					break;
				default:
					comparisonResult = this.ObjectCompare(valueX, valueY);
					break;
			}
			if (descendingIsDefault) return -comparisonResult;
			return comparisonResult;
		}

		private int ObjectCompare(object x, object y)
		{
			// For strings, ints and DateTimes, DBNull sorts after real values, and for strings so
			// does empty text. Other types always compare equal.
			if (x is string || y is string)
			{
				if ((x == DBNull.Value || x.ToString() == "") && (y == DBNull.Value || y.ToString() == "")) return XEqualsY;
				if (x == DBNull.Value || x.ToString() == "") return XGreaterThanY;
				if (y == DBNull.Value || y.ToString() == "") return XLessThanY;
				return string.Compare((string)x, (string)y);
			}
			else if (x is int || y is int)
			{
				if (x == DBNull.Value) return XGreaterThanY;
				if (y == DBNull.Value) return XLessThanY;
				return ((int)x).CompareTo(y);
			}
			else if (x is DateTime || y is DateTime)
			{
				if (x == DBNull.Value) return XGreaterThanY;
				if (y == DBNull.Value) return XLessThanY;
				return DateTime.Compare((DateTime)x, (DateTime)y);
			}
			else return XEqualsY;
		}

		private int OnMyPlateCompare(int onMyPlateX, object nullableOnMyPlateDateX, int onMyPlateY, object nullableOnMyPlateDateY)
		{
			// A nonzero OnMyPlate gets the largest date and sorts last. A zero with no date gets
			// the smallest. A zero with a date uses that date.
			bool colnemisX = false;
			DateTime valueX = DateTime.MaxValue;
			if (onMyPlateX == 0)
			{
				if (nullableOnMyPlateDateX == DBNull.Value) valueX = DateTime.MinValue;
				else
				{
					valueX = (DateTime)nullableOnMyPlateDateX;
					colnemisX = true;
				}
			}

			bool colnemisY = false;
			DateTime valueY = DateTime.MaxValue;
			if (onMyPlateY == 0)
			{
				if (nullableOnMyPlateDateY == DBNull.Value) valueY = DateTime.MinValue;
				else
				{
					valueY = (DateTime)nullableOnMyPlateDateY;
					colnemisY = true;
				}
			}
			// The order is reversed only when both sides have a real date, so the later date comes
			// first.
			return (colnemisX && colnemisY ? -1 : 1) * DateTime.Compare(valueX, valueY);
		}
	}
}
