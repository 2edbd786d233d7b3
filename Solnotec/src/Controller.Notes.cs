/*
 * Builds, adds, changes, deletes and attaches to note rows in the typed notes table. The NewNote
 * overloads create an unadded row whose RTF contents and UIHeight come from attachments, file
 * names, a url, emails or an ad. AddNote adds the row, flags changes, marks shared notes for sync,
 * persists the row and raises NoteAdded. The table overrides normalize empty contents, mark or
 * persist changed columns and rows, and on deletion queue a sync record for shared notes before
 * the row's id is marked not shared. The row class gives new notes their id, owner and defaults,
 * deletes its attachments and activity links before itself, and its Attach overloads add
 * attachment rows keyed by NoteId.
 */
namespace Solnotec {
    using System;
    using System.Data;
    using System.Text;
    using System.Diagnostics;
    using System.IO;
    using System.Windows.Forms;
    using Solnotec.IOutlook;

    public partial class Controller : SchemaTDS {

        #region InheritedNotesTable      
        /// <summary>
        /// Typed notes table whose rows are always InheritedNote, so the casts in the indexer and
        /// the NewNote overloads hold.
        /// </summary>
        public class InheritedNotesDataTable : SchemaTDS.NotesDataTable {
            /// <summary>
            /// Multiplied by 1024 in InheritedNote.Contents, so 50 gives a truncation limit of
            /// 51200 passed to Util.TruncateRtf.
            /// </summary>
            public static readonly int MAX_NOTE_LENGTH = 50;

            private bool hasChanges = false;
            /// <summary>
            /// Setting true also raises the controller-wide HasChanges flag. Setting false clears
            /// only this table's flag and leaves the controller's flag as it was.
            /// </summary>
            internal bool HasChanges {
                get {
                    return hasChanges;
                }
                set {
                    hasChanges = value;
                    if (hasChanges) App.Controller.HasChanges = true; // let the app know
                }
            }

            internal InheritedNotesDataTable() : base() {
            }
            internal InheritedNotesDataTable(DataTable table) : base(table) {
            }

            #region Method Overrides
            /// <summary>
            /// Makes NewRow, and so every NewNote overload, produce InheritedNote rows, which runs
            /// the InheritedNote constructor's defaults.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new InheritedNote(builder);
            }

            /// <summary>
            /// Kept in step with NewRowFromBuilder so the table reports the same row type it
            /// builds.
            /// </summary>
            protected override Type GetRowType() {
                return typeof(InheritedNote);
            }

            #endregion Method Overrides

            public InheritedNote this[int index] {
                get {
                    return (InheritedNote)this.Rows[index];
                }
            }
            /// <summary>
            /// Returns a detached row; callers must still add it, for example through AddNote,
            /// before it is persisted or synced.
            /// </summary>
            public InheritedNote NewNote() {
                return (InheritedNote) NewRow();
            }

            /// <summary>
            /// A single text attachment becomes the note body, with height 45 + 15 * rtfLength / 80
            /// in integer math; an 800-character RTF gives 45 + 150 = 195. Otherwise the note lists
            /// the attachments and gets height 16 + 16 per attachment, so 3 give 64. An empty array
            /// leaves the constructor defaults: UIHeight 40 and the contents the row already had.
            /// </summary>
            public InheritedNote NewNote(InheritedNoteAttachment[] attachments) {
                InheritedNote newNote = NewNote();
                if (attachments.Length == 1 && attachments[0].AttachmentType == (int)NoteAttachmentTypes.Text) {
                    newNote.Contents = Util.TextToRtf(attachments[0].Description);
                    newNote.UIHeight = 45 + 15 * newNote.Contents.Length / 80;
                } else if (attachments.Length > 0) {
                    StringBuilder sb = new StringBuilder("Attachments:\r\n");
                    foreach (InheritedNoteAttachment item in attachments) {
                        // Types other than File, URL and OutlookEmail add no line but still count
                        // toward the height.
                        switch ((NoteAttachmentTypes)item.AttachmentType) {
                            case NoteAttachmentTypes.File:
                                // When the attachment Name begins with \\ the Address is written
                                // inside angle brackets.
                                if (item.Name.StartsWith(@"\\")) sb.AppendFormat("File: <{0}>\r\n", item.Address);
                                else sb.AppendFormat("File: {0}\r\n", item.Address);
                                break;
                            case NoteAttachmentTypes.URL:
                                sb.Append("Web: ");
                                sb.Append(item.Address);
                                sb.Append("\r\n");
                                break;
                            case NoteAttachmentTypes.OutlookEmail:
                                sb.Append("Email: ");
                                sb.Append(item.Name);
                                sb.Append("\r\n");
                                break;
                        }
                    }
                    newNote.Contents = Util.TextToRtf(sb.ToString());
                    newNote.UIHeight = 16 + 16 * attachments.Length;
                }
                return newNote;
            }

