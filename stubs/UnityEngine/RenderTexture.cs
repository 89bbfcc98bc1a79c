// Stand-in for UnityEngine.RenderTexture: a size and a note of what was drawn into it (nothing is
// drawn); temporaries are counted so a leak shows.
namespace UnityEngine
{
  public partial class RenderTexture : Texture
  {
    /// <summary>What this texture holds, as the blits that made it.</summary>
    public string content = "";

    /// <summary>Temporaries got and not yet released.</summary>
    public static int temporaries { get; private set; }

    public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }

    public static RenderTexture GetTemporary(int width, int height)
    {
      temporaries++;
      return new RenderTexture(width, height, 0);
    }

    public static void ReleaseTemporary(RenderTexture temp) { temporaries--; }
  }
}
