using System;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Collections;
using System.Reflection;
using System.Windows.Forms;

using Infragistics.Win.CalcEngine;
using Infragistics.Win.Design;
using Infragistics.Shared;

namespace Infragistics.Win.UltraWinCalcManager
{
	/// <summary>
	/// Used to hold UltraWinCalcManager properties. CalcSettings instances are obtained either through the <see cref="UltraCalcManager.GetCalcSettings">UltraCalcManager.GetCalcSettings</see> method or through the form/component designer. 
	/// </summary>
	[TypeConverter(typeof(Infragistics.Win.UltraWinCalcManager.CalcSettingsConverter))]
	public class CalcSettings : Infragistics.Shared.SubObjectBase, IFormulaProvider
	{
		private const  string				DEFAULT_formula					= null;
		private const string				DEFAULT_propertyName			= null;
		private const string				DEFAULT_alias					= null;
		private const object				DEFAULT_errorValue				= null;
		private const CalcErrorIconAlignment DEFAULT_errorIconAlignment		= CalcErrorIconAlignment.Default;
		private const Type					DEFAULT_treatAsType				= null;


		/// <summary>
		/// Constructor
		/// </summary>
		public CalcSettings() : this(null, null, null, null, CalcErrorIconAlignment.Default, null)
		{
		}
        
		/// <summary>
		/// Constructor
		/// </summary>
		public CalcSettings(string alias, object errorValue, string formula, string propertyName, CalcErrorIconAlignment errorIconAlignment) : this( alias,  errorValue,  formula,  propertyName, errorIconAlignment, null)
		{
		}
        

		private string			formula				= DEFAULT_formula;
		private string			propertyName		= DEFAULT_propertyName;
		private string			alias				= DEFAULT_alias;
		private object			errorValue			= DEFAULT_errorValue;
		private CalcSettingsReferenceProxy calcReferenceProxy					= null;
		internal Control					control					= null;  
		internal IUltraCalcManager			calcManager				= null;  
		private CalcErrorIconAlignment errorIconAlignment	= DEFAULT_errorIconAlignment;
		internal bool isPropertyChangeHooked					= false;
		private Type treatAsType							= DEFAULT_treatAsType;
	

		/// <summary>
		/// Constructor
		/// </summary>
		public CalcSettings(
			string				alias, 
			object				errorValue, 
			string				formula, 
			string				propertyName, 
			CalcErrorIconAlignment errorIconAlignment,
			Type				treatAsType)
		{
			this.alias				= alias;
			this.errorValue			= errorValue;
			this.formula			= formula;
			this.propertyName		= propertyName;
			this.errorIconAlignment	= errorIconAlignment;
			this.treatAsType		= treatAsType;
		}

