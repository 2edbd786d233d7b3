/*
 * Shows a modal preview of how many activities and Outlook tasks a sync would create, update or
 * delete, then tracks progress while those changes are applied. The caller drives it in order:
 * Loading while data is read, Confirm to fill in the counts, StartProgress when applying begins,
 * the Increment and Finish methods as each item and group completes, and EndProgress at the end.
 * Label Tags hold the preview counts that the Finish methods read back. Four shared Appearance
 * objects mark each label's state. The continueIsClose flag decides whether Continue means Apply
 * or Close, and what Cancel does. The dialog does not sync anything itself; its buttons raise
 * ContinueClicked, CloseClicked and CancelClicked for the caller to act on.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinProgressBar;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.Misc;
using Solnotec;
using Appearance = Infragistics.Win.Appearance;

namespace Solnotec
{
	/// <summary>
	/// Every count label is in one of four visual states, changed by assigning one of the shared
	/// Appearance instances rather than editing the label's own appearance.
	/// </summary>
	public class SyncTasksConfirmationDialog : System.Windows.Forms.Form
	{
		/// <summary>
		/// These instances are shared across all seven count labels, and the Increment methods
		/// compare against appItemsProcessing by reference, so a label must be given these exact
		/// objects for those checks to work.
		/// </summary>
		private Infragistics.Win.Appearance appItemsToProcess;
		private Infragistics.Win.Appearance appNoItemsToProcess;
		private Infragistics.Win.Appearance appItemsProcessing;
		private Infragistics.Win.Appearance appItemsProcessed;
        /// <summary>
        /// Stays false while Continue means Apply; only EndProgress sets it true, and the Continue
        /// and Cancel handlers branch on it.
        /// </summary>
        private bool continueIsClose = false;
        private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox1;
        private Infragistics.Win.Misc.UltraLabel lblActivities;
        private Infragistics.Win.Misc.UltraLabel lblTasks;
		private Infragistics.Win.Misc.UltraLabel lblActivitiesCreated;
		private Infragistics.Win.Misc.UltraLabel lblActivitiesUpdated;
		private Infragistics.Win.Misc.UltraLabel lblActivitiesDeleted;
		private Infragistics.Win.Misc.UltraLabel lblTasksDeleted;
		private Infragistics.Win.Misc.UltraLabel lblTasksUpdated;
		private Infragistics.Win.Misc.UltraLabel lblTasksCreated;
		private Infragistics.Win.Misc.UltraLabel lblConflicts;
		private Infragistics.Win.Misc.UltraButton btnCancel;
		private Infragistics.Win.Misc.UltraButton btnContinue;
        private Infragistics.Win.Misc.UltraButton btnChangePreferences;
		private Infragistics.Win.UltraWinProgressBar.UltraProgressBar progressBar;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkCloseWhenDone;
		private Infragistics.Win.UltraWinToolTip.UltraToolTipManager toolTipManager;
        private System.Windows.Forms.Timer tmrLoading;
        /// <summary>
        /// The ellipsis grows from 0 to this many dots and then wraps back to none.
        /// </summary>
        private const int maxNumDotsInEllipsis = 15;
        private Infragistics.Win.Misc.UltraLabel lblLoading;
        private const string loadingMessage = "Reading from Outlook Tasks";
        /// <summary>
        /// True only from Loading until any later method or button click clears it; the timer
        /// notices the false value on its next tick and stops itself.
        /// </summary>
        private bool isLoading = false;
		private int numDotsInEllipsis = 0;
		private bool anyTasksRecognized = false;

		/// <summary>
		/// Raised by the button handlers below, so the owner of the dialog decides what Apply,
		/// Close and Cancel actually do.
		/// </summary>
		internal event EventHandler ContinueClicked;
		internal event EventHandler CloseClicked;
		internal event EventHandler CancelClicked;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

        public SyncTasksConfirmationDialog()
        {
            this.InitializeComponent();

            // Passing the components container means Dispose also disposes this timer, along with
            // the tooltip manager created in InitializeComponent.
            this.tmrLoading = new System.Windows.Forms.Timer(this.components);

            // To-process labels are black and bold; labels with nothing to do are gray and
            // regular; labels being processed are black and bold with their own image; processed
            // labels are struck through.
            appItemsToProcess = new Appearance();
            appItemsToProcess.ForeColor = Color.Black;
            appItemsToProcess.FontData.Bold = DefaultableBoolean.True;
            appItemsToProcess.FontData.Strikeout = DefaultableBoolean.False;
            appItemsToProcess.Image = Images.GetBitmap("itemsToProcess.bmp");
            appItemsToProcess.ImageVAlign = VAlign.Middle;
            appItemsToProcess.TextVAlign = VAlign.Middle;

            appNoItemsToProcess = new Appearance();
            appNoItemsToProcess.ForeColor = Color.Gray;
            appNoItemsToProcess.FontData.Bold = DefaultableBoolean.False;
            appNoItemsToProcess.FontData.Strikeout = DefaultableBoolean.False;
            appNoItemsToProcess.Image = Images.GetBitmap("noItemsToProcess.bmp");
            appNoItemsToProcess.ImageVAlign = VAlign.Middle;
            appNoItemsToProcess.TextVAlign = VAlign.Middle;

            appItemsProcessing = new Appearance();
            appItemsProcessing.ForeColor = Color.Black;
            appItemsProcessing.FontData.Bold = DefaultableBoolean.True;
            appItemsProcessing.FontData.Strikeout = DefaultableBoolean.False;
            appItemsProcessing.Image = Images.GetBitmap("itemsProcessing.bmp");
            appItemsProcessing.ImageVAlign = VAlign.Middle;
            appItemsProcessing.TextVAlign = VAlign.Middle;

            appItemsProcessed = new Appearance();
            appItemsProcessed.ForeColor = Color.Black;
            appItemsProcessed.FontData.Bold = DefaultableBoolean.False;
            appItemsProcessed.FontData.Strikeout = DefaultableBoolean.True;
            appItemsProcessed.Image = Images.GetBitmap("itemsProcessed.bmp");
            appItemsProcessed.ImageVAlign = VAlign.Middle;
            appItemsProcessed.TextVAlign = VAlign.Middle;

            // One more dot every half second; with a maximum of 15 dots, a full cycle of 16 ticks
            // takes 8 seconds.
            tmrLoading.Interval = 500;
            tmrLoading.Tick +=new EventHandler(tmrLoading_Tick);
        }

        /// <summary>
        /// Puts the dialog into its reading state: Apply and Change Preferences are disabled,
        /// Cancel stays enabled, the progress bar is reset, and the loading label covers the count
        /// labels.
        /// </summary>
        internal void Loading()
        {
            isLoading = true;
            btnChangePreferences.Enabled = false;
            btnContinue.Enabled = false;
            btnContinue.Text = "Apply";
            btnContinue.Appearance.FontData.Bold = DefaultableBoolean.True;
            continueIsClose = false;
            btnCancel.Enabled = true;
            lblLoading.Visible = true;
            // The loading label fills almost the whole group box and sits among the count labels,
            // so it must be brought in front of them to hide them.
            lblLoading.BringToFront();
            this.progressBar.Value = 0;
            this.chkCloseWhenDone.Enabled = false;
            lblLoading.Text = loadingMessage;
            // Each tick adds a dot until isLoading is cleared.
            tmrLoading.Start();
        }

		/// <summary>
		/// Returns the total number of pending items, or -1 if the user chose to reset sync
		/// history, in which case the caller has to compute the preview again. A return of 0 means
		/// nothing needs doing, and the dialog is already showing Close.
		/// </summary>
		internal int Confirm(	int numActivitiesToCreate, int numActivitiesToUpdate, int numActivitiesToDelete,
								int numTasksToCreate, int numTasksToUpdate, int numTasksToDelete,
                                int numConflicts,
								bool errorsInTasksTable, bool anyTasksRecognized)
        {
            isLoading = false;
			this.anyTasksRecognized = anyTasksRecognized;
			// Conflicts count as items too, so 2 activities to create, 1 task to update and 3
			// conflicts give a total of 6.
			int totalItemsProcessed =	numActivitiesToCreate + numActivitiesToUpdate + numActivitiesToDelete +
										numTasksToCreate + numTasksToUpdate + numTasksToDelete +
                                        numConflicts;
			lblLoading.Visible = false;
			// Sending the loading label to the back uncovers the count labels filled in by
			// UpdatePreviewArea.
			lblLoading.SendToBack();

			string toolTip = "";
			// The second tooltip line, about what deleting tasks does, is added only in sync mode,
			// because override mode does not use that preference here.
			if (App.Preferences.ActivitiesOverrideOutlookTasks)
			{
				this.Text = "Override Outlook Tasks";
				toolTip += "- Sync with Outlook or Override Outlook: currently set to Override Outlook";
			}
			else
			{
				this.Text = "Sync with Outlook Tasks";
				toolTip += "- Sync with Outlook or Override Outlook: currently set to Sync with Outlook";
				if (App.Preferences.DeletedTasksCauseActivityDeletion)
				{
					toolTip += "\r\n- Deleting Outlook Tasks will delete Accomplice Activities or just cancel them: currently set to delete them";
				}
				else
				{
					toolTip += "\r\n- Deleting Outlook Tasks will delete Accomplice Activities or just cancel them: currently set to cancel them";
				}
			}
			toolTip += "\r\n\r\nClick to change these in your preferences.";
			toolTipManager.GetUltraToolTip(btnChangePreferences).ToolTipText = toolTip;

			this.UpdatePreviewArea(	numActivitiesToCreate, numActivitiesToUpdate, numActivitiesToDelete,
									numTasksToCreate, numTasksToUpdate, numTasksToDelete,
                                    numConflicts,
									errorsInTasksTable);

			btnChangePreferences.Enabled = true;
			btnCancel.Enabled = true;
			// An empty setting is treated as never answered: "No" is stored so later reads find a
			// value, and the box is checked only for an exact "Yes".
			string autoClosePreference = App.Controller.Settings.GetSetting("UserPreference.Answer.AutoCloseSyncTasksConfirmation");
			if (autoClosePreference == "")
			{
				autoClosePreference = "No";
				App.Controller.Settings.StoreSetting("UserPreference.Answer.AutoCloseSyncTasksConfirmation", autoClosePreference);
			}
			// Setting Checked can raise CheckedChanged, which writes the setting only if it
			// differs from what is stored.
			this.chkCloseWhenDone.Checked = (autoClosePreference == "Yes");
			this.chkCloseWhenDone.Enabled = true;
			this.progressBar.Value = 0;
            // With nothing to do, Continue is switched to Close without closing the dialog,
            // because false is passed even when the box is checked.
            if (totalItemsProcessed == 0)
			{
				this.progressBar.Text = "Accomplice and Outlook are already synchronized";
				this.EndProgress(false);
			}
			else
			{
				// The reset offer appears only when there is sync history, none of the current
				// tasks matched it, and at least one activity would be deleted or canceled.
				if ((App.Controller.OutlookSyncs.Count > 0) && !anyTasksRecognized && (numActivitiesToDelete > 0))
				{
					string msg = "It appears that all the previously-synchronized Outlook Tasks have been deleted, \r\nor you may be trying to sync your Activities with a different Outlook than you used last time.\r\nThis will cancel or delete some of your Accomplice Activities.\r\nInstead, would you like to reset your sync history and sync 'from scratch' with this Outlook's Tasks?";
					DialogResult dr = MessageBox.Show(App.DialogParent, msg, "Reset Sync History?",
						MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
					if (dr == DialogResult.Yes)
					{
						App.Controller.OutlookSyncs.ClearHistory(false, true);
						return -1;	// Go back to the beginning of the confirmation process, because this new setup will need to be confirmed; also prevents an infinite loop because this change will never be made again
					}
				}
				// Restores Apply mode, since an earlier EndProgress on this same instance may have
				// left Continue as Close.
				this.btnContinue.Text = "Apply";
	            this.continueIsClose = false;
				this.btnContinue.Appearance.FontData.Bold = DefaultableBoolean.True;
				this.btnContinue.Enabled = true;
				this.progressBar.Text = "[Formatted]";
                // The maximum equals the total, so each Increment call stands for one item; Value
                // was reset to 0 above.
                this.progressBar.Maximum = totalItemsProcessed;
			}
			return totalItemsProcessed;
		}

        /// <summary>
        /// For each count, sets the label text, stores the count in Tag for the Finish methods, and
        /// grays the label when the count is zero.
        /// </summary>
        internal void UpdatePreviewArea(int numActivitiesToCreate, int numActivitiesToUpdate, int numActivitiesToDelete,
										int numTasksToCreate, int numTasksToUpdate, int numTasksToDelete,
                                        int numConflicts,
										bool errorsInTasksTable)
        {
            isLoading = false;
			// The wording follows the preference that decides whether deleted tasks delete or
			// cancel activities.
			if (App.Preferences.DeletedTasksCauseActivityDeletion)
			{
				this.lblActivitiesDeleted.Text = String.Format("{0} to be deleted", numActivitiesToDelete);
			}
			else
			{
				this.lblActivitiesDeleted.Text = String.Format("{0} to be canceled", numActivitiesToDelete);
			}
			this.lblActivitiesDeleted.Appearance = (numActivitiesToDelete > 0 ? appItemsToProcess : appNoItemsToProcess);
			// Tag must hold a boxed int, because the Finish methods cast it back with (int); the
			// designer sets every Tag to 0, so those casts also work before any preview.
			this.lblActivitiesDeleted.Tag = numActivitiesToDelete;
			// When the task list could not be read reliably, the deleted-activities label gets a
			// warning tooltip; otherwise its text is cleared so a warning from an earlier call
			// does not linger.
			if (errorsInTasksTable)
			{
				toolTipManager.GetUltraToolTip(this.lblActivitiesDeleted).ToolTipTitle = "Deleted Outlook Tasks will not lead to deletion or cancellation of Accomplice Activities:";
				toolTipManager.GetUltraToolTip(this.lblActivitiesDeleted).ToolTipText = "\r\nAn error has occurred in reading the list of Outlook Tasks,\r\nso there is no way to distinguish Tasks that have truly been deleted from those that simply could not be read.";
			}
			else
			{
				toolTipManager.GetUltraToolTip(this.lblActivitiesDeleted).ToolTipText = "";
			}

			this.lblActivitiesCreated.Text = String.Format("{0} to be created", numActivitiesToCreate);
			this.lblActivitiesCreated.Tag = numActivitiesToCreate;
			this.lblActivitiesCreated.Appearance = (numActivitiesToCreate > 0 ? appItemsToProcess : appNoItemsToProcess);

			this.lblActivitiesUpdated.Text = String.Format("{0} to be updated", numActivitiesToUpdate);
			this.lblActivitiesUpdated.Tag = numActivitiesToUpdate;
			this.lblActivitiesUpdated.Appearance = (numActivitiesToUpdate > 0 ? appItemsToProcess : appNoItemsToProcess);

			this.lblTasksCreated.Text = String.Format("{0} to be created", numTasksToCreate);
			this.lblTasksCreated.Tag = numTasksToCreate;
			this.lblTasksCreated.Appearance = (numTasksToCreate > 0 ? appItemsToProcess : appNoItemsToProcess);

			this.lblTasksUpdated.Text = String.Format("{0} to be updated", numTasksToUpdate);
			this.lblTasksUpdated.Tag = numTasksToUpdate;
			this.lblTasksUpdated.Appearance = (numTasksToUpdate > 0 ? appItemsToProcess : appNoItemsToProcess);

			this.lblTasksDeleted.Text = String.Format("{0} to be deleted", numTasksToDelete);
			this.lblTasksDeleted.Tag = numTasksToDelete;
			this.lblTasksDeleted.Appearance = (numTasksToDelete > 0 ? appItemsToProcess : appNoItemsToProcess);

            int numConflictsLeft = numConflicts;
            if (numConflictsLeft > 0)
            {
                // The text warns that resolving conflicts may change the other counts shown.
                this.lblConflicts.Text = String.Format("{0} conflicts to resolve (which may then change the other counts)", numConflictsLeft);
            }
            else
            {
				this.lblConflicts.Text = String.Format("(No conflicts to resolve)");
            }
			this.lblConflicts.Tag = numConflictsLeft;
			this.lblConflicts.Appearance = (numConflictsLeft > 0 ? appItemsToProcess : appNoItemsToProcess);
		}

		/// <summary>
		/// Locks Apply and Change Preferences while changes are applied; Cancel is left enabled.
		/// </summary>
		internal void StartProgress()
		{
            isLoading = false;
			this.btnChangePreferences.Enabled = false;
			this.btnContinue.Enabled = false;
			this.btnContinue.Appearance.FontData.Bold = DefaultableBoolean.False;
		}

		/// <summary>
		/// Each Increment method advances the bar by one, and the first call marks its label as
		/// processing; later calls skip the reassignment because of the reference check.
		/// </summary>
		internal void IncrementActivitiesCreatedProgress()
		{
			this.IncrementProgress();
			if (this.lblActivitiesCreated.Appearance != this.appItemsProcessing)
			{
				this.lblActivitiesCreated.Appearance = appItemsProcessing;
			}
		}

		internal void IncrementActivitiesUpdatedProgress()
		{
			this.IncrementProgress();
			if (this.lblActivitiesUpdated.Appearance != this.appItemsProcessing)
			{
				this.lblActivitiesUpdated.Appearance = appItemsProcessing;
			}
		}

		internal void IncrementActivitiesDeletedProgress()
		{
			this.IncrementProgress();
			if (this.lblActivitiesDeleted.Appearance != this.appItemsProcessing)
			{
				this.lblActivitiesDeleted.Appearance = appItemsProcessing;
			}
		}

		internal void IncrementTasksCreatedProgress()
		{
			this.IncrementProgress();
			if (this.lblTasksCreated.Appearance != this.appItemsProcessing)
			{
				this.lblTasksCreated.Appearance = appItemsProcessing;
			}
		}

		internal void IncrementTasksUpdatedProgress()
		{
			this.IncrementProgress();
			if (this.lblTasksUpdated.Appearance != this.appItemsProcessing)
			{
				this.lblTasksUpdated.Appearance = appItemsProcessing;
			}
		}

		internal void IncrementTasksDeletedProgress()
		{
			this.IncrementProgress();
			if (this.lblTasksDeleted.Appearance != this.appItemsProcessing)
			{
				this.lblTasksDeleted.Appearance = appItemsProcessing;
			}
		}

		internal void IncrementConflictsProgress()
		{
			this.IncrementProgress();
			if (this.lblConflicts.Appearance != this.appItemsProcessing)
			{
				this.lblConflicts.Appearance = appItemsProcessing;
			}
		}

		internal void IncrementProgress()
		{
			// Extra increments are ignored: with Maximum 6, a seventh call leaves Value at 6.
			if (this.progressBar.Value < this.progressBar.Maximum)
			{
				this.progressBar.Value++;
			}
		}

		/// <summary>
		/// Each Finish method strikes its label through only if the preview count was above zero,
		/// so gray labels with nothing to do stay gray.
		/// </summary>
		internal void FinishActivitiesCreated()
		{
			int count = (int) this.lblActivitiesCreated.Tag;
			if (count > 0)
			{
				this.lblActivitiesCreated.Appearance = this.appItemsProcessed;
			}
		}

		internal void FinishActivitiesUpdated()
		{
			int count = (int) this.lblActivitiesUpdated.Tag;
			if (count > 0)
			{
				this.lblActivitiesUpdated.Appearance = this.appItemsProcessed;
			}
		}

		internal void FinishActivitiesDeleted()
		{
			int count = (int) this.lblActivitiesDeleted.Tag;
			if (count > 0)
			{
				this.lblActivitiesDeleted.Appearance = this.appItemsProcessed;
			}
		}

		internal void FinishTasksCreated()
		{
			int count = (int) this.lblTasksCreated.Tag;
			if (count > 0)
			{
				this.lblTasksCreated.Appearance = this.appItemsProcessed;
			}
		}

		internal void FinishTasksUpdated()
		{
			int count = (int) this.lblTasksUpdated.Tag;
			if (count > 0)
			{
				this.lblTasksUpdated.Appearance = this.appItemsProcessed;
			}
		}

		internal void FinishTasksDeleted()
		{
			int count = (int) this.lblTasksDeleted.Tag;
			if (count > 0)
			{
				this.lblTasksDeleted.Appearance = this.appItemsProcessed;
			}
		}

		internal void FinishConflicts()
		{
			int count = (int) this.lblConflicts.Tag;
			if (count > 0)
			{
				this.lblConflicts.Appearance = this.appItemsProcessed;
			}
		}

        /// <summary>
        /// The dialog closes only when the caller asks for it and the box is checked. Continue
        /// becomes Close either way, so a closed dialog that is shown again offers only Close.
        /// </summary>
        internal void EndProgress(bool closeIfPreference)
        {
            isLoading = false;
            // Both conditions are needed: the caller must request closing and the user must have
            // ticked the box.
            if (closeIfPreference && this.chkCloseWhenDone.Checked)
            {
                // Setting DialogResult on a modal form closes it.
                this.DialogResult = DialogResult.OK;
            }
            // Once applying is finished Cancel is disabled, leaving Close as the only way out.
            this.btnCancel.Enabled = false;
            this.btnContinue.Text = "Close";
            this.continueIsClose = true;
            this.btnContinue.Enabled = true;
            this.btnContinue.Appearance.FontData.Bold = DefaultableBoolean.False;
        }
 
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolTip.UltraToolTipInfo ultraToolTipInfo1 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo("", Infragistics.Win.ToolTipImage.Warning, null, Infragistics.Win.DefaultableBoolean.Default);
			Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolTip.UltraToolTipInfo ultraToolTipInfo2 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo("", Infragistics.Win.ToolTipImage.Info, "Current Preferences:", Infragistics.Win.DefaultableBoolean.Default);
			Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
			this.lblActivities = new Infragistics.Win.Misc.UltraLabel();
			this.lblTasks = new Infragistics.Win.Misc.UltraLabel();
			this.lblActivitiesCreated = new Infragistics.Win.Misc.UltraLabel();
			this.lblActivitiesUpdated = new Infragistics.Win.Misc.UltraLabel();
			this.lblActivitiesDeleted = new Infragistics.Win.Misc.UltraLabel();
			this.lblTasksDeleted = new Infragistics.Win.Misc.UltraLabel();
			this.lblTasksUpdated = new Infragistics.Win.Misc.UltraLabel();
			this.lblTasksCreated = new Infragistics.Win.Misc.UltraLabel();
			this.lblConflicts = new Infragistics.Win.Misc.UltraLabel();
			this.ultraGroupBox1 = new Infragistics.Win.Misc.UltraGroupBox();
			this.lblLoading = new Infragistics.Win.Misc.UltraLabel();
			this.btnCancel = new Infragistics.Win.Misc.UltraButton();
			this.btnContinue = new Infragistics.Win.Misc.UltraButton();
			this.btnChangePreferences = new Infragistics.Win.Misc.UltraButton();
			this.progressBar = new Infragistics.Win.UltraWinProgressBar.UltraProgressBar();
			this.chkCloseWhenDone = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
			this.toolTipManager = new Infragistics.Win.UltraWinToolTip.UltraToolTipManager(this.components);
			((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).BeginInit();
			this.ultraGroupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblActivities
			// 
			appearance1.FontData.UnderlineAsString = "True";
			this.lblActivities.Appearance = appearance1;
			this.lblActivities.BackColor = System.Drawing.Color.Transparent;
			this.lblActivities.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.lblActivities.Location = new System.Drawing.Point(8, 8);
			this.lblActivities.Name = "lblActivities";
			this.lblActivities.Size = new System.Drawing.Size(152, 23);
			this.lblActivities.TabIndex = 0;
			this.lblActivities.Text = "Accomplice Activities:";
			// 
			// lblTasks
			// 
			appearance2.FontData.UnderlineAsString = "True";
			this.lblTasks.Appearance = appearance2;
			this.lblTasks.BackColor = System.Drawing.Color.Transparent;
			this.lblTasks.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.lblTasks.Location = new System.Drawing.Point(208, 8);
			this.lblTasks.Name = "lblTasks";
			this.lblTasks.Size = new System.Drawing.Size(176, 23);
			this.lblTasks.TabIndex = 1;
			this.lblTasks.Text = "Outlook Tasks:";
			// 
			// lblActivitiesCreated
			// 
            this.lblActivitiesCreated.BackColor = System.Drawing.Color.Transparent;
            this.lblActivitiesCreated.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.lblActivitiesCreated.Location = new System.Drawing.Point(32, 32);
			this.lblActivitiesCreated.Name = "lblActivitiesCreated";
			this.lblActivitiesCreated.Size = new System.Drawing.Size(128, 23);
			this.lblActivitiesCreated.TabIndex = 2;
			this.lblActivitiesCreated.Tag = 0;
			this.lblActivitiesCreated.Text = "0 will be Created";
			// 
			// lblActivitiesUpdated
			// 
            this.lblActivitiesUpdated.BackColor = System.Drawing.Color.Transparent;
            this.lblActivitiesUpdated.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.lblActivitiesUpdated.Location = new System.Drawing.Point(32, 56);
			this.lblActivitiesUpdated.Name = "lblActivitiesUpdated";
			this.lblActivitiesUpdated.Size = new System.Drawing.Size(128, 23);
			this.lblActivitiesUpdated.TabIndex = 3;
			this.lblActivitiesUpdated.Tag = 0;
			this.lblActivitiesUpdated.Text = "0 will be Updated";
			// 
			// lblActivitiesDeleted
			// 
            this.lblActivitiesDeleted.BackColor = System.Drawing.Color.Transparent;
            this.lblActivitiesDeleted.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.lblActivitiesDeleted.Location = new System.Drawing.Point(32, 80);
			this.lblActivitiesDeleted.Name = "lblActivitiesDeleted";
			this.lblActivitiesDeleted.Size = new System.Drawing.Size(128, 23);
			this.lblActivitiesDeleted.TabIndex = 4;
			this.lblActivitiesDeleted.Tag = 0;
			this.lblActivitiesDeleted.Text = "0 will be Deleted";
			ultraToolTipInfo1.ToolTipImage = Infragistics.Win.ToolTipImage.Warning;
			this.toolTipManager.SetUltraToolTip(this.lblActivitiesDeleted, ultraToolTipInfo1);
			// 
			// lblTasksDeleted
			// 
            this.lblTasksDeleted.BackColor = System.Drawing.Color.Transparent;
            this.lblTasksDeleted.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.lblTasksDeleted.Location = new System.Drawing.Point(232, 80);
			this.lblTasksDeleted.Name = "lblTasksDeleted";
			this.lblTasksDeleted.Size = new System.Drawing.Size(144, 23);
			this.lblTasksDeleted.TabIndex = 7;
			this.lblTasksDeleted.Tag = 0;
			this.lblTasksDeleted.Text = "0 will be Deleted";
			// 
			// lblTasksUpdated
			// 
            this.lblTasksUpdated.BackColor = System.Drawing.Color.Transparent;
            this.lblTasksUpdated.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.lblTasksUpdated.Location = new System.Drawing.Point(232, 56);
			this.lblTasksUpdated.Name = "lblTasksUpdated";
			this.lblTasksUpdated.Size = new System.Drawing.Size(144, 23);
			this.lblTasksUpdated.TabIndex = 6;
			this.lblTasksUpdated.Tag = 0;
			this.lblTasksUpdated.Text = "0 will be Updated";
			// 
			// lblTasksCreated
			// 
            this.lblTasksCreated.BackColor = System.Drawing.Color.Transparent;
            this.lblTasksCreated.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.lblTasksCreated.Location = new System.Drawing.Point(232, 32);
			this.lblTasksCreated.Name = "lblTasksCreated";
			this.lblTasksCreated.Size = new System.Drawing.Size(144, 23);
			this.lblTasksCreated.TabIndex = 5;
			this.lblTasksCreated.Tag = 0;
			this.lblTasksCreated.Text = "0 will be Created";
			// 
			// lblConflicts
			// 
			this.lblConflicts.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblConflicts.BackColor = System.Drawing.Color.Transparent;
            this.lblConflicts.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.lblConflicts.Location = new System.Drawing.Point(8, 104);
			this.lblConflicts.Name = "lblConflicts";
			this.lblConflicts.Size = new System.Drawing.Size(384, 23);
			this.lblConflicts.TabIndex = 8;
			this.lblConflicts.Tag = 0;
			this.lblConflicts.Text = "(No conflicts have been detected.)";
			// 
			// ultraGroupBox1
			// 
			appearance3.BackColor = System.Drawing.Color.White;
			this.ultraGroupBox1.ContentAreaAppearance = appearance3;
			this.ultraGroupBox1.Controls.Add(this.lblActivities);
			this.ultraGroupBox1.Controls.Add(this.lblActivitiesDeleted);
			this.ultraGroupBox1.Controls.Add(this.lblConflicts);
			this.ultraGroupBox1.Controls.Add(this.lblTasks);
			this.ultraGroupBox1.Controls.Add(this.lblTasksDeleted);
			this.ultraGroupBox1.Controls.Add(this.lblActivitiesCreated);
			this.ultraGroupBox1.Controls.Add(this.lblTasksUpdated);
			this.ultraGroupBox1.Controls.Add(this.lblTasksCreated);
			this.ultraGroupBox1.Controls.Add(this.lblActivitiesUpdated);
			this.ultraGroupBox1.Controls.Add(this.lblLoading);
			this.ultraGroupBox1.Location = new System.Drawing.Point(8, 8);
			this.ultraGroupBox1.Name = "ultraGroupBox1";
			this.ultraGroupBox1.Size = new System.Drawing.Size(400, 136);
			this.ultraGroupBox1.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.ultraGroupBox1.TabIndex = 9;
			// 
			// lblLoading
			// 
			this.lblLoading.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblLoading.BackColor = System.Drawing.Color.White;
            this.lblLoading.Location = new System.Drawing.Point(8, 8);
            this.lblLoading.Name = "lblLoading";
            this.lblLoading.Size = new System.Drawing.Size(386, 124);
			this.lblLoading.TabIndex = 9;
			this.lblLoading.Text = "Reading data from Outlook Tasks...";
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.Location = new System.Drawing.Point(336, 152);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(64, 23);
			this.btnCancel.TabIndex = 10;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnContinue
			// 
			this.btnContinue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnContinue.Location = new System.Drawing.Point(248, 152);
			this.btnContinue.Name = "btnContinue";
			this.btnContinue.TabIndex = 0;
			this.btnContinue.Text = "Apply";
			this.btnContinue.Click += new System.EventHandler(this.btnContinue_Click);
            // 
            // btnChangePreferences
            // 
            this.btnChangePreferences.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnChangePreferences.Location = new System.Drawing.Point(96, 152);
            this.btnChangePreferences.Name = "btnChangePreferences";
            this.btnChangePreferences.Size = new System.Drawing.Size(136, 23);
            this.btnChangePreferences.TabIndex = 12;
            this.btnChangePreferences.Text = "Change Preferences...";
            ultraToolTipInfo2.ToolTipImage = Infragistics.Win.ToolTipImage.Info;
            ultraToolTipInfo2.ToolTipTitle = "Current Preferences:";
            this.toolTipManager.SetUltraToolTip(this.btnChangePreferences, ultraToolTipInfo2);
            this.btnChangePreferences.Click += new System.EventHandler(this.btnChangePreferences_Click);
            // 
            // progressBar
            // 
            appearance4.FontData.BoldAsString = "True";
            this.progressBar.Appearance = appearance4;
            this.progressBar.Location = new System.Drawing.Point(16, 184);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(384, 23);
            this.progressBar.TabIndex = 13;
            this.progressBar.Text = "[Formatted]";
            // 
            // chkCloseWhenDone
            // 
            this.chkCloseWhenDone.Location = new System.Drawing.Point(24, 216);
            this.chkCloseWhenDone.Name = "chkCloseWhenDone";
            this.chkCloseWhenDone.Size = new System.Drawing.Size(248, 20);
            this.chkCloseWhenDone.TabIndex = 14;
            this.chkCloseWhenDone.Text = "Close this window when sync is complete";
            this.chkCloseWhenDone.CheckedChanged += new System.EventHandler(this.chkCloseWhenDone_CheckedChanged);
            // 
            // toolTipManager
            // 
            appearance5.FontData.Name = "Tahoma";
            this.toolTipManager.Appearance = appearance5;
            this.toolTipManager.AutoPopDelay = 30000;
            // 
            // SyncTasksConfirmationDialog
            // 
            this.AcceptButton = this.btnContinue;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            this.ClientSize = new System.Drawing.Size(418, 240);
            this.ControlBox = false;
            this.Controls.Add(this.btnContinue);
            this.Controls.Add(this.chkCloseWhenDone);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.btnChangePreferences);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.ultraGroupBox1);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "SyncTasksConfirmationDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Preview the Sync";
			((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).EndInit();
			this.ultraGroupBox1.ResumeLayout(false);
			this.ResumeLayout(false);
        }
 #endregion

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Gives Continue the initial focus; it is also the AcceptButton, so Enter presses it.
            this.btnContinue.Select();
        }

        private void btnChangePreferences_Click(object sender, System.EventArgs e)
        {
            // Opens the preferences on the import/export page, which is where the Confirm tooltip
            // tells users to change sync behaviour.
            App.MainForm.ShowPreferences(UserPreferencesFrm.Page.ImportExport);
			OutlookCommunicator.DiffAndConfirm();
        }

		private void btnContinue_Click(object sender, System.EventArgs e)
		{
            isLoading = false;
            // In Close mode the dialog closes itself and then notifies listeners; in Apply mode it
            // stays open and only raises ContinueClicked so the caller can start applying.
            if (continueIsClose)
            {
				// Closing a modal dialog leaves the form undisposed, so the same instance can be shown again.
				this.DialogResult = DialogResult.OK;
                if (CloseClicked != null)
                {
                    CloseClicked(this, EventArgs.Empty);
                }
            }
			else
			{
				if (ContinueClicked != null)
				{
					ContinueClicked(this, EventArgs.Empty);
				}
			}
		}

        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            // Any click ends the loading animation, since the timer stops on its next tick once
            // this flag is false.
            isLoading = false;
            // While Continue still means Apply, Cancel closes the dialog. Listeners are notified in
            // both cases.
            if (!continueIsClose)
            {
                this.DialogResult = DialogResult.Cancel;
            }
			if (CancelClicked != null)
			{
				CancelClicked(this, EventArgs.Empty);
			}
        }

		/// <summary>
		/// Saves the checkbox as "Yes" or "No" as soon as it changes, writing only when the stored
		/// value differs.
		/// </summary>
		private void chkCloseWhenDone_CheckedChanged(object sender, System.EventArgs e)
		{
			string autoClosePreference = App.Controller.Settings.GetSetting("UserPreference.Answer.AutoCloseSyncTasksConfirmation");
			string newPreference = (chkCloseWhenDone.Checked ? "Yes" : "No");
			if (autoClosePreference != newPreference)
			{
				App.Controller.Settings.StoreSetting("UserPreference.Answer.AutoCloseSyncTasksConfirmation", newPreference);
			}
		}

        private void tmrLoading_Tick(object sender, System.EventArgs e)
        {
            // The timer stops itself here, so the methods that clear isLoading never have to stop
            // it.
            if (!isLoading)
            {
                tmrLoading.Stop();
                return;
            }
			// The count cycles 0 to 15: after 15, (15 + 1) % 16 gives 0 and the text goes back to
			// the bare message.
			numDotsInEllipsis = (numDotsInEllipsis + 1) % (maxNumDotsInEllipsis + 1);
			// Padding an empty string to n characters yields n dots, so 3 gives the message
			// followed by "...".
			lblLoading.Text = SyncTasksConfirmationDialog.loadingMessage + "".PadRight(numDotsInEllipsis, '.');
        }
    }
}
