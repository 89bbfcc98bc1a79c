// Stand-in for UnityEngine: Texture and Texture2D, size holders (nothing is drawn).
namespace UnityEngine
{
  public partial class Texture : Object
  {
    public virtual int width { get; set; }
    public virtual int height { get; set; }
  }

  public partial class Texture2D : Texture
  {
    public Texture2D(int width, int height) { this.width = width; this.height = height; }
  }
}
