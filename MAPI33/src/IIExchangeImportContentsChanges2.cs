/*
 * Adds two stream-based members to the contents importer, both taking the parent interface's FLAGS
 * enum, one handing back an IStream through an out parameter.
 */
namespace MAPI33 {
    using System;

    public interface IIExchangeImportContentsChanges2 : IIExchangeImportContentsChanges
    {
        MAPI33.Error ConfigForConversionStream(IStream Stream, IIExchangeImportContentsChanges.FLAGS Flags, MapiTypes.Value[] Conversion);
        MAPI33.Error ImportMessageChangeAsAStream(MapiTypes.Value[] Props, IIExchangeImportContentsChanges.FLAGS Flags, out IStream Stream);
    }
}
