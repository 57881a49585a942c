// Stand-in for the Unity engine's immediate-mode GUI (UnityEngine.GUI, GUILayout, GUIStyle,
// GUIStyleState, GUIContent, GUISkin, GUILayoutOption, Event, EventType): nothing is drawn, text
// fields return their text unchanged, and a button returns true once after the host called
// GUI.Press with its label.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum EventType { MouseDown = 0, MouseUp = 1, MouseMove = 2, MouseDrag = 3, KeyDown = 4, KeyUp = 5, ScrollWheel = 6, Repaint = 7, Layout = 8, Ignore = 11, Used = 12 }

    public class Event
    {
        static Event currentEvent;

        public EventType type = EventType.Repaint;
        public Vector2 mousePosition;

        public static Event current
        {
            // Never null in this stub: an Event of type Repaint is made on first use, whereas
            // Unity's Event.current is null outside OnGUI and its type changes with each GUI
            // event.
            get { return currentEvent ?? (currentEvent = new Event()); }
            set { currentEvent = value; }
        }

        public void Use() { type = EventType.Used; }

        static Event() { Host.OnReset += () => currentEvent = null; }
    }

    public class GUIStyleState
    {
        public Color textColor;
        public Texture2D background;
    }

    public class GUIStyle
    {
        public int fontSize;
        public bool wordWrap;
        public float fixedWidth;
        public GUIStyleState normal = new GUIStyleState();

        // Fixed metrics: a character is half the font size wide, a line 1.2 times its height.
        public float CalcHeight(GUIContent content, float width)
        {
            float size = fontSize > 0 ? fontSize : 13, lines = 0;
            foreach (string line in (content.text ?? "").Split('\n'))
                lines += wordWrap && width > 0 ? Math.Max(1, (float)Math.Ceiling(line.Length * size * 0.5f / width)) : 1;
            return lines * size * 1.2f;
        }
    }

    public class GUIContent
    {
        public string text;
        public GUIContent() { }
        public GUIContent(string text) { this.text = text; }
    }

    public sealed class GUISkin : Object
    {
        public GUIStyle verticalScrollbar = new GUIStyle(), verticalScrollbarThumb = new GUIStyle();
    }

    public sealed class GUILayoutOption { }

    public static class GUI
    {
        static readonly Dictionary<string, int> presses = new Dictionary<string, int>();
        static GUISkin skinValue;

        static GUI() { Host.OnReset += () => { presses.Clear(); skinValue = null; backgroundColor = Color.white; }; }

        public static Color backgroundColor = Color.white;
        public static GUISkin skin { get { return skinValue ?? (skinValue = new GUISkin()); } }

        // Host side: the next Button (GUI or GUILayout) with this label returns true once.
        public static void Press(string label)
        {
            int n;
            presses.TryGetValue(label, out n);
            presses[label] = n + 1;
        }

        internal static bool Pressed(string label)
        {
            int n;
            if (!presses.TryGetValue(label ?? "", out n)) return false;
            if (n > 1) presses[label ?? ""] = n - 1; else presses.Remove(label ?? "");
            return true;
        }

        public static bool Button(Rect position, string text) { return Pressed(text); }
    }

    public static class GUILayout
    {
        public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
        public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void Space(float pixels) { }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
        public static void EndScrollView() { }
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { }
        public static string TextArea(string text, params GUILayoutOption[] options) { return text; }
        public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Pressed(text); }
    }
}
