// Stand-in for the Unity engine (UnityEngine): Collider, BoxCollider, SphereCollider, CapsuleCollider, their world shapes computed for real.
using System;

namespace UnityEngine
{
    /// <summary>A collider is a world shape: an oriented box, or a capsule (a segment with a radius; a sphere has a zero-length segment).</summary>
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        /// <summary>The world axis-aligned box around the shape.</summary>
        public Bounds bounds
        {
            get
            {
                Vector3 a, b; float r;
                if (Capsule(out a, out b, out r)) { var box = new Bounds(a, Vector3.zero); box.Encapsulate(b); box.Expand(2f * r); return box; }
                Vector3 c, ext; Vector3[] axes = Box(out c, out ext);
                Vector3 e = Abs(axes[0]) * ext.x + Abs(axes[1]) * ext.y + Abs(axes[2]) * ext.z;
                return new Bounds(c, e * 2f);
            }
        }

        internal bool Active { get { return !destroyed && enabled && gameObjectField != null && gameObjectField.activeInHierarchy; } }
        internal Rigidbody Body { get { Rigidbody rb = GetComponentInParent<Rigidbody>(); return rb != null && !rb.destroyed ? rb : null; } }

        // The shape: a capsule (segment a-b, radius r) answers true; otherwise Box gives the oriented box.
        internal virtual bool Capsule(out Vector3 a, out Vector3 b, out float r) { a = b = Vector3.zero; r = 0f; return false; }
        internal virtual Vector3[] Box(out Vector3 center, out Vector3 extents) { center = transform.position; extents = Vector3.zero; return Axes(); }

        internal Vector3[] Axes() { Quaternion q = transform.rotation; return new[] { q * Vector3.right, q * Vector3.up, q * Vector3.forward }; }
        internal static float Comp(Vector3 v, int i) { return i == 0 ? v.x : i == 1 ? v.y : v.z; }
        internal static Vector3 Abs(Vector3 v) { return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z)); }

        // A capsule along a local axis (0 x, 1 y, 2 z), scaled by the transform.
        internal bool LocalCapsule(Vector3 center, float radius, float height, int direction, out Vector3 a, out Vector3 b, out float r)
        {
            Vector3 s = Abs(transform.lossyScale);
            float sAxis = direction == 0 ? s.x : direction == 2 ? s.z : s.y;
            float sOther = direction == 0 ? Math.Max(s.y, s.z) : direction == 2 ? Math.Max(s.x, s.y) : Math.Max(s.x, s.z);
            r = radius * sOther;
            float half = Math.Max(0f, height * 0.5f * sAxis - r);
            Vector3 c = transform.TransformPoint(center);
            Vector3 axis = Axes()[direction < 0 || direction > 2 ? 1 : direction];
            a = c - axis * half; b = c + axis * half;
            return true;
        }

        /// <summary>The point of the shape nearest to p (p itself when inside).</summary>
        internal Vector3 Closest(Vector3 p)
        {
            Vector3 a, b; float r;
            if (Capsule(out a, out b, out r))
            {
                Vector3 s = Physics.OnSegment(p, a, b), d = p - s;
                return d.magnitude <= r ? p : s + d.normalized * r;
            }
            Vector3 c, ext; Vector3[] axes = Box(out c, out ext);
            Vector3 q = c, rel = p - c;
            for (int i = 0; i < 3; i++) { float e = Comp(ext, i); q += axes[i] * Math.Clamp(Vector3.Dot(rel, axes[i]), -e, e); }
            return q;
        }
        internal float Distance(Vector3 p) { return (Closest(p) - p).magnitude; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
        internal override Vector3[] Box(out Vector3 c, out Vector3 extents)
        {
            c = transform.TransformPoint(center);
            extents = Vector3.Scale(Abs(transform.lossyScale), size) * 0.5f;
            return Axes();
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        internal override bool Capsule(out Vector3 a, out Vector3 b, out float r)
        {
            Vector3 s = Abs(transform.lossyScale);
            a = b = transform.TransformPoint(center);
            r = radius * Math.Max(s.x, Math.Max(s.y, s.z));
            return true;
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        public float height = 2f;
        /// <summary>The axis of the capsule: 0 x, 1 y, 2 z.</summary>
        public int direction = 1;
        internal override bool Capsule(out Vector3 a, out Vector3 b, out float r) { return LocalCapsule(center, radius, height, direction, out a, out b, out r); }
    }
}
