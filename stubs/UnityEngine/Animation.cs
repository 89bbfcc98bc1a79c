// Stand-in for UnityEngine.Animation (legacy clips): plays the clip it holds by name, or queues it after the
// one playing; a clip it does not hold is not played. Clips have no length here, so nothing ends by itself.
using System.Collections.Generic;

namespace UnityEngine
{
  public partial class Animation : Component
  {
    public List<string> clips = new List<string>();
    public string playing { get; private set; }
    public readonly Queue<string> queued = new Queue<string>();

    public bool Play(string name)
    {
      if (!clips.Contains(name)) return false;
      playing = name;
      queued.Clear();
      return true;
    }

    public bool PlayQueued(string name)
    {
      if (!clips.Contains(name)) return false;
      queued.Enqueue(name);
      return true;
    }

    public bool IsPlaying(string name) { return playing == name; }
  }
}
