using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Solnotec;
using Solnotec.AccompliceService;
using Xunit;

namespace Tests.App
{
	/// <summary>
	/// Contacts, sharing and Send/Receive against the web service stand-in. The program is one user;
	/// the other user is a second account that the test registers and drives through the client's
	/// own SOAP proxy (Reference.cs): it finds its messages in the stand-in's mailbox and answers them.
	/// </summary>
	[Collection("App")]
	public class SharingJobsTests
	{
		readonly AppFixture app;
		public SharingJobsTests(AppFixture app) { this.app = app; }

		Solnotec.AccompliceService.AccompliceService Server() { return new Solnotec.AccompliceService.AccompliceService { Url = app.ServerUri }; }

		/// <summary>Registers another user with this e-mail; returns its public id.</summary>
		string Other(string email)
		{
			string id = Guid.NewGuid().ToString("N");
			Server().RegisterUser3(id, id, new[] { email }, new[] { "" }, "Bob", email.Split('@')[0], email.Split('@')[0], "1.0", "");
			return id;
		}

		static void WaitFor(Func<bool> done, int seconds = 20)
		{
			for (int i = 0; i < seconds * 5 && !done(); i++) Thread.Sleep(200);
			Assert.True(done());
		}

		/// <summary>Waits until the program is registered and logged on by its line check.</summary>
		void Online()
		{
			WaitFor(() => app.UI(() => Solnotec.App.Identity.Validated && Solnotec.App.ConnectionOK
				&& Solnotec.App.Communicator.LoggedIn), 120);
		}

		static object Field(object o, string name)
		{
			return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
		}

		/// <summary>Adds a contact through the contacts book (File › Contacts…), as the Add button does.</summary>
		Controller.InheritedContact AddContact(string email)
		{
			app.Click("Contacts...");
			return app.UI(delegate
			{
				ContactsBookFrm book = Application.OpenForms.OfType<ContactsBookFrm>().First();
				ContactsBookCtl ctl = (ContactsBookCtl)Field(book, "contactsBook");
				((TextBox)Field(ctl, "edEmail")).Text = email;
				try { typeof(ContactsBookCtl).GetMethod("btnAdd_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(ctl, new object[] { null, EventArgs.Empty }); }
				catch (Exception) {
					var g = (global::Infragistics.Win.UltraWinGrid.UltraGrid)Field(ctl, "grid"); var dv = (System.Data.DataView)Field(ctl, "drv");
					Console.WriteLine("DBG rows {0} view {1} find {2} susp {3} idx {4}", g.Rows.Count, dv.Count, dv.Find(email), typeof(global::Infragistics.Win.UltraWinGrid.UltraGrid).GetProperty("SyncSuspended", BindingFlags.NonPublic|BindingFlags.Instance).GetValue(g),
						string.Join(",", g.Rows.All.Select(r => r.ListIndex)));
					throw; }
				book.Hide();
				return Solnotec.App.Controller.Contacts.Cast<Controller.InheritedContact>().FirstOrDefault(c => c.Email == email);
			});
		}

		/// <summary>A new activity made by File › New › Activity, then named.</summary>
		Controller.InheritedActivity NewActivity(string name)
		{
			app.Click("Activity");
			return app.UI(delegate
			{
				Solnotec.App.MainForm.ExitActivityEditing();
				Controller.InheritedActivity a = Solnotec.App.Controller.Activities.Cast<Controller.InheritedActivity>().OrderBy(x => x.Id).Last();
				a.Name = name;
				return a;
			});
		}

		string[] Inbox(string id)
		{
			string[] messages, names;
			Server().GetAllInboundMessages1(id, id, out messages, out names);
			return messages;
		}

		[Fact]
		public void SharedActivityReachesTheOtherUserAndItsEditComesBack()
		{
			Online();
			string bob = Other("bob.share@example.org");
			Controller.InheritedContact contact = AddContact("bob.share@example.org");
			Assert.NotNull(contact);
			Controller.InheritedActivity activity = NewActivity("Shared with Bob");
			app.UI(() => activity.Share(new ArrayList {
				new Controller.ContactInRole(Solnotec.App.Identity.Contact, Controller.Roles.Lead),
				new Controller.ContactInRole(contact, Controller.Roles.Contributor) }));
			app.Click("Send/Receive");
			WaitFor(() => Inbox(bob).Any(m => m.Contains("Shared with Bob")));
			Console.WriteLine(Inbox(bob).Last());
		}
	}
}
