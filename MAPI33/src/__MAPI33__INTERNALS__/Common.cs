/*
 * Managed callback stubs that let native code call into managed implementations of the Exchange
 * content-import and hierarchy-import interfaces. Each constructor wraps one handler per slot in a
 * delegate, stores it in vmt under the slot number and passes it with Stub() to
 * EDKAPI.DispatchCallbackStub. When native code calls a slot, the stub converts the raw pointers
 * and counts into managed arrays, streams and values, calls the matching method on original cast
 * to the interface, and returns that method's Error as an int result. Any exception during
 * conversion or in the managed call is reported as E_FAIL.
 */
using System;
using System.Runtime.InteropServices;

namespace __MAPI33__INTERNALS__
{
	/// <summary>
	/// IExchangeImportContentsChanges 
	/// </summary>
	internal partial class ExchangeImportContentsChangesManagedStub : CallbackManagedStub
	{
		/// <summary>
		/// Generic COM failure HRESULT; it is protected so the IExchangeImportContentsChanges2 stub
		/// reuses it for its own failures.
		/// </summary>
		protected const int E_FAIL = unchecked((int)0x80004005);

		/// <summary>
		/// Slot numbers used as indexes into vmt and passed to DispatchCallbackStub; slot 1 holds
		/// the GetLastError handler, and the derived stub continues the numbering at 8 and 9.
		/// </summary>
		private const int EXCHANGEIMPORTCONTENTSCHANGES_GETLASTERROR = 1;
		private const int EXCHANGEIMPORTCONTENTSCHANGES_CONFIG = 2;
		private const int EXCHANGEIMPORTCONTENTSCHANGES_UPDATESTATE = 3;
		private const int EXCHANGEIMPORTCONTENTSCHANGES_IMPORTMESSAGECHANGE = 4;
		private const int EXCHANGEIMPORTCONTENTSCHANGES_IMPORTMESSAGEDELETION = 5;
		private const int EXCHANGEIMPORTCONTENTSCHANGES_IMPORTPERUSERREADSTATECHANGE = 6;
		private const int EXCHANGEIMPORTCONTENTSCHANGES_IMPORTMESSAGEMOVE = 7;

		/// <summary>
		/// Wraps the incoming native stream pointer, if there is one, and hands it to Config; a
		/// null pointer reaches Config as a null stream.
		/// </summary>
		protected unsafe int ConfigStub ( IStream* lpStream,
										 [MarshalAs(UnmanagedType.U4)] uint ulFlags)
		{
			MAPI33.IStream s = null;
			int retVal;
			
			try
			{
				if ( lpStream != null )
					s = new MAPI33.IStream(lpStream); 
	
				// The Error returned by the managed call is cast to uint and then to int, keeping
				// its 32-bit pattern; for example 0x80004005 becomes the negative int -2147467259.
				// If original does not implement the interface, the as-cast yields null, the call
				// throws, and the catch reports E_FAIL.
				retVal =  (int)(uint)(original as MAPI33.IIExchangeImportContentsChanges).Config(s);

			}
			catch (Exception)
			{
				retVal = E_FAIL;
			}
			finally
			{
				// The wrapper's finalizer is suppressed on every path, whether Config returned or
				// threw.
				if ( s != null ) GC.SuppressFinalize(s);
			}

			return retVal;
		}

		/// <summary>
		/// Same pattern as ConfigStub, forwarding the wrapped stream to UpdateState.
		/// </summary>
		protected unsafe int UpdateStateStub ( IStream* lpStream)
		{
			MAPI33.IStream s = null;
			int retVal;

			try
			{
				if ( lpStream != null )
					s = new MAPI33.IStream(lpStream); 
	
				retVal = (int)(uint)(original as MAPI33.IIExchangeImportContentsChanges).UpdateState(s);
			
			}
			catch (Exception)
			{
				retVal = E_FAIL;
			}
			finally
			{
				if ( s != null ) GC.SuppressFinalize(s);
			}

			return retVal;
		}

