/*
 * Custom installer actions that put the application's shortcuts in place during setup and take
 * them away again on rollback or uninstall. Install calls CreateShortcuts unless NOSHORTCUTS is
 * "1", and Rollback and Uninstall call DeleteShortcuts under the same test. Whether the Start Menu
 * and Desktop shortcuts go to the all-users or the per-user folders depends on whether the process
 * runs as an administrator. Each shortcut step has its own try/catch, so a failed step is logged
 * and the remaining steps still run. Errors go to the installer context log through WriteLog. Each
 * phase sets a numeric prefix first, so every logged id shows both the phase and the step.
 */
using System;
using System.Collections;
using System.Configuration.Install;
using System.Diagnostics;
using System.IO;
using System.Security.Principal;
using System.Threading;
using IWshRuntimeLibrary;

namespace CustomSetup
{
    /// <summary>
    /// Marks the class so that installer hosts loading the assembly create it and call its Install,
    /// Commit, Rollback and Uninstall overrides.
    /// </summary>
    [System.ComponentModel.RunInstallerAttribute(true)]
    public class CustomActions : Installer
    {
        /// <summary>
        /// Used as the name of the subfolder created under the Start Menu's Programs folder.
        /// </summary>
        const string prodName = "Accomplice";

        /// <summary>
        /// Stays null until the first shortcut is built, then is filled from the TARGETDIR
        /// installer parameter.
        /// </summary>
        string targetDir;
        /// <summary>
        /// Holds one of three states: -1 means not checked yet, 1 means administrator, and 0 means
        /// not an administrator or the check failed. Because it is static, one result is shared by
        /// every instance in the process.
        /// </summary>
        static int isAdmin = -1;

        /// <summary>
        /// Each phase sets this before logging: 100 for Install, 200 for Commit, 300 for Rollback
        /// and 400 for Uninstall. WriteLog adds the step id to it, so a desktop shortcut failure
        /// during Install is logged as 102.
        /// </summary>
        static int logIdPrefix = 0;
        /// <summary>
        /// Uses the same -1/0/1 states as isAdmin. Because it is static, the first context that
        /// evaluates it decides whether logging happens for the rest of the process.
        /// </summary>
        static int hasLog = -1;

        private static bool IsMachineAdministrator
        {
            get
            {
                if (isAdmin == -1)
                {
                    try
                    {
                        AppDomain myApp = Thread.GetDomain();
                        // Without the WindowsPrincipal policy, Thread.CurrentPrincipal is not a
                        // WindowsPrincipal, and the cast below throws. The catch then records the
                        // user as not an administrator. The policy applies to the whole app
                        // domain.
                        myApp.SetPrincipalPolicy(PrincipalPolicy.WindowsPrincipal);

                        WindowsPrincipal winPrincipal = (WindowsPrincipal)Thread.CurrentPrincipal;
                        if (winPrincipal.IsInRole(@"BUILTIN\Administrators"))
                        {
                            isAdmin = 1;
                        }
                        else
                        {
                            isAdmin = 0;
                        }
                    } catch { isAdmin = 0; }
                }

                return (isAdmin == 1);
            }
        }

        /// <summary>
        /// Writes Accomplice.lnk into the given folder. It points at AccompliceApp.exe in the
        /// install directory and uses the icon file from that same directory. The same shortcut is
        /// used for the Start Menu, Desktop, Quick Launch and Startup locations.
        /// </summary>
        private void CreateShortcut(WshShell shell, string path)
        {
            IWshShortcut newShortcut;
            newShortcut = (IWshShortcut)shell.CreateShortcut(Path.Combine(path, "Accomplice.lnk"));

            if (targetDir == null) targetDir = Context.Parameters["TARGETDIR"];

            newShortcut.TargetPath = Path.Combine(targetDir, "AccompliceApp.exe");
            newShortcut.WorkingDirectory = targetDir;
            newShortcut.IconLocation = Path.Combine(targetDir, "16and32.ico");
            newShortcut.Description = "Accomplice™: Your partner in time™";
            newShortcut.Save();
        }

        /// <summary>
        /// Only the Start Menu folder receives the help shortcut, which opens AccompliceHelp.chm in
        /// the install directory.
        /// </summary>
        private void CreateHelpShortcut(WshShell shell, string path)
        {
            IWshShortcut newShortcut;
            newShortcut = (IWshShortcut)shell.CreateShortcut(Path.Combine(path, "AccompliceHelp.lnk"));

            if (targetDir == null) targetDir = Context.Parameters["TARGETDIR"];

            newShortcut.TargetPath = Path.Combine(targetDir, "AccompliceHelp.chm");
            newShortcut.WorkingDirectory = targetDir;
            newShortcut.Save();
        }


