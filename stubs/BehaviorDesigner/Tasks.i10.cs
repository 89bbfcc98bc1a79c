// Stand-in for Behavior Designer's stock tasks that a unit's tree asset holds: compare a shared bool, wait,
// and invoke a method of a component on the tree's object (with a shared variable's value as its one argument,
// when given; its result stored in a shared variable).
using System;
using System.Reflection;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
  public partial class Wait : Action
  {
    public SharedFloat waitTime = 1f;
    float elapsed;
    public override void OnStart() { elapsed = 0; }
    public override TaskStatus OnUpdate()
    {
      elapsed += Time.deltaTime;
      return elapsed < waitTime.Value ? TaskStatus.Running : TaskStatus.Success;
    }
  }
}

namespace BehaviorDesigner.Runtime.Tasks.Unity.SharedVariables
{
  public partial class CompareSharedBool : Conditional
  {
    public SharedBool variable;
    public SharedBool compareTo;
    public override TaskStatus OnUpdate() { return variable.Value == compareTo.Value ? TaskStatus.Success : TaskStatus.Failure; }
  }
}

namespace BehaviorDesigner.Runtime.Tasks.Basic.Reflection
{
  public partial class InvokeMethod : Action
  {
    public string componentName;
    public string methodName;
    public SharedVariable parameter1;
    public SharedVariable storeResult;
    public override TaskStatus OnUpdate()
    {
      Component component = null;
      foreach (var c in gameObject.GetComponents<Component>()) if (c.GetType().Name == componentName) component = c;
      object[] args = parameter1 == null ? new object[0] : new[] { parameter1.GetValue() };
      MethodInfo method = component == null ? null : component.GetType().GetMethod(methodName, Array.ConvertAll(args, a => a.GetType()));
      if (method == null) return TaskStatus.Failure;
      object result = method.Invoke(component, args);
      if (storeResult != null) storeResult.SetValue(result);
      return TaskStatus.Success;
    }
  }
}
