/*
 * Drives the application's UI from a test form by moving the real cursor and then sending
 * left-button messages or button clicks. The constructor hands the main form and controller to
 * ActivitiesListTests.Init, and the form's buttons then run its test routines. Static helpers
 * animate the cursor toward a target in 10 ms steps. After that, they send button down/up messages
 * whose lParam packs client coordinates through MakeLong. The static showCursorMotion flag, shared
 * by every caller, switches the animation off.
 */
using System;
using System.Threading;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Soap;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using Infragistics.Win;
using Infragistics.Win.UltraWinScrollBar;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.Misc;
using Infragistics.Win.Printing;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.UltraWinExplorerBar;
using Infragistics.Win.UltraWinListBar;
using Infragistics.Shared;

namespace Solnotec
{
	public class TestingWindow : System.Windows.Forms.Form
	{
		public const int WM_LBUTTONDOWN = 0x201;  // left mouse button down
		public const int WM_LBUTTONUP = 0x202;  // left mouse button up
		public const int WM_LDBLCLICK = 0x203;  // left mouse button double click

		private Infragistics.Win.UltraWinTabControl.UltraTabControl ultraTabControl1;
		private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
		private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl1;
		private Infragistics.Win.Misc.UltraLabel ultraLabel1;
		private MainForm mainForm;
		private Controller controller;
		private Infragistics.Win.Misc.UltraLabel ultraLabel2;
		private System.Windows.Forms.NumericUpDown numNewActivities;
		private Infragistics.Win.Misc.UltraButton btnNewActivity;
		private System.Windows.Forms.NumericUpDown numNewActivitiesAttributes;
		private Infragistics.Win.Misc.UltraLabel ultraLabel3;
		private Infragistics.Win.Misc.UltraButton btnNewActivityAttributes;
		private System.Windows.Forms.NumericUpDown numericUpDown1;
		private Infragistics.Win.Misc.UltraLabel ultraLabel4;
		private Infragistics.Win.Misc.UltraButton btnAddActivityWorkshare;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public TestingWindow(MainForm mainForm, Controller controller)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.mainForm = mainForm;
			this.controller = controller;
			// Receives the same instances stored above, so the test routines act on this form's
			// main form and controller. It must have run before any button handler here calls into
			// ActivitiesListTests.
			ActivitiesListTests.Init(mainForm, controller);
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
			Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
			this.ultraTabPageControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
			this.numNewActivitiesAttributes = new System.Windows.Forms.NumericUpDown();
			this.ultraLabel3 = new Infragistics.Win.Misc.UltraLabel();
			this.btnNewActivityAttributes = new Infragistics.Win.Misc.UltraButton();
			this.numNewActivities = new System.Windows.Forms.NumericUpDown();
			this.ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
			this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
			this.btnNewActivity = new Infragistics.Win.Misc.UltraButton();
			this.ultraTabControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
			this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
			this.numericUpDown1 = new System.Windows.Forms.NumericUpDown();
			this.ultraLabel4 = new Infragistics.Win.Misc.UltraLabel();
			this.btnAddActivityWorkshare = new Infragistics.Win.Misc.UltraButton();
			this.ultraTabPageControl1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numNewActivitiesAttributes)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numNewActivities)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ultraTabControl1)).BeginInit();
			this.ultraTabControl1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).BeginInit();
			this.SuspendLayout();
			// 
			// ultraTabPageControl1
			// 
			this.ultraTabPageControl1.Controls.Add(this.numericUpDown1);
			this.ultraTabPageControl1.Controls.Add(this.ultraLabel4);
			this.ultraTabPageControl1.Controls.Add(this.btnAddActivityWorkshare);
			this.ultraTabPageControl1.Controls.Add(this.numNewActivitiesAttributes);
			this.ultraTabPageControl1.Controls.Add(this.ultraLabel3);
			this.ultraTabPageControl1.Controls.Add(this.btnNewActivityAttributes);
			this.ultraTabPageControl1.Controls.Add(this.numNewActivities);
			this.ultraTabPageControl1.Controls.Add(this.ultraLabel2);
			this.ultraTabPageControl1.Controls.Add(this.ultraLabel1);
			this.ultraTabPageControl1.Controls.Add(this.btnNewActivity);
			this.ultraTabPageControl1.Location = new System.Drawing.Point(1, 23);
			this.ultraTabPageControl1.Name = "ultraTabPageControl1";
			this.ultraTabPageControl1.Size = new System.Drawing.Size(620, 556);
			// 
			// numNewActivitiesAttributes
			// 
			this.numNewActivitiesAttributes.Location = new System.Drawing.Point(24, 62);
			this.numNewActivitiesAttributes.Minimum = new System.Decimal(new int[] {
																					   1,
																					   0,
																					   0,
																					   0});
			this.numNewActivitiesAttributes.Name = "numNewActivitiesAttributes";
			this.numNewActivitiesAttributes.Size = new System.Drawing.Size(48, 20);
			this.numNewActivitiesAttributes.TabIndex = 6;
			this.numNewActivitiesAttributes.Value = new System.Decimal(new int[] {
																					  1,
																					  0,
																					  0,
																					  0});
			// 
			// ultraLabel3
			// 
			appearance1.TextVAlign = Infragistics.Win.VAlign.Middle;
			this.ultraLabel3.Appearance = appearance1;
			this.ultraLabel3.BackColor = System.Drawing.Color.Transparent;
			this.ultraLabel3.Location = new System.Drawing.Point(216, 64);
			this.ultraLabel3.Name = "ultraLabel3";
			this.ultraLabel3.Size = new System.Drawing.Size(384, 16);
			this.ultraLabel3.TabIndex = 5;
			this.ultraLabel3.Text = "Clicks the \"New\" menu button and sets some properties on the new activity";
			// 
			// btnNewActivityAttributes
			// 
			this.btnNewActivityAttributes.Location = new System.Drawing.Point(80, 61);
			this.btnNewActivityAttributes.Name = "btnNewActivityAttributes";
			this.btnNewActivityAttributes.Size = new System.Drawing.Size(120, 23);
			this.btnNewActivityAttributes.TabIndex = 4;
			this.btnNewActivityAttributes.Text = "Add new activity";
			this.btnNewActivityAttributes.Click += new System.EventHandler(this.btnNewActivityAttributes_Click);
			// 
			// numNewActivities
			// 
			this.numNewActivities.Location = new System.Drawing.Point(24, 32);
			this.numNewActivities.Minimum = new System.Decimal(new int[] {
																			 1,
																			 0,
																			 0,
																			 0});
			this.numNewActivities.Name = "numNewActivities";
			this.numNewActivities.Size = new System.Drawing.Size(48, 20);
			this.numNewActivities.TabIndex = 3;
			this.numNewActivities.Value = new System.Decimal(new int[] {
																		   1,
																		   0,
																		   0,
																		   0});
			// 
			// ultraLabel2
			// 
			appearance2.TextVAlign = Infragistics.Win.VAlign.Middle;
			this.ultraLabel2.Appearance = appearance2;
			this.ultraLabel2.BackColor = System.Drawing.Color.Transparent;
			this.ultraLabel2.Location = new System.Drawing.Point(24, 8);
			this.ultraLabel2.Name = "ultraLabel2";
			this.ultraLabel2.Size = new System.Drawing.Size(50, 16);
			this.ultraLabel2.TabIndex = 2;
			this.ultraLabel2.Text = "Repeat:";
			// 
			// ultraLabel1
			// 
			appearance3.TextVAlign = Infragistics.Win.VAlign.Middle;
			this.ultraLabel1.Appearance = appearance3;
			this.ultraLabel1.BackColor = System.Drawing.Color.Transparent;
			this.ultraLabel1.Location = new System.Drawing.Point(216, 35);
			this.ultraLabel1.Name = "ultraLabel1";
			this.ultraLabel1.Size = new System.Drawing.Size(384, 16);
			this.ultraLabel1.TabIndex = 1;
			this.ultraLabel1.Text = "Clicks the \"New\" menu button to create a new activity";
			// 
			// btnNewActivity
			// 
			this.btnNewActivity.Location = new System.Drawing.Point(80, 32);
			this.btnNewActivity.Name = "btnNewActivity";
			this.btnNewActivity.Size = new System.Drawing.Size(120, 23);
			this.btnNewActivity.TabIndex = 0;
			this.btnNewActivity.Text = "Add new activity";
			this.btnNewActivity.Click += new System.EventHandler(this.btnNewActivity_Click);
			// 
			// ultraTabControl1
			// 
			this.ultraTabControl1.Controls.Add(this.ultraTabSharedControlsPage1);
			this.ultraTabControl1.Controls.Add(this.ultraTabPageControl1);
			this.ultraTabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ultraTabControl1.Location = new System.Drawing.Point(0, 0);
			this.ultraTabControl1.Name = "ultraTabControl1";
			this.ultraTabControl1.SharedControlsPage = this.ultraTabSharedControlsPage1;
			this.ultraTabControl1.Size = new System.Drawing.Size(624, 582);
			this.ultraTabControl1.TabIndex = 0;
			ultraTab1.TabPage = this.ultraTabPageControl1;
			ultraTab1.Text = "ActivitiesListAll";
			this.ultraTabControl1.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
																									   ultraTab1});
			// 
			// ultraTabSharedControlsPage1
			// 
			this.ultraTabSharedControlsPage1.Location = new System.Drawing.Point(-10000, -10000);
			this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
			this.ultraTabSharedControlsPage1.Size = new System.Drawing.Size(620, 556);
			// 
			// numericUpDown1
			// 
			this.numericUpDown1.Location = new System.Drawing.Point(24, 94);
			this.numericUpDown1.Minimum = new System.Decimal(new int[] {
																		   1,
																		   0,
																		   0,
																		   0});
			this.numericUpDown1.Name = "numericUpDown1";
			this.numericUpDown1.Size = new System.Drawing.Size(48, 20);
			this.numericUpDown1.TabIndex = 9;
			this.numericUpDown1.Value = new System.Decimal(new int[] {
																		 1,
																		 0,
																		 0,
																		 0});
			// 
			// ultraLabel4
			// 
			appearance4.TextVAlign = Infragistics.Win.VAlign.Middle;
			this.ultraLabel4.Appearance = appearance4;
			this.ultraLabel4.BackColor = System.Drawing.Color.Transparent;
			this.ultraLabel4.Location = new System.Drawing.Point(216, 96);
			this.ultraLabel4.Name = "ultraLabel4";
			this.ultraLabel4.Size = new System.Drawing.Size(384, 16);
			this.ultraLabel4.TabIndex = 8;
			this.ultraLabel4.Text = "Create new activity and workshares it";
			// 
			// btnAddActivityWorkshare
			// 
			this.btnAddActivityWorkshare.Location = new System.Drawing.Point(80, 93);
			this.btnAddActivityWorkshare.Name = "btnAddActivityWorkshare";
			this.btnAddActivityWorkshare.Size = new System.Drawing.Size(120, 23);
			this.btnAddActivityWorkshare.TabIndex = 7;
			this.btnAddActivityWorkshare.Text = "Add new workshare";
			this.btnAddActivityWorkshare.Click += new System.EventHandler(this.btnAddActivityWorkshare_Click);
			// 
			// TestingWindow
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(624, 582);
			this.Controls.Add(this.ultraTabControl1);
			this.Name = "TestingWindow";
			this.Text = "TestingWindow";
			this.ultraTabPageControl1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.numNewActivitiesAttributes)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numNewActivities)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ultraTabControl1)).EndInit();
			this.ultraTabControl1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Win32 SendMessage hands the message straight to the window procedure and returns only
		/// once it has been handled.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("User32.DLL")]      
		public static extern int SendMessage(
			IntPtr hWnd, 
			uint Msg, 
			int wParam, 
			int lParam);

		public static int MakeLong( 
			int LoWord, 
			int HiWord )
		{       
			// Masks the low word to 16 bits and shifts the high word up; for example, MakeLong(2,
			// 2) gives 0x00020002.
			return (HiWord << 16) | (LoWord & 0xFFFF);
		}

		public static void MoveCursor(Point toPoint, int millisToMove)
		{            
			// When false, the cursor is not moved at all, not even jumped to the target, but the
			// click helpers still send their messages.
			if (! showCursorMotion)
				return;
            
			Point fromPoint = Cursor.Position;
    
			if (fromPoint == toPoint)
				return;
            
			int millisBetweenPulses = 10;

			// short durations jump straight to the target
			if (millisToMove <= millisBetweenPulses)
			{
				Cursor.Position = toPoint;			
				return;
			}

			// For example, 200 ms gives 20 pulses; if the larger axis distance is only 5 px,
			// pulses drop to 5 at 40 ms each. Because fromPoint differs from toPoint, maxDistance
			// is at least 1, so pulses is never zero here.
			int pulses = millisToMove / millisBetweenPulses;
            
			// if there are too many pulses to fit in the
			// millisToMove parameter, take the biggest
			// distance and calculate the number of pulses
			// from that
			int maxDistance = Math.Max(Math.Abs(toPoint.X - fromPoint.X), Math.Abs(toPoint.Y - fromPoint.Y));
			if (pulses > maxDistance)
				pulses = maxDistance;            
            
			// now calculate the distance between the pulses
			int millisecondsPerPulse = millisToMove / pulses;
            
			// Calculate the differences between the from and to
			int xDiff = toPoint.X - fromPoint.X;
			int yDiff = toPoint.Y - fromPoint.Y;
            
			// Calculate the deltas
			int xDelta = xDiff / pulses;
			// Integer division gives zero when an axis moves fewer pixels than there are pulses,
			// so that axis steps by one pixel instead. For xDiff 100, yDiff 3 and 20 pulses, y
			// reaches its end after three steps and the loop stops early.
			if (xDelta == 0)
				xDelta = Math.Sign(xDiff);

			int yDelta = yDiff / pulses;
			if (yDelta == 0)
				yDelta = Math.Sign(yDiff);

			// starting point
			int xPos = fromPoint.X;
			int yPos = fromPoint.Y;

			// ending point
			int xEnding = toPoint.X;
			int yEnding = toPoint.Y;

			for (int i = 0; i < pulses ; i++)
			{
				xPos += xDelta;
				yPos += yDelta;

				// stop once the ending point is reached or passed
				if ((xDelta > 0 && xPos >= xEnding) || (xDelta < 0 && xPos <= xEnding) ||
					(yDelta > 0 && yPos >= yEnding) || (yDelta < 0 && yPos <= yEnding))
					break;

				Cursor.Position = new Point(xPos, yPos);
            
				System.Threading.Thread.Sleep(millisecondsPerPulse);
			}            
			// Lands exactly on the target whatever rounding or early break happened in the loop.
			Cursor.Position = toPoint;
		}

		public static void MoveCursor(Control ctr, Rectangle rect, int millisToMove)
		{
			// The 2-pixel inset puts the cursor inside the rectangle rather than on its corner;
			// rect is in ctr's client coordinates.
			Point toPoint = new Point(rect.Left + 2, rect.Top + 2);
			MoveCursor(ctr.PointToScreen(toPoint), millisToMove);
		}

		public static void MoveCursor(Control ctr, Point location, int millisToMove)
		{
			Point toPoint = new Point(location.X + 2, location.Y + 2);
			MoveCursor(ctr.PointToScreen(toPoint), millisToMove);
		}

		public static void MoveCursor(Control ctr, int millisToMove)
		{
			// Location is relative to the parent's client area, so the parent does the screen
			// conversion; a control without a parent would fail here.
			Control parent = ctr.Parent;
			Point ctrLocation = ctr.Location;
			MoveCursor(parent, ctrLocation, millisToMove);
		}

		public static void ClickControl(Control ctr, Point pt)
		{
			// pt is in ctr's client coordinates, the same space the button messages' lParam uses.
			MoveCursor(ctr.PointToScreen(pt), 200);

			int lParam = MakeLong(pt.X, pt.Y);
			SendMessage(ctr.Handle, WM_LBUTTONDOWN, 0, lParam); 
			SendMessage(ctr.Handle, WM_LBUTTONUP, 0, lParam); 
		}

		public static void ClickControl(Control ctr)
		{
			Control parent = ctr.Parent;
			Point pt = new Point(ctr.Location.X + 2, ctr.Location.Y + 2);
			MoveCursor(parent.PointToScreen(pt), 200);

			// The point (2, 2) in the control's own client area matches the screen point computed
			// above from its location in the parent.
			int lParam = MakeLong(2, 2);
			SendMessage(ctr.Handle, WM_LBUTTONDOWN, 0, lParam); 
			SendMessage(ctr.Handle, WM_LBUTTONUP, 0, lParam); 
		}

		public static void DoubleClickControl(Control ctr, Point pt)
		{
			// Jumps directly with no animation and regardless of showCursorMotion.
			Cursor.Position = ctr.PointToScreen(pt);

			int lParam = MakeLong(pt.X, pt.Y);
			SendMessage(ctr.Handle, WM_LBUTTONDOWN, 0, lParam); 
			SendMessage(ctr.Handle, WM_LBUTTONUP, 0, lParam); 
			// Follows the Windows order for a double click: down, up, double-click, up, with a
			// short pause before the second press.
			Thread.Sleep(50); 
			SendMessage(ctr.Handle, WM_LDBLCLICK, 0, lParam); 
			SendMessage(ctr.Handle, WM_LBUTTONUP, 0, lParam); 
		}

		public static void ClickButton(UltraButtonBase button, int millisToMove)
		{
			MoveCursor(button, millisToMove);
			// PerformClick raises Click whatever the cursor position, so the movement is only
			// visible feedback.
			button.PerformClick();
		}

		public static void ClickButton(UltraButtonBase button)
		{
			ClickButton(button, 200);
		}

		public static bool showCursorMotion = true;

		private void btnNewActivity_Click(object sender, System.EventArgs e)
		{
			// Value is a decimal whose minimum is 1, so the test runs that many times, at least
			// once.
			for (int i=1; i <= numNewActivities.Value; i++)
				ActivitiesListTests.TestNewActivity();
		}

		private void btnNewActivityAttributes_Click(object sender, System.EventArgs e)
		{
			for (int i=1; i <= numNewActivitiesAttributes.Value; i++)
				ActivitiesListTests.TestSetActivityAttributes();
		}

		private void btnAddActivityWorkshare_Click(object sender, System.EventArgs e)
		{
			// Runs once per click; the count in numericUpDown1 is not read.
			ActivitiesListTests.TestActivityShare(null);
		}
	}
}
