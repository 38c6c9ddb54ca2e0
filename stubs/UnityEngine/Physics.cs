// Stand-in for UnityEngine's Physics, LayerMask, Collider, BoxCollider, SphereCollider, Rigidbody, RaycastHit and Collision
// (engine stand-in; no real engine here): axis-aligned bounds overlaps, slab raycasts, no collision response.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public struct LayerMask
{
    /// <summary>
    /// The layer names are fixed in this table. Unity reads user layer names from the project's tag
    /// and layer settings.
    /// </summary>
    static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "Vehicle", "Building", "Ground" };
    int m_Mask;
    public static implicit operator int(LayerMask mask) => mask.m_Mask;
    public static implicit operator LayerMask(int intVal) => new LayerMask { m_Mask = intVal };
    public static int NameToLayer(string layerName) => Array.IndexOf(names, layerName);
    public static int GetMask(params string[] layerNames) => layerNames.Select(NameToLayer).Where(l => l >= 0).Aggregate(0, (m, l) => m | 1 << l);
}

public struct RaycastHit
{
    public Vector3 point, normal;
    public float distance;
    public Collider collider;
    /// <summary>
    /// This always gives the hit collider's transform. In Unity, when the collider has an attached
    /// Rigidbody, the Rigidbody's transform is returned instead.
    /// </summary>
    public Transform transform => collider?.transform;
}

public class Collision
{
    public Collider collider { get; internal set; }
    public Rigidbody rigidbody { get; internal set; }
    // As in Unity: the other body's object when it has a Rigidbody, else the collider's.
    public GameObject gameObject => rigidbody != null ? rigidbody.gameObject : collider.gameObject;
    public Vector3 relativeVelocity { get; internal set; }
}

public class Collider : Component
{
    bool _enabled = true;
    public bool enabled { get => _enabled; set { if (_enabled != value) { _enabled = value; Lifecycle.Refresh(this); } } }
    public bool isTrigger { get; set; }
    internal override bool selfEnabled => _enabled;
    internal override void OnLive(bool on) { if (on) Physics.colliders.Add(this); else Physics.colliders.Remove(this); }
    public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>(true);
    public Bounds bounds => WorldBounds();
    internal virtual Bounds WorldBounds() => new Bounds(transform.position, Vector3.zero);
}

public class BoxCollider : Collider
{
    public Vector3 center { get; set; } = Vector3.zero;
    public Vector3 size { get; set; } = Vector3.one;
    // Axis-aligned bounds of the local box's eight corners.
    internal override Bounds WorldBounds()
    {
        var b = new Bounds(transform.TransformPoint(center), Vector3.zero);
        for (int i = 0; i < 8; i++)
            b.Encapsulate(transform.TransformPoint(center + Vector3.Scale(size, new Vector3((i & 1) - 0.5f, (i >> 1 & 1) - 0.5f, (i >> 2 & 1) - 0.5f))));
        return b;
    }
}

public class SphereCollider : Collider
{
    public Vector3 center { get; set; } = Vector3.zero;
    public float radius { get; set; } = 0.5f;
    internal override Bounds WorldBounds()
    {
        Vector3 s = transform.lossyScale;
        float d = 2f * radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
        return new Bounds(transform.TransformPoint(center), new Vector3(d, d, d));
    }
}

// Moves by its velocity each fixed step, slowed by drag; no gravity.
public sealed class Rigidbody : Component
{
    public Vector3 velocity { get; set; }
    public Vector3 angularVelocity { get; set; }
    public float drag { get; set; }
    public float mass { get; set; } = 1f;
    public bool isKinematic { get; set; }
    public Vector3 centerOfMass { get; set; }
    internal override void OnLive(bool on) { if (on) Physics.bodies.Add(this); else Physics.bodies.Remove(this); }

    internal void Integrate(float dt)
    {
        if (isKinematic) return;
        Vector3 v = velocity * Math.Max(0f, 1f - drag * dt), w = angularVelocity * Math.Max(0f, 1f - 0.05f * dt);
        if (w.magnitude > 7f) w = w.normalized * 7f;
        velocity = v;
        angularVelocity = w;
        transform.position += v * dt;
        float speed = w.magnitude;
        if (speed > 0f) transform.rotation = Quaternion.AngleAxis(speed * dt * 57.29578f, w / speed) * transform.rotation;
    }
}

public class Physics
{
    internal static readonly List<Collider> colliders = new List<Collider>();
    internal static readonly List<Rigidbody> bodies = new List<Rigidbody>();
    static Dictionary<(int, int), (Collider a, Collider b, bool trigger)> contacts = new Dictionary<(int, int), (Collider, Collider, bool)>();

