/*
 * Gathers usage statistics from the application's data tables, keeps the status bar state, and
 * collects rows to synchronize with one contact. Statistics.GatherStatistics reads counts from
 * App.Controller into fields and stamps the LastUpdateTime setting, and ClearStatistics later
 * deletes the usage settings and expired ads it read. StatusBarData holds the message, images and
 * line status; its setters raise change events on the main form's thread through BeginInvoke when
 * called from another thread. SyncList stores activities, notes, links, shares and syncs in
 * hashtables keyed so that adding the same item twice leaves one entry.
 */
namespace Solnotec 
{
	using System;
	using System.Collections;


	[System.Serializable]
	public partial class Statistics {

		// maintained in settings table in users database
		internal const string LastUpdateTime = "LastUpdateTime";

		/// <summary>
		/// These fields are filled by GatherStatistics; since the class is marked Serializable,
		/// they are what a formatter writes out.
		/// </summary>
		string version = null;
		int nActivities = 0;
		int nSharedActivitiesNotRequestor = 0;
		int nSharedActivitiesAmRequestor = 0;
		int maxSharesOnActivity = 0;
		/// <summary>
		/// Holds a running sum of share counts while GatherStatistics loops, and becomes an average
		/// only after the division that follows the loop.
		/// </summary>
		double averageSharesPerSharedActivity = 0;
		int nActivitiesModifiedToday = 0;
		int nActivityRelations = 0;
		int maxTreeDepth = 0;
		int nContacts = 0;
		int nInvitedContacts = 0;
		int nNotes = 0;
		int nPublicNotes = 0;
		int nCustomFilters = 0;
		string localTimeZone = null;
		string cultureInfo = null;
		/// <summary>
		/// Monitor size and count are read when the object is constructed, not when
		/// GatherStatistics runs.
		/// </summary>
		System.Drawing.Size monitorSize = System.Windows.Forms.SystemInformation.PrimaryMonitorSize;
		int monitorCount = System.Windows.Forms.SystemInformation.MonitorCount;

		int nOutlookSyncs = 0;
		/// <summary>
		/// Name/value pairs of the usage settings, filled by GatherUsageSettings.
		/// </summary>
		DictionaryEntry[] usageStatistics = null;

		/// <summary>
		/// Pipe-joined header for adsStatistics; it stays empty when GatherAdsStatistics finds no
		/// expired ads.
		/// </summary>
		string adsColumnNames = "";
		string[] adsStatistics = null;
		bool isU3Install;

		/// <summary>
		/// How long the last GatherStatistics call took; the same value is also returned by it.
		/// </summary>
		System.TimeSpan timeToGatherStatistics;
		
