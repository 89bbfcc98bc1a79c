// Stand-in for UnityEngine.UI.Slider: a bar whose value stays between minValue and maxValue.
namespace UnityEngine.UI
{
  public partial class Slider : Selectable
  {
    public float minValue { get; set; }
    public float maxValue { get; set; } = 1f;
    float _value;
    public float value { get { return _value; } set { _value = Mathf.Clamp(value, minValue, maxValue); } }
  }
}
