// Stand-in for Behavior Designer's composite tasks: a sequence runs its children in order until one fails,
// a selector until one succeeds; both go on within the frame while children finish at once. A tree
// reference runs its own copy of the root of the external tree it holds.
using System.Collections.Generic;

namespace BehaviorDesigner.Runtime.Tasks
{
  public abstract partial class ParentTask : Task
  {
    public List<Task> children = new List<Task>();
    internal int current;
    internal override IEnumerable<Task> Children { get { return children; } }
    protected abstract TaskStatus Continue(TaskStatus child);

    public override void OnStart() { current = 0; }
    public override TaskStatus OnUpdate()
    {
      while (current < children.Count)
      {
        TaskStatus status = children[current].Tick();
        if (status == TaskStatus.Running) return status;
        if (Continue(status) != TaskStatus.Running) return status;
        current++;
      }
      return DefaultStatus;
    }
    protected abstract TaskStatus DefaultStatus { get; }
    internal override void Stop() { if (current < children.Count) children[current].Stop(); base.Stop(); }
  }

  public partial class Sequence : ParentTask
  {
    protected override TaskStatus Continue(TaskStatus child) { return child == TaskStatus.Failure ? TaskStatus.Failure : TaskStatus.Running; }
    protected override TaskStatus DefaultStatus { get { return TaskStatus.Success; } }
  }

  public partial class Selector : ParentTask
  {
    protected override TaskStatus Continue(TaskStatus child) { return child == TaskStatus.Success ? TaskStatus.Success : TaskStatus.Running; }
    protected override TaskStatus DefaultStatus { get { return TaskStatus.Failure; } }
  }

  public partial class BehaviorTreeReference : Action
  {
    public ExternalBehavior[] externalBehaviors = new ExternalBehavior[1];
    ExternalBehavior copiedFrom;
    Task copy;
    /// <summary>This reference's own copy of the external tree's root (made once per external tree).</summary>
    Task Root
    {
      get
      {
        var external = externalBehaviors.Length > 0 ? externalBehaviors[0] : null;
        if (external != copiedFrom) { copiedFrom = external; copy = external != null && external.root != null ? external.root.Copy() : null; }
        return copy;
      }
    }
    internal override Task Copy()
    {
      var task = (BehaviorTreeReference)base.Copy();
      task.externalBehaviors = (ExternalBehavior[])externalBehaviors.Clone();
      task.copiedFrom = null;
      task.copy = null;
      return task;
    }
    internal override IEnumerable<Task> Children { get { if (Root != null) yield return Root; } }
    public override TaskStatus OnUpdate() { return Root == null ? TaskStatus.Failure : Root.Tick(); }
    internal override void Stop() { if (Root != null) Root.Stop(); base.Stop(); }
  }
}
