// Stand-in for the Unity engine (UnityEngine): Physics (placeholder, being written).
namespace UnityEngine
{
    public static class Physics
    {
        internal static void StepTriggers() { }
        internal static void Reset() { }
    }
}
