// Stand-in for the Unity engine (UnityEngine): Plane, the points p with Dot(normal, p) + distance = 0.
namespace UnityEngine;

public struct Plane
{
    Vector3 n;
    public float distance;

    public Plane(Vector3 inNormal, Vector3 inPoint) { n = inNormal.normalized; distance = -Vector3.Dot(n, inPoint); }
    public Plane(Vector3 inNormal, float d) { n = inNormal.normalized; distance = d; }
    /// <summary>Through a, b and c, its normal along Cross(b - a, c - a).</summary>
    public Plane(Vector3 a, Vector3 b, Vector3 c) : this(Vector3.Cross(b - a, c - a), a) { }

    public Vector3 normal { get => n; set => n = value; }

    /// <summary>Signed: positive on the side the normal points to.</summary>
    public float GetDistanceToPoint(Vector3 point) => Vector3.Dot(n, point) + distance;

    /// <summary>True if the ray meets the plane ahead of its origin; enter is the distance along it
    /// (0 when the ray runs parallel to the plane).</summary>
    public bool Raycast(Ray ray, out float enter)
    {
        float v = Vector3.Dot(ray.direction, n);
        if (Mathf.Approximately(v, 0f)) { enter = 0f; return false; }
        enter = -GetDistanceToPoint(ray.origin) / v;
        return enter > 0f;
    }
}
