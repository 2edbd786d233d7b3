/*
 * A user control that collects the settings for a new activity: importance, on-plate or snooze
 * state, due date, comment and a where/with value. The constructor tags each option item with a
 * Controller enum value and an image. The ValueChanged handlers copy the selected item's tag into
 * the option set's own Tag, and the internal properties read it from there. Init must be called
 * with the owning QuickForm before the Add button is used. Two guard flags stop the snooze
 * calendar and the on-plate option set from re-triggering each other's handlers.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinListBar;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinExplorerBar;
using Infragistics.Win.UltraWinSchedule;

namespace Solnotec
{
	public class MiniModeDetails : System.Windows.Forms.UserControl
	{
		private Infragistics.Win.Misc.UltraLabel ultraLabel1;
		private Infragistics.Win.Misc.UltraLabel ultraLabel2;
		private Infragistics.Win.Misc.UltraLabel ultraLabel3;
		private Infragistics.Win.Misc.UltraLabel ultraLabel4;
		private Infragistics.Win.Misc.UltraLabel ultraLabel5;
		private Infragistics.Win.UltraWinEditors.UltraOptionSet optImportance;
		private Infragistics.Win.UltraWinEditors.UltraOptionSet optOnMyPlate;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor txtComment;
		private Infragistics.Win.UltraWinEditors.UltraComboEditor cmbWhereWith;
        private QuickForm quickForm;
        private Infragistics.Win.Misc.UltraButton btnReset;
        private Infragistics.Win.Misc.UltraButton btnAdd;
        private Infragistics.Win.Misc.UltraGroupBox grpAll;
        private Infragistics.Win.UltraWinSchedule.UltraCalendarCombo calDueDate;
        private Infragistics.Win.UltraWinSchedule.UltraCalendarCombo calSnoozed;
		/// <summary>
		/// Comment and WhereWith read the editors' current text on every call, so they reflect
		/// edits made after Reset.
		/// </summary>
		internal string Comment		{get {return txtComment.Text;}}
		internal string WhereWith	{get {return cmbWhereWith.Text;}}

		internal Controller.Importances Importance
		{
			// Tag is filled only by optImportance_ValueChanged, so this returns whatever enum that
			// handler last stored for the selected item.
			get {return (Controller.Importances)optImportance.Tag;}
		}
		internal object OnMyPlateOrSnoozed
		{
			get 
			{
				// The snooze item's Tag is null, so a null Tag means snooze is selected and the
				// calendar's date is returned instead of an enum; e.g. choosing snooze yields
				// tomorrow's date, set by optOnMyPlate_ValueChanged.
				if (optOnMyPlate.Tag == null) 
					return calSnoozed.Value; 
				else 
					return (Controller.OnMyPlates)optOnMyPlate.Tag;
			}
		}
        internal object DueDate
        {
            get {return calDueDate.Value;}
        }
		/// <summary>
		/// Re-entry guards for the ValueChanged handlers; onMyPlateHandled is shared by the
		/// on-plate and snooze handlers so that one setting the other's value returns early.
		/// </summary>
		bool importanceHandled = false;
		bool onMyPlateHandled = false;
        private Infragistics.Win.Misc.UltraLabel ultraLabel6;

		/// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public MiniModeDetails()
        {
            // This call is required by the Designer.
            InitializeComponent();

            // Indexes follow the AddRange order in InitializeComponent (DataValues 3, 2, 1, 0), so
            // it must run first and the tags must stay aligned with that order.
            optImportance.Items[0].Appearance.Image   = Solnotec.Images.GetBitmap("ActivitiesList.importance_must.bmp");
            optImportance.Items[0].Tag                = Controller.Importances.Must;

            optImportance.Items[1].Appearance.Image   = Solnotec.Images.GetBitmap("ActivitiesList.importance_should.bmp");
            optImportance.Items[1].Tag                = Controller.Importances.Should;
            
            optImportance.Items[2].Appearance.Image   = Solnotec.Images.GetBitmap("ActivitiesList.importance_want.bmp");
            optImportance.Items[2].Tag                = Controller.Importances.Want;
            
            optImportance.Items[3].Appearance.Image   = Solnotec.Images.GetBitmap("ActivitiesList.importance_none.bmp");
            optImportance.Items[3].Tag                = Controller.Importances.None;

            // The half-transparent alpha level set here is applied to the selected item's image by
            // the ValueChanged handlers; unselected items are drawn opaque.
            optImportance.Appearance.AlphaLevel           = 128;
            optImportance.Appearance.ForegroundAlpha      = Alpha.UseAlphaLevel;
            optImportance.Appearance.BackColorAlpha       = Alpha.UseAlphaLevel;
            optImportance.Appearance.ImageAlpha           = Alpha.UseAlphaLevel;
            optImportance.Appearance.ThemedElementAlpha   = Alpha.UseAlphaLevel;

            optOnMyPlate.Items[0].Appearance.Image  = Solnotec.Images.GetBitmap("ActivitiesList.onmyplate.bmp");
            optOnMyPlate.Items[0].Tag               = Controller.OnMyPlates.On;
            
            optOnMyPlate.Items[1].Appearance.Image  = Solnotec.Images.GetBitmap("ActivitiesList.offmyplate.bmp");
            optOnMyPlate.Items[1].Tag               = Controller.OnMyPlates.Off;
            
            optOnMyPlate.Items[2].Appearance.Image  = Solnotec.Images.GetBitmap("snoozed.bmp");
            // A null tag marks the snooze choice (DataValue -1); OnMyPlateOrSnoozed depends on
            // this to return a date instead of an enum.
            optOnMyPlate.Items[2].Tag               = null;
            
            optOnMyPlate.Appearance.AlphaLevel          = 128;
            optOnMyPlate.Appearance.ForegroundAlpha     = Alpha.UseAlphaLevel;
            optOnMyPlate.Appearance.BackColorAlpha      = Alpha.UseAlphaLevel;
            optOnMyPlate.Appearance.ImageAlpha          = Alpha.UseAlphaLevel;
            optOnMyPlate.Appearance.ThemedElementAlpha  = Alpha.UseAlphaLevel;
            
            cmbWhereWith.BeforeDropDown	    += new CancelEventHandler  (cmbWhereWith_BeforeDropDown);
            optImportance.ValueChanged	    += new EventHandler        (optImportance_ValueChanged);
            optOnMyPlate.ValueChanged       += new EventHandler        (optOnMyPlate_ValueChanged);
            calSnoozed.ValueChanged         += new EventHandler        (calSnoozed_ValueChanged);
        }
		
		/// <summary>
		/// Stores the form whose AddActivity the Add button calls, then applies the preference
		/// defaults.
		/// </summary>
		internal void Init(QuickForm quickForm)
        {
            this.quickForm = quickForm;
            Reset();
		}
		
		protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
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
			Infragistics.Win.ValueListItem valueListItem1 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem2 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem3 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem4 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem5 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem6 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem7 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.UltraWinSchedule.CalendarCombo.DateButton dateButton1 = new Infragistics.Win.UltraWinSchedule.CalendarCombo.DateButton();
			Infragistics.Win.UltraWinSchedule.CalendarCombo.DateButton dateButton2 = new Infragistics.Win.UltraWinSchedule.CalendarCombo.DateButton();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MiniModeDetails));
			Infragistics.Win.UltraWinSchedule.CalendarCombo.DateButton dateButton3 = new Infragistics.Win.UltraWinSchedule.CalendarCombo.DateButton();
			Infragistics.Win.UltraWinSchedule.CalendarCombo.DateButton dateButton4 = new Infragistics.Win.UltraWinSchedule.CalendarCombo.DateButton();
			this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
			this.ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
			this.ultraLabel3 = new Infragistics.Win.Misc.UltraLabel();
			this.ultraLabel4 = new Infragistics.Win.Misc.UltraLabel();
			this.ultraLabel5 = new Infragistics.Win.Misc.UltraLabel();
			this.optImportance = new Infragistics.Win.UltraWinEditors.UltraOptionSet();
			this.optOnMyPlate = new Infragistics.Win.UltraWinEditors.UltraOptionSet();
			this.txtComment = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			this.cmbWhereWith = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
			this.btnReset = new Infragistics.Win.Misc.UltraButton();
			this.btnAdd = new Infragistics.Win.Misc.UltraButton();
			this.ultraLabel6 = new Infragistics.Win.Misc.UltraLabel();
			this.grpAll = new Infragistics.Win.Misc.UltraGroupBox();
			this.calDueDate = new Infragistics.Win.UltraWinSchedule.UltraCalendarCombo();
			this.calSnoozed = new Infragistics.Win.UltraWinSchedule.UltraCalendarCombo();
			((System.ComponentModel.ISupportInitialize)(this.optImportance)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.optOnMyPlate)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtComment)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbWhereWith)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.grpAll)).BeginInit();
			this.grpAll.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.calDueDate)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.calSnoozed)).BeginInit();
			this.SuspendLayout();
			// 
			// ultraLabel1
			// 
			Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
			appearance17.FontData.BoldAsString = "True";
			appearance17.TextHAlign = Infragistics.Win.HAlign.Right;
			appearance17.TextVAlign = Infragistics.Win.VAlign.Middle;
			this.ultraLabel1.Appearance = appearance17;
			this.ultraLabel1.BackColor = System.Drawing.Color.Transparent;
			this.ultraLabel1.Location = new System.Drawing.Point(424, 40);
			this.ultraLabel1.Name = "ultraLabel1";
			this.ultraLabel1.Size = new System.Drawing.Size(80, 23);
			this.ultraLabel1.TabIndex = 0;
			this.ultraLabel1.Text = "Importance:";
			// 
			// ultraLabel2
			// 
			Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
			appearance18.FontData.BoldAsString = "True";
			appearance18.TextHAlign = Infragistics.Win.HAlign.Right;
			appearance18.TextVAlign = Infragistics.Win.VAlign.Middle;
			this.ultraLabel2.Appearance = appearance18;
			this.ultraLabel2.BackColor = System.Drawing.Color.Transparent;
			this.ultraLabel2.Location = new System.Drawing.Point(32, 40);
			this.ultraLabel2.Name = "ultraLabel2";
			this.ultraLabel2.Size = new System.Drawing.Size(64, 23);
			this.ultraLabel2.TabIndex = 1;
			this.ultraLabel2.Text = "Urgency:";
			// 
			// ultraLabel3
			// 
			Infragistics.Win.Appearance appearance19 = new Infragistics.Win.Appearance();
			appearance19.FontData.BoldAsString = "True";
			appearance19.TextHAlign = Infragistics.Win.HAlign.Right;
			appearance19.TextVAlign = Infragistics.Win.VAlign.Middle;
			this.ultraLabel3.Appearance = appearance19;
			this.ultraLabel3.BackColor = System.Drawing.Color.Transparent;
			this.ultraLabel3.Location = new System.Drawing.Point(16, 128);
			this.ultraLabel3.Name = "ultraLabel3";
			this.ultraLabel3.Size = new System.Drawing.Size(80, 23);
			this.ultraLabel3.TabIndex = 2;
			this.ultraLabel3.Text = "Due Date:";
			// 
			// ultraLabel4
			// 
			Infragistics.Win.Appearance appearance20 = new Infragistics.Win.Appearance();
			appearance20.FontData.BoldAsString = "True";
			appearance20.TextHAlign = Infragistics.Win.HAlign.Right;
			appearance20.TextVAlign = Infragistics.Win.VAlign.Middle;
			this.ultraLabel4.Appearance = appearance20;
			this.ultraLabel4.BackColor = System.Drawing.Color.Transparent;
			this.ultraLabel4.Location = new System.Drawing.Point(16, 160);
			this.ultraLabel4.Name = "ultraLabel4";
			this.ultraLabel4.Size = new System.Drawing.Size(80, 21);
			this.ultraLabel4.TabIndex = 3;
			this.ultraLabel4.Text = "Progress:";
			// 
			// ultraLabel5
			// 
			Infragistics.Win.Appearance appearance21 = new Infragistics.Win.Appearance();
			appearance21.FontData.BoldAsString = "True";
			appearance21.TextHAlign = Infragistics.Win.HAlign.Right;
			appearance21.TextVAlign = Infragistics.Win.VAlign.Middle;
			this.ultraLabel5.Appearance = appearance21;
			this.ultraLabel5.BackColor = System.Drawing.Color.Transparent;
			this.ultraLabel5.Location = new System.Drawing.Point(16, 192);
			this.ultraLabel5.Name = "ultraLabel5";
			this.ultraLabel5.Size = new System.Drawing.Size(80, 21);
			this.ultraLabel5.TabIndex = 4;
			this.ultraLabel5.Text = "Category:";
			// 
			// optImportance
			// 
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			appearance1.BorderAlpha = Infragistics.Win.Alpha.Transparent;
			this.optImportance.Appearance = appearance1;
			this.optImportance.BackColor = System.Drawing.Color.Transparent;
			this.optImportance.ImageTransparentColor = System.Drawing.Color.Magenta;
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			this.optImportance.ItemAppearance = appearance2;
			valueListItem1.DataValue = 3;
			valueListItem1.DisplayText = "Must Do";
			valueListItem2.DataValue = 2;
			valueListItem2.DisplayText = "Should Do";
			valueListItem3.DataValue = 1;
			valueListItem3.DisplayText = "Want To Do";
			valueListItem4.DataValue = 0;
			valueListItem4.DisplayText = "None";
			this.optImportance.Items.AddRange(new Infragistics.Win.ValueListItem[] {
																					   valueListItem1,
																					   valueListItem2,
																					   valueListItem3,
																					   valueListItem4});
			this.optImportance.ItemSpacingVertical = 4;
			this.optImportance.Location = new System.Drawing.Point(512, 40);
			this.optImportance.Name = "optImportance";
			this.optImportance.Size = new System.Drawing.Size(104, 80);
			this.optImportance.TabIndex = 0;
			this.optImportance.TextIndentation = 5;
			// 
			// optOnMyPlate
			// 
			Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
			appearance3.BorderAlpha = Infragistics.Win.Alpha.Transparent;
			this.optOnMyPlate.Appearance = appearance3;
			this.optOnMyPlate.BackColor = System.Drawing.Color.Transparent;
			this.optOnMyPlate.ImageTransparentColor = System.Drawing.Color.Magenta;
			Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
			this.optOnMyPlate.ItemAppearance = appearance4;
			valueListItem5.DataValue = 1;
			valueListItem5.DisplayText = "   On My Plate";
			valueListItem6.DataValue = 0;
			valueListItem6.DisplayText = "   Off My Plate";
			valueListItem7.DataValue = -1;
			valueListItem7.DisplayText = "   Snooze until:";
			this.optOnMyPlate.Items.AddRange(new Infragistics.Win.ValueListItem[] {
																					  valueListItem5,
																					  valueListItem6,
																					  valueListItem7});
			this.optOnMyPlate.ItemSpacingVertical = 4;
			this.optOnMyPlate.Location = new System.Drawing.Point(104, 40);
			this.optOnMyPlate.Name = "optOnMyPlate";
			this.optOnMyPlate.Size = new System.Drawing.Size(128, 64);
			this.optOnMyPlate.TabIndex = 1;
			this.optOnMyPlate.TextIndentation = 5;
			// 
			// txtComment
			// 
			this.txtComment.Location = new System.Drawing.Point(104, 160);
			this.txtComment.Name = "txtComment";
			this.txtComment.Size = new System.Drawing.Size(520, 22);
			this.txtComment.TabIndex = 5;
			// 
			// cmbWhereWith
			// 
			this.cmbWhereWith.Location = new System.Drawing.Point(104, 192);
			this.cmbWhereWith.Name = "cmbWhereWith";
			this.cmbWhereWith.Size = new System.Drawing.Size(520, 22);
			this.cmbWhereWith.TabIndex = 6;
            // 
            // btnReset
            // 
            this.btnReset.BackColor = System.Drawing.Color.Transparent;
            this.btnReset.Location = new System.Drawing.Point(512, 232);
            this.btnReset.Name = "btnReset";
            this.btnReset.Size = new System.Drawing.Size(112, 23);
            this.btnReset.TabIndex = 7;
            this.btnReset.Text = "Reset to Default";
            this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
            // 
            // btnAdd
            // 
            Infragistics.Win.Appearance appearance22 = new Infragistics.Win.Appearance();
            appearance22.FontData.BoldAsString = "True";
            this.btnAdd.Appearance = appearance22;
            this.btnAdd.BackColor = System.Drawing.Color.Transparent;
            this.btnAdd.Location = new System.Drawing.Point(400, 232);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(104, 23);
            this.btnAdd.TabIndex = 8;
            this.btnAdd.Text = "Add Activity";
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // ultraLabel6
            // 
            Infragistics.Win.Appearance appearance23 = new Infragistics.Win.Appearance();
            appearance23.FontData.BoldAsString = "True";
            this.ultraLabel6.Appearance = appearance23;
            this.ultraLabel6.BackColor = System.Drawing.Color.Transparent;
            this.ultraLabel6.Location = new System.Drawing.Point(8, 16);
            this.ultraLabel6.Name = "ultraLabel6";
            this.ultraLabel6.Size = new System.Drawing.Size(240, 23);
            this.ultraLabel6.TabIndex = 9;
            this.ultraLabel6.Text = "Settings for the new activity:";
            // 
            // grpAll
            // 
            Infragistics.Win.Appearance appearance24 = new Infragistics.Win.Appearance();
            appearance24.BackColor = System.Drawing.Color.WhiteSmoke;
            appearance24.BackColor2 = System.Drawing.Color.Gainsboro;
            appearance24.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            this.grpAll.Appearance = appearance24;
            this.grpAll.BackColor = System.Drawing.SystemColors.ControlLight;
            this.grpAll.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.HeaderLine;
            Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
            appearance15.BorderColor = System.Drawing.Color.DarkOrange;
            this.grpAll.ContentAreaAppearance = appearance15;
            this.grpAll.Controls.Add(this.calSnoozed);
            this.grpAll.Controls.Add(this.calDueDate);
            this.grpAll.Controls.Add(this.ultraLabel6);
            this.grpAll.Controls.Add(this.ultraLabel1);
            this.grpAll.Controls.Add(this.ultraLabel2);
            this.grpAll.Controls.Add(this.ultraLabel3);
            this.grpAll.Controls.Add(this.ultraLabel4);
            this.grpAll.Controls.Add(this.ultraLabel5);
            this.grpAll.Controls.Add(this.optImportance);
            this.grpAll.Controls.Add(this.optOnMyPlate);
            this.grpAll.Controls.Add(this.txtComment);
            this.grpAll.Controls.Add(this.cmbWhereWith);
            this.grpAll.Controls.Add(this.btnReset);
            this.grpAll.Controls.Add(this.btnAdd);
            this.grpAll.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpAll.Location = new System.Drawing.Point(0, 0);
            this.grpAll.Name = "grpAll";
            this.grpAll.Size = new System.Drawing.Size(640, 264);
            this.grpAll.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.grpAll.TabIndex = 10;
            // 
            // calDueDate
            // 
            this.calDueDate.BackColor = System.Drawing.SystemColors.Window;
            dateButton2.Date = new System.DateTime(((long)(0)));
            dateButton2.Type = Infragistics.Win.UltraWinSchedule.DateButtonType.Separator;
            this.calDueDate.DateButtons.Add(dateButton1);
            this.calDueDate.DateButtons.Add(dateButton2);
            this.calDueDate.Format = "D";
            this.calDueDate.Location = new System.Drawing.Point(104, 128);
            this.calDueDate.MonthDimensions = new System.Drawing.Size(2, 1);
            this.calDueDate.Name = "calDueDate";
            this.calDueDate.NonAutoSizeHeight = 23;
            this.calDueDate.NullDateLabel = "(not due)";
            this.calDueDate.Size = new System.Drawing.Size(208, 21);
            this.calDueDate.TabIndex = 10;
            this.calDueDate.Value = ((object)(resources.GetObject("calDueDate.Value")));
            // 
            // calSnoozed
            // 
            this.calSnoozed.BackColor = System.Drawing.SystemColors.Window;
            dateButton4.Date = new System.DateTime(((long)(0)));
            dateButton4.Type = Infragistics.Win.UltraWinSchedule.DateButtonType.Separator;
            this.calSnoozed.DateButtons.Add(dateButton3);
            this.calSnoozed.DateButtons.Add(dateButton4);
            this.calSnoozed.Format = "D";
            this.calSnoozed.Location = new System.Drawing.Point(232, 80);
            this.calSnoozed.MonthDimensions = new System.Drawing.Size(2, 1);
            this.calSnoozed.Name = "calSnoozed";
            this.calSnoozed.NonAutoSizeHeight = 23;
            this.calSnoozed.NullDateLabel = "(never)";
            this.calSnoozed.Size = new System.Drawing.Size(192, 21);
            this.calSnoozed.TabIndex = 11;
            this.calSnoozed.Value = ((object)(resources.GetObject("calSnoozed.Value")));
            // 
            // MiniModeDetails
            // 
            this.BackColor = System.Drawing.Color.PapayaWhip;
            this.Controls.Add(this.grpAll);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "MiniModeDetails";
            this.Size = new System.Drawing.Size(640, 264);
            ((System.ComponentModel.ISupportInitialize)(this.optImportance)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.optOnMyPlate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtComment)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbWhereWith)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpAll)).EndInit();
            this.grpAll.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.calDueDate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.calSnoozed)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion	

		public void Reset()
		{
			// Preferences are cast to int and matched against the items' DataValues (3..0 for
			// importance, 1/0/-1 for on-plate), so the enums' numbers must line up with them.
			// Setting the on-plate value also runs its handler, which clears or fills the snooze
			// date.
			optImportance.Value	 = (int)App.Preferences.ActivityInitialImportance;
			optOnMyPlate.Value	 = (int)App.Preferences.ActivityInitialOnMyPlate;
			// DBNull leaves the due date empty, which the calendar shows as its "(not due)" label.
			calDueDate.Value     = DBNull.Value;
			txtComment.Text		 = "";		
			cmbWhereWith.Text	 = "";
		}

		private void optImportance_ValueChanged(object sender, System.EventArgs e)
		{
			if (importanceHandled) 
				return;
			
			importanceHandled = true;

			// Marks the selected item bold and copies its enum tag into optImportance.Tag for the
			// Importance property.
			foreach ( ValueListItem vli in optImportance.Items) 
			{
				bool isSelected = optImportance.Value == vli.DataValue;
				vli.Appearance.FontData.Bold = isSelected ? DefaultableBoolean.True : DefaultableBoolean.False;
				vli.Appearance.ImageAlpha = isSelected ? Alpha.UseAlphaLevel : Alpha.Opaque;				
				if (isSelected) 
					optImportance.Tag = vli.Tag;
			}
			importanceHandled = false;	
		}

		private void optOnMyPlate_ValueChanged(object sender, System.EventArgs e)
		{
			if (onMyPlateHandled) 
				return;
			
			onMyPlateHandled = true;
			// -1 is the snooze item's DataValue. Selecting it proposes tomorrow and moves focus to
			// the calendar; any other choice clears the snooze date. calSnoozed's own handler
			// returns early here because the flag is already set.
			int value = (int)optOnMyPlate.Value;
			if (value == -1) 
			{
				calSnoozed.Value = Date.Tomorrow;
				calSnoozed.Focus();
			}
			else			
				calSnoozed.Value = DBNull.Value;
			
			// Called explicitly because the Tag must be updated on both paths, including changes
			// made from calSnoozed_ValueChanged.
			SetOnMyPlateOptions();
			onMyPlateHandled = false;	
		}

		private void SetOnMyPlateOptions()
		{
			foreach ( ValueListItem vli in optOnMyPlate.Items) 
			{
				bool isSelected = optOnMyPlate.Value == vli.DataValue;
				vli.Appearance.FontData.Bold = isSelected ? DefaultableBoolean.True : DefaultableBoolean.False;
				vli.Appearance.ImageAlpha = isSelected ? Alpha.UseAlphaLevel : Alpha.Opaque;							
				if (isSelected) 
					optOnMyPlate.Tag = vli.Tag;
			}
		}

		private void calSnoozed_ValueChanged(object sender, System.EventArgs e)
		{
			if (onMyPlateHandled) 
				return;
			
			onMyPlateHandled = true;
			// Picking a date switches the option set to snooze (-1); clearing it switches to Off
			// (0). The option set's handler is suppressed by the flag, so the tag and styling are
			// refreshed directly below.
			if (calSnoozed.Value == null || calSnoozed.Value == System.DBNull.Value) 
				optOnMyPlate.Value = 0;
			else
				optOnMyPlate.Value = -1 ;

			SetOnMyPlateOptions();
			onMyPlateHandled = false;				
		}

		private void cmbWhereWith_BeforeDropDown(object sender, CancelEventArgs e)
		{
			// Rebuilds the drop-down items from the activities' WhereWith values each time the
			// list opens, so activities added since the last opening are included.
			Util.CreateDistinctValueList(cmbWhereWith.Items, App.Controller.Activities, "WhereWith", false);
		}

		private void btnReset_Click(object sender, System.EventArgs e)
		{
			Reset();
		}

		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			// Relies on Init having stored quickForm; the form reads this control's properties to
			// build the activity.
			quickForm.AddActivity();
		}

    }
}
