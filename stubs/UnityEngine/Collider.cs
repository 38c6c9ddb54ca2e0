// Stand-in for UnityEngine's Collider (engine stand-in; no real engine here): world bounds, axis aligned.
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        bool _enabled = true;
        public bool enabled { get { return _enabled; } set { if (_enabled == value) return; _enabled = value; Lifecycle.Refresh(this); } }
        public bool isTrigger { get; set; }
        public float contactOffset { get; set; } = 0.01f;
        internal override bool selfEnabled { get { return _enabled; } }
        internal override void OnLive(bool on) { if (on) Physics.colliders.Add(this); else Physics.colliders.Remove(this); }

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent) { Rigidbody rb = t.gameObject.GetComponent<Rigidbody>(); if (rb != null) return rb; }
                return null;
            }
        }
        public Bounds bounds { get { return WorldBounds(); } }
        internal virtual Bounds WorldBounds() { return new Bounds(transform.position, Vector3.zero); }

        public Vector3 ClosestPointOnBounds(Vector3 position)
        {
            Bounds b = bounds; Vector3 min = b.min, max = b.max;
            return new Vector3(Math.Clamp(position.x, min.x, max.x), Math.Clamp(position.y, min.y, max.y), Math.Clamp(position.z, min.z, max.z));
        }
        public Vector3 ClosestPoint(Vector3 position) { return ClosestPointOnBounds(position); }
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            if (!Physics.Slab(bounds, ray.origin, ray.direction.normalized, maxDistance, out float d, out Vector3 n)) return false;
            hitInfo = new RaycastHit { collider = this, distance = d, point = ray.origin + ray.direction.normalized * d, normal = n };
            return true;
        }

        // Axis-aligned bounds of a local box (center, size) under this transform.
        internal Bounds BoxBounds(Vector3 center, Vector3 size)
        {
            float minX = float.MaxValue, minY = float.MaxValue, minZ = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue, maxZ = float.MinValue;
            for (int i = 0; i < 8; i++)
            {
                Vector3 p = transform.TransformPoint(new Vector3(center.x + size.x * ((i & 1) == 0 ? -0.5f : 0.5f),
                    center.y + size.y * ((i & 2) == 0 ? -0.5f : 0.5f), center.z + size.z * ((i & 4) == 0 ? -0.5f : 0.5f)));
                minX = Math.Min(minX, p.x); minY = Math.Min(minY, p.y); minZ = Math.Min(minZ, p.z);
                maxX = Math.Max(maxX, p.x); maxY = Math.Max(maxY, p.y); maxZ = Math.Max(maxZ, p.z);
            }
            return new Bounds(new Vector3((minX + maxX) / 2f, (minY + maxY) / 2f, (minZ + maxZ) / 2f), new Vector3(maxX - minX, maxY - minY, maxZ - minZ));
        }
    }
}
