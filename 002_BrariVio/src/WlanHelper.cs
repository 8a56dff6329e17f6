/*
 * Wraps a Native Wifi client so callers can list wireless adapters, pick one and scan for nearby
 * access points. Calls are expected in order: Init, then GetInterfaces, then SelectInterface with
 * an index into that list, then ScanNetwork with a callback. When the selected adapter reports
 * that a scan has ended, even by failure, the nested scanner raises ScanComplete. The outer
 * handler then reads the BSS list into WlanAP objects and passes them to the stored callback.
 */
using System;
using System.Text;
using System.Collections.Generic;
using NativeWifi;

namespace BrariVio
{
    public class WlanHelper
    {
        /// <summary>
        /// Tracks one selected adapter and turns its scan-finished notifications into a
        /// ScanComplete event.
        /// </summary>
        public class WlanHelperInterface : IWlanScanner
        {
            public event EventHandler ScanComplete;
            public WlanClient wclient;
            private WlanClient.WlanInterface _interface;

            /// <summary>
            /// Unhooks the previous adapter before switching, so notifications from an adapter that
            /// is no longer selected cannot raise ScanComplete.
            /// </summary>
            public void Init(WlanClient.WlanInterface selectedInterface)
            {
                if (_interface != null)
                    _interface.WlanNotification -= OnWlanNotification;
                _interface = selectedInterface;
                _interface.WlanNotification += OnWlanNotification;
            }

            /// <summary>
            /// Only starts the scan, and results arrive later through ScanComplete. If no adapter
            /// has been selected, the null reference is swallowed and no event follows.
            /// </summary>
            public void ScanNetworks()
            {
                try
                {
                    _interface.Scan();
                }
                catch(NullReferenceException)
                {
                    //ignore
                }
            }

            /// <summary>
            /// True as soon as any PHY reports its hardware radio as on. An adapter with no PHY
            /// entries gives false.
            /// </summary>
            public bool CheckHardwareRadioState()
            {
                bool hardware_radio_state = false;
                foreach (var phy_state in _interface.RadioState.PhyRadioState )
                {
                    if (phy_state.dot11HardwareRadioState == Wlan.Dot11RadioState.On)
                    {
                        hardware_radio_state = true;
                        break;
                    }
                }
                return hardware_radio_state;
            }

            /// <summary>
            /// Same check as above, but on the software radio state.
            /// </summary>
            public bool CheckSoftwareRadioState()
            {
                bool software_radio_state = false;
                foreach (var phy_state in _interface.RadioState.PhyRadioState)
                {
                    if (phy_state.dot11SoftwareRadioState == Wlan.Dot11RadioState.On)
                    {
                        software_radio_state = true;
                        break;
                    }
                }
                return software_radio_state;
            }

            /// <summary>
            /// Returns an empty list, not null, when no adapter is selected or the BSS list can't
            /// be read, so callers can iterate without checks.
            /// </summary>
            public IEnumerable<WlanAP> GetNetworkData()
            {
                List<WlanAP> apList = new List<WlanAP>();

                if (_interface == null)
                    return apList;
                
                IEnumerable<Wlan.WlanBssEntry> networks = null;

                try
                {
                    networks = _interface.GetNetworkBssList();
                }
                catch (NullReferenceException)
                {
                    //ignore
                }

                if (networks == null)
                    return apList;

                foreach (Wlan.WlanBssEntry wlanBssEntry in networks)
                {
                    String ssid = String.Empty;
                    string bssid = String.Empty;
                    // The SSID buffer is fixed-size, so only SSIDLength bytes are decoded.
                    // Non-ASCII bytes come out as '?'.
                    ssid = ASCIIEncoding.ASCII.GetString(wlanBssEntry.dot11Ssid.SSID, 0, (int)wlanBssEntry.dot11Ssid.SSIDLength);
                    bssid = WlanUtils.GetMacAddress(wlanBssEntry.dot11Bssid);

                    WlanAP newAp = new WlanAP(bssid);
                    newAp.ssid = ssid;
                    newAp.rssi = wlanBssEntry.rssi;
                    // The channel is derived from the reported center frequency, which is also
                    // kept unchanged.
                    newAp.Channel = WlanUtils.ConvertToChannel(wlanBssEntry.chCenterFrequency);
                    newAp.CenterFreq = wlanBssEntry.chCenterFrequency;
                    apList.Add(newAp);
                }
                return apList;
            }

