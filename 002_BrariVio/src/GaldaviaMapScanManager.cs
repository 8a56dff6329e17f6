using System;
using System.Collections.Generic;
using BrariVio.Framework;
using ScanEvents;
using ScanWorkers;

namespace BrariVio
{
    /// <summary>
    /// Internal system events.
    /// </summary>
    public class ScanRefreshCompleteEventArgs
    {
        public List<WlanAP> aplist;

        public ScanRefreshCompleteEventArgs(List<WlanAP> aps)
        {
            aplist = aps;
        }
    }


    /// <summary>
    /// Client (Companion) for the scan worker object.  The worker runs the
    /// scans on a background thread; this class registers an event handler
    /// with it.  When the event handler is triggered, it passes the data
    /// to its own event handler so the client can add it to a cache.
    /// </summary>
    public class ScanManager : IDisposable
    {
        public ScanCache cache;

        /// <summary>
        /// Internal worker object.
        /// </summary>
        private ScanWorker wlanScan;

        /// <summary>
        /// Is it running?
        /// </summary>
        public bool IsRunning = false;

        /// <summary>
        /// Delegate definitions.
        /// </summary>
        public delegate void ScanRefreshCompleteHandler(object s, ScanRefreshCompleteEventArgs e);
        /// <summary>
        /// Event handler.
        /// </summary>
        public event ScanRefreshCompleteHandler ScanRefreshComplete;

        /// <summary>
        /// Constructor.
        /// </summary>
        public ScanManager()
        {
            cache = new ScanCache();
        }

        /// <summary>
        /// Prep the object.  Note that scanning will not start until
        /// StartScan() is called.
        /// </summary>
        public void Initialize()
        {
            wlanScan = new ScanWorker();
            // Without this subscription ScanRefreshComplete never fires. Initialize must run
            // before StartScan, otherwise StartScan does nothing.
            wlanScan.ScanCompleted += new ScanWorker.ScanCompletedHandler(OnWorkerScanCompleted);

            // connect the labeled CS event to our handler, which will cache it.
            ScanRefreshComplete += new ScanRefreshCompleteHandler(cache.AddData);
        }

        /// <summary>
        /// Will start scanning in the background.
        /// </summary>
        public void StartScan()
        {
            if (wlanScan != null)
            {
                // The cache is cleared before the thread starts, so its first scan is kept.
                cache.ClearData();
                wlanScan.Start();
                IsRunning = true;
            }
        }

        /// <summary>
        /// Will stop scanning and save the results.
        /// </summary>
        /// <param name="surveyPathName">The path from which scanning was started.</param>
        public void StopScan(string surveyPathName)
        {
            if (wlanScan != null)
            {
                // Stop only sets a flag; the worker can still finish a scan and call AddData after
                // this returns.
                IsRunning = false;
                wlanScan.Stop();

                // save results
                if (!string.IsNullOrEmpty(surveyPathName))
                {
                    // The dataset is saved only when a name is given; otherwise the scan results
                    // stay in memory only.
                    cache.SaveData(surveyPathName);
                }
            }
        }
               

        /// <summary>
        /// When the navigation logic goes outside the scan radii, it wants us
        /// to get a fresh read from the card.  This method sets that in motion, 
        /// forcing a system event.  
        /// </summary>
        public void ReadNetworkData()
        {
            if (wlanScan == null)
            {
                return;
            }

            // This releases the worker's wait, so one more scan runs even if the worker is idle.
            wlanScan.RequestScan();

        }

        /// <summary>
        /// Handle the events raised from the scan worker object.  It is called 
        /// from a background thread so UI calls can't be made from
        /// its context.
        /// </summary>
        private void OnWorkerScanCompleted(object s, ScanResultsEventArgs e)
        {
            // The list is handed on as is; listeners share the worker's list and do not get a
            // copy.
            FireEvent(new ScanRefreshCompleteEventArgs(e.AccessPoints));
        }

        /// <summary>
        /// Crash-safe call of the listeners.  Since we fire this event as
        /// an end-product of a background thread, the listeners cannot access
        /// the UI directly from our context.
        /// </summary>
        private void FireEvent(ScanRefreshCompleteEventArgs e)
        {
            if (ScanRefreshComplete != null)
            {
                // Each listener is called on its own, so one listener that throws is logged and
                // the rest still run.
                foreach (ScanRefreshCompleteHandler handler in ScanRefreshComplete.GetInvocationList())
                {
                    try
                    {
                        // This still runs on the worker thread. Listeners that touch the UI must
                        // marshal to the UI thread.
                        handler(this, e);
                    }
                    catch (Exception ex)
                    {
                        Logger.Log(ex.Message);
                    }
                }
            }
        }




        #region IDisposable Members
        public void Dispose()
        {
        }
        #endregion


    }
}