            /// <summary>
            /// Each name is converted with ShareCollection.PathToUnc only when the
            /// AutoResolveFileAttachment preference is on. UNC results are bracketed, and the
            /// height is 16 + 16 per name, so an empty array gives empty text and height 16.
            /// </summary>
            public InheritedNote NewNote(string[] filenames) {
                InheritedNote newNote = NewNote();
                StringBuilder sb = new StringBuilder();
                string filename;
                foreach (string filenameLiteral in filenames) {
                    filename = App.Preferences.AutoResolveFileAttachment ? ShareCollection.PathToUnc(filenameLiteral) : filenameLiteral;
                    if (filename.StartsWith(@"\\")) sb.AppendFormat("File: <{0}>\r\n", filename);
                    else sb.AppendFormat("File: {0}\r\n", filename);
                }
                newNote.Contents = Util.TextToRtf(sb.ToString());
                newNote.UIHeight = 16 + 16 * filenames.Length;
                return newNote;
            }

            /// <summary>
            /// One fixed-height line of 32 for a single url.
            /// </summary>
            public InheritedNote NewNote(string url) {
                InheritedNote newNote = NewNote();
                StringBuilder sb = new StringBuilder("Web: ");
                sb.Append(url);
                newNote.Contents = Util.TextToRtf(sb.ToString());
                newNote.UIHeight = 32;
                return newNote;
            }

            /// <summary>
            /// Same sizing as the attachment overload: one email gets its full snippet and the
            /// length-based height, any other count gets a header plus one short snippet per email.
            /// An empty array takes the list branch and produces only the header at height 16.
            /// </summary>
            public InheritedNote NewNote(MailItem[] emails) {
                InheritedNote newNote = NewNote();
                if (emails.Length == 1) {
                    newNote.Contents = Util.TextToRtf(Util.EmailSnippet(emails[0]));
                    newNote.UIHeight = 45 + 15 * newNote.Contents.Length / 80;
                } else {
                    StringBuilder sb = new StringBuilder("Attached emails:\n");
                    foreach (MailItem email in emails) {
                        sb.Append(Util.EmailShortSnippet(email));
                        sb.Append("\r\n");
                    }
                    newNote.Contents = Util.TextToRtf(sb.ToString());
                    newNote.UIHeight = 16 + 16 * emails.Length;
                }
                return newNote;
            }

            /// <summary>
            /// Same layout as the MailItem overload, but the list lines end with \n instead of
            /// \r\n.
            /// </summary>
            internal InheritedNote NewNote(Email[] emails) {
                InheritedNote newNote = NewNote();
                if (emails.Length == 1) {
                    newNote.Contents = Util.TextToRtf(Util.EmailSnippet(emails[0]));
                    newNote.UIHeight = 45 + 15 * newNote.Contents.Length / 80;
                } else {
                    StringBuilder sb = new StringBuilder("Attached emails:\n");
                    foreach (Email email in emails) {
                        sb.Append(Util.EmailShortSnippet(email));
                        sb.Append("\n");
                    }
                    newNote.Contents = Util.TextToRtf(sb.ToString());
                    newNote.UIHeight = 16 + 16 * emails.Length;
                }
                return newNote;
            }

            /// <summary>
            /// Picks the snippet overload by runtime type. Anything that is not an Email is passed
            /// on as a MailItem cast.
            /// </summary>
            internal InheritedNote NewNote(IEmail[] emails) {
                InheritedNote newNote = NewNote();
                if (emails.Length == 1) {
                    if (emails[0] is Email) {
                        newNote.Contents = Util.TextToRtf(Util.EmailSnippet(emails[0] as Email));
                    } else {
                        newNote.Contents = Util.TextToRtf(Util.EmailSnippet(emails[0] as MailItem));
                    }
                    newNote.UIHeight = 45 + 15 * newNote.Contents.Length / 80;
                } else {
                    StringBuilder sb = new StringBuilder("Attached emails:\n");
                    foreach (IEmail email in emails) {
                        if (email is Email) {
                            sb.Append(Util.EmailShortSnippet(email as Email));
                        } else {
                            sb.Append(Util.EmailShortSnippet(email as MailItem));
                        }
                        sb.Append("\n");
                    }
                    newNote.Contents = Util.TextToRtf(sb.ToString());
                    newNote.UIHeight = 16 + 16 * emails.Length;
                }
                return newNote;
            }

