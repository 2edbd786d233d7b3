/*
 * Same layout as PR_INET_MAIL_OVERRIDE_FORMAT: a Mac attachment field masked by 3 << 21, a body
 * field masked by 3 << 19, and bits 18 and 17.
 */
using System;

namespace MAPI33.WellKnownValues
{
    [Flags] public enum PR_SEND_INTERNET_ENCODING : uint
    {
        MacAttachEncodingAppleDouble = (uint)(3 << 21),
        MacAttachEncodingAppleSingle = (1 << 22),
        MacAttachEncodingUUEncode = (1 << 21),
        MacAttachEncodingBinHex = (0),
        MacAttachEncodingMask = (3 << 21),
        BodyEncodingTextAndHtml = (1 << 20),
        BodyEncodingHtml = (1 << 19),
        /// <summary>
        /// Zero choices such as BodyEncodingText are matched with (value &amp; BodyEncodingMask) ==
        /// 0.
        /// </summary>
        BodyEncodingText = (0),
        BodyEncodingMask = (3 << 19),
        EncodingMime = (1 << 18),
        EncodingText = (0),
        EncodingPreference = (1 << 17)
    }
}
