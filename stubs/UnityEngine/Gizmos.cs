// Stand-in for UnityEngine's Gizmos (engine stand-in): nothing is drawn, line segments are recorded.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // Every shape goes to lines as world-space segments (after matrix): a wire cube its 12 edges, a sphere
    // three great circles of 16 segments. The Engine does not clear lines; Reset restores color and matrix.
    public sealed class Gizmos
    {
        public static List<KeyValuePair<Vector3, Vector3>> lines = new List<KeyValuePair<Vector3, Vector3>>();
        public static Color color = Color.white;
        public static Matrix4x4 matrix = Matrix4x4.identity;
        static Gizmos() { Engine.onReset += () => { color = Color.white; matrix = Matrix4x4.identity; }; }

        public static void DrawLine(Vector3 from, Vector3 to) => lines.Add(new KeyValuePair<Vector3, Vector3>(matrix.MultiplyPoint3x4(from), matrix.MultiplyPoint3x4(to)));
        public static void DrawWireCube(Vector3 center, Vector3 size)
        {
            Vector3 e = size * 0.5f;
            Vector3 C(int i) => center + new Vector3((i & 1) != 0 ? e.x : -e.x, (i & 2) != 0 ? e.y : -e.y, (i & 4) != 0 ? e.z : -e.z);
            for (int i = 0; i < 8; i++)
                for (int bit = 1; bit < 8; bit <<= 1)
                    if ((i & bit) == 0) DrawLine(C(i), C(i | bit));
        }
        public static void DrawWireSphere(Vector3 center, float r)
        {
            for (int axis = 0; axis < 3; axis++)
                for (int i = 0; i < 16; i++)
                    DrawLine(center + Circle(axis, i, r), center + Circle(axis, i + 1, r));
        }
        public static void DrawSphere(Vector3 center, float radius) => DrawWireSphere(center, radius);
        static Vector3 Circle(int axis, int i, float r)
        {
            float s = (float)Math.Sin(Math.PI * i / 8) * r, c = (float)Math.Cos(Math.PI * i / 8) * r;
            return axis == 0 ? new Vector3(c, s, 0f) : axis == 1 ? new Vector3(c, 0f, s) : new Vector3(0f, c, s);
        }
    }
}
