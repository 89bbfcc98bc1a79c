// Stands in for Unity's prefabs of UI objects: a prefab whose object has a RectTransform.
namespace UnityEngine
{
  public static partial class Assets
  {
    /// <summary>A prefab of a UI object (its transform is a RectTransform).</summary>
    public static GameObject UIPrefab(string name)
    {
      var go = new GameObject(name, typeof(RectTransform));
      go.isAsset = true;
      go.MoveToScene(null);
      return go;
    }
  }
}
