// Stand-in for UnityEngine's immediate-mode GUI (GUI, GUILayout, GUISkin, GUIStyle...): nothing drawn, labels and buttons recorded.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }

    public enum TextAnchor { UpperLeft = 0, UpperCenter = 1, UpperRight = 2, MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5, LowerLeft = 6, LowerCenter = 7, LowerRight = 8 }

    [Serializable]
    public sealed class GUIStyleState
    {
        public Color textColor = Color.black;
        public GUIStyleState() { }
        internal GUIStyleState Copy() { return new GUIStyleState { textColor = textColor }; }
    }

    [Serializable]
    public sealed class GUIStyle
    {
        public string name = string.Empty;
        public int fontSize;
        public FontStyle fontStyle;
        public TextAnchor alignment;
        public bool wordWrap;
        public bool richText = true;
        GUIStyleState m_Normal = new GUIStyleState();

        public GUIStyle() { }
        public GUIStyle(GUIStyle other)
        {
            if (other == null) return;
            name = other.name; fontSize = other.fontSize; fontStyle = other.fontStyle; alignment = other.alignment;
            wordWrap = other.wordWrap; richText = other.richText; m_Normal = other.normal.Copy();
        }

        public static GUIStyle none { get { return new GUIStyle { name = "none" }; } }
        public GUIStyleState normal { get { return m_Normal; } set { m_Normal = value ?? new GUIStyleState(); } }
    }

    public sealed class GUISkin : Object
    {
        GUIStyle m_label = new GUIStyle { name = "label", wordWrap = true, normal = new GUIStyleState { textColor = new Color(0.9f, 0.9f, 0.9f, 1f) } };
        GUIStyle m_button = new GUIStyle { name = "button", alignment = TextAnchor.MiddleCenter, normal = new GUIStyleState { textColor = new Color(0.9f, 0.9f, 0.9f, 1f) } };
        GUIStyle m_box = new GUIStyle { name = "box", alignment = TextAnchor.UpperCenter, normal = new GUIStyleState { textColor = new Color(0.8f, 0.8f, 0.8f, 1f) } };
        GUIStyle[] m_CustomStyles = new GUIStyle[0];

        public GUISkin() { }

        public GUIStyle label { get { return m_label; } set { m_label = value; } }
        public GUIStyle button { get { return m_button; } set { m_button = value; } }
        public GUIStyle box { get { return m_box; } set { m_box = value; } }
        public GUIStyle[] customStyles { get { return m_CustomStyles; } set { m_CustomStyles = value ?? new GUIStyle[0]; } }

    }

    /// <summary>
    /// Recording contract with the Engine: Label/Box add their text to <see cref="drawn"/>; Button adds
    /// "[" + text + "]" and returns text == <see cref="clicked"/>. The Engine clears drawn at the start of the
    /// frame's OnGUI phase and sets clicked for that phase only.
    /// </summary>
    public class GUI
    {
        public static List<string> drawn = new List<string>();
        public static string clicked;

        static GUISkin s_Skin;

        static GUI()
        {
            Engine.onReset += () =>
            {
                drawn.Clear(); clicked = null; s_Skin = null; GUILayout.openGroups = 0;
                color = backgroundColor = contentColor = Color.white; enabled = true; changed = false; depth = 0;
            };
        }
        /// <summary>Setting null returns to the default skin, as in Unity.</summary>
        public static GUISkin skin { get { return s_Skin ?? (s_Skin = new GUISkin { name = "GameSkin" }); } set { s_Skin = value; } }
        public static Color color = Color.white, backgroundColor = Color.white, contentColor = Color.white;
        public static bool enabled = true, changed;
        public static int depth;

        internal static void Record(string text) { drawn.Add(text ?? string.Empty); }
        internal static bool RecordButton(string text)
        {
            drawn.Add("[" + text + "]");
            return enabled && clicked != null && text == clicked;
        }

        public static void Label(Rect position, string text) { Record(text); }
        public static void Label(Rect position, string text, GUIStyle style) { Record(text); }
        public static void Box(Rect position, string text) { if (!string.IsNullOrEmpty(text)) Record(text); }
        public static void Box(Rect position, string text, GUIStyle style) { if (!string.IsNullOrEmpty(text)) Record(text); }
        public static bool Button(Rect position, string text) => RecordButton(text);
        public static bool Button(Rect position, string text, GUIStyle style) => RecordButton(text);
    }

    public sealed class GUILayoutOption
    {
        public readonly string type;
        public readonly object value;
        internal GUILayoutOption(string type, object value) { this.type = type; this.value = value; }
    }

    /// <summary>Layout calls only keep the nesting count; labels and buttons record as GUI's do.</summary>
    public class GUILayout
    {
        public static int openGroups;

        public static void BeginArea(Rect screenRect) { openGroups++; }
        public static void BeginArea(Rect screenRect, GUIStyle style) { openGroups++; }
        public static void EndArea() { openGroups--; }
        public static void BeginHorizontal(params GUILayoutOption[] options) { openGroups++; }
        public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { openGroups++; }
        public static void EndHorizontal() { openGroups--; }
        public static void BeginVertical(params GUILayoutOption[] options) { openGroups++; }
        public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { openGroups++; }
        public static void EndVertical() { openGroups--; }

        public static void Label(string text, params GUILayoutOption[] options) { GUI.Record(text); }
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.Record(text); }
        public static void Box(string text, params GUILayoutOption[] options) { if (!string.IsNullOrEmpty(text)) GUI.Record(text); }
        public static void Box(string text, GUIStyle style, params GUILayoutOption[] options) { if (!string.IsNullOrEmpty(text)) GUI.Record(text); }
        public static bool Button(string text, params GUILayoutOption[] options) => GUI.RecordButton(text);
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) => GUI.RecordButton(text);
        public static void Space(float pixels) { }
        public static void FlexibleSpace() { }

        public static GUILayoutOption Width(float width) => new GUILayoutOption("Width", width);
        public static GUILayoutOption Height(float height) => new GUILayoutOption("Height", height);
        public static GUILayoutOption ExpandWidth(bool expand) => new GUILayoutOption("ExpandWidth", expand);
    }
}
