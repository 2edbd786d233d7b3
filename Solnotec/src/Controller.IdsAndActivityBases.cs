/*
 * Extends the typed dataset Controller so that several of its tables and rows are built as
 * Inherited subclasses, and supplies the row-id generator those rows rely on. The Create*DataTable
 * overrides make the base dataset construct the subclass tables, and the typed properties cast the
 * stored table fields back to those subclasses. Ids hands out new ids per table kind: each kind
 * owns a remainder modulo 100 and steps by 100 from its highest known id. Ids.Init must run after
 * the tables are loaded so the counters start above existing rows and Comm local ids. The
 * ActivityBases table and row classes route adds, edits and deletes to App.Controller's
 * persistence, sync-state and HasChanges tracking, and the row constructor draws its id from
 * App.Controller.ids.
 */
using System;
using System.Collections;
using System.Data;
using System.Runtime.InteropServices;        // DllImport
using System.Windows.Forms;       // Clipboard, DragAndDrop

using Solnotec;
using Infragistics.Win;
using Infragistics.Win.UltraWinExplorerBar;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinListBar;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinTree;

namespace Solnotec
{
/// Title: Controller
/// Description:  Provides Activity data services and utilities
public partial class Controller: SchemaTDS
{
    /// <summary>
    /// Hands the base dataset an InheritedCommsDataTable when it builds Comms from an existing
    /// table, so the Comms property below can cast tableComms to the subclass.
    /// </summary>
    protected override SchemaTDS.CommsDataTable CreateCommsDataTable(DataTable table)
    {
        return new Controller.InheritedCommsDataTable(table);
    }

    /// <summary>
    /// Casts the base field to the subclass; the cast throws InvalidCastException if tableComms was
    /// built as a plain SchemaTDS.CommsDataTable.
    /// </summary>
    public Controller.InheritedCommsDataTable Comms
    {
        get
        {
            return (Controller.InheritedCommsDataTable)tableComms;
        }
    }

    /// <summary>
    /// Both Emails factory overloads return the subclass so the Emails property cast succeeds
    /// whichever constructor path the dataset takes.
    /// </summary>
    protected override SchemaTDS.EmailsDataTable CreateEmailsDataTable()
    {
        return new Controller.InheritedEmailsDataTable();
    }

    protected override SchemaTDS.EmailsDataTable CreateEmailsDataTable(DataTable table)
    {
        return new Controller.InheritedEmailsDataTable(table);
    }

    /// <summary>
    /// Valid only because both factory overloads above produce InheritedEmailsDataTable.
    /// </summary>
    public Controller.InheritedEmailsDataTable Emails
    {
        get
        {
            return (Controller.InheritedEmailsDataTable)tableEmails;
        }
    }

    /// <summary>
    /// Parameterless and table-copy overloads both yield the subclass, which the PublicIdMappings
    /// cast depends on.
    /// </summary>
    protected override SchemaTDS.PublicIdMappingsDataTable CreatePublicIdMappingsDataTable()
    {
        return new Controller.InheritedPublicIdMappingsDataTable();
    }

    protected override SchemaTDS.PublicIdMappingsDataTable CreatePublicIdMappingsDataTable(DataTable table)
    {
        return new Controller.InheritedPublicIdMappingsDataTable(table);
    }

    /// <summary>
    /// Typed access to the mappings table; the cast relies on the two factory overrides just above.
    /// </summary>
    public Controller.InheritedPublicIdMappingsDataTable PublicIdMappings
    {
        get
        {
            return (Controller.InheritedPublicIdMappingsDataTable)tablePublicIdMappings;
        }
    }

    /// <summary>
    /// Same pattern as Emails: both overloads create InheritedMissingRowsDataTable for the
    /// MissingRows property to cast.
    /// </summary>
    protected override SchemaTDS.MissingRowsDataTable CreateMissingRowsDataTable()
    {
        return new Controller.InheritedMissingRowsDataTable();
    }

    protected override SchemaTDS.MissingRowsDataTable CreateMissingRowsDataTable(DataTable table)
    {
        return new Controller.InheritedMissingRowsDataTable(table);
    }

    public Controller.InheritedMissingRowsDataTable MissingRows
    {
        get
        {
            return (Controller.InheritedMissingRowsDataTable)tableMissingRows;
        }
    }

    /// <summary>
    /// Compounded indentity increment that is divided into new unique identities
    /// to arrive at a common starting point
    /// </summary>
	public class Ids
	{
        /// <summary>
        /// Each member's value is its table's seed, so (int)tableType is the remainder every id of
        /// that table carries modulo increment; IsTypeId and GetNewId both rely on this. None has
        /// no generator, so GetNewId throws for it.
        /// </summary>
        public enum TableType
        {
            None = 0,
            Activity = Ids.activitySeed,
            ActivityBase = Ids.activityBaseSeed,
            Note = Ids.noteSeed,
            Share = Ids.shareSeed,
            Relation = Ids.relationSeed,
            Contact = Ids.contactSeed,
            NoteLink = Ids.noteLinkSeed,
            ShareChange = Ids.shareChangeSeed,
            OutlookSync = Ids.outlookSyncSeed,
            Sync = Ids.syncSeed,
            NotesShare = Ids.notesShareSeed,
            NoteAttachment = Ids.noteAttachmentSeed,
            FilterList = Ids.filterListSeed,
            Ads = Ids.adsSeed,
            AppLog = Ids.appLogSeed,
            LogField = Ids.logFieldSeed,
            Email = Ids.emailSeed,
            MissingRow = Ids.missingRowSeed
        }

