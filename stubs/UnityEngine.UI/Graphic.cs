// Stand-in for UnityEngine.UI.Graphic: the colour and material a UI element is drawn with (nothing is drawn).
namespace UnityEngine.UI
{
  public abstract partial class Graphic : EventSystems.UIBehaviour
  {
    public Color color { get; set; } = Color.white;
    public virtual Material material { get; set; }
  }
}
