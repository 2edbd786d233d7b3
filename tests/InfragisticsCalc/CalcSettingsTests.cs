using System.Reflection;
using System.Windows.Forms;
using Infragistics.Win.UltraWinCalcManager;
using Xunit;

namespace Tests.InfragisticsCalc
{
	public class CalcSettingsTests
	{
		static bool Hooked(CalcSettings settings) => (bool)typeof(CalcSettings).GetField("isPropertyChangeHooked", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(settings);

		[Fact]
		public void ClearingTheFormulaWatchesTheControlsPropertyAndSettingOneStops()
		{
			using (TextBox box = new TextBox())
			{
				CalcSettings settings = new CalcSettings(null, null, "1 + 1", "Text", CalcErrorIconAlignment.Default);
				typeof(CalcSettings).GetProperty("Control", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(settings, box);

				// Without a formula the text box's Text is an input, so its changes are watched.
				settings.Formula = null;
				Assert.True(Hooked(settings));
				// A formula drives the Text again: its changes are no longer fed back.
				settings.Formula = "2 * 3";
				Assert.False(Hooked(settings));
			}
		}
	}
}
