// Stand-in for UnityEditor's Handles (the editor's scene-view label): nothing drawn, labels recorded.
using System.Collections.Generic;
using UnityEngine;

namespace UnityEditor
{
    public sealed class Handles
    {
        public static readonly List<KeyValuePair<Vector3, string>> labels = new List<KeyValuePair<Vector3, string>>();
        public static void Label(Vector3 position, string text) => labels.Add(new KeyValuePair<Vector3, string>(position, text));
    }
}
