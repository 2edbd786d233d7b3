// Stand-in for the Infragistics library (Infragistics.Win.UltraWinTree): the UI elements of a tree, laid out from the TreeView's node bounds.
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinTree
{
	/// <summary>The tree's root element; one node element per visible node.</summary>
	public class UltraTreeUIElement : ControlUIElementBase
	{
		public UltraTreeUIElement(UltraTree tree) : base(tree, tree) { }
		protected override void PositionChildElements()
		{
			UltraTree tree = (UltraTree)Control;
			for (TreeNode n = tree.TopNode; n != null; n = n.NextVisibleNode)
			{
				if (!(n is UltraTreeNode node) || n.Bounds.Top > tree.ClientSize.Height) break;
				Rectangle b = n.Bounds;
				ChildElements.Add(new UltraTreeNodeUIElement(this, node) { Rect = new Rectangle(0, b.Top, tree.ClientSize.Width, b.Height) });
			}
		}
	}

	public class TreeNodeUIElement : UIElement
	{
		protected TreeNodeUIElement(UIElement parent, UltraTreeNode node) : base(parent) { context = node; Node = node; }
		public UltraTreeNode Node { get; }
	}

	/// <summary>A node's row: expansion indicator, check box, images and text from left to right.</summary>
	public class UltraTreeNodeUIElement : TreeNodeUIElement
	{
		public UltraTreeNodeUIElement(UIElement parent, UltraTreeNode node) : base(parent, node) { }

		protected override void PositionChildElements()
		{
			UltraTree tree = (UltraTree)Control;
			Rectangle text = Node.Bounds;
			int x = text.X, h = text.Height;
			Image[] images = tree.LeftImagesOf(Node);
			for (int i = images.Length - 1; i >= 0; i--)
				x -= images[i] == null ? 16 : images[i].Width;
			int imageX = x;
			if (tree.CheckBoxes || tree.ShowsCheckBox(Node)) { x -= 16; ChildElements.Add(new NodeCheckBoxUIElement(this) { Rect = new Rectangle(x, text.Y, 16, h) }); }
			// The indicator is added only when the node has a child node. It is a fixed 16 pixels
			// wide, as are the check box and the space for a null image. The
			// ShowExpansionIndicator override is ignored here, while the library lays the
			// indicator out by it.
			if (Node.FirstNode != null) ChildElements.Add(new ExpansionIndicatorUIElement(this) { Rect = new Rectangle(x - 16, text.Y, 16, h) });
			foreach (Image img in images)
			{
				int w = img == null ? 16 : img.Width;
				ChildElements.Add(new ImageUIElement(this, img) { Rect = new Rectangle(imageX, text.Y, w, h) });
				imageX += w;
			}
			ChildElements.Add(new NodeTextUIElement(this, Node.Text) { Rect = text });
		}
	}

	public class ExpansionIndicatorUIElement : UIElement
	{
		public ExpansionIndicatorUIElement(UIElement parent) : base(parent) { }
	}

	public class NodeCheckBoxUIElement : CheckIndicatorUIElement
	{
		public NodeCheckBoxUIElement(UIElement parent) : base(parent) { }
	}

	public class NodeTextUIElement : TextUIElement
	{
		public NodeTextUIElement(UIElement parent, string text) : base(parent, text) { }
		public UltraTreeNode Node => (parent as TreeNodeUIElement)?.Node;
	}
}
