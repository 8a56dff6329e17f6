// Stand-in for the Windows WLAN adapter: one interface while the scan file exists; each Scan() re-reads it and notifies on another thread.
using System;
using System.IO;
using System.Threading;
using ManagedWifi;

namespace NativeWifi
{
    public class WlanClient
    {
        private readonly WlanInterface[] interfaces;

        /// <summary>
        /// Interfaces holds one entry only while the scan file exists, unlike the Windows WLAN API,
        /// which lists the machine's wireless adapters.
        /// </summary>
        public WlanClient()
        {
            string path = ScanFile.PathFromEnvironment();
            if (path == null || !File.Exists(path))
                interfaces = new WlanInterface[0];
            else
                interfaces = new WlanInterface[] { new WlanInterface(path) };
        }

        public WlanInterface[] Interfaces
        {
            get { return interfaces; }
        }

        public class WlanInterface
        {
            public delegate void WlanNotificationEventHandler(Wlan.WlanNotificationData notifyData);
            public event WlanNotificationEventHandler WlanNotification;

            private readonly string path;
            private readonly Guid guid;
            private Wlan.WlanBssEntry[] bssList = new Wlan.WlanBssEntry[0];

            internal WlanInterface(string path)
            {
                this.path = path;
                guid = ScanFile.GuidFor(path);
            }

            public string InterfaceDescription
            {
                get { return "Scan file " + Path.GetFileName(path); }
            }

            public Guid InterfaceGuid
            {
                get { return guid; }
            }

            public Wlan.WlanRadioState RadioState
            {
                get
                {
                    Wlan.WlanPhyRadioState phy = new Wlan.WlanPhyRadioState();
                    phy.dot11HardwareRadioState = Wlan.Dot11RadioState.On;
                    phy.dot11SoftwareRadioState = File.Exists(path) ? Wlan.Dot11RadioState.On : Wlan.Dot11RadioState.Off;
                    Wlan.WlanRadioState state = new Wlan.WlanRadioState();
                    state.PhyRadioState = new Wlan.WlanPhyRadioState[] { phy };
                    return state;
                }
            }

            /// <summary>
            /// Queues a reread of the scan file on a pool thread instead of asking an adapter to
            /// scan; the result still arrives later through WlanNotification.
            /// </summary>
            public void Scan()
            {
                ThreadPool.QueueUserWorkItem(delegate { RunScan(); });
            }

            private void RunScan()
            {
                Wlan.WlanNotificationCodeAcm code = Wlan.WlanNotificationCodeAcm.ScanComplete;
                try
                {
                    bssList = ScanFile.Read(path);
                }
                catch (Exception)
                {
                    bssList = new Wlan.WlanBssEntry[0];
                    code = Wlan.WlanNotificationCodeAcm.ScanFail;
                }
                Wlan.WlanNotificationData data = new Wlan.WlanNotificationData();
                data.notificationSource = Wlan.WlanNotificationSource.ACM;
                data.NotificationCode = (int)code;
                WlanNotificationEventHandler handler = WlanNotification;
                if (handler != null)
                    handler(data);
            }

            public Wlan.WlanBssEntry[] GetNetworkBssList()
            {
                return (Wlan.WlanBssEntry[])bssList.Clone();
            }
        }
    }
}
