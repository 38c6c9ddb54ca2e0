// Stand-in for UnityEngine's Camera, Screen and GeometryUtility (engine stand-in; no real engine here):
// a 1280x720 screen, perspective math only, nothing drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public sealed class Screen
{
    public static int width => 1280;
    public static int height => 720;
}

public sealed class Camera : Behaviour
{
    static readonly List<Camera> live = new List<Camera>();
    public float fieldOfView { get; set; } = 60f;
    public float nearClipPlane { get; set; } = 0.3f;
    public float farClipPlane { get; set; } = 1000f;
    /// <summary>
    /// This stub makes the aspect read-only and fixes it at 1280/720; Unity's Camera.aspect can be
    /// set, and otherwise it follows the camera's viewport on the real screen.
    /// </summary>
    public float aspect => (float)Screen.width / Screen.height;
    internal override void OnLive(bool on) { if (on) live.Add(this); else live.Remove(this); }
    public static Camera main => live.Find(c => c.enabled && !c.destroyed && c.gameObject.tag == "MainCamera");
    internal float TanHalf => (float)Math.Tan(fieldOfView * Math.PI / 360.0);

    public Ray ScreenPointToRay(Vector3 pos)
    {
        Transform t = transform;
        float th = TanHalf;
        Vector3 d = new Vector3((2f * pos.x / Screen.width - 1f) * th * aspect, (2f * pos.y / Screen.height - 1f) * th, 1f);
        return new Ray(t.position + t.rotation * (d * nearClipPlane), (t.rotation * d).normalized);
    }
    public Vector3 WorldToScreenPoint(Vector3 position)
    {
        Transform t = transform;
        Vector3 l = Quaternion.Inverse(t.rotation) * (position - t.position);
        float z = Math.Abs(l.z) < 1e-6f ? 1e-6f : l.z, th = TanHalf;
        return new Vector3((l.x / (z * th * aspect) + 1f) / 2f * Screen.width, (l.y / (z * th) + 1f) / 2f * Screen.height, l.z);
    }
}

public sealed class GeometryUtility
{
    // Planes with inward normals, in Unity's order: left, right, bottom, top, near, far.
    public static Plane[] CalculateFrustumPlanes(Camera camera)
    {
        Transform t = camera.transform;
        Vector3 p = t.position, f = t.forward, r = t.right, u = t.up;
        float th = camera.TanHalf, tw = th * camera.aspect;
        return new[] { new Plane((r + f * tw).normalized, p), new Plane((f * tw - r).normalized, p), new Plane((u + f * th).normalized, p),
            new Plane((f * th - u).normalized, p), new Plane(f, p + f * camera.nearClipPlane), new Plane(Vector3.zero - f, p + f * camera.farClipPlane) };
    }
    public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
    {
        Vector3 c = bounds.center, e = bounds.extents;
        foreach (Plane pl in planes)
        {
            Vector3 n = pl.normal;
            if (Vector3.Dot(n, c) + pl.distance + e.x * Math.Abs(n.x) + e.y * Math.Abs(n.y) + e.z * Math.Abs(n.z) < 0f) return false;
        }
        return true;
    }
}
