/*
 * Exercises notes through the Notebook, the note editor, the activities list's context menu and
 * the Notes menus. Each step runs on the UI thread, and the database is checked after a Force
 * Save. Modal dialogs are answered by a hook set on the fixture: Answering installs one for the
 * length of a job and always removes it, and Choose fills file and folder choosers through their
 * internal fields. Files for attachments, imports and exports are written under a folder in the
 * fixture's root.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Solnotec;
using Xunit;
using static Tests.App.AppFixture;
using InheritedActivity = Solnotec.Controller.InheritedActivity;
using InheritedNote = Solnotec.Controller.InheritedNote;

namespace Tests.App
{
	/// <summary>Jobs on notes and the Notebook: create, edit, delete, link, privacy, attach, filter, import, export.</summary>
	[Collection("App")]
	public class NotesJobsTests
	{
		/// <summary>
		/// Reaches both public and non-public instance fields, such as a dialog form's private
		/// owner.
		/// </summary>
		const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
		readonly AppFixture app;
		public NotesJobsTests(AppFixture app) { this.app = app; }

		/// <summary>Picks files in a file dialog as a user types their names and presses Open, or a folder in a folder browser.</summary>
		static void Choose(object dialog, params string[] paths)
		{
			// A folder browser takes the path directly, and its inner form is closed with OK. A
			// file dialog gets the names quoted and joined by spaces, so a and b become "a" "b",
			// and then its Open button is clicked.
			if (dialog is FolderBrowserDialog) { ((FolderBrowserDialog)dialog).SelectedPath = paths[0]; ((Form)Get(dialog, "form")).DialogResult = DialogResult.OK; return; }
			((ComboBox)Get(dialog, "fileNameComboBox")).Text = string.Join(" ", paths.Select(p => "\"" + p + "\""));
			((Button)Get(dialog, "openSaveButton")).PerformClick();
		}

		/// <summary>
		/// Saves first, so the count includes changes still held only in memory.
		/// </summary>
		int Count(string sql) { app.Click("Force Save"); return app.CountInDatabase(sql); }

		/// <summary>Answers a dialog box whose caption starts so, with this button; for file and folder choosers, picks these paths.</summary>
		void Answering(Action job, string caption, DialogResult answer, params string[] paths)
		{
			// Only modal forms are answered. A form with an owner field is treated as the inner
			// form of a file or folder chooser and is answered only when paths were given. Any
			// other form must have a caption starting with caption, and an empty caption matches
			// every form. Returning false leaves the form unanswered.
			app.Answer = f =>
			{
				object owner = f.GetType().GetField("owner", Any)?.GetValue(f);
				if (!f.Modal || (owner != null ? paths.Length == 0 : !f.Text.StartsWith(caption))) return false;
				if (owner != null) Choose(owner, paths);
				else f.DialogResult = answer;
				return true;
			};
			// The hook is cleared in finally so a failing job can't leave it answering the dialogs
			// of later tests.
			try { app.UI(job); } finally { app.Answer = null; }
		}

		/// <summary>A new activity, as the activities list's New makes it.</summary>
		static InheritedActivity NewActivity(string name)
		{
			InheritedActivity a = Solnotec.App.MainForm.ActivitiesList.AddNew();
			a.Name = name;
			return a;
		}

		NotesShareControl Notebook() { return app.UI(() => Solnotec.App.MainForm.ShowNotebook()); }

		/// <summary>
		/// Creates the h16notes folder under the fixture's root on every call, so callers can write
		/// the file straight away.
		/// </summary>
		string Path16(string name) { string d = Path.Combine(app.Root, "h16notes"); Directory.CreateDirectory(d); return Path.Combine(d, name); }
		/// <summary>The text of an exported note file, as a rich text box reads it.</summary>
		string RtfText(string file) { return app.UI(() => { var box = new RichTextBox(); box.LoadFile(file); return box.Text; }); }

		[Fact]
		public void LinkedPrivateAndPublicNotesFromAnActivity()
		{
			// Counted before the activity is made, so the expected rise is exactly the two notes
			// from the context menu.
			int notes = Count("SELECT COUNT(*) FROM Notes");
			InheritedActivity a = app.UI(() => NewActivity("h16 note holder"));
			foreach (string key in new[] { "Row_CreateLinkedPrivateNote", "Row_CreateLinkedPublicNote" })
				app.UI(() => { ActivitiesList list = Solnotec.App.MainForm.ActivitiesList; Call(list, "HandleRowContextMenu", list.ActivityToRow(a), key); });
			Assert.Equal(notes + 2, Count("SELECT COUNT(*) FROM Notes"));
			string linked = "SELECT COUNT(*) FROM ActivitiesNotes l JOIN Notes n ON n.Id = l.NoteId WHERE l.ActivityBaseId = " + a.ActivityBaseId + " AND n.Privacy = ";
			// Privacy 0 is what Row_MakePrivate sets and 1 is what Row_MakePublic sets, so each
			// kind of linked note must appear once.
			Assert.Equal(1, app.CountInDatabase(linked + "0"));
			Assert.Equal(1, app.CountInDatabase(linked + "1"));
		}

		[Fact]
		public void NoteEditorSavesANewNoteWithItsFileAndSharingThenGoesToAnOlderOne()
		{
			string file = Path16("plan.txt");
			File.WriteAllText(file, "plan");
			int notes = Count("SELECT COUNT(*) FROM Notes"), files = Count("SELECT COUNT(*) FROM NoteAttachments");
			// The Notebook's New Note opens the editor when the preferences say so (the default).
			NoteEditorForm editor = app.UI(() => { Tool(Notebook(), "ultraToolbarsManager1", "New Note"); return Application.OpenForms.OfType<NoteEditorForm>().Last(); });
			try
			{
				RichTextBox typed = app.UI(() => ((RTEditCtl)Get(editor, "rtEditCtl")).RTEdit);
				app.UI(() => { typed.SelectedText = "h16 written in the editor"; typed.SelectAll(); });
				Assert.Equal(255, app.UI(() => typed.SelectionColor.A)); // typed text shows, in an opaque colour
				Assert.InRange(app.UI(() => typed.Parent.ClientSize.Height - typed.Bottom), 0, 2); // the text box fills the editor's height
				// With a path given, the file chooser picks the text file, and any other modal
				// form opened meanwhile gets OK, since every caption starts with the empty one.
				Answering(() => Tool(editor, "toolbarsManager", "Attach File..."), "", DialogResult.OK, file);
				// Flipping the state button and then firing its tool reproduces a click on
				// Sharable.
				app.UI(() => { var s = (global::Infragistics.Win.UltraWinToolbars.StateButtonTool)Get(editor, "sharableButton"); s.Checked = !s.Checked; Tool(editor, "toolbarsManager", "Sharable"); });
				app.UI(() => Tool(editor, "toolbarsManager", "Save")); // saves and closes
				Assert.Equal(notes + 1, Count("SELECT COUNT(*) FROM Notes"));
				Assert.Equal(files + 1, app.CountInDatabase("SELECT COUNT(*) FROM NoteAttachments"));
				InheritedNote saved = app.UI(() => (InheritedNote)Get(editor, "note"));
				Assert.Contains("h16 written in the editor", app.UI(() => Util.RtfToText(saved.Contents)));
				// The toggle inverts the default privacy from the preferences, so the stored value
				// is that default XOR 1: a default of 0 is saved as 1.
				Assert.Equal(app.UI(() => (int)Solnotec.App.Preferences.NewNotesPrivacy) ^ 1, app.CountInDatabase("SELECT Privacy FROM Notes WHERE Id = " + saved.Id));

				// Opened again (double-click), Older Note shows another note, New Note a blank one; Cancel closes.
				editor = app.UI(() => { Notebook().ShowNoteEditor(saved, false); return Application.OpenForms.OfType<NoteEditorForm>().Last(); });
				app.UI(() => Tool(editor, "toolbarsManager", "Older Note"));
				// Older Note must load a different note into the same editor.
				Assert.NotEqual(saved.Id, app.UI(() => ((InheritedNote)Get(editor, "note")).Id));
				app.UI(() => Tool(editor, "toolbarsManager", "New Note")); // a blank note
				Assert.Equal("", app.UI(() => ((RTEditCtl)Get(editor, "rtEditCtl")).RTEdit.Text));
				app.UI(() => Tool(editor, "toolbarsManager", "Cancel"));
				Assert.False(app.UI(() => editor.Visible));
			}
			finally { app.UI(() => { if (!editor.IsDisposed) editor.Close(); }); }
		}

		[Fact]
		public void ClosingTheNoteEditorAndPickingCancelKeepsItsEdit()
		{
			// The note is made directly through the controller, private and with no activities, so
			// only the editor is opened by the UI.
			InheritedNote note = app.UI(() => Solnotec.App.Controller.Notes.AddNote(Util.TextToRtf("h42 kept open"), 35, (InheritedActivity[])null, Controller.NotePrivacy.Private));
			NoteEditorForm editor = app.UI(() => { Notebook().ShowNoteEditor(note, false); return Application.OpenForms.OfType<NoteEditorForm>().Last(); });
			// On the way out, the save question is answered No so the editor closes without
			// keeping the unsaved text.
			try
			{
				app.UI(() => ((RTEditCtl)Get(editor, "rtEditCtl")).RTEdit.SelectedText = "h42 unsaved ");
				// Closing the window asks to save the edit; Cancel there leaves the editor open with it.
				Answering(() => editor.Close(), "Cancel and Close", DialogResult.Cancel);
				Assert.True(app.UI(() => editor.Visible));
				Assert.Contains("h42 unsaved", app.UI(() => ((RTEditCtl)Get(editor, "rtEditCtl")).RTEdit.Text));
			}
			finally { Answering(() => { if (!editor.IsDisposed) editor.Close(); }, "Cancel and Close", DialogResult.No); }
		}

		[Fact]
		public void NoteEditorDeletesItsNote()
		{
			InheritedNote note = app.UI(() => Solnotec.App.Controller.Notes.AddNote(Util.TextToRtf("h16 to delete in the editor"), 35, (InheritedActivity[])null, Controller.NotePrivacy.Private));
			int notes = Count("SELECT COUNT(*) FROM Notes");
			NoteEditorForm editor = app.UI(() => { Notebook().ShowNoteEditor(note, false); return Application.OpenForms.OfType<NoteEditorForm>().Last(); });
			// The confirmation is answered OK; the editor is closed in finally if deleting left it
			// open.
			try { Answering(() => Tool(editor, "toolbarsManager", "Delete Note"), "Delete Note?", DialogResult.OK); }
			finally { app.UI(() => { if (!editor.IsDisposed) editor.Close(); }); }
			Assert.Equal(notes - 1, Count("SELECT COUNT(*) FROM Notes"));
		}

		[Fact]
		public void RichTextToolsFormatANoteInPlace()
		{
			NotesShareControl notebook = Notebook();
			InheritedNote note = app.UI(() => notebook.CreateNewNote(Util.TextToRtf("h16 bold in place"), 35, null));
			app.UI(() =>
			{
				// The note's row is shown and its Contents cell put in edit mode, so the grid's
				// rich text editor holds the text. The first three characters are made bold and OK
				// ends the edit, after which the stored RTF must contain the bold control word.
				UltraGridRow row = notebook.EnsureShow(note);
				var grid = notebook.Grid.Grid;
				grid.ActiveCell = row.Cells["Contents"];
				grid.PerformAction(UltraGridAction.EnterEditMode);
				((RichTextBox)notebook.Grid.ContentsRtfEditor).Select(0, 3);
				Tool(notebook, "ultraToolbarsManager1", "Bold");
				Tool(notebook, "ultraToolbarsManager1", "OK");
			});
			Assert.Contains("\\b", app.UI(() => note.Contents));
		}

		[Fact]
		public void DeleteSelectedNoteFromTheEditMenu()
		{
			NotesShareControl notebook = Notebook();
			InheritedNote note = app.UI(() => notebook.CreateNewNote(Util.TextToRtf("h16 to delete"), 35, null));
			int notes = Count("SELECT COUNT(*) FROM Notes");
			app.UI(() => notebook.EnsureShow(note));
			// The Selected Note menu item deletes the note that EnsureShow made current in the
			// Notebook.
			Answering(() => app.Click("Selected Note"), "Delete Note?", DialogResult.OK);
			Assert.Equal(notes - 1, Count("SELECT COUNT(*) FROM Notes"));
		}

		[Fact]
		public void DragNoteOntoActivityLinksItAndUnlinkRemovesTheLink()
		{
			InheritedActivity a = app.UI(() => NewActivity("h16 drop target"));
			InheritedNote note = app.UI(() => Notebook().CreateNewNote(Util.TextToRtf("h16 dragged"), 35, null));
			string sql = "SELECT COUNT(*) FROM ActivitiesNotes WHERE NoteId = " + note.Id;
			// Dropping a data object that wraps the note onto the activity links them; Count saves
			// before checking the link row.
			app.UI(() => a.DoDrop(new DataObject(note)));
			Assert.Equal(1, Count(sql));
			NotesShareControl linked = app.UI(() => Solnotec.App.MainForm.ActivitiesList.LinkedNotesControl);
			// The linked notes control is filtered to this activity and the note is shown, so
			// Unlink acts on that link.
			app.UI(() => { Call(linked, "SetActivityFilter", NotesShareControl.ActivityFilterLevels.Selected, a); linked.EnsureShow(note); });
			Answering(() => Tool(linked, "ultraToolbarsManager1", "Unlink"), "Unlink", DialogResult.OK);
			Assert.Equal(0, Count(sql));
		}

		[Fact]
		public void NoteIsMadePublicAndPrivateAndGetsAFileAttached()
		{
			string file = Path16("minutes.txt");
			File.WriteAllText(file, "minutes");
			NotesShareControl notebook = Notebook();
			InheritedNote note = app.UI(() => notebook.CreateNewNote(Util.TextToRtf("h16 privacy"), 35, null, Controller.NotePrivacy.Private));
			UltraGridRow row = app.UI(() => notebook.EnsureShow(note));
			string privacy = "SELECT Privacy FROM Notes WHERE Id = " + note.Id;
			app.UI(() => Call(notebook, "HandleRowContextMenu", row, "Row_MakePublic"));
			Assert.Equal(Controller.NotePrivacy.Public, app.UI(() => note.Privacy));
			Assert.True(1 == Count(privacy), "public");
			app.UI(() => Call(notebook, "HandleRowContextMenu", row, "Row_MakePrivate"));
			Assert.Equal(0, Count(privacy));
			Answering(() => Call(notebook, "HandleRowContextMenu", row, "Row_AttachShortcut"), "", DialogResult.OK, file);
			Assert.Equal(1, Count("SELECT COUNT(*) FROM NoteAttachments WHERE NoteId = " + note.Id));
		}

		[Fact]
		public void LinkedNotesAreFilteredByTheSelectedActivityAndItsSubActivities()
		{
			NotesShareControl linked = app.UI(() => Solnotec.App.MainForm.ActivitiesList.LinkedNotesControl);
			// The sample data's first activity has sub-activities.
			InheritedActivity parent = app.UI(() => (InheritedActivity)Solnotec.App.Controller.Activities.Select("Name = 'Get started with Accomplice'")[0]);
			InheritedActivity child = app.UI(() => parent.GetSubActivities()[0]);
			InheritedNote onParent = app.UI(() => linked.CreateNewNote(Util.TextToRtf("h16 on parent"), 35, new[] { parent }));
			InheritedNote onChild = app.UI(() => linked.CreateNewNote(Util.TextToRtf("h16 on child"), 35, new[] { child }));
			// With the Selected filter alone, only notes linked to the parent itself show;
			// checking the box adds the notes of its sub-activities.
			app.UI(() => Call(linked, "SetActivityFilter", NotesShareControl.ActivityFilterLevels.Selected, parent));
			int[] shown = app.UI(() => linked.GetFilteredInNotes(false).Select(n => n.Id).ToArray());
			Assert.Contains(onParent.Id, shown);
			Assert.DoesNotContain(onChild.Id, shown);
			app.UI(() => ((global::Infragistics.Win.UltraWinEditors.UltraCheckEditor)Get(linked, "chkFilterBySelectedActivity")).Checked = true);
			shown = app.UI(() => linked.GetFilteredInNotes(false).Select(n => n.Id).ToArray());
			Assert.Contains(onParent.Id, shown);
			Assert.Contains(onChild.Id, shown);
		}

		[Fact]
		public void TheSubActivitiesBoxShowsItsTipWhereThePointerRestsAndTheProgramGoesOn()
		{
			NotesShareControl linked = app.UI(() => Solnotec.App.MainForm.ActivitiesList.LinkedNotesControl);
			Control box = (Control)Get(linked, "chkFilterBySelectedActivity");
			ToolTip tip = (ToolTip)Get(linked, "toolTip");
			// Mono's tip timer takes no zero time: the shown tip would end the program, and this run with it.
			Assert.True(tip.AutoPopDelay > 0);
			bool shown = false;
			// The flag is set only when the tip pops up for this box, not for another control.
			tip.Popup += (s, e) => shown = e.AssociatedControl == box;
			// OnMouseEnter is invoked directly, as if the pointer had entered the box.
			app.UI(() => { app.Form.Activate(); Call(box, "OnMouseEnter", EventArgs.Empty); });
			WaitFor(() => shown, 5);
			// The tip stays up for a while before the pointer leaves, so the tip timer runs while
			// it is shown.
			System.Threading.Thread.Sleep(500);
			app.UI(() => Call(box, "OnMouseLeave", EventArgs.Empty));
		}

		[Fact]
		public void ImportNotesFromRtfAndTextFilesTruncatingTheLongOne()
		{
			string rtf = Path16("import.rtf"), txt = Path16("import.txt"), big = Path16("big.txt");
			File.WriteAllText(rtf, @"{\rtf1\ansi h16 imported {\b rich} text\par}");
			File.WriteAllText(txt, "h16 imported plain text");
			// A body of more than 60 KiB, above the 50 KiB limit checked below, so the truncation
			// question comes up.
			File.WriteAllText(big, "h16 long " + new string('x', 60 * 1024));
			DateTime stamp = new DateTime(2020, 5, 6, 7, 8, 9);
			// The text file's write time should become the imported note's Modified time, which is
			// checked below.
			File.SetLastWriteTime(txt, stamp);
			int notes = Count("SELECT COUNT(*) FROM Notes");
			// The file chooser gets all three files, the import dialog is confirmed with OK and
			// the truncation question with Yes; any other form is left unanswered.
			app.Answer = f =>
			{
				object owner = f.GetType().GetField("owner", Any)?.GetValue(f);
				if (owner != null) Choose(owner, rtf, txt, big);
				else if (!(f is ImportNotesDialog || f is ImportNotesTruncationConfirmation)) return false;
				else f.DialogResult = f is ImportNotesTruncationConfirmation ? DialogResult.Yes : DialogResult.OK;
				return true;
			};
			try { app.Click("Import Notes from Rich Text Files"); } finally { app.Answer = null; }
			Assert.Equal(notes + 3, Count("SELECT COUNT(*) FROM Notes"));
			Assert.Equal(1, app.CountInDatabase("SELECT COUNT(*) FROM Notes WHERE Contents LIKE '%h16 imported plain text%' AND Modified >= '2020-05-06 07:08:09'"));
			// The long note must have been cut to at most 50 * 1024 characters.
			Assert.Equal(1, app.CountInDatabase("SELECT COUNT(*) FROM Notes WHERE Contents LIKE '%h16 long%' AND CHAR_LENGTH(Contents) <= " + 50 * 1024));
		}

		[Fact]
		public void ExportNotesToRtfFilesDatedAsTheNotes()
		{
			InheritedNote note = app.UI(() => Notebook().CreateNewNote(Util.TextToRtf("h16 exported"), 35, null));
			DateTime created = new DateTime(2019, 1, 2, 3, 4, 5);
			// Created names the exported file, and Modified becomes its write time.
			app.UI(() => { note.Created = created; note.Modified = created.AddDays(1); });
			string folder = Path16("export");
			Directory.CreateDirectory(folder);
			Answering(() => app.Click("Export Notes to Rich Text Files"), "Export Notes", DialogResult.OK, folder);
			// The name is Note- followed by the Created time as year-month-day-hour-minute-second,
			// so 2019-01-02 03:04:05 gives Note-2019-01-02-03-04-05.rtf.
			string file = Path.Combine(folder, "Note-2019-01-02-03-04-05.rtf");
			Assert.True(File.Exists(file));
			Assert.Equal(created.AddDays(1), File.GetLastWriteTime(file));
			Assert.Contains("h16 exported", RtfText(file));
		}

		[Fact]
		public void ExportKeepsEachOfTwoNotesMadeInTheSameSecond()
		{
			DateTime created = new DateTime(2019, 2, 3, 4, 5, 6);
			foreach (string text in new[] { "h16 first twin", "h16 second twin" })
			{
				InheritedNote note = app.UI(() => Notebook().CreateNewNote(Util.TextToRtf(text), 35, null));
				app.UI(() => { note.Created = created; note.Modified = created; });
			}
			string folder = Path16("export twins");
			Directory.CreateDirectory(folder);
			Answering(() => app.Click("Export Notes to Rich Text Files"), "Export Notes", DialogResult.OK, folder);
			// Both notes share the same Created second, so the pattern takes a wildcard after the
			// stamp, and both texts must be found among the matching files.
			string texts = string.Join("|", Directory.GetFiles(folder, "Note-2019-02-03-04-05-06*.rtf").Select(RtfText));
			Assert.Contains("h16 first twin", texts);
			Assert.Contains("h16 second twin", texts);
		}
	}
}
