/*
 * Non-delivery diagnostic codes run from 0 to 47, each a whole value, plus NoDiagnostic at
 * uint.MaxValue; despite the Flags attribute the codes are ordinal, so compare them by equality.
 */
using System;

namespace MAPI33.WellKnownValues
{
    /// <summary>
    /// OR-ing codes yields another code: MtsCongested | OrNameAmbiguous gives 3, LoopDetected, and
    /// Enum.ToString on an unmatched value such as 48 may list several flag names instead of one.
    /// </summary>
    [Flags] public enum PR_NDR_DIAG_CODE : uint
    {
        DowngradingImpossible = ((uint)47),
        SecureMessagingError = ((uint)46),
        MailForwardingProhibit = ((uint)45),
        MailForwardingUnwanted = ((uint)44),
        MailNewAddressUnknown = ((uint)43),
        MailRecipientDeparted = ((uint)42),
        MailRecipientTravelling = ((uint)41),
        MailRecipientMoved = ((uint)40),
        MailUnclaimed = ((uint)39),
        MailRefused = ((uint)38),
        MailOrganizationExpired = ((uint)37),
        MailRecipientDeceased = ((uint)36),
        MailRecipientUnknown = ((uint)35),
        MailAddressIncomplete = ((uint)34),
        MailOfficeIncorOrInvalid = ((uint)33),
        MailAddressIncorrect = ((uint)32),
        RenditionUnsupported = ((uint)31),
        ExpansionFailed = ((uint)30),
        SubmissionProhibited = ((uint)29),
        ExpansionProhibited = ((uint)28),
        RedirectionLoopDetected = ((uint)27),
        ReassignmentProhibited = ((uint)26),
        MultipleInfoLosses = ((uint)25),
        AlphabeticCharacterLost = ((uint)24),
        PunctuationSymbolLost = ((uint)23),
        PictorialSymbolLost = ((uint)22),
        PageTooLong = ((uint)21),
        LineTooLong = ((uint)20),
        ConversionLossProhibit = ((uint)19),
        CriticalFuncUnsupported = ((uint)18),
        NoBilateralAgreement = ((uint)17),
        TooManyRecipients = ((uint)16),
        ContentTypeUnsupported = ((uint)15),
        NumberConstraintViolated = ((uint)14),
        LengthConstraintViolated = ((uint)13),
        ContentSyntaxInError = ((uint)12),
        ParametersInvalid = ((uint)11),
        ConversionUnsubscribed = ((uint)10),
        ProhibitedToConvert = ((uint)9),
        ImpracticalToConvert = ((uint)8),
        ContentTooLong = ((uint)7),
        EitsUnsupported = ((uint)6),
        MaximumTimeExpired = ((uint)5),
        RecipientUnavailable = ((uint)4),
        LoopDetected = ((uint)3),
        MtsCongested = ((uint)2),
        OrNameAmbiguous = ((uint)1),
        OrNameUnrecognized = ((uint)0),
        /// <summary>
        /// NoDiagnostic has every bit set, so NoDiagnostic.HasFlag(x) is true for every member,
        /// while a zero value already reads as OrNameUnrecognized.
        /// </summary>
        NoDiagnostic = uint.MaxValue
    }
}
