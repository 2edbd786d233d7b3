/*
 * Holds compile-time string constants naming assemblies, a string resource base name and product
 * metadata, so other code can refer to them by name instead of repeating literals.
 */
namespace Infragistics
{
	using System;

	/// <summary>
	/// Defines constants used for referring to assembly names.
	/// </summary>
	#pragma warning disable 1591
	internal class AssemblyRef
	{
		// base resource name for string resources
		public const string BaseResourceName= "Infragistics.Win.UltraWinGrid.strings";

		/// <summary>
		/// Because this is const, the concatenations below happen at compile time, so they remain
		/// constants.
		/// </summary>
		private const string AssemblyPrefix="Infragistics";

		/// <summary>
		/// This is a fully qualified assembly display name: name, version, culture and public key
		/// token.
		/// </summary>
		public const string Design= AssemblyPrefix + ".Win.UltraWinGrid.v6.3.Design, Version=6.3.20063.1059, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb";

		public const string FormulaBuilderDesign= AssemblyPrefix + ".Win.UltraWinCalcManager.v6.3.FormulaBuilder, Version=6.3.20063.1059, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb";

		internal const string BinderAssemblyName = "Infragistics.Win.UltraWinGrid.v6.3";

		internal const string AssemblyName = "Infragistics.Win.UltraWinGrid.v6.3";

		internal const string AssemblyProduct = "Infragistics.Win.UltraWinGrid"; 

        internal const string AssemblyDescriptionBase = "Infragistics UltraGrid control class library";

		internal const string Configuration= "Release";

		/// <summary>
		/// It is empty, so appending it to a title leaves that title unchanged.
		/// </summary>
		internal const string ProductTitleSuffix="";
	}
	#pragma warning restore 1591
}
