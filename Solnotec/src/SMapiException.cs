using System;
using System.Reflection;
using System.Resources;
using System.Runtime.Serialization.Formatters.Soap;
using System.Runtime.Serialization;

namespace Solnotec
{
	/// <summary>
	/// Exception thrown when a simple MAPI call failed. The Message property contains a message computed
	/// from the status code represented by the ErrorCode property.
	/// </summary>
	[Serializable]
	public class SMapiException : Exception, ISerializable
	{
		/// <summary>
		/// The recipient list passed to MAPIAddress contained one or more ambiguous names. 
		/// </summary>
		public const int MAPI_E_AMBIGUOUS_RECIPIENT = 21;
		/// <summary>
		/// The recipient list passed to MAPIAddress contained one or more ambiguous names. 
		/// </summary>
		public const int MAPI_E_AMBIG_RECIP = 21;

		/// <summary>
		/// An attachment write file could not be opened. 
		/// </summary>
		public const int MAPI_E_ATTACHMENT_OPEN_FAILURE = 12;

		/// <summary>
		/// An attachment read file could not be found. 
		/// </summary>
		public const int MAPI_E_ATTACHMENT_NOT_FOUND = 11;

		/// <summary>
		/// An attachment write file could not be written to. 
		/// </summary>
		public const int MAPI_E_ATTACHMENT_WRITE_FAILURE = 13;

		/// <summary>
		/// A recipient in the recip_array of a MapiMessage had a bad recipient type. 
		/// </summary>
		public const int MAPI_E_BAD_RECIPTYPE = 15;

		/// <summary>
		/// User has insufficient privileges to complete the action. 
		/// </summary>
		public const int MAPI_E_ACCESS_DENIED = 6;

		/// <summary>
		/// The disk I/O was unsuccessful because the disk was full. 
		/// </summary>
		public const int MAPI_E_DISK_FULL = 4;

		/// <summary>
		/// A general MAPI failure has occurred. 
		/// </summary>
		public const int MAPI_E_FAILURE = 2;

		/// <summary>
		/// One or more values in the editfields array were invalid. 
		/// </summary>		
		public const int MAPI_E_INVALID_EDITFIELDS = 24;

		/// <summary>
		/// An invalid message identifier was passed. 
		/// </summary>
		public const int MAPI_E_INVALID_MESSAGE = 17;

		/// <summary>
		/// One or more recipients are invalid. 
		/// </summary>
		public const int MAPI_E_INVALID_RECIPS = 25;

		/// <summary>
		/// An invalid session handle was used. 
		/// </summary>
		public const int MAPI_E_INVALID_SESSION = 19;

		/// <summary>
		/// There was a problem logging on in Simple MAPI. 
		/// </summary>
		public const int MAPI_E_LOGIN_FAILURE = 3;

		/// <summary>
		/// There was a problem logging on in Simple MAPI. 
		/// </summary>
		public const int MAPI_E_LOGON_FAILURE = 3;

		/// <summary>
		/// There was insufficient memory to proceed. 
		/// </summary>
		public const int MAPI_E_INSUFFICIENT_MEMORY = 5;
		
		/// <summary>
		/// There was some kind of network failure.
		/// </summary>
		public const int MAPI_E_NETWORK_FAILURE = 23;

		/// <summary>
		/// The message being composed/viewed is already in use and cannot be modified. 
		/// </summary>
		public const int MAPI_E_MESSAGE_IN_USE = 22;
		
		/// <summary>
		/// There are no more messages that fall under this criteria. For MapiFindNext, MAPI_E_NO_MESSAGES is not an error condition. 
		/// </summary>
		public const int MAPI_E_NO_MESSAGES = 16;
		
		/// <summary>
		/// The operation is not supported. 
		/// </summary>
		public const int MAPI_E_NOT_SUPPORTED = 26;

		/// <summary>
		/// The name was not found in the address book. 
		/// </summary>
		public const int MAPI_E_UNKNOWN_RECIPIENT = 14;

