// Stand-in for Behavior Designer's tree assets: a tree component that names an external tree runs its own
// copy of the asset's tasks and variables (Behavior Designer deserializes them per instance), so units
// cloned from one prefab never share a task.
using System.Collections.Generic;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime
{
  public abstract partial class ExternalBehavior
  {
    /// <summary>The variables the asset defines, by their names.</summary>
    public List<SharedVariable> variables = new List<SharedVariable>();
  }

  public abstract partial class Behavior
  {
    public ExternalBehavior ExternalBehavior;

    void Awake()
    {
      if (ExternalBehavior == null) return;
      root = ExternalBehavior.root != null ? ExternalBehavior.root.Copy() : null;
      foreach (var variable in ExternalBehavior.variables) SetVariable(variable.Name, variable.Copy());
    }
  }

  public abstract partial class SharedVariable
  {
    internal SharedVariable Copy() { return (SharedVariable)MemberwiseClone(); }
  }
}

namespace BehaviorDesigner.Runtime.Tasks
{
  public abstract partial class Task
  {
    /// <summary>A fresh copy of this task and of the tasks under it.</summary>
    internal virtual Task Copy()
    {
      var copy = (Task)MemberwiseClone();
      copy.running = false;
      return copy;
    }
  }

  public abstract partial class ParentTask
  {
    internal override Task Copy()
    {
      var copy = (ParentTask)base.Copy();
      copy.children = children.ConvertAll(child => child.Copy());
      return copy;
    }
  }
}
