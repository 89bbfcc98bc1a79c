// Stand-in for TextMesh Pro (TMPro.TMP_InputField): a text box; typed text is cut at characterLimit (0: no limit).
namespace TMPro
{
  public partial class TMP_InputField : UnityEngine.UI.Selectable
  {
    public int characterLimit { get; set; }
    string _text = "";
    public string text
    {
      get { return _text; }
      set { _text = value ?? ""; if (characterLimit > 0 && _text.Length > characterLimit) _text = _text.Substring(0, characterLimit); }
    }
  }
}
