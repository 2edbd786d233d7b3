/*
 * Lets the user tick which activities list columns are visible and put them in order. The
 * constructor loads a cloned array into a checked list of Item wrappers, and Move shifts the
 * selected entry by one place. The OK click then rebuilds UserColumns from the list's final order
 * and check marks. After Cancel, UserColumns still holds the clone in its original order and
 * visibility.
 */
using System;
using System.Windows.Forms;

namespace Solnotec
{
	/// <summary>
	/// Chooses which activities list columns show, and their order. UserColumns holds the result
	/// after OK; widths and captions are kept.
	/// </summary>
	public class ChooseColumns : System.Windows.Forms.Form
	{
		private System.Windows.Forms.CheckedListBox lstColumns;
		private System.Windows.Forms.Button btnUp;
		private System.Windows.Forms.Button btnDown;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.ComponentModel.Container components = null;
		private ActivitiesList.ColumnStruct[] userColumns;

		internal ChooseColumns(ActivitiesList.ColumnStruct[] columns, ActivitiesList owner)
		{
			InitializeComponent();
			// Cloned so the field is never the caller's array instance.
			userColumns = (ActivitiesList.ColumnStruct[])columns.Clone();
			foreach (ActivitiesList.ColumnStruct col in userColumns)
				lstColumns.Items.Add(new Item(col), col.visible);
		}

		internal ActivitiesList.ColumnStruct[] UserColumns
		{
			get { return userColumns; }
		}

		/// <summary>
		/// Wraps a column so the list shows its caption, or its key when the caption is null or
		/// empty, while the column itself rides along with the entry.
		/// </summary>
		private class Item
		{
			internal ActivitiesList.ColumnStruct Column;
			internal Item(ActivitiesList.ColumnStruct column) { Column = column; }
			public override string ToString() { return string.IsNullOrEmpty(Column.caption) ? Column.key : Column.caption; }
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
			this.lstColumns = new System.Windows.Forms.CheckedListBox();
			this.btnUp = new System.Windows.Forms.Button();
			this.btnDown = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lstColumns
			// 
			this.lstColumns.CheckOnClick = true;
			this.lstColumns.Location = new System.Drawing.Point(12, 12);
			this.lstColumns.Name = "lstColumns";
			this.lstColumns.Size = new System.Drawing.Size(220, 260);
			this.lstColumns.TabIndex = 0;
			// 
			// btnUp
			// 
			this.btnUp.Location = new System.Drawing.Point(244, 12);
			this.btnUp.Name = "btnUp";
			this.btnUp.TabIndex = 1;
			this.btnUp.Text = "Move Up";
			this.btnUp.Click += new System.EventHandler(this.btnUp_Click);
			// 
			// btnDown
			// 
			this.btnDown.Location = new System.Drawing.Point(244, 44);
			this.btnDown.Name = "btnDown";
			this.btnDown.TabIndex = 2;
			this.btnDown.Text = "Move Down";
			this.btnDown.Click += new System.EventHandler(this.btnDown_Click);
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(244, 216);
			this.btnOK.Name = "btnOK";
			this.btnOK.TabIndex = 3;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(244, 248);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 4;
			this.btnCancel.Text = "Cancel";
			// 
			// ChooseColumns
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(332, 284);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnDown);
			this.Controls.Add(this.btnUp);
			this.Controls.Add(this.lstColumns);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ChooseColumns";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Choose Columns";
			this.ResumeLayout(false);
		}
		#endregion

		private void Move(int offset)
		{
			// Example: with four items and the third selected, Up gives i = 2, j = 1. With nothing
			// selected (i = -1), or a move past either end, nothing happens.
			int i = lstColumns.SelectedIndex, j = i + offset;
			if (i < 0 || j < 0 || j >= lstColumns.Items.Count)
				return;
			object item = lstColumns.Items[i];
			// The check mark is read before removal because an item inserted into a CheckedListBox
			// comes back unchecked.
			bool isChecked = lstColumns.GetItemChecked(i);
			lstColumns.Items.RemoveAt(i);
			lstColumns.Items.Insert(j, item);
			lstColumns.SetItemChecked(j, isChecked);
			// Selecting the moved item again lets repeated clicks keep moving it.
			lstColumns.SelectedIndex = j;
		}

		private void btnUp_Click(object sender, EventArgs e) { Move(-1); }

		private void btnDown_Click(object sender, EventArgs e) { Move(1); }

		private void btnOK_Click(object sender, EventArgs e)
		{
			// This runs before the dialog closes, since btnOK carries DialogResult.OK. Each column
			// takes its list position and its check mark as visible.
			userColumns = new ActivitiesList.ColumnStruct[lstColumns.Items.Count];
			for (int i = 0; i < userColumns.Length; i++)
			{
				userColumns[i] = ((Item)lstColumns.Items[i]).Column;
				userColumns[i].visible = lstColumns.GetItemChecked(i);
			}
		}
	}
}
