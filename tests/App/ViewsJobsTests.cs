/*
 * Exercises the main window's views and tools one job at a time. Most steps call event handlers
 * directly and reach controls through their member-name strings. Small helpers add an activity,
 * list the names the activities list filters in, and answer a message box by its button text. Each
 * test reads results back from the controls, the controller's tables, or the database after Force
 * Save. Tests that change window width, the minibar, the dashboard collapse or the welcome-screen
 * preference put them back in finally blocks, so later tests start from the same state.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinTree;
using Solnotec;
using Xunit;
using static Tests.App.AppFixture;

namespace Tests.App
{
	/// <summary>Jobs on views, lists, search, updates, import/export, print, the minibar and the welcome screen.</summary>
	[Collection("App")]
	public class ViewsJobsTests
	{
		readonly AppFixture app;
		public ViewsJobsTests(AppFixture app) { this.app = app; }

		/// <summary>
		/// Instance members of any visibility; Add uses it to reach the activity's okToAdd field.
		/// </summary>
		const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;

		/// <summary>Clicks the first button found of these texts in a message box.</summary>
		static Action<Form> Press(params string[] buttons)
		{
			return f =>
			{
				foreach (string button in buttons)
					foreach (Control c in f.Controls)
						if (c is Button && c.Text.Replace("&", "") == button) { ((Button)c).PerformClick(); return; }
				throw new Exception("no " + string.Join("/", buttons) + " button in " + f.Text);
			};
		}

		static MainForm Main { get { return Solnotec.App.MainForm; } }
		static ActivitiesList List { get { return Solnotec.App.MainForm.ActivitiesList; } }

		/// <summary>An activity added as the minibar adds it.</summary>
		static Controller.InheritedActivity Add(string name)
		{
			Controller.InheritedActivity activity = Solnotec.App.Controller.Activities.NewActivity(name);
			activity.GetType().GetField("okToAdd", Any).SetValue(activity, true);
			Call(Solnotec.App.Controller.Activities, "AddActivity", activity, true);
			return activity;
		}

		/// <summary>
		/// One name per activity the list filters in, so two activities of the same name show up
		/// twice.
		/// </summary>
		static string[] Shown()
		{
			return Array.ConvertAll(List.GetFilteredInActivities(), a => a.Name);
		}

		[Fact]
		public void SearchShowsMatchingActivitiesAndNotesInTheHelperPane()
		{
			app.Click("Search");
			// Each search sets the box text and passes Enter to its key handler. It returns three
			// numbers: activity hits, note hits, and 1 when the search panel is what the helper
			// pane shows, else 0.
			Func<string, int[]> search = text => app.UI(delegate
			{
				object dashboard = Get(Main, "dashboard");
				((Control)Get(dashboard, "cmbSearch")).Text = text;
				Call(dashboard, "cmbSearch_KeyDown", null, new KeyEventArgs(Keys.Enter));
				object panel = Get(dashboard, "searchPanel");
				return new[] { ((UltraTreeNode)Get(panel, "activitiesNode")).Nodes.Count, ((UltraTreeNode)Get(panel, "notesNode")).Nodes.Count,
					Main.ShownInHelper == panel ? 1 : 0 };
			});
			// The sample data has the activity and a note that names it.
			Assert.Equal(new[] { true, true, true }, Array.ConvertAll(search("Get started"), n => n > 0));
			// Text that matches nothing still brings the panel up, with both result nodes empty:
			// {0, 0, 1}.
			Assert.Equal(new[] { 0, 0, 1 }, search("h19 no such text"));
		}

		[Fact]
		public void ListsBuiltInTheManagerFilterTheActivitiesList()
		{
			app.Click("Manage Activities Filters");
			// The manager's tree names each list.
			Assert.Contains("Everything", app.UI(() => ((UltraTree)Get(Get(Get(Main, "dashboard"), "filterListsManager"), "tree")).Nodes.Cast<UltraTreeNode>().Select(n => n.Text).ToArray()));
			// Opens the builder through the manager's New... tool, sets the list name, loads a
			// Name filter into the builder's row and confirms with OK. The picker's text is
			// entered with Enter before OK.
			Func<string, string, bool> build = (name, text) =>
			{
				app.With<FilterListBuilder>(f =>
				{
					((TextBox)Get(f, "txtName")).Text = name;
					// The rows are kept in a Hashtable, and the filter goes into the row stored
					// under the empty-string key.
					object row = ((Hashtable)Get(Get(f, "filterListBuilderCtl"), "filterBuilders"))[""];
					Call(row, "LoadFilter", "Name");
					TextFilterPicker picker = (TextFilterPicker)((Control)Get(row, "pnlPicker")).Controls[0];
					((TextBox)Get(picker, "txtSearch")).Text = text;
					Call(picker, "txtSearch_KeyDown", null, new KeyEventArgs(Keys.Enter));
					Call(f, "btnOK_Click", null, EventArgs.Empty);
				}, () => app.UI(() => Tool(Get(Get(Main, "dashboard"), "filterListsManager"), "toolbarsManager", "New...")));
				return true;
			};
			// One list's text matches an activity added below; the other's matches nothing, so
			// applying them gives one row and none.
			build("h19 zebra list", "h19zebra");
			build("h19 empty list", "h19 nothing has this");
			// Force Save writes both lists out, so the database count can see them.
			app.Click("Force Save");
			Assert.Equal(2, app.CountInDatabase("SELECT COUNT(*) FROM FilterLists WHERE Name IN ('h19 zebra list', 'h19 empty list')"));

			Func<string, string[]> apply = name => app.UI(delegate
			{
				// Applied as a click on the list in the dashboard does.
				Call(Get(Get(Main, "dashboard"), "listsViewer"), "LoadFilterList", Solnotec.App.Controller.FilterLists.FindByName(name));
				return Shown();
			});
			// The matching activity is added only after the list was built and saved. The single
			// result then shows that the filter is evaluated when the list is applied.
			app.UI(() => Add("h19zebra one"));
			// Exactly one name comes back, so nothing else in the data matches the filter text.
			Assert.Equal(new[] { "h19zebra one" }, apply("h19 zebra list"));
			string[] none = apply("h19 empty list");
			Assert.Empty(none);
		}

		[Fact]
		public void ListToolbarResetsTheFilterAndFiltersInTheSelectedProject()
		{
			// Each count is taken right after its tool runs, so it shows that tool's effect on the
			// list alone.
			int[] counts = app.UI(delegate
			{
				Controller.InheritedFilterList everything = Solnotec.App.Controller.FilterLists.FindByName("Everything");
				Call(Get(Get(Main, "dashboard"), "listsViewer"), "LoadFilterList", everything);
				int all = Shown().Length;
				Tool(List, "activitiesListToolbarsManager", "UnFilter");
				int unfiltered = Shown().Length;
				Tool(List, "activitiesListToolbarsManager", "On My Plate");
				int onMyPlate = Shown().Length;
				Tool(List, "activitiesListToolbarsManager", "Due");
				int due = Shown().Length;
				// The sample project and its sub-activities.
				Controller.InheritedActivity project = (Controller.InheritedActivity)Solnotec.App.Controller.Activities.Select("Name = 'Get started with Accomplice'")[0];
				// The project is shown first, since the ProjectFilter tool filters within the
				// selected project.
				Call(Main, "ShowActivity", project);
				Tool(List, "activitiesListToolbarsManager", "ProjectFilter");
				// The last number counts the grid rows that GetFilteredIn accepts, rather than
				// using Shown(), so it can be compared with the descendant count.
				return new[] { all, unfiltered, onMyPlate, due, project.GetDescendants(true).Length, List.Grid.Rows.Cast<global::Infragistics.Win.UltraWinGrid.UltraGridRow>().Count(List.GetFilteredIn) };
			});
			// The list shows my own copies only (other members' copies come with shared activities).
			int defaults = app.UI(() => Solnotec.App.Controller.Activities.Select("(" + List.DefaultFilterManager.GetExpression() + ") AND Owner = " + Solnotec.App.Identity.Id).Length);
			// Everything may show more than the unfiltered list, never fewer.
			Assert.True(counts[0] >= counts[1]);
			Assert.Equal(new[] { defaults, defaults, defaults }, new[] { counts[1], counts[2], counts[3] });
			// The project's subtree is shown, and fewer than everything.
			Assert.True(counts[4] > 1 && counts[5] >= counts[4] && counts[5] < counts[0]);
		}

		[Fact]
		public void ListsAreEditedHiddenReorderedAndDeleted()
		{
			object viewer = app.UI(() => Get(Get(Main, "dashboard"), "listsViewer"));
			// The list is made straight through the controller, so the only dialog used is the one
			// for editing.
			Controller.InheritedFilterList list = app.UI(delegate
			{
				Controller.InheritedFilterList l = Solnotec.App.Controller.FilterLists.NewFilterList();
				l.Name = "h19 spare list";
				Solnotec.App.Controller.FilterLists.AddFilterList(l);
				return l;
			});
			// Calls the viewer's tool-click handler for one context-menu key. The list is put in
			// the ContextMenu tool's Tag first, for the handler to find.
			Action<string> context = key => app.UI(delegate
			{
				UltraToolbarsManager manager = (UltraToolbarsManager)Get(viewer, "toolbarsManager");
				manager.Tools["ContextMenu"].Tag = list;
				Call(viewer, "toolbarsManager_ToolClick", manager, new ToolClickEventArgs(manager.Tools[key], null));
			});
			// With takes the dialog's handler first and the action that opens the dialog second.
			app.With<FilterListBuilder>(f =>
			{
				((TextBox)Get(f, "txtName")).Text = "h19 renamed list";
				Call(f, "btnOK_Click", null, EventArgs.Empty);
			}, () => context("Edit..."));
			Assert.Equal("h19 renamed list", list.Name);

			UltraTree tree = app.UI(() => (UltraTree)Get(viewer, "treeLists"));
			// The node count before hiding is the baseline for both the hide and the show again.
			int nodes = app.UI(() => tree.Nodes.Count);
			// Hidden through the list's menu, right-clicked on its node: the menu acts on the list under the pointer.
			app.UI(delegate
			{
				UltraTreeNode node = tree.Nodes.Cast<UltraTreeNode>().First(n => n.Text == list.Name);
				node.EnsureVisible();
				// Two pixels in from the node's left edge and halfway down its height, turned into
				// screen coordinates.
				Cursor.Position = tree.PointToScreen(new System.Drawing.Point(node.Bounds.X + 2, node.Bounds.Y + node.Bounds.Height / 2));
				AppFixture.ContextMenuClick(tree, "Hide");
			});
			Assert.Equal(nodes - 1, app.UI(() => tree.Nodes.Count));
			// Shown again by a click on its check box in Tools › Manage Activities Lists.
			app.Click("Manage Activities Filters");
			app.UI(delegate
			{
				UltraTree manager = (UltraTree)Get(Get(Get(Main, "dashboard"), "filterListsManager"), "tree");
				UltraTreeNode node = manager.Nodes.Cast<UltraTreeNode>().First(n => n.Text == list.Name);
				node.EnsureVisible();
				// The click lands on the node's check indicator element, found among its UI
				// elements.
				app.LeftClick(manager, node.UIElement.GetDescendant(typeof(global::Infragistics.Win.CheckIndicatorUIElement)).Rect);
			});
			Assert.Equal(nodes, app.UI(() => tree.Nodes.Count));

			// MoveAfter with null is expected to put the list first in DisplayOrder, which the
			// next line checks.
			app.UI(() => Solnotec.App.Controller.FilterLists.MoveAfter(new[] { list }, null));
			Assert.Equal(list.Id, app.UI(() => ((Controller.InheritedFilterList)Solnotec.App.Controller.FilterLists.Select("", "DisplayOrder")[0]).Id));

			// Delete... asks for confirmation in a box captioned Delete List, which is answered
			// with OK.
			app.With(Press("OK"), () => context("Delete..."), "Delete List");
			app.Click("Force Save");
			// The pattern matches the renamed list, so zero means the delete reached the database
			// once saved.
			Assert.Equal(0, app.CountInDatabase("SELECT COUNT(*) FROM FilterLists WHERE Name LIKE 'h19 re%'"));
		}

		[Fact]
		public void ViewMenuSwitchesOutlineAndListAndExpandsAndCollapses()
		{
			// Counts the rows that are neither filtered out nor hidden, which is what collapsing
			// and expanding change.
			Func<int> visible = () => app.UI(delegate
			{
				int n = 0;
				foreach (global::Infragistics.Win.UltraWinGrid.UltraGridRow r in List.Grid.Rows)
					if (!r.IsFilteredOut && !r.Hidden) n++;
				return n;
			});
			app.Click("Indented Outline View");
			Assert.Equal(ActivitiesList.ViewTypes.Tree, app.UI(() => List.ViewType));
			app.Click("Collapse All Activities");
			int collapsed = visible();
			app.Click("Expand All Activities");
			Assert.True(visible() > collapsed);
			app.Click("List View");
			Assert.Equal(ActivitiesList.ViewTypes.List, app.UI(() => List.ViewType));
			// Ends in the outline view.
			app.Click("Indented Outline View");
		}

		[Fact]
		public void ChooseColumnsHidesAndShowsAColumn()
		{
			// Builds a dialog handler that sets the Date Due item's check to the given value and
			// presses OK. If no item has that text, nothing changes before OK.
			Func<bool, Action<ChooseColumns>> due = show => f =>
			{
				CheckedListBox columns = (CheckedListBox)Get(f, "lstColumns");
				for (int i = 0; i < columns.Items.Count; i++)
					if (columns.Items[i].ToString() == "Date Due") columns.SetItemChecked(i, show);
				((Button)Get(f, "btnOK")).PerformClick();
			};
			// As the grid shows it: no header of the column.
			Func<bool> hidden = () => app.UI(() => !List.Grid.DisplayLayout.UIElement.ChildElements.OfType<global::Infragistics.Win.UltraWinGrid.HeaderUIElement>()
				.Any(h => ((global::Infragistics.Win.UltraWinGrid.ColumnHeader)h.Header).Column.Key == "DueDate"));
			// The dialog calls the column Date Due, while the grid keys it DueDate.
			app.With(due(false), () => app.Click("Choose Activity Columns..."));
			Assert.True(hidden());
			app.With(due(true), () => app.Click("Choose Activity Columns..."));
			Assert.False(hidden());
		}

		[Fact]
		public void CollapseToDashboardAndExpandBack()
		{
			// The starting width is the reference both for the collapsed check and for the
			// restore.
			int width = app.UI(() => app.Form.Width);
			app.Click("ExpandCollapseToDashboard");
			Assert.True(app.UI(() => Main.IsCollapsedToDashboard && app.Form.Width < width));
			app.Click("ExpandCollapseToDashboard");
			Assert.False(app.UI(() => Main.IsCollapsedToDashboard));
			Assert.Equal(width, app.UI(() => app.Form.Width));
			// In a wider window the panes fill it: the list reaches its right edge, and nothing lies over the dashboard.
			Control list = (Control)Get(Main, "activitiesListContainer"), dashboard = (Control)Get(Main, "dashboard");
			app.UI(() => app.Form.Width = width + 100);
			try
			{
				Assert.Equal(app.UI(() => Main.ClientSize.Width), app.UI(() => Main.RectangleToClient(list.RectangleToScreen(list.ClientRectangle)).Right));
				// Point (30, 30) in the form's client area must hit the dashboard's grandparent
				// and no control laid over it.
				Assert.Same(dashboard.Parent.Parent, app.UI(() => Main.GetChildAtPoint(new System.Drawing.Point(30, 30), GetChildAtPointSkip.Invisible)));
			}
			finally { app.UI(() => app.Form.Width = width); }
		}

		[Fact]
		public void HoveringASharedActivityInTheDashboardShowsItBesideTheRow()
		{
			app.Online();
			app.Other("hal.hover@example.org", "Hal", "Hover", "hal");
			Controller.InheritedActivity a = app.NewActivity("h35 hovered", app.AddContact("hal.hover@example.org"));
			// ChangeOnMyPlate puts the activity in the narrow dashboard tree, whose node is looked
			// up below.
			app.UI(() => Call(a, "ChangeOnMyPlate"));
			app.Click("ExpandCollapseToDashboard");
			try
			{
				object narrow = Get(Get(Main, "dashboard"), "activitiesListNarrow");
				Control viewer = (Control)Get(narrow, "miniViewer");
				// As the hover timer does once the pointer rests on the row's text; leaving the row hides it.
				app.UI(() => Call(narrow, "ShowActivityInMiniViewer", a, ((UltraTree)Get(narrow, "treeActivities")).Nodes.Cast<UltraTreeNode>().First(n => Call(narrow, "NodeToActivity", n) == a).UIElement));
				// Checked in order: the viewer is visible, its group box shows the activity's
				// name, and its role label reads Lead.
				Assert.Equal(new[] { "True", "h35 hovered", "Lead" }, app.UI(() => new[] { viewer.Visible.ToString(), ((Control)Get(viewer, "groupBox")).Text, ((Control)Get(viewer, "lblRole")).Text }));
				app.UI(() => Call(narrow, "treeActivities_MouseLeaveElement", null, null));
				Assert.False(app.UI(() => viewer.Visible));
			}
			finally { app.Click("ExpandCollapseToDashboard"); }
		}

		[Fact]
		public void ExportCopiesTheShownActivitiesToTheClipboardAsTsv()
		{
			// Loads Everything first, so the number of exported rows can be compared with a known
			// shown set.
			string[] shown = app.UI(delegate
			{
				Call(Get(Get(Main, "dashboard"), "listsViewer"), "LoadFilterList", Solnotec.App.Controller.FilterLists.FindByName("Everything"));
				return Shown();
			});
			app.With<CopyActivitiesToClipboard>(f => ((Button)Get(f, "btnCopy")).PerformClick(), () => app.Click("Export Activities to Spreadsheet..."));
			// Carriage returns are dropped before splitting, so CRLF and LF line ends both give
			// one entry per line.
			string[] lines = app.UI(() => Clipboard.GetText()).Trim().Replace("\r", "").Split('\n');
			Assert.Contains("Description", lines[0].Split('\t'));
			// One header line plus one line per shown activity.
			Assert.Equal(shown.Length + 1, lines.Length);
			Assert.Contains(lines, l => l.Contains("Get started with Accomplice"));
		}

		[Fact]
		public void MinibarAddsAnActivityWithADroppedFileShowsTheMainWindowAndTurnsOff()
		{
			// The file lies under the fixture's root, so it goes away with the profile.
			string file = Path.Combine(app.Root, "h19 minibar.txt");
			File.WriteAllText(file, "dropped");
			QuickForm bar = app.UI(() => (QuickForm)Get(Main, "quickForm"));
			// Dropped down from the top edge, the bar shows its New Activity box whole.
			Assert.True(app.UI(delegate
			{
				bar.Expand();
				Control box = (Control)Get(bar, "txtDescription");
				Rectangle shown = box.RectangleToScreen(box.ClientRectangle);
				// Top >= 0 keeps the box on the screen, and Contains keeps it inside the bar's
				// client area.
				return shown.Top >= 0 && bar.RectangleToScreen(bar.ClientRectangle).Contains(shown);
			}));
			app.UI(delegate
			{
				Func<IDataObject, DragEventArgs> drop = data => new DragEventArgs(data, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy);
				// The file is dropped before the text. The asserts after Force Save expect the
				// text as the activity's name and a single note on it.
				Call(bar, "grpAll_DragDrop", null, drop(new DataObject(DataFormats.FileDrop, new[] { file })));
				Call(bar, "grpAll_DragDrop", null, drop(new DataObject("h19 minibar task")));
				Call(bar, "btnAdd_Click", null, EventArgs.Empty);
				Call(bar, "btnShowMain_Click", null, EventArgs.Empty);
			});
			// Force Save must come before the database count, or the new activity is not yet
			// written.
			app.Click("Force Save");
			Assert.Equal(1, app.CountInDatabase("SELECT COUNT(*) FROM Activities WHERE Name = 'h19 minibar task'"));
			// Exactly one note on the activity's base.
			Assert.True(app.UI(() => ((Controller.InheritedActivityBase)((Controller.InheritedActivity)Solnotec.App.Controller.Activities.Select("Name = 'h19 minibar task'")[0]).ActivityBase).GetNotes().Length) == 1);
			try
			{
				// Exit asks in a box captioned Disable Minibar, and OK turns the minibar off.
				app.With(Press("OK"), () => app.UI(() => Call(bar, "btnExit_Click", null, EventArgs.Empty)), "Disable Minibar");
				Assert.False(app.UI(() => Main.UseMiniBar || bar.Visible));
			}
			finally { app.UI(() => Main.UseMiniBar = true); }
		}

		[Fact]
		public void WelcomeScreenRemembersNotToShowAgain()
		{
			try
			{
				app.With<StartForm>(f =>
				{
					((global::Infragistics.Win.UltraWinEditors.UltraCheckEditor)Get(f, "chkShowScreen")).Checked = false;
					Call(f, "btnClose_Click", null, EventArgs.Empty);
				}, () => app.Click("Welcome Screen"));
				Assert.False(app.UI(() => Solnotec.App.Preferences.ShowWelcomeScreen));
			}
			finally { app.UI(() => Solnotec.App.Preferences.ShowWelcomeScreen = true); }
		}

		[Fact]
		public void SponsoredLinksShowNoAdsAndNoTrialIsGranted()
		{
			// The group is expanded and the test waits two seconds, so any ad loading has run
			// before the checks.
			app.UI(() => ((global::Infragistics.Win.Misc.UltraExpandableGroupBox)Get(Get(Main, "dashboard"), "grpAds")).Expanded = true);
			System.Threading.Thread.Sleep(2000);
			// Expected: ads disabled, the Free mode, and no ads held by the controller.
			Assert.Equal(new object[] { false, AdServer.ProModes.Free, 0 },
				app.UI(() => new object[] { Solnotec.App.AdServer.AdsEnabled, Solnotec.App.AdServer.ProMode, Solnotec.App.Controller.Ads.Count }));
		}
	}
}
