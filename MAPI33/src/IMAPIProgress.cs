/*
 * Declares a progress reporter with getters for its flags and range, and SetLimits takes Min, Max
 * and Flags by ref, so the implementation can read and overwrite all three.
 */
namespace MAPI33 {
    using System;

    public interface IMAPIProgress
    {
        MAPI33.Error Progress(uint Value, uint Count, uint Total);
        MAPI33.Error GetFlags(out FLAGS Flags);
        MAPI33.Error GetMax(out uint Max);
        MAPI33.Error GetMin(out uint Min);
        MAPI33.Error SetLimits(ref uint Min, ref uint Max, ref FLAGS Flags);
        
        [Flags]
        public enum FLAGS : uint {
            Default = 0,
            TopLevel = 1
        }
    }
}
