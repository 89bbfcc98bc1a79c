// Stand-in for UnityEngine.Space: the frame a Transform.Rotate turns in.
namespace UnityEngine
{
  public enum Space { World, Self }
}
