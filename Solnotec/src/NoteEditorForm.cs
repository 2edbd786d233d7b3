/*
 * Shows one note at a time in an editable window, with its rich text, privacy toggle and attached
 * shortcuts, plus toolbar commands to save, cancel, create, delete and step through notes. Init
 * loads a stored note, a blank new note or a "deleted" placeholder into the controls and resets
 * change tracking. Modified compares the controls with the stored row, and Save writes the
 * differences back through the controller and then calls Init again. On load the form subscribes
 * to controller events for notes, activity links and attachments, and it unsubscribes on close;
 * the handlers reload the view or patch the attachment list when the shown note changes elsewhere.
 * externalRecursionGuard mutes those handlers while the form's own writes are raising the same
 * events.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using Infragistics.Win.UltraWinToolbars;
using static Solnotec.Controller;
using static Solnotec.SchemaTDS;

namespace Solnotec
{
	/// <summary>
	/// Subscribe and Unsubscribe are paired with OnLoad and OnClosing, so each open form listens to
	/// controller events only while it is shown.
	/// </summary>
	public class NoteEditorForm : System.Windows.Forms.Form, ISubscriber
	{
		/// <summary>
		/// The activity scopes navigation to its linked notes and supplies the default privacy for
		/// new notes; with an activity named "Budget" the title becomes "Note Editor for Notes on:
		/// Budget".
		/// </summary>
		internal InheritedActivity LinkedActivity {
			get { return linkedActivity; }
			set {
				linkedActivity = value;
				if (Util.IsRowThere(linkedActivity))
					Text = string.Format("{0} for Notes on: {1}", defaultText, linkedActivity.Name);
				else
					Text = defaultText;

				SetPreviousNextButtons();
			}
		}

		/// <summary>
		/// Dirty when the text was edited in an enabled editor, when the privacy toggle differs
		/// from the stored row, or when the attachment set differs.
		/// </summary>
		internal bool Modified {
			// The privacy comparison needs a stored row, so on a new note only text or attachments
			// make the editor dirty.
			get {
				return
					(rtEditCtl.Enabled && rtEditCtl.Modified) ||
					(Util.IsRowThere(note) && sharableButton.Checked != note.IsPublic()) ||
					AreAttachmentsModified();				
			}
		}

		/// <summary>
		/// Setting this refreshes only the caption and tooltip; it does not mark the editor
		/// modified, which is left to OnModified.
		/// </summary>
		internal bool Sharable {
			get { return sharableButton.Checked; }
			set {
				sharableButton.Checked = value;
                sharableButton.SharedProps.Caption = sharableButton.Checked ? "This note is &Public" : "This note is &Private";
                sharableButton.SharedProps.ToolTipText = sharableButton.Checked ? "Click to make it Private" : "Click to make it Public. \r\n(It will be shared when linked to shared activities)";

			}
		}

		/// <summary>
		/// Id of the stored note on screen, or NULLID for a new note or the deleted placeholder;
		/// the NoteChanged handler matches incoming events against it.
		/// </summary>
		private int noteId = Controller.NULLID;
		/// <summary>
		/// True while an unsaved note is shown; Save then calls AddNote instead of updating an
		/// existing row.
		/// </summary>
		private bool isNew = false;
		/// <summary>
		/// Anchor for Older/Newer navigation. Init updates it only when a row is loaded, so a new
		/// note or the placeholder keeps the previous note's time (at first, the time the form was
		/// built).
		/// </summary>
		private DateTime lastNoteCreated = DateTime.Now;
		/// <summary>
		/// True while this form writes to the controller; every controller event handler returns
		/// early while it is set.
		/// </summary>
		private bool externalRecursionGuard = false;

		private string defaultText = "Note Editor";

		/// <summary>
		/// Once true, OnClosing closes without asking to save.
		/// </summary>
		private bool forceExit = false;
	
		/// <summary>
		/// False while Init loads content, so the change events raised by loading do not enable
		/// Save.
		/// </summary>
		private bool initialized = false;

		public NoteEditorForm()
		{
			InitializeComponent();

			// The keys must match the tool keys registered in InitializeComponent; the as casts
			// leave a field null if a key or type does not match.
			sharableButton = toolbarsManager.Tools["Sharable"] as StateButtonTool;
			saveButton = toolbarsManager.Tools["Save"] as ButtonTool;
			deleteButton = toolbarsManager.Tools["Delete Note"] as ButtonTool;
			senderLabel = toolbarsManager.Tools["Sender:"] as LabelTool;
			newerButton = toolbarsManager.Tools["Newer Note"] as ButtonTool;
			olderButton = toolbarsManager.Tools["Older Note"] as ButtonTool;
			attachButton = toolbarsManager.Tools["Attach File..."] as ButtonTool;

			// TextChanged enforces the size limit and refreshes the dirty state; the drag handlers
			// turn drops on the text into attachments.
			rtEditCtl.RTEdit.TextChanged += new EventHandler(RTEdit_TextChanged);
			rtEditCtl.RTEdit.DragOver += new DragEventHandler(RTEdit_DragOver);
			rtEditCtl.RTEdit.DragDrop += new DragEventHandler(RTEdit_DragDrop);

			miniModeAttachments.Init();
			// Attachment events append text references, update the group header and dirty state,
			// and collapse the group box on request.
			miniModeAttachments.AttachmentAdded += new MiniModeAttachments.AttachmentAddedEventHandler(miniModeAttachments_AttachmentAdded);
			miniModeAttachments.AttachmentsChanged += new EventHandler(miniModeAttachments_AttachmentsChanged);
			miniModeAttachments.CloseRequested += new EventHandler(miniModeAttachments_CloseRequested);
			// The attachment tree accepts the same drops as the editor and handles them the same
			// way.
			miniModeAttachments.TreeAttachments.DragOver += new DragEventHandler(TreeAttachments_DragOver);
			miniModeAttachments.TreeAttachments.DragDrop += new DragEventHandler(TreeAttachments_DragDrop);
		}


		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
                if (components != null)
                {
                    components.Dispose();
                }
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Designer layout. The tool keys created here are the keys the constructor looks up and
		/// ToolClick switches on; btnCancel becomes the form's CancelButton, so Escape goes through
		/// Cancel, and the attachments group starts collapsed.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.UltraWinToolbars.UltraToolbar _NoteEditorForm_Toolbars_Dock_Area_Left_Toolbar = new Infragistics.Win.UltraWinToolbars.UltraToolbar("Main");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Save");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Cancel");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool3 = new Infragistics.Win.UltraWinToolbars.ButtonTool("New Note");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool4 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Delete Note");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool6 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Attach File...");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool1 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Sharable", "");
            Infragistics.Win.UltraWinToolbars.LabelTool labelTool1 = new Infragistics.Win.UltraWinToolbars.LabelTool("Sender:");
            Infragistics.Win.UltraWinToolbars.LabelTool labelTool2 = new Infragistics.Win.UltraWinToolbars.LabelTool("spacer");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool5 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Newer Note");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool7 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Older Note");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool8 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Save");
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Solnotec.NoteEditorForm));
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool9 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Cancel");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool10 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Delete Note");
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool11 = new Infragistics.Win.UltraWinToolbars.ButtonTool("New Note");
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool2 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Sharable", "");
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.LabelTool labelTool3 = new Infragistics.Win.UltraWinToolbars.LabelTool("Sender:");
            Infragistics.Win.UltraWinToolbars.LabelTool labelTool4 = new Infragistics.Win.UltraWinToolbars.LabelTool("spacer");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool12 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Newer Note");
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool13 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Older Note");
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool14 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Attach File...");
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolTip.UltraToolTipInfo ultraToolTipInfo1 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo("Drag and drop emails, files, and web pages anywhere on this note editor to attach the" +
                    "m (as shortcuts) to this note", Infragistics.Win.ToolTipImage.Default, "Shortcuts Attached to this Note", Infragistics.Win.DefaultableBoolean.Default);
            this.toolbarsManager = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this.NoteEditorForm_Fill_Panel = new System.Windows.Forms.Panel();
            this.btnCancel = new Infragistics.Win.Misc.UltraButton();
            this.rtEditCtl = new Solnotec.RTEditCtl();
            this.splitterAttachments = new System.Windows.Forms.Splitter();
            this.grpAttachments = new Infragistics.Win.Misc.UltraExpandableGroupBox();
            this.ultraExpandableGroupBoxPanel1 = new Infragistics.Win.Misc.UltraExpandableGroupBoxPanel();
            this.miniModeAttachments = new Solnotec.MiniModeAttachments();
            this._NoteEditorForm_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._NoteEditorForm_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._NoteEditorForm_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._NoteEditorForm_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.toolTipManager = new Infragistics.Win.UltraWinToolTip.UltraToolTipManager(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.toolbarsManager)).BeginInit();
            this.NoteEditorForm_Fill_Panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grpAttachments)).BeginInit();
            this.grpAttachments.SuspendLayout();
            this.ultraExpandableGroupBoxPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolbarsManager
            // 
            this.toolbarsManager.DesignerFlags = 1;
            this.toolbarsManager.DockWithinContainer = this;
            this.toolbarsManager.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolbarsManager.LockToolbars = true;
            this.toolbarsManager.ShowFullMenusDelay = 500;
            this.toolbarsManager.Style = Infragistics.Win.UltraWinToolbars.ToolbarStyle.Office2003;
            _NoteEditorForm_Toolbars_Dock_Area_Left_Toolbar.DockedColumn = 0;
            _NoteEditorForm_Toolbars_Dock_Area_Left_Toolbar.DockedRow = 0;
            _NoteEditorForm_Toolbars_Dock_Area_Left_Toolbar.IsMainMenuBar = true;
            _NoteEditorForm_Toolbars_Dock_Area_Left_Toolbar.Text = "Main";
            buttonTool3.InstanceProps.IsFirstInGroup = true;
            buttonTool6.InstanceProps.IsFirstInGroup = true;
            stateButtonTool1.InstanceProps.IsFirstInGroup = true;
            buttonTool5.InstanceProps.IsFirstInGroup = true;
            _NoteEditorForm_Toolbars_Dock_Area_Left_Toolbar.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
                        buttonTool1,
                        buttonTool2,
                        buttonTool3,
                        buttonTool4,
                        buttonTool6,
                        stateButtonTool1,
                        labelTool1,
                        labelTool2,
                        buttonTool5,
                        buttonTool7});
            this.toolbarsManager.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
                        _NoteEditorForm_Toolbars_Dock_Area_Left_Toolbar});
            this.toolbarsManager.ToolbarSettings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
            this.toolbarsManager.ToolbarSettings.GrabHandleStyle = Infragistics.Win.UltraWinToolbars.GrabHandleStyle.Near;
            appearance1.Image = ((object)(resources.GetObject("appearance1.Image")));
            buttonTool8.SharedProps.AppearancesSmall.Appearance = appearance1;
            buttonTool8.SharedProps.Caption = "&Save";
            buttonTool8.SharedProps.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageAndText;
            buttonTool9.SharedProps.Caption = "&Cancel";
            buttonTool9.SharedProps.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.TextOnlyAlways;
            appearance2.Image = ((object)(resources.GetObject("appearance2.Image")));
            buttonTool10.SharedProps.AppearancesSmall.Appearance = appearance2;
            buttonTool10.SharedProps.Caption = "&Delete Note";
            buttonTool10.SharedProps.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageAndText;
            appearance3.Image = ((object)(resources.GetObject("appearance3.Image")));
            buttonTool11.SharedProps.AppearancesSmall.Appearance = appearance3;
            buttonTool11.SharedProps.Caption = "&New Note";
            buttonTool11.SharedProps.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageAndText;
            appearance4.Image = ((object)(resources.GetObject("appearance4.Image")));
            stateButtonTool2.SharedProps.AppearancesSmall.Appearance = appearance4;
            appearance5.Image = ((object)(resources.GetObject("appearance5.Image")));
            stateButtonTool2.SharedProps.AppearancesSmall.PressedAppearance = appearance5;
            stateButtonTool2.SharedProps.Caption = "This note is &Public";
            stateButtonTool2.SharedProps.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageAndText;
            labelTool3.SharedProps.Caption = "Sender:";
            labelTool4.SharedProps.Spring = true;
            appearance6.Image = ((object)(resources.GetObject("appearance6.Image")));
            buttonTool12.SharedProps.AppearancesSmall.Appearance = appearance6;
            buttonTool12.SharedProps.Caption = "Ne&xt Note";
            buttonTool12.SharedProps.ToolTipText = "Go to the next (newer) note";
            appearance7.Image = ((object)(resources.GetObject("appearance7.Image")));
            buttonTool13.SharedProps.AppearancesSmall.Appearance = appearance7;
            buttonTool13.SharedProps.Caption = "P&revious Note";
            buttonTool13.SharedProps.ToolTipText = "Go to the previous (older) note";
            appearance8.Image = ((object)(resources.GetObject("appearance8.Image")));
            buttonTool14.SharedProps.AppearancesSmall.Appearance = appearance8;
            buttonTool14.SharedProps.Caption = "Attach File...";
            buttonTool14.SharedProps.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageOnlyOnToolbars;
            buttonTool14.SharedProps.ToolTipText = "Choose file to attach (as a shortcut to the file)...";
            this.toolbarsManager.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
                        buttonTool8,
                        buttonTool9,
                        buttonTool10,
                        buttonTool11,
                        stateButtonTool2,
                        labelTool3,
                        labelTool4,
                        buttonTool12,
                        buttonTool13,
                        buttonTool14});
            this.toolbarsManager.UseOsThemes = Infragistics.Win.DefaultableBoolean.True;
            this.toolbarsManager.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.toolbarsManager_ToolClick);
            // 
            // NoteEditorForm_Fill_Panel
            // 
            this.NoteEditorForm_Fill_Panel.Controls.Add(this.rtEditCtl);
            this.NoteEditorForm_Fill_Panel.Controls.Add(this.splitterAttachments);
            this.NoteEditorForm_Fill_Panel.Controls.Add(this.grpAttachments);
            this.NoteEditorForm_Fill_Panel.Controls.Add(this.btnCancel);
            this.NoteEditorForm_Fill_Panel.Cursor = System.Windows.Forms.Cursors.Default;
            this.NoteEditorForm_Fill_Panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.NoteEditorForm_Fill_Panel.Location = new System.Drawing.Point(0, 25);
            this.NoteEditorForm_Fill_Panel.Name = "NoteEditorForm_Fill_Panel";
            this.NoteEditorForm_Fill_Panel.Size = new System.Drawing.Size(728, 413);
            this.NoteEditorForm_Fill_Panel.TabIndex = 0;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(240, 136);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.TabIndex = 3;
            this.btnCancel.TabStop = false;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // rtEditCtl
            // 
            this.rtEditCtl.AllowDrop = true;
            this.rtEditCtl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rtEditCtl.Location = new System.Drawing.Point(0, 0);
            this.rtEditCtl.Name = "rtEditCtl";
            this.rtEditCtl.Size = new System.Drawing.Size(728, 386);
            this.rtEditCtl.TabIndex = 0;
            // 
            // splitterAttachments
            // 
            this.splitterAttachments.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.splitterAttachments.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.splitterAttachments.Location = new System.Drawing.Point(0, 386);
            this.splitterAttachments.Name = "splitterAttachments";
            this.splitterAttachments.Size = new System.Drawing.Size(728, 6);
            this.splitterAttachments.TabIndex = 2;
            this.splitterAttachments.TabStop = false;
            // 
            // grpAttachments
            // 
            appearance9.BackColor = System.Drawing.Color.White;
            this.grpAttachments.Appearance = appearance9;
            appearance10.BackColor = System.Drawing.Color.White;
            this.grpAttachments.ContentAreaAppearance = appearance10;
            this.grpAttachments.Controls.Add(this.ultraExpandableGroupBoxPanel1);
            this.grpAttachments.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.grpAttachments.Expanded = false;
            this.grpAttachments.ExpandedSize = new System.Drawing.Size(728, 136);
            this.grpAttachments.Location = new System.Drawing.Point(0, 392);
            this.grpAttachments.Name = "grpAttachments";
            this.grpAttachments.Size = new System.Drawing.Size(728, 21);
            this.grpAttachments.TabIndex = 1;
            this.grpAttachments.Text = "Attachments";
            ultraToolTipInfo1.ToolTipText = "Drag and drop emails, files, and web pages anywhere on this note editor to attach"+
                " them (as shortcuts) to this note";
            ultraToolTipInfo1.ToolTipTitle = "Shortcuts Attached to this Note";
            this.toolTipManager.SetUltraToolTip(this.grpAttachments, ultraToolTipInfo1);
            // 
            // ultraExpandableGroupBoxPanel1
            // 
            this.ultraExpandableGroupBoxPanel1.Controls.Add(this.miniModeAttachments);
            this.ultraExpandableGroupBoxPanel1.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraExpandableGroupBoxPanel1.Name = "ultraExpandableGroupBoxPanel1";
            this.ultraExpandableGroupBoxPanel1.Size = new System.Drawing.Size(634, 122);
            this.ultraExpandableGroupBoxPanel1.TabIndex = 0;
            this.ultraExpandableGroupBoxPanel1.Visible = false;
            // 
            // miniModeAttachments
            // 
            this.miniModeAttachments.BackColor = System.Drawing.Color.PapayaWhip;
            this.miniModeAttachments.ContentsBorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.HeaderUnlinedContents;
            this.miniModeAttachments.Dock = System.Windows.Forms.DockStyle.Fill;
            this.miniModeAttachments.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.miniModeAttachments.Location = new System.Drawing.Point(0, 0);
            this.miniModeAttachments.Name = "miniModeAttachments";
            this.miniModeAttachments.Size = new System.Drawing.Size(634, 122);
            this.miniModeAttachments.TabIndex = 0;
            // 
            // _NoteEditorForm_Toolbars_Dock_Area_Left
            // 
            this._NoteEditorForm_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grip;
            this._NoteEditorForm_Toolbars_Dock_Area_Left.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(158)))), ((int)(((byte)(190)))), ((int)(((byte)(245)))));
            this._NoteEditorForm_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._NoteEditorForm_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._NoteEditorForm_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 25);
            this._NoteEditorForm_Toolbars_Dock_Area_Left.Name = "_NoteEditorForm_Toolbars_Dock_Area_Left";
            this._NoteEditorForm_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 413);
            this._NoteEditorForm_Toolbars_Dock_Area_Left.ToolbarsManager = this.toolbarsManager;
            // 
            // _NoteEditorForm_Toolbars_Dock_Area_Right
            // 
            this._NoteEditorForm_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grip;
            this._NoteEditorForm_Toolbars_Dock_Area_Right.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(158)))), ((int)(((byte)(190)))), ((int)(((byte)(245)))));
            this._NoteEditorForm_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._NoteEditorForm_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._NoteEditorForm_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(728, 25);
            this._NoteEditorForm_Toolbars_Dock_Area_Right.Name = "_NoteEditorForm_Toolbars_Dock_Area_Right";
            this._NoteEditorForm_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 413);
            this._NoteEditorForm_Toolbars_Dock_Area_Right.ToolbarsManager = this.toolbarsManager;
            // 
            // _NoteEditorForm_Toolbars_Dock_Area_Top
            // 
            this._NoteEditorForm_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grip;
            this._NoteEditorForm_Toolbars_Dock_Area_Top.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(158)))), ((int)(((byte)(190)))), ((int)(((byte)(245)))));
            this._NoteEditorForm_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._NoteEditorForm_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._NoteEditorForm_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._NoteEditorForm_Toolbars_Dock_Area_Top.Name = "_NoteEditorForm_Toolbars_Dock_Area_Top";
            this._NoteEditorForm_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(728, 25);
            this._NoteEditorForm_Toolbars_Dock_Area_Top.ToolbarsManager = this.toolbarsManager;
            // 
            // _NoteEditorForm_Toolbars_Dock_Area_Bottom
            // 
            this._NoteEditorForm_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grip;
            this._NoteEditorForm_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(158)))), ((int)(((byte)(190)))), ((int)(((byte)(245)))));
            this._NoteEditorForm_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._NoteEditorForm_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._NoteEditorForm_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 438);
            this._NoteEditorForm_Toolbars_Dock_Area_Bottom.Name = "_NoteEditorForm_Toolbars_Dock_Area_Bottom";
            this._NoteEditorForm_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(728, 0);
            this._NoteEditorForm_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.toolbarsManager;
            // 
            // toolTipManager
            // 
            this.toolTipManager.ContainingControl = this;
            // 
            // NoteEditorForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(728, 438);
            this.Controls.Add(this.NoteEditorForm_Fill_Panel);
            this.Controls.Add(this._NoteEditorForm_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._NoteEditorForm_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._NoteEditorForm_Toolbars_Dock_Area_Top);
            this.Controls.Add(this._NoteEditorForm_Toolbars_Dock_Area_Bottom);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "NoteEditorForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Note Editor";
            ((System.ComponentModel.ISupportInitialize)(this.toolbarsManager)).EndInit();
            this.NoteEditorForm_Fill_Panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grpAttachments)).EndInit();
            this.grpAttachments.ResumeLayout(false);
            this.ultraExpandableGroupBoxPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

		}

		/// <summary>
		/// Puts the form into one of three states: a stored note (editable only if it is the
		/// user's), a blank new note, or a read-only placeholder when note is null and isNew is
		/// false.
		/// </summary>
		internal void Init(InheritedNote note, bool isNew, InheritedActivity linkedActivity)
		{
			// Loading Rtf and attachments below raises TextChanged and AttachmentsChanged; while
			// this is false those handlers skip OnModified, so loading is not counted as an edit.
			initialized = false;
			// The note must be assigned before LinkedActivity, because that setter calls
			// SetPreviousNextButtons, which reads the note field.
			this.note = note;
			this.isNew = isNew;
			LinkedActivity = linkedActivity;

			// Re-arm the controller notifications for whichever note is shown next.
			externalRecursionGuard = false;

			// Clears the previous note's attachments; because initialized is false, the resulting
			// AttachmentsChanged does not mark the form dirty.
			miniModeAttachments.Reset();

			if (Util.IsRowThere(note))
			{
				// Lets the NoteChanged handler recognise later changes to this row.
				noteId = note.Id;

				lastNoteCreated = note.Created;

				// Save stays disabled until an edit calls OnModified.
				saveButton.SharedProps.Enabled = false;
				deleteButton.SharedProps.Enabled = true;
				// Only the owner may change privacy, attachments or text; others get a read-only
				// view.
				sharableButton.SharedProps.Enabled = note.Mine;
				Sharable = note.IsPublic();
				// The sender is named only when the note belongs to someone else.
				senderLabel.SharedProps.Caption = note.Mine ? "" : string.Format("Sender: {0}", note.OwnerName);
				attachButton.SharedProps.Enabled = note.Mine;

				rtEditCtl.ReadOnly = !note.Mine;
				rtEditCtl.Rtf = note.Contents;
				rtEditCtl.RTEdit.AllowDrop = note.Mine;

				miniModeAttachments.Enabled = note.Mine;
				// Loads the stored attachments into the list that Modified and Save later compare
				// against.
				miniModeAttachments.AddAttachments(note.GetNoteAttachments() as InheritedNoteAttachment[]);
			}
			else if (isNew)
			{
				// NULLID keeps the NoteChanged handler from matching the unsaved note to any row.
				noteId = Controller.NULLID;

				saveButton.SharedProps.Enabled = false;
				deleteButton.SharedProps.Enabled = false;
				sharableButton.SharedProps.Enabled = true;
				// A new note takes its privacy from the linked activity, or from the user
				// preference when there is none.
				Sharable = Util.IsRowThere(linkedActivity) ?
					linkedActivity.DefaultNotePrivacy == NotePrivacy.Public :
					App.Preferences.NewNotesPrivacy == NotePrivacy.Public;
				senderLabel.SharedProps.Caption = "";
				attachButton.SharedProps.Enabled = true;

				rtEditCtl.ReadOnly = false;
				rtEditCtl.Text = string.Empty;
				rtEditCtl.RTEdit.AllowDrop = true;

				miniModeAttachments.Enabled = true;
			}
			else // No longer available
			{
				noteId = Controller.NULLID;

				saveButton.SharedProps.Enabled = false;
				deleteButton.SharedProps.Enabled = false;
				sharableButton.SharedProps.Enabled = false;
				Sharable = false;
				senderLabel.SharedProps.Caption = "";
				attachButton.SharedProps.Enabled = false;

				rtEditCtl.ReadOnly = true;
				// The placeholder text is shown read-only, and all editing tools are disabled
				// below.
				rtEditCtl.Text = @"The note you were viewing has been deleted";
				rtEditCtl.RTEdit.AllowDrop = false;

				miniModeAttachments.Enabled = false;
			}
			// Assigning Rtf or Text marks the control modified, so this is cleared last or a
			// freshly loaded note would report unsaved changes.
			rtEditCtl.Modified = false;

			initialized = true;
		}


		/// <summary>
		/// Subscribes only once the form is loading, so a form that is built but never shown
		/// receives no events.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			Subscribe();
		}

		public void Subscribe()
		{
			// At design time there is no controller to subscribe to.
			if (DesignMode || Settings.InDesignMode)
				return;

			// Events for notes this form does not show are filtered out inside each handler.
			App.Controller.Notes.NoteChanged +=
				new NoteChangeEventHandler(Notes_NoteChanged);
			App.Controller.Notes.NoteDeleted +=
				new NoteChangeEventHandler(Notes_NoteDeleted);
			App.Controller.ActivitiesNotes.ActivitiesNotesLinkDeleted +=
				new ActivitiesNotesLinkChangeEventHandler(ActivitiesNotes_ActivitiesNotesLinkDeleted);
			App.Controller.NoteAttachments.NoteAttachmentAdded +=
				new DataRowChangeEventHandler(NoteAttachments_NoteAttachmentAdded);
			App.Controller.NoteAttachments.NoteAttachmentChanged +=
				new NoteAttachmentChangeEventHandler(NoteAttachments_NoteAttachmentChanged);
			App.Controller.NoteAttachments.NoteAttachmentDeleted +=
				new NoteAttachmentChangeEventHandler(NoteAttachments_NoteAttachmentDeleted);
		}

		/// <summary>
		/// Removing a freshly created delegate works because delegates with the same target and
		/// method compare equal.
		/// </summary>
		public void Unsubscribe()
		{
			App.Controller.Notes.NoteChanged -=
				new NoteChangeEventHandler(Notes_NoteChanged);
			App.Controller.Notes.NoteDeleted -=
				new NoteChangeEventHandler(Notes_NoteDeleted);
			App.Controller.ActivitiesNotes.ActivitiesNotesLinkDeleted -=
				new ActivitiesNotesLinkChangeEventHandler(ActivitiesNotes_ActivitiesNotesLinkDeleted);
			App.Controller.NoteAttachments.NoteAttachmentAdded -=
				new DataRowChangeEventHandler(NoteAttachments_NoteAttachmentAdded);
			App.Controller.NoteAttachments.NoteAttachmentChanged -=
				new NoteAttachmentChangeEventHandler(NoteAttachments_NoteAttachmentChanged);
			App.Controller.NoteAttachments.NoteAttachmentDeleted -=
				new NoteAttachmentChangeEventHandler(NoteAttachments_NoteAttachmentDeleted);
		}

		/// <summary>
		/// When Cancel returns false, because the user chose Cancel in the save prompt, the close
		/// is vetoed and the form stays open.
		/// </summary>
		protected override void OnClosing(CancelEventArgs e)
		{
			// Cancel() sets forceExit and calls Close() itself, so the nested OnClosing takes the
			// forceExit branch and Unsubscribe runs there.
			if (forceExit || Cancel())
			{
				Unsubscribe();

				base.OnClosing(e);
			}
			else
			{
				e.Cancel = true;
			}
		}

		private void Notes_NoteChanged(object sender, NoteChangeEvent e)
		{
			if (externalRecursionGuard)
				return;

			// NULLID means a new note or the deleted placeholder, neither of which any external
			// change can match.
			if (noteId == Controller.NULLID || noteId != e.Row.Id)
				return;

			// Reloads from the changed row and keeps the linked activity. Unsaved edits in the
			// editor are replaced by the reloaded contents.
			Init(e.Row as InheritedNote, false, linkedActivity);
		}

		private void Notes_NoteDeleted(object sender, NoteChangeEvent e)
		{
			if (externalRecursionGuard)
				return;

			// A deleted row exposes only its Original version; reading the current value would
			// throw.
			int deletedId = (int)e.Row[App.Controller.Notes.IdColumn, DataRowVersion.Original];
			if (deletedId == Controller.NULLID || deletedId != noteId)
				return;

			// Switches the view to the "deleted" placeholder.
			Init(null, false, linkedActivity);
		}

		private void ActivitiesNotes_ActivitiesNotesLinkDeleted(object sender, ActivitiesNotesLinkChangeEvent e)
		{
			if (externalRecursionGuard)
				return;

			// The link row is already deleted, so only its Original values can be read.
			int deletedNoteId = (int)e.Row[App.Controller.ActivitiesNotes.NoteIdColumn, DataRowVersion.Original];
			if (!Util.IsRowThere(note) || note.Id != deletedNoteId)
				return;

			// Drop the activity only when it is no longer linked to this note; the setter updates
			// the title and the navigation buttons.
			if (!Util.IsRowThere(linkedActivity) || !linkedActivity.IsLinkedToNote(note))
				LinkedActivity = null; // Will be propagated as the "linkedActivity"
		}

		private void NoteAttachments_NoteAttachmentChanged(object sender, NoteAttachmentChangeEvent e)
		{
			if (externalRecursionGuard)
				return;

			// The cast yields null for a row of another type, which IsRowThere then rejects.
			InheritedNoteAttachment a = e.Row as InheritedNoteAttachment;
			// Cast to object so this is an identity check, not any overloaded equality.
			if (Util.IsRowThere(note) && Util.IsRowThere(a) && ((object)a.Note == (object)note))
			{
				// Only the attachment entry is refreshed; the note text is left as it is.
				miniModeAttachments.UpdateAttachment(a);
			}
		}

		private void NoteAttachments_NoteAttachmentDeleted(object sender, NoteAttachmentChangeEvent e)
		{
			if (externalRecursionGuard)
				return;

			// Read from the Original version because the attachment row is already deleted.
			int noteId = (int)e.Row[App.Controller.NoteAttachments.NoteIdColumn.ColumnName, DataRowVersion.Original];
			if (Util.IsRowThere(note) && noteId == note.Id)
			{
				string addr = e.Row[App.Controller.NoteAttachments.AddressColumn.ColumnName, DataRowVersion.Original].ToString();
				// The entry is removed by its address, which is the key the attachment list uses.
				miniModeAttachments.RemoveAttachment(addr);
			}
		}

		private void NoteAttachments_NoteAttachmentAdded(object sender, System.Data.DataRowChangeEventArgs e)
		{
			if (externalRecursionGuard)
				return;

			InheritedNoteAttachment a = e.Row as InheritedNoteAttachment;
			if (!Util.IsRowThere(note) || !Util.IsRowThere(a) || ((object)a.Note != (object)note))
				return;
			// Attachments added to this note elsewhere show up at once, without reloading the
			// note.
			miniModeAttachments.AddAttachments(new InheritedNoteAttachment[] { a });
		}

		/// <summary>
		/// Called after each user edit to text, privacy or attachments; it recomputes Modified
		/// rather than just setting a flag, so undoing a change back to the stored state disables
		/// Save again.
		/// </summary>
		private void OnModified()
		{
			saveButton.SharedProps.Enabled = Modified;
			// Reassigning the same value runs the setter, which rewrites the caption and tooltip
			// for the current state.
			Sharable = Sharable; // Force it to refresh text and tooltips
		}

		private void SetPreviousNextButtons()
		{
			// The shown note counts towards the total, so at least one other note is needed. With
			// one linked note that is on screen the buttons are disabled; in new-note mode the
			// same single note enables them.
			int i = Util.IsRowThere(note) ? 1 : 0;

			bool enabled = 
				Util.IsRowThere(linkedActivity) ?
					(linkedActivity.LinkedNotes > i) :
					(App.Controller.Notes.Rows.Count > i);

			newerButton.SharedProps.Enabled = enabled;
			olderButton.SharedProps.Enabled = enabled;
		}

		/// <summary>
		/// Returns true if the save operation succeeded without error, or if promptToConfirm==false and the 
		/// operation was canceled.  Returns false when promptToConfirm==true and the operation was canceled.
		/// </summary>
		private bool Save(bool promptToConfirm, string caption)
		{
			// Nothing to save counts as success, so callers go on to navigate or close.
			if (Modified == false)
				return true;

			// The deleted-note placeholder has nothing to save.
			if (!Util.IsRowThere(note) && !isNew)
				return true;

			// Stays false when the user answers No, so control falls through and returns true
			// without writing anything.
			bool save = false;
			if (promptToConfirm)
			{
				DialogResult result = MessageBox.Show(
					this,
					"Save changes?",
					caption,
					MessageBoxButtons.YesNoCancel,
					MessageBoxIcon.Question,
					MessageBoxDefaultButton.Button1
				);
				switch (result)
				{
					case DialogResult.Yes: save = true; break;
					case DialogResult.No: save = false; break;
					// Only this path returns false; callers then stay on the current note.
					case DialogResult.Cancel: return false;
				}
			}
			else // Always save
			{
				// Unprompted saves come from the Save toolbar button.
				save = true;
			}

			if (save)
			{
				if (isNew)
				{
					// Rough display height of 15 pixels per 80 RTF characters, never below 35. For
					// example, 400 characters give ceil(5) * 15 = 75; anything up to 160
					// characters gives 30, raised to 35.
					int heightPixels = Math.Max(35, 15
						* (int)Math.Ceiling((double)rtEditCtl.Rtf.Length / 80) // 80 each
					);
					InheritedActivity[] links = Util.IsRowThere(linkedActivity) ?
						(new InheritedActivity[] { linkedActivity }) : null;
					NotePrivacy privacy = Sharable ?
						NotePrivacy.Public : NotePrivacy.Private;

					// The controller raises change events for this form's own writes; the guard
					// stops the handlers from calling Init in the middle of the save.
					externalRecursionGuard = true;

					// AddNote returns the new row, which replaces the null note field so the Init
					// call below shows it as a stored note.
					note = App.Controller.Notes.AddNote(rtEditCtl.Rtf, heightPixels, links, privacy);
					// Attachments gathered before the note row existed can only be attached once
					// AddNote has created it.
					note.Attach(miniModeAttachments.Attachments, false);

					externalRecursionGuard = false;

					rtEditCtl.Modified = false;
					// From here on, edits go to the stored row instead of creating another note.
					isNew = false;
				}
				else
				{
					// Guarded for the same reason as a new note: the writes below raise events
					// handled by this form.
					externalRecursionGuard = true;

					// The text is written only when it was actually edited, so a change to privacy
					// or attachments alone leaves the contents untouched.
					if (rtEditCtl.Modified)
					{
						note.Contents = rtEditCtl.Rtf;
						// Reload what the note now holds, then clear Modified so the reload itself
						// does not count as an edit.
						rtEditCtl.Rtf = note.Contents;
						rtEditCtl.Modified = false;
					}
					// Privacy is written only when the toggle differs from the stored row.
					if (Sharable != note.IsPublic())
					{
						if (Sharable) note.SetPublic();
						else note.SetPrivate(false);
					}

					// Delete removed attachments:
					InheritedNoteAttachment[] original =
						note.GetNoteAttachments() as InheritedNoteAttachment[];
					InheritedNoteAttachment[] copy = miniModeAttachments.Attachments;
					// Originals missing from the editor's list are deleted; matches are nulled in
					// the copy so only the remaining entries are passed on to Attach.
					for (int i = 0; i < original.Length; i++)
					{
						// Example: stored [A, B] and editor [B, C]. B is found, so its copy slot
						// is nulled; A is not found, so it is deleted. Attach then receives [null,
						// C].
						int found = Util.ArrayFind(copy, original[i]);
						if (found < 0) original[i].Delete();
						else copy[found] = null;
					}
					// Insert new attachments (including edited ones):
					note.Attach(copy, false);

					externalRecursionGuard = false;
				}

				// Re-initialising disables Save and refreshes every button from the saved row.
				Init(note, false, linkedActivity);
			}
		
			// Reached after a save and also after the user answered No.
			return true;
		}

		/// <summary>
		/// Returns true when the window is closing: nothing changed, the changes were saved, or the
		/// user chose No. It returns false only when the user cancels the prompt.
		/// </summary>
		private bool Cancel()
		{
			bool done;

			if (Modified)
				done = Save(true, "Cancel and Close");
			else
				done = true;

			if (done)
			{
				forceExit = true;
				// Close re-enters OnClosing, which sees forceExit and lets the form close.
				Close();
			}

			return done;
		}

		/// <summary>
		/// The main form's handler deletes the note and reports whether it did. The guard keeps
		/// Notes_NoteDeleted from switching this form to the placeholder, since the caller moves to
		/// another note itself.
		/// </summary>
		private bool DeleteNote()
		{
			externalRecursionGuard = true;

			bool deleted = App.MainForm.HandleNoteDelete(note);

			externalRecursionGuard = false;

			return deleted;
		}

		private void CreateNote()
		{
			// The linked activity is kept, so the new note takes its default privacy and is linked
			// to it when saved.
			Init(null, true, linkedActivity);
		}

		/// <summary>
		/// Shows the newest note older than lastNoteCreated, wrapping to the first note in sorted
		/// order when none is older. It returns false only when no note is available at all.
		/// </summary>
		private bool OlderNote()
		{
			/*
			 * Determine the next note which we want to view (even if this new note window is not
			 * yet saved/committed, we still have to determine the next note edit box to open):
			 */

			InheritedNote next = null;
			if (Util.IsRowThere(linkedActivity))
			{
				InheritedNote[] visibleLinkedNotes = linkedActivity.GetLinkedNotes();
				// Relies on the notes' own ordering; NewerNote walks the same order reversed.
				Array.Sort(visibleLinkedNotes);

				foreach (InheritedNote n in visibleLinkedNotes)
				{
					if (Util.IsRowThere(n) && n.Created < this.lastNoteCreated)
					{
						next = n;
						break;
					}
				}
				// Wrapping...
				if (next == null)
				{
					// Wraps to the first present note in sorted order.
					foreach (InheritedNote n in visibleLinkedNotes)
					{
						if (Util.IsRowThere(n))
						{
							next = n;
							break;
						}
					}
				}
			}
			else // general view of all notes -- not just those linked to a certain activity
			{
				string filter;
				if (Util.IsRowThere(note))
				{
					// The widened bound admits notes stored in the same second; the strict
					// comparison below then keeps only those truly older. The date is written in
					// invariant culture, as the #...# literal in a DataTable filter requires, and
					// the current note is excluded by id.
					filter = string.Format("{0} <= #{1}# AND {2} <> {3}",
						App.Controller.Notes.CreatedColumn.ColumnName,
						lastNoteCreated.AddSeconds(1).ToString(CultureInfo.InvariantCulture), // +1 accounts for SQL Server rounding to the second only
						App.Controller.Notes.IdColumn.ColumnName, note.Id
					);
				}
				else // currently in new note mode
				{
					filter = string.Format("{0} <= #{1}#",
						App.Controller.Notes.CreatedColumn.ColumnName,
						lastNoteCreated.AddSeconds(1).ToString(CultureInfo.InvariantCulture) // +1 accounts for SQL Server rounding to the second only
					);
				}
				string sort = string.Format("{0} DESC",
					App.Controller.Notes.CreatedColumn.ColumnName);

				// Select applies the filter and the sort to the notes table; the foreach casts
				// each DataRow to InheritedNote.
				DataRow[] rows = App.Controller.Notes.Select(filter, sort);
				if (rows.Length > 0)
				{
					foreach (InheritedNote n in rows)
					{
						// Rows come newest first, so the first row strictly older than the anchor
						// is the closest older note.
						if (n.Created < this.lastNoteCreated)
						{
							next = n;
							break;
						}
					}
				}
				// Wrapping...
				if (next == null)
				{
					// Wrap around: sorted newest first, so rows[0] is the newest note.
					rows = App.Controller.Notes.Select(
						"",
						sort
					);
					if (rows.Length > 0)
						next = rows[0] as InheritedNote;
				}
			}

			// With no note found, Init shows the unavailable state.
			Init(next, false, linkedActivity);

			// A false result means Init has just shown the placeholder.
			return (next != null);
		}

		/// <summary>
		/// Mirror of OlderNote: shows the oldest note newer than lastNoteCreated, wrapping to the
		/// oldest note.
		/// </summary>
		private bool NewerNote()
		{
			/*
			 * Determine the next note which we want to view (even if this new note window is not
			 * yet saved/committed, we still have to determine the next note edit box to open):
			 */

			InheritedNote next = null;
			if (Util.IsRowThere(linkedActivity))
			{
				InheritedNote[] visibleLinkedNotes = linkedActivity.GetLinkedNotes();
				Array.Sort(visibleLinkedNotes);
				// Reversing the sorted array makes the first match the closest newer note, on the
				// same ordering that OlderNote walks forwards.
				Array.Reverse(visibleLinkedNotes);

				foreach (InheritedNote n in visibleLinkedNotes)
				{
					if (Util.IsRowThere(n) && n.Created > this.lastNoteCreated)
					{
						next = n;
						break;
					}
				}
				// Wrapping...
				if (next == null)
				{
					foreach (InheritedNote n in visibleLinkedNotes)
					{
						if (Util.IsRowThere(n))
						{
							next = n;
							break;
						}
					}
				}
			}
			else // general view of all notes -- not just those linked to a certain activity
			{
				string filter;
				if (Util.IsRowThere(note))
				{
					// Mirrors OlderNote: widened by one second below the anchor, then narrowed by
					// the strict comparison.
					filter = string.Format("{0} >= #{1}# AND {2} <> {3}",
						App.Controller.Notes.CreatedColumn.ColumnName,
						lastNoteCreated.AddSeconds(-1).ToString(CultureInfo.InvariantCulture),
						App.Controller.Notes.IdColumn.ColumnName, note.Id
					);
				}
				else // currently in new note mode
				{
					filter = string.Format("{0} >= #{1}#",
						App.Controller.Notes.CreatedColumn.ColumnName,
						lastNoteCreated.AddSeconds(-1).ToString(CultureInfo.InvariantCulture)
					);
				}
				// Ascending creation order, so the first row strictly newer than the anchor is the
				// closest newer note.
				string sort = string.Format("{0}",
					App.Controller.Notes.CreatedColumn.ColumnName);

				DataRow[] rows = App.Controller.Notes.Select(filter, sort);
				if (rows.Length > 0)
				{
					foreach (InheritedNote n in rows)
					{
						// Notes with exactly the anchor's Created time fail this strict test and
						// are skipped by this step.
						if (n.Created > this.lastNoteCreated)
						{
							next = n;
							break;
						}
					}
				}
				// Wrapping...
				if (next == null)
				{
					// Wrap around: sorted ascending, so rows[0] is the oldest note.
					rows = App.Controller.Notes.Select(
						"",
						sort
					);
					if (rows.Length > 0)
						next = rows[0] as InheritedNote;
				}
			}

			Init(next, false, linkedActivity);

			return (next != null);
		}


		/// <summary>
		/// Tool keys are the ones registered in InitializeComponent. Navigation and New Note first
		/// go through the Save prompt and proceed only if it returns true.
		/// </summary>
		private void toolbarsManager_ToolClick(object sender, ToolClickEventArgs e)
		{
			switch (e.Tool.Key)
			{
				case "Save":
					// Without a prompt Save returns true, so the form always closes after this
					// call.
					Save(false, "Save Note");
					// Save was called without a prompt, so forceExit stops OnClosing from asking
					// again.
					forceExit = true;
					Close();
					break;
				case "Cancel":
					Cancel();
					break;
				case "Delete Note":
					if (DeleteNote())
					{
						// Navigation wraps, so NewerNote returns false only when no note is left
						// to show; the window then closes.
						if (!NewerNote()) Cancel();
					}
					break;
				case "New Note":
					// Cancelling the prompt keeps the current note and its unsaved edits on
					// screen.
					if (Save(true, "New Note")) 
						CreateNote();
					break;
				case "Attach File...":
					AttachFiles();
					break;
				case "Sharable":
					// The toggle's Checked state has already changed at this point, so OnModified
					// compares it against the stored privacy.
					OnModified();
					break;
				case "Older Note":
					if (Save(true, "Go To Previous Note"))
						OlderNote();
					break;
				case "Newer Note":
					if (Save(true, "Go To Next Note"))
						NewerNote();
					break;
			}
		}

		private void RTEdit_TextChanged(object sender, System.EventArgs e)
		{
			// The limit is applied to the RTF markup length, counting MAX_NOTE_LENGTH in units of
			// 1024 characters; a value of 64 would allow 65536. Undo reverts the edit that crossed
			// the limit.
			if (rtEditCtl.Rtf != null && (Controller.InheritedNotesDataTable.MAX_NOTE_LENGTH * 1024) < rtEditCtl.Rtf.Length)
			{
				Sounds.PlaySystemHand();
				Settings.AskUser(
					"NoteEditorMaxUserRtfLengthExceeded",
					string.Format("Sorry, the contents have exceeded the maximum size ({0} kB)", Controller.InheritedNotesDataTable.MAX_NOTE_LENGTH),
					"Size Limit Reached",
					MessageBoxButtons.OK, MessageBoxIcon.Information);
				rtEditCtl.RTEdit.Undo();
			}

			// Skipped while Init is loading the note.
			if (initialized)
				OnModified();
		}

		/// <summary>
		/// Also reached through Escape, because btnCancel is the form's CancelButton.
		/// </summary>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			Cancel();
		}

		private void RTEdit_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// Both drop targets use the same effect rules as the tree, so the cursor looks the
			// same over either one.
			e.Effect = GetDragEffect(e.Data);
		}

		private void TreeAttachments_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{
			e.Effect = GetDragEffect(e.Data);
		}

		private void RTEdit_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			AttachIfAny(e.Data);
		}

		private void TreeAttachments_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			AttachIfAny(e.Data);
		}

		private DragDropEffects GetDragEffect(System.Windows.Forms.IDataObject data)
		{
			// The first match decides the effect, checked from e-mail down to plain text.
			if (ClipboardUtil.HasEmailData(data))
				return DragDropEffects.Move;
			else if (ClipboardUtil.HasFiles(data))
				return DragDropEffects.Link;
			else if (ClipboardUtil.HasURL(data))
				return DragDropEffects.Link;
			else if (data.GetDataPresent(typeof(string)))
				return DragDropEffects.Copy;
			else
				return DragDropEffects.None;
		}

		/// <summary>
		/// Returns whether at least one attachment was added; data the attachment list cannot take
		/// adds nothing.
		/// </summary>
		private bool AttachIfAny(System.Windows.Forms.IDataObject data)
		{
			InheritedNoteAttachment[] added;

			if (miniModeAttachments.IsAttachable(data))
				added = miniModeAttachments.AddAttachments(data);
			else
				added = new InheritedNoteAttachment[0];

			return added.Length > 0;
		}

		private void miniModeAttachments_AttachmentsChanged(object sender, System.EventArgs e)
		{
			int count = miniModeAttachments.AttachmentsCount;
			// Example: three attachments give the header "Attachments (3)" in bold; zero gives
			// "Attachments (0)" in normal weight.
			grpAttachments.Text = string.Format("Attachments ({0})", count);
			grpAttachments.HeaderAppearance.FontData.Bold = count > 0 ? Infragistics.Win.DefaultableBoolean.True : Infragistics.Win.DefaultableBoolean.False;

			// Only user changes after loading enable Save.
			if (initialized) OnModified();
		}

		private void miniModeAttachments_CloseRequested(object sender, EventArgs e)
		{
			grpAttachments.Expanded = false;
		}

		/// <summary>
		/// Decides whether the attachment list differs from the stored note: any attachment counts
		/// for a new note, the placeholder never counts, and a stored note is compared by count and
		/// then by address.
		/// </summary>
		private bool AreAttachmentsModified()
		{
            if (isNew)
            {
                // Any attachment on an unsaved note is a change.
                return miniModeAttachments.AttachmentsCount>0;
            }
            else if (!Util.IsRowThere(note))
            {
                // The placeholder has nothing stored to compare against.
                return false;
            }
            else
            {
                InheritedNoteAttachment[] attachments = note.GetNoteAttachments() as InheritedNoteAttachment[];
                // Compared by count first, then by address; a note with two stored attachments and
                // two different ones in the editor is dirty even though the counts match.
                if (attachments.Length != miniModeAttachments.AttachmentsCount)
                    return true;
                else foreach (InheritedNoteAttachment attachment in attachments)
                        if (!miniModeAttachments.HasAttachment(attachment.Address))
                            return true;
                return false;
            }
		}

		
		/// <summary>
		/// Lets the user choose files to add as shortcut attachments; closing the dialog without OK
		/// changes nothing.
		/// </summary>
		private void AttachFiles()
		{
			using (OpenFileDialog dlg = new OpenFileDialog())
			{
				dlg.FileName = "*";
				dlg.Multiselect = true;
				// Only existing files can be chosen, and several may be selected at once.
				dlg.CheckFileExists = true;
				dlg.Filter = @"All files (*.*)|*.*";
				dlg.Title = @"Please select the files you'd like to attach (as shortcuts) to this note";
				DialogResult result = dlg.ShowDialog(this);
				if (result != DialogResult.OK)
					return;

				ArrayList addedList = new ArrayList();
				
				// Attachments actually added are collected in addedList; only those get a text
				// reference appended to the note.
				miniModeAttachments.AttachFiles(dlg.FileNames, addedList, true);

				// Append new attachment references to editor content
				if (addedList.Count > 0)
				{
					string attachmentText = InheritedNote.GetAttachmentTextToAppend((InheritedNoteAttachment[])addedList.ToArray(typeof(InheritedNoteAttachment)));
					// The references are appended to the existing RTF, so the current text is
					// kept.
					rtEditCtl.Rtf = Util.AppendTextToRtf(rtEditCtl.Rtf, attachmentText);
				}
			}
		}

		
		/// <summary>
		/// Appends a text reference for each attachment the list reports as added, one at a time.
		/// </summary>
		private void miniModeAttachments_AttachmentAdded(object sender, MiniModeAttachments.AttachmentAddedArgs args)
		{
			InheritedNoteAttachment newAttachment = args.Attachment;
			InheritedNoteAttachment[] newAttachments = new InheritedNoteAttachment[] { newAttachment };
			
			// Append new attachment references to editor content
			rtEditCtl.Rtf = Util.AppendTextToRtf(rtEditCtl.Rtf, InheritedNote.GetAttachmentTextToAppend(newAttachments));
		}



		/// <summary>
		/// The stored row being shown, or null for a new note and the placeholder; Save replaces it
		/// with the row returned by AddNote.
		/// </summary>
		private InheritedNote note;
		/// <summary>
		/// Backing field for LinkedActivity; it can be null, which means navigation runs over all
		/// notes.
		/// </summary>
		private InheritedActivity linkedActivity;

		/// <summary>
		/// These tool references are filled from toolbarsManager.Tools in the constructor, not by
		/// the designer.
		/// </summary>
		private Infragistics.Win.UltraWinToolbars.StateButtonTool sharableButton;
		private Infragistics.Win.UltraWinToolbars.ButtonTool deleteButton;
		private Infragistics.Win.UltraWinToolbars.ButtonTool saveButton;
		private Infragistics.Win.UltraWinToolbars.LabelTool senderLabel;
		private Infragistics.Win.UltraWinToolbars.ButtonTool olderButton;
		private Infragistics.Win.UltraWinToolbars.ButtonTool newerButton;
		private Infragistics.Win.UltraWinToolbars.ButtonTool attachButton;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager toolbarsManager;
		private System.Windows.Forms.Panel NoteEditorForm_Fill_Panel;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _NoteEditorForm_Toolbars_Dock_Area_Left;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _NoteEditorForm_Toolbars_Dock_Area_Right;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _NoteEditorForm_Toolbars_Dock_Area_Top;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _NoteEditorForm_Toolbars_Dock_Area_Bottom;
		private Solnotec.RTEditCtl rtEditCtl;
		private Infragistics.Win.Misc.UltraExpandableGroupBox grpAttachments;
		private Infragistics.Win.Misc.UltraExpandableGroupBoxPanel ultraExpandableGroupBoxPanel1;
		private MiniModeAttachments miniModeAttachments;
		private System.Windows.Forms.Splitter splitterAttachments;
		private Infragistics.Win.UltraWinToolTip.UltraToolTipManager toolTipManager;
		private Infragistics.Win.Misc.UltraButton btnCancel;
		private System.ComponentModel.IContainer components;
	}
}
