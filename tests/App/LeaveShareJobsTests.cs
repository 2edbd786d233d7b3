using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Solnotec;
using Xunit;

namespace Tests.App
{
	/// <summary>Leaving an activity another user shared with me; that user reads its mailbox through the client's SOAP proxy.</summary>
	[Collection("App")]
	public class LeaveShareJobsTests
	{
		readonly AppFixture app;
		public LeaveShareJobsTests(AppFixture app) { this.app = app; }

		[Fact]
		public void AcceptingThenLeavingAReceivedShareTellsTheRequestor()
		{
			app.Online();
			string email = "gus.leave@example.org", gus = app.Other(email, "Gus", "Gum", "gus"), me = app.UI(() => Solnotec.App.Identity.PublicId);
			app.NewActivity("Template of Gus's offer", app.AddContact(email));
			app.Click("Send/Receive");
			string message = null;
			AppFixture.WaitFor(() => (message = message ?? app.Mailbox(gus).FirstOrDefault(m => m.Contains("Template of Gus's offer"))) != null);
			// Gus's own offer: the same message with the two users swapped and fresh ids for its rows.
			var ids = new Dictionary<string, string> { { me, gus }, { gus, me } };
			string offer = Regex.Replace(message, "\"([0-9a-f]{32})\"", m => "\"" + (ids.ContainsKey(m.Groups[1].Value) ? ids[m.Groups[1].Value] : (ids[m.Groups[1].Value] = Guid.NewGuid().ToString("N"))) + "\"")
				.Replace("Template of Gus's offer", "Offered by Gus");
			app.Server().ClientOutboundMessage1(gus, gus, me, offer);
			app.Click("Send/Receive");
			AppFixture.WaitFor(() => app.UI(() => Solnotec.App.Controller.Activities.Cast<Controller.InheritedActivity>().Any(x => x.RowState != System.Data.DataRowState.Deleted && x.Name == "Offered by Gus" && x.Mine)));
			Controller.InheritedActivity mine = app.UI(() => Solnotec.App.Controller.Activities.Cast<Controller.InheritedActivity>().First(x => x.RowState != System.Data.DataRowState.Deleted && x.Name == "Offered by Gus" && x.Mine));
			// Share › Accept All Sharing Requests makes my copy mine to work on.
			Assert.True(app.UI(() => mine.Tentative));
			app.UI(() => Solnotec.App.MainForm.AcceptAllShareRequests(false, false));
			Assert.False(app.UI(() => mine.Tentative));
			app.UI(() => mine.Share(null));
			app.Click("Send/Receive");
			bool told = false;
			AppFixture.WaitFor(() => told = told || app.Mailbox(gus).Any(m => m.Contains("<shareChange ")));
		}
	}
}
