/*
 * Draw filter that paints drag-and-drop feedback on an Infragistics UltraTree. While a drag moves,
 * the caller passes the node under the cursor and the point to SetDropHighlightNode. That method
 * asks subscribers which positions the node allows, picks one from where the point lies in the
 * node, and stores the node and position; ClearDropHighlight resets both. Set raises Invalidate
 * only when something changed, and the tree's next paint calls GetPhasesToFilter and then
 * DrawElement, which draw over that single node.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinTree;

namespace Solnotec
{
	/// <summary>
	/// Shows where a drag over a tree would drop: a line above or below a node, or the node
	/// highlighted. Which of these a node allows is asked through QueryStateAllowedForNode.
	/// </summary>
	public class TreeDragDropDrawFilter : IUIElementDrawFilter
	{
		/// <summary>
		/// Declared as flags so StatesAllowed can hold any mix, while the position
		/// SetDropHighlightNode chooses is always a single value or None.
		/// </summary>
		[Flags]
		public enum DropLinePositionEnum
		{
			None = 0,
			OnNode = 1,
			AboveNode = 2,
			BelowNode = 4,
			All = OnNode | AboveNode | BelowNode
		}

		public class QueryStateAllowedForNodeEventArgs : EventArgs
		{
			public QueryStateAllowedForNodeEventArgs(UltraTreeNode node, DropLinePositionEnum statesAllowed)
			{
				Node = node;
				StatesAllowed = statesAllowed;
			}

			public UltraTreeNode Node { get; private set; }
			/// <summary>
			/// Handlers narrow this from All. For example, setting it to OnNode allows only the
			/// highlight on that node.
			/// </summary>
			public DropLinePositionEnum StatesAllowed { get; set; }
		}

		public delegate void QueryStateAllowedForNodeEventHandler(object sender, QueryStateAllowedForNodeEventArgs e);

		/// <summary>Raised when the tree must repaint the highlight.</summary>
		public event EventHandler Invalidate;
		public event QueryStateAllowedForNodeEventHandler QueryStateAllowedForNode;

		private UltraTreeNode dropHighlightNode;
		private DropLinePositionEnum dropLinePosition = DropLinePositionEnum.None;

		public Color DropLineColor { get; set; } = SystemColors.ControlText;
		public Color DropHighLightForeColor { get; set; } = SystemColors.HighlightText;
		public Color DropHighLightBackColor { get; set; } = SystemColors.Highlight;
		/// <summary>How near a node's top or bottom edge, in pixels, drops above or below it; 0 for a third of its height.</summary>
		public int EdgeSensitivity { get; set; }

		public UltraTreeNode DropHightLightNode
		{
			get { return dropHighlightNode; }
		}

		public DropLinePositionEnum DropLinePosition
		{
			get { return dropLinePosition; }
		}

		public void ClearDropHighlight()
		{
			Set(null, DropLinePositionEnum.None);
		}

		/// <summary>The point is in the tree's client coordinates.</summary>
		public void SetDropHighlightNode(UltraTreeNode node, Point point)
		{
			// The query starts from All, so with no subscriber every position is allowed.
			QueryStateAllowedForNodeEventArgs e = new QueryStateAllowedForNodeEventArgs(node, DropLinePositionEnum.All);
			if (QueryStateAllowedForNode != null)
				QueryStateAllowedForNode(this, e);
			DropLinePositionEnum allowed = e.StatesAllowed;
			Rectangle bounds = node.Bounds;
			// Worked example with Top 100, Height 18 and EdgeSensitivity 0: edge is 6 and Bottom
			// is 118, so Y 100 to 105 drops above, Y 112 to 117 drops below, and Y 106 to 111
			// drops on the node. If OnNode is not allowed, that middle band splits at 109, with Y
			// below 109 going above and the rest going below. If only one of Above or Below is
			// allowed, that one takes the whole middle band.
			int edge = EdgeSensitivity > 0 ? EdgeSensitivity : bounds.Height / 3;
			bool upperHalf = point.Y < bounds.Top + bounds.Height / 2;
			DropLinePositionEnum position;
			if ((allowed & DropLinePositionEnum.AboveNode) != 0 && point.Y < bounds.Top + edge)
				position = DropLinePositionEnum.AboveNode;
			else if ((allowed & DropLinePositionEnum.BelowNode) != 0 && point.Y >= bounds.Bottom - edge)
				position = DropLinePositionEnum.BelowNode;
			else if ((allowed & DropLinePositionEnum.OnNode) != 0)
				position = DropLinePositionEnum.OnNode;
			else if ((allowed & DropLinePositionEnum.AboveNode) != 0 && (upperHalf || (allowed & DropLinePositionEnum.BelowNode) == 0))
				position = DropLinePositionEnum.AboveNode;
			else
				position = allowed & DropLinePositionEnum.BelowNode;
			// A node that allows no position clears the highlight entirely instead of keeping it
			// on the node with nothing to draw.
			Set(position == DropLinePositionEnum.None ? null : node, position);
		}

		private void Set(UltraTreeNode node, DropLinePositionEnum position)
		{
			// Drag moves repeat the same result many times; returning here keeps Invalidate, and
			// so a repaint, to actual changes.
			if (node == dropHighlightNode && position == dropLinePosition) return;
			dropHighlightNode = node;
			dropLinePosition = position;
			if (Invalidate != null)
				Invalidate(this, EventArgs.Empty);
		}

		public DrawPhase GetPhasesToFilter(ref UIElementDrawParams drawParams)
		{
			TreeNodeUIElement element = drawParams.Element as TreeNodeUIElement;
			// Only the highlighted node's element is filtered, and only after its normal painting,
			// so DrawElement paints on top and every other node draws untouched.
			return element != null && dropHighlightNode != null && element.Node == dropHighlightNode ? DrawPhase.AfterDrawElement : DrawPhase.None;
		}

		public bool DrawElement(DrawPhase drawPhase, ref UIElementDrawParams drawParams)
		{
			Rectangle rect = drawParams.Element.Rect;
			Graphics g = drawParams.Graphics;
			// The pen is two pixels wide; offsetting the line one pixel from the top or bottom
			// keeps it inside the element's rectangle.
			using (Pen pen = new Pen(DropLineColor, 2))
			{
				switch (dropLinePosition)
				{
					case DropLinePositionEnum.AboveNode:
						g.DrawLine(pen, rect.Left, rect.Top + 1, rect.Right, rect.Top + 1);
						break;
					case DropLinePositionEnum.BelowNode:
						g.DrawLine(pen, rect.Left, rect.Bottom - 1, rect.Right, rect.Bottom - 1);
						break;
					case DropLinePositionEnum.OnNode:
						// The fill covers the node's own text, so the text is drawn again in the
						// highlight colour with the default control font, and an ellipsis cuts it
						// when it is too wide.
						using (Brush back = new SolidBrush(DropHighLightBackColor))
							g.FillRectangle(back, rect);
						TextRenderer.DrawText(g, dropHighlightNode.Text, Control.DefaultFont, rect, DropHighLightForeColor,
							TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
						break;
				}
			}
			return false;
		}
	}
}
