using System.Drawing;

using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.Misc;

namespace Solnotec
{
	/// <summary>
	/// Creation filter to add a button next to the expansion indicator on
	/// GroupBoxes.
	/// Added an event that notifies the state of the content box (visible/hidden)
	/// </summary>
	internal class OLGroupBoxCreationFilter : IUIElementCreationFilter
	{
		#region Private Static Fields

		/// <summary>
		/// Left-button transitions, indexed by the current state's integer value, so the order must
		/// match the OLGroupBoxState declaration.
		/// </summary>
		private static OLGroupBoxState[] trL = new OLGroupBoxState[3] { OLGroupBoxState.MinusRight, 
																OLGroupBoxState.DownRight, 
																OLGroupBoxState.MinusRight};
		/// <summary>
		/// Right-button transitions, indexed the same way; clicking the right button while floating
		/// returns to collapsed.
		/// </summary>
		private static OLGroupBoxState[] trR = new OLGroupBoxState[3] { OLGroupBoxState.DownMinus,
																		  OLGroupBoxState.DownMinus, 
																		  OLGroupBoxState.DownRight };
		// image
		private static Bitmap imgDown, imgRight, imgDownDisabled,  imgRightDisabled, imgMinus, imgVertBar;
		// appearance
		private static Infragistics.Win.Appearance appearance;

		#endregion Private Static Fields

		#region Constructor

		static OLGroupBoxCreationFilter()
		{
			// initialize image & appearance
			imgDown = Images.GetBitmap("Down.bmp");
			imgRight = Images.GetBitmap("Right.bmp");
			imgMinus = Images.GetBitmap("Minus.bmp");
			imgVertBar = Images.GetBitmap("VertBar.bmp");
			imgDownDisabled = Images.GetBitmap("DownDisabled.bmp");
			imgRightDisabled = Images.GetBitmap("RightDisabled.bmp");
			appearance = new Appearance();
			appearance.ImageHAlign = Infragistics.Win.HAlign.Center;
			appearance.ImageVAlign = Infragistics.Win.VAlign.Middle;
		}

		internal OLGroupBoxCreationFilter(OLGroupBoxState state)
		{
			this.state = state;
		}

		#endregion Constructor
	
		#region Private/Internal Fields

		// current state of the filter
		// see OLGroupBoxState declaration for more informations
		private OLGroupBoxState state = OLGroupBoxState.MinusRight;
		// enabled/disabled filter
		private bool enabled = true;
		// event on showing or hiding content
		private ShowInOutGroupBoxEventHandler showEvent = null;
		// development help, identify the button
		private string name = null;
		// groupbox UI element applying the filter
		private UltraExpandableGroupBox grpBox = null;
		// left button added next to the expansion indicator
		private ImageAndTextButtonUIElement btnL = null;
		// right button added next to the expansion indicator
		private ImageAndTextButtonUIElement btnR = null;

		#endregion Private/Internal Fields

		#region Events

		internal event ShowInOutGroupBoxEventHandler ShowEvent
		{ 
			add    { showEvent += value; }
			remove { showEvent -= value; }
		}

		#endregion Events

		#region Properties

		internal OLGroupBoxState State
		{ 
			get { return state; }
			set { EnterState(value); }
		}

		internal string Name
		{ 
			get { return name; }
			set { name = value; }
		}

		internal bool Enabled
		{ 
			get { return enabled; }
			set 
			{
				// when disabled 
				// one of the state is forced
				// and the UI is updated
				enabled = btnL.Enabled = btnR.Enabled = value;
				if (value)
				{
					btnL.Image = (state == OLGroupBoxState.MinusRight) ? imgMinus : imgDown;
					btnR.Image = (state == OLGroupBoxState.DownMinus) ? imgMinus : imgRight;
				}else{
					// Disabling forces the collapsed state, so the content is hidden and the Hide
					// event fires if the state was different.
					EnterState(OLGroupBoxState.DownRight); // force state
					btnL.Image = imgDownDisabled; // update UI
					btnR.Image = imgRightDisabled; // update UI
				}
			}
		}

		#endregion Properties

		#region Methods to Modify State

		internal void PerformClickLeftButton()
		{
			// Throws IndexOutOfRange if the state enum ever holds a value beyond the three table
			// entries.
			EnterState(trL[(int)state]);
		}

		internal void PerformClickRightButton()
		{
			EnterState(trR[(int)state]);
		}

		internal void Collapse()
		{
			if (state == OLGroupBoxState.MinusRight) 
			{
				PerformClickLeftButton();
			}else if (state == OLGroupBoxState.DownMinus) 
			{
				PerformClickRightButton();
			}
		}
		
		internal void Expand(bool down)
		{
			if (down) 
			{
				if (state == OLGroupBoxState.DownRight || state == OLGroupBoxState.DownMinus) 
				{
					PerformClickLeftButton();
				}
			}else{
				if (state == OLGroupBoxState.DownRight || state == OLGroupBoxState.MinusRight) 
				{
					PerformClickRightButton();
				}
			}
		}

		internal void ShowIn()
		{
			Expand(true);
		}

