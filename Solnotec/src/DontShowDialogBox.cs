/*
 * A modal message box with a "do not show this message again" checkbox, built as a WinForms Form
 * with Infragistics controls. Callers set Caption, Message, Buttons, DefaultButton, Icon and
 * CheckBoxVisible, then call Show or ShowDialog. Only at that point does ShowDialog measure the
 * message, size the form, place the controls and assign button texts and DialogResults. Clicking
 * any of the three buttons copies that button's DialogResult to the form and closes it.
 * DontShowAgain then reports the checkbox state, and the chosen icon is drawn in OnPaint rather
 * than hosted in a control.
 */
namespace Solnotec
{
	/// <summary>
	/// Summary description for DontShowDialogBox.
	/// </summary>
	public class DontShowDialogBox : System.Windows.Forms.Form
	{
        #region Private Variables

	    private Infragistics.Win.Misc.UltraLabel lblMessage;
	    private Infragistics.Win.Misc.UltraButton btn1;
	    private Infragistics.Win.Misc.UltraButton btn2;
	    private Infragistics.Win.Misc.UltraButton btn3;
	    private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkDontShow;
	    private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Stored by CheckBoxVisible and read by ShowDialog both for the size math and, at the very
        /// end, for the checkbox's actual visibility.
        /// </summary>
        private bool chkDontShowVisible = true;

        private System.Windows.Forms.MessageBoxButtons buttons = System.Windows.Forms.MessageBoxButtons.OK;
        private System.Windows.Forms.MessageBoxDefaultButton defButton = System.Windows.Forms.MessageBoxDefaultButton.Button1;
        private System.Windows.Forms.MessageBoxIcon icon = System.Windows.Forms.MessageBoxIcon.None;
        /// <summary>
        /// Set only by the Icon setter; when null, OnPaint draws nothing.
        /// </summary>
        private System.Drawing.Icon ico = null;
        /// <summary>
        /// Kept in step with buttons by the Buttons setter; the default of 1 matches the default
        /// OK. It drives form width and button placement.
        /// </summary>
        private int numButtons = 1;

        #endregion

        public DontShowDialogBox()
		{
			InitializeComponent();
        }

		/// <summary>
		/// Releases the designer container, if one was created, before the base form disposes.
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

        /// <summary>
        /// Designer defaults only; ShowDialog later overwrites the label size, every control
        /// position and every button text.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblMessage = new Infragistics.Win.Misc.UltraLabel();
            this.btn1 = new Infragistics.Win.Misc.UltraButton();
            this.btn2 = new Infragistics.Win.Misc.UltraButton();
            this.btn3 = new Infragistics.Win.Misc.UltraButton();
            this.chkDontShow = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.SuspendLayout();
            // 
            // lblMessage
            // 
            this.lblMessage.Location = new System.Drawing.Point(105, 16);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(133, 14);
            this.lblMessage.TabIndex = 0;
            this.lblMessage.Text = "Here goes the message...";
            this.lblMessage.UseMnemonic = false;
            // 
            // btn1
            // 
            this.btn1.Location = new System.Drawing.Point(59, 88);
            this.btn1.Name = "btn1";
            this.btn1.Size = new System.Drawing.Size(77, 23);
            this.btn1.TabIndex = 1;
            this.btn1.Text = "Abort";
            this.btn1.Click += new System.EventHandler(this.btn_Click);
            // 
            // btn2
            // 
            this.btn2.Location = new System.Drawing.Point(152, 88);
            this.btn2.Name = "btn2";
            this.btn2.Size = new System.Drawing.Size(72, 23);
            this.btn2.TabIndex = 2;
            this.btn2.Text = "Retry";
            this.btn2.Click += new System.EventHandler(this.btn_Click);
            // 
            // btn3
            // 
            this.btn3.Location = new System.Drawing.Point(240, 88);
            this.btn3.Name = "btn3";
            this.btn3.Size = new System.Drawing.Size(72, 23);
            this.btn3.TabIndex = 3;
            this.btn3.Text = "Ignore";
            this.btn3.Click += new System.EventHandler(this.btn_Click);
            // 
            // chkDontShow
            // 
            this.chkDontShow.Location = new System.Drawing.Point(17, 56);
            this.chkDontShow.Name = "chkDontShow";
            this.chkDontShow.Size = new System.Drawing.Size(344, 24);
            this.chkDontShow.TabIndex = 4;
            this.chkDontShow.Text = "Remember my answer and do not show this message again";
            // 
            // DontShowDialogBox
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(378, 125);
            this.ControlBox = false;
            this.Controls.Add(this.chkDontShow);
            this.Controls.Add(this.btn3);
            this.Controls.Add(this.btn2);
            this.Controls.Add(this.btn1);
            this.Controls.Add(this.lblMessage);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DontShowDialogBox";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Message";
            this.ResumeLayout(false);
        }

