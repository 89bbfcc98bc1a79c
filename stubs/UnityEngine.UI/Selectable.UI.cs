// Stand-in for UnityEngine.UI.Selectable (part): the state tints.
namespace UnityEngine.UI
{
  public partial class Selectable
  {
    public ColorBlock colors { get; set; }
  }
}
