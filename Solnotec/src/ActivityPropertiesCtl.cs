/*
 * A WinForms user control that edits one activity's importance, status, due date, on-my-plate
 * choice and date, next steps and category. Init pushes the activity's values through the property
 * setters, which fill both the editors and a buffer field per property. Modified compares those
 * buffers with the live editors, and Save reads the editors back into the activity inside an edit
 * and an open log entry. Every editor reports changes to one handler, which keeps status, the
 * plate radio and the plate date consistent and then raises PropertyChanged. Init must run before
 * Save or Modified.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;

namespace Solnotec
{
	// Follow the patters of designers designed for editing typed datasets patttern
	// by Change the default event of this control as follows
	[DefaultEventAttribute("PropertyChanged")]
	public class ActivityPropertiesCtl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Its items carry int DataValues in an order that differs from their list order, so code
		/// reads Value and never an index; Nullable is false so the int casts in Status and
		/// Modified have a value.
		/// </summary>
		private Infragistics.Win.UltraWinEditors.UltraComboEditor cmbStatus;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor edComment;
		private Infragistics.Win.Misc.UltraLabel ultraLabel6;
		private Infragistics.Win.UltraWinEditors.UltraComboEditor cmbImportance;
		private Infragistics.Win.Misc.UltraLabel ultraLabel4;
		private Infragistics.Win.UltraWinSchedule.UltraCalendarCombo datDueDate;
		private Infragistics.Win.Misc.UltraLabel lblPutItOMP;
		private Infragistics.Win.Misc.UltraLabel ultraLabel3;
		private Infragistics.Win.UltraWinEditors.UltraOptionSet rdoOnMyPlate;
		private Infragistics.Win.UltraWinSchedule.UltraCalendarCombo datOnMyPlate;
		private Infragistics.Win.Misc.UltraLabel ultraLabel2;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor edWhereWith;
		private Infragistics.Win.Misc.UltraLabel ultraLabel5;
		private Infragistics.Win.Misc.UltraLabel ultraLabel7;
		/// <summary>
		/// Used only to show or clear the warning next to the plate date editor.
		/// </summary>
		private System.Windows.Forms.ErrorProvider error;
		private Infragistics.Win.Misc.UltraLabel ultraLabel8;
		private Infragistics.Win.Misc.UltraLabel ultraLabel9;
		private Infragistics.Win.Misc.UltraLabel lblCreated;
		private Infragistics.Win.Misc.UltraLabel lblModified;

		
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Set only by Init; Save and the ReadOnly setter read it.
		/// </summary>
		private Controller.InheritedActivity activity = null;
		private bool readOnly = false;
		private bool isShared = false;
		/// <summary>
		/// False while Init runs, so Modified reports nothing and the plate date handler does not
		/// force No while stored values load.
		/// </summary>
		private bool initialized = false;

		// buffers (counterparts of controls) for the exposed editable properties
		private Controller.Importances importance;
		private DateTime dueDate;
		private Controller.Statuses status;
		private string whereWith;
		private Controller.OnMyPlates onMyPlate;
		private DateTime onMyPlateDate;
		private string comment;

		public ActivityPropertiesCtl()
		{
			// This call is required by the Windows.Forms Form Designer.
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Child components are released only on an explicit Dispose, not from the finalizer
			// path.
			if (disposing)
			{
				if (components != null) 
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		
		/// <summary>
		/// Each editor has CausesValidation off and its ValueChanged wired to anyCtrl_ValueChanged;
		/// the two date editors take their starting Value from the resources.
		/// </summary>
		private void InitializeComponent()
		{
			Infragistics.Win.ValueListItem valueListItem1 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ActivityPropertiesCtl));
			Infragistics.Win.ValueListItem valueListItem2 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			Infragistics.Win.ValueListItem valueListItem3 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
			Infragistics.Win.ValueListItem valueListItem4 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
			Infragistics.Win.ValueListItem valueListItem5 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
			Infragistics.Win.ValueListItem valueListItem6 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
			Infragistics.Win.ValueListItem valueListItem7 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
			Infragistics.Win.ValueListItem valueListItem8 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
			Infragistics.Win.ValueListItem valueListItem9 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinSchedule.CalendarCombo.DateButton dateButton1 = new Infragistics.Win.UltraWinSchedule.CalendarCombo.DateButton();
			Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
			Infragistics.Win.ValueListItem valueListItem10 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem11 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinSchedule.CalendarCombo.DateButton dateButton2 = new Infragistics.Win.UltraWinSchedule.CalendarCombo.DateButton();
			Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance19 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance20 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance21 = new Infragistics.Win.Appearance();
			this.cmbStatus = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
			this.edComment = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			this.ultraLabel6 = new Infragistics.Win.Misc.UltraLabel();
			this.cmbImportance = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
			this.ultraLabel4 = new Infragistics.Win.Misc.UltraLabel();
			this.datDueDate = new Infragistics.Win.UltraWinSchedule.UltraCalendarCombo();
			this.lblPutItOMP = new Infragistics.Win.Misc.UltraLabel();
			this.ultraLabel3 = new Infragistics.Win.Misc.UltraLabel();
			this.rdoOnMyPlate = new Infragistics.Win.UltraWinEditors.UltraOptionSet();
			this.datOnMyPlate = new Infragistics.Win.UltraWinSchedule.UltraCalendarCombo();
			this.ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
			this.edWhereWith = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			this.ultraLabel5 = new Infragistics.Win.Misc.UltraLabel();
			this.ultraLabel7 = new Infragistics.Win.Misc.UltraLabel();
			this.error = new System.Windows.Forms.ErrorProvider();
			this.ultraLabel8 = new Infragistics.Win.Misc.UltraLabel();
			this.ultraLabel9 = new Infragistics.Win.Misc.UltraLabel();
			this.lblCreated = new Infragistics.Win.Misc.UltraLabel();
			this.lblModified = new Infragistics.Win.Misc.UltraLabel();
			((System.ComponentModel.ISupportInitialize)(this.cmbStatus)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.edComment)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbImportance)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.datDueDate)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.rdoOnMyPlate)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.datOnMyPlate)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.edWhereWith)).BeginInit();
			this.SuspendLayout();
			// 
			// cmbStatus
			// 
			this.cmbStatus.CausesValidation = false;
			this.cmbStatus.DropDownStyle = Infragistics.Win.DropDownStyle.DropDown;
			this.cmbStatus.ImageTransparentColor = System.Drawing.Color.Magenta;
			appearance1.Image = ((object)(resources.GetObject("appearance1.Image")));
			valueListItem1.Appearance = appearance1;
			valueListItem1.DataValue = 0;
			valueListItem1.DisplayText = "Active";
			appearance2.Image = ((object)(resources.GetObject("appearance2.Image")));
			valueListItem2.Appearance = appearance2;
			valueListItem2.DataValue = 2;
			valueListItem2.DisplayText = "Pending";
			appearance3.Image = ((object)(resources.GetObject("appearance3.Image")));
			valueListItem3.Appearance = appearance3;
			valueListItem3.DataValue = 1;
			valueListItem3.DisplayText = "Completed";
			appearance4.Image = ((object)(resources.GetObject("appearance4.Image")));
			valueListItem4.Appearance = appearance4;
			valueListItem4.DataValue = 3;
			valueListItem4.DisplayText = "Canceled";
			appearance5.Image = ((object)(resources.GetObject("appearance5.Image")));
			valueListItem5.Appearance = appearance5;
			valueListItem5.DataValue = 4;
			valueListItem5.DisplayText = "Filed";
			this.cmbStatus.Items.Add(valueListItem1);
			this.cmbStatus.Items.Add(valueListItem2);
			this.cmbStatus.Items.Add(valueListItem3);
			this.cmbStatus.Items.Add(valueListItem4);
			this.cmbStatus.Items.Add(valueListItem5);
			this.cmbStatus.Location = new System.Drawing.Point(88, 48);
			this.cmbStatus.Name = "cmbStatus";
			this.cmbStatus.Nullable = false;
			this.cmbStatus.Size = new System.Drawing.Size(108, 21);
			this.cmbStatus.TabIndex = 5;
			this.cmbStatus.ValueChanged += new System.EventHandler(this.anyCtrl_ValueChanged);
			// 
			// edComment
			// 
			this.edComment.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.edComment.CausesValidation = false;
			this.edComment.Location = new System.Drawing.Point(88, 128);
			this.edComment.Name = "edComment";
			this.edComment.Size = new System.Drawing.Size(584, 21);
			this.edComment.TabIndex = 14;
			this.edComment.ValueChanged += new System.EventHandler(this.anyCtrl_ValueChanged);
			// 
			// ultraLabel6
			// 
			appearance6.TextVAlignAsString = "Middle";
			this.ultraLabel6.Appearance = appearance6;
			this.ultraLabel6.CausesValidation = false;
			this.ultraLabel6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.ultraLabel6.Location = new System.Drawing.Point(8, 127);
			this.ultraLabel6.Name = "ultraLabel6";
			this.ultraLabel6.Size = new System.Drawing.Size(64, 23);
			this.ultraLabel6.TabIndex = 13;
			this.ultraLabel6.Text = "Ne&xt Steps:";
			// 
			// cmbImportance
			// 
			appearance7.BorderAlpha = Infragistics.Win.Alpha.Opaque;
			this.cmbImportance.Appearance = appearance7;
			this.cmbImportance.CausesValidation = false;
			this.cmbImportance.DropDownStyle = Infragistics.Win.DropDownStyle.DropDown;
			appearance8.Image = ((object)(resources.GetObject("appearance8.Image")));
			valueListItem6.Appearance = appearance8;
			valueListItem6.DataValue = 0;
			valueListItem6.DisplayText = "Not specified";
			appearance9.Image = ((object)(resources.GetObject("appearance9.Image")));
			valueListItem7.Appearance = appearance9;
			valueListItem7.DataValue = 1;
			valueListItem7.DisplayText = "Want to do it";
			appearance10.Image = ((object)(resources.GetObject("appearance10.Image")));
			valueListItem8.Appearance = appearance10;
			valueListItem8.DataValue = 2;
			valueListItem8.DisplayText = "Should do it";
			appearance11.Image = ((object)(resources.GetObject("appearance11.Image")));
			valueListItem9.Appearance = appearance11;
			valueListItem9.DataValue = 3;
			valueListItem9.DisplayText = "Must do it";
			this.cmbImportance.Items.Add(valueListItem6);
			this.cmbImportance.Items.Add(valueListItem7);
			this.cmbImportance.Items.Add(valueListItem8);
			this.cmbImportance.Items.Add(valueListItem9);
			this.cmbImportance.Location = new System.Drawing.Point(88, 8);
			this.cmbImportance.Name = "cmbImportance";
			this.cmbImportance.Nullable = false;
			this.cmbImportance.Size = new System.Drawing.Size(108, 21);
			this.cmbImportance.TabIndex = 1;
			this.cmbImportance.Text = "Not specified";
			this.cmbImportance.ValueChanged += new System.EventHandler(this.anyCtrl_ValueChanged);
			// 
			// ultraLabel4
			// 
			appearance12.TextVAlignAsString = "Middle";
			this.ultraLabel4.Appearance = appearance12;
			this.ultraLabel4.CausesValidation = false;
			this.ultraLabel4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.ultraLabel4.Location = new System.Drawing.Point(224, 7);
			this.ultraLabel4.Name = "ultraLabel4";
			this.ultraLabel4.Size = new System.Drawing.Size(64, 23);
			this.ultraLabel4.TabIndex = 2;
			this.ultraLabel4.Text = "D&ue date:";
			// 
			// datDueDate
			// 
			this.datDueDate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.datDueDate.BackColor = System.Drawing.SystemColors.Window;
			this.datDueDate.CausesValidation = false;
			this.datDueDate.DateButtons.Add(dateButton1);
			this.datDueDate.DayOfWeekCaptionStyle = Infragistics.Win.UltraWinSchedule.DayOfWeekCaptionStyle.ShortDescription;
			this.datDueDate.Format = "D";
			this.datDueDate.Location = new System.Drawing.Point(336, 8);
			this.datDueDate.MonthDimensions = new System.Drawing.Size(2, 1);
			this.datDueDate.Name = "datDueDate";
			this.datDueDate.NonAutoSizeHeight = 23;
			this.datDueDate.Size = new System.Drawing.Size(336, 21);
			this.datDueDate.TabIndex = 3;
			this.datDueDate.Value = ((object)(resources.GetObject("datDueDate.Value")));
			this.datDueDate.ValueChanged += new System.EventHandler(this.anyCtrl_ValueChanged);
			// 
			// lblPutItOMP
			// 
			this.lblPutItOMP.CausesValidation = false;
			this.lblPutItOMP.Location = new System.Drawing.Point(224, 92);
			this.lblPutItOMP.Name = "lblPutItOMP";
			this.lblPutItOMP.Size = new System.Drawing.Size(112, 16);
			this.lblPutItOMP.TabIndex = 11;
			this.lblPutItOMP.Text = "&Put it on my plate on:";
			// 
			// ultraLabel3
			// 
			appearance13.TextVAlignAsString = "Middle";
			this.ultraLabel3.Appearance = appearance13;
			this.ultraLabel3.CausesValidation = false;
			this.ultraLabel3.Location = new System.Drawing.Point(8, 87);
			this.ultraLabel3.Name = "ultraLabel3";
			this.ultraLabel3.Size = new System.Drawing.Size(72, 23);
			this.ultraLabel3.TabIndex = 9;
			this.ultraLabel3.Text = "On my plate:";
			// 
			// rdoOnMyPlate
			// 
			this.rdoOnMyPlate.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
			this.rdoOnMyPlate.CausesValidation = false;
			this.rdoOnMyPlate.ImageTransparentColor = System.Drawing.Color.Magenta;
			valueListItem10.DataValue = 1;
			valueListItem10.DisplayText = "&Yes";
			appearance14.Image = ((object)(resources.GetObject("appearance14.Image")));
			valueListItem11.Appearance = appearance14;
			valueListItem11.DataValue = 0;
			valueListItem11.DisplayText = "&No";
			this.rdoOnMyPlate.Items.Add(valueListItem10);
			this.rdoOnMyPlate.Items.Add(valueListItem11);
			this.rdoOnMyPlate.ItemSpacingHorizontal = 2;
			this.rdoOnMyPlate.ItemSpacingVertical = 2;
			this.rdoOnMyPlate.Location = new System.Drawing.Point(88, 89);
			this.rdoOnMyPlate.Name = "rdoOnMyPlate";
			this.rdoOnMyPlate.Size = new System.Drawing.Size(128, 22);
			this.rdoOnMyPlate.TabIndex = 10;
			this.rdoOnMyPlate.TextIndentation = 4;
			this.rdoOnMyPlate.UseMnemonics = true;
			this.rdoOnMyPlate.ValueChanged += new System.EventHandler(this.anyCtrl_ValueChanged);
			// 
			// datOnMyPlate
			// 
			this.datOnMyPlate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.datOnMyPlate.BackColor = System.Drawing.SystemColors.Window;
			this.datOnMyPlate.CausesValidation = false;
			this.datOnMyPlate.DateButtons.Add(dateButton2);
			this.datOnMyPlate.DayDisplayStyle = Infragistics.Win.UltraWinSchedule.DayDisplayStyle.SelectedMonth;
			this.datOnMyPlate.Format = "D";
			this.datOnMyPlate.Location = new System.Drawing.Point(336, 88);
			this.datOnMyPlate.MonthDimensions = new System.Drawing.Size(2, 1);
			this.datOnMyPlate.Name = "datOnMyPlate";
			this.datOnMyPlate.NonAutoSizeHeight = 23;
			this.datOnMyPlate.Size = new System.Drawing.Size(336, 21);
			this.datOnMyPlate.TabIndex = 12;
			this.datOnMyPlate.Value = ((object)(resources.GetObject("datOnMyPlate.Value")));
			this.datOnMyPlate.ValueChanged += new System.EventHandler(this.anyCtrl_ValueChanged);
			// 
			// ultraLabel2
			// 
			appearance15.TextVAlignAsString = "Middle";
			this.ultraLabel2.Appearance = appearance15;
			this.ultraLabel2.CausesValidation = false;
			this.ultraLabel2.Location = new System.Drawing.Point(8, 167);
			this.ultraLabel2.Name = "ultraLabel2";
			this.ultraLabel2.Size = new System.Drawing.Size(64, 23);
			this.ultraLabel2.TabIndex = 15;
			this.ultraLabel2.Text = "&Category:";
			// 
			// edWhereWith
			// 
			this.edWhereWith.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.edWhereWith.CausesValidation = false;
			this.edWhereWith.Location = new System.Drawing.Point(88, 168);
			this.edWhereWith.Name = "edWhereWith";
			this.edWhereWith.Size = new System.Drawing.Size(584, 21);
			this.edWhereWith.TabIndex = 16;
			this.edWhereWith.ValueChanged += new System.EventHandler(this.anyCtrl_ValueChanged);
			// 
			// ultraLabel5
			// 
			appearance16.TextVAlignAsString = "Middle";
			this.ultraLabel5.Appearance = appearance16;
			this.ultraLabel5.CausesValidation = false;
			this.ultraLabel5.Location = new System.Drawing.Point(8, 47);
			this.ultraLabel5.Name = "ultraLabel5";
			this.ultraLabel5.Size = new System.Drawing.Size(64, 23);
			this.ultraLabel5.TabIndex = 4;
			this.ultraLabel5.Text = "S&tatus:";
			// 
			// ultraLabel7
			// 
			appearance17.TextVAlignAsString = "Middle";
			this.ultraLabel7.Appearance = appearance17;
			this.ultraLabel7.CausesValidation = false;
			this.ultraLabel7.Location = new System.Drawing.Point(8, 7);
			this.ultraLabel7.Name = "ultraLabel7";
			this.ultraLabel7.Size = new System.Drawing.Size(64, 23);
			this.ultraLabel7.TabIndex = 0;
			this.ultraLabel7.Text = "&Importance:";
			// 
			// error
			// 
			this.error.ContainerControl = this;
			// 
			// ultraLabel8
			// 
			appearance18.TextVAlignAsString = "Middle";
			this.ultraLabel8.Appearance = appearance18;
			this.ultraLabel8.CausesValidation = false;
			this.ultraLabel8.Location = new System.Drawing.Point(88, 208);
			this.ultraLabel8.Name = "ultraLabel8";
			this.ultraLabel8.Size = new System.Drawing.Size(64, 23);
			this.ultraLabel8.TabIndex = 17;
			this.ultraLabel8.Text = "Created on:";
			// 
			// ultraLabel9
			// 
			appearance19.TextVAlignAsString = "Middle";
			this.ultraLabel9.Appearance = appearance19;
			this.ultraLabel9.CausesValidation = false;
			this.ultraLabel9.Location = new System.Drawing.Point(288, 208);
			this.ultraLabel9.Name = "ultraLabel9";
			this.ultraLabel9.Size = new System.Drawing.Size(90, 23);
			this.ultraLabel9.TabIndex = 19;
			this.ultraLabel9.Text = "Last modified on:";
			// 
			// lblCreated
			// 
			appearance20.TextHAlignAsString = "Left";
			appearance20.TextVAlignAsString = "Middle";
			this.lblCreated.Appearance = appearance20;
			this.lblCreated.CausesValidation = false;
			this.lblCreated.Location = new System.Drawing.Point(160, 208);
			this.lblCreated.Name = "lblCreated";
			this.lblCreated.Size = new System.Drawing.Size(112, 23);
			this.lblCreated.TabIndex = 18;
			// 
			// lblModified
			// 
			appearance21.TextHAlignAsString = "Left";
			appearance21.TextVAlignAsString = "Middle";
			this.lblModified.Appearance = appearance21;
			this.lblModified.CausesValidation = false;
			this.lblModified.Location = new System.Drawing.Point(384, 208);
			this.lblModified.Name = "lblModified";
			this.lblModified.Size = new System.Drawing.Size(112, 23);
			this.lblModified.TabIndex = 20;
			// 
			// ActivityPropertiesCtl
			// 
			this.Controls.Add(this.rdoOnMyPlate);
			this.Controls.Add(this.lblModified);
			this.Controls.Add(this.lblCreated);
			this.Controls.Add(this.ultraLabel9);
			this.Controls.Add(this.ultraLabel8);
			this.Controls.Add(this.ultraLabel7);
			this.Controls.Add(this.ultraLabel5);
			this.Controls.Add(this.ultraLabel2);
			this.Controls.Add(this.edWhereWith);
			this.Controls.Add(this.lblPutItOMP);
			this.Controls.Add(this.ultraLabel3);
			this.Controls.Add(this.datOnMyPlate);
			this.Controls.Add(this.cmbImportance);
			this.Controls.Add(this.ultraLabel4);
			this.Controls.Add(this.datDueDate);
			this.Controls.Add(this.cmbStatus);
			this.Controls.Add(this.edComment);
			this.Controls.Add(this.ultraLabel6);
			this.Name = "ActivityPropertiesCtl";
			this.Size = new System.Drawing.Size(688, 232);
			((System.ComponentModel.ISupportInitialize)(this.cmbStatus)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.edComment)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbImportance)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.datDueDate)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.rdoOnMyPlate)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.datOnMyPlate)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.edWhereWith)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion


		/// <summary>
		/// Defined as the callee has in the Selection Tracker.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public bool IsShared
		{
			// Write-only: the value is stored in isShared and nothing in this control reads it
			// back.
			set
			{
				isShared = value;
			}
		}

		#region ReadOnly

		/// <summary>
		/// Dummy read-only property compatible with it used by the controls in Selection Tracker
		/// </summary>
		public bool ReadOnly 
		{ 
			get
			{
				return readOnly; 
			}
			// Labels and containers keep their state; only the editors change, through
			// SetReadOnly.
			set
			{
				readOnly = value;
				SetReadOnly(this, value);
				// After the recursive pass, the plate controls follow activity.Mine rather than
				// the value passed, so an owner can still change them.
				if (activity != null)
				{
					rdoOnMyPlate.Enabled = activity.Mine;
					datOnMyPlate.ReadOnly = !activity.Mine;
				}
			}
		}

		#endregion

		#region Importance

		/// <summary>
		/// Example of property needed for SelectionTracker operation
		/// that handles properly the null values
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public Controller.Importances Importance
		{
			get 
			{
				// Reading also refreshes the buffer that Modified compares against.
				return (Controller.Importances)(importance = (Controller.Importances)(int)cmbImportance.Value);
			}
			// Assigning Value can raise ValueChanged, so the shared handler and PropertyChanged
			// can run even during Init.
			set 
			{
				cmbImportance.Value = (int)(importance = value);
			}
		}

		#endregion

		#region IsDueDateNull

		/// <summary>
		/// DBNull in the editor is how both the DueDate setter and Init represent a missing date.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public bool IsDueDateNull { get { return datDueDate.Value is System.DBNull; } }

		#endregion

		#region DueDate

		/// <summary>
		/// Example of property needed for SelectionTracker operation
		/// that handles properly the null values
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public object DueDate
		{
			// The DBNull test comes before the cast, so an empty editor never reaches the DateTime
			// unbox.
			get 
			{
				// Buffer keeps MinValue for "no date"; the caller gets DBNull or a DateTime.
				dueDate = IsDueDateNull ? System.DateTime.MinValue : (System.DateTime)datDueDate.Value;
				return datDueDate.Value;
			}
			set 
			{
				// null, DBNull and MinValue all clear the date. Any other non-DateTime value
				// throws ArgumentException.
				if (value == null || value is System.DBNull || (value is System.DateTime && (System.DateTime)value == System.DateTime.MinValue))
				{
					dueDate = System.DateTime.MinValue;
					datDueDate.Value = System.DBNull.Value;
				}
				else
					if (value is System.DateTime)
					datDueDate.Value = dueDate = (System.DateTime)value;
				else
					throw new System.ArgumentException("The parameter can be only null, DBNull or DateTime value.", "value");
			}
		}

		#endregion

		#region Status 

		/// <summary>
		/// The getter unboxes Value as int, so it relies on the combo holding one of its int items.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public Controller.Statuses Status
		{
			get{ return status = (Controller.Statuses) (int) cmbStatus.Value; } 
			set{ cmbStatus.Value = (int) (status = value); }
		}
		#endregion

		#region WhereWith 

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public string WhereWith
		{
			// Reading refreshes the buffer, so a read right before Modified hides a pending edit
			// of this field.
			get{ return whereWith = edWhereWith.Text; } set{ whereWith = edWhereWith.Text = value; }
		}
		#endregion

		#region OnMyPlate 

		/// <summary>
		/// The radio items hold the ints 1 and 0, cast straight to Controller.OnMyPlates in both
		/// directions.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public Controller.OnMyPlates OnMyPlate
		{
			get{ return (Controller.OnMyPlates) (int) (onMyPlate = (Controller.OnMyPlates) (int) rdoOnMyPlate.Value); } 
			set{ rdoOnMyPlate.Value = (int) (onMyPlate = value); }
		}
		#endregion

		#region IsOnMyPlateDateNull

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public bool IsOnMyPlateDateNull { get { return datOnMyPlate.Value is System.DBNull; } }

		#endregion

		#region OnMyPlateDate

		/// <summary>
		/// Example of property needed for SelectionTracker operation
		/// that handles properly the null values
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public object OnMyPlateDate
		{
			// Mirrors the DueDate getter: the buffer gets MinValue for an empty editor, while the
			// caller gets the raw DBNull or DateTime.
			get 
			{
				onMyPlateDate = IsOnMyPlateDateNull ? System.DateTime.MinValue : (System.DateTime)datOnMyPlate.Value;
				return datOnMyPlate.Value;
			}
			set 
			{
				// Same rules as DueDate: null, DBNull and MinValue clear the date, and other types
				// throw.
				if (value == null || value is System.DBNull || (value is System.DateTime && (System.DateTime)value == System.DateTime.MinValue))
				{
					onMyPlateDate = System.DateTime.MinValue;
					datOnMyPlate.Value = System.DBNull.Value;
				}
				else
					if (value is System.DateTime)
					datOnMyPlate.Value = onMyPlateDate = (System.DateTime)value;
				else
					throw new System.ArgumentException("The parameter can be only null, DBNull or DateTime value.", "value");
			}
		}

		#endregion

		#region Comment 

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public string Comment
		{
			// Same pattern as WhereWith: the getter copies the editor text into the buffer it
			// returns.
			get{ return comment = edComment.Text; } set{ comment = edComment.Text = value; }
		}
		#endregion

		#region CreatedOn

		/// <summary>
		/// Write-only display values; they take no part in Modified or Save.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public DateTime CreatedOn
		{
			// "g" gives the current culture's short date and short time.
			set{ lblCreated.Text = value.ToString("g"); }
		}
		#endregion

		#region ModifiedOn

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public DateTime ModifiedOn
		{
			set{ lblModified.Text = value.ToString("g"); }
		}
		#endregion

		#region Modified

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public bool Modified
		{
			// The XOR terms come before the cast terms, and || stops at the first true one, so a
			// date editor holding DBNull is never cast. Example: buffer holds a due date and the
			// user clears it; MinValue test false XOR DBNull test true gives true, and evaluation
			// stops there.
			get
			{
				// Modified compares the buffers, filled by the property setters during Init, with
				// the current control values. It stays false until Init finishes. Every getter
				// copies the control value back into its buffer, so after Save, or any read of a
				// property, that field no longer counts as modified. For the dates, MinValue in a
				// buffer stands for "no date". The XOR terms catch a date that was set or cleared,
				// and the last two terms compare values only when both sides hold a date.
				bool m = initialized &&
					(
						(int) status != (int) cmbStatus.Value ||
						(int) importance != (int) cmbImportance.Value ||
						((int) onMyPlate != (int) rdoOnMyPlate.Value) ||
						comment != edComment.Text ||
						whereWith != edWhereWith.Text ||
						dueDate == System.DateTime.MinValue ^ datDueDate.Value is System.DBNull ||
						onMyPlateDate == System.DateTime.MinValue ^ IsOnMyPlateDateNull || 
						dueDate != System.DateTime.MinValue && dueDate != (System.DateTime) datDueDate.Value ||
						onMyPlateDate != System.DateTime.MinValue && onMyPlateDate != (System.DateTime) datOnMyPlate.Value
						);
				return m;
			}
		}
		#endregion

		#region PropertyChanged Event Handling

		/// <summary>
		/// Explicit backing delegate, so the handler can test for subscribers before raising.
		/// </summary>
		private System.EventHandler propertyChanged;
		public event System.EventHandler PropertyChanged
		{
			add { propertyChanged += value; }
			remove { propertyChanged -= value; }
		}

		#endregion 


		/// <summary>
		/// Throws ArgumentException on null. Must run before Save or Modified is of any use.
		/// </summary>
		public void Init(Controller.InheritedActivity activity)
		{
			if (activity == null)
				throw new System.ArgumentException("The activity cannot be null.", "activity");
			// Init can be called again for another activity; clearing the flag first suspends
			// Modified during the reload.
			this.activity = activity;
			initialized = false;

			// Limits typed text to the lengths of the backing dataset columns.
			edComment.MaxLength = App.Controller.Activities.CommentColumn.MaxLength;
			edWhereWith.MaxLength = App.Controller.Activities.WhereWithColumn.MaxLength;


			// Layout stays suspended across the many Value assignments and resumes once at the
			// end.
			this.SuspendLayout();

			Status = (Controller.Statuses) activity.Status;
			Comment = activity.Comment;
			Importance = (Controller.Importances) activity.Importance;
			WhereWith = activity.WhereWith;
			OnMyPlate = (Controller.OnMyPlates) activity.OnMyPlate;
			CreatedOn = activity.Created; 
			ModifiedOn = activity.Modified;
			// When the activity has no date, neither the control nor its buffer is touched.
			if (!activity.IsDueDateNull())
				DueDate = activity.DueDate;
			if (!activity.IsOnMyPlateDateNull())
				OnMyPlateDate = activity.OnMyPlateDate;
        	
			ReadOnly = !activity.Mine;  // must be called after initializing all options
			initialized = true;  // must be set after ReadOnly
			this.ResumeLayout();
		}

		/// <summary>
		/// Updates the specified activity with the content of the modified controls
		/// </summary>
		public void Save()
		{
			// Opened before BeginEdit and closed only after EndEdit, so the setters run inside
			// this log entry. Save relies on Init having set activity.
			AppLog.OpenContainerEntry(AppLog.ObjectTypes.Activity, activity.Id, 
				AppLog.UserActions.ChangeActivity, App.Identity.Id, null,
				string.Format("Modified and saved activity details on activity #{0} ('{1}')",
				activity.LocalId, activity.Name));
			// Each getter below also refreshes its buffer, so Modified turns false for these
			// fields once Save has read them.
			activity.BeginEdit();
			activity.SetComment(Comment);
			activity.SetWhereWith(WhereWith);
			// The getter hands over DBNull or a DateTime, which the nullable setter receives
			// unchanged.
			activity.SetNullableDueDate(DueDate);
			activity.SetImportance((int) Importance);
			activity.SetNullableOnMyPlateDate(OnMyPlateDate);
			activity.SetOnMyPlate((int) OnMyPlate);
			activity.SetStatus((int) Status);
			// Runs after the chosen values are stored: a plate date that has already been reached
			// overrides the radio choice with Yes.
			if (!activity.IsOnMyPlateDateNull() && activity.OnMyPlateDate <= System.DateTime.Now)
				activity.SetOnMyPlate((int) Controller.OnMyPlates.On);
			// The edit is committed before the log entry is closed as successful.
			activity.EndEdit();
			AppLog.CloseContainerEntry(true);
		}

		#region Events

		/// <summary>
		/// Shared by every editor. Assigning rdoOnMyPlate or datOnMyPlate here can raise
		/// ValueChanged again and run this handler with that control as sender, so PropertyChanged
		/// may fire more than once for one user edit.
		/// </summary>
		private void anyCtrl_ValueChanged(object sender, System.EventArgs e)
		{
			// force onMyPlate manually if status (in)appropriate
			if (sender == cmbStatus && cmbStatus.Value is int && 
				(int) cmbStatus.Value != (int) Controller.Statuses.Active && 
				(int) cmbStatus.Value != (int) Controller.Statuses.Pending)
				rdoOnMyPlate.Value = (int) Controller.OnMyPlates.Off;

			// when an on-my-plate date has been set, force 'No'
			// and warn if the date is not in the future; Init shows the stored choice and date as they are
			if (sender == datOnMyPlate && !IsOnMyPlateDateNull && initialized)
			{
				rdoOnMyPlate.Value = (int) Controller.OnMyPlates.Off;
				// Compared with Now including the time of day, so a date earlier today already
				// counts as past.
				if ((System.DateTime) datOnMyPlate.Value <= System.DateTime.Now)
				{
					error.SetError(datOnMyPlate, 
						"If the date is in the past the activity will never get on your plate.");
				}
				else
				{
					error.SetError(datOnMyPlate, null);
				}
			}

			// Choosing No leaves any plate date as it is; only Yes clears it.
			if (sender == rdoOnMyPlate)
			{
				if ((int) rdoOnMyPlate.Value == (int) Controller.OnMyPlates.On)
				{
					// Yes and a plate date exclude each other: choosing Yes drops the date and its
					// warning, and setting a date (above) switches back to No.
					datOnMyPlate.Value = System.DBNull.Value;
					error.SetError(datOnMyPlate, null);
				}
			}

			// Raised for every editor change, including those made by Init and by the forced
			// values above.
			if (propertyChanged != null)
				propertyChanged(this, System.EventArgs.Empty);
		}

		#endregion

		/// <summary>
		/// Sets readonly property on all subcontrols reflexively
		/// </summary>
		private void SetReadOnly(Control ctrl, bool ro)
		{
			// The control itself, containers and labels are not switched, but their children are
			// still visited below. A control with a writable ReadOnly property gets it set; any
			// other control is disabled instead.
			if (ctrl != this
					&& (!(ctrl is Infragistics.Win.Misc.UltraGroupBox))
					&& (!(ctrl is GroupBox))
					&& (!(ctrl is Infragistics.Win.Misc.UltraLabel))
					&& (!(ctrl is Label))
					&& (!(ctrl is Infragistics.Win.UltraWinTabControl.UltraTabControl))
					&& (!(ctrl is TabControl))
					&& (!(ctrl is TabPage))
					&& (!(ctrl is Infragistics.Win.UltraWinTabControl.UltraTabPageControl))
					)
			{
				// Found by name through reflection, so any control type with a public ReadOnly
				// property is covered without listing it.
				PropertyInfo pi = ctrl.GetType().GetProperty("ReadOnly");
				if (pi != null && pi.CanWrite)
				{
					// Only a public setter is looked for; the flags passed to Invoke do not change
					// which method runs.
					MethodInfo mi = pi.GetSetMethod(false);
					mi.Invoke(ctrl, BindingFlags.Public | BindingFlags.Instance | BindingFlags.SetProperty,
						null, new object[] { ro }, null);
				}
				else 
					ctrl.Enabled = !ro;
			}

			// Recursion reaches editors nested at any depth, including those inside the skipped
			// containers.
			System.Windows.Forms.Control.ControlCollection coll = ctrl.Controls;
			if (coll != null && coll.Count > 0)
				foreach (Control inner in coll)
					SetReadOnly(inner, ro);
		}
	}
}
