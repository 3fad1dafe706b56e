// Stand-in for UnityEngine physics (no Unity here): colliders as world bounding boxes, raycasts and sweeps against them, rigidbodies moved by their velocity, trigger and collision messages.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

    public enum QueryTriggerInteraction { UseGlobal = 0, Ignore = 1, Collide = 2 }

    [Flags]
    public enum CollisionFlags { None = 0, Sides = 1, CollidedSides = 1, Above = 2, CollidedAbove = 2, Below = 4, CollidedBelow = 4 }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
        FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }

    public abstract class Collider : Component
    {
        bool m_Enabled = true;

        protected Collider() { PhysicsWorld.Hook(); }

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public bool isTrigger { get; set; }

        public Rigidbody attachedRigidbody
        {
            get
            {
                if (go == null) return null;
                for (Transform t = transform; t != null; t = t.parentTransform)
                {
                    Rigidbody r = t.go.GetComponent<Rigidbody>();
                    if (r != null) return r;
                }
                return null;
            }
        }

        public Bounds bounds { get { return go == null ? new Bounds() : WorldBounds(); } }

        /// <summary>
        /// The point lies on the world bounding box, so for a sphere or capsule it can fall outside
        /// the shape, whereas Unity's ClosestPoint uses the collider's real shape.
        /// </summary>
        public Vector3 ClosestPoint(Vector3 position) { return bounds.ClosestPoint(position); }

        internal virtual Bounds WorldBounds() { return new Bounds(transform.position, Vector3.zero); }

        // The world box around a local box given by its centre and size.
        internal Bounds BoxBounds(Vector3 center, Vector3 size)
        {
            Transform t = transform;
            Vector3 h = size * 0.5f;
            Bounds b = new Bounds(t.TransformPoint(center - h), Vector3.zero);
            for (int i = 1; i < 8; i++)
                b.Encapsulate(t.TransformPoint(center + new Vector3((i & 1) != 0 ? h.x : -h.x, (i & 2) != 0 ? h.y : -h.y, (i & 4) != 0 ? h.z : -h.z)));
            return b;
        }

        internal static Vector3 CapsuleSize(float radius, float height, int direction)
        {
            Vector3 s = new Vector3(radius * 2f, radius * 2f, radius * 2f);
            if (direction >= 0 && direction < 3) s[direction] = Math.Max(height, radius * 2f);
            return s;
        }

        internal bool Usable { get { return m_Enabled && !destroyed && go != null && go.live && !go.destroyed && go.activeInHierarchy; } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        internal override Bounds WorldBounds() { return BoxBounds(center, size); }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        internal override Bounds WorldBounds()
        {
            Vector3 s = transform.lossyScale;
            float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            return new Bounds(transform.TransformPoint(center), new Vector3(r, r, r) * 2f);
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public int direction { get; set; } = 1;
        internal override Bounds WorldBounds() { return BoxBounds(center, CapsuleSize(radius, height, direction)); }
    }

    public class MeshCollider : Collider
    {
        // No meshes here: the collider is a box of this size around the object's origin, scaled by its transform.
        public Vector3 size = Vector3.one;
        public bool convex { get; set; }
        internal override Bounds WorldBounds() { return BoxBounds(Vector3.zero, size); }
    }

    public class CharacterController : Collider
    {
        float m_FallSpeed;

        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public float slopeLimit { get; set; } = 45f;
        public float stepOffset { get; set; } = 0.3f;
        public float skinWidth { get; set; } = 0.08f;
        public bool isGrounded { get; private set; }
        public Vector3 velocity { get; private set; }
        public CollisionFlags collisionFlags { get; private set; }

        internal override Bounds WorldBounds() { return BoxBounds(center, CapsuleSize(radius, height, 1)); }

        public CollisionFlags Move(Vector3 motion)
        {
            if (!Usable) return CollisionFlags.None;
            // The whole motion is applied with no sweep, so the controller passes through
            // colliders, and slopeLimit, stepOffset and contacts at the sides or top are never
            // checked; Unity's Move stops and slides the capsule at colliders and can also report
            // Sides and Above.
            transform.position += motion;
            velocity = Time.deltaTime > 0f ? motion / Time.deltaTime : Vector3.zero;
            // Grounded when a solid collider lies just below the capsule's foot.
            Bounds b = bounds;
            RaycastHit hit;
            isGrounded = motion.y <= 0f && PhysicsWorld.First(b.center, Vector3.down, b.extents.y + skinWidth + 0.01f,
                Physics.AllLayers, QueryTriggerInteraction.Ignore, this, out hit);
            collisionFlags = isGrounded ? CollisionFlags.Below : CollisionFlags.None;
            return collisionFlags;
        }

        public bool SimpleMove(Vector3 speed)
        {
            m_FallSpeed = isGrounded ? 0f : m_FallSpeed + Physics.gravity.y * Time.deltaTime;
            Move(new Vector3(speed.x, m_FallSpeed, speed.z) * Time.deltaTime);
            return isGrounded;
        }
    }

    public class Rigidbody : Component
    {
        public Rigidbody() { PhysicsWorld.Hook(); }

        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public RigidbodyConstraints constraints { get; set; }

        public bool freezeRotation
        {
            get { return (constraints & RigidbodyConstraints.FreezeRotation) == RigidbodyConstraints.FreezeRotation; }
            set { constraints = value ? constraints | RigidbodyConstraints.FreezeRotation : constraints & ~RigidbodyConstraints.FreezeRotation; }
        }

        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }

        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (isKinematic) return;
            float m = mass > 0f ? mass : 1f;
            // The velocity changes at once here, while Unity applies an added force at the next
            // physics step; a kinematic body ignores it in both.
            switch (mode)
            {
                case ForceMode.Force: velocity += force / m * Time.fixedDeltaTime; break;
                case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: velocity += force / m; break;
                default: velocity += force; break;
            }
        }

        internal void Step(float dt)
        {
            // Only gravity, a linear drag factor and the velocity move the body here: constraints,
            // angularVelocity and angularDrag are not applied, so a frozen axis still moves and
            // nothing rotates, unlike Unity. With drag 2 and dt 0.02 the velocity is scaled by
            // 0.96 each step.
            if (isKinematic || dt <= 0f) return;
            Vector3 v = velocity;
            if (useGravity) v += Physics.gravity * dt;
            if (drag > 0f) v *= Math.Max(0f, 1f - drag * dt);
            velocity = v;
            transform.position += v * dt;
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; set; }
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
        public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
    }

    public class Collision
    {
        internal Collider other;
        internal Rigidbody otherBody;

        public Collider collider { get { return other; } }
        public Rigidbody rigidbody { get { return otherBody; } }
        public GameObject gameObject { get { return otherBody != null ? otherBody.gameObject : other.gameObject; } }
        public Transform transform { get { return gameObject.transform; } }
        public Vector3 relativeVelocity { get; internal set; }
    }

    public struct LayerMask
    {
        /// <summary>
        /// Only the built-in layers 0 to 5 have names here, so LayerToName gives no name and
        /// NameToLayer gives -1 for any user layer, while Unity uses the names set in the project's
        /// tag and layer settings.
        /// </summary>
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

        public int value { get; set; }

        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int intVal) { return new LayerMask { value = intVal }; }

        public static string LayerToName(int layer) { return layer >= 0 && layer < names.Length ? names[layer] : ""; }

        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            return Array.IndexOf(names, layerName);
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames)
            {
                int l = NameToLayer(n);
                if (l >= 0) mask |= 1 << l;
            }
            return mask;
        }
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 4;
        public const int DefaultRaycastLayers = -5;
        public const int AllLayers = -1;

        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
        public static bool queriesHitTriggers { get; set; } = true;

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            RaycastHit hit;
            return PhysicsWorld.First(origin, direction, maxDistance, layerMask, queryTriggerInteraction, null, out hit);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return PhysicsWorld.First(origin, direction, maxDistance, layerMask, queryTriggerInteraction, null, out hitInfo);
        }

        public static bool Raycast(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Raycast(ray.origin, ray.direction, maxDistance, layerMask, queryTriggerInteraction);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            // The hits come sorted by distance here; Unity's RaycastAll gives them in no
            // guaranteed order.
            return PhysicsWorld.Cast(origin, direction, maxDistance, layerMask, queryTriggerInteraction, null, Vector3.zero, false).ToArray();
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return RaycastAll(ray.origin, ray.direction, maxDistance, layerMask, queryTriggerInteraction);
        }

        public static bool Linecast(Vector3 start, Vector3 end, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            RaycastHit hit;
            return Linecast(start, end, out hit, layerMask, queryTriggerInteraction);
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            Vector3 d = end - start;
            return PhysicsWorld.First(start, d, d.magnitude, layerMask, queryTriggerInteraction, null, out hitInfo);
        }

        // The capsule is swept as its bounding box: each collider's box is grown by the capsule's half extents and the centre is cast.
        public static RaycastHit[] CapsuleCastAll(Vector3 point1, Vector3 point2, float radius, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            Vector3 half = point2 - point1;
            Vector3 grow = new Vector3(Math.Abs(half.x), Math.Abs(half.y), Math.Abs(half.z)) * 0.5f + new Vector3(radius, radius, radius);
            return PhysicsWorld.Cast((point1 + point2) * 0.5f, direction, maxDistance, layerMask, queryTriggerInteraction, null, grow, true).ToArray();
        }
    }

    internal static class PhysicsWorld
    {
        struct Pair
        {
            public Collider a, b;
            public bool trigger;
        }

        sealed class PairComparer : IEqualityComparer<Pair>
        {
            public bool Equals(Pair x, Pair y)
            {
                return ReferenceEquals(x.a, y.a) && ReferenceEquals(x.b, y.b) || ReferenceEquals(x.a, y.b) && ReferenceEquals(x.b, y.a);
            }

            public int GetHashCode(Pair p) { return RuntimeHelpers.GetHashCode(p.a) ^ RuntimeHelpers.GetHashCode(p.b); }
        }

        static bool hooked;
        static List<Pair> overlaps = new List<Pair>();

        internal static void Hook()
        {
            if (hooked) return;
            hooked = true;
            Engine.PhysicsStep += Step;
            Engine.Reset += () => overlaps.Clear();
        }

        static bool Passes(Collider c, int layerMask, QueryTriggerInteraction q)
        {
            if (!c.Usable || (layerMask & (1 << c.gameObject.layer)) == 0) return false;
            if (c.isTrigger && (q == QueryTriggerInteraction.Ignore || q == QueryTriggerInteraction.UseGlobal && !Physics.queriesHitTriggers)) return false;
            return true;
        }

        // Slab test: the entry distance (negative when the origin is inside) and the axis entered through.
        static bool RayBox(Bounds b, Vector3 o, Vector3 d, out float tNear, out int axis)
        {
            Vector3 lo = b.min, hi = b.max;
            double near = double.NegativeInfinity, far = double.PositiveInfinity;
            tNear = 0f;
            axis = -1;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) return false;
                    continue;
                }
                double t1 = (lo[i] - o[i]) / (double)d[i], t2 = (hi[i] - o[i]) / (double)d[i];
                if (t1 > t2) { double tmp = t1; t1 = t2; t2 = tmp; }
                if (t1 > near) { near = t1; axis = i; }
                if (t2 < far) far = t2;
                if (near > far) return false;
            }
            if (far < 0) return false;
            tNear = axis < 0 ? float.NegativeInfinity : (float)near;
            return true;
        }

        internal static List<RaycastHit> Cast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask, QueryTriggerInteraction q, Collider ignore, Vector3 grow, bool sweep)
        {
            var hits = new List<RaycastHit>();
            if (direction.sqrMagnitude == 0f) return hits;
            Vector3 d = direction.normalized;
            foreach (Collider c in Engine.Live<Collider>())
            {
                if (ReferenceEquals(c, ignore) || !Passes(c, layerMask, q)) continue;
                Bounds box = c.bounds, grown = box;
                grown.extents += grow;
                float t;
                int axis;
                if (!RayBox(grown, origin, d, out t, out axis) || t > maxDistance) continue;
                RaycastHit h = new RaycastHit { collider = c };
                if (t < 0f)
                {
                    // A ray starting inside a collider does not hit it; a sweep starting inside reports it at distance 0.
                    if (!sweep) continue;
                    h.normal = -d;
                }
                else
                {
                    Vector3 n = Vector3.zero;
                    n[axis] = d[axis] > 0f ? -1f : 1f;
                    h.normal = n;
                    h.distance = t;
                    h.point = sweep ? box.ClosestPoint(origin + d * t) : origin + d * t;
                }
                hits.Add(h);
            }
            hits.Sort((x, y) => x.distance.CompareTo(y.distance));
            return hits;
        }

        internal static bool First(Vector3 origin, Vector3 direction, float maxDistance, int layerMask, QueryTriggerInteraction q, Collider ignore, out RaycastHit hit)
        {
            List<RaycastHit> hits = Cast(origin, direction, maxDistance, layerMask, q, ignore, Vector3.zero, false);
            hit = hits.Count > 0 ? hits[0] : new RaycastHit();
            return hits.Count > 0;
        }

        // The body a collider moves with: its rigidbody, or the character controller itself.
        static Component Body(Collider c)
        {
            Rigidbody r = c.attachedRigidbody;
            if (r != null) return r;
            return c is CharacterController ? c : null;
        }

        static Vector3 Velocity(Component body)
        {
            if (body is Rigidbody) return ((Rigidbody)body).velocity;
            if (body is CharacterController) return ((CharacterController)body).velocity;
            return Vector3.zero;
        }

        static bool Dynamic(Component body) { return body is Rigidbody && !((Rigidbody)body).isKinematic; }

        static void Step()
        {
            // The step length is Time.deltaTime, while Unity advances physics by
            // Time.fixedDeltaTime; overlaps here only raise messages and are never pushed apart,
            // so bodies move through each other, unlike Unity.
            float dt = Time.deltaTime;
            foreach (Rigidbody r in Engine.Live<Rigidbody>()) r.Step(dt);

            var all = new List<Collider>();
            foreach (Collider c in Engine.Live<Collider>()) if (c.Usable) all.Add(c);
            var boxes = new Dictionary<Collider, Bounds>(ReferenceEqualityComparer.Instance);
            var bodies = new Dictionary<Collider, Component>(ReferenceEqualityComparer.Instance);
            foreach (Collider c in all) { boxes[c] = c.bounds; bodies[c] = Body(c); }

            var cmp = new PairComparer();
            var next = new List<Pair>();
            var seen = new HashSet<Pair>(cmp);
            foreach (Collider c in all)
            {
                Component body = bodies[c];
                if (body == null) continue;
                foreach (Collider o in all)
                {
                    if (ReferenceEquals(o, c) || ReferenceEquals(bodies[o], body) || !boxes[c].Intersects(boxes[o])) continue;
                    Pair p = new Pair { a = c, b = o, trigger = c.isTrigger || o.isTrigger };
                    if (seen.Add(p)) next.Add(p);
                }
            }

            var old = new HashSet<Pair>(overlaps, cmp);
            List<Pair> ended = overlaps.FindAll(p => !seen.Contains(p));
            overlaps = next;

            foreach (Pair p in ended)
            {
                if (!p.trigger || !p.a.Usable || !p.b.Usable) continue;
                Send(p.a, "OnTriggerExit", p.b);
                Send(p.b, "OnTriggerExit", p.a);
            }
            // Only OnTriggerEnter, OnTriggerExit and OnCollisionEnter are sent here; Unity also
            // sends OnTriggerStay, OnCollisionStay and OnCollisionExit.
            foreach (Pair p in next)
            {
                if (old.Contains(p)) continue;
                if (p.trigger)
                {
                    Send(p.a, "OnTriggerEnter", p.b);
                    Send(p.b, "OnTriggerEnter", p.a);
                }
                else
                {
                    // As in Unity, collision messages need a body moved by the simulation (not kinematic) on one side.
                    Component ba = Body(p.a), bb = Body(p.b);
                    if (!Dynamic(ba) && !Dynamic(bb)) continue;
                    Vector3 va = Velocity(ba), vb = Velocity(bb);
                    Send(p.a, "OnCollisionEnter", new Collision { other = p.b, otherBody = bb as Rigidbody, relativeVelocity = vb - va });
                    Send(p.b, "OnCollisionEnter", new Collision { other = p.a, otherBody = ba as Rigidbody, relativeVelocity = va - vb });
                }
            }
        }

        // The message reaches the collider's object and, when it differs, the object of its rigidbody.
        static void Send(Collider self, string message, object arg)
        {
            if (self.destroyed || self.gameObject == null) return;
            Engine.SendMessage(self.gameObject, message, arg);
            Rigidbody r = self.attachedRigidbody;
            if (r != null && !ReferenceEquals(r.gameObject, self.gameObject)) Engine.SendMessage(r.gameObject, message, arg);
        }
    }
}
