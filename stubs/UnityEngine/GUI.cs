// A stand-in for the engine's GUI: immediate-mode controls (GUI, GUILayout) record a line each for the
// screen (World.screen) and act on the host's pending click / slide; GUISkin and GUIText hold what scripts set.
using System;

namespace UnityEngine
{
    public class GUISkin : Object { }

    public class GUIText : Behaviour
    {
        public string text;
    }

    public static class GUI
    {
        public static GUISkin skin;
        internal static int sliderCount;

        internal static void BeginPass() { sliderCount = 0; }

        static void Show(string line) { World.screen.Add(line); }

        static bool Clicked(string text)
        {
            if (text == null || Host.pendingClick != text) return false;
            Host.pendingClick = null;
            return true;
        }

        internal static bool DoButton(string text)
        {
            Show("Button: " + text);
            return Clicked(text);
        }

        internal static void DoLabel(string kind, string text)
        {
            if (!string.IsNullOrEmpty(text)) Show(kind + ": " + text);
        }

        internal static bool DoToggle(bool value, string text)
        {
            if (Clicked(text)) value = !value;
            Show("Toggle: " + text + " = " + (value ? "on" : "off"));
            return value;
        }

        internal static float DoSlider(float value, float left, float right)
        {
            if (sliderCount++ == Host.pendingSlideIndex)
            {
                value = Mathf.Clamp(Host.pendingSlideValue, left, right);
                Host.pendingSlideIndex = -1;
            }
            Show("Slider: " + value.ToString("F1"));
            return value;
        }

        internal static int DoToolbar(int selected, string[] texts)
        {
            int i = Host.pendingClick == null ? -1 : Array.IndexOf(texts, Host.pendingClick);
            if (i >= 0) { selected = i; Host.pendingClick = null; }
            Show("Toolbar: " + string.Join("|", texts) + " = " + texts[selected]);
            return selected;
        }

        /// <summary>
        /// The rectangle is ignored here. In Unity, a click inside the rectangle presses the
        /// button; here it returns true only when the host's pending click names this exact text,
        /// and that click is then used up.
        /// </summary>
        public static bool Button(Rect position, string text) { return DoButton(text); }
        public static void Label(Rect position, string text) { DoLabel("Label", text); }
        public static void Box(Rect position, string text) { DoLabel("Box", text); }
        public static bool Toggle(Rect position, bool value, string text) { return DoToggle(value, text); }
        /// <summary>
        /// Groups do nothing in this stub, while Unity clips and offsets the controls inside them.
        /// </summary>
        public static void BeginGroup(Rect position) { }
        public static void BeginGroup(Rect position, string text, string style) { }
        public static void EndGroup() { }
    }

    public static class GUILayout
    {
        /// <summary>
        /// Areas, layout groups and Space are empty here, while Unity uses them to arrange the
        /// controls they enclose.
        /// </summary>
        public static void BeginArea(Rect screenRect) { }
        public static void BeginArea(Rect screenRect, string text, string style) { }
        public static void EndArea() { }
        public static void BeginVertical() { }
        public static void EndVertical() { }
        public static void BeginHorizontal() { }
        public static void EndHorizontal() { }
        public static void Space(float pixels) { }
        public static void Label(string text) { GUI.DoLabel("Label", text); }
        public static void Box(string text) { GUI.DoLabel("Box", text); }
        public static bool Button(string text) { return GUI.DoButton(text); }
        public static bool Toggle(bool value, string text) { return GUI.DoToggle(value, text); }
        public static int Toolbar(int selected, string[] texts) { return GUI.DoToolbar(selected, texts); }
        public static float HorizontalSlider(float value, float leftValue, float rightValue) { return GUI.DoSlider(value, leftValue, rightValue); }
    }
}
