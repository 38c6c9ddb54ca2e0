// Stand-in for UnityEngine.SceneManagement's SceneManager and LoadSceneMode (engine stand-in; no real engine here).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }
    public enum UnloadSceneOptions { None = 0, UnloadAllEmbeddedSceneObjects = 1 }

    public class SceneManager
    {
        internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static readonly List<string> buildOrder = new List<string>();
        internal static readonly List<SceneData> scenes = new List<SceneData>();
        static readonly List<KeyValuePair<AsyncOperation, Action>> pending = new List<KeyValuePair<AsyncOperation, Action>>();
        static SceneData active, ddol;
        internal static SceneData building;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        public static int sceneCount { get { return scenes.Count; } }
        public static int sceneCountInBuildSettings { get { return buildOrder.Count; } }

        public static Scene GetActiveScene() { return new Scene(Active()); }
        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded || !scenes.Contains(scene.data)) return false;
            Scene old = GetActiveScene();
            active = scene.data;
            activeSceneChanged?.Invoke(old, scene);
            return true;
        }
        public static Scene GetSceneAt(int index) { return new Scene(scenes[index]); }
        public static Scene GetSceneByName(string name) { return new Scene(scenes.FirstOrDefault(s => s.name == name)); }
        public static Scene GetSceneByBuildIndex(int buildIndex) { return new Scene(scenes.FirstOrDefault(s => s.buildIndex == buildIndex)); }

        // LoadScene applies at the end of the current frame; called outside a frame (host, tests) it applies at once.
        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) { LoadScene(NameOf(sceneBuildIndex), mode); }
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            LoadSceneAsync(sceneName, mode);
            if (!Engine.inFrame) ProcessPending();
        }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) { return LoadSceneAsync(NameOf(sceneBuildIndex), mode); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            if (sceneName == null || !builders.ContainsKey(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return null;
            }
            var op = new AsyncOperation();
            pending.Add(new KeyValuePair<AsyncOperation, Action>(op, () => Load(sceneName, mode)));
            return op;
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName) { return UnloadSceneAsync(GetSceneByName(sceneName)); }
        public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex) { return UnloadSceneAsync(GetSceneByBuildIndex(sceneBuildIndex)); }
        public static AsyncOperation UnloadSceneAsync(Scene scene) { return UnloadSceneAsync(scene, UnloadSceneOptions.None); }
        public static AsyncOperation UnloadSceneAsync(Scene scene, UnloadSceneOptions options)
        {
            if (!scene.isLoaded || !scenes.Contains(scene.data))
            {
                Debug.LogError("Scene to unload is invalid");
                return null;
            }
            var op = new AsyncOperation();
            SceneData d = scene.data;
            pending.Add(new KeyValuePair<AsyncOperation, Action>(op, () => { if (d.loaded) Unload(d); }));
            return op;
        }

        public static void MoveGameObjectToScene(GameObject go, Scene scene)
        {
            if (go.transform.parent != null || !scene.isLoaded) { Debug.LogError("MoveGameObjectToScene: only root objects to a loaded scene."); return; }
            MoveToScene(go, scene.data);
        }

        static string NameOf(int buildIndex) { return buildIndex >= 0 && buildIndex < buildOrder.Count ? buildOrder[buildIndex] : null; }

        internal static SceneData Active()
        {
            if (active == null || !active.loaded)
            {
                active = scenes.FirstOrDefault();
                if (active == null) { active = new SceneData { name = "Untitled", loaded = true }; scenes.Add(active); }
            }
            return active;
        }
        internal static SceneData DontDestroyScene()
        {
            if (ddol == null) ddol = new SceneData { name = "DontDestroyOnLoad", loaded = true };
            return ddol;
        }
        // Every loaded scene, DontDestroyOnLoad last.
        internal static IEnumerable<SceneData> Loaded()
        {
            foreach (SceneData d in scenes.ToArray()) yield return d;
            if (ddol != null) yield return ddol;
        }

        internal static void MoveToScene(GameObject root, SceneData d)
        {
            if (root.sceneData == d) return;
            root._transform.Detach();
            SceneData.AddRoot(d, root);
            Lifecycle.RefreshTree(root);
        }

        // End of frame: applies queued loads and unloads in order; an op that waits for activation holds the rest.
        internal static void ProcessPending()
        {
            while (pending.Count > 0 && pending[0].Key.allowSceneActivation)
            {
                var p = pending[0];
                pending.RemoveAt(0);
                p.Value();
                p.Key.Complete();
            }
        }

        static void Load(string name, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (SceneData s in scenes.ToArray()) Unload(s);
                Time.OnLevelLoaded();
            }
            var d = new SceneData { name = name, buildIndex = buildOrder.IndexOf(name), loaded = true, building = true, created = new List<GameObject>() };
            scenes.Add(d);
            if (mode == LoadSceneMode.Single || active == null || !active.loaded) active = d;
            SceneData outer = building;
            building = d;
            try { builders[name](); }
            catch (Exception e) { Debug.LogException(e); }
            finally { building = outer; d.building = false; }
            foreach (GameObject go in d.created)
                if (!go.destroyed) foreach (Component c in go.components.ToArray()) Lifecycle.Refresh(c);
            d.created = null;
            sceneLoaded?.Invoke(new Scene(d), mode);
        }

        static void Unload(SceneData d)
        {
            foreach (GameObject root in d.roots.ToArray()) Lifecycle.DestroyNow(root);
            d.loaded = false;
            scenes.Remove(d);
            if (active == d) active = scenes.FirstOrDefault();
            sceneUnloaded?.Invoke(new Scene(d));
        }

        internal static void Reset()
        {
            pending.Clear();
            foreach (SceneData d in Loaded().ToArray())
            {
                foreach (GameObject root in d.roots.ToArray()) Lifecycle.DestroyNow(root);
                d.loaded = false;
            }
            scenes.Clear();
            active = null; ddol = null; building = null;
            sceneLoaded = KeepStatic(sceneLoaded); sceneUnloaded = KeepStatic(sceneUnloaded); activeSceneChanged = KeepStatic(activeSceneChanged);
        }
        // Drops handlers that belong to engine objects (all destroyed by a reset); static handlers stay.
        static T KeepStatic<T>(T d) where T : Delegate
        {
            if (d == null) return null;
            return (T)Delegate.Combine(d.GetInvocationList().Where(h => !(h.Target is Object)).ToArray());
        }
    }
}
