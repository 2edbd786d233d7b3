using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

namespace Solnotec
{
	/// <summary>
	/// Includes the minimum entries: createdby/createdon/modifiedby/modifiedon, 
	/// Importance, Status, Comment, WhereWith, OnMyPlate, Snooze
	/// </summary>
	public class ActivityDetailsCore : System.Windows.Forms.UserControl
	{
		#region Design window-maintained code
        private Infragistics.Win.UltraWinEditors.UltraComboEditor cmbImportance;
        private Infragistics.Win.Misc.UltraLabel lblImportance;
        private Infragistics.Win.Misc.UltraLabel lblStatus;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor cmbStatus;
        private Infragistics.Win.Misc.UltraLabel lblComment;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtComment;
        private Infragistics.Win.Misc.UltraLabel lblWhereWith;
        private Infragistics.Win.Misc.UltraLabel lblOnMyPlate;
        private Infragistics.Win.UltraWinEditors.UltraOptionSet optOMP;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor cmbWhereWith;
        private Infragistics.Win.Misc.UltraLabel lblSnooze;
        private Infragistics.Win.UltraWinSchedule.UltraCalendarCombo datSnooze;
        private Infragistics.Win.UltraWinSchedule.UltraCalendarCombo datDue;
        private Infragistics.Win.Misc.UltraLabel lblDue;
        private Infragistics.Win.Misc.UltraLabel lblCreated;
        private Infragistics.Win.Misc.UltraLabel lblModified;
        private Infragistics.Win.Misc.UltraLabel lblCreatedValue;
        private Infragistics.Win.Misc.UltraLabel lblModifiedValue;

        private Controller.InheritedActivity activity = null;
        private bool respondToControlEvents = true;

		private System.ComponentModel.Container components = null;