            /// <summary>
            /// Three lines from the ad's title, body and server link, with a fixed height of 50.
            /// </summary>
            internal InheritedNote NewNote(InheritedAd ad) {
                InheritedNote newNote = NewNote();
                StringBuilder sb = new StringBuilder();
                sb.AppendFormat("Check out: {0}\r\n", ad.Title);
                sb.AppendFormat("Description: {0}\r\n", ad.Body);
                sb.AppendFormat("Link: <{0}>", ad.ServerLink);

                newNote.Contents = Util.TextToRtf(sb.ToString());
                newNote.UIHeight = 50;
                return newNote;
            }
            
            /// <summary>
            /// The public id is resolved through Comms to a local id, which is then looked up here.
            /// It returns null when no Comm exists or the found row is not an InheritedNote.
            /// </summary>
            public InheritedNote FindByPublicId(string publicId) {
                Comm comm = App.Controller.Comms.FindByPublicId(publicId);
                if (comm == null) return null;
                return FindById(comm.LocalId) as InheritedNote;
            }

            /// <summary>
            /// Raised only from AddNote(Note), after the row has been added and persisted.
            /// </summary>
            public event DataRowChangeEventHandler NoteAdded;

            /// <summary>
            /// The base add comes first so the row is in the table before it is queued for sync,
            /// persisted and announced. Only notes whose IsShared is true are passed to
            /// Comms.NeedsSync.
            /// </summary>
            public override void AddNote(Note row) {
                base.AddNote(row);
                HasChanges = true;
                if (((InheritedNote)row).IsShared()) App.Controller.Comms.NeedsSync(row.Id);
                App.Controller.PersistRowAsNeeded(DataRowAction.Add, row);
                if (NoteAdded != null) NoteAdded(this, new DataRowChangeEventArgs(row, DataRowAction.Add));
            }

            /// <summary>
            /// Registers the public id against the row's local id before adding, so the row can be
            /// found by FindByPublicId from then on.
            /// </summary>
            public void AddNote(Note row, string publicId) {
                App.Controller.Comms.EnsurePublicId(publicId, row.Id);
                AddNote(row);
            }

            public InheritedNote AddNote(string textContents, int height, InheritedActivity activityToLink, NotePrivacy privacy) {
                return AddNote(textContents, false, height, activityToLink, privacy);
            }

            /// <summary>
            /// Converts plain text to RTF, optionally keeping unicode, and wraps the single
            /// activity in a one-element array for the array overload.
            /// </summary>
            public InheritedNote AddNote(string unicodeTextContents, bool preserveUnicode, int height, InheritedActivity activityToLink, NotePrivacy privacy) {
                string rtfContents = Util.TextToRtf(unicodeTextContents, preserveUnicode);
                InheritedActivity[] banana = { activityToLink };
                return AddNote(rtfContents, height, banana, privacy);
            }

            /// <summary>
            /// The row is added before LinkToActivities runs, so the links are made for a note that
            /// is already in the table and already persisted.
            /// </summary>
            public InheritedNote AddNote(string rtfContents, int height, InheritedActivity[] activitiesToLink, NotePrivacy privacy) {
                InheritedNote newNote = App.Controller.Notes.NewNote();
                newNote.Contents = rtfContents;
                newNote.UIHeight = height;
                newNote.Privacy = privacy;
                AddNote(newNote);
                newNote.LinkToActivities(activitiesToLink);
                return newNote;
            }
            #region Overrrides of methods
            protected override void OnColumnChanging(DataColumnChangeEventArgs e) {
                // Any proposed contents that are not a string, or whose RTF converts to empty
                // text, are replaced by the RTF of an empty string. This runs before the base call
                // so handlers see the normalized value.
                if (e.Column == ContentsColumn) {
                    string unnicodedText = "";
                    if (e.ProposedValue is string) unnicodedText = Util.RtfToText((string)e.ProposedValue);
                    if (unnicodedText == "") e.ProposedValue = Util.TextToRtf("");
                }
                base.OnColumnChanging(e); // be sure to call the base implementation if you override this method
                // This event occurs whenever a field in one or more rows in any table is going to change
                // This event does not occur for actual rows like notes for example
            }

