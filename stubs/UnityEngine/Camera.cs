// Stand-in for the Unity engine (UnityEngine): Camera and GeometryUtility, perspective and orthographic projections and frustum planes computed for real from the transform, field of view, aspect and clip planes; nothing is rendered.
using System;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        /// <summary>The part of the screen drawn to, in viewport units (0..1).</summary>
        public Rect rect = new Rect(0f, 0f, 1f, 1f);
        public RenderTexture targetTexture;
        /// <summary>An orthographic view is orthographicSize half-high at every distance.</summary>
        public bool orthographic;
        public float orthographicSize = 5f;

        /// <summary>The first enabled camera tagged "MainCamera" on an active object.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Host.objects)
                    if (!go.destroyed && go.tag == "MainCamera" && go.activeInHierarchy)
                        foreach (Component c in go.components) if (c is Camera cam && !cam.destroyed && cam.enabledField) return cam;
                return null;
            }
        }

        /// <summary>Width over height of the camera's part of the screen.</summary>
        public float aspect { get { return (Screen.width * rect.width) / (Screen.height * rect.height); } }

        float TanHalfFov { get { return (float)Math.Tan(fieldOfView * 0.5f * Math.PI / 180.0); } }

        /// <summary>x and y from 0 to 1 across the view, z the distance in front of the camera.</summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = orthographic ? orthographicSize : TanHalfFov * p.z, w = h * aspect;
            return new Vector3(0.5f + p.x / (2f * w), 0.5f + p.y / (2f * h), p.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float h = orthographic ? orthographicSize : TanHalfFov * position.z, w = h * aspect;
            var p = new Vector3((position.x - 0.5f) * 2f * w, (position.y - 0.5f) * 2f * h, position.z);
            return transform.position + transform.rotation * p;
        }
        // Screen points are pixels from the bottom left of the screen; the camera covers rect of it.
        Vector3 ScreenToViewport(Vector3 p)
        {
            return new Vector3((p.x - rect.x * Screen.width) / (rect.width * Screen.width), (p.y - rect.y * Screen.height) / (rect.height * Screen.height), p.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewport(position)); }
        /// <summary>From the near plane through the screen point, away from the camera.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 v = ScreenToViewport(position);
            Vector3 near = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane));
            return new Ray(near, orthographic ? transform.forward : near - transform.position);
        }
    }

    public static class GeometryUtility
    {
        /// <summary>Left, right, bottom, top, near and far planes of the camera's view, their normals pointing inside.</summary>
        public static Plane[] CalculateFrustumPlanes(Camera camera)
        {
            Transform t = camera.transform;
            Vector3 p = t.position, f = t.rotation * Vector3.forward, r = t.rotation * Vector3.right, u = t.rotation * Vector3.up;
            float ty = (float)Math.Tan(camera.fieldOfView * 0.5f * Math.PI / 180.0), tx = ty * camera.aspect;
            return new[]
            {
                new Plane(r + f * tx, p), new Plane(-r + f * tx, p),
                new Plane(u + f * ty, p), new Plane(-u + f * ty, p),
                new Plane(f, p + f * camera.nearClipPlane), new Plane(-f, p + f * camera.farClipPlane),
            };
        }
        /// <summary>False when the box lies wholly outside one of the planes.</summary>
        public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
        {
            foreach (Plane pl in planes)
            {
                Vector3 n = pl.normal, e = bounds.extents;
                Vector3 far = bounds.center + new Vector3(n.x >= 0 ? e.x : -e.x, n.y >= 0 ? e.y : -e.y, n.z >= 0 ? e.z : -e.z);
                if (pl.GetDistanceToPoint(far) < 0f) return false;
            }
            return true;
        }
    }
}
