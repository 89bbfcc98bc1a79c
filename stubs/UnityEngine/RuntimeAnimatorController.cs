// Stand-in for UnityEngine.RuntimeAnimatorController and AnimationClip: an animator's clips, by name and
// length in seconds (nothing is animated).
namespace UnityEngine
{
  public partial class RuntimeAnimatorController : Object
  {
    public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
  }

  public partial class AnimationClip : Object
  {
    public float length { get; set; }
  }
}
