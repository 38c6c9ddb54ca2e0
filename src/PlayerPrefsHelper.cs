using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Typed access to PlayerPrefs. The GetSet*Property methods back the cached properties of
/// PlayerPrefsObject: a non-null value is written to PlayerPrefs and to the cache; otherwise the
/// cache is returned, else the stored value, else the default.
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

    /// <summary>
    /// Dates are stored as their ticks, written with the invariant culture.
    /// </summary>
    public static DateTime GetDateTime(string key, DateTime defaultValue)
    {
        long ticks;
        if (PlayerPrefs.HasKey(key) && long.TryParse(PlayerPrefs.GetString(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out ticks)
            && ticks >= DateTime.MinValue.Ticks && ticks <= DateTime.MaxValue.Ticks)
            return new DateTime(ticks);

        return defaultValue;
    }

    public static void SetDateTime(string key, DateTime value)
    {
        PlayerPrefs.SetString(key, value.Ticks.ToString(CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// Objects are stored as JSON (JsonUtility: public fields). A missing or unreadable entry gives
    /// defaultValue.
    /// </summary>
    public static T GetObject<T>(string key, T defaultValue)
    {
        if (!PlayerPrefs.HasKey(key))
            return defaultValue;

        string json = PlayerPrefs.GetString(key);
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

    // A cached value counts only while its key is stored, so clearing PlayerPrefs also clears
    // what the properties return.

    public static string GetSetStringProperty(ref string field, string key, string value, string defaultValue = null)
    {
        if (value != null)
        {
            PlayerPrefs.SetString(key, value);
            field = value;
            return value;
        }

        if (!PlayerPrefs.HasKey(key))
        {
            field = null;
            return defaultValue;
        }

        if (field == null)
            field = PlayerPrefs.GetString(key);

        return field;
    }

    public static int GetSetIntProperty(ref int? field, string key, int? value, int defaultValue = 0)
    {
        if (value != null)
        {
            PlayerPrefs.SetInt(key, value.Value);
            field = value;
            return value.Value;
        }

        if (!PlayerPrefs.HasKey(key))
        {
            field = null;
            return defaultValue;
        }

        if (field == null)
            field = PlayerPrefs.GetInt(key, defaultValue);

        return field.Value;
    }

    public static float GetSetFloatProperty(ref float? field, string key, float? value, float defaultValue = 0)
    {
        if (value != null)
        {
            PlayerPrefs.SetFloat(key, value.Value);
            field = value;
            return value.Value;
        }

        if (!PlayerPrefs.HasKey(key))
        {
            field = null;
            return defaultValue;
        }

        if (field == null)
            field = PlayerPrefs.GetFloat(key, defaultValue);

        return field.Value;
    }

    /// <summary>
    /// Stored as an int: 1 true, 0 false.
    /// </summary>
    public static bool GetSetBoolProperty(ref bool? field, string key, bool? value, bool defaultValue = true)
    {
        if (value != null)
        {
            PlayerPrefs.SetInt(key, value.Value ? 1 : 0);
            field = value;
            return value.Value;
        }

        if (!PlayerPrefs.HasKey(key))
        {
            field = null;
            return defaultValue;
        }

        if (field == null)
            field = PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;

        return field.Value;
    }

    public static DateTime GetSetDateTimeProperty(ref DateTime? field, string key, DateTime? value, DateTime defaultValue)
    {
        if (value != null)
        {
            SetDateTime(key, value.Value);
            field = value;
            return value.Value;
        }

        if (!PlayerPrefs.HasKey(key))
        {
            field = null;
            return defaultValue;
        }

        if (field == null)
            field = GetDateTime(key, defaultValue);

        return field.Value;
    }
}
