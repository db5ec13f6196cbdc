// Stand-ins for Unity's gyroscope (Input.gyro, SystemInfo.supportsGyroscope) and its immediate-mode GUI
// (GUI, GUIStyle, GUISkin, Event): no device has a gyroscope here, and IMGUI draws nothing; its controls
// hand back the values they are given, as an untouched control does, and a button reports the tap a test makes (GUI.Tap).
namespace UnityEngine
{
    /// <summary>The device gyroscope: none here, so the attitude stays at rest; enabled keeps what it is set to.</summary>
    public class Gyroscope
    {
        public bool enabled { get; set; }
        public Quaternion attitude { get { return Quaternion.identity; } }
        /// <summary>Seconds between samples; kept as set.</summary>
        public float updateInterval { get; set; }
    }

    public static partial class SystemInfo
    {
        public static bool supportsGyroscope { get { return false; } }
    }

    public class GUIStyleState
    {
        public Color textColor { get; set; }
    }

    public class GUIStyle
    {
        public GUIStyle() { }
        public GUIStyle(GUIStyle other)
        {
            fontSize = other.fontSize; alignment = other.alignment; wordWrap = other.wordWrap; lineHeight = other.lineHeight;
            normal.textColor = other.normal.textColor; hover.textColor = other.hover.textColor; focused.textColor = other.focused.textColor;
        }
        public int fontSize { get; set; }
        public TextAnchor alignment { get; set; }
        public bool wordWrap { get; set; }
        public float lineHeight { get; set; }
        public GUIStyleState normal { get; } = new GUIStyleState();
        public GUIStyleState hover { get; } = new GUIStyleState();
        public GUIStyleState focused { get; } = new GUIStyleState();
    }

    public class GUISkin
    {
        public GUIStyle box = new GUIStyle(), button = new GUIStyle(), horizontalSlider = new GUIStyle(), horizontalSliderThumb = new GUIStyle(),
            label = new GUIStyle(), textArea = new GUIStyle(), textField = new GUIStyle(), window = new GUIStyle();
    }

    public enum EventType { MouseDown, MouseUp, MouseDrag, KeyDown, KeyUp, ScrollWheel, Repaint, Layout, DragUpdated, DragPerform, Ignore, Used }

    /// <summary>The GUI event being handled; with nothing drawn, it is the layout pass.</summary>
    public class Event
    {
        public static Event current { get; set; } = new Event();
        public EventType type { get; set; } = EventType.Layout;
    }

    /// <summary>Immediate-mode GUI: nothing is drawn, so controls return the values they are given; a button is tapped only through Tap.</summary>
    public static class GUI
    {
        public delegate void WindowFunction(int id);
        public static GUISkin skin { get; set; } = new GUISkin();
        public static bool changed { get; set; }
        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style) { func(id); return clientRect; }
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) { return scrollPosition; }
        public static void EndScrollView() { }
        public static string TextArea(Rect position, string text, GUIStyle style) { return text; }
        public static string TextField(Rect position, string text, GUIStyle style) { return text; }
        public static bool Button(Rect position, string text, GUIStyle style) { if (text == null || text != s_tapped) return false; s_tapped = null; return true; }
        public static void Box(Rect position, string text, GUIStyle style) { }
        public static void Label(Rect position, string text, GUIStyle style) { }
        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb) { return value; }
        public static void FocusWindow(int windowID) { }
        static string s_tapped;
        /// <summary>The player taps a button: the next Button drawn with this text returns true, once.</summary>
        public static void Tap(string buttonText) { s_tapped = buttonText; }
    }
}
