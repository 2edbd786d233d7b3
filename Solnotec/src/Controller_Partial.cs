/*
 * Extends the typed dataset controller with operations that span several tables: merging one
 * contact into another, linking and unlinking activities and notes, making unique aliases and
 * GUIDs, exporting activities as tab-separated text, and resolving a user-entered list of contacts
 * against the server. The table-definition overrides make the base dataset create the
 * Inherited*DataTable subclasses. The `new` properties cast the stored table fields back to those
 * subclasses, so the rest of the code gets their extra finders such as FindByPublicId and
 * GetSharesByContact. Those casts, and every method here that goes through them, depend on the
 * factories having built the subclass tables.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Data;
using System.Diagnostics;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using Solnotec;
using Solnotec.AccompliceService;

namespace Solnotec
{
	using InheritedActivityBase = Controller.InheritedActivityBase;
	using InheritedActivity = Controller.InheritedActivity;
	using InheritedActivitiesRelation = Controller.InheritedActivitiesRelation;
	using InheritedActivitiesShare = Controller.InheritedActivitiesShare;
	using InheritedActivitiesNotesLink = Controller.InheritedActivitiesNotesLink;
	using InheritedAppLogEntry = Controller.InheritedAppLogEntry;
	using InheritedComm = Controller.InheritedComm;
	using InheritedContact = Controller.InheritedContact;
	using InheritedNote = Controller.InheritedNote;
	using InheritedNotesShare = Controller.InheritedNotesShare;
	using InheritedShareChange = Controller.InheritedShareChange;
	using InheritedSync = Controller.InheritedSync;

	public partial class Controller : SchemaTDS
	{
		#region Merge Functions

		/// <summary>
		/// Moves every reference to oldContact over to newContact across shares, note shares,
		/// relations, activities, activity bases, notes, share changes, syncs and log entries. It
		/// can then delete oldContact and its Comms row. Shares are reconciled first, so one
		/// activity base does not end up with two shares for newContact. Outline depths are
		/// recomputed last because relations may have changed hands.
		/// </summary>
		public void MergeContacts(InheritedContact newContact, InheritedContact oldContact, bool deleteOldContact)
		{
			Trace.WriteLineIf(App.TraceSwitch.TraceVerbose,
				String.Format("Merging {0} to {1}", oldContact.Alias, newContact.Alias),
				"TRACE");
			// First pass: for each activity base newContact already shares, find a share of the
			// same base held by oldContact and keep only the more recently modified of the two.
			InheritedActivitiesShare[] shares = App.Controller.ActivitiesShares.GetSharesByContact(newContact.Id);
			string filter;
			InheritedActivitiesShare[] oldContactShares;
			foreach (InheritedActivitiesShare newShare in shares)
			{
				filter = String.Format(
					"ActivityBaseId = {0} AND contactId = {1}",
					newShare.ActivityBaseId, oldContact.Id);
				oldContactShares = (InheritedActivitiesShare[])
					App.Controller.ActivitiesShares.Select(filter);
				if (oldContactShares.Length > 0)
				{
					// If the old contact's share is newer, the new contact's share is dropped and
					// the old share takes over the new contact's id. Otherwise the old share is
					// dropped. Neither delete is broadcast. Either way, one share per base remains
					// for newContact.
					if (oldContactShares[0].Modified > newShare.Modified)
					{
						// The id is read before Delete so it is already in hand when the row is
						// gone.
						int id = newShare.ContactId;
						newShare.Delete(BroadcastMode.NoBroadcast, UnshareMode.Drop);
						oldContactShares[0].ContactId = id;
					}
					else
						oldContactShares[0].Delete(BroadcastMode.NoBroadcast, UnshareMode.Drop);
				}
			}
			// Second pass: shares still held by oldContact have no competing share for newContact,
			// so they are repointed directly. Shares kept in the first pass already carry
			// newContact.Id and are not returned again.
			shares = App.Controller.ActivitiesShares.GetSharesByContact(oldContact.Id);
			foreach (InheritedActivitiesShare oldShare in shares)
			{
				oldShare.ContactId = newContact.Id;
			}

			// Shares that oldContact handed out are now credited to newContact as the sharer.
			InheritedActivitiesShare[] iShareRows = App.Controller.ActivitiesShares.Select(
				"sharer = '" + oldContact.Id + "'") as InheritedActivitiesShare[];
			foreach (InheritedActivitiesShare iShareRow in iShareRows)
				iShareRow.Sharer = newContact.Id;			

			InheritedNotesShare[] nShareRows = App.Controller.NotesShares.Select(
				" contactid = '" + oldContact.Id + "'") as InheritedNotesShare[];
			foreach (InheritedNotesShare nShareRow in nShareRows)
				nShareRow.ContactId = newContact.Id;

			InheritedActivitiesRelation[] relations; 

			InheritedActivitiesRelation existingRelation;
			// Relations owned by oldContact move to newContact. Any other relation for the same
			// activity that is already shared to newContact is deleted first; the row being moved
			// itself is never deleted.
			relations = App.Controller.ActivitiesRelations.Select(
				" owner = '" + oldContact.Id + "'") as
				InheritedActivitiesRelation[];
			foreach (InheritedActivitiesRelation relation in relations)
			{
				existingRelation = App.Controller.ActivitiesRelations.FindByActivityIdSharedTo(
					relation.ActivityId, newContact.Id);

				if ((existingRelation != null) && (existingRelation != relation))
					existingRelation.Delete();

				relation.Owner = newContact.Id;
			}

			// Relations shared to oldContact get the same treatment. Removing an existing relation
			// for the same activity shared to newContact leaves one such relation once SharedTo is
			// repointed.
			relations = App.Controller.ActivitiesRelations.Select(
				" sharedto = '" + oldContact.Id + "'") as
				InheritedActivitiesRelation[];
			foreach (InheritedActivitiesRelation relation in relations)
			{
				existingRelation = App.Controller.ActivitiesRelations.FindByActivityIdSharedTo(
					relation.ActivityId, newContact.Id);

				if ((existingRelation != null) && (existingRelation != relation))
					existingRelation.Delete();

				relation.SharedTo = newContact.Id;
			}

			// Activities are updated in both roles, owner and requestor, by two separate filters.
			InheritedActivity[] activities;
			activities = App.Controller.Activities.Select(
				" owner = '" + oldContact.Id + "'") as InheritedActivity[];
			foreach (InheritedActivity activity in activities)
				activity.Owner = newContact.Id;

			activities = App.Controller.Activities.Select(
				" requestor = '" + oldContact.Id + "'") as InheritedActivity[];
			foreach (InheritedActivity activity in activities)
				activity.Requestor = newContact.Id;

			InheritedActivityBase[] activityBases;
			activityBases = App.Controller.ActivityBases.Select(
				" requestor = '" + oldContact.Id + "'") as InheritedActivityBase[];
			foreach (InheritedActivityBase activityBase in activityBases)
				activityBase.Requestor = newContact.Id;

			InheritedNote[] notes = App.Controller.Notes.Select(
				" owner = '" + oldContact.Id + "'") as InheritedNote[];
			foreach (InheritedNote note in notes)
				note.Owner = newContact.Id;

			// Share changes are repointed in both directions, as sender and as destination.
			InheritedShareChange[] changes;
			changes = App.Controller.ShareChanges.Select(
				" sendercontact = '" + oldContact.Id + "'")
				as InheritedShareChange[];
			foreach (InheritedShareChange change in changes) 
				change.SenderContact = newContact.Id;
			
			changes = App.Controller.ShareChanges.Select(
				" destinationcontact = '" + oldContact.Id + "'")
				as InheritedShareChange[];
			foreach (InheritedShareChange change in changes)
				change.DestinationContact = newContact.Id;

			InheritedSync[] syncRows = App.Controller.Syncs.Select(
				" contactid = '" + oldContact.Id + "'") as InheritedSync[];
			foreach (InheritedSync syncRow in syncRows)
				syncRow.ContactId = newContact.Id;

			InheritedAppLogEntry[] logEntries = App.Controller.AppLogEntries.Select(
				" contactid = '" + oldContact.Id + "'") as InheritedAppLogEntry[];
			foreach (InheritedAppLogEntry logEntry in logEntries)
				logEntry.ContactId = newContact.Id;

			// Deletion comes only after every reference has moved. The Comms row is looked up by
			// oldContact.PublicId before the contact row itself is deleted.
			if (deleteOldContact)
			{
				Trace.WriteLineIf(App.TraceSwitch.TraceVerbose,
					String.Format("Deleting {0}", oldContact.Alias),
					"TRACE");
				InheritedComm comm = App.Controller.Comms.FindByPublicId(oldContact.PublicId) as InheritedComm;
				comm.Delete();
				oldContact.Delete(false);
			}

			// Relations changed above, so outline depths are recalculated, passing the local
			// identity's id, NULLID and newContact.Id.
			this.ActivitiesRelations.SetOutlineDepths(null, App.Identity.Id, NULLID, newContact.Id);
		}

		/// <summary>
		/// Clears the communicator's new-notification flag before refreshing the dashboard buttons,
		/// so one batch of notifications causes one refresh until the flag is set again.
		/// </summary>
		internal void DoNotifications()
		{
			if (App.Communicator.gotNewNotifications)
			{
				App.Communicator.gotNewNotifications = false;
				App.MainForm.dashboard.SetHighlightButtons();
			}
		}

		/// <summary>
		/// Deletes the link row for every pairing of the given activity bases and notes, skipping
		/// pairs that are not linked. The work is the full cross product: 3 activities and 2 notes
		/// give 6 lookups.
		/// </summary>
		public void DeleteActivitiesNotes(int[] activityBaseIds, int[] noteIds)
		{
			Trace.WriteLineIf(App.TraceSwitch.TraceVerbose,
				"Enter: Controller.DeleteActivitiesNotesLinks"); 
			int links = 0;
			InheritedActivitiesNotesLink actNoteLink;
			foreach (int activityBaseId in activityBaseIds)
			{
				foreach (int noteId in noteIds)
				{
					actNoteLink = ActivitiesNotes.FindByActivityBaseIdNoteId(
						activityBaseId, noteId);
					if (actNoteLink != null)
					{
						actNoteLink.Delete();
						links++;
					}

				}
			}
		}

		/// <summary>
		/// Adds a link row for each activity base and note pair that is not already linked. Calling
		/// it twice with the same ids creates no duplicate links.
		/// </summary>
		public void AddActivitiesNotes(int[] activityBaseIds, int[] noteIds)
		{
			Trace.WriteLineIf(App.TraceSwitch.TraceVerbose,
				"Enter: Controller.AddActivitiesNotesLinks");
			int links = 0;
			InheritedActivitiesNotesLink actNoteLink;
			foreach (int activityBaseId in activityBaseIds)
			{
				foreach (int noteId in noteIds)
				{
					actNoteLink = ActivitiesNotes.FindByActivityBaseIdNoteId(
						activityBaseId, noteId);
					if (actNoteLink == null)
					{
						actNoteLink = ActivitiesNotes.NewActivitiesNotesLink();
						actNoteLink.ActivityBaseId = activityBaseId;
						actNoteLink.NoteId = noteId;
						ActivitiesNotes.AddActivitiesNotesLink(actNoteLink);
						links++;
					}
				}
			}
		}

        #endregion Merge Functions

		#region Global helpers
		/// <summary>
		/// Returns a new GUID as 32 hex digits with no hyphens or braces, which is what the "N"
		/// format gives.
		/// </summary>
		public static string MakeGuid()
		{
			return Guid.NewGuid().ToString("N");
		}

		/// <summary>
		/// Returns proposedAlias, cut to Persistor.AliasMaxLen, if no contact uses it. Otherwise it
		/// appends 1, 2, 3 and so on until an unused alias is found, shortening the base so the
		/// suffix still fits.
		/// </summary>
		public string CreateValidAlias(string proposedAlias)
		{
			if (proposedAlias.Length > Persistor.AliasMaxLen)
				proposedAlias = proposedAlias.Substring(0, Persistor.AliasMaxLen);
			
			// The lookup uses the trimmed and escaped alias, but the untrimmed text is what gets
			// returned.
			if (Contacts.Select("alias = '" +
				Solnotec.Util.EscapeStringForDS(proposedAlias.Trim()) + "'").Length == 0)
				return proposedAlias;

			int i = 1;
			while (true)
			{
				string iString = i.ToString();
				// With a maximum of 8 and 'abcdefgh' taken, i=1 makes the length 9, so the base
				// becomes 'abcdefg' and 'abcdefg1' is tested. At i=10 the two-digit suffix forces
				// another cut, giving 'abcdef10'. Cuts persist between iterations, so the base
				// never grows back.
				if ((proposedAlias.Length + iString.Length) > Persistor.AliasMaxLen)
					proposedAlias = proposedAlias.Substring(0, proposedAlias.Length - 1);
				string testAlias = proposedAlias + iString;
				if (Contacts.Select(String.Format(
					"alias = '{0}'",
					Solnotec.Util.EscapeStringForDS(testAlias))).Length == 0)
					return testAlias;
				i++;
			}
		}	
		#endregion Global helpers

		#region Export helpers
		/// <summary>
		/// Builds the ordered export column map, from dataset column name or pseudo-column key to
		/// header caption. Id, Status and Description come first, then the user's list columns in
		/// order, then Parent last. Keys already present are skipped, so a user column that repeats
		/// one of the first three appears only once.
		/// </summary>
		internal NameValueCollection GetTSVColumns(bool includeReadOnly)
		{
			NameValueCollection columns = new NameValueCollection();
			columns.Add(Activities.LocalIdColumn.ColumnName, "Id");
			columns.Add(Activities.StatusColumn.ColumnName, "Status");
			columns.Add(Activities.NameColumn.ColumnName, "Description");
			foreach (ActivitiesList.ColumnStruct colStruct in App.MainForm.ActivitiesList.UserColumnStructs)
			{
				if (columns[colStruct.key] != null)
					continue;
				switch (colStruct.key)
				{
					// Team and the date and linked-note columns are added only when
					// includeReadOnly is set. Team always gets the caption "Team" rather than the
					// user's caption.
					case "Team":
						if (includeReadOnly)
							columns.Add(colStruct.key, "Team");
						break;
					case "Created":
					case "Modified":
					case "LinkedNotes":
					case "CompletionDate":
						if (includeReadOnly)
							columns.Add(colStruct.key, colStruct.caption);
						break;
					// Any other user column is exported only if it is a real column of the
					// Activities table.
					default:
						if (Activities.Columns.Contains(colStruct.key))
							columns.Add(colStruct.key, colStruct.caption);
						break;
				}
			}
			columns.Add("Parent", "SubActivity Of");
			return columns;
		}

		/// <summary>
		/// Returns tab-separated text with one row per activity, an optional header row, and
		/// optional note lines under each activity. Rows are joined with CRLF, and the last row has
		/// no CRLF after it.
		/// </summary>
		internal string ActivitiesToTSV(InheritedActivity[] activities,
			bool copyColumns, bool includeNotes, bool oneLinePerNote)
		{
			string TSVChar = "\t";
			string EOLChar = "\r\n";
			
			bool first, f;
			StringBuilder outString = new StringBuilder();
			StringBuilder builder = new StringBuilder();

			// Read-only columns are always requested here, so the header and the cells include
			// Team, dates and linked notes whenever the user's list shows them.
			NameValueCollection cols = this.GetTSVColumns(true);

			if (copyColumns)
			{
				f = true;
				foreach (string col in cols.AllKeys)
				{
					if (f)
						f = false;
					else
						outString.Append(TSVChar);
					outString.Append(cols[col]);
				}
				outString.Append(EOLChar);
			}

			// first puts a CRLF before every activity except the first. f does the same for tabs
			// between cells in a row.
			first = true;
			foreach (InheritedActivity activity in activities)
			{
				if (first)
					first = false;
				else
					outString.Append(EOLChar);

				// Negative depths count as top level. The Name cell is indented four spaces per
				// level, so depth 2 gives eight leading spaces.
				int level = activity.OutlineDepth;
				if (level < 0)
					level = 0;

				// A parent that IsRowThere rejects is treated as no parent, which leaves the
				// Parent cell empty.
				InheritedActivity parent = activity.GetParentActivity();
				if (!Solnotec.Util.IsRowThere(parent))
					parent = null;

				f = true;
				foreach (string col in cols.AllKeys)
				{
					string val = null;

					switch (col)
					{
						case "Name":
							val = "".PadLeft(level * 4) + activity.Name;
							break;
						// Team lists contributors first, marked (O), or (O,R) for the requestor,
						// then observers, marked (R) for the requestor. Every entry ends with a
						// semicolon and a space. The shared builder is emptied for each activity.
						case "Team":
							if (activity.IsShared())
							{
								builder.Length = 0;
								InheritedContact requestor = activity.GetRequestor();
								foreach (InheritedContact c in activity.GetContributors())
								{
									builder.Append(c.Alias);
									if (c == requestor)
										builder.Append(" (O,R); ");
									else
										builder.Append(" (O); ");
								}
								foreach (InheritedContact c in activity.GetObservers())
								{
									builder.Append(c.Alias);
									if (c == requestor)
										builder.Append(" (R); ");
									else
										builder.Append("; ");
								}
								val = builder.ToString();
							}
							else
								val = "";
							break;
						case "Parent":
							val = (parent != null) ?
								parent.LocalId.ToString() :
								"";
							break;
						// Status and Importance are looked up in the controller's description
						// tables, so the descriptive text is exported rather than the stored
						// value.
						case "Status":
							val = Controller.StatusDescriptions[activity.Status];
							break;
						case "OnMyPlate":
							val = activity.OnMyPlateOrSnoozedShortDescription;
							break;
						case "Importance":
							val = Controller.ImportanceDescriptions[activity.Importance];
							break;
						// Other real columns are written with ToString. A key that is neither
						// special-cased nor an Activities column yields null, and no cell or tab
						// is written for it.
						default:
							if (Activities.Columns.Contains(col))
								val = activity[col].ToString();
							break;
					}
					if (val != null)
					{
						if (f)
							f = false;
						else
							outString.Append(TSVChar);
						outString.Append(Util.EscapeStringForTSV(val, false));
					}
				}

				// Each linked note goes on its own line and starts with an empty first cell.
				// Quotes are removed and tabs become four spaces before escaping, so the note text
				// cannot add columns.
				if (includeNotes)
				{
					foreach (InheritedNote note in activity.GetLinkedNotes())
					{
						string ownerName = note.OwnerName;
						string dateMade = note.Created.ToString("d");
						string text = Util.RtfToText(note.Contents).Replace("\"", "").Replace(TSVChar, "    ");
						outString.Append(EOLChar);
						outString.Append(TSVChar);
						// With oneLinePerNote the date and owner share one plain cell. Otherwise
						// they form a quoted cell split across two lines, and the text is escaped
						// with the second argument set to true.
						if (oneLinePerNote)
						{
							outString.AppendFormat("{0} ({1})", dateMade, ownerName);
							outString.Append(TSVChar);
							outString.Append(Util.EscapeStringForTSV(text, false));
						}
						else
						{
							outString.AppendFormat("\"{0}{1}{2}\"", dateMade, EOLChar, ownerName);
							outString.Append(TSVChar);
							outString.Append(Util.EscapeStringForTSV(text, true));
						}
					}
				}
			}
			return outString.ToString();
		}
		#endregion Export helpers

		#region Table definitions
		// Inherited activityBases table
		protected override ActivityBasesDataTable CreateActivityBasesDataTable()
		{
			// Overrides the factory the base dataset calls to build its tables, so
			// tableActivityBases holds the subclass that the ActivityBases property casts to. Each
			// table below follows the same pattern.
			return new InheritedActivityBasesDataTable();
		}

		/// <summary>
		/// The overload that takes an existing DataTable wraps it in the same subclass, so both
		/// construction paths give the castable type.
		/// </summary>
		protected override ActivityBasesDataTable CreateActivityBasesDataTable(DataTable table)
		{
			return new InheritedActivityBasesDataTable(table);
		}

		/// <summary>
		/// Hides the base property with `new`. The cast succeeds only because the factories above
		/// create the subclass.
		/// </summary>
		public new InheritedActivityBasesDataTable ActivityBases
		{
			get { return (InheritedActivityBasesDataTable)this.tableActivityBases; }
		}

		// Inherited activities table
		protected override ActivitiesDataTable CreateActivitiesDataTable()
		{
			return new InheritedActivitiesDataTable();
		}

		protected override ActivitiesDataTable CreateActivitiesDataTable(DataTable table)
		{
			return new InheritedActivitiesDataTable(table);
		}

		public new InheritedActivitiesDataTable Activities
		{
			get { return (InheritedActivitiesDataTable)this.tableActivities; }
		}

		// Inherited activitiesRelations table
		protected override ActivitiesRelationsDataTable CreateActivitiesRelationsDataTable()
		{
			return new InheritedActivitiesRelationsDataTable();
		}

		protected override ActivitiesRelationsDataTable CreateActivitiesRelationsDataTable(DataTable table)
		{
			return new InheritedActivitiesRelationsDataTable(table);
		}

		public new InheritedActivitiesRelationsDataTable ActivitiesRelations
		{
			get { return (InheritedActivitiesRelationsDataTable)this.tableActivitiesRelations; }
		}

		// Inherited activitiesNotes
		protected override ActivitiesNotesDataTable CreateActivitiesNotesDataTable()
		{
			return new InheritedActivitiesNotesDataTable();
		}

		protected override ActivitiesNotesDataTable CreateActivitiesNotesDataTable(DataTable table)
		{
			return new InheritedActivitiesNotesDataTable(table);
		}

		public new InheritedActivitiesNotesDataTable ActivitiesNotes
		{
			get { return (InheritedActivitiesNotesDataTable)this.tableActivitiesNotes; }
		}

		// Inherited activitiesShares
		protected override ActivitiesSharesDataTable CreateActivitiesSharesDataTable()
		{
			return new InheritedActivitiesSharesDataTable();
		}

		protected override ActivitiesSharesDataTable CreateActivitiesSharesDataTable(DataTable table)
		{
			return new InheritedActivitiesSharesDataTable(table);
		}

		public new InheritedActivitiesSharesDataTable ActivitiesShares
		{
			get { return (InheritedActivitiesSharesDataTable)this.tableActivitiesShares; }
		}

		// Inherited contacts table
		protected override ContactsDataTable CreateContactsDataTable()
		{
			return new InheritedContactsDataTable();
		}

		protected override ContactsDataTable CreateContactsDataTable(DataTable table)
		{
			return new InheritedContactsDataTable(table);
		}

		public new InheritedContactsDataTable Contacts
		{
			get { return (InheritedContactsDataTable)this.tableContacts; }
		}

		// Inherited Notes table
		protected override NotesDataTable CreateNotesDataTable()
		{
			return new InheritedNotesDataTable();
		}

		protected override NotesDataTable CreateNotesDataTable(DataTable table)
		{
			return new InheritedNotesDataTable(table);
		}

		public new InheritedNotesDataTable Notes
		{
			get { return (InheritedNotesDataTable)this.tableNotes; }
		}

		// Inherited NotesShares
		protected override NotesSharesDataTable CreateNotesSharesDataTable()
		{
			return new InheritedNotesSharesDataTable();
		}

		protected override NotesSharesDataTable CreateNotesSharesDataTable(DataTable table)
		{
			return new InheritedNotesSharesDataTable(table);
		}

		public new InheritedNotesSharesDataTable NotesShares
		{
			get { return (InheritedNotesSharesDataTable)this.tableNotesShares; }
		}

		// Inherited NoteAttachments
		protected override NoteAttachmentsDataTable CreateNoteAttachmentsDataTable()
		{
			return new InheritedNoteAttachmentsDataTable();
		}

		protected override NoteAttachmentsDataTable CreateNoteAttachmentsDataTable(DataTable table)
		{
			return new InheritedNoteAttachmentsDataTable(table);
		}

		public new InheritedNoteAttachmentsDataTable NoteAttachments
		{
			get { return (InheritedNoteAttachmentsDataTable)this.tableNoteAttachments; }
		}

		// Inherited settings
		protected override SettingsDataTable CreateSettingsDataTable()
		{
			return new InheritedSettingsDataTable();
		}

		protected override SettingsDataTable CreateSettingsDataTable(DataTable table)
		{
			return new InheritedSettingsDataTable(table);
		}

		public new InheritedSettingsDataTable Settings
		{
			get { return (InheritedSettingsDataTable)this.tableSettings; }
		}

		// Inherited OutlookSyncs
		protected override OutlookSyncsDataTable CreateOutlookSyncsDataTable()
		{
			return new InheritedOutlookSyncsDataTable();
		}

		protected override OutlookSyncsDataTable CreateOutlookSyncsDataTable(DataTable table)
		{
			return new InheritedOutlookSyncsDataTable(table);
		}

		public new InheritedOutlookSyncsDataTable OutlookSyncs
		{
			get { return (InheritedOutlookSyncsDataTable)this.tableOutlookSyncs; }
		}

		// Inherited appLogEntries
		protected override AppLogEntriesDataTable CreateAppLogEntriesDataTable()
		{
			return new InheritedAppLogEntriesDataTable();
		}

		protected override AppLogEntriesDataTable CreateAppLogEntriesDataTable(DataTable table)
		{
			return new InheritedAppLogEntriesDataTable(table);
		}

		public new InheritedAppLogEntriesDataTable AppLogEntries
		{
			get { return (InheritedAppLogEntriesDataTable)this.tableAppLogEntries; }
		}

		// Inherited appLogFieldEntries
		protected override AppLogFieldEntriesDataTable CreateAppLogFieldEntriesDataTable()
		{
			return new InheritedAppLogFieldEntriesDataTable();
		}

		protected override AppLogFieldEntriesDataTable CreateAppLogFieldEntriesDataTable(DataTable table)
		{
			return new InheritedAppLogFieldEntriesDataTable(table);
		}

		public new InheritedAppLogFieldEntriesDataTable AppLogFieldEntries
		{
			get { return (InheritedAppLogFieldEntriesDataTable)this.tableAppLogFieldEntries; }
		}

		// Inherited shareChanges
		protected override ShareChangesDataTable CreateShareChangesDataTable()
		{
			return new InheritedShareChangesDataTable();
		}

		protected override ShareChangesDataTable CreateShareChangesDataTable(DataTable table)
		{
			return new InheritedShareChangesDataTable(table);
		}

		public new InheritedShareChangesDataTable ShareChanges
		{
			get { return (InheritedShareChangesDataTable)this.tableShareChanges; }
		}

		// Inherited syncs
		protected override SyncsDataTable CreateSyncsDataTable()
		{
			return new InheritedSyncsDataTable();
		}

		protected override SyncsDataTable CreateSyncsDataTable(DataTable table)
		{
			return new InheritedSyncsDataTable(table);
		}

		public new InheritedSyncsDataTable Syncs
		{
			get { return (InheritedSyncsDataTable)this.tableSyncs; }
		}

		// Inherited FilterLists table
		protected override FilterListsDataTable CreateFilterListsDataTable()
		{
			return new InheritedFilterListsDataTable();
		}

		protected override FilterListsDataTable CreateFilterListsDataTable(DataTable table)
		{
			return new InheritedFilterListsDataTable(table);
		}

		public new InheritedFilterListsDataTable FilterLists
		{
			get { return (InheritedFilterListsDataTable)this.tableFilterLists; }
		}

		// Inherited Ads table
		protected override AdsDataTable CreateAdsDataTable()
		{
			return new InheritedAdsDataTable();
		}

		protected override AdsDataTable CreateAdsDataTable(DataTable table)
		{
			return new InheritedAdsDataTable(table);
		}

		public new InheritedAdsDataTable Ads
		{
			get { return (InheritedAdsDataTable)this.tableAds; }
		}

		// Inherited Comms table
		protected override CommsDataTable CreateCommsDataTable()
		{
			// Comms gets only the parameterless factory here. That is why MergeContacts casts the
			// row returned by Comms.FindByPublicId to InheritedComm itself.
			return new InheritedCommsDataTable();
		}
		#endregion Table definitions

		#region Global methods
		/// <summary>
		/// Resolves a list of IContact entries and reports which to replace. removeFromContacts and
		/// addToContacts are filled as entries are swapped for stored contacts. Returns false if an
		/// entry is in the excluded list while deleteInvalid is false, or if an invite is cancelled
		/// while deleteInvalid is false. Otherwise it returns true, including for a null list.
		/// </summary>
		internal bool ValidateListOfContacts(IWin32Window parentWnd,
			IEnumerable contacts, IEnumerable excluded, bool deleteInvalid,
			out IEnumerable removeFromContacts, out IEnumerable addToContacts)
		{
			ArrayList remove = new ArrayList();
			ArrayList add = new ArrayList();
			// The out lists are assigned before any return, so callers get valid, possibly partly
			// filled, collections on every path.
			removeFromContacts = remove;
			addToContacts = add;
			if (contacts == null)
				return true;
			int failures = 0;
			StringBuilder failedNames = new StringBuilder();
			ArrayList stillNeedProcessing = new ArrayList();
			foreach (IContact iContact in contacts)
			{
				// An entry needs resolving if it has no contact object, or if it is not the local
				// identity and IsValid is false. Entries already resolved are only checked against
				// the excluded list.
				if ((iContact.ContactObject == null) ||
					((iContact.UniqueId != App.Identity.Id.ToString()) && (!iContact.IsValid)))
					stillNeedProcessing.Add(iContact);
				else
				{
					// Resolved entries that also appear in excluded are collected by display name.
					// This check is skipped when deleteInvalid is set.
					if ((!deleteInvalid) && (excluded != null))
					{
						foreach (IContact exInContact in excluded)
						{
							if (exInContact.UniqueId == iContact.UniqueId)
							{
								if (failures > 0)
									failedNames.Append(", ");
								failedNames.Append(iContact.DisplayAs);
								failures++;
								break;
							}
						}
					}
				}
			}
			// Any conflict ends the method before the server is contacted. The wording follows the
			// count: two names give "The names a, b are in incompatible roles."
			if (failures > 0)
			{
				string singlePlural;
				if (failures == 1)
					singlePlural = "The name {0} is in incompatible roles.";
				else
					singlePlural = "The names {0} are in incompatible roles.";
				MessageBox.Show(parentWnd, String.Format(singlePlural, failedNames),
					"Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
			if (stillNeedProcessing.Count == 0)
				return true;

			// Only unresolved entries whose display text matches the e-mail pattern are looked up,
			// all in a single FindUsers call.
			ArrayList emailChecks = new ArrayList();
			foreach (IContact iContact in stillNeedProcessing)
			{
				if (Regex.IsMatch(iContact.DisplayAs, Util.RexEMail))
					emailChecks.Add(iContact.DisplayAs);
			}
			NameValue[][] results = null;
			if (emailChecks.Count > 0)
			{
				string[] rawNames = (string[])emailChecks.ToArray(typeof(string));
				results = App.Communicator.FindUsers(rawNames);
				if ((results != null) && (results.Length > 0))
				{
					foreach (NameValue[] uInfo in results)
					{
						if (uInfo != null)
						{
							ContactStatus valid = Communicator.UserStatusFromServer(uInfo);
							// Only users with status Registered, Validated or Invited are stored.
							// An existing contact with the same public id is updated inside
							// BeginEdit/EndEdit. Otherwise a new contact is added, with its alias
							// taken from the server data.
							if ((valid == ContactStatus.Registered) ||
								(valid == ContactStatus.Validated) ||
								(valid == ContactStatus.Invited))
							{
								string pubKey = (string)Communicator.GetNameValueByName (uInfo, "Id");
								InheritedContact existingContact = Contacts.FindByPublicId(pubKey);
								if (existingContact != null)
								{
									existingContact.BeginEdit();
									existingContact.FirstName = (string)Communicator.GetNameValueByName (uInfo, "First");
									existingContact.LastName = (string)Communicator.GetNameValueByName (uInfo, "Last");
									existingContact.Email = (string)Communicator.GetNameValueByName (uInfo, "Email");
									existingContact.Validated = valid;
									existingContact.EndEdit();
								}
								else
								{
									existingContact = Contacts.NewContact();
									existingContact.PublicId = pubKey;
									existingContact.FirstName = (string)Communicator.GetNameValueByName (uInfo, "First");
									existingContact.LastName = (string)Communicator.GetNameValueByName (uInfo, "Last");
									existingContact.Email = (string)Communicator.GetNameValueByName (uInfo, "Email");
									existingContact.Alias = Communicator.AliasFromServer(uInfo);
									existingContact.Validated = valid;
									Contacts.AddContact(existingContact);
								}

								// The first pending entry whose display text equals the contact's
								// e-mail, ignoring case, is swapped for that contact and removed
								// from stillNeedProcessing, so no invite is offered for it.
								// Breaking right after RemoveAt keeps the index loop valid.
								for (int i = 0; i < stillNeedProcessing.Count; i++)
								{
									if (String.Compare(((IContact)stillNeedProcessing[i]).DisplayAs,
										existingContact.Email, true) == 0)
									{
										add.Add(existingContact);
										remove.Add(stillNeedProcessing[i]);
										stillNeedProcessing.RemoveAt(i);
										break;
									}
								}
							}
						}
					}
				}
				// emailChecks is cleared and reused below to collect the addresses to invite, kept
				// index-aligned with firsts, lasts and ms.
				emailChecks.Clear();
			}

			ArrayList firsts = new ArrayList();
			ArrayList lasts = new ArrayList();
			ArrayList ms = new ArrayList();
			if (stillNeedProcessing.Count > 0)
			{
				foreach (IContact iContact in stillNeedProcessing)
				{
					string name = iContact.DisplayAs;
					// Each entry still pending gets an invite dialog, pre-filled from its e-mail,
					// its alias or its existing contact, with DoInvite off. The invitations
					// gathered here are sent afterwards in one InviteUsers call.
					using (InviteForm inviteForm = new InviteForm())
					{
						inviteForm.DoInvite = false;
						if (iContact.ContactObject == null)
						{
							if (Regex.IsMatch(name, Util.RexEMail))
								inviteForm.Email = name;
							else
								inviteForm.Alias = name;
						}
						else
							inviteForm.Contact = (InheritedContact)iContact.ContactObject;
						if (emailChecks.Contains(iContact.DisplayAs) && (results == null))
							inviteForm.Message = String.Format(
								"{0} could not be verified as a registered Accomplice user. If he/she turns out to not be a registered user, would you like to invite him/her?",
								name);
						else
							inviteForm.Message = String.Format(
								"{0} may not be a registered Accomplice user. Would you like to invite him/her?",
								name);
						// OK swaps the entry for the dialog's contact and queues its e-mail, first
						// and last names and message in the four parallel lists. Cancel drops the
						// entry when deleteInvalid is set and otherwise aborts with false. Any
						// other result leaves the entry in place.
						switch (inviteForm.ShowDialog(parentWnd))
						{
							case DialogResult.OK:
								remove.Add(iContact);
								add.Add(inviteForm.Contact);
								emailChecks.Add(inviteForm.Email);
								firsts.Add(inviteForm.FirstName);
								lasts.Add(inviteForm.LastName);
								ms.Add(inviteForm.InvitationMessage);
								break;
							case DialogResult.Cancel:
								if (deleteInvalid)
									remove.Add(iContact);
								else
									return false;
								break;
						}
					}
				}
			}
			// The parallel arrays go out in one InviteUsers call. Each returned row is matched
			// back to local contacts by e-mail and by public id.
			if (emailChecks.Count > 0)
			{
				string[] emails = (string[])emailChecks.ToArray(typeof(string));
				string[] firstNames = (string[])firsts.ToArray(typeof(string));
				string[] lastNames = (string[])lasts.ToArray(typeof(string));
				string[] msgs = (string[])ms.ToArray(typeof(string));
				results = App.Communicator.InviteUsers(emails, firstNames, lastNames, msgs);
				if ((results != null) && (results.Length > 0))
				{
					foreach (NameValue[] row in results)
					{
						string newKey = (string)Communicator.GetNameValueByName (row, "Id");
						string newEmail = (string)Communicator.GetNameValueByName (row, "Email");
						InheritedContact existingContact = Contacts.GetContactByEmail(newEmail);
						InheritedContact potentialPrevious = Contacts.FindByPublicId(newKey);
						// If the returned public id already belongs to a different local contact,
						// that contact is kept and refreshed. The contact found by e-mail, if any,
						// is removed and deleted, so one person is not stored twice.
						if ((potentialPrevious != null) && (existingContact != potentialPrevious))
						{
							if (existingContact != null)
							{
								remove.Add(existingContact);
								existingContact.Delete(false);
							}
							potentialPrevious.BeginEdit();
							potentialPrevious.FirstName = (string)Communicator.GetNameValueByName (row, "First");
							potentialPrevious.LastName = (string)Communicator.GetNameValueByName (row, "Last");
							potentialPrevious.Email = (string)Communicator.GetNameValueByName (row, "Email");
							potentialPrevious.Validated = Communicator.UserStatusFromServer(row);
							potentialPrevious.EndEdit();
							add.Add(potentialPrevious);
						}
						else
						{
							// Otherwise the contact found by e-mail takes the server's public id,
							// names and status.
							existingContact.BeginEdit();
							existingContact.PublicId = newKey;
							existingContact.FirstName = (string)Communicator.GetNameValueByName (row, "First");
							existingContact.LastName = (string)Communicator.GetNameValueByName (row, "Last");
							existingContact.Validated = Communicator.UserStatusFromServer(row);
							existingContact.EndEdit();
						}
					}
				}
			}
			return true;
		}
		#endregion Global methods
	}
	
}