		/// <summary>
		/// Builds a managed copy of cpvalChanges property values from ppvalChanges, calls
		/// ImportMessageChange, and writes any message it returns back through lppmessage. A null
		/// ppvalChanges reaches the managed method as a null array, while a non-null pointer with a
		/// count of 0 gives an empty array.
		/// </summary>
		protected unsafe int ImportMessageChangeStub (	[MarshalAs(UnmanagedType.U4)] uint cpvalChanges,
														_SPropValue* ppvalChanges,
														[MarshalAs(UnmanagedType.U4)] uint ulFlags,
														IMessage ** lppmessage)
		{
			MAPI33.MapiTypes.Value[] Values = null;	
			MAPI33.IMessage message  = null;
			int retVal;

			try
			{
				if ( ppvalChanges != null )
				{
					Values = new MAPI33.MapiTypes.Value[cpvalChanges];
					if ( Values == null ) throw new OutOfMemoryException();

					for ( uint i = 0 ; i < cpvalChanges ; i++ )
						Values[i] = EDKAPI.ToValue(&(ppvalChanges[i])); 
				}

				*lppmessage = null;	

				// The out slot was cleared just above, so the native caller sees null unless the
				// managed call hands back a message.
				retVal = (int)(uint)(original as MAPI33.IIExchangeImportContentsChanges).ImportMessageChange(Values, (MAPI33.IIExchangeImportContentsChanges.FLAGS)ulFlags, out message); 
			
			}
			catch (Exception)
			{
				retVal = E_FAIL;
			}
			finally
			{
				// Runs even after an exception: any message the managed code produced is returned
				// through lppmessage regardless of retVal, with its native pointer taken from
				// NATIVEOBJECT before the managed wrapper is disposed.
				if ( message != null )
				{
					*lppmessage = (IMessage *)message.NATIVEOBJECT.ToPointer();
					((MAPI33.Unknown)message).Dispose();
				}
			}

			return retVal;
		}

		protected unsafe int ImportPerUserReadStateChangeStub (   [MarshalAs(UnmanagedType.U4)] uint cElements,
			_ReadState * lpReadState)
		{
			// ReadStates stays null when lpReadState is null, whatever cElements says.
			MAPI33.READSTATE[] ReadStates = null;	
			int retVal;

			try 
			{			
				if ( lpReadState != null )
				{

					ReadStates = new MAPI33.READSTATE[cElements] ;
					for ( uint i = 0 ; i < cElements ; i++)
					{
						ReadStates[i] = new MAPI33.READSTATE();
						if ( ReadStates[i] == null ) throw new System.OutOfMemoryException();
						// Records are read at the stride of the native record type. For example,
						// element 2 starts 2 * sizeof(_ReadState) bytes past lpReadState.
						_ReadState * pReadState = lpReadState + i;
						ReadStates[i].Flags = (MAPI33.READSTATE.SYNC)pReadState->ulFlags; 
						// A record whose pbSourceKey is null gets a null SourceKey; otherwise
						// cbSourceKey bytes are copied, so a size of 0 gives an empty array.
						ReadStates[i].SourceKey = null;

						if ( pReadState->pbSourceKey != null)
						{
							ReadStates[i].SourceKey = new byte[pReadState->cbSourceKey];
							if ( ReadStates[i].SourceKey == null ) throw new System.OutOfMemoryException();
							System.Runtime.InteropServices.Marshal.Copy((System.IntPtr)pReadState->pbSourceKey, ReadStates[i].SourceKey, 0, (int)pReadState->cbSourceKey );
						}



					}
					

				}

				// This stub creates no wrapper objects, so nothing is released after the call; a
				// failure in any copy above skips the managed call and returns E_FAIL.
				retVal =  (int)(uint)(original as MAPI33.IIExchangeImportContentsChanges).ImportPerUserReadStateChange(ReadStates);
				
			}
			catch (Exception)
			{
				retVal = E_FAIL;
			}
			
			return retVal;
		}

