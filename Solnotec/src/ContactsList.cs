/*
 * Shows every contact except the user's own identity in a tree bound to a filtered DataView over
 * the controller's contacts table, and passes user actions on those contacts to the main form.
 * Init must be called after construction: it hooks the tree's data-binding events, binds the view,
 * and registers the mouse, drag-and-drop and tooltip handlers. Each mouse-driven handler maps the
 * cursor's screen position to a node, then to the contact row behind it, through PointToContact
 * and NodeToContact. Column setup runs once, on the first population, and each bound node then
 * gets the shared appearance and a composed label.
 */
using System;
using System.Data;
using System.Drawing;
using Infragistics.Win;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinToolTip;

namespace Solnotec
{
	/// <summary>
	/// This control displays the list of contacts on the left panel.
	/// </summary>
	public class ContactsList : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// One appearance object shared by every contact node through GetAppearance; its image is
		/// set once, in the constructor.
		/// </summary>
		private Infragistics.Win.Appearance defaultContactAppearance;
		/// <summary>
		/// A single tooltip for the whole tree; MouseEnterElement rewrites its title and text for
		/// the contact under the cursor, and MouseLeaveElement clears them.
		/// </summary>
		private UltraToolTipInfo toolTipInfo;
		/// <summary>
		/// Ensures the column setup in treeContacts_BeforeDataNodesCollectionPopulated runs only on
		/// the first population.
		/// </summary>
		private bool columnsInitialized = false;

		/// <summary>
		/// Created in Init and null until then.
		/// </summary>
		private System.Data.DataView view;
		private Infragistics.Win.UltraWinTree.UltraTree treeContacts;
		private Infragistics.Win.Misc.UltraLabel lblContactsBook;
		private System.Windows.Forms.Panel panelTree;
		private System.Windows.Forms.Panel pnlBottom;
		private UltraToolTipManager toolTipManager;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Constructor.
		/// </summary>
		public ContactsList()
		{
			// Required for designer support.
			InitializeComponent();

			// Default appearance
			defaultContactAppearance = new Infragistics.Win.Appearance();
			defaultContactAppearance.Image = Images.GetBitmap("ActivitiesList.sharing_16x16_shared.bmp");
		}

		/// <summary>
		/// Finish initializing the tree
		/// </summary>
		public void Init()
		{
			// Hooked before DataSource is assigned below, so the handlers are already in place
			// when the tree populates from the view.
			treeContacts.BeforeDataNodesCollectionPopulated += new BeforeDataNodesCollectionPopulatedEventHandler(treeContacts_BeforeDataNodesCollectionPopulated);
			treeContacts.InitializeDataNode += new InitializeDataNodeEventHandler(treeContacts_InitializeDataNode);

			// Filter contacts to exclude the identity contact and sort by alias
			this.view = new System.Data.DataView(App.Controller.Contacts);
			// The identity's Id is inserted as a quoted literal, so an Id of abc gives the filter
			// "Id <> 'abc'".
			this.view.RowFilter = string.Format("Id <> '{0}'", App.Identity.Id);
			this.view.Sort = "Alias";
			treeContacts.DataSource = this.view;

			treeContacts.ViewStyle = Infragistics.Win.UltraWinTree.ViewStyle.Standard;
			treeContacts.Override.Sort = Infragistics.Win.UltraWinTree.SortType.Ascending;

			// Register for mouse events
			treeContacts.MouseEnterElement += new UIElementEventHandler(treeContacts_MouseEnterElement);
			treeContacts.MouseLeaveElement += new UIElementEventHandler(treeContacts_MouseLeaveElement);
			treeContacts.DoubleClick += new EventHandler(treeContacts_DoubleClick);

			// Setup drag and drop
			this.treeContacts.SelectionDragStart +=new EventHandler(this.treeContacts_SelectionDragStart);
			this.treeContacts.DragOver +=new DragEventHandler(this.treeContacts_DragOver);
			this.treeContacts.DragDrop +=new DragEventHandler(this.treeContacts_DragDrop);

			// Tooltip setup
			toolTipInfo = new UltraToolTipInfo();
			// The tooltip belongs to the tree as a whole, not to a node, so the mouse handlers
			// swap its content as the cursor moves.
			this.toolTipManager.SetUltraToolTip(this.treeContacts, this.toolTipInfo);
		}

