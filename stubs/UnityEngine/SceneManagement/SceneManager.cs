// Stand-in for UnityEngine.SceneManagement's SceneManager, Scene and LoadSceneMode (engine stand-in; no real engine here).
// A scene's objects come from the builder the host registers by its name.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement;

public enum LoadSceneMode { Single = 0, Additive = 1 }

public struct Scene
{
    internal readonly SceneData data;
    internal Scene(SceneData data) { this.data = data; }
    public string name => data?.name;
    public bool isLoaded => data != null && data.loaded;
    public static bool operator ==(Scene lhs, Scene rhs) => lhs.data == rhs.data;
    public static bool operator !=(Scene lhs, Scene rhs) => lhs.data != rhs.data;
    public override bool Equals(object other) => other is Scene s && s.data == data;
    public override int GetHashCode() => data?.GetHashCode() ?? 0;
    public override string ToString() => name ?? "(invalid scene)";
}

public class SceneManager
{
    internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
    static readonly List<SceneData> scenes = new List<SceneData>();
    static readonly List<KeyValuePair<AsyncOperation, Action>> pending = new List<KeyValuePair<AsyncOperation, Action>>();
    static SceneData active, ddol;
    internal static SceneData building;

    public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
    public static event UnityAction<Scene> sceneUnloaded;

    public static Scene GetActiveScene() => new Scene(Active());

    // LoadScene applies at the end of the current frame; called outside a frame (host, tests) it applies at once.
    public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
    {
        LoadSceneAsync(sceneName, mode);
        if (!Engine.inFrame) ProcessPending();
    }
    public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
    {
        if (sceneName == null || !builders.ContainsKey(sceneName)) { Debug.LogError("Scene '" + sceneName + "' couldn't be loaded: no builder registered."); return null; }
        return Queue(() => Load(sceneName, mode));
    }
    public static AsyncOperation UnloadSceneAsync(string sceneName)
    {
        SceneData d = scenes.FirstOrDefault(s => s.name == sceneName);
        if (d == null) { Debug.LogError("Scene to unload is invalid"); return null; }
        // This lets the last loaded scene be unloaded, leaving no scene until Active recreates
        // one. Unity refuses to unload the last loaded scene and reports an error.
        return Queue(() => { if (d.loaded) Unload(d); });
    }
    static AsyncOperation Queue(Action action)
    {
        var op = new AsyncOperation();
        pending.Add(new KeyValuePair<AsyncOperation, Action>(op, action));
        return op;
    }

    internal static SceneData Active()
    {
        if (active == null || !active.loaded)
        {
            active = scenes.FirstOrDefault();
            if (active == null) scenes.Add(active = new SceneData { name = "Untitled", loaded = true });
        }
        return active;
    }
    internal static SceneData DontDestroyScene() => ddol ?? (ddol = new SceneData { name = "DontDestroyOnLoad", loaded = true });
    // Every loaded scene, DontDestroyOnLoad last.
    internal static IEnumerable<SceneData> Loaded() => ddol == null ? scenes.ToArray() : scenes.Append(ddol).ToArray();

    internal static void MoveToScene(GameObject root, SceneData d)
    {
        if (root.sceneData == d) return;
        root._transform.Detach();
        SceneData.AddRoot(d, root);
        Lifecycle.RefreshTree(root);
    }

    // End of frame: applies queued loads and unloads in order.
    internal static void ProcessPending()
    {
        while (pending.Count > 0)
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
        var d = new SceneData { name = name, loaded = true, building = true, created = new List<GameObject>() };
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
        foreach (SceneData d in Loaded())
        {
            foreach (GameObject root in d.roots.ToArray()) Lifecycle.DestroyNow(root);
            d.loaded = false;
        }
        scenes.Clear();
        active = ddol = building = null;
        sceneLoaded = KeepStatic(sceneLoaded);
        sceneUnloaded = KeepStatic(sceneUnloaded);
    }
    // Drops handlers that belong to engine objects (all destroyed by a reset); static handlers stay.
    static T KeepStatic<T>(T d) where T : Delegate =>
        d == null ? null : (T)Delegate.Combine(d.GetInvocationList().Where(h => !(h.Target is Object)).ToArray());
}