            protected override void OnColumnChanged(DataColumnChangeEventArgs e)
            {
                // While the controller's columnChangeHandled flag is set, both the base event and
                // the marking are skipped.
                if (App.Controller.columnChangeHandled) return;
                base.OnColumnChanged(e); // be sure to call the base implementation if you override this method
                // Owner and identity are compared as strings. Notes owned by another contact are
                // marked with their attachments included.
                bool useAttachments = e.Row["Owner"].ToString() != App.Identity.Id.ToString(); // maybe someone else created this note, so we want all the attachments
                App.Controller.MarkRowAsNeeded(e.Column, e.Row, Persistor.notesColumns, useAttachments);
            }

            protected override void OnRowChanged(DataRowChangeEventArgs e) {
                // While rowChangeHandled is set, the base event is skipped too.
                if (App.Controller.rowChangeHandled) return;
                base.OnRowChanged(e); // be sure to call the base implementation if you override this method
                // This event occurs whenever a field in one or more rows in any table has changed.
                // If you want finer control over a particular field in any row use the OnColumnChanged event
                if (e.Action == DataRowAction.Change) {
                    HasChanges = true;
                    App.Controller.PersistRowAsNeeded(e.Action, e.Row);
                }
            }

            /// <summary>
            /// Runs before the base deleting event while the row's current values are still
            /// readable.
            /// </summary>
            protected override void OnRowDeleting(DataRowChangeEventArgs e) {
                InheritedNote inheritedNote = e.Row as InheritedNote;
                // only if the note is really a share and we shared has gone to someone else
                // do we actually persist the delete
                if (inheritedNote.IsShared() && inheritedNote.GetUniqueShareContacts(false).Length > 0) {
                    InheritedSync syncObject = App.Controller.Syncs.NewSync();
                    // The new Sync row's id is marked NeedsSync with reason Deleted; its ObjectId
                    // is the note, its contact is the current identity, and its type is Notes.
                    App.Controller.Comms.SetSync(syncObject.Id, SyncStates.NeedsSync, SyncReasons.Deleted, false);
                    syncObject.ObjectId = inheritedNote.Id;
                    syncObject.ContactId = App.Identity.Id;
                    syncObject.ActionType = (int)SyncObjectTypes.Notes;
                    App.Controller.Syncs.AddSync(syncObject);
                }
                base.OnRowDeleting(e);
            }

            protected override void OnRowDeleted(DataRowChangeEventArgs e)
            {
                // Once a row is deleted, ADO.NET no longer allows reading its Current version, so
                // the id is read from the Original version before anything else runs.
                int noteId = (int)e.Row[App.Controller.Notes.IdColumn, DataRowVersion.Original]; // delete removes it from the column collection
                base.OnRowDeleted(e); // be sure to call the base implementation if you override this method
                // This event occurs whenever a row in this table is deleted.
                HasChanges = true;
                // The deleted note's id is marked NotShared with reason Deleted before the
                // deletion is persisted.
                App.Controller.Comms.SetSync(noteId, SyncStates.NotShared, SyncReasons.Deleted, false);
                App.Controller.PersistRowAsNeeded(e.Action, e.Row);
            }
            #endregion Overrrides of methods
        }
        #endregion InheritedNotesTable

        #region InheritedNote
        public partial class InheritedNote : SchemaTDS.Note, IDropTarget, IComparable {
            // class used for accessing data properties from other parts of the application
            internal InheritedNote(DataRowBuilder builder) : base(builder) {
                // create/initialize/log any objects the don't require any mods to others here
                if (Id == NULLID) {
                    // Only rows built without an id get this setup: a fresh note id, the current
                    // identity as owner, matching Created and Modified times, UIHeight 40, no
                    // attachments and the preferred privacy for new notes.
                    Id = App.Controller.ids.GetNewNoteId();
                    Owner = App.Identity.Id;
                    Created = Modified = DateTime.Now;
                    Debug.Assert(Id != null && Owner > 0 );
                    // default values for newly created records
                    UIHeight = 40;
                    AttachmentCount = 0;
                    Privacy = App.Preferences.NewNotesPrivacy;
                }
            }