		public ActivityDetailsCore()
		{
			InitializeComponent();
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

		private void InitializeComponent()
		{
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            Infragistics.Win.ValueListItem valueListItem1 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinSchedule.CalendarCombo.DateButton dateButton1 = new Infragistics.Win.UltraWinSchedule.CalendarCombo.DateButton();
            Infragistics.Win.UltraWinSchedule.CalendarCombo.DateButton dateButton2 = new Infragistics.Win.UltraWinSchedule.CalendarCombo.DateButton();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ActivityDetailsCore));
            Infragistics.Win.UltraWinSchedule.CalendarCombo.DateButton dateButton3 = new Infragistics.Win.UltraWinSchedule.CalendarCombo.DateButton();
            Infragistics.Win.UltraWinSchedule.CalendarCombo.DateButton dateButton4 = new Infragistics.Win.UltraWinSchedule.CalendarCombo.DateButton();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            this.cmbImportance = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.lblImportance = new Infragistics.Win.Misc.UltraLabel();
            this.lblStatus = new Infragistics.Win.Misc.UltraLabel();
            this.cmbStatus = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.lblComment = new Infragistics.Win.Misc.UltraLabel();
            this.txtComment = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.lblWhereWith = new Infragistics.Win.Misc.UltraLabel();
            this.lblOnMyPlate = new Infragistics.Win.Misc.UltraLabel();
            this.optOMP = new Infragistics.Win.UltraWinEditors.UltraOptionSet();
            this.cmbWhereWith = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.lblSnooze = new Infragistics.Win.Misc.UltraLabel();
            this.datSnooze = new Infragistics.Win.UltraWinSchedule.UltraCalendarCombo();
            this.datDue = new Infragistics.Win.UltraWinSchedule.UltraCalendarCombo();
            this.lblDue = new Infragistics.Win.Misc.UltraLabel();
            this.lblCreated = new Infragistics.Win.Misc.UltraLabel();
            this.lblModified = new Infragistics.Win.Misc.UltraLabel();
            this.lblCreatedValue = new Infragistics.Win.Misc.UltraLabel();
            this.lblModifiedValue = new Infragistics.Win.Misc.UltraLabel();
            ((System.ComponentModel.ISupportInitialize)(this.cmbImportance)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbStatus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtComment)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.optOMP)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbWhereWith)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.datSnooze)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.datDue)).BeginInit();
            this.SuspendLayout();
            // 
            // cmbImportance
            // 
            this.cmbImportance.DropDownStyle = Infragistics.Win.DropDownStyle.DropDown;
            this.cmbImportance.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.cmbImportance.Location = new System.Drawing.Point(88, 29);
            this.cmbImportance.Name = "cmbImportance";
            this.cmbImportance.Size = new System.Drawing.Size(136, 21);
            this.cmbImportance.TabIndex = 0;
            // 
            // lblImportance
            // 
            appearance9.TextVAlignAsString = "Middle";
            this.lblImportance.Appearance = appearance9;
            this.lblImportance.Location = new System.Drawing.Point(8, 29);
            this.lblImportance.Name = "lblImportance";
            this.lblImportance.Size = new System.Drawing.Size(72, 24);
            this.lblImportance.TabIndex = 1;
            this.lblImportance.Text = "Importance:";
            // 
            // lblStatus
            // 
            appearance1.TextVAlignAsString = "Middle";
            this.lblStatus.Appearance = appearance1;
            this.lblStatus.Location = new System.Drawing.Point(8, 5);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(72, 24);
            this.lblStatus.TabIndex = 3;
            this.lblStatus.Text = "Status:";
            // 
            // cmbStatus
            // 
            this.cmbStatus.DropDownStyle = Infragistics.Win.DropDownStyle.DropDown;
            this.cmbStatus.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.cmbStatus.Location = new System.Drawing.Point(88, 5);
            this.cmbStatus.Name = "cmbStatus";
            this.cmbStatus.Size = new System.Drawing.Size(136, 21);
            this.cmbStatus.TabIndex = 2;
            // 
            // lblComment
            // 
            appearance7.TextVAlignAsString = "Middle";
            this.lblComment.Appearance = appearance7;
            this.lblComment.Location = new System.Drawing.Point(248, 5);
            this.lblComment.Name = "lblComment";
            this.lblComment.Size = new System.Drawing.Size(72, 24);
            this.lblComment.TabIndex = 4;
            this.lblComment.Text = "Progress:";
            // 
            // txtComment
            // 
            this.txtComment.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txtComment.Location = new System.Drawing.Point(320, 5);
            this.txtComment.Name = "txtComment";
            this.txtComment.Size = new System.Drawing.Size(360, 21);
            this.txtComment.TabIndex = 5;
            // 
            // lblWhereWith
            // 
            appearance6.TextVAlignAsString = "Middle";
            this.lblWhereWith.Appearance = appearance6;
            this.lblWhereWith.Location = new System.Drawing.Point(248, 29);
            this.lblWhereWith.Name = "lblWhereWith";
            this.lblWhereWith.Size = new System.Drawing.Size(72, 24);
            this.lblWhereWith.TabIndex = 6;
            this.lblWhereWith.Text = "Category:";
            // 
            // lblOnMyPlate
            // 
            appearance13.TextVAlignAsString = "Middle";
            this.lblOnMyPlate.Appearance = appearance13;
            this.lblOnMyPlate.Location = new System.Drawing.Point(8, 53);
            this.lblOnMyPlate.Name = "lblOnMyPlate";
            this.lblOnMyPlate.Size = new System.Drawing.Size(72, 24);
            this.lblOnMyPlate.TabIndex = 8;
            this.lblOnMyPlate.Text = "On My Plate:";
            // 
            // optOMP
            // 
            this.optOMP.BackColor = System.Drawing.Color.Transparent;
            this.optOMP.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            this.optOMP.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.optOMP.ItemOrigin = new System.Drawing.Point(0, 5);
            valueListItem1.DataValue = "Default Item";
            valueListItem1.DisplayText = "Default Item";
            this.optOMP.Items.Add(valueListItem1);
            this.optOMP.ItemSpacingHorizontal = 10;
            this.optOMP.Location = new System.Drawing.Point(88, 53);
            this.optOMP.Name = "optOMP";
            this.optOMP.Size = new System.Drawing.Size(152, 24);
            this.optOMP.TabIndex = 9;
            this.optOMP.TextIndentation = 5;
            // 
            // cmbWhereWith
            // 
            this.cmbWhereWith.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbWhereWith.AutoComplete = true;
            this.cmbWhereWith.Location = new System.Drawing.Point(320, 29);
            this.cmbWhereWith.Name = "cmbWhereWith";
            this.cmbWhereWith.Size = new System.Drawing.Size(360, 21);
            this.cmbWhereWith.TabIndex = 10;
            // 
            // lblSnooze
            // 
            appearance4.TextVAlignAsString = "Middle";
            this.lblSnooze.Appearance = appearance4;
            this.lblSnooze.Location = new System.Drawing.Point(248, 53);
            this.lblSnooze.Name = "lblSnooze";
            this.lblSnooze.Size = new System.Drawing.Size(72, 24);
            this.lblSnooze.TabIndex = 11;
            this.lblSnooze.Text = "Snooze until:";
            // 
            // datSnooze
            // 
            this.datSnooze.BackColor = System.Drawing.SystemColors.Window;
            dateButton2.Date = new System.DateTime(0);
            dateButton2.Type = Infragistics.Win.UltraWinSchedule.DateButtonType.None;
            this.datSnooze.DateButtons.Add(dateButton1);
            this.datSnooze.DateButtons.Add(dateButton2);
            this.datSnooze.DayDisplayStyle = Infragistics.Win.UltraWinSchedule.DayDisplayStyle.Default;
            this.datSnooze.Format = "D";
            this.datSnooze.Location = new System.Drawing.Point(320, 53);
            this.datSnooze.MonthDimensions = new System.Drawing.Size(2, 1);
            this.datSnooze.Name = "datSnooze";
            this.datSnooze.NonAutoSizeHeight = 23;
            this.datSnooze.NullDateLabel = "(never)";
            this.datSnooze.Size = new System.Drawing.Size(160, 21);
            this.datSnooze.TabIndex = 12;
            this.datSnooze.Value = ((object)(resources.GetObject("datSnooze.Value")));
            // 
            // datDue
            // 
            this.datDue.BackColor = System.Drawing.SystemColors.Window;
            dateButton4.Date = new System.DateTime(0);
            dateButton4.Type = Infragistics.Win.UltraWinSchedule.DateButtonType.None;
            this.datDue.DateButtons.Add(dateButton3);
            this.datDue.DateButtons.Add(dateButton4);
            this.datDue.DayDisplayStyle = Infragistics.Win.UltraWinSchedule.DayDisplayStyle.Default;
            this.datDue.Format = "D";
            this.datDue.Location = new System.Drawing.Point(320, 77);
            this.datDue.MonthDimensions = new System.Drawing.Size(2, 1);
            this.datDue.Name = "datDue";
            this.datDue.NonAutoSizeHeight = 23;
            this.datDue.NullDateLabel = "(never)";
            this.datDue.Size = new System.Drawing.Size(160, 21);
            this.datDue.TabIndex = 13;
            this.datDue.Value = ((object)(resources.GetObject("datDue.Value")));
            // 
            // lblDue
            // 
            appearance2.TextVAlignAsString = "Middle";
            this.lblDue.Appearance = appearance2;
            this.lblDue.Location = new System.Drawing.Point(248, 77);
            this.lblDue.Name = "lblDue";
            this.lblDue.Size = new System.Drawing.Size(72, 24);
            this.lblDue.TabIndex = 14;
            this.lblDue.Text = "Due:";
            // 
            // lblCreated
            // 
            appearance3.ForeColor = System.Drawing.Color.DimGray;
            appearance3.TextVAlignAsString = "Middle";
            this.lblCreated.Appearance = appearance3;
            this.lblCreated.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCreated.Location = new System.Drawing.Point(488, 56);
            this.lblCreated.Name = "lblCreated";
            this.lblCreated.Size = new System.Drawing.Size(40, 16);
            this.lblCreated.TabIndex = 15;
            this.lblCreated.Text = "Created:";
            // 
            // lblModified
            // 
            appearance5.ForeColor = System.Drawing.Color.DimGray;
            appearance5.TextVAlignAsString = "Middle";
            this.lblModified.Appearance = appearance5;
            this.lblModified.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblModified.Location = new System.Drawing.Point(488, 80);
            this.lblModified.Name = "lblModified";
            this.lblModified.Size = new System.Drawing.Size(48, 16);
            this.lblModified.TabIndex = 17;
            this.lblModified.Text = "Modified:";
            // 
            // lblCreatedValue
            // 
            appearance8.ForeColor = System.Drawing.Color.DimGray;
            appearance8.TextVAlignAsString = "Middle";
            this.lblCreatedValue.Appearance = appearance8;
            this.lblCreatedValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCreatedValue.Location = new System.Drawing.Point(536, 56);
            this.lblCreatedValue.Name = "lblCreatedValue";
            this.lblCreatedValue.Size = new System.Drawing.Size(144, 16);
            this.lblCreatedValue.TabIndex = 18;
            // 
            // lblModifiedValue
            // 
            appearance10.ForeColor = System.Drawing.Color.DimGray;
            appearance10.TextVAlignAsString = "Middle";
            this.lblModifiedValue.Appearance = appearance10;
            this.lblModifiedValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblModifiedValue.Location = new System.Drawing.Point(536, 80);
            this.lblModifiedValue.Name = "lblModifiedValue";
            this.lblModifiedValue.Size = new System.Drawing.Size(144, 16);
            this.lblModifiedValue.TabIndex = 19;
            // 
            // ActivityDetailsCore
            // 
            this.Controls.Add(this.lblModifiedValue);
            this.Controls.Add(this.lblCreatedValue);
            this.Controls.Add(this.lblModified);
            this.Controls.Add(this.lblCreated);
            this.Controls.Add(this.lblDue);
            this.Controls.Add(this.datDue);
            this.Controls.Add(this.datSnooze);
            this.Controls.Add(this.lblSnooze);
            this.Controls.Add(this.cmbWhereWith);
            this.Controls.Add(this.optOMP);
            this.Controls.Add(this.lblOnMyPlate);
            this.Controls.Add(this.lblWhereWith);
            this.Controls.Add(this.txtComment);
            this.Controls.Add(this.lblComment);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.cmbStatus);
            this.Controls.Add(this.lblImportance);
            this.Controls.Add(this.cmbImportance);
            this.Name = "ActivityDetailsCore";
            this.Size = new System.Drawing.Size(696, 112);
            ((System.ComponentModel.ISupportInitialize)(this.cmbImportance)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbStatus)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtComment)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.optOMP)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbWhereWith)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.datSnooze)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.datDue)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

        #region Class code

        //////////////////////////////////////////////////////////////////////////
        internal void Init()
        {
            // If an activity changed, see if it was this one by raising an event and checking the activity ID
            App.Controller.Activities.ActivityChanged += new SchemaTDS.ActivityChangeEventHandler(Activities_ActivityChanged);

            Infragistics.Win.ValueListItem vli;
            foreach (int i in Enum.GetValues(typeof(Controller.Statuses)))
            {
                vli = cmbStatus.Items.Add(i, Controller.StatusDescriptions[i]);
                string icon = Enum.GetName(typeof(Controller.Statuses), i).ToLower();

                vli.Appearance.Image = Images.GetBitmap(String.Format("ActivitiesList.status_16x16_{0}.bmp", icon));
            }
            cmbStatus.ValueChanged += new System.EventHandler(this.cmbStatus_ValueChanged);

            foreach (int i in Enum.GetValues(typeof(Controller.Importances)))
            {
                vli = cmbImportance.Items.Add(i, Controller.ImportanceDescriptions[i]);
                string icon = Enum.GetName(typeof(Controller.Importances), i).ToLower();

                vli.Appearance.Image = Images.GetBitmap(String.Format("ActivitiesList.importance_{0}.bmp", icon));
            }
            cmbImportance.ValueChanged += new System.EventHandler(this.cmbImportance_ValueChanged);

            txtComment.AfterExitEditMode += new EventHandler(this.txtComment_AfterExitEditMode);
            txtComment.KeyDown += new KeyEventHandler(this.txtComment_KeyDown);
            cmbWhereWith.BeforeEnterEditMode += new CancelEventHandler(this.cmbWhereWith_BeforeEnterEditMode);
            cmbWhereWith.AfterExitEditMode += new EventHandler(this.cmbWhereWith_AfterExitEditMode);
            cmbWhereWith.KeyDown += new KeyEventHandler(this.cmbWhereWith_KeyDown);

            optOMP.Items.Clear();

            vli = optOMP.Items.Add(1, "  On");
            vli.Appearance.Image = Images.GetBitmap("ActivitiesList.onmyplate.bmp");

            vli = optOMP.Items.Add(0, "  Off");
            vli.Appearance.Image = Images.GetBitmap("ActivitiesList.offmyplate.bmp");

            optOMP.ValueChanged += new EventHandler(this.optOMP_ValueChanged);

            datSnooze.ValueChanged += new EventHandler(this.datSnooze_ValueChanged);
            datDue.ValueChanged += new EventHandler(this.datDue_ValueChanged);
        }

        //////////////////////////////////////////////////////////////////////////
        internal void Bind(Controller.InheritedActivity activity)
		{
			this.activity = activity;
			SetControlsFromActivity();
		}

        //---------------Control Events Caught---------------
        //////////////////////////////////////////////////////////////////////////
        private void cmbImportance_ValueChanged(object sender, System.EventArgs e)
        {
            if (!respondToControlEvents)
                return;

            respondToControlEvents = false;

            if (Util.IsRowThere(activity) && this.cmbImportance.Value is Int32)
            {
                AppLog.OpenContainerEntry(AppLog.ObjectTypes.Activity, activity.Id, AppLog.UserActions.ChangeActivity, activity.Owner, null,
                    String.Format("Changed {0} on activity #{1} ('{2}')", "Importance", activity.LocalId, activity.Name));

                activity.SetImportance((Int32)this.cmbImportance.Value);

                AppLog.CloseContainerEntry();
            }

            respondToControlEvents = true;

            SetControlsFromActivity();
        }

        //////////////////////////////////////////////////////////////////////////
        private void cmbStatus_ValueChanged(object sender, System.EventArgs e)
        {
            if (!respondToControlEvents)
                return;

            respondToControlEvents = false;

            if (Util.IsRowThere(activity) && this.cmbStatus.Value is Int32)
            {
                AppLog.OpenContainerEntry(AppLog.ObjectTypes.Activity, activity.Id, AppLog.UserActions.ChangeActivity, activity.Owner, null,
                    String.Format("Changed {0} on activity #{1} ('{2}')", "Status", activity.LocalId, activity.Name));

                activity.SetStatus((Int32)this.cmbStatus.Value);

                AppLog.CloseContainerEntry();
            }

            respondToControlEvents = true;

            SetControlsFromActivity();
        }

        //////////////////////////////////////////////////////////////////////////
        private void txtComment_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // Close the edit mode, which triggers an update
                if (txtComment.Editor != null)
                {
                    txtComment.Editor.ExitEditMode(false, true);

                    // Stops the beep
                    e.Handled = true;
                }
            }
        }

        //////////////////////////////////////////////////////////////////////////
        private void txtComment_AfterExitEditMode(object sender, System.EventArgs e)
        {
            if (!respondToControlEvents)
                return;

            respondToControlEvents = false;

            string newComment = this.txtComment.Text.Trim();

            if (Util.IsRowThere(activity) && (activity.Comment != newComment))
            {
                AppLog.OpenContainerEntry(AppLog.ObjectTypes.Activity, activity.Id, AppLog.UserActions.ChangeActivity, activity.Owner, null,
                    String.Format("Changed {0} on activity #{1} ('{2}')", "Comment", activity.LocalId, activity.Name));

                activity.SetComment(newComment);

                AppLog.CloseContainerEntry();
            }

            respondToControlEvents = true;

            SetControlsFromActivity();
        }

        //////////////////////////////////////////////////////////////////////////
        private void cmbWhereWith_BeforeEnterEditMode(object sender, System.ComponentModel.CancelEventArgs e)
        {
            PopulateWhereWithList();
        }

        //////////////////////////////////////////////////////////////////////////
        private void cmbWhereWith_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // Close the edit mode, which triggers an update
                if (cmbWhereWith.Editor != null)
                {
                    cmbWhereWith.Editor.ExitEditMode(false, true);

                    // Stops the beep
                    e.Handled = true;
                }
            }
        }

        //////////////////////////////////////////////////////////////////////////
        private void cmbWhereWith_AfterExitEditMode(object sender, System.EventArgs e)
        {
            if (!respondToControlEvents)
                return;

            respondToControlEvents = false;

            string newWhereWith = this.cmbWhereWith.Text.Trim();

            if (Util.IsRowThere(activity) && (activity.WhereWith != newWhereWith))
            {
                AppLog.OpenContainerEntry(AppLog.ObjectTypes.Activity, activity.Id, AppLog.UserActions.ChangeActivity, activity.Owner, null,
                    String.Format("Changed {0} on activity #{1} ('{2}')", "WhereWith", activity.LocalId, activity.Name));

                activity.SetWhereWith(newWhereWith);

                AppLog.CloseContainerEntry();
            }

            respondToControlEvents = true;

            SetControlsFromActivity();
        }

        //////////////////////////////////////////////////////////////////////////
        private void optOMP_ValueChanged(object sender, System.EventArgs e)
        {
            if (!respondToControlEvents)
                return;

            respondToControlEvents = false;

            if (Util.IsRowThere(activity))
            {
                AppLog.OpenContainerEntry(AppLog.ObjectTypes.Activity, activity.Id, AppLog.UserActions.ChangeActivity, activity.Owner, null,
                    String.Format("Changed {0} on activity #{1} ('{2}')", "OnMyPlate", activity.LocalId, activity.Name));

                activity.SetOnMyPlate((Int32)this.optOMP.Value);

                AppLog.CloseContainerEntry();
            }

            respondToControlEvents = true;

            SetControlsFromActivity();
        }

        //////////////////////////////////////////////////////////////////////////
        private void datSnooze_ValueChanged(object sender, System.EventArgs e)
        {
            if (!respondToControlEvents)
                return;

            respondToControlEvents = false;

            if (Util.IsRowThere(activity))
            {
                AppLog.OpenContainerEntry(AppLog.ObjectTypes.Activity, activity.Id, AppLog.UserActions.ChangeActivity, activity.Owner, null,
                    String.Format("Changed {0} on activity #{1} ('{2}')", "OnMyPlateDate", activity.LocalId, activity.Name));

                activity.SetSnooze(this.datSnooze.Value);

                AppLog.CloseContainerEntry();
            }

            respondToControlEvents = true;

            SetControlsFromActivity();
        }

        //////////////////////////////////////////////////////////////////////////
        private void datDue_ValueChanged(object sender, System.EventArgs e)
        {
            if (!respondToControlEvents)
                return;

            respondToControlEvents = false;

            if (Util.IsRowThere(activity))
            {
                AppLog.OpenContainerEntry(AppLog.ObjectTypes.Activity, activity.Id, AppLog.UserActions.ChangeActivity, activity.Owner, null,
                    String.Format("Changed {0} on activity #{1} ('{2}')", "DueDate", activity.LocalId, activity.Name));

                activity.SetNullableDueDate(this.datDue.Value);

                AppLog.CloseContainerEntry();
            }

            respondToControlEvents = true;

            SetControlsFromActivity();
        }

        //---------------Utility Functions---------------
        //////////////////////////////////////////////////////////////////////////
        private void SetOptionSetAppearance(Infragistics.Win.UltraWinEditors.UltraOptionSet optionSet)
        {
            foreach (Infragistics.Win.ValueListItem item in optionSet.Items)
            {
                if (item.DataValue == optionSet.Value)
                {
                    item.Appearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
                }
                else
                {
                    item.Appearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.False;
                }
            }
        }

        //---------------Event Handlers---------------
        //////////////////////////////////////////////////////////////////////////
        private void Activities_ActivityChanged(object sender, SchemaTDS.ActivityChangeEvent e)
        {
            if (e.Action == DataRowAction.Change && e.Row == activity)
                SetControlsFromActivity();
        }
        #endregion

        //////////////////////////////////////////////////////////////////////////
        private void SetControlsFromActivity()
        {
            if (!Util.IsRowThere(activity))
                return;

            if (!respondToControlEvents)
                return;
            respondToControlEvents = false;

            cmbImportance.Value = activity.Importance;
            cmbStatus.Value = activity.Status;
            txtComment.Value = activity.Comment;
            cmbWhereWith.Value = activity.WhereWith;
            optOMP.Value = activity.OnMyPlate;
            SetOptionSetAppearance(optOMP);
            datSnooze.Value = activity.NullableOnMyPlateDate;
            datDue.Value = activity.NullableDueDate;

            lblCreatedValue.Text = activity.Created.ToString("D");
            lblModifiedValue.Text = activity.Modified.ToString("D");

            respondToControlEvents = true;
        }

        //////////////////////////////////////////////////////////////////////////
        private void PopulateWhereWithList()
        {
            Util.CreateDistinctValueList(
                cmbWhereWith.Items,
                App.Controller.Activities,
                App.Controller.Activities.WhereWithColumn.ColumnName,
                true);
        }

        //////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// This allows the on my plate and snooze controls to be enabled (when looking at the completed/cancelled list).
        /// </summary>
        internal void AllowOnMyPlateOrSnooze()
        {
            optOMP.Enabled = true;
            datSnooze.Enabled = true;
            datSnooze.ReadOnly = false;
        }
	}
}
