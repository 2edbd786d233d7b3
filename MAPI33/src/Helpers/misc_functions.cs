using System;
using __MAPI33__INTERNALS__;
using MAPI33.MapiTypes;
using System.Runtime.Serialization;
using System.Reflection;
using System.Runtime.Remoting; 
using System.IO;
using MAPI33.MapiRestrictions;
using System.DirectoryServices;

using MAPI33.WellKnownValues;
using System.Security.Principal;
using System.Security.AccessControl;
using MAPI33.W2K.WindowsAuthorization;


#region Misc Functions
	namespace MAPI33.Helpers
	{

		/// <summary>
		/// Property helper methods
		/// </summary>
		public abstract partial class Property
		{
		
			// ---------------- Value manipulating methods ----------------------

			// Returns Value with a specific proptag from an array of Values
			/// <summary>
			/// Returns a Value with giver proptag from an array of Values
			/// </summary>
			/// <param name="Rows"></param>
			/// <param name="RowNumber"></param>
			/// <param name="Tag"></param>
			/// <returns></returns>
			public static Value FindProp ( Value[,] Rows, int RowNumber, Tags Tag ) 
			{

				if ( Rows == null )
					return null;

				int col = 0;
			
				// Columns are scanned in order and the first match wins. A RowNumber outside the
				// first dimension throws IndexOutOfRangeException.
				while ( col < Rows.GetLength(1) )
				{
					Value v = Rows[RowNumber, col] as Value;
					if ( v != null && v.PropTag  == Tag )
						return v;
					col++;
				}

				return null;

			}

			/// <summary>
			/// Returns a Value with given proptag from an array of Values
			/// </summary>
			/// <param name="Values"></param>
			/// <param name="Tag"></param>
			/// <returns></returns>
			public static Value FindProp ( Value[] Values, Tags Tag ) 
			{

				if ( Values == null )
					return null;

				int i = 0;
			
				// Returns the first entry with a matching tag. Null entries are skipped.
				while ( i < Values.Length )
				{
					Value v = Values[i] as Value;
					if ( v != null && v.PropTag  == Tag )
						return v;
					i++;
				}
				
				return null;
			}


			// ---------------- PropTag manipulationg methods -------------------



			/// <summary>
			/// Builds up a PropTag
			/// </summary>
			/// <param name="PropertyType"></param>
			/// <param name="PropertyID"></param>
			/// <returns></returns>
			public static Tags Tag(	TagTypes PropertyType, UInt16 PropertyID)
			{
				// The id goes in the high 16 bits and the type in the low 16. For example, id
				// 0x3001 with type 0x001F gives 0x3001001F.
				return (Tags)((PropertyID << 16) | ((UInt16)(PropertyType)));
			}


			/// <summary>
			/// Returns proptag's PropId
			/// </summary>
			/// <param name="PropertyTag"></param>
			/// <returns></returns>
			public static UInt16 Id( Tags PropertyTag)
			{
				// The inverse of Tag's id part. For example, 0x3001001F gives 0x3001.
				return (UInt16)((UInt32)PropertyTag >> 16);
			}


			/// <summary>
			/// Returns PropTag's type
			/// </summary>
			/// <param name="PropertyTag"></param>
			/// <returns></returns>
			public static TagTypes Type ( Tags PropertyTag ) 
			{
				// Keeps the low 16 bits. For example, 0x3001001F gives 0x001F.
				return (TagTypes) 	((UInt16)((UInt32)PropertyTag));
			}

			// ------------ Error manipulating methods --------------------------

			/// <summary>
			/// Returns the error of a Value
			/// </summary>
			/// <param name="Value"></param>
			/// <returns></returns>
			public static Error IfError( Value Value ) 
			{
				// Any non-error value, and null, both report Success.
				if ( Value != null && Property.Type(Value.PropTag) == TagTypes.TypeError )
					return ((MapiError)((Value)Value)).Value;
				return Error.Success;
			}
			
			// -------------- Miscellaneous manipulating methods ----------------

			/// <summary>
			/// Returns the first valid value in the list 
			/// </summary>
			/// <param name="Values"></param>
			/// <returns></returns>
			public static Value RFNEV ( params Value[] Values )
			{
				// Returns the first argument that is neither null nor an error value, or null if
				// there is none.
				if ( Values == null ) return null;
				for ( int i = 0 ; i < Values.Length ; i++ )
				{
					Value v = Values[i] as Value;
					if ( v != null && IfError(v) == Error.Success )
						return v;
				}
				
				return null;
			}

			
		} //EOC Property


		[Serializable]
		public sealed partial class MAPI33Exception:ApplicationException, ISerializable
		{
			MAPIERROR	MapiError;
			string		Target;
			
			public MethodBase TargetMethod
			{
				get
				{
					try
					{
						Type t;
						// Target is split at its last dot into a type name and a method name. For
						// example, "Ns.Type.Method" gives type "Ns.Type" and method "Method". Any
						// failure yields null.
						if ( Target != null && (t = Type.GetType(Path.GetFileNameWithoutExtension(Target))) != null)
							return t.GetMethod(Path.GetExtension(Target).Substring(1));
					}
					catch (Exception){}
					return null;
				}
			}

		} // EOC MAPI33Exception



		/// <summary>
		/// Active Directory helper methods
		/// </summary>
		public abstract partial class ActiveDirectory
		{
		
			/// <summary>
			/// Returns PDC 
			/// </summary>
			/// <returns>PDC</returns>
			public static string PDC ()
			{
				// With both arguments null, the lookup is left to the two-argument overload's
				// defaults.
				return ActiveDirectory.PDC(null,null);
			}

			/// <summary>
			/// Returns a domain controller 
			/// </summary>
			/// <returns>Domain Controller</returns>
			public static string AnyDC ()
			{
				return ActiveDirectory.AnyDC (null,null);
			}

			/// <summary>
			/// Returns an array of Exchange servers belonging to the administrative group
			/// in which user account resides
			/// </summary>
			/// <returns></returns>
			public static DirectoryEntry[] ExchangeServers ()
			{
				// All directory arguments are null and authentication is None, so the lookup
				// depends entirely on the full overload's defaults.
				return ActiveDirectory.ExchangeServers(null,null,null, AuthenticationTypes.None);
			}
		}
	} // eon MAPI33.Helpers


		

