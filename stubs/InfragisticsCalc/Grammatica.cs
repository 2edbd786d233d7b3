// Stand-in for the resource class of the Grammatica parser runtime (PerCederberg.Grammatica),
// which the calc manager's UltraCalcManager points at its own string customizer. No parser is included.
namespace PerCederberg.Grammatica.Parser.Resources
{
	public sealed class SR
	{
		public delegate string StringResourceCallback(string name);

		/// <summary>Where the parser would look up its message strings.</summary>
		public static StringResourceCallback ResourceCustomizer;
	}
}
