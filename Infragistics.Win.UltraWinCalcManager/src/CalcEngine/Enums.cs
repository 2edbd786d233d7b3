using System;


namespace Infragistics.Win.CalcEngine
{
    /// <summary>
    /// Any is zero, so it is the default for an uninitialized field.
    /// </summary>
    internal enum RowIterationType
    {
        Any = 0,
        Forward = 1,
        Backward = 2
    }

    /// <summary>
    /// Delegate for an event that is raised when the topology of references changes.
    /// </summary>
    /// <param name="sender">Source of the event</param>
    /// <param name="e">Topological change event arguments</param>
    internal delegate void TopologicalChangeEventHandler(object sender, TopologicalChangeEventArgs e);

    /// <summary>
    /// Reference action codes.
    /// </summary>
    internal enum ReferenceActionCode
    {
        // All actions after the create and first init are for actually moving the 
        // data in the data layer. This is done after calc is called so we don't have 
        // to worry about formulas. The grid just takes care of the range to clear etc. 
        // The only formula issue here is to make sure we clear the references to the 
        // UGReference object.
        NA = 0,
        /// <summary>
        /// Create takes 1 because NA holds 0. The later members count up from here, so their order
        /// fixes their values.
        /// </summary>
        Create,
        Remove,
        Insert,
        Delete,
        Resync,
        Sort,
        Visible,
        /// <summary>
        /// For when a formula is added to a column, goes to a summary.
        /// </summary>
        AddFormula,
        /// <summary>
        /// Delete the formula of a summary.
        /// </summary>
        DeleteFormula
    }

    /// <summary>
    /// Operators that can be used in an UltraCalcFormula.
    /// </summary>
    public enum UltraCalcOperatorFunction
    {
        /// <summary>
        /// Addition
        /// </summary>
        Add,
        /// <summary>
        /// Subtraction
        /// </summary>
        Subtract,
        /// <summary>
        /// Multiplication
        /// </summary>
        Multiply,
        /// <summary>
        /// Division
        /// </summary>
        Divide,
        /// <summary>
        /// Equality
        /// </summary>	
        Equal,
        /// <summary>
        /// Unequal
        /// </summary>
        NotEqual,
        /// <summary>
        /// Greater than or equal
        /// </summary>
        GreaterThanOrEqual,
        /// <summary>
        /// Greater than
        /// </summary>
        GreaterThan,
        /// <summary>
        /// Less than or equal
        /// </summary>
        LessThanOrEqual,
        /// <summary>
        /// Less than
        /// </summary>
        LessThan,
        /// <summary>
        /// Concatenation
        /// </summary>
        Concatenate,
        /// <summary>
        /// Exponent
        /// </summary>
        Exponent,
        /// <summary>
        /// Percent
        /// </summary>
        Percent,
        /// <summary>
        /// Unary negative
        /// </summary>
        UnaryMinus,
        /// <summary>
        /// Unary positive
        /// </summary>
        UnaryPlus
    }

    /// <summary>
    /// Type enumeration.
    /// </summary>
    internal enum UltraCalcFormulaTokenType
    {
        /// <summary>
        /// Value type
        /// </summary>
        eValue,
        /// <summary>
        /// Function type
        /// </summary>
        eFunction,
        /// <summary>
        /// Null type
        /// </summary>
        eNull
    }
}
