// Stand-in for the Unity engine (not Unity): plain physics. Colliders are world-aligned boxes or
// spheres; overlaps give the trigger and collision messages on each fixed step; Raycast and
// OverlapSphere test against them; CharacterController.Move slides out of solid colliders.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Contacts are found from overlapping world-aligned bounds and never change a velocity:
    /// Physics.Step moves the non-kinematic rigidbodies by velocity and gravity, pairs live
    /// colliders sorted by their lowest x, and sends each message by comparing those pairs with the
    /// last step's.
    /// </summary>
    public struct Bounds
    {
        public Vector3 center, extents;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }
        public Vector3 size => extents * 2f;
        public Vector3 min => center - extents;
        public Vector3 max => center + extents;
        public bool Contains(Vector3 p) => p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z;
        public Vector3 ClosestPoint(Vector3 p) => Vector3.Min(Vector3.Max(p, min), max);
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
        public Vector3 GetPoint(float d) => origin + direction * d;
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
    }

    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }
    [Flags] public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    public class Collider : Component
    {
        bool enabledField = true;
        public bool enabled { get => enabledField; set => enabledField = value; }
        public bool isTrigger;
        public Vector3 center;
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
        internal virtual bool IsSphere => false;
        internal virtual float WorldRadius => 0f;
        internal virtual Vector3 LocalSize => Vector3.one;
        public Bounds bounds
        {
            get
            {
                Vector3 c = transform.TransformPoint(center);
                if (IsSphere) return new Bounds(c, Vector3.one * WorldRadius * 2f);
                Vector3 s = Vector3.Scale(transform.lossyScale, LocalSize);
                return new Bounds(c, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
            }
        }
        public Vector3 ClosestPoint(Vector3 p) => IsSphere ? ClosestOnSphere(p) : bounds.ClosestPoint(p);
        Vector3 ClosestOnSphere(Vector3 p)
        {
            Vector3 c = bounds.center, d = p - c;
            return d.magnitude <= WorldRadius ? p : c + d.normalized * WorldRadius;
        }
        internal bool Live => !destroyed && enabledField && gameObject != null && !gameObject.isAsset && gameObject.activeInHierarchy;
    }
    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override Vector3 LocalSize => size;
    }
    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override bool IsSphere => true;
        internal override float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); } }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic, useGravity = true;
        bool sleeping;
        public void Sleep() { velocity = Vector3.zero; sleeping = true; }
        public void WakeUp() { sleeping = false; }
        public bool IsSleeping() => sleeping;
    }

    public class CharacterController : Collider
    {
        public float radius = 0.5f, height = 2f;
        public bool isGrounded { get; private set; }
        public Vector3 velocity { get; private set; }
        public CollisionFlags collisionFlags { get; private set; }
        /// <summary>
        /// Unity shapes a CharacterController as a capsule, but here it is a box of these sizes for
        /// overlaps, pushes and raycasts.
        /// </summary>
        internal override Vector3 LocalSize => new Vector3(radius * 2f, Math.Max(height, radius * 2f), radius * 2f);

        /// <summary>Moves by the motion given, in steps no longer than its own half size (so it does not
        /// pass through thin colliders), sliding out of every solid collider it overlaps after each step;
        /// a push upwards makes it grounded. OnControllerColliderHit goes to this object's scripts.</summary>
        public CollisionFlags Move(Vector3 motion)
        {
            Vector3 start = transform.position;
            CollisionFlags flags = CollisionFlags.None;
            var hits = new List<ControllerColliderHit>();
            var solids = Physics.AllColliders().Where(o => o != this && !o.isTrigger && !o.transform.IsChildOf(transform)).ToList();
            Vector3 half = bounds.extents;
            int steps = Math.Max(1, (int)Math.Ceiling(motion.magnitude / Math.Max(0.05f, Math.Min(half.x, Math.Min(half.y, half.z)))));
            for (int step = 0; step < steps; step++)
            {
                transform.position += motion / steps;
                foreach (var other in solids)
                {
                    Bounds me = bounds, b = other.bounds;
                    if (!Physics.Overlap(this, other)) continue;
                    // push out along the axis of least penetration
                    Vector3 d = me.center - b.center;
                    float px = me.extents.x + b.extents.x - Math.Abs(d.x);
                    float py = me.extents.y + b.extents.y - Math.Abs(d.y);
                    float pz = me.extents.z + b.extents.z - Math.Abs(d.z);
                    Vector3 push, normal;
                    if (py <= px && py <= pz) { normal = new Vector3(0, d.y >= 0 ? 1 : -1, 0); push = normal * py; flags |= d.y >= 0 ? CollisionFlags.Below : CollisionFlags.Above; }
                    else if (px <= pz) { normal = new Vector3(d.x >= 0 ? 1 : -1, 0, 0); push = normal * px; flags |= CollisionFlags.Sides; }
                    else { normal = new Vector3(0, 0, d.z >= 0 ? 1 : -1); push = normal * pz; flags |= CollisionFlags.Sides; }
                    transform.position += push;
                    hits.RemoveAll(h => h.collider == other);
                    hits.Add(new ControllerColliderHit { controller = this, collider = other, normal = normal, moveDirection = motion.normalized, moveLength = motion.magnitude, point = other.ClosestPoint(me.center) });
                }
            }
            isGrounded = (flags & CollisionFlags.Below) != 0;
            collisionFlags = flags;
            float dt = Time.deltaTime;
            velocity = dt > 0f ? (transform.position - start) / dt : Vector3.zero;
            foreach (var h in hits) EngineLoop.SendAll(gameObject, "OnControllerColliderHit", h);
            return flags;
        }
    }

    public class ControllerColliderHit
    {
        public CharacterController controller { get; internal set; }
        public Collider collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
        public Rigidbody rigidbody => collider.attachedRigidbody;
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public Vector3 moveDirection { get; internal set; }
        public float moveLength { get; internal set; }
    }

    public struct ContactPoint
    {
        public Vector3 point, normal;
        public Collider thisCollider, otherCollider;
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
        public Rigidbody rigidbody => collider.attachedRigidbody;
        public ContactPoint[] contacts { get; internal set; } = new ContactPoint[0];
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public float distance { get; internal set; }
        public Collider collider { get; internal set; }
        public Transform transform => collider?.transform;
        public Rigidbody rigidbody => collider?.attachedRigidbody;
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public const int AllLayers = ~0;
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        public static bool queriesHitTriggers = true;
        static readonly HashSet<(Collider, Collider)> triggerPairs = new HashSet<(Collider, Collider)>();
        static readonly HashSet<(Collider, Collider)> collisionPairs = new HashSet<(Collider, Collider)>();

        internal static void ClearContacts() { triggerPairs.Clear(); collisionPairs.Clear(); }
        internal static List<Collider> AllColliders() =>
            EngineLoop.SceneObjects().SelectMany(g => g.components).OfType<Collider>().Where(c => c.Live).ToList();

        internal static bool Overlap(Collider a, Collider b)
        {
            Bounds ba = a.bounds, bb = b.bounds;
            if (a.IsSphere && b.IsSphere) return (ba.center - bb.center).magnitude <= a.WorldRadius + b.WorldRadius;
            if (a.IsSphere) return (bb.ClosestPoint(ba.center) - ba.center).magnitude <= a.WorldRadius;
            if (b.IsSphere) return (ba.ClosestPoint(bb.center) - bb.center).magnitude <= b.WorldRadius;
            return Math.Abs(ba.center.x - bb.center.x) <= ba.extents.x + bb.extents.x
                && Math.Abs(ba.center.y - bb.center.y) <= ba.extents.y + bb.extents.y
                && Math.Abs(ba.center.z - bb.center.z) <= ba.extents.z + bb.extents.z;
        }

        /// <summary>One physics step: finds overlapping pairs and sends OnTriggerEnter/Stay/Exit and OnCollisionEnter.</summary>
        internal static void Step()
        {
            foreach (var rb in EngineLoop.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Rigidbody>().ToList())
            {
                // The sleeping flag is never checked, so a sleeping body still falls and moves,
                // unlike Unity, where it stays still until woken.
                if (rb.destroyed || rb.isKinematic) continue;
                if (rb.useGravity) rb.velocity += gravity * Time.fixedDeltaTime;
                rb.transform.position += rb.velocity * Time.fixedDeltaTime;
            }
            var cols = AllColliders().Select(c => (c, b: c.bounds)).OrderBy(x => x.b.min.x).ToList();
            var nowTrig = new HashSet<(Collider, Collider)>();
            var nowCol = new HashSet<(Collider, Collider)>();
            var particleContacts = new List<(Collider, Collider)>();
            for (int i = 0; i < cols.Count; i++)
            {
                for (int j = i + 1; j < cols.Count && cols[j].b.min.x <= cols[i].b.max.x; j++)
                {
                    Collider a = cols[i].c, b = cols[j].c;
                    if (a.gameObject == b.gameObject || !Overlap(a, b)) continue;
                    var key = a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a);
                    if (Colliding(a) != null || Colliding(b) != null) particleContacts.Add(key);
                    // Any overlap with a trigger counts here, even with no Rigidbody on either
                    // side, whereas Unity needs a Rigidbody or CharacterController on one of them.
                    if (a.isTrigger || b.isTrigger) nowTrig.Add(key);
                    else if ((a.attachedRigidbody != null || b.attachedRigidbody != null) && !(a is CharacterController) && !(b is CharacterController)) nowCol.Add(key);
                }
            }
            foreach (var p in triggerPairs.Where(p => !nowTrig.Contains(p)).ToList())
                if (p.Item1.Live && p.Item2.Live) Both(p, "OnTriggerExit", false);
            foreach (var p in nowTrig) Both(p, triggerPairs.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter", false);
            // Only OnCollisionEnter is sent, with no OnCollisionStay or OnCollisionExit as in
            // Unity, and solid bodies are never pushed apart, so they pass through each other.
            foreach (var p in nowCol) if (!collisionPairs.Contains(p)) Both(p, "OnCollisionEnter", true);
            foreach (var (a, b) in particleContacts) { ParticleHit(a, b); ParticleHit(b, a); }
            triggerPairs.Clear(); triggerPairs.UnionWith(nowTrig);
            collisionPairs.Clear(); collisionPairs.UnionWith(nowCol);
        }
        static ParticleSystem Colliding(Collider c) { var ps = c.GetComponent<ParticleSystem>(); return ps != null && ps.collision.enabled ? ps : null; }
        /// <summary>A particle system's collider touching another: OnParticleCollision goes to both sides, each given the other object, on every step they touch.</summary>
        static void ParticleHit(Collider system, Collider other)
        {
            var ps = Colliding(system);
            if (ps == null || !system.Live || !other.Live) return;
            Vector3 at = other.ClosestPoint(system.bounds.center);
            ParticlePhysicsExtensions.Current[(ps, other.gameObject)] = new ParticleCollisionEvent { intersection = at, normal = (system.bounds.center - at).normalized, colliderComponent = other };
            EngineLoop.SendAll(system.gameObject, "OnParticleCollision", other.gameObject);
            EngineLoop.SendAll(other.gameObject, "OnParticleCollision", system.gameObject);
            ParticlePhysicsExtensions.Current.Remove((ps, other.gameObject));
        }
        static void Both((Collider a, Collider b) p, string message, bool collision)
        {
            Deliver(p.a, p.b, message, collision);
            Deliver(p.b, p.a, message, collision);
        }
        static void Deliver(Collider self, Collider other, string message, bool collision)
        {
            if (!self.Live || !other.Live) return;
            // The contact normal is left at zero, where Unity gives the surface normal.
            object arg = collision ? new Collision { collider = other, contacts = new[] { new ContactPoint { point = other.ClosestPoint(self.bounds.center), thisCollider = self, otherCollider = other } } } : other;
            EngineLoop.SendAll(self.gameObject, message, arg);
            var rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != self.gameObject) EngineLoop.SendAll(rb.gameObject, message, arg);
        }

        static bool InMask(Collider c, int mask) => (mask & (1 << c.gameObject.layer)) != 0;
        static bool Hits(Collider c, QueryTriggerInteraction q) => !c.isTrigger || q == QueryTriggerInteraction.Collide || (q == QueryTriggerInteraction.UseGlobal && queriesHitTriggers);

        internal static bool RayTest(Collider c, Vector3 origin, Vector3 dir, float maxDistance, out RaycastHit hit)
        {
            hit = default;
            dir = dir.normalized;
            if (dir.sqrMagnitude < 1e-10f) return false;
            Bounds b = c.bounds;
            float t; Vector3 normal;
            if (c.IsSphere)
            {
                Vector3 oc = origin - b.center;
                float r = c.WorldRadius, bq = Vector3.Dot(oc, dir), cq = oc.sqrMagnitude - r * r, disc = bq * bq - cq;
                if (disc < 0) return false;
                t = -bq - (float)Math.Sqrt(disc);
                if (t < 0) return false;   // as in Unity, a ray that starts inside a collider does not hit it
                normal = (origin + dir * t - b.center).normalized;
            }
            else
            {
                float tmin = 0f, tmax = float.MaxValue; int axis = -1; float sign = 0;
                for (int i = 0; i < 3; i++)
                {
                    float o = origin[i], d = dir[i], lo = b.min[i], hi = b.max[i];
                    if (Math.Abs(d) < 1e-8f) { if (o < lo || o > hi) return false; continue; }
                    float t1 = (lo - o) / d, t2 = (hi - o) / d, s = -1f;
                    if (t1 > t2) { (t1, t2) = (t2, t1); s = 1f; }
                    if (t1 > tmin) { tmin = t1; axis = i; sign = s; }
                    tmax = Math.Min(tmax, t2);
                    if (tmin > tmax) return false;
                }
                if (axis < 0) return false;
                t = tmin;
                normal = Vector3.zero;
                if (axis >= 0) normal[axis] = sign;
            }
            if (t > maxDistance) return false;
            hit = new RaycastHit { point = origin + dir * t, normal = normal, distance = t, collider = c };
            return true;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction) => Raycast(origin, direction, out _, float.PositiveInfinity, DefaultRaycastLayers);
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) => Raycast(origin, direction, out _, maxDistance, DefaultRaycastLayers);
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) => Raycast(origin, direction, out _, maxDistance, layerMask);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) => Raycast(origin, direction, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) => Raycast(origin, direction, out hitInfo, maxDistance, DefaultRaycastLayers);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray.origin, ray.direction, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) => Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, DefaultRaycastLayers);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) => Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
        {
            hitInfo = default;
            bool found = false;
            foreach (var c in AllColliders())
            {
                if (!InMask(c, layerMask) || !Hits(c, q)) continue;
                if (RayTest(c, origin, direction, maxDistance, out var h) && (!found || h.distance < hitInfo.distance)) { hitInfo = h; found = true; }
            }
            return found;
        }
        public static Collider[] OverlapSphere(Vector3 position, float radius) => OverlapSphere(position, radius, AllLayers);
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal) =>
            AllColliders().Where(c => InMask(c, layerMask) && Hits(c, q) && (c.ClosestPoint(position) - position).magnitude <= radius).ToArray();
    }
}
