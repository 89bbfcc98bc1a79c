// Stand-in for Behavior Designer's behaviour trees: a tree component holds a root task and named variables,
// and, once enabled, ticks the root each frame (restarting it when it completes, if asked). Tasks' shared
// fields are joined to the tree's variables of the same name. External trees hold a root for a reference.
using System.Collections.Generic;
using System.Reflection;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
  public abstract partial class ExternalBehavior : ScriptableObject
  {
    public Task root;
  }

  public partial class ExternalBehaviorTree : ExternalBehavior { }

  public partial class BehaviorSource { }

  public abstract partial class Behavior : MonoBehaviour
  {
    public Task root;
    public bool RestartWhenComplete { get; set; }
    public bool IsRunning { get; private set; }
    readonly Dictionary<string, SharedVariable> variables = new Dictionary<string, SharedVariable>();

    public void EnableBehavior()
    {
      if (IsRunning || root == null) return;
      foreach (var task in All()) { Join(task); task.OnAwake(); }
      IsRunning = true;
    }

    public void DisableBehavior()
    {
      if (root != null) root.Stop();
      IsRunning = false;
    }

    public SharedVariable GetVariable(string name)
    {
      SharedVariable variable;
      return variables.TryGetValue(name, out variable) ? variable : null;
    }

    public void SetVariable(string name, SharedVariable value)
    {
      value.Name = name;
      variables[name] = value;
      foreach (var task in All()) Join(task);
    }

    public void SetVariableValue(string name, object value)
    {
      var variable = GetVariable(name);
      if (variable != null) variable.SetValue(value);
    }

    public Task FindTaskWithName(string name)
    {
      foreach (var task in All()) if (task.FriendlyName == name) return task;
      return null;
    }

    public List<Task> FindTasksWithName(string name)
    {
      var found = new List<Task>();
      foreach (var task in All()) if (task.FriendlyName == name) found.Add(task);
      return found;
    }

    IEnumerable<Task> All()
    {
      var pending = new Stack<Task>();
      if (root != null) pending.Push(root);
      while (pending.Count > 0)
      {
        var task = pending.Pop();
        yield return task;
        foreach (var child in task.Children) pending.Push(child);
      }
    }

    /// <summary>A task's public shared-variable field takes the tree's variable of the name it holds, or else of its field name.</summary>
    void Join(Task task)
    {
      task.Owner = this;
      task.gameObject = gameObject;
      foreach (var field in task.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
      {
        if (!typeof(SharedVariable).IsAssignableFrom(field.FieldType)) continue;
        SharedVariable variable, named = field.GetValue(task) as SharedVariable;
        string name = named != null && !string.IsNullOrEmpty(named.Name) ? named.Name : field.Name;
        if (variables.TryGetValue(name, out variable) && field.FieldType.IsInstanceOfType(variable)) field.SetValue(task, variable);
      }
    }

    void Update()
    {
      if (!IsRunning) return;
      if (root.Tick() != TaskStatus.Running && !RestartWhenComplete) IsRunning = false;
    }
  }

  public partial class BehaviorTree : Behavior { }
}
