// Stand-in for UnityEngine.UI.LayoutRebuilder: lays out a layout group at once.
namespace UnityEngine.UI
{
  public static partial class LayoutRebuilder
  {
    public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
    {
      var group = layoutRoot.GetComponent<VerticalLayoutGroup>();
      if (group != null && group.enabled) group.Arrange();
    }
  }
}
