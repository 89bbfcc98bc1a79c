// Stand-in for UnityEngine: MonoBehaviour and coroutines (nested IEnumerators, Coroutine, WaitForSeconds,
// WaitUntil, WaitWhile, AsyncOperation, null), resumed by the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
  public partial class MonoBehaviour : Behaviour
  {
    public bool useGUILayout { get; set; }

    public Coroutine StartCoroutine(IEnumerator routine)
    {
      var co = new Coroutine(this, routine);
      Engine.coroutines.Add(co);
      co.MoveNext();
      return co;
    }
    public Coroutine StartCoroutine(string methodName)
    {
      var m = GetType().GetMethod(methodName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
      // A missing method leaves m null and throws NullReferenceException here, unlike Unity, which
      // logs an error that the coroutine could not be started.
      return StartCoroutine((IEnumerator)m.Invoke(this, null));
    }
    public void StopCoroutine(Coroutine routine) { if (routine != null) routine.Stop(); }
    public void StopCoroutine(IEnumerator routine)
    {
      foreach (var co in Engine.coroutines.Where(c => c.owner == this && c.root == routine).ToList()) co.Stop();
    }
    public void StopAllCoroutines()
    {
      foreach (var co in Engine.coroutines.Where(c => c.owner == this).ToList()) co.Stop();
    }

    public void Invoke(string methodName, float time)
    {
      StartCoroutine(InvokeLater(methodName, time));
    }
    IEnumerator InvokeLater(string methodName, float time)
    {
      yield return new WaitForSeconds(time);
      Engine.Send(this, methodName);
    }
    /// <summary>
    /// Stops every coroutine of this behaviour, not only pending Invoke calls, unlike Unity, whose
    /// CancelInvoke leaves coroutines running.
    /// </summary>
    public void CancelInvoke() { StopAllCoroutines(); }
    public static void print(object message) { Debug.Log(message); }
  }

  public class YieldInstruction { }

  public sealed class Coroutine : YieldInstruction
  {
    internal readonly MonoBehaviour owner;
    internal readonly IEnumerator root;
    readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
    object waitingOn;
    internal bool done;
    internal bool endOfFrame;

    internal Coroutine(MonoBehaviour owner, IEnumerator routine)
    {
      this.owner = owner;
      root = routine;
      stack.Push(routine);
    }

    internal void Stop() { done = true; stack.Clear(); }

    internal bool Ready()
    {
      var w = waitingOn;
      if (w == null) return true;
      if (w is WaitForSeconds) return Time.time >= ((WaitForSeconds)w).until;
      if (w is WaitForSecondsRealtime) return Time.realtimeSinceStartup >= ((WaitForSecondsRealtime)w).until;
      if (w is CustomYieldInstruction) return !((CustomYieldInstruction)w).keepWaiting;
      if (w is Coroutine) return ((Coroutine)w).done;
      if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
      return true;
    }

    /// <summary>Runs the routine until its next yield that waits.</summary>
    internal void MoveNext()
    {
      waitingOn = null;
      endOfFrame = false;
      while (!done && stack.Count > 0)
      {
        if (owner != null && owner.destroyed) { Stop(); return; }
        var top = stack.Peek();
        bool more;
        try { more = top.MoveNext(); }
        catch (Exception e) { Debug.LogException(e); Stop(); return; }
        if (done) return;
        if (!more) { stack.Pop(); continue; }
        var y = top.Current;
        if (y is CustomYieldInstruction) { waitingOn = y; return; }
        if (y is IEnumerator) { stack.Push((IEnumerator)y); continue; }
        if (y is WaitForSeconds) ((WaitForSeconds)y).until = Time.time + ((WaitForSeconds)y).seconds;
        if (y is WaitForSecondsRealtime) ((WaitForSecondsRealtime)y).until = Time.realtimeSinceStartup + ((WaitForSecondsRealtime)y).seconds;
        if (y is WaitForEndOfFrame) { endOfFrame = true; return; }
        waitingOn = y;
        if (y is Coroutine && ((Coroutine)y).done) continue;
        return;
      }
      done = true;
    }
  }

  public sealed class WaitForSeconds : YieldInstruction
  {
    internal readonly float seconds;
    internal float until;
    public WaitForSeconds(float seconds) { this.seconds = seconds; }
  }

  public class WaitForSecondsRealtime : CustomYieldInstruction
  {
    internal readonly float seconds;
    internal float until;
    public WaitForSecondsRealtime(float time) { seconds = time; }
    public override bool keepWaiting { get { return Time.realtimeSinceStartup < until; } }
  }

  public sealed class WaitForEndOfFrame : YieldInstruction { }
  public sealed class WaitForFixedUpdate : YieldInstruction { }

  public abstract class CustomYieldInstruction : IEnumerator
  {
    public abstract bool keepWaiting { get; }
    public object Current { get { return null; } }
    public bool MoveNext() { return keepWaiting; }
    public void Reset() { }
  }

  public sealed class WaitUntil : CustomYieldInstruction
  {
    readonly Func<bool> predicate;
    public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
    public override bool keepWaiting { get { return !predicate(); } }
  }

  public sealed class WaitWhile : CustomYieldInstruction
  {
    readonly Func<bool> predicate;
    public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
    public override bool keepWaiting { get { return predicate(); } }
  }

  public partial class AsyncOperation : YieldInstruction
  {
    public bool isDone { get; internal set; }
    public float progress { get; internal set; }
    public bool allowSceneActivation { get; set; } = true;
    public int priority { get; set; }
    public event Action<AsyncOperation> completed;
    internal void Finish() { progress = 1f; isDone = true; if (completed != null) completed(this); }
  }
}