		// --------------- methods
		internal System.TimeSpan GatherStatistics() {
			System.DateTime startTime = System.DateTime.Now;

			version = Settings.FullVersion;
			nActivities = App.Controller.ActivityBases.Count;
			foreach (Controller.InheritedActivityBase ab in App.Controller.ActivityBases) {
				// Activity bases for which Util.IsRowThere is false are skipped entirely and add
				// nothing to any count below.
				if (Util.IsRowThere(ab)) {
					SchemaTDS.ActivitiesShare[] shares = ab.GetActivitiesShares();
					if (shares != null) {
						int nSharesOnActivity = shares.Length;
						if (nSharesOnActivity > 0) {
							// A shared activity counts as "am requestor" only when its Requestor
							// equals the current identity; every other shared activity goes to the
							// other counter.
							if (ab.Requestor != App.Identity.Id) {
								nSharedActivitiesNotRequestor++;
							} else {
								nSharedActivitiesAmRequestor++;
							}
							// Example: three shared activities with 2, 3 and 4 shares add up to 9
							// here, and the division after the loop turns that into 3.
							averageSharesPerSharedActivity += shares.Length;
							if (nSharesOnActivity > maxSharesOnActivity) {
								maxSharesOnActivity = nSharesOnActivity;
							}
						}
						// Modified-today and tree depth are counted only for the current
						// identity's own activity, and only when the share array was not null.
						Controller.InheritedActivity activity = ab.GetActivityByOwner(App.Identity.Id);
						if (activity != null) {
							// Compares against midnight at the start of today, and the test is
							// strictly greater.
							if (activity.Modified > System.DateTime.Today) {
								nActivitiesModifiedToday++;
							}
							// The activity itself counts as depth 1; each parent step adds one, so
							// child, parent, grandparent gives 3.
							int depth = 1;
							Controller.InheritedActivity parent = activity.GetParentActivity();
							while (parent != null) {
								parent = parent.GetParentActivity();
								depth++;
							}
							if (depth > maxTreeDepth) {
								maxTreeDepth = depth;
							}
						}
					}
				}
			}
			// Divides by the number of shared activities; with none, this is 0 divided by 0 on a
			// double, which gives NaN rather than throwing.
			averageSharesPerSharedActivity /= nSharedActivitiesAmRequestor + nSharedActivitiesNotRequestor;
			nContacts = App.Controller.Contacts.Count;
			// The filter compares the Validated column with the integer value of the Invited
			// status.
			nInvitedContacts = App.Controller.Contacts.Select("Validated = " + ((int) Controller.ContactStatus.Invited)).Length;
			// Notes and activity relations are limited to rows owned by the current identity,
			// while contacts, filter lists and Outlook syncs are counted in full.
			nNotes = App.Controller.Notes.Select("Owner = " + App.Identity.Id).Length;
			nPublicNotes = App.Controller.Notes.Select("Owner = " + App.Identity.Id + " and Privacy = " + (int) Controller.NotePrivacy.Public).Length;
			nActivityRelations = App.Controller.ActivitiesRelations.Select("Owner = " + App.Identity.Id).Length;
			nCustomFilters = App.Controller.FilterLists.Count;
			// Gives the standard time zone name even while daylight time is in effect.
			localTimeZone = System.TimeZone.CurrentTimeZone.StandardName;
			cultureInfo = System.Globalization.CultureInfo.CurrentCulture.EnglishName;
			nOutlookSyncs = App.Controller.OutlookSyncs.Count;

			string[] args = System.Environment.GetCommandLineArgs();
			// The install counts as U3 when "-U3" appears anywhere in the process's command-line
			// arguments.
			isU3Install = Util.ArrayFind(args, "-U3") > -1;

			// Both calls only read data; ClearStatistics is what removes the usage settings and
			// expired ads afterwards.
			GatherUsageSettings();
			GatherAdsStatistics();
			
			// Stores the time in the settings table, where GetLastUpdateTime reads it back.
			SetLastUpdateTime(System.DateTime.Now);
			
			timeToGatherStatistics = (System.DateTime.Now - startTime);

			return timeToGatherStatistics;
		}

		/// <summary>
		/// Deletes exactly the usage settings and expired ads that the two Gather methods read, so
		/// it belongs after the gathered data has been used; called first, it leaves nothing to
		/// gather.
		/// </summary>
		internal void ClearStatistics() {
			ClearUsageSettings();
			ClearAdsStatistics();
		}
		
		/// <summary>
		/// Returns DateTime.MinValue when the setting is missing or empty; otherwise it parses the
		/// XML date string that SetLastUpdateTime wrote.
		/// </summary>
		internal static System.DateTime GetLastUpdateTime() {
			string setting = App.Controller.Settings.GetSetting(LastUpdateTime);

			if (setting == null || setting.Length == 0) {
				return System.DateTime.MinValue;
			} else {
				return System.Xml.XmlConvert.ToDateTime(setting);
			}
		}
		
		internal static void SetLastUpdateTime(System.DateTime currentTime) {
			App.Controller.Settings.StoreSetting(LastUpdateTime, System.Xml.XmlConvert.ToString(currentTime));
		}

		// The usage marks Checker.MarkUsage keeps, one "usageYYYYMMDD" setting a day.
		internal void GatherUsageSettings() {
			// The like pattern matches every setting whose name starts with "usage20"; each entry
			// keeps the setting name as its key and the string value as its value.
			Controller.InheritedSetting[] rows = (Controller.InheritedSetting[]) App.Controller.Settings.Select("SettingsName like 'usage20%'");
			usageStatistics = new DictionaryEntry[rows.Length];
			for (int i = 0; i < rows.Length; i++) {
				usageStatistics[i] = new DictionaryEntry(rows[i].SettingsName, rows[i].StringValue);
			}
		}

		internal void ClearUsageSettings() {
			// Uses the same pattern as GatherUsageSettings, so it deletes the same rows that were
			// gathered.
			Controller.InheritedSetting[] toDelete = (Controller.InheritedSetting[]) App.Controller.Settings.Select("SettingsName like 'usage20%'");
			foreach (Controller.InheritedSetting row in toDelete ) {
				row.Delete();
			}
		}
		
