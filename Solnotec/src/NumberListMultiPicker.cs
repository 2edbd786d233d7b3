/*
 * A checkbox list from which the user picks any subset of numbered choices. Init copies parallel
 * arrays of values, descriptions, optional images and current choices, then LoadTree shows one
 * checkable node per entry with a non-empty description. Checks made in the tree are pending: OK
 * copies them back into the choices array, Cancel reloads the tree from the saved choices, and
 * both then raise Finished. OK with nothing checked shows a warning and restores the saved choices
 * instead. The allChecked and noneChecked flags follow the tree's current checks and drive
 * Description and the none-checked guard.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;

namespace Solnotec
{
	/// <summary>
	/// Summary description for MultiPicker.
	/// </summary>
	public class NumberListMultiPicker : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Parallel arrays sharing one index; choices holds the last saved state, while the tree
		/// holds unsaved edits.
		/// </summary>
		int[]     values;
		string[]  descriptions;
		Image[]   images;
		bool[]    choices;
		/// <summary>
		/// Both reflect the tree's nodes, not the saved choices; they are recomputed after each
		/// check change.
		/// </summary>
		bool      allChecked;
		bool      noneChecked;

		string    id;    // an arbitrary ID we generate, just to help us in debugging

#region PublicLogic

		/// <summary>
		/// Example: saved choices true for "Open" and "Closed" and false for a third entry give
		/// "Open, Closed"; entries with an empty description are left out even when chosen.
		/// </summary>
		internal string Description
		{
			get
			{
				if (allChecked)
					return "(anything)";  
				if (noneChecked)
					return "(no allowed choices)";  // should never occur

				ArrayList chosenList = new ArrayList();
				for (int i = 0; i < values.Length; ++i)
				{
					if (choices[i] && (descriptions[i] != ""))
						chosenList.Add(descriptions[i]); 
				}
				return String.Join(", ", (string[]) chosenList.ToArray(typeof(string)));
			}
		}

		/// <summary>
		/// The result holds the same array references as the picker rather than copies, so later
		/// saves show through it.
		/// </summary>
		internal NumberListResults Value
		{
			get
			{
				NumberListResults newData = new NumberListResults(values, descriptions, choices,
					allChecked, noneChecked);
				return newData;
			}
		}

		/// <summary>
		/// Read-only bundle of the picker's arrays and all/none flags handed to callers through
		/// Value.
		/// </summary>
		public struct NumberListResults
		{
			private int[]     values;
			private string[]  descriptions;
			private bool[]    choices;
			private bool      allChecked;
			private bool      noneChecked;

			public NumberListResults(int[] values, string[] descriptions, bool[] choices,
				bool allChecked, bool noneChecked)
			{
				this.values      = values;
				this.descriptions = descriptions;
				this.choices     = choices;
				this.allChecked  = allChecked;
				this.noneChecked = noneChecked;
			}

			// Public properties
			public int[] Values
			{
				get { return values; }
			}
			public string[] Descriptions
			{
				get { return descriptions; }
			}
			public bool[] Choices
			{
				get { return choices; }
			}
			public bool AllChecked
			{
				get { return allChecked; }
			}
			public bool NoneChecked
			{
				get { return noneChecked; }
			}
		}
		#endregion
	
		#region EventLogic

		public event EventHandler Finished;

		#endregion

		#region GUILogic
		Infragistics.Win.UltraWinTree.UltraTree treeOptions;
		Infragistics.Win.Misc.UltraButton btnAll;
		Infragistics.Win.Misc.UltraButton btnNone;
		private Infragistics.Win.Misc.UltraButton btnOK;
		private Infragistics.Win.Misc.UltraButton btnCancel;
		private System.Windows.Forms.Panel panel1;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public NumberListMultiPicker()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		internal void Init(int[] values, string[] descriptions, Image[] images, bool[] choices)
		{
			// Only used to tell instances apart while debugging.
			id = Controller.MakeGuid();

			// Cloned so later saves write into the picker's own arrays and leave the caller's
			// arrays unchanged.
			this.values       =  values.Clone()       as int[];
			this.descriptions =  descriptions.Clone() as string[];
			this.images       = (images == null) ? null :  images.Clone() as Image[];
			this.choices      =  choices.Clone()      as bool[];
			
			LoadTree();
		}

		/// <summary>
		/// Rebuilds the tree from the saved choices, discarding unsaved checks. Each node's key is
		/// its value as text. With no describable entries both flags stay true, and Description
		/// then reports "(anything)".
		/// </summary>
		private void LoadTree()
		{
			treeOptions.Nodes.Clear();
			allChecked  = true;
			noneChecked = true;				// can't be both; if none are checked, neither are

			for (int i = 0; i < values.Length; ++i) 
			{
				if (descriptions[i] == "")
					continue;
				Infragistics.Win.UltraWinTree.UltraTreeNode node;
				node = treeOptions.Nodes.Add(values[i].ToString(), descriptions[i]);
				if (images != null)
					node.Override.NodeAppearance.Image = images[i];
				if (choices[i])
				{
					node.CheckedState = CheckState.Checked;
					noneChecked = false;
				}
				else
				{
					node.CheckedState = CheckState.Unchecked;
					allChecked = false;
				}
			}
			
		}

		/// <summary>
		/// Used for Cancel and for the none-checked case: the tree goes back to the saved choices
		/// before Finished is raised.
		/// </summary>
		internal void ResetAndFinish()
		{
			LoadTree();
			if (Finished != null)
				Finished(this, new System.EventArgs());
		}

		internal void SaveAndFinish()
		{
			// Saving nothing would leave no allowed choice, so the saved state is kept and the
			// tree restored.
			if (noneChecked)
			{
				HandleNoneChecked();
				return;
			}

			// save choices
			int i = 0;
			// Nodes exist only for entries with a description, so entries with an empty
			// description are stepped over to keep nodes and choices lined up.
			foreach (Infragistics.Win.UltraWinTree.UltraTreeNode node in treeOptions.Nodes)
			{
				while (descriptions[i] == "")
					++i;
				bool isChecked = node.CheckedState == CheckState.Checked;
				choices[i++] = isChecked;
			}

			// signal that we're done
			if (Finished != null)
				Finished(this, new System.EventArgs());
		}

		private void HandleNoneChecked()
		{
			MessageBox.Show(this, "Please select (check) at least one option. "
				+ "In the meantime, the previous settings have been restored.",
				"Set Criteria for Activities List", 
				MessageBoxButtons.OK, MessageBoxIcon.Warning		);
			ResetAndFinish();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// The three sample nodes created here are removed by the Nodes.Clear in LoadTree when Init
		/// runs.
		/// </summary>
		private void InitializeComponent()
		{
			Infragistics.Win.UltraWinTree.UltraTreeColumnSet ultraTreeColumnSet1 = new Infragistics.Win.UltraWinTree.UltraTreeColumnSet();
			Infragistics.Win.UltraWinTree.UltraTreeNode ultraTreeNode1 = new Infragistics.Win.UltraWinTree.UltraTreeNode();
			Infragistics.Win.UltraWinTree.UltraTreeNode ultraTreeNode2 = new Infragistics.Win.UltraWinTree.UltraTreeNode();
			Infragistics.Win.UltraWinTree.UltraTreeNode ultraTreeNode3 = new Infragistics.Win.UltraWinTree.UltraTreeNode();
			Infragistics.Win.UltraWinTree.Override override1 = new Infragistics.Win.UltraWinTree.Override();
			this.treeOptions = new Infragistics.Win.UltraWinTree.UltraTree();
			this.btnAll = new Infragistics.Win.Misc.UltraButton();
			this.btnNone = new Infragistics.Win.Misc.UltraButton();
			this.btnOK = new Infragistics.Win.Misc.UltraButton();
			this.btnCancel = new Infragistics.Win.Misc.UltraButton();
			this.panel1 = new System.Windows.Forms.Panel();
			((System.ComponentModel.ISupportInitialize)(this.treeOptions)).BeginInit();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// treeOptions
			// 
			this.treeOptions.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.treeOptions.ColumnSettings.RootColumnSet = ultraTreeColumnSet1;
			this.treeOptions.Indent = 16;
			this.treeOptions.Location = new System.Drawing.Point(8, 8);
			this.treeOptions.Name = "treeOptions";
			ultraTreeNode1.Text = "Node0";
			ultraTreeNode2.Text = "Node1";
			ultraTreeNode3.Text = "Node2";
			this.treeOptions.Nodes.AddRange(new Infragistics.Win.UltraWinTree.UltraTreeNode[] {
																								 ultraTreeNode1,
																								 ultraTreeNode2,
																								 ultraTreeNode3});
			override1.LabelEdit = Infragistics.Win.DefaultableBoolean.False;
			override1.Multiline = Infragistics.Win.DefaultableBoolean.False;
			override1.NodeStyle = Infragistics.Win.UltraWinTree.NodeStyle.CheckBox;
			override1.ReserveImageSpace = Infragistics.Win.DefaultableBoolean.True;
			override1.SelectionType = Infragistics.Win.UltraWinTree.SelectType.None;
			override1.ShowExpansionIndicator = Infragistics.Win.UltraWinTree.ShowExpansionIndicator.Never;
			this.treeOptions.Override = override1;
			this.treeOptions.ShowLines = false;
			this.treeOptions.ShowRootLines = false;
			this.treeOptions.Size = new System.Drawing.Size(190, 110);
			this.treeOptions.TabIndex = 0;
			this.treeOptions.ViewStyle = Infragistics.Win.UltraWinTree.ViewStyle.Standard;
			this.treeOptions.AfterCheck += new Infragistics.Win.UltraWinTree.AfterNodeChangedEventHandler(this.treeOptions_AfterCheck);
			this.treeOptions.Click += new System.EventHandler(this.treeOptions_Click);
			// 
			// btnAll
			// 
			this.btnAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnAll.Location = new System.Drawing.Point(8, 128);
			this.btnAll.Name = "btnAll";
			this.btnAll.Size = new System.Drawing.Size(40, 23);
			this.btnAll.TabIndex = 1;
			this.btnAll.Text = "All";
			this.btnAll.Click += new System.EventHandler(this.btnAll_Click);
			// 
			// btnNone
			// 
			this.btnNone.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnNone.Location = new System.Drawing.Point(48, 128);
			this.btnNone.Name = "btnNone";
			this.btnNone.Size = new System.Drawing.Size(48, 23);
			this.btnNone.TabIndex = 2;
			this.btnNone.Text = "None";
			this.btnNone.Click += new System.EventHandler(this.btnNone_Click);
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOK.Location = new System.Drawing.Point(102, 128);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(40, 23);
			this.btnOK.TabIndex = 3;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.Location = new System.Drawing.Point(142, 128);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(56, 23);
			this.btnCancel.TabIndex = 4;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.SystemColors.ControlLight;
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel1.Controls.Add(this.treeOptions);
			this.panel1.Controls.Add(this.btnAll);
			this.panel1.Controls.Add(this.btnNone);
			this.panel1.Controls.Add(this.btnOK);
			this.panel1.Controls.Add(this.btnCancel);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(208, 160);
			this.panel1.TabIndex = 5;
			// 
			// NumberListMultiPicker
			// 
			this.Controls.Add(this.panel1);
			this.Name = "NumberListMultiPicker";
			this.Size = new System.Drawing.Size(208, 160);
			((System.ComponentModel.ISupportInitialize)(this.treeOptions)).EndInit();
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		private void btnAll_Click(object sender, System.EventArgs e)
		{
			foreach (Infragistics.Win.UltraWinTree.UltraTreeNode node in treeOptions.Nodes)
			{
				node.CheckedState = CheckState.Checked;
			}
			// Set here as well as through AfterCheck so the flags are right immediately.
			allChecked  = true;
			noneChecked = false;
		}

		private void btnNone_Click(object sender, System.EventArgs e)
		{
			foreach (Infragistics.Win.UltraWinTree.UltraTreeNode node in treeOptions.Nodes)
			{
				node.CheckedState = CheckState.Unchecked;
			}
			allChecked  = false;
			noneChecked = true;
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			SaveAndFinish();
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			ResetAndFinish();
		}

		/// <summary>
		/// Both the checkbox rectangle and the point are in tree-control coordinates, so they
		/// compare directly.
		/// </summary>
		private bool InCheckbox(Infragistics.Win.UltraWinTree.UltraTreeNode node, Point pointInTree)
		{
			Infragistics.Win.UIElement nodeElement = node.UIElement;
			Infragistics.Win.UIElement checkboxElement 
				= nodeElement.GetDescendant(typeof(Infragistics.Win.UltraWinTree.NodeCheckBoxUIElement));
			if (checkboxElement != null)
			{
				Rectangle rect = checkboxElement.Rect;
				return rect.Contains(pointInTree);	// point parameter is relative to tree control
			}
			else
				return false;
		}

		/// <summary>
		/// Returns null for clicks on a checkbox so those are left to the tree's own checkbox
		/// toggle; a second toggle here would undo it.
		/// </summary>
		private Infragistics.Win.UltraWinTree.UltraTreeNode GetNodeAtCursor()
		{
			Point ptCursor	  = treeOptions.PointToClient(System.Windows.Forms.Control.MousePosition);
			Infragistics.Win.UltraWinTree.UltraTreeNode node = treeOptions.GetNodeFromPoint(ptCursor);
			if ((node == null) || InCheckbox(node, ptCursor))
				return null;
			else
				return node;
		}

		/// <summary>
		/// Lets a click on a node's text toggle its check as the checkbox does.
		/// </summary>
		private void treeOptions_Click(object sender, System.EventArgs e)
		{
			Infragistics.Win.UltraWinTree.UltraTreeNode node = GetNodeAtCursor();
			if (node != null)
				if (node.CheckedState == CheckState.Checked)
					node.CheckedState = CheckState.Unchecked;
				else
					node.CheckedState = CheckState.Checked;
				
		}

		private void SetAllNoneChecked()
		{
			allChecked  = true;
			noneChecked = true;
			foreach (Infragistics.Win.UltraWinTree.UltraTreeNode node in treeOptions.Nodes)
			{
				bool isChecked = node.CheckedState == CheckState.Checked;
				if (isChecked)
					noneChecked = false;
				else
					allChecked = false;
			}
		}

		/// <summary>
		/// Checked nodes are shown in bold, then the all/none flags are recomputed from every node.
		/// </summary>
		private void treeOptions_AfterCheck(object sender, Infragistics.Win.UltraWinTree.NodeEventArgs e)
		{
			bool isChecked = e.TreeNode.CheckedState == CheckState.Checked;
			e.TreeNode.Override.NodeAppearance.FontData.Bold 
				= isChecked ? Infragistics.Win.DefaultableBoolean.True : Infragistics.Win.DefaultableBoolean.False;
			SetAllNoneChecked();
		}
		#endregion
	}
}
