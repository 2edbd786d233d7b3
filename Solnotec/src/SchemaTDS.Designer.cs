namespace Solnotec {


    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    [global::System.Serializable()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.ComponentModel.ToolboxItem(true)]
    [global::System.Diagnostics.DebuggerStepThrough()]
    public partial class SchemaTDS : global::System.Data.DataSet {
        
        protected ActivityBasesDataTable tableActivityBases;
        
        protected ActivitiesDataTable tableActivities;
        
        protected NotesDataTable tableNotes;
        
        protected ContactsDataTable tableContacts;
        
        protected ActivitiesNotesDataTable tableActivitiesNotes;

        protected ActivitiesSharesDataTable tableActivitiesShares;
        
        protected NotesSharesDataTable tableNotesShares;

        protected ActivitiesRelationsDataTable tableActivitiesRelations;

        protected NoteAttachmentsDataTable tableNoteAttachments;

        protected SettingsDataTable tableSettings;

        protected OutlookSyncsDataTable tableOutlookSyncs;

        protected AppLogEntriesDataTable tableAppLogEntries;

        protected AppLogFieldEntriesDataTable tableAppLogFieldEntries;

        protected RolesEnumDataTable tableRolesEnum;
        
        protected ShareChangesDataTable tableShareChanges;

        protected SyncsDataTable tableSyncs;

        protected FilterListsDataTable tableFilterLists;

        protected AdsDataTable tableAds;

        protected CommsDataTable tableComms;

        protected EmailsDataTable tableEmails;

        protected PublicIdMappingsDataTable tablePublicIdMappings;

        protected MissingRowsDataTable tableMissingRows;

        protected global::System.Data.DataRelation relationActivitiesNotes_ActivityBaseIdFK;
        
        protected global::System.Data.DataRelation relationActivitiesNotes_NoteIdFK;
        
        protected global::System.Data.DataRelation relationActivitiesShares_ActBaseIdFK;
        
        protected global::System.Data.DataRelation relationActivitiesShares_ContactIdFK;

        protected global::System.Data.DataRelation relationNotesShares_NoteIdFK;
        
        protected global::System.Data.DataRelation relationNotesShares_ContactIdFK;
        
        protected global::System.Data.DataRelation relationActivityBasesActivities;

        protected global::System.Data.DataRelation relationNoteAttachments_NoteIdFK;

        protected global::System.Data.DataRelation relationContacts_Emails_FK;

        public SchemaTDS() {
            this.InitClass();
            global::System.ComponentModel.CollectionChangeEventHandler schemaChangedHandler1 = new global::System.ComponentModel.CollectionChangeEventHandler(this.SchemaChanged);
            this.Tables.CollectionChanged += schemaChangedHandler1;
            this.Relations.CollectionChanged += schemaChangedHandler1;
        }

        protected SchemaTDS(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) {
            string strSchema = ((string)(info.GetValue("XmlSchema", typeof(string))));
            if ((strSchema != null)) {
                global::System.Data.DataSet ds = new global::System.Data.DataSet();
                global::System.Xml.XmlTextReader schemaReader = new global::System.Xml.XmlTextReader(new global::System.IO.StringReader(strSchema));
                schemaReader.DtdProcessing = global::System.Xml.DtdProcessing.Prohibit;
                schemaReader.XmlResolver = null;
                ds.ReadXmlSchema(schemaReader);

                if (ds.Tables["ActivityBases"]!= null)
                    Tables.Add(CreateActivityBasesDataTable(ds.Tables["ActivityBases"]));
                
                if (ds.Tables["Activities"]!= null)
                    Tables.Add(CreateActivitiesDataTable(ds.Tables["Activities"]));
                
                if (ds.Tables["Notes"]!= null)
                    Tables.Add(CreateNotesDataTable(ds.Tables["Notes"]));
                
                if (ds.Tables["Contacts"]!= null)
                    Tables.Add(CreateContactsDataTable(ds.Tables["Contacts"]));
                
                if (ds.Tables["ActivitiesNotes"]!= null)
                    Tables.Add(CreateActivitiesNotesDataTable(ds.Tables["ActivitiesNotes"]));

                if (ds.Tables["ActivitiesShares"] != null)
                    Tables.Add(CreateActivitiesSharesDataTable(ds.Tables["ActivitiesShares"]));

                if (ds.Tables["NotesShares"] != null)
                    Tables.Add(CreateNotesSharesDataTable(ds.Tables["NotesShares"]));

                if (ds.Tables["ActivitiesRelations"]!= null)
                    Tables.Add(CreateActivitiesRelationsDataTable(ds.Tables["ActivitiesRelations"]));

                if (ds.Tables["NoteAttachments"]!= null)
                    Tables.Add(CreateNoteAttachmentsDataTable(ds.Tables["NoteAttachments"]));

                if (ds.Tables["Settings"]!= null)
                    Tables.Add(CreateSettingsDataTable(ds.Tables["Settings"]));

                if (ds.Tables["OutlookSyncs"]!= null)
                    Tables.Add(CreateOutlookSyncsDataTable(ds.Tables["OutlookSyncs"]));

                if (ds.Tables["AppLogEntries"]!= null)
                    Tables.Add(CreateAppLogEntriesDataTable(ds.Tables["AppLogEntries"]));

                if (ds.Tables["AppLogFieldEntries"]!= null)
                    Tables.Add(CreateAppLogFieldEntriesDataTable(ds.Tables["AppLogFieldEntries"]));

                if (ds.Tables["RolesEnum"]!= null)
                    Tables.Add(CreateRolesEnumDataTable(ds.Tables["RolesEnum"]));
                
                if (ds.Tables["ShareChanges"]!= null)
                    Tables.Add(CreateShareChangesDataTable(ds.Tables["ShareChanges"]));

                if (ds.Tables["Syncs"]!= null)
                    Tables.Add(CreateSyncsDataTable(ds.Tables["Syncs"]));

                if (ds.Tables["FilterLists"]!= null)
                    Tables.Add(CreateFilterListsDataTable(ds.Tables["FilterLists"]));

                if (ds.Tables["Ads"] != null)
                    Tables.Add(CreateAdsDataTable(ds.Tables["Ads"]));

                if (ds.Tables["Comms"]!= null)
                    Tables.Add(CreateCommsDataTable(ds.Tables["Comms"]));

                if (ds.Tables["Emails"]!= null)
                    Tables.Add(CreateEmailsDataTable(ds.Tables["Emails"]));

                if (ds.Tables["PublicIdMappings"]!= null)
                    Tables.Add(CreatePublicIdMappingsDataTable(ds.Tables["PublicIdMappings"]));

                if (ds.Tables["MissingRows"]!= null)
                    Tables.Add(CreateMissingRowsDataTable(ds.Tables["MissingRows"]));

                this.DataSetName = ds.DataSetName;
                this.Prefix = ds.Prefix;
                this.Namespace = ds.Namespace;
                this.Locale = ds.Locale;
                this.CaseSensitive = ds.CaseSensitive;
                this.EnforceConstraints = ds.EnforceConstraints;
                this.Merge(ds, false, global::System.Data.MissingSchemaAction.Add);
                this.InitVars();
            }
            else {
                this.InitClass();
            }
            this.GetSerializationData(info, context);
            global::System.ComponentModel.CollectionChangeEventHandler schemaChangedHandler = new global::System.ComponentModel.CollectionChangeEventHandler(this.SchemaChanged);
            this.Tables.CollectionChanged += schemaChangedHandler;
            this.Relations.CollectionChanged += schemaChangedHandler;
        }

        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        [global::System.ComponentModel.Browsable(false)]
        public virtual ActivityBasesDataTable ActivityBases {
            get {
                return this.tableActivityBases;
            }
        }
        
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        [global::System.ComponentModel.Browsable(false)]
        public virtual ActivitiesDataTable Activities {
            get {
                return this.tableActivities;
            }
        }
        
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        [global::System.ComponentModel.Browsable(false)]
        public virtual NotesDataTable Notes {
            get {
                return this.tableNotes;
            }
        }
        
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        [global::System.ComponentModel.Browsable(false)]
        public virtual ContactsDataTable Contacts {
            get {
                return this.tableContacts;
            }
        }
        
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        [global::System.ComponentModel.Browsable(false)]
        public virtual ActivitiesNotesDataTable ActivitiesNotes {
            get {
                return this.tableActivitiesNotes;
            }
        }

        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        [global::System.ComponentModel.Browsable(false)]
        public virtual ActivitiesSharesDataTable ActivitiesShares {
            get {
                return this.tableActivitiesShares;
            }
        }
        
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        [global::System.ComponentModel.Browsable(false)]
        public virtual NotesSharesDataTable NotesShares {
            get {
                return this.tableNotesShares;
            }
        }

        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        [global::System.ComponentModel.Browsable(false)]
        public virtual ActivitiesRelationsDataTable ActivitiesRelations {
            get {
                return this.tableActivitiesRelations;
            }
        }

        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        [global::System.ComponentModel.Browsable(false)]
        public virtual NoteAttachmentsDataTable NoteAttachments {
            get {
                return this.tableNoteAttachments;
            }
        }

        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        [global::System.ComponentModel.Browsable(false)]
        public virtual SettingsDataTable Settings {
            get {
                return this.tableSettings;
            }
        }

        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        [global::System.ComponentModel.Browsable(false)]
        public virtual OutlookSyncsDataTable OutlookSyncs {
            get {
                return this.tableOutlookSyncs;
            }
        }

        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        [global::System.ComponentModel.Browsable(false)]
        public virtual AppLogEntriesDataTable AppLogEntries {
            get {
                return this.tableAppLogEntries;
            }
        }

        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        [global::System.ComponentModel.Browsable(false)]
        public virtual AppLogFieldEntriesDataTable AppLogFieldEntries {
            get {
                return this.tableAppLogFieldEntries;
            }
        }
        
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        [global::System.ComponentModel.Browsable(false)]
        public virtual RolesEnumDataTable RolesEnum {
            get {
                return this.tableRolesEnum;
            }
        }
        
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        [global::System.ComponentModel.Browsable(false)]
        public virtual ShareChangesDataTable ShareChanges {
            get {
                return this.tableShareChanges;
            }
        }

        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        [global::System.ComponentModel.Browsable(false)]
        public virtual SyncsDataTable Syncs {
            get {
                return this.tableSyncs;
            }
        }

        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        [global::System.ComponentModel.Browsable(false)]
        public virtual FilterListsDataTable FilterLists {
            get {
                return this.tableFilterLists;
            }
        }

        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        [global::System.ComponentModel.Browsable(false)]
        public virtual AdsDataTable Ads {
            get {
                return this.tableAds;
            }
        }

        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        [global::System.ComponentModel.Browsable(false)]
        public virtual CommsDataTable Comms {
            get {
                return this.tableComms;
            }
        }

        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        [global::System.ComponentModel.Browsable(false)]
        public virtual EmailsDataTable Emails {
            get {
                return this.tableEmails;
            }
        }

        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        [global::System.ComponentModel.Browsable(false)]
        public virtual PublicIdMappingsDataTable PublicIdMappings {
            get {
                return this.tablePublicIdMappings;
            }
        }

        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        [global::System.ComponentModel.Browsable(false)]
        public virtual MissingRowsDataTable MissingRows {
            get {
                return this.tableMissingRows;
            }
        }

        public override global::System.Data.DataSet Clone() {
            SchemaTDS cln = ((SchemaTDS)(base.Clone()));
            cln.InitVars();
            return cln;
        }
        
        protected override bool ShouldSerializeTables() {
            return false;
        }
        
        protected override bool ShouldSerializeRelations() {
            return false;
        }
        
        protected override void ReadXmlSerializable(global::System.Xml.XmlReader reader) {
                this.Reset();
                global::System.Data.DataSet ds = new global::System.Data.DataSet();
                ds.ReadXml(reader);
                
                if ((ds.Tables["ActivityBases"] != null)) {
                    this.Tables.Add(CreateActivityBasesDataTable(ds.Tables["ActivityBases"]));
                }
                
                if ((ds.Tables["Activities"] != null)) {
                    this.Tables.Add(CreateActivitiesDataTable(ds.Tables["Activities"]));
                }
                
                if ((ds.Tables["Notes"] != null)) {
                    this.Tables.Add(CreateNotesDataTable(ds.Tables["Notes"]));
                }

                if ((ds.Tables["Contacts"] != null)) {
                    this.Tables.Add(CreateContactsDataTable(ds.Tables["Contacts"]));
                }

                if ((ds.Tables["ActivitiesNotes"] != null)) {
                    this.Tables.Add(CreateActivitiesNotesDataTable(ds.Tables["ActivitiesNotes"]));
                }

                if ((ds.Tables["ActivitiesShares"] != null)) {
                    this.Tables.Add(CreateActivitiesSharesDataTable(ds.Tables["ActivitiesShares"]));
                }

                if ((ds.Tables["NotesShares"] != null)) {
                    this.Tables.Add(CreateNotesSharesDataTable(ds.Tables["NotesShares"]));
                }

                if ((ds.Tables["ActivitiesRelations"] != null)) {
                    this.Tables.Add(CreateActivitiesRelationsDataTable(ds.Tables["ActivitiesRelations"]));
                }

                if ((ds.Tables["NoteAttachments"] != null)) {
                    this.Tables.Add(CreateNoteAttachmentsDataTable(ds.Tables["NoteAttachments"]));
                }

                if ((ds.Tables["Settings"] != null)) {
                    this.Tables.Add(CreateSettingsDataTable(ds.Tables["Settings"]));
                }

                if ((ds.Tables["OutlookSyncs"] != null)) {
                    this.Tables.Add(CreateOutlookSyncsDataTable(ds.Tables["OutlookSyncs"]));
                }

                if ((ds.Tables["AppLogEntries"] != null)) {
                    this.Tables.Add(CreateAppLogEntriesDataTable(ds.Tables["AppLogEntries"]));
                }

                if ((ds.Tables["AppLogFieldEntries"] != null)) {
                    this.Tables.Add(CreateAppLogFieldEntriesDataTable(ds.Tables["AppLogFieldEntries"]));
                }

                if ((ds.Tables["RolesEnum"] != null)) {
                    this.Tables.Add(CreateRolesEnumDataTable(ds.Tables["RolesEnum"]));
                }
                
                if ((ds.Tables["ShareChanges"] != null)) {
                    this.Tables.Add(CreateShareChangesDataTable(ds.Tables["ShareChanges"]));
                }

                if ((ds.Tables["Syncs"] != null)) {
                    this.Tables.Add(CreateSyncsDataTable(ds.Tables["Syncs"]));
                }

                if ((ds.Tables["FilterLists"] != null)) {
                    this.Tables.Add(CreateFilterListsDataTable(ds.Tables["FilterLists"]));
                }

                if ((ds.Tables["Ads"] != null)) {
                    this.Tables.Add(CreateAdsDataTable(ds.Tables["Ads"]));
                }

                if ((ds.Tables["Comms"] != null)) {
                    this.Tables.Add(CreateCommsDataTable(ds.Tables["Comms"]));
                }

                if ((ds.Tables["Emails"] != null)) {
                    this.Tables.Add(CreateEmailsDataTable(ds.Tables["Emails"]));
                }

                if ((ds.Tables["PublicIdMappings"] != null)) {
                    this.Tables.Add(CreatePublicIdMappingsDataTable(ds.Tables["PublicIdMappings"]));
                }

                if ((ds.Tables["MissingRows"] != null)) {
                    this.Tables.Add(CreateMissingRowsDataTable(ds.Tables["MissingRows"]));
                }

                this.DataSetName = ds.DataSetName;
                this.Prefix = ds.Prefix;
                this.Namespace = ds.Namespace;
                this.Locale = ds.Locale;
                this.CaseSensitive = ds.CaseSensitive;
                this.EnforceConstraints = ds.EnforceConstraints;
                this.Merge(ds, false, global::System.Data.MissingSchemaAction.Add);
                this.InitVars();
        }

        protected override global::System.Xml.Schema.XmlSchema GetSchemaSerializable() {
            global::System.IO.MemoryStream stream = new global::System.IO.MemoryStream();
            this.WriteXmlSchema(new global::System.Xml.XmlTextWriter(stream, null));
            stream.Position = 0;
            return global::System.Xml.Schema.XmlSchema.Read(new global::System.Xml.XmlTextReader(stream), null);
        }

        internal void InitVars() {
            this.tableActivityBases = ((ActivityBasesDataTable)(base.Tables["ActivityBases"]));
            if ((this.tableActivityBases != null)) {
                this.tableActivityBases.InitVars();
            }
            
            this.tableActivities = ((ActivitiesDataTable)(base.Tables["Activities"]));
            if ((this.tableActivities != null)) {
                this.tableActivities.InitVars();
            }

            this.tableNotes = ((NotesDataTable)(base.Tables["Notes"]));
            if ((this.tableNotes != null)) {
                this.tableNotes.InitVars();
            }
            
            this.tableContacts = ((ContactsDataTable)(base.Tables["Contacts"]));
            if ((this.tableContacts != null)) {
                this.tableContacts.InitVars();
            }

            this.tableActivitiesNotes = ((ActivitiesNotesDataTable)(base.Tables["ActivitiesNotes"]));
            if ((this.tableActivitiesNotes != null)) {
                this.tableActivitiesNotes.InitVars();
            }

            this.tableActivitiesShares = ((ActivitiesSharesDataTable)(base.Tables["ActivitiesShares"]));
            if ((this.tableActivitiesShares != null)) {
                this.tableActivitiesShares.InitVars();
            }
            
            this.tableNotesShares = ((NotesSharesDataTable)(base.Tables["NotesShares"]));
            if ((this.tableNotesShares != null)) {
                this.tableNotesShares.InitVars();
            }

            this.tableActivitiesRelations = ((ActivitiesRelationsDataTable)(base.Tables["ActivitiesRelations"]));
            if ((this.tableActivitiesRelations != null)) {
                this.tableActivitiesRelations.InitVars();
            }

            this.tableNoteAttachments = ((NoteAttachmentsDataTable)(base.Tables["NoteAttachments"]));
            if ((this.tableNoteAttachments != null)) {
                this.tableNoteAttachments.InitVars();
            }

            this.tableSettings = ((SettingsDataTable)(base.Tables["Settings"]));
            if ((this.tableSettings != null)) {
                this.tableSettings.InitVars();
            }

            this.tableOutlookSyncs = ((OutlookSyncsDataTable)(base.Tables["OutlookSyncs"]));
            if ((this.tableOutlookSyncs != null)) {
                this.tableOutlookSyncs.InitVars();
            }

            this.tableAppLogEntries = ((AppLogEntriesDataTable)(base.Tables["AppLogEntries"]));
            if ((this.tableAppLogEntries != null)) {
                this.tableAppLogEntries.InitVars();
            }

            this.tableAppLogFieldEntries = ((AppLogFieldEntriesDataTable)(base.Tables["AppLogFieldEntries"]));
            if ((this.tableAppLogFieldEntries != null)) {
                this.tableAppLogFieldEntries.InitVars();
            }

            this.tableRolesEnum = ((RolesEnumDataTable)(base.Tables["RolesEnum"]));
            if ((this.tableRolesEnum != null)) {
                this.tableRolesEnum.InitVars();
            }
            
            this.tableShareChanges = ((ShareChangesDataTable)(base.Tables["ShareChanges"]));
            if ((this.tableShareChanges != null)) {
                this.tableShareChanges.InitVars();
            }

            this.tableSyncs = ((SyncsDataTable)(base.Tables["Syncs"]));
            if ((this.tableSyncs != null)) {
                this.tableSyncs.InitVars();
            }

            this.tableFilterLists = ((FilterListsDataTable)(base.Tables["FilterLists"]));
            if ((this.tableFilterLists != null)) {
                this.tableFilterLists.InitVars();
            }

            this.tableAds = ((AdsDataTable)(base.Tables["Ads"]));
            if ((this.tableAds != null)) {
                this.tableAds.InitVars();
            }

            this.tableComms = ((CommsDataTable)(base.Tables["Comms"]));
            if ((this.tableComms != null)) {
                this.tableComms.InitVars();
            }

            this.tableEmails = ((EmailsDataTable)(base.Tables["Emails"]));
            if ((this.tableEmails != null)) {
                this.tableEmails.InitVars();
            }

            this.tablePublicIdMappings = ((PublicIdMappingsDataTable)(base.Tables["PublicIdMappings"]));
            if ((this.tablePublicIdMappings != null)) {
                this.tablePublicIdMappings.InitVars();
            }

            this.tableMissingRows = ((MissingRowsDataTable)(base.Tables["MissingRows"]));
            if ((this.tableMissingRows != null)) {
                this.tableMissingRows.InitVars();
            }

            this.relationActivitiesNotes_ActivityBaseIdFK = base.Relations["ActivitiesNotes_ActivityBaseIdFK"];
            this.relationActivitiesNotes_NoteIdFK = base.Relations["ActivitiesNotes_NoteIdFK"];
            this.relationActivitiesShares_ActBaseIdFK = base.Relations["ActivitiesShares_ActBaseIdFK"];
            this.relationActivitiesShares_ContactIdFK = base.Relations["ActivitiesShares_ContactIdFK"];
            this.relationNotesShares_NoteIdFK = base.Relations["NotesShares_NoteIdFK"];
            this.relationNotesShares_ContactIdFK = base.Relations["NotesShares_ContactIdFK"];
            this.relationActivityBasesActivities = base.Relations["ActivityBasesActivities"];
            this.relationNoteAttachments_NoteIdFK = base.Relations["NoteAttachments_NoteIdFK"];
            this.relationContacts_Emails_FK = base.Relations["Contacts_Emails_FK"];
        }
    }
}
