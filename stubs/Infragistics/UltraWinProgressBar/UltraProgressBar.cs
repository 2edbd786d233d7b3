// Stand-in for the Infragistics library (Infragistics.Win.UltraWinProgressBar).
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinProgressBar
{
	public class UltraProgressBar : ProgressBar
	{
		public Appearance Appearance { get; set; } = new Appearance();
	}
}
