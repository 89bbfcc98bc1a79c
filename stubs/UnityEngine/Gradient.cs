// Stand-in for UnityEngine.Gradient: colour and alpha keys along 0..1 (nothing is drawn).
namespace UnityEngine
{
  public partial class Gradient
  {
    /// <summary>
    /// Keeps the key arrays exactly as given; no colour along the gradient is ever worked out here.
    /// </summary>
    public GradientColorKey[] colorKeys { get; set; } = new GradientColorKey[0];
    public GradientAlphaKey[] alphaKeys { get; set; } = new GradientAlphaKey[0];

    public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
    {
      this.colorKeys = colorKeys;
      this.alphaKeys = alphaKeys;
    }
  }

  public partial struct GradientColorKey
  {
    public Color color;
    public float time;
    public GradientColorKey(Color color, float time) { this.color = color; this.time = time; }
  }

  public partial struct GradientAlphaKey
  {
    public float alpha;
    public float time;
    public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
  }
}
