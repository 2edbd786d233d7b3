// Stand-in for the Infragistics.Win helpers (timer creation) and the Infragistics.Win.Design
// editor bases that the calc manager uses.
namespace Infragistics.Win
{
	using System.Windows.Forms;

	public static class Utilities
	{
		[System.ThreadStatic]
		private static bool inWinTimerSetEnabled;

		/// <summary>True while a timer made by CreateTimer is being enabled or disabled.</summary>
		public static bool InWinTimerSetEnabled
		{
			get { return inWinTimerSetEnabled; }
		}

		public static Timer CreateTimer()
		{
			return new WinTimer();
		}

		private sealed class WinTimer : Timer
		{
			public override bool Enabled
			{
				get { return base.Enabled; }
				set
				{
					bool was = inWinTimerSetEnabled;
					inWinTimerSetEnabled = true;
					try { base.Enabled = value; }
					finally { inWinTimerSetEnabled = was; }
				}
			}
		}
	}
}

namespace Infragistics.Win.Design
{
	using System;
	using System.ComponentModel;
	using System.Drawing.Design;

	/// <summary>Base of editors that offer a list of entries to pick from.</summary>
	public abstract class UITypeEditorListBase : UITypeEditor
	{
		protected abstract object[] GetListItems(ITypeDescriptorContext context, IServiceProvider provider, object value, ref object currentEntry);

		protected abstract object ValidateEditItem(ITypeDescriptorContext context, IServiceProvider provider, object value, object selectedEntry);
	}

	/// <summary>Base of editors that offer a list of data types to pick from.</summary>
	public abstract class DataTypeUITypeEditor : UITypeEditor
	{
		protected abstract Type[] Types { get; }
	}
}
