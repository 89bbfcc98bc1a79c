// Stand-in for UnityEngine.Animator: holds the parameters the code sets (bools, floats, triggers), its speed
// and its controller's clips (nothing is animated). Rebind clears the parameters.
using System.Collections.Generic;

namespace UnityEngine
{
  public partial class Animator : Component
  {
    readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
    public float speed { get; set; } = 1f;
    [SerializeField] RuntimeAnimatorController _controller;
    public RuntimeAnimatorController runtimeAnimatorController { get { return _controller; } set { _controller = value; } }

    public void SetBool(string name, bool value) { parameters[name] = value; }
    public bool GetBool(string name) { object v; return parameters.TryGetValue(name, out v) && (bool)v; }
    public void SetFloat(string name, float value) { parameters[name] = value; }
    public float GetFloat(string name) { object v; return parameters.TryGetValue(name, out v) ? (float)v : 0f; }
    public void SetTrigger(string name) { parameters[name] = true; }
    public void ResetTrigger(string name) { parameters.Remove(name); }
    public void Rebind() { parameters.Clear(); }
  }
}
