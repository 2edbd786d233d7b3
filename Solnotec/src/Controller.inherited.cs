/*
 * Adds behaviour to the typed dataset rows and table for notes and contacts, working through the
 * shared App.Controller tables and App.Identity. A note links to activities through link rows
 * keyed on ActivityBaseId. It works out whether it is shared from the share rows of those
 * activities, and marks sync state when its privacy changes. It also acts as a drop target that
 * links, attaches or files dropped data. The contacts table makes every row an InheritedContact,
 * sends adds, changes and deletes to the controller's persistence, and can find or create contacts
 * from an email, an alias or an Exchange directory address. A contact row keeps its public id
 * mapping in the Comms table, edits its email rows as a dictionary, and removes itself in a fixed
 * order of steps.
 */
namespace Solnotec 
{
	public partial class Controller : Solnotec.SchemaTDS 
	{ 
		public partial class InheritedNote : Solnotec.SchemaTDS.Note, IDropTarget, System.IComparable
		{
			/// <summary>
			/// Returns early when a link already exists, so no duplicate link row is made. The new
			/// row stores the activity's ActivityBaseId, not a per-activity id.
			/// </summary>
			public void LinkToActivity(InheritedActivity activity)
			{
				if (IsLinkedToActivity (activity)) return;
				InheritedActivitiesNotesLink ain = App.Controller.ActivitiesNotes.NewActivitiesNotesLink();
				ain.ActivityBaseId = activity.ActivityBaseId;
				ain.NoteId = this.Id;
				App.Controller.ActivitiesNotes.AddActivitiesNotesLink (ain);
			}


			/// <summary>
			/// Does nothing when the note and the activity have different owners, or when no link
			/// row matches the base id and note id. Otherwise it marks the link row deleted.
			/// </summary>
			public void UnlinkFromActivity (InheritedActivity activity)
			{
				if (this.Owner != activity.Owner) return;
				InheritedActivitiesNotesLink ainl = App.Controller.ActivitiesNotes.FindByActivityBaseIdNoteId (activity.ActivityBaseId, this.Id);
				if (ainl == null) return;
				ainl.Delete();
			}

			/// <summary>
			/// A null array is ignored. Each activity goes through LinkToActivity, so ones that are
			/// already linked are skipped.
			/// </summary>
			public void LinkToActivities (InheritedActivity[] activities)
			{
				if (activities == null) return;
				foreach (InheritedActivity activity in activities)
				{
					LinkToActivity (activity);
				}
			}

			/// <summary>
			/// For each link row it prefers ActivityMyVersion and falls back to
			/// ActivityOfNoteOwner. Links where neither row exists are left out, so the result can
			/// be shorter than the number of links.
			/// </summary>
			public InheritedActivity[] GetLinkedActivities()
			{
				System.Collections.ArrayList ret = new System.Collections.ArrayList();
				InheritedActivitiesNotesLink[] ains = this.GetActivitiesNotes() as InheritedActivitiesNotesLink[];
				for (int i=0; i<ains.Length; i++)
				{
					InheritedActivity ia = ains[i].ActivityMyVersion;
					if (!Util.IsRowThere(ia)) ia = ains[i].ActivityOfNoteOwner;
					if (Util.IsRowThere(ia))
					{
						ret.Add (ia);
					}
				}
				return ret.ToArray (typeof(InheritedActivity)) as InheritedActivity[];
			}


            /// <summary>
            /// Walks each linked activity base and gathers the contacts on its share rows. The
            /// current identity is skipped unless includeMyself is set. The Contains check keeps
            /// each contact once: two activities both shared with one contact add that contact a
            /// single time. Sort uses InheritedContact.CompareTo, so the result is in alias order.
            /// </summary>
            public InheritedContact[] GetUniqueShareContacts (bool includeMyself)
            {
				System.Collections.ArrayList ret = new System.Collections.ArrayList();
				InheritedActivitiesNotesLink[] ains = (InheritedActivitiesNotesLink[])GetActivitiesNotes();
				foreach (InheritedActivitiesNotesLink ain in ains)
				{
                    InheritedActivityBase iab = ain.ActivityBase;
                    if (iab == null) continue;
                    InheritedActivitiesShare[] iass = (InheritedActivitiesShare[])iab.GetActivitiesShares();
                    foreach (InheritedActivitiesShare ias in iass)
                    {
                        if (!includeMyself && ias.ContactId == App.Identity.Id) continue;
                        InheritedContact ic = (InheritedContact)ias.Contact;
                        if (!ret.Contains (ic)) ret.Add (ic);
                    }
				}
				ret.Sort();
				return ret.ToArray (typeof(InheritedContact)) as InheritedContact[];
            }


			/// <summary>
			/// Returns true at the first share row, on any linked activity, that names someone
			/// other than the current identity. A note with no links, or one shared only with the
			/// user, gives false.
			/// </summary>
			internal bool IsShared()
			{
				InheritedActivitiesNotesLink[] ains = (InheritedActivitiesNotesLink[])GetActivitiesNotes();
				foreach (InheritedActivitiesNotesLink ain in ains)
				{
					InheritedActivitiesShare[] iass = (InheritedActivitiesShare[])ain.ActivityBase.GetActivitiesShares();
					foreach (InheritedActivitiesShare ias in iass)
					{
						if (ias.ContactId != App.Identity.Id) return true;
					}
				}
				return false;
			}

