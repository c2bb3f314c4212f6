// Stand-ins for Unity's immediate-mode GUI (GUI, GUILayout, GUIStyle, GUIContent, GUISkin): nothing is drawn. A control is pressed
// only by the user's hand: EngineLoop.PressGUI(text) makes the button or toggle with that text answer a click in the next OnGUI pass.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's immediate-mode GUI without drawing. Layout and drawing calls do nothing,
    /// and fields and sliders return the value passed in. A button or toggle answers a press only
    /// when its text equals the text EngineLoop.PressGUI stored, and only during the OnGUI pass,
    /// after which the loop clears that text.
    /// </summary>
    public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }
    public enum TextAnchor { UpperLeft = 0, UpperCenter = 1, UpperRight = 2, MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5, LowerLeft = 6, LowerCenter = 7, LowerRight = 8 }
    public enum TextAlignment { Left = 0, Center = 1, Right = 2 }

    public class GUIContent
    {
        public string text { get; set; } = "";
        public Texture image { get; set; }
        public string tooltip { get; set; } = "";
        public GUIContent() { }
        public GUIContent(string text) { this.text = text; }
        public GUIContent(Texture image) { this.image = image; }
        public GUIContent(string text, Texture image) { this.text = text; this.image = image; }
        public static GUIContent none { get { return new GUIContent(); } }
    }

    public class GUIStyleState { public Color textColor { get; set; } = Color.white; public Texture2D background { get; set; } }
    public class RectOffset { public int left, right, top, bottom; public RectOffset() { } public RectOffset(int l, int r, int t, int b) { left = l; right = r; top = t; bottom = b; } }

    public class GUIStyle
    {
        public GUIStyle() { }
        /// <summary>
        /// Copies only the font size, font style, alignment, word wrap and normal text color, while
        /// Unity's copy constructor takes every setting of the other style.
        /// </summary>
        public GUIStyle(GUIStyle other) { if (other != null) { fontSize = other.fontSize; fontStyle = other.fontStyle; alignment = other.alignment; wordWrap = other.wordWrap; normal.textColor = other.normal.textColor; } }
        public string name { get; set; } = "";
        public Font font { get; set; }
        public int fontSize { get; set; }
        public FontStyle fontStyle { get; set; }
        public TextAnchor alignment { get; set; }
        public bool wordWrap { get; set; }
        public bool richText { get; set; }
        public bool stretchWidth { get; set; }
        public bool stretchHeight { get; set; }
        public float fixedWidth { get; set; }
        public float fixedHeight { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();
        public GUIStyleState hover { get; set; } = new GUIStyleState();
        public GUIStyleState active { get; set; } = new GUIStyleState();
        public GUIStyleState focused { get; set; } = new GUIStyleState();
        public RectOffset margin { get; set; } = new RectOffset();
        public RectOffset padding { get; set; } = new RectOffset();
        public RectOffset border { get; set; } = new RectOffset();
        /// <summary>
        /// Estimates the size from the character count instead of measuring glyphs with the font as
        /// Unity does. For example, "Hello" at fontSize 0 uses the floor of 12, which gives a width
        /// of 5 × 12 × 0.6 = 36 and a height of 14.4.
        /// </summary>
        public Vector2 CalcSize(GUIContent content) { return new Vector2((content?.text?.Length ?? 0) * Math.Max(fontSize, 12) * 0.6f, Math.Max(fontSize, 12) * 1.2f); }
        public float CalcHeight(GUIContent content, float width) { return CalcSize(content).y; }
        public static GUIStyle none { get { return new GUIStyle(); } }
        /// <summary>
        /// Gives a new empty style that carries only the name, while Unity looks the name up in the
        /// current skin.
        /// </summary>
        public static implicit operator GUIStyle(string name) { return new GUIStyle { name = name }; }
    }

    public class GUISkin : ScriptableObject
    {
        public Font font { get; set; }
        public GUIStyle box { get; set; } = new GUIStyle();
        public GUIStyle label { get; set; } = new GUIStyle();
        public GUIStyle button { get; set; } = new GUIStyle();
        public GUIStyle toggle { get; set; } = new GUIStyle();
        public GUIStyle textField { get; set; } = new GUIStyle();
        public GUIStyle textArea { get; set; } = new GUIStyle();
        public GUIStyle window { get; set; } = new GUIStyle();
        public GUIStyle GetStyle(string name) { return new GUIStyle { name = name }; }
    }

    public sealed class GUILayoutOption { }

    public static class GUI
    {
        // the text of the control the user pressed, for the next OnGUI pass (EngineLoop.PressGUI)
        internal static string s_Pressed;
        internal static bool Hit(string text) { return s_Pressed != null && text == s_Pressed; }
        public static GUISkin skin { get; set; } = new GUISkin();
        public static Color color { get; set; } = Color.white;
        public static Color backgroundColor { get; set; } = Color.white;
        public static Color contentColor { get; set; } = Color.white;
        public static bool enabled { get; set; } = true;
        public static bool changed { get; set; }
        public static int depth { get; set; }
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
        public static void Label(Rect r, string text) { }
        public static void Label(Rect r, string text, GUIStyle style) { }
        public static void Label(Rect r, GUIContent c) { }
        public static void Label(Rect r, Texture image) { }
        public static void Box(Rect r, string text) { }
        public static void Box(Rect r, string text, GUIStyle style) { }
        public static void Box(Rect r, GUIContent c) { }
        public static bool Button(Rect r, string text) { return Hit(text); }
        public static bool Button(Rect r, string text, GUIStyle style) { return Hit(text); }
        /// <summary>
        /// An image button can never be pressed here, because PressGUI matches only text.
        /// </summary>
        public static bool Button(Rect r, Texture image) { return false; }
        public static bool Toggle(Rect r, bool value, string text) { return GUI.Hit(text) ? !value : value; }
        public static string TextField(Rect r, string text) { return text; }
        public static string TextField(Rect r, string text, int maxLength) { return text; }
        public static string TextArea(Rect r, string text) { return text; }
        public static float HorizontalSlider(Rect r, float value, float left, float right) { return value; }
        public static void DrawTexture(Rect r, Texture image) { }
        public static void DrawTexture(Rect r, Texture image, ScaleMode mode) { }
        public static void BeginGroup(Rect r) { }
        public static void EndGroup() { }
        public static Vector2 BeginScrollView(Rect r, Vector2 pos, Rect view) { return pos; }
        public static void EndScrollView() { }
        public static void FocusControl(string name) { }
        public static void SetNextControlName(string name) { }
    }
    public enum ScaleMode { StretchToFill = 0, ScaleAndCrop = 1, ScaleToFit = 2 }

    public static class GUILayout
    {
        /// <summary>
        /// Each option ignores its value, so sizes given to layout calls have no effect.
        /// </summary>
        public static GUILayoutOption Width(float w) { return new GUILayoutOption(); }
        public static GUILayoutOption Height(float h) { return new GUILayoutOption(); }
        public static GUILayoutOption MinWidth(float w) { return new GUILayoutOption(); }
        public static GUILayoutOption MinHeight(float h) { return new GUILayoutOption(); }
        public static GUILayoutOption MaxWidth(float w) { return new GUILayoutOption(); }
        public static GUILayoutOption MaxHeight(float h) { return new GUILayoutOption(); }
        public static GUILayoutOption ExpandWidth(bool e) { return new GUILayoutOption(); }
        public static GUILayoutOption ExpandHeight(bool e) { return new GUILayoutOption(); }
        public static void BeginVertical(params GUILayoutOption[] o) { }
        public static void BeginVertical(GUIStyle style, params GUILayoutOption[] o) { }
        public static void BeginVertical(string text, GUIStyle style, params GUILayoutOption[] o) { }
        public static void EndVertical() { }
        public static void BeginHorizontal(params GUILayoutOption[] o) { }
        public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] o) { }
        public static void EndHorizontal() { }
        public static void BeginArea(Rect r) { }
        public static void BeginArea(Rect r, GUIStyle style) { }
        public static void EndArea() { }
        public static Vector2 BeginScrollView(Vector2 pos, params GUILayoutOption[] o) { return pos; }
        public static void EndScrollView() { }
        public static void FlexibleSpace() { }
        public static void Space(float pixels) { }
        public static void Label(string text, params GUILayoutOption[] o) { }
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] o) { }
        public static void Label(Texture image, params GUILayoutOption[] o) { }
        public static void Label(GUIContent c, params GUILayoutOption[] o) { }
        public static void Box(string text, params GUILayoutOption[] o) { }
        public static void Box(string text, GUIStyle style, params GUILayoutOption[] o) { }
        public static bool Button(string text, params GUILayoutOption[] o) { return GUI.Hit(text); }
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] o) { return GUI.Hit(text); }
        public static bool Button(Texture image, params GUILayoutOption[] o) { return false; }
        public static bool Button(GUIContent c, params GUILayoutOption[] o) { return GUI.Hit(c?.text); }
        public static bool Toggle(bool value, string text, params GUILayoutOption[] o) { return GUI.Hit(text) ? !value : value; }
        public static bool Toggle(bool value, string text, GUIStyle style, params GUILayoutOption[] o) { return GUI.Hit(text) ? !value : value; }
        public static string TextField(string text, params GUILayoutOption[] o) { return text; }
        public static string TextField(string text, int maxLength, params GUILayoutOption[] o) { return text; }
        public static string TextField(string text, GUIStyle style, params GUILayoutOption[] o) { return text; }
        public static string TextArea(string text, params GUILayoutOption[] o) { return text; }
        public static int SelectionGrid(int selected, string[] texts, int xCount, params GUILayoutOption[] o) { return selected; }
        public static int Toolbar(int selected, string[] texts, params GUILayoutOption[] o) { return selected; }
        public static float HorizontalSlider(float value, float left, float right, params GUILayoutOption[] o) { return value; }
    }
}
