/* Drops the foreign keys made by CreateConstraints.sql. */
ALTER TABLE ActivitiesNotes DROP CONSTRAINT FK_ActivitiesNotes_ActBase;
ALTER TABLE ActivitiesNotes DROP CONSTRAINT FK_ActivitiesNotes_Note;
ALTER TABLE ActivitiesShares DROP CONSTRAINT FK_ActivitiesShares_ActBase;
ALTER TABLE ActivitiesShares DROP CONSTRAINT FK_ActivitiesShares_Contact;
ALTER TABLE NotesShares DROP CONSTRAINT FK_NotesShares_Note;
ALTER TABLE NotesShares DROP CONSTRAINT FK_NotesShares_Contact;
ALTER TABLE Activities DROP CONSTRAINT FK_Activities_ActBase;
ALTER TABLE NoteAttachments DROP CONSTRAINT FK_NoteAttachments_Note;
ALTER TABLE Emails DROP CONSTRAINT FK_Emails_Contact;
