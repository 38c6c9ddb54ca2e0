// Stand-in for UnityEngine's Debug (engine stand-in; no real engine here): messages go to Engine.log.
using System;

namespace UnityEngine;

public class Debug
{
    static void Write(string text) => Engine.log?.Invoke(text);
    static void Error(string text) { Engine.errors.Add(text); Write(text); }

    public static void Log(object message, Object context = null) => Write(message?.ToString() ?? "Null");
    public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
    public static void LogWarning(object message, Object context = null) => Write("Warning: " + message);
    public static void LogWarningFormat(string format, params object[] args) => LogWarning(string.Format(format, args));
    public static void LogError(object message, Object context = null) => Error("Error: " + message);
    public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
    public static void LogException(Exception exception, Object context = null) => Error("Exception: " + exception);
    /// <summary>
    /// Does nothing here, unlike Unity, where Break pauses the Editor.
    /// </summary>
    public static void Break() { }
}
