namespace Infragistics.Win.UltraWinCalcManager
{
	/// <summary>
	/// Specifies when formulas are calculated.
	/// </summary>
    public enum CalcFrequency
    {
		/// <summary>
		/// Calculations are performed asynchronously.
		/// </summary>
        Asynchronous = 0,

		/// <summary>
		/// Calculations are performed synchronously.
		/// </summary>
        Synchronous = 1,

		/// <summary>
		/// Calculations are performed only when requested.
		/// </summary>
        Manual = 2
    }
}
