/*
 * Tests contacts, sharing and send/receive: the program acts as one user, and each test registers
 * a second account on the service and plays it through the service proxy returned by app.Server().
 * ShareWithOther makes a validated contact, shares a new activity with it, sends, and waits for
 * the message in the other account's mailbox. Answer rewrites that message into a reply coming
 * from the other account's copy and posts it, and CopyOf then finds that copy locally after
 * Send/Receive. Because delivery and processing happen asynchronously, results are awaited with
 * AppFixture.WaitFor rather than checked once.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Solnotec;
using Solnotec.AccompliceService;
using Infragistics.Win.UltraWinGrid;
using Xunit;
using static Tests.App.AppFixture;

namespace Tests.App
{
	/// <summary>
	/// Contacts, sharing and Send/Receive against the web service stand-in. The program is one user;
	/// the other user is a second account that the test registers and drives through the client's
	/// own SOAP proxy (Reference.cs): it reads its mailbox on the stand-in and answers with the
	/// program's own message, rewritten as coming from its copy of the activity.
	/// </summary>
	[Collection("App")]
	public class SharingJobsTests
	{
		/// <summary>
		/// The fixture is shared by the collection, so contacts and activities made here stay in
		/// the program for later tests.
		/// </summary>
		readonly AppFixture app;
		/// <summary>
		/// xUnit builds a new instance per test, so every test starts with the fixture online.
		/// </summary>
		public SharingJobsTests(AppFixture app) { this.app = app; app.Online(); }

		/// <summary>
		/// 32 hex digits without dashes, which the \w+ patterns in the regexes below match.
		/// </summary>
		static string Id() { return Guid.NewGuid().ToString("N"); }

		/// <summary>Registers another user with this e-mail; returns its public id.</summary>
		string Other(string email) { return app.Other(email, "Bob", "Birch", email.Split('@')[0]); }

		/// <summary>Shares a new activity with a new user and sends it; returns that user's id and the message it got.</summary>
		Tuple<string, string, Controller.InheritedActivity> ShareWithOther(string name)
		{
			// The address's local part is the activity name without spaces, so "Team tip" gives
			// "Teamtip", the name the tooltip test expects.
			string email = name.Replace(" ", "") + "@example.org";
			string bob = Other(email);
			Controller.InheritedContact contact = app.AddContact(email);
			// Validated shows the service knew the address, which sharing with it needs.
			Assert.Equal(Controller.ContactStatus.Validated, contact.Validated);
			Controller.InheritedActivity activity = app.NewActivity(name, contact);
			app.Click("Send/Receive");
			string message = null;
			// ?? keeps the first match so later polls do not query again; the wait ends once the
			// other account's mailbox holds a message naming the activity.
			AppFixture.WaitFor(() => (message = message ?? app.Mailbox(bob).FirstOrDefault(m => m.Contains(name))) != null);
			// Items are the other account's id, the message it got, and the local activity.
			return Tuple.Create(bob, message, activity);
		}

		/// <summary>
		/// The other user's answer to a message it got: its own copy of each activity (the given id,
		/// with the new name), its share accepted, sent back from it to the sender.
		/// </summary>
		void Answer(string bob, string message, string copyId, string name)
		{
			// The program's own public id, which becomes the receiver of the reply.
			string me = app.UI(() => Solnotec.App.Identity.PublicId);
			// The first activity Id in the message is the local activity's id; every occurrence of
			// it is replaced by the copy's id.
			string mine = Regex.Match(message, "<activity Id=\"(\\w+)\"").Groups[1].Value;
			// Swaps sender and receiver; the receiver replacement is anchored on clientVersion so
			// only the header's to attribute changes.
			string answer = message.Replace("from=\"" + me, "from=\"" + bob).Replace("to=\"" + bob + "\" clientVersion", "to=\"" + me + "\" clientVersion")
				.Replace(mine, copyId)
				.Replace("Acceptance=\"0\"", "Acceptance=\"3\"")
				.Replace("Modified=\"", "Modified=\"" + DateTime.Now.ToString("o") + "\" Was=\"");
			// The non-greedy match rewrites each Name element's CDATA separately, giving every
			// activity in the reply the new name.
			answer = Regex.Replace(answer, "<Name><!\\[CDATA\\[.*?\\]\\]></Name>", "<Name><![CDATA[" + name + "]]></Name>");
			// Singleline and the greedy .* collapse everything from the first opening tag to the
			// last closing tag into one empty element.
			answer = Regex.Replace(answer, "<activitiesRelations>.*</activitiesRelations>", "<activitiesRelations />", RegexOptions.Singleline);
			// Posted with the other account's id as sender, so it lands in the program's mailbox.
			app.Server().ClientOutboundMessage1(bob, bob, me, answer);
		}

		Controller.InheritedActivity CopyOf(string publicId)
		{
			// Returns null until a Send/Receive has brought the copy in, which the WaitFor calls
			// rely on.
			return app.UI(() => Solnotec.App.Controller.Activities.FindByPublicId(publicId));
		}

		[Fact]
		public void ContactsBookFindsAUserInvitesANonUserAndDeletesAContact()
		{
			// The account exists before it is added, so the contact is found rather than invited.
			Other("carl.contacts@example.org");
			// Baseline count; the checks below are relative to it.
			int contacts = app.CountInDatabase("SELECT COUNT(*) FROM Contacts");
			Assert.Equal(Controller.ContactStatus.Validated, app.AddContact("carl.contacts@example.org").Validated);
			// Adding the same address again must still return a contact.
			Assert.NotNull(app.AddContact("carl.contacts@example.org")); // already in the book: highlighted, not added twice

			// Only the invite form is filled in and confirmed; returning false leaves any other
			// form to the fixture.
			app.Answer = f =>
			{
				InviteForm invite = f as InviteForm;
				if (invite == null) return false;
				invite.FirstName = "Dora"; invite.LastName = "Doe"; invite.Alias = "dora";
				invite.DialogResult = DialogResult.OK;
				return true;
			};
			try { Assert.Equal(Controller.ContactStatus.Invited, app.AddContact("dora.invited@example.org").Validated); }
			finally { app.Answer = null; }
			NameValue[] found;
			// Looks the invited address up on the service with empty credentials.
			app.Server().FindUserByEmail2("", "", "dora.invited@example.org", false, null, null, null, out found);
			Assert.Equal(1, (int)found.First(v => v.name == "RegistrationStatus").val);
			app.Click("Force Save");
			// Two new rows: the found user and the invited one.
			Assert.Equal(contacts + 2, app.CountInDatabase("SELECT COUNT(*) FROM Contacts"));

			// The assignment evaluates to OK, so this confirms only DontShowDialogBox forms and
			// returns false for every other form.
			app.Answer = f => f is DontShowDialogBox && (f.DialogResult = DialogResult.OK) == DialogResult.OK;
			try
			{
				app.UI(delegate
				{
					ContactsBookCtl ctl = (ContactsBookCtl)Get(Solnotec.App.MainForm.ShowContacts(), "contactsBook");
					// The contact is selected in the book so the delete handler acts on it.
					ctl.HighlightContact(Contact("dora.invited@example.org"));
					Call(ctl, "btnDel_Click", null, EventArgs.Empty);
					Solnotec.App.MainForm.ShowContacts();
				});
			}
			finally { app.Answer = null; }
			app.Click("Force Save");
			// Only the found contact remains, one above the baseline.
			Assert.Equal(contacts + 1, app.CountInDatabase("SELECT COUNT(*) FROM Contacts"));
		}

		[Fact]
		public void TheInviteFormSavesAContactAlreadyInTheBook()
		{
			// The contacts book opens the invite form on one of its contacts, its own e-mail and alias filled in; OK keeps it.
			Other("edna.edit@example.org");
			Controller.InheritedContact contact = app.AddContact("edna.edit@example.org");
			// The closing handler is called directly, with no dialog loop; with OK set and a known
			// contact it must not cancel.
			Assert.False(app.UI(() =>
			{
				using (InviteForm f = new InviteForm())
				{
					f.Contact = contact;
					// DialogResult is OK, as if the user pressed OK.
					f.DialogResult = DialogResult.OK;
					System.ComponentModel.CancelEventArgs e = new System.ComponentModel.CancelEventArgs();
					Call(f, "InviteForm_Closing", f, e);
					return e.Cancel;
				}
			}));
		}

		[Fact]
		public void SharedActivityReachesTheOtherUserAndItsEditComesBack()
		{
			var shared = ShareWithOther("Shared with Bob");
			Assert.Contains("<activityShare", shared.Item2);
			string copy = Id();
			// The copy gets its own id and a new name, as if the other user had edited it.
			Answer(shared.Item1, shared.Item2, copy, "Bob's version");
			app.Click("Send/Receive");
			// Waits until Send/Receive has stored the copy locally.
			AppFixture.WaitFor(() => CopyOf(copy) != null);
			Assert.Equal("Bob's version", CopyOf(copy).Name);
			// Same ActivityBaseId, so the copy joined the shared base of the local activity.
			Assert.Equal(shared.Item3.ActivityBaseId, CopyOf(copy).ActivityBaseId);
			int waiting;
			string me = app.UI(() => Solnotec.App.Identity.PublicId);
			// After Send/Receive nothing may be left waiting in the program's own mailbox.
			app.Server().GetNMessages1(me, me, out waiting);
			Assert.Equal(0, waiting);
		}

		[Fact]
		public void TeamCellTipShowsTheAcceptedShare()
		{
			var shared = ShareWithOther("Team tip");
			Answer(shared.Item1, shared.Item2, Id(), "Team tip");
			app.Click("Send/Receive");
			ActivitiesList list = app.UI(() => Solnotec.App.MainForm.ActivitiesList);
			// The Team cell's tooltip is rebuilt on each poll until it shows the other user, by
			// alias, as Owner with an accepted share.
			AppFixture.WaitFor(() => app.UI(() => (string)Call(list, "GetTeamToolTip", list.ActivityToRow(shared.Item3).Cells["Team"])).Contains("Teamtip (Owner): Accepted"));
		}

		[Fact]
		public void AMemberInvitedByAddressIsNamedInMyCopy()
		{
			var shared = ShareWithOther("Invited by Bob");
			// Bob invites an address that has no account, as his program does, and adds it to his team.
			NameValue[][] invited;
			// The other user invites an address with no account, giving first and last names.
			app.Server().FindUsersByEmails2(shared.Item1, shared.Item1, new[] { "carol.invited@example.org" }, true, new[] { "Carol" }, new[] { "Cole" }, new[] { "" }, out invited);
			// The share element for the other user, taken whole from the message.
			string bobShare = Regex.Match(shared.Item2, "<activityShare [^>]*ContactId=\"" + shared.Item1 + "\"[^>]*/>").Value;
			// Cloned with a new Id and with ContactId set to the invited account's Id.
			string carolShare = Regex.Replace(bobShare, " Id=\"\\w+\"", " Id=\"" + Id() + "\"").Replace("ContactId=\"" + shared.Item1, "ContactId=\"" + Value(invited[0], "Id"));
			// The clone goes right after the original share in the reply.
			Answer(shared.Item1, shared.Item2.Replace(bobShare, bobShare + carolShare), Id(), "Invited by Bob");
			app.Click("Send/Receive");
			ActivitiesList list = app.UI(() => Solnotec.App.MainForm.ActivitiesList);
			// Waits until the tooltip names the invited member by first and last name.
			AppFixture.WaitFor(() => app.UI(() => (string)Call(list, "GetTeamToolTip", list.ActivityToRow(shared.Item3).Cells["Team"])).Contains("Carol Cole"));
		}

		[Fact]
		public void AnAddressAnotherUserInvitedIsNamedInMyContactsBook()
		{
			string alice = Other("alice.inviter@example.org");
			NameValue[][] invited;
			app.Server().FindUsersByEmails2(alice, alice, new[] { "cora.invited@example.org" }, true, new[] { "Cora" }, new[] { "Cole" }, new[] { "" }, out invited);
			// The contact's alias comes from the names the other user gave when inviting.
			Assert.Equal("Cora Cole", app.AddContact("cora.invited@example.org").Alias);
		}
			NameValue[] Find(string email)
		{
			NameValue[] found;
			// Empty credentials; callers check Length before reading values.
			app.Server().FindUserByEmail2("", "", email, false, null, null, null, out found);
			return found;
		}

		/// <summary>
		/// First throws InvalidOperationException when the name is absent.
		/// </summary>
		static object Value(NameValue[] values, string name) { return values.First(v => v.name == name).val; }

		[Fact]
		public void FirstRunRegistersTheUserWithTheService()
		{
			NameValue[] ann = Find("ann@example.org");
			// The service's record for the program's user has the program's own public id.
			Assert.Equal(app.UI(() => Solnotec.App.Identity.PublicId), Value(ann, "Id"));
			Assert.Equal(3, (int)Value(ann, "RegistrationStatus"));
		}

		[Fact]
		public void MyNewEmailAndNamesSavedTogetherBothReachTheService()
		{
			// Tools › Verify and Add E-mail(s)…: a new first name and a new address of mine, then Apply.
			app.UI(delegate
			{
				using (UserPreferencesFrm f = new UserPreferencesFrm())
				{
					f.Show();
					f.FirstName = "Annie";
					((TextBox)Get(Get(f, "contactInfoCtl"), "txtInput")).Text = "ann.second@example.org";
					// The new address is added through the contact info control, and Apply then
					// saves it together with the new first name without closing the window.
					Call(Get(f, "contactInfoCtl"), "btnAdd_Click", null, EventArgs.Empty);
					Call(f, "btnApply_Click", null, EventArgs.Empty);
				}
			});
			// Polls until the service knows the new address with the new first name, proving both
			// changes arrived.
			AppFixture.WaitFor(() => Find("ann.second@example.org").Length > 0 && (string)Value(Find("ann.second@example.org"), "First") == "Annie");
			Assert.Equal(app.UI(() => Solnotec.App.Identity.PublicId), Value(Find("ann.second@example.org"), "Id"));
			// Also waits until the local e-mail row is marked Verified.
			AppFixture.WaitFor(() => app.UI(() => Solnotec.App.Controller.Emails.Select("Email = 'ann.second@example.org' and Status = " + (int)Controller.EmailStatus.Verified).Length) == 1);
		}

		[Fact]
		public void FeedbackAndUsageStatisticsReachTheService()
		{
			string log = Path.Combine(app.Root, "server.log");
			app.Click("Send Feedback");
			app.UI(delegate
			{
				// The first open feedback form is the one the menu item just opened.
				UserFeedback feedback = Application.OpenForms.OfType<UserFeedback>().First();
				Call(feedback, "btnSendToServer_Click", null, EventArgs.Empty);
			});
			// The feedback call is in the server log right after sending.
			Assert.Contains("ClientFeedBack", File.ReadAllText(log));
			// Usage statistics arrive later, so the wait gets a longer limit.
			AppFixture.WaitFor(() => File.ReadAllText(log).Contains("AggregateData"), 30);
		}

		[Fact]
		public void AutosynchronizeReceivesWithoutSendReceive()
		{
			var shared = ShareWithOther("Autosynced with Bob");
			// The toolbar state button is checked, then its command is clicked; the Checker must
			// then report autosync on.
			app.UI(() => ((global::Infragistics.Win.UltraWinToolbars.StateButtonTool)((global::Infragistics.Win.UltraWinToolbars.UltraToolbarsManager)Get(app.Form, "mainAppToolbarsManager")).Tools["Autosynchronize"]).Checked = true);
			app.Click("Autosynchronize");
			try
			{
				Assert.True(Solnotec.App.Checker.AutoSync);
				string copy = Id();
				Answer(shared.Item1, shared.Item2, copy, "Bob's autosynced version");
				// No Send/Receive is clicked; the copy must arrive through autosync alone, within
				// a longer limit.
				AppFixture.WaitFor(() => CopyOf(copy) != null, 45);
			}
			finally
			{
				// Unchecked and clicked again so autosync is off for later tests.
				app.UI(() => ((global::Infragistics.Win.UltraWinToolbars.StateButtonTool)((global::Infragistics.Win.UltraWinToolbars.UltraToolbarsManager)Get(app.Form, "mainAppToolbarsManager")).Tools["Autosynchronize"]).Checked = false);
				app.Click("Autosynchronize");
			}
			Assert.False(Solnotec.App.Checker.AutoSync);
		}

		[Fact]
		public void WatchedActivityShowsTheOtherUsersChangeInUpdates()
		{
			var shared = ShareWithOther("Watched by Ann");
			// Watching the activity is what makes the other user's later changes appear in the
			// updates.
			app.UI(() => shared.Item3.IsWatched = true);
			string copy = Id();
			Answer(shared.Item1, shared.Item2, copy, "Bob's first version");
			app.Click("Send/Receive");
			AppFixture.WaitFor(() => CopyOf(copy) != null);
			// The same copy id with a new name, so this reply changes the existing copy instead of
			// making another.
			Answer(shared.Item1, shared.Item2, copy, "Bob's second version");
			app.Click("Send/Receive");
			// Waits for a Watch log entry about the copy.
			AppFixture.WaitFor(() => app.UI(() => Solnotec.App.Controller.AppLogEntries.Select("objectId = " + CopyOf(copy).Id + " and notificationCategory = "
				+ (int)Controller.NotificationCategory.Watch).Length) > 0);
			Assert.Equal("Bob's second version", CopyOf(copy).Name);
			// The dashboard's Watches button lists the change on the activity it was made to.
			Assert.Contains("Bob's second version", Updates("btnWatches_Click", "Activity Description"));
		}

		[Fact]
		public void SendReceiveIconIsDrawnInFullWhileMessagesWait()
		{
			Other("eve.waiting@example.org");
			// The activity is shared with a contact but not yet sent, so a message waits in the
			// outbox.
			app.NewActivity("Waiting to be sent", app.AddContact("eve.waiting@example.org"));
			// Reads the small appearance of the Send/Receive tool, which changes while messages
			// wait.
			Func<global::Infragistics.Win.Appearance> look = () => ((global::Infragistics.Win.UltraWinToolbars.UltraToolbarsManager)Get(app.Form, "mainAppToolbarsManager"))
				.Tools["Send/Receive"].SharedProps.AppearancesSmall.Appearance;
			// Waits for bold text, then checks the icon is fully opaque.
			AppFixture.WaitFor(() => app.UI(() => look().FontData.Bold == global::Infragistics.Win.DefaultableBoolean.True));
			Assert.Equal(global::Infragistics.Win.Alpha.Opaque, app.UI(() => look().ImageAlpha));
			// Sends the waiting message so it does not stay queued for later tests.
			app.Click("Send/Receive");
		}

		/// <summary>The updates list that a dashboard button (its Click handler) shows: the column's cells.</summary>
		object[] Updates(string click, string column)
		{
			return app.UI(delegate
			{
				// The dashboard's Click handler fills the updates list, which is read through the
				// main form's nested private fields.
				Call(Get(Solnotec.App.MainForm, "dashboard"), click, null, EventArgs.Empty);
				UltraGrid grid = (UltraGrid)Get(Get(Get(Solnotec.App.MainForm, "updatesContainer"), "updatesList"), "updatesGrid");
				// Returns the given column's cell values, one per row in grid order.
				return grid.Rows.Cast<UltraGridRow>().Select(r => r.Cells[column].Value).ToArray();
			});
		}

		[Fact]
		public void AMemberWhoLeavesIsDroppedFromMyActivityAndAlertsMe()
		{
			var shared = ShareWithOther("Left by Bob");
			// Both ids are needed for the hand-built share change below.
			string bob = shared.Item1, me = app.UI(() => Solnotec.App.Identity.PublicId);
			// Group 1 is the share's Id and group 2 its ActivityBaseId, both from the other user's
			// share in the sent message.
			Match share = Regex.Match(shared.Item2, "<activityShare Id=\"(\\w+)\" ActivityBaseId=\"(\\w+)\" ContactId=\"" + bob + "\"");
			// Bob removes himself in his team editor: his client tells the requestor with the share change it writes for that.
			app.Server().ClientOutboundMessage1(bob, bob, me, string.Format("<syncList messageType=\"Content\" from=\"{0}\" to=\"{1}\" clientVersion=\"{2}\">"
				+ "<activityBases /><activitiesShares /><shareChanges><shareChange Id=\"{3}\" ActivityBaseId=\"{4}\" SenderContact=\"{0}\" DestinationContact=\"{1}\" ActionType=\"{5}\""
				+ " RoleType=\"2\" Created=\"{6}\" Modified=\"{6}\" Acceptance=\"0\" ShareId=\"{7}\" /></shareChanges><activities /><activitiesRelations /><notes /><activitiesNotes /><syncs /></syncList>",
				bob, me, Regex.Match(shared.Item2, "clientVersion=\"([^\"]*)\"").Groups[1].Value, Id(), share.Groups[2].Value,
				(int)Controller.ShareChangeTypes.Deleted, DateTime.Now.ToString("o"), share.Groups[1].Value));
			app.Click("Send/Receive");
			// Waits until no share contact of the activity is the other user; a null list counts
			// as empty.
			AppFixture.WaitFor(() => app.UI(() => shared.Item3.GetUniqueShareContacts(false, false) ?? new Controller.InheritedContact[0]).All(c => c.PublicId != bob));
			// The dashboard counts the alert; its Alerts button lists it.
			AppFixture.WaitFor(() => app.UI(() => Solnotec.App.Controller.AppLogEntries.Select("notificationCategory = " + (int)Controller.NotificationCategory.Alert
				+ " and description like '%has stopped working on Left by Bob'").Length) == 1);
			// The Alerts button lists that alert in its Action column.
			Assert.Contains(Updates("btnAlerts_Click", "Action"), a => ("" + a).EndsWith("has stopped working on Left by Bob"));
		}
	}
}
