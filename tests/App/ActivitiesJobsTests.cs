using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinSchedule;
using Infragistics.Win.UltraWinToolbars;
using Solnotec;
using Xunit;
using static Tests.App.AppFixture;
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
		static UltraGrid Grid { get { return (UltraGrid)Get(List, "grid"); } }
		static UltraToolbarsManager Tools { get { return (UltraToolbarsManager)Get(List, "activitiesListToolbarsManager"); } }

		/// <summary>Clicks a tool of the list's toolbars; a row-menu key acts on the row of <paramref name="row"/>, as the context menu does.</summary>
		static void ListClick(string key, Activity row = null, string menu = null)
		{
			OnUI(delegate
			{
				ToolBase tool = menu == null ? Tools.Tools[key] : ((PopupMenuTool)Tools.Tools[menu]).Tools[key];
				if (row != null) ((PopupMenuTool)Tools.Tools["RowContextMenu"]).Tag = List.ActivityToRow(row);
				Call(List, "activitiesListToolbarsManager_ToolClick", Tools, new ToolClickEventArgs(tool, null));
			});
		}

		/// <summary>A new top-level activity of this name, made by the list's New tool.</summary>
		static Activity New(string name)
		{
			ListClick("New");
			return Named(OnUI(() => ActivitiesList.RowToActivity(Grid.ActiveRow)), name);
		}

		/// <summary>Names an activity in its cell, once the new row's editor is closed as Enter closes it.</summary>
		static Activity Named(Activity a, string name)
		{
			OnUI(delegate { Grid.PerformAction(UltraGridAction.ExitEditMode); List.ActivityToRow(a).Cells["Name"].Value = name; });
			return a;
		}

		/// <summary>Tools › Force Save, then a count of activities.</summary>
		int Count(string where)
		{
			app.Click("Force Save");
			return app.CountInDatabase("SELECT COUNT(*) FROM Activities WHERE " + where);
		}

		/// <summary>Answers the first dialog of this type, then clears the answer.</summary>
		void Answering<T>(Action<T> answer, Action job) where T : Form
		{
			app.Answer = form => { if (!(form is T)) return false; answer((T)form); return true; };
			try { job(); }
			finally { app.Answer = null; }
		}

		static void Press(Form form, string button) { ((IButtonControl)Get(form, button)).PerformClick(); }

		/// <summary>Clicks a choice of an option set as a user does, where the choice shows in the dialog.</summary>
		static void Choose(Form form, string options, string text)
		{
			Control set = (Control)Get(form, options);
			foreach (RadioButton choice in set.Controls)
				if (choice.Text == text && set.ClientRectangle.IntersectsWith(choice.Bounds)) choice.PerformClick();
		}

		/// <summary>Clicks a day of a month calendar where it is drawn.</summary>
		void ClickDay(MonthCalendar month, DateTime day)
		{
			for (int i = 0; i < month.Width * month.Height; i += 3)
			{
				Point p = new Point(i % month.Width, i / month.Width);
				MonthCalendar.HitTestInfo hit = OnUI(() => month.HitTest(p));
				if (hit.HitArea == MonthCalendar.HitArea.Date && hit.Time.Date == day) { app.LeftClick(month, new Rectangle(p, Size.Empty)); return; }
			}
			Assert.Fail("no " + day.ToShortDateString() + " in the calendar");
		}

		[Fact]
		public void NewSubPeerAndParentActivitiesAreSaved()
		{
			int activities = Count("1 = 1");
			Activity top = New("h15 top");
			Activity sub = OnUI(() => List.AddNew(top, Controller.RelativeActivityRelations.AsLastChild));
			ListClick("Row_AddPeer", sub);
			ListClick("Row_AddSuper", sub);
			Assert.Equal(activities + 4, Count("1 = 1"));
			Assert.Equal(2, OnUI(() => top.GetSubActivities().Length));
			Assert.Same(top, OnUI(() => sub.GetParentActivity().GetParentActivity()));
		}

		[Fact]
		public void StatusAndImportanceMenusAndNameEditsAreSavedAndLogged()
		{
			Activity a = New("h15 edit");
			int logs = app.CountInDatabase("SELECT COUNT(*) FROM AppLogEntries");
			OnUI(delegate { Tools.Toolbars["Status"].Tag = a; Tools.Toolbars["Importance"].Tag = a; });
			// Completed plays its sound.
			ListClick("Completed", null, "StatusSelector");
			ListClick("Want To Do", null, "ImportanceSelector");
			// The name column takes no empty name: the old one stays.
			OnUI(delegate { List.ActivityToRow(a).Cells["Name"].Value = " "; });
			Assert.Equal(1, Count("Name = 'h15 edit' AND Status = 1 AND Importance = " + (int)Controller.Importances.Want));
			Assert.True(app.CountInDatabase("SELECT COUNT(*) FROM AppLogEntries") > logs);
		}

		[Fact]
		public void SubActivitiesMenuSetsTheWholeSubtree()
		{
			Activity top = New("h15 subtree");
			Named(OnUI(() => List.AddNew(top, Controller.RelativeActivityRelations.AsLastChild)), "h15 subtree child");
			ListClick("Row_SubActivities_Importance_Should", top);
			ListClick("Row_SubActivities_Status_Completed", top);
			Assert.Equal(2, Count("Name LIKE 'h15 subtree%' AND Status = 1 AND Importance = " + (int)Controller.Importances.Should));
		}

		[Fact]
		public void OnAndOffMyPlateAndSnoozedActivitiesComeBack()
		{
			Activity a = New("h15 plate");
			ListClick("Row_OffMyPlate", a);
			Assert.Equal(1, Count("Name = 'h15 plate' AND OnMyPlate = 0"));
			ListClick("Row_OnMyPlate", a);
			Assert.Equal(1, Count("Name = 'h15 plate' AND OnMyPlate = 1"));
			// In the Snooze dialog the day after the proposed one is clicked in the calendar.
			DateTime day = DateTime.MinValue;
			Answering<Snooze>(d =>
			{
				day = d.GetOnMyPlateDate().Date.AddDays(1);
				ClickDay((MonthCalendar)Get(d, "ultraMonthViewSingle1"), day);
				Press(d, "btnSnooze");
			}, () => ListClick("Row_Snooze", a));
			Assert.Equal(1, Count("Name = 'h15 plate' AND OnMyPlate = 0 AND OnMyPlateDate = '" + day.ToString("yyyy-MM-dd") + "'"));
			// Snoozed until yesterday: Checker's timer puts it back on the plate.
			OnUI(() => Call(a, "SetSnooze", DateTime.Today.AddDays(-1)));
			OnUI(() => Call(Solnotec.App.Checker, "ompTimer_Tick", null, EventArgs.Empty));
			Assert.Equal(1, Count("Name = 'h15 plate' AND OnMyPlate = 1 AND OnMyPlateDate IS NULL"));
		}

		[Fact]
		public void SnoozedInTheDetailsPanelUntilADayPickedInItsDropDown()
		{
			DateTime shown = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 15).AddMonths(1);
			Activity snoozed = New("h29 snoozed"), a = New("h29 details snooze");
			OnUI(() => Call(snoozed, "SetSnooze", shown));
			ActivityDetailsPanel panel = OnUI(() => (ActivityDetailsPanel)Get(Get(Solnotec.App.MainForm, "activitiesListContainer"), "activityDetails"));
			OnUI(delegate { panel.Activity = snoozed; panel.Activity = a; });
			UltraCalendarCombo box = OnUI(() => (UltraCalendarCombo)Get(Get(panel, "detailsCore"), "datSnooze"));
			// Opening the drop-down leaves the box without a date; the day clicked in its month is the snooze date.
			app.LeftClick(box, OnUI(() => (Rectangle)Get(box, "drop_down_arrow_rect")));
			Assert.Null(OnUI(() => box.Value));
			ClickDay((MonthCalendar)OnUI(() => Get(box, "month_calendar")), shown.AddDays(1));
			Assert.Equal(1, Count("Name = 'h29 details snooze' AND OnMyPlate = 0 AND OnMyPlateDate = '" + shown.AddDays(1).ToString("yyyy-MM-dd") + "'"));
		}

		[Fact]
		public void ClickingOneOfTheNewActivitiesShowsItAloneInTheDetails()
		{
			New("h25 first");
			Activity second = New("h25 second");
			// New rows join the selection; a click on one of them leaves it the only one, and the details panel follows.
			app.LeftClick(Grid, OnUI(() => List.ActivityToRow(second).Cells["Name"].GetUIElement().Rect));
			OnUI(() => Solnotec.App.MainForm.ExitActivityEditing());
			Assert.Equal(new[] { second }, OnUI(() => Solnotec.App.MainForm.SelectedActivities));
			Assert.Same(second, OnUI(() => ((ActivityDetailsPanel)Get(Get(Solnotec.App.MainForm, "activitiesListContainer"), "activityDetails")).Activity));
		}

		[Fact]
		public void SnoozingPastTheDueDateAsksOnce()
		{
			Activity a = New("h24 past due");
			OnUI(delegate { a.DueDate = DateTime.Today; });
			int asked = 0;
			bool clicked = false;
			app.Answer = form =>
			{
				if (form is Snooze && !clicked)
				{
					// As a click on Snooze does: focus leaves the calendar for the button, once this answer returns.
					clicked = true;
					form.BeginInvoke((Action)(() => { form.ActiveControl = (Control)Get(form, "ultraMonthViewSingle1"); form.ActiveControl = (Control)Get(form, "btnSnooze"); }));
				}
				if (form.Text != "Snooze Date is after Due Date") return form is Snooze;
				form.DialogResult = ++asked == 1 ? DialogResult.OK : DialogResult.Cancel;
				return true;
			};
			try { ListClick("Row_Snooze", a); }
			finally { app.Answer = null; }
			Assert.Equal(1, asked);
			Assert.Equal(1, Count("Name = 'h24 past due' AND OnMyPlate = 0 AND OnMyPlateDate > DueDate"));
		}

		[Fact]
		public void DemotePromoteMakeRootAndDropReshapeTheOutline()
		{
			Activity first = New("h15 first");
			Activity second = New("h15 second");
			string parent = "Name = 'h15 second' AND Id IN (SELECT ActivityId FROM ActivitiesRelations WHERE ParentId ";
			ListClick("Row_Demote", second);
			Assert.Equal(1, Count(parent + "= " + OnUI(() => first.Id) + ")"));
			ListClick("Row_Promote", second);
			Assert.Equal(1, Count(parent + "IS NULL)"));
			ListClick("Row_Demote", second);
			ListClick("Row_MakeRoot", second);
			Assert.Equal(1, Count(parent + "IS NULL)"));
			// Dragging a row onto another drops it there as its last sub-activity.
			OnUI(() => first.DoDrop(new DataObject(second)));
			Assert.Equal(1, Count(parent + "= " + OnUI(() => first.Id) + ")"));
		}

		[Fact]
		public void FileShortcutAndUrlAreAttachedAsLinkedNotes()
		{
			Activity a = New("h15 attach");
			string file = Path.Combine(app.Root, "h15 plan.txt");
			File.WriteAllText(file, "plan");
			OnUI(delegate
			{
				typeof(Activity).GetMethod("CreateAttachedNote", Any, null, new[] { typeof(string[]) }, null).Invoke(a, new object[] { new[] { file } });
				typeof(Activity).GetMethod("CreateAttachedNote", Any, null, new[] { typeof(string) }, null).Invoke(a, new object[] { "http://127.0.0.1/h15" });
			});
			Count("1 = 1");
			Assert.Equal(2, app.CountInDatabase("SELECT COUNT(*) FROM NoteAttachments WHERE Address IN ('" + file + "', 'http://127.0.0.1/h15')"));
			Assert.Equal(2, OnUI(() => ((Controller.InheritedActivityBase)a.ActivityBase).GetNotes().Length));
		}

		[Fact]
		public void DeleteDialogDeletesTheActivityAndItsLinkedNotes()
		{
			Activity a = New("h15 delete");
			OnUI(delegate { typeof(Activity).GetMethod("CreateAttachedNote", Any, null, new[] { typeof(string) }, null).Invoke(a, new object[] { "http://127.0.0.1/h15-delete" }); });
			Count("1 = 1");
			int notes = app.CountInDatabase("SELECT COUNT(*) FROM Notes");
			Answering<DeleteActivityDialog>(d =>
			{
				Choose(d, "optNotes", "Delete notes");
				Press(d, "btnOK");
			}, () => ListClick("Row_Delete", a));
			Assert.Equal(0, Count("Name = 'h15 delete'"));
			Assert.Equal(notes - 1, app.CountInDatabase("SELECT COUNT(*) FROM Notes"));
		}

		[Fact]
		public void DeleteDialogKeepsTheSubActivitiesStatus()
		{
			Activity top = New("h31 keep");
			Activity sub = Named(OnUI(() => List.AddNew(top, Controller.RelativeActivityRelations.AsLastChild)), "h31 keep child");
			OnUI(delegate { sub.Status = (int)Controller.Statuses.Pending; });
			Answering<DeleteActivityDialog>(d => { Choose(d, "optSubActivities", "Keep current status"); Press(d, "btnOK"); }, () => ListClick("Row_Delete", top));
			Assert.Equal(1, Count("Name = 'h31 keep child' AND Status = " + (int)Controller.Statuses.Pending));
		}
	}
}
