/*
 * Declares the folder-level counterpart of the contents importer, with Config and UpdateState
 * taking an IStream, plus members for folder changes and deletions.
 */
namespace MAPI33 {
    public interface IIExchangeImportHierarchyChanges : IIExchangeImportChanges
    {
        new MAPI33.Error GetLastError(MAPI33.Error Result, out MAPIERROR MAPIError);
        MAPI33.Error Config(IStream Stream);
        MAPI33.Error UpdateState(IStream Stream);
        MAPI33.Error ImportFolderChange(MapiTypes.Value[] Props);
        MAPI33.Error ImportFolderDeletion(MapiTypes.MapiBinaryArray SourceKeys);
    }
}
