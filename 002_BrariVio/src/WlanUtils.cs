using System;

namespace BrariVio
{
    public static class WlanUtils
    {
        /// <summary>
        /// Six BSSID bytes as "00:1A:2B:3C:4D:5E".
        /// </summary>
        public static string GetMacAddress(byte[] macAddr)
        {
            return BitConverter.ToString(macAddr, 0, 6).Replace('-', ':');
        }

        /// <summary>
        /// Channel of a centre frequency in kHz: 2412000 gives 1, 2484000 gives 14, 5180000 gives
        /// 36; 0 when the frequency is in neither band.
        /// </summary>
        public static uint ConvertToChannel(uint chCenterFrequency)
        {
            uint mhz = chCenterFrequency / 1000;
            if (mhz == 2484)
                return 14;
            if (mhz >= 2412 && mhz < 2484)
                return (mhz - 2407) / 5;
            if (mhz >= 5000 && mhz <= 5900)
                return (mhz - 5000) / 5;
            return 0;
        }
    }
}
