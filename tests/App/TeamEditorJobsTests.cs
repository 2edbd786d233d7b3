using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Solnotec;
using Xunit;

namespace Tests.App
{
	/// <summary>Sharing through the activities list's team editor; the other user reads its mailbox through the client's SOAP proxy.</summary>
	[Collection("App")]
	public class TeamEditorJobsTests
	{
		const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Instance;
		readonly AppFixture app;
		public TeamEditorJobsTests(AppFixture app) { this.app = app; }

		[Fact]
		public void TeamEditorSharesAnActivityWithAContact()
		{
			app.Online();
			string email = "erin.team@example.org", erin = Guid.NewGuid().ToString("N");
			app.Server().RegisterUser3(erin, erin, new[] { email }, new[] { "" }, "Erin", "Elm", "erin", "1.0", "");
			app.UI(delegate
			{
				ContactsBookCtl book = (ContactsBookCtl)typeof(ContactsBookFrm).GetField("contactsBook", Any).GetValue(Solnotec.App.MainForm.ShowContacts());
				((TextBox)typeof(ContactsBookCtl).GetField("edEmail", Any).GetValue(book)).Text = email;
				typeof(ContactsBookCtl).GetMethod("btnAdd_Click", Any).Invoke(book, new object[] { null, EventArgs.Empty });
				book.FindForm().Hide();
			});
			ActivitiesList list = app.UI(() => Solnotec.App.MainForm.ActivitiesList);
			Controller.InheritedActivity shared = app.UI(delegate
			{
				Controller.InheritedActivity activity = list.AddNew();
				Solnotec.App.MainForm.ExitActivityEditing();
				activity.Name = "Shared in the team editor";
				typeof(ActivitiesList).GetMethod("HandleRowContextMenu", Any).Invoke(list, new object[] { list.ActivityToRow(activity), "Row_Share" });
				TeamEditor editor = (TeamEditor)typeof(ActivitiesList).GetField("dropdownTeamEditor", Any).GetValue(list);
				Controller.InheritedContact contact = Solnotec.App.Controller.Contacts.Cast<Controller.InheritedContact>().First(c => c.RowState != System.Data.DataRowState.Deleted && c.Email == email);
				typeof(TeamEditor).GetMethod("AddToTeam", Any).Invoke(editor, new object[] { new[] { contact } });
				typeof(TeamEditor).GetMethod("btnOK_Click", Any).Invoke(editor, new object[] { null, EventArgs.Empty });
				return activity;
			});
			// The Team cell shows the members' names.
			Assert.Equal("ann; erin;", app.UI(() => list.ActivityToRow(shared).Cells["Team"].Text));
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
