// Stand-in for the Unity engine (UnityEngine): Random, backed by a seedable System.Random.
namespace UnityEngine;

public static class Random
{
    static int s = System.Environment.TickCount;
    static System.Random rng = new System.Random(s);

    /// <summary>Setting the seed restarts the sequence, so the same seed gives the same numbers.</summary>
    public static int seed { get => s; set { s = value; rng = new System.Random(value); } }

    /// <summary>0..1, both ends included.</summary>
    public static float value => rng.Next(0, (1 << 24) + 1) / (float)(1 << 24);

    /// <summary>min..max, both ends included.</summary>
    public static float Range(float min, float max) => min + (max - min) * value;

    /// <summary>min..max-1 (max excluded); min when max is not above it.</summary>
    public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
}
