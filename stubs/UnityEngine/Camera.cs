// Stand-in for UnityEngine's Camera (engine stand-in; no real engine here): perspective math only, nothing drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

    public sealed class Camera : Behaviour
    {
        internal static readonly List<Camera> live = new List<Camera>();
        float? _aspect;

        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; }
        public float aspect { get { return _aspect ?? (float)Screen.width / Screen.height; } set { _aspect = value; } }
        public void ResetAspect() { _aspect = null; }
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }
        public Rect pixelRect { get { return new Rect(0f, 0f, Screen.width, Screen.height); } }

        internal override void OnLive(bool on) { if (on) live.Add(this); else live.Remove(this); }

        public static Camera main
        {
            get
            {
                foreach (Camera c in live) if (c.enabled && !c.destroyed && c.gameObject.tag == "MainCamera") return c;
                return null;
            }
        }
        public static Camera current { get { return main; } }
        public static Camera[] allCameras { get { return live.ToArray(); } }
        public static int allCamerasCount { get { return live.Count; } }

        float TanHalf { get { return (float)Math.Tan(fieldOfView * Math.PI / 360.0); } }

        // Camera-space direction (+z forward) through a viewport point (0..1).
        Vector3 ViewDir(float vx, float vy)
        {
            float th = TanHalf;
            return new Vector3((2f * vx - 1f) * th * aspect, (2f * vy - 1f) * th, 1f);
        }
        public Ray ViewportPointToRay(Vector3 pos)
        {
            Transform t = transform;
            Vector3 d = ViewDir(pos.x, pos.y);
            return new Ray(t.position + t.rotation * (d * nearClipPlane), (t.rotation * d).normalized);
        }
        public Ray ScreenPointToRay(Vector3 pos) { return ViewportPointToRay(new Vector3(pos.x / Screen.width, pos.y / Screen.height, pos.z)); }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Transform t = transform;
            Vector3 l = Quaternion.Inverse(t.rotation) * (position - t.position);
            float z = Math.Abs(l.z) < 1e-6f ? 1e-6f : l.z;
            float th = TanHalf;
            return new Vector3((l.x / (z * th * aspect) + 1f) / 2f, (l.y / (z * th) + 1f) / 2f, l.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }
        public void Render() { }
    }
}
