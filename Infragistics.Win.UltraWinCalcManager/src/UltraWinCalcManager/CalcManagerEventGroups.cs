namespace Infragistics.Win.UltraWinCalcManager
{
    using Infragistics.Win;

	/// <summary>
	/// Values used to exclude handling of event groups in the UCM.
	/// </summary>
	/// <seealso cref="UltraWinCalcManager.UltraCalcManager.CalcManagerEventsExcluded" />
    public enum CalcManagerEventGroups
    {
		/// <summary>
		/// Event sink filter that excludes throwing and handling of all events.
		/// </summary>
        AllEvents = 0,
		
		/// <summary>
		/// Event sink filter that excludes throwing and handling of error events.
		/// </summary>
		ErrorEvents = 1
    }
}
