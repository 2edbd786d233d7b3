/*
 * Debugging window that shows the rows of one App.Controller table in a read-only grid, through a
 * DataView built from the typed filter and sort. The constructor lists the table names. Init, the
 * Show button, the Enter key and picking a table all call ShowRows.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace Solnotec
{
	/// <summary>A debugging window listing the rows of one of the Controller's tables, filtered and sorted.</summary>
	public class DataTableInspector : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ComboBox cmbTable;
		private System.Windows.Forms.TextBox txtFilter;
		private System.Windows.Forms.TextBox txtSort;
		private System.Windows.Forms.Button btnApply;
		private System.Windows.Forms.Label lblStatus;
		private System.Windows.Forms.DataGridView grid;
		private System.Windows.Forms.Panel pnlTop;
		private System.ComponentModel.Container components = null;

		public DataTableInspector()
		{
			InitializeComponent();
			foreach (DataTable table in App.Controller.Tables)
				cmbTable.Items.Add(table.TableName);
		}

		public void Init(string tableName, string rowFilter, string sort)
		{
			cmbTable.Text = tableName;
			txtFilter.Text = rowFilter;
			txtSort.Text = sort;
			ShowRows();
		}

		private void ShowRows()
		{
			// An unknown name gives null and leaves the grid and status as they were.
			DataTable table = App.Controller.Tables[cmbTable.Text];
			if (table == null)
				return;
			try
			{
				DataView view = new DataView(table, txtFilter.Text, txtSort.Text, DataViewRowState.CurrentRows);
				grid.DataSource = view;
				// The view holds current rows only, while Rows.Count also counts rows marked
				// deleted, for example "3 of 10 rows".
				lblStatus.Text = string.Format("{0} of {1} rows", view.Count, table.Rows.Count);
			}
			catch (Exception e)
			{
				// A bad filter or sort expression ends up here, and the grid keeps its previous
				// view.
				lblStatus.Text = e.Message;
			}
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
			this.pnlTop = new System.Windows.Forms.Panel();
			this.cmbTable = new System.Windows.Forms.ComboBox();
			this.txtFilter = new System.Windows.Forms.TextBox();
			this.txtSort = new System.Windows.Forms.TextBox();
			this.btnApply = new System.Windows.Forms.Button();
			this.lblStatus = new System.Windows.Forms.Label();
			this.grid = new System.Windows.Forms.DataGridView();
			((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
			this.pnlTop.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlTop
			// 
			this.pnlTop.Controls.Add(this.lblStatus);
			this.pnlTop.Controls.Add(this.btnApply);
			this.pnlTop.Controls.Add(this.txtSort);
			this.pnlTop.Controls.Add(this.txtFilter);
			this.pnlTop.Controls.Add(this.cmbTable);
			this.pnlTop.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlTop.Name = "pnlTop";
			this.pnlTop.Size = new System.Drawing.Size(720, 56);
			// 
			// cmbTable
			// 
			this.cmbTable.Location = new System.Drawing.Point(8, 6);
			this.cmbTable.Name = "cmbTable";
			this.cmbTable.Size = new System.Drawing.Size(160, 21);
			this.cmbTable.TabIndex = 0;
			this.cmbTable.SelectedIndexChanged += new System.EventHandler(this.btnApply_Click);
			// 
			// txtFilter
			// 
			this.txtFilter.Location = new System.Drawing.Point(176, 6);
			this.txtFilter.Name = "txtFilter";
			this.txtFilter.Size = new System.Drawing.Size(300, 20);
			this.txtFilter.TabIndex = 1;
			// 
			// txtSort
			// 
			this.txtSort.Location = new System.Drawing.Point(484, 6);
			this.txtSort.Name = "txtSort";
			this.txtSort.Size = new System.Drawing.Size(140, 20);
			this.txtSort.TabIndex = 2;
			// 
			// btnApply
			// 
			this.btnApply.Location = new System.Drawing.Point(632, 5);
			this.btnApply.Name = "btnApply";
			this.btnApply.TabIndex = 3;
			this.btnApply.Text = "Show";
			this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
			// 
			// lblStatus
			// 
			this.lblStatus.Location = new System.Drawing.Point(8, 32);
			this.lblStatus.Name = "lblStatus";
			this.lblStatus.Size = new System.Drawing.Size(700, 18);
			// 
			// grid
			// 
			this.grid.AllowUserToAddRows = false;
			this.grid.AllowUserToDeleteRows = false;
			this.grid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grid.Name = "grid";
			this.grid.ReadOnly = true;
			this.grid.TabIndex = 4;
			// 
			// DataTableInspector
			// 
			this.AcceptButton = this.btnApply;
			this.ClientSize = new System.Drawing.Size(720, 480);
			this.Controls.Add(this.grid);
			this.Controls.Add(this.pnlTop);
			this.Name = "DataTableInspector";
			this.Text = "Data Table Inspector";
			((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
			this.pnlTop.ResumeLayout(false);
			this.pnlTop.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion

		private void btnApply_Click(object sender, EventArgs e)
		{
			ShowRows();
		}
	}
}