		/// <summary>
		/// Each expired ad becomes one string of its values in the column order listed below,
		/// joined by "|", and the header is built from the same list, so the positions line up.
		/// </summary>
		internal void GatherAdsStatistics() {
			string separator = "|";

			int[] cols = {
							 App.Controller.Ads.IdColumn.Ordinal,
							 App.Controller.Ads.ProviderColumn.Ordinal,
							 App.Controller.Ads.ContentsHashColumn.Ordinal,
							 App.Controller.Ads.Impr_1_9Column.Ordinal,
							 App.Controller.Ads.SOS_1_9Column.Ordinal,
							 App.Controller.Ads.Impr_10_29Column.Ordinal,
							 App.Controller.Ads.SOS_10_29Column.Ordinal,
							 App.Controller.Ads.Impr_30_300Column.Ordinal,
							 App.Controller.Ads.SOS_30_300Column.Ordinal,
							 App.Controller.Ads.ClicksColumn.Ordinal,
							 App.Controller.Ads.ClickTimesColumn.Ordinal,
							 App.Controller.Ads.BookmarksColumn.Ordinal,
							 App.Controller.Ads.BookmarkTimesColumn.Ordinal
						 };
			
			Controller.InheritedAd[] allAds = App.AdServer.GetExpiredAds();
			// Reset to an array with one slot per expired ad, so with no expired ads it becomes
			// empty, while the early return below leaves adsColumnNames as it was.
			this.adsStatistics = new string[allAds.Length];
			
			for (int i = 0; i < allAds.Length; i++) {
				Controller.InheritedAd row = allAds[i];
				string[] values = new string[cols.Length];
				
				for (int j = 0; j < cols.Length; j++) {
					// Each cell is turned into text with ToString in the order of cols.
					values[j] = row[cols[j]].ToString();
				}

				this.adsStatistics[i] = String.Join(separator, values);
			}
			if (allAds.Length == 0) {
				return;
			}
			
			string[] columnNames = new string[cols.Length];
			for (int j = 0; j < cols.Length; j++) {
				columnNames[j] = App.Controller.Ads.Columns[cols[j]].ColumnName;
			}
			this.adsColumnNames = String.Join(separator, columnNames);
		}
		
		/// <summary>
		/// Deletes through the ad server, which also supplies the expired ads read in
		/// GatherAdsStatistics.
		/// </summary>
		internal void ClearAdsStatistics() {
			App.AdServer.DeleteExpiredAds();
		}

	}

	/// <summary>
	/// Holds the status bar's message, images and line status. Its setters raise events only when
	/// the value changes, posting them to the main form's thread when the caller is on another
	/// thread.
	/// </summary>
	public class StatusBarData
	{
		/// <summary>
		/// Carries the old and new status to LineStatusChanged handlers.
		/// </summary>
		public class LineStatusChangedEventArgs 
		{
			LineStatus previousLineStatus;
			LineStatus newLineStatus;

			public LineStatusChangedEventArgs(LineStatus previousLineStatus, LineStatus newLineStatus)
			{
				this.previousLineStatus = previousLineStatus;
				this.newLineStatus = newLineStatus;
			}
			public LineStatus PreviousLineStatus { get { return previousLineStatus; } }
			public LineStatus NewLineStatus		 { get { return newLineStatus; }	}
		}

		public delegate void LineStatusChangedEventHandler(object sender, LineStatusChangedEventArgs args);

		/// <summary>
		/// Default tips for each status, used by SetLineStatus when no message is passed.
		/// </summary>
		const string lineDisonnected = "Not yet connected to the Accomplice Service...";
		const string lineOK = "Connected to the Accomplice Service";
		const string lineOKUpgrade = "Connected to the Accomplice Service. A newer version of Accomplice is available for download.";
		const string lineMustUpgrade = "A newer version of Accomplice must be installed in order to work online";
		const string lineServerError = "Error communicating with the Accomplice Service.";
		const string lineError = "Offline - Communication with the Accomplice Service could not be established.";
		const string lineNotVerified = "Registration not complete. Please, verify your registered e-mail(s).";
		const string lineNotVerifiedUpgrade = "Registration not complete. Please, verify your registered e-mail(s). A newer version of Accomplice is available for download.";

