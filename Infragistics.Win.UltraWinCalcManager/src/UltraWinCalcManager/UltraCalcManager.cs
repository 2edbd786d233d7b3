using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using System.Reflection;
using System.Collections;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.IO;
using System.Resources;
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.CalcEngine;
using Infragistics.Win.UltraWinCalcManager.FormulaBuilder;
using Infragistics.Win.UltraWinCalcManager;

namespace Infragistics.Win.UltraWinCalcManager
{
    /// <summary>
    /// A Visual Studio component that extends System.Windows.Forms controls with calculation capabilities based on Microsoft Excel. 
    /// </summary>
    [System.ComponentModel.ProvidePropertyAttribute("CalcSettings", typeof(System.Windows.Forms.Control))]
    [System.ComponentModel.DefaultEventAttribute("ValueDirtied")]
    [Infragistics.Shared.LocalizedDescription("LD_UltraCalcManager")]
    [System.ComponentModel.LicenseProvider(typeof(Infragistics.Shared.UltraLicenseProvider))]
    [Infragistics.Shared.UltraLicense("UltraCalcManager")]
    [System.ComponentModel.ToolboxItemFilter("System.Windows.Forms", System.ComponentModel.ToolboxItemFilterType.Allow)]
    [System.ComponentModel.Designer(typeof(UltraCalcManagerDesigner), typeof(System.ComponentModel.Design.IDesigner))]
    [DefaultProperty("CalcFrequency")]
    [ToolboxBitmapAttribute(typeof(UltraCalcManager), "ToolboxBitmaps.CLR1.UltraCalcManager.bmp")]
    public class UltraCalcManager : Infragistics.Win.UltraWinCalcManager.UltraComponentBase,
        System.ComponentModel.IExtenderProvider, Infragistics.Win.CalcEngine.IUltraCalcManager, 
        System.ComponentModel.ISupportInitialize, IFormulaBuilderInfo, Infragistics.Shared.IUltraLicensedComponent
    {

        #region Constructors

        static UltraCalcManager()
        {
            // The parser's message strings are routed through this assembly's resource customizer.
            // This is set once per AppDomain before any instance exists.
            PerCederberg.Grammatica.Parser.Resources.SR.ResourceCustomizer =
                new PerCederberg.Grammatica.Parser.Resources.SR.StringResourceCallback(GetCustomizedResource);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UltraCalcManager"/> class.
        /// </summary>
        public UltraCalcManager()
            : base()
        {
            // Get the license for this instance, if it is an Infragistics-licensed
            // assembly. Wrap in a Try - Catch so on license failure, it doesn't
            // fail catastrophically (e.g., missing many files)
            try {
                // Only a missing license file is tolerated, and it leaves the license null. Other
                // validation failures propagate out of the constructor.
                this.license = System.ComponentModel.LicenseManager.Validate(typeof(UltraCalcManager), this) as Infragistics.Shared.UltraLicense;
            }
            catch (System.IO.FileNotFoundException)
            {
                // If the license was not generated correctly, an exception is thrown in validate.
                // We want the exception to be ignored and not propogated to the developer unless absolutely necessary.
            }

            this.InitializeErrorIcon();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UltraCalcManager"/> class within an <see cref="T:System.Windows.Forms.Form"/>container.
        /// </summary>
        public UltraCalcManager(System.ComponentModel.IContainer container)
            : this()
        {
            if (container != null)
            {
                // The component joins the container so that disposing the form also disposes this
                // manager.
                container.Add(this);
            }
        }

        #endregion // Constructors

        #region Fields

        /// <summary>
        /// The license used for licensing
        /// </summary>
        private UltraLicense license = null;

        // event manager object
        private CalcManagerEventManager eventManager = null;

        // similiar to UltraGrid's initialization
        internal bool initializing = false;

        internal bool isDisposing = false;

        // The container control hosting this component
        //
        private System.Windows.Forms.ContainerControl containingControl = null;

        // frequency at which to calc the component
        //
        private CalcFrequency calcFrequency = CalcFrequency.Asynchronous;

        // named references
        //
        private NamedReferencesCollection namedReferences = null;

        // whether or not the calc is suspended, i.e., not recalculating
        //
        private int calcSuspended = 0;

        // calc settings - table mapping control to CalcSettings
        //
        private System.Collections.Hashtable calcSettingsHashTable = null;        
        
        // the underlying calc engine
        //
        private Infragistics.Win.CalcEngine.UltraCalcEngine calcEngine = null;

        // calc participants 
        //
        private System.Collections.Hashtable calcParticipants = null;		

        private System.Windows.Forms.Timer timer = null;

        // whether values need to be recalculated
        //
        private bool isCalcDirty = true; 

        // The icon to display in the error provider
        //
        private CalcErrorIconAlignment errorIconAlignment = CalcErrorIconAlignment.Default;
        private System.IO.Stream defaultIconStream = null;
        private System.Drawing.Icon DEFAULT_ErrorIcon = null;
        private System.Drawing.Icon errorIcon = null;
        
        // The calc timer interval property
        //
        private int asynchronousCalcInterval = DEFAULT_AsynchronousCalcInterval;
        private const int DEFAULT_AsynchronousCalcInterval = 10;

        // The duration limit of an async recalc step
        private int asynchronousCalcDuration = DEFAULT_AsynchronousCalcDuration;
        private const int DEFAULT_AsynchronousCalcDuration = 50;

        // The number of DateTime ticks in a millisecond
        private static readonly int DEFAULT_TicksPerMilli = 10000;

        // The names of the special named reference categories
        private static readonly string NamedReferencesAllCategoryName = SR.GetString("NamedReference_Category_All");
        private static readonly string NamedReferencesUnassignedCategoryName = SR.GetString("NamedReference_Category_Unassigned");

        // The IComparer used to sort reference nodes
        //
        RefNodeComparer refNodeComparer = null;

        // The IComparer used to sort function nodes
        //
        FunctionComparer functionComparer = null;

        //tracks formulas for which circularity notifications have already been sent
        // 
        private System.Collections.Hashtable circularityFormulasTable = null;

        // the SubObjectPropChanged notification handler
        private SubObjectPropChangeEventHandler subObjectPropChangeHandler = null;

        // Timer leak fix
        // We were creating a potentially infinite number of windows timers
        // through the use of the SetTimer in the Timer.Start method
        //
        private long lastTickTime = -1;

        // Startup Optimization
        // Store the collection of references that have newly created NamedReferences
        // which do not yet have their underlying CalcEngine reference or formula
        // compiled
        //
        private System.Collections.ArrayList referencesForDeferredFormulaCompilation = null;

        #endregion //Fields

        #region Other Initialization

        /// <summary>
        /// Remove any object references that might cause memory leaks.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // The flag is set first so that any recalculation set off by the teardown below skips
            // the engine.
            this.isDisposing = true;

            // Unhook the current NamedReferences events
            if (this.namedReferences != null)
            {
                this.namedReferences.SubObjectPropChanged -= this.SubObjectPropChangeHandler;
            }

            // make sure we don't leave any references dangling, 
            // go through and reset any calc references bound to controls

            if (this.calcSettingsHashTable != null)
            {
                // The keys are copied first because SetCalcSettings with null removes each control
                // from the table. Changing the table while enumerating its Keys would throw.
                System.Collections.ICollection controls = this.calcSettingsHashTable.Keys;
                System.Collections.ArrayList controlArray = new System.Collections.ArrayList();
                foreach (System.Windows.Forms.Control control in controls)
                {
                    controlArray.Add(control);
                }
                foreach (System.Windows.Forms.Control control in controlArray)
                {
                    // Clearing each setting removes its engine reference, unhooks its
                    // property-changed listening and detaches the Disposed handler, so disposed
                    // controls do not call back into this manager.
                    this.SetCalcSettings(control, null);
                }
            }

            if (this.calcParticipants != null)
            {
                System.Collections.ICollection keys = this.calcParticipants.Keys;
                System.Collections.ArrayList keysArray = new System.Collections.ArrayList();
                // The participant keys are copied before iterating because clearing CalcManager on
                // a participant may call RemoveParticipant, which removes entries from the table.
                foreach (string key in keys)
                {
                    keysArray.Add(key);
                }
                foreach (string key in keysArray)
                {
                    ((IUltraCalcParticipant)this.calcParticipants[key]).CalcManager = null;
                }
            }
            
            // close the icon stream
            //
            if (this.defaultIconStream != null)
            {
                this.defaultIconStream.Close();
            }

            // Engine events are unhooked before the timer and icon go, so no late engine
            // notification reaches a half-disposed manager.
            this.DisposeCalcEngine();
            this.DisposeTimer();
            this.DisposeErrorIcon();

            base.Dispose(disposing);
        }

        internal System.Collections.Hashtable CalcSettingsHashTable
        {
            get
            {
                if (this.calcSettingsHashTable == null)
                {
                    this.calcSettingsHashTable = new System.Collections.Hashtable();
                }
                return this.calcSettingsHashTable;
            }
        }

        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        [System.ComponentModel.Browsable(false)]
        private Infragistics.Win.CalcEngine.UltraCalcEngine CalcEngine
        {
            get
            {
                if (this.calcEngine == null)
                {
                    this.CreateCalcEngine();
                }
                return this.calcEngine;
            }
        }

        internal IDesignerHost DesignerHost
        {
            get { return this.GetService(typeof(IDesignerHost)) as IDesignerHost; }
        }

        internal System.Collections.Hashtable CalcParticipants
        {
            get
            {
                if (this.calcParticipants == null)
                {
                    this.calcParticipants = new Hashtable();
                }
                return this.calcParticipants;
            }
        }

        private System.Windows.Forms.Timer Timer
        {
            get
            {
                if (this.timer == null)
                {
                    this.CreateTimer();
                }
                return this.timer;
            }
        }

        internal System.Collections.ArrayList ReferencesForDeferredFormulaCompilation
        {
            get
            {
                if (this.referencesForDeferredFormulaCompilation == null)
                    this.referencesForDeferredFormulaCompilation = new System.Collections.ArrayList();

                return this.referencesForDeferredFormulaCompilation;
            }
        }

        internal bool IsInDesignMode
        {
            get
            {
                return this.DesignMode;
            }
        }

        private RefNodeComparer RefNodeComparer
        {
            get
            {
                if (this.refNodeComparer == null)
                {
                    this.refNodeComparer = new RefNodeComparer();
                }
                return this.refNodeComparer;
            }
        }

        private FunctionComparer FuncDescriptorComparer
        {
            get
            {
                if (this.functionComparer == null)
                {
                    this.functionComparer = new FunctionComparer();
                }
                return this.functionComparer;
            }
        }

        private System.Collections.Hashtable CircularityFormulasTable
        {
            get
            {
                if (this.circularityFormulasTable == null)
                {
                    this.circularityFormulasTable = new System.Collections.Hashtable();
                }
                return this.circularityFormulasTable;
            }
        }

        private bool IsCalcSuspended
        {
            get { return this.calcSuspended > 0; }
        }

        private bool IsNotificationProcessingSuspended
        {
            get
            {
                if (this.calcEngine == null)
                {
                    return false;
                }
                return this.calcEngine.IsNotificationProcessingSuspended;
            }
        }

        private static char[] InvalidReferenceNameCharacters
        {
            get
            {
                if (invalidReferenceNameCharacters == null)
                {
                    // The array is built on first use and then shared. It is used only for
                    // IndexOfAny.
                    invalidReferenceNameCharacters = new char[] {
						'(', ')', '.', '=', '>', '<', '!', '&', '+', '-', '*',
						'/', '\\', '^', '%', ',', '\'', '"', '[', ']', '#', ':',
						'\t', '\n', '\r'
					};
                }
                return invalidReferenceNameCharacters;
            }
        }

        private static char[] invalidReferenceNameCharacters = null;

        internal static string InvalidReferenceCharactersString
        {
            get
            {
                // This display text lists the same characters as InvalidReferenceNameCharacters.
                // Keep the two in step when either changes.
                return "( ) . = > < ! & + - * / \\ ^ % ', \" [ ] # : (tab) (return) (line feed)";
            }
        }

        #endregion //Other Initialization

        #region NamedReferences

        /// <summary>
        /// Gets a collection of <see cref="NamedReference"/> instances associated with this ultracalcmanager instance.
        /// </summary>
        [Infragistics.Shared.LocalizedDescription("LD_UltraCalcManager_P_NamedReferences")]
        [Infragistics.Shared.LocalizedCategory("LC_Behavior")]
        [System.ComponentModel.Editor(typeof(Infragistics.Win.UltraWinCalcManager.NamedReferencesCollection.NamedReferencesCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public NamedReferencesCollection NamedReferences
        {
            get
            {
                if (this.namedReferences == null)
                {
                    this.namedReferences = new NamedReferencesCollection(this);
                    this.namedReferences.SubObjectPropChanged += this.SubObjectPropChangeHandler;
                }
                return this.namedReferences;
            }
        }

        /// <summary>
        /// Returns True if the NamedReferences collection contains any items.
        /// </summary>
        protected bool ShouldSerializeNamedReferences()
        {
            // The field is tested first so that the serializer's check never creates an empty
            // collection.
            return this.namedReferences != null && this.NamedReferences.Count > 0;
        }

        /// <summary>
        /// Resets the NamedReference collection to its default value
        /// </summary>
        /// <seealso cref="ShouldSerializeNamedReferences"/>
        /// <seealso cref="ResetNamedReferences"/>
        public void ResetNamedReferences()
        {
            if (this.ShouldSerializeNamedReferences())
            {
                this.NamedReferences.Clear();
            }
        }

        #endregion //NamedReferences

        #region ContainingControl

        /// <summary>
        /// Gets or sets the container control that hosts this component.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public System.Windows.Forms.ContainerControl ContainingControl
        {
            get
            {
                return this.containingControl;
            }
            set
            {
                if (value != this.containingControl)
                {
                    this.containingControl = value;
                }
            }
        }

        /// <summary>
        /// Returns True if the ContainingControl has been set.
        /// </summary>
        protected bool ShouldSerializeContainingControl()
        {
            return this.containingControl != null;
        }

        #endregion //ContainingControl

        #region IExtenderProvider

        #region IExtenderProvider Implementation
        bool IExtenderProvider.CanExtend(object extendee)
        {

            if (!(extendee is System.Windows.Forms.Control))
            {
                return false;
            }

            // Don't extend named references, because they implement IUltraCalcReference
            if (extendee is IUltraCalcReference)
            {
                return false;
            }

            IUltraCalcParticipant calcParticipant = extendee as IUltraCalcParticipant;

            if (calcParticipant != null && calcParticipant.SuppressCalcSettings)
            {
                return false;
            }
            return true;
        }


        #endregion //IExtenderProvider Implementation

        #region Extended control Get-Set

        /// <summary>
        /// Returns an instance of <see cref="CalcSettings"/> that can be assigned to a Windows Forms control.
        /// </summary>
        /// <param name="control"></param>
        /// <returns>CalcSettings</returns>
        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public CalcSettings GetCalcSettings(System.Windows.Forms.Control control)
        {

            // Controls that are not extendable throw rather than getting an empty settings object.
            // Extendable here means not themselves calc references, and not participants that
            // suppress calc settings.
            if (!(((IExtenderProvider)this).CanExtend(control)))
            {
                throw new ArgumentException(
                  SR.GetString("LE_Exception_8"));
            }

            // Settings are created on first request, so reading a control's extender property
            // registers it with this manager, hooks its Disposed event and creates its reference
            // proxy.
            if (!this.CalcSettingsHashTable.Contains(control))
            {

                CalcSettings calcSettings = new CalcSettings();

                calcSettings.control = control;

                calcSettings.CalcManager = this;

                // Hook the props changed event
                // so that the propertychanges of CalcSettings
                // are propagated
                calcSettings.SubObjectPropChanged += this.SubObjectPropChangeHandler;

                calcSettings.CreateCalcReferenceProxy();
                this.CalcSettingsHashTable.Add(control, calcSettings);

                control.Disposed += new EventHandler(this.OnControlDisposed);
            }
            return (CalcSettings)this.CalcSettingsHashTable[control];

        }

        /// <summary>
        /// Assigns calculated behavior and values to a Windows Forms control.
        /// </summary>
        public void SetCalcSettings(System.Windows.Forms.Control control, CalcSettings calcSettings)
        {

            if (control == null)
            {
                throw new ArgumentNullException("control");
            }

            if (!(((IExtenderProvider)this).CanExtend(control)))
            {
                throw new ArgumentException(
                    SR.GetString("LE_Exception_8"));
            }

            // An existing entry is fully detached first: its engine reference, its change
            // listener, the table entry and the Disposed hook. Assigning new settings therefore
            // never leaves two sets of hooks, and null simply clears the control.
            if (this.CalcSettingsHashTable.ContainsKey(control))
            {
                CalcSettings calcSettings2 = (CalcSettings)this.CalcSettingsHashTable[control];
                if (calcSettings2.HasReference)
                {
                    ((Infragistics.Win.CalcEngine.IUltraCalcManager)this).RemoveReference(calcSettings2.CalcReferenceProxy);
                }

                // Remove the props changed event
                // so that the propertychanges of CalcSettings
                // are no longer being listened
                calcSettings2.SubObjectPropChanged -= this.SubObjectPropChangeHandler;
                this.CalcSettingsHashTable.Remove(control);
                calcSettings2.UnHookPropertyChanged();
                // A new delegate instance can be used for removal because delegate equality
                // compares target and method.
                control.Disposed -= new EventHandler(this.OnControlDisposed);
            }

            if (calcSettings != null)
            {
                calcSettings.Control = control;
                calcSettings.CalcManager = this;

                // Hook the props changed event
                // so that the propertychanges of CalcSettings
                // are propagated
                calcSettings.SubObjectPropChanged += this.SubObjectPropChangeHandler;

                // At run time the proxy is created immediately. In the designer it is posted
                // through the form's message queue, so it runs only after the control has been
                // added to the container. This relies on containingControl having been set through
                // Site.
                if (!this.IsInDesignMode)
                {
                    calcSettings.CreateCalcReferenceProxy();
                }
                else
                {
                    // Ok, this is an issue because the RefParser uses the NameSpace mechanism
                    // to attempt to resolve the root node.  However, there is no way to
                    // register the root name in the namespace here.  
                    // Inside calcSettings.CreateCalcReferenceProxy(), we would normally
                    // be calling CalcManager.AddReference(reference) to add the new 
                    // reference to the CalcManager references collection.  So, if we were
                    // to try to explicitly set the Root name here, that method will try to
                    // execute RegisterMe() and RegisterChildren(), which ultimately will
                    // attempt to parse the root name using IUltraCalcReference.CreateReference()
                    // which will fail, because the control is null at this point in the designer
                    // process.
                    //
                    this.containingControl.BeginInvoke(new DelayCreateCalcReferenceProxyEventHandler(this.DelayCreateCalcReferenceProxy), new object[] { calcSettings });
                }

                this.CalcSettingsHashTable.Add(control, calcSettings);

                control.Disposed += new EventHandler(this.OnControlDisposed);

                // Property-changed listening is only hooked at run time, and only when a property
                // name is set. Without one there is no value to track.
                if (!this.IsInDesignMode)
                {
                    if (calcSettings.PropertyName != null && calcSettings.PropertyName.Length > 0)
                    {
                        calcSettings.HookPropertyChanged();
                    }
                }

            }

        }

        // We need to delay the creation of the CalcReferenceProxy until after
        // the control has been added to the Container.  It has to be added to the
        // container so the IDesignerHost can find the rootcomponent.  For the best
        // performance, immediately after the control has been extended, we would
        // take that opportunity to add a reference for it, but we are too early
        // in the designer process at that time to do that without some risk of
        // undesirable side effects (such as an exception being thrown in a later
        // phase of the designer which might cause the form to not open in the 
        // Designer).
        private delegate void DelayCreateCalcReferenceProxyEventHandler(CalcSettings calcSettings);
        private void DelayCreateCalcReferenceProxy(CalcSettings calcSettings)
        {
            calcSettings.CreateCalcReferenceProxy();
        }

        /// <summary>
        /// Returns True if the associated component has modified any of the control's CalcSettings properties.
        /// </summary>
        [EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool ShouldSerializeCalcSettings(System.Windows.Forms.Control control)
        {
            if (control == null)
            {
                return false;
            }

            if (!this.CalcSettingsHashTable.Contains(control))
            {
                return false;
            }

            CalcSettings calcSettings = (CalcSettings)this.CalcSettingsHashTable[control];

            if (calcSettings == null)
            {
                return false;
            }

            // If any of the calcsetting's properties are set
            // then we should serialize the calc settings object
            return calcSettings.ShouldSerialize();
        }

        /// <summary>
        /// Resets the CalcSettings to its default value
        /// </summary>
        [EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void ResetCalcSettings(System.Windows.Forms.Control control)
        {
            if (control == null)
            {
                return;
            }

            if (!this.CalcSettingsHashTable.Contains(control))
            {
                return;
            }

            CalcSettings calcSettings = (CalcSettings)this.CalcSettingsHashTable[control];

            if (calcSettings == null)
            {
                return;
            }

            calcSettings.Reset();
        }

        #endregion //Extended control Get-Set

        #endregion //IExtenderProvider

        #region CalcFrequency

        /// <summary>
        /// Gets or sets a value that determines when to recalculate the control's values.
        /// </summary>
        /// <remarks>
        /// <p class="body">The <b>CalcFrequency</b> property is used to specify how often you want the associated calculation manager to recalculate the values of bound or unbound extended controls. <b>CalcFrequency</b> has three options: </p>
        /// <p class="body">
        /// <ul>
        /// <li>Asynchronous<br></br>This is the default setting. While the application is running, the calculations will be refreshed approximately every <see cref="AsynchronousCalcInterval"/> milliseconds, each refresh calculating for at most <see cref="AsynchronousCalcDuration"/> milliseconds.
        ///     </li>
        /// <li>Synchronous<br></br>If <b>Synchronous</b>, calculations are performed immediately whenever a value or formula is dirtied.
        ///     </li>
        /// <li>Manual<br></br>If you use <b>Manual</b>, then it is your responsibility to call <see cref="ReCalc()"/> before it will recalculate the given values. </li>
        /// </ul>
        /// </p>
        /// <seealso cref="ReCalc()"/>
        /// </remarks>
        [Infragistics.Shared.LocalizedCategory("LC_Behavior")]
        [DefaultValue(CalcFrequency.Asynchronous)]
        [Infragistics.Shared.LocalizedDescription("LD_UltraCalcManager_P_CalcFrequency")]
        public CalcFrequency CalcFrequency
        {
            get
            {
                return this.calcFrequency;
            }
            set
            {
                this.calcFrequency = value;
                // Changing the frequency applies the new policy at once. Switching to Synchronous
                // recalculates pending work immediately, and switching to Asynchronous starts the
                // timer.
                this.VerifyReCalc();
                this.NotifyPropChange(PropertyIds.CalcFrequency);
            }
        }
        #endregion //CalcFrequency

        #region ErrorIconAlignment

        /// <summary>
        /// Gets or sets the alignment of the error icon displayed next to controls whose formulas produce errors.
        /// </summary>
        [Infragistics.Shared.LocalizedDescription("LD_UltraCalcManager_P_ErrorIconAlignment")]
        [DefaultValue(CalcErrorIconAlignment.Default)]
        [Infragistics.Shared.LocalizedCategory("LC_Behavior")]
        public CalcErrorIconAlignment ErrorIconAlignment
        {
            get
            {
                return this.errorIconAlignment;
            }
            set
            {
                if (this.errorIconAlignment != value)
                {
                    this.errorIconAlignment = value;

                    // Existing settings refresh their error display for the new alignment.
                    // Settings created later pick it up when they are created.
                    if (this.calcSettingsHashTable != null)
                    {
                        foreach (CalcSettings calcSettings in this.calcSettingsHashTable.Values)
                        {
                            calcSettings.VerifyErrorProvider();
                        }
                    }

                    this.NotifyPropChange(PropertyIds.ErrorIconAlignment);
                }
            }
        }

        #endregion //ErrorIconAlignment

        #region ErrorIcon

        /// <summary>
        /// Gets or sets the icon displayed next to controls whose formulas produce errors.
        /// </summary>
        [Infragistics.Shared.LocalizedCategory("LC_Behavior")]
        [Infragistics.Shared.LocalizedDescription("LD_UltraCalcManager_P_ErrorIcon")]
        public System.Drawing.Icon ErrorIcon
        {
            get
            {
                return this.errorIcon;
            }
            set
            {
                if (this.errorIcon != value)
                {
                    this.errorIcon = value;

                    if (this.calcSettingsHashTable != null)
                    {
                        foreach (CalcSettings calcSettings in this.calcSettingsHashTable.Values)
                        {
                            calcSettings.VerifyErrorProvider();
                        }
                    }

                    this.NotifyPropChange(PropertyIds.ErrorIcon);
                }
            }
        }

        /// <summary>
        /// Returns True if the ErrorIcon differs from the default icon.
        /// </summary>
        public bool ShouldSerializeErrorIcon()
        {
            // Reference comparison, so any assigned icon other than the built-in instance is
            // serialized, even one with the same image.
            return this.errorIcon != this.DEFAULT_ErrorIcon;
        }

        /// <summary>
        /// Resets the ErrorIcon to the default icon.
        /// </summary>
        public void ResetErrorIcon()
        {
            if (this.errorIcon != this.DEFAULT_ErrorIcon)
            {
                this.ErrorIcon = this.DEFAULT_ErrorIcon;
            }
        }

        #endregion //ErrorIcon

        #region AsynchronousCalcDuration

        /// <summary>
        /// Gets or sets the maximum number of milliseconds spent in each asynchronous calculation step, or -1 for no limit.
        /// </summary>
        [Infragistics.Shared.LocalizedDescription("LD_UltraCalcManager_P_AsynchronousCalcDuration")]
        [DefaultValue(DEFAULT_AsynchronousCalcDuration)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        [Infragistics.Shared.LocalizedCategory("LC_Behavior")]
        public int AsynchronousCalcDuration
        {
            get
            {
                return this.asynchronousCalcDuration;
            }
            set
            {
                if (this.asynchronousCalcDuration != value)
                {
                    // -1 means no limit per asynchronous step. Zero is allowed, and smaller values
                    // are rejected.
                    if (value < -1)
                    {
                        throw new ArgumentOutOfRangeException(SR.GetString("LE_Exception_2"), SR.GetString("LE_Exception_3"));
                    }

                    this.asynchronousCalcDuration = value;
                    this.NotifyPropChange(PropertyIds.AsynchronousCalcDuration);
                }
            }
        }

        #endregion //AsynchronousCalcDuration

        #region AsynchronousCalcInterval

        /// <summary>
        /// Gets or sets the interval in milliseconds between asynchronous calculation steps.
        /// </summary>
        [DefaultValue(DEFAULT_AsynchronousCalcInterval)]
        [Infragistics.Shared.LocalizedDescription("LD_UltraCalcManager_P_AsynchronousCalcInterval")]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        [Infragistics.Shared.LocalizedCategory("LC_Behavior")]
        public int AsynchronousCalcInterval
        {
            get
            {
                return this.asynchronousCalcInterval;
            }
            set
            {
                if (this.asynchronousCalcInterval != value)
                {
                    // Zero is accepted and passed straight to the timer.
                    if (value < 0)
                    {
                        throw new ArgumentOutOfRangeException(SR.GetString("LE_Exception_4"), SR.GetString("LE_Exception_5"));
                    }

                    this.asynchronousCalcInterval = value;

                    // Only a timer that already exists is updated. A timer created later reads the
                    // current interval in CreateTimer.
                    if (this.timer != null)
                    {
                        this.timer.Interval = this.asynchronousCalcInterval;
                    }

                    this.NotifyPropChange(PropertyIds.AsynchronousCalcInterval);
                }
            }
        }

        #endregion //AsynchronousCalcInterval

        #region DeferredCalculationsEnabled

        /// <summary>
        /// Gets or sets whether the calculation engine defers calculations of marked columns.
        /// </summary>
        [Infragistics.Shared.LocalizedCategory("LC_Behavior")]
        [DefaultValue(true)]
        [Infragistics.Shared.LocalizedDescription("LD_UltraCalcManager_P_DeferredCalculationsEnabled")]
        public bool DeferredCalculationsEnabled
        {
            get
            {
                // Reading or writing this creates the engine if it does not exist yet.
                return this.CalcEngine.EnableMarkedColumns;
            }
            set
            {
                if (this.CalcEngine.EnableMarkedColumns != value)
                {
                    this.CalcEngine.EnableMarkedColumns = value;
                }
            }
        }

        #endregion //DeferredCalculationsEnabled

        #region SubObjectPropChangeHandler

        /// <summary>
        /// Gets the handler used to listen for property changes of sub objects.
        /// </summary>
        protected SubObjectPropChangeEventHandler SubObjectPropChangeHandler
        {
            get
            {
                if (this.subObjectPropChangeHandler == null)
                {
                    this.subObjectPropChangeHandler = new SubObjectPropChangeEventHandler(this.OnSubObjectPropChanged);
                }
                return this.subObjectPropChangeHandler;
            }
        }

        #endregion //SubObjectPropChangeHandler

        #region Site

        /// <summary>
        /// Gets or sets the site of the component. At design time, this also determines the containing control.
        /// </summary>
        public override ISite Site
        {
            get
            {
                return base.Site;
            }
            set
            {
                base.Site = value;

                // The containing control is only discovered in the designer. At run time it must
                // be assigned through ContainingControl, normally by designer-generated code.
                if (value != null && value.DesignMode)
                {
                    this.containingControl = this.GetContainingControl();
                }
            }
        }

        #endregion //Site

        #region Events

        private static readonly object EVENT_CALCULATIONSCOMPLETED = new object();
        private static readonly object EVENT_FORMULASYNTAXERROR = new object();
        private static readonly object EVENT_FORMULAREFERENCEERROR = new object();
        private static readonly object EVENT_FORMULACALCULATIONERROR = new object();
        private static readonly object EVENT_FORMULACIRCULARITYERROR = new object();
        private static readonly object EVENT_VALUEDIRTIED = new object();
        private static readonly object EVENT_CALCENGINEDIRTYVALUE = new object();
        private static readonly object EVENT_CALCENGINERECALCVALUE = new object();

        // event manager
        //

        /// <summary>
        /// Gets the <see cref="CalcManagerEventManager"/> instance that allows you to enable and disable CalcManager events.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CalcManagerEventManager EventManager
        {
            get
            {
                if (this.eventManager == null)
                {
                    this.eventManager = new CalcManagerEventManager(this);
                }
                return this.eventManager;
            }
        }

        /// <summary>
        /// Occurs when calculations are completed.
        /// </summary>
        [Infragistics.Shared.LocalizedDescription("LD_UltraCalcManager_E_CalculationsCompleted")]
        public event EventHandler CalculationsCompleted
        {
            add
            {
                this.Events.AddHandler(EVENT_CALCULATIONSCOMPLETED, value);
            }
            remove
            {
                this.Events.RemoveHandler(EVENT_CALCULATIONSCOMPLETED, value);
            }
        }
        /// <summary>
        /// Occurs when a calc setting or name reference causes the CalcManager to detect that it needs to recalculate the bound controls.
        /// </summary>
        /// <seealso cref="ValueDirtiedEventHandler"/>
        /// <seealso cref="NamedReferences"/>
        /// <seealso cref="CalcSettings"/>
        [Infragistics.Shared.LocalizedDescription("LD_UltraCalcManager_E_ValueDirtied")]
        public event ValueDirtiedEventHandler ValueDirtied
        {
            add
            {
                this.Events.AddHandler(EVENT_VALUEDIRTIED, value);
            }
            remove
            {
                this.Events.RemoveHandler(EVENT_VALUEDIRTIED, value);
            }
        }
        
        /// <summary>
        /// Occurs when the CalcManager encounters a syntax error while compiling a formula.
        /// </summary>
        /// <seealso cref="FormulaSyntaxErrorEventHandler"/>
        /// <seealso cref="UltraCalcManager.FormulaReferenceError"/>
        /// <seealso cref="UltraCalcManager.FormulaCalculationError"/>
        /// <seealso cref="UltraCalcManager.FormulaCircularityError"/>
        [Infragistics.Shared.LocalizedDescription("LD_UltraCalcManager_E_FormulaSyntaxError")]
        [Infragistics.Shared.LocalizedCategory("LC_Error")]
        public event FormulaSyntaxErrorEventHandler FormulaSyntaxError
        {
            add
            {
                this.Events.AddHandler(EVENT_FORMULASYNTAXERROR, value);
            }
            remove
            {
                this.Events.RemoveHandler(EVENT_FORMULASYNTAXERROR, value);
            }
        }

        /// <summary>
        /// Occurs when the CalcManager encounters a circular reference (i.e., when one calculation of a formula would affect the result of the same formula.) 
        /// </summary>
        /// <seealso cref="FormulaCircularityErrorEventHandler"/>
        /// <seealso cref="UltraCalcManager.FormulaCalculationError"/>
        /// <seealso cref="UltraCalcManager.FormulaReferenceError"/>
        /// <seealso cref="UltraCalcManager.FormulaSyntaxError"/>
        [Infragistics.Shared.LocalizedCategory("LC_Error")]
        [Infragistics.Shared.LocalizedDescription("LD_UltraCalcManager_E_FormulaCircularityError")]
        public event FormulaCircularityErrorEventHandler FormulaCircularityError
        {
            add
            {
                this.Events.AddHandler(EVENT_FORMULACIRCULARITYERROR, value);
            }
            remove
            {
                this.Events.RemoveHandler(EVENT_FORMULACIRCULARITYERROR, value);
            }
        }

        /// <summary>
        /// Occurs when a formula evaluation reports an error that has no calculation error code, such as an invalid reference.
        /// </summary>
        /// <seealso cref="FormulaCalculationErrorEventHandler"/>
        /// <seealso cref="UltraCalcManager.FormulaCalculationError"/>
        /// <seealso cref="UltraCalcManager.FormulaCircularityError"/>
        /// <seealso cref="UltraCalcManager.FormulaSyntaxError"/>
        [Infragistics.Shared.LocalizedCategory("LC_Error"), Infragistics.Shared.LocalizedDescription("LD_UltraCalcManager_E_FormulaReferenceError")]
        public event FormulaCalculationErrorEventHandler FormulaReferenceError
        {
            add
            {
                this.Events.AddHandler(EVENT_FORMULAREFERENCEERROR, value);
            }
            remove
            {
                this.Events.RemoveHandler(EVENT_FORMULAREFERENCEERROR, value);
            }
        }
        /// <summary>
        /// Occurs when the calculation of a formula fails.
        /// </summary>
        /// <seealso cref="FormulaCalculationErrorEventHandler"/>
        /// <seealso cref="UltraCalcManager.FormulaReferenceError"/>
        /// <seealso cref="UltraCalcManager.FormulaCircularityError"/>
        /// <seealso cref="UltraCalcManager.FormulaSyntaxError"/>
        [Infragistics.Shared.LocalizedCategory("LC_Error"), Infragistics.Shared.LocalizedDescription("LD_UltraCalcManager_E_FormulaCalculationError")]
        public event FormulaCalculationErrorEventHandler FormulaCalculationError
        {
            add
            {
                this.Events.AddHandler(EVENT_FORMULACALCULATIONERROR, value);
            }
            remove
            {
                this.Events.RemoveHandler(EVENT_FORMULACALCULATIONERROR, value);
            }
        }
        /// <summary>
        /// Occurs when a value needs to be parsed from a string.
        /// </summary>
        /// <seealso cref="ParseValueEventHandler"/>
        /// <seealso cref="UltraCalcManager.FormatValue"/>
        /// <seealso cref="CalcSettings.FormatString"/>
        /// <seealso cref="NamedReference.FormatString"/>
        [Infragistics.Shared.LocalizedDescription("LD_UltraCalcManager_E_ParseValue")]
        public event ParseValueEventHandler ParseValue
        {
            add
            {
                this.Events.AddHandler(EVENT_PARSEVALUE, value);
            }
            remove
            {
                this.Events.RemoveHandler(EVENT_PARSEVALUE, value);
            }
        }

        /// <summary>
        /// Occurs when a value needs to be formatted as a string.
        /// </summary>
        /// <seealso cref="FormatValueEventHandler"/>
        /// <seealso cref="UltraCalcManager.ParseValue"/>
        /// <seealso cref="CalcSettings.FormatString"/>
        /// <seealso cref="NamedReference.FormatString"/>
        [Infragistics.Shared.LocalizedDescription("LD_UltraCalcManager_E_FormatValue")]
        public event FormatValueEventHandler FormatValue
        {
            add
            {
                this.Events.AddHandler(EVENT_FORMATVALUE, value);
            }
            remove
            {
                this.Events.RemoveHandler(EVENT_FORMATVALUE, value);
            }
        }
        private static readonly object EVENT_PARSEVALUE = new object();
        private static readonly object EVENT_FORMATVALUE = new object();


        // CalcEngine doesn't detect a dirty reference

        // Event Key
        private static readonly object EVENT_NAMEDREFERENCERESULTCHANGED = new object();

        /// <summary>
        /// Occurs when the result of a named reference changes.
        /// </summary>
        [Infragistics.Shared.LocalizedDescription("LD_UltraCalcManager_E_NamedReferenceResultChanged")]
        public event NamedReferenceResultChangedEventHandler NamedReferenceResultChanged
        {
            add
            {
                this.Events.AddHandler(EVENT_NAMEDREFERENCERESULTCHANGED, value);
            }
            remove
            {
                this.Events.RemoveHandler(EVENT_NAMEDREFERENCERESULTCHANGED, value);
            }
        }

        #endregion //Events

        #region Public Methods

        /// <summary>
        /// Suspends calculation until the <see cref="ResumeCalc"/> method is called. If you were using <see cref="CalcFrequency.Asynchronous"/> for the control's calculation, suspension of calculation is not recommended.
        /// </summary>
        /// <seealso cref="ResumeCalc()"/>
        public void SuspendCalc()
        {
            // No recalculation is triggered here. Dirtying calls made while suspended only mark
            // the state, and the work is done on the final ResumeCalc.
            this.calcSuspended++;
        }

        /// <summary>
        /// Resumes calculation.
        /// </summary>
        /// <seealso cref="SuspendCalc()"/>
        public void ResumeCalc()
        {
            // SuspendCalc and ResumeCalc nest as a counter. Calculation runs again only after a
            // matching number of resumes. An extra ResumeCalc is clamped to zero instead of going
            // negative, so it cannot absorb a later SuspendCalc.
            this.calcSuspended--;

            if (this.calcSuspended < 0)
            {
                this.calcSuspended = 0;
            }

            // Resuming re-applies the CalcFrequency policy. Asynchronous starts the timer,
            // Synchronous recalculates now and Manual does nothing.
            this.VerifyReCalc();
        }

        // Forward the call to the underlying CalcEngine if it exists
        // This is not part of ISupportInitialize but it is defined in a similar
        // manner so I decided to name it in a similar fashion
        //
        /// <summary>
        /// Suspends the processing of notifications by the calculation engine.
        /// </summary>
        public void SuspendNotificationProcessing()
        {
            if (this.CalcEngine != null)
            {
                this.CalcEngine.SuspendNotificationProcessing();
                // Notification suspension also suspends calculation, so the two counters move
                // together. ResumeNotificationProcessing undoes both.
                this.SuspendCalc();
            }
        }

        /// <summary>
        /// Resumes the processing of notifications by the calculation engine.
        /// </summary>
        /// <param name="dirtyAllFormulas">True to dirty all formulas.</param>
        public void ResumeNotificationProcessing(bool dirtyAllFormulas)
        {
            // The field is read rather than the CalcEngine property, so resuming never creates an
            // engine. It also never calls ResumeCalc when no engine exists; this matches
            // SuspendNotificationProcessing, which always creates the engine first.
            if (this.calcEngine != null)
            {
                this.calcEngine.ResumeNotificationProcessing(dirtyAllFormulas);
                this.ResumeCalc();
            }
        }

        /// <summary>
        /// Marks all formulas as dirty.
        /// </summary>
        public void DirtyAllFormulas()
        {
            if (this.calcEngine != null)
            {
                this.calcEngine.DirtyAllFormulas();
            }
        }

        // ReCalc(long) is used by ReCalc()
        // and the calc timer.
        /// <summary>
        /// Sends a explicit request to the calculation manager to see if any values in controls or named references have changed and then recalculates the bound values on the controls. 
        /// </summary>
        /// <remarks>
        /// Performs calculation unless calculations are suspended.
        /// </remarks>
        /// <seealso cref="CalcFrequency"/>
        public bool ReCalc()
        {
            // Passing -1 means no time limit, so the engine runs until nothing is dirty unless
            // calculation is suspended.
            this.isCalcDirty = this.ReCalc(-1);
            return this.isCalcDirty;
        }

        /// <summary>
        /// Recalculates dirty values for at most the specified number of milliseconds.
        /// </summary>
        /// <param name="millis">The maximum duration in milliseconds, or -1 for no limit.</param>
        /// <returns>True if values remain to be calculated.</returns>
        public bool ReCalc(long millis)
        {
            long ticks = -1;

            // -1 is the only negative value accepted, and it means unlimited. Any other negative
            // value is rejected.
            if (millis < -1)
            {
                throw new ArgumentOutOfRangeException(SR.GetString("LE_Exception_6"), millis, SR.GetString("LE_Exception_32"));
            }

            if (millis >= 0)
            {
                try
                {
                    // Milliseconds become DateTime ticks at 10,000 per millisecond, so 50 ms gives
                    // 500,000 ticks. The checked multiply makes any value above long.MaxValue /
                    // 10000 overflow, and that overflow is reported as an out-of-range argument
                    // rather than wrapping to a negative budget.
                    ticks = checked(millis * DEFAULT_TicksPerMilli);
                }
                catch (OverflowException)
                {
                    throw new ArgumentOutOfRangeException(SR.GetString("LE_Exception_6"), millis, SR.GetString("LE_Exception_33"));
                }
            }

            // While suspended, the previous dirty state is returned without calculating.
            if (!this.IsCalcSuspended)
            {
                this.isCalcDirty = this.ReCalcInternal(ticks);
            }

            return this.isCalcDirty;
        }

        // During a Dispose() beginning with UltraCalcManager, it is possible
        // for the cascade of events and notifications due to the evaluation of formulas to 
        // result in a re-entrant call to ReCalcInternal() accessing the calcEngine member
        // that has already been Disposed.  This flag ensures that only a single outliving
        // call will inadvertantly try to access any members that have been disposed.
        private bool reCalcInProgress = false;
        private bool ReCalcInternal(long ticks)
        {
            // A re-entrant call made while a recalculation is running returns the last known dirty
            // state without touching the engine. This also covers calls cascading out of formula
            // evaluation during Dispose, after the engine may already be released.
            if (this.reCalcInProgress)
                return this.isCalcDirty;

            // The flag is cleared in the finally block, so an exception thrown by the engine or by
            // a CalculationsCompleted handler cannot leave recalculation locked out for good.
            this.reCalcInProgress = true;

            try
            {
                // Nothing is calculated while the hosting form is tearing down. The cached dirty
                // state is returned unchanged, so a later call still sees the pending work.
                if (this.containingControl != null && this.containingControl.Disposing)
                {
                    return this.isCalcDirty;
                }

                // Design mode, disposal and suspension all skip the engine. In those cases the
                // stored dirty flag is returned as is.
                if (!this.IsInDesignMode && !this.isDisposing && !this.IsCalcSuspended)
                {
                    this.isCalcDirty = this.CalcEngine.Recalc(ticks);

                    // CalculationsCompleted is raised only when the engine reports that nothing
                    // remains dirty. A budgeted step that leaves work pending raises nothing.
                    if (!this.isCalcDirty)
                    {
                        this.FireEvent(CalcManagerEventIds.CalculationsCompleted, new EventArgs());
                    }
                }
            }
            finally
            {
                this.reCalcInProgress = false;
            }

            return this.isCalcDirty;
        }

        /// <summary>
        /// Registers functions defined in an assembly with the UltraWinCalcManager.
        /// </summary>
        /// <param name="assembly">The assembly containing the functions to register.</param>
        /// <remarks>
        /// <p class="body">Use this method to discover, at runtime, functions defined in the specified assembly. When you define functions in a class library using the Function attribute or Visual Basic modules to define functions, the UltraCalcManager is not aware of the functions at design-time. You must register the functions defined in the assembly before they can be used at design-time and run-time.</p>
        /// </remarks>
        public bool RegisterUserDefinedFunctionLibrary(Assembly assembly)
        {
            return this.CalcEngine.AddFunctionLibrary(assembly);
        }

        /// <summary>
        /// Registers a user-defined function with the UltraCalcManager at run-time.
        /// </summary>
        /// <param name="userDefinedFunction">The function to register.</param>
        /// <remarks>
        /// <p class="body">Using this method makes a user-defined function available for use by the CalcManager at run-time only. Only the functions specified in this way are available for utilization in the formulas the CalcManager creates at run-time through implicit evaluation. If you want to register a function for both design-time and run-time (total availability), use the <see cref="RegisterUserDefinedFunctionLibrary"/> method for each Visual Studio 2003 Class Library or VBA module that contains your function definitions.</p>
        /// </remarks>
        public bool RegisterUserDefinedFunction(UltraCalcFunction userDefinedFunction)
        {
            return this.CalcEngine.AddFunction(userDefinedFunction);
        }

        /// <summary>
        /// Forces a reevaluation of any dependent components of the given control.
        /// </summary>
        /// <remarks>
        /// An example of a case that would require this functionality would be a custom control with a property that the user can modify, and which is not an IUltraCalcReference. In this
        /// case, the CalcManager does not know when the value changes, and the dependent formulas would not be reevaluated, unless this method is called after the value changes.
        /// </remarks>
        public void NotifyValueChanged(System.Windows.Forms.Control control)
        {
            // A control that was never extended has no entry in the table, and it is reported as
            // an argument error. Null is also used as the table key here and fails the Hashtable
            // lookup.
            CalcSettings calcSettings = (CalcSettings)this.CalcSettingsHashTable[control];
            if (calcSettings == null)
            {
                throw new ArgumentException(
                  SR.GetString("LE_Exception_7"), SR.GetString("LE_Exception_8"));
            }

            IUltraCalcReference reference = calcSettings.CalcReferenceProxy;
            ((IUltraCalcManager)this).NotifyValueChanged(reference);
        }

        /// <summary>
        /// Calculates the specified formula and returns its value.
        /// </summary>
        /// <param name="formula">The formula to calculate.</param>
        public Infragistics.Win.CalcEngine.UltraCalcValue Calculate(string formula)
        {
            return this.CalcEngine.CalculateFormula(this, formula);
        }

        #endregion //Public Methods

        #region Overridden Methods

        #region OnSubObjectPropChanged


        /// <summary>
        /// Raises the SubObjectPropChanged event.
        /// </summary>
        /// <param name="propChangeInfo">Detailed information about the event.</param>
        /// 
        protected virtual void OnSubObjectPropChanged(Infragistics.Shared.PropChangeInfo propChangeInfo)
        {
            this.NotifyPropChange(propChangeInfo.PropId, propChangeInfo);
        }
        #endregion
        #endregion //Overridden Methods

        #region Private Methods

        private void CreateCalcEngine()
        {
            this.calcEngine = new Infragistics.Win.CalcEngine.UltraCalcEngine();
            this.calcEngine.Circularity += new Infragistics.Win.CalcEngine.UltraCalcReferenceEventHandler(this.OnCalcEngineCircularity);
            this.calcEngine.DirtyValue += new Infragistics.Win.CalcEngine.UltraCalcReferenceEventHandler(this.OnCalcEngineDirtyValue);
            this.calcEngine.RecalcValue += new Infragistics.Win.CalcEngine.UltraCalcReferenceEventHandler(this.OnCalcEngineRecalcValue);
        }

        private void DisposeCalcEngine()
        {

            if (this.calcEngine == null)
            {
                return;
            }

            this.calcEngine.Circularity -= new Infragistics.Win.CalcEngine.UltraCalcReferenceEventHandler(this.OnCalcEngineCircularity);
            this.calcEngine.DirtyValue -= new Infragistics.Win.CalcEngine.UltraCalcReferenceEventHandler(this.OnCalcEngineDirtyValue);
            this.calcEngine.RecalcValue -= new Infragistics.Win.CalcEngine.UltraCalcReferenceEventHandler(this.OnCalcEngineRecalcValue);

        }


        private System.Windows.Forms.ContainerControl GetContainingControl()
        {

            IDesignerHost designerHost = this.DesignerHost;
            if (designerHost != null && designerHost.Container != null && designerHost.Container.Components.Count > 0)
            {
                // The first component in the designer container is taken as the root form. Null
                // results if it is not a ContainerControl.
                return designerHost.Container.Components[0] as System.Windows.Forms.ContainerControl;
            }
            return null;
        }

        private void CreateTimer()
        {

            // Any previous timer is disposed before a new one is made, so two timers never tick
            // into the same handler.
            if (this.timer != null)
            {
                this.DisposeTimer();
            }

            this.timer = Infragistics.Win.Utilities.CreateTimer();
            this.timer.Interval = this.asynchronousCalcInterval;
            this.timer.Tick += new EventHandler(this.onTimerTick);
        }

        private void DirtyCalc(Infragistics.Win.CalcEngine.IUltraCalcReference reference,
            ValueDirtiedAction action)
        {
            // The dirty flag is set before ValueDirtied fires and before VerifyReCalc. Handlers
            // see the manager as dirty, and a synchronous recalculation has something to do.
            this.isCalcDirty = true;
            this.FireEvent(CalcManagerEventIds.ValueDirtied,
                new ValueDirtiedEventArgs(reference.Context, action));
            this.VerifyReCalc();
        }

        private void DisposeErrorIcon()
        {
            if (this.errorIcon != null)
            {
                this.errorIcon.Dispose();
            }
        }

        private void DisposeTimer()
        {
            if (this.timer != null)
            {
                this.timer.Stop();
                this.timer.Tick -= new System.EventHandler(this.onTimerTick);
                this.timer.Dispose();
                this.timer = null;
            }
        }

        // determines whether or not to calc synchronously or asynchronously
        //
        private void VerifyReCalc()
        {
            // During BeginInit/EndInit no recalculation is scheduled. EndInit's ResumeCalc calls
            // back here once the flag is cleared.
            if (this.initializing)
            {
                return;
            }

            switch (this.calcFrequency)
            {
                case CalcFrequency.Asynchronous:
                    {
                        this.StartTimer();
                        break;
                    }

                case CalcFrequency.Synchronous:
                    {
                        // In Synchronous mode every dirtying call recalculates with no time limit
                        // before it returns to the caller.
                        this.isCalcDirty = this.ReCalcSynchronous();
                        break;
                    }

                case CalcFrequency.Manual:
                    break;
            }

        }

        private bool ReCalcSynchronous()
        {
            // CalcFrequency is checked again because this can be reached after the mode has
            // changed. Without a dirty flag nothing is recalculated.
            if (this.isCalcDirty
                // verify that the calc is synchronous
                && this.CalcFrequency == CalcFrequency.Synchronous
                && !this.IsInDesignMode)
            {
                this.isCalcDirty = this.ReCalc();
            }

            return this.isCalcDirty;
        }

        private void StartTimer()
        {
            // No timer runs in the designer, while calculation is suspended, or during
            // initialization. Dirtying in those states only leaves isCalcDirty set.
            if (!this.IsInDesignMode && !this.IsCalcSuspended && !this.initializing)
            {
                // Timer leak fix
                // We were creating a potentially infinite number of windows timers
                // through the use of the SetTimer in the Timer.Start method
                //
                if (!this.Timer.Enabled)
                {
                    this.Timer.Start();
                    // The tick time is recorded on every start. The stall check in the else branch
                    // measures from this moment.
                    this.lastTickTime = DateTime.Now.Ticks;
                }
                else
                {
                    // Force the timer to stop and start if we haven't hit our tick event
                    // for a while
                    long ticksToWaitBeforeResettingTimer = (long)this.asynchronousCalcInterval + 1000 * DEFAULT_TicksPerMilli;
                    // The threshold mixes units. The interval in milliseconds is added as raw
                    // ticks to one second of ticks. With the default interval of 10 it is 10 +
                    // 1000 * 10000 = 10,000,010 ticks, about one second. If no tick has landed for
                    // longer than that while the timer reports Enabled, the timer is stopped and
                    // restarted instead of being started again.
                    if (DateTime.Now.Ticks - this.lastTickTime > ticksToWaitBeforeResettingTimer)
                    {
                        this.timer.Stop();
                        this.timer.Start();
                        this.lastTickTime = DateTime.Now.Ticks;
                    }
                }
            }
        }

        private void StopTimer()
        {

            // A timer that was never created is left alone. Stopping happens only at run time,
            // matching StartTimer, which never starts one in design mode.
            if (this.timer != null && !this.IsInDesignMode)
            {
                if (this.timer.Enabled)
                {
                    this.timer.Stop();
                }
            }
        }


        private Infragistics.Win.CalcEngine.FormulaCalculationErrorEventArgs
            BuildFormulaCalculationErrorArgs(Infragistics.Win.CalcEngine.IUltraCalcReference reference, object errorValue, UltraCalcErrorValue errorInfo, System.Drawing.Icon errorIcon)
        {

            Infragistics.Win.CalcEngine.FormulaCalculationErrorEventArgs e =
                new FormulaCalculationErrorEventArgs(reference.Context,
                errorInfo.Message, errorValue, errorInfo, errorIcon);

            return e;

        }

        private void InitializeErrorIcon()
        {
            this.defaultIconStream = typeof(UltraCalcManager).Module.Assembly.GetManifestResourceStream(typeof(UltraCalcManager), "DefaultErrorIcon.ico");

            // The built-in icon is read from an embedded resource and kept as the default, so
            // ShouldSerializeErrorIcon can tell an assigned icon from it by reference.
            this.DEFAULT_ErrorIcon = new Icon(this.defaultIconStream);
            this.errorIcon = DEFAULT_ErrorIcon;
        }

        internal static bool IsValidReferenceName(string referenceName)
        {
            if (null != referenceName)
            {
                char[] invalidCharacters = UltraCalcManager.InvalidReferenceNameCharacters;
                // Null is rejected. An empty name passes this character check.
                if (-1 == referenceName.IndexOfAny(invalidCharacters))
                {
                    return true;
                }
            }

            return false;
        }
        #endregion //Private Methods

        #region Helper Methods

        #region GetCustomizedResource
        private static string GetCustomizedResource(string resourceName)
        {
            return Resources.Customizer.GetCustomizedString(resourceName);
        }
        #endregion //GetCustomizedResource

        #region FireEvent


        internal void FireEvent(CalcManagerEventIds id, EventArgs e)
        {
            // Events disabled through the EventManager are not raised at all, and no in-progress
            // count is taken for them.
            if (!this.EventManager.CanFireEvent(id))
                return;

            // The in-progress count for this event is raised before the handler runs and lowered
            // in finally. A throwing handler cannot leave the event marked as in progress.
            this.EventManager.IncrementInProgress(id);
            try
            {
                switch (id)
                {
                    case CalcManagerEventIds.CalculationsCompleted:
                        this.OnCalculationsCompleted(e);
                        break;

                    case CalcManagerEventIds.FormulaSyntaxError:
                        this.OnFormulaSyntaxError((FormulaSyntaxErrorEventArgs)e);
                        break;

                    case CalcManagerEventIds.FormulaCircularityError:
                        this.OnFormulaCircularityError((FormulaCircularityErrorEventArgs)e);
                        break;

                    case CalcManagerEventIds.FormulaReferenceError:
                        this.OnFormulaReferenceError((FormulaCalculationErrorEventArgs)e);
                        break;

                    case CalcManagerEventIds.FormulaCalculationError:
                        this.OnFormulaCalculationError((FormulaCalculationErrorEventArgs)e);
                        break;

                    case CalcManagerEventIds.ValueDirtied:
                        this.OnValueDirtied((ValueDirtiedEventArgs)e);
                        break;

                    case CalcManagerEventIds.ParseValue:
                        this.OnParseValue((ParseValueEventArgs)e);
                        break;

                    case CalcManagerEventIds.FormatValue:
                        this.OnFormatValue((FormatValueEventArgs)e);
                        break;

                    case CalcManagerEventIds.NamedReferenceResultChanged:
                        this.OnNamedReferenceResultChanged((NamedReferenceResultChangedEventArgs)e);
                        break;
                }

            }
            finally
            {
                this.EventManager.DecrementInProgress(id);
            }
        }

        #endregion //FireEvent

        #region FindRootReference

        internal IUltraCalcReference FindRootReference(string rootName)
        {

            // Lookup order decides which object owns a root name when several share it: named
            // references first, then control aliases, then participants.
            Infragistics.Win.CalcEngine.IUltraCalcReference reference = FindNamedReference(rootName);

            if (reference != null) { return reference; }

            reference = FindCalcSettingsReference(rootName);

            if (reference != null) { return reference; }

            reference = FindParticipantReference(rootName);

            return reference;
        }


        internal IUltraCalcReference FindNamedReference(string rootName)
        {
            // Checking the field avoids creating the collection just to look something up.
            if (this.namedReferences != null && this.namedReferences.Exists(rootName))
            {
                return this.NamedReferences[rootName].CalcReferenceProxy;
            }
            return null;
        }

        internal IUltraCalcReference FindCalcSettingsReference(string rootName)
        {

            if (this.calcSettingsHashTable != null)
            {
                foreach (CalcSettings calcSetting in this.calcSettingsHashTable.Values)
                {
                    // Control aliases are matched without regard to case, so two controls whose
                    // aliases differ only in case resolve to the first one enumerated. Hashtable
                    // order is not defined.
                    if (0 == string.Compare(calcSetting.AliasResolved, rootName, true))
                    {
                        return calcSetting.CalcReferenceProxy;
                    }
                }
            }
            return null;

        }

        internal IUltraCalcReference FindParticipantReference(string rootName)
        {

            // Participant names are matched with the Hashtable's default string comparison, which
            // is case-sensitive, unlike the alias lookup.
            if (this.calcParticipants != null && this.calcParticipants.ContainsKey(rootName))
            {
                return ((IUltraCalcParticipant)this.calcParticipants[rootName]).RootReference;
            }
            return null;

        }
        #endregion //FindRootReference

        #region RaiseFormulaSyntaxError
        internal FormulaSyntaxErrorEventArgs RaiseFormulaSyntaxError(IUltraCalcReference reference, string errorMessage)
        {
            string msg = SR.GetString("FormulaSyntaxError_Default_Message", reference.AbsoluteName, errorMessage);
            FormulaSyntaxErrorEventArgs e = new FormulaSyntaxErrorEventArgs(reference.Context, msg, true);

            // The message box is never shown in the designer or during initialization, whatever
            // handlers set.
            if (this.IsInDesignMode || this.initializing)
            {
                e.DisplayErrorMessage = false;
            }

            this.FireEvent(CalcManagerEventIds.FormulaSyntaxError, e);

            // A handler can set DisplayErrorMessage to false to replace the built-in message box
            // with its own handling.
            if (e.DisplayErrorMessage)
            {
                MessageBox.Show(this.containingControl, e.ErrorDisplayText,
                    SR.GetString("FormulaSyntaxError_Message_Title"));
            }

            return e;
        }
        #endregion //RaiseFormulaSyntaxError

        #region RaiseNamedReferenceResultChanged

        // CalcEngine doesn't detect a dirty reference
        internal NamedReferenceResultChangedEventArgs RaiseNamedReferenceResultChanged(NamedReference namedReference)
        {
            NamedReferenceResultChangedEventArgs e =
                new NamedReferenceResultChangedEventArgs(namedReference);

            this.FireEvent(CalcManagerEventIds.NamedReferenceResultChanged, e);
            return e;
        }

        #endregion //RaiseNamedReferenceResultChanged

        #region GetUniqueCategories
        internal static string[] GetUniqueCategories(NamedReferencesCollection namedReferences)
        {
            ArrayList categories_ArrayList = new ArrayList();
            string category;

            foreach (NamedReference namedReference in namedReferences)
            {
                category = namedReference.Category;
                // Null and empty categories are left out so that they do not appear as their own
                // category.
                if (null != category && 0 < category.Length && !categories_ArrayList.Contains(category))
                {
                    categories_ArrayList.Add(category);
                }
            }

            categories_ArrayList.Sort();
            return (string[])categories_ArrayList.ToArray(typeof(string));

        }
        internal static string[] GetUniqueCategories(Infragistics.Win.CalcEngine.UltraCalcFunctionFactory funcFactory)
        {
            ArrayList categories_ArrayList = new ArrayList();
            string category;

            foreach (Infragistics.Win.CalcEngine.UltraCalcFunction funcDesc in funcFactory)
            {
                category = funcDesc.Category;
                if (null != category && 0 < category.Length && !categories_ArrayList.Contains(category))
                {
                    categories_ArrayList.Add(category);
                }
            }

            categories_ArrayList.Sort();
            return (string[])categories_ArrayList.ToArray(typeof(string));

        }
        #endregion // GetUniqueCategories

        #endregion //Helper Methods

        #region OnEvents

        #region OnCalculationsCompleted
        /// <summary>
        /// Raises the CalculationsCompleted event.
        /// </summary>
        protected virtual void OnCalculationsCompleted(System.EventArgs e)
        {
            EventHandler eventHandler = (EventHandler)this.Events[EVENT_CALCULATIONSCOMPLETED];

            if (eventHandler != null)
            {
                eventHandler(this, e);
            }
        }
        #endregion //OnCalculationsCompleted

        #region OnValueDirtied
        /// <summary>
        /// Raises the ValueDirtied event.
        /// </summary>
        protected virtual void OnValueDirtied(ValueDirtiedEventArgs e)
        {
            ValueDirtiedEventHandler eventHandler = (ValueDirtiedEventHandler)this.Events[EVENT_VALUEDIRTIED];

            if (eventHandler != null)
            {
                eventHandler(this, e);
            }
        }
        #endregion //OnValueDirtied

        #region OnParseValue
        /// <summary>
        /// Raises the ParseValue event.
        /// </summary>
        protected virtual void OnParseValue(ParseValueEventArgs e)
        {
            ParseValueEventHandler eventHandler = (ParseValueEventHandler)this.Events[EVENT_PARSEVALUE];

            if (eventHandler != null)
            {
                eventHandler(this, e);
            }
        }
        #endregion //OnParseValue

        #region OnFormatValue
        /// <summary>
        /// Raises the FormatValue event.
        /// </summary>
        protected virtual void OnFormatValue(FormatValueEventArgs e)
        {
            FormatValueEventHandler eventHandler = (FormatValueEventHandler)this.Events[EVENT_FORMATVALUE];

            if (eventHandler != null)
            {
                eventHandler(this, e);
            }
        }
        #endregion //OnFormatValue

        // CalcEngine doesn't detect a dirty reference
        /// <summary>
        /// Raises the NamedReferenceResultChanged event.
        /// </summary>
        protected virtual void OnNamedReferenceResultChanged(NamedReferenceResultChangedEventArgs e)
        {
            NamedReferenceResultChangedEventHandler eventHandler =
                (NamedReferenceResultChangedEventHandler)this.Events[EVENT_NAMEDREFERENCERESULTCHANGED];

            if (eventHandler != null)
            {
                eventHandler(this, e);
            }
        }

        #region OnFormulaSyntaxError
        /// <summary>
        /// Raises the FormulaSyntaxError event.
        /// </summary>
        protected virtual void OnFormulaSyntaxError(FormulaSyntaxErrorEventArgs e)
        {
            FormulaSyntaxErrorEventHandler eventHandler = (FormulaSyntaxErrorEventHandler)this.Events[EVENT_FORMULASYNTAXERROR];

            if (eventHandler != null)
            {
                eventHandler(this, e);
            }
        }
        #endregion //OnFormulaSyntaxError

        #region OnFormulaCircularityError
        /// <summary>
        /// Raises the FormulaCircularityError event.
        /// </summary>
        protected virtual void OnFormulaCircularityError(FormulaCircularityErrorEventArgs e)
        {
            FormulaCircularityErrorEventHandler eventHandler = (FormulaCircularityErrorEventHandler)this.Events[EVENT_FORMULACIRCULARITYERROR];

            if (eventHandler != null)
            {
                eventHandler(this, e);
            }
        }
        #endregion //OnFormulaCircularityError

        #region OnFormulaReferenceError
        /// <summary>
        /// Raises the FormulaReferenceError event.
        /// </summary>
        protected virtual void OnFormulaReferenceError(Infragistics.Win.CalcEngine.FormulaCalculationErrorEventArgs e)
        {
            FormulaCalculationErrorEventHandler eventHandler = (FormulaCalculationErrorEventHandler)this.Events[EVENT_FORMULAREFERENCEERROR];

            if (eventHandler != null)
            {
                eventHandler(this, e);
            }
        }
        #endregion //OnFormulaReferenceError

        #region OnFormulaCalculationError
        /// <summary>
        /// Raises the FormulaCalculationError event.
        /// </summary>
        protected virtual void OnFormulaCalculationError(Infragistics.Win.CalcEngine.FormulaCalculationErrorEventArgs e)
        {
            FormulaCalculationErrorEventHandler eventHandler = (FormulaCalculationErrorEventHandler)this.Events[EVENT_FORMULACALCULATIONERROR];

            if (eventHandler != null)
            {
                eventHandler(this, e);
            }
        }
        #endregion //OnFormulaCalculationError

        #region OnCalcEngineDirtyValue
        /// <summary>
        /// Raises the CalcEngineDirtyValue event.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual void OnCalcEngineDirtyValue(Infragistics.Win.CalcEngine.UltraCalcReferenceEventArgs e)
        {
            Infragistics.Win.CalcEngine.UltraCalcReferenceEventHandler eventHandler = (Infragistics.Win.CalcEngine.UltraCalcReferenceEventHandler)this.Events[EVENT_CALCENGINEDIRTYVALUE];

            if (eventHandler != null)
            {
                eventHandler(this, e);
            }
        }
        #endregion //OnCalcEngineDirtyValue

        #region OnCalcEngineRecalcValue
        /// <summary>
        /// Raises the CalcEngineRecalcValue event.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual void OnCalcEngineRecalcValue(Infragistics.Win.CalcEngine.UltraCalcReferenceEventArgs e)
        {
            Infragistics.Win.CalcEngine.UltraCalcReferenceEventHandler eventHandler = (Infragistics.Win.CalcEngine.UltraCalcReferenceEventHandler)this.Events[EVENT_CALCENGINERECALCVALUE];

            if (eventHandler != null)
            {
                eventHandler(this, e);
            }
        }
        #endregion //OnCalcEngineRecalcValue

        #endregion //OnEvents

        #region Event Handling

        #region onTimerTick
        private void onTimerTick(object sender, EventArgs e)
        {
            // Timer leak fix
            // We were creating a potentially infinite number of windows timers
            // through the use of the SetTimer in the Timer.Start method
            //
            if (Infragistics.Win.Utilities.InWinTimerSetEnabled)
            {
                this.lastTickTime = DateTime.Now.Ticks;
                return;
            }

            // Each tick does at most AsynchronousCalcDuration milliseconds of work. With the
            // defaults of a 10 ms interval and a 50 ms budget, a large recalculation is spread
            // over many ticks so the UI keeps responding.
            this.isCalcDirty = this.ReCalc(this.asynchronousCalcDuration);
            if (!this.isCalcDirty)
            {
                // The timer is stopped only once everything is calculated. While work remains it
                // keeps ticking, and the tick time is refreshed so StartTimer does not treat it as
                // stalled.
                this.StopTimer();
            }
            else
            {
                this.lastTickTime = DateTime.Now.Ticks;
            }
        }
        #endregion //onTimerTick

        #region OnCalcEngineDirtyValue
        private void OnCalcEngineDirtyValue(object sender, UltraCalcReferenceEventArgs e)
        {
            OnCalcEngineDirtyValue(e);
        }
        #endregion //OnCalcEngineDirtyValue

        #region OnCalcEngineRecalcValue
        private void OnCalcEngineRecalcValue(object sender, UltraCalcReferenceEventArgs e)
        {
            OnCalcEngineRecalcValue(e);
        }
        #endregion //OnCalcEngineRecalcValue

        #region OnCalcEngineCircularity
        private void OnCalcEngineCircularity(object sender, UltraCalcReferenceEventArgs e)
        {
            // A circularity notification without a reference carries no formula to report and is
            // ignored.
            if (e.Reference == null) { return; }

            string formula = e.Reference.Formula.FormulaString;

            // The table is keyed by formula text, not by reference, so two references with
            // identical formula text are reported only once. Entries are never removed in this
            // class, so each formula text is reported at most once for the life of the manager.
            if (this.CircularityFormulasTable.ContainsKey(formula)) { return; }

            string msg = SR.GetString("FormulaCircularityError_Default_Message", e.Reference.AbsoluteName, formula);
            FormulaCircularityErrorEventArgs args = new FormulaCircularityErrorEventArgs(e.Reference.Context, msg, true);

            // As with syntax errors, circularity message boxes are suppressed in the designer and
            // during initialization.
            if (this.IsInDesignMode || this.initializing)
            {
                args.DisplayErrorMessage = false;
            }

            // The formula is recorded before the event fires and before any message box is shown.
            // A circularity notification that re-enters from a handler therefore returns early and
            // is not reported twice.
            this.CircularityFormulasTable.Add(formula, null);

            this.FireEvent(CalcManagerEventIds.FormulaCircularityError, args);

            if (args.DisplayErrorMessage)
            {
                MessageBox.Show(this.containingControl, args.ErrorDisplayText,
                    SR.GetString("FormulaCircularityError_Message_Title"));
            }
        }
        #endregion //OnCalcEngineCircularity

        #region OnControlDisposed
        private void OnControlDisposed(object sender, EventArgs e)
        {
            // A disposed control is dropped through the same path as an explicit clear, so its
            // engine reference is removed along with it.
            this.SetCalcSettings((System.Windows.Forms.Control)sender, null);
        }
        #endregion //OnControlDisposed

        #endregion //Event Handling

        #region IUltraCalcManager Implementation

        void Infragistics.Win.CalcEngine.IUltraCalcManager.AddParticipant(IUltraCalcParticipant participant)
        {
            if (participant == null)
            {
                throw new ArgumentNullException("participant");
            }
            IUltraCalcReference rootRef = participant.RootReference;
            if (rootRef == null)
            {
                throw new ArgumentNullException(SR.GetString("LE_Exception_15"));
            }

            // A participant must expose a root-level reference. Its parsed root name becomes the
            // key under which formulas find it.
            UltraRefParser parser = UltraRefParser.ParseReference(rootRef.AbsoluteName);
            if (!parser.IsRoot)
            {
                throw new ArgumentException(SR.GetString("LE_Exception_16"),
                    SR.GetString("LE_Exception_11"));
            }
            string rootName = parser.RootName;
            // Registering the same participant twice is a no-op. A different participant under an
            // existing root name is rejected.
            if (this.CalcParticipants.ContainsKey(rootName))
            {
                if (this.CalcParticipants[rootName] != participant)
                {
                    throw new ArgumentException("A participant named " + rootName + " already exists in the collection.",
                                    "participant");
                }
                else
                {
                    return;
                }
            }

            this.CalcParticipants.Add(rootName, participant);
        }

        void Infragistics.Win.CalcEngine.IUltraCalcManager.RemoveParticipant(IUltraCalcParticipant participant)
        {
            if (participant == null)
            {
                throw new ArgumentNullException("participant");
            }
            // A participant that was never added is rejected rather than ignored.
            if (!calcParticipants.ContainsValue(participant))
            {
                throw new ArgumentException(SR.GetString("LE_Exception_14"),
                    SR.GetString("LE_Exception_11"));
            }

            // The entry is removed during enumeration, and the method returns at once. Enumerating
            // on after the change would throw.
            foreach (object key in this.calcParticipants.Keys)
            {
                if (this.calcParticipants[key] == participant)
                {
                    this.calcParticipants.Remove(key);
                    return;
                }
            }
        }

        void Infragistics.Win.CalcEngine.IUltraCalcManager.AddReference(Infragistics.Win.CalcEngine.IUltraCalcReference reference)
        {
            if (reference == null)
            {
                throw new ArgumentNullException("reference");
            }

            // The engine is told about the new reference before the dirty notification. A
            // synchronous recalculation triggered by DirtyCalc then already sees it in the
            // dependency graph.
            this.CalcEngine.NotifyTopologicalChange(reference, Infragistics.Win.CalcEngine.ReferenceActionCode.Create);
            this.DirtyCalc(reference, ValueDirtiedAction.ReferenceAdded);
        }

        void Infragistics.Win.CalcEngine.IUltraCalcManager.RemoveReference(Infragistics.Win.CalcEngine.IUltraCalcReference reference)
        {
            if (reference == null)
            {
                throw new ArgumentNullException("reference");
            }

            // Removal follows the same order: the engine drops the reference first, then
            // dependents are dirtied.
            this.CalcEngine.NotifyTopologicalChange(reference, Infragistics.Win.CalcEngine.ReferenceActionCode.Remove);
            this.DirtyCalc(reference, ValueDirtiedAction.ReferenceRemoved);
        }

        void Infragistics.Win.CalcEngine.IUltraCalcManager.AddRowReference
            (Infragistics.Win.CalcEngine.IUltraCalcReference reference)
        {
            if (reference == null)
            {
                throw new ArgumentNullException("reference");
            }

            this.CalcEngine.NotifyTopologicalChange(reference, Infragistics.Win.CalcEngine.ReferenceActionCode.Insert);
            this.DirtyCalc(reference, ValueDirtiedAction.RowReferenceAdded);
        }

        void Infragistics.Win.CalcEngine.IUltraCalcManager.RemoveRowReference
            (Infragistics.Win.CalcEngine.IUltraCalcReference reference)
        {
            if (reference == null)
            {
                throw new ArgumentNullException("reference");
            }

            this.CalcEngine.NotifyTopologicalChange(reference, Infragistics.Win.CalcEngine.ReferenceActionCode.Delete);
            this.DirtyCalc(reference, ValueDirtiedAction.RowReferenceRemoved);
        }

        void Infragistics.Win.CalcEngine.IUltraCalcManager.RowsCollectionReferenceResynched
            (Infragistics.Win.CalcEngine.IUltraCalcReference reference)
        {
            if (reference == null)
            {
                throw new ArgumentNullException("reference");
            }

            this.CalcEngine.NotifyTopologicalChange(reference, Infragistics.Win.CalcEngine.ReferenceActionCode.Resync);
            this.DirtyCalc(reference, ValueDirtiedAction.RowsCollectionReferenceResynched);
        }

        void Infragistics.Win.CalcEngine.IUltraCalcManager.RowsCollectionReferenceSorted(Infragistics.Win.CalcEngine.IUltraCalcReference reference)
        {
            if (reference == null)
            {
                throw new ArgumentNullException("reference");
            }

            this.CalcEngine.NotifyTopologicalChange(reference, Infragistics.Win.CalcEngine.ReferenceActionCode.Sort);
            this.DirtyCalc(reference, ValueDirtiedAction.RowsCollectionReferenceSorted);
        }



        void Infragistics.Win.CalcEngine.IUltraCalcManager.RowsCollectionVisibilityChanged(Infragistics.Win.CalcEngine.IUltraCalcReference reference)
        {
            if (reference == null)
            {
                throw new ArgumentNullException("reference");
            }

            this.CalcEngine.NotifyTopologicalChange(reference, Infragistics.Win.CalcEngine.ReferenceActionCode.Visible);
            this.DirtyCalc(reference, ValueDirtiedAction.RowsCollectionVisibilityChanged);
        }

        object Infragistics.Win.CalcEngine.IUltraCalcManager.PerformAction(Infragistics.Win.CalcEngine.UltraCalcAction action, object data)
        {
            switch (action)
            {
                case Infragistics.Win.CalcEngine.UltraCalcAction.Recalc:
                    // For Recalc the data must be a boxed long giving milliseconds, with -1
                    // meaning unlimited. Any other boxed type fails the unboxing cast. Every other
                    // action is passed to the engine.
                    return this.ReCalc((long)data);
            }

            return this.CalcEngine.PerformActionPartial(action, data);
        }

        void Infragistics.Win.CalcEngine.IUltraCalcManager.AddFormula(Infragistics.Win.CalcEngine.IUltraCalcFormula formula)
        {
            if (formula == null)
            {
                throw new ArgumentNullException("formula");
            }
            // The formula is registered with the engine before dirtying, so the recalculation that
            // follows includes it.
            this.CalcEngine.AddFormula(formula);

            this.DirtyCalc(formula.BaseReference, ValueDirtiedAction.FormulaAdded);
        }

        void Infragistics.Win.CalcEngine.IUltraCalcManager.RemoveFormula(Infragistics.Win.CalcEngine.IUltraCalcFormula formula)
        {
            if (formula == null)
            {
                throw new ArgumentNullException("formula");
            }

            this.CalcEngine.DeleteFormula(formula);
            this.DirtyCalc(formula.BaseReference, ValueDirtiedAction.FormulaRemoved);
        }

        Infragistics.Win.CalcEngine.IUltraCalcFormula Infragistics.Win.CalcEngine.IUltraCalcManager.CompileFormula(Infragistics.Win.CalcEngine.IUltraCalcReference baseReference, string formula)
        {
            return ((IUltraCalcManager)this).CompileFormula(baseReference, formula, false);
        }

        Infragistics.Win.CalcEngine.IUltraCalcFormula Infragistics.Win.CalcEngine.IUltraCalcManager.CompileFormula(Infragistics.Win.CalcEngine.IUltraCalcReference baseReference, string formula, bool suppressSyntaxErrorEvent)
        {
            if (baseReference == null)
            {
                throw new ArgumentNullException("baseReference");
            }
            if (formula == null)
            {
                throw new ArgumentNullException("formula");
            }

            Infragistics.Win.CalcEngine.UltraCalcFormula calcFormula
                = new UltraCalcFormula(baseReference, formula, this.CalcEngine.FunctionFactory);

            // A formula with a syntax error is still returned to the caller. Only the event and
            // the message box are skipped when suppression is requested.
            if (calcFormula.HasSyntaxError == true && !suppressSyntaxErrorEvent)
            {
                this.RaiseFormulaSyntaxError(baseReference, calcFormula.SyntaxError);
            }

            return calcFormula;
        }

        void Infragistics.Win.CalcEngine.IUltraCalcManager.NotifyValueChanged(Infragistics.Win.CalcEngine.IUltraCalcReference reference)
        {
            if (reference == null)
            {
                throw new ArgumentNullException("reference");
            }

            this.CalcEngine.NotifyValueChanged(reference);
            this.DirtyCalc(reference, ValueDirtiedAction.ValueChanged);
        }

        Infragistics.Win.CalcEngine.IUltraCalcReference Infragistics.Win.CalcEngine.IUltraCalcManager.GetReference(string name)
        {
            Infragistics.Win.CalcEngine.IUltraCalcReference reference = null;
            // Only the root part of the name picks the owning object. That object then builds the
            // full reference from the whole name. An unknown root gives null.
            UltraRefParser parser = UltraRefParser.ParseReference(name);

            string rootName = parser.RootName;

            reference = this.FindRootReference(rootName);

            if (reference == null)
            {
                return null;
            }

            return reference.CreateReference(name);
        }

        Infragistics.Win.CalcEngine.FormulaCalculationErrorEventArgs Infragistics.Win.CalcEngine.IUltraCalcManager.RaiseFormulaError(Infragistics.Win.CalcEngine.IUltraCalcReference reference, object errorValue, UltraCalcErrorValue errorInfo, System.Drawing.Icon errorIcon)
        {

            FormulaCalculationErrorEventArgs args = this.BuildFormulaCalculationErrorArgs(reference, errorValue, errorInfo, errorIcon);

            // An error with no calculation error code is routed to FormulaReferenceError. Any real
            // code goes to FormulaCalculationError. Both receive the same argument object, which
            // is returned so the caller can read handler changes.
            if (errorInfo.Code != UltraCalcErrorCode.None)
            {
                this.FireEvent(CalcManagerEventIds.FormulaCalculationError, args);
            }
            else
            {
                this.FireEvent(CalcManagerEventIds.FormulaReferenceError, args);
            }

            return args;
        }

        event Infragistics.Win.CalcEngine.UltraCalcReferenceEventHandler Infragistics.Win.CalcEngine.IUltraCalcManager.CalcEngineDirtyValue
        {
            add
            {
                Events.AddHandler(EVENT_CALCENGINEDIRTYVALUE, value);
            }
            remove
            {
                Events.RemoveHandler(EVENT_CALCENGINEDIRTYVALUE, value);
            }
        }

        event Infragistics.Win.CalcEngine.UltraCalcReferenceEventHandler Infragistics.Win.CalcEngine.IUltraCalcManager.CalcEngineRecalcValue
        {
            add
            {
                Events.AddHandler(EVENT_CALCENGINERECALCVALUE, value);
            }
            remove
            {
                Events.RemoveHandler(EVENT_CALCENGINERECALCVALUE, value);
            }
        }

        bool Infragistics.Win.CalcEngine.IUltraCalcManager.EnsureCalculated(Infragistics.Win.CalcEngine.IUltraCalcReference reference, bool wait)
        {
            // This returns whatever the engine's IsDirty reports for the reference, so the result
            // is true while the reference still needs calculating.
            return this.CalcEngine.IsDirty(reference, wait);
        }

        #endregion

        #region System.ComponentModel.ISupportInitialize Members

        void System.ComponentModel.ISupportInitialize.BeginInit()
        {
            this.initializing = true;
        }

        void System.ComponentModel.ISupportInitialize.EndInit()
        {
            // The initializing flag is cleared before SuspendCalc. This lets ResumeCalc in the
            // finally block run VerifyReCalc, which returns early while initializing is still
            // true.
            this.initializing = false;
            // Calculation stays suspended while the deferred proxies are created. Each one adds
            // references and formulas that would otherwise trigger a recalculation per item; here
            // one pass happens at ResumeCalc.
            this.SuspendCalc();
            try
            {
                if (this.referencesForDeferredFormulaCompilation != null)
                {
                    foreach (object item in this.referencesForDeferredFormulaCompilation)
                    {
                        if (item is NamedReference)
                        {
                            ((NamedReference)item).CreateCalcReferenceProxy();
                        }
                        else if (item is CalcSettings)
                        {
                            ((CalcSettings)item).CreateCalcReferenceProxy();
                        }
                    }

                    // The deferred list is cleared even if it held items of other types. Those
                    // items are silently dropped.
                    this.referencesForDeferredFormulaCompilation.Clear();
                }
            }
            finally
            {
                // Resuming sits in finally so that a failing proxy creation cannot leave the
                // suspension counter raised permanently.
                this.ResumeCalc();
            }
        }

        #endregion

        #region IFormulaBuilderInfo Members

        Infragistics.Win.CalcEngine.ReferenceNode[] IFormulaBuilderInfo.GetReferenceTree()
        {
            ArrayList referenceNodesList = new ArrayList();
            ReferenceNode namedReferencesRefNode;
            ReferenceNode controlPropertiesRefNode;

            Infragistics.Win.CalcEngine.ReferenceNode childReference;
            Infragistics.Win.CalcEngine.IFormulaProvider formulaProvider = null;

            // Add the holder of all named references
            namedReferencesRefNode = new ReferenceNode(null, null, false,
                SR.GetString("Operand_Category_NamedReferences"), ReferenceNodeType.NamedReferenceNodeHolder);
            ArrayList nodes = new ArrayList();

            ReferenceNode NamedReferencesCategory;
            referenceNodesList.Add(namedReferencesRefNode);
            controlPropertiesRefNode =
                new ReferenceNode(null, null, false,
                SR.GetString("Operand_Category_Controls"), ReferenceNodeType.CalcSettingsNodeHolder);

            ArrayList controlPropertyNodes = new ArrayList();
            referenceNodesList.Add(controlPropertiesRefNode);

            if (this.namedReferences != null)
            {
                NamedReferencesCategory = new ReferenceNode(null, null, false, NamedReferencesAllCategoryName, ReferenceNodeType.NamedReferenceCategory_All);
                nodes.Add(NamedReferencesCategory);
                NamedReferencesCategory.ChildReferences = GetNamedReferenceNodes(NamedReferencesAllCategoryName);


                // Add a category for the unassigned named references, i.e., the ones
                // with null or empty string categories.
                ReferenceNode[] unassignedNamedReferenceNodes = GetNamedReferenceNodes(NamedReferencesUnassignedCategoryName);
                // The Unassigned node is added only when at least one named reference has no
                // category.
                if (unassignedNamedReferenceNodes.Length > 0)
                {
                    ReferenceNode unassignedNamedReferencesNode = new ReferenceNode(null, null, false, NamedReferencesUnassignedCategoryName, ReferenceNodeType.NamedReferenceCategory_Unassigned);
                    nodes.Add(unassignedNamedReferencesNode);
                    unassignedNamedReferencesNode.ChildReferences = unassignedNamedReferenceNodes;
                }

                // Categories are deduplicated with case-sensitive matching and sorted. Names
                // differing only in case become separate nodes, but each of them lists the members
                // of both, because node filling ignores case.
                string[] categories = GetUniqueCategories(this.namedReferences);
                {
                    ReferenceNode myCategory;
                    foreach (string category in categories)
                    {
                        myCategory = new ReferenceNode(null, null, false, category, ReferenceNodeType.NamedReferenceCategory_UserDefined);
                        nodes.Add(myCategory);
                        myCategory.ChildReferences = GetNamedReferenceNodes(category);
                    }
                }
            }

            namedReferencesRefNode.ChildReferences = (ReferenceNode[])nodes.ToArray(typeof(ReferenceNode));

            // Add all CalcSettings
            if (this.calcSettingsHashTable != null)
            {
                foreach (CalcSettings calcSettings in this.calcSettingsHashTable.Values)
                {
                    // Only controls with a live reference and a non-blank property name can be
                    // used in a formula, so the rest are left out of the tree.
                    if (!calcSettings.HasReference)
                    {
                        continue;
                    }
                    if (calcSettings.PropertyName == null)
                    {
                        continue;
                    }
                    if (calcSettings.PropertyName.Trim().Length == 0)
                    {
                        continue;
                    }
                    // Use CalcReferenceProxy for design time reference nodes
                    ReferenceNode myReferenceNode = new ReferenceNode(calcSettings.CalcReferenceProxy, null,
                        true, calcSettings.AliasResolved + "." + calcSettings.PropertyName);
                    controlPropertyNodes.Add(myReferenceNode);
                }
            }

            // Add all calc participants
            if (this.calcParticipants != null)
            {
                foreach (IUltraCalcParticipant ultraCalcParticipant in this.calcParticipants.Values)
                {
                    childReference = ultraCalcParticipant.GetDesignerReferences(formulaProvider);
                    if (childReference != null)
                    {
                        controlPropertyNodes.Add(childReference);
                    }
                }
            }

            controlPropertiesRefNode.ChildReferences = (ReferenceNode[])controlPropertyNodes.ToArray(typeof(ReferenceNode));

            ReferenceNode[] retReferenceNodeArray =
                (ReferenceNode[])referenceNodesList.ToArray(typeof(ReferenceNode));

            // The whole tree is sorted, level by level, using the same comparer.
            this.SortReferences(retReferenceNodeArray);
            return retReferenceNodeArray;
        }

        private void SortReferences(Infragistics.Win.CalcEngine.ReferenceNode[] referenceNodes)
        {
            // Null or empty child arrays end the recursion.
            if (referenceNodes == null || referenceNodes.Length == 0)
            {
                return;
            }
            Array.Sort(referenceNodes, this.RefNodeComparer);
            foreach (ReferenceNode referenceNode in referenceNodes)
            {
                if (referenceNode.ChildReferences != null && referenceNode.ChildReferences.Length > 0)
                {
                    this.SortReferences(referenceNode.ChildReferences);
                }
            }
        }

        /// <summary>
        /// Builds list of ReferenceNodes for a given category of named references
        /// </summary>
        /// <param name="category">The category of the named references</param>
        /// <returns></returns>
        /// 
        private ReferenceNode[] GetNamedReferenceNodes(string category)
        {
            if (this.namedReferences == null)
            {
                return null;
            }

            bool isUnassignedNamedReference;
            bool isUnassignedCategoryRequested;
            bool isAllCategoryRequested;
            bool isUserDefinedNamedReference;

            ArrayList refNodesList = new ArrayList();
            ReferenceNode refNode;

            foreach (NamedReference namedReference in this.namedReferences)
            {
                // A named reference counts as unassigned when its category is null or whitespace
                // only.
                isUnassignedNamedReference = namedReference.Category == null || namedReference.Category.Trim().Length == 0;
                isUnassignedCategoryRequested = category == NamedReferencesUnassignedCategoryName;
                isAllCategoryRequested = category == NamedReferencesAllCategoryName;
                // User-defined categories are matched without regard to case.
                isUserDefinedNamedReference = !isUnassignedNamedReference && 0 == string.Compare(category, namedReference.Category, true);

                // The All category returns every named reference, so each one also appears under
                // its own category node.
                if (isAllCategoryRequested ||
                    isUserDefinedNamedReference ||
                    (isUnassignedCategoryRequested && isUnassignedNamedReference == true)
                    )
                {
                    refNode = new ReferenceNode(namedReference.CalcReferenceProxy, null, true, null, ReferenceNodeType.NamedReferenceLeafNode);
                    refNodesList.Add(refNode);
                }
            }
            return (ReferenceNode[])refNodesList.ToArray(typeof(ReferenceNode));
        }

        IUltraCalcReference IFormulaBuilderInfo.GetUltraCalcReference(NamedReference namedReference)
        {
            return namedReference.CalcReferenceProxy;
        }
        IUltraCalcReference IFormulaBuilderInfo.GetUltraCalcReference(CalcSettings calcSettings)
        {
            return calcSettings.CalcReferenceProxy;
        }

        string[] IFormulaBuilderInfo.GetUniqueFunctionCategories()
        {
            return GetUniqueCategories(this.CalcEngine.FunctionFactory);
        }
        Infragistics.Win.CalcEngine.UltraCalcFunction[] IFormulaBuilderInfo.GetAllFunctions()
        {
            ArrayList functions = new ArrayList();
            Infragistics.Win.CalcEngine.UltraCalcFunctionFactory funcFactory = this.CalcEngine.FunctionFactory;
            foreach (Infragistics.Win.CalcEngine.UltraCalcFunction func in funcFactory)
            {
                functions.Add(func);
            }

            functions.Sort(FuncDescriptorComparer);
            return (Infragistics.Win.CalcEngine.UltraCalcFunction[])functions.ToArray(typeof(Infragistics.Win.CalcEngine.UltraCalcFunction));
        }
        Infragistics.Win.CalcEngine.UltraCalcFunction[] IFormulaBuilderInfo.GetUnassignedFunctions()
        {
            ArrayList functions = new ArrayList();
            Infragistics.Win.CalcEngine.UltraCalcFunctionFactory funcFactory = this.CalcEngine.FunctionFactory;
            foreach (Infragistics.Win.CalcEngine.UltraCalcFunction func in funcFactory)
            {
                // A function counts as unassigned when its category is null or empty.
                // Whitespace-only categories do not count here.
                if (func.Category == null || func.Category.Length == 0)
                {
                    functions.Add(func);
                }
            }

            functions.Sort(FuncDescriptorComparer);
            return (Infragistics.Win.CalcEngine.UltraCalcFunction[])functions.ToArray(typeof(Infragistics.Win.CalcEngine.UltraCalcFunction));
        }
        Infragistics.Win.CalcEngine.UltraCalcFunction[] IFormulaBuilderInfo.GetFunctions(string category)
        {
            ArrayList functions = new ArrayList();
            Infragistics.Win.CalcEngine.UltraCalcFunctionFactory funcFactory = this.CalcEngine.FunctionFactory;
            foreach (Infragistics.Win.CalcEngine.UltraCalcFunction func in funcFactory)
            {
                // The category is matched exactly and with case sensitivity. Passing null returns
                // functions whose category is null, but not those whose category is empty.
                if (func.Category == category)
                {
                    functions.Add(func);
                }
            }

            functions.Sort(FuncDescriptorComparer);
            return (Infragistics.Win.CalcEngine.UltraCalcFunction[])functions.ToArray(typeof(Infragistics.Win.CalcEngine.UltraCalcFunction));
        }


        #endregion

        #region AboutProperty

        /// <summary>
        /// Returns an "about" box for Infragistics controls.
        /// </summary>
		[EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		[System.ComponentModel.ParenthesizePropertyName(true)]
		[Infragistics.Shared.LocalizedCategory("LC_Design")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DesignOnly(true)]
		[System.ComponentModel.Editor(typeof(Infragistics.Shared.AboutDialogEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[Infragistics.Shared.LocalizedDescription("LD_UltraCalcManager_P_About")]
		public object About
		{
			get { return null; }
		}

		#endregion //AboutProperty

        #region ILicensedComponent.License

        Infragistics.Shared.UltraLicense IUltraLicensedComponent.License
        {
            get { return this.license; }
        }

        #endregion
    }
}
