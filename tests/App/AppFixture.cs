using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Solnotec;
using Xunit;

// The program's windows and its static App are shared, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: Tests.App.ClosesItsWindows]

namespace Tests.App
{
	[CollectionDefinition("App")]
	public class AppCollection : ICollectionFixture<AppFixture> { }

	/// <summary>Each test closes the windows it opened and left shown, as a user closes them (a dialog that holds the program ends).</summary>
	public class ClosesItsWindowsAttribute : Xunit.Sdk.BeforeAfterTestAttribute
	{
		static Form[] before = new Form[0];

		static Form[] Shown()
		{
			if (Solnotec.App.MainForm == null || !Solnotec.App.MainForm.IsHandleCreated) return new Form[0]; // the program does not run
			return AppFixture.OnUI(() => Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToArray());
		}

		public override void Before(MethodInfo test) { before = Shown(); }

		public override void After(MethodInfo test) { foreach (Form f in Shown().Except(before).Reverse()) AppFixture.OnUI(f.Close); }
	}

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
			Exception failed = null;
			ui = new Thread(delegate()
			{
				// A start that fails (say, with no display) fails this class's tests, not the whole run.
				try
				{
					System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 200 };
					timer.Tick += delegate { AnswerRegistration(timer); };
					timer.Start();
					Form = new Form1();
					Application.Run(Form);
				}
				catch (Exception e) when (!ready.WaitOne(0)) { failed = e; ready.Set(); }
			});
			ui.SetApartmentState(ApartmentState.STA);
			ui.IsBackground = true;
			ui.Start();
			bool started = ready.WaitOne(TimeSpan.FromMinutes(3)) && failed == null;
			if (!started) server.Kill();
			Assert.True(started, "the program did not start " + failed);
			Assert.True(Solnotec.App.Initialized);
		}

		bool registered, refused, pressing;

		/// <summary>A test's own answer to a dialog, asked before the start-up answers close it; true when it answered.</summary>
		public Func<Form, bool> Answer;

		/// <summary>Runs the job with answer answering, once, each dialog it opens of type T (and this caption).</summary>
		public void With<T>(Action<T> answer, Action job, string caption = null) where T : Form
		{
			// Dialogs open before the job (say, the start-up's) are not the job's.
			Form[] before = UI(() => Application.OpenForms.Cast<Form>().ToArray());
			var answered = new System.Collections.Generic.List<Form>();
			Exception error = null;
			Func<Form, bool> handle = f =>
			{
				T t = f as T;
				if (t == null || (caption != null && f.Text != caption) || before.Contains(f)) return false;
				if (answered.Contains(f)) return true;
				answered.Add(f);
				try { answer(t); } catch (Exception e) { error = e; f.Close(); }
				return true;
			};
			// A dialog shown by a control may not count as visible here, so a timer of our own looks too.
			System.Windows.Forms.Timer timer = UI(() => new System.Windows.Forms.Timer { Interval = 100 });
			timer.Tick += delegate { foreach (Form f in new ArrayList(Application.OpenForms)) handle(f); };
			UI(timer.Start);
			Answer = handle;
			try { job(); } finally { Answer = null; UI(timer.Dispose); }
			if (error != null) throw new Exception("answering " + typeof(T).Name, error);
			Assert.True(answered.Count > 0, "no " + typeof(T).Name + " was shown");
		}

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
					((Button)Get(registration, "btnRegister")).PerformClick();
					pressing = false;
				});
			}
		}

		/// <summary>
		/// Ticks the welcome screen's e-mail and calendar boxes (Help › Welcome Screen, then Start), which show both in the
		/// dashboard; their panes' boxes, cleared first, are ticked by it again, so the panes list what the store holds now.
		/// </summary>
		public void ShowOutlook()
		{
			UI(() => { foreach (string pane in new[] { "emailMapiCtl", "calendarMapiCtl" }) ((CheckBox)Get(Get(Get(Solnotec.App.MainForm, "dashboard"), pane), "chkView")).Checked = false; });
			With<StartForm>(f =>
			{
				foreach (string box in new[] { "chkEnableEmail", "chkEnableCalendar" })
					((global::Infragistics.Win.UltraWinEditors.UltraCheckEditor)Get(f, box)).Checked = true;
				Call(f, "btnClose_Click", null, EventArgs.Empty);
			}, () => Click("Welcome Screen"));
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

		/// <summary>Opens the control's context menu, as a right-click does, and clicks its item of this caption.</summary>
		public static void ContextMenuClick(Control control, string caption)
		{
			ContextMenuStrip menu = control.ContextMenuStrip;
			menu.Show(control, System.Drawing.Point.Empty);
			ToolStripItem item = null;
			foreach (ToolStripItem i in menu.Items) if (i.Text.Replace("&", "") == caption) item = i;
			Assert.True(menu.Visible && item != null && item.Enabled, caption + " is not in the opened menu");
			menu.Close();
			item.PerformClick();
		}

		/// <summary>A left click in the middle of an area of a control, raised as the window system raises it: down, click, up.</summary>
		public void LeftClick(Control control, Rectangle area)
		{
			MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, area.X + area.Width / 2, area.Y + area.Height / 2, 0);
			foreach (string name in new[] { "OnMouseDown", "OnClick", "OnMouseClick", "OnMouseUp" })
				UI(() => Call(control, name, name == "OnClick" ? EventArgs.Empty : e));
		}

		/// <summary>The client's own SOAP proxy on the stand-in: the tests play the other users through it.</summary>
		public Solnotec.AccompliceService.AccompliceService Server() { return new Solnotec.AccompliceService.AccompliceService { Url = ServerUri }; }

		/// <summary>Registers another user with this e-mail on the stand-in, under a new id; returns its public id.</summary>
		public string Other(string email, string first, string last, string alias)
		{
			string id = Guid.NewGuid().ToString("N");
			Server().RegisterUser3(id, id, new[] { email }, new[] { "" }, first, last, alias, "1.0", "");
			return id;
		}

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

		public static void WaitFor(Func<bool> done, int seconds = 20, [System.Runtime.CompilerServices.CallerArgumentExpression("done")] string what = null)
		{
			for (int i = 0; i < seconds * 5 && !done(); i++) Thread.Sleep(200);
			Assert.True(done(), "waited " + seconds + " s for " + what);
		}

		/// <summary>Adds a contact through the contacts book (File › Contacts…), as its Add button does.</summary>
		public Controller.InheritedContact AddContact(string email)
		{
			Click("Contacts...");
			return UI(delegate
			{
				ContactsBookFrm book = Application.OpenForms.OfType<ContactsBookFrm>().First();
				ContactsBookCtl ctl = (ContactsBookCtl)Get(book, "contactsBook");
				((TextBox)Get(ctl, "edEmail")).Text = email;
				Call(ctl, "btnAdd_Click", null, EventArgs.Empty);
				book.Hide();
				return Contact(email);
			});
		}

		public static Controller.InheritedContact Contact(string email)
		{
			return Solnotec.App.Controller.Contacts.Cast<Controller.InheritedContact>().FirstOrDefault(c => c.RowState != System.Data.DataRowState.Deleted && c.Email == email);
		}

		/// <summary>A new activity made by File › New › Activity, then named; shared with the contact given (I lead, it contributes).</summary>
		public Controller.InheritedActivity NewActivity(string name, Controller.InheritedContact with = null)
		{
			Click("Activity");
			return UI(delegate
			{
				Solnotec.App.MainForm.ExitActivityEditing();
				Controller.InheritedActivity a = Solnotec.App.Controller.Activities.Cast<Controller.InheritedActivity>().OrderBy(x => x.Id).Last();
				a.Name = name;
				if (with != null)
					a.Share(new ArrayList { new Controller.ContactInRole(Solnotec.App.Identity.Contact, Controller.Roles.Lead), new Controller.ContactInRole(with, Controller.Roles.Contributor) });
				return a;
			});
		}

		const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly;

		/// <summary>A field or property of an object (or a static one of a type), looked up its class chain.</summary>
		public static object Get(object o, string name)
		{
			object target = o is Type ? null : o;
			for (Type t = o as Type ?? o.GetType(); t != null; t = t.BaseType)
			{
				if (t.GetField(name, Any) is FieldInfo f) return f.GetValue(target);
				if (t.GetProperty(name, Any) is PropertyInfo p) return p.GetValue(target);
			}
			throw new MissingMemberException(o.GetType().Name, name);
		}

		/// <summary>Calls the program's own (event) method of this name, as its control does.</summary>
		public static object Call(object o, string name, params object[] args)
		{
			foreach (MethodInfo m in o.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
				if (m.Name == name && m.GetParameters().Length == args.Length && m.GetParameters().Select((p, i) => args[i] == null || p.ParameterType.IsInstanceOfType(args[i])).All(ok => ok))
					return m.Invoke(o, args);
			throw new MissingMethodException(o.GetType().Name, name);
		}

		/// <summary>Clicks a tool of a window's own toolbars manager, as its ToolClick handler gets it.</summary>
		public static void Tool(object owner, string manager, string key)
		{
			var m = (global::Infragistics.Win.UltraWinToolbars.UltraToolbarsManager)Get(owner, manager);
			Call(owner, manager + "_ToolClick", m, new global::Infragistics.Win.UltraWinToolbars.ToolClickEventArgs(m.Tools[key], null));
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
		public T UI<T>(Func<T> code) { return OnUI(code); }
		public void UI(Action code) { OnUI(code); }

		/// <summary>How long a job on the program's UI may take: a dialog left open holds it.</summary>
		public static readonly TimeSpan Bound = TimeSpan.FromMinutes(2);

		public static T OnUI<T>(Func<T> code)
		{
			Control main = Solnotec.App.MainForm;
			if (!main.InvokeRequired) return code();
			IAsyncResult done = main.BeginInvoke(code);
			if (!done.AsyncWaitHandle.WaitOne(Bound))
				throw new TimeoutException("the program's UI did not finish within " + Bound.TotalSeconds + " s; windows shown: "
					+ string.Join(", ", Application.OpenForms.Cast<Form>().Where(f => f.Visible).Select(f => f.GetType().Name + " '" + f.Text + "'")));
			return (T)main.EndInvoke(done);
		}

		public static void OnUI(Action code) { OnUI<object>(() => { code(); return null; }); }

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

namespace System.Runtime.CompilerServices
{
	/// <summary>Lets WaitFor name what it waited for (the attribute is newer than .NET Framework 4.8).</summary>
	[AttributeUsage(AttributeTargets.Parameter)]
	sealed class CallerArgumentExpressionAttribute : Attribute { public CallerArgumentExpressionAttribute(string parameterName) { } }
}
