/*
 * Shows a note's attachments as a flat list of checkbox nodes in a tree, one node per attachment,
 * keyed by the attachment's address and holding the attachment object in its Tag. Attachments
 * arrive from dropped or pasted data, from a file picker, or from an existing array. Each path
 * skips null results and addresses already present, adds a node through AddNode and SetNode, and
 * then calls OnAttachmentsChanged to refresh the Remove All button and the empty label and
 * optionally raise AttachmentsChanged. Init wires every handler, so it must run after
 * construction. A left click on a node's text opens the attachment through the main form, and
 * hovering shows a tooltip built from the attachment's name and description.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinToolTip;

namespace Solnotec
{
	/// <summary>
	/// Summary description for MiniModeAttachments.
	/// </summary>
	public class MiniModeAttachments : System.Windows.Forms.UserControl
	{
		private Infragistics.Win.UltraWinToolTip.UltraToolTipInfo toolTipInfo;
		private Infragistics.Win.Misc.UltraGroupBox grpAll;
		private Infragistics.Win.Misc.UltraButton btnClose;
		private Infragistics.Win.UltraWinTree.UltraTree treeAttachments;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private Infragistics.Win.Misc.UltraButton btnRemove;
		private Infragistics.Win.Misc.UltraButton btnRemoveAll;
		private Infragistics.Win.UltraWinToolTip.UltraToolTipManager toolTipManager;
		private Infragistics.Win.Misc.UltraButton btnAttachFiles;
		private Infragistics.Win.Misc.UltraLabel lblEmpty;

		//
		// EVENTS
		//

		internal event System.EventHandler AttachmentsChanged;
		internal event AttachmentAddedEventHandler AttachmentAdded;
		internal event System.EventHandler CloseRequested;

		//
		// PROPERTIES
		//

		internal bool HasAttachments
			{ get { return treeAttachments.Nodes.Count > 0; } }

		internal int AttachmentsCount
			{ get { return treeAttachments.Nodes.Count; } }

		/// <summary>
		/// Builds a new array in node order on each read. An entry is null when a node's Tag is not
		/// an InheritedNoteAttachment, such as the designer's placeholder node before Init clears
		/// it.
		/// </summary>
		internal Controller.InheritedNoteAttachment[] Attachments
		{
			get
			{
				int count = treeAttachments.Nodes.Count;
				Controller.InheritedNoteAttachment[] attachments
					= new Controller.InheritedNoteAttachment[count];
				for (int i = 0; i < count; i++)
				{
					attachments[i]
						= treeAttachments.Nodes[i].Tag
						as Controller.InheritedNoteAttachment;
				}
				return attachments;
			}
		}

		internal UltraTree TreeAttachments
			{get{return treeAttachments;}}

		[
			DefaultValue("GroupBoxBorderStyle.RectangularDoubleSolid")
		]
		public GroupBoxBorderStyle ContentsBorderStyle
		{
			get
			{ return grpAll.BorderStyle; }
			set
			{ grpAll.BorderStyle = value; }
		}

		//
		// MEMBER VARS
		//

		private Point mouseDownPosition = Point.Empty;
		/// <summary>
		/// MouseDown records the press here in screen coordinates, and the Click handler reads it
		/// back because Click's EventArgs carry no position or button.
		/// </summary>
		private MouseButtons mouseDownButton = 0;

		//
		// PUBLIC METHODS
		//

		public MiniModeAttachments()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Handlers are added with +=, so each further call would subscribe them again and one
		/// click would act more than once.
		/// </summary>
		internal void Init()
		{
			// Attachments
			if (treeAttachments.Nodes.Count > 0)
			{
				Infragistics.Win.AppearanceData appData
					= new AppearanceData();
				AppearancePropFlags flags
					= AppearancePropFlags.BackColor
					| AppearancePropFlags.BackColor2;
				treeAttachments.Nodes[0].ResolveAppearance(ref appData, ref flags);
				treeAttachments.Override.SelectedNodeAppearance.BackColor
					= appData.BackColor;
				treeAttachments.Override.SelectedNodeAppearance.ForeColor
					= Color.BlueViolet;
			}
			// Removes the placeholder without calling OnAttachmentsChanged, so no
			// AttachmentsChanged event fires here.
			treeAttachments.Nodes.Clear();
			Infragistics.Win.Appearance appearance;
			// Appearance keys are the enum member names, and SetNode looks them up with the same
			// ToString, so both places must stay in step.
			appearance = treeAttachments.Appearances.Add(
				Controller.NoteAttachmentTypes.OutlookEmail.ToString());
			appearance.Image = Images.GetBitmap("attachment_email.bmp");
			appearance = treeAttachments.Appearances.Add(
				Controller.NoteAttachmentTypes.File.ToString());
			appearance.Image = Images.GetBitmap("attachment_file.bmp");
			appearance = treeAttachments.Appearances.Add(
				Controller.NoteAttachmentTypes.URL.ToString());
			appearance.Image = Images.GetBitmap("attachment_url.bmp");
			int controlWidth = treeAttachments.Size.Width;
			// The width is read only once, here. With the designer's tree width of 352, labels are
			// capped at 320 pixels, and longer text is cut with an ellipsis by the node
			// appearance.
			treeAttachments.Override.MaxLabelWidth = controlWidth - 32;
			treeAttachments.MouseEnterElement
				+= new Infragistics.Win.UIElementEventHandler(
				treeAttachments_MouseEnterElement);
			treeAttachments.MouseLeaveElement
				+= new Infragistics.Win.UIElementEventHandler(
				treeAttachments_MouseLeaveElement);
			treeAttachments.MouseDown
				+= new System.Windows.Forms.MouseEventHandler(
				treeAttachments_MouseDown);
			treeAttachments.Click
				+= new System.EventHandler(treeAttachments_Click);
			treeAttachments.AfterCheck
				+= new Infragistics.Win.UltraWinTree.AfterNodeChangedEventHandler(
				treeAttachments_AfterCheck);
			// One tooltip object is shared by the whole tree; the enter and leave handlers rewrite
			// its title and text for the node under the mouse.
			toolTipInfo = new UltraToolTipInfo();
			toolTipManager.SetUltraToolTip(treeAttachments, toolTipInfo);
			// Remove stays disabled until a node is checked (see AfterCheck), and Remove All until
			// OnAttachmentsChanged finds nodes.
			btnRemove.Enabled = false;
			btnRemoveAll.Enabled = false;
			// Controls
			btnClose.Click
				+= new System.EventHandler(btnClose_Click);
			btnAttachFiles.Click
				+= new System.EventHandler(btnAttachFiles_Click);
			btnRemove.Click
				+= new System.EventHandler(btnRemove_Click);
			btnRemoveAll.Click
				+= new System.EventHandler(btnRemoveAll_Click);
		}

		//
		// PROTECTED METHODS
		//

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		//
		// PRIVATE METHODS
		//

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinTree.UltraTreeNode ultraTreeNode1 = new Infragistics.Win.UltraWinTree.UltraTreeNode();
			Infragistics.Win.UltraWinTree.Override _override1 = new Infragistics.Win.UltraWinTree.Override();
			Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
			this.grpAll = new Infragistics.Win.Misc.UltraGroupBox();
			this.btnRemoveAll = new Infragistics.Win.Misc.UltraButton();
			this.btnClose = new Infragistics.Win.Misc.UltraButton();
			this.btnRemove = new Infragistics.Win.Misc.UltraButton();
			this.treeAttachments = new Infragistics.Win.UltraWinTree.UltraTree();
			this.toolTipManager = new Infragistics.Win.UltraWinToolTip.UltraToolTipManager(this.components);
			this.btnAttachFiles = new Infragistics.Win.Misc.UltraButton();
			this.lblEmpty = new Infragistics.Win.Misc.UltraLabel();
			((System.ComponentModel.ISupportInitialize)(this.grpAll)).BeginInit();
			this.grpAll.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.treeAttachments)).BeginInit();
			this.SuspendLayout();
			// 
			// grpAll
			// 
			appearance1.BackColor = System.Drawing.Color.WhiteSmoke;
			appearance1.BackColor2 = System.Drawing.Color.Gainsboro;
			appearance1.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			this.grpAll.Appearance = appearance1;
			this.grpAll.BackColorInternal = System.Drawing.SystemColors.ControlLight;
			this.grpAll.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.RectangularDoubleSolid;
			appearance2.BorderColor = System.Drawing.Color.DarkOrange;
			this.grpAll.ContentAreaAppearance = appearance2;
			this.grpAll.Controls.Add(this.lblEmpty);
			this.grpAll.Controls.Add(this.btnAttachFiles);
			this.grpAll.Controls.Add(this.btnRemoveAll);
			this.grpAll.Controls.Add(this.btnClose);
			this.grpAll.Controls.Add(this.btnRemove);
			this.grpAll.Controls.Add(this.treeAttachments);
			this.grpAll.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grpAll.Location = new System.Drawing.Point(0, 0);
			this.grpAll.Name = "grpAll";
			this.grpAll.Size = new System.Drawing.Size(368, 240);
			this.grpAll.TabIndex = 0;
			// 
			// btnRemoveAll
			// 
			this.btnRemoveAll.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.btnRemoveAll.Location = new System.Drawing.Point(208, 208);
			this.btnRemoveAll.Name = "btnRemoveAll";
			this.btnRemoveAll.Size = new System.Drawing.Size(72, 23);
			this.btnRemoveAll.TabIndex = 3;
			this.btnRemoveAll.Text = "Remove All";
			// 
			// btnClose
			// 
			this.btnClose.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.btnClose.Location = new System.Drawing.Point(296, 208);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(64, 23);
			this.btnClose.TabIndex = 2;
			this.btnClose.Text = "Close";
			// 
			// btnRemove
			// 
			this.btnRemove.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.btnRemove.Location = new System.Drawing.Point(100, 208);
			this.btnRemove.Name = "btnRemove";
			this.btnRemove.Size = new System.Drawing.Size(104, 23);
			this.btnRemove.TabIndex = 1;
			this.btnRemove.Text = "Remove Selected";
			// 
			// treeAttachments
			// 
			this.treeAttachments.AllowDrop = true;
			this.treeAttachments.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.treeAttachments.ImagePadding = 6;
			this.treeAttachments.Location = new System.Drawing.Point(8, 8);
			this.treeAttachments.Name = "treeAttachments";
			this.treeAttachments.NodeConnectorStyle = Infragistics.Win.UltraWinTree.NodeConnectorStyle.None;
			ultraTreeNode1.Text = "Leave me here";
			this.treeAttachments.Nodes.AddRange(new Infragistics.Win.UltraWinTree.UltraTreeNode[] {
																									  ultraTreeNode1});
			_override1.BorderStyleNode = Infragistics.Win.UIElementBorderStyle.None;
			_override1.HotTracking = Infragistics.Win.DefaultableBoolean.True;
			appearance3.Cursor = System.Windows.Forms.Cursors.Hand;
			appearance3.FontData.UnderlineAsString = "True";
			appearance3.ForeColor = System.Drawing.Color.RoyalBlue;
			_override1.HotTrackingNodeAppearance = appearance3;
			_override1.LabelEdit = Infragistics.Win.DefaultableBoolean.False;
			_override1.Multiline = Infragistics.Win.DefaultableBoolean.False;
			appearance4.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
			_override1.NodeAppearance = appearance4;
			_override1.NodeDoubleClickAction = Infragistics.Win.UltraWinTree.NodeDoubleClickAction.ToggleCheck;
			_override1.NodeSpacingAfter = 1;
			_override1.NodeSpacingBefore = 1;
			_override1.NodeStyle = Infragistics.Win.UltraWinTree.NodeStyle.CheckBox;
			_override1.SelectionType = Infragistics.Win.UltraWinTree.SelectType.Single;
			_override1.ShowExpansionIndicator = Infragistics.Win.UltraWinTree.ShowExpansionIndicator.CheckOnExpand;
			_override1.TipStyleNode = Infragistics.Win.UltraWinTree.TipStyleNode.Hide;
			this.treeAttachments.Override = _override1;
			this.treeAttachments.ScrollBounds = Infragistics.Win.UltraWinTree.ScrollBounds.None;
			this.treeAttachments.ShowLines = false;
			this.treeAttachments.ShowRootLines = false;
			this.treeAttachments.Size = new System.Drawing.Size(352, 196);
			this.treeAttachments.TabIndex = 0;
			// 
			// toolTipManager
			// 
			this.toolTipManager.ContainingControl = this;
			// 
			// btnAttachFiles
			// 
			this.btnAttachFiles.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.btnAttachFiles.Location = new System.Drawing.Point(8, 208);
			this.btnAttachFiles.Name = "btnAttachFiles";
			this.btnAttachFiles.Size = new System.Drawing.Size(88, 23);
			this.btnAttachFiles.TabIndex = 4;
			this.btnAttachFiles.Text = "Attach Files...";
			// 
			// lblEmpty
			// 
			appearance5.BackColor = System.Drawing.Color.White;
			this.lblEmpty.Appearance = appearance5;
			this.lblEmpty.Location = new System.Drawing.Point(16, 16);
			this.lblEmpty.Name = "lblEmpty";
			this.lblEmpty.TabIndex = 5;
			this.lblEmpty.Text = "No attachments";
			// 
			// MiniModeAttachments
			// 
			this.BackColor = System.Drawing.Color.PapayaWhip;
			this.Controls.Add(this.grpAll);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name = "MiniModeAttachments";
			this.Size = new System.Drawing.Size(368, 240);
			((System.ComponentModel.ISupportInitialize)(this.grpAll)).EndInit();
			this.grpAll.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.treeAttachments)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Returns true when the data carries any of the three formats that
		/// AddAttachments(IDataObject) reads, so a caller can decide whether to accept a drop
		/// before adding anything.
		/// </summary>
		internal bool IsAttachable(IDataObject data)
		{
			bool attachable
				= ClipboardUtil.HasEmailData(data)
				|| ClipboardUtil.HasFiles(data)
				|| ClipboardUtil.HasURL(data);
			return attachable;
		}

		/// <summary>
		/// Reads emails, then files, then a single URL; one data object can contribute all three.
		/// Only attachments that are new to the tree are returned, so the array is empty when
		/// everything was a duplicate.
		/// </summary>
		internal Controller.InheritedNoteAttachment[] AddAttachments(IDataObject data)
		{
			bool anyAdded = false;
			ArrayList addedAttachments = new ArrayList();
			if (ClipboardUtil.HasEmailData(data))
			{
				IEmail[] emails = ClipboardUtil.GetEmails(data);
				foreach (IEmail email in emails)
				{
					// The finally block disposes each MailItem even when it was skipped as null or
					// duplicate. If creation throws, the email is still disposed, but the
					// exception ends the loop.
					try
					{
						Controller.InheritedNoteAttachment attachment
							= App.Controller.NoteAttachments.NewNoteAttachment(email);
						if (attachment == null)
							continue;
						// The address is the node key, so an email whose address is already listed
						// is silently skipped.
						if (treeAttachments.GetNodeByKey(attachment.Address) == null)
						{
							AddNode(attachment);
							addedAttachments.Add(attachment);
							anyAdded = true;
							// AttachmentAdded fires for each new attachment right away, and
							// AttachmentsChanged fires once after all of them.
							OnAttachmentAdded(attachment);
						}
					}
					finally
					{
						if (email is Solnotec.IOutlook.MailItem)
							((Solnotec.IOutlook.MailItem)email).Dispose();
					}
				}
			}
			if (ClipboardUtil.HasFiles(data))
			{
				string[] filenames = ClipboardUtil.GetFiles(data);
				// raiseEvents is false so the files do not fire their own AttachmentsChanged; the
				// single event at the end covers emails, files and the URL together.
				if (AttachFiles(filenames, addedAttachments, false))
					anyAdded = true;
			}
			if (ClipboardUtil.HasURL(data))
			{
				string url = ClipboardUtil.GetURL(data);
				// An empty URL string is ignored.
				if (url != "")
				{
					Controller.InheritedNoteAttachment urlAttachment
						= App.Controller.NoteAttachments.NewNoteAttachment(
							url, Controller.NoteAttachmentTypes.URL);
					if (urlAttachment != null)
					{
						if (treeAttachments.GetNodeByKey(urlAttachment.Address) == null)
						{
							AddNode(urlAttachment);
							addedAttachments.Add(urlAttachment);
							anyAdded = true;
							OnAttachmentAdded(urlAttachment);
						}
					}
				}
			}
			if (anyAdded)
				OnAttachmentsChanged(true);
			return addedAttachments.ToArray(typeof(Controller.InheritedNoteAttachment))
				as Controller.InheritedNoteAttachment[];
		}

		/// <summary>
		/// Appends each new attachment to the caller's list and raises AttachmentAdded for it
		/// whatever raiseEvents is. raiseEvents only decides whether AttachmentsChanged fires,
		/// while the button and label state is refreshed either way. Returns true when at least one
		/// file was added.
		/// </summary>
		internal bool AttachFiles(string[] filenames, ArrayList attachments, bool raiseEvents)
		{
			bool anyAdded = false;
			foreach (string filename in filenames)
			{
				Controller.InheritedNoteAttachment attachment
					= App.Controller.NoteAttachments.NewNoteAttachment(
						filename, Controller.NoteAttachmentTypes.File);
				if (attachment != null)
				{
					if (treeAttachments.GetNodeByKey(attachment.Address) == null)
					{
						AddNode(attachment);
						anyAdded = true;
						attachments.Add(attachment);
						OnAttachmentAdded(attachment);
					}
				}
			}
			if (anyAdded)
				OnAttachmentsChanged(raiseEvents);
			return anyAdded;
		}

		/// <summary>
		/// Unlike the other add paths, this raises no AttachmentAdded, only one AttachmentsChanged.
		/// Null entries and known addresses are skipped, and the array itself must not be null.
		/// </summary>
		internal bool AddAttachments(Controller.InheritedNoteAttachment[] attachments)
		{
			bool anyAdded = false;
			foreach (Controller.InheritedNoteAttachment attachment in attachments)
			{
				if (attachment != null
					&& treeAttachments.GetNodeByKey(attachment.Address) == null)
				{
					AddNode(attachment);
					anyAdded = true;
				}
			}
			if (anyAdded)
				OnAttachmentsChanged(true);
			return anyAdded;
		}

		/// <summary>
		/// Finds the node by the attachment's address and refreshes its Tag, icon and text; an
		/// unknown address is ignored and no event is raised.
		/// </summary>
		internal void UpdateAttachment(Controller.InheritedNoteAttachment attachment)
		{
			if (attachment == null)
				return;
			UltraTreeNode node = treeAttachments.GetNodeByKey(attachment.Address);
			if (node != null)
				SetNode(node, attachment);
		}

		/// <summary>
		/// Does nothing, and raises nothing, when no node has this address.
		/// </summary>
		internal void RemoveAttachment(string address)
		{
			UltraTreeNode node = treeAttachments.GetNodeByKey(address);
			if (node != null)
			{
				node.Remove();
				OnAttachmentsChanged(true);
			}
		}

		/// <summary>
		/// Raises AttachmentsChanged even if the tree was already empty. After the clear,
		/// HasAttachments is false, so Remove All ends up disabled.
		/// </summary>
		internal void RemoveAllAttachments()
		{
			treeAttachments.Nodes.Clear();
			btnRemove.Enabled = false;
			btnRemoveAll.Enabled = HasAttachments;
			OnAttachmentsChanged(true);
		}

		internal void Reset()
		{
			RemoveAllAttachments();
		}

		internal bool HasAttachment(string address)
		{
			UltraTreeNode node = treeAttachments.GetNodeByKey(address);
			return node != null;
		}

		private void OnAttachmentAdded(Controller.InheritedNoteAttachment attachment)
		{
			if (AttachmentAdded != null)
				AttachmentAdded(this, new AttachmentAddedArgs(attachment));
		}

		/// <summary>
		/// Button and label state are refreshed even when raiseEvents is false; only the event
		/// itself is suppressed.
		/// </summary>
		private void OnAttachmentsChanged(bool raiseEvents)
		{
			btnRemoveAll.Enabled = HasAttachments;
			lblEmpty.Visible = treeAttachments.Nodes.Count == 0;
			if (raiseEvents && AttachmentsChanged != null)
				AttachmentsChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// Nodes.Add uses the address as key. Keys must be unique, which every caller ensures by
		/// checking GetNodeByKey first.
		/// </summary>
		private void AddNode(Controller.InheritedNoteAttachment attachment)
		{
			UltraTreeNode node
				= treeAttachments.Nodes.Add(attachment.Address, attachment.Name);
			SetNode(node, attachment);
		}

		private void SetNode(
			UltraTreeNode node, Controller.InheritedNoteAttachment attachment)
		{
			node.Tag = attachment;
			// AttachmentType is an int, so it is cast to the enum to get the same key Init used
			// when registering the icons.
			node.Override.NodeAppearance
				= treeAttachments.Appearances[
				((Controller.NoteAttachmentTypes)
				attachment.AttachmentType).ToString()];
			// File nodes show only the file name part of the address. For example, the address
			// C:\docs\plan.txt shows plan.txt. If GetFileName throws or returns empty, as for a
			// path ending in a separator, the node shows Name. Types not listed keep the text they
			// already have.
			switch (attachment.AttachmentType)
			{
				case (int)Controller.NoteAttachmentTypes.File:
					string description;
					try
						{ description = System.IO.Path.GetFileName(attachment.Address); }
					catch
						{ description = ""; }
					node.Text
						= (description == "") ? attachment.Name : description;
					break;
				case (int)Controller.NoteAttachmentTypes.OutlookEmail:
					node.Text = attachment.Name;
					break;
				case (int)Controller.NoteAttachmentTypes.URL:
					node.Text = attachment.Name;
					break;
			}
		}

		private void RemoveSelectedAttachments()
		{
			// Checked nodes are collected first and removed afterwards, so the Nodes collection is
			// not changed while it is being enumerated.
			ArrayList unwantedNodes = new ArrayList();
			foreach (UltraTreeNode node in treeAttachments.Nodes)
			{
				if (node.CheckedState == System.Windows.Forms.CheckState.Checked)
					unwantedNodes.Add(node);
			}
			foreach (UltraTreeNode node in unwantedNodes)
				node.Remove();
			// After the removal no checked nodes remain, so Remove is disabled whether or not
			// anything was removed.
			btnRemove.Enabled = false;
			if (unwantedNodes.Count > 0)
				OnAttachmentsChanged(true);
		}

		/// <summary>
		/// Converts a screen point to tree client coordinates and returns the node there, or null
		/// over empty space.
		/// </summary>
		private UltraTreeNode PointToNode(Point pointInScreen)
		{
			Point pointClient = treeAttachments.PointToClient(pointInScreen);
			UltraTreeNode tnode = treeAttachments.GetNodeFromPoint(pointClient);
			return tnode;
		}

		private Controller.InheritedNoteAttachment NodeToAttachment(UltraTreeNode node)
		{
			if (node == null)
				return null;
			return node.Tag as Controller.InheritedNoteAttachment;
		}

		private Controller.InheritedNoteAttachment PointToAttachment(Point pointInScreen)
		{
			return NodeToAttachment(PointToNode(pointInScreen));
		}

		//
		// EVENT HANDLERS
		//

		private void btnClose_Click(object sender, System.EventArgs e)
		{
			if (CloseRequested != null)
				CloseRequested(this, EventArgs.Empty);
		}

		/// <summary>
		/// Only files that exist can be chosen, and several may be picked at once. Cancel returns
		/// with nothing changed. The collected list is thrown away; raiseEvents is true, so
		/// AttachmentsChanged fires once for the whole selection.
		/// </summary>
		private void btnAttachFiles_Click(object sender, System.EventArgs e)
		{
			using (OpenFileDialog dlgSelectAttachmentFiles = new OpenFileDialog())
			{
				dlgSelectAttachmentFiles.FileName = "*";
				dlgSelectAttachmentFiles.Multiselect = true;
				dlgSelectAttachmentFiles.CheckFileExists = true;
				dlgSelectAttachmentFiles.Filter = "All files (*.*)|*.*";
				dlgSelectAttachmentFiles.Title =
					"Please select the files you'd like to attach (as shortcuts) to this note";
				DialogResult result = dlgSelectAttachmentFiles.ShowDialog(this);
				if (result != DialogResult.OK)
					return;
				ArrayList attachments = new ArrayList();
				AttachFiles(dlgSelectAttachmentFiles.FileNames, attachments, true);
			}
		}

		private void btnRemove_Click(object sender, System.EventArgs e)
		{
			RemoveSelectedAttachments();
		}

		private void btnRemoveAll_Click(object sender, System.EventArgs e)
		{
			RemoveAllAttachments();
		}

		private void treeAttachments_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Stored in screen coordinates so the Click handler can convert it back to tree
			// coordinates.
			mouseDownPosition = treeAttachments.PointToScreen(new Point(e.X, e.Y));
			mouseDownButton = e.Button;
		}

		/// <summary>
		/// Opens an attachment only when the press landed on a node's text element with the left
		/// button. A press on the checkbox, the icon or blank space finds no text element and does
		/// nothing.
		/// </summary>
		private void treeAttachments_Click(object sender, System.EventArgs e)
		{
			Point pointInScreen = mouseDownPosition;
			Point pointClient = treeAttachments.PointToClient(pointInScreen);
			NodeTextUIElement textElement
				= treeAttachments.UIElement.ElementFromPoint(pointClient)
				as NodeTextUIElement;
			if (textElement == null)
				return;
			Controller.InheritedNoteAttachment attachment
				= NodeToAttachment(textElement.Node);
			if (attachment != null && mouseDownButton == MouseButtons.Left)
				App.MainForm.OpenAttachment(attachment);
		}

		/// <summary>
		/// Remove is enabled exactly when at least one node is checked; the scan stops at the first
		/// checked node.
		/// </summary>
		private void treeAttachments_AfterCheck(object sender, NodeEventArgs e)
		{
			bool any = false;
			foreach (UltraTreeNode node in treeAttachments.Nodes)
			{
				if (node.CheckedState == System.Windows.Forms.CheckState.Checked)
				{
					any = true;
					break;
				}
			}
			btnRemove.Enabled = any;
		}

		private void treeAttachments_MouseEnterElement(
			object sender, Infragistics.Win.UIElementEventArgs e)
		{
			// GetAncestor also matches when the element under the mouse sits inside a node's text
			// element.
			NodeTextUIElement textElement
				= e.Element.GetAncestor(typeof(NodeTextUIElement))
				as NodeTextUIElement;
			if (textElement == null)
				return;
			Controller.InheritedNoteAttachment attachment
				= NodeToAttachment(textElement.Node);
			if (attachment == null)
				return;
			// With a description, the name becomes the title and the description the body. Without
			// one, the title is blank and the name is the body.
			if (!attachment.IsDescriptionNull())
			{
				toolTipInfo.ToolTipTitle = attachment.Name;
				toolTipInfo.ToolTipText = attachment.Description;
			}
			else
			{
				toolTipInfo.ToolTipTitle = "";
				toolTipInfo.ToolTipText = attachment.Name;
			}
			toolTipManager.SetUltraToolTip(treeAttachments, toolTipInfo);
		}

		/// <summary>
		/// Clears the shared text so a stale tooltip cannot reappear over a non-node element.
		/// </summary>
		private void treeAttachments_MouseLeaveElement(object sender, Infragistics.Win.UIElementEventArgs e)
		{
			toolTipInfo.ToolTipTitle = "";
			toolTipInfo.ToolTipText = "";
			toolTipManager.HideToolTip();
		}

		/// <summary>
		/// Carries the one new attachment to AttachmentAdded subscribers.
		/// </summary>
		internal class AttachmentAddedArgs : System.EventArgs
		{
			private Controller.InheritedNoteAttachment attachment;

			internal AttachmentAddedArgs(Controller.InheritedNoteAttachment attachment)
			{
				this.attachment = attachment;
			}

			internal Controller.InheritedNoteAttachment Attachment
				{ get{return this.attachment;} }
		}

		internal delegate void AttachmentAddedEventHandler(object sender, AttachmentAddedArgs args);
	}
}
