namespace Accomplice.Client
{
	/// <summary>
	/// The object-type codes of the client version that Upgrades.RepopulateCommsFromShares
	/// upgrades from (a Comms LocalId modulo 100). Only the invitation codes are known (5 and 7);
	/// the referral and receive-options codes are not, so they are given values no LocalId has,
	/// and those rows are kept.
	/// </summary>
	public enum AppObjectType
	{
		AppReferral = -1,
		AppReceiveOptions = -2,
		AppReceiveInvitation = 5,
		AppInvitationResponse = 7
	}
}
