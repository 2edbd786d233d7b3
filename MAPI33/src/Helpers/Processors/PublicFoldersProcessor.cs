/*
 * Builds the tag list that a public-folder processor requests. It starts with a fixed set of 44
 * folder tags covering names, addresses, sizes, counts, times, attributes and security, and then
 * adds any tags the caller supplies. The restriction and the child processors go to the base
 * Processor.
 */
namespace MAPI33.Helpers.Processors
{
	using MAPI33.MapiRestrictions;
	using MAPI33.MapiTypes;

	public class PublicFoldersProcessor : Processor
	{
		/// <summary>
		/// Allocates p + 44 slots, fills indices 0 to 43 with the fixed tags, then copies the
		/// caller's tags from index 44 on; a null array counts as empty. For example, three extra
		/// tags give an array of 47, with the caller's tags at 44, 45 and 46. The 44 in the
		/// allocation and the 44 in the copy offset must both equal the number of fixed entries.
		/// </summary>
		private void init(Tags[] tags)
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
			this.tags = new Tags[p+44];
			this.tags[0] = Tags.PR_PF_DISPLAY_NAME;
			this.tags[1] = Tags.PR_EMAIL_ADDRESS_A;
			this.tags[2] = Tags.PR_ADMIN_DISPLAY_NAME_A;
			this.tags[3] = Tags.PR_MESSAGE_SIZE;
			this.tags[4] = Tags.PR_MESSAGE_SIZE_EXTENDED;
			this.tags[5] = Tags.PR_CONTENT_COUNT;
			this.tags[6] = Tags.PR_ASSOC_CONTENT_COUNT;
			this.tags[7] = Tags.PR_FOLDER_FLAGS;
			this.tags[8] = Tags.PR_RESTRICTION_COUNT;
			this.tags[9] = Tags.PR_CATEG_COUNT;
			this.tags[10] = Tags.PR_CACHED_COLUMN_COUNT;
			this.tags[11] = Tags.PR_NORMAL_MSG_W_ATTACH_COUNT;
			this.tags[12] = Tags.ptagAssocMsgWithAttachCt;
			this.tags[13] = Tags.ptagRecipOnNormalMsgCt;
			this.tags[14] = Tags.ptagRecipOnAssocMsgCt;
			this.tags[15] = Tags.ptagAttachOnNormalMsgCt;
			this.tags[16] = Tags.ptagAttachOnAssocMsgCt;
			this.tags[17] = Tags.PR_NORMAL_MESSAGE_SIZE;
			this.tags[18] = Tags.PR_NORMAL_MESSAGE_SIZE_EXTENDED;
			this.tags[19] = Tags.ptagAssocMsgSize;
			this.tags[20] = Tags.ptagAssocMsgSizeExtended;
			this.tags[21] = Tags.PR_FOLDER_PATHNAME_A;
			this.tags[22] = Tags.PR_CREATION_TIME;
			this.tags[23] = Tags.PR_LAST_MODIFICATION_TIME;
			this.tags[24] = Tags.PR_LAST_ACCESS_TIME;
			this.tags[25] = Tags.ptagOwnerCount;
			this.tags[26] = Tags.ptagContactCount;
			this.tags[27] = Tags.ptagDeletedMessageSizeExtended;
			this.tags[28] = Tags.ptagDeletedNormalMessageSizeExtended;
			this.tags[29] = Tags.ptagDeletedAssocMessageSizeExtended;
			this.tags[30] = Tags.ptagDeletedMsgCt;
			this.tags[31] = Tags.ptagDeletedAssocMsgCt;
			this.tags[32] = Tags.ptagDeletedFolderCt;
			this.tags[33] = Tags.PR_URL_NAME_A;
			this.tags[34] = Tags.ptagAttrHidden;
			this.tags[35] = Tags.ptagAttrSystem;
			this.tags[36] = Tags.ptagAttrReadonly;
			this.tags[37] = Tags.PR_COMMENT_A;
			this.tags[38] = Tags.PR_NT_SECURITY_DESCRIPTOR;
			this.tags[39] = Tags.PR_IS_NEWSGROUP;
			this.tags[40] = Tags.ptagHasModeratorRules;
			this.tags[41] = Tags.ptagFolderChildCt;
			this.tags[42] = Tags.ptagInetNewsgroupName;
			this.tags[43] = Tags.PR_CONTENT_UNREAD;
			for (n = 0; n < p; )
			{
				this.tags[n+44] = tags[n];
				n++;
			}
		}

		public PublicFoldersProcessor(Restriction restriction, Tags[] tags, params Processor[] processors) : base(restriction, processors)
		{
			// init sets this.tags only after the base constructor has run.
			init(tags);
		}
	}
}
