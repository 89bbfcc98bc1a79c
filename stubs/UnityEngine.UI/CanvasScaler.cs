// Stand-in for UnityEngine.UI.CanvasScaler: the reference resolution the UI is laid out for.
namespace UnityEngine.UI
{
  public partial class CanvasScaler : EventSystems.UIBehaviour
  {
    public Vector2 referenceResolution { get; set; } = new Vector2(800, 600);
  }
}
