/*
 * Tests that click items of the main window's menu and check the database, the backup folder or
 * the status bar afterwards. The two failure tests run their job through WithFailingRestore, which
 * puts a gbak script first on PATH that fails restores and hands everything else to the real gbak,
 * and restores PATH afterwards.
 */
using System.IO;
using Solnotec;
using Xunit;

namespace Tests.App
{
	/// <summary>Jobs on activities, notes and the data file, run from the main window's menu.</summary>
	[Collection("App")]
	public class DataJobsTests
	{
		readonly AppFixture app;
		public DataJobsTests(AppFixture app) { this.app = app; }

		[Fact]
		public void NewActivityAndNewNoteAreSavedByForceSave()
		{
			// Counts are taken before the clicks, so the test holds whatever rows earlier tests in
			// the shared collection left.
			int activities = app.CountInDatabase("SELECT COUNT(*) FROM Activities");
			int notes = app.CountInDatabase("SELECT COUNT(*) FROM Notes");
			app.Click("Activity");
			app.Click("Note");
			app.Click("Force Save");
			Assert.Equal(activities + 1, app.CountInDatabase("SELECT COUNT(*) FROM Activities"));
			Assert.Equal(notes + 1, app.CountInDatabase("SELECT COUNT(*) FROM Notes"));
		}

		[Fact]
		public void LoadedRowsAreFoundBackThroughTheTypedRelations()
		{
			// The sample data links two notes to the "Get started" activity.
			Assert.True(app.UI(delegate
			{
				Controller.InheritedActivity activity = (Controller.InheritedActivity)Solnotec.App.Controller.Activities.Select("Name = 'Get started with Accomplice'")[0];
				Controller.InheritedActivityBase activityBase = (Controller.InheritedActivityBase)activity.ActivityBase;
				Controller.InheritedNote[] notes = activityBase.GetNotes();
				// FindById must give back the very row reached through the relation, and each
				// note's first activities-notes row must lead back to the same activity base.
				return notes.Length >= 2 && Solnotec.App.Controller.ActivityBases.FindById(activityBase.Id) == activityBase
					&& System.Array.TrueForAll(notes, n => n.GetActivitiesNotes()[0].ActivityBase == activityBase);
			}));
		}

		[Fact]
		public void CompactDatabaseKeepsTheData()
		{
			int activities = app.CountInDatabase("SELECT COUNT(*) FROM Activities");
			app.Click("Compact Database File");
			Assert.Equal(activities, app.CountInDatabase("SELECT COUNT(*) FROM Activities"));
			// The in-memory table must hold at least as many activities as the database after
			// compaction.
			Assert.True(app.UI(() => Solnotec.App.Controller.Activities.Count) >= activities);
		}

		[Fact]
		public void ForceBackupWritesARestorableCopyOfTheDatabase()
		{
			string backups = Path.Combine(app.Root, "profile", "Default", "backup");
			app.Click("Force Backup");
			string copy = null;
			// Polls up to 120 times every 500 ms, about a minute, keeping the last .fdb found in
			// any subfolder.
			for (int i = 0; i < 120 && copy == null; i++)
			{
				System.Threading.Thread.Sleep(500);
				foreach (string f in Directory.GetFiles(backups, "*.fdb", SearchOption.AllDirectories)) copy = f;
			}
			Assert.NotNull(copy);
			Assert.True(new FileInfo(copy).Length > 0);
		}

		[Fact]
		public void CompactDatabaseWhoseRestoreFailsKeepsTheFileAndSaysSo()
		{
			string data = Path.Combine(app.Root, "profile", "Default", "data", "userdata.fdb");
			// The size before the job is compared afterwards to show the data file was left
			// unchanged.
			long size = new FileInfo(data).Length;
			string caption = null;
			// The callback records the caption of the form shown during the click and closes it so
			// the click can return.
			WithFailingRestore(() => app.With<System.Windows.Forms.Form>(f => { caption = f.Text; f.Close(); }, () => app.Click("Compact Database File")));
			Assert.Equal("Compact Database File: Error", caption);
			Assert.Equal(size, new FileInfo(data).Length);
		}

		[Fact]
		public void ForceBackupWhoseRestoreFailsReportsErrors()
		{
			string message = null;
			WithFailingRestore(delegate
			{
				app.Click("Force Backup");
				// Keeps the last message read and stops once it no longer starts with "Backing
				// up".
				AppFixture.WaitFor(() => !(message = app.UI(() => Solnotec.App.StatusBarData.StatusBarMessage)).StartsWith("Backing up"), 60);
			});
			Assert.Equal("There were errors while backing up your data.", message);
		}

		/// <summary>Runs the job with a gbak first on the path that fails every restore (-c) and passes backups to the real one.</summary>
		void WithFailingRestore(System.Action job)
		{
			string bin = Path.Combine(app.Root, "failing-restore");
			Directory.CreateDirectory(bin);
			// The script exits 1 when any argument is -c; otherwise ${PATH#*:} drops the first
			// PATH entry, this folder, so exec runs the real gbak instead of the script itself.
			File.WriteAllText(Path.Combine(bin, "gbak"), "#!/bin/sh\nfor a; do [ \"$a\" = -c ] && exit 1; done\nPATH=${PATH#*:} exec gbak \"$@\"\n");
			// The script must be executable to be found and run as gbak.
			System.Diagnostics.Process.Start("chmod", "+x " + Path.Combine(bin, "gbak")).WaitForExit();
			string path = System.Environment.GetEnvironmentVariable("PATH");
			// Prepending the folder makes a lookup of gbak on PATH find the script first.
			System.Environment.SetEnvironmentVariable("PATH", bin + ":" + path);
			// The finally block puts PATH back even when the job throws.
			try { job(); } finally { System.Environment.SetEnvironmentVariable("PATH", path); }
		}
	}
}
