// Stand-in for UnityEngine.UI.Text: a label that holds its string.
namespace UnityEngine.UI
{
  public partial class Text : Graphic
  {
    public virtual string text { get; set; } = "";
  }
}
