/*
 * Declares the Controller's enumerations and four typed DataTable subclasses, for comms, emails,
 * public id mappings and missing rows. The emails, mappings and missing-rows tables build every
 * row as their matching Inherited row class. Each table follows one pattern: adds, changes and
 * deletions set the table's HasChanges flag and pass the row to App.Controller.PersistRowAsNeeded.
 * Setting HasChanges to true also sets App.Controller.HasChanges; setting it to false does not.
 * Column and row change handling is skipped while App.Controller.columnChangeHandled or
 * rowChangeHandled is set, but deletions are always handled. Comms map local ids to public ids,
 * and mappings redirect an old public id to a newer one, which GetContactLocalId follows before
 * its comm lookup.
 */
using System;

namespace Solnotec {
	public partial class Controller : SchemaTDS {
		#region Typed data tables
		public enum Importances {
			None = 0,
			Want = 1,
			Should = 2,
			Must = 3
		}
		public enum ContactStatus {
            New = 0,
            Validated = 1,
			Suspended = 2,
			Invited = 3,
			ToBeInvited = 4,
			Declined = 5,
			Canceled = 6,
			Registered = 7,
			UndoingRegistration = 8,
		} ;
		/// <summary>
		/// InheritedEmail.Status converts between this enum and the row's integer Status column,
		/// and a freshly built email row starts at New.
		/// </summary>
		public enum EmailStatus {
			New = 0,
			Registered = 1,
			Verified = 2,
			Deleted = 3
		} ;
		/// <summary>
		/// Values jump from Contributor = 2 to Requestor = 5, so code that stores or compares roles
		/// as numbers must use these exact values rather than positions.
		/// </summary>
		public enum Roles {
			NotShared = 0,
			Observer = 1,
			Contributor = 2,
			Requestor = 5,
			Lead = 6
		}
		public enum Acceptances {
			NotSent = 0,
			Sent = 1,
			Received = 2,
			Accepted = 3,
			Rejected = 4,
			Tentative = 5,
			Deleted = 6,
			Modified = 7,
			Unshared = 8
		}
		public enum TentativeReason {
			ShareNotAccepted = 0,
			ShareDeleted = 1,
			ShareDeletedButAnomalous = 2,
			Unknown = 3
		}
		public enum ReviewTypes {
			None = 0,
			VersionModified = 1
		}
		public enum Statuses {
			Active = 0,
			Completed = 1,
			Pending = 2,
			Canceled = 3,
			Filed = 4
		}
		public enum ShareStatus {
			Unshared = 0,
			Shared = 1
		}
		/// <summary>
		/// No explicit values are given, so AsFirstChild, AsLastChild and AsNextPeer are 0, 1 and 2
		/// in declaration order; reordering the members changes those numbers.
		/// </summary>
		public enum RelativeActivityRelations {
			AsFirstChild,
			AsLastChild,
			AsNextPeer
		}

        public enum OnMyPlates {
            Off = 0,
            On = 1,
            Obvious = 2
        }
		public enum AdObjectType {
			Activity,
			Note
		}
		public enum NoteAttachmentTypes {
			OutlookEmail,
			File,
			URL,
			Text
		}
		public enum NotePrivacy {
			Private = 0,
			Public = 1
		}

		public enum SyncObjectTypes {
			None = 0,
			ActivitiesRelations = 1,
			ActivitiesNotes = 2,
			NotesShares = 3,
			Activities = 4,
			Notes = 5
		}
        public enum GoalRules {
            Manual = 0,
            Automatic = 1
        }

