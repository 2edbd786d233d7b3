/*
 * Lets the user pick a notes filter level with a four-position vertical slider or by clicking one
 * of four labels. Slider position i maps to sliderLevels[i] and to sliderLabels[i]. Init must run
 * after construction to wire the handlers. After that, every slider change bolds the matching
 * label and raises ValueChanged with the mapped level. Label clicks and mouse releases raise
 * UserInputFinished.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinSchedule;
using Infragistics.Win.UltraWinTabControl;
using Solnotec;

namespace Solnotec
{
	public class NotesFilter : UserControl
	{
		private NotesShareControl journal;
		/// <summary>
		/// Indexed by slider position 0 to 3, matching levelSlider.Maximum of 3. Positions 1 and 2
		/// both hold SelectedAndSubs, so a level does not identify a single position.
		/// </summary>
		private NotesShareControl.ActivityFilterLevels[] sliderLevels;
		/// <summary>
		/// Parallel to sliderLevels: label i names position i, and SetSliderLabels bolds it while
		/// that position is selected.
		/// </summary>
		private UltraLabel[] sliderLabels;

		public class ValueChangedEventArgs : EventArgs 
		{
			private NotesShareControl.ActivityFilterLevels filterLevel;
			
			public ValueChangedEventArgs(NotesShareControl.ActivityFilterLevels filterLevel)
			{
				this.filterLevel = filterLevel;
			}

			public NotesShareControl.ActivityFilterLevels FilterLevel
			{
				get {return filterLevel;}
			}
		}

		public delegate void ValueChangedEventHandler(object sender, ValueChangedEventArgs e);
		public event ValueChangedEventHandler ValueChanged;

		public event EventHandler UserInputFinished;

		private System.ComponentModel.Container components = null;
		private UltraLabel lblAll;
		private UltraLabel lblFilteredAndSubs;
		private UltraLabel lblSelectedAndSubs;
		private UltraLabel lblSelected;
		private TrackBar levelSlider;

		public NotesFilter()
		{
			InitializeComponent();
			sliderLevels = new NotesShareControl.ActivityFilterLevels[] {
					NotesShareControl.ActivityFilterLevels.Selected,
					NotesShareControl.ActivityFilterLevels.SelectedAndSubs,
					// NotesShareControl has no level for the activities above, so this position
					// filters as SelectedAndSubs.
					NotesShareControl.ActivityFilterLevels.SelectedAndSubs,
					NotesShareControl.ActivityFilterLevels.All
				};

			sliderLabels = new UltraLabel[] {
					lblSelected,
					lblSelectedAndSubs,
					lblFilteredAndSubs,
					lblAll
				};
		}

		/// <summary>
		/// Subscribes the handlers here rather than in the constructor, so a second call would
		/// subscribe each of them twice.
		/// </summary>
		public void Init(NotesShareControl journal)
		{
			this.journal = journal;
			levelSlider.ValueChanged += new System.EventHandler(levelSlider_ValueChanged);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(NotesFilter_MouseUp);
			for(int i=0;i<sliderLabels.Length;i++)
			{
				// The position index is stored in Tag so label_Click can set the slider directly.
				sliderLabels[i].Tag = i;
				sliderLabels[i].Click += new EventHandler(label_Click);
			}
			levelSlider.MouseUp += new MouseEventHandler(levelSlider_MouseUp);
			SetSliderLabels();
		}

		public NotesShareControl.ActivityFilterLevels FilterLevel
		{
			get
			{
				// For example, Value 2 reads back as SelectedAndSubs, the same as position 1.
				return sliderLevels[levelSlider.Value];
			}
			set
			{
				levelSlider.Value = Util.ArrayFind(sliderLevels, value);
			}
			
		}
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

		private void InitializeComponent()
		{
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			this.levelSlider = new System.Windows.Forms.TrackBar();
			this.lblAll = new Infragistics.Win.Misc.UltraLabel();
			this.lblFilteredAndSubs = new Infragistics.Win.Misc.UltraLabel();
			this.lblSelectedAndSubs = new Infragistics.Win.Misc.UltraLabel();
			this.lblSelected = new Infragistics.Win.Misc.UltraLabel();
			((System.ComponentModel.ISupportInitialize)(this.levelSlider)).BeginInit();
			this.SuspendLayout();
			// 
			// levelSlider
			// 
			this.levelSlider.Location = new System.Drawing.Point(0, 0);
			this.levelSlider.Maximum = 3;
			this.levelSlider.Name = "levelSlider";
			this.levelSlider.Orientation = System.Windows.Forms.Orientation.Vertical;
			this.levelSlider.Size = new System.Drawing.Size(45, 104);
			this.levelSlider.TabIndex = 0;
			// 
			// lblAll
			// 
			this.lblAll.Location = new System.Drawing.Point(48, 8);
			this.lblAll.Name = "lblAll";
			this.lblAll.Size = new System.Drawing.Size(248, 16);
			this.lblAll.TabIndex = 1;
			this.lblAll.Text = "All Notes";
			// 
			// lblFilteredAndSubs
			// 
			appearance1.FontData.BoldAsString = "True";
			this.lblFilteredAndSubs.Appearance = appearance1;
			this.lblFilteredAndSubs.Location = new System.Drawing.Point(48, 32);
			this.lblFilteredAndSubs.Name = "lblFilteredAndSubs";
			this.lblFilteredAndSubs.Size = new System.Drawing.Size(248, 16);
			this.lblFilteredAndSubs.TabIndex = 2;
			this.lblFilteredAndSubs.Text = "Notes for Above Activities and Subs";
			// 
			// lblSelectedAndSubs
			// 
			this.lblSelectedAndSubs.Location = new System.Drawing.Point(48, 56);
			this.lblSelectedAndSubs.Name = "lblSelectedAndSubs";
			this.lblSelectedAndSubs.Size = new System.Drawing.Size(248, 16);
			this.lblSelectedAndSubs.TabIndex = 3;
			this.lblSelectedAndSubs.Text = "Notes for Selected Activity and Subs";
			// 
			// lblSelected
			// 
			this.lblSelected.Location = new System.Drawing.Point(48, 80);
			this.lblSelected.Name = "lblSelected";
			this.lblSelected.Size = new System.Drawing.Size(248, 16);
			this.lblSelected.TabIndex = 4;
			this.lblSelected.Text = "Notes for Selected Activity";
			// 
			// NotesFilter
			// 
			this.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.Controls.Add(this.lblSelected);
			this.Controls.Add(this.lblSelectedAndSubs);
			this.Controls.Add(this.lblFilteredAndSubs);
			this.Controls.Add(this.lblAll);
			this.Controls.Add(this.levelSlider);
			this.Name = "NotesFilter";
			this.Size = new System.Drawing.Size(304, 104);
			((System.ComponentModel.ISupportInitialize)(this.levelSlider)).EndInit();
			this.ResumeLayout(false);

		}
		private void levelSlider_ValueChanged(object sender, System.EventArgs e)
		{
			SetSliderLabels();
			if(ValueChanged != null)
			{
				ValueChanged(this, new ValueChangedEventArgs(sliderLevels[levelSlider.Value]));
			}
		}

		private void SetSliderLabels()
		{
			for(int i=0;i<sliderLevels.Length;i++)
			{
				// Only the label at the current position ends up bold.
				sliderLabels[i].Appearance.FontData.Bold = (levelSlider.Value == i) ? DefaultableBoolean.True : DefaultableBoolean.False;
			}
		}

		private void label_Click(object sender, EventArgs e)
		{
			UltraLabel lbl = (UltraLabel)sender;
			levelSlider.Value = (int)lbl.Tag; // this triggers levelSlider_ValueChanged
			// This is raised even when the clicked label was already selected and the slider value
			// did not change.
			FinishUserInput();
		}

		public string TextForLevel(NotesShareControl.ActivityFilterLevels level)
		{
			int index = Util.ArrayFind(sliderLevels, level);
			// Returns the text of the label at whichever position ArrayFind reports for the level.
			return sliderLabels[index].Text;
		}

		private void NotesFilter_MouseUp(object sender, MouseEventArgs e)
		{
			FinishUserInput();
		}
		private void levelSlider_MouseUp(object sender, MouseEventArgs e)
		{
			FinishUserInput();
		}

		private void FinishUserInput()
		{
			if(UserInputFinished != null)
			{
				UserInputFinished(this, new EventArgs());
			}
		}
	}
}
