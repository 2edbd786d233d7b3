namespace Infragistics.Win.UltraWinCalcManager {
	using System;
	using System.Windows.Forms;
	using Infragistics.Win.CalcEngine;
	using Infragistics.Win.UltraWinCalcManager;

    /// <summary>
	/// UltraCalcReferenceProxyBase class whose derived classes return a dynamic value for a fully qualified reference
	/// e.g Resolution.Height can have a calculation that results in the dynamic value of the Height
	/// of the Resolution if the user changes the Child Form to a different Size without updating the Calculation Manager
	/// with the present value
	/// </summary>
    internal abstract class UltraCalcReferenceProxyBase : FormulaRefBase {

	    /// <summary>
	    /// Used only to resolve references that do not start with this proxy's own name.
	    /// </summary>
	    private IUltraCalcManager calcManager = null;

        /// <summary>
        /// Initializes a new instance of the UltraCalcReferenceProxyBase class.
        /// </summary>
        /// <param name="calcManager">Used to register/deregister the reference</param>
        /// <exception cref="ArgumentNullException">Thrown when the calcManager is null.</exception>
        internal UltraCalcReferenceProxyBase(IUltraCalcManager calcManager) {
            // Fails early, because CreateReference depends on the manager.
            if (calcManager == null) {
                throw new ArgumentNullException(Infragistics.Shared.SR.GetString("LE_Exception_20"));
            }

            this.calcManager = calcManager;
        }

        /// <summary>
        /// Finds the reference by its element name, the list index
        /// and whether it is a relative index or not.
        /// </summary>
        /// <param name="name">Name of the IUltraCalcReference to be searched.</param>
        /// <param name="index">Index of the IUltraCalcReference.</param>
        /// <param name="isRelative">True if relative.</param>
        /// <returns>Always null, since a proxy has no child references.</returns>
        public override IUltraCalcReference FindItem(string name, int index, bool isRelative) {
            
            // The fact that we are here means that our ElementName did not match
		    // and we are retruning a null.
		    //
		    return null;
        }

        /// <summary>
        /// Finds the element with the element name specified and the child index, which is not a direct index into a list.
        /// </summary>
        /// <param name="name">Name of the IUltraCalcReference to be searched.</param>
        /// <param name="index">Index of the IUltraCalcReference.</param>
        /// <returns>Always null, since a proxy has no child references.</returns>
        public override IUltraCalcReference FindItem(string name, string index) {
            return null;
        }

        /// <summary>
        /// Returns the specified reference item searched by its element name.
        /// </summary>
        /// <param name="name">Name of the IUltraCalcReference to be searched.</param>
        /// <returns>Always null, since a proxy has no child references.</returns>
        /// <see cref="Infragistics.Win.CalcEngine.IUltraCalcReference" />
        public override IUltraCalcReference FindItem(string name) {
            return null;
	    }

        /// <summary>
        /// Returns the specified Summary Row item, which represents the sub total/total of rows for a column.
        /// </summary>
        /// <param name="name">Name of the IUltraCalcReference to be searched.</param>
        /// <returns>Always null, since a proxy has no summary items.</returns>
        public override IUltraCalcReference FindSummaryItem(string name) {
		    return null;
	    }

        /// <summary>
        /// Finds all children that have the given name.
        /// </summary>
        /// <param name="name">Name of the IUltraCalcReference to be searched.</param>
        /// <returns>Always null, since a proxy has no child references.</returns>
        public override IUltraCalcReference FindAll(string name) {
            return null;
	    }

        /// <summary>
        /// Gets the parent of this proxy. This is so our standard Resolve method will stop at this point.
        /// </summary>
        public override RefBase BaseParent {
            // A null parent makes upward resolution stop at the proxy.
            get {
		        return null;
            }
        }

        /// <summary>
        /// Gets fully qualified name.
        /// </summary>
        public override string AbsoluteName {
            get {
                // The proxy is always treated as a root. For example, ElementName "total" gives
                // "//total".
                return "//" + this.ElementName;
            }
        }

		/// <summary>
		/// Used to find the root of this node 
		/// </summary>
	    protected override RefBase FindRoot() {
            // Matches BaseParent being null. The proxy is its own root.
            return this;
	    }

	    /// <summary>
	    /// Mainly used for creating a reference without using the RefParser
	    /// </summary>
	    /// <param name="inReference">A reference string</param>
	    /// <returns>An IUltraCalcReference located on the calc engine tree or an error reference if the reference is invalid.</returns>
	    /// <remarks>
	    ///   <para class="body">
        ///     Mainly used for creating a reference without using the RefParser.
	    ///   </para>
		/// </remarks>
		public override IUltraCalcReference CreateReference(string inReference) {
			// Only the first segment is compared. For example, for "Total.Sub", RootName is
			// "Total".
			UltraRefParser myRP = UltraRefParser.ParseReference(inReference);
            
            // Make sure this is OUR reference by string name. 
			if (string.Compare(this.ElementName, myRP.RootName, true) == 0) {
				return this;
			}
			
            // Any other root goes to the manager. A failed lookup gives an error reference rather
            // than null.
            IUltraCalcReference resultRef = calcManager.GetReference(inReference);
			if (resultRef == null) {
			    return new UltraCalcReferenceError(inReference, "Could not find Reference");
			}

			return resultRef;
		}

		/// <summary>
		/// Used to create a reference based on a starting RefParser
		/// </summary>
		/// <param name="buildRP">A reference parser from which to build</param>
		/// <param name="forceDataRef">Indicates whether we only want a data ref back or not</param>
		/// <returns>The IUltraCalcReference found just beyond the parser passed in</returns>
		protected override IUltraCalcReference BuildReference(RefParser buildRP, bool forceDataRef) {
            
            // Make sure this is OUR reference by string name. 
			if (string.Compare(buildRP[0].Name, this.ElementName, true) == 0) {
				return this;
			}
			
            return base.BuildReference (buildRP, forceDataRef);
		}

        /// <summary>
        /// Returns the reference passed in.
        /// </summary>
        public override IUltraCalcReference ResolveReference(IUltraCalcReference reference, ResolveReferenceType referenceType) {
		    // There is no relative resolution. The reference is returned unchanged.
		    return reference;
	    }
	}
}
