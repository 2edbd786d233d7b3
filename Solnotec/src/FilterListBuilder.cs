/*
 * Edits one activities list in a dialog. Init fills the fields from the list row and passes a
 * filter manager to the embedded builder control. OK checks the name, copies the control's active
 * filters into a new manager, and gives the list a name no other list uses, plus a description. It
 * then adds the row to App.Controller.FilterLists if the row has never been added.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;

namespace Solnotec
{
	/// <summary>
	/// Edits one activities list (name, description and the conditions of its
	/// FilterListBuilderCtl). OK writes the list back, adding it to FilterLists when it is new.
	/// </summary>
	public class FilterListBuilder : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.TextBox txtName;
		private System.Windows.Forms.Label lblDescription;
		private System.Windows.Forms.TextBox txtDescription;
		private FilterListBuilderCtl filterListBuilderCtl;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// The row being edited; a new row that has not been added yet is Detached.
		/// </summary>
		private Controller.InheritedFilterList filterList;

		public FilterListBuilder()
		{
			InitializeComponent();
		}

		public void Init(Controller.InheritedFilterList filterList)
		{
			this.filterList = filterList;
			txtName.Text = filterList["Name"] as string;
			txtDescription.Text = filterList["Description"] as string;
			string contents = filterList["Contents"] as string;
			// A list with no stored Contents starts from an empty manager; the second argument
			// tells the control whether the manager holds no filters.
			ActivitiesFilterManager manager = string.IsNullOrEmpty(contents) ? new ActivitiesFilterManager() : filterList.ActivitiesFilterManager;
			filterListBuilderCtl.Init(manager, manager.Filters.Count == 0);
		}

		/// <summary>
		/// name, or name followed by " (2)", " (3)"… when another list (not filterListId) has it.
		/// </summary>
		public static string MakeUniqueName(int filterListId, string name, bool caseSensitive)
		{
			name = name.Trim();
			string candidate = name;
			// Example: for the name "Work", when other lists already use "Work" and "Work (2)",
			// the result is "Work (3)". The number is always added to the trimmed name, not to the
			// previous candidate.
			for (int n = 2; NameTaken(filterListId, candidate, caseSensitive); n++)
				candidate = string.Format("{0} ({1})", name, n);
			return candidate;
		}

		private static bool NameTaken(int filterListId, string name, bool caseSensitive)
		{
			foreach (Controller.InheritedFilterList list in App.Controller.FilterLists.Rows)
			{
				// Deleted rows are skipped because their fields cannot be read, and the list's own
				// row is skipped so that keeping its name is not a clash.
				if (list.RowState == DataRowState.Deleted || list.Id == filterListId)
					continue;
				// The third argument of string.Compare is ignoreCase.
				if (string.Compare(list["Name"] as string, name, !caseSensitive) == 0)
					return true;
			}
			return false;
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
			this.lblName = new System.Windows.Forms.Label();
			this.txtName = new System.Windows.Forms.TextBox();
			this.lblDescription = new System.Windows.Forms.Label();
			this.txtDescription = new System.Windows.Forms.TextBox();
			this.filterListBuilderCtl = new Solnotec.FilterListBuilderCtl();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblName
			// 
			this.lblName.Location = new System.Drawing.Point(16, 12);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(80, 20);
			this.lblName.Text = "Name:";
			// 
			// txtName
			// 
			this.txtName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.txtName.Location = new System.Drawing.Point(100, 10);
			this.txtName.MaxLength = 256;
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(580, 20);
			this.txtName.TabIndex = 0;
			// 
			// lblDescription
			// 
			this.lblDescription.Location = new System.Drawing.Point(16, 40);
			this.lblDescription.Name = "lblDescription";
			this.lblDescription.Size = new System.Drawing.Size(80, 20);
			this.lblDescription.Text = "Description:";
			// 
			// txtDescription
			// 
			this.txtDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.txtDescription.Location = new System.Drawing.Point(100, 38);
			this.txtDescription.MaxLength = 1000;
			this.txtDescription.Name = "txtDescription";
			this.txtDescription.Size = new System.Drawing.Size(580, 20);
			this.txtDescription.TabIndex = 1;
			// 
			// filterListBuilderCtl
			// 
			this.filterListBuilderCtl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.filterListBuilderCtl.Location = new System.Drawing.Point(0, 64);
			this.filterListBuilderCtl.Name = "filterListBuilderCtl";
			this.filterListBuilderCtl.Size = new System.Drawing.Size(696, 432);
			this.filterListBuilderCtl.TabIndex = 2;
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOK.Location = new System.Drawing.Point(520, 504);
			this.btnOK.Name = "btnOK";
			this.btnOK.TabIndex = 3;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(604, 504);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 4;
			this.btnCancel.Text = "Cancel";
			// 
			// FilterListBuilder
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(696, 536);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.filterListBuilderCtl);
			this.Controls.Add(this.txtDescription);
			this.Controls.Add(this.lblDescription);
			this.Controls.Add(this.txtName);
			this.Controls.Add(this.lblName);
			this.MinimizeBox = false;
			this.MaximizeBox = false;
			this.Name = "FilterListBuilder";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Activities List";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		private void btnOK_Click(object sender, EventArgs e)
		{
			// Returning without setting DialogResult keeps the form open, because the OK button
			// has no DialogResult of its own.
			if (txtName.Text.Trim() == "")
			{
				MessageBox.Show(this, "Please enter a name for the list.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			// A new manager is built from the control's active filters rather than reusing the one
			// passed to Init.
			ActivitiesFilterManager manager = new ActivitiesFilterManager();
			foreach (DictionaryEntry de in filterListBuilderCtl.ActiveFilters)
				manager.Filters.Add(de.Key, de.Value);
			// Names are compared without regard to case.
			filterList.Name = MakeUniqueName(filterList.Id, txtName.Text, false);
			// A blank description is replaced by the description the control provides.
			filterList.Description = txtDescription.Text.Trim() == "" ? filterListBuilderCtl.Description : txtDescription.Text.Trim();
			filterList.ActivitiesFilterManager = manager;
			if (filterList.RowState == DataRowState.Detached)
			{
				filterList.Visible = true;
				App.Controller.FilterLists.AddFilterList(filterList);
			}
			// Setting DialogResult closes a modal form with OK.
			DialogResult = DialogResult.OK;
		}
	}
}
