// Does what the installer does with the CustomActions class, and no more: gives it an
// InstallContext with the installer's parameters and calls one of its steps.
// usage: CustomSetupExample install|commit|rollback|uninstall [KEY=value ...]
using System;
using System.Collections;
using System.Configuration.Install;

class Program
{
    static int Main(string[] args)
    {
        if (args.Length == 0)
        {
            Console.Error.WriteLine("usage: CustomSetupExample install|commit|rollback|uninstall [KEY=value ...]");
            return 2;
        }
        CustomSetup.CustomActions actions = new CustomSetup.CustomActions();
        string logFile = Array.Find(args, a => a.StartsWith("LogFile="));
        actions.Context = new InstallContext(logFile == null ? null : logFile.Substring(8), new string[0]);
        for (int i = 1; i < args.Length; i++)
        {
            int eq = args[i].IndexOf('=');
            actions.Context.Parameters[args[i].Substring(0, eq)] = args[i].Substring(eq + 1);
        }
        Hashtable state = new Hashtable();
        switch (args[0])
        {
            case "install": actions.Install(state); break;
            case "commit": actions.Commit(state); break;
            case "rollback": actions.Rollback(state); break;
            case "uninstall": actions.Uninstall(state); break;
            default: Console.Error.WriteLine("unknown step " + args[0]); return 2;
        }
        Console.WriteLine(args[0] + " done");
        return 0;
    }
}
