// Stand-in for UnityEngine: Material, a holder of the colour and values the code sets (nothing is drawn).
namespace UnityEngine
{
  public partial class Material : Object
  {
    public Material(Material source) { if (source != null) { color = source.color; name = source.name; } }
    public Color color { get; set; } = Color.white;
  }
}
