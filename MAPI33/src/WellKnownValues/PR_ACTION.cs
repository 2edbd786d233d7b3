/*
 * Action codes 261 and 262 are distinct values, not combinable bits.
 */
namespace MAPI33.WellKnownValues
{
    public enum PR_ACTION : uint
    {
        Forward = (262),
        Reply = (261),
    }
}
