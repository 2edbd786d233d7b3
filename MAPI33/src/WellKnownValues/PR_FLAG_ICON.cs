/*
 * Icon codes 0 to 6, one per value; NoFlagIcon is zero, the default of an unset field.
 */
namespace MAPI33.WellKnownValues
{
    public enum PR_FLAG_ICON : uint
    {
        RedFlagIcon = (6),
        BlueFlagIcon = (5),
        YellowFlagIcon = (4),
        GreenFlagIcon = (3),
        OrangeFlagIcon = (2),
        PurpleFlagIcon = (1),
        NoFlagIcon = (0),
    }
}
