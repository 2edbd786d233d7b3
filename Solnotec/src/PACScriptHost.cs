/*
 * Hosts a JScript VSA engine that compiles PAC scripts and calls their FindProxyForURL function to
 * get a proxy string for a URL. The constructor registers the PAC helper names as application
 * globals, and the engine later asks GetGlobalInstance for the matching delegates. Run compiles
 * only when the script text changes. During Compile the engine calls OnCompilerError, which shares
 * scriptLines, scriptLinesModified and scriptError with Run. That callback can patch a line by
 * inserting "var " so that Run can recompile the patched text. Dispose closes the engine, so Run
 * must not be called after it.
 */
using System;
using System.Reflection;
using Microsoft.Vsa;
using Microsoft.JScript;
using Microsoft.JScript.Vsa;

namespace Solnotec
{
    /// <summary>
    /// Implements a host for PAC JavaScript in a .Net environment
    /// PAC JavaScript is similar to Microsoft's JScript-Classic, but is not the same.
    /// JScript .Net attempts to be compliant with ECMA-262, which Microsoft proposed as
    /// a dialect of javascript. However, PAC scripts are not ECMA compliant; it's a different
    /// dialect.  Nonetheless, Microsoft supplies a host for it, called "Jscript.NET Script Engine."
    /// And it works fine as long as you specifically avoid declaring variables. 
    /// Un-Declared variables will throw an exception with JScript.Net.
    /// </summary>
    public class PACScriptHost: BaseVsaSite, IDisposable
    {
        /// <summary>
        /// One engine per host, created in the constructor and closed only in Dispose; it keeps the
        /// last compiled assembly between Run calls.
        /// </summary>
        VsaEngine engine;

        // scriptError is set in OnCompilerError()
        Exception scriptError = null;

        /// <summary>
        /// Shared by all instances and incremented once per construction, so each engine gets a
        /// distinct Name, for example "Accomplice.ScriptHost.0" and then "Accomplice.ScriptHost.1".
        /// </summary>
        static int uniqueCounter = 0;

        /// <summary>
        /// Guards Dispose so the engine is closed at most once, even if both Dispose() and the
        /// finalizer run.
        /// </summary>
        bool disposed = false;

        /// <summary>
        /// The current script split on '\n', with one entry per source line, so OnCompilerError can
        /// edit a line by its 1-based number; it is set only while Run compiles a new script.
        /// </summary>
        string[] scriptLines = null;

        /// <summary>
        /// Set by OnCompilerError when it has inserted "var " into some line; Run reads it to
        /// decide whether to compile or run the patched lines a second time.
        /// </summary>
        bool scriptLinesModified = false;

        public PACScriptHost()
        {
            engine = new VsaEngine();
            engine.RootMoniker = "com.Accomplice.PAC://PACScript";
            // Makes this object the engine's site, which routes GetGlobalInstance and
            // OnCompilerError callbacks here; it is set before InitNew together with RootMoniker.
            engine.Site = this;
            engine.InitNew();

            engine.RootNamespace = "Accomplice.ScriptHost";
            engine.Name = "Accomplice.ScriptHost."+uniqueCounter++;
            engine.SetOption("Fast", false); // "FailFast" causes MyIpAddress() to crash
            engine.SetOption("WarnAsError", false);

            // Each AppGlobal name registered below must also appear as a case in
            // GetGlobalInstance, which supplies the object the engine binds to that name.
            IVsaItems objCol = engine.Items;
            IVsaGlobalItem item;

            // declare global objects and methods needed by PAC scripts
            item = (IVsaGlobalItem) objCol.CreateItem("isPlainHostName", VsaItemType.AppGlobal, VsaItemFlag.None);
            item.TypeString = "PACScriptUtils.IsPlainHostName";
            item = (IVsaGlobalItem) objCol.CreateItem("dnsDomainIs", VsaItemType.AppGlobal, VsaItemFlag.None);
            item.TypeString = "PACScriptUtils.DnsDomainIs";
            item = (IVsaGlobalItem) objCol.CreateItem("localHostOrDomainIs", VsaItemType.AppGlobal, VsaItemFlag.None);
            item.TypeString = "PACScriptUtils.LocalHostOrDomainIs";
            item = (IVsaGlobalItem) objCol.CreateItem("isResolvable", VsaItemType.AppGlobal, VsaItemFlag.None);
            item.TypeString = "PACScriptUtils.IsResolvable";
            item = (IVsaGlobalItem) objCol.CreateItem("isInNet", VsaItemType.AppGlobal, VsaItemFlag.None);
            item.TypeString = "PACScriptUtils.IsInNet";
            item = (IVsaGlobalItem) objCol.CreateItem("dnsResolve", VsaItemType.AppGlobal, VsaItemFlag.None);
            item.TypeString = "PACScriptUtils.DnsResolve";
            item = (IVsaGlobalItem) objCol.CreateItem("myIpAddress", VsaItemType.AppGlobal, VsaItemFlag.None);
            item.TypeString = "PACScriptUtils.MyIpAddress";
            item = (IVsaGlobalItem) objCol.CreateItem("dnsDomainLevels", VsaItemType.AppGlobal, VsaItemFlag.None);
            item.TypeString = "PACScriptUtils.DnsDomainLevels";
            item = (IVsaGlobalItem) objCol.CreateItem("shExpMatch", VsaItemType.AppGlobal, VsaItemFlag.None);
            item.TypeString = "PACScriptUtils.ShExpMatch";
            item = (IVsaGlobalItem) objCol.CreateItem("weekdayRange", VsaItemType.AppGlobal, VsaItemFlag.None);
            item.TypeString = "PACScriptUtils.WeekdayRange";
            item = (IVsaGlobalItem) objCol.CreateItem("dateRange", VsaItemType.AppGlobal, VsaItemFlag.None);
            item.TypeString = "PACScriptUtils.DateRange";
            item = (IVsaGlobalItem) objCol.CreateItem("timeRange", VsaItemType.AppGlobal, VsaItemFlag.None);
            item.TypeString = "PACScriptUtils.TimeRange";
        }