		private static readonly System.Drawing.Bitmap lineDisonnectedBmp;
		private static readonly System.Drawing.Bitmap lineOKBmp;
		private static readonly System.Drawing.Bitmap lineOKUpgradeBmp;
		private static readonly System.Drawing.Bitmap lineMustUpgradeBmp;
		private static readonly System.Drawing.Bitmap lineServerErrorBmp;
		private static readonly System.Drawing.Bitmap lineErrorBmp;
		private static readonly System.Drawing.Bitmap lineNotVerifiedBmp;
		private static readonly System.Drawing.Bitmap lineNotVerifiedUpgradeBmp;

		/// <summary>
		/// Loads the status bitmaps once per process; every instance shares these same objects.
		/// </summary>
		static StatusBarData() {
			StatusBarData.lineDisonnectedBmp = Images.GetBitmap("LineDisconnected.bmp");
			StatusBarData.lineOKBmp = Images.GetBitmap("LineOK.bmp");
			StatusBarData.lineOKUpgradeBmp = Images.GetBitmap("LineOKUpgrade.bmp");
			StatusBarData.lineMustUpgradeBmp = Images.GetBitmap("LineMustUpgrade.bmp");
			StatusBarData.lineServerErrorBmp = Images.GetBitmap("LineServerError.bmp");
			StatusBarData.lineErrorBmp = Images.GetBitmap("LineError.bmp");
			StatusBarData.lineNotVerifiedBmp = Images.GetBitmap("LineOKNotValidated.bmp");
			StatusBarData.lineNotVerifiedUpgradeBmp = Images.GetBitmap("LineOKNotValidatedUpgrade.bmp");
		}

		LineStatus lineStatus = LineStatus.Unknown;
		string statusBarMessage = string.Empty;
		string lineStatusTip = string.Empty;

		/// <summary>
		/// Starts in Unknown with the disconnected tip and bitmap, the same pair the Unknown case
		/// sets, so a later SetLineStatus(Unknown) is no change.
		/// </summary>
		public StatusBarData()
		{
			this.lineStatusTip = StatusBarData.lineDisonnected;
			this.lineBmp = StatusBarData.lineDisonnectedBmp;
		}

		public LineStatus LineStatus {
			get { return lineStatus; }
		}
		public event LineStatusChangedEventHandler LineStatusChanged;

		public string StatusBarMessage {
			get { return statusBarMessage;} 
			set 
			{ 
				// Null is stored as an empty string, and the event fires only when the new value
				// differs from the stored one.
				if (statusBarMessage != value) {
					statusBarMessage = value == null ? string.Empty : value;
					if (statusBarMessageChanged != null) {
						// BeginInvoke posts the handler to the main form's thread and returns at
						// once; handlers receive the new message string as sender, not this
						// object.
						if (App.MainForm.InvokeRequired) {
							App.MainForm.BeginInvoke(statusBarMessageChanged, new Object[] { this.statusBarMessage, System.EventArgs.Empty } );
						} else {
							statusBarMessageChanged(this.statusBarMessage, System.EventArgs.Empty);
						}
					}
				}
			}
		}

