using System;
using System.Data;
using System.Diagnostics;
using System.Text;
using System.Collections;
using System.Collections.Specialized;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Solnotec
{
	internal class SMapiSession : Session, IEnumerable
	{
		private ISimpleMAPI smapi;
		private IntPtr session;
		private bool disposed;

		#region Supported MAPI Dlls

		private const string fileDelim = ";";

		// delegate for Simple MAPI clients constructors
		private delegate ISimpleMAPI NewSimpleMAPI(string dll);

		// new factory method for Outlook Express - i.e., constructor
		private static ISimpleMAPI NewSimpleMAPIoe(string dll)
		{
			return new SimpleMAPIoe("Outlook Express", dll);
		}

		// new factory method for Eudora - i.e., constructor
		private static ISimpleMAPI NewSimpleMAPIeu(string dll)
		{
			return new SimpleMAPIeu("Eudora", dll);
		}

		// new factory method for Mozilla Thunderbird - i.e., constructor
		private static ISimpleMAPI NewSimpleMAPImo(string dll)
		{
			return new SimpleMAPImo("Mozilla Thunderbird", dll);
		}
		
		// a list of supported clients
		private static readonly HybridDictionary supportedClients;

		#endregion

		#region constructors

		static SMapiSession()
		{
			// A case-insensitive dictionary, so the lookup does not depend on how the file name is
			// cased.
			supportedClients = new HybridDictionary(true);

			// Outlook Express
			supportedClients["MSOE.DLL"] = new NewSimpleMAPI(NewSimpleMAPIoe);
			
			// Eudora
			supportedClients["EUMAPI32.DLL"] = new NewSimpleMAPI(NewSimpleMAPIeu);
			
			// Mozilla Thunderbird
			supportedClients["MOZMAPI32.DLL"] = new NewSimpleMAPI(NewSimpleMAPImo);
			// The 8.3 short file name maps to the same factory, so a short DLL path is also
			// recognised.
			supportedClients["MOZMAP~1.DLL"] = supportedClients["MOZMAPI32.DLL"];
		}

		internal static bool IsEmailClientSupported(string dll)
		{
			// the hashset is not case sensitive
			return supportedClients.Contains(dll.Substring(dll.LastIndexOf('\\') + 1).ToUpper());
		}

		/// <summary>
		/// Creates a new SMapiSession given a client dll.
		/// </summary>
		/// <param name="mapiDllPath">A supported Simple MAPI dll.</param>
		internal SMapiSession(string mapiDllPath)
		{
			// A test hook that can raise an exception at this point when enabled for the "scs"
			// key.
			DeliberateException.Throw("scs", "before new SMapiSession(...)");

			if (mapiDllPath == null || mapiDllPath.Length == 0)
				throw new ArgumentNullException("mapiDllPath");

			// Only the file name decides the client, e.g. "C:\\Program Files\\X\\MSOE.DLL" becomes
			// "MSOE.DLL".
			string dll = mapiDllPath.Substring(mapiDllPath.LastIndexOf('\\') + 1).ToUpper();
					
			if (!supportedClients.Contains(dll))
				throw new Exception(string.Format("Accomplice does not support {0}.", App.Preferences.EmailClient));

			smapi = ((NewSimpleMAPI)supportedClients[dll])(mapiDllPath);
		}

		#endregion

		/// <summary>
		/// Initializes the current SMapiSession object and logon using SMapi dll.
		/// </summary>
		protected override void DoInitialize()
		{
		    try
		    {
                if (smapi == null)
		            throw new ApplicationException("The instance field 'SMapiSession.smapi' is not initialized.");

		        // LogonUI lets the client show its logon dialog, parented to the main form.
		        int retCode = smapi.MapiLogon(
		                          App.MainForm.Handle, null, null, SMAPILogonFlags.LogonUI,
		                          ref session);

		        switch (retCode)
		        {
		            case SMapiException.SUCCESS_SUCCESS: // Successfully logged-on.
		                break;
		            // A second logon that asks for a new session; any error from it is thrown.
		            case SMapiException.MAPI_E_TOO_MANY_SESSIONS:
		                // try again with a new session, if possible
		                retCode = smapi.MapiLogon(
		                              App.MainForm.Handle, null, null,
		                              SMAPILogonFlags.LogonUI | SMAPILogonFlags.NewSession, ref session);
		                if (retCode != SMapiException.SUCCESS_SUCCESS)
		                    throw new SMapiException(retCode);
		                break;
		            default:
		                throw new SMapiException(retCode);
		        }

		        Trace.WriteLineIf(App.TraceSwitch.TraceError,
		                          "Successfully logged-on and created a simple MAPI session.", "INFORMATION");
		    }
		    catch(Exception ex)
		    {
		        Trace.WriteLineIf(App.TraceSwitch.TraceError, string.Format("Error creating and initializing the Simple MAPI session: {0}", ex.Message), "ERROR");
                // Clearing the handle stops Dispose from calling MapiLogoff for a session that was
                // never created.
                session = IntPtr.Zero;
		        throw;
		    }
		}

		~SMapiSession()
		{
		    Dispose(false);
		}

		protected override void Dispose(bool disposing)
		{
            if (disposed)
                return;
			try
			{
                // Logoff and release of the client happen only on explicit Dispose, never from the
                // finalizer.
                if (disposing)
                {
                    /* Dispose managed resources. */                    
                    if (session != IntPtr.Zero)
                    {
                        smapi.MapiLogoff(session, IntPtr.Zero);
                        session = IntPtr.Zero;
                    }

                    if (smapi != null && smapi is IDisposable)
                    {
                        ((IDisposable)smapi).Dispose();
                        smapi = null;
                    }
                }
				
                // Set even on the finalizer path, so any later Dispose call does nothing.
                disposed = true;
			}
			catch
			{
			}
			finally
			{
				base.Dispose(disposing);
			}
		}		

		internal override Emails CreateEmailsDataTable()
		{
			return new SMapiEmails();
		}

		internal override Emails CreateEmailsDataTable(DataTable table)
		{
			return new SMapiEmails(table);
		}		

		internal ISimpleMAPI SMapi
		{
			get { return smapi; }
			set
			{
				if (smapi != value)
				{
					if (smapi is IDisposable)
						((IDisposable)smapi).Dispose();
					smapi = value;
				}
			}
		}
		
		internal override SupportedFeatures SupportedFeatures
		{
			get { return smapi.SupportedFeatures; }
		}

		internal string ClientApp
		{
			get { return smapi.ClientApp; }
		}

		internal string FindNext(IWin32Window wnd, string messageType, string seedMessageID, SMAPIFindNextFlags flags)
		{
			// Every session call takes this lock, so the poll thread and the UI thread never use
			// the MAPI handle at the same time.
			lock (this)
			{
				StringBuilder messageID = new StringBuilder(1024); // should be big enough
				int retCode = smapi.MapiFindNext(session,
					wnd == null ? IntPtr.Zero : wnd.Handle,
					messageType, seedMessageID, flags, messageID);
				switch (retCode)
				{
					case 0: return messageID.ToString();
					case SMapiException.MAPI_E_NO_MESSAGES: return null;
					default: throw new SMapiException(retCode);
				}
			}
		}

		internal string FindNext(string seedMessageID, SMAPIFindNextFlags flags)
		{
			// The messageType and flags arguments are ignored; LongMsgID is always used.
			return FindNext(null, null, seedMessageID, SMAPIFindNextFlags.LongMsgID);
		}

		internal ArrayList GetMessageIds()
		{
			lock (this)
			{
				ArrayList entryIds = new ArrayList();
				int retCode;
				StringBuilder messageID = new StringBuilder(1024); // should be big enough
				do
				{
					if (App.StopThreads.WaitOne(0, false))
						return entryIds;

					retCode = smapi.MapiFindNext(session,
						IntPtr.Zero,
						null, messageID.ToString(), SMAPIFindNextFlags.LongMsgID, messageID);
					if (retCode == 0)
					{
						string entryId = messageID.ToString();
						// Sorted insert that skips duplicates, which is the order SMapiEmails
						// relies on for its binary searches.
						int key = entryIds.BinarySearch(entryId);
						if (key < 0)
							entryIds.Insert(~key, entryId);
					}
					else if (retCode != SMapiException.MAPI_E_NO_MESSAGES)
						throw new SMapiException(retCode);
				} while (retCode == 0);

				return entryIds;
			}
		}

		public System.Collections.IEnumerator GetEnumerator()
		{
			return GetMessageIds().GetEnumerator();
		}

		internal MessageDesc ReadMail(IWin32Window wnd, string messageID, SMAPIReadMailFlags flags)
		{
			lock (this)
			{
				IntPtr msgPtr = IntPtr.Zero;
				int retCode = smapi.MapiReadMail(session,
					wnd == null ? IntPtr.Zero : wnd.Handle,
					messageID, flags, ref msgPtr);
				if (retCode != SMapiException.SUCCESS_SUCCESS)
					throw new SMapiException(retCode);

				if (msgPtr == IntPtr.Zero)
					return null;

				MapiMessageDesc mapiMessageDesc = (MapiMessageDesc)Marshal.PtrToStructure(msgPtr, typeof(MapiMessageDesc));
				MessageDesc messageDesc = mapiMessageDesc.MarshalToManaged();
				// The structure is copied to managed form before the native buffer is freed.
				smapi.MapiFreeBuffer(msgPtr);
				return messageDesc;
			}
		}

		internal MessageDesc ReadMail(string messageID, SMAPIReadMailFlags flags)
		{
			return ReadMail(null, messageID, flags);
		}

		internal MessageDesc ReadMailHeader(string messageID)
		{
			// Peek keeps the unread state untouched, and EnvelopeOnly fetches the header without
			// body or attachments.
			return ReadMail(null, messageID, SMAPIReadMailFlags.EnvelopeOnly | SMAPIReadMailFlags.Peek);
		}

		internal MessageDesc ReadMailText(string messageID)
		{
			// use peek so unread e-mails are not marked as read
			return ReadMail(null, messageID, SMAPIReadMailFlags.Peek | SMAPIReadMailFlags.SuppressAttach);
		}

		internal void DeleteMail(IWin32Window wnd, string messageID)
		{
			lock (this)
			{
				int retCode = smapi.MapiDeleteMail(session,
					wnd == null ? IntPtr.Zero : wnd.Handle,
					messageID);
				if (retCode != SMapiException.SUCCESS_SUCCESS)
					throw new SMapiException(retCode);
			}
		}
		internal void DeleteMail(string messageID)
		{
			DeleteMail(null, messageID);
		}

		internal string SaveMail(IWin32Window wnd, MessageDesc messageDesc, SMAPISaveMailFlags flags, string messageID)
		{
			lock (this)
			{
				IntPtr msgPtr = messageDesc.MarshalToNative();
				StringBuilder messageIDBuffer = new StringBuilder(messageID, 1024);
				int retCode = smapi.MapiSaveMail(session,
					wnd == null ? IntPtr.Zero : wnd.Handle,
					msgPtr, flags, messageIDBuffer);
				MessageDesc.Cleanup(msgPtr, true);
				switch (retCode)
				{
					case SMapiException.SUCCESS_SUCCESS:
						return messageIDBuffer.ToString();
					default:
						throw new SMapiException(retCode);
				}
			}
		}
		internal string SaveMail(MessageDesc messageDesc, SMAPISaveMailFlags flags, string messageID)
		{
			return SaveMail(null, messageDesc, flags, messageID);
		}

		internal string MarkAsRead(MessageDesc messageDesc, bool read, string messageID)
		{
			if (read)
			{
				// Only the Unread bit changes; the message is then saved back under the same ID.
				if ((messageDesc.flags & SMAPIMessageDescFlags.Unread) != 0)
					messageDesc.flags &= ~SMAPIMessageDescFlags.Unread;
			}
			else
			{
				if ((messageDesc.flags & SMAPIMessageDescFlags.Unread) == 0)
					messageDesc.flags |= SMAPIMessageDescFlags.Unread;
			}
			return SaveMail(null, messageDesc, SMAPISaveMailFlags.LongMsgID, messageID);
		}

		/// <summary>
		/// Function to compose a new message. A GUI compose window is displayed 
		/// for editing and sending the message. This function may optionally accept 
		/// a recipient list and files to be attached to the message. Unlike 
		/// MAPISendMail, MAPISendDocuments does not have a send structure as an 
		/// explicit parameter, which uncouples it from the implementation of the 
		/// MAPI Simple Message Handling functions. 
		/// </summary>
		/// <param name="wnd">Parent window handle. </param>
		/// <param name="enclFullPaths">A list of pathnames separated by the delimiting character that provide a one-to-one positional match with the file names in lpszFileNames. </param>
		/// <param name="enclFileNames">
		/// A list of file names for the attachments. These can all be fully qualified path names, 
		/// or only the file names or any combination thereof--separated by the delimiter.
		/// Each name can be fully qualified independent of the other names. 
		/// </param>
		internal void SendDocuments(IWin32Window wnd, string delimChar, string enclFullPaths, string enclFileNames)
		{
			int retCode = smapi.MapiSendDocuments(wnd == null ? IntPtr.Zero : wnd.Handle, delimChar,
				enclFullPaths, enclFileNames);
			if (retCode != SMapiException.SUCCESS_SUCCESS)
				throw new SMapiException(retCode);
		}

		internal void SendDocuments(IWin32Window wnd, string enclFullPaths, string enclFileNames)
		{
			SendDocuments(wnd, fileDelim, enclFullPaths, enclFileNames);
		}

		internal void SendDocuments(string enclFullPaths, string enclFileNames)
		{
            SendDocuments(null, fileDelim, enclFullPaths, enclFileNames);
		}

		/// <summary>
		/// Function to compose and optionally send a new message. This function may 
		/// optionally accept a recipient list, files to be attached to the message, 
		/// and additional information specified in a MapiMessageManaged. 
		/// </summary>
		/// <param name="wnd">Parent window handle. </param>
		/// <param name="messageDesc">Prepopulated message for delivery. </param>
		/// <param name="flags">
		/// A bit mask of send options.
		/// </param>
		internal void SendMail(IWin32Window wnd, MessageDesc messageDesc, SMAPISendMailFlags flags)
		{
			IntPtr messageDescPtr = messageDesc.MarshalToNative();
			int retCode = smapi.MapiSendMail(session,
				wnd == null ? IntPtr.Zero : wnd.Handle,
				messageDescPtr, flags);
			// The native copy is released right after the call, before any error is thrown.
			MessageDesc.Cleanup(messageDescPtr, true);

			switch (retCode)
			{
				case SMapiException.SUCCESS_SUCCESS:
					break;
				default:					
					throw new SMapiException(retCode);
			}
		}

		internal void SendMail(MessageDesc messageDesc, SMAPISendMailFlags flags)
		{
			SendMail(null, messageDesc, flags);
		}

		internal override void NewEmail(IWin32Window wnd)
		{
			// Empty path and name lists open a blank compose window with no attachments.
			SendDocuments(wnd, fileDelim, string.Empty, string.Empty);
		}

		internal Recipient ResolveName(IWin32Window wnd, string name, SMAPIResolveNameFlags flags)
		{
			IntPtr recipDescPtr;
			int retCode = smapi.MapiResolveName(session,
				wnd != null ? wnd.Handle : IntPtr.Zero,
				name,
				flags, out recipDescPtr);
			if (retCode != SMapiException.SUCCESS_SUCCESS)
				throw new SMapiException(retCode);

			if (recipDescPtr == IntPtr.Zero)
				return null;

			MapiRecipDesc mapiRecipDesc = (MapiRecipDesc)Marshal.PtrToStructure(recipDescPtr, typeof(MapiRecipDesc));
			Recipient recipient = mapiRecipDesc.MarshalToManaged();
			smapi.MapiFreeBuffer(recipDescPtr);
			return recipient;
		}

		internal Recipient ResolveName(string name)
		{
			return ResolveName(null, name, SMAPIResolveNameFlags.LogonUI);
		}

		private Recipient[] Address(IWin32Window wnd, string caption, int nEditFields, string labels, Recipient[] recipients, SMAPIAddressFlags flags)
		{
			int nRecips = recipients != null ? recipients.Length : 0;
			IntPtr[] nativeRecips = new IntPtr[nRecips];
			// A native array of nRecips pointers, each one pointing at a separately allocated
			// recipient.
			IntPtr recipsPtr = Marshal.AllocCoTaskMem(IntPtr.Size * nRecips);
			IntPtr origPtr = recipsPtr;
			for (int i = 0; i < nRecips; i++)
			{
				IntPtr recipientPtr = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(Recipient)));
				Marshal.StructureToPtr(recipients[i], recipientPtr, false);
				nativeRecips[i] = recipientPtr;
				Marshal.WriteIntPtr(recipsPtr, recipientPtr);
				recipsPtr = (IntPtr)(recipsPtr.ToInt64() + IntPtr.Size);
			}

			int nNewRecips;
			IntPtr recipsNewPtr;
			smapi.MapiAddress(session, wnd != null ? wnd.Handle : IntPtr.Zero, caption,
				nEditFields, labels, nRecips, origPtr, flags, out nNewRecips, out recipsNewPtr);

			// The input recipients are freed after MapiAddress returns, since the client only
			// reads them during the call.
			for (int i = 0; i < nRecips; i++)
				Recipient.Cleanup(nativeRecips[i], true);

			nativeRecips = null;
			Marshal.FreeCoTaskMem(origPtr);

			Recipient[] newRecips = new Recipient[nNewRecips];
			recipsPtr = recipsNewPtr;
			for (int i = 0; i < nNewRecips; i++)
			{
				IntPtr pRecip = Marshal.ReadIntPtr(recipsPtr);
				MapiRecipDesc mapiRecipDesc = (MapiRecipDesc)Marshal.PtrToStructure(pRecip, typeof(MapiRecipDesc));
				newRecips[i] = mapiRecipDesc.MarshalToManaged();
				recipsPtr = (IntPtr)(recipsPtr.ToInt64() + IntPtr.Size);
			}
			// The returned array was allocated by the client, so it is released through
			// MapiFreeBuffer.
			smapi.MapiFreeBuffer(recipsNewPtr);

			return newRecips;
		}

		internal void Details(IWin32Window wnd, Recipient recipient, SMAPIDetailsFlags flags)
		{
			IntPtr recipientPtr = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(Recipient)));
			Marshal.StructureToPtr(recipient, recipientPtr, false);
			smapi.MapiDetails(session, wnd != null ? wnd.Handle : IntPtr.Zero, recipientPtr, flags);
			// The native copy is needed only while MapiDetails runs.
			Recipient.Cleanup(recipientPtr, true);
		}
	}
} // end namespace Solnotec
