// A stand-in for Unity's math types: only the members the game calls, computed for real in Unity's
// conventions (left-handed axes, angles in degrees, Euler angles applied z, then x, then y).
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero => new Vector3(0f, 0f, 0f);
        public static Vector3 up => new Vector3(0f, 1f, 0f);
        public static Vector3 down => new Vector3(0f, -1f, 0f);
        public static Vector3 forward => new Vector3(0f, 0f, 1f);
        public static Vector3 back => new Vector3(0f, 0f, -1f);
        public static Vector3 right => new Vector3(1f, 0f, 0f);
        public static Vector3 left => new Vector3(-1f, 0f, 0f);

        public float this[int i] => i == 0 ? x : i == 1 ? y : z;
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        /// <summary>
        /// A zero vector gives NaN components here, while Unity's normalized returns Vector3.zero
        /// for any magnitude under 1e-5.
        /// </summary>
        public Vector3 normalized => this * (1f / magnitude);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        /// <summary>As in Unity: equal when they differ by less than 1e-5.</summary>
        public static bool operator ==(Vector3 a, Vector3 b) => (a - b).magnitude < 1e-5f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override bool Equals(object o) => o is Vector3 v && this == v;
        public override int GetHashCode() => HashCode.Combine(x, y, z);
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            var a = axis.normalized;
            double half = angle * Mathf.Deg2Rad / 2.0, s = Math.Sin(half);
            return new Quaternion((float)(a.x * s), (float)(a.y * s), (float)(a.z * s), (float)Math.Cos(half));
        }

        public static Quaternion Euler(float x, float y, float z) =>
            AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);

        /// <summary>
        /// The product is renormalized here, and a zero quaternion gives NaN; Unity returns the
        /// plain Hamilton product without normalizing it.
        /// </summary>
        public static Quaternion operator *(Quaternion a, Quaternion b) => Normalize(new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z));

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            // v + 2w(u x v) + 2u x (u x v), with u the vector part.
            var u = new Vector3(q.x, q.y, q.z);
            var t = Cross(u, v) * 2f;
            return v + t * q.w + Cross(u, t);
        }

        public const float kEpsilon = 1e-6f;

        public static float Dot(Quaternion a, Quaternion b) => a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;

        /// <summary>
        /// Equal within float tolerance and of the same sign: q and -q, one orientation, as a piece
        /// shows after a full turn, are not equal.
        /// </summary>
        public static bool operator ==(Quaternion a, Quaternion b) => Dot(a, b) > 1f - kEpsilon;
        public static bool operator !=(Quaternion a, Quaternion b) => !(a == b);
        public override bool Equals(object o) => o is Quaternion q && this == q;
        /// <summary>
        /// Every quaternion hashes to 0 here, so all of them collide as dictionary or set keys;
        /// Unity hashes the components.
        /// </summary>
        public override int GetHashCode() => 0;

        /// <summary>Angles in degrees from 0 to 360, in the order Euler takes them.</summary>
        internal Vector3 ToEuler()
        {
            Vector3 f = this * Vector3.forward, r = this * Vector3.right, u = this * Vector3.up;
            return new Vector3(
                Mathf.Repeat((float)Math.Asin(Math.Clamp(-f.y, -1f, 1f)) * Mathf.Rad2Deg),
                Mathf.Repeat((float)Math.Atan2(f.x, f.z) * Mathf.Rad2Deg),
                Mathf.Repeat((float)Math.Atan2(r.y, u.y) * Mathf.Rad2Deg));
        }

        private static Quaternion Normalize(Quaternion q)
        {
            var n = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
        }

        private static Vector3 Cross(Vector3 a, Vector3 b) =>
            new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
    }

    /// <summary>Only the transform of a piece with no scale: its rotated axes and its position.</summary>
    public struct Matrix4x4
    {
        public Vector3 column0, column1, column2, column3;

        internal static Matrix4x4 TRS(Vector3 position, Quaternion rotation) => new Matrix4x4
        {
            column0 = rotation * Vector3.right,
            column1 = rotation * Vector3.up,
            column2 = rotation * Vector3.forward,
            column3 = position
        };
    }

    public static class Mathf
    {
        public const float Deg2Rad = (float)(Math.PI / 180.0);
        public const float Rad2Deg = (float)(180.0 / Math.PI);

        public static float Abs(float f) => Math.Abs(f);
        public static float Floor(float f) => (float)Math.Floor(f);
        /// <summary>Halves round to the even neighbour, as in Unity.</summary>
        public static float Round(float f) => (float)Math.Round(f, MidpointRounding.ToEven);
        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
        internal static float Repeat(float degrees) => (degrees % 360f + 360f) % 360f;
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static Color black => new Color(0f, 0f, 0f);
        public static Color clear => new Color(0f, 0f, 0f, 0f);
        public static Color cyan => new Color(0f, 1f, 1f);
        public static Color gray => new Color(0.5f, 0.5f, 0.5f);
        public static Color grey => gray;
        public static Color magenta => new Color(1f, 0f, 1f);
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height)
        {
            this.x = x; this.y = y; this.width = width; this.height = height;
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }
}