            /// <summary>
            /// The sync state is kept in Comms keyed by this note's Id, so the Id must be assigned
            /// first; the asserts check this only in debug builds.
            /// </summary>
            internal SyncStates SyncState {
                get {
                    Debug.Assert(Id != null && Id != NULLID, "Trying to get the sync state before Id is set: " + Id);
                    return App.Controller.Comms.GetSyncState(Id);
                }
                set {
                    Debug.Assert(Id != null && Id != NULLID, "Trying to set the sync state before the Id is set: " + Id);
                    App.Controller.Comms.SetSync(Id, value);
                }
            }

            /// <summary>
            /// Every assignment, including the Attach overloads' appends, is cut to MAX_NOTE_LENGTH
            /// * 1024, which is 51200.
            /// </summary>
            public override string Contents {
                get {
                    return base.Contents;
                }
                set {
                    base.Contents = Util.TruncateRtf(value, InheritedNotesDataTable.MAX_NOTE_LENGTH * 1024); 
                }
            }

            /// <summary>
            /// Attachments and activity links are deleted before the note itself, so no child rows
            /// point at a deleted note. The note is deleted only if it is still present.
            /// </summary>
            public void Delete() {
                InheritedNoteAttachment[] noteAttachments = (InheritedNoteAttachment[]) GetNoteAttachments();
                foreach (InheritedNoteAttachment noteAttachment in noteAttachments) {
                    noteAttachment.Delete();
                }
                {
                    InheritedActivitiesNotesLink[] activityNoteLinks = (InheritedActivitiesNotesLink[]) GetActivitiesNotes();
                    foreach (InheritedActivitiesNotesLink activityNoteLink in activityNoteLinks) {
                        activityNoteLink.Delete();
                    }
                    if (Util.IsRowThere(this)) base.Delete();
                }
            }
            
            /// <summary>
            /// True when the owner id equals the current identity's id.
            /// </summary>
            public bool Mine {
                get {
                    return (Owner == App.Identity.Id);
                }
            }

