// Stand-in for the HardwareID class of the outside TreeksLicensingLibrary: a short hash of machine name, processor count and OS.
using System;
using System.Security.Cryptography;
using System.Text;

namespace TreeksLicensingLibrary
{
    public static class HardwareID
    {
        public static string ActualHardwareID
        {
            get
            {
                string source = Environment.MachineName + "|" + Environment.ProcessorCount + "|" + Environment.OSVersion.VersionString;
                using (SHA256 sha = SHA256.Create())
                {
                    byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(source));
                    string hex = BitConverter.ToString(hash, 0, 8).Replace("-", "");
                    return hex.Substring(0, 4) + "-" + hex.Substring(4, 4) + "-" + hex.Substring(8, 4) + "-" + hex.Substring(12, 4);
                }
            }
        }
    }
}
