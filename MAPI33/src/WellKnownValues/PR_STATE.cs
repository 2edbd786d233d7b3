/*
 * Same values as PR_RULE_STATE; ClearOofHist is bit 31, and Disabled is zero, so it is matched
 * only by equality.
 */
using System;

namespace MAPI33.WellKnownValues
{
    [Flags] public enum PR_STATE : uint
    {
        Error = (2),
        ClearOofHist = unchecked((uint)-2147483648),
        RuleParseError = (1 << 6),
        SkipIfSclIsSafe = (1 << 5),
        ExitLevel = (1 << 4),
        KeepOofHist = (1 << 3),
        OnlyWhenOof = (1 << 2),
        Enabled = (1 << 0),
        Disabled = (0)
    }
}
