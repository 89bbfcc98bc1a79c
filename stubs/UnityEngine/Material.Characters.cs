// Stand-in for UnityEngine.Material's named colour properties; "_Color" is the main colour.
using System.Collections.Generic;

namespace UnityEngine
{
  public partial class Material
  {
    readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

    public void SetColor(string name, Color value)
    {
      if (name == "_Color") color = value;
      else colors[name] = value;
    }

    public Color GetColor(string name)
    {
      Color value;
      return name == "_Color" ? color : colors.TryGetValue(name, out value) ? value : default(Color);
    }
  }
}
