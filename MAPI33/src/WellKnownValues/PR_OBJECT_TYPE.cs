/*
 * Object type codes 1 to 12 with no zero member, so default(PR_OBJECT_TYPE) prints as 0; the codes
 * are ordinal, and Folder | AddressBookContainer gives 7, Attachment.
 */
using System;

namespace MAPI33.WellKnownValues
{
    [Flags] public enum PR_OBJECT_TYPE : uint
    {
        FormInformation = ((uint)12),
        Session = ((uint)11),
        StatusObject = ((uint)10),
        ProfileSection = ((uint)9),
        DistributionListRecipient = ((uint)8),
        Attachment = ((uint)7),
        IndividualRecipient = ((uint)6),
        Message = ((uint)5),
        AddressBookContainer = ((uint)4),
        Folder = ((uint)3),
        AddressBook = ((uint)2),
        MessageStore = ((uint)1)
    }
}
