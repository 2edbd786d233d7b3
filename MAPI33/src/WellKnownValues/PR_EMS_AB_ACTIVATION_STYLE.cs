/*
 * Activation codes 0 to 3, where each Run name is an alias of the Update name with the same value.
 */
namespace MAPI33.WellKnownValues
{
    public enum PR_EMS_AB_ACTIVATION_STYLE : uint
    {
        RemoteInitiated = (3),
        AlwaysUpdate = (2),
        AlwaysRun = 2,
        UpdateAtSelectedTimes = (1),
        RunAtSelectedTimes = 1,
        NeverUpdate = (0),
        NeverRun = 0,
    }
}
