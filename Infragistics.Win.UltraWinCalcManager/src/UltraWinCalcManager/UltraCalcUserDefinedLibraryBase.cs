namespace Infragistics.Win.UltraWinCalcManager
{
    using System;
    using System.Drawing;
    using System.ComponentModel;
    using Infragistics.Win.CalcEngine;

    /// <summary>
    /// An abstract class whose derived classes represent a sink for user defined functions 
    /// that provides custom functionality by 
    /// extending the calculation functionality of UltraCalcManager. 
    /// </summary>
    /// <remarks>
    /// <p class="body">Custom functionality is provided by extending 
    /// the functionality of the calculation functionality of UltraCalcManager 
    /// through the creation of a function library in a class that derives from 
    /// UltraCalcUserDefinedLibraryBase.</p>
	/// <p class="body">This is useful for when you already have some functions implemented in another language such as C++ that you would like to 
	/// take advantage of larger mathematical support functionality such as ODBC API's that tend to exist in this category. The function 
	/// can then be used for expressing a cell's formula as if it were any other simple or standard function.</p>
    /// </remarks>
    /// <seealso cref="UltraWinCalcManager.UltraCalcManager" />
    /// <seealso cref="UltraWinCalcManager.CalcSettings" />
    /// <seealso cref="UltraWinCalcManager.CalcSettings.Formula" />
    /// <seealso cref="CalcEngine.UltraCalcFunction" />
    /// <seealso cref="UltraWinCalcManager.UltraCalcCommonFunctions" />
    /// <example> 
    ///   <p class="body">An external class that derives from
    ///   UltraCalcUserDefinedLibraryBase and extends the Calc Engine by providing a function library called MyUDFLib.</p>
    /// 
    ///   <p class="code">[Visual Basic]</p>
    ///   <code>
    /// Imports System
    /// Imports System.Text
    /// Imports Infragistics.Win.CalcEngine
    /// Imports Infragistics.Win.UltraWinCalcManager
    /// 
    /// Public Class MyUDFLib
    /// 	Inherits UltraCalcUserDefinedLibraryBase
    /// 	&lt;Description.String("Returns unicode information")&gt; _
    /// 	 _
    /// 	Public Function UnicodeInfo(ByVal myString As String) As String
    /// 		Return "Char Count: " &amp; myString.Length &amp; ", Byte Count: " &amp; Encoding.Unicode.GetByteCount(myString)
    /// 	End Function
    /// 
    /// 	&lt;SimpleArgumentsDescription.Integer("Counter must be formula or reference"), _
    /// 	Description.String("This function inserts the passed in number at the top of the column."), _
    /// 	ReturnsReference.Integer()&gt; _
    /// 	Public Function Repeat(ByVal counter As UltraCalcFunction, ByVal columnName As String, ByVal number As Integer, ByVal sorted As Boolean) As IUltraCalcReference
    /// 		Dim refColumn As IUltraCalcReference = Me.CalcManager.GetReference("ugCalc.[" &amp; columnName &amp; "]")
    /// 		If Not refColumn Is Nothing Then
    /// 			Dim i As Integer
    /// 			For i = 0 To counter.FunctionCount - 1
    /// 				refColumn.ExtendReferenceCollection(0, "Insert")
    /// 				refColumn(0).Value = number
    /// 			Next
    /// 			If sorted Then
    /// 				refColumn.Sort()
    /// 			End If
    /// 	
    /// 		End If
    /// 
    /// 		Return refColumn
    /// 	End Function
    /// End Class
    ///   </code>
    /// 
    ///   <p class="body">An example of referencing the MyUDFLib library from Visual Basic.</p>
    ///   <p class="code">[Visual Basic]</p>
    ///   <code>
    /// 
    ///   	Private Sub ultraCalcManager1_BeforeCalculate(ByVal sender As Object, ByVal e As CancelEventArgs)
    /// 		Me.ugCalc.DisplayLayout.Bands(0).Columns("ListPrice").FormulaCopiedFrom = "=Identity(" &amp; costExpr &amp; ")"
    /// 		Me.ugCalc.DisplayLayout.Bands(0).Header.Formula = "=UnicodeInfo(" &amp; prettyNamesExpr &amp; ")"
    /// 		
    /// 		Me.ugCalc.DisplayLayout.Bands(0).Columns("Category").Header.Formula = "=" &amp; categories.FunctionName &amp; "(" &amp; categories.FunctionCount.ToString() &amp; ")"
    /// 		Me.ugCalc.DisplayLayout.Bands(0).Columns("Discontinued").Header.Formula = "=""Sorted = "" &amp; TrueFalse(" &amp; sortResult.FunctionCount &amp; ")"
    /// 	
    /// 	End Sub
    ///   </code>
    /// </example>
    [ToolboxItemFilter("System.Windows.Forms"), 
    ToolboxBitmap( typeof( UltraCalcManager ), "ToolboxBitmaps.CLR1.UltraCalcUserDefinedLibraryBase.bmp" )]
    public abstract class UltraCalcUserDefinedLibraryBase : Component
    {
        /// <summary>
        /// Null until a designer or user assigns a manager, and null again after that manager is
        /// disposed.
        /// </summary>
        private IUltraCalcManager calcManager;

        protected UltraCalcUserDefinedLibraryBase()
        {
        }

        /// <summary>
        /// Gets or sets an external IUltraCalcManager in which to perform calculations.
        /// </summary>
        [ Browsable( false ), DefaultValue( (string)null ) ]
        public IUltraCalcManager CalcManager 
        { 
            get
            {
                return this.calcManager;
            }
            set
            {
                // Setting the same manager again does nothing, so the library is not registered
                // twice.
                if ( this.calcManager != value )
                {
                    // Unhooks from the old manager before switching, so its disposal no longer
                    // clears this library.
                    if ( this.ConcreteCalcManager != null ) 
                    {
                        this.ConcreteCalcManager.Disposed -= new EventHandler( OnCalcManagerDisposed );
                    }

                    this.calcManager = value;

                    if ( this.ConcreteCalcManager != null ) 
                    {
                        // Registers every function library in the derived type's assembly, not
                        // just this class.
                        this.ConcreteCalcManager.RegisterUserDefinedFunctionLibrary( GetType().Assembly ); 

                        this.ConcreteCalcManager.Disposed += new EventHandler( OnCalcManagerDisposed );
                    }
                }
            }
        }

        /// <summary>
        /// Drops the reference to a disposed manager, so the library does not keep it alive or use
        /// it.
        /// </summary>
        private void OnCalcManagerDisposed( object sender, EventArgs e )
        {
            if ( this.ConcreteCalcManager != null ) 
            {
                this.ConcreteCalcManager.Disposed -= new EventHandler( OnCalcManagerDisposed );

                this.calcManager = null;                
            }
        }

        private UltraCalcManager ConcreteCalcManager
        {
            get
            {
                // Registration and the Disposed hook only apply to the concrete UltraCalcManager.
                // Other managers are stored without them.
                return this.CalcManager as UltraCalcManager;
            }
        }
    }
}
