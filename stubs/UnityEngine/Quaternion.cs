// Stand-in for the Unity engine (UnityEngine): Quaternion, computed for real (degrees; Euler order Z, X, Y).
using System;
using System.Globalization;

namespace UnityEngine;

public struct Quaternion : IEquatable<Quaternion>
{
    public float x, y, z, w;

    public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

    public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

    /// <summary>A rotation of angle degrees about axis (turning +Z towards +X for +Y, +Y towards -Z for +X).</summary>
    public static Quaternion AngleAxis(float angle, Vector3 axis)
    {
        Vector3 n = axis.normalized;
        if (n == Vector3.zero) return identity;
        double h = angle * Math.PI / 360.0;
        float s = (float)Math.Sin(h);
        return new Quaternion(n.x * s, n.y * s, n.z * s, (float)Math.Cos(h));
    }

    public void ToAngleAxis(out float angle, out Vector3 axis)
    {
        double len = Math.Sqrt(x * x + y * y + z * z + w * w), cw = Math.Max(-1.0, Math.Min(1.0, w / len));
        angle = (float)(2.0 * Math.Acos(cw) * 180.0 / Math.PI);
        double s = Math.Sqrt(1.0 - cw * cw);
        axis = s < 1e-6 ? Vector3.right : new Vector3((float)(x / len / s), (float)(y / len / s), (float)(z / len / s));
    }

