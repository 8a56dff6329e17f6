// Stand-in for the radio itself: the file named by BRARIVIO_WLAN_SCAN_FILE lists the BSS entries a scan finds,
// one per line "SSID;aa:bb:cc:dd:ee:ff;RSSI dBm;centre frequency kHz"; blank lines and lines starting with '#' are skipped.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using NativeWifi;

namespace ManagedWifi
{
    public static class ScanFile
    {
        public const string Variable = "BRARIVIO_WLAN_SCAN_FILE";

        public static string PathFromEnvironment()
        {
            string path = Environment.GetEnvironmentVariable(Variable);
            return string.IsNullOrEmpty(path) ? null : path;
        }

        public static Guid GuidFor(string path)
        {
            using (MD5 md5 = MD5.Create())
                return new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes(Path.GetFullPath(path))));
        }

        public static Wlan.WlanBssEntry[] Read(string path)
        {
            List<Wlan.WlanBssEntry> list = new List<Wlan.WlanBssEntry>();
            int lineNo = 0;
            foreach (string raw in File.ReadAllLines(path))
            {
                lineNo++;
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                    continue;
                string[] f = line.Split(';');
                if (f.Length < 4)
                    throw new FormatException(path + ":" + lineNo + ": expected SSID;BSSID;RSSI;frequency");
                int n = f.Length;
                string ssid = string.Join(";", f, 0, n - 3);
                Wlan.WlanBssEntry e = new Wlan.WlanBssEntry();
                byte[] ssidBytes = Encoding.UTF8.GetBytes(ssid);
                e.dot11Ssid.SSIDLength = (uint)Math.Min(ssidBytes.Length, 32);
                e.dot11Ssid.SSID = new byte[32];
                Array.Copy(ssidBytes, e.dot11Ssid.SSID, (int)e.dot11Ssid.SSIDLength);
                e.dot11Bssid = ParseMac(f[n - 3].Trim(), path, lineNo);
                e.rssi = int.Parse(f[n - 2].Trim(), CultureInfo.InvariantCulture);
                e.chCenterFrequency = uint.Parse(f[n - 1].Trim(), CultureInfo.InvariantCulture);
                list.Add(e);
            }
            return list.ToArray();
        }

        private static byte[] ParseMac(string text, string path, int lineNo)
        {
            string[] parts = text.Split(':', '-');
            if (parts.Length != 6)
                throw new FormatException(path + ":" + lineNo + ": BSSID must have six bytes");
            byte[] mac = new byte[6];
            for (int i = 0; i < 6; i++)
                mac[i] = byte.Parse(parts[i], NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            return mac;
        }
    }
}
