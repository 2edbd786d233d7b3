/*
 * Scan results 0 to 3; VirusPresent | VirusCleaned equals VirusDeleted, so compare exactly.
 */
using System;

namespace MAPI33.WellKnownValues
{
    [Flags] public enum PR_ANTIVIRUS_SCAN_INFO : uint
    {
        VirusDeleted = (3),
        VirusCleaned = (2),
        VirusPresent = (1),
        NoVirus = (0)
    }
}
