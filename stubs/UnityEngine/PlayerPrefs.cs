// Stand-in for UnityEngine's PlayerPrefs (engine stand-in; no real engine here): in memory, saved to Engine.prefsFile.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine;

public class PlayerPrefs
{
    internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    public static void SetInt(string key, int value) => values[key] = value;
    public static void SetFloat(string key, float value) => values[key] = value;
    public static void SetString(string key, string value) => values[key] = value ?? "";
    public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
    public static float GetFloat(string key, float defaultValue = 0f) => values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
    public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
    public static bool HasKey(string key) => values.ContainsKey(key);

    // File form: a JSON object of key -> [type letter i/f/s, value as text].
    public static void Save()
    {
        // With no prefsFile set, Save writes nothing and values last only while the process runs.
        // Unity writes them to per-platform storage.
        if (string.IsNullOrEmpty(Engine.prefsFile)) return;
        var data = new SortedDictionary<string, string[]>();
        foreach (var p in values)
            data[p.Key] = p.Value is int i ? new[] { "i", i.ToString(Inv) } : p.Value is float f ? new[] { "f", f.ToString("R", Inv) } : new[] { "s", (string)p.Value };
        File.WriteAllText(Engine.prefsFile, JsonSerializer.Serialize(data, new JsonSerializerOptions { WriteIndented = true }));
    }
    internal static void Load()
    {
        if (string.IsNullOrEmpty(Engine.prefsFile) || !File.Exists(Engine.prefsFile)) return;
        foreach (var p in JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(Engine.prefsFile)))
            if (p.Value?.Length == 2)
                values[p.Key] = p.Value[0] == "i" ? int.Parse(p.Value[1], Inv) : p.Value[0] == "f" ? float.Parse(p.Value[1], Inv) : (object)p.Value[1];
    }
}