    /// <summary>Rolls z about Z, then pitches x about X, then turns y about Y: Y * X * Z.</summary>
    public static Quaternion Euler(float x, float y, float z) =>
        AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
    public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);

    /// <summary>The Euler angles (each in 0..360) that Euler turns back into this rotation.</summary>
    public Vector3 eulerAngles
    {
        get
        {
            Quaternion q = Normalized(this);
            double m02 = 2 * (q.x * q.z + q.w * q.y), m22 = 1 - 2 * (q.x * q.x + q.y * q.y);
            double m10 = 2 * (q.x * q.y + q.w * q.z), m11 = 1 - 2 * (q.x * q.x + q.z * q.z);
            double m12 = 2 * (q.y * q.z - q.w * q.x);
            double ex = Math.Asin(Math.Clamp(-m12, -1.0, 1.0)), ey, ez;
            if (Math.Abs(m12) < 0.999999)
            {
                ey = Math.Atan2(m02, m22);
                ez = Math.Atan2(m10, m11);
            }
            else
            {
                // Looking straight up or down: the roll folds into the turn, so report it as 0.
                double m00 = 1 - 2 * (q.y * q.y + q.z * q.z), m20 = 2 * (q.x * q.z - q.w * q.y);
                ey = Math.Atan2(-m20, m00);
                ez = 0;
            }
            return new Vector3(Wrap(ex), Wrap(ey), Wrap(ez));
        }
        set { this = Euler(value); }
    }

    static float Wrap(double rad)
    {
        double d = rad * 180.0 / Math.PI % 360.0;
        if (d < 0) d += 360.0;
        return d >= 359.9999 || d == 0 ? 0f : (float)d;
    }

    /// <summary>The rotation whose forward is forward and whose up is as close to upwards as it can be.</summary>
    public static Quaternion LookRotation(Vector3 forward) => LookRotation(forward, Vector3.up);
    public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
    {
        Vector3 f = forward.normalized;
        if (f == Vector3.zero) return identity;
        Vector3 r = Vector3.Cross(upwards, f);
        if (r.sqrMagnitude < 1e-12f) return FromToRotation(Vector3.forward, f);
        r = r.normalized;
        Vector3 u = Vector3.Cross(f, r);
        // Columns r, u, f of the rotation matrix, turned into a quaternion.
        double m00 = r.x, m01 = u.x, m02 = f.x, m10 = r.y, m11 = u.y, m12 = f.y, m20 = r.z, m21 = u.z, m22 = f.z;
        double t = m00 + m11 + m22;
        double qx, qy, qz, qw;
        if (t > 0)
        {
            double s = Math.Sqrt(t + 1) * 2;
            qw = s / 4; qx = (m21 - m12) / s; qy = (m02 - m20) / s; qz = (m10 - m01) / s;
        }
        else if (m00 > m11 && m00 > m22)
        {
            double s = Math.Sqrt(1 + m00 - m11 - m22) * 2;
            qw = (m21 - m12) / s; qx = s / 4; qy = (m01 + m10) / s; qz = (m02 + m20) / s;
        }
        else if (m11 > m22)
        {
            double s = Math.Sqrt(1 + m11 - m00 - m22) * 2;
            qw = (m02 - m20) / s; qx = (m01 + m10) / s; qy = s / 4; qz = (m12 + m21) / s;
        }
        else
        {
            double s = Math.Sqrt(1 + m22 - m00 - m11) * 2;
            qw = (m10 - m01) / s; qx = (m02 + m20) / s; qy = (m12 + m21) / s; qz = s / 4;
        }
        return Normalized(new Quaternion((float)qx, (float)qy, (float)qz, (float)qw));
    }

    public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection)
    {
        Vector3 a = fromDirection.normalized, b = toDirection.normalized;
        Vector3 axis = Vector3.Cross(a, b);
        if (axis.sqrMagnitude < 1e-12f)
        {
            if (Vector3.Dot(a, b) >= 0f) return identity;
            axis = Vector3.Cross(a, Vector3.right);
            if (axis.sqrMagnitude < 1e-6f) axis = Vector3.Cross(a, Vector3.up);
            return AngleAxis(180f, axis);
        }
        return AngleAxis(Vector3.Angle(a, b), axis);
    }

    public static Quaternion Inverse(Quaternion q)
    {
        float n = Dot(q, q);
        return n == 0f ? identity : new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
    }

    public static float Dot(Quaternion a, Quaternion b) => a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;

    /// <summary>The angle in degrees between the two rotations.</summary>
    public static float Angle(Quaternion a, Quaternion b)
    {
        double d = Math.Min(Math.Abs(Dot(Normalized(a), Normalized(b))), 1.0);
        return d > 0.999999 ? 0f : (float)(Math.Acos(d) * 360.0 / Math.PI);
    }

    /// <summary>Interpolates along the shorter way and normalizes; t is clamped to 0..1.</summary>
    public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
    {
        t = Mathf.Clamp01(t);
        float s = Dot(a, b) < 0f ? -1f : 1f;
        return Normalized(new Quaternion(a.x + (s * b.x - a.x) * t, a.y + (s * b.y - a.y) * t,
            a.z + (s * b.z - a.z) * t, a.w + (s * b.w - a.w) * t));
    }

    static Quaternion Normalized(Quaternion q)
    {
        float n = (float)Math.Sqrt(Dot(q, q));
        return n < 1e-12f ? identity : new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
    }

    /// <summary>a * b rotates by b first, then by a.</summary>
    public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
        a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
        a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
        a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
        a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

    /// <summary>Rotates the point (an unnormalized rotation is normalized first).</summary>
    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
        if (Math.Abs(Dot(q, q) - 1f) > 1e-6f) q = Normalized(q);
        Vector3 u = new Vector3(q.x, q.y, q.z);
        Vector3 t = 2f * Vector3.Cross(u, v);
        return v + q.w * t + Vector3.Cross(u, t);
    }

    /// <summary>Equal when they turn the same way (up to float error).</summary>
    public static bool operator ==(Quaternion a, Quaternion b) => Dot(a, b) > 0.999999f;
    public static bool operator !=(Quaternion a, Quaternion b) => !(a == b);

    public bool Equals(Quaternion o) => x.Equals(o.x) && y.Equals(o.y) && z.Equals(o.z) && w.Equals(o.w);
    public override bool Equals(object obj) => obj is Quaternion o && Equals(o);
    public override int GetHashCode() => HashCode.Combine(x, y, z, w);
    public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F5}, {1:F5}, {2:F5}, {3:F5})", x, y, z, w);
}
