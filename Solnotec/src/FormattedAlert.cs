/*
 * Shows formatted text with a Close button and an optional Yes button. The caller sets the
 * properties, calls SizeToContents and reads the dialog result: Yes, or Cancel, since Enter and
 * Esc both act as the Close button.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Solnotec
{
	/// <summary>
	/// A message box for formatted text (links included). SizeToContents fits the window to the
	/// text, up to two thirds of the screen.
	/// </summary>
	public class FormattedAlert : System.Windows.Forms.Form
	{
		private Infragistics.Win.FormattedLinkLabel.UltraFormattedLinkLabel lblContents;
		private System.Windows.Forms.Button btnYes;
		private System.Windows.Forms.Button btnClose;
		private System.ComponentModel.Container components = null;

		public FormattedAlert()
		{
			InitializeComponent();
		}

		public string Caption
		{
			get { return Text; }
			set { Text = value; }
		}

		public string Contents
		{
			get { return lblContents.Value as string; }
			set { lblContents.Value = value; }
		}

		/// <summary>
		/// Yes returns DialogResult.Yes; the Close button returns Cancel whatever its caption.
		/// </summary>
		public bool ShowYesButton
		{
			get { return btnYes.Visible; }
			set { btnYes.Visible = value; }
		}

		public string CloseButtonCaption
		{
			get { return btnClose.Text; }
			set { btnClose.Text = value; }
		}

		public void SizeToContents()
		{
			Rectangle screen = Screen.PrimaryScreen.WorkingArea;
			// The text is measured wrapped at two thirds of the screen width. Example on a 1200 by
			// 900 working area: text measuring 500 by 100 gives a client size of 532 by 180. The
			// width never drops below 300 and the height never below 120.
			Size text = lblContents.GetPreferredSize(new Size(screen.Width * 2 / 3, 0));
			int width = Math.Max(300, Math.Min(text.Width + 32, screen.Width * 2 / 3));
			int height = Math.Min(text.Height + 80, screen.Height * 2 / 3);
			ClientSize = new Size(width, Math.Max(120, height));
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.lblContents = new Infragistics.Win.FormattedLinkLabel.UltraFormattedLinkLabel();
			this.btnYes = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblContents
			// 
			this.lblContents.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.lblContents.Location = new System.Drawing.Point(16, 16);
			this.lblContents.Name = "lblContents";
			this.lblContents.Size = new System.Drawing.Size(268, 56);
			this.lblContents.TabIndex = 2;
			// 
			// btnYes
			// 
			this.btnYes.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnYes.DialogResult = System.Windows.Forms.DialogResult.Yes;
			this.btnYes.Location = new System.Drawing.Point(128, 84);
			this.btnYes.Name = "btnYes";
			this.btnYes.TabIndex = 1;
			this.btnYes.Text = "Yes";
			// 
			// btnClose
			// 
			this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.Location = new System.Drawing.Point(212, 84);
			this.btnClose.Name = "btnClose";
			this.btnClose.TabIndex = 0;
			this.btnClose.Text = "No";
			// 
			// FormattedAlert
			// 
			this.AcceptButton = this.btnClose;
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(300, 120);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.btnYes);
			this.Controls.Add(this.lblContents);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormattedAlert";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.ResumeLayout(false);
		}
		#endregion
	}
}
