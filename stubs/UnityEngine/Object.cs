// Stand-in for UnityEngine's Object (engine stand-in; no real engine here).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public class Object
{
    static int nextId;
    internal readonly int id = ++nextId;
    internal bool destroyed;
    string _name = "";

    public virtual string name { get => _name; set => _name = value; }
    public override string ToString() => name + " (" + GetType().FullName + ")";

    static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
    public static bool operator ==(Object a, Object b) { bool an = IsNull(a), bn = IsNull(b); return an || bn ? an && bn : ReferenceEquals(a, b); }
    public static bool operator !=(Object a, Object b) => !(a == b);
    public static implicit operator bool(Object o) => !IsNull(o);
    public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
    public override int GetHashCode() => id;

    // Destroy: at the end of the frame (or after t seconds).
    public static void Destroy(Object obj, float t = 0f) { if (!IsNull(obj)) Engine.ScheduleDestroy(obj, Time.time + t); }
    public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) Lifecycle.DestroyNow(obj); }

    public static void DontDestroyOnLoad(Object target)
    {
        GameObject go = target is GameObject g ? g : target is Component c ? c.gameObject : null;
        // Only the hierarchy's root object is moved, so passing a child or a child's component
        // carries its whole root tree along. Unity accepts only root objects (or their components)
        // and logs a warning for anything else.
        if (!IsNull(go)) SceneManager.MoveToScene(go.transform.root.gameObject, SceneManager.DontDestroyScene());
    }

    public static Object Instantiate(Object original) => Cloner.Clone(original, null, false, null, null);
    public static Object Instantiate(Object original, Transform parent, bool worldSpace = false) => Cloner.Clone(original, parent, worldSpace, null, null);
    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent = null) => Cloner.Clone(original, parent, true, position, rotation);
    public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
    public static T Instantiate<T>(T original, Transform parent, bool worldSpace = false) where T : Object => (T)Instantiate((Object)original, parent, worldSpace);
    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent = null) where T : Object => (T)Instantiate((Object)original, position, rotation, parent);

    // Find: components (or GameObjects) on active objects of loaded scenes (and DontDestroyOnLoad).
    public static T FindObjectOfType<T>(bool includeInactive = false) => Find(typeof(T), includeInactive).Cast<T>().FirstOrDefault();
    public static T[] FindObjectsOfType<T>(bool includeInactive = false) => Find(typeof(T), includeInactive).Cast<T>().ToArray();

    static IEnumerable<object> Find(Type type, bool includeInactive)
    {
        if (type == typeof(GameObject))
            return Engine.AllGameObjects().Where(go => includeInactive || go.activeInHierarchy);
        return Engine.allComponents.ToArray().Where(c => !c.destroyed && type.IsInstanceOfType(c) && c.gameObject.inLoadedScene && (includeInactive || c.gameObject.activeInHierarchy));
    }
}
