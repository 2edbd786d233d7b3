using System;
using Solnotec.IOutlook;
using System.Windows.Forms;

namespace Solnotec
{
	/// <summary>
	/// Business logic layer, use 'App.Controller' to get an instance.
	/// </summary>
	public partial class Controller : SchemaTDS
	{
		#region Contact
		/// <summary>
		/// Inherit schema row and put your business logic in this class.
		/// </summary>
		public partial class InheritedContact : Contact, IContact, System.IComparable, IDropTarget
		{
			public object DoDrop(IDataObject data)
			{
				InheritedActivity spawnedActivity;
				object result = null;

				if (CanDrop(data) == ClipboardUtil.DataType.Activity)
				{
					spawnedActivity = ClipboardUtil.GetActivity(data); 

					spawnedActivity.Share( new ContactInRole[] {
						new ContactInRole(App.Identity.Contact, App.Preferences.DraggedContactMyInitialRole),
						new ContactInRole(this, App.Preferences.DraggedContactRole) },
						false, true);


					result = spawnedActivity;
				}

				return result;
			}
		}

		#endregion


		#region ActivitiesNotesDataTable
		/// <summary>
		/// Inherit schema data table and put business logic related to a container of rows in this class.
		/// </summary>
		public class InheritedActivitiesNotesDataTable : ActivitiesNotesDataTable
		{

			#region Events Deleted From Base Class ActivitiesNotesDataTable
			public event System.Data.DataRowChangeEventHandler ActivitiesNotesLinkAdded;
			#endregion


			// Accompliceness/HasChanges is serialized so that if we crash, we return in a state that forces a backup and synchronization.
			private bool hasChanges = false;
			/// <summary>
			/// Setting this to true also marks the whole controller as changed. Setting it to false
			/// leaves the controller's flag as it is.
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

					if(hasChanges)
					{
						App.Controller.HasChanges = true;
					}
				}
			}



			#region Auto-generated Code

			internal InheritedActivitiesNotesDataTable(){}
			internal InheritedActivitiesNotesDataTable(System.Data.DataTable table)
				:base(table)
			{}

			protected override System.Data.DataRow NewRowFromBuilder(System.Data.DataRowBuilder builder)
			{
				return new InheritedActivitiesNotesLink(builder);
			}
			protected override System.Type GetRowType()
			{
				return typeof(Controller.InheritedActivitiesNotesLink);
			}



			/// <summary>
			/// Get an ActivitiesNotesLink row at the specified index.
			/// </summary>
			/// <param name="index"></param>
			/// <returns></returns>
			public InheritedActivitiesNotesLink this[int index]
				{
				get 
				{
					return (InheritedActivitiesNotesLink)Rows[index];
				}
				}




			/// <summary>
			/// Create a new ActivitiesNotesLink row.
			/// </summary>
			/// <returns></returns>
			public InheritedActivitiesNotesLink NewActivitiesNotesLink()
				{
				return (InheritedActivitiesNotesLink)NewRow();
				}




			/// <summary>
			/// Insert a ActivitiesNotesLink row into the data table in memory .
			/// Note that this method call will automatically add the row to the database
			/// in real time if the database file is on a network file server.  Otherwise,
			/// the database is only updated when the user selects Save from the File menu.
			/// </summary>
			/// <param name="row"></param>
			public void AddActivitiesNotesLink(InheritedActivitiesNotesLink newLink)
				{
				// The sync entry is set only when the linked activity is already shared with other
				// contacts; a link nobody else sees needs no sync. This check runs before the row
				// is added to the table.
				if(newLink.GetUniqueShareContacts(false, false).Length != 0)
					App.Controller.Comms.SetSync(newLink.Id, Controller.SyncStates.NeedsSync, Controller.SyncReasons.Added, true);
				
					
				System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceVerbose, "Enter: Controller.AddActivitiesNotesLink");
				base.AddActivitiesNotesLink(newLink);
				this.HasChanges = true;
				App.Controller.PersistRowAsNeeded(System.Data.DataRowAction.Add, newLink);

				// The log entry records the owner of the linked note, not necessarily the current
				// user.
				int myContactId = newLink.OwnerFromNote;
				AppLog.Add(AppLog.ObjectTypes.ActivityNote, newLink.Id, AppLog.ActionTypes.Add, myContactId, null,"",null);


