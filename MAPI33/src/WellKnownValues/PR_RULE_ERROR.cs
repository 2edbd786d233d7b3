/*
 * Rule error codes 1 to 13; FirstError and LastError alias Unknown and TooManyRecips, so
 * FirstError <= e && e <= LastError checks the range.
 */
using System;

namespace MAPI33.WellKnownValues
{
    [Flags] public enum PR_RULE_ERROR : uint
    {
        LastError = (13),
        FirstError = (1),
        TooManyRecips = (13),
        QuotaExceeded = (12),
        Execution = (11),
        NoTemplate = (10),
        NoSendas = (9),
        CreateDam = (8),
        NoRights = (7),
        NoFolder = (6),
        CreateDae = (5),
        Parsing = (4),
        Delivery = (3),
        Load = (2),
        Unknown = (1)
    }
}
