// Stand-in for the Unity device info the settings screens show: the device's unique id.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public static partial class SystemInfo
    {
        /// <summary>This machine's id (the system's machine-id, else its name) as 40 hex digits; the same on every run.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                string id = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName;
                using (var sha = SHA1.Create())
                {
                    var sb = new StringBuilder();
                    foreach (byte b in sha.ComputeHash(Encoding.UTF8.GetBytes(id))) sb.Append(b.ToString("x2"));
                    return sb.ToString();
                }
            }
        }
    }
}