        #region Public Properties/Methods

        public string Caption
        {
            get
            {
                return( this.Text );
            }
            set
            {
                this.Text = value;
            }
        }

        public string Message
        {
            get
            {
                return( lblMessage.Text );
            }
            set
            {
                lblMessage.Text = value;
            }
        }

        /// <summary>
        /// The setter derives numButtons. AbortRetryIgnore and YesNoCancel give 3, the two-choice
        /// sets give 2, and OK or any other value gives 1.
        /// </summary>
        public System.Windows.Forms.MessageBoxButtons Buttons
        {
            get
            {
                return( this.buttons );
            }
            set
            {
                this.buttons = value;

                switch( this.buttons )
                {
                    case System.Windows.Forms.MessageBoxButtons.AbortRetryIgnore:
                    case System.Windows.Forms.MessageBoxButtons.YesNoCancel:
                        this.numButtons = 3;
                        break;

                    case System.Windows.Forms.MessageBoxButtons.RetryCancel:
                    case System.Windows.Forms.MessageBoxButtons.YesNo:
                    case System.Windows.Forms.MessageBoxButtons.OKCancel:
                        this.numButtons = 2;
                        break;

                    default:
                        this.numButtons = 1;
                        break;
                }
            }
        }

        public System.Windows.Forms.MessageBoxDefaultButton DefaultButton
        {
            get
            {
                return( this.defButton );
            }
            set
            {
                this.defButton = value;
            }
        }

        public System.Windows.Forms.MessageBoxIcon Icon
        {
            get
            {
                return( this.icon );
            }
            // Hand, Warning and Information share values with Error, Exclamation and Asterisk, so
            // those cases also cover them. None or any other value clears ico.
            set
            {
                this.icon = value;

                switch( this.icon )
                {
                    case System.Windows.Forms.MessageBoxIcon.Error:		// = System.Windows.Forms.MessageBoxIcon.Hand
                        this.ico = System.Drawing.SystemIcons.Error;
                        break;

                    case System.Windows.Forms.MessageBoxIcon.Exclamation:		// = System.Windows.Forms.MessageBoxIcon.Warning
                        this.ico = System.Drawing.SystemIcons.Exclamation;
                        break;

                    case System.Windows.Forms.MessageBoxIcon.Question:
                        this.ico = System.Drawing.SystemIcons.Question;
                        break;

                    case System.Windows.Forms.MessageBoxIcon.Asterisk:		// = System.Windows.Forms.MessageBoxIcon.Information
                        this.ico = System.Drawing.SystemIcons.Asterisk;
                        break;

                    default:
                        this.ico = null;
                        break;
                }
            }
        }

        /// <summary>
        /// Meaningful once the dialog has closed; it reads the checkbox directly.
        /// </summary>
        public bool DontShowAgain
        {
            get
            {
                return( this.chkDontShow.Checked );
            }
        }

        /// <summary>
        /// Only stores the flag; nothing changes on screen until the next ShowDialog.
        /// </summary>
        public bool CheckBoxVisible
        {
            get
            {
                return( this.chkDontShowVisible );
            }
            set
            {
                this.chkDontShowVisible = value;
            }
        }

        /// <summary>
        /// Hides Form.Show, so even Show runs modally with no owner and returns the clicked result.
        /// </summary>
        public new System.Windows.Forms.DialogResult Show()
        {
            return( this.ShowDialog( null ) );
        }

