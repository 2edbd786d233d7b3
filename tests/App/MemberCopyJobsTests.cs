using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using Infragistics.Win.UltraWinToolbars;
using Solnotec;
using Xunit;

namespace Tests.App
{
	/// <summary>Viewing another member's copy from the activities list; the other user answers through the client's SOAP proxy.</summary>
	[Collection("App")]
	public class MemberCopyJobsTests
	{
		const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Instance;
		readonly AppFixture app;
		public MemberCopyJobsTests(AppFixture app) { this.app = app; }

		/// <summary>Clicks a tool of the activities list's toolbars manager (its menus and row popup).</summary>
		void ListClick(string key)
		{
			app.UI(delegate
			{
				ActivitiesList list = Solnotec.App.MainForm.ActivitiesList;
				UltraToolbarsManager manager = (UltraToolbarsManager)typeof(ActivitiesList).GetField("activitiesListToolbarsManager", Any).GetValue(list);
				typeof(ActivitiesList).GetMethod("activitiesListToolbarsManager_ToolClick", Any).Invoke(list, new object[] { manager, new ToolClickEventArgs(manager.Tools[key], null) });
			});
		}

		[Fact]
		public void ContactsMenuShowsTheMembersCopyAndGoToMyVersionComesBack()
		{
			app.Online();
			string email = "fay.copy@example.org", fay = Guid.NewGuid().ToString("N"), copy = Guid.NewGuid().ToString("N");
			app.Server().RegisterUser3(fay, fay, new[] { email }, new[] { "" }, "Fay", "Fir", "fay", "1.0", "");
			Controller.InheritedActivity mine = app.UI(delegate
			{
				ContactsBookCtl book = (ContactsBookCtl)typeof(ContactsBookFrm).GetField("contactsBook", Any).GetValue(Solnotec.App.MainForm.ShowContacts());
				((System.Windows.Forms.TextBox)typeof(ContactsBookCtl).GetField("edEmail", Any).GetValue(book)).Text = email;
				typeof(ContactsBookCtl).GetMethod("btnAdd_Click", Any).Invoke(book, new object[] { null, EventArgs.Empty });
				book.FindForm().Hide();
				Controller.InheritedContact contact = Solnotec.App.Controller.Contacts.Cast<Controller.InheritedContact>().First(c => c.RowState != System.Data.DataRowState.Deleted && c.Email == email);
				Controller.InheritedActivity a = Solnotec.App.MainForm.ActivitiesList.AddNew();
				Solnotec.App.MainForm.ExitActivityEditing();
				a.Name = "Seen in Fay's copy";
				a.Share(new ArrayList { new Controller.ContactInRole(Solnotec.App.Identity.Contact, Controller.Roles.Lead), new Controller.ContactInRole(contact, Controller.Roles.Contributor) });
				return a;
			});
			app.Click("Send/Receive");
			string me = app.UI(() => Solnotec.App.Identity.PublicId), message = null;
			AppFixture.WaitFor(delegate
			{
				string[] messages, names;
				app.Server().GetAllInboundMessages1(fay, fay, out messages, out names);
				return (message = (messages ?? new string[0]).FirstOrDefault(m => m.Contains("Seen in Fay's copy"))) != null;
			});
			// Fay's copy comes back: the message rewritten as from her, with her copy's id and name.
			string answer = message.Replace("from=\"" + me, "from=\"" + fay).Replace("to=\"" + fay + "\" clientVersion", "to=\"" + me + "\" clientVersion")
				.Replace(Regex.Match(message, "<activity Id=\"(\\w+)\"").Groups[1].Value, copy).Replace("Acceptance=\"0\"", "Acceptance=\"3\"");
			answer = Regex.Replace(answer, "<Name><!\\[CDATA\\[.*?\\]\\]></Name>", "<Name><![CDATA[Fay's copy]]></Name>");
			app.Server().ClientOutboundMessage1(fay, fay, me, Regex.Replace(answer, "<activitiesRelation Id=\"\\w+\"(.*?)Owner=\"\\w+\"", "<activitiesRelation Id=\"" + Guid.NewGuid().ToString("N") + "\"$1Owner=\"" + fay + "\""));
			app.Click("Send/Receive");
			AppFixture.WaitFor(() => app.UI(() => Solnotec.App.Controller.Activities.FindByPublicId(copy)) != null);

			int owner = app.UI(() => Solnotec.App.Controller.Activities.FindByPublicId(copy).Owner);
			app.UI(() => typeof(ActivitiesList).GetMethod("EnsureShowAndActivate", Any, null, new[] { typeof(Controller.InheritedActivity) }, null).Invoke(Solnotec.App.MainForm.ActivitiesList, new object[] { mine }));
			ListClick("contact_" + owner);
			Assert.Equal(owner, app.UI(() => Solnotec.App.MainForm.ActivitiesList.Owner));
			Assert.NotNull(app.UI(() => Solnotec.App.MainForm.ActivitiesList.ActivityToRow(Solnotec.App.Controller.Activities.FindByPublicId(copy))));
			Assert.Null(app.UI(() => Solnotec.App.MainForm.ActivitiesList.ActivityToRow(mine)));
			app.UI(() => typeof(ActivitiesList).GetMethod("HandleRowContextMenu", Any).Invoke(Solnotec.App.MainForm.ActivitiesList,
				new object[] { Solnotec.App.MainForm.ActivitiesList.ActivityToRow(Solnotec.App.Controller.Activities.FindByPublicId(copy)), "Row_GoToMyVersion" }));
			Assert.Equal(app.UI(() => Solnotec.App.Identity.Id), app.UI(() => Solnotec.App.MainForm.ActivitiesList.Owner));
			Assert.NotNull(app.UI(() => Solnotec.App.MainForm.ActivitiesList.ActivityToRow(mine)));
		}
	}
}
