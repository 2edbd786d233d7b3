/*
 * Shows the user an activity and an Outlook task that both changed, side by side, and records
 * which one should win. The caller creates the form, calls Init with the pair, shows it, and after
 * it closes reads Resolution and ApplyToRemaining. Init fills both columns with display text,
 * highlights every row whose two texts differ, and attaches the button handlers. Each button
 * stores its choice in the resolution field and closes the form.
 */
namespace Solnotec {
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using Infragistics.Win.Misc;

	public class SyncTasksResolutionDialog : System.Windows.Forms.Form
	{
		private Infragistics.Win.Misc.UltraLabel ultraLabel1;
		private Infragistics.Win.Misc.UltraLabel ultraLabel2;
		private Infragistics.Win.Misc.UltraLabel ultraLabel5;
		private Infragistics.Win.Misc.UltraLabel txtActivityDescription;
		private Infragistics.Win.Misc.UltraLabel ultraLabel9;
		private Infragistics.Win.Misc.UltraLabel txtTaskDescription;
		private Infragistics.Win.Misc.UltraLabel txtTaskStatus;
		private Infragistics.Win.Misc.UltraLabel txtActivityStatus;
		private Infragistics.Win.Misc.UltraLabel txtTaskImportance;
		private Infragistics.Win.Misc.UltraLabel txtActivityImportance;
		private Infragistics.Win.Misc.UltraLabel ultraLabel12;
		private Infragistics.Win.Misc.UltraLabel txtTaskDueDate;
		private Infragistics.Win.Misc.UltraLabel txtActivityDueDate;
		private Infragistics.Win.Misc.UltraLabel ultraLabel15;
		private Infragistics.Win.Misc.UltraLabel txtTaskOMP;
		private Infragistics.Win.Misc.UltraLabel txtActivityOMP;
		private Infragistics.Win.Misc.UltraLabel ultraLabel8;
		private Infragistics.Win.Misc.UltraButton btnUseActivity;
		private Infragistics.Win.Misc.UltraButton btnUseTask;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkApplyToRemaining;
		private Infragistics.Win.Misc.UltraButton btnSkip;
		private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox1;
		private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox2;
		
		/// <summary>
		/// Stays Unknown until one of the three buttons is clicked.
		/// </summary>
		internal OutlookCommunicator.ActivityConflictResolution Resolution 
		{
			get { return resolution; }
		}
		
		/// <summary>
		/// Reads the checkbox directly, so it still holds the user's last setting after the form
		/// closes; Init clears it to false.
		/// </summary>
		internal bool ApplyToRemaining
		{			
			get { return chkApplyToRemaining.Checked; }
		}

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		
		private OutlookCommunicator.ActivityConflictResolution resolution = OutlookCommunicator.ActivityConflictResolution.Unknown;
		public SyncTasksResolutionDialog()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		internal void Init(Controller.InheritedActivity activity, Task task)
		{
			// hydrate the activity fields
			txtActivityDescription.Text							= activity.Name;
			// Both columns use the same "(none)" text, so two missing due dates compare equal in
			// ShowDiff.
			txtActivityDueDate.Text								= activity.IsDueDateNull() ? "(none)" : activity.DueDate.ToShortDateString();
			// The activity side indexes the description tables by its stored values, and the task
			// side below picks the same table entries, so equal values on both sides render as
			// identical text.
			txtActivityImportance.Text							= Controller.ImportanceDescriptions[activity.Importance];
			txtActivityOMP.Text									= Controller.OnMyPlateDescriptions[activity.OnMyPlate];
			txtActivityStatus.Text								= Controller.StatusDescriptions[activity.Status];


			// hydrate the task fields
			txtTaskDescription.Text				= task.Subject;
			txtTaskDueDate.Text					= task.IsDueDateNull() ? "(none)" : task.DueDate.ToShortDateString();
			// Provisional text only; every branch below overwrites it.
			txtTaskImportance.Text				= task.Importance.ToString();

			// Maps High, Normal and Low to table indexes 3, 2 and 1; any other value shows "?".
			if (task.Importance==SyncImportance.High)
			{
				txtTaskImportance.Text = Controller.ImportanceDescriptions[3];
            }
			else if (task.Importance==SyncImportance.Normal) 
			{
				txtTaskImportance.Text = Controller.ImportanceDescriptions[2];
			}
			else if (task.Importance==SyncImportance.Low)
			{
				txtTaskImportance.Text = Controller.ImportanceDescriptions[1];
			}
			else
			{
				txtTaskImportance.Text = "?";
			}

			// A null Categories value counts as not on the plate (index 0), the same as a string
			// the pattern does not match.
			txtTaskOMP.Text						= ((task.Categories!=null) && OutlookCommunicator.reCatOnMyPlate.IsMatch(task.Categories)) ?
													Controller.OnMyPlateDescriptions[1] : 
													Controller.OnMyPlateDescriptions[0];
			// The Complete flag wins over Status, so a task flagged complete shows entry 1
			// whatever its Status; Waiting gives 2, Deferred 4, and every other status 0.
			if (task.Complete || task.Status==SyncTaskStatus.Complete)
			{
				txtTaskStatus.Text				= Controller.StatusDescriptions[1];
			}
			else if (task.Status==SyncTaskStatus.Waiting) 
			{
				txtTaskStatus.Text				= Controller.StatusDescriptions[2];
			}
			else if (task.Status==SyncTaskStatus.Deferred) 
			{
				txtTaskStatus.Text				= Controller.StatusDescriptions[4];
			}
			else 
			{
				txtTaskStatus.Text				= Controller.StatusDescriptions[0];
            }
			
			// Runs after all ten labels are filled, because it compares their displayed text, not
			// the underlying values.
			ShowDiff(txtActivityDescription, txtTaskDescription);
			ShowDiff(txtActivityDueDate, txtTaskDueDate);
			ShowDiff(txtActivityImportance, txtTaskImportance);
			ShowDiff(txtActivityOMP, txtTaskOMP);
			ShowDiff(txtActivityStatus, txtTaskStatus);

			chkApplyToRemaining.Checked = false;

			
			// Handlers are attached only here, so the buttons do nothing until Init has run.
			btnUseActivity.Click += new EventHandler(this.btnUseActivity_Click);
			btnUseTask.Click += new EventHandler(this.btnUseTask_Click);
			btnSkip.Click += new EventHandler(this.btnSkip_Click);
		}

