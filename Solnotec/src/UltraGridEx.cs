using System;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using ColumnHeader = Infragistics.Win.UltraWinGrid.ColumnHeader;

namespace Solnotec
{
	/// <summary>
	/// The activities grid: hit tests by screen point, a picture of the dragged row that follows
	/// the mouse, the expansion buttons' click event, and the selection settings a drag changes,
	/// saved and restored around it.
	/// </summary>
	public class UltraGridEx : UltraGrid
	{
		/// <summary>The row being dragged from this grid, drawn at the mouse while dragging.</summary>
		public class DragRow
		{
			internal DragRow(int activityId, Bitmap image, Point offset)
			{
				ActivityId = activityId;
				Image = image;
				Offset = offset;
			}

			public int ActivityId { get; private set; }
			internal Bitmap Image { get; private set; }
			/// <summary>From the row's top left corner to the point where it was grabbed.</summary>
			internal Point Offset { get; private set; }
			internal Point Location;
		}

		private DragRow draggedRow;
		private bool isDragging;
		private bool settingsSaved;
		private SelectType savedSelectTypeCell;

		public event ExpansionClickEventHandler ExpansionClick;

		public Color ColorBetweeRowIndicator { get; set; } = Color.Red;
		public Color ColorShadowRow { get; set; } = Color.FromArgb(100, Color.Gray);

		public DragRow DraggedRow
		{
			get { return draggedRow; }
		}

		public bool IsDragging
		{
			get { return isDragging; }
			set
			{
				if (isDragging == value) return;
				isDragging = value;
				Invalidate();
			}
		}

		#region Hit tests (screen points)
		public UIElement PointToUIElement(Point screenPoint)
		{
			UIElement root = DisplayLayout.UIElement;
			return root == null ? null : root.ElementFromPoint(PointToClient(screenPoint));
		}

		public UltraGridRow PointToRow(Point screenPoint)
		{
			return PointToRow(PointToUIElement(screenPoint));
		}

		internal static UltraGridRow PointToRow(UIElement element)
		{
			if (element == null || element is HeaderUIElement || element.GetAncestor(typeof(HeaderUIElement)) != null) return null;
			return element.GetContext(typeof(UltraGridRow)) as UltraGridRow;
		}

		public UltraGridCell PointToCell(Point screenPoint)
		{
			UIElement element = PointToUIElement(screenPoint);
			return element == null ? null : element.GetContext(typeof(UltraGridCell)) as UltraGridCell;
		}

		public ColumnHeader PointToColumnHeader(Point screenPoint)
		{
			return PointToColumnHeader(PointToUIElement(screenPoint));
		}

		internal static ColumnHeader PointToColumnHeader(UIElement element)
		{
			HeaderUIElement header = element as HeaderUIElement ?? (element == null ? null : element.GetAncestor(typeof(HeaderUIElement)) as HeaderUIElement);
			return header == null ? null : header.Header as ColumnHeader;
		}

		/// <summary>The element at the point when it lies below the last row, in the empty part of the grid.</summary>
		public UIElement PointToEmptyRowsAreaUIElement(Point screenPoint)
		{
			return EmptyRowsArea(DisplayLayout.UIElement, PointToClient(screenPoint));
		}

		internal static UIElement EmptyRowsArea(UIElement root, Point clientPoint)
		{
			UIElement element = root == null ? null : root.ElementFromPoint(clientPoint);
			if (element == null || element.GetContext(typeof(UltraGridRow)) != null || element.GetContext(typeof(HeaderBase)) != null)
				return null;
			foreach (UIElement child in root.ChildElements)
				if ((child is RowUIElement || child is HeaderUIElement) && child.Rect.Bottom > clientPoint.Y)
					return null;
			return element;
		}

		/// <summary>The row whose expansion button is at the point, or null.</summary>
		public UltraGridRow PointToExpansionElementRow(Point screenPoint)
		{
			for (UIElement e = PointToUIElement(screenPoint); e != null; e = e.Parent)
			{
				ImageAndTextButtonUIElementEx button = e as ImageAndTextButtonUIElementEx;
				if (button != null && button.DescriptiveTag == "EXPANSIONELEMENT")
					return button.Tag as UltraGridRow;
			}
			return null;
		}
		#endregion

		#region Visible rows
		public UltraGridRow GetNextVisibleRow(UltraGridRow row)
		{
			return GetNextVisibleRow(row, false);
		}

