/*
 * Declares ole32 imports for the COM running object table and for class and item monikers, plus a
 * success test for HRESULT codes.
 */
using System;
using System.Runtime.InteropServices;

namespace Solnotec
{
    /// <summary>
    /// Access to the COM running object table and moniker creation.
    /// </summary>
    internal class ROTUtils
    {
        internal const int S_OK = 0;
        internal const int S_FALSE = 1;

        /// <summary>
        /// With PreserveSig false, a failing HRESULT is thrown as an exception and the out value
        /// becomes the return value.
        /// </summary>
        [DllImport("ole32.dll", EntryPoint = "GetRunningObjectTable", CharSet = CharSet.Auto, PreserveSig = false)]
        internal static extern IRunningObjectTable GetRunningObjectTable(int reserved);

        [DllImport("ole32.dll", EntryPoint = "CreateClassMoniker", CharSet = CharSet.Auto, PreserveSig = false)]
        internal static extern IMoniker CreateClassMoniker(ref Guid clsId);

        [DllImport("ole32.dll", EntryPoint = "CreateItemMoniker", CharSet = CharSet.Auto, PreserveSig = false)]
        internal static extern IMoniker CreateItemMoniker(
            [MarshalAs(UnmanagedType.LPWStr)] string delim,
            [MarshalAs(UnmanagedType.LPWStr)] string name);

        internal static bool Succeeded(int comRetCode)
        {
            // Success means the top bit is clear: S_OK and S_FALSE pass, and any negative HRESULT
            // fails.
            return (comRetCode & 0x80000000L) == 0L;
        }
    }
}
