/*
 * Runs the application's background work on Windows Forms timers: marking activities due today as
 * on the plate, expiring ads, checking the line, backing up, processing notifications, recording
 * usage and logging on daily. The constructor creates every timer inside one component container,
 * Start sets their intervals and runs them, Stop halts them, and Dispose releases the container.
 * Preference properties hold the user's settings, and some setters restart the matching timer at
 * once. OnStartActions and OnExitActions run the optional backup and sync, raising a flag while
 * they run. The Check methods count share and tentative-activity problems and repair them when fix
 * is true.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Diagnostics;
using System.ComponentModel;
using System.Globalization;
using static Solnotec.Controller;

namespace Solnotec
{
	/// <summary>
	/// Runs actions on demand or depending on user preference settings.
	/// </summary>
	public class Checker : IDisposable
	{
		// Times in milliseconds
		private const int oneSec = 1000;
		private const int oneMin = 60000;
		private const int oneHour = 3600000;
		private const int oneDay = 86400000;

		// The regular checkers
		private Timer onStartTimer;
		private Timer notificationTimer;
		private Timer usageTimer;
		private Timer backupTimer;
		private Timer ompTimer;
		private Timer adsExpirationTimer;
		private Timer lineCheckTimer;
		private Timer login24Timer;

		#region User Preferences

		[UserPreference(DefaultValue=false)]
		public bool BackupOnStart { get{ return backupOnStart; } set{ backupOnStart = value; } }

		[UserPreference(DefaultValue=false)]
		public bool BackupOnExit { get{ return backupOnExit; } set{ backupOnExit = value; } }

		/// <summary>
		/// One backupTimer serves hourly, daily and weekly backups, so this interval applies to all
		/// three.
		/// </summary>
		[UserPreference(DefaultValue=5*oneMin)]
		public int BackupInterval
		{
			get
			{
				return backupInterval;
			}
			set
			{
				if(backupInterval != value)
				{
					backupTimer.Stop();
					// Stopping before the assignment and starting after it makes the new interval
					// count from the moment of the change; assigning the current value leaves the
					// timer running as it was.
					backupInterval = backupTimer.Interval = value;
					backupTimer.Start();
				}
			}
		}

		/// <summary>
		/// True when at least one of the three backup kinds is on.
		/// </summary>
		public bool BackupEnabled
		{
			get{ return hourlyBackupEnabled || dailyBackupEnabled || weeklyBackupEnabled; }
		}

		[UserPreference(DefaultValue=true)]
		public bool HourlyBackupEnabled
		{
			get
			{
				return hourlyBackupEnabled;
			}
			set
			{
				// Turning any backup kind on starts the shared timer with backupInterval; turning
				// one off stops it only once all three are off, because the timer still serves the
				// others.
				if(hourlyBackupEnabled != value)
				{
					hourlyBackupEnabled = value;
					if(hourlyBackupEnabled)
					{
						backupTimer.Interval = backupInterval;
						backupTimer.Start();
					}
					else if(!BackupEnabled)
					{
						backupTimer.Stop();
					}
				}
			}
		}

		[UserPreference(DefaultValue=true)]
		public bool DailyBackupEnabled
		{
			get
			{
				return dailyBackupEnabled;
			}
			set
			{
				// Same rule as the hourly setter: on starts the shared timer, off stops it only
				// when no kind remains enabled.
				if(dailyBackupEnabled != value)
				{
					dailyBackupEnabled = value;
					if(dailyBackupEnabled)
					{
						backupTimer.Interval = backupInterval;
						backupTimer.Start();
					}
					else if(!BackupEnabled)
					{
						backupTimer.Stop();
					}
				}
			}
		}

		[UserPreference(DefaultValue=true)]
		public bool WeeklyBackupEnabled
		{
			get
			{
				return weeklyBackupEnabled;
			}
			set
			{
				// Same rule as the hourly setter for the shared backup timer.
				if(weeklyBackupEnabled != value)
				{
					weeklyBackupEnabled = value;
					if(weeklyBackupEnabled)
					{
						backupTimer.Interval = backupInterval;
						backupTimer.Start();
					}
					else if(!BackupEnabled)
					{
						backupTimer.Stop();
					}
				}
			}
		}

		[UserPreference(DefaultValue=true)]
		public bool AutoSync
		{
			get{ return autoSync; }
			set{ autoSync = value; }
		}

		[UserPreference(DefaultValue=15*oneSec)]
		public int LineCheckInterval
		{
			get
			{
				return lineCheckInterval;
			}
			set
			{
				// The check runs before the timer is touched, so a rejected value leaves both the
				// field and the timer unchanged.
				if(value <= 0)
				{
					// Can't check less or equal of than 0 seconds, so must be at least 1 second
					throw new ArgumentException("The message-checking interval must be greater than 0.", "value");
				}
				if(lineCheckInterval != value)
				{
					lineCheckTimer.Stop();
					lineCheckInterval = lineCheckTimer.Interval = value;
					lineCheckTimer.Start();
				}
			}
		}

		[UserPreference(DefaultValue=false)]
		public bool SyncOnStart { get{ return syncOnStart; } set{ syncOnStart = value; } }

		[UserPreference(DefaultValue=false)]
		public bool SyncOnExit { get{ return syncOnExit; } set{ syncOnExit = value; } }
		
		#endregion

		#region System Attributes

		/// <summary>
		/// True only while OnStartActions runs; its finally block clears the flag even when an
		/// action throws.
		/// </summary>
		internal bool InStartActions { get{ return inStartActions; } }

		internal bool InExitActions { get{ return inExitActions; } }

		#endregion

		private System.ComponentModel.IContainer components = null;
		
		// User preferences
		private bool inStartActions = false;
		private bool inExitActions = false;
		/// <summary>
		/// These field defaults match the UserPreference defaults above, for example 5*oneMin =
		/// 300000 ms.
		/// </summary>
		private int backupInterval = 5*oneMin;
		private bool backupOnStart = false;
		private bool backupOnExit = false;
		private bool hourlyBackupEnabled = true;
		private bool dailyBackupEnabled = true;
		private bool weeklyBackupEnabled = true;
		private int lineCheckInterval = 15*oneSec;
		private bool autoSync = true;
		private bool syncOnStart = false;
		private bool syncOnExit = false;

		/// <summary>
		/// Timers are created inside the components container so that Dispose releases all of them;
		/// none of them runs until Start is called.
		/// </summary>
		public Checker()
		{
			InitializeComponent();
			backupTimer = new Timer(components);
			backupTimer.Tick += new EventHandler(backupTimer_Tick);
			ompTimer = new Timer(components);
			ompTimer.Tick += new EventHandler(ompTimer_Tick);
			adsExpirationTimer = new Timer(components);
			adsExpirationTimer.Tick += new EventHandler(adsExpirationTimer_Tick);
			lineCheckTimer = new Timer(components);
			lineCheckTimer.Tick += new EventHandler(lineCheckTimer_Tick);
			notificationTimer = new Timer(components);
			notificationTimer.Tick += new EventHandler(CheckNotifications);
			usageTimer = new Timer(components);
			usageTimer.Tick += new EventHandler(usageTimer_Tick);
			login24Timer = new Timer(components);
			login24Timer.Tick += new EventHandler(login24Timer_Tick);
			onStartTimer = new Timer(components); onStartTimer.Tick += new EventHandler(onStartTimer_Tick);
		}

		/// <summary>
		/// Several timers get a short first interval, which their tick handlers lengthen
		/// afterwards.
		/// </summary>
		public void Start()
		{
			ompTimer.Interval = 5*oneSec;
			ompTimer.Start();

			adsExpirationTimer.Interval = 5*oneSec;
			adsExpirationTimer.Start();

			lineCheckTimer.Interval = LineCheckInterval;
			lineCheckTimer.Start();

			if(BackupEnabled)
			{
				backupTimer.Interval = backupInterval;
				backupTimer.Start();
			}
			if(BackupOnStart || SyncOnStart)
			{
				// Start actions wait 10 seconds after Start; the tick handler stops the timer, so
				// they run once.
				onStartTimer.Interval = 10000;
				onStartTimer.Start();
			}

			this.notificationTimer.Interval = 47000; // 47 seconds
			this.notificationTimer.Start();

			this.usageTimer.Interval = 5*oneMin;
			this.usageTimer.Start();

			login24Timer.Interval = oneDay;
			login24Timer.Start();
		}

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}

		public void Stop()
		{
			ompTimer.Stop();
			adsExpirationTimer.Stop();
			lineCheckTimer.Stop();
			backupTimer.Stop();
			this.notificationTimer.Stop();
			this.usageTimer.Stop();
			this.login24Timer.Stop();
		}

		/// <summary>
		/// Disposing the container disposes every timer created with it in the constructor.
		/// </summary>
		public void Dispose()
		{
			if(components != null)
				components.Dispose();
		}

		/// <summary>
		/// The filter selects the user's activities whose OnMyPlateDate is today or earlier, with
		/// the date written in invariant culture between # marks, so the filter does not depend on
		/// the machine's date format.
		/// </summary>
		private void ompTimer_Tick(Object sender, EventArgs e)
		{
			// Update the other folders ones we are on my plate
			Controller.InheritedActivity[] rows =
				(Controller.InheritedActivity[])
				(
				App.Controller.Activities.Select
					(
						String.Format(
							"OnMyPlateDate <= #{0}# AND Owner = {1}",
							DateTime.Now.Date.ToString(CultureInfo.InvariantCulture), App.Identity.Id)
					)
				);
			if(rows.Length > 0)
			{
				foreach(Controller.InheritedActivity row in rows)
				{
					row.SetOnMyPlate(1);
				}
			}
			// The first tick comes 5 seconds after Start; from then on the check repeats every
			// minute.
			if(ompTimer.Interval != oneMin)
			{
				ompTimer.Interval = oneMin;
			}
		}

		private void adsExpirationTimer_Tick(Object sender, EventArgs e)
		{
			
			App.AdServer.ExpireAdsByDate();
			// First run 5 seconds after Start, then hourly.
			adsExpirationTimer.Interval = oneHour;
		}

		private void backupTimer_Tick(Object sender, EventArgs e)
		{
			Trace.WriteLineIf(App.TraceSwitch.TraceInfo, "Checking if we need to back up");
			// Settings are stored on every tick, before any backup is considered.
			Settings.Store();
			if(HourlyBackupEnabled)
			{
				App.Persistor.EnqueueBackupFilesIfNeeded(Persistor.BackupTypes.Hourly);
			}
			if(DailyBackupEnabled)
			{
				App.Persistor.EnqueueBackupFilesIfNeeded(Persistor.BackupTypes.Daily);
			}
			if(WeeklyBackupEnabled)
			{
				App.Persistor.EnqueueBackupFilesIfNeeded(Persistor.BackupTypes.Weekly);
			}
		}

		private void lineCheckTimer_Tick(Object sender, EventArgs e)
		{
			// AutoSync is read at each tick, so a changed preference applies from the next check.
			App.Communicator.EnqueueCheckLine(AutoSync, true);
		}

		private void usageTimer_Tick(Object sender, System.EventArgs e)
		{
			MarkUsage();
		}

		/// <summary>
		/// Records that the application was in use during the current 10-minute slot of the UTC
		/// day. The day is stored under "usage" plus the UTC date as 36 hex digits: each digit
		/// covers 40 minutes (36 × 40 = 1440 minutes) and each of its four bits covers 10 minutes.
		/// Bits are only ever set, so marking the same slot twice changes nothing.
		/// </summary>
		internal void MarkUsage()
		{
			string key = "usage";
			key += DateTime.Now.ToUniversalTime().ToString("yyyyMMdd");
			string data = App.Controller.Settings.GetSetting(key);
			if(data == null || data.Length == 0)
				data = new string('0', 6*3*2); // One nibble per 40 minutes, one bit per 10 minutes

			if(data.Length != 6*3*2)
				throw new Exception("Error in MarkUsage, unexpected string size");

			DateTime now = DateTime.Now.ToUniversalTime();
			// Example: at 02:05 UTC, m = 125, so i = 125/4/10 = 3 and j = 125/10%4 = 0, setting
			// bit 0 of digit 3; at 23:59, m = 1439 gives i = 35 and j = 3, the last bit of the
			// last digit.
			int m = (int)now.TimeOfDay.TotalMinutes;
			int i = m/4/10;
			int j = m/10%4;
			string s1 = data.Substring(i, 1);
			uint u = Convert.ToUInt32(s1, 16);
			// u and the new bit are both at most 15, so o.ToString("X") is always one digit and
			// the string keeps its length of 36.
			uint o = u | ((uint)1 << j);
			string s2 = o.ToString("X");
			data = data.Substring(0, i) + s2 + data.Substring(i+1, data.Length-i-1);

			if(data.Length != 6*3*2)
				throw new Exception("Error in MarkUsage, unexpected string size");

			App.Controller.Settings.StoreSetting(key, data);
		}

		/// <summary>
		/// The timer is stopped while the work runs and restarted afterwards, so the next 47-second
		/// wait counts from the end of the processing.
		/// </summary>
		private void CheckNotifications(object sender, EventArgs e)
		{
			notificationTimer.Stop();
			App.Communicator.ProcessLogsForNotifications(); // Do this typically before noticng expired activities, as those will be deleted
			App.Controller.DoNotifications();
			notificationTimer.Start();
		}

		private void login24Timer_Tick(object sender, System.EventArgs e)
		{
			// Fires once a day, with the first logon one day after Start.
			App.Communicator.EnqueueLogon(true);
		}

		// Checks for needless sharing
		// 1) Sharing with a contact while not having an activity correcting
		// 2) Sharing is unindepedently accepted or rejected, they must have the same acceptance

		// Seemingly needless sharings of tentative
		// 3) activities are OK, so we can't check for those

		// Possible to check:
		// 1) is an activity without a corresponding share
		// 2) is a share when the activity is tentative
		// 3) return how many problems we found, so the user knows something need to be fixed

		private void onStartTimer_Tick(object sender, System.EventArgs e)
		{
			onStartTimer.Stop();
			onStartTimer.Enabled = false;
			OnStartActions();
		}

		/// <summary>
		/// Errors are traced, not rethrown, so a failure at start does not reach the caller. A
		/// backup on start uses the hourly backup type, and sync is queued only for a validated
		/// identity.
		/// </summary>
		public void OnStartActions()
		{
			inStartActions = true;
			try
			{
				if(BackupOnStart)
				{
					App.Persistor.EnqueueBackupFiles(Persistor.BackupTypes.Hourly);
				}
				if(SyncOnStart && App.Identity.Validated)
				{
					App.Communicator.EnqueueSync();
				}
			}
			catch(Exception err)
			{
				Trace.WriteLineIf(App.TraceSwitch.TraceError, "Error in OnStartActions: "+err.Message+"\n"+err.StackTrace, "EXCEPTION");
			}
			finally
			{
				inStartActions = false;
			}
		}

		/// <summary>
		/// Activity and note editing end before any backup or sync is queued. Sync on exit also
		/// needs a working connection, and errors are traced rather than rethrown.
		/// </summary>
		public void OnExitActions()
		{
			inExitActions = true;
			try
			{
				App.MainForm.ExitActivityEditing();
				App.MainForm.ExitNoteEditing();
				if(BackupOnExit)
				{
					App.Persistor.EnqueueBackupFiles(Persistor.BackupTypes.Hourly);
				}
				if(SyncOnExit && App.Identity.Validated && App.ConnectionOK)
				{
					App.Communicator.EnqueueSync();
				}
			}
			catch(Exception err)
			{
				Trace.WriteLineIf(App.TraceSwitch.TraceError, "Error in OnExitActions: "+err.Message+"\n"+err.StackTrace, "EXCEPTION");
			}
			finally
			{
				inExitActions = false;
			}
		}

		/// <summary>
		/// Finds shares where the user is both sharer and contact but the acceptance is not 3. With
		/// fix, each one is set to 3. Either way it returns the number found, or 0 when Select
		/// gives null.
		/// </summary>
		internal int CheckOwnShareAcceptance(bool fix)
		{
			string filter = "acceptance <> {0} and contactid = {1} and sharer = {2} ";
			int acceptanceNothing = 3;
			string fmt = String.Format(filter, acceptanceNothing.ToString(), App.Identity.Id, App.Identity.Id);
			InheritedActivitiesShare[] rows = (InheritedActivitiesShare[])App.Controller.ActivitiesShares.Select(fmt);
			if(rows != null)
			{
				if(!fix)
					return rows.Length;
				foreach(InheritedActivitiesShare row in rows)
				{
					row.Acceptance = acceptanceNothing;
				}
				return rows.Length;
			}
			return 0;
		}

		/// <summary>
		/// Select("") returns every activity base; the result is the sum of the problems each base
		/// reports.
		/// </summary>
		internal int CheckMissingShares(bool fix)
		{
			int i = 0;
			InheritedActivityBase[] bases = (InheritedActivityBase[])App.Controller.ActivityBases.Select("");
			foreach(InheritedActivityBase b in bases)
			{
				i += CheckMissingShare(b, fix);
			}
			return i;
		}

		/// <summary>
		/// Only bases with more than one activity are checked, and only when the user has a
		/// non-tentative activity in the base. Each activity still present with no share for its
		/// base and owner counts as one problem. With fix, the user's own activity is dropped and
		/// another owner's is deleted.
		/// </summary>
		internal int CheckMissingShare(InheritedActivityBase myBase, bool fix)
		{
			int i = 0;
			if(myBase.GetActivities().Length > 1)
			{
				InheritedActivity mine = myBase.GetActivityByOwner(App.Identity.Id);
				if(mine == null || mine.Tentative)
					return 0; // Sharings of tentative activities might seem wrong but are actually right
				foreach(InheritedActivity actv in myBase.GetActivities())
				{
					if(Util.IsRowThere(actv))
					{
						InheritedActivitiesShare[] shares = App.Controller.ActivitiesShares.GetSharesByBaseContact(actv.ActivityBaseId, actv.Owner);
						if(shares == null || shares.Length == 0)
						{
							if(fix)
							{
								if(actv.Owner == App.Identity.Id)
								{
									actv.DropMyself();
								}
								else
								{
									actv.DeleteTheirActivity();
								}
							}
							i++;
						}
					}
				}
			}
			return i;
		}

		/// <summary>
		/// Counts tentative activities owned by other people; with fix, their tentative flag is
		/// cleared.
		/// </summary>
		internal int CheckOthersTentativeActivities(bool fix)
		{
			int i = 0;
			InheritedActivity[] acts = (InheritedActivity[])App.Controller.Activities.Select("tentative = 1 and owner <> "+App.Identity.Id);
			foreach(InheritedActivity a in acts)
			{
				if(a.Owner != App.Identity.Id)
				{
					i++;
				}
				if(fix)
				{
					a.Tentative = false;
				}
			}
			return i;
		}

		/// <summary>
		/// Counts the user's tentative activities whose tentative reason is Unknown; with fix, each
		/// one stops being tentative.
		/// </summary>
		internal int CheckUnknownReasonTentativeActivities(bool fix)
		{
			int i = 0;
			InheritedActivity[] acts = (InheritedActivity[])App.Controller.Activities.Select("tentative = 1 and owner = "+App.Identity.Id);
			foreach(InheritedActivity a in acts)
			{
				if(a.Owner == App.Identity.Id && a.GetTentativeReason() == TentativeReason.Unknown)
				{
					i++;
					if(fix)
					{
						a.Tentative = false;
					}
				}
			}
			return i;
		}

		/// <summary>
		/// For each base where the user's activity exists and is not tentative, every activity
		/// counts as a problem when its base has exactly one share. With fix, that share is deleted
		/// without a broadcast.
		/// </summary>
		internal int CheckSoleShare(bool fix)
		{
			int i = 0;
			InheritedActivityBase[] bases = (InheritedActivityBase[])App.Controller.ActivityBases.Select("");
			foreach(InheritedActivityBase b in bases)
			{
				if(b.GetActivities().Length >= 1)
				{
					InheritedActivity mine = b.GetActivityByOwner(App.Identity.Id);
					if(mine != null && !mine.Tentative)
					{
						foreach(InheritedActivity actv in b.GetActivities())
						{
							// The lookup is by base, not by the activity's owner, so every
							// activity of a base sees the same set of shares.
							InheritedActivitiesShare[] shares = App.Controller.ActivitiesShares.GetSharesByBase(actv.ActivityBaseId);
							if(shares.Length == 1)
							{
								i++;
								if(fix)
								{
									shares[0].Delete(BroadcastMode.NoBroadcast);
								}
							}
						}
					}
				}
			}
			return i;
		}

		/// <summary>
		/// Counts shares held by the user's contact for which the user has no activity in that
		/// base. With fix, each share is deleted, broadcasting the change and clearing the cache.
		/// </summary>
		internal int CheckOurShareWithNoActivity(bool fix)
		{
			int i = 0;
			InheritedActivitiesShare[] shares = App.Controller.ActivitiesShares.GetSharesByContact(App.Identity.Id);
			foreach(InheritedActivitiesShare s in shares)
			{
				InheritedActivity a = App.Controller.Activities.FindByActivityBaseIdOwner(s.ActivityBaseId, App.Identity.Id);
				if(a == null)
				{
					i++;
					if(fix)
					{
						s.Delete(BroadcastMode.BroadcastShareChangeAndClearCache);
					}
				}
			}
			return i;
		}
	}
}
