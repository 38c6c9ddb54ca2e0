// Stand-in for UnityEngine's GeometryUtility (engine stand-in; no real engine here): frustum planes and the AABB test.
using System;

namespace UnityEngine
{
    public sealed class GeometryUtility
    {
        // Planes with inward normals, in Unity's order: left, right, bottom, top, near, far.
        public static Plane[] CalculateFrustumPlanes(Camera camera)
        {
            var planes = new Plane[6];
            CalculateFrustumPlanes(camera, planes);
            return planes;
        }
        public static void CalculateFrustumPlanes(Camera camera, Plane[] planes)
        {
            Transform t = camera.transform;
            Vector3 p = t.position, f = t.forward, r = t.right, u = t.up;
            float th = (float)Math.Tan(camera.fieldOfView * Math.PI / 360.0), tw = th * camera.aspect;
            planes[0] = new Plane((r + f * tw).normalized, p);
            planes[1] = new Plane((f * tw - r).normalized, p);
            planes[2] = new Plane((u + f * th).normalized, p);
            planes[3] = new Plane((f * th - u).normalized, p);
            planes[4] = new Plane(f, p + f * camera.nearClipPlane);
            planes[5] = new Plane(Vector3.zero - f, p + f * camera.farClipPlane);
        }
        public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
        {
            Vector3 c = bounds.center, e = bounds.extents;
            foreach (Plane pl in planes)
            {
                Vector3 n = pl.normal;
                float r = e.x * Math.Abs(n.x) + e.y * Math.Abs(n.y) + e.z * Math.Abs(n.z);
                if (Vector3.Dot(n, c) + pl.distance + r < 0f) return false;
            }
            return true;
        }
    }
}
