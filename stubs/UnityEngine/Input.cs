// Stand-in for UnityEngine's Input and KeyCode (engine stand-in; no real engine here): keys and mouse set by the host for one frame.
using System.Collections.Generic;

namespace UnityEngine;

public enum KeyCode
{
    None = 0, Return = 13, Escape = 27, Space = 32,
    A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
    UpArrow = 273, DownArrow, RightArrow, LeftArrow, Mouse0 = 323
}

public class Input
{
    internal static readonly HashSet<KeyCode> queued = new HashSet<KeyCode>();
    static HashSet<KeyCode> down = new HashSet<KeyCode>();
    static readonly Queue<bool> mouseEvents = new Queue<bool>();
    static bool mouseHeld, mouseDown, mouseUp;

    public static Vector3 mousePosition { get; private set; }
    public static bool GetKeyDown(KeyCode key) => down.Contains(key) || key == KeyCode.Mouse0 && mouseDown;
    public static bool GetMouseButton(int button) => button == 0 && mouseHeld;
    public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
    public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;

    internal static void SetMouse(Vector3 position, bool? press)
    {
        mousePosition = position;
        if (press != null) mouseEvents.Enqueue(press.Value);
    }
    // A pressed key is down for one frame; mouse events apply one per frame.
    internal static void BeginFrame()
    {
        down = new HashSet<KeyCode>(queued);
        queued.Clear();
        mouseDown = mouseUp = false;
        if (mouseEvents.Count == 0) return;
        bool press = mouseEvents.Dequeue();
        if (press && !mouseHeld) mouseDown = mouseHeld = true;
        else if (!press && mouseHeld) { mouseUp = true; mouseHeld = false; }
    }
    internal static void Reset()
    {
        queued.Clear(); down.Clear(); mouseEvents.Clear();
        mouseHeld = mouseDown = mouseUp = false;
        mousePosition = Vector3.zero;
    }
}
