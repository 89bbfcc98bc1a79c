// Stand-in for DoozyUI's UIButton: a button whose clicks can be switched off and on.
namespace DoozyUI
{
  public partial class UIButton : UnityEngine.MonoBehaviour
  {
    public bool clicksEnabled { get; private set; } = true;
    public void DisableButtonClicks() { clicksEnabled = false; }
    public void EnableButtonClicks() { clicksEnabled = true; }
  }
}
