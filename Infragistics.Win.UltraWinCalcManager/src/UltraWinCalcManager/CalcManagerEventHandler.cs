namespace Infragistics.Win.UltraWinCalcManager
{
	using Infragistics.Win.CalcEngine;

    /// <summary>
    /// A delegate for an event that is raised while formatting a value. 
    /// </summary>
    /// <param name="sender">Source of the event</param>
    /// <param name="e">Formatted value event arguments</param>
    /// <seealso cref="UltraWinCalcManager.FormatValueEventArgs" />
    /// <seealso cref="UltraWinCalcManager.UltraCalcManager.FormatValue" />
    public delegate void FormatValueEventHandler(object sender, FormatValueEventArgs e);


    /// <summary>
    /// A delegate for an event that is raised when a calculation error occurs. 
    /// </summary>
    /// <param name="sender">Source of the event</param>
    /// <param name="e">Formula calculation error event arguments</param>
    public delegate void FormulaCalculationErrorEventHandler(object sender, FormulaCalculationErrorEventArgs e);

    /// <summary>
    /// A delegate for an event that is raised when a syntax error occurs.
    /// </summary>
    /// <param name="sender">Source of the event</param>
    /// <param name="e">Formula syntax error event arguments</param>
    /// <seealso cref="UltraWinCalcManager.FormulaSyntaxErrorEventArgs" />
    /// <seealso cref="UltraWinCalcManager.UltraCalcManager.FormulaSyntaxError" />
    public delegate void FormulaSyntaxErrorEventHandler(object sender, FormulaSyntaxErrorEventArgs e);


    /// <summary>
    /// A delegate for an event that is raised when a circular reference error occurs.
    /// </summary>
    /// <param name="sender">Source of the event</param>
    /// <param name="e">Formula circularity error event arguments</param>
    /// <seealso cref="UltraWinCalcManager.UltraCalcManager.FormulaCircularityError" />
    /// <seealso cref="UltraWinCalcManager.FormulaCircularityErrorEventArgs" />
    public delegate void FormulaCircularityErrorEventHandler(object sender, FormulaCircularityErrorEventArgs e);

    /// <summary>
    /// A delegate for an event that is raised when the result of a <see cref="NamedReference"/> changes.
    /// </summary>
    /// <param name="sender">Source of the event</param>
    /// <param name="e">Named reference result changed event arguments</param>
    /// <seealso cref="UltraWinCalcManager.NamedReferenceResultChangedEventArgs" />
    /// <seealso cref="UltraWinCalcManager.UltraCalcManager.NamedReferenceResultChanged" />
    public delegate void NamedReferenceResultChangedEventHandler(object sender, NamedReferenceResultChangedEventArgs e);
}
