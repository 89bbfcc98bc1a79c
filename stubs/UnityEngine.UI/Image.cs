// Stand-in for UnityEngine.UI.Image: holds its sprite and fill amount.
namespace UnityEngine.UI
{
  public partial class Image : Graphic
  {
    public Sprite sprite { get; set; }
    float _fillAmount = 1f;
    public float fillAmount { get { return _fillAmount; } set { _fillAmount = Mathf.Clamp01(value); } }
  }
}