		/// <summary>
		/// Copies each of the five native buffers into its own managed array before calling
		/// ImportMessageMove. Every buffer follows the same rule: a null pointer gives null, a
		/// non-null pointer with size 0 gives an empty array, and otherwise exactly the given
		/// number of bytes is copied.
		/// </summary>
		protected unsafe int ImportMessageMoveStub ( 
			[MarshalAs(UnmanagedType.U4)] uint cbSourceKeySrcFolder,
			byte * pbSourceKeySrcFolder,
			[MarshalAs(UnmanagedType.U4)] uint cbSourceKeySrcMessage,
			byte * pbSourceKeySrcMessage,
			[MarshalAs(UnmanagedType.U4)] uint cbPCLMessage,
			byte * pbPCLMessage,
			[MarshalAs(UnmanagedType.U4)] uint cbSourceKeyDestMessage,
			byte * pbSourceKeyDestMessage,
			[MarshalAs(UnmanagedType.U4)] uint cbChangeNumDestMessage,
			byte * pbChangeNumDestMessage)
		{	
			byte[] SourceKeySrcFolder = null;
			byte[] SourceKeySrcMessage = null;
			byte[] PCLMessage = null;
			byte[] SourceKeyDestMessage  = null;
			byte[] ChangeNumDestMessage = null;
			
			int retVal;

			try 
			{
				
				// Any exception from an allocation or copy is caught below and returned as E_FAIL,
				// and ImportMessageMove is then not called.
				if ( pbSourceKeySrcFolder != null )
				{
					SourceKeySrcFolder = new byte[cbSourceKeySrcFolder];
					if ( SourceKeySrcFolder == null ) throw new OutOfMemoryException();
					System.Runtime.InteropServices.Marshal.Copy((System.IntPtr)pbSourceKeySrcFolder, SourceKeySrcFolder, 0, (int)cbSourceKeySrcFolder);
				}
				
				if ( pbSourceKeySrcMessage != null )
				{
					SourceKeySrcMessage = new byte[cbSourceKeySrcMessage];
					if ( SourceKeySrcMessage == null ) throw new OutOfMemoryException();
					System.Runtime.InteropServices.Marshal.Copy((System.IntPtr)pbSourceKeySrcMessage, SourceKeySrcMessage, 0, (int)cbSourceKeySrcMessage);
				}

				if ( pbPCLMessage != null )
				{
					PCLMessage = new byte[cbPCLMessage];
					if ( PCLMessage == null ) throw new OutOfMemoryException();
					System.Runtime.InteropServices.Marshal.Copy((System.IntPtr)pbPCLMessage, PCLMessage, 0, (int)cbPCLMessage);
				} 

				if ( pbSourceKeyDestMessage != null )
				{
					SourceKeyDestMessage = new byte[cbSourceKeyDestMessage];
					if ( SourceKeyDestMessage == null ) throw new OutOfMemoryException();
					System.Runtime.InteropServices.Marshal.Copy((System.IntPtr)pbSourceKeyDestMessage, SourceKeyDestMessage, 0, (int)cbSourceKeyDestMessage);
				}

				if ( pbChangeNumDestMessage != null )
				{
					ChangeNumDestMessage = new byte[cbChangeNumDestMessage];
					if ( ChangeNumDestMessage == null ) throw new OutOfMemoryException();
					System.Runtime.InteropServices.Marshal.Copy((System.IntPtr)pbChangeNumDestMessage, ChangeNumDestMessage, 0, (int)cbChangeNumDestMessage);
				}

				// Arguments keep the native order: source folder key, source message key, PCL,
				// destination message key, destination change number.
				retVal = (int)(uint)(original as MAPI33.IIExchangeImportContentsChanges).ImportMessageMove (
					SourceKeySrcFolder,
					SourceKeySrcMessage,
					PCLMessage,
					SourceKeyDestMessage,
					ChangeNumDestMessage);

			}
			catch (Exception)
			{
				retVal = E_FAIL;	
			}

			return retVal;
		}

