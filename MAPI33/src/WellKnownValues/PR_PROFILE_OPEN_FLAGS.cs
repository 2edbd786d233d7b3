/*
 * Open flags that give each of bits 0 through 23 its own name, written in hex; Transport, bit 5,
 * is listed last.
 */
using System;

namespace MAPI33.WellKnownValues
{
    /// <summary>
    /// Values combine with OR, so Public | HomeLogon | UseAdminPrivilege is 0x7, and all 24
    /// together give 0x00FFFFFF.
    /// </summary>
    [Flags] public enum PR_PROFILE_OPEN_FLAGS : uint
    {
        ExchangeTransport = 0x00800000,
        MailboxGuid = 0x00400000,
        XForestMove = 0x00200000,
        RestoreDatabase = 0x00100000,
        NoLocalization = 0x00080000,
        CliWithReplidGuidMappingFix = 0x00040000,
        EnableLazyLogging = 0x00020000,
        CliWithNamedpropFix = 0x00010000,
        CacheExchange = 0x00008000,
        FailIfNoMailbox = 0x00004000,
        Local = 0x00002000,
        CallbackLogon = 0x00001000,
        OverrideLastModifier = 0x00000800,
        NoMail = 0x00000400,
        IgnoreHomeMdb = 0x00000200,
        AlternateServer = 0x00000100,
        InternetAnonymous = 0x00000080,
        RemoteTransport = 0x00000040,
        OverrideHomeMdb = 0x00000010,
        TakeOwnership = 0x00000008,
        HomeLogon = 0x00000004,
        Public = 0x00000002,
        UseAdminPrivilege = 0x00000001,
        Transport = 0x00000020
    }
}
