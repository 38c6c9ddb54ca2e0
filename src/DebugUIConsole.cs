using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The on-screen console: keeps the latest lines logged and draws them in OnGUI. Its object is
/// made on the first Log and kept across scene loads.
/// </summary>
public class DebugUIConsole : MonoBehaviour
{
    public const int maxLines = 5;
    public static readonly List<string> lines = new List<string>();
    private static DebugUIConsole instance;

    public static void Log(string format, params object[] args)
    {
        string line = args != null && args.Length > 0 ? string.Format(format, args) : format;

        lines.Add(line);
        while (lines.Count > maxLines)
            lines.RemoveAt(0);

        if (instance == null)
        {
            instance = new GameObject("DebugUIConsole").AddComponent<DebugUIConsole>();
            DontDestroyOnLoad(instance.gameObject);
        }
    }

    void OnGUI()
    {
        for (int i = 0; i < lines.Count; i++)
            GUIHelper.Label(lines[i]);
    }
}
