/*
 * Modal dialog that offers three ways to unshare an item. Each button's Click handler records its
 * option in dropChoice, and every button also closes the dialog with DialogResult.OK. The caller
 * reads dropChoice afterwards, and txtDescription holds placeholder text until it is set.
 */
namespace Solnotec 
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	public class UnshareDlg : System.Windows.Forms.Form
	{
		public enum DropChoices
		{
			Undrop=0,
			DropAndCopy=1,
			Drop=2
		}

		internal Infragistics.Win.Misc.UltraLabel txtDescription;
		
		/// <summary>
		/// Since all three buttons return OK, only this field tells them apart; closing the window
		/// without a button leaves it unchanged, which is Undrop on a new dialog.
		/// </summary>
		public DropChoices dropChoice = DropChoices.Undrop;

		private System.ComponentModel.Container components = null;
		private Infragistics.Win.Misc.UltraButton btnDropAndCopy;
		private Infragistics.Win.Misc.UltraButton btnDrop;
		internal Infragistics.Win.Misc.UltraButton btnUndrop;

		public UnshareDlg()
		{
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(UnshareDlg));
			this.btnDropAndCopy = new Infragistics.Win.Misc.UltraButton();
			this.txtDescription = new Infragistics.Win.Misc.UltraLabel();
			this.btnDrop = new Infragistics.Win.Misc.UltraButton();
			this.btnUndrop = new Infragistics.Win.Misc.UltraButton();
			this.SuspendLayout();
			// 
			// btnDropAndCopy
			// 
			this.btnDropAndCopy.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnDropAndCopy.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnDropAndCopy.Location = new System.Drawing.Point(164, 114);
			this.btnDropAndCopy.Name = "btnDropAndCopy";
			this.btnDropAndCopy.Size = new System.Drawing.Size(128, 23);
			this.btnDropAndCopy.TabIndex = 2;
			this.btnDropAndCopy.Text = "Drop but keep &Copy";
			this.btnDropAndCopy.Click += new System.EventHandler(this.btnDropAndCopy_Click);
			// 
			// txtDescription
			// 
			this.txtDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.txtDescription.Location = new System.Drawing.Point(16, 16);
			this.txtDescription.Name = "txtDescription";
			this.txtDescription.Size = new System.Drawing.Size(424, 88);
			this.txtDescription.TabIndex = 0;
			this.txtDescription.Text = "Activity information here";
			// 
			// btnDrop
			// 
			this.btnDrop.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnDrop.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnDrop.Location = new System.Drawing.Point(308, 114);
			this.btnDrop.Name = "btnDrop";
			this.btnDrop.Size = new System.Drawing.Size(128, 23);
			this.btnDrop.TabIndex = 3;
			this.btnDrop.Text = "&Drop";
			this.btnDrop.Click += new System.EventHandler(this.btnDrop_Click);
			// 
			// btnUndrop
			// 
			this.btnUndrop.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnUndrop.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnUndrop.Location = new System.Drawing.Point(20, 114);
			this.btnUndrop.Name = "btnUndrop";
			this.btnUndrop.Size = new System.Drawing.Size(128, 23);
			this.btnUndrop.TabIndex = 1;
			this.btnUndrop.Text = "&Undrop";
			this.btnUndrop.Click += new System.EventHandler(this.btnUndrop_Click);
			// 
			// UnshareDlg
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(456, 151);
			this.Controls.Add(this.btnUndrop);
			this.Controls.Add(this.btnDropAndCopy);
			this.Controls.Add(this.txtDescription);
			this.Controls.Add(this.btnDrop);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "UnshareDlg";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Unshare";
			this.ResumeLayout(false);

		}

		private void btnUndrop_Click(object sender, System.EventArgs e)
		{
			dropChoice = DropChoices.Undrop;
		}

		private void btnDropAndCopy_Click(object sender, System.EventArgs e)
		{
			dropChoice = DropChoices.DropAndCopy;
		}

		private void btnDrop_Click(object sender, System.EventArgs e)
		{
			dropChoice = DropChoices.Drop;
		}
	}
}
