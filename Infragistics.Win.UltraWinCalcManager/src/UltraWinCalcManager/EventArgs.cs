using System;
using Infragistics.Win.CalcEngine;

using Infragistics.Shared;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinCalcManager
{
	#region ValueDirtiedEventArgs Class
	/// <summary>
	/// EventArgs of the ValueDirtied event.
	/// </summary>
	public class ValueDirtiedEventArgs : EventArgs
	{
		private object					context					= null;

		private ValueDirtiedAction		action					= ValueDirtiedAction.ValueChanged;						

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="context"></param>
		/// <param name="action"></param>
		public ValueDirtiedEventArgs(object context, ValueDirtiedAction action)
		{
			this.context					= context;	
			this.action						= action;
		}
		
		/// <summary>
		/// Returns the context of the calcReference that has been dirtied. 
		/// </summary>
		public object Context
		{
			get
			{
				return this.context;
			}
		}

		
		/// <summary>
		/// Returns the action that dirtied the value.
		/// </summary>
		public ValueDirtiedAction Action
		{
			get
			{
				return action;
			}
		}

	}
	#endregion // ValueDirtiedEventArgs Class

	#region FormulaSyntaxErrorEventArgs Class
	/// <summary>
	/// EventArgs of the FormulaSyntaxError event.
	/// </summary>
	public class FormulaSyntaxErrorEventArgs : FormulaErrorEventArgsBase
	{
		/// <summary>
		/// The message is shown by default; a handler sets this to false to suppress it.
		/// </summary>
		bool displayErrorMessage = true;
		
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="context"></param>
		/// <param name="errorDisplayText"></param>
		/// <param name="displayErrorMessage"></param>
		public FormulaSyntaxErrorEventArgs( object context, string errorDisplayText, bool displayErrorMessage ) : base( context, errorDisplayText )
		{			
			this.displayErrorMessage = displayErrorMessage;
		}

		/// <summary>
		/// Returns flag indicating whether syntax error message will be displayed in a messagebox or not. This flag will only be honored if ErrorDisplayText is not empty.
		/// </summary>
		public bool DisplayErrorMessage
		{
			get
			{
				return this.displayErrorMessage;
			}
			set
			{
				this.displayErrorMessage = value;
			}
		}
	}
	#endregion //FormulaSyntaxErrorEventArgs Class

    #region FormulaCircularityErrorEventArgs
    /// <summary>
	/// EventArgs of the FormulaCircularityError event.
	/// </summary>
	public class FormulaCircularityErrorEventArgs : FormulaErrorEventArgsBase
	{
		bool displayErrorMessage = true;
		
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="context"></param>
		/// <param name="errorDisplayText"></param>
		/// <param name="displayErrorMessage"></param>
		public FormulaCircularityErrorEventArgs( object context, string errorDisplayText, bool displayErrorMessage ) : base( context, errorDisplayText )
		{			
			this.displayErrorMessage = displayErrorMessage;
		}

		/// <summary>
		/// Returns flag indicating whether circularity error message will be displayed in a messagebox or not. This flag will only be honored if ErrorDisplayText is not empty.
		/// </summary>
		public bool DisplayErrorMessage
		{
			get
			{
				return this.displayErrorMessage;
			}
			set
			{
				this.displayErrorMessage = value;
			}
		}
	}
	#endregion //FormulaCircularityErrorEventArgs

	#region ControlValueEventArgsBase Class
	/// <summary>
	/// ControlValue EventArgs base class.
	/// </summary>
	public abstract class ControlValueEventArgsBase : EventArgs
	{
		private System.Windows.Forms.Control	control							= null;
		private object							internalValue					= null;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="control"></param>
		/// <param name="originalValue"></param>
		protected ControlValueEventArgsBase( Control control, object originalValue )
		{
			this.control					= control;
			// Value starts as the original value and is writable, so handlers replace it with
			// their converted result.
			this.internalValue				= originalValue;
		}


		/// <summary>
		/// Returns data bound control.
		/// </summary>
		public Control Control
		{
			get
			{
				return this.control;
			}
		}


		/// <summary>
		/// Value that was passed in.
		/// </summary>
		public object Value
		{
			get
			{
				return this.internalValue;
			}
			set
			{
				this.internalValue = value;
			}
		}
	}
	#endregion ControlValueEventArgsBase Class

	#region ParseValueEventArgs
	/// <summary>
	/// EventArgs of the ParseValueRequested event.
	/// </summary>
	public class ParseValueEventArgs : ControlValueEventArgsBase
	{
		/// <summary>
		/// False by default; a handler must set it to true for its Value to be used in place of the
		/// default parsing.
		/// </summary>
		private bool handled = false;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="control"></param>
		/// <param name="originalValue"></param>
		public ParseValueEventArgs( Control control, object originalValue ) : base( control, originalValue )
		{			
		}

		/// <summary>
		/// Returns/Sets the flag that indicates whether the value conversion was handled by the event or not.
		/// </summary>
		public bool Handled
		{
			get
			{
				return this.handled;
			}
			set
			{
				this.handled = value;
			}
		}
	}
	#endregion //ParseValueEventArgs

	#region FormatValueEventArgs Class
	/// <summary>
	/// EventArgs of the FormatValueRequested event.
	/// </summary>
	public class FormatValueEventArgs : ControlValueEventArgsBase
	{
		private System.Type						desiredType						= null;
		private UltraCalcValue					calcValue						= null;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="control"></param>
		/// <param name="originalValue"></param>
		/// <param name="desiredType"></param>
		/// <param name="CalcValue"></param>
		public FormatValueEventArgs( Control control, object originalValue, System.Type desiredType, UltraCalcValue CalcValue ) : base( control, originalValue )
		{
			this.desiredType				= desiredType;
			this.calcValue					= CalcValue;
		}


		/// <summary>
		/// Returns the type the value is to be converted to.
		/// </summary>
		public System.Type DesiredType
		{
			get
			{
				return this.desiredType;
			}
		}

			
		/// <summary>
		/// Returns the result of the calculation.
		/// </summary>
		public UltraCalcValue CalcValue
		{
			get{ return this.calcValue; }
		}
	}
	#endregion //FormatValueEventArgs Class	

	#region NamedReferenceResultChangedEventArgs Class
	/// <summary>
	/// EventArgs for the <see cref="UltraCalcManager.NamedReferenceResultChanged">UltraCalcManager.NamedReferenceResultChanged</see> event.
	/// </summary>
	public class NamedReferenceResultChangedEventArgs : EventArgs
	{
		private NamedReference namedReference = null;
		
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="namedReference"></param>
		public NamedReferenceResultChangedEventArgs( NamedReference namedReference )
		{
			this.namedReference = namedReference;
		}
		
		/// <summary>
		/// Returns the NamedReference whose <see cref="NamedReference.Value">NamedReference.Value</see> has changed.
		/// </summary>
		public NamedReference NamedReference
		{
			get
			{
				return this.namedReference;
			}
		}
	}
	#endregion // NamedReferenceResultChangedEventArgs Class
}
