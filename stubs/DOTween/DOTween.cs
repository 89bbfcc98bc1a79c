// Stand-in for DOTween (tweening library): tweens and sequences that reach their end value over frames
// (driven by a hidden runner object each Update, with Time.deltaTime) and call back.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
  public delegate T DOGetter<out T>();
  public delegate void DOSetter<in T>(T pNewValue);
  public delegate void TweenCallback();

  public enum Ease { Unset, Linear, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic, Flash }

  public abstract partial class Tween
  {
    internal float duration;
    internal float elapsed;
    internal bool started, completed, killed, inSequence;
    internal Ease ease = Ease.OutQuad;
    internal TweenCallback onUpdate, onComplete;
    public bool IsActive() { return !killed; }
    public bool IsComplete() { return completed; }

    internal abstract void Begin();
    internal abstract void Apply(float time);

    /// <summary>Moves the tween on by dt; true when it has reached its end.</summary>
    internal bool Advance(float dt)
    {
      if (killed || completed) return true;
      if (!started) { started = true; Begin(); }
      elapsed = Math.Min(duration, elapsed + dt);
      Apply(elapsed);
      if (onUpdate != null) onUpdate();
      if (elapsed >= duration)
      {
        completed = true;
        if (onComplete != null) onComplete();
      }
      return completed;
    }

    internal float Eased(float t)
    {
      switch (ease)
      {
        // Flash runs as linear here, and Unset falls to OutQuad like the default case; in DOTween,
        // Flash makes the value flash back and forth.
        case Ease.Linear: case Ease.Flash: return t;
        case Ease.InQuad: return t * t;
        case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
        case Ease.InCubic: return t * t * t;
        case Ease.OutCubic: return 1 - (1 - t) * (1 - t) * (1 - t);
        case Ease.InOutCubic: return t < 0.5f ? 4 * t * t * t : 1 - 4 * (1 - t) * (1 - t) * (1 - t);
        default: return 1 - (1 - t) * (1 - t);
      }
    }
  }

  public partial class Tweener : Tween
  {
    readonly Func<Action<float>> begin;
    Action<float> apply;
    internal Tweener(float duration, Func<Action<float>> begin) { this.duration = duration; this.begin = begin; }
    internal override void Begin() { apply = begin(); }
    internal override void Apply(float time) { apply(Eased(duration <= 0 ? 1 : time / duration)); }
  }

  public partial class Sequence : Tween
  {
    readonly List<KeyValuePair<float, Tween>> tweens = new List<KeyValuePair<float, Tween>>();
    readonly List<KeyValuePair<float, TweenCallback>> callbacks = new List<KeyValuePair<float, TweenCallback>>();
    readonly HashSet<TweenCallback> called = new HashSet<TweenCallback>();
    internal Sequence() { ease = Ease.Linear; }

    internal void Add(Tween t) { t.inSequence = true; DOTween.Remove(t); tweens.Add(new KeyValuePair<float, Tween>(duration, t)); duration += t.duration; }
    internal void AddInterval(float seconds) { duration += seconds; }
    internal void AddCallback(TweenCallback c) { callbacks.Add(new KeyValuePair<float, TweenCallback>(duration, c)); }

    internal override void Begin() { }
    internal override void Apply(float time)
    {
      foreach (var item in tweens)
        if (time >= item.Key && !item.Value.completed) item.Value.Advance(time - item.Key - item.Value.elapsed);
      foreach (var c in callbacks)
        if (time >= c.Key && called.Add(c.Value)) c.Value();
    }
  }

  public static partial class DOTween
  {
    static readonly List<Tween> running = new List<Tween>();
    static Runner runner;

    class Runner : MonoBehaviour
    {
      void Update()
      {
        foreach (var t in running.ToArray())
          if (t.Advance(Time.deltaTime)) running.Remove(t);
      }
    }

    internal static T Start<T>(T tween) where T : Tween
    {
      if (runner == null)
      {
        runner = new GameObject("[DOTween]").AddComponent<Runner>();
        UnityEngine.Object.DontDestroyOnLoad(runner.gameObject);
        running.Clear();
      }
      running.Add(tween);
      return tween;
    }
    internal static void Remove(Tween t) { running.Remove(t); }

    public static Sequence Sequence() { return Start(new Sequence()); }

    public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
    {
      return Start(new Tweener(duration, () => { float from = getter(); return t => setter(from + (endValue - from) * t); }));
    }
    public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
    {
      return Start(new Tweener(duration, () => { int from = getter(); return t => setter((int)Math.Round(from + (endValue - from) * t)); }));
    }
    public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
    {
      return Start(new Tweener(duration, () => { Vector3 from = getter(); return t => setter(Vector3.LerpUnclamped(from, endValue, t)); }));
    }
    public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
    {
      return Start(new Tweener(duration, () => { Color from = getter(); return t => setter(Color.Lerp(from, endValue, t)); }));
    }
  }

  public static partial class ShortcutExtensions
  {
    /// <summary>
    /// snapping is ignored here and in DOLocalMove; in DOTween, true rounds the values to integers.
    /// </summary>
    public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
    {
      return DOTween.To(() => target.position, v => target.position = v, endValue, duration);
    }
    public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
    {
      return DOTween.To(() => target.localPosition, v => target.localPosition = v, endValue, duration);
    }
    public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
    {
      // Each Euler angle is lerped straight to its end value, so a turn from 350 to 10 degrees
      // goes back through 340 degrees. DOTween's default rotate mode takes the shortest way, 20
      // degrees.
      return DOTween.To(() => target.eulerAngles, v => target.eulerAngles = v, endValue, duration);
    }
  }

  public static partial class TweenSettingsExtensions
  {
    public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
    /// <summary>
    /// overshoot is ignored; DOTween uses it for the Back and Elastic eases, which this Ease enum
    /// lacks.
    /// </summary>
    public static T SetEase<T>(this T t, Ease ease, float overshoot) where T : Tween { t.ease = ease; return t; }
    public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
    public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    public static Sequence Append(this Sequence s, Tween t) { s.Add(t); return s; }
    public static Sequence AppendInterval(this Sequence s, float interval) { s.AddInterval(interval); return s; }
    public static Sequence AppendCallback(this Sequence s, TweenCallback callback) { s.AddCallback(callback); return s; }
  }

  public static partial class TweenExtensions
  {
    /// <summary>Tweens play from creation, so Play only keeps them going.</summary>
    public static T Play<T>(this T t) where T : Tween { return t; }
    public static void Kill(this Tween t, bool complete = false)
    {
      if (complete && !t.completed) t.Advance(t.duration);
      t.killed = true;
      DOTween.Remove(t);
    }
  }
}
