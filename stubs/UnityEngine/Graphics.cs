// Stand-in for UnityEngine.Graphics: Blit notes in the destination what it copied (nothing is drawn).
namespace UnityEngine
{
  public static partial class Graphics
  {
    public static void Blit(Texture source, RenderTexture dest) { Blit(source, dest, null); }

    /// <summary>Copies source into dest (scaled), through the material when one is given.</summary>
    public static void Blit(Texture source, RenderTexture dest, Material mat)
    {
      string what = source is RenderTexture ? ((RenderTexture)source).content : source.name;
      if (dest != null) dest.content = mat == null ? what : what + " > " + mat.name;
    }
  }
}