        /// <summary>
        /// Seeds are distinct and all below increment, so id sequences never overlap: activities
        /// get 1, 101, 201…, notes 3, 103, 203…; a new table kind needs an unused seed under 100.
        /// </summary>
        const int activitySeed = 1;
        const int activityBaseSeed = 2;
        const int noteSeed = 3;
        const int shareSeed = 4;
        const int relationSeed = 5;
        const int contactSeed = 6;
        const int noteLinkSeed = 7;
        const int shareChangeSeed = 8;
        const int outlookSyncSeed = 9;
        const int syncSeed = 10;
        const int notesShareSeed = 11;
        const int noteAttachmentSeed = 12;
        const int filterListSeed = 13;
        const int adsSeed = 14;
        const int appLogSeed = 15;
        const int logFieldSeed = 16;
        const int emailSeed = 17;
        const int missingRowSeed = 18;

		/// <summary>
		/// Step between consecutive ids of one table and also the modulus that maps an id back to
		/// its table; every seed must stay below it.
		/// </summary>
		int increment = 100;

		/// <summary>
		/// High-water mark per table, the last id handed out or found. Starting at the seed means
		/// that with no Init and no rows the first new activity id is 1 + 100 = 101.
		/// </summary>
		int activityId = activitySeed;
		int activityBaseId = activityBaseSeed;
		int noteId = noteSeed;
		int shareId = shareSeed;
		int relationId = relationSeed;
		int contactId = contactSeed;
        int noteLinkId = noteLinkSeed;
        int shareChangeId = shareChangeSeed;
        int outlookSyncId = outlookSyncSeed;
        int syncId = syncSeed;
        int notesShareId = notesShareSeed;
        int noteAttachmentId = noteAttachmentSeed;
        int filterListId = filterListSeed;
        int adsId = adsSeed;
        int appLogId = appLogSeed;
        int logFieldId = logFieldSeed;
        int emailId = emailSeed;
        int missingRowId = missingRowSeed;

        /// <summary>
        /// One-slot buffers of ids queued by the SetStored* methods; 0 means empty, and the next
        /// matching GetNew* call returns and clears the slot instead of advancing the counter.
        /// </summary>
        int storedActivityId = 0;
        int storedActivityBaseId = 0;
        int storedNoteId = 0;
        int storedShareId = 0;
        int storedContactId = 0;

