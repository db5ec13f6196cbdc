// Stand-in for Unity's Handheld (device vibration): there is no device here, so Vibrate does nothing.
namespace UnityEngine
{
    public static class Handheld
    {
        public static void Vibrate() { }
    }
}

namespace UnityEngine
{
    /// <summary>Stand-in for the settings a Text lays its string out with (font, size, extents).</summary>
    public struct TextGenerationSettings
    {
        public Font font;
        public int fontSize;
        public Vector2 generationExtents;
    }
}
