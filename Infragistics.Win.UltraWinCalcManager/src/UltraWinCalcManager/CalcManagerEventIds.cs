namespace Infragistics.Win.UltraWinCalcManager
{
	using System.ComponentModel;
    using Infragistics.Win;

	/// <summary>
	/// CalcManagerEventIds is used to hook up or exclude handling of the events in the UCM.
	/// </summary>
	/// <seealso cref="UltraWinCalcManager.UltraCalcManager.CalcManagerEventsExcluded" />
    public enum CalcManagerEventIds
    {
		/// <summary>
		/// Event sink that is hooked by UltraGridUcm to handle translation of the calc engine
		/// values to the grid's internal data values. 
		/// </summary>
        ParseValue = 5,

		/// <summary>
		/// Event sink that is hooked by UltraGridUcm to handle translation of the calc engine
		/// values to the grid's internal data values. 
		/// </summary>
		FormatValue = 6,

		/// <summary>
		/// Event when a syntax error exists.
		/// </summary>
		FormulaSyntaxError = 1,

		/// <summary>
		/// Event when a reference error is found.
		/// </summary>
		FormulaReferenceError = 2,
		
		/// <summary>
		/// Event thrown when a reference calculates to an error.
		/// </summary>
		FormulaCalculationError = 3,

		/// <summary>
		/// Event thrown when a circular reference error is found.
		/// </summary>
		FormulaCircularityError = 4,

		/// <summary>
		/// Event thrown when the value of a Named Reference changes
		/// </summary>
		NamedReferenceResultChanged = 7,

		/// <summary>
		/// Event when the UCM determines the value in the control has changed.
		/// This occurs when a formula had to be reevaluated so handling this event works best for a
		/// value used in calculations.
		/// </summary>
		ValueDirtied = 8,

		/// <summary>
		/// Event when all calculations are complete.
		/// </summary>
        CalculationsCompleted = 0,

		/// <summary>
		/// Used internally for loops.
		/// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
		LastEventId = ValueDirtied
    }
}
