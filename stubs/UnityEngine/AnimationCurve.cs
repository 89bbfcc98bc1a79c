// Stand-in for UnityEngine.AnimationCurve: keys (time, value) evaluated by straight lines between them,
// held flat before the first key and after the last.
namespace UnityEngine
{
  public partial class AnimationCurve
  {
    public Keyframe[] keys;
    public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

    public float Evaluate(float time)
    {
      if (keys == null || keys.Length == 0) return 0f;
      if (time <= keys[0].time) return keys[0].value;
      for (int i = 1; i < keys.Length; i++)
        if (time <= keys[i].time)
          return Mathf.Lerp(keys[i - 1].value, keys[i].value, (time - keys[i - 1].time) / (keys[i].time - keys[i - 1].time));
      return keys[keys.Length - 1].value;
    }

    public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
    {
      return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
    }
  }

  public partial struct Keyframe
  {
    public float time, value;
    public Keyframe(float time, float value) { this.time = time; this.value = value; }
  }
}
