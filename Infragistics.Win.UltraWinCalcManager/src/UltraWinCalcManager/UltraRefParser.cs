namespace Infragistics.Win.UltraWinCalcManager {
	using Infragistics.Win.CalcEngine;

	/// <summary>
	/// Subclass of a RefParser that also exposes the name of the root element
	/// of the parsed reference.
	/// </summary>
	internal class UltraRefParser : RefParser {

		internal UltraRefParser (): base () {
		}

        internal UltraRefParser(RefParser refParser) : base(refParser) {
        }
    
        internal UltraRefParser(string reference) : base(reference) {
		}

		/// <summary>
		/// Parses immediately. Malformed input surfaces through the RefParser constructor.
		/// </summary>
		internal static UltraRefParser ParseReference( string refName ) { 
			return new UltraRefParser( refName ); 
		}

		internal string RootName {
			get {
				// Assumes the parsed reference has at least one element.
				return this[0].Name;
			}
		}
	}
}