			/// <summary>
			/// Exposes the integer Privacy column as the NotePrivacy enum, casting in both
			/// directions.
			/// </summary>
			public new NotePrivacy Privacy 
			{
				get { return (NotePrivacy)base.Privacy; }
				set { base.Privacy = (int)value; }
			}

			internal bool IsPublic()
			{
				return Privacy == NotePrivacy.Public;
			}

			internal void SetPublic()
			{
				// Only notes the user owns can change privacy. A sync is requested only when the
				// note is already shared, so an unshared note just changes the column.
				if(!Mine) return;
				Privacy = NotePrivacy.Public;
				if(IsShared())
					App.Controller.Comms.NeedsSync(this.Id);
			}
 

			/// <summary>
			/// When the note is shared and promptIfShared is set, the user is asked first. Cancel
			/// leaves both the privacy and the sync state unchanged. In every other path the note
			/// becomes private and its sync state is set to NotShared.
			/// </summary>
			internal void SetPrivate(bool promptIfShared)
			{	
				if(!Mine) return;
				if(IsShared())
				{	
					if(!promptIfShared || System.Windows.Forms.DialogResult.OK == System.Windows.Forms.MessageBox.Show(App.DialogParent, "This message is already shared with other people. Do you still want to unshare this note? \r\n(From now on people will not get updates on this note but they will keep the older version you shared.)", "Make a shared note private?", System.Windows.Forms.MessageBoxButtons.OKCancel)) 
					{	Privacy = NotePrivacy.Private;
						App.Controller.Comms.SetSync(this.Id, SyncStates.NotShared, SyncReasons.None);
					}
				}
				else
				{	Privacy = NotePrivacy.Private;
					App.Controller.Comms.SetSync(this.Id, SyncStates.NotShared, SyncReasons.None);
				}
			}




			/// <summary>
			/// Decides which kind of drop the note accepts, and GetDropEffect and DoDrop both
			/// branch on this value. Activities, files, emails and URLs are always accepted. Email
			/// rows are accepted only when a sync controller exists and its email provider reports
			/// the LinkItem feature. Anything else yields None.
			/// </summary>
			public ClipboardUtil.DataType CanDrop (System.Windows.Forms.IDataObject data)
			{
				ClipboardUtil.DataType dt = ClipboardUtil.GetDataType(data);
				switch (dt)
				{
					case ClipboardUtil.DataType.Activity:
                    case ClipboardUtil.DataType.Files:
                    case ClipboardUtil.DataType.Emails: 
                    case ClipboardUtil.DataType.URL:
                        return dt;
                    case ClipboardUtil.DataType.EmailRows:
                        if (App.SyncController != null &&
                            (App.SyncController.Emails.SupportedFeatures & SupportedFeatures.LinkItem) == SupportedFeatures.LinkItem)
                            return dt;
                        return ClipboardUtil.DataType.None;
					default:
						return ClipboardUtil.DataType.None;
				}
			}

            /// <summary>
            /// Files and URLs are linked and every other accepted type is moved.
            /// </summary>
            public System.Windows.Forms.DragDropEffects GetDropEffect(System.Windows.Forms.IDataObject data)
            {
                switch (this.CanDrop(data))
                {
                    case ClipboardUtil.DataType.None:
                        return System.Windows.Forms.DragDropEffects.None;
                    case ClipboardUtil.DataType.Files:
                    case ClipboardUtil.DataType.URL:
                        return System.Windows.Forms.DragDropEffects.Link;
                    default:
                        return System.Windows.Forms.DragDropEffects.Move;
                }
            }
                
			/// <summary>
			/// Returns the linked activity for an activity drop, the note itself after an
			/// attachment, and null when nothing was done.
			/// </summary>
			public object DoDrop(System.Windows.Forms.IDataObject data)
			{
                object ret = null;
				switch (this.CanDrop (data)) 
				{
					case ClipboardUtil.DataType.Activity:
						InheritedActivity activity = ClipboardUtil.GetActivity (data);
						this.LinkToActivity (activity);
						ret = activity;
						break;

					case ClipboardUtil.DataType.Files:
                        string[] files = ClipboardUtil.GetFiles(data);
                        this.Attach(files, true);
						ret = this;
						break;

					case ClipboardUtil.DataType.URL:
						string url = ClipboardUtil.GetURL (data);
                        this.Attach(url, true);
                        ret = this;
						break;
                    case ClipboardUtil.DataType.EmailRows:
                    case ClipboardUtil.DataType.Emails:
                        // Emails pass CanDrop without the feature check, so the LinkItem support
                        // is tested again here. Without it nothing is attached and null is
                        // returned.
                        if (App.SyncController != null && 
                            (App.SyncController.Emails.SupportedFeatures & SupportedFeatures.LinkItem) == SupportedFeatures.LinkItem)
                        {
                            IEmail[] emails = ClipboardUtil.GetEmails(data);
                            try
                            {
                                this.Attach(emails);
                                ret = this;
                            }
                            finally
                            {
                                // Runs even when Attach throws, so Outlook mail item wrappers are
                                // always disposed. Other IEmail implementations are left
                                // untouched.
                                foreach (IEmail email in emails)
                                    if (email is IOutlook.MailItem) ((IOutlook.MailItem)email).Dispose();
                            }
                        }
                        break;
				}
				return ret;
			}


