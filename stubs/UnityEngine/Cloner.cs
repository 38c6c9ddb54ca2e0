// Stand-in for the Unity engine's Instantiate copy (serialized fields, references re-pointed) (engine stand-in).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        static readonly Assembly stubs = typeof(Object).Assembly;
        static readonly object Skip = new object();

        internal static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (original == null) { Debug.LogError("The Object you want to instantiate is null."); return null; }
            GameObject source = original is GameObject g ? g : original is Component c ? c.gameObject : null;
            if (source == null)
            {
                Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var made = new List<GameObject>();
            GameObject root;
            SceneData target = parent != null ? null : Engine.assetScope > 0 ? null : SceneManager.building ?? SceneManager.Active();
            
            // Built detached (in a holding scene) so no Awake runs before the fields are copied.
            Engine.holding = new SceneData { name = "(instantiating)", building = true };
            try { root = Shell(source, null, map, made); }
            finally { Engine.holding = null; }
            foreach (var pair in map.ToArray())
                if (pair.Key is Component oc && !(oc is Transform)) CopyFields(oc, (Component)pair.Value, map);
            root.name = source.name + "(Clone)";
            root._transform.Detach();
            if (parent != null)
            {
                root._transform._parent = parent;
                parent.children.Add(root._transform);
                if (worldSpace && position == null) { root._transform.position = source.transform.position; root._transform.rotation = source.transform.rotation; }
            }
            else
            {
                SceneData.AddRoot(target, root);
                root._transform._localPosition = source.transform.position;
                root._transform._localRotation = source.transform.rotation;
            }
            if (position != null) root._transform.position = position.Value;
            if (rotation != null) root._transform.rotation = rotation.Value;
            SceneData final = root.RootData();
            if (final != null && final.created != null) final.created.AddRange(made);
            Lifecycle.RefreshTree(root);
            return original is GameObject ? root : (Object)map[original];
        }

        // Makes the copy's objects, transforms and empty components, filling the map original -> copy.
        static GameObject Shell(GameObject src, Transform parent, Dictionary<object, object> map, List<GameObject> made)
        {
            var go = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            made.Add(go);
            go._activeSelf = src._activeSelf;
            go.layer = src.layer;
            go.tag = src.tag;
            go.isStatic = src.isStatic;
            map[src] = go;
            Transform t = go._transform, st = src._transform;
            map[st] = t;
            t._localPosition = st._localPosition; t._localRotation = st._localRotation; t._localScale = st._localScale;
            if (st is RectTransform) foreach (FieldInfo f in typeof(RectTransform).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) f.SetValue(t, f.GetValue(st));
            if (parent != null) { go._transform.Detach(); t._parent = parent; parent.children.Add(t); }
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

        static bool IsStub(Type t) { return t.Assembly == stubs; }
        static bool IsBase(Type t) { return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(object); }

        // Serialized fields: stand-in types keep all their fields; game types public or [SerializeField] ones.
        static FieldInfo[] Fields(Type type)
        {
            if (fieldCache.TryGetValue(type, out FieldInfo[] fs)) return fs;
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && !IsBase(t) && !t.IsPrimitive; t = t.BaseType)
            {
                var events = new HashSet<string>(t.GetEvents(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Select(e => e.Name));
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || events.Contains(f.Name)) continue;
                    if (!IsStub(t))
                    {
                        if (f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                        if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                    }
                    list.Add(f);
                }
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
            if (v == null) return null;
            if (map.TryGetValue(v, out object mapped)) return mapped;
            if (v is Object) return v;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is decimal) return v;
            if (v is Delegate d) return Retarget(d, map);
            if (t.IsValueType)
            {
                FieldInfo[] fs = Fields(t);
                if (fs.All(f => f.FieldType.IsPrimitive || f.FieldType.IsEnum)) return v;
                CopyFields(v, v, map);   // v is a fresh box of the original's value
                return v;
            }
            if (v is Array a)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                map[v] = copy;
                for (int i = 0; i < a.Length; i++) { object e = Copy(a.GetValue(i), map, false); copy.SetValue(e == Skip ? a.GetValue(i) : e, i); }
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                map[v] = list;
                foreach (object item in (IList)v) { object e = Copy(item, map, false); list.Add(e == Skip ? item : e); }
                return list;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System"))
            {
                object copy;
                try { copy = Activator.CreateInstance(t, true); }
                catch (MissingMethodException) { copy = RuntimeHelpers.GetUninitializedObject(t); }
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
}
