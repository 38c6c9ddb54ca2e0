// Stand-in for EasyTouch Controls' ETCInput and ETCTouchPad: axis values by name, set by the host.
using System.Collections.Generic;
using UnityEngine;

public class ETCInput : MonoBehaviour
{
    static readonly Dictionary<string, float> values = new Dictionary<string, float>();
    static ETCInput() { Engine.onReset += values.Clear; }

    // Sets the axis of that name (e.g. "Horizontal", "Vertical") as a finger on the control would.
    public static void SetAxisValue(string axisName, float value) { values[axisName] = value; }
    public static float GetAxis(string axisName) { float v; return values.TryGetValue(axisName, out v) ? v : 0f; }
}

public class ETCTouchPad : MonoBehaviour { }