#endregion

namespace MAPI33.Helpers.EntryIds
{
	/// <summary>
	/// Entry ids of the message stores of a session.
	/// </summary>
	public abstract partial class Stores
	{
		/// <summary>
		/// Each method differs only in the restriction passed to Stores.Get. Default matches on the
		/// default-store flag, and the others match on the provider GUID.
		/// </summary>
		public static ENTRYID Default ( IMAPISession session )
		{
			return Stores.Get(session, new Compare(Tags.PR_DEFAULT_STORE, Compare.TYPES.Equal, new MapiBoolean(Tags.PR_DEFAULT_STORE, true)));
		}
		public static ENTRYID Private ( IMAPISession session )
		{
			 return Stores.Get(session, new Compare(Tags.PR_MDB_PROVIDER, Compare.TYPES.Equal, new MapiBinary(Tags.PR_MDB_PROVIDER, PR_MDB_PROVIDER.PrimaryUserGuid)));
		}	
		public static ENTRYID Public ( IMAPISession session )
		{
			return Stores.Get(session, new Compare(Tags.PR_MDB_PROVIDER, Compare.TYPES.Equal, new MapiBinary(Tags.PR_MDB_PROVIDER, PR_MDB_PROVIDER.PublicGuid)));
		}
		public static ENTRYID Personal ( IMAPISession session )
		{
			 return Stores.Get(session, new Compare(Tags.PR_MDB_PROVIDER, Compare.TYPES.Equal, new MapiBinary(Tags.PR_MDB_PROVIDER, PR_MDB_PROVIDER.PersonalGuid)));
		}
	} // EOC Store
}
