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

		/// <summary>
		/// Another user's offer: my activity's share message sent back by that user, with the two users
		/// swapped and fresh ids for its rows, so that each of its shares names the other user as the
		/// sharer. Returns the other user's id once my copy, "Offered by {first}", is in.
		/// </summary>
		string ReceiveOffer(string email, string first, string last, out Func<Controller.InheritedActivity> offered)
		{
			app.Online();
			string other = app.Other(email, first, last, first.ToLower()), me = app.UI(() => Solnotec.App.Identity.PublicId);
			string template = "Template of " + first + "'s offer", name = "Offered by " + first;
			app.NewActivity(template, app.AddContact(email));
			app.Click("Send/Receive");
			string message = null;
			AppFixture.WaitFor(() => (message = message ?? app.Mailbox(other).FirstOrDefault(m => m.Contains(template))) != null);
			var ids = new Dictionary<string, string> { { me, other }, { other, me } };
			app.Server().ClientOutboundMessage1(other, other, me, Regex.Replace(message, "\"([0-9a-f]{32})\"", m => "\"" + (ids.ContainsKey(m.Groups[1].Value) ? ids[m.Groups[1].Value] : (ids[m.Groups[1].Value] = Guid.NewGuid().ToString("N"))) + "\"")
				.Replace(template, name));
			app.Click("Send/Receive");
			offered = () => Solnotec.App.Controller.Activities.Cast<Controller.InheritedActivity>().FirstOrDefault(x => x.RowState != System.Data.DataRowState.Deleted && x.Name == name && x.Mine);
			Func<Controller.InheritedActivity> copy = offered;
			AppFixture.WaitFor(() => app.UI(copy) != null);
			return other;
		}

		[Fact]
		public void AcceptingThenLeavingAReceivedShareTellsTheRequestor()
		{
			Func<Controller.InheritedActivity> offered;
			string gus = ReceiveOffer("gus.leave@example.org", "Gus", "Gum", out offered);
			Controller.InheritedActivity mine = app.UI(offered);
			// Share › Accept All Sharing Requests makes my copy mine to work on.
			Assert.True(app.UI(() => mine.Tentative));
			app.UI(() => Solnotec.App.MainForm.AcceptAllShareRequests(false, false));
			Assert.False(app.UI(() => mine.Tentative));
			app.UI(() => mine.Share(null));
			app.Click("Send/Receive");
			bool told = false;
			AppFixture.WaitFor(() => told = told || app.Mailbox(gus).Any(m => m.Contains("<shareChange ")));
		}

		[Fact]
		public void MyCopyOfAShareMarkedDeletedIsNoLongerShared()
		{
			Func<Controller.InheritedActivity> offered;
			ReceiveOffer("jo.deleted@example.org", "Jo", "Jay", out offered);
			// My copy's tip, once my share is marked deleted.
			Assert.StartsWith("This activity is no longer being shared with you.", app.UI(delegate
			{
				Controller.InheritedActivity mine = offered();
				foreach (Controller.InheritedActivitiesShare share in Solnotec.App.Controller.ActivitiesShares.GetSharesByBaseContact(mine.ActivityBaseId, Solnotec.App.Identity.Id))
					share.Acceptance = (int)Controller.Acceptances.Deleted;
				ActivitiesList list = Solnotec.App.MainForm.ActivitiesList;
				return (string)AppFixture.Call(list, "GetRowToolTip", list.ActivityToRow(mine));
			}));
		}

		[Fact]
		public void MergingTheContactWhoSharedKeepsMyShare()
		{
			Func<Controller.InheritedActivity> offered;
			ReceiveOffer("hal.merge@example.org", "Hal", "Hay", out offered);
			// Hal turns out to be another known user: his rows go to that contact, my share stays mine.
			app.Other("ivy.merge@example.org", "Ivy", "Ink", "ivy");
			Controller.InheritedContact ivy = app.AddContact("ivy.merge@example.org");
			app.UI(() => Solnotec.App.Controller.MergeContacts(ivy, AppFixture.Contact("hal.merge@example.org"), false));
			Controller.InheritedActivitiesShare[] mine = app.UI(() => Solnotec.App.Controller.ActivitiesShares.GetSharesByBaseContact(offered().ActivityBaseId, Solnotec.App.Identity.Id));
			Assert.Single(mine);
			Assert.Equal(ivy.Id, mine[0].Sharer);
		}
	}
}
