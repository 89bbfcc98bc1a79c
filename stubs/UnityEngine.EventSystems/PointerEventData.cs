// Stand-in for UnityEngine.EventSystems.PointerEventData: a pointer event and how far the pointer moved.
namespace UnityEngine.EventSystems
{
  public partial class PointerEventData : BaseEventData
  {
    public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    public Vector2 delta { get; set; }
  }
}
