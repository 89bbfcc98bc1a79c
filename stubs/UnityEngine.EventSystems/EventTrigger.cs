// Stand-in for UnityEngine.EventSystems.EventTrigger: a component whose pointer handlers subclasses override.
namespace UnityEngine.EventSystems
{
  public partial class EventTrigger : MonoBehaviour, IDragHandler
  {
    public virtual void OnBeginDrag(PointerEventData eventData) { }
    public virtual void OnDrag(PointerEventData eventData) { }
    public virtual void OnEndDrag(PointerEventData eventData) { }
  }
}
