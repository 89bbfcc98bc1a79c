// Stand-in for UnityEngine.UI.VerticalLayoutGroup: stacks its children top to bottom.
namespace UnityEngine.UI
{
  public partial class VerticalLayoutGroup : EventSystems.UIBehaviour
  {
    /// <summary>Places each active child under the previous one, as the layout would.</summary>
    internal void Arrange()
    {
      float y = 0;
      foreach (Transform child in transform)
      {
        if (!child.gameObject.activeSelf) continue;
        var rect = child as RectTransform;
        float height = rect != null ? rect.sizeDelta.y : 0;
        child.localPosition = new Vector3(child.localPosition.x, -y, child.localPosition.z);
        y += height;
      }
    }
  }
}
