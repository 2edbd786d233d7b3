/*
 * Declares the two enumerations a web service contract exchanges: the kinds of log actions a
 * client reports and the result codes a call returns. Both carry an XML type namespace, so XML
 * serialization writes them under the service's schema names rather than the CLR ones.
 */
namespace Solnotec.AccompliceService
{
	[System.Xml.Serialization.XmlType(Namespace = "http://service.example/webservices/")]
	public enum LogActionType : int
	{
		UserRegistration = 0,
		UserCancellation = 1,
		UserSuspension = 2,
		UserRead = 3,
		UserWrite = 4,
		ConfirmRead = 5,
		ConfirmWrite = 6,
		UserLogin = 7,
		AdminAction = 8,
		Miscellaneous = 9,
		Error = 10,
		ClientError = 11,
		EmailError = 12,
		SentEmail = 13,
		UserVerification = 14,
		StartTrial = 15,
		EndTrial = 16,
		UpgradeUser = 17,
		DowngradeUser = 18,
		ChangeUserAdsProfile = 19,
		ClientFeedBack = 20,
		ClientUnexpectedExceptionContinue = 21,
		ClientUnexpectedExceptionClose = 22,
		Monitor = 23,
		AddLicense = 24,
		AddVolumeLicense = 25,
		LicenseError = 26,
		PaypalError = 27,
		Paypal = 28,
	}

	[System.Xml.Serialization.XmlType(Namespace = "http://service.example/webservices/")]
	public enum ReturnCode : int
	{
		/// <summary>
		/// OK is zero, so an unassigned ReturnCode field or a default(ReturnCode) reads as success.
		/// </summary>
		OK = 0,
		InvalidCredentials = 1,
		ClientVersionTooOld = 2,
		ServerDown = 3,
		Error = 4,
		ClientVersionTooNew = 5,
		UserNotVerified = 6,
		RegisteredEmail = 7,
		RecipientClientVersionTooOld = 8,
	}
}
