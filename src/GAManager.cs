/*
 * Writes analytics screens and events as labelled lines to the Unity log.
 */
using UnityEngine;

/// <summary>
/// Analytics: screens and events go to the log.
/// </summary>
public static class GAManager
{
    public static void LogScreen(string format, params object[] args)
    {
        // Formats only when args are given, so a plain name holding braces is logged as it is.
        string screen = args != null && args.Length > 0 ? string.Format(format, args) : format;
        Debug.Log("GA screen: " + screen);
    }

    public static void LogEvent(string category, string action, string label, long value = 0)
    {
        Debug.Log(string.Format("GA event: {0} / {1} / {2} / {3}", category, action, label, value));
    }
}
