/*
 * Validity bits 0 to 7, one per name, so a value of 255 sets all eight.
 */
using System;

namespace MAPI33.WellKnownValues
{
    [Flags] public enum PR_VALID_FOLDER_MASK : uint
    {
        FinderValid = ((uint)128),
        CommonViewsValid = ((uint)64),
        ViewsValid = ((uint)32),
        IpmSentMailValid = ((uint)16),
        IpmWastebasketValid = ((uint)8),
        IpmOutboxValid = ((uint)4),
        IpmInboxValid = ((uint)2),
        IpmSubtreeValid = ((uint)1)
    }
}
