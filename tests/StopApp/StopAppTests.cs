/*
 * Starts long-running processes under the app's executable name in two folders, then runs the
 * StopApp program under mono to stop them. The constructor creates both folders under a unique
 * temporary root and copies the StopApp assembly into the first. StopApp therefore runs from the
 * same folder as the process it should stop. Dispose removes the root.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Tests.StopApp
{
    // StopApp looks processes up by name and executable path. Under Mono a managed program runs
    // inside the mono process, so these tests start native processes named AccompliceApp.exe.
    public class StopAppTests : IDisposable
    {
        readonly string root = Path.Combine(Path.GetTempPath(), "stopapp-" + Guid.NewGuid().ToString("N"));
        readonly string ours, other;

        public StopAppTests()
        {
            ours = Directory.CreateDirectory(Path.Combine(root, "ours")).FullName;
            other = Directory.CreateDirectory(Path.Combine(root, "other")).FullName;
            File.Copy(typeof(global::StopApp.StopApp).Assembly.Location, Path.Combine(ours, "StopApp.exe"));
        }

        Process StartApp(string folder, string script)
        {
            string exe = Path.Combine(folder, "AccompliceApp.exe");
            // The shell is copied once per folder and reused by later starts.
            if (!File.Exists(exe))
            {
                File.Copy("/bin/sh", exe);
                // The copy is made executable before it is started.
                Process.Start("chmod", "+x \"" + exe + "\"").WaitForExit();
            }
            // The script is passed to the shell's -c option inside single quotes, so the script
            // must not contain one itself.
            Process p = Process.Start(new ProcessStartInfo(exe, "-c '" + script + "'") { UseShellExecute = false });
            // The pause lets the process start before StopApp looks for it.
            System.Threading.Thread.Sleep(300);
            return p;
        }

        void RunStopApp(string args)
        {
            Process p = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(ours, "StopApp.exe") + "\" " + args) { UseShellExecute = false });
            // StopApp must finish within 30 seconds and exit with 0.
            Assert.True(p.WaitForExit(30000));
            Assert.Equal(0, p.ExitCode);
        }

        [Fact]
        public void KillsOnlyTheCopyInItsOwnFolder()
        {
            Process mine = StartApp(ours, "sleep 60");
            Process theirs = StartApp(other, "sleep 60");
            RunStopApp("");
            Assert.True(mine.WaitForExit(5000));
            // The copy in the other folder is still running, and it is killed here so it does not
            // outlive the test.
            Assert.False(theirs.HasExited);
            theirs.Kill();
        }

        [Fact]
        public void TrueAsksTheProcessToCloseInsteadOfKilling()
        {
            // The process refuses the close request, so only a kill ends it.
            Process refusing = StartApp(ours, "trap \"\" TERM; while :; do sleep 1; done");
            RunStopApp("true");
            // The process is still alive 1.5 seconds after the close request.
            Assert.False(refusing.WaitForExit(1500));
            // A second run with no argument kills it.
            RunStopApp("");
            Assert.True(refusing.WaitForExit(5000));
        }

        public void Dispose()
        {
            // Errors are ignored, so a failed cleanup never fails a test.
            try { Directory.Delete(root, true); } catch { }
        }
    }
}
