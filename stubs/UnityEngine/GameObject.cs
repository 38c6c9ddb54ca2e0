// Stand-in for UnityEngine's GameObject and the scene bookkeeping behind Scene (engine stand-in; no real engine here).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public sealed class GameObject : Object
{
    internal readonly List<Component> components = new List<Component>();
    internal Transform _transform;
    internal bool _activeSelf = true, dying;
    internal SceneData sceneData;   // meaningful on roots only; null = asset (prefab), no scene
    public int layer;
    public string tag = "Untagged";

    public GameObject() : this("New Game Object") { }
    public GameObject(string name, params Type[] components)
    {
        this.name = name;
        _transform = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
        Attach(_transform);
        Engine.OnGameObjectCreated(this);
        foreach (Type t in components) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
    }

    public Transform transform => _transform;
    public GameObject gameObject => this;
    public bool activeSelf => _activeSelf;
    public bool activeInHierarchy => _activeSelf && !dying && (_transform.parent == null || _transform.parent.gameObject.activeInHierarchy);
    public Scene scene => new Scene(RootData());
    internal SceneData RootData() => _transform.root.gameObject.sceneData;
    internal bool inLoadedScene => RootData()?.loaded == true;

    public void SetActive(bool value)
    {
        if (_activeSelf == value) return;
        _activeSelf = value;
        Lifecycle.RefreshTree(this);
    }

    /// <summary>
    /// Only whole names are compared here, so a path such as "a/b" finds nothing, while Unity reads
    /// '/' as a step down the hierarchy.
    /// </summary>
    public static GameObject Find(string name) => Engine.AllGameObjects().FirstOrDefault(go => go.name == name && go.activeInHierarchy);

    internal void Attach(Component c)
    {
        c._gameObject = this;
        components.Add(c);
        Engine.allComponents.Add(c);
    }

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
    public Component AddComponent(Type type)
    {
        if (type == typeof(Transform)) return null;
        if (type == typeof(RectTransform))
        {
            if (!(_transform is RectTransform)) _transform.ReplaceWith(new RectTransform());
            return _transform;
        }
        foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
            foreach (Type req in new[] { r.m_Type0, r.m_Type1 })
                if (req != null && GetComponent(req) == null && !req.IsAbstract) AddComponent(req);
        Component c = (Component)Activator.CreateInstance(type, true);
        Attach(c);
        Lifecycle.Refresh(c);
        return c;
    }

    public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
    public T GetComponent<T>() => GetComponents<T>().FirstOrDefault();
    public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();

    IEnumerable<GameObject> SelfAndDescendants(bool includeInactive)
    {
        if (!includeInactive && !activeInHierarchy) yield break;
        yield return this;
        foreach (Transform child in _transform.children.ToArray())
            foreach (GameObject g in child.gameObject.SelfAndDescendants(includeInactive)) yield return g;
    }
    IEnumerable<GameObject> SelfAndAncestors(bool includeInactive)
    {
        for (Transform t = _transform; t != null; t = t.parent)
            if (includeInactive || t.gameObject.activeInHierarchy) yield return t.gameObject;
    }

    public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
    public T[] GetComponentsInChildren<T>(bool includeInactive = false) => SelfAndDescendants(includeInactive).SelectMany(g => g.GetComponents<T>()).ToArray();
    public T GetComponentInParent<T>(bool includeInactive = false) => GetComponentsInParent<T>(includeInactive).FirstOrDefault();
    public T[] GetComponentsInParent<T>(bool includeInactive = false) => SelfAndAncestors(includeInactive).SelectMany(g => g.GetComponents<T>()).ToArray();
}

// Bookkeeping behind Scene.
internal sealed class SceneData
{
    internal string name;
    internal bool loaded, building;
    internal readonly List<GameObject> roots = new List<GameObject>();
    internal List<GameObject> created;   // objects made while the builder runs (Awake after it)
    internal static void AddRoot(SceneData scene, GameObject go) { go.sceneData = scene; scene?.roots.Add(go); }
}
