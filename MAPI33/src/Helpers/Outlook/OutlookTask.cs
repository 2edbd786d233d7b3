/*
 * Holds Outlook task states and keeps Status and PercentComplete consistent with each other.
 * AdjustValues receives each assigned name and value and writes the matching fields straight into
 * props under prefix plus the field name.
 */
using System;

namespace MAPI33.Helpers.Outlook
{
	/// <summary>Summary description for OutlookTask.</summary>
	[Serializable()]
	public sealed partial class OutlookTask : OutlookCommon
	{
		#region enums
		public enum TaskStatus
		{
			NotStarted = 0,
			InProgress = 1,
			Complete = 2,
			Waiting = 3,
			Deferred = 4
		}

		public enum TaskOwnership
		{
			NewTask = 0,
			DelegatedTask = 1,
			OwnTask = 2
		}

		public enum TaskDelegationState
		{
			NotDelegated = 0,
			DelegationUnknown = 1,
			DelegationAccepted = 2,
			DelegationDeclined = 3
		}
		#endregion

		#region read-only properties
		public bool IsComplete
		{
			get
			{
				// True only for Complete; InProgress at 99 percent is still false.
				return (this.Status == TaskStatus.Complete) ? true : false;
			}
		}
		#endregion

		#region protected methods
		/// <summary>
		/// Setting Status to anything other than Complete clears DateCompleted to MinValue, and
		/// NotStarted also zeroes the percentage. Setting PercentComplete to 50 turns a Complete or
		/// NotStarted task into InProgress, but leaves Waiting or Deferred unchanged.
		/// </summary>
		protected override void AdjustValues(string name, object value)
		{
			if (name.Equals("Status"))
			{
				// The value must be a boxed TaskStatus, otherwise unboxing throws
				// InvalidCastException.
				TaskStatus status = (TaskStatus)value;
				if (status == TaskStatus.Complete)
				{
					this.props[this.prefix + "PercentComplete"] = 100;
				}
				else
				{
					if (status == TaskStatus.NotStarted)
						this.props[this.prefix + "PercentComplete"] = 0;
					this.props[this.prefix + "DateCompleted"] = System.DateTime.MinValue;
				}
			}
			else if (name.Equals("PercentComplete"))
			{
				int percent = (int)value;
				// Values outside 0 to 100 throw before any field is changed.
				if (percent >= 0 && percent <= 100)
				{
					if (percent == 0)
						this.props[this.prefix + "Status"] = TaskStatus.NotStarted;
					else if (percent == 100)
						this.props[this.prefix + "Status"] = TaskStatus.Complete;
					else if (this.Status == TaskStatus.Complete || this.Status == TaskStatus.NotStarted)
						this.props[this.prefix + "Status"] = TaskStatus.InProgress;
				}
				else
					throw new ArgumentOutOfRangeException();
			}
		}
		#endregion
	}
}
