// Stand-in for JScript .NET's script engine (Microsoft.JScript.Vsa.VsaEngine and BaseVsaSite), with
// only what PACScriptHost uses. The code items are parsed by Compile and run by Run on the Jint
// interpreter; the global items are the objects the site returns from GetGlobalInstance. The
// functions the script defines are reached through Assembly.GetType("JScript 0"), as compiled
// JScript's global code is.
using System;
using System.Collections.Generic;
using System.Reflection;
using Acornima;
using Jint;
using Microsoft.Vsa;

namespace Microsoft.JScript.Vsa
{
    public abstract class BaseVsaSite
    {
        public virtual object GetGlobalInstance(string name) { return null; }

        /// <summary>Returning false stops the compilation.</summary>
        public virtual bool OnCompilerError(IVsaError error) { return false; }
    }

    public class VsaEngine
    {
        private readonly VsaItems items = new VsaItems();
        private Prepared<Acornima.Ast.Script>? script;
        private Engine js;

        public string RootMoniker { get; set; }
        public string RootNamespace { get; set; }
        public string Name { get; set; }
        public BaseVsaSite Site { get; set; }
        public IVsaItems Items { get { return items; } }
        public bool IsRunning { get { return js != null; } }
        public Assembly Assembly { get { return ScriptAssembly.Instance; } }

        public void InitNew() { }

        /// <summary>JScript .NET's compiler options ("Fast", "WarnAsError") have no meaning for the interpreter.</summary>
        public void SetOption(string name, object value) { }

        /// <summary>Parses the code items; a syntax error goes to the site, and the compilation fails.</summary>
        public bool Compile()
        {
            List<string> sources = new List<string>();
            foreach (VsaItem item in items.List)
                if (item.Type == VsaItemType.Code)
                    sources.Add(item.SourceText);
            try
            {
                script = Engine.PrepareScript(string.Join("\n", sources.ToArray()));
                return true;
            }
            catch (ScriptPreparationException e) when (e.InnerException is ParseErrorException)
            {
                script = null;
                if (Site != null)
                    Site.OnCompilerError(new VsaError((ParseErrorException)e.InnerException));
                return false;
            }
        }

        public void Run()
        {
            if (script == null)
                throw new VsaException("The engine has no compiled code", unchecked((int)0x80133009));
            Engine engine = new Engine();
            foreach (VsaItem item in items.List)
                if (item.Type == VsaItemType.AppGlobal)
                    engine.SetValue(item.Name, Site.GetGlobalInstance(item.Name));
            engine.Execute(script.Value);
            js = engine;
        }

        public void Reset() { js = null; }

        public void Close() { js = null; script = null; }

        /// <summary>Calls a function the running script defines.</summary>
        internal object Call(string function, params object[] args)
        {
            if (js == null)
                throw new VsaException("The engine is not running", unchecked((int)0x8013300B));
            return js.Invoke(function, args).ToObject();
        }

        private class VsaError : IVsaError
        {
            private readonly ParseErrorException e;
            internal VsaError(ParseErrorException e) { this.e = e; }
            public int Line { get { return e.LineNumber; } }
            public int StartColumn { get { return e.Column; } }
            public int Severity { get { return 0; } }
            public int Number { get { return e.HResult; } }
            public string Description { get { return e.Description; } }
        }

        /// <summary>The compiled-code assembly: its type "JScript 0" holds the script's global functions.</summary>
        private class ScriptAssembly : Assembly
        {
            internal static readonly ScriptAssembly Instance = new ScriptAssembly();

            public override Type GetType(string name) { return GetType(name, false, false); }

            public override Type GetType(string name, bool throwOnError, bool ignoreCase)
            {
                if (string.Compare(name, "JScript 0", ignoreCase) == 0)
                    return typeof(GlobalCode);
                if (throwOnError)
                    throw new TypeLoadException(name);
                return null;
            }
        }
    }
}

namespace Microsoft.JScript
{
    using Microsoft.JScript.Vsa;

    /// <summary>
    /// Global code of a compiled script: each function takes the "this" object, the engine and the
    /// argument count before its own arguments.
    /// </summary>
    public static class GlobalCode
    {
        public static object FindProxyForURL(object thisObj, VsaEngine engine, int argCount, object url, object host)
        {
            return engine.Call("FindProxyForURL", url, host);
        }
    }
}
