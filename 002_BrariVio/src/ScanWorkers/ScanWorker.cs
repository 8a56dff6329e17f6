using System;
using System.Collections.Generic;
using System.Threading;
using BrariVio;
using BrariVio.Framework;
using ScanEvents;

namespace ScanWorkers
{
    /// <summary>
    /// The ScanWorker object performs wireless scans on a background thread
    /// whenever a scan is requested, and fires events to its registered
    /// listeners when the data becomes available.
    /// </summary>
    internal class ScanWorker : IDisposable
    {
        /// <summary>
        /// Threading variables.
        /// </summary>
        private Thread m_BackgroundThread;
        private AutoResetEvent m_ScanDone;
        private AutoResetEvent m_CanRun;
        private volatile bool m_ShouldTerminate = false;
        private object m_Mutex;

        /// <summary>
        /// The helper that reads the wireless interface.
        /// </summary>
        private WlanHelper wlanHelper;

        /// <summary>
        /// Delegate types.  
        /// </summary>
        public delegate void ScanCompletedHandler(object s, ScanResultsEventArgs e);

        /// <summary>
        /// Event handler property.  Use this object to register interest in the 
        /// background process.  
        /// </summary>
        public event ScanCompletedHandler ScanCompleted;

        /// <summary>
        /// Constructor.  
        /// </summary>
        public ScanWorker()
        {
            m_ScanDone = new AutoResetEvent(false);
            // m_CanRun starts signalled, so the first scan runs right away without a request.
            m_CanRun = new AutoResetEvent(true);
            m_Mutex = new Object();
            wlanHelper = Session.Instance.wlanhelper;
        }

        /// <summary>
        /// Starts the background scanning thread.
        /// </summary>
        public void Start()
        {
            // A previous thread is ended first; the new one scans right away, as the first one does.
            if (m_BackgroundThread != null)
            {
                Stop();
                m_BackgroundThread.Join();
            }
            m_ShouldTerminate = false;
            m_CanRun.Set();
            m_BackgroundThread = new Thread(new ThreadStart(Setup));
            m_BackgroundThread.Name = "WlanScanner";
            m_BackgroundThread.IsBackground = true;
            m_BackgroundThread.Start();
        }

        /// <summary>
        /// Asks the background thread to terminate.
        /// </summary>
        public void Stop()
        {
            bool lockTaken = false;
            try
            {
                // Monitor.Enter with lockTaken makes sure the lock is released in finally only if
                // it was actually taken.
                System.Threading.Monitor.Enter(m_Mutex, ref lockTaken);
                m_ShouldTerminate = true;
                // The waiting loop is woken so that it ends.
                m_CanRun.Set();
            }
            finally
            {
                // Setup reads the flag without this lock, so the loop may run one more pass before
                // it sees the flag.
                if (lockTaken) System.Threading.Monitor.Exit(m_Mutex);
            }
        }

        /// <summary>
        /// This method forces a system event outside the normal reading pattern.
        /// Used when scanning data is required by other components, and currently 
        /// available data is 'stale'. 
        /// </summary>
        public void RequestScan()
        {
            // Each Set releases one waiting pass, since an AutoResetEvent resets itself after
            // releasing one waiter.
            m_CanRun.Set();
        }

        /// <summary>
        /// The background thread's loop.
        /// </summary>
        private void Setup()
        {
            Logger.Debug("WlanScanner.Setup() => BEGIN");

            Logger.Debug("WlanScanner.Setup() => END");

            while (!m_ShouldTerminate)
            {
                try
                {
                    // Waiting here blocks until a scan is requested or Stop wakes it.
                    m_CanRun.WaitOne();
                    if (m_ShouldTerminate) break;

                    // query the radio system for its readings
                    wlanHelper.ScanNetwork(new Action<List<WlanAP>>(OnScanComplete));

                    // wait for a short period
                    m_ScanDone.WaitOne(new TimeSpan(0, 0, 15), false);
                }
                catch (Exception ex)
                {
                    // Exceptions are logged and the loop carries on, so a failing scan does not
                    // end the thread.
                    Logger.Log("ERROR: Setup() -> " + ex.Message);
                }
            }

            Logger.Debug("WlanScanner.Setup() => DONE");
        }

        /// <summary>
        /// Called with the access points found by a scan.
        /// </summary>
        private void OnScanComplete(List<WlanAP> aps)
        {
            ScanResultsEventArgs arg = new ScanResultsEventArgs(aps);
            if (ScanCompleted != null)
            {
                ScanCompleted(null, arg);
            }
            // The wait in Setup is released only after the listeners return, so slow listeners
            // hold up the next scan.
            m_ScanDone.Set();
        }

        public void Dispose()
        {
        }
    }
}
