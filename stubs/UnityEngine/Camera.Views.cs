// Stand-in for UnityEngine.Camera, rendering: Render draws the camera's view into its target texture
// (or the screen) through the OnRenderImage(source, destination) of its enabled components.
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
  public partial class Camera
  {
    public RenderTexture targetTexture { get; set; }

    public void Render()
    {
      int width = targetTexture != null ? targetTexture.width : Screen.width;
      int height = targetTexture != null ? targetTexture.height : Screen.height;
      var source = new RenderTexture(width, height, 24) { content = "view of " + name };
      var effect = GetComponents<MonoBehaviour>().Where(mb => mb.enabled)
        .Select(mb => new { mb, m = mb.GetType().GetMethod("OnRenderImage", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) })
        .FirstOrDefault(x => x.m != null);
      if (effect == null) Graphics.Blit(source, targetTexture);
      else effect.m.Invoke(effect.mb, new object[] { source, targetTexture });
    }
  }
}