		public event System.EventHandler StatusBarMessageChanged
		{
			// Synchronized on an instance accessor locks the object, so adding and removing
			// handlers cannot interleave; the backing delegate fields are declared further down.
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add {
				statusBarMessageChanged += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove {
				statusBarMessageChanged -= value;
			}
		}

		public System.Drawing.Image StatusBarBmp {
			get { return statusBarBmp;}
			set { 
				// Images are compared by reference, so a different object with the same picture
				// still raises the event.
				if (statusBarBmp != value) {
					statusBarBmp = value;
					if (statusBarBmpChanged != null) {
						if (App.MainForm.InvokeRequired) {
							App.MainForm.BeginInvoke(statusBarBmpChanged, new Object[] { this.statusBarBmp, System.EventArgs.Empty } );
						} else {
							statusBarBmpChanged(this.statusBarBmp, System.EventArgs.Empty);
						}
					}
				}
			}
		}

		public event System.EventHandler StatusBarBmpChanged
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add {
				statusBarBmpChanged += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove {
				statusBarBmpChanged -= value;
			}
		}

		System.Drawing.Image statusBarBmp;
		System.EventHandler statusBarBmpChanged;


		public System.Drawing.Image LineStatusBmp {
			get { return lineBmp;}
			set { 
				// Same pattern as StatusBarBmp; SetLineStatus writes lineBmp directly and raises
				// lineBmpChanged itself.
				if (lineBmp != value) {
					lineBmp = value;
					if (lineBmpChanged != null) {
						if (App.MainForm.InvokeRequired) {
							App.MainForm.BeginInvoke(lineBmpChanged, new Object[] { this.lineBmp, System.EventArgs.Empty } );
						} else {
							lineBmpChanged(this.lineBmp, System.EventArgs.Empty);
						}
					}
				}
			}
		}

		public event System.EventHandler LineStatusBmpChanged
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add {
				lineBmpChanged += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove {
				lineBmpChanged -= value;
			}
		}

		System.Drawing.Image lineBmp;
		System.EventHandler lineBmpChanged;


		public string LineStatusTip {
			get { return lineStatusTip;} 
			set 
			{ 
				if (lineStatusTip != value) {
					// Null becomes an empty string, as in StatusBarMessage.
					lineStatusTip = value == null ? string.Empty : value;
					if (lineStatusTipChanged != null) {
						if (App.MainForm.InvokeRequired) {
							App.MainForm.BeginInvoke(lineStatusTipChanged, new Object[] { this.lineStatusTip, System.EventArgs.Empty } );
						} else {
							lineStatusTipChanged(this.lineStatusTip, System.EventArgs.Empty);
						}
					}
				}
			}
		}

		public event System.EventHandler LineStatusTipChanged
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add {
				lineStatusTipChanged += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove {
				lineStatusTipChanged -= value;
			}
		}

		System.EventHandler statusBarMessageChanged;
		System.EventHandler lineStatusTipChanged;

		/// <summary>
		/// True only for Online and OnlineUpgrade.
		/// </summary>
		public bool ConnectionOK { 
			get {	return (LineStatus == LineStatus.Online || LineStatus == LineStatus.OnlineUpgrade); }
		}
		
		/// <summary>
		/// True for every status except LineError and Unknown, so ServerError, MustUpgrade and the
		/// not-verified states count as reachable.
		/// </summary>
		public bool ConnectionReachable { 
			get {	return (LineStatus != LineStatus.LineError && LineStatus != LineStatus.Unknown); }
		}

		/// <summary>
		/// With no arguments the status is set to Online.
		/// </summary>
		public void SetLineStatus() 
		{
			SetLineStatus(LineStatus.Online, null);
		}
		
		public void SetLineStatus(LineStatus lineStatus) 
		{
			SetLineStatus(lineStatus, null);
		}

		/// <summary>
		/// On a change it picks the bitmap and, when no message is given, the default tip, writing
		/// the fields directly so the property setters' events do not fire; the events are raised
		/// explicitly afterwards. A passed message then replaces the tip whether or not the status
		/// changed.
		/// </summary>
		public void SetLineStatus(LineStatus lineStatus, string message) 
		{
			if (this.lineStatus != lineStatus) {
				LineStatus oldLineStatus = this.lineStatus;
				this.lineStatus = lineStatus;
				switch (lineStatus) 
				{
					case LineStatus.Unknown :
						this.lineBmp = StatusBarData.lineDisonnectedBmp;
						if (message == null || message == string.Empty) {
							this.lineStatusTip = StatusBarData.lineDisonnected;
						}
						break;
					case LineStatus.Online :
						this.lineBmp = StatusBarData.lineOKBmp;
						if (message == null || message == string.Empty) {
							this.lineStatusTip = StatusBarData.lineOK;
						}
						break;
					case LineStatus.OnlineUpgrade :
						this.lineBmp = StatusBarData.lineOKUpgradeBmp;
						if (message == null || message == string.Empty) {
							this.lineStatusTip = StatusBarData.lineOKUpgrade;
						}
						break;
					case LineStatus.MustUpgrade :
						this.lineBmp = StatusBarData.lineMustUpgradeBmp;
						if (message == null || message == string.Empty) {
							this.lineStatusTip = StatusBarData.lineMustUpgrade;
						}
						break;
					case LineStatus.ServerError :
						this.lineBmp = StatusBarData.lineServerErrorBmp;
						if (message == null || message == string.Empty) {
							this.lineStatusTip = StatusBarData.lineServerError;
						}
						break;
					case LineStatus.LineError :
						this.lineBmp = StatusBarData.lineErrorBmp;
						if (message == null || message == string.Empty) {
							this.lineStatusTip = StatusBarData.lineError;
						}
						break;
					case LineStatus.UserNotVerified :
						this.lineBmp = StatusBarData.lineNotVerifiedBmp;
						if (message == null || message == string.Empty) {
							this.lineStatusTip = StatusBarData.lineNotVerified;
						}
						break;
					case LineStatus.UserNotVerifiedUpgrade :
						this.lineBmp = StatusBarData.lineNotVerifiedUpgradeBmp;
						if (message == null || message == string.Empty) {
							this.lineStatusTip = StatusBarData.lineNotVerifiedUpgrade;
						}
						break;
					// For a value outside the listed cases, the new status is already stored but
					// the method returns without raising any event or applying the message.
					default :
						return;
				}
				// Raised on every status change, even when the chosen bitmap is the one already
				// shown.
				if (lineBmpChanged != null) {
					if (App.MainForm.InvokeRequired) {
						App.MainForm.BeginInvoke(lineBmpChanged, new Object[] { this.lineBmp, System.EventArgs.Empty } );
					} else {
						lineBmpChanged(this.lineBmp, System.EventArgs.Empty);
					}
				}

				// Unlike the other events, this one is invoked directly on the calling thread and
				// is not posted to the main form.
				if (LineStatusChanged != null) {
					LineStatusChanged(this, new LineStatusChangedEventArgs(oldLineStatus, lineStatus));
				}

				if (lineStatusTipChanged != null) {
					// When a message was passed, the tip event is left to the block below, so it
					// fires once rather than twice.
					if (message == null || message == string.Empty) {
						if (App.MainForm.InvokeRequired) {
							App.MainForm.BeginInvoke(lineStatusTipChanged, new Object[] { this.lineStatusTip, System.EventArgs.Empty } );
						} else {
							lineStatusTipChanged(this.lineStatusTip, System.EventArgs.Empty);
						}
					}
				}
			}
			// Example: SetLineStatus(ServerError, "Timeout") while Online switches the bitmap but
			// keeps the old tip in the switch, raises the bitmap and status events, then sets the
			// tip to "Timeout" here and raises the tip event once.
			if (message != null && message != string.Empty && message != this.lineStatusTip) {
				this.lineStatusTip = message;
				if (lineStatusTipChanged != null) {
					if (App.MainForm.InvokeRequired) {
						App.MainForm.BeginInvoke(lineStatusTipChanged, new Object[] { this.lineStatusTip, System.EventArgs.Empty } );
					} else {
						lineStatusTipChanged(this.lineStatusTip, System.EventArgs.Empty);
					}
				}
			}
		}

	}

