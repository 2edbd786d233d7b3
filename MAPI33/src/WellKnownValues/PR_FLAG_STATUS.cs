/*
 * Flag status codes 0 to 2, where NoFlag is the zero default.
 */
namespace MAPI33.WellKnownValues
{
    public enum PR_FLAG_STATUS : uint
    {
        FlagMarked = (2),
        FlagComplete = (1),
        NoFlag = (0),
    }
}