		/// <summary>The next row that is not hidden (nor filtered out, unless includeFilteredOut).</summary>
		public UltraGridRow GetNextVisibleRow(UltraGridRow row, bool includeFilteredOut)
		{
			return Sibling(row, 1, includeFilteredOut);
		}

		public UltraGridRow GetPreviousVisibleRow(UltraGridRow row)
		{
			return Sibling(row, -1, false);
		}

		private UltraGridRow Sibling(UltraGridRow row, int step, bool includeFilteredOut)
		{
			if (row == null) return null;
			UltraGridRow[] rows = row.ParentCollection.All;
			for (int i = Array.IndexOf(rows, row) + step; i >= 0 && i < rows.Length; i += step)
				if (!rows[i].Hidden && (includeFilteredOut || !rows[i].IsFilteredOut))
					return rows[i];
			return null;
		}
		#endregion

		#region Dragging
		/// <summary>Double-buffers painting, and keeps the selection settings for RestoreSettings.</summary>
		public void SetNoFlicker()
		{
			SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
			SaveSettings();
		}

		/// <summary>Keeps the settings a drag changes; not while a row of this grid is being dragged.</summary>
		public void SaveSettings()
		{
			if (draggedRow != null) return;
			savedSelectTypeCell = DisplayLayout.Override.SelectTypeCell;
			settingsSaved = true;
		}

		public void RestoreSettings()
		{
			if (settingsSaved)
				DisplayLayout.Override.SelectTypeCell = savedSelectTypeCell;
		}

		/// <summary>Takes a picture of the row, grabbed at the given screen point.</summary>
		public void CreateDraggedRow(UltraGridRow row, UltraGridColumn column, Point screenPoint)
		{
			UIElement element = row == null ? null : row.GetUIElement();
			Controller.InheritedActivity activity = ActivitiesList.RowToActivity(row);
			if (element == null || activity == null || element.Rect.Width <= 0 || element.Rect.Height <= 0)
				return;
			Rectangle rect = element.Rect;
			Bitmap whole = new Bitmap(ClientSize.Width, ClientSize.Height);
			DrawToBitmap(whole, new Rectangle(Point.Empty, ClientSize));
			Bitmap image = whole.Clone(Rectangle.Intersect(rect, new Rectangle(Point.Empty, ClientSize)), whole.PixelFormat);
			whole.Dispose();
			Point client = PointToClient(screenPoint);
			draggedRow = new DragRow(activity.Id, image, new Point(client.X - rect.X, client.Y - rect.Y));
			draggedRow.Location = rect.Location;
		}

		/// <summary>Moves the picture of the dragged row to the client point.</summary>
		public void MoveDraggedRow(Point clientPoint)
		{
			if (draggedRow == null) return;
			Rectangle old = new Rectangle(draggedRow.Location, draggedRow.Image.Size);
			draggedRow.Location = new Point(clientPoint.X - draggedRow.Offset.X, clientPoint.Y - draggedRow.Offset.Y);
			Invalidate(old);
			Invalidate(new Rectangle(draggedRow.Location, draggedRow.Image.Size));
		}

		public void ClearDragDrop()
		{
			ResetMembersToDefault();
			RestoreSettings();
		}

		/// <summary>Forgets the dragged row and the dragging state.</summary>
		public void ResetMembersToDefault()
		{
			if (draggedRow != null)
				draggedRow.Image.Dispose();
			draggedRow = null;
			IsDragging = false;
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (!isDragging || draggedRow == null) return;
			Rectangle rect = new Rectangle(draggedRow.Location, draggedRow.Image.Size);
			System.Drawing.Imaging.ColorMatrix faded = new System.Drawing.Imaging.ColorMatrix();
			faded.Matrix33 = ColorShadowRow.A / 255f;
			using (System.Drawing.Imaging.ImageAttributes attributes = new System.Drawing.Imaging.ImageAttributes())
			{
				attributes.SetColorMatrix(faded);
				e.Graphics.DrawImage(draggedRow.Image, rect, 0, 0, rect.Width, rect.Height, GraphicsUnit.Pixel, attributes);
			}
		}
		#endregion

		public void SendKeyDown(KeyEventArgs e)
		{
			OnKeyDown(e);
		}

		public void OnExpansionClick(UltraGridRow row)
		{
			if (ExpansionClick != null)
				ExpansionClick(this, new ExpansionClickEventArgs(row));
		}
	}

	/// <summary>
	/// Draws where a dragged item would drop in the activities grid: a line above or below a
	/// row, or the row framed when the drop goes onto it; and the list's watermark while it shows no row.
	/// </summary>
	public class GridExDrawFilter : IUIElementDrawFilter
	{
		public enum DropLinePositionEnum
		{
			None,
			AboveRow,
			BelowRow,
			OnRow,
			OnRowInsertBelow
		}

