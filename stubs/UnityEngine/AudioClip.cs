// Stand-in for UnityEngine.AudioClip: a named sound of a length in seconds (no samples are held).
namespace UnityEngine
{
  public partial class AudioClip : Object
  {
    public float length { get; set; }
  }
}
