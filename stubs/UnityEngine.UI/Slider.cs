// Stand-in for UnityEngine.UI.Slider: a bar whose value stays between 0 and 1.
namespace UnityEngine.UI
{
  public partial class Slider : Selectable
  {
    float _value;
    public float value { get { return _value; } set { _value = Mathf.Clamp01(value); } }
  }
}
