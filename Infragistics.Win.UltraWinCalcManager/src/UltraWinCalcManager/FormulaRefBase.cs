/*
 * Keeps one formula per reference, set through SetFormula and returned by the overridden Formula
 * getter.
 */
namespace Infragistics.Win.UltraWinCalcManager
{
    using Infragistics.Win.CalcEngine;

    /// <summary>
    /// A reference which has a formula
    /// </summary>
    internal abstract class FormulaRefBase : Infragistics.Win.CalcEngine.RefBase
    {
		private IUltraCalcFormula formula = null;

        internal FormulaRefBase()
        {
        }

        /// <summary>
        /// False when no formula is set, so a reference without a formula never reports a syntax
        /// error.
        /// </summary>
        internal bool HasFormulaSyntaxError 
		{
            get 
			{
                return null != Formula && Formula.HasSyntaxError;
            }
        }

        public override IUltraCalcFormula Formula 
		{
            get 
			{
                return this.formula;
            }
        }

        /// <summary>
        /// Replaces the stored formula, and passing null clears it.
        /// </summary>
        internal void SetFormula(IUltraCalcFormula formula) 
		{
            this.formula = formula;
        }
    }
}