			/// <summary>
			/// Sorts newest first by negating the Created comparison. For example, an earlier note
			/// compared with a later one gives -1, which becomes 1, so the earlier note sorts
			/// after. A note whose row no longer exists sorts after any existing note, and when
			/// neither exists the result is 1.
			/// </summary>
			public int CompareTo (object obj) 
			{   
				InheritedNote other = obj as InheritedNote;
				if(!Util.IsRowThere(this)) return 1;
				if(!Util.IsRowThere(other)) return -1;

				return (-1) * this.Created.CompareTo(other.Created);

			}



		}

        /// <summary>
        /// A typed contacts table whose rows are InheritedContact and whose add, change and delete
        /// hooks feed the controller's persistence.
        /// </summary>
        public class InheritedContactsDataTable : Solnotec.SchemaTDS.ContactsDataTable
        {
            private bool hasChanges = false;
            /// <summary>
            /// Setting true also raises the controller-wide HasChanges flag. Setting false clears
            /// only this table's flag.
            /// </summary>
            internal bool HasChanges { get { return hasChanges; } set { hasChanges = value; if (hasChanges) App.Controller.HasChanges = true; } }
            private AliasChangedEventHandler AliasChangedDelegate;
            /// <summary>
            /// Custom accessors over a private delegate, which OnRowChanged raises only when an
            /// alias really changes.
            /// </summary>
            internal event AliasChangedEventHandler AliasChanged { add { AliasChangedDelegate += value; } remove { AliasChangedDelegate -= value; } }

            internal InheritedContactsDataTable() : base() { }
            internal InheritedContactsDataTable(System.Data.DataTable table) : base(table) { }
            /// <summary>
            /// Every row this table builds, whether through NewRow or a load, is an
            /// InheritedContact. This is what makes the casts elsewhere valid and runs its
            /// constructor's id assignment.
            /// </summary>
            protected override System.Data.DataRow NewRowFromBuilder(System.Data.DataRowBuilder builder)
            {
                return new InheritedContact(builder);
            }

            protected override System.Type GetRowType()
            {
                return typeof(InheritedContact);
            }

            public new InheritedContact this[int index]
            {
                get { return (InheritedContact)Rows[index]; }
            }

            public InheritedContact NewContact()
            {
                return (InheritedContact)NewRow();
            }


            private System.Data.DataRowChangeEventHandler ContactAddedDelegate;
            public event System.Data.DataRowChangeEventHandler ContactAdded
            {
                add { ContactAddedDelegate += value; }
                remove { ContactAddedDelegate -= value; }
            }
            /// <summary>
            /// The base add runs first, so the persist request and the ContactAdded subscribers all
            /// see a row that is already in the table.
            /// </summary>
            public override void AddContact(SchemaTDS.Contact row)
            {
                base.AddContact(row);
                HasChanges = true;
                App.Controller.PersistRowAsNeeded(System.Data.DataRowAction.Add, row);
                if (ContactAddedDelegate != null) ContactAddedDelegate(this, new System.Data.DataRowChangeEventArgs(row, System.Data.DataRowAction.Add));
            }

            /// <summary>
            /// Maps the public id to a local id through the Comms table. NULLID returns null
            /// without any lookup. A mapping that points to no contact is traced as a warning, and
            /// the method returns null.
            /// </summary>
            internal InheritedContact FindByPublicId(string publicId)
            {
                int localId = App.Controller.Comms.GetContactLocalId (publicId);
                if (localId == NULLID) return null;
                InheritedContact ic = this.FindById(localId) as InheritedContact;
                if (ic == null)
                    System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceWarning, 
                        string.Format("Error, no contact found for public Id of {0} and localId of {1}", publicId, localId), "");
                return ic;
            }


            public InheritedContact GetContactByEmail(string email)
            {
                // The value is escaped for the DataTable filter syntax. When several rows match,
                // the first one is returned; when none match, the result is null.
                System.Data.DataRow[] foundContacts = this.Select(string.Format("Email = '{0}'", Util.EscapeStringForDS(email)));
                return (foundContacts.Length > 0) ? (InheritedContact)foundContacts[0] : null;
            }

			public InheritedContact GetContactByAlias(string alias)
			{
				System.Data.DataRow[] foundContacts = this.Select (string.Format ("Alias = '{0}'", Util.EscapeStringForDS (alias)));
				return (foundContacts.Length > 0) ? (InheritedContact)foundContacts[0] : null;
			}


			/// <summary>
			/// Replaces each LDAP filter special character with a backslash and two hex digits, so
			/// "a*b" becomes "a\2ab". This keeps the address from changing the structure of the
			/// filter.
			/// </summary>
			private static string EscapeLdapFilterValue(string value)
			{
				System.Text.StringBuilder sb = new System.Text.StringBuilder(value.Length);
				foreach (char ch in value)
				{
					switch (ch)
					{
						case '\\': sb.Append("\\5c"); break;
						case '*': sb.Append("\\2a"); break;
						case '(': sb.Append("\\28"); break;
						case ')': sb.Append("\\29"); break;
						case '\0': sb.Append("\\00"); break;
						default: sb.Append(ch); break;
					}
				}
				return sb.ToString();
			}

