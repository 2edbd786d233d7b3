using System;
using System.Collections.Generic;
using System.Reflection;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTree;
using Solnotec;
using Xunit;

namespace Tests.App
{
	/// <summary>The change log of an activity, shown in the activity details panel.</summary>
	[Collection("App")]
	public class ActivityLogJobsTests
	{
		const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
		readonly AppFixture app;
		public ActivityLogJobsTests(AppFixture app) { this.app = app; }

		static object Field(object o, string name) { return o.GetType().GetField(name, Any).GetValue(o); }

		static void Texts(TreeNodesCollection nodes, List<string> texts)
		{
			foreach (UltraTreeNode node in nodes) { texts.Add(node.Text); Texts(node.Nodes, texts); }
		}

		[Fact]
		public void ImportanceChangedInTheDetailsPanelShowsInItsChangeLog()
		{
			ActivityDetailsPanel panel = app.UI(() => (ActivityDetailsPanel)Field(Field(Solnotec.App.MainForm, "activitiesListContainer"), "activityDetails"));
			Func<List<string>> log = () => app.UI(delegate
			{
				object viewer = Field(panel, "logViewer");
				viewer.GetType().GetMethod("LoadTree", Any).Invoke(viewer, null);
				List<string> texts = new List<string>();
				Texts(((UltraTree)Field(viewer, "logTree")).Nodes, texts);
				return texts;
			});
			app.UI(delegate
			{
				Controller.InheritedActivity a = Solnotec.App.MainForm.ActivitiesList.AddNew();
				((UltraGrid)Field(Solnotec.App.MainForm.ActivitiesList, "grid")).PerformAction(UltraGridAction.ExitEditMode);
				a.Name = "h15b logged";
				// The log leaves out changes made in the first minute after an activity is created.
				a.Created = DateTime.Now.AddMinutes(-2);
				panel.Activity = a;
			});
			app.Click("Force Save");
			Assert.DoesNotContain(log(), t => t.Contains("Importance is now Must"));
			app.UI(delegate { ((UltraComboEditor)Field(Field(panel, "detailsCore"), "cmbImportance")).Value = (int)Controller.Importances.Must; });
			app.Click("Force Save");
			Assert.Contains(log(), t => t.Contains("Importance is now Must"));
		}
	}
}
