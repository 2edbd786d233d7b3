/*
 * Provides store filters that turn into MAPI restrictions through implicit conversions, so an
 * instance can be passed anywhere a Restriction is expected. Public, Private, Personal and
 * Delegate each compare PR_MDB_PROVIDER with their own provider value. Default matches stores
 * whose PR_DEFAULT_STORE is true. In this file the name Guid refers to MapiBinary, not
 * System.Guid.
 */
namespace MAPI33.Helpers.Restrictions.Stores
{
	using System;
	using System.Text;

	using MAPI33.MapiRestrictions;
	using MAPI33.MapiTypes;
	using MAPI33.WellKnownValues;

	using Guid = MAPI33.MapiTypes.MapiBinary;

	[Serializable]
	public class Public
	{
		public Public()
		{
		}

		public static implicit operator Restriction(Public restriction)
		{
			Guid provider_guid = new Guid(Tags.PR_MDB_PROVIDER, PR_MDB_PROVIDER.PublicGuid);

			return new Compare(Tags.PR_MDB_PROVIDER, Compare.TYPES.Equal, provider_guid);
		}
	}

	[Serializable]
	public class Private
	{
		public Private()
		{
		}

		public static implicit operator Restriction(Private restriction)
		{
			Guid provider_guid = new Guid(Tags.PR_MDB_PROVIDER, PR_MDB_PROVIDER.PrimaryUserGuid);

			return new Compare(Tags.PR_MDB_PROVIDER, Compare.TYPES.Equal, provider_guid);
		}
	}

	[Serializable]
	public class Personal
	{
		private string FilePath;

		public Personal(string FilePath)
		{
			this.FilePath = FilePath;
		}

		public Personal()
		{
			FilePath = null;
		}

		/// <summary>
		/// With no path, the result is only the provider comparison. With a path, it is an And of
		/// that comparison and a substring match of the path's Encoding.Default bytes inside
		/// PR_MEMBER_ENTRYID. A store then matches only if its entry id contains the path in that
		/// encoding.
		/// </summary>
		public static implicit operator Restriction(Personal restriction)
		{
			Guid provider_guid = new Guid(Tags.PR_MDB_PROVIDER, PR_MDB_PROVIDER.PersonalGuid);
			Restriction provider = new Compare(Tags.PR_MDB_PROVIDER, Compare.TYPES.Equal, provider_guid);
			Restriction[] restrictions;

			if (restriction.FilePath == null)
			{
				return provider;
			}
			restrictions = new Restriction[2];
			restrictions[0] = provider;
			restrictions[1] = new Content(Content.TYPES.Substring, Tags.PR_MEMBER_ENTRYID, new MapiBinary(Tags.PR_MEMBER_ENTRYID, Encoding.Default.GetBytes(restriction.FilePath)));
			return new And(restrictions);
		}
	}

	[Serializable]
	public class Delegate
	{
		private string MailboxDn;

		public Delegate(string MailboxDn)
		{
			this.MailboxDn = MailboxDn;
		}

		public Delegate()
		{
			MailboxDn = null;
		}

		public static implicit operator Restriction(Delegate restriction)
		{
			Guid provider_guid = new Guid(Tags.PR_MDB_PROVIDER, PR_MDB_PROVIDER.DelegateGuid);

			return new Compare(Tags.PR_MDB_PROVIDER, Compare.TYPES.Equal, provider_guid);
		}
	}

	public class Default
	{
		public Default()
		{
		}

		public static implicit operator Restriction(Default restriction)
		{
			MapiBoolean Default_Profile = new MapiBoolean(Tags.PR_DEFAULT_STORE, true);

			return new Compare(Tags.PR_DEFAULT_STORE, Compare.TYPES.Equal, Default_Profile);
		}
	}
}
