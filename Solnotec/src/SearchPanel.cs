/*
 * A WinForms user control that runs a text search over activities, notes and emails and shows the
 * hits in a free-form tree, with one top-level node per category. Search reloads the option
 * checkboxes from preferences and escapes the text for DataTable LIKE filters. It then runs a
 * case-insensitive Select on each table and rebuilds each category's children, tagging every child
 * node with its row. The mouse, tooltip and drag handlers read that Tag to decide what kind of row
 * they are handling. Subscribe runs from OnLoad and hooks table and settings events that keep the
 * shown nodes in step, and Unsubscribe runs when the parent form closes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Text;
using Microsoft.Win32;
using System.Drawing.Design;

using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinToolTip;
using Infragistics.Win.UltraWinToolbars; 
using Infragistics.Win.UltraWinEditors;

namespace Solnotec
{
	/// <summary>
	/// The panel owns its search state; the parent form only calls Search, and the data tables
	/// reach it through the events hooked in Subscribe.
	/// </summary>
	public class SearchPanel : System.Windows.Forms.UserControl, ISubscriber
	{
		
		/// <summary>
		/// Suffixes that pick an appearance variant for the user's own rows versus rows received
		/// from others; the NOTMINE variant is italic.
		/// </summary>
		const string MINE = "mine";
		const string NOTMINE = "notmine";

		/// <summary>
		/// Appearance keys for email cells: READ versus UNREAD controls bold, and IMAGE, NOIMAGE
		/// and BLANK choose the opened or unopened icon, no image, or a blank bitmap.
		/// </summary>
		const string READ_IMAGE = "read_image";
		const string UNREAD_IMAGE = "unread_image";
		const string READ_NOIMAGE = "read_noimage";
		const string UNREAD_NOIMAGE = "unread_noimage";
		const string READ_BLANK = "read_blank";
		const string UNREAD_BLANK = "unread_blank";
		
		/// <summary>
		/// The last raw, unescaped search text; the Refresh button passes it back into Search,
		/// which escapes it again.
		/// </summary>
		private string searchText = "";

		#region Nodes

		/// <summary>
		/// Category nodes taken by index from the designer's node list, so their order there must
		/// stay Activities, Notes, Emails.
		/// </summary>
		Infragistics.Win.UltraWinTree.UltraTreeNode activitiesNode;
		Infragistics.Win.UltraWinTree.UltraTreeNode notesNode;
		Infragistics.Win.UltraWinTree.UltraTreeNode emailsNode;
		
		/// <summary>
		/// The column set assigned to every email result node so that sender, date and subject lay
		/// out as a small grid per node.
		/// </summary>
		Infragistics.Win.UltraWinTree.UltraTreeColumnSet emailsColumnSet;
		Infragistics.Win.UltraWinTree.UltraTreeNodeColumn senderNameColumn;
		Infragistics.Win.UltraWinTree.UltraTreeNodeColumn receivedDateColumn;
		Infragistics.Win.UltraWinTree.UltraTreeNodeColumn subjectColumn;

		#endregion Nodes

		/// <summary>
		/// A single tooltip object for the whole tree; each hovered node rewrites its title, text
		/// and image, and leaving a node clears it.
		/// </summary>
		Infragistics.Win.UltraWinToolTip.UltraToolTipInfo toolTipInfo;
		/// <summary>
		/// Screen position of the last mouse-down, compared on mouse-up to tell a click from a
		/// drag; Point.Empty means no press has been seen.
		/// </summary>
		private System.Drawing.Point mouseDownPosition = System.Drawing.Point.Empty;
		private Infragistics.Win.UltraWinTree.UltraTree treeResults;
		private Infragistics.Win.Misc.UltraExpandableGroupBox grpOptions;
		private Infragistics.Win.Misc.UltraExpandableGroupBoxPanel ultraExpandableGroupBoxPanel1;
		private System.Windows.Forms.Splitter splitter1;
		private System.Windows.Forms.Panel panel1;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkIncludeForeignActivities;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkIncludeForeignNotes;
		private Infragistics.Win.Misc.UltraButton btnRefresh;
		private Infragistics.Win.UltraWinToolTip.UltraToolTipManager toolTipManager;
		private System.ComponentModel.IContainer components;

		#region Main

		/// <summary>
		/// InitializeComponent must run first, because the category nodes are read from the tree it
		/// builds.
		/// </summary>
		public SearchPanel()
		{

			InitializeComponent();
		
			activitiesNode = treeResults.Nodes[0];
			notesNode = treeResults.Nodes[1];
			emailsNode = treeResults.Nodes[2];

			// disable emails for now
			emailsNode.Enabled = false;

			// setup emails columns
			
			emailsColumnSet = treeResults.ColumnSettings.ColumnSets.Add("Emails");
			
			// Grid layout: sender at (0,0) and date at (2,0) share the top row, and the subject at
			// (0,2) spans 4 cells under them.
			emailsColumnSet.LabelPosition = NodeLayoutLabelPosition.None;
			emailsColumnSet.Columns.Clear();

			senderNameColumn = emailsColumnSet.Columns.Add("SenderName");
			senderNameColumn.CellAppearance.BorderAlpha = Alpha.Transparent;
			senderNameColumn.CellAppearance.TextVAlign = VAlign.Top;
			senderNameColumn.LayoutInfo.OriginX = 0;
			senderNameColumn.LayoutInfo.OriginY = 0;
			
			receivedDateColumn = emailsColumnSet.Columns.Add("ReceivedDate");
			receivedDateColumn.CellAppearance.BorderAlpha = Alpha.Transparent;
			receivedDateColumn.CellAppearance.TextVAlign = VAlign.Top;
			receivedDateColumn.CellAppearance.TextHAlign = HAlign.Right;
			receivedDateColumn.LayoutInfo.OriginX = 2;
			receivedDateColumn.LayoutInfo.OriginY = 0;

			subjectColumn = emailsColumnSet.Columns.Add("Subject");
			subjectColumn.CellAppearance.BorderAlpha = Alpha.Transparent;
			subjectColumn.CellAppearance.TextVAlign = VAlign.Top;
			subjectColumn.LayoutInfo.OriginX = 0;
			subjectColumn.LayoutInfo.OriginY = 2;
			subjectColumn.LayoutInfo.SpanX = 4;

			// setup common appearances

			string[] markParts = {MINE, NOTMINE};
			// Enum.GetName is called with the loop index, so this relies on the Statuses values
			// running from zero without gaps; it builds two appearances per status.
			for (int statusNum = 0, statusCount = Enum.GetValues(typeof(Controller.Statuses)).Length;
				statusNum < statusCount; statusNum++)
			{
				string statusName = Enum.GetName(typeof(Controller.Statuses), statusNum);

				foreach (string markPart in markParts)
				{
					// Keys look like "activity_status2_notmine"; SetActivityNodeAppearance must
					// format the same key, or it gets no appearance.
					Infragistics.Win.Appearance appearanceForStatus = 
						treeResults.Appearances.Add(string.Format("activity_status{0}_{1}",
						statusNum, markPart));
					appearanceForStatus.Image =
						Images.GetBitmap(string.Format("ActivitiesList.status_16x16_{0}.bmp",
						statusName.ToLower()));
					if (markPart == NOTMINE)
					{
						appearanceForStatus.FontData.Italic = DefaultableBoolean.True;
					}
					
				}
			}

			// Notes have no status, so only the two ownership variants "note_mine" and
			// "note_notmine" are created.
			foreach (string markPart in markParts)
			{
				Infragistics.Win.Appearance appearanceForStatus = 
					treeResults.Appearances.Add("note_" + markPart);

				appearanceForStatus.Image = Images.GetBitmap("Note.bmp");
				if (markPart == NOTMINE)
				{
					appearanceForStatus.FontData.Italic = DefaultableBoolean.True;
				}
			}

			{
				// Unread email cells are bold; every email appearance shows a hand cursor because
				// a click opens the email.
				Infragistics.Win.Appearance _unreadImage = treeResults.Appearances.Add(UNREAD_IMAGE);
				_unreadImage.Image = Images.GetIcon("UnopenedMail.ico");
				_unreadImage.ImageVAlign = VAlign.Middle;
				_unreadImage.TextVAlign = VAlign.Middle;
				_unreadImage.FontData.Bold = DefaultableBoolean.True;
				_unreadImage.Cursor = Cursors.Hand;
			}
			
			{
				Infragistics.Win.Appearance _readImage = treeResults.Appearances.Add(READ_IMAGE);
				_readImage.Image = Images.GetIcon("OpenedMail.ico");
				_readImage.ImageVAlign = VAlign.Middle;
				_readImage.TextVAlign = VAlign.Middle;
				_readImage.Cursor = Cursors.Hand;
			}

			{
				Infragistics.Win.Appearance _unreadNoImage = treeResults.Appearances.Add(UNREAD_NOIMAGE);
				_unreadNoImage.FontData.Bold = DefaultableBoolean.True;
				_unreadNoImage.Cursor = Cursors.Hand;
			}

			{
				Infragistics.Win.Appearance _readNoImage = treeResults.Appearances.Add(READ_NOIMAGE);
				_readNoImage.Cursor = Cursors.Hand;
			}

			{
				Infragistics.Win.Appearance _unreadBlank = treeResults.Appearances.Add(UNREAD_BLANK);
				_unreadBlank.Image = Images.GetIcon("blank.bmp");
				_unreadBlank.ImageVAlign = VAlign.Middle;
				_unreadBlank.TextVAlign = VAlign.Middle;
				_unreadBlank.FontData.Bold = DefaultableBoolean.True;
				_unreadBlank.Cursor = Cursors.Hand;
			}

			{
				Infragistics.Win.Appearance _readBlank = treeResults.Appearances.Add(READ_BLANK);
				_readBlank.Image = Images.GetIcon("blank.bmp");
				_readBlank.ImageVAlign = VAlign.Middle;
				_readBlank.TextVAlign = VAlign.Middle;
				_readBlank.Cursor = Cursors.Hand;
			}
			
			// toolTipInfo
			toolTipInfo = new UltraToolTipInfo();
			// Binds the shared toolTipInfo to the tree; MouseEnterElement fills it in for
			// whichever node is under the pointer.
			toolTipManager.SetUltraToolTip(treeResults, toolTipInfo);
			
			// events
			treeResults.SizeChanged +=
				new EventHandler(treeResults_SizeChanged);
			treeResults.MouseEnterElement +=
				new UIElementEventHandler(treeResults_MouseEnterElement);
			treeResults.MouseLeaveElement += 
				new UIElementEventHandler(treeResults_MouseLeaveElement);
			chkIncludeForeignActivities.CheckedChanged +=
				new EventHandler(chkIncludeForeignActivities_CheckedChanged);
			chkIncludeForeignNotes.CheckedChanged +=
				new EventHandler(chkIncludeForeignNotes_CheckedChanged);
			this.btnRefresh.Click +=
				new EventHandler(btnRefresh_Click);
			treeResults.MouseDown +=
				new MouseEventHandler(treeResults_MouseDown);
			treeResults.MouseUp +=
				new MouseEventHandler(treeResults_MouseUp);
			treeResults.SelectionDragStart += 
				new System.EventHandler(treeResults_SelectionDragStart);
			treeResults.DragOver +=
				new DragEventHandler(treeResults_DragOver);
			treeResults.DragDrop +=
				new DragEventHandler(treeResults_DragDrop);
			this.VisibleChanged +=
				new EventHandler(SearchPanel_VisibleChanged);
		}

		protected override void Dispose( bool disposing )
		{
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Designer Stuff

		/// <summary>
		/// Level 0 (the categories) gets override1 and level 1 (the results) gets override2, which
		/// adds blue underlined hot-tracking and hides expansion indicators. The four root nodes
		/// are added in the order the constructor indexes; "Files" is added but stays disabled.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			Infragistics.Win.UltraWinTree.Override _override1 = new Infragistics.Win.UltraWinTree.Override();
			Infragistics.Win.UltraWinTree.Override _override2 = new Infragistics.Win.UltraWinTree.Override();
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinTree.UltraTreeNode ultraTreeNode1 = new Infragistics.Win.UltraWinTree.UltraTreeNode();
			Infragistics.Win.UltraWinTree.Override _override3 = new Infragistics.Win.UltraWinTree.Override();
			Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(SearchPanel));
			Infragistics.Win.UltraWinTree.UltraTreeNode ultraTreeNode2 = new Infragistics.Win.UltraWinTree.UltraTreeNode();
			Infragistics.Win.UltraWinTree.Override _override4 = new Infragistics.Win.UltraWinTree.Override();
			Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinTree.UltraTreeNode ultraTreeNode3 = new Infragistics.Win.UltraWinTree.UltraTreeNode();
			Infragistics.Win.UltraWinTree.Override _override5 = new Infragistics.Win.UltraWinTree.Override();
			Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinTree.UltraTreeNode ultraTreeNode4 = new Infragistics.Win.UltraWinTree.UltraTreeNode();
			Infragistics.Win.UltraWinTree.Override _override6 = new Infragistics.Win.UltraWinTree.Override();
			Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinTree.Override _override7 = new Infragistics.Win.UltraWinTree.Override();
			Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
			this.treeResults = new Infragistics.Win.UltraWinTree.UltraTree();
			this.grpOptions = new Infragistics.Win.Misc.UltraExpandableGroupBox();
			this.ultraExpandableGroupBoxPanel1 = new Infragistics.Win.Misc.UltraExpandableGroupBoxPanel();
			this.btnRefresh = new Infragistics.Win.Misc.UltraButton();
			this.chkIncludeForeignNotes = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
			this.chkIncludeForeignActivities = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.panel1 = new System.Windows.Forms.Panel();
			this.toolTipManager = new Infragistics.Win.UltraWinToolTip.UltraToolTipManager(this.components);
			((System.ComponentModel.ISupportInitialize)(this.treeResults)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.grpOptions)).BeginInit();
			this.grpOptions.SuspendLayout();
			this.ultraExpandableGroupBoxPanel1.SuspendLayout();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// treeResults
			// 
			this.treeResults.AllowDrop = true;
			this.treeResults.Dock = System.Windows.Forms.DockStyle.Fill;
			this.treeResults.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.treeResults.Location = new System.Drawing.Point(0, 0);
			this.treeResults.Name = "treeResults";
			_override1.HotTracking = Infragistics.Win.DefaultableBoolean.False;
			_override1.NodeDoubleClickAction = Infragistics.Win.UltraWinTree.NodeDoubleClickAction.None;
			_override1.ReserveImageSpace = Infragistics.Win.DefaultableBoolean.True;
			_override1.SelectionType = Infragistics.Win.UltraWinTree.SelectType.ExtendedAutoDrag;
			_override1.ShowExpansionIndicator = Infragistics.Win.UltraWinTree.ShowExpansionIndicator.CheckOnExpand;
			_override2.HotTracking = Infragistics.Win.DefaultableBoolean.True;
			appearance1.FontData.UnderlineAsString = "True";
			appearance1.ForeColor = System.Drawing.Color.Blue;
			_override2.HotTrackingNodeAppearance = appearance1;
			appearance2.Cursor = System.Windows.Forms.Cursors.Hand;
			_override2.NodeAppearance = appearance2;
			_override2.NodeDoubleClickAction = Infragistics.Win.UltraWinTree.NodeDoubleClickAction.ToggleExpansion;
			_override2.ShowExpansionIndicator = Infragistics.Win.UltraWinTree.ShowExpansionIndicator.Never;
			this.treeResults.NodeLevelOverrides.Add(_override1);
			this.treeResults.NodeLevelOverrides.Add(_override2);
			appearance3.Image = resources.GetObject("appearance3.Image");
			_override3.NodeAppearance = appearance3;
			ultraTreeNode1.Override = _override3;
			ultraTreeNode1.Text = "Activities";
			appearance4.Image = resources.GetObject("appearance4.Image");
			_override4.NodeAppearance = appearance4;
			ultraTreeNode2.Override = _override4;
			ultraTreeNode2.Text = "Notes";
			appearance5.ForeColorDisabled = System.Drawing.Color.Gray;
			appearance5.Image = resources.GetObject("appearance5.Image");
			_override5.NodeAppearance = appearance5;
			ultraTreeNode3.Override = _override5;
			ultraTreeNode3.Text = "Emails";
			ultraTreeNode4.Enabled = false;
			appearance6.ForeColorDisabled = System.Drawing.Color.Gray;
			appearance6.Image = resources.GetObject("appearance6.Image");
			_override6.NodeAppearance = appearance6;
			ultraTreeNode4.Override = _override6;
			ultraTreeNode4.Text = "Files";
			this.treeResults.Nodes.AddRange(new Infragistics.Win.UltraWinTree.UltraTreeNode[] {
				ultraTreeNode1,
				ultraTreeNode2,
				ultraTreeNode3,
				ultraTreeNode4});
			_override7.Multiline = Infragistics.Win.DefaultableBoolean.True;
			appearance7.ImageVAlign = Infragistics.Win.VAlign.Top;
			_override7.NodeAppearance = appearance7;
			_override7.NodeSpacingAfter = 2;
			_override7.NodeSpacingBefore = 2;
			appearance8.BackColor = System.Drawing.Color.White;
			appearance8.ForeColor = System.Drawing.Color.Purple;
			_override7.SelectedNodeAppearance = appearance8;
			_override7.SelectionType = Infragistics.Win.UltraWinTree.SelectType.Extended;
			_override7.TipStyleNode = Infragistics.Win.UltraWinTree.TipStyleNode.Hide;
			this.treeResults.Override = _override7;
			this.treeResults.ScrollBounds = Infragistics.Win.UltraWinTree.ScrollBounds.ScrollToLastItem;
			this.treeResults.ShowLines = false;
			this.treeResults.Size = new System.Drawing.Size(264, 421);
			this.treeResults.TabIndex = 0;
			this.treeResults.ViewStyle = Infragistics.Win.UltraWinTree.ViewStyle.FreeForm;
			// 
			// grpOptions
			// 
			this.grpOptions.Controls.Add(this.ultraExpandableGroupBoxPanel1);
			this.grpOptions.Dock = System.Windows.Forms.DockStyle.Top;
			this.grpOptions.Expanded = false;
			this.grpOptions.ExpandedSize = new System.Drawing.Size(264, 112);
			this.grpOptions.HeaderClickAction = Infragistics.Win.Misc.GroupBoxHeaderClickAction.ToggleExpansion;
			this.grpOptions.Location = new System.Drawing.Point(0, 0);
			this.grpOptions.Name = "grpOptions";
			this.grpOptions.Size = new System.Drawing.Size(264, 24);
			this.grpOptions.TabIndex = 1;
			this.grpOptions.Text = "Options";
			this.grpOptions.ViewStyle = Infragistics.Win.Misc.GroupBoxViewStyle.Office2003;
			// 
			// ultraExpandableGroupBoxPanel1
			// 
			this.ultraExpandableGroupBoxPanel1.Controls.Add(this.btnRefresh);
			this.ultraExpandableGroupBoxPanel1.Controls.Add(this.chkIncludeForeignNotes);
			this.ultraExpandableGroupBoxPanel1.Controls.Add(this.chkIncludeForeignActivities);
			this.ultraExpandableGroupBoxPanel1.Location = new System.Drawing.Point(-10000, -10000);
			this.ultraExpandableGroupBoxPanel1.Name = "ultraExpandableGroupBoxPanel1";
			this.ultraExpandableGroupBoxPanel1.TabIndex = 0;
			this.ultraExpandableGroupBoxPanel1.Visible = false;
			// 
			// btnRefresh
			// 
			this.btnRefresh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnRefresh.Location = new System.Drawing.Point(108, 56);
			this.btnRefresh.Name = "btnRefresh";
			this.btnRefresh.TabIndex = 2;
			this.btnRefresh.Text = "Refresh";
			// 
			// chkIncludeForeignNotes
			// 
			this.chkIncludeForeignNotes.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.chkIncludeForeignNotes.BackColor = System.Drawing.Color.Transparent;
			this.chkIncludeForeignNotes.Location = new System.Drawing.Point(8, 32);
			this.chkIncludeForeignNotes.Name = "chkIncludeForeignNotes";
			this.chkIncludeForeignNotes.Size = new System.Drawing.Size(172, 20);
			this.chkIncludeForeignNotes.TabIndex = 1;
			this.chkIncludeForeignNotes.Text = "Include others' notes";
			// 
			// chkIncludeForeignActivities
			// 
			this.chkIncludeForeignActivities.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.chkIncludeForeignActivities.BackColor = System.Drawing.Color.Transparent;
			this.chkIncludeForeignActivities.Location = new System.Drawing.Point(8, 8);
			this.chkIncludeForeignActivities.Name = "chkIncludeForeignActivities";
			this.chkIncludeForeignActivities.Size = new System.Drawing.Size(172, 20);
			this.chkIncludeForeignActivities.TabIndex = 0;
			this.chkIncludeForeignActivities.Text = "Include others' activities";
			// 
			// splitter1
			// 
			this.splitter1.Cursor = System.Windows.Forms.Cursors.HSplit;
			this.splitter1.Dock = System.Windows.Forms.DockStyle.Top;
			this.splitter1.Location = new System.Drawing.Point(0, 24);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(264, 3);
			this.splitter1.TabIndex = 2;
			this.splitter1.TabStop = false;
			this.splitter1.Visible = false;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.treeResults);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point(0, 27);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(264, 421);
			this.panel1.TabIndex = 3;
			// 
			// toolTipManager
			// 
			this.toolTipManager.ContainingControl = this;
			// 
			// SearchPanel
			// 
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.splitter1);
			this.Controls.Add(this.grpOptions);
			this.Name = "SearchPanel";
			this.Size = new System.Drawing.Size(264, 448);
			((System.ComponentModel.ISupportInitialize)(this.treeResults)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.grpOptions)).EndInit();
			this.grpOptions.ResumeLayout(false);
			this.ultraExpandableGroupBoxPanel1.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion

		#endregion Main

		#region Searching

		/// <summary>
		/// Re-reads options and label width before searching, so checkbox state always reflects
		/// App.Preferences at the time of the search.
		/// </summary>
		public void Search(string searchText)
		{
			// set options
			SetOptions();

			// set label width
			SetMaxLabelWidth();

			// clean up search text
			string rawSearchText = searchText;
			// The parameter shadows the field; from here on the local holds the escaped form used
			// in filter strings.
			searchText = ProcessSearchText(searchText);

			// dont act on empty search text
			if (searchText == string.Empty)
			{
				// Whitespace-only input trims to empty and returns here, leaving the previous
				// results and the saved text untouched.
				return;
			}

			// save it for potential redo later
			this.searchText = rawSearchText;

			// activities
			int activityCount = SearchActivities(searchText,
				chkIncludeForeignActivities.Checked);
			// Each category is expanded only when it has hits, so empty categories stay collapsed.
			activitiesNode.Expanded = (activityCount > 0);

			// notes
			int noteCount = SearchNotes(searchText,
				chkIncludeForeignNotes.Checked);
			notesNode.Expanded = (noteCount > 0);
			
			// emails
			int emailCount = SearchEmails(searchText);
			emailsNode.Expanded = (emailCount > 0);

			// resize columns in emails column set
			ResizeColumns();

			// bring results into view
			if (activityCount > 0)
			{
				// Scrolls to the first non-empty category, in the order activities, notes, emails.
				activitiesNode.BringIntoView(true);
			}
			else if (noteCount > 0)
			{
				notesNode.BringIntoView(true);
			}
			else if (emailCount > 0)
			{
				emailsNode.BringIntoView(true);
			}
		}

		/// <summary>
		/// Produces text that can sit inside a quoted '*...*' LIKE pattern. Every whitespace
		/// character becomes a plain space, the wildcard and bracket characters are wrapped in
		/// brackets, and single quotes are doubled for the string literal.
		/// </summary>
		private string ProcessSearchText(string text)
		{

			// trim
			text = text.Trim();

			// replace each whitespace char with a space
			text = Regex.Replace(text, @"\s", " ");

			// escape special chars
			text = text.Replace("[", "\t");
			// "[" is parked as a tab so that escaping "]" cannot touch the brackets it adds; this
			// only works because the whitespace step has already removed real tabs. Example:
			// "a[b]" becomes "a\tb]", then "a\tb[]]", then "a[[]b[]]".
			text = text.Replace("]", "[]]");
			text = text.Replace("\t", "[[]");
			text = text.Replace("*", "[*]");
			text = text.Replace("%", "[%]");
			text = text.Replace("'", "''");

			// return cleaned search text
			return text;
		}

		#endregion Searching

		#region Appearances

		/// <summary>
		/// Collapses every run of whitespace, including line breaks, into one space and trims
		/// before Util.TruncateString applies maxLength.
		/// </summary>
		private string CleanAndTruncate(string textToTruncate, int maxLength)
		{
			// replace CRLF and other funny whitespace with single space
			// trim
			string clean = Regex.Replace(textToTruncate, @"\s+", " "
				, RegexOptions.Singleline).Trim();

			// truncate if necessary
			return Util.TruncateString(clean, maxLength);
		}

		#endregion Appearances

		#region Options

		private void SetMaxLabelWidth()
		{
			// Leaves room for margins, indent and the image; with a width of 264 and an indent of
			// 20 it gives 264-20-20-32 = 192, and never less than 50.
			treeResults.Override.MaxLabelWidth =
				Math.Max(50,
				treeResults.Size.Width - 20 - treeResults.Indent -
				32);
		}

		private void SetOptions()
		{
		
			// App.Preferences holds the true values; the checkbox handlers write back into it, and
			// this method and the settings event read from it.
			chkIncludeForeignActivities.Checked =
				App.Preferences.IncludeForeignActivities;
			chkIncludeForeignNotes.Checked =
				App.Preferences.IncludeForeignNotes;
		}

	#endregion Options

	#region Activities

		/// <summary>
		/// Filters on name, comment and where-with. Unless foreign rows are included, it ANDs in an
		/// owner match, e.g. "(Name LIKE '*abc*' OR ...) AND (Owner = '&lt;id&gt;')". Results come
		/// newest-modified first.
		/// </summary>
		private int SearchActivities(string searchText,
			bool includeForeign)
		{
			// search criteria
			string titleCriteria = string.Format(
				"Name LIKE '*{0}*' OR Comment LIKE '*{0}*' OR WhereWith LIKE '*{0}*'",
				searchText);
			string ownershipCriteria = includeForeign ? "" :
				string.Format("Owner = '{0}'", App.Identity.Id);
			string criteria =
				ownershipCriteria == string.Empty ? titleCriteria :
					string.Format("({0}) AND ({1})", titleCriteria, ownershipCriteria);

			// search activities
			bool wasCaseSensitive = App.Controller.Activities.CaseSensitive;
			// LIKE follows the table's CaseSensitive flag, so it is turned off only for this
			// Select and then put back, leaving other users of the table unaffected.
			App.Controller.Activities.CaseSensitive = false;
			Controller.InheritedActivity[]
				activities = (Controller.InheritedActivity[])
				App.Controller.Activities.Select(criteria, "Modified DESC");
			App.Controller.Activities.CaseSensitive = wasCaseSensitive;

			// recreate nodes
			activitiesNode.Nodes.Clear();
			foreach (Controller.InheritedActivity activity in activities)
			{
				Infragistics.Win.UltraWinTree.UltraTreeNode node =
					activitiesNode.Nodes.Add(activity.Id.ToString(), activity.Name);
				node.Tag = activity;
				SetActivityNodeAppearance(node, activity);
			}

			// title
			SetActivitiesNodeTitle();

			// return count of activities found
			return activities.Length;
		}

		private void SetActivityNodeAppearance(Infragistics.Win.UltraWinTree.UltraTreeNode node,
			Controller.InheritedActivity activity)
		{
			// Chooses the appearance from the row's status and ownership, using the key format the
			// constructor registered.
			string markPart = activity.Mine ? MINE : NOTMINE;
			string apearanceName =
				string.Format("activity_status{0}_{1}",
					activity.Status, markPart);
			node.Override.NodeAppearance = treeResults.Appearances[apearanceName];
		}

		/// <summary>
		/// The context crumb appears only for activities that have a parent; the owner line appears
		/// only for rows received from someone else.
		/// </summary>
		private void SetActivityNodeTooltip(Controller.InheritedActivity activity)
		{
			// get crumb
			string crumb = activity.GetParentActivity() == null ? "" :
				"Context:\r\n" + CalculateCrumb(activity);

			// assemble tooltip
			string lastModified = string.Format("\r\nLast modified: {0}",
				activity.Modified.ToString());
			string owner = activity.Mine ? "" :
				string.Format("\r\nVersion received from: {0}",
				activity.OwnerName);

			// format tooltip
			toolTipInfo.ToolTipTitle = activity.Name;
			toolTipInfo.ToolTipText =
				string.Format("{0}{1}{2}\r\n\r\nClick to show in Activities",
				crumb, lastModified, owner);
			toolTipInfo.ToolTipImage = ToolTipImage.Info;
		}


		/// <summary>
		/// Writes a count such as "Activities (3 Found)" and bolds the node when the count is
		/// positive. It reads the count from the child nodes, so it stays right after deletions
		/// too.
		/// </summary>
		private void SetActivitiesNodeTitle()
		{
			// determine number of results
			int resultCount = activitiesNode.Nodes.Count;

			// set title
			activitiesNode.Text = string.Format("Activities ({0} Found)", resultCount);
			// Uses the NodeAppearance set on this node in the designer; the bold change applies to
			// that shared appearance object.
			activitiesNode.Override.NodeAppearance.FontData.Bold = 
				(resultCount > 0) ? DefaultableBoolean.True : DefaultableBoolean.False;
		}

		/// <summary>
		/// Builds the ancestor path from the root down to the activity, one line each, indented by
		/// depth. Each parent is inserted at the front as indent, then name, then line break. For C
		/// at depth 2 under B under A, the result is "A", "    B", "        C" on three lines.
		/// </summary>
		private string CalculateCrumb(Controller.InheritedActivity activity)
		{

			StringBuilder crumbSoFar = new StringBuilder();
			crumbSoFar.Append(MakeCrumbIndent(activity));
			crumbSoFar.Append(activity.Name);
			for (Controller.InheritedActivity parent =
			activity.GetParentActivity();
			parent != null; parent = parent.GetParentActivity())
			{
				
				// prepend separator to first crumb
				crumbSoFar.Insert(0, "\r\n");

				// prepend name of parent activity
				crumbSoFar.Insert(0, parent.Name);

				// prepend indent
				crumbSoFar.Insert(0, MakeCrumbIndent(parent));
			}
	
			// return assembled crumb
			return crumbSoFar.ToString();

		}

		private string MakeCrumbIndent(Controller.InheritedActivity activity)
		{

			// Four spaces per outline level, e.g. depth 3 gives 12 spaces.
			return "".PadLeft(4 * activity.OutlineDepth);

		}
		
	/// <summary>
	/// Returns null for the category nodes, whose Tag is unset, and for nodes tagged with a note or
	/// email. Callers rely on this to test the node type.
	/// </summary>
	private Controller.InheritedActivity NodeToActivity(
		Infragistics.Win.UltraWinTree.UltraTreeNode node)
	{

		if (node == null)
		{
			return null;
		}

		return node.Tag as Controller.InheritedActivity;
		
	}

	#endregion Activities

	#region Notes

		/// <summary>
		/// Matches only the note contents and otherwise mirrors SearchActivities: optional owner
		/// filter, case-insensitive Select with the flag restored, newest first, and node key equal
		/// to the Id.
		/// </summary>
		private int SearchNotes(string searchText, bool includeForeign)
		{
			// search criteria
			string titleCriteria = string.Format(
				"Contents LIKE '*{0}*'", searchText);
			string ownershipCriteria = includeForeign ? "" :
				String.Format("Owner = {0}", App.Identity.Id);
			string criteria =
				ownershipCriteria == string.Empty ? titleCriteria :
					string.Format("({0}) AND ({1})", titleCriteria, ownershipCriteria);

			// search notes
			bool wasCaseSensitive = App.Controller.Notes.CaseSensitive;
			App.Controller.Notes.CaseSensitive = false;
			Controller.InheritedNote[] notes =
				(Controller.InheritedNote[]) App.Controller.Notes.Select(
				criteria, "Modified DESC");
			App.Controller.Notes.CaseSensitive = wasCaseSensitive;

			// recreate nodes
			notesNode.Nodes.Clear();
			foreach (Controller.InheritedNote note in notes)
			{
				// make blurb
				string blurb = MakeNoteBlurb(
					Util.RtfToText(note.Contents), searchText);

				// add node
				Infragistics.Win.UltraWinTree.UltraTreeNode node =
					notesNode.Nodes.Add(note.Id.ToString(), blurb);

				// set tag
				node.Tag = note;

				// set appearance
				SetNoteNodeAppearance(node, note);
			}

			// title
			SetNotesNodeTitle();

			// return count of notes found
			return notes.Length;
		}

		/// <summary>
		/// Shows the start of the note and, when the match lies beyond it, a snippet around the
		/// match. If the match sits at 34 in a 47-character text with a 6-character search,
		/// leftLength is min(15,34)=15 and rightLength is min(15,47-34-6)=7.
		/// </summary>
		private string MakeNoteBlurb(string fullText, string searchText)
		{

			// trim and truncate first 20 chars
			string trunc = CleanAndTruncate(fullText, 20);

			// check if the search text is in those 20 chats,
			// in which case no extra blurb is needed
			if (trunc.ToUpper().IndexOf(searchText.ToUpper()) > -1)
			{
				// The match is already visible in the leading text, so no snippet is added.
				return trunc;
			}
			
			// search text not within 20 chars
			// make blurb from around it if need be

			// calculate search text position
			int searchTextPos =
				fullText.ToUpper().IndexOf(searchText.ToUpper());
			// No match in the converted text, so only the leading text is shown.
			if (searchTextPos == -1)
			{
				return trunc;
			}

			// .. search text is in full text
			
			// calculate length of left part
			int leftLength = Math.Min(15, searchTextPos);

			// calculate length of right part
			int rightLength = Math.Min(15,
				fullText.Length - searchTextPos - searchText.Length);
			
			// assemble left part
			string left = leftLength == 0 ? "" :
				"..." + CleanAndTruncate(fullText.Substring(
				searchTextPos - leftLength, leftLength), -1);

			// assemble right part
			string right = rightLength == 0 ? "" :
				 CleanAndTruncate(fullText.Substring(
				searchTextPos + searchText.Length, rightLength), -1) + "...";

			// assemble blurb
			return trunc + " (" + left +
				searchText + right + ")";

		}

		/// <summary>
		/// Notes have one icon, so only ownership picks between "note_mine" and "note_notmine".
		/// </summary>
		private void SetNoteNodeAppearance(UltraTreeNode node,
			Controller.InheritedNote note)
		{
			string markPart = note.Mine ? MINE : NOTMINE;
			string apearanceName =
				"note_" + markPart;
			node.Override.NodeAppearance = treeResults.Appearances[apearanceName];
		}
		
		/// <summary>
		/// Lines appear in the order modified date, owner (only for received notes), up to 100
		/// characters of plain content, then the linked activities with their local numbers.
		/// </summary>
		private void SetNoteNodeTooltip(Controller.InheritedNote note)
		{

			// dates
			string lastModified =
				string.Format("Last modified: {0}", note.Modified.ToString());
			
			// owner
			string owner = note.Mine ? "" :
				string.Format("\r\nReceived from: {0}",
				note.OwnerName);
			
			// linked activites
			string activities;
			Controller.InheritedActivity[] linkedActivities
				= note.GetLinkedActivities();
			if (linkedActivities.Length == 0)
			{
				activities = "\r\nNot linked to any activities.";
			}
			else
			{
				StringBuilder builtActivities = new StringBuilder();
				foreach (Controller.InheritedActivity linkedActivity
					in linkedActivities)
				{
					builtActivities.AppendFormat(
						"\r\n  Activity #{0}: {1}",
						linkedActivity.LocalId, linkedActivity.Name);
				}
				activities = "\r\nLinked to: " +
					builtActivities.ToString();
			}

			// content
			string content =
				"\r\nNote contents:\r\n   " +
				CleanAndTruncate(Util.RtfToText(
				note.Contents), 100);

			// format tooltip
			toolTipInfo.ToolTipTitle = "";
			toolTipInfo.ToolTipText =
				string.Format("{0}{1}{2}{3}\r\n\r\nClick to show in Notebook",
				lastModified, owner, content, activities);
			toolTipInfo.ToolTipImage = ToolTipImage.Info;
		}

		/// <summary>
		/// Same pattern as SetActivitiesNodeTitle, for the notes category.
		/// </summary>
		private void SetNotesNodeTitle()
		{
			// determine number of results
			int resultCount = notesNode.Nodes.Count;

			// set title
			notesNode.Text = string.Format("Notes ({0} Found)", resultCount);
			notesNode.Override.NodeAppearance.FontData.Bold = 
				(resultCount > 0) ? DefaultableBoolean.True : DefaultableBoolean.False;
		}
		
	/// <summary>
	/// Returns null unless the node's Tag is a note.
	/// </summary>
	private Controller.InheritedNote NodeToNote(
		Infragistics.Win.UltraWinTree.UltraTreeNode node)
	{

		if (node == null)
		{
			return null;
		}

		return node.Tag as Controller.InheritedNote;
		
	}

	#endregion Notes

	#region Emails

	/// <summary>
	/// Returns 0 with the category cleared and disabled when the email table is not loaded.
	/// Otherwise it matches sender name, sender address and subject, using the column names the
	/// table reports. Results are sorted newest received first.
	/// </summary>
	private int SearchEmails(string searchText)
	{

		// enable or disable emails search if necessary
		if (! EnableDisableEmailsSearch())
		{
			return 0;
		}
		
		// search criteria
		string criteria = 
			string.Format(
			"{1} LIKE '*{0}*' OR {2} LIKE '*{0}*' OR {3} LIKE '*{0}*'",
			searchText, App.SyncController.Emails.SenderNameColumn.ColumnName,
			App.SyncController.Emails.SenderEmailAddressColumn.ColumnName,
			App.SyncController.Emails.SubjectColumn.ColumnName);

		// search emails
		bool wasCaseSensitive = App.SyncController.Emails.CaseSensitive;
		App.SyncController.Emails.CaseSensitive = false;
		Email[] emails = (Email[])App.SyncController.Emails.Select(
			criteria,
			string.Format("{0} DESC",
			App.SyncController.Emails.ReceivedTimeColumn.ColumnName));
		App.SyncController.Emails.CaseSensitive = wasCaseSensitive;

		// recreate nodes
		emailsNode.Nodes.Clear();
		// Email nodes get no key, unlike activity and note nodes.
		foreach (Email email in emails)
		{
			// add node
			UltraTreeNode node =
				emailsNode.Nodes.Add();

			// set tag
			node.Tag = email;

			// populate node
			PopulateEmailNode(node, email);
		}

		// title
		SetEmailsNodeTitle();

		// return count of emails found
		return emails.Length;
	}

	/// <summary>
	/// Email nodes show cells in the shared column set instead of a text label; the tooltip code
	/// later reads the image from the sender cell.
	/// </summary>
	private void PopulateEmailNode(UltraTreeNode node, Email email)
	{
		
		// associate columnset with node
		node.Override.ColumnSet = emailsColumnSet;

		// set cell values
		node.Cells[senderNameColumn].Value = email.SenderName;
		// The value here is the display string from Date.ToOutlookTimeOrDate, not the raw received
		// time.
		node.Cells[receivedDateColumn].Value = Date.ToOutlookTimeOrDate(email.ReceivedTime);
		node.Cells[subjectColumn].Value = email.Subject;

		// set cell appearances
		node.Cells[senderNameColumn].Appearance =
			email.Read ? treeResults.Appearances[READ_IMAGE] :
				treeResults.Appearances[UNREAD_IMAGE];
		node.Cells[receivedDateColumn].Appearance =
			email.Read ? treeResults.Appearances[READ_NOIMAGE] :
				treeResults.Appearances[UNREAD_NOIMAGE];
		node.Cells[subjectColumn].Appearance =
			treeResults.Appearances[READ_BLANK];

		// adjust spacing
		node.Override.NodeSpacingBefore = 1;
		node.Override.NodeSpacingAfter = 1;
	}

		/// <summary>
		/// Only adjusts widths when email results exist. With a tree width of 264 and a 17-pixel
		/// scrollbar, the subject gets 264-17-4-60 = 183 and the sender 183-80 = 103. A computed
		/// width of 50 or less leaves the old size.
		/// </summary>
		private void ResizeColumns()
		{
			if (emailsNode.Nodes.Count > 0)
			{
				int preferredCellWidth = treeResults.Width -
					SystemInformation.VerticalScrollBarWidth - 4 -
					60;

				// resize subject if you can
				if (preferredCellWidth > 50)
				{
					subjectColumn.LayoutInfo.PreferredCellSize =
						new Size(preferredCellWidth,
						subjectColumn.LayoutInfo.PreferredCellSize.Height);
				}

				// resize sender if you can
				int secondColWidth = preferredCellWidth - 80;
				if (secondColWidth > 50)
				{
					senderNameColumn.LayoutInfo.PreferredCellSize =
						new Size(secondColWidth,
						senderNameColumn.LayoutInfo.PreferredCellSize.Height);
				}
			}
		}

		/// <summary>
		/// The Email object fills the shared tooltip itself, using the image shown beside its
		/// sender.
		/// </summary>
		private void SetEmailNodeTooltip(Email email, Image image)
		{
			email.SetToolTipInfo(toolTipInfo, image);
		}

		/// <summary>
		/// Same pattern as the other title methods, for the emails category.
		/// </summary>
		private void SetEmailsNodeTitle()
		{
			// determine number of results
			int resultCount = emailsNode.Nodes.Count;

			// set title
			emailsNode.Text = string.Format("Emails ({0} Found)", resultCount);
			emailsNode.Override.NodeAppearance.FontData.Bold = 
				(resultCount > 0) ? DefaultableBoolean.True : DefaultableBoolean.False;
		}
		
	/// <summary>
	/// Returns null unless the node's Tag is an email.
	/// </summary>
	private Email NodeToEmail(
		Infragistics.Win.UltraWinTree.UltraTreeNode node)
	{

		if (node == null)
		{
			return null;
		}

		return node.Tag as Email;
		
	}

	/// <summary>
	/// Email search is available only when the sync controller exists and its email table has
	/// reached the Filled state. The result is also mirrored into the category node's Enabled flag.
	/// </summary>
	private bool EnableDisableEmailsSearch()
	{
		if (App.SyncController != null &&
			App.SyncController.Emails != null &&
			App.SyncController.Emails.State == SyncTableState.Filled)
		{
			emailsNode.Enabled = true;
			return true;
		}
		else
		{
			emailsNode.Nodes.Clear();	// because callers assume a clean slate
			emailsNode.Enabled = false;
			return false;
		}
	}

	#endregion Emails

	#region Events

	/// <summary>
	/// Fills the shared tooltip for the node under the pointer, testing activity, then note, then
	/// email. The current tooltip is hidden before new content is written. Email tooltips are shown
	/// only when the ShowEmailBodyInTooltip preference is set.
	/// </summary>
	private void treeResults_MouseEnterElement(
		object sender, UIElementEventArgs e)
	{

		// make behaviors different for different types of node
		// and any area that's not a node
		TreeNodeUIElement nodeElement = e.Element as TreeNodeUIElement;
		if (nodeElement != null)
		{
			UltraTreeNode node = nodeElement.Node;
			Controller.InheritedActivity activity = NodeToActivity(node);
			if (Util.IsRowThere(activity))
			{
				toolTipManager.HideToolTip();
				SetActivityNodeTooltip(activity);
			} 
			else
			{
				Controller.InheritedNote note = NodeToNote(node);
				if (Util.IsRowThere(note))
				{
					toolTipManager.HideToolTip();
					SetNoteNodeTooltip(note);
				}
				else
				{
					if (App.Preferences.ShowEmailBodyInTooltip)
					{
						Email email = NodeToEmail(node);
						if (Util.IsRowThere(email))
						{
							toolTipManager.HideToolTip();
							SetEmailNodeTooltip(email,
								(Image)node.Cells[senderNameColumn].Appearance.Image);
							// Returns so that the emails-category explanation below cannot
							// overwrite an email's own tooltip.
							return;
						}
					}
					// The emails category node explains whether email search is enabled, based on
					// the Enabled flag set by EnableDisableEmailsSearch.
					if (node == emailsNode)
					{
						if (node.Enabled)
						{
							toolTipInfo.ToolTipTitle =
								"Email Search is Enabled";
							toolTipInfo.ToolTipText =
								"The search covers the subject and sender fields of all the emails " +
								"\r\ncurrently in your emails viewlet (i.e. in the currently selected folder)";
							toolTipInfo.ToolTipImage =
								ToolTipImage.Warning;
						}
						else
						{
							toolTipInfo.ToolTipTitle = "Email Search is Disabled";
							toolTipInfo.ToolTipText =
								"You need to turn on the email integration feature (e.g. in the emails viewlet on the dashboard) " +
								"\r\nto search through emails. After you turn it on and see your emails, re-run the search.";
							toolTipInfo.ToolTipImage =
								ToolTipImage.Warning;
						}
					}
				}
			}
		}
	
	}

	/// <summary>
	/// Clears the shared tooltip when any node is left, so a node with no tooltip of its own does
	/// not show the previous node's text.
	/// </summary>
	private void treeResults_MouseLeaveElement(
		object sender, UIElementEventArgs e)
	{

		TreeNodeUIElement nodeElement = e.Element as TreeNodeUIElement;
		if (nodeElement != null)
		{
			// clear all tooltips
			toolTipInfo.ToolTipText = "";
			toolTipInfo.ToolTipTitle = "";
			toolTipInfo.ToolTipImage = ToolTipImage.Info;
			toolTipManager.HideToolTip();
		}
	}


	/// <summary>
	/// Keeps the label limit and email column widths matched to the new tree width.
	/// </summary>
	private void treeResults_SizeChanged(object sender, EventArgs e)
	{
		SetMaxLabelWidth();
		
		// resize columns
		ResizeColumns();
	}

	/// <summary>
	/// Saves to preferences right away; the results update only on the next search or Refresh.
	/// </summary>
	private void chkIncludeForeignActivities_CheckedChanged(object sender, EventArgs e)
	{
		App.Preferences.IncludeForeignActivities = chkIncludeForeignActivities.Checked;
	}

	private void chkIncludeForeignNotes_CheckedChanged(object sender, EventArgs e)
	{
		App.Preferences.IncludeForeignNotes = chkIncludeForeignNotes.Checked;
	}

	/// <summary>
	/// Passes the stored raw text, which Search escapes again; before any search has run, it is
	/// empty and Search returns early.
	/// </summary>
	private void btnRefresh_Click(object sender, EventArgs e)
	{
		Search(searchText);
	}

	/// <summary>
	/// Takes screen coordinates, as given by Control.MousePosition and DragEventArgs, and converts
	/// them to tree client coordinates for the hit test.
	/// </summary>
	private UltraTreeNode PointToNode(Point pointInScreen)
	{
		Point pointRelative = treeResults.PointToClient(pointInScreen);
		return treeResults.GetNodeFromPoint(pointRelative);
	}

	private void treeResults_MouseDown(object sender,
		System.Windows.Forms.MouseEventArgs e)
	{
		mouseDownPosition = Control.MousePosition;
	}

	private void treeResults_MouseUp(object sender,
		System.Windows.Forms.MouseEventArgs e)
	{
		// react only to left single-clicks
		if (e.Button == MouseButtons.Left)
		{

			// we only want to act on single-clicks, so make sure the mouse didn't
			// move much between mouse up and down, or in particular, that
			// the mouse isn't in drag mode. if it is, just exit 
			Point mouseUpPosition = Control.MousePosition;
			// A move of more than 5 pixels on either axis counts as a drag. For example, down at
			// (100,100) and up at (104,103) is a click, while up at (107,100) is ignored.
			if (mouseDownPosition == Point.Empty ||
				Math.Abs(mouseDownPosition.X - mouseUpPosition.X) > 5 ||
				Math.Abs(mouseDownPosition.Y - mouseUpPosition.Y) > 5)
			{
				return;
			}

			// get node
			UltraTreeNode node = PointToNode(mouseUpPosition);
			
			// see if its an activity, and if so, navigate to it
			Controller.InheritedActivity activity = NodeToActivity(node);
			// The node type decides the action: an activity opens in the activities view, a note
			// in the notebook, and an email opens only if it reports the Open feature.
			if (Util.IsRowThere(activity))
			{
				App.MainForm.ShowActivity(activity);
				return;
			}
			
			// see if its a note, and if so, navigate to it
			Controller.InheritedNote note = NodeToNote(node);
			if (Util.IsRowThere(note))
			{
				App.MainForm.ShowNoteInNotebook(note);
				return;
			}
			
			// see if its an email, and if so, open it
			Email email = NodeToEmail(node);
			if (Util.IsRowThere(email) &&
				((email.SupportedFeatures & SupportedFeatures.Open) != 0))
			{
				email.Open(this);
			}
		}
	}

	/// <summary>
	/// Updates the emails category whenever the panel is shown or hidden, since email loading can
	/// finish while the panel is hidden.
	/// </summary>
	private void SearchPanel_VisibleChanged(object sender, System.EventArgs e)
	{
		EnableDisableEmailsSearch();
	}

	#endregion Events

	#region Dragging

	/// <summary>
	/// Starts a drag for the node under the pointer. Activities and notes are dragged as the row
	/// object, while an email is wrapped in a one-element Email array.
	/// </summary>
	private void treeResults_SelectionDragStart(
		object sender, System.EventArgs e)
	{
	
		// get node at mouse position
		Point mousePos = System.Windows.Forms.Control.MousePosition;
		UltraTreeNode node = PointToNode(mousePos);
		if (node == null)
		{
			return;
		}

		// see what node was clicked
		Controller.InheritedActivity activity = NodeToActivity(node);
		if (Util.IsRowThere(activity))
		{
			treeResults.DoDragDrop(activity,
				(DragDropEffects.Move | DragDropEffects.Copy | DragDropEffects.Scroll));
		}
		else
		{
			Controller.InheritedNote note = NodeToNote(node);
			if (Util.IsRowThere(note))
			{
				treeResults.DoDragDrop(note,
					(DragDropEffects.Move | DragDropEffects.Copy | DragDropEffects.Scroll));
			}

			Email email = NodeToEmail(node);
			if (email != null)
			{
				treeResults.DoDragDrop(new Email[] {email},
					(DragDropEffects.Move | DragDropEffects.Copy | DragDropEffects.Scroll));
			}
		}

	}

	/// <summary>
	/// Only activity and note nodes accept drops, and the row decides the allowed effect from the
	/// dragged data; every other spot shows None.
	/// </summary>
	private void treeResults_DragOver(object sender,
		System.Windows.Forms.DragEventArgs e)
	{

		// get node at drop target
		UltraTreeNode node = PointToNode(new Point(e.X, e.Y));

		// see what node was hovered
		Controller.InheritedActivity activity = NodeToActivity(node);
		if (Util.IsRowThere(activity))
		{
			// let the activity decide the drop effect
			e.Effect = activity.GetDropEffect(e.Data);
			return;
		}

		Controller.InheritedNote note = NodeToNote(node);
		if (Util.IsRowThere(note))
		{
			// let the note decide the drop effect
			e.Effect = note.GetDropEffect(e.Data);
			return;
		}

		e.Effect = DragDropEffects.None;
	}

	/// <summary>
	/// Lets the target row handle the drop, then navigates. After a drop on an activity, the view
	/// shows the dropped activity if one came back, otherwise the target. A returned note is shown
	/// with its linked activity.
	/// </summary>
	private void treeResults_DragDrop(object sender,
		System.Windows.Forms.DragEventArgs e)
	{

		// get node at drop target
		UltraTreeNode node = PointToNode(new Point(e.X, e.Y));

		// see what node was dropped onto
		Controller.InheritedActivity activity = NodeToActivity(node);
		if (Util.IsRowThere(activity))
		{
			object droppedItem = activity.DoDrop(e.Data);
			if (droppedItem is Controller.InheritedActivity)
			{
				App.MainForm.ShowActivity(droppedItem as Controller.InheritedActivity);
			}
			else
			{
				App.MainForm.ShowActivity(activity);
			}

			if (droppedItem is Controller.InheritedNote)
			{
				App.MainForm.ShowNoteAndLinkedActivity(activity, droppedItem as Controller.InheritedNote);
			}
			

		}
		else
		{
			Controller.InheritedNote note = NodeToNote(node);
			if (Util.IsRowThere(note))
			{
				object droppedItem = note.DoDrop(e.Data);
				if (droppedItem is Controller.InheritedActivity)
				{
					App.MainForm.ShowActivity(droppedItem as Controller.InheritedActivity);
				}
			}
		}

	}
	#endregion Dragging

		#region Subscription

		/// <summary>
		/// Finds the result node by the Id key given when it was created; changes to activities not
		/// in the current results are ignored.
		/// </summary>
		private void Activities_ActivitiesNameChanged(object sender,
			DataColumnChangeEventArgs e)
		{
			// get node based on changed activity
			string id = e.Row["Id"].ToString();
			if (!activitiesNode.Nodes.Exists(id))
			{
				return;
			}
			UltraTreeNode node = activitiesNode.Nodes[id];

			// get activity for node
			Controller.InheritedActivity activity = NodeToActivity(node);
			
			// update name of node
			node.Text = activity.Name;
		}

		/// <summary>
		/// Reapplies the status and ownership appearance so that the icon follows the new status.
		/// </summary>
		private void Activities_ActivitiesStatusChanged(object sender,
			DataColumnChangeEventArgs e)
		{

			// get node based on changed activity
			string id = e.Row["Id"].ToString();
			if (!activitiesNode.Nodes.Exists(id))
			{
				return;
			}
			UltraTreeNode node = activitiesNode.Nodes[id];

			// get activity for node
			Controller.InheritedActivity activity = NodeToActivity(node);
			
			// update appearance
			SetActivityNodeAppearance(node, activity);
		}

		/// <summary>
		/// Deleted rows reject reads of their current version, so the Id is read from the Original
		/// version.
		/// </summary>
		private void Activities_ActivityDeleted(object sender,
			SchemaTDS.ActivityChangeEvent e)
		{
			// get node based on changed activity
			string id = e.Row["Id", System.Data.DataRowVersion.Original].ToString();
			if (!activitiesNode.Nodes.Exists(id))
			{
				return;
			}
			UltraTreeNode node = activitiesNode.Nodes[id];

			// remove node
			activitiesNode.Nodes.Remove(node);

			// update count in title
			SetActivitiesNodeTitle();
		}

		/// <summary>
		/// Same approach as the activity delete handler: Original Id, remove the node, then recount
		/// the title.
		/// </summary>
		private void Notes_NoteDeleted(object sender,
			SchemaTDS.NoteChangeEvent e)
		{
			// get node based on deleted note
			string id = e.Row["Id", System.Data.DataRowVersion.Original].ToString();
			if (!notesNode.Nodes.Exists(id))
			{
				return;
			}
			UltraTreeNode node = notesNode.Nodes[id];

			// remove node
			notesNode.Nodes.Remove(node);

			// update count in title
			SetNotesNodeTitle();
		}

		/// <summary>
		/// Does nothing in design mode or before the control has a parent form. The form is needed
		/// because its Closing event triggers Unsubscribe.
		/// </summary>
		public void Subscribe()
		{
			// set up events
			if (this.DesignMode || Settings.InDesignMode)
			{
				return;
			}

			Form parentForm = this.FindForm();
			if (parentForm == null)
			{
				return;
			}

			parentForm.Closing +=
				new CancelEventHandler(parentForm_Closing);

			App.Controller.Activities.ActivitiesNameChanged += 
				new Controller.InheritedActivitiesDataTable.ActivitiesNameChangedEventHandler(Activities_ActivitiesNameChanged);
			App.Controller.Activities.ActivitiesStatusChanged += 
				new Controller.InheritedActivitiesDataTable.ActivitiesStatusChangedEventHandler(Activities_ActivitiesStatusChanged);
			App.Controller.Activities.ActivityDeleted +=
				new SchemaTDS.ActivityChangeEventHandler(Activities_ActivityDeleted);

			App.Controller.Notes.NoteDeleted +=
				new SchemaTDS.NoteChangeEventHandler(Notes_NoteDeleted);

			Settings.SettingsChanged +=
				new Settings.SettingsChangedHandler(Settings_SettingsChanged);
		}

		/// <summary>
		/// Removes the same handlers Subscribe added, so the tables no longer call into this panel
		/// after its form closes.
		/// </summary>
		public void Unsubscribe()
		{
			// clean up events 
			Settings.SettingsChanged -=
				new Settings.SettingsChangedHandler(Settings_SettingsChanged);

			App.Controller.Notes.NoteDeleted -= 
				new SchemaTDS.NoteChangeEventHandler(Notes_NoteDeleted);

			App.Controller.Activities.ActivityDeleted -= 
				new SchemaTDS.ActivityChangeEventHandler(Activities_ActivityDeleted);
			App.Controller.Activities.ActivitiesStatusChanged -= 
				new Controller.InheritedActivitiesDataTable.ActivitiesStatusChangedEventHandler(Activities_ActivitiesStatusChanged);
			App.Controller.Activities.ActivitiesNameChanged -= 
				new Controller.InheritedActivitiesDataTable.ActivitiesNameChangedEventHandler(Activities_ActivitiesNameChanged);
		}

		private void parentForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			Unsubscribe();
		}
		#endregion Subscription

		/// <summary>
		/// Only the two foreign-inclusion preferences matter here; they are pushed back into the
		/// checkboxes.
		/// </summary>
		private void Settings_SettingsChanged(Settings.SettingsChangedEventArgs args)
		{

			if (args.IsSettingChanged("UserPreference.IncludeForeignActivities") ||
				args.IsSettingChanged("UserPreference.IncludeForeignNotes"))
			{
				SetOptions();
			}
		}

		/// <summary>
		/// Subscribing at load time means the control is normally already on its form, so FindForm
		/// can succeed.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad (e);

			this.Subscribe ();
		}
		
	}
}
