/*
 * Loads a Simple MAPI library into the process and exposes its functions through ISimpleMAPI, one
 * delegate field per MAPI function. Each ISimpleMAPI method forwards the caller's arguments to the
 * matching delegate and supplies 0 for the reserved parameters. The DLL handle comes from the
 * constructor that takes a path or from a later call to Load, and Dispose or the finalizer frees
 * it at most once. Logon, logoff, find, read, delete and save call the delegate directly on an STA
 * thread. On any other apartment they go through BeginInvoke and EndInvoke, so the MAPI call runs
 * on a thread-pool thread while the caller blocks for its result.
 */
using System;
using System.Threading;
using System.Text;
using System.Runtime.InteropServices;

namespace Solnotec
{
	/// <summary>
	/// Wraps MAPI handling.
	/// </summary>
	abstract internal class SimpleMAPIBase: System.IDisposable,ISimpleMAPI
	{
		#region MAPI delegates

		/// <summary>
		/// Signatures of the Simple MAPI entry points; parameters marked LPStr are marshaled as
		/// ANSI single-byte strings, and the trailing reserved ints are always given 0 by the
		/// methods below.
		/// </summary>
		internal delegate int MAPILogonDlgt(
			IntPtr hwnd,
			[MarshalAs(UnmanagedType.LPStr)] string profileName,
			[MarshalAs(UnmanagedType.LPStr)] string password,
			SMAPILogonFlags flags,
			int reserved,
			ref IntPtr session);
		
		internal delegate int MAPILogoffDlgt(
			IntPtr session,
			IntPtr hwnd,
			int reservedFlags,
			int reserved);
		
		/// <summary>
		/// MessageDescID receives the ID that was found, so the caller's StringBuilder needs enough
		/// capacity for it, since its capacity sets the size of the native buffer.
		/// </summary>
		internal delegate int MAPIFindNextDlgt(
			IntPtr session,
			IntPtr wnd,
			[MarshalAs(UnmanagedType.LPStr)] string MessageDescType,
			[MarshalAs(UnmanagedType.LPStr)] string seedMessageDescID,
			SMAPIFindNextFlags flags,
			int reserved,
			StringBuilder MessageDescID);

		internal delegate int MAPIReadMailDlgt(
			IntPtr session,
			IntPtr wnd,
			[MarshalAs(UnmanagedType.LPStr)] string MessageDescID,
			SMAPIReadMailFlags flags,
			int reserved,
			ref IntPtr ptrMessageDesc);
		
		internal delegate int MAPIDeleteMailDlgt(
			IntPtr session,
			IntPtr wnd,
			[MarshalAs(UnmanagedType.LPStr)] string lpszMessageDescID,
			int flagsRes,
			int reserved);
		
		internal delegate int MAPISaveMailDlgt(
			IntPtr session,
			IntPtr wnd,
			IntPtr ptrMessageDesc,
			SMAPISaveMailFlags flags,
			int reserved,
			StringBuilder MessageDescID);
		
		internal delegate int MAPISendDocumentsDlgt(
			IntPtr wnd,
			[MarshalAs(UnmanagedType.LPStr)] string delimChar,
			[MarshalAs(UnmanagedType.LPStr)] string enclFullPaths,
			[MarshalAs(UnmanagedType.LPStr)] string enclFileNames,
			int reserved);
		
		internal delegate int MAPISendMailDlgt(
			IntPtr session,
			IntPtr wnd,
			IntPtr ptrMessageDesc,
			SMAPISendMailFlags flags,
			int reserved);
		
		internal delegate int MAPIResolveNameDlgt(
			IntPtr session,
			IntPtr wnd,
			[MarshalAs(UnmanagedType.LPStr)] string name,
			SMAPIResolveNameFlags flags,
			int reserved,
			out IntPtr ptrRecipDesc);
		
		internal delegate int MAPIAddressDlgt(
			IntPtr session,
			IntPtr wnd,
			string caption,
			int nEditFields,
			string labels,
			int cntRecipients,
			IntPtr recipients,
			SMAPIAddressFlags flags,
			int reserved,
			out int cntNewRecipients,
			out IntPtr newRecipients);
		
		internal delegate int MapiDetailsDlgt(
			IntPtr session,
			IntPtr wnd,
			IntPtr ptrRecipDesc,
			SMAPIDetailsFlags flags,
			int reserved);
		
		/// <summary>
		/// Releases memory that the MAPI library allocated, such as the message or recipient data
		/// handed back by ReadMail, ResolveName or Address.
		/// </summary>
		internal delegate int MAPIFreeBufferDlgt(
			IntPtr buf);
		#endregion
		
		/// <summary>
		/// Handle of the loaded MAPI DLL; IntPtr.Zero until Load succeeds and again after Dispose
		/// frees it.
		/// </summary>
		IntPtr hModule;
		/// <summary>
		/// Set once by Dispose(bool) so a second Dispose or the finalizer does not free the library
		/// again.
		/// </summary>
		bool disposed;
        string clientApp;
		#region MAPI delegate variables

