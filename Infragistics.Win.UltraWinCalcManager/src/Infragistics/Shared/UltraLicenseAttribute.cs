namespace Infragistics.Shared
{
	using System;
	using System.Runtime.InteropServices;
	using System.Windows.Forms;
	using Microsoft.Win32;


	/// <summary>
	/// A license attribute applied to all components that require a license.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	internal sealed class UltraLicenseAttribute : UltraLicenseBaseAttribute
	{
        /// <summary>
        /// Define a static array of licenses which is used to list all the 
        /// NetAdvantage component suites and their corresponding GUIDs.
        /// </summary>
		/// <remarks>
		/// <para class="body">This is used by the <see cref="HasRuntimeLicense"></see> method which determines if 
		/// a runtime license exists for a specific product.</para>
		/// </remarks>
		private static readonly UltraProductInfoBase[] products = CreateProductsArray();

        /// <summary>
        /// Creates the array of products that have runtime licenses
        /// </summary>
        /// <returns></returns>
        private static UltraProductInfoBase[] CreateProductsArray()
		{
			// we need to participate in the 'library' licensing scheme as well...
			//
			System.Version version			= new System.Version( "6.3.20063.1059" );
			// Major and minor are truncated to bytes. Versions up to 255 keep their value.
			byte verMajor					= unchecked( ( byte )version.Major);
			byte verMinor					= unchecked( ( byte )version.Minor);

			// Validation scheme changed for the whidbey release
			int vn = (int)verMajor * 3 + (int)verMinor - 19;
			// Worked example: version 6.3 gives 6*3+3-19 = 2, formatted as "02". Entries then end
			// in, for example, "9102".
			string csFormat = vn.ToString("00");

			// Each suite appears twice, once for each CLR key path. Every entry shares the same
			// version bytes and suffix.
			UltraProductInfoBase[] result = new UltraProductInfoBase[8] 
			{ 
				// guid for enterprise 
				new UltraProductInfo( "NetAdvantage Enterprise", @"Infragistics\NetAdvantage\CLR1x", "91" + csFormat, new Guid("{59498524-BF64-427E-AD92-D00FEBB0BD9B}"), true, ProductType.Library, verMajor, verMinor ),
				// for NA2005 Addendum 2
				new UltraProductInfo( "NetAdvantage Enterprise", @"Infragistics\NetAdvantage\CLR2x", "91" + csFormat, new Guid("{B61E6CFB-CDE6-4E42-9164-0FBCBAA8A7A9}"), true, ProductType.Library, verMajor, verMinor ),

				// guid for .net platform 
				new UltraProductInfo( "NetAdvantage .Net Platform", @"Infragistics\NetAdvantage\Net\CLR1x", "92" + csFormat, new Guid("{89F69E68-BB6E-443A-83B8-F156E92DE48E}"), true, ProductType.Library, verMajor, verMinor ),
				// for NA2005 Addendum 2
				new UltraProductInfo( "NetAdvantage .Net Platform", @"Infragistics\NetAdvantage\Net\CLR2x", "92" + csFormat, new Guid("{FCF31B8B-A325-4C88-9D25-889697B7902C}"), true, ProductType.Library, verMajor, verMinor ),

				// guid for net advantage for .net suite 
				new UltraProductInfo( "NetAdvantage for .Net (Full)", @"Infragistics\NetAdvantage\Net\Full\CLR1x", "93" + csFormat, new Guid("{5DCCC87E-2C89-4F10-941F-C8A793C9E39E}"), true, ProductType.Library, verMajor, verMinor ),
				// for NA2005 Addendum 2
				new UltraProductInfo( "NetAdvantage for .Net (Full)", @"Infragistics\NetAdvantage\Net\Full\CLR2x", "93" + csFormat, new Guid("{65FF9BF3-D092-44AE-8DF9-7538186926DD}"), true, ProductType.Library, verMajor, verMinor ),

				// guid for Win forms suite 
				new UltraProductInfo( "NetAdvantage For Win Forms", @"Infragistics\NetAdvantage\Net\Full\WinForms\CLR1x", "95" + csFormat, new Guid("{CD8A95E0-052F-4F76-B81C-2B70C5B8FAF9}"), true, ProductType.Library, verMajor, verMinor ),
				// for NA2005 Addendum 2
				new UltraProductInfo( "NetAdvantage For Win Forms", @"Infragistics\NetAdvantage\Net\Full\WinForms\CLR2x", "95" + csFormat, new Guid("{EC1C0DCF-1A52-4AE9-9CDC-CB3A9501AFDD}"), true, ProductType.Library, verMajor, verMinor ),
			};

			// Built once, in the static initializer, and shared by every attribute instance.
			return result;
		}
	
		/// <summary>
		/// Default constructor.
		/// </summary>
		internal UltraLicenseAttribute(string	componentName) : base(componentName)
		{
		}

		/// <summary>
		/// Returns an array of <see cref="UltraProductInfoBase"/> instances which represent the suites that this component participates in for licensing purposes.
		/// </summary>
		/// <returns>An array of <see cref="UltraProductInfoBase"/> instances.</returns>
		public override UltraProductInfoBase[] GetLicensedWithProducts()
		{
			// The shared array is returned as it is. Callers must not change it.
			return products;
		}
	}
}