        ~PACScriptHost()
        {
            // The finalizer path leaves managed fields alone but still closes the engine.
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            // The engine is already closed, so the finalizer has nothing left to do.
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                // If disposing equals true, dispose all managed
                // and unmanaged resources.
                if (disposing)
                {
                    this.scriptError = null;
                }

                // Release unmanaged resources. If disposing is false,
                // only the following code is executed.
                this.engine.Close();

                disposed = true;
            }
        }

        /// <summary>
        ///  Runs PAC script to determine the proxy for a given URL.
        /// </summary>
        /// <param name="script">JavaScript that defines the FindProxyForURL() function</param>
        /// <param name="url">The URL to be queried</param>
        /// <param name="host">Should match the hostname(with optional port number) in the URL currently being accessed</param>
        /// <returns>proxy string</returns>
        public string Run(string script, string url, string host)
        {
            IVsaItems objCol;
            IVsaCodeItem item;
            // Reset() may delete the IVsaCodeItem , but this seems to vary,
            // so explicitly create a new one if none exists
            try
            {
                objCol = engine.Items;
                bool compileSucceded = false;

                // look for an existing script to pass to Compile()
                try
                {
                    // The indexer throws instead of returning null for a missing item; only the
                    // one error code below is treated as "not created yet", and any other
                    // VsaException is rethrown.
                    item = (IVsaCodeItem) objCol["PACScript"];
                }
                catch (VsaException e)
                {
                    // the item does not exist yet
                    if (e.ErrorCode == unchecked((int)0x80133026))
                        item = null;
                    else
                        throw;
                }
                catch
                {
                    throw;
                }

                // create a new script to pass to Compile()
                if (item == null)
                    item = (IVsaCodeItem) objCol.CreateItem("PACScript", VsaItemType.Code, VsaItemFlag.None);

                // if different from last script
                if (item.SourceText != script)
                {
                    // Reached only when the text differs from the stored source, so an unchanged
                    // script reuses the already running assembly. The lines are split before
                    // Compile because the error callback edits them during compilation. Joining
                    // them with "\n" rebuilds the original text.
                    this.scriptLines = script.Split(new Char[]{'\n'});
                    this.scriptLinesModified = false;
                    // Clears the previously loaded code so the new source can be compiled into a
                    // fresh assembly.
                    if (engine.IsRunning)
                        engine.Reset();

                    item.SourceText = script;
                    System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceInfo, "Compiling script:\n" + item.SourceText, "TRACE");
                    // OnCompilerError runs synchronously inside this call and may patch
                    // scriptLines, set scriptLinesModified, or store scriptError.
                    compileSucceded = engine.Compile();
                    // There is at most one patched recompile. Errors raised while compiling the
                    // patched text reach the callback again and can replace scriptError.
                    if (!compileSucceded && this.scriptLinesModified == true)
                    {
                        item.SourceText = String.Join("\n", this.scriptLines);
                        System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceVerbose, "Attempt to compile a \"fixed\" script:\n" + item.SourceText, "TRACE");
                        compileSucceded = engine.Compile();
                        // Cleared so that, after this second attempt, a failing FindProxyForURL
                        // call is rethrown instead of retried.
                        this.scriptLinesModified = false;
                    }

                    if (! compileSucceded)
                    {
                        // scriptError holds the exception built by OnCompilerError for the last
                        // severity-0 error, including the full script text.
                        if (this.scriptError != null)
                            throw this.scriptError;
                        else
                            throw new System.Exception("Unknown PAC script error.");
                    }

                    // Loads the compiled code; engine.Assembly is read below only after this call.
                    engine.Run();
                }

                // Passed unchanged to the compiled FindProxyForURL, with url and host as the last
                // two entries; the same array is reused on the retry.
                object[] args = new object[]{ null, engine, 2, url, host};

