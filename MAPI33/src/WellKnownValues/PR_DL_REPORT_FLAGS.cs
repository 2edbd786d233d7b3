/*
 * Four bits, 0 to 3, that combine with OR; for example, ReportToOwner | AllowOof gives 12.
 */
using System;

namespace MAPI33.WellKnownValues
{
    [Flags] public enum PR_DL_REPORT_FLAGS : uint
    {
        AllowOof = ((uint)(1 << 3)),
        ReportToOwner = ((uint)(1 << 2)),
        ReportToOrig = ((uint)(1 << 1)),
        HideMembers = ((uint)(1 << 0))
    }
}
