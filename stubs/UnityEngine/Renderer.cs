// Stand-in for UnityEngine.Renderer: holds the material an object is drawn with (nothing is drawn).
// Reading material gives this renderer its own copy of the shared one, once. A clone shares the shared one.
namespace UnityEngine
{
  public partial class Renderer : Component
  {
    Material _material;
    public bool enabled { get; set; } = true;
    [SerializeField] Material _sharedMaterial;
    public Material sharedMaterial { get { return _sharedMaterial; } set { _sharedMaterial = value; } }
    public Material material
    {
      get
      {
        if (_material == null && sharedMaterial != null) _material = sharedMaterial = new Material(sharedMaterial);
        return _material;
      }
      set { _material = sharedMaterial = value; }
    }
  }
}
