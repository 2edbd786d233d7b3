/*
 * One row of a filter editor, made of a drop-down tree of field types, a panel that hosts a picker
 * for the chosen field, and a Remove button. Init stores two caller-owned tables, then loads the
 * named filter, fills the tree and attaches the handlers. In the filters table each name maps to
 * its filter object, and in the filterBuilders table each name maps to the row using it. Clicking
 * a tree node calls LoadFilter, which reuses or creates the filter, swaps in a matching picker and
 * raises FilterLoaded. When a picker raises Finished, its values are written back into that shared
 * filter object. Remove unregisters the row and raises Removed.
 */
using System;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.Misc;
using System.Collections;

namespace Solnotec
{
	public class ExpressionFilterBuilder : System.Windows.Forms.UserControl
	{
		#region Designer Code
		private Infragistics.Win.Misc.UltraDropDownButton btnField;
        private Infragistics.Win.Misc.UltraPopupControlContainer ppcField;
		private Infragistics.Win.UltraWinTree.UltraTree treeFields;
		private System.Windows.Forms.Panel pnlPicker;
		private Infragistics.Win.Misc.UltraButton btnRemove;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
        public event System.EventHandler Removed;
        public event System.EventHandler FilterLoaded;
		public ExpressionFilterBuilder()
		{
			InitializeComponent();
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
            Infragistics.Win.UltraWinTree.UltraTreeColumnSet ultraTreeColumnSet1 = new Infragistics.Win.UltraWinTree.UltraTreeColumnSet();
			this.btnField = new Infragistics.Win.Misc.UltraDropDownButton();
            this.ppcField = new Infragistics.Win.Misc.UltraPopupControlContainer(this.components);
			this.treeFields = new Infragistics.Win.UltraWinTree.UltraTree();
			this.pnlPicker = new System.Windows.Forms.Panel();
			this.btnRemove = new Infragistics.Win.Misc.UltraButton();
            ((System.ComponentModel.ISupportInitialize)(this.treeFields)).BeginInit();
            this.SuspendLayout();
            //
            // btnField
            //
            this.btnField.ButtonStyle = Infragistics.Win.UIElementButtonStyle.WindowsVistaToolbarButton;
            this.btnField.Location = new System.Drawing.Point( 8, 8 );
            this.btnField.Name = "btnField";
            this.btnField.PopupItemKey = "treeFields";
            this.btnField.PopupItemProvider = this.ppcField;
            this.btnField.ShowFocusRect = false;
            this.btnField.ShowOutline = false;
            this.btnField.Size = new System.Drawing.Size( 240, 24 );
            this.btnField.Style = Infragistics.Win.Misc.SplitButtonDisplayStyle.DropDownLeft;
            this.btnField.TabIndex = 0;
            this.btnField.Text = selectAFieldDescription;
            this.btnField.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            //
            // ppcField
            //
            this.ppcField.PopupControl = this.treeFields;
            //
            // treeFields
            //
            this.treeFields.ColumnSettings.RootColumnSet = ultraTreeColumnSet1;
            this.treeFields.Location = new System.Drawing.Point( 8, 56 );
            this.treeFields.Name = "treeFields";
            this.treeFields.ShowLines = false;
            this.treeFields.ShowRootLines = false;
            this.treeFields.Size = new System.Drawing.Size( 240, 152 );
            this.treeFields.TabIndex = 1;
            this.treeFields.Visible = false;
            //
            // pnlPicker
            //
            this.pnlPicker.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left )
                        | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.pnlPicker.Location = new System.Drawing.Point( 256, 8 );
            this.pnlPicker.Name = "pnlPicker";
            this.pnlPicker.Size = new System.Drawing.Size( 232, 24 );
            this.pnlPicker.TabIndex = 2;
            //
            // btnRemove
            //
            this.btnRemove.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.btnRemove.Location = new System.Drawing.Point( 504, 8 );
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.ShowFocusRect = false;
            this.btnRemove.ShowOutline = false;
            this.btnRemove.TabIndex = 3;
            this.btnRemove.Text = "Remove";
            //
            // ExpressionFilterBuilder
            //
            this.Controls.Add( this.btnRemove );
            this.Controls.Add( this.pnlPicker );
            this.Controls.Add( this.treeFields );
            this.Controls.Add( this.btnField );
            this.Name = "ExpressionFilterBuilder";
            this.Size = new System.Drawing.Size( 584, 40 );
            ( (System.ComponentModel.ISupportInitialize)( this.treeFields ) ).EndInit();
            this.ResumeLayout( false );

        }
		#endregion
		#endregion
		private const string selectAFieldKey = "none";
		private const string selectAFieldDescription = "Select a field...";
		/// <summary>
		/// Shared with the caller, so a field chosen again, by this row or another, gets back the
		/// filter object that already holds its settings.
		/// </summary>
		private Hashtable filters;
		/// <summary>
		/// Shared across rows and used by ppcField_Opening to hide fields that another row has
		/// already taken.
		/// </summary>
		private Hashtable filterBuilders;
		private ExpressionFilterBase filter = null;
		internal ExpressionFilterBase Filter { get { return filter; }	}
		/// <summary>
		/// Yields "" while no field is chosen, and LoadFilter and btnRemove_Click use that "" as
		/// this row's key in filterBuilders.
		/// </summary>
		internal string FilterName { get { if(filter!=null) return filter.Name; else return "";	}	}
		/// <summary>
		/// Valid only after LoadPanel has put a picker in pnlPicker, because it reads the panel's
		/// first control as an IFilterPicker.
		/// </summary>
		internal string Description { get { return btnField.Text + " " + ((IFilterPicker)pnlPicker.Controls[0]).Description; } }

