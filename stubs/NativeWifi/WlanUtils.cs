// Stand-in for the WLAN library's helpers: BSSID bytes as text, centre frequency (kHz) to channel number.
namespace NativeWifi
{
    public static class WlanUtils
    {
        public static string GetMacAddress(byte[] macAddr)
        {
            string[] parts = new string[macAddr.Length];
            for (int i = 0; i < macAddr.Length; i++)
                parts[i] = macAddr[i].ToString("X2");
            return string.Join(":", parts);
        }

        public static uint ConvertToChannel(uint chCenterFrequency)
        {
            uint mhz = chCenterFrequency / 1000;
            if (mhz == 2484)
                return 14;
            if (mhz >= 2412 && mhz < 2484)
                return (mhz - 2407) / 5;
            if (mhz >= 5955 && mhz <= 7115)
                return (mhz - 5950) / 5;
            if (mhz >= 5000 && mhz < 5955)
                return (mhz - 5000) / 5;
            return 0;
        }
    }
}
