/*
 * Building UltraCalcManager with a container is refused with a LicenseException naming that type,
 * and the refused component never joins the container.
 */
using System.ComponentModel;
using Infragistics.Win.UltraWinCalcManager;
using Xunit;

namespace Tests.InfragisticsCalc
{
	public class CalcManagerLicenceTests
	{
		[Fact]
		public void CalcManagerIsRefusedALicenceAndStaysOutOfItsContainer()
		{
			using (Container components = new Container())
			{
				LicenseException e = Assert.Throws<LicenseException>(() => new UltraCalcManager(components));

				Assert.Equal(typeof(UltraCalcManager), e.LicensedType);
				Assert.Empty(components.Components);
			}
		}
	}
}
