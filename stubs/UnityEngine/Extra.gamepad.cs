// Stand-ins for the device facts the gamepad and dev screens read: the operating system's name as Unity
// reports it (SystemInfo.operatingSystem), from the machine this runs on.
namespace UnityEngine
{
    public static partial class SystemInfo
    {
        public static string operatingSystem { get { return System.Runtime.InteropServices.RuntimeInformation.OSDescription; } }
    }
}
