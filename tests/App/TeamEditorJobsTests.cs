using System;
using System.Linq;
using System.Threading;
using Solnotec;
using Xunit;
using static Tests.App.AppFixture;

namespace Tests.App
{
	/// <summary>Sharing through the activities list's team editor; the other user reads its mailbox through the client's SOAP proxy.</summary>
	[Collection("App")]
	public class TeamEditorJobsTests
	{
		readonly AppFixture app;
		public TeamEditorJobsTests(AppFixture app) { this.app = app; }

		[Fact]
		public void TeamEditorSharesAnActivityWithAContact()
		{
			app.Online();
			string email = "erin.team@example.org", erin = Guid.NewGuid().ToString("N");
			app.Server().RegisterUser3(erin, erin, new[] { email }, new[] { "" }, "Erin", "Elm", "erin", "1.0", "");
			Controller.InheritedContact contact = app.AddContact(email);
			Controller.InheritedActivity activity = app.NewActivity("Shared in the team editor");
			app.UI(delegate
			{
				ActivitiesList list = Solnotec.App.MainForm.ActivitiesList;
				Call(list, "HandleRowContextMenu", list.ActivityToRow(activity), "Row_Share");
				TeamEditor editor = (TeamEditor)Get(list, "dropdownTeamEditor");
				Call(editor, "AddToTeam", (object)new[] { contact });
				Call(editor, "btnOK_Click", null, EventArgs.Empty);
			});
			// The Team cell shows the members' names.
			Assert.Equal("ann; erin;", app.UI(() => Solnotec.App.MainForm.ActivitiesList.ActivityToRow(activity).Cells["Team"].Text));
			// As after a restart, an empty Team cell is filled when its row is initialized.
			Assert.Equal("ann; erin;", app.UI(delegate
			{
				var row = Solnotec.App.MainForm.ActivitiesList.ActivityToRow(activity);
				row.Cells["Team"].Value = DBNull.Value;
				row.Refresh(global::Infragistics.Win.UltraWinGrid.RefreshRow.FireInitializeRow);
				return row.Cells["Team"].Text;
			}));
			app.Click("Send/Receive");
			AppFixture.WaitFor(delegate
			{
				string[] messages, names;
				app.Server().GetAllInboundMessages1(erin, erin, out messages, out names);
				return (messages ?? new string[0]).Any(m => m.Contains("Shared in the team editor") && m.Contains("<activityShare"));
			});
		}
	}
}
