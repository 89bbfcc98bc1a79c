// Stand-in for UnityEngine.CanvasGroup: the alpha a UI subtree is drawn with.
namespace UnityEngine
{
  public partial class CanvasGroup : Behaviour
  {
    public float alpha { get; set; } = 1f;
  }
}