			/// <summary>
			/// Returns null for a null or empty address or type, and for any address type other
			/// than "EX" or "SMTP". An "EX" address is resolved through the directory to an SMTP
			/// address; an "SMTP" address is looked up directly. When no contact is found, one is
			/// created only if createNewIfNotFound is set.
			/// </summary>
			public InheritedContact GetContactByOutlookData (string addrType, string addr, string name, bool createNewIfNotFound)
			{
				if (addr == null || addr.Length <= 0 || addrType == null || addrType.Length <= 0)
				{
					return null;
				}
				InheritedContact[] icsFound = null;
				string findOn = "Email = '{0}'";
				string SMTP = "SMTP:";
				string smtp = "smtp:";
				string proxyAddresses = "proxyAddresses";
				string givenName = "givenName";
				string sn = "sn";
				string emailAddress = null;
				string first = "Unknown";
				string last = "Unknown";
				string alias = "Unknown";
				switch (addrType) 
				{
					case "EX":
						try
						{
							System.DirectoryServices.DirectorySearcher ds = new System.DirectoryServices.DirectorySearcher ("LDAP:");
							ds.Filter = string.Format ("(&(objectClass=user)(legacyExchangeDN={0}))", EscapeLdapFilterValue (addr));
							ds.PropertiesToLoad.Add (proxyAddresses);
							ds.PropertiesToLoad.Add (givenName);
							ds.PropertiesToLoad.Add (sn);
							// The break at the end of this loop means only the first directory
							// result is examined.
							foreach(System.DirectoryServices.SearchResult sr in ds.FindAll())
							{
								foreach(System.Collections.DictionaryEntry entry in sr.Properties)
								{
									if(string.Compare (entry.Key.ToString (), proxyAddresses, true) == 0)
									{
										foreach(object valObj in ((System.DirectoryServices.ResultPropertyValueCollection)entry.Value))
										{
											string val = valObj as string;
											// An address with the uppercase "SMTP:" prefix is
											// recorded as emailAddress and then looked up.
											// Lowercase "smtp:" addresses are only looked up,
											// never recorded. The first one that matches an
											// existing contact is returned at once.
											if(val != null)
												if(val.StartsWith(SMTP))
												{	emailAddress = val.Substring(SMTP.Length);
													icsFound = (InheritedContact[])App.Controller.Contacts.Select (string.Format (findOn, Util.EscapeStringForDS (emailAddress)));
													if(icsFound.Length > 0)
														return icsFound[0];
												}
												else if (val.StartsWith (smtp)) 
												{	icsFound = (InheritedContact[])App.Controller.Contacts.Select (string.Format (findOn, Util.EscapeStringForDS (val.Substring (smtp.Length))));
													if (icsFound.Length > 0)
														return icsFound[0];
												}											
										}
									}		
									if(string.Compare(entry.Key.ToString (), givenName, true) == 0)
									{
										// If the attribute has several values the last one wins.
										// When the attribute is absent, the name stays "Unknown".
										foreach(string val in ((System.DirectoryServices.ResultPropertyValueCollection)entry.Value))
											first = val;				
									}
									if(string.Compare(entry.Key.ToString (), sn, true) == 0)
									{
										foreach(string val in ((System.DirectoryServices.ResultPropertyValueCollection)entry.Value))
											last = val;
									}
								}
								break;
							}
							// With no uppercase "SMTP:" address, including when the search found
							// nothing, the method returns null even if creation was requested.
							if(emailAddress == null)
								return null;
						}
						catch (System.Exception e)
						{
							// After logging, control continues to the creation step with whatever
							// values were gathered before the exception.
							System.Diagnostics.Trace.WriteLine(string.Format("Error accessing AD while searching for address type {0}, address {1}, name {2}:\n{3}\n{4}", addrType, addr, name, e.Message, e.StackTrace));
						}
						break;
					case "SMTP":
						emailAddress = addr;
						icsFound = (InheritedContact[])App.Controller.Contacts.Select (string.Format (findOn, Util.EscapeStringForDS (emailAddress)));
						if (icsFound.Length > 0)
							return icsFound[0];
						break;
					default:
						return null;
				}
				if (!createNewIfNotFound)
				{
					return null;
				}
				// The alias comes from the display name when one is given and is "Unknown"
				// otherwise. First and last names come from the directory for "EX" and stay
				// "Unknown" for "SMTP". These assignments overwrite the defaults set by the row
				// constructor.
				if (name != null && name.Length > 0) alias = name;
				InheritedContact newContact = App.Controller.Contacts.NewContact();
				newContact.Alias = alias;
				newContact.FirstName = first;
				newContact.LastName = last;
				newContact.Email = emailAddress;
				// Going through AddContact persists the new row and raises ContactAdded.
				this.AddContact (newContact);
				return newContact;
			}

            protected override void OnColumnChanged(System.Data.DataColumnChangeEventArgs e)
            {
                // While the controller's columnChangeHandled flag is set, the base event is
                // suppressed too, not just the marking.
                if (App.Controller.columnChangeHandled) return;
                base.OnColumnChanged(e);
                App.Controller.MarkRowAsNeeded(e.Column, e.Row, Persistor.contactsColumns, false);
            }


