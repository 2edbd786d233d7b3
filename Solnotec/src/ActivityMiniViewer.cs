/*
 * A user control that shows a small summary card for an activity and its share: status,
 * importance, plate state, due date, progress, last change, role, acceptance and invitation state.
 * It can float as a top-level pop-up that stays on top, takes no focus and lets mouse input pass
 * through. The constructor builds a keyed set of appearances, one image per status, importance and
 * plate value. Init chooses which panels are visible and sets the control height, then fills the
 * labels and picks their appearances by key. ShowFloating detaches the window from its host and
 * shows it without activating it.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing
            ;
using System.ComponentModel
            ;
using System.Windows.Forms;
using Infragistics.Win;
namespace Solnotec
{
	public class ActivityMiniViewer : System.Windows.Forms.UserControl, IImageListProvider
	{
		#region Floating window tricks
		// Style constants to make the window a topmost tool window that doesn't steal activation
		private const int WS_EX_TOOLWINDOW = 0x00000080;
		private const int WS_EX_NOACTIVATE = 0x08000000;
		private const int WS_EX_TOPMOST = 0x00000008;

		// Hit-test constants for letting mouse input pass through this window
		const int WM_NCHITTEST = 0x0084;
		/// <summary>
		/// Returning this for every hit test means clicks and hovers fall through, so the pop-up
		/// never receives mouse input itself.
		/// </summary>
		const int HTTRANSPARENT = -1;

		/// <summary>
		/// Reparents at the Win32 level, outside the WinForms control tree; ShowFloating passes a
		/// zero parent.
		/// </summary>
		[DllImport("user32")]
		static extern int SetParent(IntPtr hWndChild, IntPtr hWndNewParent);

		[DllImport("user32")]
		static extern int ShowWindow(IntPtr hWnd, int nCmdShow);

		/// <summary>
		/// WinForms reads this when it creates the handle, so these styles apply to every handle
		/// the control gets, including one that is recreated.
		/// </summary>
		protected override CreateParams CreateParams {
			get
			{
				CreateParams cp = base.CreateParams;
				// Together these keep the pop-up above other windows, out of the taskbar, and from
				// taking focus from the window under the mouse.
				cp.ExStyle |= WS_EX_TOOLWINDOW | WS_EX_TOPMOST | WS_EX_NOACTIVATE;

				// Don't use this Parent property, it doesn't change the window parent properly, from Win32 POV
				cp.Parent = IntPtr.Zero;
				return cp;
			}
		}

		/// <summary>
		/// The handle must exist before SetParent and ShowWindow run, because both act on the raw
		/// window. Reparenting comes before showing, so the window first appears as a top-level
		/// pop-up and not inside the host.
		/// </summary>
		public void ShowFloating()
		{
			// This sequence is important!
			if (Handle == IntPtr.Zero)
				CreateControl();
			// Passing a zero parent handle makes the control a top-level window again, so it can
			// float outside its host form.
			SetParent(Handle, IntPtr.Zero);
			// ShowWindow is called directly because the control is no longer in a parent's control
			// tree once reparented.
			ShowWindow(Handle, 4);	// SW_SHOWNOACTIVATE
		}

		/// <summary>
		/// All other messages take the normal path, so painting and sizing still work.
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			// Report the control as transparent to hit testing so mouse input goes to the windows below
			if (m.Msg == WM_NCHITTEST)
				m.Result = (IntPtr)HTTRANSPARENT;
			else
				base.WndProc (ref m);
		}
		#endregion

		/// <summary>
		/// Filled in the constructor and read by Init through the keys status&lt;n&gt;,
		/// importance&lt;n&gt;, omp0, omp1 and omp_snoozed, where n is the numeric enum value.
		/// </summary>
		private Infragistics.Win.AppearancesCollection appearances;
		/// <summary>
		/// Created in the constructor with no images added in this class, and exposed through
		/// ImageList for IImageListProvider.
		/// </summary>
		private System.Windows.Forms.ImageList imageList;
		private Infragistics.Win.Misc.UltraLabel ultraLabel4;
		private Infragistics.Win.Misc.UltraLabel lblImportance;
		private Infragistics.Win.Misc.UltraLabel lblOMP;
		private Infragistics.Win.Misc.UltraLabel ultraLabel5;
		private Infragistics.Win.Misc.UltraLabel lblDue;
		private Infragistics.Win.Misc.UltraLabel ultraLabel6;
		private Infragistics.Win.Misc.UltraLabel lblComments;
		private Infragistics.Win.Misc.UltraLabel ultraLabel7;
		private Infragistics.Win.Misc.UltraLabel lblModified;
		private Infragistics.Win.Misc.UltraLabel ultraLabel8;
		private Infragistics.Win.Misc.UltraLabel lblRole;
		private Infragistics.Win.Misc.UltraLabel ultraLabel9;
		private Infragistics.Win.Misc.UltraLabel lblAcceptance;
		private Infragistics.Win.Misc.UltraLabel ultraLabel10;
		/// <summary>
		/// Its header text carries the activity name, which Init can prefix with the contact's
		/// alias.
		/// </summary>
		private Infragistics.Win.Misc.UltraGroupBox groupBox;
        private Infragistics.Win.Misc.UltraLabel ultraLabel2;
		private Infragistics.Win.Misc.UltraLabel lblStatus;
		/// <summary>
		/// Its height of 56 is part of the height arithmetic in Init.
		/// </summary>
		private System.Windows.Forms.Panel panelSharing;
		/// <summary>
		/// Sits at y 40 and is 120 high; Init's height arithmetic depends on both values.
		/// </summary>
		private System.Windows.Forms.Panel panelActivity;
		/// <summary>
		/// Only the case where both share and activity are null shows this label.
		/// </summary>
		private Infragistics.Win.Misc.UltraLabel lblNotShared;
		private Infragistics.Win.Misc.UltraLabel lblInvitationStatus;

		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Appearances are added after InitializeComponent, so the labels already exist when Init
		/// later assigns them. For example, an importance value of 3 gets the key importance3 and
		/// an image file named from its enum name in lower case.
		/// </summary>
		public ActivityMiniViewer()
		{
			InitializeComponent();

			imageList = new ImageList();
			appearances = new Infragistics.Win.AppearancesCollection(this);
			Infragistics.Win.Appearance appearance;
			// One appearance per enum value, keyed "status" or "importance" plus the numeric
			// value, with an image named after the lower-case enum name.
			foreach (int status in System.Enum.GetValues(typeof(Controller.Statuses)))
			{
				string statusName = Enum.GetName(typeof(Controller.Statuses), status);
				appearance = appearances.Add("status" + status);
				appearance.Image = Images.GetBitmap(string.Format("ActivitiesList.status_16x16_{0}.bmp", statusName.ToLower()));
			}
			foreach (int importance in System.Enum.GetValues(typeof(Controller.Importances)))
			{
				string importanceName = Enum.GetName(typeof(Controller.Importances), importance);
				appearance = appearances.Add("importance" + importance);
				appearance.Image = Images.GetBitmap(string.Format("ActivitiesList.importance_{0}.bmp", importanceName.ToLower()));
			}
			// Keys omp0 and omp1 are looked up from the OnMyPlate value; omp_snoozed is used when
			// the activity is snoozed.
			appearance = appearances.Add("omp0");
			appearance.Image = Images.GetBitmap("ActivitiesList.offmyplate.bmp");
			appearance = appearances.Add("omp1");
			appearance.Image = Images.GetBitmap("ActivitiesList.onmyplate.bmp");
			appearance = appearances.Add("omp_snoozed");
			appearance.Image = Images.GetBitmap("snoozed.bmp");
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

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance20 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance21 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance28 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance29 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance30 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance31 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance36 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance53 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance54 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance55 = new Infragistics.Win.Appearance();

			this.groupBox = new Infragistics.Win.Misc.UltraGroupBox();
			this.panelActivity = new System.Windows.Forms.Panel();
			this.lblNotShared = new Infragistics.Win.Misc.UltraLabel();
			this.panelSharing = new System.Windows.Forms.Panel();
			this.lblInvitationStatus = new Infragistics.Win.Misc.UltraLabel();
			this.lblRole = new Infragistics.Win.Misc.UltraLabel();
			this.ultraLabel10 = new Infragistics.Win.Misc.UltraLabel();
			this.ultraLabel9 = new Infragistics.Win.Misc.UltraLabel();
			this.lblAcceptance = new Infragistics.Win.Misc.UltraLabel();
			this.lblModified = new Infragistics.Win.Misc.UltraLabel();
			this.ultraLabel5 = new Infragistics.Win.Misc.UltraLabel();
			this.ultraLabel8 = new Infragistics.Win.Misc.UltraLabel();
			this.lblComments = new Infragistics.Win.Misc.UltraLabel();
			this.lblImportance = new Infragistics.Win.Misc.UltraLabel();
			this.ultraLabel7 = new Infragistics.Win.Misc.UltraLabel();
			this.lblDue = new Infragistics.Win.Misc.UltraLabel();
			this.ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
			this.ultraLabel4 = new Infragistics.Win.Misc.UltraLabel();
			this.lblStatus = new Infragistics.Win.Misc.UltraLabel();
			this.ultraLabel6 = new Infragistics.Win.Misc.UltraLabel();
			this.lblOMP = new Infragistics.Win.Misc.UltraLabel();
			((System.ComponentModel.ISupportInitialize)(this.groupBox)).BeginInit();
			this.groupBox.SuspendLayout();
			this.panelSharing.SuspendLayout();
			this.panelActivity.SuspendLayout();
			this.SuspendLayout();
			//
			// groupBox
			//
			this.groupBox.BackColor = System.Drawing.Color.White;
			appearance1.BackColor = System.Drawing.SystemColors.Info;
			appearance1.BorderColor = System.Drawing.SystemColors.Desktop;
			this.groupBox.ContentAreaAppearance = appearance1;
			this.groupBox.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.Rounded4Thick;
			this.groupBox.Controls.Add(this.panelActivity);
			this.groupBox.Controls.Add(this.panelSharing);
			this.groupBox.Controls.Add(this.lblNotShared);
			this.groupBox.Dock = System.Windows.Forms.DockStyle.Fill;
			appearance2.BackColor = System.Drawing.Color.Transparent;
			appearance2.FontData.BoldAsString = "True";
			this.groupBox.HeaderAppearance = appearance2;
			this.groupBox.HeaderPosition = Infragistics.Win.Misc.GroupBoxHeaderPosition.TopInsideBorder;
			this.groupBox.Location = new System.Drawing.Point(0, 0);
			this.groupBox.Name = "groupBox";
			this.groupBox.Size = new System.Drawing.Size(360, 236);
			this.groupBox.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.groupBox.TabIndex = 0;
			this.groupBox.Text = "<owner>";
			//
			// panelActivity
			//
			this.panelActivity.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.panelActivity.BackColor = System.Drawing.SystemColors.Info;
			this.panelActivity.Controls.Add(this.lblModified);
			this.panelActivity.Controls.Add(this.ultraLabel5);
			this.panelActivity.Controls.Add(this.ultraLabel8);
			this.panelActivity.Controls.Add(this.lblComments);
			this.panelActivity.Controls.Add(this.lblImportance);
			this.panelActivity.Controls.Add(this.ultraLabel7);
			this.panelActivity.Controls.Add(this.lblDue);
			this.panelActivity.Controls.Add(this.ultraLabel2);
			this.panelActivity.Controls.Add(this.ultraLabel4);
			this.panelActivity.Controls.Add(this.lblStatus);
			this.panelActivity.Controls.Add(this.ultraLabel6);
			this.panelActivity.Controls.Add(this.lblOMP);
			this.panelActivity.Location = new System.Drawing.Point(3, 40);
			this.panelActivity.Name = "panelActivity";
			this.panelActivity.Size = new System.Drawing.Size(354, 120);
			this.panelActivity.TabIndex = 21;
			//
			// lblNotShared
			//
			this.lblNotShared.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblNotShared.Location = new System.Drawing.Point(32, 32);
			this.lblNotShared.Name = "lblNotShared";
			this.lblNotShared.Size = new System.Drawing.Size(296, 75);
			this.lblNotShared.TabIndex = 22;
			this.lblNotShared.Text = "Not shared";
            this.lblNotShared.Visible = false;
			//
			// panelSharing
			//
			this.panelSharing.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.panelSharing.BackColor = System.Drawing.SystemColors.Info;
			this.panelSharing.Controls.Add(this.lblInvitationStatus);
			this.panelSharing.Controls.Add(this.lblRole);
			this.panelSharing.Controls.Add(this.ultraLabel10);
			this.panelSharing.Controls.Add(this.ultraLabel9);
			this.panelSharing.Controls.Add(this.lblAcceptance);
			this.panelSharing.Location = new System.Drawing.Point(3, 172);
			this.panelSharing.Name = "panelSharing";
			this.panelSharing.Size = new System.Drawing.Size(354, 56);
			this.panelSharing.TabIndex = 20;
			//
			// lblInvitationStatus
			//
			this.lblInvitationStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			appearance53.FontData.SizeInPoints = 8.25F;
			appearance53.ForeColor = System.Drawing.Color.Blue;
			this.lblInvitationStatus.Appearance = appearance53;
			this.lblInvitationStatus.BackColor = System.Drawing.Color.Transparent;
			this.lblInvitationStatus.Location = new System.Drawing.Point(32, 40);
			this.lblInvitationStatus.Name = "lblInvitationStatus";
			this.lblInvitationStatus.Size = new System.Drawing.Size(296, 16);
			this.lblInvitationStatus.TabIndex = 19;
			this.lblInvitationStatus.Text = "<Invitation Status>";
			//
			// lblRole
			//
			this.lblRole.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			appearance3.FontData.SizeInPoints = 8.25F;
			this.lblRole.Appearance = appearance3;
			this.lblRole.BackColor = System.Drawing.Color.Transparent;
			this.lblRole.Location = new System.Drawing.Point(88, 8);
			this.lblRole.Name = "lblRole";
			this.lblRole.Size = new System.Drawing.Size(298, 16);
			this.lblRole.TabIndex = 15;
			this.lblRole.Text = "<role>";
			//
			// ultraLabel10
			//
			appearance4.FontData.BoldAsString = "True";
			appearance4.FontData.SizeInPoints = 8.25F;
			this.ultraLabel10.Appearance = appearance4;
			this.ultraLabel10.BackColor = System.Drawing.Color.Transparent;
			this.ultraLabel10.Location = new System.Drawing.Point(8, 24);
			this.ultraLabel10.Name = "ultraLabel10";
			this.ultraLabel10.Size = new System.Drawing.Size(72, 16);
			this.ultraLabel10.TabIndex = 16;
			this.ultraLabel10.Text = "Acceptance:";
			//
			// ultraLabel9
			//
			appearance5.FontData.BoldAsString = "True";
			appearance5.FontData.SizeInPoints = 8.25F;
			this.ultraLabel9.Appearance = appearance5;
			this.ultraLabel9.BackColor = System.Drawing.Color.Transparent;
			this.ultraLabel9.Location = new System.Drawing.Point(8, 8);
			this.ultraLabel9.Name = "ultraLabel9";
			this.ultraLabel9.Size = new System.Drawing.Size(72, 16);
			this.ultraLabel9.TabIndex = 14;
			this.ultraLabel9.Text = "Role:";
			//
			// lblAcceptance
			//
			this.lblAcceptance.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			appearance14.FontData.SizeInPoints = 8.25F;
			this.lblAcceptance.Appearance = appearance14;
			this.lblAcceptance.BackColor = System.Drawing.Color.Transparent;
			this.lblAcceptance.Location = new System.Drawing.Point(88, 24);
			this.lblAcceptance.Name = "lblAcceptance";
			this.lblAcceptance.Size = new System.Drawing.Size(224, 16);
			this.lblAcceptance.TabIndex = 17;
			this.lblAcceptance.Text = "<acceptance>";
			//
			// lblModified
			//
			this.lblModified.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			appearance15.FontData.SizeInPoints = 8.25F;
			this.lblModified.Appearance = appearance15;
			this.lblModified.BackColor = System.Drawing.Color.Transparent;
			this.lblModified.Location = new System.Drawing.Point(88, 96);
			this.lblModified.Name = "lblModified";
			this.lblModified.Size = new System.Drawing.Size(450, 16);
			this.lblModified.TabIndex = 13;
			this.lblModified.Text = "<modifiedDate>";
			//
			// ultraLabel5
			//
			appearance17.FontData.BoldAsString = "True";
			appearance17.FontData.SizeInPoints = 8.25F;
			this.ultraLabel5.Appearance = appearance17;
			this.ultraLabel5.BackColor = System.Drawing.Color.Transparent;
			this.ultraLabel5.Location = new System.Drawing.Point(8, 40);
			this.ultraLabel5.Name = "ultraLabel5";
			this.ultraLabel5.Size = new System.Drawing.Size(72, 16);
			this.ultraLabel5.TabIndex = 6;
			this.ultraLabel5.Text = "Plate:";
			//
			// ultraLabel8
			//
			appearance18.FontData.BoldAsString = "True";
			appearance18.FontData.SizeInPoints = 8.25F;
			this.ultraLabel8.Appearance = appearance18;
			this.ultraLabel8.BackColor = System.Drawing.Color.Transparent;
			this.ultraLabel8.Location = new System.Drawing.Point(8, 96);
			this.ultraLabel8.Name = "ultraLabel8";
			this.ultraLabel8.Size = new System.Drawing.Size(72, 16);
			this.ultraLabel8.TabIndex = 12;
			this.ultraLabel8.Text = "Modified:";
			//
			// lblComments
			//
			this.lblComments.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			appearance20.FontData.SizeInPoints = 8.25F;
			this.lblComments.Appearance = appearance20;
			this.lblComments.BackColor = System.Drawing.Color.Transparent;
			this.lblComments.Location = new System.Drawing.Point(88, 80);
			this.lblComments.Name = "lblComments";
			this.lblComments.Size = new System.Drawing.Size(450, 16);
			this.lblComments.TabIndex = 11;
			this.lblComments.Text = "<Progress>";
			//
			// lblImportance
			//
			this.lblImportance.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			appearance21.FontData.SizeInPoints = 8.25F;
			this.lblImportance.Appearance = appearance21;
			this.lblImportance.BackColor = System.Drawing.Color.Transparent;
			this.lblImportance.Location = new System.Drawing.Point(88, 16);
			this.lblImportance.Name = "lblImportance";
			this.lblImportance.Size = new System.Drawing.Size(450, 16);
			this.lblImportance.TabIndex = 5;
			this.lblImportance.Text = "<importance>";
			//
			// ultraLabel7
			//
			appearance28.FontData.BoldAsString = "True";
			appearance28.FontData.SizeInPoints = 8.25F;
			this.ultraLabel7.Appearance = appearance28;
			this.ultraLabel7.BackColor = System.Drawing.Color.Transparent;
			this.ultraLabel7.Location = new System.Drawing.Point(8, 80);
			this.ultraLabel7.Name = "ultraLabel7";
			this.ultraLabel7.Size = new System.Drawing.Size(72, 16);
			this.ultraLabel7.TabIndex = 10;
			this.ultraLabel7.Text = "Progress:";
			//
			// lblDue
			//
			this.lblDue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			appearance30.FontData.SizeInPoints = 8.25F;
			this.lblDue.Appearance = appearance30;
			this.lblDue.BackColor = System.Drawing.Color.Transparent;
			this.lblDue.Location = new System.Drawing.Point(88, 56);
			this.lblDue.Name = "lblDue";
			this.lblDue.Size = new System.Drawing.Size(450, 16);
			this.lblDue.TabIndex = 9;
			this.lblDue.Text = "<dueDate>";
			//
			// ultraLabel2
			//
			appearance31.FontData.BoldAsString = "True";
			appearance31.FontData.SizeInPoints = 8.25F;
			this.ultraLabel2.Appearance = appearance31;
			this.ultraLabel2.BackColor = System.Drawing.Color.Transparent;
			this.ultraLabel2.Location = new System.Drawing.Point(8, 0);
			this.ultraLabel2.Name = "ultraLabel2";
			this.ultraLabel2.Size = new System.Drawing.Size(56, 16);
			this.ultraLabel2.TabIndex = 2;
			this.ultraLabel2.Text = "Status:";
			//
			// ultraLabel4
			//
			appearance36.FontData.BoldAsString = "True";
			appearance36.FontData.SizeInPoints = 8.25F;
			this.ultraLabel4.Appearance = appearance36;
			this.ultraLabel4.BackColor = System.Drawing.Color.Transparent;
			this.ultraLabel4.Location = new System.Drawing.Point(8, 16);
			this.ultraLabel4.Name = "ultraLabel4";
			this.ultraLabel4.Size = new System.Drawing.Size(72, 16);
			this.ultraLabel4.TabIndex = 4;
			this.ultraLabel4.Text = "Importance:";
			//
			// lblStatus
			//
			this.lblStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			appearance55.FontData.SizeInPoints = 8.25F;
			this.lblStatus.Appearance = appearance55;
			this.lblStatus.BackColor = System.Drawing.Color.Transparent;
			this.lblStatus.Location = new System.Drawing.Point(88, 0);
			this.lblStatus.Name = "lblStatus";
			this.lblStatus.Size = new System.Drawing.Size(450, 16);
			this.lblStatus.TabIndex = 3;
			this.lblStatus.Text = "<status>";
			//
			// ultraLabel6
			//
			appearance29.FontData.BoldAsString = "True";
			appearance29.FontData.SizeInPoints = 8.25F;
			this.ultraLabel6.Appearance = appearance29;
			this.ultraLabel6.BackColor = System.Drawing.Color.Transparent;
			this.ultraLabel6.Location = new System.Drawing.Point(8, 56);
			this.ultraLabel6.Name = "ultraLabel6";
			this.ultraLabel6.Size = new System.Drawing.Size(72, 16);
			this.ultraLabel6.TabIndex = 8;
			this.ultraLabel6.Text = "Due:";
			//
			// lblOMP
			//
			this.lblOMP.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			appearance54.FontData.SizeInPoints = 8.25F;
			this.lblOMP.Appearance = appearance54;
			this.lblOMP.BackColor = System.Drawing.Color.Transparent;
			this.lblOMP.Location = new System.Drawing.Point(88, 40);
			this.lblOMP.Name = "lblOMP";
			this.lblOMP.Size = new System.Drawing.Size(450, 16);
			this.lblOMP.TabIndex = 7;
			this.lblOMP.Text = "<IMG Snoozed until Saturday, December 31 2006>";
			//
			// ActivityMiniViewer
			//
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.groupBox);
			this.Name = "ActivityMiniViewer";
			this.Size = new System.Drawing.Size(360, 236);
			((System.ComponentModel.ISupportInitialize)(this.groupBox)).EndInit();
			this.groupBox.ResumeLayout(false);
			this.panelSharing.ResumeLayout(false);
			this.panelActivity.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		public System.Windows.Forms.ImageList ImageList
		{
			get
			{
				return imageList;
			}
		}

		/// <summary>
		/// Chooses one of three layouts by checking which of share and activity is null, then fills
		/// the labels of each visible panel. Height ends as 120 when both are null, 216 when both
		/// are given, 160 for an activity alone and 96 for a share alone. Contact is read only for
		/// its Id in the empty case and for its Alias when prefixNameWithOwner is true.
		/// </summary>
		internal void Init(Controller.InheritedContact contact, Controller.InheritedActivity activity, Controller.InheritedActivitiesShare share, Communicator.UserRegistrationType invitationStatus, bool prefixNameWithOwner)
		{
			Controller.InheritedActivity[] activities;
			// With neither a share nor an activity there is nothing to show, so only the
			// explanatory text is visible at a fixed height.
			if (share == null && activity == null)
			{
				groupBox.Text = "";
                lblNotShared.Visible = true;
                // The text depends on whether the contact is the current user or someone else.
                if (contact.Id == App.Identity.Id)
                {
                    lblNotShared.Text = "You have not yet sent a share request to anyone on this activity. To share, add people's email addresses or Accomplice aliases to the team.";
                }
                else
                {
                    lblNotShared.Text = "You have not yet confirmed sharing with this person. Click the OK button on the right to do so.";
                }
                panelSharing.Visible = false;
				panelActivity.Visible = false;
				// 120 is enough for the not-shared label, which starts at y 32 and is 75 high, so
				// it ends at 107.
				Height = 120;
				return;
			}

			// This block only prepares the layout for both being present; the two branches below
			// still run and fill the labels.
			if (share != null && activity != null)
			{
				// Full layout is both panels plus the 40 pixels above the activity panel, for
				// example 120 + 56 + 40 = 216.
				Height = panelActivity.Size.Height + panelSharing.Size.Height + 40;
				panelSharing.Visible = true;
				panelActivity.Visible = true;
				panelActivity.Top = 40;
                lblNotShared.Visible = false;
			}

			// Activity only: the sharing panel is hidden and the height covers just the activity
			// panel, 120 + 40 = 160.
			if (share == null)
			{
				// Activity is not null here, because the case where both are null has already
				// returned.
				groupBox.Text = activity.Name;
				panelSharing.Visible = false;
				Height = panelActivity.Size.Height + 40;
				lblAcceptance.Text = "Not Shared";
			}
			else
			{
				panelSharing.Visible = true;

				if (activity != null)
				{
					// With prefixNameWithOwner set, an alias a and a name n give the header "a's
					// Version: n".
					groupBox.Text = prefixNameWithOwner ? String.Format("{0}'s Version: {1}", contact.Alias, activity.Name) : activity.Name;
				}
				else
				{
					// With no activity given, the name is looked up from the current user's own
					// activity that shares the share's base id; if none matches, the header text
					// is left unchanged.
					activities = (Controller.InheritedActivity[])App.Controller.Activities.Select(String.Format("owner = {0} and activitybaseid = {1}", App.Identity.Id, share.ActivityBaseId));
				if (activities.Length > 0)
						groupBox.Text = prefixNameWithOwner ? String.Format("{0}'s Version: {1}", contact.Alias, activities[0].Name) : activities[0].Name;
				}
				// Share is not null in this branch, so the role text always comes from
				// RoleDescriptions indexed by RoleType.
				lblRole.Text = share == null ? "" : Controller.RoleDescriptions[share.RoleType];

				// Acceptance values 1 and 2 get sent and received icons; any other value clears
				// the icon.
				lblAcceptance.Text = Controller.AcceptanceDescriptions[share.Acceptance];
				if (share.Acceptance == (int)Controller.Acceptances.Sent)
					lblAcceptance.Appearance.Image = Images.GetBitmap("Sent.bmp");
				else if (share.Acceptance == (int)Controller.Acceptances.Received)
					lblAcceptance.Appearance.Image = Images.GetBitmap("Received.bmp");
				else
					lblAcceptance.Appearance.Image = null;

				// A share still at acceptance 0 that someone else started is shown as acceptance
				// 1, with the sent icon.
				if (share.Acceptance == (int)Controller.Acceptances.NotSent && share.Sharer != App.Identity.Id)
				{
					lblAcceptance.Text = Controller.AcceptanceDescriptions[(int)Controller.Acceptances.Sent];
					lblAcceptance.Appearance.Image = Images.GetBitmap("Sent.bmp");
				}

				// Only the Invited registration type produces text. Any other type clears the
				// label, which removes a message left by an earlier Init call.
				if (invitationStatus == Communicator.UserRegistrationType.Invited)
					lblInvitationStatus.Text = "You have invited this person to join Accomplice";
				else
					lblInvitationStatus.Text = "";

                lblNotShared.Visible = false;
			}

			// Share only: the activity panel is hidden and the height covers just the sharing
			// panel, 56 + 40 = 96.
			if (activity == null)
			{
				panelActivity.Visible = false;
				Height = panelSharing.Size.Height + 40;
			}
			else
			{
				panelActivity.Visible = true;
				panelActivity.Top = 40;
				// The description tables are indexed directly by the activity's numeric field
				// values.
				lblStatus.Text = Controller.StatusDescriptions[activity.Status];
				// The appearance keys are built from the numeric enum value, so they have to match
				// the "status"/"importance" names added in the constructor.
				lblStatus.Appearance = (Infragistics.Win.Appearance)this.appearances["status" + activity.Status];

				lblImportance.Text = Controller.ImportanceDescriptions[activity.Importance];
				lblImportance.Appearance = (Infragistics.Win.Appearance)this.appearances["importance" + activity.Importance];

				// A snoozed activity shows its plate date and the snoozed icon instead of the
				// on/off plate description.
				if (activity.Snoozed)
				{
					lblOMP.Text = string.Format("Snoozed until {0}", activity.OnMyPlateDate.ToLongDateString());
					lblOMP.Appearance = (Infragistics.Win.Appearance)this.appearances["omp_snoozed"];
				}
				else
				{
					lblOMP.Text = Controller.OnMyPlateDescriptions[activity.OnMyPlate];
					// The "omp" key only exists for 0 and 1, so OnMyPlate is expected to be one of
					// those values.
					lblOMP.Appearance = (Infragistics.Win.Appearance)this.appearances["omp" + activity.OnMyPlate];
				}

				// DueDate is read only when IsDueDateNull is false, so an unset date is never
				// formatted.
				lblDue.Text = activity.IsDueDateNull() ? "(no date set)" : activity.DueDate.ToLongDateString();
				// Italic marks the placeholder text used when there is no due date.
				lblDue.Appearance.FontData.Italic = activity.IsDueDateNull() ? DefaultableBoolean.True : DefaultableBoolean.False;

				// The activity comment fills the row captioned Progress, which shares y 80 with
				// it.
				lblComments.Text = activity.Comment;

				// The elapsed-days description is followed by the time of day of the last change.
				lblModified.Text = Date.ElapsedDaysLongDescription(activity.Modified, true) + " " + activity.Modified.ToShortTimeString();
                // This label is hidden on every path that shows a panel, so text from an earlier
                // empty-case call does not stay visible.
                lblNotShared.Visible = false;
            }
		}
	}
}
