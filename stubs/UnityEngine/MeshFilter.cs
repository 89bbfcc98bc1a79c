// Stand-in for UnityEngine.MeshFilter: the component that holds an object's mesh. Nothing is drawn, and
// the project only lists these components, so it holds nothing.
namespace UnityEngine
{
  public partial class MeshFilter : Component
  {
  }
}
