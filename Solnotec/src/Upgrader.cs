using System;
using System.IO;
using System.Diagnostics;
using System.Reflection;
using System.ComponentModel;
using System.Windows.Forms;

using Firebird=FirebirdSql.Data.FirebirdClient;
using System.Xml;
using System.Collections;
using System.Text.RegularExpressions;

namespace Solnotec
{
	/// <summary>
	/// Performs upgrades of the database, applying any
	/// pending/missing ones as required.
	/// </summary>
	public class Upgrader
	{
		private const string upgradesEmbeddedFileName="Solnotec.Upgrades.xml";
		private const string upgradesLogFileName="UpgradesLog.txt";
		
		private const string UPGRADES_ELEMENT_NAME="upgrades";
		private const string UPGRADE_ELEMENT_NAME="upgrade";
		private const string UPGRADE_ID_ATTRIBUTE_NAME="id";
		private const string STEP_ELEMENT_NAME="step";
		private const string STEP_TYPE_ATTRIBUTE_NAME="type";
		private const string STEP_IGNORE_ERRORS_ATTRIBUTE_NAME="ignoreErrors";
		private const string STEP_TYPE_SQL_VALUE="SQL";
		private const string STEP_TYPE_METHOD_VALUE="METHOD";
		
		private const string SETTINGS_TABLE_NAME="Settings";
		private const string SETTINGS_NAME_COL_NAME="settingsName";
		private const string SETTINGS_STRING_COL_NAME="stringValue";
		private const string SETTINGS_INT_COL_NAME="intValue";
		private const string LAST_UPGRADE_SETTINGS_NAME="LastAppliedUpgradeId";
		
		private Persistor defaultPersistor;
		private Persistor upgradePersistor;
		private XmlTextReader reader;
		private StreamWriter logWriter;
		private bool isFirstUpgrade;
		private bool tempFilesCreated=false;
		
	#region Upgrades conversion class members
		private Upgrader.UpgradeResources res;
	#endregion
		
	#region Fixes files support paths and members
		private string databasePath;
		private string databaseTempPath;
		private string temporaryLocalBackupPath;
		private string permanentUpgradeBackupPath;
		private string permanentFixBackupPath;
		private string fixFilesPath;
		private ArrayList appliedFixFiles;
	#endregion
		
		/// <summary>Documents the functions available to Method upgrade steps.</summary>
		public class UpgradeResources
		{
			private Upgrader upgrader;
			/// <summary>Access to the upgrader object performing the upgrade process.</summary>
			public Upgrader Upgrader
			{
				get
				{
					return upgrader;
				}
			}
			private Persistor defaultPersistor;
			/// <summary>Access to the persistor object for the default (already existing, old format) database.</summary>
			public Persistor DefaultPersistor
			{
				get
				{
					return defaultPersistor;
				}
			}
			private Persistor upgradePersistor;
			/// <summary>Access to the persistor object for the newly created database.</summary>
			public Persistor UpgradePersistor
			{
				get
				{
					return upgradePersistor;
				}
			}
			public UpgradeResources(Upgrader upgrader, Persistor defaultPersistor, Persistor upgradePersistor)
			{
				this.upgrader=upgrader;
				this.defaultPersistor=defaultPersistor;
				this.upgradePersistor=upgradePersistor;
			}
		}
		
		/// <summary>Objects of this class can (optionally) receive notification when the QueryApplyFixes event is fired.</summary>
		internal delegate void QueryApplyFixesEventHandler(object sender, Upgrader.QueryApplyFixesEventArgs e);
		/// <summary>Objects of this class can (optionally) receive notification when a fix file fails to apply.</summary>
		internal delegate void FixFailedEventHandler(object sender, Upgrader.FixFailedEventArgs e);
		
		/// <summary>Generator for the BeforeFirstUpgrade event.</summary>
		internal event CancelEventHandler BeforeFirstUpgrade;
		/// <summary>Generator for the QueryApplyFixes event.</summary>
		internal event QueryApplyFixesEventHandler QueryApplyFixes;
		/// <summary>Generator for the FixFailed event.</summary>
		internal event FixFailedEventHandler FixFailed;

