using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Solnotec;
using Xunit;
using static Tests.App.AppFixture;

namespace Tests.App
{
	/// <summary>Jobs on updates, import from a spreadsheet and printing the activities list.</summary>
	[Collection("App")]
	public class ViewsMoreJobsTests
	{
		readonly AppFixture app;
		public ViewsMoreJobsTests(AppFixture app) { this.app = app; }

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
				// The group strip's buttons lie above the headers.
				Assert.True(grid.Top + grid.DisplayLayout.UIElement.ChildElements.OfType<HeaderUIElement>().Min(h => h.Rect.Top) >= ((Control)Get(list, "chkAll")).Bottom);
				// Selecting a row reads it (the first one selected); Mark as Read reads all selected.
				foreach (UltraGridRow r in grid.Selected.Rows.Cast<UltraGridRow>().ToArray()) r.Selected = false;
				foreach (var entry in entries) grid.Rows.Cast<UltraGridRow>().First(r => entry.Id.Equals(r.Cells["Id"].Value)).Selected = true;
				AppFixture.ContextMenuClick(grid, "Mark as Read");
			});
			Assert.All(entries, e => Assert.Equal((int)Controller.NotificationStatus.Read, app.UI(() => e.NotificationStatus)));
		}

		[Fact]
		public void AnUpdateWithNoSenderIsListedWithAnEmptyFrom()
		{
			UpdatesList list = app.UI(() => (UpdatesList)Get(Get(Main, "updatesContainer"), "updatesList"));
			Assert.Equal("", app.UI(delegate
			{
				Main.ShowUpdates();
				Call(list, "SetFilter", UpdatesList.UpdateFilter.Updates);
				// An entry stored with no contact, as the database allows.
				Controller.InheritedAppLogEntry e = AppLog.OpenContainerEntry(AppLog.ObjectTypes.Activity, Main.ActivitiesList.GetFilteredInActivities()[0].Id,
					AppLog.UserActions.ChangeActivity, Solnotec.App.Identity.Id, null, "no sender");
				AppLog.CloseContainerEntry();
				e["ContactId"] = DBNull.Value;
				e.NotificationType = (int)Controller.NotificationType.TheirActivityChange;
				e.NotificationStatus = (int)Controller.NotificationStatus.Read;
				e.NotificationCategory = (int)Controller.NotificationCategory.Update;
				UltraGrid grid = (UltraGrid)Get(list, "updatesGrid");
				UltraGridRow row = grid.Rows.Cast<UltraGridRow>().First(r => e.Id.Equals(r.Cells["Id"].Value));
				row.Refresh(RefreshRow.FireInitializeRow);
				return row.Cells["From"].Text;
			}));
		}

		[Fact]
		public void ImportFromSpreadsheetAddsTheGoodRowsAndListsTheBadOne()
		{
			int before = app.CountInDatabase("SELECT COUNT(*) FROM Activities WHERE Name LIKE 'h19b import%'");
			app.UI(() => Clipboard.SetText("Id\tDescription\tSubActivity Of\r\n1\th19b import one\t\r\n2\th19b import two\t1\r\n3\th19b import bad\t99\r\n"));
			string errors = null;
			app.With<Form>(f =>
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
		public void PrintPreviewShowsThePagesThatPrintWritesToThePdfPrinter()
		{
			// The list's rows as it shows them (a long name is cut at its column's edge).
			string[] rows = app.UI(() => ((IEnumerable)Call(Get(Main.ActivitiesList, "grid"), "DisplayRows")).Cast<UltraGridRow>()
				.Select(r => Words(r.Cells["Name"].Text)).Select(n => n.Substring(0, Math.Min(16, n.Length))).ToArray());
			System.Drawing.Printing.PreviewPageInfo[] pages = null;
			bool inked = false;
			app.With<PrintPreviewDialog>(f =>
			{
				if (Get(f.PrintPreviewControl, "page_infos") == null) Call(f.PrintPreviewControl, "GeneratePreview");
				pages = (System.Drawing.Printing.PreviewPageInfo[])Get(f.PrintPreviewControl, "page_infos");
				// The first page is drawn on: a 3-pixel grid of it has dark points.
				System.Drawing.Bitmap first = (System.Drawing.Bitmap)pages[0].Image;
				inked = Enumerable.Range(0, first.Width * first.Height / 9).Any(i => first.GetPixel(i % (first.Width / 3) * 3, i / (first.Width / 3) * 3 % first.Height).GetBrightness() < 0.5f);
				f.Close();
			}, () => app.Click("Print Preview..."));
			Assert.True(inked);

			// The print dialog is answered OK; the PDF printer writes the job under the user's PDF folder (cups-pdf.conf: Out ${HOME}/PDF).
			// Mono's status window ("Printing") comes and goes by itself while the job is sent.
			DateTime start = DateTime.Now;
			string said = null, printed = "", folder = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PDF");
			app.With<Form>(f =>
			{
				if (f.Text == "Print") f.Controls.OfType<Button>().First(b => b.Text == "OK").PerformClick();
				else if (f.Text != "Printing") { said = f.GetType().Name + " '" + f.Text + "'"; f.Close(); }
			}, () => app.Click("Print..."));
			Assert.Null(said);
			WaitFor(() => (printed = Printed(folder, start)).Contains("Page " + pages.Length), 60);
			// pdftotext ends each page with a form feed.
			Assert.Equal(pages.Length, printed.Split('\f').Length - 1);
			Assert.All(rows, r => Assert.Contains(r, Words(printed)));
		}

		static string Words(string text) { return System.Text.RegularExpressions.Regex.Replace(text, "\\s+", " "); }

		/// <summary>The text of the newest PDF written to the folder since then ("" while there is none).</summary>
		static string Printed(string folder, DateTime since)
		{
			string pdf = System.IO.Directory.Exists(folder) ? System.IO.Directory.GetFiles(folder, "*.pdf").Where(f => System.IO.File.GetLastWriteTime(f) >= since)
				.OrderBy(System.IO.File.GetLastWriteTime).LastOrDefault() : null;
			if (pdf == null) return "";
			using (var text = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("pdftotext", "-layout \"" + pdf + "\" -") { UseShellExecute = false, RedirectStandardOutput = true }))
				return text.StandardOutput.ReadToEnd();
		}
	}
}
