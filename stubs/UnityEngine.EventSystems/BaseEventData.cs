// Stand-in for UnityEngine.EventSystems.BaseEventData: what an input event carries.
namespace UnityEngine.EventSystems
{
  public partial class BaseEventData
  {
    public BaseEventData(EventSystem eventSystem) { }
  }
}
