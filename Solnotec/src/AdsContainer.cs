/*
 * Shows up to four sponsored-link labels for the current activity, either side by side or stacked,
 * then fades them in and counts how long each ad stays visible. The Activity and Shown properties
 * decide when to ask App.AdServer for ads. LoadAds then fills the labels, keeps the ads array and
 * starts the tracking and fade-in timers. Handlers for events from the main form, the ad server
 * and the activity table all feed back into Activity. Subscribe runs from OnLoad and needs a
 * parent form, and Init must be called before the activity-detail and validity handlers do
 * anything.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Data;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.FormattedLinkLabel;
using Infragistics.Win.Misc;
using static Solnotec.Controller;
using System.Diagnostics;

namespace Solnotec
{
	#region AdsContainer
	/// <summary>
	/// Container for all the links to advertisements returned from the ad server.
	/// </summary>
	public class AdsContainer : UserControl, ISubscriber
	{
		#region AdsContainer Designer-Generated Code
		#region AdsContainer Constructor
		internal AdsContainer()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// This array fixes the order used everywhere: ad n goes to label n, so lnk1 to lnk4
			// take ads 0 to 3, and maxNumAds becomes 4.
			linkLabels = new UltraFormattedLinkLabel[] { lnk1, lnk2, lnk3, lnk4 };
			foreach (UltraFormattedLinkLabel linkLabel in linkLabels)
				linkLabel.LinkClicked += new Infragistics.Win.FormattedLinkLabel.LinkClickedEventHandler(linkLabel_LinkClicked);
			maxNumAds = linkLabels.Length;
			// Each tracking tick counts as one second of display in trackingTimer_Tick. With a 50
			// ms fade tick and 10 steps, a full fade takes about 500 ms.
			trackingTimer.Interval = 1000;
			fadeInTimer.Interval = millisBetweenFadeInTicks;
		}
		#endregion

		#region AdsContainer Dispose
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
				if( components != null )
					components.Dispose();
			base.Dispose( disposing );
		}
		#endregion

		#region AdsContainer Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance19 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance20 = new Infragistics.Win.Appearance();
			this.lnk1 = new Infragistics.Win.FormattedLinkLabel.UltraFormattedLinkLabel();
			this.lnk2 = new Infragistics.Win.FormattedLinkLabel.UltraFormattedLinkLabel();
			this.lnk3 = new Infragistics.Win.FormattedLinkLabel.UltraFormattedLinkLabel();
			this.lnk4 = new Infragistics.Win.FormattedLinkLabel.UltraFormattedLinkLabel();
			this.trackingTimer = new System.Windows.Forms.Timer(this.components);
			this.fadeInTimer = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// lnk1
			// 
			appearance1.FontData.UnderlineAsString = "False";
			appearance1.ForeColor = System.Drawing.Color.Black;
			this.lnk1.ActiveLinkAppearance = appearance1;
			appearance2.FontData.UnderlineAsString = "False";
			appearance2.ForeColor = System.Drawing.Color.Black;
			this.lnk1.Appearance = appearance2;
			this.lnk1.HotTrackLinkAppearance = appearance3;
			appearance4.FontData.UnderlineAsString = "False";
			appearance4.ForeColor = System.Drawing.Color.Black;
			this.lnk1.LinkAppearance = appearance4;
			this.lnk1.Location = new System.Drawing.Point(8, 0);
			this.lnk1.Name = "lnk1";
			this.lnk1.Padding = new System.Drawing.Size(0, 0);
			this.lnk1.Size = new System.Drawing.Size(190, 48);
			this.lnk1.TabIndex = 0;
			this.lnk1.TabStop = true;
			this.lnk1.Value = "";
			this.lnk1.VisitedLinkAppearance = appearance5;
			// 
			// lnk2
			// 
			appearance6.FontData.UnderlineAsString = "False";
			appearance6.ForeColor = System.Drawing.Color.Black;
			this.lnk2.ActiveLinkAppearance = appearance6;
			appearance7.FontData.UnderlineAsString = "False";
			appearance7.ForeColor = System.Drawing.Color.Black;
			this.lnk2.Appearance = appearance7;
			this.lnk2.HotTrackLinkAppearance = appearance8;
			appearance9.FontData.UnderlineAsString = "False";
			appearance9.ForeColor = System.Drawing.Color.Black;
			this.lnk2.LinkAppearance = appearance9;
			this.lnk2.Location = new System.Drawing.Point(200, 0);
			this.lnk2.Name = "lnk2";
			this.lnk2.Padding = new System.Drawing.Size(0, 0);
			this.lnk2.Size = new System.Drawing.Size(190, 48);
			this.lnk2.TabIndex = 1;
			this.lnk2.TabStop = true;
			this.lnk2.Value = "";
			this.lnk2.VisitedLinkAppearance = appearance10;
			// 
			// lnk3
			// 
			appearance11.FontData.UnderlineAsString = "False";
			appearance11.ForeColor = System.Drawing.Color.Black;
			this.lnk3.ActiveLinkAppearance = appearance11;
			appearance12.FontData.UnderlineAsString = "False";
			appearance12.ForeColor = System.Drawing.Color.Black;
			this.lnk3.Appearance = appearance12;
			this.lnk3.HotTrackLinkAppearance = appearance13;
			appearance14.FontData.UnderlineAsString = "False";
			appearance14.ForeColor = System.Drawing.Color.Black;
			this.lnk3.LinkAppearance = appearance14;
			this.lnk3.Location = new System.Drawing.Point(384, 0);
			this.lnk3.Name = "lnk3";
			this.lnk3.Padding = new System.Drawing.Size(0, 0);
			this.lnk3.Size = new System.Drawing.Size(190, 48);
			this.lnk3.TabIndex = 2;
			this.lnk3.TabStop = true;
			this.lnk3.Value = "";
			this.lnk3.VisitedLinkAppearance = appearance15;
			// 
			// lnk4
			// 
			appearance16.FontData.UnderlineAsString = "False";
			appearance16.ForeColor = System.Drawing.Color.Black;
			this.lnk4.ActiveLinkAppearance = appearance16;
			appearance17.FontData.UnderlineAsString = "False";
			appearance17.ForeColor = System.Drawing.Color.Black;
			this.lnk4.Appearance = appearance17;
			this.lnk4.HotTrackLinkAppearance = appearance18;
			appearance19.FontData.UnderlineAsString = "False";
			appearance19.ForeColor = System.Drawing.Color.Black;
			this.lnk4.LinkAppearance = appearance19;
			this.lnk4.Location = new System.Drawing.Point(576, 0);
			this.lnk4.Name = "lnk4";
			this.lnk4.Padding = new System.Drawing.Size(0, 0);
			this.lnk4.Size = new System.Drawing.Size(190, 48);
			this.lnk4.TabIndex = 3;
			this.lnk4.TabStop = true;
			this.lnk4.Value = "";
			this.lnk4.VisitedLinkAppearance = appearance20;
			// 
			// trackingTimer
			// 
			this.trackingTimer.Interval = 1000;
			this.trackingTimer.Tick += new System.EventHandler(this.trackingTimer_Tick);
			// 
			// fadeInTimer
			// 
			this.fadeInTimer.Tick += new System.EventHandler(this.fadeInTimer_Tick);
			// 
			// AdsContainer
			// 
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.lnk3);
			this.Controls.Add(this.lnk4);
			this.Controls.Add(this.lnk1);
			this.Controls.Add(this.lnk2);
			this.Name = "AdsContainer";
			this.Size = new System.Drawing.Size(856, 48);
			this.ResumeLayout(false);

		}
		#endregion
		#endregion

		#region AdsContainer Initialization
		/// <summary>
		/// Set only by Init; the activity-detail and validity handlers return early until then.
		/// </summary>
		private bool isInitialized = false;
		/// <summary>
		/// Initializes AdsContainer control.
		/// </summary>
		internal void Init(DockablePaneBase tab)
		{
			Format();
			// A null tab makes the handlers skip their selected-tab check.
			this.tab = tab;
			isInitialized = true;
		}
		#endregion

		#region AdsContainer Formatting
		/// <summary>
		/// Lays the labels out by viewType. Wide with width 190 gives x = 4, 198, 392, 586 at y =
		/// 0. Tall with 3 lines gives h = 48 and y = 4, 56, 108, 160.
		/// </summary>
		private void Format()
		{
			// Enum.Parse throws on an unknown color name rather than returning null, so a failed
			// parse leaves value null and the White fallback runs.
			Object value = null;
			try
			{
				// The name is matched ignoring case.
				value = Enum.Parse(typeof(KnownColor), App.AdServer.AdsBackColor, true);
			}
			catch (ArgumentException)
			{
			}
			if (value != null)
				this.BackColor = Color.FromKnownColor((KnownColor) value);
			else
				this.BackColor = Color.White;
			int padx = linkWidthPadding;
			// Wide is a single row, so there is no top padding.
			int pady = (viewType == ViewTypes.Wide) ? 0 : linkHeightPadding;
			int h = linkLineHeight * App.AdServer.AdsFormattedLines;
			int w = App.AdServer.AdsFormattedWidth;
			SuspendLayout();
			foreach (UltraFormattedLinkLabel linkLabel in linkLabels)
			{
				linkLabel.Location = new Point(padx, pady);
				if (viewType == ViewTypes.Wide)
					padx += w + linkWidthPadding;
				else
					pady += h + linkHeightPadding;
				linkLabel.Size = new Size(App.AdServer.AdsFormattedWidth, linkLineHeight * App.AdServer.AdsFormattedLines);
				// Resets labels to fully opaque, so calling Format after LoadAds shows them at
				// once; a running fade timer still overwrites the level of filled labels on its
				// later ticks.
				linkLabel.Appearance.AlphaLevel = 255;
				linkLabel.Appearance.ForegroundAlpha = Alpha.UseAlphaLevel;
			}
			ResumeLayout();
		}
		#endregion

		#region AdsContainer Properties

		/// <summary>
		/// Gets / sets whether or not this AdsContainer is being shown.
		/// </summary>
		[ReadOnly(true)]
		internal bool Shown
		{
			get
			{
				return shown;
			}
			// Setting true fetches ads only when none are loaded yet. Setting false leaves loaded
			// labels and running timers as they are.
			set
			{
				shown = value;
				if (shown)
					if (Util.IsRowThere(activity))
						if (AdsEnabled)
							if (!adsLoaded)
								GetAds();
			}
		}

		/// <summary>
		/// Whether or not ads are enabled.
		/// </summary>
		[ReadOnly(true)]
		internal bool AdsEnabled
		{
			get
			{
				// Read from the ad server on every access; nothing is cached here.
				return App.AdServer.AdsEnabled;
			}
		}

		private int linkLineHeight = 16;
		private int linkHeightPadding = 4;
		private int linkWidthPadding = 4;
		private bool adsLoaded = false;
		/// <summary>
		/// Seconds counted since StartTracking; also written as the click or bookmark time.
		/// </summary>
		private int numTicks = 0;
		private int millisBetweenFadeInTicks = 50;
		private int numFadeInSteps = 10;
		private int numFadeInTicks = 0;
		private UltraFormattedLinkLabel[] linkLabels;
		private UltraFormattedLinkLabel lnk1;
		private UltraFormattedLinkLabel lnk2;
		private UltraFormattedLinkLabel lnk3;
		private UltraFormattedLinkLabel lnk4;
		private System.ComponentModel.IContainer components;

		private bool shown = false;

		/// <summary>
		/// Activity for which to find ads.
		/// </summary>
		internal InheritedActivity Activity
		{
			get
			{
				return activity;
			}
			set
			{
				// Reassigning the same row is a deliberate refresh: it refetches when shown and
				// enabled, and clears loaded ads otherwise. AdsStatusChanged and the text-change
				// handler rely on this.
				if (Util.IsRowThere(value))
				{
					activity = value;
					if (shown)
						if (AdsEnabled)
						{
							// GetAds replaces every label, so the clearing below is skipped.
							GetAds();
							return;
						}
					if (adsLoaded)
						ClearAds();
				}
				else
				{
					// A missing or deleted row drops the activity and hides any ads.
					activity = null;
					if (adsLoaded)
						ClearAds();
				}
			}
		}
		[ReadOnly(true)]
		private InheritedActivity activity = null;

		/// <summary>
		/// Type of view expected (for automatic resizing).
		/// </summary>
		[ReadOnly(true)]
		internal ViewTypes ViewType
		{
			get
			{
				return viewType;
			}
			set
			{
				// Reformats at once; assigning the viewType field directly skips Format.
				viewType = value;
				Format();
			}
		}
		private DockablePaneBase tab;

		private int maxNumAds;
		private InheritedAd[] ads;
		private System.Windows.Forms.Timer trackingTimer;
		private System.Windows.Forms.Timer fadeInTimer;

		/// <summary>
		/// One row is padding plus the label height. With 3 lines, ebh = 4 + 48 = 52: Wide returns
		/// 52 and Tall returns 4 * 52 = 208. That matches Format, whose last stacked label ends at
		/// 160 + 48.
		/// </summary>
		internal int AdsHeight
		{
			get
			{
				int ebh = linkHeightPadding + linkLineHeight * App.AdServer.AdsFormattedLines;
				if (viewType == ViewTypes.Wide)
					return ebh;
				else
					return ((maxNumAds) * ebh);
			}
		}

		internal ViewTypes viewType = ViewTypes.Wide;

		internal enum ViewTypes
		{
			Wide,
			Tall
		}
		#endregion

		#region ExpandableGroupBoxLinkCreationFilter Class
		/// <summary>
		/// CreationFilter to create a link with the given text to the right of the given text.
		/// 
		/// This CreationFilter comes primarily from 
		/// Infragistics.Win.Misc.ExpandableGroupBoxBorderCreationFilter described in the Infragistics documentation.
		/// </summary>
		public class ExpandableGroupBoxLinkCreationFilter : IUIElementCreationFilter
		{

			private UltraExpandableGroupBox groupBox;

			public ExpandableGroupBoxLinkCreationFilter( UltraExpandableGroupBox groupBox )
			{
				this.groupBox = groupBox;
			}

			/// <summary>
			/// Acts only on group box header elements. It places an info icon button at the right
			/// edge, vertically centred, and narrows any child that would overlap it.
			/// </summary>
			public void AfterCreateChildElements( UIElement parent )
			{
				int totalWidth = 0;

				GroupBoxHeaderUIElement headerElement = parent as GroupBoxHeaderUIElement;

				if ( headerElement != null )
				{
					ImageAndTextButtonUIElementEx linkElt =
						new ImageAndTextButtonUIElementEx( headerElement );
					linkElt.Image = Images.GetIcon( "Info.ico" );
					Infragistics.Win.Appearance linkAppearanceData = new Infragistics.Win.Appearance();
					linkAppearanceData.ForegroundAlpha = Alpha.Opaque;
					linkAppearanceData.BackColorAlpha = Alpha.UseAlphaLevel;
					linkAppearanceData.ThemedElementAlpha = Alpha.UseAlphaLevel;
					linkAppearanceData.BorderAlpha = Alpha.UseAlphaLevel;
					linkAppearanceData.BorderColor = Color.Transparent;
					linkAppearanceData.ForeColor = Color.DarkSlateBlue;
					linkAppearanceData.ForeColorDisabled = Color.DarkSlateBlue;
					linkAppearanceData.FontData.Underline = DefaultableBoolean.True;
					linkAppearanceData.FontData.Bold = DefaultableBoolean.True;
					linkAppearanceData.ImageHAlign = HAlign.Right;
					linkAppearanceData.TextHAlign = HAlign.Right;
					linkAppearanceData.Cursor = System.Windows.Forms.Cursors.Hand;
					linkElt.Appearance = linkAppearanceData;

					// determine link rect
					Rectangle linkRect = headerElement.RectInsideBorders;
					AppearanceData headerAppearanceData =
						groupBox.HeaderAppearance.Data;

					linkRect.Size =
						ImageAndTextUIElement.CalculateImageSize( linkElt.Image, ScaleImage.Default, Size.Empty, false );
					linkRect.Width += 4; // padding
					// Moves the icon down by half the gap between its bottom and the header
					// bottom, which centres it.
					linkRect.Y += ( headerElement.Rect.Bottom - linkRect.Bottom ) / 2;

					totalWidth += linkRect.Width;

					// Right-aligns the icon against the header edge.
					linkRect.X = headerElement.Rect.Right - totalWidth;

					linkElt.Rect = linkRect;
					linkElt.TooltipText = "Click to find out more about these sponsored links...";
					linkElt.ElementClick += new UIElementEventHandler( this.linkElt_ElementClick );

					// make space for link by shrinking all elements (such as the header
					// element) so as not to overlap the area we've
					// populated with a button.
					Rectangle parentRect = headerElement.Rect;
					int endX = parentRect.Right - totalWidth;
					// A child crossing endX is cut back to end there. With a header right of 300
					// and an icon width of 20, endX is 280, so a child ending at 295 loses 15 px.
					foreach ( UIElement child in headerElement.ChildElements )
					{
						Rectangle childRect = child.Rect;
						if ( childRect.Right > endX )
						{
							childRect.Width -= ( childRect.Right - endX );
							child.Rect = childRect;
						}
					}

					// Added after the shrinking loop so the icon itself is not narrowed.
					headerElement.ChildElements.Add( linkElt );
				}
			}

			public bool BeforeCreateChildElements( UIElement parent )
			{
				// Returning false keeps the default child creation; the icon is added afterwards
				// in AfterCreateChildElements.
				return false;
			}

			private void linkElt_ElementClick( object sender, UIElementEventArgs e )
			{
				App.AdServer.ShowAlert();
			}
		}
		#endregion

		#region AdsContainer Methods

		private void GetAds()
		{
			// Requests at most maxNumAds ads for the current activity.
			InheritedAd[] ads = App.AdServer.GetAds(activity, maxNumAds);
			LoadAds(ads);
		}

		/// <summary>
		/// Fills labels in order and hides the rest. With 2 ads, lnk1 and lnk2 are set and lnk3 and
		/// lnk4 are cleared. adsLoaded is true only if at least one ad was placed, and only then do
		/// the timers start.
		/// </summary>
		private void LoadAds(InheritedAd[] ads)
		{
			this.ads = ads;
			int n = 0;
			bool anyLoaded = false;
			foreach (UltraFormattedLinkLabel linkLabel in linkLabels)
			{
				if (n < ads.Length)
				{
					SetLabel(linkLabel, ads[n]);
					// Starts almost transparent so the fade timer can raise it.
					linkLabel.Appearance.AlphaLevel = 1;
					anyLoaded = true;
				}
				else
				{
					ClearLabel(linkLabel);
				}
				n++;
			}

			adsLoaded = anyLoaded;

			if (adsLoaded)
			{
				StartTracking();
				StartFadeIn();
			}
		}

		private void ClearAds()
		{
			foreach (UltraFormattedLinkLabel linkLabel in linkLabels)
				ClearLabel(linkLabel);
			adsLoaded = false;
			// An empty array turns the loop in trackingTimer_Tick into a no-op.
			ads = new InheritedAd[0];
			StopTracking();
		}

		private void SetLabel(UltraFormattedLinkLabel lnkLabel, InheritedAd ad)
		{
			lnkLabel.Value = AdServer.FormatStandardAd(ad.Title, ad.Body, ad.ServerLink, ad.RedirectTo);
			// The fade and click handlers use a non-null Tag to tell filled labels from empty
			// ones.
			lnkLabel.Tag = ad;
			lnkLabel.Visible = true;
		}

		private void ClearLabel(UltraFormattedLinkLabel lnkLabel)
		{
			lnkLabel.Value = "";
			lnkLabel.Tag = null;
			lnkLabel.Visible = false;
		}
		#endregion

		#region AdsContainer Events
		#region FadeIn Events
		private void StartFadeIn()
		{
			numFadeInTicks = 0;
			fadeInTimer.Start();
		}

		private void fadeInTimer_Tick(object sender, EventArgs e)
		{
			numFadeInTicks++;
			// Integer steps with 10 fade steps: tick 1 gives 25, tick 2 gives 51, and tick 10
			// gives 255, which stops the timer.
			int newAlphaLevel = 255 * numFadeInTicks / numFadeInSteps;
			if (newAlphaLevel >= 255)
			{
				newAlphaLevel = 255;
				fadeInTimer.Stop();
			}
			foreach (UltraFormattedLinkLabel lnk in linkLabels)
				if (lnk.Tag != null)
					lnk.Appearance.AlphaLevel = (short) newAlphaLevel;
		}
		#endregion

		#region Tracking Events
		private void StartTracking()
		{
			// Restarting resets the second count for the new ad set.
			if (trackingTimer.Enabled)
				StopTracking();
			numTicks = 0;
			trackingTimer.Start();
		}

		private void trackingTimer_Tick(object sender, EventArgs e)
		{
			// Seconds count only while the control is visible. When hidden, the timer keeps
			// running but numTicks stays put.
			if (this.Visible)
			{
				numTicks++;
				// Each ad sits in exactly one impression bucket, and its SOS counter equals the
				// seconds shown. For an ad visible 12 s, ticks 1 to 9 give Impr_1_9 1 and SOS_1_9
				// 9. Tick 10 takes those back and gives Impr_10_29 1 and SOS_10_29 10. Ticks 11
				// and 12 bring SOS_10_29 to 12.
				foreach (InheritedAd ad in ads)
				{
					// Past 300 s no ad is counted, though numTicks keeps rising.
					if (numTicks > 300)
						break;
					if (!Util.IsRowThere(ad))
						continue;
					if (numTicks == 1)
					{
						ad.Impr_1_9++;
						ad.SOS_1_9++;
					}
					else if (numTicks < 10)
					{
						ad.SOS_1_9++;
					}
					else if (numTicks == 10)
					{
						// Math.Max floors the counters at zero if they were changed elsewhere.
						ad.Impr_1_9 = Math.Max(0, ad.Impr_1_9 - 1);
						ad.SOS_1_9 = Math.Max(0, ad.SOS_1_9 - 9);
						ad.Impr_10_29++;
						ad.SOS_10_29 += 10;
					}
					else if (numTicks < 30)
					{
						ad.SOS_10_29++;
					}
					else if (numTicks == 30)
					{
						ad.Impr_10_29 = Math.Max(0, ad.Impr_10_29 - 1);
						ad.SOS_10_29 = Math.Max(0, ad.SOS_10_29 - 29);
						ad.Impr_30_300++;
						ad.SOS_30_300 += 30;
					}
					else if (numTicks <= 300)
						ad.SOS_30_300++;
				}
			}
		}

		private void StopTracking()
		{
			trackingTimer.Stop();
		}
		#endregion

		#region Other Control Events
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// Subscribing needs the parent form, which FindForm can only return once the control
			// is placed.
			Subscribe();
		}

		/// <summary>
		/// Subscriptions.
		/// </summary>
		public void Subscribe()
		{
			Form f = this.FindForm();
			// Without a form nothing is subscribed, including the close handler that unsubscribes.
			if (f == null) return;

			f.Closing += new CancelEventHandler(parentForm_Closing);

			App.MainForm.ActivityDetailsShown += new MainForm.ActivityDetailsShownEventHandler(MainForm_ActivityDetailsShown);
			App.AdServer.QueryAdContainerValid += new AdServer.QueryAdContainerValidEventHandler(AdServer_QueryAdContainerValid);
			App.AdServer.NewAdsArrived += new AdServer.NewAdsArrivedEventHandler(AdServer_NewAdsArrived);
			App.AdServer.AdsStatusChanged += new EventHandler(AdServer_AdsStatusChanged);
			App.Controller.Activities.ActivitiesTextFieldChanged += new InheritedActivitiesDataTable.ActivitiesTextFieldChangedEventHandler(Activities_ActivitiesTextFieldChanged);
		}

		/// <summary>
		/// Unsubscriptions.
		/// </summary>
		public void Unsubscribe()
		{
			App.Controller.Activities.ActivitiesTextFieldChanged -= new InheritedActivitiesDataTable.ActivitiesTextFieldChangedEventHandler(Activities_ActivitiesTextFieldChanged);
			App.AdServer.AdsStatusChanged -= new EventHandler(AdServer_AdsStatusChanged);
			App.AdServer.NewAdsArrived -= new AdServer.NewAdsArrivedEventHandler(AdServer_NewAdsArrived);
			App.AdServer.QueryAdContainerValid -= new AdServer.QueryAdContainerValidEventHandler(AdServer_QueryAdContainerValid);
			App.MainForm.ActivityDetailsShown -= new MainForm.ActivityDetailsShownEventHandler(MainForm_ActivityDetailsShown);
		}

		/// <summary>
		/// Unsubscribe when form is closing.
		/// </summary>
		private void parentForm_Closing(object sender, CancelEventArgs e)
		{
			Unsubscribe();
		}

		private void MainForm_ActivityDetailsShown(object sender, MainForm.ActivityDetailsShownEventArgs args)
		{
			if (!isInitialized) return;
			// Set by an earlier handler, such as another instance of this container that is
			// already showing.
			if (args.Cancel) return;
			if (tab != null)
				if (!tab.IsSelectedTab)
					return;
			Activity = args.Activity;
			// Claims the event so later instances of this handler return early.
			if (shown)
				args.Cancel = true;
		}

		private void AdServer_QueryAdContainerValid(object sender, AdServer.QueryAdContainerValidEventArgs args)
		{
			if (!isInitialized) return;
			if (tab != null)
				if (!tab.IsSelectedTab) return;
			if (!shown) return;
			if (!Util.IsRowThere(activity)) return;
			if (!Util.IsRowThere(args.RequestingActivity)) return;
			// Answers only when every check passes, and then true only for matching Ids; otherwise
			// args is left unchanged.
			args.IsValidForContainer = (activity.Id == args.RequestingActivity.Id);
		}

		#region NewAdsArrived
		private void AdServer_NewAdsArrived(object sender, AdServer.NewAdsArrivedEventArgs args)
		{
			if (!shown)
				return;
			if (!Util.IsRowThere(activity))
				return;
			if (!Util.IsRowThere(args.RequestingActivity))
				return;
			// Pushed ads are loaded only when they were requested for the same activity Id.
			if (activity.Id != args.RequestingActivity.Id)
				return;
			LoadAds(args.NewAds);
		}
		#endregion

		#region AdsStatusChanged
		private void AdServer_AdsStatusChanged(object sender, EventArgs e)
		{
			Format();
			// Re-runs the Activity setter so ads are fetched or cleared under the new status.
			Activity = activity;
		}
		#endregion

		private void linkLabel_LinkClicked(object sender, Infragistics.Win.FormattedLinkLabel.LinkClickedEventArgs e)
		{
			// Set to false first so every early return leaves the link closed.
			e.OpenLink = false;
			UltraFormattedLinkLabel lnkLabel = sender as UltraFormattedLinkLabel;
			if (lnkLabel == null) return;
			InheritedAd ad = lnkLabel.Tag as InheritedAd;
			if (ad == null) return;
			// Invariant culture keeps the seconds as plain digits; clicks at 5 s and 42 s store
			// "5;42".
			string mySec = numTicks.ToString(NumberFormatInfo.InvariantInfo);
			string sep = ";";
			if (App.AdServer.Online)
			{
				e.OpenLink = true;
				ad.Clicks++;
				if (ad.ClickTimes == "")
					ad.ClickTimes = mySec;
				else
					ad.ClickTimes = ad.ClickTimes + sep + mySec;
			}
			else
			{
				// Offline the link never opens. If offline ads are shown and an activity exists,
				// the user may instead record a bookmark and attach a note.
				e.OpenLink = false;
				if (App.AdServer.AdsShowOffline)
					if (Util.IsRowThere(activity))
					{
						DialogResult dr = Settings.AskUser(this, "CreateNoteOnOfflineAdClick", "Since you are offline, would you like to create a follow-up note from this sponsored link?", "Click on Link When Offline",
							MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
						if (dr == DialogResult.OK)
						{
							ad.Bookmarks++;
							if (ad.BookmarkTimes == "")
								ad.BookmarkTimes = mySec;
							else
								ad.BookmarkTimes = ad.BookmarkTimes + sep + mySec;
							activity.CreateAttachedNote(ad);
						}
					}
			}
		}
		#endregion

		#region Activity Change Detection Events

		/// <summary>
		/// Watch for changes to the displayed activity, and track them.
		/// </summary>
		private void Activities_ActivitiesTextFieldChanged(object sender, DataColumnChangeEventArgs e)
		{
			// Fires for any row in the table; acts only when the changed row is the same object as
			// the displayed activity, compared by reference rather than Id, and reassigning
			// Activity then refetches or clears ads.
			InheritedActivity myActivity = e.Row as InheritedActivity;
			if ((Util.IsRowThere(myActivity)) && (Util.IsRowThere(activity))
				&& ((object) myActivity == (object) activity))
			{
				// activity has changed...
				Activity = activity;
			}
		}
		#endregion
		#endregion
	}
	#endregion

}
