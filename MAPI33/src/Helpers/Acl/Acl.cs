/*
 * Access-control types: MapiAce pairs a user DN with a rights value, and MapiAcl keeps entries in
 * a hashtable next to separate Default and Anonymous rights that start at, and reset to,
 * RightsNone.
 */
using System;
using System.Collections;
using System.DirectoryServices;
using MAPI33.WellKnownValues;

namespace MAPI33.Helpers.Acl
{
	public sealed class  AceNotFoundException : ApplicationException 
	{
		/// <summary>
		/// The constructor is internal, so only code in this assembly can raise this exception.
		/// </summary>
		internal AceNotFoundException()
		{}
	}

	///
	/// MAPI Access Control Entry
	/// 
	/// <summary>
	/// One ACcess Control Entry
	/// </summary>
	[Serializable]
	public sealed class MapiAce 
	{
		string _UserDn;
		PR_MEMBER_RIGHTS _Rights;

		/// <summary>
		/// Both parts are set only here; afterwards UserDn can only be read, while Rights can still
		/// be reassigned.
		/// </summary>
		internal MapiAce (string _UserDn, PR_MEMBER_RIGHTS _Rights)
		{
			this._UserDn = _UserDn;
			this._Rights = _Rights;
		}

		public string UserDn 
		{
			get {return _UserDn;}
		}

		public PR_MEMBER_RIGHTS Rights 
		{
			get {return _Rights;}
			set {_Rights = value;}
		}
	}


	///
	/// MAPI Access Control List
	/// 
	/// <summary>
	/// Access control list
	/// </summary>
	[Serializable]
	public sealed partial class MapiAcl : IEnumerable
	{
		Hashtable aces;

		public PR_MEMBER_RIGHTS Default;
		public PR_MEMBER_RIGHTS Anonymous;

		public MapiAcl ()
		{
			Default = PR_MEMBER_RIGHTS.RightsNone;
			Anonymous = PR_MEMBER_RIGHTS.RightsNone;
			aces = new Hashtable();
			if ( aces == null ) throw new OutOfMemoryException();
		}

		/// <summary>
		/// Returns the list to the state the constructor leaves: both shared rights at RightsNone
		/// and no entries.
		/// </summary>
		public void Clear ()
		{
			Default = PR_MEMBER_RIGHTS.RightsNone;
			Anonymous = PR_MEMBER_RIGHTS.RightsNone;
			aces.Clear();
		}
	}

}
