// Stand-in for Unity's UnityEngine.GL (immediate-mode drawing and native render events) and
// UnityEngine.SystemInfo. There is no graphics device: GL draws nothing, and a plug-in render
// event runs the plug-in's render function (when it gives one) at once, as the render thread would.
using System;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public static class GL
    {
        public const int QUADS = 7;

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void RenderEventFunc(int eventID);

        public static void IssuePluginEvent(IntPtr callback, int eventID)
        {
            if (callback != IntPtr.Zero) Marshal.GetDelegateForFunctionPointer<RenderEventFunc>(callback)(eventID);
        }

        public static void PushMatrix() { }
        public static void PopMatrix() { }
        public static void LoadOrtho() { }
        public static void Begin(int mode) { }
        public static void End() { }
        public static void Color(Color c) { }
        public static void Vertex3(float x, float y, float z) { }
    }

    public static partial class SystemInfo
    {
        /// <summary>What Unity reports when it runs without a graphics device.</summary>
        public static string graphicsDeviceVersion { get { return "NULL 1.0 [1.0]"; } }
    }
}
