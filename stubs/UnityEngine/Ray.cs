// Stand-in for the Unity engine (UnityEngine): Ray, an origin and a normalized direction.
namespace UnityEngine;

public struct Ray
{
    public Vector3 origin;
    Vector3 dir;

    public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; dir = direction.normalized; }

    public Vector3 direction { get => dir; set => dir = value.normalized; }

    public override string ToString() => $"Origin: {origin}, Dir: {dir}";
}
