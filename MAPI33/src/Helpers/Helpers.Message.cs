/*
 * Declares SendFlags, the bit set of options for sending a message, nested in an abstract class
 * that holds nothing else.
 */
using System;
using System.Security;
using MAPI33.Utilities;
using MAPI33.SmartEnums;
using MAPI33.StructsClasses;
using MAPI33.WellKnownValues;

using ENTRYID = MAPI33.StructsClasses.ENTRYID;
using SBinary = MAPI33.StructsClasses.SBinary;
using MTOGUID = MAPI33.StructsClasses.MTOGUID;

namespace MAPI33.Helpers
{
    public abstract class Message
    {
        /// <summary>
        /// Each member is one bit, so options combine with OR; for example, CopyToSentItems |
        /// RequestReadReceiptReport is 0x41.
        /// </summary>
        [Flags()]
        public enum SendFlags : uint
        {
            Default = 0,
            CopyToSentItems = 0x00000001,
            DeleteAfterSubmit = 0x00000002,
            BodyIsRTF = 0x00000004,
            RequestDeliveryReport = 0x00000010,
            RequestNonDeliveryReport = 0x00000020,
            RequestReadReceiptReport = 0x00000040,
            UseDefaultProfile = 0x00000008,
            UseDn = 0x00001000
        }
    }
}
