// Stands in for the Unity engine: Rigidbody, colliders, contacts, rays and a plain physics step
// (world-axis-aligned boxes, gravity, resting on tops, pushing bodies out of colliders that do not
// move, Enter/Exit messages).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Impulse = 1,
        VelocityChange = 2,
        Acceleration = 5,
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64,
        FreezePosition = 14,
        FreezeRotation = 112,
        FreezeAll = 126,
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public bool useGravity { get; set; } = true;
        public RigidbodyConstraints constraints { get; set; }
        /// <summary>Set on a top in the last physics step.</summary>
        [NonSerialized] internal bool resting;
        /// <summary>Moved in this physics step.</summary>
        [NonSerialized] internal bool moved;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            switch (mode)
            {
                // Every body has Unity's default mass of 1.
                case ForceMode.Force:
                case ForceMode.Acceleration: velocity += force * Time.deltaTime; break;
                default: velocity += force; break;
            }
        }
    }

    /// <summary>Its box is world-axis-aligned: centre and size times the lossy scale, rotation ignored.</summary>
    public abstract class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        /// <summary>The Rigidbody on this object or the nearest one above it.</summary>
        public Rigidbody attachedRigidbody => Physics.AttachedBody(transform);

        internal abstract Vector3 BoxCenter { get; }
        internal abstract Vector3 BoxSize { get; }

        internal void GetBox(out Vector3 min, out Vector3 max)
        {
            Vector3 c = transform.TransformPoint(BoxCenter);
            Vector3 s = Vector3.Scale(BoxSize, transform.lossyScale);
            Vector3 half = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)) / 2f;
            min = c - half;
            max = c + half;
        }

        /// <summary>Enabled, alive, on an active scene object.</summary>
        internal bool Live => enabled && !destroyed && gameObject.inScene && gameObject.activeInHierarchy;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        internal override Vector3 BoxCenter => center;
        internal override Vector3 BoxSize => size;
    }

    /// <summary>Its box is radius*2 x height x radius*2 around the centre.</summary>
    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;

        internal override Vector3 BoxCenter => center;
        internal override Vector3 BoxSize => new Vector3(radius * 2f, height, radius * 2f);
    }

    public struct ContactPoint
    {
        public Vector3 point { get; internal set; }
    }

    /// <summary>What OnCollisionEnter/Exit receive: the other collider, and on Enter one contact point.</summary>
    public class Collision
    {
        internal Collision(Collider other, ContactPoint[] contacts)
        {
            collider = other;
            this.contacts = contacts;
        }

        public Collider collider { get; }
        public GameObject gameObject => collider.gameObject;
        public ContactPoint[] contacts { get; }
    }

    public struct Ray
    {
        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }

        public Vector3 origin { get; set; }
        public Vector3 direction { get; set; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Transform transform => collider != null ? collider.transform : null;
    }

    public static class Physics
    {
        const float Gravity = 9.81f;
        /// <summary>How far below a top a falling body's bottom may have been and still be set on it.</summary>
        const float StepHeight = 0.5f;
        /// <summary>Sideways slowing of a resting body, units/s².</summary>
        const float Friction = 6f;
        /// <summary>Boxes this close count as touching.</summary>
        const float Touch = 1e-3f;

        struct Entry
        {
            public Collider collider;
            public Rigidbody body;
            public Vector3 min, max;
        }

        struct Enter
        {
            public long key;
            public Collider a, b;
            public Vector3 point;
        }

        sealed class Pair
        {
            public Collider a, b;
            public bool trigger;
        }

        static Entry[] entries = new Entry[256];
        static int entryCount;
        static HashSet<long> touching = new HashSet<long>();
        static HashSet<long> nextTouching = new HashSet<long>();
        static readonly Dictionary<long, Pair> pairs = new Dictionary<long, Pair>();
        static readonly List<Enter> enters = new List<Enter>();
        static readonly List<Pair> exits = new List<Pair>();
        /// <summary>Entry indexes sorted by their boxes' min.x (the keys).</summary>
        static int[] order = new int[256];
        static float[] keys = new float[256];

        /// <summary>The nearest collider box the ray enters (triggers included); none when it starts inside.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            Gather();
            float best = float.PositiveInfinity;
            bool hit = false;
            Vector3 o = ray.origin, d = ray.direction;
            for (int i = 0; i < entryCount; i++)
            {
                ref Entry e = ref entries[i];
                float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
                if (!Slab(o.x, d.x, e.min.x, e.max.x, ref enter, ref exit)) continue;
                if (!Slab(o.y, d.y, e.min.y, e.max.y, ref enter, ref exit)) continue;
                if (!Slab(o.z, d.z, e.min.z, e.max.z, ref enter, ref exit)) continue;
                if (enter < 0f || enter > exit || enter > best) continue;
                best = enter;
                hit = true;
                hitInfo.collider = e.collider;
            }
            return hit;
        }

        static bool Slab(float o, float d, float min, float max, ref float enter, ref float exit)
        {
            if (d == 0f) return o >= min && o <= max;
            float t1 = (min - o) / d, t2 = (max - o) / d;
            if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
            if (t1 > enter) enter = t1;
            if (t2 < exit) exit = t2;
            return true;
        }

        /// <summary>The colliders (triggers included) whose boxes reach into the sphere.</summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            Gather();
            List<Collider> found = new List<Collider>();
            for (int i = 0; i < entryCount; i++)
            {
                ref Entry e = ref entries[i];
                Vector3 nearest = new Vector3(Mathf.Clamp(position.x, e.min.x, e.max.x),
                    Mathf.Clamp(position.y, e.min.y, e.max.y), Mathf.Clamp(position.z, e.min.z, e.max.z));
                if ((nearest - position).sqrMagnitude <= radius * radius) found.Add(e.collider);
            }
            return found.ToArray();
        }

        internal static void Reset()
        {
            touching.Clear();
            pairs.Clear();
        }

        /// <summary>Collects the live colliders with their boxes and attached bodies.</summary>
        static void Gather()
        {
            entryCount = 0;
            foreach (Collider col in Engine.colliders)
            {
                if (!col.Live) continue;
                if (entryCount == entries.Length) Array.Resize(ref entries, entryCount * 2);
                ref Entry e = ref entries[entryCount++];
                e.collider = col;
                e.body = AttachedBody(col.transform);
                col.GetBox(out e.min, out e.max);
            }
        }

        /// <summary>The Rigidbody on t's object or the nearest one above it.</summary>
        internal static Rigidbody AttachedBody(Transform t)
        {
            for (; t is not null; t = t.parent)
            {
                foreach (Component c in t.gameObject.components)
                {
                    if (c is Rigidbody body) return body;
                }
            }
            return null;
        }

        /// <summary>
        /// Moves the bodies, pushes them out of the colliders of no body, then sends the contact messages
        /// that began or ended.
        /// </summary>
        internal static void Step(float dt)
        {
            Gather();
            foreach (Rigidbody body in Engine.bodies)
            {
                if (!body.destroyed && body.gameObject.activeInHierarchy) Move(body, dt);
            }
            foreach (Rigidbody body in Engine.bodies)
            {
                if (!body.destroyed && body.gameObject.activeInHierarchy) PushOut(body);
            }
            if (order.Length < entryCount)
            {
                order = new int[entries.Length];
                keys = new float[entries.Length];
            }
            for (int i = 0; i < entryCount; i++)
            {
                ref Entry e = ref entries[i];
                if (e.body is not null && e.body.moved) e.collider.GetBox(out e.min, out e.max);
                order[i] = i;
                keys[i] = e.min.x;
            }
            Array.Sort(keys, order, 0, entryCount);
            FindContacts();
            SendContacts();
        }

        static void Move(Rigidbody body, float dt)
        {
            body.moved = false;
            RigidbodyConstraints frozen = body.constraints;
            Vector3 v = body.velocity;
            if (body.resting)
            {
                float side = (float)Math.Sqrt(v.x * v.x + v.z * v.z);
                if (side > 0f)
                {
                    float k = Math.Max(0f, side - Friction * dt) / side;
                    v.x *= k;
                    v.z *= k;
                }
            }
            if (body.useGravity) v.y -= Gravity * dt;
            if ((frozen & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0f;
            if ((frozen & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0f;
            if ((frozen & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0f;
            body.resting = false;
            body.moved = v.x != 0f || v.y != 0f || v.z != 0f;
            if (body.moved)
            {
                Transform t = body.transform;
                t.position += v * dt;
                if (v.y <= 0f && Land(body, -v.y * dt)) v.y = 0f;
            }
            body.velocity = v;
        }

        /// <summary>
        /// Sets a body that has just sunk into a top on the highest such top, unless it was already more than
        /// StepHeight below that top before this step's fall.
        /// </summary>
        static bool Land(Rigidbody body, float fall)
        {
            Collider own = OwnCollider(body);
            if (own is null) return false;
            own.GetBox(out Vector3 min, out Vector3 max);
            bool found = false;
            float top = 0f;
            for (int i = 0; i < entryCount; i++)
            {
                ref Entry e = ref entries[i];
                if (ReferenceEquals(e.body, body) || e.collider.isTrigger) continue;
                if (e.min.x >= max.x || e.max.x <= min.x || e.min.z >= max.z || e.max.z <= min.z) continue;
                float sink = e.max.y - min.y;
                if (sink < 0f || sink - fall >= StepHeight) continue;
                if (!found || e.max.y > top) top = e.max.y;
                found = true;
            }
            if (!found) return false;
            body.transform.position += new Vector3(0f, top - min.y, 0f);
            body.resting = true;
            return true;
        }

        /// <summary>The first enabled non-trigger collider on the body's own object.</summary>
        static Collider OwnCollider(Rigidbody body)
        {
            foreach (Component c in body.gameObject.components)
            {
                if (c is Collider col && col.enabled && !col.isTrigger) return col;
            }
            return null;
        }

        /// <summary>
        /// Pushes a body out of each solid collider of no body that its own collider overlaps, the short
        /// way: up onto the top, where it rests as after Land, or sideways; never down. Its speed into
        /// that collider stops. A body whose position is frozen stays.
        /// </summary>
        static void PushOut(Rigidbody body)
        {
            Collider own = OwnCollider(body);
            if (own is null || (body.constraints & RigidbodyConstraints.FreezePosition) == RigidbodyConstraints.FreezePosition) return;
            own.GetBox(out Vector3 min, out Vector3 max);
            for (int i = 0; i < entryCount; i++)
            {
                ref Entry e = ref entries[i];
                if (e.body is not null || e.collider.isTrigger) continue;
                float up = e.max.y - min.y, left = max.x - e.min.x, right = e.max.x - min.x;
                float back = max.z - e.min.z, front = e.max.z - min.z;
                if (up <= Touch || max.y - e.min.y <= Touch || left <= Touch || right <= Touch || back <= Touch || front <= Touch) continue;
                float shortest = Math.Min(up, Math.Min(Math.Min(left, right), Math.Min(back, front)));
                Vector3 push = shortest == up ? new Vector3(0f, up, 0f)
                    : shortest == left ? new Vector3(-left, 0f, 0f)
                    : shortest == right ? new Vector3(right, 0f, 0f)
                    : shortest == back ? new Vector3(0f, 0f, -back) : new Vector3(0f, 0f, front);
                body.transform.position += push;
                body.moved = true;
                Vector3 v = body.velocity;
                if (push.y > 0f)
                {
                    body.resting = true;
                    if (v.y < 0f) v.y = 0f;
                }
                if (push.x * v.x < 0f) v.x = 0f;
                if (push.z * v.z < 0f) v.z = 0f;
                body.velocity = v;
                own.GetBox(out min, out max);
            }
        }

        static long Key(Collider a, Collider b) =>
            a.id < b.id ? ((long)a.id << 32) | (uint)b.id : ((long)b.id << 32) | (uint)a.id;

        /// <summary>Overlapping boxes (touching counts) where a body is involved, swept along x.</summary>
        static void FindContacts()
        {
            nextTouching.Clear();
            enters.Clear();
            for (int i = 0; i < entryCount; i++)
            {
                ref Entry a = ref entries[order[i]];
                for (int j = i + 1; j < entryCount && keys[j] <= a.max.x + Touch; j++)
                {
                    ref Entry b = ref entries[order[j]];
                    if (a.body is null && b.body is null) continue;
                    // Colliders of one body do not touch each other.
                    if (ReferenceEquals(a.body, b.body)) continue;
                    if (b.min.y > a.max.y + Touch || a.min.y > b.max.y + Touch) continue;
                    if (b.min.z > a.max.z + Touch || a.min.z > b.max.z + Touch) continue;
                    long key = Key(a.collider, b.collider);
                    nextTouching.Add(key);
                    if (touching.Contains(key)) continue;
                    // The contact point is the point of the boxes' overlap nearest the body's position (a's
                    // when both have one): against a wall, on the wall's face at the height of that position.
                    Vector3 lo = new Vector3(Math.Max(a.min.x, b.min.x), Math.Max(a.min.y, b.min.y), Math.Max(a.min.z, b.min.z));
                    Vector3 hi = new Vector3(Math.Min(a.max.x, b.max.x), Math.Min(a.max.y, b.max.y), Math.Min(a.max.z, b.max.z));
                    Vector3 p = (a.body ?? b.body).transform.position;
                    p = new Vector3(Mathf.Clamp(p.x, lo.x, hi.x), Mathf.Clamp(p.y, lo.y, hi.y), Mathf.Clamp(p.z, lo.z, hi.z));
                    enters.Add(new Enter { key = key, a = a.collider, b = b.collider, point = p });
                }
            }
        }

        /// <summary>
        /// Exit messages first, then Enter. A pair whose collider was disabled, destroyed or deactivated in
        /// the meantime gets no message.
        /// </summary>
        static void SendContacts()
        {
            exits.Clear();
            foreach (long key in touching)
            {
                if (nextTouching.Contains(key)) continue;
                exits.Add(pairs[key]);
                pairs.Remove(key);
            }
            HashSet<long> swap = touching;
            touching = nextTouching;
            nextTouching = swap;

            foreach (Pair p in exits)
            {
                if (!p.a.Live || !p.b.Live) continue;
                if (p.trigger)
                {
                    Engine.Send(p.a.gameObject, "OnTriggerExit", p.b);
                    Engine.Send(p.b.gameObject, "OnTriggerExit", p.a);
                }
                else
                {
                    Engine.Send(p.a.gameObject, "OnCollisionExit", new Collision(p.b, new ContactPoint[0]));
                    Engine.Send(p.b.gameObject, "OnCollisionExit", new Collision(p.a, new ContactPoint[0]));
                }
            }
            foreach (Enter e in enters)
            {
                if (!e.a.Live || !e.b.Live)
                {
                    touching.Remove(e.key);
                    continue;
                }
                Pair p = new Pair { a = e.a, b = e.b, trigger = e.a.isTrigger || e.b.isTrigger };
                pairs[e.key] = p;
                if (p.trigger)
                {
                    Engine.Send(e.a.gameObject, "OnTriggerEnter", e.b);
                    Engine.Send(e.b.gameObject, "OnTriggerEnter", e.a);
                }
                else
                {
                    ContactPoint[] contact = { new ContactPoint { point = e.point } };
                    Engine.Send(e.a.gameObject, "OnCollisionEnter", new Collision(e.b, contact));
                    Engine.Send(e.b.gameObject, "OnCollisionEnter", new Collision(e.a, contact));
                }
            }
        }
    }
}
