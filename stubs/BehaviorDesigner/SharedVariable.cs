// Stand-in for Behavior Designer's shared variables: named values a tree and its tasks share.
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
  public abstract partial class SharedVariable
  {
    public string Name { get; set; }
    public abstract object GetValue();
    public abstract void SetValue(object value);
  }

  public abstract partial class SharedVariable<T> : SharedVariable
  {
    public T Value { get; set; }
    public override object GetValue() { return Value; }
    public override void SetValue(object value) { Value = (T)value; }
  }

  public partial class SharedBool : SharedVariable<bool> { public static implicit operator SharedBool(bool value) { return new SharedBool { Value = value }; } }
  public partial class SharedFloat : SharedVariable<float> { public static implicit operator SharedFloat(float value) { return new SharedFloat { Value = value }; } }
  public partial class SharedInt : SharedVariable<int> { public static implicit operator SharedInt(int value) { return new SharedInt { Value = value }; } }
  public partial class SharedString : SharedVariable<string> { public static implicit operator SharedString(string value) { return new SharedString { Value = value }; } }
  public partial class SharedGameObject : SharedVariable<GameObject> { public static implicit operator SharedGameObject(GameObject value) { return new SharedGameObject { Value = value }; } }
}
