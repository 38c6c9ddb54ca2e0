// Stand-in for UnityEngine's immediate-mode GUI (GUI, GUILayout, GUISkin, GUIStyle...): nothing drawn, labels and buttons recorded.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    [Serializable]
    public sealed class GUIStyleState { public Color textColor = Color.black; }

    [Serializable]
    public sealed class GUIStyle
    {
        public int fontSize { get; set; }
        public FontStyle fontStyle { get; set; }
        public TextAnchor alignment { get; set; }
        public bool wordWrap { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();
        public GUIStyle() { }
        public GUIStyle(GUIStyle o)
        {
            fontSize = o.fontSize; fontStyle = o.fontStyle; alignment = o.alignment; wordWrap = o.wordWrap;
            normal = new GUIStyleState { textColor = o.normal.textColor };
        }
    }

    public sealed class GUISkin : Object
    {
        public GUIStyle label { get; set; } = new GUIStyle { wordWrap = true };
        public GUIStyle button { get; set; } = new GUIStyle { alignment = TextAnchor.MiddleCenter };
        public GUIStyle box { get; set; } = new GUIStyle { alignment = TextAnchor.UpperCenter };
        public GUIStyle[] customStyles { get; set; } = new GUIStyle[0];
    }

    // Recording contract with the Engine: labels add their text to drawn; buttons add "[" + text + "]" and
    // return text == clicked. The Engine clears drawn when a frame's OnGUI phase starts and sets clicked for it.
    public class GUI
    {
        public static List<string> drawn = new List<string>();
        public static string clicked;
        static GUISkin s_Skin;
        static GUI() { Engine.onReset += () => { drawn.Clear(); clicked = null; s_Skin = null; }; }
        public static GUISkin skin { get => s_Skin ?? (s_Skin = new GUISkin()); set => s_Skin = value; }
        internal static void Record(string text) => drawn.Add(text ?? "");
        internal static bool RecordButton(string text) { drawn.Add("[" + text + "]"); return clicked != null && text == clicked; }
        public static void Label(Rect position, string text, GUIStyle style = null) => Record(text);
    }

    public sealed class GUILayoutOption { }

    public class GUILayout
    {
        /// <summary>
        /// Empty here, so areas place nothing; in Unity, BeginArea confines the layout that follows
        /// to screenRect until EndArea.
        /// </summary>
        public static void BeginArea(Rect screenRect, GUIStyle style = null) { }
        public static void EndArea() { }
        public static void Label(string text, params GUILayoutOption[] options) => GUI.Record(text);
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) => GUI.Record(text);
        public static bool Button(string text, params GUILayoutOption[] options) => GUI.RecordButton(text);
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) => GUI.RecordButton(text);
        /// <summary>
        /// These options carry no size here, so Width and Height change no layout, unlike Unity,
        /// where they fix the element's width or height.
        /// </summary>
        public static GUILayoutOption Width(float width) => new GUILayoutOption();
        public static GUILayoutOption Height(float height) => new GUILayoutOption();
    }
}