            /// <summary>
            /// The alias is read before the base call, and only for Change actions, because those
            /// are the only ones that compare alias versions. ToString turns DBNull into an empty
            /// string before the comparison.
            /// </summary>
            protected override void OnRowChanged(System.Data.DataRowChangeEventArgs e)
            {
                if (App.Controller.rowChangeHandled) return;
                string formerAlias = "";
                string newAlias = "";
                if (e.Action == System.Data.DataRowAction.Change)
                {
                    formerAlias = e.Row[AliasColumn, System.Data.DataRowVersion.Original].ToString();
                    newAlias = e.Row[AliasColumn].ToString();
                }


                // The base call raises the RowChanged event to subscribers before this table
                // records the change and persists it.
                base.OnRowChanged(e);

                
                if (e.Action == System.Data.DataRowAction.Change)
                {
                    HasChanges = true;
                    App.Controller.PersistRowAsNeeded(e.Action, e.Row);
                    if (AliasChangedDelegate != null && formerAlias != newAlias)
                        AliasChangedDelegate(this, new AliasChangedArgs(((InheritedContact)e.Row), formerAlias, newAlias));
                }
            }


            /// <summary>
            /// Deletions always mark the table dirty and are passed to persistence with the row's
            /// action.
            /// </summary>
            protected override void OnRowDeleted(System.Data.DataRowChangeEventArgs e)
            {
                base.OnRowDeleted(e);
                HasChanges = true;
                App.Controller.PersistRowAsNeeded(e.Action, e.Row);
            }
            internal delegate void AliasChangedEventHandler(object sender, AliasChangedArgs args);
            /// <summary>
            /// Carries the contact and its alias before and after a change; the values are set once
            /// in the constructor and are read-only.
            /// </summary>
            internal class AliasChangedArgs : System.EventArgs
            {
                private Controller.InheritedContact contact;
                private string oldAlias;
                private string newAlias;
                internal AliasChangedArgs(InheritedContact contact, string oldAlias, string newAlias)
                {
                    this.contact = contact;
                    this.oldAlias = oldAlias;
                    this.newAlias = newAlias;
                }
                internal Controller.InheritedContact Contact
                {
                    get { return contact; }
                }
                internal string OldAlias
                {
                    get { return oldAlias; }
                }
                internal string NewAlias
                {
                    get { return newAlias; }
                }
            }
        }

        public partial class InheritedContact : SchemaTDS.Contact, Solnotec.IContact, System.IComparable, IDropTarget
		{
			public string PublicId 
			{
				// Reads the contact's public id from the Comms table.
				get { return App.Controller.Comms.GetPublicId(this.Id, true); } 
				// The public id lives in the Comms table, keyed by this contact's local Id, not on
				// the contact row. If no Comms row holds the value, this contact's row is updated,
				// or a new row is created. If exactly one row holds it, that row is taken over,
				// but only when the contact it points to no longer exists; otherwise an exception
				// is thrown. When this contact already has its own Comms row, the other row is
				// deleted and the value is moved onto this contact's row. If two or more rows hold
				// the value, nothing changes.
				set
				{
					InheritedComm[] comms = (InheritedComm[])App.Controller.Comms.Select(string.Format("LocalId = {0}", this.Id));
					InheritedComm[] publicIdComm = (InheritedComm[])App.Controller.Comms.Select(string.Format("PublicId = '{0}'", Util.EscapeStringForDS(value)));
					if(publicIdComm.Length == 0)
					{
						if(comms.Length == 0)
						{
							InheritedComm comm = App.Controller.Comms.NewComm();
							comm.LocalId = this.Id;
							comm.PublicId = value;
							App.Controller.Comms.AddComm(comm);
						}
						else
						{
							comms[0].PublicId = value;
						}
					}
					else if(publicIdComm.Length == 1)
					{
						if(comms.Length == 0)
						{
							if(publicIdComm[0].LocalId != this.Id)
							{
								if(App.Controller.Contacts.FindById(publicIdComm[0].LocalId) != null)
									throw new System.Exception("Error, have existing contact pointed to by this public Id when setting public Id");
								publicIdComm[0].LocalId = this.Id;
							}
						}
						else
						{
							InheritedComm comm = (InheritedComm)comms[0];
							// The value already belongs to this contact, so nothing needs to
							// change.
							if(comm == publicIdComm[0])
								return;
							else
							{
								// NOTE, here we're shifting the publicId from one contact to another.
								if(App.Controller.Contacts.FindById(publicIdComm[0].LocalId) != null)
									throw new System.Exception("Error, have existing contact pointed to by this public Id when setting public Id");
								publicIdComm[0].Delete();
								comm.PublicId = value;
							}
						}
					}
					
				}


			}

			/// <summary>
			/// Returns empty unless both names are non-empty, so a first name with an empty last
			/// name gives "".
			/// </summary>
			public string FullName
			{
				get 
				{
					if(this.FirstName != null && this.FirstName != string.Empty &&
					   this.LastName != null && this.LastName != string.Empty)
						return string.Format("{0} {1}", this.FirstName, this.LastName) ;
					else return string.Empty;
				}
			}
		

			public bool IsSuppressed()
			{
				return (NotificationLevel == (int)Controller.NotificationLevel.Suppressed);
			}

