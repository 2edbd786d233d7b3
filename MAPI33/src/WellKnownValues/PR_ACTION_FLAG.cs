/*
 * Three consecutive action codes, 102 to 104, compared by equality rather than as bits.
 */
namespace MAPI33.WellKnownValues
{
    public enum PR_ACTION_FLAG : uint
    {
        ReplyToAll = (103),
        ReplyToSender = (102),
        Forward = (104),
    }
}