            /// <summary>
            /// NewNoteAttachment may return null, and such files are skipped. A file whose Address
            /// matches an attachment already present on the note is skipped as well.
            /// </summary>
            public void Attach(string[] filenames, bool appendText) {
                StringBuilder textToAppend = new StringBuilder();
                int attachmentsCount = 0;
                foreach (string filename in filenames) {
                    InheritedNoteAttachment newNoteAttachment = App.Controller.NoteAttachments.
                        NewNoteAttachment(filename, NoteAttachmentTypes.File);
                    if (newNoteAttachment != null) {
                        bool alreadyAttached = false;
                        foreach (NoteAttachment noteAttachment in GetNoteAttachments()) {
                            InheritedNoteAttachment inheritedNoteAttachment = (InheritedNoteAttachment)noteAttachment;
                            if (Util.IsRowThere(inheritedNoteAttachment) && inheritedNoteAttachment.Address == newNoteAttachment.Address) {
                                alreadyAttached = true;
                                break;
                            }
                        }
                        // A non-UNC address on a shared note needs the user's consent; answering
                        // No skips that file. Unshared notes and UNC addresses are attached
                        // without asking.
                        if (!alreadyAttached && (!IsShared() || newNoteAttachment.Address.StartsWith(@"\\") || MessageBox.Show(App.MainForm, "You are linking a file from a directory that may not be shared to a note that is shared. The link may not work for the other team members. Is this OK?", "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.No)) {
                            if (appendText) {
                                if (newNoteAttachment.Name.StartsWith(@"\\"))
                                    textToAppend.AppendFormat("\r\nFile: <{0}>", newNoteAttachment.Address);
                                else
                                    textToAppend.AppendFormat("\r\nFile: {0}", newNoteAttachment.Address);
                            }
                            newNoteAttachment.NoteId = Id;
                            App.Controller.NoteAttachments.AddNoteAttachment(newNoteAttachment);
                            attachmentsCount++;
                        }
                    }
                }
                // The text is appended once, and UIHeight grows by 16 for each file actually
                // attached; two files on a height-40 note give 72.
                if (appendText && attachmentsCount > 0) {
                    Contents = Util.AppendTextToRtf(Contents, textToAppend.ToString());
                    UIHeight = UIHeight + attachmentsCount * 16;
                }
            }
            /// <summary>
            /// MailItems are always attached, and Email rows only when the sync controller uses
            /// MAPI. Any other email ends the loop, so no later email in the array is attached.
            /// </summary>
            public void Attach(IEmail[] emails) {
                foreach (IEmail email in emails) {
                    InheritedNoteAttachment newNoteAttachment;
                    if (email is MailItem) {
                        newNoteAttachment = App.Controller.NoteAttachments.NewNoteAttachment(email as MailItem);
                    } else if (App.SyncController != null && App.SyncController.SyncSet == SyncSet.MAPI) {
                        newNoteAttachment = App.Controller.NoteAttachments.NewNoteAttachment(email as Email);
                    } else {
                        break;
                    }
                    newNoteAttachment.NoteId = Id;
                    App.Controller.NoteAttachments.AddNoteAttachment(newNoteAttachment);
                }
            }

            
            /// <summary>
            /// Every MailItem gets its own attachment row keyed to this note; no text or height is
            /// changed.
            /// </summary>
            public void Attach(MailItem[] emails) {
                foreach (MailItem email in emails) {
                    InheritedNoteAttachment newNoteAttachment = App.Controller.NoteAttachments.NewNoteAttachment(email);
                    newNoteAttachment.NoteId = Id;
                    App.Controller.NoteAttachments.AddNoteAttachment(newNoteAttachment);
                }
            }


            /// <summary>
            /// Without a MAPI sync controller nothing is attached.
            /// </summary>
            internal void Attach(Email[] emailRows) {
                if (App.SyncController != null && App.SyncController.SyncSet == SyncSet.MAPI) {
                    foreach (Email emailDetail in emailRows) {
                        InheritedNoteAttachment newNoteAttachment = App.Controller.
                            NoteAttachments.NewNoteAttachment(emailDetail);
                        newNoteAttachment.NoteId = Id;
                        App.Controller.NoteAttachments.AddNoteAttachment(newNoteAttachment);
                    }
                }
            }

            /// <summary>
            /// The attachment row is always added; the Web line and the extra 16 of height are
            /// added only when appendText is set.
            /// </summary>
            internal void Attach(string url, bool appendText) {
                InheritedNoteAttachment newNoteAttachment = App.Controller.NoteAttachments.
                    NewNoteAttachment(url, NoteAttachmentTypes.URL);
                newNoteAttachment.NoteId = Id;
                App.Controller.NoteAttachments.AddNoteAttachment(newNoteAttachment);
                if (appendText) {
                    Contents = Util.AppendTextToRtf(Contents, String.Format("\r\nWeb: {0}", url));
                    UIHeight = UIHeight + 16;
                }
            }

            /// <summary>
            /// Null entries are skipped and not counted, so the height grows by 16 for each
            /// non-null attachment.
            /// </summary>
            internal void Attach(InheritedNoteAttachment[] attachments, bool appendText) {
                int attachmentsCount = 0;
                foreach (InheritedNoteAttachment newNoteAttachment in attachments) {
                    if (newNoteAttachment != null) {
                        newNoteAttachment.NoteId = Id;
                        App.Controller.NoteAttachments.AddNoteAttachment(newNoteAttachment);
                        attachmentsCount++;
                    }
                }
                if (appendText && attachmentsCount > 0) {
                    Contents = Util.AppendTextToRtf(Contents, GetAttachmentTextToAppend(attachments));
                    UIHeight = UIHeight + attachmentsCount * 16;
                }
            }

            /// <summary>
            /// Only File and URL attachments produce text. Each line begins with \r\n so it starts
            /// on a new line after the existing contents.
            /// </summary>
            internal static string GetAttachmentTextToAppend(InheritedNoteAttachment[] attachments) {
                StringBuilder textToAppend = new StringBuilder();
                foreach (InheritedNoteAttachment attachment in attachments) {
                    if (attachment != null) {
                        switch ((NoteAttachmentTypes)attachment.AttachmentType) {
                            case NoteAttachmentTypes.File:
                                if (attachment.Name.StartsWith(@"\\"))
                                    textToAppend.AppendFormat("\r\nFile: <{0}>", attachment.Address);
                                else
                                    textToAppend.AppendFormat("\r\nFile: {0}", attachment.Address);
                                break;
                            case NoteAttachmentTypes.URL:
                                textToAppend.AppendFormat("\r\nWeb: {0}", attachment.Address);
                                break;
                        }
                    }
                }
                return textToAppend.ToString();
            }

            public bool IsLinkedToActivity(InheritedActivity activity) {
                // A link is found by the activity's ActivityBaseId and this note's Id, so any
                // activity sharing that base counts as linked.
                return (null != App.Controller.ActivitiesNotes.FindByActivityBaseIdNoteId(activity.ActivityBaseId, Id));
            }
        }
        #endregion InheritedNote
    }
}
