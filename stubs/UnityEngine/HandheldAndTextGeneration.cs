// Stand-in for Unity's Handheld (device vibration): there is no device here, so Vibrate does nothing.
namespace UnityEngine
{
    public static class Handheld
    {
        public static void Vibrate() { }
        /// <summary>No screen to play on: the movie ends at once, as if the player tapped it away.</summary>
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode) { return true; }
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
