using System;

public static class SystemHelper
{
    /// <summary>
    /// Stands for "never": a date stored as this is older than any real one.
    /// </summary>
    public static DateTime minDateTime
    {
        get { return DateTime.MinValue; }
    }

    public static bool IsNullOrEmpty(string value)
    {
        return string.IsNullOrEmpty(value);
    }
}
