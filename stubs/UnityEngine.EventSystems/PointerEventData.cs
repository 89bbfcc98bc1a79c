// Stand-in for UnityEngine.EventSystems.PointerEventData: the pointer's movement since the last frame.
namespace UnityEngine.EventSystems
{
  public partial class PointerEventData
  {
    public Vector2 delta { get; set; }
  }
}