		/// <summary>Event argument data for QueryApplyFixes events.</summary>
		internal class QueryApplyFixesEventArgs : CancelEventArgs
		{
			private string[] fixes;
			internal QueryApplyFixesEventArgs(string[] fixes)
			{
				this.fixes=fixes;
			}
			/// <summary>List of fix filenames to be applied.</summary>
			internal string[] Fixes
			{
				get
				{
					return fixes;
				}
			}
		}
		
		/// <summary>Event argument data for FixFailed events.</summary>
		internal class FixFailedEventArgs : CancelEventArgs
		{
			private string fixFileName;
			private string message;
			internal FixFailedEventArgs(string fixFileName, string message)
			{
				this.fixFileName=fixFileName;
				this.message=message;
			}
			/// <summary>Filename of the fix that failed.</summary>
			internal string FixFileName
			{
				get
				{
					return fixFileName;
				}
			}
			internal string Message
			{
				get
				{
					return message;
				}
			}
		}
		
		/// <summary>Exception object for when the database upgrade procedure fails.</summary>
		public class AbortException : Exception
		{
			/// <summary>Exception object for when the database upgrade procedure fails.</summary>
			/// <param name="message">Descriptive message for the error reported by the exception.</param>
			public AbortException(string message) : base(message)
			{
			}
		}

		/// <summary>
		/// Performs upgrades of the database, applying
		/// any pending/missing ones as required.
		/// </summary>
		/// <param name="persistor">Persistor object for the currently used database.</param>
		public Upgrader(Persistor persistor)
		{
			defaultPersistor=persistor;
			databasePath=defaultPersistor.databasePath;
			// The temporary copy keeps the database's file name, inside the user's temp folder.
			databaseTempPath=Path.Combine(Path.GetTempPath(), Path.GetFileName(databasePath));
			upgradePersistor=new Persistor(databaseTempPath);
			permanentUpgradeBackupPath=Path.ChangeExtension(databasePath,"before_last_upgrade"+Path.GetExtension(databasePath));
			permanentFixBackupPath=Path.ChangeExtension(databasePath, "before_last_fixes"+Path.GetExtension(databasePath));
			// For example, "data.fdb" gives the staging copy "data.tmp.fdb", and the backups
			// "data.before_last_upgrade.fdb" and "data.before_last_fixes.fdb".
			temporaryLocalBackupPath=Path.ChangeExtension(databasePath,".tmp"+Path.GetExtension(databasePath));
			fixFilesPath=Path.GetDirectoryName(databasePath);
			res=new Upgrader.UpgradeResources(this, defaultPersistor, upgradePersistor);
		}

		/// <summary>
		/// Performs the upgrade procedure on the database.
		/// </summary>
		public void Upgrade()
		{
			int lastAppliedId=GetLastAppliedId();

			Stream upgradesXmlStream=Assembly.GetExecutingAssembly().GetManifestResourceStream(upgradesEmbeddedFileName);
			reader=new XmlTextReader(upgradesXmlStream);

			if (lastAppliedId==-1)
			{
				// With no stored id, this is treated as a fresh database. Every upgrade is only
				// read past, not run, and the highest id found is recorded as already applied.
				lastAppliedId=ProcessUpgrades(0, false);
				SaveLastAppliedId(lastAppliedId);
			}
			else
			{
				bool applyUpgrades;
				applyUpgrades=ProcessFixes();
				if (applyUpgrades)
				{
					// Fixes have been run on the temporary copy. It is swapped in before the
					// upgrades run, so the upgrade steps later copy a database that already holds
					// the fixes.
					SwitchToChangedDatabase(true); // fixes already have been applied at this point
				}
				// The same reader continues from where the fix pass left it. It was opened once
				// above, so the upgrade list is walked exactly once per run.
				int latestId=ProcessUpgrades(lastAppliedId+1, true);
				if (latestId > lastAppliedId)
				{
					// The stored id is updated on the live database only after the upgraded copy
					// has replaced it. A failed copy throws before this line, so the old id stays
					// in place.
					SwitchToChangedDatabase(false);
					UpdateLastAppliedId(latestId);
				}
				else if (latestId<lastAppliedId)
				{
					throw new Exception("The data appears to be more recent than the software! Only forward upgrades of the data are supported.");
				}
				if (tempFilesCreated)
				{
					RemoveTemporaryFiles(true);
				}
			}
			if (logWriter!=null)
			{
				logWriter.Close();
			}
		}