        public new System.Windows.Forms.DialogResult ShowDialog()
        {
            return( this.ShowDialog( null ) );
        }

        public new System.Windows.Forms.DialogResult ShowDialog( System.Windows.Forms.IWin32Window owner )
        {
            System.Drawing.Size size;
            // Measures the message as a single unwrapped line in the label's own font; the
            // Graphics is disposed right after.
            using( System.Drawing.Graphics g = this.lblMessage.CreateGraphics() )
                size = g.MeasureString( this.lblMessage.Text, this.lblMessage.Font ).ToSize();

            size.Width += 5; // Seems it needed

            // Text may use half the working-area width, minus 32 for margins and, when an icon is
            // set, the icon width plus a 16-pixel gap.
            int screenWidth = System.Windows.Forms.SystemInformation.WorkingArea.Width / 2;
            int textWidth = ( screenWidth - 32 ) - ( icon == System.Windows.Forms.MessageBoxIcon.None ? 0 : ico.Width + 16 );
            int ratio = 1;
            // Too wide: wrap, and grow the height by the integer line count. Example: measured
            // 1300 against 600 available gives ratio 2, so width 650, then ratio 3 and the current
            // label height is tripled. Measured 900 gives ratio 1, so width 900 and height
            // doubled.
            if( textWidth < size.Width )
            {
                this.lblMessage.AutoSize = false;
                this.lblMessage.WrapText = true;

                ratio = size.Width / textWidth;

                this.lblMessage.Width = size.Width / ratio;

                ratio++;
                this.lblMessage.Height *= ratio;
            }
            else
                this.lblMessage.Size = size;

            this.SuspendLayout();

            // Width is the largest of three rows: icon plus label with 16-pixel margins, the
            // checkbox with margins if visible, and the buttons plus 64. For example, three
            // 77-wide buttons need 64 + 231 = 295.
            int formWidth = 16 + ( icon == System.Windows.Forms.MessageBoxIcon.None ? 0 : ico.Width + 16 ) + lblMessage.Width + 16;
            formWidth = System.Math.Max( formWidth, 16 + ( this.chkDontShowVisible ? chkDontShow.Width + 16 : 0 ) );
            formWidth = System.Math.Max( formWidth, 64 + this.numButtons * btn1.Width );

            int formHeight = icon == System.Windows.Forms.MessageBoxIcon.None ? 0 : ico.Height;
            // Top margin, the taller of icon and label, a gap, the checkbox row if visible, the
            // button row, then a bottom margin.
            formHeight = 16 + System.Math.Max( formHeight, lblMessage.Height ) + 16 + ( this.chkDontShowVisible ? chkDontShow.Height + 16 : 0 ) + btn1.Height + 16;

            this.ClientSize = new System.Drawing.Size( formWidth, formHeight );

            lblMessage.Location = new System.Drawing.Point( 16 + ( icon == System.Windows.Forms.MessageBoxIcon.None ? 0 : ico.Width + 16 ), 16 );
            // Centred on the form's outer width, just below the taller of icon and label.
            chkDontShow.Location = new System.Drawing.Point( ( this.Width - chkDontShow.Width ) / 2, 16 + System.Math.Max( ( icon == System.Windows.Forms.MessageBoxIcon.None ? 0 : ico.Height ), lblMessage.Height ) + 16 );
            // The row is numButtons widths plus 16-pixel gaps, so two 77-wide buttons span 170,
            // centred. With the checkbox hidden, the row takes the checkbox's Y position.
            btn1.Location = new System.Drawing.Point( ( this.Width - ( btn1.Width * numButtons + 16 * ( numButtons - 1 ) ) ) / 2, this.chkDontShow.Location.Y + ( this.chkDontShowVisible ? chkDontShow.Height + 16 : 0 ) );

            // btn2 and btn3 follow 16 pixels to the right of the previous button, only when they
            // are in use.
            if( numButtons > 1 )
                btn2.Location = new System.Drawing.Point( btn1.Location.X + btn1.Width + 16, btn1.Location.Y );

            if( numButtons > 2 )
                btn3.Location = new System.Drawing.Point( btn2.Location.X + btn2.Width + 16, btn2.Location.Y );

            // Sets which button Enter triggers; any other value leaves AcceptButton unchanged.
            switch( defButton )
            {
                case System.Windows.Forms.MessageBoxDefaultButton.Button1:
                    this.AcceptButton = btn1;
                    break;

                case System.Windows.Forms.MessageBoxDefaultButton.Button2:
                    this.AcceptButton = btn2;
                    break;

                case System.Windows.Forms.MessageBoxDefaultButton.Button3:
                    this.AcceptButton = btn3;
                    break;
            }

            // Assigns mnemonic texts and the DialogResult each button returns. Cases with a Cancel
            // choice also make that button the CancelButton for Escape, and unused buttons are
            // hidden.
            switch( buttons )
            {
                case System.Windows.Forms.MessageBoxButtons.AbortRetryIgnore:
                    btn1.Text = "&Abort"; btn1.DialogResult = System.Windows.Forms.DialogResult.Abort;
                    btn2.Text = "&Retry"; btn2.DialogResult = System.Windows.Forms.DialogResult.Retry;
                    btn3.Text = "&Ignore"; btn3.DialogResult = System.Windows.Forms.DialogResult.Ignore;
                    break;

                case System.Windows.Forms.MessageBoxButtons.YesNoCancel:
                    btn1.Text = "&Yes"; btn1.DialogResult = System.Windows.Forms.DialogResult.Yes;
                    btn2.Text = "&No"; btn2.DialogResult = System.Windows.Forms.DialogResult.No;
                    btn3.Text = "&Cancel"; btn3.DialogResult = System.Windows.Forms.DialogResult.Cancel; this.CancelButton = btn3;
                    break;

                case System.Windows.Forms.MessageBoxButtons.OKCancel:
                    btn1.Text = "&OK"; btn1.DialogResult = System.Windows.Forms.DialogResult.OK;
                    btn2.Text = "&Cancel"; btn2.DialogResult = System.Windows.Forms.DialogResult.Cancel; this.CancelButton = btn2;
                    btn3.Visible = false;
                    break;

                case System.Windows.Forms.MessageBoxButtons.RetryCancel:
                    btn1.Text = "&Retry"; btn1.DialogResult = System.Windows.Forms.DialogResult.Retry;
                    btn2.Text = "&Cancel"; btn2.DialogResult = System.Windows.Forms.DialogResult.Cancel; this.CancelButton = btn2;
                    btn3.Visible = false;
                    break;

                case System.Windows.Forms.MessageBoxButtons.YesNo:
                    btn1.Text = "&Yes"; btn1.DialogResult = System.Windows.Forms.DialogResult.Yes;
                    btn2.Text = "&No"; btn2.DialogResult = System.Windows.Forms.DialogResult.No;
                    btn3.Visible = false;
                    break;

                default:
                    // The single-button form uses a shorter checkbox text.
                    this.chkDontShow.Text = "Do not show this message again";
                    btn1.Text = "&OK"; btn1.DialogResult = System.Windows.Forms.DialogResult.OK;
                    btn2.Visible = false;
                    btn3.Visible = false;
                    break;
            }

            this.ResumeLayout();

            // Applied after layout, so the checkbox's hidden or shown state matches the space
            // reserved for it.
            this.chkDontShow.Visible = this.chkDontShowVisible;

            // Blocks until a button closes the form and returns that button's DialogResult.
            return( base.ShowDialog( owner ) );
        }

        #endregion

        /// <summary>
        /// Shared by all three buttons; the cast expects the sender to be one of the UltraButtons.
        /// </summary>
        private void btn_Click( object sender, System.EventArgs e )
        {
            this.DialogResult = ( (Infragistics.Win.Misc.UltraButton)sender ).DialogResult;
            this.Close();
        }

        /// <summary>
        /// The icon sits at (16,16), the same top-left margin the label offset in ShowDialog
        /// reserves space for.
        /// </summary>
        protected override void OnPaint( System.Windows.Forms.PaintEventArgs e )
        {
            base.OnPaint( e );

            if( this.ico != null )
                e.Graphics.DrawIcon( this.ico, 16, 16 );
        }
	}
}