		/// <summary>
		/// Each ISimpleMAPI method calls its matching field, so a call whose field is still null
		/// throws NullReferenceException.
		/// </summary>
		protected MAPILogonDlgt mapiLogon;
		protected MAPILogoffDlgt mapiLogoff;
		protected MAPIFindNextDlgt mapiFindNext;
		protected MAPIReadMailDlgt mapiReadMail;
		protected MAPIDeleteMailDlgt mapiDeleteMail;
		protected MAPISaveMailDlgt mapiSaveMail;
		protected MAPISendDocumentsDlgt mapiSendDocuments;
		protected MAPISendMailDlgt mapiSendMail;
		protected MAPIResolveNameDlgt mapiResolveName;
		protected MAPIAddressDlgt mapiAddress;
		protected MapiDetailsDlgt mapiDetails;
		protected MAPIFreeBufferDlgt mapiFreeBuffer;
		#endregion
        #region Constructors

		/// <summary>
		/// Constructs a new SimpleMAPIBase instance, loading the specified MAPI implementation dll
		/// </summary>
		internal SimpleMAPIBase(string clientApp, string mapiDllPath)
		{
			// If Load throws, construction fails before clientApp is stored.
			Load(mapiDllPath);

        	this.clientApp = clientApp;
        }
        
        /// <summary>
		/// Constructs a new SimpleMAPIBase instance
		/// </summary>
		internal SimpleMAPIBase(string clientApp)
		{
        	this.clientApp = clientApp;
		}
		#endregion
		/// <summary>
		/// Runs only when Dispose was never called, because Dispose suppresses finalization.
		/// </summary>
		~SimpleMAPIBase()
		{
			Dispose(false);
		}
		internal bool IsDisposed
		{
			get { return disposed; }
		}
		#region IDisposable Members

		public void Dispose()
		{
			// The lock ensures that concurrent Dispose calls free the library at most once.
			lock(this)
			{
				if(disposed)
				{
					return;
				}
				Dispose(true);
				GC.SuppressFinalize(this);
			}
		}
		protected virtual void Dispose(bool disposing)
		{
			if(!disposed)
			{
				if(hModule != IntPtr.Zero)
				{
					// Zeroing the handle right after FreeLibrary keeps any later path from freeing
					// it twice.
					Win32Dll.FreeLibrary(hModule);
					hModule = IntPtr.Zero;
				}
				disposed = true;
			}
		}
		#endregion
		#region Methods

		#region internal methods
		/// <summary>
		/// Loads the specified MAPI implementation.
		/// </summary>
		/// <param name="mapiDllPath">The path and filename of the MAPI library</param>
		internal void Load(string mapiDllPath)
		{
			// Environment variables are expanded first, so a path beginning with %SystemRoot%
			// resolves to the real Windows folder; WithAlteredSearchPath makes Windows look for
			// the DLL's own dependencies in that DLL's directory.
			hModule = Win32Dll.LoadLibraryEx(Environment.ExpandEnvironmentVariables(mapiDllPath), IntPtr.Zero, Win32Dll.LoadLibraryExFlags.WithAlteredSearchPath);
			if(hModule == IntPtr.Zero)
			{
				// The message and parameter name show the path as given, not the expanded form.
				throw new ArgumentException(string.Format("Could not load the MAPI implementation \"{0}\".", mapiDllPath),"mapiDllPath");
			}
		}
		/// <summary>
		/// Gets the set of MAPI features supported by the underlying implementation.
		/// </summary>
		/// <returns>The set of supported features</returns>
		protected abstract SupportedFeatures GetSupportedFeatures();

		#endregion
		#region ISimpleMAPI Members

		SupportedFeatures ISimpleMAPI.SupportedFeatures
		{
			// Asks the implementation on every read rather than caching the result.
			get { return GetSupportedFeatures(); }
		}
		string ISimpleMAPI.ClientApp
		{
			get { return clientApp;}
		}
		int ISimpleMAPI.MapiLogon(
			IntPtr hwnd,
			string profileName,
			string password,
			SMAPILogonFlags flags,
			ref IntPtr session)
		{
			// ApartmentState reports the COM apartment of the calling thread; only an STA caller
			// invokes the MAPI function on its own thread.
			if(Thread.CurrentThread.ApartmentState == System.Threading.ApartmentState.STA)
			{
				return mapiLogon(hwnd, profileName, password, flags, 0, ref session);
			}
			else
			{
				// EndInvoke takes session by ref, so the handle written by the logon on the other
				// thread is copied back into the caller's variable.
				return mapiLogon.EndInvoke(ref session, mapiLogon.BeginInvoke(hwnd, profileName, password, flags, 0, ref session, null, null));
			}
		}
	
		int ISimpleMAPI.MapiLogoff(
			IntPtr session,
			IntPtr hwnd)
		{
			if(Thread.CurrentThread.ApartmentState == System.Threading.ApartmentState.STA)
			{
				return mapiLogoff(session, hwnd, 0, 0);
			}
			else
			{
				// EndInvoke blocks until the call finishes and returns the MAPI status code
				// unchanged.
				return mapiLogoff.EndInvoke(mapiLogoff.BeginInvoke(session, hwnd, 0, 0, null, null));
			}
		}
		
