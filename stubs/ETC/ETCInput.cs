// Stand-in for EasyTouch Controls' ETCInput: axis values by name, from enabled ETC controls or set by the host.
using System.Collections.Generic;
using UnityEngine;

public class ETCInput : MonoBehaviour
{
    static readonly List<ETCAxis> registered = new List<ETCAxis>();
    static readonly Dictionary<string, float> values = new Dictionary<string, float>();

    static ETCInput() { Engine.onReset += () => { registered.Clear(); values.Clear(); }; }

    internal static void Register(ETCAxis axis)
    {
        if (registered.Contains(axis)) return;
        registered.Add(axis);
        float v;
        if (values.TryGetValue(axis.name, out v)) axis.axisValue = v;
    }

    internal static void Unregister(ETCAxis axis) { registered.Remove(axis); }

    /// <summary>Sets the axis of that name (e.g. "Horizontal", "Vertical") as a finger on the control would.</summary>
    public static void SetAxisValue(string axisName, float value)
    {
        float old;
        values.TryGetValue(axisName, out old);
        values[axisName] = value;
        foreach (var axis in registered)
            if (axis.name == axisName)
            {
                axis.axisState = value != 0 ? (old == 0 ? ETCAxis.AxisState.Down : ETCAxis.AxisState.Press) : (old != 0 ? ETCAxis.AxisState.Up : ETCAxis.AxisState.None);
                axis.axisValue = value;
            }
    }

    /// <summary>The value of the first enabled control axis of that name; without one, the value last set.</summary>
    public static float GetAxis(string axisName)
    {
        foreach (var axis in registered) if (axis.enable && axis.name == axisName) return axis.axisValue;
        float v;
        return values.TryGetValue(axisName, out v) ? v : 0f;
    }

    public static bool GetButton(string buttonName) { return GetAxis(buttonName) > 0; }
}

/// <summary>A control axis (ETCAxis).</summary>
[System.Serializable]
public class ETCAxis
{
    public enum AxisState { None, Down, Press, Up, DownUp, DownDown, DownLeft, DownRight, PressUp, PressDown, PressLeft, PressRight }

    public string name;
    public bool enable = true;
    public bool invertedAxis;
    public float axisValue;
    public AxisState axisState;

    public ETCAxis() { }
    public ETCAxis(string axisName) { name = axisName; }
}
