using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace Solnotec
{
	/// <summary>
	/// The application hub: the objects of a running copy (data, database, server link,
	/// preferences, timers, the user) and their start-up and shut-down. Initialize runs from
	/// MainForm's constructor, between BeforeInitialize (which gives the splash) and
	/// InitializeComponent; Uninitialize from MainForm.Dispose.
	/// </summary>
	public static class App
	{
		public enum ExceptionCatchModes
		{
			Disabled,
			HandlingNonFatal,
			HandlingFatal,
			Exiting,
			PromptThenClose,
			Close
		}

		/// <summary>Application trace; its level is the traceLevel setting.</summary>
		public static readonly TraceSwitch TraceSwitch = NewSwitch("traceLevel", "Accomplice trace", TraceLevel.Error);
		/// <summary>Trace of MAPI calls; its level is the mapiTraceLevel setting.</summary>
		public static readonly TraceSwitch MapiTrace = NewSwitch("mapiTraceLevel", "MAPI trace", TraceLevel.Off);

		private static readonly ManualResetEvent stopThreads = new ManualResetEvent(false);
		private static volatile ExceptionCatchModes exceptionCatchMode = ExceptionCatchModes.HandlingFatal;
		private static bool initialized;
		private static Tracer tracer;
		private static string logFileName, launchLogFileName;
		private static IWin32Window splash;
		private static MainForm mainForm;
		private static StatusBarData statusBarData;
		private static Persistor persistor;
		private static Controller controller;
		private static Identity identity;
		private static UserPreferences preferences;
		private static Checker checker;
		private static SyncController syncController;
		private static Communicator communicator;
		private static AdServer adServer;

		private static TraceSwitch NewSwitch(string name, string description, TraceLevel level)
		{
			TraceSwitch traceSwitch = new TraceSwitch(name, description);
			traceSwitch.Level = level;
			return traceSwitch;
		}

		#region Objects
		public static Controller Controller { get { return controller; } }
		public static Persistor Persistor { get { return persistor; } }
		public static Communicator Communicator { get { return communicator; } }
		public static Checker Checker { get { return checker; } }
		/// <summary>The e-mail and calendar link; null when no e-mail program could be used.</summary>
		internal static SyncController SyncController { get { return syncController; } }
		public static StatusBarData StatusBarData { get { return statusBarData; } }
		public static MainForm MainForm { get { return mainForm; } }
		public static UserPreferences Preferences { get { return preferences; } }
		public static Identity Identity { get { return identity; } }
		public static AdServer AdServer { get { return adServer; } }
		public static Tracer Tracer { get { return tracer; } }

		public static string LogFileName { get { return logFileName; } }
		/// <summary>The log that collects the trace written before each start switched to LogFileName.</summary>
		public static string LaunchLogFileName { get { return launchLogFileName; } }

		/// <summary>Set on shut-down; background loops stop when it is.</summary>
		public static ManualResetEvent StopThreads { get { return stopThreads; } }

		public static bool Initialized { get { return initialized; } }

		/// <summary>How Form1.HandleException treats an exception now.</summary>
		public static ExceptionCatchModes ExceptionCatchMode
		{
			get { return exceptionCatchMode; }
			set { exceptionCatchMode = value; }
		}

		/// <summary>The owner for message boxes: the main window once it exists, else the splash.</summary>
		public static IWin32Window DialogParent
		{
			get
			{
				if (mainForm != null && mainForm.IsHandleCreated)
				{
					Form form = mainForm.FindForm();
					return form != null ? (IWin32Window)form : mainForm;
				}
				return splash;
			}
		}

		public static bool ConnectionOK
		{
			get { return statusBarData != null && statusBarData.ConnectionOK; }
		}

		public static SyncSet SyncSet
		{
			get { return syncController != null ? syncController.SyncSet : SyncSet.None; }
		}
		#endregion

		#region Start-up and shut-down
		/// <summary>
		/// Runs the database upgrades and fixes, each once the user agrees to it (the Upgrader
		/// works on a temporary copy and keeps the database as it was beside it).
		/// </summary>
		private static void Upgrade(Persistor persistor)
		{
			Upgrader upgrader = new Upgrader(persistor);
			upgrader.BeforeFirstUpgrade += delegate(object sender, System.ComponentModel.CancelEventArgs e)
			{
				e.Cancel = MessageBox.Show(DialogParent, "Your data will now be upgraded for this version of the program.",
					"Upgrade", MessageBoxButtons.OKCancel) != DialogResult.OK;
			};
			upgrader.QueryApplyFixes += delegate(object sender, Upgrader.QueryApplyFixesEventArgs e)
			{
				e.Cancel = MessageBox.Show(DialogParent, "Apply these fixes to your data?\r\n" + string.Join("\r\n", e.Fixes),
					"Fixes", MessageBoxButtons.OKCancel) != DialogResult.OK;
			};
			upgrader.Upgrade();
		}

		/// <summary>
		/// Starts the application: profile folders, log files, the database (made on the first
		/// run, upgraded otherwise), the data, the user (registered on the first run), the sample
		/// data of a clean install, preferences, e-mail link, server link, ads and timers. On
		/// failure tells the user why and returns false; Initialized stays false.
		/// </summary>
		public static bool Initialize(MainForm form, IWin32Window splashForm)
		{
			if (initialized)
				return true;
			mainForm = form;
			splash = splashForm;
			exceptionCatchMode = ExceptionCatchModes.HandlingFatal;
			try
			{
				if (tracer == null)
				{
					tracer = new Tracer();
					Trace.Listeners.Add(tracer);
				}
				Settings.Init();
				SetLevel(TraceSwitch, "traceLevel");
				SetLevel(MapiTrace, "mapiTraceLevel");
				logFileName = Path.Combine(Settings.LogPath, "Log.txt");
				launchLogFileName = Path.Combine(Settings.LogPath, "LaunchLog.txt");
				tracer.SwitchTo(logFileName);
				Trace.WriteLineIf(TraceSwitch.TraceInfo, "Starting version " + Settings.FullVersion + " with profile " + Settings.UserPath, "INFO");

				statusBarData = new StatusBarData();
				persistor = new Persistor();
				if (!File.Exists(Settings.DBFile))
					persistor.CreateDB(true);
				Upgrade(persistor);

				identity = new Identity();
				controller = new Controller();
				controller.Start();

				if (!Identity.Exists && !Register())
					return false;

				// New rows take their defaults from the preferences, so these come before the
				// sample data.
				preferences = new UserPreferences();
				Settings.Register(preferences);
				checker = new Checker();
				Settings.Register(checker);

				Prepopulator prepopulator = new Prepopulator();
				Settings.Register(prepopulator);
				prepopulator.RunAll();
				Settings.Unregister(prepopulator, false);

				try
				{
					syncController = new SyncController();
				}
				catch (Exception e)
				{
					Trace.WriteLineIf(TraceSwitch.TraceWarning, "No e-mail link: " + Util.GetAllExceptionMessages(e), "WARNING");
					syncController = null;
				}

				communicator = new Communicator();
				communicator.Init();

				adServer = new AdServer();
				Settings.Register(adServer);

				checker.Start();

				initialized = true;
				exceptionCatchMode = ExceptionCatchModes.HandlingNonFatal;
			}
			catch (Exception e)
			{
				Trace.WriteLineIf(TraceSwitch.TraceError, "Start-up failed: " + Util.GetAllExceptionMessages(e), "EXCEPTION");
				MessageBox.Show(DialogParent, "Accomplice could not start.\r\n\r\n" + Util.GetInnermostException(e).Message,
					"Accomplice", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				if (!initialized && checker != null)
					checker.Stop();
				if (tracer != null)
					tracer.Flush();
			}
			return initialized;
		}

		private static void SetLevel(TraceSwitch traceSwitch, string setting)
		{
			int level;
			if (int.TryParse(Settings.Get(setting), out level))
				traceSwitch.Level = (TraceLevel)level;
		}

		/// <summary>First run: the user registers this copy, and becomes its identity.</summary>
		private static bool Register()
		{
			using (Registration registration = new Registration())
			{
				if (registration.ShowDialog(DialogParent) != DialogResult.OK)
					return false;
				if (registration.ServerURI.Length > 0)
					controller.Settings.StoreSetting("ServerUri", registration.ServerURI);
				Identity.Create(registration.FirstName, registration.LastName, registration.Alias, registration.Emails);
			}
			return true;
		}

		/// <summary>Stops what Initialize started and saves pending data.</summary>
		public static void Uninitialize()
		{
			if (!initialized)
				return;
			initialized = false;
			stopThreads.Set();
			try
			{
				checker.Stop();
				checker.Dispose();
				if (syncController != null)
					syncController.Dispose();
				controller.Persist(true);
			}
			catch (Exception e)
			{
				Trace.WriteLineIf(TraceSwitch.TraceError, "Shut-down: " + Util.GetAllExceptionMessages(e), "EXCEPTION");
			}
			Trace.WriteLineIf(TraceSwitch.TraceInfo, "Stopped", "INFO");
			tracer.Flush();
		}
		#endregion

		/// <summary>Asks the user to complete registration (names), unless already verified.</summary>
		public static void EnableSharing()
		{
			EnableSharing(null);
		}

		/// <summary>The same with message shown above the fields.</summary>
		public static void EnableSharing(string message)
		{
			if (Identity.Validated)
				return;
			using (EnableSharingFrm form = new EnableSharingFrm())
			{
				form.FirstName = Identity.FirstName;
				form.LastName = Identity.LastName;
				form.Alias = Identity.Alias;
				if (message != null)
					form.Message = message;
				if (form.ShowDialog(DialogParent) != DialogResult.OK)
					return;
				if (form.Modified)
				{
					Controller.InheritedContact me = Identity.Contact;
					me.FirstName = form.FirstName;
					me.LastName = form.LastName;
					me.Alias = form.Alias;
					Identity.HasToChangeNames = true;
				}
				if (Identity.Registered)
					Communicator.EnqueueChangeUserNames();
				else
					Communicator.EnqueueRegisterUser();
			}
		}
	}
}
