/*
 * Exposes each user preference as a form property that reads or writes an editor control directly,
 * so most values live only in the controls; the notes font and colour are the exceptions and are
 * held in fields. Init fills these properties from App.Preferences, App.Identity, App.Checker and
 * the global proxy selection, and turns groups of controls on or off depending on whether
 * App.SyncController exists. The email client and profile properties work on combo items whose Tag
 * holds an EmailElement pairing a name with a UseEmail mode. Their setters search those item
 * lists, so the mode must be set before the name, and profiles must be loaded before either
 * profile property is set.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Security.Principal;
using System.IO;
using System.Net;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;

namespace Solnotec {
	public partial class UserPreferencesFrm : System.Windows.Forms.Form {
		#region Properties

		/// <summary>
		/// Only toggles the checkbox; Init sets its starting state from whether a startup shortcut
		/// exists, not from stored preferences.
		/// </summary>
		public bool StartWithWindows {
			get {return chkStartWithWindows.Checked;}
			set {chkStartWithWindows.Checked = value;}
		}

		/// <summary>
		/// The option set holds the enum as a boxed int, and the getter unboxes it back, so the
		/// control's item values are expected to be the underlying values of AppFormState.
		/// </summary>
		public AppFormState InitialAppFormState {
			get {return (AppFormState)rdoStartWindowMode.Value;}
			set {rdoStartWindowMode.Value = (int)value;}
		}

		public bool MiniBarEnabled {
			get {return chkToolbar.Checked;}
			set {chkToolbar.Checked = value;}
		}

		#region Identity

		public string FirstName {
			get {return contactInfoCtl.FirstName;}
			set {contactInfoCtl.FirstName = value;}
		}

		public string LastName {
			get {return contactInfoCtl.LastName;}
			set {contactInfoCtl.LastName = value;}
		}

		public string Alias {
			get {return contactInfoCtl.Alias;}
			set {contactInfoCtl.Alias = value;}
		}

		/// <summary>
		/// Passes the dictionary straight to and from contactInfoCtl without making a copy here.
		/// </summary>
		public IDictionary Emails {
			get {return contactInfoCtl.Emails;}
			set {contactInfoCtl.Emails = value;}
		}

		#endregion

		#region Activities

		/// <summary>
		/// Same int round trip as the other enum properties: cmbImportance's item values must be
		/// the underlying values of Controller.Importances.
		/// </summary>
		public Controller.Importances InitialImportance {
			get {return (Controller.Importances)cmbImportance.Value;}
			set {cmbImportance.Value = (int)value;}
		}

		public Controller.OnMyPlates InitialOnMyPlate {
			get {return (Controller.OnMyPlates)rdoOnMyPlate.Value;}
			set {rdoOnMyPlate.Value = (int)value;}
		}

		public ActivitiesListMode StartActivitiesListMode {
			get {return (ActivitiesListMode)rdActListShow.Value;}
			set {rdActListShow.Value = (int)value;}
		}

		public bool SubsInheritSuperActivities {
			get {return chkSubsInheritSuperActivities.Checked;}
			set {chkSubsInheritSuperActivities.Checked = value;}
		}

		public bool NameColumnAutoEdit {
			get {return chkNameColumnAutoEdit.Checked;}
			set {chkNameColumnAutoEdit.Checked = value;}
		}

		/// <summary>
		/// The numeric editor's value is truncated to int on read, so the control is expected to
		/// hold whole days.
		/// </summary>
		public int DefaultSnoozeDays {
			get {return (int)numDefaultSnoozeDays.Value;}
			set {numDefaultSnoozeDays.Value = value;}
		}

		#endregion
		
		#region Notes

		public bool NewActivityOnClick {
			get {return chkNewActivityOnClick.Checked;}
			set {chkNewActivityOnClick.Checked = value;}
		}

		public bool NewNoteInEditor {
			get {return chkNewNoteInEditor.Checked;}
			set {chkNewNoteInEditor.Checked = value;}
		}

		public bool NewNoteOnClick {
			get {return chkNewNoteOnClick.Checked;}
			set {chkNewNoteOnClick.Checked = value;}
		}

		/// <summary>
		/// DefaultValue only tells the designer and serializers what the default is; it does not
		/// set the control, so Init must still assign the stored preference.
		/// </summary>
		[System.ComponentModel.DefaultValue(Controller.NotePrivacy.Public)]
		public Controller.NotePrivacy NewNotesPrivacy {
			get {return (Controller.NotePrivacy)rdoNotesPrivacy.Value;}
			set {rdoNotesPrivacy.Value = (int)value;}
		}

		[System.ComponentModel.DefaultValue(Controller.NotePrivacy.Public)]
		public Controller.NotePrivacy NewNotesOnSharedActivityPrivacy {
			get {return (Controller.NotePrivacy)rdoNotesSharedActivityPrivacy.Value;}
			set {rdoNotesSharedActivityPrivacy.Value = (int)value;}
		}

		/// <summary>
		/// The font is kept in notesFont and the getter returns that field, not whatever the sample
		/// box shows. The setter selects all sample text, applies the font, then calls Select(0,0)
		/// so the sample is left with an empty selection instead of fully highlighted.
		/// </summary>
		public Font NewNotesFont {
			get {return notesFont;}
			set {
				notesFont = value;
				rtfNoteSample.SelectAll();
				rtfNoteSample.SelectionFont = notesFont;
				rtfNoteSample.Select(0,0);
			}
		}

		/// <summary>
		/// Works like NewNotesFont: the colour is kept in notesColor and applied to the whole
		/// sample through a temporary select-all.
		/// </summary>
		public Color NewNotesColor {
			get {return notesColor;}
			set {
				notesColor = value;
				rtfNoteSample.SelectAll();
				rtfNoteSample.SelectionColor = notesColor;
				rtfNoteSample.Select(0,0);
			}
		}
		
		public bool AutoResolveFileAttachment {
			get {return chkAutoResolveFileAttachment.Checked;}
			set {chkAutoResolveFileAttachment.Checked = value;}
		}

		#endregion

		#region Contacts

		/// <summary>
		/// As with the other DefaultValue attributes, this is designer metadata only and sets
		/// nothing at run time.
		/// </summary>
		[System.ComponentModel.DefaultValue(Controller.InitialOwners.FirstTeamMember)]
		public Controller.InitialOwners InitialOwner {
			get {return (Controller.InitialOwners)cmbMyRole.Value;}
			set {cmbMyRole.Value = (int)value;}
		}

		[System.ComponentModel.DefaultValue(Controller.Roles.Contributor)]
		public Controller.Roles DraggedContactRole {
			get {return (Controller.Roles)cmbDragDropRole.Value;}
			set {cmbDragDropRole.Value = (int)value;}
		}

		[System.ComponentModel.DefaultValue(Controller.Roles.Observer)]
		public Controller.Roles DraggedContactMyInitialRole {
			get {return (Controller.Roles)cmbDragDropMyRole.Value;}
			set {cmbDragDropMyRole.Value = (int)value;}
		}

		#endregion

		#region Search

		public bool IncludeForeignActivities {
			get {return chkSearchOthersActivities.Checked;}
			set {chkSearchOthersActivities.Checked = value;}
		}

		public bool IncludeForeignNotes {
			get {return chkSearchOthersNotes.Checked;}
			set {chkSearchOthersNotes.Checked = value;}
		}

		public SearchOn SearchOn {
			get {return (SearchOn)cmbSearchOn.Value;}
			set {cmbSearchOn.Value = (int)value;}
		}

		#endregion

		#region SyncOptions

		public bool SyncOnStart {
			get {return chkSyncOnStart.Checked;}
			set {chkSyncOnStart.Checked = value;}
		}

		public bool SyncOnExit {
			get {return chkSyncOnExit.Checked;}
			set {chkSyncOnExit.Checked = value;}
		}

		public bool EnableAutoSync {
			get {return chkEnableAutoSync.Checked;}
			set {chkEnableAutoSync.Checked = value;}
		}

		/// <summary>
		/// The editor shows seconds while the property uses milliseconds. The setter uses integer
		/// division, so 2500 ms shows as 2 and reads back as 2000.
		/// </summary>
		public int LineCheckInterval {
			get {return ((int)numEdLineCheckInterval.Value) * 1000;}		// convert to milliseconds
			set {numEdLineCheckInterval.Value = value / 1000;}
		}

		#endregion

		#region BackupOptions

		public bool BackupOnStart {
			get {return chkBackupOnStart.Checked;}
			set {chkBackupOnStart.Checked = value;}
		}

		public bool BackupOnExit {
			get {return chkBackupOnExit.Checked;}
			set {chkBackupOnExit.Checked = value;}
		}

		/// <summary>
		/// rdoBackupLocation holds a bool that chooses between a custom folder and none. When it is
		/// false the getter returns an empty string even if edBackupFolder still has text. Setting
		/// null or empty only turns the option off and leaves the old text in the box.
		/// </summary>
		public string BackupFolder {
			get {return (bool)rdoBackupLocation.Value ? edBackupFolder.Text : string.Empty;}
			set {
				if ((value == null) || (value.Length == 0)) {
					rdoBackupLocation.Value = false;
				} else {
					rdoBackupLocation.Value = true;
					edBackupFolder.Text = value;
				}
			}
		}

		public bool BackupHourly {
			get {return chkBackupHourly.Checked;}
			set {chkBackupHourly.Checked = value;}
		}

		public bool BackupDaily {
			get {return chkBackupDaily.Checked;}
			set {chkBackupDaily.Checked = value;}
		}

		public bool BackupWeekly {
			get {return chkBackupWeekly.Checked;}
			set {chkBackupWeekly.Checked = value;}
		}

		#endregion

		#region Connectivity

		/// <summary>
		/// Every connectivity property below passes straight through to proxyConfigCtl, which holds
		/// the values.
		/// </summary>
		public bool DoNotUseProxy {
			get {return proxyConfigCtl.DoNotUseProxy;}
			set {proxyConfigCtl.DoNotUseProxy = value;}
		}

		public bool UseIEProxySettings {
			get {return proxyConfigCtl.UseIEProxySettings;}
			set {proxyConfigCtl.UseIEProxySettings = value;}
		}

		public bool UseProxyServer {
			get {return proxyConfigCtl.UseProxyServer;}
			set {proxyConfigCtl.UseProxyServer = value;}
		}

		public bool DiscoverProxy {
			get {return proxyConfigCtl.DiscoverProxy;}
			set {proxyConfigCtl.DiscoverProxy = value;}
		}

		public bool UsePACScript {
			get {return proxyConfigCtl.UsePACScript;}
			set {proxyConfigCtl.UsePACScript = value;}
		}

		public string UrlPACScript {
			get {return proxyConfigCtl.UrlPACScript;}
			set {proxyConfigCtl.UrlPACScript = value;}
		}

		public bool UseProxyServerAddress {
			get {return proxyConfigCtl.UseProxyServerAddress;}
			set {proxyConfigCtl.UseProxyServerAddress = value;}
		}

		public string ProxyAddress {
			get {return proxyConfigCtl.ProxyAddress;}
			set {proxyConfigCtl.ProxyAddress = value;}
		}

		public ushort ProxyPort {
			get {return proxyConfigCtl.ProxyPort;}
			set {proxyConfigCtl.ProxyPort = value;}
		}

		public bool BypassProxyForLocal {
			get {return proxyConfigCtl.BypassProxyForLocal;}
			set {proxyConfigCtl.BypassProxyForLocal = value;}
		}

		public string BypassProxy {
			get {return proxyConfigCtl.BypassProxy;}
			set {proxyConfigCtl.BypassProxy = value;}
		}

		public bool UseProxyCredentials {
			get {return proxyConfigCtl.UseProxyCredentials;}
			set {proxyConfigCtl.UseProxyCredentials = value;}
		}

		public string ProxyDomain {
			get {return proxyConfigCtl.ProxyDomain;}
			set {proxyConfigCtl.ProxyDomain = value;}
		}

		public string ProxyUser {
			get {return proxyConfigCtl.ProxyUser;}
			set {proxyConfigCtl.ProxyUser = value;}
		}

		/// <summary>
		/// Read-only, so callers can tell whether the password was edited before saving it.
		/// </summary>
		public bool ProxyPasswordChanged {
			get {return proxyConfigCtl.ProxyPasswordChanged;}
		}

		public string ProxyPassword {
			get {return proxyConfigCtl.ProxyPassword;}
			set {proxyConfigCtl.ProxyPassword = value;}
		}

		#endregion

		#region Email
		public bool ShowEMail {
			get {return chkShowEmails.Checked;}
			set {chkShowEmails.Checked = value;}
		}

		public bool UseEmailImportance {
			get {return chkUseEmailImportance.Checked;}
			set {chkUseEmailImportance.Checked = value;}
		}

		/// <summary>
		/// Reading with nothing selected selects item 0 as a side effect. The setter does nothing
		/// if the current item already has the requested mode. For Default it selects the first
		/// item tagged Default, which Init inserts at index 0. For any other mode it keeps the
		/// current client name and picks the first item with that name whose mode is not Default.
		/// Example: with "The default (A)" selected, setting Specific moves the selection to plain
		/// "A". If nothing matches, the selection stays as it was.
		/// </summary>
		public UseEmail UseEmailClient {
			get {
				if (cmbEmailClients.SelectedItem == null) {
					cmbEmailClients.SelectedIndex = 0;
				}
				return ((EmailElement)cmbEmailClients.SelectedItem.Tag).Use;
			}
			set {
				if (cmbEmailClients.SelectedItem == null) {
					cmbEmailClients.SelectedIndex = 0;
				}
				if (((EmailElement)cmbEmailClients.SelectedItem.Tag).Use != value) {
					if (value == UseEmail.Default) {
						foreach (ValueListItem vli in cmbEmailClients.Items) {
							if (((EmailElement)vli.Tag).Use == UseEmail.Default) {
								cmbEmailClients.SelectedItem = vli;
								break;
							}
						}
					} else {
						string clientName = ((EmailElement)cmbEmailClients.SelectedItem.Tag).Name;
						foreach (ValueListItem vli in cmbEmailClients.Items) {
							if ((((EmailElement)vli.Tag).Name == clientName) &&
								(((EmailElement)vli.Tag).Use != UseEmail.Default)) {
								cmbEmailClients.SelectedItem = vli;
								break;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Several items can share a name, since the default entry repeats one client's name. The
		/// setter first looks for an item with the new name and the current item's mode, and
		/// returns as soon as it finds one. Only if that fails does it take the first item with the
		/// name in any mode. Setting UseEmailClient first therefore lets the chosen mode survive
		/// this call.
		/// </summary>
		public string EmailClient {
			get {
				if (cmbEmailClients.SelectedItem == null) {
					cmbEmailClients.SelectedIndex = 0;
				}
				return ((EmailElement)cmbEmailClients.SelectedItem.Tag).Name;
			}
			set {
				if (cmbEmailClients.SelectedItem == null) {
					cmbEmailClients.SelectedIndex = 0;
				}
				if (((EmailElement)cmbEmailClients.SelectedItem.Tag).Name != value) {
					// could be two or more profiles associated to same email client
					UseEmail use = ((EmailElement)cmbEmailClients.SelectedItem.Tag).Use;
					foreach (ValueListItem vli in cmbEmailClients.Items) {
						if ((((EmailElement)vli.Tag).Name == value) &&
							(((EmailElement)vli.Tag).Use == use)) {
							cmbEmailClients.SelectedItem = vli;
							return;
						}
					}
					// If none was selected, look for the other possibility
					foreach (ValueListItem vli in cmbEmailClients.Items) {
						if (((EmailElement)vli.Tag).Name == value) {
							cmbEmailClients.SelectedItem = vli;
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// With no profiles loaded, the getter reports Default and the setter does nothing. For
		/// Specific, the search skips items whose name differs from the current item's name, unless
		/// that name is null. For any other mode it takes the first item with that mode.
		/// </summary>
		public UseEmail UseEmailProfile {
			get {
				if (cmbEmailProfiles.Items.Count == 0) {
					return UseEmail.Default;
				}
				if (cmbEmailProfiles.SelectedItem == null) {
					cmbEmailProfiles.SelectedIndex = 0;
				}
				return ((EmailElement)cmbEmailProfiles.SelectedItem.Tag).Use;
			}
			set {
				if (cmbEmailProfiles.Items.Count == 0) {
					return;
				}
				if (cmbEmailProfiles.SelectedItem == null) {
					cmbEmailProfiles.SelectedIndex = 0;
				}
				if (((EmailElement)cmbEmailProfiles.SelectedItem.Tag).Use != value) {
					if (value == UseEmail.Specific) {
						string clientName = ((EmailElement)cmbEmailProfiles.SelectedItem.Tag).Name;
						foreach (ValueListItem vli in cmbEmailProfiles.Items) {
							if ((clientName != null) && (clientName != ((EmailElement)vli.Tag).Name)) {
								continue;
							}
							if (((EmailElement)vli.Tag).Use == value) {
								cmbEmailProfiles.SelectedItem = vli;
								break;
							}
						}
					} else {
						foreach (ValueListItem vli in cmbEmailProfiles.Items) {
							if (((EmailElement)vli.Tag).Use == value) {
								cmbEmailProfiles.SelectedItem = vli;
								break;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// An empty profile list reads as an empty string and ignores writes. The getter returns
		/// the tag's Name, while the setter matches the value against each item's DisplayText. It
		/// stops at the first match and leaves the selection unchanged if none is found.
		/// </summary>
		public string EmailProfile {
			get {
				if (cmbEmailProfiles.Items.Count == 0) {
					return string.Empty;
				}
				if (cmbEmailProfiles.SelectedItem == null) {
					cmbEmailProfiles.SelectedIndex = 0;
				}
				return ((EmailElement)cmbEmailProfiles.SelectedItem.Tag).Name;
			}
			set {
				if (cmbEmailProfiles.Items.Count == 0) {
					return;
				}
				if (cmbEmailProfiles.SelectedItem == null) {
					cmbEmailProfiles.SelectedIndex = 0;
				}
				if (((EmailElement)cmbEmailProfiles.SelectedItem.Tag).Name != value) {
					foreach (ValueListItem vli in cmbEmailProfiles.Items) {
						if (vli.DisplayText == value) {
							cmbEmailProfiles.SelectedItem = vli;
							break;
						}
					}
				}
			}
		}

		public bool LoadEMailsAtStartup {
			get {return chkLoadEmailsAtStart.Checked;}
			set {chkLoadEmailsAtStart.Checked = value;}
		}

		public bool ShowEmailBodyInTooltip {
			get {return chkShowEmailBodyInTooltip.Checked;}
			set {chkShowEmailBodyInTooltip.Checked = value;}
		}

		public bool ShowCalendar {
			get {return chkShowCalendar.Checked;}
			set {chkShowCalendar.Checked = value;}
		}

		public bool LoadCalendarAtStartup {
			get {return chkStartCalCtl.Checked;}
			set {chkStartCalCtl.Checked = value;}
		}
		#endregion

		#region Outlook Tasks

		public bool ActivitiesOverrideOutlookTasks {
			// The option set stores strings here instead of enum values. Only "OverrideOutlook"
			// reads as true, and false is written as "Sync".
			get {return optTasksSyncMode.Value.ToString() == "OverrideOutlook";}
			set {optTasksSyncMode.Value = (value ? "OverrideOutlook" : "Sync");}
		}

		public bool DeletedTasksCauseActivityDeletion {
			// Only "Delete" reads as true, and false is written as "Cancel".
			get {return optDeleteOnOutlookSyncDelete.Value.ToString() == "Delete";}
			set {optDeleteOnOutlookSyncDelete.Value = (value ? "Delete" : "Cancel");}
		}

		#endregion

		#region Visuals

		public bool ShowWatermarks {
			get {return chkShowWatermarks.Checked;}
			set {chkShowWatermarks.Checked = value;}
		}

		public bool DrawVerticalDividers {
			get {return chkDrawVerticalDividers.Checked;}
			set {chkDrawVerticalDividers.Checked = value;}
		}

		#endregion

		#region Sounds

		public bool SoundsEnabled {
			get {return chkSoundsEnabled.Checked;}
			set {chkSoundsEnabled.Checked = value;}
		}

		public bool ReminderSoundsEnabled {
			get {return chkReminderSoundsEnabled.Checked;}
			set {chkReminderSoundsEnabled.Checked = value;}
		}

		#endregion

		#endregion

		/// <summary>
		/// Copies current settings into the controls through the properties above. Order matters in
		/// places: the email client list is built before its selection properties are used, and
		/// profiles are loaded before the profile properties are set.
		/// </summary>
		private void Init() {
			#region StartupOptions
			string[] cmdLineArgs = Environment.GetCommandLineArgs();
			// With "-U3" among the command-line arguments, the startup-shortcut check is skipped
			// and the checkbox is disabled.
			runningFromU3 = Util.ArrayFind(cmdLineArgs, "-U3") > -1;
			if (!runningFromU3) {
				// The StartWithWindows checkbox mirrors whether this shortcut file exists in the
				// user's Startup folder.
				FileInfo lnk = new FileInfo(System.IO.Path.Combine(Environment.GetFolderPath(System.Environment.SpecialFolder.Startup),"Accomplice.lnk"));
				chkStartWithWindows.Checked = lnk.Exists;
			} else {
				chkStartWithWindows.Enabled = false;
			}
			InitialAppFormState = App.Preferences.InitialAppFormState;
			MiniBarEnabled = App.MainForm.UseMiniBar;
			#endregion

			#region Identity
			FirstName = App.Identity.FirstName;
			LastName = App.Identity.LastName;
			Alias = App.Identity.Alias;
			contactInfoCtl.InitializeFromAppIdentity();
			#endregion

			#region Activities
			NewActivityOnClick = App.Preferences.NewActivityOnClick;
			InitialImportance = App.Preferences.ActivityInitialImportance;
			InitialOnMyPlate = App.Preferences.ActivityInitialOnMyPlate;
			StartActivitiesListMode = App.Preferences.StartActivitiesListMode;
			SubsInheritSuperActivities = App.Preferences.SubsInheritSuperActivities;
			NameColumnAutoEdit = App.Preferences.NameColumnAutoEdit;
			DefaultSnoozeDays = App.Preferences.DefaultSnoozeDays;
			#endregion

			#region Notes
			NewNoteInEditor = App.Preferences.NewNoteInEditor;
			NewNoteOnClick = App.Preferences.NewNoteOnClick;
			NewNotesPrivacy = App.Preferences.NewNotesPrivacy;
			NewNotesOnSharedActivityPrivacy = App.Preferences.NewNotesOnSharedActivityPrivacy;
			// Going through the property also restyles the sample text, and the same happens for
			// the colour on the next line.
			NewNotesFont = App.Preferences.NoteFont;
			NewNotesColor = App.Preferences.NoteFontColor;
			AutoResolveFileAttachment = App.Preferences.AutoResolveFileAttachment;
			#endregion

			#region Contacts
			InitialOwner = App.Preferences.InitialOwner;
			DraggedContactRole = App.Preferences.DraggedContactRole;
			DraggedContactMyInitialRole = App.Preferences.DraggedContactMyInitialRole;
			#endregion

			#region SyncOptions
			SyncOnStart = App.Checker.SyncOnStart;
			SyncOnExit = App.Checker.SyncOnExit;
			EnableAutoSync = App.Checker.AutoSync;
			// App.Checker holds the interval in milliseconds, and the property setter converts it
			// to seconds for the editor.
			LineCheckInterval = App.Checker.LineCheckInterval;
			#endregion

			#region BackupOptions
			BackupOnStart = App.Checker.BackupOnStart;
			BackupOnExit = App.Checker.BackupOnExit;
			// An empty stored folder leaves the custom-location option off.
			BackupFolder = App.Preferences.BackupFolder;
			BackupHourly = App.Checker.HourlyBackupEnabled;
			BackupDaily = App.Checker.DailyBackupEnabled;
			BackupWeekly = App.Checker.WeeklyBackupEnabled;
			#endregion

			#region Search
			IncludeForeignActivities = App.Preferences.IncludeForeignActivities;
			IncludeForeignNotes = App.Preferences.IncludeForeignNotes;
			#endregion

			#region Connectivity
			// If the current global proxy is not a ProxyConfig, the as cast gives null and the
			// whole proxy control is disabled instead of filled.
			ProxyConfig config = GlobalProxySelection.Select as ProxyConfig;
			if (config != null) {
				DoNotUseProxy = config.DoNotUseProxy;
				UseIEProxySettings = config.UseIEProxySettings;
				// The "use proxy server" choice covers discovery, a PAC script or a fixed server,
				// and is forced off when IE settings are used. The fixed-server flag itself goes
				// to UseProxyServerAddress below.
				UseProxyServer = (!config.UseIEProxySettings) && (config.DiscoverProxy || config.UsePACScript
					|| config.UseProxyServer);
				DiscoverProxy = config.DiscoverProxy;
				UsePACScript = config.UsePACScript;
				UrlPACScript = config.UrlPACScript;
				UseProxyServerAddress = config.UseProxyServer;
				ProxyAddress = config.ProxyAddress;
				ProxyPort = config.ProxyPort;
				BypassProxyForLocal = config.BypassProxyForLocal;
				BypassProxy = config.BypassProxy;

				// Credentials come from App.Preferences, not from the proxy config.
				ProxyDomain = App.Preferences.ProxyDomain;
				ProxyUser = App.Preferences.ProxyUser;
				ProxyPassword = App.Preferences.ProxyPassword;
			} else {
				proxyConfigCtl.Enabled = false;
			}
			#endregion

			// The bool is boxed once and handed to every EnableControl call, which unboxes it.
			// These three group boxes follow whether a SyncController exists.
			object enabled = (App.SyncController != null);
			Util.ForEachControl(this, ultraGroupBox18, new Util.ActionWithControlHandler(EnableControl), enabled);
			Util.ForEachControl(this, ultraGroupBox14, new Util.ActionWithControlHandler(EnableControl), enabled);
			Util.ForEachControl(this, ultraGroupBox12, new Util.ActionWithControlHandler(EnableControl), enabled);

			#region Email
			// Each client becomes a Specific item. A non-empty default is then inserted at index 0
			// as a Default item and selected. Example: clients [A, B] with default A give "The
			// default (A)", "A", "B".
			if (App.SyncController != null) {
				ValueListItem item;
				IList emailClients = SyncController.GetEmailClients();
				string defaultEmailClient = SyncController.GetDefaultEmailClient();
				foreach (string emailClient in emailClients) {
					item = new ValueListItem();
					item.DisplayText = emailClient;
					item.Tag = new EmailElement(emailClient, UseEmail.Specific);
					cmbEmailClients.Items.Add(item);
				}
				if ((defaultEmailClient != null) && (defaultEmailClient.Length>0)) {
					item = new ValueListItem();
					item.DisplayText = string.Format("The default ({0})", defaultEmailClient);
					item.Tag = new EmailElement(defaultEmailClient, UseEmail.Default);
					cmbEmailClients.Items.Insert(0, item);
					cmbEmailClients.SelectedIndex = 0;
				}
				ShowEMail = App.Preferences.ShowEMail;
				LoadEMailsAtStartup = App.Preferences.LoadEMailsAtStartup;
				ShowCalendar = App.Preferences.ShowCalendar;
				LoadCalendarAtStartup = App.Preferences.LoadCalendarAtStartup;

				ShowEmailBodyInTooltip = App.Preferences.ShowEmailBodyInTooltip;
				UseEmailImportance = App.Preferences.UseEmailImportance;
				// The mode is set before the client name so that EmailClient's setter can keep it.
				// In Default mode the name is read back from the selected default item; otherwise
				// the stored name is selected. Either way, profiles are loaded for that client.
				UseEmailClient = App.Preferences.UseEmailClient;
				if (UseEmailClient == UseEmail.Default) {
					SetProfiles(EmailClient);
				} else {
					EmailClient = App.Preferences.EmailClient;
					SetProfiles(App.Preferences.EmailClient);
				}
				// Profiles were loaded by SetProfiles above, so these setters have items to
				// search. A stored profile name is applied only in Specific mode.
				UseEmailProfile = App.Preferences.UseEmailProfile;
				if (UseEmailProfile == UseEmail.Specific) {
					EmailProfile = App.Preferences.EmailProfile;
				}

				// Chained assignment: the email client and profile controls, the tooltip option
				// and load-at-start all start enabled exactly when the show-emails checkbox is
				// checked.
				lblEmailClients.Enabled = cmbEmailClients.Enabled = lblEmailProfiles.Enabled = cmbEmailProfiles.Enabled =
					chkShowEmailBodyInTooltip.Enabled = chkLoadEmailsAtStart.Enabled = chkShowEmails.Checked;
				// The calendar's load-at-start option is enabled only when the calendar is shown.
				chkStartCalCtl.Enabled = chkShowCalendar.Checked;
			}
			#endregion

			#region OutlookTasks
			ActivitiesOverrideOutlookTasks = App.Preferences.ActivitiesOverrideOutlookTasks;
			DeletedTasksCauseActivityDeletion = App.Preferences.DeletedTasksCauseActivityDeletion;
			#endregion

			#region Hints
			ShowWatermarks = App.Preferences.ShowWatermarks;
			DrawVerticalDividers = App.Preferences.DrawVerticalDividers;
			#endregion

			#region Sounds
			SoundsEnabled = App.Preferences.SoundsEnabled;
			ReminderSoundsEnabled = App.Preferences.ReminderSoundsEnabled;
			#endregion

			licenseControl2.Init();
		}

		#region Utility
		/// <summary>
		/// Callback for Util.ForEachControl; it unboxes enabled, so callers must pass a boxed bool.
		/// It always returns true.
		/// </summary>
		private static bool EnableControl(ContainerControl container, Control control, object enabled) {
			// this is to avoid disabling the group box that contains all the controls
			if (container != control) {
				control.Enabled = (bool)enabled;
			}
			return true;
		}
		#endregion
	}
}
