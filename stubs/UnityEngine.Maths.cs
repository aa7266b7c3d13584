// Plain .NET stand-in of UnityEngine's maths structs (Vector3, Quaternion, Color, LayerMask),
// backed by System.Numerics where handy. Not the real engine.
using System;
using System.Globalization;
using NQ = System.Numerics.Quaternion;
using NV = System.Numerics.Vector3;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero => new(0, 0, 0);
        public static Vector3 one => new(1, 1, 1);
        public static Vector3 forward => new(0, 0, 1);

        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

        public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);

        /// <summary>Approximate, like Unity: squared distance below 1e-9.</summary>
        public static bool operator ==(Vector3 a, Vector3 b)
        {
            var d = a - b;
            // The tolerance here is 1e-9 on the squared distance, while Unity's == compares
            // against 1e-10 (0.00001 squared), so this stub counts slightly farther vectors as
            // equal.
            return d.x * d.x + d.y * d.y + d.z * d.z < 1e-9f;
        }

        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override bool Equals(object other) => other is Vector3 v && x.Equals(v.x) && y.Equals(v.y) && z.Equals(v.z);
        public override int GetHashCode() => HashCode.Combine(x, y, z);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Quaternion identity => new(0, 0, 0, 1);

        NQ n => new(x, y, z, w);
        static Quaternion From(NQ q) => new(q.X, q.Y, q.Z, q.W);

        /// <summary>Degrees; rotates z around Z, then x around X, then y around Y (q = qY * qX * qZ).</summary>
        public static Quaternion Euler(float x, float y, float z)
        {
            const float r = MathF.PI / 180f;
            return From(NQ.CreateFromYawPitchRoll(y * r, x * r, z * r));
        }

        public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);

        /// <summary>The Euler angles of <see cref="Euler(float, float, float)"/>, each in [0, 360).</summary>
        public Vector3 eulerAngles
        {
            get
            {
                var q = NQ.Normalize(n);
                double x = q.X, y = q.Y, z = q.Z, w = q.W, m12 = 2 * (y * z - w * x), ey, ez = 0;
                if (Math.Abs(m12) < 0.999999)
                {
                    ey = Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
                    ez = Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
                }
                else ey = Math.Atan2(2 * (w * y - x * z), 1 - 2 * (y * y + z * z)); // gimbal lock: z folded into y
                return new Vector3(Deg(Math.Asin(Math.Clamp(-m12, -1, 1))), Deg(ey), Deg(ez));
            }
        }

        static float Deg(double radians)
        {
            var d = (float)((radians * 180 / Math.PI % 360 + 360) % 360);
            return d < 360 ? d : 0;
        }

        public static Quaternion Inverse(Quaternion q) => From(NQ.Inverse(q.n));
        public static Quaternion operator *(Quaternion a, Quaternion b) => From(a.n * b.n);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var r = NV.Transform(new NV(v.x, v.y, v.z), q.n);
            return new Vector3(r.X, r.Y, r.Z);
        }

        /// <summary>Approximate, q and -q being the same rotation.</summary>
        public static bool operator ==(Quaternion a, Quaternion b) => MathF.Abs(NQ.Dot(a.n, b.n)) > 1 - 1e-6f;
        public static bool operator !=(Quaternion a, Quaternion b) => !(a == b);
        public override bool Equals(object other) => other is Quaternion q && n.Equals(q.n);
        public override int GetHashCode() => n.GetHashCode();
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static Color white => new(1, 1, 1, 1);
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new() { value = value };
    }
}
