/*
 * Supplies the memory diagnostics interface on Android in a switched-off form: DISABLED is fixed
 * to true, so getMemoryInfoString always returns an empty string.
 */
using BraraTor.Diagnostics;
using BraraTor.Localization;
using System.Collections.Generic;

namespace BraraTor.Droid.Diagnostics
{
    class MemoryInfo : IMemoryInfo
    {
        readonly bool DISABLED = true;

        public string getMemoryInfoString()
        {
            if (DISABLED) return string.Empty;
            return "Current Memory {0} out of {1} Peak Memory";
        }

        public List<string> listMemoryRecords
        {
            get { throw new System.NotImplementedException(); }
        }

    }
}
