// Stand-in for UnityEngine.UI.ScrollRect: a scroll view whose content the code fills and positions.
namespace UnityEngine.UI
{
  public partial class ScrollRect : EventSystems.UIBehaviour
  {
    public RectTransform content { get; set; }
  }
}
