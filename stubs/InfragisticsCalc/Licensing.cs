// Stand-in for the Infragistics.Shared licensing types that the calc manager's UltraCalcManager and
// UltraLicenseAttribute use. The licence check stays in force: the provider grants no licence,
// so LicenseManager.Validate refuses every licensed component. Nothing here reads or writes the
// registry keys that the calc manager's UltraLicenseAttribute names.
namespace Infragistics.Shared
{
	using System;
	using System.ComponentModel;

	/// <summary>Base of a component's licence attribute: names the suites it is licensed with.</summary>
	[AttributeUsage(AttributeTargets.Class)]
	public abstract class UltraLicenseBaseAttribute : Attribute
	{
		protected UltraLicenseBaseAttribute(string componentName)
		{
		}

		public abstract UltraProductInfoBase[] GetLicensedWithProducts();
	}

	/// <summary>A product (suite) a component can be licensed through.</summary>
	public abstract class UltraProductInfoBase
	{
	}

	public enum ProductType
	{
		Library
	}

	/// <summary>A suite registration: name, registry key path, key suffix, id and version.</summary>
	public class UltraProductInfo : UltraProductInfoBase
	{
		public UltraProductInfo(string name, string keyPath, string keySuffix, Guid id, bool isSuite, ProductType type, byte verMajor, byte verMinor)
		{
		}
	}

	/// <summary>A granted licence. The stand-in provider never creates one.</summary>
	public abstract class UltraLicense : License
	{
	}

	public interface IUltraLicensedComponent
	{
		UltraLicense License { get; }
	}

	/// <summary>Licence provider of the licensed components: grants no licence.</summary>
	public class UltraLicenseProvider : LicenseProvider
	{
		public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
		{
			// No licence is available to this program: LicenseManager.Validate turns the null
			// into a LicenseException.
			return null;
		}
	}
}
