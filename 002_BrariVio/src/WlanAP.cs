/*
 * Holds what one scan reports about a single access point: its BSSID, SSID, signal strength
 * (RSSI), channel and center frequency.
 */
using NativeWifi;

namespace BrariVio
{
    public class WlanAP
    {
        private string _bssid;
        private string _ssid;
        private int _rssi;
        private uint _channel;
        private uint _center_freq;
        public string bssid
        {
            get { return _bssid; }
            set { _bssid = value; }
        }
        public string ssid
        {
            get { return _ssid; }
            set { _ssid = value; }
        }
        public int rssi
        {
            get { return _rssi; }
            set { _rssi = value; }
        }
        
        /// <summary>
        /// Only the BSSID is set here; the other values stay at their defaults (null SSID, zero
        /// numbers) until the scanner assigns them.
        /// </summary>
        public WlanAP(string id)
        {
            bssid = id;
        }

        public uint Channel 
        {
            get { return _channel; }
            set { _channel = value; }
        }

        public uint CenterFreq
        {
            get { return _center_freq; }
            set { _center_freq = value; }
        }

    }
}
