using System;
using System.Collections.Generic;
using System.Threading;
using BrariVio;
using BrariVio.Framework;
using ScanEvents;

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
