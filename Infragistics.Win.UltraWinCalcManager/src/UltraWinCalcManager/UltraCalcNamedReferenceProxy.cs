namespace Infragistics.Win.UltraWinCalcManager {
	using System.Windows.Forms;
	using Infragistics.Win.CalcEngine;
	using Infragistics.Win.UltraWinCalcManager;

	/// <summary>
	/// UltraCalcNamedReferenceProxy class that returns a dynamic value for a named reference.
	/// e.g @pi can have a calculation that results in the dynamic value of pi.
	/// </summary>
	internal class UltraCalcNamedReferenceProxy : UltraCalcReferenceProxyBase {

		private NamedReference namedReference = null;
		private UltraCalcValue calcValue = null;

        /// <summary>
        /// Initializes a new instance of the UltraCalcNamedReferenceProxy class.
        /// </summary>
        /// <param name="calcManager">Used to register/deregister the reference.</param>
        /// <param name="namedReference">Contains the settings associated with the named reference.</param>
        public UltraCalcNamedReferenceProxy(IUltraCalcManager calcManager, NamedReference namedReference) : base(calcManager) 
		{
			// Holds the result given by the engine. The getter never recalculates.
			this.calcValue = base.Value;

			this.namedReference = namedReference;
		}

		// 
		// *** IUltraCalcReference Implementation (Subset of standard implementation) ***
		//
       /// <summary>
       ///   Gets the name of this element, which is the key of the named reference.
       /// </summary>
		public override string ElementName {
			get {
				// The key is read live, so the name follows renames of the named reference.
				return this.namedReference.Key;
			}
		}

        /// <summary>
        /// Gets or Sets current value of an IUltraCalcReference
        /// </summary>
        /// <remarks>
        ///   <para class="body">
        ///     <seealso cref="Infragistics.Win.UltraWinCalcManager.UltraCalcNamedReferenceProxy.Value"/>
		///   </para>
        ///   <para class="body">
		///   Call this member to get the value of the named references.
		/// <b>Example</b>
		/// <code>
		/// 
		///     calcManager.GetReference("pi").Value;
		/// </code>
		/// The above returns the value of Pi stored as a named reference.
        /// </para>
		/// </remarks>
		public override UltraCalcValue Value {
			get {
				return this.calcValue;
			}			
			set {
				// An error value is reported, but it is still stored as the result.
				if (value != null) {
					UltraCalcErrorValue error = value.Value as UltraCalcErrorValue;
							
					if (error != null && this.namedReference.ParentCollection != null) {
						// Reporting assumes the named reference is in a collection that has a
						// manager.
						this.namedReference.ParentCollection.CalcManager.RaiseFormulaError(
							this, null,
							error, null);
					}
				}
				
				// Reference equality. Setting the same instance again raises no change event.
				if (value != this.calcValue)
				{
					this.calcValue = value;

					// A detached named reference stores the value without notifying anyone.
					if (this.namedReference.ParentCollection != null)
						// Not sure about other places but if you changed the name of the named reference,
						// and another calcsetting formula referenced the new name, it would not update that
						// reference. To get around that issue, we fire this event and in the event
						// handler update all the calcsetting formulas by rebuilding their parser trees
						// to refer to the new named reference.
						// 
						if ( this.namedReference.ParentCollection.CalcManager is UltraCalcManager )
							( (UltraCalcManager)this.namedReference.ParentCollection.CalcManager ).RaiseNamedReferenceResultChanged( this.namedReference );
				}
			}			
		}

		internal bool IsFormulaReference{ 
					// True once a formula has been set through SetFormula.
					get { return null != this.Formula ;}
		}


		public override object Context {
			get {
				return this.namedReference;
			}
		}

	}
}
