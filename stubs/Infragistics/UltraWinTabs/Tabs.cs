// Stand-in for the Infragistics library (Infragistics.Win.UltraWinTabs): tab enums shared by tab controls and dock groups.
namespace Infragistics.Win.UltraWinTabs
{
	public enum TabSizing { Default, AutoSize, Compressed, Fixed, Justified, SizeToFit, TabsPerRow }
	public enum TabStyle { Default, Standard, Flat, Office2003, Office2007Ribbon, PropertyPage, StateButtons, VisualStudio, VisualStudio2005 }
}
