/*
 * Authentication package codes 9, 10 and 16, compared by equality.
 */
namespace MAPI33.WellKnownValues
{
    public enum PR_PROFILE_AUTH_PACKAGE : uint
    {
        Kerberos = (16),
        Ntlm = (10),
        Kerberos_Ntlm = (9)
    }
}
