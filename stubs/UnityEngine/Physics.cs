// Stand-in for UnityEngine's Physics (engine stand-in; no real engine here): bounds overlaps and slab raycasts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum QueryTriggerInteraction { UseGlobal = 0, Ignore = 1, Collide = 2 }

    public class Physics
    {
        public const int IgnoreRaycastLayer = 4, DefaultRaycastLayers = -5, AllLayers = -1;
        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
        // Unity's default is true; here raycasts skip triggers unless asked (Collide or this flag).
        public static bool queriesHitTriggers { get; set; }

        internal static readonly List<Collider> colliders = new List<Collider>();
        internal static readonly List<Rigidbody> bodies = new List<Rigidbody>();
        static Dictionary<(int, int), (Collider a, Collider b, bool trigger)> contacts = new Dictionary<(int, int), (Collider, Collider, bool)>();
        static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();

        static (int, int) Key(Collider a, Collider b) { return a.id < b.id ? (a.id, b.id) : (b.id, a.id); }

        public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
        {
            if (ignore) ignored.Add(Key(collider1, collider2)); else ignored.Remove(Key(collider1, collider2));
        }
        public static bool GetIgnoreCollision(Collider collider1, Collider collider2) { return ignored.Contains(Key(collider1, collider2)); }

        // Raycasts: nearest collider bounds on the mask's layers.
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
        { return Cast(origin, direction, maxDistance, layerMask, q, out RaycastHit _); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
        { return Cast(origin, direction, maxDistance, layerMask, q, out hitInfo); }
        public static bool Raycast(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
        { return Cast(ray.origin, ray.direction, maxDistance, layerMask, q, out RaycastHit _); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
        { return Cast(ray.origin, ray.direction, maxDistance, layerMask, q, out hitInfo); }
        public static bool Linecast(Vector3 start, Vector3 end, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
        { return Cast(start, end - start, (end - start).magnitude, layerMask, q, out RaycastHit _); }
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
        { return Cast(start, end - start, (end - start).magnitude, layerMask, q, out hitInfo); }
        static IEnumerable<Collider> Live() { return colliders.Where(c => c.live && !c.destroyed).ToArray(); }
        static bool HitsTriggers(Collider c, QueryTriggerInteraction q)
        {
            return !c.isTrigger || q == QueryTriggerInteraction.Collide || q == QueryTriggerInteraction.UseGlobal && queriesHitTriggers;
        }
        static bool Cast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask, QueryTriggerInteraction q, out RaycastHit hit)
        {
            hit = default(RaycastHit);
            bool any = false;
            foreach (RaycastHit h in Hits(origin, direction, maxDistance, layerMask, q))
                if (!any || h.distance < hit.distance) { hit = h; any = true; }
            return any;
        }
        static IEnumerable<RaycastHit> Hits(Vector3 origin, Vector3 direction, float maxDistance, int layerMask, QueryTriggerInteraction q)
        {
            Vector3 dir = direction.normalized;
            var list = new List<RaycastHit>();
            if (dir.sqrMagnitude == 0f) return list;
            foreach (Collider c in Live())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0 || !HitsTriggers(c, q)) continue;
                if (Slab(c.bounds, origin, dir, maxDistance, out float d, out Vector3 n))
                    list.Add(new RaycastHit { collider = c, distance = d, point = origin + dir * d, normal = n });
            }
            return list;
        }

        // Ray against an axis-aligned box; a ray that starts inside the box does not hit it.
        internal static bool Slab(Bounds b, Vector3 o, Vector3 d, float maxDistance, out float distance, out Vector3 normal)
        {
            distance = 0f; normal = Vector3.zero;
            Vector3 min = b.min, max = b.max;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            int axis = -1;
            for (int i = 0; i < 3; i++)
            {
                float oi = i == 0 ? o.x : i == 1 ? o.y : o.z, di = i == 0 ? d.x : i == 1 ? d.y : d.z;
                float lo = i == 0 ? min.x : i == 1 ? min.y : min.z, hi = i == 0 ? max.x : i == 1 ? max.y : max.z;
                if (Math.Abs(di) < 1e-9f) { if (oi < lo || oi > hi) return false; continue; }
                float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
                if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
                if (t1 > tmin) { tmin = t1; axis = i; }
                if (t2 < tmax) tmax = t2;
                if (tmin > tmax) return false;
            }
            if (tmin < 0f || tmin > maxDistance || axis < 0) return false;
            distance = tmin;
            float sign = (axis == 0 ? d.x : axis == 1 ? d.y : d.z) > 0f ? -1f : 1f;
            normal = new Vector3(axis == 0 ? sign : 0f, axis == 1 ? sign : 0f, axis == 2 ? sign : 0f);
            return true;
        }

        // One physics step: bodies move, then overlaps raise trigger / collision messages.
        internal static void Step(float dt)
        {
            foreach (Rigidbody rb in bodies.ToArray()) if (rb.live && !rb.destroyed) rb.Integrate(dt);
            Collider[] live = Live().ToArray();
            var bounds = new Dictionary<Collider, Bounds>();
            foreach (Collider c in live) bounds[c] = c.bounds;
            var now = new Dictionary<(int, int), (Collider a, Collider b, bool trigger)>();
            foreach (Collider a in live)
            {
                Rigidbody ra = a.attachedRigidbody;
                if (ra == null || !ra.detectCollisions) continue;
                foreach (Collider b in live)
                {
                    if (a == b) continue;
                    var key = Key(a, b);
                    if (now.ContainsKey(key) || ignored.Contains(key)) continue;
                    Rigidbody rbB = b.attachedRigidbody;
                    if (rbB == ra || rbB != null && !rbB.detectCollisions) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!trigger && ra.isKinematic && (rbB == null || rbB.isKinematic)) continue;
                    if (bounds[a].Intersects(bounds[b])) now[key] = (a, b, trigger);
                }
            }
            var old = contacts;
            contacts = now;
            foreach (var p in now) Dispatch(p.Value.a, p.Value.b, p.Value.trigger, old.ContainsKey(p.Key) ? "Stay" : "Enter");
            foreach (var p in old)
                if (!now.ContainsKey(p.Key) && p.Value.a && p.Value.b && p.Value.a.live && p.Value.b.live)
                    Dispatch(p.Value.a, p.Value.b, p.Value.trigger, "Exit");
        }

        static void Dispatch(Collider a, Collider b, bool trigger, string phase)
        {
            if (trigger)
            {
                Send(a, "OnTrigger" + phase, b);
                Send(b, "OnTrigger" + phase, a);
                return;
            }
            Send(a, "OnCollision" + phase, MakeCollision(a, b));
            Send(b, "OnCollision" + phase, MakeCollision(b, a));
        }
        static Collision MakeCollision(Collider self, Collider other)
        {
            Rigidbody rs = self.attachedRigidbody, ro = other.attachedRigidbody;
            Vector3 vs = rs != null ? rs.velocity : Vector3.zero, vo = ro != null ? ro.velocity : Vector3.zero;
            Bounds bs = self.bounds, bo = other.bounds;
            Vector3 point = new Vector3(Mid(bs.min.x, bs.max.x, bo.min.x, bo.max.x), Mid(bs.min.y, bs.max.y, bo.min.y, bo.max.y), Mid(bs.min.z, bs.max.z, bo.min.z, bo.max.z));
            Vector3 normal = (bs.center - bo.center).normalized;
            return new Collision
            {
                collider = other, rigidbody = ro, relativeVelocity = vo - vs,
                contacts = new[] { new ContactPoint { point = point, normal = normal, thisCollider = self, otherCollider = other } }
            };
        }
        static float Mid(float amin, float amax, float bmin, float bmax) { return (Math.Max(amin, bmin) + Math.Min(amax, bmax)) / 2f; }

        // The message goes to the collider's object and, if different, to its Rigidbody's object.
        static void Send(Collider c, string message, object arg)
        {
            GameObject go = c.gameObject;
            Rigidbody rb = c.attachedRigidbody;
            SendTo(go, message, arg);
            if (rb != null && rb.gameObject != go) SendTo(rb.gameObject, message, arg);
        }
        static void SendTo(GameObject go, string message, object arg)
        {
            if (go.destroyed || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) Lifecycle.Send(mb, message, arg);
        }

        internal static void Reset() { contacts.Clear(); ignored.Clear(); colliders.Clear(); bodies.Clear(); }
    }
}
