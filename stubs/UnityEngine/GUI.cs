// Stand-in for the Unity engine (UnityEngine): GUI (placeholder, being written).
namespace UnityEngine
{
    public static class GUI
    {
        internal static void EndFrame() { }
        internal static void Reset() { }
    }
}
