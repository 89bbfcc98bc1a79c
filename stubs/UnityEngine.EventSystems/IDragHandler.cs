// Stand-in for UnityEngine.EventSystems.IDragHandler: a component told of each pointer move while dragging.
namespace UnityEngine.EventSystems
{
  public interface IDragHandler
  {
    void OnDrag(PointerEventData eventData);
  }
}
