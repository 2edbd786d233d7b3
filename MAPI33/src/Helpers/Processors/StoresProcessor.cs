/*
 * Defines a store processor and the event data it carries. The event data is the parent session
 * and a set of session flags, added to the id and rows that are passed to the base. Both
 * constructors put PR_MEMBER_ENTRYID first in the tag list.
 */
namespace MAPI33.Helpers.Processors
{
	using System;

	using MAPI33.MapiRestrictions;
	using MAPI33.MapiTypes;

	using MAPISession = __MAPI33__INTERNALS__.MAPISession;

	[Serializable]
	public class ProcessStoreEventArgs : ProcessObjectEventArgs
	{
		public IMAPISession Parent;
		public MAPISession.FLAGS Flags;

		internal ProcessStoreEventArgs(IMAPISession parent, Value id, Value[,] rows, MAPISession.FLAGS flags) : base(id, rows)
		{
			Parent = parent;
			Flags = flags;
		}
	}

	public class StoresProcessor : Processor
	{
		private MAPISession.FLAGS Flags;

		public StoresProcessor(MAPISession.FLAGS Flags, Restriction restriction, Tags[] tags, params Processor[] processors) : base(restriction, processors)
		{
			int n, p;

			if (tags != null)
			{
				p = tags.Length;
			}
			else
			{
				p = 0;
			}
			// PR_MEMBER_ENTRYID takes slot 0 and the caller's tags move up by one; null tags give
			// a one-element array.
			this.tags = new Tags[p+1];
			this.tags[0] = Tags.PR_MEMBER_ENTRYID;
			for (n = 0; n < p; )
			{
				this.tags[n+1] = tags[n];
				n++;
			}
			this.Flags = Flags;
		}

		public StoresProcessor(Restriction restriction, Tags[] tags, params Processor[] processors) : base(restriction, processors)
		{
			int n, p;

			if (tags != null)
			{
				p = tags.Length;
			}
			else
			{
				p = 0;
			}
			this.tags = new Tags[p+1];
			this.tags[0] = Tags.PR_MEMBER_ENTRYID;
			for (n = 0; n < p; )
			{
				this.tags[n+1] = tags[n];
				n++;
			}
			// When the caller gives no flags, the default set is DefaultStore, BestAccess,
			// DeferredErrors, MdbOpenMsgNoBlock and MdbNoMail.
			Flags = MAPISession.FLAGS.DefaultStore | MAPISession.FLAGS.BestAccess | MAPISession.FLAGS.DeferredErrors | MAPISession.FLAGS.MdbOpenMsgNoBlock | MAPISession.FLAGS.MdbNoMail;
		}
	}
}
