/*
 * Shows a feedback form that lets the user pick a feedback type, type a message and send it to the
 * server, to the clipboard or to a new email. The option set drives Init, which fills the
 * read-only diagnostics box only for the "Bug" type. GetInternalInfo builds that text from the
 * selected activity, every setting and the tail of the log file. GetAllFeedback joins the type,
 * the message and the diagnostics, and all three delivery handlers use it. Closing is cancelled,
 * so the form is only hidden and the same instance is reused.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Diagnostics;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.IO;

namespace Solnotec
{
	public class UserFeedback : System.Windows.Forms.Form
	{
		private Infragistics.Win.UltraWinEditors.UltraOptionSet optFeedbackType;
		private Infragistics.Win.Misc.UltraLabel ultraLabel1;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor txtFeedback;
		private Infragistics.Win.Misc.UltraLabel ultraLabel2;
		/// <summary>
		/// Read-only diagnostics box; it is filled only by GetInternalInfo, and the send handlers
		/// include whatever it holds.
		/// </summary>
		private Infragistics.Win.UltraWinEditors.UltraTextEditor txtInternal;
		private Infragistics.Win.Misc.UltraButton btnCancel;
        private Infragistics.Win.Misc.UltraLabel ultraLabel4;
		private Infragistics.Win.Misc.UltraLabel lblCopyToClipboard;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkIncludeLastActivity;
		private Infragistics.Win.Misc.UltraLabel lblInternal;
		private Infragistics.Win.Misc.UltraLabel ultraLabel3;
        private Infragistics.Win.Misc.UltraButton btnSendToServer;
		private Infragistics.Win.Misc.UltraLabel lblCopyToEmail;
        private Infragistics.Win.UltraWinToolTip.UltraToolTipManager toolTipManager;
		private System.ComponentModel.IContainer components;

		public UserFeedback()
		{
			// Init is not called here, so txtInternal keeps its placeholder text until Init or a
			// change handler runs.
			this.InitializeComponent();
		}

		public void Init()
		{
			// The option's data value ("Bug", "Feature" or "Comment") is switched on, not its
			// display text.
			switch (this.optFeedbackType.Value.ToString())
			{
				case "Bug":
					this.txtInternal.Value = GetInternalInfo();
					this.chkIncludeLastActivity.Enabled = true;
					this.lblInternal.Enabled = true;
					break;
				default:
					this.txtInternal.Value = "";
					this.chkIncludeLastActivity.Enabled = false;
					this.lblInternal.Enabled = false;
					break;
			}
			// Focus and select-all let the user start typing over any earlier message at once.
			this.txtFeedback.Focus();
			this.txtFeedback.SelectAll();
		}

		protected override void Dispose( bool disposing )
		{
			if ( disposing )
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
            Infragistics.Win.ValueListItem valueListItem1 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem2 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem3 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolTip.UltraToolTipInfo ultraToolTipInfo1 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo("This will submit your feedback directly to our Support team, as long as you are online.", Infragistics.Win.ToolTipImage.Default, null, Infragistics.Win.DefaultableBoolean.Default);
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolTip.UltraToolTipInfo ultraToolTipInfo2 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo("This will open your default email program to submit feedback by email.", Infragistics.Win.ToolTipImage.Default, null, Infragistics.Win.DefaultableBoolean.Default);
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolTip.UltraToolTipInfo ultraToolTipInfo3 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo("This will copy your feedback information to the clipboard, so you can paste it into a file or email message.", Infragistics.Win.ToolTipImage.Default, null, Infragistics.Win.DefaultableBoolean.Default);
            Infragistics.Win.UltraWinToolTip.UltraToolTipInfo ultraToolTipInfo4 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo("If the problem might relate to a specific Activity, please select that activity first, then launch this feedback form again.", Infragistics.Win.ToolTipImage.Default, null, Infragistics.Win.DefaultableBoolean.Default);
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(UserFeedback));
            this.optFeedbackType = new Infragistics.Win.UltraWinEditors.UltraOptionSet();
            this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            this.txtFeedback = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
            this.lblInternal = new Infragistics.Win.Misc.UltraLabel();
            this.txtInternal = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.btnSendToServer = new Infragistics.Win.Misc.UltraButton();
            this.btnCancel = new Infragistics.Win.Misc.UltraButton();
            this.lblCopyToEmail = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel4 = new Infragistics.Win.Misc.UltraLabel();
            this.lblCopyToClipboard = new Infragistics.Win.Misc.UltraLabel();
            this.chkIncludeLastActivity = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.ultraLabel3 = new Infragistics.Win.Misc.UltraLabel();
            this.toolTipManager = new Infragistics.Win.UltraWinToolTip.UltraToolTipManager(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.optFeedbackType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtFeedback)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtInternal)).BeginInit();
            this.SuspendLayout();
            // 
            // optFeedbackType
            // 
            this.optFeedbackType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.optFeedbackType.BackColor = System.Drawing.Color.Transparent;
            this.optFeedbackType.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            this.optFeedbackType.CheckedIndex = 0;
            valueListItem1.DataValue = "Bug";
            valueListItem1.DisplayText = "Problem Report (please tell us what steps led to the problem)";
            valueListItem2.DataValue = "Feature";
            valueListItem2.DisplayText = "Feature Request";
            valueListItem3.DataValue = "Comment";
            valueListItem3.DisplayText = "Comment";
            this.optFeedbackType.Items.Add(valueListItem1);
            this.optFeedbackType.Items.Add(valueListItem2);
            this.optFeedbackType.Items.Add(valueListItem3);
            this.optFeedbackType.ItemSpacingVertical = 5;
            this.optFeedbackType.Location = new System.Drawing.Point(40, 40);
            this.optFeedbackType.Name = "optFeedbackType";
            this.optFeedbackType.Size = new System.Drawing.Size(448, 64);
            this.optFeedbackType.TabIndex = 0;
            this.optFeedbackType.Text = "Problem Report (please tell us what steps led to the problem)";
            this.optFeedbackType.ValueChanged += new System.EventHandler(this.optFeedbackType_ValueChanged);
            // 
            // ultraLabel1
            // 
            this.ultraLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ultraLabel1.Location = new System.Drawing.Point(12, 16);
            this.ultraLabel1.Name = "ultraLabel1";
            this.ultraLabel1.Size = new System.Drawing.Size(472, 23);
            this.ultraLabel1.TabIndex = 1;
            this.ultraLabel1.Text = "Please select the type of feedback you would like to give:";
            // 
            // txtFeedback
            // 
            this.txtFeedback.AcceptsReturn = true;
            this.txtFeedback.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtFeedback.Location = new System.Drawing.Point(32, 136);
            this.txtFeedback.Multiline = true;
            this.txtFeedback.Name = "txtFeedback";
            this.txtFeedback.Scrollbars = System.Windows.Forms.ScrollBars.Both;
            this.txtFeedback.Size = new System.Drawing.Size(456, 128);
            this.txtFeedback.TabIndex = 2;
            // 
            // ultraLabel2
            // 
            this.ultraLabel2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ultraLabel2.Location = new System.Drawing.Point(12, 112);
            this.ultraLabel2.Name = "ultraLabel2";
            this.ultraLabel2.Size = new System.Drawing.Size(472, 23);
            this.ultraLabel2.TabIndex = 3;
            this.ultraLabel2.Text = "Please give us your feedback:";
            // 
            // lblInternal
            // 
            this.lblInternal.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblInternal.Location = new System.Drawing.Point(12, 280);
            this.lblInternal.Name = "lblInternal";
            this.lblInternal.Size = new System.Drawing.Size(472, 23);
            this.lblInternal.TabIndex = 5;
            this.lblInternal.Text = "Internal information to help us diagnose the problem: (Only for Problem Reports)" +
                "";
            // 
            // txtInternal
            // 
            this.txtInternal.AcceptsReturn = true;
            this.txtInternal.AlwaysInEditMode = true;
            this.txtInternal.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            appearance1.ForeColor = System.Drawing.Color.Gray;
            this.txtInternal.Appearance = appearance1;
            this.txtInternal.AutoSize = false;
            this.txtInternal.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtInternal.Location = new System.Drawing.Point(32, 304);
            this.txtInternal.MaxLength = 1000000;
            this.txtInternal.Multiline = true;
            this.txtInternal.Name = "txtInternal";
            this.txtInternal.ReadOnly = true;
            this.txtInternal.Scrollbars = System.Windows.Forms.ScrollBars.Both;
            this.txtInternal.ShowOverflowIndicator = true;
            this.txtInternal.Size = new System.Drawing.Size(456, 96);
            this.txtInternal.TabIndex = 4;
            this.txtInternal.Text = "<internal information>";
            this.txtInternal.WordWrap = false;
            // 
            // btnSendToServer
            // 
            this.btnSendToServer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSendToServer.Location = new System.Drawing.Point(312, 472);
            this.btnSendToServer.Name = "btnSendToServer";
            this.btnSendToServer.Size = new System.Drawing.Size(176, 23);
            this.btnSendToServer.TabIndex = 6;
            this.btnSendToServer.Text = "Submit to Accomplice Support";
            ultraToolTipInfo1.ToolTipText = "This will submit your feedback directly to our Support team, as long as you are o" +
                "nline.";
            this.toolTipManager.SetUltraToolTip(this.btnSendToServer, ultraToolTipInfo1);
            this.btnSendToServer.Click += new System.EventHandler(this.btnSendToServer_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.Location = new System.Drawing.Point(414, 504);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.TabIndex = 7;
            this.btnCancel.Text = "Close";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // lblCopyToEmail
            // 
            this.lblCopyToEmail.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            appearance2.ForeColor = System.Drawing.Color.RoyalBlue;
            this.lblCopyToEmail.Appearance = appearance2;
            appearance3.FontData.UnderlineAsString = "True";
            this.lblCopyToEmail.HotTrackAppearance = appearance3;
            this.lblCopyToEmail.Location = new System.Drawing.Point(32, 492);
            this.lblCopyToEmail.Name = "lblCopyToEmail";
            this.lblCopyToEmail.Size = new System.Drawing.Size(200, 16);
            this.lblCopyToEmail.TabIndex = 8;
            this.lblCopyToEmail.Text = "Copy to a new email message";
            ultraToolTipInfo2.ToolTipText = "This will open your default email program to submit feedback by email.";
            this.toolTipManager.SetUltraToolTip(this.lblCopyToEmail, ultraToolTipInfo2);
            this.lblCopyToEmail.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.lblCopyToEmail.Click += new System.EventHandler(this.lblCopyToEmail_Click);
            // 
            // ultraLabel4
            // 
            this.ultraLabel4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.ultraLabel4.Location = new System.Drawing.Point(12, 476);
            this.ultraLabel4.Name = "ultraLabel4";
            this.ultraLabel4.Size = new System.Drawing.Size(192, 16);
            this.ultraLabel4.TabIndex = 9;
            this.ultraLabel4.Text = "Other delivery options:";
            // 
            // lblCopyToClipboard
            // 
            this.lblCopyToClipboard.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            appearance5.ForeColor = System.Drawing.Color.RoyalBlue;
            this.lblCopyToClipboard.Appearance = appearance5;
            appearance6.FontData.UnderlineAsString = "True";
            this.lblCopyToClipboard.HotTrackAppearance = appearance6;
            this.lblCopyToClipboard.Location = new System.Drawing.Point(32, 508);
            this.lblCopyToClipboard.Name = "lblCopyToClipboard";
            this.lblCopyToClipboard.Size = new System.Drawing.Size(200, 16);
            this.lblCopyToClipboard.TabIndex = 10;
            this.lblCopyToClipboard.Text = "Copy to the clipboard";
            ultraToolTipInfo3.ToolTipText = "This will copy your feedback information to the clipboard, so you can paste it in" +
                "to a file or email message.";
            this.toolTipManager.SetUltraToolTip(this.lblCopyToClipboard, ultraToolTipInfo3);
            this.lblCopyToClipboard.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.lblCopyToClipboard.Click += new System.EventHandler(this.lblCopyToClipboard_Click);
            // 
            // chkIncludeLastActivity
            // 
            this.chkIncludeLastActivity.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.chkIncludeLastActivity.Checked = true;
            this.chkIncludeLastActivity.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkIncludeLastActivity.Location = new System.Drawing.Point(32, 400);
            this.chkIncludeLastActivity.Name = "chkIncludeLastActivity";
            this.chkIncludeLastActivity.Size = new System.Drawing.Size(456, 20);
            this.chkIncludeLastActivity.TabIndex = 11;
            this.chkIncludeLastActivity.Text = "Include information about the last selected Activity";
            ultraToolTipInfo4.ToolTipText = "If the problem might relate to a specific Activity, please select that activity f" +
                "irst, then launch this feedback form again.";
            this.toolTipManager.SetUltraToolTip(this.chkIncludeLastActivity, ultraToolTipInfo4);
            this.chkIncludeLastActivity.CheckedChanged += new System.EventHandler(this.chkIncludeLastActivity_CheckedChanged);
            // 
            // ultraLabel3
            // 
            this.ultraLabel3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            appearance7.TextHAlignAsString = "Center";
            appearance7.TextVAlignAsString = "Middle";
            this.ultraLabel3.Appearance = appearance7;
            this.ultraLabel3.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.Etched;
            this.ultraLabel3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ultraLabel3.Location = new System.Drawing.Point(48, 432);
            this.ultraLabel3.Name = "ultraLabel3";
            this.ultraLabel3.Size = new System.Drawing.Size(416, 24);
            this.ultraLabel3.TabIndex = 12;
            this.ultraLabel3.Text = "Your privacy is important to us. Only the information shown above will be sent.";
            // 
            // toolTipManager
            // 
            this.toolTipManager.ContainingControl = this;
            this.toolTipManager.DisplayStyle = Infragistics.Win.ToolTipDisplayStyle.Standard;
            // 
            // UserFeedback
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            this.ClientSize = new System.Drawing.Size(504, 542);
            this.Controls.Add(this.ultraLabel3);
            this.Controls.Add(this.chkIncludeLastActivity);
            this.Controls.Add(this.lblCopyToClipboard);
            this.Controls.Add(this.ultraLabel4);
            this.Controls.Add(this.lblCopyToEmail);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSendToServer);
            this.Controls.Add(this.lblInternal);
            this.Controls.Add(this.txtInternal);
            this.Controls.Add(this.ultraLabel2);
            this.Controls.Add(this.txtFeedback);
            this.Controls.Add(this.ultraLabel1);
            this.Controls.Add(this.optFeedbackType);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "UserFeedback";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Accomplice User Feedback";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.UserFeedback_Closing);
            ((System.ComponentModel.ISupportInitialize)(this.optFeedbackType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtFeedback)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtInternal)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

		private string GetInternalInfo()
		{
			StringBuilder info = new StringBuilder();
			// The activity section is added only when the box is checked and the row exists, so
			// unchecking the box drops it on the next rebuild.
			Controller.InheritedActivity selectedActivity = App.MainForm.SelectedActivity;

			if ( this.chkIncludeLastActivity.Checked && Util.IsRowThere ( selectedActivity ) )
			{
				info.AppendFormat ( "Last selected activity: '{0}'\r\n\r\n", selectedActivity.Name );
				GetActivityInfo ( info, selectedActivity );
				info.Append ( "\r\n\r\n" );
			}

			info.Append ( "Your settings: (preferences, defaults, etc.)\r\n\r\n" );
			GetSettingsInfo ( info );
			info.Append ( "\r\n\r\n" );

			info.Append ( "Last 100 lines of your log file: (program errors and system activity)\r\n\r\n" );
			GetLogInfo ( info );
			info.Append ( "\r\n\r\n" );

			return info.ToString();
		}

		private void GetSettingsInfo( StringBuilder sb )
		{
			foreach ( Controller.InheritedSetting setting in App.Controller.Settings )
			{
				sb.AppendFormat ( "{0}: ", setting.SettingsName.Trim() );
				if ( !setting.IsStringValueNull() && setting.StringValue != "" )
				{
					if ( setting.SettingsName == "IdentityToken" )
					{
						// Only the first eight characters of the identity token are shown,
						// followed by "...".
						sb.Append ( setting.StringValue.Substring ( 0, 8 ) + "..." );
					}
					else
					{
						sb.Append ( setting.StringValue.Trim() );
					}
				}
				else if ( !setting.IsIntValueNull() && setting.IntValue != 0 )
				{
					sb.AppendFormat ( "{0} [int]", setting.IntValue.ToString() );
				}
				sb.Append ( "\r\n" );
			}
		}

		private void GetLogInfo( StringBuilder sb )
		{
			string logFile = App.LogFileName;
			if ( File.Exists ( logFile ) )
			{
				// Flushing first puts the latest trace entries on disk before the tail is read.
				App.Tracer.Flush();
				// ReadWrite sharing lets the file be opened while the tracer still holds it for
				// writing.
				FileStream stream = new FileStream ( logFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite );
				if ( stream.CanRead && stream.CanSeek )
				{
					// This is a byte count, not a line count. For a 20000-byte log the read starts
					// at byte 12000.
					long offset = 8000;

					if ( stream.Length < offset )
					{
						stream.Seek ( 0, SeekOrigin.Begin );
					}
					else
					{
						stream.Seek ( -offset, SeekOrigin.End );
					}
					int input = 0;
					// Bytes are skipped up to and including the first newline, or to end of file,
					// so a line cut off at the seek point is dropped.
					while ( input != -1 && input != '\n' )
					{
						input = stream.ReadByte();
					}
					byte[] bytes = new byte[ stream.Length - stream.Position ];
					stream.Read ( bytes, 0, bytes.Length );
					sb.Append ( System.Text.Encoding.UTF8.GetString ( bytes ) );
				}
				stream.Close();
			}
		}

		private void GetActivityInfo( StringBuilder sb, Controller.InheritedActivity activity )
		{
			ActivityDiagnostics activityDiag = new ActivityDiagnostics ( activity );
			activityDiag.AppendToStringBuilder ( sb );
		}

		private string GetAllFeedback()
		{
			// Text gives the display wording of the chosen type, for example "Feature Request",
			// not its data value.
			string feedbackType = this.optFeedbackType.Text;
			string feedback = this.txtFeedback.Text.Trim();
			string internalInfo = this.txtInternal.Text.Trim();
			// When the diagnostics are empty, for example for a Comment, the separator line is
			// left out.
			if ( internalInfo == "" )
			{
				return String.Format ( "{0}:\r\n\r\n{1}", feedbackType, feedback );
			}
			return String.Format ( "{0}:\r\n\r\n{1}\r\n\r\n------------\r\n{2}", feedbackType, feedback, internalInfo );
		}

		private void optFeedbackType_ValueChanged( object sender, EventArgs e )
		{
			this.Init();
		}

		private void chkIncludeLastActivity_CheckedChanged( object sender, EventArgs e )
		{
			// Rebuilding the text adds or removes the activity section when the box is toggled.
			this.txtInternal.Value = GetInternalInfo();
		}

		private void btnCancel_Click( object sender, EventArgs e )
		{
			this.Hide();
		}

		private void lblCopyToClipboard_Click( object sender, EventArgs e )
		{
			// The second argument keeps the text on the clipboard after the application exits.
			Clipboard.SetDataObject ( GetAllFeedback(), true );
			MessageBox.Show ( this, "Your feedback has been copied to the clipboard. You can now paste it into any other application."
				, "Copy Feedback to Clipboard"
				, MessageBoxButtons.OK, MessageBoxIcon.Information );
			this.Hide();
		}

		private void btnSendToServer_Click( object sender, EventArgs e )
		{
			string result = App.Communicator.LogAtServer
				( AccompliceService.LogActionType.ClientFeedBack, "User Feedback:\r\n\r\n" + GetAllFeedback() );
			// A null or empty reply counts as failure. The form stays open so the user can pick
			// another delivery option.
			if ( result == null || result.Length == 0 )
			{
				MessageBox.Show ( this, "Your feedback could not be submitted online (an internet connection could not be established)."
					+ "\r\nPlease try one of the other delivery options on this form."
					, "Send Feedback to Accomplice Support"
					, MessageBoxButtons.OK, MessageBoxIcon.Warning );
				return;
			}
			MessageBox.Show ( this, "Your feedback has been submitted to Accomplice Support. Thank you!"
				, "Send Feedback to Accomplice Support"
				, MessageBoxButtons.OK, MessageBoxIcon.Information );
			this.Hide();
		}

		private void lblCopyToEmail_Click( object sender, EventArgs e )
		{
			// The text is copied to the clipboard rather than put in the link, and the user pastes
			// it into the message body.
			Clipboard.SetDataObject ( GetAllFeedback(), true );
			string moreText = this.txtInternal.Text == "" ? "" : " and internal system information";
			string message = String.Format ( "Your feedback{0} has been copied to the clipboard. Please paste it into the email message that should now open.", moreText );
			MessageBox.Show ( this, message, "Send Feedback by Email", MessageBoxButtons.OK, MessageBoxIcon.Information );
			string url = "mailto:support@helpdesk.example?subject=User Feedback on Accomplice version {0} from {1} {2} ({3})";
			url = string.Format ( url, Settings.FullVersion, App.Identity.FirstName, App.Identity.LastName, App.Identity.Email );
			// The form is hidden only when Util.StartProcess returns non-null, so the user can
			// retry if the email could not be opened.
			if ( Util.StartProcess ( url, "There was an error when trying to create a new email message with your default email software", "Send Feedback By Email" ) != null )
			{
				this.Hide();
			}
		}

		private void UserFeedback_Closing( object sender, CancelEventArgs e )
		{
			// don't actually close this form, just hide it.
			this.Hide();
			// Cancelling stops the close from disposing the form, so a later Show reuses this
			// instance with its state.
			e.Cancel = true;
		}

	}
}
