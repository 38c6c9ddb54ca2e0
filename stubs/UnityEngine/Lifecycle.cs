// Stand-in for the Unity engine's message dispatch (Awake, OnEnable, Start, ...) by reflection (engine stand-in).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

internal static class Lifecycle
{
    static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();
    const BindingFlags Flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    static MethodInfo FindMethod(Type type, string name)
    {
        if (cache.TryGetValue((type, name), out MethodInfo found)) return found;
        for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            found = t.GetMethods(Flags).Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethod)
                .OrderByDescending(m => m.GetParameters().Length).FirstOrDefault();
        return cache[(type, name)] = found;
    }

    // Calls a message on a MonoBehaviour if it defines it; returns whether it does.
    internal static bool Send(MonoBehaviour mb, string name, object arg) => Call(mb, name, arg, out object _);
    internal static bool Call(MonoBehaviour mb, string name, object arg, out object result)
    {
        result = null;
        MethodInfo m = FindMethod(mb.GetType(), name);
        if (m == null) return false;
        ParameterInfo[] ps = m.GetParameters();
        if (ps.Length == 1 && arg != null && !ps[0].ParameterType.IsInstanceOfType(arg)) return false;
        if (ps.Length == 1 && arg == null && ps[0].ParameterType.IsValueType) arg = Activator.CreateInstance(ps[0].ParameterType);
        try { result = m.Invoke(mb, ps.Length == 0 ? null : new[] { arg }); }
        catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
        return true;
    }

    static bool ObjectLive(GameObject go)
    {
        SceneData d = go.RootData();
        return !go.destroyed && go.activeInHierarchy && d != null && d.loaded && !d.building;
    }

    // Brings a component's state in line with its object: Awake once, OnEnable/OnDisable on changes.
    internal static void Refresh(Component c)
    {
        if (c.destroyed) return;
        bool objLive = ObjectLive(c._gameObject);
        MonoBehaviour mb = c as MonoBehaviour;
        if (objLive && !c.awoken)
        {
            c.awoken = true;
            if (mb != null) Send(mb, "Awake", null);
            if (c.destroyed) return;
            objLive = ObjectLive(c._gameObject);
        }
        bool want = objLive && c.selfEnabled;
        if (want && !c.live)
        {
            c.live = true;
            c.OnLive(true);
            if (mb == null) return;
            Engine.behaviours.Add(mb);
            if (!c.started && !c.startQueued) { c.startQueued = true; Engine.pendingStart.Add(mb); }
            Send(mb, "OnEnable", null);
        }
        else if (!want && c.live)
        {
            Disable(c);
            if (mb != null && !ObjectLive(c._gameObject)) mb.StopAllCoroutines();
        }
    }

    internal static void RefreshTree(GameObject go)
    {
        foreach (Component c in go.components.ToArray()) Refresh(c);
        foreach (Transform child in go._transform.children.ToArray()) RefreshTree(child.gameObject);
    }

    internal static void RunStart(MonoBehaviour mb)
    {
        mb.startQueued = false;
        if (mb.destroyed || !mb.live || mb.started) return;
        mb.started = true;
        if (Call(mb, "Start", null, out object r) && r is IEnumerator e) mb.StartCoroutine(e);
    }

    internal static void DestroyNow(Object o)
    {
        if (o.destroyed) return;
        if (o is GameObject go)
        {
            go.dying = true;
            var all = new List<GameObject>();
            Collect(go, all);
            foreach (GameObject g in all) foreach (Component c in g.components.ToArray()) Disable(c);
            foreach (GameObject g in all) foreach (Component c in g.components.ToArray()) Finish(c);
            go._transform.Detach();
            foreach (GameObject g in all) { g.destroyed = true; g.components.Clear(); }
            Engine.allComponents.RemoveAll(c => c.destroyed);
        }
        else if (o is Transform) Debug.LogError("Destroying the transform component is not permitted.");
        else if (o is Component c)
        {
            Disable(c);
            Finish(c);
            c._gameObject.components.Remove(c);
            Engine.allComponents.Remove(c);
        }
        else o.destroyed = true;
    }
    static void Collect(GameObject go, List<GameObject> all)
    {
        all.Add(go);
        foreach (Transform t in go._transform.children.ToArray()) Collect(t.gameObject, all);
    }
    static void Disable(Component c)
    {
        if (!c.live) return;
        c.live = false;
        c.OnLive(false);
        if (c is MonoBehaviour mb) { Engine.behaviours.Remove(mb); Send(mb, "OnDisable", null); }
    }
    static void Finish(Component c)
    {
        if (c.destroyed) return;
        if (c is MonoBehaviour mb)
        {
            mb.StopAllCoroutines();
            if (c.awoken) Send(mb, "OnDestroy", null);
        }
        c.destroyed = true;
    }
}
