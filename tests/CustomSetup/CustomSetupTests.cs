/*
 * Runs the installer's custom actions against a temporary root. Each test builds a fresh
 * CustomActions whose InstallContext parameters come from NAME=value strings, then calls Install,
 * Uninstall or Rollback. It then checks which shortcut files exist under the special-folder and
 * Quick Launch paths. The constructor sets process-wide environment variables pointing those
 * folders into the root before any action runs. Dispose deletes the root afterwards.
 */
using System;
using System.Collections;
using System.Configuration.Install;
using System.IO;
using System.Text;
using CustomSetup;
using Xunit;

namespace Tests.CustomSetup
{
    // The installer's part, as the example does it: a context with parameters, then the steps.
    // Runs one test at a time: the shell-link stand-in's folders come from the environment.
    [Collection("environment")]
    public class CustomSetupTests : IDisposable
    {
        /// <summary>
        /// A new GUID for each test instance, so every test starts with its own empty root.
        /// </summary>
        readonly string root = Path.Combine(Path.GetTempPath(), "customsetup-" + Guid.NewGuid().ToString("N"));
        readonly string special, quickLaunch;

        public CustomSetupTests()
        {
            special = Path.Combine(root, "special");
            // The Quick Launch folder is made ahead of time under the AppData path set below; the
            // install is expected to write its link there.
            quickLaunch = Directory.CreateDirectory(Path.Combine(root, "appdata", "Microsoft", "Internet Explorer", "Quick Launch")).FullName;
            Environment.SetEnvironmentVariable("WSH_SPECIAL_FOLDERS", special);
            Environment.SetEnvironmentVariable("AppData", Path.Combine(root, "appdata"));
            // MONO_IOMAP=all lets Mono map Windows-style path case and separators when the tests
            // run there.
            Environment.SetEnvironmentVariable("MONO_IOMAP", "all");
        }

        static CustomActions Actions(params string[] parameters)
        {
            CustomActions actions = new CustomActions { Context = new InstallContext() };
            foreach (string p in parameters)
                actions.Context.Parameters[p.Split('=')[0]] = p.Split('=')[1];
            return actions;
        }

        string StartMenuLink { get { return Path.Combine(special, "StartMenu", "Programs", "Accomplice", "Accomplice.lnk"); } }

        [Fact]
        public void InstallCreatesTheAskedShortcutsAndUninstallRemovesThem()
        {
            string target = Path.Combine(root, "app");
            Actions("TARGETDIR=" + target, "DESKTOPSHORTCUT=1", "QUICKLAUNCHSHORTCUT=1", "STARTATWINSTART=1").Install(new Hashtable());

            Assert.True(File.Exists(StartMenuLink));
            Assert.True(File.Exists(Path.Combine(special, "StartMenu", "Programs", "Accomplice", "AccompliceHelp.lnk")));
            Assert.True(File.Exists(Path.Combine(special, "Desktop", "Accomplice.lnk")));
            Assert.True(File.Exists(Path.Combine(quickLaunch, "Accomplice.lnk")));
            // STARTATWINSTART alone is not enough: the installer's check box must be ticked too.
            Assert.False(File.Exists(Path.Combine(special, "Startup", "Accomplice.lnk")));
            // The link file is read as UTF-16 text, so the stored target path can be found as a
            // substring.
            string link = Encoding.Unicode.GetString(File.ReadAllBytes(StartMenuLink));
            Assert.Contains(Path.Combine(target, "AccompliceApp.exe"), link);

            // Uninstall is given only TARGETDIR, so removal does not depend on the flags passed at
            // install.
            Actions("TARGETDIR=" + target).Uninstall(new Hashtable());
            Assert.False(File.Exists(StartMenuLink));
            Assert.False(File.Exists(Path.Combine(special, "Desktop", "Accomplice.lnk")));
            Assert.False(File.Exists(Path.Combine(quickLaunch, "Accomplice.lnk")));
        }

        [Fact]
        public void NoShortcutsSkipsInstallAndRollbackLeavesOthersAlone()
        {
            // NOSHORTCUTS overrides DESKTOPSHORTCUT: not even the Start Menu folder is made.
            Actions("TARGETDIR=" + root, "NOSHORTCUTS=1", "DESKTOPSHORTCUT=1").Install(new Hashtable());
            Assert.False(Directory.Exists(Path.Combine(special, "StartMenu", "Programs", "Accomplice")));

            // STARTATWINSTART together with CHECKBOXB1 is what creates the Startup link.
            Actions("TARGETDIR=" + root, "STARTATWINSTART=1", "CHECKBOXB1=1").Install(new Hashtable());
            Assert.True(File.Exists(Path.Combine(special, "Startup", "Accomplice.lnk")));
            // A rollback with NOSHORTCUTS removes nothing; the one after it, without that flag,
            // removes the Startup link.
            Actions("TARGETDIR=" + root, "NOSHORTCUTS=1").Rollback(new Hashtable());
            Assert.True(File.Exists(Path.Combine(special, "Startup", "Accomplice.lnk")));
            Actions("TARGETDIR=" + root).Rollback(new Hashtable());
            Assert.False(File.Exists(Path.Combine(special, "Startup", "Accomplice.lnk")));
        }

        public void Dispose()
        {
            // Errors while deleting are swallowed, so cleanup cannot fail a test whose asserts
            // passed.
            try { Directory.Delete(root, true); } catch { }
        }
    }
}
