/*
 * User control that pairs a search-type drop-down with a text box as an IFilterPicker. Init loads
 * a saved choice quietly; after that, user actions raise Finished, and the properties read the
 * current choice.
 */
using System;
using System.Windows.Forms;

namespace Solnotec
{
	/// <summary>
	/// Picks the text and search type of a text filter; raises Finished when the text is
	/// confirmed (Enter or leaving the box) or the search type changes.
	/// </summary>
	public class TextFilterPicker : System.Windows.Forms.UserControl, IFilterPicker
	{
		private System.Windows.Forms.ComboBox cmbSearchType;
		private System.Windows.Forms.TextBox txtSearch;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Set during Init, because assigning Text and SelectedIndex from code fires the same
		/// handlers as user input; OnFinished stays silent while it is set.
		/// </summary>
		private bool loading;

		public event EventHandler Finished;

		internal string SearchText
		{
			get { return txtSearch.Text.Trim(); }
		}

		internal TextExpressionFilter.SearchTypes SearchType
		{
			// The drop-down items must stay in the order of the SearchTypes values. Before Init or
			// any selection, SelectedIndex is -1.
			get { return (TextExpressionFilter.SearchTypes)cmbSearchType.SelectedIndex; }
		}

		public string Description
		{
			// Trimming makes blank input read as "(any)". For example, " tax " with the first item
			// selected gives: contains the phrase "tax".
			get { return SearchText == "" ? "(any)" : string.Format("{0} \"{1}\"", cmbSearchType.Text, SearchText); }
		}

		public TextFilterPicker()
		{
			InitializeComponent();
		}

		internal void Init(string searchText, TextExpressionFilter.SearchTypes searchType)
		{
			loading = true;
			txtSearch.Text = searchText;
			cmbSearchType.SelectedIndex = (int)searchType;
			loading = false;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.cmbSearchType = new System.Windows.Forms.ComboBox();
			this.txtSearch = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// cmbSearchType
			// 
			this.cmbSearchType.Dock = System.Windows.Forms.DockStyle.Left;
			this.cmbSearchType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbSearchType.Items.AddRange(new object[] { "contains the phrase", "contains all the words", "contains any of the words" });
			this.cmbSearchType.Name = "cmbSearchType";
			this.cmbSearchType.Size = new System.Drawing.Size(120, 21);
			this.cmbSearchType.TabIndex = 0;
			this.cmbSearchType.SelectedIndexChanged += new System.EventHandler(this.cmbSearchType_SelectedIndexChanged);
			// 
			// txtSearch
			// 
			this.txtSearch.Dock = System.Windows.Forms.DockStyle.Fill;
			this.txtSearch.Name = "txtSearch";
			this.txtSearch.TabIndex = 1;
			this.txtSearch.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtSearch_KeyDown);
			this.txtSearch.Leave += new System.EventHandler(this.txtSearch_Leave);
			// 
			// TextFilterPicker
			// 
			this.Controls.Add(this.txtSearch);
			this.Controls.Add(this.cmbSearchType);
			this.Name = "TextFilterPicker";
			this.Size = new System.Drawing.Size(232, 24);
			this.ResumeLayout(false);
		}
		#endregion

		private void OnFinished()
		{
			if (!loading && Finished != null)
				Finished(this, EventArgs.Empty);
		}

		private void cmbSearchType_SelectedIndexChanged(object sender, EventArgs e)
		{
			OnFinished();
		}

		private void txtSearch_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter)
				OnFinished();
		}

		private void txtSearch_Leave(object sender, EventArgs e)
		{
			OnFinished();
		}
	}
}
