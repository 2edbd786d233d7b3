using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;

namespace StopApp
{
    public class StopApp
    {
        /// <summary>
        /// Finds running AccompliceApp processes launched from this program's own folder and either
        /// asks them to close or kills them.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            try
            {
                //设置默认的错误码为成功
                Environment.ExitCode = 0;
                // The first element is this program's own path, so the shutdown flag is read from
                // the second.
                string[] args = Environment.GetCommandLineArgs();
                string AppName = "AccompliceApp";  //需要终结的应用程序名称
                string DirPath = Path.GetDirectoryName(Application.ExecutablePath);
                // Only processes whose main module is this exact file match, so same-named
                // programs in other folders are left running.
                string path = Path.ChangeExtension(Path.Combine(DirPath, AppName), ".exe");
                // A case-insensitive "true" picks a graceful close; any other value, or no
                // argument, means kill.
                bool NormalShutDown = args.Length >= 2 && args[1].ToLower() == "true";
                Process[] processes = Process.GetProcessesByName(AppName);
                foreach (Process process in processes)
                {
                    // Reading MainModule can throw for some processes; the outer catch then ends
                    // the loop with exit code 0.
                    if (!process.HasExited && (process.MainModule.FileName == path))
                    {
                        if (NormalShutDown == true)
                        {
                            try
                            {
                                // CloseMainWindow does not wait for exit, so the following check
                                // usually repeats the request.
                                process.CloseMainWindow();
                                if ((process != null) & (!process.HasExited))
                                {
                                    process.CloseMainWindow();
                                }
                            }
                            catch
                            {
                                process.Kill();
                            }
                        }
                        else
                        {
                            // Kill does not wait for exit either, so HasExited may still be false
                            // and Kill is called again.
                            process.Kill();
                            if ((process != null) & (!process.HasExited))
                            {
                                process.Kill();
                            }
                        }
                    }
                }
            }
            catch
            {
                //静默失败
            }
        }
    }
}
