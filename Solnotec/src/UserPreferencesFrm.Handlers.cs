/*
 * Runs the preferences dialog. Its event handlers keep related controls consistent while the user
 * edits. Save copies every page's values into App.Preferences, App.Checker, the main form and the
 * global proxy, then persists them with Settings.Store. Contact changes are reconciled against the
 * identity's stored email rows and become queued communicator requests. The email-client combo
 * feeds SetProfiles, which caches each client's profile list and rebuilds the profile combo. That
 * combo's visibility then decides whether Save compares profile settings.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
#pragma warning disable 1591
namespace Solnotec
{
	public partial class UserPreferencesFrm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Tag object for an item in the profile combo: it pairs a profile name with how it is
		/// used, which is a named profile, the default, or asking each time.
		/// </summary>
		private class EmailElement
		{
			public EmailElement(string name, UseEmail use)
			{
				this.name = name;
				this.use = use;
			}

			private string name;
			private UseEmail use;

			public string Name
			{
				get { return name; }
			}

			public UseEmail Use
			{
				get { return use; }
			}

		}

		public enum Page { General, Personal, Activities, Sharing, Notes, Search, AutomaticActions, Connection, EmailsCalendar, ImportExport, SightsSounds };

		/// <summary>
		/// Both Apply and OK call this, so it can run several times while the dialog is open; each
		/// run ends by persisting everything with Settings.Store.
		/// </summary>
		private void Save()
		{
			// The startup shortcut follows the checkbox. It is created when checked and missing,
			// deleted when unchecked and present, and left alone when they already agree or when
			// runningFromU3 is set.
			string lnkPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Startup), "Accomplice.lnk");
			FileInfo fi = new FileInfo(lnkPath);

			if(!runningFromU3 && (chkStartWithWindows.Checked != fi.Exists))
			{
				if(chkStartWithWindows.Checked)
				{
					// The shortcut is built through the Windows Script Host shell and points at
					// the running executable, with Settings.ExecPath as its working directory.
					IWshRuntimeLibrary.WshShell shell = new IWshRuntimeLibrary.WshShellClass();
					IWshRuntimeLibrary.IWshShortcut sc = (IWshRuntimeLibrary.IWshShortcut)shell.CreateShortcut(lnkPath);

					sc.TargetPath = Application.ExecutablePath;
					sc.WorkingDirectory = Settings.ExecPath;
					sc.IconLocation = Path.Combine(Settings.ExecPath, "16and32.ico");
					sc.Description = "Accomplice™: Your partner in time™";
					sc.Save();
				}
				else //!chkStartWithWindows.Checked
				{
					fi.Delete();
				}
			}

			App.Preferences.InitialAppFormState = this.InitialAppFormState;
			App.MainForm.UseMiniBar = this.MiniBarEnabled;

			if(contactInfoCtl.Modified)
			{
				// HasToChangeNames is raised only when at least one of the three names actually
				// differs from the stored contact.
				if(App.Identity.Contact.FirstName != FirstName || App.Identity.Contact.LastName != LastName
					|| App.Identity.Contact.Alias != Alias)
				{
					App.Identity.HasToChangeNames = true;
					App.Identity.Contact.FirstName = FirstName;
					App.Identity.Contact.LastName = LastName;
					App.Identity.Contact.Alias = Alias;
				}

				// newSchema maps each edited address to either a string code or an EmailStatus.
				// For example, rows a and b with schema {a: string, c: New} leave a Registered
				// with that code, mark b Deleted, and leave only c for the next loop, which
				// creates a New row for it.
				Controller.InheritedEmail [] ieRows = App.Identity.Contact.GetEmailsRows();
				IDictionary newSchema = this.contactInfoCtl.Emails;
				bool mustVerify = false, commitRegDelChanges = false, mustAdd = false;
				foreach(Controller.InheritedEmail row in ieRows)
				{
					if(newSchema.Contains(row.Email))
					{
						string code = newSchema[row.Email] as string;
						if(code != null)
						{
							row.Code = code;
							row.Status = Controller.EmailStatus.Registered;
							mustVerify = true;
						}
						else if((Controller.EmailStatus)newSchema[row.Email] == Solnotec.Controller.EmailStatus.New && row.Status != Solnotec.Controller.EmailStatus.New)
						{
							row.Status = Controller.EmailStatus.New;
							mustAdd = true;
						}

						// Removing matched addresses leaves newSchema holding only addresses that
						// have no row yet.
						newSchema.Remove(row.Email);
					}
					else
					{
						// Addresses dropped from the edited list keep their row but are marked
						// Deleted, and the deletion is queued below.
						row.Status = Controller.EmailStatus.Deleted;
						commitRegDelChanges = true;
					}
				}

				// Each leftover address gets a new row: a string value makes it Registered with
				// that code, and any other value makes it New.
				foreach(DictionaryEntry info in newSchema)
				{
					Controller.InheritedEmail ieRow = App.Controller.Emails.NewEmailsRow(App.Identity.Contact, (string)info.Key);

					string code = newSchema[ieRow.Email] as string;
					if(code != null)
					{
						ieRow.Status = Controller.EmailStatus.Registered;
						ieRow.Code = code;
						mustVerify = true;
					}
					else
					{
						ieRow.Status = Controller.EmailStatus.New;
						mustAdd = true;
					}

					App.Controller.Emails.AddEmailsRow(ieRow);
				}

				// Only the request kinds whose flag was raised above are queued, in the order add,
				// names, delete, verify.
				if(mustAdd)
					App.Communicator.EnqueueAddEmails();

				// The names go after the new addresses: the service's reply lists my addresses, and
				// the reply to the names would drop those not yet registered.
				if(App.Identity.Registered)
					App.Communicator.EnqueueChangeUserNames();

				if(commitRegDelChanges)
					App.Communicator.EnqueueDeleteEmails();

				if(mustVerify)
					App.Communicator.EnqueueVerifyEmails();

				// The notice appears only when an address request was queued; a change of names
				// alone shows nothing. It also shows nothing when the connection is reachable and
				// the line status is neither MustUpgrade nor ServerError.
				if(mustAdd || commitRegDelChanges || mustVerify)
				{
					if(!App.StatusBarData.ConnectionReachable)
						MessageBox.Show(this, "Your changes will be communicated to the Accomplice service when you are online again", "Accomplice Not Online", MessageBoxButtons.OK, MessageBoxIcon.Information); 
					else if(App.StatusBarData.LineStatus == LineStatus.MustUpgrade)
						MessageBox.Show(this, "Your changes will be communicated to the Accomplice service after you upgrade to the current version of Accomplice", "Could Not Communicate with Accomplice Service", MessageBoxButtons.OK, MessageBoxIcon.Information); 
					else if(App.StatusBarData.LineStatus == LineStatus.ServerError)
						MessageBox.Show(this, App.StatusBarData.LineStatusTip, "Could Not Communicate with Accomplice Service", MessageBoxButtons.OK, MessageBoxIcon.Exclamation); 
				}
			}

			if(licenseControl2.VolumeLicense != null)
				licenseControl2.ProcessVolumeLicense();

			App.Preferences.NewActivityOnClick = this.NewActivityOnClick;
			App.MainForm.ActivitiesList.SetWatermark();
			App.Preferences.ActivityInitialImportance = this.InitialImportance;
			App.Preferences.ActivityInitialOnMyPlate = this.InitialOnMyPlate;
			App.Preferences.StartActivitiesListMode = this.StartActivitiesListMode;
			App.Preferences.SubsInheritSuperActivities = this.SubsInheritSuperActivities;
			App.Preferences.NameColumnAutoEdit = this.NameColumnAutoEdit;
			App.Preferences.DefaultSnoozeDays = this.DefaultSnoozeDays;
			App.Preferences.NewNoteInEditor = this.NewNoteInEditor;
			App.Preferences.NewNoteOnClick = this.NewNoteOnClick;
			App.Preferences.NewNotesPrivacy = this.NewNotesPrivacy;
			App.Preferences.NewNotesOnSharedActivityPrivacy = this.NewNotesOnSharedActivityPrivacy;
			App.Preferences.NoteFont = NewNotesFont;
			App.Preferences.NoteFontColor = NewNotesColor;
			App.Preferences.AutoResolveFileAttachment = this.AutoResolveFileAttachment;
			App.Preferences.InitialOwner = this.InitialOwner;
			App.Preferences.DraggedContactRole = this.DraggedContactRole;
			App.Preferences.DraggedContactMyInitialRole = this.DraggedContactMyInitialRole;

			App.Checker.SyncOnStart = this.SyncOnStart;
			App.Checker.SyncOnExit = this.SyncOnExit;
			App.Checker.AutoSync = this.EnableAutoSync; 
			App.Checker.LineCheckInterval = this.LineCheckInterval;

			App.Checker.BackupOnStart = this.BackupOnStart;
			App.Checker.BackupOnExit = this.BackupOnExit;
			// When the custom location is off, an empty string is stored as the backup folder;
			// btnBrowse then starts from Settings.BackupPath.
			if((bool)rdoBackupLocation.Value)
				App.Preferences.BackupFolder = this.BackupFolder;
			else
				App.Preferences.BackupFolder = string.Empty;
			App.Checker.HourlyBackupEnabled = this.BackupHourly;
			App.Checker.DailyBackupEnabled = this.BackupDaily;
			App.Checker.WeeklyBackupEnabled = this.BackupWeekly;

			App.Preferences.IncludeForeignActivities = IncludeForeignActivities;
			App.Preferences.IncludeForeignNotes = IncludeForeignNotes;


			// Proxy settings and proxy credentials are saved only when the global proxy selection
			// is a ProxyConfig.
			ProxyConfig fsProxy = System.Net.GlobalProxySelection.Select as ProxyConfig;
			if(fsProxy != null)
			{
				// While fsProxy is being changed, the global selection is an empty proxy and the
				// server's service point is looked up under it. Afterwards fsProxy is reinstated,
				// credentials are applied and the lookup is repeated.
				System.Net.GlobalProxySelection.Select = System.Net.GlobalProxySelection.GetEmptyWebProxy();
				System.Net.ServicePointManager.FindServicePoint(App.Communicator.ServerUrl, System.Net.GlobalProxySelection.Select);
				fsProxy.DiscoverProxy = this.DiscoverProxy;
				fsProxy.UsePACScript = this.UsePACScript;
				fsProxy.UrlPACScript = this.UrlPACScript;
				fsProxy.ProxyAddress = this.ProxyAddress;
				fsProxy.ProxyPort = this.ProxyPort;
				fsProxy.BypassProxyForLocal = this.BypassProxyForLocal;
				fsProxy.BypassProxy = this.BypassProxy;
				fsProxy.UseProxyServer = this.UseProxyServerAddress;
				fsProxy.UseIEProxySettings = this.UseIEProxySettings;
				fsProxy.DoNotUseProxy = this.DoNotUseProxy;

				if(UseProxyCredentials)
				{
					// Credentials are rewritten only when the domain, user or password changed.
					// The password is written only when ProxyPasswordChanged is set, so an
					// untouched password field keeps the stored one.
					if(App.Preferences.ProxyDomain != ProxyDomain || App.Preferences.ProxyUser != ProxyUser || this.ProxyPasswordChanged)
					{
						App.Preferences.ProxyDomain = ProxyDomain;
						App.Preferences.ProxyUser = ProxyUser;
						if(ProxyPasswordChanged)
						{
							App.Preferences.ProxyPassword = ProxyPassword;
						}
					}
				}
				else
				{
					// Turning credentials off clears all three stored values.
					App.Preferences.ProxyDomain = string.Empty;
					App.Preferences.ProxyUser = string.Empty;
					App.Preferences.ProxyPassword = string.Empty;
				}

				System.Net.GlobalProxySelection.Select = fsProxy;
				App.Preferences.SetProxyCredentials();
				System.Net.ServicePointManager.FindServicePoint(App.Communicator.ServerUrl, System.Net.GlobalProxySelection.Select);
			}

			// Email and calendar preferences are saved only when a SyncController exists.
			if(App.SyncController != null)
			{
				App.Preferences.ShowEMail = this.ShowEMail;
				App.Preferences.LoadEMailsAtStartup = this.LoadEMailsAtStartup;
				App.Preferences.ShowEmailBodyInTooltip = this.ShowEmailBodyInTooltip;

				App.Preferences.ShowCalendar = this.ShowCalendar;
				App.Preferences.LoadCalendarAtStartup = this.LoadCalendarAtStartup;
				App.MainForm.dashboard.RefreshOutlookEnabled();

				App.Preferences.UseEmailImportance = this.UseEmailImportance;

				// mustWarn compares the dialog's client choice with the stored one; when the mode
				// is Specific, the client itself is compared too.
				bool mustWarn = App.Preferences.UseEmailClient != this.UseEmailClient;
				if(!mustWarn)
					mustWarn = (this.UseEmailClient == UseEmail.Specific ? App.Preferences.EmailClient != this.EmailClient : App.Preferences.EmailClient != null);

				// Profiles are compared only while the profile combo is visible, which SetProfiles
				// allows only for a client with at least one profile.
				if(!mustWarn && this.cmbEmailProfiles.Visible)
				{
					mustWarn = App.Preferences.UseEmailProfile != this.UseEmailProfile;
					if(!mustWarn)
						mustWarn = (this.UseEmailProfile == UseEmail.Specific ? App.Preferences.EmailProfile != this.EmailProfile : App.Preferences.EmailProfile != null);
				}

				// Client and profile preferences are written only on a detected change. The named
				// client or profile is stored only for Specific, and the change triggers the
				// restart notice.
				if(mustWarn)
				{
					App.Preferences.UseEmailClient = this.UseEmailClient;
					if(this.UseEmailClient == UseEmail.Specific)
						App.Preferences.EmailClient = this.EmailClient;

					if(this.cmbEmailProfiles.Visible)
					{
						App.Preferences.UseEmailProfile = this.UseEmailProfile;
						if(this.UseEmailProfile == UseEmail.Specific)
							App.Preferences.EmailProfile = this.EmailProfile;
					}

					MessageBox.Show(this, "Some of the changes you just made will not take effect until you restart the application.", "Accomplice", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				}
			}

			App.Preferences.ActivitiesOverrideOutlookTasks = this.ActivitiesOverrideOutlookTasks;
			App.Preferences.DeletedTasksCauseActivityDeletion = this.DeletedTasksCauseActivityDeletion;
			App.Preferences.ShowWatermarks = this.ShowWatermarks;
			App.Preferences.DrawVerticalDividers = this.DrawVerticalDividers;
			App.MainForm.ActivitiesList.SetVerticalDividers();
			App.Preferences.SoundsEnabled = this.SoundsEnabled;
			App.Preferences.ReminderSoundsEnabled = this.ReminderSoundsEnabled;

			// Store comes last so that every value assigned above is included.
			Settings.Store();
		}

		protected override void OnLoad(EventArgs e)
		{
			// Both checks keep Init from running in the designer.
			if(!DesignMode && !Settings.InDesignMode)
				Init();

			base.OnLoad(e);
		}

		/// <summary>
		/// The arrow image moves from the previously selected item to the new one. The tab with the
		/// same index is then shown, so the list bar items and the tabs must be in the same order.
		/// </summary>
		private void lbarSelector_ItemSelected(object sender, Infragistics.Win.UltraWinListBar.ItemEventArgs e)
		{
			object arrow = lbarSelector.Groups[0].Items[prevIndex].Appearance.Image;
			lbarSelector.Groups[0].Items[prevIndex].Appearance.Image = null;

			e.Item.Appearance.Image = arrow;
			prevIndex = e.Item.Index;
			tabCtl.SelectedTab = tabCtl.Tabs[prevIndex];
		}

		private void btnChangeFont_Click(object sender, System.EventArgs e)
		{
			FontDialog fd = new FontDialog();
			fd.FontMustExist = true;
			fd.ShowEffects = true;
			fd.ShowHelp = false;
			fd.ShowColor = true;
			fd.Font = this.NewNotesFont;
			fd.Color = this.NewNotesColor;

			if(fd.ShowDialog(this) == DialogResult.OK)
			{
				NewNotesFont = fd.Font;
				NewNotesColor = fd.Color;
			}
		}


		/// <summary>
		/// userClick is cleared around the programmatic change so the other handler does not react
		/// to it. Syncing on start or exit and automatic sync exclude each other: checking either
		/// start or exit unchecks auto sync.
		/// </summary>
		private void chkSyncOnStartExit_CheckedChanged(object sender, System.EventArgs e)
		{
			if(userClick)
			{
				userClick = false;
				if(chkSyncOnStart.Checked || chkSyncOnExit.Checked)
					chkEnableAutoSync.Checked = false;

				userClick = true;
			}
		}

		/// <summary>
		/// The interval controls follow the auto-sync box on every change. Clearing the start and
		/// exit boxes happens only when auto sync is checked while userClick is true.
		/// </summary>
		private void chkEnableAutoSync_CheckedChanged(object sender, System.EventArgs e)
		{
			bool check = chkEnableAutoSync.Checked;
			this.numEdLineCheckInterval.Enabled = check;
			this.lblLineCheckInterval.Enabled = check;
			this.lblSeconds.Enabled = check;

			if(check && userClick)
			{
				userClick = false;
				chkSyncOnStart.Checked = chkSyncOnExit.Checked = false;
				userClick = true;
			}
		}

		/// <summary>
		/// Resets only the user-preference settings, then runs Init again, as OnLoad does.
		/// </summary>
		private void lnkResetAll_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			Settings.Reset(SettingType.userPreference);
			Init();
		}

		private void btnApply_Click(object sender, EventArgs e)
		{
			Save();
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			Save();
		}

		private void cmbDragDropRole_ValueChanged(object sender, EventArgs e)
		{
		}

		private void cmbDragDropMyRole_ValueChanged(object sender, EventArgs e)
		{
		}

		private void btnResetMsgBoxes_Click(object sender, EventArgs e)
		{
			Settings.ResetAllAnswers();
		}

		private void btnBrowse_Click(object sender, System.EventArgs e)
		{
			using(FolderBrowserDialog fbd = new FolderBrowserDialog())
			{
				fbd.Description = "Select a folder where to store the backup files...";
				fbd.ShowNewFolderButton = true;
				// The dialog opens at the custom folder when that option is on, and otherwise at
				// Settings.BackupPath.
				fbd.SelectedPath = (bool)this.rdoBackupLocation.Value ? this.edBackupFolder.Text : Settings.BackupPath;

				if(DialogResult.OK == fbd.ShowDialog(this))
					BackupFolder = fbd.SelectedPath;
			}
		}

		/// <summary>
		/// The folder box and Browse button are shown only while the custom backup location is
		/// selected.
		/// </summary>
		private void rdoBackupLocation_ValueChanged(object sender, EventArgs e)
		{
			if((bool)this.rdoBackupLocation.Value)
			{
				edBackupFolder.Visible = true;
				btnBrowse.Visible = true;
			}
			else
			{
				edBackupFolder.Visible = false;
				btnBrowse.Visible = false;
			}
		}

		private void cmbEmailClients_ValueChanged(object sender, EventArgs e)
		{
		}

		private void chkShowEmails_CheckedChanged(object sender, EventArgs e)
		{
			// The chained assignment makes all six email controls follow the Show Emails checkbox.
			this.lblEmailClients.Enabled = this.cmbEmailClients.Enabled = this.lblEmailProfiles.Enabled = this.cmbEmailProfiles.Enabled = this.chkShowEmailBodyInTooltip.Enabled = this.chkLoadEmailsAtStart.Enabled = this.chkShowEmails.Checked;
		}

		private void chkShowCalendar_CheckedChanged(object sender, EventArgs e)
		{	
			this.chkStartCalCtl.Enabled = this.chkShowCalendar.Checked;
		}

		private void btnClearSyncHistory_Click(object sender, System.EventArgs e)
		{
			App.Controller.OutlookSyncs.ClearHistory(true, true);
		}

		private void optTasksSyncMode_ValueChanged(object sender, System.EventArgs e)
		{
			// The delete option is enabled only when the value's text is exactly "Sync".
			string var = this.optTasksSyncMode.Value.ToString();
			if(var == "Sync")
				this.optDeleteOnOutlookSyncDelete.Enabled = true;
			else
				this.optDeleteOnOutlookSyncDelete.Enabled = false;
		}

		/// <summary>
		/// Setting Cancel when the contact control fails validation stops the focus change.
		/// </summary>
		private void contactInfoCtl_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if(!contactInfoCtl.Validate())
			{
				e.Cancel = true;
			}
		}

		/// <summary>
		/// A null EmailClient stands for the system default client. Choosing Microsoft Outlook again
		/// right after it returns before SetProfiles; picking another client in between resets this.
		/// Other clients always reach SetProfiles.
		/// </summary>
		private void cmbEmailClients_AfterCloseUp(object sender, EventArgs e)
		{
			string client = EmailClient;
			if(client == null)
				client = SyncController.GetDefaultEmailClient();

			// Only the client in msOutlookHive enables the calendar options. Any other client
			// disables them and names itself in the load-at-start text.
			if(client == msOutlookHive)
			{
				chkLoadEmailsAtStart.Text = "Load my emails as soon as I start Accomplice.";
				this.chkShowCalendar.Enabled = true;
				this.chkStartCalCtl.Enabled = true;

				if(lastMapiClient == client)
					return;

				lastMapiClient = client;
			}
			else
			{
				chkLoadEmailsAtStart.Text = string.Format("Start {0} and load my emails as soon as I start Accomplice.", client);
				lastMapiClient = null;
				this.chkShowCalendar.Enabled = false;
				this.chkStartCalCtl.Enabled = false;
			}
			
			SetProfiles(client);
		}


		/// <summary>
		/// Fills the profile combo for a client and shows it only when that client has profiles;
		/// otherwise the combo and its label are hidden.
		/// </summary>
		private void SetProfiles(string client)
		{
			IList profiles = null;
			
			// On the first call the cache is created and profiles stays null, so the list is
			// always fetched then. An empty list is cached as well, so GetProfiles is not called
			// again for that client.
			if(emailClientProfiles == null)
				emailClientProfiles = new Hashtable();
			else
				profiles = (IList)emailClientProfiles[client];

			if(profiles == null)
			{
				profiles = SyncController.GetProfiles(client);
				emailClientProfiles[client] = profiles;
			}

			if(profiles.Count != 0)
			{
				cmbEmailProfiles.Visible = true;
				lblEmailProfiles.Visible = true;

				// If the cached list is the same object already shown, the items are not rebuilt,
				// which keeps the user's current selection.
				if(ReferenceEquals(currentProfiles, profiles))
					return;
				currentProfiles = profiles;
				cmbEmailProfiles.Items.Clear();

				Infragistics.Win.ValueListItem vli;
				foreach(String prof in profiles)
				{
					vli = new Infragistics.Win.ValueListItem();
					vli.DisplayText = prof;
					vli.Tag = new EmailElement(prof, UseEmail.Specific);

					cmbEmailProfiles.Items.Add(vli);
				}

				// A non-empty default profile is inserted at the top as a Default entry and
				// selected.
				string defProfile = SyncController.GetDefaultProfile(client);
				if(defProfile != null && defProfile.Length != 0)
				{
					vli = new Infragistics.Win.ValueListItem();
					vli.DisplayText = string.Format("The default ({0})", defProfile);
					vli.Tag = new EmailElement(defProfile, UseEmail.Default);

					cmbEmailProfiles.Items.Insert(0, vli);
					cmbEmailProfiles.SelectedIndex = 0;
				}

				// "Ask me every time" is added only when there is more than one item. For example,
				// one profile plus a default gives three items, while one profile with no default
				// gives just that profile.
				if(cmbEmailProfiles.Items.Count > 1)
				{
					vli = new Infragistics.Win.ValueListItem();
					vli.DisplayText = "Ask me every time.";
					vli.Tag = new EmailElement(string.Empty, UseEmail.Ask);

					cmbEmailProfiles.Items.Add(vli);
				}
			}
			else
			{
				cmbEmailProfiles.Visible = false;
				lblEmailProfiles.Visible = false;
			}
		}
	}
}
#pragma warning restore 1591
