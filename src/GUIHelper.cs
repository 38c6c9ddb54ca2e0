/*
 * Draws immediate-mode GUI labels, screen tooltips anchored to world positions, and fixed-size
 * buttons. They share three lazily built styles: the label and tooltip styles use red text and the
 * button style white. Each style is created once on first use and then reused. The overloads that
 * take a colour copy the shared style, so the cached one keeps its default colour.
 */
using UnityEngine;

public class GUIHelper
{
    private static GUIStyle _tooltipStyle;
    private static GUIStyle _labelStyle;
    private static GUIStyle _buttonStyle;

    public static GUIStyle GetLabelDefaultStyle()
    {
        // GUI.skin can only be read inside OnGUI, so the first call of any of these getters must
        // come from there.
        if (_labelStyle == null)
        {
            _labelStyle = new GUIStyle(GUI.skin.label);
            _labelStyle.fontSize = 14;
            _labelStyle.normal.textColor = Color.red;
            _labelStyle.wordWrap = false;
            _labelStyle.fontStyle = FontStyle.Bold;
        }
        return _labelStyle;
    }

    public static GUIStyle GetButtonDefaultStyle()
    {
        if (_buttonStyle == null)
        {
            _buttonStyle = new GUIStyle(GUI.skin.button);
            _buttonStyle.fontSize = 10;
            _buttonStyle.normal.textColor = Color.white;
            _buttonStyle.wordWrap = false;
            _buttonStyle.fontStyle = FontStyle.Bold;
        }
        return _buttonStyle;
    }

    public static GUIStyle GetTooltipDefaultStyle()
    {
        if (_tooltipStyle == null)
        {
            _tooltipStyle = new GUIStyle(GUI.skin.label);
            _tooltipStyle.fontSize = 10;
            _tooltipStyle.normal.textColor = Color.red;
            _tooltipStyle.wordWrap = false;
            _tooltipStyle.alignment = TextAnchor.UpperCenter;
            _tooltipStyle.fontStyle = FontStyle.Normal;
        }

        return _tooltipStyle;
    }

    public static void Label(string content)
    {
        GUILayout.Label(content, GetLabelDefaultStyle());
    }

    public static void Label(string content, Color color)
    {
        // The style is copied so that recolouring it does not change the cached style used by the
        // other Label overload.
        var style = new GUIStyle(GUIHelper.GetLabelDefaultStyle());
        style.normal.textColor = color;
        GUILayout.Label(content, style);
    }

    public static void Tooltip(Vector3 position, string format, params object[] args)
    {
        position = Camera.main.WorldToScreenPoint(position);

        // The rect is a full screen wide and starts half a screen left of the projected point, so
        // UpperCenter text centres on it. On a 1920 screen, x = 800 gives a rect from -160 to
        // 1760, centred on 800. y is flipped because screen points count from the bottom and GUI
        // rects from the top.
        var rect = new Rect(position.x - (Screen.width / 2), Screen.height - position.y, Screen.width, Screen.height);

        GUI.Label(rect, string.Format(format, args), GetTooltipDefaultStyle());
    }

    public static void Tooltip(Vector3 position, Color color, string format, params object[] args)
    {
        position = Camera.main.WorldToScreenPoint(position);

        var rect = new Rect(position.x - (Screen.width / 2), Screen.height - position.y, Screen.width, Screen.height);
        var style = new GUIStyle(GetTooltipDefaultStyle());

        style.normal.textColor = color;

        GUI.Label(rect, string.Format(format, args), style);
    }

    public static bool Button(string content)
    {
        // Every button is 150 by 50 pixels whatever its text.
        return GUILayout.Button(content, GetButtonDefaultStyle(), GUILayout.Width(150f), GUILayout.Height(50f));
    }
}
