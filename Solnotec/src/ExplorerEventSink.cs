/*
 * Receives explorer window notifications through the UCOMIExplorerEvents interface and passes each
 * one to RaiseEvent under its own static key object. The two "Before" notifications pass
 * RaiseEvent a cancellable argument object, then copy its Cancel flag back into the caller's ref
 * parameter once RaiseEvent returns.
 */
using System.ComponentModel;

namespace Solnotec
{
    /// <summary>
    /// ClassInterfaceType.None stops COM from generating a class interface, so the class is reached
    /// only through the interfaces it implements.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public sealed class ExplorerEventSink : ComEventSink, UCOMIExplorerEvents
	{
		internal new
			const string InterfaceID = "0006304F-0000-0000-C000-000000000046";

		// Events
		private static readonly object ActivatedEvent		= new object();
		private static readonly object ClosedEvent			= new object();
		private static readonly object DeactivatedEvent		= new object();
		private static readonly object FolderSwitchEvent	= new object();
		private static readonly object BeforeFolderSwitchEvent = new object();
		private static readonly object SelectionChangeEvent	= new object();
		private static readonly object ViewSwitchEvent		= new object();
		private static readonly object BeforeViewSwitchEvent = new object();

		// Methods
		public void Activated()
		{
			RaiseEvent( ActivatedEvent );
		}

		public void Closed()
		{
			RaiseEvent( ClosedEvent );
		}

		public void Deactivated()
		{
			RaiseEvent( DeactivatedEvent );
		}

		public void FolderSwitch()
		{
			RaiseEvent( FolderSwitchEvent );
		}

		public void SelectionChange()
		{
			RaiseEvent( SelectionChangeEvent );
		}

		public void ViewSwitch()
		{
			RaiseEvent( ViewSwitchEvent );
		}

		public void BeforeFolderSwitch( object newFolder, ref bool cancel )
		{
			// The raw folder is wrapped as IOutlook.MAPIFolder for the handlers, and the using
			// block disposes that wrapper after RaiseEvent returns and Cancel has been read.
			using( IOutlook.MAPIFolder folder = (IOutlook.MAPIFolder) COMWrapper.Wrap( newFolder, typeof(IOutlook.MAPIFolder)) )
			{
				BeforeFolderSwitchEventArgs e = new BeforeFolderSwitchEventArgs( folder );
				RaiseEvent( BeforeFolderSwitchEvent, Sender, e );
				// This overwrites the incoming value. The parameterless CancelEventArgs
				// constructor starts Cancel as false, so the switch is cancelled only if a handler
				// sets it to true.
				cancel = e.Cancel;
			}
		}

		public void BeforeViewSwitch( string newView, ref bool cancel )
		{
			BeforeViewSwitchEventArgs e = new BeforeViewSwitchEventArgs( newView );
			RaiseEvent( BeforeViewSwitchEvent, Sender, e );
			cancel = e.Cancel;
		}
	}

	// This class is used by the ExplorerEventSink.BeforeFolderSwitch event.
	public class BeforeFolderSwitchEventArgs : CancelEventArgs
	{
		private IOutlook.MAPIFolder newFolder;

		public BeforeFolderSwitchEventArgs( IOutlook.MAPIFolder newFolder ) : base()
		{
			this.newFolder = newFolder;
		}

		public IOutlook.MAPIFolder NewFolder
		{
			get { return this.newFolder; }
		}
	}

	// This class is used by the ExplorerEventSink.BeforeViewSwitch event.
	public class BeforeViewSwitchEventArgs : CancelEventArgs
	{
		private string newView;

		public BeforeViewSwitchEventArgs( string newView )
			: base()
		{
			this.newView = newView;
		}

		public string NewView
		{
			get { return this.newView; }
		}
	}
}