		internal void ShowOut()
		{
			Expand(false);
		}

		#endregion Methods to Modify State

		#region IUIElementCreationFilter members

		public void AfterCreateChildElements(UIElement parent)
		{
			// Only the header gets the custom buttons; every other element keeps its default
			// children.
			if (!(parent is GroupBoxHeaderUIElement)) return;
			// remove other UIElements, from the last one back, so a removal moves no element still to be seen
			for (int i = parent.ChildElements.Count - 1; i >= 0; i--)
			{
				UIElement element = parent.ChildElements[i];
				if (element is GroupBoxExpansionIndicatorUIElement || element is ButtonUIElement)
				{
					parent.ChildElements.Remove(element);
				}
			}
			Rectangle rec = parent.RectInsideBorders;
			// Right-button inset depends on expansion, so the header layout shifts when the box
			// opens or closes.
			int offsetX = (grpBox != null && grpBox.Expanded) ? 0 : 4;
			int offsetXL = (grpBox != null && grpBox.Expanded) ? -2 : 2;
			// The button is square, with its side equal to the inner header height.
			int size = rec.Height-2+2;
			// add left button 
			btnL = new ImageAndTextButtonUIElement(parent);
			btnL.Rect = new Rectangle(rec.X + 2 + offsetXL, rec.Y + 1, size, size);
			btnL.Appearance = appearance;
			btnL.Image = (state == OLGroupBoxState.MinusRight) ? imgMinus : imgDown;
			btnL.ElementClick += new Infragistics.Win.UIElementEventHandler(btnL_ElementClick);
			parent.ChildElements.Add(btnL);
			// add right button
			btnR = new ImageAndTextButtonUIElement(parent);
			btnR.Rect = new Rectangle(rec.X + rec.Width - 2 - size - offsetX, rec.Y + 1, size, size);
			btnR.Appearance = appearance;
			btnR.Image = (state == OLGroupBoxState.DownMinus) ? imgMinus : imgRight;
			btnR.ElementClick += new Infragistics.Win.UIElementEventHandler(btnR_ElementClick);
			parent.ChildElements.Add(btnR);
			// Re-applies the enabled state so the newly created buttons get the disabled images
			// when needed.
			Enabled = enabled; // update UI
		}

		public bool BeforeCreateChildElements(UIElement parent)
		{
			// The group box is captured on the first pass only and is never replaced afterwards.
			if (grpBox == null && parent.Control != null)
			{
				grpBox = parent.Control as UltraExpandableGroupBox;
				// The state recorded so far is applied to the control. EnterState returns early
				// when the state is unchanged, so the recorded state is entered from None.
				OLGroupBoxState recorded = state;
				state = OLGroupBoxState.None;
				EnterState(recorded);
				// Throws if the control is not an UltraExpandableGroupBox, because the cast result
				// would be null.
				name = grpBox.Name + ".Filter";
			}
			// Returning true for the expansion indicator suppresses its default children.
			return parent is GroupBoxExpansionIndicatorUIElement;
		}

		#endregion IUIElementCreationFilter members	

		#region Events Handler

		// event occured when left button is cliked
		private void btnL_ElementClick(object sender, Infragistics.Win.UIElementEventArgs e)
		{
			if (enabled) PerformClickLeftButton();
		}

		// event occured when right button is cliked
		private void btnR_ElementClick(object sender, Infragistics.Win.UIElementEventArgs e)
		{
			if (enabled) PerformClickRightButton();
		}

		#endregion Events Handler

		#region Private 

		// Method entering state
		private void EnterState(OLGroupBoxState state)
		{
			// Re-entering the current state does nothing, so no event fires.
			if (this.state == state) return;
			this.state = state;
			// Without a group box the new state is only recorded, and the UI and event are left
			// for later.
			if (grpBox == null) return;
			switch (state)
			{
				case OLGroupBoxState.DownRight: // contents collapsed
					if (btnL != null && btnR != null)
					{
						btnL.Image = imgDown;
						btnR.Image = imgRight;
					}
					// collapse
					grpBox.Expanded = false;
					// call event
					if (showEvent != null)
						showEvent(grpBox, new ShowInOutGroupBoxEventArgs(ShowInOutGroupBox.Hide));
					break;
				case OLGroupBoxState.MinusRight: // contents expanded
					if (btnL != null && btnR != null)
					{
						btnL.Image = imgMinus;
						btnR.Image = imgRight;
					}
					// expand
					grpBox.Expanded = true;
					// call event
					if (showEvent != null)
						showEvent(grpBox, new ShowInOutGroupBoxEventArgs(ShowInOutGroupBox.ShowInside));
					break;
				case OLGroupBoxState.DownMinus: // contents expand floating
					if (btnL != null && btnR != null)
					{
						btnL.Image = imgDown;
						btnR.Image = imgMinus;
					}
					// collapse
					grpBox.Expanded = false; 
					// call event
					if (showEvent != null)
						showEvent(grpBox, new ShowInOutGroupBoxEventArgs(ShowInOutGroupBox.ShowOutside));
					break;
			}
		}

		#endregion Private
	}
}
