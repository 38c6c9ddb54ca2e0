// Stand-in for UnityEngine's Resources and TextAsset (engine stand-in; no real engine here): registered assets and text files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine;

public class TextAsset : Object
{
    public TextAsset() : this("") { }
    public TextAsset(string text) { this.text = text ?? ""; }
    public string text { get; }
    public override string ToString() => text;
}

public sealed class Resources
{
    internal static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
    static readonly Dictionary<string, TextAsset> texts = new Dictionary<string, TextAsset>();

    public static T Load<T>(string path) where T : Object =>
        registered.TryGetValue(path, out Object o) && o is T t && o ? t : typeof(T).IsAssignableFrom(typeof(TextAsset)) ? Text(path) as T : null;
    // Everything registered under the folder, then (for TextAsset) the files in it.
    public static T[] LoadAll<T>(string path) where T : Object
    {
        string prefix = path.TrimEnd('/');
        var found = registered.Where(p => (prefix == "" || p.Key == prefix || p.Key.StartsWith(prefix + "/")) && p.Value is T && p.Value)
            .OrderBy(p => p.Key, StringComparer.Ordinal).Select(p => (T)p.Value).ToList();
        string dir = Path.Combine(Engine.resourcesFolder, prefix);
        if (typeof(T).IsAssignableFrom(typeof(TextAsset)) && Directory.Exists(dir))
            foreach (string file in Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
            {
                string rel = Path.GetRelativePath(Engine.resourcesFolder, file).Replace('\\', '/');
                rel = rel.Substring(0, rel.Length - Path.GetExtension(rel).Length);
                if (!registered.ContainsKey(rel) && Text(rel) is TextAsset t) found.Add((T)(Object)t);
            }
        return found.ToArray();
    }
    /// <summary>
    /// This returns an already finished operation and frees nothing. In Unity the unload runs as a
    /// real asynchronous operation over the following frames.
    /// </summary>
    public static AsyncOperation UnloadUnusedAssets() => AsyncOperation.Done();

    // A TextAsset from Engine.resourcesFolder: path without extension, any extension.
    static TextAsset Text(string path)
    {
        if (texts.TryGetValue(path, out TextAsset cached)) return cached;
        string dir = Path.Combine(Engine.resourcesFolder, Path.GetDirectoryName(path) ?? "");
        // Any file extension is read as text, and the first match in ordinal order wins. Unity
        // loads a TextAsset only from its supported text extensions (such as .txt, .json, .xml,
        // .bytes, .csv).
        string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").OrderBy(f => f, StringComparer.Ordinal).FirstOrDefault() : null;
        return file == null ? null : texts[path] = new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
    }
}