        /// <summary>
        /// Runs four separate removal steps with log ids 1 to 4. A failure in one step is logged,
        /// not thrown, so the next step still runs. Admin status is checked again here, so
        /// shortcuts placed in all-users folders are only found if the process is still an
        /// administrator.
        /// </summary>
        private void DeleteShortcuts()
        {
            WshShell shell = new WshShellClass();
            object specialFolder;
            string specialFolderPath = String.Empty;

            // delete start menu folder & its content
            try
            {
                specialFolder = IsMachineAdministrator ? "AllUsersStartMenu" : "StartMenu";
                specialFolderPath = String.Format("{0}\\Programs\\{1}",
                        (string)shell.SpecialFolders.Item(ref specialFolder), prodName);
                // The recursive delete removes the Start Menu folder together with both shortcuts
                // inside it. If the folder is missing, the exception is logged as event 1.
                Directory.Delete(specialFolderPath, true);
            }
            catch (Exception e)
            {
                WriteLog(String.Format("Error deleting a shortcut file in folder '{0}':\n{1}\n{2}", specialFolderPath,
                    e.Message, e.StackTrace), EventLogEntryType.Error, 1);
            }

            // delete desktop shortcut
            try
            {
                specialFolder = IsMachineAdministrator ? "AllUsersDesktop" : "Desktop";
                specialFolderPath = (string)shell.SpecialFolders.Item(ref specialFolder);
                File.Delete(Path.Combine(specialFolderPath, "Accomplice.lnk"));
            }
            catch (Exception e)
            {
                WriteLog(String.Format("Error deleting a shortcut file in folder '{0}':\n{1}\n{2}", specialFolderPath,
                    e.Message, e.StackTrace), EventLogEntryType.Error, 2);
            }

            // delete startup shortcut
            try
            {
                // The Startup folder is always the per-user one, whatever the admin status.
                specialFolder = "Startup";
                specialFolderPath = (string)shell.SpecialFolders.Item(ref specialFolder);
                File.Delete(Path.Combine(specialFolderPath, "Accomplice.lnk"));
            }
            catch (Exception e)
            {
                WriteLog(String.Format("Error deleting a shortcut file in folder '{0}':\n{1}\n{2}", specialFolderPath,
                    e.Message, e.StackTrace), EventLogEntryType.Error, 3);
            }

            // delete quicklaunch shortcut
            try
            {
                specialFolderPath = System.Environment.GetEnvironmentVariable("AppData") + "\\Microsoft\\Internet Explorer\\Quick Launch";
                File.Delete(Path.Combine(specialFolderPath, "Accomplice.lnk"));
            }
            catch (Exception e)
            {
                WriteLog(String.Format("Error deleting a shortcut file in folder '{0}':\n{1}\n{2}", specialFolderPath,
                    e.Message, e.StackTrace), EventLogEntryType.Error, 4);
            }
        }

        /// <summary>
        /// The Start Menu shortcuts are created every time this runs. The Desktop, Quick Launch and
        /// Startup shortcuts are created only when their parameters equal "1". The outer catch logs
        /// event 5 for anything that escapes the inner blocks.
        /// </summary>
        private void CreateShortcuts()
        {
            try
            {
                WshShell shell = null;
                object specialFolder;
                string specialFolderPath = null;

                try
                {
                    // create start menu folder & shortcut
                    shell = new WshShellClass();
                    specialFolder = IsMachineAdministrator ? "AllUsersStartMenu" : "StartMenu";
                    specialFolderPath = String.Format("{0}\\Programs\\{1}",
                        (string)shell.SpecialFolders.Item(ref specialFolder), prodName);
                    // Creates the Programs subfolder before the shortcuts are saved into it.
                    if (!Directory.Exists(specialFolderPath)) Directory.CreateDirectory(specialFolderPath);
                    CreateShortcut(shell, specialFolderPath);
                    CreateHelpShortcut(shell, specialFolderPath);
                }
                catch (Exception e)
                {
                    WriteLog(String.Format("Error creating start menu shortcut in folder '{0}':\n{1}\n{2}",
                        specialFolderPath, e.Message, e.StackTrace), EventLogEntryType.Error, 1);
                }


                // desktop shortcut
                if (Context.Parameters["DESKTOPSHORTCUT"] == "1")
                {
                    try
                    {
                        // A fresh shell object is created here even if the Start Menu step already
                        // made one.
                        shell = new WshShellClass();
                        specialFolder = IsMachineAdministrator ? "AllUsersDesktop" : "Desktop";
                        specialFolderPath = (string)shell.SpecialFolders.Item(ref specialFolder);
                        CreateShortcut(shell, specialFolderPath);
                    }
                    catch (Exception e)
                    {
                        WriteLog(String.Format("Error creating desktop shortcut in folder '{0}':\n{1}\n{2}",
                            specialFolderPath, e.Message, e.StackTrace), EventLogEntryType.Error, 2);
                    }
                }


                // quicklaunch shortcut
                if (Context.Parameters["QUICKLAUNCHSHORTCUT"] == "1")
                {
                    try
                    {
                        // The shell can still be null here if the Start Menu step threw before
                        // assigning it, so one is created on demand.
                        if (shell == null) shell = new WshShellClass();
                        // The trailing backslash does no harm, because Path.Combine in
                        // CreateShortcut does not add a second separator.
                        specialFolderPath = System.Environment.GetEnvironmentVariable("AppData") + "\\Microsoft\\Internet Explorer\\Quick Launch\\";
                        CreateShortcut(shell, specialFolderPath);
                    }
                    catch (Exception e)
                    {
                        WriteLog(String.Format("Error creating quicklaunch shortcut in folder {0}:\n{1}\n{2}", 
                            specialFolderPath, e.Message, e.StackTrace), EventLogEntryType.Error, 3);
                    }
                }


                // startup shortcut
                if (Context.Parameters["STARTATWINSTART"] == "1" && Context.Parameters["CHECKBOXB1"] == "1")
                {
                    // This step runs only when both STARTATWINSTART and CHECKBOXB1 are "1". If
                    // either is absent or has any other value, the Startup shortcut is skipped.
                    try
                    {
                        if (shell == null) shell = new WshShellClass();
                        specialFolder = "Startup";
                        specialFolderPath = (string)shell.SpecialFolders.Item(ref specialFolder);
                        CreateShortcut(shell, specialFolderPath);
                    }
                    catch (Exception e)
                    {
                        WriteLog(String.Format("Error creating startup shortcut in folder {0}:\n{1}\n{2}", 
                            specialFolderPath, e.Message, e.StackTrace), EventLogEntryType.Error, 4);
                    }
                }
            }
            catch (Exception e)
            {
                WriteLog(String.Format("Error while creating shortcuts:\n{0}\n{1}",
                    e.Message, e.StackTrace), EventLogEntryType.Error, 5);
            }
        }

