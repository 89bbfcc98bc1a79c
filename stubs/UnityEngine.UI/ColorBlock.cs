// Stand-in for UnityEngine.UI.ColorBlock: the tints of a selectable in its states.
namespace UnityEngine.UI
{
  [System.Serializable]
  public partial struct ColorBlock
  {
    public Color normalColor, highlightedColor, pressedColor, disabledColor;
  }
}
