// Stand-in for the Unity engine's Instantiate copy (serialized fields, references re-pointed) (engine stand-in).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine;

internal static class Cloner
{
    const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
    static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
    static readonly object Skip = new object();

    internal static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
    {
        if (original == null) { Debug.LogError("The Object you want to instantiate is null."); return null; }
        var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
        GameObject source = original is GameObject g ? g : (original as Component)?.gameObject;
        if (source == null)
        {
            Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
            CopyFields(original, copy, map);
            copy.name = original.name + "(Clone)";
            return copy;
        }
        var made = new List<GameObject>();
        SceneData target = parent != null || Engine.assetScope > 0 ? null : SceneManager.building ?? SceneManager.Active();
        // Built detached (in a holding scene) so no Awake runs before the fields are copied.
        Engine.holding = new SceneData { name = "(instantiating)", building = true };
        GameObject root;
        try { root = Shell(source, null, map, made); }
        finally { Engine.holding = null; }
        foreach (var pair in map.ToArray())
            if (pair.Key is Component oc && !(oc is Transform)) CopyFields(oc, pair.Value, map);
        root.name = source.name + "(Clone)";
        Transform rt = root._transform, st = source._transform;
        rt.Detach();
        if (parent != null)
        {
            rt._parent = parent;
            parent.children.Add(rt);
            if (worldSpace && position == null) { rt.position = st.position; rt.rotation = st.rotation; }
        }
        else
        {
            SceneData.AddRoot(target, root);
            rt._localPosition = st.position;
            rt._localRotation = st.rotation;
        }
        if (position != null) rt.position = position.Value;
        if (rotation != null) rt.rotation = rotation.Value;
        root.RootData()?.created?.AddRange(made);
        Lifecycle.RefreshTree(root);
        return original is GameObject ? root : (Object)map[original];
    }

    // Makes the copy's objects, transforms and empty components, filling the map original -> copy.
    static GameObject Shell(GameObject src, Transform parent, Dictionary<object, object> map, List<GameObject> made)
    {
        Transform st = src._transform;
        var go = new GameObject(src.name, st is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
        made.Add(go);
        go._activeSelf = src._activeSelf;
        go.layer = src.layer;
        go.tag = src.tag;
        map[src] = go;
        Transform t = go._transform;
        map[st] = t;
        t._localPosition = st._localPosition; t._localRotation = st._localRotation; t._localScale = st._localScale;
        if (st is RectTransform) foreach (FieldInfo f in typeof(RectTransform).GetFields(All)) f.SetValue(t, f.GetValue(st));
        if (parent != null) { t.Detach(); t._parent = parent; parent.children.Add(t); }
        foreach (Component c in src.components)
        {
            if (c is Transform || c.destroyed) continue;
            var copy = (Component)Activator.CreateInstance(c.GetType(), true);
            go.Attach(copy);
            if (c is Behaviour b) ((Behaviour)copy)._enabled = b._enabled;
            map[c] = copy;
        }
        foreach (Transform child in st.children) Shell(child.gameObject, t, map, made);
        return go;
    }

    static bool IsBase(Type t) => t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(object);

    // Serialized fields: stand-in types keep all their fields; game types public or [SerializeField] ones.
    static FieldInfo[] Fields(Type type)
    {
        if (fieldCache.TryGetValue(type, out FieldInfo[] fs)) return fs;
        var list = new List<FieldInfo>();
        for (Type t = type; t != null && !IsBase(t) && !t.IsPrimitive; t = t.BaseType)
        {
            var events = new HashSet<string>(t.GetEvents(All).Select(e => e.Name));
            bool stub = t.Assembly == typeof(Object).Assembly;
            list.AddRange(t.GetFields(All).Where(f => !f.IsDefined(typeof(NonSerializedAttribute), false) && !events.Contains(f.Name)
                && (stub || !f.IsInitOnly && !typeof(Delegate).IsAssignableFrom(f.FieldType) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)))));
        }
        return fieldCache[type] = list.ToArray();
    }

    static void CopyFields(object from, object to, Dictionary<object, object> map)
    {
        foreach (FieldInfo f in Fields(from.GetType()))
        {
            object v = Copy(f.GetValue(from), map, true);
            if (v != Skip) f.SetValue(to, v);
        }
    }

    static object Copy(object v, Dictionary<object, object> map, bool asField)
    {
        // A null field stays null in this stub; Unity's serializer does not keep null in a field
        // of a plain [Serializable] class, and it creates a new default instance there.
        if (v == null) return null;
        if (map.TryGetValue(v, out object mapped)) return mapped;
        Type t = v.GetType();
        if (v is Object || t.IsPrimitive || t.IsEnum || v is string || v is decimal) return v;
        if (v is Delegate d) return Retarget(d, map);
        if (t.IsValueType)
        {
            if (!Fields(t).All(f => f.FieldType.IsPrimitive || f.FieldType.IsEnum)) CopyFields(v, v, map);   // v is a fresh box
            return v;
        }
        if (v is Array a)
        {
            Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
            map[v] = copy;
            // An element that gives Skip stays shared with the original in this stub; Unity does
            // not serialize an array of such a type at all, so the clone's field keeps its initial
            // value.
            for (int i = 0; i < a.Length; i++) { object e = Copy(a.GetValue(i), map, false); copy.SetValue(e == Skip ? a.GetValue(i) : e, i); }
            return copy;
        }
        if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
        {
            var list = (IList)Activator.CreateInstance(t);
            map[v] = list;
            // As with arrays, unserializable elements stay shared here, where Unity would leave
            // the whole list out of the copy.
            foreach (object item in (IList)v) { object e = Copy(item, map, false); list.Add(e == Skip ? item : e); }
            return list;
        }
        if (t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System"))
        {
            object copy;
            try { copy = Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { copy = RuntimeHelpers.GetUninitializedObject(t); }
            // Recording the copy in the map keeps an instance shared in the clone when several
            // fields point to it; Unity's serializer copies plain [Serializable] classes by value,
            // so each of those fields gets its own instance.
            map[v] = copy;
            CopyFields(v, copy, map);
            return copy;
        }
        return asField ? Skip : v;
    }

    // Listeners whose target is an object of the copied hierarchy now call the copy.
    static Delegate Retarget(Delegate d, Dictionary<object, object> map)
    {
        Delegate[] parts = d.GetInvocationList();
        for (int i = 0; i < parts.Length; i++)
            if (parts[i].Target != null && map.TryGetValue(parts[i].Target, out object target))
                parts[i] = Delegate.CreateDelegate(parts[i].GetType(), target, parts[i].Method);
        return Delegate.Combine(parts);
    }
}
