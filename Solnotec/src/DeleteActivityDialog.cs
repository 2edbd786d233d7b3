/*
 * Builds a dialog for removing one activity and collects the user's choices for the activity, its
 * descendants and its linked notes. The constructor reads the activity's parent, sub-activity tree
 * and notes, fills labels and tooltips with counts and excerpts, and shrinks the form for any
 * group that has nothing to show. Four option sets are filled with enum-valued lists, and each is
 * given a default before its ValueChanged handler is attached. The handlers share the
 * userEventHandled flag, so a change made inside one handler does not start another. btnOK_Click
 * reads the checked values back as enums and passes them to DeleteDialogOK subscribers.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Solnotec
{
	/// <summary>
	/// Asks what to do with an activity, its nested sub-activities and its linked notes. On OK it
	/// raises DeleteDialogOK with every choice, and performs none of them itself.
	/// </summary>
	public class DeleteActivityDialog : System.Windows.Forms.Form
	{
		private Controller controller;
		private Controller.InheritedActivity activity;
		private Controller.InheritedActivity parentActivity;
		
		/// <summary>
		/// Set while a handler changes another option set, so that set's ValueChanged returns at
		/// once. Only the user's own click is reconciled, and the handlers cannot bounce off each
		/// other.
		/// </summary>
		private bool userEventHandled = false;

		private int numSharedSubActivities;
		private ArrayList subActivities;
		private Controller.InheritedNote[] linkedNotes;
		private Infragistics.Win.Misc.UltraButton btnCancel;
		private Infragistics.Win.Misc.UltraButton btnOK;
		private Infragistics.Win.UltraWinEditors.UltraOptionSet optActivity;
		private Infragistics.Win.Misc.UltraLabel ultraLabel1;
		private Infragistics.Win.Misc.UltraLabel lblActivityName;
		private Infragistics.Win.Misc.UltraLabel ultraLabel3;
		private Infragistics.Win.Misc.UltraLabel lblSubActivities;
		private Infragistics.Win.UltraWinEditors.UltraOptionSet optSubActivities;
		private Infragistics.Win.UltraWinEditors.UltraOptionSet optSubActivitiesMove;
		private Infragistics.Win.Misc.UltraLabel lblNotes;
		private Infragistics.Win.Misc.UltraLabel ultraLabel4;
		private Infragistics.Win.UltraWinEditors.UltraOptionSet optNotes;
		private Infragistics.Win.Misc.UltraGroupBox grpSubActivities;
		private Infragistics.Win.Misc.UltraGroupBox grpNotes;
		private System.Text.StringBuilder subActivitiesSB;
		private int numSharedNotes;
		private int numNotesLinkedToOtherActivities;
		private System.Text.StringBuilder notesSB;
		private System.Windows.Forms.ToolTip subActivitiesToolTip;
		private System.Windows.Forms.ToolTip notesToolTip;
		private System.ComponentModel.IContainer components;

		public DeleteActivityDialog(Controller controller, Controller.InheritedActivity activity)
		{
			// The controls are created here, so every later step that touches a label, option set
			// or group must come after this call.
			InitializeComponent();

			// Clears the icon that InitializeComponent loaded from resources.
			this.Icon = null;
			
			this.controller = controller;
			this.activity = activity;
			// Read once and reused by the move options and by optActivity_ValueChanged and
			// optSubActivities_ValueChanged. When it is null, LinkToParent is never offered.
			this.parentActivity = activity.GetParentActivity();

			lblActivityName.Text = string.Format("'{0}'", activity.Name);

			// Action button options
			Infragistics.Win.ValueList actions = new Infragistics.Win.ValueList();
			// The designer's placeholder items carry string data values. btnOK_Click casts
			// CheckedItem.DataValue to the enums, so the lists built here must hold enum values.
			actions.ValueListItems.Add(ActivityActions.Cancel, "Mark as Canceled");
			actions.ValueListItems.Add(ActivityActions.File, "Mark as Filed");
			actions.ValueListItems.Add(ActivityActions.Delete, "Delete Activity");
			optActivity.ValueList = actions;
			// The defaults below never pair Delete with a KeepLink choice, which matches the rules
			// the ValueChanged handlers enforce.
			optActivity.Value = ActivityActions.Delete;
			// Attached after the default is set, so setting the default does not run the
			// reconciliation.
			optActivity.ValueChanged += new EventHandler(optActivity_ValueChanged);


			bool showPanel = false;

			subActivities = new ArrayList();
			if (activity.GetChildRelations().Length > 0)
			{
				// Created only on this branch. ProcessSubActivities appends to it, so it must
				// exist before that call.
				subActivitiesSB = new System.Text.StringBuilder();
				// Gathers every descendant, not only direct children, into subActivities.
				ProcessSubActivities(activity, "");

				lblSubActivities.Text = string.Format("{0} ({1})", Util.SingularPlural(subActivities.Count, "direct sub-activity", "direct sub-activities"), Util.SingularPlural(numSharedSubActivities, "none shared", "shared", "shared"));
				// Hovering the label shows the indented tree that ProcessSubActivities built.
				subActivitiesToolTip.SetToolTip(lblSubActivities, subActivitiesSB.ToString());

				showPanel = true;
			}
			else
			{
				// If there aren't any sub-activities, collapse this panel
				lblSubActivities.Text = "(No sub-activities)";
				
				grpSubActivities.Visible = false;
				// The height of the group plus the gap above it, down to optActivity's bottom. At
				// designer sizes this is 104 + (72 - 48 - 16) = 112.
				int actionButtonsDY = grpSubActivities.Height + (grpSubActivities.Location.Y - optActivity.Location.Y - optActivity.Height);
				// btnOK and btnCancel are anchored to the bottom, so shrinking the form moves them
				// up by the same amount.
				this.Height -= actionButtonsDY;
				// Zero height and the moved notes group let the notes calculation below measure a
				// zero gap if that group also collapses.
				grpSubActivities.Height = 0;
				grpNotes.Location = new Point(grpNotes.Location.X, grpNotes.Location.Y - actionButtonsDY);
			}

			// Common options
			Infragistics.Win.ValueList subactionsOptions = new Infragistics.Win.ValueList();
			subactionsOptions.ValueListItems.Add(SubActivityActions.KeepStatus, "Keep current status");
			subactionsOptions.ValueListItems.Add(SubActivityActions.Cancel, "Mark as Canceled");
			subactionsOptions.ValueListItems.Add(SubActivityActions.File, "Mark as Filed");
			subactionsOptions.ValueListItems.Add(SubActivityActions.Delete, "Delete sub-activities");
			optSubActivities.ValueList = subactionsOptions;
			// Cancel is not Delete, so the move set below keeps a selected value from the start.
			optSubActivities.Value = SubActivityActions.Cancel;
			optSubActivities.ValueChanged += new EventHandler(optSubActivities_ValueChanged);

			// Option "move" options
			Infragistics.Win.ValueList subactionsMoveOptions = new Infragistics.Win.ValueList();
			
			string keepLinkText = string.Format("Keep as sub-activities of '{0}'", activity.Name);
			// Offered in every case. Choosing it while the main action is Delete switches the main
			// action to Cancel in optSubActivitiesMove_ValueChanged.
			subactionsMoveOptions.ValueListItems.Add(SubActivityMoveActions.KeepLink, keepLinkText);

			// Moving to the parent is offered only when one exists. KeepLink and Unlink are always
			// present.
			if (parentActivity != null)
			{
				string linkToParentText = string.Format("Change into sub-activities of '{0}'", parentActivity.Name);
				subactionsMoveOptions.ValueListItems.Add(SubActivityMoveActions.LinkToParent, linkToParentText);
			}

			subactionsMoveOptions.ValueListItems.Add(SubActivityMoveActions.Unlink, "Change into non-sub activities");
			optSubActivitiesMove.ValueList = subactionsMoveOptions;
			// Uses the same fallback that optActivity_ValueChanged applies, so the initial state
			// already obeys the Delete rule.
			optSubActivitiesMove.Value = (parentActivity != null ? SubActivityMoveActions.LinkToParent : SubActivityMoveActions.Unlink);
			// Wired after the default for the same reason as optActivity.
			optSubActivitiesMove.ValueChanged += new EventHandler(optSubActivitiesMove_ValueChanged);



			linkedNotes = ((Controller.InheritedActivityBase)activity.ActivityBase).GetNotes();
			if (linkedNotes.Length > 0)
			{
				notesSB = new System.Text.StringBuilder();
				// Reads linkedNotes and writes notesSB, so both must be assigned before this call.
				ProcessNotes();

				lblNotes.Text = string.Format("{0} ({1}, {2})", Util.SingularPlural(linkedNotes.Length, "linked note"), Util.SingularPlural(numSharedNotes, "none shared", "shared", "shared"), Util.SingularPlural(numNotesLinkedToOtherActivities, "none linked to any other activities", "linked to another activity", "linked to other activities"));
				notesToolTip.SetToolTip(lblNotes, notesSB.ToString());

				showPanel = true;
			}
			else
			{
				// If there aren't any notes, collapse this panel
				lblNotes.Text = "(No linked notes)";

				grpNotes.Visible = false;
				// At designer sizes this is 56 + (184 - 72 - 104) = 64. If the sub-activity group
				// collapsed first, both groups sit at Y 72 and it is 56 + 0.
				int notesModificationsDY = grpNotes.Height + (grpNotes.Location.Y - grpSubActivities.Location.Y - grpSubActivities.Height);
				// The buttons move up with the form here as well.
				this.Height -= notesModificationsDY;
				grpNotes.Height = 0;
			}

			// Common options
			Infragistics.Win.ValueList notesOptions = new Infragistics.Win.ValueList();
			notesOptions.ValueListItems.Add(LinkedNoteActions.KeepLink, "Keep notes and links");
			notesOptions.ValueListItems.Add(LinkedNoteActions.Unlink, "Keep notes, unlink from this activity");
			notesOptions.ValueListItems.Add(LinkedNoteActions.Delete, "Delete notes");
			optNotes.ValueList = notesOptions;
			// Unlink keeps the default consistent with the Delete default of optActivity.
			optNotes.Value = LinkedNoteActions.Unlink;
			optNotes.ValueChanged += new EventHandler(optNotes_ValueChanged);


			// With neither group shown, only the activity options remain, so the form narrows to
			// them.
			if (!showPanel)
			{
				// At designer sizes optActivity.Right is 40 + 512 = 552, so the width becomes 572.
				this.Width = optActivity.Right + 20;
			}
		}

		/// <summary>
		/// Depth-first walk that appends each sub-activity before its own children. Each level adds
		/// four spaces to the tooltip line, so child 'A' with child 'B' gives "'A'\n    'B'\n".
		/// </summary>
		private void ProcessSubActivities(Controller.InheritedActivity parentActivity, string indent)
		{
			// Visits children in the order GetSubActivities returns them. Each one is added to the
			// flat list before recursing, so parents come before their descendants.
			foreach (Controller.InheritedActivity subActivity in parentActivity.GetSubActivities())
			{
				subActivities.Add(subActivity);
				subActivitiesSB.Append(indent);

				subActivitiesSB.AppendFormat("'{0}'", subActivity.Name);
				if (subActivity.IsShared())
				{
					// Counts shared sub-activities at every depth, not only the top level.
					numSharedSubActivities++;
					subActivitiesSB.AppendFormat(" [{0} Shared versions]", subActivity.GetActivitySharesCount());
				}
				subActivitiesSB.Append("\n");

				ProcessSubActivities(subActivity, indent + "    ");
			}
		}

		private void ProcessNotes()
		{
			// Declared outside the loop and overwritten for each note.
			int sharesCount;
			int numberOfOtherActivities;

			foreach (Controller.InheritedNote note in linkedNotes)
			{
				notesSB.AppendFormat("'{0}'", GetNoteExcerpt(note));
				
				// A note counts as shared when it has at least one share. Its tooltip line then
				// shows that count.
				sharesCount = note.GetNotesShares().Length;
				if (sharesCount > 0)
				{
					numSharedNotes++;
					notesSB.AppendFormat(" [{0} Shares]", sharesCount);
				}
				
				// The link to this activity is one of the note's links. A note with 3 links has 2
				// others, and a note linked only here gives 0.
				numberOfOtherActivities = note.GetActivitiesNotes().Length - 1;
				if (numberOfOtherActivities > 0)
				{
					numNotesLinkedToOtherActivities++;
					notesSB.AppendFormat(" [{0} Links to other activities]", numberOfOtherActivities);
				}
				
				notesSB.Append("\n");
			}
		}
		private string GetNoteExcerpt(Controller.InheritedNote note)
		{
			const int NOTE_EXCERPT_LENGTH = 30;
			// The RTF markup is stripped first, so the length limit applies to visible text only.
			string noteContent = Util.RtfToText(note.Contents);
			if (noteContent.Length > NOTE_EXCERPT_LENGTH)
			{
				// Keeps the excerpt at 30 characters including the ellipsis. A 45-character note
				// becomes its first 27 characters plus "...".
				return noteContent.Substring(0, NOTE_EXCERPT_LENGTH - 3) + "...";
			}
			else
			{
				// Text of 30 characters or fewer is returned whole.
				return noteContent;
			}
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Disposes components, which holds the two tooltips created in InitializeComponent.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			Infragistics.Win.ValueListItem valueListItem1 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem4 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem5 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
			Infragistics.Win.ValueListItem valueListItem6 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem7 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem8 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem9 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
			Infragistics.Win.ValueListItem valueListItem10 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem11 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem12 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
			Infragistics.Win.ValueListItem valueListItem13 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem14 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem15 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(DeleteActivityDialog));
			this.btnCancel = new Infragistics.Win.Misc.UltraButton();
			this.btnOK = new Infragistics.Win.Misc.UltraButton();
			this.optActivity = new Infragistics.Win.UltraWinEditors.UltraOptionSet();
			this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
			this.lblActivityName = new Infragistics.Win.Misc.UltraLabel();
			this.lblSubActivities = new Infragistics.Win.Misc.UltraLabel();
			this.ultraLabel3 = new Infragistics.Win.Misc.UltraLabel();
			this.optSubActivities = new Infragistics.Win.UltraWinEditors.UltraOptionSet();
			this.optSubActivitiesMove = new Infragistics.Win.UltraWinEditors.UltraOptionSet();
			this.lblNotes = new Infragistics.Win.Misc.UltraLabel();
			this.ultraLabel4 = new Infragistics.Win.Misc.UltraLabel();
			this.optNotes = new Infragistics.Win.UltraWinEditors.UltraOptionSet();
			this.grpSubActivities = new Infragistics.Win.Misc.UltraGroupBox();
			this.grpNotes = new Infragistics.Win.Misc.UltraGroupBox();
			this.subActivitiesToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.notesToolTip = new System.Windows.Forms.ToolTip(this.components);
			((System.ComponentModel.ISupportInitialize)(this.optActivity)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.optSubActivities)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.optSubActivitiesMove)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.optNotes)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.grpSubActivities)).BeginInit();
			this.grpSubActivities.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.grpNotes)).BeginInit();
			this.grpNotes.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(520, 248);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 8;
			this.btnCancel.Text = "Cancel";
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(432, 248);
			this.btnOK.Name = "btnOK";
			this.btnOK.TabIndex = 7;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// optActivity
			// 
			this.optActivity.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right));
			appearance1.BackColorDisabled = System.Drawing.Color.Transparent;
			this.optActivity.Appearance = appearance1;
			this.optActivity.BackColor = System.Drawing.Color.Transparent;
			this.optActivity.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
			valueListItem1.DataValue = "Default Item";
			valueListItem1.DisplayText = "(Cancel)";
			valueListItem4.DataValue = "ValueListItem1";
			valueListItem4.DisplayText = "(File)";
			valueListItem5.DataValue = "ValueListItem2";
			valueListItem5.DisplayText = "(Delete)";
			this.optActivity.Items.AddRange(new Infragistics.Win.ValueListItem[] {
																					 valueListItem1,
																					 valueListItem4,
																					 valueListItem5});
			this.optActivity.ItemSpacingHorizontal = 20;
			this.optActivity.Location = new System.Drawing.Point(40, 48);
			this.optActivity.Name = "optActivity";
			this.optActivity.Size = new System.Drawing.Size(512, 16);
			this.optActivity.TabIndex = 2;
			// 
			// ultraLabel1
			// 
			this.ultraLabel1.BackColor = System.Drawing.Color.Transparent;
			this.ultraLabel1.Location = new System.Drawing.Point(16, 24);
			this.ultraLabel1.Name = "ultraLabel1";
			this.ultraLabel1.Size = new System.Drawing.Size(88, 16);
			this.ultraLabel1.TabIndex = 0;
			this.ultraLabel1.Text = "What to do with:";
			// 
			// lblActivityName
			// 
			appearance2.FontData.BoldAsString = "True";
			this.lblActivityName.Appearance = appearance2;
			this.lblActivityName.AutoSize = true;
			this.lblActivityName.BackColor = System.Drawing.Color.Transparent;
			this.lblActivityName.Location = new System.Drawing.Point(104, 24);
			this.lblActivityName.Name = "lblActivityName";
			this.lblActivityName.Size = new System.Drawing.Size(81, 14);
			this.lblActivityName.TabIndex = 1;
			this.lblActivityName.Text = "(activity name)";
			this.lblActivityName.WrapText = false;
			// 
			// lblSubActivities
			// 
			appearance3.FontData.UnderlineAsString = "True";
			appearance3.ForeColor = System.Drawing.Color.Blue;
			this.lblSubActivities.Appearance = appearance3;
			this.lblSubActivities.BackColor = System.Drawing.Color.Transparent;
			this.lblSubActivities.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblSubActivities.Location = new System.Drawing.Point(104, 8);
			this.lblSubActivities.Name = "lblSubActivities";
			this.lblSubActivities.Size = new System.Drawing.Size(376, 16);
			this.lblSubActivities.TabIndex = 1;
			this.lblSubActivities.Text = "(# subactivities)";
			// 
			// ultraLabel3
			// 
			this.ultraLabel3.BackColor = System.Drawing.Color.Transparent;
			this.ultraLabel3.Location = new System.Drawing.Point(16, 8);
			this.ultraLabel3.Name = "ultraLabel3";
			this.ultraLabel3.Size = new System.Drawing.Size(88, 16);
			this.ultraLabel3.TabIndex = 0;
			this.ultraLabel3.Text = "What to do with:";
			// 
			// optSubActivities
			// 
			this.optSubActivities.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right));
			appearance4.BackColorDisabled = System.Drawing.Color.Transparent;
			this.optSubActivities.Appearance = appearance4;
			this.optSubActivities.BackColor = System.Drawing.Color.Transparent;
			this.optSubActivities.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
			valueListItem6.DataValue = "ValueListItem3";
			valueListItem6.DisplayText = "Keep current status";
			valueListItem7.DataValue = "Default Item";
			valueListItem7.DisplayText = "Cancel";
			valueListItem8.DataValue = "ValueListItem1";
			valueListItem8.DisplayText = "File";
			valueListItem9.DataValue = "ValueListItem2";
			valueListItem9.DisplayText = "Delete";
			this.optSubActivities.Items.AddRange(new Infragistics.Win.ValueListItem[] {
																						  valueListItem6,
																						  valueListItem7,
																						  valueListItem8,
																						  valueListItem9});
			this.optSubActivities.ItemSpacingHorizontal = 20;
			this.optSubActivities.Location = new System.Drawing.Point(40, 32);
			this.optSubActivities.Name = "optSubActivities";
			this.optSubActivities.Size = new System.Drawing.Size(560, 16);
			this.optSubActivities.TabIndex = 2;
			// 
			// optSubActivitiesMove
			// 
			this.optSubActivitiesMove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right));
			appearance5.BackColorDisabled = System.Drawing.Color.Transparent;
			this.optSubActivitiesMove.Appearance = appearance5;
			this.optSubActivitiesMove.BackColor = System.Drawing.Color.Transparent;
			this.optSubActivitiesMove.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
			valueListItem10.DataValue = "ValueListItem2";
			valueListItem10.DisplayText = "(Keep as sub-activities of...)";
			valueListItem11.DataValue = "Default Item";
			valueListItem11.DisplayText = "(Change into subactivities of...)";
			valueListItem12.DataValue = "ValueListItem1";
			valueListItem12.DisplayText = "(Change to non-sub activities)";
			this.optSubActivitiesMove.Items.AddRange(new Infragistics.Win.ValueListItem[] {
																							  valueListItem10,
																							  valueListItem11,
																							  valueListItem12});
			this.optSubActivitiesMove.ItemSpacingVertical = 5;
			this.optSubActivitiesMove.Location = new System.Drawing.Point(40, 48);
			this.optSubActivitiesMove.Name = "optSubActivitiesMove";
			this.optSubActivitiesMove.Size = new System.Drawing.Size(560, 56);
			this.optSubActivitiesMove.TabIndex = 3;
			// 
			// lblNotes
			// 
			appearance6.FontData.UnderlineAsString = "True";
			appearance6.ForeColor = System.Drawing.Color.Blue;
			this.lblNotes.Appearance = appearance6;
			this.lblNotes.BackColor = System.Drawing.Color.Transparent;
			this.lblNotes.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblNotes.Location = new System.Drawing.Point(104, 8);
			this.lblNotes.Name = "lblNotes";
			this.lblNotes.Size = new System.Drawing.Size(400, 16);
			this.lblNotes.TabIndex = 1;
			this.lblNotes.Text = "(# linked notes)";
			// 
			// ultraLabel4
			// 
			this.ultraLabel4.BackColor = System.Drawing.Color.Transparent;
			this.ultraLabel4.Location = new System.Drawing.Point(16, 8);
			this.ultraLabel4.Name = "ultraLabel4";
			this.ultraLabel4.Size = new System.Drawing.Size(88, 16);
			this.ultraLabel4.TabIndex = 0;
			this.ultraLabel4.Text = "What to do with:";
			// 
			// optNotes
			// 
			this.optNotes.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right));
			appearance7.BackColorDisabled = System.Drawing.Color.Transparent;
			this.optNotes.Appearance = appearance7;
			this.optNotes.BackColor = System.Drawing.Color.Transparent;
			this.optNotes.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
			valueListItem13.DataValue = "Default Item";
			valueListItem13.DisplayText = "Keep links";
			valueListItem14.DataValue = "ValueListItem1";
			valueListItem14.DisplayText = "Unlink";
			valueListItem15.DataValue = "ValueListItem2";
			valueListItem15.DisplayText = "Delete";
			this.optNotes.Items.AddRange(new Infragistics.Win.ValueListItem[] {
																				  valueListItem13,
																				  valueListItem14,
																				  valueListItem15});
			this.optNotes.ItemSpacingHorizontal = 20;
			this.optNotes.Location = new System.Drawing.Point(40, 32);
			this.optNotes.Name = "optNotes";
			this.optNotes.Size = new System.Drawing.Size(560, 16);
			this.optNotes.TabIndex = 2;
			// 
			// grpSubActivities
			// 
			this.grpSubActivities.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right));
			appearance8.BackColor = System.Drawing.Color.Transparent;
			appearance8.BackColorDisabled = System.Drawing.Color.Transparent;
			this.grpSubActivities.Appearance = appearance8;
			this.grpSubActivities.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.RoundedSolid;
			this.grpSubActivities.Controls.Add(this.optSubActivities);
			this.grpSubActivities.Controls.Add(this.lblSubActivities);
			this.grpSubActivities.Controls.Add(this.ultraLabel3);
			this.grpSubActivities.Controls.Add(this.optSubActivitiesMove);
			this.grpSubActivities.Location = new System.Drawing.Point(0, 72);
			this.grpSubActivities.Name = "grpSubActivities";
			this.grpSubActivities.Size = new System.Drawing.Size(720, 104);
			this.grpSubActivities.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.grpSubActivities.TabIndex = 3;
			// 
			// grpNotes
			// 
			this.grpNotes.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right));
			this.grpNotes.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.RoundedSolid;
			this.grpNotes.Controls.Add(this.ultraLabel4);
			this.grpNotes.Controls.Add(this.optNotes);
			this.grpNotes.Controls.Add(this.lblNotes);
			this.grpNotes.Location = new System.Drawing.Point(0, 184);
			this.grpNotes.Name = "grpNotes";
			this.grpNotes.Size = new System.Drawing.Size(712, 56);
			this.grpNotes.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.grpNotes.TabIndex = 4;
			// 
			// DeleteActivityDialog
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.SystemColors.ControlLight;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(626, 288);
			this.Controls.Add(this.grpNotes);
			this.Controls.Add(this.grpSubActivities);
			this.Controls.Add(this.lblActivityName);
			this.Controls.Add(this.ultraLabel1);
			this.Controls.Add(this.optActivity);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DeleteActivityDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Delete Activity";
			((System.ComponentModel.ISupportInitialize)(this.optActivity)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.optSubActivities)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.optSubActivitiesMove)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.optNotes)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.grpSubActivities)).EndInit();
			this.grpSubActivities.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.grpNotes)).EndInit();
			this.grpNotes.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Enum order is unrelated to the display order, which is set by the value lists built in
		/// the constructor.
		/// </summary>
		public enum ActivityActions
		{
			/// <summary>
			/// Values are cast back from CheckedItem.DataValue in btnOK_Click, so members here must
			/// match the items added in the constructor.
			/// </summary>
			Delete,
			Cancel,
			File
		}
		/// <summary>
		/// Delete here sets the move option set to null through optSubActivities_ValueChanged.
		/// </summary>
		public enum SubActivityActions
		{
			KeepStatus,
			Delete,
			Cancel,
			File
		}
		/// <summary>
		/// LinkToParent appears in the list only when the activity has a parent.
		/// </summary>
		public enum SubActivityMoveActions
		{
			KeepLink,
			LinkToParent,
			Unlink
		}
		/// <summary>
		/// KeepLink cannot be combined with a main action of Delete. optNotes_ValueChanged and
		/// optActivity_ValueChanged enforce this.
		/// </summary>
		public enum LinkedNoteActions
		{
			KeepLink,
			Unlink,
			Delete
		}

		public delegate void DeleteDialogOKEventHandler(object sender, DeleteDialogOKEventArgs e);
		/// <summary>
		/// Read-only snapshot of the choices. Every value is fixed when the constructor runs, and
		/// only getters are exposed.
		/// </summary>
		public class DeleteDialogOKEventArgs : EventArgs
		{
			Controller.InheritedActivity activity;
			ActivityActions mainActivityAction;
			/// <summary>
			/// A new array copied from the dialog's ArrayList when OK is clicked.
			/// </summary>
			Controller.InheritedActivity[] subActivities;
			SubActivityActions subActivitiesAction;
			/// <summary>
			/// Typed as object because it is null when sub-activities are to be deleted.
			/// </summary>
			object subActivitiesMoveAction;
			/// <summary>
			/// The dialog passes its own linkedNotes array here, not a copy.
			/// </summary>
			Controller.InheritedNote[] linkedNotes;
			LinkedNoteActions linkedNotesAction;


			public DeleteDialogOKEventArgs(Controller.InheritedActivity activity, ActivityActions mainActivityAction, Controller.InheritedActivity[] subActivities, SubActivityActions subActivitiesAction, object subActivitiesMoveAction, Controller.InheritedNote[] linkedNotes, LinkedNoteActions linkedNotesAction)
			{
				this.activity = activity;
				this.mainActivityAction = mainActivityAction;
				this.subActivities = subActivities;
				this.subActivitiesAction = subActivitiesAction;
				this.subActivitiesMoveAction = subActivitiesMoveAction;
				this.linkedNotes = linkedNotes;
				this.linkedNotesAction = linkedNotesAction;
			}

			public Controller.InheritedActivity Activity { get { return activity; } }
			public ActivityActions MainActivityAction { get { return mainActivityAction; } }
			/// <summary>
			/// Holds all descendants, not only direct children.
			/// </summary>
			public Controller.InheritedActivity[] SubActivities { get { return subActivities; } }
			public SubActivityActions SubActivitiesAction { get { return subActivitiesAction; } }
			public object SubActivitiesMoveAction { get { return subActivitiesMoveAction; } }
			public Controller.InheritedNote[] LinkedNotes { get { return linkedNotes; } }
			public LinkedNoteActions LinkedNotesAction { get { return linkedNotesAction; } }
		}


		#region DeleteDialogOK
		/// <summary>
		/// Backing delegate for DeleteDialogOK. It stays null until a handler is added, and
		/// btnOK_Click checks for that.
		/// </summary>
		private DeleteDialogOKEventHandler deleteDialogOKHandler;
		public event DeleteDialogOKEventHandler DeleteDialogOK
		{
			// Synchronized locks on the dialog instance while a handler is added or removed.
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add { this.deleteDialogOKHandler += value; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove { this.deleteDialogOKHandler -= value; }
		}
		#endregion

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// With no subscriber nothing is reported, yet the OK DialogResult still closes the
			// dialog.
			if (deleteDialogOKHandler != null)
			{
				// The move value is passed uncast because it can be null. The other three option
				// sets always have a checked item, since each is given a default in the
				// constructor.
				DeleteDialogOKEventArgs args = new DeleteDialogOKEventArgs(activity, (ActivityActions) optActivity.CheckedItem.DataValue, (Controller.InheritedActivity []) subActivities.ToArray(typeof(Controller.InheritedActivity)), (SubActivityActions) optSubActivities.CheckedItem.DataValue, optSubActivitiesMove.Value, linkedNotes, (LinkedNoteActions) optNotes.CheckedItem.DataValue);
				deleteDialogOKHandler(this, args);
			}
		}



		/// <summary>
		/// If the user picks Delete while the move option is KeepLink and there is no parent, the
		/// move option becomes Unlink. The nested optSubActivitiesMove_ValueChanged then returns at
		/// once because the flag is set.
		/// </summary>
		private void optActivity_ValueChanged(object sender, System.EventArgs e)
		{
			if (userEventHandled) return;
			// Set before any other option set is changed, so the handlers of those sets return
			// without acting.
			userEventHandled = true;
			// A deleted activity cannot keep sub-activities or notes linked to it. Such choices
			// move to the parent, or to unlinking when there is no parent.
			if (object.Equals(optActivity.Value, ActivityActions.Delete))
			{
				if (object.Equals(optSubActivitiesMove.Value, SubActivityMoveActions.KeepLink))
				{
					optSubActivitiesMove.Value = (parentActivity != null ? SubActivityMoveActions.LinkToParent : SubActivityMoveActions.Unlink);
				}
				if (object.Equals(optNotes.Value, LinkedNoteActions.KeepLink))
				{
					optNotes.Value = LinkedNoteActions.Unlink;
				}
			}
			// Cleared so the user's next click is handled again.
			userEventHandled = false;
		}

		private void optSubActivities_ValueChanged(object sender, System.EventArgs e)
		{
			if (userEventHandled) return;
			userEventHandled = true;
			// Example: picking Delete clears the move value. Picking File afterwards finds it null
			// and restores KeepLink, or Unlink if the main action is Delete.
			if (object.Equals(optSubActivities.Value, SubActivityActions.Delete))
			{
				// Deleted sub-activities need no re-linking, so no move option stays selected.
				optSubActivitiesMove.Value = null;
			}
			else if (optSubActivitiesMove.Value == null)
			{
				if (object.Equals(optActivity.Value, ActivityActions.Delete))
				{
					// When the sub-activities are no longer deleted, a move choice is restored
					// that does not conflict with the main action. Unlink is used even when a
					// parent exists.
					optSubActivitiesMove.Value = SubActivityMoveActions.Unlink;
				}
				else
				{
					// Keeping the link is allowed only because the main action is Cancel or File.
					optSubActivitiesMove.Value = SubActivityMoveActions.KeepLink;
				}
			}
			userEventHandled = false;
		}
		private void optSubActivitiesMove_ValueChanged(object sender, System.EventArgs e)
		{
			if (userEventHandled) return;
			userEventHandled = true;
			// Choosing where sub-activities go implies they survive, so Delete gives way to
			// Cancel.
			if (object.Equals(optSubActivities.Value, SubActivityActions.Delete))
			{
				// Without the flag, this change would run optSubActivities_ValueChanged, which
				// would only act on Delete. Either way the move value the user just chose stays in
				// place.
				optSubActivities.Value = SubActivityActions.Cancel;
			}
			// Keeping links to this activity requires it to survive, so the main action falls back
			// from Delete to Cancel.
			if (object.Equals(optSubActivitiesMove.Value, SubActivityMoveActions.KeepLink) && object.Equals(optActivity.Value, ActivityActions.Delete))
			{
				// Example: with Delete selected, the user picks KeepLink. The main action becomes
				// Cancel, and optActivity_ValueChanged returns without changing the move value
				// back.
				optActivity.Value = ActivityActions.Cancel;
			}
			userEventHandled = false;
		}
		private void optNotes_ValueChanged(object sender, System.EventArgs e)
		{
			if (userEventHandled) return;
			userEventHandled = true;
			// Same rule for notes: keeping their links to this activity rules out deleting it.
			if (object.Equals(optNotes.Value, LinkedNoteActions.KeepLink) && object.Equals(optActivity.Value, ActivityActions.Delete))
			{
				// The notes set keeps the user's KeepLink choice, and the activity itself gives
				// way instead.
				optActivity.Value = ActivityActions.Cancel;
			}
			userEventHandled = false;
		}
	}
}
