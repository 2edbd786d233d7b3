/*
 * Declares the importer for message-level changes, deletions, read-state updates and moves, with
 * Config and UpdateState taking an IStream, and a flags enum for message changes.
 */
namespace MAPI33 {
    using System;

    public interface IIExchangeImportContentsChanges : IIExchangeImportChanges {
        /// <summary>
        /// The new keyword hides the inherited GetLastError of the same signature; a caller holding
        /// the base interface type binds to the base declaration.
        /// </summary>
        new MAPI33.Error GetLastError(MAPI33.Error Result, out MAPIERROR MAPIError);

        MAPI33.Error Config(IStream Stream);

        MAPI33.Error UpdateState(IStream Stream);

        MAPI33.Error ImportMessageChange(MapiTypes.Value[] Props, FLAGS Flags, out IMessage Message);

        MAPI33.Error ImportMessageDeletion(MapiTypes.MapiBinaryArray SourceKeys);

        MAPI33.Error ImportPerUserReadStateChange(READSTATE[] ReadState);

        MAPI33.Error ImportMessageMove(byte[] SourceKeySrcFolder, byte[] SourceKeySrcMessage, byte[] PCLMessage, byte[] SourceKeyDestMessage, byte[] ChangeNumDestMessage);

        [Flags]
        public enum FLAGS : uint {
            Associated = 0x10,
            Default = 0
        }
    }
}
