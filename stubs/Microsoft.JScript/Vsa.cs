// Stand-in for the script-engine interfaces of Microsoft.Vsa (JScript .NET's hosting API), with only
// what PACScriptHost uses: items a host creates by name, and the errors and exceptions it reads.
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Microsoft.Vsa
{
    public enum VsaItemType { Reference, AppGlobal, Code }

    public enum VsaItemFlag { None }

    public interface IVsaItem { string Name { get; } }

    /// <summary>Global object that the site supplies under Name (GetGlobalInstance) when the engine runs.</summary>
    public interface IVsaGlobalItem : IVsaItem { string TypeString { get; set; } }

    public interface IVsaCodeItem : IVsaItem { string SourceText { get; set; } }

    public interface IVsaItems
    {
        /// <summary>Throws VsaException 0x80133026 when no item has that name.</summary>
        IVsaItem this[string name] { get; }
        IVsaItem CreateItem(string name, VsaItemType itemType, VsaItemFlag itemFlag);
    }

    public interface IVsaError
    {
        int Line { get; }
        int StartColumn { get; }
        /// <summary>0 for an error, higher for warnings.</summary>
        int Severity { get; }
        int Number { get; }
        string Description { get; }
    }

    public class VsaException : ExternalException
    {
        public VsaException(string message, int errorCode) : base(message, errorCode) { }
    }

    internal class VsaItem : IVsaGlobalItem, IVsaCodeItem
    {
        internal VsaItemType Type;
        public string Name { get; set; }
        public string TypeString { get; set; }
        public string SourceText { get; set; }
    }

    internal class VsaItems : IVsaItems
    {
        internal readonly List<VsaItem> List = new List<VsaItem>();

        public IVsaItem this[string name]
        {
            get
            {
                foreach (VsaItem item in List)
                    if (item.Name == name)
                        return item;
                throw new VsaException("No item named " + name, unchecked((int)0x80133026));
            }
        }

        public IVsaItem CreateItem(string name, VsaItemType itemType, VsaItemFlag itemFlag)
        {
            VsaItem item = new VsaItem { Name = name, Type = itemType };
            List.Add(item);
            return item;
        }
    }
}