        /// <summary>
        /// Raises each counter to the highest id already in use so new ids cannot collide. The
        /// first pass reads the in-memory tables. The second replaces the two log counters with
        /// database MAX values whenever those come back as int, whether or not they are larger. The
        /// last pass raises counters to any higher Comm LocalId with the same remainder.
        /// </summary>
        internal void Init()
        {
            // Sorting Id DESC puts the largest id at index 0; the array cast works because each
            // typed table's GetRowType returns the Inherited row type, as
            // InheritedActivityBasesDataTable does below.
            Controller.InheritedActivity[] activities = (Controller.InheritedActivity[])App.Controller.Activities.Select("", "Id DESC");
            Controller.InheritedActivityBase[] activityBases = (Controller.InheritedActivityBase[])App.Controller.ActivityBases.Select("", "Id DESC");
            Controller.InheritedNote[] notes = (Controller.InheritedNote[])App.Controller.Notes.Select("", "Id DESC");
            Controller.InheritedActivitiesShare[] shares = (Controller.InheritedActivitiesShare[])App.Controller.ActivitiesShares.Select("", "Id DESC");
            Controller.InheritedActivitiesRelation[] relations = (Controller.InheritedActivitiesRelation[])App.Controller.ActivitiesRelations.Select("", "Id DESC");
            Controller.InheritedContact[] contacts = (Controller.InheritedContact[])App.Controller.Contacts.Select("", "Id DESC");
            Controller.InheritedActivitiesNotesLink[] noteLinks = (Controller.InheritedActivitiesNotesLink[])App.Controller.ActivitiesNotes.Select("", "Id DESC");
            Controller.InheritedShareChange[] shareChanges = (Controller.InheritedShareChange[])App.Controller.ShareChanges.Select("", "Id DESC");
            Controller.InheritedOutlookSync[] outlookSyncs = (Controller.InheritedOutlookSync[])App.Controller.OutlookSyncs.Select("", "Id DESC");
            Controller.InheritedSync[] syncs = (Controller.InheritedSync[])App.Controller.Syncs.Select("", "Id DESC");
            Controller.InheritedNotesShare[] notesShares = (Controller.InheritedNotesShare[])App.Controller.NotesShares.Select("", "Id DESC");
            Controller.InheritedNoteAttachment[] noteAttachments = (Controller.InheritedNoteAttachment[])App.Controller.NoteAttachments.Select("", "Id DESC");
            Controller.InheritedFilterList[] filterLists = (Controller.InheritedFilterList[])App.Controller.FilterLists.Select("", "Id DESC");
            Controller.InheritedAd[] ads = (Controller.InheritedAd[])App.Controller.Ads.Select("", "Id DESC");
            Controller.InheritedAppLogEntry[] appLogEntries = (Controller.InheritedAppLogEntry[])App.Controller.AppLogEntries.Select("", "Id DESC");
            // The field-entry table keys on FE_Id rather than Id, so both the sort and the read
            // below use that column.
            Controller.InheritedAppLogFieldEntry[] appLogFieldEntries = (Controller.InheritedAppLogFieldEntry[])App.Controller.AppLogFieldEntries.Select("", "FE_Id DESC");
            Controller.InheritedEmail[] emails = (Controller.InheritedEmail[])App.Controller.Emails.Select("", "Id DESC");
            Controller.InheritedMissingRow[] missingRows = (Controller.InheritedMissingRow[])App.Controller.MissingRows.Select("", "Id DESC");

            // Example: activities with ids 301 and 201 give activityId 301, so the next
            // GetNewActivityId returns 401; an empty table falls back to the seed 1, giving 101.
            this.activityId = activities.Length == 0 ? Controller.Ids.activitySeed : activities[0].Id;
            this.activityBaseId = activityBases.Length == 0 ? Controller.Ids.activityBaseSeed : activityBases[0].Id;
            this.noteId = notes.Length == 0 ? Controller.Ids.noteSeed : notes[0].Id;
            this.shareId = shares.Length == 0 ? Controller.Ids.shareSeed : shares[0].Id;
            this.relationId = relations.Length == 0 ? Controller.Ids.relationSeed : relations[0].Id;
            this.contactId = contacts.Length == 0 ? Controller.Ids.contactSeed : contacts[0].Id;
            this.noteLinkId = noteLinks.Length == 0 ? Controller.Ids.noteLinkSeed : noteLinks[0].Id;
            this.shareChangeId = shareChanges.Length == 0 ? Controller.Ids.shareChangeSeed : shareChanges[0].Id;
            this.outlookSyncId = outlookSyncs.Length == 0 ? Controller.Ids.outlookSyncSeed : outlookSyncs[0].Id;
            this.syncId = syncs.Length == 0 ? Controller.Ids.syncSeed : syncs[0].Id;
            this.notesShareId = notesShares.Length == 0 ? Controller.Ids.notesShareSeed : notesShares[0].Id;
            this.noteAttachmentId = noteAttachments.Length == 0 ? Controller.Ids.noteAttachmentSeed : noteAttachments[0].Id;
            this.filterListId = filterLists.Length == 0 ? Controller.Ids.filterListSeed : filterLists[0].Id;
            this.adsId = ads.Length == 0 ? Controller.Ids.adsSeed : ads[0].Id;
            this.appLogId = appLogEntries.Length == 0 ? Controller.Ids.appLogSeed : appLogEntries[0].Id;
            this.logFieldId = appLogFieldEntries.Length == 0 ? Controller.Ids.logFieldSeed : appLogFieldEntries[0].FE_Id;
            this.emailId = emails.Length == 0 ? Controller.Ids.emailSeed : emails[0].Id;
            this.missingRowId = missingRows.Length == 0 ? Controller.Ids.missingRowSeed : missingRows[0].Id;

            // The connection is opened only when it was found closed, and the finally block closes
            // it only in that case, so a connection the caller already had open is left open.
            bool reopened = App.Persistor.Connection.State == ConnectionState.Closed;
            try
            {
                if (reopened)
                {
                    App.Persistor.Connection.Open();
                }

                using (FirebirdSql.Data.FirebirdClient.FbCommand command = App.Persistor.Connection.CreateCommand())
                {
                    // MAX over an empty table returns DBNull, and any non-int result fails the
                    // type test, so in those cases appLogId keeps the value found in memory.
                    command.CommandText = "SELECT MAX(id) FROM AppLogEntries";
                    object idObj = command.ExecuteScalar();
                    if (idObj is int)
                    {
                        this.appLogId = (int)idObj;
                    }
                }

                using (FirebirdSql.Data.FirebirdClient.FbCommand command = App.Persistor.Connection.CreateCommand())
                {
                    // Same rule for the field-entry counter: only an int result replaces
                    // logFieldId.
                    command.CommandText = "SELECT MAX(fe_id) FROM AppLogFieldEntries";
                    object idObj = command.ExecuteScalar();
                    if (idObj is int)
                    {
                        this.logFieldId = (int)idObj;
                    }
                }
            }
            finally
            {
                if (reopened)
                {
                    App.Persistor.Connection.Close();
                }
            }

            {
                // A Comm's LocalId can be the id of a row from any table kind, so grouping
                // LocalIds by remainder modulo increment sorts them by table. This lets a counter
                // pass ids that are known only through Comms.
                Controller.InheritedComm[] comms = App.Controller.Comms.Select() as Controller.InheritedComm[];
                // Holds, per remainder, the largest LocalId seen; entries start at 0, so a
                // remainder with no Comms never raises a counter.
                int[] maxIdByIndex = new int[increment];
                foreach (Controller.InheritedComm comm in comms)
                {
                    // Example: LocalIds 501 and 1201 both land in bucket 1, which ends at 1201.
                    if (comm.LocalId > maxIdByIndex[comm.LocalId % increment])
                    {
                        maxIdByIndex[comm.LocalId % increment] = comm.LocalId;
                    }
                }

                // With activityId 301 (remainder 1) and bucket 1 at 1201, the counter becomes 1201
                // and the next activity id is 1301. Only the sixteen counters checked here are
                // compared; emailId and missingRowId keep the values set above.
                if (maxIdByIndex[activityId % increment] > activityId)
                {
                    activityId = maxIdByIndex[activityId % increment];
                }
                if (maxIdByIndex[activityBaseId % increment] > activityBaseId)
                {
                    activityBaseId = maxIdByIndex[activityBaseId % increment];
                }
                if (maxIdByIndex[noteId % increment] > noteId)
                {
                    noteId = maxIdByIndex[noteId % increment];
                }
                if (maxIdByIndex[shareId % increment] > shareId)
                {
                    shareId = maxIdByIndex[shareId % increment];
                }
                if (maxIdByIndex[relationId % increment] > relationId)
                {
                    relationId = maxIdByIndex[relationId % increment];
                }
                if (maxIdByIndex[contactId % increment] > contactId)
                {
                    contactId = maxIdByIndex[contactId % increment];
                }
                if (maxIdByIndex[noteLinkId % increment] > noteLinkId)
                {
                    noteLinkId = maxIdByIndex[noteLinkId % increment];
                }
                if (maxIdByIndex[shareChangeId % increment] > shareChangeId)
                {
                    shareChangeId = maxIdByIndex[shareChangeId % increment];
                }
                if (maxIdByIndex[outlookSyncId % increment] > outlookSyncId)
                {
                    outlookSyncId = maxIdByIndex[outlookSyncId % increment];
                }
                if (maxIdByIndex[syncId % increment] > syncId)
                {
                    syncId = maxIdByIndex[syncId % increment];
                }
                if (maxIdByIndex[notesShareId % increment] > notesShareId)
                {
                    notesShareId = maxIdByIndex[notesShareId % increment];
                }
                if (maxIdByIndex[noteAttachmentId % increment] > noteAttachmentId)
                {
                    noteAttachmentId = maxIdByIndex[noteAttachmentId % increment];
                }
                if (maxIdByIndex[filterListId % increment] > filterListId)
                {
                    filterListId = maxIdByIndex[filterListId % increment];
                }
                if (maxIdByIndex[adsId % increment] > adsId)
                {
                    adsId = maxIdByIndex[adsId % increment];
                }
                if (maxIdByIndex[appLogId % increment] > appLogId)
                {
                    appLogId = maxIdByIndex[appLogId % increment];
                }
                if (maxIdByIndex[logFieldId % increment] > logFieldId)
                {
                    logFieldId = maxIdByIndex[logFieldId % increment];
                }
            }
        }

