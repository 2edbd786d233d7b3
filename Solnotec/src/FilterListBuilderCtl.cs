/*
 * Lets the user edit a set of activity filter conditions plus an optional parent-project
 * restriction, and exposes the result as a Hashtable and a readable description. Init must run
 * first: it creates the shared filters and filterBuilders tables, adds one ExpressionFilterBuilder
 * row per filter from an ActivitiesFilterManager, and loads the project. Each builder gets both
 * tables through its Init. ActiveFilters reads them back, skipping empty conditions. The chosen
 * project lives in lblProject's Text and Tag, and a null Tag means no project.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Solnotec
{
	/// <summary>
	/// Summary description for FilterListBuilderCtl.
	/// </summary>
	public class FilterListBuilderCtl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Filter objects keyed by filter type name. This table is shared with every builder row.
		/// </summary>
		private System.Collections.Hashtable filters;
		/// <summary>
		/// Builder rows keyed by filter name. This class only reads this table; its entries are
		/// written by the builders given it in their Init.
		/// </summary>
		private System.Collections.Hashtable filterBuilders;
		private Infragistics.Win.Misc.UltraGroupBox grpConditions;
		private Infragistics.Win.Misc.UltraGroupBox grpProject;
		private Infragistics.Win.Misc.UltraFlowLayoutManager efbFlowLayoutManager;
		private Infragistics.Win.Misc.UltraButton btnAddConstraint;
		private System.Windows.Forms.Panel pnlConditions;
		private Infragistics.Win.Misc.UltraLabel lblProject;
		private Infragistics.Win.Misc.UltraButton btnRemove;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Key under which the project entry is stored in ActiveFilters. It is the name of the
		/// Project filter type.
		/// </summary>
		private string projectHashKey;

		/// <summary>
		/// Null or clear filters are left out. The project, if set, is stored as a nested table
		/// with ProjectName and ProjectActivityBaseId. Hashtable.Add throws if a builder key equals
		/// projectHashKey.
		/// </summary>
		internal System.Collections.Hashtable ActiveFilters
		{
			get 
			{
				Hashtable retVal = new Hashtable();
				foreach (DictionaryEntry de in filterBuilders)
				{
					ExpressionFilterBuilder efb = de.Value as ExpressionFilterBuilder;
					if (efb != null && efb.Filter != null && !efb.Filter.IsClear)
						retVal.Add(de.Key, efb.Filter);
				}
				if (this.lblProject.Tag != null)
				{
					Hashtable project = new Hashtable();
					project.Add("ProjectName", this.lblProject.Text);
					project.Add("ProjectActivityBaseId", this.lblProject.Tag);
					retVal.Add(this.projectHashKey, project);
				}
				return retVal;
			}
		}


		/// <summary>
		/// With project "Alpha" and two active builders, this gives "Project: Alpha; A AND B".
		/// Hashtable order is unspecified, so the order of the conditions can vary.
		/// </summary>
		internal string Description
		{
			get 
			{ 
				string Description = "";
				Hashtable activeFilters = this.ActiveFilters;
				if (activeFilters.ContainsKey(this.projectHashKey))
				{
					Hashtable projectActivityBase = activeFilters[this.projectHashKey] as Hashtable;
					Description = string.Format("Project: {0}; ", projectActivityBase["ProjectName"]);
				}
				ArrayList filterDescriptions = new ArrayList();
				foreach (DictionaryEntry de in activeFilters)
				{
					// The project key usually matches no builder, so it adds nothing here.
					ExpressionFilterBuilder efb = this.filterBuilders[de.Key] as ExpressionFilterBuilder;
					if (efb != null)
						filterDescriptions.Add(efb.Description);
				}
				return Description + string.Join(" AND ", (string[])filterDescriptions.ToArray(typeof(string)));
			}
		}

		public FilterListBuilderCtl()
		{
			this.projectHashKey = ActivitiesFilterManager.FilterTypes.Project.ToString();
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Both tables are replaced here, so no other member works before Init has run.
		/// </summary>
		public void Init(ActivitiesFilterManager initialFilterManager, bool preCreateNewFilter)
		{
			this.filters = new Hashtable();
			this.filterBuilders = new Hashtable();
			foreach (DictionaryEntry de in initialFilterManager.Filters)
			{
				if (de.Value is ExpressionFilterBase)
				{
					ExpressionFilterBase filter = de.Value as ExpressionFilterBase;
					this.CreateFilter(filter);
				}
			}
			this.SetProject(initialFilterManager.Project);
			if (preCreateNewFilter)
				this.CreateFilter(null);
		}

		/// <summary>
		/// A null originalFilter adds a blank row with type name "". Otherwise a new filter is
		/// built from the original's hashtable form, so the original instance is not reused. A
		/// duplicate type name makes filters.Add throw.
		/// </summary>
		private void CreateFilter(ExpressionFilterBase originalFilter)
		{
			string filterTypeName = "";
			if (originalFilter != null)
			{
				filterTypeName = originalFilter.Name;
				ExpressionFilterBase filter = ActivitiesFilterManager.CreateFilter(filterTypeName);
				filter.SetFromHashtable(originalFilter.GetAsHashtable());
				this.filters.Add(filterTypeName, filter);
			}
			ExpressionFilterBuilder efb = new ExpressionFilterBuilder();
			efb.Visible = true;
			this.pnlConditions.Controls.Add(efb);
			// The width is set after the row is added so it matches the panel. The anchor then
			// keeps it in step as the panel resizes.
			efb.Width = this.pnlConditions.Width;
			efb.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			efb.Init(filterTypeName, this.filters, this.filterBuilders);
			efb.FilterLoaded += new EventHandler(filterBuilder_FilterLoaded);
			efb.Removed += new EventHandler(filterBuilder_Removed);
			this.EnableAddAsNeeded();
		}

		/// <summary>
		/// The handlers are detached before Dispose so the disposed row no longer calls back into
		/// this control.
		/// </summary>
		private void RemoveFilter(ExpressionFilterBuilder filterBuilder)
		{
			filterBuilder.FilterLoaded -= new EventHandler(filterBuilder_FilterLoaded);
			filterBuilder.Removed -= new EventHandler(filterBuilder_Removed);
			this.pnlConditions.Controls.Remove(filterBuilder);
			filterBuilder.Dispose();
			this.EnableAddAsNeeded();
		}

		private void EnableAddAsNeeded()
		{
			// A row keyed "" is one created with no filter type. While such a row exists, a new
			// row cannot be added.
			this.btnAddConstraint.Enabled = !this.filterBuilders.ContainsKey("");
		}

		private void SetProject(Hashtable project)
		{
			Controller.InheritedActivityBase projectActivityBase = null;
			Controller.InheritedActivity projectActivity = null;
			if (project != null)
			{
				// The project table must hold an int under ProjectActivityBaseId, or the cast
				// throws.
				projectActivityBase = App.Controller.ActivityBases.FindById((int)project["ProjectActivityBaseId"]) as Controller.InheritedActivityBase;
				if (projectActivityBase != null)
					projectActivity = projectActivityBase.GetAVersion();
			}
			// A project is shown only if both its base and a version are found. Otherwise the
			// label resets, and its null Tag removes the project from ActiveFilters.
			if (projectActivityBase != null && projectActivity != null)
			{
				this.lblProject.Text = projectActivity.Name;
				this.lblProject.Tag = projectActivityBase.Id;
				this.lblProject.Enabled = true;
				this.btnRemove.Visible = true;
			}
			else
			{
				this.lblProject.Text = "(none)";
				this.lblProject.Tag = null;
				this.lblProject.Enabled = false;
				this.btnRemove.Visible = false;
			}
		}

		/// <summary> 
		/// Clean up any resources being used.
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

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.grpConditions = new Infragistics.Win.Misc.UltraGroupBox();
			this.btnAddConstraint = new Infragistics.Win.Misc.UltraButton();
			this.pnlConditions = new System.Windows.Forms.Panel();
			this.grpProject = new Infragistics.Win.Misc.UltraGroupBox();
			this.efbFlowLayoutManager = new Infragistics.Win.Misc.UltraFlowLayoutManager(this.components);
			this.lblProject = new Infragistics.Win.Misc.UltraLabel();
			this.btnRemove = new Infragistics.Win.Misc.UltraButton();
			((System.ComponentModel.ISupportInitialize)(this.grpConditions)).BeginInit();
			this.grpConditions.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.grpProject)).BeginInit();
			this.grpProject.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.efbFlowLayoutManager)).BeginInit();
			this.SuspendLayout();
			// 
			// grpConditions
			// 
			this.grpConditions.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.grpConditions.Controls.Add(this.btnAddConstraint);
			this.grpConditions.Controls.Add(this.pnlConditions);
			this.grpConditions.Location = new System.Drawing.Point(16, 8);
			this.grpConditions.Name = "grpConditions";
			this.grpConditions.Size = new System.Drawing.Size(664, 352);
			this.grpConditions.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.grpConditions.TabIndex = 0;
			this.grpConditions.Text = "Find activities that match all these criteria:";
			// 
			// btnAddConstraint
			// 
			this.btnAddConstraint.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnAddConstraint.Location = new System.Drawing.Point(16, 320);
			this.btnAddConstraint.Name = "btnAddConstraint";
			this.btnAddConstraint.Size = new System.Drawing.Size(88, 23);
			this.btnAddConstraint.TabIndex = 1;
			this.btnAddConstraint.Text = "Add Criteria";
			this.btnAddConstraint.Click += new System.EventHandler(this.btnAddConstraint_Click);
			// 
			// pnlConditions
			// 
			this.pnlConditions.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.pnlConditions.Location = new System.Drawing.Point(8, 24);
			this.pnlConditions.Name = "pnlConditions";
			this.pnlConditions.Size = new System.Drawing.Size(648, 288);
			this.pnlConditions.TabIndex = 0;
			// 
			// grpProject
			// 
			this.grpProject.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.grpProject.Controls.Add(this.btnRemove);
			this.grpProject.Controls.Add(this.lblProject);
			this.grpProject.Location = new System.Drawing.Point(16, 368);
			this.grpProject.Name = "grpProject";
			this.grpProject.Size = new System.Drawing.Size(664, 56);
			this.grpProject.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.grpProject.TabIndex = 1;
			this.grpProject.Text = "Only include sub-activities of:";
			// 
			// efbFlowLayoutManager
			// 
			this.efbFlowLayoutManager.Alignment = Infragistics.Win.Layout.FlowLayoutAlignment.Near;
			this.efbFlowLayoutManager.ContainerControl = this.pnlConditions;
			this.efbFlowLayoutManager.Orientation = System.Windows.Forms.Orientation.Vertical;
			this.efbFlowLayoutManager.WrapItems = false;
			// 
			// lblProject
			// 
			this.lblProject.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lblProject.Location = new System.Drawing.Point(16, 24);
			this.lblProject.Name = "lblProject";
			this.lblProject.Size = new System.Drawing.Size(544, 23);
			this.lblProject.TabIndex = 0;
			this.lblProject.Text = "<project>";
			this.lblProject.UseMnemonic = false;
			this.lblProject.WrapText = false;
			// 
			// btnRemove
			// 
			this.btnRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnRemove.Location = new System.Drawing.Point(582, 21);
			this.btnRemove.Name = "btnRemove";
			this.btnRemove.TabIndex = 1;
			this.btnRemove.Text = "Remove";
			this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
			// 
			// FilterListBuilderCtl
			// 
			this.Controls.Add(this.grpProject);
			this.Controls.Add(this.grpConditions);
			this.Name = "FilterListBuilderCtl";
			this.Size = new System.Drawing.Size(696, 432);
			((System.ComponentModel.ISupportInitialize)(this.grpConditions)).EndInit();
			this.grpConditions.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.grpProject)).EndInit();
			this.grpProject.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.efbFlowLayoutManager)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void btnAddConstraint_Click(object sender, System.EventArgs e)
		{
			this.CreateFilter(null);
		}

		private void filterBuilder_Removed(object sender, System.EventArgs e)
		{
			ExpressionFilterBuilder efb = (ExpressionFilterBuilder)sender;
			this.RemoveFilter(efb);
		}

		/// <summary>
		/// Loading a filter may change which keys exist, so the Add button is checked again.
		/// </summary>
		private void filterBuilder_FilterLoaded(object sender, System.EventArgs e)
		{
			this.EnableAddAsNeeded();
		}

		private void btnRemove_Click(object sender, System.EventArgs e)
		{
			this.SetProject(null);
		}
	}
}
