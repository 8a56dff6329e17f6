// Stand-in for the Windows WLAN API records the program reads (BSS entries, notifications, radio state).
namespace NativeWifi
{
    public static class Wlan
    {
        public enum Dot11RadioState
        {
            Unknown,
            On,
            Off
        }

        public enum WlanNotificationSource
        {
            None,
            /// <summary>
            /// ACM is 1 in this stub, unlike the Windows WLAN API, where the ACM notification
            /// source flag is 0x8.
            /// </summary>
            ACM
        }

        public enum WlanNotificationCodeAcm
        {
            ScanComplete = 7,
            ScanFail = 8
        }

        public struct WlanNotificationData
        {
            public WlanNotificationSource notificationSource;
            public int NotificationCode;
        }

        public struct Dot11Ssid
        {
            public uint SSIDLength;
            public byte[] SSID;
        }

        public struct WlanBssEntry
        {
            public Dot11Ssid dot11Ssid;
            public byte[] dot11Bssid;
            public int rssi;
            public uint chCenterFrequency;
        }

        public struct WlanPhyRadioState
        {
            public Dot11RadioState dot11SoftwareRadioState;
            public Dot11RadioState dot11HardwareRadioState;
        }

        public struct WlanRadioState
        {
            public WlanPhyRadioState[] PhyRadioState;
        }
    }
}
