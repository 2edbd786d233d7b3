using System;
using System.Drawing;

namespace Solnotec
{
	/// <summary>Raised when the main window collapses to the dashboard or expands back from it.</summary>
	public class DashboardCollapseExpandEventArgs : EventArgs
	{
		private Size dashboardSize;
		private bool collapsed;

		public DashboardCollapseExpandEventArgs(Size dashboardSize, bool collapsed)
		{
			this.dashboardSize = dashboardSize;
			this.collapsed = collapsed;
		}

		public Size DashboardSize { get { return dashboardSize; } }
		public bool Collapsed { get { return collapsed; } }
	}
}
