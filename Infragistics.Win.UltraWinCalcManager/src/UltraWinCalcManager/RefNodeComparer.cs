using System;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;

using Infragistics.Win.CalcEngine;

namespace Infragistics.Win.UltraWinCalcManager {
    /// <summary>
    /// Summary description for RefNodeComparer.
    /// </summary>
    internal class RefNodeComparer : IComparer {

        /// <summary>
        /// Sorts reference nodes by their resolved display name, ignoring case. Both arguments must
        /// be ReferenceNode instances, or the casts throw InvalidCastException.
        /// </summary>
        public int Compare( Object x, Object y ) {	
			// A null name is allowed here, because string.Compare orders null before any string.
			string xName = ((ReferenceNode)x).DisplayNameResolved;
			string yName = ((ReferenceNode)y).DisplayNameResolved;
            
            // This performs a case insensitive string compare
            return string.Compare(xName, yName, true);
        }
    }

    /// <summary>
    /// Sorts calc functions by Name, ignoring case. Both arguments must be UltraCalcFunction
    /// instances, or the casts throw.
    /// </summary>
    internal class FunctionComparer : IComparer {

        public int Compare( Object x, Object y ) {	
			string xName = ((UltraCalcFunction)x).Name;
			string yName = ((UltraCalcFunction)y).Name;
            
            // This performs a case insensitive string compare
            return string.Compare(xName, yName, true);
        }
    }

	/// <summary>
	/// Summary description for UltraCalcManagerDesigner.
	/// </summary>
	public class UltraCalcManagerDesigner : Infragistics.Shared.UltraComponentDesigner	{

        /// <summary>
        /// Handles the initialisation of this designer instance 
        /// and its association with the corresponding Component
        /// </summary>
        /// <param name="component"></param>
		public override void Initialize(IComponent component)	{
			
            // The base designer runs first so that GetService can reach the site's services.
            base.Initialize (component);

            // Without a designer host nothing gets wired, so the component works without
            // design-time support.
            IDesignerHost designerHost = this.GetService(typeof(IDesignerHost)) as IDesignerHost;
            if (designerHost != null)
            {
                // watch for the loading of the project to complete. This will help us 
                // determine if we were created within the environment during the loading
                // process.
                if (designerHost.Loading)
                {
                    // While the form is still loading, its other components may not be in the
                    // container yet. Wiring is put off until loading completes, so every
                    // participant already present is found.
                    designerHost.LoadComplete += new EventHandler(this.OnDesignerHostLoadComplete);
                }
                else
                {
                    // When the manager is dropped onto a form that is already loaded, the existing
                    // participants are wired at once. This can throw if the container already
                    // holds another calc manager.
                    this.InitializeCalcManagerDesignInfo();
                    // Change events are hooked only after the first full pass, so the pass never
                    // races with add notifications.
                    this.HookComponentChangeService();
                }
            }
		}

        /// <summary>
        /// Lets DelayRegisterCalcParticipant be posted through Control.BeginInvoke.
        /// </summary>
        private delegate void DelayRegisterCalcParticipantEventHandler( Infragistics.Win.CalcEngine.IUltraCalcParticipant calcParticipant );

        /// <summary>
        /// Keeps participants and libraries bound to this manager as components are added, removed
        /// or renamed in the designer.
        /// </summary>
        private void HookComponentChangeService()
		{
			IComponentChangeService changeService = (IComponentChangeService)this.GetService (typeof (IComponentChangeService));
			if (changeService != null)
			{
				changeService.ComponentAdded += new ComponentEventHandler(this.OnComponentAdded);
				changeService.ComponentRemoved += new ComponentEventHandler(this.OnComponentRemoved);
				changeService.ComponentRename += new ComponentRenameEventHandler(this.OnComponentRename);
			}
		}

		/// <summary>
		/// Unhooks the component change events and disposes the designer.
		/// </summary>
		/// <param name="disposing">Indicates whether the method was called by the programmer.</param>
		protected override void Dispose( bool disposing )
		{
			// These are the same handlers that HookComponentChangeService added. Delegate equality
			// on the target and method lets the -= calls remove them.
			IComponentChangeService changeService = (IComponentChangeService)this.GetService (typeof (IComponentChangeService));
			if (changeService != null)
			{
                changeService.ComponentAdded -= new ComponentEventHandler(this.OnComponentAdded);
				changeService.ComponentRemoved -= new ComponentEventHandler(this.OnComponentRemoved);
				changeService.ComponentRename -= new ComponentRenameEventHandler(this.OnComponentRename);
			}

			// since we don't know if the overridden designer member will do anything
			// with this method at some point, be sure to call it.
            //
			base.Dispose(disposing);
		}