		/// <summary>
		/// Sets both labels together, yellow on any difference in exact text and transparent
		/// otherwise, so it also clears a highlight left by an earlier call.
		/// </summary>
		private void ShowDiff(UltraLabel label1, UltraLabel label2)
		{
			if (label1.Text != label2.Text)
			{
				label1.Appearance.BackColor = Color.Yellow;
				label2.Appearance.BackColor = Color.Yellow;
            }
			else
			{
				label1.Appearance.BackColor = Color.Transparent;
				label2.Appearance.BackColor = Color.Transparent;
            }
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
		private void InitializeComponent()
		{
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(SyncTasksResolutionDialog));
			Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
			this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
			this.ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
			this.ultraLabel5 = new Infragistics.Win.Misc.UltraLabel();
			this.txtActivityDescription = new Infragistics.Win.Misc.UltraLabel();
			this.txtTaskDescription = new Infragistics.Win.Misc.UltraLabel();
			this.txtTaskStatus = new Infragistics.Win.Misc.UltraLabel();
			this.txtActivityStatus = new Infragistics.Win.Misc.UltraLabel();
			this.ultraLabel9 = new Infragistics.Win.Misc.UltraLabel();
			this.txtTaskImportance = new Infragistics.Win.Misc.UltraLabel();
			this.txtActivityImportance = new Infragistics.Win.Misc.UltraLabel();
			this.ultraLabel12 = new Infragistics.Win.Misc.UltraLabel();
			this.txtTaskDueDate = new Infragistics.Win.Misc.UltraLabel();
			this.txtActivityDueDate = new Infragistics.Win.Misc.UltraLabel();
			this.ultraLabel15 = new Infragistics.Win.Misc.UltraLabel();
			this.txtTaskOMP = new Infragistics.Win.Misc.UltraLabel();
			this.txtActivityOMP = new Infragistics.Win.Misc.UltraLabel();
			this.ultraLabel8 = new Infragistics.Win.Misc.UltraLabel();
			this.btnUseActivity = new Infragistics.Win.Misc.UltraButton();
			this.btnUseTask = new Infragistics.Win.Misc.UltraButton();
			this.chkApplyToRemaining = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
			this.btnSkip = new Infragistics.Win.Misc.UltraButton();
			this.ultraGroupBox1 = new Infragistics.Win.Misc.UltraGroupBox();
			this.ultraGroupBox2 = new Infragistics.Win.Misc.UltraGroupBox();
			((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).BeginInit();
			this.ultraGroupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox2)).BeginInit();
			this.ultraGroupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// ultraLabel1
			// 
			this.ultraLabel1.Location = new System.Drawing.Point(8, 16);
			this.ultraLabel1.Name = "ultraLabel1";
			this.ultraLabel1.Size = new System.Drawing.Size(456, 23);
			this.ultraLabel1.TabIndex = 0;
			this.ultraLabel1.Text = "Both the Accomplice Activity and the Outlook Task have changed since the last syn" +
				"c.";
			// 
			// ultraLabel2
			// 
			this.ultraLabel2.Location = new System.Drawing.Point(8, 40);
			this.ultraLabel2.Name = "ultraLabel2";
			this.ultraLabel2.Size = new System.Drawing.Size(456, 23);
			this.ultraLabel2.TabIndex = 1;
			this.ultraLabel2.Text = "Please choose which version to use:";
			// 
			// ultraLabel5
			// 
			this.ultraLabel5.Location = new System.Drawing.Point(8, 88);
			this.ultraLabel5.Name = "ultraLabel5";
			this.ultraLabel5.Size = new System.Drawing.Size(79, 16);
			this.ultraLabel5.TabIndex = 4;
			this.ultraLabel5.Text = "Description:";
			// 
			// txtActivityDescription
			// 
			appearance1.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
			this.txtActivityDescription.Appearance = appearance1;
			this.txtActivityDescription.BackColor = System.Drawing.Color.Transparent;
			this.txtActivityDescription.Location = new System.Drawing.Point(8, 24);
			this.txtActivityDescription.Name = "txtActivityDescription";
			this.txtActivityDescription.Size = new System.Drawing.Size(136, 16);
			this.txtActivityDescription.TabIndex = 5;
			this.txtActivityDescription.Text = "<description>";
			this.txtActivityDescription.UseMnemonic = false;
			// 
			// txtTaskDescription
			// 
			appearance2.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
			this.txtTaskDescription.Appearance = appearance2;
			this.txtTaskDescription.BackColor = System.Drawing.Color.Transparent;
			this.txtTaskDescription.Location = new System.Drawing.Point(8, 24);
			this.txtTaskDescription.Name = "txtTaskDescription";
			this.txtTaskDescription.Size = new System.Drawing.Size(136, 16);
			this.txtTaskDescription.TabIndex = 6;
			this.txtTaskDescription.Text = "<description>";
			this.txtTaskDescription.UseMnemonic = false;
			// 
			// txtTaskStatus
			// 
			this.txtTaskStatus.BackColor = System.Drawing.Color.Transparent;
			this.txtTaskStatus.Location = new System.Drawing.Point(8, 40);
			this.txtTaskStatus.Name = "txtTaskStatus";
			this.txtTaskStatus.Size = new System.Drawing.Size(136, 16);
			this.txtTaskStatus.TabIndex = 9;
			this.txtTaskStatus.Text = "<status>";
			// 
			// txtActivityStatus
			// 
			this.txtActivityStatus.BackColor = System.Drawing.Color.Transparent;
			this.txtActivityStatus.Location = new System.Drawing.Point(8, 40);
			this.txtActivityStatus.Name = "txtActivityStatus";
			this.txtActivityStatus.Size = new System.Drawing.Size(136, 16);
			this.txtActivityStatus.TabIndex = 8;
			this.txtActivityStatus.Text = "<status>";
			// 
			// ultraLabel9
			// 
			this.ultraLabel9.Location = new System.Drawing.Point(8, 104);
			this.ultraLabel9.Name = "ultraLabel9";
			this.ultraLabel9.Size = new System.Drawing.Size(79, 16);
			this.ultraLabel9.TabIndex = 7;
			this.ultraLabel9.Text = "Status:";
			// 
			// txtTaskImportance
			// 
			this.txtTaskImportance.BackColor = System.Drawing.Color.Transparent;
			this.txtTaskImportance.Location = new System.Drawing.Point(8, 56);
			this.txtTaskImportance.Name = "txtTaskImportance";
			this.txtTaskImportance.Size = new System.Drawing.Size(136, 16);
			this.txtTaskImportance.TabIndex = 12;
			this.txtTaskImportance.Text = "<importance>";
			// 
			// txtActivityImportance
			// 
			this.txtActivityImportance.BackColor = System.Drawing.Color.Transparent;
			this.txtActivityImportance.Location = new System.Drawing.Point(8, 56);
			this.txtActivityImportance.Name = "txtActivityImportance";
			this.txtActivityImportance.Size = new System.Drawing.Size(136, 16);
			this.txtActivityImportance.TabIndex = 11;
			this.txtActivityImportance.Text = "<importance>";
			// 
			// ultraLabel12
			// 
			this.ultraLabel12.Location = new System.Drawing.Point(8, 120);
			this.ultraLabel12.Name = "ultraLabel12";
			this.ultraLabel12.Size = new System.Drawing.Size(79, 16);
			this.ultraLabel12.TabIndex = 10;
			this.ultraLabel12.Text = "Importance:";
			// 
			// txtTaskDueDate
			// 
			this.txtTaskDueDate.BackColor = System.Drawing.Color.Transparent;
			this.txtTaskDueDate.Location = new System.Drawing.Point(8, 72);
			this.txtTaskDueDate.Name = "txtTaskDueDate";
			this.txtTaskDueDate.Size = new System.Drawing.Size(136, 16);
			this.txtTaskDueDate.TabIndex = 15;
			this.txtTaskDueDate.Text = "<dueDate>";
			// 
			// txtActivityDueDate
			// 
			this.txtActivityDueDate.BackColor = System.Drawing.Color.Transparent;
			this.txtActivityDueDate.Location = new System.Drawing.Point(8, 72);
			this.txtActivityDueDate.Name = "txtActivityDueDate";
			this.txtActivityDueDate.Size = new System.Drawing.Size(136, 16);
			this.txtActivityDueDate.TabIndex = 14;
			this.txtActivityDueDate.Text = "<dueDate>";
			// 
			// ultraLabel15
			// 
			this.ultraLabel15.Location = new System.Drawing.Point(8, 136);
			this.ultraLabel15.Name = "ultraLabel15";
			this.ultraLabel15.Size = new System.Drawing.Size(79, 16);
			this.ultraLabel15.TabIndex = 13;
			this.ultraLabel15.Text = "Due Date:";
			// 
			// txtTaskOMP
			// 
			this.txtTaskOMP.BackColor = System.Drawing.Color.Transparent;
			this.txtTaskOMP.Location = new System.Drawing.Point(8, 88);
			this.txtTaskOMP.Name = "txtTaskOMP";
			this.txtTaskOMP.Size = new System.Drawing.Size(136, 16);
			this.txtTaskOMP.TabIndex = 18;
			this.txtTaskOMP.Text = "<OMP>";
			// 
			// txtActivityOMP
			// 
			this.txtActivityOMP.BackColor = System.Drawing.Color.Transparent;
			this.txtActivityOMP.Location = new System.Drawing.Point(8, 88);
			this.txtActivityOMP.Name = "txtActivityOMP";
			this.txtActivityOMP.Size = new System.Drawing.Size(136, 16);
			this.txtActivityOMP.TabIndex = 17;
			this.txtActivityOMP.Text = "<OMP>";
			// 
			// ultraLabel8
			// 
			this.ultraLabel8.Location = new System.Drawing.Point(8, 152);
			this.ultraLabel8.Name = "ultraLabel8";
			this.ultraLabel8.Size = new System.Drawing.Size(79, 16);
			this.ultraLabel8.TabIndex = 16;
			this.ultraLabel8.Text = "On My Plate:";
			// 
			// btnUseActivity
			// 
			this.btnUseActivity.Location = new System.Drawing.Point(8, 112);
			this.btnUseActivity.Name = "btnUseActivity";
			this.btnUseActivity.Size = new System.Drawing.Size(136, 23);
			this.btnUseActivity.TabIndex = 19;
			this.btnUseActivity.Text = "Use the Activity";
			// 
			// btnUseTask
			// 
			this.btnUseTask.Location = new System.Drawing.Point(8, 112);
			this.btnUseTask.Name = "btnUseTask";
			this.btnUseTask.Size = new System.Drawing.Size(136, 23);
			this.btnUseTask.TabIndex = 20;
			this.btnUseTask.Text = "Use the Task";
			// 
			// chkApplyToRemaining
			// 
			this.chkApplyToRemaining.Location = new System.Drawing.Point(192, 216);
			this.chkApplyToRemaining.Name = "chkApplyToRemaining";
			this.chkApplyToRemaining.Size = new System.Drawing.Size(248, 20);
			this.chkApplyToRemaining.TabIndex = 21;
			this.chkApplyToRemaining.Text = "Apply my choice to all remaining conflicts";
			// 
			// btnSkip
			// 
			this.btnSkip.Location = new System.Drawing.Point(408, 176);
			this.btnSkip.Name = "btnSkip";
			this.btnSkip.Size = new System.Drawing.Size(136, 23);
			this.btnSkip.TabIndex = 22;
			this.btnSkip.Text = "Do nothing";
			// 
			// ultraGroupBox1
			// 
			appearance3.BackColor = System.Drawing.Color.WhiteSmoke;
			this.ultraGroupBox1.ContentAreaAppearance = appearance3;
			this.ultraGroupBox1.Controls.Add(this.txtActivityDueDate);
			this.ultraGroupBox1.Controls.Add(this.txtActivityDescription);
			this.ultraGroupBox1.Controls.Add(this.txtActivityImportance);
			this.ultraGroupBox1.Controls.Add(this.txtActivityOMP);
			this.ultraGroupBox1.Controls.Add(this.btnUseActivity);
			this.ultraGroupBox1.Controls.Add(this.txtActivityStatus);
			appearance4.Image = ((object)(resources.GetObject("appearance4.Image")));
			this.ultraGroupBox1.HeaderAppearance = appearance4;
			this.ultraGroupBox1.Location = new System.Drawing.Point(80, 64);
			this.ultraGroupBox1.Name = "ultraGroupBox1";
			this.ultraGroupBox1.Size = new System.Drawing.Size(152, 144);
			this.ultraGroupBox1.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.ultraGroupBox1.TabIndex = 23;
			this.ultraGroupBox1.Text = "Accomplice Activity";
			// 
			// ultraGroupBox2
			// 
			appearance5.BackColor = System.Drawing.Color.WhiteSmoke;
			this.ultraGroupBox2.ContentAreaAppearance = appearance5;
			this.ultraGroupBox2.Controls.Add(this.txtTaskDescription);
			this.ultraGroupBox2.Controls.Add(this.txtTaskStatus);
			this.ultraGroupBox2.Controls.Add(this.txtTaskImportance);
			this.ultraGroupBox2.Controls.Add(this.txtTaskOMP);
			this.ultraGroupBox2.Controls.Add(this.txtTaskDueDate);
			this.ultraGroupBox2.Controls.Add(this.btnUseTask);
			appearance6.Image = ((object)(resources.GetObject("appearance6.Image")));
			this.ultraGroupBox2.HeaderAppearance = appearance6;
			this.ultraGroupBox2.Location = new System.Drawing.Point(240, 64);
			this.ultraGroupBox2.Name = "ultraGroupBox2";
			this.ultraGroupBox2.Size = new System.Drawing.Size(152, 144);
			this.ultraGroupBox2.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.ultraGroupBox2.TabIndex = 24;
			this.ultraGroupBox2.Text = "Outlook Task";
			// 
			// SyncTasksResolutionDialog
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(560, 246);
			this.ControlBox = false;
			this.Controls.Add(this.ultraGroupBox2);
			this.Controls.Add(this.ultraGroupBox1);
			this.Controls.Add(this.btnSkip);
			this.Controls.Add(this.chkApplyToRemaining);
			this.Controls.Add(this.ultraLabel8);
			this.Controls.Add(this.ultraLabel15);
			this.Controls.Add(this.ultraLabel12);
			this.Controls.Add(this.ultraLabel9);
			this.Controls.Add(this.ultraLabel5);
			this.Controls.Add(this.ultraLabel2);
			this.Controls.Add(this.ultraLabel1);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "SyncTasksResolutionDialog";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Resolve Activity-Task Sync Conflict";
			((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).EndInit();
			this.ultraGroupBox1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox2)).EndInit();
			this.ultraGroupBox2.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Stores the choice before closing, so Resolution holds it once the form has closed.
		/// </summary>
		private void btnUseActivity_Click(object sender, EventArgs e)
		{
			this.resolution = OutlookCommunicator.ActivityConflictResolution.UseActivity;
			this.Close();
		}

		private void btnUseTask_Click(object sender, EventArgs e)
		{
			this.resolution = OutlookCommunicator.ActivityConflictResolution.UseTask;
			this.Close();
		}

		/// <summary>
		/// Records Skip, which the caller can tell apart from Unknown.
		/// </summary>
		private void btnSkip_Click(object sender, EventArgs e)
		{
			this.resolution = OutlookCommunicator.ActivityConflictResolution.Skip;
			this.Close();
		}
	}
}
