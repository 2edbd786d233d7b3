/*
 * Profile configuration bits, each a single bit except UseCachedExchangeMode, 384, which spans
 * bits 7 and 8, so test it with (value & 384) == 384.
 */
using System;

namespace MAPI33.WellKnownValues
{
    [Flags] public enum PR_PROFILE_CONFIG_FLAGS : uint
    {
        DownloadPublicFolderFavorites = (1024),
        UseCachedExchangeMode = (384),
        UseSMTPAddresses = (64),
        OstCacheOnly = (32),
        NoAutoDetect = (16),
        PromptForCredentials = (8),
        ShowConnectUI = (4),
        ShowStartupUI = (2),
        Service = (1)
    }
}
