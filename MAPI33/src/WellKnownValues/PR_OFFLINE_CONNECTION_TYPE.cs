/*
 * Connection codes 0, 2 and 4; UseLan is the zero default.
 */
namespace MAPI33.WellKnownValues
{
    public enum PR_OFFLINE_CONNECTION_TYPE : uint
    {
        UsePhoneLine = 4,
        UseIEDialer = 2,
        UseLan = 0,
    }
}