				if(ActivitiesNotesLinkAdded != null)
				{
					ActivitiesNotesLinkAdded(this, new System.Data.DataRowChangeEventArgs(newLink, System.Data.DataRowAction.Add));
				}
				}

			/// <summary>
			/// Insert a ActivitiesNotesLink row into the data table in memory .
			/// Note that this method call will automatically add the row to the database
			/// in real time if the database file is on a network file server.  Otherwise,
			/// the database is only updated when the user selects Save from the File menu.
			/// </summary>
			/// <param name="row"></param>
			public void AddActivitiesNotesLink(InheritedActivitiesNotesLink newLink, string publicId)
				{
				// This overload is used when the link arrives with a public id from another
				// contact. The link's local Id is tied to that public id, and no new sync entry is
				// created.
				App.Controller.Comms.EnsurePublicId(publicId, newLink.Id);

					System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceVerbose, "Enter: Controller.AddActivitiesNotesLink");
				base.AddActivitiesNotesLink(newLink);
				this.HasChanges = true;
				App.Controller.PersistRowAsNeeded(System.Data.DataRowAction.Add, newLink);

				int myContactId = newLink.OwnerFromNote;
				AppLog.Add(AppLog.ObjectTypes.ActivityNote, newLink.Id, AppLog.ActionTypes.Add, myContactId, null,"",null);


				if(ActivitiesNotesLinkAdded != null)
				{
					ActivitiesNotesLinkAdded(this, new System.Data.DataRowChangeEventArgs(newLink, System.Data.DataRowAction.Add));
				}
				}

			#endregion


			#region Indexers

			/// <summary>
			/// Find a ActivitiesNotesLink row by its specified indexes.
			/// </summary>
			/// <param name="activityBaseId"></param>
			/// <param name="noteId"></param>
			/// <returns></returns>
			public InheritedActivitiesNotesLink FindByActivityBaseIdNoteId(int activityBaseId, int noteId)
				{
						InheritedActivitiesNotesLink[] result = (InheritedActivitiesNotesLink[])this.Select(String.Format("activitybaseid = {0} and noteid = {1}",activityBaseId,noteId));
						if(result == null || result.Length == 0)
							return null;
						else
							return result[0];
				}

			#endregion


			#region IDataTable Events

			protected override void OnColumnChanged(System.Data.DataColumnChangeEventArgs e)
			{
				// While the controller has set columnChangeHandled, column changes are neither
				// passed on nor marked for flushing.
				if(App.Controller.columnChangeHandled)
					return;

				// Call parent implementation
				base.OnColumnChanged (e);

				// Mark the row as 'NeedFlush' so that it will be persisted to disk when 'Flush' is called.
				App.Controller.MarkRowAsNeeded(e.Column, e.Row, Persistor.activitiesNotesColumns, true);
						
			}



			protected override void OnRowChanged(System.Data.DataRowChangeEventArgs e)
			{
				// While the controller has set rowChangeHandled, row events are ignored. That
				// includes the LinkedNotes bookkeeping below.
				if(App.Controller.rowChangeHandled)
					return;

				// Call parent implementation
				base.OnRowChanged (e);

				if(e.Action == System.Data.DataRowAction.Change)
				{
					HasChanges = true;
					App.Controller.PersistRowAsNeeded(e.Action, e.Row);
				}

				#region Add to Activities in MyVersion folder
				// On Add, every activity version on the same ActivityBase has its LinkedNotes
				// count raised by one. OnRowDeleted lowers it again, so the two must stay paired.
				if(e.Action == System.Data.DataRowAction.Add)
				{
					// Note that the row cannot me committed at this point, so any changes we make would cause a stack overflow
					// on Accept or Reject.  Therefore, we must maintain this derived varable manually.
					InheritedActivitiesNotesLink activitiesNotes = e.Row as InheritedActivitiesNotesLink;

					// Change linked notes count of MyVersion Activity
					foreach(InheritedActivity activity in activitiesNotes.ActivityBase.GetActivities())
					{ 
						activity.LinkedNotes += 1;
					}
				}
				#endregion
			}

			protected override void OnRowDeleting(System.Data.DataRowChangeEventArgs e)
			{
				// The Id is read before the base call, while the row's current values can still be
				// read. The pending sync for this link is then cleared.
				int activitiesNotesId = (int)e.Row[App.Controller.ActivitiesNotes.IdColumn];

				//delete the pending sync
				App.Controller.Comms.SetSync(activitiesNotesId, Controller.SyncStates.NotShared, Controller.SyncReasons.Deleted, false);

				// Call parent implementation
				base.OnRowDeleting (e);
			}

			protected override void OnRowDeleted(System.Data.DataRowChangeEventArgs e)
			{
				// Once the row is deleted only its Original version can be read, so the
				// ActivityBaseId is taken from that version.
				int activityBaseId = (int)e.Row[App.Controller.ActivitiesNotes.ActivityBaseIdColumn, System.Data.DataRowVersion.Original];

				// Call parent implementation
				base.OnRowDeleted (e);
				this.HasChanges = true;
				App.Controller.PersistRowAsNeeded(e.Action, e.Row);

				#region Remove in MyVersion folder
				string filterString = string.Format("ActivityBaseId = {0}", activityBaseId);
				// Every activity version on this ActivityBase loses one linked note, which mirrors
				// the increment made in OnRowChanged.
				InheritedActivity[] am = App.Controller.Activities.Select(filterString) as InheritedActivity[];
				foreach(InheritedActivity activity in am)
				{ activity.LinkedNotes -= 1; }
				#endregion
			}
			#endregion 
		}

		#endregion


		#region ActivitiesNotesLink
		/// <summary>
		/// Inherit schema row and put your business logic in this class.
		/// </summary>
		public class InheritedActivitiesNotesLink : ActivitiesNotesLink
		{
			#region Auto-generated Code

			internal InheritedActivitiesNotesLink(System.Data.DataRowBuilder builder) : base(builder)
				{
					// Only a row built without an Id draws a new one and gets timestamps. A row
					// built with an Id keeps its own.
					if(this.Id == Controller.NULLID)
					{
						this.Id = App.Controller.ids.GetNewNoteLinkId();
						this.Created = this.Modified = DateTime.Now;
					}
				}

			internal SyncStates SyncState
			{
				get
				{
					return App.Controller.Comms.GetSyncState(Id);
				}
				set
				{
					App.Controller.Comms.SetSync(Id, value);
				}
			}


			public int OwnerFromNote
			{
				get
				{
					return Note.Owner;
				}
			}


			/// <summary>
			/// Gets the Activity that the collection of parent Notes are directly linked to
			/// </summary>
			public new InheritedActivityBase ActivityBase
			{
				get
				{
					return base.ActivityBase as InheritedActivityBase;
				}
			}


			/// <summary>
			/// Gets the Activity that the collection of parent Notes are directly linked to
			/// </summary>
			public InheritedActivity ActivityOfNoteOwner
			{
				get
				{
					int id = this.OwnerFromNote;
					return ActivityBase.GetActivityByOwner(id);
				}
			}

			/// <summary>
			/// Gets the Activity that the collection of parent Notes are directly linked to
			/// </summary>
			public InheritedActivity ActivityMyVersion
			{
				get
				{
					return ActivityBase.GetActivityByOwner(App.Identity.Id);
				}
			}

			/// <summary>
			/// Gets a list of all contacts that are part of the share list of any rows that refer 
			/// to the same ActivityBase ID.
			/// </summary>
			public InheritedContact[] GetUniqueShareContacts(bool includeMyself, bool sort)
			{
				InheritedActivityBase alias = this.ActivityBase;
				return alias.GetUniqueShareContacts(includeMyself, sort);
			}
			#endregion


			public new void Delete()
			{
				int ownerId = OwnerFromNote;

				InheritedNote note = (InheritedNote)Note;

				// Delete syncs are queued only for notes the current user owns. A note received
				// from someone else sends nothing back.
				if(note.Mine)
				{
					//we need the shares to know whom to sync the delete to
					InheritedContact[] shares = this.GetUniqueShareContacts(false, false);
					System.Collections.Hashtable uniqueSyncToDelete = new System.Collections.Hashtable();
					Controller.InheritedSync[] dupSync;
					Controller.InheritedSync newSyncRow;

					foreach(Controller.InheritedContact contact in shares)
					{
						// DE2034 -- We want to avoid writing duplicates of the link delete syncs into the Syncs table.
						if ( !uniqueSyncToDelete.Contains(contact.Id) )
						{

							//first find any other ANL to share list sync records.  If so, deleting this ANL just means we don't send those.
							//if none are there, we must add a sync record.
							dupSync = (Controller.InheritedSync[])App.Controller.Syncs.Select(string.Format("ObjectId = {0} and ContactId = {1} and ActionType = {2}", Id, contact.Id, 2));
							// With no pending sync of action type 2 for this link and contact, a
							// delete sync is queued. If one is pending, it is deleted and no new
							// row is added, so this delete does not add a sync row for that
							// contact.
							if(dupSync == null || dupSync.Length == 0)
							{
								System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceVerbose, "ANL Delete, adding delete sync record", "TRACE");
								uniqueSyncToDelete.Add(contact.Id, contact.Id);
								newSyncRow = App.Controller.Syncs.NewSync();
								App.Controller.Comms.SetSync(newSyncRow.Id, Controller.SyncStates.NeedsSync, Controller.SyncReasons.Deleted, false);
								newSyncRow.ObjectId = this.Id;
								newSyncRow.ContactId = contact.Id;
								newSyncRow.ActionType = 2;
								App.Controller.Syncs.AddSync(newSyncRow);
							}
							else
							{
								System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceVerbose, "ANL Delete, found existing unsent sync, deleting both new and old", "TRACE");
								dupSync[0].Delete();
							}
						}
					}
				}



				// The share list and sync rows are handled first because GetUniqueShareContacts
				// goes through this row's ActivityBase.
				base.Delete ();
				// If the Note is not used by any ActivitiesNotes, then delete it.
				if(Util.IsRowThere(note))
				{
					if(note.Mine)
					{
						// An owned note that is no longer shared after this link goes is marked
						// NotShared, so it stops syncing.
						if(!note.IsShared())
						{
							App.Controller.Comms.SetSync(note.Id, Controller.SyncStates.NotShared);
						}
					}
					else		//note not mine, this ANL was the last to touch it
					{
						Controller.InheritedActivitiesNotesLink[] anls = (Controller.InheritedActivitiesNotesLink[])note.GetActivitiesNotes();
						// A note owned by someone else is deleted once no link refers to it.
						if (anls.Length == 0)
						{
							note.Delete();
						}
					}
				}

			}


			/// <summary>Gets a Note at the end of the link.</summary>
			/// <value>The Note object.</value>
			public new InheritedNote Note
			{
				get
				{
					return (InheritedNote)base.Note;
				}
				set
				{
					base.Note = value;
				}
			}


		}

		#endregion


		#region NotesSharesDataTable
		/// <summary>
		/// Inherit schema data table and put business logic related to a container of rows in this class.
		/// </summary>
		public class InheritedNotesSharesDataTable : NotesSharesDataTable
		{

			#region Events Deleted From Base Class NotesSharesDataTable
			public event System.Data.DataRowChangeEventHandler NotesShareAdded;
			#endregion


			// Accompliceness/HasChanges is serialized so that if we crash, we return in a state that forces a backup and synchronization.
			private bool hasChanges = false;
			internal bool HasChanges
			{
				get
				{
					return hasChanges;
				}
				set
				{
					hasChanges = value;

					if(hasChanges)
					{
						App.Controller.HasChanges = true;
					}
				}
			}



			#region Auto-generated Code

			internal InheritedNotesSharesDataTable(){}
			internal InheritedNotesSharesDataTable(System.Data.DataTable table)
				:base(table)
			{}

			protected override System.Data.DataRow NewRowFromBuilder(System.Data.DataRowBuilder builder)
			{
				return new InheritedNotesShare(builder);
			}
			protected override System.Type GetRowType()
			{
				return typeof(Controller.InheritedNotesShare);
			}



			/// <summary>
			/// Get an NotesShare row at the specified index.
			/// </summary>
			/// <param name="index"></param>
			/// <returns></returns>
			public InheritedNotesShare this[int index]
				{
				get 
				{
					return (InheritedNotesShare)Rows[index];
				}
				}




			/// <summary>
			/// Create a new NotesShare row.
			/// </summary>
			/// <returns></returns>
			public InheritedNotesShare NewNotesShare()
				{
				return (InheritedNotesShare)NewRow();
				}



			/// <summary>
			/// Insert a NotesShare row into the data table in memory .
			/// Note that this method call will automatically add the row to the database
			/// in real time if the database file is on a network file server.  Otherwise,
			/// the database is only updated when the user selects Save from the File menu.
			/// </summary>
			/// <param name="row"></param>
			public override void AddNotesShare(NotesShare row)
			{
				base.AddNotesShare(row);
				this.HasChanges = true;
				App.Controller.PersistRowAsNeeded(System.Data.DataRowAction.Add, row);

				if(NotesShareAdded != null)
				{
					NotesShareAdded(this, new System.Data.DataRowChangeEventArgs(row, System.Data.DataRowAction.Add));
				}
			}

			#endregion


			#region IDataTable Events

			protected override void OnColumnChanged(System.Data.DataColumnChangeEventArgs e)
			{
				if(App.Controller.columnChangeHandled)
					return;

				// Call parent implementation
				base.OnColumnChanged (e);

				// Mark the row as 'NeedFlush' so that it will be persisted to disk when 'Flush' is called.
				App.Controller.MarkRowAsNeeded(e.Column, e.Row, Persistor.notesSharesColumns, false);
						
			}



			protected override void OnRowChanged(System.Data.DataRowChangeEventArgs e)
			{
				if(App.Controller.rowChangeHandled)
					return;

				// Call parent implementation
				base.OnRowChanged (e);

				if(e.Action == System.Data.DataRowAction.Change)
				{
					HasChanges = true;
					App.Controller.PersistRowAsNeeded(e.Action, e.Row);
				}
			}



			protected override void OnRowDeleted(System.Data.DataRowChangeEventArgs e)
			{
				// Call parent implementation
				base.OnRowDeleted (e);
				this.HasChanges = true;
				App.Controller.PersistRowAsNeeded(e.Action, e.Row);
			}
			#endregion
		}

		#endregion


		#region NotesShare
		/// <summary>
		/// Inherit schema row and put your business logic in this class.
		/// </summary>
		public class InheritedNotesShare : NotesShare
		{
			#region Auto-generated Code

			internal InheritedNotesShare(System.Data.DataRowBuilder builder) : base(builder)
				{
					if(this.Id == Controller.NULLID)
					{
						this.Id = App.Controller.ids.GetNewNotesShareId();
						this.Created = this.Modified = DateTime.Now;
					}
				}
	
			#endregion
		}

		#endregion


		#region NoteAttachmentsDataTable
		/// <summary>
		/// Inherit schema data table and put business logic related to a container of rows in this class.
		/// </summary>
		public class InheritedNoteAttachmentsDataTable : NoteAttachmentsDataTable
		{
			
			#region Events Deleted From Base Class NoteAttachmentsDataTable
			public event System.Data.DataRowChangeEventHandler NoteAttachmentAdded;
			#endregion


			// Accompliceness/HasChanges is serialized so that if we crash, we return in a state that forces a backup and synchronization.
			private bool hasChanges = false;
			internal bool HasChanges
			{
				get
				{
					return hasChanges;
				}
				set
				{
					hasChanges = value;

					if(hasChanges)
					{
						App.Controller.HasChanges = true;
					}
				}
			}



			#region Auto-generated Code

			internal InheritedNoteAttachmentsDataTable(){}
			internal InheritedNoteAttachmentsDataTable(System.Data.DataTable table)
				:base(table)
			{}

			protected override System.Data.DataRow NewRowFromBuilder(System.Data.DataRowBuilder builder)
			{
				return new InheritedNoteAttachment(builder);
			}
			protected override System.Type GetRowType()
			{
				return typeof(Controller.InheritedNoteAttachment);
			}



			/// <summary>
			/// Get an NoteAttachment row at the specified index.
			/// </summary>
			/// <param name="index"></param>
			/// <returns></returns>
			public InheritedNoteAttachment this[int index]
				{
				get 
				{
					return (InheritedNoteAttachment)Rows[index];
				}
				}




			/// <summary>
			/// Create a new NoteAttachment row.
			/// </summary>
			/// <returns></returns>
			public InheritedNoteAttachment NewNoteAttachment()
				{
				return (InheritedNoteAttachment)NewRow();
				}




			#endregion

                // DE3651 - Added to support drag and drop email attachments -  need to return the NoteAttachment
                public InheritedNoteAttachment NewNoteAttachment(Solnotec.IOutlook.MailItem email)
                {
                    InheritedNoteAttachment attachment = this.NewNoteAttachment();

                    attachment.Name = Util.EmailShortSnippet(email, App.Controller.NoteAttachments.NameColumn.MaxLength);
                    // Email attachments always use type 0.
                    attachment.AttachmentType = 0;
                    attachment.Address = email.EntryID;
                    attachment.Description = Util.EmailSnippet(email, App.Controller.NoteAttachments.DescriptionColumn.MaxLength);

                    return attachment;
                }

                public InheritedNoteAttachment NewNoteAttachment(Email emailRow)
                {
                    InheritedNoteAttachment attachment = this.NewNoteAttachment();

                    attachment.Name = Util.EmailShortSnippet(emailRow, App.Controller.NoteAttachments.NameColumn.MaxLength);
                    attachment.AttachmentType = 0;
                    attachment.Address = ByteArrayExt.ToString(emailRow.EntryId);
                    attachment.Description = Util.EmailSnippet(emailRow, App.Controller.NoteAttachments.DescriptionColumn.MaxLength);

                    return attachment;

                }

                public InheritedNoteAttachment NewNoteAttachment(IEmail email)
                {
                    // Anything that is not a MailItem is cast to Email, so any other IEmail type
                    // throws here.
                    if (email is Solnotec.IOutlook.MailItem)
                    {
                        return NewNoteAttachment((Solnotec.IOutlook.MailItem)email);
                    }
                    else
                    {
                        return NewNoteAttachment((Email)email);
                    }
                }

                #region Utility Method

                /// <summary>
                /// Creates a new attachment object from link and type.
                /// This method will attempt to truncate if needed and will return an appropriate description
                /// if an error indicates no attachment can be made.
                /// </summary>
                /// <param name="link">The link.</param>
                /// <param name="type">The type.</param>
                /// <returns></returns>
                public InheritedNoteAttachment NewNoteAttachment(string link, NoteAttachmentTypes type)
                {
                    // Attempt to resolve it
                    if (App.Preferences.AutoResolveFileAttachment && link != null && link != "" && type == NoteAttachmentTypes.File)
                    { // convert local paths to UNC
                        link = ShareCollection.PathToUnc(link);
                    }

                    // A null link, or one longer than the Address column allows, gives no
                    // attachment and is never cut short. Only the name is truncated.
                    if (link == null || link.Length > App.Controller.NoteAttachments.AddressColumn.MaxLength)
                        return null;

                    string name = Solnotec.Util.TruncateString(link.Trim(), App.Controller.NoteAttachments.NameColumn.MaxLength);

                    // A link made only of whitespace trims to an empty name, so no attachment is
                    // returned.
                    if (name == "")
                        return null;

                    InheritedNoteAttachment attachment = this.NewNoteAttachment();

                    attachment.Name = name;
                    attachment.AttachmentType = (int)type;
                    attachment.Address = link;
                    return attachment;
                }

                #endregion // Utility Method

			/// <summary>
			/// Insert a NoteAttachment row into the data table in memory .
			/// Note that this method call will automatically add the row to the database
			/// in real time if the database file is on a network file server.  Otherwise,
			/// the database is only updated when the user selects Save from the File menu.
			/// </summary>
			/// <param name="row"></param>
			public override void AddNoteAttachment(NoteAttachment row)
			{
				base.AddNoteAttachment(row);
				this.HasChanges = true;
				App.Controller.PersistRowAsNeeded(System.Data.DataRowAction.Add, row);

				if(NoteAttachmentAdded != null)
				{
					NoteAttachmentAdded(this, new System.Data.DataRowChangeEventArgs(row, System.Data.DataRowAction.Add));
				}
			}


			#region IDataTable Events

			protected override void OnColumnChanged(System.Data.DataColumnChangeEventArgs e)
			{
				if(App.Controller.columnChangeHandled)
					return;

				// Call parent implementation
				base.OnColumnChanged (e);

				// Mark the row as 'NeedFlush' so that it will be persisted to disk when 'Flush' is called.
				App.Controller.MarkRowAsNeeded(e.Column, e.Row, Persistor.noteAttachmentsColumns, true);
						
			}



			protected override void OnRowChanged(System.Data.DataRowChangeEventArgs e)
			{
				if(App.Controller.rowChangeHandled)
					return;

				// Call parent implementation
				base.OnRowChanged (e);

				if(e.Action == System.Data.DataRowAction.Change)
				{
					HasChanges = true;
					App.Controller.PersistRowAsNeeded(e.Action, e.Row);
				}
			}



			protected override void OnRowDeleted(System.Data.DataRowChangeEventArgs e)
			{
				// Call parent implementation
				base.OnRowDeleted (e);
				this.HasChanges = true;
				App.Controller.PersistRowAsNeeded(e.Action, e.Row);
			}
			#endregion 
		}

		#endregion


		#region NoteAttachment
		/// <summary>
		/// Inherit schema row and put your business logic in this class.
		/// </summary>
		public class InheritedNoteAttachment : NoteAttachment
		{
			#region Auto-generated Code

			internal InheritedNoteAttachment(System.Data.DataRowBuilder builder) : base(builder)
				{
					if(this.Id == Controller.NULLID)
					{
						this.Id = App.Controller.ids.GetNewNoteAttachmentId();
						this.Created = this.Modified = DateTime.Now;
					}
				}
	
			#endregion
		}

		#endregion


		#region SettingsDataTable
		/// <summary>
		/// Inherit schema data table and put business logic related to a container of rows in this class.
		/// </summary>
		public class InheritedSettingsDataTable : SettingsDataTable
		{
			
			#region Events Deleted From Base Class SettingsDataTable
			public event System.Data.DataRowChangeEventHandler SettingAdded;
			#endregion


			// Accompliceness/HasChanges is serialized so that if we crash, we return in a state that forces a backup and synchronization.
			private bool hasChanges = false;
			internal bool HasChanges
			{
				get
				{
					return hasChanges;
				}
				set
				{
					hasChanges = value;

					if(hasChanges)
					{
						App.Controller.HasChanges = true;
					}
				}
			}



			#region Auto-generated Code

			internal InheritedSettingsDataTable(){}
			internal InheritedSettingsDataTable(System.Data.DataTable table)
				:base(table)
			{}

			protected override System.Data.DataRow NewRowFromBuilder(System.Data.DataRowBuilder builder)
			{
				return new InheritedSetting(builder);
			}
			protected override System.Type GetRowType()
			{
				return typeof(Controller.InheritedSetting);
			}



			#endregion


			#region Utility Methods

			/// <summary>
			/// Stores or creates a setting with the value specified.  If the value
			/// is null, the setting is removed.
			/// </summary>
			/// <param name="key"></param>
			/// <param name="stringValue"></param>
			public void StoreSetting(string key, string stringValue)
			{
				System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceVerbose, String.Format("Storing setting {0}:{1}", key, stringValue), "Settings");

				// A null value never creates a setting, and it deletes a setting that already
				// exists. IntValue is set only when the row is created.
				InheritedSetting row = (InheritedSetting)this.FindBySettingsName(key);
			
				// Check if setting wasn't found.
				if(row == null)
				{
					// If the setting value is null, ignore it all together.
					if(stringValue == null)
						return;

					// Create the setting.
					row = this.NewSetting();
					row.SettingsName = key;
					row.StringValue = stringValue;
					row.IntValue = 0;
					this.AddSetting(row);
				}
				else	// Otherwise, setting was found.
				{
					// If the value was null, remove the setting.
					if(stringValue == null)
					{
						row.Delete();
					}
					else	// Otherwise, update the setting.
					{
						row.StringValue = stringValue;
					}
				}
			}

			#endregion

			#region Indexers

			/// <summary>
			/// Get an Setting row at the specified index.
			/// </summary>
			/// <param name="index"></param>
			/// <returns></returns>
			public InheritedSetting this[int index]
				{
				get 
				{
					return (InheritedSetting)Rows[index];
				}
				}

			/// <summary>
			/// Create a new Setting row.
			/// </summary>
			/// <returns></returns>
			public InheritedSetting NewSetting()
				{
				return (InheritedSetting)NewRow();
				}

			#endregion


			/// <summary>
			/// Insert a Setting row into the data table in memory .
			/// Note that this method call will automatically add the row to the database
			/// in real time if the database file is on a network file server.  Otherwise,
			/// the database is only updated when the user selects Save from the File menu.
			/// </summary>
			/// <param name="row"></param>
			public override void AddSetting(Setting row)
			{
				base.AddSetting(row);
				this.HasChanges = true;
				App.Controller.PersistRowAsNeeded(System.Data.DataRowAction.Add, row);

				if(SettingAdded != null)
				{
					SettingAdded(this, new System.Data.DataRowChangeEventArgs(row, System.Data.DataRowAction.Add));
				}
			}

			/// <summary>
			/// Returns the value stored for the specified key or
			/// an empty string if the key can't be found.
			/// </summary>
			/// <param name="key"></param>
			/// <returns></returns>
			public string GetSetting(string key)
			{
				Setting row = this.FindBySettingsName(key);
				// A missing key gives an empty string, not null, so callers cannot tell a missing
				// setting from an empty one.
				if(row == null)
					return "";
				else
					return row.StringValue;
			}

			#region IDataTable Events

			protected override void OnRowChanged(System.Data.DataRowChangeEventArgs e)
			{
				if(App.Controller.rowChangeHandled)
					return;

				// Call parent implementation
				base.OnRowChanged (e);

				if(e.Action == System.Data.DataRowAction.Change)
				{
					HasChanges = true;
					App.Controller.PersistRowAsNeeded(e.Action, e.Row);
				}
			}



			protected override void OnRowDeleted(System.Data.DataRowChangeEventArgs e)
			{
				// Call parent implementation
				base.OnRowDeleted (e);
				this.HasChanges = true;
				App.Controller.PersistRowAsNeeded(e.Action, e.Row);
			}
			#endregion 
		}

		#endregion


		#region Setting
		/// <summary>
		/// Inherit schema row and put your business logic in this class.
		/// </summary>
		public class InheritedSetting : Setting
		{
			#region Auto-generated Code

			internal InheritedSetting(System.Data.DataRowBuilder builder) : base(builder)
				{}
	
			#endregion
		}

		#endregion


		#region OutlookSyncsDataTable
		/// <summary>
		/// Inherit schema data table and put business logic related to a container of rows in this class.
		/// </summary>
		public class InheritedOutlookSyncsDataTable : OutlookSyncsDataTable
		{
			private bool suspendDeletionPersist = false;

			#region Members Deleted From Base Class OutlookSyncsDataTable
			private System.Data.DataView viewByActivityId;
			#endregion


			
			#region Events Deleted From Base Class OutlookSyncsDataTable
			public event System.Data.DataRowChangeEventHandler OutlookSyncAdded;
			#endregion


			// Accompliceness/HasChanges is serialized so that if we crash, we return in a state that forces a backup and synchronization.
			private bool hasChanges = false;
			internal bool HasChanges
			{
				get
				{
					return hasChanges;
				}
				set
				{
					hasChanges = value;

					if(hasChanges)
					{
						App.Controller.HasChanges = true;
					}
				}
			}



			#region Auto-generated Code

			internal InheritedOutlookSyncsDataTable()
			{
				InitOutlookSyncsDataTable();
			}
			internal InheritedOutlookSyncsDataTable(System.Data.DataTable table)
				:base(table)
			{
				InitOutlookSyncsDataTable();
			}
			private void InitOutlookSyncsDataTable()
			{
				// The view is sorted by ActivityId and holds only current rows. FindByActivityId
				// searches it by that key, so deleted rows are never returned.
				this.viewByActivityId = new System.Data.DataView(this, "", "ActivityId", System.Data.DataViewRowState.CurrentRows);
			}

			protected override System.Data.DataRow NewRowFromBuilder(System.Data.DataRowBuilder builder)
			{
				return new InheritedOutlookSync(builder);
			}
			protected override System.Type GetRowType()
			{
				return typeof(Controller.InheritedOutlookSync);
			}




			/// <summary>
			/// Get an OutlookSync row at the specified index.
			/// </summary>
			/// <param name="index"></param>
			/// <returns></returns>
			public InheritedOutlookSync this[int index]
				{
				get 
				{
					return (InheritedOutlookSync)Rows[index];
				}
				}



			/// <summary>
			/// Create a new OutlookSync row.
			/// </summary>
			/// <returns></returns>
			public InheritedOutlookSync NewOutlookSync()
				{
				return (InheritedOutlookSync)NewRow();
				}



			/// <summary>
			/// Insert a OutlookSync row into the data table in memory .
			/// Note that this method call will automatically add the row to the database
			/// in real time if the database file is on a network file server.  Otherwise,
			/// the database is only updated when the user selects Save from the File menu.
			/// </summary>
			/// <param name="row"></param>
			public override void AddOutlookSync(OutlookSync row)
			{
				base.AddOutlookSync(row);
				this.HasChanges = true;
				App.Controller.PersistRowAsNeeded(System.Data.DataRowAction.Add, row);

				if(OutlookSyncAdded != null)
				{
					OutlookSyncAdded(this, new System.Data.DataRowChangeEventArgs(row, System.Data.DataRowAction.Add));
				}
			}

			#endregion


			#region Indexers

			/// <summary>
			/// Find a OutlookSync row by its specified indexes.
			/// </summary>
			/// <param name="activityId"></param>
			/// <returns></returns>
			public InheritedOutlookSync FindByActivityId(int activityId)
			{
				// NULLID never identifies a real activity, so there is nothing to look up in the
				// view.
				if(activityId == Controller.NULLID)
					return null;
				
				return Util.FindRowByDataViewParams(this.viewByActivityId, new object[] { activityId }) as Controller.InheritedOutlookSync;
			}

			/// <summary>
			/// Find a OutlookSync row by its specified indexes.
			/// </summary>
			/// <param name="eid"></param>
			/// <returns></returns>
			public InheritedOutlookSync FindByEntryId(byte [] eid)
			{
				// The hash only narrows the candidates. Different entry ids can share a hash, so
				// each match is checked byte by byte below.
				InheritedOutlookSync[] result = (InheritedOutlookSync[])Select( String.Format("HashEntryId={0}", ByteArrayExt.GetHashCode(eid)) );

				if (result.Length == 0)
					return null;

				// DE3160
				// Verify this is a valid Sync relationship 
				for (int i = 0; i < result.Length; i++)
				{
					// Deleted rows are skipped. Reading a column of a deleted row without naming a
					// row version throws.
					if (result[i].RowState == System.Data.DataRowState.Deleted)
						continue;

					if (ByteArrayExt.Equal(result[i].EntryId, eid))
						return result[i];
				}
				
				return null;
			}

			#endregion


			#region ClearHistory

			internal void ClearHistory(bool askForConfirmation, bool announceSuccess)
			{
				if (askForConfirmation)
				{
					// With nothing to clear, the user is told so and nothing is deleted. This
					// check only runs when confirmation is asked for.
					if (this.Count == 0)
					{
						MessageBox.Show(App.DialogParent,
							"There is no sync history to clear",
							"Clear Sync History",
							MessageBoxButtons.OK ,
							MessageBoxIcon.Information);

						return;
					}

					string message = "This will clear all the history indicating which Accomplice Activities and Outlook Tasks were previously synchronized.\r\nIf you later sync again, and those same Activities and Tasks are still in Accomplice and Outlook,\r\nyou may end up with duplicates in both systems.\r\nContinue?";
					if(MessageBox.Show(App.DialogParent,
						message,
						"Confirm Clearing Sync History",
						MessageBoxButtons.OKCancel,
						MessageBoxIcon.Question) != DialogResult.OK)
					{
						return;
					}
				}

				// While this flag is set, each deletion below only marks the row. One
				// Persist(true) call then writes them all, instead of one write per row.
				this.suspendDeletionPersist = true;
				try
				{
					// Delete only marks these rows. A row that was added and never accepted is
					// removed from the collection outright, so this loop runs over a copy.
					foreach (Controller.InheritedOutlookSync sync in this.Select())
					{
						sync.Delete();
					}
					App.Controller.Persist(true);

					if (announceSuccess)
					{
						MessageBox.Show(App.DialogParent,
							"All sync history has been cleared",
							"Clear Sync History",
							MessageBoxButtons.OK ,
							MessageBoxIcon.Information);
					}
				}
				finally
				{
					// The flag is cleared in finally, so a failure while deleting or persisting
					// cannot leave later single deletions unpersisted.
					this.suspendDeletionPersist = false;
				}
			}

			#endregion 
			#region IDataTable Events

			protected override void OnRowChanged(System.Data.DataRowChangeEventArgs e)
			{
				if(App.Controller.rowChangeHandled)
					return;

				// Call parent implementation
				base.OnRowChanged (e);

				if(e.Action == System.Data.DataRowAction.Change)
				{
					HasChanges = true;
					App.Controller.PersistRowAsNeeded(e.Action, e.Row);
				}
			}



			protected override void OnRowDeleted(System.Data.DataRowChangeEventArgs e)
			{
				// Call parent implementation
				base.OnRowDeleted (e);
				this.HasChanges = true;
                // During ClearHistory the table is persisted as a whole afterwards, so individual
                // deletions are not written here.
                if (!this.suspendDeletionPersist)
                {
                    App.Controller.PersistRowAsNeeded(e.Action, e.Row);
                }

			}
			#endregion 
		}

		#endregion


		#region OutlookSync
		/// <summary>
		/// Inherit schema row and put your business logic in this class.
		/// </summary>
		public class InheritedOutlookSync : OutlookSync
		{
			#region Auto-generated Code

			// We must have a unique Id to work with dataset drag and drop, when there might be rows not in the DB.
			private static int nextId = -1;
			/// <summary>
			/// Seeds nextId from the highest Id already stored in OutlookSyncs, so rows created
			/// this session get Ids above every persisted row. With stored Ids 0..41, MAX(id) is 41
			/// and the first new row gets 42. An empty table makes MAX return DBNull rather than an
			/// Int32, so counting starts at 0.
			/// </summary>
			static InheritedOutlookSync()
			{
				// Get the initial value from the DB.
				//
				bool bWasClosed = false;
				try
				{
					// The connection is opened here only if it was closed, and closed again in the
					// finally block only in that case. A connection the caller already had open is
					// left open.
					if (App.Persistor.Connection.State == System.Data.ConnectionState.Closed)
					{
						bWasClosed = true;
						App.Persistor.Connection.Open();
					}

					using (FirebirdSql.Data.FirebirdClient.FbCommand command = App.Persistor.Connection.CreateCommand())
					{
						command.CommandText = "SELECT MAX(id) FROM OutlookSyncs";
						object objMaxId = command.ExecuteScalar();
						if (objMaxId is System.Int32)
						{
							nextId = (int) objMaxId + 1;
						}
						else
						{
							nextId = 0;
						}
					}
				} 
				finally
				{
					if (bWasClosed)
					{
						App.Persistor.Connection.Close();
					}
				}
			}

			internal InheritedOutlookSync(System.Data.DataRowBuilder builder) : base(builder)
			{
				// Only rows still holding -1 draw a fresh Id. Rows that arrive with an Id keep it,
				// and the counter only moves forward, so Ids handed out in one session never
				// repeat.
				if (base.Id == -1)
				{
					base.Id = nextId++;
				}
			}

			public override int Id
			{
				get { return base.Id; }
				// Id is assigned only in the constructor. Setting it through this property always
				// throws, so the Id handed out from nextId cannot be overwritten later.
				set { throw new InvalidOperationException("The property Id is read-only."); }
			}

			public override byte[] EntryId
			{
				get { return base.EntryId; }
				// Writing EntryId also rewrites HashEntryId, so the two always describe the same
				// bytes. FindByEntryId depends on that hash to narrow its search.
				set 
				{
					base.EntryId = value; 
					base.HashEntryId = ByteArrayExt.GetHashCode(value);
				}
			}

			public override int HashEntryId
			{
				get { return base.HashEntryId; }
				// HashEntryId is derived from EntryId and can only change through the EntryId
				// setter. Setting it directly always throws.
				set { throw new InvalidOperationException("The property HashEntryId is read-only."); }
			}

			#endregion


		}

		#endregion


		#region AppLogEntriesDataTable
		/// <summary>
		/// Inherit schema data table and put business logic related to a container of rows in this class.
		/// </summary>
		public partial class InheritedAppLogEntriesDataTable : AppLogEntriesDataTable
		{

			#region Members Deleted From Base Class AppLogEntriesDataTable
			private System.Data.DataView viewByObjectIdNotificationCategoryStatus;
			#endregion


			
			#region Events Deleted From Base Class AppLogEntriesDataTable
			public event System.Data.DataRowChangeEventHandler AppLogEntryAdded;
			#endregion


			// Accompliceness/HasChanges is serialized so that if we crash, we return in a state that forces a backup and synchronization.
			private bool hasChanges = false;
			internal bool HasChanges
			{
				get
				{
					return hasChanges;
				}
				set
				{
					hasChanges = value;

					if(hasChanges)
					{
						App.Controller.HasChanges = true;
					}
				}
			}



			#region Auto-generated Code

			internal InheritedAppLogEntriesDataTable()
			{
				InitAppLogEntriesDataTable();
			}
			internal InheritedAppLogEntriesDataTable(System.Data.DataTable table)
				:base(table)
			{
				InitAppLogEntriesDataTable();
			}
			private void InitAppLogEntriesDataTable()
			{
				// The sort key must keep ObjectId, NotificationCategory and NotificationStatus in
				// this order, because a find on the view has to pass its keys in the same order.
				this.viewByObjectIdNotificationCategoryStatus = new System.Data.DataView(this, "", string.Join(", ",new string [] {this.ObjectIdColumn.ColumnName,this.NotificationCategoryColumn.ColumnName,this.NotificationStatusColumn.ColumnName}), System.Data.DataViewRowState.CurrentRows);
			}

			protected override System.Data.DataRow NewRowFromBuilder(System.Data.DataRowBuilder builder)
			{
				return new InheritedAppLogEntry(builder);
			}
			protected override System.Type GetRowType()
			{
				return typeof(Controller.InheritedAppLogEntry);
			}




			/// <summary>
			/// Get an AppLogEntry row at the specified index.
			/// </summary>
			/// <param name="index"></param>
			/// <returns></returns>
			public InheritedAppLogEntry this[int index]
				{
				get 
				{
					return (InheritedAppLogEntry)Rows[index];
				}
				}




			/// <summary>
			/// Create a new AppLogEntry row.
			/// </summary>
			/// <returns></returns>
			public InheritedAppLogEntry NewAppLogEntry()
				{
				return (InheritedAppLogEntry)NewRow();
				}



			/// <summary>
			/// Insert a AppLogEntry row into the data table in memory .
			/// Note that this method call will automatically add the row to the database
			/// in real time if the database file is on a network file server.  Otherwise,
			/// the database is only updated when the user selects Save from the File menu.
			/// </summary>
			/// <param name="row"></param>
			public override void AddAppLogEntry(AppLogEntry row)
			{
				base.AddAppLogEntry(row);
				this.HasChanges = true;
				App.Controller.PersistRowAsNeeded(System.Data.DataRowAction.Add, row);

				if(AppLogEntryAdded != null)
				{
					AppLogEntryAdded(this, new System.Data.DataRowChangeEventArgs(row, System.Data.DataRowAction.Add));
				}
			}

			#endregion 
		}

		#endregion


	}
}