		/// <summary>
		/// Format the tree.
		/// </summary>
		private void FormatTree()
		{
			// Setup our alias-style hot tracking
			this.treeContacts.Override.NodeAppearance.Cursor = Cursors.Hand;
			// ExtendedAutoDrag lets dragging start from selected nodes, which raises
			// SelectionDragStart.
			this.treeContacts.Override.SelectionType = Infragistics.Win.UltraWinTree.SelectType.ExtendedAutoDrag;
			this.treeContacts.Override.HotTracking = Infragistics.Win.DefaultableBoolean.True;
			this.treeContacts.Override.HotTrackingNodeAppearance.BackColor = SystemColors.Info;
			this.treeContacts.Override.BorderStyleNode = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
			// Node borders stay invisible until a node is hot-tracked; then they show in
			// RoyalBlue.
			this.treeContacts.Override.NodeAppearance.BorderAlpha = Alpha.Transparent;
			this.treeContacts.Override.HotTrackingNodeAppearance.BorderAlpha = Alpha.UseAlphaLevel;
			this.treeContacts.Override.HotTrackingNodeAppearance.BorderColor = Color.RoyalBlue;
			this.treeContacts.Override.HotTrackingNodeAppearance.FontData.Underline = Infragistics.Win.DefaultableBoolean.False;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// components owns the tooltip manager created in InitializeComponent, so disposing
				// it releases the manager.
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ContactsList));
			Infragistics.Win.UltraWinTree.UltraTreeNode ultraTreeNode1 = new Infragistics.Win.UltraWinTree.UltraTreeNode();
			Infragistics.Win.UltraWinTree.UltraTreeNode ultraTreeNode2 = new Infragistics.Win.UltraWinTree.UltraTreeNode();
			Infragistics.Win.UltraWinTree.UltraTreeNode ultraTreeNode3 = new Infragistics.Win.UltraWinTree.UltraTreeNode();
			Infragistics.Win.UltraWinTree.UltraTreeNode ultraTreeNode4 = new Infragistics.Win.UltraWinTree.UltraTreeNode();
			Infragistics.Win.UltraWinTree.UltraTreeNode ultraTreeNode5 = new Infragistics.Win.UltraWinTree.UltraTreeNode();
			Infragistics.Win.UltraWinTree.Override _override1 = new Infragistics.Win.UltraWinTree.Override();
			this.lblContactsBook = new Infragistics.Win.Misc.UltraLabel();
			this.panelTree = new System.Windows.Forms.Panel();
			this.treeContacts = new Infragistics.Win.UltraWinTree.UltraTree();
			this.pnlBottom = new System.Windows.Forms.Panel();
			this.toolTipManager = new UltraToolTipManager(this.components);
			this.panelTree.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.treeContacts)).BeginInit();
			this.pnlBottom.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblContactsBook
			// 
			this.lblContactsBook.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			appearance1.Cursor = System.Windows.Forms.Cursors.Hand;
			appearance1.FontData.UnderlineAsString = "True";
			appearance1.ForeColor = System.Drawing.Color.Blue;
			appearance1.Image = ((object)(resources.GetObject("appearance1.Image")));
			this.lblContactsBook.Appearance = appearance1;
			this.lblContactsBook.BackColorInternal = System.Drawing.Color.Transparent;
			this.lblContactsBook.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.lblContactsBook.Location = new System.Drawing.Point(8, 8);
			this.lblContactsBook.Name = "lblContactsBook";
			this.lblContactsBook.Size = new System.Drawing.Size(184, 16);
			this.lblContactsBook.TabIndex = 0;
			this.lblContactsBook.Text = "  Add/Manage Contacts...";
			this.lblContactsBook.Click += new System.EventHandler(this.lblContactsBook_Click);
			// 
			// panelTree
			// 
			this.panelTree.Controls.Add(this.treeContacts);
			this.panelTree.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelTree.Location = new System.Drawing.Point(0, 0);
			this.panelTree.Name = "panelTree";
			this.panelTree.Size = new System.Drawing.Size(216, 368);
			this.panelTree.TabIndex = 2;
			// 
			// treeContacts
			// 
			this.treeContacts.AllowDrop = true;
			this.treeContacts.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
			this.treeContacts.Dock = System.Windows.Forms.DockStyle.Fill;
			this.treeContacts.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.treeContacts.Location = new System.Drawing.Point(0, 0);
			this.treeContacts.Name = "treeContacts";
			ultraTreeNode1.Text = "Anna";
			ultraTreeNode2.Text = "Boris";
			ultraTreeNode3.Text = "Carla";
			ultraTreeNode4.Text = "Dmitri";
			ultraTreeNode5.Text = "Elena";
			this.treeContacts.Nodes.AddRange(new Infragistics.Win.UltraWinTree.UltraTreeNode[] {
			ultraTreeNode1,
			ultraTreeNode2,
			ultraTreeNode3,
			ultraTreeNode4,
			ultraTreeNode5});
			_override1.NodeDoubleClickAction = Infragistics.Win.UltraWinTree.NodeDoubleClickAction.ToggleExpansion;
			_override1.ReserveImageSpace = Infragistics.Win.DefaultableBoolean.True;
			_override1.TipStyleNode = Infragistics.Win.UltraWinTree.TipStyleNode.Hide;
			this.treeContacts.Override = _override1;
			this.treeContacts.ScrollBounds = Infragistics.Win.UltraWinTree.ScrollBounds.ScrollToFill;
			this.treeContacts.ShowLines = false;
			this.treeContacts.ShowRootLines = false;
			this.treeContacts.Size = new System.Drawing.Size(216, 368);
			this.treeContacts.TabIndex = 0;
			// 
			// pnlBottom
			// 
			this.pnlBottom.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(176)), ((System.Byte)(206)), ((System.Byte)(255)));
			this.pnlBottom.Controls.Add(this.lblContactsBook);
			this.pnlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pnlBottom.Location = new System.Drawing.Point(0, 368);
			this.pnlBottom.Name = "pnlBottom";
			this.pnlBottom.Size = new System.Drawing.Size(216, 32);
			this.pnlBottom.TabIndex = 3;
			// 
			// toolTipManager
			// 
			this.toolTipManager.AutoPopDelay = 0;
			this.toolTipManager.ContainingControl = this;
			this.toolTipManager.DisplayStyle = Infragistics.Win.ToolTipDisplayStyle.BalloonTip;
			this.toolTipManager.InitialDelay = 100;
			// 
			// ContactsList
			// 
			this.Controls.Add(this.panelTree);
			this.Controls.Add(this.pnlBottom);
			this.Name = "ContactsList";
			this.Size = new System.Drawing.Size(216, 400);
			this.panelTree.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.treeContacts)).EndInit();
			this.pnlBottom.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Control.MousePosition and similar values are in screen coordinates, so they are
		/// converted to tree client coordinates before hit-testing; a point over no node yields
		/// null.
		/// </summary>
		private Controller.InheritedContact PointToContact(Point pointInScreen)
		{
			Point pointInTree = this.treeContacts.PointToClient(pointInScreen);
			UltraTreeNode node = this.treeContacts.GetNodeFromPoint(pointInTree);
			return NodeToContact(node);
		}

		/// <summary>
		/// A bound node's ListObject is the DataRowView of its row, and the row is returned only
		/// when it is an InheritedContact. Unbound nodes, such as the designer's sample nodes, have
		/// no list object and give null.
		/// </summary>
		private Controller.InheritedContact NodeToContact(UltraTreeNode node)
		{
			if (node == null)
				return null;
			object listObject = node.ListObject;
			if (listObject == null)
				return null;
			DataRowView rowView = (DataRowView)listObject;
			if (rowView == null)
				return null;
			return rowView.Row as Controller.InheritedContact;
		}

		/// <summary>
		/// Ignores its argument and returns the same shared appearance for every contact.
		/// </summary>
		private Infragistics.Win.Appearance GetAppearance(Controller.InheritedContact contact)
		{
			return defaultContactAppearance;
		}




		private void treeContacts_SelectionDragStart(object sender, EventArgs e)
		{
			// Uses the contact under the pointer rather than the tree's selection. A drag starts
			// only when Util.IsRowThere accepts that contact.
			Controller.InheritedContact contact = PointToContact(System.Windows.Forms.Control.MousePosition);
			if (Util.IsRowThere(contact))
			{
				this.treeContacts.DoDragDrop(contact, DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Scroll);
			}
		}
		private void treeContacts_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{
			Controller.InheritedContact contact = PointToContact(System.Windows.Forms.Control.MousePosition);
			if (Util.IsRowThere(contact))
			{
				// The contact picks the effect from the dragged data. Any position not over an
				// accepted contact gets None, which refuses the drop.
				e.Effect = contact.GetDropEffect(e.Data);
			}
			else
			{
				e.Effect = DragDropEffects.None;
			}
		}
		private void treeContacts_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			Controller.InheritedContact contact = PointToContact(System.Windows.Forms.Control.MousePosition);
			if (Util.IsRowThere(contact))
			{
				ClipboardUtil.GetActivity(e.Data);
				// The activity opens in the main form only when DoDrop returns an
				// InheritedActivity.
				Controller.InheritedActivity activity = contact.DoDrop(e.Data) as Controller.InheritedActivity;

				if (activity != null)
					App.MainForm.ShowActivity(activity);
			}
		}

		private void lblContactsBook_Click(object sender, System.EventArgs e)
		{
			App.MainForm.ShowAddContacts();
		}


		private void treeContacts_BeforeDataNodesCollectionPopulated(object sender, Infragistics.Win.UltraWinTree.BeforeDataNodesCollectionPopulatedEventArgs e)
		{
			// Initialize list columns.  This will be executed only once.
			if (!columnsInitialized)
			{
				// Adds a DisplayLabel column to the first column set and makes it the node text
				// and sorted column. This runs before any node is initialized, so
				// InitializeDataNode can write Cells["DisplayLabel"].
				Infragistics.Win.UltraWinTree.UltraTreeColumnSet columnSet = (Infragistics.Win.UltraWinTree.UltraTreeColumnSet)this.treeContacts.ColumnSettings.ColumnSets[0];
				columnSet.Columns.Add("DisplayLabel");
				columnSet.NodeTextColumn = columnSet.Columns["DisplayLabel"];
				columnSet.SortedColumns.Add(columnSet.Columns["DisplayLabel"], true);

				// Format the Tree
				FormatTree();
				columnsInitialized = true;
			}
		}

		private void treeContacts_InitializeDataNode(object sender, Infragistics.Win.UltraWinTree.InitializeDataNodeEventArgs e)
		{
			Controller.InheritedContact contact = NodeToContact(e.Node);

			// Each node gets the shared appearance, and its label is composed as "FullName
			// (DisplayAs) <Email>".
			e.Node.Override.NodeAppearance = GetAppearance(contact);

			// Since there's no CellAppearance setting, we need to set both:  1) The NodeAppearance (above) and 2) the cell value with color code.
			e.Node.Cells["DisplayLabel"].Value = string.Format("{0} ({1}) <{2}>", contact.FullName, contact.DisplayAs, contact.Email);
		}
		private void treeContacts_MouseEnterElement(object sender, UIElementEventArgs e)
		{
			Controller.InheritedContact contact = PointToContact(System.Windows.Forms.Control.MousePosition);
			// If the element entered is not over a contact, the tooltip keeps whatever it last
			// held.
			if (contact != null)
			{
				// Uses the same fields as the node label, with two spaces around the parenthesised
				// part.
				this.toolTipInfo.ToolTipTitle = string.Format("{0}  ({1})  <{2}>", contact.FullName, contact.DisplayAs, contact.Email);

				string status = "";
				// The status line depends on contact.Validated. For ToBeInvited, the text also
				// depends on whether the user's own identity is validated. Validated adds nothing,
				// and any other value prints its enum name. The fixed usage hint is appended
				// afterwards in every case.
				switch (contact.Validated)
				{
					case Controller.ContactStatus.ToBeInvited:
						if (App.Identity.Validated)
							status = status + "This contact will be invited when you go online.\r\n";
						else
							status = status + "This contact will be invited when you verify at least one of\r\nyour email addresses.\r\n";
						break;
					case Controller.ContactStatus.Invited:
						status = status + "This contact has been invited.\r\n";
						break;
					case Controller.ContactStatus.Registered:
						status = status + "This contact has not yet completed registration by verifying their email address.\r\n";
						break;
					case Controller.ContactStatus.Validated:
						// Nothing to report
						break;
					default:
						status = status + "This contact's status is: " + contact.Validated.ToString() + ".\r\n";
						break;
				}
				status = status + "Drag this contact to an activity (or the activity to this contact)\r\nto share the activity with this contact.\r\nDouble-click to add or manage contacts.";

				this.toolTipInfo.ToolTipText = status;
			}
		}
		private void treeContacts_MouseLeaveElement(object sender, UIElementEventArgs e)
		{
			this.toolTipInfo.ToolTipTitle = "";
			this.toolTipInfo.ToolTipText = "";
			// The title and text are cleared as well as the tip hidden, so no stale contact
			// details remain.
			this.toolTipManager.HideToolTip();
		}

		private void treeContacts_DoubleClick(object sender, EventArgs e)
		{
			// A double-click on a contact opens that contact; a double-click anywhere else opens
			// the add-contacts screen.
			Controller.InheritedContact contact = PointToContact(System.Windows.Forms.Control.MousePosition);
			if (contact != null)
				App.MainForm.ShowContacts(contact);
			else
				App.MainForm.ShowAddContacts();
		}
	}
}