        /// <summary>
        /// True when id carries the remainder of tableType. Example: for Note (3), 503 gives (500 %
        /// 100) == 0, true; 501 gives 498 % 100 = 98, false. With None (0) any multiple of 100
        /// matches.
        /// </summary>
        internal bool IsTypeId(Ids.TableType tableType, int id)
        {
            return ((id - (int)tableType) % increment) == 0;
        }

        /// <summary>
        /// Routes to the per-table method, so the stored-id slots are honoured here too; None or
        /// any value not listed throws.
        /// </summary>
        internal int GetNewId(Ids.TableType tableType)
        {
            switch (tableType)
            {
                case Ids.TableType.Activity:
                    return GetNewActivityId();
                case Ids.TableType.ActivityBase:
                    return GetNewActivityBaseId();
                case Ids.TableType.Ads:
                    return GetNewAdsId();
                case Ids.TableType.AppLog:
                    return GetNewAppLogId();
                case Ids.TableType.Contact:
                    return GetNewContactId();
                case Ids.TableType.FilterList:
                    return GetNewFilterListId();
                case Ids.TableType.LogField:
                    return GetNewLogFieldId();
                case Ids.TableType.Note:
                    return GetNewNoteId();
                case Ids.TableType.NoteAttachment:
                    return GetNewNoteAttachmentId();
                case Ids.TableType.NoteLink:
                    return GetNewNoteLinkId();
                case Ids.TableType.NotesShare:
                    return GetNewNotesShareId();
                case Ids.TableType.OutlookSync:
                    return GetNewOutlookSyncId();
                case Ids.TableType.Relation:
                    return GetNewRelationId();
                case Ids.TableType.Share:
                    return GetNewShareId();
                case Ids.TableType.ShareChange:
                    return GetNewShareChangeId();
                case Ids.TableType.Sync:
                    return GetNewSyncId();
                case Ids.TableType.Email:
                    return GetNewEmailId();
                case Ids.TableType.MissingRow:
                    return GetNewMissingRowId();
                default:
                    throw new Exception("Unknown Table type in GetNewId request");
            }
        }
		
		/// <summary>
		/// A queued stored id is returned once and the slot cleared, leaving activityId untouched.
		/// Otherwise the counter advances by increment, e.g. 301 becomes 401.
		/// </summary>
		internal int GetNewActivityId()
		{
            if (storedActivityId != 0)
            {
                int idToReturn = storedActivityId;
                storedActivityId = 0;
                return idToReturn;
            }
			activityId += increment;
			return activityId;
		}

        /// <summary>
        /// Queues the id that the next GetNewActivityId call will return, for example the id a new
        /// row's constructor assigns. Throws if an earlier stored id is still unconsumed. Storing 0
        /// leaves the slot effectively empty, since 0 marks it as free.
        /// </summary>
        internal void SetStoredActivityId(int activityId)
        {
            if (storedActivityId != 0)
            {
                throw new Exception(string.Format("Error in SetStoredActivityId, setting activityId to {0} when we haven't consumed current stored value of {1}", activityId, storedActivityId));
            }
            storedActivityId = activityId;
        }

		/// <summary>
		/// Called from the InheritedActivityBase constructor, so a stored id set beforehand becomes
		/// the id of the next ActivityBase row created.
		/// </summary>
		internal int GetNewActivityBaseId()
		{
            if (storedActivityBaseId != 0)
            {
                int idToReturn = storedActivityBaseId;
                storedActivityBaseId = 0;
                return idToReturn;
            }
			activityBaseId += increment;
			return activityBaseId;
		}

        /// <summary>
        /// One pending id at most; a second call before consumption throws and reports both values.
        /// </summary>
        internal void SetStoredActivityBaseId(int activityBaseId)
        {
            if (storedActivityBaseId != 0)
            {
                throw new Exception(string.Format("Error in SetStoredActivityBaseId, setting activityBaseId to {0} when we haven't consumed current stored value of {1}", activityBaseId, storedActivityBaseId));
            }
            storedActivityBaseId = activityBaseId;
        }

        /// <summary>
        /// Same stored-slot-then-increment rule as activities, applied to notes.
        /// </summary>
        internal int GetNewNoteId()
        {
            if (storedNoteId != 0)
            {
                int idToReturn = storedNoteId;
                storedNoteId = 0;
                return idToReturn;
            }
            noteId += increment;
            return noteId;
        }

