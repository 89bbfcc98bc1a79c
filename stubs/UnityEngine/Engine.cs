// Stand-in for UnityEngine: the frame loop. It calls Unity's messages in Unity's order (Awake and OnEnable
// when a component is added or activated, Start before its first Update, Update/LateUpdate/FixedUpdate
// each frame, OnDisable and OnDestroy), runs coroutines and advances Time by a fixed step per frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
  /// <summary>
  /// Keeps every behaviour in one list, tracks which have been woken and started, and finds
  /// messages by reflection, caching them per type, name and argument type. Unlike Unity, each Step
  /// runs FixedUpdate exactly once whatever the time step, and end-of-frame coroutines resume
  /// straight after LateUpdate with no rendering in between.
  /// </summary>
  public static class Engine
  {
    internal static readonly List<Object> pendingDestroy = new List<Object>();
    static readonly List<KeyValuePair<float, Object>> delayedDestroy = new List<KeyValuePair<float, Object>>();
    static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
    static readonly HashSet<Component> awake = new HashSet<Component>();
    static readonly HashSet<Component> started = new HashSet<Component>();
    internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
    static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
    internal static List<Component> deferred;
    internal static readonly List<Action> nextFrame = new List<Action>();

    /// <summary>Runs one frame.</summary>
    public static void Step()
    {
      var actions = nextFrame.ToList();
      nextFrame.Clear();
      foreach (var a in actions) a();

      foreach (var b in Live()) if (!started.Contains(b) && b.enabled) { started.Add(b); Send(b, "Start"); }
      foreach (var b in Live()) if (b.enabled) Send(b, "FixedUpdate");
      Physics.Simulate();
      foreach (var b in Live()) if (b.enabled) Send(b, "Update");
      RunCoroutines(false);
      foreach (var b in Live()) if (b.enabled) Send(b, "LateUpdate");
      RunCoroutines(true);

      foreach (var d in delayedDestroy.Where(d => d.Key <= Time.time).ToList()) { delayedDestroy.Remove(d); pendingDestroy.Add(d.Value); }
      var dead = pendingDestroy.ToList();
      pendingDestroy.Clear();
      foreach (var o in dead) DestroyNow(o);

      Time.Advance();
    }

    public static void Steps(int frames) { for (int i = 0; i < frames; i++) Step(); }

    /// <summary>Runs frames until the condition holds, at most maxFrames; true when it held.</summary>
    public static bool StepUntil(Func<bool> condition, int maxFrames = 10000)
    {
      for (int i = 0; i < maxFrames; i++) { if (condition()) return true; Step(); }
      return condition();
    }

    /// <summary>Forgets every scene, object and clock value, for a fresh start (tests).</summary>
    public static void Reset()
    {
      foreach (var b in behaviours.ToList()) b.destroyed = true;
      behaviours.Clear(); awake.Clear(); started.Clear(); coroutines.Clear();
      pendingDestroy.Clear(); delayedDestroy.Clear(); nextFrame.Clear(); deferred = null;
      SceneManager.ResetAll();
      Time.ResetClock();
      Input.ResetState();
    }

    static List<MonoBehaviour> Live()
    {
      return behaviours.Where(b => !b.destroyed && b.gameObject.activeInHierarchy && !b.gameObject.IsAsset).ToList();
    }

    internal static bool IsAwake(Component c) { return awake.Contains(c); }

    internal static void Added(Component c)
    {
      var mb = c as MonoBehaviour;
      if (mb != null) behaviours.Add(mb);
      if (c.gameObject.IsAsset || !c.gameObject.activeInHierarchy) return;
      if (deferred != null) { deferred.Add(c); return; }
      Wake(c);
    }

    static void Wake(Component c)
    {
      if (c.destroyed || awake.Contains(c) || c.gameObject.IsAsset || !c.gameObject.activeInHierarchy) return;
      awake.Add(c);
      Send(c, "Awake");
      var b = c as Behaviour;
      if (!c.destroyed && (b == null || b.enabled)) Send(c, "OnEnable");
    }

    /// <summary>Wakes what a scene builder made, in execution order, once the builder is done.</summary>
    internal static void WakeAll(List<Component> list)
    {
      var ordered = list.Select((c, i) => new { c, i })
        .OrderBy(x => Order(x.c.GetType())).ThenBy(x => x.i).Select(x => x.c).ToList();
      foreach (var c in ordered) Wake(c);
    }

    static int Order(Type t)
    {
      var a = (DefaultExecutionOrder)Attribute.GetCustomAttribute(t, typeof(DefaultExecutionOrder), true);
      return a == null ? 0 : a.order;
    }

    internal static void ActiveChanged(GameObject go, bool active)
    {
      if (go.IsAsset) return;
      foreach (var t in go.transform.SelfAndDescendants().ToList())
      {
        if (t.gameObject != go && !t.gameObject.activeSelf) continue;
        foreach (var c in t.gameObject.components.ToList())
        {
          if (active)
          {
            if (!awake.Contains(c)) { if (deferred != null) deferred.Add(c); else Wake(c); }
            else if (!(c is Behaviour) || ((Behaviour)c).enabled) Send(c, "OnEnable");
          }
          else
          {
            if (awake.Contains(c) && (!(c is Behaviour) || ((Behaviour)c).enabled)) Send(c, "OnDisable");
            var mb = c as MonoBehaviour;
            if (mb != null) mb.StopAllCoroutines();
          }
        }
      }
    }

    internal static void DestroyLater(Object o, float delay) { delayedDestroy.Add(new KeyValuePair<float, Object>(Time.time + delay, o)); }

    internal static void DestroyNow(Object o)
    {
      if (ReferenceEquals(o, null) || o.destroyed) return;
      var go = o as GameObject;
      var comp = o as Component;
      if (go != null)
      {
        foreach (var child in go.transform.children.ToList()) DestroyNow(child.gameObject);
        foreach (var c in go.components.ToList()) Teardown(c);
        if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
        go.MoveToScene(null);
        go.destroyed = true;
      }
      else if (comp != null)
      {
        if (comp is Transform) { DestroyNow(comp.gameObject); return; }
        Teardown(comp);
        comp.gameObject.components.Remove(comp);
      }
      else
      {
        Send(o, "OnDisable");
        Send(o, "OnDestroy");
        o.destroyed = true;
      }
    }

    static void Teardown(Component c)
    {
      if (c.destroyed) return;
      bool wasAwake = awake.Contains(c);
      if (wasAwake && c.gameObject.activeInHierarchy && (!(c is Behaviour) || ((Behaviour)c).enabled)) Send(c, "OnDisable");
      var mb = c as MonoBehaviour;
      if (mb != null) { mb.StopAllCoroutines(); behaviours.Remove(mb); }
      if (wasAwake) Send(c, "OnDestroy");
      c.destroyed = true;
      awake.Remove(c);
      started.Remove(c);
    }

    /// <summary>Calls a Unity message (a method of any visibility with no parameters) if the object has one.</summary>
    internal static bool Send(object target, string message) { return Call(target, message, null); }

    internal static bool Call(object target, string message, object arg)
    {
      var m = Find(target.GetType(), message, arg);
      if (m == null) return false;
      try
      {
        m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
      }
      catch (TargetInvocationException e)
      {
        Debug.LogException(e.InnerException);
      }
      return true;
    }

    static MethodInfo Find(Type type, string name, object arg)
    {
      string key = type.FullName + "::" + name + "::" + (arg == null ? "" : arg.GetType().FullName);
      MethodInfo found;
      if (methodCache.TryGetValue(key, out found)) return found;
      for (var t = type; t != null && found == null; t = t.BaseType)
        foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
        {
          if (m.Name != name || m.IsGenericMethodDefinition) continue;
          var ps = m.GetParameters();
          if (ps.Length == 0 || (ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg))))
          {
            if (found == null || ps.Length == (arg == null ? 0 : 1)) found = m;
          }
        }
      methodCache[key] = found;
      return found;
    }

    static void RunCoroutines(bool endOfFrame)
    {
      foreach (var co in coroutines.ToList())
      {
        if (co.done) { coroutines.Remove(co); continue; }
        if (co.endOfFrame != endOfFrame) continue;
        if (co.Ready()) co.MoveNext();
        if (co.done) coroutines.Remove(co);
      }
    }
  }
}
