// Stand-in for UnityEngine's Resources (engine stand-in; no real engine here): registered assets and text files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public sealed class Resources
    {
        internal static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
        static readonly Dictionary<string, TextAsset> texts = new Dictionary<string, TextAsset>();

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (registered.TryGetValue(path, out Object o) && systemTypeInstance.IsInstanceOfType(o) && o) return o;
            if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) return Text(path);
            return null;
        }
        public static Object[] LoadAll(string path) { return LoadAll<Object>(path); }
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string prefix = path.TrimEnd('/');
            var found = registered.Where(p => (prefix == "" || p.Key == prefix || p.Key.StartsWith(prefix + "/")) && p.Value is T && p.Value)
                .OrderBy(p => p.Key, StringComparer.Ordinal).Select(p => (T)p.Value).ToList();
            if (typeof(T).IsAssignableFrom(typeof(TextAsset)))
            {
                string dir = Path.Combine(Engine.resourcesFolder, prefix);
                if (Directory.Exists(dir))
                    foreach (string file in Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
                    {
                        string rel = Path.GetRelativePath(Engine.resourcesFolder, file).Replace('\\', '/');
                        rel = rel.Substring(0, rel.Length - Path.GetExtension(rel).Length);
                        if (!registered.ContainsKey(rel)) { TextAsset t = Text(rel); if (t != null) found.Add((T)(Object)t); }
                    }
            }
            return found.ToArray();
        }
        public static AsyncOperation UnloadUnusedAssets() { return AsyncOperation.Done(); }
        public static void UnloadAsset(Object assetToUnload) { }

        // A TextAsset from Engine.resourcesFolder: path without extension, any extension.
        static TextAsset Text(string path)
        {
            if (texts.TryGetValue(path, out TextAsset cached)) return cached;
            string dir = Path.Combine(Engine.resourcesFolder, Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir)) return null;
            string file = Directory.GetFiles(dir, Path.GetFileName(path) + ".*").OrderBy(f => f, StringComparer.Ordinal).FirstOrDefault();
            if (file == null) return null;
            var asset = new TextAsset(Path.GetFileName(path), File.ReadAllBytes(file));
            texts[path] = asset;
            return asset;
        }
    }
}
