/*
 * Represents a message folder or a whole store as a typed data row, filled from one row of a MAPI
 * contents table. Callers request columns with getFolderContTableTags or getStoreContTableTags,
 * and the Populate overloads read values by position in that order. The one-argument form sets the
 * entry id and name shared by both lists; the two-argument form also sets unread count, class and
 * parent for folder rows. A row without a parent id is a store.
 */
using MAPI33;

namespace Solnotec
{
	internal partial class Folder : SyncSchemaTDS.Folder
	{
		internal Folder (System.Data.DataRowBuilder rb) : base (rb)
		{
		}

		internal SpecialFolder SpecialFolder
		{
			get { return (SpecialFolder) base.SpecialFolder; }
			set { base.SpecialFolder = (int) value; }
		}
		/// <summary>
		/// A null ParentId marks the top of the folder tree.
		/// </summary>
		internal bool IsStore
		{
			get {
				return IsParentIdNull ();
			}
		}
		internal Folder GetParent ()
		{
			return (Folder) GetParentRow ("Folders");
		}

		/// <summary>
		/// In these MAPI property tags the low 16 bits give the type: 0x0102 binary, 0x001E 8-bit
		/// string, 0x0003 32-bit integer, 0x000B boolean.
		/// </summary>
		private const uint PR_ENTRYID = 0x0FFF0102;
		private const uint PR_LONGTERM_ENTRYID_FROM_TABLE = 0x66700102;
		private const uint PR_DISPLAY_NAME = 0x3001001E;
		private const uint PR_CONTENT_UNREAD = 0x36030003;
		private const uint PR_CONTAINER_CLASS = 0x3613001E;
		private const uint PR_DEFAULT_STORE = 0x3400000B;
		private const uint PR_MDB_PROVIDER = 0x34140102;

		/// <summary>
		/// Positions matter: Populate reads index 3 as the unread count and index 4 as the
		/// container class, while the store list holds other properties at those positions.
		/// </summary>
		internal static readonly Tags[] getFolderContTableTags = 
			new Tags[] {(Tags) PR_ENTRYID, (Tags) PR_LONGTERM_ENTRYID_FROM_TABLE, (Tags) PR_DISPLAY_NAME,
				(Tags) PR_CONTENT_UNREAD, (Tags) PR_CONTAINER_CLASS };
		internal static readonly Tags[] getStoreContTableTags = 
			new Tags[] {(Tags) PR_ENTRYID, (Tags) PR_LONGTERM_ENTRYID_FROM_TABLE, (Tags) PR_DISPLAY_NAME,
				(Tags) PR_DEFAULT_STORE, (Tags) PR_MDB_PROVIDER};

		/// <summary>
		/// Sets EntryId (the long-term one when the row has it) and Name from the first three
		/// columns, which getFolderContTableTags and getStoreContTableTags share; null when the row
		/// has no entry id.
		/// </summary>
		internal MAPI33.ENTRYID Populate (MapiTypes.Value[] mapiRow)
		{
			// The long-term entry id is preferred; when index 1 is not binary, such as an error
			// value, index 0 is used instead.
			MapiTypes.Value val = mapiRow[1] is MapiTypes.MapiBinary ? mapiRow[1] : mapiRow[0];
			if (!(val is MapiTypes.MapiBinary))
				return null;
			MAPI33.ENTRYID eid = MAPI33.ENTRYID.Create (((MapiTypes.MapiBinary) val).Value);
			EntryId = eid.ToString ();
			val = mapiRow[2];
			// A name of neither string type becomes empty rather than null.
			Name = val is MapiTypes.MapiString ? ((MapiTypes.MapiString) val).Value : val is MapiTypes.MapiUnicode ? ((MapiTypes.MapiUnicode) val).Value : string.Empty;
			return eid;
		}

		internal MAPI33.ENTRYID Populate (MapiTypes.Value[] mapiRow, int parentId) 
		{
			MAPI33.ENTRYID eid = Populate (mapiRow);
			if (eid != null)
			{
				MapiTypes.Value val = mapiRow[3];
				// An error value counts as 0 unread without a trace, while any other unexpected
				// type is traced before it falls back to 0.
				if (val is MapiTypes.MapiInt32)
				{
					CountUnread = ((MapiTypes.MapiInt32) val).Value;
				}
				else if (val is MapiTypes.MapiError)
				{
					CountUnread = 0;
				}
				else
				{
					System.Diagnostics.Trace.WriteLineIf (App.TraceSwitch.TraceError, "Could not get PR_CONTENT_UNREAD, value: " + val.ToString (), "ERROR");
					CountUnread = 0;
				}

				val = mapiRow[4];
				// Class is left as it was when the value is not an 8-bit string.
				if (val is MapiTypes.MapiString)
				{
					Class = ((MapiTypes.MapiString) val).Value;
				}
				// ParentId is set only once an entry id was found, since otherwise the method
				// returns null with the row untouched.
				ParentId = parentId;
			}

			return eid;
		}

	}
}
