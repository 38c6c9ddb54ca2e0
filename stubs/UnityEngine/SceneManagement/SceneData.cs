// Engine stand-in bookkeeping behind UnityEngine.SceneManagement's Scene (no real engine here).
using System.Collections.Generic;

namespace UnityEngine
{
    internal sealed class SceneData
    {
        static int nextHandle;
        internal readonly int handle = ++nextHandle;
        internal string name;
        internal int buildIndex = -1;
        internal bool loaded, building;
        internal readonly List<GameObject> roots = new List<GameObject>();
        internal List<GameObject> created;   // objects made while the builder runs (Awake after it)

        internal static void AddRoot(SceneData scene, GameObject go)
        {
            go.sceneData = scene;
            if (scene != null) scene.roots.Add(go);
        }
    }
}