		/// <summary>
		/// Process the fixes in the folder containing the database.
		/// Fixes include element 'external sql scripts', which contain SQL codes
		/// that may be ran against a database where every table is already present
		/// along with all relevant constraints.
		/// </summary>
		/// <returns></returns>
		private bool ProcessFixes()
		{
			bool fixesApplied=false;
			string[] fixFiles=Directory.GetFiles(fixFilesPath, "*.fix");
			appliedFixFiles=new ArrayList();
			bool containsDefaultDatabaseFix=false;
			if (fixFiles.Length>0)
			{
				string[] fixesToApply=new string[fixFiles.Length];
				int i;
				for (i=0;i<fixFiles.Length;i++)
				{
					fixesToApply[i]=Path.GetFileName(fixFiles[i]);
					// A name without "__" targets the main database. Only those fixes force the
					// temporary copy to be created before any fix runs.
					if (fixFiles[i].IndexOf("__")==-1)
					{
						containsDefaultDatabaseFix=true;
					}
				}
				QueryApplyFixesEventArgs ea = new QueryApplyFixesEventArgs(fixesToApply);
				if (QueryApplyFixes != null)
				{
					QueryApplyFixes(this, ea);
				}
				// Cancelling skips every fix and returns false, so no switch to a fixed database
				// happens for this run.
				if (ea.Cancel)
				{
					return false;
				}
			}
			if (containsDefaultDatabaseFix)
			{
				CreateTempDatabase(true);
			}
			foreach(string fixFile in fixFiles)
			{
				Application.DoEvents();
				if (ProcessFix(fixFile))
				{
					fixesApplied=true;
				}
			}
			return fixesApplied;
		}

		/// <summary>
		/// Process an individual database fix file.
		/// </summary>
		/// <param name="fixFileName"></param>
		/// <returns></returns>
		private bool ProcessFix(string fixFileName)
		{
			bool fixApplied=false;
			string errorMessage;
			AddLogEntry(string.Format("Opening fix file: {0} --------------", fixFileName));
			try
			{
				string onlyFilename;
				onlyFilename=Path.GetFileName(fixFileName);
				// A "__" fix runs against its own copy of the live database, named from the part
				// before "__". For example, "abc__x.fix" gives USERDATA_abc_APPLIED.FDB. That copy
				// is never swapped in, so such a fix does not count as applied.
				bool fixDependsOnUserDB=onlyFilename.IndexOf("__")>-1;
				StreamReader reader=File.OpenText(fixFileName);
				string sqlScript=reader.ReadToEnd();
				reader.Close();
				Persistor persistorForFix;
				if (fixDependsOnUserDB)
				{
					string newUserDatabaseName=Path.Combine(Path.GetDirectoryName(databasePath), string.Format("USERDATA_{0}_APPLIED.FDB", onlyFilename.Substring(0, onlyFilename.IndexOf("__"))));
					File.Copy(databasePath, newUserDatabaseName, true);
					persistorForFix=new Persistor(newUserDatabaseName);
				}
				else
				{
					persistorForFix=upgradePersistor;
				}
				ProcessSql(sqlScript, null, persistorForFix);
				// Only fixes that finish without error are listed, so only they get renamed to
				// ".old" and are kept from running again.
				appliedFixFiles.Add(fixFileName);
				if (!fixDependsOnUserDB)
				{
					fixApplied=true;
				}
				// Set even for "__" fixes, so the applied fix files are renamed at the end of
				// Upgrade.
				tempFilesCreated=true;
			}
			catch(Exception ex)
			{
				errorMessage=string.Format("Error in processing fix file {0}: {1}",fixFileName, ex.Message);
				AddLogEntry(errorMessage);
				if (FixFailed!=null)
				{
					FixFailedEventArgs ea=new FixFailedEventArgs(fixFileName, ex.Message);
					FixFailed(this, ea);
					// A cancel deletes the temporary files and aborts the whole run. Without a
					// handler, or without a cancel, processing continues with the next fix file.
					if (ea.Cancel)
					{
						errorMessage=string.Format("Exiting after error in fix file {0}", fixFileName);
						AddLogEntry(errorMessage);
						for (int j=appliedFixFiles.Count-1;j>=0;j--)
						{
							if (Path.GetFileName((string)appliedFixFiles[j]).IndexOf("__")==-1)
							{
								appliedFixFiles.RemoveAt(j);
							}
						}
						RemoveTemporaryFiles(true);
						throw new AbortException(errorMessage);
					}
					else
					{
						errorMessage=string.Format("Continuing on despite error in fix file {0}", fixFileName);
						AddLogEntry(errorMessage);
					}
				}
			}
			AddLogEntry(string.Format("Finished processing fix file {0} (fixApplied = {1})", fixFileName, fixApplied));
			return fixApplied;
		}

