using System.Collections.Generic;

/// <summary>
/// Keeps the latest lines logged for the on-screen console.
/// </summary>
public static class DebugUIConsole
{
    public const int maxLines = 20;
    public static readonly List<string> lines = new List<string>();

    public static void Log(string format, params object[] args)
    {
        string line = args != null && args.Length > 0 ? string.Format(format, args) : format;

        lines.Add(line);
        while (lines.Count > maxLines)
            lines.RemoveAt(0);
    }
}