		/// <summary>
		/// User pressed the cancel button. 
		/// </summary>
		public const int MAPI_E_USER_ABORT = 1;
		/// <summary>
		/// Same value as MAPI_E_USER_ABORT; several codes here have aliases that share a value.
		/// </summary>
		public const int MAPI_USER_ABORT = 1;
		
		/// <summary>
		/// No error.
		/// </summary>
		public const int SUCCESS_SUCCESS = 0;
		
		/// <summary>
		/// Too many sessions.
		/// </summary>
		public const int MAPI_E_TOO_MANY_SESSIONS = 8;
		
		/// <summary>
		/// Too many files.
		/// </summary>
		public const int MAPI_E_TOO_MANY_FILES = 9;
		
		/// <summary>
		/// Too many recipients specified.
		/// </summary>
		public const int MAPI_E_TOO_MANY_RECIPIENTS = 10;
		
		/// <summary>
		/// The string supplied for a parameter had too many characters.
		/// </summary>
		public const int MAPI_E_TEXT_TOO_LARGE = 18;
		
		/// <summary>
		/// The type of object you are trying to save or load is not supported.
		/// </summary>
		public const int MAPI_E_TYPE_NOT_SUPPORTED = 20;
		
		/// <summary>
		/// The error code for the MAPI exception.
		/// </summary>
		private int errorCode;

		/// <summary>
		/// Constructs a MAPIException given the simple MAPI error code. The Message property contains the textual representation
		/// of the error code.
		/// </summary>
		/// <param name="errorCode">MAPI_E_*</param>
		public SMapiException(int errorCode)
			: base(GetErrorMessage(errorCode))
		{
			this.errorCode = errorCode;
		}

		/// <summary>
		/// Constructs a MAPIException given the MAPI error code and a user message.
		/// </summary>
		/// <param name="errorCode">MAPI_E_*</param>
		/// <param name="message">User-defined message.</param>
		public SMapiException(int errorCode, string message)
			: base(message)
		{
			this.errorCode = errorCode;
		}

		/// <summary>
		/// Constructs a MAPIException given the MAPI error code, a user message and an inner exception.
		/// </summary>
		/// <param name="errorCode">MAPI_E_*</param>
		/// <param name="message">User-defined message.</param>
		/// <param name="inner">Inner exception.</param>
		public SMapiException(int errorCode, string message, Exception inner)
			: base(message, inner)
		{
			this.errorCode = errorCode;
		}

		/// <summary>
		/// Constructs a Simple MAPI exception from an unknown error.
		/// </summary>
		/// <param name="message">A user-defined message.</param>
		public SMapiException(string message)
			: base(message)
		{
			// With no code supplied, the general failure code is recorded.
			this.errorCode = MAPI_E_FAILURE;
		}

		/// <summary>
		/// Constructs a Simple MAPI exception from an unknown error.
		/// </summary>
		/// <param name="message">A user-defined message.</param>
		/// <param name="inner">Inner exception.</param>
		public SMapiException(string message, Exception inner)
			: base(message, inner)
		{
			this.errorCode = MAPI_E_FAILURE;
		}

		/// <summary>
		/// Constructs a MAPIException based on serialization information.
		/// </summary>
		protected SMapiException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			// Reads the value written under the same "errorCode" key by GetObjectData.
			errorCode = info.GetInt32("errorCode");
		}

		/// <summary>
		/// Gets the Simple MAPI error code that generated this exception.
		/// </summary>
		public int ErrorCode
		{
			get { return errorCode; }
		}

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("errorCode", errorCode);
		}

		private static string GetErrorMessage(int errorCode)
		{
			// Localize error codes
			ResourceManager manager = new ResourceManager(
				"Solnotec.SyncController.SMapiException",
				Assembly.GetAssembly(typeof(SMapiException)));

			// The resource key is "MAPI_E_" plus the numeric code, for example "MAPI_E_3" for a
			// logon failure. Codes with no resource give a null message.
			return manager.GetString("MAPI_E_" + errorCode);
		}
	} // end SMapiException
}