        /// <summary>
        /// Queues a single note id for the next GetNewNoteId; throws while one is still pending.
        /// </summary>
        internal void SetStoredNoteId(int noteId)
        {
            if (storedNoteId != 0)
            {
                throw new Exception(string.Format("Error in SetStoredNoteId, setting noteId to {0} when we haven't consumed current stored value of {1}", noteId, storedNoteId));
            }
            storedNoteId = noteId;
        }

        /// <summary>
        /// Stored share id wins over the counter; otherwise shareId advances by 100.
        /// </summary>
        internal int GetNewShareId()
        {
            if (storedShareId != 0)
            {
                int idToReturn = storedShareId;
                storedShareId = 0;
                return idToReturn;
            }
            shareId += increment;
            return shareId;
        }

        /// <summary>
        /// Single-slot queue for share ids with the same unconsumed-value check.
        /// </summary>
        internal void SetStoredShareId(int shareId)
        {
            if (storedShareId != 0)
            {
                throw new Exception(string.Format("Error in SetStoredShareId, setting shareId to {0} when we haven't consumed current stored value of {1}", shareId, storedShareId));
            }
            storedShareId = shareId;
        }

        /// <summary>
        /// Relations have no stored slot, so every call advances the counter.
        /// </summary>
        internal int GetNewRelationId()
        {
            relationId += increment;
            return relationId;
        }

        /// <summary>
        /// Contacts follow the stored-slot-then-increment rule.
        /// </summary>
        internal int GetNewContactId()
        {
            if (storedContactId != 0)
            {
                int idToReturn = storedContactId;
                storedContactId = 0;
                return idToReturn;
            }
            contactId += increment;
            return contactId;
        }

        /// <summary>
        /// Queues the next contact id; throws if the previous one was never taken.
        /// </summary>
        internal void SetStoredContactId(int contactId)
        {
            if (storedContactId != 0)
            {
                throw new Exception(string.Format("Error in SetStoredContactId, setting contactId to {0} when we haven't consumed current stored value of {1}", contactId, storedContactId));
            }
            storedContactId = contactId;
        }

        /// <summary>
        /// The counters from here down have no stored slot and simply step by increment on each
        /// call.
        /// </summary>
        internal int GetNewNoteLinkId()
        {
            noteLinkId += increment;
            return noteLinkId;
        }

        internal int GetNewShareChangeId()
		{
			shareChangeId += increment;
			return shareChangeId;
		}

        internal int GetNewOutlookSyncId()
        {
            outlookSyncId += increment;
            return outlookSyncId;
        }

        internal int GetNewSyncId()
        {
            syncId += increment;
            return syncId;
        }

        internal int GetNewNotesShareId()
        {
            notesShareId += increment;
            return notesShareId;
        }

        internal int GetNewNoteAttachmentId()
        {
            noteAttachmentId += increment;
            return noteAttachmentId;
        }

        internal int GetNewFilterListId()
        {
            filterListId += increment;
            return filterListId;
        }

        internal int GetNewAdsId()
        {
            adsId += increment;
            return adsId;
        }

        /// <summary>
        /// Its starting value may come from the database MAX in Init rather than from the in-memory
        /// table.
        /// </summary>
        internal int GetNewAppLogId()
        {
            appLogId += increment;
            return appLogId;
        }

        /// <summary>
        /// Counts in the FE_Id sequence, seeded from the database MAX(fe_id) when Init finds one.
        /// </summary>
        internal int GetNewLogFieldId()
        {
            logFieldId += increment;
            return logFieldId;
        }

        /// <summary>
        /// emailId is set in Init only from the in-memory Emails table, not from Comm LocalIds.
        /// </summary>
        internal int GetNewEmailId()
        {
            emailId += increment;
            return emailId;
        }

        /// <summary>
        /// Like emailId, missingRowId is set only from the loaded MissingRows table.
        /// </summary>
        internal int GetNewMissingRowId()
        {
            missingRowId += increment;
            return missingRowId;
        }

    }   // Controller.Ids

    ///<summary>
    ///Raised when something changes in the team member/owner structure (i.e. when ownership of an activity changes to a different contact and/or to a different parent activity)
    ///</summary>
    public class HierarchyChangeEventArgs : EventArgs
    {
        /// <summary>
        /// Values captured at construction and exposed read-only; activityId is passed separately
        /// from activity and is not checked against it.
        /// </summary>
        int owner;
        Controller.InheritedActivity activity;
        int activityId;
        int newParentId;
        int oldParentId;

        /// <summary>
        /// Copies the five arguments as given; activity may be null if the caller passes null.
        /// </summary>
        public HierarchyChangeEventArgs(int owner, Controller.InheritedActivity activity,
            int activityId, int newParentId, int oldParentId)
        {
            this.owner = owner;
            this.activity = activity;
            this.activityId = activityId;
            this.newParentId = newParentId;
            this.oldParentId = oldParentId;
        }

        public virtual int Owner
        {
            get
            {
                return owner;
            }
        }

        public virtual int ActivityId
        {
            get
            {
                return activityId;
            }
        }

        public virtual Controller.InheritedActivity Activity
        {
            get
            {
                return activity;
            }
        }

        public virtual int NewParentId
        {
            get
            {
                return newParentId;
            }
        }

        public virtual int OldParentId
        {
            get
            {
                return oldParentId;
            }
        }
    }   // HierarchyChangeEventArgs

    ///<summary>
    ///Inherited version of ActivityBasesDataTable
    ///</summary>
    public class InheritedActivityBasesDataTable : SchemaTDS.ActivityBasesDataTable
    {
        /// <summary>
        /// Setting true also flags App.Controller.HasChanges; setting false clears only this
        /// table's flag and leaves the controller flag as it was.
        /// </summary>
        internal bool HasChanges
        {
            get
            {
                return hasChanges;
            }
            set
            {
                hasChanges = value;
                if (hasChanges)
                {
                    App.Controller.HasChanges = value;
                }
            }
        }
        private bool hasChanges;

