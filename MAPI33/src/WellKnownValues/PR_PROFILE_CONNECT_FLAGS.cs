/*
 * Connection bits 0 to 12, one per value, that combine with OR; for example, UseAdminPrivilege |
 * NoRpcEncryption gives 3.
 */
using System;

namespace MAPI33.WellKnownValues
{
    [Flags] public enum PR_PROFILE_CONNECT_FLAGS : uint
    {
        UseReadWritePrivilege = (4096),
        UseReadOnlyPrivilege = (2048),
        UseLegacyUdpNotifications = (512),
        UseTransportPrivilege = (1024),
        UseDelegatedAuthPrivilege = (256),
        RestoreDatabase = (128),
        NoAddressResolution = (64),
        /// <summary>
        /// NoTableNotifications and NoNotifications are both 32, aliases of one bit, so ToString of
        /// 32 may return either name.
        /// </summary>
        NoTableNotifications = (32),
        NoNotifications = (32),
        AnonymousAccess = (16),
        NoUnderCoverConnection = (8),
        UseSeparateConnection = (4),
        NoRpcEncryption = (2),
        UseAdminPrivilege = (1),
    }
}
