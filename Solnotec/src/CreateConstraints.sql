/* Foreign keys for the DataSet relations (SchemaTDS), ON DELETE SET NULL.
   DropConstraints.sql drops the same names. */
ALTER TABLE ActivitiesNotes ADD CONSTRAINT FK_ActivitiesNotes_ActBase FOREIGN KEY (ActivityBaseId) REFERENCES ActivityBases (Id) ON DELETE SET NULL;
ALTER TABLE ActivitiesNotes ADD CONSTRAINT FK_ActivitiesNotes_Note FOREIGN KEY (NoteId) REFERENCES Notes (Id) ON DELETE SET NULL;
ALTER TABLE ActivitiesShares ADD CONSTRAINT FK_ActivitiesShares_ActBase FOREIGN KEY (ActivityBaseId) REFERENCES ActivityBases (Id) ON DELETE SET NULL;
ALTER TABLE ActivitiesShares ADD CONSTRAINT FK_ActivitiesShares_Contact FOREIGN KEY (ContactId) REFERENCES Contacts (Id) ON DELETE SET NULL;
ALTER TABLE NotesShares ADD CONSTRAINT FK_NotesShares_Note FOREIGN KEY (NoteId) REFERENCES Notes (Id) ON DELETE SET NULL;
ALTER TABLE NotesShares ADD CONSTRAINT FK_NotesShares_Contact FOREIGN KEY (ContactId) REFERENCES Contacts (Id) ON DELETE SET NULL;
ALTER TABLE Activities ADD CONSTRAINT FK_Activities_ActBase FOREIGN KEY (ActivityBaseId) REFERENCES ActivityBases (Id) ON DELETE SET NULL;
ALTER TABLE NoteAttachments ADD CONSTRAINT FK_NoteAttachments_Note FOREIGN KEY (NoteId) REFERENCES Notes (Id) ON DELETE SET NULL;
ALTER TABLE Emails ADD CONSTRAINT FK_Emails_Contact FOREIGN KEY (ContactId) REFERENCES Contacts (Id) ON DELETE SET NULL;
