// Stand-in for Behavior Designer's tasks (behaviour-tree plug-in): a task starts, updates each frame until it
// succeeds or fails, and ends; its public shared-variable fields are joined by name to the tree's variables.
using System.Collections.Generic;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
  public enum TaskStatus { Inactive, Failure, Success, Running }

  public abstract partial class Task
  {
    public string FriendlyName;
    public GameObject gameObject { get; internal set; }
    public Transform transform { get { return gameObject.transform; } }
    public Behavior Owner { get; internal set; }
    internal bool running;

    public virtual void OnAwake() { }
    public virtual void OnStart() { }
    public virtual TaskStatus OnUpdate() { return TaskStatus.Success; }
    public virtual void OnEnd() { }

    internal virtual IEnumerable<Task> Children { get { yield break; } }

    /// <summary>One frame of this task: starts it if not running; ends it when it no longer runs.</summary>
    internal TaskStatus Tick()
    {
      if (!running) { running = true; OnStart(); }
      TaskStatus status = OnUpdate();
      if (status != TaskStatus.Running) { running = false; OnEnd(); }
      return status;
    }

    internal virtual void Stop() { if (running) { running = false; OnEnd(); } }
  }

  public abstract partial class Action : Task { }
  public abstract partial class Conditional : Task { }
}
