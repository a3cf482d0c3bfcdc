// Stand-in for the Unity engine (UnityEngine): plain replacement so the game's scripts run here.
using System;
using System.Collections.Generic;
using N = System.Numerics;

namespace UnityEngine
{
    // A world-space axis-aligned box.
    public struct Bounds
    {
        public Vector3 center, extents;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }
        public Vector3 min => center - extents;
        public Vector3 max => center + extents;
    }

    // Colliders have world bounds: their local box through the transform (a rotated box gives the
    // box around it).
    public abstract class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        internal abstract (Vector3 c, Vector3 e) LocalBox();   // centre and half size
        public virtual Bounds bounds
        {
            get
            {
                var (c, e) = LocalBox();
                N.Matrix4x4 m = transform.WorldMatrix;
                var lo = new N.Vector3(float.MaxValue);
                var hi = new N.Vector3(float.MinValue);
                for (int i = 0; i < 8; i++)
                {
                    var p = new N.Vector3(c.x + ((i & 1) == 0 ? -e.x : e.x), c.y + ((i & 2) == 0 ? -e.y : e.y), c.z + ((i & 4) == 0 ? -e.z : e.z));
                    p = N.Vector3.Transform(p, m);
                    lo = N.Vector3.Min(lo, p);
                    hi = N.Vector3.Max(hi, p);
                }
                return new Bounds(new Vector3((lo + hi) * 0.5f), new Vector3(hi - lo));
            }
        }
        internal bool Live => enabled && Alive(this) && gameObject.activeInHierarchy;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        internal override (Vector3, Vector3) LocalBox() => (center, size * 0.5f);
    }

    public class SphereCollider : Collider
    {
        internal override (Vector3, Vector3) LocalBox() => (Vector3.zero, Vector3.one * 0.5f);
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public int direction { get; set; } = 1;   // 0 X, 1 Y, 2 Z
        internal override (Vector3, Vector3) LocalBox()
        {
            Vector3 e = Vector3.one * radius;
            e[direction] = Mathf.Max(height * 0.5f, radius);
            return (center, e);
        }
    }

    // Only the built-in primitive meshes: a Quad is 1x1 in its local XY plane, a Plane 10x10 in XZ.
    public class MeshCollider : Collider
    {
        internal PrimitiveType m_Shape = PrimitiveType.Cube;
        internal override (Vector3, Vector3) LocalBox() => m_Shape switch
        {
            PrimitiveType.Quad => (Vector3.zero, new Vector3(0.5f, 0.5f, 0.0005f)),
            PrimitiveType.Plane => (Vector3.zero, new Vector3(5f, 0.0005f, 5f)),
            _ => (Vector3.zero, Vector3.one * 0.5f),
        };
    }

    [Flags]
    public enum CollisionFlags { None = 0, Below = 4 }

    // An upright capsule that moves by Move and stands on the non-trigger colliders of the Map layer.
    public class CharacterController : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public float slopeLimit { get; set; } = 45f;
        public float stepOffset { get; set; } = 0.3f;
        public float skinWidth { get; set; } = 0.08f;
        public bool isGrounded { get; private set; }

        internal override (Vector3, Vector3) LocalBox() => (center, new Vector3(radius, Mathf.Max(height * 0.5f, radius), radius));
        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.z));
                float h = Mathf.Max(height * Mathf.Abs(s.y) * 0.5f, r);
                return new Bounds(transform.TransformPoint(center), new Vector3(r, h, r) * 2f);
            }
        }

        // Moves by motion; if the foot ends up below the top of ground under it (within reach of
        // a step), it stands on that top instead.
        public CollisionFlags Move(Vector3 motion)
        {
            float footBefore = bounds.min.y;
            transform.position += motion;
            Bounds b = bounds;
            float foot = b.min.y, top = float.NegativeInfinity;
            int map = LayerMask.NameToLayer("Map");
            foreach (Collider c in Physics.LiveColliders())
            {
                if (c == this || c.isTrigger || c.gameObject.layer != map) continue;
                Bounds g = c.bounds;
                if (b.center.x < g.min.x || b.center.x > g.max.x || b.center.z < g.min.z || b.center.z > g.max.z) continue;
                if (g.max.y <= Mathf.Max(footBefore, foot) + stepOffset + 1e-4f && g.max.y >= foot - skinWidth - 1e-4f)
                    top = Mathf.Max(top, g.max.y);
            }
            isGrounded = top > float.NegativeInfinity && motion.y <= 0;
            if (top > float.NegativeInfinity && foot < top)
                transform.position += new Vector3(0, top - foot, 0);
            return isGrounded ? CollisionFlags.Below : CollisionFlags.None;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Collider collider { get; internal set; }
        public Transform transform => collider == null ? null : collider.transform;
    }

    public static class Physics
    {
        internal static List<Collider> LiveColliders()
        {
            var list = new List<Collider>();
            foreach (GameObject go in Engine.s_Objects)
                if (go.activeInHierarchy)
                    foreach (Component c in go.m_Components)
                        if (c is Collider col && col.Live) list.Add(col);
            return list;
        }

        // The nearest enabled collider on the masked layers along the ray (triggers too, as Unity's default).
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            Vector3 d = direction.normalized;
            if (d == Vector3.zero) return false;
            float best = float.PositiveInfinity;
            foreach (Collider c in LiveColliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (!Slab(origin, d, c.bounds, out float t) || t > maxDistance || t >= best) continue;
                best = t;
                hitInfo = new RaycastHit { collider = c, distance = t, point = origin + d * t };
            }
            return hitInfo.collider != null;
        }

        // Ray against a box; a ray that starts inside the box does not hit it (as in Unity).
        static bool Slab(Vector3 o, Vector3 d, Bounds b, out float tEnter)
        {
            tEnter = float.NegativeInfinity;
            float tExit = float.PositiveInfinity;
            Vector3 lo = b.min, hi = b.max;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) return false;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                tEnter = Math.Max(tEnter, Math.Min(t1, t2));
                tExit = Math.Min(tExit, Math.Max(t1, t2));
            }
            return tEnter >= 0 && tEnter <= tExit;
        }

        static HashSet<(Collider, Collider)> s_Touching = new HashSet<(Collider, Collider)>();

        // Once a frame: pairs of colliders on different objects, one of them a trigger, that begin
        // to overlap get OnTriggerEnter sent to both objects (each gets the other's collider).
        internal static void Contacts()
        {
            List<Collider> all = LiveColliders();
            var bounds = all.ConvertAll(c => c.bounds);
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    if ((!a.isTrigger && !b.isTrigger) || a.gameObject == b.gameObject || !Overlap(bounds[i], bounds[j])) continue;
                    now.Add(a.Id < b.Id ? (a, b) : (b, a));
                }
            var old = s_Touching;
            s_Touching = now;
            foreach (var (a, b) in now)
            {
                if (old.Contains((a, b))) continue;
                if (a.Live && b.Live) Engine.TriggerEnter(a, b);
                if (a.Live && b.Live) Engine.TriggerEnter(b, a);
            }
        }
        internal static void Reset() => s_Touching.Clear();

        // Strict overlap: boxes that only touch (a trigger resting on the ground) do not count.
        static bool Overlap(Bounds a, Bounds b) =>
            a.min.x < b.max.x && a.max.x > b.min.x && a.min.y < b.max.y && a.max.y > b.min.y && a.min.z < b.max.z && a.max.z > b.min.z;
    }

    public struct LayerMask
    {
        int m_Mask;
        public static implicit operator int(LayerMask m) => m.m_Mask;
        public static implicit operator LayerMask(int i) => new LayerMask { m_Mask = i };

        // Layer names come from ProjectSettings/TagManager.asset; an unknown name gives -1.
        public static int NameToLayer(string layerName) =>
            string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(TagManager.Layers, layerName);
        public static string LayerToName(int layer) => layer >= 0 && layer < 32 ? TagManager.Layers[layer] ?? "" : "";
        public static int GetMask(params string[] layerNames)
        {
            int m = 0;
            foreach (string n in layerNames) { int l = NameToLayer(n); if (l >= 0) m |= 1 << l; }
            return m;
        }
    }
}