		/// <summary>
		/// Fills slots 1 through 7 in order, each time keeping the delegate in vmt and passing that
		/// stored delegate, with the slot number and Stub(), to EDKAPI.DispatchCallbackStub.
		/// </summary>
		internal unsafe ExchangeImportContentsChangesManagedStub (object orig) : base(orig) 
		{
			ExchangeImportContentsChangesGetLastErrorDelegate pfngetlasterror = new ExchangeImportContentsChangesGetLastErrorDelegate ( GetLastErrorStub );
			// Keeping the delegate in vmt gives the stub object a reference to it for as long as
			// the stub itself is reachable.
			vmt[EXCHANGEIMPORTCONTENTSCHANGES_GETLASTERROR] = pfngetlasterror;
			EDKAPI.DispatchCallbackStub ( Stub(), EXCHANGEIMPORTCONTENTSCHANGES_GETLASTERROR, vmt[EXCHANGEIMPORTCONTENTSCHANGES_GETLASTERROR]);
			
			ExchangeImportContentsChangesConfigDelegate pfnconfig = new ExchangeImportContentsChangesConfigDelegate(ConfigStub);
			vmt[EXCHANGEIMPORTCONTENTSCHANGES_CONFIG] = pfnconfig;
			EDKAPI.DispatchCallbackStub ( Stub(), EXCHANGEIMPORTCONTENTSCHANGES_CONFIG, vmt[EXCHANGEIMPORTCONTENTSCHANGES_CONFIG]);

			ExchangeImportContentsChangesUpdateStateDelegate pfnupdatestate = new ExchangeImportContentsChangesUpdateStateDelegate(UpdateStateStub);
			vmt[EXCHANGEIMPORTCONTENTSCHANGES_UPDATESTATE] = pfnupdatestate;
			EDKAPI.DispatchCallbackStub ( Stub(), EXCHANGEIMPORTCONTENTSCHANGES_UPDATESTATE, vmt[EXCHANGEIMPORTCONTENTSCHANGES_UPDATESTATE]);

			ExchangeImportContentsChangesImportMessageChangeDelegate pfnimportmessagechange = new ExchangeImportContentsChangesImportMessageChangeDelegate(ImportMessageChangeStub);
			vmt[EXCHANGEIMPORTCONTENTSCHANGES_IMPORTMESSAGECHANGE] = pfnimportmessagechange;
			EDKAPI.DispatchCallbackStub ( Stub(), EXCHANGEIMPORTCONTENTSCHANGES_IMPORTMESSAGECHANGE, vmt[EXCHANGEIMPORTCONTENTSCHANGES_IMPORTMESSAGECHANGE]);

			ExchangeImportContentsChangesImportMessageDeletionDelegate pfnimportmessagedeletion = new ExchangeImportContentsChangesImportMessageDeletionDelegate(ImportMessageDeletionStub);
			vmt[EXCHANGEIMPORTCONTENTSCHANGES_IMPORTMESSAGEDELETION] = pfnimportmessagedeletion;
			EDKAPI.DispatchCallbackStub ( Stub(), EXCHANGEIMPORTCONTENTSCHANGES_IMPORTMESSAGEDELETION, vmt[EXCHANGEIMPORTCONTENTSCHANGES_IMPORTMESSAGEDELETION]);

			ExchangeImportContentsChangesImportPerUserReadStateChangeDelegate pfnimportperusereadstatechange = new ExchangeImportContentsChangesImportPerUserReadStateChangeDelegate(ImportPerUserReadStateChangeStub);
			vmt[EXCHANGEIMPORTCONTENTSCHANGES_IMPORTPERUSERREADSTATECHANGE] = pfnimportperusereadstatechange;
			EDKAPI.DispatchCallbackStub ( Stub(), EXCHANGEIMPORTCONTENTSCHANGES_IMPORTPERUSERREADSTATECHANGE, vmt[EXCHANGEIMPORTCONTENTSCHANGES_IMPORTPERUSERREADSTATECHANGE]);

			ExchangeImportContentsChangesImportMessageMoveDelegate pfnimportmessagemove = new ExchangeImportContentsChangesImportMessageMoveDelegate(ImportMessageMoveStub);
			vmt[EXCHANGEIMPORTCONTENTSCHANGES_IMPORTMESSAGEMOVE] = pfnimportmessagemove;
			EDKAPI.DispatchCallbackStub ( Stub(), EXCHANGEIMPORTCONTENTSCHANGES_IMPORTMESSAGEMOVE, vmt[EXCHANGEIMPORTCONTENTSCHANGES_IMPORTMESSAGEMOVE]);
			
		}
		
	}

