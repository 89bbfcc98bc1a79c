// Stand-in for UnityEngine.UI: a Button whose onClick the inspector wires to code.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
  public partial class Selectable : UIBehaviour
  {
    public bool interactable { get; set; } = true;
  }

  public partial class Button : Selectable
  {
    [System.Serializable] public partial class ButtonClickedEvent : UnityEvent { }
    [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
    public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }
    /// <summary>What a tap does: clicks when the button is interactable and active.</summary>
    public void Press() { if (interactable && isActiveAndEnabled) onClick.Invoke(); }
  }
}

namespace UnityEngine.EventSystems
{
  public partial class UIBehaviour : MonoBehaviour { }
}
