// Stand-in for UnityEngine.AnimationCurve: an inspector curve; the project only holds it.
namespace UnityEngine
{
  [System.Serializable]
  public class AnimationCurve
  {
  }
}
