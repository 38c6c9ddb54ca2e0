// Stand-in for UnityEngine's PlayerPrefs (engine stand-in; no real engine here): in memory, saved to Engine.prefsFile.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static void SetString(string key, string value) { values[key] = value ?? ""; }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteKey(string key) { values.Remove(key); }
        public static void DeleteAll() { values.Clear(); }

        // File form: a JSON object of key -> [type letter i/f/s, value as text].
        public static void Save()
        {
            if (string.IsNullOrEmpty(Engine.prefsFile)) return;
            var data = new SortedDictionary<string, string[]>();
            foreach (var p in values)
                data[p.Key] = p.Value is int i ? new[] { "i", i.ToString(CultureInfo.InvariantCulture) }
                    : p.Value is float f ? new[] { "f", f.ToString("R", CultureInfo.InvariantCulture) } : new[] { "s", (string)p.Value };
            File.WriteAllText(Engine.prefsFile, JsonSerializer.Serialize(data, new JsonSerializerOptions { WriteIndented = true }));
        }
        internal static void Load()
        {
            if (string.IsNullOrEmpty(Engine.prefsFile) || !File.Exists(Engine.prefsFile)) return;
            var data = JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(Engine.prefsFile));
            foreach (var p in data)
            {
                if (p.Value == null || p.Value.Length != 2) continue;
                if (p.Value[0] == "i") values[p.Key] = int.Parse(p.Value[1], CultureInfo.InvariantCulture);
                else if (p.Value[0] == "f") values[p.Key] = float.Parse(p.Value[1], CultureInfo.InvariantCulture);
                else values[p.Key] = p.Value[1];
            }
        }
        internal static void Clear() { values.Clear(); }
    }
}
