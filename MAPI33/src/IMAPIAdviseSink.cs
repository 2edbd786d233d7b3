/*
 * Declares one callback that receives an array of notifications, plus a flags enum of event kinds
 * that combine by bitwise OR.
 */
namespace MAPI33 {
    using System;

    public interface IMAPIAdviseSink
    {
        MAPI33.Error OnNotify(MapiNotifications.NOTIFICATION[] Notifications);
        
        [Flags]
        public enum EventTypes : uint
        {
            ObjectCopied = 0x40,
            ObjectCreated = 4,
            ObjectDeleted = 8,
            ObjectModified = 0x10,
            ObjectMoved = 0x20,
            SearchComplete = 0x80,
            TableModified = 0x100,
            StatusObjectModified = 0x200,
            NewMail = 2,
            CriticalError = 1,
            /// <summary>
            /// Extended and ReservedForMapi use the top two bits of the uint, well clear of the
            /// bits 0x1 to 0x200 used by the other kinds.
            /// </summary>
            Extended = 0x80000000,
            ReservedForMapi = 0x40000000
        }
    }
}
