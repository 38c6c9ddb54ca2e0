using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Typed access to PlayerPrefs. The GetSet*Property methods back the cached properties of
/// PlayerPrefsObject: a non-null value is written to PlayerPrefs and to the cache; otherwise the
/// cache is returned, else the stored value, else the default. A cached value counts only while
/// its key is stored, so clearing PlayerPrefs also clears what the properties return.
/// </summary>
public static class PlayerPrefsHelper
{
    public static int GetInt(string key, int defaultValue = 0)
    {
        return PlayerPrefs.GetInt(key, defaultValue);
    }

    public static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }

    // Dates are stored as their ticks, written with the invariant culture.
    public static DateTime GetDateTime(string key, DateTime defaultValue)
    {
        long ticks;
        if (long.TryParse(PlayerPrefs.GetString(key, ""), NumberStyles.Integer, CultureInfo.InvariantCulture, out ticks)
            && ticks >= DateTime.MinValue.Ticks && ticks <= DateTime.MaxValue.Ticks)
            return new DateTime(ticks);

        return defaultValue;
    }

    public static void SetDateTime(string key, DateTime value)
    {
        PlayerPrefs.SetString(key, value.Ticks.ToString(CultureInfo.InvariantCulture));
    }

    // Objects are stored as JSON; a missing or unreadable entry gives defaultValue.
    public static T GetObject<T>(string key, T defaultValue)
    {
        string json = PlayerPrefs.GetString(key, "");
        if (string.IsNullOrEmpty(json))
            return defaultValue;

        try
        {
            T value = JsonUtility.FromJson<T>(json);
            return value == null ? defaultValue : value;
        }
        catch (Exception)
        {
            return defaultValue;
        }
    }

    public static void SetObject<T>(string key, T value)
    {
        PlayerPrefs.SetString(key, JsonUtility.ToJson(value));
    }

    public static string GetSetStringProperty(ref string field, string key, string value, string defaultValue = null)
    {
        if (value != null)
            PlayerPrefs.SetString(key, value);
        else if (!PlayerPrefs.HasKey(key))
        {
            field = null;
            return defaultValue;
        }

        return field = value ?? field ?? PlayerPrefs.GetString(key);
    }

    public static int GetSetIntProperty(ref int? field, string key, int? value, int defaultValue = 0)
    {
        return GetSet(ref field, key, value, defaultValue, PlayerPrefs.SetInt, k => PlayerPrefs.GetInt(k, defaultValue));
    }

    public static float GetSetFloatProperty(ref float? field, string key, float? value, float defaultValue = 0)
    {
        return GetSet(ref field, key, value, defaultValue, PlayerPrefs.SetFloat, k => PlayerPrefs.GetFloat(k, defaultValue));
    }

    // Stored as an int: 1 true, 0 false.
    public static bool GetSetBoolProperty(ref bool? field, string key, bool? value, bool defaultValue = true)
    {
        return GetSet(ref field, key, value, defaultValue, (k, v) => PlayerPrefs.SetInt(k, v ? 1 : 0), k => PlayerPrefs.GetInt(k, 0) != 0);
    }

    public static DateTime GetSetDateTimeProperty(ref DateTime? field, string key, DateTime? value, DateTime defaultValue)
    {
        return GetSet(ref field, key, value, defaultValue, SetDateTime, k => GetDateTime(k, defaultValue));
    }

    static T GetSet<T>(ref T? field, string key, T? value, T defaultValue, Action<string, T> set, Func<string, T> get) where T : struct
    {
        if (value != null)
            set(key, value.Value);
        else if (!PlayerPrefs.HasKey(key))
            return (field = null) ?? defaultValue;

        return (field = value ?? field ?? get(key)).Value;
    }
}