            private void OnWlanNotification(Wlan.WlanNotificationData notifyData)
            {
                try
                {
                    // Only ACM notifications are inspected. ScanFail is handled like ScanComplete,
                    // so a failed scan still triggers the callback with the adapter's current BSS
                    // list.
                    if (notifyData.notificationSource == Wlan.WlanNotificationSource.ACM)
                    {
                        switch ((Wlan.WlanNotificationCodeAcm)notifyData.NotificationCode)
                        {
                            case Wlan.WlanNotificationCodeAcm.ScanComplete:
                            case Wlan.WlanNotificationCodeAcm.ScanFail:
                                OnScanCompleted();
                                break;
                            //We don't care about the others
                        }
                    }

                }
                catch (Exception ex)
                {
                    // Exceptions are logged and not rethrown out of the notification handler.
                    Logger.Log("Exception in WlanHelper OnWlanNotification: "+ex.Message);
                }
            }


            private void OnScanCompleted()
            {
                if (ScanComplete == null)
                {
                    return;
                }

                ScanComplete(this, EventArgs.Empty);
            }
        }

        public WlanHelperInterface myinterface;
        private WlanClient wclient;
        /// <summary>
        /// Callback from the latest ScanNetwork call. Each new call replaces it, so only the most
        /// recent caller receives results.
        /// </summary>
        private Action<List<WlanAP>> feedback;

        public WlanHelper()
        {
            myinterface = new WlanHelperInterface();
        }

        public void Init() 
        {
            try
            {
                // On failure wclient stays null, and GetInterfaces then logs the error and returns
                // an empty list.
                wclient = new WlanClient();
            }
            catch(Exception ex)
            {
                Logger.Log("Failed to init wlan client, is internal wifi card on ?\nException: " + ex.Message);
            }
        }

        public List<String> GetInterfaces()
        {
            List<String> ret = new List<string>();
            try
            {
                foreach (WlanClient.WlanInterface wlanInterface in wclient.Interfaces)
                {
                    // Each entry pairs description and GUID, and its position is the index
                    // SelectInterface expects.
                    ret.Add(wlanInterface.InterfaceDescription + " --- " + wlanInterface.InterfaceGuid);
                }
            }
            catch (Exception ex)
            {
                Logger.Log("Exception GetInterfaces: "+ex.Message);
            }

            return ret;
        }

        public void SelectInterface(int id)
        {
            // The index refers to the current Interfaces array, and an id outside it throws.
            WlanClient.WlanInterface[] interfaces= wclient.Interfaces;
            // The handler is removed first, so selecting again keeps one callback per scan.
            myinterface.ScanComplete -= new EventHandler(OnScanComplete);
            myinterface.ScanComplete += new EventHandler(OnScanComplete);
            myinterface.Init(interfaces[id]);

        }

        public void ScanNetwork(Action<List<WlanAP>> feedback)
        {
            // Stored before starting the scan so the completion handler can find it.
            this.feedback = feedback;
            myinterface.ScanNetworks();
        }

        private void OnScanComplete(object sender, EventArgs e)
        {
            // Reads the BSS list after the scan ends and copies it into a List for the callback.
            List<WlanAP> ret = new List<WlanAP>(myinterface.GetNetworkData());
            feedback(ret);
        }


        private interface IWlanScanner
        {
            event EventHandler ScanComplete;
            void Init(WlanClient.WlanInterface selectedInterface);
            IEnumerable<WlanAP> GetNetworkData();
            void ScanNetworks();
        }



    }
}
