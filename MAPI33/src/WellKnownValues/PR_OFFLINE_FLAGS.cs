/*
 * Two codes where OnlineOnly is zero, the default of an unset field.
 */
namespace MAPI33.WellKnownValues
{
    public enum PR_OFFLINE_FLAGS : uint
    {
        OfflineOrOnline = 1,
        OnlineOnly = 0,
    }
}
