// Stand-in for UnityEngine.Caching: the asset-bundle cache is ready at once.
namespace UnityEngine
{
  public static partial class Caching
  {
    public static bool ready { get; set; } = true;
  }
}
