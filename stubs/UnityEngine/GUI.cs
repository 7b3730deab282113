// Stand-in for the Unity engine's immediate-mode GUI (GUI, GUILayout, GUIStyle, GUISkin). Nothing is
// drawn: each frame's labels and buttons are recorded for the host's `show`; a button the host pressed
// answers true once, and a text field answers what the host typed into it.
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUIStyle
    {
        public int fontSize;
        public FontStyle fontStyle;
        public TextAnchor alignment;

        public GUIStyle() { }

        public GUIStyle(GUIStyle other)
        {
            fontSize = other.fontSize;
            fontStyle = other.fontStyle;
            alignment = other.alignment;
        }
    }

    public enum FontStyle
    {
        Normal,
        Bold,
        Italic,
        BoldAndItalic
    }

    public enum TextAnchor
    {
        UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight
    }

    public class GUISkin
    {
        public GUIStyle button = new GUIStyle();
        public GUIStyle label = new GUIStyle();
    }

    public class GUILayoutOption { }

    public static class GUI
    {
        private static readonly List<string> s_Drawn = new List<string>();
        private static readonly List<string> s_LastFrame = new List<string>();
        private static readonly List<string> s_Pressed = new List<string>();
        private static string s_Typed;

        public static GUISkin skin = new GUISkin();
        public static Color color = Color.white;
        public static Color backgroundColor = Color.white;

        /// <summary>What OnGUI drew in the last frame, one "kind: text" line each.</summary>
        public static List<string> Drawn { get { return new List<string>(s_LastFrame); } }

        /// <summary>The next drawn button with this text answers true once.</summary>
        public static void Press(string text) { s_Pressed.Add(text); }

        /// <summary>The next drawn text field answers this text once.</summary>
        public static void Type(string text) { s_Typed = text; }

        internal static void BeginFrame() { s_Drawn.Clear(); }

        internal static void EndFrame()
        {
            s_LastFrame.Clear();
            s_LastFrame.AddRange(s_Drawn);
        }

        internal static void Reset()
        {
            s_Drawn.Clear();
            s_LastFrame.Clear();
            s_Pressed.Clear();
            s_Typed = null;
        }

        internal static bool DrawButton(string text)
        {
            s_Drawn.Add("button: " + text);
            return s_Pressed.Remove(text);
        }

        internal static void DrawLabel(string text) { s_Drawn.Add("label: " + text); }

        internal static string DrawTextField(string text)
        {
            if (s_Typed != null)
            {
                text = s_Typed;
                s_Typed = null;
            }
            s_Drawn.Add("field: " + text);
            return text;
        }

        public static bool Button(Rect position, string text) { return DrawButton(text); }
        public static bool Button(Rect position, string text, GUIStyle style) { return DrawButton(text); }
    }

    public static class GUILayout
    {
        public static bool Button(string text, params GUILayoutOption[] options) { return GUI.DrawButton(text); }
        public static void Label(string text, params GUILayoutOption[] options) { GUI.DrawLabel(text); }
        public static string TextField(string text, params GUILayoutOption[] options) { return GUI.DrawTextField(text); }
        public static void Space(float pixels) { }
    }
}
