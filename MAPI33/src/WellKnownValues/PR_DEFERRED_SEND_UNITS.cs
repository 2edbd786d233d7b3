/*
 * Time units 0 to 3, numbered the same as PR_EXPIRY_UNITS.
 */
namespace MAPI33.WellKnownValues
{
    public enum PR_DEFERRED_SEND_UNITS : uint
    {
        Weeks = (3),
        Days = (2),
        Hours = (1),
        Minutes = (0),
    }
}