		/// <summary>
		/// The calculation formula.
		/// </summary>
		[LocalizedDescription("LD_CalcSettings_P_Formula")]
		[LocalizedCategory("LC_Behavior")]
		[DefaultValue(DEFAULT_formula)]		
		[MergableProperty(false)]
		[Editor("Infragistics.Win.UltraWinCalcManager.FormulaBuilder.FormulaUITypeEditor, Infragistics.Win.UltraWinCalcManager.v6.3.FormulaBuilder, Version=6.3.20063.1059, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))] 
		public string Formula
		{
			get
			{
				return this.formula;
			}
			set
			{
				if (value != null)
					value = value.Trim();

				if (this.formula != value)
				{
					// Captured before the assignment so the code below can tell whether the
					// formula went from empty (null or whitespace) to non-empty. Both flags count
					// whitespace-only as empty.
					bool isFormulaNull = null == this.formula || null != this.formula && 0 == this.formula.Trim( ).Length;

					this.formula = value;

					// The proxy is rebuilt before listeners are notified, so handlers reading
					// FormulaResult see the new formula. With no calc manager attached this
					// returns without doing anything.
					this.CreateCalcReferenceProxy();

					this.NotifyPropChange(PropertyIds.Formula);

					bool isExpressionNull = null == this.formula || null != this.formula && 0 == this.formula.Trim().Length;
					bool isPropNameNull = null == this.propertyName || 0 == this.propertyName.Trim( ).Length;
					// Only on the first transition to a non-empty formula, and only when no target
					// property is set, is a default chosen: "Value" first, then "Text", then the
					// first bindable property in sorted order. If the control has no bindable
					// properties, PropertyName stays empty.
					if ( isFormulaNull && !isExpressionNull )
					{
						if ( isPropNameNull ) 
						{
							ArrayList commonPropertyList = PropertyNameUITypeEditor.GetCommonPropertyList( this );
							if ( commonPropertyList.Contains( "Value" ) )
							{
								this.PropertyName = "Value";
							}
							else if ( commonPropertyList.Contains( "Text" ) )
							{
								this.PropertyName = "Text";
							}
							else if ( commonPropertyList.Count > 0 )
							{
								this.PropertyName = commonPropertyList[0].ToString( );
							}
						}
					}

					// if the expression is empty then add the event handler for the property
					if (isExpressionNull)
					{
						// With no formula the property is an input again, so the control's own
						// change notifications feed its values to the calc manager.
						HookPropertyChanged();
					}
					else if ( isFormulaNull )
					{
						// A formula now drives the property, so the control's own change
						// notifications must stop feeding values back to the calc manager.
						UnHookPropertyChanged();
					}
				}
			}
		}

		/// <summary>
		/// The property name that calculated Value is assigned to.
		/// </summary>
		[LocalizedDescription("LD_CalcSettings_P_PropertyName")]
		[LocalizedCategory("LC_Behavior")]
		[DefaultValue(DEFAULT_propertyName)]
		[Editor(typeof(PropertyNameUITypeEditor), typeof(UITypeEditor))]
		public string PropertyName
		{
			get
			{
				return this.propertyName;
			}
			set
			{
				if (this.propertyName != value)
				{
					// True for null or empty, despite the name; a cleared property name skips the
					// existence check and the rehook.
					bool isNewPropertyNameValid = null == value || 0 == value.Length;

					if (this.calcManager != null)
					{
						// Validation runs only when a calc manager is attached, so settings
						// created by the designer or the constructor can hold any name until they
						// are connected.
						if ( !isNewPropertyNameValid && !this.DoesPropertyExist( value ) )
						{
							throw new ArgumentException( SR.GetString( "LE_Exception_0" ) );
						}

						// Unhook before the field changes, because UnHookPropertyChanged finds the
						// event by the current propertyName plus "Changed".
						this.UnHookPropertyChanged();     // clean up previous property that was hooked for property changed
					}

					this.propertyName = value;

					// it needs to be hooked up when a value has been input
					if (!isNewPropertyNameValid && this.calcManager != null)
					{
						this.HookPropertyChanged();
					}

					this.CreateCalcReferenceProxy();

					this.NotifyPropChange(PropertyIds.PropertyName);
				}
			}
		}

		/// <summary>
		/// Alias
		/// </summary>
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_CalcSettings_P_Alias")]
		[DefaultValue( DEFAULT_alias )]
		public string Alias
		{
			get
			{
				return this.alias;
			}
			set
			{
				// An empty or null alias is always accepted and means "fall back to the control's
				// name" (see AliasResolved).
				if ( null != value 
					&& 0 < value.Length 
					&& ! UltraCalcManager.IsValidReferenceName( value ) )
				{
					throw new InvalidOperationException( SR.GetString( "LE_InvalidReferenceName", 
						UltraCalcManager.InvalidReferenceCharactersString ) );
				}

				if ( this.alias != value )
				{
					// The old reference is registered under the old alias, so it must be removed
					// before the alias field changes.
					this.RemoveReference();

					this.alias = value;

					this.CreateCalcReferenceProxy();

					this.NotifyPropChange(PropertyIds.Alias);
				}
			}
		}

		/// <summary>
		/// Resolved alias. Doesn't return the AutoAlias or DefaultAlias.
		/// </summary>
		[Browsable( false )]
		public string AliasResolved
		{
			get
			{
				// Lookup order is the explicit alias, then the designer site name, then
				// Control.Name. It is null when there is no alias and no control.
				if ( null != this.alias && this.alias.Length > 0 )
					return this.alias;

				if ( null != this.control )
				{
					if ( null != this.control.Site )
						return this.control.Site.Name;

					return this.control.Name;
				}

				return null;
			}
		}

		/// <summary>
		/// Error icon alignment.
		/// </summary>
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_CalcSettings_P_ErrorIconAlignment")]
		[DefaultValue(CalcErrorIconAlignment.Default)]
		public CalcErrorIconAlignment ErrorIconAlignment
		{
			get
			{
				return this.errorIconAlignment;
			}
			set
			{
				if ( this.errorIconAlignment != value )
				{
					this.errorIconAlignment = value;

					if ( null != this.calcReferenceProxy )
						this.calcReferenceProxy.VerifyErrorProvider( );
				}
			}
		}

		/// <summary>
		/// Returns resolved error icon alignment.
		/// </summary>
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public CalcErrorIconAlignment ErrorIconAlignmentResolved
		{
			get
			{
				// Lookup order is this setting, then the UltraCalcManager's setting, then
				// MiddleRight. Any other IUltraCalcManager falls straight to MiddleRight.
				if ( CalcErrorIconAlignment.Default != this.errorIconAlignment )
					return this.errorIconAlignment;	

				if ( this.calcManager is UltraCalcManager )
				{
					UltraCalcManager ucm = this.calcManager as UltraCalcManager;
					if ( CalcErrorIconAlignment.Default != ucm.ErrorIconAlignment )
						return ucm.ErrorIconAlignment;
				}

				return CalcErrorIconAlignment.MiddleRight;
			}
		}

		/// <summary>
		/// Error value for when calculation results in an error.
		/// </summary>
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_CalcSettings_P_ErrorValue")]
		[DefaultValue(null)]
		[Editor(typeof(Infragistics.Shared.PrimitiveTypeUITypeEditor), typeof(UITypeEditor))]
		[TypeConverter(typeof(Infragistics.Shared.PrimitiveTypeConverter))]
		public object ErrorValue
		{
			get
			{
				return this.errorValue;
			}
			set
			{
				// This is a reference comparison on object, so boxed values that are equal but
				// distinct still count as a change and raise a notification.
				if ( this.errorValue != value )
				{
					this.errorValue = value;
					this.NotifyPropChange(PropertyIds.ErrorValue);
				}
			}
		}

		/// <summary>
		/// Returns the value of the calculation, or an error result.
		/// </summary>
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[Browsable( false )]
		public UltraCalcValue FormulaResult
		{
			get
			{
				// This creates the proxy on first access if possible. It can still be null when no
				// calc manager is attached or no alias resolves, and this getter then throws
				// NullReferenceException.
				return this.CalcReferenceProxy.Value;
			}
		}

		/// <summary>
		/// The value will be converted 
		/// to this type before 
		/// passing to the control.
		/// </summary>
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_CalcSettings_P_TreatAsType")]
		[DefaultValue(DEFAULT_treatAsType)]		
		[Editor(typeof(ConvertibleTypeEditor), typeof(UITypeEditor))]
		public Type TreatAsType
		{
			get
			{
				return this.treatAsType;
			}
			set
			{
				if (this.treatAsType != value)
				{
					this.treatAsType = value;
					this.NotifyPropChange(PropertyIds.TreatAsType);
				}
			}
		}

		internal CalcSettingsReferenceProxy CalcReferenceProxy
		{
			get 
			{
				if ( this.calcReferenceProxy == null )
					CreateCalcReferenceProxy();
				
				return this.calcReferenceProxy;
			}

			set
			{
				this.calcReferenceProxy = value;
			}
		}

 
		internal IUltraCalcManager CalcManager
		{
			get 
			{
				return this.calcManager;
			}

			set
			{
				this.calcManager = value;
			}
		}

		internal System.Windows.Forms.Control Control
		{
			get 
			{
				return this.control;
			}

			set 
			{
				if (this.control != value)
				{
					// The handler is removed from the old control before the field is replaced;
					// otherwise the unhook would search the new control's events.
					if (this.control != null)
						this.UnHookPropertyChanged( );   //unhook handler
					this.control = value;					
				}
			}
		}

		internal bool HasReference
		{
			get 
			{
				return ! ( null == this.calcReferenceProxy );
			}
		}

		internal void RemoveReference( )
		{
			// A proxy is dropped only when a manager exists to unregister it from; without one the
			// proxy is kept.
			if (this.calcReferenceProxy != null && this.calcManager != null)
			{
				this.calcManager.RemoveReference( this.calcReferenceProxy );
				this.calcReferenceProxy.Dispose();
				this.calcReferenceProxy = null;
			}
		}

		internal void CreateCalcReferenceProxy()
		{
			if ( null == this.calcManager )
				return;

			// while initializing, defer the formula compilation until initialization ends
			UltraCalcManager manager = (UltraCalcManager)this.calcManager;
			if ( manager.initializing )
			{
				// The same settings can be queued more than once if several properties change
				// during initialization.
				manager.ReferencesForDeferredFormulaCompilation.Add(this);
				return;
			}

			this.RemoveReference();

			// With no alias and no control name, there is nothing to register under, so no proxy
			// exists afterwards.
			if ( null == this.AliasResolved || 0 == this.AliasResolved.Length )
				return;

			this.calcReferenceProxy = new CalcSettingsReferenceProxy( this.calcManager, this.control, this );
			this.calcManager.AddReference( this.calcReferenceProxy );

			// A formula with content is compiled; otherwise only the error provider is refreshed,
			// for example to clear a stale icon.
			if ( null != this.formula && 0 < this.formula.Length )
			{
				this.CompileFormula();
				return;
			}

			this.VerifyErrorProvider();
		}

		internal void CompileFormula()
		{
			// The formula is compiled even if it has a syntax error, so the proxy always holds the
			// compiled object and its error text.
			this.CalcReferenceProxy.SetFormula( calcManager.CompileFormula( calcReferenceProxy, this.formula ) );
			
			// Only add formulas without syntax errors to the engine.
			// 
			if ( !this.CalcReferenceProxy.Formula.HasSyntaxError )
				this.calcManager.AddFormula( this.CalcReferenceProxy.Formula );
			else
				this.CalcReferenceProxy.lastErrorMessage = this.CalcReferenceProxy.Formula.SyntaxError;
		}

		internal bool DoesPropertyExist( string propertyName )
		{
			if ( null == this.control || null == propertyName || 0 == propertyName.Length )
				return false;

			Type type = this.control.GetType( );
			// This uses a reflection lookup of public instance properties, so a property that is
			// only exposed through TypeDescriptor is rejected.
			PropertyInfo pi = type.GetProperty( propertyName );
			if ( null == pi ) return false;
			return true;
		}

		internal void HookPropertyChanged()
		{
			if (this.isPropertyChangeHooked == true)
				return;

			this.isPropertyChangeHooked = false;

			if (this.control == null)
				return;

			System.ComponentModel.EventDescriptorCollection eventDescriptors =
				System.ComponentModel.TypeDescriptor.GetEvents( this.control );

			// This relies on the "<Property>Changed" event naming pattern. A property without such
			// an event, or one whose event uses a different delegate type, is never watched.
			System.ComponentModel.EventDescriptor ed = eventDescriptors[ this.propertyName + "Changed" ];

			if ( null == ed )
				return;
		
			if ( ed.EventType != typeof( EventHandler ) )
				return;

			// Watching the control only matters when no formula drives the property; with a
			// formula present the value flows outward from the calc manager.
			if ( this.formula != null && this.formula.Trim().Length > 0 )
				return;

			ed.AddEventHandler( this.control, new EventHandler( this.OnPropertyChanged ) );

			this.isPropertyChangeHooked = true;
		}

		internal void UnHookPropertyChanged()
		{
			if ( false == this.isPropertyChangeHooked )
				return;

			if ( null == this.control )
				return;

			System.ComponentModel.EventDescriptorCollection eventDescriptors =
				System.ComponentModel.TypeDescriptor.GetEvents( this.control );

			System.ComponentModel.EventDescriptor ed = eventDescriptors[ this.propertyName + "Changed" ];

			if ( null == ed )
				return;

			// The delegate is recreated for the removal; this works because delegates to the same
			// instance method compare equal.
			ed.RemoveEventHandler( this.control, new EventHandler( this.OnPropertyChanged ) );
			this.isPropertyChangeHooked = false;
		}

		internal void VerifyErrorProvider( )
		{
			if ( null == this.calcReferenceProxy )
				return;

			this.calcReferenceProxy.VerifyErrorProvider( );
		}

		private void VerifyPropertyChangedHook( string newPropertyName )
		{
		}	

		#region IPersistanceProvider for CalcSettings

		/// <summary>
		/// Returns whether the settings need to be serialized.
		/// </summary>
		/// <returns></returns>
        public bool ShouldSerialize()
		{
			// TreatAsType is not checked here, and Reset below does not clear it.
			return  this.Alias			!= null ||
				this.ErrorValue		!= null ||
				this.PropertyName	!= null ||
				this.Formula		!= null ||
				this.ErrorIconAlignment != CalcErrorIconAlignment.Default;
		}


		/// <summary>
		/// Resets the settings to default values.
		/// </summary>
        public void Reset()
		{
			this.Alias				= null;
			this.ErrorValue			= null;
			this.PropertyName		= null;
			// Formula is cleared after PropertyName, so clearing it does not pick a default
			// property name again; that auto-pick only happens on a transition from empty to
			// non-empty.
			this.Formula			= null;
			this.ErrorIconAlignment	= CalcErrorIconAlignment.Default;
		}


		#endregion

		private void OnPropertyChanged(object sender, EventArgs e)
		{
			// do not notify while the value is being set by the calc reference itself,
			// otherwise the node would be marked dirty and a recalc notification
			// might go out
			//
			if (null != calcManager && null != calcReferenceProxy && !this.CalcReferenceProxy.IsInSetValue)
				calcManager.NotifyValueChanged( calcReferenceProxy );
		}

		/// <summary>
		/// Returns string that reflects major settings.
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			string propNameStr	= this.propertyName == null? string.Empty:propertyName;
			string exprStr		= this.formula == null? string.Empty:formula;
			string s			= string.Format(@"PropertyName: [{0}] Formula: [{1}]",
							propNameStr, exprStr );

			return s;
		}


		#region IFormulaProvider Members

		
		#region CalcReferenceProxy
		IUltraCalcReference Infragistics.Win.CalcEngine.IFormulaProvider.Reference
		{
			get
			{
				return this.CalcReferenceProxy;
			}
		}
		#endregion CalcReferenceProxy
													   

		IUltraCalcParticipant Infragistics.Win.CalcEngine.IFormulaProvider.Participant
		{
			get
			{
				return null;
			}
		}


		IUltraCalcManager Infragistics.Win.CalcEngine.IFormulaProvider.CalcManager
		{
			get
			{
				return this.calcManager;
			}
		}

		#endregion

	}