        #region Public stuff
		internal void Init(string filterName,Hashtable filters,Hashtable filterBuilders)
		{
			this.filters=filters;
			this.filterBuilders=filterBuilders;
            
			// Runs before the handlers below are attached, so only FilterLoaded subscribers added
			// before Init see the initial load.
			LoadFilter(filterName);

			FillTree();

            ppcField.Opening += new System.ComponentModel.CancelEventHandler(ppcField_Opening);
			treeFields.Click+=new EventHandler(treeFields_Click);
			btnRemove.Click+=new EventHandler(btnRemove_Click);
        }

		#endregion

        #region Event handlers
		/// <summary>
		/// Adds one root node per FilterTypes value, keyed by the enum name and captioned with its
		/// description. Types whose description is empty are left out of the tree.
		/// </summary>
		private void FillTree()
		{
			treeFields.Nodes.Clear();
			foreach(ActivitiesFilterManager.FilterTypes type in Enum.GetValues(typeof(ActivitiesFilterManager.FilterTypes)))
			{
				string description = ActivitiesFilterManager.GetFilterTypeDescription(type);
				if(description!="")
					treeFields.Nodes.Add(type.ToString(), description);
			}
		}
		/// <summary>
		/// Suppose this row holds X and another row holds Y. Then X stays visible as the row's own
		/// choice, Y is hidden, and an unclaimed Z is visible. With no filter loaded, only
		/// unclaimed fields show.
		/// </summary>
		private void ppcField_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			foreach(UltraTreeNode node in treeFields.Nodes)
			{
				bool containsKey=filterBuilders.ContainsKey(node.Key);
				node.Visible=filter==null?(!containsKey):(node.Key==filter.Name || !containsKey);
			}
		}
		
		/// <summary>
		/// Does nothing when the same field is chosen again, so the current picker and its state
		/// are kept. Any other name, or "", moves this row's registration from the old key to the
		/// new one before the name is checked.
		/// </summary>
		private void LoadFilter(string filterName)
		{
			if(filterName==""||filterName!=FilterName)
			{
				filterBuilders.Remove(FilterName);
				filterBuilders.Add(filterName,this);
				object enumVal = Util.EnumFind(typeof(ActivitiesFilterManager.FilterTypes),filterName);
				// An empty name, or one matching no FilterTypes value, leaves the row registered
				// but with no filter, and it shows the placeholder text.
				if(filterName==""||enumVal==null)
				{
					filter=null;
					btnField.Text=selectAFieldDescription;
					return;
				}
				
				ActivitiesFilterManager.FilterTypes type = (ActivitiesFilterManager.FilterTypes)enumVal;
				// Reuses the stored filter so that its earlier settings are kept; otherwise it
				// creates and stores a new one.
				if(filters.ContainsKey(filterName))
					filter=(ExpressionFilterBase)filters[filterName];
				else
				{
					filter=ActivitiesFilterManager.CreateFilter(filterName);
					filters.Add(filterName,filter);
				}

				btnField.Text=ActivitiesFilterManager.GetFilterTypeDescription(type);
				LoadPanel();
				// Raised only after a successful load, never when the row is reset to the
				// placeholder.
				if (this.FilterLoaded != null)
					this.FilterLoaded(this,new EventArgs());
			}
		}
		/// <summary>
		/// Builds a picker matching the runtime type of the filter, and the first type test that
		/// matches wins. Each picker is filled from the filter's current values, docked to fill the
		/// panel and wired to picker_Finished.
		/// </summary>
		private void LoadPanel()
		{
			ClearPanel();
			if(filter != null)
			{
				if(filter is NumberListExpressionFilter)
				{
					NumberListExpressionFilter numListFilter = filter as NumberListExpressionFilter;
					NumberListMultiPickerDropdown picker = new NumberListMultiPickerDropdown();
					string[] deps = ActivitiesFilterManager.GetFilterTypeChoiceDescriptions(numListFilter.Name);
					picker.Init(numListFilter.ChoiceValues,deps,null,numListFilter.Choices);
					pnlPicker.Controls.Add(picker);
					picker.Dock = DockStyle.Fill;
					picker.Finished+=new EventHandler(picker_Finished);
				}
				else if(filter is ContactListExpressionFilter)
				{
					ContactListExpressionFilter contactListFilter = filter as ContactListExpressionFilter;
					ContactsMultiPickerDropdown picker = new ContactsMultiPickerDropdown();
                    int[] ids = contactListFilter.ContactIds;
                    int totalContacts = App.Controller.Contacts.Count;
					// ExcludeThese decides whether the stored ids are shown as contacts to leave
					// out or contacts to keep.
					if(contactListFilter.ExcludeThese)
						picker.Init(ids,ContactsMultiPicker.ContactsInitModes.ContactsToExclude);
					else
						picker.Init(ids,ContactsMultiPicker.ContactsInitModes.ContactsToInclude);
					pnlPicker.Controls.Add(picker);
					picker.Dock = DockStyle.Fill;
					picker.Finished+=new EventHandler(picker_Finished);
				}
				else if(filter is TextExpressionFilter)
				{
					TextExpressionFilter textFilter = filter as TextExpressionFilter;
					// For the Requestor field no picker is added, so the panel stays empty.
					if(filter.Name == ActivitiesFilterManager.FilterTypes.Requestor.ToString())
					{
						MessageBox.Show("Old one!");
					}
					else
					{
						TextFilterPicker picker = new TextFilterPicker();
						picker.Init(textFilter.SearchText,textFilter.SearchType);
						pnlPicker.Controls.Add(picker);
						picker.Dock = DockStyle.Fill;
						picker.Finished+=new EventHandler(picker_Finished);
					}
				}
				else if(filter is MultiColumnTextExpressionFilter)
				{
					MultiColumnTextExpressionFilter textFilter = filter as MultiColumnTextExpressionFilter;
					TextFilterPicker picker = new TextFilterPicker();
					picker.Init(textFilter.SearchText,textFilter.SearchType);
					pnlPicker.Controls.Add(picker);
					picker.Dock = DockStyle.Fill;
					picker.Finished+=new EventHandler(picker_Finished);
				}
				else if(filter is OnMyPlateOrDueExpressionFilter)
				{
					OnMyPlateOrDueExpressionFilter onMyPlateOrDueFilter = filter as OnMyPlateOrDueExpressionFilter;
					OnMyPlateOrDuePickerDropdown picker=new OnMyPlateOrDuePickerDropdown();
					picker.Init(onMyPlateOrDueFilter.FilterType,onMyPlateOrDueFilter.RelativeDateBefore);
					pnlPicker.Controls.Add(picker);
					picker.Dock=DockStyle.Fill;
					picker.Finished+=new EventHandler(picker_Finished);
				}
				else if(filter is DateExpressionFilter)
				{
					DateExpressionFilter dateFilter = filter as DateExpressionFilter;
					DateFilterPickerDropdown picker=new DateFilterPickerDropdown();
					picker.Init(dateFilter.DateBefore,dateFilter.RelativeDateBefore,dateFilter.DateAfter,dateFilter.RelativeDateAfter);
					pnlPicker.Controls.Add(picker);
					picker.Dock=DockStyle.Fill;
					picker.Finished+=new EventHandler(picker_Finished);
				}
				
			}
		}
		/// <summary>
		/// Disposes the old pickers before clearing, because Clear only detaches them from the
		/// panel.
		/// </summary>
		private void ClearPanel()
		{
			foreach(Control oldControl in pnlPicker.Controls)
			{
				oldControl.Dispose();
			}
			pnlPicker.Controls.Clear();
		}
		/// <summary>
		/// Converts the screen mouse position to tree client coordinates. Returns null when the
		/// click lands on empty space.
		/// </summary>
		private UltraTreeNode GetNodeAtCursor()
		{
			System.Drawing.Point mouseCoords = treeFields.PointToClient(Control.MousePosition);
			UltraTreeNode node = treeFields.GetNodeFromPoint(mouseCoords);
			return node;
		}
	
		/// <summary>
		/// The drop-down closes only when a node was hit, so a click on blank space keeps it open.
		/// </summary>
		private void treeFields_Click(object sender, EventArgs e)
		{
			UltraTreeNode selectedNode = GetNodeAtCursor();
			if(selectedNode!=null)
			{
				LoadFilter(selectedNode.Key);
				btnField.CloseUp();
			}
		}
		/// <summary>
		/// Works out the picker from the sender's type and casts the filter to the type LoadPanel
		/// paired with that picker.
		/// </summary>
		private void picker_Finished(object sender, EventArgs e)
		{
			if(sender is NumberListMultiPickerDropdown)
			{
				NumberListMultiPickerDropdown picker = (NumberListMultiPickerDropdown)sender;
				NumberListMultiPicker.NumberListResults results = picker.Value;
				NumberListExpressionFilter numListFilter = (NumberListExpressionFilter)filter;
				numListFilter.SetAll(numListFilter.ChoiceNames,results.Choices);
			}
			else if(sender is TextFilterPicker)
			{
				TextFilterPicker picker = (TextFilterPicker)sender;
				if(filter is TextExpressionFilter)
				{
					TextExpressionFilter textFilter = (TextExpressionFilter)filter;
					textFilter.Set(picker.SearchText,picker.SearchType);
				}
				else if(filter is MultiColumnTextExpressionFilter)
				{
					MultiColumnTextExpressionFilter textFilter = (MultiColumnTextExpressionFilter)filter;
					textFilter.Set(picker.SearchText,picker.SearchType);
				}
			}
			if(sender is ContactsMultiPickerDropdown)
			{
				ContactsMultiPickerDropdown picker = (ContactsMultiPickerDropdown)sender;
                ContactListExpressionFilter contactFilter = (ContactListExpressionFilter)filter;
				// Stores whichever list is shorter. With 3 checked and 7 unchecked, the 3 checked
				// ids are saved as an include list. With 8 checked and 2 unchecked, the 2
				// unchecked ids are saved with the exclude flag. A tie uses the checked list.
				if(picker.NumberChecked<=picker.NumberUnchecked)
					contactFilter.Set(picker.CheckedContactIds,false);
				else
					contactFilter.Set(picker.UncheckedContactIds,true);
			}	
			else if(sender is OnMyPlateOrDuePickerDropdown)
			{
				OnMyPlateOrDuePickerDropdown picker = (OnMyPlateOrDuePickerDropdown)sender;
				// This local variable hides the field, which is why the cast reads this.filter.
				OnMyPlateOrDueExpressionFilter filter=(OnMyPlateOrDueExpressionFilter)this.filter;
				filter.Set(picker.FilterType,picker.RelativeDateBefore);
			}
			else if(sender is DateFilterPickerDropdown)
			{
				DateFilterPickerDropdown picker = (DateFilterPickerDropdown)sender;
				DateExpressionFilter dateFilter = (DateExpressionFilter)this.filter;
				dateFilter.Set(picker.NullableDateBefore,picker.RelativeDateBefore,picker.NullableDateAfter,picker.RelativeDateAfter);
			}
		}
		/// <summary>
		/// Only unregisters the row. The filter stays in the filters table, so choosing the field
		/// again elsewhere brings back its settings.
		/// </summary>
		private void btnRemove_Click(object sender, EventArgs e)
		{
			filterBuilders.Remove(FilterName);
            if (this.Removed != null)
                this.Removed(this,new EventArgs());
		}
		#endregion
	}
}
