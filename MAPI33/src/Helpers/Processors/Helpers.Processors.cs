/*
 * Defines a tree of Processor objects, with one subclass per kind of MAPI container: folders,
 * messages, attachments, recipients, address book folders and mailboxes. Event-argument classes
 * carry an object's Id, its property values and its parent. The base Processor constructor links
 * each non-null child to its parent. Each subclass constructor then builds its tag list, with its
 * own fixed tags first and the caller's tags after them. Subscribers receive these arguments
 * through the ProcessObject event, and the nested SkipObjectException and StopProcessingException
 * give them exceptions to throw.
 */
namespace MAPI33.Helpers.Processors
{
	using System;
	using System.Runtime.InteropServices;
	using System.Collections;
	using MAPI33.Utilities;
	using MAPI33.SmartEnums;
	using MAPI33.MsiTypes;
	using MAPI33.StructsClasses;
	/// <summary>
	/// Holds the property values for one object. Only row 0 of the two-dimensional rows array is
	/// kept, one value per column.
	/// </summary>
	[Serializable()]
	public class ProcessObjectEventArgs : EventArgs, IEnumerable
	{
		private MapiTypes.Value[] Props;
		public MapiTypes.Value Id;
		/// <summary>
		/// Props gets one slot per column, GetLength(1). A null rows gives an empty Props rather
		/// than null, so Count and enumeration still work. Example: a 1×4 rows yields Props of
		/// length 4 holding rows[0,0] to rows[0,3].
		/// </summary>
		internal ProcessObjectEventArgs(MapiTypes.Value id, MapiTypes.Value[,] rows)
		{
			this.Id = id;
			int iRows;
			if (rows == null)
			{
				iRows = 0;
			}
			else
			{
				iRows = rows.GetLength(1);
			}
			this.Props = new MapiTypes.Value[iRows];
			int i = 0;
			if (rows != null)
			{
				while (i < rows.GetLength(1))
				{
					this.Props[i] = (rows[0, i] as MapiTypes.Value);
					i++;
				}
			}
		}
		/// <summary>
		/// Marshals the result as a one-byte boolean. Property.FindProp searches Props, and a null
		/// result means the tag is absent.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public bool Contains(Tags tag)
		{
			return Property.FindProp(this.Props, tag) != null;
		}
		public int Count
		{
			get
			{
				return this.Props.Length;
			}
		}
		public virtual IEnumerator GetEnumerator()
		{
			return this.Props.GetEnumerator();
		}
	}
	/// <summary>
	/// Base of the processor tree: holds the parent link, the child processors, the restriction and
	/// the tag list that subclasses fill.
	/// </summary>
	public abstract class Processor
	{
		protected Processor _parent;
		protected Processor[] children;
		protected MapiRestrictions.Restriction restriction;
		protected Tags[] tags;
		/// <summary>
		/// Raises ProcessObject only when at least one handler is attached; with none, the call
		/// does nothing.
		/// </summary>
		protected void OnProcessObject(object sender, MAPI33.Helpers.Processors.ProcessObjectEventArgs args)
		{
			if (this.ProcessObject != null)
			{
				this.ProcessObject(sender, args);
			}
		}
		public event MAPI33.Helpers.Processors.Processor.ProcessObjectEventHandler ProcessObject;
		/// <summary>
		/// Null entries in processors are dropped, and each kept child gets its _parent set to
		/// this. A child passed to two parents keeps the last one, and a child passed twice appears
		/// twice in children. tags stays null until a subclass constructor assigns it.
		/// </summary>
		protected Processor(MapiRestrictions.Restriction restriction, params Processor[] processors)
		{
			ArrayList myprocessors = new ArrayList();
			int i = 0;
			if (processors != null)
			{
				while (i < processors.Length)
				{
					if (processors[i] != null)
					{
						myprocessors.Add(processors[i]);
						processors[i]._parent = this;
					}
					i++;
				}
			}
			this.children = (Processor[])(myprocessors.ToArray(typeof(Processor)));
			this.restriction = restriction;
			this.tags = null;
		}
		[Serializable()]
		public delegate void ProcessObjectEventHandler(object sender, MAPI33.Helpers.Processors.ProcessObjectEventArgs args);
		/// <summary>
		/// Carries the handler's chosen SkipType; Type is internal, so only this assembly can read
		/// it.
		/// </summary>
		public sealed class SkipObjectException : System.Exception
		{
			internal MAPI33.Helpers.Processors.Processor.SkipObjectException.SkipType Type;
			/// <summary>
			/// SkipCurrentObject and SkipCurrentFolderOnly both have the value 0, so a check on
			/// Type cannot tell them apart. Only SkipCurrentFolderAndAllSubfolders, 1, is distinct.
			/// </summary>
			public enum SkipType
			{
				SkipCurrentFolderAndAllSubfolders = 1,
				SkipCurrentObject = 0,
				SkipCurrentFolderOnly = 0
			}
			public SkipObjectException(MAPI33.Helpers.Processors.Processor.SkipObjectException.SkipType type)
				: base()
			{
				this.Type = type;
			}
		}
		public sealed class StopProcessingException : System.Exception
		{
			public StopProcessingException()
				: base()
			{
			}
		}
	}
	/// <summary>
	/// Adds the owning address book as Parent. The attachment, folder, message and recipient event
	/// args below follow the same pattern, with a message, store, folder and message as parent.
	/// </summary>
	[Serializable()]
	public class ProcessAbFolderEventArgs : ProcessObjectEventArgs
	{
		public IAddrBook Parent;
		internal ProcessAbFolderEventArgs(IAddrBook parent, MapiTypes.Value id, MapiTypes.Value[,] rows)
			: base(id, rows)
		{
			this.Parent = parent;
		}
	}
	public class AbFoldersProcessor : Processor
	{
		private bool foldersprocessorpresent;
		/// <summary>
		/// foldersprocessorpresent becomes true when any direct child's exact type is
		/// AbFoldersProcessor. Because GetType is compared for equality, a subclass of it does not
		/// count, and grandchildren are not checked.
		/// </summary>
		public AbFoldersProcessor(MapiRestrictions.Restriction restriction, Tags[] tags, params Processor[] processors)
			: base(restriction, processors)
		{
			this.foldersprocessorpresent = false;
			int c = 0;
			while (c < this.children.Length)
			{
				if (this.children[c].GetType() == typeof(AbFoldersProcessor))
				{
					this.foldersprocessorpresent = true;
					break;
				}
				c++;
			}
			int iTags;
			if (tags != null)
			{
				iTags = tags.Length;
			}
			else
			{
				iTags = 0;
			}
			// The two fixed tags come first, then the caller's: with three caller tags the array
			// has five entries, with the caller tags at 2 to 4. A null tags counts as zero
			// entries. Duplicates are not removed, so a caller tag equal to a fixed one appears
			// twice.
			this.tags = new Tags[iTags + 2];
			this.tags[0] = Tags.PR_MEMBER_ENTRYID;
			this.tags[1] = Tags.PR_SUBFOLDERS;
			int i = 0;
			if (0 < iTags)
			{
				while (i < iTags)
				{
					this.tags[i + 2] = tags[i];
					i++;
				}
			}
		}
	}
	[Serializable()]
	public class ProcessAttachmentEventArgs : ProcessObjectEventArgs
	{
		public IMessage Parent;
		internal ProcessAttachmentEventArgs(IMessage parent, MapiTypes.Value id, MapiTypes.Value[,] rows)
			: base(id, rows)
		{
			this.Parent = parent;
		}
	}
	public class AttachmentsProcessor : Processor
	{
		public AttachmentsProcessor(MapiRestrictions.Restriction restriction, Tags[] tags, params Processor[] processors)
			: base(restriction, processors)
		{
			int iTags;
			if (tags != null)
			{
				iTags = tags.Length;
			}
			else
			{
				iTags = 0;
			}
			// PR_ATTACH_NUM is at index 0, and the caller's tags follow from index 1.
			this.tags = new Tags[iTags + 1];
			this.tags[0] = Tags.PR_ATTACH_NUM;
			int i = 0;
			if (0 < iTags)
			{
				while (i < iTags)
				{
					this.tags[i + 1] = tags[i];
					i++;
				}
			}
		}
	}
	[Serializable()]
	public class ProcessFolderEventArgs : ProcessObjectEventArgs
	{
		public IMsgStore Parent;
		internal ProcessFolderEventArgs(IMsgStore parent, MapiTypes.Value id, MapiTypes.Value[,] rows)
			: base(id, rows)
		{
			this.Parent = parent;
		}
	}
	/// <summary>
	/// Both constructors fill tags the same way as AbFoldersProcessor and look for direct
	/// FoldersProcessor children. They differ only in Flags, which the second constructor sets to
	/// SearchForeground.
	/// </summary>
	public class FoldersProcessor : Processor
	{
		private __MAPI33__INTERNALS__.MAPIContainer.FLAGS Flags;
		private bool foldersprocessorpresent;
		public FoldersProcessor(__MAPI33__INTERNALS__.MAPIContainer.FLAGS Flags, MapiRestrictions.Restriction restriction, Tags[] tags, params Processor[] processors)
			: base(restriction, processors)
		{
			this.foldersprocessorpresent = false;
			int c = 0;
			while (c < this.children.Length)
			{
				if (this.children[c].GetType() == typeof(FoldersProcessor))
				{
					this.foldersprocessorpresent = true;
					break;
				}
				c++;
			}
			int iTags;
			if (tags != null)
			{
				iTags = tags.Length;
			}
			else
			{
				iTags = 0;
			}
			this.tags = new Tags[iTags + 2];
			this.tags[0] = Tags.PR_MEMBER_ENTRYID;
			this.tags[1] = Tags.PR_SUBFOLDERS;
			int i = 0;
			if (0 < iTags)
			{
				while (i < iTags)
				{
					this.tags[i + 2] = tags[i];
					i++;
				}
			}
			this.Flags = Flags;
		}
		public FoldersProcessor(MapiRestrictions.Restriction restriction, Tags[] tags, params Processor[] processors)
			: base(restriction, processors)
		{
			this.foldersprocessorpresent = false;
			int c = 0;
			while (c < this.children.Length)
			{
				if (this.children[c].GetType() == typeof(FoldersProcessor))
				{
					this.foldersprocessorpresent = true;
					break;
				}
				c++;
			}
			int iTags;
			if (tags != null)
			{
				iTags = tags.Length;
			}
			else
			{
				iTags = 0;
			}
			this.tags = new Tags[iTags + 2];
			this.tags[0] = Tags.PR_MEMBER_ENTRYID;
			this.tags[1] = Tags.PR_SUBFOLDERS;
			int i = 0;
			if (0 < iTags)
			{
				while (i < iTags)
				{
					this.tags[i + 2] = tags[i];
					i++;
				}
			}
			this.Flags = __MAPI33__INTERNALS__.MAPIContainer.FLAGS.SearchForeground;
		}
	}
	[Serializable()]
	public class ProcessMessageEventArgs : ProcessObjectEventArgs
	{
		public IMAPIFolder Parent;
		internal ProcessMessageEventArgs(IMAPIFolder parent, MapiTypes.Value id, MapiTypes.Value[,] rows)
			: base(id, rows)
		{
			this.Parent = parent;
		}
	}
	public class MessagesProcessor : Processor
	{
		private __MAPI33__INTERNALS__.MAPIContainer.FLAGS Flags;
		/// <summary>
		/// The tag layout is PR_MEMBER_ENTRYID followed by the caller's tags; the overload without
		/// Flags uses SearchForeground.
		/// </summary>
		public MessagesProcessor(__MAPI33__INTERNALS__.MAPIContainer.FLAGS Flags, MapiRestrictions.Restriction restriction, Tags[] tags, params Processor[] processors)
			: base(restriction, processors)
		{
			int iTags;
			if (tags != null)
			{
				iTags = tags.Length;
			}
			else
			{
				iTags = 0;
			}
			this.tags = new Tags[iTags + 1];
			this.tags[0] = Tags.PR_MEMBER_ENTRYID;
			int i = 0;
			if (0 < iTags)
			{
				while (i < iTags)
				{
					this.tags[i + 1] = tags[i];
					i++;
				}
			}
			this.Flags = Flags;
		}
		public MessagesProcessor(MapiRestrictions.Restriction restriction, Tags[] tags, params Processor[] processors)
			: base(restriction, processors)
		{
			int iTags;
			if (tags != null)
			{
				iTags = tags.Length;
			}
			else
			{
				iTags = 0;
			}
			this.tags = new Tags[iTags + 1];
			this.tags[0] = Tags.PR_MEMBER_ENTRYID;
			int i = 0;
			if (0 < iTags)
			{
				while (i < iTags)
				{
					this.tags[i + 1] = tags[i];
					i++;
				}
			}
			this.Flags = __MAPI33__INTERNALS__.MAPIContainer.FLAGS.SearchForeground;
		}
	}
	public class MailboxesProcessor : Processor
	{
		private string[] MailboxDns;
		/// <summary>
		/// Builds a fixed prefix of 22 mailbox tags followed by the caller's tags. Adding or
		/// removing a fixed tag means changing, together, the array size 22, the last fixed index
		/// 21 and the copy offset 22.
		/// </summary>
		private void init(Tags[] tags)
		{
			int iTags;
			if (tags != null)
			{
				iTags = tags.Length;
			}
			else
			{
				iTags = 0;
			}
			this.tags = new Tags[iTags + 22];
			this.tags[0] = Tags.PR_PF_DISPLAY_NAME;
			this.tags[1] = Tags.PR_EMAIL_ADDRESS_A;
			this.tags[2] = Tags.PR_LOCALE_ID;
			this.tags[3] = Tags.PR_MESSAGE_SIZE;
			this.tags[4] = Tags.PR_MESSAGE_SIZE_EXTENDED;
			this.tags[5] = Tags.PR_CONTENT_COUNT;
			this.tags[6] = Tags.PR_ASSOC_CONTENT_COUNT;
			this.tags[7] = Tags.PR_NT_USER_NAME;
			this.tags[8] = Tags.PR_LAST_LOGON_TIME;
			this.tags[9] = Tags.PR_LAST_LOGOFF_TIME;
			this.tags[10] = Tags.PR_STORAGE_LIMIT_INFORMATION;
			this.tags[11] = Tags.ptagDeletedMessageSizeExtended;
			this.tags[12] = Tags.ptagDeletedNormalMessageSizeExtended;
			this.tags[13] = Tags.ptagDeletedAssocMessageSizeExtended;
			this.tags[14] = Tags.ptagDeletedMsgCt;
			this.tags[15] = Tags.ptagDeletedAssocMsgCt;
			this.tags[16] = Tags.PR_CFG_SCHED_SESS_7;
			this.tags[17] = Tags.PR_DATE_DISCOVERED_ABSENT_IN_DS;
			this.tags[18] = Tags.ptagAdminNickNameA;
			this.tags[19] = Tags.ptagPFOverHardQuotaLimit;
			this.tags[20] = Tags.ptagPFMsgSizeLimit;
			this.tags[21] = Tags.PR_CLIENT_MODE;
			int i = 0;
			if (0 < iTags)
			{
				while (i < iTags)
				{
					this.tags[i + 22] = tags[i];
					i++;
				}
			}
		}
		/// <summary>
		/// This is the only constructor: the base links the children before init builds the tag
		/// list.
		/// </summary>
		public MailboxesProcessor(MapiRestrictions.Restriction restriction, Tags[] tags, params Processor[] processors)
			: base(restriction, processors)
		{
			this.MailboxDns = null;
			this.init(tags);
		}
	}
	[Serializable()]
	public class ProcessRecipientEventArgs : ProcessObjectEventArgs
	{
		public IMessage Parent;
		internal ProcessRecipientEventArgs(IMessage parent, MapiTypes.Value id, MapiTypes.Value[,] rows)
			: base(id, rows)
		{
			this.Parent = parent;
		}
	}
	public class RecipientsProcessor : Processor
	{
		public RecipientsProcessor(MapiRestrictions.Restriction restriction, Tags[] tags, params Processor[] processors)
			: base(restriction, processors)
		{
			int iTags;
			if (tags != null)
			{
				iTags = tags.Length;
			}
			else
			{
				iTags = 0;
			}
			// Uses the same layout as MessagesProcessor: PR_MEMBER_ENTRYID at index 0, with the
			// caller's tags after it.
			this.tags = new Tags[iTags + 1];
			this.tags[0] = Tags.PR_MEMBER_ENTRYID;
			int i = 0;
			if (0 < iTags)
			{
				while (i < iTags)
				{
					this.tags[i + 1] = tags[i];
					i++;
				}
			}
		}
	}
}
