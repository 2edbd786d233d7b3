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

		/// <summary>A new top-level activity of this name, made as the list's New tool makes it.</summary>
		Activity New(string name)
		{
			return app.UI(delegate
			{
				Activity a = List.AddNew();
				a.Name = name;
				return a;
			});
		}

		int Count(string where)
		{
			app.Click("Force Save");
			return app.CountInDatabase("SELECT COUNT(*) FROM Activities WHERE " + where);
		}

		[Fact]
		public void StatusAndImportanceMenusAndNameEditsAreSavedAndLogged()
		{
			Activity a = New("h15 edit");
			int logs = app.CountInDatabase("SELECT COUNT(*) FROM AppLogEntries");
			app.UI(delegate { Tools.Toolbars["Status"].Tag = a; Tools.Toolbars["Importance"].Tag = a; });
			ListClick("Completed", null, "StatusSelector");
			ListClick("Want To Do", null, "ImportanceSelector");
			// The name column takes no empty name: the old one stays.
			app.UI(delegate { List.ActivityToRow(a).Cells["Name"].Value = " "; });
			Assert.Equal(1, Count("Name = 'h15 edit' AND Status = 1 AND Importance = " + (int)Controller.Importances.Want));
			Assert.True(app.CountInDatabase("SELECT COUNT(*) FROM AppLogEntries") > logs);
		}

		[Fact]
		public void OnAndOffMyPlateAndSnoozedActivitiesComeBack()
		{
			Activity a = New("h15 plate");
			ListClick("Row_OffMyPlate", a);
			Assert.Equal(1, Count("Name = 'h15 plate' AND OnMyPlate = 0"));
			ListClick("Row_OnMyPlate", a);
			Assert.Equal(1, Count("Name = 'h15 plate' AND OnMyPlate = 1"));
			app.Answer = form =>
			{
				if (!(form is Snooze)) return false;
				((System.Windows.Forms.IButtonControl)typeof(Snooze).GetField("btnSnooze", Any).GetValue(form)).PerformClick();
				return true;
			};
			try { ListClick("Row_Snooze", a); }
			finally { app.Answer = null; }
			Assert.Equal(1, Count("Name = 'h15 plate' AND OnMyPlate = 0 AND OnMyPlateDate IS NOT NULL"));
			// Snoozed until yesterday: Checker's timer puts it back on the plate.
			app.UI(delegate { typeof(Activity).GetMethod("SetSnooze", Any).Invoke(a, new object[] { DateTime.Today.AddDays(-1) }); });
			app.UI(delegate { typeof(Checker).GetMethod("ompTimer_Tick", Any).Invoke(Solnotec.App.Checker, new object[] { null, EventArgs.Empty }); });
			Assert.Equal(1, Count("Name = 'h15 plate' AND OnMyPlate = 1"));
		}

		[Fact]
		public void FileShortcutAndUrlAreAttachedAsLinkedNotes()
		{
			Activity a = New("h15 attach");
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
			Assert.Equal(2, app.UI(() => ((Controller.InheritedActivityBase)a.ActivityBase).GetNotes().Length));
		}

		[Fact]
		public void FindMovesToTheActivityWithTheText()
		{
			Activity a = New("h15 needle in the list");
			app.UI(delegate { ((ComboBoxTool)Tools.Tools["Text to find"]).Value = "NEEDLE in"; });
			ListClick("FindButton");
			Assert.Same(a, app.UI(() => ActivitiesList.RowToActivity(((UltraGrid)typeof(ActivitiesList).GetField("grid", Any).GetValue(List)).ActiveRow)));
		}

		[Fact]
		public void DeleteDialogDeletesTheActivityAndItsLinkedNotes()
		{
			Activity a = New("h15 delete");
			app.UI(delegate { typeof(Activity).GetMethod("CreateAttachedNote", Any, null, new[] { typeof(string) }, null).Invoke(a, new object[] { "http://127.0.0.1/h15-delete" }); });
			app.Click("Force Save");
			int notes = app.CountInDatabase("SELECT COUNT(*) FROM Notes");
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
			Assert.Equal(0, Count("Name = 'h15 delete'"));
			Assert.Equal(notes - 1, app.CountInDatabase("SELECT COUNT(*) FROM Notes"));
		}
	}
}
