/* Tables of a new database, one per Persistor column array (names, types and lengths
   as listed there). Run by Persistor.CreateDB before CreateConstraints.sql. RECREATE
   also empties the tables of an existing database (CreateDB(false), before a restore
   from XML): ActivityBases, Notes and Contacts come last, after the tables whose
   foreign keys point to them are recreated without those keys. */

RECREATE TABLE Activities (
	Id INTEGER NOT NULL PRIMARY KEY,
	ActivityBaseId INTEGER,
	LocalId INTEGER,
	Name VARCHAR(256),
	Importance INTEGER,
	OnMyPlate INTEGER,
	OnMyPlateDate TIMESTAMP,
	DatePlateStarted TIMESTAMP,
	DueDate TIMESTAMP,
	CompletionDate TIMESTAMP,
	Status INTEGER,
	Comment VARCHAR(256),
	WhereWith VARCHAR(256),
	Created TIMESTAMP,
	Modified TIMESTAMP,
	Owner INTEGER,
	OriginalId INTEGER,
	FYISource INTEGER,
	Tentative INTEGER,
	Review INTEGER,
	OwnerRole INTEGER,
	LinkedNotes INTEGER,
	Requestor INTEGER,
	NumContributors INTEGER,
	NumOutstandingContributors INTEGER
);

RECREATE TABLE ActivitiesNotes (
	Id INTEGER NOT NULL PRIMARY KEY,
	ActivityBaseId INTEGER,
	NoteId INTEGER,
	Created TIMESTAMP,
	Modified TIMESTAMP
);

RECREATE TABLE ActivitiesShares (
	Id INTEGER NOT NULL PRIMARY KEY,
	ActivityBaseId INTEGER,
	ContactId INTEGER,
	RoleType INTEGER,
	Created TIMESTAMP,
	Modified TIMESTAMP,
	Acceptance INTEGER,
	Sharer INTEGER
);

RECREATE TABLE NotesShares (
	Id INTEGER NOT NULL PRIMARY KEY,
	NoteId INTEGER,
	ContactId INTEGER,
	Created TIMESTAMP,
	Modified TIMESTAMP
);

RECREATE TABLE NoteAttachments (
	Id INTEGER NOT NULL PRIMARY KEY,
	NoteId INTEGER,
	Created TIMESTAMP,
	Modified TIMESTAMP,
	AttachmentType INTEGER,
	Name VARCHAR(100),
	Description VARCHAR(1000),
	Address VARCHAR(1000)
);

RECREATE TABLE ActivitiesRelations (
	Id INTEGER NOT NULL PRIMARY KEY,
	ActivityId INTEGER,
	ParentId INTEGER,
	NextPeerId INTEGER,
	FirstChildId INTEGER,
	Owner INTEGER,
	SharedTo INTEGER,
	Created TIMESTAMP,
	Modified TIMESTAMP
);

/* Settings and OutlookSyncs have no primary key (see Upgrades.DropSettingsPrimaryKey). */
RECREATE TABLE Settings (
	settingsName VARCHAR(255) NOT NULL,
	stringValue BLOB SUB_TYPE TEXT,
	intValue INTEGER
);

RECREATE TABLE OutlookSyncs (
	Id INTEGER NOT NULL,
	ActivityId VARCHAR(255),
	EntryId BLOB SUB_TYPE 0,
	HashEntryId INTEGER,
	SyncHash VARCHAR(1024),
	LastSyncTime VARCHAR(255)
);

RECREATE TABLE AppLogEntries (
	Id INTEGER NOT NULL PRIMARY KEY,
	Created TIMESTAMP,
	ObjectType INTEGER,
	ObjectId INTEGER,
	ActionType INTEGER,
	ContactId INTEGER,
	SharedOutTime TIMESTAMP,
	Description VARCHAR(500),
	ContainerId INTEGER,
	NotificationType INTEGER,
	NotificationStatus INTEGER,
	NotificationMessage VARCHAR(500),
	NotificationSnoozed TIMESTAMP,
	NotificationCategory INTEGER
);

RECREATE TABLE AppLogFieldEntries (
	FE_Id INTEGER NOT NULL PRIMARY KEY,
	FE_Created TIMESTAMP,
	FE_EntryId INTEGER,
	FE_ObjectId INTEGER,
	FE_FieldName VARCHAR(100),
	FE_ValueBefore VARCHAR(1000),
	FE_ValueAfter VARCHAR(1000)
);

RECREATE TABLE RolesEnum (
	Id INTEGER NOT NULL PRIMARY KEY,
	RoleName CHAR(50)
);

