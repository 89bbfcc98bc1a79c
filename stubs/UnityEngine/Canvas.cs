// Stand-in for UnityEngine.Canvas: the root of a UI hierarchy; popups draw in sortingOrder order.
namespace UnityEngine
{
  public partial class Canvas : Behaviour
  {
    public int sortingOrder { get; set; }
  }
}
