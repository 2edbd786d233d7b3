/*
 * State bits 0 to 6, plus ClearOofHist at bit 31, written as an unchecked cast of int.MinValue;
 * Enabled | OnlyWhenOof gives 5.
 */
using System;

namespace MAPI33.WellKnownValues
{
    [Flags] public enum PR_RULE_STATE : uint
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