	/// <summary>
	/// IExchangeImportContentsChanges2
	/// </summary>
	internal class ExchangeImportContentsChanges2ManagedStub : ExchangeImportContentsChangesManagedStub
	{
		/// <summary>
		/// Slots 8 and 9 extend the numbering of the base stub; the base constructor runs first, so
		/// slots 1 to 7 are already filled when these are added.
		/// </summary>
		private const int EXCHANGEIMPORTCONTENTSCHANGES2_CONFIGFORCONVERSIONSTREAM = 8;
		private const int EXCHANGEIMPORTCONTENTSCHANGES2_IMPORTMESSAGECHANGEASASTREAM = 9;

		/// <summary>
		/// Like ConfigStub, but also converts cValuesConversion property values from
		/// lpPropArrayConversion and passes ulFlags through as
		/// IIExchangeImportContentsChanges.FLAGS; a null property pointer yields a null Values
		/// array.
		/// </summary>
		protected unsafe int ConfigForConversionStream ( IStream* lpStream,
														[MarshalAs(UnmanagedType.U4)] uint ulFlags,
														[MarshalAs(UnmanagedType.U4)] uint cValuesConversion,
														_SPropValue* lpPropArrayConversion)
		{

			MAPI33.IStream s = null;
			MAPI33.MapiTypes.Value[] Values = null;
			int retVal;

			try 
			{
				if ( lpStream != null )
					s = new MAPI33.IStream(lpStream); 

				if ( lpPropArrayConversion != null )
				{
					Values = new MAPI33.MapiTypes.Value[cValuesConversion];
					for ( uint i = 0 ; i < cValuesConversion ; i++ )
						Values[i] = EDKAPI.ToValue(&(lpPropArrayConversion[i])); 
				}

				retVal =  (int)(uint)(original as MAPI33.IIExchangeImportContentsChanges2).ConfigForConversionStream(
					s,
					(MAPI33.IIExchangeImportContentsChanges.FLAGS)ulFlags, 
					Values);

			}
			catch (Exception)
			{
				retVal = E_FAIL;
			}
			finally
			{
				// Suppressed on every path, as in the base stub's ConfigStub.
				if ( s != null ) GC.SuppressFinalize(s);
			}

			return retVal;

		}

		/// <summary>
		/// Mirrors ImportMessageChangeStub but returns a stream: lppstream is cleared before the
		/// managed call, and any stream the managed code returns is written back in the finally
		/// block from its NATIVEOBJECT before the wrapper is disposed, even when retVal reports a
		/// failure.
		/// </summary>
		protected unsafe int ImportMessageChangeAsAStream (	[MarshalAs(UnmanagedType.U4)] uint cpvalChanges,
															_SPropValue* ppvalChanges,
															[MarshalAs(UnmanagedType.U4)] uint ulFlags,
															IStream ** lppstream)
		{
			MAPI33.MapiTypes.Value[] Values	= null;
			MAPI33.IStream stream			= null;
			int retVal;

			try 
			{
				if ( ppvalChanges != null )
				{
					Values = new MAPI33.MapiTypes.Value[cpvalChanges];
					if ( Values == null ) throw new OutOfMemoryException();
					for ( uint i = 0 ; i < cpvalChanges ; i++ )
						Values[i] = EDKAPI.ToValue(&(ppvalChanges[i])); 
				}


				*lppstream = null;	
				retVal = (int)(uint)(original as MAPI33.IIExchangeImportContentsChanges2).ImportMessageChangeAsAStream(Values, (MAPI33.IIExchangeImportContentsChanges.FLAGS)ulFlags, out stream);
				
			}
			catch (Exception)
			{
				retVal = E_FAIL;	
			}
			finally 
			{
				if ( stream != null )
				{
					*lppstream = (IStream *)stream.NATIVEOBJECT.ToPointer();
					((MAPI33.Unknown)stream).Dispose();

				}
			}

			return retVal;
		}

