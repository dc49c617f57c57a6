// Stand-in for the Unity engine (UnityEngine): Physics queries (rays, spheres) against the colliders' world shapes, trigger messages, RaycastHit and LayerMask, computed for real but simply.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct RaycastHit
    {
        internal Collider hitCollider;
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider { get { return hitCollider; } }
        /// <summary>The transform of the collider's rigidbody if it has one, else of the collider.</summary>
        public Transform transform
        {
            get
            {
                if (hitCollider == null) return null;
                Rigidbody rb = hitCollider.Body;
                return rb != null ? rb.transform : hitCollider.transform;
            }
        }
    }

    public struct LayerMask
    {
        int mask;
        public int value { get { return mask; } set { mask = value; } }
        public static implicit operator int(LayerMask m) { return m.mask; }
        public static implicit operator LayerMask(int i) { return new LayerMask { mask = i }; }

        // The engine's built-in layers, and the named layers that the scripts ask for (20 and 21).
        static readonly Dictionary<string, int> layers = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 },
            { "rendererOnlyByOnionCam", 20 }, { "rendererOnlyByBroccoliCam", 21 },
        };
        public static int NameToLayer(string layerName)
        {
            int layer;
            return layerName != null && layers.TryGetValue(layerName, out layer) ? layer : -1;
        }
    }

    public static class Physics
    {
        internal const int AllLayers = -1, DefaultRaycastLayers = ~(1 << 2);
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        // ---- Queries (rays and spheres meet triggers too, as the engine does by default) ----
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray.origin, ray.direction, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) { return Raycast(origin, direction, out hitInfo, maxDistance, DefaultRaycastLayers); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            List<RaycastHit> hits = Cast(origin, direction, maxDistance, layerMask);
            hitInfo = hits.Count > 0 ? hits[0] : default(RaycastHit);
            return hits.Count > 0;
        }
        /// <summary>Every collider the ray meets, nearest first.</summary>
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) { return Cast(origin, direction, maxDistance, layerMask).ToArray(); }

        public static Collider[] OverlapSphere(Vector3 position, float radius) { return OverlapSphere(position, radius, AllLayers); }
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            var list = new List<Collider>();
            foreach (Collider c in Colliders(layerMask)) if (c.Distance(position) <= radius) list.Add(c);
            return list.ToArray();
        }
        public static bool CheckSphere(Vector3 position, float radius, int layerMask) { return OverlapSphere(position, radius, layerMask).Length > 0; }

        /// <summary>The active, enabled colliders of the scene on the layers of the mask.</summary>
        internal static List<Collider> Colliders(int layerMask)
        {
            var list = new List<Collider>();
            foreach (GameObject go in Host.objects.ToArray())
            {
                if (go.destroyed || (layerMask & (1 << go.layer)) == 0 || !go.activeInHierarchy) continue;
                foreach (Component c in go.components) if (c is Collider col && col.Active) list.Add(col);
            }
            return list;
        }

        static List<RaycastHit> Cast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            var hits = new List<RaycastHit>();
            if (direction.sqrMagnitude < 1e-12f) return hits;
            Vector3 d = direction.normalized;
            foreach (Collider c in Colliders(layerMask))
            {
                RaycastHit h;
                if (RayShape(c, origin, d, out h) && h.distance <= maxDistance) hits.Add(h);
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits;
        }

        // A ray that starts inside a shape does not hit it, as in the engine.
        static bool RayShape(Collider c, Vector3 o, Vector3 d, out RaycastHit hit)
        {
            hit = default(RaycastHit);
            Vector3 a, b, n; float r, t;
            if (c.Capsule(out a, out b, out r))
            {
                if ((o - OnSegment(o, a, b)).sqrMagnitude <= r * r) return false;
                t = Math.Min(RaySphere(o, d, a, r), RaySphere(o, d, b, r));
                Vector3 ab = b - a; float len = ab.magnitude;
                if (len > 1e-6f)
                {
                    Vector3 u = ab / len, oa = o - a;
                    Vector3 dp = d - u * Vector3.Dot(d, u), op = oa - u * Vector3.Dot(oa, u);
                    float A = dp.sqrMagnitude, B = 2f * Vector3.Dot(op, dp), C = op.sqrMagnitude - r * r, disc = B * B - 4f * A * C;
                    if (A > 1e-9f && disc >= 0f)
                    {
                        float tc = (-B - (float)Math.Sqrt(disc)) / (2f * A), s = Vector3.Dot(o + d * tc - a, u);
                        if (tc >= 0f && s >= 0f && s <= len) t = Math.Min(t, tc);
                    }
                }
                if (float.IsPositiveInfinity(t)) return false;
                Vector3 p = o + d * t;
                n = (p - OnSegment(p, a, b)).normalized;
            }
            else
            {
                Vector3 center, ext; Vector3[] axes = c.Box(out center, out ext);
                float tMin = 0f, tMax = float.PositiveInfinity; int enter = -1; float sign = 0f; bool inside = true;
                for (int i = 0; i < 3; i++)
                {
                    float oi = Vector3.Dot(o - center, axes[i]), di = Vector3.Dot(d, axes[i]), e = Collider.Comp(ext, i);
                    if (Math.Abs(oi) > e) inside = false;
                    if (Math.Abs(di) < 1e-9f) { if (Math.Abs(oi) > e) return false; continue; }
                    float t1 = (-e - oi) / di, t2 = (e - oi) / di, s = -1f;
                    if (t1 > t2) { float x = t1; t1 = t2; t2 = x; s = 1f; }
                    if (t1 >= tMin) { tMin = t1; enter = i; sign = s; }
                    tMax = Math.Min(tMax, t2);
                    if (tMin > tMax) return false;
                }
                if (inside || enter < 0) return false;
                t = tMin; n = axes[enter] * sign;
            }
            hit = new RaycastHit { hitCollider = c, point = o + d * t, normal = n, distance = t };
            return true;
        }

        static float RaySphere(Vector3 o, Vector3 d, Vector3 c, float r)
        {
            Vector3 m = o - c;
            float b = Vector3.Dot(m, d), cc = m.sqrMagnitude - r * r, disc = b * b - cc;
            if ((cc > 0f && b > 0f) || disc < 0f) return float.PositiveInfinity;
            float t = -b - (float)Math.Sqrt(disc);
            return t < 0f ? float.PositiveInfinity : t;
        }

        internal static Vector3 OnSegment(Vector3 p, Vector3 a, Vector3 b)
        {
            Vector3 ab = b - a; float l2 = ab.sqrMagnitude;
            if (l2 < 1e-12f) return a;
            return a + ab * Math.Clamp(Vector3.Dot(p - a, ab) / l2, 0f, 1f);
        }

        // ---- Overlap of two shapes ----
        internal static bool Overlap(Collider x, Collider y)
        {
            if (!x.bounds.Intersects(y.bounds)) return false;
            Vector3 a, b; float r;
            if (x.Capsule(out a, out b, out r)) return SegmentDistance(a, b, y) <= r + 1e-5f;
            if (y.Capsule(out a, out b, out r)) return SegmentDistance(a, b, x) <= r + 1e-5f;
            return BoxBox(x, y);
        }

        // The distance from a point to a convex shape is convex along a segment, so a ternary search finds its least value.
        static float SegmentDistance(Vector3 a, Vector3 b, Collider c)
        {
            float lo = 0f, hi = 1f;
            if ((b - a).sqrMagnitude > 1e-12f)
                for (int i = 0; i < 40; i++)
                {
                    float m1 = lo + (hi - lo) / 3f, m2 = hi - (hi - lo) / 3f;
                    if (c.Distance(a + (b - a) * m1) <= c.Distance(a + (b - a) * m2)) hi = m2; else lo = m1;
                }
            return c.Distance(a + (b - a) * ((lo + hi) * 0.5f));
        }

        // Two oriented boxes overlap unless one of the 15 separating axes parts them.
        static bool BoxBox(Collider x, Collider y)
        {
            Vector3 ca, ea, cb, eb;
            Vector3[] A = x.Box(out ca, out ea), B = y.Box(out cb, out eb);
            var axes = new List<Vector3>(A); axes.AddRange(B);
            foreach (Vector3 u in A) foreach (Vector3 v in B) axes.Add(Vector3.Cross(u, v));
            Vector3 between = cb - ca;
            foreach (Vector3 ax in axes)
            {
                if (ax.sqrMagnitude < 1e-10f) continue;
                float ra = 0f, rb = 0f;
                for (int i = 0; i < 3; i++)
                {
                    ra += Collider.Comp(ea, i) * Math.Abs(Vector3.Dot(A[i], ax));
                    rb += Collider.Comp(eb, i) * Math.Abs(Vector3.Dot(B[i], ax));
                }
                if (Math.Abs(Vector3.Dot(between, ax)) > ra + rb + 1e-5f * ax.magnitude) return false;
            }
            return true;
        }

        // ---- Landing, for CharacterController.Move and falling rigidbodies ----
        /// <summary>When a body moving by delta comes down onto the top of a non-trigger collider (its bottom starting no lower
        /// than tolerance below that top), lift is how much to raise the move so that it stands on the highest such top. A level
        /// move of a body standing on a top keeps it there (the engine's step down), as does a move of nothing.</summary>
        internal static bool Land(Collider self, Vector3 delta, float tolerance, out float lift)
        {
            lift = 0f;
            if (delta.y > 0f) return false;
            Bounds b = self.bounds;
            Vector3 side = new Vector3(delta.x, 0f, delta.z), lo = b.min + side, hi = b.max + side;
            float bottom0 = b.min.y, bottom1 = bottom0 + delta.y, best = float.NegativeInfinity;
            foreach (Collider c in Colliders(AllLayers))
            {
                if (c.isTrigger || c.transform.IsChildOf(self.transform)) continue;
                Bounds o = c.bounds;
                if (lo.x >= o.max.x || hi.x <= o.min.x || lo.z >= o.max.z || hi.z <= o.min.z) continue;
                float top = o.max.y;
                if (bottom0 >= top - tolerance && bottom1 <= top + (delta.y < 0f ? 0f : 1e-4f) && top > best) best = top;
            }
            if (float.IsNegativeInfinity(best)) return false;
            lift = best - bottom1;
            return true;
        }

        // ---- Trigger messages ----
        sealed class PairComparer : IEqualityComparer<KeyValuePair<Collider, Collider>>
        {
            public bool Equals(KeyValuePair<Collider, Collider> p, KeyValuePair<Collider, Collider> q)
            {
                return (ReferenceEquals(p.Key, q.Key) && ReferenceEquals(p.Value, q.Value)) || (ReferenceEquals(p.Key, q.Value) && ReferenceEquals(p.Value, q.Key));
            }
            public int GetHashCode(KeyValuePair<Collider, Collider> p)
            {
                return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(p.Key) ^ System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(p.Value);
            }
        }
        static HashSet<KeyValuePair<Collider, Collider>> contacts = new HashSet<KeyValuePair<Collider, Collider>>(new PairComparer());

        /// <summary>After each frame's Update: every trigger collider that overlaps another active collider (not on the same object nor
        /// on the same rigidbody) sends OnTriggerEnter, then OnTriggerStay in the following frames, then OnTriggerExit when they part,
        /// to the MonoBehaviours of both objects, each given the other collider. A collider that is disabled, deactivated or destroyed
        /// while touching sends no Exit, as in the engine.</summary>
        internal static void StepTriggers()
        {
            List<Collider> all = Colliders(AllLayers);
            Bounds[] box = all.ConvertAll(c => c.bounds).ToArray();
            var now = new List<KeyValuePair<Collider, Collider>>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider x = all[i], y = all[j];
                    if ((!x.isTrigger && !y.isTrigger) || !box[i].Intersects(box[j]) || ReferenceEquals(x.gameObject, y.gameObject)) continue;
                    Rigidbody bx = x.Body;
                    if (bx != null && ReferenceEquals(bx, y.Body)) continue;
                    if (Overlap(x, y)) now.Add(new KeyValuePair<Collider, Collider>(x, y));
                }
            HashSet<KeyValuePair<Collider, Collider>> previous = contacts;
            contacts = new HashSet<KeyValuePair<Collider, Collider>>(now, previous.Comparer);
            foreach (var p in now)
            {
                string message = previous.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter";
                Deliver(p.Key, message, p.Value);
                Deliver(p.Value, message, p.Key);
            }
            foreach (var p in previous)
            {
                if (contacts.Contains(p) || !p.Key.Active || !p.Value.Active) continue;
                Deliver(p.Key, "OnTriggerExit", p.Value);
                Deliver(p.Value, "OnTriggerExit", p.Key);
            }
        }

        // Sent to every MonoBehaviour of the object, enabled or not, as the engine does.
        static void Deliver(Collider to, string message, Collider other)
        {
            if (to.destroyed || other.destroyed || !to.gameObject.activeInHierarchy) return;
            foreach (Component c in to.gameObject.components.ToArray())
                if (c is MonoBehaviour && c.awoken && !c.destroyed) Host.Send(c, message, other);
        }

        internal static void Reset()
        {
            gravity = new Vector3(0f, -9.81f, 0f);
            contacts.Clear();
        }
    }
}