		/// <summary>
		/// Process the upgrades, applies them all if required.
		/// </summary>
		/// <param name="startingId"></param>
		/// <param name="applyUpgrades"></param>
		/// <returns></returns>
		private int ProcessUpgrades(int startingId, bool applyUpgrades)
		{
			int lastAppliedId=startingId;
			int latestUpgradeId=0;

			isFirstUpgrade=true;

			while (reader.Read())
			{
				if (reader.NodeType==XmlNodeType.Element
					&& reader.Name==UPGRADE_ELEMENT_NAME)
				{
					int id=int.Parse(reader.GetAttribute(UPGRADE_ID_ATTRIBUTE_NAME));
					latestUpgradeId=Math.Max(id, latestUpgradeId);
					// Upgrades whose id is below the running id are skipped. The first upgrade at
					// or above startingId is applied, so on a normal run the stored last id itself
					// is not reapplied, because the caller passes lastAppliedId+1.
					if (id < lastAppliedId)
					{
						reader.Skip();
						continue;
					}
					lastAppliedId=id;
					if (applyUpgrades)
					{
						AddLogEntry(string.Format("Upgrade Id = {0}: --------------------",id));
						ProcessSteps(id);
					}
					else
					{
						reader.Skip();
					}
				}
				else if (reader.NodeType==XmlNodeType.EndElement
					&& reader.Name==UPGRADES_ELEMENT_NAME)
				{
					break;
				}
			}
			// Returns the highest id seen in the embedded list. For example, stored id 7 with
			// upgrades 1..9 applies 8 and 9 and returns 9. If the list stops at 5 while 7 is
			// stored, it returns 5, and the caller then rejects the data as newer than the
			// software.
			if (lastAppliedId==latestUpgradeId)
			{
				return lastAppliedId;
			}
			else
			{
				return latestUpgradeId;
			}
		}

		/// <summary>
		/// Process the steps of a single upgrade.
		/// </summary>
		/// <param name="firstUpgradeId"></param>
		private void ProcessSteps(int firstUpgradeId)
		{
			while (reader.Read())
			{
				// Reset for every node, so the ignore list applies only to the step that declares
				// it.
				ArrayList ignoreFbErrors=null;
				
				if (reader.NodeType==XmlNodeType.Element
					&& reader.Name==STEP_ELEMENT_NAME)
				{
					Application.DoEvents();
					string type=reader.GetAttribute(STEP_TYPE_ATTRIBUTE_NAME);
					if (type==null)
					{
						throw new Exception("No upgrade step type specified!");
					}
					string ignoreErrors=reader.GetAttribute(STEP_IGNORE_ERRORS_ATTRIBUTE_NAME);
					if ((ignoreErrors!=null)&&(ignoreErrors.Length>0))
					{
						// Accepts lists like "335544351, 335544569". IsMatch is not anchored, so
						// extra text around the digits still passes, and only the captured numbers
						// are used.
						Regex commaNumericSplit=new Regex(@"\s*(?<err>\p{Nd}+)(\s*,\s*(?<err>\p{Nd}+))*\s*", RegexOptions.ExplicitCapture);
						if (!commaNumericSplit.IsMatch(ignoreErrors))
						{
							throw new Exception("Attribute syntax error: the ignoreErrors attribute has to be a coma separated list of numeric Firebird specific errors that can be safely ignored.");
						}
						ignoreFbErrors=new ArrayList();
						Match mc=commaNumericSplit.Match(ignoreErrors);
						foreach(Capture cap in mc.Groups["err"].Captures)
						{
							ignoreFbErrors.Add(int.Parse(cap.Value));
						}
					}
					// The confirmation and the temporary copy happen once, before the first step
					// of the first pending upgrade. If nothing is pending, the live database is
					// never copied.
					if (isFirstUpgrade)
					{
						CancelEventArgs ae=new CancelEventArgs();
						if (BeforeFirstUpgrade!=null)
						{
							BeforeFirstUpgrade(this, ae);
						}
						Application.DoEvents();
						if (ae.Cancel)
						{
							throw new Exception("Upgrade canceled.");
						}
						// This copy overwrites any fixed temporary copy. That is only correct
						// because a fixed copy has already been switched in above.
						CreateTempDatabase(false);
					}
					try
					{
						switch(type)
						{
							case STEP_TYPE_SQL_VALUE:
								// process an SQL step
								ProcessSql(reader.ReadString().Trim(), ignoreFbErrors, upgradePersistor);
								break;
							case STEP_TYPE_METHOD_VALUE:
								// process an embedded code method
								ProcessMethod(reader.ReadString().Trim());
								break;
							default:
								throw new Exception("Unknown Upgrade Step type specified: '"+type+"'!");
						}
					}
					catch(Exception ex)
					{
						RemoveTemporaryFiles(false);
						UpgradeFailed(ex);
					}
					isFirstUpgrade=false;
				}
				else if (reader.NodeType==XmlNodeType.EndElement
					&& reader.Name==UPGRADE_ELEMENT_NAME)
				{
					return;
				}
			}
		}

