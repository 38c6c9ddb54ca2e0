// Stand-in for UnityEditor's Handles (editor stand-in): scene-view labels are recorded, nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

namespace UnityEditor
{
    public sealed class Handles
    {
        /// <summary>Every Label call as (world position, text); never cleared by the engine.</summary>
        public static List<KeyValuePair<Vector3, string>> labels = new List<KeyValuePair<Vector3, string>>();
        public static Color color = Color.white;
        public static Matrix4x4 matrix = Matrix4x4.identity;

        public static void Label(Vector3 position, string text) { labels.Add(new KeyValuePair<Vector3, string>(matrix.MultiplyPoint3x4(position), text)); }
        public static void Label(Vector3 position, string text, GUIStyle style) { Label(position, text); }
    }
}
