// Stand-in for UnityEngine's Component, Behaviour and MonoBehaviour (engine stand-in; no real engine here).
using System;
using System.Collections;

namespace UnityEngine;

public class Component : Object
{
    internal GameObject _gameObject;
    // Engine-side state: Awake done, live (OnEnable ran), Start done / queued.
    internal bool awoken, live, started, startQueued;

    public GameObject gameObject => _gameObject;
    public Transform transform => _gameObject._transform;
    public override string name { get => _gameObject.name; set => _gameObject.name = value; }
    /// <summary>
    /// Any string is taken as a tag here, unlike Unity, which rejects a tag not defined in the
    /// project.
    /// </summary>
    public string tag { get => _gameObject.tag; set => _gameObject.tag = value; }

    // Whether the component itself is switched on; hook for engine components going live or not.
    internal virtual bool selfEnabled => true;
    internal virtual void OnLive(bool on) { }

    public Component GetComponent(Type type) => _gameObject.GetComponent(type);
    public T GetComponent<T>() => _gameObject.GetComponent<T>();
    public T[] GetComponents<T>() => _gameObject.GetComponents<T>();
    public T GetComponentInChildren<T>(bool includeInactive = false) => _gameObject.GetComponentInChildren<T>(includeInactive);
    public T[] GetComponentsInChildren<T>(bool includeInactive = false) => _gameObject.GetComponentsInChildren<T>(includeInactive);
    public T GetComponentInParent<T>(bool includeInactive = false) => _gameObject.GetComponentInParent<T>(includeInactive);
    public T[] GetComponentsInParent<T>(bool includeInactive = false) => _gameObject.GetComponentsInParent<T>(includeInactive);
}

public class Behaviour : Component
{
    internal bool _enabled = true;
    public bool enabled { get => _enabled; set { if (_enabled != value) { _enabled = value; Lifecycle.Refresh(this); } } }
    public bool isActiveAndEnabled => _enabled && live;
    internal override bool selfEnabled => _enabled;
}

public class MonoBehaviour : Behaviour
{
    public Coroutine StartCoroutine(IEnumerator routine)
    {
        if (routine == null) return null;
        if (destroyed || !_gameObject.activeInHierarchy) { Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!"); return null; }
        return Coroutine.Start(this, routine);
    }
    public void StopCoroutine(Coroutine routine) { if (routine != null && routine.owner == this) routine.done = true; }
    public void StopAllCoroutines() => Coroutine.StopWhere(c => c.owner == this);
    public static void print(object message) => Debug.Log(message);
}
