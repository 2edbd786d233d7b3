/*
 * Declares Utils, an abstract class with no members. The using aliases map short names such as
 * ENTRYID and IMessage onto MAPI33 types for this file.
 */
using MAPI33.Utilities;
using MAPI33.SmartEnums;
using MAPI33.MsiTypes;
using MAPI33.StructsClasses;
using MAPI33.Helpers.Processors;
using IMsgStore = MAPI33.IMsgStore;
using IMAPIFolder = MAPI33.IMAPIFolder;
using IMessageRaw = MAPI33.IMessageRaw;
using IAddrBook = MAPI33.IAddrBook;
using IMessage = MAPI33.IMessage;
using IMAPIProp = MAPI33.IMAPIProp;

using ENTRYID = MAPI33.StructsClasses.ENTRYID;
using SBinary = MAPI33.StructsClasses.SBinary;

namespace MAPI33.Helpers
{
    public abstract class Utils
    {        
    }
}
