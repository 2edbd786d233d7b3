using System;
using System.Diagnostics;
using System.Globalization;
using System.Text;
using Infragistics.Win.UltraWinGrid;

namespace Solnotec
{
	/// <summary>
	/// The AsyncState of calls marshalled back by MainForm.MarshalToUIThread: the real callback,
	/// data for it, and whether the call runs from the action queue.
	/// </summary>
	public class UICallbackState
	{
		public AsyncCallback Callback;
		public object UserData;
		public bool Queued;

		public UICallbackState() {}

		public UICallbackState(AsyncCallback callback)
		{
			Callback = callback;
		}

		public UICallbackState(AsyncCallback callback, object userData)
		{
			Callback = callback;
			UserData = userData;
		}
	}

	/// <summary>
	/// An action waiting in MainForm's ActionQueue. Two are equal when they run the same method
	/// on the same object, which is how EnqueueAction keeps an action queued only once.
	/// </summary>
	internal class EnqueuedAction
	{
		internal QueueableAction Action;
		internal object[] Parameters;
		internal UICallbackState CallbackState;
		internal bool Called;

		internal EnqueuedAction(QueueableAction action, object[] parameters, UICallbackState callbackState)
		{
			Action = action;
			Parameters = parameters;
			CallbackState = callbackState;
		}

		public static bool operator ==(EnqueuedAction a, EnqueuedAction b)
		{
			if ((object)a == null || (object)b == null) return (object)a == (object)b;
			return a.Action == b.Action;
		}

		public static bool operator !=(EnqueuedAction a, EnqueuedAction b)
		{
			return !(a == b);
		}

		public override bool Equals(object obj)
		{
			return this == obj as EnqueuedAction;
		}

		public override int GetHashCode()
		{
			return Action == null ? 0 : Action.GetHashCode();
		}
	}

	/// <summary>An e-mail from Outlook (IOutlook.MailItem) or from the MAPI lists (Email).</summary>
	public interface IEmail
	{
	}

	/// <summary>
	/// Byte arrays (MAPI entry ids and instance keys) as values: equality, a stable hash stored in
	/// the Hash* columns, and the upper-case hex text form.
	/// </summary>
	public static class ByteArrayExt
	{
		public static bool Equal(byte[] a, byte[] b)
		{
			if (a == null || b == null) return a == b;
			if (a.Length != b.Length) return false;
			for (int i = 0; i < a.Length; i++)
				if (a[i] != b[i]) return false;
			return true;
		}

		public static int GetHashCode(byte[] bytes)
		{
			int hash = 17;
			unchecked
			{
				foreach (byte b in bytes) hash = hash * 31 + b;
			}
			return hash;
		}

		public static string ToString(byte[] bytes)
		{
			StringBuilder sb = new StringBuilder(bytes.Length * 2);
			foreach (byte b in bytes) sb.Append(b.ToString("X2"));
			return sb.ToString();
		}

		public static byte[] FromString(string hex)
		{
			byte[] bytes = new byte[hex.Length / 2];
			for (int i = 0; i < bytes.Length; i++)
				bytes[i] = byte.Parse(hex.Substring(2 * i, 2), NumberStyles.HexNumber);
			return bytes;
		}
	}

	/// <summary>Measures elapsed time with the high-resolution counter.</summary>
	public class HighPrecTimer
	{
		private readonly Stopwatch watch = new Stopwatch();

		public void Start() { watch.Reset(); watch.Start(); }

		public void Stop() { watch.Stop(); }

		/// <summary>Seconds since Start, up to Stop if stopped.</summary>
		public double ElapsedSec { get { return watch.Elapsed.TotalSeconds; } }
	}

	public class NamesBookChangedEventArgs : EventArgs {}

	public class RowSequenceChangedEventArgs : EventArgs {}

	public class RowSequenceChangingEventArgs : EventArgs {}

	public class AddLinkEventArgs : EventArgs {}

	/// <summary>The row whose expansion indicator was clicked.</summary>
	public class ExpansionClickEventArgs : EventArgs
	{
		private readonly UltraGridRow row;

		public ExpansionClickEventArgs(UltraGridRow row)
		{
			this.row = row;
		}

		public UltraGridRow Row { get { return row; } }
	}
}
