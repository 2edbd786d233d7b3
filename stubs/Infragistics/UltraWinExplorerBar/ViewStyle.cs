// Stand-in for the Infragistics library (Infragistics.Win.UltraWinExplorerBar).
namespace Infragistics.Win.UltraWinExplorerBar
{
	public enum UltraExplorerBarViewStyle { Default, Standard, XP, Office2003, VisualStudio2005 }
}
