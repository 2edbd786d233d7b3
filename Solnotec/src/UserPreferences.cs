/*
 * Holds one instance's application settings and user preferences as plain fields behind
 * properties, most tagged with AppSetting or UserPreference attributes that carry a DefaultValue.
 * A few properties add logic. The note font is cloned on get and set, the backup path falls back
 * to Settings.BackupPath, and the email client and profile are reported only when set to Specific.
 * The proxy password travels from SetProxyCredentials(user, domain, password) through the
 * ProxyPassword setter and EncryptPassword into ProxyPwd as base64 text. The parameterless
 * SetProxyCredentials later rebuilds it with DecryptPassword, and both methods install the
 * credential on the global proxy.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Soap;
using System.Text;
using System.Windows.Forms;
using System.Management;
using System.Security.Cryptography; 

using Microsoft.Win32;

namespace Solnotec
{
	/// <summary>
	/// The settings for this instance of Accomplice
	/// </summary>
	public class UserPreferences
	{
		#region Fields

		// initial form settings
		private AppFormState initialAppFormState = AppFormState.Last;
		private bool showWatermarks = true;

		private int dashboardWidth = 280;
		private int activitiesHeight = 400;
		// Dashboard view
		private bool showWelcomeScreen = true;
		private int daysInTrial = -1;
		private bool trialInProgress = false;

		// New Activity
		private bool newActivityOnClick = true;
		private bool newActivityInActivityDetails = true;
		private Controller.Importances activityInitialImportance = Controller.Importances.Should;
		private Controller.OnMyPlates activityInitialOnMyPlate = Controller.OnMyPlates.Off;
	
		// Activities view
		private ActivitiesListMode startActivitiesListMode = ActivitiesListMode.Last;
		/// <summary>
		/// Always holds a concrete list mode, because the LastActivitiesListMode setter refuses
		/// Last.
		/// </summary>
		private ActivitiesListMode lastActivitiesListMode = ActivitiesListMode.Outlined;
		private bool subsInheritSuperActivities = true;
		private bool drawVerticalDividers = true;
		private bool nameColumnAutoEdit = false;
		private int defaultSnoozeDays = 1;

		private Controller.InitialOwners initialOwner = Controller.InitialOwners.FirstTeamMember;

		// Drag-n-Drop Activity Contacts
		private Controller.Roles activityDragDropContactRole = Controller.Roles.Contributor;
		private Controller.Roles activityDragDropContactMyInitialRole = Controller.Roles.Observer;
	
		// New Note
		private bool newNoteOnClick = true;
		private bool newNoteInEditor = true;
		private Controller.NotePrivacy newNotesPrivacy = Controller.NotePrivacy.Private;
		private Controller.NotePrivacy newNotesOnSharedActivityPrivacy = Controller.NotePrivacy.Public;

		private bool includeForeignActivities  = false;
		private bool includeForeignNotes = false;

		// Notifications
		private Controller.NotificationLevel notificationLevel = Controller.NotificationLevel.Normal;
		private NotificationMethod notificationMethod = NotificationMethod.Highlight;

		// User
		private string backupFolder;
		private string proxyUserId;
		private string proxyDomain;
		/// <summary>
		/// Holds the encrypted base64 text produced by EncryptPassword, or empty or null, never the
		/// plaintext.
		/// </summary>
		private string proxyPassword;

		// email settings
		private bool showEMail = false;
		private bool showCalendar = false;
		private bool loadEMailsAtStartup = false;
		private bool loadCalendarAtStartup = false;
		private bool showEmailBodyInTooltip = true;
		private bool useEmailImportance = true;
		/// <summary>
		/// When this is UseEmail.Specific, EmailClient and CurrentEmailClient return emailClient
		/// instead of null or the system default.
		/// </summary>
		private UseEmail useEmailClient = UseEmail.Default;
		private UseEmail useEmailProfile = UseEmail.Default;

		// task syncing
		private bool activitiesOverrideOutlookTasks = true;	// determines if outlook is able to override Accomplice changes when a task & activity are changed simultaneously
		private bool deletedTasksCauseActivityDeletion = false;

		private bool soundsEnabled = true;
		private bool reminderSoundsEnabled = true;

		private static readonly string[] envFolders =new string[] {
        "AppData", 
         "HomePath",
        "ProgramFiles", 
        "SystemRoot", 
        "UserProfile", 
		"WinDir"
		};
		#endregion Fields

		#region Properties

		// initial form

		[AppSetting(DefaultValue = AppFormState.Last)]
		public AppFormState InitialAppFormState 
		{
			get { return initialAppFormState; }
			set { initialAppFormState = value; }
		}

		[AppSetting(DefaultValue = 280)]
		public int DashboardWidth
		{
			get { return dashboardWidth; }
			set { dashboardWidth = value; }
		}

		[AppSetting(DefaultValue = 400)]
		public int ActivitiesListHeight
		{
			get { return activitiesHeight; }
			set { activitiesHeight = value; }
		}

		// Preferences ==================================


		// Dashboard
		[UserPreference(DefaultValue = true)]
		public bool ShowWelcomeScreen
		{
			get { return showWelcomeScreen; }
			set { showWelcomeScreen = value; }
		}
		[AppSetting(DefaultValue = -1)]
		public int DaysInTrial
		{
			get { return daysInTrial; }
			set { daysInTrial = value; }
		}
		[AppSetting(DefaultValue = false)]
		public bool TrialInProgress
		{
			get { return trialInProgress; }
			set { trialInProgress = value; }
		}

		// New Activity Preferences ======================
		[UserPreference(DefaultValue = true)]
		public bool NewActivityOnClick
		{
			get { return newActivityOnClick; }
			set { newActivityOnClick = value; }
		}

		[UserPreference(DefaultValue = true)]
		public bool NewActivityInActivityDetails
		{
			get { return newActivityInActivityDetails; }
			set { newActivityInActivityDetails = value; }
		}

		[UserPreference(DefaultValue = Controller.Importances.Should)]
		public Controller.Importances ActivityInitialImportance
		{
			get { return activityInitialImportance; }
			set { activityInitialImportance = value; }
		}

		[UserPreference(DefaultValue = Controller.OnMyPlates.Off)]
		public Controller.OnMyPlates ActivityInitialOnMyPlate
		{
			get { return activityInitialOnMyPlate; }
			set { activityInitialOnMyPlate = value; }
		}

		// Activities Preferences ======================
		[UserPreference(DefaultValue = ActivitiesListMode.Last)]
		public ActivitiesListMode StartActivitiesListMode
		{
			get { return startActivitiesListMode; }
			set { startActivitiesListMode = value; }
		}

		[AppSetting(DefaultValue = ActivitiesListMode.Outlined)]
		public ActivitiesListMode LastActivitiesListMode
		{
			get { return lastActivitiesListMode; }
			set 
			{ 
				// Refusing Last keeps the stored value a concrete mode; the ArgumentException
				// names "value" as the offending parameter.
				if (value == ActivitiesListMode.Last)
					throw new ArgumentException("This property cannot be set to StartActivitiesListMode.Last", "value");

				lastActivitiesListMode = value; 
			}
		}

		[UserPreference(DefaultValue = true)]
		public bool SubsInheritSuperActivities
		{
			get { return subsInheritSuperActivities; }
			set { subsInheritSuperActivities = value; }
		}

		[UserPreference(DefaultValue = false)]
		public bool NameColumnAutoEdit
		{
			get { return nameColumnAutoEdit; }
			set { nameColumnAutoEdit = value; }
		}

		[UserPreference(DefaultValue = 1)]
		public int DefaultSnoozeDays
		{
			get { return defaultSnoozeDays; }
			set { defaultSnoozeDays = value; }
		}

		[UserPreference(DefaultValue = Controller.InitialOwners.FirstTeamMember)]
		public Controller.InitialOwners InitialOwner
		{
			get { return initialOwner; }
			set { initialOwner = value; }
		}

		// Drag-n-Drop Activity Contacts Preferences ======================
		[UserPreference(DefaultValue = Controller.Roles.Contributor)]
		public Controller.Roles DraggedContactRole
		{
			get { return activityDragDropContactRole; }
			set { activityDragDropContactRole = value; }
		}
		[UserPreference(DefaultValue = Controller.Roles.Observer)]
		public Controller.Roles DraggedContactMyInitialRole
		{
			get { return activityDragDropContactMyInitialRole; }
			set { activityDragDropContactMyInitialRole = value; }
		}

		// Notes
		[UserPreference(DefaultValue = true)]
		public bool NewNoteInEditor
		{
			get { return newNoteInEditor; }
			set { newNoteInEditor = value; }
		}
		[UserPreference(DefaultValue = true)]
		public bool NewNoteOnClick
		{
			get { return newNoteOnClick; }
			set { newNoteOnClick = value; }
		}

		[UserPreference(DefaultValue = Controller.NotePrivacy.Public)]
		public Controller.NotePrivacy NewNotesPrivacy
		{
			get { return newNotesPrivacy; }
			set { newNotesPrivacy = value; }
		}

		[UserPreference(DefaultValue = Controller.NotePrivacy.Public)]
		public Controller.NotePrivacy NewNotesOnSharedActivityPrivacy
		{
			get { return newNotesOnSharedActivityPrivacy; }
			set { newNotesOnSharedActivityPrivacy = value; }
		}

		[UserPreference]
		public Font NoteFont
		{
			// Returns a clone, so callers may change or dispose the Font they get without touching
			// the stored one; this needs noteFont to have been assigned first by the setter or
			// ResetNoteFont.
			get { return (Font)this.noteFont.Clone(); }
			set
			{ 
				if(value == null )
					throw new ArgumentException("The notes' default font cannot be null", "value");

				// Only family name, size and style are compared. For example, 10pt Regular to 10pt
				// Bold replaces the stored font, while an equal font keeps the existing instance.
				// The clone means the caller may dispose the font it passed in.
				if( this.noteFont == null || 
					this.noteFont.FontFamily.Name != value.FontFamily.Name || 
					this.noteFont.Size != value.Size ||
					this.noteFont.Style != value.Style) 
				{
					// the new noteFont and the old noteFont are different in some way
					this.noteFont = (Font)value.Clone();
				}
			}
		}
		private Font noteFont;
		public void ResetNoteFont()
		{
			// Writes the field directly with 10-point Microsoft Sans Serif, skipping the setter's
			// null check and comparison.
			this.noteFont = new Font("Microsoft Sans Serif", 10);
		}
		[UserPreference]
		public Color NoteFontColor
		{
			get { return this.noteFontColor;  }
			set { this.noteFontColor = value;  }
		}
		private Color noteFontColor;
		public void ResetNoteFontColor()
		{
			// Goes through the property, so it behaves the same as any other assignment of
			// NoteFontColor.
			this.NoteFontColor = Color.Black;
		}

		// New Activity Preferences ======================
		[UserPreference(DefaultValue = true)]
		public bool AutoResolveFileAttachment
		{
			get { return autoResolveFileAttachment; }
			set { autoResolveFileAttachment = value; }
		}
		private bool autoResolveFileAttachment;

		[UserPreference(DefaultValue = false)]
		public bool IncludeForeignActivities
		{
			get { return this.includeForeignActivities; }
			set { this.includeForeignActivities = value;}
		}

		[UserPreference(DefaultValue = false)]
		public bool IncludeForeignNotes
		{
			get { return this.includeForeignNotes; }
			set { this.includeForeignNotes = value;}
		}


		// backup settings
		public string BackupPath
		{
			// A null or empty folder falls back to Settings.BackupPath; for example, BackupFolder
			// = "" makes BackupPath return Settings.BackupPath. The setter writes the same field
			// as BackupFolder.
			get { return ( backupFolder == null || backupFolder == String.Empty ? Settings.BackupPath : backupFolder ); }
			set { this.backupFolder = value; }
		}
		[UserPreference(DefaultValue = "")]
		public string BackupFolder
		{
			get { return backupFolder; }
			set { this.backupFolder = value; }
		}
		public string EnvBackupPath
		{
			get 
			{
				foreach(string envT in new string[0])
				{
					if( envT != null && envT.Length > 0 && backupFolder.StartsWith(envT) )
					{
						// Swaps a matching prefix for a %NAME% token; for example, envT "AppData"
						// and folder "AppData\Backups" give "%AppData%\Backups".
						return string.Format("%{0}%{1}", envT, backupFolder.Substring(envT.Length) );
					}
				}
				// Reached when no name in the loop is a prefix of backupFolder; the raw folder
				// text is returned, possibly null.
				return backupFolder;
			}
		}

		// notifications
		[UserPreference(DefaultValue = Controller.NotificationLevel.Normal)]
		public Controller.NotificationLevel NotificationLevel
		{
			get { return notificationLevel; }
			set { notificationLevel = value; }
		}

		[UserPreference(DefaultValue = NotificationMethod.Highlight)]
		public NotificationMethod NotificationMethod
		{
			get { return notificationMethod; }
			set { notificationMethod = value; }
		}

		// User
		[UserPreference]
		public string ProxyUser
		{
			get { return proxyUserId; }
			set 
			{ 
				this.proxyUserId = value;
			}
		}
		[UserPreference]
		public string ProxyDomain
		{
			get { return proxyDomain; }
			set 
			{ 
				this.proxyDomain = value;
			}
		}
		public string ProxyPassword
		{
			get 
			{
				// Never exposes the stored text: it gives empty when nothing is stored and a fixed
				// placeholder word otherwise, so the real password cannot be read back through
				// this property.
				if( proxyPassword == null || proxyPassword.Length <= 0 )
					return "";
				else
					return "password";
			}
			set 
			{
				// Null or empty clears ProxyPwd to an empty string instead of encrypting it, so
				// DecryptPassword later returns early and leaves the credential without a
				// password.
				if( value == null || value.Length == 0)
				{
					ProxyPwd = string.Empty;
					return;				
				}

				// Stores the base64 output; if encryption throws, EncryptPassword returns null and
				// ProxyPwd becomes null.
				ProxyPwd = EncryptPassword(value);
			}
		}
		[UserPreference]
		public string ProxyPwd
		{
			// Reads and writes the encrypted text unchanged; no encryption or decryption happens
			// in this property.
			get 
			{ 
					return proxyPassword;
			}
			set 
			{ 
				this.proxyPassword = value;
			}
		}

		// Email
		[UserPreference(DefaultValue = false)]
		public bool ShowEMail
		{
			get { return showEMail; }
			set { showEMail = value; }
		}

		[UserPreference(DefaultValue = false)]
		public bool ShowCalendar
		{
			get { return showCalendar; }
			set { showCalendar = value; }
		}
		
		[UserPreference(DefaultValue = false)]
		public bool LoadEMailsAtStartup
		{
			get { return loadEMailsAtStartup; }
			set { loadEMailsAtStartup = value; }
		}

		[UserPreference(DefaultValue = false)]
		public bool LoadCalendarAtStartup
		{
			get { return loadCalendarAtStartup; }
			set { loadCalendarAtStartup = value; }
		}

		[UserPreference(DefaultValue = true)]
		public bool ShowEmailBodyInTooltip
		{
			get { return showEmailBodyInTooltip; }
			set { showEmailBodyInTooltip = value; }
		}

		[UserPreference(DefaultValue = true)]
		public bool UseEmailImportance
		{
			get { return useEmailImportance; }
			set { useEmailImportance = value; }
		}

		[UserPreference(DefaultValue = UseEmail.Default)]
		public UseEmail UseEmailClient
		{
			get { return useEmailClient; }
			set { useEmailClient = value; }
		}
		[UserPreference]
		public string EmailClient
		{
			get 
			{ 
				// Reports null unless the client mode is Specific, though the setter always stores
				// the value, so it survives switching the mode away and back.
				if( useEmailClient == UseEmail.Specific )
					return emailClient;
				else
					return null;
			}
			set { emailClient = value; }
		}
		private string emailClient;

		public string CurrentEmailClient
		{
			get 
			{
				// A Specific choice bypasses the cache entirely and returns emailClient, even when
				// that is null.
				if( useEmailClient == UseEmail.Specific )
					return emailClient;

				// The lookup result is cached, and the fallback text is non-null, so
				// SyncController is asked at most once per instance and later changes to the
				// system default are not seen.
				if( currentEmailClient == null )
				{
					currentEmailClient = SyncController.GetDefaultEmailClient();
					if( currentEmailClient == null )
						currentEmailClient = "the sellected email program";
				}
				return currentEmailClient; 
			}
		}
		private string currentEmailClient;

		[UserPreference(DefaultValue = UseEmail.Default)]
		public UseEmail UseEmailProfile
		{
			get { return useEmailProfile; }
			set { useEmailProfile = value; }
		}
		[UserPreference]
		public string EmailProfile
		{
			get 
			{ 
				// Same rule as EmailClient: the stored profile is reported only while the mode is
				// Specific.
				if( useEmailProfile == UseEmail.Specific )
					return emailProfile;
				else
					return null;
			}
			set { emailProfile = value; }
		}
		private string emailProfile;

		//=================================================================
		// Task Syncing
		[UserPreference(DefaultValue = false)]
		public bool ActivitiesOverrideOutlookTasks
		{
			get { return activitiesOverrideOutlookTasks; }
			set { activitiesOverrideOutlookTasks = value; }
		}

		[UserPreference(DefaultValue = false)]
		public bool DeletedTasksCauseActivityDeletion
		{
			get { return deletedTasksCauseActivityDeletion; }
			set { deletedTasksCauseActivityDeletion = value; }
		}

		[UserPreference(DefaultValue = true)]
		public bool ShowWatermarks
		{
			get { return showWatermarks; }
			set { showWatermarks = value; }
		}

		// Theme
		[UserPreference(DefaultValue = true)]
		public bool DrawVerticalDividers
		{
			get { return drawVerticalDividers; }
			set { drawVerticalDividers = value; }
		}

		[UserPreference(DefaultValue = true)]
		public bool SoundsEnabled
		{
			get { return soundsEnabled; }
			set { soundsEnabled = value; }
		}

		[UserPreference(DefaultValue = true)]
		public bool ReminderSoundsEnabled
		{
			get { return reminderSoundsEnabled; }
			set { reminderSoundsEnabled = value; }
		}
		#endregion Properties

		#region Accessors

		const string mailClientsHive = "SOFTWARE\\Clients\\Mail";

		internal void SetProxyCredentials(string proxyUserId, string proxyDomain, string proxyPassword)
		{
			// The ProxyPassword assignment encrypts the password for storage, but the
			// NetworkCredential below gets the plaintext arguments directly.
			this.ProxyDomain = proxyDomain;
			this.ProxyUser = proxyUserId;
			this.ProxyPassword = proxyPassword;
			System.Net.GlobalProxySelection.Select.Credentials = new System.Net.NetworkCredential(proxyUserId, proxyPassword, proxyDomain);
		}

		internal void SetProxyCredentials()
		{
			// With no user stored, nothing is installed and any credentials already on the global
			// proxy stay as they are.
			if( this.ProxyUser == null || this.ProxyUser.Length == 0)
				return;

			System.Net.NetworkCredential cred = new System.Net.NetworkCredential();
			cred.UserName = this.ProxyUser;
			cred.Domain = this.ProxyDomain;
			// Fills cred.Password from the stored encrypted text; when nothing is stored, the
			// credential keeps no password.
			DecryptPassword(cred);
			System.Net.GlobalProxySelection.Select.Credentials = cred;
		}

		#region private methods
		/// <summary>
		/// Produces base64 text of the 8-byte salt, then the 16-byte IV, then the Rijndael
		/// ciphertext of str. Any exception is traced and turned into a null return.
		/// </summary>
		private string EncryptPassword(string str)
		{
			try
			{
				using (MemoryStream memStream = new MemoryStream())
				using (CryptoStream cryptoOut = new CryptoStream(memStream, new ToBase64Transform(), CryptoStreamMode.Write))
				using (Rijndael rijndael = Rijndael.Create())
				{
					// A fresh random salt on each call makes the same password encrypt to
					// different text each time; the salt is stored in the output so
					// DecryptPassword can rebuild the key.
					byte[] salt = new byte[8];
					RandomNumberGenerator.Create().GetBytes(salt);
					// The key material is 19 characters of the token starting at index 3. A token
					// shorter than 22 characters makes Substring throw, which the catch below
					// turns into null.
					PasswordDeriveBytes pdb = new PasswordDeriveBytes(App.Identity.Token.Substring(3, 19), salt);
					//Here we obtain the key to be used in encryption.
					rijndael.Key = pdb.GetBytes(16);

					// Write the unencrypted random salt to the stream.
					// This is so we can decrypt the stream
					cryptoOut.Write(salt, 0, salt.Length);  
					// Write the unencrypted IV to the output stream.
					// This is so we can decrypt the stream
					cryptoOut.Write(rijndael.IV, 0, rijndael.IV.Length);

					// Plaintext passes through the encryptor first and then through cryptoOut's
					// Base64 stage into memStream. The salt and IV written above go through only
					// the Base64 stage.
					using (CryptoStream cs  = new CryptoStream(cryptoOut, rijndael.CreateEncryptor(), CryptoStreamMode.Write))
					using (StreamWriter  encryptedStreamWriter = new StreamWriter(cs))
					{
						encryptedStreamWriter.Write(str);
						encryptedStreamWriter.Flush();
						// FlushFinalBlock pads and writes the last cipher block; without it, the
						// tail of the ciphertext would be missing from memStream when it is read
						// back.
						cs.FlushFinalBlock();

						// Rewinds so ReadToEnd returns the whole base64 text from the first byte.
						memStream.Position = 0;

						using (StreamReader sr = new StreamReader(memStream))
							return sr.ReadToEnd();
					}
				}
			}
			catch (Exception ex)
			{
				// Errors are only traced, so callers see null rather than an exception.
				Trace.WriteLineIf(App.TraceSwitch.TraceError, Util.GetAllExceptionMessages(ex), "TRACE");
				return null;
			}
		}

		/// <summary>
		/// Reverses EncryptPassword: it must read the same layout in the same order and derive the
		/// key from the same token substring, or the result is wrong or an exception is thrown.
		/// </summary>
		internal void DecryptPassword(System.Net.NetworkCredential cred)
		{
			if( proxyPassword == null || proxyPassword.Length == 0 )
				return;

			using (MemoryStream memStream = new MemoryStream())
			using (StreamWriter sw = new StreamWriter(memStream))
			{
				// Turns the stored base64 text back into bytes so FromBase64Transform can decode
				// it; Position is reset before reading, or nothing would be read.
				sw.Write(proxyPassword);
				sw.Flush();
				memStream.Position = 0;

				// Create a crypto decryptor from the FromBase64Transform
				using (CryptoStream cryptoIn = new CryptoStream(memStream, new FromBase64Transform(), CryptoStreamMode.Read))
				{
					// we wrote the 64 bit salt and the 128 bit IV into the stream
					// when we encrypted it and we need them to decrypt the stream
					byte[] iv = new byte[8];
					byte[] salt = new byte[16];

					// iv receives the first 8 decoded bytes, which EncryptPassword wrote as the
					// salt, and salt receives the next 16, which were written as the IV.
					cryptoIn.Read(iv, 0, iv.Length);
					cryptoIn.Read(salt, 0, salt.Length);

					// The same 19-character token substring and the same 8 salt bytes reproduce
					// the 16-byte key; a different token yields a different key and decryption
					// fails or gives other text.
					PasswordDeriveBytes pdb = new PasswordDeriveBytes(App.Identity.Token.Substring(3, 19), iv);

					//here we get the key and rijndael object to decrypt the stream					
					using (Rijndael rijndael = Rijndael.Create())
					{
						rijndael.Key = pdb.GetBytes(16);
						rijndael.IV = salt;

						// The decryptor continues reading the same base64 stream after the 24
						// header bytes; ReadToEnd returns the plaintext, which becomes the
						// credential's password.
						using (CryptoStream cs  = new CryptoStream(cryptoIn, rijndael.CreateDecryptor(), CryptoStreamMode.Read))
						using (StreamReader encryptedStreamReader = new StreamReader(cs))
						{
							cred.Password = encryptedStreamReader.ReadToEnd();
						}
					}
				}
			}			
		}
		#endregion private methods

		#endregion Accessors
   }
}