        /// <summary>
        /// Event handler for the add event
        /// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnComponentAdded(object sender, ComponentEventArgs e) {
			// Participants are checked first, so a component that is both a participant and a
			// library is only treated as a participant.
			IUltraCalcParticipant calcParticipant = e.Component as IUltraCalcParticipant;
			if (calcParticipant != null) {
				// The manager's designer host must have a root component for the handle check
				// below.
				UltraCalcManager calcManager = this.Component as UltraCalcManager;

				// Hookup the calc participant with the calc manager
				Control c = calcManager.DesignerHost.RootComponent as Control;
				// Once the root control has a handle, the new participant may not be fully set up
				// yet. Posting the assignment defers it until the current designer message has
				// finished, and runs it on the UI thread.
				if (c != null && c.IsHandleCreated) {
					// Use BeginInvoke to create the calc reference on
					// the correct thread.
                    c.BeginInvoke( new DelayRegisterCalcParticipantEventHandler( this.DelayRegisterCalcParticipant ),
						new object[] { calcParticipant } );
				}
				else {
					// With no handle there is no message loop to post to, so the participant is
					// assigned at once.
					calcParticipant.CalcManager = this.Component as IUltraCalcManager;
				}
			} else {
				UltraCalcUserDefinedLibraryBase udf = e.Component as UltraCalcUserDefinedLibraryBase;
				if ( udf != null ) {
					// A library registers its assembly's functions when its CalcManager is set.
					udf.CalcManager = this.Component as UltraCalcManager;
				}
			}
		}

        /// <summary>
        /// Registers a calcParticipant after it was posted with BeginInvoke
        /// </summary>
        /// <param name="calcParticipant"></param>
		private void DelayRegisterCalcParticipant( Infragistics.Win.CalcEngine.IUltraCalcParticipant calcParticipant ) {
			// Runs on the UI thread of the root control, after the add notification has finished.
			calcParticipant.CalcManager = this.Component as IUltraCalcManager;
		}

        /// <summary>
        /// Event handler for the remove event
        /// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnComponentRemoved(object sender, ComponentEventArgs e) {
			// Only participants are detached. A removed library keeps its CalcManager until it is
			// reset or the manager is disposed.
			IUltraCalcParticipant calcParticipant = e.Component as IUltraCalcParticipant;
			
			if (calcParticipant != null) {
				calcParticipant.CalcManager = null;
			}
		}

        /// <summary>
        /// Event handler for the rename event
        /// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnComponentRename(object sender, ComponentRenameEventArgs e) {
            
            // This is for an unreferenced CalcSettings
            UltraCalcManager calcManager = this.Component as UltraCalcManager;
			// A component that has CalcSettings is keyed by the component itself. Its proxy is
			// rebuilt under the new name, and the participant path is skipped.
			if (calcManager.CalcSettingsHashTable.ContainsKey(e.Component)) {
				CalcSettings calcSettings = calcManager.CalcSettingsHashTable[e.Component] as CalcSettings;
				calcSettings.CreateCalcReferenceProxy();
				return;
			}

			// The variable is named udf, but it holds a participant.
			Infragistics.Win.CalcEngine.IUltraCalcParticipant udf = e.Component as Infragistics.Win.CalcEngine.IUltraCalcParticipant;
				
            // Rename all the references that refers to this Component and it's aliases
            // to use the new name.
			if (udf != null) {
				udf.RecreateReference();
			}
		}

        /// <summary>
        /// Phase 2 initialization of the CalcManager. This method is hooked up to the 
        /// DesignerHost.LoadCompleted event and called because we cannot ensure we will 
        /// find all of the components we need at packaging time.
        /// </summary>
        /// <param name="sender">LoadCompleted event sender</param>
        /// <param name="e">LoadCompleted event args</param>
        private void OnDesignerHostLoadComplete(object sender, EventArgs e)
        {
            // The sender is taken to be the designer host whose event was hooked in Initialize.
            IDesignerHost designerHost = sender as IDesignerHost;

            // unhook from this event since it should only happen once.
            designerHost.LoadComplete -= new EventHandler(this.OnDesignerHostLoadComplete);
            // This pass runs once, after loading, for the case where loading was under way in
            // Initialize.
            this.InitializeCalcManagerDesignInfo();
            this.HookComponentChangeService();
        }

        /// <summary>
        /// Initializes the calc manager reference of all the participants in this container.
        /// This takes care of the case where only the form is serialized and we need to set the 
        /// ini calc reference on all the participants inside the form.
        /// </summary>
        private void InitializeCalcManagerDesignInfo()
        {

            // Assumes the designer host service is present. Both callers reach here only after a
            // host was found.
            IDesignerHost dh = this.GetService(typeof(IDesignerHost)) as IDesignerHost;

            // Check to see if somebody added a CalcManager previously in the container
            ComponentCollection componentCollection = dh.Container.Components;
            foreach( object componentObject in componentCollection )
            {
                // Only one calc manager is allowed per container. A second one throws before any
                // participant is rebound.
                if ( componentObject is IUltraCalcManager && componentObject != Component )
                {
                    // Throwing here leaves the change events unhooked for this designer.
                    throw new InvalidOperationException(Shared.SR.GetString("LE_Exception_18"));
                }
            }

            // A second pass, so that nothing is rebound when the check above throws.
            foreach( object componentObject in componentCollection )
            {
                // Participants and user-defined libraries both get this manager. Other components
                // are left alone.
                if ( componentObject is Infragistics.Win.CalcEngine.IUltraCalcParticipant )
                {
                    ((Infragistics.Win.CalcEngine.IUltraCalcParticipant)componentObject).CalcManager = this.Component as IUltraCalcManager;
                }
                else if ( componentObject is UltraCalcUserDefinedLibraryBase )
                {
                    ((UltraCalcUserDefinedLibraryBase)componentObject).CalcManager = this.Component as IUltraCalcManager;
                }
            }
        }
	}
}
