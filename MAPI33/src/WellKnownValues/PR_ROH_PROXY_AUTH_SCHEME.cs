/*
 * Two scheme codes, 1 and 2, with no zero member.
 */
namespace MAPI33.WellKnownValues
{
    public enum PR_ROH_PROXY_AUTH_SCHEME : uint
    {
        NtlmAuthentication = (2),
        BasicAuthentication = (1)
    }
}
