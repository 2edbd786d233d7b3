/*
 * Runs jobs from the Tools and Help menus in the live program through the shared AppFixture and
 * checks what they leave behind. Run sends the work to the UI thread with app.UI, and both
 * app.Answer and a 200 ms timer close each modal dialog that opens, recording its type name,
 * caption and text for Has to search. Preferences opens a fresh UserPreferencesFrm inside Run, and
 * Settings forces a save and then counts matching rows in the Settings table, so stored values are
 * checked in the database. Tests that change global state (preferences, proxy, backup interval,
 * static mode fields) restore it in a finally block, so later tests in the "App" collection start
 * from the same state.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Solnotec;
using Xunit;
using static Tests.App.AppFixture;

namespace Tests.App
{
	/// <summary>Jobs of the Tools and Help menus: preferences, proxy, licence code, backups, feedback, About.</summary>
	[Collection("App")]
	public class PreferencesJobsTests
	{
		readonly AppFixture app;
		public PreferencesJobsTests(AppFixture app) { this.app = app; }

		/// <summary>
		/// Runs a user's work on the program's UI; the message boxes it shows meanwhile are read and closed.
		/// Returns their texts.
		/// </summary>
		List<string> Run(Action work)
		{
			// Each record reads "type name|caption|text", and Has searches the records by
			// substring.
			List<string> said = new List<string>();
			Func<Form, bool> answer = delegate(Form f)
			{
				// Forms that are not modal, have no handle yet, or belong to another thread are
				// skipped, yet still reported as answered.
				if (!f.Modal || !f.IsHandleCreated || f.InvokeRequired) return true;
				// Uses the form's private msgbox_text field when its type has one.
				string text = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(f) as string;
				// Without that field, the text is built from the captions of the form's direct
				// controls, each one followed by a space.
				if (text == null) foreach (Control c in f.Controls) text += c.Text + " ";
				said.Add(f.GetType().Name + "|" + f.Text + "|" + text);
				f.Close();
				return true;
			};
			// The work may run on this thread (Invoke runs in place when no thread owns the window), so its
			// dialogs are answered here too.
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 200 };
			// OpenForms is copied first because closing a form changes the collection while it is
			// being enumerated.
			timer.Tick += delegate { foreach (Form f in new System.Collections.ArrayList(Application.OpenForms)) answer(f); };
			timer.Start();
			app.Answer = answer;
			// The handler is cleared and the timer disposed even when the work throws, so this
			// test cannot close a later test's dialogs.
			try { app.UI(work); }
			finally { app.Answer = null; timer.Dispose(); }
			return said;
		}

		/// <summary>Opens Tools › Preferences (the window the menu opens) and works in it.</summary>
		List<string> Preferences(Action<UserPreferencesFrm> work)
		{
			return Run(delegate
			{
				// The test creates the form itself instead of using the menu, and the using block
				// disposes it when the work returns.
				using (UserPreferencesFrm f = new UserPreferencesFrm())
				{
					f.Show();
					work(f);
				}
			});
		}

		/// <summary>
		/// True when any recorded dialog contains the text anywhere in its record.
		/// </summary>
		static bool Has(List<string> said, string text) { return said.Exists(s => s.Contains(text)); }

		/// <summary>Clicks a button of a window, on whatever page of it the button lies.</summary>
		static void Press(object form, string button) { Call(Get(form, button), "OnClick", EventArgs.Empty); }

		/// <summary>
		/// The values are formatted straight into the SQL, so they must not contain a single quote.
		/// </summary>
		int Settings(string name, string value)
		{
			// Force Save writes pending settings to the database before the row count.
			app.Click("Force Save");
			return app.CountInDatabase(string.Format("SELECT COUNT(*) FROM Settings WHERE settingsName = '{0}' AND stringValue = '{1}'", name, value));
		}

		[Fact]
		public void PreferencesOfEveryPageAreStoredAndLoadedBack()
		{
			UserPreferences p = Solnotec.App.Preferences;
			// The original values are kept so that the finally block can put them back.
			int snooze = p.DefaultSnoozeDays;
			bool watermarks = p.ShowWatermarks, weekly = Solnotec.App.Checker.WeeklyBackupEnabled, editor = p.NewNoteInEditor;
			Preferences(delegate(UserPreferencesFrm f)
			{
				f.DefaultSnoozeDays = 9;               // Activities
				f.NewNoteInEditor = !editor;           // Notes
				f.BackupWeekly = !weekly;              // Automatic actions
				f.ShowWatermarks = !watermarks;        // Sights and sounds
				Press(f, "btnOK");
			});
			try
			{
				Assert.Equal(1, Settings("UserPreference.DefaultSnoozeDays", "9"));
				// A boolean is stored as its ToString form, "True" or "False".
				Assert.Equal(1, Settings("UserPreference.ShowWatermarks", (!watermarks).ToString()));
				Assert.Equal(!weekly, Solnotec.App.Checker.WeeklyBackupEnabled);
				// A restart loads them from the Settings table.
				app.UI(delegate { p.DefaultSnoozeDays = 1; p.NewNoteInEditor = editor; Solnotec.Settings.Load(p); });
				// Load has replaced the values set just before it with the stored 9 and the
				// toggled flag.
				Assert.Equal(9, p.DefaultSnoozeDays);
				Assert.Equal(!editor, p.NewNoteInEditor);
			}
			finally
			{
				app.UI(delegate
				{
					p.DefaultSnoozeDays = snooze; p.ShowWatermarks = watermarks; p.NewNoteInEditor = editor;
					Solnotec.App.Checker.WeeklyBackupEnabled = weekly;
					// Store writes the restored values back, so the database matches the state the
					// test began with.
					Solnotec.Settings.Store();
				});
			}
		}

		[Fact]
		public void AnEmptyActivitiesListShowsItsWatermarkWhileThePreferenceIsOn()
		{
			ActivitiesList list = Solnotec.App.MainForm.ActivitiesList;
			app.Online();
			// A new contact with no activities gives an empty list for the watermark to show in.
			app.Other("hal.none@example.org", "Hal", "Hill", "hal");
			Controller.InheritedContact none = app.AddContact("hal.none@example.org");
			// The middle of the contact's empty list, painted as on the screen, shows ink (its watermark) or only its background.
			Func<bool, bool> inked = on =>
			{
				Preferences(f => { f.ShowWatermarks = on; Press(f, "btnOK"); });
				return app.UI(delegate
				{
					using (Bitmap b = new Bitmap(list.Grid.Width, list.Grid.Height))
					{
						list.Grid.DrawToBitmap(b, new Rectangle(Point.Empty, b.Size));
						// The background sample is taken at the top-left corner of the scanned
						// region, a quarter of the way across and a third of the way down.
						Color back = b.GetPixel(b.Width / 4, b.Height / 3);
						// Scans the middle half of the width and the middle third of the height,
						// and any pixel unlike the sample counts as ink. For example, a 400x300
						// grid is scanned over x 100 to 299 and y 100 to 199.
						return Enumerable.Range(b.Width / 4, b.Width / 2).Any(x => Enumerable.Range(b.Height / 3, b.Height / 3).Any(y => b.GetPixel(x, y) != back));
					}
				});
			};
			// Owner picks whose activities the list shows, here the empty contact's.
			app.UI(() => list.Owner = none.Id);
			// The array elements are evaluated in order, so the preference is first turned on and
			// then off.
			try { Assert.Equal(new[] { true, false }, new[] { inked(true), inked(false) }); }
			finally { app.UI(() => list.Owner = Solnotec.App.Identity.Id); Preferences(f => { f.ShowWatermarks = true; Press(f, "btnOK"); }); }
		}

		[Fact]
		public void ResetAllPutsThePreferencesBackToTheirDefaults()
		{
			// Stores 6 before the form opens, so the form has a value that is not the default for
			// the reset to clear.
			app.UI(delegate { Solnotec.App.Preferences.DefaultSnoozeDays = 6; Solnotec.Settings.Store(); });
			Preferences(delegate(UserPreferencesFrm f)
			{
				// The new form shows the stored value.
				Assert.Equal(6, f.DefaultSnoozeDays);
				// Calls the link's click handler directly, with the link as sender.
				Call(f, "lnkResetAll_LinkClicked", Get(f, "lnkResetAll"), null);
				Press(f, "btnOK");
			});
			// After the reset the value is 1, both in memory and in the Settings table.
			Assert.Equal(1, Solnotec.App.Preferences.DefaultSnoozeDays);
			Assert.Equal(1, Settings("UserPreference.DefaultSnoozeDays", "1"));
		}

		[Fact]
		public void ResetMessageBoxesForgetsTheDontAskAgainAnswers()
		{
			// What AskUser keeps when "don't show again" is ticked.
			app.UI(delegate { Solnotec.App.Controller.Settings.StoreSetting("UserPreference.Answer.PrefTestQuestion", "Yes"); });
			// The stored answer is confirmed to exist first, so the zero count afterwards shows
			// that the reset removed it.
			Assert.Equal(1, Settings("UserPreference.Answer.PrefTestQuestion", "Yes"));
			// Cancel is pressed after the reset, and the answer is still gone afterwards.
			Preferences(delegate(UserPreferencesFrm f) { Press(f, "btnResetMsgBoxes"); Press(f, "btnCancel"); });
			Assert.Equal(0, Settings("UserPreference.Answer.PrefTestQuestion", "Yes"));
		}
	
		[Fact]
		public void StartWithWindowsWritesTheStartupShortcutAndRemovesIt()
		{
			// Mono names no Startup folder, so the shortcut goes to the working folder.
			string lnk = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Startup), "Accomplice.lnk");
			Preferences(delegate(UserPreferencesFrm f) { f.StartWithWindows = true; Press(f, "btnOK"); });
			try
			{
				Assert.Equal(0x4C, File.ReadAllBytes(lnk)[0]); // a shell link's header
			}
			finally
			{
				// The assert shows that the form reloads the stored setting. Turning it off must
				// delete the shortcut, which is checked after the finally block.
				Preferences(delegate(UserPreferencesFrm f) { Assert.True(f.StartWithWindows); f.StartWithWindows = false; Press(f, "btnOK"); });
			}
			Assert.False(File.Exists(lnk));
		}

		[Fact]
		public void TheConnectionPageRoutesRequestsThroughAProxyScript()
		{
			string pac = Path.Combine(app.Root, "prefs-test.pac");
			// Plain host names and the loopback address go direct, and every other host goes
			// through loopback port 3128.
			File.WriteAllText(pac, "function FindProxyForURL(url, host) {\n if (isPlainHostName(host) || host == '127.0.0.1') return 'DIRECT';\n return 'PROXY 127.0.0.1:3128; DIRECT';\n}\n");
			// The GetProxy asserts below call this same object after OK has been pressed.
			ProxyConfig proxy = (ProxyConfig)System.Net.GlobalProxySelection.Select;
			bool ie = proxy.UseIEProxySettings;
			Preferences(delegate(UserPreferencesFrm f) { f.UseProxyServer = true; f.UsePACScript = true; f.UrlPACScript = new Uri(pac).AbsoluteUri; Press(f, "btnOK"); });
			try
			{
				Assert.Equal(new Uri("http://127.0.0.1:3128/"), proxy.GetProxy(new Uri("http://www.example.org/a")));
				// "intranet" has no dot, so the script answers DIRECT and GetProxy returns the
				// destination itself.
				Assert.Equal(new Uri("http://intranet/a"), proxy.GetProxy(new Uri("http://intranet/a")));
				Assert.Equal(1, Settings("AppSetting.UrlPACScript", new Uri(pac).AbsoluteUri));
			}
			finally
			{
				Preferences(delegate(UserPreferencesFrm f)
				{
					Assert.True(f.UsePACScript);
					f.UsePACScript = false;
					// Restores whichever proxy choice, IE settings or none, was in force before
					// the test.
					if (ie) f.UseIEProxySettings = true; else f.DoNotUseProxy = true;
					Press(f, "btnOK");
				});
			}
		}

		[Fact]
		public void EachProxyChoiceOfTheConnectionPageIsStoredAndShownAgain()
		{
			// (Discovery is left out: it waits on the network's DHCP and DNS, and the program's requests wait with it.)
			bool ie = ((ProxyConfig)System.Net.GlobalProxySelection.Select).UseIEProxySettings;
			// Each entry holds a setting name, a setter, and a check that a newly opened form
			// shows the setting.
			var choices = new (string name, Action<UserPreferencesFrm> set, Func<UserPreferencesFrm, bool> shown)[]
			{
				("DoNotUseProxy", f => f.DoNotUseProxy = true, f => f.DoNotUseProxy),
				("UseIEProxySettings", f => f.UseIEProxySettings = true, f => f.UseIEProxySettings),
				("UseProxyServer", f => { f.UseProxyServer = true; f.UseProxyServerAddress = true; f.ProxyAddress = "127.0.0.1"; f.ProxyPort = 3128; },
					f => f.UseProxyServer && f.ProxyAddress == "127.0.0.1" && f.ProxyPort == 3128),
			};
			try
			{
				foreach (var choice in choices)
				{
					// Stored through one form and read back through a second form that loads from
					// the stored settings.
					Preferences(f => { choice.set(f); Press(f, "btnOK"); });
					bool shown = false;
					Preferences(f => shown = choice.shown(f));
					Assert.True(shown, choice.name);
					// The key is "AppSetting." plus the choice's name, and its value is "True".
					Assert.Equal(1, Settings("AppSetting." + choice.name, "True"));
				}
			}
			finally
			{
				Preferences(f => { if (ie) f.UseIEProxySettings = true; else f.DoNotUseProxy = true; Press(f, "btnOK"); });
			}
		}

		[Fact]
		public void ALicenceCodeIsCheckedThenRefusedAndTheUpgradeLinkOpens()
		{
			app.Online();
			// Types the code into the licence control and presses OK, then returns the dialogs
			// that were shown.
			Func<string, List<string>> enter = code => Preferences(delegate(UserPreferencesFrm f)
			{
				((Control)Get(Get(f, "licenseControl2"), "txtVolumeLicense")).Text = code;
				Press(f, "btnOK");
			});
			// A code this short is turned away with the format message.
			Assert.True(Has(enter("GR12345"), "Enter a valid license code"));
			// The form the code's own comment gives passes the format check; the service refuses it.
			Assert.True(Has(enter("GR0000000033"), "This licence code cannot be redeemed."));
			// The refused code leaves the program out of Pro mode.
			Assert.NotEqual(AdServer.ProModes.Pro, Solnotec.App.AdServer.ProMode);
			// With no code, Upgrade opens the upgrade page (Mono opens no browser here, and says so).
			string url = app.UI(() => Solnotec.App.AdServer.FullUpgradeUrl);
			Assert.True(Has(Preferences(f => Call(Get(f, "licenseControl2"), "btnUpgrade_Click", null, EventArgs.Empty)), "Go To " + url));
		}

		[Fact]
		public void AutomaticBackupsRunOnTheirTimer()
		{
			// Backup copies go into "hourly-*" folders under the fixture's profile.
			string backups = Path.Combine(app.Root, "profile", "Default", "backup");
			int interval = app.UI(() => Solnotec.App.Checker.BackupInterval);
			// A short interval so that the timer fires within the loop's wait.
			app.UI(delegate { Solnotec.App.Checker.BackupInterval = 500; });
			try
			{
				string copy = null;
				// Up to 120 rounds with a 500 ms sleep each, about a minute in all.
				for (int i = 0; i < 120 && copy == null; i++)
				{
					app.UI(delegate { Application.DoEvents(); }); // the timer ticks on the thread that set it
					System.Threading.Thread.Sleep(500);
					// Any .fdb file, at any depth of an hourly folder, ends the loop.
					foreach (string d in Directory.GetDirectories(backups, "hourly-*"))
						foreach (string f in Directory.GetFiles(d, "*.fdb", SearchOption.AllDirectories)) copy = f;
				}
				Assert.NotNull(copy);
			}
			finally { app.UI(delegate { Solnotec.App.Checker.BackupInterval = interval; }); }
		}

		[Fact]
		public void OnlineSupportAndGetLatestVersionOpenTheirPages()
		{
			// Mono opens no browser here; the program then names the page it meant to open.
			Assert.True(Has(Run(() => app.Click("OnlineSupport")), "Go To http://www.product.example/support.html"));
			Assert.True(Has(Run(() => app.Click("Get Latest Version...")), "Go To http://www.product.example/download.html"));
		}

		[Fact]
		public void FeedbackGoesToTheServiceWithTheLogAndToTheClipboard()
		{
			UserFeedback form = null;
			app.Online();
			// The first round sends the feedback to the service, and its confirmation box is
			// recorded in said.
			List<string> said = Run(delegate
			{
				app.Click("Send Feedback");
				form = (UserFeedback)Get(Solnotec.App.MainForm, "userFeedback");
				((Control)Get(form, "txtFeedback")).Text = "Prefs test feedback";
				Call(form, "btnSendToServer_Click", null, EventArgs.Empty);
			});
			// On failure the message lists every dialog that was recorded.
			Assert.True(Has(said, "Your feedback has been submitted"), string.Join("\n", said));
			string log = "", file = Path.Combine(app.Root, "server.log");
			// The server may write its log after the dialog has closed, so server.log is polled up
			// to 60 times, 500 ms apart.
			for (int i = 0; i < 60 && !log.Contains("Prefs test feedback"); i++, System.Threading.Thread.Sleep(500))
				if (File.Exists(file)) log = File.ReadAllText(file);
			Assert.Contains("Prefs test feedback", log);
			// The submission also carries the tail of the user's log.
			Assert.Contains("Last 100 lines of your log file", log);
			// The second round reuses the form found in the first, which still holds the typed
			// text.
			Run(delegate
			{
				app.Click("Send Feedback");
				((global::Infragistics.Win.UltraWinEditors.UltraOptionSet)Get(form, "optFeedbackType")).Value = "Feature";
				Call(form, "lblCopyToClipboard_Click", null, EventArgs.Empty);
			});
			// The "Feature" type gives the copied text its "Feature Request:" prefix.
			Assert.StartsWith("Feature Request:", app.UI(() => Clipboard.GetText()));
			Assert.Contains("Prefs test feedback", app.UI(() => Clipboard.GetText()));
		}

		[Fact]
		public void AboutShowsTheVersionAndTheUser()
		{
			List<string> said = Run(() => app.Click("About Accomplice"));
			Assert.True(Has(said, "Version " + Solnotec.Settings.FullVersion));
			Assert.True(Has(said, "ann@example.org"));
		}

		static void Mode(string field, bool on)
		{
			// Sets a private static bool field of Settings through reflection. Tests turn a mode
			// on and turn it off again in finally.
			typeof(Solnotec.Settings).GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, on);
		}

		[Fact]
		public void TheDebugWindowWritesTheXmlBackupInDebugModeAndRestoresIt()
		{
			string xml = Path.Combine(Solnotec.Settings.DataPath, "backup.xml");
			Controller.InheritedActivity activity = app.NewActivity("h30 backed up");
			Mode("debugMode", true); // as debugMode="true" in the settings file
			try
			{
				List<string> said = Run(delegate
				{
					app.Click("Debug Window");
					Form debug = (Form)Get(Solnotec.App.MainForm, "winDebug");
					((Button)Get(debug, "btnBackupToXml")).PerformClick();
					// The activity is renamed after the backup, so the restore has to bring back
					// the old name.
					activity.Name = "h30 renamed";
					((Button)Get(debug, "btnRestoreFromXml")).PerformClick();
					debug.Hide();
				});
				// Neither backup nor restore showed a message box.
				Assert.Empty(said);
				// The file holds the data that already existed, as well as the new activity.
				Assert.Contains("Get started with Accomplice", File.ReadAllText(xml));
				Assert.Equal(1, app.CountInDatabase("SELECT COUNT(*) FROM Activities WHERE Name = 'h30 backed up'"));
				Assert.Equal(0, app.CountInDatabase("SELECT COUNT(*) FROM Activities WHERE Name = 'h30 renamed'"));
				// The list shows the restored rows and answers a click on a list; a new activity is saved.
				Assert.Contains("h30 backed up", app.UI(delegate
				{
					// Loading the "Everything" list makes the activities list show every restored
					// activity.
					Call(Get(Get(Solnotec.App.MainForm, "dashboard"), "listsViewer"), "LoadFilterList", Solnotec.App.Controller.FilterLists.FindByName("Everything"));
					return Array.ConvertAll(Solnotec.App.MainForm.ActivitiesList.GetFilteredInActivities(), a => a.Name);
				}));
				// An activity created after the restore must still reach the database.
				app.NewActivity("h30 after the restore");
				Assert.Equal(1, app.CountInDatabase("SELECT COUNT(*) FROM Activities WHERE Name = 'h30 after the restore'"));
			}
			finally { Mode("debugMode", false); }
		}

		[Fact]
		public void TheDebugWindowsServiceButtonsCallTheConfiguredService()
		{
			Mode("debugMode", true);
			try
			{
				List<string> said = Run(delegate
				{
					app.Click("Debug Window");
					Form debug = (Form)Get(Solnotec.App.MainForm, "winDebug");
					((TextBox)Get(debug, "txtEmail")).Text = "ann@example.org";
					// Each button is pressed through OnClick. The assert only needs one of the
					// recorded boxes to contain "numMessages = ".
					Press(debug, "btnFindByEmail");
					Press(debug, "btnChangeProfile");
					Press(debug, "btnPingServer");
					debug.Hide();
				});
				Assert.True(Has(said, "numMessages = "));
			}
			finally { Mode("debugMode", false); }
		}

		[Fact]
		public void TheTestWindowOpensInTestMode()
		{
			string title = null;
			Mode("testMode", true); // as testMode="true" in the settings file
			try
			{
				Run(delegate
				{
					app.Click("Test Window");
					Form testing = (Form)Get(Solnotec.App.MainForm, "winTesting");
					// The title is recorded only when the window became visible; otherwise it
					// stays null and the assert fails.
					title = testing.Visible ? testing.Text : null;
					Call(testing, "btnNewActivity_Click", null, EventArgs.Empty); // its test steps are empty in this version
					testing.Hide();
				});
				Assert.Equal("Testing Window for ann (ann@example.org)", title);
			}
			finally { Mode("testMode", false); }
		}
	}
}
