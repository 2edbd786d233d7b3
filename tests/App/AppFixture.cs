using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Solnotec;
using Xunit;

// The program's windows and its static App are shared, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests.App
{
	[CollectionDefinition("App")]
	public class AppCollection : ICollectionFixture<AppFixture> { }

	/// <summary>
	/// Starts the program as Main does (Form1 on its own UI thread) on a fresh profile, with the web
	/// service stand-in on a free port, answering the registration form as a user would.
	/// </summary>
	public class AppFixture : IDisposable
	{
		public readonly string Root = Path.Combine(Path.GetTempPath(), "app-" + Guid.NewGuid().ToString("N"));
		public readonly string ServerUri;
		public Form1 Form;
		readonly Process server;
		readonly Thread ui;

		public AppFixture()
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			ServerUri = "http://127.0.0.1:" + port + "/AccompliceService/UserService.asmx";
			Directory.CreateDirectory(Root);
			server = Process.Start(new ProcessStartInfo("mono", string.Format("\"{0}\" {1} \"{2}\"",
				Path.Combine(Path.GetDirectoryName(typeof(AppFixture).Assembly.Location), "AccompliceService.exe"), port, Path.Combine(Root, "server.xml"))) { UseShellExecute = false });

			// The stand-in Outlook is the default mail client, over a store of this profile's own.
			string mail = Path.Combine(Root, "registry", "LocalMachine", "software", "clients", "mail");
			Directory.CreateDirectory(Path.Combine(mail, "microsoft outlook"));
			File.WriteAllText(Path.Combine(mail, "values.xml"), "<values>\n<value name=\"\" type=\"string\">Microsoft Outlook</value>\n</values>\n");
			Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Root, "registry"));
			Environment.SetEnvironmentVariable("MAPI33_STORE", Path.Combine(Root, "mapi-store"));

			// Main takes the profile from its first argument, which a test runner does not give.
			typeof(Settings).GetField("appPath", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, Path.Combine(Root, "profile"));

			ManualResetEvent ready = new ManualResetEvent(false);
			MainForm.AfterInitialize += delegate { ready.Set(); };
			ui = new Thread(delegate()
			{
				System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 200 };
				timer.Tick += delegate { AnswerRegistration(timer); };
				timer.Start();
				Form = new Form1();
				Application.Run(Form);
			});
			ui.SetApartmentState(ApartmentState.STA);
			ui.IsBackground = true;
			ui.Start();
			Assert.True(ready.WaitOne(TimeSpan.FromMinutes(3)), "the program did not start");
			Assert.True(Solnotec.App.Initialized);
		}

		bool registered, refused, pressing;

		/// <summary>A test's own answer to a dialog, asked before the start-up answers close it; true when it answered.</summary>
		public Func<Form, bool> Answer;

		/// <summary>
		/// Answers the registration form, first with no name (its message is closed and the form stays open), then
		/// filled in; then closes the dialogs that start-up shows (welcome, notices).
		/// </summary>
		void AnswerRegistration(System.Windows.Forms.Timer timer)
		{
			foreach (Form open in new ArrayList(Application.OpenForms))
			{
				if (open.InvokeRequired) continue;
				if (registered && open.Visible && Answer != null && Answer(open)) continue;
				if ((registered || pressing) && open.Modal && open.Visible && !(open is Registration)) { open.Close(); continue; }
				Registration registration = open as Registration;
				if (registration == null || !registration.Visible || pressing) continue;
				if (refused)
				{
					registered = true;
					registration.FirstName = "Ann";
					registration.LastName = "Lee";
					registration.Alias = "ann";
					registration.Emails = new Hashtable { { "ann@example.org", Controller.EmailStatus.New } };
					registration.ServerURI = ServerUri;
				}
				refused = pressing = true;
				// Pressed after this answer returns, so that the message it shows is answered too.
				registration.BeginInvoke((Action)delegate
				{
					((Button)typeof(Registration).GetField("btnRegister", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(registration)).PerformClick();
					pressing = false;
				});
			}
		}

		/// <summary>Clicks the main window's menu or toolbar item of this key, as a user does.</summary>
		public void Click(string key)
		{
			UI(delegate
			{
				object manager = typeof(Form1).GetField("mainAppToolbarsManager", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form);
				global::Infragistics.Win.UltraWinToolbars.ToolBase tool = ((global::Infragistics.Win.UltraWinToolbars.UltraToolbarsManager)manager).Tools[key];
				typeof(Form1).GetMethod("mainAppToolbarsManager_ToolClick", BindingFlags.NonPublic | BindingFlags.Instance)
					.Invoke(Form, new object[] { manager, new global::Infragistics.Win.UltraWinToolbars.ToolClickEventArgs(tool, null) });
			});
		}

		/// <summary>The client's own SOAP proxy on the stand-in: the tests play the other users through it.</summary>
		public Solnotec.AccompliceService.AccompliceService Server() { return new Solnotec.AccompliceService.AccompliceService { Url = ServerUri }; }

		/// <summary>The other user takes its messages off the stand-in, as its own Send/Receive does.</summary>
		public string[] Mailbox(string id)
		{
			string[] messages, names;
			Server().GetAllInboundMessages1(id, id, out messages, out names);
			foreach (string name in names ?? new string[0]) Server().ConfirmMessageReception1(id, id, name);
			return messages ?? new string[0];
		}

		/// <summary>Waits until the program is registered and logged on by its line check.</summary>
		public void Online() { WaitFor(() => UI(() => Solnotec.App.Identity.Validated && Solnotec.App.ConnectionOK && Solnotec.App.Communicator.LoggedIn), 120); }

		public static void WaitFor(Func<bool> done, int seconds = 20)
		{
			for (int i = 0; i < seconds * 5 && !done(); i++) Thread.Sleep(200);
			Assert.True(done());
		}

		/// <summary>A count read from the profile's database by a connection of its own.</summary>
		public int CountInDatabase(string sql)
		{
			string cs = string.Format(System.Configuration.ConfigurationManager.AppSettings["localDatabaseConnectionString"], 1,
				Path.Combine(Root, "profile", "Default", "data", "userdata.fdb"));
			using (FirebirdSql.Data.FirebirdClient.FbConnection connection = new FirebirdSql.Data.FirebirdClient.FbConnection(cs))
			{
				connection.Open();
				return Convert.ToInt32(new FirebirdSql.Data.FirebirdClient.FbCommand(sql, connection).ExecuteScalar());
			}
		}

		/// <summary>Runs code on the program's UI thread, as its own events do (under Mono, Form1 does not report that it needs Invoke).</summary>
		public T UI<T>(Func<T> code) { return (T)Solnotec.App.MainForm.Invoke(code); }
		public void UI(Action code) { Solnotec.App.MainForm.Invoke(code); }

		/// <summary>Exits as File › Exit does: the window closes, and with it the application.</summary>
		public void Dispose()
		{
			// A slow exit ends the process after two seconds (MainForm's killer), which here would end the test run.
			typeof(MainForm).GetField("killInNsec", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Solnotec.App.MainForm, Timeout.Infinite);
			try { UI(delegate { Form.Close(); }); } catch { }
			ui.Join(TimeSpan.FromMinutes(1));
			try { server.Kill(); } catch { }
			// The windows' leftovers are finalized now, not while the runner unloads the tests.
			GC.Collect();
			GC.WaitForPendingFinalizers();
		}
	}
}
