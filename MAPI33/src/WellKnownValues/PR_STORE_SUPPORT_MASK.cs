/*
 * Store capability bits 0 to 16, then 18, 20, 23, 25 and 26, one per name.
 */
using System;

namespace MAPI33.WellKnownValues
{
    /// <summary>
    /// Test a capability with (mask &amp; RtfOk) != 0; RtfOk | UnicodeOk, for example, is 2048 +
    /// 262144 = 264192.
    /// </summary>
    [Flags] public enum PR_STORE_SUPPORT_MASK : uint
    {
        FilterSearchOk = ((uint)67108864),
        FulltextQueryOk = ((uint)33554432),
        PusherOk = ((uint)8388608),
        SharedFoldersOk = ((uint)1048576),
        UnicodeOk = ((uint)262144),
        HtmlOk = ((uint)65536),
        UncompressedRtf = ((uint)32768),
        PublicFolders = ((uint)16384),
        SortOk = ((uint)8192),
        RestrictionOk = ((uint)4096),
        RtfOk = ((uint)2048),
        CategorizeOk = ((uint)1024),
        MvPropsOk = ((uint)512),
        NotifyOk = ((uint)256),
        SubmitOk = ((uint)128),
        OleOk = ((uint)64),
        AttachOk = ((uint)32),
        CreateOk = ((uint)16),
        ModifyOk = ((uint)8),
        SearchOk = ((uint)4),
        ReadOnly = ((uint)2),
        EntryidUnique = ((uint)1)
    }
}
