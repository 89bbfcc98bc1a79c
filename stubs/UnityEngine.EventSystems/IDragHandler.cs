// Stand-in for UnityEngine.EventSystems.IDragHandler: what the event system calls while a pointer drags.
namespace UnityEngine.EventSystems
{
  public interface IDragHandler
  {
    void OnDrag(PointerEventData eventData);
  }
}