		/// <summary>
		/// The UnshareMode is used to tell how this Contact is to be 
		/// treated when it is Unshared. If it is Drop, the Contact is to be
		/// Hidden, but also deleted from Server. If Unshare, the Contact
		/// is retained but is unavailable for any form of Collaboration
		/// </summary>
		public enum UnshareMode {
			Drop,
			Unshare
		}
		/// <summary>ShareChanges.ActionType (named by its callers; no other enum held these values). The
		/// sender names a removal by its unshare mode, the receiver by whose share it was: a share
		/// dropped by the requestor is another's change, one deleted by its member is that member's own.</summary>
		public enum ShareChangeTypes { Share, ShareReinstatement, OtherChange, MyShareDeletion, Dropped = OtherChange, Deleted = MyShareDeletion }
		public partial class InheritedCommsDataTable : CommsDataTable {
            /// <summary>
            /// Makes localId map to publicId. If localId already has a comm under another public
            /// id, that comm's PublicId is rewritten and a warning traced; e.g. localId 7 stored as
            /// "A" and called with "B" becomes "B". If localId has no comm but publicId already
            /// belongs to some comm, nothing is changed. Only when neither exists is a new comm row
            /// added.
            /// </summary>
            public void EnsurePublicId(string publicId, int localId) {
                string dbPublicId = App.Controller.Comms.GetPublicId(localId);
                // GetPublicId(localId) returns "" when no comm holds localId, so a non-empty value
                // means the local id is already mapped.
                if (dbPublicId != "") {
                    InheritedComm comm = App.Controller.Comms.FindByPublicId(dbPublicId) as InheritedComm;
                    // comm was found by dbPublicId, so this test is really dbPublicId versus
                    // publicId; when they already match, nothing is written.
                    if (comm != null && comm.PublicId != publicId) {
                        System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceWarning, String.Format("EnsurePublicId, changing for localId {0}, from {1} to {2}", localId, dbPublicId, publicId));
                        comm.PublicId = publicId;
                    }
                    return;
                }

                // No comm holds localId yet. If another comm already carries publicId, return
                // rather than add a second row with the same public id.
                InheritedComm foundComm = App.Controller.Comms.FindByPublicId(publicId) as InheritedComm;
                if (foundComm != null) {
                    return;
                }

                InheritedComm comm2 = App.Controller.Comms.NewComm();
                comm2.LocalId = localId;
                comm2.PublicId = publicId;
                App.Controller.Comms.AddComm(comm2);
            }

            /// <summary>
            /// Returns NULLID, not an exception, when no comm has this public id.
            /// </summary>
            public int GetLocalId(string publicId) {
                Comm comm = this.FindByPublicId(publicId);
                if (comm != null) {
                    return comm.LocalId;
                }

                return NULLID;
            }

            /// <summary>
            /// Follows the mapping chain to its end before the lookup: with mappings A→B and B→C,
            /// GetContactLocalId("A") resolves to C and returns C's local id. Once GetNewPublicId
            /// returns null for the current id, the loop stops.
            /// </summary>
            public int GetContactLocalId(string publicId) {
                string mappedPublicId;
                do {
                    mappedPublicId = App.Controller.PublicIdMappings.GetNewPublicId(publicId);
                    if (mappedPublicId != null) {
                        publicId = mappedPublicId;
                    }
                } while (mappedPublicId != null);
                return GetLocalId(publicId);
            }

            /// <summary>
            /// Returns the public id of the first comm with this local id. When none exists, it
            /// either creates one (forceCreation) or returns "".
            /// </summary>
            internal string GetPublicId(int localId, bool forceCreation) {
                InheritedComm[] foundComms = this.Select("localId = " + localId) as InheritedComm[];
                if (foundComms.Length > 0) {
                    return foundComms[0].PublicId;
                } else if (forceCreation) {
                    // if contact doesn't exist, create Comm
                    InheritedComm comm = this.NewComm();
                    comm.LocalId = localId;
                    // A fresh guid becomes the public id, and the row is marked as already Synced
                    // with reason Added.
                    comm.PublicId = MakeGuid();
                    comm.SyncState = (int) SyncStates.Synced;
                    comm.SyncReason = (int) SyncReasons.Added;
                    App.Controller.Comms.AddComm(comm);
                    return comm.PublicId;
                }

                // An empty string, not null, signals that no comm exists; EnsurePublicId tests for
                // exactly this value.
                return "";
            }

            internal string GetPublicId(int localId) {
                return GetPublicId(localId, false);
            }

            /// <summary>
            /// While the controller's columnChangeHandled flag is set, even the base handler is
            /// skipped, so ColumnChanged subscribers are not notified either.
            /// </summary>
            protected override void OnColumnChanged(System.Data.DataColumnChangeEventArgs e) {
                if (App.Controller.columnChangeHandled)
                    return;

                base.OnColumnChanged(e);
            }

