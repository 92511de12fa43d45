// Stand-in of the Unity engine API (UnityEngine): colliders, rigidbodies, joints, the physics step, ray and overlap queries, layers. Not Unity's code; written from how the game's scripts call it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
    public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody rb = t.GetComponent<Rigidbody>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }
        internal virtual Vector3 LocalCenter { get { return Vector3.zero; } }
        internal virtual Vector3 LocalSize { get { return Vector3.one; } }

        // Axis-aligned world box: the local box scaled by lossyScale, turned by the rotation, and enclosed.
        public Bounds bounds
        {
            get
            {
                Transform t = transform;
                Vector3 s = t.lossyScale;
                Quaternion r = t.rotation;
                Vector3 h = Vector3.Scale(LocalSize, s) * 0.5f;
                Vector3 ax = r * new Vector3(h.x, 0, 0), ay = r * new Vector3(0, h.y, 0), az = r * new Vector3(0, 0, h.z);
                Vector3 e = new Vector3(Mathf.Abs(ax.x) + Mathf.Abs(ay.x) + Mathf.Abs(az.x),
                    Mathf.Abs(ax.y) + Mathf.Abs(ay.y) + Mathf.Abs(az.y), Mathf.Abs(ax.z) + Mathf.Abs(ay.z) + Mathf.Abs(az.z));
                return new Bounds(t.position + r * Vector3.Scale(LocalCenter, s), e * 2f);
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one, center;
        internal override Vector3 LocalCenter { get { return center; } }
        internal override Vector3 LocalSize { get { return size; } }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        public Vector3 center;
        internal override Vector3 LocalCenter { get { return center; } }
        /// <summary>
        /// Sphere and capsule colliders reach the physics step and the queries as boxes of this
        /// size, so a ball collides and is hit at its corners. Unity tests the true round shape.
        /// </summary>
        internal override Vector3 LocalSize { get { return Vector3.one * (2f * radius); } }
    }

    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f, height = 2f;
        public int direction = 1;
        public Vector3 center;
        internal override Vector3 LocalCenter { get { return center; } }
        internal override Vector3 LocalSize
        {
            get
            {
                Vector3 s = Vector3.one * (2f * radius);
                s[direction] = Mathf.Max(height, 2f * radius);
                return s;
            }
        }
    }

    public class Rigidbody : Component
    {
        /// <summary>
        /// angularVelocity is never applied by the step, so a body never turns. Unity rotates a
        /// non-kinematic body by it every physics step.
        /// </summary>
        public Vector3 velocity, angularVelocity;
        public bool isKinematic, useGravity = true, detectCollisions = true;
        public float mass = 1f, drag;
        /// <summary>
        /// Interpolation is stored but never read, so the transform only moves on physics steps.
        /// Unity smooths the rendered transform between steps when this is set.
        /// </summary>
        public RigidbodyInterpolation interpolation;
        internal Vector3 accel, deltaV;

        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
        /// <summary>
        /// MovePosition and MoveRotation set the transform at once. Unity applies them during the
        /// next physics step.
        /// </summary>
        public void MovePosition(Vector3 p) { transform.position = p; }
        public void MoveRotation(Quaternion q) { transform.rotation = q; }

        // Forces gather until the next physics step, as in Unity.
        public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force) { AddForce(new Vector3(x, y, z), mode); }
        public void AddForce(Vector3 f, ForceMode mode = ForceMode.Force)
        {
            float m = mass > 0f ? mass : 1f;
            switch (mode)
            {
                case ForceMode.Force: accel += f / m; break;
                case ForceMode.Acceleration: accel += f; break;
                case ForceMode.Impulse: deltaV += f / m; break;
                default: deltaV += f; break;
            }
        }
        // Bodies do not turn from forces here: the force acts on the centre only.
        public void AddForceAtPosition(Vector3 f, Vector3 pos, ForceMode mode = ForceMode.Force) { AddForce(f, mode); }
        public void AddExplosionForce(float force, Vector3 pos, float radius, float upwards = 0f, ForceMode mode = ForceMode.Force)
        {
            Vector3 c = transform.position;
            float dist = Vector3.Distance(pos, c);
            if (radius > 0f && dist > radius) return;
            Vector3 dir = c - (pos - Vector3.up * upwards);
            dir = dir.magnitude > 1e-6f ? dir.normalized : Vector3.up;
            AddForce(dir * force * (radius > 0f ? 1f - dist / radius : 1f), mode);
        }
    }

    /// <summary>
    /// This Rigidbody2D carries only a velocity. The step moves it by that velocity with no gravity
    /// and no collisions, whereas a Unity Rigidbody2D falls under gravity by default and collides
    /// with 2D colliders.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class Joint : Component
    {
        Rigidbody body;
        internal bool anchored;
        public Vector3 anchor, connectedAnchor;
        public bool autoConfigureConnectedAnchor = true;
        public Rigidbody connectedBody { get { return body; } set { body = value; anchored = false; } }
    }

    /// <summary>
    /// CharacterJoint adds nothing here, so it pins the connected body rigidly like the base Joint.
    /// A Unity CharacterJoint allows swing and twist within set limits.
    /// </summary>
    public class CharacterJoint : Joint { }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public Vector3 relativeVelocity { get; internal set; }
        public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
        public Transform transform { get { Rigidbody rb = rigidbody; return rb != null ? rb.transform : collider.transform; } }
        public GameObject gameObject { get { return transform.gameObject; } }
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider { get; internal set; }
        public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
        public Transform transform { get { Rigidbody rb = rigidbody; return rb != null ? rb.transform : collider == null ? null : collider.transform; } }
    }

    public struct RaycastHit2D
    {
        public Vector2 point, normal;
        public float distance;
        public Collider collider { get; internal set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
        public static implicit operator bool(RaycastHit2D h) { return h.collider != null; }
    }

    public struct LayerMask
    {
        static string[] names;
        int mask;

        public int value { get { return mask; } set { mask = value; } }
        public static implicit operator int(LayerMask m) { return m.mask; }
        public static implicit operator LayerMask(int v) { return new LayerMask { mask = v }; }

        // The project's layer names ship as project settings, ProjectSettings/layers.txt, lines "index name".
        static string[] Names()
        {
            if (names != null) return names;
            string[] n = new string[32];
            using (Stream s = typeof(LayerMask).Assembly.GetManifestResourceStream("layers.txt"))
            using (StreamReader r = new StreamReader(s))
                for (string line; (line = r.ReadLine()) != null;)
                {
                    line = line.Trim();
                    int sp = line.IndexOf(' ');
                    if (sp > 0) n[int.Parse(line.Substring(0, sp))] = line.Substring(sp + 1).Trim();
                }
            return names = n;
        }
        public static int NameToLayer(string name) { return Array.IndexOf(Names(), name); }
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2, DefaultRaycastLayers = ~IgnoreRaycastLayer, AllLayers = -1;
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
        const float Skin = 0.01f;

        sealed class Pair
        {
            public Collider a, b;
            public bool trigger;
        }
        sealed class PairEq : IEqualityComparer<Pair>
        {
            public bool Equals(Pair p, Pair q)
            {
                return p.trigger == q.trigger && (ReferenceEquals(p.a, q.a) && ReferenceEquals(p.b, q.b) || ReferenceEquals(p.a, q.b) && ReferenceEquals(p.b, q.a));
            }
            public int GetHashCode(Pair p) { return RuntimeHelpers.GetHashCode(p.a) ^ RuntimeHelpers.GetHashCode(p.b); }
        }
        static HashSet<Pair> pairs = new HashSet<Pair>(new PairEq());

        static IEnumerable<Collider> Colliders() { return Engine.Live<Collider>().Where(c => c.enabled); }
        static bool Dynamic(Rigidbody rb) { return rb != null && !rb.isKinematic; }
        static int Depth(Transform t) { int d = 0; for (; t.parent != null; t = t.parent) d++; return d; }

        // Overlap depth on each axis (negative: apart by that much).
        static Vector3 Overlap(Bounds a, Bounds b)
        {
            Vector3 d = Vector3.zero;
            for (int i = 0; i < 3; i++) d[i] = Mathf.Min(a.max[i] - b.min[i], b.max[i] - a.min[i]);
            return d;
        }
        static bool Touch(Bounds a, Bounds b, float skin)
        {
            Vector3 d = Overlap(a, b);
            return d.x > -skin && d.y > -skin && d.z > -skin;
        }

        internal static void Step()
        {
            float dt = Time.fixedDeltaTime;
            List<Rigidbody> bodies = Engine.Live<Rigidbody>().ToList();
            Dictionary<Rigidbody, Vector3> before = new Dictionary<Rigidbody, Vector3>();
            foreach (Rigidbody rb in bodies)
            {
                if (!rb.isKinematic)
                {
                    rb.velocity += (rb.useGravity ? gravity : Vector3.zero) * dt + rb.accel * dt + rb.deltaV;
                    if (rb.drag > 0f) rb.velocity *= Mathf.Clamp01(1f - rb.drag * dt);
                }
                rb.accel = rb.deltaV = Vector3.zero;
                before[rb] = rb.velocity;
            }
            foreach (Rigidbody2D rb in Engine.Live<Rigidbody2D>())
                rb.transform.position += (Vector3)(rb.velocity * dt);

            // Each body reaches its own new place: parents first, so a moved parent does not carry a child body off.
            List<Rigidbody> moving = bodies.Where(b => !b.isKinematic).OrderBy(b => Depth(b.transform)).ToList();
            List<Vector3> targets = moving.Select(b => b.transform.position + b.velocity * dt).ToList();
            for (int i = 0; i < moving.Count; i++) moving[i].transform.position = targets[i];

            // Each joint teleports its connected body to the anchor and copies its own body's
            // velocity. This is a rigid hold with no spring, limit or break force, unlike Unity's
            // solved joint constraints.
            foreach (Joint j in Engine.Live<Joint>())
            {
                Rigidbody cb = j.connectedBody;
                if (cb == null || !cb.gameObject.activeInHierarchy) continue;
                Vector3 at = j.transform.TransformPoint(j.anchor);
                if (j.autoConfigureConnectedAnchor && !j.anchored) j.connectedAnchor = cb.transform.InverseTransformPoint(at);
                j.anchored = true;
                cb.transform.position += at - cb.transform.TransformPoint(j.connectedAnchor);
                Rigidbody own = j.GetComponent<Rigidbody>();
                cb.velocity = own != null ? own.velocity : Vector3.zero;
            }

            // Colliders with a body first; their bodies and world boxes, kept current as bodies are pushed.
            List<Collider> cs = Colliders().Select(c => new { c, rb = c.attachedRigidbody }).OrderBy(x => x.rb == null)
                .Select(x => x.c).ToList();
            List<Rigidbody> rbs = cs.Select(c => c.attachedRigidbody).ToList();
            List<Bounds> bs = cs.Select(c => c.bounds).ToList();
            // Only the moving body is pushed out, by box overlap and with no bounce or friction.
            // The other side is never moved, even when it is dynamic. Unity resolves both bodies
            // with their real shapes, mass and physic materials.
            foreach (Rigidbody rb in moving)
            {
                if (!rb.detectCollisions) continue;
                for (int i = 0; i < cs.Count; i++)
                {
                    if (!ReferenceEquals(rbs[i], rb) || cs[i].isTrigger) continue;
                    for (int k = 0; k < cs.Count; k++)
                    {
                        if (ReferenceEquals(rbs[k], rb) || cs[k].isTrigger) continue;
                        Vector3 d = Overlap(bs[i], bs[k]);
                        if (d.x <= 1e-5f || d.y <= 1e-5f || d.z <= 1e-5f) continue;
                        int ax = d.x <= d.y ? 0 : 1; // along x or y: bodies meet on the x-y plane, z is the scripts' own
                        float sign = bs[i].center[ax] < bs[k].center[ax] ? -1f : 1f;
                        Vector3 push = Vector3.zero;
                        push[ax] = sign * d[ax];
                        rb.transform.position += push;
                        Vector3 v = rb.velocity;
                        if (v[ax] * sign < 0f) { v[ax] = 0f; rb.velocity = v; }
                        for (int m = 0; m < cs.Count; m++) if (ReferenceEquals(rbs[m], rb)) bs[m] = cs[m].bounds;
                    }
                }
            }
            Contacts(cs, rbs, bs, before);
        }

        // Touching pairs with at least one body; messages Enter/Stay/Exit compared with the previous step's pairs.
        static void Contacts(List<Collider> cs, List<Rigidbody> rbs, List<Bounds> bs, Dictionary<Rigidbody, Vector3> before)
        {
            HashSet<Pair> now = new HashSet<Pair>(new PairEq());
            for (int i = 0; i < cs.Count && rbs[i] != null; i++)
                for (int j = i + 1; j < cs.Count; j++)
                {
                    if (ReferenceEquals(rbs[i], rbs[j])) continue;
                    bool trig = cs[i].isTrigger || cs[j].isTrigger;
                    if (!trig && !Dynamic(rbs[i]) && !Dynamic(rbs[j])) continue;
                    if (Touch(bs[i], bs[j], trig ? 0f : Skin)) now.Add(new Pair { a = cs[i], b = cs[j], trigger = trig });
                }
            List<KeyValuePair<Pair, string>> events = new List<KeyValuePair<Pair, string>>();
            foreach (Pair p in now) events.Add(new KeyValuePair<Pair, string>(p, pairs.Contains(p) ? "Stay" : "Enter"));
            foreach (Pair p in pairs)
                if (!now.Contains(p) && Alive(p.a) && Alive(p.b)) events.Add(new KeyValuePair<Pair, string>(p, "Exit"));
            pairs = now;
            foreach (string kind in new[] { "Enter", "Stay", "Exit" })
                foreach (KeyValuePair<Pair, string> e in events.Where(e => e.Value == kind))
                {
                    Pair p = e.Key;
                    if (p.trigger)
                    {
                        Send(p.a, "OnTrigger" + kind, p.b);
                        Send(p.b, "OnTrigger" + kind, p.a);
                    }
                    else
                    {
                        Vector3 va = Vel(p.a, before), vb = Vel(p.b, before);
                        Send(p.a, "OnCollision" + kind, new Collision { collider = p.b, relativeVelocity = vb - va });
                        Send(p.b, "OnCollision" + kind, new Collision { collider = p.a, relativeVelocity = va - vb });
                    }
                }
        }
        // A pair gone because a side was destroyed, deactivated or disabled is forgotten without Exit (Unity 4).
        static bool Alive(Collider c) { return c != null && c.enabled && c.gameObject.activeInHierarchy; }
        static Vector3 Vel(Collider c, Dictionary<Rigidbody, Vector3> before)
        {
            Rigidbody rb = c.attachedRigidbody;
            Vector3 v;
            return rb == null ? Vector3.zero : before.TryGetValue(rb, out v) ? v : rb.velocity;
        }
        static void Send(Collider to, string message, object arg)
        {
            if (to == null) return;
            GameObject g = to.gameObject;
            g.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
            Rigidbody rb = to.attachedRigidbody;
            if (rb != null && rb.gameObject != g) rb.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
        }

        // Ray (radius 0) or swept sphere against the world boxes; flat: x and y only (Physics2D). Nearest first.
        internal static List<RaycastHit> Cast(Vector3 o, Vector3 dir, float maxDist, int mask, float radius, bool flat)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            if (flat) dir.z = 0f;
            if (maxDist < 0f || dir.magnitude < 1e-9f) return hits;
            dir = dir.normalized;
            int dims = flat ? 2 : 3;
            foreach (Collider c in Colliders())
            {
                if (c.isTrigger || (mask & (1 << c.gameObject.layer)) == 0) continue;
                Bounds b = c.bounds;
                b.extents += Vector3.one * radius;
                float near = float.NegativeInfinity, far = float.PositiveInfinity;
                int axis = -1;
                bool miss = false;
                for (int i = 0; i < dims && !miss; i++)
                {
                    if (Mathf.Abs(dir[i]) < 1e-9f) { miss = o[i] < b.min[i] || o[i] > b.max[i]; continue; }
                    float t1 = (b.min[i] - o[i]) / dir[i], t2 = (b.max[i] - o[i]) / dir[i];
                    if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
                    if (t1 > near) { near = t1; axis = i; }
                    far = Mathf.Min(far, t2);
                }
                // A ray that starts inside a box does not hit it.
                if (miss || axis < 0 || near < 0f || near > far || near > maxDist) continue;
                Vector3 n = Vector3.zero;
                n[axis] = dir[axis] > 0f ? -1f : 1f;
                hits.Add(new RaycastHit { collider = c, distance = near, point = o + dir * near - n * radius, normal = n });
            }
            hits.Sort((x, y) => x.distance.CompareTo(y.distance));
            return hits;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float distance) { RaycastHit h; return Raycast(origin, direction, out h, distance, DefaultRaycastLayers); }
        public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask) { RaycastHit h; return Raycast(origin, direction, out h, distance, layerMask); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit) { return Raycast(origin, direction, out hit, Mathf.Infinity, DefaultRaycastLayers); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance) { return Raycast(origin, direction, out hit, distance, DefaultRaycastLayers); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance, int layerMask)
        {
            List<RaycastHit> hits = Cast(origin, direction, distance, layerMask, 0f, false);
            hit = hits.Count > 0 ? hits[0] : default(RaycastHit);
            return hits.Count > 0;
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hit) { return Linecast(start, end, out hit, DefaultRaycastLayers); }
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hit, int layerMask)
        {
            return Raycast(start, end - start, out hit, Vector3.Distance(start, end), layerMask);
        }

        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float distance, int layerMask = DefaultRaycastLayers)
        {
            return Cast(origin, direction, distance, layerMask, radius, false).ToArray();
        }

        // Colliders whose world box meets the sphere; triggers included, as Unity 4's overlap tests do.
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
        {
            return Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 && Gap(c.bounds, position) <= radius).ToArray();
        }
        static float Gap(Bounds b, Vector3 p)
        {
            Vector3 d = Vector3.zero;
            for (int i = 0; i < 3; i++) d[i] = Mathf.Max(0f, Mathf.Max(b.min[i] - p[i], p[i] - b.max[i]));
            return d.magnitude;
        }
    }

    public static class Physics2D
    {
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = Physics.DefaultRaycastLayers)
        {
            // Physics2D here casts against the same 3D colliders, ignoring z. Unity's Physics2D
            // sees only 2D colliders and never 3D ones.
            List<RaycastHit> hits = Physics.Cast(origin, direction, distance, layerMask, 0f, true);
            if (hits.Count == 0) return default(RaycastHit2D);
            RaycastHit h = hits[0];
            return new RaycastHit2D { collider = h.collider, distance = h.distance, point = h.point, normal = h.normal };
        }
    }
}
