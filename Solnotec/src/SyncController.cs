/*
 * Picks an e-mail client from the local machine registry, opens either an extended or a simple
 * MAPI session for it, and has that session build the emails, folders, calendar and tasks tables
 * of the inherited data set. InitClass chooses the client and the session kind and opens the
 * session, and every table factory override then asks that session for its table. The Load methods
 * start asynchronous fills. Under extended MAPI each of them can leave its own fill to a handler
 * that runs when the folders table reports Filled. Static helpers read the registry to list usable
 * clients, the default client and a client's profiles, and two small classes carry change
 * descriptions and an enumerable collection of changed objects.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Management;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Solnotec
{
	#region SyncController class.
	/// <summary>
	/// Holds the open session and routes table creation to it. Every public table accessor calls
	/// ThrowUnreported first, so a recorded session failure surfaces at the next use instead of
	/// handing out a table from a broken session.
	/// </summary>
	internal class SyncController : SyncSchemaTDS
	{
		/// <summary>
		/// Thrown when the preference resolves to no client name, and when the client's key has
		/// neither DLLPathEx nor DLLPath and is not the msOutlookHive entry.
		/// </summary>
		private const string noDefEmail = "Either you have not chosen a specific e-mail program to integrate with Accomplice\r\n"+
			"or there is no default e-mail program set on this computer.\r\n\r\n"+
			"Please, either go to Accomplice user preferences and select a specific e-mail program\r\n"+
			"or from the Windows Start button select Control Panel->Internet Options->Programs tab\r\n"+
			"and choose a default e-mail program.";

		/// <summary>
		/// {0} takes the client name. Used when the Mail key or the client's subkey is missing, and
		/// as the message wrapping any Win32Exception raised in InitClass.
		/// </summary>
		private const string clientCorrupted = "It looks like {0} has been uninstalled or the installation is corrupted.\r\n"+
			"Please, repair or reinstall the program or go to Accomplice user preferences\r\n"+
			"and select a different e-mail client.";

		/// <summary>
		/// Opened under HKEY_LOCAL_MACHINE. Its default value names the default client, and each
		/// subkey is one installed client.
		/// </summary>
		private const string mailClientsHive = @"SOFTWARE\Clients\Mail";
		/// <summary>
		/// This subkey name gets special handling: it is taken as extended MAPI even without
		/// DLLPathEx, it is listed by GetEmailClients without a DLL check, and it is the only
		/// client whose profiles are read.
		/// </summary>
		private const string msOutlookHive = "Microsoft Outlook";

		/// <summary>
		/// Serializes session creation in InitializeSession with teardown in Dispose.
		/// </summary>
		private object syncInit = new object();
		private bool initialized = false;
		private Exception unreportedException = null;
		private string mapiDllPath;
		/// <summary>
		/// Set when opening the session fails. From then on, ThrowUnreported throws a general
		/// failure on every accessor call until Dispose clears the flag.
		/// </summary>
		private bool mapiFailed = false;
		/// <summary>
		/// Stays None until InitClass picks MAPI (extended) or SMAPI (simple), and goes back to
		/// None if the session cannot be opened.
		/// </summary>
		private SyncSet syncSet = SyncSet.None;
		private Session session;
		private bool disposed = false;
		private static readonly System.Collections.Specialized.StringCollection supportedClients =
			new System.Collections.Specialized.StringCollection();
		/// <summary>
		/// Cache filled by GetEmailClients or GetDefaultEmailClient. Once it holds a non-empty
		/// name, GetDefaultEmailClient returns it without reading the registry again.
		/// </summary>
		private static string defaultEmailClient;

		static SyncController()
		{
			supportedClients.AddRange (new string[]{"MSOE.DLL", "EUMAPI32.DLL", "MOZMAPI32.DLL", "MOZMAP~1.DLL"});
		}

		internal SyncController()
		{
		}
		
		protected override void InitClass()
		{
			// ex remembers each exception this method throws on purpose, so the catch below can
			// tell those apart from unexpected failures.
			Exception ex = null;
			string emailClient = String.Empty;
			try
			{	
				// We will register this controller here, because we may throw an error here if MAPI doesn't initialize well.
				// The rest of the code does not throw exceptions so we do not have to unregister in case of an error afterwards.
				Settings.Register (this); 

				// The Default preference uses the registry's default client; otherwise the client
				// name stored in preferences is used as given.
				emailClient = App.Preferences.UseEmailClient == UseEmail.Default ?
					GetDefaultEmailClient()	: App.Preferences.EmailClient;

				if (emailClient == null || emailClient.Length == 0)
				{
					throw ex = new Exception (noDefEmail);
				}

				Trace.WriteLineIf (App.TraceSwitch.TraceError, "Will use the e-mail client: " + emailClient, "INFORMATION");

				// For a client name X, this opens HKLM\SOFTWARE\Clients\Mail and then its subkey
				// X; a missing key at either level is reported with clientCorrupted.
				RegistryKey Clients = Registry.LocalMachine.OpenSubKey (mailClientsHive);
				if (Clients == null)
				{
					throw ex = new Exception (String.Format(clientCorrupted, emailClient));
				}
				RegistryKey key = Clients.OpenSubKey (emailClient);
				if (key == null)
				{
					throw ex = new Exception (String.Format(clientCorrupted, emailClient));
				}
				DeliberateException.Throw ("sci", "Before mapiDllPath = (string)key.GetValue(\"DLLPathEx\");");
				// A non-empty DLLPathEx selects extended MAPI. Otherwise DLLPath is read, and the
				// choice then depends on the client name and that path.
				mapiDllPath = (string)key.GetValue ("DLLPathEx");
				if (mapiDllPath != null && mapiDllPath.Length > 0)
				{
					syncSet = SyncSet.MAPI;
					Trace.WriteLineIf (App.TraceSwitch.TraceError, "Will use extended MAPI from: " + emailClient, "INFORMATION");
				}
				else
				{
					mapiDllPath = (string)key.GetValue ("DLLPath");
					// The msOutlookHive client is forced to extended MAPI even when DLLPath is
					// null or empty, so mapiDllPath may be empty when the session opens.
					if (emailClient == msOutlookHive)
					{
						Trace.WriteLineIf (App.TraceSwitch.TraceError, "Microsoft Outlook but DLLPathEx is not set...", "WARNING");
						syncSet = SyncSet.MAPI;
						Trace.WriteLineIf (App.TraceSwitch.TraceError, "Will use extended MAPI from: " + emailClient, "INFORMATION");
					}
					else if( mapiDllPath != null && mapiDllPath.Length > 0 )
					{
						// The path goes through Util.GetLongPathName before the support check; a
						// Win32Exception thrown here reaches the first catch and becomes
						// clientCorrupted.
						mapiDllPath = Util.GetLongPathName (mapiDllPath);

						if (!IsEmailClientSupported (mapiDllPath))
						{
							throw ex = new Exception (String.Format ("Accomplice does not support {0} e-mail program.", emailClient));
						}

						syncSet = SyncSet.SMAPI;
						Trace.WriteLineIf (App.TraceSwitch.TraceError, "Will use simple MAPI from: " + emailClient, "INFORMATION");
					}
					else
					{
						Trace.WriteLineIf (App.TraceSwitch.TraceError, "Cannot use MAPI because the path to the dll is either null or empty string.", "INFORMATION");
						throw ex = new Exception (noDefEmail);
					}
				}

				// The session is opened last, once syncSet and mapiDllPath are settled, because
				// InitializeSession picks the session type from syncSet.
				InitializeSession();
			}
			catch( Win32Exception e )
			{
				// Keeps the Win32Exception as the inner exception. This throw is not caught by the
				// sibling catch below.
				throw new Exception ( 
					String.Format (clientCorrupted, emailClient ), 
					e );
			}
			catch( Exception e )
			{
				Trace.WriteLineIf(App.TraceSwitch.TraceError, 
					String.Format("Error initializing the syncController: {0}\n{1}", e.Message, e.StackTrace), 
					"EXCEPTION");

				// Deliberate throws (e == ex) keep their user-facing text. Anything else,
				// including a failure inside InitializeSession, is replaced by the generic
				// message.
				if (e != ex)
				{
					throw new Exception ("There was a problem communicating with your e-mail client. Please, contact customer support.");
				}
				else
				{ 
					throw e;
				}
			}

			// Reached only when the client and the session were set up, because both catch blocks
			// always throw.
			base.InitClass ();
		}

		/// <summary>
		/// Returns at once after a successful open. On failure it sets syncSet to None and
		/// mapiFailed to true, leaves initialized false and rethrows.
		/// </summary>
		internal void InitializeSession()
		{
			if (initialized)
			{
				return;
			}

			lock (this.syncInit)
			{
				try
				{
					// Any syncSet other than MAPI, SMAPI included, opens a simple MAPI session.
					if (syncSet == SyncSet.MAPI)
					{
						this.session = new MapiSession( mapiDllPath );
					}
					else
					{
						this.session = new SMapiSession (mapiDllPath);
					}
					this.initialized = true;
				}
				catch
				{
					this.syncSet = SyncSet.None;
					this.mapiFailed = true;
					throw;
				}
			}
		}
		
		/// <summary>
		/// The session builds each table, so its concrete type follows the MAPI kind. The emails,
		/// calendar and tasks tables are also registered with Settings, and Dispose unregisters
		/// them.
		/// </summary>
		protected override EmailsDataTable CreateEmailsDataTable()
		{
			Emails emailsTable = this.session.CreateEmailsDataTable();
			Settings.Register (emailsTable);
			return emailsTable as EmailsDataTable;
		}

		protected override EmailsDataTable CreateEmailsDataTable( DataTable table )
		{
			Emails emailsTable = this.session.CreateEmailsDataTable (table);
			Settings.Register (emailsTable);
			return emailsTable as EmailsDataTable;
		}

		protected override FoldersDataTable CreateFoldersDataTable()
		{
			return this.session.CreateFoldersDataTable();
		}

		protected override FoldersDataTable CreateFoldersDataTable( DataTable table )
		{
			return this.session.CreateFoldersDataTable();
		}
		
		protected override CalendarEventsDataTable CreateCalendarEventsDataTable()
		{
			Calendar calendarTable = this.session.CreateCalendarEventsDataTable();
			Settings.Register (calendarTable);
			return calendarTable as CalendarEventsDataTable;
		}

		protected override CalendarEventsDataTable CreateCalendarEventsDataTable( DataTable table )
		{
			Calendar calendarTable = this.session.CreateCalendarEventsDataTable (table);
			Settings.Register (calendarTable);
			return calendarTable as CalendarEventsDataTable;
		}

		protected override TasksDataTable CreateTasksDataTable()
		{
			Tasks tasksTable = this.session.CreateTasksDataTable();
			Settings.Register (tasksTable);
			return tasksTable as TasksDataTable;
		}

		protected override TasksDataTable CreateTasksDataTable( DataTable table )
		{
			Tasks tasksTable = this.session.CreateTasksDataTable (table);
			Settings.Register (tasksTable);
			return tasksTable as TasksDataTable;
		}

		internal SyncSet SyncSet
		{
			get { return this.syncSet; }
		}

		internal Session Session
		{
			get
			{
				ThrowUnreported();
				return this.session;
			}
		}

		/// <summary>
		/// Each typed accessor checks for a pending failure first; the as-cast yields null if the
		/// base table is of another type.
		/// </summary>
		internal Folders Folders { get { ThrowUnreported(); return base.Folders as Folders; } }

		internal Emails Emails { get { ThrowUnreported(); return base.Emails as Emails; } }

		internal Calendar CalendarEventsDataTable { get { ThrowUnreported(); return base.CalendarEvents as Calendar; } }


		internal Calendar Calendar { get { ThrowUnreported(); return base.CalendarEvents as Calendar; } }

		internal Tasks Tasks { get { ThrowUnreported(); return base.Tasks as Tasks; } }

		/// <summary>
		/// Reads the class id stored as the default value under the ProgID's CLSID key in
		/// HKEY_CLASSES_ROOT, builds the item moniker "!" plus that class id, and asks the running
		/// object table about it. IsRunning returning 0 (S_OK) means the object is running; a
		/// missing key or value gives false.
		/// </summary>
		internal static bool IsOutlookRunning
		{
			get
			{
				IRunningObjectTable rot = null;
				IMoniker outlookMoniker = null;
				try
				{

					RegistryKey key = Registry.ClassesRoot.OpenSubKey ("Outlook.Application\\CLSID");
					if (key == null)
					{
						return false;
					}
					string clsid = (string)key.GetValue (null);
					if (clsid == null)
					{
						return false;
					}

					outlookMoniker = ROTUtils.CreateItemMoniker ("!", clsid);
					rot = ROTUtils.GetRunningObjectTable (0);
					int hr = rot.IsRunning (outlookMoniker);
					return hr == 0;
				}
				finally
				{
					// Both COM objects are released in finally, so they are freed even when
					// IsRunning throws.
					if (rot != null) Marshal.ReleaseComObject (rot);
					if (outlookMoniker != null) Marshal.ReleaseComObject (outlookMoniker);
				}
			}
		}

		/// <summary>
		/// Does nothing unless Emails is still Empty, so repeated calls start no second fill. Under
		/// MAPI, when SubscribeIfNotFilled returns true, the emails fill is left to
		/// EmailsFoldersFilled. The folders fill is started only if the folders are still Empty, so
		/// several Load methods share one folders fill. Otherwise the emails fill starts at once.
		/// </summary>
		internal void LoadEmails()
		{

			if (this.Emails.State != SyncTableState.Empty)
			{
				return;
			}

			this.session.Initialize();

			// A None syncSet starts no fill, which leaves Emails Empty.
			if (this.syncSet == SyncSet.None)
			{
				return;
			}
			
			if (syncSet == SyncSet.MAPI &&
				this.Folders.SubscribeIfNotFilled (new TableFilledEventHandler (EmailsFoldersFilled)))
			{
				if (this.Folders.State == SyncTableState.Empty)
				{
					this.Folders.BeginLoadData();
					this.Folders.BeginFill( new AsyncCallback( EndFoldersFilled ), null);
				}
				return;
			}

			this.Emails.BeginLoadData();
			this.Emails.BeginFill( new AsyncCallback( EmailsFilled ), null );
		}

		/// <summary>
		/// Same sequence as LoadEmails, but only under extended MAPI; with simple MAPI no calendar
		/// fill starts and the table stays Empty.
		/// </summary>
		internal void LoadCalendar()
		{

			if (this.Calendar.State != SyncTableState.Empty)
			{
				return;
			}

			this.session.Initialize();

			if (syncSet == SyncSet.MAPI)
			{
				if (this.Folders.SubscribeIfNotFilled (new TableFilledEventHandler (CalendarFoldersFilled)))
				{
					if (this.Folders.State == SyncTableState.Empty)
					{
						this.Folders.BeginLoadData();
						this.Folders.BeginFill( new AsyncCallback( EndFoldersFilled ), null);
					}
					return;
				}

				this.Calendar.BeginLoadData();
				this.Calendar.BeginFill( new AsyncCallback( CalendarFilled ), null );
			}
		}

		/// <summary>
		/// Same as LoadCalendar for the tasks table; simple MAPI leaves it Empty.
		/// </summary>
		internal void LoadTasks()
		{
			if (this.Tasks.State != SyncTableState.Empty)
			{
				return;
			}

			this.session.Initialize();

			if (syncSet == SyncSet.MAPI)
			{
				if (this.Folders.SubscribeIfNotFilled (new TableFilledEventHandler (TasksFoldersFilled)))
				{
					if (this.Folders.State == SyncTableState.Empty)
					{
						this.Folders.BeginLoadData();
						this.Folders.BeginFill( new AsyncCallback( EndFoldersFilled ), null);
					}
					return;
				}

				this.Tasks.BeginLoadData();
				this.Tasks.BeginFill( new AsyncCallback( TasksFilled ), null );
			}
		}

		/// <summary>
		/// Completion callback for the folders fill started by any Load method.
		/// </summary>
		private void EndFoldersFilled( IAsyncResult ar )
		{
			this.Folders.EndFill (ar);
			this.Folders.EndLoadData();
		}

		/// <summary>
		/// Acts only on the Filled state. The Empty check keeps a second emails fill from starting
		/// once the table has left Empty.
		/// </summary>
		private void EmailsFoldersFilled( object sender, TableFilledEventArgs eventArgs )
		{
			if (eventArgs.SyncTableState == SyncTableState.Filled)
			{
				if (this.Emails.State == SyncTableState.Empty)
				{
					this.Emails.BeginLoadData();
					this.Emails.BeginFill( new AsyncCallback( EmailsFilled ), null );
				}
			}
		}
		
		private void CalendarFoldersFilled( object sender, TableFilledEventArgs eventArgs )
		{
			if (eventArgs.SyncTableState == SyncTableState.Filled)
			{
				if (this.Calendar.State == SyncTableState.Empty)
				{
					this.Calendar.BeginLoadData();
					this.Calendar.BeginFill( new AsyncCallback( CalendarFilled ), null );
				}
			}
		}

		private void TasksFoldersFilled( object sender, TableFilledEventArgs eventArgs )
		{
			if (eventArgs.SyncTableState == SyncTableState.Filled)
			{
				if (this.Tasks.State == SyncTableState.Empty)
				{
					this.Tasks.BeginLoadData();
					this.Tasks.BeginFill( new AsyncCallback( TasksFilled ), null );
				}
			}
		}

		/// <summary>
		/// Completion callbacks that end the asynchronous fill and the load mode started with
		/// BeginLoadData.
		/// </summary>
		private void EmailsFilled( IAsyncResult ar )
		{
			this.Emails.EndFill( ar );
			this.Emails.EndLoadData();
		}

		private void CalendarFilled( IAsyncResult ar )
		{
			this.Calendar.EndFill( ar );
			this.Calendar.EndLoadData();
		}

		private void TasksFilled( IAsyncResult ar )
		{
			this.Tasks.EndLoadData();
			this.Tasks.EndFill( ar );
		}


		/// <summary>
		/// Does nothing when the session's SupportedFeatures lacks the NewMail flag.
		/// </summary>
		internal void NewEmail()
		{
			if ((this.session.SupportedFeatures & SupportedFeatures.NewMail) != 0)
			{
				this.session.NewEmail (App.MainForm);
			}
		}

		internal static bool IsEmailClientSupported( string dll )
		{
			return SMapiSession.IsEmailClientSupported (dll);
		}
	
		/// <summary>
		/// Also refreshes the defaultEmailClient cache. The msOutlookHive entry is always listed,
		/// and other subkeys only with a non-empty DLLPath that passes the support check. A
		/// Win32Exception or SecurityException skips just that client. A missing hive shows a
		/// message box and returns an empty array, and a SecurityException on the hive returns an
		/// empty array.
		/// </summary>
		internal static IList GetEmailClients()
		{
			try 
			{			
				RegistryKey Clients = Registry.LocalMachine.OpenSubKey (mailClientsHive);
				if( Clients == null )
				{
					Trace.WriteLineIf (App.TraceSwitch.TraceError, "Could not open registry hive HKLM/SOFTWARE\\Clients\\Mail", "ERROR" );
					MessageBox.Show( App.MainForm, "There is a problem with the installation of your e-mail program(s). "+
						"Please, repair or reinstall the e-mail program(s).", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error );
					return new string[]{};
				}

				using( Clients )
				{
					defaultEmailClient = (string)Clients.GetValue( null ); // default e-mail client name

					string[] emailClients = Clients.GetSubKeyNames();
					ArrayList results = new ArrayList (emailClients.Length + 1);
			
					foreach (string emailClient in emailClients)
					{
						if (emailClient == msOutlookHive)
						{
							results.Add (emailClient);
							continue;
						}

						try
						{
							RegistryKey key = Clients.OpenSubKey (emailClient);
							if (key != null)
							{
								using (key)
								{
									string dllPath = (string)key.GetValue("DLLPath");
									if (dllPath != null && dllPath.Length > 0)
									{
										try
										{
											dllPath = Util.GetLongPathName (dllPath);
											if (IsEmailClientSupported (dllPath))
											{
												results.Add (emailClient);
											}
										}
										catch (Win32Exception e)
										{
											Trace.WriteLineIf (App.TraceSwitch.TraceError, e.Message + "\n" + e.StackTrace, "EXCEPTION");
										}
									}
								}
							}					
						}
						catch (System.Security.SecurityException e)
						{
							Trace.WriteLineIf(App.TraceSwitch.TraceError, "Could not read an e-mail client's data " + Util.GetAllExceptionMessages (e), "EXCEPTION");
						}
					}
					
					return results;
				}
			}
			catch( System.Security.SecurityException e )
			{
				Trace.WriteLineIf(App.TraceSwitch.TraceError, "Could not read the e-mail clients " + Util.GetAllExceptionMessages (e), "EXCEPTION" );
				return new string[]{};
			}
		}

		/// <summary>
		/// When the Mail hive is missing, this returns the cached value unchanged, which may be
		/// null. A SecurityException stores an empty string, so the next call reads the registry
		/// again. InitClass treats null or empty as no default client.
		/// </summary>
		internal static string GetDefaultEmailClient()
		{
			if (defaultEmailClient == null || defaultEmailClient.Length == 0)
			{
				try
				{
					RegistryKey Clients = Registry.LocalMachine.OpenSubKey (mailClientsHive);
					if (Clients == null)
					{
						Trace.WriteLineIf (App.TraceSwitch.TraceError, "Could not open registry hive HKLM/SOFTWARE\\Clients\\Mail", "ERROR" );
						return defaultEmailClient;
					}
					using (Clients)
					{
						defaultEmailClient = (string)Clients.GetValue( null ); // default e-mail client name
					}
				}
				catch( System.Security.SecurityException e )
				{
					Trace.WriteLineIf(App.TraceSwitch.TraceError, "Could not read the default e-mail client " + Util.GetAllExceptionMessages (e), "EXCEPTION" );
					defaultEmailClient = String.Empty;
				}
			}
			return defaultEmailClient;
		}

		/// <summary>
		/// Only the msOutlookHive client has profiles, read through MapiSession; any other name
		/// gets an empty array.
		/// </summary>
		internal static IList GetProfiles( string client )
		{
			if (client == msOutlookHive)
			{
				return MapiSession.GetProfiles();
			}
			else
			{
				return new string[]{};
			}
		}

		/// <summary>
		/// Only the msOutlookHive client has a default profile; any other name gets an empty
		/// string.
		/// </summary>
		internal static string GetDefaultProfile( string client )
		{
			if (client == msOutlookHive)
			{
				return MapiSession.GetDefaultProfile();
			}
			else
			{
				return String.Empty;
			}
		}

		/// <summary>
		///  Gets a value indicating whether the object has been disposed of or not.
		/// </summary>
		internal bool IsDisposed { get { return this.disposed; } }

		/// <param name="disposing">Indicates whether the object is truly being disposed or 
		/// this is Garbage Collector calling the Dispose to free unmanaged resources.</param>
		protected override void Dispose (bool disposing)
		{
			// Later calls return here. Any exception during teardown is traced and swallowed, and
			// disposed is still set, so teardown is never tried again.
			if (this.IsDisposed)
			{
				return;
			}

			// Taking syncInit as well keeps teardown from overlapping session creation in
			// InitializeSession.
			lock( this )
			{
				lock (this.syncInit)
				{
					if (disposing)
					{
						// If disposing equals true, dispose all managed and unmanaged resources.
						try
						{
							// Cleared before the table accessors are used below; otherwise
							// ThrowUnreported would throw there and the tables and session would
							// not be released.
							this.unreportedException = null;
							this.mapiFailed = false;
							
							DeliberateException.Throw ("scd", "before if( Emails != null ) Settings.Unregister( Emails )");
							if (this.Emails != null) Settings.Unregister( this.Emails );
							if (this.Folders != null) Settings.Unregister( this.Folders );
							if (this.Calendar != null) Settings.Unregister( this.Calendar );
							if (this.Tasks != null) Settings.Unregister( this );

							if (this.Emails != null) this.Emails.Dispose();
							if (this.Folders != null) this.Folders.Dispose();
							if (this.Calendar != null) this.Calendar.Dispose();
							if (this.Tasks != null) this.Tasks.Dispose();

							// Dispose of the unmanaged recources.
							this.session.Dispose();
						}
						catch( Exception e)
						{
							Trace.WriteLineIf( App.TraceSwitch.TraceError, 
								String.Format( "Ignoring an error while disposing the SyncController: {0}\n{1}", 
								e.Message, e.StackTrace),
								"TRACE");
						}
					}

					// Mark the object as being disposed of already.
					this.disposed = true;
				}
			}

			// Always call base.Dispose(disposing);
			base.Dispose (disposing);
		}

		/// <summary>
		/// A stored exception is thrown once and then cleared, while mapiFailed throws on every
		/// call until Dispose resets it.
		/// </summary>
		private void ThrowUnreported()
		{
			if (this.unreportedException != null)
			{
				Exception e = this.unreportedException;
				this.unreportedException = null;
				throw e;
			}
			else if (mapiFailed)
			{
				throw new Exception ("General failure communicating with the e-mail client.");
			}
		}
	}
	#endregion SyncController class.

	#region SyncObjectChangeDesc class.
	/// <summary>
	/// Holds a change kind, an instance key and e-mail data as passed in. The key array is returned
	/// as the same reference, so changes made through it are seen by every holder.
	/// </summary>
	internal class SyncObjectChangeDesc
	{
		private SyncObjectChangeType changeType;
		private byte[] instanceKey;
		private object emailData; // EmailData

		internal SyncObjectChangeDesc (SyncObjectChangeType changeType, byte[] instanceKey, object emailData)
		{
			this.changeType = changeType;
			this.instanceKey = instanceKey;
			this.emailData = emailData;
		}

		internal SyncObjectChangeType SyncObjectChangeType
		{
			get { return this.changeType; }
		}

		internal byte[] InstanceKey
		{
			get
			{
				return this.instanceKey;
			}
		}

		internal object EmailData
		{
			get
			{
				return this.emailData;
			}
		}
	}

	/// <summary>
	/// Enumerates the collection given to the constructor by delegating to it, so a null collection
	/// throws NullReferenceException when enumerated.
	/// </summary>
	internal class SyncObjectChangeEventArgs : EventArgs, IEnumerable
	{
		private ICollection changedObjs;

		public SyncObjectChangeEventArgs( ICollection changedObjs )
		{
			this.changedObjs = changedObjs;
		}

		public IEnumerator GetEnumerator()
		{
			return changedObjs.GetEnumerator();
		}
	}
	#endregion SyncObjectChangeDesc class.
}
