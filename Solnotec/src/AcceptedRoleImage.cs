/*
 * Pairs an acceptance state, role and status with one of a set of shared bitmaps, so a row's icon
 * can be shown from these three values. The image is picked once in the constructor and afterwards
 * only read back through the properties. The static bitmaps are loaded when the type is first used
 * and are shared by every instance.
 */
using System.Drawing;
using System.Windows.Forms;
using Solnotec;

namespace Solnotec
{
	/// <summary>
	/// Cached images used by Accomplice software
	/// </summary>
	public struct AcceptedRoleImage
	{
		Controller.Acceptances acceptance;
		Controller.Roles role;
		Controller.Statuses status;
		Image image;

		/// <summary>
		/// Kept null so NotSent entries carry no icon.
		/// </summary>
		private static Image imgNotsent = null;
		private static Image imgSent = Images.GetBitmap("Sent.bmp");
		private static Image imgReceived = Images.GetBitmap("Received.bmp");

		/// <summary>Accepted "for your information"</summary>
        private static Image imgAcceptedFyi = Images.GetBitmap("ActivitiesList.observer_accepted.bmp");
		/// <summary>
		/// For any accepted role other than Observer, one of these five is chosen by status.
		/// </summary>
		private static Image imgAcceptedBeeActive = Images.GetBitmap("ActivitiesList.status_10x10_active.bmp");
		private static Image imgAcceptedBeePending = Images.GetBitmap("ActivitiesList.status_10x10_pending.bmp");
		private static Image imgAcceptedBeeCanceled = Images.GetBitmap("ActivitiesList.status_10x10_canceled.bmp");
		private static Image imgAcceptedBeeCompleted = Images.GetBitmap("ActivitiesList.status_10x10_completed.bmp");
		private static Image imgAcceptedBeeFiled = Images.GetBitmap("ActivitiesList.status_10x10_filed.bmp");


		public AcceptedRoleImage(
			Controller.Acceptances acceptance,
			Controller.Roles role,
			Controller.Statuses status)
		{
			this.role = role;
			this.acceptance = acceptance;
			this.status = status;

			image = null;
			// An acceptance value outside the four cases leaves the image null, and so does a
			// status outside the five listed below; a default-constructed value also has a null
			// image.
			switch (acceptance)
			{
				case Controller.Acceptances.NotSent:
					image = imgNotsent;
					break;
				case Controller.Acceptances.Sent:
					image = imgSent;
					break;
				case Controller.Acceptances.Received:
					image = imgReceived;
					break;
				case Controller.Acceptances.Accepted:
					// An accepted Observer gets the same image whatever its status.
					if (role==Controller.Roles.Observer)
					{
						image = imgAcceptedFyi;
					}
					else
					{
						switch (status)
						{
							case Controller.Statuses.Active:
								image = imgAcceptedBeeActive;
								break;
							case Controller.Statuses.Pending:
								image = imgAcceptedBeePending;
								break;
							case Controller.Statuses.Completed:
								image = imgAcceptedBeeCompleted;
								break;
							case Controller.Statuses.Canceled:
								image = imgAcceptedBeeCanceled;
								break;
							case Controller.Statuses.Filed:
								image = imgAcceptedBeeFiled;
								break;
						}
					}
					break;
			}
		}
		public Controller.Roles Role
		{
			get { return role; }
		}
		public Image Image
		{
			get { return image; }
		}
		public Controller.Acceptances Acceptance
		{
			get { return acceptance; }
		}
		public Controller.Statuses Status
		{
			get { return status; }
		}
	}

}