                // Uses reflection to find the compiled function by a fixed type name and the PAC
                // entry-point name.
                Type t = engine.Assembly.GetType("JScript 0");
                MethodInfo m = t.GetMethod("FindProxyForURL");
                string proxy = null;
                try
                {
                    System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceInfo, "Running the compiled script.", "TRACE");
                    proxy = m.Invoke(null, args).ToString();
                    return proxy;
                }
                catch (System.Exception e)
                {
                    System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceError, Util.GetAllExceptionMessages(e), "ERROR");
                    // When the first compile succeeded but the callback had still patched lines,
                    // the failure falls through to the retry below; otherwise it is rethrown.
                    if (!this.scriptLinesModified)
                        throw;
                }

                // if run failed on a search for "var", then try modifying the script
                // to have a visible "var" where needed
                System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceInfo, "Attempt to compile and run a \"fixed\" script:", "TRACE");
                // On the retry path the engine is reset, the patched lines are compiled and run,
                // and the function is invoked again. Failures here are not caught and go to the
                // caller.
                engine.Reset();
                item.SourceText = String.Join("\n", this.scriptLines);
                if (!engine.Compile())
                    throw new System.Exception("Second pass PAC script error.");

                engine.Run();

                // Looked up again because the recompile produced a new assembly.
                t = engine.Assembly.GetType("JScript 0");
                m = t.GetMethod("FindProxyForURL");
                proxy = m.Invoke(null, args).ToString();
                return proxy;
            }
            finally
            {
                // Runs on both return and throw, so per-run patch state never carries over to the
                // next Run call.
                this.scriptLinesModified = false;
                this.scriptLines = null;
            }
        }

        /// <summary>
        /// Called by the script engine to ask the host to supply a global object
        /// referenced in script code.
        /// </summary>
        /// <param name="name">object name</param>
        /// <returns></returns>
        public override object GetGlobalInstance(string name)
        {
            // Only the twelve names registered in the constructor are supplied; any other name
            // gets null.
            switch (name)
            {
                case "isPlainHostName":
                    return new IsPlainHostNameHandler(PACScriptUtils.IsPlainHostName);
                case "dnsDomainIs":
                    return new DnsDomainIsHandler(PACScriptUtils.DnsDomainIs);
                case "localHostOrDomainIs":
                    return new LocalHostOrDomainIsHandler(PACScriptUtils.LocalHostOrDomainIs);
                case "isResolvable":
                    return new IsResolvableHandler(PACScriptUtils.IsResolvable);
                case "isInNet":
                    return new IsInNetHandler(PACScriptUtils.IsInNet);
                case "dnsResolve":
                    return new DnsResolveHandler(PACScriptUtils.DnsResolve);
                case "myIpAddress":
                    return new MyIpAddressHandler(PACScriptUtils.MyIpAddress);
                case "dnsDomainLevels":
                    return new DnsDomainLevelsHandler(PACScriptUtils.DnsDomainLevels);
                case "shExpMatch":
                    return new ShExpMatchHandler(PACScriptUtils.ShExpMatch);
                case "weekdayRange":
                    return new WeekdayRangeHandler(PACScriptUtils.WeekdayRange);
                case "dateRange":
                    return new DateRangeHandler(PACScriptUtils.DateRange);
                case "timeRange":
                    return new TimeRangeHandler(PACScriptUtils.TimeRange);
            }
            return null;
        }

        /// <summary>
        /// Called by the script engine when there was an error while compiling a 
        /// PAC script. We capture the latest error here so that
        /// we can give the actual message to a calling program.
        /// </summary>
        /// <param name="error"></param>
        /// <returns>true means to continue, false means to stop.</returns>
        public override bool OnCompilerError(IVsaError error)
        {
            // Formats the error number as at least four hex digits, so a Number of 255 prints as
            // 00FF.
            string msg = String.Format("PAC script error ({0},{1}): {2}:{3:X4}: {4}", 
                error.Line, error.StartColumn, error.Severity, error.Number, error.Description);
            System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceInfo, msg, 
                error.Severity==0? "ERROR" : "WARNING");

            if (error.Severity == 3 && error.Number == unchecked((int)0x800A046F))
            {
                // try inserting a "var " in the problem statement on this line
                this.scriptLines[error.Line-1] = this.scriptLines[error.Line-1].Insert(error.StartColumn-1, "var ");
                this.scriptLinesModified = true;
                return true;
            }
            else if (error.Severity == 0)
            {
                // Severity 0, which the trace above labels ERROR, stops compilation and keeps a
                // message listing the whole script and whether it was patched.
                this.scriptError = new ApplicationException(msg + "\n" + (this.scriptLinesModified? "modified script:" : "unmodified script:") + "\n" + String.Join("\n", scriptLines));
                return false;
            }
            else
            {
                // Other severities are only traced and do not stop compilation.
                return true;
            }
        }
    }
}
