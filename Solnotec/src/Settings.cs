/*
 * Static settings hub for the application. The static constructor reads version, company and
 * product from the entry assembly's attributes, picks the application data root and reads the
 * debug, test and ads-demo flags; Init must then run before the user, data, backup, log, config,
 * filters and import paths are set, and it creates those directories. Get reads a value from the
 * configuration file's appSettings and falls back to a built-in default table. Objects passed to
 * Register have their setting-attributed properties loaded, stored and reset through reflection
 * against App.Controller.Settings, and Store raises SettingsChanged with every value it actually
 * rewrote. AskUser shows a dialog and can remember the user's answer under a preference key.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Configuration;
using System.Data;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Solnotec
{
	/// <summary>
	/// Programming-friendly interface to the internal settings administration.
	/// </summary>
	public class Settings
	{
		/// <summary>
		/// Collects the settings that one Store call rewrote, keyed by the full setting path and
		/// holding each property's new object value rather than its stored string.
		/// </summary>
		public class SettingsChangedEventArgs: EventArgs
		{
			public SettingsChangedEventArgs()
			{
				changed = new HybridDictionary();
			}
			public bool IsSettingChanged( string setting )
			{
				return changed.Contains( setting );
			}
			public bool IsAnySettingChanged()
			{
				return changed.Count > 0;
			}
			/// <summary>
			/// Returns null for a path that was not changed in this Store pass, so call
			/// IsSettingChanged first when null is a valid value.
			/// </summary>
			public object SettingNewValue( string setting )
			{
				return changed[setting];
			}
			/// <summary>
			/// Setting the same path twice keeps only the last value, so each key appears once
			/// however many objects share it.
			/// </summary>
			public void SettingNewValue( string setting, object newValu )
			{
				changed[setting] = newValu;
			}

			/// <summary>
			/// HybridDictionary stays a small list for a few entries and switches to a hashtable as
			/// it grows.
			/// </summary>
			private HybridDictionary	changed;
		}

		/// <summary>
		/// Handlers receive one argument object per Store call, and only when at least one setting
		/// changed.
		/// </summary>
		public delegate void SettingsChangedHandler( SettingsChangedEventArgs args );

		/// <summary>
		/// Version and identity values are filled once by the static constructor and are read-only
		/// afterwards.
		/// </summary>
		private static string		version = null;
		private static string		fullVersion = null;
		private static string		build = null;
		private static string		execPath = null;
		private static string		helpFile = null;
		private static string		appPath = null;
		/// <summary>
		/// These paths stay null until Init runs; AppPath is the only location set by the static
		/// constructor.
		/// </summary>
		private static string		userPath = null;
		private static string		dataPath = null;
		private static string		configPath = null;
		private static string		filtersPath = null;
		private static string		importPath = null;
		private static string		backupPath = null;
		private static string		logPath = null;
		private static string		company = null;
		private static string		product = null;
		private static string		lastUpdateTime = null;
		/// <summary>
		/// The affiliate fields are lazily cached: each starts null and is filled on the first read
		/// of its property.
		/// </summary>
		private static string[]		affiliateParams = null;
		private static string		affiliateCode = null;
		private static string		affiliateUpgradeUrl = null;
		private static string		affiliateAboutLink = null;
		private static string		affiliateSplashText = null;
		private static bool			inDesignMode = false;
		private static bool			debugMode = false;
		private static bool			testMode = false;
		private static bool			adsDemoMode = false;
		/// <summary>
		/// Registered objects; every access goes through a lock on its SyncRoot, so registration
		/// and bulk Store or Reset do not interleave.
		/// </summary>
		private static ArrayList	objects;
		/// <summary>
		/// Passed to every reflective get and set so property values are converted to and from the
		/// stored strings.
		/// </summary>
		private static SettingBinder	binder;
		/// <summary>
		/// Stays null until Get first needs a fallback, and is then built once and reused.
		/// </summary>
		private static StringDictionary	defaultSettings = null;
		private static SettingsChangedHandler settingsChanged;

		/// <summary>
		/// Runs before any static member is used, and the field initializers above have already
		/// run; an exception thrown from Get here makes the type unusable for the rest of the
		/// process.
		/// </summary>
		static Settings()
		{
			System.Diagnostics.Trace.Indent();

			// first of all: determines current version
			System.Diagnostics.Trace.WriteLine("Assembly		assyEntry = Assembly.GetEntryAssembly();", "TEMP Settings::Settings()");
			System.Reflection.Assembly	assyEntry = Assembly.GetEntryAssembly();
			System.Diagnostics.Trace.WriteLine("foreach( Attribute attr in assyEntry.GetCustomAttributes(true) )", "TEMP Settings::Settings()");
			// Attributes are matched by full type name; any attribute not listed is ignored, so
			// missing ones leave their field null.
			foreach( System.Attribute attr in assyEntry.GetCustomAttributes(true) )
			{
				System.Diagnostics.Trace.WriteLine("switch( attr.GetType().ToString() )", "TEMP Settings::Settings()");
				switch( attr.GetType().ToString() )
				{
					case "System.Reflection.AssemblyInformationalVersionAttribute":
						System.Diagnostics.Trace.WriteLine("fullVersion = ((AssemblyInformationalVersionAttribute)attr).InformationalVersion;", "TEMP Settings::Settings()");
						fullVersion = ((AssemblyInformationalVersionAttribute)attr).InformationalVersion;
					break;
					case "System.Reflection.AssemblyCompanyAttribute":
						System.Diagnostics.Trace.WriteLine("company = ((AssemblyCompanyAttribute)attr).Company;", "TEMP Settings::Settings()");
						company = ((AssemblyCompanyAttribute)attr).Company;
					break;
					case "System.Reflection.AssemblyProductAttribute":
						System.Diagnostics.Trace.WriteLine("product = ((AssemblyProductAttribute)attr).Product;", "TEMP Settings::Settings()");
						product = ((AssemblyProductAttribute)attr).Product;
					break;
					case "System.Reflection.AssemblyConfigurationAttribute":
						System.Diagnostics.Trace.WriteLine("build = ((AssemblyConfigurationAttribute)attr).Configuration;", "TEMP Settings::Settings()");
						build = ((AssemblyConfigurationAttribute)attr).Configuration;
					break;
				}
			}
			
			System.Diagnostics.Trace.WriteLine("if( fullVersion == null )", "TEMP Settings::Settings()");
			if( fullVersion == null )
			{
				System.Diagnostics.Trace.WriteLine("AssemblyName	assyName = assyEntry.GetName();", "TEMP Settings::Settings()");
				AssemblyName	assyName = assyEntry.GetName();
				System.Diagnostics.Trace.WriteLine("fullVersion = assyName.Version.ToString();", "TEMP Settings::Settings()");
				fullVersion = assyName.Version.ToString();
				System.Diagnostics.Trace.WriteLine("version = assyName.Version.ToString(2);", "TEMP Settings::Settings()");
				version = assyName.Version.ToString(2);
			}
			else
			{
				// looks for the second '.' in fullVersion to make it into version
				System.Diagnostics.Trace.WriteLine("int 		n = 0;", "TEMP Settings::Settings()");
				int			n = 0;

				System.Diagnostics.Trace.WriteLine("n = fullVersion.IndexOf( '.', n );", "TEMP Settings::Settings()");
				// Cuts the text at the second dot, e.g. "2.5.1 beta" finds dots at 1 and 3 and
				// gives version "2.5".
				n = fullVersion.IndexOf( '.', n );
				System.Diagnostics.Trace.WriteLine("if( n > 0 )", "TEMP Settings::Settings()");
				if( n > 0 )
				{
					System.Diagnostics.Trace.WriteLine("n = fullVersion.IndexOf( '.', n+1 );", "TEMP Settings::Settings()");
					n = fullVersion.IndexOf( '.', n+1 );
					System.Diagnostics.Trace.WriteLine("if( n > 0 )", "TEMP Settings::Settings()");
					if( n > 0 )
					{
						System.Diagnostics.Trace.WriteLine("version = fullVersion.Substring( 0, n );", "TEMP Settings::Settings()");
						version = fullVersion.Substring( 0, n );
					}
				}

				System.Diagnostics.Trace.WriteLine("if( version == null )", "TEMP Settings::Settings()");
				// Falls back to the full text when there is no second dot or the text starts with
				// a dot, e.g. "2.5" stays "2.5".
				if( version == null )
				{
					System.Diagnostics.Trace.WriteLine("version = fullVersion;", "TEMP Settings::Settings()");
					version = fullVersion;
				}
			}

			System.Diagnostics.Trace.WriteLine("if( company == null  ||  company.Length == 0 )", "TEMP Settings::Settings()");
			// An empty or missing company attribute gets a fixed name, and product then falls back
			// to the company name.
			if( company == null  ||  company.Length == 0 )
			{
				System.Diagnostics.Trace.WriteLine("company = \"Accomplice\";", "TEMP Settings::Settings()");
				company = "Accomplice";
			}
			System.Diagnostics.Trace.WriteLine("if( product == null  ||  product.Length == 0 )", "TEMP Settings::Settings()");
			if( product == null  ||  product.Length == 0 )
			{
				System.Diagnostics.Trace.WriteLine("product = company;", "TEMP Settings::Settings()");
				product = company;
			}

			System.Diagnostics.Trace.WriteLine("execPath = Path.GetDirectoryName( Application.ExecutablePath );", "TEMP Settings::Settings()");
			// Application.ExecutablePath is the running program file, so execPath is its folder
			// and the help file is expected beside it.
			execPath = Path.GetDirectoryName( Application.ExecutablePath );
			System.Diagnostics.Trace.WriteLine("helpFile = Path.Combine( execPath, \"AccompliceHelp.chm\" );", "TEMP Settings::Settings()");
			helpFile = Path.Combine( execPath, "AccompliceHelp.chm" );

			System.Diagnostics.Trace.WriteLine("string[]	commandLineArgs = Environment.GetCommandLineArgs();", "TEMP Settings::Settings()");
			string[]	commandLineArgs = Environment.GetCommandLineArgs();
			System.Diagnostics.Trace.WriteLine("if (commandLineArgs != null)", "TEMP Settings::Settings()");
			if (commandLineArgs != null)
			{
				System.Diagnostics.Trace.WriteLine("if( commandLineArgs.Length > 1 && commandLineArgs[1] != \"\" && commandLineArgs[1].Substring(0, 1) != \"-\")", "TEMP Settings::Settings()");
				// Element 0 is the program itself; a first argument not starting with '-' is taken
				// as the data root, and the empty check keeps Substring from throwing.
				if (commandLineArgs.Length > 1 && commandLineArgs[1] != "" && commandLineArgs[1].Substring(0, 1) != "-")
				{
					System.Diagnostics.Trace.WriteLine("appPath = Environment.ExpandEnvironmentVariables(commandLineArgs[1]);", "TEMP Settings::Settings()");
					appPath = Environment.ExpandEnvironmentVariables(commandLineArgs[1]);
				}
				else
				{
					// looks for local Data directory
					System.Diagnostics.Trace.WriteLine("string		localAppPath = Environment.ExpandEnvironmentVariables(Path.Combine(execPath, \"Profiles\"));", "TEMP Settings::Settings()");
					// Without such an argument a "Profiles" folder next to the executable is used,
					// but only if it already exists.
					string		localAppPath = Environment.ExpandEnvironmentVariables(Path.Combine(execPath, "Profiles"));
					System.Diagnostics.Trace.WriteLine("if (Directory.Exists(localAppPath))", "TEMP Settings::Settings()");
					if (Directory.Exists(localAppPath))
					{
						System.Diagnostics.Trace.WriteLine("appPath = localAppPath;", "TEMP Settings::Settings()");
						appPath = localAppPath;
					}
				}
			}
			System.Diagnostics.Trace.WriteLine("if( appPath == null  || appPath.Length==0 )", "TEMP Settings::Settings()");
			// Otherwise the root is the default "appdata" value, the user's application data
			// folder plus the company name.
			if( appPath == null  || appPath.Length==0 )
			{
				System.Diagnostics.Trace.WriteLine("apppath = Environment.ExpandEnvironmentVariables( Get(\"appdata\") );", "TEMP Settings::Settings()");
				appPath = Environment.ExpandEnvironmentVariables( Get("appdata") );
			}
			System.Diagnostics.Trace.WriteLine("debugMode = string.Compare( Get(\"debugMode\"), \"true\", true ) == 0;", "TEMP Settings::Settings()");
			// Comparison ignores case, so "True" or "TRUE" also turn the flag on; any other text
			// or a missing value leaves it off.
			debugMode = string.Compare( Get("debugMode"), "true", true ) == 0;
			System.Diagnostics.Trace.WriteLine("testMode = string.Compare( Get(\"testMode\"), \"true\", true ) == 0;", "TEMP Settings::Settings()");
			testMode = string.Compare( Get("testMode"), "true", true ) == 0;
			System.Diagnostics.Trace.WriteLine("adsDemoMode = string.Compare( Get(\"adsDemoMode\"), \"true\", true ) == 0;", "TEMP Settings::Settings()");
			adsDemoMode = string.Compare( Get("adsDemoMode"), "true", true ) == 0;

			System.Diagnostics.Trace.WriteLine("objects = new ArrayList();", "TEMP Settings::Settings()");
			// Created last, after every path and flag is settled.
			objects = new ArrayList();
			System.Diagnostics.Trace.WriteLine("binder = new SettingBinder();", "TEMP Settings::Settings()");
			binder = new SettingBinder();

			System.Diagnostics.Trace.Unindent();
		}

		public static void Init()
		{
			// Uses the configured or default user directory name ("Default") under AppPath.
			Init( Get("defaultUserDirectoryName") );
		}

		/// <summary>
		/// Order matters: AppPath and the user folder come first, and configPath must be set before
		/// the filters and import folders that are placed under it.
		/// </summary>
		public static void Init( string directoryName )
		{
			if( !Directory.Exists(AppPath) )
				Directory.CreateDirectory(AppPath);
			userPath = Path.Combine( AppPath, directoryName );
			if( !Directory.Exists(userPath) )
				Directory.CreateDirectory(userPath);

			dataPath = DirectoryFromSetting( userPath, "dataDirectoryName" );
			backupPath = DirectoryFromSetting( userPath, "backupDirectoryName" );
			logPath = DirectoryFromSetting( userPath, "logDirectoryName" );
			configPath = DirectoryFromSetting( userPath, "configDirectoryName" );
			filtersPath = DirectoryFromSetting( configPath, "filtersDirectoryName" );
			importPath = DirectoryFromSetting( configPath, "importDirectoryName" );
		}

		/// <summary>
		/// Joins the parent with the folder name from Get and creates the folder when missing, so
		/// every path Init sets exists when it returns.
		/// </summary>
		private static string DirectoryFromSetting( string parentDir, string setting )
		{
			string dir = Path.Combine( parentDir, Get(setting) );
			if( !Directory.Exists(dir) )
				Directory.CreateDirectory(dir);
			return dir;
		}
		

		public static string Version
		{
			get{ return version; }
		}

		public static string FullVersion
		{
			get{ return fullVersion; }
		}

		public static string Build
		{
			get{ return build; }
		}

		public static string ExecPath
		{
			get{ return execPath; }
		}

		public static string HelpFile
		{
			get{ return helpFile; }
		}

		public static string AppPath
		{
			get{ return appPath; }
		}

		public static string UserPath
		{
			get{ return userPath; }
		}

		public static string DataPath
		{
			get{ return dataPath; }
		}

		public static string DBFile
		{
			// Built on each read from the current dataPath, so it needs Init to have run first.
			get{ return Path.Combine( dataPath, Get("defaultDbName") ); }
		}

		public static string ConfigPath
		{
			get{ return configPath; }
		}

		public static string FiltersPath
		{
			get{ return filtersPath; }
		}

		public static string ImportPath
		{
			get{ return importPath; }
		}

		public static string BackupPath
		{
			get{ return backupPath; }
		}

		public static string LogPath
		{
			get{ return logPath; }
		}

		/// <summary>
		/// Reads affiliate parameters once from the first file in the executable folder whose name
		/// starts with "accac__", splitting the text on backslashes into code, upgrade URL, about
		/// link and splash text.
		/// </summary>
		private static string[] AffiliateParams
		{
			get
			{
				if( affiliateParams == null )
				{
					string fn = string.Empty;

					string[] accs = Directory.GetFiles( execPath, "accac__*" );
					if( accs != null  &&  accs.Length > 0 )
					{
						// The parameters can sit in the file name itself after the prefix, e.g.
						// "accac__A1\x" without extension gives "A1\x".
						fn = Path.GetFileNameWithoutExtension(accs[0]).Substring("accac__".Length).Trim();
						// An empty name part means the parameters are read from the file's
						// contents instead.
						if( fn.Length == 0 )
						{
							try
							{
								using( StreamReader	sr = File.OpenText(accs[0]) )
								{
									// Skips lines that start with ';' and are longer than one
									// character; an empty file or one with only such lines leaves
									// the text empty.
									do {
										string	ent = sr.ReadLine();
										if( ent != null )
											fn = ent.Trim();
										else
										{
											fn = string.Empty;
											break;
										}
									} while( fn.Length > 1  &&  fn[0] == ';' );
								}
							}
							catch( Exception	ex )
							{
								// A read failure is only traced, leaving the text empty so all
								// affiliate values become empty strings.
								System.Diagnostics.Trace.WriteLine("Exception reading affiliate code: " + ex.Message, "TEMP Settings::Settings()");
							}
						}
					}
					// Split always returns at least one element, so an empty text gives one empty
					// code and the later index checks fall back to empty.
					affiliateParams = fn.Split('\\');
				}
				return affiliateParams;
			}
		}
		
		public static string AffiliateCode
		{
			get
			{
				if( affiliateCode == null )
				{
					// Each affiliate value is its own position in the split array, with an empty
					// string when the array is too short.
					affiliateCode = AffiliateParams.Length > 0? AffiliateParams[0]: string.Empty;
				}
				return affiliateCode;
			}
		}

		public static string AffiliateUpgradeUrl
		{
			get
			{
				if( affiliateUpgradeUrl == null )
				{
					affiliateUpgradeUrl = AffiliateParams.Length > 1? AffiliateParams[1]: string.Empty;
				}
				return affiliateUpgradeUrl;
			}
		}

		public static string AffiliateAboutLink
		{
			get
			{
				if( affiliateAboutLink == null )
				{
					affiliateAboutLink = AffiliateParams.Length > 2? AffiliateParams[2]: string.Empty;
				}
				return affiliateAboutLink;
			}
		}

		public static string AffiliateSplashText
		{
			get
			{
				if( affiliateSplashText == null )
				{
					affiliateSplashText = AffiliateParams.Length > 3? AffiliateParams[3]: string.Empty;
				}
				return affiliateSplashText;
			}
			// The setter overrides the text for this session only; nothing is written back to the
			// file.
			set { affiliateSplashText = value; }
		}

		public static bool InDesignMode
		{
			get{ return inDesignMode; }
		}

		public static bool DebugMode
		{
			get{ return debugMode; }
		}

		public static bool TestMode
		{
			get{ return testMode; }
		}

		public static bool AdsDemoMode
		{
			get{ return adsDemoMode; }
		}

		/// <summary>
		/// Time of the last statistics upload, kept in memory only; MinValue means it has not been
		/// set in this run.
		/// </summary>
		public static DateTime UploadedStats
		{
			get
			{
				if( lastUpdateTime == null )
					return DateTime.MinValue;
				// Parse reads the text written by the setter in the current culture and returns
				// the UTC clock time without converting it back to local time.
				return DateTime.Parse( lastUpdateTime );
			}
			set { lastUpdateTime = value.ToUniversalTime().ToString(); }
		}

		#region Settings events

		public static event SettingsChangedHandler SettingsChanged
		{
			// Synchronized static accessors lock on the type, so concurrent subscribers do not
			// lose each other.
			[MethodImpl( MethodImplOptions.Synchronized )]
			add { settingsChanged += value; }
			[MethodImpl( MethodImplOptions.Synchronized )]
			remove { settingsChanged -= value; }
		}

		/// <summary>
		/// The configuration file wins when it has a non-empty value; an empty entry counts as
		/// missing and falls through to the defaults.
		/// </summary>
		internal static string Get(string setting)
		{
			string settingsValue = ConfigurationSettings.AppSettings[setting];
			if( settingsValue != null  &&  settingsValue.Length > 0 )
				return settingsValue;

			// Builds the default table on the first fallback only; StringDictionary stores keys in
			// lower case, so lookups such as "debugMode" ignore case.
			if( defaultSettings == null )
			{
				defaultSettings = new StringDictionary();
				defaultSettings["mapiTraceLevel"] = "0";
				defaultSettings["traceLevel"] = "1";

				defaultSettings["dataDirectoryName"] = "data";
				defaultSettings["configDirectoryName"] = "config";
				defaultSettings["filtersDirectoryName"] = "filters";
				defaultSettings["importDirectoryName"] = "import";
				defaultSettings["backupDirectoryName"] = "backup";
				defaultSettings["logDirectoryName"] = "log";

				defaultSettings["defaultUserDirectoryName"] = "Default";

				// A null default makes Get return null for this key unless the configuration file
				// supplies it.
				defaultSettings["ServerUri"] = null;
				defaultSettings["defaultServerType"] = "1";
				defaultSettings["defaultDbName"] = "userdata.fdb";

				defaultSettings["debugMode"] = "false";
				defaultSettings["testMode"] = "false";
				defaultSettings["adsDemoMode"] = "false";

				defaultSettings["localDatabaseConnectionString"] =
	"ServerType={0}; User=TESTUSER; Password=YOUR_PASSWORD; Dialect=3; Database={1}; Charset=UNICODE_FSS";
				defaultSettings["waitSyncTimeout"] = "2000";

				defaultSettings["minMinFreeDiskSpace"] = "5242880";
				defaultSettings["watchFreeDiskSpaceInterval"] = "10";

				// Checks the application data folder whenever the table is built, even when the
				// requested setting is unrelated, and ends the program with a message and
				// exception if no folder is found.
				string appDataDir = Environment.GetEnvironmentVariable( "appdata" );
				if( appDataDir == null  ||  appDataDir.Length == 0 )
				{
					appDataDir = Environment.GetEnvironmentVariable( "userprofile" );
					if( appDataDir == null  ||  appDataDir.Length == 0 )
					{
						MessageBox.Show( "The program will terminate because it could not find the current user's private application data folder. Please, contact Accomplice technical support." );
						throw new Exception( "Could not find %appdata%." );
					}
					// Without %appdata% the folder is derived from %userprofile% plus "Application
					// Data", and it must already exist.
					appDataDir = Path.Combine( appDataDir, "Application Data" );
				}
				if( !Directory.Exists(appDataDir) )
				{
					MessageBox.Show( "The program will terminate because it could not find the current user's private application data folder. Please, contact Accomplice technical support." );
					throw new Exception( "Could not find %appdata%." );
				}
				// Guards against Get running before the static constructor has set the company
				// name.
				if( company == null )
					company = "Accomplice";
				defaultSettings["appdata"] = Path.Combine( appDataDir, company );
			}
			// Returns null for a key unknown to both the configuration and the defaults.
			return defaultSettings[setting];
		}

		#endregion

		#region Register - Load - Store - Reset

		public static void Register( object obj )
		{
			Register( obj, true );
		}

		/// <summary>
		/// Adding the same object twice keeps two entries, so bulk Store and Reset process it
		/// twice; load reads its saved values right away.
		/// </summary>
		public static void Register( object obj, bool load )
		{
			lock( objects.SyncRoot )
				objects.Add(obj);
			if (load)
				Load( obj );
		}

		public static void Unregister( object obj )
		{
			Unregister( obj, true );
		}

		/// <summary>
		/// Stores before removing so the object's last values are saved while it is still
		/// reachable.
		/// </summary>
		public static void Unregister( object obj, bool store )
		{
			if( store )
				Store( obj );
			lock( objects.SyncRoot )
				objects.Remove(obj);
		}

		public static bool IsRegistered( object obj )
		{
			bool	result;
			lock( objects.SyncRoot )
				result = objects.Contains(obj);
			return result;
		}

		public static void Load( object obj )
		{
			Load( obj, SettingType.all );
		}

		/// <summary>
		/// For each property carrying a matching setting attribute, uses the stored value if
		/// non-empty, else the attribute's default, else calls a Reset method named after the
		/// property.
		/// </summary>
		public static void Load( object obj, SettingType propTypes )
		{
			Type		objType = obj.GetType();
			// With SettingType.all the base attribute type matches every setting attribute on the
			// property.
			Type		propAttrType = GetPropAttributeType( propTypes );
			
			// Static and non-public properties are included, so private settings are loaded too.
			PropertyInfo[]	infos = objType.GetProperties( BindingFlags.Public|BindingFlags.NonPublic|BindingFlags.Instance|BindingFlags.Static );
			foreach (PropertyInfo info in infos)
			{
				SettingAttribute[]	attributes = (SettingAttribute[]) info.GetCustomAttributes( typeof(SettingAttribute), true );

				foreach( SettingAttribute attr in attributes )
					if( propAttrType.IsInstanceOfType(attr) )
					{
						// Key is the attribute prefix, the optional object id and the property
						// name, as built by BuildSettingPrefix.
						string	registryPath = BuildSettingPrefix( obj, attr ) + info.Name;
						string	settingFromDB = App.Controller.Settings.GetSetting(registryPath);
						if( settingFromDB != string.Empty )
							info.SetValue( obj, settingFromDB, BindingFlags.SetProperty, binder, null, null );
						else if( attr.DefaultValue != null )
							info.SetValue( obj, attr.DefaultValue, BindingFlags.SetProperty, binder, null, null );
						else
						{
							// resets to initial value
							MethodInfo	resetInfo = objType.GetMethod( "Reset" + info.Name );
							if( resetInfo != null )
								resetInfo.Invoke( obj, new object[0] );
						}
					}	
			}
		}

		/// <summary>
		/// Stores every registered object in one pass and raises SettingsChanged once with all
		/// changes.
		/// </summary>
		public static void Store()
		{
			SettingsChangedEventArgs	eventArgs = new SettingsChangedEventArgs();
			// Auto-persist is suspended around the loop so the stored values are written together.
			App.Controller.SuspendAutoPersist();
			lock( objects.SyncRoot )
				for( int i=0; i<objects.Count; ++i )
					_Store( objects[i], SettingType.all, eventArgs );
			App.Controller.ResumeAutoPersist();
			// No event is raised when nothing differed from the stored values.
			if( settingsChanged != null  &&  eventArgs.IsAnySettingChanged() )
				settingsChanged( eventArgs );
		}

		/// <summary>
		/// Stores a single object without suspending auto-persist, raising the event only for its
		/// own changes.
		/// </summary>
		public static void Store( object obj )
		{
			SettingsChangedEventArgs	eventArgs = new SettingsChangedEventArgs();
			_Store( obj, SettingType.all, eventArgs );
			if( settingsChanged != null  &&  eventArgs.IsAnySettingChanged() )
				settingsChanged( eventArgs );
		}

		public static void Store( SettingType propTypes )
		{
			SettingsChangedEventArgs	eventArgs = new SettingsChangedEventArgs();
			App.Controller.SuspendAutoPersist();
			lock( objects.SyncRoot )
				foreach( object obj in objects )
					_Store( obj, propTypes, eventArgs );
			App.Controller.ResumeAutoPersist();
			if( settingsChanged != null  &&  eventArgs.IsAnySettingChanged() )
				settingsChanged( eventArgs );
		}

		public static void Store( object obj, SettingType propTypes )
		{
			SettingsChangedEventArgs	eventArgs = new SettingsChangedEventArgs();
			_Store( obj, propTypes, eventArgs );
			if( settingsChanged != null  &&  eventArgs.IsAnySettingChanged() )
				settingsChanged( eventArgs );
		}

		/// <summary>
		/// Writes only values whose string form differs from what is stored, so unchanged settings
		/// raise no event.
		/// </summary>
		private static void _Store( object obj, SettingType propTypes, SettingsChangedEventArgs eventArgs )
		{
			if( obj == null )
				return;

			Type		propAttrType = GetPropAttributeType( propTypes );
			PropertyInfo[]	infos = obj.GetType().GetProperties( BindingFlags.Public|BindingFlags.NonPublic|BindingFlags.Instance|BindingFlags.Static );
			foreach (PropertyInfo info in infos)
			{
				SettingAttribute[]	attributes = (SettingAttribute[]) info.GetCustomAttributes( typeof(SettingAttribute), true );

				foreach( SettingAttribute attr in attributes )
					if( propAttrType.IsInstanceOfType(attr) )
					{
						string	registryPath = BuildSettingPrefix( obj, attr ) + info.Name;
						object	objectValue = info.GetValue( obj, null );
						// A null property value is stored as an empty string, which Load later
						// treats as "not set" and replaces with the default.
						string	stringValue = ( objectValue != null )? (string)binder.ChangeType( objectValue, typeof(string), null ): string.Empty;
						string	storedValue = App.Controller.Settings.GetSetting(registryPath);
						if( storedValue != stringValue )
						{
							App.Controller.Settings.StoreSetting( registryPath, stringValue );
							// The event records the original object value under the same key used
							// for storage.
							eventArgs.SettingNewValue( registryPath, objectValue );
						}
					}
			}
		}

		/// <summary>
		/// Resets user preferences on every registered object and clears all remembered dialog
		/// answers.
		/// </summary>
		public static void Reset()
		{
			lock( objects.SyncRoot )
				foreach( object obj in objects )
					Reset( obj );
			ResetAllAnswers();
		}

		/// <summary>
		/// A single-object reset touches only user preferences, leaving application settings
		/// unchanged.
		/// </summary>
		public static void Reset( object obj )
		{
			Reset( obj, SettingType.userPreference );
		}

		public static void Reset( SettingType propTypes )
		{
			lock( objects.SyncRoot )
				foreach( object obj in objects )
					Reset( obj, propTypes );
			ResetAllAnswers();
		}

		/// <summary>
		/// Changes property values in memory only; nothing is written until a later Store.
		/// </summary>
		public static void Reset( object obj, SettingType propTypes )
		{
			Type		objType = obj.GetType();
			Type		propAttrType = GetPropAttributeType( propTypes );
			PropertyInfo[]	infos = objType.GetProperties( BindingFlags.Public|BindingFlags.NonPublic|BindingFlags.Instance|BindingFlags.Static );
			foreach (PropertyInfo info in infos)
			{
				SettingAttribute[]	attributes = (SettingAttribute[]) info.GetCustomAttributes( typeof(SettingAttribute), true );

				foreach( SettingAttribute attr in attributes )
					if( propAttrType.IsInstanceOfType(attr) )
					{
						// Uses the attribute default first and otherwise a parameterless Reset
						// method named after the property; properties with neither keep their
						// value.
						if( attr.DefaultValue != null )
							info.SetValue( obj, attr.DefaultValue, BindingFlags.SetProperty, binder, null, null );
						else
						{
							// resets to initial value
							MethodInfo	resetInfo = objType.GetMethod( "Reset" + info.Name, new Type[0] );
							if( resetInfo != null )
								resetInfo.Invoke( obj, new object[0] );
						}
					}	
			}
		}
		#endregion

		#region Ask user

		/// <summary>
		/// These overloads fill in no owner, an empty caption, an OK button, no icon and the first
		/// default button.
		/// </summary>
		public static DialogResult AskUser( string prefId, string message )
		{
			return AskUser( null, prefId, message, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1 );
		}

		public static DialogResult AskUser( string prefId, string message, string caption )
		{
			return AskUser( null, prefId, message, caption, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1 );
		}

		public static DialogResult AskUser( string prefId, string message, string caption, MessageBoxButtons buttons )
		{
			return AskUser( null, prefId, message, caption, buttons, MessageBoxIcon.None, MessageBoxDefaultButton.Button1 );
		}

		public static DialogResult AskUser( string prefId, string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon )
		{
			return AskUser( null, prefId, message, caption, buttons, icon, MessageBoxDefaultButton.Button1 );
		}

		public static DialogResult AskUser( string prefId, string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defButton )
		{
			return AskUser( null, prefId, message, caption, buttons, icon, defButton );
		}

		public static DialogResult AskUser( IWin32Window owner, string prefId, string message )
		{
			return AskUser( owner, prefId, message, null, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1 );
		}

		public static DialogResult AskUser( IWin32Window owner, string prefId, string message, string caption )
		{
			return AskUser( owner, prefId, message, caption, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1 );
		}

		public static DialogResult AskUser( IWin32Window owner, string prefId, string message, string caption, MessageBoxButtons buttons )
		{
			return AskUser( owner, prefId, message, caption, buttons, MessageBoxIcon.None, MessageBoxDefaultButton.Button1 );
		}

		public static DialogResult AskUser( IWin32Window owner, string prefId, string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon )
		{
			return AskUser( owner, prefId, message, caption, buttons, icon, MessageBoxDefaultButton.Button1 );
		}

		/// <summary>
		/// A stored answer for prefId skips the dialog and is returned directly; a null prefId
		/// always shows the dialog.
		/// </summary>
		public static DialogResult AskUser( IWin32Window owner, string prefId, string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defButton )
		{
			string	setAnswer = string.Empty;
			if( prefId != null )
                setAnswer = App.Controller.Settings.GetSetting("UserPreference.Answer." + prefId);
			// Only these six names are recognised; any other stored text, or none, falls through
			// to showing the dialog.
			switch( setAnswer )
			{
				case "Abort": return DialogResult.Abort;
				case "Ignore": return DialogResult.Ignore;
				case "No": return DialogResult.No;
				case "OK": return DialogResult.OK;
				case "Retry": return DialogResult.Retry;
				case "Yes": return DialogResult.Yes;
			}

			using( DontShowDialogBox box = new DontShowDialogBox() )
			{
				box.Message = message;
				box.Caption = caption;
				box.Buttons = buttons;
				box.Icon = icon;
				box.DefaultButton = defButton;
				// The "don't show again" box appears only when there is a non-empty preference id
				// to store the answer under.
				box.CheckBoxVisible = ( prefId != null )  &&  ( prefId.Length > 0 );
			
				DialogResult result = box.ShowDialog( owner );
				// Cancel is never remembered, so a cancelled dialog is shown again next time;
				// other results are stored by name, e.g. "Yes".
				if( box.DontShowAgain  &&  result != DialogResult.Cancel  &&  prefId != null  &&  prefId.Length > 0 )
                    App.Controller.Settings.StoreSetting("UserPreference.Answer." + prefId, result.ToString());

				return result;
			}
		}

		/// <summary>
		/// Deletes every remembered dialog answer, turns the welcome screen back on and stores the
		/// preferences object at once.
		/// </summary>
		public static void ResetAllAnswers()
		{
			// The LIKE pattern matches every setting name starting with the answer prefix.
			DataRow[] answersRows = App.Controller.Settings.Select( "settingsName like 'UserPreference.Answer.%'" );
			if( answersRows != null )
				foreach( DataRow row in answersRows )
					row.Delete();
			App.Preferences.ShowWelcomeScreen = true;
			Store( App.Preferences );
		}
		#endregion

		#region Misc utils

		/// <summary>
		/// Maps the requested kind to the attribute type used as a filter; any value other than the
		/// two specific kinds matches all setting attributes.
		/// </summary>
		private static Type GetPropAttributeType( SettingType propTypes )
		{
			switch( propTypes )
			{
				case SettingType.appSetting: return typeof(AppSettingAttribute);
				case SettingType.userPreference: return typeof(UserPreferenceAttribute);
				default: return typeof(SettingAttribute);
			}
		}

		/// <summary>
		/// Builds the key prefix: the attribute's prefix, then, if ObjectId is set, the string
		/// value of the property it names plus a dot, e.g. prefix "P.", ObjectId "Name" and Name
		/// "Main" give "P.Main.".
		/// </summary>
		private static string BuildSettingPrefix( object obj, SettingAttribute setAttr )
		{
			string	prefix = setAttr.Prefix;
			string	objId = setAttr.ObjectId;
			
			if( objId != string.Empty )
			{
				// finds objId, that is actually the name of a property from obj, which value will be added to the path
				try
				{
					PropertyInfo	info = obj.GetType().GetProperty( objId, BindingFlags.Public|BindingFlags.NonPublic|BindingFlags.Instance );

					// If no such property exists, the ObjectId text itself is appended.
					if( info != null )
						objId = (string) info.GetValue( obj, BindingFlags.GetProperty, binder, null, null );
				} catch( Exception ex )
				{
					System.Diagnostics.Trace.WriteLineIf( App.TraceSwitch.TraceError, ex.Message, "EXCEPTION" );
					// A failed read drops the object id, so the key falls back to prefix plus
					// property name.
					objId = null;
				}
			}
			// A null or empty object id value adds nothing to the prefix.
			if( objId != null  &&  objId != string.Empty )
				prefix += objId + '.';
			return prefix;
		}
		#endregion
	}
}
