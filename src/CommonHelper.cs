/*
 * Small app-wide helpers: a store deep link built from the running app's identifier, a race-time
 * formatter, and thin wrappers over Application's quit and URL opening.
 */
using UnityEngine;

public static class CommonHelper
{
    public static string googlePlayStoreAppDeepLink
    {
        get { return "market://details?id=" + Application.identifier; }
    }

    /// <summary>
    /// Minutes, seconds and milliseconds, as "01:05.250". float.MaxValue (no record) and values
    /// that are not finite show as "--:--.---".
    /// </summary>
    public static string GetFormattedTimeInMinutes(float seconds)
    {
        if (seconds >= float.MaxValue || float.IsNaN(seconds) || float.IsInfinity(seconds))
            return "--:--.---";

        string sign = seconds < 0f ? "-" : string.Empty;
        // Rounds to whole milliseconds before splitting, so 59.9996 s becomes 60000 ms and shows
        // as 01:00.000, never 00:60.000; a negative value gets its sign apart and its magnitude
        // split.
        long milliseconds = (long)System.Math.Round(System.Math.Abs((double)seconds) * 1000.0);
        // Minutes are not wrapped into hours: 3600 s gives 60:00.000.
        long minutes = milliseconds / 60000;
        long secs = (milliseconds / 1000) % 60;
        long ms = milliseconds % 1000;

        return string.Format("{0}{1:00}:{2:00}.{3:000}", sign, minutes, secs, ms);
    }

    public static void Quit()
    {
        Application.Quit();
    }

    public static void OpenURL(string url)
    {
        Application.OpenURL(url);
    }
}