		int ISimpleMAPI.MapiFindNext(
			IntPtr session,
			IntPtr wnd,
			string MessageDescType,
			string seedMessageDescID,
			SMAPIFindNextFlags flags,
			StringBuilder MessageDescID)
		{
			if(Thread.CurrentThread.ApartmentState == System.Threading.ApartmentState.STA)
			{
				return mapiFindNext(session, wnd, MessageDescType, seedMessageDescID, flags, 0, MessageDescID);
			}
			else
			{
				// The same StringBuilder object travels through BeginInvoke, so the found ID lands
				// in the caller's instance.
				return mapiFindNext.EndInvoke(
					mapiFindNext.BeginInvoke(session, wnd, MessageDescType, seedMessageDescID, flags, 0, MessageDescID, null, null));
			}
		}
		
		int ISimpleMAPI.MapiReadMail(
			IntPtr session,
			IntPtr wnd,
			string MessageDescID,
			SMAPIReadMailFlags flags,
			ref IntPtr ptrMessageDesc)
		{
			if(Thread.CurrentThread.ApartmentState == System.Threading.ApartmentState.STA)
			{
				return mapiReadMail(session, wnd, MessageDescID, flags, 0, ref ptrMessageDesc);
			}
			else
			{
				// As with logon, EndInvoke copies the message pointer back; that memory belongs to
				// MAPI and is released through MapiFreeBuffer.
				return mapiReadMail.EndInvoke(ref ptrMessageDesc, mapiReadMail.BeginInvoke(session, wnd, MessageDescID, flags, 0, ref ptrMessageDesc, null, null));
			}
		}
	
		int ISimpleMAPI.MapiDeleteMail(
			IntPtr session,
			IntPtr wnd,
			string lpszMessageDescID)
		{
			if(Thread.CurrentThread.ApartmentState == System.Threading.ApartmentState.STA)
			{
				return mapiDeleteMail(session, wnd, lpszMessageDescID, 0, 0);
			}
			else
			{
				return mapiDeleteMail.EndInvoke(mapiDeleteMail.BeginInvoke(session, wnd, lpszMessageDescID, 0, 0, null, null));
			}
		}
		
		int ISimpleMAPI.MapiSaveMail(
			IntPtr session,
			IntPtr wnd,
			IntPtr ptrMessageDesc,
			SMAPISaveMailFlags flags,
			StringBuilder MessageDescID)
		{
			if(Thread.CurrentThread.ApartmentState == System.Threading.ApartmentState.STA)
			{
				return mapiSaveMail(session, wnd, ptrMessageDesc, flags, 0, MessageDescID);
			}
			else
			{
				// The StringBuilder receives the ID of the saved message in the caller's instance,
				// just as in MapiFindNext.
				return mapiSaveMail.EndInvoke(mapiSaveMail.BeginInvoke(session, wnd, ptrMessageDesc, flags, 0, MessageDescID, null, null));
			}
		}
		
		int ISimpleMAPI.MapiSendDocuments(
			IntPtr wnd,
			string delimChar,
			string enclFullPaths,
			string enclFileNames)
		{
			// Unlike the methods above, this one and those below always call the delegate on the
			// caller's thread, whatever its apartment.
			return mapiSendDocuments(wnd, delimChar, enclFullPaths, enclFileNames, 0);
		}
		
		int ISimpleMAPI.MapiSendMail(
			IntPtr session,
			IntPtr wnd,
			IntPtr ptrMessageDesc,
			SMAPISendMailFlags flags)
		{
			return mapiSendMail(session, wnd, ptrMessageDesc, flags, 0);
		}
		
		int ISimpleMAPI.MapiResolveName(
			IntPtr session,
			IntPtr wnd,
			string name,
			SMAPIResolveNameFlags flags,
			out IntPtr ptrRecipDesc)
		{
			// The delegate assigns ptrRecipDesc as an out argument; on success it points to
			// MAPI-owned recipient data.
			return mapiResolveName(session, wnd, name, flags, 0, out ptrRecipDesc);
		}
		
		int ISimpleMAPI.MapiAddress(
			IntPtr session,
			IntPtr wnd,
			string caption,
			int nEditFields,
			string labels,
			int cntRecipients,
			IntPtr recipients,
			SMAPIAddressFlags flags,
			out int cntNewRecipients,
			out IntPtr newRecipients)
		{
			// On success newRecipients points to cntNewRecipients entries allocated by MAPI, which
			// are later released through MapiFreeBuffer.
			return mapiAddress(session, wnd, caption, nEditFields, labels, cntRecipients, recipients, flags, 0, out cntNewRecipients, out newRecipients);
		}
	
		int ISimpleMAPI.MapiDetails(
			IntPtr session,
			IntPtr wnd,
			IntPtr ptrRecipDesc,
			SMAPIDetailsFlags flags)
		{
			return mapiDetails(session, wnd, ptrRecipDesc, flags, 0);
		}
		
		int ISimpleMAPI.MapiFreeBuffer(
			IntPtr buf)
		{
			// Returns the MAPI status code from freeing buf.
			return mapiFreeBuffer(buf);
		}
		#endregion
		#endregion
	}
}