		/// <summary>
		/// Upgrade failed, notify the user.
		/// </summary>
		/// <param name="ex"></param>
		private void UpgradeFailed(Exception ex)
		{
			string message="The upgrade procedure has encountered an error and will abort.\r\n"
				+ "Your data has not been upgraded (or changed in any way).\r\n"
				+ "You may need to contact Support to resolve this issue";
			MessageBox.Show(App.DialogParent, message, "Upgrade Failed");

			if (ex!=null)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Process an SQL upgrade step.
		/// </summary>
		/// <param name="sqlQueries"></param>
		/// <param name="ignoreFbErrors"></param>
		/// <param name="persistorToUse"></param>
		private void ProcessSql(string sqlQueries, ArrayList ignoreFbErrors, Persistor persistorToUse)
		{
			string[] queries=Persistor.ParseSql(sqlQueries);
			foreach(string sql in queries)
			{
				try
				{
					Application.DoEvents();
					persistorToUse.ExecuteSqlNonQuery(sql, true, true);
				}
				catch(Firebird.FbException ex)
				{
					// if we are ignoring some errors & this is one of them, ignore it
					// otherwise let the exception get thrown
					AddLogEntry("SQL FbException: "+ex.Message+"\n\n"+ex.StackTrace);
					// Only Firebird errors with a listed code are skipped. Other errors, and every
					// error when no list is given, abort the step.
					if (ignoreFbErrors==null || !ignoreFbErrors.Contains(ex.ErrorCode))
					{
						throw;
					}
				}
				catch(Exception ex2)
				{
					AddLogEntry("SQL Exception: "+ex2.Message+"\n\n"+ex2.StackTrace);
					throw;
				}		
				AddLogEntry("SQL: "+sql);
			}
		}

		/// <summary>
		/// Process a Method upgrade step.
		/// </summary>
		/// <param name="methodString"></param>
		private void ProcessMethod(string methodString)
		{
			Type upgradeType=Assembly.GetExecutingAssembly().GetType("Solnotec.Upgrades", true, false);
			try
			{
				// Upgrade methods are static members of Solnotec.Upgrades. Each takes a single
				// UpgradeResources argument.
				upgradeType.InvokeMember(methodString
					, BindingFlags.InvokeMethod | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic,
					null, null, new object[1] { res });
			}
			catch(Exception ex)
			{
				// InvokeMember wraps a method's own exception, so the inner one is rethrown. An
				// exception without an inner exception is rethrown as it is.
				if (ex.InnerException!=null)
				{
					AddLogEntry("METHOD Exception: "+ex.InnerException.Message+"\n\n"+ex.InnerException.StackTrace);
					throw ex.InnerException;
				}
				AddLogEntry("METHOD Exception: "+ex.Message+"\n\n"+ex.StackTrace);
				throw;
			}		
			AddLogEntry("METHOD: "+methodString);
		}

		/// <summary>
		/// Get the last applied upgrade Id from the database.
		/// </summary>
		/// <returns></returns>
		private int GetLastAppliedId()
		{
			string sql=string.Format("SELECT intValue FROM {0} WHERE {1} = '{2}'",
						SETTINGS_TABLE_NAME,
						SETTINGS_NAME_COL_NAME,
						LAST_UPGRADE_SETTINGS_NAME);
			object result=defaultPersistor.ExecuteSqlScalarQuery(sql, true);
			if (result==null)
			{
				// no setting found
				return -1;
			}
			else
			{
				// Assumes the setting column holds a 32-bit integer. A null result means the row
				// is missing, and the caller treats this as a first run.
				return (int)result;
			}
		}

		/// <summary>
		/// If not upgrading, then save the last applied id before preemting a break out of the update loop.
		/// </summary>
		/// <param name="upgradeId"></param>
		private void SaveLastAppliedId(int upgradeId)
		{
			// Inserts the row because GetLastAppliedId found none. An update would affect no rows
			// here.
			string sql=string.Format("INSERT INTO {0} ({1}, {2}, {3}) VALUES ('{4}', '', {5})",
						SETTINGS_TABLE_NAME, SETTINGS_NAME_COL_NAME, SETTINGS_STRING_COL_NAME, SETTINGS_INT_COL_NAME,
						LAST_UPGRADE_SETTINGS_NAME, upgradeId);
			string error=defaultPersistor.ExecuteSqlNonQuery(sql, true);
			if (error!="")
			{
				throw new Exception(error);
			}
		}

		/// <summary>
		/// Saves the LastAppliedUpgradeId to the database.
		/// </summary>
		/// <param name="upgradeId"></param>
		private void UpdateLastAppliedId(int upgradeId)
		{
			string sql=string.Format("UPDATE {0} SET {1} = {2} WHERE {3} = '{4}'",
						SETTINGS_TABLE_NAME, SETTINGS_INT_COL_NAME, upgradeId,
						SETTINGS_NAME_COL_NAME, LAST_UPGRADE_SETTINGS_NAME);
			string error=defaultPersistor.ExecuteSqlNonQuery(sql, true);
			if (error!="")
			{
				throw new Exception(error);
			}
		}

		/// <summary>
		/// Create a copy of the database file in the TEMP folder.
		/// </summary>
		private void CreateTempDatabase(bool isFixes)
		{
			try
			{
				Trace.WriteLineIf(App.TraceSwitch.TraceVerbose, string.Format("Copying {0} -> {1}",databasePath, databaseTempPath),"TRACE");
				File.Copy(databasePath, databaseTempPath, true);
				tempFilesCreated=true;
			}
			catch(Exception ex)
			{
				string title="Error During "+(isFixes?"Fix":"Upgrade");
				string error=string.Format("Error while creating temporary database prior to {0}:\r\n{1}", isFixes?"fixing":"upgrading", ex.Message);
				MessageBox.Show(error, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
				if (File.Exists(databaseTempPath))
				{
					try
					{
						Trace.WriteLineIf(App.TraceSwitch.TraceVerbose, string.Format("Deleting {0}",databaseTempPath),"TRACE");
						File.Delete(databaseTempPath);
					}
					catch(Exception ex2)
					{
						error=string.Format("Could not delete temporary database in {0}:\r\n{1}", databaseTempPath, ex2.Message);
						MessageBox.Show(error, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
						throw ex2;
					}
				}
				throw ex;
			}
		}
		
		/// <summary>
		/// Renames the applied fix files and removes the temporary database and backup, if they exist.
		/// </summary>
		internal void RemoveTemporaryFiles(bool isFixes)
		{
			string message;
			// appliedFixFiles is only set by ProcessFixes, so this method assumes a fix pass has
			// run first.
			foreach(string applied_fff in appliedFixFiles)
			{
				string new_fff_name=Path.ChangeExtension(applied_fff, ".old");
				try
				{
					if (File.Exists(applied_fff))
					{
						File.Move(applied_fff, new_fff_name);
					}
				}
				catch(Exception ex)
				{
					message=string.Format("Successfully applied fix file {0}, but could not rename it to {1} -- you may want to try this renaming yourself later, to make sure this fix file is only applied once.\r\nError: {2}", applied_fff, new_fff_name, ex.Message);
					AddLogEntry(message);
					MessageBox.Show(message, "Renaming Fix File");
				}
			}

			string title="Error During "+(isFixes?"Fix":"Upgrade");
			if (File.Exists(databaseTempPath))
			{
				try
				{
					Trace.WriteLineIf(App.TraceSwitch.TraceVerbose, string.Format("Moving {0} -> {1}",databaseTempPath, databasePath),"TRACE");
					// The connection pools are cleared first, so pooled Firebird connections do
					// not keep the file locked and block the delete.
					Firebird.FbConnection.ClearAllPools();
					File.Delete(databaseTempPath);
				}
				catch(Exception ex)
				{
					message=string.Format("Error while removing temporary database {0}:\r\n{1}", databaseTempPath, ex.Message);
					MessageBox.Show(message, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
					throw ex;
				}
			}
			
			if (File.Exists(temporaryLocalBackupPath))
			{
				try
				{
					Trace.WriteLineIf(App.TraceSwitch.TraceVerbose, string.Format("Moving {0} -> {1}",databaseTempPath, databasePath),"TRACE");
					File.Delete(temporaryLocalBackupPath);
				}
				catch(Exception ex)
				{
					message=string.Format("Error while removing temporary backup {0}:\r\n{1}", temporaryLocalBackupPath, ex.Message);
					MessageBox.Show(message, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
					throw ex;
				}
			}
			tempFilesCreated=false;
		}

		/// <summary>
		/// Moves the temporary database to the database folder.
		/// </summary>
		private void SwitchToChangedDatabase(bool isFixes)
		{
			string title="Error During "+(isFixes?"Fix":"Upgrade");
			try
			{
				// The pools are released so the temporary database can be copied while no
				// connection holds it open.
				Firebird.FbConnection.ClearAllPools();
				// The changed database is first staged next to the live file. Copying within one
				// folder keeps the final overwrite short and on the same disk.
				File.Copy(databaseTempPath, temporaryLocalBackupPath, true);
				tempFilesCreated=true;
			}
			catch(Exception ex)
			{
				string error=string.Format("Error while copying temporary database {0}: \r\n{1}", databaseTempPath, ex.Message);
				MessageBox.Show(error, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
				throw ex;
			}
			try
			{
				// The current live database is kept as a permanent backup, separately for fixes
				// and for upgrades, before it is overwritten.
				File.Copy(databasePath, isFixes ? permanentFixBackupPath : permanentUpgradeBackupPath, true);
			}
			catch(Exception ex)
			{
				string error=string.Format("Error while backing up the pre-{0} database {1}: \r\n{2}", isFixes?"fixes":UPGRADES_ELEMENT_NAME, databasePath, ex.Message);
				MessageBox.Show(error, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
				throw ex;
			}
			try
			{
				// If this copy fails, the live file may be incomplete. The backup made above still
				// holds the previous state.
				File.Copy(temporaryLocalBackupPath, databasePath, true);
			}
			catch(Exception ex)
			{
				string error=string.Format("Error while moving the {0} database from {1} back to {2}: \r\n{3}", isFixes?"fixed":"upgraded", temporaryLocalBackupPath, databasePath, ex.Message);
				MessageBox.Show(error, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
				throw ex;
			}
			RemoveTemporaryFiles(isFixes);
		}
		
		internal void AddLogEntry(string message)
		{
			if (logWriter==null)
			{
				// The log is opened lazily and appended to, so runs accumulate in one file. It is
				// closed only at the end of Upgrade.
				logWriter=File.AppendText(Path.Combine(Settings.LogPath,upgradesLogFileName));
			}
			
			logWriter.Write(string.Format("{0} {1}: ",DateTime.Now.ToLongDateString(), DateTime.Now.ToLongTimeString()));
			logWriter.WriteLine(message);
			// Flushing each entry keeps the log complete even when a later step throws before the
			// writer is closed.
			logWriter.Flush();
		}
	}
}