			/// <summary>
			/// Reading gives false for both Normal and Suppressed. Writing false sets Normal, which
			/// replaces a Suppressed level.
			/// </summary>
			public bool IsWatched
			{	
                get { return NotificationLevel == (int)Controller.NotificationLevel.High; }
                set { NotificationLevel = (value) ? (int)Controller.NotificationLevel.High : (int)Controller.NotificationLevel.Normal; }
			}

			public new ContactStatus Validated 
			{ 
				get {return (ContactStatus)base.Validated;}
				set {base.Validated = (int)value;}
			}

			/// <summary>
			/// Returns the first reason that blocks deletion, or "" when the contact can be
			/// deleted. The checks run in order: being the user's own contact, active activity
			/// shares, then pending sync rows.
			/// </summary>
			public string CanDelete
			{
				get
				{
					if(this == (InheritedContact)App.Identity.Contact)
						return "Cannot delete yourself";
					if(this.GetActivitiesShares().Length > 0)
						return "Cannot delete a contact until you're no longer sharing any activities with that contact";
					if(App.Controller.Syncs.FindByContactId(this.Id).Length > 0)
						return "Cannot delete a contact until you've sent out (via Send/Receive) all sharing/unsharing information to that contact";
					return "";
				}
			}

			/// <summary>
			/// Builds a case-insensitive map from each email to its status. ListDictionary.Add
			/// throws on a duplicate key, so two rows whose emails differ only in case would fail
			/// here.
			/// </summary>
			public System.Collections.IDictionary Emails
			{
				get 
				{
					System.Collections.Specialized.ListDictionary ret = new System.Collections.Specialized.ListDictionary(new System.Collections.CaseInsensitiveComparer());
					foreach(InheritedEmail emailRow in this.GetEmailsRows())
						ret.Add(emailRow.Email, emailRow.Status);
					return ret;
				}
				// Makes the email rows match the dictionary, then persists. For example, rows
				// {a:S1, b:S2} set to {a:S3, c:S1} update a to S3, delete b and add c. Matching in
				// this setter is case-sensitive, unlike the getter.
				set
				{	
					System.Collections.Specialized.ListDictionary setThese = new System.Collections.Specialized.ListDictionary();
					foreach (System.Collections.DictionaryEntry de in value) setThese.Add (de.Key, de.Value);
					foreach (InheritedEmail ie in GetEmailsRows())
					{
						if(setThese.Contains(ie.Email.ToString()))
						{
							EmailStatus v = (EmailStatus)setThese[ie.Email.ToString()];
							// The status is written only when it differs, so unchanged rows raise
							// no change events.
							if(ie.Status != v)
								ie.Status = v;
							setThese.Remove(ie.Email.ToString());
						}
						else
						{
							ie.Delete();
						}
					}
					foreach(System.Collections.DictionaryEntry de in setThese)
					{	
						InheritedEmail newEmail = App.Controller.Emails.NewEmailsRow(this, (string)de.Key, (EmailStatus)de.Value);
						App.Controller.Emails.AddEmailsRow(newEmail);
					}
					App.Controller.Persist();
				}
			}

            internal InheritedContact(System.Data.DataRowBuilder builder)
				: base(builder)
			{
				// Only new rows, whose Id is still NULLID, get a fresh id, timestamps, an alias
				// from the current names, the New status and the Normal notification level. Rows
				// built with an existing id are left as loaded.
				if (Id == NULLID)
				{
					Id = App.Controller.ids.GetNewContactId();
					Created = Modified = System.DateTime.Now;
					Alias = FullName;
					Validated = ContactStatus.New;
					NotificationLevel = (int)Controller.NotificationLevel.Normal;
				}
			}

			/// <summary>
			/// With error set to true, any call to the parameterless Delete on an InheritedContact
			/// reference fails to compile. A call through a plain DataRow reference bypasses this
			/// hiding member.
			/// </summary>
			[System.ObsoleteAttribute("Use Delete(bool checkFirst) to consciously state whether it should check that this can be deleted or rather you've already checked CanDelete. Do not use the DataRow.Delete() either.", true)]
			public new void Delete()
			{
				throw new System.NotImplementedException("Improper Delete() called: You must pass in the checkFirst parameter");
			}

			/// <summary>
			/// With checkFirst set, any CanDelete reason is returned and nothing is deleted.
			/// Otherwise it removes the Comms mapping and the missing-row entries that refer to the
			/// contact, then deletes the row, which reaches persistence through OnRowDeleted, and
			/// returns "".
			/// </summary>
			internal string Delete(bool checkFirst)
			{
				if(checkFirst)
				{
					string canDelete = this.CanDelete;
					if(canDelete != "")
						return canDelete;
				}
				// NOTE: Delete from Comms
				InheritedComm c = App.Controller.Comms.FindByLocalId(this.Id);
				if(Util.IsRowThere(c)) c.Delete();
				// now, get rid of it from the MR table so that if we get old sync from someone we don't keep adding it back
				InheritedMissingRow[] mrs = App.Controller.MissingRows.GetAllMissingRowsByContactReference(this.Id);
				foreach (InheritedMissingRow mr in mrs) mr.Delete();
                // NOTE - NOT NEED TO DELETE FROM SYNC BECAUSE THESE ARE MOST RECENT AND WILL MOVE ALONG THIS INFORMATTION
				
                base.Delete();
				return "";
			}

