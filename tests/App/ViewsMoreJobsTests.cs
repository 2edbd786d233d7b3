using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;
using Solnotec;
using Xunit;

namespace Tests.App
{
	/// <summary>Jobs on updates, import from a spreadsheet and printing the activities list.</summary>
	[Collection("App")]
	public class ViewsMoreJobsTests
	{
		readonly AppFixture app;
		public ViewsMoreJobsTests(AppFixture app) { this.app = app; }

		const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;

		static object Get(object o, string name)
		{
			for (Type t = o.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, Any | BindingFlags.DeclaredOnly);
				if (f != null) return f.GetValue(o);
			}
			return o.GetType().GetProperty(name, Any).GetValue(o, null);
		}

		static object Call(object o, string name, params object[] args)
		{
			foreach (MethodInfo m in o.GetType().GetMethods(Any))
				if (m.Name == name && m.GetParameters().Length == args.Length)
					return m.Invoke(o, args);
			throw new MissingMethodException(o.GetType().Name, name);
		}

		/// <summary>Runs the job with answer answering each dialog it opens of type T (and this caption).</summary>
		void With<T>(Action<T> answer, Action job, string caption = null) where T : Form
		{
			Form[] before = app.UI(() => Application.OpenForms.Cast<Form>().ToArray());
			var answered = new System.Collections.Generic.List<Form>();
			Exception error = null;
			Func<Form, bool> handle = f =>
			{
				T t = f as T;
				if (t == null || (caption != null && f.Text != caption) || before.Contains(f)) return false;
				if (answered.Contains(f)) return true;
				answered.Add(f);
				try { answer(t); } catch (Exception e) { error = e; f.Close(); }
				return true;
			};
			Timer timer = app.UI(() => new Timer { Interval = 100 });
			timer.Tick += delegate { foreach (Form f in new ArrayList(Application.OpenForms)) handle(f); };
			app.UI(timer.Start);
			app.Answer = handle;
			try { job(); } finally { app.Answer = null; app.UI(timer.Dispose); }
			if (error != null) throw new Exception("answering " + typeof(T).Name, error);
			Assert.True(answered.Count > 0, "no " + typeof(T).Name + " was shown");
		}

		static MainForm Main { get { return Solnotec.App.MainForm; } }

		[Fact]
		public void WatchesShowChangesByAnotherMemberAndMarkAsReadReadsThem()
		{
			Controller.InheritedAppLogEntry[] entries = app.UI(delegate
			{
				Controller.InheritedActivity activity = Main.ActivitiesList.GetFilteredInActivities()[0];
				// Two changes by another member, as the communicator files them for a watched activity.
				return new[] { 1, 2 }.Select(i =>
				{
					Controller.InheritedAppLogEntry e = AppLog.OpenContainerEntry(AppLog.ObjectTypes.Activity, activity.Id, AppLog.UserActions.ChangeActivity,
						Solnotec.App.Identity.Id + 1000, null, "h19 change " + i);
					AppLog.CloseContainerEntry();
					e.NotificationType = (int)Controller.NotificationType.TheirActivityChange;
					e.NotificationCategory = (int)Controller.NotificationCategory.Watch;
					e.NotificationStatus = (int)Controller.NotificationStatus.Unread;
					return e;
				}).ToArray();
			});
			UpdatesList list = app.UI(() => (UpdatesList)Get(Get(Main, "updatesContainer"), "updatesList"));
			app.UI(delegate
			{
				Main.ShowUpdates();
				Call(list, "SetFilter", UpdatesList.UpdateFilter.All);
				Call(Get(Main, "dashboard"), "btnWatches_Click", null, EventArgs.Empty);
				UltraGrid grid = (UltraGrid)Get(list, "updatesGrid");
				// Selecting a row reads it (the first one selected); Mark as Read reads all selected.
				foreach (UltraGridRow r in grid.Selected.Rows.Cast<UltraGridRow>().ToArray()) r.Selected = false;
				foreach (var entry in entries) grid.Rows.Cast<UltraGridRow>().First(r => entry.Id.Equals(r.Cells["Id"].Value)).Selected = true;
				UltraToolbarsManager manager = (UltraToolbarsManager)Get(list, "ultraToolbarsManager1");
				Call(list, "ultraToolbarsManager1_ToolClick", manager, new ToolClickEventArgs(manager.Tools["Mark as Read"], null));
			});
			Assert.All(entries, e => Assert.Equal((int)Controller.NotificationStatus.Read, app.UI(() => e.NotificationStatus)));
		}

		[Fact]
		public void ImportFromSpreadsheetAddsTheGoodRowsAndListsTheBadOne()
		{
			int before = app.CountInDatabase("SELECT COUNT(*) FROM Activities WHERE Name LIKE 'h19b import%'");
			app.UI(() => Clipboard.SetText("Id\tDescription\tSubActivity Of\r\n1\th19b import one\t\r\n2\th19b import two\t1\r\n3\th19b import bad\t99\r\n"));
			string errors = null;
			With<Form>(f =>
			{
				if (f is ExcelImport)
				{
					ExcelImport x = (ExcelImport)f;
					// The user clicks Next, so it has the focus.
					((Control)Get(x, "btnNext")).Focus();
					Call(x, "btnNext_Click", null, EventArgs.Empty);
					Call(x, "btnNext_Click", null, EventArgs.Empty);
					Call(x, "btnAutoMap_Click", null, EventArgs.Empty);
					((Control)Get(x, "comboMappingSave")).Text = "h19b mapping";
					Call(x, "btnSaveMapping_Click", null, EventArgs.Empty);
					Call(x, "btnNext_Click", null, EventArgs.Empty);
					Call(x, "btnFinish_Click", null, EventArgs.Empty);
				}
				else if (f.Text == "Import From Spreadsheet") f.DialogResult = DialogResult.No;
				else { errors = errors ?? (string)Get(f, "msgbox_text"); f.Close(); }
			}, () => app.Click("Import Activities from Spreadsheet..."));
			app.Click("Force Save");
			Assert.Equal(before + 3, app.CountInDatabase("SELECT COUNT(*) FROM Activities WHERE Name LIKE 'h19b import%'"));
			Assert.Contains("parent Id='99' not found", errors);
			Assert.True(System.IO.File.Exists(System.IO.Path.Combine(Settings.ImportPath, "h19b mapping.xml")));
		}

		[Fact]
		public void PrintPreviewOpensAndClosesAndPrintWithNoPrinterSaysSo()
		{
			// With no printer the preview says so in an error box (OK), then it is closed.
			With<Form>(f =>
			{
				if (f is PrintPreviewDialog) f.Close();
				else if (f.Text == "Error") f.Controls.OfType<Button>().First(b => b.Text == "OK").PerformClick();
			}, () => app.Click("Print Preview..."));
			string said = null;
			// The print dialog is answered OK; with no printer the program says why it cancels.
			With<Form>(f =>
			{
				if (f.Text == "Print") f.Controls.OfType<Button>().First(b => b.Text == "OK").PerformClick();
				else if (f.Text == "Cancelling Print") { said = f.Text + ": " + Get(f, "msgbox_text"); f.Close(); }
				else said = said ?? "unexpected " + f.GetType().Name + " '" + f.Text + "'";
			}, () => app.Click("Print..."));
			Assert.Equal("Cancelling Print: No printers are installed.", said);
		}
	}
}