        internal InheritedActivityBasesDataTable()
        {
        }

        internal InheritedActivityBasesDataTable(DataTable table)
            : base(table)
        {
        }

        /// <summary>
        /// Makes NewRow and row loading create InheritedActivityBase, whose constructor assigns an
        /// id and defaults to rows that still carry NULLID.
        /// </summary>
        protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
        {
            return new Controller.InheritedActivityBase(builder);
        }

        /// <summary>
        /// Typed row arrays from Select use this type, which lets callers cast results to
        /// InheritedActivityBase[].
        /// </summary>
        protected override Type GetRowType()
        {
            return typeof(Controller.InheritedActivityBase);
        }

        /// <summary>
        /// Returns null through the as-cast if the row is not an InheritedActivityBase; an
        /// out-of-range index throws.
        /// </summary>
        public Controller.InheritedActivityBase this[int index]
        {
            get
            {
                return this.Rows[index] as Controller.InheritedActivityBase;
            }
        }

        /// <summary>
        /// The returned row is detached but already has a fresh id from its constructor; it enters
        /// the table only through AddActivityBase.
        /// </summary>
        public Controller.InheritedActivityBase NewActivityBase()
        {
            return NewRow() as Controller.InheritedActivityBase;
        }

        public event DataRowChangeEventHandler ActivityBaseAdded;

        ///<summary>
        ///Takes the provided row and adds it to the ActivityBasesDataTable.  Simply calls the inherited method and then raises the ActivityBaseAdded event.
        ///</summary>
        public override void AddActivityBase(Solnotec.SchemaTDS.ActivityBase row)
        {
            // The base add runs first so the row is in the table before it is flagged, persisted
            // and reported to ActivityBaseAdded handlers.
            base.AddActivityBase(row);
            this.HasChanges = true;
            App.Controller.PersistRowAsNeeded(DataRowAction.Add, row);
            if (ActivityBaseAdded != null)
            {
                this.ActivityBaseAdded(this, new DataRowChangeEventArgs(row, DataRowAction.Add));
            }
        }

        ///<summary>
        ///Takes the provided row and adds it to the ActivityBasesDataTable.  Assigns the provided publicId in the name spverification provider; this
        ///allows properly identifying future messaged rows that are about the added row.
        ///</summary>
        public void AddActivityBase(Solnotec.SchemaTDS.ActivityBase row, string publicId)
        {
            // The public-id mapping is made before the add so that persistence and event handlers
            // run by the add can already resolve it; row.Id must already hold its final id.
            App.Controller.Comms.EnsurePublicId(publicId, row.Id);
            this.AddActivityBase(row);
        }

        ///<summary>
        ///Looks up an ActivityBase based on the private id of its name space verification provider identity in the Activity's namespace comm
        ///</summary>
        public Controller.InheritedActivityBase FindByPublicId(string publicId)
        {
            // Returns null when no Comm matches the public id, or when FindById finds no row with
            // the Comm's LocalId.
            SchemaTDS.Comm comm = App.Controller.Comms.FindByPublicId(publicId);
            if (comm == null)
            {
                return null;
            }
            return this.FindById(comm.LocalId) as Controller.InheritedActivityBase;
        }

        protected override void OnColumnChanged(DataColumnChangeEventArgs e)
        {
            // While the controller flag is set the base handler is skipped as well, so no
            // ColumnChanged event fires and nothing is marked for persistence.
            if (App.Controller.columnChangeHandled)
            {
                return;
            }
            
            base.OnColumnChanged(e);

            // Records the column change for persistence against the ActivityBases column set.
            App.Controller.MarkRowAsNeeded(e.Column, e.Row, Persistor.activityBasesColumns, false);

            // A new Requestor is copied to every child activity, so an ActivityBase and its
            // activities keep one requestor; each assignment fires the activities table's own
            // change handling.
            if (e.Column == this.RequestorColumn)
            {
                Controller.InheritedActivityBase activityBase = e.Row as Controller.InheritedActivityBase;

                Controller.InheritedActivity[] activities = activityBase.GetActivities();
                foreach (Controller.InheritedActivity activity in activities)
                {
                    activity[App.Controller.Activities.RequestorColumn] = e.ProposedValue;
                }
            }
        }

        protected override void OnRowChanged(DataRowChangeEventArgs e)
        {
            // As in OnColumnChanged, the controller flag suppresses both this handling and the
            // base RowChanged event.
            if (App.Controller.rowChangeHandled)
            {
                return;
            }
            
            base.OnRowChanged(e);

            // Only edits are flagged and persisted here; adds go through AddActivityBase, which
            // already does both.
            if (e.Action == DataRowAction.Change)
            {
                this.HasChanges = true;
                App.Controller.PersistRowAsNeeded(e.Action, e.Row);
            }
        }

        protected override void OnRowDeleting(DataRowChangeEventArgs e)
        {
            // The id is read before the base delete runs, while the row's values are still
            // readable.
            int localId = (int)e.Row[App.Controller.ActivityBases.IdColumn];

            // deleting section for "activity" type is handled using the activitiesDataTable wrapper class in activitiesDataTable.OnRowDeleting,
            // all other activitiy types will use the activityBaseDataTable wrapper to handle deleting event
            App.Controller.Comms.SetSync(localId, SyncStates.NotShared, SyncReasons.Deleted, false);

            base.OnRowDeleting (e);
        }

    }   // InheritedActivityBasesDataTable