    // Nearest non-trigger collider bounds on the mask's layers.
    public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = -5)
    {
        hitInfo = default(RaycastHit);
        Vector3 dir = ray.direction.normalized;
        bool any = false;
        if (dir.sqrMagnitude == 0f) return false;
        // Each collider is tested through its axis-aligned world bounds, so a sphere or a rotated
        // box is hit as its enclosing box, and triggers are always skipped. Unity tests the
        // collider's real shape and, by default, lets raycasts hit triggers.
        foreach (Collider c in Live())
            if ((layerMask & 1 << c.gameObject.layer) != 0 && !c.isTrigger && Slab(c.bounds, ray.origin, dir, maxDistance, out float d, out Vector3 n) && (!any || d < hitInfo.distance))
            {
                hitInfo = new RaycastHit { collider = c, distance = d, point = ray.origin + dir * d, normal = n };
                any = true;
            }
        return any;
    }
    static Collider[] Live() => colliders.Where(c => c.live && !c.destroyed).ToArray();

    // Ray against an axis-aligned box; a ray that starts inside the box does not hit it.
    static bool Slab(Bounds b, Vector3 o, Vector3 d, float maxDistance, out float distance, out Vector3 normal)
    {
        distance = 0f; normal = Vector3.zero;
        Vector3 min = b.min, max = b.max;
        float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
        int axis = -1;
        for (int i = 0; i < 3; i++)
        {
            float oi = C(o, i), di = C(d, i), lo = C(min, i), hi = C(max, i);
            if (Math.Abs(di) < 1e-9f) { if (oi < lo || oi > hi) return false; continue; }
            float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
            if (t1 > t2) (t1, t2) = (t2, t1);
            if (t1 > tmin) { tmin = t1; axis = i; }
            if (t2 < tmax) tmax = t2;
            if (tmin > tmax) return false;
        }
        if (tmin < 0f || tmin > maxDistance || axis < 0) return false;
        distance = tmin;
        float sign = C(d, axis) > 0f ? -1f : 1f;
        normal = new Vector3(axis == 0 ? sign : 0f, axis == 1 ? sign : 0f, axis == 2 ? sign : 0f);
        return true;
    }
    static float C(Vector3 v, int i) => i == 0 ? v.x : i == 1 ? v.y : v.z;

    // One physics step: bodies move, then overlaps raise trigger / collision messages (Enter/Stay/Exit).
    internal static void Step(float dt)
    {
        foreach (Rigidbody rb in bodies.ToArray()) if (rb.live && !rb.destroyed) rb.Integrate(dt);
        Collider[] live = Live();
        var bounds = live.ToDictionary(c => c, c => c.bounds);
        var now = new Dictionary<(int, int), (Collider a, Collider b, bool trigger)>();
        foreach (Collider a in live)
        {
            Rigidbody ra = a.attachedRigidbody;
            if (ra == null) continue;
            foreach (Collider b in live)
            {
                var key = a.id < b.id ? (a.id, b.id) : (b.id, a.id);
                Rigidbody rbB = b.attachedRigidbody;
                if (a == b || now.ContainsKey(key) || rbB == ra) continue;
                bool trigger = a.isTrigger || b.isTrigger;
                if (!trigger && ra.isKinematic && (rbB == null || rbB.isKinematic)) continue;
                if (bounds[a].Intersects(bounds[b])) now[key] = (a, b, trigger);
            }
        }
        var old = contacts;
        contacts = now;
        foreach (var p in now) Dispatch(p.Value.a, p.Value.b, p.Value.trigger, old.ContainsKey(p.Key) ? "Stay" : "Enter");
        foreach (var p in old)
            if (!now.ContainsKey(p.Key) && p.Value.a && p.Value.b && p.Value.a.live && p.Value.b.live) Dispatch(p.Value.a, p.Value.b, p.Value.trigger, "Exit");
    }

    static void Dispatch(Collider a, Collider b, bool trigger, string phase)
    {
        Send(a, (trigger ? "OnTrigger" : "OnCollision") + phase, trigger ? b : (object)MakeCollision(a, b));
        Send(b, (trigger ? "OnTrigger" : "OnCollision") + phase, trigger ? a : (object)MakeCollision(b, a));
    }
    static Collision MakeCollision(Collider self, Collider other)
    {
        Rigidbody rs = self.attachedRigidbody, ro = other.attachedRigidbody;
        return new Collision { collider = other, rigidbody = ro, relativeVelocity = (ro != null ? ro.velocity : Vector3.zero) - (rs != null ? rs.velocity : Vector3.zero) };
    }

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

    internal static void Reset() { contacts.Clear(); colliders.Clear(); bodies.Clear(); }
}