	/// <summary>
	/// Collects the rows to synchronize with one contact. Most rows are keyed by Id; link and share
	/// rows use composite text keys.
	/// </summary>
	public class SyncList {
		
		private System.Collections.Hashtable activityBases;
		private System.Collections.Hashtable activities;
		private System.Collections.Hashtable notes;
		private System.Collections.Hashtable activitiesNotes;
		private System.Collections.Hashtable activitiesRelations;
		private System.Collections.Hashtable activitiesShares;
		private System.Collections.Hashtable shareChanges;
		private System.Collections.Hashtable syncs;
		/// <summary>
		/// Only stored and exposed through ContactId; no method here uses it.
		/// </summary>
		private int contactId;

		public SyncList(int contactId) {
			this.contactId = contactId;
			
			this.activityBases = new System.Collections.Hashtable();
			this.activities = new System.Collections.Hashtable();
			this.notes = new System.Collections.Hashtable();
			this.activitiesNotes = new System.Collections.Hashtable();
			this.activitiesRelations = new System.Collections.Hashtable();
			this.activitiesShares = new System.Collections.Hashtable();
			this.shareChanges = new System.Collections.Hashtable();
			this.syncs = new System.Collections.Hashtable();
		}

		public int ContactId {
			get { return contactId; }
			set { contactId = value; }
		}
		
		/// <summary>
		/// Assigning a new table replaces the whole collection, and later Add and Get calls use the
		/// replacement.
		/// </summary>
		public System.Collections.Hashtable Activities {
			get { return activities; }
			set { activities = value; }
		}
		
		public System.Collections.Hashtable ActivitiesRelations {
			get { return activitiesRelations; }
			set { activitiesRelations = value; }
		}