    ///<summary>
    ///An ActivityBase is the parent row of Activity data.  Inherited version of ActivityBaseRow.
    ///</summary>
    public class InheritedActivityBase : SchemaTDS.ActivityBase
    {
        internal InheritedActivityBase(DataRowBuilder builder)
            : base(builder)
        {
            // Only rows whose Id still equals Controller.NULLID get a new id and defaults; rows
            // arriving with an id keep their values.
            if (this.Id == Controller.NULLID)
            {
                // Consumes a stored ActivityBase id if one was queued, otherwise the next counter
                // value.
                this.Id = App.Controller.ids.GetNewActivityBaseId();
                // Created and Modified share a single timestamp.
                this.Created = this.Modified = System.DateTime.Now;
                this.Requestor = App.Identity.Id;
                this.Sharing = 0;
                this.Requestor = App.Identity.Id;
				this.NotificationLevel = 0;
            }
        }

        /// <summary>
        /// Returns Controller.NULLID for a null column instead of reading the base property; the
        /// setter passes straight through.
        /// </summary>
        public override int Requestor
        {
            get
            {
                if (IsRequestorNull())
                {
                    return Controller.NULLID;
                }
                else
                {
                    return base.Requestor;
                }
            }
            set
            {
                base.Requestor = value;
            }
        }

        /// <summary>
        /// Sync state is not a column on this row; it is read from and written to the Comms table
        /// keyed by this row's Id.
        /// </summary>
        internal Controller.SyncStates SyncState
        {
            get
            {
                return App.Controller.Comms.GetSyncState(this.Id);
            }
            set
            {
                App.Controller.Comms.SetSync(this.Id, value);
            }
        }

        internal bool IsSuppressed
        {
            get
            {
                return (this.NotificationLevel == (int)Controller.NotificationLevel.Suppressed);
            }
        }

        /// <summary>
        /// Setting false writes Normal, so clearing a watch on a Suppressed row also lifts the
        /// suppression.
        /// </summary>
        internal bool IsWatched
        {
            get
            {
                return (this.NotificationLevel == (int)Controller.NotificationLevel.High);
            }
            set
            {
                this.NotificationLevel = value ? (int)Controller.NotificationLevel.High : (int)Controller.NotificationLevel.Normal;
            }
        }

        public Controller.InheritedActivity[] GetActivities()
        {
            // The as-cast yields null if the base returns an array of another row type.
            return base.GetActivities() as Controller.InheritedActivity[];
        }

