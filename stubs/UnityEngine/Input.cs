// Stand-in for UnityEngine's Input (engine stand-in; no real engine here): keys and mouse set by the host for one frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Input
    {
        static readonly HashSet<KeyCode> queued = new HashSet<KeyCode>();
        static HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly Queue<bool> mouseEvents = new Queue<bool>();
        static bool mouseHeld, mouseDown, mouseUp;

        public static Vector3 mousePosition { get; private set; }
        public static int touchCount { get { return 0; } }
        public static bool touchSupported { get { return false; } }
        public static bool multiTouchEnabled { get; set; }
        public static bool mousePresent { get { return true; } }
        public static bool anyKey { get { return down.Count > 0 || mouseHeld; } }
        public static bool anyKeyDown { get { return down.Count > 0 || mouseDown; } }

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key) || key == KeyCode.Mouse0 && mouseDown; }
        public static bool GetKey(KeyCode key) { return down.Contains(key) || key == KeyCode.Mouse0 && mouseHeld; }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key) || key == KeyCode.Mouse0 && mouseUp; }
        public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
        public static float GetAxis(string axisName) { return 0f; }
        public static float GetAxisRaw(string axisName) { return 0f; }
        public static bool GetButton(string buttonName) { return false; }
        public static bool GetButtonDown(string buttonName) { return false; }
        public static bool GetButtonUp(string buttonName) { return false; }

        internal static void Press(KeyCode key) { queued.Add(key); }
        internal static void SetMouse(Vector3 position, bool? press)
        {
            mousePosition = position;
            if (press != null) mouseEvents.Enqueue(press.Value);
        }
        // A pressed key is down (and held) for one frame, up in the next; mouse events apply one per frame.
        internal static void BeginFrame()
        {
            up = down;
            down = new HashSet<KeyCode>(queued);
            queued.Clear();
            mouseDown = mouseUp = false;
            if (mouseEvents.Count > 0)
            {
                bool press = mouseEvents.Dequeue();
                if (press && !mouseHeld) mouseDown = mouseHeld = true;
                else if (!press && mouseHeld) { mouseUp = true; mouseHeld = false; }
            }
        }
        internal static void Reset()
        {
            queued.Clear(); down.Clear(); up.Clear(); mouseEvents.Clear();
            mouseHeld = mouseDown = mouseUp = false;
            mousePosition = Vector3.zero;
        }
    }
}
