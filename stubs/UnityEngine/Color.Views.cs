// Stand-in for UnityEngine.Color: the named colours the views use.
namespace UnityEngine
{
  public partial struct Color
  {
    public static Color cyan { get { return new Color(0, 1, 1, 1); } }
  }
}