			/// <summary>
			/// Splits this contact's shares by whether the contact has its own copy of the
			/// activity. For those activities the contact is removed through
			/// DeleteContactFromActivities, while the remaining shares are deleted with broadcast.
			/// It then removes the contact's activities, the activities it requested from the user,
			/// its notes and its unreferenced activity bases. The IsRowThere checks skip rows that
			/// earlier cascades have already deleted.
			/// </summary>
			internal void DeleteContactPart1()
			{
				//delete activityShares
				InheritedActivitiesShare[] aShares = App.Controller.ActivitiesShares.GetSharesByContact(this.Id);
				System.Collections.ArrayList haveActivities = new System.Collections.ArrayList();
				System.Collections.ArrayList shareActivityShares = new System.Collections.ArrayList();
				foreach(InheritedActivitiesShare aShare in aShares)
				{	InheritedActivity a = App.Controller.Activities.FindByActivityBaseIdOwner(aShare.ActivityBaseId, this.Id);
					if(Util.IsRowThere(a)) 
						haveActivities.Add(a);
					else 
						shareActivityShares.Add(aShare);
				}
				//Batch to have new activity changes get updated to the other contacts we're sharing with
				DeleteContactFromActivities((InheritedActivity[])haveActivities.ToArray(typeof(InheritedActivity)));
				foreach(InheritedActivitiesShare actShare in shareActivityShares)
					if(Util.IsRowThere(actShare))
						actShare.Delete(BroadcastMode.BroadcastShareChangeAndClearCache, UnshareMode.Unshare);
				
				
				
				//delete activities requested by him
				InheritedActivity[] actRequestedBy = (InheritedActivity[])App.Controller.Activities.Select("Owner = " + this.Id);
				foreach(InheritedActivity activity in actRequestedBy)
					if(Util.IsRowThere(activity))
						activity.DeleteTheirActivity();
				
				//delete activities owned by him
				//	MY ACTIVITIES PERMIT ME TO DELETE REQUESTED THAT OTHER SEND ME: DON'T HAVE TO CHANGE PERMISSION
				InheritedActivity[] actOwnedBy = (InheritedActivity[])App.Controller.Activities.Select(string.Format("requestor = {0} and owner = {1}", this.Id, App.Identity.Id));
				foreach(InheritedActivity activity in actOwnedBy)
					if(Util.IsRowThere(activity))
						activity.Delete(DeleteActivitySubactivitiesModes.DetachSubactivities);
			
				//delete notes not owner by me
				InheritedNote[] notesRequestedByOrOwnedBy = (InheritedNote[])App.Controller.Notes.Select("owner = " + this.Id);
				foreach(InheritedNote n in notesRequestedByOrOwnedBy)
					if(Util.IsRowThere(n))
						n.Delete();

				//delete activity bases requested by him
				InheritedActivityBase[] aByRequested = (InheritedActivityBase[])App.Controller.ActivityBases.Select("requestor = " + this.Id);
				foreach(InheritedActivityBase aBase in aByRequested)
					if(Util.IsRowThere(aBase))
						aBase.DeleteIfUnreferenced();
			}


			/// <summary>
			/// Delete(true) refuses while the contact still has activity shares or pending syncs,
			/// so DeleteContactPart1 needs to run first. The share changes are deleted and
			/// persisted before the contact row itself goes.
			/// </summary>
			internal void DeleteContactPart2()
			{
				//delete shareChanges 
				InheritedShareChange[] shareChangesResponses = (InheritedShareChange[])App.Controller.ShareChanges.Select(string.Format("destinationcontact = {0} or senderContact = {1}", this.Id, this.Id));
				foreach(InheritedShareChange sr in shareChangesResponses)
					if(Util.IsRowThere(sr))
						sr.Delete();

				App.Controller.Persist();

				this.Delete(true); //delete contact
			}
            
			/// <summary>
			/// Skips a contact row that no longer exists and the user's own contact. If anyone
			/// besides the user and this contact shares an activity, only this contact's share is
			/// removed. Otherwise the activity is unshared when the user requested it, or the
			/// user's copy is dropped.
			/// </summary>
			internal void DeleteContactFromActivities(InheritedActivity[] activities)
			{
				if(!Util.IsRowThere(this) || this.Id == App.Identity.Id) return;
				foreach(InheritedActivity activity in activities)
					if(Util.IsRowThere(activity))
					{	InheritedActivitiesShare[] curShares = activity.GetShares();
						bool isShared = false;
						foreach (InheritedActivitiesShare curShare in curShares)
						{
							if ((curShare.ContactId != App.Identity.Id) && (curShare.ContactId != this.Id)) 
								isShared = true;
						}
						if(isShared)
						{	InheritedActivitiesShare actShare = activity.GetShareByContact(this);
							if(Util.IsRowThere(actShare))
								actShare.Delete(BroadcastMode.BroadcastShareChangeAndClearCache, UnshareMode.Unshare);
						}
						else if (activity.Requestor == App.Identity.Id)
						{	activity.Unshare();
						}
						else
						{	InheritedActivity myA = activity.MyCopy;
							if(Util.IsRowThere(myA))
								myA.DropMyself();
						}
					}
					
			}

			internal InheritedActivitiesShare[] GetReceivedActivityShares()
			{
				// The enum is cast to uint so that its number, not its name, goes into the filter
				// string.
				InheritedActivitiesShare[] res = (InheritedActivitiesShare[])App.Controller.ActivitiesShares.Select("contactId = " + this.Id + " and acceptance = " + (uint)Acceptances.Accepted);
				return res;
			}

