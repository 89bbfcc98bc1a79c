// Stand-in for UnityEngine.EventSystems.BaseInputModule: the base of an EventSystem's input module.
namespace UnityEngine.EventSystems
{
  public abstract partial class BaseInputModule : UIBehaviour { }
}
