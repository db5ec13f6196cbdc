// Stand-in for Unity's engine: WWW (the old web request), TouchScreenKeyboard and more of SystemInfo. No network here: a local
// file (file:// URL or a plain path) is read for real; a remote URL fails with an error, as on a device offline.
// The request completes when made, so `yield return www` resumes on the next frame.
using System;
using System.IO;

namespace UnityEngine
{
    public class WWW : AsyncOperation, IDisposable
    {
        readonly byte[] m_bytes;

        public WWW(string url)
        {
            this.url = url;
            string path = url ?? string.Empty;
            if (path.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) path = path.Substring("file://".Length);
            if (path.Contains("://")) error = "Cannot resolve destination host";
            else if (!File.Exists(path)) error = "Cannot connect to destination host: " + url;
            else m_bytes = File.ReadAllBytes(path);
            Complete();
        }

        public string url { get; private set; }
        public string error { get; private set; }
        public byte[] bytes { get { return m_bytes ?? new byte[0]; } }
        public string text { get { return m_bytes == null ? string.Empty : System.Text.Encoding.UTF8.GetString(m_bytes); } }

        /// <summary>Unity's bundle format is not read here (see AssetBundle): null, as for a file that is no bundle.</summary>
        public AssetBundle assetBundle { get { return m_bytes == null ? null : AssetBundle.LoadFromFile(url); } }

        /// <summary>The image as a texture; with no image loaded Unity gives its 8x8 "?" texture: a blank one here.</summary>
        public Texture2D texture
        {
            get
            {
                var t = new Texture2D(8, 8);
                t.LoadImage(m_bytes);
                return t;
            }
        }

        public AudioClip GetAudioClip() { return new AudioClip(); }

        public void Dispose() { }
    }

    /// <summary>The device's on-screen keyboard. None opens under this stand-in (InputField keeps it null).</summary>
    public class TouchScreenKeyboard
    {
        public bool done { get; internal set; }
        public bool wasCanceled { get; internal set; }
    }

    public static partial class SystemInfo
    {
        /// <summary>The machine's memory in MB, as Unity reports it.</summary>
        public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
    }
}
