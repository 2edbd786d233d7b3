/*
 * Display type values fall in three ranges: small codes 0 to 6, codes from 256 to 512, and single
 * or paired bits from 65536 upward.
 */
using System;

namespace MAPI33.WellKnownValues
{
    [Flags] public enum PR_DISPLAY_TYPE : uint
    {
        AddressBookSearch = ((uint)512),
        AddressBookOOUser = ((uint)258),
        AddressBookTemplate = ((uint)257),
        AddressBookContainer = ((uint)256),
        FolderSpecial = ((uint)67108864),
        FolderLink = ((uint)33554432),
        Folder = ((uint)16777216),
        NotSpecific = ((uint)327680),
        Wan = ((uint)262144),
        /// <summary>
        /// 196608 is 65536 + 131072, the bits of Modifiable and Global together; NotSpecific,
        /// 327680, is Modifiable plus Wan.
        /// </summary>
        Local = ((uint)196608),
        Modifiable = ((uint)65536),
        RemoteMailUser = ((uint)6),
        PrivateDistList = ((uint)5),
        Organization = ((uint)4),
        Agent = ((uint)3),
        Forum = ((uint)2),
        DistList = ((uint)1),
        MailUser = ((uint)0),
        Global = ((uint)131072)
    }
}
