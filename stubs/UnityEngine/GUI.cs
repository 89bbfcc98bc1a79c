// Stand-in for Unity's immediate-mode GUI (GUI, GUISkin, GUIStyle, RectOffset): styles are plain holders.
// GUI.Repaint() is the engine's GUI pass: it sends OnGUI to every live behaviour.
namespace UnityEngine
{
  public static partial class GUI
  {
    public static GUISkin skin { get; set; } = new GUISkin();

    /// <summary>One GUI pass: forgets what was drawn last, then calls OnGUI on every live behaviour.</summary>
    public static void Repaint()
    {
      GUILayout.drawn.Clear();
      foreach (var root in SceneManagement.SceneManager.AllLiveRoots())
        foreach (var mb in root.GetComponentsInChildren<MonoBehaviour>(false)) Engine.Send(mb, "OnGUI");
      GUILayout.clicks.Clear();
    }
  }

  public partial class GUISkin
  {
    public GUIStyle box = new GUIStyle(), button = new GUIStyle(), label = new GUIStyle(), toggle = new GUIStyle(),
      textArea = new GUIStyle(), textField = new GUIStyle(), window = new GUIStyle();
  }

  public partial class GUIStyle
  {
    public int fontSize { get; set; }
    public bool wordWrap { get; set; }
    public TextAnchor alignment { get; set; }
    public RectOffset border { get; set; } = new RectOffset();
    public RectOffset overflow { get; set; } = new RectOffset();
    public RectOffset padding { get; set; } = new RectOffset();
    public ImagePosition imagePosition { get; set; }
    public static implicit operator GUIStyle(string name) { return new GUIStyle(); }
  }

  public partial class RectOffset
  {
    public int left, right, top, bottom;
    public RectOffset() { }
    public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
  }

  public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

  public enum ImagePosition { ImageLeft, ImageAbove, ImageOnly, TextOnly }
}
