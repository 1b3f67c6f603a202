// Stand-in for the Unity engine's physics: box and sphere colliders, raycasts against them, a
// Rigidbody that AddForce moves (no gravity, no collision response) and OnTriggerEnter on overlap.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        internal abstract float Raycast(Ray ray);
        internal abstract Vector3 ClosestPoint(Vector3 point);
        internal abstract Vector3 Center { get; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override Vector3 Center => transform.TransformPoint(center);

        /// <summary>Slab test in the collider's own space; the distance is along the world ray.</summary>
        internal override float Raycast(Ray ray)
        {
            Vector3 o = transform.InverseTransformPoint(ray.origin);
            Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - o;
            float near = 0, far = float.PositiveInfinity;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z };
            float[] lo = { center.x - size.x / 2, center.y - size.y / 2, center.z - size.z / 2 };
            float[] hi = { center.x + size.x / 2, center.y + size.y / 2, center.z + size.z / 2 };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ds[i]) < 1e-9f)
                {
                    if (os[i] < lo[i] - 1e-5f || os[i] > hi[i] + 1e-5f) return -1;
                    continue;
                }
                float t1 = (lo[i] - os[i]) / ds[i], t2 = (hi[i] - os[i]) / ds[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
                if (near > far + 1e-6f) return -1;
            }
            return near;
        }

        internal override Vector3 ClosestPoint(Vector3 point)
        {
            Vector3 p = transform.InverseTransformPoint(point);
            var clamped = new Vector3(
                Mathf.Clamp(p.x, center.x - size.x / 2, center.x + size.x / 2),
                Mathf.Clamp(p.y, center.y - size.y / 2, center.y + size.y / 2),
                Mathf.Clamp(p.z, center.z - size.z / 2, center.z + size.z / 2));
            return transform.TransformPoint(clamped);
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        internal override Vector3 Center => transform.TransformPoint(center);
        internal float WorldRadius { get { var s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); } }

        internal override float Raycast(Ray ray)
        {
            Vector3 m = ray.origin - Center;
            float b = Vector3.Dot(m, ray.direction), c = Vector3.Dot(m, m) - WorldRadius * WorldRadius;
            if (c > 0 && b > 0) return -1;
            float disc = b * b - c;
            return disc < 0 ? -1 : Math.Max(0, -b - (float)Math.Sqrt(disc));
        }

        internal override Vector3 ClosestPoint(Vector3 point)
        {
            Vector3 d = point - Center;
            return d.magnitude <= WorldRadius ? point : Center + d.normalized * WorldRadius;
        }
    }

    public class Rigidbody : Component
    {
        public float mass = 1;
        public Vector3 velocity;
        [NonSerialized] Vector3 force;

        public void AddForce(Vector3 f) => force += f;

        /// <summary>
        /// Only the accumulated force and the velocity move the body here, with no gravity and no
        /// collision response, unlike Unity, where a Rigidbody falls under gravity by default and
        /// is pushed out of other colliders.
        /// </summary>
        internal void Step(float dt)
        {
            velocity += force / mass * dt;
            force = Vector3.zero;
            transform.position += velocity * dt;
        }
    }

    public static class Physics
    {
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static List<Collider> Colliders() =>
            Engine.objects.Where(g => g.Live).SelectMany(g => g.GetComponents<Collider>()).Where(c => c.enabled).ToList();

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity) =>
            Raycast(new Ray(origin, direction), out _, maxDistance);

        /// <summary>Nearest hit first, against the enabled colliders of active objects.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = float.PositiveInfinity)
        {
            hit = default;
            float best = float.PositiveInfinity;
            foreach (var c in Colliders())
            {
                // A ray that starts inside a collider hits it here at distance 0, unlike Unity,
                // whose raycasts do not detect colliders that contain the ray's origin.
                float t = c.Raycast(ray);
                if (t >= 0 && t <= maxDistance && t < best)
                {
                    best = t;
                    hit = new RaycastHit { collider = c, distance = t, point = ray.GetPoint(t) };
                }
            }
            return hit.collider != null;
        }

        /// <summary>Moves the bodies, then sends OnTriggerEnter to both sides of each new overlap with a trigger.</summary>
        internal static void Step(float dt)
        {
            foreach (var body in Engine.objects.Where(g => g.Live).SelectMany(g => g.GetComponents<Rigidbody>()).ToList()) body.Step(dt);
            var colliders = Colliders();
            var now = new HashSet<(Collider, Collider)>();
            // Only OnTriggerEnter is sent, and only for a Rigidbody's collider meeting a trigger;
            // Unity also sends OnTriggerStay and OnTriggerExit.
            foreach (var a in colliders.Where(c => c.GetComponentInParent<Rigidbody>() != null))
                foreach (var b in colliders.Where(c => c.isTrigger && c != a && c.gameObject != a.gameObject))
                {
                    if (!Overlap(a, b)) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    Notify(a.gameObject, b);
                    Notify(b.gameObject, a);
                }
            touching.Clear();
            touching.UnionWith(now);
        }

        static bool Overlap(Collider a, Collider b)
        {
            if (a is SphereCollider s) return (b.ClosestPoint(s.Center) - s.Center).magnitude <= s.WorldRadius;
            if (b is SphereCollider t) return (a.ClosestPoint(t.Center) - t.Center).magnitude <= t.WorldRadius;
            return (a.ClosestPoint(b.Center) - b.ClosestPoint(a.Center)).magnitude < 1e-4f;
        }

        static void Notify(GameObject go, Collider other)
        {
            foreach (var m in go.GetComponents<MonoBehaviour>()) if (m.enabled && go.Live) Engine.Send(m, "OnTriggerEnter", other);
        }
    }
}
