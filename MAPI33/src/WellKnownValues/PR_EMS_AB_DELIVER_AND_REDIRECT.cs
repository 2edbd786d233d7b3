/*
 * Two redirect choices, where zero, the enum default, means CopyNotSentToOriginalRecipient.
 */
namespace MAPI33.WellKnownValues
{
    public enum PR_EMS_AB_DELIVER_AND_REDIRECT : uint
    {
        CopySentToOriginalRecipient = (1),
        CopyNotSentToOriginalRecipient = (0),
    }
}
