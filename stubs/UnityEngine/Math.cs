// Stand-in for the engine's math types (Vector2, Vector3, Quaternion, Matrix4x4, Mathf, Random, Color, Rect, Ray).
// Left-handed: +X right, +Y up, +Z forward; angles in degrees.
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public override string ToString() => ToString("F1");
        public string ToString(string f) => "(" + x.ToString(f, CultureInfo.InvariantCulture) + ", " + y.ToString(f, CultureInfo.InvariantCulture) + ")";
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 right => new Vector3(1, 0, 0);

        public float sqrMagnitude => x * x + y * y + z * z;
        public float magnitude => (float)Math.Sqrt(sqrMagnitude);
        public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }

        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
        public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { t = Mathf.Clamp01(t); return a + (b - a) * t; }
        // Turns the direction of a towards b and blends the lengths.
        public static Vector3 Slerp(Vector3 a, Vector3 b, float t)
        {
            t = Mathf.Clamp01(t);
            float la = a.magnitude, lb = b.magnitude;
            if (la < 1e-5f || lb < 1e-5f) return Lerp(a, b, t);
            Vector3 da = a / la, db = b / lb;
            float angle = (float)Math.Acos(Mathf.Clamp(Dot(da, db), -1, 1)) * Mathf.Rad2Deg;
            return Quaternion.AngleAxis(angle * t, Cross(da, db)) * da * Mathf.Lerp(la, lb, t);
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
        public static bool operator ==(Vector3 a, Vector3 b) => (a - b).sqrMagnitude < 1e-10f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override bool Equals(object o) => o is Vector3 v && x == v.x && y == v.y && z == v.z;
        public override int GetHashCode() => HashCode.Combine(x, y, z);
        public override string ToString() => ToString("F1");
        public string ToString(string f) => "(" + x.ToString(f, CultureInfo.InvariantCulture) + ", " + y.ToString(f, CultureInfo.InvariantCulture) + ", " + z.ToString(f, CultureInfo.InvariantCulture) + ")";
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);
        public override string ToString() => "(" + string.Join(", ", Array.ConvertAll(new[] { x, y, z, w }, v => v.ToString("F1", CultureInfo.InvariantCulture))) + ")";

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            float h = angle * Mathf.Deg2Rad / 2, s = (float)Math.Sin(h);
            axis = axis.normalized;
            return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(h));
        }
        // Z first, then X, then Y.
        public static Quaternion Euler(float x, float y, float z) => AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
        public static Quaternion Euler(Vector3 e) => Euler(e.x, e.y, e.z);

        public Vector3 eulerAngles
        {
            get
            {
                float r12 = 2 * (y * z - w * x), r10 = 2 * (x * y + w * z), r11 = 1 - 2 * (x * x + z * z);
                float r02 = 2 * (x * z + w * y), r22 = 1 - 2 * (x * x + y * y), r20 = 2 * (x * z - w * y), r00 = 1 - 2 * (y * y + z * z);
                float ax = (float)Math.Asin(Mathf.Clamp(-r12, -1, 1)), ay, az;
                if (Math.Abs(r12) < 0.99999f) { ay = (float)Math.Atan2(r02, r22); az = (float)Math.Atan2(r10, r11); }
                else { ay = (float)Math.Atan2(-r20, r00); az = 0; }
                return new Vector3(Wrap(ax * Mathf.Rad2Deg), Wrap(ay * Mathf.Rad2Deg), Wrap(az * Mathf.Rad2Deg));
            }
        }
        static float Wrap(float a) { a %= 360; if (a < 0) a += 360; return a >= 360 || a == 0 ? 0 : a; }

        public static Quaternion LookRotation(Vector3 forward) => LookRotation(forward, Vector3.up);
        public static Quaternion LookRotation(Vector3 forward, Vector3 up)
        {
            Vector3 f = forward.normalized, r = Vector3.Cross(up, f).normalized;
            if (f == Vector3.zero) return identity;
            if (r == Vector3.zero) // forward along up: turn +Z straight onto forward
            {
                Vector3 axis = Vector3.Cross(Vector3.forward, f);
                return AngleAxis((float)Math.Acos(Mathf.Clamp(f.z, -1, 1)) * Mathf.Rad2Deg, axis == Vector3.zero ? Vector3.up : axis);
            }
            Vector3 u = Vector3.Cross(f, r);
            float t = r.x + u.y + f.z, s;
            if (t > 0) { s = 0.5f / (float)Math.Sqrt(t + 1); return new Quaternion((u.z - f.y) * s, (f.x - r.z) * s, (r.y - u.x) * s, 0.25f / s); }
            if (r.x > u.y && r.x > f.z) { s = 2 * (float)Math.Sqrt(1 + r.x - u.y - f.z); return new Quaternion(0.25f * s, (u.x + r.y) / s, (f.x + r.z) / s, (u.z - f.y) / s); }
            if (u.y > f.z) { s = 2 * (float)Math.Sqrt(1 + u.y - r.x - f.z); return new Quaternion((u.x + r.y) / s, 0.25f * s, (f.y + u.z) / s, (f.x - r.z) / s); }
            s = 2 * (float)Math.Sqrt(1 + f.z - r.x - u.y);
            return new Quaternion((f.x + r.z) / s, (f.y + u.z) / s, 0.25f * s, (r.y - u.x) / s);
        }

        public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            t = Mathf.Clamp01(t);
            float d = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w, wa = 1 - t, wb = t;
            if (d < 0) { d = -d; b = new Quaternion(-b.x, -b.y, -b.z, -b.w); }
            if (d < 0.9995f)
            {
                float th = (float)Math.Acos(d), s = (float)Math.Sin(th);
                wa = (float)Math.Sin((1 - t) * th) / s; wb = (float)Math.Sin(t * th) / s;
            }
            Quaternion q = new Quaternion(wa * a.x + wb * b.x, wa * a.y + wb * b.y, wa * a.z + wb * b.z, wa * a.w + wb * b.w);
            float m = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
        }
        public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Vector3 u = new Vector3(q.x, q.y, q.z), t = Vector3.Cross(u, v) * 2;
            return v + t * q.w + Vector3.Cross(u, t);
        }
    }

    public struct Matrix4x4
    {
        [System.Runtime.CompilerServices.InlineArray(16)] struct Cells { float e; }
        Cells m;
        public float this[int row, int col] { get => m[row * 4 + col]; set => m[row * 4 + col] = value; }
        public static Matrix4x4 identity { get { var r = new Matrix4x4(); for (int i = 0; i < 4; i++) r[i, i] = 1; return r; } }

        public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
        {
            Vector3 c0 = q * Vector3.right * s.x, c1 = q * Vector3.up * s.y, c2 = q * Vector3.forward * s.z;
            var r = identity;
            r[0, 0] = c0.x; r[1, 0] = c0.y; r[2, 0] = c0.z;
            r[0, 1] = c1.x; r[1, 1] = c1.y; r[2, 1] = c1.z;
            r[0, 2] = c2.x; r[1, 2] = c2.y; r[2, 2] = c2.z;
            r[0, 3] = pos.x; r[1, 3] = pos.y; r[2, 3] = pos.z;
            return r;
        }
        float Row(int i, Vector3 v, float w) => this[i, 0] * v.x + this[i, 1] * v.y + this[i, 2] * v.z + this[i, 3] * w;
        public Vector3 MultiplyPoint3x4(Vector3 v) => new Vector3(Row(0, v, 1), Row(1, v, 1), Row(2, v, 1));
        public Vector3 MultiplyVector(Vector3 v) => new Vector3(Row(0, v, 0), Row(1, v, 0), Row(2, v, 0));
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI, Deg2Rad = PI / 180, Rad2Deg = 180 / PI, Infinity = float.PositiveInfinity;
        public static float Abs(float f) => Math.Abs(f);
        public static float Min(float a, float b) => a < b ? a : b;
        public static float Max(float a, float b) => a > b ? a : b;
        public static int Max(int a, int b) => a > b ? a : b;
        public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
        public static float Clamp01(float v) => Clamp(v, 0, 1);
        public static float Sin(float f) => (float)Math.Sin(f);
        public static float Cos(float f) => (float)Math.Cos(f);
        public static float Tan(float f) => (float)Math.Tan(f);
        public static float Sqrt(float f) => (float)Math.Sqrt(f);
        public static float Floor(float f) => (float)Math.Floor(f);
        public static float Sign(float f) => f >= 0 ? 1 : -1;
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
    }

    public static class Random
    {
        static System.Random rng = new System.Random();
        /// <summary>
        /// Setting the seed reseeds System.Random, so a given seed yields a different sequence than
        /// Unity's own generator does.
        /// </summary>
        public static int seed { set => rng = new System.Random(value); }
        /// <summary>
        /// Drawn from NextDouble, so it lies in [0, 1) before the cast to float, while Unity
        /// documents value as including 1.
        /// </summary>
        public static float value => (float)rng.NextDouble();
        public static int Range(int min, int max) => min + (int)(rng.NextDouble() * (max - min));
        /// <summary>
        /// The top of the range is likewise reached only through float rounding, while Unity's
        /// float Range includes max.
        /// </summary>
        public static float Range(float min, float max) => min + value * (max - min);
        public static Vector3 onUnitSphere { get { Vector3 v; do v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)); while (v.sqrMagnitude > 1 || v.sqrMagnitude < 1e-4f); return v.normalized; } }
        // Uniform over all rotations (Shoemake).
        public static Quaternion rotation
        {
            get
            {
                float u = value, a = 2 * Mathf.PI * value, b = 2 * Mathf.PI * value, p = Mathf.Sqrt(1 - u), q = Mathf.Sqrt(u);
                return new Quaternion(p * Mathf.Sin(a), p * Mathf.Cos(a), q * Mathf.Sin(b), q * Mathf.Cos(b));
            }
        }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public Color(float r, float g, float b) : this(r, g, b, 1) { }
        public static Color green => new Color(0, 1, 0);
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
        public float xMin => x;
        public float yMin => y;
        public float xMax => x + width;
        public float yMax => y + height;
        public bool Contains(Vector2 p) => p.x >= xMin && p.x < xMax && p.y >= yMin && p.y < yMax;
        public bool Contains(Vector3 p) => Contains((Vector2)p);
    }

    public struct Ray
    {
        public Vector3 origin;
        Vector3 dir;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; dir = direction.normalized; }
        public Vector3 direction { get => dir; set => dir = value.normalized; }
    }
}
