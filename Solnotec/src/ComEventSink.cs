using System;
using System.ComponentModel;

namespace Solnotec
{
	/// <summary>
	/// Base of the classes that receive a COM object's events and raise them again as .NET events.
	/// Handlers are kept under the key objects of the derived class; Sender is the wrapper the
	/// events are reported from.
	/// </summary>
	public abstract class ComEventSink
	{
		internal const string InterfaceID = "00020400-0000-0000-C000-000000000046"; // IDispatch

		private readonly EventHandlerList handlers = new EventHandlerList();

		protected internal object Sender { get; set; }

		protected internal void AddHandler(object key, Delegate handler)
		{
			lock (handlers) handlers.AddHandler(key, handler);
		}

		protected internal void RemoveHandler(object key, Delegate handler)
		{
			lock (handlers) handlers.RemoveHandler(key, handler);
		}

		protected void RaiseEvent(object key)
		{
			RaiseEvent(key, Sender, EventArgs.Empty);
		}

		protected void RaiseEvent(object key, object sender, EventArgs e)
		{
			Delegate handler;
			lock (handlers) handler = handlers[key];
			if (handler != null)
				handler.DynamicInvoke(sender, e);
		}
	}
}
