// Stand-in for UnityEngine.EventSystems.EventSystem: the scene's UI input hub; the latest enabled one is current.
namespace UnityEngine.EventSystems
{
  public partial class EventSystem : UIBehaviour
  {
    public static EventSystem current { get; private set; }

    /// <summary>True while the selection is changing; nothing here selects, so it stays false.</summary>
    public bool alreadySelecting { get; private set; }

    void OnEnable() { current = this; }
    void OnDisable() { if (current == this) current = null; }
  }
}
