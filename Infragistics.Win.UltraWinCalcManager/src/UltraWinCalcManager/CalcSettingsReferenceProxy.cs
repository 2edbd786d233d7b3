namespace Infragistics.Win.UltraWinCalcManager {
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using System.ComponentModel;
    using System.Globalization; 
	using Infragistics.Win.CalcEngine;
	using Infragistics.Win.UltraWinCalcManager;

	/// <summary>
	/// CalcSettingsReferenceProxy class that returns a dynamic value for a fully qualified reference
	/// e.g Resolution.Height can have a calculation that results in the dynamic value of the Height
	/// of the Resolution if the user changes the Child Form to a different Size without updating the Calculation Manager
	/// with the present value
	/// </summary>
	internal class CalcSettingsReferenceProxy : UltraCalcReferenceProxyBase, IDisposable {

		private CalcSettings calcSettings = null;
		private UltraCalcValue calcValue = null;
		private ErrorProvider calcErrorProvider = null;

		// Use this instance variable to store the last error message
		// so that the ErrorProvider can be updated appropriately whenever
		// the settings change.
		//
		private UltraCalcErrorValue lastUltraCalcErrorValue = null;
		internal string lastErrorMessage = null;
		private Icon lastErrorIcon = null;

		private string lastValidAliasResolved = null;
		private bool isInSetValue = false;

        /// <summary>
        /// Initializes a new instance of the CalcSettingsReferenceProxy class.
        /// </summary>
        /// <param name="calcManager">Used to register/deregister the reference.</param>
        /// <param name="control">This parameter is not used.</param>
        /// <param name="calcSettings">Contains the settings associated with a reference instance.</param>
        public CalcSettingsReferenceProxy(IUltraCalcManager calcManager, Control control, CalcSettings calcSettings) : base(calcManager) {
			// Starts from the value the base class reports. With a formula, the getter returns
			// this stored value. Without one, it reads the control live.
			this.calcValue = base.Value;

			this.calcSettings = calcSettings;
			// The name is captured at construction. A later change to the alias does not rename
			// this proxy. A rename builds a new proxy instead.
			this.lastValidAliasResolved = this.calcSettings.AliasResolved;
		}

		// 
		// *** IUltraCalcReference Implementation (Subset of standard implementation) ***
		//
		/// <summary>
		/// Gets the name of this element, which is the resolved alias of the calc settings
		/// at the time this proxy was created.
		/// </summary>
		public override string ElementName {
			get { 
				// Gives the name the proxy was registered under, even if the settings have changed
				// since.
				return this.lastValidAliasResolved;
			}
		}

        /// <summary>
        /// Gets or Sets current value of a control reference
        /// </summary>
        /// <remarks>
        ///   <para class="body">
		///     For Set operations an <see cref="Infragistics.Win.CalcEngine.IUltraCalcReference"/> 
		///     indicates that it wants to set its value. It is up to the referenced 
		///     object to handle the setting of its value and do whatever it wants with 
		///     the value. The value returned by a reference and passed to Set is an 
		///     <see cref="Infragistics.Win.CalcEngine.UltraCalcValue"/> or an 
		///     <see cref="Infragistics.Win.CalcEngine.UltraCalcErrorValue"/> if the value 
		///     of the object being referenced has an error associated with it.
		///     <b>Example</b>
		///     <code>
		///         calcManager.GetReference("texteditor1.Text").Value = "42";
		///     </code>
		///     The above sets the Text of the TextEditor control named TextEditor1 to 42.
	    ///   </para>
		///   <para class="body">
		///   For Get operations an <see cref="Infragistics.Win.CalcEngine.IUltraCalcReference"/> 
		///   indicates that it wants to have the value from the reference. 
		///   The reference evaluates what kind of value it wants but this occurs rarely as formulas 
		///   are expected to mimic the referenced object as best they can. This means that
		///   text boxes are represented as strings, checkboxes are represented with booleans, etc.
		///   An example of some of the values that can be in the CalcValue can be found in the 
		///   description of <see cref="Infragistics.Win.CalcEngine.UltraCalcFormulaResult.Value"/>.
        ///   </para>
		///   <note>
		///     <see cref="Infragistics.Win.CalcEngine.UltraCalcValue"/> is only allowed to
		///     return simple value types, this mean basic numeric types, DateTimes,
		///     bools, and Strings. <see cref="Infragistics.Win.CalcEngine.RefBase"/>,
        ///     <see cref="Infragistics.Win.UltraWinCalcManager.UltraCalcFormulaReference"/> and
		///     <see cref="Infragistics.Win.UltraWinCalcManager.UltraRangeBase"/>
		///     implement the Value property.
		///   </note>
		/// </remarks>
		public override UltraCalcValue Value {
			get {
				// A missing property gives the error recorded by VerifyPropertyExists.
				if (!this.VerifyPropertyExists()) {
					return new UltraCalcValue(this.lastUltraCalcErrorValue);
				}

				UltraCalcValue returnValue = this.calcValue;
				// A null or empty formula means the control is a source. Its property is read live
				// instead of returning the last stored value.
				if (this.calcSettings.Formula == null || this.calcSettings.Formula.Length == 0) {
					object propValue = this.GetPropertyValue();

                    // Fire the ParseValue event to the user if the sink is hooked up.
                    // This allows the user to intercept the data coming back from
                    // the control to the calc engine and allows the conversion of
                    // some control specific data type to a standard data type
                    // that the calc engine understands.
                    //
                    if (this.calcSettings != null ) {
                        // Events and TreatAsType conversion only happen with the concrete manager.
                        // Any other manager gets the raw property value.
                        if ( this.calcSettings.calcManager is UltraCalcManager ) {
                            UltraCalcManager ultraCalcManager = (UltraCalcManager)this.calcSettings.calcManager;
                            ParseValueEventArgs e = new ParseValueEventArgs(this.calcSettings.control, propValue);
                            ultraCalcManager.FireEvent(CalcManagerEventIds.ParseValue, e);
                            
                            // A handled ParseValue skips TreatAsType conversion completely.
                            if (e.Handled) {
                                propValue = e.Value;
                            } else {
                                // CalcSettings.TreatAsType may be set. Do the conversion.
                                try {
                                    // Conversion failures are turned into a calc error value
                                    // instead of being thrown to the engine.
                                    propValue = this.ConvertToTreatAsType( propValue );
                                } catch (Exception exception) {
                                    if ( this.calcSettings.calcManager != null ) {
                                        string msg = exception.Message;
                                        this.lastUltraCalcErrorValue = new UltraCalcErrorValue(UltraCalcErrorCode.Generic, msg);
                                        FormulaCalculationErrorEventArgs ex
                                            = this.calcSettings.calcManager.RaiseFormulaError(this, this.calcSettings.ErrorValue, this.lastUltraCalcErrorValue, this.GetDefaultErrorIcon() );
                                        this.lastErrorMessage = ex.ErrorDisplayText;
                                        this.lastErrorIcon = ex.ErrorDisplayIcon;
                                        this.VerifyErrorProvider();
                                        return new UltraCalcValue(this.lastUltraCalcErrorValue);
                                    }
                                }
                            }
                        }
                    }

					// Clears any icon left from an earlier failed read once a read succeeds,
					// because lastUltraCalcErrorValue decides whether it is shown.
					this.VerifyErrorProvider();
					returnValue = new UltraCalcValue(propValue);
				}

				return returnValue;
			}			
			set {
				// The previous flag is saved and restored, so a nested set made while the property
				// changes does not clear the outer flag early.
				bool prevIsInSetValue = this.isInSetValue;
				this.isInSetValue = true;

                try {
					this.calcValue = value;
					// The stored value is updated even if writing to the control fails later.
					this.SetPropertyValue(this.calcValue);
				} finally {
					this.isInSetValue = prevIsInSetValue;
				}
			}			
		}

		public override object Context {
			get {
				return this.calcSettings.control;
			}
		}

		private ErrorProvider CalcErrorProvider {
			get {
				if (this.calcErrorProvider == null) {
					// Created lazily, so controls that never show an error do not allocate a
					// provider.
					this.calcErrorProvider = new ErrorProvider();
				}

				return this.calcErrorProvider;
			}
		}

		/// <summary>
		/// Lets callers tell a change pushed by the engine apart from one made by the user.
		/// </summary>
		internal bool IsInSetValue {
			get {
				return this.isInSetValue;
			}
		}

		private object GetPropertyValue() {
			// Clearing happens only on reads. A later VerifyErrorProvider then shows an empty
			// message.
			this.lastErrorMessage = null;

			PropertyDescriptorCollection propCollection = TypeDescriptor.GetProperties(this.calcSettings.control);
			PropertyDescriptor pD = propCollection[this.calcSettings.PropertyName];
			// Throws if the named property is missing. The getter checks VerifyPropertyExists
			// first.
			object propValue = pD.GetValue(this.calcSettings.Control);

			return propValue;
		}

		internal void SetPropertyValue(UltraCalcValue newCalcValue) {

			if (!this.VerifyPropertyExists()) {
				return;
			}

			object newValue = newCalcValue.Value;
			
			// An error result is replaced by whatever ErrorValue the error event handler supplies,
			// and that value is written to the control.
			if (newValue is UltraCalcErrorValue) {
				this.lastUltraCalcErrorValue = newValue as UltraCalcErrorValue;
				
				FormulaCalculationErrorEventArgs ex = 
					this.calcSettings.calcManager.RaiseFormulaError( this, this.calcSettings.ErrorValue, this.lastUltraCalcErrorValue, this.GetDefaultErrorIcon() );
				this.lastErrorMessage = ex.ErrorDisplayText;
				this.lastErrorIcon = ex.ErrorDisplayIcon;
				
				newValue = ex.ErrorValue;
			} else {
				this.lastUltraCalcErrorValue = null;

				// If the formula is good, remove the possible error message on an error provider.
				if (!this.HasFormulaSyntaxError) {
					this.lastErrorMessage = null;
				}
			}

			this.VerifyErrorProvider();

			PropertyDescriptorCollection propCollection = TypeDescriptor.GetProperties(this.calcSettings.control);
			PropertyDescriptor pD = propCollection[this.calcSettings.PropertyName];

			UltraCalcManager ultraCalcManager = this.calcSettings.calcManager as UltraCalcManager;
			if (ultraCalcManager != null) {
				FormatValueEventArgs e = new FormatValueEventArgs(this.calcSettings.control, newValue, pD.PropertyType, newCalcValue);
				// Handlers may replace the value before it is converted. The target type and the
				// original calc value go to them.
				ultraCalcManager.FireEvent(CalcManagerEventIds.FormatValue, e);
				newValue = e.Value;
			}

			// Because of the handling of Generics and Nullables, etc some property types
			// are "object" and cannot be converted. So get out now.
			if (pD.PropertyType == typeof(object)) {
				try {
					pD.SetValue( this.calcSettings.Control, newValue );
					return;
				} catch {
				}
			}

			// After the data is separated from the UI it became clear that
			// we could do a more "direct" job of converting the value to the type
			// the property is expecting.
			//
			object convertedNewValue = null;
			try {
				if (pD.Converter.CanConvertTo( pD.PropertyType )) {
					convertedNewValue = pD.Converter.ConvertTo( newValue, pD.PropertyType );
					// A conversion that returns an equal value is not written here. It falls
					// through to the later attempts.
					if (!object.Equals(newValue, convertedNewValue)) {
						pD.SetValue( this.calcSettings.Control, convertedNewValue );
						return;
					}
				}
			} catch {
			}

			// We used to use Convert.ChangeType to avoid the InvalidCastException but then
			// we would set the property to default(t) e.g. if you set the .Text 
			// to a DateTime. The problem with this is that the edit would no longer be
			// correct (if you displayed the CalcSettings dialog, it would be cleared) 
			// so by doing this only if ChangeType doesn't succeed should mean that we
			// are improving that type of scenario.
			try {
				// ChangeType is only tried on IConvertible values. Others go straight to the last
				// attempt.
				if (newValue is IConvertible) {
					convertedNewValue = System.Convert.ChangeType( newValue, pD.PropertyType);
					if (!object.Equals(newValue, convertedNewValue)) {
						pD.SetValue( this.calcSettings.Control, convertedNewValue );
						return;
					}
				}
			} catch {
			}

            // Previously we had a try/catch block that didn't do anything on a failed
            // conversion of the object to the control type. Now we should take this ahead
            // and send it back to the control for its handling. Note that we don't want
            // to do this if the prop is of type object since it assumed it can handle
            // any type
            // 
			try {
				// The last attempt gives the raw value to the property, so the property itself
				// converts or rejects it. Failures are silently dropped.
				if (pD.PropertyType!=typeof(object)) { 
					pD.SetValue( this.calcSettings.Control, newValue );
					return;
				}
			} catch {
			}
		}

		internal void VerifyErrorProvider() {

			bool noErrorIconAlignment = this.calcSettings.ErrorIconAlignmentResolved == CalcErrorIconAlignment.None;
			bool isFormulaError = this.lastUltraCalcErrorValue != null;

			// The icon is hidden when alignment is None, when there is no calc error, or when the
			// error handler supplied no icon.
			if (noErrorIconAlignment || !isFormulaError || this.lastErrorIcon == null) {
				this.ClearErrorProvider();
				return;
			}

			// MiddleRight is used for any value not handled by the switch.
			ErrorIconAlignment iconAlignment = ErrorIconAlignment.MiddleRight;
			switch (this.calcSettings.ErrorIconAlignmentResolved) {
				case CalcErrorIconAlignment.BottomLeft:
					iconAlignment = ErrorIconAlignment.BottomLeft;
					break;
				case CalcErrorIconAlignment.BottomRight:
					iconAlignment = ErrorIconAlignment.BottomRight;
					break;
				case CalcErrorIconAlignment.MiddleLeft:
					iconAlignment = ErrorIconAlignment.MiddleLeft;
					break;
				case CalcErrorIconAlignment.MiddleRight:
					iconAlignment = ErrorIconAlignment.MiddleRight;
					break;
				case CalcErrorIconAlignment.TopLeft:
					iconAlignment = ErrorIconAlignment.TopLeft;
					break;
				case CalcErrorIconAlignment.TopRight:
					iconAlignment = ErrorIconAlignment.TopRight;
					break;
			}

			UltraCalcManager ultraCalcManager = this.calcSettings.calcManager as UltraCalcManager;
			// The icon is only assigned when it changes, so the provider is not refreshed for
			// nothing.
			if (ultraCalcManager != null && this.CalcErrorProvider.Icon != this.lastErrorIcon) {
				this.CalcErrorProvider.Icon = this.lastErrorIcon;
			}

			this.CalcErrorProvider.SetIconAlignment(this.calcSettings.control, iconAlignment);
			// Alignment must be set before the error, so the icon appears in its final place.
			this.CalcErrorProvider.SetError(this.calcSettings.control, this.lastErrorMessage);
		}

		private void ClearErrorProvider() {
			if (this.calcErrorProvider != null) {
				// Setting null removes the icon. The provider is only created when there is an
				// error to show.
				this.calcErrorProvider.SetError(this.calcSettings.control, null);
			}
		}

		private Icon GetDefaultErrorIcon()
		{
			Icon defaultErrorIcon = null;
			if ( this.calcSettings != null && 
				 this.calcSettings.calcManager != null &&
				 this.calcSettings.calcManager is UltraCalcManager ) {
				// The manager's ErrorIcon is only the default. The error event may replace it.
				defaultErrorIcon = ((UltraCalcManager)this.calcSettings.calcManager).ErrorIcon;
			} 

			return defaultErrorIcon;
		}

		private bool VerifyPropertyExists() {
			
			// Every read and write checks first, so a bad PropertyName becomes a calc error and
			// not an exception.
			if (this.calcSettings.DoesPropertyExist(this.calcSettings.PropertyName)) {
				return true;
			}

            UltraCalcManager ucm = this.calcSettings.calcManager as UltraCalcManager;
            if (ucm != null)
            {
                // Without the concrete manager, the check fails without any error being reported.
                string errorMsg = Infragistics.Shared.SR.GetString("CalcSettingsPropertyName_Not_Set");

                this.lastUltraCalcErrorValue = new UltraCalcErrorValue(UltraCalcErrorCode.Generic, errorMsg);
                
                FormulaCalculationErrorEventArgs e
                    = this.calcSettings.calcManager.RaiseFormulaError(this, this.calcSettings.ErrorValue, this.lastUltraCalcErrorValue, this.GetDefaultErrorIcon());
                this.lastErrorMessage = e.ErrorDisplayText;
                this.lastErrorIcon = e.ErrorDisplayIcon;
                this.VerifyErrorProvider();
            }

			return false;
		}

		private object ConvertToTreatAsType( object originalValue ) {
			Type treatAsType = this.calcSettings.TreatAsType;
            // Null or object means no conversion.
            if ( treatAsType == null || treatAsType == typeof(object)) {
				return originalValue;
			}

			// Convert.ChangeType throws if the value cannot be converted to the
			// treat as type; the caller handles that exception.
            if ( originalValue.GetType() == treatAsType )
            {
                // A value already of the right type is returned as it is. A null value throws on
                // GetType, and the caller catches that.
                return originalValue;
            }

            // Parses using the current culture. For example, "1,5" becomes 1.5 only where comma is
            // the decimal separator.
            return Convert.ChangeType( originalValue, treatAsType, CultureInfo.CurrentCulture);
		}


        //IDisposable Interface Member
        public void Dispose()
        {
            
            // The icon is cleared before disposing the provider. A second call does nothing.
            if( calcErrorProvider != null )
            {
                this.ClearErrorProvider();

                calcErrorProvider.Dispose();
                calcErrorProvider = null;
            }
        }
	}
}