		public System.Collections.Hashtable ActivitiesShares {
			get { return activitiesShares; }
			set { activitiesShares = value; }
		}

		/// <summary>
		/// A later base with the same Id replaces the earlier one, unlike activities, relations and
		/// shares, where the first one added is kept.
		/// </summary>
		public void AddActivityBase(Controller.InheritedActivityBase activityBase) {
			this.activityBases[activityBase.Id] = activityBase;
		}
		
		public void AddActivity(Controller.InheritedActivity activity) {
			//Exceptional behavior here : we don't overwrite activites added before
			if (!(activities.ContainsKey(activity.Id)) ) activities[activity.Id] = activity;
		}

		public void AddNote(Controller.InheritedNote note) {
			this.notes[note.Id] = note;
		}

		public void AddActivitiesNote(Controller.InheritedActivitiesNotesLink activitiesNote) {
			// The two ids are joined as text with a separator, so each pair has its own key and
			// only a link for the same pair replaces an earlier one.
			this.activitiesNotes[activitiesNote.ActivityBaseId.ToString() + "|" + activitiesNote.NoteId.ToString()] = activitiesNote;
		}
		
		public void AddActivitiesRelations(Controller.InheritedActivitiesRelation activitiesRelation) {
			//Exceptional behavior here : we don't overwrite activites relations added before
			if (!(activitiesRelations.ContainsKey(activitiesRelation.Id)))	activitiesRelations[activitiesRelation.Id] = activitiesRelation;
		}
 
		public void AddActivitiesShare(Controller.InheritedActivitiesShare share) {
			// The key joins the three values as text with a separator, so each triple has its own
			// string; the first share added under a key is kept.
			string key = share.ActivityBaseId.ToString() + "|" + share.ContactId.ToString() + "|" + share.RoleType.ToString();
			//Exceptional behavior here : we don't overwrite activites shares added before
			if (!(activitiesShares.ContainsKey(key)))
							activitiesShares[key] = share;
		}
		
		public void AddShareChange(Controller.InheritedShareChange shareChange) {
			this.shareChanges[shareChange.Id] = shareChange;
		}
		
		public void AddSync(Controller.InheritedSync sync) {
			this.syncs[sync.Id] = sync;
		}
		
		/// <summary>
		/// Returns null when no activity was added under that Id, because the Hashtable indexer
		/// gives null for a missing key.
		/// </summary>
		public Controller.InheritedActivity GetActivity(int activityId) {
			return (Controller.InheritedActivity) this.activities[activityId];
		}
		
		public Controller.InheritedActivitiesShare GetActivityShare(int activityId, int contactId) {
			// Shares are stored under string keys that also hold the role, so the stored shares
			// are searched for the first one matching the activity and contact.
			foreach (Controller.InheritedActivitiesShare share in this.activitiesShares.Values) {
				if (share.ActivityBaseId == activityId && share.ContactId == contactId) {
					return share;
				}
			}
			return null;
		}

		public Controller.InheritedActivitiesRelation GetActivitiesRelation(int parentId, int childId) {
			// Relations are stored by their own Id, so the stored relations are searched for the
			// first one joining the parent and the child.
			foreach (Controller.InheritedActivitiesRelation relation in this.activitiesRelations.Values) {
				if (relation.ParentId == parentId && relation.ActivityId == childId) {
					return relation;
				}
			}
			return null;
		}
		
		/// <summary>
		/// The returned collections are live views of the hashtables, in no set order, and adding
		/// to a table while enumerating its view throws.
		/// </summary>
		public System.Collections.ICollection GetActivityBasesCollection() {
			return activityBases.Values;
		}
		
		public System.Collections.ICollection GetActivitiesCollection() {
			return activities.Values;
		}
		
		public System.Collections.ICollection GetNotesCollection() {
			return notes.Values;
		}
		
		public System.Collections.ICollection GetActivitiesNotesCollection() {
			return activitiesNotes.Values;
		}
		
		public System.Collections.ICollection GetActivitiesRelationsCollection() {
			return activitiesRelations.Values;
		}
		
		public System.Collections.ICollection GetActivitiesSharesCollection() {
			return activitiesShares.Values;
		}
		
		public System.Collections.ICollection GetShareChangesCollection() {
			return shareChanges.Values;
		}

		public System.Collections.ICollection GetSyncsCollection() {
			return syncs.Values;
		}
	}
}
