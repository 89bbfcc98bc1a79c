// Stand-in for UnityEngine.Events: the events the inspector wires to methods.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
  /// <summary>
  /// Keeps every listener in one serialized list, so listeners added by AddListener are copied with
  /// the event and counted as persistent; Unity does neither.
  /// </summary>
  public delegate void UnityAction();
  public delegate void UnityAction<T0>(T0 arg0);

  [Serializable]
  public partial class UnityEvent
  {
    [SerializeField] List<UnityAction> listeners = new List<UnityAction>();
    public void AddListener(UnityAction call) { listeners.Add(call); }
    public void RemoveListener(UnityAction call) { listeners.Remove(call); }
    public void RemoveAllListeners() { listeners.Clear(); }
    public int GetPersistentEventCount() { return listeners.Count; }
    public void Invoke() { foreach (var l in listeners.ToArray()) l(); }
  }

  [Serializable]
  public partial class UnityEvent<T0>
  {
    [SerializeField] List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
    public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
    public void RemoveListener(UnityAction<T0> call) { listeners.Remove(call); }
    public void RemoveAllListeners() { listeners.Clear(); }
    public void Invoke(T0 arg) { foreach (var l in listeners.ToArray()) l(arg); }
  }
}

namespace UnityEngine.Assertions.Must
{
  public static class MustExtensions { }
}
