/*
 * Shows a fixed-size card of six labels: creation date and requestor on the top row, a name and a
 * sharing list below, then a due date and an open prompt along the bottom. InitializeComponent
 * builds and places the labels in a 450 by 80 area and routes mouse-enter events to handlers.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Solnotec
{
	public class SharingViewlet : System.Windows.Forms.UserControl
	{
		private Infragistics.Win.Misc.UltraLabel lblCreationDate;		
		private Infragistics.Win.Misc.UltraLabel lblRequestor;		
		private Infragistics.Win.Misc.UltraLabel lblName;		
		private Infragistics.Win.Misc.UltraLabel lblSharing;		
		private Infragistics.Win.Misc.UltraLabel lblDue;
		private Infragistics.Win.Misc.UltraLabel ultraLabel1;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public SharingViewlet()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed components are released only on an explicit Dispose, not during
			// finalization, while the base call always runs.
			if( disposing )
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
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			this.lblCreationDate = new Infragistics.Win.Misc.UltraLabel();
			this.lblRequestor = new Infragistics.Win.Misc.UltraLabel();
			this.lblName = new Infragistics.Win.Misc.UltraLabel();
			this.lblSharing = new Infragistics.Win.Misc.UltraLabel();
			this.lblDue = new Infragistics.Win.Misc.UltraLabel();
			this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
			this.SuspendLayout();
			// 
			// lblCreationDate
			// 
			appearance2.BackColor = System.Drawing.SystemColors.ControlLightLight;
			appearance2.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(64)), ((System.Byte)(0)));
			appearance2.TextVAlign = Infragistics.Win.VAlign.Bottom;
			this.lblCreationDate.Appearance = appearance2;
			this.lblCreationDate.BackColor = System.Drawing.Color.Transparent;
			this.lblCreationDate.Location = new System.Drawing.Point(0, 0);
			this.lblCreationDate.Name = "lblCreationDate";
			this.lblCreationDate.Size = new System.Drawing.Size(80, 16);
			this.lblCreationDate.TabIndex = 2;
			this.lblCreationDate.Text = "01/01/06";
			// 
			// lblRequestor
			// 
			this.lblRequestor.Anchor = System.Windows.Forms.AnchorStyles.None;
			appearance3.BackColor = System.Drawing.SystemColors.ControlLightLight;
			appearance3.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(64)), ((System.Byte)(0)));
			this.lblRequestor.Appearance = appearance3;
			this.lblRequestor.BackColor = System.Drawing.Color.Transparent;
			this.lblRequestor.Location = new System.Drawing.Point(80, 0);
			this.lblRequestor.Name = "lblRequestor";
			this.lblRequestor.Size = new System.Drawing.Size(208, 16);
			this.lblRequestor.TabIndex = 3;
			this.lblRequestor.Text = "SamK";
			// 
			// lblName
			// 
			this.lblName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			appearance4.BackColor = System.Drawing.SystemColors.ControlLightLight;
			appearance4.ForeColor = System.Drawing.Color.Blue;
			this.lblName.Appearance = appearance4;
			this.lblName.BackColor = System.Drawing.Color.Transparent;
			this.lblName.Location = new System.Drawing.Point(0, 16);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(450, 32);
			this.lblName.TabIndex = 4;
			this.lblName.Text = "(Work) on \'Fix Brakes and send data to Insurance Company\'";
			// 
			// lblSharing
			// 
			this.lblSharing.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			appearance5.BackColor = System.Drawing.SystemColors.ControlLightLight;
			appearance5.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(64)), ((System.Byte)(0)));
			this.lblSharing.Appearance = appearance5;
			this.lblSharing.BackColor = System.Drawing.SystemColors.Control;
			this.lblSharing.Location = new System.Drawing.Point(0, 48);
			this.lblSharing.Name = "lblSharing";
			this.lblSharing.Size = new System.Drawing.Size(450, 16);
			this.lblSharing.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.lblSharing.TabIndex = 5;
			this.lblSharing.Text = "With: SamK, Robin, Lee...";
			// 
			// lblDue
			// 
			appearance8.AlphaLevel = ((System.Byte)(255));
			appearance8.BackColor = System.Drawing.SystemColors.ControlLightLight;
			appearance8.BackColorAlpha = Infragistics.Win.Alpha.UseAlphaLevel;
			appearance8.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(64)), ((System.Byte)(0)));
			this.lblDue.Appearance = appearance8;
			this.lblDue.BackColor = System.Drawing.Color.LightGray;
			this.lblDue.ImageTransparentColor = System.Drawing.Color.Black;
			this.lblDue.Location = new System.Drawing.Point(0, 64);
			this.lblDue.Name = "lblDue";
			this.lblDue.Size = new System.Drawing.Size(80, 16);
			this.lblDue.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.lblDue.TabIndex = 6;
			this.lblDue.Text = "Due: 01/01/06";
			// 
			// ultraLabel1
			// 
			appearance1.AlphaLevel = ((System.Byte)(255));
			appearance1.BackColor = System.Drawing.SystemColors.ControlLightLight;
			appearance1.BackColorAlpha = Infragistics.Win.Alpha.UseAlphaLevel;
			appearance1.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(64)), ((System.Byte)(0)));
			this.ultraLabel1.Appearance = appearance1;
			this.ultraLabel1.BackColor = System.Drawing.Color.LightGray;
			this.ultraLabel1.ImageTransparentColor = System.Drawing.Color.Black;
			this.ultraLabel1.Location = new System.Drawing.Point(112, 64);
			this.ultraLabel1.Name = "ultraLabel1";
			this.ultraLabel1.Size = new System.Drawing.Size(80, 16);
			this.ultraLabel1.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.ultraLabel1.TabIndex = 7;
			this.ultraLabel1.Text = "Click to open";
			this.ultraLabel1.MouseEnter += new System.EventHandler(this.ultraLabel1_MouseEnter);
			// 
			// SharingViewlet
			// 
			this.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.Controls.Add(this.ultraLabel1);
			this.Controls.Add(this.lblDue);
			this.Controls.Add(this.lblSharing);
			this.Controls.Add(this.lblName);
			this.Controls.Add(this.lblRequestor);
			this.Controls.Add(this.lblCreationDate);
			this.Name = "SharingViewlet";
			this.Size = new System.Drawing.Size(450, 80);
			this.MouseEnter += new System.EventHandler(this.SharingViewlet_MouseEnter);
			this.ResumeLayout(false);

		}
		#endregion

		private void ultraLabel1_MouseEnter(object sender, EventArgs e)
		{
		
		}

		private void SharingViewlet_MouseEnter(object sender, EventArgs e)
		{
		
		}
	}
}
