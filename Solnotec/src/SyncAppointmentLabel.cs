namespace Solnotec
{
	/// <summary>
	/// The colour label of an appointment; values match Outlook's appointment label numbers,
	/// so a cast converts between the two.
	/// </summary>
	public enum SyncAppointmentLabel : int
	{
		None = 0,
		Important = 1,
		Business = 2,
		Personal = 3,
		Vacation = 4,
		MustAttend = 5,
		TravelRequired = 6,
		NeedsPreparation = 7,
		Birthday = 8,
		Anniversary = 9,
		PhoneCall = 10,
	}
}
