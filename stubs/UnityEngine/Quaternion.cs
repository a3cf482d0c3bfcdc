// Stand-in for the Unity engine (UnityEngine): plain replacement so the game's scripts run here.
using System;
using N = System.Numerics;

namespace UnityEngine
{
    // Same algebra as System.Numerics (Hamilton product; q * v rotates v); Unity's Euler order is Z, then X, then Y.
    public struct Quaternion : IEquatable<Quaternion>
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        internal Quaternion(N.Quaternion q) { x = q.X; y = q.Y; z = q.Z; w = q.W; }
        internal N.Quaternion Num => new N.Quaternion(x, y, z, w);
        /// <summary>
        /// Internal in this stub, whereas Unity's Quaternion.normalized is public.
        /// </summary>
        internal Quaternion normalized => new Quaternion(N.Quaternion.Normalize(Num));

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        public static Quaternion AngleAxis(float angle, Vector3 axis) => axis.sqrMagnitude < 1e-12f ? identity :
            new Quaternion(N.Quaternion.CreateFromAxisAngle(N.Vector3.Normalize(axis.Num), angle * Mathf.Deg2Rad));

        public static Quaternion Euler(float ex, float ey, float ez) =>
            AngleAxis(ey, Vector3.up) * AngleAxis(ex, Vector3.right) * AngleAxis(ez, Vector3.forward);
        public static Quaternion Euler(Vector3 e) => Euler(e.x, e.y, e.z);

        // Angles in 0..360 such that Euler(eulerAngles) is this rotation.
        public Vector3 eulerAngles
        {
            // Only a getter here; Unity's Quaternion.eulerAngles can also be set.
            get
            {
                N.Quaternion q = N.Quaternion.Normalize(Num);
                float qx = q.X, qy = q.Y, qz = q.Z, qw = q.W;
                // Entries of the rotation matrix R = Ry * Rx * Rz (column vectors).
                float r12 = 2 * (qy * qz - qw * qx);
                float ax = MathF.Asin(Math.Clamp(-r12, -1f, 1f)), ay, az = 0;
                if (MathF.Abs(r12) < 0.99999f)
                {
                    ay = MathF.Atan2(2 * (qx * qz + qw * qy), 1 - 2 * (qx * qx + qy * qy));
                    az = MathF.Atan2(2 * (qx * qy + qw * qz), 1 - 2 * (qx * qx + qz * qz));
                }
                else ay = MathF.Atan2(-2 * (qx * qz - qw * qy), 1 - 2 * (qy * qy + qz * qz));
                return new Vector3(Wrap(ax * Mathf.Rad2Deg), Wrap(ay * Mathf.Rad2Deg), Wrap(az * Mathf.Rad2Deg));
            }
        }

        static float Wrap(float a)
        {
            a %= 360f;
            if (a < 0) a += 360f;
            return a >= 360f ? a - 360f : a;
        }

        public static Quaternion LookRotation(Vector3 forward) => LookRotation(forward, Vector3.up);
        public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
        {
            // A zero forward gives identity silently here; Unity also returns identity, but it
            // logs that the look rotation viewing vector is zero.
            if (forward.sqrMagnitude < 1e-12f) return identity;
            Vector3 fz = forward.normalized;
            Vector3 rx = Vector3.Cross(upwards, fz);
            if (rx.sqrMagnitude < 1e-12f)
                rx = Vector3.Cross(MathF.Abs(fz.y) < 0.9f ? Vector3.up : Vector3.right, fz);
            rx = rx.normalized;
            Vector3 uy = Vector3.Cross(fz, rx);
            // System.Numerics matrices are row-vector: row i is the image of basis vector i.
            var m = new N.Matrix4x4(rx.x, rx.y, rx.z, 0, uy.x, uy.y, uy.z, 0, fz.x, fz.y, fz.z, 0, 0, 0, 0, 1);
            return new Quaternion(N.Quaternion.Normalize(N.Quaternion.CreateFromRotationMatrix(m)));
        }

        public static Quaternion Inverse(Quaternion q) => new Quaternion(N.Quaternion.Inverse(q.Num));
        public static Quaternion Slerp(Quaternion a, Quaternion b, float t) =>
            new Quaternion(N.Quaternion.Normalize(N.Quaternion.Slerp(a.Num, b.Num, Mathf.Clamp01(t))));
        public static Quaternion Lerp(Quaternion a, Quaternion b, float t) =>
            new Quaternion(N.Quaternion.Normalize(N.Quaternion.Lerp(a.Num, b.Num, Mathf.Clamp01(t))));
        public static float Angle(Quaternion a, Quaternion b)
        {
            float d = MathF.Min(MathF.Abs(N.Quaternion.Dot(a.Num, b.Num)), 1f);
            return d > 0.999999f ? 0 : MathF.Acos(d) * 2f * Mathf.Rad2Deg;
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.Num * b.Num);
        public static Vector3 operator *(Quaternion q, Vector3 v) => new Vector3(N.Vector3.Transform(v.Num, q.Num));
        public static bool operator ==(Quaternion a, Quaternion b) => N.Quaternion.Dot(a.Num, b.Num) > 0.999999f;
        public static bool operator !=(Quaternion a, Quaternion b) => !(a == b);

        public bool Equals(Quaternion o) => x == o.x && y == o.y && z == o.z && w == o.w;
        public override bool Equals(object o) => o is Quaternion q && Equals(q);
        public override int GetHashCode() => HashCode.Combine(x, y, z, w);
        public override string ToString() => $"({x:F5}, {y:F5}, {z:F5}, {w:F5})";
    }
}
