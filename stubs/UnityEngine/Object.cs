// Stand-in for UnityEngine's Object (engine stand-in; no real engine here).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        internal readonly int id = ++nextId;
        internal bool destroyed;
        string _name = "";

        public virtual string name { get { return _name; } set { _name = value; } }
        public int GetInstanceID() { return id; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
        public override int GetHashCode() { return id; }

        // Destroy: at the end of the frame (or after t seconds).
        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            Engine.ScheduleDestroy(obj, Time.time + t);
        }
        public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (!IsNull(obj)) Lifecycle.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is GameObject g ? g : target is Component c ? c.gameObject : null;
            if (IsNull(go)) return;
            Transform root = go.transform.root;
            if (root != go.transform) Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
            SceneManager.MoveToScene(root.gameObject, SceneManager.DontDestroyScene());
        }

        // Instantiate: deep copy of the hierarchy (see Cloner).
        public static Object Instantiate(Object original) { return Cloner.Clone(original, null, false, null, null); }
        public static Object Instantiate(Object original, Transform parent) { return Cloner.Clone(original, parent, false, null, null); }
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) { return Cloner.Clone(original, parent, instantiateInWorldSpace, null, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Clone(original, null, true, position, rotation); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return Cloner.Clone(original, parent, true, position, rotation); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Instantiate((Object)original, parent, worldPositionStays); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Instantiate((Object)original, position, rotation, parent); }

        // Find: components (or GameObjects) on active objects of loaded scenes (and DontDestroyOnLoad).
        public static T FindObjectOfType<T>() { return FindObjectOfType<T>(false); }
        public static T FindObjectOfType<T>(bool includeInactive)
        {
            foreach (object o in Find(typeof(T), includeInactive)) return (T)o;
            return default(T);
        }
        public static T[] FindObjectsOfType<T>() { return FindObjectsOfType<T>(false); }
        public static T[] FindObjectsOfType<T>(bool includeInactive) { return Find(typeof(T), includeInactive).Cast<T>().ToArray(); }
        public static Object FindObjectOfType(Type type) { return (Object)Find(type, false).FirstOrDefault(); }
        public static Object[] FindObjectsOfType(Type type) { return Find(type, false).Cast<Object>().ToArray(); }

        static IEnumerable<object> Find(Type type, bool includeInactive)
        {
            if (type == typeof(GameObject) || type == typeof(Object))
            {
                foreach (GameObject go in Engine.AllGameObjects())
                    if (includeInactive || go.activeInHierarchy) yield return go;
                if (type == typeof(GameObject)) yield break;
            }
            foreach (Component c in Engine.allComponents.ToArray())
            {
                if (c.destroyed || !type.IsInstanceOfType(c)) continue;
                GameObject go = c.gameObject;
                if (!go.inLoadedScene) continue;
                if (!includeInactive && !go.activeInHierarchy) continue;
                yield return c;
            }
        }
    }
}
