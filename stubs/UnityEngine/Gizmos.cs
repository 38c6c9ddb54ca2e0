// Stand-in for UnityEngine's Gizmos (engine stand-in): nothing is drawn, line segments are recorded.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Every shape is recorded in <see cref="lines"/> as world-space segments (after <see cref="matrix"/>):
    /// DrawLine/DrawRay one segment; wire and solid cubes their 12 edges; wire and solid spheres three
    /// great circles of <see cref="CircleSegments"/> segments each. The Engine does not clear the list;
    /// Engine.Reset only restores color and matrix.
    /// </summary>
    public sealed class Gizmos
    {
        public const int CircleSegments = 16;
        public static List<KeyValuePair<Vector3, Vector3>> lines = new List<KeyValuePair<Vector3, Vector3>>();
        public static Color color = Color.white;
        public static Matrix4x4 matrix = Matrix4x4.identity;

        static Gizmos() { Engine.onReset += () => { color = Color.white; matrix = Matrix4x4.identity; }; }

        static void Add(Vector3 from, Vector3 to)
        {
            lines.Add(new KeyValuePair<Vector3, Vector3>(matrix.MultiplyPoint3x4(from), matrix.MultiplyPoint3x4(to)));
        }

        public static void DrawLine(Vector3 from, Vector3 to) { Add(from, to); }
        public static void DrawRay(Vector3 from, Vector3 direction) { Add(from, from + direction); }
        public static void DrawRay(Ray r) { Add(r.origin, r.origin + r.direction); }

        public static void DrawWireCube(Vector3 center, Vector3 size)
        {
            Vector3 e = size * 0.5f;
            var c = new Vector3[8];
            for (int i = 0; i < 8; i++)
                c[i] = center + new Vector3((i & 1) != 0 ? e.x : -e.x, (i & 2) != 0 ? e.y : -e.y, (i & 4) != 0 ? e.z : -e.z);
            for (int i = 0; i < 8; i++)
                for (int bit = 1; bit < 8; bit <<= 1)
                    if ((i & bit) == 0) Add(c[i], c[i | bit]);
        }
        public static void DrawCube(Vector3 center, Vector3 size) { DrawWireCube(center, size); }

        public static void DrawWireSphere(Vector3 center, float radius)
        {
            for (int axis = 0; axis < 3; axis++)
                for (int i = 0; i < CircleSegments; i++)
                    Add(center + CirclePoint(axis, i, radius), center + CirclePoint(axis, i + 1, radius));
        }
        public static void DrawSphere(Vector3 center, float radius) { DrawWireSphere(center, radius); }

        static Vector3 CirclePoint(int axis, int i, float r)
        {
            double a = 2 * Math.PI * i / CircleSegments;
            float s = (float)Math.Sin(a) * r, c = (float)Math.Cos(a) * r;
            return axis == 0 ? new Vector3(c, s, 0f) : axis == 1 ? new Vector3(c, 0f, s) : new Vector3(0f, c, s);
        }
    }
}