		/// <summary>
		/// The base constructor has already filled slots 1 to 7; this adds only the two slots of
		/// the second interface, with the same store-then-dispatch sequence.
		/// </summary>
		internal unsafe ExchangeImportContentsChanges2ManagedStub (object orig) : base(orig) 
		{
			ExchangeImportContentsChanges2ConfigForConversionStreamDelegate pfnconfigforconversionstream = new ExchangeImportContentsChanges2ConfigForConversionStreamDelegate(ConfigForConversionStream);
			vmt[EXCHANGEIMPORTCONTENTSCHANGES2_CONFIGFORCONVERSIONSTREAM] = pfnconfigforconversionstream;
			EDKAPI.DispatchCallbackStub ( Stub(), EXCHANGEIMPORTCONTENTSCHANGES2_CONFIGFORCONVERSIONSTREAM, vmt[EXCHANGEIMPORTCONTENTSCHANGES2_CONFIGFORCONVERSIONSTREAM]);

			ExchangeImportContentsChanges2ImportMessageChangeAsAStreamDelegate pfnimportmessagechangeasastream = new ExchangeImportContentsChanges2ImportMessageChangeAsAStreamDelegate(ImportMessageChangeAsAStream);
			vmt[EXCHANGEIMPORTCONTENTSCHANGES2_IMPORTMESSAGECHANGEASASTREAM] = pfnimportmessagechangeasastream;
			EDKAPI.DispatchCallbackStub ( Stub(), EXCHANGEIMPORTCONTENTSCHANGES2_IMPORTMESSAGECHANGEASASTREAM, vmt[EXCHANGEIMPORTCONTENTSCHANGES2_IMPORTMESSAGECHANGEASASTREAM]);

		}

	
	}

	/// <summary>
	/// IExchangeImportHierarchyChanges
	/// </summary>
	internal partial class ExchangeImportHierarchyChangesManagedStub : CallbackManagedStub
	{
		/// <summary>
		/// This class derives from CallbackManagedStub rather than the content-changes stub, so it
		/// declares its own copy of the failure code.
		/// </summary>
		private const int E_FAIL = unchecked((int)0x80004005);

		/// <summary>
		/// Slots 1 to 5 for the hierarchy interface, numbered the same way as the first five
		/// content-change slots.
		/// </summary>
		private const int EXCHANGEIMPORTHIERARCHYCHANGES_GETLASTERROR = 1;
		private const int EXCHANGEIMPORTHIERARCHYCHANGES_CONFIG = 2;
		private const int EXCHANGEIMPORTHIERARCHYCHANGES_UPDATESTATE = 3;
		private const int EXCHANGEIMPORTHIERARCHYCHANGES_IMPORTFOLDERCHANGE = 4;
		private const int EXCHANGEIMPORTHIERARCHYCHANGES_IMPORTFOLDERDELETION = 5;

		/// <summary>
		/// Same conversion and error handling as the content-changes ConfigStub, but calls Config
		/// on the hierarchy interface.
		/// </summary>
		protected unsafe int ConfigStub ( IStream* lpStream,
										  [MarshalAs(UnmanagedType.U4)] uint ulFlags)
		{
			MAPI33.IStream s = null;
			int retVal;
			
			try
			{
				if ( lpStream != null )
					s = new MAPI33.IStream(lpStream); 
	
				retVal = (int)(uint)(original as MAPI33.IIExchangeImportHierarchyChanges).Config(s);
			
			}
			catch (Exception)
			{
				retVal = E_FAIL;	
			}
			finally
			{
				if ( s != null ) GC.SuppressFinalize(s);
			}

			return retVal;
		}

		/// <summary>
		/// Wraps the stream and calls UpdateState on the hierarchy interface; the wrapper's
		/// finalizer is suppressed whether or not the call throws.
		/// </summary>
		protected unsafe int UpdateStateStub ( IStream* lpStream)
		{
			MAPI33.IStream s = null;
			int retVal;

			try
			{
				if ( lpStream != null )
					s = new MAPI33.IStream(lpStream); 
	
				retVal =  (int)(uint)(original as MAPI33.IIExchangeImportHierarchyChanges).UpdateState(s);
			}
			catch (Exception)
			{
				retVal = E_FAIL;	
			}
			finally
			{
				if ( s != null ) GC.SuppressFinalize(s);
			}

			return retVal;
		}