        bool HasLog
        {
            get
            {
                if (hasLog == -1)
                {
                    try
                    {
                        // Logging is enabled only when a LogFile parameter exists and is
                        // non-empty. An exception during this check disables logging.
                        if (Context.Parameters.ContainsKey("LogFile") &&
                            Context.Parameters["LogFile"] != null &&
                            Context.Parameters["LogFile"].Length > 0)
                        {
                            hasLog = 1;
                        }
                        else
                        {
                            hasLog = 0;
                        }
                    }
                    catch
                    {
                        hasLog = 0;
                    }
                }

                return (hasLog != 0);
            }
        }

        /// <summary>
        /// Writes to the installer context log only, never to the Windows event log. The entry type
        /// appears only as text, for example "CUSTOM: Error 102: ...".
        /// </summary>
        private void WriteLog(string message, EventLogEntryType type, int eventId)
        {
            if (HasLog)
            {
                Context.LogMessage(String.Format("CUSTOM: {0} {1}: {2}", type, logIdPrefix + eventId, message));
            }
        }

        public override void Install(IDictionary stateSaver)
        {
            // The base installation runs first; only if it returns without throwing are the
            // shortcuts created.
            base.Install(stateSaver);

            logIdPrefix = 100;

            WriteLog("Starting install custom step.", EventLogEntryType.Information, 0);
            
            // Shortcuts are skipped only when NOSHORTCUTS is exactly "1". If the parameter is
            // absent or has any other value, they are created.
            if (!Context.Parameters.ContainsKey("NOSHORTCUTS") || Context.Parameters["NOSHORTCUTS"] != "1")
            {
                CreateShortcuts();
            }
        }

        public override void Commit(IDictionary savedState)
        {
            base.Commit(savedState);

            logIdPrefix = 200;

            WriteLog("Starting commit custom step.", EventLogEntryType.Information, 0);
        }

        public override void Rollback(IDictionary savedState)
        {
            // Shortcuts are removed before base.Rollback runs, and the NOSHORTCUTS test is the
            // same one Install used.
            logIdPrefix = 300;

            WriteLog("Starting rollback custom step.", EventLogEntryType.Information, 0);

            if (!Context.Parameters.ContainsKey("NOSHORTCUTS") || Context.Parameters["NOSHORTCUTS"] != "1")
            {
                DeleteShortcuts();
            }
            base.Rollback(savedState);
        }

        public override void Uninstall(IDictionary savedState)
        {
            // Removal happens before base.Uninstall. A delete failure is only logged, so it does
            // not stop the base uninstall.
            logIdPrefix = 400;

            WriteLog("Starting uninstall custom step.", EventLogEntryType.Information, 0);

            if (!Context.Parameters.ContainsKey("NOSHORTCUTS") || Context.Parameters["NOSHORTCUTS"] != "1")
            {
                DeleteShortcuts();
            }
            base.Uninstall(savedState);
        }
    }
}