            /// <summary>
            /// While rowChangeHandled is set, neither RowChanged subscribers nor persistence see
            /// the change.
            /// </summary>
            protected override void OnRowChanged(System.Data.DataRowChangeEventArgs e) {
                if (App.Controller.rowChangeHandled)
                    return;

                base.OnRowChanged(e);

                // Only Change actions are flagged and persisted here; other actions, such as Add,
                // pass through with just the base notification.
                if (e.Action == System.Data.DataRowAction.Change) {
                    HasChanges = true;
                    App.Controller.PersistRowAsNeeded(e.Action, e.Row);
                }
            }

            /// <summary>
            /// Deletions are not gated by rowChangeHandled: every deleted row marks the table
            /// changed and is handed to the persistor.
            /// </summary>
            protected override void OnRowDeleted(System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);

                HasChanges = true;

                App.Controller.PersistRowAsNeeded(e.Action, e.Row);
            }
        }
		public class InheritedComm : Comm {

			internal InheritedComm(System.Data.DataRowBuilder builder)
				: base(builder) {
			}
		}
		public class InheritedEmailsDataTable : EmailsDataTable {

			internal InheritedEmailsDataTable() {
			}
			internal InheritedEmailsDataTable(System.Data.DataTable table) : base(table) {
			}
			/// <summary>
			/// Every row this table creates, whether through NewRow or when loading, is an
			/// InheritedEmail, which the typed casts throughout this class rely on.
			/// </summary>
			protected override System.Data.DataRow NewRowFromBuilder(System.Data.DataRowBuilder builder) {
				return new InheritedEmail(builder);
			}

			protected override System.Type GetRowType() {
				return typeof(InheritedEmail);
			}

            /// <summary>
            /// Setting true also raises the controller-wide HasChanges flag. Setting false clears
            /// only this table's flag and leaves the controller's flag as it is.
            /// </summary>
            internal bool HasChanges {
                get { return hasChanges; }
                set { 
                    hasChanges = value;
                    if (hasChanges)
                        App.Controller.HasChanges = true;
                }
            }
            bool hasChanges = false;

			public InheritedEmail this[int index] {
				get {
					return (InheritedEmail)(this.Rows[index]);
				}
			}

			/// <summary>
			/// The row is created but not added; callers must pass it to AddEmailsRow for it to be
			/// stored and persisted.
			/// </summary>
			public InheritedEmail NewEmailsRow() {
				return (InheritedEmail)this.NewRow();
			}

			/// <summary>
			/// Rejects a null contact, or a null or empty email, with ArgumentNullException. It
			/// throws ArgumentException when Util.IsRowThere reports the contact row as not there.
			/// The returned row is linked to the contact's Id but not yet added to the table.
			/// </summary>
			public InheritedEmail NewEmailsRow(InheritedContact contact, string email) {
				if (contact == null || email == null || email.Length == 0)
					throw new ArgumentNullException();
				if (!Util.IsRowThere(contact))
					throw new ArgumentException();

				InheritedEmail row = (InheritedEmail) this.NewRow();
				row.ContactId = contact.Id;
				row.Email = email;

				return row;
			}

			/// <summary>
			/// Same checks as the two-argument overload, then overrides the New status the row
			/// constructor assigned.
			/// </summary>
			public InheritedEmail NewEmailsRow(InheritedContact contact, string email, EmailStatus state) {
				InheritedEmail row = NewEmailsRow(contact, email);
				row.Status = state;
				return row;
			}

			public event System.Data.DataRowChangeEventHandler EmailAdded;

			/// <summary>
			/// The base add runs first, so the row is in the table before it is persisted and
			/// before EmailAdded subscribers see it.
			/// </summary>
			public override void AddEmailsRow(EmailsRow row) {
				base.AddEmailsRow(row);

                HasChanges = true;
                App.Controller.PersistRowAsNeeded(System.Data.DataRowAction.Add, row);

				if (this.EmailAdded != null)
					this.EmailAdded(this,	new System.Data.DataRowChangeEventArgs(row, System.Data.DataRowAction.Add));
			}

			/// <summary>
			/// The email must not be null, since it is trimmed before escaping. Only the first
			/// matching row is returned, and null is returned when there is none.
			/// </summary>
			public InheritedEmail FindByEmail(string email) {
                System.Data.DataRow[] emails = this.Select(string.Format("Email = '{0}'", Util.EscapeStringForDS(email.Trim())));
                if (emails.Length == 0)
                    return null;
                return (InheritedEmail) emails[0];
			}

			protected override void OnColumnChanged(System.Data.DataColumnChangeEventArgs e) {
                if (App.Controller.columnChangeHandled)
                    return;

                base.OnColumnChanged(e);

                // Passes the emails column set with true; the missing-rows table passes false for
                // the same call.
                App.Controller.MarkRowAsNeeded(e.Column, e.Row, Persistor.emailsColumns, true);
			}

			public event System.Data.DataRowChangeEventHandler EmailChanged;

			/// <summary>
			/// Persistence happens only for Change, but EmailChanged is raised for every action
			/// that reaches here, so subscribers must check e.Action themselves.
			/// </summary>
			protected override void OnRowChanged(System.Data.DataRowChangeEventArgs e) {
                if (App.Controller.rowChangeHandled)
                    return;

                base.OnRowChanged(e);
                if (e.Action == System.Data.DataRowAction.Change) {
                    HasChanges = true;
                    App.Controller.PersistRowAsNeeded(e.Action, e.Row);
                }

                if (this.EmailChanged != null)
					this.EmailChanged(this, new System.Data.DataRowChangeEventArgs(e.Row, e.Action));
			}

			protected override void OnRowDeleted(System.Data.DataRowChangeEventArgs e) {
				base.OnRowDeleted(e);

                HasChanges = true;
                App.Controller.PersistRowAsNeeded(e.Action, e.Row);
			}
		}
		public class InheritedEmail : EmailsRow {

			/// <summary>
			/// Only rows built with the NULLID id get a new id, the New status and matching Created
			/// and Modified times.
			/// </summary>
			internal InheritedEmail(System.Data.DataRowBuilder builder) : base(builder) { 
				if (this.Id == Controller.NULLID) {					
					this.Id = App.Controller.ids.GetNewEmailId();
					this.Status = EmailStatus.New;
                    this.Created = this.Modified = System.DateTime.Now;
				}
			}

			/// <summary>
			/// Hides the base integer Status behind EmailStatus; values outside the enum still cast
			/// without error.
			/// </summary>
			internal EmailStatus Status {
				get {
					return (EmailStatus) base.Status;
				}
				set {
					base.Status = (int) value;
				}
			}

			/// <summary>
			/// Passes straight through to the base Code property.
			/// </summary>
			public override string Code {
				get {
					return base.Code;
				}
				set {
					base.Code = value;
				}
			}

		}
		public class InheritedPublicIdMappingsDataTable : PublicIdMappingsDataTable {

			internal InheritedPublicIdMappingsDataTable() {
			}
			internal InheritedPublicIdMappingsDataTable(System.Data.DataTable table) : base(table) {
			}
			protected override System.Data.DataRow NewRowFromBuilder(System.Data.DataRowBuilder builder) {
				return new InheritedPublicIdMapping(builder);
			}

			protected override System.Type GetRowType() {
				return typeof(InheritedPublicIdMapping);
			}

            internal bool HasChanges {
                get { return hasChanges; }
                set { 
                    hasChanges = value;
                    if (hasChanges)
                        App.Controller.HasChanges = true;
                }
            }
            bool hasChanges = false;

			public InheritedPublicIdMapping this[int index] {
				get {
					return (InheritedPublicIdMapping)(this.Rows[index]);
				}
			}

			public InheritedPublicIdMapping NewPublicIdMappingsRow() {
				return (InheritedPublicIdMapping)this.NewRow();
			}

			public event System.Data.DataRowChangeEventHandler PublicIdMappingAdded;

			/// <summary>
			/// Same order as the emails table: base add, then change flag and persistence, then the
			/// PublicIdMappingAdded event.
			/// </summary>
			public override void AddPublicIdMappingsRow(PublicIdMappingsRow row) {
				base.AddPublicIdMappingsRow(row);

                HasChanges = true;
                App.Controller.PersistRowAsNeeded(System.Data.DataRowAction.Add, row);

				if (this.PublicIdMappingAdded != null)
					this.PublicIdMappingAdded(this,	new System.Data.DataRowChangeEventArgs(row, System.Data.DataRowAction.Add));
			}

			protected override void OnColumnChanged(System.Data.DataColumnChangeEventArgs e) {
                if (App.Controller.columnChangeHandled)
                    return;

                base.OnColumnChanged(e);

                App.Controller.MarkRowAsNeeded(e.Column, e.Row, Persistor.publicIdMappingsColumns, true);
			}

			protected override void OnRowChanged(System.Data.DataRowChangeEventArgs e) {
                if (App.Controller.rowChangeHandled)
                    return;

				base.OnRowChanged(e);

                if (e.Action == System.Data.DataRowAction.Change) {
                    HasChanges = true;
                    App.Controller.PersistRowAsNeeded(e.Action, e.Row);
                }
			}

			protected override void OnRowDeleted(System.Data.DataRowChangeEventArgs e) {
				base.OnRowDeleted(e);

                HasChanges = true;
                App.Controller.PersistRowAsNeeded(e.Action, e.Row);
			}

			/// <summary>
			/// Returns the NewPublicId of the first row whose OldPublicId matches, or null when
			/// there is none. GetContactLocalId uses that null to end its chain.
			/// </summary>
			internal string GetNewPublicId(string oldPublicId) {
				InheritedPublicIdMapping[] mappings = (InheritedPublicIdMapping[]) this.Select(string.Format("OldPublicId='{0}'", oldPublicId));
				if (mappings.Length > 0) {
					return mappings[0].NewPublicId;
				}
				return null;
			}

			/// <summary>
			/// Updates the existing mapping for oldPublicId in place, or adds a new one. Calling
			/// ("A","B") and then ("A","C") leaves a single A→C row rather than two.
			/// </summary>
			internal void SetNewPublicId(string oldPublicId, string newPublicId) {
				InheritedPublicIdMapping[] mappings = (InheritedPublicIdMapping[]) this.Select(string.Format("OldPublicId='{0}'", oldPublicId));
				if (mappings.Length > 0) {
					mappings[0].NewPublicId = newPublicId;
				} else {
					InheritedPublicIdMapping mapping = this.NewPublicIdMappingsRow();
					mapping.OldPublicId = oldPublicId;
					mapping.NewPublicId = newPublicId;
					this.AddPublicIdMappingsRow(mapping);
				}
			}
			
		}
		public class InheritedPublicIdMapping : PublicIdMappingsRow {
			/// <summary>
			/// Every mapping row gets the current time as Created when it is built.
			/// </summary>
			internal InheritedPublicIdMapping(System.Data.DataRowBuilder builder) : base(builder) { 
				this.Created = System.DateTime.Now;
			}
		}
		public class InheritedMissingRowsDataTable : MissingRowsDataTable {

			internal InheritedMissingRowsDataTable() {
			}
			internal InheritedMissingRowsDataTable(System.Data.DataTable table) : base(table) {
			}
			protected override System.Data.DataRow NewRowFromBuilder(System.Data.DataRowBuilder builder) {
				return new InheritedMissingRow(builder);
			}

			protected override System.Type GetRowType() {
				return typeof(InheritedMissingRow);
			}

            internal bool HasChanges {
                get { return hasChanges; }
                set { 
                    hasChanges = value;
                    if (hasChanges)
                        App.Controller.HasChanges = true;
                }
            }
            bool hasChanges = false;

			public InheritedMissingRow this[int index] {
				get {
					return (InheritedMissingRow)(this.Rows[index]);
				}
			}

			public InheritedMissingRow NewMissingRow() {
				return (InheritedMissingRow)this.NewRow();
			}

			public event System.Data.DataRowChangeEventHandler MissingRowAdded;

			/// <summary>
			/// Adds a row only when no row has the same publicId, needs and has; objectType is not
			/// part of that check. Returns the new row, or null for a duplicate. The id comes from
			/// the controller's id source before the base add.
			/// </summary>
			public MissingRow AddMissingRow(string publicId, int needs, int has, int objectType) {
				if (this.Select(string.Format("publicId = '{0}' and needs = {1} and has = {2}", publicId, needs, has)).Length == 0) {
					MissingRow row = base.AddMissingRow(App.Controller.ids.GetNewMissingRowId(), publicId, needs, has, objectType);
                    HasChanges = true;
                    App.Controller.PersistRowAsNeeded(System.Data.DataRowAction.Add, row);
                    if (this.MissingRowAdded != null)
                        this.MissingRowAdded(this, new System.Data.DataRowChangeEventArgs(row, System.Data.DataRowAction.Add));
					return row;
				}
				return null;
			}

			/// <summary>
			/// Unlike the four-argument overload, this one adds the given row without checking for
			/// duplicates.
			/// </summary>
			public override void AddMissingRow(MissingRow row) {
				base.AddMissingRow(row);

                HasChanges = true;
                App.Controller.PersistRowAsNeeded(System.Data.DataRowAction.Add, row);

				if (this.MissingRowAdded != null)
					this.MissingRowAdded(this,	new System.Data.DataRowChangeEventArgs(row, System.Data.DataRowAction.Add));
			}

			/// <summary>
			/// Matches the contact on either side, as the needing or the having party.
			/// </summary>
			internal InheritedMissingRow[] GetAllMissingRowsByContactReference(int contactId) {
				InheritedMissingRow[] missingRows = (InheritedMissingRow[]) this.Select(string.Format("Needs = {0} or Has = {0}", contactId));
				return missingRows;
			}

			/// <summary>
			/// Collects the distinct Has contact ids from rows where the current identity is Needs,
			/// leaving out the identity itself. Rows (me, 4), (me, 4) and (me, me) yield [4].
			/// Contains compares boxed ints by value, so duplicates are dropped.
			/// </summary>
			internal System.Collections.ArrayList GetAllHasContacts() {
				System.Collections.ArrayList haves = new System.Collections.ArrayList();
				InheritedMissingRow[] missingRows = (InheritedMissingRow[]) this.Select(string.Format("Needs = {0}", App.Identity.Id));
				foreach (InheritedMissingRow mr in missingRows) {
					if (!haves.Contains(mr.Has) && mr.Has != App.Identity.Id)
						haves.Add(mr.Has);
				}
				return haves;
			}

			/// <summary>
			/// Mirror of GetAllHasContacts: the distinct Needs ids from rows where the current
			/// identity is Has.
			/// </summary>
			internal System.Collections.ArrayList GetAllNeedsContacts() {
				System.Collections.ArrayList needs = new System.Collections.ArrayList();
				InheritedMissingRow[] missingRows = (InheritedMissingRow[]) this.Select(string.Format("Has = {0}", App.Identity.Id));
				foreach (InheritedMissingRow mr in missingRows) {
					if (!needs.Contains(mr.Needs) && mr.Needs != App.Identity.Id)
						needs.Add(mr.Needs);
				}
				return needs;
			}

			/// <summary>
			/// Deletes every row whose Needs is not the current identity. Each Delete passes
			/// through OnRowDeleted and is persisted there.
			/// </summary>
			internal void ClearOthersNeedsRows() {
				InheritedMissingRow[] missingRows = (InheritedMissingRow[]) this.Select(string.Format("Needs != {0}", App.Identity.Id));
				foreach (InheritedMissingRow mr in missingRows) {
					mr.Delete();
				}
			}

			/// <summary>
			/// Removes only the rows in which the current identity needs something that contactId
			/// has.
			/// </summary>
			internal void ClearMyNeedsFromContact(int contactId) {
				InheritedMissingRow[] missingRows = (InheritedMissingRow[]) this.Select(string.Format("Needs = {0} and has = {1}", App.Identity.Id, contactId));
				foreach (InheritedMissingRow mr in missingRows) {
					mr.Delete();
				}
			}

			/// <summary>
			/// Rows in which contactId is Has and the current identity is Needs.
			/// </summary>
			internal InheritedMissingRow[] FindByHas(int contactId) {
				return (InheritedMissingRow[]) this.Select(string.Format("Has = {0} and Needs = {1}", contactId, App.Identity.Id));
			}

			/// <summary>
			/// The reverse of FindByHas: rows in which the current identity is Has and contactId is
			/// Needs.
			/// </summary>
			internal InheritedMissingRow[] FindByNeeds(int contactId) {
				return (InheritedMissingRow[]) this.Select(string.Format("Has = {0} and Needs = {1}", App.Identity.Id, contactId));
			}

			protected override void OnColumnChanged(System.Data.DataColumnChangeEventArgs e) {
                if (App.Controller.columnChangeHandled)
                    return;

                base.OnColumnChanged(e);

                App.Controller.MarkRowAsNeeded(e.Column, e.Row, Persistor.missingRowsColumns, false);
			}

			protected override void OnRowChanged(System.Data.DataRowChangeEventArgs e) {
                if (App.Controller.rowChangeHandled)
                    return;

                base.OnRowChanged(e);

                if (e.Action == System.Data.DataRowAction.Change) {
                    HasChanges = true;
                    App.Controller.PersistRowAsNeeded(e.Action, e.Row);
                }
			}

			protected override void OnRowDeleted(System.Data.DataRowChangeEventArgs e) {
				base.OnRowDeleted(e);

                HasChanges = true;
                App.Controller.PersistRowAsNeeded(e.Action, e.Row);
			}
		}
		public class InheritedMissingRow : MissingRow {
			internal InheritedMissingRow(System.Data.DataRowBuilder builder) : base(builder) { 
				// Unlike InheritedEmail, which compares with NULLID, this constructor treats -1 as
				// the unassigned id that triggers a new one.
				if (this.Id == -1) {					
					this.Id = App.Controller.ids.GetNewMissingRowId();
				}
			}
		}
		#endregion
		/// <summary>
		/// UserDefined is the only value that is not negative; the built-in lists use -1 through
		/// -4.
		/// </summary>
		public enum FilterListType {
			UserDefined = 0,
			PreDefined = -1,
			OnMyPlate = -2,
			ActiveAndPending = -3,
			Everything = -4
		}
		public enum NotificationCategory {
			Unknown = 0,
			Request = 1,
			Alert = 2,
			Watch = 3,
			Update = 4,
			None = 5
		}
		public enum NotificationLevel {
			Normal = 0,
			High = 1,
			Suppressed = 2
		}
		public enum NotificationStatus {
			Unhandled = 0,
			None = 1,
			Unread = 2,
			Read = 3,
			Snoozed = 4,
			Completed = 5,
			Cancelled = 6
		}
        public enum NotificationType {
            Unknown = 0,
            Timer = 1,
            MyShareInvitation = 2,
            MyShareDrop = 3,
            MyShareChange = 4,
            TheirShareInvitation = 5,
            TheirShareAcceptance = 6,
            TheirShareChange = 7,
            TheirShareDrop = 8,
            TheirStatusChange = 9,
            TheirDueDateChange = 10,
            DueDateExpired = 11,
            TheirActivityChange = 12,
            TheirNewNote = 13,
            TheirChangedNote = 14,
            NewContact = 15,
            MyPutOnPlateFromSnoozed = 16,
            ServerMessage = 17,
            NudgeResponse = 18,
            TheirShareRejected = 19,
            TheirDeletedNote = 20,
            MyGoalNeedsResolution = 21,
            TheirGoalNeedsResolution = 22,
            GoalChanged = 23,
            TheirNoteLink = 24
        } ;
		public enum InitialOwners {
			None = 0,
			FirstTeamMember = 1,
			Me = 2
		}
		/// <summary>
		/// The DropChoices is used to tell what happens when an Activity is dropped.
		/// </summary>
		public enum DropChoices {
			Undrop,
			DropAndCopy,
			Drop
		}
		/// <summary>
		/// GetPublicId stores these values, along with SyncStates, as integers in comm rows.
		/// </summary>
		public enum SyncReasons {
			None = 0,
			Added = 1,
			Changed = 2,
			Deleted = 3
		}
		public enum SyncStates {
			NotShared = 0,
			NeedsSync = 1,
			PickedUp = 2,
			Synced = 3
		}

        public enum DeleteActivitySubactivitiesModes {			
			DetachSubactivities = 0,
			LinkSubactivitiesToParent = 1,
			CascadingDeleteSubactivities = 2,
            NotAllowDeleteActivityWithSubactivities = 3
		}

		/// <summary>
		/// BroadcastShareChangeAndClearCache is 3, which equals 1 | 2 numerically, though the enum
		/// is not marked as flags.
		/// </summary>
		public enum BroadcastMode {
			NoBroadcast = 0,
			BroadcastShareChanges = 1,
			BroadcastClearCache = 2,
            BroadcastShareChangeAndClearCache = 3
		}
		/// <summary>
		/// Follows the standard event pattern of a sender plus a HierarchyChangeEventArgs.
		/// </summary>
		public delegate void HierarchyChangeEventHandler(object sender, HierarchyChangeEventArgs e);

	}
}
