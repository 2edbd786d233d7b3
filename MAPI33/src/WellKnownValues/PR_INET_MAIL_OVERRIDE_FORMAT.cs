/*
 * Packs a two-bit Mac attachment field at bits 21-22, a two-bit body field at bits 19-20, and
 * single bits 18 and 17.
 */
using System;

namespace MAPI33.WellKnownValues
{
    [Flags] public enum PR_INET_MAIL_OVERRIDE_FORMAT : uint
    {
        MacAttachEncodingAppleDouble = (uint)(3 << 21),
        MacAttachEncodingAppleSingle = (1 << 22),
        MacAttachEncodingUUEncode = (1 << 21),
        MacAttachEncodingBinHex = (0),
        /// <summary>
        /// Read a field by masking and then comparing, because zero-valued choices such as
        /// MacAttachEncodingBinHex pass any bit test.
        /// </summary>
        MacAttachEncodingMask = (3 << 21),
        BodyEncodingTextAndHtml = (1 << 20),
        BodyEncodingHtml = (1 << 19),
        BodyEncodingText = (0),
        BodyEncodingMask = (3 << 19),
        EncodingMime = (1 << 18),
        EncodingText = (0),
        EncodingPreference = (1 << 17)
    }
}