	#region CalcSettingsConverter class
	/// <summary>
	/// Converter for CalcSettings properties.
	/// </summary>
	public sealed class CalcSettingsConverter : ExpandableObjectConverter
	{
        /// <summary>
        /// Returns whether this converter can convert an object of the given type to the type of this converter, using the specified context.
        /// </summary>
        /// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
        /// <param name="destinationType">A Type that represents the type you want to convert to.</param>
        /// <returns>true if this converter can perform the conversion; otherwise, false.</returns>
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			 if (destinationType == typeof(InstanceDescriptor) ) 
			      return true;
				
			 return base.CanConvertTo(context, destinationType);
		}

		/// <summary>
		/// Converts the given value object to the specified destination type.
		/// </summary>
		/// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
		/// <param name="culture">A CultureInfo object. If a null reference (Nothing in Visual Basic) is passed, the current culture is assumed.</param>
		/// <param name="value">The Object to convert.</param>
		/// <param name="destinationType">The Type to convert the value parameter to.</param>
		/// <returns>An Object that represents the converted value.</returns>
		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, 
			object value, Type destinationType)
		{
			  if (destinationType == typeof(InstanceDescriptor) && value is CalcSettings) 
			  {
				  CalcSettings cs = (CalcSettings) value;
					
				  Type type = value.GetType();

				  // This constructor signature must match the six-argument constructor of
				  // CalcSettings, and the argument order in parms must match it as well.
				  ConstructorInfo ci = type.GetConstructor(
					  new Type[]{typeof(string), 
									typeof(object),
									typeof(string),
									typeof(string), 
									typeof(CalcErrorIconAlignment), 
									typeof(Type)
								});


				  object[] parms = new object[]{cs.Alias, 
												   cs.ErrorValue,
												   cs.Formula,
												   cs.PropertyName, 
												   cs.ErrorIconAlignment,
												   cs.TreatAsType};

				  // The third argument, true, marks the descriptor as complete, so the designer
				  // emits only the constructor call and no property assignments.
				  InstanceDescriptor id = new InstanceDescriptor(ci, parms, true);
					
				  if (id != null)
					  return id;
			  }
			  return base.ConvertTo(context, culture, value, destinationType);
		}		
	}
	#endregion CalcSettingsConverter class


	#region PropertyNameEditor  UITypeEditor
	/// <summary>
	/// Defines the dropdown type editor for calc manager settings.
	/// </summary>
	public sealed class PropertyNameUITypeEditor : UITypeEditorListBase
	{
		/// <summary>
		/// Returns the items to display in the editor combo box.
		/// </summary>
		/// <param name="context"></param>
		/// <param name="provider"></param>
		/// <param name="value"></param>
		/// <param name="currentEntry"></param>
		/// <returns></returns>
		protected override object[] GetListItems( ITypeDescriptorContext context, IServiceProvider provider, object value, ref object currentEntry )
		{
			// return common properties between all the controls

			ArrayList items = new ArrayList();
			ArrayList selectedCalcSettings = new ArrayList();

			// When passed in a single object, need to wrap it into an ArrayList for the GetCommonPropertyList
			// to work.
			// 
			if ( context.Instance is Infragistics.Win.UltraWinCalcManager.CalcSettings )
				selectedCalcSettings.Add( context.Instance );
			else
				foreach (CalcSettings cs in (Array)context.Instance)
					selectedCalcSettings.Add(cs);
				
			items = GetCommonPropertyList( selectedCalcSettings );

			
			if ( items.Contains( value ) )
				currentEntry = value;	

			return items.ToArray( );
		}
		
		/// <summary>
		/// Validates whether the edit item is valid.
		/// </summary>
		/// <param name="context"></param>
		/// <param name="provider"></param>
		/// <param name="value"></param>
		/// <param name="selectedEntry"></param>
		/// <returns></returns>
		protected override object ValidateEditItem( ITypeDescriptorContext context, IServiceProvider provider, object value, object selectedEntry )
		{
			// no validation to do here.
			return selectedEntry;
		}


		/// <summary>
		/// This returns the sorted names of bindable properties present on every control in the
		/// list. For example, {Text, Value} intersected with {Text} gives {Text}. It returns an
		/// empty list when the first entry or its control is null, and throws if the list is empty.
		/// Later entries without a control are skipped rather than emptying the result.
		/// </summary>
		internal static ArrayList GetCommonPropertyList( ArrayList calcSettingsArray )
		{
			ArrayList propertyList = new ArrayList();

			// get bindableProps for the first one
			CalcSettings cs = calcSettingsArray[0] as CalcSettings;

			if ( null == cs || null == cs.control )
				return propertyList;
			
			// get properties from bound control
			PropertyDescriptorCollection props  = TypeDescriptor.GetProperties(cs.control);

			foreach (PropertyDescriptor prop in props)
			{
				// add properties that are marked as bindable
				BindableAttribute ba = prop.Attributes[typeof(BindableAttribute)] as BindableAttribute;
				if (ba != null && ba.Bindable)
					propertyList.Add(prop.Name);
			}

			// if theres only one, return it
			//				
			if ( 1 == calcSettingsArray.Count )
			{
				propertyList.Sort();
				return propertyList;
			}					


			// loop through the remaining calc settings, and check if their
			// controls contain all of the properties in the current string.
			for (int i = 1; i < calcSettingsArray.Count; i++)
			{
				cs = calcSettingsArray[i] as CalcSettings;
				if ( null == cs || null == cs.control )
					continue;

				props  = TypeDescriptor.GetProperties(cs.control);

				// ensure that the property is both contained in the collection
				// as well as bindable, since if it's not bindable we don't
				// want to include it in the list
				//
				for (int j = propertyList.Count - 1; j >= 0; j--)
				{
					string s = (string)propertyList[j];

					// The second argument, true, makes the name match case-insensitive.
					PropertyDescriptor pd = props.Find(s, true);
					if ( null == pd )
					{
						propertyList.RemoveAt(j);
						continue;
					}

					BindableAttribute ba = pd.Attributes[typeof(BindableAttribute)] as BindableAttribute;
					if ( null == ba || ! ba.Bindable )
					{
						propertyList.RemoveAt(j);
						continue;
					}
				}
			}

			propertyList.Sort();

			return propertyList;
		}

		// Overload that takes in a single CalcSettings.
		//
		internal static ArrayList GetCommonPropertyList( CalcSettings calcSettings )
		{
			ArrayList propertyList = new ArrayList( );

			propertyList.Add( calcSettings );

			return PropertyNameUITypeEditor.GetCommonPropertyList( propertyList );
		}
	}
	#endregion // PropertyNameEditor UITypeEditor


	#region ConvertibleTypeEditor  UITypeEditor
	/// <summary>
	/// Offers a list of convertible types to select from.
	/// </summary>
	public sealed class ConvertibleTypeEditor : DataTypeUITypeEditor
	{
		#region CoverMethods

		#region Types

		/// <summary>
		/// Returns types supported by convert.
		/// </summary>
		protected override Type[] Types
		{
			get
			{
				return new Type[]{			
									 typeof( System.Boolean ),										
									 typeof( byte ),
									 typeof( char ),
									 typeof( DateTime ),
									 typeof( decimal) , 
									 typeof( double ),									
									 typeof( short ),
									 typeof( int ),
									 typeof( long ),
									 typeof( float ),
									 typeof( string )
								 };
			}
		}

		#endregion Types
		
		#endregion CoverMethods
	}
	#endregion ConvertibleTypeEditor UITypeEditor


}
