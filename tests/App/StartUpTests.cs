/*
 * Checks what a first start leaves in a fresh profile: the user database file under the fixture's
 * root, loaded sample activities, the identity's alias, and an activities list placed on the main
 * window.
 */
using System.IO;
using Solnotec;
using Xunit;

namespace Tests.App
{
	[Collection("App")]
	public class StartUpTests
	{
		readonly AppFixture app;
		public StartUpTests(AppFixture app) { this.app = app; }

		[Fact]
		public void AFreshProfileGetsItsDatabaseTheSampleDataAndTheMainWindow()
		{
			Assert.True(File.Exists(Path.Combine(app.Root, "profile", "Default", "data", "userdata.fdb")));
			Assert.True(app.UI(() => Solnotec.App.Controller.Activities.Count > 0));
			Assert.Equal("ann", app.UI(() => Solnotec.App.Identity.Alias));
			Assert.True(app.UI(() => Solnotec.App.MainForm.ActivitiesList.Visible || Solnotec.App.MainForm.ActivitiesList.Parent != null));
		}
	}
}
