/*
 * Declares Communicator's nested event-argument, enum and delegate types, and maps server-side
 * user registration states to the controller's contact statuses. BeforeSyncEventArgs carries a
 * writable Cancel flag that handlers of a before-sync event can set, while
 * ActivitiesForeignAddedEventArgs wraps one InheritedActivity. UserStatusFromServer is a plain
 * switch with no shared state.
 */
namespace Solnotec
{
	#region Using directives

	using System;
	using System.Net.Mail;
	using System.Runtime.Serialization.Formatters.Soap; 
	using System.Management;

	using static Solnotec.Controller;


	#endregion

	public partial class Communicator
	{
		#region BeforeSyncEventArgs

		public class BeforeSyncEventArgs :  System.EventArgs
		{
			#region Private variables

			/// <summary>
			/// Starts false, so a sync goes ahead unless some handler sets Cancel.
			/// </summary>
			private bool cancel = false;

			#endregion

			#region Constructors and Destructors

			public BeforeSyncEventArgs()
			{
				
			}
 
			#endregion

			#region Public methods

			public bool Cancel
			{
				get
				{
					return this.cancel;
				}
				set
				{
					this.cancel = value;
				}
			}

			#endregion

		}
		#endregion

		#region Communication Message

		internal enum MessageType
		{
			Content,
			ContactChange,
			RelationFixRequest,
			RelationFixResponse,
			ActivityFixRequest,
			ActivityFixResponse,
			MissingRows
		}

		#endregion

		#region Enums

		public enum ReturnSeverityLevel
		{
			/// <summary>
			/// Continue is zero, so an unset ReturnSeverityLevel reads as Continue.
			/// </summary>
			Continue = 0,
			ContinueWithError,
			Exit
		}
		public enum UserRegistrationType
		{
			New,
			Invited,
			Registered,
			Active,
			/// <summary>
			/// Verified shares Active's value 3, so Declined continues at 4, and no switch can tell
			/// Verified apart from Active.
			/// </summary>
			Verified = Active,
			Declined,
			Cancelled,
			Suspended,
			Merged
		}
		#endregion
		#region Delegates

		private delegate object SendMessagesHandler(bool trueSync);

		public delegate	void	NewShareRequestEventHandler(object sender);
		public delegate void ActivitiesForeignAddedEventHandler(object sender, ActivitiesForeignAddedEventArgs e);
		public delegate void BeforeSyncEventHandler(object sender, BeforeSyncEventArgs e);

		#endregion
		internal static Solnotec.Controller.ContactStatus UserStatusFromServer(UserRegistrationType serverStatus)
		{
			switch (serverStatus)
			{
				case UserRegistrationType.New:
					return Solnotec.Controller.ContactStatus.New;
				case UserRegistrationType.Invited:
					return Solnotec.Controller.ContactStatus.Invited;
				case UserRegistrationType.Registered:
					return Solnotec.Controller.ContactStatus.Registered;
				// This case also catches Verified, since the two members share a value.
				case UserRegistrationType.Active:
					return Solnotec.Controller.ContactStatus.Validated;
				case UserRegistrationType.Declined:
					return Solnotec.Controller.ContactStatus.Declined;
				case UserRegistrationType.Cancelled:
					return Solnotec.Controller.ContactStatus.Canceled;
				case UserRegistrationType.Suspended:
					return Solnotec.Controller.ContactStatus.Suspended;
				// Merged and Cancelled both end up as Canceled, so the distinction is lost on the
				// controller side.
				case UserRegistrationType.Merged:
					return Solnotec.Controller.ContactStatus.Canceled;
				// Any value outside the declared members, such as an integer 42 cast to the enum,
				// falls back to New.
				default:
					return Solnotec.Controller.ContactStatus.New;
			}
		}
	}

	#region ActivitiesForeignAddedEventArgs

	public class ActivitiesForeignAddedEventArgs : System.EventArgs
	{
		#region Private variables

		/// <summary>
		/// Assigned only in the constructor and exposed without a setter.
		/// </summary>
		private InheritedActivity foreignActivity;

		#endregion

		#region Constructors and Destructors

		public ActivitiesForeignAddedEventArgs(InheritedActivity foreignActivity)
		{
			this.foreignActivity = foreignActivity;
			
		}
 
		#endregion

		#region Public Properties

		public InheritedActivity ForeignActivity
		{
			get
			{
				return this.foreignActivity;
			}
		}
		#endregion
	}

	#endregion
}
