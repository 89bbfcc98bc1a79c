// Stand-in for UnityEngine.AudioSource: plays its clip (looped or for the clip's length of game time)
// and one-shot clips over it; nothing is heard. isPlaying tells whether any of them still sounds.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
  public partial class AudioSource : Behaviour
  {
    public AudioClip clip;
    public float volume = 1;
    public bool loop;
    bool playing;
    float startTime;
    readonly List<float> oneShotEnds = new List<float>();

    public bool isPlaying
    {
      get { return (playing && clip != null && (loop || Time.time - startTime < clip.length)) || oneShotEnds.Any(end => Time.time < end); }
    }

    public void Play() { playing = true; startTime = Time.time; }
    public void Stop() { playing = false; oneShotEnds.Clear(); }
    public void PlayOneShot(AudioClip oneShot, float volumeScale = 1) { oneShotEnds.Add(Time.time + oneShot.length); }
  }
}