RECREATE TABLE ShareChanges (
	Id INTEGER NOT NULL PRIMARY KEY,
	ActivityBaseId INTEGER,
	SenderContact INTEGER,
	DestinationContact INTEGER,
	ActionType INTEGER,
	RoleType INTEGER,
	PreviousRole INTEGER,
	Created TIMESTAMP,
	Modified TIMESTAMP,
	Acceptance INTEGER,
	ShareId INTEGER
);

RECREATE TABLE Syncs (
	Id INTEGER NOT NULL PRIMARY KEY,
	ObjectId INTEGER,
	ContactId INTEGER,
	ActionType INTEGER,
	Acceptance INTEGER,
	Created TIMESTAMP,
	Modified TIMESTAMP
);

RECREATE TABLE FilterLists (
	Id INTEGER NOT NULL PRIMARY KEY,
	Name VARCHAR(256),
	Created TIMESTAMP,
	Modified TIMESTAMP,
	DisplayOrder INTEGER,
	Contents BLOB SUB_TYPE TEXT,
	Visible INTEGER,
	Description VARCHAR(1000),
	Code INTEGER
);

RECREATE TABLE Ads (
	Id INTEGER NOT NULL PRIMARY KEY,
	ObjectId INTEGER,
	ObjectType INTEGER,
	Provider VARCHAR(100),
	ContentsHash VARCHAR(256),
	Title VARCHAR(256),
	Body VARCHAR(1000),
	ServerLink VARCHAR(1000),
	RedirectTo VARCHAR(1000),
	Created TIMESTAMP,
	ExpirationDate TIMESTAMP,
	Impr_1_9 INTEGER,
	SOS_1_9 INTEGER,
	Impr_10_29 INTEGER,
	SOS_10_29 INTEGER,
	Impr_30_300 INTEGER,
	SOS_30_300 INTEGER,
	Clicks INTEGER,
	ClickTimes VARCHAR(1000),
	Bookmarks INTEGER,
	BookmarkTimes VARCHAR(1000),
	Expired INTEGER
);

RECREATE TABLE Comms (
	PublicId CHAR(32) NOT NULL PRIMARY KEY,
	LocalId INTEGER,
	SyncState INTEGER,
	SyncReason INTEGER,
	SyncTime TIMESTAMP
);

RECREATE TABLE Emails (
	Id INTEGER NOT NULL PRIMARY KEY,
	ContactId INTEGER,
	Email VARCHAR(255),
	Code VARCHAR(16),
	Status INTEGER,
	Created TIMESTAMP,
	Modified TIMESTAMP
);

RECREATE TABLE PublicIdMappings (
	Id INTEGER NOT NULL PRIMARY KEY,
	OldPublicId CHAR(32),
	NewPublicId CHAR(32),
	Created TIMESTAMP
);

RECREATE TABLE MissingRows (
	Id INTEGER NOT NULL PRIMARY KEY,
	PublicId CHAR(32),
	needs INTEGER,
	has INTEGER,
	objectType INTEGER
);

RECREATE TABLE ActivityBases (
	Id INTEGER NOT NULL PRIMARY KEY,
	Created TIMESTAMP,
	Modified TIMESTAMP,
	Sharing INTEGER,
	DueDate TIMESTAMP,
	Requestor INTEGER,
	NotificationLevel INTEGER
);

RECREATE TABLE Notes (
	Id INTEGER NOT NULL PRIMARY KEY,
	Contents BLOB SUB_TYPE TEXT,
	Owner INTEGER,
	Created TIMESTAMP,
	Modified TIMESTAMP,
	UIHeight INTEGER,
	Privacy INTEGER
);

RECREATE TABLE Contacts (
	Id INTEGER NOT NULL PRIMARY KEY,
	Alias VARCHAR(32),
	FirstName VARCHAR(100),
	LastName VARCHAR(100),
	Email VARCHAR(255),
	Validated INTEGER,
	Created TIMESTAMP,
	Modified TIMESTAMP,
	NotificationLevel INTEGER,
	Invitation VARCHAR(1024)
);

/* RolesEnum is load-only: its rows are Controller.Roles. */
INSERT INTO RolesEnum (Id, RoleName) VALUES (0, 'NotShared');
INSERT INTO RolesEnum (Id, RoleName) VALUES (1, 'Observer');
INSERT INTO RolesEnum (Id, RoleName) VALUES (2, 'Contributor');
INSERT INTO RolesEnum (Id, RoleName) VALUES (5, 'Requestor');
INSERT INTO RolesEnum (Id, RoleName) VALUES (6, 'Lead');