        /// <summary>
        /// Returns the first activity whose Owner matches, or null when none does.
        /// </summary>
        public Controller.InheritedActivity GetActivityByOwner(int owner)
        {
            Controller.InheritedActivity[] activities = this.GetActivities();
            foreach (Controller.InheritedActivity activity in activities)
            {
                if (activity.Owner == owner)
                {
                    return activity;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the current identity's own activity as soon as it is found. Otherwise it picks
        /// the activity with the latest Modified. The strict comparison keeps the earlier one on
        /// ties, and null comes back when there are no activities or all Modified values equal
        /// DateTime.MinValue.
        /// </summary>
        public Controller.InheritedActivity GetAVersion()
        {
            Controller.InheritedActivity[] activities = this.GetActivities();

                DateTime newest = DateTime.MinValue;            

            Controller.InheritedActivity newestActivity = null;

            foreach (Controller.InheritedActivity activity in activities)
            {
                if (activity.Owner == App.Identity.Id)
                {
                    return activity;
                }
                else if (activity.Modified > newest)
                {
                    newestActivity = activity;
                    newest = newestActivity.Modified;
                }
            }
 
            return newestActivity;
        }

        /// <summary>
        /// Deletes this row only when no activity, note link or share still points at it.
        /// CurrentRows leaves out rows already deleted, so pending deletions do not keep the base
        /// alive.
        /// </summary>
        public void DeleteIfUnreferenced()
        {
            bool stillHasActivities = 
                App.Controller.Activities.Select(
                string.Format("{0} = {1}", 
                    App.Controller.Activities.ActivityBaseIdColumn.ColumnName,
                    this.Id), "", DataViewRowState.CurrentRows
                ).Length > 0;

            bool stillHasNotes =
                App.Controller.ActivitiesNotes.Select(string.Format("{0} = {1}",
                    App.Controller.ActivitiesNotes.ActivityBaseIdColumn.ColumnName,
                    this.Id), "", DataViewRowState.CurrentRows).Length > 0;

            bool stillHasShares =
                App.Controller.ActivitiesShares.Select(string.Format("{0} = {1}",
                    App.Controller.ActivitiesShares.ActivityBaseIdColumn.ColumnName,
                    this.Id), "", DataViewRowState.CurrentRows).Length > 0;

            if (!stillHasActivities && !stillHasNotes && !stillHasShares)
            {
                this.Delete();
            }
        }

        /// <summary>
        /// Excludes the current identity but not duplicates. The result has one entry per share, in
        /// Select order, and an entry is null where the share's Contact is not an InheritedContact.
        /// </summary>
        public Controller.InheritedContact[] GetSharedContacts()
        {
            string filter = string.Format("ActivityBaseId = {0} AND ContactId <> {1}",
                this.Id, App.Identity.Id);
            Controller.InheritedActivitiesShare[] shares =
                App.Controller.ActivitiesShares.Select(filter) as Controller.InheritedActivitiesShare[];
            Controller.InheritedContact[] contacts = new Controller.InheritedContact[shares.Length];
            for (int i = 0; i < shares.Length; i++)
            {
                contacts[i] = shares[i].Contact as Controller.InheritedContact;
            }
            return contacts;
        }

        /// <summary>
        /// Duplicates are dropped with ArrayList.Contains, which compares by Equals; sorting uses
        /// the contacts' own comparison.
        /// </summary>
        public Controller.InheritedContact[] GetUniqueShareContacts(bool includeMyself,
            bool sort)
        {
            ArrayList contacts = new ArrayList();
            Controller.InheritedActivitiesShare[] shares =
                GetActivitiesShares() as Controller.InheritedActivitiesShare[];
            foreach (Controller.InheritedActivitiesShare share in shares)
            {
                if (includeMyself || share.ContactId != App.Identity.Id)
                {
                    Controller.InheritedContact contact = share.Contact as Controller.InheritedContact;
                    if (!contacts.Contains(contact))
                    {
                        contacts.Add(contact);
                    }
                }
            }
            if (sort)
            {
                contacts.Sort();
            }
            return contacts.ToArray(typeof(Controller.InheritedContact)) as Controller.InheritedContact[];
        }

        /// <summary>
        /// Combines current share contacts with destination contacts from ShareChanges for this
        /// base, so contacts no longer shared with still appear; unresolved contacts are skipped.
        /// </summary>
        public Controller.InheritedContact[] GetUniqueEverSharedWithContacts(bool includeMyself,
            bool sort)
        {
            ArrayList contacts = new ArrayList();
            Controller.InheritedActivitiesShare[] shares =
                GetActivitiesShares() as Controller.InheritedActivitiesShare[];
            foreach (Controller.InheritedActivitiesShare share in shares)
            {
                if (includeMyself || share.ContactId != App.Identity.Id)
                {
                    Controller.InheritedContact contact = share.Contact as Controller.InheritedContact;
                    if (contact != null && !contacts.Contains(contact))
                    {
                        contacts.Add(contact);
                    }
                }
            }
            Controller.InheritedShareChange[] changes =
                App.Controller.ShareChanges.Select("activityBaseId = " + Id) as Controller.InheritedShareChange[];
            foreach (Controller.InheritedShareChange change in changes)
            {
                if (includeMyself || change.DestinationContact != App.Identity.Id)
                {
                    Controller.InheritedContact contact = App.Controller.Contacts.FindById(change.DestinationContact) as Controller.InheritedContact;
                    if (contact != null && !contacts.Contains(contact))
                    {
                        contacts.Add(contact);
                    }
                }
            }
            if (sort)
            {
                contacts.Sort();
            }
            return contacts.ToArray(typeof(Controller.InheritedContact)) as Controller.InheritedContact[];
        }

        /// <summary>
        /// Without shares the list holds a single unsorted entry: the current identity as
        /// NotShared. Otherwise it has one entry per share with RoleType cast to Roles, sorted.
        /// </summary>
        public ArrayList ContactsInRoles
        {
            get
            {
                ArrayList contacts = new ArrayList();
                Controller.InheritedActivitiesShare[] shares =
                    GetActivitiesShares() as Controller.InheritedActivitiesShare[];

                if (shares == null ||
                    shares.Length == 0)
                {
                    contacts.Add(new Controller.ContactInRole(App.Identity.Contact, Controller.Roles.NotShared));
                }
                else
                {
                    foreach (Controller.InheritedActivitiesShare share in shares)
                    {
                        contacts.Add(new Controller.ContactInRole(share.Contact as Controller.InheritedContact,
                            (Controller.Roles)share.RoleType));
                    }

                    contacts.Sort();
                }

                return contacts;
            }
        }

        public Controller.InheritedNote[] GetNotes()
        {
            // One note per link, in link order; an entry is null where the linked Note is not an
            // InheritedNote.
            Controller.InheritedActivitiesNotesLink[] links =
                GetActivitiesNotes() as Controller.InheritedActivitiesNotesLink[];
            Controller.InheritedNote[] notes = new Controller.InheritedNote[links.Length];
            for (int i = 0; i < links.Length; i++)
            {
                notes[i] = links[i].Note as Controller.InheritedNote;
            }

            return notes;
        }

        /// <summary>
        /// Keeps only notes whose Owner equals ownerId, in link order; the result is empty when
        /// none match.
        /// </summary>
        public Controller.InheritedNote[] GetNotes(int ownerId)
        {
            Controller.InheritedActivitiesNotesLink[] links =
                GetActivitiesNotes() as Controller.InheritedActivitiesNotesLink[];
            ArrayList notes = new ArrayList();

            for (int i = 0; i < links.Length; i++)
            {
                Controller.InheritedNote note = links[i].Note as Controller.InheritedNote;
                if (note.Owner == ownerId)
                {
                    notes.Add(note);
                }
            }

            return notes.ToArray(typeof(Controller.InheritedNote)) as Controller.InheritedNote[];
        }
    }   // InheritedActivityBase
 
    ///<summary>
    ///Inherited version of ActivitiesDataTable which allows us to add custom events for Activity specific changes which can be handled in special ways
    ///</summary>
    public partial class InheritedActivitiesDataTable : SchemaTDS.ActivitiesDataTable
    {        
        ///<summary>
        ///Called When the name (title) on an Activity Changes
        ///</summary>
        public event ActivitiesNameChangedEventHandler ActivitiesNameChanged;
        ///<summary>
        ///Called When a TextField (not just name) on an Activity Changes
        ///</summary>
        public event ActivitiesTextFieldChangedEventHandler ActivitiesTextFieldChanged;

        private static int nextLocalId;

        private DataView viewByActivityBaseOwner;
        internal Hashtable userFieldNames;

        ///<summary>
        ///This property is set if the table has changed since it's change status was last cleared
        ///</summary>
        internal bool HasChanges
        {
            get
            {
                return this.hasChanges;
            }
            // As in the ActivityBases table, true propagates to App.Controller.HasChanges, while
            // false clears only this table's flag.
            set
            {
                hasChanges = value;
                if (this.hasChanges)
                {
                    App.Controller.HasChanges = value;
                }
            }
        }
    }   // InheritedActivitiesDataTable
}
}
