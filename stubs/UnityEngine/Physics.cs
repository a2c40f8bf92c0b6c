// A stand-in for the engine's physics: every collider is a sphere, rigidbodies move by velocity and
// gravity each fixed step, casts and overlaps test those spheres, and pairs that start or stop
// touching get the trigger/collision messages.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Only Force and Impulse exist here; Unity's ForceMode also has Acceleration and
    /// VelocityChange.
    /// </summary>
    public enum ForceMode { Force = 0, Impulse = 1 }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };

        static readonly Dictionary<string, int> layers = new Dictionary<string, int>
            { { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 } };
        static int userLayers;

        // Built-in names, then user layers numbered from 8 in the order they are first named.
        public static int NameToLayer(string name)
        {
            // A name that is not known yet gets the next free number from 8 here, unlike Unity,
            // which returns -1 for a layer name that is not defined.
            if (!layers.TryGetValue(name, out int layer)) layers[name] = layer = 8 + userLayers++;
            return layer;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        // The Rigidbody on this object or the nearest parent that has one.
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody r = t.GetComponent<Rigidbody>();
                    if (r != null) return r;
                }
                return null;
            }
        }

        internal virtual Vector3 localCenter => Vector3.zero;
        internal virtual float localRadius => 0f;
        internal Vector3 worldCenter => transform.TransformPoint(localCenter);
        internal float worldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return localRadius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            }
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        internal override Vector3 localCenter => center;
        internal override float localRadius => radius;
    }

    public class CharacterController : Collider
    {
        internal override float localRadius => 0.5f;
        float fall;

        // Moves by speed each second; with nothing under it that holds it up, it falls under gravity.
        public void SimpleMove(Vector3 speed)
        {
            // Unlike Unity's SimpleMove, which ignores the y of speed and stops at colliders, this
            // one keeps speed.y and moves straight through anything in the way.
            fall = Physics.HeldUp(this) ? 0 : fall + Physics.gravity.y * Time.deltaTime;
            transform.position += (speed + new Vector3(0, fall, 0)) * Time.deltaTime;
        }
    }

    // The sphere around the mesh's bounds (the object's MeshFilter mesh when none is set).
    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;

        internal override Vector3 localCenter { get { Bounds(out Vector3 min, out Vector3 max); return (min + max) * 0.5f; } }
        internal override float localRadius { get { Bounds(out Vector3 min, out Vector3 max); return (max - min).magnitude * 0.5f; } }

        void Bounds(out Vector3 min, out Vector3 max)
        {
            min = max = Vector3.zero;
            Mesh m = sharedMesh;
            MeshFilter f = GetComponent<MeshFilter>();
            if (m == null && f != null) m = f.sharedMesh;
            if (m == null || m.vertices == null || m.vertices.Length == 0) return;
            Vector3[] v = m.vertices;
            min = max = v[0];
            foreach (Vector3 p in v)
            {
                min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
                max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
            }
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;
        public bool useGravity = true;
        public bool isKinematic;
        Vector3 force;

        public void AddForce(Vector3 f, ForceMode mode = ForceMode.Force)
        {
            if (mode == ForceMode.Impulse) velocity += f / mass;
            else force += f;
        }

        /// <summary>
        /// The position is ignored, so a force applied off the center gives no spin, unlike Unity,
        /// which also adds torque.
        /// </summary>
        public void AddForceAtPosition(Vector3 f, Vector3 position, ForceMode mode = ForceMode.Force) => AddForce(f, mode);

        internal void Move(float dt)
        {
            if (!isKinematic)
            {
                velocity += (force / mass + (useGravity ? Physics.gravity : Vector3.zero)) * dt;
                transform.position += velocity * dt;
            }
            force = Vector3.zero;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;
        /// <summary>
        /// Gives the collider's own transform even when the rigidbody sits on a parent; Unity's
        /// gives the rigidbody's transform when there is one.
        /// </summary>
        public Transform transform => collider != null ? collider.transform : null;
        public Rigidbody rigidbody => collider != null ? collider.attachedRigidbody : null;
    }

    // Describes the other side of a collision.
    public class Collision
    {
        public Collider collider;
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
        public Rigidbody rigidbody => collider.attachedRigidbody;
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~4;
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        // Pairs compare in either order, by reference.
        class PairEq : IEqualityComparer<(Collider a, Collider b)>
        {
            public bool Equals((Collider a, Collider b) p, (Collider a, Collider b) q) =>
                ReferenceEquals(p.a, q.a) && ReferenceEquals(p.b, q.b) || ReferenceEquals(p.a, q.b) && ReferenceEquals(p.b, q.a);
            public int GetHashCode((Collider a, Collider b) p) => RuntimeHelpers.GetHashCode(p.a) ^ RuntimeHelpers.GetHashCode(p.b);
        }

        static readonly HashSet<(Collider, Collider)> ignoredPairs = new HashSet<(Collider, Collider)>(new PairEq());
        static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>(new PairEq());

        internal static void Reset() { ignoredPairs.Clear(); ignoredLayers.Clear(); touching.Clear(); }

        public static void IgnoreCollision(Collider a, Collider b, bool ignore = true)
        {
            if (ignore) ignoredPairs.Add((a, b)); else ignoredPairs.Remove((a, b));
        }

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (ignore) { ignoredLayers.Add((layer1, layer2)); ignoredLayers.Add((layer2, layer1)); }
            else { ignoredLayers.Remove((layer1, layer2)); ignoredLayers.Remove((layer2, layer1)); }
        }

        static bool Ignored(Collider a, Collider b) =>
            ignoredPairs.Contains((a, b)) || ignoredLayers.Contains((a.gameObject.layer, b.gameObject.layer));

        // Enabled colliders on active scene objects whose layer is in the mask.
        static IEnumerable<Collider> Colliders(int mask) =>
            World.Active().Where(g => (mask & (1 << g.layer)) != 0)
                .SelectMany(g => g.GetComponents<Collider>()).Where(c => c.enabled);

        // Whether a solid collider that c does not ignore touches it from below.
        internal static bool HeldUp(Collider c) =>
            Colliders(~0).Any(o => o.gameObject != c.gameObject && !o.isTrigger && !Ignored(c, o) && o.worldCenter.y < c.worldCenter.y
                && (o.worldCenter - c.worldCenter).magnitude <= o.worldRadius + c.worldRadius);

        // Every hit of a sphere of radius r swept from origin along direction, nearest first;
        // a collider the sweep starts inside is not hit.
        static List<RaycastHit> Cast(Vector3 origin, Vector3 direction, float r, float maxDistance, int mask)
        {
            Vector3 d = direction.normalized;
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Collider c in Colliders(mask))
            {
                Vector3 center = c.worldCenter;
                float cr = c.worldRadius, R = cr + r;
                Vector3 m = origin - center;
                float b = Vector3.Dot(m, d), cc = Vector3.Dot(m, m) - R * R;
                if (cc < 0 || b > 0 || b * b - cc < 0) continue;
                float t = -b - (float)Math.Sqrt(b * b - cc);
                if (t > maxDistance) continue;
                Vector3 normal = (origin + d * t - center).normalized;
                hits.Add(new RaycastHit { point = center + normal * cr, normal = normal, distance = t, collider = c });
            }
            return hits.OrderBy(h => h.distance).ToList();
        }

        static bool First(List<RaycastHit> hits, out RaycastHit hit)
        {
            hit = hits.FirstOrDefault();
            return hits.Count > 0;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) =>
            Cast(origin, direction, 0, maxDistance, layerMask).Count > 0;

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) =>
            First(Cast(origin, direction, 0, maxDistance, layerMask), out hit);

        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) =>
            First(Cast(ray.origin, ray.direction, 0, maxDistance, layerMask), out hit);

        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hit, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) =>
            First(Cast(origin, direction, radius, maxDistance, layerMask), out hit);

        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) =>
            Cast(origin, direction, radius, maxDistance, layerMask).ToArray();

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = ~0) =>
            Colliders(layerMask).Where(c => (c.worldCenter - position).magnitude <= c.worldRadius + radius).ToArray();

        // Sends a message to the collider's object and to its rigidbody's object if that is another one.
        static void Send(Collider c, string message, object arg)
        {
            c.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
            Rigidbody r = c.attachedRigidbody;
            if (r != null && r.gameObject != c.gameObject) r.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
        }

        // One fixed step: move the rigidbodies, then tell pairs that start or stop touching.
        internal static void Step()
        {
            foreach (GameObject g in World.Active())
                foreach (Rigidbody r in g.GetComponents<Rigidbody>()) r.Move(Time.deltaTime);

            var all = Colliders(~0).Select(c => (c, center: c.worldCenter, radius: c.worldRadius)).ToList();
            var now = new HashSet<(Collider, Collider)>(new PairEq());
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i].c, b = all[j].c;
                    // Any two colliders get messages here, unlike Unity, which sends them only
                    // when one side of the pair has a rigidbody (or a character controller).
                    if (a.gameObject == b.gameObject || Ignored(a, b)) continue;
                    if ((all[i].center - all[j].center).magnitude > all[i].radius + all[j].radius) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    if (a.isTrigger || b.isTrigger) { Send(a, "OnTriggerEnter", b); Send(b, "OnTriggerEnter", a); }
                    else { Send(a, "OnCollisionEnter", new Collision { collider = b }); Send(b, "OnCollisionEnter", new Collision { collider = a }); }
                }

            // A pair that stopped touching while both take part gets the exit; one that left the scene drops silently.
            HashSet<Collider> present = new HashSet<Collider>(all.Select(x => x.c), ReferenceEqualityComparer.Instance);
            // Collision pairs never get OnCollisionExit and no pair ever gets a Stay message,
            // unlike Unity, which sends both.
            foreach (var (a, b) in touching)
                if (!now.Contains((a, b)) && present.Contains(a) && present.Contains(b) && !Ignored(a, b) && (a.isTrigger || b.isTrigger))
                {
                    Send(a, "OnTriggerExit", b);
                    Send(b, "OnTriggerExit", a);
                }
            touching = now;
        }
    }
}
