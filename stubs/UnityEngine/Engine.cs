// Stand-in-only driver of the engine stand-in: what the host and the tests use to run frames (no real engine here).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public static class Engine
{
    internal static readonly List<Component> allComponents = new List<Component>();
    internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>(), pendingStart = new List<MonoBehaviour>();
    static readonly List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
    internal static SceneData holding;
    internal static int assetScope;
    internal static bool inFrame;
    static string pendingClick;
    static List<string> lastGui = new List<string>();

    public static string resourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources");
    public static bool quitRequested;
    public static List<string> openedUrls = new List<string>();
    public static string prefsFile;
    public static Action<string> log = Console.WriteLine;
    public static readonly List<string> errors = new List<string>();   // Debug.LogError/LogException messages since Reset
    public static event Action onReset;
    public static IReadOnlyList<string> guiLines => lastGui;

    public static void RegisterScene(string name, Action build) => SceneManager.builders[name] = build;
    public static void RegisterResource(string path, Object asset)
    {
        if (asset is GameObject go && go.transform.parent == null && go.sceneData != null) { go._transform.Detach(); Lifecycle.RefreshTree(go); }
        Resources.registered[path] = asset;
    }
    // Runs build with new GameObjects made as assets (prefabs): no scene, no Awake/OnEnable.
    public static T BuildAsset<T>(Func<T> build)
    {
        assetScope++;
        try { return build(); } finally { assetScope--; }
    }

    public static void Frames(int n) { for (int i = 0; i < n && !quitRequested; i++) Frame(); }
    public static void Wait(float seconds) => Frames(Math.Max(1, (int)Math.Ceiling(seconds / 0.02f - 1e-4)));

    public static void Frame()
    {
        inFrame = true;
        try
        {
            Time.BeginFrame();
            Input.BeginFrame();
            MonoBehaviour[] starting = pendingStart.ToArray();
            pendingStart.Clear();
            foreach (MonoBehaviour mb in starting) Lifecycle.RunStart(mb);
            // One FixedUpdate and one physics step run per frame here, whereas Unity runs as many
            // fixed steps as the elapsed time calls for, which can be several or none.
            if (Time.timeScale > 0f) { Phase("FixedUpdate"); Physics.Step(Time.fixedDeltaTime * Time.timeScale); }
            Phase("Update");
            Coroutine.StepAll();
            Phase("LateUpdate");
            GUI.drawn.Clear();
            GUI.clicked = pendingClick;
            pendingClick = null;
            Phase("OnGUI");
            GUI.clicked = null;
            lastGui = new List<string>(GUI.drawn);
            foreach (var p in destroyQueue.Where(p => p.Value <= Time.timeAsDouble + 1e-6).ToList())
            {
                destroyQueue.Remove(p);
                if (p.Key) Lifecycle.DestroyNow(p.Key);
            }
            SceneManager.ProcessPending();
        }
        finally { inFrame = false; }
    }
    static void Phase(string message)
    {
        foreach (MonoBehaviour mb in behaviours.ToArray())
            if (mb.live && mb.started && !mb.destroyed) Lifecycle.Send(mb, message, null);
    }
    // Sends OnApplicationPause(paused) to every live MonoBehaviour.
    public static void Pause(bool paused) { foreach (MonoBehaviour mb in behaviours.ToArray()) if (mb.live) Lifecycle.Send(mb, "OnApplicationPause", paused); }

    public static void Reset()
    {
        inFrame = false;
        SceneManager.Reset();
        destroyQueue.Clear();
        behaviours.Clear();
        pendingStart.Clear();
        allComponents.RemoveAll(c => c.destroyed);
        Coroutine.Clear();
        Physics.Reset();
        Time.Reset();
        Input.Reset();
        GUI.drawn.Clear();
        GUI.clicked = pendingClick = null;
        lastGui = new List<string>();
        PlayerPrefs.values.Clear();
        quitRequested = false;
        openedUrls.Clear();
        errors.Clear();
        Random.InitState(0);
        onReset?.Invoke();
    }

    public static void PressKey(KeyCode key) => Input.queued.Add(key);
    public static void SetMouse(Vector3 position, bool? down) => Input.SetMouse(position, down);
    public static void ClickGui(string text) => pendingClick = text;
    public static void LoadPrefs() => PlayerPrefs.Load();

    public static IEnumerable<GameObject> AllGameObjects()
    {
        var all = new List<GameObject>();
        foreach (SceneData d in SceneManager.Loaded()) foreach (GameObject root in d.roots.ToArray()) Collect(root, all);
        return all;
    }
    static void Collect(GameObject go, List<GameObject> all)
    {
        if (go.destroyed) return;
        all.Add(go);
        foreach (Transform t in go._transform.children) Collect(t.gameObject, all);
    }

    internal static void OnGameObjectCreated(GameObject go)
    {
        SceneData s = holding ?? (assetScope > 0 ? null : SceneManager.building ?? SceneManager.Active());
        SceneData.AddRoot(s, go);
        s?.created?.Add(go);
    }
    internal static void ScheduleDestroy(Object obj, double time)
    {
        if (!destroyQueue.Any(p => ReferenceEquals(p.Key, obj))) destroyQueue.Add(new KeyValuePair<Object, double>(obj, time));
    }
}