			internal InheritedShareChange[] GetReceivedShareChanges()
			{
				InheritedShareChange[] res = (InheritedShareChange[])App.Controller.ShareChanges.Select("destinationContact = " + this.Id + " and acceptance = " + (uint)Acceptances.Accepted);
				return res;
			}


			/// <summary>
			/// BeginEdit and EndEdit commit the column changes together at EndEdit. The PublicId
			/// write goes to the Comms table instead, so it takes effect at once and can throw
			/// before any column is set. Errors are traced and rethrown.
			/// </summary>
			internal void UpdateGuidToServerGuid(string publicId, string first, string last, string email, string alias, ContactStatus status)
			{	
				try
				{	base.BeginEdit();
					this.PublicId = publicId;
					this.FirstName = first;
					this.LastName = last;
					this.Email = email;
					this.Validated = status;
					this.Alias = alias;
					base.EndEdit();
				}
				catch(System.Exception e)
				{
					System.Diagnostics.Trace.WriteLineIf(Solnotec.App.TraceSwitch.TraceError, "Error in UpdateGuidToServerGuid: " + e.Message);
					throw e;
				}
			}

			internal InheritedEmail[] GetEmailsRows()
			{
				return (InheritedEmail[])base.GetEmailsRows();
			}

			public object ContactObject 
			{
				get { return (InheritedContact)this; }
			}
			/// <summary>
			/// Returns the strings this contact can be looked up by. For names First and Last,
			/// alias "First Last" and one email, the result is "First Last", First, Last, the email
			/// and "FL". An alias that differs from the full name replaces it, and "-" or "- -"
			/// placeholders are skipped.
			/// </summary>
			public System.Collections.IEnumerable Identifiers
			{
				get 
				{
					System.Collections.ArrayList ret = new System.Collections.ArrayList(6);	// so that you know how much space we need up to a max of 6 strings
					string formed = this.FullName;
					if(this.Alias != null && this.Alias != string.Empty && this.Alias != formed)
						ret.Add(this.Alias);
					else 
						if(formed != string.Empty && formed != "- -")
						ret.Add(this.FullName);
					if(this.FirstName != null && this.FirstName != string.Empty && this.FirstName != "-")
						ret.Add(this.FirstName);
					if(this.LastName != null && this.LastName != string.Empty && this.LastName != "-")
						ret.Add(this.LastName);
					// The user's own contact contributes all its email rows; any other contact
					// contributes only its Email column.
					if(App.Identity.Contact == (InheritedContact)this)
						foreach(InheritedEmail email in this.GetEmailsRows())
							ret.Add(email.Email);
					else
						if(this.Email != null && this.Email != string.Empty)
							ret.Add(this.Email);
					// FullName is non-empty only when both names are non-empty, so both have a
					// first character at this point.
					if(formed != string.Empty && formed != "- -")
						ret.Add(new string(new char[2]{FirstName[0], LastName[0]})); // set up the incremental lookup by initials
					return ret;
				}
			}

			public string DisplayAs 
			{
				get 
				{
					return this.Alias;
				}
			}

			public override string ToString()
			{
				return this.DisplayAs;
			}

			public string UniqueId
			{
				get 
				{
					return Id.ToString();
				}
			}

			public string Description
			{
				get 
				{
					return string.Format( "{0} {1} ({2}) <{3}>", FirstName, LastName, Alias, this.Email);
				}
			}

			public bool IsValid 
			{
				get 
				{
					return Validated != ContactStatus.New;
				}
			}

			public bool IsInvited
			{
				get 
				{
					return (Validated == ContactStatus.Invited) || (Validated == ContactStatus.ToBeInvited);
				}
			}

			/// <summary>
			/// Throws InvalidCastException for objects that are not contacts. A missing other row
			/// sorts this contact first, a missing own row sorts it last, and otherwise contacts
			/// are ordered by culture-aware comparison of Alias.
			/// </summary>
			public int CompareTo (object otherInheritedContact) 
			{
				InheritedContact ic = (InheritedContact)otherInheritedContact;
				if(!Util.IsRowThere(ic)) 
					return -1;
				if(!Util.IsRowThere(this)) 
					return 1;
				return string.Compare(this.Alias, ic.Alias);
			}

            /// <summary>
            /// A contact accepts only dropped activities.
            /// </summary>
            public ClipboardUtil.DataType CanDrop(System.Windows.Forms.IDataObject data)
            {
                ClipboardUtil.DataType dt = ClipboardUtil.GetDataType(data);
                switch (dt)
                {
                    case ClipboardUtil.DataType.Activity:
                        break;
                    default:
                        dt = ClipboardUtil.DataType.None;
                        break;
                }
                return dt;
            }


            /// <summary>
            /// An accepted activity gives Move; anything else gives None.
            /// </summary>
            public System.Windows.Forms.DragDropEffects GetDropEffect(System.Windows.Forms.IDataObject data)
            {
                ClipboardUtil.DataType dt = CanDrop(data);
                return dt == ClipboardUtil.DataType.None ? System.Windows.Forms.DragDropEffects.None : System.Windows.Forms.DragDropEffects.Move;
            }


		}
	} //public class Controller



}//namespace Solnotec 
