// Part of the headless stand-in of the Unity engine: immediate-mode GUI that records the controls drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUIStyleState
    {
        public Texture2D background;
    }

    public class GUIStyle
    {
        public string name = "";
        public int fontSize;
        public Vector2 contentOffset;
        public GUIStyleState normal = new GUIStyleState();
        public GUIStyle() { }
        internal GUIStyle(string name) { this.name = name; }
        public static GUIStyle none { get; } = new GUIStyle();
    }

    public class GUIContent
    {
        public string text = "";
        public GUIContent() { }
        public GUIContent(string text) { this.text = text; }
        public static GUIContent none { get; } = new GUIContent();
    }

    public class GUISkin : ScriptableObject
    {
        public GUIStyle label = new GUIStyle("label");
        public GUIStyle button = new GUIStyle("button");
        public GUIStyle textField = new GUIStyle("textfield");
        public GUIStyle window = new GUIStyle("window");
        public GUIStyle box = new GUIStyle("box");
        public GUIStyle[] customStyles = new GUIStyle[0];
    }

    public static class GUIUtility
    {
        /// <summary>
        /// Empty in this stub, so GUI.matrix stays unchanged, unlike Unity, where this rotates the
        /// GUI matrix around the pivot.
        /// </summary>
        public static void RotateAroundPivot(float angle, Vector2 pivotPoint) { }
    }

    public static class GUI
    {
        internal static List<GUIRecord> lastFrame = new List<GUIRecord>();
        static List<GUIRecord> current = new List<GUIRecord>();
        internal static int pendingClick = -1, pendingTypeIndex = -1;
        internal static string pendingTypeText, focusedName = "";
        static int click = -1, typeIndex = -1;
        static string typeText, nextName = "";
        static readonly GUISkin defaultSkin = new GUISkin();

        public static bool enabled = true;
        public static Color color = Color.white;
        public static Matrix4x4 matrix = Matrix4x4.identity;
        public static int depth;
        public static GUISkin skin = defaultSkin;

        internal static void ResetState()
        {
            enabled = true; color = Color.white; matrix = Matrix4x4.identity; skin = defaultSkin;
        }
        internal static void BeginFrame()
        {
            current = new List<GUIRecord>();
            click = pendingClick; typeIndex = pendingTypeIndex; typeText = pendingTypeText;
            pendingClick = pendingTypeIndex = -1; pendingTypeText = null;
            nextName = "";
        }
        internal static void EndFrame()
        {
            lastFrame = current;
            click = typeIndex = -1; typeText = null;
        }
        internal static void ResetAll()
        {
            lastFrame = new List<GUIRecord>(); current = new List<GUIRecord>();
            pendingClick = pendingTypeIndex = click = typeIndex = -1;
            pendingTypeText = typeText = null; focusedName = ""; nextName = "";
            depth = 0;
            ResetState();
        }

        static int Record(string kind, string text, GUIStyle style, GUIStyle fallback)
        {
            GUIStyle s = style ?? fallback;
            current.Add(new GUIRecord { Kind = kind, Text = text ?? "", Style = s != null ? s.name : "", Name = nextName, Enabled = enabled });
            nextName = "";
            return current.Count - 1;
        }
        static string Text(GUIContent c) { return c != null ? c.text : ""; }

        public static bool Button(Rect position, string text) { return Button(position, text, skin.button); }
        public static bool Button(Rect position, GUIContent content) { return Button(position, Text(content), skin.button); }
        public static bool Button(Rect position, GUIContent content, GUIStyle style) { return Button(position, Text(content), style); }
        /// <summary>
        /// The rect is ignored. A button reports a press only when its draw index in the frame
        /// matches the click queued for that frame and GUI.enabled is true, unlike Unity, which
        /// tests the pointer against the rect.
        /// </summary>
        public static bool Button(Rect position, string text, GUIStyle style)
        {
            int index = Record("Button", text, style, skin.button);
            return enabled && index == click;
        }

        public static void Label(Rect position, string text) { Record("Label", text, skin.label, skin.label); }
        public static void Label(Rect position, string text, GUIStyle style) { Record("Label", text, style, skin.label); }
        public static void Label(Rect position, GUIContent content) { Record("Label", Text(content), skin.label, skin.label); }
        public static void Label(Rect position, GUIContent content, GUIStyle style) { Record("Label", Text(content), style, skin.label); }

        public static string TextField(Rect position, string text) { return Field("TextField", text, text, skin.textField); }
        public static string PasswordField(Rect position, string password, char maskChar, int maxLength)
        {
            string shown = new string(maskChar, (password ?? "").Length);
            string result = Field("PasswordField", shown, password, skin.textField);
            return maxLength > 0 && result != null && result.Length > maxLength ? result.Substring(0, maxLength) : result;
        }
        static string Field(string kind, string shown, string text, GUIStyle style)
        {
            string name = nextName;
            int index = Record(kind, shown, style, skin.textField);
            if (index != typeIndex || !enabled) return text;
            focusedName = name;
            return typeText;
        }

        public static void SetNextControlName(string name) { nextName = name ?? ""; }
        public static string GetNameOfFocusedControl() { return focusedName; }

        /// <summary>
        /// Groups do nothing here, so rects drawn inside a group are not offset, unlike Unity,
        /// which makes them relative to the group.
        /// </summary>
        public static void BeginGroup(Rect position) { }
        public static void BeginGroup(Rect position, string text) { }
        public static void BeginGroup(Rect position, string text, GUIStyle style) { }
        public static void BeginGroup(Rect position, GUIStyle style) { }
        public static void EndGroup() { }
        /// <summary>
        /// Returns the scroll position unchanged, unlike Unity, which returns it as moved by the
        /// user's scrolling.
        /// </summary>
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar) { return scrollPosition; }
        public static void EndScrollView() { }
        public static void DrawTexture(Rect position, Texture image) { }
        public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords) { }
    }
}
