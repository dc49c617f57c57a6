// Stand-in for the Unity engine (UnityEngine): GUI, GUILayout and GUIStyle, the immediate-mode GUI; nothing is drawn, a button or slider answers a click the host made inside it.
namespace UnityEngine
{
    /// <summary>A look for GUI text; kept as given, nothing reads it here.</summary>
    public class GUIStyle { }

    public static class GUI
    {
        /// <summary>The host's click for this frame in GUI points (from the top left, y down); cleared after OnGUI.</summary>
        internal static Vector2? click;

        public static void Label(Rect position, string text) { }
        public static void Label(Rect position, string text, GUIStyle style) { }
        public static void DrawTexture(Rect position, Texture image) { }
        /// <summary>True for the first button this frame whose rectangle holds the host's click.</summary>
        public static bool Button(Rect position, string text)
        {
            if (click == null || !position.Contains(click.Value)) return false;
            click = null;
            return true;
        }
        /// <summary>The value at the host's click when the slider's rectangle holds it (leftValue at its left edge,
        /// rightValue at its right), else the value given.</summary>
        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
        {
            if (click == null || !position.Contains(click.Value)) return value;
            float t = (click.Value.x - position.x) / position.width;
            click = null;
            return leftValue + (rightValue - leftValue) * t;
        }

        internal static void EndFrame() { click = null; }
        internal static void Reset() { click = null; }
    }

    public static class GUILayout
    {
        public static void BeginVertical() { }
        public static void EndVertical() { }
        public static void Label(string text) { }
    }
}