		/// <summary>
		/// Converts the folder's property values the same way as message changes: a null
		/// ppvalChanges passes a null array, and a conversion failure returns E_FAIL without
		/// calling ImportFolderChange. Unlike the message case, nothing is handed back to the
		/// caller.
		/// </summary>
		protected unsafe int ImportFolderChangeStub ([MarshalAs(UnmanagedType.U4)] uint cpvalChanges,
														_SPropValue* ppvalChanges)
		{
			MAPI33.MapiTypes.Value[] Values	= null;	
			int retVal;

			try
			{
				if ( ppvalChanges != null )
				{
					Values = new MAPI33.MapiTypes.Value[cpvalChanges];
					if ( Values == null ) throw new OutOfMemoryException();

					for ( uint i = 0 ; i < cpvalChanges ; i++ )
						Values[i] = EDKAPI.ToValue(&(ppvalChanges[i])); 
				}

				retVal = (int)(uint)(original as MAPI33.IIExchangeImportHierarchyChanges).ImportFolderChange(Values); 
			}
			catch (Exception)
			{
				retVal = E_FAIL;
			}

			return retVal;
		}

		/// <summary>
		/// Fills slots 1 to 5 in order, storing each delegate in vmt before passing it with its
		/// slot number and Stub() to EDKAPI.DispatchCallbackStub.
		/// </summary>
		internal unsafe ExchangeImportHierarchyChangesManagedStub (object orig) : base(orig) 
		{
			ExchangeImportHierarchyChangesGetLastErrorDelegate pfngetlasterror = new ExchangeImportHierarchyChangesGetLastErrorDelegate ( GetLastErrorStub );
			vmt[EXCHANGEIMPORTHIERARCHYCHANGES_GETLASTERROR] = pfngetlasterror;
			EDKAPI.DispatchCallbackStub ( Stub(), EXCHANGEIMPORTHIERARCHYCHANGES_GETLASTERROR, vmt[EXCHANGEIMPORTHIERARCHYCHANGES_GETLASTERROR]);
			
			ExchangeImportHierarchyChangesConfigDelegate pfnconfig = new ExchangeImportHierarchyChangesConfigDelegate ( ConfigStub );
			vmt[EXCHANGEIMPORTHIERARCHYCHANGES_CONFIG] = pfnconfig;
			EDKAPI.DispatchCallbackStub ( Stub(), EXCHANGEIMPORTHIERARCHYCHANGES_CONFIG, vmt[EXCHANGEIMPORTHIERARCHYCHANGES_CONFIG]);

			ExchangeImportHierarchyChangesUpdateStateDelegate pfnupdatestate = new ExchangeImportHierarchyChangesUpdateStateDelegate(UpdateStateStub);
			vmt[EXCHANGEIMPORTHIERARCHYCHANGES_UPDATESTATE] = pfnupdatestate;
			EDKAPI.DispatchCallbackStub ( Stub(), EXCHANGEIMPORTHIERARCHYCHANGES_UPDATESTATE, vmt[EXCHANGEIMPORTHIERARCHYCHANGES_UPDATESTATE]);

			ExchangeImportHierarchyChangesImportFolderChangeDelegate pfnimportfolderchange = new ExchangeImportHierarchyChangesImportFolderChangeDelegate(ImportFolderChangeStub);
			vmt[EXCHANGEIMPORTHIERARCHYCHANGES_IMPORTFOLDERCHANGE] = pfnimportfolderchange;
			EDKAPI.DispatchCallbackStub ( Stub(), EXCHANGEIMPORTHIERARCHYCHANGES_IMPORTFOLDERCHANGE, vmt[EXCHANGEIMPORTHIERARCHYCHANGES_IMPORTFOLDERCHANGE]);

			ExchangeImportHierarchyChangesImportFolderDeletionDelegate pfnimportfolderdeletion = new ExchangeImportHierarchyChangesImportFolderDeletionDelegate(ImportFolderDeletionStub);
			vmt[EXCHANGEIMPORTHIERARCHYCHANGES_IMPORTFOLDERDELETION] = pfnimportfolderdeletion;
			EDKAPI.DispatchCallbackStub ( Stub(), EXCHANGEIMPORTHIERARCHYCHANGES_IMPORTFOLDERDELETION, vmt[EXCHANGEIMPORTHIERARCHYCHANGES_IMPORTFOLDERDELETION]);
			
		}
		
	}
	
}