		private UltraGridEx grid;
		private ActivitiesList activitiesList;
		private UltraGridRow dropRow;
		private DropLinePositionEnum dropLinePosition = DropLinePositionEnum.None;

		public GridExDrawFilter(UltraGridEx grid, ActivitiesList activitiesList)
		{
			this.grid = grid;
			this.activitiesList = activitiesList;
		}

		public DropLinePositionEnum DropLinePosition
		{
			get { return dropLinePosition; }
		}

		public void ClearDropHighlight()
		{
			if (dropRow == null && dropLinePosition == DropLinePositionEnum.None) return;
			dropRow = null;
			dropLinePosition = DropLinePositionEnum.None;
			grid.Invalidate();
		}

		/// <summary>
		/// The top and bottom thirds of the row drop above or below it when asPeer; anywhere
		/// else the drop goes onto the row.
		/// </summary>
		public void SetDropHighlightRow(UltraGridRow row, Point clientPoint, bool asPeer)
		{
			UIElement element = row == null ? null : row.GetUIElement();
			if (element == null)
			{
				ClearDropHighlight();
				return;
			}
			Rectangle rect = element.Rect;
			DropLinePositionEnum position = DropLinePositionEnum.OnRow;
			if (asPeer && clientPoint.Y < rect.Top + rect.Height / 3)
				position = DropLinePositionEnum.AboveRow;
			else if (asPeer && clientPoint.Y >= rect.Bottom - rect.Height / 3)
				position = DropLinePositionEnum.BelowRow;
			if (row == dropRow && position == dropLinePosition) return;
			dropRow = row;
			dropLinePosition = position;
			grid.Invalidate();
		}

		public DrawPhase GetPhasesToFilter(ref UIElementDrawParams drawParams)
		{
			if (drawParams.Element is UltraGridUIElement)
				return App.Preferences.ShowWatermarks && grid.Rows.FilteredInRowCount == 0 ? DrawPhase.AfterDrawElement : DrawPhase.None;
			RowUIElement rowElement = drawParams.Element as RowUIElement;
			return rowElement != null && dropRow != null && rowElement.Row == dropRow ? DrawPhase.AfterDrawElement : DrawPhase.None;
		}

		public bool DrawElement(DrawPhase drawPhase, ref UIElementDrawParams drawParams)
		{
			Rectangle rect = drawParams.Element.Rect;
			if (drawParams.Element is UltraGridUIElement)
			{
				TextRenderer.DrawText(drawParams.Graphics, activitiesList.Watermark, grid.Font, rect, SystemColors.GrayText,
					TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
				return false;
			}
			using (Pen pen = new Pen(grid.ColorBetweeRowIndicator, 2))
			{
				switch (dropLinePosition)
				{
					case DropLinePositionEnum.AboveRow:
						drawParams.Graphics.DrawLine(pen, rect.Left, rect.Top + 1, rect.Right, rect.Top + 1);
						break;
					case DropLinePositionEnum.BelowRow:
						drawParams.Graphics.DrawLine(pen, rect.Left, rect.Bottom - 1, rect.Right, rect.Bottom - 1);
						break;
					case DropLinePositionEnum.OnRow:
					case DropLinePositionEnum.OnRowInsertBelow:
						drawParams.Graphics.DrawRectangle(pen, rect.Left + 1, rect.Top + 1, rect.Width - 2, rect.Height - 2);
						break;
				}
			}
			return false;
		}
	}

	/// <summary>A button element that carries a tooltip, a tag and a name for what it is.</summary>
	public class ImageAndTextButtonUIElementEx : ImageAndTextButtonUIElement
	{
		public ImageAndTextButtonUIElementEx(UIElement parent) : base(parent) { }
		public ImageAndTextButtonUIElementEx(UIElement parent, UIElementButtonType buttonType) : base(parent, buttonType) { }

		public string TooltipText { get; set; } = "";
		public new object Tag { get; set; }
		public string DescriptiveTag { get; set; } = "";

		/// <summary>Clicks the button as the mouse would.</summary>
		public void FireClickEvent()
		{
			OnClick();
		}
	}

	/// <summary>A text element with a name for what it is.</summary>
	public class TextUIElementEx : TextUIElement
	{
		public TextUIElementEx(UIElement parent, string text) : base(parent, text) { }

		public string DescriptiveTag { get; set; } = "";
	}
}
