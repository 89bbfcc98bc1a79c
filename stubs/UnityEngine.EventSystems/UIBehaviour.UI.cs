// Stand-in for UnityEngine.EventSystems.UIBehaviour (part): the Unity messages UI classes override.
namespace UnityEngine.EventSystems
{
  public partial class UIBehaviour
  {
    protected virtual void Awake() { }
  }
}
