// Stand-in for the Infragistics.Shared pieces (sub-object notifications, event manager base,
// localized attributes, string resources, designer and editor bases) that the calc manager uses.
namespace Infragistics.Shared
{
	using System;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Drawing.Design;

	public delegate void SubObjectPropChangeEventHandler(PropChangeInfo propChange);

	/// <summary>Describes a property change of a sub object.</summary>
	public class PropChangeInfo
	{
		private readonly Enum propId;

		public PropChangeInfo(Enum propId)
		{
			this.propId = propId;
		}

		public Enum PropId
		{
			get { return this.propId; }
		}
	}

	/// <summary>An object owned by a component that reports its property changes to the owner.</summary>
	public abstract class SubObjectBase
	{
		public event SubObjectPropChangeEventHandler SubObjectPropChanged;

		protected void NotifyPropChange(Enum propId)
		{
			SubObjectPropChangeEventHandler handler = this.SubObjectPropChanged;
			if (handler != null)
				handler(new PropChangeInfo(propId));
		}
	}

	/// <summary>Keeps, per event id, whether the event is enabled and how often it is in progress.</summary>
	public abstract class EventManagerBase
	{
		private readonly bool[] disabled;
		private readonly int[] inProgress;
		private bool allEventsEnabled = true;

		protected EventManagerBase(int eventCount)
		{
			this.disabled = new bool[eventCount];
			this.inProgress = new int[eventCount];
		}

		public bool AllEventsEnabled
		{
			get { return this.allEventsEnabled; }
			set { this.allEventsEnabled = value; }
		}

		protected bool InProgress(int eventId)
		{
			return this.inProgress[eventId] > 0;
		}

		protected bool IsEnabled(int eventId)
		{
			return this.allEventsEnabled && !this.disabled[eventId];
		}

		protected void SetEnabled(int eventId, bool enabled)
		{
			this.disabled[eventId] = !enabled;
		}

		protected void SetEnabled(int[] eventIds, bool enabled)
		{
			foreach (int id in eventIds)
				this.SetEnabled(id, enabled);
		}

		protected void IncrementInProgress(int eventId)
		{
			this.inProgress[eventId]++;
		}

		protected void DecrementInProgress(int eventId)
		{
			this.inProgress[eventId]--;
		}
	}

	[AttributeUsage(AttributeTargets.All)]
	public sealed class LocalizedDescriptionAttribute : DescriptionAttribute
	{
		public LocalizedDescriptionAttribute(string resourceId) : base(SR.GetString(resourceId))
		{
		}
	}

	[AttributeUsage(AttributeTargets.All)]
	public sealed class LocalizedCategoryAttribute : CategoryAttribute
	{
		public LocalizedCategoryAttribute(string resourceId) : base(SR.GetString(resourceId))
		{
		}
	}

	/// <summary>
	/// String resources. The library's string table is not part of this program, so a string is
	/// its resource name followed by its arguments.
	/// </summary>
	public static class SR
	{
		public static string GetString(string name, params object[] args)
		{
			return args.Length == 0 ? name : name + ": " + string.Join(", ", args);
		}
	}

	public class UltraComponentDesigner : ComponentDesigner
	{
	}

	public class AboutDialogEditor : UITypeEditor
	{
	}

	public class PrimitiveTypeUITypeEditor : UITypeEditor
	{
	}

	public class PrimitiveTypeConverter : TypeConverter
	{
	}
}
