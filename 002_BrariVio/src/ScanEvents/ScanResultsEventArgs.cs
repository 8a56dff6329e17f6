using System;
using System.Collections.Generic;
using BrariVio;

namespace ScanEvents
{
    /// <summary>
    /// Carries the access points found by a single scan.
    /// </summary>
    internal class ScanResultsEventArgs : EventArgs
    {
        public List<WlanAP> AccessPoints;

        public ScanResultsEventArgs(List<WlanAP> aps)
        {
            AccessPoints = aps;
        }
    }
}
