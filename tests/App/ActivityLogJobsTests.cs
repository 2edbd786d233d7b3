/*
 * Drives the activity details panel on the UI thread. It makes a new activity, changes its
 * importance and then its status in the panel's combo boxes, and saves after each change. The
 * change log is read by reloading the log viewer's tree and collecting every node's text.
 */
using System;
using System.Collections.Generic;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTree;
using Solnotec;
using Xunit;
using static Tests.App.AppFixture;

namespace Tests.App
{
	/// <summary>The change log of an activity, shown in the activity details panel.</summary>
	[Collection("App")]
	public class ActivityLogJobsTests
	{
		readonly AppFixture app;
		public ActivityLogJobsTests(AppFixture app) { this.app = app; }

		/// <summary>
		/// Adds each node's text before its children's texts, walking the whole tree depth first.
		/// </summary>
		static void Texts(TreeNodesCollection nodes, List<string> texts)
		{
			foreach (UltraTreeNode node in nodes) { texts.Add(node.Text); Texts(node.Nodes, texts); }
		}

		[Fact]
		public void ImportanceAndStatusChangedInTheDetailsPanelShowInItsChangeLog()
		{
			ActivityDetailsPanel panel = app.UI(() => (ActivityDetailsPanel)Get(Get(Solnotec.App.MainForm, "activitiesListContainer"), "activityDetails"));
			// Reloads the tree on every call, so each read shows the log as saved so far.
			Func<List<string>> log = () => app.UI(delegate
			{
				object viewer = Get(panel, "logViewer");
				Call(viewer, "LoadTree");
				List<string> texts = new List<string>();
				Texts(((UltraTree)Get(viewer, "logTree")).Nodes, texts);
				return texts;
			});
			app.UI(delegate
			{
				Controller.InheritedActivity a = Solnotec.App.MainForm.ActivitiesList.AddNew();
				((UltraGrid)Get(Solnotec.App.MainForm.ActivitiesList, "grid")).PerformAction(UltraGridAction.ExitEditMode);
				a.Name = "h15b logged";
				// The log leaves out changes made in the first minute after an activity is created.
				a.Created = DateTime.Now.AddMinutes(-2);
				panel.Activity = a;
			});
			app.Click("Force Save");
			// Before the combo box is set, no entry mentions Must, so the later match can only
			// come from that change.
			Assert.DoesNotContain(log(), t => t.Contains("Importance is now Must"));
			app.UI(delegate { ((UltraComboEditor)Get(Get(panel, "detailsCore"), "cmbImportance")).Value = (int)Controller.Importances.Must; });
			app.Click("Force Save");
			Assert.Contains(log(), t => t.Contains("Importance is now Must"));
			app.UI(delegate { ((UltraComboEditor)Get(Get(panel, "detailsCore"), "cmbStatus")).Value = (int)Controller.Statuses.Completed; });
			app.Click("Force Save");
			Assert.Contains(log(), t => t.Contains("Status is now Completed"));
		}
	}
}
