/*
 * Plays a second member, Fay, through the server proxy. An activity shared with her is sent, and
 * her copy is built from the outgoing message and sent back. The test then switches the activities
 * list to Fay's view and back to the user's own view with Go To My Version.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Solnotec;
using Xunit;
using static Tests.App.AppFixture;

namespace Tests.App
{
	/// <summary>Viewing another member's copy from the activities list; the other user answers through the client's SOAP proxy.</summary>
	[Collection("App")]
	public class MemberCopyJobsTests
	{
		readonly AppFixture app;
		public MemberCopyJobsTests(AppFixture app) { this.app = app; }

		[Fact]
		public void ContactsMenuShowsTheMembersCopyAndGoToMyVersionComesBack()
		{
			app.Online();
			string email = "fay.copy@example.org", fay = app.Other(email, "Fay", "Fir", "fay"), copy = Guid.NewGuid().ToString("N");
			Controller.InheritedActivity mine = app.NewActivity("Seen in Fay's copy", app.AddContact(email));
			app.Click("Send/Receive");
			string me = app.UI(() => Solnotec.App.Identity.PublicId), message = null;
			// Polls Fay's inbox on the server until a message naming the new activity arrives;
			// messages may be null when there are none.
			AppFixture.WaitFor(delegate
			{
				string[] messages, names;
				app.Server().GetAllInboundMessages1(fay, fay, out messages, out names);
				return (message = (messages ?? new string[0]).FirstOrDefault(m => m.Contains("Seen in Fay's copy"))) != null;
			});
			// Fay's copy comes back: the message rewritten as from her, with her copy's id and name.
			string answer = message.Replace("from=\"" + me, "from=\"" + fay).Replace("to=\"" + fay + "\" clientVersion", "to=\"" + me + "\" clientVersion")
				.Replace(Regex.Match(message, "<activity Id=\"(\\w+)\"").Groups[1].Value, copy).Replace("Acceptance=\"0\"", "Acceptance=\"3\"");
			// Every CDATA name is replaced, so the copy's name differs from the user's activity.
			answer = Regex.Replace(answer, "<Name><!\\[CDATA\\[.*?\\]\\]></Name>", "<Name><![CDATA[Fay's copy]]></Name>");
			// Each relation gets a fresh id and Fay as owner, so the relations are hers rather
			// than the user's.
			app.Server().ClientOutboundMessage1(fay, fay, me, Regex.Replace(answer, "<activitiesRelation Id=\"\\w+\"(.*?)Owner=\"\\w+\"", "<activitiesRelation Id=\"" + Guid.NewGuid().ToString("N") + "\"$1Owner=\"" + fay + "\""));
			app.Click("Send/Receive");
			// The second Send/Receive fetches the answer; this waits until the copy's public id is
			// found in the table.
			AppFixture.WaitFor(() => app.UI(() => Solnotec.App.Controller.Activities.FindByPublicId(copy)) != null);

			int owner = app.UI(() => Solnotec.App.Controller.Activities.FindByPublicId(copy).Owner);
			app.UI(() => Call(Solnotec.App.MainForm.ActivitiesList, "EnsureShowAndActivate", mine));
			// Picking the contact_ tool for the copy's owner switches the list to that member's
			// activities.
			app.UI(() => Tool(Solnotec.App.MainForm.ActivitiesList, "activitiesListToolbarsManager", "contact_" + owner));
			Assert.Equal(owner, app.UI(() => Solnotec.App.MainForm.ActivitiesList.Owner));
			Assert.NotNull(app.UI(() => Solnotec.App.MainForm.ActivitiesList.ActivityToRow(Solnotec.App.Controller.Activities.FindByPublicId(copy))));
			// In Fay's view the user's own activity has no row; after Go To My Version it has one
			// again.
			Assert.Null(app.UI(() => Solnotec.App.MainForm.ActivitiesList.ActivityToRow(mine)));
			app.UI(() => Call(Solnotec.App.MainForm.ActivitiesList, "HandleRowContextMenu",
				Solnotec.App.MainForm.ActivitiesList.ActivityToRow(Solnotec.App.Controller.Activities.FindByPublicId(copy)), "Row_GoToMyVersion"));
			Assert.Equal(app.UI(() => Solnotec.App.Identity.Id), app.UI(() => Solnotec.App.MainForm.ActivitiesList.Owner));
			Assert.NotNull(app.UI(() => Solnotec.App.MainForm.ActivitiesList.ActivityToRow(mine)));
		}
	}
}
