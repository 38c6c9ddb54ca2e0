// Stand-in for UnityEngine.SceneManagement's Scene (engine stand-in; no real engine here).
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal readonly SceneData data;
        internal Scene(SceneData data) { this.data = data; }

        public string name { get { return data?.name; } }
        public bool isLoaded { get { return data != null && data.loaded; } }
        public int buildIndex { get { return data == null ? -1 : data.buildIndex; } }
        public int handle { get { return data == null ? 0 : data.handle; } }
        public string path { get { return data == null ? null : "Assets/Scenes/" + data.name + ".unity"; } }
        public int rootCount { get { return data == null ? 0 : data.roots.Count; } }
        public bool IsValid() { return data != null; }
        public GameObject[] GetRootGameObjects() { return data == null ? new GameObject[0] : data.roots.ToArray(); }
        public void GetRootGameObjects(List<GameObject> rootGameObjects) { rootGameObjects.Clear(); rootGameObjects.AddRange(GetRootGameObjects()); }

        public static bool operator ==(Scene lhs, Scene rhs) { return lhs.data == rhs.data; }
        public static bool operator !=(Scene lhs, Scene rhs) { return lhs.data != rhs.data; }
        public override bool Equals(object other) { return other is Scene s && s.data == data; }
        public override int GetHashCode() { return handle; }
        public override string ToString() { return name ?? "(invalid scene)"; }
    }
}
