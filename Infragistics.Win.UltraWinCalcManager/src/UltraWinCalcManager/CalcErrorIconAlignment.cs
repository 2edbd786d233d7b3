namespace Infragistics.Win.UltraWinCalcManager
{
	/// <summary>
	/// Specifies how error icons are positioned within a control
	/// </summary>
    /// <seealso cref="CalcSettings.ErrorIconAlignment" />
    /// <seealso cref="UltraWinCalcManager.UltraCalcManager.ErrorIconAlignment" />
    public enum CalcErrorIconAlignment 
	{
		/// <summary>
		/// Inherits the error icon alignment from the UltraCalcManager.ErrorIconAlignment
		/// </summary>
        Default = 0,
		/// <summary>
		/// No error Icon will appear
		/// </summary>
        None,
		/// <summary>
		/// Error Icon at the BottomLeft of the control with a formula syntax error
		/// </summary>
        BottomLeft,
		/// <summary>
		/// Error Icon at the BottomRight of the control with a formula syntax error
		/// </summary>
        BottomRight,
		/// <summary>
		/// Error Icon at the MiddleLeft of the control with a formula syntax error
		/// </summary>
        MiddleLeft,
		/// <summary>
		/// Error Icon at the MiddleRight of the control with a formula syntax error
		/// </summary>
        MiddleRight,
		/// <summary>
		/// Error Icon at the TopLeft of the control with a formula syntax error
		/// </summary>
        TopLeft,
		/// <summary>
		/// Error Icon at the TopRight of the control with a formula syntax error
		/// </summary>
        TopRight
    }
}
