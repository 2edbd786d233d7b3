using System;
using System.IO;
using System.Reflection;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;
using Solnotec;
using Xunit;
using Activity = Solnotec.Controller.InheritedActivity;

namespace Tests.App
{
	/// <summary>Jobs on activities run from the activities list's tools and row menu, checked in the database.</summary>
	[Collection("App")]
	public class ActivitiesJobsTests
	{
		const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
		readonly AppFixture app;
		public ActivitiesJobsTests(AppFixture app) { this.app = app; }

		static ActivitiesList List { get { return Solnotec.App.MainForm.ActivitiesList; } }
		static UltraToolbarsManager Tools { get { return (UltraToolbarsManager)typeof(ActivitiesList).GetField("activitiesListToolbarsManager", Any).GetValue(List); } }

		/// <summary>Clicks a tool of the list's toolbars on the UI thread; a row-menu key acts on the row of <paramref name="row"/>, as the context menu does.</summary>
		void ListClick(string key, Activity row = null, string menu = null)
		{
			app.UI(delegate
			{
				ToolBase tool = menu == null ? Tools.Tools[key] : ((PopupMenuTool)Tools.Tools[menu]).Tools[key];
				if (row != null) ((PopupMenuTool)Tools.Tools["RowContextMenu"]).Tag = List.ActivityToRow(row);
				typeof(ActivitiesList).GetMethod("activitiesListToolbarsManager_ToolClick", Any).Invoke(List, new object[] { Tools, new ToolClickEventArgs(tool, null) });
			});
		}

		/// <summary>One of the activities the program puts in a new profile; adding rows to the list is left to other tests.</summary>
		Activity Sample(string name)
		{
			return app.UI(() => (Activity)Solnotec.App.Controller.Activities.Select("Name = '" + name + "'")[0]);
		}

		int Count(string where)
		{
			app.Click("Force Save");
			return app.CountInDatabase("SELECT COUNT(*) FROM Activities WHERE " + where);
		}

		[Fact]
		public void StatusAndImportanceMenusAndNameEditsAreSavedAndLogged()
		{
			Activity a = Sample("Invite others to Accomplice, and share activities and notes");
			int logs = app.CountInDatabase("SELECT COUNT(*) FROM AppLogEntries");
			app.UI(delegate { Tools.Toolbars["Status"].Tag = a; Tools.Toolbars["Importance"].Tag = a; });
			ListClick("Completed", null, "StatusSelector");
			ListClick("Want To Do", null, "ImportanceSelector");
			// The name column takes no empty name: the old one stays.
			app.UI(delegate { List.ActivityToRow(a).Cells["Name"].Value = " "; });
			Assert.Equal(1, Count("Name = 'Invite others to Accomplice, and share activities and notes' AND Status = 1 AND Importance = " + (int)Controller.Importances.Want));
			Assert.True(app.CountInDatabase("SELECT COUNT(*) FROM AppLogEntries") > logs);
		}

		[Fact]
		public void FileShortcutAndUrlAreAttachedAsLinkedNotes()
		{
			Activity a = Sample("Invite others to Accomplice, and share activities and notes");
			int notes = app.UI(() => ((Controller.InheritedActivityBase)a.ActivityBase).GetNotes().Length);
			string file = Path.Combine(app.Root, "h15 plan.txt");
			File.WriteAllText(file, "plan");
			int attachments = app.CountInDatabase("SELECT COUNT(*) FROM NoteAttachments");
			app.UI(delegate
			{
				typeof(Activity).GetMethod("CreateAttachedNote", Any, null, new[] { typeof(string[]) }, null).Invoke(a, new object[] { new[] { file } });
				typeof(Activity).GetMethod("CreateAttachedNote", Any, null, new[] { typeof(string) }, null).Invoke(a, new object[] { "http://127.0.0.1/h15" });
			});
			app.Click("Force Save");
			Assert.Equal(attachments + 2, app.CountInDatabase("SELECT COUNT(*) FROM NoteAttachments"));
			Assert.Equal(1, app.CountInDatabase("SELECT COUNT(*) FROM NoteAttachments WHERE Address = '" + file + "'"));
			Assert.Equal(notes + 2, app.UI(() => ((Controller.InheritedActivityBase)a.ActivityBase).GetNotes().Length));
		}

		[Fact]
		public void DeleteDialogDeletesTheActivityAndItsLinkedNotes()
		{
			Activity a = Sample("Complete your registration process");
			app.UI(delegate { typeof(Activity).GetMethod("CreateAttachedNote", Any, null, new[] { typeof(string) }, null).Invoke(a, new object[] { "http://127.0.0.1/h15-delete" }); });
			app.Click("Force Save");
			int notes = app.CountInDatabase("SELECT COUNT(*) FROM Notes");
			int linked = app.UI(() => ((Controller.InheritedActivityBase)a.ActivityBase).GetNotes().Length);
			app.Answer = form =>
			{
				DeleteActivityDialog d = form as DeleteActivityDialog;
				if (d == null) return false;
				((global::Infragistics.Win.UltraWinEditors.UltraOptionSet)typeof(DeleteActivityDialog).GetField("optNotes", Any).GetValue(d)).Value = DeleteActivityDialog.LinkedNoteActions.Delete;
				((System.Windows.Forms.IButtonControl)typeof(DeleteActivityDialog).GetField("btnOK", Any).GetValue(d)).PerformClick();
				return true;
			};
			try { ListClick("Row_Delete", a); }
			finally { app.Answer = null; }
			Assert.Equal(0, Count("Name = 'Complete your registration process'"));
			Assert.Equal(notes - linked, app.CountInDatabase("SELECT COUNT(*) FROM Notes"));
		}
	}
}
