// Stand-in for the Infragistics library (Infragistics.Win.Printing and Infragistics.Win.UltraWinScrollBar), written from the callers.
using System.Drawing.Printing;
using System.Windows.Forms;

namespace Infragistics.Win.Printing
{
	/// <summary>The document a grid prints through.</summary>
	public class UltraPrintDocument : PrintDocument { }
}

namespace Infragistics.Win.UltraWinScrollBar
{
	/// <summary>The scroll bar the grid scrolls its rows with.</summary>
	public class UltraScrollBar : VScrollBar { }
}
