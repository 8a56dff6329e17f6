// Stand-in for the licensing library's hardware fingerprint: a hash of this machine's name, user and chosen parts.
using System;
using System.Security.Cryptography;
using System.Text;

namespace HardwareIdHelper
{
    public static class HardwareIdGenerator
    {
        public static string Generate(bool p1, bool p2, bool p3, bool p4, bool p5, bool p6)
        {
            return CreateId(p1, p2, p3, p4, p5, p6);
        }

        public static string CreateId(bool map, bool ids, bool ssid, bool dayBoundary, bool autoPlanning, bool acl)
        {
            int flags = (map ? 1 : 0) | (ids ? 2 : 0) | (ssid ? 4 : 0) | (dayBoundary ? 8 : 0) | (autoPlanning ? 16 : 0) | (acl ? 32 : 0);
            string source = Environment.MachineName + "|" + Environment.UserName + "|" + Environment.ProcessorCount + "|" + flags;
            byte[] hash;
            using (SHA1 sha = SHA1.Create())
                hash = sha.ComputeHash(Encoding.UTF8.GetBytes(source));
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < 10; i++)
            {
                if (i > 0 && i % 2 == 0)
                    sb.Append('-');
                sb.Append(hash[i].ToString("X2"));
            }
            return sb.ToString();
        }
    }
}

namespace LicenseKeyHelper
{
    public static class HardwareId
    {
        public static string CreateId()
        {
            return HardwareIdHelper.HardwareIdGenerator.CreateId(false, false, false, false, false, false);
        }
    }
}
