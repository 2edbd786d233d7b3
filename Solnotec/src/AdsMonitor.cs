/*
 * Read-only grid over the controller's Ads table, sorted by Created descending through a DataView
 * built once in the constructor.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace Solnotec
{
	/// <summary>The sponsored links monitor: the Ads table, newest first. Closing only hides it.</summary>
	public class AdsMonitor : System.Windows.Forms.Form
	{
		private System.Windows.Forms.DataGridView gridAds;
		private System.ComponentModel.Container components = null;

		public AdsMonitor()
		{
			InitializeComponent();
			gridAds.DataSource = new DataView(App.Controller.Ads, "", "Created DESC", DataViewRowState.CurrentRows);
		}

		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			base.OnClosing(e);
			// Base handlers run first, then the close is cancelled so the same form and view can
			// be shown again.
			e.Cancel = true;
			Hide();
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
			this.gridAds = new System.Windows.Forms.DataGridView();
			((System.ComponentModel.ISupportInitialize)(this.gridAds)).BeginInit();
			this.SuspendLayout();
			// 
			// gridAds
			// 
			this.gridAds.AllowUserToAddRows = false;
			this.gridAds.AllowUserToDeleteRows = false;
			this.gridAds.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gridAds.Name = "gridAds";
			this.gridAds.ReadOnly = true;
			this.gridAds.TabIndex = 0;
			// 
			// AdsMonitor
			// 
			this.ClientSize = new System.Drawing.Size(640, 400);
			this.Controls.Add(this.gridAds);
			this.Name = "AdsMonitor";
			this.Text = "Sponsored Links Monitor";
			((System.ComponentModel.ISupportInitialize)(this.gridAds)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
