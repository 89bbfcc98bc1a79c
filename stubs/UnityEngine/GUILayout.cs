// Stand-in for UnityEngine.GUILayout: each control drawn in a GUI pass is listed in `drawn` ("button X",
// "label X", "field X"...). The player's hands: Click(text) makes the next pass's button with that text
// report a press; Type(text) makes the next pass's text fields return that text.
using System.Collections.Generic;

namespace UnityEngine
{
  public static partial class GUILayout
  {
    public static readonly List<string> drawn = new List<string>();
    internal static readonly HashSet<string> clicks = new HashSet<string>();
    static string typed;

    public static void Click(string text) { clicks.Add(text); }
    public static void Type(string text) { typed = text; }

    public static void BeginArea(Rect screenRect) { }
    public static void EndArea() { }
    public static void BeginHorizontal(params GUILayoutOption[] options) { }
    public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { }
    public static void EndHorizontal() { }
    public static void BeginVertical(params GUILayoutOption[] options) { }
    public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { }
    public static void EndVertical() { }
    public static void Space(float pixels) { }

    public static bool Button(string text, params GUILayoutOption[] options) { drawn.Add("button " + text); return clicks.Contains(text); }
    public static void Box(string text, params GUILayoutOption[] options) { drawn.Add("box " + text); }
    public static void Label(string text, params GUILayoutOption[] options) { drawn.Add("label " + text); }
    public static bool Toggle(bool value, string text, params GUILayoutOption[] options) { drawn.Add("toggle " + value); return clicks.Contains(text) ? !value : value; }
    public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options) { drawn.Add("slider " + value); return value; }

    public static string TextField(string text, params GUILayoutOption[] options)
    {
      drawn.Add("field " + text);
      if (typed == null) return text;
      var result = typed;
      typed = null;
      return result;
    }

    public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
    public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
    public static GUILayoutOption MinHeight(float minHeight) { return new GUILayoutOption(); }
  }

  public sealed class GUILayoutOption { }
}
