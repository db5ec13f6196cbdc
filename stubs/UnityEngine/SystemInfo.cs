// Stand-ins for the device facts the app reads (SystemInfo, Screen.currentResolution),
// taken from the machine this runs on; no graphics device is here, so its name is the one Unity reports
// without one.
namespace UnityEngine
{
    public static partial class SystemInfo
    {
        public static string operatingSystem { get { return System.Runtime.InteropServices.RuntimeInformation.OSDescription; } }
        public static string processorType { get { return System.Runtime.InteropServices.RuntimeInformation.ProcessArchitecture + " (" + System.Environment.ProcessorCount + " cores)"; } }
        public static string deviceModel { get { return System.Environment.MachineName; } }
        public static string graphicsDeviceName { get { return "Null Device"; } }
        /// <summary>The machine's id (/etc/machine-id), else its name.</summary>
        public static string deviceUniqueIdentifier
        {
            get { return System.IO.File.Exists("/etc/machine-id") ? System.IO.File.ReadAllText("/etc/machine-id").Trim() : System.Environment.MachineName; }
        }
    }

    /// <summary>A screen mode: its size in pixels and refresh rate.</summary>
    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }
    }
}
