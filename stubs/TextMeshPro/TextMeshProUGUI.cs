// Stand-in for TextMesh Pro (TMPro.TextMeshProUGUI): a UI label that holds its text and colour.
namespace TMPro
{
  public partial class TextMeshProUGUI : UnityEngine.UI.Graphic
  {
    public string text { get; set; } = "";
    public void SetText(string value) { text = value; }
  }
}
