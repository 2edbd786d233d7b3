using System;
using __MAPI33__INTERNALS__;

namespace MAPI33.EDK
{

	/// <summary>
	/// RTF (Rich Text Format) helper functions
	/// </summary>
	public abstract partial class RTF
	{
		/// <summary>
		/// Several members share a value because they belong to different calls. Modify and
		/// RtfSyncRtfChanged are both 1, and RtfAppendEnd and RtfAppendPlainText are both 0. Flags
		/// from different groups should not be combined or compared against each other.
		/// </summary>
		[Flags()]
		public enum FLAGS:uint
		{
			None = 0,
			Modify = 1,
			SyncBodyChanged = 2,
			RtfSyncBodyChanged = 2,
			RtfSyncRtfChanged = 1,
			StoreUncompressedRtf = 0x8000,
			RtfAppendEnd = 0,
			RtfAppendBegin = 2,
			/// <summary>
			/// A zero-valued member cannot be tested with a bitwise AND. It means that the
			/// corresponding bit is absent.
			/// </summary>
			RtfAppendPlainText = 0,
			RtfAppendRtfText = 1
		}
		
		
		// RTFWinCPGFromCPG
		// WinCpidFromCpid
		// ----------------

		/// <summary>
		/// RtfWinCPGFromCPG /WinCpidFromCpid
		/// </summary>
		public static uint WinCpidFromCpid (uint cpid)
		{
			return EDKAPI.WinCpidFromCpid(cpid);
		}


		// RTFCharsetFromCPG
		// CharsetFromCpid
		// -----------------

		/// <summary>
		/// RtfCharsetFromCPG / CharsetFromCpid
		/// </summary>
		public static uint CharsetFromCpid (uint cpid)
		{
			return EDKAPI.CharsetFromCpid(cpid);
		}


		// RTFCPGFromCharSet
		// CpidFromCharset
		// ----------------

		/// <summary>
		/// RtfCPGFromCharSet / CpidFromCharset
		/// </summary>
		public static uint CpidFromCharset (uint charset)
		{
			return EDKAPI.CpidFromCharset(charset);
		}


		// RTFFontIDFromCharSet
		// FontIDFromCharset
		// -------------------

		/// <summary>
		/// RtfFontIDFromCharSet / FontIDFromCharset
		/// </summary>
		public static uint FontIDFromCharset (uint charset)
		{
			return EDKAPI.FontIDFromCharset(charset);
		}
	}

	/// <summary>
	/// STORAGE helper functions
	/// </summary>
	public abstract class STORAGE
	{
		/// <summary>
		/// StgCreateDocfileOnIMessage 
		/// </summary>
		[Flags()] public enum FLAGS:uint
		{
			Default = 0,
			IMSGNoISTGCommit = 1
		}


		/// <summary>
		/// IStorageOnIMessage PropAttributes
		/// </summary>
		[Flags()] public enum PropAttributes:uint
		{
			Mandatory		= 1,
			Readable		= 2,
			Writeable		= 4,
			NotPresent		= 8
		} 


		// GetAttribIMsgOnIStg
		// -------------------
		
		/// <summary>
		/// GetAttribIMsgOnIStg
		/// </summary>
		/// <param name="Message"></param>
		/// <param name="Tags"></param>
		/// <param name="PropAttrs"></param>
		/// <returns></returns>
		public static Error GetAttribIMsgOnIStg ( IMessage Message,
													Tags[] Tags,
													out STORAGE.PropAttributes[] PropAttrs)
		{
			// Marshaling in
			uint[] tags = new uint[Tags.Length];
			for ( int i = 0; i < Tags.Length ; i++ )
				tags[i] = (uint)Tags[i];
					
			// Call native function
			uint[] propattr;	
			// The tags are passed as raw uint values, in the same order as the input array.
			int retVal = EDKAPI.GetAttribIMsgOnIStg(((Unknown)Message).NATIVEOBJECT, (uint)tags.Length, tags, out propattr);
			
			// Marshaling out
			PropAttrs = null;
			// Attributes are copied out on success and on this warning result. On every other
			// result, PropAttrs is null.
			if ( retVal == 0 || retVal == MAPIConstants.MAPI_W_ERRORS_RETURNED )
			{
				PropAttrs = new PropAttributes[propattr.Length];
				for ( int i = 0 ; i < propattr.Length ; i++ )
					PropAttrs[i] = (PropAttributes)propattr[i];
			}
			
			// The native result is returned unchanged as an Error.
			return (Error)retVal;
		}

		
		// SetAttribIMsgOnIStg
		// -------------------
		
		/// <summary>
		/// SetAttribIMsgOnIStg
		/// </summary>
		/// <param name="Message"></param>
		/// <param name="Tags"></param>
		/// <param name="PropAttrs"></param>
		/// <param name="Problems"></param>
		/// <returns></returns>
		public static Error SetAttribIMsgOnIStg (	IMessage Message,
													Tags[] Tags,
													STORAGE.PropAttributes[] PropAttrs,
													out SPropProblem[] Problems ) 
		{


			// Marshaling in
			uint[] lpPropAttrs = null;
			// A null PropAttrs array is passed on as null.
			if ( PropAttrs != null )
			{
				lpPropAttrs = new uint[PropAttrs.Length];
				for ( int i = 0; i < PropAttrs.Length ; i++ )
					lpPropAttrs[i] = (uint)PropAttrs[i];
			}

			uint[] lpTags = null;
			if ( Tags != null )
			{
				lpTags = new uint[Tags.Length];
				for ( int i = 0; i < Tags.Length ; i++ )
					lpTags[i] = (uint)Tags[i];
			}

			// Call native function
			SPropProblem[] problems;

			// A null Tags array is passed as a count of zero with a null pointer.
			int retVal = EDKAPI.SetAttribIMsgOnIStg(((Unknown)Message).NATIVEOBJECT, (lpTags == null ? 0u : (uint)lpTags.Length), lpTags, lpPropAttrs, out problems);
			
			// Marshaling out
			Problems = problems;

			return (Error)retVal;
		}


		// CloseIMsgSession
		// ----------------

		/// <summary>
		/// CloseIMsgSession
		/// </summary>
		/// <param name="MsgSession"></param>
		public static unsafe void CloseIMsgSession (IntPtr MsgSession)
		{
			// The handle is passed to native code as is. This method does not check it.
			EDKAPI.CloseIMsgSession((void*)MsgSession);
		}


	} // End STORAGE


	/// <summary>
	/// TNEF helper functions
	/// </summary>
	public abstract class TNEF
	{

		
		[Flags()] public enum FLAGS:uint
		{
			Encode = 2,
			/// <summary>
			/// Decode is 0, so it can only be recognised as the absence of Encode and never by
			/// testing its bit.
			/// </summary>
			Decode = 0,
			ComponentEncoding = 0x80000000,
			BestData = 0x40000,
			Compatibility = 0x20000,
			Pure = 0x10000
		}
	}

}
